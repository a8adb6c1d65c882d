/*
 * Settings screen with two toggle buttons, one for sound and one for shake, plus a button showing
 * a recommended app. Each toggle reads its persisted flag from StateManager to pick its initial
 * texture, and on press flips the flag and swaps the texture. RecommendGameManager is asked for
 * the next recommendation; when it raises Refreshed, the button's icon is replaced. Releasing that
 * button starts the recommended app's download, or opens the store page if no recommendation is
 * present.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI.Control;
using RallaVia;
using RallaVia.GameClients;

namespace RallaVia.Screens
{
    public class SetingScreen : GameScreen
    {
        private Button button_Shake;
        private Button button_Music;
        private bool isRecommend;


        private Texture2D background_Texture;
        private Texture2D button_Shake_Texture;
        private Texture2D button_Shake_On_Texture;

        private Texture2D button_Music_Texture;
        private Texture2D button_Music_On_Texture;

        /// <summary>
        /// Full-screen dark backdrop drawn under the settings panel.
        /// </summary>
        private Texture2D background1;
        private Button recommendMenuEntry;
        /// <summary>
        /// Starts as a bundled texture and is replaced by the recommended app's icon when
        /// RecommendGameManager raises Refreshed.
        /// </summary>
        private Texture2D gameImage;

        private Layer backgroundLayer = new Layer { ZIndex = 1 };
        private Layer labelLayer = new Layer { ZIndex = 2 };
        private Layer buttonLayer = new Layer { ZIndex = 3 };

        public SetingScreen()
        {
            Orientation = DisplayOrientation.Portrait;
        }

        protected override void LoadContent()
        {
            AddLayer(backgroundLayer);
            AddLayer(buttonLayer);
            AddLayer(labelLayer);

            background1 = LoadSync<Texture2D>("background1", "Textures\\Classic\\bg_paytableblack");
            background_Texture = LoadSync<Texture2D>("background_Texture", "Textures\\GameSet\\bg_setting");
            button_Shake_Texture = LoadSync<Texture2D>("button_Shake_Texture", "Textures\\GameSet\\btn_shake");
            button_Shake_On_Texture = LoadSync<Texture2D>("button_Shake_On_Texture", "Textures\\GameSet\\btn_shake_on");

            button_Music_Texture = LoadSync<Texture2D>("button_Music_Texture", "Textures\\GameSet\\btn_music_set");
            button_Music_On_Texture = LoadSync<Texture2D>("button_Music_On_Texture", "Textures\\GameSet\\btn_music_on_set");

            gameImage = LoadSync<Texture2D>("gameImage", "Textures\\spide");

            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(SetingScreen_BackKeyPressed);
            backgroundLayer.AddChild(new Background() { Image = background1 });


            labelLayer.AddChild(new Label { Name = "Background", Background = background_Texture, Position = Vector2.Zero });

            button_Music = new Button { Name = "Button_Music", Position = new Vector2(199, 171) };
            // The textures are used inverted relative to their names: the plain texture means
            // sound is on and the "_On" texture means it is off. Button_Music_Pressed keeps the
            // same mapping.
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                button_Music.Background = button_Music_Texture;
            }
            else
            {
                button_Music.Background = button_Music_On_Texture;
            }


            button_Music.Pressed += new EventHandler<TouchEventArgs>(Button_Music_Pressed);
            button_Music.Released += new EventHandler<TouchEventArgs>(Button_Music_Released);
            buttonLayer.AddChild(button_Music);


            button_Shake = new Button { Name = "Button_Menu", Position = new Vector2(199, 409) };
            // Shake follows the same inverted mapping as the music button: the plain texture means
            // shake is enabled.
            if (StateManager.Shared.Get<bool>("IsShake"))
            {
                button_Shake.Background = button_Shake_Texture;
            }
            else
            {
                button_Shake.Background = button_Shake_On_Texture;
            }


            button_Shake.Pressed += new EventHandler<TouchEventArgs>(Button_Shake_Pressed);
            button_Shake.Released += new EventHandler<TouchEventArgs>(Button_Shake_Released);
            buttonLayer.AddChild(button_Shake);

            // The recommendation button sits at the origin with the bundled image until a
            // Refreshed event supplies the recommended icon.
            recommendMenuEntry = new Button { Background = gameImage, Position = Vector2.Zero };
            recommendMenuEntry.Released += recommendMenuEntry_Released;
            buttonLayer.AddChild(recommendMenuEntry);

            // The handlers are attached before NextRecommend is called, so a Refreshed or Failed
            // event raised during that call is still handled.
            RecommendGameManager.Current.Refreshed+=Current_Refreshed;
            RecommendGameManager.Current.Failed+=Current_Failed;
            RecommendGameManager.Current.NextRecommend();

            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }

        private void BannerAd_EngagedChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// A failed lookup is ignored, so the button keeps whatever image it already shows.
        /// </summary>
        private void Current_Failed(object sender,ExceptionEventArgs e)
        {
        }

        private void Current_Refreshed(RecommendApp recommend)
        {
            gameImage = recommend.IconTexture;
            recommendMenuEntry.Background = gameImage;
        }

        private void recommendMenuEntry_Released(object sender, TouchEventArgs e)
        {
            // When the manager holds a recommendation, the download is handed to that
            // recommendation; otherwise the store page opens as a fallback.
            if (RecommendGameManager.Current.Recommend != null)
            {
                RecommendGameManager.Current.Recommend.AppDownload(sender, e);
            }
            else
            {
                Android.Content.Intent marketIntent = Android.Content.Intent.ParseUri("market://details?id=com.example.games.slotsapp", 0);
                Game.Activity.StartActivity(marketIntent);
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);
        }

        void SetingScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
        }

        #region button_Music动作
        /// <summary>
        /// The toggle acts on press rather than release, and the Released handler does nothing.
        /// </summary>
        private void Button_Music_Pressed(object sender, EventArgs e)
        {
            // This click is played before the flag is checked; whether it is heard while sound is
            // off depends on AudioManager.
            AudioManager.Current.PlaySoundEffect("button_click");
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                // Both the persisted flag and AudioManager.Current.IsPlaySounds are updated, so
                // the saved state and the running audio state stay in step.
                StateManager.Shared.Set<bool>("IsPlaySounds", false);
                AudioManager.Current.IsPlaySounds = false;
                button_Music.Background = button_Music_On_Texture;
            }
            else
            {
                // Turning sound back on also plays a click and starts "gameBackground" again,
                // since nothing else here restarts it.
                StateManager.Shared.Set<bool>("IsPlaySounds", true);
                AudioManager.Current.IsPlaySounds = true;
                AudioManager.Current.PlaySoundEffect("button_click");
                AudioManager.Current.PlaySoundEffect("gameBackground", true);

                button_Music.Background = button_Music_Texture;
            }
        }

        private void Button_Music_Released(object sender, EventArgs e)
        {
        }
        #endregion

        #region button_Shake动作
        private void Button_Shake_Pressed(object sender, EventArgs e)
        {
            // Unlike the music toggle, the click here is gated on the current sound flag.
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }

            // Only the persisted "IsShake" flag changes; code that reads this flag picks up the
            // new value.
            if (StateManager.Shared.Get<bool>("IsShake"))
            {
                StateManager.Shared.Set<bool>("IsShake", false);
                button_Shake.Background = button_Shake_On_Texture;
            }
            else
            {
                StateManager.Shared.Set<bool>("IsShake", true);
                button_Shake.Background = button_Shake_Texture;
            }
        }

        private void Button_Shake_Released(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
