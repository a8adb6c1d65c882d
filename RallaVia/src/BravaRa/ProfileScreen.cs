/*
 * Shows one user's profile page in a 480x800 portrait layout: name, level icons, follow counts,
 * like and dislike counts, action buttons, and a horizontally paged set of that user's games, each
 * page with its own vertically scrolling achievement list. LoadContent builds the buttons and
 * calls UserInfo_GetServer, which opens a loading pop-up and asks the game client for the user in
 * AEUserID. OnUserInfo_GetServer then filters the games, builds one AEGame_Slide per game and
 * queues achievement requests; ProcessUpdate sends them one at a time and
 * OnAEGame_Achievements_List_GetServer stores each reply. HandleInput only records touch flags and
 * positions, while ProcessUpdate turns the per-frame difference between LocationPosition and
 * PreLocationPosition into paging, snapping and momentum scrolling, and Draw renders the result.
 * The screen puts itself in GameClient.profileScreen in LoadContent, and UnloadContent clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.XNA.Graphics;
using System.Security.Cryptography;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Android.App;
namespace BravaRa
{
    /// <summary>
    /// Game screen for one user's profile. Touch, update and draw share the public fields below, so
    /// their values carry state from one frame to the next.
    /// </summary>
    public class ProfileScreen : GameScreen
    {
        /// <summary>
        /// When true, the back key closes this screen with ExitScreen instead of navigating to
        /// SocialScreen (see OnCancel).
        /// </summary>
        public bool isFromHomeScreen = false;
        /// <summary>
        /// Counts achievement requests sent since the last reply or the last 60-second re-queue;
        /// ProcessUpdate stops sending once it reaches 4.
        /// </summary>
        public int refreshTime = 0;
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
        /// <summary>
        /// Head picture wrapper bound to ProfileHeadPic_MenuEntry. It stays null if its setup in
        /// LoadContent throws, and Draw checks for that.
        /// </summary>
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
        public Texture2D addfriend;
        public Texture2D addfriend_On;
        public Texture2D removefriend;
        public Texture2D removefriend_On;
        public Texture2D sendchip;
        public Texture2D sendchip_On;
        public Texture2D joingame;
        public Texture2D joingame_On;
        public Texture2D joingame_No;
        /// <summary>
        /// Buttons of the main page, hit-tested in HandleInput, updated in Update and drawn in Draw
        /// in list order.
        /// </summary>
        List<MenuEntry> menuEntries;
        MenuEntry Message_MenuEntry;
        MenuEntry ProfileHeadPic_MenuEntry;
        MenuEntry AEGameList_MenuEntry;
        MenuEntry PrivateGifts_MenuEntry;
        MenuEntry Good_MenuEntry;
        MenuEntry NoGood_MenuEntry;
        MenuEntry AddFriend_MenuEntry;
        MenuEntry RemoveFriend_MenuEntry;
        MenuEntry SendChips_MenuEntry;
        MenuEntry JoinGame_MenuEntry;
        /// <summary>
        /// True while a pop-up layer is open; it blocks page and main button presses and routes hit
        /// tests to menuEntries_Pop instead.
        /// </summary>
        public bool IsPop = false;
        public bool IsPop_Loading = false;
        /// <summary>
        /// Milliseconds left before Draw closes a loading pop-up on its own; LoadingPop sets it to
        /// 6000.
        /// </summary>
        public int IsPop_Loading_Delay = 0;
        Texture2D bg_pop_loading;
        /// <summary>
        /// Buttons of the pop-up layer; IntialPop empties this list each time a pop-up opens or
        /// closes.
        /// </summary>
        List<MenuEntry> menuEntries_Pop;
        /// <summary>
        /// Frame of the eight-frame loading strip, advanced in Draw every 100 ms and wrapped after
        /// 7.
        /// </summary>
        int IsPop_Loading_loading_index = 0;
        int IsPop_Loading_loading_delay = 0;
        /// <summary>
        /// Set by the screen that opens this one as a pop-up; it makes the back key exit and makes
        /// UnloadContent restore the ad position.
        /// </summary>
        public bool IsScreenPopUp = false;
        /// <summary>
        /// True from the user info request until its reply or the 6000 ms timeout in ProcessUpdate;
        /// OnUserInfo_GetServer ignores replies that arrive while it is false.
        /// </summary>
        public bool UserInfo_GetServer_Flag = false;
        public int UserInfo_GetServer_Delay = 0;
        public bool UserInfo_GetServer_Cuccesful = false;
        /// <summary>
        /// Id of the profile to show. It must be set before LoadContent, because LoadContent sends
        /// the request with it.
        /// </summary>
        public long AEUserID = 0;
        /// <summary>
        /// Profile received from the server. Button handlers return early while it is null.
        /// </summary>
        public RallaVia.GameClients.UserInfo userInfo_Player;
        /// <summary>
        /// Room the profiled user is in, looked up by id when their CurrentRoom is above 0;
        /// otherwise the last lookup is kept.
        /// </summary>
        public Sfs2X.Entities.Room room_UserIn;
        /// <summary>
        /// Index of the game page in view; it indexes AEGame_Data_List and AEGame_Slide_List, which
        /// are kept parallel.
        /// </summary>
        public int AEGame_SelectIndex = 0;
        /// <summary>
        /// Number of pager dots, at least 1 once the game pages are built.
        /// </summary>
        public int AEGame_Count = 0;
        /// <summary>
        /// Centre of the first pager dot; AEGame_Slide_List_Intial recomputes its X so the row of
        /// dots is centred.
        /// </summary>
        public Vector2 AEGame_Select_Point_IntialPosition;
        public float AEGame_Select_Width;
        public RallaVia.GameClients.AEGame_Data AEGame_Data_Select;
        public bool AEGame_Data_List_Intial = false;
        public List<RallaVia.GameClients.AEGame_Data> AEGame_Data_List;
        /// <summary>
        /// Set on a press in the page band and cleared once the finger has moved more than 10 px on
        /// either axis; it decides whether a drag pages sideways or scrolls achievements.
        /// </summary>
        public bool AEGame_Slide_Flag = false;
        /// <summary>
        /// Accumulated drag distance since the press, built in ProcessUpdate from per-frame
        /// position differences.
        /// </summary>
        public float AEGame_SlideX = 0;
        public float AEGame_SlideY = 0;
        /// <summary>
        /// Page the view snaps to once no horizontal drag is active.
        /// </summary>
        public AEGame_Slide AEGame_Slide_Select;        
        public List<AEGame_Slide> AEGame_Slide_List;
        /// <summary>
        /// Top-left of the first game page; each later page sits one page width to its right.
        /// </summary>
        public Vector2 AEGame_Slide_IntialPosition;
        /// <summary>
        /// Width used for the swipe threshold and for the visible-page test in HandleInput.
        /// </summary>
        public int AEGame_Slide_IntialWidth;
        /// <summary>
        /// True while a horizontal drag is moving the pages; achievement scrolling is disabled for
        /// that time.
        /// </summary>
        public bool AEGame_Slide_Position_X_Shift_Enable = false;
        /// <summary>
        /// How far the page strip is scrolled left in pixels, kept between 0 and
        /// AEGame_Slide_Position_X_Shift_Max.
        /// </summary>
        public float AEGame_Slide_Position_X_Shift = 0;
        public float AEGame_Slide_Position_X_Shift_Max = 0;
        /// <summary>
        /// Touch phase of the page strip; IsReleased_AEGame_Slide lets ProcessUpdate start snapping
        /// to the selected page.
        /// </summary>
        public bool IsPressed_AEGame_Slide = false;
        public bool IsMoved_AEGame_Slide = false;
        public bool IsReleased_AEGame_Slide = false;
        /// <summary>
        /// Queue of game ids whose achievements still need fetching; only the head entry is
        /// requested, and a reply removes its id.
        /// </summary>
        public List<int> AEGame_Achievements_List_Refresh_AEGameID_List;
        /// <summary>
        /// Milliseconds to wait before the next achievement request.
        /// </summary>
        public int AEGame_Achievements_List_Refresh_Delay = 0;
        /// <summary>
        /// True once no game is missing achievements; it stops the 60-second re-queue check.
        /// </summary>
        public bool AEGame_Achievements_List_Refresh_Complete = false;
        /// <summary>
        /// Countdown to the next re-queue of unloaded games, reset to 60000 ms after each check.
        /// </summary>
        public int AEGame_Achievements_List_Refresh_Complete_Refresh_Delay = 0;
        /// <summary>
        /// Touch position of the previous frame. Update copies LocationPosition into it after
        /// ProcessUpdate, so ProcessUpdate sees the movement made during one frame.
        /// </summary>
        public Vector2 PreLocationPosition;
        public Vector2 LocationPosition;
        /// <summary>
        /// Pending alert text; Update shows it in an Android dialog and then clears both fields.
        /// </summary>
        public string ShowMessage_Title;
        public string ShowMessage_Content;
        /// <summary>
        /// Page or achievement row under the finger at press time; release checks the touch against
        /// it again before treating it as a tap.
        /// </summary>
        public AEGame_Slide AEGame_Slide_Pressed;
        public AEGame_Slide AEGame_Slide_Selected;
        public Slide AEGame_Achievements_Pressed;
        public Slide AEGame_Achievements_Slide_Selected;
        /// <summary>
        /// Colours in RGB: the page background, two content backgrounds and two text colours.
        /// </summary>
        public Color Color_Bg = new Color(50, 112, 192);
        public Color Color_ContentBgNormal = new Color(10, 54, 110);
        public Color Color_ContentBgPressed = new Color(91, 158, 245);
        public Color Color_Content_Yellow = new Color(244, 229, 53);
        public Color Color_Content_White = new Color(255, 255, 255);
        private float badgeChangeTime = 0.2f;

        /// <summary>
        /// Sets the framework name and locks the screen to portrait.
        /// </summary>
        public ProfileScreen()
        {
            this.Name = "ProfileScreen";
            this.Orientation = DisplayOrientation.Portrait;
        }

        /// <summary>
        /// Loads fonts and textures, builds the buttons, resets the paging and achievement state,
        /// then requests the user info. Fields reset after that request cannot affect the reply,
        /// because the reply arrives through a later callback.
        /// </summary>
        protected override void LoadContent()
        {
            // Marks the social screen flag on the shared config; it is set again at the end of
            // LoadContent.
            RallaVia.Config.isSociaScreen = true;
            refreshTime = 0;

            //使用AEMobile.GameFramework.Screens的初始化流程
            base.LoadContent();

            //屏闭重力感应
            base.AccelerometerEnabled = false;

            //導入Font
            Arial_16_Font = this.LoadSync<SpriteFont>("Arial_16_Font", "Fonts\\Social\\Arial_16");
            // Each font is loaded under a cache key and a content path; Draw uses the 16, 20, 24
            // and 31 point fonts.
            Arial_18_Font = this.LoadSync<SpriteFont>("Arial_18_Font", "Fonts\\Social\\Arial_18");
            Arial_20_Font = this.LoadSync<SpriteFont>("Arial_20_Font", "Fonts\\Social\\Arial_20");
            Arial_20_Regular_Font = this.LoadSync<SpriteFont>("Arial_20_Regular_Font", "Fonts\\Social\\Arial_20_Regular");
            Arial_22_Font = this.LoadSync<SpriteFont>("Arial_22_Font", "Fonts\\Social\\Arial_22");
            Arial_24_Font = this.LoadSync<SpriteFont>("Arial_24_Font", "Fonts\\Social\\Arial_24");
            Arial_26_Font = this.LoadSync<SpriteFont>("Arial_28_Font", "Fonts\\Social\\Arial_26");
            Arial_31_Font = this.LoadSync<SpriteFont>("Arial_31_Font", "Fonts\\Social\\Arial_31");

            //導入Texture
            Blank = this.LoadSync<Texture2D>("Blank", "Textures\\Social\\Common\\blank");
            // Textures used by the header, buttons, level icons, achievement rows, pager and
            // follow counts.
            Title_bg = this.LoadSync<Texture2D>("Title_bg", "Textures\\Social\\Social\\Common\\title_bg");
            Message_Icon = this.LoadSync<Texture2D>("Message_Icon", "Textures\\Social\\Social\\Common\\message_icon");
            Message_Icon_On = this.LoadSync<Texture2D>("Message_Icon_On", "Textures\\Social\\Social\\Common\\message_icon_on");
            HeadPic_Default = this.LoadSync<Texture2D>("HeadPic_Default", "Textures\\Social\\Social\\Common\\icon_default");
            btn_edit = this.LoadSync<Texture2D>("btn_edit", "Textures\\Social\\Social\\Profile\\btn_edit");
            btn_edit_on = this.LoadSync<Texture2D>("btn_edit_on", "Textures\\Social\\Social\\Profile\\btn_edit_on");
            btn_gift = this.LoadSync<Texture2D>("btn_gift", "Textures\\Social\\Social\\Profile\\btn_gift");
            btn_gift_on = this.LoadSync<Texture2D>("btn_gift_on", "Textures\\Social\\Social\\Profile\\btn_gift_on");
            btn_badge_gold = this.LoadSync<Texture2D>("btn_badge_gold", "Textures\\Social\\Social\\Profile\\btn_badge_gold");
            btn_badge_gold_guang = this.LoadSync<Texture2D>("btn_badge_gold_guang", "Textures\\Social\\Social\\Profile\\btn_badge_gold_guang");
            btn_badge_silver = this.LoadSync<Texture2D>("btn_badge_silver", "Textures\\Social\\Social\\Profile\\btn_badge_silver");
            btn_badge_copper = this.LoadSync<Texture2D>("btn_badge_copper", "Textures\\Social\\Social\\Profile\\btn_badge_copper");
            btn_good = this.LoadSync<Texture2D>("btn_good", "Textures\\Social\\Social\\Profile\\btn_good");
            btn_nogood = this.LoadSync<Texture2D>("btn_nogood", "Textures\\Social\\Social\\Profile\\btn_nogood");
            game_d = this.LoadSync<Texture2D>("game_d", "Textures\\Social\\Social\\Profile\\game_d");
            achievement_d = this.LoadSync<Texture2D>("achievement_d", "Textures\\Social\\Social\\Profile\\achievement_d");
            level_icon = this.LoadSync<Texture2D>("level_icon", "Textures\\Social\\Social\\Profile\\level_icon");
            chips_icon = this.LoadSync<Texture2D>("chips_icon", "Textures\\Social\\Social\\Profile\\chips_icon");
            star_icon = this.LoadSync<Texture2D>("star_icon", "Textures\\Social\\Social\\Profile\\star_icon");
            moon_icon = this.LoadSync<Texture2D>("moon_icon", "Textures\\Social\\Social\\Profile\\moon_icon");
            sun_icon = this.LoadSync<Texture2D>("sun_icon", "Textures\\Social\\Social\\Profile\\sun_icon");
            icon_follow = this.LoadSync<Texture2D>("icon_follow", "Textures\\Social\\Social\\Profile\\btn_follow0");
            icon_followed = this.LoadSync<Texture2D>("icon_followed", "Textures\\Social\\Social\\Profile\\btn_followed");
            copper_icon = this.LoadSync<Texture2D>("copper_icon", "Textures\\Social\\Social\\Profile\\copper_icon");
            silver_icon = this.LoadSync<Texture2D>("silver_icon", "Textures\\Social\\Social\\Profile\\silver_icon");
            gold_icon = this.LoadSync<Texture2D>("gold_icon", "Textures\\Social\\Social\\Profile\\gold_icon");
            point_s = this.LoadSync<Texture2D>("point_s", "Textures\\Social\\Social\\Profile\\point_s");
            point_l = this.LoadSync<Texture2D>("point_l", "Textures\\Social\\Social\\Profile\\point_l");
            addfriend = this.LoadSync<Texture2D>("addfriend", "Textures\\Social\\Social\\Profile\\btn_addfriend");
            addfriend_On = this.LoadSync<Texture2D>("addfriend_On", "Textures\\Social\\Social\\Profile\\btn_addfriend_on");
            removefriend = this.LoadSync<Texture2D>("removefriend", "Textures\\Social\\Social\\Profile\\btn_removefriend");
            removefriend_On = this.LoadSync<Texture2D>("removefriend_On", "Textures\\Social\\Social\\Profile\\btn_removefriend_on");
            sendchip = this.LoadSync<Texture2D>("sendchip", "Textures\\Social\\Social\\Profile\\btn_sendchip");
            sendchip_On = this.LoadSync<Texture2D>("sendchip_On", "Textures\\Social\\Social\\Profile\\btn_sendchip_on");
            joingame = this.LoadSync<Texture2D>("joingame", "Textures\\Social\\Social\\Profile\\btn_joingame");
            joingame_On = this.LoadSync<Texture2D>("joingame_On", "Textures\\Social\\Social\\Profile\\btn_joingame_on");
            joingame_No = this.LoadSync<Texture2D>("joingame_No", "Textures\\Social\\Social\\Profile\\btn_joingame_no");



            //--------------------------負責頁面的Back按鈕來處理退出遊戲--------------------------
            this.BackKeyPressed += OnCancel;

            //--------------------------初始訊息--------------------------
            menuEntries = new List<MenuEntry>();

            //--------------------------
            Message_MenuEntry = new MenuEntry(Message_Icon);
            // Message button at the top right. Its two textures swap when pressed, and
            // Message_MenuEntry_Selected handles the tap.
            Message_MenuEntry.Name = "Message_MenuEntry";
            Message_MenuEntry.Texture_Item = Message_Icon;
            Message_MenuEntry.Texture_AlternateItem = Message_Icon_On;
            Message_MenuEntry.AlternateTime = 60;
            Message_MenuEntry.Position = new Vector2(428, 34);
            // Origin in the centre of the texture, so Position gives the centre of the icon.
            Message_MenuEntry.Origin_Position = new Vector2(Message_Icon.Width, Message_Icon.Height) / 2;
            Message_MenuEntry.Scale = 1.0f;
            Message_MenuEntry.IsVisible = true;
            Message_MenuEntry.Selected += Message_MenuEntry_Selected;
            this.AddMenuEntry(Message_MenuEntry);

            //--------------------------
            ProfileHeadPic_MenuEntry = new MenuEntry(HeadPic_Default);
            // Type "Disable" keeps the head picture out of the press test in HandleInput, so it
            // only displays the picture.
            ProfileHeadPic_MenuEntry.Type = "Disable";
            ProfileHeadPic_MenuEntry.Name = "ProfileHeadPic_MenuEntry";
            ProfileHeadPic_MenuEntry.Texture_Item = HeadPic_Default;
            ProfileHeadPic_MenuEntry.Texture_AlternateItem = HeadPic_Default;
            ProfileHeadPic_MenuEntry.AlternateTime = 60;
            ProfileHeadPic_MenuEntry.Position = new Vector2(81, 143);
            // The head picture is laid out as a fixed 100x100 square whatever the texture size,
            // with its origin in the middle.
            ProfileHeadPic_MenuEntry.Origin_Position = new Vector2(100, 100) / 2;
            ProfileHeadPic_MenuEntry.Scale = 1.0f;
            ProfileHeadPic_MenuEntry.AlternateScale = 0.8f;
            ProfileHeadPic_MenuEntry.WH_SetByUser = true;
            ProfileHeadPic_MenuEntry.WH_Width = 100;
            ProfileHeadPic_MenuEntry.WH_Height = 100;
            ProfileHeadPic_MenuEntry.HitBounds_SetByUser_Flag = true;
            // Hit box of the same 100x100 square centred on the position: with position (81, 143)
            // this gives the rectangle (31, 93, 100, 100).
            ProfileHeadPic_MenuEntry.HitBounds_SetByUser = new Rectangle(Convert.ToInt32(ProfileHeadPic_MenuEntry.Position.X) - 50, Convert.ToInt32(ProfileHeadPic_MenuEntry.Position.Y - 50), 100, 100);
            ProfileHeadPic_MenuEntry.Selected += ProfileHeadPic_MenuEntry_Selected;
            this.AddMenuEntry(ProfileHeadPic_MenuEntry);

            // The head picture is built from GameClient.IntialUserInfo. If that setup throws, the
            // exception is swallowed and HeadPic stays null.
            try
            {
                // A 100x100 texture wrapper that starts with the default head picture;
                // Web_MenuEntry links it to the head button.
                HeadPic = new LogicTexture2D(100, 100, HeadPic_Default, this.Context as AEGame);
                HeadPic.ID = RallaVia.GameClients.GameClient.IntialUserInfo.UserID.ToString();
                HeadPic.IsOnline = false;
                HeadPic.LocalType = "HeadPic";
                HeadPic.LogicUrl = "";
                HeadPic.Width = 100;
                HeadPic.Height = 100;
                HeadPic.Web_MenuEntry = ProfileHeadPic_MenuEntry;
            }
            catch (Exception ex)
            {
            }

            //--------------------------
            AEGameList_MenuEntry = new MenuEntry(btn_badge_gold);
            // Badge button that opens the game list pop-up.
            AEGameList_MenuEntry.Name = "AEGameList_MenuEntry";
            AEGameList_MenuEntry.Texture_Item = btn_badge_gold;
            AEGameList_MenuEntry.Texture_AlternateItem = btn_badge_gold;
            AEGameList_MenuEntry.AlternateTime = 60;
            AEGameList_MenuEntry.Position = new Vector2(428, 174);
            AEGameList_MenuEntry.Origin_Position = new Vector2(btn_badge_gold.Width, btn_badge_gold.Height) / 2;
            AEGameList_MenuEntry.Scale = 1.0f;
            AEGameList_MenuEntry.Selected += AEGameList_MenuEntry_Selected;
            this.AddMenuEntry(AEGameList_MenuEntry);

            //--------------------------
            PrivateGifts_MenuEntry = new MenuEntry(btn_gift);
            // Gift button that opens the gifts pop-up for this user.
            PrivateGifts_MenuEntry.Name = "PrivateGifts_MenuEntry";
            PrivateGifts_MenuEntry.Texture_Item = btn_gift;
            PrivateGifts_MenuEntry.Texture_AlternateItem = btn_gift_on;
            PrivateGifts_MenuEntry.AlternateTime = 60;
            PrivateGifts_MenuEntry.Position = new Vector2(350, 174);
            PrivateGifts_MenuEntry.Origin_Position = new Vector2(btn_gift.Width, btn_gift.Height) / 2;
            PrivateGifts_MenuEntry.Scale = 1.0f;
            PrivateGifts_MenuEntry.Selected += PrivateGifts_MenuEntry_Selected;
            this.AddMenuEntry(PrivateGifts_MenuEntry);

            //-------------------------- 
            Good_MenuEntry = new MenuEntry(btn_edit);
            // Like button at (175, 175), shrunk to 0.8 when pressed. Draw puts the like count
            // beside it and an underline below it when this user has been liked.
            Good_MenuEntry.Name = "Good_MenuEntry";
            Good_MenuEntry.Texture_Item = btn_good;
            Good_MenuEntry.Texture_AlternateItem = btn_good;
            Good_MenuEntry.AlternateTime = 60;
            Good_MenuEntry.Position = new Vector2(175, 175);
            Good_MenuEntry.Origin_Position = new Vector2(btn_good.Width, btn_good.Height) / 2;
            Good_MenuEntry.Scale = 1.0f;
            Good_MenuEntry.AlternateScale = 0.8f;
            Good_MenuEntry.Selected += Good_MenuEntry_Selected;
            this.AddMenuEntry(Good_MenuEntry);

            //--------------------------
            NoGood_MenuEntry = new MenuEntry(btn_nogood);
            // Dislike button at (260, 175), drawn the same way as the like button with the dislike
            // count.
            NoGood_MenuEntry.Name = "NoGood_MenuEntry";
            NoGood_MenuEntry.Texture_Item = btn_nogood;
            NoGood_MenuEntry.Texture_AlternateItem = btn_nogood;
            NoGood_MenuEntry.AlternateTime = 60;
            NoGood_MenuEntry.Position = new Vector2(260, 175);
            NoGood_MenuEntry.Origin_Position = new Vector2(btn_nogood.Width, btn_nogood.Height) / 2;
            NoGood_MenuEntry.Scale = 1.0f;
            NoGood_MenuEntry.AlternateScale = 0.8f;
            NoGood_MenuEntry.Selected += NoGood_MenuEntry_Selected;
            this.AddMenuEntry(NoGood_MenuEntry);

            //--------------------------
            AddFriend_MenuEntry = new MenuEntry(addfriend);
            // Follow and unfollow share position (4, 692); Operate_Refresh keeps exactly one of
            // them visible.
            AddFriend_MenuEntry.Name = "AddFriend_MenuEntry";
            AddFriend_MenuEntry.Texture_Item = addfriend;
            AddFriend_MenuEntry.Texture_AlternateItem = addfriend_On;
            AddFriend_MenuEntry.AlternateTime = 60;
            AddFriend_MenuEntry.Position = new Vector2(4, 692);
            AddFriend_MenuEntry.Scale = 1.0f;
            AddFriend_MenuEntry.Selected += AddFriend_MenuEntry_Selected;
            this.AddMenuEntry(AddFriend_MenuEntry);

            //--------------------------
            RemoveFriend_MenuEntry = new MenuEntry(removefriend);
            RemoveFriend_MenuEntry.Name = "RemoveFriend_MenuEntry";
            RemoveFriend_MenuEntry.Texture_Item = removefriend;
            RemoveFriend_MenuEntry.Texture_AlternateItem = removefriend_On;
            RemoveFriend_MenuEntry.AlternateTime = 60;
            RemoveFriend_MenuEntry.Position = new Vector2(4, 692);
            RemoveFriend_MenuEntry.Scale = 1.0f;
            // Hidden until the profile says the user is already followed.
            RemoveFriend_MenuEntry.IsVisible = false;
            RemoveFriend_MenuEntry.Selected += RemoveFriend_MenuEntry_Selected;
            this.AddMenuEntry(RemoveFriend_MenuEntry);

            //--------------------------
            SendChips_MenuEntry = new MenuEntry(sendchip);
            // Chip-sending button at (240, 692).
            SendChips_MenuEntry.Name = "SendChips_MenuEntry";
            SendChips_MenuEntry.Texture_Item = sendchip;
            SendChips_MenuEntry.Texture_AlternateItem = sendchip_On;
            SendChips_MenuEntry.AlternateTime = 60;
            SendChips_MenuEntry.Position = new Vector2(240, 692);
            SendChips_MenuEntry.Scale = 1.0f;
            SendChips_MenuEntry.Selected += SendChips_MenuEntry_Selected;
            this.AddMenuEntry(SendChips_MenuEntry);

            //--------------------------
            JoinGame_MenuEntry = new MenuEntry(joingame);
            // Join button, created with Type "Disable"; Operate_Refresh later sets its Type to ""
            // and picks its texture.
            JoinGame_MenuEntry.Type = "Disable";
            JoinGame_MenuEntry.Name = "AddFriend_MenuEntry";
            JoinGame_MenuEntry.Texture_Item = joingame;
            JoinGame_MenuEntry.Texture_AlternateItem = joingame_On;
            JoinGame_MenuEntry.AlternateTime = 60;
            JoinGame_MenuEntry.Position = new Vector2(319, 692);
            JoinGame_MenuEntry.Scale = 1.0f;
            JoinGame_MenuEntry.Selected += JoinGame_MenuEntry_Selected;
            //--------------------------負責彈出層--------------------------
            bg_pop_loading = this.LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Social\\Common\\loading");
            menuEntries_Pop = new List<MenuEntry>();
            // Starts with no pop-up open and an empty pop-up button list.
            IntialPop();

            //--------------------------
            RallaVia.GameClients.GameClient.profileScreen = this;
            UserInfo_GetServer_Flag = false;
            UserInfo_GetServer_Delay = 0;
            UserInfo_GetServer_Cuccesful = false;
            userInfo_Player = null;
            AEGame_SelectIndex = 0;
            AEGame_Count = 0;
            // Default pager origin at (240, 680) and a dot spacing of 19 px until the game pages
            // are built.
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
            // Pages start at y 208 and are 463 px tall; the same number 463 is used as the page
            // width for swipe tests.
            AEGame_Slide_IntialPosition = new Vector2(0, 208);
            AEGame_Slide_IntialWidth = 463;
            AEGame_Slide_Position_X_Shift_Enable = false;
            AEGame_Slide_Position_X_Shift = 0;
            AEGame_Slide_Position_X_Shift_Max = 0;
            IsPressed_AEGame_Slide = false;
            IsMoved_AEGame_Slide = false;
            IsReleased_AEGame_Slide = false;
            // An empty queue; OnUserInfo_GetServer refills it with every game id.
            AEGame_Achievements_List_Refresh_AEGameID_List = new List<int>();
            AEGame_Achievements_List_Refresh_Delay = 0;
            AEGame_Achievements_List_Refresh_Complete = false;
            AEGame_Achievements_List_Refresh_Complete_Refresh_Delay = 0;
            // Sends the profile request and opens the loading pop-up.
            UserInfo_GetServer();
            PreLocationPosition = new Vector2(0, 0);
            LocationPosition = new Vector2(0, 0);
            ShowMessage_Title = "";
            ShowMessage_Content = "";
            RallaVia.Config.isSociaScreen = true;
            // The screen transform is the shared display matrix; HandleInput inverts it to map
            // touches back into 480x800 layout coordinates.
            this.TransformMatrix = RallaVia.Config.MatrixDisplay;
        }

        /// <summary>
        /// Clears the GameClient link before the framework unload. When shown as a pop-up, it asks
        /// the main game object to put the ad back at the configured reference position.
        /// </summary>
        public override void UnloadContent()
        {
            RallaVia.GameClients.GameClient.profileScreen = null;
            //使用AEMobile.GameFramework.Screens的Unload的流程
            base.UnloadContent();

            if (IsScreenPopUp)
            {
                (this.Context as RallaVia.MelralixSlotsOnline).SetAd(RallaVia.Config.referenceAdPositionName);
            }
        }

        /// <summary>
        /// Plays the "button_click" sound through AudioManager; HandleInput calls it when a button
        /// is first pressed.
        /// </summary>
        public void MenuEntry_Sound()
        {
            AudioManager.Current.PlaySoundEffect("button_click");
        }

        /// <summary>
        /// Adds a button once; a second add of the same instance is ignored, so it is never drawn
        /// or hit-tested twice.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
            {
                // 將項目加入清單
                menuEntries.Add(item);
            }
        }

        /// <summary>
        /// Resets the button's pressed state before removing it, so a later re-add starts
        /// unpressed.
        /// </summary>
        public void RemoveMenuEntry(MenuEntry item)
        {
            if (menuEntries.Contains(item))
            {
                //Remove時 就直接使用功能跳出來點按鈕的狀態
                item.IntialMenuEntry();
                // 將項目從清單移除
                menuEntries.Remove(item);
            }
        }

        /// <summary>
        /// Marks the button at entryIndex as selected. HandleInput calls it on a release over a
        /// pressed button, and the button's Selected handler is wired up in LoadContent.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            //使用者是選取了按項目
            //item被選取時 做一些State的更改
            menuEntries[entryIndex].isSelected = true;
        }

        /// <summary>
        /// Clears the selected mark on the button at entryIndex.
        /// </summary>
        protected virtual void OnReleaseEntry(int entryIndex)
        {
            //使用者是放鬆了到個按鈕項目
            //item被放鬆時 做一些State的更改
            menuEntries[entryIndex].isSelected = false;
        }

        /// <summary>
        /// Same as AddMenuEntry but for the pop-up layer list.
        /// </summary>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            if (!menuEntries_Pop.Contains(item))
            {
                // 將項目加入清單
                menuEntries_Pop.Add(item);
            }
        }

        /// <summary>
        /// Same as RemoveMenuEntry but for the pop-up layer list.
        /// </summary>
        public void RemoveMenuEntry_Pop(MenuEntry item)
        {
            if (menuEntries_Pop.Contains(item))
            {
                //Remove時 就直接使用功能跳出來點按鈕的狀態
                item.IntialMenuEntry();
                // 將項目從清單移除
                menuEntries_Pop.Remove(item);
            }
        }

        /// <summary>
        /// Pop-up layer counterpart of OnSelectEntry.
        /// </summary>
        protected virtual void OnSelectEntry_Pop(int entryIndex)
        {
            //使用者是選取了按項目
            //item被選取時 做一些State的更改
            menuEntries_Pop[entryIndex].isSelected = true;
        }

        /// <summary>
        /// Pop-up layer counterpart of OnReleaseEntry.
        /// </summary>
        protected virtual void OnReleaseEntry_Pop(int entryIndex)
        {
            //使用者是放鬆了到個按鈕項目
            //item被放鬆時 做一些State的更改
            menuEntries_Pop[entryIndex].isSelected = false;
        }
        
        /// <summary>
        /// Closes any pop-up: clears the open and loading flags and the timeout, and empties the
        /// pop-up buttons. LoadingPop calls this first, so opening a pop-up always starts from an
        /// empty layer.
        /// </summary>
        public void IntialPop()
        {
            IsPop = false;
            IsPop_Loading = false;
            IsPop_Loading_Delay = 0;

            menuEntries_Pop.Clear();
        }
        
        /// <summary>
        /// Opens the loading pop-up, arms the reply flag and its 6000 ms timeout, and asks the game
        /// client for AEUserID's info with language "en". The reply is handled in
        /// OnUserInfo_GetServer.
        /// </summary>
        public void UserInfo_GetServer()
        {
            LoadingPop();
            UserInfo_GetServer_Flag = true;
            UserInfo_GetServer_Delay = 0;
            UserInfo_GetServer_Cuccesful = false;
            RallaVia.Config.gameClient.UserInfo_Get(AEUserID, "en");
        }

        /// <summary>
        /// Handles the user info reply. It closes the loading pop-up first, even for a late reply
        /// that is then ignored, then keeps only the games that appear in WebGameClient.AEApp_List,
        /// builds the game pages, requests like state and high scores, queues an achievement
        /// request for every game and updates the action buttons. It relies on userInfo_Player
        /// already holding the received profile.
        /// </summary>
        public void OnUserInfo_GetServer()
        {
            IntialPop();
            if (!UserInfo_GetServer_Flag)
            {
                return;
            }

            UserInfo_GetServer_Flag = false;
            UserInfo_GetServer_Delay = 0;
            UserInfo_GetServer_Cuccesful = true;

            // Collects the distinct app ids known to the web client. If AEApp_List is null the set
            // stays empty, and the filter below then removes every game.
            List<int> appList = new List<int>();
            if (RallaVia.GameClients.WebGameClient.AEApp_List != null)
            {
                for (int i = 0; i < RallaVia.GameClients.WebGameClient.AEApp_List.Count; i++)
                {
                    if (!appList.Contains(RallaVia.GameClients.WebGameClient.AEApp_List[i].id))
                    {
                        appList.Add(RallaVia.GameClients.WebGameClient.AEApp_List[i].id);
                    }
                }
            }
            // Walks the list backwards so each removal cannot shift an unvisited item. For
            // example, with games [7, 9, 7] and known apps {7}, it checks index 2 (kept), index 1
            // (9, removed), then index 0 (kept).
            for (int i = userInfo_Player.AEGame_Data_List.Count - 1; i >= 0; i--)
            {
                if (!appList.Contains(userInfo_Player.AEGame_Data_List[i].AEGame_Id))
                {
                    userInfo_Player.AEGame_Data_List.Remove(userInfo_Player.AEGame_Data_List[i]);
                }
            }
            // AEGame_Data_List refers to the same list object as the profile, so the indices used
            // by the achievement reply match the page indices.
            AEGame_Data_List = userInfo_Player.AEGame_Data_List;

            //--------------------------Refresh--------------------------
            //--------------------------
            HeadPic.LogicTexture2D_HeadPic_Refresh(userInfo_Player.UserHeadPic.ToString());

            AEGame_Slide_List_Intial();
            // Keeps the current page if its index is still valid after filtering; otherwise the
            // selection fields keep their previous values.
            if (AEGame_SelectIndex >= 0 && AEGame_SelectIndex <= AEGame_Data_List.Count - 1)
            {
                AEGame_Data_Select = AEGame_Data_List[AEGame_SelectIndex];
                AEGame_Slide_Select = AEGame_Slide_List[AEGame_SelectIndex];
            }

            // Asks the server for this user's like state and high scores; the replies are handled
            // elsewhere.
            RallaVia.Config.gameClient.User_LikeState(userInfo_Player.UserID);
            RallaVia.Config.gameClient.HighScore_User(userInfo_Player.UserID, "");

            //--------------------------查成就--------------------------
            AEGame_Achievements_List_Refresh_AEGameID_List = new List<int>();
            if (AEGame_Data_List != null)
            {
                for (int i = 0; i < AEGame_Data_List.Count; i++)
                {
                    if (!AEGame_Achievements_List_Refresh_AEGameID_List.Contains(AEGame_Data_List[i].AEGame_Id))
                    {
                        AEGame_Achievements_List_Refresh_AEGameID_List.Add(AEGame_Data_List[i].AEGame_Id);
                    }
                }
            }
            //--------------------------
            AEGame_Achievements_List_Refresh_Delay = 800;
            AEGame_Achievements_List_Refresh_Complete = false;
            //--------------------------
            Operate_Refresh();
        }

        /// <summary>
        /// Builds one page per game, laid out side by side 480 px apart starting at (0, 208), each
        /// with a 76x76 online icon and empty achievement scroll state. It also centres the pager
        /// dots and recomputes the page scroll limit.
        /// </summary>
        public void AEGame_Slide_List_Intial()
        {
            if (AEGame_Data_List == null && AEGame_Data_List.Count <= 0)
            {
                return;
            }

            // The dot count has a floor of 1, so the pager centring below never uses a negative
            // count.
            AEGame_Count = AEGame_Data_List.Count;
            if (AEGame_Count < 1)
            {
                AEGame_Count = 1;
            }
            AEGame_Select_Width = 19;
            // Centres the dot row. For example, with 3 games and 19 px spacing the first dot is at
            // x (480 - 38) / 2 = 221, giving dots at 221, 240 and 259.
            AEGame_Select_Point_IntialPosition = new Vector2((480 - AEGame_Select_Width * (AEGame_Count - 1)) / 2, 680);

            AEGame_Slide_List = new List<AEGame_Slide>();
            for (int i = 0; i < AEGame_Data_List.Count; i++)
            {
                RallaVia.GameClients.AEGame_Data AEGame_Data_Temp = AEGame_Data_List[i];
                AEGame_Slide Add_AEGame_Slide_List = new AEGame_Slide();
                AEGame_Slide_List.Add(Add_AEGame_Slide_List);
                Add_AEGame_Slide_List.Index = i;
                Add_AEGame_Slide_List.Name = AEGame_Data_Temp.AEGame_Name;
                if (i == 0)
                {
                    // Page i starts at x 480 * i, so page 2 starts at x 960.
                    Add_AEGame_Slide_List.IntialPosition = new Vector2(0, 208);
                }
                else
                {
                    Add_AEGame_Slide_List.IntialPosition = AEGame_Slide_List[i - 1].IntialPosition + new Vector2(480, 0);
                }
                Add_AEGame_Slide_List.SlideWidth = 480;
                Add_AEGame_Slide_List.SlideHeight = 463;
                Add_AEGame_Slide_List.Pic_Url = AEGame_Data_Temp.AEGame_Icon;
                Add_AEGame_Slide_List.WebTexture2D_Pic_IntialPosition = new Vector2(16, 14);
                // The icon texture is created empty, marked online with type "AEGame" and the
                // game's icon URL, and started through LogicTexture2D_Intial; Draw only draws it
                // once Logic_Texture2D is set.
                Add_AEGame_Slide_List.WebTexture2D_Pic = new LogicTexture2D(76, 76, null, this.Context as AEGame);
                // The cache id is the game id followed by "_icon".
                Add_AEGame_Slide_List.WebTexture2D_Pic.ID = AEGame_Data_Temp.AEGame_Id.ToString() + "_icon";
                Add_AEGame_Slide_List.WebTexture2D_Pic.IsOnline = true;
                Add_AEGame_Slide_List.WebTexture2D_Pic.OnlineType = "AEGame";
                Add_AEGame_Slide_List.WebTexture2D_Pic.LogicUrl = Add_AEGame_Slide_List.Pic_Url;
                Add_AEGame_Slide_List.WebTexture2D_Pic.Width = 76;
                Add_AEGame_Slide_List.WebTexture2D_Pic.Height = 76;
                Add_AEGame_Slide_List.WebTexture2D_Pic.LogicTexture2D_Intial();
                //--------------------------
                Add_AEGame_Slide_List.IsSelected = false;

                //--------------------------成就--------------------------
                Add_AEGame_Slide_List.AEGame_Achievements_Slide_List = new List<Slide>();
                // Achievement rows start 23 px in from the page edge and are 434 wide and 46 tall
                // by default; the list starts empty until a reply arrives.
                Add_AEGame_Slide_List.AEGame_Achievements_Slide_IntialPosition = new Vector2(23, 0);
                Add_AEGame_Slide_List.AEGame_Achievements_Slide_IntialWidth = 434;
                Add_AEGame_Slide_List.AEGame_Achievements_Slide_IntialHeight = 46;
                Add_AEGame_Slide_List.AEGame_Achievements_Slide_Position_Y_Shift_Enable = false;
                Add_AEGame_Slide_List.AEGame_Achievements_Slide_Position_Y_Shift = 0;
                Add_AEGame_Slide_List.AEGame_Achievements_Slide_Position_Y_Shift_Max = 0;
                Add_AEGame_Slide_List.IsPressed_AEGame_Achievements = false;
                Add_AEGame_Slide_List.IsMoved_AEGame_Achievements = false;
                Add_AEGame_Slide_List.IsMoved_Flag_AEGame_Achievements = false;
                Add_AEGame_Slide_List.IsMoved_Flag_Shift_AEGame_Achievements = 0;
                Add_AEGame_Slide_List.IsMoved_Speed_AEGame_Achievements = 0;
                Add_AEGame_Slide_List.IsReleased_AEGame_Achievements = false;
            }
            AEGame_Slide_IntialPosition_Refresh();
            AEGame_Slide_Position_X_Shift_Max_Refresh();
        }

        /// <summary>
        /// Clears the page strip's press, move and release flags before a new press.
        /// </summary>
        public void AEGame_Slide_List_Animation_Imtial()
        {
            IsPressed_AEGame_Slide = false;
            IsMoved_AEGame_Slide = false;
            IsReleased_AEGame_Slide = false;
        }

        /// <summary>
        /// Remembers the page under the finger for the tap test on release.
        /// </summary>
        public void AEGame_Slide_List_Pressed(AEGame_Slide inAEGame_Slide_Pressed)
        {
            AEGame_Slide_Pressed = inAEGame_Slide_Pressed;
        }

        public void AEGame_Slide_List_UnPressed()
        {
            AEGame_Slide_Pressed = null;
        }

        /// <summary>
        /// Reads the pressed page and returns when there is none; HandleInput calls it when a
        /// release confirms a tap on a page.
        /// </summary>
        public void AEGame_Slide_List_Select()
        {
            AEGame_Slide AEGame_Slide_Temp = AEGame_Slide_Pressed;
            if (AEGame_Slide_Temp == null)
            {
                return;
            }
        }

        /// <summary>
        /// Places page 0 at AEGame_Slide_IntialPosition and each later page right after the
        /// previous one's width at the same y, then recomputes the scroll limit.
        /// </summary>
        public void AEGame_Slide_IntialPosition_Refresh()
        {
            if (AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
            {
                for (int i = 0; i < AEGame_Slide_List.Count; i++)
                {
                    if (i == 0)
                    {
                        AEGame_Slide_List[i].IntialPosition = AEGame_Slide_IntialPosition;
                    }
                    else
                    {
                        AEGame_Slide_List[i].IntialPosition = new Vector2(AEGame_Slide_List[i - 1].IntialPosition.X + AEGame_Slide_List[i - 1].SlideWidth, AEGame_Slide_List[i - 1].IntialPosition.Y);
                    }
                }
            }

            AEGame_Slide_Position_X_Shift_Max_Refresh();
        }

        /// <summary>
        /// Scroll limit = span from the first page's left edge to the last page's right edge, minus
        /// one 480 px screen, with a floor of 0. For example, three 480-wide pages at x 0, 480 and
        /// 960 give 960 + 480 - 480 = 960; a single page gives 0, so the strip cannot move.
        /// </summary>
        public void AEGame_Slide_Position_X_Shift_Max_Refresh()
        {
            AEGame_Slide_Position_X_Shift_Max = 0;
            if (AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
            {
                AEGame_Slide_Position_X_Shift_Max = AEGame_Slide_List[AEGame_Slide_List.Count - 1].IntialPosition.X - AEGame_Slide_List[0].IntialPosition.X + AEGame_Slide_List[AEGame_Slide_List.Count - 1].SlideWidth;
            }
            AEGame_Slide_Position_X_Shift_Max -= 480;
            if (AEGame_Slide_Position_X_Shift_Max <= 0)
            {
                AEGame_Slide_Position_X_Shift_Max = 0;
            }
        }

        /// <summary>
        /// Runs every frame. Every 60 s it puts back into the request queue any game whose
        /// achievements have not loaded and resets refreshTime, so a stalled request loop starts
        /// again. It marks itself complete when there are no games or when the queue is empty after
        /// the check.
        /// </summary>
        public void AEGame_Achievements_List_GetServer_List_Refresh(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (AEGame_Achievements_List_Refresh_Complete)
            {
                return;
            }

            if (AEGame_Data_List == null || AEGame_Data_List.Count <= 0)
            {
                AEGame_Achievements_List_Refresh_Complete = true;
                return;
            }

            // While the 60 s countdown runs, each frame only subtracts the frame's milliseconds;
            // it starts at 0, so the first check runs right away.
            if (AEGame_Achievements_List_Refresh_Complete_Refresh_Delay > 0)
            {
                AEGame_Achievements_List_Refresh_Complete_Refresh_Delay -= elapsedTime.Milliseconds;
                return;
            }

            // Only games without a successful achievement load are queued again; ids already in
            // the queue are not added twice.
            for (int i = 0; i < AEGame_Data_List.Count; i++)
            {
                if (!AEGame_Data_List[i].AEGame_Achievements_List_Sucessful)
                {
                    if (!AEGame_Achievements_List_Refresh_AEGameID_List.Contains(AEGame_Data_List[i].AEGame_Id))
                    {
                        AEGame_Achievements_List_Refresh_AEGameID_List.Add(AEGame_Data_List[i].AEGame_Id);
                    }
                    continue;
                }
            }

            if (AEGame_Achievements_List_Refresh_AEGameID_List.Count <= 0)
            {
                AEGame_Achievements_List_Refresh_Complete = true;
            }

            // Allows four more requests, then waits a full minute before the next check.
            refreshTime = 0;
            AEGame_Achievements_List_Refresh_Complete_Refresh_Delay = 1000 * 60;
        }

        /// <summary>
        /// Sends the request for the head of the queue each time the 1000 ms delay runs out. The id
        /// stays queued until its reply removes it, so the same game is asked again every second
        /// until a reply comes or refreshTime reaches 4.
        /// </summary>
        public void AEGame_Achievements_List_GetServer_Refresh(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (AEGame_Achievements_List_Refresh_AEGameID_List == null && AEGame_Achievements_List_Refresh_AEGameID_List.Count <= 0)
            {
                return;
            }

            if (AEGame_Achievements_List_Refresh_Delay > 0)
            {
                AEGame_Achievements_List_Refresh_Delay -= elapsedTime.Milliseconds;
                return;
            }

            // Ids of 0 or below are never requested; an empty queue leaves the id at 0.
            int inAEGmae_Id = 0;
            if (AEGame_Achievements_List_Refresh_AEGameID_List != null && AEGame_Achievements_List_Refresh_AEGameID_List.Count > 0)
            {
                inAEGmae_Id = AEGame_Achievements_List_Refresh_AEGameID_List[0];
            }
            if (inAEGmae_Id > 0)
            {
                AEGame_Achievements_List_GetServer(userInfo_Player.UserID, inAEGmae_Id);
                AEGame_Achievements_List_Refresh_Delay = 1000;
                refreshTime++;
            }
        }

        /// <summary>
        /// Asks the game client for one user's achievements in one game, with language "en".
        /// </summary>
        public void AEGame_Achievements_List_GetServer(long inAEUserID, int inAEGame_Data_ID)
        {
            RallaVia.Config.gameClient.UserInfo_Achievement_Get(inAEUserID, inAEGame_Data_ID, "en");
        }

        /// <summary>
        /// Handles an achievement reply. Replies without a loaded profile, for another user, or for
        /// a game not in the profile are dropped. Otherwise it stores the list, marks the game
        /// loaded, removes its id from the queue, resets the request counter and rebuilds that
        /// game's achievement rows.
        /// </summary>
        public void OnAEGame_Achievements_List_GetServer(long inAEUserId, int inAEGmae_Id, List<RallaVia.GameClients.AEGame_Achievements> inAchievement)
        {
            if (userInfo_Player == null)
            {
                return;
            }

            if (userInfo_Player.UserID != inAEUserId)
            {
                return;
            }

            int templ = -1;
            // AEGame_Data_Get returns the game and writes its index into templ. Because
            // AEGame_Data_List is the profile's own list, that index is also the page index.
            RallaVia.GameClients.AEGame_Data AEGame_Data_Temp = userInfo_Player.AEGame_Data_Get(inAEGmae_Id, ref templ);
            if (AEGame_Data_Temp != null)
            {
                AEGame_Data_Temp.AEGame_Achievements_List_Sucessful = true;
                AEGame_Data_Temp.AEGame_Achievements_List = inAchievement;
                AEGame_Achievements_List_Refresh_AEGameID_List.Remove(AEGame_Data_Temp.AEGame_Id);
                refreshTime = 0;
            }
            else
            {
                return;
            }

            AEGame_Slide AEGame_Slide_Temp = AEGame_Slide_List[templ];
            AEGame_Achievements_Slide_List_Intial(AEGame_Data_Temp, AEGame_Slide_Temp);
        }

        /// <summary>
        /// Builds one row per achievement in the given page, stacked top to bottom from the page's
        /// achievement origin, then recomputes positions and the scroll limit. It does nothing when
        /// the game is null, not loaded, or has no achievements.
        /// </summary>
        public void AEGame_Achievements_Slide_List_Intial(RallaVia.GameClients.AEGame_Data aEGame_Data, AEGame_Slide aEGame_Data_Slide)
        {
            if (aEGame_Data == null)
            {
                return;
            }

            if (!aEGame_Data.AEGame_Achievements_List_Sucessful)
            {
                return;
            }

            if (aEGame_Data.AEGame_Achievements_List == null || aEGame_Data.AEGame_Achievements_List.Count <= 0)
            {
                return;
            }

            aEGame_Data_Slide.AEGame_Achievements_Slide_List = new List<Slide>();
            for (int i = 0; i < aEGame_Data.AEGame_Achievements_List.Count; i++)
            {
                RallaVia.GameClients.AEGame_Achievements AEGame_Achievements_Temp = aEGame_Data.AEGame_Achievements_List[i];
                Slide Add_AEGame_Achievements_Slide_List = new Slide();
                aEGame_Data_Slide.AEGame_Achievements_Slide_List.Add(Add_AEGame_Achievements_Slide_List);
                Add_AEGame_Achievements_Slide_List.Index = i;
                // Rows are named by the achievement Key; Draw reads the display name separately
                // from the achievement itself.
                Add_AEGame_Achievements_Slide_List.Name = AEGame_Achievements_Temp.Key;
                if (i == 0)
                {
                    Add_AEGame_Achievements_Slide_List.IntialPosition = aEGame_Data_Slide.AEGame_Achievements_Slide_IntialPosition;
                }
                else
                {
                    Add_AEGame_Achievements_Slide_List.IntialPosition = new Vector2(aEGame_Data_Slide.AEGame_Achievements_Slide_List[i - 1].IntialPosition.X, aEGame_Data_Slide.AEGame_Achievements_Slide_List[i - 1].IntialPosition.Y + aEGame_Data_Slide.AEGame_Achievements_Slide_List[i - 1].SlideHeight);
                }
                Add_AEGame_Achievements_Slide_List.SlideWidth = aEGame_Data_Slide.AEGame_Achievements_Slide_IntialWidth;
                Add_AEGame_Achievements_Slide_List.SlideHeight = aEGame_Data_Slide.AEGame_Achievements_Slide_IntialHeight;

                // "Separator" rows are only 18 px tall, and the row at index 3 is 12 px taller
                // than the default (46 + 12 = 58), which gives room for the gap Draw adds above
                // the first scrolled row.
                if (Add_AEGame_Achievements_Slide_List.Name == "Separator")
                {
                    Add_AEGame_Achievements_Slide_List.SlideHeight = 18;
                }
                else if (i == 3)
                {
                    Add_AEGame_Achievements_Slide_List.SlideHeight += 12;
                }
                Add_AEGame_Achievements_Slide_List.IsSelected = false;
            }
            AEGame_Achievements_Slide_List_IntialPosition_Refresh(aEGame_Data_Slide);
        }

        /// <summary>
        /// Remembers the achievement row under the finger for the tap test on release.
        /// </summary>
        public void AEGame_Achievements_List_Pressed(Slide inAEGame_Achievements_Pressed)
        {
            AEGame_Achievements_Pressed = inAEGame_Achievements_Pressed;
        }

        /// <summary>
        /// Forgets the pressed row; ProcessUpdate calls it once a vertical drag passes 20 px, so
        /// the release is not taken as a tap.
        /// </summary>
        public void AEGame_Achievements_List_UnPressed()
        {
            AEGame_Achievements_Pressed = null;
        }

        /// <summary>
        /// Reads the pressed row and returns when there is none; HandleInput calls it when a
        /// release confirms a tap on a row.
        /// </summary>
        public void AEGame_Achievements_Slide_List_Select()
        {
            Slide Slide_Temp = AEGame_Achievements_Pressed;
            if (Slide_Temp == null)
            {
                return;
            }
        }

        /// <summary>
        /// Restacks the page's rows: row 0 at the achievement origin, and each later row at the
        /// previous row's y plus its height. Then it recomputes the vertical scroll limit.
        /// </summary>
        public void AEGame_Achievements_Slide_List_IntialPosition_Refresh(AEGame_Slide aEGame_Data_Slide)
        {
            if (aEGame_Data_Slide != null)
            {
                if (aEGame_Data_Slide.AEGame_Achievements_Slide_List != null && aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count > 0)
                {
                    for (int i = 0; i < aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count; i++)
                    {
                        if (i == 0)
                        {
                            aEGame_Data_Slide.AEGame_Achievements_Slide_List[i].IntialPosition = aEGame_Data_Slide.AEGame_Achievements_Slide_IntialPosition;
                        }
                        else
                        {
                            aEGame_Data_Slide.AEGame_Achievements_Slide_List[i].IntialPosition = new Vector2(aEGame_Data_Slide.AEGame_Achievements_Slide_List[i - 1].IntialPosition.X, aEGame_Data_Slide.AEGame_Achievements_Slide_List[i - 1].IntialPosition.Y + aEGame_Data_Slide.AEGame_Achievements_Slide_List[i - 1].SlideHeight);
                        }
                    }
                }
            }

            AEGame_Achievements_Slide_List_Position_Y_Shift_Max_Refresh(aEGame_Data_Slide);
        }

        /// <summary>
        /// Vertical limit = span from the first row's top to the last row's bottom, minus the page
        /// height (463), with a floor of 0. For example, four default rows give tops 0, 46, 92 and
        /// 138 and bottom 138 + 58 = 196, which is under 463, so the limit is 0 and the list cannot
        /// scroll past its rest position.
        /// </summary>
        public void AEGame_Achievements_Slide_List_Position_Y_Shift_Max_Refresh(AEGame_Slide aEGame_Data_Slide)
        {
            aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max = 0;
            if (aEGame_Data_Slide.AEGame_Achievements_Slide_List != null && aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count > 0)
            {
                aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max = aEGame_Data_Slide.AEGame_Achievements_Slide_List[aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count - 1].IntialPosition.Y - aEGame_Data_Slide.AEGame_Achievements_Slide_List[0].IntialPosition.Y + aEGame_Data_Slide.AEGame_Achievements_Slide_List[aEGame_Data_Slide.AEGame_Achievements_Slide_List.Count - 1].SlideHeight;
            }
            aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max -= aEGame_Data_Slide.SlideHeight;
            if (aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max <= 0)
            {
                aEGame_Data_Slide.AEGame_Achievements_Slide_Position_Y_Shift_Max = 0;
            }
        }

        /// <summary>
        /// Sets the follow or unfollow button and the join button from the loaded profile; it needs
        /// userInfo_Player to be non-null.
        /// </summary>
        public void Operate_Refresh()
        {
            //--------------------------AddFriend_RemoveFriend--------------------------
            if (!userInfo_Player.IsFriend_ToMe)
            {
                AddFriend_MenuEntry.IsVisible = true;
                RemoveFriend_MenuEntry.IsVisible = false;
            }
            else
            {
                AddFriend_MenuEntry.IsVisible = false;
                RemoveFriend_MenuEntry.IsVisible = true;
            }

            //--------------------------JoinGame--------------------------
            if (userInfo_Player.CurrentRoom > 0)
            {
                // SmartFox room lookup by the user's current room id; a room id of 0 or below
                // leaves room_UserIn unchanged.
                room_UserIn = RallaVia.GameClients.GameClient.smartFox.RoomManager.GetRoomById(userInfo_Player.CurrentRoom);
            }

            // The room counts as joinable only if it was found and the local player is not already
            // in it; otherwise the button shows the joingame_No texture.
            if (room_UserIn != null && !RallaVia.GameClients.GameClient.smartFox.MySelf.IsJoinedInRoom(room_UserIn))
            {
                JoinGame_MenuEntry.Type = "";
                JoinGame_MenuEntry.Texture_Item = joingame;
                JoinGame_MenuEntry.IsVisible = true;
            }
            else
            {
                JoinGame_MenuEntry.Type = "";
                JoinGame_MenuEntry.Texture_Item = joingame_No;
                JoinGame_MenuEntry.Texture_AlternateItem = joingame_No;
                JoinGame_MenuEntry.IsVisible = true;
            }
        }

        /// <summary>
        /// Maps each touch into layout coordinates and updates press, move and release state. The
        /// actual scrolling happens in ProcessUpdate; here only flags, pressed targets and
        /// positions are set, and buttons are hit-tested. The base result is returned unchanged.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool basePressed = false;
            bool menuItemPressed = false;
            basePressed = base.HandleInput(input);

            TouchCollection touches = input.TouchState;

            foreach (TouchLocation touch in touches)
            {
                Vector2 position = touch.Position;
                // Inverting the screen transform turns device pixels into the 480x800 layout space
                // used by every position in this screen.
                Vector2 TouchLocationVector2 = Vector2.Transform(position,
                Matrix.Invert(base.TransformMatrix));
                Point TouchLocationPoint = new Point((int)TouchLocationVector2.X, (int)TouchLocationVector2.Y);
                switch (touch.State)
                {
                    //-------------------- 按下--------------------
                    case TouchLocationState.Pressed:
                        // Page and achievement presses are only recorded when no pop-up is open.
                        if (!IsPop)
                        {
                            // This band test uses the press point. The band from y 212 to y 645
                            // is the page area.
                            if (TouchLocationVector2.Y > 212 && TouchLocationVector2.Y < 645)
                            {
                                // The press resets the drag accumulators and arms direction
                                // detection, so the first 10 px of movement decide between paging
                                // and vertical scrolling.
                                AEGame_Slide_Flag = false;
                                AEGame_SlideX = 0;
                                AEGame_SlideY = 0;
                                AEGame_Slide_List_Animation_Imtial();
                                AEGame_Slide_Flag = true;
                                IsPressed_AEGame_Slide = true;
                            }
                            if (TouchLocationVector2.Y > 212 && TouchLocationVector2.Y < 645)
                            {
                                if (AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
                                {
                                    for (int i = 0; i < AEGame_Slide_List.Count; i++)
                                    {
                                        AEGame_Slide AEGame_Slide_List_Temp = AEGame_Slide_List[i];

                                        // A page is tested only if its scrolled left edge lies
                                        // between -463 and 480, i.e. it is at least partly on
                                        // screen; the first page hit is kept and the search stops.
                                        if (AEGame_Slide_List_Temp.IntialPosition.X - AEGame_Slide_Position_X_Shift >= (AEGame_Slide_IntialPosition.X - AEGame_Slide_IntialWidth) && AEGame_Slide_List_Temp.IntialPosition.X - AEGame_Slide_Position_X_Shift <= 480)
                                        {
                                            if (RallaVia.Config.isPointInRectangle(AEGame_Slide_List_Temp.IntialPosition - new Vector2(0, AEGame_Slide_Position_X_Shift) + new Vector2(AEGame_Slide_List_Temp.SlideWidth, AEGame_Slide_List_Temp.SlideHeight) / 2, 0, AEGame_Slide_List_Temp.SlideWidth, AEGame_Slide_List_Temp.SlideHeight, TouchLocationVector2))
                                            {
                                                AEGame_Slide_Pressed = AEGame_Slide_List_Temp;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (TouchLocationVector2.Y > 212 && TouchLocationVector2.Y < 645)
                            {
                                AEGame_Slide AEGame_Slide_Select_Temp = AEGame_Slide_Select;
                                if (AEGame_Data_Select != null && AEGame_Slide_Select_Temp != null)
                                {
                                    // A press that is not part of a horizontal drag arms vertical
                                    // scrolling on the selected page and clears its momentum and
                                    // touch flags, so a press stops a running fling.
                                    if (!AEGame_Slide_Position_X_Shift_Enable)
                                    {
                                        AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable = true;
                                        AEGame_Slide_Select_Temp.Animation_Imtial();
                                        AEGame_Slide_Select_Temp.IsPressed_AEGame_Achievements = true;
                                    }
                                }

                                if (AEGame_Slide_Select_Temp != null)
                                {
                                    if (AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable)
                                    {
                                        if (AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_List != null && AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_List.Count > 0)
                                        {
                                            List<Slide> Slide_List_Temp = AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_List;
                                            for (int i = 0; i < Slide_List_Temp.Count; i++)
                                            {
                                                Slide Slide_Achievements_Temp= Slide_List_Temp[i];
                                                // A row is tested only if its scrolled top lies
                                                // between minus one default row height and the page
                                                // height; the first row hit becomes
                                                // AEGame_Achievements_Pressed.
                                                if (Slide_Achievements_Temp.IntialPosition.Y - AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_Position_Y_Shift >= (AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_IntialPosition.Y - AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_IntialHeight) && Slide_Achievements_Temp.IntialPosition.Y - AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_Position_Y_Shift <= AEGame_Slide_Select_Temp.SlideHeight)
                                                {
                                                    if (RallaVia.Config.isPointInRectangle(AEGame_Slide_Select_Temp.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + Slide_Achievements_Temp.IntialPosition + new Vector2(0, -AEGame_Slide_Select_Temp.AEGame_Achievements_Slide_Position_Y_Shift) + new Vector2(Slide_Achievements_Temp.SlideWidth, Slide_Achievements_Temp.SlideHeight) / 2, 0, Slide_Achievements_Temp.SlideWidth, Slide_Achievements_Temp.SlideHeight, TouchLocationVector2))
                                                    {
                                                        AEGame_Achievements_Pressed = Slide_Achievements_Temp;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Button press test. Hidden and "Disable" entries are skipped, and the
                        // first button whose hit box contains the touch is marked pressed, plays
                        // the click sound and ends the search.
                        if (!IsPop)
                        {
                            if (!menuItemPressed)
                            {
                                for (int i = 0; i < menuEntries.Count; i++)
                                {
                                    MenuEntry Temp_MenuEntry = menuEntries[i];
                                    if (Temp_MenuEntry.IsVisible && Temp_MenuEntry.Type != "Disable")
                                    {
                                        Rectangle hitBounds = Temp_MenuEntry.HitBounds;
                                        //判別要使用按下按鈕的方式是否要被觸發
                                        if (hitBounds.Contains(TouchLocationPoint))
                                        {
                                            input.Clear();
                                            menuItemPressed = true;
                                            Temp_MenuEntry.isPressed = true;
                                            MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With a pop-up open, only pop-up layer buttons can be pressed.
                            if (!menuItemPressed)
                            {
                                for (int i = 0; i < menuEntries_Pop.Count; i++)
                                {
                                    MenuEntry Temp_MenuEntry = menuEntries_Pop[i];
                                    if (Temp_MenuEntry.IsVisible && Temp_MenuEntry.Type != "Disable")
                                    {
                                        Rectangle hitBounds = Temp_MenuEntry.HitBounds;
                                        //判別要使用按下按鈕的方式是否要被觸發
                                        if (hitBounds.Contains(TouchLocationPoint))
                                        {
                                            input.Clear();
                                            menuItemPressed = true;
                                            Temp_MenuEntry.isPressed = true;
                                            MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Both positions start at the press point, so the first frame's movement
                        // is zero and does not jump from where the last touch ended.
                        LocationPosition = TouchLocationVector2;
                        PreLocationPosition = LocationPosition;
                        break;
                    //-------------------- 移動--------------------
                    case TouchLocationState.Moved:
                        // Direction lock: once the accumulated drag passes 10 px on X, horizontal
                        // paging turns on; past 10 px on Y it stays off. If both pass in the same
                        // frame, the Y check runs second and wins.
                        if (AEGame_Slide_Flag)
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
                        if (AEGame_Slide_Position_X_Shift_Enable)
                        {
                            IsMoved_AEGame_Slide = true;
                            IsReleased_AEGame_Slide = false;
                        }
                        if (!IsPop)
                        {
                            // Uses the previous touch position to decide if the drag is in the
                            // page band, 212 to 645.
                            if (LocationPosition.Y > 212 && LocationPosition.Y < 645)
                            {
                                RallaVia.GameClients.AEGame_Data AEGame_Data_List_Temp = null;
                                AEGame_Slide AEGame_Slide_List_Temp = null;
                                // Only a valid selected index gives a page; while pages are not
                                // built the vertical move flags stay untouched.
                                if (AEGame_SelectIndex >= 0 && AEGame_Data_List != null && AEGame_SelectIndex + 1 <= AEGame_Data_List.Count)
                                {
                                    AEGame_Data_List_Temp = AEGame_Data_List[AEGame_SelectIndex];
                                    AEGame_Slide_List_Temp = AEGame_Slide_List[AEGame_SelectIndex];
                                }
                                if (AEGame_Data_List_Temp != null && AEGame_Slide_List_Temp != null)
                                {
                                    if (!AEGame_Slide_Position_X_Shift_Enable)
                                    {
                                        AEGame_Slide_List_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable = true;
                                    }
                                }

                                if (AEGame_Slide_List_Temp != null)
                                {
                                    if (AEGame_Slide_List_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable)
                                    {
                                        AEGame_Slide_List_Temp.IsMoved_AEGame_Achievements = true;
                                        AEGame_Slide_List_Temp.IsReleased_AEGame_Achievements = false;
                                    }
                                }
                            }
                        }
                        // The new position is only stored; ProcessUpdate takes the difference from
                        // PreLocationPosition on the next update.
                        LocationPosition = TouchLocationVector2;
                        break;
                    //-------------------- 放開--------------------
                    case TouchLocationState.Released:
                        // Swipe decision on release. The offset between the selected page's rest
                        // position and the current scroll is compared with 16% of 463 (about 74
                        // px): more than 74 px means the strip was pulled right and selects the
                        // previous page, less than -74 px selects the next page. The first and
                        // last pages do not change.
                        if (AEGame_Slide_Position_X_Shift_Enable)
                        {
                            if (AEGame_Slide_Select != null)
                            {
                                float ShiftDifferent = AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift;
                                if (ShiftDifferent > 0.16f * AEGame_Slide_IntialWidth)
                                {
                                    if (AEGame_SelectIndex > 0)
                                    {
                                        AEGame_SelectIndex -= 1;
                                        AEGame_Data_Select = AEGame_Data_List[AEGame_SelectIndex];
                                        AEGame_Slide_Select = AEGame_Slide_List[AEGame_SelectIndex];
                                    }
                                }
                                if (ShiftDifferent < -0.16f * AEGame_Slide_IntialWidth)
                                {
                                    if (AEGame_SelectIndex < AEGame_Data_List.Count - 1)
                                    {
                                        AEGame_SelectIndex += 1;
                                        AEGame_Data_Select = AEGame_Data_List[AEGame_SelectIndex];
                                        AEGame_Slide_Select = AEGame_Slide_List[AEGame_SelectIndex];
                                    }
                                }
                            }
                        }

                        // Release always ends the drag and sets the released flag, which makes
                        // ProcessUpdate snap toward the selected page.
                        AEGame_SlideX = 0;
                        AEGame_SlideY = 0;
                        AEGame_Slide_Flag = false;
                        AEGame_Slide_Position_X_Shift_Enable = false;

                        IsPressed_AEGame_Slide = false;
                        IsMoved_AEGame_Slide = false;
                        IsReleased_AEGame_Slide = true;

                        if (!menuItemPressed)
                        {
                            if (!IsPop)
                            {
                                // A page counts as tapped only if the release point is still
                                // inside the page pressed at press time.
                                if (AEGame_Slide_Pressed != null)
                                {
                                    //--------------------------mouseup時再次Check區塊裡的物件--------------------------
                                    bool IsTap = RallaVia.Config.isPointInRectangle(AEGame_Slide_Pressed.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + new Vector2(AEGame_Slide_Pressed.SlideWidth, AEGame_Slide_Pressed.SlideHeight) / 2, 0, AEGame_Slide_Pressed.SlideWidth, AEGame_Slide_Pressed.SlideHeight, TouchLocationVector2);
                                    if (IsTap)
                                    {
                                        AEGame_Slide_List_Select();
                                        menuItemPressed = true;
                                    }
                                    AEGame_Slide_Pressed = null;
                                }
                            }
                        }
                        // Ends the selected page's vertical drag so its momentum and bounce-back
                        // run in ProcessUpdate.
                        if (AEGame_Slide_Select != null)
                        {
                            AEGame_Slide_Select.IsPressed_AEGame_Achievements = false;
                            AEGame_Slide_Select.IsMoved_AEGame_Achievements = false;
                            AEGame_Slide_Select.IsReleased_AEGame_Achievements = true;
                        }
                        if (!menuItemPressed)
                        {
                            if (!IsPop)
                            {
                                // An achievement row counts as tapped only if the release point is
                                // still inside that row at its current scroll position.
                                if (AEGame_Achievements_Pressed != null)
                                {
                                    if (AEGame_Slide_Select != null)
                                    {
                                        //--------------------------mouseup時再次Check區塊裡的物件--------------------------
                                        bool IsTap = RallaVia.Config.isPointInRectangle(AEGame_Slide_Select.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + AEGame_Achievements_Pressed.IntialPosition + new Vector2(0, -AEGame_Slide_Select.AEGame_Achievements_Slide_Position_Y_Shift) + new Vector2(AEGame_Achievements_Pressed.SlideWidth, AEGame_Achievements_Pressed.SlideHeight) / 2, 0, AEGame_Achievements_Pressed.SlideWidth, AEGame_Achievements_Pressed.SlideHeight, TouchLocationVector2);
                                        if (IsTap)
                                        {
                                            AEGame_Achievements_Slide_List_Select();
                                            menuItemPressed = true;
                                        }
                                    }
                                    AEGame_Achievements_Pressed = null;
                                }
                            }
                        }

                        // Release over a pressed, unselected button selects it and stops the loop;
                        // every other button visited is reset to its idle state. Buttons after the
                        // selected one are not visited on this release.
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry Temp_MenuEntry = menuEntries[i];
                            Rectangle hitBounds = Temp_MenuEntry.HitBounds;
                            if (hitBounds.Contains(TouchLocationPoint))
                            {
                                if (!Temp_MenuEntry.isSelected && Temp_MenuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry(i);
                                    break;
                                }
                                else
                                {
                                    Temp_MenuEntry.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                Temp_MenuEntry.IntialMenuEntry();
                            }
                        }

                        // Same release handling for the pop-up layer buttons, run whether or not a
                        // pop-up is open.
                        for (int i = 0; i < menuEntries_Pop.Count; i++)
                        {
                            MenuEntry Temp_MenuEntry = menuEntries_Pop[i];
                            Rectangle hitBounds = Temp_MenuEntry.HitBounds;
                            if (hitBounds.Contains(TouchLocationPoint))
                            {
                                if (!Temp_MenuEntry.isSelected && Temp_MenuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry_Pop(i);
                                    break;
                                }
                                else
                                {
                                    Temp_MenuEntry.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                Temp_MenuEntry.IntialMenuEntry();

                            }
                        }
                        LocationPosition = TouchLocationVector2;
                        break;
                }
            }
            return basePressed;
        }

        /// <summary>
        /// Back key: a pop-up or a screen opened from home closes itself; otherwise the app
        /// navigates to a new SocialScreen.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            if (IsScreenPopUp || isFromHomeScreen)
            {
                ExitScreen();
            }
            else
            {
                Navigate(new SocialScreen());
            }
        }

        /// <summary>
        /// Mutual followers get a keyboard prompt to send a message. Anyone else gets a
        /// MessageAlertScreen pop-up that receives this profile. The prompt is skipped while
        /// another Guide dialog is showing.
        /// </summary>
        void Message_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }
            if (userInfo_Player.IsFriend_ToMe && userInfo_Player.IsFriend_ToHim)
            {
                if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
                {
                    string Message = "";
                    Microsoft.Xna.Framework.GamerServices.Guide.BeginShowKeyboardInput(PlayerIndex.One, "Send Message", "Please input message", Message, new AsyncCallback(Message_Confirm), null);
                }
            }
            else
            {
                MessageAlertScreen messageAlertScreen = new MessageAlertScreen();
                messageAlertScreen.userInfo = userInfo_Player;
                Popup(messageAlertScreen);
            }
        }

        /// <summary>
        /// Keyboard callback. A null result (the prompt was cancelled) does nothing; text that is
        /// empty after trimming queues an alert; any other text is sent to this user through the
        /// game client.
        /// </summary>
        private void Message_Confirm(IAsyncResult result)
        {
            string message = Microsoft.Xna.Framework.GamerServices.Guide.EndShowKeyboardInput(result);
            if (message != null)
            {
                message = message.Trim();
                if (message == "")
                {
                    ShowMessage_Title = "Alert";
                    ShowMessage_Content = "Message cannot be empty.";
                    return;
                }
                //聯網發送
                RallaVia.Config.gameClient.Message_Send(userInfo_Player.UserID.ToString(), message.ToString());
            }
        }

        /// <summary>
        /// Returns when no profile is loaded; with a profile, the handler ends without any further
        /// action.
        /// </summary>
        void ProfileHeadPic_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }
        }

        /// <summary>
        /// Opens the game list as a pop-up, giving it new AEGame_Data objects that copy only id,
        /// name, play state, URL and both icons, so the list screen never gets this screen's
        /// objects or their achievement lists.
        /// </summary>
        void AEGameList_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }

            AEGameListScreen aEGameListScreen = new AEGameListScreen();
            aEGameListScreen.IsScreenPopUp = true;
            aEGameListScreen.AEGame_Data_List = new List<RallaVia.GameClients.AEGame_Data>();
            if (userInfo_Player != null)
            {
                if (userInfo_Player.AEGame_Data_List != null)
                {
                    for (int i = 0; i < userInfo_Player.AEGame_Data_List.Count; i++)
                    {
                        RallaVia.GameClients.AEGame_Data AEGame_Temp = userInfo_Player.AEGame_Data_List[i];
                        RallaVia.GameClients.AEGame_Data MyAEGame = new RallaVia.GameClients.AEGame_Data();
                        MyAEGame.AEGame_Id = AEGame_Temp.AEGame_Id;
                        MyAEGame.AEGame_Name = AEGame_Temp.AEGame_Name;
                        MyAEGame.AEGame_PlayState = AEGame_Temp.AEGame_PlayState;
                        MyAEGame.AEGame_Url = AEGame_Temp.AEGame_Url;
                        MyAEGame.AEGame_Icon = AEGame_Temp.AEGame_Icon;
                        MyAEGame.AEGame_Icon_Gray = AEGame_Temp.AEGame_Icon_Gray;
                        aEGameListScreen.AEGame_Data_List.Add(MyAEGame);
                    }
                }
            }
            Popup(aEGameListScreen);
        }

        /// <summary>
        /// Opens this user's gifts as a pop-up, flagged as not the viewer's own (IsMe false) and
        /// given the loaded profile.
        /// </summary>
        void PrivateGifts_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }
            PrivateUserGiftsScreen privateUserGiftsScreen = new PrivateUserGiftsScreen();
            privateUserGiftsScreen.IsMe = false;
            privateUserGiftsScreen.userInfo_Player = userInfo_Player;
            privateUserGiftsScreen.IsScreenPopUp = true;
            Popup(privateUserGiftsScreen);
        }

        /// <summary>
        /// Like: only acts if the viewer's current vote is not already 1. It raises the like count,
        /// takes one off the dislike count when switching from -1, records the vote as 1 and posts
        /// it. For example, counts 4 likes and 2 dislikes with vote -1 become 5 and 1 with vote 1;
        /// a second tap does nothing.
        /// </summary>
        void Good_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }
            if (userInfo_Player != null)
            {
                if (userInfo_Player.BeenLike_ToMe != 1)
                {
                    userInfo_Player.BeenLiked++;
                    if (userInfo_Player.BeenLike_ToMe == -1)
                    {
                        userInfo_Player.BeenDisliked--;
                    }
                    userInfo_Player.BeenLike_ToMe = 1;
                    //--------------------------ServerPost--------------------------
                    RallaVia.Config.gameClient.User_Like(userInfo_Player.UserID, 1);
                }
            }
        }

        /// <summary>
        /// Dislike, the mirror of the like handler: it raises the dislike count, takes one off the
        /// like count when switching from 1, records -1 and posts it, and does nothing if the vote
        /// is already -1.
        /// </summary>
        void NoGood_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }
            if (userInfo_Player != null)
            {
                if (userInfo_Player.BeenLike_ToMe != -1)
                {
                    userInfo_Player.BeenDisliked++;
                    if (userInfo_Player.BeenLike_ToMe == 1)
                    {
                        userInfo_Player.BeenLiked--;
                    }
                    userInfo_Player.BeenLike_ToMe = -1;
                    //--------------------------ServerPost--------------------------
                    RallaVia.Config.gameClient.User_Like(userInfo_Player.UserID, -1);
                }
            }
        }

        /// <summary>
        /// Sends a follow request. The buttons change only when a later Operate_Refresh sees the
        /// new IsFriend_ToMe value.
        /// </summary>
        void AddFriend_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }
            RallaVia.Config.gameClient.Buddy_Add(userInfo_Player.UserID);
        }

        /// <summary>
        /// Asks for confirmation before unfollowing this user, and only when no Guide dialog is
        /// already visible.
        /// </summary>
        void RemoveFriend_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
            {
                string FunctionTitle = "Alert";
                string FunctionMessage = "Are you sure to unfollow this friend?";
                //--------------------------AsyncEvent--------------------------
                Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox(FunctionTitle, FunctionMessage, new[] { "OK", "Cancel" }, 0, AEGame.MessageBoxIcon_Select, RemoveFriend_Confirm, null);
                //--------------------------SyncEvent--------------------------
                var builder = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                builder.SetTitle("Alert");
                builder.SetMessage("Are you sure to unfollow this friend?");
                builder.SetPositiveButton("OK", RemoveFriend_OK);
                builder.SetNegativeButton("Cancel", RemoveFriend_Cancel);
                builder.Show();
            }
        }

        /// <summary>
        /// OK on the Android dialog: removes the buddy and closes this screen.
        /// </summary>
        public void RemoveFriend_OK(object sender, Android.Content.DialogClickEventArgs e)
        {
            RallaVia.Config.gameClient.Buddy_Remove(userInfo_Player.UserID);
            ExitScreen();
        }

        /// <summary>
        /// Cancel on the Android dialog does nothing.
        /// </summary>
        public void RemoveFriend_Cancel(object sender, Android.Content.DialogClickEventArgs e)
        {
        }


        /// <summary>
        /// Message box callback: button index 0 is "OK", which removes the buddy and closes this
        /// screen; any other choice does nothing.
        /// </summary>
        public void RemoveFriend_Confirm(IAsyncResult inIAsyncResult)
        {

            if (inIAsyncResult.IsCompleted)
            {
                if (Microsoft.Xna.Framework.GamerServices.Guide.EndShowMessageBox(inIAsyncResult) == 0)
                {
                    RallaVia.Config.gameClient.Buddy_Remove(userInfo_Player.UserID);
                    ExitScreen();
                }
            }
        }

        /// <summary>
        /// Asks how many chips to send, capped at the viewer's account balance converted to int (0
        /// when there is no account data or the balance is not positive). Input is checked in the
        /// keyboard callback, and only amounts from 1 to that cap are sent.
        /// </summary>
        void SendChips_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }
            int SendMax = 0;
            if (RallaVia.GameClients.GameClient.IntialUserInfo != null)
            {
                if (RallaVia.GameClients.GameClient.IntialUserInfo.Account > 0)
                {
                    SendMax = Convert.ToInt32(RallaVia.GameClients.GameClient.IntialUserInfo.Account);
                }
            }
            string amountInput = "";
            try
            {
                Microsoft.Xna.Framework.GamerServices.Guide.BeginShowKeyboardInput(PlayerIndex.One, "Number(0-" + SendMax.ToString() + ")", "Please input your amount", amountInput, result =>
                {
                    string inputText = Microsoft.Xna.Framework.GamerServices.Guide.EndShowKeyboardInput(result);
                    if (inputText != null)
                    {
                        inputText = inputText.Trim();
                        amountInput = inputText;

                        //--------------------------check amount--------------------------
                        int amount = 0;
                        try
                        {
                            // Text that is not a whole number becomes -1, which is then reported
                            // like any amount of zero or less.
                            amount = Convert.ToInt32(amountInput);
                        }
                        catch (Exception)
                        {
                            amount = -1;
                        }
                        // Traced with a cap of 500: "abc" or "0" ask for an integer between 1 and
                        // 500, "600" reports not enough coins, and "250" sends 250 chips. With a
                        // cap of 0 every input is refused.
                        if (amount <= 0 || amount > SendMax)
                        {
                            ShowMessage_Title = "Alert";
                            ShowMessage_Content = "You don't have enough coins.";
                            if (amount <= 0)
                            {
                                ShowMessage_Content = string.Format("You should enter an integer between 1 and {0}", SendMax);
                            }
                        }
                        else
                        {
                            //--------------------------聯網發給server--------------------------
                            RallaVia.Config.gameClient.Chips_Send(userInfo_Player.UserID, amount);
                        }
                    }
                }, null);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Join: refreshes the room lookup, stops if the room is unknown or already joined, and
        /// asks for a password first when the room has one.
        /// </summary>
        void JoinGame_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (userInfo_Player == null)
            {
                return;
            }
            if (userInfo_Player.CurrentRoom > 0)
            {
                room_UserIn = RallaVia.GameClients.GameClient.smartFox.RoomManager.GetRoomById(userInfo_Player.CurrentRoom);
            }
            if (room_UserIn == null)
            {
                return;
            }
            if (RallaVia.GameClients.GameClient.smartFox.MySelf.IsJoinedInRoom(room_UserIn))
            {
                return;
            }
            //---------------------有密碼要求先輸入密碼---------------------
            if (room_UserIn.IsPasswordProtected)
            {
                EnterGame_GetPassword();

                return;
            }
            EnterGame_User(userInfo_Player.UserID.ToString(), "");
        }

        /// <summary>
        /// Shows a password prompt when no Guide dialog is open; a non-null answer is passed to
        /// EnterGame_User on a background task, and a cancelled prompt does nothing.
        /// </summary>
        public void EnterGame_GetPassword()
        {
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
            {
                string JoinGame_Password = "";
                //--------------------------AsyncEvent--------------------------
                Microsoft.Xna.Framework.GamerServices.Guide.BeginShowKeyboardInput(PlayerIndex.One, "Blackjack Online", "Please input Password", JoinGame_Password, result =>
                    {
                        //--------------------------EndShowKeyboardInput--------------------------
                        string InputText = Microsoft.Xna.Framework.GamerServices.Guide.EndShowKeyboardInput(result);
                        try
                        {
                            if (InputText != null)
                            {
                                JoinGame_Password = InputText;
                                Task.Run(() =>
                                {
                                    this.EnterGame_User(userInfo_Player.UserID.ToString(), JoinGame_Password);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }, null);

            }

        }

        public void EnterGame_User(string inAeUserId, string inPassword)
        {
        }

        void OkClicked(object sender, Android.Content.DialogClickEventArgs e)
        {
        }


        /// <summary>
        /// Opens the loading pop-up from a cleared layer with a 6000 ms timeout that Draw counts
        /// down.
        /// </summary>
        public void LoadingPop()
        {
            IntialPop();
            IsPop = true;
            IsPop_Loading = true;
            IsPop_Loading_Delay = 1000 * 6;
        }

        /// <summary>
        /// The order matters: ProcessUpdate uses the difference between LocationPosition and
        /// PreLocationPosition, so PreLocationPosition is only brought up to date after it runs.
        /// Copying it earlier would make every drag step zero.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);
            //處理盤面數據
            ProcessUpdate(elapsedTime, totalTime);


            // 更新所有按鈕項目
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Update(elapsedTime, totalTime);
            }
            for (int i = 0; i < menuEntries_Pop.Count; i++)
            {
                menuEntries_Pop[i].Update(elapsedTime, totalTime);
            }
            //--------------------------LocationVector2--------------------------
            PreLocationPosition = LocationPosition;
            //--------------------------AlertMessage--------------------------
            if (!string.IsNullOrEmpty(ShowMessage_Title))
            {
                if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
                {
                    var builder = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                    builder.SetTitle(ShowMessage_Title);
                    builder.SetMessage(ShowMessage_Content);
                    builder.SetPositiveButton("OK", OkClicked);
                    builder.Show();
                    ShowMessage_Title = "";
                    ShowMessage_Content = "";
                }
            }
        }

        /// <summary>
        /// Runs each frame: user info timeout, drag accumulation, page strip scroll and snap,
        /// achievement requests, then per-page vertical scrolling with momentum and bounce-back.
        /// Frame time is read from elapsedTime.Milliseconds, the millisecond component of the
        /// TimeSpan.
        /// </summary>
        public void ProcessUpdate(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // 如果不是開啟狀態的處理
            if (UserInfo_GetServer_Flag)
            {
                // After 6000 ms without a reply, the request flag is dropped and the pop-up
                // closed, so a late reply is then ignored by OnUserInfo_GetServer.
                if (UserInfo_GetServer_Delay < 1000 * 6)
                {
                    UserInfo_GetServer_Delay += elapsedTime.Milliseconds;
                }
                else
                {
                    UserInfo_GetServer_Flag = false;
                    IntialPop();
                }
            }

            if (AEGame_Slide_Flag)
            {
                // Accumulates drag distance with the sign flipped, so moving the finger left gives
                // positive values.
                AEGame_SlideX += -(LocationPosition.X - PreLocationPosition.X);
                AEGame_SlideY += -(LocationPosition.Y - PreLocationPosition.Y);
            }
            if (AEGame_Slide_Position_X_Shift_Enable)
            {
                if (IsMoved_AEGame_Slide)
                {
                    if (LocationPosition.X != PreLocationPosition.X)
                    {
                        // Dragging left by d px scrolls the strip d px further, clamped to 0
                        // through the scroll limit, so there is no overscroll sideways.
                        AEGame_Slide_Position_X_Shift += -(LocationPosition.X - PreLocationPosition.X);
                    }
                    if (AEGame_Slide_Position_X_Shift < 0)
                    {
                        AEGame_Slide_Position_X_Shift = 0;
                    }
                    if (AEGame_Slide_Position_X_Shift > AEGame_Slide_Position_X_Shift_Max + 0)
                    {
                        AEGame_Slide_Position_X_Shift = AEGame_Slide_Position_X_Shift_Max + 0;
                    }
                }
            }
            // When not dragging sideways, the strip moves toward the selected page's left edge at
            // 488 px per second and stops exactly on it. For example, with the target at 480 and
            // the scroll at 400, a 16 ms frame adds about 7.8 px, so it arrives in about 11
            // frames.
            if (IsReleased_AEGame_Slide || !AEGame_Slide_Position_X_Shift_Enable)
            {
                if (AEGame_Slide_Select != null)
                {
                    if (AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift > 0)
                    {
                        AEGame_Slide_Position_X_Shift += 488 * elapsedTime.Milliseconds * 0.001f;
                        if (AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift <= 0)
                        {
                            AEGame_Slide_Position_X_Shift = AEGame_Slide_Select.IntialPosition.X;
                        }
                    }
                    if (AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift < 0)
                    {
                        AEGame_Slide_Position_X_Shift -= 488 * elapsedTime.Milliseconds * 0.001f;
                        if (AEGame_Slide_Select.IntialPosition.X - AEGame_Slide_Position_X_Shift >= 0)
                        {
                            AEGame_Slide_Position_X_Shift = AEGame_Slide_Select.IntialPosition.X;
                        }
                    }
                }
                if (AEGame_Slide_Position_X_Shift < 0)
                {
                    AEGame_Slide_Position_X_Shift = 0;
                }
                if (AEGame_Slide_Position_X_Shift > AEGame_Slide_Position_X_Shift_Max)
                {
                    AEGame_Slide_Position_X_Shift = AEGame_Slide_Position_X_Shift_Max;
                }
            }

            // Every 60 s this re-queues the games whose achievements have not loaded yet. The
            // per-request sender below stops after 4 requests without a reply. refreshTime is
            // reset when a reply arrives or when the games are re-queued.
            AEGame_Achievements_List_GetServer_List_Refresh(elapsedTime, totalTime);
            // Per-request sender stops after 4 sends without a reply; the 60-second re-queue above
            // resets the counter.
            if (refreshTime < 4)
            {
                AEGame_Achievements_List_GetServer_Refresh(elapsedTime, totalTime);
            }

            #region

            if (AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
            {
                for (int i = 0; i < AEGame_Slide_List.Count; i++)
                {
                    AEGame_Slide AEGame_Slide_Temp = AEGame_Slide_List[i];

                    // While a pop-up is open no page scrolls vertically. Otherwise only the
                    // selected page scrolls, only when no horizontal drag is active, and only when
                    // the last touch y lies between 317 and 668.
                    if (IsPop)
                    {
                        AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable = false;
                    }
                    else if (!IsPop && LocationPosition.Y > 208 + 109 && LocationPosition.Y < 668)
                    {
                        if (AEGame_Slide_Temp == AEGame_Slide_Select && !AEGame_Slide_Position_X_Shift_Enable)
                        {
                            AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable = false;
                        }
                    }
                    else
                    {
                        AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable = false;
                    }

                    if (AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable)
                    {
                        if (AEGame_Slide_Temp.IsMoved_AEGame_Achievements)
                        {
                            if (LocationPosition.Y != PreLocationPosition.Y)
                            {
                                // Tracks total vertical travel; past 20 px the press on a row is
                                // cancelled, so the drag cannot end as a tap.
                                AEGame_Slide_Temp.IsMoved_Flag_Shift_AEGame_Achievements += -(LocationPosition.Y - PreLocationPosition.Y);
                                if (Math.Abs(AEGame_Slide_Temp.IsMoved_Flag_Shift_AEGame_Achievements) > 20)
                                {
                                    if (!AEGame_Slide_Temp.IsMoved_Flag_AEGame_Achievements)
                                    {
                                        AEGame_Slide_Temp.IsMoved_Flag_AEGame_Achievements = true;
                                        AEGame_Achievements_List_UnPressed();
                                    }
                                }
                                AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);
                                // Fling speed is the frame's movement divided by 1.2 times the
                                // frame time in seconds. It is clamped to ±1600 px/s and zeroed
                                // below 200 px/s. For example, 10 px up in 16 ms gives 10 / 0.0192
                                // ≈ 521 px/s.
                                AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements = Convert.ToSingle(-(LocationPosition.Y - PreLocationPosition.Y) / (elapsedTime.Milliseconds * 0.001 * 1.2));
                                if (AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements > 1600)
                                {
                                    AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements = 1600;
                                }
                                if (AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements < -1600)
                                {
                                    AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements = -1600;
                                }
                                if (Math.Abs(AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements) < 200)
                                {
                                    AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements = 0;
                                }
                            }
                            // While dragging, the list may be pulled up to 100 px past either end;
                            // the bounce-back below brings it back after release.
                            if (AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift < -100)
                            {
                                AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift = -100;
                            }
                            if (AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift > AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Max + 100)
                            {
                                AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift = AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Max + 100;
                            }
                        }
                    }

                    // After release, the speed loses 0.2 px/s per millisecond (200 px/s per
                    // second), so 521 px/s stops in about 2.6 s, and the list moves by speed times
                    // frame time.
                    if (AEGame_Slide_Temp.IsReleased_AEGame_Achievements || !AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Enable)
                    {
                        if (AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements > 0)
                        {
                            AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements -= elapsedTime.Milliseconds * 0.001f * 1000 * 0.2f;
                            if (AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements < 0)
                            {
                                AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements = 0;
                            }
                        }
                        if (AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements < 0)
                        {
                            AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements += elapsedTime.Milliseconds * 0.001f * 1000 * 0.2f;
                            if (AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements > 0)
                            {
                                AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements = 0;
                            }
                        }
                        AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift += AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements * elapsedTime.Milliseconds * 0.001f;
                        // Past the top, the speed toward it is dropped and the list returns at 0.2
                        // px per millisecond (3.2 px in a 16 ms frame), so a 100 px overscroll
                        // settles in about half a second.
                        if (AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift < 0)
                        {
                            if (AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements < 0)
                            {
                                AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements = 0;
                            }
                            AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift += elapsedTime.Milliseconds * 0.001f * 1000 * 0.2f;
                            if (AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift > 0)
                            {
                                AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift = 0;
                            }
                        }
                        // Same bounce-back at the bottom edge, ending exactly on the scroll limit.
                        if (AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift > AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Max)
                        {
                            if (AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements > 0)
                            {
                                AEGame_Slide_Temp.IsMoved_Speed_AEGame_Achievements = 0;
                            }
                            AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift -= elapsedTime.Milliseconds * 0.001f * 1000 * 0.2f;
                            if (AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift < AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Max)
                            {

                                AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift = AEGame_Slide_Temp.AEGame_Achievements_Slide_Position_Y_Shift_Max;
                            }
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Draws in fixed layers, each its own sprite batch: background and title, head and name
        /// area, game pages in three clipped bands, pager dots, buttons with like counts, then the
        /// pop-up layer. The loading pop-up timeout is also counted down here.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            //多久時間內沒有任何reponse的狀態下,檢查是否關閉Pop
            if (IsPop_Loading_Delay > 0)
            {
                IsPop_Loading_Delay -= elapsedTime.Milliseconds;
            }
            // When the 6000 ms runs out, an open loading pop-up closes even if no reply came.
            if (IsPop_Loading_Delay <= 0)
            {
                if (IsPop && IsPop_Loading)
                {
                    IntialPop();
                }
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
            //--------------------------BG--------------------------
            spriteBatch.Draw(
                Blank,
                    new Vector2(0, 0),
                    new Rectangle(0, 0, 480, 800),
                    Color_Bg,
                    0.0f,
                        new Vector2(0, 0),
                        RallaVia.Config.Scale,
                        SpriteEffects.None,
                        0);
            spriteBatch.Draw(Title_bg,
                    new Vector2(0, 0),
                    new Rectangle(0, 0, Title_bg.Width, Title_bg.Height),
                    Color.FromNonPremultiplied(255, 255, 255, 255),
                    0.0f,
                        new Vector2(0, 0),
                        RallaVia.Config.Scale,
                        SpriteEffects.None,
                        0);
            spriteBatch.DrawString(Arial_31_Font, "Profile", new Vector2(28, 16), Color.FromNonPremultiplied(249, 220, 84, 255), 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1);
            spriteBatch.End();

            //--------------------------pic--------------------------
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
            string HeadPic_Number = "";
            try
            {
                if (userInfo_Player != null && userInfo_Player.user_SmartFox != null)
                {
                    // Reads the user variable "i" from the SmartFox user as a string and refreshes
                    // the head picture with it each frame; any exception leaves an empty string.
                    HeadPic_Number = userInfo_Player.user_SmartFox.GetVariable("i").GetStringValue();
                }
            }
            catch (Exception)
            {
                HeadPic_Number = "";
            }
            if (HeadPic != null)
            {
                HeadPic.LogicTexture2D_HeadPic_Refresh(HeadPic_Number);
            }
            if (userInfo_Player != null)
            {
                if (!string.IsNullOrEmpty(userInfo_Player.DisplayName_Show))
                {
                    string Temp_FontContent = "";
                    // DisplayNameString gets the font, the name and 94, and its result is drawn
                    // left-aligned at x 160 and vertically centred on y 110.
                    Temp_FontContent = RallaVia.GameClients.GameClient.DisplayNameString(Arial_24_Font, userInfo_Player.DisplayName_Show, 94);
                    spriteBatch.DrawString(Arial_24_Font, Temp_FontContent, new Vector2(160, 110), Color.White, 0.0f, new Vector2(0, Arial_24_Font.MeasureString(Temp_FontContent).Y / 2), 1, SpriteEffects.None, 1);
                }

            }
            int Lv = 0;
            try
            {
                if(userInfo_Player!=null)
                Lv = userInfo_Player.Level_User;
            }
            catch (Exception ex)
            {
                Lv = 0;
            }
            if (Lv < 0)
            {
                Lv = 0;
            }
            Vector2 IconVector = new Vector2(158, 140);
            // Level icons: a sun for every 16 levels, a moon for every remaining 4, a star for
            // each level left. For example, level 23 gives 1 sun, 23 / 4 - 4 = 1 moon and 23 - 4 -
            // 16 = 3 stars, drawn from x 158 with 30 px steps after suns and 26 px after moons and
            // stars.
            int SunCount = Lv / 16;
            if (SunCount > 0)
            {
                for (int i = 0; i < SunCount; i++)
                {
                    spriteBatch.Draw(sun_icon,
                    IconVector,
                    new Rectangle(0, 0, sun_icon.Width, sun_icon.Height),
                    Color.White,
                    0f,
                    new Vector2(0, sun_icon.Height) / 2,
                    RallaVia.Config.Scale * 0.8f,
                    SpriteEffects.None,
                    0);
                    IconVector += new Vector2(30, 0);
                }
            }
            int MoonCount = (Lv / 4) - (SunCount * 4);
            if (MoonCount > 0)
            {
                for (int i = 0; i < MoonCount; i++)
                {
                    spriteBatch.Draw(moon_icon,
                    IconVector,
                    new Rectangle(0, 0, moon_icon.Width, moon_icon.Height),
                    Color.White,
                    0f,
                    new Vector2(0, moon_icon.Height) / 2,
                    RallaVia.Config.Scale * 0.8f,
                    SpriteEffects.None,
                    0);
                    IconVector += new Vector2(26, 0);
                }
            }
            int StarCount = Lv - (MoonCount * 4) - (SunCount * 16);
            if (StarCount > 0)
            {
                for (int i = 0; i < StarCount; i++)
                {
                    spriteBatch.Draw(star_icon,
                    IconVector,
                    new Rectangle(0, 0, star_icon.Width, star_icon.Height),
                    Color.White,
                    0f,
                    new Vector2(0, star_icon.Height / 2),
                    RallaVia.Config.Scale * 0.8f,
                    SpriteEffects.None,
                    0);
                    IconVector += new Vector2(26, 0);
                }
            }

            // Following and follower counts are drawn 24 px right of their icons at y 141, scaled
            // to 0.8.
            if (icon_follow != null && icon_followed != null && userInfo_Player != null)
            {
                spriteBatch.Draw(icon_follow,
                new Vector2(338, 141),
                new Rectangle(0, 0, icon_follow.Width, icon_follow.Height),
                Color.White,
                0f,
                new Vector2(icon_follow.Width, icon_follow.Height) / 2,
                RallaVia.Config.Scale,
                SpriteEffects.None,
                0);
                spriteBatch.DrawString(Arial_20_Font, userInfo_Player.FollowingCount.ToString(), new Vector2(338 + 24, 141), Color.White, 0.0f, new Vector2(0, Arial_20_Font.MeasureString(userInfo_Player.FollowingCount.ToString()).Y / 2), 0.8f, SpriteEffects.None, 1);
                spriteBatch.Draw(icon_followed,
                new Vector2(416, 141),
                new Rectangle(0, 0, icon_followed.Width, icon_followed.Height),
                Color.White,
                0f,
                new Vector2(icon_followed.Width, icon_followed.Height) / 2,
                RallaVia.Config.Scale,
                SpriteEffects.None,
                0);
                spriteBatch.DrawString(Arial_20_Font, userInfo_Player.FollowedCount.ToString(), new Vector2(440, 141), Color.White, 0.0f, new Vector2(0, Arial_20_Font.MeasureString(userInfo_Player.FollowedCount.ToString()).Y / 2), 0.8f, SpriteEffects.None, 1);
            }

            spriteBatch.End();

            #region

            if (AEGame_Slide_List != null && AEGame_Slide_List.Count > 0)
            {
                for (int i = 0; i < AEGame_Slide_List.Count; i++)
                {
                    // Data and page lists are indexed together, which holds because
                    // AEGame_Slide_List_Intial builds one page per game in the same order.
                    RallaVia.GameClients.AEGame_Data TempAEGame_Data = AEGame_Data_List[i];

                    AEGame_Slide TempAEGame_Slide = AEGame_Slide_List[i];

                    if (TempAEGame_Data != null && TempAEGame_Slide != null)
                    {
                        if (TempAEGame_Slide.IntialPosition.X + -AEGame_Slide_Position_X_Shift > -TempAEGame_Slide.SlideWidth || TempAEGame_Slide.IntialPosition.X + -AEGame_Slide_Position_X_Shift < 480)
                        {
                            if (TempAEGame_Slide.AEGame_Achievements_Slide_List != null && TempAEGame_Slide.AEGame_Achievements_Slide_List.Count > 0)
                            {
                                List<RallaVia.GameClients.AEGame_Achievements> AEGame_Achievements_List_Temp = TempAEGame_Data.AEGame_Achievements_List;
                                List<Slide> Slide_Slide_List_Temp = TempAEGame_Slide.AEGame_Achievements_Slide_List;

                                #region

                                #region
                                // Scissor rectangles are in device pixels, so layout values are
                                // multiplied by AEGame.min (and the width by
                                // RallaVia.Config.widthMin). This first band covers layout y 208
                                // for 463 px and holds rows 0 and 1, which do not move with
                                // vertical scrolling.
                                spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(0, Convert.ToInt32(208f * AEGame.min), Convert.ToInt32(480f * RallaVia.Config.widthMin), Convert.ToInt32((463f) * AEGame.min));
                                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, base.TransformMatrix);
                                // Top rows need at least two rows; row 0 also draws the game_d
                                // background and the game icon.
                                if (Slide_Slide_List_Temp.Count >= 2)
                                {
                                    for (int j = 0; j < 2; j++)
                                    {
                                        //--------------------------內容變數--------------------------
                                        RallaVia.GameClients.AEGame_Achievements AEGame_Achievements_Temp = AEGame_Achievements_List_Temp[j];
                                        Slide AEGame_Slide_Temp = Slide_Slide_List_Temp[j];
                                        if (AEGame_Achievements_Temp == null || AEGame_Slide_Temp == null)
                                        {
                                            return;
                                        }
                                        string ContentKey = AEGame_Achievements_Temp.Name;
                                        string Content = AEGame_Achievements_Temp.Vlaue;
                                        int Threshold = AEGame_Achievements_Temp.Level;

                                        //--------------------------內容位置--------------------------
                                        Vector2 ContentVector2 = TempAEGame_Slide.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + AEGame_Slide_Temp.IntialPosition;
                                        Vector2 FontIntialPosition = new Vector2(0, 0);
                                        //--------------------------內容現實進度--------------------------
                                        Vector2 Achievement_Progress_IntialPosition = new Vector2(88, 0);
                                        if (j == 0)
                                        {
                                            spriteBatch.Draw(game_d, ContentVector2,
                                            new Rectangle(0, 0, game_d.Width, game_d.Height),
                                            Color.White,
                                            0.0f, new Vector2(0, 0), RallaVia.Config.Scale, SpriteEffects.None, 0);
                                            if (TempAEGame_Slide.WebTexture2D_Pic != null && TempAEGame_Slide.WebTexture2D_Pic.Logic_Texture2D != null)
                                            {
                                                // The icon is drawn from a fixed 100x100 source at
                                                // scale 78 / texture width, so a 156 px wide icon is
                                                // drawn at 0.5.
                                                spriteBatch.Draw(TempAEGame_Slide.WebTexture2D_Pic.Logic_Texture2D, ContentVector2 + new Vector2(16, 10), new Rectangle(0, 0, 100, 100), Color.White, 0.0f, new Vector2(0, 0), (float)(78d / TempAEGame_Slide.WebTexture2D_Pic.Logic_Texture2D.Width), SpriteEffects.None, 0);
                                            }
                                        }
                                        // Keys are compared case-insensitively: "level" draws
                                        // "Lv." plus the value, "chips" draws the chip icon with
                                        // the value 36 px to its right, both in yellow and centred
                                        // on the row's middle.
                                        if (ContentKey.ToLower() == "level")
                                        {
                                            //--------------------------Level--------------------------

                                            Vector2 Level_IntialPosition = ContentVector2 + Achievement_Progress_IntialPosition + new Vector2(18, AEGame_Slide_Temp.SlideHeight / 2);
                                            spriteBatch.DrawString(Arial_20_Font, ("Lv." + Content), Level_IntialPosition + new Vector2(6, 8) + new Vector2(FontIntialPosition.X, 2), Color_Content_Yellow, 0.0f, new Vector2(0, Arial_20_Font.MeasureString("Lv." + Content).Y / 2), 1, SpriteEffects.None, 1);
                                        }
                                        else if (ContentKey.ToLower() == "chips")
                                        {
                                            //--------------------------Chip--------------------------
                                            Vector2 ChipsIntialPosition = ContentVector2 + Achievement_Progress_IntialPosition + new Vector2(18, AEGame_Slide_Temp.SlideHeight / 2);
                                            spriteBatch.Draw(chips_icon, ChipsIntialPosition,
                                            new Rectangle(0, 0, chips_icon.Width, chips_icon.Height),
                                            Color.White,
                                            0.0f, new Vector2(0, chips_icon.Height) / 2, RallaVia.Config.Scale, SpriteEffects.None, 0);
                                            spriteBatch.DrawString(Arial_20_Font, Content, ChipsIntialPosition + new Vector2(36, 0) + new Vector2(FontIntialPosition.X, 2), Color_Content_Yellow, 0.0f, new Vector2(0, Arial_20_Font.MeasureString(Content).Y / 2), 1, SpriteEffects.None, 1);
                                        }
                                    }
                                }
                                spriteBatch.End();

                                #endregion

                                #region

                                // Second band holds the achievement_d background drawn under row
                                // 2, offset down by that row's height; the clip extends a further
                                // 318 layout px.
                                spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(0, Convert.ToInt32(208f * AEGame.min), Convert.ToInt32(480f * RallaVia.Config.widthMin), Convert.ToInt32((463f) * AEGame.min) + Convert.ToInt32(318f * AEGame.min));
                                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, base.TransformMatrix);
                                if (Slide_Slide_List_Temp.Count >= 3)
                                {
                                    for (int j = 2; j < 3; j++)
                                    {
                                        //--------------------------內容變數--------------------------
                                        RallaVia.GameClients.AEGame_Achievements AEGame_Achievements_Temp = AEGame_Achievements_List_Temp[j];
                                        Slide AEGame_Slide_Temp = Slide_Slide_List_Temp[j];
                                        if (AEGame_Achievements_Temp == null || AEGame_Slide_Temp == null)
                                        {
                                            return;
                                        }
                                        string ContentKey = AEGame_Achievements_Temp.Name;
                                        string Content = AEGame_Achievements_Temp.Vlaue;
                                        int Threshold = AEGame_Achievements_Temp.Level;

                                        //--------------------------內容位置--------------------------
                                        Vector2 ContentVector2 = TempAEGame_Slide.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + AEGame_Slide_Temp.IntialPosition;
                                        Vector2 FontIntialPosition = new Vector2(0, 0);
                                        //--------------------------內容現實進度--------------------------
                                        Vector2 Achievement_Progress_IntialPosition = new Vector2(88, 0);
                                        if (j == 2)
                                        {
                                            spriteBatch.Draw(achievement_d, ContentVector2 + new Vector2(0, AEGame_Slide_Temp.SlideHeight), new Rectangle(0, 0, achievement_d.Width, achievement_d.Height), Color.White,
                                            0.0f, new Vector2(0, 0), RallaVia.Config.Scale, SpriteEffects.None, 0);
                                        }
                                    }
                                }
                                spriteBatch.End();

                                #endregion

                                #region

                                // Third band clips layout y 318 to 668 and draws rows 3 onward,
                                // shifted up by the page's vertical scroll.
                                spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(0, Convert.ToInt32(318f * AEGame.min), Convert.ToInt32(480f * RallaVia.Config.widthMin), Convert.ToInt32((350f) * AEGame.min));
                                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, base.TransformMatrix);
                                if (Slide_Slide_List_Temp.Count >= 4)
                                {
                                    for (int j = 3; j < Slide_Slide_List_Temp.Count; j++)
                                    {
                                        //--------------------------內容變數--------------------------
                                        RallaVia.GameClients.AEGame_Achievements AEGame_Achievements_Temp = AEGame_Achievements_List_Temp[j];
                                        Slide AEGame_Slide_Temp = Slide_Slide_List_Temp[j];
                                        if (AEGame_Achievements_Temp == null || AEGame_Slide_Temp == null)
                                        {
                                            return;
                                        }
                                        string ContentKey = AEGame_Achievements_Temp.Name;
                                        string Content = AEGame_Achievements_Temp.Vlaue;
                                        int Threshold = AEGame_Achievements_Temp.Level;

                                        //--------------------------內容位置--------------------------
                                        Vector2 ContentVector2 = TempAEGame_Slide.IntialPosition + new Vector2(-AEGame_Slide_Position_X_Shift, 0) + AEGame_Slide_Temp.IntialPosition;
                                        Vector2 FontIntialPosition = new Vector2(0, 0);
                                        //--------------------------內容現實進度--------------------------
                                        Vector2 Achievement_Progress_IntialPosition = new Vector2(88, 0);
                                        // Level, chips and separator rows are not drawn here;
                                        // separators only take up 18 px of height.
                                        if (ContentKey.ToLower() != "level" && ContentKey.ToLower() != "chips" && ContentKey.ToLower() != "separator")
                                        {
                                            Vector2 contentIntialPosition = ContentVector2 + new Vector2(9, AEGame_Slide_Temp.SlideHeight / 2) + new Vector2(0, -TempAEGame_Slide.AEGame_Achievements_Slide_Position_Y_Shift);
                                            if (j == 3)
                                            {
                                                // Row 3 is drawn 6 px lower, inside the 12 px of
                                                // extra height it was given when the rows were
                                                // built.
                                                contentIntialPosition += new Vector2(0, 6);
                                            }

                                            //--------------------------進度條符號--------------------------
                                            switch (Threshold)
                                            {
                                                case 0:
                                                    spriteBatch.Draw(gold_icon, contentIntialPosition, new Rectangle(0, 0, gold_icon.Width, gold_icon.Height), Color.White, 0.0f, new Vector2(0, gold_icon.Height) / 2, RallaVia.Config.Scale, SpriteEffects.None, 0);
                                                    break;
                                                case 1:
                                                    spriteBatch.Draw(silver_icon, contentIntialPosition, new Rectangle(0, 0, silver_icon.Width, silver_icon.Height), Color.White, 0.0f, new Vector2(0, silver_icon.Height) / 2, RallaVia.Config.Scale, SpriteEffects.None, 0);
                                                    break;
                                                case 2:
                                                    spriteBatch.Draw(copper_icon, contentIntialPosition, new Rectangle(0, 0, copper_icon.Width, copper_icon.Height), Color.White, 0.0f, new Vector2(0, copper_icon.Height) / 2, RallaVia.Config.Scale, SpriteEffects.None, 0);
                                                    break;
                                            }
                                            // Name is drawn 42 px right of the icon; the value is
                                            // right-aligned so it ends 18 px before the row width.
                                            spriteBatch.DrawString(Arial_20_Font, ContentKey, contentIntialPosition + new Vector2(42, 2) + new Vector2(FontIntialPosition.X, 0), Color_Content_White, 0.0f, new Vector2(0, Arial_20_Font.MeasureString(ContentKey).Y / 2), 1, SpriteEffects.None, 1);
                                            string DrawContent = Content;
                                            // For keys containing "max hand", suit words and the
                                            // suffixes -S, -D, -H and -C are replaced with suit
                                            // symbols, and the text is drawn at 0.8 scale.
                                            if (ContentKey.ToLower().Contains("max hand"))
                                            {
                                                DrawContent = Content.Replace("黑桃", "♠").Replace("-S", "♠");
                                                DrawContent = DrawContent.Replace("方块", "♦").Replace("-D", "♦");
                                                DrawContent = DrawContent.Replace("红心", "♥").Replace("-H", "♥");
                                                DrawContent = DrawContent.Replace("梅花", "♣").Replace("-C", "♣");
                                                spriteBatch.DrawString(Arial_20_Font, DrawContent, new Vector2(0, 2) + new Vector2(FontIntialPosition.X, 0) + contentIntialPosition + new Vector2((AEGame_Slide_Temp.SlideWidth - 18), 0), Color_Content_White, 0.0f, new Vector2(Arial_20_Font.MeasureString(DrawContent).X, Arial_20_Font.MeasureString(DrawContent).Y / 2), 0.8f, SpriteEffects.None, 1);
                                            }
                                            else
                                            {
                                                spriteBatch.DrawString(Arial_20_Font, DrawContent, new Vector2(0, 2) + new Vector2(FontIntialPosition.X, 0) + contentIntialPosition + new Vector2(AEGame_Slide_Temp.SlideWidth - 18, 0), Color_Content_White, 0.0f, new Vector2(Arial_20_Font.MeasureString(DrawContent).X, Arial_20_Font.MeasureString(DrawContent).Y / 2), 1, SpriteEffects.None, 1);
                                            }
                                        }
                                    }
                                }
                                spriteBatch.End();

                                #endregion

                                #endregion
                            }
                        }
                    }
                }
            }

            #endregion
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
            #region

            // One dot per game; the selected page uses the large dot, the others the small dot 1.2
            // px lower.
            if (AEGame_Count > 0)
            {
                for (int i = 0; i < AEGame_Count; i++)
                {
                    if (i != AEGame_SelectIndex)
                    {
                        spriteBatch.Draw(point_s, AEGame_Select_Point_IntialPosition + new Vector2(AEGame_Select_Width * i, 1.2f), new Rectangle(0, 0, point_s.Width, point_s.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0.0f, new Vector2(point_s.Width, point_s.Height) / 2, RallaVia.Config.Scale,
                                SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(point_l, AEGame_Select_Point_IntialPosition + new Vector2(AEGame_Select_Width * i, 0), new Rectangle(0, 0, point_l.Width, point_l.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0.0f, new Vector2(point_l.Width, point_l.Height) / 2, RallaVia.Config.Scale,
                           SpriteEffects.None, 0);
                    }
                }
            }
            #endregion
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
            #region

            // Buttons are drawn in list order, so a later button would cover an earlier one where
            // they overlap.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry TempMenuEntry = menuEntries[i];
                TempMenuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }

            #region

            if (userInfo_Player != null)
            {
                //--------------------------BeenLiked--------------------------
                spriteBatch.DrawString(Arial_16_Font, userInfo_Player.BeenLiked.ToString(), Good_MenuEntry.Position + new Vector2(26, 5), Color_Content_White, 0.0f, new Vector2(0, Arial_16_Font.MeasureString(userInfo_Player.BeenLiked.ToString()).Y / 2), 1, SpriteEffects.None, 1);
                spriteBatch.DrawString(Arial_16_Font, userInfo_Player.BeenDisliked.ToString(), NoGood_MenuEntry.Position + new Vector2(26, 5), Color_Content_White, 0.0f, new Vector2(0, Arial_16_Font.MeasureString(userInfo_Player.BeenDisliked.ToString()).Y / 2), 1, SpriteEffects.None, 1);
                if (userInfo_Player.BeenLike_ToMe == 1)
                {
                    spriteBatch.Draw(Blank, Good_MenuEntry.Position + new Vector2(0, 22), new Rectangle(0, 0, 20, 1), Color.White, 0.0f, new Vector2(10, 0), RallaVia.Config.Scale,
                        SpriteEffects.None, 0);
                }
                else if (userInfo_Player.BeenLike_ToMe == -1)
                {
                    spriteBatch.Draw(Blank, NoGood_MenuEntry.Position + new Vector2(0, 22), new Rectangle(0, 0, 20, 1), Color.White, 0.0f, new Vector2(10, 0), RallaVia.Config.Scale,
                         SpriteEffects.None, 0);
                }

            }

            #endregion
            spriteBatch.End();

            #region

            if (IsPop)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
                //--------------------------Pop--------------------------
                if (IsPop_Loading)
                {
                    // Loading animation: every 100 ms the frame index moves on, wrapping after 7,
                    // and the source rectangle is one eighth of the strip's width at that index.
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
                    spriteBatch.Draw(bg_pop_loading, new Vector2(204, 449), new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8f * IsPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height), Color.White, 0.0f, new Vector2(0, 0), RallaVia.Config.Scale, SpriteEffects.None, 0);
                }
                //--------------------------Pop--------------------------
                for (int i = 0; i < menuEntries_Pop.Count; i++)
                {
                    MenuEntry TempMenuEntry = menuEntries_Pop[i];
                    TempMenuEntry.Draw(spriteBatch, elapsedTime, totalTime);
                }
                spriteBatch.End();
            }
            #endregion

            #endregion

            // Framework draw runs last, after all of this screen's batches have ended.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }

        /// <summary>
        /// One game page in the horizontal strip. It holds the page's layout, icon, achievement
        /// rows and its own vertical scroll, drag and momentum state, so each page keeps its scroll
        /// position while other pages are shown.
        /// </summary>
        public class AEGame_Slide
        {
            public int Index;
            public string Name;
            /// <summary>
            /// Top-left of the page before the horizontal scroll is subtracted.
            /// </summary>
            public Vector2 IntialPosition;
            public int SlideWidth;
            public int SlideHeight;
            public string Pic_Url;
            public Vector2 WebTexture2D_Pic_IntialPosition;
            public LogicTexture2D WebTexture2D_Pic;
            public bool IsSelected;

            public List<Slide> AEGame_Achievements_Slide_List;
            /// <summary>
            /// Row origin relative to the page, plus the default row width and height used when
            /// rows are built.
            /// </summary>
            public Vector2 AEGame_Achievements_Slide_IntialPosition;
            public int AEGame_Achievements_Slide_IntialWidth;
            public int AEGame_Achievements_Slide_IntialHeight;
            public bool AEGame_Achievements_Slide_Position_Y_Shift_Enable;
            /// <summary>
            /// Vertical scroll in pixels; while dragging it may run from -100 to the limit plus
            /// 100, and after release it settles back between 0 and the limit.
            /// </summary>
            public float AEGame_Achievements_Slide_Position_Y_Shift;
            public float AEGame_Achievements_Slide_Position_Y_Shift_Max;
            public bool IsPressed_AEGame_Achievements;
            public bool IsMoved_AEGame_Achievements;
            /// <summary>
            /// Set once the drag has passed 20 px, so the pressed row is cancelled only once per
            /// drag.
            /// </summary>
            public bool IsMoved_Flag_AEGame_Achievements;
            public float IsMoved_Flag_Shift_AEGame_Achievements;
            /// <summary>
            /// Fling speed in px/s, positive when scrolling toward the end of the list.
            /// </summary>
            public float IsMoved_Speed_AEGame_Achievements;
            public bool IsReleased_AEGame_Achievements;

            public AEGame_Slide()
            {
            }

            /// <summary>
            /// Clears touch flags, drag travel and fling speed but keeps the scroll position, so a
            /// new press stops the list where it is.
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
        }
    }
}
