/*
 * Runs the signed-in player's profile screen: a header with avatar, name, level icons, follow
 * counts and like buttons, popup-opening buttons, and a carousel with one page per game holding
 * scrolling achievement rows. LoadContent builds the buttons and either applies the user record
 * cached on GameClient through OnUserInfo_GetServer or marks a fetch as pending.
 * OnUserInfo_GetServer filters the user's games, builds the pages and queues their ids;
 * ProcessUpdate requests achievements one game per second, and
 * OnAEGame_Achievements_List_GetServer lays out each reply's rows. HandleInput records touch
 * phases and positions that ProcessUpdate turns into scrolling and Draw renders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Android.App;


using RallaVia;
using RallaVia.GameClients;

using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA;
using AEMobile.Android.GameFramework.XNA.Graphics;


namespace BravaRa
{
    public class MyProfileScreen : GameScreen
    {
        public bool isFromHomeScreen;
        /// <summary>
        /// Counts achievement requests sent since the last reply;
        /// AEGame_Achievements_List_GetServer_Refresh raises it, while LoadContent, the periodic
        /// rescan and every applied reply set it back to 0.
        /// </summary>
        public int refreshTime;

        public SpriteFont Arial_16_Font;
        public SpriteFont Arial_18_Font;
        public SpriteFont Arial_20_Font;
        public SpriteFont Arial_20_Regular_Font;
        public SpriteFont Arial_22_Font;
        public SpriteFont Arial_24_Font;
        public SpriteFont Arial_26_Font;
        public SpriteFont Arial_31_Font;

        public Texture2D Blank;
        public Texture2D Loading;
        public Texture2D Title_bg;
        public Texture2D Message_Icon;
        public Texture2D Message_Icon_On;

        public Texture2D HeadPic_Default;
        public LogicTexture2D HeadPic;

        public Texture2D star_icon;
        public Texture2D moon_icon;
        public Texture2D sun_icon;
        public Texture2D icon_follow;
        public Texture2D icon_followed;

        public Texture2D btn_good;
        public Texture2D btn_nogood;
        public Texture2D btn_gift;
        public Texture2D btn_gift_on;
        public Texture2D btn_badge_gold;
        public Texture2D btn_badge_gold_guang;
        public Texture2D btn_badge_silver;
        public Texture2D btn_badge_copper;
        public Texture2D btn_edit;
        public Texture2D btn_edit_on;

        public Texture2D game_d;
        public Texture2D achievement_d;
        public Texture2D level_icon;
        public Texture2D chips_icon;
        public Texture2D copper_icon;
        public Texture2D silver_icon;
        public Texture2D gold_icon;

        public Texture2D point_s;
        public Texture2D point_l;
        public Texture2D Vip;
        public Texture2D Vip_On;
        public Texture2D Vip_Extend;
        public Texture2D Vip_Extend_On;

        List<MenuEntry> menuEntries;
        MenuEntry Message_MenuEntry;
        MenuEntry ProfileHeadPic_MenuEntry;
        MenuEntry ProfileEdit_MenuEntry;
        MenuEntry AEGameList_MenuEntry;
        MenuEntry PrivateGifts_MenuEntry;
        MenuEntry Good_MenuEntry;
        MenuEntry NoGood_MenuEntry;
        MenuEntry VIP_MenuEntry;

        /// <summary>
        /// IsPop is true while an overlay is open; HandleInput then sends presses to
        /// menuEntries_Pop instead of the main buttons and carousel, and Draw paints the overlay
        /// last. IsPop_Loading adds the spinner, and IsPop_Loading_Delay is a countdown in
        /// milliseconds after which Draw closes the overlay through IntialPop.
        /// </summary>
        public bool IsPop;
        public bool IsPop_Loading;
        public int IsPop_Loading_Delay;
        Texture2D bg_pop_loading;
        List<MenuEntry> menuEntries_Pop;
        /// <summary>
        /// Spinner animation state: the frame index cycles 0 to 7 and advances each time the
        /// accumulated delay passes 100 ms, so one full turn takes about 800 ms.
        /// </summary>
        int IsPop_Loading_loading_index;
        int IsPop_Loading_loading_delay;
        public bool IsScreenPopUp;

        /// <summary>
        /// Color_Bg fills the whole 480x800 background in Draw; the yellow and white content
        /// colours are used for text in the achievement rows and like counters.
        /// </summary>
        public Color Color_Bg = new Color(50, 112, 192);
        public Color Color_ContentBgNormal = new Color(10, 54, 110);
        public Color Color_ContentBgPressed = new Color(91, 158, 245);
        public Color Color_Content_Yellow = new Color(244, 229, 53);
        public Color Color_Content_White = new Color(255, 255, 255);

        /// <summary>
        /// Bookkeeping for the user-record fetch: the flag marks a fetch as pending and is what
        /// lets OnUserInfo_GetServer proceed, the delay counts milliseconds in ProcessUpdate until
        /// the pending state is dropped after 6000, and Cuccesful is set once a record has been
        /// applied.
        /// </summary>
        public bool UserInfo_GetServer_Flag;
        public int UserInfo_GetServer_Delay;
        public bool UserInfo_GetServer_Cuccesful;

        /// <summary>
        /// AEUserID is parsed from the game service user id when no cached record exists.
        /// UserInfo_Me is the record the screen draws and changes; it stays null until one is
        /// applied, and most drawing and input paths check for that.
        /// </summary>
        public long AEUserID;
        public UserInfo UserInfo_Me;

        public bool UserInfo_Change_DisplayName;
        /// <summary>
        /// Holds the name shown in and returned from the on-screen keyboard; it starts as the
        /// cached record's display name, or empty when there is none.
        /// </summary>
        public string DisplayName_Input;

        /// <summary>
        /// Index of the carousel page in view. AEGame_Data_Select and AEGame_Slide_Select are kept
        /// equal to the entries at this index in AEGame_Data_List and AEGame_Slide_List, which are
        /// parallel lists built one page per game.
        /// </summary>
        public int AEGame_SelectIndex;
        public int AEGame_Count;
        /// <summary>
        /// Page-indicator layout: the dot row starts at this position and dots are
        /// AEGame_Select_Width pixels apart, with the start X chosen so the row is centred on X
        /// 240.
        /// </summary>
        public Vector2 AEGame_Select_Point_IntialPosition;
        public float AEGame_Select_Width;
        public AEGame_Data AEGame_Data_Select;
        public bool AEGame_Data_List_Intial;
        public List<AEGame_Data> AEGame_Data_List;
        /// <summary>
        /// True from a press in the carousel band until the drag direction is decided; while set,
        /// ProcessUpdate sums the finger's movement into AEGame_SlideX and AEGame_SlideY, and
        /// HandleInput decides the direction once either sum passes 10 pixels.
        /// </summary>
        public bool AEGame_Slide_Flag;
        private float badgeChangeTime = 0.2f;
        public float AEGame_SlideX;
        public float AEGame_SlideY;
        public AEGame_Slide AEGame_Slide_Select;
        public List<AEGame_Slide> AEGame_Slide_List;
        /// <summary>
        /// Top-left of the first page and the 463-pixel width used in page hit tests and as the
        /// base of the swipe threshold; the pages themselves are laid out 480 wide.
        /// </summary>
        public Vector2 AEGame_Slide_IntialPosition;
        public int AEGame_Slide_IntialWidth;
        public bool AEGame_Slide_Position_X_Shift_Enable;
        /// <summary>
        /// How far the carousel is scrolled left in pixels, kept within
        /// 0..AEGame_Slide_Position_X_Shift_Max; a page whose IntialPosition.X is x is drawn at x
        /// minus this shift. The enable flag above is true only during a horizontal drag.
        /// </summary>
        public float AEGame_Slide_Position_X_Shift;
        public float AEGame_Slide_Position_X_Shift_Max;
        /// <summary>
        /// Carousel gesture phases: pressed at touch-down, moved while a horizontal drag is active,
        /// released at lift-off, which lets ProcessUpdate start snapping to the selected page.
        /// </summary>
        public bool IsPressed_AEGame_Slide;
        public bool IsMoved_AEGame_Slide;
        public bool IsReleased_AEGame_Slide;
        /// <summary>
        /// Queue of game ids whose achievements are still wanted. The head is requested about once
        /// a second, and an id leaves the queue only when its reply is applied.
        /// </summary>
        public List<int> AEGame_Achievements_List_Refresh_AEGameID_List;
        public int AEGame_Achievements_List_Refresh_Delay;
        public bool AEGame_Achievements_List_Refresh_Complete;
        /// <summary>
        /// Countdown before AEGame_Achievements_List_GetServer_List_Refresh rescans for games
        /// without achievements; while it is positive that method only decrements it.
        /// </summary>
        public int AEGame_Achievements_List_Refresh_Complete_Refresh_Delay;

        /// <summary>
        /// Touch positions in layout coordinates. LocationPosition is the latest one, and Update
        /// copies it into PreLocationPosition at the end of each frame, so their difference in
        /// ProcessUpdate is the movement since the previous frame.
        /// </summary>
        public Vector2 PreLocationPosition;
        public Vector2 LocationPosition;

        public List<MessageItem> MessageItem_List_Local;
        /// <summary>
        /// Id of the first locally stored message, or 0 when the stored list is missing, empty or
        /// starts with null; it is passed to Message_NewCount in LoadContent.
        /// </summary>
        public long MessageItem_List_Local_Item0_Id;
        public Texture2D Message_Count_bg;

        /// <summary>
        /// A non-empty title makes the next Update show an Android alert with this title and
        /// content and then clear both, so other code can queue a message just by setting these
        /// fields.
        /// </summary>
        public string ShowMessage_Title;
        public string ShowMessage_Content;

        /// <summary>
        /// The game page under the finger at touch-down; a release still inside it counts as a tap.
        /// It is cleared on release.
        /// </summary>
        public AEGame_Slide AEGame_Slide_Pressed;
        public AEGame_Slide AEGame_Slide_Selected;

        /// <summary>
        /// The achievement row under the finger at touch-down; it is cleared on release, or earlier
        /// once a vertical drag passes 20 pixels, so a scroll is not taken as a tap.
        /// </summary>
        public Slide AEGame_Achievements_Pressed;
        public Slide AEGame_Achievements_Slide_Selected;
        /// <summary>
        /// Only names the screen and fixes it to portrait; all content and state are set up in
        /// LoadContent.
        /// </summary>
        public MyProfileScreen()
            : base()
        {
            Name = "MyProfileScreen";
            Orientation = DisplayOrientation.Portrait;
        }
        /// <summary>
        /// Loads fonts and textures, builds the header buttons, resets all carousel, fetch and
        /// message state, and decides where the user record comes from. Order matters:
        /// menuEntries_Pop must exist before IntialPop clears it, and the carousel and queue fields
        /// are reset before OnUserInfo_GetServer runs in the cached-record branch, because that
        /// call fills them and a later reset would wipe its work.
        /// </summary>
        protected override void LoadContent()
        {
            Config.isSociaScreen = true;
            refreshTime = 0;
            base.LoadContent();
            AccelerometerEnabled = false;

            // Each asset is loaded synchronously under a key name. Texture sizes are read right
            // after loading to centre button origins, so the textures must be loaded before the
            // entries are built.
            Arial_16_Font = LoadSync<SpriteFont>("Arial_16_Font", "Fonts\\Social\\Arial_16");
            Arial_18_Font = LoadSync<SpriteFont>("Arial_18_Font", "Fonts\\Social\\Arial_18");
            Arial_20_Font = LoadSync<SpriteFont>("Arial_20_Font", "Fonts\\Social\\Arial_20");
            Arial_20_Regular_Font = LoadSync<SpriteFont>("Arial_20_Regular_Font", "Fonts\\Social\\Arial_20_Regular");
            Arial_22_Font = LoadSync<SpriteFont>("Arial_22_Font", "Fonts\\Social\\Arial_22");
            Arial_24_Font = LoadSync<SpriteFont>("Arial_24_Font", "Fonts\\Social\\Arial_24");
            Arial_26_Font = LoadSync<SpriteFont>("Arial_28_Font", "Fonts\\Social\\Arial_26");
            Arial_31_Font = LoadSync<SpriteFont>("Arial_31_Font", "Fonts\\Social\\Arial_31");

            Blank = LoadSync<Texture2D>("Blank", "Textures\\Social\\Common\\blank");
            Title_bg = LoadSync<Texture2D>("Title_bg", "Textures\\Social\\Social\\Common\\title_bg");
            Message_Icon = LoadSync<Texture2D>("Message_Icon", "Textures\\Social\\Social\\Common\\message_icon");
            Message_Icon_On = LoadSync<Texture2D>("Message_Icon_On", "Textures\\Social\\Social\\Common\\message_icon_on");

            HeadPic_Default = LoadSync<Texture2D>("HeadPic_Default", "Textures\\Social\\Social\\Common\\icon_default");

            btn_edit = LoadSync<Texture2D>("btn_edit", "Textures\\Social\\Social\\Profile\\btn_edit");
            btn_edit_on = LoadSync<Texture2D>("btn_edit_on", "Textures\\Social\\Social\\Profile\\btn_edit_on");

            btn_gift = LoadSync<Texture2D>("btn_gift", "Textures\\Social\\Social\\Profile\\btn_gift");
            btn_gift_on = LoadSync<Texture2D>("btn_gift_on", "Textures\\Social\\Social\\Profile\\btn_gift_on");
            btn_badge_gold = LoadSync<Texture2D>("btn_badge_gold", "Textures\\Social\\Social\\Profile\\btn_badge_gold");
            btn_badge_gold_guang = LoadSync<Texture2D>("btn_badge_gold_guang", "Textures\\Social\\Social\\Profile\\btn_badge_gold_guang");
            btn_badge_silver = LoadSync<Texture2D>("btn_badge_silver", "Textures\\Social\\Social\\Profile\\btn_badge_silver");
            btn_badge_copper = LoadSync<Texture2D>("btn_badge_copper", "Textures\\Social\\Social\\Profile\\btn_badge_copper");

            btn_good = LoadSync<Texture2D>("btn_good", "Textures\\Social\\Social\\Profile\\btn_good");
            btn_nogood = LoadSync<Texture2D>("btn_nogood", "Textures\\Social\\Social\\Profile\\btn_nogood");

            game_d = LoadSync<Texture2D>("game_d", "Textures\\Social\\Social\\Profile\\game_d");
            achievement_d = LoadSync<Texture2D>("achievement_d", "Textures\\Social\\Social\\Profile\\achievement_d");

            level_icon = LoadSync<Texture2D>("level_icon", "Textures\\Social\\Social\\Profile\\level_icon");
            chips_icon = LoadSync<Texture2D>("chips_icon", "Textures\\Social\\Social\\Profile\\chips_icon");
            star_icon = LoadSync<Texture2D>("star_icon", "Textures\\Social\\Social\\Profile\\star_icon");
            moon_icon = LoadSync<Texture2D>("moon_icon", "Textures\\Social\\Social\\Profile\\moon_icon");
            sun_icon = LoadSync<Texture2D>("sun_icon", "Textures\\Social\\Social\\Profile\\sun_icon");
            icon_follow = LoadSync<Texture2D>("icon_follow", "Textures\\Social\\Social\\Profile\\btn_follow0");
            icon_followed = LoadSync<Texture2D>("icon_followed", "Textures\\Social\\Social\\Profile\\btn_followed");
            copper_icon = LoadSync<Texture2D>("copper_icon", "Textures\\Social\\Social\\Profile\\copper_icon");
            silver_icon = LoadSync<Texture2D>("silver_icon", "Textures\\Social\\Social\\Profile\\silver_icon");
            gold_icon = LoadSync<Texture2D>("gold_icon", "Textures\\Social\\Social\\Profile\\gold_icon");

            point_s = LoadSync<Texture2D>("point_s", "Textures\\Social\\Social\\Profile\\point_s");
            point_l = LoadSync<Texture2D>("point_l", "Textures\\Social\\Social\\Profile\\point_l");
            Vip = LoadSync<Texture2D>("Profile", "Textures\\Social\\Social\\Profile\\btn_vip");
            Vip_On = LoadSync<Texture2D>("Profile_On", "Textures\\Social\\Social\\Profile\\btn_vip_on");
            Vip_Extend = LoadSync<Texture2D>("Vip_Extend", "Textures\\Social\\Social\\Profile\\btn_vip_extend");
            Vip_Extend_On = LoadSync<Texture2D>("Vip_Extend_On", "Textures\\Social\\Social\\Profile\\btn_vip_extend_on");

            // The hardware back key leaves this screen for HomeScreen through OnCancel.
            BackKeyPressed += OnCancel;

            menuEntries = new List<MenuEntry>();
            // Each button has a normal and an alternate texture with AlternateTime 60. An
            // Origin_Position of half the texture size makes Position the button's centre, so
            // (428, 34) is the centre of the message icon.
            Message_MenuEntry = new MenuEntry(Message_Icon);
            Message_MenuEntry.Name = "Message_MenuEntry";
            Message_MenuEntry.Texture_Item = Message_Icon;

            Message_MenuEntry.Texture_AlternateItem = Message_Icon_On;
            Message_MenuEntry.AlternateTime = 60;
            Message_MenuEntry.Position = new Vector2(428, 34);
            Message_MenuEntry.Origin_Position = new Vector2(Message_Icon.Width, Message_Icon.Height) / 2;
            Message_MenuEntry.Scale = 1;
            Message_MenuEntry.Selected += Message_MenuEntry_Selected;
            AddMenuEntry(Message_MenuEntry);

            // The avatar button has a fixed 100x100 size and explicit hit bounds centred on its
            // position: with Position (81, 143) the rectangle is (31, 93, 100, 100), whatever
            // texture is shown.
            ProfileHeadPic_MenuEntry = new MenuEntry(HeadPic_Default);
            ProfileHeadPic_MenuEntry.Texture_Item = HeadPic_Default;
            ProfileHeadPic_MenuEntry.Texture_AlternateItem = HeadPic_Default;
            ProfileHeadPic_MenuEntry.AlternateTime = 60;
            ProfileHeadPic_MenuEntry.Position = new Vector2(81, 143);
            ProfileHeadPic_MenuEntry.Origin_Position = new Vector2(100, 100) / 2;
            ProfileHeadPic_MenuEntry.Scale = 1;
            ProfileHeadPic_MenuEntry.AlternateScale = 0.8f;
            ProfileHeadPic_MenuEntry.WH_SetByUser = true;
            ProfileHeadPic_MenuEntry.WH_Width = 100;
            ProfileHeadPic_MenuEntry.WH_Height = 100;
            ProfileHeadPic_MenuEntry.HitBounds_SetByUser_Flag = true;
            ProfileHeadPic_MenuEntry.HitBounds_SetByUser = new Rectangle((Convert.ToInt32(ProfileHeadPic_MenuEntry.Position.X) - 50), Convert.ToInt32(ProfileHeadPic_MenuEntry.Position.Y - 50), 100, 100);
            ProfileHeadPic_MenuEntry.Selected += ProfileHeadPic_MenuEntry_Selected;
            AddMenuEntry(ProfileHeadPic_MenuEntry);
            // HeadPic is a 100x100 image bound to the avatar button, set up from the cached user's
            // id and picture value. Any exception here, such as from a null cached record, is
            // swallowed and setup continues, so HeadPic may be null or partly set up; Draw checks
            // it for null before refreshing it.
            try
            {
                HeadPic = new LogicTexture2D(100, 100, HeadPic_Default, Context as AEGame);
                HeadPic.ID = GameClient.IntialUserInfo.UserID.ToString();
                HeadPic.IsOnline = false;
                HeadPic.LocalType = "HeadPic";
                HeadPic.LogicUrl = "";
                HeadPic.Width = 100;
                HeadPic.Height = 100;
                HeadPic.Web_MenuEntry = ProfileHeadPic_MenuEntry;
                HeadPic.LogicTexture2D_HeadPic_Refresh(GameClient.IntialUserInfo.UserHeadPic.ToString());
            }
            catch (Exception ex)
            {
            }

            ProfileEdit_MenuEntry = new MenuEntry(btn_edit);
            ProfileEdit_MenuEntry.Name = "ProfileEdit_MenuEntry";
            ProfileEdit_MenuEntry.Texture_Item = btn_edit;
            ProfileEdit_MenuEntry.Texture_AlternateItem = btn_edit_on;
            ProfileEdit_MenuEntry.AlternateTime = 60;
            ProfileEdit_MenuEntry.Position = new Vector2(428, 113);
            ProfileEdit_MenuEntry.Origin_Position = new Vector2(btn_edit.Width, btn_edit.Height) / 2;
            ProfileEdit_MenuEntry.Scale = 1;
            ProfileEdit_MenuEntry.AlternateScale = 0.8f;
            ProfileEdit_MenuEntry.Selected += ProfileEdit_MenuEntry_Selected;
            AddMenuEntry(ProfileEdit_MenuEntry);

            AEGameList_MenuEntry = new MenuEntry(btn_badge_gold);
            AEGameList_MenuEntry.Name = "AEGameList_MenuEntry";
            AEGameList_MenuEntry.Texture_Item = btn_badge_gold;
            AEGameList_MenuEntry.Texture_AlternateItem = btn_badge_gold;
            AEGameList_MenuEntry.AlternateTime = 60;
            AEGameList_MenuEntry.Position = new Vector2(428, 174);
            AEGameList_MenuEntry.Origin_Position = new Vector2(btn_badge_gold.Width, btn_badge_gold.Height) / 2;
            AEGameList_MenuEntry.Scale = 1;
            AEGameList_MenuEntry.Selected += AEGameList_MenuEntry_Selected;
            AddMenuEntry(AEGameList_MenuEntry);

            PrivateGifts_MenuEntry = new MenuEntry(btn_gift);
            PrivateGifts_MenuEntry.Name = "PrivateGifts_MenuEntry";
            PrivateGifts_MenuEntry.Texture_Item = btn_gift;
            PrivateGifts_MenuEntry.Texture_AlternateItem = btn_gift_on;
            PrivateGifts_MenuEntry.AlternateTime = 60;
            PrivateGifts_MenuEntry.Position = new Vector2(350, 174);
            PrivateGifts_MenuEntry.Origin_Position = new Vector2(btn_gift.Width, btn_gift.Height) / 2;
            PrivateGifts_MenuEntry.Scale = 1;
            PrivateGifts_MenuEntry.Selected += PrivateGifts_MenuEntry_Selected;
            AddMenuEntry(PrivateGifts_MenuEntry);
            

            Good_MenuEntry = new MenuEntry(btn_edit);
            // Both like buttons get Type "Like". HandleInput's touch-down loop passes over entries
            // of this type, so a press on them does not set isPressed, which the release loop
            // requires before it selects an entry.
            Good_MenuEntry.Type = "Like";
            Good_MenuEntry.Name = "Good_MenuEntry";
            Good_MenuEntry.Texture_Item = btn_good;
            Good_MenuEntry.Texture_AlternateItem = btn_good;
            Good_MenuEntry.AlternateTime = 60;
            Good_MenuEntry.Position = new Vector2(175, 175);
            Good_MenuEntry.Origin_Position = new Vector2(btn_good.Width, btn_good.Height) / 2;
            Good_MenuEntry.Scale = 1;
            Good_MenuEntry.AlternateScale = 0.8f;
            Good_MenuEntry.Selected += Good_MenuEntry_Selected;
            AddMenuEntry(Good_MenuEntry);
                        
            NoGood_MenuEntry = new MenuEntry(btn_nogood);
            NoGood_MenuEntry.Type = "Like";
            NoGood_MenuEntry.Name = "NoGood_MenuEntry";
            NoGood_MenuEntry.Texture_Item = btn_nogood;
            NoGood_MenuEntry.Texture_AlternateItem = btn_nogood;
            NoGood_MenuEntry.AlternateTime = 60;
            NoGood_MenuEntry.Position = new Vector2(260, 175);
            NoGood_MenuEntry.Origin_Position = new Vector2(btn_nogood.Width, btn_nogood.Height) / 2;
            NoGood_MenuEntry.Scale = 1;
            NoGood_MenuEntry.AlternateScale = 0.8f;
            NoGood_MenuEntry.Selected += NoGood_MenuEntry_Selected;
            AddMenuEntry(NoGood_MenuEntry);

            // Users without a cached record, or who are not VIP, get the become-VIP button; VIP
            // users get the extend button. Both variants share the same position and handler.
            if (GameClient.IntialUserInfo == null || GameClient.IntialUserInfo.IsVip == false)
            {
                VIP_MenuEntry = new MenuEntry(Vip);
                VIP_MenuEntry.Name = "VIP_MenuEntry";
                VIP_MenuEntry.Texture_Item = Vip;
                VIP_MenuEntry.Texture_AlternateItem = Vip_On;
                VIP_MenuEntry.AlternateTime = 60;
                VIP_MenuEntry.Position = new Vector2(240, 732);
                VIP_MenuEntry.Origin_Position = new Vector2(Vip.Width, Vip.Height) / 2;
                VIP_MenuEntry.Scale = 1;
                VIP_MenuEntry.Selected += VIP_MenuEntry_Selected;
                AddMenuEntry(VIP_MenuEntry);
            }
            else
            {
                VIP_MenuEntry = new MenuEntry(Vip_Extend);
                VIP_MenuEntry.Name = "VIP_MenuEntry";
                VIP_MenuEntry.Texture_Item = Vip_Extend;
                VIP_MenuEntry.Texture_AlternateItem = Vip_Extend_On;
                VIP_MenuEntry.AlternateTime = 60;
                VIP_MenuEntry.Position = new Vector2(240, 732);
                VIP_MenuEntry.Origin_Position = new Vector2(Vip_Extend.Width, Vip_Extend.Height) / 2;
                VIP_MenuEntry.Scale = 1;
                VIP_MenuEntry.Selected += VIP_MenuEntry_Selected;
                AddMenuEntry(VIP_MenuEntry);
            }

            bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");
            menuEntries_Pop = new List<MenuEntry>();
            IntialPop();

            // Registering this instance on GameClient lets server callbacks reach the screen;
            // UnloadContent clears the reference again.
            GameClient.myProfileScreen = this;
            UserInfo_GetServer_Flag = false;
            UserInfo_GetServer_Delay = 0;
            UserInfo_GetServer_Cuccesful = false;
            AEUserID = 0;
            UserInfo_Me = null;


            UserInfo_Change_DisplayName = false;
            DisplayName_Input = "";
            if (GameClient.IntialUserInfo != null)
            {
                DisplayName_Input = GameClient.IntialUserInfo.DisplayName;
            }

            AEGame_SelectIndex = 0;
            AEGame_Count = 0;
            // Defaults for a single page; AEGame_Slide_List_Intial recomputes the dot row once the
            // real number of games is known.
            AEGame_Select_Point_IntialPosition = new Vector2(240, 680);
            AEGame_Select_Width = 19;
            AEGame_Data_Select = null;

            AEGame_Data_List_Intial = false;
            AEGame_Data_List = null;
            AEGame_Slide_Flag = false;
            AEGame_SlideX = 0;
            AEGame_SlideY = 0;
            AEGame_Slide_Select = null;
            AEGame_Slide_List = null;
            AEGame_Slide_IntialPosition = new Vector2(0, 208);
            // 480 minus 17 gives 463, the width used for page hit tests and as the base of the 16%
            // swipe threshold in HandleInput.
            AEGame_Slide_IntialWidth = 480-17;
            AEGame_Slide_Position_X_Shift_Enable = false;
            AEGame_Slide_Position_X_Shift = 0;
            AEGame_Slide_Position_X_Shift_Max = 0;
            IsPressed_AEGame_Slide = false;
            IsMoved_AEGame_Slide = false;
            IsReleased_AEGame_Slide = false;
            AEGame_Achievements_List_Refresh_AEGameID_List = new List<int>();
            AEGame_Achievements_List_Refresh_Delay = 0;
            AEGame_Achievements_List_Refresh_Complete = false;
            AEGame_Achievements_List_Refresh_Complete_Refresh_Delay = 0;

            // Without a cached record, the game service user id is parsed into AEUserID; a failed
            // parse leaves 0 and nothing is marked. A positive id only marks the fetch as pending,
            // with no request sent here, so it times out in ProcessUpdate unless a record is
            // applied first. With a cached record, the flag is set before OnUserInfo_GetServer is
            // called because that method returns early without it.
            if (GameClient.IntialUserInfo == null) //No Server User Info
            {
                try
                {
                    AEUserID = Convert.ToInt64(GameService.user.Id);
                }
                catch (Exception ex)
                {
                }
                if (AEUserID > 0)
                    UserInfo_GetServer_Flag = true;
            }
            else
            {
                UserInfo_GetServer_Flag = true;
                UserInfo_Me = GameClient.IntialUserInfo;
                OnUserInfo_GetServer();
            }

            PreLocationPosition = new Vector2(0, 0);
            LocationPosition = new Vector2(0, 0);

            // Locally stored messages are kept per user under a key ending in the game service
            // user id; the id of the first item is what gets passed to Message_NewCount.
            MessageItem_List_Local = StateManager.Shared.Get<List<MessageItem>>("MessageItem_List_Local_" + GameService.user.Id);
            if (MessageItem_List_Local == null)
            {
                MessageItem_List_Local = new List<MessageItem>();
                MessageItem_List_Local_Item0_Id = 0;
            }
            else if (MessageItem_List_Local.Count > 0 && MessageItem_List_Local[0] != null)
                MessageItem_List_Local_Item0_Id = MessageItem_List_Local[0].Id;
            else
                MessageItem_List_Local_Item0_Id = 0;
            Message_Count_bg = LoadSync<Texture2D>("Message_Count_bg", "Textures\\Social\\Social\\Common\\number_long_bg");
            // Passes the first message id to Message_NewCount; Draw shows a count badge whenever
            // Config.Message_Count is positive.
            Config.gameClient.Message_NewCount(MessageItem_List_Local_Item0_Id, -1);

            ShowMessage_Title = "";
            ShowMessage_Content = "";

            Config.isSociaScreen = true;
            // TransformMatrix is what HandleInput inverts to map touches into layout coordinates,
            // and what the clipped and overlay batches in Draw use.
            TransformMatrix = Config.MatrixDisplay;
        }      

        /// <summary>
        /// The GameClient reference is cleared first so later callbacks no longer reach this
        /// screen. When the screen was shown as a popup, the ad at the configured reference
        /// position is set again through the game context.
        /// </summary>
        public override void UnloadContent()
        {
            GameClient.myProfileScreen = null;
            base.UnloadContent();
            if (IsScreenPopUp == true)
                (Context as MelralixSlotsOnline).SetAd(Config.referenceAdPositionName);
        }
        public void MenuEntry_Sound()
        {
            AudioManager.Current.PlaySoundEffect("button_click");
        }
        #region MenuEntry
        /// <summary>
        /// Adds an entry only once; a repeated call is ignored, so an entry cannot be updated,
        /// drawn or hit-tested twice.
        /// </summary>
        public void AddMenuEntry(MenuEntry item) {
            if (!menuEntries.Contains(item))
                menuEntries.Add(item);
        }
        /// <summary>
        /// Resets the entry with IntialMenuEntry before removing it, so it does not keep a pressed
        /// or selected state if it is added again later.
        /// </summary>
        public void RemoveMenuEntry(MenuEntry item) {
            if (menuEntries.Contains(item))
            {
                item.IntialMenuEntry();
                menuEntries.Remove(item);
            }
        }
        /// <summary>
        /// Marks the entry at that index as selected; HandleInput calls this on a release over an
        /// entry that was pressed at touch-down and is not already selected.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex) {
            menuEntries[entryIndex].isSelected = true;
        }
        protected virtual void OnReleaseEntry(int entryIndex) {
            menuEntries[entryIndex].isSelected = false;
        }
        /// <summary>
        /// Same duplicate-ignoring add and resetting remove as the main list, applied to the
        /// overlay's entries.
        /// </summary>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            if (!menuEntries_Pop.Contains(item))
                menuEntries_Pop.Add(item);
        }
        public void RemoveMenuEntry_Pop(MenuEntry item)
        {
            if (menuEntries_Pop.Contains(item))
            {
                item.IntialMenuEntry();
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
        /// <summary>
        /// Closes any overlay by clearing the pop and loading flags and the countdown and emptying
        /// the overlay's entries. It runs when a user record is applied, when a pending fetch times
        /// out and when the loading countdown in Draw ends.
        /// </summary>
        public void IntialPop()
        {
            IsPop = false;
            IsPop_Loading = false;
            IsPop_Loading_Delay = 0;
            menuEntries_Pop.Clear();
        }    
        #endregion

        #region UserInfo
        /// <summary>
        /// Starts a fresh user-record fetch for AEUserID: shows the loading overlay, marks the
        /// fetch pending with a zeroed timeout, then sends the request with language "en". The
        /// pending flag has to be set before a reply can be applied.
        /// </summary>
        public void UserInfo_GetServer()
        {
            LoadingPop();
            UserInfo_GetServer_Flag = true;
            UserInfo_GetServer_Delay = 0;
            UserInfo_GetServer_Cuccesful = false;
            Config.gameClient.UserInfo_Get(AEUserID, "en");
        }
        /// <summary>
        /// Applies the record already placed in UserInfo_Me. It closes any overlay first and
        /// proceeds only if a fetch is pending, so a record arriving after the 6000 ms timeout is
        /// ignored. Precondition: UserInfo_Me and its game list are non-null.
        /// </summary>
        public void OnUserInfo_GetServer()
        {
            IntialPop();

            if (UserInfo_GetServer_Flag == false)
                return;
            UserInfo_GetServer_Flag = false;
            UserInfo_GetServer_Delay = 0;
            UserInfo_GetServer_Cuccesful = true;

            // Builds a distinct set of app ids from WebGameClient.AEApp_List, then removes every
            // one of the user's games whose id is not in it, walking backwards so removals do not
            // skip items. With a null AEApp_List the set is empty and all games are removed. The
            // list is changed in place, so when UserInfo_Me is GameClient.IntialUserInfo that
            // shared record loses those games as well.
            List<int> AEApp_List_Id = new List<int>();
            if (WebGameClient.AEApp_List != null)
            {
                for (int Index = 0; Index < WebGameClient.AEApp_List.Count; Index++)
                {
                    if (AEApp_List_Id.Contains(WebGameClient.AEApp_List[Index].id) == false)
                        AEApp_List_Id.Add(WebGameClient.AEApp_List[Index].id);
                }
            }
            for (int Index = UserInfo_Me.AEGame_Data_List.Count - 1; Index >= 0; Index--)
            {
                if (AEApp_List_Id.Contains(UserInfo_Me.AEGame_Data_List [Index].AEGame_Id) == false)
                    UserInfo_Me.AEGame_Data_List.Remove(UserInfo_Me.AEGame_Data_List[Index]);
            }
            

            // The pages are built from the filtered games, then the selection is taken at
            // AEGame_SelectIndex if it is still in range; with an empty list the previous
            // selection stays, which after LoadContent is null.
            AEGame_Data_List = UserInfo_Me.AEGame_Data_List;
            AEGame_Slide_List_Intial();
            if (AEGame_SelectIndex >= 0 && AEGame_SelectIndex <= AEGame_Data_List.Count - 1)
            {
                AEGame_Data_Select = AEGame_Data_List[AEGame_SelectIndex];
                AEGame_Slide_Select = AEGame_Slide_List[AEGame_SelectIndex];
            }

            // Sends the like-state and high-score requests for this user's id.
            Config.gameClient.User_LikeState(UserInfo_Me.UserID);
            Config.gameClient.HighScore_User(UserInfo_Me.UserID, "");

            // Queues each distinct game id once for achievement fetching and resets the request
            // delay and the completion flag, so ProcessUpdate starts requesting on the next frame.
            AEGame_Achievements_List_Refresh_AEGameID_List = new List<int>();
            if (AEGame_Data_List != null)
            {
                for (int Index = 0; Index < AEGame_Data_List.Count; Index++)
                {
                    if (AEGame_Achievements_List_Refresh_AEGameID_List.Contains(AEGame_Data_List[Index].AEGame_Id) == false)
                        AEGame_Achievements_List_Refresh_AEGameID_List.Add(AEGame_Data_List[Index].AEGame_Id);
                }
            }
            AEGame_Achievements_List_Refresh_Delay = 0;
            AEGame_Achievements_List_Refresh_Complete = false;


        }
        
        /// <summary>
        /// Rebuilds the pages: one AEGame_Slide per game, 480 wide and 463 high, laid out left to
        /// right from (0, 208), each with a 76x76 online icon keyed "&lt;game id&gt;_icon" and an
        /// empty row list. AEGame_Count is at least 1, so a dot is drawn even without games.
        /// Example with 3 games: the dots start at X (480 - 19 * 2) / 2 = 221 and sit at 221, 240
        /// and 259.
        /// </summary>
        public void AEGame_Slide_List_Intial()
        {
            if (AEGame_Data_List == null && AEGame_Data_List.Count <= 0)
                return;
            AEGame_Count = AEGame_Data_List.Count;
            if (AEGame_Count < 1)
                AEGame_Count = 1;

            AEGame_Select_Width = 19;
            AEGame_Select_Point_IntialPosition = new Vector2((480 - AEGame_Select_Width * (AEGame_Count - 1)) / 2, 680);
            
            AEGame_Slide_List = new List<AEGame_Slide>();
            for (int Index = 0; Index < AEGame_Data_List.Count; Index++)
            {
                AEGame_Data AEGame_Data_item = AEGame_Data_List[Index];
                AEGame_Slide AEGame_Slide_item = new AEGame_Slide();
                AEGame_Slide_List.Add(AEGame_Slide_item);
                AEGame_Slide_item.Index = Index;
                AEGame_Slide_item.Name = AEGame_Data_item.AEGame_Name;
                if (Index == 0)
                    AEGame_Slide_item.IntialPosition = new Vector2(0, 208);
                else
                    AEGame_Slide_item.IntialPosition = AEGame_Slide_List[Index - 1].IntialPosition + new Vector2(480, 0);
                AEGame_Slide_item.SlideWidth = 480;
                AEGame_Slide_item.SlideHeight = 463;
                AEGame_Slide_item.Pic_Url = AEGame_Data_item.AEGame_Icon;
                AEGame_Slide_item.WebTexture2D_Pic_IntialPosition = new Vector2(16, 14);
                AEGame_Slide_item.WebTexture2D_Pic = new LogicTexture2D(76, 76, null, Context as AEGame);
                AEGame_Slide_item.WebTexture2D_Pic.ID = AEGame_Data_item.AEGame_Id.ToString() + "_icon";
                AEGame_Slide_item.WebTexture2D_Pic.IsOnline = true;
                AEGame_Slide_item.WebTexture2D_Pic.OnlineType = "AEGame";
                AEGame_Slide_item.WebTexture2D_Pic.LogicUrl = AEGame_Slide_item.Pic_Url;
                AEGame_Slide_item.WebTexture2D_Pic.Width = 76;
                AEGame_Slide_item.WebTexture2D_Pic.Height = 76;
                AEGame_Slide_item.WebTexture2D_Pic.LogicTexture2D_Intial();
                AEGame_Slide_item.IsSelected = false;

                // Each page starts with no rows, a row origin of (23, 0) inside the page, rows 434
                // wide (480 - 2 * 23) and 46 high, and zeroed vertical scroll and gesture state;
                // rows are filled in when that game's achievements arrive.
                AEGame_Slide_item.AEGame_Achievements_Slide_List = new List<Slide>();
                AEGame_Slide_item.AEGame_Achievements_Slide_IntialPosition = new Vector2(23, 0);
                AEGame_Slide_item.AEGame_Achievements_Slide_IntialWidth = 480 - 23 * 2;
                AEGame_Slide_item.AEGame_Achievements_Slide_IntialHeight = 46;
                AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Enable = false;
                AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift = 0;
                AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Max = 0;
                AEGame_Slide_item.IsPressed_AEGame_Achievements = false;
                AEGame_Slide_item.IsMoved_AEGame_Achievements = false;
                AEGame_Slide_item.IsMoved_Flag_AEGame_Achievements = false;
                AEGame_Slide_item.IsMoved_Flag_Shift_AEGame_Achievements = 0;
                AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = 0;
                AEGame_Slide_item.IsReleased_AEGame_Achievements = false;
            }

            // Recomputes page positions from AEGame_Slide_IntialPosition and then the scroll
            // limit; this replaces the positions set in the loop with the same left-to-right chain
            // based on each page's own width.
            AEGame_Slide_IntialPosition_Refresh();            
            AEGame_Slide_Position_X_Shift_Max_Refresh();
        }
        /// <summary>
        /// Clears the carousel gesture phases; HandleInput calls it at the start of every press in
        /// the carousel band.
        /// </summary>
        public void AEGame_Slide_List_Animation_Imtial()
        {
            IsPressed_AEGame_Slide = false;
            IsMoved_AEGame_Slide = false;
            IsReleased_AEGame_Slide = false;
        }
        public void AEGame_Slide_List_Pressed(AEGame_Slide inAEGame_Slide_Pressed)
        {
            AEGame_Slide_Pressed = inAEGame_Slide_Pressed;
        }
        public void AEGame_Slide_List_UnPressed()
        {
            AEGame_Slide_Pressed = null;
        }
        /// <summary>
        /// Invoked from HandleInput when a release lands inside the page pressed at touch-down; it
        /// copies the pressed page into a local and returns when that is null, changing no state.
        /// </summary>
        public void AEGame_Slide_List_Select()
        {
            AEGame_Slide Inner_AEGame_Slide_Pressed = AEGame_Slide_Pressed;
            if (Inner_AEGame_Slide_Pressed == null)
                return;
        }

        /// <summary>
        /// Lays the pages out in one row: the first at AEGame_Slide_IntialPosition, each next one
        /// immediately to the right of the previous by that page's SlideWidth at the same Y, then
        /// refreshes the scroll limit, which depends on these positions.
        /// </summary>
        public void AEGame_Slide_IntialPosition_Refresh()
        {
            if (AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
            {
                for (int Index = 0; Index < AEGame_Slide_List.Count; Index++)
                {
                    if (Index == 0)
                    {
                        AEGame_Slide_List[Index].IntialPosition = AEGame_Slide_IntialPosition;
                    }
                    else
                    {
                        AEGame_Slide_List[Index].IntialPosition = new Vector2(AEGame_Slide_List[Index - 1].IntialPosition.X + AEGame_Slide_List[Index - 1].SlideWidth, AEGame_Slide_List[Index - 1].IntialPosition.Y);
                    }
                }
            }
            AEGame_Slide_Position_X_Shift_Max_Refresh();
        }
        /// <summary>
        /// The maximum horizontal scroll is the span of all pages minus the 480-pixel screen, never
        /// below 0. Example: three 480-wide pages at X 0, 480 and 960 give 960 - 0 + 480 - 480 =
        /// 960, which brings the last page fully into view; a single page gives 0.
        /// </summary>
        public void AEGame_Slide_Position_X_Shift_Max_Refresh()
        {
            AEGame_Slide_Position_X_Shift_Max = 0;
            if (AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
            {
                AEGame_Slide_Position_X_Shift_Max = AEGame_Slide_List[AEGame_Slide_List.Count - 1].IntialPosition.X - AEGame_Slide_List[0].IntialPosition.X + AEGame_Slide_List[AEGame_Slide_List.Count - 1].SlideWidth;
            }
            AEGame_Slide_Position_X_Shift_Max = AEGame_Slide_Position_X_Shift_Max - 480;
            if (AEGame_Slide_Position_X_Shift_Max <= 0)
                AEGame_Slide_Position_X_Shift_Max = 0;
        }
        
        /// <summary>
        /// Runs each frame from ProcessUpdate until it marks completion. When its countdown is over
        /// it re-queues every game whose achievements have not arrived, marks completion if nothing
        /// is left to fetch, resets refreshTime so requests can resume, and sets a countdown of
        /// 6000 * 1000 before the next rescan. With no games it completes at once. The countdown
        /// starts at 0, so the first scan runs on the first frame after OnUserInfo_GetServer.
        /// </summary>
        public void AEGame_Achievements_List_GetServer_List_Refresh(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (AEGame_Achievements_List_Refresh_Complete == true)
                return;
            if (AEGame_Data_List == null || AEGame_Data_List.Count <= 0)
            {
                AEGame_Achievements_List_Refresh_Complete = true;
                return;
            }
            if (AEGame_Achievements_List_Refresh_Complete_Refresh_Delay > 0)
            {
                AEGame_Achievements_List_Refresh_Complete_Refresh_Delay -= elapsedTime.Milliseconds;
                return;
            }

            for (int Index = 0; Index < AEGame_Data_List.Count; Index++)
            {
                if (AEGame_Data_List[Index].AEGame_Achievements_List_Sucessful == false)
                {
                    if (AEGame_Achievements_List_Refresh_AEGameID_List.Contains(AEGame_Data_List[Index].AEGame_Id) == false)
                        AEGame_Achievements_List_Refresh_AEGameID_List.Add(AEGame_Data_List[Index].AEGame_Id);
                }
            }
            if (AEGame_Achievements_List_Refresh_AEGameID_List.Count <= 0)
                AEGame_Achievements_List_Refresh_Complete = true;
            refreshTime = 0;
            AEGame_Achievements_List_Refresh_Complete_Refresh_Delay = 6000 * 1000;
        }
        /// <summary>
        /// Sends at most one achievement request per countdown: once the countdown is over, the
        /// game id at the head of the queue is requested for UserInfo_Me and the countdown restarts
        /// at 1000. The head is removed only by the reply handler, so an unanswered id is requested
        /// again each second while refreshTime allows it. A head id of 0 or less sends nothing.
        /// </summary>
        public void AEGame_Achievements_List_GetServer_Refresh(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (AEGame_Achievements_List_Refresh_AEGameID_List == null && AEGame_Achievements_List_Refresh_AEGameID_List.Count <= 0)
                return;
            if (AEGame_Achievements_List_Refresh_Delay > 0)
            {
                AEGame_Achievements_List_Refresh_Delay -= elapsedTime.Milliseconds;
                return;
            }

            int AEGame_Achievements_AEGameID = 0;
            if (AEGame_Achievements_List_Refresh_AEGameID_List != null && AEGame_Achievements_List_Refresh_AEGameID_List.Count > 0)
                AEGame_Achievements_AEGameID = AEGame_Achievements_List_Refresh_AEGameID_List[0];
            if (AEGame_Achievements_AEGameID > 0)
            {
                AEGame_Achievements_List_GetServer(UserInfo_Me.UserID, AEGame_Achievements_AEGameID);
                // Each request increments refreshTime. ProcessUpdate stops calling this method
                // once the count reaches 4, so at most four requests go without a reply.
                refreshTime += 1;
                AEGame_Achievements_List_Refresh_Delay = 1 * 1000;
            }
        }
        /// <summary>
        /// Sends the achievement request for one user and one game with language "en".
        /// </summary>
        public void AEGame_Achievements_List_GetServer(long inAEUserID, int inAEGame_Data_ID)
        {
            Config.gameClient.UserInfo_Achievement_Get(inAEUserID, inAEGame_Data_ID, "en");
        }
        /// <summary>
        /// Applies one game's achievements. Replies are ignored before a user record exists or when
        /// AEGame_Data_Get finds no matching game; otherwise the game is marked loaded, the list
        /// stored, its id removed from the queue, refreshTime reset and that page's rows built. The
        /// index from AEGame_Data_Get is used directly on AEGame_Slide_List, so it must follow the
        /// same order as the list the pages were built from.
        /// </summary>
        public void OnAEGame_Achievements_List_GetServer(long inAEUserId, int inAEGmae_Id, List<AEGame_Achievements> inAchievement)
        {
            #region Be Sure UserInfo_Me After UserInfo_Get
            if (UserInfo_Me == null)
                return;
            #endregion
            int AEGame_Slide_SelectIndex = -1;
            AEGame_Data AEGame_Achievements = UserInfo_Me.AEGame_Data_Get(inAEGmae_Id, ref AEGame_Slide_SelectIndex);
            if (AEGame_Achievements != null)
            {
                AEGame_Achievements.AEGame_Achievements_List_Sucessful = true;
                AEGame_Achievements.AEGame_Achievements_List = inAchievement;
                AEGame_Achievements_List_Refresh_AEGameID_List.Remove(AEGame_Achievements.AEGame_Id);
                refreshTime = 0;
            }
            else
            {
                return;
            }
            AEGame_Slide AEGame_Slide_Select = AEGame_Slide_List[AEGame_Slide_SelectIndex];
            AEGame_Achievements_Slide_List_Intial(AEGame_Achievements, AEGame_Slide_Select);
        }
        /// <summary>
        /// Builds one row per achievement, stacked downward from the page's row origin. Rows are 46
        /// high, except keys named "Separator", which are 18, and a non-separator row at index 3,
        /// which is 58. Nothing happens unless the game's achievements loaded and are non-empty, so
        /// earlier rows are then left in place. Positions are recomputed and the scroll limit
        /// refreshed at the end.
        /// </summary>
        public void AEGame_Achievements_Slide_List_Intial(AEGame_Data aEGame_Data, AEGame_Slide aEGame_Data_Slide)
        {
            if (aEGame_Data == null || aEGame_Data.AEGame_Achievements_List_Sucessful == false || aEGame_Data.AEGame_Achievements_List == null || aEGame_Data.AEGame_Achievements_List.Count <= 0)
                return;

            aEGame_Data_Slide.AEGame_Achievements_Slide_List = new List<Slide>();
            for (int Index = 0; Index < aEGame_Data.AEGame_Achievements_List.Count; Index++)
            {
                AEGame_Achievements aEGame_Achievements_item = aEGame_Data.AEGame_Achievements_List[Index];
                Slide Slide_item = new Slide();
                aEGame_Data_Slide.AEGame_Achievements_Slide_List.Add(Slide_item);
                Slide_item.Index = Index;
                Slide_item.Name = aEGame_Achievements_item.Key;
                if (Index == 0)
                    Slide_item.IntialPosition = aEGame_Data_Slide.AEGame_Achievements_Slide_IntialPosition;
                else
                    Slide_item.IntialPosition = new Vector2(aEGame_Data_Slide.AEGame_Achievements_Slide_List[Index - 1].IntialPosition.X, aEGame_Data_Slide.AEGame_Achievements_Slide_List[Index - 1].IntialPosition.Y + aEGame_Data_Slide.AEGame_Achievements_Slide_List[Index - 1].SlideHeight);
                Slide_item.SlideWidth = aEGame_Data_Slide.AEGame_Achievements_Slide_IntialWidth;
                Slide_item.SlideHeight = aEGame_Data_Slide.AEGame_Achievements_Slide_IntialHeight;
                if (Slide_item.Name == "Separator")
                {
                    Slide_item.SlideHeight = 18;
                }
                else if(Index == 3)
                {
                    Slide_item.SlideHeight = Slide_item.SlideHeight + 12;
                }
                Slide_item.IsSelected = false;
            }
            AEGame_Achievements_Slide_List_IntialPosition_Refresh(aEGame_Data_Slide);
        }

        public void AEGame_Achievements_List_Pressed(Slide inAEGame_Achievements_Pressed)
        {
            AEGame_Achievements_Pressed = inAEGame_Achievements_Pressed;
        }
        public void AEGame_Achievements_List_UnPressed()
        {
            AEGame_Achievements_Pressed = null;
        }
        public void AEGame_Achievements_Slide_List_Select()
        {
            Slide Inner_AEGame_Achievements_Pressed = AEGame_Achievements_Pressed;
            if (Inner_AEGame_Achievements_Pressed == null)
                return;
        }
        
        /// <summary>
        /// Restacks the rows: the first at the page's row origin, each next one at the previous
        /// row's Y plus its height with the same X, then refreshes the vertical scroll limit.
        /// Example: heights 46, 46, 46, 58 and 46 give Y 0, 46, 92, 138 and 196.
        /// </summary>
        public void AEGame_Achievements_Slide_List_IntialPosition_Refresh(AEGame_Slide aEGame_Data_Slide)
        {
            if (aEGame_Data_Slide != null && aEGame_Data_Slide.AEGame_Achievements_Slide_List != null && aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count > 0)
            {
                for (int Index = 0; Index < aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count; Index++)
                {
                    if (Index == 0)
                    {
                        aEGame_Data_Slide.AEGame_Achievements_Slide_List[Index].IntialPosition = aEGame_Data_Slide.AEGame_Achievements_Slide_IntialPosition;
                    }
                    else
                    {
                        aEGame_Data_Slide.AEGame_Achievements_Slide_List[Index].IntialPosition = new Vector2(aEGame_Data_Slide.AEGame_Achievements_Slide_List[Index - 1].IntialPosition.X, aEGame_Data_Slide.AEGame_Achievements_Slide_List[Index - 1].IntialPosition.Y + aEGame_Data_Slide.AEGame_Achievements_Slide_List[Index - 1].SlideHeight);
                    }
                }
            }
            AEGame_Achievements_Slide_List_Position_Y_Shift_Max_Refresh(aEGame_Data_Slide);
        }
        /// <summary>
        /// The vertical scroll limit is the rows' total height minus the page height of 463, never
        /// below 0. Example: ten rows with row 3 at 58 pixels end at Y 426 + 46 = 472, giving 472 -
        /// 463 = 9 pixels of scroll.
        /// </summary>
        public void AEGame_Achievements_Slide_List_Position_Y_Shift_Max_Refresh(AEGame_Slide aEGame_Data_Slide)
        {
            aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max = 0;
            if (aEGame_Data_Slide.AEGame_Achievements_Slide_List != null && aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count > 0)
            {
                aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max = aEGame_Data_Slide.AEGame_Achievements_Slide_List[aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count - 1].IntialPosition.Y - aEGame_Data_Slide.AEGame_Achievements_Slide_List[0].IntialPosition.Y + aEGame_Data_Slide.AEGame_Achievements_Slide_List[aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count - 1].SlideHeight;
            }
            aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max = aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max - aEGame_Data_Slide.SlideHeight;
            if (aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max <= 0)
                aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max = 0;
        }

        #endregion

        /// <summary>
        /// Maps each touch point through the inverse of TransformMatrix into layout coordinates,
        /// then handles touch-down, move and release. Touch-down in the band 212 &lt; y &lt; 635
        /// starts a carousel gesture and records the page and row under the finger; buttons are
        /// pressed on touch-down and fire on release over the same button. Scrolling itself happens
        /// in ProcessUpdate from the recorded positions and flags. The base handler runs first and
        /// its result is returned unchanged.
        /// </summary>
        public override bool HandleInput(InputState input) {
            bool isHandled = false;
            bool click = false;            
            isHandled = base.HandleInput(input);
            
            foreach (TouchLocation location in input.TouchState) {
                Vector2 point = location.Position;
                Vector2 point_Scale = Vector2.Transform(point, Matrix.Invert(TransformMatrix));
                Point p = new Point((int)point_Scale.X, (int)point_Scale.Y);
                switch (location.State) {
                    case TouchLocationState.Pressed:
                        // A press in the carousel band clears the accumulated drag and arms
                        // direction detection; while an overlay is open the carousel ignores
                        // touches.
                        if (IsPop == false && point_Scale.Y > 212 && point_Scale.Y < 317 + 318)
                        {
                            AEGame_Slide_Flag = false;
                            AEGame_SlideX = 0;
                            AEGame_SlideY = 0;
                            AEGame_Slide_List_Animation_Imtial();
                            AEGame_Slide_Flag = true;
                            IsPressed_AEGame_Slide = true;
                        }

                        if (IsPop == false && point_Scale.Y > 212 && point_Scale.Y < 317 + 318 && AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
                        {
                            // Takes the first page whose shifted X lies between the first page's X
                            // minus 463 and 480 and whose rectangle, tested with
                            // Config.isPointInRectangle, contains the point; that page becomes the
                            // tap candidate.
                            for (int Index = 0; Index < AEGame_Slide_List.Count; Index++)
                            {
                                AEGame_Slide AEGame_Slide_Item = AEGame_Slide_List[Index];
                                if (AEGame_Slide_Item.IntialPosition.X - AEGame_Slide_Position_X_Shift >= AEGame_Slide_IntialPosition.X - AEGame_Slide_IntialWidth && AEGame_Slide_Item.IntialPosition.X - AEGame_Slide_Position_X_Shift <= 480 && Config.isPointInRectangle(AEGame_Slide_Item.IntialPosition - new Vector2(0, AEGame_Slide_Position_X_Shift) + new Vector2(AEGame_Slide_Item.SlideWidth, AEGame_Slide_Item.SlideHeight) / 2, 0, AEGame_Slide_Item.SlideWidth, AEGame_Slide_Item.SlideHeight, point_Scale))
                                {
                                    AEGame_Slide_Pressed = AEGame_Slide_Item;
                                    break;
                                }
                            }
                        }

                        if (IsPop == false && point_Scale.Y > 212 && point_Scale.Y < 317 + 318 )
                        {
                            // Unless a horizontal drag is under way, a touch in the band arms
                            // vertical scrolling of the selected page and clears its previous drag
                            // and fling state, which stops a running fling.
                            if (AEGame_Data_Select != null && AEGame_Slide_Select != null && AEGame_Slide_Position_X_Shift_Enable == false)
                            {                                
                                AEGame_Slide_Select.AEGame_Achievements_Slide_Position_Y_Shift_Enable = true;
                                AEGame_Slide_Select.Animation_Imtial();
                                AEGame_Slide_Select.IsPressed_AEGame_Achievements = true;
                            }

                            if (AEGame_Slide_Select != null && AEGame_Slide_Select.AEGame_Achievements_Slide_Position_Y_Shift_Enable == true)
                            {      
                                // Records the first visible row of the selected page under the
                                // finger. A row's screen position is the page position minus the
                                // horizontal shift plus the row position minus the vertical shift;
                                // rows are tested only if their shifted Y lies between minus one
                                // row height and the page height.
                                if (AEGame_Slide_Select.AEGame_Achievements_Slide_List != null && AEGame_Slide_Select.AEGame_Achievements_Slide_List.Count > 0)
                                {
                                    List<Slide> Outer_AEGame_Slide_Item_AchievementsList = AEGame_Slide_Select.AEGame_Achievements_Slide_List;
                                    for (int Index = 0; Index < Outer_AEGame_Slide_Item_AchievementsList.Count; Index++)
                                    {
                                        Slide Slide_item = Outer_AEGame_Slide_Item_AchievementsList[Index];
                                        if (Slide_item.IntialPosition.Y - AEGame_Slide_Select.AEGame_Achievements_Slide_Position_Y_Shift >= AEGame_Slide_Select.AEGame_Achievements_Slide_IntialPosition.Y - AEGame_Slide_Select.AEGame_Achievements_Slide_IntialHeight && Slide_item.IntialPosition.Y - AEGame_Slide_Select.AEGame_Achievements_Slide_Position_Y_Shift <= AEGame_Slide_Select.SlideHeight && Config.isPointInRectangle(AEGame_Slide_Select.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + Slide_item.IntialPosition + new Vector2(0, -AEGame_Slide_Select.AEGame_Achievements_Slide_Position_Y_Shift) + new Vector2(Slide_item.SlideWidth, Slide_item.SlideHeight) / 2, 0, Slide_item.SlideWidth, Slide_item.SlideHeight, point_Scale))
                                        {
                                            AEGame_Achievements_Pressed = Slide_item;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Buttons take the touch-down: the first visible entry not typed "Disable"
                        // whose hit bounds contain the point is marked pressed, the click sound
                        // plays and the input is cleared so nothing else reacts. With an overlay
                        // open only the overlay's entries are tested.
                        if (IsPop == false)
                        {
                            if (click == false)
                            {
                                for (int Index = 0; Index < menuEntries.Count; Index++)
                                {
                                    MenuEntry menuEntry_item = menuEntries[Index];
                                    if (menuEntry_item.IsVisible == false)
                                        continue;
                                    if (menuEntry_item.Type == "Disable")
                                        continue;
                                    Rectangle bound = menuEntry_item.HitBounds;
                                    if (bound.Contains(p))
                                    {
                                        if (menuEntry_item.Type == "Like")
                                            continue;
                                        input.Clear();
                                        click = true;
                                        menuEntry_item.isPressed = true;
                                        MenuEntry_Sound();
                                        break;
                                    }
                                }
                            }
                        }
                        else if (click == false)
                        {
                            for (int Index = 0; Index < menuEntries_Pop.Count; Index++)
                            {
                                MenuEntry menuEntry_item = menuEntries_Pop[Index];
                                if (menuEntry_item.IsVisible == false)
                                    continue;
                                if (menuEntry_item.Type == "Disable")
                                    continue;
                                Rectangle bound = menuEntry_item.HitBounds;
                                if (bound.Contains(p))
                                {
                                    input.Clear();
                                    click = true;
                                    menuEntry_item.isPressed = true;
                                    MenuEntry_Sound();
                                    break;
                                }
                            }
                        }
                        // Both positions are set to the touch-down point, so the first frame of a
                        // drag sees no movement.
                        LocationPosition = point_Scale;
                        PreLocationPosition = LocationPosition;
                        break;
                    case TouchLocationState.Moved:
                        // Direction detection from the sums ProcessUpdate keeps: past 10 pixels in
                        // X the drag becomes horizontal, past 10 in Y it becomes vertical. The X
                        // check runs first and zeroes both sums, so when both pass in the same
                        // frame the drag is horizontal.
                        if (AEGame_Slide_Flag == true)
                        {
                            if (Math.Abs(AEGame_SlideX) > 10)
                            {
                                AEGame_SlideX = 0;
                                AEGame_SlideY = 0;
                                AEGame_Slide_Flag = false;
                                AEGame_Slide_Position_X_Shift_Enable = true;
                            }
                            if (Math.Abs(AEGame_SlideY) > 10)
                            {
                                AEGame_SlideX = 0;
                                AEGame_SlideY = 0;
                                AEGame_Slide_Flag = false;
                                AEGame_Slide_Position_X_Shift_Enable = false;
                            }
                        }
                        if (AEGame_Slide_Position_X_Shift_Enable == true)
                        {
                            IsMoved_AEGame_Slide = true;
                            IsReleased_AEGame_Slide = false;
                        }

                        // In the carousel band and without a horizontal drag, a move arms vertical
                        // scrolling for the page at AEGame_SelectIndex and marks it as moving, so
                        // ProcessUpdate makes its rows follow the finger. The band test uses the
                        // position recorded before this move.
                        if (IsPop == false && LocationPosition.Y > 212 && LocationPosition.Y < 317 + 318)
                        {
                            AEGame_Data AEGame_Data_Select_Ref = null;
                            AEGame_Slide AEGame_Slide_Select_Ref = null;
                            if (AEGame_SelectIndex >= 0 && AEGame_Data_List != null && AEGame_SelectIndex + 1 <= AEGame_Data_List.Count)
                            {
                                AEGame_Data_Select_Ref = AEGame_Data_List[AEGame_SelectIndex];
                                AEGame_Slide_Select_Ref = AEGame_Slide_List[AEGame_SelectIndex];
                            }

                            if (AEGame_Data_Select_Ref != null && AEGame_Slide_Select_Ref != null && AEGame_Slide_Position_X_Shift_Enable == false)
                            {
                                AEGame_Slide_Select_Ref.AEGame_Achievements_Slide_Position_Y_Shift_Enable = true;
                            }

                            if (AEGame_Slide_Select_Ref != null && AEGame_Slide_Select_Ref.AEGame_Achievements_Slide_Position_Y_Shift_Enable == true)
                            {
                                AEGame_Slide_Select_Ref.IsMoved_AEGame_Achievements = true;
                                AEGame_Slide_Select_Ref.IsReleased_AEGame_Achievements = false;
                            }
                        }
                        LocationPosition = point_Scale;
                        break;
                    // On lift-off after a horizontal drag, the page changes if the selected page
                    // sits more than 16% of 463, about 74 pixels, from its aligned position: to
                    // the right selects the previous page, to the left the next, within the list
                    // bounds. Example: selected page at X 480 with shift 390 gives 90 > 74, so the
                    // index drops by one. ProcessUpdate then animates to the new selection.
                    case TouchLocationState.Released:

                        if (AEGame_Slide_Position_X_Shift_Enable == true && AEGame_Slide_Select != null)
                        {
                            float Position_DX = AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift;
                            if (Position_DX > 0.16f * AEGame_Slide_IntialWidth)
                            {
                                if (AEGame_SelectIndex > 0)
                                {
                                    AEGame_SelectIndex--;
                                    AEGame_Data_Select = AEGame_Data_List[AEGame_SelectIndex];
                                    AEGame_Slide_Select = AEGame_Slide_List[AEGame_SelectIndex];
                                }
                            }
                            if (Position_DX < -0.16f * AEGame_Slide_IntialWidth)
                            {
                                if (AEGame_SelectIndex < AEGame_Data_List.Count - 1)
                                {
                                    AEGame_SelectIndex++;
                                    AEGame_Data_Select = AEGame_Data_List[AEGame_SelectIndex];
                                    AEGame_Slide_Select = AEGame_Slide_List[AEGame_SelectIndex];
                                }
                            }
                        }
                        // All carousel gesture state is reset and the released phase set, which
                        // lets ProcessUpdate snap to the selected page.
                        AEGame_SlideX = 0;
                        AEGame_SlideY = 0;
                        AEGame_Slide_Flag = false;
                        AEGame_Slide_Position_X_Shift_Enable = false;
                        IsPressed_AEGame_Slide = false;
                        IsMoved_AEGame_Slide = false;
                        IsReleased_AEGame_Slide = true;

                        // A release inside the page pressed at touch-down counts as a tap unless a
                        // button already took this touch; the candidate is cleared either way.
                        if (click == false && IsPop == false)
                        {
                            if (AEGame_Slide_Pressed != null && Config.isPointInRectangle(AEGame_Slide_Pressed.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + new Vector2(AEGame_Slide_Pressed.SlideWidth, AEGame_Slide_Pressed.SlideHeight) / 2, 0, AEGame_Slide_Pressed.SlideWidth, AEGame_Slide_Pressed.SlideHeight, point_Scale) == true)
                            {
                                AEGame_Slide_List_Select();
                                click = true;
                            }
                            AEGame_Slide_Pressed = null;
                        }

                        // The selected page's rows switch to their released phase, so
                        // ProcessUpdate continues with momentum and spring-back.
                        if (AEGame_Slide_Select != null)
                        {
                            AEGame_Slide_Select.IsPressed_AEGame_Achievements = false;
                            AEGame_Slide_Select.IsMoved_AEGame_Achievements = false;
                            AEGame_Slide_Select.IsReleased_AEGame_Achievements = true;
                        }
                        // Same tap rule for the row recorded at touch-down, using the selected
                        // page's current horizontal and vertical shifts.
                        if (click == false && IsPop == false)
                        {
                            if (AEGame_Achievements_Pressed != null && AEGame_Achievements_Pressed != null && Config.isPointInRectangle(AEGame_Slide_Select.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + AEGame_Achievements_Pressed.IntialPosition + new Vector2(0, -AEGame_Slide_Select.AEGame_Achievements_Slide_Position_Y_Shift) + new Vector2(AEGame_Achievements_Pressed.SlideWidth, AEGame_Achievements_Pressed.SlideHeight) / 2, 0, AEGame_Achievements_Pressed.SlideWidth, AEGame_Achievements_Pressed.SlideHeight, point_Scale) == true)
                            {
                                AEGame_Achievements_Slide_List_Select();
                                click = true;
                            }
                            AEGame_Achievements_Pressed = null;
                        }

                        // Buttons fire on release: the entry under the point is selected only if
                        // it was pressed at touch-down and is not already selected. Entries
                        // examined before a match, or all of them when none matches, are reset, so
                        // sliding off a button cancels it. The same rule then runs for the
                        // overlay's entries.
                        for (int Index = 0; Index < menuEntries.Count; Index++) {
                            MenuEntry menuEntry_item = menuEntries[Index];
                            Rectangle bound = menuEntry_item.HitBounds;
                            if (bound.Contains(p)) {
                                if (!menuEntry_item.isSelected && menuEntry_item.isPressed) {
                                    input.Clear();
                                    OnSelectEntry(Index);
                                    break;
                                } else
                                    menuEntry_item.IntialMenuEntry();
                            } else
                                menuEntry_item.IntialMenuEntry();
                        }
                        for (int Index = 0; Index < menuEntries_Pop.Count; Index++)
                        {
                            MenuEntry menuEntry_item = menuEntries_Pop[Index];
                            Rectangle bound = menuEntry_item.HitBounds;
                            if (bound.Contains(p))
                            {
                                if (!menuEntry_item.isSelected && menuEntry_item.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry_Pop(Index);
                                    break;
                                }
                                else
                                    menuEntry_item.IntialMenuEntry();
                            }
                            else
                                menuEntry_item.IntialMenuEntry();
                        }
                        LocationPosition = point_Scale;
                        break;
                }
                
            }

            return isHandled;
        }

        /// <summary>
        /// Back key handler: replaces this screen with HomeScreen.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            Navigate(new HomeScreen());
        }

        #region Click
        /// <summary>
        /// Opens the messages screen as a popup.
        /// </summary>
        void Message_MenuEntry_Selected(object sender, EventArgs e)
        {
            MessagesScreen menu = new MessagesScreen();
            menu.IsScreenPopUp = true;
            Popup(menu);
        }
        /// <summary>
        /// Opens the avatar screen as a popup.
        /// </summary>
        void ProfileHeadPic_MenuEntry_Selected(object sender, EventArgs e)
        {
            MyProfileHeadPicScreen menu = new MyProfileHeadPicScreen();
            Popup(menu);
        }
        /// <summary>
        /// Opens the platform keyboard prefilled with the cached display name. In the callback a
        /// non-null result is shortened by DisplayNameString to fit 210 pixels in Arial 20, and a
        /// change request is sent only when it differs from the cached name and is not empty. On
        /// cancel the text is null, DisplayName_Input keeps the cached name and nothing is sent.
        /// Exceptions from showing the keyboard are swallowed.
        /// </summary>
        void ProfileEdit_MenuEntry_Selected(object sender, EventArgs e)
        {
            DisplayName_Input = GameClient.IntialUserInfo.DisplayName;
            try
            {

                PlayerIndex playerIndex = PlayerIndex.One;
                string title = "Name";
                string message = "Please input your name";
                string defaultText = DisplayName_Input;

                AsyncCallback asyncCallback = (result) =>
                {
                    string text = Guide.EndShowKeyboardInput(result);
                    if (text != null)
                    {
                        DisplayName_Input = GameClient.DisplayNameString(Arial_20_Font, text, 210, true);
                    }
                    if (GameClient.IntialUserInfo != null && GameClient.IntialUserInfo.DisplayName != DisplayName_Input)
                    {
                        if (string.IsNullOrEmpty(DisplayName_Input) == false)
                        {
                            Config.gameClient.UserInfo_Change(DisplayName_Input, null);
                        }

                    }
                };

                Guide.BeginShowKeyboardInput(playerIndex, title, message, defaultText, asyncCallback, null);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens the game list as a popup with a new list holding the cached record's games, so
        /// that screen can add or remove list entries without altering the record's own list; the
        /// game objects themselves are shared.
        /// </summary>
        void AEGameList_MenuEntry_Selected(object sender, EventArgs e)
        {
            AEGameListScreen aeGameListScreen = new AEGameListScreen();
            aeGameListScreen.IsScreenPopUp = true;           
            aeGameListScreen.AEGame_Data_List = new List<AEGame_Data>();
            if (GameClient.IntialUserInfo != null && GameClient.IntialUserInfo.AEGame_Data_List != null)
            {
                for (int Index = 0; Index < GameClient.IntialUserInfo.AEGame_Data_List.Count; Index++)
                {
                    AEGame_Data aeGame_Data_item = GameClient.IntialUserInfo.AEGame_Data_List[Index];
                    aeGameListScreen.AEGame_Data_List.Add(aeGame_Data_item);
                }
            }
            Popup(aeGameListScreen);

        }

        /// <summary>
        /// Opens the gift screen for the player's own cached record.
        /// </summary>
        void PrivateGifts_MenuEntry_Selected(object sender, EventArgs e)
        {
            PrivateUserGiftsScreen privateUserGiftsScreen = new PrivateUserGiftsScreen();
            privateUserGiftsScreen.IsMe = true;
            privateUserGiftsScreen.userInfo_Player = GameClient.IntialUserInfo;
            privateUserGiftsScreen.IsScreenPopUp = true;
            Popup(privateUserGiftsScreen);
        }

        /// <summary>
        /// Like applied locally before the request: unless the state is already 1, the like count
        /// rises by one, a previous dislike is taken back, the state becomes 1 and the request is
        /// sent. Example: 5 likes, 3 dislikes and state -1 become 6, 2 and state 1; another tap
        /// does nothing.
        /// </summary>
        void Good_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (UserInfo_Me != null && UserInfo_Me.BeenLike_ToMe != 1)
            {
                UserInfo_Me.BeenLiked++;
                if(UserInfo_Me.BeenLike_ToMe == -1)
                {
                    UserInfo_Me.BeenDisliked --;
                }
                UserInfo_Me.BeenLike_ToMe = 1;
                Config.gameClient.User_Like(UserInfo_Me.UserID, 1);
                
            }
        }

        /// <summary>
        /// Mirror of the like handler with state -1: from state 1 with 6 likes and 2 dislikes it
        /// gives 5 likes, 3 dislikes and state -1.
        /// </summary>
        void NoGood_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (UserInfo_Me != null && UserInfo_Me.BeenLike_ToMe != -1)
            {                
                UserInfo_Me.BeenDisliked++;
                if (UserInfo_Me.BeenLike_ToMe == 1)
                {
                    UserInfo_Me.BeenLiked--;
                }
                UserInfo_Me.BeenLike_ToMe = -1;
                Config.gameClient.User_Like(UserInfo_Me.UserID, -1);
            }
        }

        /// <summary>
        /// Opens the become-VIP screen as a popup for either VIP button variant.
        /// </summary>
        void VIP_MenuEntry_Selected(object sender, EventArgs e)
        {
            BecomeVIPScreen menu = new BecomeVIPScreen();
            menu.IsScreenPopUp = true;
            Popup(menu);
        }

        /// <summary>
        /// Opens the loading overlay for up to 6000 ms: Draw counts this down and closes it through
        /// IntialPop, and an applied record or a fetch timeout closes it sooner.
        /// </summary>
        public void LoadingPop()
        {
            IntialPop();
            IsPop = true;
            IsPop_Loading = true;
            IsPop_Loading_Delay = 6000;
        }

        /// <summary>
        /// Positive-button handler shared by the alerts; it does no work.
        /// </summary>
        void OkClicked(object sender, Android.Content.DialogClickEventArgs e)
        {

        }

        /// <summary>
        /// Shows an Android alert with the upload error message while the guide is not visible; a
        /// null result or one without an error shows nothing.
        /// </summary>
        public void Photo_Upload_Complete(GameServiceResult inGameServiceResult)
        {
            if (inGameServiceResult == null)
                return;
            if (inGameServiceResult.Error != null && Guide.IsVisible == false)
            {
                var dialog = new AlertDialog.Builder(Game.Activity);
                dialog.SetTitle("Error");
                dialog.SetMessage(inGameServiceResult.Error.Message);
                dialog.SetPositiveButton("OK", OkClicked);
                dialog.Show();
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Per frame: base update, gesture and fetch processing, then each entry's own update.
        /// PreLocationPosition is set only after ProcessUpdate has used the difference, so each
        /// frame's finger movement is counted once.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);
            ProcessUpdate(elapsedTime, totalTime);
            for (int Index = 0; Index < menuEntries.Count; Index++) {
                menuEntries[Index].Update(elapsedTime, totalTime);
            }
            for (int Index = 0; Index < menuEntries_Pop.Count; Index++)
            {
                menuEntries_Pop[Index].Update(elapsedTime, totalTime);
            }
            PreLocationPosition = LocationPosition;

            // The queued message is shown only while the guide is hidden, so it waits rather than
            // being dropped; both fields are cleared once it is shown.
            if(String.IsNullOrEmpty(ShowMessage_Title) == false && Guide.IsVisible == false)
            {
                var dialog = new AlertDialog.Builder(Game.Activity);
                dialog.SetTitle(ShowMessage_Title);
                dialog.SetMessage(ShowMessage_Content);
                dialog.SetPositiveButton("OK", OkClicked);
                dialog.Show();
                ShowMessage_Title = "";
                ShowMessage_Content = "";
            }
        }
        /// <summary>
        /// Wraps the array in a new MemoryStream.
        /// </summary>
        private System.IO.Stream BytesToStream(byte[] bytes)  
        {  
            return new System.IO.MemoryStream(bytes);  
        }  
        
        /// <summary>
        /// Reads a whole file into a byte array in 1 MB chunks until Read returns -1; any exception
        /// is swallowed and null returned.
        /// </summary>
        private byte[] StreamToBytes(Java.IO.File f)
        {
            try
            {
                Java.IO.FileInputStream fis = new Java.IO.FileInputStream(f);
                Java.IO.ByteArrayOutputStream byteArrayOutputStream = new Java.IO.ByteArrayOutputStream(1024 * 1024);
                byte[] buffer = new byte[1024 * 1024];
                int len;
                while ((len = fis.Read(buffer)) != -1)
                {
                    byteArrayOutputStream.Write(buffer, 0, len);
                }
                fis.Close();
                byteArrayOutputStream.Close();
                return byteArrayOutputStream.ToByteArray();
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Frame logic run from Update: times out a pending user fetch, accumulates drag movement,
        /// scrolls and snaps the carousel, drives the achievement fetch queue, and scrolls each
        /// page's rows with momentum and spring-back. It treats LocationPosition minus
        /// PreLocationPosition as this frame's finger movement.
        /// </summary>
        public void ProcessUpdate(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // A pending fetch older than 6000 ms is dropped and the overlay closed; a record
            // applied after that is ignored by OnUserInfo_GetServer.
            if (UserInfo_GetServer_Flag == true)
            {
                if (UserInfo_GetServer_Delay < 6000)
                {
                    UserInfo_GetServer_Delay += elapsedTime.Milliseconds;
                }
                else
                {
                    UserInfo_GetServer_Flag = false;
                    IntialPop();
                    
                }
            }

            #region AEGame_Slide

            // Sums the negated finger movement, so dragging left gives positive values;
            // HandleInput reads these sums to decide the drag direction.
            if (AEGame_Slide_Flag == true)
            {
                AEGame_SlideX = AEGame_SlideX + -(LocationPosition.X - PreLocationPosition.X);
                AEGame_SlideY = AEGame_SlideY + -(LocationPosition.Y - PreLocationPosition.Y);
            }

            // During a horizontal drag the carousel follows the finger pixel for pixel, kept
            // within 0..AEGame_Slide_Position_X_Shift_Max.
            if (AEGame_Slide_Position_X_Shift_Enable == true && IsMoved_AEGame_Slide == true)
            {
                if (LocationPosition.X != PreLocationPosition.X)
                {
                    AEGame_Slide_Position_X_Shift = AEGame_Slide_Position_X_Shift + -(LocationPosition.X - PreLocationPosition.X);
                }
                if (AEGame_Slide_Position_X_Shift < 0)
                    AEGame_Slide_Position_X_Shift = 0;
                if (AEGame_Slide_Position_X_Shift > AEGame_Slide_Position_X_Shift_Max + 0)
                    AEGame_Slide_Position_X_Shift = AEGame_Slide_Position_X_Shift_Max + 0;
            }
            // After release, or whenever no horizontal drag is active, the shift moves toward the
            // selected page's X at 488 pixels per second, stopping exactly on it. Example: page at
            // X 480 and shift 400 with 16 ms frames moves about 7.8 pixels per frame and lands on
            // 480 after 11 frames.
            if (IsReleased_AEGame_Slide == true || AEGame_Slide_Position_X_Shift_Enable == false)
            {
                if (AEGame_Slide_Select != null)
                {
                    if (AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift > 0)
                    {
                        AEGame_Slide_Position_X_Shift = AEGame_Slide_Position_X_Shift + 488 * elapsedTime.Milliseconds * 0.001f;
                        if (AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift <= 0)
                        {
                            AEGame_Slide_Position_X_Shift = AEGame_Slide_Select.IntialPosition.X;
                        }
                    }
                    if (AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift < 0)
                    {
                        AEGame_Slide_Position_X_Shift = AEGame_Slide_Position_X_Shift - 488 * elapsedTime.Milliseconds * 0.001f;
                        if (AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift >= 0)
                        {
                            AEGame_Slide_Position_X_Shift = AEGame_Slide_Select.IntialPosition.X;
                        }
                    }
                }
                if (AEGame_Slide_Position_X_Shift < 0)
                    AEGame_Slide_Position_X_Shift = 0;
                if (AEGame_Slide_Position_X_Shift > AEGame_Slide_Position_X_Shift_Max)
                    AEGame_Slide_Position_X_Shift = AEGame_Slide_Position_X_Shift_Max;
            }

            #endregion AEGame_Slide

            AEGame_Achievements_List_GetServer_List_Refresh(elapsedTime, totalTime);
            // This caps achievement requests at four without a reply; a reply, the re-queue and
            // LoadContent reset refreshTime to 0.
            if(refreshTime <4)
            {
                AEGame_Achievements_List_GetServer_Refresh(elapsedTime, totalTime);
            }
            #region AEGame_Achievements

            if (AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
            {
                for (int Index = 0; Index < AEGame_Slide_List.Count; Index++)
                {
                    AEGame_Slide AEGame_Slide_item = AEGame_Slide_List[Index];
                    // Vertical scrolling is enabled each frame only for the selected page, and
                    // only while the last touch is in the band 317 < y < 668 with no overlay and
                    // no horizontal drag; every other page is disabled, which puts it on the
                    // momentum and spring-back path below.
                    if (IsPop == false && LocationPosition.Y > 317 && LocationPosition.Y < 317 + 351 && AEGame_Slide_item == AEGame_Slide_Select && AEGame_Slide_Position_X_Shift_Enable == false)
                    {
                        AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Enable = true;
                    }
                    else
                    {
                        AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Enable = false;
                    }

                    if (AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Enable == true && AEGame_Slide_item.IsMoved_AEGame_Achievements == true)
                    {
                        if (LocationPosition.Y != PreLocationPosition.Y)
                        {
                            // Once the finger has moved more than 20 pixels vertically in total,
                            // the pressed row is dropped so the release is not taken as a tap.
                            AEGame_Slide_item.IsMoved_Flag_Shift_AEGame_Achievements = AEGame_Slide_item.IsMoved_Flag_Shift_AEGame_Achievements + -(LocationPosition.Y - PreLocationPosition.Y);
                            if (Math.Abs(AEGame_Slide_item.IsMoved_Flag_Shift_AEGame_Achievements) > 20 && AEGame_Slide_item.IsMoved_Flag_AEGame_Achievements == false)
                            {
                                AEGame_Slide_item.IsMoved_Flag_AEGame_Achievements = true;
                                AEGame_Achievements_List_UnPressed();
                            }

                            // Rows follow the finger, and the fling speed is the negated movement
                            // over 1.2 times the frame time, clamped to ±1600 and set to 0 below
                            // 200 in magnitude. Example: 10 pixels upward in 16 ms gives 10 /
                            // 0.0192 ≈ 521 pixels per second.
                            AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift = AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift + -(LocationPosition.Y - PreLocationPosition.Y);
                            AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = Convert.ToSingle(-(LocationPosition.Y - PreLocationPosition.Y) / (elapsedTime.Milliseconds * 0.001 * 1.2));
                            if (AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements > 1600)
                                AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = 1600;
                            if (AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements < -1600)
                                AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = -1600;
                            if (Math.Abs(AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements) < 200)
                                AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = 0;
                        }

                        // While dragging, the rows may be pulled up to 100 pixels past either end.
                        if (AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift < -100)
                            AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift = -100;
                        if (AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift > AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Max + 100)
                            AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift = AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Max + 100;
                    }

                    // After release, or when disabled, the speed decays toward 0 by 200 pixels per
                    // second every second and keeps moving the rows; past either end, speed toward
                    // that end is cancelled and the rows spring back at 200 pixels per second to 0
                    // or the maximum. Example: 521 pixels per second takes about 2.6 seconds to
                    // stop.
                    if (AEGame_Slide_item.IsReleased_AEGame_Achievements == true || AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Enable == false)
                    {
                        if (AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements > 0)
                        {
                            AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements - elapsedTime.Milliseconds * 0.001f * 200f;
                            if (AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements < 0)
                                AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = 0;
                        }
                        if (AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements < 0)
                        {
                            AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements + elapsedTime.Milliseconds * 0.001f * 200f;
                            if (AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements > 0)
                                AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = 0;
                        }
                        AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift = AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift + AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements * elapsedTime.Milliseconds * 0.001f;

                        if (AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift < 0)
                        {
                            if (AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements < 0)
                                AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = 0;
                            AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift = AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift + elapsedTime.Milliseconds * 0.001f * 200f;
                            if (AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift > 0)
                                AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift = 0;
                        }

                        if (AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift > AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Max)
                        {
                            if (AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements > 0)
                                AEGame_Slide_item.IsMoved_Speed_AEGame_Achievements = 0;
                            AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift = AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift - elapsedTime.Milliseconds * 0.001f * 200f;
                            if (AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift < AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Max)
                                AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift = AEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift_Max;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws background and title, the profile header, each page's rows in three clipped
        /// passes, the page dots, buttons and counters, then the overlay and finally the base
        /// screen. It also runs the loading overlay's countdown, so the 6000 ms limit advances only
        /// while the screen is drawn.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime) {
            
            if (IsPop_Loading_Delay > 0)
            {
                IsPop_Loading_Delay -= elapsedTime.Milliseconds;
            }
            if (IsPop_Loading_Delay <= 0 && IsPop == true && IsPop_Loading == true)
            {
                IntialPop();
            }
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            spriteBatch.Draw(Blank, new Vector2(0, 0), new Rectangle(0, 0, 480, 800), Color_Bg, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            spriteBatch.Draw(Title_bg, new Vector2(0, 0), new Rectangle(0, 0, Title_bg.Width, Title_bg.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(Arial_31_Font, "My Profile", new Vector2(28, 16), Color.FromNonPremultiplied(249, 220, 84, 255), 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1);

            #region Profile
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            // The avatar is refreshed every frame from the string variable "i" of UserInfo_Me's
            // user object; a missing object or any failure reading it gives an empty string.
            String inString = "";
            try
            {
                if (UserInfo_Me != null && UserInfo_Me.user_SmartFox != null)
                    inString = UserInfo_Me.user_SmartFox.GetVariable("i").GetStringValue();
            }
            catch (Exception ex)
            {
                inString = "";
            }
            if (HeadPic != null)
                HeadPic.LogicTexture2D_HeadPic_Refresh(inString);
            
            // The display name is shortened to fit 150 pixels in Arial 24 and drawn vertically
            // centred on (160, 110).
            if (UserInfo_Me != null && String.IsNullOrEmpty(UserInfo_Me.DisplayName_Show) == false)
            {
                String DisplayName_Show = "";
                DisplayName_Show = GameClient.DisplayNameString(Arial_24_Font, UserInfo_Me.DisplayName_Show, 150);
                spriteBatch.DrawString(Arial_24_Font, DisplayName_Show, new Vector2(160, 110), Color.White, 0, new Vector2(0, Arial_24_Font.MeasureString(DisplayName_Show).Y / 2), 1f, SpriteEffects.None, 1);

            }
            // Level falls back to 0 when UserInfo_Me is missing or the read fails, and negative
            // values also become 0.
            int Level = 0;
            try
            {
                Level = UserInfo_Me.Level_User;
            }
            catch (Exception ex)
            {
                Level = 0;
            }
            if (Level < 0)
                Level = 0;
            Vector2 Vector_Level = new Vector2(158, 140);
            // The level is drawn as suns worth 16, moons worth 4 and stars worth 1, left to right
            // from (158, 140), with suns 30 pixels apart and the others 26. Example: level 23
            // gives 23 / 16 = 1 sun, 23 / 4 - 4 = 1 moon and 23 - 4 - 16 = 3 stars.
            int Level_LL = Level / 16;
            if (Level_LL > 0)
            {
                for (int Index = 0; Index < Level_LL; Index++)
                {
                    spriteBatch.Draw(sun_icon, Vector_Level, new Rectangle(0, 0, sun_icon.Width, sun_icon.Height), Color.White, 0, new Vector2(0, sun_icon.Height) / 2, Config.Scale * 0.8f, SpriteEffects.None, 0);
                    Vector_Level = Vector_Level + new Vector2(30, 0);
                }
            }
            int Level_L = Level / 4 - Level_LL * 4;
            if (Level_L > 0)
            {
                for (int Index = 0; Index < Level_L; Index++)
                {
                    spriteBatch.Draw(moon_icon, Vector_Level, new Rectangle(0, 0, moon_icon.Width, moon_icon.Height), Color.White, 0, new Vector2(0, moon_icon.Height) / 2, Config.Scale * 0.8f, SpriteEffects.None, 0);
                    Vector_Level = Vector_Level + new Vector2(26, 0);
                }
            }
            int Level_S = Level - Level_L * 4 - Level_LL * 16;
            if (Level_S > 0)
            {
                for (int Index = 0; Index < Level_S; Index++)
                {
                    spriteBatch.Draw(star_icon, Vector_Level, new Rectangle(0, 0, star_icon.Width, star_icon.Height), Color.White, 0, new Vector2(0, star_icon.Height) / 2, Config.Scale * 0.8f, SpriteEffects.None, 0);
                    Vector_Level = Vector_Level + new Vector2(26, 0);
                }

            }
            // Following and followed counts are drawn to the right of their icons at 0.8 scale,
            // centred vertically on Y 141.
            if (icon_follow != null && icon_followed != null && UserInfo_Me != null)
            {
                spriteBatch.Draw(icon_follow, new Vector2(338, 141), new Rectangle(0, 0, icon_follow.Width, icon_follow.Height), Color.White, 0, new Vector2(icon_follow.Width, icon_follow.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                spriteBatch.DrawString(Arial_20_Font, UserInfo_Me.FollowingCount.ToString(), new Vector2(338 + 24, 141), Color.White, 0, new Vector2(0, (Arial_20_Font.MeasureString(UserInfo_Me.FollowingCount.ToString()) / 2).Y), 0.8f, SpriteEffects.None, 1);

                spriteBatch.Draw(icon_followed, new Vector2(416, 141), new Rectangle(0, 0, icon_followed.Width, icon_followed.Height), Color.White, 0, new Vector2(icon_followed.Width, icon_followed.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                spriteBatch.DrawString(Arial_20_Font, UserInfo_Me.FollowedCount.ToString(), new Vector2(416 + 24, 141), Color.White, 0, new Vector2(0, (Arial_20_Font.MeasureString(UserInfo_Me.FollowedCount.ToString()) / 2).Y), 0.8f, SpriteEffects.None, 1);

            }
            spriteBatch.End();
            #endregion

            #region AEGame_Slide

            if (AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
            {
                for (int Index = 0; Index < AEGame_Slide_List.Count; Index++)
                {
                    // Pages and games share indices, so AEGame_Data_List[Index] is the game of
                    // page Index; rows are drawn only once that game's achievements have produced
                    // row slides.
                    AEGame_Data aEGame_Data_item = AEGame_Data_List[Index];
                    AEGame_Slide aEGame_Slide_item = AEGame_Slide_List[Index];
                    if (aEGame_Data_item != null && aEGame_Slide_item != null)
                    {
                        if (aEGame_Slide_item.IntialPosition.X - AEGame_Slide_Position_X_Shift > -(aEGame_Slide_item.SlideWidth) || aEGame_Slide_item.IntialPosition.X - AEGame_Slide_Position_X_Shift < 480)
                        {
                            if (aEGame_Slide_item.AEGame_Achievements_Slide_List != null && aEGame_Slide_item.AEGame_Achievements_Slide_List.Count > 0)
                            {

                                List<AEGame_Achievements> AEGame_Achievements_List_Outer = aEGame_Data_item.AEGame_Achievements_List;

                                List<Slide> AEGame_Slide_Achievements_List_Outer = aEGame_Slide_item.AEGame_Achievements_Slide_List;

                                // The first pass clips to the page area, from Y 208 and 463 high,
                                // scaled to the device by Config.widthMin and AEGame.min, and
                                // draws rows 0 and 1, which do not scroll vertically.
                                Rectangle Game_ViewPortOuter = new Rectangle();
                                Game_ViewPortOuter.X = 0;
                                Game_ViewPortOuter.Y = 208;
                                Game_ViewPortOuter.Width = (int)(480 * Config.widthMin);
                                Game_ViewPortOuter.Height = (int)(463 * AEGame.min);
                                spriteBatch.GraphicsDevice.ScissorRectangle = Game_ViewPortOuter;
                                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState { ScissorTestEnable = true}, null, TransformMatrix);
                                
                                if (AEGame_Slide_Achievements_List_Outer.Count >= 2)
                                {
                                    for (int Index_1 = 0; Index_1 < 2; Index_1++)
                                    {
                                        // Rows were built one per achievement in the same order,
                                        // so the same index reads an achievement and its row.
                                        AEGame_Achievements aEGame_Achievements_item = AEGame_Achievements_List_Outer[Index_1];
                                        Slide Slide_item = AEGame_Slide_Achievements_List_Outer[Index_1];


                                        if (aEGame_Achievements_item == null || Slide_item == null)
                                            return;

                                        String Key = aEGame_Achievements_item.Name;
                                        String Value = aEGame_Achievements_item.Vlaue;
                                        int Level_Achievements = aEGame_Achievements_item.Level;

                                        Vector2 Vector_Content = aEGame_Slide_item.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + Slide_item.IntialPosition;
                                        Vector2 Vector_Logo_IntialPosition = new Vector2(88, 0);
                                        // Row 0 carries the game_d banner and the game icon,
                                        // scaled so it is drawn 78 pixels wide.
                                        if (Index_1 == 0)
                                        {
                                            spriteBatch.Draw(game_d, Vector_Content, new Rectangle(0, 0, game_d.Width, game_d.Height), Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                                            if (aEGame_Slide_item.WebTexture2D_Pic != null && aEGame_Slide_item.WebTexture2D_Pic.Logic_Texture2D != null)
                                            {
                                                spriteBatch.Draw(aEGame_Slide_item.WebTexture2D_Pic.Logic_Texture2D, Vector_Content + new Vector2(16, 10), new Rectangle(0, 0, 100, 100), Color.White, 0, new Vector2(0, 0), (float)(78d / aEGame_Slide_item.WebTexture2D_Pic.Logic_Texture2D.Width), SpriteEffects.None, 0);
                                            }
                                        }

                                        // A row keyed "level" shows "Lv." plus the value; a row
                                        // keyed "chips" shows the chip icon with the value 36
                                        // pixels to its right; both are yellow and start 88 + 18
                                        // pixels into the row.
                                        if (Key.ToLower() == "level")
                                        {
                                            Vector2 Logo_Vector = Vector_Content + Vector_Logo_IntialPosition + new Vector2(18, Slide_item.SlideHeight / 2);
                                            spriteBatch.DrawString(Arial_20_Font, "Lv." + Value, Logo_Vector + new Vector2(6, 8) + new Vector2(0, 2), Color_Content_Yellow, 0, new Vector2(0, Arial_20_Font.MeasureString("Lv." + Value).Y / 2), 1f, SpriteEffects.None, 1);
                                        }
                                        else if (Key.ToLower() == "chips")
                                        {
                                            Vector2 Logo_Vector = Vector_Content + Vector_Logo_IntialPosition + new Vector2(18, Slide_item.SlideHeight / 2);
                                            spriteBatch.Draw(chips_icon, Logo_Vector, new Rectangle(0, 0, chips_icon.Width, chips_icon.Height), Color.White, 0, new Vector2(0, chips_icon.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                                            spriteBatch.DrawString(Arial_20_Font, Value, Logo_Vector + new Vector2(36, 0) + new Vector2(0, 2), Color_Content_Yellow, 0, new Vector2(0, Arial_20_Font.MeasureString(Value).Y / 2), 1f, SpriteEffects.None, 1);
                                        }
                                    }
                                }
                                spriteBatch.End();
                                Game_ViewPortOuter = new Rectangle();
                                Game_ViewPortOuter.X = 0;
                                Game_ViewPortOuter.Y = 208;
                                Game_ViewPortOuter.Width = (int)(480 * Config.widthMin);
                                // The second pass uses a taller clip, 463 + 318 scaled, for row 2,
                                // whose achievement_d header is drawn one row height below that
                                // row's own position.
                                Game_ViewPortOuter.Height = (int)(463 * AEGame.min) + (int)(318 * AEGame.min);
                                spriteBatch.GraphicsDevice.ScissorRectangle = Game_ViewPortOuter;
                                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState { ScissorTestEnable = true}, null, TransformMatrix);
                                if (AEGame_Slide_Achievements_List_Outer.Count >= 3)
                                {
                                    for (int Index_1 = 2; Index_1 < 3; Index_1++)
                                    {
                                        AEGame_Achievements aEGame_Achievements_item = AEGame_Achievements_List_Outer[Index_1];
                                        Slide Slide_item = AEGame_Slide_Achievements_List_Outer[Index_1];


                                        if (aEGame_Achievements_item == null || Slide_item == null)
                                            return;

                                        String Key = aEGame_Achievements_item.Name;
                                        String Value = aEGame_Achievements_item.Vlaue;
                                        int Level_Achievements = aEGame_Achievements_item.Level;

                                        Vector2 Vector_Content = aEGame_Slide_item.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + Slide_item.IntialPosition;
                                        Vector2 Vector_Logo_IntialPosition = new Vector2(88, 0);
                                        if (Index_1 == 2)
                                        {
                                            spriteBatch.Draw(achievement_d, Vector_Content + new Vector2(0, Slide_item.SlideHeight), new Rectangle(0, 0, achievement_d.Width, achievement_d.Height), Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                                        }
                                    }
                                }
                                spriteBatch.End();

                                Game_ViewPortOuter = new Rectangle();
                                Game_ViewPortOuter.X = 0;
                                // The third pass clips from Y 318 to 668, scaled, and draws rows 3
                                // onward shifted up by the page's vertical scroll, so only these
                                // rows scroll and they are cut off at the top of this band.
                                Game_ViewPortOuter.Y = (int)(318 * AEGame.min);
                                Game_ViewPortOuter.Width = (int)(480 * Config.widthMin);
                                Game_ViewPortOuter.Height = (int)(350 * AEGame.min);
                                spriteBatch.GraphicsDevice.ScissorRectangle = Game_ViewPortOuter;
                                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState { ScissorTestEnable = true}, null, TransformMatrix);
                                if (AEGame_Slide_Achievements_List_Outer.Count >= 4)
                                {
                                    for (int Index_1 = 3; Index_1 < AEGame_Slide_Achievements_List_Outer.Count; Index_1++)
                                    {
                                        AEGame_Achievements aEGame_Achievements_item = AEGame_Achievements_List_Outer[Index_1];
                                        Slide Slide_item = AEGame_Slide_Achievements_List_Outer[Index_1];


                                        if (aEGame_Achievements_item == null || Slide_item == null)
                                            return;

                                        String Key = aEGame_Achievements_item.Name;
                                        String Value = aEGame_Achievements_item.Vlaue;
                                        int Level_Achievements = aEGame_Achievements_item.Level;

                                        Vector2 Vector_Content = aEGame_Slide_item.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + Slide_item.IntialPosition;
                                        Vector2 Vector_Logo_IntialPosition = new Vector2(88, 0);
                                        // Level, chips and separator rows draw nothing in this
                                        // pass; other rows show a medal, the key 42 pixels after
                                        // it and the value right-aligned at SlideWidth - 18.
                                        if (Key.ToLower() != "level" && Key.ToLower() != "chips" && Key.ToLower() != "separator") 
{
                                            Vector2 Logo_Vector = Vector_Content + new Vector2(9, Slide_item.SlideHeight / 2) + new Vector2(0, -aEGame_Slide_item.AEGame_Achievements_Slide_Position_Y_Shift);
                                            // Row 3 is drawn 6 pixels lower, alongside the extra
                                            // 12 pixels of height it gets in
                                            // AEGame_Achievements_Slide_List_Intial.
                                            if (Index_1 == 3)
                                                Logo_Vector = Logo_Vector + new Vector2(0, 6);
                                            // Medal by achievement level: 0 gold, 1 silver, 2
                                            // copper; any other level draws no medal but still
                                            // shows key and value.
                                            switch (Level_Achievements)
                                            {
                                                case 0: spriteBatch.Draw(gold_icon, Logo_Vector, new Rectangle(0, 0, gold_icon.Width, gold_icon.Height), Color.White, 0, new Vector2(0, gold_icon.Height) / 2, Config.Scale, SpriteEffects.None, 0); break;
                                                case 1: spriteBatch.Draw(silver_icon, Logo_Vector, new Rectangle(0, 0, silver_icon.Width, silver_icon.Height), Color.White, 0, new Vector2(0, silver_icon.Height) / 2, Config.Scale, SpriteEffects.None, 0); break;
                                                case 2: spriteBatch.Draw(copper_icon, Logo_Vector, new Rectangle(0, 0, copper_icon.Width, copper_icon.Height), Color.White, 0, new Vector2(0, copper_icon.Height) / 2, Config.Scale, SpriteEffects.None, 0); break;
                                            }
                                            spriteBatch.DrawString(Arial_20_Font, Key, Logo_Vector + new Vector2(42, 2), Color_Content_White, 0, new Vector2(0, Arial_20_Font.MeasureString(Key).Y / 2), 1f, SpriteEffects.None, 1);

                                            String Strv = Value;
                                            // For keys containing "max hand", suit names and the
                                            // suffixes "-S", "-D", "-H" and "-C" are replaced by
                                            // the Unicode card-suit symbols and the text is drawn
                                            // at 0.8 scale.
                                            if (Key.ToLower().Contains("max hand"))
                                            {
                                                Strv = Value.Replace("黑桃", "\u2660").Replace("-S", "\u2660");
                                                Strv = Strv.Replace("方块", "\u2666").Replace("-D", "\u2666");
                                                Strv = Strv.Replace("红心", "\u2665").Replace("-H", "\u2665");
                                                Strv = Strv.Replace("梅花", "\u2663").Replace("-C", "\u2663");
                                                spriteBatch.DrawString(Arial_20_Font, Strv, Logo_Vector + new Vector2(Slide_item.SlideWidth - 18, 2), Color_Content_White, 0, new Vector2(Arial_20_Font.MeasureString(Strv).X, Arial_20_Font.MeasureString(Strv).Y / 2), 0.8f, SpriteEffects.None, 1);
                                            }
                                            else
                                            {
                                                spriteBatch.DrawString(Arial_20_Font, Strv, Logo_Vector + new Vector2(Slide_item.SlideWidth - 18, 2), Color_Content_White, 0, new Vector2(Arial_20_Font.MeasureString(Strv).X, Arial_20_Font.MeasureString(Strv).Y / 2), 1f, SpriteEffects.None, 1);
                                            }
                                        }
                                    }
                                }
                                spriteBatch.End();
                            }
                        }

                    }

                }

                #endregion AEGame_Slide
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            #region AEGame_Point

            // One dot per game: the dot at AEGame_SelectIndex is the large point_l, the others are
            // point_s drawn 1.2 pixels lower, spaced AEGame_Select_Width apart.
            if (AEGame_Count > 0)
            {
                for (int Index = 0; Index < AEGame_Count; Index++)
                {
                    if (Index != AEGame_SelectIndex)
                    {
                        spriteBatch.Draw(point_s, AEGame_Select_Point_IntialPosition + new Vector2(AEGame_Select_Width * Index, 1.2f), new Rectangle(0, 0, point_s.Width, point_s.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(point_s.Width, point_s.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(point_l, AEGame_Select_Point_IntialPosition + new Vector2(AEGame_Select_Width * Index, 0), new Rectangle(0, 0, point_l.Width, point_l.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(point_l.Width, point_l.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                    }
                }
            }
            #endregion AEGame_Point

            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            #region MenuEntry
            for (int Index = 0; Index < menuEntries.Count; Index++)
            {
                MenuEntry menuEntry_item = menuEntries[Index];
                menuEntry_item.Draw(spriteBatch, elapsedTime, totalTime);
            }
            // Like and dislike counts are drawn 26 pixels right of their buttons, and a 20x1 line
            // is drawn under the button matching the current state, 1 for like and -1 for dislike.
            if (UserInfo_Me != null)
            {
                spriteBatch.DrawString(Arial_16_Font, UserInfo_Me.BeenLiked.ToString(), Good_MenuEntry.Position + new Vector2(26, 5), Color_Content_White, 0, new Vector2(0, (Arial_16_Font.MeasureString(UserInfo_Me.BeenLiked.ToString()) / 2).Y), 1, SpriteEffects.None, 1);
                spriteBatch.DrawString(Arial_16_Font, UserInfo_Me.BeenDisliked.ToString(), NoGood_MenuEntry.Position + new Vector2(26, 5), Color_Content_White, 0, new Vector2(0, (Arial_16_Font.MeasureString(UserInfo_Me.BeenDisliked.ToString()) / 2).Y), 1, SpriteEffects.None, 1);
                if (UserInfo_Me.BeenLike_ToMe == 1)
                {
                    spriteBatch.Draw(Blank, Good_MenuEntry.Position + new Vector2(0, 16), new Rectangle(0, 0, 20, 1), Color.White, 0, new Vector2(10, 0), Config.Scale, SpriteEffects.None, 0);
                }
                else if (UserInfo_Me.BeenLike_ToMe == -1)
                {
                    spriteBatch.Draw(Blank, NoGood_MenuEntry.Position + new Vector2(0, 16), new Rectangle(0, 0, 20, 1), Color.White, 0, new Vector2(10, 0), Config.Scale, SpriteEffects.None, 0);
                }

            }

            // A count badge is drawn at (449, 23) over the message icon whenever
            // Config.Message_Count is positive.
            if (Config.Message_Count > 0)
            {
                spriteBatch.Draw(Message_Count_bg, new Vector2(449, 23), new Rectangle(0, 0, Message_Count_bg.Width, Message_Count_bg.Height), Color.White, 0, new Vector2(Message_Count_bg.Width, Message_Count_bg.Height) / 2, Config.Scale * 0.8f, SpriteEffects.None, 0);
                spriteBatch.DrawString(Arial_18_Font, Config.Message_Count.ToString(), new Vector2(449, 23), Color.FromNonPremultiplied(255, 255, 255, 255), 0, (Arial_18_Font.MeasureString(Config.Message_Count.ToString()) / 2), Config.Scale * 0.8f, SpriteEffects.None, 1);
            }
            #endregion

            spriteBatch.End();

            // The overlay is drawn last so it covers the screen content; while loading, the
            // spinner is drawn at (204, 449).
            if (IsPop == true)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, TransformMatrix);
                if (IsPop_Loading == true)
                {
                    IsPop_Loading_loading_delay += elapsedTime.Milliseconds;
                    if (IsPop_Loading_loading_delay > 100)
                    {
                        IsPop_Loading_loading_delay = 0;
                        IsPop_Loading_loading_index++;
                        if (IsPop_Loading_loading_index > 7)
                        {
                            IsPop_Loading_loading_index = 0;
                        }
                    }
                    // The spinner texture holds 8 frames side by side; frame i is the slice
                    // starting at i eighths of its width.
                    spriteBatch.Draw(bg_pop_loading, new Vector2(204, 449), new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8.0f * IsPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height), Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                }
                for (int Index = 0; Index < menuEntries_Pop.Count; Index++) 
                {
                    MenuEntry menuEntry_item = menuEntries_Pop[Index];
                    menuEntry_item.Draw(spriteBatch, elapsedTime, totalTime);
                }
                spriteBatch.End();
            }
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
        #endregion
        
        #region Slide
        /// <summary>
        /// One carousel page: its name, layout, game icon, and its achievement rows with their own
        /// vertical scroll offset, scroll limit and drag and fling state. Row positions are
        /// relative to the page, and the page position is relative to the unscrolled carousel.
        /// </summary>
        public class AEGame_Slide
        {
            public int Index;
            public String Name;
            public Vector2 IntialPosition;
            public int SlideWidth;
            public int SlideHeight;

            public String Pic_Url;
            public Vector2 WebTexture2D_Pic_IntialPosition;
            public LogicTexture2D WebTexture2D_Pic;
            public bool IsSelected;

            public List<Slide> AEGame_Achievements_Slide_List;
            public Vector2 AEGame_Achievements_Slide_IntialPosition;
            public int AEGame_Achievements_Slide_IntialWidth;
            public int AEGame_Achievements_Slide_IntialHeight;
           
            public bool AEGame_Achievements_Slide_Position_Y_Shift_Enable;
            public float AEGame_Achievements_Slide_Position_Y_Shift;
            public float AEGame_Achievements_Slide_Position_Y_Shift_Max;

            public bool IsPressed_AEGame_Achievements;
            public bool IsMoved_AEGame_Achievements;
            /// <summary>
            /// IsMoved_Flag_Shift sums vertical movement since touch-down, IsMoved_Flag marks that
            /// it passed 20 pixels, and IsMoved_Speed is the fling speed in pixels per second that
            /// ProcessUpdate decays.
            /// </summary>
            public bool IsMoved_Flag_AEGame_Achievements;
            public float IsMoved_Flag_Shift_AEGame_Achievements;
            public float IsMoved_Speed_AEGame_Achievements;
            public bool IsReleased_AEGame_Achievements;


            public AEGame_Slide()
            {
                
            }

            #region Animation
            /// <summary>
            /// Clears the rows' gesture phases, drag distance and fling speed; it is called on
            /// touch-down in the band, so a new touch stops a running fling.
            /// </summary>
            public void Animation_Imtial()
            {
                IsPressed_AEGame_Achievements = false;
                IsMoved_AEGame_Achievements = false;
                IsMoved_Flag_AEGame_Achievements = false;
                IsMoved_Flag_Shift_AEGame_Achievements = 0;
                IsMoved_Speed_AEGame_Achievements = 0;
                IsReleased_AEGame_Achievements = false;
            }
            #endregion
        }
        #endregion Slide
    }
}
