/*
 * Asks the player to rate the app, offering a cancel button and a confirm button. Each button
 * swaps to its "on" texture when pressed, playing a click if sounds are enabled, and restores its
 * normal texture when released. Releasing cancel closes the screen. Releasing confirm records the
 * rating in Config and in persisted state, then opens the store page through an Android intent.
 * The back key also closes the screen.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI.Control;
using System.Diagnostics;

namespace RallaVia.Screens
{
    public class RateScreen : GameScreen
    {
        private Button cancelButton;
        private Button confirmButton;

        private Texture2D background1;
        private Texture2D background2;

        private Texture2D button_yes_texture;
        private Texture2D button_no_texture;
        private Texture2D button_yes_on_texture;
        private Texture2D button_no_on_texture;

        /// <summary>
        /// Three layers stack bottom to top: the full-screen dark background, the rating artwork,
        /// and the two buttons.
        /// </summary>
        private Layer backgroundLayer = new Layer { ZIndex = 1 };
        private Layer labelLayer = new Layer { ZIndex = 2 };
        private Layer buttonLayer = new Layer { ZIndex = 3 };

        public RateScreen()
        {
            Orientation = DisplayOrientation.Portrait;
        }

        protected override void LoadContent()
        {
            AddLayer(backgroundLayer);
            AddLayer(labelLayer);
            AddLayer(buttonLayer);

            background1 = LoadSync<Texture2D>("background1", "Textures\\Classic\\bg_paytableblack");
            background2 = LoadSync<Texture2D>("background2", "Textures\\Rate\\bg_rate");

            button_no_texture = LoadSync<Texture2D>("button_no_texture", "Textures\\Exchange\\btn_no");
            button_no_on_texture = LoadSync<Texture2D>("button_no_on_texture", "Textures\\Exchange\\btn_no_on");

            button_yes_texture = LoadSync<Texture2D>("button_yes_texture", "Textures\\Exchange\\btn_yes");
            button_yes_on_texture = LoadSync<Texture2D>("button_yes_on_texture", "Textures\\Exchange\\btn_yes_on");
            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(StatesScreen_BackKeyPressed);

            backgroundLayer.AddChild(new Background() { Image = background1 });
            labelLayer.AddChild(new Label { Name = "background", Position = Vector2.Zero, Background = background2 });

            cancelButton = new Button { Name = "Button_Cancel", Position = new Vector2(107, 480), Background = button_no_texture };
            cancelButton.Pressed += new EventHandler<TouchEventArgs>(Button_Cancel_Pressed);
            cancelButton.Released += new EventHandler<TouchEventArgs>(Button_Cancel_Released);
            buttonLayer.AddChild(cancelButton);

            confirmButton = new Button { Name = "Button_Confirm", Position = new Vector2(316, 480), Background = button_yes_texture };
            confirmButton.Pressed += new EventHandler<TouchEventArgs>(Button_Confirm_Pressed);
            confirmButton.Released += new EventHandler<TouchEventArgs>(Button_Confirm_Released);
            buttonLayer.AddChild(confirmButton);

            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        private void StatesScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// Pressed only gives feedback; the actual action waits for Released so the button shows
        /// its pressed texture while held.
        /// </summary>
        private void Button_Cancel_Pressed(Object sender, EventArgs e)
        {
            // The click is gated on the persisted "IsPlaySounds" flag, so it stays silent when the
            // player has turned sound off in settings.
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            cancelButton.Background = button_no_on_texture;
        }

        private void Button_Cancel_Released(Object sender, EventArgs e)
        {
            cancelButton.Background = button_no_texture;
            ExitScreen();
        }

        private void Button_Confirm_Pressed(Object sender, EventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            confirmButton.Background = button_yes_on_texture;
        }

        /// <summary>
        /// Unlike cancel, this handler does not call ExitScreen, so the screen stays on the stack
        /// while the store opens.
        /// </summary>
        private void Button_Confirm_Released(Object sender, EventArgs e)
        {
            confirmButton.Background = button_yes_texture;

            if (!Config.IsRateUs_Ever)//从未点击过
            {
                // Config.IsRateUs is set only when IsRateUs_Ever is false, so it is raised at most
                // on the first confirmation.
                Config.IsRateUs = true;
            }
            // The "IsRate" flag is written and then Save is called, so the choice is persisted
            // before control leaves for the store activity.
            StateManager.Shared.Set<bool>("IsRate", true);
            StateManager.Shared.Save();
            Config.IsRating = true;
            // ParseUri with flags 0 reads the string as a plain URI, and the market scheme sends
            // it to whichever store app handles it.
            Android.Content.Intent marketIntent = Android.Content.Intent.ParseUri("market://details?id=com.example.games.slotsapp", 0);
            Game.Activity.StartActivity(marketIntent);
        }
    }
}
