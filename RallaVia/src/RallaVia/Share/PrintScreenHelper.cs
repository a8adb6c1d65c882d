/*
 * Captures the current game screen, or takes a texture that is already prepared, and opens a
 * ShareScreen showing that image. The helper is one shared instance reached through Current, and
 * EndPrintScreen discards it so the next access builds a new one. When no texture is passed in, a
 * red timestamp label is layered on top and the triggering button is hidden. The capture callback
 * then writes the image to isolated storage, stores it in texture, opens the share popup and
 * undoes both changes. Init must run before sharing so the social-share service gets its app keys.
 */
using System;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA;
using AEMobile.Android.GameFramework.UI;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework;
namespace RallaVia.Share
{
    class PrintScreenHelper
    {
        private const string SinaAppKey = "YOUR_SINA_APP_KEY";
        private const string RenRenAppKey = "YOUR_RENREN_APP_KEY";
        private const string TencentAppKey = "YOUR_TENCENT_APP_KEY";
        private const string TwitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
        private const string TwitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
        private const string FacebookAppKey = "YOUR_FACEBOOK_APP_KEY";
        AEMobile.Android.GameFramework.UI.GameScreen Screen;
        /// <summary>
        /// Passes all six platform keys to GameService in one call, in the order Sina, RenRen,
        /// Tencent, Twitter key, Twitter secret, Facebook.
        /// </summary>
        public static void Init()
        {
            GameService.SocialShareInitialize(SinaAppKey, RenRenAppKey, TencentAppKey, TwitterConsumerKey, TwitterConsumerSecret, FacebookAppKey);
               
        }
        static PrintScreenHelper shared;
        public Texture2D texture
        {
            get;
            private set;
        }
       
        public string MessageString
        {
            get;
            private set;
        }


        /// <summary>
        /// Creates the instance on first read. Once EndPrintScreen has cleared it, the next read
        /// returns a fresh helper with texture and MessageString unset.
        /// </summary>
        public static PrintScreenHelper Current
        {
            get
            {
                if (shared == null)
                {
                    shared = new PrintScreenHelper( );
                }
                return shared;
            }
        }
        private PrintScreenHelper()
        { 

        }


        /// <summary>
        /// With publicTexture set, that texture is shown at once. Otherwise the screen is captured
        /// through AEGame.PrintScreen and the popup opens from inside the capture callback.
        /// </summary>
        public void StartPrintScreen(GameScreen screen,Button button,Texture2D publicTexture)
        {
            // ZIndex 100 places the timestamp layer above the screen's usual layers, so the label
            // is visible in the capture.
            var nowTimeLayer = new Layer()
            {
                ZIndex = 100
            };
         
            // The label goes in only on the capture path, before PrintScreen runs, so the
            // timestamp is drawn into the screenshot at 200,750.
            if(publicTexture==null)
            {
            nowTimeLayer.AddChild(new Label()
            {
                Name = "nowTimeLayer",
                Text = DateTime.Now.ToString(),
                Color = Color.Red,
                Position = new Vector2(200,750),
                Font = MelralixSlotsOnline.Current.font
            });
            screen.AddLayer(nowTimeLayer);
           
            }
            // Hiding the button before capture keeps it out of the image. Both branches make it
            // visible again afterward.
            if(button!=null)
            button.Visible = false;
            if (publicTexture != null)
            {
                texture = publicTexture;
                screen.Popup(new ShareScreen(texture));
                if(button!=null)
                    button.Visible = true;
            }
            else
            {
                (screen.Context as AEGame).PrintScreen((t) =>
                {
                    // The file is opened with FileMode.Create, so each capture overwrites the
                    // previous screenshot.png.
                    using (System.IO.IsolatedStorage.IsolatedStorageFile sf = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        using (var isfs = new System.IO.IsolatedStorage.IsolatedStorageFileStream("screenshot.png", System.IO.FileMode.Create, sf))
                        {
                            texture = t;
                            t.SaveAsPng(isfs, t.Width, t.Height);
                            screen.Popup(new ShareScreen(texture));
                            if (button != null)
                                button.Visible = true;

                            // This branch runs only when publicTexture is null, so the timestamp
                            // layer is always removed once the image has been saved.
                            if (publicTexture == null)
                            {
                                screen.RemoveLayer(nowTimeLayer);
                            }
                        }
                    }
                });
            }
            

        }
        /// <summary>
        /// Called from ShareScreen.UnloadContent. It releases the shared instance together with its
        /// texture and message.
        /// </summary>
        public void EndPrintScreen()
        {
            shared = null;
        }
        /// <summary>
        /// Stores the text in MessageString. Nothing in the code shown here reads it.
        /// </summary>
        public void setText(string text)
        {
            MessageString = text;
        }
    }
}
