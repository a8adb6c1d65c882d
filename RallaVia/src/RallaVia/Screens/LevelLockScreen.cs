/*
 * Runs a portrait popup that offers to unlock the slot machine named by backgroundTexture. It
 * shows that machine's unlock art, Cancel and Unlock buttons, and a recommended-game icon over a
 * dark backdrop. Unlock finds the machine in Config.SlotGame_Machine_Data, then either sends an
 * "unlock" request to the server or opens the payment screen, depending on the account balance.
 * After the request is sent, isPop stops the buttons from acting and Draw plays a looping loading
 * animation. LoadContent registers the screen in GameClient.levelLockScreen and subscribes to
 * RecommendGameManager events; UnloadContent undoes both.
 */
using System;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using AEMobile.Android.GameFramework.XNA.Graphics;
using System.ComponentModel;
using RallaVia.GameClients;
using BravaRa;

namespace RallaVia.Screens
{
    public class LevelLockScreen : GameScreen
    {
        // background layers
        Layer backgroundLayer = new Layer() { ZIndex = 1 };
        Layer labelLayer = new Layer() { ZIndex = 2 };
        Layer fontLayer = new Layer() { ZIndex = 3 };
        Layer buttonLayer = new Layer() { ZIndex = 4 };

        // resources for the background screen
        string backgroundTexture;
        Texture2D background1;
        Button recommendMenuEntry;
        Texture2D gameImage;
        ContentManager Content;
        Button cancel_button;
        Button unlock_button;
        Texture2D cancel_texture;
        Texture2D cancel_on_texture;
        Texture2D unlock_texture;
        Texture2D unlock_on_texture;
        /// <summary>
        /// Set once the unlock request is sent. While true, the buttons do nothing, back goes to
        /// LoginScreen, and Draw shows the spinner. Nothing in this class sets it back to false.
        /// </summary>
        bool isPop;
        Texture2D bg_pop_loading;
        /// <summary>
        /// Index of the current frame, 0 to 7, in the eight-frame loading strip.
        /// </summary>
        int loadCurrentTextureNumber;
        /// <summary>
        /// Seconds left before the spinner moves to the next frame.
        /// </summary>
        float loadTime = 0.1f;

        public LevelLockScreen(string backgroundTexture)
        {
            Orientation = DisplayOrientation.Portrait;
            this.backgroundTexture = backgroundTexture;
        }
 
        protected override void LoadContent()
        {
            base.AddLayer(backgroundLayer);
            base.AddLayer(fontLayer);
            base.AddLayer(labelLayer);
            base.AddLayer(buttonLayer);

            background1 = base.LoadSync<Texture2D>("background1", "Textures\\Classic\\bg_paytableblack");
            gameImage = base.LoadSync<Texture2D>("gameImage","Textures\\spide");
            cancel_texture = base.LoadSync<Texture2D>("cancel_texture", "Textures\\Choose\\btn_cancel");
            cancel_on_texture = base.LoadSync<Texture2D>("cancel_on_texture", "Textures\\Choose\\btn_cancel_on");
            unlock_texture = base.LoadSync<Texture2D>("unlock_texture", "Textures\\Choose\\btn_unlock");
            unlock_on_texture = base.LoadSync<Texture2D>("unlock_on_texture", "Textures\\Choose\\btn_unlock_on");
            bg_pop_loading = base.LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");

            BackKeyPressed += SetingScreen_BackKeyPressed;

            backgroundLayer.AddChild(new Background
            {
                Image = background1,
            });

            // The two branches build the same label. The name is lower-cased only for this
            // comparison, while the asset path uses it as given. For example, "vampire" yields
            // "Textures/icon_vampire/popup_unlock_vampire.xnb".
            if (backgroundTexture.ToLower() == "vampire" || backgroundTexture.ToLower() == "magicring")
            {
                labelLayer.AddChild(new Label
                {
                    Name = "Background",
                    Background = base.LoadSync<Texture2D>("11", "Textures/icon_" + backgroundTexture + "/popup_unlock_" + backgroundTexture + ".xnb"),
                    Position = new Vector2(0, 0),
                });

            }
            else
            {
                labelLayer.AddChild(new Label
                {
                    Name = "Background",                  
                    Position = new Vector2(0, 0),
                    Background = base.LoadSync<Texture2D>("11", "Textures/icon_" + backgroundTexture + "/popup_unlock_" + backgroundTexture + ".xnb"),
                });
            }

            // add  buttons
            cancel_button = new Button();
            cancel_button.Name = "cancel_button";
            // Cancel at (71,460) and Unlock at (267,460) share one row, in the coordinate space
            // set by Config.MatrixDisplay.
            cancel_button.Position = new Vector2(71, 460);
            cancel_button.Background = cancel_texture;
            cancel_button.BackgroundOn = cancel_on_texture;
            cancel_button.Released += cancel_button_Released;
            buttonLayer.AddChild(cancel_button);

            unlock_button = new Button();
            unlock_button.Name = "unlock_button";
            unlock_button.Position = new Vector2(267, 460);
            unlock_button.Background = unlock_texture;
            unlock_button.BackgroundOn = unlock_on_texture;
            unlock_button.Released += unlock_button_Released;
            buttonLayer.AddChild(unlock_button);

            // Starts with the placeholder game image at the origin until Current_Refreshed
            // supplies a recommended icon.
            recommendMenuEntry = new Button();
            recommendMenuEntry.Background = gameImage;
            recommendMenuEntry.Position = Vector2.Zero;
            recommendMenuEntry.Released += recommendMenuEntry_Released;
            buttonLayer.AddChild(recommendMenuEntry);

            // Both handlers are attached on every load and detached in UnloadContent.
            RecommendGameManager.Current.Refreshed += Current_Refreshed;
            RecommendGameManager.Current.Failed += Current_Failed;

            // The result arrives asynchronously through Current_Refreshed, which is why the
            // handlers are attached first.
            RecommendGameManager.Current.NextRecommend();

            // When offline, a connect-result popup appears, and unlock taps are ignored because
            // the handler also checks IsConnectedLogined.
            if (!GameClient.IsConnectedLogined)
            {          
                 Popup(new ConnectResultScreen(false));
            }
              
            
           // Publishes this instance so GameClient code can reach it; UnloadContent resets it to
           // null.
           GameClient.levelLockScreen = this;
           TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();

        }


        void unlock_button_Released(object sender, TouchEventArgs e)
        {
            if (!isPop && GameClient.IsConnectedLogined)
            {
                for (int i = 0; i < Config.SlotGame_Machine_Data.Count; i++)
                {
                    // The match is exact and case-sensitive, unlike the lower-cased check in
                    // LoadContent. Only the first matching entry is used, and if no entry matches,
                    // the tap does nothing.
                    if (Config.SlotGame_Machine_Data[i].machine_name == backgroundTexture)
                    { 
                        // With Account 50000 and machine_unlock_money 30000, the request is sent.
                        // With Account 20000, IAPPaymentScreen opens instead.
                        if (GameClient.IntialUserInfo.Account >= Config.SlotGame_Machine_Data[i].machine_unlock_money)
                        {
                            if (GameClient.IsConnectedLogined)
                            {
                                Config.gameClient.SendInformationToService("unlock", Config.SlotGame_Machine_Data[i].server_id); 
                                // Set only after the request is sent, so a second tap cannot send
                                // it again.
                                isPop = true;
                            }
                            // Saves state whenever the balance covers the cost, including when the
                            // inner connection check fails.
                            StateManager.Shared.Save();
                        }
                        else
                        {
                            Popup(new IAPPaymentScreen());
                        }
                        break;
                    }
                }
            }
        }

        void cancel_button_Released(object sender, TouchEventArgs e)
        {
            if (!isPop)
            {
                ExitScreen();
            } 
        }

        /// <summary>
        /// Failures are ignored, so the current icon stays as it is.
        /// </summary>
        void Current_Failed(object sender, ExceptionEventArgs e)
        {
            
        }

        void Current_Refreshed(RecommendApp recommend)
        {
            // Once the spinner is showing, new recommendations no longer replace the icon.
            if (!isPop)
            {
                gameImage = recommend.IconTexture;
                recommendMenuEntry.Background = gameImage;
            }
        }
 
        void recommendMenuEntry_Released(object sender, TouchEventArgs e)
        {
            if (!isPop)
            {
                // With a recommendation available, its AppDownload handles the tap; otherwise a
                // fixed market URI is opened through an Android intent.
                if (RecommendGameManager.Current.Recommend != null) 
                { 
                    RecommendGameManager.Current.Recommend.AppDownload(sender, e); 
                } 
                else 
                { 
                    var market = Intent.ParseUri("market://details?id=com.example.games.coinmania", IntentUriType.None); 
                    Game.Activity.StartActivity(market); 
                } 

            }
        }

        public override void UnloadContent()
        {

            GameClient.levelLockScreen = null;
            // RecommendGameManager.Current is shared, so detaching stops it from calling back into
            // this screen after unload.
            RecommendGameManager.Current.Refreshed -= Current_Refreshed;
            RecommendGameManager.Current.Failed -= Current_Failed;
            base.UnloadContent();
        }
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {


            base.Update(elapsedTime, totalTime);
            

        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
          
            base.Draw(spriteBatch, elapsedTime, totalTime);

            if (isPop)
            {
                //  一帧播放过度时间 单位秒
                loadTime -= (float)elapsedTime.TotalSeconds;

                // At 60 fps (about 0.0167 s per draw), the countdown runs out roughly every six or
                // seven draws. Each frame therefore shows for about 0.1 s, and a full cycle takes
                // about 0.8 s.
                if (loadTime < 0)
                {
                    //  初始化播放器过渡时间
                    loadTime = 0.1f;
                    //当超出图片索引后，将记录参数设置为0
                    if (loadCurrentTextureNumber == 7)
                    {
                        loadCurrentTextureNumber = 0;
                    }
                    else
                    {
                        loadCurrentTextureNumber++;
                    }
                }

                // Drawn in its own batch after base.Draw, so the spinner appears above every
                // layer, using the same display matrix.
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

                // The texture is a horizontal strip of eight frames, and frame i starts at
                // Width/8*i. For example, with Width 800, frame 3 is the 100-pixel slice starting
                // at x=300.
                spriteBatch.Draw(bg_pop_loading, new Vector2(204, 370), new Rectangle(bg_pop_loading.Width / 8 * loadCurrentTextureNumber, 0, bg_pop_loading.Width / 8, bg_pop_loading.Height), Color.White);
                spriteBatch.End();
            }

        }

        void SetingScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!isPop)
            {
                 ExitScreen();
             }
            else
            { 
                // While the unlock request is pending, back goes to LoginScreen instead of just
                // closing.
                Navigate(new LoginScreen()); 
            }
        }
    }
}
