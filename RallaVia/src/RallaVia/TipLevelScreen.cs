/*
 * Shows a portrait notice built from a name and a flag, plus a recommended-app button fed by the
 * shared RecommendGameManager. LoadContent picks the notice image and its position from the flag
 * and name and adds an OK button. It then subscribes to the manager's Refreshed and Failed events
 * and asks for the next recommendation, and Current_Refreshed swaps in the recommended app's icon.
 * UnloadContent detaches those handlers, so the subscription lasts only while the content is
 * loaded. The OK button shows its pressed texture while held and closes the screen on release, and
 * the back key also closes it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework.Audio;
using RallaVia.Screens;


namespace RallaVia
{
    class TipLevelScreen : GameScreen
    {
        #region State

        Button button_Ok;
        Button background_button;
        string name;
        bool isRecommend;

        Texture2D background1;
        Texture2D button_yes_texture;
        Texture2D button_yes_on_texture;




        #endregion


        /// <summary>
        /// When true, the notice image is looked up per name under icon folders and drawn 90 units
        /// lower. When false, it is a plain texture under Textures drawn at the origin.
        /// </summary>
        private bool ismoban;
        Layer backgroundLayer = new Layer { ZIndex = 1 };
        Layer backgroundLayer1 = new Layer { ZIndex = 2 };
        Layer buttonLayer = new Layer { ZIndex = 3 };
        public TipLevelScreen(string name,bool ismoban)
        {
            Orientation = DisplayOrientation.Portrait;

            this.ismoban=ismoban;
            this.name = name;
        }
        #region Initializaion
       
        Button recommendMenuEntry;
        Texture2D gameImage;



        protected override void LoadContent()
        {
            AddLayer(buttonLayer);
            AddLayer(backgroundLayer);
            AddLayer(backgroundLayer1);

            background1 = LoadSync<Texture2D>("background1","Textures\\Classic\\bg_paytableblack");
          
            button_yes_texture = LoadSync<Texture2D>("button_yes_texture", "Textures\\Exchange\\btn_yes");
            button_yes_on_texture = LoadSync<Texture2D>("button_yes_on_texture", "Textures\\Exchange\\btn_yes_on");

            // Placeholder icon shown on the recommend button until the manager reports a
            // recommendation.
            gameImage = LoadSync<Texture2D>("gameImage", "Textures\\spide");

            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(TipLevelScreen_BackKeyPressed);

            backgroundLayer.AddChild(new Background() { Image = background1 });
          
            {
              

                // The notice is a Button, but its Released handler is empty, so touching the
                // notice leaves the screen open.
                background_button = new Button();
                background_button.Name = "Background";
                if (ismoban)
                {
                    background_button.Position = new Vector2(0, 90);
                }
                else
                {
                    background_button.Position = Vector2.Zero;
                }
                // There are three sources. With ismoban false the image is "Textures\\" + name.
                // With ismoban true and name "et" or "cake", it is packaged content such as
                // "Textures/icon_cake/popup_cake_noticeunlock". Any other name loads "icon_" +
                // name + "/popup_" + name + "_noticeunlock.png" from MobanData.DynamicPath.
                if (!ismoban)
                {
                    background_button.Background = LoadSync<Texture2D>("background_button", "Textures\\" + name);
                }
                else if (name == "et" || name == "cake")
                {
                    background_button.Background = LoadSync<Texture2D>("background_button", "Textures/icon_" + name + "/popup_" + name + "_noticeunlock");
                }
                else
                {
                    background_button.Background = LoadSync<Texture2D>("background_button", MobanData.DynamicPath + "icon_" + name + "/popup_" + name + "_noticeunlock.png");
                }
                background_button.Released += Button_Background_Released;

                backgroundLayer1.AddChild(background_button);


            }


            button_Ok = new Button();
            button_Ok.Name = "OK";
            button_Ok.Position = new Vector2(211, 407);
            button_Ok.Background = button_yes_texture;
            // The pressed look is produced by swapping textures in the Pressed and Released
            // handlers rather than by setting BackgroundOn.
            button_Ok.Pressed+= Button_OK_Pressed;
            button_Ok.Released += Button_OK_Released;
            buttonLayer.AddChild(button_Ok);


            recommendMenuEntry = new Button();
            recommendMenuEntry.Background = gameImage;
            recommendMenuEntry.Position = Vector2.Zero;
            recommendMenuEntry.Released += new EventHandler<TouchEventArgs>(recommendMenuEntry_Released);
            buttonLayer.AddChild(recommendMenuEntry);

            // These handlers are added to a shared manager and removed in UnloadContent.
            RecommendGameManager.Current.Refreshed += Current_Refreshed;
            RecommendGameManager.Current.Failed += new EventHandler<ExceptionEventArgs>(Current_Failed);
            // The request comes after both handlers are attached, so a refresh raised by this call
            // is still handled.
            RecommendGameManager.Current.NextRecommend();

            TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();
        }
  
        void BannerAd_EngagedChanged(object sender, EventArgs e)
        {

        }
        void Current_Failed(object sender, ExceptionEventArgs e)
        {
           

        }
  
        void Current_Refreshed(RecommendApp recommend)
        {
            // Keeps gameImage and the button's background in step, so both refer to the latest
            // recommended icon.
            gameImage = recommend.IconTexture;
            recommendMenuEntry.Background = gameImage;
        }

        void recommendMenuEntry_Released(object sender, TouchEventArgs e)
        {
            // With a current recommendation, the download is delegated to it. Otherwise a fixed
            // store page is opened through an Android Intent on the game's activity.
            if (RecommendGameManager.Current.Recommend != null)
                RecommendGameManager.Current.Recommend.AppDownload(sender, e);
            else
            {
                Android.Content.Intent intent = Android.Content.Intent.ParseUri("market://details?id=com.example.games.coinmania", Android.Content.IntentUriType.None);
                Game.Activity.StartActivity(intent);
            }
        }

        public override void UnloadContent()
        {
            // Detaching here stops the shared manager from calling Current_Refreshed, which would
            // otherwise keep changing recommendMenuEntry after this screen's content is unloaded.
            RecommendGameManager.Current.Refreshed -= Current_Refreshed;
            RecommendGameManager.Current.Failed -= Current_Failed;
            base.UnloadContent();
        }
      
        #endregion

        #region Update and Draw
        /// <summary>
        /// Adds nothing to the base update.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {

            base.Update(elapsedTime, totalTime);
        }

        private void TipLevelScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
        }
        private void Button_Background_Released(object sender, EventArgs e)
        {

        }
      
        void Button_OK_Pressed(object sender, EventArgs e)
        {
            button_Ok.Background = button_yes_on_texture;
        }
      void Button_OK_Released(object sender, EventArgs e)
        {
            // Restores the normal texture before exiting, so the button is not left showing its
            // pressed look.
            button_Ok.Background = button_yes_texture;

            ExitScreen();
           

        }
        #endregion
    }

}
