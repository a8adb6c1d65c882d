/*
 * Runs the slot game's top-level loop on Android. It wires up the game service, ads, network
 * clients and the banner's sprite resources, restores saved login and purchase state, and polls
 * server work every frame. Startup runs through the constructor, Initialize, Current_Launching,
 * EnterGame and then EnterScreen. That path either shows a SplashScreen or starts a guest or
 * Facebook login. Each login callback fills GameClient.IntialUserInfo, pushes a SplashScreen aimed
 * at ChooseGameScreen and calls Config.gameClient.Connection. State is shared through static
 * Config and GameClient fields and the StateManager.Shared key store. ExitGame packs Config into a
 * ConfigState that EnterGame reads back, while Update settles queued purchases, keeps the
 * connection alive and retries logins and gift queries on millisecond timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;

using RallaVia.Screens;
using RallaVia.GameClients;
using RallaVia.Share;
using RallaVia.State;

using BravaRa;

using System.IO;
using System.IO.IsolatedStorage;

using Android.App;
using Android.Content;


using StoreLauncher;

namespace RallaVia
{
    /// <summary>
    /// Game subclass that owns the app's whole lifetime. The running instance is published through
    /// the static Current property so screens and clients can call back into it.
    /// </summary>
    public class MelralixSlotsOnline : AEGame
    {
        //--------------------------------------------------------------------
        private IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();

        /// <summary>
        /// Created in Initialize and used only by Draw to render the award banner on top of the
        /// screens.
        /// </summary>
        private SpriteBatch spriteBatch;

        /// <summary>
        /// Background image of the award banner, loaded in LoadResource and drawn at the origin
        /// under Config.MatrixDisplay.
        /// </summary>
        private Texture2D radio_texture;
        /// <summary>
        /// Used both to draw the banner text and to measure each text segment, which sets the gaps
        /// between segments and the point where the scroll wraps.
        /// </summary>
        public SpriteFont font;

        /// <summary>
        /// Top-left of the scrolling banner text in display-matrix space. Draw moves it left each
        /// frame and resets it to Config.hengfuPosition2 once the whole line has scrolled past.
        /// </summary>
        public Vector2 hengfuPosition = new Vector2(50, 28);
        /// <summary>
        /// Velocity in units per second, multiplied by the elapsed seconds in Draw; at 60 FPS this
        /// moves the text about 1.67 units per frame.
        /// </summary>
        public Vector2 hengfuSpeed = new Vector2(-100, 0);

        /// <summary>
        /// Category list handed to RecommendGameManager.Initialize.
        /// </summary>
        private string[] RecommendGameTypes = new string[] { "Gambling" };
        //--------------------------------------------------------------------
        public bool PrivateGifts_End;
        /// <summary>
        /// Milliseconds since the last gift-list request, counted only while
        /// GameClient.PrivateGifts_List is still null.
        /// </summary>
        public int PrivateGifts_End_Delay;
        /// <summary>
        /// Raised by other code to ask for one gift-count refresh. Update consumes it on the first
        /// frame where the player is connected and logged in.
        /// </summary>
        public bool PrivateGifts_Refresh;

        /// <summary>
        /// Loaded from the "GuessGameState" key in Current_Launching and written back to the same
        /// key in Current_Closing.
        /// </summary>
        public static GuessGameState guessGameState { get; set; }
        /// <summary>
        /// Countdown in milliseconds between web login retries while no user is signed in. The
        /// login-select methods set it to 6000, and Update reloads it to 6000 after each retry.
        /// </summary>
        public int AutoLogin_Delay;
        /// <summary>
        /// Milliseconds gathered while connected. Once the count passes 60000, a keep-alive is sent
        /// and the count restarts from zero.
        /// </summary>
        public int KeepConnectionDelay;
        public int ToScreen_Delay;
        /// <summary>
        /// Set by EnterScreen to ChooseGameScreen's full name when it starts a login, or to an
        /// empty string before the type-1 resume check.
        /// </summary>
        public string ToScreen_Type;

        /// <summary>
        /// A pending alert. Update shows it as an Android dialog when the title is non-empty and no
        /// Guide box is up, then clears both fields so it shows only once.
        /// </summary>
        public string ShowMessage_Title;
        public string ShowMessage_Content;

        /// <summary>
        /// Set first in the constructor, so static callers can reach the game before any other
        /// setup runs.
        /// </summary>
        public static MelralixSlotsOnline Current { get; set; }
        //--------------------------------------------------------------------
        //Constructor-Game-DrawingGame
        public MelralixSlotsOnline()
        {
            // When Config.isNewVersion is set, every persisted key is cleared. The flag is lowered
            // first, so the wipe happens on that start only.
            if (Config.isNewVersion)
            {
                Config.isNewVersion = false;
                StateManager.Shared.Clear();
            }

            Current = this;
            // Asset paths such as Audios\spin in LoadResource are resolved under this folder.
            Content.RootDirectory = "Content";

            //Default FIXED FPS=60 TargetElapsedTime=166666 (100 nanoseconds) // 30 FPS = 333333    // 60 FPS = 166666
            TargetElapsedTime = TimeSpan.FromTicks(166666);
            //Default InactiveSleepTime=00:00:01
            InactiveSleepTime = TimeSpan.FromSeconds(1);
            // Full screen and a fixed time step together give Update and Draw a steady frame
            // length.
            Graphics.IsFullScreen = true;
            IsFixedTimeStep = true;

            // Device creation turns on vsync, and Exiting saves all state through Current_Closing.
            Graphics.DeviceCreated += Graphics_DeviceCreated;
            Exiting += Current_Closing;

            // Portrait layout is applied from the start. Initialize applies it again after the
            // base setup.
            changeGraphicsSize(DisplayOrientation.Portrait);
        }

        /// <summary>
        /// Runs when the graphics device is created. PresentInterval.One presents once per vertical
        /// refresh, so frames stay paced to the display.
        /// </summary>
        private void Graphics_DeviceCreated(object sender, EventArgs e)
        {
            // Set on the device's presentation parameters, so it takes effect for the device that
            // was just created.
            Graphics.GraphicsDevice.PresentationParameters.PresentationInterval = Microsoft.Xna.Framework.Graphics.PresentInterval.One;
        }

        //Override Function
        protected override void Initialize()
        {
            // The base setup runs before anything below touches GraphicsDevice, Screens or the
            // activity.
            base.Initialize();
            
            // GameService must be initialized before Current_Launching runs at the end, because
            // that path can call GameService.Login.
            GameService.Initialize(Config.appID, 158, false, false);
            
            PrintScreenHelper.Init();

            UpdateCheck = true;

            // Full screen and portrait are applied again after the base setup.
            Graphics.IsFullScreen = true;
            changeGraphicsSize(DisplayOrientation.Portrait);

            // A scale of 1 leaves ScreenMatrix unchanged. The result is stored for the banner
            // drawing in Draw.
            Config.MatrixDisplay = Matrix.CreateScale(1) * ScreenMatrix;

            // Ad setup creates the interstitial, anchors the banner to the bottom using the
            // display height in pixels, and shows it. After this, Update hides or shows the banner
            // every frame.
            SlotsActivity.createInterstitialAd();
            Android.Views.Display display = ((Activity)Game.Activity).WindowManager.DefaultDisplay;
            SlotsActivity.setAdPositionBottom(display.Height);
            SlotsActivity.show();

            // Passes the graphics device and the category list to the recommendation manager.
            RecommendGameManager.Initialize(Graphics.GraphicsDevice, 90, RecommendGameTypes, false);

            // Both clients must exist before Current_Launching, because the login callbacks it can
            // trigger call Config.gameClient.Connection.
            CreateGameClient();

            // The banner's sprite batch needs the graphics device that exists by this point.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //DeviceUniqueID
            Config.deviceID = Config.GetDeviceUniqueID();

            // Runs last, after GameService, the clients and the device ID are ready, because it
            // may start an automatic login at once.
            Current_Launching();
        }


        private void Current_Log(string message)
        {
        }
        //-----------------------------------------------------------
        private void Current_Launching()
        {
            //---Close-PreviousScreen
            StateManager.Shared.Set<string>("FocusScreen", "MenuScreen");


            // Each default is written only when its key is missing, so choices the player has
            // already stored survive restarts.
            if (!StateManager.Shared.Contains("IsShake"))
            {
                StateManager.Shared.Set<bool>("IsShake", true);
            }

            if (!StateManager.Shared.Contains("IsRate"))
            {
                StateManager.Shared.Set<bool>("IsRate", false);
            }

            if (!StateManager.Shared.Contains("IsMenuSpin"))
            {
                StateManager.Shared.Set<bool>("IsMenuSpin", true);
            }
            if (!StateManager.Shared.Contains("IsHasBroken"))
            {
                StateManager.Shared.Set<bool>("IsHasBroken", false);
            }

            if (!StateManager.Shared.Contains("MachineNumber"))
            {
                StateManager.Shared.Set<int>("MachineNumber", 4);
            }
            if (!StateManager.Shared.Contains("RedJewel"))
            {
                StateManager.Shared.Set<int>("RedJewel", 10);
            }

            // Starts from a fresh state and swaps in the saved one when the key exists.
            guessGameState = new GuessGameState();
            if (!StateManager.Shared.Contains("GuessGameState"))
            {
                guessGameState = new GuessGameState();
            }
            else
            {
                guessGameState = StateManager.Shared.Get<GuessGameState>("GuessGameState");
            }



            // The launch counter is read, raised by one and stored again, so a stored 4 becomes 5
            // on this start.
            int LaunchCount = StateManager.Shared.Get<int>("LaunchCount");
            StateManager.Shared.Set<int>("LaunchCount", ++LaunchCount);

            // Existing client objects are kept. EnterGame(0) is the cold-start path: it clears the
            // stored user id and Facebook flags before choosing a login.
            EnterGameClient();
            EnterGame(0);
        }
        //---------------------------------------------------------
        protected override void OnActivated(object sender, EventArgs args)
        {
            // A pending rate reward is claimed only while logged in. Otherwise the flag stays set
            // and a later activation tries again.
            if (Config.IsRateUs)
            {
                if (GameClient.IsConnectedLogined)
                {
                    Config.IsRateUs = false;
                    Config.IsRateUs_ToGetChip = false;
                    Config.gameClient.Chips_SocialReward(1);//1:Rate
                }
            }
            // Same pattern for the like reward, claimed with reward code 2.
            if (Config.IsLikeUs)
            {
                if (GameClient.IsConnectedLogined)
                {
                    Config.IsLikeUs = false;
                    Config.IsLikeUs_ToGetChip = false;
                    Config.gameClient.Chips_SocialReward(2);//2:Like
                }
            }

            // Runs only when the activity reports it was paused. It rebuilds the screen named by
            // the short type name that OnDeactivated stored under "FocusScreen".
            if (((SlotsActivity)Game.Activity).isPaused)
            {
                //---Return-PreviousScreen
                string value = StateManager.Shared.Get<string>("FocusScreen");
                // A name not listed here adds no screen.
                switch (value)
                {
                    case "MyProfileHeadPicScreen":
                        Screens.AddScreen(new MyProfileScreen());
                        break;
                    //從LoginScreen來的 一次就好
                    case "LoginScreen":
                        // 需重新登入，是發生於第一次登入SmartFox，就被連線中斷。
                        Config.isRefreshLogin = true;
                        break;
                    case "RewardsScreen":
                        // RewardsScreen, HomeScreen and ChooseGameScreen all return the player to
                        // a new HomeScreen.
                        Screens.AddScreen(new HomeScreen());

                        break;
                    case "HomeScreen":
                        Screens.AddScreen(new HomeScreen());
                        break;
                    case "ChooseGameScreen":
                        Screens.AddScreen(new HomeScreen());
                        break;
                    case "QuitGameScreen":
                        // The player goes back to HomeScreen only when Config.quitFromScreen is
                        // exactly "HomeScreen". Any other value, empty included, leads to
                        // LoginScreen.
                        if (Config.quitFromScreen != "" && Config.quitFromScreen == "HomeScreen")
                        {
                            Screens.AddScreen(new HomeScreen());
                        }
                        else
                        {
                            Screens.AddScreen(new LoginScreen());
                        }

                        break;
                }    
            }
        }
        //---------------------------------------------------------
        public void EnterGameClient()
        {
            // Each client is created only when its Config slot is null, so repeated calls keep the
            // existing instances.
            if (Config.webGameClient == null)
            {
                Config.webGameClient = new WebGameClient(this);
            }
            if (Config.gameClient == null)
            {
                Config.gameClient = new GameClient(this);
            }
        }
        //---------------------------------------------------------
        public void EnterGame(int inEnterGameType)
        {
            // ConfigState is the snapshot written by ExitGame. Null means nothing has been saved
            // yet, and the player is sent to SplashScreen.
            ConfigState configState = StateManager.Shared.Get<ConfigState>("ConfigState");
            if (configState != null)
            {
                Config.AEUserID = configState.AEUserID;
                Config.AutoLoginType = configState.AutoLoginType;
                Config.IsFaceBookLogin = configState.IsFaceBookLogin;
                Config.IsFaceBookLogin_OtherScreen = configState.IsFaceBookLogin_OtherScreen;
                Config.IsFaceBookLogined = configState.IsFaceBookLogined;
                Config.IsGoEarnChips = configState.IsGoEarnChips;

                // On a cold start (type 0) the saved user id and the purchase and message counters
                // are dropped. The login callbacks set AEUserID again.
                if (inEnterGameType == 0)
                {
                    Config.AEUserID = 0;
                    Config.Purchase_Count = 0;
                    Config.Message_Count = 0;
                }

                {
                    Config.isSetPlayerName = configState.isSetPlayerName;
                    Config.IAP_Buy_Chips_Sucess_List = configState.IAP_Buy_Chips_Sucess_List;
                    // A null list from saved state is replaced by an empty one, so later Add and
                    // Count calls have a list to work on.
                    if (Config.IAP_Buy_Chips_Sucess_List == null)
                    {
                        Config.IAP_Buy_Chips_Sucess_List = new List<IAP_Sucess_Property>();
                    }
                    // A non-empty list marks purchases as pending. Update settles them with the
                    // server on the first logged-in frame.
                    if (Config.IAP_Buy_Chips_Sucess_List != null &&
                        Config.IAP_Buy_Chips_Sucess_List.Count > 0)
                    {
                        Config.IAP_Buy_Chips = true;
                        Config.IAP_Buy_Chips_ToUseChips = true;
                    }
                    Config.IAP_Buy_VIP_Sucess_List = configState.IAP_Buy_VIP_Sucess_List;
                    if (Config.IAP_Buy_VIP_Sucess_List == null)
                    {
                        Config.IAP_Buy_VIP_Sucess_List = new List<IAP_Sucess_Property>();
                    }
                    if (Config.IAP_Buy_VIP_Sucess_List != null &&
                        Config.IAP_Buy_VIP_Sucess_List.Count > 0)
                    {
                        Config.IAP_Buy_VIP = true;
                        Config.IAP_Buy_VIP_ToUseVIP = true;
                    }

                    // The saved AEStore_Check_VIP value restores the store VIP flag. A non-empty
                    // VIP order list below also forces it on.
                    Config.AEStore_Buy_VIP = configState.AEStore_Check_VIP;
                    if (Config.AEStore_Buy_VIP)
                    {
                        Config.AEStore_Buy_VIP_ToUseVIP = true;
                    }
                    Config.AEStore_Buy_VIP_Sucess_List = configState.AEStore_Buy_VIP_Sucess_List;
                    if (Config.AEStore_Buy_VIP_Sucess_List == null)
                    {
                        Config.AEStore_Buy_VIP_Sucess_List = new List<string>();
                    }
                    if (Config.AEStore_Buy_VIP_Sucess_List != null &&
                        Config.AEStore_Buy_VIP_Sucess_List.Count > 0)
                    {
                        Config.AEStore_Buy_VIP = true;
                        Config.AEStore_Buy_VIP_ToUseVIP = true;
                    }
                    Config.AEStore_Buy_Chips_Sucess_List = configState.AEStore_Buy_Chips_Sucess_List;
                    if (Config.AEStore_Buy_Chips_Sucess_List == null)
                    {
                        Config.AEStore_Buy_Chips_Sucess_List = new List<string>();
                    }
                    if (Config.AEStore_Buy_Chips_Sucess_List != null &&
                        Config.AEStore_Buy_Chips_Sucess_List.Count > 0)
                    {
                        Config.AEStore_Buy_Chips = true;
                        Config.AEStore_Buy_Chips_ToUseChips = true;
                    }

                    Config.IsRateUs_Ever = configState.IsRateUs_Ever;
                    Config.IsRateUs = configState.IsRateUs;
                    // A rate flag that is still set means its reward was never claimed. ToGetChip
                    // is raised so the reward can be claimed later.
                    if (Config.IsRateUs)
                    {
                        Config.IsRateUs_ToGetChip = true;
                    }
                    Config.IsLikeUs_Ever = configState.IsLikeUs_Ever;
                    Config.IsLikeUs = configState.IsLikeUs;
                    if (Config.IsLikeUs)
                    {
                        Config.IsLikeUs_ToGetChip = true;
                    }
                }

                // A cold start clears the Facebook login flags, so the screen override below
                // applies only to the other entry types.
                if (inEnterGameType == 0)
                {
                    Config.IsFaceBookLogin = false;
                    Config.IsFaceBookLogin_OtherScreen = false;
                }
                if (Config.IsFaceBookLogin || Config.IsFaceBookLogin_OtherScreen)
                {
                    // This replaces the saved screen name. With type 1, the switch in EnterScreen
                    // then finds no match, so ToScreen_Type stays empty and a SplashScreen is
                    // shown.
                    configState.ScreenType = "RallaVia.Social.LoginScreen";
                }
                // The stored screen name is only read by the type-1 path.
                EnterScreen(inEnterGameType, configState.ScreenType);
            }
            else
            {
                // Reached when no ConfigState has been saved.
                Screens.AddScreen(new SplashScreen());
            }
        }

        //---------------------------------------------------------
        public void EnterScreen(int inEnterGameType, string inScreenType)
        {
            //1:回遊戲
            //2:資料聯繫阻斷
            //3:進入登入畫面
            if (inEnterGameType == 0)
            {
                //----Guest-Login
                if (Config.AutoLoginType == 1)
                {
                    // Chooses the login from AutoLoginType: 1 is stored by GuestLogin and 2 by
                    // FaceBookLogin. Any other value shows the splash screen without logging in.
                    GuestLoginSelected(null, null);
                    ToScreen_Type = "RallaVia.Screens.ChooseGameScreen";
                }
                else if (Config.AutoLoginType == 2)
                {
                    FacebookLoginSelected(null, null);
                    ToScreen_Type = "RallaVia.Screens.ChooseGameScreen";
                }
                else
                {
                    Screens.AddScreen(new SplashScreen());
                }
            }
            else if (inEnterGameType == 1)
            {
                // Resuming (type 1) continues only when the saved full type name is
                // ChooseGameScreen's. Any other name, empty included, shows SplashScreen and
                // returns.
                ToScreen_Type = "";
                switch (inScreenType)
                {
                    case "RallaVia.Screens.ChooseGameScreen":
                        ToScreen_Type = "RallaVia.Screens.ChooseGameScreen";
                        break;
                }
                if (ToScreen_Type == "")
                {
                    Screens.AddScreen(new SplashScreen());
                    return;
                }

                // The login is run again with the saved type. If AutoLoginType is neither 1 nor 2,
                // no login starts and no screen is added here.
                if (Config.AutoLoginType == 1)
                {
                    ////----Guest-Login
                    GuestLoginSelected(null, null);
                }
                else if (Config.AutoLoginType == 2)
                {
                    ////----Facebook-Login
                    FacebookLoginSelected(null, null);
                    
                }
            }
            else if (inEnterGameType == 2)
            {
                //LoginScreen.IsAutoLogin
                if (Screens.FocusScreen != null &&
                    Screens.FocusScreen.GetType() == typeof(LoginScreen))
                {
                    // When LoginScreen is focused and a Facebook login was under way, the Facebook
                    // login is restarted automatically.
                    LoginScreen ls = (LoginScreen)Screens.FocusScreen;
                    //FBLogin
                    if (Config.IsFaceBookLogin || Config.IsFaceBookLogin_OtherScreen)
                    {
                        ls.IsAutoLogin = true;
                        ls.FacebookLoginMenuEntrySelected(null, null);
                    }
                }
                
                // Marks the game client to retry its connection on this path.
                GameClient.isRetry = true;//Fail-Retry
                if (Screens.FocusScreen != null &&
                    Screens.FocusScreen.GetType() == typeof(BecomeVIPScreen))
                {
                    // A focused BecomeVIPScreen is asked to refresh its content.
                    BecomeVIPScreen bvs = (BecomeVIPScreen)Screens.FocusScreen;
                    bvs.IsRefresh = true;
                }
            }
            else
            {
                // Any other entry type shows the splash screen.
                Screens.AddScreen(new SplashScreen());
            }
        }
        /// <summary>
        /// Setting the delay to 6000 makes Update wait six seconds before its first WebLogin retry
        /// if GameService.user is still null. The service replies through GuestLogin.
        /// </summary>
        public void GuestLoginSelected(object sender, EventArgs e)
        {
            AutoLogin_Delay = 6000;
            GameService.Login(UserType.Guest, GuestLogin);
        }
        /// <summary>
        /// Callback for the guest login. On error the user id is zeroed and a plain SplashScreen is
        /// shown with no target.
        /// </summary>
        public void GuestLogin(GameServiceResult gameServiceResult)
        {
            if (gameServiceResult.Error != null)
            {
                GameClient.AEUserID = 0;

                Screens.AddScreen(new SplashScreen());

                return;
            }

            // The returned state is cast with "as". Its string Id is converted to an integer for
            // both Config and GameClient below.
            GameService.user = gameServiceResult.State as AEMobile.Android.GameFramework.XNA.GameServiceModels.UserForSave;//Id=Guest-ID
            Config.AEUserID = Convert.ToInt32(GameService.user.Id);
            // AutoLoginType 1 is saved by ExitGame, so the next start logs in as a guest
            // automatically.
            Config.AutoLoginType = 1;
            Config.IsFaceBookLogin = false;
            Config.IsFaceBookLogin_OtherScreen = false;
            Config.IsFaceBookLogined = false;
            Config.IsDialyBonus = true;

            //End-CompleteLogin
            GameClient.AEUserID = Convert.ToInt32(GameService.user.Id);//Guest-ID
            // The retry and resume flags are cleared so the new session starts fresh.
            GameClient.isRetry = false;
            GameClient.isResume = false;
            // The user info is rebuilt for each login. DisplayName_Show is derived from the raw
            // name by GameClient.DisplayNameString.
            GameClient.IntialUserInfo = new UserInfo();
            GameClient.IntialUserInfo.UserID = Convert.ToInt64(GameService.user.Id);
            GameClient.IntialUserInfo.DisplayName = GameService.user.DisplayName;
            GameClient.IntialUserInfo.DisplayName_Show = GameClient.DisplayNameString(null, GameClient.IntialUserInfo.DisplayName, 0);
            GameClient.IntialUserInfo.UserHeadPic = GameService.user.Icon;

            // The splash is pushed with ChooseGameScreen as its target before Connection starts,
            // so it is on screen while the connection is made.
            SplashScreen ss = new SplashScreen();
            ss.ToScreen = "RallaVia.Screens.ChooseGameScreen";
            Screens.AddScreen(ss);
            Config.gameClient.Connection(); 
        }

        //--------------------------------------
        public void FacebookLoginSelected(object sender, EventArgs e)
        {
            // Same as the guest path, but the service replies through FaceBookLogin.
            AutoLogin_Delay = 6000;
            GameService.Login(UserType.Facebook, FaceBookLogin);
        }
        /// <summary>
        /// Callback for the Facebook login. It accepts the login only when the returned user exists
        /// and its Id converts to a positive integer.
        /// </summary>
        public void FaceBookLogin(GameServiceResult gameServiceResult)
        {
            if (gameServiceResult.Error == null)
            {
                GameService.user = gameServiceResult.State as AEMobile.Android.GameFramework.XNA.GameServiceModels.UserForSave;
                
                #region FBLogined
                if (GameService.user != null &&
                    Convert.ToInt32(GameService.user.Id) > 0)
                {
                    // AutoLoginType 2 and IsFaceBookLogined are saved by ExitGame, so the next
                    // start logs in through Facebook again.
                    Config.AEUserID = Convert.ToInt32(GameService.user.Id);
                    Config.AutoLoginType = 2;
                    Config.IsFaceBookLogin = false;
                    Config.IsFaceBookLogin_OtherScreen = false;
                    Config.IsFaceBookLogined = true;
                    Config.IsDialyBonus = true;

                    //End-CompleteLogin
                    GameClient.AEUserID = Convert.ToInt32(GameService.user.Id);
                    GameClient.isRetry = false;
                    GameClient.isResume = false;
                    GameClient.IntialUserInfo = new UserInfo();
                    GameClient.IntialUserInfo.UserID = Convert.ToInt64(GameService.user.Id);

                    GameClient.IntialUserInfo.DisplayName = GameService.user.DisplayName;
                    GameClient.IntialUserInfo.DisplayName_Show = GameClient.DisplayNameString(null, GameClient.IntialUserInfo.DisplayName, 0);
                    GameClient.IntialUserInfo.UserHeadPic = GameService.user.Icon;


                    // When either OldId or OldId2 is non-zero, the player must confirm bundling
                    // before any connection starts. Bundle_Confirm continues from there.
                    if (GameService.user.OldId != 0 ||
                        GameService.user.OldId2 != 0)
                    {
                        if (!Guide.IsVisible)
                        {
                            //Info/Error/Question內容過長，有可能會造成Error產生
                            Guide.BeginShowMessageBox(
                                "Alert",
                                "Are you sure to bundle facebook?",
                                new string[] { "OK", "Cancel" },
                                0,
                                MessageBoxIcon_Select,
                                Bundle_Confirm,
                                null);
                        }
                    }
                    else
                    {
                        // With no old ids, the splash and the connection start at once, as in
                        // GuestLogin.
                        SplashScreen ss = new SplashScreen();
                        ss.ToScreen = "RallaVia.Screens.ChooseGameScreen";
                        Screens.AddScreen(ss);
                        Config.gameClient.Connection();
                    }
                }
                else
                {
                    // IsFaceBookLogin works as a one-shot marker. The first failure sets it and
                    // starts FacebookAuthenticate; a failure while it is set clears the Facebook
                    // state and stops, so repeated failures do not loop.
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
                        // This is the second failure in a row, so the Facebook state is dropped
                        // and AutoLoginType is reset to 0.
                        Config.AutoLoginType = 0;
                        Config.IsFaceBookLogin = false;
                        Config.IsFaceBookLogined = false;
                        Config.IsDialyBonus = false;
                    }
                }
                #endregion
            }
            else
            {
                // Error results follow the same one-shot authenticate-then-give-up rule as an
                // empty or non-positive user.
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
                }
            }
        }
        //-------------Facebook-Bindle-------------
        public void FacebookBindle(GameServiceResult GameServiceResult)
        {
            // Callback for the bundle request. On success the account takes OldId, or OldId2 when
            // OldId is 0; for example, OldId 0 and OldId2 812 give the id "812".
            if (GameServiceResult.Error == null)
            {
                Config.AEUserID = Convert.ToInt32(GameService.user.OldId != 0 ? GameService.user.OldId : GameService.user.OldId2);
                Config.IsFaceBookLogin = false;
                Config.IsFaceBookLogin_OtherScreen = false;
                Config.IsFaceBookLogined = true;
                Config.IsDialyBonus = true;

                //End-CompleteLogin
                GameService.user.Id = (GameService.user.OldId != 0 ? GameService.user.OldId : GameService.user.OldId2).ToString();
                // The user info is rebuilt around the adopted id, so the connection below logs in
                // as the bundled account.
                GameClient.AEUserID = Convert.ToInt32(GameService.user.Id);
                GameClient.IntialUserInfo = new UserInfo();
                GameClient.IntialUserInfo.UserID = Convert.ToInt64(GameService.user.Id);

                GameClient.IntialUserInfo.DisplayName = GameService.user.DisplayName;
                GameClient.IntialUserInfo.DisplayName_Show = GameClient.DisplayNameString(null, GameClient.IntialUserInfo.DisplayName, 0);
                GameClient.IntialUserInfo.UserHeadPic = GameService.user.Icon;



                SplashScreen ss = new SplashScreen();
                ss.ToScreen = "RallaVia.Screens.ChooseGameScreen";
                Screens.AddScreen(ss);
                Config.gameClient.Connection(); 
            }
            else
            {
                // On failure the current Facebook id is kept and the game still connects.
                SplashScreen ss = new SplashScreen();
                ss.ToScreen = "RallaVia.Screens.ChooseGameScreen";
                Screens.AddScreen(ss);
                Config.gameClient.Connection();
            }
        }
        //-------------------------------------------
        private void Current_Closing(object sender, EventArgs e)
        {
            // ExitGame(true) stores an empty ScreenType. The sounds are then stopped, the machine
            // and guess states are stored, and Save runs last so everything set before it is
            // written out.
            ExitGame(true);
            AudioManager.Current.StopSoundEffect();

            StateManager.Shared.Set<List<Machine>>("Machine", MobanData.machine);
            StateManager.Shared.Set<GuessGameState>("GuessGameState", guessGameState);
            StateManager.Shared.Save();/////Must-Save-To-SD
        }
        //-------------------------------------------
        protected override void OnDeactivated(object sender, EventArgs args)
        {
            // The focused screen's short type name is stored and saved at once, so OnActivated can
            // rebuild that screen later.
            if (Screens.FocusScreen != null)
            {
                StateManager.Shared.Set<string>("FocusScreen", Screens.FocusScreen.GetType().Name);
                StateManager.Shared.Save();/////Must-Save-To-SD
            }
            base.OnDeactivated(sender, args);
        }
        //ExitGame
        public void ExitGame(bool inIsClosing)
        {
            // A fresh snapshot is built on each call, so no field is carried over from an earlier
            // save.
            ConfigState configState = new ConfigState();
            // The full type name is kept only when the game is not closing and a screen is
            // focused. EnterScreen type 1 compares it against ChooseGameScreen's full name.
            if (Screens != null &&
                Screens.FocusScreen != null && 
                !inIsClosing)
            {
                configState.ScreenType = (Screens.FocusScreen.GetType().FullName).ToString();
                GameClient.isRetry = true;
                GameClient.isResume = false;
                // A focused HomeScreen has its loading state reset, so it loads again when the
                // player returns.
                if (Screens.FocusScreen.GetType() == typeof(HomeScreen))
                {
                    HomeScreen en = (HomeScreen)Screens.FocusScreen;
                    en.isAllEnd = false;
                    en.LoadingDelay = 0;
                }

                // A HomeScreen lower in the stack is reset the same way, found by name and cast to
                // HomeScreen.
                HomeScreen hs = (HomeScreen)Screens.GetScreen("HomeScreen");
                if (hs != null)
                {
                    hs.isAllEnd = false;
                    hs.LoadingDelay = 0;
                }
            }
            else
            {
                configState.ScreenType = "";
            }


            // Once IsGoEarnChips_Start is set, IsGoEarnChips is forced on. Nothing in this method
            // clears it.
            if (Config.IsGoEarnChips_Start)
            {
                Config.IsGoEarnChips = true;
            }
            configState.IsGoEarnChips = Config.IsGoEarnChips;


            configState.AEUserID = Config.AEUserID;
            configState.AutoLoginType = Config.AutoLoginType;
            configState.IsFaceBookLogin = Config.IsFaceBookLogin;
            configState.IsFaceBookLogined = Config.IsFaceBookLogined;
            configState.IsGoEarnChips = Config.IsGoEarnChips;

            configState.isSetPlayerName = Config.isSetPlayerName;
            configState.IAP_Buy_Chips_Sucess_List = Config.IAP_Buy_Chips_Sucess_List;
            configState.IAP_Buy_VIP_Sucess_List = Config.IAP_Buy_VIP_Sucess_List;

            configState.AEStore_Buy_Chips_Sucess_List = Config.AEStore_Buy_Chips_Sucess_List;
            configState.AEStore_Buy_VIP_Sucess_List = Config.AEStore_Buy_VIP_Sucess_List;
            // The store VIP flag is saved under AEStore_Check_VIP, and EnterGame reads it back
            // into AEStore_Buy_VIP.
            configState.AEStore_Check_VIP = Config.AEStore_Buy_VIP;

            configState.IsRateUs_Ever = Config.IsRateUs_Ever;
            configState.IsRateUs = Config.IsRateUs;
            configState.IsLikeUs_Ever = Config.IsLikeUs_Ever;
            configState.IsLikeUs = Config.IsLikeUs;

            // This only puts the snapshot in StateManager. It reaches storage on a later Save,
            // which Current_Closing calls right after.
            StateManager.Shared.Set<ConfigState>("ConfigState", configState);
        }
        //----------------------------------
        protected override void LoadContent()
        {
            // When another app controls the media player, sounds are turned off on that start.
            // Otherwise they default to on only when no choice has been stored.
            if (MediaPlayer.GameHasControl == false)
            {
                StateManager.Shared.Set<bool>("IsPlaySounds", false);
            }
            //NEW 如果是第一次執行程式
            else if (!StateManager.Shared.Contains("IsPlaySounds"))
            {
                StateManager.Shared.Set<bool>("IsPlaySounds", true);
            }

            // Sounds, the banner texture and the font are loaded before the base content load.
            LoadResource();

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
        }

        //-----------------------------------
        public override void OnPropertyUsed(PurchasedProperty property)
        {
            try
            {
                // A null purchase is ignored.
                if(property == null)
                {
                    return;
                }

                // Purchases are sorted by lowercased product name: "vip" is checked first,
                // anything else without "gem" counts as chips, and the rest are gems. A name
                // containing both "vip" and "gem" is therefore treated as VIP.
                if (property.Name.ToLower().Contains("vip"))
                {
                    IAP_Sucess_Property ispVIP = new IAP_Sucess_Property();
                    ispVIP.ID = property.Order;
                    // Each VIP order is recorded with amount 1 and added only if no entry with the
                    // same Order exists yet.
                    ispVIP.Amount = 1;
                    if (Config.IAP_Buy_VIP_Sucess_List == null)
                    {
                        Config.IAP_Buy_VIP_Sucess_List = new List<IAP_Sucess_Property>();
                    }
                    if (!Config.IsVIP_IAP_Sucess_Property_Exist(ispVIP.ID))
                    {
                        Config.IAP_Buy_VIP = true;
                        Config.IAP_Buy_VIP_ToUseVIP = true;

                        Config.IAP_Buy_VIP_Sucess_List.Add(ispVIP);
                    }
                }
                else if (!property.Name.ToLower().Contains("gem"))
                {
                    // The chip count comes from the first goods entry's amount, cast to int.
                    int Chips = (Int32)property.GoodsList[0].Amount;

                    //==3個MenuItem連續購買需要Check機制
                    Config.IAP_Buy_Chips = true;
                    Config.IAP_Buy_Chips_ToUseChips = true;

                    IAP_Sucess_Property ispChips = new IAP_Sucess_Property();
                    ispChips.ID = property.Order;
                    ispChips.Amount = Chips;
                    if (Config.IAP_Buy_Chips_Sucess_List == null)
                    {
                        Config.IAP_Buy_Chips_Sucess_List = new List<IAP_Sucess_Property>();
                    }
                    // Chip orders are appended without a duplicate check. Update settles the list
                    // once logged in.
                    Config.IAP_Buy_Chips_Sucess_List.Add(ispChips);
                }
                else
                {
                    int Jewel = (Int32)property.GoodsList[0].Amount;
                    // Gems go straight into the stored RedJewel count, so 10 plus a 50-gem
                    // purchase gives 60. The guess game's display is refreshed if it is open.
                    StateManager.Shared.Set<int>("RedJewel", StateManager.Shared.Get<int>("RedJewel") + Jewel);

                    if (GameClient.guessDaxiao != null)
                    {
                        GameClient.guessDaxiao.SetRedJewelValue();
                    }
                    // This queues the success alert that Update shows on its next frame.
                    ShowMessage_Title = "Sucess";
                    ShowMessage_Content = "Buy successfully.";
                }
                // The base handler runs only after the purchase was handled. Any exception skips
                // it silently.
                base.OnPropertyUsed(property);
            }
            catch (Exception)
            {
                //Error Do Nothing!
            }
        }

        public void OnPropertyUsed_Auto(GameServiceResult inGameServiceResult)
        {
            // A null result or null state ends the method without doing anything.
            if (inGameServiceResult == null || inGameServiceResult.State == null)
            {
                return;
            }

            // The state is read as a GetPropertiesResult. An empty or missing property list ends
            // the method.
            List<Property> Properties = (inGameServiceResult.State as GetPropertiesResult).Properties;
            if (Properties == null || Properties.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < Properties.Count; i++)
            {
                Property proper = Properties[i];

                // Each returned property's Order is sent to Order_Settle_AEVIP, in list order.
                Config.gameClient.Order_Settle_AEVIP(proper.Order);
            }
        }
        //-----------------------------------
        protected override void Update(GameTime gameTime)
        {
            try
            {
                // The base update runs first. Because the whole body sits in one try block, an
                // exception skips the rest of this frame's steps, and the next frame starts over.
                base.Update(gameTime);

                if (Config.AwardJackpot)
                {
                    // Jackpot display timer: starting from 5, it runs out after about 300 frames
                    // at 60 FPS, then the flag is lowered and the timer reset to 5.
                    Config.awardjackpottime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (Config.awardjackpottime <= 0)
                    {
                        Config.AwardJackpot = false;
                        Config.awardjackpottime = 5;
                    }
                }

                if (Config.gameClient != null)
                {
                    // The game client updates before queued network events are processed, and both
                    // get the same frame time.
                    Config.gameClient.Update(gameTime.ElapsedGameTime);
                }

                if(GameClient.smartFox != null)
                {
                    GameClient.smartFox.ProcessEvents(gameTime.ElapsedGameTime);
                }


                #region KeepConnection
                if (Config.gameClient != null &&
                    GameClient.smartFox != null &&
                    Config.gameClient.Refresh_IsConnectedLogined())
                {
                    // Milliseconds is the millisecond part of the frame's TimeSpan, about 16 at 60
                    // FPS. A keep-alive therefore goes out roughly every 3750 frames.
                    KeepConnectionDelay += gameTime.ElapsedGameTime.Milliseconds;
                    if (KeepConnectionDelay > 60000) //60S
                    {
                        KeepConnectionDelay = 0;
                        Config.gameClient.KeepConnection();
                    }
                }
                #endregion

                #region ConnectionNetWorkFail
                // Handles a lost login while a normal game screen is focused. The splash, login
                // and connect-result screens are left alone.
                if (GameClient.IsConnectedLogined == false &&
                    Screens != null &&
                    Screens.FocusScreen != null &&
                    Screens.FocusScreen.GetType() != typeof(SplashScreen) &&
                    Screens.FocusScreen.GetType() != typeof(LoginScreen) &&
                    Screens.FocusScreen.GetType() != typeof(ConnectResultScreen))
                {
                    // If a ConnectResultScreen is in the stack but not focused, it is closed.
                    // Otherwise a new one pops up, unless GameClient already tracks one or the
                    // quit screen is focused.
                    ConnectResultScreen crs = (ConnectResultScreen)Screens.GetScreen("ConnectResultScreen");
                    if (crs != null)
                    {
                        crs.ExitScreen();
                    }
                    else if (GameClient.connectResultScreen == null &&
                        Screens.FocusScreen.GetType() != typeof(LoginScreen) &&
                        Screens.FocusScreen.GetType() != typeof(QuitGameScreen))
                    {
                        ConnectResultScreen connectResultScreen = new ConnectResultScreen(false);
                        Screens.FocusScreen.Popup(connectResultScreen);
                    }
                }
                #endregion

                #region Login-Update
                // While no user is signed in and an automatic login type is set, Update calls
                // WebLogin once the 6000 ms delay runs out. A delay of zero or less fires on the
                // current frame.
                if(GameService.user == null)
                {
                    if (Config.AutoLoginType == 1 || Config.AutoLoginType == 2)
                    {
                        if (AutoLogin_Delay > 0)
                            AutoLogin_Delay -= gameTime.ElapsedGameTime.Milliseconds;
                        if (AutoLogin_Delay <= 0)
                        {
                            AutoLogin_Delay = 6000;
                            Config.gameClient.WebLogin();
                        }
                    }
                }
                #endregion
                #region AEApp-Update
                // After login, the app list is fetched once when its countdown ends.
                if (GameService.user != null && !WebGameClient.AEApp_List_IntialGet)
                {

                    if (WebGameClient.AEApp_List_IntialGet_Delay > 0)
                        WebGameClient.AEApp_List_IntialGet_Delay -= gameTime.ElapsedGameTime.Milliseconds;
                    if (WebGameClient.AEApp_List_IntialGet_Delay <= 0)
                    {
                        // The fetched flag is raised before the call, so the fetch is not repeated
                        // even if the call fails.
                        WebGameClient.AEApp_List_IntialGet = true;
                        Config.webGameClient.GetAEAppList();
                    }
                }
                #endregion

                #region IAP-Buy-Chips
                //===IAP:Chips
                if (Config.IAP_Buy_Chips_ToUseChips)
                {
                    if(GameClient.IsConnectedLogined)
                    {
                        // The flags are lowered before settling, so a purchase arriving later
                        // raises them again and starts a new pass. The loop settles every entry
                        // from the last to the first.
                        Config.IAP_Buy_Chips = false;
                        Config.IAP_Buy_Chips_ToUseChips = false;
                        if (Config.IAP_Buy_Chips_Sucess_List != null && Config.IAP_Buy_Chips_Sucess_List.Count > 0)
                        {
                            for (int i = Config.IAP_Buy_Chips_Sucess_List.Count - 1; i >= 0; i--)
                            {
                                Config.gameClient.Order_Settle_IAPChips(
                                                        Config.IAP_Buy_Chips_Sucess_List[i].ID,
                                                        Config.IAP_Buy_Chips_Sucess_List[i].Amount);
                            }
                        }
                    }
                }
                #endregion
                #region IAP-Buy-VIP
                //===IAP:VIP
                if (Config.IAP_Buy_VIP_ToUseVIP)
                {
                    if(GameClient.IsConnectedLogined)
                    {
                        // VIP orders are settled the same way: flags lowered first, then every
                        // entry from last to first.
                        Config.IAP_Buy_VIP = false;
                        Config.IAP_Buy_VIP_ToUseVIP = false;
                        if (Config.IAP_Buy_VIP_Sucess_List != null && Config.IAP_Buy_VIP_Sucess_List.Count > 0)
                        {
                            for (int i = Config.IAP_Buy_VIP_Sucess_List.Count - 1; i >= 0; i--)
                            {
                                Config.gameClient.Order_Settle_IAPVIP(
                                                        Config.IAP_Buy_VIP_Sucess_List[i].ID,
                                                        Config.IAP_Buy_VIP_Sucess_List[i].Amount);
                            }
                        }
                    }
                }
                #endregion
                #region PrivateGift
                //----Query-Private-Gifts-List/Count
                if (PrivateGifts_End == false)
                {
                    // The gift list is requested on the first logged-in frame. If no list arrives
                    // within 6000 ms, PrivateGifts_End is lowered and the request repeats.
                    if (GameClient.IsConnectedLogined)
                    {
                        Config.gameClient.PrivateGift_List();
                        PrivateGifts_End = true;
                        PrivateGifts_End_Delay = 0;
                    }
                }
                else
                {
                    if (GameClient.PrivateGifts_List == null)
                    {
                        PrivateGifts_End_Delay += gameTime.ElapsedGameTime.Milliseconds;
                        if (PrivateGifts_End_Delay > 6000)
                        {
                            PrivateGifts_End = false;
                        }
                    }
                }
                
                // A refresh request is held until the player is connected and logged in, then sent
                // once.
                if (PrivateGifts_Refresh)
                {
                    if (GameClient.IsConnectedLogined)
                    {
                        PrivateGifts_Refresh = false;
                        Config.gameClient.PrivateGift_List_User_Count();
                    }
                }
                #endregion
                #region MessageBox
                //MessageBox
                if (!string.IsNullOrEmpty(ShowMessage_Title) &&
                    !Guide.IsVisible)
                {
                    // The alert has a single OK button handled by OkClicked.
                    Android.App.AlertDialog.Builder dialogBuilder = new Android.App.AlertDialog.Builder((Android.Content.Context)Game.Activity);
                    dialogBuilder.SetTitle(ShowMessage_Title);
                    dialogBuilder.SetMessage(ShowMessage_Content);
                    dialogBuilder.SetPositiveButton("OK", OkClicked);
                    dialogBuilder.Show();
                    // Both fields are cleared so the same alert does not show again next frame.
                    ShowMessage_Title = "";
                    ShowMessage_Content = "";
                }
	            #endregion
                #region AD
                // The banner ad is hidden on social screens and on the payment screen, except when
                // HomeScreen is focused. It is shown everywhere else, and this check runs every
                // frame.
                if ((Config.isSociaScreen || Screens.FocusScreen is IAPPaymentScreen) &&
                    !(Screens.FocusScreen is HomeScreen))
                {
                    SlotsActivity.hide();
                }
                else
                {
                    SlotsActivity.show();
                }

                //VIP，隱藏廣告
                if (GameClient.IntialUserInfo.IsVip)
                {
                    // VIP players always have the ad hidden, because this hide runs after any show
                    // earlier in the same frame.
                    SlotsActivity.hide();
                }
                #endregion
            }
            catch (Exception)
            {
                //Nothing to do!
            }
        }

        /// <summary>
        /// Empty click handler, so OK just closes the dialog.
        /// </summary>
        void OkClicked(object sender, DialogClickEventArgs e)
        {
        }

        protected override void Draw(GameTime gameTime)
        {
            // The screen is cleared to black, the base draws the screens, and the award banner is
            // drawn on top of them.
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);

            if (Config.isRadio)
            {
                // The banner timer counts down inside Draw. From 60, scrolling starts about five
                // seconds later at 55, and at 0 the timer resets to 60 and the banner turns off.
                Config.radioTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (Config.radioTime <= 55)
                {
                    hengfuPosition += hengfuSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // The text wraps once its left edge passes minus (full text width + 60 −
                    // Config.hengfuPosition1.X). For a width of 400 and hengfuPosition1.X of 50,
                    // that happens at X ≤ −410.
                    if (hengfuPosition.X <= -(font.MeasureString("Congratulations!!!" + Config.radioAwardName + Config.radioAwardRegion + Config.radioAwardNumberText + Config.radioAwardMachine).X + 60 - Config.hengfuPosition1.X))
                    {
                        hengfuPosition = Config.hengfuPosition2;
                    }
                }

                if (Config.radioTime <= 0)
                {
                    Config.radioTime = 60;
                    Config.isRadio = false;
                }

                //display
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
                // The background is drawn first, under the display matrix.
                spriteBatch.Draw(radio_texture, new Vector2(0, 0), Color.White);
                spriteBatch.End();

                //scissor
                spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(
                    (int)(50 * Config.widthMin),
                    (int)(20 * AEGame.min),
                    (int)(380 * Config.widthMin),
                    (int)(100*AEGame.min));

                //text
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState { ScissorTestEnable = true }, null, Config.MatrixDisplay);

                // The scissor test in this batch clips the text to the rectangle set above. Its
                // corners (50, 20, 380, 100) are scaled by Config.widthMin and AEGame.min.
                spriteBatch.DrawString(font, "Congratulations!!!", hengfuPosition, Color.White);
                // Each segment starts after the measured width of all earlier text, plus 10 per
                // gap. The four offsets are therefore 10, 20, 30 and 40 past those widths.
                spriteBatch.DrawString(font, Config.radioAwardName, hengfuPosition + new Vector2(font.MeasureString("Congratulations!!!").X + 10, 0), new Color(255, 247, 15));
                spriteBatch.DrawString(font, Config.radioAwardRegion, hengfuPosition + new Vector2(font.MeasureString("Congratulations!!!" + Config.radioAwardName).X + 20, 0), Color.White);
                spriteBatch.DrawString(font, Config.radioAwardNumberText, hengfuPosition + new Vector2(font.MeasureString("Congratulations!!!" + Config.radioAwardName + Config.radioAwardRegion).X + 30, 0), new Color(255, 247, 15));
                spriteBatch.DrawString(font, Config.radioAwardMachine, hengfuPosition + new Vector2(font.MeasureString("Congratulations!!!" + Config.radioAwardName + Config.radioAwardRegion + Config.radioAwardNumberText).X + 40, 0), Color.White);

                spriteBatch.End();
            }
            
        }

        public void Bundle_Confirm(IAsyncResult inIAsyncResult)
        
        {
            // EndShowMessageBox returns the index of the pressed button, so 0 means "OK". A
            // dismissed box gives no index and takes the cancel branch.
            if (Guide.EndShowMessageBox(inIAsyncResult) == 0)
            {
                // The bundle result comes back through FacebookBindle.
                GameService.Bundle(GameService.user, FacebookBindle);
            }
            else
            {
                // On cancel, the game keeps the current Facebook id and connects as that account.
                SplashScreen ss = new SplashScreen();
                ss.ToScreen = "RallaVia.Screens.ChooseGameScreen";
                Screens.AddScreen(ss);
                Config.gameClient.Connection();
            }
        }

        /// <summary>
        /// Reads the "__ApplicationSettings" file from isolated storage as text when it exists, and
        /// copies the known keys into StateManager.
        /// </summary>
        private void RestoreFromPreviousVersion()
        {
            string dataOfPreviousVersion = string.Empty;
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (isoFile.FileExists("__ApplicationSettings"))
                {
                    using (var isoStream = new IsolatedStorageFileStream("__ApplicationSettings", FileMode.Open, FileAccess.Read, isoFile))
                    {
                        using (var isoReader = new StreamReader(isoStream))
                        {
                            dataOfPreviousVersion = isoReader.ReadToEnd();
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(dataOfPreviousVersion))
            {
                string value;
                bool isPlaySounds;
                // A key is applied only when it is found and its text parses. The isPlaySounds
                // variable is reused as the parse buffer for every boolean key.
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "IsPlaySounds", out value) && bool.TryParse(value, out isPlaySounds))
                {
                    StateManager.Shared.Set<bool>("IsPlaySounds", isPlaySounds);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "IsShake", out value) && bool.TryParse(value, out isPlaySounds))
                {
                    StateManager.Shared.Set<bool>("IsShake", isPlaySounds);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "IsMenuSpin", out value) && bool.TryParse(value, out isPlaySounds))
                {
                    StateManager.Shared.Set<bool>("IsMenuSpin", isPlaySounds);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "DelockFruit", out value) && bool.TryParse(value, out isPlaySounds))
                {
                    StateManager.Shared.Set<bool>("DelockFruit", isPlaySounds);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "DelockAnimal", out value) && bool.TryParse(value, out isPlaySounds))
                {
                    StateManager.Shared.Set<bool>("DelockAnimal", isPlaySounds);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "DelockPirate", out value) && bool.TryParse(value, out isPlaySounds))
                {
                    StateManager.Shared.Set<bool>("DelockPirate", isPlaySounds);
                }

                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "EnoughgoldFruit", out value) && bool.TryParse(value, out isPlaySounds))
                {
                    StateManager.Shared.Set<bool>("EnoughgoldFruit", isPlaySounds);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "EnoughgoldAnimal", out value) && bool.TryParse(value, out isPlaySounds))
                {
                    StateManager.Shared.Set<bool>("EnoughgoldAnimal", isPlaySounds);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "EnoughgoldPirate", out value) && bool.TryParse(value, out isPlaySounds))
                {
                    StateManager.Shared.Set<bool>("EnoughgoldPirate", isPlaySounds);
                }

                int iValue;
                // "Money" is stored as the long "Coin", and "Highscore" as the long "BestCoin".
                // "Level", "EXP", "LaunchCount" and "PlayedDay" keep their names.
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "Money", out value) && int.TryParse(value, out iValue))
                {
                    StateManager.Shared.Set<long>("Coin", (long)iValue);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "Level", out value) && int.TryParse(value, out iValue))
                {
                    StateManager.Shared.Set<int>("Level", iValue);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "Highscore", out value) && int.TryParse(value, out iValue))
                {
                    StateManager.Shared.Set<long>("BestCoin", (long)iValue);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "EXP", out value) && int.TryParse(value, out iValue))
                {
                    StateManager.Shared.Set<int>("EXP", iValue);
                }

                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "LaunchCount", out value) && int.TryParse(value, out iValue))
                {
                    StateManager.Shared.Set<int>("LaunchCount", iValue);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "PlayedDay", out value) && int.TryParse(value, out iValue))
                {
                    StateManager.Shared.Set<int>("PlayedDay", iValue);
                }


                DateTime dateTime;
                // Date keys are copied only when DateTime.TryParse accepts their text.
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "LastRecordTime", out value) && DateTime.TryParse(value, out dateTime))
                {
                    StateManager.Shared.Set<DateTime>("LastRecordTime", dateTime);
                }
                if (ParseDataFromPreviousVersion(dataOfPreviousVersion, "LastRewordTime", out value) && DateTime.TryParse(value, out dateTime))
                {
                    StateManager.Shared.Set<DateTime>("LastRewordTime", dateTime);
                }
            }
        }
        private bool ParseDataFromPreviousVersion(string dataOfPreviousVersion, string key, out string value)
        {
            value = string.Empty;
            // Looks for the exact "<Key>name</Key>" text, and returns false with an empty value
            // when it is absent.
            string keyString = string.Format("<Key>{0}</Key>", key);
            int index = dataOfPreviousVersion.IndexOf(keyString);
            if (index == -1)
            {
                return false;
            }
            else {
                // The value begins after the next ">" following the key, which closes the value's
                // opening tag, and ends at "</Value>". For "<Key>Level</Key><Value>7</Value>" the
                // value is "7".
                int begin = dataOfPreviousVersion.IndexOf(">", index + keyString.Length) + 1;
                value = dataOfPreviousVersion.Substring(begin, dataOfPreviousVersion.IndexOf("</Value>", begin) - begin);
                return true;
            }
        }

        private void pscreen_BackKeyPressed(object sender, CancelEventArgs e)
        {
        }

        //----------------------------

        public static byte[] Decrypt(string key, string input)
        {
            // The UTF-8 bytes of the key serve as both the AES key and the IV. The IV must be 16
            // bytes, so only a key that encodes to exactly 16 bytes works.
            byte[] bKey = Encoding.UTF8.GetBytes(key);
            using (AesManaged aesManaged = new AesManaged())
            {
                ICryptoTransform decryptor = aesManaged.CreateDecryptor(bKey, bKey);
                // The input is Base64-decoded and then decrypted in a single final block with the
                // AesManaged default mode and padding.
                byte[] bytes = Convert.FromBase64String(input);
                return decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
            }
        }

        //TapJoyPointsResult
        private void TapJoyPointsResult(GameServiceResult gsr)
        {
            // On error nothing is credited. Otherwise the earned amount in State is added to
            // GameService.moneyMount.
            if (gsr.Error != null)
            {
                return;
            }
            GameService.moneyMount += (int)gsr.State;
            if (!Guide.IsVisible)
            {
                Android.App.AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(Game.Activity).SetTitle("Earn Free Coins!").SetMessage("Congratulations! You earned " + gsr.State.ToString() + " free coins successfully!");
                dialogBuilder.SetPositiveButton("OK", OkClicked);
                dialogBuilder.Show();

                // When no Guide box is showing, a dialog reports the amount and the stored "Coin"
                // total is raised by the same amount.
                StateManager.Shared.Set<long>("Coin", StateManager.Shared.Get<long>("Coin") + (int)gsr.State);
            }
        }

        private void LoadResource()
        {
            // Each sound is registered under a short key used by callers, and some keys differ
            // from the file names, such as "bigaward" for BigAward and "guessLose" for
            // guessYouLose.
            AudioManager.Current.AddSoundEffect("button_click", Content.Load<SoundEffect>(@"Audios\button_click"));
            AudioManager.Current.AddSoundEffect("spin", Content.Load<SoundEffect>(@"Audios\spin"));
            AudioManager.Current.AddSoundEffect("freespin", Content.Load<SoundEffect>(@"Audios\freespin"));
            AudioManager.Current.AddSoundEffect("jackpot", Content.Load<SoundEffect>(@"Audios\jackpot"));
            AudioManager.Current.AddSoundEffect("note", Content.Load<SoundEffect>(@"Audios\note"));
            AudioManager.Current.AddSoundEffect("stop", Content.Load<SoundEffect>(@"Audios\stop"));
            AudioManager.Current.AddSoundEffect("winning", Content.Load<SoundEffect>(@"Audios\winning"));
            AudioManager.Current.AddSoundEffect("light1", Content.Load<SoundEffect>(@"Audios\light1"));
            AudioManager.Current.AddSoundEffect("gameBackground", Content.Load<SoundEffect>(@"Audios\gameBackground"));
            AudioManager.Current.AddSoundEffect("bigaward", Content.Load<SoundEffect>(@"Audios\BigAward"));
            AudioManager.Current.AddSoundEffect("splash", Content.Load<SoundEffect>(@"Audios\splash"));


            //猜大小比大小
            AudioManager.Current.AddSoundEffect("guessButton", Content.Load<SoundEffect>(@"Audios\guess\guessbutton"));
            AudioManager.Current.AddSoundEffect("guessDeal", Content.Load<SoundEffect>(@"Audios\guess\guessdeal"));
            AudioManager.Current.AddSoundEffect("guessDraw", Content.Load<SoundEffect>(@"Audios\guess\guessdraw"));
            AudioManager.Current.AddSoundEffect("guessLose", Content.Load<SoundEffect>(@"Audios\guess\guessYouLose"));
            AudioManager.Current.AddSoundEffect("guessWin", Content.Load<SoundEffect>(@"Audios\guess\guessYouWin"));


            // The banner's texture and font are loaded here, so Draw can use them.
            radio_texture = Content.Load<Texture2D>(@"Textures/radio");
            font = Content.Load<SpriteFont>(@"Fonts/Radio_font");
        }

        public void SetAd(string adPositionName)
        {
            // The ad position name is stored in lowercase.
            Config.adPositionName = adPositionName.ToLower();
        }
        //---------------Funciton-Start---------------
        //---Create-Game-Client-Web/SmartFox
        void CreateGameClient()
        {
            // Uses the same null checks as EnterGameClient, so the two methods never replace a
            // client that already exists.
            if (Config.webGameClient == null)
            {
                Config.webGameClient = new WebGameClient(this);
            }
            if (Config.gameClient == null)
            {
                Config.gameClient = new GameClient(this);
            }
        }
    }
}
