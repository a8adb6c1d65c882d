/*
 * Plays the opening splash, with two frame-strip animations, a version label and a sound, then
 * moves to LoginScreen. The switch happens once at least five seconds have passed and the game's
 * background content has loaded. LoadContent also computes the display scale matrix and stores the
 * GraphicsDevice in Config; later screens read that matrix back as their TransformMatrix. The back
 * key exits the game.
 */
using System;
using System.ComponentModel;
using Android.App;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using AEMobile.Android.GameFramework.XNA.Graphics;

using RallaVia.Sprites;
using RallaVia.GameClients;
using BravaRa;
namespace RallaVia
{
    public class SplashScreen : GameScreen
    {
        Texture2D background;
        Texture2D logo_texture;
        Texture2D url_texture;
        Texture2D temp_texture;
        AnimationSprite logo_sprite;
        AnimationSprite url_sprite;
        SpriteFont font;
        Label version_label;
        Layer backgroundLayer = new Layer { ZIndex = 1 };
        Layer labelLayer = new Layer { ZIndex = 2 };

        /// <summary>
        /// Countdown in seconds; Update subtracts the elapsed frame time from it.
        /// </summary>
        float time = 5;
        public string ToScreen = "";
        public SplashScreen()
        {
            Orientation = Microsoft.Xna.Framework.DisplayOrientation.Portrait;
        }
        protected override void LoadContent()
        {
            AddLayer(labelLayer);
            AddLayer(backgroundLayer);
            background = LoadSync<Texture2D>("background", "Textures/Splash/bg_splash");
            logo_texture = LoadSync<Texture2D>("logo_texture", "Textures/Splash/aeLogo");
            url_texture = LoadSync<Texture2D>("url_texture", "Textures/Splash/aeUrl");
            temp_texture = LoadSync<Texture2D>("temp_texture", "Textures/Splash/temp");
            font = LoadSync<SpriteFont>("font", "Fonts/Arial_Bold");

            BackKeyPressed += Splash_BackKeyPressed;

            backgroundLayer.AddChild(new Background { Image = background });

            logo_sprite = new AnimationSprite();
            logo_sprite.Texture = logo_texture;
            logo_sprite.isCircle = false;
            logo_sprite.Position = new Vector2(104, 258);
            // The logo texture is a 7-column by 3-row grid holding 21 frames. A 700×300 texture
            // gives 100×100 frames.
            logo_sprite.maxIndex = 21;
            logo_sprite.column = 7;
            logo_sprite.Width = logo_texture.Width / 7;
            logo_sprite.Height = logo_texture.Height / 3;
            // At 100 ns per tick, 555555 ticks is about 55.6 ms per frame, so the 21 logo frames
            // take about 1.17 s.
            logo_sprite.TimeSpanPerFrame = TimeSpan.FromTicks(555555);
            this.labelLayer.AddChild(logo_sprite);

            url_sprite = new AnimationSprite();
            url_sprite.Texture = url_texture;
            url_sprite.isCircle = false;
            url_sprite.Position = new Vector2(100, 600);
            // Single column of 7 stacked frames, each one seventh of the texture height. At
            // 1666666 ticks, about 166.7 ms each, the 7 frames also take about 1.17 s.
            url_sprite.maxIndex = 7;
            url_sprite.column = 1;
            url_sprite.Width = url_texture.Width;
            url_sprite.Height = url_texture.Height / 7;
            url_sprite.TimeSpanPerFrame = TimeSpan.FromTicks(1666666);
            this.labelLayer.AddChild(url_sprite);

            version_label = new Label
            {
                Name = "version_label",
                Font = font,
                Text = "Version : 1.1.0.0",
                Position = new Vector2(260, 20),
                Color = Color.White
            };
            this.labelLayer.AddChild(version_label);

            AudioManager.Current.PlaySoundEffect("splash");

            SlotsActivity.show();

            //得到屏幕大小
            Android.Views.Display display = ((Activity)Microsoft.Xna.Framework.Game.Activity).WindowManager.DefaultDisplay;
            //计算屏幕宽能变多少
            Config.widthMin = (float)display.Width / (float)this.Width;
            // Horizontal scale is the device display width divided by this screen's Width; for
            // example, 720 divided by 480 gives 1.5. The vertical scale comes from AEGame.min, and
            // other screens reuse this matrix.
            Config.MatrixDisplay = Matrix.CreateScale(Config.widthMin, AEGame.min, 1f);
            this.TransformMatrix = Config.MatrixDisplay;
            //获取GraphicsDevice
            Config.graphicsDevice = (this.Context as AEGame).GraphicsDevice;



            this.TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
        }
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Frame time is subtracted in seconds, so the countdown does not depend on the frame
            // rate.
            time -= (float)elapsedTime.TotalSeconds;
            // Both conditions must hold, so a slow background load keeps the splash up past five
            // seconds; Context is assumed to be a MelralixSlotsOnline.
            if (time < 0 && (Context as MelralixSlotsOnline).BackgroundContent.IsLoaded)
            {
                Navigate(new LoginScreen());
            }
            base.Update(elapsedTime, totalTime);
        }
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }

        /// <summary>
        /// Context is cast to MelralixSlotsOnline, the same assumption Update makes.
        /// </summary>
        void Splash_BackKeyPressed(object sender, CancelEventArgs e)
        {
            (Context as MelralixSlotsOnline).Exit();
        }

    }
}
