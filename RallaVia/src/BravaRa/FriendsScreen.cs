/*
 * Shows a portrait friends screen with two tabs: a grid of friends who play the same game ("Play")
 * and a grid of friends who can be invited ("Invite"). LoadContent loads the art, builds the
 * buttons and selects the Play tab, which asks the game client for a list. The list response is
 * copied into a filter list, and one Slide is built per friend, three to a row. HandleInput
 * records presses, drags and releases; ProcessUpdate turns them into a scroll offset with inertia
 * and bounce, and also runs request timeouts, the staged invite sequence and the logout sequence.
 * Draw renders the active grid through a scissor rectangle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Android.App;
using RallaVia;
using Android.Content;

namespace BravaRa
{
    /// <summary>
    /// While content is loaded, the screen is reachable through the static GameClient.friendsScreen
    /// reference. Nearly all state is public fields that the game loop reads and writes, so the
    /// order of calls across HandleInput, Update and Draw matters more than any single method.
    /// </summary>
    public class FriendsScreen : GameScreen
    {
        /// <summary>
        /// Slide background when the slide is not under the finger. The same colour also fills the
        /// whole 480x800 background in Draw. The Pressed colour replaces it only on the slide
        /// currently held down.
        /// </summary>
        public Color Color_ContentBgNormal = new Color(6, 43, 92);
        public Color Color_ContentBgPressed = new Color(91, 158, 245);

        /// <summary>
        /// Text colours for a slide at rest: white name, gold level, blue account. The matching
        /// Pressed colours below are all white so that the text stays readable on the lighter
        /// pressed background.
        /// </summary>
        public Color Color_ContentDisplayNameNormal = new Color(255, 255, 255);
        public Color Color_ContentLevelNormal = new Color(228, 171, 33);
        public Color Color_ContentAccountNormal = new Color(33, 136, 208);

        public Color Color_ContentDisplayNamePressed = new Color(255, 255, 255);
        public Color Color_ContentLevelPressed = new Color(255, 255, 255);
        public Color Color_ContentAccountPressed = new Color(255, 255, 255);

        /// <summary>
        /// Fonts used in Draw: the 31 face for the "Friends" title, 18 for names and the empty-list
        /// message, 14 for the level line and 16 for the account line. The 18 face is also what
        /// display names are measured against when they are shortened to 116 pixels.
        /// </summary>
        public SpriteFont Arial_31_Font;
        public SpriteFont MSSansSerif_14_Font;
        public SpriteFont MSSansSerif_16_Font;
        public SpriteFont MSSansSerif_18_Font;

        /// <summary>
        /// Blank is stretched by its source rectangle to paint every solid fill: the screen
        /// background, slide backgrounds, the one-pixel slide borders and the bottom bar.
        /// </summary>
        public Texture2D Blank;
        public Texture2D Loading;
        public Texture2D Shadow_Up;

        public Texture2D Friends_Title_bg;
        public Texture2D Friends_Title_Icon;

        /// <summary>
        /// Button art comes in pairs: the plain texture and an "_On" variant. Both are handed to a
        /// MenuEntry as Texture_Item and Texture_AlternateItem. The tab handlers also swap
        /// Texture_Item to the "_On" art to mark which tab is active.
        /// </summary>
        public Texture2D Friends_Filter;
        public Texture2D Friends_Filter_On;

        public Texture2D Select_Friends_Play;
        public Texture2D Select_Friends_Play_On;

        public Texture2D Select_Friends_Invite;
        public Texture2D Select_Friends_Invite_On;

        public Texture2D Select_AllFriends_Invite;
        public Texture2D Select_AllFriends_Invite_On;

        /// <summary>
        /// HeadPic_Default is the texture each slide's LogicTexture2D is created with. Online_Icon
        /// is drawn on Play slides whose user is found in the current lobby. Account_Icon sits
        /// beside the "$" account text.
        /// </summary>
        public Texture2D HeadPic_Default;
        public Texture2D Online_Icon;
        public Texture2D Account_Icon;

        /// <summary>
        /// Tick drawn centred on the bottom edge of each Invite slide. The "_On" variant is used
        /// when the slide is selected. Neither is drawn for a friend already marked IsInvited.
        /// </summary>
        public Texture2D Select_Tick;
        public Texture2D Select_Tick_On;

        public Texture2D RefreshFacebookFriends;
        public Texture2D RefreshFacebookFriends_On;

        public Texture2D InviteFriends;
        public Texture2D InviteFriends_On;

        /// <summary>
        /// Main buttons, hit-tested and drawn every frame. Press handling for them is skipped while
        /// IsPop is true, and the popup's own buttons in menuEntries_Pop are handled instead.
        /// </summary>
        private List<MenuEntry> menuEntries;

        private MenuEntry Friends_Filter_MenuEntry;

        private MenuEntry Select_Friends_Play_MenuEntry;
        private MenuEntry Select_Friends_Invite_MenuEntry;

        private MenuEntry Select_Friends_Invite_SelectAll_MenuEntry;

        private MenuEntry RefreshFacebookFriends_MenuEntry;
        private MenuEntry InviteFriend_MenuEntry;

        /// <summary>
        /// IsPop blocks all grid and main-button presses. IsPop_Loading adds the spinner.
        /// IsPop_Loading_Delay is a millisecond countdown run in Draw; LoadingPop sets it to 6000,
        /// and when it reaches zero the popup is closed even if no response has arrived.
        /// </summary>
        public bool IsPop;
        public bool IsPop_Loading;
        public int IsPop_Loading_Delay;

        private Texture2D bg_pop_loading;
        private List<MenuEntry> menuEntries_Pop;

        /// <summary>
        /// The spinner is an eight-frame horizontal strip. loading_index picks the frame (0 to 7)
        /// and loading_delay accumulates milliseconds so the index advances once every 100 ms.
        /// Neither value is reset by IntialPop, so the spinner resumes where it stopped.
        /// </summary>
        private int IsPop_Loading_loading_index;
        private int IsPop_Loading_loading_delay;

        public bool IsScreenPopUp;

        /// <summary>
        /// Either "Play" or "Invite". Only the two tab handlers set it. Input, update and draw
        /// compare against these exact strings to decide which grid is live.
        /// </summary>
        public string Select_Friends_Type;

        /// <summary>
        /// The full Play list as received, null until the first response. Friends_Play_Filter_List
        /// holds the subset matching Friends_Play_Filter_String. Slides are built from the filter
        /// list, so slide i always shows Friends_Play_Filter_List[i].
        /// </summary>
        public List<Friend> Friends_Play_List;

        public string Friends_Play_Filter_String;
        public List<Friend> Friends_Play_Filter_List;
        /// <summary>
        /// The flag is true while a Play request is outstanding. It blocks duplicate requests and
        /// makes OnFriends_Play_List_GetServer accept a reply. The delay counts up in
        /// ProcessUpdate; at 6000 ms the flag is dropped, and a reply arriving after that is
        /// ignored.
        /// </summary>
        public bool Friends_Play_List_GetServer_Flag;
        public int Friends_Play_GetServer_Delay;

        public int Friends_Play_Online_Refresh_Delay;

        /// <summary>
        /// One Slide per filtered friend. Cells are 136x168, start at (18,167), step 18 px apart
        /// horizontally and 196 px between row tops.
        /// </summary>
        public List<Slide> Friends_Play_Slide_List;
        public Vector2 Friends_Play_Slide_IntialPosition;
        public int Friends_Play_Slide_IntialWidth;
        public int Friends_Play_Slide_IntialHeight;

        /// <summary>
        /// Y_Shift is the scroll offset subtracted from every slide's Y. Zero shows the first row
        /// at its starting position. Max is the furthest the grid may rest. During a drag the
        /// offset may reach -100 or Max+100, and it springs back after release.
        /// </summary>
        public bool Friends_Play_Slide_Position_Y_Shift_Enable;
        public float Friends_Play_Slide_Position_Y_Shift;
        public float Friends_Play_Slide_Position_Y_Shift_Max;

        /// <summary>
        /// Gesture state for the Play grid. Pressed is set on touch-down in the grid band and Moved
        /// while dragging. Released is set on lift and starts the inertia step. Flag_Shift totals
        /// drag distance so that 20 px turns a tap into a drag. Speed is in pixels per second.
        /// </summary>
        public bool IsPressed_Friends_Play;
        public bool IsMoved_Friends_Play;
        public bool IsMoved_Flag_Friends_Play;
        public float IsMoved_Flag_Shift_Friends_Play;
        public float IsMoved_Speed_Friends_Play;
        public bool IsReleased_Friends_Play;

        /// <summary>
        /// The Invite tab keeps the same set of fields. Its cells are 136x128, start at (18,208)
        /// and have row tops 176 px apart. Its grid band ends at 682, where the bottom button bar
        /// begins.
        /// </summary>
        public List<Friend> Friends_Invite_List;
        
        public string Friends_Invite_Filter_String;
        public List<Friend> Friends_Invite_Filter_List;
        public bool Friends_Invite_List_GetServer_Flag;
        public int Friends_Invite_GetServer_Delay;

        public List<Slide> Friends_Invite_Slide_List;
        public Vector2 Friends_Invite_Slide_IntialPosition;
        public int Friends_Invite_Slide_IntialWidth;
        public int Friends_Invite_Slide_IntialHeight;

        public bool Friends_Invite_Slide_Position_Y_Shift_Enable;
        public float Friends_Invite_Slide_Position_Y_Shift;
        public float Friends_Invite_Slide_Position_Y_Shift_Max;

        public bool IsPressed_Friends_Invite;
        public bool IsMoved_Friends_Invite;
        public bool IsMoved_Flag_Friends_Invite;
        public float IsMoved_Flag_Shift_Friends_Invite;
        public float IsMoved_Speed_Friends_Invite;
        public bool IsReleased_Friends_Invite;

        /// <summary>
        /// State of one invite send. Start is true while it runs. Facebook_Delay (1600 ms) gates
        /// the Facebook stage and Refresh_Delay (3600 ms) gates the completion dialog and reload.
        /// The two strings hold comma-separated IDs. ToInvite_List holds the friends the user has
        /// ticked.
        /// </summary>
        public bool Friends_ToInvite_Start;
        public int Friends_ToInvite_Facebook_Delay;
        public int Friends_ToInvite_Refresh_Delay;
        public List<Friend> Friends_ToInvite_List;
        public string Friends_ToInvite_Facebook_List = "";
        public string Friends_ToInvite_Game_List = "";
        
        /// <summary>
        /// The keyword pre-filled into the keyboard dialog for the current tab. The pending flag is
        /// volatile because it is set from a Task.Run thread and read and cleared in Update on the
        /// game loop.
        /// </summary>
        private string Friends_Filter_String = "";
        private volatile bool Friends_Filter_Select_Pending;

        /// <summary>
        /// Last touch point in layout coordinates, after undoing TransformMatrix, together with its
        /// value from the previous frame. ProcessUpdate scrolls by their Y difference, and Update
        /// copies LocationPosition into PreLocationPosition after each frame.
        /// </summary>
        public Vector2 PreLocationPosition;
        public Vector2 LocationPosition;

        /// <summary>
        /// Exit sequence: IsExitGame starts it, and ToFacebookLogin chooses the login screen over
        /// quitting. LoginOut and UnConnection make sure each client call is sent once.
        /// LoginOut_Sucessful gates the disconnect. ExitGame_Step_Delay is a millisecond cap on
        /// waiting.
        /// </summary>
        public bool IsExitGame;
        public bool IsExitGame_ToFacebookLogin;
        public bool IsExitGame_LoginOut;
        public bool IsExitGame_LoginOut_Sucessful;
        public bool IsExitGame_UnConnection;
        public int ExitGame_Step_Delay;

        /// <summary>
        /// A non-empty title makes the next Update show an alert with this title and content, then
        /// clear both. Handlers can therefore request a dialog without opening one themselves.
        /// </summary>
        public string ShowMessage_Title;
        public string ShowMessage_Content;

        /// <summary>
        /// Only the name and the portrait orientation are set here. Everything else, including the
        /// list requests, waits for LoadContent.
        /// </summary>
        public FriendsScreen()
        {
            this.Name = "FriendsScreen";
            this.Orientation = Microsoft.Xna.Framework.DisplayOrientation.Portrait;
        }

        /// <summary>
        /// Order matters in this method. menuEntries must exist before the buttons are added, and
        /// menuEntries_Pop before IntialPop clears it. Every button must exist before the Play tab
        /// handler changes their textures and visibility. The static screen reference is set before
        /// that handler sends the first list request.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();
            AccelerometerEnabled = false;

            Arial_31_Font = LoadSync<SpriteFont>("Arial_31_Font", "Fonts\\Social\\Arial_31");
            MSSansSerif_14_Font = LoadSync<SpriteFont>("MSSansSerif_14_Font", "Fonts\\Social\\MSSansSerif_14");
            MSSansSerif_16_Font = LoadSync<SpriteFont>("MSSansSerif_16_Font", "Fonts\\Social\\MSSansSerif_16");
            MSSansSerif_18_Font = LoadSync<SpriteFont>("MSSansSerif_18_Font", "Fonts\\Social\\MSSansSerif_18");

            Blank = LoadSync<Texture2D>("Blank", "Textures\\Social\\Common\\blank");
            Shadow_Up = LoadSync<Texture2D>("Shadow_Up", "Textures\\Social\\Social\\Common\\shadow_up_bg");

            Friends_Title_bg = LoadSync<Texture2D>("Friends_Title_bg", "Textures\\Social\\Social\\Common\\title_bg");
            Friends_Title_Icon = LoadSync<Texture2D>("Friends_Title_Icon", "Textures\\Social\\Social\\Common\\friend_icon");

            Friends_Filter = LoadSync<Texture2D>("Friends_Filter", "Textures\\Social\\Social\\Friends\\btn_search");
            Friends_Filter_On = LoadSync<Texture2D>("Friends_Filter_On", "Textures\\Social\\Social\\Friends\\btn_search_on");

            Select_Friends_Play = LoadSync<Texture2D>("Select_Friends_Play", "Textures\\Social\\Social\\Friends\\btn_playingthesamegame");
            Select_Friends_Play_On = LoadSync<Texture2D>("Select_Friends_Play_On", "Textures\\Social\\Social\\Friends\\btn_playingthesamegame_on");

            Select_Friends_Invite = LoadSync<Texture2D>("Select_Friends_Invite", "Textures\\Social\\Social\\Friends\\btn_inviteforplay");
            Select_Friends_Invite_On = LoadSync<Texture2D>("Select_Friends_Invite_On", "Textures\\Social\\Social\\Friends\\btn_inviteforplay_on");

            Select_AllFriends_Invite = LoadSync<Texture2D>("Select_AllFriends_Invite", "Textures\\Social\\Social\\Friends\\btn_select_all");
            Select_AllFriends_Invite_On = LoadSync<Texture2D>("Select_AllFriends_Invite_On", "Textures\\Social\\Social\\Friends\\btn_select_all_on");

            HeadPic_Default = LoadSync<Texture2D>("HeadPic_Default", "Textures\\Social\\Social\\Common\\icon_default");
            Online_Icon = LoadSync<Texture2D>("Online_Icon", "Textures\\Social\\Social\\Common\\online_icon");
            Account_Icon = LoadSync<Texture2D>("Account_Icon", "Textures\\Social\\Social\\Common\\chips_icon");

            Select_Tick = LoadSync<Texture2D>("Select_Tick", "Textures\\Social\\Social\\Common\\gou");
            Select_Tick_On = LoadSync<Texture2D>("Select_Tick_On", "Textures\\Social\\Social\\Common\\gou_on");

            RefreshFacebookFriends = LoadSync<Texture2D>("RefreshFacebookFriends", "Textures\\Social\\Social\\Friends\\btn_importfriends");
            RefreshFacebookFriends_On = LoadSync<Texture2D>("RefreshFacebookFriends_On", "Textures\\Social\\Social\\Friends\\btn_importfriends_on");

            InviteFriends = LoadSync<Texture2D>("InviteFriends", "Textures\\Social\\Social\\Friends\\btn_invite");
            InviteFriends_On = LoadSync<Texture2D>("InviteFriends_On", "Textures\\Social\\Social\\Friends\\btn_invite_on");

            // Event handler for when the Cancel entry is selected.
            BackKeyPressed += OnCancel;

            menuEntries = new List<MenuEntry>();

            // The search button is centred on (428,34) because its origin is half its texture
            // size. The select-all button is handled the same way around (240,177).
            Friends_Filter_MenuEntry = new MenuEntry(Friends_Filter);
            Friends_Filter_MenuEntry.Name = "Friends_Filter_MenuEntry";
            Friends_Filter_MenuEntry.Texture_Item = Friends_Filter;
            Friends_Filter_MenuEntry.Texture_AlternateItem = Friends_Filter_On;
            Friends_Filter_MenuEntry.AlternateTime = 60;
            Friends_Filter_MenuEntry.Position = new Vector2(428, 34);
            Friends_Filter_MenuEntry.Origin_Position = new Vector2(Friends_Filter.Width, Friends_Filter.Height) / 2;
            Friends_Filter_MenuEntry.Scale = 1;
            Friends_Filter_MenuEntry.Selected += Friends_Filter_MenuEntry_Selected;
            AddMenuEntry(Friends_Filter_MenuEntry);

            Select_Friends_Play_MenuEntry = new MenuEntry(Select_Friends_Play);
            Select_Friends_Play_MenuEntry.Name = "Select_Friends_Play_MenuEntry";
            Select_Friends_Play_MenuEntry.Texture_Item = Select_Friends_Play;
            Select_Friends_Play_MenuEntry.Texture_AlternateItem = Select_Friends_Play_On;
            Select_Friends_Play_MenuEntry.AlternateTime = 60;
            // The two tab buttons sit side by side at x 0 and x 240 of the 480-wide layout. Their
            // Selected handlers switch Select_Friends_Type.
            Select_Friends_Play_MenuEntry.Position = new Vector2(0, 72);
            Select_Friends_Play_MenuEntry.Selected += Select_Friends_Play_MenuEntry_Selected;
            AddMenuEntry(Select_Friends_Play_MenuEntry);

            Select_Friends_Invite_MenuEntry = new MenuEntry(Select_Friends_Invite);
            Select_Friends_Invite_MenuEntry.Name = "Select_Friends_Invite_MenuEntry";
            Select_Friends_Invite_MenuEntry.Texture_Item = Select_Friends_Invite;
            Select_Friends_Invite_MenuEntry.Texture_AlternateItem = Select_Friends_Invite_On;
            Select_Friends_Invite_MenuEntry.AlternateTime = 60;
            Select_Friends_Invite_MenuEntry.Position = new Vector2(240, 72);
            Select_Friends_Invite_MenuEntry.Selected += Select_Friends_Invite_MenuEntry_Selected;
            AddMenuEntry(Select_Friends_Invite_MenuEntry);

            Select_Friends_Invite_SelectAll_MenuEntry = new MenuEntry(Select_AllFriends_Invite);
            Select_Friends_Invite_SelectAll_MenuEntry.Name = "Select_Friends_Invite_SelectAll_MenuEntry";
            Select_Friends_Invite_SelectAll_MenuEntry.Texture_Item = Select_AllFriends_Invite;
            Select_Friends_Invite_SelectAll_MenuEntry.Texture_AlternateItem = Select_AllFriends_Invite_On;
            Select_Friends_Invite_SelectAll_MenuEntry.AlternateTime = 60;
            Select_Friends_Invite_SelectAll_MenuEntry.Position = new Vector2(240, 177);
            Select_Friends_Invite_SelectAll_MenuEntry.Origin_Position = new Vector2(Select_AllFriends_Invite.Width, Select_AllFriends_Invite.Height) / 2;
            Select_Friends_Invite_SelectAll_MenuEntry.Selected += Select_Friends_Invite_SelectAll_MenuEntry_Selected;
            AddMenuEntry(Select_Friends_Invite_SelectAll_MenuEntry);

            // These two buttons and select-all belong only to the Invite tab. The tab handlers
            // toggle their IsVisible, and HandleInput ignores invisible entries when testing
            // presses. Both buttons sit at y 706, inside the bar Draw paints from y 682 in Invite
            // mode.
            RefreshFacebookFriends_MenuEntry = new MenuEntry(RefreshFacebookFriends);
            RefreshFacebookFriends_MenuEntry.Name = "RefreshFacebookFriends_MenuEntry";
            RefreshFacebookFriends_MenuEntry.Texture_Item = RefreshFacebookFriends;
            RefreshFacebookFriends_MenuEntry.Texture_AlternateItem = RefreshFacebookFriends_On;
            RefreshFacebookFriends_MenuEntry.AlternateTime = 60;
            RefreshFacebookFriends_MenuEntry.Position = new Vector2(10, 706);
            RefreshFacebookFriends_MenuEntry.Selected += RefreshFacebookFriends_MenuEntry_Selected;
            AddMenuEntry(RefreshFacebookFriends_MenuEntry);

            InviteFriend_MenuEntry = new MenuEntry(InviteFriends);
            InviteFriend_MenuEntry.Name = "InviteFriend_MenuEntry";
            InviteFriend_MenuEntry.Texture_Item = InviteFriends;
            InviteFriend_MenuEntry.Texture_AlternateItem = InviteFriends_On;
            InviteFriend_MenuEntry.AlternateTime = 60;
            InviteFriend_MenuEntry.Position = new Vector2(240, 706);
            InviteFriend_MenuEntry.Selected += InviteFriend_MenuEntry_Selected;
            AddMenuEntry(InviteFriend_MenuEntry);

            // The spinner strip and the popup button list are created here, before anything can
            // call LoadingPop or IntialPop.
            bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");
            menuEntries_Pop = new List<MenuEntry>();
            IntialPop();

            RallaVia.GameClients.GameClient.friendsScreen = this;

            Select_Friends_Type = "Play";

            Friends_Play_List = null;
            Friends_Play_Filter_String = "";
            Friends_Play_Filter_List = null;
            Friends_Play_List_GetServer_Flag = false;
            Friends_Play_GetServer_Delay = 0;
            Friends_Play_Slide_List = null;

            // Play grid geometry: the first cell's top-left corner and the cell size. Both the
            // grid build and the scroll-limit calculation read these values.
            Friends_Play_Slide_IntialPosition = new Vector2(18, 167);
            Friends_Play_Slide_IntialWidth = 136;
            Friends_Play_Slide_IntialHeight = 168;

            Friends_Play_Slide_Position_Y_Shift_Enable = false;
            Friends_Play_Slide_Position_Y_Shift = 0;
            Friends_Play_Slide_Position_Y_Shift_Max = 0;

            IsPressed_Friends_Play = false;
            IsMoved_Friends_Play = false;
            IsMoved_Flag_Friends_Play = false;
            IsMoved_Flag_Shift_Friends_Play = 0;
            IsMoved_Speed_Friends_Play = 0;
            IsReleased_Friends_Play = false;

            Friends_Invite_List = null;
            Friends_Invite_Filter_String = "";
            Friends_Invite_Filter_List = null;
            Friends_Invite_List_GetServer_Flag = false;
            Friends_Invite_GetServer_Delay = 0;
            Friends_Invite_Slide_List = null;

            // Invite cells are 40 px shorter than Play cells (128 against 168) and start 41 px
            // lower. This leaves room for the select-all button at y 177.
            Friends_Invite_Slide_IntialPosition = new Vector2(18, 208);
            Friends_Invite_Slide_IntialWidth = 136;
            Friends_Invite_Slide_IntialHeight = 128;

            Friends_Invite_Slide_Position_Y_Shift_Enable = false;
            Friends_Invite_Slide_Position_Y_Shift = 0;
            Friends_Invite_Slide_Position_Y_Shift_Max = 0;

            IsPressed_Friends_Invite = false;
            IsMoved_Friends_Invite = false;
            IsMoved_Flag_Friends_Invite = false;
            IsMoved_Flag_Shift_Friends_Invite = 0;
            IsMoved_Speed_Friends_Invite = 0;
            IsReleased_Friends_Invite = false;

            Friends_ToInvite_Start = false;
            // Default stage delays for the invite sequence. They are written again whenever a send
            // starts or the Invite slides are rebuilt.
            Friends_ToInvite_Facebook_Delay = 1600;
            Friends_ToInvite_Refresh_Delay = 3600;
            Friends_ToInvite_Facebook_List = "";
            Friends_ToInvite_Game_List = "";
            Friends_ToInvite_List = new List<Friend>();

            // Calling the tab handler with null arguments selects Play, sends the Play request
            // because the list is still null, and sets the tab textures and button visibility. It
            // must come after every MenuEntry has been built.
            Select_Friends_Play_MenuEntry_Selected(null, null);

            PreLocationPosition = new Vector2(0, 0);
            LocationPosition = new Vector2(0, 0);

            IsExitGame = false;
            IsExitGame_ToFacebookLogin = false;
            IsExitGame_LoginOut = false;
            IsExitGame_LoginOut_Sucessful = false;
            IsExitGame_UnConnection = false;
            ExitGame_Step_Delay = 0;

            ShowMessage_Title = "";
            ShowMessage_Content = "";

            Config.isSociaScreen = true;

            // HandleInput inverts this matrix to map touches into the 480x800 layout, and the
            // scissored grid passes use it for drawing.
            this.TransformMatrix = Config.MatrixDisplay;

        }

        /// <summary>
        /// The static reference is cleared before the base unload. After that, the game client no
        /// longer points at a screen whose content is being released.
        /// </summary>
        public override void UnloadContent()
        {
            RallaVia.GameClients.GameClient.friendsScreen = null;

            base.UnloadContent();
        }

        /// <summary>
        /// HandleInput calls this on every button press. Its body is empty, so no sound is played
        /// from here.
        /// </summary>
        public void MenuEntry_Sound()
        {
        }

        /// <summary>
        /// The Contains check stops one entry from being added twice, which would otherwise test
        /// and draw it twice per frame.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }

        /// <summary>
        /// The entry's pressed and selected state is reset through IntialMenuEntry before removal.
        /// This way it comes back clean if it is added again.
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
        /// Marks the entry at entryIndex as selected after a press and release inside its bounds.
        /// The index must be valid for menuEntries.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = true;
        }

        /// <summary>
        /// Clears the selected mark on the entry at entryIndex. The index must be valid for
        /// menuEntries.
        /// </summary>
        protected virtual void OnReleaseEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = false;
        }

        /// <summary>
        /// Popup counterpart of AddMenuEntry, acting on menuEntries_Pop with the same duplicate
        /// guard.
        /// </summary>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            if (!menuEntries_Pop.Contains(item))
            {
                menuEntries_Pop.Add(item);
            }
        }

        /// <summary>
        /// Popup counterpart of RemoveMenuEntry: the entry is reset before it leaves
        /// menuEntries_Pop.
        /// </summary>
        public void RemoveMenuEntry_Pop(MenuEntry item)
        {
            if (menuEntries_Pop.Contains(item))
            {
                item.IntialMenuEntry();
                menuEntries_Pop.Remove(item);
            }
        }

        /// <summary>
        /// Marks the popup entry at entryIndex as selected; the index must be valid for
        /// menuEntries_Pop.
        /// </summary>
        protected virtual void OnSelectEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = true;
        }

        /// <summary>
        /// Clears the selected mark on the popup entry at entryIndex; the index must be valid for
        /// menuEntries_Pop.
        /// </summary>
        protected virtual void OnReleaseEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = false;
        }

        /// <summary>
        /// Closes any popup and drops its buttons. It is called on every list response (stale ones
        /// included), on request timeout, when the loading countdown ends and before quitting.
        /// </summary>
        public void IntialPop()
        {
            IsPop = false;
            IsPop_Loading = false;
            IsPop_Loading_Delay = 0;
            menuEntries_Pop.Clear();
        }

        /// <summary>
        /// Callback for a Guide message box. Button index 0 starts the exit sequence toward
        /// Facebook login with a 6000 ms cap. A null result (dialog dismissed) or any other index
        /// leaves the screen unchanged.
        /// </summary>
        public void LoginFacebook(IAsyncResult inIAsyncResult)
        {
            int? result = Guide.EndShowMessageBox(inIAsyncResult);

            if (result == 0)
            {
                IsExitGame = true;
                ExitGame_Step_Delay = 6000;
                IsExitGame_ToFacebookLogin = true;
            }
        }

        /// <summary>
        /// Sends at most one Play request at a time. It shows the loading popup and starts the 6000
        /// ms timeout. If Buddy_PlayList reports the send failed, the flag is cleared at once so a
        /// later call can retry. The popup still stays up until its own countdown ends.
        /// </summary>
        public void Friends_Play_List_GetServer()
        {
            if (Friends_Play_List_GetServer_Flag)
            {
                return;
            }
            LoadingPop();
            Friends_Play_List_GetServer_Flag = true;
            Friends_Play_GetServer_Delay = 0;

            bool tempSend = Config.gameClient.Buddy_PlayList();
            if (!tempSend)
            {
                Friends_Play_List_GetServer_Flag = false;
            }
        }

        /// <summary>
        /// The popup is closed first, even when the reply is then ignored because the flag was
        /// already cleared by a timeout. The filter list is rebuilt as a full copy, so any stored
        /// keyword is not applied to fresh data until the user filters again. A null list gives an
        /// empty grid.
        /// </summary>
        public void OnFriends_Play_List_GetServer(List<Friend> inFriendsList)
        {
            IntialPop();
            if (!Friends_Play_List_GetServer_Flag)
            {
                return;
            }
            Friends_Play_List = inFriendsList;

            Friends_Play_Filter_List = new List<Friend>();
            if (Friends_Play_List != null && Friends_Play_List.Count > 0)
            {
                for (int i = 0; i < Friends_Play_List.Count; i++)
                {
                    Friends_Play_Filter_List.Add(Friends_Play_List[i]);
                }
            }
            Friends_Play_List_GetServer_Flag = false;

            Friends_Play_Slide_List_Intial();
        }

        /// <summary>
        /// Builds one Slide per filtered friend, three to a row. Example: i=0 sits at (18,167); i=1
        /// at x 18+136+18=172; i=2 at x 326; i=3 wraps to x 18, y 167+196=363. It returns without
        /// touching the old slides when no filter list exists yet.
        /// </summary>
        public void Friends_Play_Slide_List_Intial()
        {
            if (Friends_Play_Filter_List == null)
            {
                return;
            }
            Friends_Play_Slide_List = new List<Slide>();
            for (int i = 0; i < Friends_Play_Filter_List.Count; i++)
            {
                Friend _Friend = Friends_Play_Filter_List[i];

                Slide tempSlide = new Slide();
                Friends_Play_Slide_List.Add(tempSlide);
                tempSlide.Index = i;
                tempSlide.Name = "Friend_Play_Layer_" + i.ToString();
                tempSlide.SlideWidth = Friends_Play_Slide_IntialWidth;
                tempSlide.SlideHeight = Friends_Play_Slide_IntialHeight;
                if (i == 0)
                {
                    tempSlide.IntialPosition = Friends_Play_Slide_IntialPosition;
                }
                else
                {
                    // A non-multiple of three continues the row to the right of the previous cell.
                    // A multiple of three starts a new row at the left margin, one row step below
                    // the previous cell.
                    if (i % 3 != 0)
                    {
                        tempSlide.IntialPosition = new Vector2(Friends_Play_Slide_List[i - 1].IntialPosition.X + Friends_Play_Slide_List[i - 1].SlideWidth + 18,
                            Friends_Play_Slide_List[i - 1].IntialPosition.Y);
                    }
                    else
                    {
                        tempSlide.IntialPosition = new Vector2(Friends_Play_Slide_IntialPosition.X,
                            Friends_Play_Slide_List[i - 1].IntialPosition.Y + 196);
                    }
                }
                // The shortened name is stored on the Friend object itself. Every slide and every
                // later rebuild that shows this friend reuses it.
                _Friend.DisplayName_Show = RallaVia.GameClients.GameClient.DisplayNameString(MSSansSerif_18_Font,
                    _Friend.DisplayName, 116);

                // Each slide gets its own 60x60 avatar holder, keyed by the friend's AEUserID and
                // filled from the friend's HeadPic value. Draw shows it whenever its
                // Logic_Texture2D is non-null.
                tempSlide.WebTexture2D_Pic = 
                    new LogicTexture2D(60, 60, HeadPic_Default, this.Context as AEMobile.Android.GameFramework.AEGame);
                tempSlide.WebTexture2D_Pic.ID = _Friend.AEUserID.ToString();
                tempSlide.WebTexture2D_Pic.IsOnline = false;
                tempSlide.WebTexture2D_Pic.OnlineType = "HeadPic";
                tempSlide.WebTexture2D_Pic.LocalType = "HeadPic";
                tempSlide.WebTexture2D_Pic.LogicUrl = "";
                tempSlide.WebTexture2D_Pic.Width = 60;
                tempSlide.WebTexture2D_Pic.Height = 60;
                tempSlide.WebTexture2D_Pic.LogicTexture2D_HeadPic_Refresh(_Friend.HeadPic); 
            }
            // Positions are recomputed by the shared layout routine, then the scroll limit is
            // derived from the new last row. The scroll offset itself is kept, and ProcessUpdate
            // springs it back if it now exceeds the limit.
            Friend_Play_Slide_List_IntialPosition_Refresh();
            Friend_Play_Slide_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// Clears all Play gesture state so each new touch-down starts a fresh tap-or-drag
        /// decision.
        /// </summary>
        public void Friends_Play_Animation_Imtial()
        {
            IsPressed_Friends_Play = false;
            IsMoved_Friends_Play = false;
            IsMoved_Flag_Friends_Play = false;
            IsMoved_Flag_Shift_Friends_Play = 0;
            IsMoved_Speed_Friends_Play = 0;
            IsReleased_Friends_Play = false;
        }

        /// <summary>
        /// Pressed is the slide under the finger since touch-down. It is drawn highlighted and is
        /// opened on release if the finger is still inside. A drag of more than 20 px or a release
        /// clears it. Selected keeps the last slide that was opened.
        /// </summary>
        private Slide Friend_Play_Slide_Pressed;
        public Slide Friend_Play_Slide_Selected;

        public void Friend_Play_Slide_List_Pressed(Slide Friend_Play_Slide_Pressed)
        {
            this.Friend_Play_Slide_Pressed = Friend_Play_Slide_Pressed;
        }

        /// <summary>
        /// Cancels the pending tap so that releasing after a drag opens no profile.
        /// </summary>
        public void Friend_Play_Slide_List_UnPressed()
        {
            if (Friend_Play_Slide_Pressed == null)
            {
                return;
            }
            Friend_Play_Slide_Pressed = null;
        }

        /// <summary>
        /// Opens a ProfileScreen popup for the friend behind the pressed slide. This relies on the
        /// slide index matching the filter list index, which holds because both lists are rebuilt
        /// together. A null friend entry is skipped.
        /// </summary>
        public void Friend_Play_Slide_List_Select()
        {
            if (Friend_Play_Slide_Pressed == null)
            {
                return;
            }
            Friend _Friend = Friends_Play_Filter_List[Friend_Play_Slide_Pressed.Index];
            if (_Friend == null)
            {
                return;
            }
            Friend_Play_Slide_Selected = Friends_Play_Slide_List[Friend_Play_Slide_Pressed.Index];

            ProfileScreen tempScreen = new ProfileScreen();
            tempScreen.IsScreenPopUp = true;
            tempScreen.AEUserID = _Friend.AEUserID;
            this.Popup(tempScreen);
        }

        /// <summary>
        /// Recomputes every slide's position with the same three-per-row rule and 196 px row step
        /// used when the slides are built. It does nothing for a missing or empty list.
        /// </summary>
        public void Friend_Play_Slide_List_IntialPosition_Refresh()
        {
            if (Friends_Play_Slide_List != null && Friends_Play_Slide_List.Count > 0)
            {
                for (int i = 0; i < Friends_Play_Slide_List.Count; i++)
                {
                    if (i == 0)
                    {
                        Friends_Play_Slide_List[i].IntialPosition = Friends_Play_Slide_IntialPosition;
                    }
                    else
                    {
                        if (i % 3 != 0)
                        {
                            Friends_Play_Slide_List[i].IntialPosition = new Vector2(Friends_Play_Slide_List[i - 1].IntialPosition.X + Friends_Play_Slide_List[i - 1].SlideWidth + 18,
                                Friends_Play_Slide_List[i - 1].IntialPosition.Y);
                        }
                        else
                        {
                            Friends_Play_Slide_List[i].IntialPosition = new Vector2(Friends_Play_Slide_IntialPosition.X,
                                Friends_Play_Slide_List[i - 1].IntialPosition.Y + 196);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The limit is the grid height minus the visible height of 800-167-20=613. Example: 10
        /// friends make 4 rows, the last at y 755; 755-167+168=756, and 756-613 gives a limit of
        /// 143. With 7 friends the result is negative, so the limit is 0 and the grid cannot
        /// scroll.
        /// </summary>
        public void Friend_Play_Slide_Position_Y_Shift_Max_Refresh()
        {
            Friends_Play_Slide_Position_Y_Shift_Max = 0;
            if (Friends_Play_Slide_List != null && Friends_Play_Slide_List.Count > 0)
            {
                Friends_Play_Slide_Position_Y_Shift_Max = Friends_Play_Slide_List[Friends_Play_Slide_List.Count - 1].IntialPosition.Y
                    - Friends_Play_Slide_List[0].IntialPosition.Y
                    + Friends_Play_Slide_List[Friends_Play_Slide_List.Count - 1].SlideHeight;
            }
            Friends_Play_Slide_Position_Y_Shift_Max = Friends_Play_Slide_Position_Y_Shift_Max - (800 - Friends_Play_Slide_IntialPosition.Y - 20);
            if(Friends_Play_Slide_Position_Y_Shift_Max <= 0)
            {
                Friends_Play_Slide_Position_Y_Shift_Max = 0;
            }
        }

        /// <summary>
        /// The Invite counterpart of the Play request: one request at a time, a loading popup and a
        /// 6000 ms timeout. The send result is not checked, so a failed send waits for the timeout
        /// before another request can go out.
        /// </summary>
        public void Friends_Invite_List_GetServer()
        {
            if (Friends_Invite_List_GetServer_Flag)
            {
                return;
            }
            LoadingPop();
            Friends_Invite_List_GetServer_Flag = true;
            Friends_Invite_GetServer_Delay = 0;

            Config.gameClient.Buddy_InviteList();
        }

        /// <summary>
        /// As with Play, the popup is closed first. Replies after a timeout are dropped, and the
        /// new data replaces the filter list unfiltered before the slides are rebuilt.
        /// </summary>
        public void OnFriends_Invite_List_GetServer(List<Friend> inFriendsList)
        {
            IntialPop();
            if (!Friends_Invite_List_GetServer_Flag)
            {
                return;
            }
            Friends_Invite_List = inFriendsList;

            Friends_Invite_Filter_List = new List<Friend>();
            if (Friends_Invite_List != null && Friends_Invite_List.Count > 0)
            {
                for (int i = 0; i < Friends_Invite_List.Count; i++)
                {
                    Friends_Invite_Filter_List.Add(Friends_Invite_List[i]);
                }
            }
            Friends_Invite_List_GetServer_Flag = false;

            Friends_Invite_Slide_List_Intial();
        }

        /// <summary>
        /// Rebuilding Invite slides also resets the invite sequence and empties ToInvite_List. Any
        /// filter change or fresh response therefore drops the user's ticks. Friends already marked
        /// IsInvited start selected. Rows are 176 px apart here, so 128-high cells leave a 48 px
        /// gap.
        /// </summary>
        public void Friends_Invite_Slide_List_Intial()
        {
            if (Friends_Invite_Filter_List == null)
            {
                return;
            }
            Friends_Invite_Slide_List = new List<Slide>();

            Friends_ToInvite_Start = false;
            Friends_ToInvite_Facebook_Delay = 1600;
            Friends_ToInvite_Refresh_Delay = 3600;
            Friends_ToInvite_Facebook_List = "";
            Friends_ToInvite_Game_List = "";
            Friends_ToInvite_List = new List<Friend>();

            for (int i = 0; i < Friends_Invite_Filter_List.Count; i++)
            {
                Friend _Friend = Friends_Invite_Filter_List[i];

                Slide tempSlide = new Slide();
                Friends_Invite_Slide_List.Add(tempSlide);
                tempSlide.Index = i;
                tempSlide.Name = "Friend_Invite_Layer_" + i.ToString();
                tempSlide.SlideWidth = Friends_Invite_Slide_IntialWidth;
                tempSlide.SlideHeight = Friends_Invite_Slide_IntialHeight;
                if (i == 0)
                {
                    tempSlide.IntialPosition = Friends_Invite_Slide_IntialPosition;
                }
                else
                {
                    if (i % 3 != 0)
                    {
                        tempSlide.IntialPosition = new Vector2(Friends_Invite_Slide_List[i - 1].IntialPosition.X + Friends_Invite_Slide_List[i - 1].SlideWidth + 18,
                            Friends_Invite_Slide_List[i - 1].IntialPosition.Y);
                    }
                    else
                    {
                        tempSlide.IntialPosition = new Vector2(Friends_Invite_Slide_IntialPosition.X,
                            Friends_Invite_Slide_List[i - 1].IntialPosition.Y + 176);
                    }
                }
                _Friend.DisplayName_Show = RallaVia.GameClients.GameClient.DisplayNameString(MSSansSerif_18_Font,
                    _Friend.DisplayName, 116);

                tempSlide.WebTexture2D_Pic =
                    new LogicTexture2D(60, 60, HeadPic_Default, this.Context as AEMobile.Android.GameFramework.AEGame);
                tempSlide.WebTexture2D_Pic.ID = _Friend.AEUserID.ToString();
                tempSlide.WebTexture2D_Pic.IsOnline = false;
                tempSlide.WebTexture2D_Pic.OnlineType = "HeadPic";
                tempSlide.WebTexture2D_Pic.LocalType = "HeadPic";
                tempSlide.WebTexture2D_Pic.LogicUrl = "";
                tempSlide.WebTexture2D_Pic.Width = 60;
                tempSlide.WebTexture2D_Pic.Height = 60;
                tempSlide.WebTexture2D_Pic.LogicTexture2D_HeadPic_Refresh(_Friend.HeadPic);
                // The slide's selected state starts out equal to the friend's IsInvited flag.
                if (!_Friend.IsInvited)
                {
                    tempSlide.IsSelected = false;
                }
                else
                {
                    tempSlide.IsSelected = true;
                }
            }
            Friend_Invite_Slide_List_IntialPosition_Refresh();
            Friend_Invite_Slide_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// Clears all Invite gesture state at the start of each new touch.
        /// </summary>
        public void Friends_Invite_Animation_Imtial()
        {
            IsPressed_Friends_Invite = false;
            IsMoved_Friends_Invite = false;
            IsMoved_Flag_Friends_Invite = false;
            IsMoved_Flag_Shift_Friends_Invite = 0;
            IsMoved_Speed_Friends_Invite = 0;
            IsReleased_Friends_Invite = false;
        }

        private Slide Friend_Invite_Slide_Pressed;
        public Slide Friend_Invite_Slide_Selected;

        /// <summary>
        /// Stores the slide the finger went down on; Draw highlights it and a release may toggle
        /// it.
        /// </summary>
        public void Friend_Invite_Slide_List_Pressed(Slide Friend_Invite_Slide_Pressed)
        {
            this.Friend_Invite_Slide_Pressed = Friend_Invite_Slide_Pressed;
        }

        /// <summary>
        /// Cancels the pending Invite tap after a drag longer than 20 px.
        /// </summary>
        public void Friend_Invite_Slide_List_UnPressed()
        {
            if (Friend_Invite_Slide_Pressed == null)
            {
                return;
            }
            Friend_Invite_Slide_Pressed = null;
        }

        /// <summary>
        /// Toggles the tick on the pressed slide and keeps ToInvite_List in step with it. A friend
        /// already invited is forced back to selected and is never added, so tapping it does
        /// nothing visible.
        /// </summary>
        public void Friend_Invite_Slide_List_Select()
        {
            if (Friend_Invite_Slide_Pressed == null)
            {
                return;
            }
            Friend _Friend = Friends_Invite_Filter_List[Friend_Invite_Slide_Pressed.Index];

            Friend_Invite_Slide_Selected = Friends_Invite_Slide_List[Friend_Invite_Slide_Pressed.Index];

            if (_Friend.IsInvited)
            {
                Friend_Invite_Slide_Pressed.IsSelected = true;
                return;
            }

            if (!Friend_Invite_Slide_Pressed.IsSelected)
            {
                Friend_Invite_Slide_Pressed.IsSelected = true;

                if (!Friends_ToInvite_List.Contains(_Friend))
                {
                    Friends_ToInvite_List.Add(_Friend);
                }
            }
            else
            {
                Friend_Invite_Slide_Pressed.IsSelected = false;

                if (Friends_ToInvite_List.Contains(_Friend))
                {
                    Friends_ToInvite_List.Remove(_Friend);
                }
            }
        }

        /// <summary>
        /// Same layout rule as the Play grid, but with the Invite origin and a 176 px row step.
        /// </summary>
        public void Friend_Invite_Slide_List_IntialPosition_Refresh()
        {
            if (Friends_Invite_Slide_List != null && Friends_Invite_Slide_List.Count > 0)
            {
                for (int i = 0; i < Friends_Invite_Slide_List.Count; i++)
                {
                    if (i == 0)
                    {
                        Friends_Invite_Slide_List[i].IntialPosition = Friends_Invite_Slide_IntialPosition;
                    }
                    else
                    {
                        if (i % 3 != 0)
                        {
                            Friends_Invite_Slide_List[i].IntialPosition = new Vector2(Friends_Invite_Slide_List[i - 1].IntialPosition.X + Friends_Invite_Slide_List[i - 1].SlideWidth + 18,
                                Friends_Invite_Slide_List[i - 1].IntialPosition.Y);
                        }
                        else
                        {
                            Friends_Invite_Slide_List[i].IntialPosition = new Vector2(Friends_Invite_Slide_IntialPosition.X,
                                Friends_Invite_Slide_List[i - 1].IntialPosition.Y + 176);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The visible height here is a fixed 480. Example: 12 friends make 4 rows, the last at
        /// 208+3*176=736; 736-208+128=656, and 656-480 gives a limit of 176.
        /// </summary>
        public void Friend_Invite_Slide_Position_Y_Shift_Max_Refresh()
        {
            Friends_Invite_Slide_Position_Y_Shift_Max = 0;
            if (Friends_Invite_Slide_List != null && Friends_Invite_Slide_List.Count > 0)
            {
                Friends_Invite_Slide_Position_Y_Shift_Max = Friends_Invite_Slide_List[Friends_Invite_Slide_List.Count - 1].IntialPosition.Y
                    - Friends_Invite_Slide_List[0].IntialPosition.Y
                    + Friends_Invite_Slide_List[Friends_Invite_Slide_List.Count - 1].SlideHeight;
            }
            Friends_Invite_Slide_Position_Y_Shift_Max = Friends_Invite_Slide_Position_Y_Shift_Max - 480;
            if (Friends_Invite_Slide_Position_Y_Shift_Max <= 0)
            {
                Friends_Invite_Slide_Position_Y_Shift_Max = 0;
            }
        }

        /// <summary>
        /// Each touch is mapped back into layout coordinates through the inverse of
        /// TransformMatrix. position and vector2F hold the same value, and point is its integer
        /// form for Rectangle.Contains on button bounds.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool returnResult = false;
            bool isMenuEntry = false;

            returnResult = base.HandleInput(input);

            TouchCollection touches = input.TouchState;

            foreach (TouchLocation touch in touches)
            {
                Vector2 position = Vector2.Transform(touch.Position, Matrix.Invert(this.TransformMatrix));
                Vector2 vector2F = Vector2.Transform(touch.Position, Matrix.Invert(this.TransformMatrix));
                Point point = new Point((int)vector2F.X, (int)vector2F.Y);

                switch (touch.State)
                {
                    // On touch-down, scrolling is armed only when no popup is open, the Play tab
                    // is active and the touch is between y 146 and 800. Arming resets the gesture
                    // and marks the grid as pressed.
                    case TouchLocationState.Pressed:

                        if (!IsPop && Select_Friends_Type == "Play" && position.Y > 146 && position.Y < 800)
                        {
                            Friends_Play_Slide_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            Friends_Play_Slide_Position_Y_Shift_Enable = false;
                        }

                        if (Friends_Play_Slide_Position_Y_Shift_Enable)
                        {
                            Friends_Play_Animation_Imtial();
                            IsPressed_Friends_Play = true;
                        }

                        if (!IsPop)
                        {
                            if (Select_Friends_Type == "Play")
                            {
                                if (position.Y > 146 && position.Y < 800)
                                {
                                    // Only slides whose shifted top lies between 40 and 800 are
                                    // tested. isPointInRectangle receives the slide's centre
                                    // (top-left minus scroll plus half size), a zero and the cell
                                    // size. The first slide containing the touch wins.
                                    if (Friends_Play_Slide_List != null && Friends_Play_Slide_List.Count > 0)
                                    {
                                        for (int i = 0; i < Friends_Play_Slide_List.Count; i++)
                                        {
                                            Slide tempSlide = Friends_Play_Slide_List[i];
                                            if (tempSlide.IntialPosition.Y - Friends_Play_Slide_Position_Y_Shift >= Friends_Invite_Slide_IntialPosition.Y - Friends_Play_Slide_IntialHeight
                                                && tempSlide.IntialPosition.Y - Friends_Play_Slide_Position_Y_Shift <= 800)
                                            {
                                                if (Config.isPointInRectangle(
                                                    tempSlide.IntialPosition - new Vector2(0, Friends_Play_Slide_Position_Y_Shift) + new Vector2(tempSlide.SlideWidth, tempSlide.SlideHeight) / 2,
                                                    0, tempSlide.SlideWidth, tempSlide.SlideHeight, position))
                                                {
                                                    Friend_Play_Slide_Pressed = tempSlide;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The Invite band stops at 682 so that touches on the bottom button bar
                        // never start a scroll or press a slide.
                        if (!IsPop && Select_Friends_Type == "Invite" && position.Y > 146 && position.Y < 682)
                        {
                            Friends_Invite_Slide_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            Friends_Invite_Slide_Position_Y_Shift_Enable = false;
                        }

                        if (Friends_Invite_Slide_Position_Y_Shift_Enable)
                        {
                            Friends_Invite_Animation_Imtial();
                            IsPressed_Friends_Invite = true;
                        }

                        if (!IsPop)
                        {
                            if (Select_Friends_Type == "Invite")
                            {
                                if (position.Y > 146 && position.Y < 682)
                                {
                                    if (Friends_Invite_Slide_List != null && Friends_Invite_Slide_List.Count > 0)
                                    {
                                        for (int i = 0; i < Friends_Invite_Slide_List.Count; i++)
                                        {
                                            Slide tempSlide = Friends_Invite_Slide_List[i];
                                            // The window is 80 to 682 for Invite slides. Culling
                                            // before the rectangle test keeps the loop cheap for
                                            // long lists.
                                            if (tempSlide.IntialPosition.Y - Friends_Invite_Slide_Position_Y_Shift >= Friends_Invite_Slide_IntialPosition.Y - Friends_Invite_Slide_IntialHeight
                                                && tempSlide.IntialPosition.Y - Friends_Invite_Slide_Position_Y_Shift <= 682)
                                            {
                                                if (Config.isPointInRectangle(
                                                    tempSlide.IntialPosition - new Vector2(0, Friends_Invite_Slide_Position_Y_Shift) + new Vector2(tempSlide.SlideWidth, tempSlide.SlideHeight) / 2,
                                                    0, tempSlide.SlideWidth, tempSlide.SlideHeight, position))
                                                {
                                                    Friend_Invite_Slide_Pressed = tempSlide;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // When no popup is open, the first visible main button not typed "Disable"
                        // whose bounds contain the touch is marked pressed. input.Clear gives the
                        // touch to that button alone. While a popup is open, only popup buttons
                        // are tested.
                        if (!IsPop)
                        {
                            if (!isMenuEntry)
                            {
                                for (int i = 0; i < menuEntries.Count; i++)
                                {
                                    MenuEntry item = menuEntries[i];
                                    if (item.IsVisible && item.Type != "Disable")
                                    {
                                        Rectangle hitBounds = item.HitBounds;
                                        if (hitBounds.Contains(point))
                                        {
                                            input.Clear();
                                            isMenuEntry = true;
                                            item.isPressed = true;
                                            MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!isMenuEntry)
                            {
                                for (int i = 0; i < menuEntries_Pop.Count; i++)
                                {
                                    MenuEntry item = menuEntries_Pop[i];
                                    if (item.IsVisible && item.Type != "Disable")
                                    {
                                        Rectangle hitBounds = item.HitBounds;
                                        if (hitBounds.Contains(point))
                                        {
                                            input.Clear();
                                            isMenuEntry = true;
                                            item.isPressed = true;
                                            MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Both positions are set to the touch point. The first Moved frame then
                        // measures from here, and no jump is carried over from an earlier gesture.
                        LocationPosition = vector2F;
                        PreLocationPosition = LocationPosition;
                        break;
                    // Moved events only set flags and the current point. The scroll itself is
                    // applied in ProcessUpdate from the gap between this point and the previous
                    // frame's.
                    case TouchLocationState.Moved:
                        if (!IsPop && Select_Friends_Type == "Play" && position.Y > 146 && position.Y < 800)
                        {
                            Friends_Play_Slide_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            Friends_Play_Slide_Position_Y_Shift_Enable = false;
                        }

                        if (Friends_Play_Slide_Position_Y_Shift_Enable)
                        {
                            IsMoved_Friends_Play = true;
                            IsReleased_Friends_Play = false;
                        }

                        if (!IsPop && Select_Friends_Type == "Invite" && position.Y > 146 && position.Y < 682)
                        {
                            Friends_Invite_Slide_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            Friends_Invite_Slide_Position_Y_Shift_Enable = false;
                        }

                        if (Friends_Invite_Slide_Position_Y_Shift_Enable)
                        {
                            IsMoved_Friends_Invite = true;
                            IsReleased_Friends_Invite = false;
                        }
                        LocationPosition = vector2F;
                        break;
                    // Lifting the finger clears pressed and moved on both grids and sets Released,
                    // which lets the inertia step run. A tap counts only if the pressed slide
                    // survived the drag check and the release is still inside it.
                    case TouchLocationState.Released:
                        IsPressed_Friends_Play = false;
                        IsMoved_Friends_Play = false;
                        IsReleased_Friends_Play = true;

                        if (!isMenuEntry && !IsPop && Select_Friends_Type == "Play")
                        {
                            if (Friend_Play_Slide_Pressed != null)
                            {
                                if (Config.isPointInRectangle(
                                    Friend_Play_Slide_Pressed.IntialPosition - new Vector2(0, Friends_Play_Slide_Position_Y_Shift) + new Vector2(Friend_Play_Slide_Pressed.SlideWidth, Friend_Play_Slide_Pressed.SlideHeight) / 2,
                                    0, Friend_Play_Slide_Pressed.SlideWidth, Friend_Play_Slide_Pressed.SlideHeight, position))
                                {
                                    Friend_Play_Slide_List_Select();
                                    isMenuEntry = true;
                                }
                            }
                            // The pressed slide is cleared on every Play release, hit or miss, so
                            // the highlight never lingers.
                            Friend_Play_Slide_Pressed = null;
                        }

                        IsPressed_Friends_Invite = false;
                        IsMoved_Friends_Invite = false;
                        IsReleased_Friends_Invite = true;

                        // isMenuEntry is set when a Play tap was handled, but the tab check
                        // already keeps the two grids apart. On the Invite tab, the release
                        // toggles the slide's tick.
                        if (!isMenuEntry && !IsPop && Select_Friends_Type == "Invite")
                        {
                            if (Friend_Invite_Slide_Pressed != null)
                            {
                                if (Config.isPointInRectangle(
                                    Friend_Invite_Slide_Pressed.IntialPosition - new Vector2(0, Friends_Invite_Slide_Position_Y_Shift) + new Vector2(Friend_Invite_Slide_Pressed.SlideWidth, Friend_Invite_Slide_Pressed.SlideHeight) / 2,
                                    0, Friend_Invite_Slide_Pressed.SlideWidth, Friend_Invite_Slide_Pressed.SlideHeight, position))
                                {
                                    Friend_Invite_Slide_List_Select();
                                    isMenuEntry = true;
                                }
                            }
                            Friend_Invite_Slide_Pressed = null;
                        }

                        // A main button fires only when it was pressed earlier in this gesture and
                        // the release lands inside it. Every other entry is reset. Sliding off a
                        // button before lifting therefore cancels it.
                        for (int j = 0; j < menuEntries.Count; j++)
                        {
                            MenuEntry entry = menuEntries[j];
                            Rectangle hitBounds = entry.HitBounds;
                            if (hitBounds.Contains(point))
                            {
                                if (!entry.isSelected && entry.isPressed)
                                {
                                    input.Clear();
                                    // input.Clear ensures no more TouchLocation events come from the same touch
                                    OnSelectEntry(j);
                                    break;
                                }
                                entry.IntialMenuEntry();
                            }
                            else
                            {
                                entry.IntialMenuEntry();
                            }
                        }

                        // Popup buttons follow the same press-then-release rule as the main
                        // buttons.
                        for (int k = 0; k < menuEntries_Pop.Count; k++)
                        {
                            MenuEntry entry = menuEntries_Pop[k];
                            if (entry.HitBounds.Contains(point))
                            {
                                if (!entry.isSelected && entry.isPressed)
                                {
                                    input.Clear();
                                    // input.Clear ensures no more TouchLocation events come from the same touch
                                    OnSelectEntry_Pop(k);
                                    break;
                                }
                                entry.IntialMenuEntry();
                            }
                            else
                            {
                                entry.IntialMenuEntry();
                            }
                        }

                        LocationPosition = vector2F;
                        break;
                }
            }

            return returnResult;
        }

        /// <summary>
        /// The back key always goes to HomeScreen and leaves any popup or invite in progress
        /// behind.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            Navigate(new HomeScreen());
        }

        /// <summary>
        /// The keyboard dialog opens pre-filled with the active tab's keyword. When it closes, the
        /// result becomes the new keyword: empty input or an exception clears it. The keyword is
        /// written inside Task.Run together with the volatile pending flag, and Update does the
        /// actual filtering on the next game-loop frame.
        /// </summary>
        public void Friends_Filter_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (Select_Friends_Type == "Play")
            {
                Friends_Filter_String = Friends_Play_Filter_String;
            }
            else if (Select_Friends_Type == "Invite")
            {
                Friends_Filter_String = Friends_Invite_Filter_String;
            }

            PlayerIndex InputText_PlayerIndex = 0;
            string InputText_Title = "Friends";
            string InputText_Description = "Please input Keywords";
            string InputText_Default = Friends_Filter_String;

            // The callback runs when the dialog closes. The tab is read again inside each
            // Task.Run, so the keyword goes to whichever tab is active at that moment.
            Guide.BeginShowKeyboardInput(InputText_PlayerIndex, InputText_Title,
             InputText_Description, InputText_Default, result =>
             {
                 string tempInput = Guide.EndShowKeyboardInput(result);
                 try
                 {
                     if (tempInput != "")
                     {
                         Task.Run(() =>
                         {
                             if (Select_Friends_Type == "Play")
                             {
                                 Friends_Play_Filter_String = tempInput;
                             }
                             else if (Select_Friends_Type == "Invite")
                             {
                                 Friends_Invite_Filter_String = tempInput;
                             }
                             Friends_Filter_Select_Pending = true;
                         });
                     }
                     else
                     {
                         Task.Run(() =>
                         {
                             if (Select_Friends_Type == "Play")
                             {
                                 Friends_Play_Filter_String = "";
                             }
                             else if (Select_Friends_Type == "Invite")
                             {
                                 Friends_Invite_Filter_String = "";
                             }
                             Friends_Filter_Select_Pending = true;
                         });
                     }
                 }
                 catch
                 {
                     Task.Run(() =>
                     {
                         if (Select_Friends_Type == "Play")
                         {
                             Friends_Play_Filter_String = "";
                         }
                         else if (Select_Friends_Type == "Invite")
                         {
                             Friends_Invite_Filter_String = "";
                         }
                         Friends_Filter_Select_Pending = true;
                     });
                 }
             }, null);
        }

        /// <summary>
        /// Rebuilds the active tab's filter list from its full list with a case-sensitive substring
        /// match on DisplayName. For example, "an" keeps "Dan" but not "Anna". An empty keyword
        /// keeps everyone. It works on the filter list created by the list response, then rebuilds
        /// that tab's slides.
        /// </summary>
        public void Friends_Filter_Select()
        {
            if (Select_Friends_Type == "Play")
            {
                Friends_Play_Filter_List.Clear();
                if (Friends_Play_List != null && Friends_Play_List.Count > 0)
                {
                    for (int i = 0; i < Friends_Play_List.Count; i++)
                    {
                        Friend _Friend = Friends_Play_List[i];
                        if (string.IsNullOrEmpty(Friends_Play_Filter_String))
                        {
                            Friends_Play_Filter_List.Add(_Friend);
                        }
                        else
                        {
                            if (_Friend.DisplayName.Contains(Friends_Play_Filter_String))
                            {
                                Friends_Play_Filter_List.Add(_Friend);
                            }
                        }
                    }
                }
                Friends_Play_Slide_List_Intial();
            }
            else if (Select_Friends_Type == "Invite")
            {
                Friends_Invite_Filter_List.Clear();
                if (Friends_Invite_List != null && Friends_Invite_List.Count > 0)
                {
                    for (int i = 0; i < Friends_Invite_List.Count; i++)
                    {
                        Friend _Friend = Friends_Invite_List[i];
                        if (string.IsNullOrEmpty(Friends_Invite_Filter_String))
                        {
                            Friends_Invite_Filter_List.Add(_Friend);
                        }
                        else
                        {
                            if (_Friend.DisplayName.Contains(Friends_Invite_Filter_String))
                            {
                                Friends_Invite_Filter_List.Add(_Friend);
                            }
                        }
                    }
                }
                Friends_Invite_Slide_List_Intial();
            }
        }

        /// <summary>
        /// Switches to Play. The server is asked only when the list has never arrived, so switching
        /// tabs reuses the cached lists. It also swaps the tab art and hides the three Invite-only
        /// buttons.
        /// </summary>
        public void Select_Friends_Play_MenuEntry_Selected(object sender, EventArgs e)
        {
            Select_Friends_Type = "Play";

            if (Friends_Play_List == null)
            {
                Friends_Play_List_GetServer();
            }

            Select_Friends_Play_MenuEntry.Texture_Item = Select_Friends_Play_On;
            Select_Friends_Invite_MenuEntry.Texture_Item = Select_Friends_Invite;

            Select_Friends_Invite_SelectAll_MenuEntry.IsVisible = false;
            RefreshFacebookFriends_MenuEntry.IsVisible = false;
            InviteFriend_MenuEntry.IsVisible = false;
        }

        /// <summary>
        /// Switches to Invite. It requests the list only the first time, swaps the tab art and
        /// shows select-all, import and invite.
        /// </summary>
        public void Select_Friends_Invite_MenuEntry_Selected(object sender, EventArgs e)
        {
            Select_Friends_Type = "Invite";

            if (Friends_Invite_List == null)
            {
                Friends_Invite_List_GetServer();
            }

            Select_Friends_Play_MenuEntry.Texture_Item = Select_Friends_Play;
            Select_Friends_Invite_MenuEntry.Texture_Item = Select_Friends_Invite_On;

            Select_Friends_Invite_SelectAll_MenuEntry.IsVisible = true;
            RefreshFacebookFriends_MenuEntry.IsVisible = true;
            InviteFriend_MenuEntry.IsVisible = true;
        }

        /// <summary>
        /// Ticks every Invite slide and adds each friend not yet invited to ToInvite_List without
        /// duplicates. It never unticks, and it covers only the friends that pass the current
        /// filter. An empty or missing list does nothing.
        /// </summary>
        public void Select_Friends_Invite_SelectAll_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (Friends_Invite_Slide_List == null)
            {
                return;
            }
            if (Friends_Invite_Slide_List.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < Friends_Invite_Slide_List.Count; i++)
            {
                Friend _Friend = Friends_Invite_Filter_List[i];
                Friend_Invite_Slide_Selected = Friends_Invite_Slide_List[i];

                if (_Friend.IsInvited)
                {
                    Friend_Invite_Slide_Selected.IsSelected = true;
                }
                else
                {
                    Friend_Invite_Slide_Selected.IsSelected = true;

                    if (!Friends_ToInvite_List.Contains(_Friend))
                    {
                        Friends_ToInvite_List.Add(_Friend);
                    }
                }
            }
        }

        /// <summary>
        /// Without a Facebook login, this shows a native dialog whose OK button starts the
        /// exit-to-login sequence. When logged in, it asks the game client to import Facebook
        /// friends.
        /// </summary>
        public void RefreshFacebookFriends_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (!Config.IsFaceBookLogined)
            {
                if (!Guide.IsVisible && !Guide.IsVisible)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                    alert.SetTitle("Alert");
                    alert.SetMessage("Please Login Facebook");
                    alert.SetPositiveButton("OK", RemoveFriend_OK);
                    alert.SetNegativeButton("Cancel", RemoveFriend_Cancel);
                    alert.Show();
                }
            }
            else
            {
                Config.gameClient.Buddy_InFacebookFriends();
            }
        }

        /// <summary>
        /// OK on the login prompt starts the same exit sequence as LoginFacebook: log out, wait at
        /// most 6000 ms, then open LoginScreen.
        /// </summary>
        public void RemoveFriend_OK(object sender, DialogClickEventArgs e)
        {
            IsExitGame = true;
            ExitGame_Step_Delay = 6000;
            IsExitGame_ToFacebookLogin = true; 
        }

        /// <summary>
        /// Cancel on the login prompt only closes the dialog.
        /// </summary>
        public void RemoveFriend_Cancel(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// Ignored while a send is running. With nothing ticked, it queues an alert whose text
        /// depends on whether any friends are shown. Otherwise it splits the ticked friends: those
        /// with a FaceBookID go to the Facebook list and the rest go by AEUserID to the game list.
        /// Example: A (FaceBookID "x"), B (7), C (9) gives "x" and "7,9".
        /// </summary>
        public void InviteFriend_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (Friends_ToInvite_Start)
            {
                return;
            }

            if (Friends_ToInvite_List == null || Friends_ToInvite_List.Count <= 0)
            {
                ShowMessage_Title = "Alert";
                if (Friends_Invite_Filter_List == null || Friends_Invite_Filter_List.Count <= 0)
                {
                    ShowMessage_Content = "You have no friend to invite.";
                }
                else
                {
                    ShowMessage_Content = "Please select one friend at least.";
                }
                return;
            }

            Friends_ToInvite_Start = true;
            Friends_ToInvite_Facebook_Delay = 1600;
            Friends_ToInvite_Refresh_Delay = 3600;
            Friends_ToInvite_Facebook_List = "";
            Friends_ToInvite_Game_List = "";
            for (int i = 0; i < Friends_ToInvite_List.Count; i++)
            {
                if (!string.IsNullOrEmpty(Friends_ToInvite_List[i].FaceBookID))
                {
                    if (string.IsNullOrEmpty(Friends_ToInvite_Facebook_List))
                    {
                        Friends_ToInvite_Facebook_List = Friends_ToInvite_List[i].FaceBookID;
                    }
                    else
                    {
                        Friends_ToInvite_Facebook_List = Friends_ToInvite_Facebook_List + "," + Friends_ToInvite_List[i].FaceBookID;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(Friends_ToInvite_Game_List))
                    {
                        Friends_ToInvite_Game_List = Friends_ToInvite_List[i].AEUserID.ToString();
                    }
                    else
                    {
                        Friends_ToInvite_Game_List = Friends_ToInvite_Game_List + "," + Friends_ToInvite_List[i].AEUserID.ToString();
                    }
                }
            }

            string Message = "Hi Come on, join this game with me.^-^";
            // The game-list message is sent immediately and the list is emptied. The Facebook
            // stage in ProcessUpdate waits for an empty game list, so it can run once its 1600 ms
            // have passed.
            if (!string.IsNullOrEmpty(Friends_ToInvite_Game_List))
            {
                Config.gameClient.Message_Send_JoinGame(Friends_ToInvite_Game_List, Message);
                Friends_ToInvite_Game_List = "";
            }
        }

        /// <summary>
        /// Opens the spinner popup with a 6000 ms self-close. This matches the request timeout, so
        /// the popup and the pending flag expire together.
        /// </summary>
        public void LoadingPop()
        {
            IntialPop();

            IsPop = true;
            IsPop_Loading = true;
            IsPop_Loading_Delay = 6000;
        }

        /// <summary>
        /// The pending filter is applied before ProcessUpdate, so new slides and their limit are in
        /// place before scrolling runs. PreLocationPosition is copied after scrolling, so the next
        /// frame measures only new movement.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            if (Friends_Filter_Select_Pending)
            {
                // The flag is cleared before filtering. A keyword that lands during the filter
                // then triggers another pass next frame instead of being lost.
                Friends_Filter_Select_Pending = false;
                Friends_Filter_Select();
            }

            ProcessUpdate(elapsedTime);

            #region Update menuEntries
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Update(elapsedTime, totalTime);
            }
            for (int i = 0; i < menuEntries_Pop.Count; i++)
            {
                menuEntries_Pop[i].Update(elapsedTime, totalTime);
            }
            #endregion

            PreLocationPosition = LocationPosition;

            // The alert is shown only while no Guide dialog is visible. Otherwise the title stays
            // set and the alert is tried again on the next frame.
            if (!string.IsNullOrEmpty(ShowMessage_Title))
            {
                if (!Guide.IsVisible)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                    alert.SetTitle(ShowMessage_Title);
                    alert.SetMessage(ShowMessage_Content);
                    alert.SetPositiveButton("OK", OkClicked);
                    alert.Show();

                    ShowMessage_Title = "";
                    ShowMessage_Content = "";
                }
            }
        }

        private void OkClicked(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// Runs once per frame from Update. It handles timeouts for both requests, scrolling for
        /// the active tab only, the invite stages and the exit sequence, in that order.
        /// </summary>
        public void ProcessUpdate(TimeSpan elapsedTime)
        {
            // The frame's elapsedTime.Milliseconds is added each frame. At roughly 16 ms per
            // frame, the 6000 ms timeout takes about 375 frames, after which the flag and popup
            // are dropped.
            if (Friends_Play_List_GetServer_Flag)
            {
                if (Friends_Play_GetServer_Delay < 6000)
                {
                    Friends_Play_GetServer_Delay += elapsedTime.Milliseconds;
                }
                else
                {
                    Friends_Play_List_GetServer_Flag = false;
                    IntialPop();
                }
            }
            if (Select_Friends_Type == "Play")
            {
                // The scroll band is judged from the last touch point. Here it starts at the grid
                // origin (167), while HandleInput arms scrolling from 146.
                if (LocationPosition.Y > Friends_Play_Slide_IntialPosition.Y && LocationPosition.Y < 800)
                {
                    Friends_Play_Slide_Position_Y_Shift_Enable = true;
                }
                else
                {
                    Friends_Play_Slide_Position_Y_Shift_Enable = false;
                }

                if (Friends_Play_Slide_Position_Y_Shift_Enable && IsMoved_Friends_Play)
                {
                    // The offset moves against the finger. A finger moving up 30 px gives a delta
                    // of -30 and adds 30 to the shift, so the grid scrolls up. Once the total drag
                    // passes 20 px, the pending tap is cancelled.
                    if (LocationPosition.Y != PreLocationPosition.Y)
                    {
                        IsMoved_Flag_Shift_Friends_Play += -(LocationPosition.Y - PreLocationPosition.Y);
                        if (Math.Abs(IsMoved_Flag_Shift_Friends_Play) > 20 && !IsMoved_Flag_Friends_Play)
                        {
                            IsMoved_Flag_Friends_Play = true;
                            Friend_Play_Slide_List_UnPressed();
                        }

                        Friends_Play_Slide_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);

                        // Speed is the frame's movement over 1.2 times the frame time. Example: 30
                        // px in 16 ms gives 30/0.0192, about 1562 px/s. It is clamped to plus or
                        // minus 1600, and anything under 200 is zeroed so a slow drag ends without
                        // gliding.
                        IsMoved_Speed_Friends_Play = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y) / (elapsedTime.Milliseconds * 0.001 * 1.2)));
                        if (IsMoved_Speed_Friends_Play > 1600)
                        {
                            IsMoved_Speed_Friends_Play = 1600;
                        }
                        if (IsMoved_Speed_Friends_Play < -1600)
                        {
                            IsMoved_Speed_Friends_Play = -1600;
                        }
                        if (Math.Abs(IsMoved_Speed_Friends_Play) < 200)
                        {
                            IsMoved_Speed_Friends_Play = 0;
                        }
                    }

                    // While dragging, the grid may be pulled at most 100 px past either end.
                    if (Friends_Play_Slide_Position_Y_Shift < -100)
                    {
                        Friends_Play_Slide_Position_Y_Shift = -100;
                    }
                    if (Friends_Play_Slide_Position_Y_Shift > Friends_Play_Slide_Position_Y_Shift_Max + 100)
                    {
                        Friends_Play_Slide_Position_Y_Shift = Friends_Play_Slide_Position_Y_Shift_Max + 100;
                    }
                }
                // After release, or with the last touch outside the band, speed falls toward zero
                // at 200 px/s per second. For example, 1600 px/s stops after 8 s. Past the top,
                // outward speed is cut and the offset returns at 200 px/s until it reaches 0; past
                // the bottom, it returns until it reaches Max.
                if (IsReleased_Friends_Play || !Friends_Play_Slide_Position_Y_Shift_Enable)
                {
                    if (IsMoved_Speed_Friends_Play > 0)
                    {
                        IsMoved_Speed_Friends_Play -= elapsedTime.Milliseconds * 0.001f * 200f;
                        if (IsMoved_Speed_Friends_Play < 0)
                        {
                            IsMoved_Speed_Friends_Play = 0;
                        }
                    }
                    if (IsMoved_Speed_Friends_Play < 0)
                    {
                        IsMoved_Speed_Friends_Play += elapsedTime.Milliseconds * 0.001f * 200f;
                        if (IsMoved_Speed_Friends_Play > 0)
                        {
                            IsMoved_Speed_Friends_Play = 0;
                        }
                    }
                    Friends_Play_Slide_Position_Y_Shift += IsMoved_Speed_Friends_Play * elapsedTime.Milliseconds * 0.001f;
                    if (Friends_Play_Slide_Position_Y_Shift < 0)
                    {
                        if (IsMoved_Speed_Friends_Play < 0)
                        {
                            IsMoved_Speed_Friends_Play = 0;
                        }
                        Friends_Play_Slide_Position_Y_Shift += elapsedTime.Milliseconds * 0.001f * 200f;
                        if (Friends_Play_Slide_Position_Y_Shift > 0)
                        {
                            Friends_Play_Slide_Position_Y_Shift = 0;
                        }
                    }
                    if (Friends_Play_Slide_Position_Y_Shift > Friends_Play_Slide_Position_Y_Shift_Max)
                    {
                        if (IsMoved_Speed_Friends_Play > 0)
                        {
                            IsMoved_Speed_Friends_Play = 0;
                        }
                        Friends_Play_Slide_Position_Y_Shift -= elapsedTime.Milliseconds * 0.001f * 200f;
                        if(Friends_Play_Slide_Position_Y_Shift < Friends_Play_Slide_Position_Y_Shift_Max)
                        {
                            Friends_Play_Slide_Position_Y_Shift = Friends_Play_Slide_Position_Y_Shift_Max;
                        }
                    }
                }
            }

            // The Invite request timeout works the same way: 6000 ms of accumulated frame
            // milliseconds, then the flag is cleared and the popup closed.
            if (Friends_Invite_List_GetServer_Flag)
            {
                if (Friends_Invite_GetServer_Delay < 6000)
                {
                    Friends_Invite_GetServer_Delay += elapsedTime.Milliseconds;
                }
                else
                {
                    Friends_Invite_List_GetServer_Flag = false;
                    IntialPop();
                }
            }
            if (Select_Friends_Type == "Invite")
            {
                // The Invite band for scrolling runs from the grid origin (208) to 800, measured
                // on the last touch point.
                if (LocationPosition.Y > Friends_Invite_Slide_IntialPosition.Y && LocationPosition.Y < 800)
                {
                    Friends_Invite_Slide_Position_Y_Shift_Enable = true;
                }
                else
                {
                    Friends_Invite_Slide_Position_Y_Shift_Enable = false;
                }

                // Same drag rule as Play: 20 px cancels the tap, the offset follows the finger
                // inversely and speed is clamped to between 200 and 1600 px/s.
                if (Friends_Invite_Slide_Position_Y_Shift_Enable && IsMoved_Friends_Invite)
                {
                    if (LocationPosition.Y != PreLocationPosition.Y)
                    {
                        IsMoved_Flag_Shift_Friends_Invite += -(LocationPosition.Y - PreLocationPosition.Y);
                        if (Math.Abs(IsMoved_Flag_Shift_Friends_Invite) > 20 && !IsMoved_Flag_Friends_Invite)
                        {
                            IsMoved_Flag_Friends_Invite = true;
                            Friend_Invite_Slide_List_UnPressed();
                        }

                        Friends_Invite_Slide_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);

                        IsMoved_Speed_Friends_Invite = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y) / (elapsedTime.Milliseconds * 0.001 * 1.2)));
                        if (IsMoved_Speed_Friends_Invite > 1600)
                        {
                            IsMoved_Speed_Friends_Invite = 1600;
                        }
                        if (IsMoved_Speed_Friends_Invite < -1600)
                        {
                            IsMoved_Speed_Friends_Invite = -1600;
                        }
                        if (Math.Abs(IsMoved_Speed_Friends_Invite) < 200)
                        {
                            IsMoved_Speed_Friends_Invite = 0;
                        }
                    }

                    if (Friends_Invite_Slide_Position_Y_Shift < -100)
                    {
                        Friends_Invite_Slide_Position_Y_Shift = -100;
                    }
                    if (Friends_Invite_Slide_Position_Y_Shift > Friends_Invite_Slide_Position_Y_Shift_Max + 100)
                    {
                        Friends_Invite_Slide_Position_Y_Shift = Friends_Invite_Slide_Position_Y_Shift_Max + 100;
                    }
                }
                // Inertia and spring-back for the Invite grid use the same 200 px/s-per-second
                // deceleration and the same return speed as Play.
                if (IsReleased_Friends_Invite || !Friends_Invite_Slide_Position_Y_Shift_Enable)
                {
                    if (IsMoved_Speed_Friends_Invite > 0)
                    {
                        IsMoved_Speed_Friends_Invite -= elapsedTime.Milliseconds * 0.001f * 200f;
                        if (IsMoved_Speed_Friends_Invite < 0)
                        {
                            IsMoved_Speed_Friends_Invite = 0;
                        }
                    }
                    if (IsMoved_Speed_Friends_Invite < 0)
                    {
                        IsMoved_Speed_Friends_Invite += elapsedTime.Milliseconds * 0.001f * 200f;
                        if (IsMoved_Speed_Friends_Invite > 0)
                        {
                            IsMoved_Speed_Friends_Invite = 0;
                        }
                    }
                    Friends_Invite_Slide_Position_Y_Shift += IsMoved_Speed_Friends_Invite * elapsedTime.Milliseconds * 0.001f;
                    if (Friends_Invite_Slide_Position_Y_Shift < 0)
                    {
                        if (IsMoved_Speed_Friends_Invite < 0)
                        {
                            IsMoved_Speed_Friends_Invite = 0;
                        }
                        Friends_Invite_Slide_Position_Y_Shift += elapsedTime.Milliseconds * 0.001f * 200f;
                        if (Friends_Invite_Slide_Position_Y_Shift > 0)
                        {
                            Friends_Invite_Slide_Position_Y_Shift = 0;
                        }
                    }
                    if (Friends_Invite_Slide_Position_Y_Shift > Friends_Invite_Slide_Position_Y_Shift_Max)
                    {
                        if (IsMoved_Speed_Friends_Invite > 0)
                        {
                            IsMoved_Speed_Friends_Invite = 0;
                        }
                        Friends_Invite_Slide_Position_Y_Shift -= elapsedTime.Milliseconds * 0.001f * 200f;
                        if (Friends_Invite_Slide_Position_Y_Shift < Friends_Invite_Slide_Position_Y_Shift_Max)
                        {
                            Friends_Invite_Slide_Position_Y_Shift = Friends_Invite_Slide_Position_Y_Shift_Max;
                        }
                    }
                }
            }

            // Both stages count down only while a send is running. After 1600 ms the Facebook
            // invite for the joined IDs is sent once and the list cleared. After 3600 ms an
            // "Invite Complete" alert appears, the run ends and the Invite list is requested
            // again.
            if (Friends_ToInvite_Start)
            {
                if (Friends_ToInvite_Facebook_Delay > 0)
                {
                    Friends_ToInvite_Facebook_Delay -= elapsedTime.Milliseconds;
                }

                if (Friends_ToInvite_Facebook_Delay <= 0)
                {
                    if (string.IsNullOrEmpty(Friends_ToInvite_Game_List))
                    {
                        if (!string.IsNullOrEmpty(Friends_ToInvite_Facebook_List))
                        {
                            AEMobile.Android.GameFramework.XNA.GameService.InviteFacebookPlayGame(90.ToString(),
                                "YOUR_FACEBOOK_APP_ID", Friends_ToInvite_Facebook_List);
                            Friends_ToInvite_Facebook_List = "";
                        }
                    }
                }

                if (Friends_ToInvite_Refresh_Delay > 0)
                {
                    Friends_ToInvite_Refresh_Delay -= elapsedTime.Milliseconds;
                }

                if (Friends_ToInvite_Refresh_Delay <= 0)
                {
                    if (!Guide.IsVisible)
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                        alert.SetTitle("Alert");
                        alert.SetMessage("Invite Complete");
                        alert.SetPositiveButton("OK", OkClicked);
                        alert.Show();
                    }
                    Friends_ToInvite_Start = false;
                    // The pending flag is cleared by force so that the reload cannot be blocked by
                    // an older request. The reload rebuilds the slides, which also clears all
                    // ticks.
                    Friends_Invite_List_GetServer_Flag = false;
                    Friends_Invite_List_GetServer();
                }
            }
            // Logout is sent once on the first frame and the disconnect once after
            // LoginOut_Sucessful is set. The sequence ends when the client is no longer connected
            // and logged in, or when the countdown has gone below zero. It then either opens
            // LoginScreen with the Facebook-login flag set or closes the popup and exits the
            // application.
            if (IsExitGame)
            {
                if (ExitGame_Step_Delay > 0)
                {
                    ExitGame_Step_Delay -= elapsedTime.Milliseconds;
                }
                if (!IsExitGame_LoginOut)
                {
                    IsExitGame_LoginOut = true;
                    Config.gameClient.LogoutOut();
                }
                if (IsExitGame_LoginOut_Sucessful && !IsExitGame_UnConnection)
                {
                    IsExitGame_UnConnection = true;
                    Config.gameClient.Unconnection();
                }
                if (!RallaVia.GameClients.GameClient.IsConnectedLogined || ExitGame_Step_Delay < 0)
                {
                    if (IsExitGame_ToFacebookLogin)
                    {
                        Config.IsFaceBookLogin_OtherScreen = true;
                        Navigate(new LoginScreen());
                    }
                    else
                    {
                        IntialPop();
                        (Context as RallaVia.MelralixSlotsOnline).Exit();
                    }
                }
            }
        }

        /// <summary>
        /// The popup countdown runs here, so it advances only on drawn frames. Draw works in
        /// layers: background and title with Config.MatrixDisplay, the active grid in a scissored
        /// pass with TransformMatrix, then the bottom bar and buttons, then the popup on top.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (IsPop_Loading_Delay > 0)
            {
                IsPop_Loading_Delay -= elapsedTime.Milliseconds;
            }
            if (IsPop_Loading_Delay <= 0)
            {
                if (IsPop && IsPop_Loading)
                {
                    IntialPop();
                }
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            spriteBatch.Draw(Blank, new Vector2(480, 800) / 2, new Rectangle(0, 0, 480, 800), Color_ContentBgNormal, 0, new Vector2(480, 800) / 2,
             Config.Scale, SpriteEffects.None, 0);
            // The shadow under the tab bar at y 136 (64+72) is drawn only while either grid still
            // has speed, which marks that it is gliding.
            if (Math.Abs(IsMoved_Speed_Friends_Play) > 0 || Math.Abs(IsMoved_Speed_Friends_Invite) > 0)
            {
                spriteBatch.Draw(Shadow_Up, new Vector2(0, 64 + 72), new Rectangle(0, 0, Shadow_Up.Width, Shadow_Up.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            }
            spriteBatch.Draw(Friends_Title_bg, new Vector2(0, 0), new Rectangle(0, 0, Friends_Title_bg.Width, Friends_Title_bg.Height),
            Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            spriteBatch.Draw(Friends_Title_Icon, new Vector2(20, 18), new Rectangle(0, 0, Friends_Title_Icon.Width, Friends_Title_Icon.Height),
            Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

            spriteBatch.DrawString(Arial_31_Font, "Friends", new Vector2(82, 16), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
            spriteBatch.End();

            if (Select_Friends_Type == "Play")
            {
                // The scissor rectangle is in device pixels, so the layout band from y 144 with
                // height 656 is scaled by AEGame.min and the width by Config.widthMin. It stops
                // scrolled slides from drawing over the title and tabs.
                spriteBatch.GraphicsDevice.ScissorRectangle = new Microsoft.Xna.Framework.Rectangle(0, (int)(144f * AEMobile.Android.GameFramework.AEGame.min), (int)(480f * Config.widthMin), (int)(656f * AEMobile.Android.GameFramework.AEGame.min));
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, TransformMatrix);

                if (Friends_Play_Slide_List != null && Friends_Play_Slide_List.Count > 0)
                {
                    for (int i = 0; i < Friends_Play_Slide_List.Count; i++)
                    {
                        // Slide i and Friends_Play_Filter_List[i] are read as a pair, so the two
                        // lists must always be rebuilt together.
                        Friend _Friend = Friends_Play_Filter_List[i];
                        Slide _Slide = Friends_Play_Slide_List[i];

                        bool tempIsSelected = false;
                        if (Friend_Play_Slide_Pressed != null)
                        {
                            if (_Slide == Friend_Play_Slide_Pressed)
                            {
                                tempIsSelected = true;
                            }
                        }

                        Vector2 tempIntialPosition = _Slide.IntialPosition - new Vector2(0, Friends_Play_Slide_Position_Y_Shift);
                        // Slides whose shifted top is above 144 minus the cell height, or below
                        // 800, are skipped. They would be fully clipped anyway.
                        if (tempIntialPosition.Y >= 144 - Friends_Play_Slide_IntialHeight && tempIntialPosition.Y <= 800)
                        {
                            // The held-down slide uses the pressed colours. Its name and level are
                            // centred at x 68 of the cell through a MeasureString-based origin,
                            // and the account text is left-aligned beside its icon.
                            if (tempIsSelected)
                            {
                                spriteBatch.Draw(Blank, tempIntialPosition,
                                new Rectangle(0, 0, _Slide.SlideWidth, _Slide.SlideHeight), Color_ContentBgPressed, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

                                spriteBatch.DrawString(MSSansSerif_18_Font, _Friend.DisplayName_Show, tempIntialPosition + new Vector2(68, 93), Color_ContentDisplayNamePressed, 0,
                                        MSSansSerif_18_Font.MeasureString(_Friend.DisplayName_Show) / 2, 1, SpriteEffects.None,
                                        1);

                                string tempLevel = "Lv." + _Friend.Level_ThisGame.ToString();
                                spriteBatch.DrawString(MSSansSerif_14_Font, tempLevel, tempIntialPosition + new Vector2(68, 120), Color_ContentLevelPressed, 0,
                                        MSSansSerif_14_Font.MeasureString(tempLevel) / 2, 1, SpriteEffects.None,
                                        1);

                                spriteBatch.Draw(Account_Icon, tempIntialPosition + new Vector2(14, 133), new Rectangle(0, 0, Account_Icon.Width, Account_Icon.Height),
                    Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

                                string Account = "$" + _Friend.AccountString;
                                spriteBatch.DrawString(MSSansSerif_16_Font, Account, tempIntialPosition + new Vector2(42, 132), Color_ContentAccountPressed, 0,
                                        new Vector2(0, 0), 1, SpriteEffects.None,
                                        1);
                            }
                            else
                            {
                                spriteBatch.Draw(Blank, tempIntialPosition,
                                new Rectangle(0, 0, _Slide.SlideWidth, _Slide.SlideHeight), Color_ContentBgNormal, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

                                spriteBatch.DrawString(MSSansSerif_18_Font, _Friend.DisplayName_Show, tempIntialPosition + new Vector2(68, 93), Color_ContentDisplayNameNormal, 0,
                                        MSSansSerif_18_Font.MeasureString(_Friend.DisplayName_Show) / 2, 1, SpriteEffects.None,
                                        1);

                                string tempLevel = "Lv." + _Friend.Level_ThisGame.ToString();
                                spriteBatch.DrawString(MSSansSerif_14_Font, tempLevel, tempIntialPosition + new Vector2(68, 120), Color_ContentLevelNormal, 0,
                                        MSSansSerif_14_Font.MeasureString(tempLevel) / 2, 1, SpriteEffects.None,
                                        1);

                                spriteBatch.Draw(Account_Icon, tempIntialPosition + new Vector2(14, 133), new Rectangle(0, 0, Account_Icon.Width, Account_Icon.Height),
                    Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

                                string Account = "$" + _Friend.AccountString;
                                spriteBatch.DrawString(MSSansSerif_16_Font, Account, tempIntialPosition + new Vector2(42, 132), Color_ContentAccountNormal, 0,
                                        new Vector2(0, 0), 1, SpriteEffects.None,
                                        1);
                            }
                            #region
                            // The four one-pixel strips along the top, bottom, left and right
                            // edges form the cell border.
                            spriteBatch.Draw(Blank, tempIntialPosition,
                                                            new Rectangle(0, 0, _Slide.SlideWidth, 1), Color.FromNonPremultiplied(69, 128, 250, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            spriteBatch.Draw(Blank, tempIntialPosition + new Vector2(0, _Slide.SlideHeight - 1),
                                new Rectangle(0, 0, _Slide.SlideWidth, 1), Color.FromNonPremultiplied(69, 128, 250, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            spriteBatch.Draw(Blank, tempIntialPosition + new Vector2(0, 0),
                                new Rectangle(0, 0, 1, _Slide.SlideHeight), Color.FromNonPremultiplied(69, 128, 250, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            spriteBatch.Draw(Blank, tempIntialPosition + new Vector2(_Slide.SlideWidth - 1, 0),
                                new Rectangle(0, 0, 1, _Slide.SlideHeight), Color.FromNonPremultiplied(69, 128, 250, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            #endregion

                            #region Pictures
                            // The avatar is drawn into a fixed 60x60 box at (36,10) inside the
                            // cell, scaled from whatever size its texture has.
                            if (_Slide.WebTexture2D_Pic != null)
                            {
                                if (_Slide.WebTexture2D_Pic.Logic_Texture2D != null)
                                {
                                    spriteBatch.Draw(_Slide.WebTexture2D_Pic.Logic_Texture2D, new Microsoft.Xna.Framework.Rectangle(Convert.ToInt32(tempIntialPosition.X + 36),
                                                                   Convert.ToInt32(tempIntialPosition.Y + 10), 60, 60), new Rectangle(0, 0,
                                                                   _Slide.WebTexture2D_Pic.Logic_Texture2D.Width, _Slide.WebTexture2D_Pic.Logic_Texture2D.Height),
                                                 Color.White, 0,
                                                new Vector2(0, 0), SpriteEffects.None, 0);
                                }
                            }
                            #endregion

                            bool IsOnline = false;
                            // A friend counts as online when the current lobby holds a user named
                            // by that friend's AEUserID. This is checked again every frame.
                            if (RallaVia.GameClients.GameClient.Room_CurrentLobby.GetUserByName(_Friend.AEUserID.ToString()) != null)
                            {
                                IsOnline = true;
                            }
                            else
                            {
                                IsOnline = false;
                            }

                            #region
                            if (IsOnline)
                            {
                                spriteBatch.Draw(Online_Icon, tempIntialPosition + new Vector2(81, 52), new Rectangle(0, 0, Online_Icon.Width, Online_Icon.Height),
                    Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            }
                            #endregion
                        }
                    }
                }
                else
                {
                    // The empty message appears only when no request is pending, so it does not
                    // flash during loading.
                    if (!Friends_Play_List_GetServer_Flag)
                    {
                        spriteBatch.DrawString(MSSansSerif_18_Font, "There is no friend to show.", new Vector2(240, 388), Color.FromNonPremultiplied(26, 83, 152, 255), 0,
                                                                MSSansSerif_18_Font.MeasureString("There is no friend to show.") / 2, 1, SpriteEffects.None,
                                                                1);
                    }
                }

                spriteBatch.End();
            }

            if (Select_Friends_Type == "Invite")
            {
                // The Invite scissor covers layout y 202 to 684 and ends just above the bottom
                // bar.
                spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(0, (int)(202f * AEMobile.Android.GameFramework.AEGame.min), (int)(480f * Config.widthMin), (int)(482f * AEMobile.Android.GameFramework.AEGame.min));
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, TransformMatrix);

                if (Friends_Invite_Slide_List != null && Friends_Invite_Slide_List.Count > 0)
                {
                    for (int i = 0; i < Friends_Invite_Slide_List.Count; i++)
                    {
                        Friend _Friend = Friends_Invite_Filter_List[i];
                        Slide _Slide = Friends_Invite_Slide_List[i];

                        bool tempIsSelected = false;
                        if (Friend_Invite_Slide_Pressed != null)
                        {
                            if (_Slide == Friend_Invite_Slide_Pressed)
                            {
                                tempIsSelected = true;
                            }
                        }

                        Vector2 tempIntialPosition = _Slide.IntialPosition - new Vector2(0, Friends_Invite_Slide_Position_Y_Shift);
                        if (tempIntialPosition.Y >= 144 - Friends_Invite_Slide_IntialHeight && tempIntialPosition.Y <= 800)
                        {
                            // Invite cells show only the name, in pressed or normal colours. They
                            // have no level, account or online icon.
                            if (tempIsSelected)
                            {
                                spriteBatch.Draw(Blank, tempIntialPosition,
                                new Rectangle(0, 0, _Slide.SlideWidth, _Slide.SlideHeight), Color_ContentBgPressed, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

                                spriteBatch.DrawString(MSSansSerif_18_Font, _Friend.DisplayName_Show, tempIntialPosition + new Vector2(68, 93), Color_ContentDisplayNamePressed, 0,
                                        MSSansSerif_18_Font.MeasureString(_Friend.DisplayName_Show) / 2, 1, SpriteEffects.None,
                                        1);
                            }
                            else
                            {
                                spriteBatch.Draw(Blank, tempIntialPosition,
                                new Rectangle(0, 0, _Slide.SlideWidth, _Slide.SlideHeight), Color_ContentBgNormal, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

                                spriteBatch.DrawString(MSSansSerif_18_Font, _Friend.DisplayName_Show, tempIntialPosition + new Vector2(68, 93), Color_ContentDisplayNameNormal, 0,
                                        MSSansSerif_18_Font.MeasureString(_Friend.DisplayName_Show) / 2, 1, SpriteEffects.None,
                                        1);
                            }
                            #region
                            spriteBatch.Draw(Blank, tempIntialPosition,
                                                            new Rectangle(0, 0, _Slide.SlideWidth, 1), Color.FromNonPremultiplied(69, 128, 250, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            spriteBatch.Draw(Blank, tempIntialPosition + new Vector2(0, _Slide.SlideHeight - 1),
                                new Rectangle(0, 0, _Slide.SlideWidth, 1), Color.FromNonPremultiplied(69, 128, 250, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            spriteBatch.Draw(Blank, tempIntialPosition + new Vector2(0, 0),
                                new Rectangle(0, 0, 1, _Slide.SlideHeight), Color.FromNonPremultiplied(69, 128, 250, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            spriteBatch.Draw(Blank, tempIntialPosition + new Vector2(_Slide.SlideWidth - 1, 0),
                                new Rectangle(0, 0, 1, _Slide.SlideHeight), Color.FromNonPremultiplied(69, 128, 250, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                            #endregion

                            #region Pictures
                            if (_Slide.WebTexture2D_Pic.Logic_Texture2D != null)
                            {
                                spriteBatch.Draw(_Slide.WebTexture2D_Pic.Logic_Texture2D, new Microsoft.Xna.Framework.Rectangle(Convert.ToInt32(tempIntialPosition.X + 36),
                                                               Convert.ToInt32(tempIntialPosition.Y + 10), 60, 60), new Rectangle(0, 0,
                                                               _Slide.WebTexture2D_Pic.Logic_Texture2D.Width, _Slide.WebTexture2D_Pic.Logic_Texture2D.Height),
                                             Color.White, 0,
                                            new Vector2(0, 0), SpriteEffects.None, 0);
                            }
                            #endregion

                            #region
                            // Ticks are drawn only for friends not yet invited, centred on the
                            // bottom edge of the cell. The filled tick follows the slide's
                            // IsSelected value.
                            if (!_Friend.IsInvited)
                            {
                                if (!_Slide.IsSelected)
                                {
                                    spriteBatch.Draw(Select_Tick, tempIntialPosition + new Vector2(_Slide.SlideWidth / 2f, _Slide.SlideHeight), new Rectangle(0, 0, Select_Tick.Width, Select_Tick.Height),
                                    Color.White, 0, new Vector2(Select_Tick.Width, Select_Tick.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                                }
                                else
                                {
                                    spriteBatch.Draw(Select_Tick_On, tempIntialPosition + new Vector2(_Slide.SlideWidth / 2f, _Slide.SlideHeight), new Rectangle(0, 0, Select_Tick_On.Width, Select_Tick_On.Height),
                                    Color.White, 0, new Vector2(Select_Tick_On.Width, Select_Tick_On.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                                }
                            }
                            #endregion
                        }
                    }
                }
                else
                {
                    if (!Friends_Invite_List_GetServer_Flag)
                    {
                        spriteBatch.DrawString(MSSansSerif_18_Font, "There is no friend to show.", new Vector2(240, 388), Color.FromNonPremultiplied(26, 83, 152, 255), 0,
                                                                MSSansSerif_18_Font.MeasureString("There is no friend to show.") / 2, 1, SpriteEffects.None,
                                                                1);
                    }
                }

                spriteBatch.End();
            }

            // In Invite mode the bottom bar from y 682 is painted after the grid, so it covers any
            // slide that reaches it. The buttons are drawn over the bar.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            if (Select_Friends_Type == "Invite")
            {
                spriteBatch.Draw(Blank, new Vector2(0, 682), new Rectangle(0, 0, 480, 118),
                    Color.FromNonPremultiplied(10, 54, 110, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            }
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry entry = menuEntries[i];
                entry.Draw(spriteBatch, elapsedTime, totalTime);
            }
            spriteBatch.End();

            // The spinner frame is the strip width divided by eight times the index. For example,
            // index 3 reads from x 3W/8. A full loop takes 800 ms. Popup buttons are drawn after
            // it.
            if (IsPop)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

                if (IsPop_Loading)
                {
                    IsPop_Loading_loading_delay += elapsedTime.Milliseconds;
                    if (IsPop_Loading_loading_delay > 100)
                    {
                        IsPop_Loading_loading_delay = 0;
                        IsPop_Loading_loading_index += 1;
                        if (IsPop_Loading_loading_index > 7)
                        {
                            IsPop_Loading_loading_index = 0;
                        }
                    }
                    spriteBatch.Draw(bg_pop_loading, new Vector2(204, 449),
                        new Rectangle((Convert.ToInt32((float)bg_pop_loading.Width / 8 * IsPop_Loading_loading_index)), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height),
                        Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                }

                for (int i = 0; i < menuEntries_Pop.Count; i++)
                {
                    MenuEntry entry = menuEntries_Pop[i];
                    entry.Draw(spriteBatch, elapsedTime, totalTime);
                }
                spriteBatch.End();
            }

            // base.Draw runs last, so anything drawn by the base screen sits above this screen's
            // layers.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
