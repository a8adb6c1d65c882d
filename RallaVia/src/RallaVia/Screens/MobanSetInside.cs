/*
 * Builds a portrait settings screen with three stacked buttons (menu, sound toggle, rate) and a
 * recommendation tile, all created in LoadContent. The sound setting lives in the shared
 * StateManager under "IsPlaySounds". The toggle writes that key and copies the value into
 * AudioManager, and the toggle's art is chosen from the key when the screen loads. The
 * recommendation tile starts with a bundled image and takes the new icon each time
 * RecommendGameManager raises Refreshed. The rate button and the tile's fallback path open the
 * same market URI through an Android Intent.
 */
using System;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace RallaVia.Screens
{
    public class MobanSetInside : GameScreen
    {
        // Layers
        private Layer backgroundLayer = new Layer
        {
            ZIndex = 1,
        };

        private Layer laberLayer = new Layer
        {
            ZIndex = 2,
        };

        private Layer buttonLayer = new Layer
        {
            ZIndex = 3,
        };
        // Controls
        private Button button_Menu;
        private Button button_Rate;
        private Button button_Music;
        // Textures
        private Texture2D background1;
        private Texture2D background2;
        private Texture2D button_menu_texture;
        private Texture2D button_menu_on_texture;
        private Texture2D button_music_texture;
        private Texture2D button_music_on_texture;
        private Texture2D button_rate_texture;
        private Texture2D button_rate_on_texture;
        /// <summary>
        /// This tile sits at the top-left of the button layer. It shows the bundled image in
        /// gameImage until a recommendation icon replaces it.
        /// </summary>
        private Button recommendMenuEntry;
        private Texture2D gameImage;
        private string machineName;
        public MobanSetInside()
        {
            Orientation = DisplayOrientation.Portrait;
        }
        /// <summary>
        /// Layers are registered first. Every texture is then loaded synchronously under its own
        /// key, so each control below has its art ready when it is built.
        /// </summary>
        protected override void LoadContent()
        {
            AddLayer(backgroundLayer);
            AddLayer(laberLayer);
            AddLayer(buttonLayer);
            // Textures
            background1 = LoadSync<Texture2D>("background1", @"Textures\Classic\bg_paytableblack");
            background2 = LoadSync<Texture2D>("background2", @"Textures\GameSet\bg_set");
            button_menu_texture = LoadSync<Texture2D>("button_menu_texture", @"Textures\GameSet\btn_menu_set");
            button_menu_on_texture = LoadSync<Texture2D>("button_menu_on_texture", @"Textures\GameSet\btn_menu_on_set");
            button_music_texture = LoadSync<Texture2D>("button_music_texture", @"Textures\GameSet\btn_music_set");
            button_music_on_texture = LoadSync<Texture2D>("button_music_on_texture", @"Textures\GameSet\btn_music_on_set");
            button_rate_texture = LoadSync<Texture2D>("button_rate_texture", @"Textures\GameSet\btn_rate_set");
            button_rate_on_texture = LoadSync<Texture2D>("button_rate_on_texture",@"Textures\GameSet\btn_rate_on_set");
            gameImage = LoadSync<Texture2D>("gameImage", @"Textures\spide");
            // The back key simply closes this screen; the event is not cancelled here.
            BackKeyPressed += GameSetInside_BackKeyPressed;
            backgroundLayer.AddChild(new Background
            {
                Image = background1,
            });
            laberLayer.AddChild(new Label
            {
                Name = "Background",
                Background = background2,
                Position = Vector2.Zero,
            });
            button_Menu = new Button
            {
                Name = "Button_Menu",
                Position = new Vector2(199f, 171f),
                Background = button_menu_texture,
            };
            button_Menu.Pressed += Button_Menu_Pressed;
            button_Menu.Released += Button_Menu_Released;
            buttonLayer.AddChild(button_Menu);

            button_Music = new Button
            {
                Name = "Button_Music",
                Position = new Vector2(199f, 293f),
            };
            // The art shows the current setting, not a pressed state: button_music_texture while
            // sounds are on and button_music_on_texture while they are off. Button_Music_Pressed
            // keeps the same mapping after each toggle.
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                button_Music.Background = button_music_texture;
            }
            else
            {
                button_Music.Background = button_music_on_texture;
            }
            button_Music.Pressed += Button_Music_Pressed;
            button_Music.Released += Button_Music_Released;
            buttonLayer.AddChild(button_Music);

            button_Rate = new Button
            {
                Name = "Button_Rate",
                Position = new Vector2(199f, 409f),
                Background = button_rate_texture,
            };
            button_Rate.Pressed += Button_Rate_Pressed;
            button_Rate.Released += Button_Rate_Released;
            buttonLayer.AddChild(button_Rate);

            recommendMenuEntry = new Button();
            recommendMenuEntry.Background = gameImage;
            recommendMenuEntry.Position = Vector2.Zero;
            recommendMenuEntry.Released += recommendMenuEntry_Released;
            buttonLayer.AddChild(recommendMenuEntry);
            // These handlers are attached on every load and detached in UnloadContent, because the
            // manager outlives this screen.
            RecommendGameManager.Current.Refreshed += Current_Refreshed;
            RecommendGameManager.Current.Failed += Current_Failed;
            // The next recommendation is requested only after both handlers are attached, so a
            // Refreshed raised by this request reaches Current_Refreshed.
            RecommendGameManager.Current.NextRecommend();
            TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();
        }
        private void Current_Failed(object sender, ExceptionEventArgs e)
        {
        }

        /// <summary>
        /// Replaces both the cached image and the tile's art with the icon from the recommendation
        /// just delivered. The tile keeps its position and its Released handler.
        /// </summary>
        private void Current_Refreshed(RecommendApp recommend)
        {
            gameImage = recommend.IconTexture;
            recommendMenuEntry.Background = gameImage;
        }
        /// <summary>
        /// If the manager already holds a recommendation, the download is handed to it. With none
        /// yet, for example before the first Refreshed, this falls back to the same market URI that
        /// the rate button opens.
        /// </summary>
        private void recommendMenuEntry_Released(object sender, TouchEventArgs e)
        {
            if (RecommendGameManager.Current.Recommend != null)
            {
                RecommendGameManager.Current.Recommend.AppDownload(sender, e);
            }
            else
            {
                string appUrl =  "market://details?id=com.example.games.slots";
                Intent intent = Intent.ParseUri(appUrl, IntentUriType.None);
                Game.Activity.StartActivity(intent);
            }
        }
        /// <summary>
        /// Removes the same pair of handlers that LoadContent added, before the base cleanup runs.
        /// </summary>
        public override void UnloadContent()
        {
            RecommendGameManager.Current.Refreshed -= Current_Refreshed;
            RecommendGameManager.Current.Failed -= Current_Failed;
            base.UnloadContent();
        }
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);
        }
        private void GameSetInside_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
        }
        /// <summary>
        /// The click plays whatever the sound setting, whereas Rate checks IsPlaySounds first. The
        /// pressed art is not restored, because Released navigates away.
        /// </summary>
        private void Button_Menu_Pressed(object sender, EventArgs e)
        {
            AudioManager.Current.PlaySoundEffect("button_click");
            button_Menu.Background = button_menu_on_texture;
        }
        private void Button_Menu_Released(object sender, EventArgs e)
        {
            // Opens the game-selection screen with an empty parameter array.
            Navigate(new ChooseGameScreen(), new NavigationParameter[0]);
        }
        /// <summary>
        /// The first click is issued under the old setting. Both StateManager and AudioManager are
        /// written in each branch so they agree. The enable branch issues a second click once
        /// AudioManager.IsPlaySounds is true.
        /// </summary>
        private void Button_Music_Pressed(object sender, EventArgs e)
        {
            AudioManager.Current.PlaySoundEffect("button_click");
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                StateManager.Shared.Set<bool>("IsPlaySounds", false);
                AudioManager.Current.IsPlaySounds = false;
                button_Music.Background = button_music_on_texture;
            }
            else
            {
                StateManager.Shared.Set<bool>("IsPlaySounds", true);
                AudioManager.Current.IsPlaySounds = true;
                AudioManager.Current.PlaySoundEffect("button_click");
                button_Music.Background = button_music_texture;
            }
        }
        private void Button_Music_Released(object sender, EventArgs e)
        {
        }
        private void Button_Rate_Pressed(object sender, EventArgs e)
        {
            // Sound is checked here, so this click is skipped while sounds are off.
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            button_Rate.Background = button_rate_on_texture;
        }
        private void Button_Rate_Released(object sender, EventArgs e)
        {
            // The market URI is parsed into an Intent and started from the game's Activity.
            // recommendMenuEntry_Released repeats the same three steps as its fallback.
            string appUrl =  "market://details?id=com.example.games.slots";
            Intent intent = Intent.ParseUri(appUrl, IntentUriType.None);
            Game.Activity.StartActivity(intent);
        }
    }
}
