/*
 * Runs a portrait leaderboard screen with three tabs (Online, History, Friends), a slide-in
 * dropdown of ranking kinds, a scrollable list of rows and a footer showing the Me, All and Now
 * values. Choosing a tab or kind writes a pending *_Select value. SmallTypeData_Refresh then
 * either rebuilds rows from that tab's cache or sets an IsRefresh flag, which Update turns into a
 * Config.gameClient request behind a loading overlay. The On*_List_Refresh callbacks cache the
 * reply, copy *_Select into *_Selected and build rows 78 px apart. HandleInput records presses,
 * drags and releases, Update turns them into scroll offsets with momentum, and Draw paints the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

using RallaVia;
using RallaVia.GameClients;
using RallaVia.Screens;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace BravaRa
{
    public class HighScoreScreen : GameScreen
    {
        public SpriteFont Arial_20_Font;

        public Texture2D Blank;

        public Texture2D Title_bg;
        public Texture2D Shadow_up;

        /// <summary>
        /// Header button textures, one plain and one _on texture per ranking kind;
        /// SmallTypeMenuEntry_Refresh swaps the matching pair onto smallTypeTitleSelect_MenuEntry.
        /// </summary>
        public Texture2D smallTypeTitleBG;
        public Texture2D btn_chips_select;
        public Texture2D btn_chips_select_on;
        public Texture2D btn_level_select;
        public Texture2D btn_level_select_on;
        public Texture2D btn_following_select;
        public Texture2D btn_following_select_on;
        public Texture2D btn_popular_select;
        public Texture2D btn_popular_select_on;
        public Texture2D btn_giftgiven_select;
        public Texture2D btn_giftgiven_select_on;
        public Texture2D btn_giftreceived_select;
        public Texture2D btn_giftreceived_select_on;

        /// <summary>
        /// Tab textures; BigTypeMenuEntry_Refresh puts the _on texture on the tab whose name equals
        /// HighScore_Type_Select and the plain texture on the others.
        /// </summary>
        public Texture2D btn_online;
        public Texture2D btn_online_on;
        public Texture2D btn_history;
        public Texture2D btn_history_on;
        public Texture2D btn_friends;
        public Texture2D btn_friends_on;

        /// <summary>
        /// Medal icons that Draw uses for rows whose Order is 1, 2 or 3; every other rank is drawn
        /// as its number.
        /// </summary>
        public Texture2D ico_gold;
        public Texture2D ico_sliver;
        public Texture2D ico_metal;

        /// <summary>
        /// Level icons: Draw splits a level into suns worth 16, moons worth 4 and stars worth 1.
        /// </summary>
        public Texture2D star_icon;
        public Texture2D moon_icon;
        public Texture2D sun_icon;

        public Texture2D ico_chips;

        /// <summary>
        /// Dropdown background and its six option buttons; in each plain and _on pair, the _on
        /// texture marks the current kind.
        /// </summary>
        public Texture2D smallTypeBG;
        public Texture2D btn_chose;
        public Texture2D btn_chose_on;
        public Texture2D btn_chips;
        public Texture2D btn_chips_on;
        public Texture2D btn_level;
        public Texture2D btn_level_on;
        public Texture2D btn_follow0;
        public Texture2D btn_follow0_on;
        public Texture2D btn_popular;
        public Texture2D btn_popular_on;
        public Texture2D btn_gift_given;
        public Texture2D btn_gift_given_on;
        public Texture2D btn_gift_received;
        public Texture2D btn_gift_received_on;

        /// <summary>
        /// Main-screen buttons. HandleInput hit-tests this list, Update updates it and Draw draws
        /// it, all in insertion order, so the first entry whose HitBounds contain a press wins.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        MenuEntry Online_MenuEntry;
        MenuEntry History_MenuEntry;
        MenuEntry Friends_MenuEntry;

        Vector2 smallTypeTitleBG_Position;
        Vector2 smallTypeTitleName_Position;
        Vector2 smallTypeTitleLevel_Position;
        Vector2 smallTypeTitleSelect_Position;
        MenuEntry smallTypeTitleSelect_MenuEntry;
        /// <summary>
        /// IsTypeShow_MenuEntry opens the dropdown. TypeShow_Shift is its current x offset, which
        /// Update animates between 0 (open) and TypeShow_Shift_Default (closed). The offset is
        /// added to the background position and to all six option positions.
        /// </summary>
        bool IsTypeShow_MenuEntry = false;
        float TypeShow_Shift;
        float TypeShow_Shift_Default;
        Vector2 TypeShowbgPosition;
        MenuEntry Chips_MenuEntry;
        MenuEntry Level_MenuEntry;
        MenuEntry FollowTo_MenuEntry;
        MenuEntry FollowFrom_MenuEntry;
        MenuEntry GiftTo_MenuEntry;
        MenuEntry GiftFrom_MenuEntry;

        /// <summary>
        /// Footer string copied from the first record of each reply; Draw prefixes it with $ or Lv.
        /// according to the kind.
        /// </summary>
        public string Now = "";

        /// <summary>
        /// Loading overlay state. isPop blocks list scrolling, row presses and kind changes, and
        /// routes taps to menuEntries_Pop. isPop_Loading_Delay is a millisecond timeout counted
        /// down in Draw. The two loading_index/loading_delay fields choose the spinner frame.
        /// </summary>
        public bool isPop = false;
        public bool isPop_Loading = false;
        public int isPop_Loading_Delay = 0;
        Texture2D bg_pop_loading;
        List<MenuEntry> menuEntries_Pop = new List<MenuEntry>();
        int isPop_Loading_loading_index = 0;
        int isPop_Loading_loading_delay = 0;

        /// <summary>
        /// When set, OnCancel exits this screen instead of navigating away, and UnloadContent
        /// restores the ad setting.
        /// </summary>
        public bool IsScreenPopUp = false;

        /// <summary>
        /// *_Select holds the tab and kind just chosen; *_Selected holds the pair whose data is on
        /// screen. They differ while a request is pending. Draw, row selection and the scroll
        /// checks read *_Selected, so the old list stays visible until the reply arrives.
        /// </summary>
        public String HighScore_Type_Select;
        public String HighScore_Type_Selected;
        public String HighScore_SmallType_Select;
        public String HighScore_SmallType_Selected;

        /// <summary>
        /// Copied from the first record of each reply, passed back with every request, and drawn in
        /// the footer as Me/All. Each shows 0 when it is not positive.
        /// </summary>
        public Int32 Me;
        public Int32 All;

        /// <summary>
        /// Per-tab state, repeated for Online, History and Friends. The dictionary caches replies
        /// keyed by kind (chips, level, follow, followed, giftsent, gifts). IsRefresh asks Update
        /// to fetch. The Slide list holds one row per cached record at the same index.
        /// Position_Y_Shift is subtracted from every row's y and settles within 0..Shift_Max once
        /// at rest.
        /// </summary>
        public Dictionary<String, List<HighScoreUser>> HighScore_Online_List_Dictionary;
        public bool HighScore_Online_List_IsRefresh = false;
        public List<Slide> HighScore_Online_Slide_List;
        public Vector2 HighScore_Online_Slide_List_IntialPosition;
        public Int32 HighScore_Online_Slide_List_IntialWidth;
        public Int32 HighScore_Online_Slide_List_IntialHeight;
        public bool HighScore_Online_Slide_List_Position_Y_Shift_Enable;
        public float HighScore_Online_Slide_List_Position_Y_Shift;
        public float HighScore_Online_Slide_List_Position_Y_Shift_Max;
        /// <summary>
        /// Gesture flags. IsMoved is set while dragging, and IsReleased after lift so Update
        /// applies momentum. IsMoved_Flag_Shift sums the drag distance, and IsMoved_Flag latches
        /// once it passes 20 px. IsMoved_Speed is the fling speed in px per second.
        /// </summary>
        public bool IsPressed_HighScore_Online;
        public bool IsMoved_HighScore_Online;
        public bool IsMoved_Flag_HighScore_Online;
        public float IsMoved_Flag_Shift_HighScore_Online;
        public float IsMoved_Speed_HighScore_Online;
        public bool IsReleased_HighScore_Online;

        public Dictionary<String, List<HighScoreUser>> HighScore_History_List_Dictionary;
        public bool HighScore_History_List_IsRefresh = false;
        public List<Slide> HighScore_History_Slide_List;
        public Vector2 HighScore_History_Slide_List_IntialPosition;
        public Int32 HighScore_History_Slide_List_IntialWidth;
        public Int32 HighScore_History_Slide_List_IntialHeight;
        public bool HighScore_History_Slide_List_Position_Y_Shift_Enable;
        public float HighScore_History_Slide_List_Position_Y_Shift;
        public float HighScore_History_Slide_List_Position_Y_Shift_Max;
        public bool IsPressed_HighScore_History;
        public bool IsMoved_HighScore_History;
        public bool IsMoved_Flag_HighScore_History;
        public float IsMoved_Flag_Shift_HighScore_History;
        public float IsMoved_Speed_HighScore_History;
        public bool IsReleased_HighScore_History;

        public Dictionary<String, List<HighScoreUser>> HighScore_Friends_List_Dictionary;
        public bool HighScore_Friends_List_IsRefresh = false;
        public List<Slide> HighScore_Friends_Slide_List;
        public Vector2 HighScore_Friends_Slide_List_IntialPosition;
        public Int32 HighScore_Friends_Slide_List_IntialWidth;
        public Int32 HighScore_Friends_Slide_List_IntialHeight;
        public bool HighScore_Friends_Slide_List_Position_Y_Shift_Enable;
        public float HighScore_Friends_Slide_List_Position_Y_Shift;
        public float HighScore_Friends_Slide_List_Position_Y_Shift_Max;
        public bool IsPressed_HighScore_Friends;
        public bool IsMoved_HighScore_Friends;
        public bool IsMoved_Flag_HighScore_Friends;
        public float IsMoved_Flag_Shift_HighScore_Friends;
        public float IsMoved_Speed_HighScore_Friends;
        public bool IsReleased_HighScore_Friends;

        /// <summary>
        /// Touch points in layout coordinates. Update scrolls by LocationPosition.Y minus
        /// PreLocationPosition.Y, then copies LocationPosition into PreLocationPosition, so each
        /// frame applies only its own movement.
        /// </summary>
        public Vector2 PreLocationPosition;
        public Vector2 LocationPosition;

        /// <summary>
        /// Pressed is the row under the current finger; Draw highlights it, and it is cleared on
        /// release or once a drag passes 20 px. Selected is the last row that opened a profile.
        /// </summary>
        public Slide HighScore_Online_Slide_Pressed;
        public Slide HighScore_Online_Slide_Selected;

        public Slide HighScore_History_Slide_Pressed;
        public Slide HighScore_History_Slide_Selected;

        public Slide HighScore_Friends_Slide_Pressed;
        public Slide HighScore_Friends_Slide_Selected;

        /// <summary>
        /// Row text colours; Color_SlideBgPressed fills the background of the pressed row.
        /// </summary>
        public Color Color_Slide_Order_String = new Color(33, 136, 208);
        public Color Color_Slide_DisplayName_String = new Color(255, 255, 255);
        public Color Color_Slide_Level_String = new Color(228, 171, 33);
        public Color Color_Slide_Account_String = new Color(33, 136, 208);
        public Color Color_SlideBgPressed = new Color(91, 158, 245);
        public Color Color_SlidePressed = new Color(255, 255, 255);

        /// <summary>
        /// Only names the screen and fixes portrait orientation; all content and state are set in
        /// LoadContent.
        /// </summary>
        public HighScoreScreen()
        {
            Name = "HighScoreScreen";
            this.Orientation = DisplayOrientation.Portrait;
        }

        /// <summary>
        /// Loads every asset synchronously, builds and registers the buttons, resets each tab's
        /// state and queues the first Online/chips fetch. The order matters: SmallTypeData_Refresh
        /// at the end reads the dictionaries created just above it.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();
            this.AccelerometerEnabled = false;

            Arial_20_Font = LoadSync<SpriteFont>("Arial_20_Font", "Fonts\\Social\\Arial_20");

            Blank = LoadSync<Texture2D>("Blank", "Textures\\Social\\Common\\blank");

            Title_bg = LoadSync<Texture2D>("Title_bg", "Textures\\Social\\Social\\Common\\title_bg");
            Shadow_up = LoadSync<Texture2D>("Shadow_up", "Textures\\Social\\Social\\Common\\shadow_up_bg");

            smallTypeTitleBG = LoadSync<Texture2D>("smallTypeTitleBG", "Textures\\Social\\Social\\HighScore\\smallTypeTitleBG");
            btn_chips_select = LoadSync<Texture2D>("btn_chips_select", "Textures\\Social\\Social\\HighScore\\btn_chips_select");
            btn_chips_select_on = LoadSync<Texture2D>("btn_chips_select_on", "Textures\\Social\\Social\\HighScore\\btn_chips_select_on");
            btn_following_select = LoadSync<Texture2D>("btn_following_select", "Textures\\Social\\Social\\HighScore\\btn_following_select");
            btn_following_select_on = LoadSync<Texture2D>("btn_following_select_on", "Textures\\Social\\Social\\HighScore\\btn_following_select_on");
            btn_giftgiven_select = LoadSync<Texture2D>("btn_giftgiven_select", "Textures\\Social\\Social\\HighScore\\btn_giftgiven_select");
            btn_giftgiven_select_on = LoadSync<Texture2D>("btn_giftgiven_select_on", "Textures\\Social\\Social\\HighScore\\btn_giftgiven_select_on");
            btn_giftreceived_select = LoadSync<Texture2D>("btn_giftreceived_select", "Textures\\Social\\Social\\HighScore\\btn_giftreceived_select");
            btn_giftreceived_select_on = LoadSync<Texture2D>("btn_giftreceived_select_on", "Textures\\Social\\Social\\HighScore\\btn_giftreceived_select_on");

            btn_level_select = LoadSync<Texture2D>("btn_level_select", "Textures\\Social\\Social\\HighScore\\btn_level_select");
            btn_level_select_on = LoadSync<Texture2D>("btn_level_select_on", "Textures\\Social\\Social\\HighScore\\btn_level_select_on");
            btn_popular_select = LoadSync<Texture2D>("btn_popular_select", "Textures\\Social\\Social\\HighScore\\btn_popular_select");
            btn_popular_select_on = LoadSync<Texture2D>("btn_popular_select_on", "Textures\\Social\\Social\\HighScore\\btn_popular_select_on");

            btn_online = LoadSync<Texture2D>("btn_online", "Textures\\Social\\Social\\HighScore\\btn_online");
            btn_online_on = LoadSync<Texture2D>("btn_online_on", "Textures\\Social\\Social\\HighScore\\btn_online_on");
            btn_history = LoadSync<Texture2D>("btn_history", "Textures\\Social\\Social\\HighScore\\btn_history");
            btn_history_on = LoadSync<Texture2D>("btn_history_on", "Textures\\Social\\Social\\HighScore\\btn_history_on");
            btn_friends = LoadSync<Texture2D>("btn_friends", "Textures\\Social\\Social\\HighScore\\btn_friends");
            btn_friends_on = LoadSync<Texture2D>("btn_friends_on", "Textures\\Social\\Social\\HighScore\\btn_friends_on");

            ico_gold = LoadSync<Texture2D>("ico_gold", "Textures\\Social\\Social\\HighScore\\ico_gold");
            ico_sliver = LoadSync<Texture2D>("ico_sliver", "Textures\\Social\\Social\\HighScore\\ico_sliver");
            ico_metal = LoadSync<Texture2D>("ico_metal", "Textures\\Social\\Social\\HighScore\\ico_metal");

            star_icon = LoadSync<Texture2D>("star_icon", "Textures\\Social\\Social\\Profile\\star_icon");
            moon_icon = LoadSync<Texture2D>("moon_icon", "Textures\\Social\\Social\\Profile\\moon_icon");
            sun_icon = LoadSync<Texture2D>("sun_icon", "Textures\\Social\\Social\\Profile\\sun_icon");

            ico_chips = LoadSync<Texture2D>("ico_chips", "Textures\\Social\\Social\\Profile\\chips_icon");

            smallTypeBG = LoadSync<Texture2D>("smallTypeBG", "Textures\\Social\\Social\\HighScore\\smallTypeBG");
            btn_chose = LoadSync<Texture2D>("btn_chose", "Textures\\Social\\Social\\HighScore\\btn_chose");
            btn_chose_on = LoadSync<Texture2D>("btn_chose_on", "Textures\\Social\\Social\\HighScore\\btn_chose_on");
            btn_chips = LoadSync<Texture2D>("btn_chips", "Textures\\Social\\Social\\HighScore\\btn_chips");
            btn_chips_on = LoadSync<Texture2D>("btn_chips_on", "Textures\\Social\\Social\\HighScore\\btn_chips_on");
            btn_level = LoadSync<Texture2D>("btn_level", "Textures\\Social\\Social\\HighScore\\btn_level");
            btn_level_on = LoadSync<Texture2D>("btn_level_on", "Textures\\Social\\Social\\HighScore\\btn_level_on");
            btn_follow0 = LoadSync<Texture2D>("btn_follow0", "Textures\\Social\\Social\\HighScore\\btn_follow0");
            btn_follow0_on = LoadSync<Texture2D>("btn_follow0_on", "Textures\\Social\\Social\\HighScore\\btn_follow0_on");
            btn_popular = LoadSync<Texture2D>("btn_popular", "Textures\\Social\\Social\\HighScore\\btn_popular");
            btn_popular_on = LoadSync<Texture2D>("btn_popular_on", "Textures\\Social\\Social\\HighScore\\btn_popular_on");
            btn_gift_given = LoadSync<Texture2D>("btn_gift_given", "Textures\\Social\\Social\\HighScore\\btn_gift_given");
            btn_gift_given_on = LoadSync<Texture2D>("btn_gift_given_on", "Textures\\Social\\Social\\HighScore\\btn_gift_given_on");
            btn_gift_received = LoadSync<Texture2D>("btn_gift_received", "Textures\\Social\\Social\\HighScore\\btn_gift_received");
            btn_gift_received_on = LoadSync<Texture2D>("btn_gift_received_on", "Textures\\Social\\Social\\HighScore\\btn_gift_received_on");

            // Recreated here, so a repeated LoadContent does not keep the buttons from an earlier
            // run.
            menuEntries = new List<MenuEntry>();

            // The three tabs sit side by side at x 0, 160 and 320 on y 72, and each one's Selected
            // event goes to one of the tab handlers.
            Online_MenuEntry = new MenuEntry(btn_online);
            Online_MenuEntry.Name = "Online_MenuEntry";
            Online_MenuEntry.Texture_Item = btn_online;
            Online_MenuEntry.Texture_AlternateItem = btn_online_on;
            Online_MenuEntry.AlternateTime = 60;
            Online_MenuEntry.Position = new Vector2(0, 72);
            Online_MenuEntry.Selected += HighScore_Online_MenuEntry_Selected;
            this.AddMenuEntry(Online_MenuEntry);

            History_MenuEntry = new MenuEntry(btn_history);
            History_MenuEntry.Name = "History_MenuEntry";
            History_MenuEntry.Texture_Item = btn_history;
            History_MenuEntry.Texture_AlternateItem = btn_history_on;
            History_MenuEntry.AlternateTime = 60;
            History_MenuEntry.Position = new Vector2(160, 72);
            History_MenuEntry.Selected += HighScore_History_MenuEntry_Selected;
            this.AddMenuEntry(History_MenuEntry);

            Friends_MenuEntry = new MenuEntry(btn_friends);
            Friends_MenuEntry.Name = "Friends_MenuEntry";
            Friends_MenuEntry.Texture_Item = btn_friends;
            Friends_MenuEntry.Texture_AlternateItem = btn_friends_on;
            Friends_MenuEntry.AlternateTime = 60;
            Friends_MenuEntry.Position = new Vector2(320, 72);
            Friends_MenuEntry.Selected += HighScore_Friends_MenuEntry_Selected;
            this.AddMenuEntry(Friends_MenuEntry);

            // Header row at y 168: the DisplayName text at x 27, the Level text at x 221 and the
            // dropdown button at x 402, with the button's origin set to half its texture size.
            smallTypeTitleBG_Position = new Vector2(0, 132);
            smallTypeTitleName_Position = new Vector2(27, 168);
            smallTypeTitleLevel_Position = new Vector2(221, 168);
            smallTypeTitleSelect_Position = new Vector2(402, 168);
            smallTypeTitleSelect_MenuEntry = new MenuEntry(btn_chips_select);
            smallTypeTitleSelect_MenuEntry.Name = "smallTypeTitleSelect_MenuEntry";
            smallTypeTitleSelect_MenuEntry.Texture_Item = btn_chips_select;
            smallTypeTitleSelect_MenuEntry.Texture_AlternateItem = btn_chips_select_on;
            smallTypeTitleSelect_MenuEntry.AlternateTime = 60;
            smallTypeTitleSelect_MenuEntry.Position = smallTypeTitleSelect_Position;
            smallTypeTitleSelect_MenuEntry.Origin_Position = new Vector2((Single)btn_chips_select.Width, (Single)btn_chips_select.Height) / 2;
            smallTypeTitleSelect_MenuEntry.Selected += smallTypeTitleSelect_MenuEntry_Selected;
            this.AddMenuEntry(smallTypeTitleSelect_MenuEntry);

            // The dropdown starts closed: a TypeShow_Shift of 200 places the options 200 px right
            // of their IntialPosition.
            IsTypeShow_MenuEntry = false;
            TypeShow_Shift_Default = 200;
            TypeShow_Shift = TypeShow_Shift_Default;
            TypeShowbgPosition = new Vector2(290, 206);

            // Options stack downward from (298, 206), each IntialPosition one texture height plus
            // 5 px below the previous one. For example, with 40 px-high buttons, Level sits at y
            // 251 and FollowTo at y 296. Update recomputes each Position every frame.
            Chips_MenuEntry = new MenuEntry(btn_chips);
            Chips_MenuEntry.Name = "Chips_MenuEntry";
            Chips_MenuEntry.Texture_Item = btn_chips;
            Chips_MenuEntry.Texture_AlternateItem = btn_chips_on;
            Chips_MenuEntry.AlternateTime = 60;
            Chips_MenuEntry.IntialPosition = new Vector2(298, 206);
            Chips_MenuEntry.Position = Chips_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            Chips_MenuEntry.Selected += Chips_MenuEntry_Selected;
            this.AddMenuEntry(Chips_MenuEntry);

            Level_MenuEntry = new MenuEntry(btn_level);
            Level_MenuEntry.Name = "Chips_MenuEntry";
            Level_MenuEntry.Texture_Item = btn_level;
            Level_MenuEntry.Texture_AlternateItem = btn_level_on;
            Level_MenuEntry.AlternateTime = 60;
            Level_MenuEntry.IntialPosition = Chips_MenuEntry.IntialPosition + new Vector2(0, Chips_MenuEntry.Texture_Item.Height + 5);
            Level_MenuEntry.Position = Level_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            Level_MenuEntry.Selected += Level_MenuEntry_Selected;
            this.AddMenuEntry(Level_MenuEntry);

            FollowTo_MenuEntry = new MenuEntry(btn_follow0);
            FollowTo_MenuEntry.Name = "FollowTo_MenuEntry";
            FollowTo_MenuEntry.Texture_Item = btn_follow0;
            FollowTo_MenuEntry.Texture_AlternateItem = btn_follow0_on;
            FollowTo_MenuEntry.AlternateTime = 60;
            FollowTo_MenuEntry.IntialPosition = Level_MenuEntry.IntialPosition + new Vector2(0, Level_MenuEntry.Texture_Item.Height + 5);
            FollowTo_MenuEntry.Position = FollowTo_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            FollowTo_MenuEntry.Selected += FollowTo_MenuEntry_Selected;
            this.AddMenuEntry(FollowTo_MenuEntry);

            // FollowFrom is drawn with the popular textures and selects the followed kind.
            FollowFrom_MenuEntry = new MenuEntry(btn_popular);
            FollowFrom_MenuEntry.Name = "FollowFrom_MenuEntry";
            FollowFrom_MenuEntry.Texture_Item = btn_popular;
            FollowFrom_MenuEntry.Texture_AlternateItem = btn_popular_on;
            FollowFrom_MenuEntry.AlternateTime = 60;
            FollowFrom_MenuEntry.IntialPosition = FollowTo_MenuEntry.IntialPosition + new Vector2(0, FollowTo_MenuEntry.Texture_Item.Height + 5);
            FollowFrom_MenuEntry.Position = FollowFrom_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            FollowFrom_MenuEntry.Selected += FollowFrom_MenuEntry_Selected;
            this.AddMenuEntry(FollowFrom_MenuEntry);

            GiftTo_MenuEntry = new MenuEntry(btn_gift_given);
            GiftTo_MenuEntry.Name = "GiftTo_MenuEntry";
            GiftTo_MenuEntry.Texture_Item = btn_gift_given;
            GiftTo_MenuEntry.Texture_AlternateItem = btn_gift_given_on;
            GiftTo_MenuEntry.AlternateTime = 60;
            GiftTo_MenuEntry.IntialPosition = FollowFrom_MenuEntry.IntialPosition + new Vector2(0, FollowFrom_MenuEntry.Texture_Item.Height + 5);
            GiftTo_MenuEntry.Position = GiftTo_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0); 
            GiftTo_MenuEntry.Selected += GiftTo_MenuEntry_Selected;
            this.AddMenuEntry(GiftTo_MenuEntry);

            GiftFrom_MenuEntry = new MenuEntry(btn_gift_received);
            GiftFrom_MenuEntry.Name = "GiftFrom_MenuEntry";
            GiftFrom_MenuEntry.Texture_Item = btn_gift_received;
            GiftFrom_MenuEntry.Texture_AlternateItem = btn_gift_received_on;
            GiftFrom_MenuEntry.AlternateTime = 60;
            GiftFrom_MenuEntry.IntialPosition = GiftTo_MenuEntry.IntialPosition + new Vector2(0, GiftTo_MenuEntry.Texture_Item.Height + 5);
            GiftFrom_MenuEntry.Position = GiftFrom_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            GiftFrom_MenuEntry.Selected += GiftFrom_MenuEntry_Selected;
            this.AddMenuEntry(GiftFrom_MenuEntry);

            // The spinner texture and the popup list are ready before any fetch can call
            // LoadingPop.
            bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");
            menuEntries_Pop = new List<MenuEntry>();
            IntialPop();

            // The back key goes through OnCancel, which closes an open dropdown before leaving the
            // screen.
            this.BackKeyPressed += OnCancel;

            // Registers this screen on GameClient.highScoreScreen; UnloadContent clears the
            // registration again.
            GameClient.highScoreScreen = this;

            // Select starts empty and Selected starts at Online, so the Online list area is drawn,
            // still empty, before the first reply arrives.
            HighScore_Type_Select = "";
            HighScore_Type_Selected = "Online";
            HighScore_SmallType_Select = "";
            HighScore_SmallType_Selected = "";
            TypeShow_Shift = TypeShow_Shift_Default;

            // Each tab's block sets an empty cache and no rows. Rows start at y 200, are 480 wide
            // and 78 high, with no scroll and no gesture in progress.
            HighScore_Online_List_Dictionary = new Dictionary<String, List<HighScoreUser>>();
            HighScore_Online_List_IsRefresh = false;
            HighScore_Online_Slide_List = null;
            HighScore_Online_Slide_List_IntialPosition = new Vector2(0, 200);
            HighScore_Online_Slide_List_IntialWidth = 480;
            HighScore_Online_Slide_List_IntialHeight = 78;
            HighScore_Online_Slide_List_Position_Y_Shift_Enable = false;
            HighScore_Online_Slide_List_Position_Y_Shift = 0;
            HighScore_Online_Slide_List_Position_Y_Shift_Max = 0;
            IsPressed_HighScore_Online = false;
            IsMoved_HighScore_Online = false;
            IsMoved_Flag_HighScore_Online = false;
            IsMoved_Flag_Shift_HighScore_Online = 0;
            IsMoved_Speed_HighScore_Online = 0;
            IsReleased_HighScore_Online = false;

            HighScore_History_List_Dictionary = new Dictionary<String, List<HighScoreUser>>();
            HighScore_History_List_IsRefresh = false;
            HighScore_History_Slide_List = null;
            HighScore_History_Slide_List_IntialPosition = new Vector2(0, 200);
            HighScore_History_Slide_List_IntialWidth = 480;
            HighScore_History_Slide_List_IntialHeight = 78;
            HighScore_History_Slide_List_Position_Y_Shift_Enable = false;
            HighScore_History_Slide_List_Position_Y_Shift = 0;
            HighScore_History_Slide_List_Position_Y_Shift_Max = 0;
            IsPressed_HighScore_History = false;
            IsMoved_HighScore_History = false;
            IsMoved_Flag_HighScore_History = false;
            IsMoved_Flag_Shift_HighScore_History = 0;
            IsMoved_Speed_HighScore_History = 0;
            IsReleased_HighScore_History = false;

            HighScore_Friends_List_Dictionary = new Dictionary<String, List<HighScoreUser>>();
            HighScore_Friends_List_IsRefresh = false;
            HighScore_Friends_Slide_List = null;
            HighScore_Friends_Slide_List_IntialPosition = new Vector2(0, 200);
            HighScore_Friends_Slide_List_IntialWidth = 480;
            HighScore_Friends_Slide_List_IntialHeight = 78;
            HighScore_Friends_Slide_List_Position_Y_Shift_Enable = false;
            HighScore_Friends_Slide_List_Position_Y_Shift = 0;
            HighScore_Friends_Slide_List_Position_Y_Shift_Max = 0;
            IsPressed_HighScore_Friends = false;
            IsMoved_HighScore_Friends = false;
            IsMoved_Flag_HighScore_Friends = false;
            IsMoved_Flag_Shift_HighScore_Friends = 0;
            IsMoved_Speed_HighScore_Friends = 0;
            IsReleased_HighScore_Friends = false;

            // Queues the first fetch. With an empty cache, SmallTypeData_Refresh only sets
            // HighScore_Online_List_IsRefresh, and the request goes out in a later Update once the
            // client is connected and logged in.
            HighScore_Type_Select = "Online";
            HighScore_SmallType_Select = "chips";
            SmallTypeData_Refresh();

            PreLocationPosition = new Vector2(0, 0);
            LocationPosition = new Vector2(0, 0);

            (Context as RallaVia.MelralixSlotsOnline).SetAd("");
            // TransformMatrix equals Config.MatrixDisplay, so HandleInput's inverse transform and
            // the clipped list batch use the same mapping as the fixed batches in Draw.
            TransformMatrix = Config.MatrixDisplay;
        }

        /// <summary>
        /// Drops the GameClient registration first. When the screen was shown as a popup, it
        /// restores the ad setting replaced in LoadContent, using Config.referenceAdPositionName.
        /// </summary>
        public override void UnloadContent()
        {
            GameClient.highScoreScreen = null;
            base.UnloadContent();

            if (IsScreenPopUp)
            {
                (Context as RallaVia.MelralixSlotsOnline).SetAd(Config.referenceAdPositionName);
            }
        }

        /// <summary>
        /// Click sound played whenever HandleInput marks a button pressed.
        /// </summary>
        public void MenuEntry_Sound()
        {
            AudioManager.Current.PlaySoundEffect("button_click");
        }

        /// <summary>
        /// Adds a button once; a repeated add is ignored, so no button is hit-tested or drawn
        /// twice.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
                menuEntries.Add(item);
        }

        /// <summary>
        /// Resets the button with IntialMenuEntry before removing it, so it is not left pressed;
        /// removing a button that is not in the list does nothing.
        /// </summary>
        public void RemoveMenuEntry(MenuEntry item)
        {
            if (menuEntries.Contains(item))
            {
                item.IntialMenuEntry();
                menuEntries.Remove(item);
            }
        }

        /// <summary>
        /// Index into menuEntries, taken from HandleInput's loop in the same call, so it matches
        /// the button under the release.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = true;
        }

        protected virtual void OnReleaseEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = false;
        }

        /// <summary>
        /// Popup counterparts of the methods above, working on menuEntries_Pop; HandleInput routes
        /// presses here while isPop is set.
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
        /// Closes any overlay: clears isPop, the loading flag, the timeout and all popup buttons.
        /// Called by each reply callback, by Draw when the timeout runs out, and by LoadingPop
        /// before it reopens the overlay.
        /// </summary>
        public void IntialPop()
        {
            isPop = false;
            isPop_Loading = false;
            isPop_Loading_Delay = 0;
            menuEntries_Pop.Clear();
        }

        /// <summary>
        /// Runs from Update while the flag is set. If not logged in, it returns with the flag still
        /// set, so the check repeats every frame until login. Otherwise it clears the flag first so
        /// that one request goes out, opens the loading overlay, and asks for the Online list of
        /// the pending kind, passing 1, 50 and the current Me and All.
        /// </summary>
        public void HighScore_Online_List_Refresh()
        {
            if (!HighScore_Online_List_IsRefresh)
            {
                return;
            }
            if (!RallaVia.GameClients.GameClient.IsConnectedLogined)
            {
                return;
            }
            HighScore_Online_List_IsRefresh = false;
            LoadingPop();
            Config.gameClient.HighScore_Online(HighScore_SmallType_Select, 1, 50, Me, All);
        }

        /// <summary>
        /// Online reply handler. It closes the overlay, and on a null or empty reply returns
        /// without touching the cache or the Selected values, so the previous list stays on screen
        /// and a later selection of that kind asks again. Otherwise it caches the reply and
        /// rebuilds the rows.
        /// </summary>
        public void OnHighScore_Online_List_Refresh(List<HighScoreUser> inHighScoreUser_List)
        {
            IntialPop();
            if (inHighScoreUser_List == null || inHighScoreUser_List.Count <= 0)
            {
                return;
            }

            // Committing Select into Selected here makes Draw and row selection switch to the new
            // tab and kind together with the new data.
            HighScore_Type_Selected = HighScore_Type_Select;
            HighScore_SmallType_Selected = HighScore_SmallType_Select;

            BigTypeMenuEntry_Refresh();
            SmallTypeMenuEntry_Refresh();

            // The entry is created if missing, replaced if null, then cleared, so after the loop
            // below it holds exactly the reply's records in order.
            if (!HighScore_Online_List_Dictionary.ContainsKey(HighScore_SmallType_Selected))
            {
                HighScore_Online_List_Dictionary.Add(HighScore_SmallType_Selected, new List<HighScoreUser>());
            }
            if (HighScore_Online_List_Dictionary[HighScore_SmallType_Selected] == null)
            {
                HighScore_Online_List_Dictionary[HighScore_SmallType_Selected] = new List<HighScoreUser>();
            }
            HighScore_Online_List_Dictionary[HighScore_SmallType_Selected].Clear();

            if (inHighScoreUser_List != null && inHighScoreUser_List.Count > 0)
            {
                for (Int32 i = 0; i < inHighScoreUser_List.Count; i++)
                {
                    // Me, All and Now are taken from the first record only; the copies carried by
                    // later records are ignored.
                    if (i == 0)
                    {
                        Me = inHighScoreUser_List[i].Me;
                        All = inHighScoreUser_List[i].All;
                        Now = inHighScoreUser_List[i].Now;
                    }
                    HighScore_Online_List_Dictionary[HighScore_SmallType_Selected].Add(inHighScoreUser_List[i]);
                }
            }

            HighScore_Online_Slide_List_Intial();
        }

        /// <summary>
        /// Rebuilds the Online rows from the cache for the pending kind, and returns if nothing is
        /// cached. It scrolls back to the top, commits Select into Selected and refreshes the tab
        /// and dropdown textures. It then creates one Slide per record, with Index equal to the
        /// record's list position, which Draw and row selection use to find the record.
        /// </summary>
        public void HighScore_Online_Slide_List_Intial()
        {
            if (!HighScore_Online_List_Dictionary.ContainsKey(HighScore_SmallType_Select)
            || HighScore_Online_List_Dictionary[HighScore_SmallType_Select] == null)
            {
                return;
            }

            HighScore_Online_Slide_List_Position_Y_Shift = 0;

            HighScore_Type_Selected = HighScore_Type_Select;
            HighScore_SmallType_Selected = HighScore_SmallType_Select;

            BigTypeMenuEntry_Refresh();
            SmallTypeMenuEntry_Refresh();

            if (HighScore_Online_Slide_List == null)
            {
                HighScore_Online_Slide_List = new List<Slide>();
            }
            HighScore_Online_Slide_List.Clear();

            if (HighScore_Online_List_Dictionary[HighScore_SmallType_Selected].Count > 0)
            {
                for (Int32 i = 0; i < HighScore_Online_List_Dictionary[HighScore_SmallType_Selected].Count; i++)
                {
                    HighScoreUser TargetHighScoreUser = HighScore_Online_List_Dictionary[HighScore_SmallType_Selected][i];
                    if (i == 0)
                    {
                        Me = TargetHighScoreUser.Me;
                        All = TargetHighScoreUser.All;
                        Now = TargetHighScoreUser.Now;
                    }
                    Slide NewSlide = new Slide();
                    NewSlide.Index = i;
                    NewSlide.SlideWidth = HighScore_Online_Slide_List_IntialWidth;
                    NewSlide.SlideHeight = HighScore_Online_Slide_List_IntialHeight;

                    // Rows stack 78 px apart from y 200: index 0 at 200, index 1 at 278, index 3
                    // at 434.
                    if (i == 0)
                        NewSlide.IntialPosition = HighScore_Online_Slide_List_IntialPosition;
                    else
                        NewSlide.IntialPosition = new Vector2(HighScore_Online_Slide_List_IntialPosition.X, HighScore_Online_Slide_List[i - 1].IntialPosition.Y + 78);

                    HighScore_Online_Slide_List.Add(NewSlide);
                }
            }

            // Recomputes every row position and then the scroll limit from them.
            HighScore_Online_Slide_List_IntialPosition_Refresh();
        }

        /// <summary>
        /// Clears every Online gesture flag and the accumulated drag distance; HandleInput calls it
        /// on each press in the list band, so each gesture starts fresh.
        /// </summary>
        public void HighScore_Online_Animation_Imtial()
        {
            IsPressed_HighScore_Online = false;
            IsMoved_HighScore_Online = false;
            IsMoved_Flag_HighScore_Online = false;
            IsMoved_Flag_Shift_HighScore_Online = 0;
            IsMoved_Speed_HighScore_Online = 0;
            IsReleased_HighScore_Online = false;
        }

        public void HighScore_Online_Slide_List_Pressed(Slide inHighScore_Online_Slide_Pressed)
        {
            HighScore_Online_Slide_Pressed = inHighScore_Online_Slide_Pressed;
        }

        /// <summary>
        /// Update calls this once a drag passes 20 px, so lifting the finger after scrolling does
        /// not open a profile.
        /// </summary>
        public void HighScore_Online_Slide_List_UnPressed()
        {
            HighScore_Online_Slide_Pressed = null;
        }

        /// <summary>
        /// Opens a profile for the pressed Online row. It returns when nothing is pressed, when the
        /// cached list is null or empty, or when the row's Index lies past its end; for example,
        /// Index 5 needs a Count of at least 6.
        /// </summary>
        public void HighScore_Online_Slide_List_Select()
        {
            if (HighScore_Online_Slide_Pressed == null)
            {
                return;
            }
            if (HighScore_Online_List_Dictionary[HighScore_SmallType_Selected] == null
             || HighScore_Online_List_Dictionary[HighScore_SmallType_Selected].Count <= 0
             || HighScore_Online_List_Dictionary[HighScore_SmallType_Selected].Count < HighScore_Online_Slide_Pressed.Index + 1)
            {
                return;
            }
            HighScoreUser TargetHighScoreUser = null;
            // An exception from the lookup leaves the record null, which the check below turns
            // into a plain return.
            try
            {
                TargetHighScoreUser = HighScore_Online_List_Dictionary[HighScore_SmallType_Selected][HighScore_Online_Slide_Pressed.Index];
            }
            catch (Exception)
            {
            }
            if (TargetHighScoreUser == null)
            {
                return;
            }

            HighScore_Online_Slide_Selected = HighScore_Online_Slide_Pressed;
            // A row whose AEUserID equals GameClient.IntialUserInfo.UserID opens MyProfileScreen;
            // any other row opens ProfileScreen for that AEUserID. Both are pushed with Popup and
            // flagged IsScreenPopUp.
            if (TargetHighScoreUser.AEUserID == GameClient.IntialUserInfo.UserID)
            {
                MyProfileScreen newMyProfileScreen = new MyProfileScreen();
                newMyProfileScreen.IsScreenPopUp = true;
                Popup(newMyProfileScreen);
            }
            else
            {
                ProfileScreen newProfileScreen = new ProfileScreen();
                newProfileScreen.IsScreenPopUp = true;
                newProfileScreen.AEUserID = TargetHighScoreUser.AEUserID;
                Popup(newProfileScreen);
            }
        }

        /// <summary>
        /// Rewrites each row's IntialPosition from the list start, 78 px apart, then refreshes the
        /// scroll limit. The spacing is the literal 78, not SlideHeight.
        /// </summary>
        public void HighScore_Online_Slide_List_IntialPosition_Refresh()
        {
            if (HighScore_Online_Slide_List != null && HighScore_Online_Slide_List.Count > 0)
            {
                for (Int32 i = 0; i < HighScore_Online_Slide_List.Count; i++)
                {
                    Slide TargetSlide = HighScore_Online_Slide_List[i];

                    if (i == 0)
                        TargetSlide.IntialPosition = HighScore_Online_Slide_List_IntialPosition;
                    else
                        TargetSlide.IntialPosition = new Vector2(HighScore_Online_Slide_List_IntialPosition.X, HighScore_Online_Slide_List[i - 1].IntialPosition.Y + 78);
                }
            }

            HighScore_Online_Slide_List_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// The scroll limit is the span from the first row's top to the last row's bottom, minus a
        /// 520 px view, floored at 0. With 50 rows: 49 × 78 + 78 = 3900, minus 520 gives 3380. Six
        /// rows span 468, below 520, so the limit is 0 and the list rests at the top; seven rows
        /// give 546 - 520 = 26.
        /// </summary>
        public void HighScore_Online_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            HighScore_Online_Slide_List_Position_Y_Shift_Max = 0;
            if (HighScore_Online_Slide_List != null && HighScore_Online_Slide_List.Count > 0)
            {
                HighScore_Online_Slide_List_Position_Y_Shift_Max = HighScore_Online_Slide_List[HighScore_Online_Slide_List.Count - 1].IntialPosition.Y - HighScore_Online_Slide_List[0].IntialPosition.Y + HighScore_Online_Slide_List[HighScore_Online_Slide_List.Count - 1].SlideHeight;
            }
            HighScore_Online_Slide_List_Position_Y_Shift_Max = HighScore_Online_Slide_List_Position_Y_Shift_Max - 520;
            if (HighScore_Online_Slide_List_Position_Y_Shift_Max <= 0)
            {
                HighScore_Online_Slide_List_Position_Y_Shift_Max = 0;
            }
        }

        /// <summary>
        /// History fetch, the same as the Online one but with no login check, so the request is
        /// sent as soon as Update sees the flag.
        /// </summary>
        public void HighScore_History_List_Refresh()
        {
            if (!HighScore_History_List_IsRefresh)
            {
                return;
            }
            HighScore_History_List_IsRefresh = false;
            LoadingPop();
            Config.gameClient.HighScore_History(HighScore_SmallType_Select, 1, 50, Me, All);
        }

        /// <summary>
        /// History reply handler with the same steps as the Online one; it does not refresh the
        /// button textures itself, because HighScore_History_Slide_List_Intial does that right
        /// after.
        /// </summary>
        public void OnHighScore_History_List_Refresh(List<HighScoreUser> inHighScoreUser_List)
        {
            IntialPop();
            if (inHighScoreUser_List == null || inHighScoreUser_List.Count <= 0)
            {
                return;
            }

            HighScore_Type_Selected = HighScore_Type_Select;
            HighScore_SmallType_Selected = HighScore_SmallType_Select;

            if (!HighScore_History_List_Dictionary.ContainsKey(HighScore_SmallType_Selected))
            {
                HighScore_History_List_Dictionary.Add(HighScore_SmallType_Selected, new List<HighScoreUser>());
            }
            if (HighScore_History_List_Dictionary[HighScore_SmallType_Selected] == null)
            {
                HighScore_History_List_Dictionary[HighScore_SmallType_Selected] = new List<HighScoreUser>();
            }
            HighScore_History_List_Dictionary[HighScore_SmallType_Selected].Clear();

            if (inHighScoreUser_List != null && inHighScoreUser_List.Count > 0)
            {
                for (Int32 i = 0; i < inHighScoreUser_List.Count; i++)
                {
                    if (i == 0)
                    {
                        Me = inHighScoreUser_List[i].Me;
                        All = inHighScoreUser_List[i].All;
                        Now = inHighScoreUser_List[i].Now;
                    }
                    HighScore_History_List_Dictionary[HighScore_SmallType_Selected].Add(inHighScoreUser_List[i]);
                }
            }

            HighScore_History_Slide_List_Intial();
        }

        /// <summary>
        /// History row builder, following the same rules as the Online one: scroll to top, commit
        /// Selected, rows 78 px apart from y 200, then positions and scroll limit.
        /// </summary>
        public void HighScore_History_Slide_List_Intial()
        {
            if (!HighScore_History_List_Dictionary.ContainsKey(HighScore_SmallType_Select)
            || HighScore_History_List_Dictionary[HighScore_SmallType_Select] == null)
            {
                return;
            }

            HighScore_History_Slide_List_Position_Y_Shift = 0;

            HighScore_Type_Selected = HighScore_Type_Select;
            HighScore_SmallType_Selected = HighScore_SmallType_Select;

            BigTypeMenuEntry_Refresh();
            SmallTypeMenuEntry_Refresh();

            if (HighScore_History_Slide_List == null)
            {
                HighScore_History_Slide_List = new List<Slide>();
            }
            HighScore_History_Slide_List.Clear();

            if (HighScore_History_List_Dictionary[HighScore_SmallType_Selected].Count > 0)
            {
                for (Int32 i = 0; i < HighScore_History_List_Dictionary[HighScore_SmallType_Selected].Count; i++)
                {
                    HighScoreUser TargetHighScoreUser = HighScore_History_List_Dictionary[HighScore_SmallType_Selected][i];
                    if (i == 0)
                    {
                        Me = TargetHighScoreUser.Me;
                        All = TargetHighScoreUser.All;
                        Now = TargetHighScoreUser.Now;
                    }
                    Slide NewSlide = new Slide();
                    NewSlide.Index = i;
                    NewSlide.SlideWidth = HighScore_History_Slide_List_IntialWidth;
                    NewSlide.SlideHeight = HighScore_History_Slide_List_IntialHeight;

                    if (i == 0)
                        NewSlide.IntialPosition = HighScore_History_Slide_List_IntialPosition;
                    else
                        NewSlide.IntialPosition = new Vector2(HighScore_History_Slide_List_IntialPosition.X, HighScore_History_Slide_List[i - 1].IntialPosition.Y + 78);

                    HighScore_History_Slide_List.Add(NewSlide);
                }
            }

            HighScore_History_Slide_List_IntialPosition_Refresh();
        }

        /// <summary>
        /// Resets the History gesture state at each press in the list band.
        /// </summary>
        public void HighScore_History_Animation_Imtial()
        {
            IsPressed_HighScore_History = false;
            IsMoved_HighScore_History = false;
            IsMoved_Flag_HighScore_History = false;
            IsMoved_Flag_Shift_HighScore_History = 0;
            IsMoved_Speed_HighScore_History = 0;
            IsReleased_HighScore_History = false;
        }

        public void HighScore_History_Slide_List_Pressed(Slide inHighScore_History_Slide_Pressed)
        {
            HighScore_History_Slide_Pressed = inHighScore_History_Slide_Pressed;
        }

        public void HighScore_History_Slide_List_UnPressed()
        {
            HighScore_History_Slide_Pressed = null;
        }

        /// <summary>
        /// Opens a profile for the pressed History row under the same bounds checks and user ID
        /// comparison as the Online version.
        /// </summary>
        public void HighScore_History_Slide_List_Select()
        {
            if (HighScore_History_Slide_Pressed == null)
            {
                return;
            }
            if (HighScore_History_List_Dictionary[HighScore_SmallType_Selected] == null
             || HighScore_History_List_Dictionary[HighScore_SmallType_Selected].Count <= 0
             || HighScore_History_List_Dictionary[HighScore_SmallType_Selected].Count < HighScore_History_Slide_Pressed.Index + 1)
            {
                return;
            }
            HighScoreUser TargetHighScoreUser = null;
            try
            {
                TargetHighScoreUser = HighScore_History_List_Dictionary[HighScore_SmallType_Selected][HighScore_History_Slide_Pressed.Index];
            }
            catch (Exception)
            {
            }
            if (TargetHighScoreUser == null)
            {
                return;
            }

            HighScore_History_Slide_Selected = HighScore_History_Slide_Pressed;
            if (TargetHighScoreUser.AEUserID == GameClient.IntialUserInfo.UserID)
            {
                MyProfileScreen newMyProfileScreen = new MyProfileScreen();
                newMyProfileScreen.IsScreenPopUp = true;
                Popup(newMyProfileScreen);
            }
            else
            {
                ProfileScreen newProfileScreen = new ProfileScreen();
                newProfileScreen.IsScreenPopUp = true;
                newProfileScreen.AEUserID = TargetHighScoreUser.AEUserID;
                Popup(newProfileScreen);
            }
        }

        /// <summary>
        /// Lays History rows out 78 px apart and recomputes their scroll limit.
        /// </summary>
        public void HighScore_History_Slide_List_IntialPosition_Refresh()
        {
            if (HighScore_History_Slide_List != null && HighScore_History_Slide_List.Count > 0)
            {
                for (Int32 i = 0; i < HighScore_History_Slide_List.Count; i++)
                {
                    Slide TargetSlide = HighScore_History_Slide_List[i];

                    if (i == 0)
                        TargetSlide.IntialPosition = HighScore_History_Slide_List_IntialPosition;
                    else
                        TargetSlide.IntialPosition = new Vector2(HighScore_History_Slide_List_IntialPosition.X, HighScore_History_Slide_List[i - 1].IntialPosition.Y + 78);
                }
            }

            HighScore_History_Slide_List_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// History scroll limit: content span minus 520, floored at 0, as in the Online example.
        /// </summary>
        public void HighScore_History_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            HighScore_History_Slide_List_Position_Y_Shift_Max = 0;
            if (HighScore_History_Slide_List != null && HighScore_History_Slide_List.Count > 0)
            {
                HighScore_History_Slide_List_Position_Y_Shift_Max = HighScore_History_Slide_List[HighScore_History_Slide_List.Count - 1].IntialPosition.Y - HighScore_History_Slide_List[0].IntialPosition.Y + HighScore_History_Slide_List[HighScore_History_Slide_List.Count - 1].SlideHeight;
            }
            HighScore_History_Slide_List_Position_Y_Shift_Max = HighScore_History_Slide_List_Position_Y_Shift_Max - 520;
            if (HighScore_History_Slide_List_Position_Y_Shift_Max <= 0)
            {
                HighScore_History_Slide_List_Position_Y_Shift_Max = 0;
            }
        }

        /// <summary>
        /// Friends fetch, like the History one, with no login check.
        /// </summary>
        public void HighScore_Friends_List_Refresh()
        {
            if (!HighScore_Friends_List_IsRefresh)
            {
                return;
            }
            HighScore_Friends_List_IsRefresh = false;
            LoadingPop();
            Config.gameClient.HighScore_Friends(HighScore_SmallType_Select, 1, 50, Me, All);
        }

        /// <summary>
        /// Friends reply handler: closes the overlay, ignores null or empty replies, caches the
        /// reply under the kind and rebuilds rows.
        /// </summary>
        public void OnHighScore_Friends_List_Refresh(List<HighScoreUser> inHighScoreUser_List)
        {
            IntialPop();
            if (inHighScoreUser_List == null || inHighScoreUser_List.Count <= 0)
            {
                return;
            }

            HighScore_Type_Selected = HighScore_Type_Select;
            HighScore_SmallType_Selected = HighScore_SmallType_Select;

            BigTypeMenuEntry_Refresh();
            SmallTypeMenuEntry_Refresh();

            if (!HighScore_Friends_List_Dictionary.ContainsKey(HighScore_SmallType_Selected))
            {
                HighScore_Friends_List_Dictionary.Add(HighScore_SmallType_Selected, new List<HighScoreUser>());
            }
            if (HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected] == null)
            {
                HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected] = new List<HighScoreUser>();
            }
            HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected].Clear();

            if (inHighScoreUser_List != null && inHighScoreUser_List.Count > 0)
            {
                for (Int32 i = 0; i < inHighScoreUser_List.Count; i++)
                {
                    if (i == 0)
                    {
                        Me = inHighScoreUser_List[i].Me;
                        All = inHighScoreUser_List[i].All;
                        Now = inHighScoreUser_List[i].Now;
                    }
                    HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected].Add(inHighScoreUser_List[i]);
                }
            }

            HighScore_Friends_Slide_List_Intial();
        }

        /// <summary>
        /// Friends row builder, following the same layout and commit rules as the Online one.
        /// </summary>
        public void HighScore_Friends_Slide_List_Intial()
        {
            if (!HighScore_Friends_List_Dictionary.ContainsKey(HighScore_SmallType_Select)
            || HighScore_Friends_List_Dictionary[HighScore_SmallType_Select] == null)
            {
                return;
            }

            HighScore_Friends_Slide_List_Position_Y_Shift = 0;

            HighScore_Type_Selected = HighScore_Type_Select;
            HighScore_SmallType_Selected = HighScore_SmallType_Select;

            BigTypeMenuEntry_Refresh();
            SmallTypeMenuEntry_Refresh();

            if (HighScore_Friends_Slide_List == null)
            {
                HighScore_Friends_Slide_List = new List<Slide>();
            }
            HighScore_Friends_Slide_List.Clear();

            if (HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected].Count > 0)
            {
                for (Int32 i = 0; i < HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected].Count; i++)
                {
                    HighScoreUser TargetHighScoreUser = HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected][i];
                    if (i == 0)
                    {
                        Me = TargetHighScoreUser.Me;
                        All = TargetHighScoreUser.All;
                        Now = TargetHighScoreUser.Now;
                    }
                    Slide NewSlide = new Slide();
                    NewSlide.Index = i;
                    NewSlide.SlideWidth = HighScore_Friends_Slide_List_IntialWidth;
                    NewSlide.SlideHeight = HighScore_Friends_Slide_List_IntialHeight;

                    if (i == 0)
                        NewSlide.IntialPosition = HighScore_Friends_Slide_List_IntialPosition;
                    else
                        NewSlide.IntialPosition = new Vector2(HighScore_Friends_Slide_List_IntialPosition.X, HighScore_Friends_Slide_List[i - 1].IntialPosition.Y + 78);

                    HighScore_Friends_Slide_List.Add(NewSlide);
                }
            }

            HighScore_Friends_Slide_List_IntialPosition_Refresh();
        }

        /// <summary>
        /// Resets the Friends gesture state at each press in the list band.
        /// </summary>
        public void HighScore_Friends_Animation_Imtial()
        {
            IsPressed_HighScore_Friends = false;
            IsMoved_HighScore_Friends = false;
            IsMoved_Flag_HighScore_Friends = false;
            IsMoved_Flag_Shift_HighScore_Friends = 0;
            IsMoved_Speed_HighScore_Friends = 0;
            IsReleased_HighScore_Friends = false;
        }

        public void HighScore_Friends_Slide_List_Pressed(Slide inHighScore_Friends_Slide_Pressed)
        {
            HighScore_Friends_Slide_Pressed = inHighScore_Friends_Slide_Pressed;
        }

        public void HighScore_Friends_Slide_List_UnPressed()
        {
            HighScore_Friends_Slide_Pressed = null;
        }

        /// <summary>
        /// Opens a profile for the pressed Friends row, with the same checks as the other tabs.
        /// </summary>
        public void HighScore_Friends_Slide_List_Select()
        {
            if (HighScore_Friends_Slide_Pressed == null)
            {
                return;
            }
            if (HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected] == null
             || HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected].Count <= 0
             || HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected].Count < HighScore_Friends_Slide_Pressed.Index + 1)
            {
                return;
            }
            HighScoreUser TargetHighScoreUser = null;
            try
            {
                TargetHighScoreUser = HighScore_Friends_List_Dictionary[HighScore_SmallType_Selected][HighScore_Friends_Slide_Pressed.Index];
            }
            catch (Exception)
            {
            }
            if (TargetHighScoreUser == null)
            {
                return;
            }

            HighScore_Friends_Slide_Selected = HighScore_Friends_Slide_Pressed;
            if (TargetHighScoreUser.AEUserID == GameClient.IntialUserInfo.UserID)
            {
                MyProfileScreen newMyProfileScreen = new MyProfileScreen();
                newMyProfileScreen.IsScreenPopUp = true;
                Popup(newMyProfileScreen);
            }
            else
            {
                ProfileScreen newProfileScreen = new ProfileScreen();
                newProfileScreen.IsScreenPopUp = true;
                newProfileScreen.AEUserID = TargetHighScoreUser.AEUserID;
                Popup(newProfileScreen);
            }
        }

        /// <summary>
        /// Lays Friends rows out 78 px apart and recomputes their scroll limit.
        /// </summary>
        public void HighScore_Friends_Slide_List_IntialPosition_Refresh()
        {
            if (HighScore_Friends_Slide_List != null && HighScore_Friends_Slide_List.Count > 0)
            {
                for (Int32 i = 0; i < HighScore_Friends_Slide_List.Count; i++)
                {
                    Slide TargetSlide = HighScore_Friends_Slide_List[i];

                    if (i == 0)
                        TargetSlide.IntialPosition = HighScore_Friends_Slide_List_IntialPosition;
                    else
                        TargetSlide.IntialPosition = new Vector2(HighScore_Friends_Slide_List_IntialPosition.X, HighScore_Friends_Slide_List[i - 1].IntialPosition.Y + 78);
                }
            }

            HighScore_Friends_Slide_List_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// Friends scroll limit: content span minus 520, floored at 0.
        /// </summary>
        public void HighScore_Friends_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            HighScore_Friends_Slide_List_Position_Y_Shift_Max = 0;
            if (HighScore_Friends_Slide_List != null && HighScore_Friends_Slide_List.Count > 0)
            {
                HighScore_Friends_Slide_List_Position_Y_Shift_Max = HighScore_Friends_Slide_List[HighScore_Friends_Slide_List.Count - 1].IntialPosition.Y - HighScore_Friends_Slide_List[0].IntialPosition.Y + HighScore_Friends_Slide_List[HighScore_Friends_Slide_List.Count - 1].SlideHeight;
            }
            HighScore_Friends_Slide_List_Position_Y_Shift_Max = HighScore_Friends_Slide_List_Position_Y_Shift_Max - 520;
            if (HighScore_Friends_Slide_List_Position_Y_Shift_Max <= 0)
            {
                HighScore_Friends_Slide_List_Position_Y_Shift_Max = 0;
            }
        }

        /// <summary>
        /// Runs base handling, then maps each touch into layout coordinates and handles it by
        /// state. Pressed closes an open dropdown, or arms scrolling and finds the pressed row and
        /// button. Moved marks dragging. Released opens a profile when the finger lifts on the
        /// pressed row, and fires the button that was pressed. isSelected only stops later checks
        /// within this call.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool isHandle = false;
            bool isSelected = false;

            isHandle = base.HandleInput(input);

            TouchCollection touches = input.TouchState;

            #region 觸控 對話方塊

            // Tap
            foreach (var position in touches)
            {
                // The inverse of TransformMatrix turns a screen touch into the 480x800 layout
                // space used by positions and hit boxes. Position keeps the float point for
                // rectangle tests; point holds the truncated one for HitBounds.
                Vector2 Position = Vector2.Transform(position.Position, Matrix.Invert(TransformMatrix));

                Vector2 temp = Vector2.Transform(position.Position, Matrix.Invert(TransformMatrix));

                Point point = new Point((int)temp.X, (int)temp.Y);

                switch (position.State)
                {
                    #region Pressed
                    case TouchLocationState.Pressed:

                        // A press outside the dropdown background while the dropdown is open only
                        // closes it: input is cleared and the method returns, so the tap neither
                        // scrolls the list nor hits a button. The background is tested through its
                        // centre, its shifted top-left plus half its size.
                        if (!Config.isPointInRectangle(TypeShowbgPosition + new Vector2(TypeShow_Shift, 0) + new Vector2(smallTypeBG.Width, smallTypeBG.Height) / 2, 0, smallTypeBG.Width, smallTypeBG.Height, Position) && IsTypeShow_MenuEntry)
                        {
                            this.IsTypeShow_MenuEntry = false;
                            input.Clear();
                            isSelected = true;
                            return isHandle;
                        }

                        #region HighScore_Online_Slide_List_Position_Y_Shift_Enable
                        // This region check uses the new press point. A press only arms scrolling
                        // if it lands inside the list band.
                        if (!this.isPop && !this.IsTypeShow_MenuEntry
                         && HighScore_Type_Selected == "Online"
                         && Position.Y > 200 && Position.Y < 725)
                        {
                            HighScore_Online_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            HighScore_Online_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        // Each new press in the band resets the Online gesture and marks it
                        // pressed; IsMoved_Flag goes back to false, so the 20 px tap threshold
                        // starts over.
                        if (HighScore_Online_Slide_List_Position_Y_Shift_Enable)
                        {
                            HighScore_Online_Animation_Imtial();
                            IsPressed_HighScore_Online = true;
                        }
                        #endregion

                        #region Online_Slide_Pressed
                        // Finds the Online row under the press. A row counts only if its scrolled
                        // top lies between 122 (one row above the list start) and 725, the band
                        // Draw paints, and the point is inside its 480x78 rectangle. For example,
                        // with a scroll of 100, row 2 (top 356) sits at 256, so a press at y 300
                        // hits it.
                        if (!this.isPop && !this.IsTypeShow_MenuEntry
                         && HighScore_Type_Selected == "Online"
                        && Position.Y >= 200 && Position.Y <= 725
                        && HighScore_Online_Slide_List != null && HighScore_Online_Slide_List.Count > 0)
                        {
                            for (Int32 i = 0; i < HighScore_Online_Slide_List.Count; i++)
                            {
                                Slide TargetSlide = HighScore_Online_Slide_List[i];
                                if (TargetSlide.IntialPosition.Y - HighScore_Online_Slide_List_Position_Y_Shift >= HighScore_Online_Slide_List_IntialPosition.Y - HighScore_Online_Slide_List_IntialHeight
                                 && TargetSlide.IntialPosition.Y - HighScore_Online_Slide_List_Position_Y_Shift <= 725
                                 && Config.isPointInRectangle(TargetSlide.IntialPosition - new Vector2(0, HighScore_Online_Slide_List_Position_Y_Shift) + new Vector2((Single)TargetSlide.SlideWidth, (Single)TargetSlide.SlideHeight) / 2, 0, TargetSlide.SlideWidth, TargetSlide.SlideHeight, Position))
                                {
                                    HighScore_Online_Slide_Pressed = TargetSlide;
                                    break;
                                }
                            }
                        }
                        #endregion

                        #region HighScore_History_Slide_List_Position_Y_Shift_Enable
                        // History and Friends repeat the same arming and row search. Only the tab
                        // named by HighScore_Type_Selected can pass these checks, so at most one
                        // list reacts to a press.
                        if (!this.isPop && !this.IsTypeShow_MenuEntry
                         && HighScore_Type_Selected == "History"
                         && Position.Y > 200 && Position.Y < 725)
                        {
                            HighScore_History_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            HighScore_History_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (HighScore_History_Slide_List_Position_Y_Shift_Enable)
                        {
                            HighScore_History_Animation_Imtial();
                            IsPressed_HighScore_History = true;
                        }
                        #endregion

                        #region History_Slide_Pressed
                        if (!this.isPop && !this.IsTypeShow_MenuEntry
                         && HighScore_Type_Selected == "History"
                        && Position.Y >= 200 && Position.Y <= 725
                        && HighScore_History_Slide_List != null && HighScore_History_Slide_List.Count > 0)
                        {
                            for (Int32 i = 0; i < HighScore_History_Slide_List.Count; i++)
                            {
                                Slide TargetSlide = HighScore_History_Slide_List[i];
                                if (TargetSlide.IntialPosition.Y - HighScore_History_Slide_List_Position_Y_Shift >= HighScore_History_Slide_List_IntialPosition.Y - HighScore_History_Slide_List_IntialHeight
                                 && TargetSlide.IntialPosition.Y - HighScore_History_Slide_List_Position_Y_Shift <= 725
                                 && Config.isPointInRectangle(TargetSlide.IntialPosition - new Vector2(0, HighScore_History_Slide_List_Position_Y_Shift) + new Vector2((Single)TargetSlide.SlideWidth, (Single)TargetSlide.SlideHeight) / 2, 0, TargetSlide.SlideWidth, TargetSlide.SlideHeight, Position))
                                {
                                    HighScore_History_Slide_Pressed = TargetSlide;
                                    break;
                                }
                            }
                        }
                        #endregion

                        #region HighScore_Friends_Slide_List_Position_Y_Shift_Enable
                        if (!this.isPop && !this.IsTypeShow_MenuEntry
                         && HighScore_Type_Selected == "Friends"
                         && Position.Y > 200 && Position.Y < 725)
                        {
                            HighScore_Friends_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            HighScore_Friends_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (HighScore_Friends_Slide_List_Position_Y_Shift_Enable)
                        {
                            HighScore_Friends_Animation_Imtial();
                            IsPressed_HighScore_Friends = true;
                        }
                        #endregion

                        #region Friends_Slide_Pressed
                        if (!this.isPop && !this.IsTypeShow_MenuEntry
                         && HighScore_Type_Selected == "Friends"
                        && Position.Y >= 200 && Position.Y <= 725
                        && HighScore_Friends_Slide_List != null && HighScore_Friends_Slide_List.Count > 0)
                        {
                            for (Int32 i = 0; i < HighScore_Friends_Slide_List.Count; i++)
                            {
                                Slide TargetSlide = HighScore_Friends_Slide_List[i];
                                if (TargetSlide.IntialPosition.Y - HighScore_Friends_Slide_List_Position_Y_Shift >= HighScore_Friends_Slide_List_IntialPosition.Y - HighScore_Friends_Slide_List_IntialHeight
                                 && TargetSlide.IntialPosition.Y - HighScore_Friends_Slide_List_Position_Y_Shift <= 725
                                 && Config.isPointInRectangle(TargetSlide.IntialPosition - new Vector2(0, HighScore_Friends_Slide_List_Position_Y_Shift) + new Vector2((Single)TargetSlide.SlideWidth, (Single)TargetSlide.SlideHeight) / 2, 0, TargetSlide.SlideWidth, TargetSlide.SlideHeight, Position))
                                {
                                    HighScore_Friends_Slide_Pressed = TargetSlide;
                                    break;
                                }
                            }
                        }
                        #endregion

                        // Buttons are tested only when no overlay is open; while isPop is set, the
                        // popup buttons are tested instead, without the visibility and Disable
                        // checks. The first match is marked pressed with a click sound, and input
                        // is cleared.
                        if (!this.isPop)
                        {
                            #region Select MenuEntry
                            if (!isSelected)
                            {
                                for (int i = 0; i < menuEntries.Count; i++)
                                {
                                    MenuEntry _menuEntry = menuEntries[i];
                                    if (_menuEntry.IsVisible && (_menuEntry.Type != "Disable"))
                                    {
                                        Rectangle entryHitBounds = _menuEntry.HitBounds;
                                        if (entryHitBounds.Contains(point))
                                        {
                                            input.Clear();
                                            isSelected = true;
                                            _menuEntry.isPressed = true;
                                            MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                            #endregion


                        }
                        else
                        {
                            #region Select MenuEntry_Pop
                            if (!isSelected)
                            {
                                for (int i = 0; i < menuEntries_Pop.Count; i++)
                                {
                                    MenuEntry _menuEntry = menuEntries_Pop[i];
                                    Rectangle entryHitBounds = _menuEntry.HitBounds;
                                    if (entryHitBounds.Contains(point))
                                    {
                                        input.Clear();
                                        isSelected = true;
                                        _menuEntry.isPressed = true;
                                        MenuEntry_Sound();
                                        break;
                                    }
                                }
                            }
                            #endregion
                        }
                        // Both points are set to the press point, so the first drag frame measures
                        // movement from here rather than from an earlier gesture.
                        LocationPosition = Position;
                        PreLocationPosition = LocationPosition;
                        break;
                    #endregion

                    #region Moved
                    // A move inside 200..725 on the shown tab marks dragging and clears the
                    // release flag, which holds off momentum until lift. A move outside the band
                    // leaves Enable false, and Update then falls back to momentum.
                    case TouchLocationState.Moved:

                        #region HighScore_Online_Slide_List_Position_Y_Shift_Enable
                        if (!this.isPop && !this.IsTypeShow_MenuEntry
                         && HighScore_Type_Selected == "Online"
                         && Position.Y >= 200 && Position.Y <= 725)
                        {
                            HighScore_Online_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            HighScore_Online_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (HighScore_Online_Slide_List_Position_Y_Shift_Enable)
                        {
                            IsMoved_HighScore_Online = true;
                            IsReleased_HighScore_Online = false;
                        }
                        #endregion

                        #region HighScore_History_Slide_List_Position_Y_Shift_Enable
                        if (!this.isPop && !this.IsTypeShow_MenuEntry
                         && HighScore_Type_Selected == "History"
                         && Position.Y >= 200 && Position.Y <= 725)
                        {
                            HighScore_History_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            HighScore_History_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (HighScore_History_Slide_List_Position_Y_Shift_Enable)
                        {
                            IsMoved_HighScore_History = true;
                            IsReleased_HighScore_History = false;
                        }
                        #endregion

                        #region HighScore_Friends_Slide_List_Position_Y_Shift_Enable
                        if (!this.isPop && !this.IsTypeShow_MenuEntry
                         && HighScore_Type_Selected == "Friends"
                         && Position.Y >= 200 && Position.Y <= 725)
                        {
                            HighScore_Friends_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            HighScore_Friends_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (HighScore_Friends_Slide_List_Position_Y_Shift_Enable)
                        {
                            IsMoved_HighScore_Friends = true;
                            IsReleased_HighScore_Friends = false;
                        }
                        #endregion

                        // Only LocationPosition changes here; Update computes the frame's delta
                        // against PreLocationPosition.
                        LocationPosition = Position;
                        break;
                    #endregion

                    #region Released
                    // Release sets IsReleased for all three tabs, so Update coasts whichever list
                    // moved. A profile opens only if the lift point is still inside the pressed
                    // row at its current scroll. The pressed row is cleared either way, and a
                    // match sets isSelected so the other tabs are skipped.
                    case TouchLocationState.Released:
                        IsPressed_HighScore_Online = false;
                        IsMoved_HighScore_Online = false;
                        IsReleased_HighScore_Online = true;
                        if (!isSelected && !this.isPop && !this.IsTypeShow_MenuEntry && HighScore_Type_Selected == "Online")
                        {
                            if (HighScore_Online_Slide_Pressed != null && Config.isPointInRectangle(HighScore_Online_Slide_Pressed.IntialPosition - new Vector2(0, HighScore_Online_Slide_List_Position_Y_Shift) + new Vector2((Single)HighScore_Online_Slide_Pressed.SlideWidth, (Single)HighScore_Online_Slide_Pressed.SlideHeight) / 2, 0, HighScore_Online_Slide_Pressed.SlideWidth, HighScore_Online_Slide_Pressed.SlideHeight, Position))
                            {
                                HighScore_Online_Slide_List_Select();
                                isSelected = true;
                            }
                            HighScore_Online_Slide_Pressed = null;
                        }
                        IsPressed_HighScore_History = false;
                        IsMoved_HighScore_History = false;
                        IsReleased_HighScore_History = true;
                        if (!isSelected && !this.isPop && !this.IsTypeShow_MenuEntry && HighScore_Type_Selected == "History")
                        {
                            if (HighScore_History_Slide_Pressed != null && Config.isPointInRectangle(HighScore_History_Slide_Pressed.IntialPosition - new Vector2(0, HighScore_History_Slide_List_Position_Y_Shift) + new Vector2((Single)HighScore_History_Slide_Pressed.SlideWidth, (Single)HighScore_History_Slide_Pressed.SlideHeight) / 2, 0, HighScore_History_Slide_Pressed.SlideWidth, HighScore_History_Slide_Pressed.SlideHeight, Position))
                            {
                                HighScore_History_Slide_List_Select();
                                isSelected = true;
                            }
                            HighScore_History_Slide_Pressed = null;
                        }
                        IsPressed_HighScore_Friends = false;
                        IsMoved_HighScore_Friends = false;
                        IsReleased_HighScore_Friends = true;
                        if (!isSelected && !this.isPop && !this.IsTypeShow_MenuEntry && HighScore_Type_Selected == "Friends")
                        {
                            if (HighScore_Friends_Slide_Pressed != null && Config.isPointInRectangle(HighScore_Friends_Slide_Pressed.IntialPosition - new Vector2(0, HighScore_Friends_Slide_List_Position_Y_Shift) + new Vector2((Single)HighScore_Friends_Slide_Pressed.SlideWidth, (Single)HighScore_Friends_Slide_Pressed.SlideHeight) / 2, 0, HighScore_Friends_Slide_Pressed.SlideWidth, HighScore_Friends_Slide_Pressed.SlideHeight, Position))
                            {
                                HighScore_Friends_Slide_List_Select();
                                isSelected = true;
                            }
                            HighScore_Friends_Slide_Pressed = null;
                        }

                        // A button fires only when the release is over the same button that was
                        // pressed and that button is not already selected. OnSelectEntry sets
                        // isSelected and the loop stops, leaving later buttons untouched. Every
                        // earlier button is reset with IntialMenuEntry, so dragging off a button
                        // cancels it.
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry _menuEntry = menuEntries[i];
                            Rectangle entryHitBounds = _menuEntry.HitBounds;
                            if (entryHitBounds.Contains(point))
                            {
                                if (!_menuEntry.isSelected && _menuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry(i);
                                    break;
                                }
                                else
                                {
                                    _menuEntry.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                _menuEntry.IntialMenuEntry();
                            }
                        }

                        // The same release handling for the popup buttons; it runs whether or not
                        // an overlay is open.
                        for (int i = 0; i < menuEntries_Pop.Count; i++)
                        {
                            MenuEntry _menuEntry = menuEntries_Pop[i];
                            Rectangle entryHitBounds = _menuEntry.HitBounds;
                            if (entryHitBounds.Contains(point))
                            {
                                if (!_menuEntry.isSelected && _menuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry_Pop(i);
                                    break;
                                }
                                else
                                {
                                    _menuEntry.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                _menuEntry.IntialMenuEntry();
                            }
                        }
                        LocationPosition = Position;
                        break;
                    #endregion
                }
            }

            #endregion

            return isHandle;
        }

        /// <summary>
        /// The back key first closes an open dropdown and stops there. Otherwise a popup instance
        /// exits, and a top-level instance navigates to a new SocialScreen.
        /// </summary>
        protected void OnCancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.IsTypeShow_MenuEntry)
            {
                this.IsTypeShow_MenuEntry = false;
                return;
            }
            if (this.IsScreenPopUp)
            {
                this.ExitScreen();
            }
            else
            {
                base.Navigate(new SocialScreen());
            }
        }

        #region Big Type MenuEntry Selected

        /// <summary>
        /// Tab handlers set the pending tab, highlight it at once, reset the kind to chips, and
        /// load from cache or queue a fetch. The list keeps showing the old tab until data arrives,
        /// because Draw reads HighScore_Type_Selected.
        /// </summary>
        private void HighScore_Online_MenuEntry_Selected(object sender, EventArgs e)
        {
            HighScore_Type_Select = "Online";
            BigTypeMenuEntry_Refresh();
            HighScore_SmallType_Select = "chips";
            SmallTypeData_Refresh();
        }

        private void HighScore_History_MenuEntry_Selected(object sender, EventArgs e)
        {
            HighScore_Type_Select = "History";
            BigTypeMenuEntry_Refresh();
            HighScore_SmallType_Select = "chips";
            SmallTypeData_Refresh();
        }

        private void HighScore_Friends_MenuEntry_Selected(object sender, EventArgs e)
        {
            HighScore_Type_Select = "Friends";
            BigTypeMenuEntry_Refresh();
            HighScore_SmallType_Select = "chips";
            SmallTypeData_Refresh();
        }

        /// <summary>
        /// Resets all three tabs to their plain textures, then highlights the one named by
        /// HighScore_Type_Select; any other value leaves no tab highlighted.
        /// </summary>
        private void BigTypeMenuEntry_Refresh()
        {
            Online_MenuEntry.Texture_Item = btn_online;
            History_MenuEntry.Texture_Item = btn_history;
            Friends_MenuEntry.Texture_Item = btn_friends;

            if (HighScore_Type_Select == "Online")
            {
                Online_MenuEntry.Texture_Item = btn_online_on;
            }
            else if (HighScore_Type_Select == "History")
            {
                History_MenuEntry.Texture_Item = btn_history_on;
            }
            else if (HighScore_Type_Select == "Friends")
            {
                Friends_MenuEntry.Texture_Item = btn_friends_on;
            }
        }

        #endregion

        #region Small Type MenuEntry Selected

        /// <summary>
        /// The header button only opens the dropdown; Update slides it in and HandleInput closes it
        /// on an outside press.
        /// </summary>
        private void smallTypeTitleSelect_MenuEntry_Selected(object sender, EventArgs e)
        {
            this.IsTypeShow_MenuEntry = true;
        }

        /// <summary>
        /// Kind handlers do nothing while an overlay is open. Otherwise each one sets the pending
        /// kind string, which is used as the cache key and passed to Config.gameClient, then
        /// reloads; the reload also closes the dropdown.
        /// </summary>
        private void Chips_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (this.isPop) return;
            HighScore_SmallType_Select = "chips";
            SmallTypeData_Refresh();
        }

        private void Level_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (this.isPop) return;
            HighScore_SmallType_Select = "level";
            SmallTypeData_Refresh();
        }

        private void FollowTo_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (this.isPop) return;
            HighScore_SmallType_Select = "follow";
            SmallTypeData_Refresh();
        }

        private void FollowFrom_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (this.isPop) return;
            HighScore_SmallType_Select = "followed";
            SmallTypeData_Refresh();
        }

        private void GiftTo_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (this.isPop) return;
            HighScore_SmallType_Select = "giftsent";
            SmallTypeData_Refresh();
        }

        private void GiftFrom_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (this.isPop) return;
            HighScore_SmallType_Select = "gifts";
            SmallTypeData_Refresh();
        }

        /// <summary>
        /// Chooses between cache and network for the pending tab and kind. A non-empty cached list
        /// rebuilds the rows at once; a missing or empty one sets the tab's IsRefresh flag for
        /// Update to fetch. For example, History then level with nothing cached sets
        /// HighScore_History_List_IsRefresh. Any other tab value only closes the dropdown.
        /// </summary>
        private void SmallTypeData_Refresh()
        {
            this.IsTypeShow_MenuEntry = false;
            if (HighScore_Type_Select == "Online")
            {
                if (HighScore_Online_List_Dictionary.ContainsKey(HighScore_SmallType_Select)
                 && HighScore_Online_List_Dictionary[HighScore_SmallType_Select].Count > 0)
                {
                    HighScore_Online_Slide_List_Intial();
                }
                else
                {
                    HighScore_Online_List_IsRefresh = true;
                }
            }
            else if (HighScore_Type_Select == "History")
            {
                if (HighScore_History_List_Dictionary.ContainsKey(HighScore_SmallType_Select)
                 && HighScore_History_List_Dictionary[HighScore_SmallType_Select].Count > 0)
                {
                    HighScore_History_Slide_List_Intial();
                }
                else
                {
                    HighScore_History_List_IsRefresh = true;
                }
            }
            else if (HighScore_Type_Select == "Friends")
            {
                if (HighScore_Friends_List_Dictionary.ContainsKey(HighScore_SmallType_Select)
                 && HighScore_Friends_List_Dictionary[HighScore_SmallType_Select].Count > 0)
                {
                    HighScore_Friends_Slide_List_Intial();
                }
                else
                {
                    HighScore_Friends_List_IsRefresh = true;
                }
            }
        }

        /// <summary>
        /// Resets the header button and all six options to their plain textures, then highlights by
        /// kind: the header gets that kind's _select pair and the matching option its _on texture.
        /// </summary>
        private void SmallTypeMenuEntry_Refresh()
        {
            smallTypeTitleSelect_MenuEntry.Texture_Item = btn_chips_select;
            smallTypeTitleSelect_MenuEntry.Texture_AlternateItem = btn_chips_select_on;

            Chips_MenuEntry.Texture_Item = btn_chips;
            Level_MenuEntry.Texture_Item = btn_level;
            FollowTo_MenuEntry.Texture_Item = btn_follow0;
            FollowFrom_MenuEntry.Texture_Item = btn_popular;
            GiftTo_MenuEntry.Texture_Item = btn_gift_given;
            GiftFrom_MenuEntry.Texture_Item = btn_gift_received;
            if (HighScore_SmallType_Select == "chips")
            {
                smallTypeTitleSelect_MenuEntry.Texture_Item = btn_chips_select;
                smallTypeTitleSelect_MenuEntry.Texture_AlternateItem = btn_chips_select_on;
                Chips_MenuEntry.Texture_Item = btn_chips_on;
            }
            else if (HighScore_SmallType_Selected == "level")
            {
                smallTypeTitleSelect_MenuEntry.Texture_Item = btn_level_select;
                smallTypeTitleSelect_MenuEntry.Texture_AlternateItem = btn_level_select_on;
                Level_MenuEntry.Texture_Item = btn_level_on;
            }
            else if (HighScore_SmallType_Select == "follow")
            {
                smallTypeTitleSelect_MenuEntry.Texture_Item = btn_following_select;
                smallTypeTitleSelect_MenuEntry.Texture_AlternateItem = btn_following_select_on;
                FollowTo_MenuEntry.Texture_Item = btn_follow0_on;
            }
            else if (HighScore_SmallType_Select == "followed")
            {
                smallTypeTitleSelect_MenuEntry.Texture_Item = btn_popular_select;
                smallTypeTitleSelect_MenuEntry.Texture_AlternateItem = btn_popular_select_on;
                FollowFrom_MenuEntry.Texture_Item = btn_popular_on;
            }
            else if (HighScore_SmallType_Select == "giftsent")
            {
                smallTypeTitleSelect_MenuEntry.Texture_Item = btn_giftgiven_select;
                smallTypeTitleSelect_MenuEntry.Texture_AlternateItem = btn_giftgiven_select_on;
                GiftTo_MenuEntry.Texture_Item = btn_gift_given_on;
            }
            else if (HighScore_SmallType_Select == "gifts")
            {
                smallTypeTitleSelect_MenuEntry.Texture_Item = btn_giftreceived_select;
                smallTypeTitleSelect_MenuEntry.Texture_AlternateItem = btn_giftreceived_select_on;
                GiftFrom_MenuEntry.Texture_Item = btn_gift_received_on;
            }
        }
        #endregion

        /// <summary>
        /// Opens the loading overlay with a 6000 ms timeout counted down in Draw; it calls
        /// IntialPop first, so older popup buttons are cleared.
        /// </summary>
        public void LoadingPop()
        {
            IntialPop();
            isPop = true;
            isPop_Loading = true;
            isPop_Loading_Delay = 6000;
        }

        /// <summary>
        /// Animates the dropdown, repositions its options, sends pending fetches, applies drag and
        /// momentum to each tab's scroll and updates all buttons; finally it stores
        /// LocationPosition as the reference point for the next frame's delta.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            #region Chips_MenuEntry Move Position

            // The dropdown slides in at 720 px/s and out at 360 px/s, so from 200 opening takes
            // about 0.28 s and closing about 0.56 s. The value can pass a limit by one frame's
            // step before the else branch snaps it back.
            if (this.IsTypeShow_MenuEntry)
            {
                if (TypeShow_Shift > 0)
                {
                    TypeShow_Shift = TypeShow_Shift - Convert.ToSingle(elapsedTime.TotalSeconds * 720);
                }
                else
                {
                    TypeShow_Shift = 0;
                }
            }
            else
            {
                if (TypeShow_Shift < TypeShow_Shift_Default)
                {
                    TypeShow_Shift = TypeShow_Shift + Convert.ToSingle(elapsedTime.TotalSeconds * 360);
                }
                else
                {
                    TypeShow_Shift = TypeShow_Shift_Default;
                }
            }

            #endregion

            // Options follow the shift every frame, each placed at its IntialPosition plus
            // TypeShow_Shift on x.
            if (Chips_MenuEntry != null)
            {
                Chips_MenuEntry.Position = Chips_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            }
            if (Level_MenuEntry != null)
            {
                Level_MenuEntry.Position = Level_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            }
            if (FollowTo_MenuEntry != null)
            {
                FollowTo_MenuEntry.Position = FollowTo_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            }
            if (FollowFrom_MenuEntry != null)
            {
                FollowFrom_MenuEntry.Position = FollowFrom_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            }
            if (GiftTo_MenuEntry != null)
            {
                GiftTo_MenuEntry.Position = GiftTo_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            }
            if (GiftFrom_MenuEntry != null)
            {
                GiftFrom_MenuEntry.Position = GiftFrom_MenuEntry.IntialPosition + new Vector2(TypeShow_Shift, 0);
            }

            #region HighScore_Online_Slide_List_Position_Y_Shift_Enable
            // A fetch queued by SmallTypeData_Refresh is sent from here; the fetch clears the flag
            // once it runs, so at most one request per tab goes out.
            if (HighScore_Online_List_IsRefresh)
            {
                HighScore_Online_List_Refresh();
            }
            // Enable is computed from the last touch position rather than a live press; when it is
            // false, the momentum branch below runs.
            if (!this.isPop && !this.IsTypeShow_MenuEntry
             && HighScore_Type_Selected == "Online"
             && LocationPosition.Y > 200 && LocationPosition.Y < 725)
            {
                HighScore_Online_Slide_List_Position_Y_Shift_Enable = true;
            }
            else
            {
                HighScore_Online_Slide_List_Position_Y_Shift_Enable = false;
            }
            if (HighScore_Online_Slide_List_Position_Y_Shift_Enable && IsMoved_HighScore_Online)
            {
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    // Drag distance accumulates across frames; once it passes 20 px in either
                    // direction, the press is dropped and the gesture counts as a scroll.
                    IsMoved_Flag_Shift_HighScore_Online = IsMoved_Flag_Shift_HighScore_Online + (-(LocationPosition.Y - PreLocationPosition.Y));
                    if (Math.Abs(IsMoved_Flag_Shift_HighScore_Online) > 20 && !IsMoved_Flag_HighScore_Online)
                    {
                        IsMoved_Flag_HighScore_Online = true;
                        HighScore_Online_Slide_List_UnPressed();
                    }

                    // Moving the finger up gives a negative delta, which increases the shift and
                    // scrolls the content up.
                    HighScore_Online_Slide_List_Position_Y_Shift = HighScore_Online_Slide_List_Position_Y_Shift + (-(LocationPosition.Y - PreLocationPosition.Y));
                    // Speed is -delta / (frame seconds × 1.2), clamped to ±1600 and zeroed below
                    // 200. For example, 10 px up in 16 ms gives 10 / 0.0192 ≈ 521 px/s, while 3 px
                    // gives about 156, which becomes 0, so the list will not coast.
                    IsMoved_Speed_HighScore_Online = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y)) / ((elapsedTime.Milliseconds * 0.001) * 1.2));
                    if (IsMoved_Speed_HighScore_Online > 1600)
                    {
                        IsMoved_Speed_HighScore_Online = 1600;
                    }
                    if (IsMoved_Speed_HighScore_Online < -1600)
                    {
                        IsMoved_Speed_HighScore_Online = -1600;
                    }
                    if (Math.Abs(IsMoved_Speed_HighScore_Online) < 200)
                    {
                        IsMoved_Speed_HighScore_Online = 0;
                    }
                }

                // While dragging, the shift may pass either end by up to 100 px; the momentum
                // branch pulls it back after release.
                if (HighScore_Online_Slide_List_Position_Y_Shift < -100)
                {
                    HighScore_Online_Slide_List_Position_Y_Shift = -100;
                }

                if (HighScore_Online_Slide_List_Position_Y_Shift > HighScore_Online_Slide_List_Position_Y_Shift_Max + 100)
                {
                    HighScore_Online_Slide_List_Position_Y_Shift = HighScore_Online_Slide_List_Position_Y_Shift_Max + 100;
                }
            }

            // Momentum runs after release or while scrolling is disabled. Speed falls toward 0 by
            // 200 px/s every second, so 520 px/s stops after 2.6 s. Frame time comes from
            // TimeSpan.Milliseconds, which equals the full frame length only for frames under one
            // second.
            if (IsReleased_HighScore_Online || !HighScore_Online_Slide_List_Position_Y_Shift_Enable)
            {
                if (IsMoved_Speed_HighScore_Online > 0)
                {
                    IsMoved_Speed_HighScore_Online = IsMoved_Speed_HighScore_Online - Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (IsMoved_Speed_HighScore_Online < 0)
                    {
                        IsMoved_Speed_HighScore_Online = 0;
                    }
                }
                if (IsMoved_Speed_HighScore_Online < 0)
                {
                    IsMoved_Speed_HighScore_Online = IsMoved_Speed_HighScore_Online + Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (IsMoved_Speed_HighScore_Online > 0)
                    {
                        IsMoved_Speed_HighScore_Online = 0;
                    }
                }

                // The shift moves by speed × frame time. Outside 0..Max, any speed toward the edge
                // is zeroed and the shift returns at 200 px/s, then snaps onto the bound.
                HighScore_Online_Slide_List_Position_Y_Shift = HighScore_Online_Slide_List_Position_Y_Shift + Convert.ToSingle(IsMoved_Speed_HighScore_Online * (elapsedTime.Milliseconds * 0.001));
                if (HighScore_Online_Slide_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed_HighScore_Online < 0)
                    {
                        IsMoved_Speed_HighScore_Online = 0;
                    }

                    HighScore_Online_Slide_List_Position_Y_Shift = HighScore_Online_Slide_List_Position_Y_Shift + Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (HighScore_Online_Slide_List_Position_Y_Shift > 0)
                    {
                        HighScore_Online_Slide_List_Position_Y_Shift = 0;
                    }
                }
                if (HighScore_Online_Slide_List_Position_Y_Shift > HighScore_Online_Slide_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed_HighScore_Online > 0)
                    {
                        IsMoved_Speed_HighScore_Online = 0;
                    }

                    HighScore_Online_Slide_List_Position_Y_Shift = HighScore_Online_Slide_List_Position_Y_Shift - Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (HighScore_Online_Slide_List_Position_Y_Shift < HighScore_Online_Slide_List_Position_Y_Shift_Max)
                    {
                        HighScore_Online_Slide_List_Position_Y_Shift = HighScore_Online_Slide_List_Position_Y_Shift_Max;
                    }
                }
            }
            #endregion

            #region HighScore_History_Slide_List_Position_Y_Shift_Enable
            // History applies the same fetch, drag and momentum rules to its own fields.
            if (HighScore_History_List_IsRefresh)
            {
                HighScore_History_List_Refresh();
            }
            if (!this.isPop && !this.IsTypeShow_MenuEntry
             && HighScore_Type_Selected == "History"
             && LocationPosition.Y > 200 && LocationPosition.Y < 725)
            {
                HighScore_History_Slide_List_Position_Y_Shift_Enable = true;
            }
            else
            {
                HighScore_History_Slide_List_Position_Y_Shift_Enable = false;
            }
            if (HighScore_History_Slide_List_Position_Y_Shift_Enable && IsMoved_HighScore_History)
            {
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    IsMoved_Flag_Shift_HighScore_History = IsMoved_Flag_Shift_HighScore_History + (-(LocationPosition.Y - PreLocationPosition.Y));
                    if (Math.Abs(IsMoved_Flag_Shift_HighScore_History) > 20 && !IsMoved_Flag_HighScore_History)
                    {
                        IsMoved_Flag_HighScore_History = true;
                        HighScore_History_Slide_List_UnPressed();
                    }

                    HighScore_History_Slide_List_Position_Y_Shift = HighScore_History_Slide_List_Position_Y_Shift + (-(LocationPosition.Y - PreLocationPosition.Y));
                    IsMoved_Speed_HighScore_History = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y)) / ((elapsedTime.Milliseconds * 0.001) * 1.2));
                    if (IsMoved_Speed_HighScore_History > 1600)
                    {
                        IsMoved_Speed_HighScore_History = 1600;
                    }
                    if (IsMoved_Speed_HighScore_History < -1600)
                    {
                        IsMoved_Speed_HighScore_History = -1600;
                    }
                    if (Math.Abs(IsMoved_Speed_HighScore_History) < 200)
                    {
                        IsMoved_Speed_HighScore_History = 0;
                    }
                }

                if (HighScore_History_Slide_List_Position_Y_Shift < -100)
                {
                    HighScore_History_Slide_List_Position_Y_Shift = -100;
                }

                if (HighScore_History_Slide_List_Position_Y_Shift > HighScore_History_Slide_List_Position_Y_Shift_Max + 100)
                {
                    HighScore_History_Slide_List_Position_Y_Shift = HighScore_History_Slide_List_Position_Y_Shift_Max + 100;
                }
            }

            if (IsReleased_HighScore_History || !HighScore_History_Slide_List_Position_Y_Shift_Enable)
            {
                if (IsMoved_Speed_HighScore_History > 0)
                {
                    IsMoved_Speed_HighScore_History = IsMoved_Speed_HighScore_History - Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (IsMoved_Speed_HighScore_History < 0)
                    {
                        IsMoved_Speed_HighScore_History = 0;
                    }
                }
                if (IsMoved_Speed_HighScore_History < 0)
                {
                    IsMoved_Speed_HighScore_History = IsMoved_Speed_HighScore_History + Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (IsMoved_Speed_HighScore_History > 0)
                    {
                        IsMoved_Speed_HighScore_History = 0;
                    }
                }

                HighScore_History_Slide_List_Position_Y_Shift = HighScore_History_Slide_List_Position_Y_Shift + Convert.ToSingle(IsMoved_Speed_HighScore_History * (elapsedTime.Milliseconds * 0.001));
                if (HighScore_History_Slide_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed_HighScore_History < 0)
                    {
                        IsMoved_Speed_HighScore_History = 0;
                    }

                    HighScore_History_Slide_List_Position_Y_Shift = HighScore_History_Slide_List_Position_Y_Shift + Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (HighScore_History_Slide_List_Position_Y_Shift > 0)
                    {
                        HighScore_History_Slide_List_Position_Y_Shift = 0;
                    }
                }
                if (HighScore_History_Slide_List_Position_Y_Shift > HighScore_History_Slide_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed_HighScore_History > 0)
                    {
                        IsMoved_Speed_HighScore_History = 0;
                    }

                    HighScore_History_Slide_List_Position_Y_Shift = HighScore_History_Slide_List_Position_Y_Shift - Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (HighScore_History_Slide_List_Position_Y_Shift < HighScore_History_Slide_List_Position_Y_Shift_Max)
                    {
                        HighScore_History_Slide_List_Position_Y_Shift = HighScore_History_Slide_List_Position_Y_Shift_Max;
                    }
                }
            }
            #endregion

            #region HighScore_Friends_Slide_List_Position_Y_Shift_Enable
            // Friends applies the same fetch, drag and momentum rules to its own fields.
            if (HighScore_Friends_List_IsRefresh)
            {
                HighScore_Friends_List_Refresh();
            }
            if (!this.isPop && !this.IsTypeShow_MenuEntry
             && HighScore_Type_Selected == "Friends"
             && LocationPosition.Y > 200 && LocationPosition.Y < 725)
            {
                HighScore_Friends_Slide_List_Position_Y_Shift_Enable = true;
            }
            else
            {
                HighScore_Friends_Slide_List_Position_Y_Shift_Enable = false;
            }
            if (HighScore_Friends_Slide_List_Position_Y_Shift_Enable && IsMoved_HighScore_Friends)
            {
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    IsMoved_Flag_Shift_HighScore_Friends = IsMoved_Flag_Shift_HighScore_Friends + (-(LocationPosition.Y - PreLocationPosition.Y));
                    if (Math.Abs(IsMoved_Flag_Shift_HighScore_Friends) > 20 && !IsMoved_Flag_HighScore_Friends)
                    {
                        IsMoved_Flag_HighScore_Friends = true;
                        HighScore_Friends_Slide_List_UnPressed();
                    }

                    HighScore_Friends_Slide_List_Position_Y_Shift = HighScore_Friends_Slide_List_Position_Y_Shift + (-(LocationPosition.Y - PreLocationPosition.Y));
                    IsMoved_Speed_HighScore_Friends = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y)) / ((elapsedTime.Milliseconds * 0.001) * 1.2));
                    if (IsMoved_Speed_HighScore_Friends > 1600)
                    {
                        IsMoved_Speed_HighScore_Friends = 1600;
                    }
                    if (IsMoved_Speed_HighScore_Friends < -1600)
                    {
                        IsMoved_Speed_HighScore_Friends = -1600;
                    }
                    if (Math.Abs(IsMoved_Speed_HighScore_Friends) < 200)
                    {
                        IsMoved_Speed_HighScore_Friends = 0;
                    }
                }

                if (HighScore_Friends_Slide_List_Position_Y_Shift < -100)
                {
                    HighScore_Friends_Slide_List_Position_Y_Shift = -100;
                }

                if (HighScore_Friends_Slide_List_Position_Y_Shift > HighScore_Friends_Slide_List_Position_Y_Shift_Max + 100)
                {
                    HighScore_Friends_Slide_List_Position_Y_Shift = HighScore_Friends_Slide_List_Position_Y_Shift_Max + 100;
                }
            }

            if (IsReleased_HighScore_Friends || !HighScore_Friends_Slide_List_Position_Y_Shift_Enable)
            {
                if (IsMoved_Speed_HighScore_Friends > 0)
                {
                    IsMoved_Speed_HighScore_Friends = IsMoved_Speed_HighScore_Friends - Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (IsMoved_Speed_HighScore_Friends < 0)
                    {
                        IsMoved_Speed_HighScore_Friends = 0;
                    }
                }
                if (IsMoved_Speed_HighScore_Friends < 0)
                {
                    IsMoved_Speed_HighScore_Friends = IsMoved_Speed_HighScore_Friends + Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (IsMoved_Speed_HighScore_Friends > 0)
                    {
                        IsMoved_Speed_HighScore_Friends = 0;
                    }
                }

                HighScore_Friends_Slide_List_Position_Y_Shift = HighScore_Friends_Slide_List_Position_Y_Shift + Convert.ToSingle(IsMoved_Speed_HighScore_Friends * (elapsedTime.Milliseconds * 0.001));
                if (HighScore_Friends_Slide_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed_HighScore_Friends < 0)
                    {
                        IsMoved_Speed_HighScore_Friends = 0;
                    }

                    HighScore_Friends_Slide_List_Position_Y_Shift = HighScore_Friends_Slide_List_Position_Y_Shift + Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (HighScore_Friends_Slide_List_Position_Y_Shift > 0)
                    {
                        HighScore_Friends_Slide_List_Position_Y_Shift = 0;
                    }
                }
                if (HighScore_Friends_Slide_List_Position_Y_Shift > HighScore_Friends_Slide_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed_HighScore_Friends > 0)
                    {
                        IsMoved_Speed_HighScore_Friends = 0;
                    }

                    HighScore_Friends_Slide_List_Position_Y_Shift = HighScore_Friends_Slide_List_Position_Y_Shift - Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (HighScore_Friends_Slide_List_Position_Y_Shift < HighScore_Friends_Slide_List_Position_Y_Shift_Max)
                    {
                        HighScore_Friends_Slide_List_Position_Y_Shift = HighScore_Friends_Slide_List_Position_Y_Shift_Max;
                    }
                }
            }
            #endregion

            // Buttons update after scrolling; popup buttons are updated even when no overlay is
            // shown.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry _menuEntry = menuEntries[i];
                _menuEntry.Update(elapsedTime, totalTime);
            }

            for (int i = 0; i < menuEntries_Pop.Count; i++)
            {
                MenuEntry _menuEntry = menuEntries_Pop[i];
                _menuEntry.Update(elapsedTime, totalTime);
            }

            // Must stay last, because the next frame's drag delta is measured from this point.
            PreLocationPosition = LocationPosition;
        }

        /// <summary>
        /// Counts down the loading timeout, then draws in layers: background and header, the
        /// clipped list, the footer, the dropdown and buttons, and the loading overlay; base.Draw
        /// comes last.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // The overlay timeout is counted down here by each frame's milliseconds. When it
            // reaches 0 with loading still shown, the overlay closes even if no reply came; 6000
            // ms at 16 ms frames lasts 375 frames.
            if (isPop_Loading_Delay > 0)
            {
                isPop_Loading_Delay -= elapsedTime.Milliseconds;
            }
            if (isPop_Loading_Delay <= 0 && isPop && isPop_Loading)
            {
                IntialPop();
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            #region BG

            // Solid background over the full 480x800 layout, drawn as the blank texture tinted
            // with one colour.
            spriteBatch.Draw(this.Blank, new Vector2(480, 800) / 2, new Rectangle(0, 0, 480, 800), Color.FromNonPremultiplied(10, 54, 110, 255), 0, new Vector2(480, 800) / 2, Config.Scale, SpriteEffects.None, 0);

            // The shadow under the header shows only while some tab's scroll speed is non-zero.
            if (Math.Abs(this.IsMoved_Speed_HighScore_Online) > 0 || Math.Abs(this.IsMoved_Speed_HighScore_History) > 0 || Math.Abs(this.IsMoved_Speed_HighScore_Friends) > 0)
            {
                spriteBatch.Draw(this.Shadow_up, new Vector2(0, 196), new Rectangle(0, 0, this.Shadow_up.Width, this.Shadow_up.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            }
            spriteBatch.Draw(this.Title_bg, new Vector2(0, 0), new Rectangle(0, 0, this.Title_bg.Width, this.Title_bg.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            // Screen title drawn at 1.55 scale on top of the header background.
            spriteBatch.DrawString(Arial_20_Font, "leaderboard", new Vector2(23, 14), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), 1.55f, SpriteEffects.None, 1);

            spriteBatch.Draw(this.smallTypeTitleBG, smallTypeTitleBG_Position, new Rectangle(0, 0, this.smallTypeTitleBG.Width, this.smallTypeTitleBG.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            // Header labels are centred vertically on y 168 through an origin of half the measured
            // text height.
            spriteBatch.DrawString(Arial_20_Font, "DisplayName", smallTypeTitleName_Position, Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, (Arial_20_Font.MeasureString("DisplayName").Y) / 2), 1, SpriteEffects.None, 1);
            spriteBatch.DrawString(Arial_20_Font, "Level", smallTypeTitleLevel_Position, Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, (Arial_20_Font.MeasureString("String_Level").Y) / 2), 1, SpriteEffects.None, 1);

            #endregion

            spriteBatch.End();

            #region HighScore_List

            // Only the three known tab values draw a list. The locals take the shown tab's cache,
            // rows, pressed and selected rows, and scroll offset.
            if (HighScore_Type_Selected == "Online" || HighScore_Type_Selected == "History" || HighScore_Type_Selected == "Friends")
            {
                Dictionary<String, List<HighScoreUser>> HighScore_List_Dictionary = new Dictionary<string, List<HighScoreUser>>();
                List<Slide> HighScore_Slide_List = new List<Slide>();
                Slide HighScore_Slide_Pressed = new Slide();
                Slide HighScore_Slide_Selected = new Slide();
                Single Position_Y_Shift = 0;

                #region temp
                // Clips the list to a band from layout y 200 that is 596 high, scaled by the
                // display factors, with scissor testing enabled in this batch. The footer drawn
                // later covers everything from y 726 down.
                spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(0, (Int32)(200 * AEGame.min), (Int32)(480 * Config.widthMin), (Int32)(596 * AEGame.min));
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, TransformMatrix);

                if (HighScore_Type_Selected == "Online")
                {
                    HighScore_List_Dictionary = HighScore_Online_List_Dictionary;
                    HighScore_Slide_List = HighScore_Online_Slide_List;
                    HighScore_Slide_Pressed = HighScore_Online_Slide_Pressed;
                    HighScore_Slide_Selected = HighScore_Online_Slide_Selected;
                    Position_Y_Shift = HighScore_Online_Slide_List_Position_Y_Shift;
                }
                else if (HighScore_Type_Selected == "History")
                {
                    HighScore_List_Dictionary = HighScore_History_List_Dictionary;
                    HighScore_Slide_List = HighScore_History_Slide_List;
                    HighScore_Slide_Pressed = HighScore_History_Slide_Pressed;
                    HighScore_Slide_Selected = HighScore_History_Slide_Selected;
                    Position_Y_Shift = HighScore_History_Slide_List_Position_Y_Shift;
                }
                else if (HighScore_Type_Selected == "Friends")
                {
                    HighScore_List_Dictionary = HighScore_Friends_List_Dictionary;
                    HighScore_Slide_List = HighScore_Friends_Slide_List;
                    HighScore_Slide_Pressed = HighScore_Friends_Slide_Pressed;
                    HighScore_Slide_Selected = HighScore_Friends_Slide_Selected;
                    Position_Y_Shift = HighScore_Friends_Slide_List_Position_Y_Shift;
                }

                // Row i draws record i of the cached list for HighScore_SmallType_Selected, so the
                // rows must be rebuilt whenever that cached list changes, or the indices fall out
                // of step.
                if (HighScore_Slide_List != null && HighScore_Slide_List.Count > 0)
                {
                    for (Int32 i = 0; i < HighScore_Slide_List.Count; i++)
                    {
                        HighScoreUser TargetHighScoreUser = HighScore_List_Dictionary[HighScore_SmallType_Selected][i];
                        Slide TargetSlide = HighScore_Slide_List[i];

                        Boolean IsSlidePressed = false;
                        if (TargetSlide == HighScore_Slide_Pressed && HighScore_Slide_Pressed != null)
                        {
                            IsSlidePressed = true;
                        }

                        Vector2 SlidePosition = TargetSlide.IntialPosition - new Vector2(0, Position_Y_Shift);
                        // Rows are skipped when their scrolled top is above 122 or below 725; rows
                        // partly above 200 are cut by the scissor.
                        if (SlidePosition.Y >= 122 && SlidePosition.Y <= 725)
                        {
                            if (IsSlidePressed)
                            {
                                spriteBatch.Draw(this.Blank, SlidePosition
                                    , new Rectangle(0, 0, TargetSlide.SlideWidth, TargetSlide.SlideHeight), Color_SlideBgPressed, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            }
                            // Ranks 1 to 3 show medal icons centred on the row's y + 39; other
                            // ranks show the Order number at x 15.
                            if (TargetHighScoreUser.Order == 1)
                            {
                                spriteBatch.Draw(ico_gold, SlidePosition + new Vector2(3, 39), new Rectangle(0, 0, ico_gold.Width, ico_gold.Height), Color.White, 0, new Vector2(0, ico_gold.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                            }
                            else if (TargetHighScoreUser.Order == 2)
                            {
                                spriteBatch.Draw(ico_sliver, SlidePosition + new Vector2(3, 39), new Rectangle(0, 0, ico_sliver.Width, ico_sliver.Height), Color.White, 0, new Vector2(0, ico_sliver.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                            }
                            else if (TargetHighScoreUser.Order == 3)
                            {
                                spriteBatch.Draw(ico_metal, SlidePosition + new Vector2(3, 39), new Rectangle(0, 0, ico_metal.Width, ico_metal.Height), Color.White, 0, new Vector2(0, ico_metal.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                            }
                            else
                            {
                                spriteBatch.DrawString(Arial_20_Font, TargetHighScoreUser.Order.ToString(), SlidePosition + new Vector2(15, 39), Color_Slide_Order_String, 0, new Vector2(0, (Arial_20_Font.MeasureString(TargetHighScoreUser.Order.ToString()) / 2).Y), 1, SpriteEffects.None, 1);
                            }
                            try
                            {
                                String tempString = "";
                                // The display name is fitted by GameClient.DisplayNameString with
                                // a maxLength of 94, then drawn at 0.88 scale from x 48.
                                Int32 maxLength = 94;
                                tempString = GameClient.DisplayNameString(Arial_20_Font, TargetHighScoreUser.DisplayNameShow.ToString(), maxLength);
                                spriteBatch.DrawString(Arial_20_Font, tempString, SlidePosition + new Vector2(48, 39), Color_Slide_DisplayName_String, 0, new Vector2(0, (Arial_20_Font.MeasureString(tempString) / 2).Y), 0.88f, SpriteEffects.None, 1);
                            }
                            catch
                            {
                                TargetHighScoreUser.DisplayNameShow.ToString();
                            }

                            // Negative levels are drawn as level 0, with no icons.
                            Int32 TargetLevel = TargetHighScoreUser.Level;
                            if (TargetLevel < 0)
                            {
                                TargetLevel = 0;
                            }

                            Vector2 StartPosition = SlidePosition + new Vector2(209, 39);

                            // The level becomes suns (16), moons (4) and stars (1), laid out from
                            // x 209, and each icon is drawn only while x is at most 280. Level 23
                            // gives 1 sun, 1 moon and 3 stars: a sun at 209, a moon at 233, stars
                            // at 253 and 273, then it stops at 293.
                            Int32 SunSum = TargetLevel / 16;
                            if (SunSum > 0)
                            {
                                for (Int32 b = 0; b < SunSum; b++)
                                {
                                    if (StartPosition.X > (90 + 190))
                                    {
                                        break;
                                    }
                                    spriteBatch.Draw(sun_icon, StartPosition, new Rectangle(0, 0, sun_icon.Width, sun_icon.Height), Color.White, 0, new Vector2(0, sun_icon.Height) / 2, Config.Scale * 0.8f, SpriteEffects.None, 0);
                                    StartPosition = StartPosition + new Vector2(24, 0);
                                }
                            }

                            Int32 MoonSum = (TargetLevel / 4) - (SunSum * 4);
                            if (MoonSum > 0)
                            {
                                for (Int32 b = 0; b < MoonSum; b++)
                                {
                                    if (StartPosition.X > (90 + 190))
                                    {
                                        break;
                                    }
                                    spriteBatch.Draw(moon_icon, StartPosition, new Rectangle(0, 0, moon_icon.Width, moon_icon.Height), Color.White, 0, new Vector2(0, moon_icon.Height) / 2, Config.Scale * 0.8f, SpriteEffects.None, 0);
                                    StartPosition = StartPosition + new Vector2(20, 0);
                                }
                            }

                            Int32 StarSum = (TargetLevel - (MoonSum * 4) - (SunSum * 16));
                            if (StarSum > 0)
                            {
                                for (Int32 a = 0; a < StarSum; a++)
                                {
                                    if (StartPosition.X > (90 + 190))
                                    {
                                        break;
                                    }
                                    spriteBatch.Draw(star_icon, StartPosition, new Rectangle(0, 0, star_icon.Width, star_icon.Height), Color.White, 0, new Vector2(0, star_icon.Height / 2f), Config.Scale * 0.8f, SpriteEffects.None, 0);
                                    StartPosition = StartPosition + new Vector2(20, 0);
                                }
                            }
                            // Whenever x ends past 280, three small stars at 0.29 scale, 8 px
                            // apart, follow the icons. With level 23 they sit at 293, 301 and 309.
                            // Level 19 also ends at 293 even though all its icons fit (a sun, then
                            // stars at 233, 253 and 273), so it gets them too.
                            if (StartPosition.X > (90 + 190))
                            {
                                for (Int32 a = 0; a < 3; a++)
                                {
                                    spriteBatch.Draw(star_icon, StartPosition, new Rectangle(0, 0, star_icon.Width, star_icon.Height), Color.White, 0, new Vector2(0, star_icon.Height / 2f), Config.Scale * 0.29f, SpriteEffects.None, 0);
                                    StartPosition = StartPosition + new Vector2(8, 0);
                                }
                            }

                            // The value column at x 380 is prefixed with $ for chips, which also
                            // gets a chip icon at x 350, or with Lv. for level; other kinds show
                            // the bare value.
                            if (this.HighScore_SmallType_Selected == "chips")
                            {
                                spriteBatch.Draw(ico_chips, SlidePosition + new Vector2(290 + 60, 39), new Rectangle(0, 0, ico_chips.Width, ico_chips.Height), Color.White, 0, new Vector2(0, (Single)ico_chips.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                            }
                            String tempString2 = TargetHighScoreUser.Value.ToString();
                            if (this.HighScore_SmallType_Selected == "chips")
                            {
                                tempString2 = String.Format("${0}", tempString2);
                            }
                            else if (this.HighScore_SmallType_Selected == "level")
                            {
                                tempString2 = String.Format("Lv.{0}", tempString2);
                            }
                            spriteBatch.DrawString(Arial_20_Font, tempString2, SlidePosition + new Vector2(380, 39), Color_Slide_Account_String, 0, new Vector2(0, (Arial_20_Font.MeasureString(tempString2) / 2).Y), 0.9f, SpriteEffects.None, 1);

                            // One-pixel divider at y + 77, the last line of the 78 px row.
                            spriteBatch.Draw(this.Blank, SlidePosition + new Vector2(0, 77)
                                , new Rectangle(0, 0, TargetSlide.SlideWidth, 1), new Color(69, 150, 247), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                        }

                    }




                }

                spriteBatch.End();
                #endregion
            }
            #endregion

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            #region Blank

            // Footer band from y 726 to 800, drawn over the list where the clip band extends below
            // 726.
            spriteBatch.Draw(this.Blank, new Vector2(0, 726), new Rectangle(0, 0, 480, 74), Color.FromNonPremultiplied(85, 128, 47, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

            #endregion

            #region Bottom

            // The footer draws a "Me" label, then the Me value at x 69 (0 when not positive), then
            // "/All" placed after the measured width of that value; for example, Me 12 and All 340
            // draw 12/340.
            Vector2 position_Me = new Vector2(16, 766);
            spriteBatch.DrawString(Arial_20_Font, "Me", position_Me, Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, (Arial_20_Font.MeasureString("Me").Y) / 2), 1, SpriteEffects.None, 1);

            position_Me = new Vector2(16 + 53, 766 - 3);
            String string_Me = "0";
            if (Me > 0)
            {
                string_Me = Me.ToString();
            }
            spriteBatch.DrawString(Arial_20_Font, string_Me, position_Me, Color.FromNonPremultiplied(228, 171, 33, 255), 0, new Vector2(0, (Arial_20_Font.MeasureString(string_Me).Y) / 2), 1, SpriteEffects.None, 1);

            position_Me = new Vector2(16 + 52 + 2 + Arial_20_Font.MeasureString(string_Me).X, 766);
            String string_All = "/" + "0";
            if (All > 0)
            {
                string_All = "/" + All.ToString();
            }
            spriteBatch.DrawString(Arial_20_Font, string_All, position_Me, Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, (Arial_20_Font.MeasureString(string_All).Y) / 2), 0.8f, SpriteEffects.None, 1);

            // Now is drawn at x 350 with the same prefixes as the row values, and a chip icon at x
            // 320 for chips. It is skipped only when the result is empty, which cannot happen for
            // chips or level.
            position_Me = new Vector2(290 + 30, 768 + 0);
            if (this.HighScore_SmallType_Selected == "chips")
            {
                spriteBatch.Draw(ico_chips, position_Me, new Rectangle(0, 0, ico_chips.Width, ico_chips.Height), Color.White, 0, new Vector2(0, (Single)ico_chips.Height) / 2, Config.Scale, SpriteEffects.None, 0);
            }
            position_Me = new Vector2(290 + 60, 768 + 0);
            String string_Now = Now;
            if (this.HighScore_SmallType_Selected == "chips")
            {
                string_Now = "$" + string_Now;
            }
            else if (this.HighScore_SmallType_Selected == "level")
            {
                string_Now = "Lv." + string_Now;
            }
            if (!String.IsNullOrEmpty(string_Now))
            {
                spriteBatch.DrawString(Arial_20_Font, string_Now, position_Me, Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, (Arial_20_Font.MeasureString(string_Now) / 2).Y), 0.9f, SpriteEffects.None, 1);
            }

            #endregion

            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            #region smallTypeBG and MenuEntry


            // The dropdown background is drawn before the buttons so the options appear on top of
            // it; when closed it sits at x 490, beyond the 480-wide layout.
            spriteBatch.Draw(this.smallTypeBG, this.TypeShowbgPosition + new Vector2(TypeShow_Shift, 0), new Rectangle(0, 0, this.smallTypeBG.Width, this.smallTypeBG.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry _menuEntry = menuEntries[i];
                _menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }
            #endregion
            #region Loading

            spriteBatch.End();

            // The spinner advances one of 8 frames each time more than 100 ms have built up,
            // wrapping from 7 back to 0, and draws that eighth of the sheet at (204, 449); popup
            // buttons are drawn on top.
            if (isPop)
            {
                #region isPop

                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
                #region isPop_Loading

                if (isPop_Loading)
                {
                    this.isPop_Loading_loading_delay += elapsedTime.Milliseconds;
                    if (this.isPop_Loading_loading_delay > 100)
                    {
                        this.isPop_Loading_loading_delay = 0;
                        this.isPop_Loading_loading_index = this.isPop_Loading_loading_index + 1;
                        if (this.isPop_Loading_loading_index > 7)
                        {
                            this.isPop_Loading_loading_index = 0;
                        }
                    }
                    spriteBatch.Draw(bg_pop_loading, new Vector2(204, 449), new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8f * isPop_Loading_loading_index), 0, (bg_pop_loading.Width / 8), this.bg_pop_loading.Height), Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                }

                #endregion
                #region MenuEntries_Pop

                for (int i = 0; i < menuEntries_Pop.Count; i++)
                {
                    MenuEntry _menuEntry = menuEntries_Pop[i];
                    _menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
                }

                #endregion

                spriteBatch.End();
                #endregion
            }

            #endregion

            // base.Draw runs after all of this screen's layers, so whatever it draws appears above
            // them.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
