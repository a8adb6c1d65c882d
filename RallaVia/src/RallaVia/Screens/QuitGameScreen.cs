/*
 * Presents a portrait quit confirmation with Yes, No, a download button and a recommendation
 * banner. No and the back key close only this screen. Yes logs the game client out, sets
 * IsMenuSpin in shared state and sets isexit; Update then counts down exitTime and calls Exit on
 * the hosting context. The banner's art is replaced each time RecommendGameManager raises
 * Refreshed. The banner and the download button share one handler, which either hands off to the
 * current recommendation or opens a fixed market URI.
 */
using System;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Android.Content;

namespace RallaVia.Screens
{
    public class QuitGameScreen : GameScreen
    {
        // Layers
        private Layer backgroundLayer = new Layer
        {
            ZIndex = 1,
        };

        private Layer buttonLayer = new Layer
        {
            ZIndex = 2,
        };
        // Controls
        private Button button_yes;
        private Button button_no;
        private Button button_download;
        private Button button_recommend;
        // Textures
        private Texture2D background;
        private Texture2D button_recommend_texture;
        private Texture2D button_download_texture;
        private Texture2D button_no_texture;
        private Texture2D button_no_on_texture;
        private Texture2D button_yes_texture;
        private Texture2D button_yes_on_texture;
        private bool isShown = false;

        /// <summary>
        /// This field is public, so other code can also start the countdown. Once it is true,
        /// Update subtracts the elapsed time from exitTime every frame.
        /// </summary>
        public bool isexit;
        private int waitTime;
        private bool yici = true;
        /// <summary>
        /// Seconds left before the app exits after isexit is set.
        /// </summary>
        private float exitTime = 3;
        public QuitGameScreen()
        {
            Orientation = DisplayOrientation.Portrait;
        }

        protected override void LoadContent()
        {
            AddLayer(backgroundLayer);
            AddLayer(buttonLayer);

            // Textures
            background = LoadSync<Texture2D>("background", @"Textures\Quit\bg_quit");
            button_recommend_texture = LoadSync<Texture2D>("button_recommend_texture", @"Textures\Quit\bg_quitGame");
            button_download_texture = LoadSync<Texture2D>("button_download_texture", @"Textures\Quit\btn_download");
            button_no_texture = LoadSync<Texture2D>("button_no_texture", @"Textures\Quit\btn_no");
            button_no_on_texture = LoadSync<Texture2D>("button_no_on_texture", @"Textures\Quit\btn_no_on");
            button_yes_texture = LoadSync<Texture2D>("button_yes_texture", @"Textures\Quit\btn_yes");
            button_yes_on_texture = LoadSync<Texture2D>("button_yes_on_texture", @"Textures\Quit\btn_yes_on");
            BackKeyPressed += QuitGameScreen_BackKeyPressed;

            backgroundLayer.AddChild(new Background
            {
                Image = background,
            });
            // Download, Yes and No share the row at Y = 524 (X = 60, 188 and 324); the
            // recommendation banner sits above them at Y = 310.
            button_download = new Button
            {
                Name = "Button_Download",
                Background = button_download_texture,
                Position = new Vector2(60,524),
            };
            button_download.Released += Button_Download_Released;
            buttonLayer.AddChild(button_download);

            button_recommend = new Button
            {
                Name = "Button_Recommend",
                Background = button_recommend_texture,
                Position = new Vector2(60, 310),
            };
            // Uses the same handler as the download button, so tapping the banner or the button
            // does the same thing.
            button_recommend.Released += Button_Download_Released;
            buttonLayer.AddChild(button_recommend);

            button_no = new Button
            {
                Name = "Button_No",
                Background = button_no_texture,
                Position = new Vector2(324, 524),
            };
            button_no.Pressed += Button_No_Pressed;
            button_no.Released += Button_No_Released;
            buttonLayer.AddChild(button_no);

            button_yes = new Button
            {
                Name = "Button_Yes",
                Background = button_yes_texture,
                Position = new Vector2(188, 524),
            };
            button_yes.Pressed += Button_Yes_Pressed;
            button_yes.Released += Button_Yes_Released;
            buttonLayer.AddChild(button_yes);
            RecommendGameManager.Current.Refreshed += Current_Refreshed;
            // Requested after subscribing, so a Refreshed raised by this call updates the banner.
            RecommendGameManager.Current.NextRecommend();
            TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();
        }

        /// <summary>
        /// Reads the icon from the manager's Recommend property rather than from the argument, and
        /// uses the 346x200 texture so it fills the banner.
        /// </summary>
        private void Current_Refreshed(RecommendApp recommend)
        {
            button_recommend.Background = RecommendGameManager.Current.Recommend.Icon346x200Texture;
        }
        public override void UnloadContent()
        {
            RecommendGameManager.Current.Refreshed -= Current_Refreshed;
            base.UnloadContent();
        }
        /// <summary>
        /// Example: at a steady 1/60 s per frame, exitTime starts at 3 and drops below zero after
        /// about 181 frames. Exit is then called on the context, cast to MelralixSlotsOnline.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (isexit)
            {
                exitTime -= (float)elapsedTime.TotalSeconds;
                if (exitTime < 0)
                {
                    (Context as MelralixSlotsOnline).Exit();
                }
            }
            base.Update(elapsedTime, totalTime);
        }
        /// <summary>
        /// Marks the back event as cancelled, then closes only this screen, so the back key acts
        /// like No.
        /// </summary>
        private void QuitGameScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            ExitScreen();
        }
        private void Button_Yes_Pressed(object sender, EventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            button_yes.Background = button_yes_on_texture;
        }

        /// <summary>
        /// Restores the idle art, stores IsMenuSpin = true, starts the exit countdown and logs the
        /// game client out. The app itself exits later, from Update.
        /// </summary>
        private void Button_Yes_Released(object sender, EventArgs e)
        {
            button_yes.Background = button_yes_texture;
            StateManager.Shared.Set<bool>("IsMenuSpin", true);
            isexit = true;
            Config.gameClient.LogoutOut();
        }
        private void Button_No_Pressed(object sender, EventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            button_no.Background = button_no_on_texture;
        }
        /// <summary>
        /// Restores the idle art and closes only this screen, leaving the app running.
        /// </summary>
        private void Button_No_Released(object sender, EventArgs e)
        {
            button_no.Background = button_no_texture;
            ExitScreen();
        }
        /// <summary>
        /// When a recommendation is available, the download is handed to it. Otherwise the fixed
        /// market URI is opened through an Intent started on the game's Activity.
        /// </summary>
        private void Button_Download_Released(object sender, EventArgs e)
        {
            if (RecommendGameManager.Current.Recommend != null)
            {
                RecommendGameManager.Current.Recommend.AppDownload(sender, e);
            }
            else 
            {
                string appUrl = "market://details?id=com.example.games.slots";
                Intent intent = Intent.ParseUri(appUrl, IntentUriType.None);
                Game.Activity.StartActivity(intent);
            }
            
        }
    }
}
