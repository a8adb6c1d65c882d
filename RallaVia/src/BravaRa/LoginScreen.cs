/*
 * Runs the sign-in screen: a guest button and a Facebook button each start GameService.Login, and
 * its callback copies the returned user into Config and the static GameClient fields, then
 * navigates home and connects the game client. LoadContent disconnects a logged-in client, builds
 * fresh clients, and starts a Facebook sign-in by itself when the shared Config flags ask for it.
 * While a login is pending, a loading popup shows and Update counts down a 120 second timeout that
 * opens a connection-failure popup. A Facebook account with older ids is offered a bundle first.
 * The isPop flags steer which buttons take touches and which layers Draw adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.XNA;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;
using Microsoft.Xna.Framework.Media;
using RallaVia;
using RallaVia.GameClients;
using RallaVia.Screens;

namespace BravaRa
{
    /// <summary>
    /// The login screen lets the player sign in as a guest or with Facebook.
    /// </summary>
    public class LoginScreen : GameScreen
    {
        #region "共用字體"

        /// <summary>
        /// Fonts are public and filled once by LoadContent, so they are null until the screen's
        /// content has loaded.
        /// </summary>
        public SpriteFont Arial_12_Font;
        public SpriteFont Arial_14_Font;
        public SpriteFont Arial_18_Font;
        public SpriteFont Arial_21_Font;

        #endregion

        #region "共用素材"

        /// <summary>
        /// All loaded in LoadContent: bg fills the screen, login_bg_Pane sits behind the buttons,
        /// bg_black darkens the screen under the loading spinner during auto sign-in, and blank is
        /// tinted to one solid color behind the connection-failure pane.
        /// </summary>
        Texture2D bg;
        Texture2D bg_black;
        Texture2D blank;
        Texture2D login_bg_Pane;
        Texture2D login_Facebook;

        #endregion

        #region "共用素材"

        /// <summary>
        /// Main buttons: hit-tested on a press only while isPop is false, but updated and drawn
        /// every frame. The list is null until LoadContent, so AddMenuEntry and RemoveMenuEntry do
        /// nothing before then.
        /// </summary>
        List<MenuEntry> menuEntries;

        /// <summary>
        /// Each button shows its "_on" texture through Texture_AlternateItem, and its Selected
        /// event starts the matching sign-in.
        /// </summary>
        private MenuEntry GuestLoginMenuEntry;
        private MenuEntry FacebookLoginMenuEntry;
        private MenuEntry LocalMenuEntry;

        #endregion

        #region "彈出浮動視窗(泛用)"

        /// <summary>
        /// True while any popup is up. It sends presses to menuEntries_Pop instead of menuEntries,
        /// changes what the back key does and turns on the popup draw pass. IntialPop clears it
        /// together with the two kind flags below.
        /// </summary>
        bool isPop;

        #endregion

        #region "連線彈出視窗"

        /// <summary>
        /// Loading popup, drawn as an eight-frame spinner cut from the bg_pop_loading strip.
        /// </summary>
        bool IsPop_Loading;

        Texture2D bg_pop_loading;

        #endregion

        #region "連線逾時彈出視窗"

        /// <summary>
        /// Connection-failure popup, opened by a failed guest sign-in or by the sign-in timeout in
        /// Update. It is the only popup the back key can close.
        /// </summary>
        bool isPop_NoServer;
        Texture2D bg_pop_pane_small;

        #endregion

        #region "連線逾時視窗"

        /// <summary>
        /// Buttons of the current popup. IntialPop empties it and only NoServerPop adds to it, so
        /// it holds at most the failure popup's OK button.
        /// </summary>
        List<MenuEntry> menuEntries_Pop;

        /// <summary>
        /// OK button of the failure popup; the position set in LoadContent is replaced each frame
        /// the popup is drawn.
        /// </summary>
        private MenuEntry NoServer_Ok_MenuEntry;
       
        #endregion

        #region "Login狀態"

        /// <summary>
        /// IsLoginSomewhereElse and IsNotNeedOutLogin are read only in LoadContent, so a caller
        /// must set them before the content loads: the first shows the logged-in-elsewhere box, the
        /// second skips the Unconnection call on an old logged-in client. IsAutoLogin is raised
        /// when LoadContent starts a Facebook sign-in itself and makes the loading popup darken the
        /// screen.
        /// </summary>
        public bool IsLoginSomewhereElse = false;
        public bool IsNotNeedOutLogin = false;
        public bool IsAutoLogin = false;
        public int LoadingDelay = 0;
        #endregion

        #region "Loading狀態"

        /// <summary>
        /// Spinner state for the loading popup: the frame index 0..7 and the milliseconds gathered
        /// since the last frame change, both advanced inside Draw.
        /// </summary>
        int isPop_Loading_loading_index = 0;
        int isPop_Loading_loading_delay = 0;

        /// <summary>
        /// isLogin is raised by the login handlers when Login is called and lowered by its
        /// callback; only while it is true does Update count loginTime down in seconds.
        /// </summary>
        bool isLogin = false;
        float loginTime = 120;

        /// <summary>
        /// isQuanQuanPop is raised while a Facebook bundle request runs. It blocks both login
        /// handlers and draws a separate spinner stepped every loadTime seconds through frames
        /// 0..7; only Config.isRefreshLogin in Update lowers it.
        /// </summary>
        bool isQuanQuanPop = false;
        float loadTime = 0.1f;
        int loadCurrentTextureNumber = 0;
        #endregion

        /// <summary>
        /// Only names the screen and fixes it to portrait; content and state are prepared later in
        /// LoadContent.
        /// </summary>
        public LoginScreen()
        {
            Name = "LoginScreen";
            Orientation = DisplayOrientation.Portrait;
        }

        #region "LoadContent"
        /// <summary>
        /// Order matters here: the popup list must exist before IntialPop and before any auto
        /// sign-in opens a popup, and the fresh game clients must be built before
        /// FacebookLoginMenuEntrySelected starts a sign-in whose callback calls
        /// Config.gameClient.Connection.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();

            //load 字體
            Arial_12_Font = LoadSync<SpriteFont>("Arial_12", "Fonts\\Social\\Arial_12");
            Arial_14_Font = LoadSync<SpriteFont>("Arial_14", "Fonts\\Social\\Arial_14");
            Arial_18_Font = LoadSync<SpriteFont>("Arial_18", "Fonts\\Social\\Arial_18");
            Arial_21_Font = LoadSync<SpriteFont>("Arial_21", "Fonts\\Social\\Arial_21");


            //load 圖檔
            bg = LoadSync<Texture2D>("bg", "Textures\\Social\\Common\\bg_blackjack");
            bg_black = LoadSync<Texture2D>("bg_black", "Textures\\Social\\Common\\bg_pop_black");
            blank = LoadSync<Texture2D>("blank",  "Textures\\Social\\Common\\blank");
            login_bg_Pane = LoadSync<Texture2D>("login_bg_Pane",  "Textures\\Social\\LoginScreen\\pane_mask_center");
            login_Facebook = LoadSync<Texture2D>("login_Facebook",  "Textures\\Social\\LoginScreen\\ico_facebook_small");

            menuEntries = new List<MenuEntry>();

            #region "GuestLoginMenuEntry按鈕"

            // Positions are in the design space that Config.MatrixDisplay scales to the screen,
            // the same space HandleInput maps touches back into.
            Texture2D btn_login_as_guest = LoadSync<Texture2D>("btn_login_as_guest", "Textures\\Social\\LoginScreen\\btn_login_as_guest");
            Texture2D btn_login_as_guest_on = LoadSync<Texture2D>("btn_login_as_guest_on", "Textures\\Social\\LoginScreen\\btn_login_as_guest_on");

            GuestLoginMenuEntry = new MenuEntry(btn_login_as_guest);
            GuestLoginMenuEntry.Texture_AlternateItem = btn_login_as_guest_on;
            GuestLoginMenuEntry.AlternateTime = 60;
            GuestLoginMenuEntry.Position = new Vector2(102,226);
            GuestLoginMenuEntry.Selected += GuestLoginMenuEntrySelected;
            AddMenuEntry(GuestLoginMenuEntry);

            #endregion

            #region "FacebookLoginMenuEntry按鈕"

            Texture2D btn_login_facebook = LoadSync<Texture2D>("btn_login_facebook", "Textures\\Social\\LoginScreen\\btn_login_facebook");
            Texture2D btn_login_facebook_on = LoadSync<Texture2D>("btn_login_facebook_on", "Textures\\Social\\LoginScreen\\btn_login_facebook_on");

            FacebookLoginMenuEntry = new MenuEntry(btn_login_facebook);
            FacebookLoginMenuEntry.Texture_AlternateItem = btn_login_facebook_on;
            FacebookLoginMenuEntry.AlternateTime = 60;
            // Placed 110 units below the guest button at (102,226).
            FacebookLoginMenuEntry.Position = new Vector2(102, 336);
            FacebookLoginMenuEntry.Selected += FacebookLoginMenuEntrySelected;
            AddMenuEntry(FacebookLoginMenuEntry);

            #endregion

            #region "彈出浮動視窗(泛用)"

            // Created before IntialPop, which skips clearing while the list is null, and before
            // the auto sign-in below opens the loading popup.
            menuEntries_Pop = new List<MenuEntry>();

            IntialPop();

            #endregion

            #region "連線彈出視窗"

            // A horizontal strip of eight equal spinner frames; Draw cuts it into Width/8 slices.
            bg_pop_loading = LoadSync<Texture2D>("loading", "Textures\\Social\\Common\\loading");

            #endregion

            #region "連線逾時彈出視窗"

            bg_pop_pane_small = LoadSync<Texture2D>("bg_pop_pane_small", "Textures\\Social\\Common\\bg_pop_pane_small");

            #endregion

            #region "連線逾時視窗OK按鈕"
            Texture2D btn_ok = LoadSync<Texture2D>("NoServer_Cancel", "Textures\\Social\\Common\\btn_ok");
            Texture2D btn_ok_on = LoadSync<Texture2D>("NoServer_Cancel_On", "Textures\\Social\\Common\\btn_ok_on");
            // Not added to any list here; NoServerPop adds it to menuEntries_Pop only when the
            // failure popup opens.
            NoServer_Ok_MenuEntry = new MenuEntry(btn_ok);
            NoServer_Ok_MenuEntry.Texture_AlternateItem = btn_ok_on;
            NoServer_Ok_MenuEntry.AlternateTime = 60;
            NoServer_Ok_MenuEntry.Position = new Vector2(48, 426);
            NoServer_Ok_MenuEntry.Selected += NoServer_Cancel_MenuEntry_Selected;
            #endregion

            #region "取消層離"
            // With no popup the back key opens the quit screen; with the failure popup up it
            // closes the popup.
            BackKeyPressed += OnCancel;
            #endregion

            #region "強制停止遊戲與登出"
            // An old client that is still logged in is disconnected unless the caller set
            // IsNotNeedOutLogin. Either way both clients are replaced next, so the sign-in below
            // runs on clients made for this screen.
            if (Config.gameClient != null && !IsNotNeedOutLogin && GameClient.IsConnectedLogined)
            {
                Config.gameClient.Unconnection();
            }

            // The cast with as gives null when the context is of another type; the clients receive
            // it as given.
            Config.webGameClient = new WebGameClient(this.Context as MelralixSlotsOnline);
            Config.gameClient = new GameClient(this.Context as MelralixSlotsOnline);
            #endregion

            #region "後踢功能"
            // IsVisible is checked so no second Guide box is started while one is already showing.
            if (IsLoginSomewhereElse && !Guide.IsVisible)
            {
                Guide.BeginShowMessageBox("LoginOut", "This user has been logined to somewhere else.", new string[] { "OK" }, 0, AEGame.MessageBoxIcon_Select, null, null);
            }
            #endregion

            #region "自動Login"

            // Both are cleared before any auto sign-in, so a failed attempt leaves no earlier id
            // behind; a successful callback sets them again, with AutoLoginType 1 for guest and 2
            // for Facebook.
            GameClient.AEUserID = 0;
            Config.AutoLoginType = 0;

            // Either Facebook flag, raised by an earlier pass through FaceBookLogin or by another
            // screen, restarts the Facebook sign-in at once. The handler is called directly with
            // null arguments, which it ignores, and IsAutoLogin adds the dark backdrop behind the
            // spinner.
            if (Config.IsFaceBookLogin || Config.IsFaceBookLogin_OtherScreen)
            {
                IsAutoLogin = true;
                FacebookLoginMenuEntrySelected(null, null);
            }

            #endregion

            #region "畫面變數"

            Config.isSociaScreen = false;
            // Registers this screen in a static field so other code can reach it; UnloadContent
            // clears it again.
            GameClient.loginScreen = this;

            #endregion

            // The same matrix is used by every Draw pass and inverted in HandleInput, so drawn
            // positions and touch positions agree.
            TransformMatrix = Config.MatrixDisplay;
        }
        #endregion

        #region "UnloadContent"
        public override void UnloadContent()
        {
            // Cleared before the base unload so the static GameClient.loginScreen no longer points
            // at a screen that has released its content.
            GameClient.loginScreen = null;

            base.UnloadContent();
        }
        #endregion

        #region "選單方法"
        public void MenuEntry_Sound()
        {
        }

        /// <summary>
        /// Adds a menu entry to the menu.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            // Duplicate adds are ignored, so each entry is in the list once and is hit-tested once
            // per touch.
            if (menuEntries != null && !menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }

        /// <summary>
        /// 移除物件
        /// </summary>
        public void RemoveMenuEntry(MenuEntry item)
        {
            // Removing an entry that is not in the list, or calling this before LoadContent, does
            // nothing.
            if (menuEntries != null && menuEntries.Contains(item))
            {
                //重設
                item.IntialMenuEntry();

                menuEntries.Remove(item);
            }
        }

        /// <summary>
        /// Marks the menu entry at the given index as selected.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            // Only raises isSelected. The index comes from the HandleInput loop over menuEntries,
            // so it is always inside the list.
            menuEntries[entryIndex].isSelected = true;
        }

        protected virtual void OnReleaseEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = false;
        }

        #region "彈出浮動視窗(泛用)"
        /// <summary>
        /// Same null and duplicate guards as AddMenuEntry, for the popup list.
        /// </summary>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            if (menuEntries_Pop != null && !menuEntries_Pop.Contains(item))
            {
                menuEntries_Pop.Add(item);
            }
        }

        /// <summary>
        /// 移除物件
        /// </summary>
        public void RemoveMenuEntry_Pop(MenuEntry item)
        {
            // Unlike RemoveMenuEntry, the entry's state is left as it is when it is taken out.
            if (menuEntries_Pop != null && menuEntries_Pop.Contains(item))
            {
                menuEntries_Pop.Remove(item);
            }
        }

        protected virtual void OnSelectEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = true;
        }

        protected virtual void OnReleaseEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = false;
        }
        #endregion
        #endregion

        #region "HandleInput"
        #region HandleInput
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            #region "BaseClass自訂功能"
            // Check for BaseClass Key.
            bool handled = base.HandleInput(input);
            #endregion

            #region "共用處理"

            // Each touch is mapped from screen pixels back into design coordinates by the inverse
            // of Config.MatrixDisplay, then truncated to whole units, so HitBounds in design space
            // can be tested directly; if the matrix only scales by 2, a touch at (300,500) becomes
            // (150,250).
            foreach (TouchLocation touch in input.TouchState)
            {
                Vector2 pos = touch.Position;
                Vector2 transfromedPosition = Vector2.Transform(pos, Matrix.Invert(Config.MatrixDisplay));
                Point pos_c = new Point((int)transfromedPosition.X, (int)transfromedPosition.Y);
                switch (touch.State)
                {
                    #region "指壓"
                    // A press arms at most one entry: the first whose bounds contain the point,
                    // and only in the popup list while a popup is up, so buttons under a popup
                    // cannot be armed.
                    case TouchLocationState.Pressed: //指壓

                        #region "底層滑動"

                        if (!isPop)
                        {
                            #region 目錄物件高亮度
                            for (int entryIndex = 0; entryIndex < menuEntries.Count; entryIndex++)
                            {
                                var item = menuEntries[entryIndex];

                                // Once a button takes the press, input.Clear empties this
                                // InputState and the break ends the search.
                                if (item.HitBounds.Contains(pos_c))
                                {
                                    //消除事件
                                    input.Clear();

                                    // Hit testing
                                    item.isPressed = true;

                                    //音效
                                    MenuEntry_Sound();

                                    break;
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            #region 目錄物件_Pop高亮度
                            for (int entryIndex = 0; entryIndex < menuEntries_Pop.Count; entryIndex++)
                            {
                                var item = menuEntries_Pop[entryIndex];

                                if (item.HitBounds.Contains(pos_c))
                                {
                                    //消除事件
                                    input.Clear();

                                    // Hit testing
                                    item.isPressed = true;

                                    //音效
                                    MenuEntry_Sound();

                                    break;
                                }
                            }
                            #endregion
                        }

                        #endregion

                        break;
                    #endregion

                    #region "指放"
                    // Release checks both lists whatever isPop is. An entry under the finger that
                    // was pressed and is not yet selected becomes selected and ends the scan, and
                    // each entry seen before it is reset with IntialMenuEntry. Example: press the
                    // Facebook button, slide onto the guest button and release; the guest entry is
                    // reset as not pressed, the Facebook entry as outside the point, so nothing is
                    // selected.
                    case TouchLocationState.Released: //指放開

                        #region 點擊目錄

                        for (int entryIndex = 0; entryIndex < menuEntries.Count; entryIndex++)
                        {
                            var item = menuEntries[entryIndex];

                            if (item.HitBounds.Contains(pos_c))
                            {
                                // Hit testing
                                if (!item.isSelected && item.isPressed)
                                {
                                    //消除事件
                                    input.Clear();

                                    #region "選單"
                                    {
                                        OnSelectEntry(entryIndex);
                                    }
                                    #endregion

                                    break;
                                }
                                else
                                {
                                    //重設
                                    item.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                //重設
                                item.IntialMenuEntry();
                            }
                        }

                        // The popup list is scanned the same way even after a main entry was
                        // selected above, since that break only leaves the first loop.
                        for (int entryIndex_Pop = 0; entryIndex_Pop < menuEntries_Pop.Count; entryIndex_Pop++)
                        {
                            var item = menuEntries_Pop[entryIndex_Pop];

                            if (item.HitBounds.Contains(pos_c))
                            {
                                // Hit testing
                                if (!item.isSelected && item.isPressed)
                                {
                                    //消除事件
                                    input.Clear();

                                    #region "選單"
                                    {
                                        OnSelectEntry_Pop(entryIndex_Pop);
                                    }
                                    #endregion

                                    break;
                                }
                                else
                                {
                                    //重設
                                    item.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                //重設
                                item.IntialMenuEntry();
                            }
                        }
                        #endregion

                        break;
                    #endregion
                }
            }
            #endregion

            // Returns the base class's result; the touch handling above does not change it.
            return handled;
        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected void OnCancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no popup the back key records this screen in Config.quitFromScreen and opens
            // the quit screen. With the failure popup up it only closes the popup, and while the
            // loading popup shows it does nothing.
            if (!isPop)
            {
                Config.quitFromScreen = "LoginScreen";
                Popup(new QuitGameScreen());
            }
            else
            {
                if(isPop_NoServer)
                {
                    IntialPop();
                }
            }
        }
        
        #region GuestLoginMenuEntrySelected
        /// <summary>
        /// Event handler for when the GuestLoginMenuEntry is selected.
        /// </summary>
        public void GuestLoginMenuEntrySelected(object sender, EventArgs e)
        {
            // isQuanQuanPop refuses a new sign-in while a bundle request is pending. The loading
            // popup opens before Login so the spinner covers the buttons, and isLogin starts the
            // timeout countdown in Update.
            if (!isQuanQuanPop)
            {
                // 連線中彈窗
                LoadingPop();

                GameService.Login(UserType.Guest, GuestLogin);
                isLogin = true;
            }
        }

        public void GuestLogin(GameServiceResult gameServiceResult)
        {
            // Stops the timeout countdown first, on success and on failure alike.
            isLogin = false;

            // A failed guest login keeps the user on this screen, with the failure popup replacing
            // the loading one.
            if (gameServiceResult.Error != null)
            {
                // 連線逾時彈窗
                GameClient.AEUserID = 0;
                NoServerPop();
                return;
            }
            else
            {
                // State is cast with as, and user.Id is parsed with Convert.ToInt32, so it must be
                // a numeric string in int range; a non-numeric id throws FormatException and a
                // too-large one OverflowException.
                GameService.user = gameServiceResult.State as UserForSave;

                Config.AEUserID = Convert.ToInt32(GameService.user.Id);
                // AutoLoginType 1 marks a guest sign-in, and clearing the Facebook flags keeps a
                // later LoadContent from starting a Facebook auto sign-in.
                Config.AutoLoginType = 1;
                Config.IsFaceBookLogin = false;
                Config.IsFaceBookLogin_OtherScreen = false;
                Config.IsFaceBookLogined = false;

                Config.IsDialyBonus = true;

                GameClient.AEUserID = Convert.ToInt32(GameService.user.Id);
                GameClient.isRetry = false;
                GameClient.isResume = false;

                // A fresh UserInfo carries the id, name and icon into the home screen; the id is
                // widened to long here while AEUserID keeps the int.
                GameClient.IntialUserInfo = new UserInfo();
                GameClient.IntialUserInfo.UserID = Convert.ToInt64(GameService.user.Id);
                GameClient.IntialUserInfo.DisplayName = GameService.user.DisplayName;
                GameClient.IntialUserInfo.UserHeadPic = GameService.user.Icon;

                // Navigation is requested first, then Connection starts on the game client built
                // in LoadContent.
                Navigate(new HomeScreen());
                Config.gameClient.Connection();
            }
        }
        #endregion

        #region FacebookLoginMenuEntrySelected

        /// <summary>
        /// Event handler for when the FacebookLoginMenuEntry is selected.
        /// </summary>
        public void FacebookLoginMenuEntrySelected(object sender, EventArgs e)
        {
            // Same flow as the guest handler with UserType.FaceBook; LoadContent also calls it
            // directly for auto sign-in.
            if (!isQuanQuanPop)
            {
                // 連線中彈窗
                LoadingPop();

                GameService.Login(UserType.FaceBook, FaceBookLogin);
                isLogin = true;
            }
        }

        public void FaceBookLogin(GameServiceResult gameServiceResult)
        {
            // Clears isLogin first so the timeout cannot fire while this result is handled.
            isLogin = false;

            if (gameServiceResult.Error == null)
            {
                // A result without error closes the loading popup before the user is checked, so
                // every path below starts with no popup.
                IntialPop();

                GameService.user = gameServiceResult.State as UserForSave;

                // An id above zero counts as a usable account; a null user or an id of 0 or less
                // falls into the retry branch below.
                if (GameService.user != null && Convert.ToInt32(GameService.user.Id) > 0)
                {
                    #region "可自動登入"

                    // AutoLoginType 2 marks Facebook, and IsFaceBookLogined records that this
                    // session came through Facebook. The request flags are cleared so the next
                    // LoadContent starts no sign-in by itself.
                    Config.AEUserID = Convert.ToInt32(GameService.user.Id);
                    Config.AutoLoginType = 2;
                    Config.IsFaceBookLogin = false;
                    Config.IsFaceBookLogin_OtherScreen = false;
                    Config.IsFaceBookLogined = true;
                    Config.IsDialyBonus = true;

                    GameClient.AEUserID = Convert.ToInt32(GameService.user.Id);
                    GameClient.isRetry = false;
                    GameClient.isResume = false;

                    GameClient.IntialUserInfo = new UserInfo();
                    GameClient.IntialUserInfo.UserID = Convert.ToInt64(GameService.user.Id);
                    GameClient.IntialUserInfo.DisplayName = GameService.user.DisplayName;
                    GameClient.IntialUserInfo.DisplayName_Show = GameClient.DisplayNameString(null, GameClient.IntialUserInfo.DisplayName, 0);
                    GameClient.IntialUserInfo.UserHeadPic = GameService.user.Icon;

                    #endregion

                    // An account with either older id gets an OK/Cancel box whose answer
                    // Bundle_Confirm handles; with neither, the user goes straight home.
                    if (GameService.user.OldId > 0 || GameService.user.OldId2 > 0)
                    {
                        #region "詢問是否要轉帳"
                        if (!Guide.IsVisible)
                        {
                            Guide.BeginShowMessageBox("Alert", "Are you sure to bundle facebook?", new string[] { "OK", "Cancel" }, 0, AEGame.MessageBoxIcon_Select, Bundle_Confirm, null);
                        }
                        #endregion
                    }
                    else
                    {
                        // Router
                        Navigate(new HomeScreen());
                        Config.gameClient.Connection();
                    }
                    return;
                }
                else
                {
                    #region "FaceBook登入超時，需要重打登入"
                    // First failure: IsFaceBookLogin is raised and Facebook authentication starts.
                    // The raised flag marks that one try was made, so a second empty result
                    // arriving while it is set takes the else branch and gives up instead of
                    // authenticating again.
                    if (!Config.IsFaceBookLogin && !Config.IsFaceBookLogin_OtherScreen)
                    {
                        Config.AutoLoginType = 0;
                        Config.IsFaceBookLogin = true;
                        Config.IsFaceBookLogin_OtherScreen = false;
                        Config.IsFaceBookLogined = false;
                        Config.IsDialyBonus = false;

                        GameService.FacebookAuthenticate();
                        return;
                    }
                    else
                    {
                        #region "先前已經有試過，但請求失敗"

                        // Giving up clears every flag, so a later LoadContent starts no auto
                        // sign-in, and the user stays on this screen with no popup.
                        Config.AutoLoginType = 0;
                        Config.IsFaceBookLogin = false;
                        Config.IsFaceBookLogin_OtherScreen = false;
                        Config.IsFaceBookLogined = false;
                        Config.IsDialyBonus = false;

                        IntialPop();

                        return;
                        #endregion
                    }
                    #endregion
                }
            }
            else
            {
                #region "回傳Json的錯誤"

                // A request that came from another screen is treated as a first try: clearing
                // IsFaceBookLogin sends it into authentication below instead of giving up.
                if (Config.IsFaceBookLogin_OtherScreen)
                {
                    Config.IsFaceBookLogin = false;
                }

                // Same retry rule as the empty-user branch; here the loading popup is not closed
                // before authentication starts, so the spinner stays up.
                if (!Config.IsFaceBookLogin)
                {
                    Config.AutoLoginType = 0;
                    Config.IsFaceBookLogin = true;
                    Config.IsFaceBookLogin_OtherScreen = false;
                    Config.IsFaceBookLogined = false;
                    Config.IsDialyBonus = false;

                    GameService.FacebookAuthenticate();
                }
                else
                {
                    Config.AutoLoginType = 0;
                    Config.IsFaceBookLogin = false;
                    Config.IsFaceBookLogin_OtherScreen = false;
                    Config.IsFaceBookLogined = false;
                    Config.IsDialyBonus = false;
                    IntialPop();
                }
                #endregion
            }
        }
        #endregion

        /// <summary>
        /// Callback of GameService.Bundle, started from Bundle_Confirm; whatever the result, the
        /// user ends on the home screen with a game client connecting.
        /// </summary>
        public void FacebookBindle(GameServiceResult GameServiceResult)
        {
            if (GameServiceResult.Error == null)
            {
                // Parsed before the id is replaced below, so Config.AEUserID keeps the Facebook
                // account's id while GameClient takes the older one; with Id "900", OldId 0 and
                // OldId2 57, Config.AEUserID becomes 900 and GameClient.AEUserID 57.
                Config.AEUserID = Convert.ToInt32(GameService.user.Id);
                Config.IsFaceBookLogin = false;
                Config.IsFaceBookLogin_OtherScreen = false;
                Config.IsFaceBookLogined = true;
                Config.IsDialyBonus = true;

                #region "綁定舊帳號"
                // After a successful bundle the session continues under the older id (OldId, or
                // OldId2 when there is no OldId). The id is overwritten before it is copied into
                // GameClient and UserInfo, so all three hold it.
                GameService.user.Id = (GameService.user.OldId > 0 ? GameService.user.OldId : GameService.user.OldId2).ToString();

                // A new GameClient starts from a cleared id and user info, so it is made before
                // they are set for the new session.
                Config.gameClient = new GameClient(this.Context as MelralixSlotsOnline);
                GameClient.AEUserID = Convert.ToInt32(GameService.user.Id);

                GameClient.IntialUserInfo = new UserInfo();
                GameClient.IntialUserInfo.UserID = Convert.ToInt64(GameService.user.Id);
                GameClient.IntialUserInfo.DisplayName = GameService.user.DisplayName;
                GameClient.IntialUserInfo.UserHeadPic = GameService.user.Icon;

                #endregion

                // router
                Navigate(new HomeScreen());
                // LoadingDelay is reset to 0 for the new session.
                GameClient.isRetry = false;
                GameClient.isResume = false;
                LoadingDelay = 0;
                Config.gameClient.Connection();
            }
            else
            {
                // router
                Navigate(new HomeScreen());
                // After a failed bundle the session carries on with the Facebook id set in
                // FaceBookLogin and the game client built in LoadContent.
                Config.gameClient.Connection();
            }
        }

        #endregion

        #region "取消Pop"
        /// <summary>
        /// Closes whatever popup is up; calling it with none open changes nothing, and the null
        /// check covers calls made before the popup list exists. It leaves isQuanQuanPop alone.
        /// </summary>
        public void IntialPop()
        {
            isPop = false;
            IsPop_Loading = false;
            isPop_NoServer = false;

            if (menuEntries_Pop != null)
            {
                menuEntries_Pop.Clear();
            }
        }
        #endregion

        #region "連線彈窗"
        /// <summary>
        /// Resetting first means only one popup kind is active at a time, so a loading popup never
        /// carries the failure popup's OK button.
        /// </summary>
        void LoadingPop()
        {
            IntialPop();

            isPop = true;
            IsPop_Loading = true;
        }
        #endregion

        #region "連線異常彈出視窗"
        /// <summary>
        /// The OK button is then the only popup entry, so while this popup is up presses go to it
        /// alone.
        /// </summary>
        void NoServerPop()
        {
            IntialPop();

            isPop = true;
            isPop_NoServer = true;

            AddMenuEntry_Pop(NoServer_Ok_MenuEntry);
        }

        /// <summary>
        /// The OK button and the back key both close the failure popup through IntialPop, returning
        /// the user to the login buttons.
        /// </summary>
        void NoServer_Cancel_MenuEntry_Selected(object sender, EventArgs e)
        {
            IntialPop();
        }
        #endregion
        #endregion

        #region "Update 視窗"
        /// <summary>
        /// Updates the state of the menu.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            #region "底層狀態"

            // A one-shot flag in the shared Config: when raised elsewhere it is lowered here and
            // clears the bundle spinner and any popup.
            if(Config.isRefreshLogin)
            {
                Config.isRefreshLogin = false;
                isQuanQuanPop = false;
                IntialPop();
            }

            base.Update(elapsedTime, totalTime);

            #region 各種目錄
            // Both lists are updated every frame whatever isPop is.
            for (var i = 0; i < this.menuEntries.Count; i++)
            {
                this.menuEntries[i].Update(elapsedTime, totalTime);
            }
            for (int Num = 0; Num < menuEntries_Pop.Count; Num++)
            {
                menuEntries_Pop[Num].Update(elapsedTime, totalTime);
            }
            #endregion

            #region 登入中
            // Counts real seconds while a Login call is pending; after 120 seconds with no
            // callback the countdown is set back to 120 and the failure popup replaces the loading
            // one. At 60 frames a second each frame takes about 0.0167 seconds, so the popup opens
            // after about 7200 frames.
            if (isLogin)
            {
                loginTime -= (float)elapsedTime.TotalSeconds;
                if (loginTime < 0)
                {
                    loginTime = 120;
                    NoServerPop();
                }
            }
            #endregion

            #endregion
        }
        #endregion

        #region "Draw 視窗"
        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {

            #region "底層文字"
            // First pass, in design coordinates: background, the pane behind the buttons, four
            // lines of hint text and the Facebook icon.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            #region "全景畫面"
            spriteBatch.Draw(
            bg,
            new Vector2(0, 0),
            new Rectangle(0, 0, bg.Width, bg.Height),
            Color.White,
            0f,
            new Vector2(0, 0),
            Config.Scale,
            SpriteEffects.None,
            0);
            #endregion

            #region "彈出視窗背景"
            spriteBatch.Draw(
            login_bg_Pane,
            new Vector2(20, 127),
            new Rectangle(0, 0, login_bg_Pane.Width, login_bg_Pane.Height),
            Color.White,
            0f,
            new Vector2(0, 0),
            Config.Scale,
            SpriteEffects.None,
            0);
            #endregion

            #region "共用底層文字"

            Vector2 textPosition;
            textPosition = new Vector2(64, 448);

            string txt_1 = "Guest data can only be used on current";

            spriteBatch.DrawString(
                Arial_14_Font,
                txt_1,
                textPosition,
                Color.White,
                0f,
                new Vector2(0, 0),
                1,
                SpriteEffects.None,
                1f);

            textPosition = textPosition + new Vector2(0, 30);

            string txt_2 = "device. Try to login with ";

            spriteBatch.DrawString(
                Arial_14_Font,
                txt_2,
                textPosition,
                Color.White,
                0f,
                new Vector2(0, 0),
                1,
                SpriteEffects.None,
                1f);

            textPosition = textPosition + new Vector2(265, 0);

            string txt_3 = "Facebook!";

            spriteBatch.DrawString(
                Arial_14_Font,
                txt_3,
                textPosition,
                Color.White,
                0f,
                new Vector2(0, 0),
                1,
                SpriteEffects.None,
                1f);

            textPosition = textPosition + new Vector2(-265, 30);

            string txt_4 = "You will get more coins.";

            spriteBatch.DrawString(
                Arial_14_Font,
                txt_4,
                textPosition,
                Color.White,
                0f,
                new Vector2(0, 0),
                1,
                SpriteEffects.None,
                1f);
            #endregion
            #endregion

            //臉部icon
            spriteBatch.Draw(
            login_Facebook,
            new Vector2(292, 472),
            new Rectangle(0, 0, login_Facebook.Width, login_Facebook.Height),
            Color.White,
            0f,
            new Vector2(0, 0),
            Config.Scale,
            SpriteEffects.None,
            0);

            spriteBatch.End();

            #region "繪圖"
            // Buttons get their own pass after the background so they sit above it.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            #region "繪圖目錄"
            // Draw each menu entry in turn.
            for (int Num_MarkIndex = 0; Num_MarkIndex < menuEntries.Count; Num_MarkIndex++)
            {
                MenuEntry menuEntry = menuEntries[Num_MarkIndex];

                {
                    menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
                }
            }
            #endregion

            spriteBatch.End();

            #region "彈出視窗"
            // Popup layers come after the buttons, so the failure backdrop covers them; the
            // loading popup draws no backdrop unless IsAutoLogin is set.
            if (isPop)
            {
                #region "彈窗圖繪製"
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
                #region "連線中圖繪製"

                if (IsPop_Loading)
                {
                    if (IsAutoLogin)
                    {
                        spriteBatch.Draw(
                        bg_black,
                        new Vector2(0, 0),
                        new Rectangle(0, 0, bg_black.Width, bg_black.Height),
                        Color.White,
                        0f,
                        new Vector2(0, 0),
                        Config.Scale,
                        SpriteEffects.None,
                        0);
                    }

                    #region "繪製GIF圖"
                    // elapsedTime.Milliseconds is the millisecond part of the frame time; it is
                    // added up until the sum passes 100, then the frame moves on and wraps after
                    // 7. Each frame starts at Width/8 times its index, so an 800-wide strip shows
                    // frame 3 from x 300, 100 wide. The spinner only advances while it is drawn.
                    isPop_Loading_loading_delay += elapsedTime.Milliseconds;
                    if (isPop_Loading_loading_delay > 100)
                    {
                        isPop_Loading_loading_delay = 0;
                        isPop_Loading_loading_index++;
                        if (isPop_Loading_loading_index > 7)
                        {
                            isPop_Loading_loading_index = 0;
                        }
                    }
                    {
                        if (IsAutoLogin)
                        {
                            spriteBatch.Draw(
                                bg_pop_loading,
                                new Vector2(204, 370),
                                new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8.0f * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height),
                                Color.White,
                                0f,
                                new Vector2(0, 0),
                                Config.Scale,
                                SpriteEffects.None,
                                0);
                        }
                        else
                        {
                            spriteBatch.Draw(
                                bg_pop_loading,
                                new Vector2(204, 370),
                                new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8.0f * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height),
                                Color.White,
                                0f,
                                new Vector2(0, 0),
                                Config.Scale,
                                SpriteEffects.None,
                                0);
                        }
                    }
                    #endregion


                }

                #endregion


                #region "超時錯誤畫面圖繪製"
                if (isPop_NoServer)
                {
                    #region "將背景變成深灰色"
                    // A 480 by 800 rectangle of blank, tinted to an opaque color, covers the whole
                    // design screen behind the pane.
                    spriteBatch.Draw(
                    blank,
                    new Vector2(0, 0),
                    new Rectangle(0, 0, 480, 800),
                    Color.FromNonPremultiplied(40, 57, 70, 255),
                    0f,
                    new Vector2(0, 0),
                    Config.Scale,
                    SpriteEffects.None,
                    0);
                    #endregion

                    // Pane center: (480,800)/2 - (0,50) = (240,350). The pane's origin is its own
                    // center, so it is centered on that point whatever its size.
                    Vector2 center_pane = new Vector2(480, 800) / 2 - new Vector2(0, 50);

                    spriteBatch.Draw(
                    bg_pop_pane_small,
                    center_pane,
                    new Rectangle(0, 0, bg_pop_pane_small.Width, bg_pop_pane_small.Height),
                    Color.White,
                    0f,
                    new Vector2(bg_pop_pane_small.Width, bg_pop_pane_small.Height) / 2,
                    Config.Scale,
                    SpriteEffects.None,
                    0);

                    // The message starts at (90,298), 150 left of and 52 above the pane center.
                    Vector2 textoffset = center_pane + new Vector2(-150, -52);

                    spriteBatch.DrawString(
                        Arial_18_Font,
                        "Unable to connect server.",
                        textoffset,
                        Color.White,
                        0f,
                        new Vector2(0, 0),
                        1,
                        SpriteEffects.None,
                        1f);


                    // The OK button is moved here each frame to (150,362), the pane center plus
                    // (-90,12), so it is in place before the popup buttons are drawn below.
                    NoServer_Ok_MenuEntry.Position = new Vector2(480, 800) / 2 - new Vector2(0, 50) + new Vector2(-90, 12);
                }
                #endregion
                #endregion

                #region "繪圖彈出視窗"
                // Popup buttons are drawn last in this pass so they sit on top of the pane.
                for (int Num_MarkIndex = 0; Num_MarkIndex < menuEntries_Pop.Count; Num_MarkIndex++)
                {
                    MenuEntry menuEntry = menuEntries_Pop[Num_MarkIndex];

                    {
                        menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
                    }
                }
                #endregion

                spriteBatch.End();
            }
            #endregion

            #region "整片更新圖"
            // The bundle spinner draws over everything, popups included, and steps its frame every
            // 0.1 seconds through 0..7. Its slice uses integer Width/8, so with a 100-wide strip
            // each frame is 12 wide and frame 7 starts at 84.
            if (isQuanQuanPop)
            {
                #region "狀態"
                loadTime -= (float)elapsedTime.TotalSeconds;
                if (loadTime < 0)
                {
                    loadTime = 0.1f;
                    if (loadCurrentTextureNumber == 7)
                    {
                        loadCurrentTextureNumber = 0;
                    }
                    else
                    {
                        loadCurrentTextureNumber++;
                    }
                }
                #endregion

                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

                spriteBatch.Draw(
                bg_pop_loading,
                new Vector2(204, 370),
                new Rectangle(bg_pop_loading.Width / 8 * loadCurrentTextureNumber, 0, bg_pop_loading.Width / 8, bg_pop_loading.Height),
                Color.White);

                spriteBatch.End();
            }
            #endregion

            // The base screen draws last, on top of this screen's layers.
            base.Draw(spriteBatch, elapsedTime, totalTime);

            #endregion
        }
        #endregion

        #region "Facebook Bundle"
        /// <summary>
        /// Callback of the bundle prompt. EndShowMessageBox gives the pressed button's index, or
        /// null for a dismissed box, so 0 means the first button, OK.
        /// </summary>
        public void Bundle_Confirm(IAsyncResult inIAsyncResult)
        {
            // Any answer other than OK skips the bundle and goes straight to the home screen.
            if (Guide.EndShowMessageBox(inIAsyncResult) == 0)
                {
                    #region 快速點擊遮罩
                    // Raised before the request so both login handlers refuse new sign-ins and the
                    // spinner covers the screen until Config.isRefreshLogin lowers it.
                    isQuanQuanPop = true;
                    #endregion

                    GameService.Bundle(GameService.user, FacebookBindle);
                }
            else
                {
                // Router
                Navigate(new HomeScreen());
                Config.gameClient.Connection();
                }
            }
        #endregion
    }
}
