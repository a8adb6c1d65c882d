/*
 * Shows a portrait prompt that tells the player how many more coins a machine unlock needs, and
 * performs the unlock once the coin balance covers the price. LoadContent builds three layers
 * (background, text labels, buttons) and loads the textures and fonts. It computes the shortfall
 * from the "BuyChipsScreen" parameter, which is parsed as an index into MobanData.UnlockMoney,
 * minus the shared "Coin" value. Every Update recomputes that shortfall; at zero or below it
 * deducts the price, marks the entry in MobanData.DelockFive, writes both to StateManager.Shared,
 * saves and navigates to ChooseGameScreen. Leaving by the not-now button or the back key sets
 * Config.chooseScreenMoneyShuaxin to true.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using AEMobile.Android.GameFramework.XNA;
using System.ComponentModel;
namespace RallaVia.Screens
{
    public class TipBuyChipsScreen : GameScreen
    {


        #region Field

        /// <summary>
        /// modle内部资源
        /// </summary>
        Texture2D background_texture;       //背景

        Texture2D notnow_texture;           //普通按钮
        Texture2D notnow_on_texture;        //按下按钮
        Texture2D label_texture;            //字体背景图
        Texture2D buy_texture;              //购买按钮
        Texture2D buy_on_texture;

        Button notnow_button;               //按钮
        Button buy_button;

        SpriteFont font1, font2;            //字体
        /// <summary>
        /// Shortfall is the price at the parameter's index minus the current coins; for example a
        /// price of 5000 with 3200 coins gives 1800. It stays 0 when the screen has no
        /// "BuyChipsScreen" parameter, so the label then shows "0".
        /// </summary>
        long queMoney;                      //至少需要多少钱

        /// <summary>
        /// The background, label and button layers carry ZIndex 1, 2 and 3, even though LoadContent
        /// adds them to the screen in a different order.
        /// </summary>
        Layer backgroundLayer = new Layer { ZIndex = 1 };
        Layer labelLayer = new Layer { ZIndex = 2 };
        Layer buttonLayer = new Layer { ZIndex = 3 };

        string machine_name = "";

        #endregion

        #region Initialization


        /// <summary>
        /// 构造函数  无参
        /// </summary>
        public TipBuyChipsScreen()
        {
            Orientation = Microsoft.Xna.Framework.DisplayOrientation.Portrait;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="machineName">机器名</param>
        public TipBuyChipsScreen(string machineName)
        {
            Orientation = Microsoft.Xna.Framework.DisplayOrientation.Portrait;
            machine_name = machineName;
        }

        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        protected override void LoadContent()
        {
            // Cleared on entry. Only the back-key handler sets it to true again; leaving by the
            // not-now button leaves it false.
            Config.istishiNonetwork = false;
            AddChild(buttonLayer);
            AddChild(backgroundLayer);
            AddChild(labelLayer);

            BackKeyPressed += TipBuyChipsScreen_BackKeyPressed;

            //加载内部资源
            background_texture = LoadSync<Texture2D>("background1", "Textures\\Classic\\bg_paytableblack");      //背景
            label_texture = LoadSync<Texture2D>("label_texture", "Textures\\buytip\\bg_buychips");               //字体背景
            notnow_texture = LoadSync<Texture2D>("notnow_texture", "Textures\\moneytip\\btn_notnow");   //普通按钮显示状态
            notnow_on_texture = LoadSync<Texture2D>("notnow_on_texture", "Textures\\moneytip\\btn_notnow_on");  //按下按钮显示状态
            buy_texture = LoadSync<Texture2D>("buy_texture", "Textures\\buytip\\btn_buycoins");                         //购买按钮
            buy_on_texture = LoadSync<Texture2D>("buy_on_texture", "Textures\\buytip\\btn_buycoins_on");
            font1 = LoadSync<SpriteFont>("font1", "Fonts\\Arial_bold3");      //wenzi1
            font2 = LoadSync<SpriteFont>("font2", "Fonts\\Arial_bold");      //wenzi2

            backgroundLayer.AddChild(new Background { Image = background_texture });      //背景

            // Panel image behind the text. The two text labels added below are positioned to sit
            // on top of it.
            labelLayer
                .AddChild(new Label
                {
                    Name = "Background",
                    Position = new Vector2(34, 190),
                    Background = label_texture,
                });
            //------------------------------------------按钮-------------------------------
            buttonLayer
                .AddChild(notnow_button = new Button
                {
                    Name = "notnow_button",
                    Position = new Vector2(70, 390),
                    Background = notnow_texture,
                    BackgroundOn = notnow_on_texture
                }.Set(button => button.Released += notnow_button_Released))
                .AddChild(buy_button = new Button
                {
                    Name = "unlock_button",
                    Position = new Vector2(251, 370),
                    Background = buy_texture,
                    BackgroundOn = buy_on_texture
                }.Set(button => button.Released += buy_button_Released));
            //----------------------------需购买的金额--------------------------------
            labelLayer
                .AddChild(new Label
                {
                    Name = "font1",
                    Position = new Vector2(120, 260),
                    Text = "Not enough Coins.\nNeed               coins\nmore",
                    Font = font1,
                    Color = new Color(169, 137, 24)
                });
            // int.Parse throws on a non-numeric parameter, and an index outside UnlockMoney throws
            // as well. Without the parameter, queMoney keeps its default of 0.
            if (this.HasParameter("BuyChipsScreen"))
            {
                //需要购买的钱
                queMoney = MobanData.UnlockMoney[int.Parse(this.GetParameter<string>("BuyChipsScreen"))] - StateManager.Shared.Get<long>("Coin");
            }
            // Placed at (220, 303) so the number lands in the blank gap of the "Need coins" text
            // above. Update looks this label up by the name "font2", so renaming it breaks those
            // lookups.
            labelLayer
                .AddChild(new Label
                {
                    Name = "font2",
                    Position = new Vector2(220, 303),
                    Text = queMoney.ToString(),
                    Font = font2,
                    Color = new Color(254, 242, 48)
                });
            // Config.MatrixDisplay is computed in SplashScreen.LoadContent from the device width.
            // It must be set before this screen draws, or the fixed positions above will not
            // scale.
            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }

        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the screen.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Recomputed each frame, so a change to the shared Coin value while this screen is
            // open is picked up on the next Update.
            if (this.HasParameter("BuyChipsScreen"))
            {
                //需要购买的钱
                queMoney = MobanData.UnlockMoney[int.Parse(this.GetParameter<string>("BuyChipsScreen"))] - StateManager.Shared.Get<long>("Coin");
                // Zero or below means the coins cover the price. For example, a price of 5000 with
                // 5000 coins gives 0, the unlock runs and Coin becomes 0.
                if (queMoney <= 0)
                {
                    //解锁成功
                    StateManager.Shared.Set<long>("Coin", StateManager.Shared.Get<long>("Coin") - MobanData.UnlockMoney[int.Parse(this.GetParameter<string>("BuyChipsScreen"))]);
                    // Stores the MobanData.machine list under the "Machine" key alongside the new
                    // coin total.
                    StateManager.Shared.Set<List<Machine>>("Machine", MobanData.machine);

                    //在machine的全局变量上把它解锁
                    MobanData.DelockFive[int.Parse(this.GetParameter<string>("BuyChipsScreen"))] = true;
                    // The unlock flag is written into the global list first and then the whole
                    // list is stored, so the saved state matches MobanData.DelockFive.
                    StateManager.Shared.Set<List<bool>>("DelockFive", MobanData.DelockFive);
                    this.Navigate(new ChooseGameScreen());
                    // Runs after Navigate within the same call, so the coin deduction and unlock
                    // are persisted even though the screen is already changing.
                    StateManager.Shared.Save();
                }
                // Uses the value computed before the deduction. With a price of 5000 and 5200
                // coins, the label shows "-200" on the frame that unlocks.
                labelLayer.GetChild<Label>("font2").Text = queMoney.ToString();
            }
            // The flag is set to true before the check, so this block runs again only after
            // something sets Config.checkOneTimeBuy back to false. Its check reads the Coin value
            // after any deduction the block above made in the same frame.
            if (!Config.checkOneTimeBuy)
            {
                Config.checkOneTimeBuy = true;
                if (this.HasParameter("BuyChipsScreen"))
                {
                    //需要购买的钱
                    queMoney = MobanData.UnlockMoney[int.Parse(this.GetParameter<string>("BuyChipsScreen"))] - StateManager.Shared.Get<long>("Coin");
                    if (queMoney <= 0)
                    {
                        //解锁成功
                        StateManager.Shared.Set<long>("Coin", StateManager.Shared.Get<long>("Coin") - MobanData.UnlockMoney[int.Parse(this.GetParameter<string>("BuyChipsScreen"))]);
                        StateManager.Shared.Set<List<Machine>>("Machine", MobanData.machine);

                        //在machine的全局变量上把它解锁
                        MobanData.DelockFive[int.Parse(this.GetParameter<string>("BuyChipsScreen"))] = true;
                        StateManager.Shared.Set<List<bool>>("DelockFive", MobanData.DelockFive);
                        this.Navigate(new ChooseGameScreen());
                        StateManager.Shared.Save();
                    }
                    labelLayer.GetChild<Label>("font2").Text = queMoney.ToString();
                }
            }

            base.Update(elapsedTime, totalTime);
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Event handler for when the buy button is released.
        /// </summary>
        void buy_button_Released(object sender, TouchEventArgs e)
        {
        }

        /// <summary>
        /// Event handler for when the not-now button is released.
        /// </summary>
        void notnow_button_Released(object sender, TouchEventArgs e)
        {
            // ExitScreen closes the prompt, and the flag is then raised for the choose screen to
            // read.
            ExitScreen();
            Config.chooseScreenMoneyShuaxin = true;

        }

        void TipBuyChipsScreen_BackKeyPressed(object sender, CancelEventArgs e)
        {
            // Set only on the back-key path. LoadContent clears it on the next entry to this
            // screen.
            Config.istishiNonetwork = true;
            ExitScreen();
            Config.chooseScreenMoneyShuaxin = true;
        }
        private void GameService_GetPropertiesSucceed(GameServiceResult e)
        {
        }

        #endregion

    }
}
