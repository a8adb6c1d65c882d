/*
 * Shows the signed-in user's messages as a scrollable, paged list, cached per user in the shared
 * state store. LoadContent reads the cache and requests newer items; their arrival or a 6000 ms
 * timeout sets MessageItem_List_More, after which ProcessUpdate either fetches older items from
 * the server or copies up to 15 PreId-linked cache items into MessageItem_List, and
 * MessageSlide_List_Get builds rows for them. MessageItem_List and MessageSlide_List stay
 * index-aligned, with a "More..." row appended while pages remain. HandleInput records presses and
 * drags, ProcessUpdate turns drags into scrolling with fling and bounce, and Draw clips the rows
 * under the title bar.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using System;
using System.Collections.Generic;
using System.Linq;

using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.XNA;

using Android.App;
using Android.Content;

using RallaVia;
using RallaVia.GameClients;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;

#endregion


namespace BravaRa
{
    /// <summary>
    /// Most of the screen's work is driven by flags that are polled every frame: replies, timeouts
    /// and taps set fields such as MessageItem_List_More or MessageItem_List_More_Local, and
    /// ProcessUpdate acts on them during the next Update. A handler that needs a new page therefore
    /// only has to set the matching flag.
    /// </summary>
    public class MessagesScreen : GameScreen
    {
        #region Structure
        /// <summary>
        /// Fonts are loaded in LoadContent. DroidSans_16_Regular both draws message bodies and
        /// measures them for word wrapping and for the height of an expanded row, so swapping it
        /// changes row layout as well as appearance.
        /// </summary>
        public SpriteFont Arial_31_Font;
        public SpriteFont DroidSans_16_Regular;
        public SpriteFont DroidSans_20;

        /// <summary>
        /// Textures are loaded in LoadContent. The blank texture is drawn with a source rectangle
        /// sized to the area it fills, and a tint colour, to paint the screen background, the row
        /// fills and the one-pixel row dividers.
        /// </summary>
        Texture2D blank;
        Texture2D bg;
        Texture2D Message_Title_bg;
        Texture2D Message_Title_bg_Shadow;
        Texture2D Message_Title_Icon;
        Texture2D btn_delete_all;
        Texture2D btn_delete_all_on;
        /// <summary>
        /// Message_UnSelect and Message_Select are drawn at the right of each message row to show
        /// whether that row is expanded.
        /// </summary>
        Texture2D Message_UnSelect;
        Texture2D Message_UnSelect_On;
        Texture2D Message_Select;
        Texture2D Message_Select_On;
        /// <summary>
        /// The delete, profile and download textures become the buttons that
        /// MessageLayer_List_Select places in an expanded row; each has an "_On" texture used as
        /// that button's alternate image.
        /// </summary>
        Texture2D Message_Delete;
        Texture2D Message_Delete_On;
        Texture2D message_profile;
        Texture2D message_profile_on;
        Texture2D message_download;
        Texture2D message_download_on;
        #endregion

        #region Member
        /// <summary>
        /// Row fill colours, in the priority Draw checks them: selected (expanded) first, then
        /// pressed, then normal. Color_ContentBgNormal also fills the whole screen behind the title
        /// bar.
        /// </summary>
        public Color Color_ContentBgNormal = new Color(10, 54, 110);
        public Color Color_ContentBgPressed = new Color(40, 109, 198);
        public Color Color_ContentBgSelected = new Color(4, 22, 46);

        /// <summary>
        /// Text colours for rows that are neither pressed nor selected, chosen from the item's
        /// IsRead flag. Color_ContentReaded is also the colour of the "More..." label when it is
        /// not pressed.
        /// </summary>
        public Color Color_ContentUnReaded = new Color(234, 167, 72);
        public Color Color_ContentReaded = new Color(69, 150, 247);

        /// <summary>
        /// Pressed and selected rows draw their sender, body and time in these colours instead of
        /// the read or unread colours.
        /// </summary>
        public Color Color_ContentPressed = new Color(255, 255, 255);
        public Color Color_ContentSelected = new Color(255, 255, 255);

        /// <summary>
        /// Top-left of the first row, just under the title bar, plus the default row width and
        /// height. LoadContent resets the height to 96, so the 100 here only holds before content
        /// is loaded. The Y value also bounds the touch area and the scroll limit.
        /// </summary>
        public Vector2 MessageSlide_List_IntialPosition = new Vector2(0, 76);
        public int MessageSlide_List_IntialWidth = 480;
        public int MessageSlide_List_IntialHeight = 100;

        /// <summary>
        /// Only sets the screen's name and portrait orientation; every asset and all list state are
        /// set up in LoadContent.
        /// </summary>
        public MessagesScreen()
        {
            this.Name = "MessagesScreen";
            this.Orientation = DisplayOrientation.Portrait;
        }

        /// <summary>
        /// Screen-level buttons checked on touch and drawn outside the list's clip area;
        /// LoadContent adds the delete-all button here.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        MenuEntry Delete_All_MenuEntry;

        /// <summary>
        /// While isPop is true, touches on the list and its buttons are ignored and presses go to
        /// menuEntries_Pop instead. isPop_Loading draws the spinner, and isPop_Loading_Delay is a
        /// millisecond countdown that Draw decreases; at zero it calls IntialPop.
        /// </summary>
        public bool isPop = false;
        public bool isPop_Loading = false;
        public int isPop_Loading_Delay = 0;

        Texture2D bg_pop_loading;
        List<MenuEntry> menuEntries_Pop = new List<MenuEntry>();

        /// <summary>
        /// Spinner animation state: the frame index runs 0 to 7 and the delay accumulates
        /// milliseconds, advancing one frame every 100 ms in Draw.
        /// </summary>
        int isPop_Loading_loading_index = 0;
        int isPop_Loading_loading_delay = 0;

        /// <summary>
        /// Chooses what the back key does in OnCancel, and whether UnloadContent asks the host
        /// activity to restore its ad position.
        /// </summary>
        public bool IsScreenPopUp = false;

        /// <summary>
        /// The newer-items request counts as finished when its reply arrives or when Delay passes
        /// 6000 ms in ProcessUpdate; until then the delete-all button and the empty-list text stay
        /// inactive.
        /// </summary>
        public bool MessageItem_List_Local_GetLastestItems_Sucessful = false;
        public int MessageItem_List_Local_GetLastestItems_Delay = 0;
        /// <summary>
        /// Cache of messages, newest at index 0 because newer items are inserted at the front.
        /// Item0_Id is the Id of that first item and serves as the lower bound when asking for
        /// newer messages. Local_End becomes true once paging reaches an item whose PreId is 0 or
        /// less.
        /// </summary>
        public List<MessageItem> MessageItem_List_Local = new List<MessageItem>();
        public long MessageItem_List_Local_Item0_Id = 0;
        public bool MessageItem_List_Local_End = false;

        /// <summary>
        /// Paging state. More asks ProcessUpdate for the next page; ReferenceIndex counts items
        /// already turned into rows; Index counts items copied into MessageItem_List, which is also
        /// the next cache position to read; Count is the page size; FromServer marks a pending
        /// older-items request with its own timeout; More_Local asks for a copy from the cache;
        /// More_End hides the "More..." row.
        /// </summary>
        public bool MessageItem_List_More = false;
        public int MessageItem_List_More_ReferenceIndex = 0;
        public int MessageItem_List_More_Index = 0;
        public int MessageItem_List_More_Count = 15;
        public bool MessageItem_List_More_FromServer = false;
        public int MessageItem_List_More_FromServerDelay = 0;
        public bool MessageItem_List_More_Local = false;
        public bool MessageItem_List_More_End = false;

        /// <summary>
        /// Id of the last displayed item, used as the anchor for fetching older messages when the
        /// displayed list is empty.
        /// </summary>
        public long MessageItem_List_LastMessageItem_ID = 0;
        /// <summary>
        /// Displayed items and their rows share indexes: slide i shows item i, and
        /// messageSlide_More, when present, is the last slide and has no matching item. Every
        /// insert or delete must keep both lists, and Index on each slide, in step.
        /// </summary>
        public List<MessageItem> MessageItem_List = new List<MessageItem>();
        public List<MessageSlide> MessageSlide_List = new List<MessageSlide>();
        /// <summary>
        /// The tappable "More..." row. It has no message item; Draw and MessageLayer_List_Select
        /// recognise it by its Name.
        /// </summary>
        MessageSlide messageSlide_More = new MessageSlide();

        /// <summary>
        /// Shift is how far the list is scrolled up, in design pixels, and Max is the largest
        /// resting value. A drag may overshoot by up to 100 on either side, and ProcessUpdate eases
        /// it back. Enable is set by each touch that starts or moves inside the list band.
        /// </summary>
        public bool MessageSlide_List_Position_Y_Shift_Enable = false;
        public float MessageSlide_List_Position_Y_Shift = 0;
        public float MessageSlide_List_Position_Y_Shift_Max = 0;

        public int Message_Select_Index = -1;

        /// <summary>
        /// Drag state read by ProcessUpdate. Flag_Shift accumulates drag distance; once it exceeds
        /// 20 pixels, Flag is set and the pressed row is released so lifting the finger does not
        /// open it. Speed is in pixels per second and drives the fling after release.
        /// </summary>
        public bool IsPressed_Message = false;
        public bool IsMoved_Message = false;
        public bool IsMoved_Flag_Message = false;
        public float IsMoved_Flag_Shift_Message = 0;
        public float IsMoved_Speed_Message = 0;
        public bool IsReleased_Message = false;
        /// <summary>
        /// Touch positions in design coordinates. ProcessUpdate scrolls by the Y difference between
        /// them and then copies LocationPosition into PreLocationPosition, so each frame uses only
        /// the movement since the previous frame.
        /// </summary>
        public Vector2 PreLocationPosition = new Vector2(0, 0);
        public Vector2 LocationPosition = new Vector2(0, 0);

        /// <summary>
        /// Queue for a one-off alert: any code can set the title and content, and the next Update
        /// shows an alert dialog and clears both. An empty title means nothing is queued.
        /// </summary>
        public string ShowMessage_Title = "";
        public string ShowMessage_Content = "";

        /// <summary>
        /// MessageSlide_Pressed is the row under the finger between press and release;
        /// MessageSlide_Selected is the row most recently expanded by MessageLayer_List_Select.
        /// </summary>
        public MessageSlide MessageSlide_Pressed = null;
        public MessageSlide MessageSlide_Selected = null;
        #endregion

        /// <summary>
        /// Loads assets, builds the delete-all button, registers the screen with GameClient, resets
        /// all list, paging and drag state, then reads the cache and requests newer messages. The
        /// cache must be read first, because the request uses MessageItem_List_Local_Item0_Id.
        /// </summary>
        protected override void LoadContent()
        {
            // Config.isSociaScreen is set here, before base.LoadContent runs, and again at the
            // end, so it is true once loading finishes whatever the base call does.
            Config.isSociaScreen = true;
            base.LoadContent();
            AccelerometerEnabled = false;

            Arial_31_Font = LoadSync<SpriteFont>("Arial_31_Font", "Fonts\\Social\\Arial_31");

            DroidSans_16_Regular = LoadSync<SpriteFont>("DroidSans_16_Regular", "Fonts\\Social\\MSSansSerif_16_Regular");
            DroidSans_20 = LoadSync<SpriteFont>("DroidSans_20", "Fonts\\Social\\MSSansSerif_20");

            blank = LoadSync<Texture2D>("Blank", "Textures\\Social\\Common\\blank");

            Message_Title_bg = LoadSync<Texture2D>("Message_Title_bg", "Textures\\Social\\Social\\Common\\title_bg");
            Message_Title_bg_Shadow = LoadSync<Texture2D>("Message_Title_bg_Shadow", "Textures\\Social\\Social\\Messages\\meessage_title_bg_shadow");
            Message_Title_Icon = LoadSync<Texture2D>("Message_Title_Icon", "Textures\\Social\\Social\\Messages\\meessage_titleicon");

            btn_delete_all = LoadSync<Texture2D>("btn_delete_all", "Textures\\Social\\Social\\Messages\\btn_delete_all");
            btn_delete_all_on = LoadSync<Texture2D>("btn_delete_all_on", "Textures\\Social\\Social\\Messages\\btn_delete_all_on");

            Message_UnSelect = LoadSync<Texture2D>("Message_UnSelect", "Textures\\Social\\Social\\Messages\\message_unselect");
            Message_UnSelect_On = LoadSync<Texture2D>("Message_UnSelect_On", "Textures\\Social\\Social\\Messages\\message_unselect_on");
            Message_Select = LoadSync<Texture2D>("Message_Select", "Textures\\Social\\Social\\Messages\\message_select");
            Message_Select_On = LoadSync<Texture2D>("Message_Select_On", "Textures\\Social\\Social\\Messages\\message_select_on");

            Message_Delete = LoadSync<Texture2D>("Message_Delete", "Textures\\Social\\Social\\Messages\\message_delete");
            Message_Delete_On = LoadSync<Texture2D>("Message_Delete_On", "Textures\\Social\\Social\\Messages\\message_delete_on");
            
            message_profile = LoadSync<Texture2D>("message_profile", "Textures\\Social\\Social\\Messages\\message_profile");
            message_profile_on = LoadSync<Texture2D>("message_profile_on", "Textures\\Social\\Social\\Messages\\message_profile_on");
            message_download = LoadSync<Texture2D>("message_download", "Textures\\Social\\Social\\Messages\\message_download");
            message_download_on = LoadSync<Texture2D>("message_download_on", "Textures\\Social\\Social\\Messages\\message_download_on");


            // The back key is routed to OnCancel, which either closes this popup screen or
            // navigates to MyProfileScreen.
            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(OnCancel);


            menuEntries = new List<MenuEntry>();

            // Delete-all button near the top right of the title bar. Its origin is the texture
            // centre, so Position is the button's centre; while pressed it shows the "_on" texture
            // for 60 and is drawn at 0.8 scale.
            Delete_All_MenuEntry = new MenuEntry(btn_delete_all);
            Delete_All_MenuEntry.Name = "Delete_All_MenuEntry";
            Delete_All_MenuEntry.Texture_Item = btn_delete_all;
            Delete_All_MenuEntry.Texture_AlternateItem = btn_delete_all_on;
            Delete_All_MenuEntry.AlternateTime = 60;
            Delete_All_MenuEntry.Position = new Vector2(428, 46);
            Delete_All_MenuEntry.Origin_Position = new Vector2(btn_delete_all.Width, btn_delete_all.Height) / 2;
            Delete_All_MenuEntry.Scale = 1f;
            Delete_All_MenuEntry.AlternateScale = 0.8f;
            Delete_All_MenuEntry.Selected += new EventHandler<EventArgs>(Delete_All_MenuEntry_Selected);
            AddMenuEntry(Delete_All_MenuEntry);

            #region Pop Member
            // Loading spinner sheet. Draw treats it as 8 equal frames laid side by side and picks
            // one by isPop_Loading_loading_index.
            bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");
            menuEntries_Pop = new List<MenuEntry>();
            IntialPop();
            #endregion

            // Lets GameClient reach this screen while it is loaded; UnloadContent sets the field
            // back to null.
            GameClient.messagesScreen = this;


            MessageItem_List_Local_GetLastestItems_Sucessful = false;
            MessageItem_List_Local_GetLastestItems_Delay = 0;
            MessageItem_List_Local = new List<MessageItem>();
            MessageItem_List_Local_Item0_Id = 0;
            MessageItem_List_Local_End = false;

            MessageItem_List_More = false;
            MessageItem_List_More_ReferenceIndex = 0;
            MessageItem_List_More_Index = 0;
            MessageItem_List_More_Count = 15;
            MessageItem_List_More_FromServer = false;
            MessageItem_List_More_FromServerDelay = 0;
            MessageItem_List_More_Local = false;
            MessageItem_List_More_End = false;

            MessageItem_List_LastMessageItem_ID = 0;
            MessageItem_List = new List<MessageItem>();
            MessageSlide_List = new List<MessageSlide>();
            // Row height is 96 from here on, while the field initialiser uses 100. Expanded rows,
            // the "More..." row and the scroll limit all use this value.
            MessageSlide_List_IntialPosition = new Vector2(0, 76);
            MessageSlide_List_IntialWidth = 480;
            MessageSlide_List_IntialHeight = 96;

            MessageSlide_List_Position_Y_Shift_Enable = false;
            MessageSlide_List_Position_Y_Shift = 0;
            MessageSlide_List_Position_Y_Shift_Max = 0;

            // The "More..." row is sized like a normal row. It is positioned only when
            // MessageSlide_List_Get appends it below the last message row.
            messageSlide_More = new MessageSlide();
            messageSlide_More.Name = "messageSlide_More";
            messageSlide_More.SlideWidth = MessageSlide_List_IntialWidth;
            messageSlide_More.SlideHeight = MessageSlide_List_IntialHeight;

            IsPressed_Message = false;
            IsMoved_Message = false;
            IsMoved_Flag_Message = false;
            IsMoved_Flag_Shift_Message = 0;
            IsMoved_Speed_Message = 0;
            IsReleased_Message = false;

            // MessageItem_List_GetLocal fills the cache and MessageItem_List_Local_Item0_Id.
            // MessageItem_List_GetServer_LatestItems then shows the loading spinner and requests
            // messages newer than that Id; it reads the Id from the field, and the converted
            // argument is not used for the request.
            MessageItem_List_GetLocal();
            MessageItem_List_GetServer_LatestItems(Convert.ToInt32(MessageItem_List_Local_Item0_Id));

            PreLocationPosition = new Vector2(0, 0);
            LocationPosition = new Vector2(0, 0);

            ShowMessage_Title = "";
            ShowMessage_Content = "";

            Config.isSociaScreen = true;
            // HandleInput inverts this matrix to map touches into design coordinates, and the list
            // and its row buttons are drawn with it.
            TransformMatrix = Config.MatrixDisplay;
        }

        /// <summary>
        /// Clears the GameClient reference so it does not point at an unloaded screen. When the
        /// screen was opened as a popup, the host activity is told to set its ad back to
        /// Config.referenceAdPositionName.
        /// </summary>
        public override void UnloadContent()
        {
            GameClient.messagesScreen = null;

            base.UnloadContent();

            if (IsScreenPopUp)
            {
                (Context as RallaVia.MelralixSlotsOnline).SetAd(Config.referenceAdPositionName);
            }
        }

        /// <summary>
        /// Plays the click sound; HandleInput calls it for each press that lands on an enabled
        /// button.
        /// </summary>
        public void MenuEntry_Sound()
        {
            AEMobile.Android.GameFramework.AudioManager.Current.PlaySoundEffect("button_click");
        }

        #region Menu
        /// <summary>
        /// Adds a menu entry to the menu.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            // The Contains check stops an entry from being added twice, which would otherwise make
            // HandleInput press and select it twice for one touch.
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }

        /// <summary>
        /// IntialMenuEntry resets the entry's state before removal, so it does not keep stale
        /// pressed or selected flags if it is added again later.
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
        /// A virtual method which is called when a menu entry is selected.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            // Only the isSelected flag is set here; no Selected handler is called from this
            // method.
            menuEntries[entryIndex].isSelected = true;
        }

        /// <summary>
        /// Clears the selected flag of the entry at entryIndex; the index must be valid for
        /// menuEntries.
        /// </summary>
        protected virtual void OnReleaseEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = false;
        }
        #endregion


        #region Pop
        /// <summary>
        /// Popup buttons mirror the screen-level button methods above, but they are checked in
        /// HandleInput only while isPop is true, and they are drawn only inside the popup pass of
        /// Draw.
        /// </summary>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            if (!menuEntries_Pop.Contains(item))
            {
                menuEntries_Pop.Add(item);
            }
        }

        /// <summary>
        /// As with RemoveMenuEntry, the entry is reset before being dropped from the popup list.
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
        /// A virtual method which is called when a menu entry is selected.
        /// </summary>
        protected virtual void OnSelectEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = true;
        }

        /// <summary>
        /// Clears the selected flag of the popup entry at entryIndex.
        /// </summary>
        protected virtual void OnReleaseEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = false;
        }

        /// <summary>
        /// Dismisses the popup and stops the loading countdown. Every path that finishes or gives
        /// up on a request calls this. Clearing menuEntries_Pop drops the entries without calling
        /// IntialMenuEntry on them, unlike RemoveMenuEntry_Pop.
        /// </summary>
        public void IntialPop()
        {
            isPop = false;

            isPop_Loading = false;
            isPop_Loading_Delay = 0;

            menuEntries_Pop.Clear();
        }
        #endregion


        #region MessageItem
        /// <summary>
        /// Reads the cache stored under "MessageItem_List_Local_" plus the user Id, so each account
        /// has its own list. A missing entry becomes an empty list, and Item0_Id becomes 0 when the
        /// list is empty or its first element is null. For example, a cache holding Ids 57 then 52
        /// gives Item0_Id 57.
        /// </summary>
        public void MessageItem_List_GetLocal()
        {
            MessageItem_List_Local = AEMobile.Android.GameFramework.StateManager.Shared.Get<List<MessageItem>>("MessageItem_List_Local_" + GameService.user.Id);
            if (MessageItem_List_Local == null)
            {
                MessageItem_List_Local = new List<MessageItem>();
                MessageItem_List_Local_Item0_Id = 0;
            }
            else
            {
                if (MessageItem_List_Local.Count > 0 && MessageItem_List_Local[0] != null)
                {
                    MessageItem_List_Local_Item0_Id = MessageItem_List_Local[0].Id;
                }
                else
                {
                    MessageItem_List_Local_Item0_Id = 0;
                }
            }
        }

        /// <summary>
        /// The loading popup is shown before the request so that touches on the list are blocked
        /// while it is pending. The request passes the newest cached Id and -1 in the second slot;
        /// older-item requests use the reverse form.
        /// </summary>
        public void MessageItem_List_GetServer_LatestItems(int inSmallId)
        {
            LoadingPop();
            Config.gameClient.Message_Get(MessageItem_List_Local_Item0_Id, -1);
        }

        /// <summary>
        /// Handles the newer-items reply. If the request already counted as done, for example
        /// because the 6000 ms timeout in ProcessUpdate fired first, the reply is dropped and only
        /// the popup is closed. Otherwise the reply is put at the front of the cache, the cache is
        /// saved, and the first page is requested.
        /// </summary>
        public void OnMessageItem_List_GetServer_LatestItems(List<MessageItem> inMessageItemList)
        {
            if (MessageItem_List_Local_GetLastestItems_Sucessful)
            {
                IntialPop();
                return;
            }

            if (inMessageItemList != null && inMessageItemList.Count > 0)
            {
                // InsertRange keeps the reply's own order ahead of the old items. For example, a
                // cache of 57, 52 and a reply of 63, 60 give 63, 60, 57, 52, and Item0_Id becomes
                // 63.
                MessageItem_List_Local.InsertRange(0, inMessageItemList);
            }

            if (MessageItem_List_Local != null && MessageItem_List_Local.Count > 0)
            {
                MessageItem_List_Local_Item0_Id = MessageItem_List_Local[0].Id;
            }
            else
            {
                MessageItem_List_Local_Item0_Id = 0;
            }

            // Set stores the whole cache under the per-user key and Save writes the shared state,
            // so a later visit starts from these items.
            AEMobile.Android.GameFramework.StateManager.Shared.Set<List<MessageItem>>("MessageItem_List_Local_" + GameService.user.Id, MessageItem_List_Local);
            AEMobile.Android.GameFramework.StateManager.Shared.Save();

            MessageItem_List_Local_GetLastestItems_Sucessful = true;
            MessageItem_List_Local_GetLastestItems_Delay = 0;
            IntialPop();
            // Setting this makes the next ProcessUpdate call
            // MessageItem_List_GetLocalServer_After, which loads the first page.
            MessageItem_List_More = true;
        }

        /// <summary>
        /// Runs once per page request, because MessageItem_List_More is cleared first. More_Index
        /// is set to the number of displayed items, which is also the cache position where the next
        /// page starts; for example, with 15 items shown the check starts at cache index 15. After
        /// that, the method either starts a server fetch or leaves More_Local set for
        /// ProcessUpdate.
        /// </summary>
        public void MessageItem_List_GetLocalServer_After()
        {
            MessageItem_List_More = false;

            MessageItem_List_More_Local = false;

            // Once More_End is set, every later page request returns here without touching the
            // server or the cache.
            if (MessageItem_List_More_End)
            {
                MessageItem_List_More_Local = false;
                return;
            }

            if (MessageItem_List.Count <= 0)
            {
                MessageItem_List_More_Index = 0;
            }
            else
            {
                MessageItem_List_More_Index = MessageItem_List.Count;
            }

            bool IsNeedServer = MessageItem_List_GetServer_IsNeed();
            if (IsNeedServer)
            {
                MessageItem_List_GetServer_AfterItems();
            }
            else
            {
                MessageItem_List_More_Local = true;
            }
        }

        /// <summary>
        /// Decides whether the next page can come from the cache. It returns false once the cache's
        /// end was reached, and true for an empty cache. Otherwise it walks from More_Index: the
        /// first item must be the one the last displayed item's PreId points at, and each later
        /// item must be the one its predecessor's PreId points at. Any break means a fetch is
        /// needed. Reaching an item whose PreId is 0 or less, or a full page of Count linked items,
        /// means no fetch.
        /// </summary>
        public bool MessageItem_List_GetServer_IsNeed()
        {
            bool isNeech = true;

            if (MessageItem_List_Local_End)
            {
                isNeech = false;
                return isNeech;
            }

            if (MessageItem_List_Local == null)
            {
                MessageItem_List_Local = new List<MessageItem>();
            }

            if (MessageItem_List_Local.Count <= 0)
            {
                isNeech = true;
                return isNeech;
            }
            else
            {
                // tempIndex advances with i, so both name the same cache position. Example:
                // More_Index 0, nothing displayed and 30 linked items; after checking positions 0
                // to 14, tempIndex is 15 and the page-size test returns false. With only 20 linked
                // items and More_Index 15, the loop ends after 5 items and the method returns
                // true.
                int tempIndex = MessageItem_List_More_Index;
                for (int i = tempIndex; i < MessageItem_List_Local.Count; i++)
                {
                    if (MessageItem_List_Local[tempIndex].PreId <= 0)
                    {
                        isNeech = false;
                        return isNeech;
                    }

                    if (i == MessageItem_List_More_Index)
                    {
                        if (MessageItem_List.Count > 0 && MessageItem_List_Local[tempIndex].Id != MessageItem_List[MessageItem_List.Count - 1].PreId)
                        {
                            isNeech = true;
                            return isNeech;
                        }
                    }
                    else
                    {
                        if ((i - 1) >= 0)
                        {
                            if (MessageItem_List_Local[i].Id != MessageItem_List_Local[i - 1].PreId)
                            {
                                isNeech = true;
                                return isNeech;
                            }
                        }
                    }

                    tempIndex++;

                    if ((tempIndex - MessageItem_List_More_Index) >= (MessageItem_List_More_Count))
                    {
                        isNeech = false;
                        return isNeech;
                    }
                }
            }

            return isNeech;
        }

        /// <summary>
        /// Requests messages older than the last displayed one. A second call while one request is
        /// pending only closes the popup. The cache is first replaced by exactly the displayed
        /// items, so the reply, when appended, continues a contiguous chain. If nothing is
        /// displayed, LastMessageItem_ID is used as the anchor, and with no anchor at all the popup
        /// closes without a request.
        /// </summary>
        public void MessageItem_List_GetServer_AfterItems()
        {
            if (MessageItem_List_More_FromServer)
            {
                IntialPop();
                return;
            }

            // This starts the 6000 ms timeout in ProcessUpdate. If the reply does not arrive in
            // time, that timeout clears FromServer and pages from the cache instead.
            MessageItem_List_More_FromServerDelay = 0;
            MessageItem_List_More_FromServer = true;


            if (MessageItem_List == null)
            {
                MessageItem_List = new List<MessageItem>();
            }
            if (MessageItem_List_Local == null)
            {
                MessageItem_List_Local = new List<MessageItem>();
            }

            // AddRange copies references, so the cache and the displayed list share the same
            // MessageItem objects after this.
            MessageItem_List_Local.Clear();
            MessageItem_List_Local.AddRange(MessageItem_List);

            if (MessageItem_List_Local != null && MessageItem_List_Local.Count > 0)
            {
                Config.gameClient.Message_Get(-1, MessageItem_List_Local[MessageItem_List_Local.Count - 1].Id);
                LoadingPop();
            }
            else
            {
                if (MessageItem_List_LastMessageItem_ID <= 0)
                {
                    IntialPop();
                    return;
                }
                else
                {
                    Config.gameClient.Message_Get(-1, MessageItem_List_LastMessageItem_ID);
                    LoadingPop();
                }
            }
        }

        /// <summary>
        /// Handles the older-items reply. If the request had already timed out, the reply is
        /// ignored, but More_Local is still set so the page is filled from what the cache holds.
        /// Otherwise the reply is appended after the displayed items copied into the cache,
        /// Item0_Id is recomputed, and the cache is paged.
        /// </summary>
        public void OnMessageItem_List_GetServer_AfterItems(List<MessageItem> inMessageItemList)
        {
            if (!MessageItem_List_More_FromServer)
            {
                MessageItem_List_More_FromServerDelay = 0;
                MessageItem_List_More_Local = true;
                IntialPop();
                return;
            }

            // Clearing the flag first means a later duplicate reply takes the timed-out branch
            // above and is not appended twice.
            MessageItem_List_More_FromServer = false;

            if (MessageItem_List == null)
            {
                MessageItem_List = new List<MessageItem>();
            }
            if (MessageItem_List_Local == null)
            {
                MessageItem_List_Local = new List<MessageItem>();
            }

            if (inMessageItemList != null)
            {
                MessageItem_List_Local.AddRange(inMessageItemList);
            }

            if (MessageItem_List_Local != null && MessageItem_List_Local.Count > 0)
            {
                MessageItem_List_Local_Item0_Id = MessageItem_List_Local[0].Id;
            }
            else
            {
                MessageItem_List_Local_Item0_Id = 0;
            }

            AEMobile.Android.GameFramework.StateManager.Shared.Set<List<MessageItem>>("MessageItem_List_Local_" + GameService.user.Id, MessageItem_List);
            AEMobile.Android.GameFramework.StateManager.Shared.Save();

            MessageItem_List_More_Local = true;

            IntialPop();
        }

        /// <summary>
        /// Copies the next page from the cache into MessageItem_List, starting at More_Index. An
        /// item is taken only when its Id equals the PreId of the last displayed item; the very
        /// first cache item is taken unconditionally. Copying stops at a break in the chain, at an
        /// item whose PreId is 0 or less, or after Count items. The new rows are built at the end.
        /// </summary>
        public void MessageItem_List_GetLocal_AfterItems()
        {
            MessageItem_List_More_Local = false;

            if (MessageItem_List == null)
            {
                MessageItem_List = new List<MessageItem>();
            }

            if (MessageItem_List.Count <= 0)
            {
                MessageItem_List_More_Index = 0;
            }

            int temp_Count = 0;

            if (MessageItem_List_Local != null && MessageItem_List_Local.Count > 0)
            {
                for (int i = MessageItem_List_More_Index; i < MessageItem_List_Local.Count; i++)
                {
                    // Index 0 is reached only when More_Index is 0, that is, when nothing is
                    // displayed yet, so there is no previous item to compare against.
                    if (i == 0)
                    {
                        MessageItem_List.Add(MessageItem_List_Local[i]);
                        MessageItem_List_More_Index++;
                        temp_Count++;
                    }
                    else
                    {
                        if (MessageItem_List_Local[i].Id == MessageItem_List[MessageItem_List.Count - 1].PreId)
                        {
                            MessageItem_List.Add(MessageItem_List_Local[i]);
                            MessageItem_List_More_Index++;
                            temp_Count++;
                        }
                        else
                        {
                            // On a break in the chain, the cache is cut back to the displayed
                            // items. The next IsNeed check then finds no linked items beyond them
                            // and asks the server.
                            MessageItem_List_Local.Clear();
                            MessageItem_List_Local.AddRange(MessageItem_List);
                            break;
                        }
                    }

                    // A PreId of 0 or less marks the oldest message. Example: the cache holds 63
                    // (PreId 60), 60 (PreId 57) and 57 (PreId 0), with More_Index 0. All three are
                    // copied, Local_End is set at 57, More_Index ends at 3, which equals the cache
                    // count, and More_End hides the "More..." row.
                    if (MessageItem_List_Local[i].PreId <= 0)
                    {
                        MessageItem_List_Local_End = true;
                        break;
                    }
                    if (temp_Count >= MessageItem_List_More_Count)
                    {
                        break;
                    }
                }
            }

            if (MessageItem_List != null && MessageItem_List.Count > 0)
            {
                MessageItem_List_LastMessageItem_ID = MessageItem_List[MessageItem_List.Count - 1].Id;
            }

            if (MessageItem_List_More_Index == MessageItem_List_Local.Count && MessageItem_List_Local_End)
            {
                MessageItem_List_More_End = true;
            }

            MessageSlide_List_Get();
        }

        /// <summary>
        /// Builds rows for items from More_ReferenceIndex up to More_Index and places them below
        /// the existing rows. The "More..." row is removed first, so new rows land at the same
        /// index as their items and MessageSlide_List[i - 1] is the real previous row. The
        /// "More..." row is appended again afterwards if more pages remain.
        /// </summary>
        public void MessageSlide_List_Get()
        {
            if (MessageItem_List == null || MessageItem_List.Count <= 0)
            {
                return;
            }

            if (MessageSlide_List.Contains(messageSlide_More))
            {
                MessageSlide_List.Remove(messageSlide_More);
            }

            if (MessageItem_List_More_Index >= 0 && MessageItem_List_More_ReferenceIndex >= 0
                && MessageItem_List_More_Index > MessageItem_List_More_ReferenceIndex)
            {
                for (int i = MessageItem_List_More_ReferenceIndex; i < MessageItem_List.Count; i++)
                {
                    MessageItem messageItem = MessageItem_List[i];

                    MessageSlide messageSlide = new MessageSlide();
                    MessageSlide_List.Add(messageSlide); 
                    messageSlide.MessageId = messageItem.Id;
                    messageSlide.Index = i;
                    messageSlide.Name = "";
                    string tempTime = "";
                    try
                    {
                        // The day test compares formatted dates, which ignores the time of day. A
                        // message from today shows "hh:mm:ss" (12-hour clock); one from the
                        // previous day shows "Yesterday"; one from 2 to 4 days ago shows its
                        // weekday name; older ones show "yy-MM-dd". For example, a message from
                        // three days ago matches the AddDays(3) test and shows its weekday. Any
                        // exception leaves the label empty.
                        DateTime date_Message = messageItem.DateTime;
                        DateTime date_Now = DateTime.Now;

                        if (date_Message.ToString("yyyy-MM-dd") == date_Now.ToString("yyyy-MM-dd"))
                        {
                            tempTime = date_Message.ToString("hh:mm:ss");
                        }
                        else if (date_Message.AddDays(1).ToString("yyyy-MM-dd") == date_Now.ToString("yyyy-MM-dd"))
                        {
                            tempTime = "Yesterday";
                        }
                        else if (date_Message.AddDays(2).ToString("yyyy-MM-dd") == date_Now.ToString("yyyy-MM-dd"))
                        {
                            tempTime = date_Message.DayOfWeek.ToString();
                        }
                        else if (date_Message.AddDays(3).ToString("yyyy-MM-dd") == date_Now.ToString("yyyy-MM-dd"))
                        {
                            tempTime = date_Message.DayOfWeek.ToString();
                        }
                        else if (date_Message.AddDays(4).ToString("yyyy-MM-dd") == date_Now.ToString("yyyy-MM-dd"))
                        {
                            tempTime = date_Message.DayOfWeek.ToString();
                        }
                        else
                        {
                            tempTime = date_Message.ToString("yy-MM-dd");
                        }
                    }
                    catch (Exception exx)
                    {
                    }
                    messageSlide.Time = tempTime;


                    // Types "f" and "b" share the friend-request text, "i" gives the invitation
                    // text, "g" the help text, and "p" the gift text with the item's Content
                    // appended. "m" and any other type show the sender as From and the body as
                    // Content. Content is wrapped to 424 pixels with DroidSans_16_Regular;
                    // ContentTwoLine keeps at most two lines, ending with "..." when there were
                    // more.
                    switch (messageItem.Type)
                    {
                        case "f":
                        case "b":
                            messageSlide.From = "System";
                            messageSlide.Content = MessageContent_Get("A friend request from " + GameClient.DisplayNameString(null, messageItem.SenderName, 200) + ".", DroidSans_16_Regular, 424);
                            messageSlide.ContentTwoLine = MessageContent_Get_Twoline(messageSlide.Content, DroidSans_16_Regular, 424);
                            break;
                        case "i":
                            messageSlide.From = "System";
                            messageSlide.Content = MessageContent_Get("A game invitation from " + GameClient.DisplayNameString(null, messageItem.SenderName, 200) + ".", DroidSans_16_Regular, 424);
                            messageSlide.ContentTwoLine = MessageContent_Get_Twoline(messageSlide.Content, DroidSans_16_Regular, 424);
                            break;
                        case "g":
                            messageSlide.From = "System";
                            messageSlide.Content = MessageContent_Get(GameClient.DisplayNameString(null, messageItem.SenderName, 200) + " needs your help.", DroidSans_16_Regular, 424);
                            messageSlide.ContentTwoLine = MessageContent_Get_Twoline(messageSlide.Content, DroidSans_16_Regular, 424);
                            break;
                        case "p":
                            messageSlide.From = "System";
                            messageSlide.Content = MessageContent_Get(GameClient.DisplayNameString(null, messageItem.SenderName, 200) + " sent you a gift " + messageItem.Content + ".", DroidSans_16_Regular, 424);
                            messageSlide.ContentTwoLine = MessageContent_Get_Twoline(messageSlide.Content, DroidSans_16_Regular, 424);
                            break;
                        case "m":
                            messageSlide.From = GameClient.DisplayNameString(null, messageItem.SenderName, 200);
                            messageSlide.Content = MessageContent_Get(GameClient.DisplayNameString(null, messageItem.Content, 1000), DroidSans_16_Regular, 424);
                            messageSlide.ContentTwoLine = MessageContent_Get_Twoline(GameClient.DisplayNameString(null, messageItem.Content, 1000), DroidSans_16_Regular, 424);
                            break;
                        default:
                            messageSlide.From = GameClient.DisplayNameString(null, messageItem.SenderName, 200);
                            messageSlide.Content = MessageContent_Get(GameClient.DisplayNameString(null, messageItem.Content, 1000), DroidSans_16_Regular, 424);
                            messageSlide.ContentTwoLine = MessageContent_Get_Twoline(GameClient.DisplayNameString(null, messageItem.Content, 1000), DroidSans_16_Regular, 424);
                            break;
                    }

                    messageSlide.SlideWidth = MessageSlide_List_IntialWidth;
                    messageSlide.SlideHeight = MessageSlide_List_IntialHeight;

                    // Each row starts where the previous row ends. With 96-pixel rows, row 0 is at
                    // Y 76, row 1 at 172 and row 2 at 268.
                    if (i == 0)
                    {
                        messageSlide.IntialPosition = MessageSlide_List_IntialPosition;
                    }
                    else
                    {
                        messageSlide.IntialPosition = MessageSlide_List[i - 1].IntialPosition + new Vector2(0, MessageSlide_List[i - 1].SlideHeight);
                    }

                    messageSlide.IsSelect = false;


                    // One step per row built. For example, with ReferenceIndex 15 and More_Index
                    // 30, rows 15 through 29 are built and the loop stops when ReferenceIndex
                    // reaches 30.
                    MessageItem_List_More_ReferenceIndex++;
                    if (MessageItem_List_More_ReferenceIndex >= MessageItem_List_More_Index)
                    {
                        break;
                    }
                }

            }

            // While more pages may exist, the "More..." row goes directly under the last message
            // row, so tapping the bottom of the list loads the next page.
            if (!MessageItem_List_More_End)
            {
                if (!MessageSlide_List.Contains(messageSlide_More))
                {
                    MessageSlide_List.Add(messageSlide_More);
                }

                if (MessageSlide_List.Count == 0)
                {
                    messageSlide_More.IntialPosition = MessageSlide_List_IntialPosition;
                }
                else
                {
                    messageSlide_More.IntialPosition = MessageSlide_List[MessageSlide_List.Count - 1].IntialPosition + new Vector2(0, MessageSlide_List[MessageSlide_List.Count - 1].SlideHeight);
                }
            }

            // Rows are restacked and the scroll limit recomputed, because new rows extend the
            // list.
            MessageLayer_List_IntialPosition_Refresh();
            MessageLayer_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// Renumbers rows after a deletion so slide i again matches item i. The delete button's
        /// Name is rewritten too, because message_Delete_Selected parses that Name to find its row.
        /// </summary>
        public void MessageLayer_List_Refresh_Index()
        {
            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {
                for (int i = 0; i < MessageSlide_List.Count; i++)
                {
                    MessageSlide_List[i].Index = i;

                    if (MessageSlide_List[i].menuEntry_Delete != null)
                        MessageSlide_List[i].menuEntry_Delete.Name = "" + i;
                }
            }
        }

        /// <summary>
        /// Called when a new press starts inside the list. Zeroing the speed stops any fling at
        /// once, and clearing the shift total starts the 20-pixel drag threshold from the new
        /// press.
        /// </summary>
        public void Message_Animation_Imtial()
        {
            IsPressed_Message = false;
            IsMoved_Message = false;
            IsMoved_Flag_Message = false;
            IsMoved_Flag_Shift_Message = 0;
            IsMoved_Speed_Message = 0;
            IsReleased_Message = false;
        }

        /// <summary>
        /// Stores the row under the finger; Draw paints it in the pressed colours until release.
        /// </summary>
        public void MessageLayer_List_Pressed(MessageSlide MessageLayer_Pressed)
        {
            MessageSlide_Pressed = MessageLayer_Pressed;
        }

        /// <summary>
        /// ProcessUpdate calls this once a drag passes 20 pixels, so lifting the finger after
        /// scrolling neither opens the row nor keeps it painted as pressed.
        /// </summary>
        public void MessageLayer_List_UnPressed()
        {
            MessageSlide_Pressed = null;
        }

        /// <summary>
        /// Expands the pressed row. A press on the "More..." row only requests the next page. For a
        /// message row, an unread item is marked read on the server and in the cache, the row grows
        /// to fit its wrapped text plus an 84-pixel button strip, and the delete button is added
        /// along with either a profile button or, for type "i", a download button.
        /// </summary>
        public void MessageLayer_List_Select()
        {
            if (MessageSlide_Pressed == null)
            {
                return;
            }

            if (MessageSlide_Pressed.Name == "messageSlide_More")
            {
                MessageSlide_Selected = null;
                MessageItem_List_More = true;
                return;
            }

            // Index + 1 > Count rejects rows whose index no longer matches a displayed item.
            if (MessageItem_List == null || MessageItem_List.Count <= 0 || MessageSlide_Pressed.Index + 1 > MessageItem_List.Count)
            {
                return;
            }

            MessageItem messageItem = null;
            try
            {
                messageItem = MessageItem_List[MessageSlide_Pressed.Index];
            }
            catch (Exception exx)
            {
            }

            if (messageItem == null)
            {
                return;
            }

            MessageSlide_Selected = MessageSlide_List[MessageSlide_Pressed.Index];

            if (messageItem != null)
            {
                // The cache holds the same item objects as MessageItem_List (they are copied
                // between the lists by reference), so setting IsRead here is what the saved cache
                // records.
                if (!messageItem.IsRead)
                {
                    messageItem.IsRead = true;
                    Config.gameClient.Message_Read(MessageItem_List[MessageSlide_Pressed.Index].Id);
                    AEMobile.Android.GameFramework.StateManager.Shared.Set<List<MessageItem>>("MessageItem_List_Local_" + GameService.user.Id, MessageItem_List_Local);
                    AEMobile.Android.GameFramework.StateManager.Shared.Save();
                }
            }

            MessageSlide_Selected.IsSelect = true;

            if (MessageSlide_Pressed.Index == 0)
            {
                MessageSlide_Selected.IntialPosition = MessageSlide_List_IntialPosition;
            }
            else
            {
                MessageSlide_Selected.IntialPosition = MessageSlide_List[MessageSlide_Pressed.Index - 1].IntialPosition + new Vector2(0, MessageSlide_List[MessageSlide_Pressed.Index - 1].SlideHeight);
            }

            // Row height is 46 plus the measured height of the wrapped text, but never less than
            // the normal row height; the 84-pixel strip is added at the end. For example, text
            // measuring 66 pixels gives 112, then 196 once the strip is added. A one-line body is
            // raised to 96, then 180.
            MessageSlide_Selected.SlideHeight = 46 + Convert.ToInt32(DroidSans_16_Regular.MeasureString(MessageSlide_Selected.Content).Y);
            if (MessageSlide_Selected.SlideHeight < MessageSlide_List_IntialHeight)
            {
                MessageSlide_Selected.SlideHeight = MessageSlide_List_IntialHeight;
            }

            MessageSlide_Selected.menuEntry_Delete = new MenuEntry(Message_Delete);
            // The button's Name holds the row index, which the selection handler parses to find
            // the row again.
            MessageSlide_Selected.menuEntry_Delete.Name = "" + MessageSlide_Pressed.Index;
            MessageSlide_Selected.menuEntry_Delete.Texture_Item = Message_Delete;
            MessageSlide_Selected.menuEntry_Delete.Texture_AlternateItem = Message_Delete_On;
            MessageSlide_Selected.menuEntry_Delete.AlternateTime = 60;

            // Only the base position is set here; Update repositions the buttons every frame from
            // this value, the scroll offset and the row height.
            MessageSlide_Selected.menuEntry_Delete.IntialPosition = MessageSlide_Selected.IntialPosition;
            MessageSlide_Selected.menuEntry_Delete.Position = MessageSlide_Selected.menuEntry_Delete.IntialPosition + new Vector2(0, -MessageSlide_List_Position_Y_Shift);
            MessageSlide_Selected.menuEntry_Delete.IsVisible = true;
            MessageSlide_Selected.menuEntry_Delete.Selected += new EventHandler<EventArgs>(message_Delete_Selected);

            // Invitation rows get a download button in the slot where other rows get a profile
            // button; both are drawn at the same offset in Update.
            if (messageItem.Type != "i")
            {
                MessageSlide_Selected.menuEntry_Profile = new MenuEntry(message_profile);
                MessageSlide_Selected.menuEntry_Profile.Name = "" + MessageSlide_Pressed.Index;
                MessageSlide_Selected.menuEntry_Profile.Texture_Item = message_profile;
                MessageSlide_Selected.menuEntry_Profile.Texture_AlternateItem = message_profile_on;
                MessageSlide_Selected.menuEntry_Profile.AlternateTime = 60;
                MessageSlide_Selected.menuEntry_Profile.IntialPosition = MessageSlide_Selected.IntialPosition;
                MessageSlide_Selected.menuEntry_Profile.Position = MessageSlide_Selected.menuEntry_Profile.IntialPosition + new Vector2(0, -MessageSlide_List_Position_Y_Shift);
                MessageSlide_Selected.menuEntry_Profile.IsVisible = true;
                MessageSlide_Selected.menuEntry_Profile.Selected += new EventHandler<EventArgs>(message_Profile_Selected);
            }
            else
            {
                MessageSlide_Selected.menuEntry_Download = new MenuEntry(message_download);
                MessageSlide_Selected.menuEntry_Download.Name = "" + MessageSlide_Pressed.Index;
                MessageSlide_Selected.menuEntry_Download.Texture_Item = message_download;
                MessageSlide_Selected.menuEntry_Download.Texture_AlternateItem = message_download_on;
                MessageSlide_Selected.menuEntry_Download.AlternateTime = 60;
                MessageSlide_Selected.menuEntry_Download.IntialPosition = MessageSlide_Selected.IntialPosition;
                MessageSlide_Selected.menuEntry_Download.Position = MessageSlide_Selected.menuEntry_Download.IntialPosition + new Vector2(0, -MessageSlide_List_Position_Y_Shift);
                MessageSlide_Selected.menuEntry_Download.IsVisible = true;
                MessageSlide_Selected.menuEntry_Download.Selected += new EventHandler<EventArgs>(message_Download_Selected);
            }
            // HandleInput subtracts these 84 pixels again when hit-testing an expanded row, so
            // taps on the button strip do not count as taps on the row.
            MessageSlide_Selected.SlideHeight += 84;
        }

        /// <summary>
        /// Collapses every expanded row, then restacks rows and recomputes the scroll limit, since
        /// collapsing shrinks them.
        /// </summary>
        public void MessageLayer_List_UnSelectAll()
        {
            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {
                for (int i = 0; i < MessageSlide_List.Count; i++)
                {
                    if (MessageSlide_List[i].IsSelect)
                    {
                        MessageLayer_List_UnSelect(MessageSlide_List[i]);
                    }
                }
            }

            MessageLayer_List_IntialPosition_Refresh();
            MessageLayer_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// Resets the row to the default size and drops its buttons. Callers must restack rows
        /// afterwards, because neighbouring rows still sit where the taller row ended.
        /// </summary>
        public void MessageLayer_List_UnSelect(MessageSlide inMessageLayer)
        {
            if (inMessageLayer == null)
            {
                return;
            }

            inMessageLayer.IsSelect = false;

            inMessageLayer.SlideWidth = MessageSlide_List_IntialWidth;
            inMessageLayer.SlideHeight = MessageSlide_List_IntialHeight;

            inMessageLayer.menuEntry_Delete = null;
            inMessageLayer.menuEntry_Profile = null;
            inMessageLayer.menuEntry_Download = null;
        }

        /// <summary>
        /// Deletes every displayed message in one server call, then empties the displayed lists.
        /// Nothing happens unless GameClient reports a logged-in connection.
        /// </summary>
        public void MessageLayer_List_Delete_All()
        {
            if (MessageSlide_List == null && MessageSlide_List.Count <= 0)
            {
                return;
            }

            if (!GameClient.IsConnectedLogined)
            {
                return;
            }

            long[] messageIds = new long[MessageItem_List.Count];
            for (int i = 0; i < MessageItem_List.Count; i++)
            {
                messageIds[i] = MessageItem_List[i].Id;
            }
            Config.gameClient.Message_Delete(messageIds);


            // Removing index 0 of the row, item and cache lists in step keeps them aligned, and
            // each pass lowers both page counters by one; for example, 15 displayed items take
            // both counters from 15 to 0. Removal stops when MessageItem_List is empty, so the
            // "More..." row, which is last, stays.
            while (MessageItem_List.Count > 0)
            {
                MessageSlide_List.RemoveAt(0);
                MessageItem_List.RemoveAt(0);
                MessageItem_List_Local.RemoveAt(0);
                MessageItem_List_More_ReferenceIndex--;
                MessageItem_List_More_Index--;
            }

            AEMobile.Android.GameFramework.StateManager.Shared.Set<List<MessageItem>>("MessageItem_List_Local_" + GameService.user.Id, MessageItem_List_Local);
            AEMobile.Android.GameFramework.StateManager.Shared.Save();

            MessageLayer_List_Refresh_Index();
            MessageLayer_List_IntialPosition_Refresh();
            MessageLayer_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// Deletes one message on the server and removes it from the displayed list, the cache and
        /// the rows at the same index, then renumbers and restacks the remaining rows. Nothing
        /// happens unless GameClient reports a logged-in connection.
        /// </summary>
        public void MessageLayer_List_Delete(MessageSlide inMessageLayer)
        {
            if (!GameClient.IsConnectedLogined)
            {
                return;
            }

            // The previous item takes over the deleted item's PreId so the chain stays linked and
            // later paging checks see no gap. For example, with 63 (PreId 60), 60 (PreId 57) and
            // 57, deleting 60 sets 63's PreId to 57.
            if (inMessageLayer.Index - 1 >= 0)
            {
                if (inMessageLayer.Index - 1 < MessageItem_List.Count)
                {
                    if (MessageItem_List[inMessageLayer.Index - 1] != null)
                    {
                        MessageItem_List[inMessageLayer.Index - 1].PreId = MessageItem_List[inMessageLayer.Index].PreId;
                    }
                }
            }

            long[] messageIds = new long[1];
            messageIds[0] = MessageItem_List[inMessageLayer.Index].Id;
            Config.gameClient.Message_Delete(messageIds);


            // Both lists are shortened at the same index, and both counters drop by one, so the
            // next page still starts right after the last displayed item.
            MessageItem_List.RemoveAt(inMessageLayer.Index);
            MessageItem_List_Local.RemoveAt(inMessageLayer.Index);
            MessageItem_List_More_ReferenceIndex--;
            MessageItem_List_More_Index--;


            AEMobile.Android.GameFramework.StateManager.Shared.Set<List<MessageItem>>("MessageItem_List_Local_" + GameService.user.Id, MessageItem_List_Local);
            AEMobile.Android.GameFramework.StateManager.Shared.Save();

            MessageSlide_List.Remove(inMessageLayer);

            MessageLayer_List_Refresh_Index();
            MessageLayer_List_IntialPosition_Refresh();
            MessageLayer_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// Opens the sender's profile as a popup screen over this one. The index must match a
        /// non-null displayed item and the client must report a logged-in connection; otherwise
        /// nothing happens.
        /// </summary>
        public void MessageLayer_List_Profile(MessageSlide inMessageLayer)
        {
            if ((inMessageLayer.Index) < 0 || inMessageLayer.Index + 1 > MessageItem_List.Count || MessageItem_List[inMessageLayer.Index] == null)
            {
                return;
            }

            if (!GameClient.IsConnectedLogined)
            {
                return;
            }

            MessageItem messageItem = MessageItem_List[inMessageLayer.Index];
            ProfileScreen nextScreen_FindPoker = new ProfileScreen();
            nextScreen_FindPoker.IsScreenPopUp = true;
            nextScreen_FindPoker.AEUserID = messageItem.SenderId;
            Popup(nextScreen_FindPoker);
        }

        /// <summary>
        /// For a game invitation, the app record is looked up by the item's BookMark. If it exists,
        /// its store page (the record's url) is opened; otherwise the user is told it is unavailable.
        /// </summary>
        public void MessageLayer_List_Download(MessageSlide inMessageLayer)
        {
            // The same index and login checks as the profile action guard the download action.
            if ((inMessageLayer.Index) < 0 || inMessageLayer.Index + 1 > MessageItem_List.Count || MessageItem_List[inMessageLayer.Index] == null)
            {
                return;
            }

            if (!GameClient.IsConnectedLogined)
            {
                return;
            }

            MessageItem messageItem = MessageItem_List[inMessageLayer.Index];
            // The app record is looked up on the web client by the item's BookMark converted to an
            // integer.
            AEApp aeApp_Updata = Config.webGameClient.AEApp_Get(Convert.ToInt32(messageItem.BookMark));

            if (aeApp_Updata != null)
            {
                // Intent.ParseUri turns the record's url into an Android Intent, and the game's
                // activity starts it.
                Intent i = Intent.ParseUri(aeApp_Updata.url, 0);
                Game.Activity.StartActivity(i);
            }
            else
            {
                // The alert is only queued here; the next Update shows it.
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "App is not available.";
            }

        }

        /// <summary>
        /// Restacks all rows from MessageSlide_List_IntialPosition, so each row starts where the
        /// previous one ends; for example, heights 96, 196 and 96 give Y values 76, 172 and 368.
        /// Row buttons receive their row's new base position, and Update adds the scroll offset and
        /// their offsets within the row.
        /// </summary>
        public void MessageLayer_List_IntialPosition_Refresh()
        {
            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {
                for (int i = 0; i < MessageSlide_List.Count; i++)
                {
                    if (i == 0)
                    {
                        MessageSlide_List[i].IntialPosition = MessageSlide_List_IntialPosition;
                    }
                    else
                    {
                        MessageSlide_List[i].IntialPosition = new Vector2(0, MessageSlide_List[i - 1].IntialPosition.Y + MessageSlide_List[i - 1].SlideHeight);
                    }

                    if (MessageSlide_List[i].menuEntry_Delete != null)
                    {
                        MessageSlide_List[i].menuEntry_Delete.IntialPosition = MessageSlide_List[i].IntialPosition;
                    }

                    if (MessageSlide_List[i].menuEntry_Profile != null)
                    {
                        MessageSlide_List[i].menuEntry_Profile.IntialPosition = MessageSlide_List[i].IntialPosition;
                    }

                    if (MessageSlide_List[i].menuEntry_Download != null)
                    {
                        MessageSlide_List[i].menuEntry_Download.IntialPosition = MessageSlide_List[i].IntialPosition;
                    }
                }
            }
        }

        /// <summary>
        /// The scroll limit is the total row height minus the visible list height of 800 - 76 = 724
        /// pixels, floored at 0. For example, ten 96-pixel rows total 960, giving 236; five rows
        /// total 480, so the result is negative and becomes 0, which means a short list cannot
        /// scroll.
        /// </summary>
        public void MessageLayer_Position_Y_Shift_Max_Refresh()
        {
            MessageSlide_List_Position_Y_Shift_Max = 0;
            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {

                MessageSlide_List_Position_Y_Shift_Max = MessageSlide_List[MessageSlide_List.Count - 1].IntialPosition.Y - MessageSlide_List[0].IntialPosition.Y
                    + MessageSlide_List[MessageSlide_List.Count - 1].SlideHeight;
            }

            MessageSlide_List_Position_Y_Shift_Max -= (800 - MessageSlide_List_IntialPosition.Y);
            if (MessageSlide_List_Position_Y_Shift_Max <= 0)
            {
                MessageSlide_List_Position_Y_Shift_Max = 0;
            }
        }

        /// <summary>
        /// Wraps the text, keeps only the first line, and, when more lines followed, trims
        /// characters until that line plus "..." fits maxWidth.
        /// </summary>
        public string MessageContent_Get_Oneline(string inString, SpriteFont inSpriteFont, int maxWidth)
        {
            string tempString = "";
            string tempMessageContent = MessageContent_Get(inString, inSpriteFont, maxWidth);
            string[] strs = tempMessageContent.Split(new string[] { "\n" }, StringSplitOptions.None);
            if (strs != null)
            {
                string contentText = "";
                if (strs.Length > 0)
                {
                    contentText = strs[0];
                }

                if (strs.Length > 1)
                {
                    while (inSpriteFont.MeasureString(contentText + "...").X > maxWidth)
                    {
                        contentText = contentText.Substring(0, contentText.Length - 1);
                    }

                    contentText = contentText + "...";
                }

                tempString = contentText;
            }

            return tempString;
        }

        /// <summary>
        /// Wraps the text and keeps two lines. When a third line existed, the second is trimmed
        /// until it fits with "..." appended. Single-line input still gets a "\n" followed by an
        /// empty second line.
        /// </summary>
        public string MessageContent_Get_Twoline(string inString, SpriteFont inSpriteFont, int maxWidth)
        {
            string tempString = "";
            string tempMessageContent = MessageContent_Get(inString, inSpriteFont, maxWidth);
            string[] strs = tempMessageContent.Split(new string[] { "\n" }, StringSplitOptions.None);
            if (strs != null)
            {
                string contentText1 = "";
                if (strs.Length > 0)
                {
                    contentText1 = strs[0]; 
                }

                string contentText2 = "";
                if (strs.Length > 1)
                {
                    contentText2 = strs[1];
                }
                if (strs.Length > 2)
                {
                    while (inSpriteFont.MeasureString(contentText2 + "...").X > maxWidth)
                    {
                        contentText2 = contentText2.Substring(0, contentText2.Length - 1);
                    }

                    contentText2 = contentText2 + "...";
                }

                tempString = contentText1 +"\n"+contentText2;
            }

            return tempString;
        }

        /// <summary>
        /// Word-wraps each input line to maxWidth by summing per-character widths, keeping the
        /// existing line breaks. Characters the font cannot measure become '*'. On overflow, the
        /// line is cut before the word that overflowed and scanning resumes at that word; a line
        /// with no earlier word start is cut just before the overflowing character. Lines are
        /// joined with "\n", and an empty input line stays empty.
        /// </summary>
        public string MessageContent_Get(string inString, SpriteFont inSpriteFont, int maxWidth)
        {
            string result = "";

            string[] strs = inString.Split(new string[] { "\n" }, StringSplitOptions.None);
            if (strs != null && strs.Length > 0)
            {
                for (int i = 0; i < strs.Length; i++)
                {
                    string contentText = "";
                    string tempString = "";
                    tempString = strs[i];

                    int count = 0;
                    // blank_DownLoad is true at the start of a line and after each space. The
                    // first non-space character after it records lastBlankIndex, the position
                    // within the current line where the latest word starts.
                    bool blank_DownLoad = true;
                    int lastBlankIndex = 0;
                    string tempCaculate = "";

                    float tempCaculate_Width = 0;

                    char[] cs = tempString.ToCharArray();
                    if (cs != null && cs.Length > 0)
                    {
                        for (int index = 0; index < cs.Length; index++)
                        {
                            try
                            {
                                inSpriteFont.MeasureString(cs[index].ToString());
                            }
                            catch (Exception exx)
                            {
                                cs[index] = '*';
                            }

                            tempCaculate = tempCaculate + cs[index].ToString();
                            tempCaculate_Width = tempCaculate_Width + (inSpriteFont.MeasureString(cs[index].ToString())).X;

                            if (cs[index].ToString() == " ")
                            {
                                blank_DownLoad = true;
                            }

                            if (blank_DownLoad)
                            {
                                if (tempCaculate_Width <= maxWidth)
                                {
                                    if (cs[index].ToString() != " ")
                                    {
                                        lastBlankIndex = count;
                                    }
                                }
                                else
                                {
                                    // A character that overflows right after a space starts a new
                                    // word, so the break is placed just before it rather than at
                                    // an earlier word.
                                    if ((index - 1) >= 0)
                                    {
                                        if (cs[index - 1].ToString() == " ")
                                        {
                                            lastBlankIndex = count;
                                        }
                                    }
                                }
                            }

                            if (cs[index].ToString() != " ")
                            {
                                blank_DownLoad = false;
                            }

                            if (tempCaculate_Width > maxWidth)
                            {
                                // Hard break: the overflowing character is dropped from this line
                                // and index-- makes the loop read it again as the first character
                                // of the next line. Example with 10-pixel characters and maxWidth
                                // 60: "abcdefgh" becomes "abcdef\ngh".
                                if (lastBlankIndex == 0)
                                {
                                    tempCaculate = tempCaculate.Substring(0, tempCaculate.Length - 1);
                                    contentText = contentText + tempCaculate + "\n";
                                    index--;

                                    count = 0;
                                    blank_DownLoad = true;
                                    lastBlankIndex = 0;
                                    tempCaculate = "";

                                    tempCaculate_Width = 0;
                                }
                                else
                                {
                                    try
                                    {
                                        tempCaculate = tempCaculate.Substring(0, lastBlankIndex);
                                    }
                                    catch (Exception exx)
                                    {
                                        tempCaculate = "";
                                    }

                                    contentText = contentText + tempCaculate + "\n";
                                    // Rewinds so the loop's increment lands on the first character
                                    // of the cut word. Example with 10-pixel characters and
                                    // maxWidth 60: at 'w' in "hello world", count is 6 and
                                    // lastBlankIndex is 6, so "hello " is emitted, index becomes
                                    // 5, and scanning restarts at 'w', giving "hello \nworld".
                                    index = index - (count - lastBlankIndex) - 1;

                                    count = 0;
                                    blank_DownLoad = true;
                                    lastBlankIndex = 0;
                                    tempCaculate = "";

                                    tempCaculate_Width = 0;
                                }
                            }
                            else
                            {
                                // The last segment of a line is appended only here, when the final
                                // character fits; an overflow on the final character goes through
                                // the rewind above and reaches this branch again.
                                if (index >= (cs.Length - 1))
                                {
                                    contentText = contentText + tempCaculate;
                                }

                                count++;
                            }
                        }
                    }

                    if (i < (strs.Length - 1))
                    {
                        result = result + contentText + "\n";
                    }
                    else
                    {
                        result = result + contentText;
                    }
                }
            }

            return result;
        }



        #endregion


        #region Update and Draw
        /// <summary>
        /// Handles each touch in design coordinates. A press picks the row under the finger and
        /// presses the first enabled button hit; a move marks a drag; a release toggles the pressed
        /// row and selects any button still pressed under the finger. isTouchOwned_Template is
        /// local, so it only stops further checks within this call. Only the base screen's result
        /// is returned.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool isTouchOwned = false;

            bool isTouchOwned_Template = false;

            isTouchOwned = base.HandleInput(input);

            var touchLocations = input.TouchState;
            foreach (TouchLocation touchLocation in touchLocations)
            {
                // Inverting TransformMatrix maps screen pixels back to the 480x800 design space
                // that every hit test and row position here uses.
                Vector2 location = Vector2.Transform(touchLocation.Position, Matrix.Invert(TransformMatrix));

                Vector2 v2 = Vector2.Transform(touchLocation.Position, Matrix.Invert(TransformMatrix));
                Point locationPoint = new Point((int)(v2.X), (int)(v2.Y));

                switch (touchLocation.State)
                {
                    case TouchLocationState.Pressed:
                        {
                            #region Check MessageLayer_List Pressed (Touch Down)
                            // Scrolling is enabled only when the press lands inside the list area.
                            if (!isPop && location.Y > MessageSlide_List_IntialPosition.Y && location.Y < 800)
                            {
                                MessageSlide_List_Position_Y_Shift_Enable = true;
                            }
                            else
                            {
                                MessageSlide_List_Position_Y_Shift_Enable = false;
                            }

                            // A new press inside the list stops any running fling and restarts
                            // drag tracking.
                            if (MessageSlide_List_Position_Y_Shift_Enable)
                            {
                                Message_Animation_Imtial();
                            }

                            if (!isPop && location.Y >= MessageSlide_List_IntialPosition.Y && location.Y <= 800)
                            {
                                if (MessageSlide_List != null && MessageSlide_List.Count > 0)
                                {
                                    for (int i = 0; i < MessageSlide_List.Count; i++)
                                    {
                                        MessageSlide messageLayer_Checked = MessageSlide_List[i];

                                        // Only rows whose scrolled top lies between one row height
                                        // above the list start and the screen bottom are tested.
                                        if (messageLayer_Checked.IntialPosition.Y - MessageSlide_List_Position_Y_Shift
                                            >= (MessageSlide_List_IntialPosition.Y - MessageSlide_List_IntialHeight)
                                            && messageLayer_Checked.IntialPosition.Y - MessageSlide_List_Position_Y_Shift <= 800)
                                        {
                                            int messageLayer_SlideHeight_Check = 0;
                                            // An expanded row is hit-tested without its 84-pixel
                                            // button strip, so a tap on its buttons does not also
                                            // toggle the row on release.
                                            if (!messageLayer_Checked.IsSelect)
                                            {
                                                messageLayer_SlideHeight_Check = messageLayer_Checked.SlideHeight;
                                            }
                                            else
                                            {
                                                messageLayer_SlideHeight_Check = messageLayer_Checked.SlideHeight - 84;
                                            }

                                            // The rectangle is passed as its centre, the row's
                                            // scrolled top-left plus half its size, together with
                                            // its width and height.
                                            if (Config.isPointInRectangle(messageLayer_Checked.IntialPosition - new Vector2(0, MessageSlide_List_Position_Y_Shift) + new Vector2(messageLayer_Checked.SlideWidth, messageLayer_SlideHeight_Check) / 2, 0, messageLayer_Checked.SlideWidth, messageLayer_SlideHeight_Check, location))
                                            {
                                                MessageSlide_Pressed = messageLayer_Checked;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Check Button_MenuEntry
                            if (!isPop)
                            {
                                if (!isTouchOwned_Template)
                                {
                                    // Screen-level buttons are checked first. The first hit clears
                                    // the input, is marked pressed and plays the click sound, and
                                    // the flag stops the popup and later checks.
                                    for (int i = 0; i < menuEntries.Count; i++)
                                    {
                                        MenuEntry item = menuEntries[i];

                                        if (item.IsVisible && item.Type != "Disable" && item.HitBounds.Contains(locationPoint))
                                        {
                                            input.Clear();

                                            item.isPressed = true;
                                            MenuEntry_Sound();
                                            isTouchOwned_Template = true;
                                            break;
                                        }
                                    }

                                    // Row buttons are checked next. A break leaves only the row
                                    // loop; selection happens on release, when the button is still
                                    // under the finger.
                                    if (MessageSlide_List != null && MessageSlide_List.Count > 0)
                                    {
                                        for (int j = 0; j < MessageSlide_List.Count; j++)
                                        {
                                            MessageSlide messageSlide = MessageSlide_List[j];



                                            if (messageSlide.menuEntry_Delete != null)
                                            {
                                                MenuEntry item = messageSlide.menuEntry_Delete;
                                                if (!item.IsVisible || item.Type == "Disable")
                                                {
                                                    continue;
                                                }
                                                if (item.HitBounds.Contains(locationPoint))
                                                {
                                                    input.Clear();
                                                    item.isPressed = true;
                                                    MenuEntry_Sound();
                                                    isTouchOwned_Template = true;
                                                    break;
                                                }
                                            }

                                            if (messageSlide.menuEntry_Profile != null)
                                            {
                                                MenuEntry item = messageSlide.menuEntry_Profile;
                                                if (!item.IsVisible || item.Type == "Disable")
                                                {
                                                    continue;
                                                }
                                                if (item.HitBounds.Contains(locationPoint))
                                                {
                                                    input.Clear();
                                                    item.isPressed = true;
                                                    MenuEntry_Sound();
                                                    isTouchOwned_Template = true;
                                                    break;
                                                }
                                            }

                                            if (messageSlide.menuEntry_Download != null)
                                            {
                                                MenuEntry item = messageSlide.menuEntry_Download;
                                                if (item.IsVisible && item.Type != "Disable" && item.HitBounds.Contains(locationPoint))
                                                {
                                                    input.Clear();
                                                    item.isPressed = true;
                                                    MenuEntry_Sound();
                                                    isTouchOwned_Template = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // While the popup is up, only its own buttons can be pressed.
                                if (!isTouchOwned_Template)
                                {
                                    #region MenuEntry_Pop
                                    for (int i = 0; i < menuEntries_Pop.Count; i++)
                                    {
                                        MenuEntry item = menuEntries_Pop[i];

                                        if (item.IsVisible && item.Type != "Disable" && item.HitBounds.Contains(locationPoint))
                                        {
                                            input.Clear();

                                            item.isPressed = true;
                                            MenuEntry_Sound();
                                            isTouchOwned_Template = true;
                                            break;
                                        }
                                    }
                                    #endregion
                                }
                            }
                            #endregion

                            // Both positions are set to the press point so the first move's delta
                            // is measured from where the finger went down.
                            LocationPosition = location;
                            PreLocationPosition = LocationPosition;
                            break;
                        }
                    case TouchLocationState.Moved:
                        {
                            #region Check MessageLayer_List Pressed (Touch Move)
                            // A move inside the list band marks a drag; ProcessUpdate reads the
                            // position change each frame and scrolls by it.
                            if (!isPop && location.Y >= MessageSlide_List_IntialPosition.Y && location.Y <= 800)
                            {
                                MessageSlide_List_Position_Y_Shift_Enable = true;
                            }
                            else
                            {
                                MessageSlide_List_Position_Y_Shift_Enable = false;
                            }

                            if (MessageSlide_List_Position_Y_Shift_Enable)
                            {
                                IsMoved_Message = true;
                                IsReleased_Message = false;
                            }
                            LocationPosition = location;
                            #endregion
                            break;
                        }
                    case TouchLocationState.Released:
                        {
                            // Lifting the finger ends the drag, and ProcessUpdate switches to
                            // fling and bounce handling.
                            IsPressed_Message = false;
                            IsMoved_Message = false;
                            IsReleased_Message = true;

                            if (!isTouchOwned_Template && !isPop)
                            {
                                #region Check MessageLayer_List Pressed (Check Selected)
                                // The pressed row is toggled only if the finger is lifted inside
                                // that same row. A drag past 20 pixels has already cleared
                                // MessageSlide_Pressed, so scrolling never opens a row. Either
                                // way, rows are restacked afterwards because the toggled row
                                // changed height.
                                if (MessageSlide_Pressed != null)
                                {
                                    int messageLayer_SlideHeight_Check = 0;
                                    if (!MessageSlide_Pressed.IsSelect)
                                    {
                                        messageLayer_SlideHeight_Check = MessageSlide_Pressed.SlideHeight;
                                    }
                                    else
                                    {
                                        messageLayer_SlideHeight_Check = MessageSlide_Pressed.SlideHeight - 84;
                                    }

                                    if (Config.isPointInRectangle(MessageSlide_Pressed.IntialPosition - new Vector2(0, MessageSlide_List_Position_Y_Shift) + new Vector2(MessageSlide_Pressed.SlideWidth, messageLayer_SlideHeight_Check) / 2, 0, MessageSlide_Pressed.SlideWidth, messageLayer_SlideHeight_Check, location))
                                    {
                                        if (!MessageSlide_Pressed.IsSelect)
                                        {
                                            MessageLayer_List_Select();
                                            MessageLayer_List_IntialPosition_Refresh();
                                            MessageLayer_Position_Y_Shift_Max_Refresh();
                                        }
                                        else
                                        {
                                            MessageLayer_List_UnSelect(MessageSlide_Pressed);
                                            isTouchOwned_Template = true;
                                            MessageLayer_List_IntialPosition_Refresh();
                                            MessageLayer_Position_Y_Shift_Max_Refresh();
                                        }
                                    }

                                    MessageSlide_Pressed = null;
                                }

                                #endregion
                            }





                            #region MenuEntry
                            // A screen button is selected only if it was pressed, is not yet
                            // selected and the finger is still over it; any other button is reset,
                            // which cancels a press that slid off.
                            for (int j = 0; j < menuEntries.Count; j++)
                            {
                                MenuEntry Item = menuEntries[j];

                                if (Item.HitBounds.Contains(locationPoint))
                                {

                                    if (!Item.isSelected && Item.isPressed)
                                    {
                                        input.Clear();
                                        OnSelectEntry(j);
                                        break;
                                    }
                                    else
                                    {
                                        Item.IntialMenuEntry();
                                    }
                                }
                                else
                                {
                                    Item.IntialMenuEntry();
                                }
                            }

                            // Row buttons follow the same release rule, but set isSelected
                            // directly instead of calling OnSelectEntry.
                            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
                            {
                                for (int i = 0; i < MessageSlide_List.Count; i++)
                                {
                                    MessageSlide messageSlide = MessageSlide_List[i];



                                    if (messageSlide.menuEntry_Delete != null)
                                    {
                                        MenuEntry item = messageSlide.menuEntry_Delete;
                                        if (item.HitBounds.Contains(locationPoint))
                                        {
                                            if (!item.isSelected && item.isPressed)
                                            {
                                                input.Clear();
                                                item.isSelected = true;
                                                break;
                                            }
                                            else
                                            {
                                                item.IntialMenuEntry();
                                            }
                                        }
                                        else
                                        {
                                            item.IntialMenuEntry();
                                        }
                                    }

                                    if (messageSlide.menuEntry_Profile != null)
                                    {
                                        MenuEntry item = messageSlide.menuEntry_Profile;
                                        if (item.HitBounds.Contains(locationPoint))
                                        {
                                            if (!item.isSelected && item.isPressed)
                                            {
                                                input.Clear();
                                                item.isSelected = true;
                                                break;
                                            }
                                            else
                                            {
                                                item.IntialMenuEntry();
                                            }
                                        }
                                        else
                                        {
                                            item.IntialMenuEntry();
                                        }
                                    }

                                    if (messageSlide.menuEntry_Download != null)
                                    {
                                        MenuEntry item = messageSlide.menuEntry_Download;
                                        if (item.HitBounds.Contains(locationPoint))
                                        {
                                            if (!item.isSelected && item.isPressed)
                                            {
                                                input.Clear();
                                                item.isSelected = true;
                                                break;
                                            }
                                            else
                                            {
                                                item.IntialMenuEntry();
                                            }
                                        }
                                        else
                                        {
                                            item.IntialMenuEntry();
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region MenuEntry_Pop
                            // Popup buttons use the same release rule through OnSelectEntry_Pop.
                            for (int j = 0; j < menuEntries_Pop.Count; j++)
                            {
                                MenuEntry Item = menuEntries_Pop[j];

                                if (Item.HitBounds.Contains(locationPoint))
                                {

                                    if (!Item.isSelected && Item.isPressed)
                                    {
                                        input.Clear();
                                        OnSelectEntry_Pop(j);
                                        break;
                                    }
                                    else
                                    {
                                        Item.IntialMenuEntry();
                                    }
                                }
                                else
                                {
                                    Item.IntialMenuEntry();
                                }
                            }
                            #endregion

                            LocationPosition = location;
                            break;
                        }
                }//switch (touchLocation.State)

            }//foreach

            return isTouchOwned;
        }

        /// <summary>
        /// From a popup, the back key closes this screen and asks the client for the new-message
        /// count from the newest cached Id; otherwise it navigates to MyProfileScreen.
        /// </summary>
        protected void OnCancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (IsScreenPopUp)
            {
                ExitScreen();

                Config.gameClient.Message_NewCount(MessageItem_List_Local_Item0_Id, -1);
            }
            else
            {
                Navigate(new MyProfileScreen());
            }
        }

        /// <summary>
        /// Delete-all is ignored until the newer-items request has finished and while a page
        /// request is waiting. With no displayed messages it queues an alert; otherwise it asks for
        /// confirmation, unless the Guide is visible, and OK runs MessageLayer_List_Delete_All.
        /// </summary>
        private void Delete_All_MenuEntry_Selected(object sender, EventArgs e)
        {
            if (!MessageItem_List_Local_GetLastestItems_Sucessful)
            {
                return;
            }

            if (MessageItem_List_More)
            {
                return;
            }

            if (MessageItem_List == null || MessageItem_List.Count <= 0)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "There is no message to delete.";
                return;
            }

            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(Game.Activity);
                alert.SetTitle("Alert");
                alert.SetMessage("Do you want to delete all the messages?");
                alert.SetPositiveButton("OK", DeleteMessage_OK);
                alert.SetNegativeButton("Cancel", DeleteMessage_Cancel);
                alert.Show();
            }
        }
        /// <summary>
        /// Confirmation from the delete-all dialog.
        /// </summary>
        public void DeleteMessage_OK(object sender, DialogClickEventArgs e)
        {
            MessageLayer_List_Delete_All();
        }
        /// <summary>
        /// Cancelling the delete-all dialog leaves everything as it was.
        /// </summary>
        public void DeleteMessage_Cancel(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// Completion callback for a Guide message box: pressing the first button (index 0) deletes
        /// all messages, and a dismissed box returns null and does nothing.
        /// </summary>
        public void RemoveFriend_Confirm(IAsyncResult inIAsyncResult)
        {
            if (inIAsyncResult.IsCompleted)
            {
                int? choice = Microsoft.Xna.Framework.GamerServices.Guide.EndShowMessageBox(inIAsyncResult);
                if (choice != null && choice == 0)
                {
                    MessageLayer_List_Delete_All();
                }
            }
        }

        /// <summary>
        /// The button's Name holds its row index, set by MessageLayer_List_Select and renumbered by
        /// MessageLayer_List_Refresh_Index. A Name that does not parse, or an index outside the row
        /// list, does nothing.
        /// </summary>
        private void message_Delete_Selected(object sender, EventArgs e)
        {
            MenuEntry menuEntry = sender as MenuEntry;
            int tempIndex = -1;
            try
            {
                tempIndex = Convert.ToInt32(menuEntry.Name);
            }
            catch (Exception exx)
            {
                tempIndex = -1;
            }

            MessageSlide messageSlide = null;
            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {
                if (tempIndex >= 0 && tempIndex < MessageSlide_List.Count)
                {
                    messageSlide = MessageSlide_List[tempIndex];
                }
            }

            if (messageSlide != null)
            {
                MessageLayer_List_Delete(messageSlide);
            }
        }

        /// <summary>
        /// Finds the row from the profile button's Name, the same way the delete handler does, and
        /// opens the sender's profile.
        /// </summary>
        private void message_Profile_Selected(object sender, EventArgs e)
        {
            MenuEntry menuEntry = sender as MenuEntry;
            int tempIndex = -1;
            try
            {
                tempIndex = Convert.ToInt32(menuEntry.Name);
            }
            catch (Exception exx)
            {
                tempIndex = -1;
            }

            MessageSlide messageSlide = null;
            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {
                if (tempIndex >= 0 && tempIndex < MessageSlide_List.Count)
                {
                    messageSlide = MessageSlide_List[tempIndex];
                }
            }

            if (messageSlide != null)
            {
                MessageLayer_List_Profile(messageSlide);
            }
        }

        /// <summary>
        /// Finds the row from the download button's Name and opens the invitation's app link.
        /// </summary>
        private void message_Download_Selected(object sender, EventArgs e)
        {
            MenuEntry menuEntry = sender as MenuEntry;
            int tempIndex = -1;
            try
            {
                tempIndex = Convert.ToInt32(menuEntry.Name);
            }
            catch (Exception exx)
            {
                tempIndex = -1;
            }

            MessageSlide messageSlide = null;
            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {
                if (tempIndex >= 0 && tempIndex < MessageSlide_List.Count)
                {
                    messageSlide = MessageSlide_List[tempIndex];
                }
            }

            if (messageSlide != null)
            {
                MessageLayer_List_Download(messageSlide);
            }
        }

        /// <summary>
        /// Shows the spinner popup for up to 6000 ms; Draw counts this down and dismisses the popup
        /// at zero unless a reply dismisses it sooner.
        /// </summary>
        public void LoadingPop()
        {
            IntialPop();
            isPop = true;
            isPop_Loading = true;
            isPop_Loading_Delay = 6000;
        }

        /// <summary>
        /// Runs paging and scrolling first, so the row buttons repositioned afterwards use this
        /// frame's scroll offset.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
	        base.Update(elapsedTime, totalTime);
            ProcessUpdate(elapsedTime);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Update(elapsedTime, totalTime);
            }

            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {
                for (int i = 0; i < MessageSlide_List.Count; i++)
                {
                    MessageSlide messageSlide = MessageSlide_List[i];

                    if (messageSlide.menuEntry_Delete != null)
                    {
                        MenuEntry item = messageSlide.menuEntry_Delete;
                        // Buttons sit in the 84-pixel strip, 70 pixels above the row's bottom
                        // edge. Delete is 13 pixels from the left, and profile or download 244.
                        // For a 196-pixel row at scroll 0, they sit 126 pixels below the row's
                        // top.
                        item.Position = item.IntialPosition - new Vector2(0, MessageSlide_List_Position_Y_Shift)
                            + new Vector2(13, messageSlide.SlideHeight - 70);
                        item.Update(elapsedTime, totalTime);
                    }

                    if (messageSlide.menuEntry_Profile != null)
                    {
                        MenuEntry item = messageSlide.menuEntry_Profile;
                        item.Position = item.IntialPosition - new Vector2(0, MessageSlide_List_Position_Y_Shift)
                            + new Vector2(244, messageSlide.SlideHeight - 70);
                        item.Update(elapsedTime, totalTime);
                    }

                    if (messageSlide.menuEntry_Download != null)
                    {
                        MenuEntry item = messageSlide.menuEntry_Download;
                        item.Position = item.IntialPosition - new Vector2(0, MessageSlide_List_Position_Y_Shift)
                            + new Vector2(244, messageSlide.SlideHeight - 70);
                        item.Update(elapsedTime, totalTime);
                    }
                }
            }

            #region Pop MenuEnter_Update
            for (int i = 0; i < menuEntries_Pop.Count; i++)
            {
                menuEntries_Pop[i].Update(elapsedTime, totalTime);
            }
            #endregion

            #region Pop Message
            PreLocationPosition = LocationPosition;
            // A queued alert is shown once, then the fields are cleared so it does not reappear
            // next frame. It waits while the Guide is visible.
            if (!string.IsNullOrEmpty(ShowMessage_Title) && (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible))
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(Game.Activity);
                alert.SetTitle(ShowMessage_Title);
                alert.SetMessage(ShowMessage_Content);
                alert.SetPositiveButton("OK", OkClicked);
                alert.Show();

                ShowMessage_Title = "";
                ShowMessage_Content = "";
            }
            #endregion
        }

        /// <summary>
        /// OK on a queued alert only closes it.
        /// </summary>
        private void OkClicked(object sender, DialogClickEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Drives the request timeouts, paging and scrolling each frame. The steps run in order, so
        /// a timeout, a page request and the resulting cache copy can all finish in the same frame.
        /// </summary>
        public void ProcessUpdate(TimeSpan elapsedTime)
        {
            if (!MessageItem_List_Local_GetLastestItems_Sucessful)
            {
                // If no reply arrives within 6000 ms, the newer-items request counts as done,
                // paging starts from the cache, and the spinner is restarted for the page load.
                if (MessageItem_List_Local_GetLastestItems_Delay < 6000)
                {
                    MessageItem_List_Local_GetLastestItems_Delay = MessageItem_List_Local_GetLastestItems_Delay + elapsedTime.Milliseconds;
                }
                else
                {
                    MessageItem_List_Local_GetLastestItems_Sucessful = true;
                    MessageItem_List_Local_GetLastestItems_Delay = 0;

                    IntialPop();
                    MessageItem_List_More = true;
                    LoadingPop();

                }
            }

            if (MessageItem_List_Local_GetLastestItems_Sucessful && MessageItem_List_More)
            {
                MessageItem_List_GetLocalServer_After();
            }

            // Timeout for an older-items request: after 6000 ms the waiting flag is cleared and
            // the page is taken from the cache, the same as when the reply arrives after the
            // timeout.
            if (MessageItem_List_More_FromServer)
            {
                if (MessageItem_List_More_FromServerDelay < 6000)
                {
                    MessageItem_List_More_FromServerDelay = MessageItem_List_More_FromServerDelay + elapsedTime.Milliseconds;
                }
                else
                {
                    MessageItem_List_More_FromServer = false;
                    MessageItem_List_More_FromServerDelay = 0;

                    IntialPop();
                    MessageItem_List_More_Local = true;

                }
            }

            if (MessageItem_List_More_Local)
            {
                MessageItem_List_GetLocal_AfterItems();
            }

            #region MessageLayer_List
            if (IsMoved_Message)
            {
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    // Scroll moves opposite to the finger: moving from Y 500 to 480 adds 20 to the
                    // shift, bringing later rows up. Past 20 pixels of total movement the pressed
                    // row is released.
                    IsMoved_Flag_Shift_Message = IsMoved_Flag_Shift_Message + (-(LocationPosition.Y - PreLocationPosition.Y));
                    if (Math.Abs(IsMoved_Flag_Shift_Message) > 20)
                    {
                        if (!IsMoved_Flag_Message)
                        {
                            IsMoved_Flag_Message = true;
                            MessageLayer_List_UnPressed();
                        }
                    }
                    MessageSlide_List_Position_Y_Shift = MessageSlide_List_Position_Y_Shift + (-(LocationPosition.Y - PreLocationPosition.Y));

                    // Speed is this frame's movement divided by 1.2 times the frame time in
                    // seconds; for example, 20 pixels in 16 ms gives about 1042 pixels per second.
                    // It is clamped to ±1600, and speeds under 200 become 0, so slow drags do not
                    // fling. A 0 ms frame divides to infinity, and the clamp turns that into
                    // ±1600.
                    IsMoved_Speed_Message = -(LocationPosition.Y - PreLocationPosition.Y) / Convert.ToSingle((elapsedTime.Milliseconds * 0.001f * 1.2));
                    if (IsMoved_Speed_Message > 1600)
                    {
                        IsMoved_Speed_Message = 1600;
                    }
                    if (IsMoved_Speed_Message < -1600)
                    {
                        IsMoved_Speed_Message = -1600;
                    }


                    if (Math.Abs(IsMoved_Speed_Message) < 200)
                    {
                        IsMoved_Speed_Message = 0;
                    }
                }

                // While dragging, the list may overshoot by up to 100 pixels past either end; the
                // bounce below pulls it back after release.
                if (MessageSlide_List_Position_Y_Shift < -100)
                {
                    MessageSlide_List_Position_Y_Shift = -100;
                }

                if (MessageSlide_List_Position_Y_Shift > (MessageSlide_List_Position_Y_Shift_Max + 100))
                {
                    MessageSlide_List_Position_Y_Shift = MessageSlide_List_Position_Y_Shift_Max + 100;
                }
            }
            else
            {
                // After release, speed decays toward 0 by 200 pixels per second every second while
                // the shift advances by speed times frame time. For example, a 1000 pixels per
                // second fling stops after 5 seconds, having travelled about 2500 pixels.
                if (IsMoved_Speed_Message > 0)
                {
                    IsMoved_Speed_Message = IsMoved_Speed_Message - elapsedTime.Milliseconds * 0.001f * 200;
                    if (IsMoved_Speed_Message < 0)
                    {
                        IsMoved_Speed_Message = 0;
                    }
                }
                if (IsMoved_Speed_Message < 0)
                {
                    IsMoved_Speed_Message = IsMoved_Speed_Message + elapsedTime.Milliseconds * 0.001f * 200;
                    if (IsMoved_Speed_Message > 0)
                    {
                        IsMoved_Speed_Message = 0;
                    }
                }

                MessageSlide_List_Position_Y_Shift = MessageSlide_List_Position_Y_Shift + IsMoved_Speed_Message * elapsedTime.Milliseconds * 0.001f;
                // Past the top, any upward motion is stopped and the shift eases back toward 0 at
                // 200 pixels per second; the block below does the same toward Shift_Max at the
                // bottom.
                if (MessageSlide_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed_Message < 0)
                    {
                        IsMoved_Speed_Message = 0;
                    }

                    MessageSlide_List_Position_Y_Shift = MessageSlide_List_Position_Y_Shift + elapsedTime.Milliseconds * 0.001f * 200;
                    if (MessageSlide_List_Position_Y_Shift > 0)
                    {
                        MessageSlide_List_Position_Y_Shift = 0;
                    }
                }

                if (MessageSlide_List_Position_Y_Shift > MessageSlide_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed_Message > 0)
                    {
                        IsMoved_Speed_Message = 0;
                    }

                    MessageSlide_List_Position_Y_Shift = MessageSlide_List_Position_Y_Shift - elapsedTime.Milliseconds * 0.001f * 200;
                    if (MessageSlide_List_Position_Y_Shift < MessageSlide_List_Position_Y_Shift_Max)
                    {
                        MessageSlide_List_Position_Y_Shift = MessageSlide_List_Position_Y_Shift_Max;
                    }
                }
            }


            #endregion

            // Consuming the position here means the next frame scrolls only by new movement.
            PreLocationPosition = LocationPosition;
        }

        /// <summary>
        /// Draws the title bar, then the message rows clipped below the title, then the screen
        /// buttons, the row buttons and, while the popup is up, the spinner and popup buttons. The
        /// popup countdown also runs here, so its timing follows drawn frames.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Once the countdown reaches 0, a loading popup is dismissed even if its request never
            // answered.
            if (isPop_Loading_Delay > 0)
            {
                isPop_Loading_Delay = isPop_Loading_Delay - elapsedTime.Milliseconds;
            }
            if (isPop_Loading_Delay <= 0)
            {
                if (isPop)
                {
                    if (isPop_Loading)
                        IntialPop();
                }
            }


            #region Umbrella
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            spriteBatch.Draw(blank, new Vector2(480, 800) / 2, new Rectangle(0, 0, 480, 800), Color_ContentBgNormal, 0.0f, new Vector2(480, 800) / 2, Config.Scale, SpriteEffects.None, 0.0f);

            // The title shadow is drawn only while the list has fling speed.
            if (Math.Abs(IsMoved_Speed_Message) > 0)
            {
                spriteBatch.Draw(Message_Title_bg_Shadow, new Vector2(0, MessageSlide_List_IntialPosition.Y - 6), new Rectangle(0, 0, Message_Title_bg_Shadow.Width, Message_Title_bg_Shadow.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            }
            spriteBatch.Draw(Message_Title_bg, new Vector2(0, 0), new Rectangle(0, 0, Message_Title_bg.Width, Message_Title_bg.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

            spriteBatch.Draw(Message_Title_Icon, new Vector2(20, 22), new Rectangle(0, 0, Message_Title_Icon.Width, Message_Title_Icon.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(Arial_31_Font, "Message", new Vector2(82, 16), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);

            spriteBatch.End();
            #endregion

            #region   Message_List
            // The scissor rectangle clips list drawing to the area below the title bar (design Y
            // 70 to 800, scaled by AEGame.min), so rows scrolled upward disappear under the title.
            spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle((int)(0 * Config.widthMin), (int)(70 * AEGame.min), (int)((480) * AEGame.min), (int)((730) * AEGame.min));
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, TransformMatrix);

            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {
                for (int i = 0; i < MessageSlide_List.Count; i++)
                {
                    bool isMore = false;

                    MessageSlide messageSlide = MessageSlide_List[i];

                    if (messageSlide.Name == "messageSlide_More")
                    {
                        isMore = true;
                    }

                    MessageItem messageItem = null;
                    if (!isMore && i + 1 <= MessageItem_List.Count)
                    {
                        messageItem = MessageItem_List[i];
                    }

                    bool isPressed = false;
                    if (MessageSlide_Pressed != null && messageSlide == MessageSlide_Pressed)
                    {
                        isPressed = true;
                    }

                    bool isSelected = false;
                    if (messageSlide.IsSelect)
                    {
                        isSelected = true;
                    }

                    // Rows are drawn at their base position minus the scroll offset; rows entirely
                    // above the list area or below the screen are skipped.
                    Vector2 tempPosition = messageSlide.IntialPosition - new Vector2(0, MessageSlide_List_Position_Y_Shift);

                    if (tempPosition.Y >= 70 - MessageSlide_List_IntialHeight && tempPosition.Y <= 800)
                    {
                        if (isSelected)
                        {
                            spriteBatch.Draw(blank, tempPosition, new Rectangle(0, 0, messageSlide.SlideWidth, messageSlide.SlideHeight), Color_ContentBgSelected, 0.0f, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0.0f);
                        }
                        else if (isPressed)
                        {
                            spriteBatch.Draw(blank, tempPosition, new Rectangle(0, 0, messageSlide.SlideWidth, messageSlide.SlideHeight), Color_ContentBgPressed, 0.0f, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0.0f);
                        }
                        else
                        {
                            spriteBatch.Draw(blank, tempPosition, new Rectangle(0, 0, messageSlide.SlideWidth, messageSlide.SlideHeight), Color_ContentBgNormal, 0.0f, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0.0f);
                        }

                        if (!isMore && messageItem != null)
                        {
                            if (isSelected)
                            {
                                spriteBatch.DrawString(DroidSans_20, messageSlide.From, tempPosition + new Vector2(20, 4), Color_ContentSelected, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                spriteBatch.DrawString(DroidSans_16_Regular, messageSlide.Content, tempPosition + new Vector2(20, 40), Color_ContentSelected, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                // The time is right-aligned by measuring it, ending 36 pixels from
                                // the row's right edge.
                                spriteBatch.DrawString(DroidSans_16_Regular, messageSlide.Time, tempPosition + new Vector2(messageSlide.SlideWidth - 36 - (DroidSans_16_Regular.MeasureString(messageSlide.Time).X), 8), Color_ContentSelected, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                            }
                            else if (isPressed)
                            {
                                spriteBatch.DrawString(DroidSans_20, messageSlide.From, tempPosition + new Vector2(20, 4), Color_ContentPressed, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                spriteBatch.DrawString(DroidSans_16_Regular, messageSlide.Content, tempPosition + new Vector2(20, 40), Color_ContentPressed, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                spriteBatch.DrawString(DroidSans_16_Regular, messageSlide.Time, tempPosition + new Vector2(messageSlide.SlideWidth - 36 - (DroidSans_16_Regular.MeasureString(messageSlide.Time).X), 8), Color_ContentPressed, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                            }
                            else
                            {
                                if (messageItem.IsRead)
                                {
                                    spriteBatch.DrawString(DroidSans_20, messageSlide.From, tempPosition + new Vector2(20, 4), Color_ContentReaded, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                    spriteBatch.DrawString(DroidSans_16_Regular, messageSlide.Content, tempPosition + new Vector2(20, 40), Color_ContentReaded, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                    spriteBatch.DrawString(DroidSans_16_Regular, messageSlide.Time, tempPosition + new Vector2(messageSlide.SlideWidth - 36 - (DroidSans_16_Regular.MeasureString(messageSlide.Time).X), 8), Color_ContentReaded, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                }
                                else
                                {
                                    spriteBatch.DrawString(DroidSans_20, messageSlide.From, tempPosition + new Vector2(20, 4), Color_ContentUnReaded, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                    spriteBatch.DrawString(DroidSans_16_Regular, messageSlide.Content, tempPosition + new Vector2(20, 40), Color_ContentUnReaded, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                    spriteBatch.DrawString(DroidSans_16_Regular, messageSlide.Time, tempPosition + new Vector2(messageSlide.SlideWidth - 36 - (DroidSans_16_Regular.MeasureString(messageSlide.Time).X), 8), Color_ContentUnReaded, 0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 1.0f);
                                }
                            }


                            if (!isSelected)
                            {
                                spriteBatch.Draw(Message_UnSelect, tempPosition + new Vector2(430, 26), new Rectangle(0, 0, Message_UnSelect.Width, Message_UnSelect.Height), Color.White, 0.0f, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0.0f);
                            }
                            else
                            {
                                spriteBatch.Draw(Message_Select, tempPosition + new Vector2(430, 26), new Rectangle(0, 0, Message_Select.Width, Message_Select.Height), Color.White, 0.0f, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0.0f);
                            }
                        }

                        // The "More..." row shows only its centred label; it has no item, time or
                        // check icon.
                        if (isMore)
                        {
                            if (isPressed)
                            {
                                spriteBatch.DrawString(DroidSans_20, "More...", tempPosition + new Vector2(messageSlide.SlideWidth, messageSlide.SlideHeight) / 2, Color_ContentPressed, 0.0f, DroidSans_20.MeasureString("More...") / 2, 1, SpriteEffects.None, 1.0f);
                            }
                            else
                            {
                                spriteBatch.DrawString(DroidSans_20, "More...", tempPosition + new Vector2(messageSlide.SlideWidth, messageSlide.SlideHeight) / 2, Color_ContentReaded, 0.0f, DroidSans_20.MeasureString("More...") / 2, 1, SpriteEffects.None, 1.0f);
                            }
                        }

                        // A one-pixel divider is drawn along each row's bottom edge.
                        spriteBatch.Draw(blank, tempPosition + new Vector2(0, messageSlide.SlideHeight - 1), new Rectangle(0, 0, messageSlide.SlideWidth, 1), Color.FromNonPremultiplied(69, 150, 247, 255), 0.0f, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0.0f);
                    }
                }
            }
            else if (MessageItem_List_Local_GetLastestItems_Sucessful && !MessageItem_List_More)
            {
                spriteBatch.DrawString(DroidSans_20, "There is no message to show.", new Vector2(240, 360), Color.FromNonPremultiplied(17, 63, 249, 255), 0.0f, DroidSans_20.MeasureString("There is no message to show.") / 2, 1, SpriteEffects.None, 1.0f);

            }
            spriteBatch.End();
            // Screen buttons are drawn without clipping, with the display matrix, so the
            // delete-all button can sit in the title bar.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry item = menuEntries[i];
                item.Draw(spriteBatch, elapsedTime, totalTime);
            }
            spriteBatch.End();

            // Row buttons get their own clipped pass after the screen buttons, so they are hidden
            // under the title bar like their rows.
            spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(0, (int)(70 * Config.widthMin), (int)((480) * AEGame.min), (int)((730) * AEGame.min));
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, TransformMatrix);
            if (MessageSlide_List != null && MessageSlide_List.Count > 0)
            {
                for (int i = 0; i < MessageSlide_List.Count; i++)
                {
                    MessageSlide messageSlide = MessageSlide_List[i];

                    if (messageSlide.menuEntry_Delete != null)
                    {
                        MenuEntry item = messageSlide.menuEntry_Delete;
                        item.Draw(spriteBatch, elapsedTime, totalTime);
                    }
                    if (messageSlide.menuEntry_Profile != null)
                    {
                        MenuEntry item = messageSlide.menuEntry_Profile;
                        item.Draw(spriteBatch, elapsedTime, totalTime);
                    }
                    if (messageSlide.menuEntry_Download != null)
                    {
                        MenuEntry item = messageSlide.menuEntry_Download;
                        item.Draw(spriteBatch, elapsedTime, totalTime);
                    }
                }

            }
            spriteBatch.End();
            #endregion




            #region Pop MenuEntry
            if (isPop)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

                if (isPop_Loading)
                {
                    // The spinner advances one of its 8 frames every 100 ms, wrapping from 7 back
                    // to 0. The source X is one eighth of the sheet width times the frame; for a
                    // 640-pixel sheet, frame 3 starts at X 240.
                    isPop_Loading_loading_delay = isPop_Loading_loading_delay + elapsedTime.Milliseconds;
                    if (isPop_Loading_loading_delay > 100)
                    {
                        isPop_Loading_loading_delay = 0;
                        isPop_Loading_loading_index = isPop_Loading_loading_index + 1;
                        if (isPop_Loading_loading_index > 7)
                        {
                            isPop_Loading_loading_index = 0;
                        }
                    }
                    spriteBatch.Draw(bg_pop_loading, new Vector2(204, 449), new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8f * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height), Color.White, 0.0f, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0.0f);
                }

                for (int i = 0; i < menuEntries_Pop.Count; i++)
                {
                    MenuEntry item = menuEntries_Pop[i];
                    item.Draw(spriteBatch, elapsedTime, totalTime);
                }

                spriteBatch.End();
            }
            #endregion

            // The base screen draws last, on top of everything above.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
        #endregion
    }
}
