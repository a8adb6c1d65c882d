/*
 * Tells the player the server could not be reached and offers retry or cancel. LoadContent centres
 * a popup pane, places two buttons whose pressed textures are swapped through BackgroundOn, and
 * hooks the back key. Retry replaces Config.gameClient with a new client, resets its static flags,
 * starts a connection and closes the popup. Cancel and back only close it. Draw writes the message
 * text itself before handing off to the base drawing.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI.Control;
using RallaVia.GameClients;

namespace RallaVia.Screens
{
    public class ReConnectScreen : GameScreen
    {
        private Button cancel_Button;
        private Button retry_Button;

        private Texture2D cancel_texture;
        private Texture2D cancel_on_texture;

        private Texture2D retry_texture;
        private Texture2D retry_on_texture;

        private Texture2D background_texture;

        private SpriteFont MSSansSerif_18_Font;

        private Layer backgroundLayer = new Layer { ZIndex = 1 };
        private Layer labelLayer = new Layer { ZIndex = 2 };
        private Layer buttonLayer = new Layer { ZIndex = 3 };

        public ReConnectScreen(){
            Orientation = DisplayOrientation.Portrait;
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            // Layers are added as background, then buttons, then labels, although no child is
            // added to labelLayer in this screen.
            AddLayer(backgroundLayer);
            AddLayer(buttonLayer);
            AddLayer(labelLayer);

            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(ReConnectScreen_BackKeyPressed);

            background_texture = LoadSync<Texture2D>("background_texture", "Textures\\Social\\Common\\bg_pop_pane_small");
            retry_texture = LoadSync<Texture2D>("retry_texture", "Textures\\Social\\Common\\btn_retry");
            retry_on_texture = LoadSync<Texture2D>("retry_texture", "Textures\\Social\\Common\\btn_retry_on");

            cancel_texture = LoadSync<Texture2D>("cancel_texture", "Textures\\Social\\Common\\btn_cancel");
            cancel_on_texture = LoadSync<Texture2D>("cancel_on_texture", "Textures\\Social\\Common\\btn_cancel_on");

            MSSansSerif_18_Font = LoadSync<SpriteFont>("MSSansSerif_18_Font", "Fonts\\Social\\MSSansSerif_18");

            // The pane is centred on a 480-unit-wide layout using integer division. For example, a
            // 400-wide texture gives (480 - 400) / 2 = 40, and the pane's top sits at Y 200.
            backgroundLayer.AddChild(new Background() { Image = background_texture, Position = new Vector2((480 - background_texture.Width) / 2, 200) });

            // BackgroundOn lets the button show its pressed image itself, so unlike the rating
            // screen no Pressed handler is needed.
            retry_Button = new Button { Name = "retry_Button", Position = new Vector2(50, 300), Background = retry_texture, BackgroundOn = retry_on_texture };
            retry_Button.Released += new EventHandler<TouchEventArgs>(retry_Button_Released);
            buttonLayer.AddChild(retry_Button);

            cancel_Button = new Button { Name = "cancel_Button", Position = new Vector2(250, 300), Background = cancel_texture, BackgroundOn = cancel_on_texture };
            cancel_Button.Released += new EventHandler<TouchEventArgs>(cancel_Button_Released);
            buttonLayer.AddChild(cancel_Button);
          
            TransformMatrix = Config.MatrixDisplay;
        }

        void cancel_Button_Released(object sender, TouchEventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// Retry builds a new client instead of reusing the old one. Because of the `as` cast, the
        /// client receives null if Context is not a MelralixSlotsOnline.
        /// </summary>
        void retry_Button_Released(object sender, TouchEventArgs e)
        {
            Config.gameClient = new GameClient(Context as MelralixSlotsOnline);
            // The static user ID is copied from Config and both flags are cleared before
            // Connection is called, so the new attempt starts as a fresh connect rather than a
            // retry or a resume.
            GameClient.AEUserID = Config.AEUserID;
            GameClient.isRetry = false;
            GameClient.isResume = false;
            Config.gameClient.Connection();
            ExitScreen();
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // The text uses its own Begin/End pair with Config.MatrixDisplay so it scales like the
            // rest of the screen. It is drawn before base.Draw, so anything base.Draw renders
            // lands on top of it.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            // The text starts at (85, 240), inside the pane placed at Y 200.
            spriteBatch.DrawString(MSSansSerif_18_Font, "Unable to connect server.", new Vector2(85, 240), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.End();

            base.Draw(spriteBatch, elapsedTime, totalTime);
        }

        void ReConnectScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e) {
            ExitScreen();
        }
    }
}
