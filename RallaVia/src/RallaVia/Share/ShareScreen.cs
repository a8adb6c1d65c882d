/*
 * Shows a captured screenshot, tilted and scaled, over a share background, with a share button and
 * a cancel button. It is built by PrintScreenHelper through the texture constructor, which fills
 * background before LoadContent reads it. The cancel button and the Back key both just exit. The
 * share button exits and opens a PublicShareScreen with the same texture. Unloading clears the
 * static Current and ends the PrintScreenHelper session.
 */
using System;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace RallaVia.Share
{
    public class ShareScreen:GameScreen
    {
       /// <summary>
       /// Points at the newest instance, set in both constructors and cleared in UnloadContent.
       /// </summary>
       public static ShareScreen Current;
        Texture2D background_mask;
        public Texture2D background;

        /// <summary>
        /// Drawing order is background (1), then buttons (2), then labels (3), whatever order the
        /// fields are declared in.
        /// </summary>
        Layer backgroundLayer = new Layer() { ZIndex = 1 };
        Layer labelLayer = new Layer() { ZIndex = 3 };
        Layer buttonLayer = new Layer() { ZIndex = 2 };

        Texture2D share_button_texture;
        Texture2D share_button_on_texture;

        Texture2D cancel_texture;
        Texture2D cancel_on_texture;

        Button share_button;
        Button cancel_button;

        public ShareScreen()
        {

            Orientation = DisplayOrientation.Portrait;
            Current = this;
        }
        /// <summary>
        /// LoadContent needs background to be non-null, because it reads the texture's Width and
        /// Height.
        /// </summary>
        public ShareScreen(Texture2D texture)
            : this()
        {
            background = texture;
            Current = this;
        }
        protected override void LoadContent()
        {

           
            AddLayer(backgroundLayer);
            AddLayer(buttonLayer);
            AddLayer(labelLayer);
            BackKeyPressed += ShareScreen_BackKeyPressed;

            // Each LoadSync call pairs a cache name with a content path. The _on textures are used
            // as the pressed look through BackgroundOn.
            share_button_texture = LoadSync<Texture2D>("share_button_texture", "Textures/Share/btn_share");
            background_mask = LoadSync<Texture2D>("background_mask", "Textures/Share/bg_share");
            share_button_on_texture = LoadSync<Texture2D>("share_button_on_texture", "Textures/Share/btn_share_on");

            cancel_texture = LoadSync<Texture2D>("cancel_texture", "Textures/Share/btn_off");
            cancel_on_texture = LoadSync<Texture2D>("cancel_on_texture", "Textures/Share/btn_off_on");

            backgroundLayer.AddChild(new Background()
            {
                Image = background_mask,
                ZIndex = 1,

            });


            backgroundLayer.AddChild(new Background()
            {
                Name = "jietu",
                Image = background,
                Scale = 0.65f/ ((float)background.Height/(float)this.Height),
                Origin = new Vector2(background.Width / 2, background.Height / 2),
                Position = new Vector2(240, 360),
                Rotation = MathHelper.ToRadians(5),
                ZIndex = 2,
            });
            // These two lines replace the initializer's 240,360 position and 5-degree tilt. The
            // image finally sits at 230,380 with a 3-degree tilt.
            backgroundLayer.GetChild<Background>("jietu").Position = new Vector2(230,380);
            backgroundLayer.GetChild<Background>("jietu").Rotation = MathHelper.ToRadians(3);
            share_button = new Button()
            {
                Name = "share_button",
                Position = new Vector2(124, 606),
                Background = share_button_texture,
            };
            share_button.Released += share_button_Released;
            share_button.BackgroundOn = share_button_on_texture;


            buttonLayer.AddChild(share_button);
            cancel_button = new Button()
            {
                Name = "cancel_button",
                Position = new Vector2(380, 95),
                Background = cancel_texture,
                BackgroundOn = cancel_on_texture,
            };
            cancel_button.Released += cancel_button_Released;
            buttonLayer.AddChild(cancel_button);
            // The display matrix is set before base.LoadContent, so loading runs with the screen's
            // final transform.
            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();

        }

        void cancel_button_Released(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            ExitScreen();
        }
       

        void ShareScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// Every exit path ends here. It resets PrintScreenHelper so the next capture starts with a
        /// fresh helper.
        /// </summary>
        public override void UnloadContent()
        {
            PrintScreenHelper.Current.EndPrintScreen();
            Current = null;
            base.UnloadContent();
        }
        /// <summary>
        /// This screen exits first, and the public share screen then pops up with the same
        /// screenshot texture.
        /// </summary>
        void share_button_Released(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            ExitScreen();
            var publicShare = new PublicShareScreen()
            {
                TransformMatrix=Config.MatrixDisplay
            };

            publicShare.SetInfo(background, "", "en-US", "");
            Popup(publicShare);
            
        }

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);
           
        }


       
    }
}
