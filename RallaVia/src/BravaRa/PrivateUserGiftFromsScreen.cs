/*
 * Shows a scrollable list of the gifts other users sent for one gift id, with a send-back button
 * on each row. On the first Update, the refresh flag sends a request through the game client for
 * Gift_ID and opens a loading popup. When OnGiftFroms_List_Refresh is given the resulting gift
 * list, it copies the list, builds one slide and one send-back MenuEntry per gift, and closes the
 * popup. HandleInput records touch positions and press, move and release flags. Update turns those
 * into a vertical scroll shift with fling, decay and spring-back, and Draw renders the title bar,
 * the clipped rows and buttons, and the loading spinner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace BravaRa
{
    /// <summary>
    /// Lays out a 480x800 portrait page: a 75-pixel title bar on top and a 725-pixel list area
    /// beneath it, into which every row, hit test and clip rectangle is measured.
    /// </summary>
    public class PrivateUserGiftFromsScreen : AEMobile.Android.GameFramework.UI.GameScreen
    {
        public SpriteFont Arial_20_Font;
        public Texture2D Blank;
        public Texture2D Title_bg;
        public Texture2D Shadow_up;

        public Texture2D sendback;
        public Texture2D sendback_on;

        /// <summary>
        /// Buttons that get touch handling, Update and Draw while no popup is open; each row's
        /// send-back entry is added here.
        /// </summary>
        List<MenuEntry> menuEntries;

        public Color Color_Bg = new Color(2, 50, 88);

        public Color Color_SlideBg = new Color(38, 107, 191);

        public Color Color_SlidePicBg = new Color(33, 92, 167);

        public Color Color_Slide_DisplayName_String = new Color(89, 202, 255);

        public Color Color_Slide_Other_String = new Color(255, 255, 255);

        public Color Color_SlideBgPressed = new Color(91, 158, 245);

        /// <summary>
        /// While true, the list neither scrolls nor takes row presses, and touches go to
        /// menuEntries_Pop instead of menuEntries.
        /// </summary>
        public bool isPop;

        public bool isPop_Loading;

        /// <summary>
        /// Countdown in milliseconds, decreased in Draw; LoadingPop sets it to 6000, and at zero an
        /// open loading popup is closed even if no reply has arrived.
        /// </summary>
        public int isPop_Loading_Delay;

        Texture2D bg_pop_loading;

        List<MenuEntry> menuEntries_Pop;

        /// <summary>
        /// Current frame, 0 to 7, of the eight-frame loading strip; it advances every 100 ms of
        /// accumulated draw time.
        /// </summary>
        int isPop_Loading_loading_index;

        int isPop_Loading_loading_delay;

        public bool IsScreenPopUp;

        /// <summary>
        /// Passed to PrivateGift_From when the list is requested.
        /// </summary>
        public int Gift_ID;

        /// <summary>
        /// Kept index-aligned with GiftFroms_Slide_List: slides are built from this list in order,
        /// and Draw reads this list with each slide index.
        /// </summary>
        public List<RallaVia.GameClients.Gift> GiftFroms_List = null;

        /// <summary>
        /// True asks Update to send one list request; GiftFroms_List_Refresh clears it before
        /// sending.
        /// </summary>
        public bool GiftFroms_List_IsRefresh;

        public List<GiftFromsSlide> GiftFroms_Slide_List = null;

        /// <summary>
        /// Top-left of the first row, just under the title bar; each later row sits one row height
        /// lower, so row i starts at Y = 75 + 99 * i.
        /// </summary>
        public Vector2 GiftFroms_Slide_List_IntialPosition;

        public int GiftFroms_Slide_List_IntialWidth;

        public int GiftFroms_Slide_List_IntialHeight;

        public bool GiftFroms_Slide_List_Position_Y_Shift_Enable;

        /// <summary>
        /// Scroll offset in layout pixels, subtracted from every row's and button's Y. 0 shows the
        /// first row at the top; positive values scroll the content up.
        /// </summary>
        public float GiftFroms_Slide_List_Position_Y_Shift;

        /// <summary>
        /// Largest resting scroll offset, equal to total content height minus the 725-pixel view
        /// and never below 0.
        /// </summary>
        public float GiftFroms_Slide_List_Position_Y_Shift_Max;

        public bool IsPressed_GiftFroms;

        public bool IsMoved_GiftFroms;

        public bool IsMoved_Flag_GiftFroms;

        /// <summary>
        /// Drag distance summed since the press; once its absolute value passes 20 pixels, the
        /// pressed row is dropped so a drag does not select it.
        /// </summary>
        public float IsMoved_Flag_Shift_GiftFroms;

        /// <summary>
        /// Scroll speed in layout pixels per second. It is clamped to ±1600 while dragging and is
        /// used as fling velocity after release.
        /// </summary>
        public float IsMoved_Speed_GiftFroms;

        public bool IsReleased_GiftFroms;

        /// <summary>
        /// Touch position as of the previous Update; Update sets it from LocationPosition at the
        /// end of each frame so that each frame's finger movement is counted once.
        /// </summary>
        public Vector2 PreLocationPosition = new Vector2(0, 0);

        /// <summary>
        /// Latest touch position, already mapped back through the inverse of TransformMatrix into
        /// layout coordinates.
        /// </summary>
        public Vector2 LocationPosition = new Vector2(0, 0);

        /// <summary>
        /// Row under the finger at press time; it becomes the selection only if the finger is
        /// released still inside it.
        /// </summary>
        public GiftFromsSlide GiftFroms_Slide_Pressed = null;

        public GiftFromsSlide GiftFroms_Slide_Selected = null;

        public PrivateUserGiftFromsScreen()
        {
            Name = "PrivateUserGiftFromsScreen";
            Orientation = DisplayOrientation.Portrait;


        }

        /// <summary>
        /// Loads fonts and textures, hooks the back key, registers this screen as
        /// GameClient.privateUserGiftFromsScreen, and resets all list and scroll state so a reload
        /// starts at the top with a new request pending.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();

            this.AccelerometerEnabled = false;

            Arial_20_Font = LoadSync<SpriteFont>("Arial_20_Font", @"Fonts\Social\Arial_20");
            Blank = LoadSync<Texture2D>("Blank", @"Textures\Social\Common\blank");
            Title_bg = LoadSync<Texture2D>("Title_bg", @"Textures\Social\Social\Common\title_bg");
            Shadow_up = LoadSync<Texture2D>("Shadow_up", @"Textures\Social\Social\Common\shadow_up_bg");

            this.sendback = LoadSync<Texture2D>("sendback", @"Textures\Social\Social\PrivateGiftsFrom\btn_sendback");
            this.sendback_on = LoadSync<Texture2D>("sendback_on", @"Textures\Social\Social\PrivateGiftsFrom\btn_sendback_on");

            this.menuEntries = new List<MenuEntry>();

            this.bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", @"Textures\Social\Common\loading");

            this.menuEntries_Pop = new List<MenuEntry>();
            // menuEntries_Pop must exist before IntialPop runs, because IntialPop clears it.
            IntialPop();

            this.BackKeyPressed += new EventHandler<CancelEventArgs>(this.OnCancel);

            RallaVia.GameClients.GameClient.privateUserGiftFromsScreen = this;

            // Makes the first Update send the list request.
            GiftFroms_List_IsRefresh = true;

            GiftFroms_Slide_List = null;
            GiftFroms_Slide_List_IntialPosition = new Vector2(0, 75);
            GiftFroms_Slide_List_IntialWidth = 480;
            GiftFroms_Slide_List_IntialHeight = 99;
            GiftFroms_Slide_List_Position_Y_Shift_Enable = false;
            GiftFroms_Slide_List_Position_Y_Shift = 0;
            GiftFroms_Slide_List_Position_Y_Shift_Max = 0;
            IsPressed_GiftFroms = false;
            IsMoved_GiftFroms = false;
            IsMoved_Flag_GiftFroms = false;
            IsMoved_Flag_Shift_GiftFroms = 0;
            IsMoved_Speed_GiftFroms = 0;
            IsReleased_GiftFroms = false;
            PreLocationPosition = new Vector2(0, 0);
            LocationPosition = new Vector2(0, 0);

            (this.Context as RallaVia.MelralixSlotsOnline).SetAd("");

            // Touch positions in HandleInput are mapped through the inverse of this matrix, so
            // input and list drawing share one coordinate space.
            this.TransformMatrix = RallaVia.Config.MatrixDisplay;

        }

        /// <summary>
        /// Unregisters the screen from the game client first, so nothing reaches it through that
        /// reference after unload; the ad reference position is restored only when IsScreenPopUp is
        /// set.
        /// </summary>
        public override void UnloadContent()
        {
            RallaVia.GameClients.GameClient.privateUserGiftFromsScreen = null;

            base.UnloadContent();

            if (IsScreenPopUp)
            {
                (this.Context as RallaVia.MelralixSlotsOnline).SetAd(RallaVia.Config.referenceAdPositionName);
            }
        }

        public void MenuEntry_Sound()
        {
            AEMobile.Android.GameFramework.AudioManager.Current.PlaySoundEffect("button_click");
        }

        /// <summary>
        /// Skips an item that is already in the list, so a button added twice is still updated and
        /// drawn only once per pass.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }

        /// <summary>
        /// Resets the entry's press and selection state before removing it, so it starts clean if
        /// it is added again.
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
        /// Only sets isSelected; the method is virtual so derived screens can add behaviour on
        /// release over a pressed button.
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
        /// Same duplicate-free add as AddMenuEntry, but for the buttons that take input while a
        /// popup is open.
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

        protected virtual void OnSelectEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = true;
        }

        protected virtual void OnReleaseEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = false;
        }

        /// <summary>
        /// Closes any popup and drops its buttons; the spinner frame index and frame timer are left
        /// as they are.
        /// </summary>
        public void IntialPop()
        {
            isPop = false;
            isPop_Loading = false;
            isPop_Loading_Delay = 0;

            menuEntries_Pop.Clear();
        }




        /// <summary>
        /// Sends at most one request per raised flag. The flag is cleared before sending, so calls
        /// from later Updates do nothing until it is set again.
        /// </summary>
        public void GiftFroms_List_Refresh()//网络消息
        {// 网络消息如下 //
            if (GiftFroms_List_IsRefresh)
            {
                GiftFroms_List_IsRefresh = false;

                LoadingPop();
                RallaVia.Config.gameClient.PrivateGift_From(Gift_ID, 1, 50);
            }
        }

        /// <summary>
        /// Closes the loading popup, then replaces the stored list with the received gifts; null or
        /// an empty list leaves an empty list and no rows. The copy is made element by element, so
        /// later changes to the caller's list do not reach this one.
        /// </summary>
        public void OnGiftFroms_List_Refresh(List<RallaVia.GameClients.Gift> inGiftFroms_List)
        {
            IntialPop();

            if (GiftFroms_List == null)
            {
                GiftFroms_List = new List<RallaVia.GameClients.Gift>();
            }
            GiftFroms_List.Clear();

            if (inGiftFroms_List != null
                && inGiftFroms_List.Count > 0)
            {
                for (int i = 0; i < inGiftFroms_List.Count; i++)
                {
                    GiftFroms_List.Add(inGiftFroms_List[i]);
                }
            }

            // Rows and buttons are rebuilt from the fresh copy.
            GiftFroms_Slide_List_Intial();
        }

        /// <summary>
        /// Builds one slide per stored gift, filling in its size, stacked position, display texts,
        /// picture loader and send-back button. It then recomputes the positions and the scroll
        /// limit. It does nothing while no list has arrived.
        /// </summary>
        public void GiftFroms_Slide_List_Intial()
        {
            if (GiftFroms_List == null)
            {
                return;
            }
            if (GiftFroms_Slide_List == null)
            {
                GiftFroms_Slide_List = new List<GiftFromsSlide>();
            }
            GiftFroms_Slide_List.Clear();

            if (GiftFroms_List.Count > 0)
            {
                for (int i = 0; i < GiftFroms_List.Count; i++)
                {
                    RallaVia.GameClients.Gift gift = GiftFroms_List[i];

                    GiftFromsSlide gifts = new GiftFromsSlide();

                    gifts.Index = i;
                    gifts.SlideWidth = GiftFroms_Slide_List_IntialWidth;
                    gifts.SlideHeight = GiftFroms_Slide_List_IntialHeight;
                    if (i == 0)
                    {
                        gifts.IntialPosition = GiftFroms_Slide_List_IntialPosition;
                    }
                    else
                    {
                        // Each row is placed one row height below the previous one; with height
                        // 99, row 2 starts at Y = 75 + 99 + 99 = 273.
                        gifts.IntialPosition = new Vector2(GiftFroms_Slide_List_IntialPosition.X
                            , GiftFroms_Slide_List[i - 1].IntialPosition.Y
                            + gifts.SlideHeight);
                    }

                    gifts.DisplayName = gift.GiftDetail_SenderName;
                    // DisplayNameString gets a width of 240 to fit the sender name into the space
                    // left of the button.
                    gifts.DisplayName_Show = RallaVia.GameClients.GameClient.DisplayNameString(
                        Arial_20_Font
                        , gifts.DisplayName
                        , 240);

                    gifts.ContentString = String.Format("send you a {0}", gift.Gift_Name);
                    // The text is measured once here: if MeasureString throws, for example on
                    // characters the font lacks, the text is blanked so the measurements in Draw
                    // cannot throw on it.
                    try
                    {
                        float test = Arial_20_Font.MeasureString(gifts.ContentString).X;
                    }

                    catch (Exception ex)
                    {
                        gifts.ContentString = "";
                    }

                    gifts.DateTimeString = gift.GiftDetail_DateTime.ToString("yyyy-MM-dd");

                    // Each row picture is a 74x74 texture fetched online from the gift's picture
                    // URL, keyed by the gift id; Draw shows it only once Logic_Texture2D is set.
                    gifts.WebTexture2D_Pic = new LogicTexture2D(74, 74, null, this.Context as AEMobile.Android.GameFramework.AEGame);
                    gifts.WebTexture2D_Pic.ID = gift.Gift_Id.ToString();
                    gifts.WebTexture2D_Pic.IsOnline = true;
                    gifts.WebTexture2D_Pic.OnlineType = "GiftsPic";
                    gifts.WebTexture2D_Pic.LogicUrl = gift.Gift_Pic;
                    gifts.WebTexture2D_Pic.Width = 74;
                    gifts.WebTexture2D_Pic.Height = 74;
                    gifts.WebTexture2D_Pic.LogicTexture2D_Intial();

                    gifts.menuEntry_sendBack = new MenuEntry(sendback);
                    // The entry's Name carries the sender's user id as text, which
                    // SendBack_Selected turns back into a number.
                    gifts.menuEntry_sendBack.Name = gift.GiftDetail_SenderUserID.ToString();
                    gifts.menuEntry_sendBack.Texture_Item = sendback;
                    gifts.menuEntry_sendBack.Texture_AlternateItem = sendback_on;
                    gifts.menuEntry_sendBack.AlternateTime = 60;
                    // The button sits at an offset of (349, 32) inside its row. Its Position takes
                    // the current scroll shift into account, so a rebuild during scrolling lines
                    // it up with its row at once.
                    gifts.menuEntry_sendBack.IntialPosition = gifts.IntialPosition
                        + new Vector2(384 - 35, 0 + 32);
                    gifts.menuEntry_sendBack.Position = gifts.menuEntry_sendBack.IntialPosition
                        - new Vector2(0, GiftFroms_Slide_List_Position_Y_Shift);
                    gifts.menuEntry_sendBack.IsVisible = true;
                    // This handler is attached only here, so every entry that reaches
                    // SendBack_Selected has a numeric Name.
                    gifts.menuEntry_sendBack.Selected += new EventHandler<EventArgs>(SendBack_Selected);
                    AddMenuEntry(gifts.menuEntry_sendBack);

                    GiftFroms_Slide_List.Add(gifts);
                }
            }

            // Recomputes the same stacked positions and, with them, the maximum scroll shift.
            GiftFroms_Slide_List_IntialPosition_Refresh();
        }

        /// <summary>
        /// Clears all drag and fling state but keeps the scroll offset, so a new press stops a
        /// fling where it is.
        /// </summary>
        public void GiftFroms_Animation_Imtial()
        {
            IsPressed_GiftFroms = false;
            IsMoved_GiftFroms = false;
            IsMoved_Flag_GiftFroms = false;
            IsMoved_Flag_Shift_GiftFroms = 0;
            IsMoved_Speed_GiftFroms = 0;
            IsReleased_GiftFroms = false;
        }

        public void GiftFroms_Slide_List_Pressed(GiftFromsSlide inGiftFroms_Slide_Pressed)
        {
            GiftFroms_Slide_Pressed = inGiftFroms_Slide_Pressed;
        }

        public void GiftFroms_Slide_List_UnPressed()
        {
            GiftFroms_Slide_Pressed = null;
        }

        /// <summary>
        /// Promotes the pressed row to the selection after checking that its Index is still inside
        /// GiftFroms_List (Count &gt;= Index + 1 means Index &lt; Count), so a list that shrank
        /// after the press selects nothing.
        /// </summary>
        public void GiftFroms_Slide_List_Select()
        {
            if (GiftFroms_Slide_Pressed == null)
            {
                return;
            }

            if (GiftFroms_List != null
                && GiftFroms_List.Count > 0
                && GiftFroms_List.Count >= GiftFroms_Slide_Pressed.Index + 1)
            {
                RallaVia.GameClients.Gift gift = null;
                try
                {
                    gift = GiftFroms_List[GiftFroms_Slide_Pressed.Index];
                }
                catch (Exception ex)
                {
                }

                if (gift == null)
                {
                    return;
                }

                GiftFroms_Slide_Selected = GiftFroms_Slide_Pressed;
            }
        }

        /// <summary>
        /// Restacks all rows from the first row's position and then updates the scroll limit; this
        /// must run after any change to row count or heights.
        /// </summary>
        public void GiftFroms_Slide_List_IntialPosition_Refresh()
        {
            if (GiftFroms_Slide_List != null
                && GiftFroms_Slide_List.Count > 0)
            {
                for (int i = 0; i < GiftFroms_Slide_List.Count; i++)
                {
                    GiftFromsSlide gift = GiftFroms_Slide_List[i];

                    if (i == 0)
                    {
                        gift.IntialPosition = GiftFroms_Slide_List_IntialPosition;
                    }
                    else
                    {
                        gift.IntialPosition = new Vector2(GiftFroms_Slide_List_IntialPosition.X
                            , GiftFroms_Slide_List[i - 1].IntialPosition.Y
                            + gift.SlideHeight);
                    }
                }
            }

            GiftFroms_Slide_List_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// For example, 10 rows: the last row starts at 75 + 9 * 99 = 966, and 966 - 75 + 99 = 990
        /// pixels of content, minus the 725-pixel view, gives a maximum of 265. With 7 rows or
        /// fewer the content fits and the maximum is 0.
        /// </summary>
        public void GiftFroms_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            GiftFroms_Slide_List_Position_Y_Shift_Max = 0;
            if (GiftFroms_Slide_List != null
                && GiftFroms_Slide_List.Count > 0)
            {
                GiftFroms_Slide_List_Position_Y_Shift_Max
                    = GiftFroms_Slide_List[GiftFroms_Slide_List.Count - 1].IntialPosition.Y
                    - GiftFroms_Slide_List[0].IntialPosition.Y
                    + GiftFroms_Slide_List[GiftFroms_Slide_List.Count - 1].SlideHeight;
            }

            GiftFroms_Slide_List_Position_Y_Shift_Max
                -= 725;

            if (GiftFroms_Slide_List_Position_Y_Shift_Max <= 0)
            {
                GiftFroms_Slide_List_Position_Y_Shift_Max = 0;
            }
        }


        /// <summary>
        /// Handles each touch in turn. A press arms scrolling, picks the row under the finger and
        /// presses the first hit button. A move only records the position for Update. A release
        /// selects the row or button that is still under the finger and resets the other buttons.
        /// The handled flag is local, so it only spans the touches of one call.
        /// </summary>
        public override bool HandleInput(AEMobile.Android.GameFramework.Input.InputState input)
        {
            bool result = false;
            bool handled = false;
            {
                result = base.HandleInput(input);

                foreach (var gesture in input.TouchState)
                {
                    // Touch coordinates come in screen pixels; the inverse of the display matrix
                    // maps them back into the 480x800 layout.
                    Vector2 p = Vector2.Transform(gesture.Position
                        , Matrix.Invert(this.TransformMatrix));
                    Vector2 pp = Vector2.Transform(gesture.Position
                        , Matrix.Invert(this.TransformMatrix));
                    Point point = new Point((int)pp.X, (int)pp.Y);

                    switch (gesture.State)
                    {
                        case TouchLocationState.Pressed:
                            #region 列表滑动//

                            // A press below the title bar with no popup open starts a possible
                            // drag and clears any leftover fling.
                            if (!isPop
                                && p.Y > 75
                                && p.Y < 800)
                            {
                                GiftFroms_Slide_List_Position_Y_Shift_Enable = true;
                            }
                            else
                            {
                                GiftFroms_Slide_List_Position_Y_Shift_Enable = false;
                            }

                            if (GiftFroms_Slide_List_Position_Y_Shift_Enable)
                            {
                                GiftFroms_Animation_Imtial();
                                IsPressed_GiftFroms = true;
                            }

                            if (!isPop
                                && p.Y >= 75
                                && p.Y <= 800
                                && GiftFroms_Slide_List != null
                                && GiftFroms_Slide_List.Count > 0)
                            {
                                for (int i = 0; i < GiftFroms_Slide_List.Count; i++)
                                {
                                    GiftFromsSlide gift = GiftFroms_Slide_List[i];
                                    // Only rows that are at least partly on screen are tested: a
                                    // row's top must lie between 75 - 99 = -24 and 725.
                                    if (gift.IntialPosition.Y - GiftFroms_Slide_List_Position_Y_Shift
                                        >= GiftFroms_Slide_List_IntialPosition.Y - GiftFroms_Slide_List_IntialHeight
                                        && gift.IntialPosition.Y - GiftFroms_Slide_List_Position_Y_Shift
                                        <= 725)
                                    {
                                        // The row rectangle is passed by its centre, the scrolled
                                        // top-left plus half its size, along with its width and
                                        // height.
                                        if (RallaVia.Config.isPointInRectangle(
                                            gift.IntialPosition - new Vector2(0, GiftFroms_Slide_List_Position_Y_Shift)
                                            + new Vector2(gift.SlideWidth, gift.SlideHeight) / 2
                                            , 0
                                            , gift.SlideWidth
                                            , gift.SlideHeight
                                            , p))
                                        {
                                            GiftFroms_Slide_Pressed = gift;

                                            break;
                                        }
                                    }
                                }
                            }

                            #endregion


                            #region 按钮//
                            if (!isPop)
                            {
                                if (!handled)
                                {
                                    for (int i = 0; i < this.menuEntries.Count; i++)
                                    {
                                        MenuEntry menuEntry = this.menuEntries[i];
                                        // Only the first visible button whose type is not
                                        // "Disable" under the finger is pressed. Clearing input
                                        // keeps later handlers from seeing this touch.
                                        if (menuEntry.IsVisible && menuEntry.Type != "Disable"
                                            && menuEntry.HitBounds.Contains(point))
                                        {
                                            input.Clear();

                                            handled = true;
                                            menuEntry.isPressed = true;

                                            MenuEntry_Sound();

                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!handled)
                                {
                                    for (int i = 0; i < menuEntries_Pop.Count; i++)
                                    {
                                        MenuEntry menuEntry = this.menuEntries_Pop[i];

                                        // While a popup is open, popup buttons are tested without
                                        // checking visibility or type.
                                        if (menuEntry.HitBounds.Contains(point))
                                        {
                                            input.Clear();

                                            handled = true;
                                            menuEntry.isPressed = true;

                                            MenuEntry_Sound();

                                            break;
                                        }
                                    }
                                }
                            }
                            #endregion

                            // Both positions are set to the press point, so the first Update after
                            // a press sees no movement and the list does not jump.
                            LocationPosition = p;
                            PreLocationPosition = LocationPosition;
                            break;
                        #region 列表滑动//
                        case TouchLocationState.Moved:
                            // The Moved case only updates flags and LocationPosition; the scroll
                            // itself is applied in Update from the difference to
                            // PreLocationPosition.
                            if (!isPop
                                && p.Y >= 75
                                && p.Y <= 800
                                )
                            {
                                GiftFroms_Slide_List_Position_Y_Shift_Enable = true;
                            }
                            else
                            {
                                GiftFroms_Slide_List_Position_Y_Shift_Enable = false;
                            }

                            if (GiftFroms_Slide_List_Position_Y_Shift_Enable)
                            {
                                IsMoved_GiftFroms = true;
                                IsReleased_GiftFroms = false;
                            }
                            LocationPosition = p;
                            break;

                        #endregion
                        case TouchLocationState.Released:
                            #region 列表滑动//

                            // Ends the drag and marks the release so Update switches to fling and
                            // spring-back.
                            IsPressed_GiftFroms = false;
                            IsMoved_GiftFroms = false;
                            IsReleased_GiftFroms = true;

                            if (!handled
                                && !isPop)
                            {
                                // A row is selected only if the release point is still inside the
                                // pressed row. A drag of more than 20 pixels has already cleared
                                // GiftFroms_Slide_Pressed in Update, so it selects nothing.
                                if (GiftFroms_Slide_Pressed != null
                                    && RallaVia.Config.isPointInRectangle(
                                        GiftFroms_Slide_Pressed.IntialPosition - new Vector2(0, GiftFroms_Slide_List_Position_Y_Shift)
                                        + new Vector2(GiftFroms_Slide_Pressed.SlideWidth, GiftFroms_Slide_Pressed.SlideHeight) / 2
                                        , 0
                                        , GiftFroms_Slide_Pressed.SlideWidth
                                        , GiftFroms_Slide_Pressed.SlideHeight
                                        , p)
                                    )
                                {
                                    GiftFroms_Slide_List_Select();

                                    handled = true;
                                }

                                GiftFroms_Slide_Pressed = null;
                            }


                            #endregion

                            #region 按钮//

                            // The first button under the finger that was pressed and is not yet
                            // selected gets OnSelectEntry. The loop then stops, so entries after
                            // it are not reset in this pass. Buttons passed before it are reset.
                            for (int i = 0; i < menuEntries.Count; i++)
                            {
                                MenuEntry menuEntry = menuEntries[i];
                                if (menuEntry.HitBounds.Contains(point))
                                {
                                    if (!menuEntry.isSelected && menuEntry.isPressed)
                                    {
                                        input.Clear();

                                        OnSelectEntry(i);

                                        break;
                                    }
                                    menuEntry.IntialMenuEntry();
                                }
                                else
                                {
                                    menuEntry.IntialMenuEntry();
                                }
                            }
                            // Popup buttons are handled the same way, whether or not a popup is
                            // open.
                            for (int i = 0; i < menuEntries_Pop.Count; i++)
                            {
                                MenuEntry menuEntry = menuEntries_Pop[i];
                                if (menuEntry.HitBounds.Contains(point))
                                {
                                    if (!menuEntry.isSelected && menuEntry.isPressed)
                                    {
                                        input.Clear();

                                        OnSelectEntry_Pop(i);

                                        break;
                                    }
                                    menuEntry.IntialMenuEntry();
                                }
                                else
                                {
                                    menuEntry.IntialMenuEntry();
                                }
                            }

                            LocationPosition = p;
                            break;
                            #endregion
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The back key closes this screen.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            ExitScreen();
        }


        #region 回滚//

        /// <summary>
        /// Opens PrivateGiftsScreen as a popup for the sender whose id was stored in the button's
        /// Name when the row was built.
        /// </summary>
        private void SendBack_Selected(object sender, EventArgs e)
        {
            MenuEntry menuEntry = sender as MenuEntry;
            PrivateGiftsScreen screen = new PrivateGiftsScreen();
            screen.AEUserID = Convert.ToInt64(menuEntry.Name);
            this.Popup(screen);
        }


        #endregion


        #region PopLoading//

        /// <summary>
        /// Opens the loading popup for 6000 ms; Draw closes it when the countdown runs out, and
        /// OnGiftFroms_List_Refresh closes it earlier when the list arrives.
        /// </summary>
        public void LoadingPop()
        {
            IntialPop();

            isPop = true;
            isPop_Loading = true;
            isPop_Loading_Delay = 1000 * 6;
        }

        #endregion

        /// <summary>
        /// Runs the pending list request, scrolls the list from finger movement while dragging,
        /// applies fling and spring-back otherwise, and moves each send-back button with its row.
        /// It must end by copying LocationPosition into PreLocationPosition so the next frame
        /// measures only new movement.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            if (GiftFroms_List_IsRefresh)
            {
                GiftFroms_List_Refresh();
            }

            // Scrolling follows the last touch position, so a touch that leaves the list area
            // stops the drag and lets the fling code take over.
            if (!isPop
                && LocationPosition.Y > 75
                && LocationPosition.Y < 800
                )
            {
                GiftFroms_Slide_List_Position_Y_Shift_Enable = true;
            }
            else
            {
                GiftFroms_Slide_List_Position_Y_Shift_Enable = false;
            }

            if (GiftFroms_Slide_List_Position_Y_Shift_Enable)
            {
                if (IsMoved_GiftFroms)
                {
                    if (LocationPosition.Y != PreLocationPosition.Y)
                    {
                        // The finger's Y change is negated so that moving up scrolls content up: a
                        // finger moving from Y 400 to 370 adds 30 to the shift.
                        IsMoved_Flag_Shift_GiftFroms += -(LocationPosition.Y
                            - PreLocationPosition.Y);

                        if (Math.Abs(IsMoved_Flag_Shift_GiftFroms) > 20
                            && !IsMoved_Flag_GiftFroms)
                        {
                            IsMoved_Flag_GiftFroms = true;

                            GiftFroms_Slide_List_UnPressed();
                        }

                        GiftFroms_Slide_List_Position_Y_Shift += -(LocationPosition.Y
                            - PreLocationPosition.Y);

                        // Speed is the frame's movement divided by 1.2 times the frame time in
                        // seconds. For example, 10 pixels in 16 ms gives 10 / 0.0192 ≈ 521 pixels
                        // per second. A frame time of 0 ms gives an infinite value, which the
                        // clamp below limits to ±1600.
                        IsMoved_Speed_GiftFroms =
                        Convert.ToSingle(
                            -(LocationPosition.Y
                            - PreLocationPosition.Y) / (
                            elapsedTime.Milliseconds * 0.001 * 1.2));

                        if (IsMoved_Speed_GiftFroms > 1600)
                        {
                            IsMoved_Speed_GiftFroms = 1600;
                        }
                        if (IsMoved_Speed_GiftFroms < -1600)
                        {
                            IsMoved_Speed_GiftFroms = -1600;
                        }

                        // Slow drags below 200 pixels per second leave no fling after release.
                        if ((Math.Abs(IsMoved_Speed_GiftFroms)
                            < 200))
                        {
                            IsMoved_Speed_GiftFroms = 0;
                        }
                    }

                    // While dragging, the list may be pulled at most 100 pixels past either end;
                    // Update's spring-back below returns it.
                    if (GiftFroms_Slide_List_Position_Y_Shift
                        < -100
                        )
                    {
                        GiftFroms_Slide_List_Position_Y_Shift
                            = -100;
                    }
                    if (GiftFroms_Slide_List_Position_Y_Shift
                        > GiftFroms_Slide_List_Position_Y_Shift_Max + 100)
                    {
                        GiftFroms_Slide_List_Position_Y_Shift
                            = GiftFroms_Slide_List_Position_Y_Shift_Max + 100;
                    }

                }
            }
            // After release, or when the last touch is outside the list, the speed falls toward
            // zero by 200 pixels per second each second; a full 1600 speed takes 8 seconds to
            // stop.
            if (IsReleased_GiftFroms
                || (!GiftFroms_Slide_List_Position_Y_Shift_Enable))
            {
                if (IsMoved_Speed_GiftFroms > 0)
                {
                    IsMoved_Speed_GiftFroms -= elapsedTime.Milliseconds * 0.001f * 200f;
                    if (IsMoved_Speed_GiftFroms < 0)
                    {
                        IsMoved_Speed_GiftFroms = 0;
                    }
                }
                if (IsMoved_Speed_GiftFroms < 0)
                {
                    IsMoved_Speed_GiftFroms += elapsedTime.Milliseconds * 0.001f * 200f;
                    if (IsMoved_Speed_GiftFroms > 0)
                    {
                        IsMoved_Speed_GiftFroms = 0;
                    }
                }

                GiftFroms_Slide_List_Position_Y_Shift += IsMoved_Speed_GiftFroms * elapsedTime.Milliseconds * 0.001f;
                // Past the top, a speed that would push further out is stopped and the list
                // returns at 200 pixels per second until the shift reaches exactly 0.
                if (GiftFroms_Slide_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed_GiftFroms < 0)
                    {
                        IsMoved_Speed_GiftFroms = 0;
                    }
                    GiftFroms_Slide_List_Position_Y_Shift += elapsedTime.Milliseconds * 0.001f * 200f;
                    if (GiftFroms_Slide_List_Position_Y_Shift > 0)
                    {
                        GiftFroms_Slide_List_Position_Y_Shift = 0;
                    }
                }
                // Past the bottom limit the same happens in reverse, stopping at the largest
                // resting shift.
                if (GiftFroms_Slide_List_Position_Y_Shift > GiftFroms_Slide_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed_GiftFroms > 0)
                    {
                        IsMoved_Speed_GiftFroms = 0;
                    }
                    GiftFroms_Slide_List_Position_Y_Shift -= elapsedTime.Milliseconds * 0.001f * 200f;
                    if (GiftFroms_Slide_List_Position_Y_Shift < GiftFroms_Slide_List_Position_Y_Shift_Max)
                    {
                        GiftFroms_Slide_List_Position_Y_Shift = GiftFroms_Slide_List_Position_Y_Shift_Max;
                    }
                }
            }

            if (GiftFroms_Slide_List != null
                && GiftFroms_Slide_List.Count > 0)
            {
                for (int i = 0; i < GiftFroms_Slide_List.Count; i++)
                {
                    GiftFromsSlide gift = GiftFroms_Slide_List[i];
                    if (gift.menuEntry_sendBack != null)
                    {
                        MenuEntry menuEntry = gift.menuEntry_sendBack;

                        // Buttons are not part of the clipped row drawing, so their positions have
                        // to be updated each frame to follow the scroll shift.
                        menuEntry.Position = menuEntry.IntialPosition
                        - new Vector2(0, GiftFroms_Slide_List_Position_Y_Shift);
                        menuEntry.Update(elapsedTime, totalTime);
                    }
                }
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Update(elapsedTime, totalTime);
            }
            for (int i = 0; i < menuEntries_Pop.Count; i++)
            {
                menuEntries_Pop[i].Update(elapsedTime, totalTime);
            }

            // Marks this frame's touch position as consumed for the next movement delta.
            PreLocationPosition = LocationPosition;
        }

        /// <summary>
        /// Runs the loading-popup countdown and draws in layers: background and title, list rows
        /// clipped to the area below the title, send-back buttons clipped the same way, then the
        /// loading popup and its buttons.
        /// </summary>
        public override void Draw(AEMobile.Android.GameFramework.XNA.Graphics.AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // The popup timeout is counted here, in draw time, so it only advances while the
            // screen is being drawn.
            if (isPop_Loading_Delay > 0)
            {
                isPop_Loading_Delay -= elapsedTime.Milliseconds;
            }
            if (isPop_Loading_Delay <= 0)
            {
                if (isPop
                    && isPop_Loading
                    )
                {
                    IntialPop();

                }
            }

            #region Background//

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null,
            RallaVia.Config.MatrixDisplay);

            spriteBatch.Draw(Blank
                , new Vector2(480, 800) / 2,
                new Rectangle(0, 0, 480, 800),
                Color_Bg, 0, new Vector2(480, 800) / 2, RallaVia.Config.Scale, SpriteEffects.None, 0);

            // The shadow under the title is drawn only while the list is scrolling or flinging.
            if (Math.Abs(IsMoved_Speed_GiftFroms) > 0)
            {
                spriteBatch.Draw(Shadow_up
                    , new Vector2(0, 75),
                    new Rectangle(0, 0, Shadow_up.Width, Shadow_up.Height),
                    Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), RallaVia.Config.Scale, SpriteEffects.None, 0);
            }

            spriteBatch.Draw(Title_bg
                , new Vector2(0, 0),
                new Rectangle(0, 0, Title_bg.Width, Title_bg.Height),
                Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), RallaVia.Config.Scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(Arial_20_Font
                , "Gifts"
                , new Vector2(23, 14)
                , Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), 1.55f, SpriteEffects.None, 1);
            spriteBatch.End();

            #endregion


            // The scissor rectangle is in device pixels, so the 75-pixel top and 725-pixel height
            // are scaled by the device factors; rows and buttons are clipped to the list area and
            // cannot draw over the title bar.
            spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(
                0,
                (int)(75 * AEMobile.Android.GameFramework.AEGame.min),
                (int)(480 * RallaVia.Config.widthMin),
                (int)(725 * AEMobile.Android.GameFramework.AEGame.min));


            #region 列表数据显示//

            RasterizerState ClipRasterizerState = new RasterizerState();
            ClipRasterizerState.ScissorTestEnable = true;

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, ClipRasterizerState, null,
            this.TransformMatrix);

            if (GiftFroms_Slide_List != null
                && GiftFroms_Slide_List.Count > 0)
            {
                for (int i = 0; i < GiftFroms_Slide_List.Count; i++)
                {
                    RallaVia.GameClients.Gift gift = GiftFroms_List[i];

                    GiftFromsSlide gifts = GiftFroms_Slide_List[i];

                    Vector2 p = gifts.IntialPosition - new Vector2(0, GiftFroms_Slide_List_Position_Y_Shift);

                    // Only rows whose top lies between -24 and 800 are drawn; the scissor
                    // rectangle trims the parts that fall outside the list area.
                    if ((p.Y >= 75 - GiftFroms_Slide_List_IntialHeight) &&
                            (p.Y <= 800)
                        )
                    {
                        // The background is one pixel shorter than the row, so the page colour
                        // shows through as a separator line between rows.
                        spriteBatch.Draw(Blank,
                                       p,
                                       new Rectangle(0, 0, gifts.SlideWidth
                                           , gifts.SlideHeight - 1),
                                           Color_SlideBg, 0, new Vector2(0, 0), RallaVia.Config.Scale, SpriteEffects.None, 0);

                        // The picture backdrop and the picture are both centred at (62, 50) inside
                        // the row, so a smaller downloaded image sits in the middle of the 74x74
                        // box.
                        spriteBatch.Draw(Blank,
                                        new Vector2(Convert.ToInt32(p.X + 62),
                                            Convert.ToInt32(p.Y + 50)),
                                        new Rectangle(0, 0, 74, 74),
                                        Color_SlidePicBg, 0, new Vector2(74, 74) / 2, 1, SpriteEffects.None, 0);
                        if (gifts.WebTexture2D_Pic.Logic_Texture2D != null)
                        {
                            spriteBatch.Draw(gifts.WebTexture2D_Pic.Logic_Texture2D,
                                      new Vector2(Convert.ToInt32(p.X + 62),
                                          Convert.ToInt32(p.Y + 50)),
                                      new Rectangle(0, 0, gifts.WebTexture2D_Pic.Logic_Texture2D.Width,
                                          gifts.WebTexture2D_Pic.Logic_Texture2D.Height),
                                      Color.White, 0,
                                      new Vector2(gifts.WebTexture2D_Pic.Logic_Texture2D.Width,
                                          gifts.WebTexture2D_Pic.Logic_Texture2D.Height) / 2, 1, SpriteEffects.None, 0);
                        }

                        spriteBatch.DrawString(Arial_20_Font,
                            gifts.DisplayName_Show,
                            p + new Vector2(112, 21),
                            Color_Slide_DisplayName_String, 0, new Vector2(0
                                , Arial_20_Font.MeasureString(gifts.DisplayName_Show).Y / 2),
                            1.1f, SpriteEffects.None, 1);

                        // The content line starts at scale 0.9 and shrinks in steps of 0.06 until
                        // it fits 252 pixels. For a 320-pixel measure: 288 and 268.8 are too wide,
                        // and 0.78 gives 249.6, so 0.78 is used. An empty string measures 0 and
                        // keeps 0.9.
                        float test = 0.9f;
                        SpriteFont t = Arial_20_Font;
                        while (t.MeasureString(gifts.ContentString).X * test
                            > 252)
                        {
                            test -= 0.06f;
                        }

                        spriteBatch.DrawString(t
                            , gifts.ContentString,
                            p + new Vector2(112, 54),
                            Color_Slide_Other_String, 0, new Vector2(0
                                , Arial_20_Font.MeasureString(gifts.ContentString).Y / 2),
                            test, SpriteEffects.None, 1);

                        spriteBatch.DrawString(Arial_20_Font,
                            gifts.DateTimeString,
                            p + new Vector2(112, 81),
                            Color_Slide_Other_String, 0, new Vector2(0
                                , Arial_20_Font.MeasureString(gifts.DateTimeString).Y / 2),
                            0.7f, SpriteEffects.None, 1);
                    }
                }
            }


            spriteBatch.End();
            // The same clip rectangle is set again so the buttons drawn in the next batch are
            // clipped exactly like the rows.
            spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(
                0,
                (int)(75 * AEMobile.Android.GameFramework.AEGame.min),
                (int)(480 * RallaVia.Config.widthMin),
                (int)(725 * AEMobile.Android.GameFramework.AEGame.min));

            RasterizerState ClipRasterizerState2 = new RasterizerState();
            ClipRasterizerState2.ScissorTestEnable = true;

            // Buttons get their own clipped batch after the rows so they draw on top of them.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, ClipRasterizerState2, null,
            this.TransformMatrix);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }


            spriteBatch.End();
            #endregion

            if (isPop)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null,
                RallaVia.Config.MatrixDisplay);

                // The spinner moves to its next frame after more than 100 ms of draw time and
                // wraps after frame 7. Each frame is one eighth of the strip's width, cut out from
                // left to right.
                if (isPop_Loading)
                {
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

                    spriteBatch.Draw(bg_pop_loading
                        , new Vector2(204, 449),
                        new Rectangle(Convert.ToInt32((bg_pop_loading.Width / 8f) * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height),
                        Color.White, 0, new Vector2(0, 0), RallaVia.Config.Scale, SpriteEffects.None, 0);
                }
                // Popup buttons are drawn only while a popup is open, over everything else on this
                // screen.
                for (int i = 0; i < menuEntries_Pop.Count; i++)
                {
                    MenuEntry menuEntry = menuEntries_Pop[i];

                    menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
                }

                spriteBatch.End();
            }



            base.Draw(spriteBatch, elapsedTime, totalTime);


        }


    }
}
