/*
 * Shows a portrait confirmation dialog with a background picture, no/yes buttons and a tappable
 * recommended-game icon. The constructor's isMoban value decides where LoadContent loads the
 * background from: the moneytip content folder, bundled icon folders for "et" and "cake", or a png
 * under MobanData.DynamicPath. LoadContent subscribes to RecommendGameManager.Current events and
 * requests the next recommendation; Current_Refreshed swaps in the recommended icon, and
 * UnloadContent detaches both handlers. The client_* handlers unpack a downloaded template archive
 * into "Resource", reload the reel, paytable and award lists in MobanData from the template's xml,
 * and then open a MobanScreen.
 */
using System;
using Android.App;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using System.ComponentModel;
using RallaVia.GameClients;
using System.Net;

using BravaRa;
namespace RallaVia.Screens
{
    public class TipIsSureBuy : GameScreen
    {
        #region field

        bool isRecommend;
        /// <summary>
        /// Name fragment that LoadContent inserts into the background path. The exact path depends
        /// on isMoban.
        /// </summary>
        string backgroundTexture;               //背景纹理
        Texture2D background1;                  //背景
        Button recommendMenuEntry;              //推荐图片

        /// <summary>
        /// Starts as a bundled placeholder image and is replaced by the recommendation's icon when
        /// Current_Refreshed fires.
        /// </summary>
        Texture2D gameImage;

        Button cancel_button;
        Button unlock_button;

        Texture2D cancel_texture;       //按钮安静状态
        Texture2D cancel_on_texture;    //按钮按下状态
        Texture2D unlock_texture;       //解锁按钮安静状态
        Texture2D unlock_on_texture;    //解锁按钮按下状态

        /// <summary>
        /// 是模板还是非模板
        /// </summary>
        bool isMoban;
        /// <summary>
        /// 是什么模板
        /// </summary>
        string moban;

        /// <summary>
        /// Stacking values are 1, 2 and 4, so the buttons and the recommendation icon get the
        /// highest value.
        /// </summary>
        Layer backgroundLayer = new Layer { ZIndex = 1 };
        Layer labelLayer = new Layer { ZIndex = 2 };
        Layer buttonLayer = new Layer { ZIndex = 4 };
        #endregion

        #region Initalization


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="backgroundTexture">背景</param>
        public TipIsSureBuy(string backgroundTexture, bool isMoban)
        {
            Orientation = Microsoft.Xna.Framework.DisplayOrientation.Portrait;
            this.isMoban = isMoban;
            this.backgroundTexture = backgroundTexture;
        }

        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        protected override void LoadContent()
        {
            AddLayer(backgroundLayer);
            AddLayer(labelLayer);
            AddLayer(buttonLayer);


            //加载内部资源
            background1 = LoadSync<Texture2D>("background1", "Textures\\Classic\\bg_paytableblack");      //背景
            // Placeholder for the recommendation button; it stays in place if no refresh arrives
            // or the request fails.
            gameImage = LoadSync<Texture2D>("gameImage", "Textures\\spide");
            cancel_texture = LoadSync<Texture2D>("cancel_texture", "Textures\\loadTip\\no");        //按钮安静状态
            cancel_on_texture = LoadSync<Texture2D>("cancel_on_texture", "Textures\\loadTip\\no_on");     //按钮按下状态
            unlock_texture = LoadSync<Texture2D>("unlock_texture", "Textures\\loadTip\\yes");       //解锁按钮安静状态
            unlock_on_texture = LoadSync<Texture2D>("unlock_on_texture", "Textures\\loadTip\\yes_on");    //解锁按钮按下状态

            BackKeyPressed += SetingScreen_BackKeyPressed;
            backgroundLayer.AddChild(new Background { Image = background1 });      //背景

            // For non-template screens the name is used directly as a content asset under
            // Textures\moneytip.
            if (isMoban == false)
            {
                labelLayer
                    .AddChild(new Label
                    {
                        Name = "Background",
                        Background = LoadSync<Texture2D>("11", "Textures\\moneytip\\" + backgroundTexture),
                        Position = new Vector2(0, 0)
                    });
            }
            else
            {
                // The comparison is case-insensitive, but the path keeps the original casing. For
                // example, "Cake" loads "Textures/icon_Cake/bg_levels_coinremind_Cake".
                if (backgroundTexture.ToLower() == "et" || backgroundTexture.ToLower() == "cake")
                {
                    labelLayer
                    .AddChild(new Label
                    {
                        Name = "Background",
                        Background = LoadSync<Texture2D>("11", "Textures/icon_" + backgroundTexture + "/bg_levels_coinremind_" + backgroundTexture),
                        Position = new Vector2(0, 0)
                    });
                }
                else
                {
                    // Other templates load a png file from the dynamic resource folder. For
                    // example, "fruit" gives DynamicPath +
                    // "icon_fruit/bg_levels_coinremind_fruit.png". All three branches register the
                    // texture under the same key "11".
                    labelLayer
                    .AddChild(new Label
                    {
                        Name = "Background",
                        Background = LoadSync<Texture2D>("11", MobanData.DynamicPath + "icon_" + backgroundTexture + "/bg_levels_coinremind_" + backgroundTexture + ".png"),
                        Position = new Vector2(0, 0)
                    });
                }
            }

            //------------------------------------按钮-------------------------------------------
            buttonLayer.AddChild(cancel_button = new Button
            {
                Name = "cancel_button",
                Position = new Vector2(68, 440),
                Background = cancel_texture,
                BackgroundOn = cancel_on_texture
            }.Set(button => button.Released += cancel_button_Released));

            // Released only saves the shared state; no unlock logic runs in this handler.
            buttonLayer.AddChild(unlock_button = new Button
            {
                Name = "unlock_button",
                Position = new Vector2(261, 440),
                Background = unlock_texture,
                BackgroundOn = unlock_on_texture
            }.Set(button => button.Released += unlock_button_Released));

            // Sits at the origin and starts with the placeholder image; Current_Refreshed later
            // changes its Background.
            buttonLayer.AddChild(recommendMenuEntry = new Button { Background = gameImage, Position = Vector2.Zero }.Set(button => button.Released += recommendMenuEntry_Released));

            // 游戏推荐
            RecommendGameManager.Current.Refreshed += new RecommendGameManager.RefreshHandle(Current_Refreshed);
            RecommendGameManager.Current.Failed += Current_Failed;
            // Both handlers are attached before the request, so they are in place when a result or
            // failure is reported.
            RecommendGameManager.Current.NextRecommend();

            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }

        /// <summary>
        /// Event handler for when the unlock button is released.
        /// </summary>
        void unlock_button_Released(object sender, TouchEventArgs e)
        {
            // Persists StateManager.Shared; the dialog stays open afterwards.
            StateManager.Shared.Save();
        }


        /// <summary>
        /// Event handler for when the Cancel cancel_button is selected.
        /// </summary>
        void cancel_button_Released(object sender, TouchEventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// Failures are ignored, and the placeholder icon remains.
        /// </summary>
        void Current_Failed(object sender, ExceptionEventArgs e)
        {

        }
        /// <summary>
        /// The field and the button's Background are both updated, so later reads of gameImage
        /// match what is drawn.
        /// </summary>
        void Current_Refreshed(RecommendApp recommend)
        {
            this.gameImage = recommend.IconTexture;
            recommendMenuEntry.Background = gameImage;

        }
        void recommendMenuEntry_Released(object sender, TouchEventArgs e)
        {
            // With a recommendation loaded, the tap is handed to its AppDownload. Otherwise a
            // fixed store URI is parsed into an Android Intent and started from the game's
            // Activity.
            if (RecommendGameManager.Current.Recommend != null)
            {
                RecommendGameManager.Current.Recommend.AppDownload(sender, e);
            }
            else
            {
                Intent googleIntent = Intent.ParseUri("market://details?id=com.example.games.slots", IntentUriType.None);
                (Game.Activity as Activity).StartActivity(googleIntent);
            }
        }
        #endregion

        #region Draw Update unloadContent

        public override void UnloadContent()
        {
            // C# delegate removal compares the target and the method, so a new RefreshHandle built
            // from the same method removes the one added in LoadContent. Without this, the shared
            // manager keeps calling into this closed screen.
            RecommendGameManager.Current.Refreshed -= new RecommendGameManager.RefreshHandle(Current_Refreshed);
            RecommendGameManager.Current.Failed -= Current_Failed;
            base.UnloadContent();
        }


        /// <summary>
        /// Updates the state of the screen.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);
        }

        #endregion

        #region Handle Input

        void SetingScreen_BackKeyPressed(object sender, CancelEventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// Does nothing when e.Error is set. On success it unpacks the raw stream into "Resource"
        /// before reading the template's xml from under DynamicPath.
        /// </summary>
        void client_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                AEMobile.Android.GameFramework.Compress.Unzip(e.Result, "Resource");
                // The lists are cleared first so entries from a previously loaded template do not
                // remain alongside the newly read ones.
                MobanData.JuanZhou11.Clear();
                MobanData.JuanZhou12.Clear();
                MobanData.JuanZhou13.Clear();
                MobanData.JuanZhou21.Clear();
                MobanData.JuanZhou22.Clear();
                MobanData.JuanZhou23.Clear();
                MobanData.JuanZhou31.Clear();
                MobanData.JuanZhou32.Clear();
                MobanData.JuanZhou33.Clear();
                MobanData.Paytable.Clear();
                MobanData.AwardTabel.Clear();
                Readxml.ReadMoban(ref MobanData.yuansuLength, ref MobanData.maxNote, ref MobanData.JuanZhou11, ref MobanData.JuanZhou12, ref MobanData.JuanZhou13,
                    ref MobanData.JuanZhou21, ref MobanData.JuanZhou22, ref MobanData.JuanZhou23, ref MobanData.JuanZhou31, ref MobanData.JuanZhou32, ref MobanData.JuanZhou33,
                    ref MobanData.Paytable, ref MobanData.AwardTabel, MobanData.DynamicPath + moban + "/" + moban + ".xml", false);
                // Opens the template screen only after MobanData has been refilled, since that
                // screen is given the same template name.
                Navigate(new MobanScreen(true, moban));
            }
        }

        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Works like client_OpenReadCompleted, except the downloaded string is first turned into
        /// bytes by MelralixSlotsOnline.Decrypt and then unpacked.
        /// </summary>
        void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                byte[] data = MelralixSlotsOnline.Decrypt("asixteenbyteskey", e.Result);
                AEMobile.Android.GameFramework.Compress.Unzip(data, "Resource");

                // 解析动态资源包
                MobanData.JuanZhou11.Clear();
                MobanData.JuanZhou12.Clear();
                MobanData.JuanZhou13.Clear();
                MobanData.JuanZhou21.Clear();
                MobanData.JuanZhou22.Clear();
                MobanData.JuanZhou23.Clear();
                MobanData.JuanZhou31.Clear();
                MobanData.JuanZhou32.Clear();
                MobanData.JuanZhou33.Clear();
                MobanData.Paytable.Clear();
                MobanData.AwardTabel.Clear();
                Readxml.ReadMoban(ref MobanData.yuansuLength, ref MobanData.maxNote, ref MobanData.JuanZhou11, ref MobanData.JuanZhou12, ref MobanData.JuanZhou13,
                    ref MobanData.JuanZhou21, ref MobanData.JuanZhou22, ref MobanData.JuanZhou23, ref MobanData.JuanZhou31, ref MobanData.JuanZhou32, ref MobanData.JuanZhou33,
                    ref MobanData.Paytable, ref MobanData.AwardTabel, MobanData.DynamicPath + moban + "/" + moban + ".xml", false);

                Navigate(new MobanScreen(true, moban));
            }
        }
        #endregion
    }
}
