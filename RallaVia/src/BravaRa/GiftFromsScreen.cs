using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using RallaVia;
using RallaVia.GameClients;

namespace BravaRa
{
    public class PrivateUserGiftFroms
    {
        // 送禮人User ID
        public long AEUserID { get; set; }

        // 送禮人 DisplayName
        public string DisplayName { get; set; }
        public string DisplayNameShow { get; set; }

        // 送禮人 ChipTotal
        public int  Account { get; set; }
        public string AccountString { get; set; }

        // 送禮人 Level
        public int Level { get; set; }
        public string Level_Show { get; set; }

        // 送禮人 Title
        public string Title { get; set; }

        // 位置
        public int Order { get; set; }
    }

    public class GiftFromsSlide : Slide
    {
        /// <summary>
        /// 贈品或訊息的文字
        /// </summary>
        public String ContentString;

        /// <summary>
        /// 贈品的發送日期時間
        /// </summary>
        public String DateTimeString;

        public MenuEntry menuEntry_sendBack { get; set; }
    }

    public class PrivateUserGiftOpenScreen : GameScreen
    {
        private SpriteFont Arial_20;
        private Texture2D bg;
        public RallaVia.GameClients.Gift gift_Open;
        private List<MenuEntry> menuEntries;
        private MenuEntry yes_MenuEntry, no_MenuEntry, ok_MenuEntry;
        public long sendUserID;
        private bool isSystemAward = false;
        private string sendDisplayName = "", sendmessage = "", sendmessageBack = "";

        /// <summary>
        /// 顯示贈送人的位置
        /// </summary>
        private Vector2 sendDisplayNamePosition = new Vector2(240, 260);
        /// <summary>
        /// 顯示贈送訊息的位置
        /// </summary>
        private Vector2 sendmessagePosition = new Vector2(240, 310);
        /// <summary>
        /// 顯示贈回訊息的位置
        /// </summary>
        private Vector2 sendmessageBackPosition = new Vector2(240, 340);

        private bool isGift = true;

        #region Game Method

        // 建構子
        public PrivateUserGiftOpenScreen()
        {
            this.Name = "PrivateUserGiftOpenScreen";
            this.Orientation = DisplayOrientation.Portrait;
        }

        /// <summary>
        /// 載入資料

        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();

            #region 載入圖檔資料
            Arial_20 = LoadSync<SpriteFont>("Arial_20_Font", "Fonts\\Social\\Arial_20");
            bg = LoadSync<Texture2D>("bg", "Textures\\Social\\Social\\PrivateGiftsOpen\\bg");

            menuEntries = new List<MenuEntry>();
            // 從別人的贈品內領取到自己的按鈕繪製
            Texture2D noButton = LoadSync<Texture2D>("no", "Textures\\Social\\Social\\MessageAlert\\btn_no");
            Texture2D noHL = LoadSync<Texture2D>("no_On", "Textures\\Social\\Social\\MessageAlert\\btn_no_on");
            no_MenuEntry = new MenuEntry(noButton);
            no_MenuEntry.Texture_AlternateItem = noHL;
            no_MenuEntry.AlternateTime = 60;
            no_MenuEntry.Position = new Vector2(17, 390);
            no_MenuEntry.Selected += new EventHandler<EventArgs>(no_MenuEntrySelected);

            // 從別人的贈品內領取到自己的按鈕繪製
            Texture2D yesButton = LoadSync<Texture2D>("yes", "Textures\\Social\\Social\\MessageAlert\\btn_yes");
            Texture2D yesHL = LoadSync<Texture2D>("yes_On", "Textures\\Social\\Social\\MessageAlert\\btn_yes_on");
            yes_MenuEntry = new MenuEntry(yesButton);
            yes_MenuEntry.Texture_AlternateItem = yesHL;
            yes_MenuEntry.AlternateTime = 60;
            yes_MenuEntry.Position = new Vector2(243, 390);
            yes_MenuEntry.Selected += new EventHandler<EventArgs>(yes_MenuEntrySelected);

            // 回贈日確認按鈕
            Texture2D okButton = LoadSync<Texture2D>("ok", "Textures\\Social\\Social\\MessageAlert\\btn_ok");
            Texture2D okHL = LoadSync<Texture2D>("ok_On", "Textures\\Social\\Social\\MessageAlert\\btn_ok_on");
            ok_MenuEntry = new MenuEntry(okButton);
            ok_MenuEntry.Texture_AlternateItem = okHL;
            ok_MenuEntry.AlternateTime = 60;
            ok_MenuEntry.Position = new Vector2(85, 390);
            ok_MenuEntry.Selected += new EventHandler<EventArgs>(ok_MenuEntrySelected);

            #endregion

            this.BackKeyPressed += new EventHandler<CancelEventArgs>(OnCancel);

            #region 處理顯示大小資料

            // 指定到GameClient.cs裡當作全域變數
            GameClient.privateUserGiftOpenScreen = this;

            // 記錄對方Name
            try {
                Arial_20.MeasureString(gift_Open.GiftDetail_SenderName);          
            } catch (Exception) {
                gift_Open.GiftDetail_SenderName = "***";
            }

            // 獲取禮物資料
            RallaVia.GameClients.Gift _gift =
                                    Config.gameClient.PrivateGift_Get(gift_Open.Gift_Id);
            if (_gift != null)
            {
                // 記錄禮物資料
                gift_Open.Gift_Id = _gift.Gift_Id;
                // Measuring first means the name is only assigned once the font has proved it can
                // render it; if it cannot, "***" is shown instead of crashing Draw.
                try {
                    // A non-null send_type on the fetched gift means a coin award, so the fixed
                    // label "Coins" replaces the gift name.
                    if (_gift.send_type != null) {
                        Arial_20.MeasureString("Coins");
                        gift_Open.Gift_Name = "Coins";
                    } else {
                        Arial_20.MeasureString(_gift.Gift_Name);
                        gift_Open.Gift_Name = _gift.Gift_Name;
                    }
                }  catch (Exception) {
                    gift_Open.Gift_Name = "***";
                }
                gift_Open.Gift_Price = _gift.Gift_Price;
                gift_Open.Gift_Pic = _gift.Gift_Pic;               
            }
            #endregion

            // A Gift_Id of 0 marks a coin award rather than an item gift: only OK is offered, and
            // closing the screen decrements Purchase_Count instead of Gift_Count.
            if (gift_Open.Gift_Id == 0) {
                isGift = false;
                switch (gift_Open.send_type) {
                    case "i":
                        // This reads goodAccount[0] with no count check, so an invite award needs
                        // at least one entry in goodAccount.
                        sendDisplayName = "You've got " + gift_Open.goodAccount[0].account + " coins";
                        sendmessage = "for invite friend to play\nAE Melralix Slots!";
                        isSystemAward = true;
                        break;
                    case "g":
                        sendDisplayName = gift_Open.GiftDetail_SenderName;
                        // A gift award can carry several coin entries, and they are summed for
                        // display; for example, entries of 100 and 250 show "Sent you 350 coins".
                        int _goodCoinsNumber = 0;
                        for (int i = 0; i < gift_Open.goodAccount.Count; i++) {
                            _goodCoinsNumber += gift_Open.goodAccount[i].account;
                        }
                        sendmessage = string.Format("Sent you " + _goodCoinsNumber + " coins", "");
                        sendmessageBack = "";
                        break;
                }
                // When send_type is neither "i" nor "g", the text stays empty and only the OK
                // button is shown.
                AddMenuEntry(ok_MenuEntry);
                } else {
                sendDisplayName = gift_Open.GiftDetail_SenderName;
                sendUserID = gift_Open.GiftDetail_SenderUserID;
                sendmessage = string.Format("Sent you a gift " + gift_Open.Gift_Name, "");
                sendmessageBack = "Do you want send back?";
                AddMenuEntry(no_MenuEntry);
                AddMenuEntry(yes_MenuEntry);
            }
            // Touch mapping in HandleInput inverts this matrix, so it must match the one Draw
            // uses.
            this.TransformMatrix = RallaVia.Config.MatrixDisplay;
        }

        public override void UnloadContent()
        {
            // 釋放GameClient.cs裡的全域變數
            GameClient.privateUserGiftOpenScreen = null;
            base.UnloadContent();
        }

        #region Meathod


        public void MenuEntry_Sound()
        {
            AudioManager.Current.PlaySoundEffect("button_click");
        }

        /// <summary>
        /// 加入點選物件
        /// </summary>
        /// <param name="item"></param>
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }

        /// <summary>
        /// 移除點選物件
        /// </summary>
        /// <param name="item"></param>
        public void RemoveMenuEntry(MenuEntry item)
        {
            if (menuEntries.Contains(item))
            {
                // The entry's press and selection state is reset before removal, so it starts
                // clean if it is added back later.
                item.IntialMenuEntry();
                menuEntries.Remove(item);
            }
        }

        #endregion

        #region On Event Method

        protected virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = true;
        }

        protected virtual void OnReleaseEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = false;
        }

        #endregion

        #region HandleInput
        /// <summary>
        /// Respond to user input, accepting or cancelling the message box.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool flag = base.HandleInput(input);

            var touchPanelState = input.TouchState;

            foreach (var touchInput in touchPanelState)
            {
                // 轉換座標
                Vector2.Transform(touchInput.Position, Matrix.Invert(this.TransformMatrix));
                // 轉換點1
                var inputPosition = Vector2.Transform(touchInput.Position,
                           Matrix.Invert(this.TransformMatrix));
                // 轉換點2
                var inputPointPosition = new Point((int)(inputPosition.X), (int)(inputPosition.Y));

                switch (touchInput.State)
                {
                    case TouchLocationState.Pressed:
                        {
                            for (var i = 0; i < menuEntries.Count; i++)
                            {
                                var menuEntry = menuEntries[i];
                                if (menuEntry.IsVisible && menuEntry.Type != "Disable")
                                {
                                    if (menuEntry.HitBounds.Contains(inputPointPosition))
                                    {
                                        // Clearing the input stops the same touch from reaching
                                        // other handlers after it has hit a button.
                                        input.Clear();
                                        menuEntry.isPressed = true;

                                        // 按鈕按下聲音
                                        MenuEntry_Sound();

                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    // A button fires only when the touch is released over a button that was
                    // pressed and not yet selected. Every other button is reset, so a press that
                    // slides off a button cancels it.
                    case TouchLocationState.Released:
                        {
                            for (var i = 0; i < menuEntries.Count; i++)
                            {
                                var menuEntry = menuEntries[i];
                                if (menuEntry.HitBounds.Contains(inputPointPosition))
                                {
                                    // The isSelected check keeps a second release from firing the
                                    // handler again once the button is selected.
                                    if (!menuEntry.isSelected && menuEntry.isPressed)
                                    {
                                        input.Clear();

                                        // 喚醒該按鈕動作
                                        OnSelectEntry(i);

                                        break;
                                    }

                                    // 先設定 按下被取消
                                    menuEntry.IntialMenuEntry();
                                }
                                else
                                {
                                    // 先設定 按下被取消
                                    menuEntry.IntialMenuEntry();
                                }
                            }
                        }
                        break;
                    case TouchLocationState.Moved:
                        break;
                }
            }

            return flag;
        }
        #endregion

        /// <summary>
        /// The back key, No, Yes and OK all close the award the same way. With no orderId the gift
        /// is marked opened, otherwise the order is settled; then the screen exits and one pending
        /// count drops by one.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            // An empty orderId marks a gift by GiftDetail_ID; a non-empty orderId is a purchase to
            // settle.
            if (String.IsNullOrEmpty(gift_Open.orderId)) {
                Config.gameClient.PrivateGift_Open(gift_Open.GiftDetail_ID);
            } else {
                Config.gameClient.Order_Settle_AEChips(gift_Open.orderId);
            }
            ExitScreen();
            // Every path through this screen decrements exactly one counter. Adding another exit
            // path without it would leave the badge count too high, and decrementing twice would
            // make it too low.
            if (!isGift) {
                RallaVia.Config.Purchase_Count--;
            } else {
                RallaVia.Config.Gift_Count--;
            }
            return;
        }

        private void no_MenuEntrySelected(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(gift_Open.orderId)) {
                Config.gameClient.PrivateGift_Open(gift_Open.GiftDetail_ID);
            } else {
                Config.gameClient.Order_Settle_AEChips(gift_Open.orderId);
            }
            ExitScreen();
            if (!isGift) {
                RallaVia.Config.Purchase_Count--;
            } else {
                RallaVia.Config.Gift_Count--;
            }
            return;
        }

        private void yes_MenuEntrySelected(object sender, EventArgs e)
        {
            // 領取禮物並跳出視窗詢問是否回贈
            if (String.IsNullOrEmpty(gift_Open.orderId)) {
                Config.gameClient.PrivateGift_Open(gift_Open.GiftDetail_ID);
            } else {
                Config.gameClient.Order_Settle_AEChips(gift_Open.orderId);
            }
            ExitScreen();
            // Yes settles the gift first, then opens the send-back screen. Backing out of that
            // screen does not restore the count that was already decremented.
            PrivateGiftsScreen newGameScreen = new PrivateGiftsScreen();
            // 回贈視窗_沒有回贈補次數
            Popup(newGameScreen);
            if (!isGift) {
                RallaVia.Config.Purchase_Count--;
            } else {
                RallaVia.Config.Gift_Count--;
            }
            return;
        }

        private void ok_MenuEntrySelected(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(gift_Open.orderId)) {
                Config.gameClient.PrivateGift_Open(gift_Open.GiftDetail_ID);
            } else {
                Config.gameClient.Order_Settle_AEChips(gift_Open.orderId);
            }
            ExitScreen();
            if (!isGift) {
                RallaVia.Config.Purchase_Count--;
            } else {
                RallaVia.Config.Gift_Count--;
            }
            return;
        }

        #endregion
        
        #region Update and Draw

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);
            for (var i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Update(elapsedTime, totalTime);
            }
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            spriteBatch.Draw(bg, new Vector2(0, 0), new Rectangle(0, 0, bg.Width, bg.Height)
                            , Color.White, 0.0f, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

            // Invite awards draw the headline in white; sender names for all other awards are
            // drawn in yellow.
            if (gift_Open != null) {
                if (gift_Open.send_type == "i") {
                    // The origin is half the measured size, so every text line is centred on its
                    // position at 1.2x scale.
                    spriteBatch.DrawString(Arial_20, sendDisplayName, sendDisplayNamePosition, Color.White
                                    , 0, Arial_20.MeasureString(sendDisplayName) / 2, 1.2f, SpriteEffects.None, 1.0f);
                } else {
                    spriteBatch.DrawString(Arial_20, sendDisplayName, sendDisplayNamePosition, Color.Yellow
                                    , 0, Arial_20.MeasureString(sendDisplayName) / 2, 1.2f, SpriteEffects.None, 1.0f);
                }
                spriteBatch.DrawString(Arial_20, sendmessage, sendmessagePosition, Color.White
                                , 0, Arial_20.MeasureString(sendmessage) / 2, 1.2f, SpriteEffects.None, 1.0f);
                spriteBatch.DrawString(Arial_20, sendmessageBack, sendmessageBackPosition, Color.White
                                , 0, Arial_20.MeasureString(sendmessageBack) / 2, 1.2f, SpriteEffects.None, 1.0f);
            }
            spriteBatch.End();

            #region 畫面顯示

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            // 畫出按鈕
            for (var i = 0; i < menuEntries.Count; i++)
            {
                var menuEntry = menuEntries[i];

                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }

            spriteBatch.End();

            #endregion

            base.Draw(spriteBatch, elapsedTime, totalTime);
        }

        #endregion
    }
}
