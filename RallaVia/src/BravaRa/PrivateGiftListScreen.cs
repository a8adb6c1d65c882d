/*
 * Shows one category of gifts from GameClient.PrivateGifts_List as a vertically scrolling
 * three-column grid, and lets the player pick a gift and send it to the user held in AEUserID. The
 * arrow buttons move the shared GameClient.PrivateGifts_List_Select index and raise
 * PrivateGift_List_IsRefresh. Update then rebuilds the slides, runs drag, fling and bounce
 * scrolling from the touch positions that HandleInput records, and shows any queued alert. Draw
 * paints the panel, clips the slides to the list area with a scissor rectangle, and draws the
 * buttons and the timed loading popup. While loaded, the screen registers itself in
 * GameClient.privateGiftListScreen, and the confirm button hands the send to
 * Config.gameClient.PrivateGift_Send.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.XNA.Graphics;
using RallaVia;
using RallaVia.GameClients;
using GameClients = RallaVia.GameClients;
using System.ComponentModel;

namespace BravaRa
{
    /// <summary>
    /// Runs in portrait orientation. Touches are mapped back through the inverse of
    /// TransformMatrix, so every position below is in the 480x800 design space that
    /// Config.MatrixDisplay scales to the device.
    /// </summary>
    public class PrivateGiftListScreen : GameScreen
    {
        #region General
        /// <summary>
        /// Loaded from the MSSansSerif_12 asset under this key, and used for each slide's name and
        /// price.
        /// </summary>
        public SpriteFont MSSansSerif_16_Font;
        /// <summary>
        /// Loaded from MSSansSerif_20 and used to centre the category name in the title bar.
        /// </summary>
        public SpriteFont MSSansSerif_20_Font;
        /// <summary>
        /// Loaded from MSSansSerif_28 and used for the "Gifts" heading.
        /// </summary>
        public SpriteFont MSSansSerif_28_Font;
        /// <summary>
        /// A plain texture that is tinted to dim the screen behind the panel and to fill the
        /// background of a pressed slide.
        /// </summary>
        public Texture2D Blank;
        public Texture2D bg;
        public Texture2D title_bg;
        /// <summary>
        /// Frame of a gift slide that is not selected; gift_box_on replaces it for the selected
        /// slide.
        /// </summary>
        public Texture2D gift_box;
        public Texture2D gift_box_on;
        public Texture2D btn_off;
        public Texture2D btn_off_on;
        public Texture2D btn_menu;
        public Texture2D btn_menu_on;
        public Texture2D btn_back;
        public Texture2D btn_back_on;
        public Texture2D btn_next;
        public Texture2D btn_next_on;
        public Texture2D btn_buyComfirm;
        public Texture2D btn_buyComfirm_on;
        /// <summary>
        /// Buttons of the main panel. HandleInput hit-tests them on press only while no popup is
        /// open, but releases are always checked against them.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        #endregion

        #region Menus
        /// <summary>
        /// The five panel buttons are built in LoadContent, and each one is wired to one of the
        /// *_Selected handlers below.
        /// </summary>
        MenuEntry CloseMenuEntry;
        MenuEntry GiftsClassMenuEntry;
        MenuEntry LeftMenuEntry;
        MenuEntry RightMenuEntry;
        MenuEntry BuyForHimMenuEntry;
        #endregion

        #region Pop
        /// <summary>
        /// While true, presses go to menuEntries_Pop instead of the panel buttons and the slides,
        /// and list scrolling is switched off.
        /// </summary>
        public bool isPop;
        public bool isPop_Loading;
        /// <summary>
        /// Milliseconds left before Draw closes the loading popup; LoadingPop sets it to 6000.
        /// </summary>
        public int isPop_Loading_Delay;
        public Texture2D bg_pop_loading;
        /// <summary>
        /// Buttons belonging to the popup, drawn only while isPop is set; IntialPop empties the
        /// list.
        /// </summary>
        List<MenuEntry> menuEntries_Pop = new List<MenuEntry>();
        /// <summary>
        /// Frame of the eight-frame loading strip (0 to 7). The frame advances once the accumulated
        /// time in isPop_Loading_loading_delay passes 100 ms.
        /// </summary>
        private int isPop_Loading_loading_index;
        private int isPop_Loading_loading_delay;
        #endregion

        /// <summary>
        /// Receiver of the gift. BuyForHimMenuEntry_Selected refuses values of zero or below, and
        /// the value is passed on to the PrivateGiftsScreen opened when the player leaves.
        /// </summary>
        public long AEUserID;

        /// <summary>
        /// Request to rebuild the grid. Update consumes it through PrivateGift_List_Refresh;
        /// LoadContent and the two arrow handlers set it.
        /// </summary>
        public bool PrivateGift_List_IsRefresh;
        /// <summary>
        /// The category currently shown. It starts as an empty Gifts and is replaced with an
        /// element of GameClient.PrivateGifts_List on refresh.
        /// </summary>
        public RallaVia.GameClients.Gifts privateGifts;

        #region PrivateGift_List
        /// <summary>
        /// One slide per entry of privateGifts.Gift_List. slide.Index equals its position in both
        /// lists, and Draw and the selection code rely on this.
        /// </summary>
        public List<Slide> PrivateGift_Slide_List;
        /// <summary>
        /// Top-left corner of the first slide before scrolling. Later slides are placed from it in
        /// rows of three.
        /// </summary>
        public Vector2 PrivateGift_Slide_List_IntialPosition;
        public int PrivateGift_Slide_List_IntialWidth;
        public int PrivateGift_Slide_List_IntialHeight;
        /// <summary>
        /// True while the relevant touch lies inside the list band (Y between 227 and 568). When it
        /// is false, Update runs the coasting and bounce-back branch.
        /// </summary>
        public bool PrivateGift_Slide_List_Position_Y_Shift_Enable;
        /// <summary>
        /// How far the grid is scrolled up, in pixels; it is subtracted from every slide's Y. While
        /// dragging it may go from -100 to Max+100, and after release it eases back into 0..Max.
        /// </summary>
        public float PrivateGift_Slide_List_Position_Y_Shift;
        /// <summary>
        /// Largest resting scroll offset: the height of the grid content minus the 368-pixel
        /// visible panel, never below zero.
        /// </summary>
        public float PrivateGift_Slide_List_Position_Y_Shift_Max;

        public bool IsPressed_PrivateGift;
        public bool IsMoved_PrivateGift;
        /// <summary>
        /// Set once the current touch has moved more than 20 pixels in total. At that point the
        /// pending slide press is cancelled, so the release selects nothing.
        /// </summary>
        public bool IsMoved_Flag_PrivateGift;
        /// <summary>
        /// Signed sum of the vertical finger movement since the press; the 20-pixel drag threshold
        /// is tested against its absolute value.
        /// </summary>
        public float IsMoved_Flag_Shift_PrivateGift;
        /// <summary>
        /// Fling velocity in pixels per second, positive when scrolling up. It is clamped to ±1600
        /// while dragging and slowed by 200 px/s² after release.
        /// </summary>
        public float IsMoved_Speed_PrivateGift;
        /// <summary>
        /// Set by every release and cleared by a move or a press inside the list band. While it is
        /// set, Update lets the list coast.
        /// </summary>
        public bool IsReleased_PrivateGift;

        /// <summary>
        /// Touch position seen by the previous Update. Update copies LocationPosition into it at
        /// the end of each frame, so the drag delta covers only one frame.
        /// </summary>
        public Vector2 PreLocationPosition;
        public Vector2 LocationPosition;

        #endregion

        /// <summary>
        /// When not empty, the next Update shows an alert with this title and ShowMessage_Content,
        /// then clears both fields.
        /// </summary>
        public string ShowMessage_Title;
        public string ShowMessage_Content;

        /// <summary>
        /// Slide under the finger since the press. It is cleared when the drag passes 20 pixels and
        /// on every release, and Draw highlights it.
        /// </summary>
        public Slide PrivateGift_Slide_Pressed;
        /// <summary>
        /// Slide chosen for purchase, read by BuyForHimMenuEntry_Selected; a rebuild of the grid
        /// sets it back to null.
        /// </summary>
        public Slide PrivateGift_Slide_Selected;

        /// <summary>
        /// Background fill of a pressed slide; the other colours are for the name, the price, and
        /// the text of a pressed slide.
        /// </summary>
        public Color Color_SlideBgPressed = new Color(91, 158, 245);
        public Color Color_SlideNameNormal = new Color(255, 255, 255);
        public Color Color_SlidePriceNormal = new Color(240, 246, 0);
        public Color Color_SlidePressed = new Color(255, 255, 255);

        public PrivateGiftListScreen()
        {
            Name = "PrivateGiftListScreen";
            Orientation = DisplayOrientation.Portrait;
        }
        #region Protected Methods
        /// <summary>
        /// Config.isSociaScreen is set before base.LoadContent runs and again at the end. Content
        /// is loaded synchronously, so every texture exists before the buttons that take their
        /// sizes are built. TransformMatrix is assigned last, and HandleInput inverts it for every
        /// touch.
        /// </summary>
        protected override void LoadContent()
        {
            Config.isSociaScreen = true;

            base.LoadContent();
            // Gestures Enable
            this.AccelerometerEnabled = false;
            MSSansSerif_16_Font = base.LoadSync<SpriteFont>("MSSansSerif_16_Font", "Fonts\\Social\\MSSansSerif_12");
            MSSansSerif_20_Font = base.LoadSync<SpriteFont>("MSSansSerif_20_Font", "Fonts\\Social\\MSSansSerif_20");
            MSSansSerif_28_Font = base.LoadSync<SpriteFont>("MSSansSerif_28_Font", "Fonts\\Social\\MSSansSerif_28");

            Blank = base.LoadSync<Texture2D>("blank", "Textures\\Social\\Common\\blank");
            bg = base.LoadSync<Texture2D>("bg", "Textures\\Social\\Gifts\\bg");
            title_bg = base.LoadSync<Texture2D>("title_bg", "Textures\\Social\\Gifts\\title_bg");
            gift_box = base.LoadSync<Texture2D>("gift_box", "Textures\\Social\\Gifts\\gift_box");
            gift_box_on = base.LoadSync<Texture2D>("gift_box_on", "Textures\\Social\\Gifts\\gift_box_on");
            btn_off = base.LoadSync<Texture2D>("btn_off", "Textures\\Social\\Gifts\\btn_off");
            btn_off_on = base.LoadSync<Texture2D>("btn_off_on", "Textures\\Social\\Gifts\\btn_off_on");
            btn_menu = base.LoadSync<Texture2D>("btn_menu", "Textures\\Social\\Gifts\\btn_menu");
            btn_menu_on = base.LoadSync<Texture2D>("btn_menu_on", "Textures\\Social\\Gifts\\btn_menu_on");
            btn_back = base.LoadSync<Texture2D>("btn_back", "Textures\\Social\\Gifts\\btn_back");
            btn_back_on = base.LoadSync<Texture2D>("btn_back_on", "Textures\\Social\\Gifts\\btn_back_on");
            btn_next = base.LoadSync<Texture2D>("btn_next", "Textures\\Social\\Gifts\\btn_next");
            btn_next_on = base.LoadSync<Texture2D>("btn_next_on", "Textures\\Social\\Gifts\\btn_next_on");
            btn_buyComfirm = base.LoadSync<Texture2D>("btn_buyComfirm", "Textures\\Social\\Gifts\\btn_confirm");
            btn_buyComfirm_on = base.LoadSync<Texture2D>("btn_buyComfirm_on", "Textures\\Social\\Gifts\\btn_confirm_on");

            // Entries
            menuEntries = new List<MenuEntry>();
            #region CloseMenuEntry
            // Of the five buttons, only this one sets Origin_Position, to half its texture size,
            // so its Position is paired with that centre origin.
            CloseMenuEntry = new MenuEntry(btn_off);
            CloseMenuEntry.Name = "CloseMenuEntry";
            CloseMenuEntry.Texture_Item = btn_off;
            CloseMenuEntry.Texture_AlternateItem = btn_off_on;
            CloseMenuEntry.AlternateTime = 60;
            CloseMenuEntry.Position = new Vector2(449, 143);// 右上
            CloseMenuEntry.Origin_Position = new Vector2(btn_off.Width, btn_off.Height) / 2;
            CloseMenuEntry.Selected += CloseMenuEntry_Selected;
            // AddMenuEntry ignores an entry that is already in the list, so building the buttons
            // twice cannot duplicate them.
            AddMenuEntry(CloseMenuEntry);
            #endregion
            #region GiftsClassMenuEntry
            // Leaves this screen and reopens the gift category screen; see
            // GiftsClassMenuEntry_Selected.
            GiftsClassMenuEntry = new MenuEntry(btn_menu);
            GiftsClassMenuEntry.Name = "GiftsClassMenuEntry";
            GiftsClassMenuEntry.Texture_Item = btn_menu;
            GiftsClassMenuEntry.Texture_AlternateItem = btn_menu_on;
            GiftsClassMenuEntry.AlternateTime = 60;
            GiftsClassMenuEntry.Position = new Vector2(26, 146);// 左上
            GiftsClassMenuEntry.Selected += GiftsClassMenuEntry_Selected;
            AddMenuEntry(GiftsClassMenuEntry);
            #endregion
            #region LeftMenuEntry
            // The left and right arrows step through the categories in
            // GameClient.PrivateGifts_List and wrap around at both ends.
            LeftMenuEntry = new MenuEntry(btn_back);
            LeftMenuEntry.Name = "LeftMenuEntry";
            LeftMenuEntry.Texture_Item = btn_back;
            LeftMenuEntry.Texture_AlternateItem = btn_back_on;
            LeftMenuEntry.AlternateTime = 60;
            LeftMenuEntry.Position = new Vector2(26, 199);// 左中
            LeftMenuEntry.Selected += LeftMenuEntry_Selected;
            AddMenuEntry(LeftMenuEntry);
            #endregion
            #region RightMenuEntry
            RightMenuEntry = new MenuEntry(btn_next);
            RightMenuEntry.Name = "RightMenuEntry";
            RightMenuEntry.Texture_Item = btn_next;
            RightMenuEntry.Texture_AlternateItem = btn_next_on;
            RightMenuEntry.AlternateTime = 60;
            RightMenuEntry.Position = new Vector2(402, 199);// 右中
            RightMenuEntry.Selected += RightMenuEntry_Selected;
            AddMenuEntry(RightMenuEntry);
            #endregion
            #region BuyForHimMenuEntry
            // Confirms sending the selected gift to AEUserID after the checks in
            // BuyForHimMenuEntry_Selected.
            BuyForHimMenuEntry = new MenuEntry(btn_buyComfirm);
            BuyForHimMenuEntry.Name = "BuyForHimMenuEntry";
            BuyForHimMenuEntry.Texture_Item = btn_buyComfirm;
            BuyForHimMenuEntry.Texture_AlternateItem = btn_buyComfirm_on;
            BuyForHimMenuEntry.AlternateTime = 60;
            BuyForHimMenuEntry.Position = new Vector2(82, 656);// 中间
            BuyForHimMenuEntry.Selected += BuyForHimMenuEntry_Selected;
            AddMenuEntry(BuyForHimMenuEntry);
            #endregion
            // Pop
            bg_pop_loading = base.LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");
            // The list must exist before IntialPop runs, because IntialPop calls Clear on it.
            menuEntries_Pop = new List<MenuEntry>();
            IntialPop();

            // The back key behaves like the category button: OnCancel exits and reopens
            // PrivateGiftsScreen.
            base.BackKeyPressed += new EventHandler<CancelEventArgs>(OnCancel);

            // Lets code outside this class reach the open screen through GameClient; UnloadContent
            // sets the field back to null.
            GameClients.GameClient.privateGiftListScreen = this;

            // The first Update builds the grid from GameClient's current category through
            // PrivateGift_List_Refresh.
            PrivateGift_List_IsRefresh = true;
            // An empty placeholder so that Draw's null check on privateGifts passes until a real
            // category is loaded.
            privateGifts = new RallaVia.GameClients.Gifts();
            // PrivateGift_Slide_List
            PrivateGift_Slide_List = new List<Slide>();
            // The slide size (123x143) and start point (40,252) feed the layout in
            // PrivateGift_Slide_List_Intial and the hit tests in HandleInput.
            PrivateGift_Slide_List_IntialPosition = new Vector2(40, 252);
            PrivateGift_Slide_List_IntialWidth = 123;
            PrivateGift_Slide_List_IntialHeight = 143;
            PrivateGift_Slide_List_Position_Y_Shift_Enable = false;
            PrivateGift_Slide_List_Position_Y_Shift = 0;
            PrivateGift_Slide_List_Position_Y_Shift_Max = 0;

            IsPressed_PrivateGift = false;
            IsMoved_PrivateGift = false;
            IsMoved_Flag_PrivateGift = false;
            IsMoved_Flag_Shift_PrivateGift = 0;
            IsMoved_Speed_PrivateGift = 0;
            IsReleased_PrivateGift = false;

            PreLocationPosition = new Vector2(0, 0);
            LocationPosition = new Vector2(0, 0);

            ShowMessage_Title = "";
            ShowMessage_Content = "";

            Config.isSociaScreen = true;
            // Touch mapping and the slide batch both use this matrix.
            this.TransformMatrix = Config.MatrixDisplay;
        }
        
        /// <summary>
        /// Clears the GameClient registration before base cleanup, then calls SetAd on the hosting
        /// context with Config.referenceAdPositionName.
        /// </summary>
        public override void UnloadContent()
        {
            GameClients.GameClient.privateGiftListScreen = null;
            base.UnloadContent();

            (Context as MelralixSlotsOnline).SetAd(Config.referenceAdPositionName);
        }
        #endregion
        #region Others
        /// <summary>
        /// Played once for each button press detected in HandleInput.
        /// </summary>
        public void MenuEntry_Sound()
        {
            AudioManager.Current.PlaySoundEffect("button_click");
        }
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }
        /// <summary>
        /// IntialMenuEntry resets the entry before it is removed, so no pressed or selected state
        /// stays behind on it.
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
        /// Called by HandleInput when a release lands on an entry that was pressed and is not yet
        /// selected.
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
        /// Same duplicate-free add as AddMenuEntry, but for the popup's buttons.
        /// </summary>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            if (!menuEntries_Pop.Contains(item))
            {
                menuEntries_Pop.Add(item);
            }
        }
        public void RemoveMenuEntry_Pop(MenuEntry item)
        {
            if (menuEntries_Pop.Contains(item))
            {
                item.IntialMenuEntry();
                menuEntries_Pop.Remove(item);
            }
        }
        /// <summary>
        /// Popup counterparts of OnSelectEntry and OnReleaseEntry, indexed into menuEntries_Pop.
        /// </summary>
        protected virtual void OnSelectEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = true;
        }
        protected virtual void OnReleaseEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = false;
        }
        /// <summary>
        /// Closes the popup: both flags off, timer zeroed, popup buttons removed. The loading
        /// animation frame is not reset here, so the next popup continues from the frame where the
        /// last one stopped.
        /// </summary>
        public void IntialPop()
        {
            isPop = false;
            isPop_Loading = false;
            isPop_Loading_Delay = 0;
            menuEntries_Pop.Clear();
        }
        #region PrivateGift_List
        /// <summary>
        /// Runs at most once per request, because the flag is cleared before any work. If
        /// GameClient.PrivateGifts_List is still null or empty at that moment, the request is
        /// dropped, and the grid stays as it was until an arrow raises the flag again.
        /// </summary>
        public void PrivateGift_List_Refresh()
        {
            if (!PrivateGift_List_IsRefresh)
            {
                return;
            }
            PrivateGift_List_IsRefresh = false;
            OnPrivateGift_List_Refresh();
        }
        /// <summary>
        /// Clamps the shared selection into 0..Count-1 and writes the clamped value back to
        /// GameClient. Example: with 3 categories and Select = 5, Select becomes 2 and category 2
        /// is loaded. The chosen category is then laid out as slides.
        /// </summary>
        public void OnPrivateGift_List_Refresh()
        {
            if (GameClients.GameClient.PrivateGifts_List == null || GameClients.GameClient.PrivateGifts_List.Count <= 0)
            {
                return;
            }

            if (GameClients.GameClient.PrivateGifts_List_Select < 0)
            {
                GameClients.GameClient.PrivateGifts_List_Select = 0;
            }
            if (GameClients.GameClient.PrivateGifts_List_Select >= GameClients.GameClient.PrivateGifts_List.Count)
            {
                GameClients.GameClient.PrivateGifts_List_Select = GameClients.GameClient.PrivateGifts_List.Count - 1;
            }

            privateGifts = GameClients.GameClient.PrivateGifts_List[GameClients.GameClient.PrivateGifts_List_Select];
            PrivateGift_Slide_List_Intial();
        }
        // Intial
        public void PrivateGift_Slide_List_Intial()
        {
            // With no category there is nothing to lay out, and the previous slides stay in place.
            if (privateGifts == null)
            {
                return;
            }
            // The old slides and their textures are discarded, and the selection is cleared. Any
            // slide index held by PrivateGift_Slide_Pressed now refers to the new list.
            PrivateGift_Slide_List.Clear();
            // The scroll offset is not reset here. Update brings it back into 0..Max once the
            // touch is released or leaves the list band.
            PrivateGift_Slide_Selected = null;
            if (privateGifts.Gift_List != null && privateGifts.Gift_List.Count > 0)
            {
                for (var i = 0; i < privateGifts.Gift_List.Count; i++)
                {
                    var gift = privateGifts.Gift_List[i];

                    Slide slide = new Slide();
                    // Index
                    slide.Index = i;
                    slide.SlideWidth = PrivateGift_Slide_List_IntialWidth;
                    slide.SlideHeight = PrivateGift_Slide_List_IntialHeight;
                    // Three columns with a 14-pixel gap and a row pitch of 156 (143 plus 13).
                    // Example: i=1 goes to x 40+123+14=177, i=2 to x 314, and i=3 starts a new row
                    // at (40, 252+156=408).
                    if (i == 0)
                    {
                        slide.IntialPosition = PrivateGift_Slide_List_IntialPosition;
                    }
                    else
                    {
                        // The else branch reads the previous slide, which was added in the loop
                        // step before, so slides must be appended in index order.
                        if (i % 3 == 0)
                        {
                            slide.IntialPosition = new Vector2(PrivateGift_Slide_List_IntialPosition.X, PrivateGift_Slide_List[i - 1].IntialPosition.Y + 156);
                        }
                        else
                        {
                            slide.IntialPosition = new Vector2(PrivateGift_Slide_List[i - 1].IntialPosition.X + PrivateGift_Slide_List[i - 1].SlideWidth + 14, PrivateGift_Slide_List[i - 1].IntialPosition.Y);
                        }
                    }

                    // If reading Gift_Pic throws, the exception is swallowed and Pic_Url keeps the
                    // value Slide gives it by default.
                    try
                    {
                        slide.Pic_Url = gift.Gift_Pic;
                    }
                    catch (Exception ex)
                    {

                    }
                    // A 74x74 LogicTexture2D keyed by the gift id. ID, URL, type and size are all
                    // assigned before LogicTexture2D_Intial is called with them.
                    slide.WebTexture2D_Pic = new LogicTexture2D(74, 74, null, Context as AEGame);
                    slide.WebTexture2D_Pic.ID = gift.Gift_Id.ToString();
                    slide.WebTexture2D_Pic.IsOnline = true;
                    slide.WebTexture2D_Pic.OnlineType = "GiftsPic";
                    slide.WebTexture2D_Pic.LogicUrl = slide.Pic_Url;
                    slide.WebTexture2D_Pic.Width = 74;
                    slide.WebTexture2D_Pic.Height = 74;
                    slide.WebTexture2D_Pic.LogicTexture2D_Intial();

                    PrivateGift_Slide_List.Add(slide);
                }
            }
            // Refresh InitalPosition
            PrivateGift_Slide_List_IntialPosition_Refresh();
        }

        /// <summary>
        /// Clears all drag and fling state, so every new press in the list band stops a running
        /// fling. The scroll offset itself is kept.
        /// </summary>
        public void PrivateGift_Animation_Imtial()
        {
            IsPressed_PrivateGift = false;
            IsMoved_PrivateGift = false;
            IsMoved_Flag_PrivateGift = false;
            IsMoved_Flag_Shift_PrivateGift = 0;
            IsMoved_Speed_PrivateGift = 0f;
            IsReleased_PrivateGift = false;
        }
        // Pressed
        public void PrivateGift_Slide_List_Pressed(Slide inPrivateGifts_Slide_Pressed)
        {
            PrivateGift_Slide_Pressed = inPrivateGifts_Slide_Pressed;
        }
        // UnPressed
        public void PrivateGift_Slide_List_UnPressed()
        {
            PrivateGift_Slide_Pressed = null;
        }

        // Select
        public void PrivateGift_Slide_List_Select()
        {
            if (PrivateGift_Slide_Pressed == null)
            {
                return;
            }
            if (privateGifts == null || privateGifts.Gift_List == null || privateGifts.Gift_List.Count <= 0 || privateGifts.Gift_List.Count < (PrivateGift_Slide_Pressed.Index + 1))
            {
                return;
            }
            Gift gift = null;
            try
            {
                gift = privateGifts.Gift_List[PrivateGift_Slide_Pressed.Index];
            }
            catch (Exception ex)
            {

            }
            if (gift == null)
            {
                return;
            }

            // The slide is read from PrivateGift_Slide_List at the same Index, because both lists
            // share indexes.
            PrivateGift_Slide_Selected = PrivateGift_Slide_List[PrivateGift_Slide_Pressed.Index];
        }
        // Refresh InitalPosition
        public void PrivateGift_Slide_List_IntialPosition_Refresh()
        {
            if (PrivateGift_Slide_List != null && PrivateGift_Slide_List.Count > 0)
            {
                for (var i = 0; i < PrivateGift_Slide_List.Count; i++)
                {
                    var slide = PrivateGift_Slide_List[i];
                    if (i == 0)
                    {
                        slide.IntialPosition = PrivateGift_Slide_List_IntialPosition;
                    }
                    else
                    {
                        if (i % 3 == 0)
                        {
                            slide.IntialPosition = new Vector2(PrivateGift_Slide_List_IntialPosition.X, PrivateGift_Slide_List[i - 1].IntialPosition.Y + 156);
                        }
                        else
                        {
                            slide.IntialPosition = new Vector2(PrivateGift_Slide_List[i - 1].IntialPosition.X + PrivateGift_Slide_List[i - 1].SlideWidth + 14, PrivateGift_Slide_List[i - 1].IntialPosition.Y);
                        }
                    }
                }
            }

            PrivateGift_Slide_List_Position_Y_Shift_Max_Refresh();
        }
        // Refresh PrivateGift_Slide_List_Position_Y_Shift_Max
        public void PrivateGift_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            PrivateGift_Slide_List_Position_Y_Shift_Max = 0;
            if (PrivateGift_Slide_List != null && PrivateGift_Slide_List.Count > 0)
            {
                PrivateGift_Slide_List_Position_Y_Shift_Max = PrivateGift_Slide_List[PrivateGift_Slide_List.Count - 1].IntialPosition.Y - PrivateGift_Slide_List[0].IntialPosition.Y + PrivateGift_Slide_List[PrivateGift_Slide_List.Count - 1].SlideHeight;
            }
            // 减去 Panel 高度
            PrivateGift_Slide_List_Position_Y_Shift_Max = PrivateGift_Slide_List_Position_Y_Shift_Max - (652 - 284);
            if (PrivateGift_Slide_List_Position_Y_Shift_Max <= 0)
            {
                PrivateGift_Slide_List_Position_Y_Shift_Max = 0;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Each touch is mapped into design space, then handled by state: a press starts a drag and
        /// hit-tests slides and buttons, a move marks dragging, and a release selects a slide or
        /// fires a button. Only base.HandleInput's result is returned; hits found here do not
        /// change the return value.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            // If base.HandleInput(input) is true, it should return true;
            bool isPressed = false;
            bool isMenuEntryPressed = false;
            isPressed = base.HandleInput(input);

            // Touch Input
            foreach (var location in input.TouchState)
            {
                // Convert Touch Position
                var inverted_Position = Vector2.Transform(location.Position, Matrix.Invert(TransformMatrix));
                var inverted_Position_Point = Vector2.Transform(location.Position, Matrix.Invert(TransformMatrix));
                // Truncated to whole pixels for the Rectangle.Contains tests against the button
                // HitBounds.
                Point point = new Point((int)inverted_Position_Point.X, (int)inverted_Position_Point.Y);

                // Pressed
                switch (location.State)
                {
                    // On a press the band test uses strict bounds (227 < Y < 568), while the slide
                    // hit test below uses inclusive bounds.
                    case TouchLocationState.Pressed:
                        #region PrivateGift_Slide_List Pressed
                        // Enable
                        if (!isPop && inverted_Position.Y > 227 && inverted_Position.Y < 568)
                        {
                            PrivateGift_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            PrivateGift_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        // Starting a new drag clears any fling left over from the previous touch.
                        if (PrivateGift_Slide_List_Position_Y_Shift_Enable)
                        {
                            // Intial
                            PrivateGift_Animation_Imtial();
                            // Press
                            IsPressed_PrivateGift = true;
                        }
                        // Slide Select Pressed
                        if (!isPop && inverted_Position.Y >= 227 && inverted_Position.Y <= 568)
                        {
                            if (PrivateGift_Slide_List != null && PrivateGift_Slide_List.Count > 0)
                            {
                                for (var i = 0; i < PrivateGift_Slide_List.Count; i++)
                                {
                                    var slide = PrivateGift_Slide_List[i];

                                    // A slide is a candidate only if its scrolled top lies between
                                    // 109 (252 minus a slide height) and 568. It is then tested
                                    // against the rectangle given by its scrolled centre (top-left
                                    // plus half its size) and its size. The first slide that
                                    // matches wins.
                                    if ((slide.IntialPosition.Y - PrivateGift_Slide_List_Position_Y_Shift >= PrivateGift_Slide_List_IntialPosition.Y - PrivateGift_Slide_List_IntialHeight) && (slide.IntialPosition.Y - PrivateGift_Slide_List_Position_Y_Shift <= 568)
                                        && Config.isPointInRectangle(slide.IntialPosition - new Vector2(0, PrivateGift_Slide_List_Position_Y_Shift) + new Vector2(slide.SlideWidth, slide.SlideHeight) / 2, 0, slide.SlideWidth, slide.SlideHeight, inverted_Position))
                                    {
                                        PrivateGift_Slide_Pressed = slide;
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion
                        #region MenuEntry Pressed
                        // While a popup is open, only its buttons react to presses. Entries that
                        // are hidden or whose Type is "Disable" are skipped, and the first hit
                        // consumes the input.
                        if (!isPop)
                        {
                            if (!isMenuEntryPressed)
                            {
                                for (int i = 0; i < menuEntries.Count; i++)
                                {
                                    var menuEntry = menuEntries[i];
                                    if (menuEntry.IsVisible && menuEntry.Type != "Disable")
                                    {
                                        Rectangle HitBounds = menuEntry.HitBounds;
                                        if (HitBounds.Contains(point))
                                        {
                                            input.Clear();
                                            isMenuEntryPressed = true;
                                            menuEntry.isPressed = true;
                                            MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!isMenuEntryPressed)
                            {
                                for (int i = 0; i < menuEntries_Pop.Count; i++)
                                {
                                    var menuEntry = menuEntries_Pop[i];
                                    if (menuEntry.IsVisible && menuEntry.Type != "Disable")
                                    {
                                        Rectangle HitBounds = menuEntry.HitBounds;
                                        if (HitBounds.Contains(point))
                                        {
                                            input.Clear();
                                            isMenuEntryPressed = true;
                                            menuEntry.isPressed = true;
                                            MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Both positions are set to the press point, so Update's first drag delta
                        // for this touch is zero.
                        LocationPosition = inverted_Position;
                        PreLocationPosition = LocationPosition;
                        #endregion
                        break;
                    // Leaving the band during a move turns scrolling off, and Update switches to
                    // the coasting and bounce-back branch while the finger is still down.
                    case TouchLocationState.Moved:
                        #region PrivateGift_Slide_List Moved
                        // Enable
                        if (!isPop && inverted_Position.Y >= 227 && inverted_Position.Y <= 568)
                        {
                            PrivateGift_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            PrivateGift_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (PrivateGift_Slide_List_Position_Y_Shift_Enable)
                        {
                            IsMoved_PrivateGift = true;
                            IsReleased_PrivateGift = false;
                        }
                        #endregion
                        // Only the current position is updated here. Update measures the
                        // difference from PreLocationPosition, which it advances once per frame.
                        LocationPosition = inverted_Position;
                        break;
                    case TouchLocationState.Released:
                        #region PrivateGift_Slide_List Released
                        // Every release, inside the band or not, lets the list start coasting in
                        // the next Update.
                        IsReleased_PrivateGift = true;
                        #endregion
                        #region PrivateGift_Slide_List Click
                        // A tap counts as a slide selection only if no button took this touch, no
                        // popup is open, a press is still pending (not cancelled by a drag), and
                        // the finger lifts inside that same slide.
                        if (!isMenuEntryPressed && !isPop)
                        {
                            if (PrivateGift_Slide_Pressed != null)
                            {
                                if (Config.isPointInRectangle(PrivateGift_Slide_Pressed.IntialPosition - new Vector2(0, PrivateGift_Slide_List_Position_Y_Shift) + new Vector2(PrivateGift_Slide_Pressed.SlideWidth, PrivateGift_Slide_Pressed.SlideHeight) / 2, 0, PrivateGift_Slide_Pressed.SlideWidth, PrivateGift_Slide_Pressed.SlideHeight, inverted_Position))
                                {
                                    PrivateGift_Slide_List_Select();
                                    isMenuEntryPressed = true;
                                }
                            }
                            // The pending press is always dropped on release, whether or not a
                            // selection happened.
                            PrivateGift_Slide_Pressed = null;
                        }
                        #endregion
                        #region MenuEntry Released
                        // An entry fires only when the finger lifts inside the entry it pressed
                        // and that entry is not already selected. Every entry checked before the
                        // match is reset, and the break stops the loop after the entry that fires.
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            var menuEntry = menuEntries[i];
                            Rectangle HitBounds = menuEntry.HitBounds;
                            if (HitBounds.Contains(point))
                            {
                                if (!menuEntry.isSelected && menuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry(i);
                                    break;
                                }
                                else
                                {
                                    menuEntry.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                menuEntry.IntialMenuEntry();
                            }
                        }

                        // Popup buttons go through the same release logic, whether or not a popup
                        // is showing.
                        for (int i = 0; i < menuEntries_Pop.Count; i++)
                        {
                            var menuEntry = menuEntries_Pop[i];
                            if (menuEntry.HitBounds.Contains(point))
                            {
                                if (!menuEntry.isSelected && menuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry_Pop(i);
                                    break;
                                }
                                else
                                {
                                    menuEntry.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                menuEntry.IntialMenuEntry();
                            }
                        }
                        #endregion
                        LocationPosition = inverted_Position;
                        break;
                }
            }

            return isPressed;
        }
        /// <summary>
        /// Back key: this screen exits, and when GameClient.privateUserGiftsScreen exists, a new
        /// PrivateGiftsScreen for the same AEUserID is popped up on it.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            ExitScreen();
			if(GameClients.GameClient.privateUserGiftsScreen != null)
			{
                PrivateGiftsScreen privateGiftsScreen = new PrivateGiftsScreen();
                privateGiftsScreen.AEUserID = AEUserID;
                GameClients.GameClient.privateUserGiftsScreen.Popup(privateGiftsScreen);
			}
        }
        #region MenuEntry_Selected
        /// <summary>
        /// Exits without opening another screen.
        /// </summary>
        void CloseMenuEntry_Selected(object sender, EventArgs e)
        {
            ExitScreen();
        }
        void GiftsClassMenuEntry_Selected(object sender, EventArgs e)
        {
            ExitScreen();
            if (GameClients.GameClient.privateUserGiftsScreen != null)
            {
                PrivateGiftsScreen privateGiftsScreen = new PrivateGiftsScreen();
                privateGiftsScreen.AEUserID = AEUserID;
                GameClients.GameClient.privateUserGiftsScreen.Popup(privateGiftsScreen);
            }
        }
        /// <summary>
        /// Steps to the previous category and wraps from 0 to the last one. Example: with 3
        /// categories, 0 becomes -1 and then 2. The grid is rebuilt only in the next Update,
        /// through the flag.
        /// </summary>
        void LeftMenuEntry_Selected(object sender, EventArgs e)
        {
            GameClients.GameClient.PrivateGifts_List_Select = GameClients.GameClient.PrivateGifts_List_Select - 1;
            if (GameClients.GameClient.PrivateGifts_List_Select < 0)
            {
                GameClients.GameClient.PrivateGifts_List_Select = GameClients.GameClient.PrivateGifts_List.Count - 1;
            }
            PrivateGift_List_IsRefresh = true;
        }
        /// <summary>
        /// Steps to the next category and wraps past the last one back to 0. Example: with 3
        /// categories, 2 becomes 3 and then 0.
        /// </summary>
        void RightMenuEntry_Selected(object sender, EventArgs e)
        {
            GameClients.GameClient.PrivateGifts_List_Select = GameClients.GameClient.PrivateGifts_List_Select + 1;
            if (GameClients.GameClient.PrivateGifts_List_Select >= GameClients.GameClient.PrivateGifts_List.Count)
            {
                GameClients.GameClient.PrivateGifts_List_Select = 0;
            }
            PrivateGift_List_IsRefresh = true;
        }
        /// <summary>
        /// Checks the user, the selection, the gift and the balance, in that order. The first check
        /// that fails queues an alert for Update and stops. Example: Account 500 with Gift_Price
        /// 800 gives "Your chips are not enough."
        /// </summary>
        void BuyForHimMenuEntry_Selected(object sender, EventArgs e)
        {
            if (AEUserID <= 0)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "No User.";
                return;
            }

            if (PrivateGift_Slide_Selected == null)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "Please select a gift.";
                return;
            }

            // Check
            int Gift_Id = 0;
            GameClients.Gift gift = null;
			// An out-of-range Index is caught here and leaves Gift_Id at 0, which the next check
			// reports as "Gift does not exist."
			try
			{ 
                Gift_Id = privateGifts.Gift_List[PrivateGift_Slide_Selected.Index].Gift_Id;
                gift = privateGifts.Gift_List[PrivateGift_Slide_Selected.Index];
			}
			catch(Exception ex)
			{

			}
            if (Gift_Id <= 0 || gift == null)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "Gift does not exist.";
                return;
            }
            // A missing user record or a balance of zero or less also counts as too few chips.
            if (GameClients.GameClient.IntialUserInfo == null || GameClients.GameClient.IntialUserInfo.Account <= 0 || GameClients.GameClient.IntialUserInfo.Account < gift.Gift_Price)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "Your chips are not enough.";
                return;
            }

            // The send happens only while privateUserGiftsScreen exists. Otherwise the method ends
            // without exiting and without an alert.
            if (GameClients.GameClient.privateUserGiftsScreen != null)
            {
                this.ExitScreen();
                Config.gameClient.PrivateGift_Send(AEUserID, Gift_Id);
            }
        }
        #endregion
        /// <summary>
        /// Opens the loading popup for 6000 ms. Draw counts the time down and calls IntialPop when
        /// it runs out.
        /// </summary>
        public void LoadingPop()
        {
            IntialPop();
            isPop = true;
            isPop_Loading = true;
            isPop_Loading_Delay = 6 * 1000;
        }
        /// <summary>
        /// Order per frame: base update, pending grid rebuild, scroll physics, button updates,
        /// saving the touch position, then a queued alert.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            #region PrivateGift_List_IsRefresh
            if (PrivateGift_List_IsRefresh)
            {
                PrivateGift_List_Refresh();
            }
            #endregion

            #region Slide List Movement
            // Slide List Enable
            if (!isPop && LocationPosition.Y > 227 && LocationPosition.Y < 568)
            {
                PrivateGift_Slide_List_Position_Y_Shift_Enable = true;
            }
            else
            {
                PrivateGift_Slide_List_Position_Y_Shift_Enable = false;
            }
            // Slide List Move
            if (PrivateGift_Slide_List_Position_Y_Shift_Enable && IsMoved_PrivateGift)
            {
                // Moving the finger up scrolls the list up. Example: a move from Y 400 to Y 380
                // gives a delta of -20, which adds 20 to both the drag total and the offset.
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    // Check Is Moved
                    IsMoved_Flag_Shift_PrivateGift = IsMoved_Flag_Shift_PrivateGift + (-(LocationPosition.Y - PreLocationPosition.Y));
                    // A drag of more than 20 pixels in total cancels the pending slide press once.
                    // The total is signed, so small back-and-forth moves cancel each other out.
                    if (Math.Abs(IsMoved_Flag_Shift_PrivateGift) > 20 && !IsMoved_Flag_PrivateGift)
                    {
                        IsMoved_Flag_PrivateGift = true;
                        PrivateGift_Slide_List_UnPressed();
                    }

                    PrivateGift_Slide_List_Position_Y_Shift = PrivateGift_Slide_List_Position_Y_Shift + (-(LocationPosition.Y - PreLocationPosition.Y));

                    // Speed is the frame delta divided by 1.2 times the frame time in seconds.
                    // Example: 20 px in 16 ms gives 20/(0.016*1.2) ≈ 1042 px/s. A frame with 0 in
                    // its Milliseconds component makes the double division infinite, and the
                    // clamps turn that into ±1600.
                    IsMoved_Speed_PrivateGift = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y)) / ((elapsedTime.Milliseconds * 0.001) * 1.2));
                    if (IsMoved_Speed_PrivateGift > 1600) { IsMoved_Speed_PrivateGift = 1600; }
                    if (IsMoved_Speed_PrivateGift < -1600) { IsMoved_Speed_PrivateGift = -1600; }

                    // Slow drags below 200 px/s leave no fling, so the list stops where the finger
                    // lifts.
                    if (Math.Abs(IsMoved_Speed_PrivateGift) < 200) { IsMoved_Speed_PrivateGift = 0; }
                }

                // While dragging, the list may overscroll by up to 100 px past either end; the
                // release branch pulls it back.
                if (PrivateGift_Slide_List_Position_Y_Shift < -100) { PrivateGift_Slide_List_Position_Y_Shift = -100; }
                if (PrivateGift_Slide_List_Position_Y_Shift > (PrivateGift_Slide_List_Position_Y_Shift_Max + 100)) { PrivateGift_Slide_List_Position_Y_Shift = (PrivateGift_Slide_List_Position_Y_Shift_Max + 100); }
            }
            // Slide List Released
            if (IsReleased_PrivateGift || !PrivateGift_Slide_List_Position_Y_Shift_Enable)
            {
                // Deceleration
                if (IsMoved_Speed_PrivateGift > 0)
                {
                    IsMoved_Speed_PrivateGift = IsMoved_Speed_PrivateGift - (elapsedTime.Milliseconds * 0.001f) * 200;
                    if (IsMoved_Speed_PrivateGift < 0)
                    {
                        IsMoved_Speed_PrivateGift = 0;
                    }
                }
                if (IsMoved_Speed_PrivateGift < 0)
                {
                    IsMoved_Speed_PrivateGift = IsMoved_Speed_PrivateGift + (elapsedTime.Milliseconds * 0.001f) * 200;
                    if (IsMoved_Speed_PrivateGift > 0)
                    {
                        IsMoved_Speed_PrivateGift = 0;
                    }
                }
                PrivateGift_Slide_List_Position_Y_Shift = PrivateGift_Slide_List_Position_Y_Shift + IsMoved_Speed_PrivateGift * elapsedTime.Milliseconds * 0.001f;
                // Above the top: speed toward the top is cancelled, and the offset creeps back
                // down toward 0 without going past it.
                if (PrivateGift_Slide_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed_PrivateGift < 0) { IsMoved_Speed_PrivateGift = 0; }
                    PrivateGift_Slide_List_Position_Y_Shift = PrivateGift_Slide_List_Position_Y_Shift + (elapsedTime.Milliseconds * 0.001f) * 200;
                    if (PrivateGift_Slide_List_Position_Y_Shift > 0)
                    {
                        PrivateGift_Slide_List_Position_Y_Shift = 0;
                    }
                }
                // Below the bottom: speed that scrolls further down is cancelled, and the offset
                // creeps back to Max without going below it.
                if (PrivateGift_Slide_List_Position_Y_Shift > PrivateGift_Slide_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed_PrivateGift > 0)
                    {
                        IsMoved_Speed_PrivateGift = 0;
                    }
                    PrivateGift_Slide_List_Position_Y_Shift = PrivateGift_Slide_List_Position_Y_Shift - (elapsedTime.Milliseconds * 0.001f) * 200;
                    if (PrivateGift_Slide_List_Position_Y_Shift < PrivateGift_Slide_List_Position_Y_Shift_Max)
                    {
                        PrivateGift_Slide_List_Position_Y_Shift = PrivateGift_Slide_List_Position_Y_Shift_Max;
                    }
                }
            }
            #endregion

            // MenuEntry
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Update(elapsedTime, totalTime);
            }
            // MenuEntry_Pop
            for (int i = 0; i < menuEntries_Pop.Count; i++)
            {
                menuEntries_Pop[i].Update(elapsedTime, totalTime);
            }

            // Position Counter
            PreLocationPosition = LocationPosition;

            // Alert
            if (!string.IsNullOrEmpty(ShowMessage_Title) && !Guide.IsVisible)
            {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Game.Activity);
                builder.SetTitle(ShowMessage_Title);
                builder.SetMessage(ShowMessage_Content);
                builder.SetPositiveButton("OK", new EventHandler<Android.Content.DialogClickEventArgs>(OkClicked));
                builder.Show();
                ShowMessage_Title = "";
				ShowMessage_Content = "";
            }
        }
        
        /// <summary>
        /// Handler for the alert's OK button; it takes no action.
        /// </summary>
        private void OkClicked(object sender, Android.Content.DialogClickEventArgs e)
        {

        }


        /// <summary>
        /// The popup timer runs here, in Draw. Layers are drawn in this order: dimmed backdrop,
        /// panel and headings, clipped slides, buttons, then the popup.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch,
                                  TimeSpan elapsedTime, TimeSpan totalTime)
        {
            #region Pop
            // Subtracts the frame's Milliseconds component. Once the time reaches zero, an open
            // loading popup is closed by IntialPop.
            if (isPop_Loading_Delay > 0)
            {
                isPop_Loading_Delay = isPop_Loading_Delay - elapsedTime.Milliseconds;
            }
            if (isPop_Loading_Delay <= 0 && isPop && isPop_Loading)
            {
                IntialPop();
            }
            #endregion

            // Darken down any other screens that were drawn beneath this one.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            #region Blank
            {
                // Covers the 480x800 design area, centred on (240,400), with a translucent dark
                // tint over the screens beneath.
                spriteBatch.Draw(Blank,
                new Vector2(480, 800) / 2,
                new Rectangle(0, 0, 480, 800),
                Color.FromNonPremultiplied(40, 57, 70, 200),
                0, new Vector2(480, 800) / 2, Config.Scale,
                SpriteEffects.None, 0);
            }
            #endregion
            #region bg
            {
                spriteBatch.Draw(bg,
                new Vector2(18, 136),
                new Rectangle(0, 0, bg.Width, bg.Height),
                Color.White,
                0, new Vector2(0, 0), Config.Scale,
                    SpriteEffects.None, 0);
                // Using half the measured size as origin centres "Gifts" on (228,176); the
                // category name below is centred on (237,219) the same way.
                spriteBatch.DrawString(MSSansSerif_28_Font, "Gifts", new Vector2(228, 176),
                     Color.FromNonPremultiplied(255, 255, 255, 255),
                     0, MSSansSerif_28_Font.MeasureString("Gifts") / 2, 1, SpriteEffects.None, 1);
            }
            #endregion
            #region PrivateGifts
            {
                spriteBatch.Draw(title_bg,
                new Vector2(28, 200),
                new Rectangle(0, 0, title_bg.Width, title_bg.Height),
                Color.White,
                0, new Vector2(0, 0), Config.Scale,
                    SpriteEffects.None, 0);

                if (privateGifts != null && !string.IsNullOrEmpty(privateGifts.Gifts_Name))
                {
                    spriteBatch.DrawString(MSSansSerif_20_Font, privateGifts.Gifts_Name, new Vector2(237, 219),
                         Color.FromNonPremultiplied(255, 255, 255, 255),
                         0, MSSansSerif_20_Font.MeasureString(privateGifts.Gifts_Name) / 2, 1, SpriteEffects.None, 1);
                }
            }
            #endregion
            #region PrivateGift_Slide_List
            // Scissor rectangles are set in device pixels, so the design rectangle (29,240) to
            // (450,652) is scaled by Config.widthMin horizontally and AEGame.min vertically. The
            // batch is restarted with scissor testing on.
            spriteBatch.End();
            spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle((int)(29 * Config.widthMin), (int)(240 * AEGame.min), (int)(421 * Config.widthMin), (int)(412 * AEGame.min));
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, TransformMatrix);
            #region PrivateGift_Slide_List
            // 绘制所有 Slide
            if (PrivateGift_Slide_List != null && PrivateGift_Slide_List.Count > 0)
            {
                for (int i = 0; i < PrivateGift_Slide_List.Count; i++)
                {
                    // Gifts are read by the slide's position, which works because both lists are
                    // rebuilt together in OnPrivateGift_List_Refresh.
                    var gift = privateGifts.Gift_List[i];
                    var slide = PrivateGift_Slide_List[i];
                    bool isPressed = false;
                    if (slide == PrivateGift_Slide_Pressed && PrivateGift_Slide_Pressed != null)
                    {
                        isPressed = true;
                    }
                    bool isSelected = false;
                    if (slide == PrivateGift_Slide_Selected && PrivateGift_Slide_Selected != null)
                    {
                        isSelected = true;
                    }

                    // Scrolling moves slides up by the offset; the X position never changes.
                    var slidePosition = slide.IntialPosition - new Vector2(0, PrivateGift_Slide_List_Position_Y_Shift);

                    // Slides are skipped when their top lies above 84 (227 minus a slide height)
                    // or below 652. The scissor test trims slides that are only partly visible.
                    if (slidePosition.Y >= (227 - PrivateGift_Slide_List_IntialHeight) && slidePosition.Y <= 652)
                    {
                        // A pressed slide gets a coloured fill beneath its frame.
                        if (isPressed)
                        {
                            spriteBatch.Draw(Blank,
                           slidePosition,
                           new Rectangle(0, 0, slide.SlideWidth, slide.SlideHeight),
                           Color_SlideBgPressed,
                           0, new Vector2(0, 0), Config.Scale,
                           SpriteEffects.None, 0);
                        }

                        if (isSelected)
                        {
                            spriteBatch.Draw(gift_box_on,
                           slidePosition,
                           new Rectangle(0, 0, slide.SlideWidth, slide.SlideHeight),
                           Color.White,
                           0, new Vector2(0, 0), Config.Scale,
                           SpriteEffects.None, 0);
                        }
                        else
                        {
                            spriteBatch.Draw(gift_box,
                           slidePosition,
                           new Rectangle(0, 0, slide.SlideWidth, slide.SlideHeight),
                           Color.White,
                           0, new Vector2(0, 0), Config.Scale,
                           SpriteEffects.None, 0);
                        }

                        string url = "";
                        try
                        {
                            url = gift.Gift_Pic;
                        }
                        catch (Exception ex)
                        {

                        }
                        // Drawn only once the slide's texture object has a Logic_Texture2D. When
                        // the gift's trimmed Gift_Pic differs from the stored URL, the slide
                        // stores the new URL and calls LogicTexture2D_Intial again.
                        if (slide.WebTexture2D_Pic.Logic_Texture2D != null)
                        {
                            if (!string.IsNullOrEmpty(url) && slide.Pic_Url.Trim() != url.Trim())
                            {
                                // Add Load Url
                                slide.Pic_Url = url.Trim();
                                slide.WebTexture2D_Pic.LogicUrl = slide.Pic_Url;
                                slide.WebTexture2D_Pic.LogicTexture2D_Intial();
                            }
                            // Drawn 74x74 with the texture centre as origin, at (slide x + 61,
                            // slide y + 42). The 61 comes from 123/2 in integer division.
                            spriteBatch.Draw(slide.WebTexture2D_Pic.Logic_Texture2D,
                                      new Rectangle(Convert.ToInt32(slidePosition.X + slide.SlideWidth / 2), Convert.ToInt32(slidePosition.Y + 42f), 74, 74), new Rectangle(0, 0, slide.WebTexture2D_Pic.Logic_Texture2D.Width, slide.WebTexture2D_Pic.Logic_Texture2D.Height),
                                      Color.White,
                                      0f, new Vector2(slide.WebTexture2D_Pic.Logic_Texture2D.Width, slide.WebTexture2D_Pic.Logic_Texture2D.Height) / 2f,
                                      SpriteEffects.None, 0);
                        }

                        string name = "";
                        try
                        {
                            name = gift.Gift_Name;
                        }
                        catch (Exception ex)
                        {

                        }
                        // The name is centred 98 px below the slide top and the price 126 px below
                        // it. Both switch to Color_SlidePressed while the slide is pressed.
                        if (!isPressed)
                        {
                            spriteBatch.DrawString(MSSansSerif_16_Font, name, slidePosition + new Vector2(PrivateGift_Slide_List_IntialWidth / 2, 98), Color_SlideNameNormal,
                                0, MSSansSerif_16_Font.MeasureString(name) / 2, 1, SpriteEffects.None, 1);
                        }
                        else
                        {
                            spriteBatch.DrawString(MSSansSerif_16_Font, name, slidePosition + new Vector2(PrivateGift_Slide_List_IntialWidth / 2, 98), Color_SlidePressed,
                                0, MSSansSerif_16_Font.MeasureString(name) / 2, 1, SpriteEffects.None, 1);
                        }

                        string price = "";
                        try
                        {
                            // The price is shown with a "$" prefix. If reading the gift throws,
                            // the price is left empty.
                            price = "$" + gift.Gift_Price.ToString();
                        }
                        catch (Exception ex)
                        {

                        }
                        if (!isPressed)
                        {
                            spriteBatch.DrawString(MSSansSerif_16_Font, price, slidePosition + new Vector2(PrivateGift_Slide_List_IntialWidth / 2, 126), Color_SlidePriceNormal,
                                0, MSSansSerif_16_Font.MeasureString(price) / 2, 1, SpriteEffects.None, 1);
                        }
                        else
                        {
                            spriteBatch.DrawString(MSSansSerif_16_Font, price, slidePosition + new Vector2(PrivateGift_Slide_List_IntialWidth / 2, 126), Color_SlidePressed,
                                0, MSSansSerif_16_Font.MeasureString(price) / 2, 1, SpriteEffects.None, 1);
                        }
                    }
                }
            }
            #endregion
            #endregion
            spriteBatch.End();

            // Buttons get their own unclipped batch under Config.MatrixDisplay, so the scissor
            // state of the slide batch does not affect them.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            #region MenuEntry
            for (int i = 0; i < menuEntries.Count; i++)
            {
                var menuEntry = menuEntries[i];
                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                var menuEntry = menuEntries[i];
                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }
            #endregion
            spriteBatch.End();

            if (isPop)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
                #region Pop_Loading
                if (isPop_Loading)
                {
                    // Animation
                    isPop_Loading_loading_delay = isPop_Loading_loading_delay + elapsedTime.Milliseconds;
                    // Switches to the next of eight frames after more than 100 ms and wraps from 7
                    // back to 0. The frame's source column is its index times one eighth of the
                    // strip width; for example, in a strip 640 wide, frame 3 starts at x 240.
                    if (isPop_Loading_loading_delay > 100)
                    {
                        isPop_Loading_loading_delay = 0;
                        isPop_Loading_loading_index = isPop_Loading_loading_index + 1;
                        if (isPop_Loading_loading_index > 7)
                        {
                            isPop_Loading_loading_index = 0;
                        }
                    }
                    spriteBatch.Draw(bg_pop_loading,
                                    new Vector2(204, 449),
                                    new Rectangle(Convert.ToInt32((bg_pop_loading.Width / 8f) * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height),
                                    Color.White,
                                    0, new Vector2(0, 0), Config.Scale,
                                    SpriteEffects.None, 0);
                }
                #endregion
                #region Pop_MenuEntry
                // Popup buttons are drawn above the loading strip, in the same batch.
                for (int i = 0; i < menuEntries_Pop.Count; i++)
                {
                    var menuEntry = menuEntries_Pop[i];
                    menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
                }
                #endregion
                spriteBatch.End();
            }

            // The base screen draws last, after all of this screen's layers.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
