/*
 * Shows a scrollable three-column grid of gift pictures and names over a dimmed backdrop, with a
 * close button, a timed loading spinner and tap-to-choose selection. LoadContent builds the
 * resources and flags a refresh. Update then calls PrivateGifts_List_Refresh every frame until the
 * client is logged in; that call opens the loading pop and either asks Config.gameClient for the
 * list or builds slides at once from GameClient.PrivateGifts_List. HandleInput records the finger
 * position and the pressed slide, Update turns finger motion into a vertical scroll shift with
 * inertia and spring-back, and Draw renders the slides offset by that shift inside a scissor
 * rectangle. A tap released on the same slide stores its index in GameClient and opens a
 * PrivateGiftListScreen over GameClient.privateUserGiftsScreen.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.XNA.Graphics;
using RallaVia.GameClients;
using RallaVia;
#endregion

namespace BravaRa
{
    /// <summary>
    /// Layout, hit bounds and touch positions share one design coordinate space, whose backdrop is
    /// 480 by 800 units. Draw maps that space to the device through Config.MatrixDisplay or
    /// TransformMatrix, and HandleInput maps touches back through the inverse of TransformMatrix.
    /// </summary>
    public class PrivateGiftsScreen : GameScreen
    {
        #region Fonts
        /// <summary>
        /// The 16-point font draws gift names and the 28-point font draws the title.
        /// </summary>
        public SpriteFont MSSansSerif_16_Font;
        public SpriteFont MSSansSerif_20_Font;
        public SpriteFont MSSansSerif_28_Font;
        #endregion

        #region Textures
        /// <summary>
        /// Blank is drawn tinted over a source rectangle as a filled area, for the dimmed backdrop
        /// and the pressed-slide highlight.
        /// </summary>
        public Texture2D Blank;
        public Texture2D bg;
        /// <summary>
        /// These are the close button's normal and alternate textures.
        /// </summary>
        public Texture2D btn_off;
        public Texture2D btn_off_on;
        public Texture2D btn_alcohol;
        #endregion

        #region Slide members

        /// <summary>
        /// Fill drawn behind a slide while it is the pressed slide.
        /// </summary>
        public Color Color_SlideBgPressed = new Color(91, 158, 245);

        /// <summary>
        /// Gift names use this colour in both the pressed and unpressed branches of Draw.
        /// </summary>
        public Color Color_SlideNameNormal = new Color(255, 255, 255);

        public Color Color_SlidePressed = new Color(255, 255, 255);
        #endregion

        #region Button members
        /// <summary>
        /// Main buttons; LoadContent adds only the close button. HandleInput tests them for presses
        /// only while no pop is open.
        /// </summary>
        List<MenuEntry> menuEntries;
        MenuEntry CloseMenuEntry = null;
        #endregion

        #region pop
        /// <summary>
        /// While isPop is true, slide scrolling, slide pressing and main-button presses are all
        /// disabled. isPop_Loading selects the spinner, and isPop_Loading_Delay is the number of
        /// milliseconds left before Draw closes the loading pop.
        /// </summary>
        public bool isPop = false;
        public bool isPop_Loading = false;
        public int isPop_Loading_Delay = 0;
        /// <summary>
        /// Buttons belonging to the pop. IntialPop empties this list, so pop buttons must be added
        /// after the pop is opened.
        /// </summary>
        List<MenuEntry> menuEntries_Pop;
        public Texture2D bg_pop_loading;
        /// <summary>
        /// Frame index, from 0 to 7, into the eight-frame spinner strip, plus the milliseconds
        /// accumulated toward the next frame.
        /// </summary>
        int isPop_Loading_loading_index = 0;
        int isPop_Loading_loading_delay = 0;
        #endregion

        #region User Information
        /// <summary>
        /// This class only reads the value, handing it to the PrivateGiftListScreen that is opened
        /// on selection.
        /// </summary>
        public long AEUserID = 0;
        #endregion

        #region PrivateGifts_List

        /// <summary>
        /// While true, Update calls PrivateGifts_List_Refresh each frame. The flag is cleared only
        /// once the client is logged in, so the load waits for login.
        /// </summary>
        public bool PrivateGifts_List_IsRefresh;

        /// <summary>
        /// Holds one Slide per entry of GameClient.PrivateGifts_List, in the same order, so
        /// Slide.Index also indexes that list.
        /// </summary>
        public List<Slide> PrivateGifts_Slide_List;

        /// <summary>
        /// Top-left of the first slide and the size of every slide. LoadContent sets the first
        /// slide to (46, 213) and the size to 116 by 148.
        /// </summary>
        public Vector2 PrivateGifts_Slide_List_IntialPosition;
        public int PrivateGifts_Slide_List_IntialWidth;
        public int PrivateGifts_Slide_List_IntialHeight;

        /// <summary>
        /// Enable is recomputed from the finger's Y on each touch event and each Update. It is true
        /// only when no pop is open and the finger is in the list band from 188 to 712. Shift is
        /// how far the grid is scrolled up, and Shift_Max is the furthest it may rest.
        /// </summary>
        public bool PrivateGifts_Slide_List_Position_Y_Shift_Enable = false;
        public float PrivateGifts_Slide_List_Position_Y_Shift;
        public float PrivateGifts_Slide_List_Position_Y_Shift_Max;

        //Animation members ( 動畫專用 )
        public bool IsPressed_PrivateGifts = false;
        public bool IsMoved_PrivateGifts = false;                                          //是否已經開始移動
        /// <summary>
        /// The flag turns true once the accumulated drag passes 20 units. At that point the pressed
        /// slide is dropped, so the release does not count as a tap.
        /// </summary>
        public bool IsMoved_Flag_PrivateGifts = false;
        public float IsMoved_Flag_Shift_PrivateGifts;
        /// <summary>
        /// Scroll velocity in units per second. It is kept between -1600 and 1600 while dragging
        /// and carries on, decaying, after release.
        /// </summary>
        public float IsMoved_Speed_PrivateGifts = 0.0f;
        /// <summary>
        /// Set on any touch release and cleared by a move. While it is true, Update runs inertia
        /// instead of following the finger.
        /// </summary>
        public bool IsReleased_PrivateGifts = false;

        //Input members ( 用戶輸入專用 )
        public Vector2 PreLocationPosition;
        /// <summary>
        /// LocationPosition is the latest finger position in design space. PreLocationPosition is
        /// copied from it at the end of every Update, so the Y difference between the two is one
        /// frame's drag.
        /// </summary>
        public Vector2 LocationPosition;

        /// <summary>
        /// The slide under the finger at press time. It is null when no slide was hit, after a drag
        /// of more than 20 units, and after release.
        /// </summary>
        public Slide PrivateGifts_Slide_Pressed;
        #endregion

        /// <summary>
        /// Fixes the screen's name and locks it to portrait orientation.
        /// </summary>
        public PrivateGiftsScreen()
        {
            this.Name = "PrivateGiftsScreen";
            this.Orientation = Microsoft.Xna.Framework.DisplayOrientation.Portrait;
        }

        /// <summary>
        /// Loads fonts and textures, builds the close button and an empty pop, and publishes this
        /// screen in GameClient. It then resets all list, scroll and animation state and sets the
        /// refresh flag, so the first Update starts loading the gift list.
        /// </summary>
        protected override void LoadContent()
        {
            Config.isSociaScreen = true;
            base.LoadContent();
            base.AccelerometerEnabled = false;

            #region Load fonts
            MSSansSerif_16_Font = LoadSync<SpriteFont>("MSSansSerif_16_Font", @"Fonts\Social\MSSansSerif_16");
            MSSansSerif_20_Font = LoadSync<SpriteFont>("MSSansSerif_20_Font", @"Fonts\Social\MSSansSerif_20");
            MSSansSerif_28_Font = LoadSync<SpriteFont>("MSSansSerif_28_Font", @"Fonts\Social\MSSansSerif_28");
            #endregion

            #region Load textures
            Blank = LoadSync<Texture2D>("blank", @"Textures\Social\Common\blank");
            bg = LoadSync<Texture2D>("bg", @"Textures\Social\Gifts\bg");
            btn_off = LoadSync<Texture2D>("btn_off", @"Textures\Social\Gifts\btn_off");
            btn_off_on = LoadSync<Texture2D>("btn_off_on", @"Textures\Social\Gifts\btn_off_on");
            btn_alcohol = LoadSync<Texture2D>("btn_alcohol", @"Textures\Social\Gifts\btn_alcohol");
            #endregion

            #region 按鈕定義
            // menuEntries must exist before AddMenuEntry is called. Because Origin_Position is
            // half the texture size, Position (449, 143) is the button's centre.
            menuEntries = new List<MenuEntry>();

            CloseMenuEntry = new MenuEntry(btn_off);
            CloseMenuEntry.Name = "CloseMenuEntry";
            CloseMenuEntry.Texture_Item = btn_off;
            CloseMenuEntry.Texture_AlternateItem = btn_off_on;
            CloseMenuEntry.AlternateTime = 60;
            CloseMenuEntry.Position = new Vector2(449, 143);
            CloseMenuEntry.Origin_Position = new Vector2(btn_off.Width, btn_off.Height) / 2;
            // Selecting this button closes the screen through CloseMenuEntry_Selected.
            CloseMenuEntry.Selected += CloseMenuEntry_Selected;
            AddMenuEntry(CloseMenuEntry);
            #endregion

            #region load pop imsge
            bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", @"Textures\Social\Common\loading");

            // The pop list must be created before IntialPop, which clears it.
            menuEntries_Pop = new List<MenuEntry>();
            IntialPop();
            #endregion

            // The back key is routed to OnCancel.
            base.BackKeyPressed += new EventHandler<CancelEventArgs>(OnCancel);

            #region Reference
            // Publishes this instance in GameClient.privateGiftsScreen while the screen is loaded;
            // UnloadContent sets it back to null.
            GameClient.privateGiftsScreen = this;
            #endregion

            // This makes the first Update start the list load.
            PrivateGifts_List_IsRefresh = true;

            #region Slide
            #region Items
            PrivateGifts_Slide_List = new List<Slide>();

            // Grid origin and cell size. With a 20-unit column gap and a 156-unit row step, the
            // cells in the first row start at X 46, 182 and 318.
            PrivateGifts_Slide_List_IntialPosition = new Vector2(46, 213.0f);
            PrivateGifts_Slide_List_IntialWidth = 116;
            PrivateGifts_Slide_List_IntialHeight = 148;
            #endregion

            #region Shift
            // Scrolling starts at the top, with no range until slides are built.
            PrivateGifts_Slide_List_Position_Y_Shift_Enable = false;
            PrivateGifts_Slide_List_Position_Y_Shift = 0.0f;
            PrivateGifts_Slide_List_Position_Y_Shift_Max = 0.0f;
            #endregion

            #region Animation members ( 動畫專用 )
            IsPressed_PrivateGifts = false;
            IsMoved_PrivateGifts = false;                                          //是否已開始移動
            IsMoved_Flag_PrivateGifts = false;
            IsMoved_Flag_Shift_PrivateGifts = 0.0f;
            IsMoved_Speed_PrivateGifts = 0.0f;
            IsReleased_PrivateGifts = false;
            #endregion

            #region Input members ( 用戶輸入專用 )
            // Both positions start equal, so the first Update computes no drag.
            PreLocationPosition = new Vector2(0.0f, 0.0f);
            LocationPosition = new Vector2(0.0f, 0.0f);
            #endregion
            #endregion

            Config.isSociaScreen = true;
            // HandleInput maps touches back through the inverse of this matrix, so it must match
            // what the list is drawn with.
            base.TransformMatrix = Config.MatrixDisplay;
        }

        /// <summary>
        /// Clears the GameClient reference before the base unload, then calls SetAd on the host
        /// context with Config.referenceAdPositionName.
        /// </summary>
        public override void UnloadContent()
        {
            #region Reference
            GameClient.privateGiftsScreen = null;
            #endregion

            base.UnloadContent();

            (this.Context as MelralixSlotsOnline).SetAd(Config.referenceAdPositionName);
        }

        /// <summary>
        /// Click sound played by HandleInput whenever any button, main or pop, is pressed.
        /// </summary>
        public void MenuEntry_Sound()
        {
            AudioManager.Current.PlaySoundEffect("button_click");
        }

        #region MenuEntar
        /// <summary>
        /// An entry that is already present is ignored, so adding it twice does not double its
        /// update, draw or hit test.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }
        /// <summary>
        /// Resets the entry's state through IntialMenuEntry before removing it. An entry that is
        /// not present is ignored.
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
        /// Marks the entry selected. HandleInput calls this on release over an entry that was
        /// pressed and not yet selected; entryIndex must be a valid index.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = true;
        }
        protected virtual void OnReleaseEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = false;
        }
        #endregion

        #region MenuEntar_Pop
        /// <summary>
        /// Pop counterpart of AddMenuEntry, with the same duplicate rule.
        /// </summary>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            if (!menuEntries_Pop.Contains(item))
            {
                menuEntries_Pop.Add(item);
            }
        }
        /// <summary>
        /// Pop counterpart of RemoveMenuEntry.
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
        /// Pop counterpart of OnSelectEntry, called by HandleInput on release over a pressed pop
        /// button.
        /// </summary>
        protected virtual void OnSelectEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = true;
        }
        protected virtual void OnReleaseEntry_Pop(int entryIndex)
        {
            menuEntries_Pop[entryIndex].isSelected = false;
        }
        #endregion

        #region pop
        /// <summary>
        /// Closes any pop by clearing its flags and countdown and emptying the pop button list. It
        /// does not call IntialMenuEntry on the removed buttons.
        /// </summary>
        public void IntialPop()
        {
            isPop = false;
            isPop_Loading = false;
            isPop_Loading_Delay = 0;
            menuEntries_Pop.Clear();
        }
        #endregion

        /// <summary>
        /// Leaves the refresh flag set when it returns early, so Update retries on the next frame.
        /// Once the client is logged in, it clears the flag first so the body runs only once, then
        /// opens the loading pop. If no list is cached yet it only sends the request; the pop then
        /// closes when OnPrivateGifts_List_Refresh runs or when Draw's 6-second countdown runs out.
        /// </summary>
        public void PrivateGifts_List_Refresh()
        {
            if (!PrivateGifts_List_IsRefresh)
            {
                return;
            }
            if (!GameClient.IsConnectedLogined)
            {
                return;
            }

            PrivateGifts_List_IsRefresh = false;

            #region 顯示loading
            LoadingPop();
            #endregion

            // A null or empty cached list is requested from the server. A non-empty one is laid
            // out at once, which also closes the loading pop.
            if (GameClient.PrivateGifts_List == null || GameClient.PrivateGifts_List.Count <= 0)
            {
                Config.gameClient.PrivateGift_List();
            }
            else
            {
                OnPrivateGifts_List_Refresh();
            }
        }
        /// <summary>
        /// Completion step for a list load: it closes the pop and rebuilds the slides from
        /// GameClient.PrivateGifts_List. Because it is public, a caller other than
        /// PrivateGifts_List_Refresh can also run it.
        /// </summary>
        public void OnPrivateGifts_List_Refresh()
        {
            #region pop
            IntialPop();
            #endregion

            #region PrivateGifts_Slide_List
            PrivateGifts_Slide_List_Intial();
            #endregion
        }

        #region PrivateGifts_Slide_List
        /// <summary>
        /// Rebuilds the slide grid from GameClient.PrivateGifts_List. A null list keeps the old
        /// slides. An empty list clears them, which leaves Shift_Max at 0. Each slide gets its
        /// index, the common size, a grid position, and a 104 by 104 online texture for the gift
        /// picture. The scroll limit is then recomputed.
        /// </summary>
        public void PrivateGifts_Slide_List_Intial()
        {
            if (GameClient.PrivateGifts_List == null)
            {
                return;
            }

            PrivateGifts_Slide_List.Clear();

            #region 建立
            if (GameClient.PrivateGifts_List.Count > 0)
            {
                for (int i = 0; i < GameClient.PrivateGifts_List.Count; i++)
                {
                    Gifts items = GameClient.PrivateGifts_List[i];

                    Slide item = new Slide();
                    #region members
                    item.Index = i;
                    item.SlideWidth = PrivateGifts_Slide_List_IntialWidth;
                    item.SlideHeight = PrivateGifts_Slide_List_IntialHeight;

                    #region IntialPosition
                    // Positions follow row-major order with three per row. Index 1 is at
                    // (46+116+20, 213) = (182, 213), index 2 is at (318, 213), and index 3 wraps
                    // to (46, 213+148+8) = (46, 369). The row step uses the literal 148, not
                    // SlideHeight.
                    if (i == 0)
                    {
                        #region 第0個
                        item.IntialPosition = PrivateGifts_Slide_List_IntialPosition;
                        #endregion
                    }
                    else if (i % 3 == 0)
                    {
                        #region 換行
                        item.IntialPosition = new Vector2(PrivateGifts_Slide_List_IntialPosition.X, PrivateGifts_Slide_List[i - 1].IntialPosition.Y + 148 + 8);
                        #endregion
                    }
                    else
                    {
                        #region 繼續
                        item.IntialPosition = new Vector2(PrivateGifts_Slide_List[i - 1].IntialPosition.X + PrivateGifts_Slide_List[i - 1].SlideWidth + 20.0f, PrivateGifts_Slide_List[i - 1].IntialPosition.Y);
                        #endregion
                    }
                    #endregion

                    #region Pic
                    // If reading Gifts_Pic throws, Pic_Url keeps whatever value the new Slide gave
                    // it.
                    try
                    {
                        item.Pic_Url = items.Gifts_Pic;
                    }
                    catch (Exception)
                    {

                    }

                    // The texture is keyed by the gift's name, marked online with type "GiftsPic",
                    // and pointed at Pic_Url, then initialised. Draw skips the picture while
                    // Logic_Texture2D is still null.
                    item.WebTexture2D_Pic = new LogicTexture2D(104, 104, null, ((Context as AEGame)));
                    item.WebTexture2D_Pic.ID = items.Gifts_Name;
                    item.WebTexture2D_Pic.IsOnline = true;
                    item.WebTexture2D_Pic.OnlineType = "GiftsPic";
                    item.WebTexture2D_Pic.LogicUrl = item.Pic_Url;
                    item.WebTexture2D_Pic.Width = 104;
                    item.WebTexture2D_Pic.Height = 104;
                    item.WebTexture2D_Pic.LogicTexture2D_Intial();
                    #endregion
                    #endregion

                    PrivateGifts_Slide_List.Add(item);
                }
            }
            #endregion

            #region 設定
            // Recomputes the same grid positions and, through them, the scroll limit.
            PrivateGifts_Slide_List_IntialPosition_Refresh();
            #endregion
        }
        /// <summary>
        /// Clears the drag flags, accumulated drag and speed. HandleInput calls this on each press
        /// in the list band, so a new touch stops any fling.
        /// </summary>
        public void PrivateGifts_Animation_Imtial()
        {
            IsPressed_PrivateGifts = false;
            IsMoved_PrivateGifts = false;                                          //是否已開始移動
            IsMoved_Flag_PrivateGifts = false;
            IsMoved_Flag_Shift_PrivateGifts = 0.0f;
            IsMoved_Speed_PrivateGifts = 0.0f;
            IsReleased_PrivateGifts = false;
        }
        /// <summary>
        /// Sets the pressed slide directly; HandleInput assigns it itself on press.
        /// </summary>
        public void PrivateGifts_Slide_List_Pressed(Slide inPrivateGifts_Slide_Pressed)
        {
            PrivateGifts_Slide_Pressed = inPrivateGifts_Slide_Pressed;
        }
        /// <summary>
        /// Drops the pressed slide so the coming release is not taken as a tap; Update calls this
        /// once a drag passes 20 units.
        /// </summary>
        public void PrivateGifts_Slide_List_UnPressed()
        {
            PrivateGifts_Slide_Pressed = null;
        }
        /// <summary>
        /// Opens the pressed gift only after several checks pass: a slide is pressed, its index is
        /// inside the list, the entry is not null, and the client is logged in. The index is then
        /// stored in GameClient.PrivateGifts_List_Select. The screen switch happens only when
        /// GameClient.privateUserGiftsScreen exists; otherwise storing the index is the only
        /// effect.
        /// </summary>
        public void PrivateGifts_Slide_List_Select()
        {
            #region
            if (PrivateGifts_Slide_Pressed == null)
            {
                return;
            }
            // Rejects an index past the end. For example, with Count 5 and Index 5, the test 5 < 6
            // returns.
            if (GameClient.PrivateGifts_List == null || GameClient.PrivateGifts_List.Count <= 0 || GameClient.PrivateGifts_List.Count < (PrivateGifts_Slide_Pressed.Index + 1))
            {
                return;
            }

            #region event_items
            Gifts items = null;
            try
            {
                items = GameClient.PrivateGifts_List[PrivateGifts_Slide_Pressed.Index];
            }
            catch (Exception)
            {
            }
            if (items == null)
            {
                return;
            }
            #endregion
            #endregion

            if (!GameClient.IsConnectedLogined)
            {
                return;
            }

            #region Reference
            GameClient.PrivateGifts_List_Select = PrivateGifts_Slide_Pressed.Index;
            #endregion

            #region PrivateUserGiftsScreen
            if (GameClient.privateUserGiftsScreen != null)
            {
                PrivateGiftListScreen gameScreen = new PrivateGiftListScreen();
                gameScreen.AEUserID = AEUserID;

                #region 轉換 PrivateUserGiftsScreen
                // This screen exits first, and then the new list screen is popped up over the
                // other screen.
                this.ExitScreen();
                GameClient.privateUserGiftsScreen.Popup(gameScreen);
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// Lays out existing slides again in the same three-per-row grid used when building them,
        /// then refreshes Shift_Max. An empty or null list skips layout, and Shift_Max becomes 0.
        /// </summary>
        public void PrivateGifts_Slide_List_IntialPosition_Refresh()
        {
            #region PrivateGifts_Slide_List
            if (PrivateGifts_Slide_List != null && PrivateGifts_Slide_List.Count > 0)
            {
                for (int i = 0; i < PrivateGifts_Slide_List.Count; i++)
                {
                    Slide item = PrivateGifts_Slide_List[i];
                    #region IntialPosition
                    if (i == 0)
                    {
                        #region 第0個
                        item.IntialPosition = PrivateGifts_Slide_List_IntialPosition;
                        #endregion
                    }
                    else if (i % 3 == 0)
                    {
                        #region 換行
                        item.IntialPosition = new Vector2(PrivateGifts_Slide_List_IntialPosition.X, PrivateGifts_Slide_List[i - 1].IntialPosition.Y + 148 + 8);
                        #endregion
                    }
                    else
                    {
                        #region 繼續
                        item.IntialPosition = new Vector2(PrivateGifts_Slide_List[i - 1].IntialPosition.X + PrivateGifts_Slide_List[i - 1].SlideWidth + 20.0f, PrivateGifts_Slide_List[i - 1].IntialPosition.Y);
                        #endregion
                    }
                    #endregion
                }
            }
            #endregion

            #region PrivateGifts_Slide_List_Position_Y_Shift_Max_Refresh
            PrivateGifts_Slide_List_Position_Y_Shift_Max_Refresh();
            #endregion
        }

        #region shift
        /// <summary>
        /// Shift_Max is the content height minus the 520-unit visible height, floored at 0. With 10
        /// slides the last one is in row 3 at Y 681, so 681 - 213 + 148 = 616, and 616 - 520 gives
        /// 96 units of scroll. Nine slides give 460 - 520, which is negative, so the grid cannot
        /// scroll.
        /// </summary>
        public void PrivateGifts_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            PrivateGifts_Slide_List_Position_Y_Shift_Max = 0.0f;

            if (PrivateGifts_Slide_List != null && PrivateGifts_Slide_List.Count > 0)
            {
                PrivateGifts_Slide_List_Position_Y_Shift_Max = PrivateGifts_Slide_List[PrivateGifts_Slide_List.Count - 1].IntialPosition.Y - PrivateGifts_Slide_List[0].IntialPosition.Y + PrivateGifts_Slide_List[PrivateGifts_Slide_List.Count - 1].SlideHeight;
            }

            // 520 is the height of the scissor viewport that Draw clips the list to.
            PrivateGifts_Slide_List_Position_Y_Shift_Max -= 520;
            if (PrivateGifts_Slide_List_Position_Y_Shift_Max <= 0.0f)
            {
                PrivateGifts_Slide_List_Position_Y_Shift_Max = 0.0f;
            }
        }
        #endregion
        #endregion

        #region HandleInput
        /// <summary>
        /// Runs the base input handling first and always returns its result, whatever this screen
        /// does with the touches. Every touch is handled as a press, move or release in design
        /// coordinates.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool IsCovered_GameMenuScreenButton = false;
            bool IsCovered_MenuScreenButton_Gift = false;
            IsCovered_GameMenuScreenButton = base.HandleInput(input);

            #region 輸入判斷

            Vector2 v;
            Vector2 PosFinger;
            Point p;

            TouchCollection touches = input.TouchState;
            foreach (var touch in touches)
            {
                #region 轉換_位置
                // Inverting TransformMatrix turns screen pixels into the design coordinates used
                // by the layout and the hit bounds.
                v = Vector2.Transform(touch.Position, Matrix.Invert(TransformMatrix));
                PosFinger = Vector2.Transform(touch.Position, Matrix.Invert(TransformMatrix));
                p = new Point((int)PosFinger.X, (int)PosFinger.Y);
                #endregion

                MenuEntry menuEntry;
                Rectangle menuEntryHitBounds;

                switch (touch.State)
                {
                    case TouchLocationState.Pressed:
                        #region 清除原有動畫設定
                        // The list band runs from 188 to 188 + 520 + 4 = 712. Presses outside it,
                        // or while a pop is open, do not scroll.
                        if (!isPop && PosFinger.Y > 188.0f && PosFinger.Y < (188.0f + 520.0f + 4.0f))
                        {
                            PrivateGifts_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            PrivateGifts_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (PrivateGifts_Slide_List_Position_Y_Shift_Enable)
                        {
                            #region 禁用 Gifts 動畫 Intial
                            // A new press stops any fling already in progress.
                            PrivateGifts_Animation_Imtial();
                            #endregion

                            IsPressed_PrivateGifts = true;
                        }

                        if (!isPop && (v.Y >= 188.0f && v.Y <= (188.0f + 520.0f + 4.0f)))
                        {
                            #region PrivateGifts_Slide_List
                            if (PrivateGifts_Slide_List != null && PrivateGifts_Slide_List.Count > 0)
                            {
                                for (int i = 0; i < PrivateGifts_Slide_List.Count; i++)
                                {
                                    Slide item = PrivateGifts_Slide_List[i];
                                    // Only slides whose scrolled top lies between 65 (213 - 148)
                                    // and 712 are tested. isPointInRectangle receives the slide's
                                    // centre, which is its top-left minus the shift plus half its
                                    // size, along with its width and height. The first slide hit
                                    // wins.
                                    if ((item.IntialPosition.Y - PrivateGifts_Slide_List_Position_Y_Shift) >= (PrivateGifts_Slide_List_IntialPosition.Y - PrivateGifts_Slide_List_IntialHeight) && (item.IntialPosition.Y - PrivateGifts_Slide_List_Position_Y_Shift <= (188.0f + 520.0f + 4.0f)) &&
                                        Config.isPointInRectangle(item.IntialPosition - new Vector2(0, PrivateGifts_Slide_List_Position_Y_Shift) + new Vector2(item.SlideWidth, item.SlideHeight) / 2, 0, item.SlideWidth, item.SlideHeight, v))
                                    {
                                        PrivateGifts_Slide_Pressed = item;
                                        break;
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion

                        #region menuEntries
                        if (!isPop)
                        {
                            #region 被 Gifts 遮蔽 主選單
                            // The local flag turns true once a touch in this call hits a button,
                            // so later touches in the same call skip button tests.
                            if (!IsCovered_MenuScreenButton_Gift)
                            {
                                for (int i = 0; i < menuEntries.Count; i++)
                                {
                                    menuEntry = menuEntries[i];
                                    if (menuEntry.IsVisible && menuEntry.Type != "Disable")
                                    {
                                        menuEntryHitBounds = menuEntry.HitBounds;

                                        if (menuEntryHitBounds.Contains(p))
                                        {
                                            input.Clear();
                                            IsCovered_MenuScreenButton_Gift = true;
                                            // A press only marks the button. Selection waits for a
                                            // release over the same button.
                                            menuEntry.isPressed = true;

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
                            #region 被 pop 遮蔽
                            // While a pop is open, only the pop's buttons can be pressed.
                            if (!IsCovered_MenuScreenButton_Gift)
                            {
                                for (int i = 0; i < menuEntries_Pop.Count; i++)
                                {
                                    menuEntry = menuEntries_Pop[i];
                                    if (menuEntry.IsVisible && menuEntry.Type != "Disable")
                                    {
                                        menuEntryHitBounds = menuEntry.HitBounds;

                                        if (menuEntryHitBounds.Contains(p))
                                        {
                                            input.Clear();
                                            IsCovered_MenuScreenButton_Gift = true;
                                            menuEntry.isPressed = true;

                                            MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion

                        #region 位置
                        // Both positions are set to the finger, so Update sees no drag on the
                        // press frame.
                        LocationPosition = PosFinger;
                        PreLocationPosition = LocationPosition;
                        #endregion
                        break;
                    case TouchLocationState.Moved:
                        #region 清除原有動畫設定
                        // A move inside the band marks the list as dragging and cancels the
                        // release state, so Update follows the finger instead of running inertia.
                        if (!isPop && v.Y >= 188.0f && v.Y <= (188.0f + 520.0f + 4.0f))
                        {
                            PrivateGifts_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            PrivateGifts_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (PrivateGifts_Slide_List_Position_Y_Shift_Enable)
                        {
                            IsMoved_PrivateGifts = true;
                            IsReleased_PrivateGifts = false;
                        }
                        #endregion

                        #region 位置
                        // Update reads this against PreLocationPosition to get the frame's drag.
                        LocationPosition = PosFinger;
                        #endregion
                        break;
                    case TouchLocationState.Released:
                        #region released
                        // Set on every release, even one outside the list, so Update starts
                        // inertia.
                        IsReleased_PrivateGifts = true;
                        #endregion

                        #region PrivateGifts_Slide_List
                        // A tap selects only when no button was hit in this call, no pop is open,
                        // and the finger is still inside the pressed slide's scrolled rectangle. A
                        // drag of more than 20 units has already cleared the pressed slide.
                        if (!IsCovered_MenuScreenButton_Gift && !isPop)
                        {
                            #region user Gifts Slide and Menu
                            //手機使用者動作選擇 ( 按下螢幕 -> 放掉螢幕 )

                            if (PrivateGifts_Slide_Pressed != null && Config.isPointInRectangle(PrivateGifts_Slide_Pressed.IntialPosition - new Vector2(0.0f, PrivateGifts_Slide_List_Position_Y_Shift) + new Vector2(PrivateGifts_Slide_Pressed.SlideWidth, PrivateGifts_Slide_Pressed.SlideHeight) / 2, 0, PrivateGifts_Slide_Pressed.SlideWidth, PrivateGifts_Slide_Pressed.SlideHeight, v))
                            {
                                #region 使用者Gifts Slide 操作
                                PrivateGifts_Slide_List_Select();
                                IsCovered_MenuScreenButton_Gift = true;
                                #endregion
                            }
                            // Cleared either way, so a later release cannot select the same slide.
                            PrivateGifts_Slide_Pressed = null;
                            #endregion
                        }
                        #endregion

                        #region menuEntries
                        // A release over an entry that was pressed and not yet selected marks it
                        // selected and ends the loop. Every other entry is reset, so sliding off a
                        // button before release cancels it.
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            menuEntry = menuEntries[i];
                            menuEntryHitBounds = menuEntry.HitBounds;

                            if (menuEntryHitBounds.Contains(p))
                            {
                                #region User 取消異動, 但手指是按在 Menu 上頭
                                if (!menuEntry.isSelected && menuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry(i);
                                    break;
                                }
                                #endregion

                                menuEntry.IntialMenuEntry();
                            }
                            else
                            {
                                #region 選項已清除
                                menuEntry.IntialMenuEntry();
                                #endregion
                            }
                        }
                        #endregion

                        #region menuEntries_Pop
                        // The same release rule applies to pop buttons.
                        for (int i = 0; i < menuEntries_Pop.Count; i++)
                        {
                            menuEntry = menuEntries_Pop[i];
                            menuEntryHitBounds = menuEntry.HitBounds;
                            if (menuEntryHitBounds.Contains(p))
                            {
                                #region User 取消異動, 但手指是按在 Menu 上頭
                                if (!menuEntry.isSelected && menuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry_Pop(i);
                                    break;
                                }
                                #endregion

                                menuEntry.IntialMenuEntry();
                            }
                            else
                            {
                                #region 選項已清除
                                menuEntry.IntialMenuEntry();
                                #endregion
                            }
                        }
                        #endregion

                        #region 位置
                        // The release position stays in LocationPosition and keeps deciding Enable
                        // in Update until the next touch.
                        LocationPosition = PosFinger;
                        #endregion
                        break;
                }
            }

            #endregion

            return IsCovered_GameMenuScreenButton;
        }
        
        /// <summary>
        /// The back key exits the screen whether or not a pop is open.
        /// </summary>
        protected void OnCancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!isPop)
            {
                ExitScreen();
            }
            else
            {
                ExitScreen();
            }
        }
        #endregion

        /// <summary>
        /// The close button exits the screen.
        /// </summary>
        private void CloseMenuEntry_Selected(object sender, EventArgs e)
        {
            ExitScreen();
        }

        #region pop
        /// <summary>
        /// Clears any previous pop, then shows the spinner with a 6000 ms countdown. Draw closes
        /// the pop when the countdown reaches zero, unless something closes it earlier.
        /// </summary>
        public void LoadingPop()
        {
            IntialPop();

            isPop = true;
            isPop_Loading = true;
            #region 6秒後會自動消失
            isPop_Loading_Delay = (1000 * 6);
            #endregion
        }
        #endregion

        /// <summary>
        /// Each frame this starts or retries the list load, scrolls the grid by finger drag or by
        /// inertia, updates both button lists, and then saves the finger position for the next
        /// frame's delta.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            #region "List"刷新
            // Keeps retrying until the client is logged in.
            if (PrivateGifts_List_IsRefresh)
            {
                PrivateGifts_List_Refresh();
            }
            #endregion

            #region PrivateGifts_Slide_List
            // Enable is tested against the last touch position, which persists after release. A
            // release inside the band therefore keeps Enable true and lets inertia run through
            // IsReleased.
            if (!isPop && LocationPosition.Y > 188.0f && LocationPosition.Y < (188.0f + 520.0f + 4.0f))
            {
                PrivateGifts_Slide_List_Position_Y_Shift_Enable = true;
            }
            else
            {
                PrivateGifts_Slide_List_Position_Y_Shift_Enable = false;
            }
            if (PrivateGifts_Slide_List_Position_Y_Shift_Enable && IsMoved_PrivateGifts)
            {
                #region PrivateGifts_Slide_List
                // Moving the finger up by 10 units (a Y delta of -10) adds 10 to both the
                // accumulated drag and the shift, scrolling the grid up.
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    IsMoved_Flag_Shift_PrivateGifts += -(LocationPosition.Y - PreLocationPosition.Y);
                    // Once the accumulated drag passes 20 units, the gesture counts as a drag, and
                    // its release will not select a slide.
                    if (Math.Abs(IsMoved_Flag_Shift_PrivateGifts) > 20 && !IsMoved_Flag_PrivateGifts)
                    {
                        IsMoved_Flag_PrivateGifts = true;
                        PrivateGifts_Slide_List_UnPressed();
                    }

                    PrivateGifts_Slide_List_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);
                    // elapsedTime.Milliseconds is the millisecond component of the TimeSpan, which
                    // equals the frame time for frames under a second. For a 10-unit move in 16
                    // ms, the speed is 10 / (0.016 × 1.2) ≈ 520.8. A 0 ms frame gives an infinite
                    // value, which is then limited to ±1600. Speeds below 200 in magnitude become
                    // 0, so slow drags do not fling.
                    IsMoved_Speed_PrivateGifts = Convert.ToSingle(-(LocationPosition.Y - PreLocationPosition.Y) / (elapsedTime.Milliseconds * 0.001 * 1.2));
                    if (IsMoved_Speed_PrivateGifts > 1600.0f)
                    {
                        IsMoved_Speed_PrivateGifts = 1600.0f;
                    }
                    if (IsMoved_Speed_PrivateGifts < -1600.0f)
                    {
                        IsMoved_Speed_PrivateGifts = -1600.0f;
                    }
                    if (Math.Abs(IsMoved_Speed_PrivateGifts) < 200.0f)
                    {
                        IsMoved_Speed_PrivateGifts = 0.0f;
                    }
                }

                // While dragging, the shift may overshoot by up to 100 units past either end. It
                // is sprung back once the gesture is released.
                if (PrivateGifts_Slide_List_Position_Y_Shift < (0 - 100))
                {
                    PrivateGifts_Slide_List_Position_Y_Shift = -100;
                }
                if (PrivateGifts_Slide_List_Position_Y_Shift > (PrivateGifts_Slide_List_Position_Y_Shift_Max + 100.0f))
                {
                    PrivateGifts_Slide_List_Position_Y_Shift = (PrivateGifts_Slide_List_Position_Y_Shift_Max + 100.0f);
                }
                #endregion
            }
            #region 動畫移動
            // After release, or while the finger is outside the band, the speed moves toward 0 by
            // 200 units per second each second. A speed of 520.8 loses 3.2 in a 16 ms frame, and
            // it never crosses zero.
            if (IsReleased_PrivateGifts || !PrivateGifts_Slide_List_Position_Y_Shift_Enable)
            {
                #region PrivateGifts_Slide_List
                if (IsMoved_Speed_PrivateGifts > 0.0f)
                {
                    IsMoved_Speed_PrivateGifts -= (elapsedTime.Milliseconds * 0.001f) * 200.0f;
                    if (IsMoved_Speed_PrivateGifts < 0.0f)
                    {
                        IsMoved_Speed_PrivateGifts = 0.0f;
                    }
                }
                if (IsMoved_Speed_PrivateGifts < 0.0f)
                {
                    IsMoved_Speed_PrivateGifts += (elapsedTime.Milliseconds * 0.001f) * 200.0f;
                    if (IsMoved_Speed_PrivateGifts > 0.0f)
                    {
                        IsMoved_Speed_PrivateGifts = 0.0f;
                    }
                }
                #endregion

                #region PrivateGifts_Slide_List
                // Shift advances by speed times frame time, about 8.3 units in a 16 ms frame at
                // 520.8.
                PrivateGifts_Slide_List_Position_Y_Shift += IsMoved_Speed_PrivateGifts * elapsedTime.Milliseconds * 0.001f;
                // Past the top, the speed toward the top is dropped and the shift returns at 200
                // units per second, stopping exactly at 0.
                if (PrivateGifts_Slide_List_Position_Y_Shift < 0.0f)
                {
                    #region 發生超過最上方
                    if (IsMoved_Speed_PrivateGifts < 0.0f)
                    {
                        IsMoved_Speed_PrivateGifts = 0.0f;
                    }

                    PrivateGifts_Slide_List_Position_Y_Shift += (elapsedTime.Milliseconds * 0.001f) * 200.0f;
                    if (PrivateGifts_Slide_List_Position_Y_Shift > 0.0f)
                    {
                        PrivateGifts_Slide_List_Position_Y_Shift = 0.0f;
                    }
                    #endregion
                }
                // Past the bottom, the same spring runs toward Shift_Max.
                if (PrivateGifts_Slide_List_Position_Y_Shift > PrivateGifts_Slide_List_Position_Y_Shift_Max)
                {
                    #region 發生超過最下方
                    if (IsMoved_Speed_PrivateGifts > 0.0f)
                    {
                        IsMoved_Speed_PrivateGifts = 0.0f;
                    }

                    PrivateGifts_Slide_List_Position_Y_Shift -= (elapsedTime.Milliseconds * 0.001f) * 200.0f;
                    if (PrivateGifts_Slide_List_Position_Y_Shift < PrivateGifts_Slide_List_Position_Y_Shift_Max)
                    {
                        PrivateGifts_Slide_List_Position_Y_Shift = PrivateGifts_Slide_List_Position_Y_Shift_Max;
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
            #endregion

            #region Button
            #region menuEntries
            // Buttons are updated every frame, whether or not a pop is open.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Update(elapsedTime, totalTime);
            }
            #endregion

            #region menuEntries_Pop
            for (int i = 0; i < menuEntries_Pop.Count; i++)
            {
                menuEntries_Pop[i].Update(elapsedTime, totalTime);
            }
            #endregion
            #endregion

            #region 位置
            // Copying the position here means the next frame's delta counts only new finger
            // motion.
            PreLocationPosition = LocationPosition;
            #endregion
        }

        /// <summary>
        /// Runs the loading-pop countdown here, so the timeout only advances while the screen is
        /// drawn. Layers are drawn in order: backdrop and panel, the clipped slide list, the
        /// buttons, the pop, then the base draw.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            #region Delay
            if (isPop_Loading_Delay > 0)
            {
                isPop_Loading_Delay -= elapsedTime.Milliseconds;
            }
            // When the countdown is spent, only a loading pop is closed; other pops are left open.
            if (isPop_Loading_Delay <= 0)
            {
                if (isPop && isPop_Loading)
                {
                    IntialPop();
                }
            }
            #endregion

            #region 蓋掉上一個畫面
            // A tinted fill at alpha 200 covers all 480 by 800 units over the previous screen.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            spriteBatch.Draw(
                Blank,
                new Vector2(0, 0) + new Vector2(480, 800) / 2,
                new Rectangle(0, 0, 480, 800),
                Color.FromNonPremultiplied(40, 57, 70, 200),
                0f,
                new Vector2(480, 800) / 2,
                Config.Scale,
                SpriteEffects.None,
                0f);
            #endregion

            #region 畫面主要底圖
            // The panel's top-left is at (18, 136), and the title is centred at (228, 176) by
            // using half its measured size as the origin.
            spriteBatch.Draw(
                bg,
                new Vector2(18, 136 + 0),
                new Rectangle(0, 0, bg.Width, bg.Height),
                Color.White,
                0f,
                new Vector2(0f, 0f),
                Config.Scale,
                SpriteEffects.None,
                0.0f);

            spriteBatch.DrawString(
                        MSSansSerif_28_Font,
                        "Gifts",
                        new Vector2(228, 176),
                        Color.FromNonPremultiplied(255, 255, 255, 255),
                        0,
                        MSSansSerif_28_Font.MeasureString("Gifts") / 2,
                        1.0f,
                        SpriteEffects.None,
                        1);
            spriteBatch.End();
            #endregion

            #region Gifts
            #region Gifts Slide True
            #region ScissorTestEnable
            // The scissor rectangle is in device pixels. The design area at x 29, y 199, 421 wide
            // and 520 tall is scaled by Config.widthMin horizontally and AEGame.min vertically,
            // and anything outside it is clipped.
            spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle((int)(29 * Config.widthMin), (int)(199 * AEGame.min), (int)(421 * Config.widthMin), (int)(520 * AEGame.min));
            #endregion
            // Scissor testing needs a rasterizer state with ScissorTestEnable set; one is created
            // here on every frame.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, base.TransformMatrix);
            #region PrivateGifts_Slide_List
            if (PrivateGifts_Slide_List != null && PrivateGifts_Slide_List.Count > 0)
            {
                for (int i = 0; i < PrivateGifts_Slide_List.Count; i++)
                {
                    #region event - items
                    // This relies on GameClient.PrivateGifts_List having at least as many entries
                    // as the slide list.
                    Gifts items = GameClient.PrivateGifts_List[i];
                    #endregion

                    Slide item = PrivateGifts_Slide_List[i];
                    #region conditions
                    bool isPressed = false;
                    if (item == PrivateGifts_Slide_Pressed && PrivateGifts_Slide_Pressed != null)
                    {
                        isPressed = true;
                    }
                    // The scrolled position is the grid position moved up by the current shift.
                    Vector2 items_IntialPosition = item.IntialPosition - new Vector2(0.0f, PrivateGifts_Slide_List_Position_Y_Shift);
                    #endregion

                    #region Draw
                    // Slides whose scrolled top is above 40 (188 - 148) or below 712 are skipped;
                    // the scissor trims the partly visible ones.
                    if (items_IntialPosition.Y >= (188 - PrivateGifts_Slide_List_IntialHeight) && items_IntialPosition.Y <= (188.0f + 520.0f + 4.0f))
                    {
                        #region Draw - Slide
                        #region 底色
                        // The highlight fills the slide's 116 by 148 area.
                        if (isPressed)
                        {
                            spriteBatch.Draw(
                                Blank,
                                items_IntialPosition,
                                new Rectangle(0, 0, item.SlideWidth, item.SlideHeight),
                                Color_SlideBgPressed,
                                0f,
                                new Vector2(0f, 0f),
                                Config.Scale,
                                SpriteEffects.None,
                                0f);
                        }
                        #endregion
                        #endregion

                        #region Draw - Gift
                        #region 圖片
                        string Gifts_Pic = "";
                        try
                        {
                            Gifts_Pic = items.Gifts_Pic;
                        }
                        catch (Exception)
                        {

                        }
                        #region if null we using default picture
                        // The picture is drawn only once its texture exists. If the gift's picture
                        // URL has changed since the slide was built, the texture is pointed at the
                        // new URL and initialised again.
                        if (item.WebTexture2D_Pic.Logic_Texture2D != null)
                        {
                            #region using picture from Api
                            if (!string.IsNullOrEmpty(Gifts_Pic))
                            {
                                #region check pic
                                if (item.Pic_Url.Trim() != Gifts_Pic.Trim())
                                {
                                    item.Pic_Url = Gifts_Pic.Trim();
                                    item.WebTexture2D_Pic.LogicUrl = item.Pic_Url;
                                    item.WebTexture2D_Pic.LogicTexture2D_Intial();
                                }
                                #endregion
                            }
                            #endregion

                            // The origin is the texture's centre, so the picture's centre lands at
                            // (x + 58, y + 62), and it is stretched to 104 by 104 whatever the
                            // source size.
                            spriteBatch.Draw(
                                item.WebTexture2D_Pic.Logic_Texture2D,
                                new Rectangle(Convert.ToInt32(items_IntialPosition.X + (item.SlideWidth / 2)), Convert.ToInt32(items_IntialPosition.Y + 62), 104, 104),
                                new Rectangle(0, 0, item.WebTexture2D_Pic.Logic_Texture2D.Width, item.WebTexture2D_Pic.Logic_Texture2D.Height),
                                Color.White,
                                0f,
                                new Vector2(item.WebTexture2D_Pic.Logic_Texture2D.Width, item.WebTexture2D_Pic.Logic_Texture2D.Height) / 2,
                                SpriteEffects.None,
                                0f);
                        }
                        #endregion
                        #endregion

                        #region 名稱
                        // The name stays empty if reading it throws. It is centred 58 units across
                        // and 129 units down the slide.
                        string Gifts_Name = "";
                        try
                        {
                            Gifts_Name = items.Gifts_Name;
                        }
                        catch (Exception)
                        {

                        }

                        if (!isPressed)
                        {
                            spriteBatch.DrawString(
                                MSSansSerif_16_Font,
                                Gifts_Name,
                                items_IntialPosition + new Vector2(PrivateGifts_Slide_List_IntialWidth / 2, 129.0f),
                                Color_SlideNameNormal,
                                0f,
                                MSSansSerif_16_Font.MeasureString(Gifts_Name) / 2,
                                1.0f,
                                SpriteEffects.None,
                                1);
                        }
                        else
                        {
                            spriteBatch.DrawString(
                                MSSansSerif_16_Font,
                                Gifts_Name,
                                items_IntialPosition + new Vector2(PrivateGifts_Slide_List_IntialWidth / 2, 129.0f),
                                Color_SlideNameNormal,
                                0f,
                                MSSansSerif_16_Font.MeasureString(Gifts_Name) / 2,
                                1.0f,
                                SpriteEffects.None,
                                1);
                        }
                        #endregion
                        #endregion
                    }
                    #endregion
                }
            }
            #endregion
            spriteBatch.End();
            #endregion
            #endregion

            #region MenuEntar
            // Buttons are drawn with the display matrix and without the scissor, so they are never
            // clipped.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            #region
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];
                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }
            #endregion

            #region
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];
                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }
            #endregion

            spriteBatch.End();

            #region pop
            // The pop layer is drawn last, above the list and the buttons.
            if (isPop)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
                if (isPop_Loading)
                {
                    // The spinner advances one frame for every more than 100 ms of accumulated
                    // time and wraps after frame 7. Each frame is one eighth of the strip's width,
                    // so frame 3 starts at 3 × Width / 8.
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

                    spriteBatch.Draw(
                    bg_pop_loading,
                    new Vector2(204, 449),
                    new Rectangle(Convert.ToInt32(((bg_pop_loading.Width / 8f) * isPop_Loading_loading_index)), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height),
                    Color.White,
                    0f,
                    new Vector2(0f, 0f),
                    Config.Scale,
                    SpriteEffects.None,
                    0f);
                }

                for (int i = 0; i < menuEntries_Pop.Count; i++)
                {
                    MenuEntry menuEntry = menuEntries_Pop[i];
                    menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
                }
                spriteBatch.End();
            }
            #endregion
            #endregion

            // The base draw runs after all of this screen's layers.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
