/*
 * Shows one category of gifts as a scrollable three-column grid, where the player picks a gift,
 * steps between categories and tries to buy the chosen gift. LoadContent loads assets, builds six
 * buttons and stores this screen in GameClient.giftListScreen, and it sets Gift_List_IsRefresh so
 * that the next Update copies the category at GameClient.Gifts_List_Select into gifts and rebuilds
 * the slides. HandleInput turns touches into press, drag and release state, and Update turns that
 * state into a vertical scroll offset with fling and spring-back. Draw renders the grid shifted by
 * that offset and clipped by a scissor rectangle. Alerts queued in ShowMessage_Title and
 * ShowMessage_Content appear as an Android dialog in the next Update, and a separate pop layer
 * blocks list and button input while isPop is set.
 */
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.Graphics;
using RallaVia;
using RallaVia.GameClients;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework.Input.Touch;

namespace BravaRa
{
    /// <summary>
    /// A portrait GameScreen whose state is mostly public fields. LoadContent publishes the
    /// instance through GameClient.giftListScreen, so those fields can be read or set from outside
    /// between frames.
    /// </summary>
    public class GiftListScreen : GameScreen
    {

        /// <summary>
        /// Three font sizes: the 16 field draws slide names and prices, the 20 field the category
        /// title, and the 28 field the screen heading.
        /// </summary>
        public SpriteFont MSSansSerif_16_Font;
        public SpriteFont MSSansSerif_20_Font;
        public SpriteFont MSSansSerif_28_Font;
        /// <summary>
        /// Blank serves twice: stretched and tinted as the full-screen dim layer, and tinted with
        /// Color_SlideBgPressed as the block behind a pressed slide.
        /// </summary>
        public Texture2D Blank;
        public Texture2D bg;

        /// <summary>
        /// Each button texture has an _on partner, which LoadContent assigns to the entry's
        /// Texture_AlternateItem.
        /// </summary>
        public Texture2D title_bg;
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
        public Texture2D btn_buyformyself;
        public Texture2D btn_buyformyself_on;
        public Texture2D btn_buyforwholetable;
        public Texture2D btn_buyforwholetable_on;
        /// <summary>
        /// Main-screen buttons, hit-tested in list order by HandleInput. The pop buttons in
        /// menuEntries_Pop accept presses only while isPop is true.
        /// </summary>
        List<MenuEntry> menuEntries;
        MenuEntry CloseMenuEntry;
        MenuEntry GiftsClassMenuEntry;
        MenuEntry LeftMenuEntry;
        MenuEntry RightMenuEntry;
        MenuEntry BuyForMySelfMenuEntry;
        MenuEntry BuyForAllMenuEntry;
        /// <summary>
        /// While isPop is set, list scrolling, slide presses and main button presses are all
        /// disabled. isPop_Loading adds the animated loading strip, and isPop_Loading_Delay is a
        /// millisecond countdown; Draw clears the pop when it runs out.
        /// </summary>
        public bool isPop = false;
        public bool isPop_Loading = false;
        public int isPop_Loading_Delay = 0;
        /// <summary>
        /// Frame index (0 to 7) and millisecond accumulator for the eight-frame loading strip that
        /// Draw animates.
        /// </summary>
        int isPop_Loading_loading_index = 0;
        int isPop_Loading_loading_delay = 0;
        public Texture2D bg_pop_loading;
        List<MenuEntry> menuEntries_Pop;
        /// <summary>
        /// Request flag for rebuilding the shown category. Gift_List_Refresh consumes it once, from
        /// Update.
        /// </summary>
        public bool Gift_List_IsRefresh = false;
        /// <summary>
        /// The category currently shown. Its Gift_List feeds Gift_Slide_List and the purchase
        /// checks, matched to slides through Slide.Index.
        /// </summary>
        public Gifts gifts;
        /// <summary>
        /// One Slide per gift, in the same order as gifts.Gift_List. Draw reads gifts.Gift_List[i]
        /// next to Gift_Slide_List[i], so both lists have to keep the same length.
        /// </summary>
        public List<Slide> Gift_Slide_List;
        /// <summary>
        /// Unscrolled top-left of the first slide; the width and height below apply to every slide.
        /// </summary>
        public Vector2 Gift_Slide_List_IntialPosition;
        public int Gift_Slide_List_IntialWidth;
        public int Gift_Slide_List_IntialHeight;
        /// <summary>
        /// Pressed slides draw their name and price in Color_SlidePressed instead of the two normal
        /// colours.
        /// </summary>
        public Color Color_SlideBgPressed = new Color(91, 158, 245);
        public Color Color_SlideNameNormal = new Color(255, 255, 255);
        public Color Color_SlidePriceNormal = new Color(240, 246, 0);
        public Color Color_SlidePressed = new Color(255, 255, 255);
        /// <summary>
        /// Gift_Slide_List_Position_Y_Shift is how far the grid is moved up; positive values reveal
        /// lower rows. The _Max field is the largest resting offset. Enable says whether the
        /// current touch lies in the list band, y 227 to 568.
        /// </summary>
        public bool Gift_Slide_List_Position_Y_Shift_Enable = false;
        public float Gift_Slide_List_Position_Y_Shift = 0f;
        public float Gift_Slide_List_Position_Y_Shift_Max = 0f;
        /// <summary>
        /// Drag state. IsMoved_Flag_Shift_Gift sums the drag distance, and IsMoved_Flag_Gift
        /// becomes true once that sum passes 20, which drops the pressed slide. IsMoved_Speed_Gift
        /// is the fling speed in units per second, and IsReleased_Gift lets Update decay it.
        /// </summary>
        public bool IsPressed_Gift = false;
        public bool IsMoved_Gift = false;
        public bool IsMoved_Flag_Gift = false;
        public float IsMoved_Flag_Shift_Gift = 0f;
        public float IsMoved_Speed_Gift = 0f;
        public bool IsReleased_Gift = false;
        public Vector2 PreLocationPosition;	//滑动界面列、行精灵前一帧位置,用于更新滑动界面列、行精灵位置
        public Vector2 LocationPosition;		//当前“玩家”光标的位置,用于更新滑动界面列、行精灵位置
        /// <summary>
        /// A non-empty title makes the next Update show a dialog and then clear both strings.
        /// </summary>
        public string ShowMessage_Title;
        public string ShowMessage_Content;
        /// <summary>
        /// Gift_Slide_Pressed is the slide under a touch that has not been released or dragged
        /// away. Gift_Slide_Selected is the gift chosen for buying and is drawn with gift_box_on.
        /// </summary>
        public Slide Gift_Slide_Pressed;
        public Slide Gift_Slide_Selected;

        /// <summary>
        /// Only names the screen and fixes portrait orientation; assets and state are created in
        /// LoadContent.
        /// </summary>
        public GiftListScreen()
        {
            this.Name = "GiftListScreen";
            this.Orientation = DisplayOrientation.Portrait;
        }

        /// <summary>
        /// Loads assets synchronously, builds the six main buttons, prepares the empty pop layer,
        /// registers the screen globally and resets all scroll state. The gift data arrive later,
        /// in the first Update, because Gift_List_IsRefresh is set here.
        /// </summary>
        protected override void LoadContent()
        {

            #region *** 界面加载项 Start ***

            Config.isSociaScreen = true;

            base.LoadContent();
            AccelerometerEnabled = false;

            #region *** 加载字体 Start ***

            MSSansSerif_16_Font = base.LoadSync<SpriteFont>("MSSansSerif_16_Font", "Fonts\\Social\\MSSansSerif_12");
            MSSansSerif_20_Font = base.LoadSync<SpriteFont>("MSSansSerif_20_Font", "Fonts\\Social\\MSSansSerif_20");
            MSSansSerif_28_Font = base.LoadSync<SpriteFont>("MSSansSerif_28_Font", "Fonts\\Social\\MSSansSerif_28");

            #endregion *** 加载字体 End ***

            #region *** 加载图片 Start ***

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
            btn_buyformyself = base.LoadSync<Texture2D>("btn_buyformyself", "Textures\\Social\\Gifts\\btn_buyformyself");
            btn_buyformyself_on = base.LoadSync<Texture2D>("btn_buyformyself_on", "Textures\\Social\\Gifts\\btn_buyformyself_on");
            btn_buyforwholetable = base.LoadSync<Texture2D>("btn_buyforwholetable", "Textures\\Social\\Gifts\\btn_buyforwholetable");
            btn_buyforwholetable_on = base.LoadSync<Texture2D>("btn_buyforwholetable_on", "Textures\\Social\\Gifts\\btn_buyforwholetable_on");

            #endregion *** 加载图片 End ***


            #region *** 本界面Element_UIScreen 向量初始化 Start ***

            menuEntries = new List<MenuEntry>();

            // Only the close button sets Origin_Position, to half its texture size, so its
            // Position uses a different anchor than the other buttons' positions.
            CloseMenuEntry = new MenuEntry(btn_off);
            CloseMenuEntry.Name = "CloseMenuEntry";
            CloseMenuEntry.Texture_Item = btn_off;
            CloseMenuEntry.Texture_AlternateItem = btn_off_on;
            CloseMenuEntry.AlternateTime = 60;
            CloseMenuEntry.Position = new Vector2(449, 143);
            CloseMenuEntry.Origin_Position = new Vector2(btn_off.Width, btn_off.Height) / 2.0f;
            CloseMenuEntry.Selected += new EventHandler<EventArgs>(CloseMenuEntry_Selected);
            // An entry takes part in hit tests and drawing only once AddMenuEntry has put it into
            // menuEntries.
            AddMenuEntry(CloseMenuEntry);

            // Its handler closes the screen, the same as the close button.
            GiftsClassMenuEntry = new MenuEntry(btn_menu);
            GiftsClassMenuEntry.Name = "GiftsClassMenuEntry";
            GiftsClassMenuEntry.Texture_Item = btn_menu;
            GiftsClassMenuEntry.Texture_AlternateItem = btn_menu_on;
            GiftsClassMenuEntry.AlternateTime = 60;
            GiftsClassMenuEntry.Position = new Vector2(26, 146);
            GiftsClassMenuEntry.Selected += new EventHandler<EventArgs>(GiftsClassMenuEntry_Selected);
            AddMenuEntry(GiftsClassMenuEntry);

            // The left and right arrows step GameClient.Gifts_List_Select with wrap-around and
            // request a rebuild.
            LeftMenuEntry = new MenuEntry(btn_back);
            LeftMenuEntry.Name = "LeftMenuEntry";
            LeftMenuEntry.Texture_Item = btn_back;
            LeftMenuEntry.Texture_AlternateItem = btn_back_on;
            LeftMenuEntry.AlternateTime = 60;
            LeftMenuEntry.Position = new Vector2(26, 199);
            LeftMenuEntry.Selected += new EventHandler<EventArgs>(LeftMenuEntry_Selected);
            AddMenuEntry(LeftMenuEntry);

            RightMenuEntry = new MenuEntry(btn_next);
            RightMenuEntry.Name = "RightMenuEntry";
            RightMenuEntry.Texture_Item = btn_next;
            RightMenuEntry.Texture_AlternateItem = btn_next_on;
            RightMenuEntry.AlternateTime = 60;
            RightMenuEntry.Position = new Vector2(402, 199);
            RightMenuEntry.Selected += new EventHandler<EventArgs>(RightMenuEntry_Selected);
            AddMenuEntry(RightMenuEntry);

            // The two purchase buttons sit below the grid, at y 598 and y 663.
            BuyForMySelfMenuEntry = new MenuEntry(btn_buyformyself);
            BuyForMySelfMenuEntry.Name = "BuyForMySelfMenuEntry";
            BuyForMySelfMenuEntry.Texture_Item = btn_buyformyself;
            BuyForMySelfMenuEntry.Texture_AlternateItem = btn_buyformyself_on;
            BuyForMySelfMenuEntry.AlternateTime = 60;
            BuyForMySelfMenuEntry.Position = new Vector2(82, 598);
            BuyForMySelfMenuEntry.Selected += new EventHandler<EventArgs>(BuyForMySelfMenuEntry_Selected);
            AddMenuEntry(BuyForMySelfMenuEntry);

            BuyForAllMenuEntry = new MenuEntry(btn_buyforwholetable);
            BuyForAllMenuEntry.Name = "BuyForAllMenuEntry";
            BuyForAllMenuEntry.Texture_Item = btn_buyforwholetable;
            BuyForAllMenuEntry.Texture_AlternateItem = btn_buyforwholetable_on;
            BuyForAllMenuEntry.AlternateTime = 60;
            BuyForAllMenuEntry.Position = new Vector2(82, 663);
            BuyForAllMenuEntry.Selected += new EventHandler<EventArgs>(BuyForAllMenuEntry_Selected);
            AddMenuEntry(BuyForAllMenuEntry);

            #endregion *** 本界面Element_UIScreen 向量初始化 End ***

            #region *** 本界面Element_Common_Element 向量初始化 Start ***

            #region *** 本界面Element_Common_Element Start ***

            #region *** 本界面Element_Pop	Start ***

            //加载提示确认菜单界面的图片
            bg_pop_loading = base.LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");

            // The list has to exist before IntialPop runs, because IntialPop clears it.
            menuEntries_Pop = new List<MenuEntry>();

            // Starts with no pop shown and no pop entries.
            IntialPop();

            #endregion *** 本界面Element_Pop	End ***

            #endregion *** 本界面Element_Common_Element End ***

            #endregion *** 本界面Element_Common_Element 向量初始化 End ***

            // The device back key leaves the screen the same way the close button does.
            BackKeyPressed += new EventHandler<CancelEventArgs>(OnCancel);
	
	        // Exposes this instance globally. UnloadContent resets it to null, so outside code has
	        // it only while the screen is loaded.
	        GameClient.giftListScreen = this;

            // Makes the first Update load the category at GameClient.Gifts_List_Select.
            Gift_List_IsRefresh = true;

            // Empty placeholders, so Draw and the handlers see non-null objects before the first
            // refresh fills them.
            gifts = new Gifts();
            Gift_Slide_List = new List<Slide>();

            // Grid geometry: slides are 123 by 143 and start at (40, 252). Columns are 14 apart
            // and rows are 156 apart, which leaves a 13 unit gap between rows.
            Gift_Slide_List_IntialPosition = new Vector2(40f, 252f);
            Gift_Slide_List_IntialWidth = 123;
            Gift_Slide_List_IntialHeight = 143;

            //滑动界面列表
            Gift_Slide_List_Position_Y_Shift_Enable = false;
            Gift_Slide_List_Position_Y_Shift = 0f;
            Gift_Slide_List_Position_Y_Shift_Max = 0f;
            IsPressed_Gift = false;
            IsMoved_Gift = false;
            IsMoved_Flag_Gift = false;
            IsMoved_Flag_Shift_Gift = 0f;
            IsMoved_Speed_Gift = 0f;
            IsReleased_Gift = false;
            PreLocationPosition = new Vector2(0f, 0f);	//滑动界面列、行精灵前一帧位置,用于更新滑动界面列、行精灵位置
            LocationPosition = new Vector2(0f, 0f);

            ShowMessage_Title = "";
            ShowMessage_Content = "";

            #endregion *** 界面加载项 End ***

            Config.isSociaScreen = true;
            // HandleInput maps touches back through the inverse of this matrix, and the grid layer
            // in Draw uses it, so hit tests and drawing share one coordinate space.
            this.TransformMatrix = Config.MatrixDisplay;
        }

        /// <summary>
        /// Clears the global reference before releasing content, so nothing reaches this screen
        /// afterwards. It then asks the host context to show the ad named by
        /// Config.referenceAdPositionName.
        /// </summary>
        public override void UnloadContent()
        {
            GameClient.giftListScreen = null;

            base.UnloadContent();
            (Context as MelralixSlotsOnline).SetAd(Config.referenceAdPositionName);
        }

        #region *** 菜单项选中 Start ***

        /// <summary>
        /// Played for each accepted press on a main or pop button.
        /// </summary>
        public void MenuEntry_Sound()
        {
            AudioManager.Current.PlaySoundEffect("button_click");
        }

        /// <summary>
        /// 增加菜单项
        /// </summary>
        /// <param name="item"></param>
        public void AddMenuEntry(MenuEntry item)
        {
            // A duplicate add is ignored, so each entry is hit-tested at most once per touch.
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }

        /// <summary>
        /// 删除菜单项
        /// </summary>
        /// <param name="item"></param>
        public void RemoveMenuEntry(MenuEntry item)
        {
            // Items not in the list are ignored. A removed entry is first reset with
            // IntialMenuEntry, the same call HandleInput uses for entries released off.
            if (menuEntries.Contains(item))
            {
                item.IntialMenuEntry();
                menuEntries.Remove(item);
            }
        }

        /// <summary>
        /// 菜单项选中事件
        /// </summary>
        /// <param name="entryIndex"></param>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            // HandleInput calls this when a touch is released over an entry that was pressed and
            // not yet selected. The index refers to menuEntries and is not range-checked.
            menuEntries[entryIndex].isSelected = true;
        }

        /// <summary>
        /// 菜单项释放选中状态事件
        /// </summary>
        /// <param name="entryIndex"></param>
        protected virtual void OnReleaseEntry(int entryIndex)
        {
            // Counterpart of OnSelectEntry; the index is likewise not range-checked.
            menuEntries[entryIndex].isSelected = false;
        }

        #region *** 菜单项选中 pop Start ***

        /// <summary>
        /// 增加菜单项
        /// </summary>
        /// <param name="item"></param>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            // Same duplicate rule as AddMenuEntry, applied to the pop list.
            if (!menuEntries_Pop.Contains(item))
            {
                menuEntries_Pop.Add(item);
            }
        }

        /// <summary>
        /// 删除菜单项
        /// </summary>
        /// <param name="item"></param>
        public void RemoveMenuEntry_Pop(MenuEntry item)
        {
            // Same reset-then-remove rule as RemoveMenuEntry, applied to the pop list.
            if (menuEntries_Pop.Contains(item))
            {
                item.IntialMenuEntry();
                menuEntries_Pop.Remove(item);
            }
        }

        /// <summary>
        /// 菜单项选中事件
        /// </summary>
        /// <param name="entryIndex"></param>
        protected virtual void OnSelectEntry_Pop(int entryIndex)
        {
            // Called on release over a pressed pop entry; the index refers to menuEntries_Pop.
            menuEntries_Pop[entryIndex].isSelected = true;
        }

        /// <summary>
        /// 菜单项释放选中状态事件
        /// </summary>
        /// <param name="entryIndex"></param>
        protected virtual void OnReleaseEntry_Pop(int entryIndex)
        {
            // Pop counterpart of OnReleaseEntry, also without a range check.
            menuEntries_Pop[entryIndex].isSelected = false;
        }

        /// <summary>
        /// Pop提示对话框初始化
        /// </summary>
        public void IntialPop()
        {
            // Hides the pop and empties its entries. It is called at load, at the start of
            // LoadingPop, and from Draw when the loading countdown ends.
            isPop = false;
            isPop_Loading = false;
            isPop_Loading_Delay = 0;
            menuEntries_Pop.Clear();
        }

        #endregion *** 菜单项选中 pop End ***

        #endregion *** 菜单项选中 End ***

        //设置物品列表数据
        public void Gift_List_Refresh()
        {
            // Runs every Update but does work only when a rebuild was requested. Clearing the flag
            // first means each request is handled once, even if OnGift_List_Refresh then finds no
            // data and keeps the old list.
            if (!Gift_List_IsRefresh)
            {
                return;
            }
            Gift_List_IsRefresh = false;

            OnGift_List_Refresh();
        }
        public void OnGift_List_Refresh()
        {
            // With no categories, the current gifts and slides stay as they were.
            if (GameClient.Gifts_List == null || GameClient.Gifts_List.Count <= 0)
            {
                return;
            }

            // Clamps the shared selection into range and writes it back to GameClient. For
            // example, with 3 categories, 5 becomes 2 and -1 becomes 0.
            if (GameClient.Gifts_List_Select < 0)
            {
                GameClient.Gifts_List_Select = 0;
            }
            if (GameClient.Gifts_List_Select >= GameClient.Gifts_List.Count)
            {
                GameClient.Gifts_List_Select = GameClient.Gifts_List.Count - 1;
            }

            gifts = GameClient.Gifts_List[GameClient.Gifts_List_Select];

            // Rebuilds the slides for the newly chosen category.
            Gift_Slide_List_Intial();
        }

        //显示数据初始化
        public void Gift_Slide_List_Intial()
        {
            // Without a category, the existing slides are kept.
            if (gifts == null)
            {
                return;
            }

            // Clearing Gift_Slide_Selected means a choice does not carry into a rebuilt list, so
            // the buy buttons ask for a new selection.
            Gift_Slide_List.Clear();
            Gift_Slide_Selected = null;
            if (gifts.Gift_List != null && gifts.Gift_List.Count > 0)
            {
                for (int i = 0; i < gifts.Gift_List.Count; i++)
                {
                    Gift gift = gifts.Gift_List[i];
                    Slide CurrentSlide = new Slide();
                    CurrentSlide.Index = i;
                    CurrentSlide.SlideWidth = Gift_Slide_List_IntialWidth;
                    CurrentSlide.SlideHeight = Gift_Slide_List_IntialHeight;
                    // Three slides per row. Index 0 sits at (40, 252); index 1 at x 40+123+14 =
                    // 177 and index 2 at x 314. Index 3 starts a new row at x 40, y 252+156 = 408.
                    if (i == 0)
                    {
                        CurrentSlide.IntialPosition = Gift_Slide_List_IntialPosition;
                    }
                    else if (i % 3 == 0)
                    {
                        CurrentSlide.IntialPosition = new Vector2(Gift_Slide_List_IntialPosition.X, Gift_Slide_List[i - 1].IntialPosition.Y + 156f);
                    }
                    else
                    {
                        CurrentSlide.IntialPosition = new Vector2(Gift_Slide_List[i - 1].IntialPosition.X + Gift_Slide_List[i - 1].SlideWidth + 14f, Gift_Slide_List[i - 1].IntialPosition.Y);
                    }

                    // If reading Gift_Pic throws, Pic_Url keeps its default value.
                    try { CurrentSlide.Pic_Url = gift.Gift_Pic; }
                    catch (Exception) { }

                    // Each slide gets its own 74 by 74 online texture, keyed by the gift id under
                    // the GiftsPic type and pointed at the picture URL. Draw shows the picture
                    // only once Logic_Texture2D is non-null.
                    CurrentSlide.WebTexture2D_Pic = new LogicTexture2D(74, 74, null, Context as AEGame);
                    CurrentSlide.WebTexture2D_Pic.ID = gift.Gift_Id.ToString();
                    CurrentSlide.WebTexture2D_Pic.IsOnline = true;
                    CurrentSlide.WebTexture2D_Pic.OnlineType = "GiftsPic";
                    CurrentSlide.WebTexture2D_Pic.LogicUrl = CurrentSlide.Pic_Url;
                    CurrentSlide.WebTexture2D_Pic.Width = 74;
                    CurrentSlide.WebTexture2D_Pic.Height = 74;
                    CurrentSlide.WebTexture2D_Pic.LogicTexture2D_Intial();

                    Gift_Slide_List.Add(CurrentSlide);
                }
            }

            // Recomputes positions by the same rule and, through it, the scroll limit.
            Gift_Slide_List_IntialPosition_Refresh();
        }

        /// <summary>
        /// Resets drag and fling state at each press in the list band. Zeroing the speed stops a
        /// running fling, while the scroll offset itself is kept, so the list does not jump.
        /// </summary>
        public void RoomGroup_Animation_Imtial()
        {
            IsPressed_Gift = false;
            IsMoved_Gift = false;
            IsMoved_Flag_Gift = false;
            IsMoved_Flag_Shift_Gift = 0f;
            IsMoved_Speed_Gift = 0f;
            IsReleased_Gift = false;
        }

        /// <summary>
        /// Setter for the pressed slide; HandleInput assigns the field directly instead.
        /// </summary>
        public void Gift_Slide_List_Pressed(Slide inGifts_Slide_Pressed)
        {
            Gift_Slide_Pressed = inGifts_Slide_Pressed;
        }

        /// <summary>
        /// Update calls this once a drag passes 20 units, so lifting the finger afterwards selects
        /// nothing.
        /// </summary>
        public void Gift_Slide_List_UnPressed()
        {
            Gift_Slide_Pressed = null;
        }

        /// <summary>
        /// Promotes the pressed slide to the selected one, but only if its Index still falls inside
        /// gifts.Gift_List; for example, Index 4 needs at least 5 gifts. A null or out-of-range
        /// entry leaves the selection unchanged.
        /// </summary>
        public void Gift_Slide_List_Select()
        {
            if (Gift_Slide_Pressed == null)
            {
                return;
            }

            if (gifts == null || gifts.Gift_List == null || gifts.Gift_List.Count <= 0 || gifts.Gift_List.Count < Gift_Slide_Pressed.Index + 1)
            {
                return;
            }

            Gift gift = null;

            try { gift = gifts.Gift_List[Gift_Slide_Pressed.Index]; }
            catch (Exception) { }

            if (gift == null)
            {
                return;
            }

            // Uses the same Index in Gift_Slide_List, which relies on both lists having equal
            // length.
            Gift_Slide_Selected = Gift_Slide_List[Gift_Slide_Pressed.Index];
        }

        /// <summary>
        /// 设置列表每项的坐标
        /// </summary>
        public void Gift_Slide_List_IntialPosition_Refresh()
        {
            // Uses the same three-column rule as Gift_Slide_List_Intial. Each slide's position
            // depends on the previous slide, so the loop has to run in index order.
            if (Gift_Slide_List != null && Gift_Slide_List.Count > 0)
            {
                for (int i = 0; i < Gift_Slide_List.Count; i++)
                {
                    Slide CurrentSlide = Gift_Slide_List[i];
                    if (i == 0)
                    {
                        CurrentSlide.IntialPosition = Gift_Slide_List_IntialPosition;
                    }
                    else if (i % 3 == 0)
                    {
                        CurrentSlide.IntialPosition = new Vector2(Gift_Slide_List_IntialPosition.X, Gift_Slide_List[i - 1].IntialPosition.Y + 156f);
                    }
                    else
                    {
                        CurrentSlide.IntialPosition = new Vector2(Gift_Slide_List[i - 1].IntialPosition.X + Gift_Slide_List[i - 1].SlideWidth + 14f, Gift_Slide_List[i - 1].IntialPosition.Y);
                    }
                }
            }

            Gift_Slide_List_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// The limit is the content height (last top minus first top plus one slide height) minus
        /// the visible height of 336, floored at 0. For 7 gifts the rows are at 252, 408 and 564,
        /// giving 564-252+143 = 455 and a limit of 119. Six or fewer gifts give at most 299, so the
        /// limit is 0 and the list does not scroll.
        /// </summary>
        public void Gift_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            Gift_Slide_List_Position_Y_Shift_Max = 0f;
            if (Gift_Slide_List != null && Gift_Slide_List.Count > 0)
            {
                Gift_Slide_List_Position_Y_Shift_Max = Gift_Slide_List[Gift_Slide_List.Count - 1].IntialPosition.Y - Gift_Slide_List[0].IntialPosition.Y + Gift_Slide_List[Gift_Slide_List.Count - 1].SlideHeight;

            }
            Gift_Slide_List_Position_Y_Shift_Max -= 336;
            if (Gift_Slide_List_Position_Y_Shift_Max <= 0f)
            {
                Gift_Slide_List_Position_Y_Shift_Max = 0f;
            }
        }

        #region *** 触屏事件 Start ***

        /// <summary>
        /// Handles each touch of the frame after the base screen has processed input. Pressed picks
        /// a slide and a button, Moved records the point and drag flags, and Released selects the
        /// slide or fires the button pressed earlier. The actual scrolling happens in Update, and
        /// the base result is returned unchanged.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool bFlag = false;
            bool bMenuSelectedFlag = false;

            #region *** 本界面Element_UIScreen Start ***

            bFlag = base.HandleInput(input);

            #endregion *** 本界面Element_UIScreen End ***

            TouchCollection touches = input.TouchState;

            foreach (TouchLocation touch in touches)
            {
                // Maps the touch into the screen's design space by inverting TransformMatrix.
                // position and position_Origin hold the same value; the Point copy is truncated
                // for the buttons' rectangle tests.
                Vector2 position = Vector2.Transform(touch.Position, Matrix.Invert(TransformMatrix));
                Vector2 position_Origin = Vector2.Transform(touch.Position, Matrix.Invert(TransformMatrix));
                Point pPositipn_Origin = new Point((int)position_Origin.X, (int)position_Origin.Y);


                switch (touch.State)
                {
                    case TouchLocationState.Pressed:
                        #region *** List Start ***

                        #region *** 滑动判断 Start ***

                        // Enabling scrolling here checks the press point. LocationPosition is
                        // set to it at the end of this case.
                        if (!isPop && position.Y > 227f && position.Y < 568f)
                        {
                            Gift_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            Gift_Slide_List_Position_Y_Shift_Enable = false;
                        }

                        // A press inside the band resets the drag state and zeroes the fling
                        // speed, so touching a moving list stops it.
                        if (Gift_Slide_List_Position_Y_Shift_Enable)
                        {
                            RoomGroup_Animation_Imtial();
                            IsPressed_Gift = true;
                        }

                        // A slide is tested only if its scrolled top lies between 109 (252 minus
                        // 143) and 568. isPointInRectangle receives the slide centre:
                        // IntialPosition minus the shift plus half the size. The first slide that
                        // matches becomes Gift_Slide_Pressed.
                        if (!isPop && position.Y >= 227f && position.Y <= 568f)
                        {
                            //按钮响应点击状态判断
                            if (Gift_Slide_List != null && Gift_Slide_List.Count > 0)
                            {
                                for (int i = 0; i < Gift_Slide_List.Count; i++)
                                {
                                    Slide CurrentSlide = Gift_Slide_List[i];

                                    if (CurrentSlide.IntialPosition.Y - Gift_Slide_List_Position_Y_Shift >= Gift_Slide_List_IntialPosition.Y - Gift_Slide_List_IntialHeight && CurrentSlide.IntialPosition.Y - Gift_Slide_List_Position_Y_Shift <= 568f && Config.isPointInRectangle(CurrentSlide.IntialPosition - new Vector2(0f, Gift_Slide_List_Position_Y_Shift) + new Vector2(CurrentSlide.SlideWidth, CurrentSlide.SlideHeight) / 2f, 0, CurrentSlide.SlideWidth, CurrentSlide.SlideHeight, position))
                                    {
                                        Gift_Slide_Pressed = CurrentSlide;
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion *** 滑动判断 End ***

                        #region *** 本界面Element_Common_Element Start ***

                        #region *** UIPop菜单项选中 Start ***

                        // Only pop entries take presses while a pop is shown; otherwise only main
                        // buttons do. Hidden entries and entries of Type "Disable" are skipped.
                        // bMenuSelectedFlag is shared by every touch in this call, so at most one
                        // button is pressed per frame.
                        if (!isPop)
                        {
                            if (!bMenuSelectedFlag)
                            {
                                for (int i = 0; i < menuEntries.Count; i++)
                                {
                                    MenuEntry entry = menuEntries[i];
                                    if (entry.IsVisible != true || entry.Type == "Disable")
                                    {
                                        continue;
                                    }

                                    if (entry.HitBounds.Contains(pPositipn_Origin))
                                    {
                                        input.Clear();
                                        bMenuSelectedFlag = true;
                                        entry.isPressed = true;
                                        MenuEntry_Sound();
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!bMenuSelectedFlag)
                            {
                                for (int i = 0; i < menuEntries_Pop.Count; i++)
                                {
                                    MenuEntry entry = menuEntries_Pop[i];
                                    if (entry.IsVisible != true || entry.Type == "Disable")
                                    {
                                        continue;
                                    }

                                    if (entry.HitBounds.Contains(pPositipn_Origin))
                                    {
                                        input.Clear();
                                        bMenuSelectedFlag = true;
                                        entry.isPressed = true;
                                        MenuEntry_Sound();
                                        break;
                                    }
                                }
                            }
                        }

                        #endregion *** UIPop菜单项选中 End ***

                        #endregion *** 本界面Element_Common_Element End ***

                        #endregion *** List End ***
                        #region *** 角色当前移动的位置 Start ***

                        // Both positions start at the press point, so the first Update after the
                        // press sees no movement and the list does not jump.
                        LocationPosition = position;
                        PreLocationPosition = LocationPosition;

                        #endregion *** 角色当前移动的位置 End ***
                        break;
                    case TouchLocationState.Moved:
                        #region *** List 滑动 Start ***

                        #region *** 拖动判断 Start ***

                        // Leaving the band, or having a pop shown, turns scrolling off; Update
                        // recomputes the same flag from LocationPosition.
                        if (!isPop && position.Y >= 227f && position.Y <= 568f)
                        {
                            Gift_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            Gift_Slide_List_Position_Y_Shift_Enable = false;
                        }

                        // A move inside the band cancels the release state, so Update holds off
                        // the fling decay until the finger lifts.
                        if (Gift_Slide_List_Position_Y_Shift_Enable)
                        {
                            IsMoved_Gift = true;
                            IsReleased_Gift = false;
                        }
                        #endregion *** 拖动判断 End ***

                        #region *** 角色当前移动的位置 Start ***

                        // Only the point is recorded here; Update compares it with
                        // PreLocationPosition to scroll.
                        LocationPosition = position;

                        #endregion *** 角色当前移动的位置 End ***

                        #endregion *** List 滑动 End ***
                        break;
                    case TouchLocationState.Released:
                        #region *** List Start ***

                        // Every release sets this, which lets Update decay the fling and pull the
                        // list back inside its limits.
                        IsReleased_Gift = true;

                        // A slide is selected only if the release point still lies inside the
                        // slide pressed on. A drag past 20 units, or a button taking the press,
                        // leaves nothing to select. Gift_Slide_Pressed is cleared whenever this
                        // branch runs.
                        if (!bMenuSelectedFlag && !isPop)
                        {
                            #region *** 滑动界面判断确定 Start ***
                            if (Gift_Slide_Pressed != null)
                            {
                                if (Config.isPointInRectangle(Gift_Slide_Pressed.IntialPosition - new Vector2(0f, Gift_Slide_List_Position_Y_Shift) + new Vector2(Gift_Slide_Pressed.SlideWidth, Gift_Slide_Pressed.SlideHeight) / 2f, 0, Gift_Slide_Pressed.SlideWidth, Gift_Slide_Pressed.SlideHeight, position))
                                {
                                    Gift_Slide_List_Select();
                                    bMenuSelectedFlag = true;
                                }
                            }
                            Gift_Slide_Pressed = null;
                            #endregion *** 滑动界面判断确定 End ***
                        }

                        #endregion *** List End ***

                        #region *** 本界面Element_Common_Element Start ***

                        #region *** UIPop菜单项选中弹起判断 Start ***

                        #region *** 界面菜单项选中判断 Start ***

                        // A release over an entry that was pressed and not yet selected selects it
                        // and ends the loop. Each entry checked before that match, under the
                        // finger or not, is reset, so sliding off a button before lifting cancels
                        // its press.
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry entry = menuEntries[i];

                            if (entry.HitBounds.Contains(pPositipn_Origin))
                            {
                                if (!entry.isSelected && entry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry(i);
                                    break;
                                }
                                else
                                {
                                    entry.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                entry.IntialMenuEntry();
                            }
                        }

                        // Pop entries are checked the same way on every release, whether or not
                        // isPop is set.
                        for (int i = 0; i < menuEntries_Pop.Count; i++)
                        {
                            MenuEntry entry = menuEntries_Pop[i];

                            if (entry.HitBounds.Contains(pPositipn_Origin))
                            {
                                if (!entry.isSelected && entry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry_Pop(i);
                                    break;
                                }
                                else
                                {
                                    entry.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                entry.IntialMenuEntry();
                            }
                        }

                        #endregion *** 界面菜单项选中判断 End ***

                        #endregion *** UIPop菜单项选中弹起判断 End ***

                        #endregion *** 本界面Element_Common_Element End ***

                        LocationPosition = position;

                        break;
                }
            }

            // Only the base class result is returned; handling this screen's own touches does not
            // change it.
            return bFlag;
        }

        #endregion *** 触屏事件 End ***

        #region *** 按钮按下事件 Start ***

        /// <summary>
        /// The back key closes the screen and leaves the event arguments untouched.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            ExitScreen();
        }

        private void CloseMenuEntry_Selected(object sender, EventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// The category button closes the screen as well.
        /// </summary>
        private void GiftsClassMenuEntry_Selected(object sender, EventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// Steps to the previous category with wrap-around; with 4 categories, 0 goes to 3. The
        /// rebuild happens in the next Update.
        /// </summary>
        private void LeftMenuEntry_Selected(object sender, EventArgs e)
        {
            if (GameClient.Gifts_List == null || GameClient.Gifts_List.Count <= 0)
            {
                return;
            }
            GameClient.Gifts_List_Select -= 1;
            if (GameClient.Gifts_List_Select < 0)
                GameClient.Gifts_List_Select = GameClient.Gifts_List.Count - 1;

            Gift_List_IsRefresh = true;
        }

        /// <summary>
        /// Steps to the next category with wrap-around; with 4 categories, 3 goes to 0.
        /// </summary>
        private void RightMenuEntry_Selected(object sender, EventArgs e)
        {
            if (GameClient.Gifts_List == null || GameClient.Gifts_List.Count <= 0)
            {
                return;
            }
            GameClient.Gifts_List_Select += 1;
            if (GameClient.Gifts_List_Select >= GameClient.Gifts_List.Count)
                GameClient.Gifts_List_Select = 0;

            Gift_List_IsRefresh = true;
        }

        /// <summary>
        /// Checks run in order: a selection exists, the gift at that index has a positive id, and
        /// the balance in IntialUserInfo.Account is positive and at least the price. The first
        /// failed check queues an alert for Update to show, and passing all of them closes the
        /// screen.
        /// </summary>
        private void BuyForMySelfMenuEntry_Selected(object sender, EventArgs e)
        {
            if (Gift_Slide_Selected == null)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "Please select a gift.";
                return;
            }

            int nGift_Id = 0;
            Gift gift = null;

            // An index outside gifts.Gift_List leaves nGift_Id at 0 and gift null, which the next
            // test reports as a missing gift.
            try { nGift_Id = gifts.Gift_List[Gift_Slide_Selected.Index].Gift_Id; gift = gifts.Gift_List[Gift_Slide_Selected.Index]; }
            catch (Exception) { }

            if (nGift_Id <= 0 || gift == null)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "Gift does not exist.";
                return;
            }

            // For example, an Account of 500 fails for a price of 600, and 600 passes. A zero or
            // negative Account fails even for a gift costing 0.
            if (GameClient.IntialUserInfo == null || GameClient.IntialUserInfo.Account <= 0 || GameClient.IntialUserInfo.Account < gift.Gift_Price)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "Your coins are not enough.";
                return;
            }

            ExitScreen();
        }

        /// <summary>
        /// Runs the same checks as the buy-for-myself handler, but compares the balance with
        /// nGift_TotalPrice and words its alert in chips.
        /// </summary>
        private void BuyForAllMenuEntry_Selected(object sender, EventArgs e)
        {
            if (Gift_Slide_Selected == null)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "Please select a gift.";
                return;
            }

            int nGift_Id = 0;
            Gift gift = null;

            try { nGift_Id = gifts.Gift_List[Gift_Slide_Selected.Index].Gift_Id; gift = gifts.Gift_List[Gift_Slide_Selected.Index]; }
            catch (Exception) { }

            if (nGift_Id <= 0 || gift == null)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "Gift does not exist.";
                return;
            }

            //判断购买礼物所需总额
            int nGift_TotalPrice = 0;

            // The total receives one gift price, so a price of 250 gives a required balance of
            // 250, the same as the buy-for-myself check.
            nGift_TotalPrice += gift.Gift_Price;

            if (GameClient.IntialUserInfo == null || GameClient.IntialUserInfo.Account <= 0 || GameClient.IntialUserInfo.Account < nGift_TotalPrice)
            {
                ShowMessage_Title = "Alert";
                ShowMessage_Content = "Your chips are not enough.";
                return;
            }

            ExitScreen();
        }

        //加载菜单条
        public void LoadingPop()
        {
            IntialPop();

            isPop = true;
            isPop_Loading = true;
            isPop_Loading_Delay = 6000;
        }

        #endregion *** 按钮按下事件 End ***


        /// <summary>
        /// The order matters. Any pending category rebuild runs first, then scrolling from this
        /// frame's touch positions, then the menu entries. PreLocationPosition is then set to
        /// LocationPosition so the next frame measures only new movement, and any queued alert is
        /// shown last.
        /// </summary>
        public override void Update(System.TimeSpan elapsedTime, System.TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            Gift_List_Refresh();

            #region *** 界面世界相关参数更新 Start ***

            #region *** 拖动切换界面更新 Start ***

            // Scrolling is enabled from the last known finger position, strictly inside the band
            // from 227 to 568.
            if (!isPop && LocationPosition.Y > 227f && LocationPosition.Y < 568f)
            {
                Gift_Slide_List_Position_Y_Shift_Enable = true;
            }
            else
            {
                Gift_Slide_List_Position_Y_Shift_Enable = false;
            }

            //拖动切换界面平移位置更新
            if (Gift_Slide_List_Position_Y_Shift_Enable && IsMoved_Gift)
            {
                // Moving the finger up by d scrolls the list by +d. For example, PreLocation y 400
                // and Location y 380 add 20 to both the offset and the drag sum.
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    IsMoved_Flag_Shift_Gift += -(LocationPosition.Y - PreLocationPosition.Y);
                    // Once the total drag exceeds 20 in either direction, the pressed slide is
                    // dropped so lifting the finger does not select it. The flag makes this happen
                    // once per press.
                    if (Math.Abs(IsMoved_Flag_Shift_Gift) > 20f && !IsMoved_Flag_Gift)
                    {
                        IsMoved_Flag_Gift = true;
                        Gift_Slide_List_UnPressed();
                    }

                    Gift_Slide_List_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);

                    // Speed is the step divided by (frame time in seconds times 1.2). For 20 units
                    // in 16 ms that is 20/(0.016*1.2), about 1042. It is clamped to ±1600, and
                    // magnitudes under 200 become 0, so slow drags end without a fling. A zero
                    // frame time gives an infinite quotient, which the clamp limits to ±1600.
                    IsMoved_Speed_Gift = Convert.ToSingle(-(LocationPosition.Y - PreLocationPosition.Y) / (elapsedTime.Milliseconds * 0.001 * 1.2));

                    if (IsMoved_Speed_Gift > 1600f)
                    {
                        IsMoved_Speed_Gift = 1600f;
                    }
                    if (IsMoved_Speed_Gift < -1600f)
                    {
                        IsMoved_Speed_Gift = -1600f;
                    }

                    if (Math.Abs(IsMoved_Speed_Gift) < 200f)
                    {
                        IsMoved_Speed_Gift = 0f;
                    }
                }
                // While dragging, the offset may overshoot by up to 100 past either end, so it
                // stays between -100 and Shift_Max + 100.
                if (Gift_Slide_List_Position_Y_Shift < -100f)
                {
                    Gift_Slide_List_Position_Y_Shift = -100f;
                }
                if (Gift_Slide_List_Position_Y_Shift > Gift_Slide_List_Position_Y_Shift_Max + 100f)
                {
                    Gift_Slide_List_Position_Y_Shift = Gift_Slide_List_Position_Y_Shift_Max + 100f;

                }
            }

            //按下速度判断
            if (IsReleased_Gift || !Gift_Slide_List_Position_Y_Shift_Enable)
            {
                if (IsMoved_Speed_Gift > 0)
                {
                    IsMoved_Speed_Gift -= elapsedTime.Milliseconds * 0.001f * 200f;
                    if (IsMoved_Speed_Gift < 0f)
                    {
                        IsMoved_Speed_Gift = 0f;
                    }
                }
                if (IsMoved_Speed_Gift < 0)
                {
                    IsMoved_Speed_Gift += elapsedTime.Milliseconds * 0.001f * 200f;
                    if (IsMoved_Speed_Gift > 0f)
                    {
                        IsMoved_Speed_Gift = 0f;
                    }
                }

                //列表平移量更新
                Gift_Slide_List_Position_Y_Shift += IsMoved_Speed_Gift * elapsedTime.Milliseconds * 0.001f;
                // Past the top, any speed pushing further out is dropped and the list springs back
                // at 200 units per second, stopping at exactly 0. An offset of -100 returns in
                // half a second.
                if (Gift_Slide_List_Position_Y_Shift < 0f)
                {
                    if (IsMoved_Speed_Gift < 0f)
                    {
                        IsMoved_Speed_Gift = 0f;
                    }
                    Gift_Slide_List_Position_Y_Shift += elapsedTime.Milliseconds * 0.001f * 200f;
                    if (Gift_Slide_List_Position_Y_Shift > 0f)
                    {
                        Gift_Slide_List_Position_Y_Shift = 0f;
                    }
                }
                // Mirror rule for the bottom: the list springs back down to Shift_Max.
                if (Gift_Slide_List_Position_Y_Shift > Gift_Slide_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed_Gift > 0f)
                    {
                        IsMoved_Speed_Gift = 0f;
                    }
                    Gift_Slide_List_Position_Y_Shift -= elapsedTime.Milliseconds * 0.001f * 200f;
                    if (Gift_Slide_List_Position_Y_Shift < Gift_Slide_List_Position_Y_Shift_Max)
                    {
                        Gift_Slide_List_Position_Y_Shift = Gift_Slide_List_Position_Y_Shift_Max;
                    }
                }
            }
            #endregion *** 拖动切换界面更新 End ***

            #endregion *** 界面世界相关参数更新 End ***

            #region *** 本界面MenuEntry Update Start ***

            // Advances each entry's own state, main buttons first and then pop buttons.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Update(elapsedTime, totalTime);
            }

            for (int i = 0; i < menuEntries_Pop.Count; i++)
            {
                menuEntries_Pop[i].Update(elapsedTime, totalTime);
            }

            #endregion *** 本界面MenuEntry Update End ***

            //各指针参数更新
            PreLocationPosition = LocationPosition;

            // An alert appears only when a title is queued and the XNA Guide is not visible;
            // otherwise the message waits for a later frame. Clearing both strings after Show
            // makes each message appear once.
            if (!string.IsNullOrEmpty(ShowMessage_Title) && !Guide.IsVisible)
            {
                var alert = new Android.App.AlertDialog.Builder(Game.Activity);
                alert.SetTitle(ShowMessage_Title);
                alert.SetMessage(ShowMessage_Content);
                alert.SetPositiveButton("OK", OkClicked);
                alert.Show();

                ShowMessage_Title = "";
                ShowMessage_Content = "";
            }
        }

        /// <summary>
        /// The dialog's OK button needs a handler; pressing OK does nothing further here.
        /// </summary>
        private void OkClicked(object sender, Android.Content.DialogClickEventArgs e)
        {
            
        }

        #region *** 绘制 Start ***

        /// <summary>
        /// Draws four layers, each in its own Begin/End: the dim background with frame and titles,
        /// the clipped gift grid, the buttons, and the pop if shown; base.Draw runs last. The
        /// loading pop's countdown and animation are advanced here, so they follow frame time.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, System.TimeSpan elapsedTime, System.TimeSpan totalTime)
        {
            // Counts down in milliseconds; if it ends while the loading pop is up, the pop is
            // dismissed.
            if (isPop_Loading_Delay > 0)
            {
                isPop_Loading_Delay -= elapsedTime.Milliseconds;
            }
            if (isPop_Loading_Delay <= 0 && isPop && isPop_Loading)
            {
                IntialPop();
            }

            #region *** 界面图层 Start ***
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            // Dim layer: a 480 by 800 source rectangle of Blank, centred on (240, 400) and tinted
            // dark at alpha 200.
            spriteBatch.Draw(Blank,
                     new Vector2(480f, 800f) / 2f,
                     new Rectangle(0, 0, 480, 800),
                     Color.FromNonPremultiplied(40, 57, 70, 200),
                     0,
                     new Vector2(480f, 800f) / 2f,
                     Config.Scale,
                     SpriteEffects.None,
                     0);

            spriteBatch.Draw(bg,
                     new Vector2(18f, 136f),
                     new Rectangle(0, 0, bg.Width, bg.Height),
                     Color.White,
                     0,
                     new Vector2(0f, 0f),
                     Config.Scale,
                     SpriteEffects.None,
                     0);

            #region *** 文字显示 Start ***

            // The heading is centred at (228, 176) by using half its measured size as the origin.
            // The category name below is centred the same way, at (237, 219).
            spriteBatch.DrawString(MSSansSerif_28_Font, "Gifts", new Vector2(18f + 210f, 136f + 40f), Color.FromNonPremultiplied(255, 255, 255, 255), 0, MSSansSerif_28_Font.MeasureString("Gifts") / 2f, 1.0f, SpriteEffects.None, 1f);

            #region *** 物品名称(顶层界面) Start ***

            spriteBatch.Draw(title_bg,
                     new Vector2(28f, 200f),
                     new Rectangle(0, 0, title_bg.Width, title_bg.Height),
                     Color.White,
                     0,
                     new Vector2(0f, 0f),
                     Config.Scale,
                     SpriteEffects.None,
                     0);

            // The category name is drawn only when one is present.
            if (gifts != null && !string.IsNullOrEmpty(gifts.Gifts_Name))
            {
                spriteBatch.DrawString(MSSansSerif_20_Font, gifts.Gifts_Name, new Vector2(28f + 209f, 200f + 19f), Color.FromNonPremultiplied(255, 255, 255, 255), 0, MSSansSerif_20_Font.MeasureString(gifts.Gifts_Name) / 2f, 1.0f, SpriteEffects.None, 1f);
            }

            #endregion *** 物品名称(顶层界面) End ***

            #endregion *** 文字显示 End ***

            spriteBatch.End();

            #endregion *** 界面图层 End ***

            #region *** 滑动界面图层 Start ***
            // Clips the grid to a region at x 29 and y 240, 421 wide and 356 tall. The x values
            // are multiplied by Config.widthMin and the y values by AEGame.min, and the
            // ScissorTestEnable rasterizer state makes the clip take effect.
            spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle((int)(29f * Config.widthMin), (int)(240f * AEGame.min), (int)(421f * Config.widthMin), (int)(356f * AEGame.min));

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, TransformMatrix);

            if (Gift_Slide_List != null && Gift_Slide_List.Count > 0)
            {
                for (int i = 0; i < Gift_Slide_List.Count; i++)
                {
                    // Gift data are read at the same index as the slide.
                    Gift gift = gifts.Gift_List[i];

                    Slide CurrentSlide = Gift_Slide_List[i];

                    //检查按下界面状态
                    bool bPressed_Flag = false;
                    if (CurrentSlide == Gift_Slide_Pressed && Gift_Slide_Pressed != null)
                    {
                        bPressed_Flag = true;
                    }

                    bool bSelet_Flag = false;
                    if (CurrentSlide == Gift_Slide_Selected && Gift_Slide_Selected != null)
                    {
                        bSelet_Flag = true;
                    }

                    // Slides are drawn shifted up by the scroll offset. Only slides whose top lies
                    // between 84 (227 minus 143) and 596 are drawn; the rest are skipped before
                    // reaching the scissor.
                    Vector2 IntialPosition = CurrentSlide.IntialPosition - new Vector2(0f, Gift_Slide_List_Position_Y_Shift);

                    if (IntialPosition.Y >= 227 - Gift_Slide_List_IntialHeight && IntialPosition.Y <= 227 + 369)
                    {
                        //绘制按下状态块
                        if (bPressed_Flag)
                        {
                            // A pressed slide gets a solid blue block behind its box.
                            spriteBatch.Draw(Blank,
                                IntialPosition,
                                new Rectangle(0, 0, CurrentSlide.SlideWidth, CurrentSlide.SlideHeight),
                                Color_SlideBgPressed,
                                0,
                                new Vector2(0f, 0f),
                                Config.Scale,
                                SpriteEffects.None,
                                0);
                        }

                        // The selected slide uses the highlighted box texture.
                        if (bSelet_Flag)
                        {
                            spriteBatch.Draw(gift_box_on,
                                IntialPosition,
                                new Rectangle(0, 0, CurrentSlide.SlideWidth, CurrentSlide.SlideHeight),
                                Color.White,
                                0,
                                new Vector2(0f, 0f),
                                Config.Scale,
                                SpriteEffects.None,
                                0);
                        }
                        else
                        {
                            spriteBatch.Draw(gift_box,
                                IntialPosition,
                                new Rectangle(0, 0, CurrentSlide.SlideWidth, CurrentSlide.SlideHeight),
                                Color.White,
                                0,
                                new Vector2(0f, 0f),
                                Config.Scale,
                                SpriteEffects.None,
                                0);
                        }

                        string sGift_Pic = "";

                        // If the gift's picture URL no longer matches the one the slide was built
                        // with, the online texture is pointed at the new URL and re-initialised
                        // before drawing.
                        try { sGift_Pic = gift.Gift_Pic; }
                        catch (Exception) { }

                        if (CurrentSlide.WebTexture2D_Pic.Logic_Texture2D != null)
                        {
                            if (!string.IsNullOrEmpty(sGift_Pic) && CurrentSlide.Pic_Url.Trim() != sGift_Pic.Trim())
                            {
                                CurrentSlide.Pic_Url = sGift_Pic.Trim();
                                CurrentSlide.WebTexture2D_Pic.LogicUrl = CurrentSlide.Pic_Url;
                                CurrentSlide.WebTexture2D_Pic.LogicTexture2D_Intial();
                            }

                            // The picture fills a 74 by 74 rectangle at the slide's horizontal
                            // centre, 42 below its top. The origin is half the source texture
                            // size, which centres the image on that point.
                            spriteBatch.Draw(CurrentSlide.WebTexture2D_Pic.Logic_Texture2D,
                                new Rectangle((Convert.ToInt32(IntialPosition.X + CurrentSlide.SlideWidth / 2)), Convert.ToInt32(IntialPosition.Y + 42f), 74, 74),
                                new Rectangle(0, 0, CurrentSlide.WebTexture2D_Pic.Logic_Texture2D.Width, CurrentSlide.WebTexture2D_Pic.Logic_Texture2D.Height),
                                Color.White,
                                0,
                                new Vector2(CurrentSlide.WebTexture2D_Pic.Logic_Texture2D.Width, CurrentSlide.WebTexture2D_Pic.Logic_Texture2D.Height) / 2f,
                                SpriteEffects.None,
                                0);
                        }

                        #region *** 文字显示 Start ***

                        string sGift_Name = "";

                        try { sGift_Name = gift.Gift_Name; }
                        catch (Exception) { }

                        if (!bPressed_Flag)
                        {
                            // Name at 98 and price at 126 below the slide top, both centred across
                            // the slide width: 123/2 = 61 in integer division.
                            spriteBatch.DrawString(MSSansSerif_16_Font, sGift_Name, IntialPosition + new Vector2(Gift_Slide_List_IntialWidth / 2, 98f), Color_SlideNameNormal, 0, MSSansSerif_16_Font.MeasureString(sGift_Name) / 2f, 1.0f, SpriteEffects.None, 1f);
                        }
                        else
                        {
                            spriteBatch.DrawString(MSSansSerif_16_Font, sGift_Name, IntialPosition + new Vector2(Gift_Slide_List_IntialWidth / 2, 98f), Color_SlidePressed, 0, MSSansSerif_16_Font.MeasureString(sGift_Name) / 2f, 1.0f, SpriteEffects.None, 1f);
                        }

                        string sGift_Price = "";

                        // Prefixes the price with a dollar sign, so 250 becomes "$250".
                        try { sGift_Price = '$' + gift.Gift_Price.ToString(); }
                        catch (Exception) { }

                        if (!bPressed_Flag)
                        {
                            spriteBatch.DrawString(MSSansSerif_16_Font, sGift_Price, IntialPosition + new Vector2(Gift_Slide_List_IntialWidth / 2, 126f), Color_SlidePriceNormal, 0, MSSansSerif_16_Font.MeasureString(sGift_Price) / 2f, 1.0f, SpriteEffects.None, 1f);
                        }
                        else
                        {
                            spriteBatch.DrawString(MSSansSerif_16_Font, sGift_Price, IntialPosition + new Vector2(Gift_Slide_List_IntialWidth / 2, 126f), Color_SlidePressed, 0, MSSansSerif_16_Font.MeasureString(sGift_Price) / 2f, 1.0f, SpriteEffects.None, 1f);
                        }

                        #endregion *** 文字显示 End ***

                    }
                }
            }

            spriteBatch.End();
            #endregion *** 滑动界面图层 End ***

            #region *** 本界面菜单项图层 Start ***

            // Buttons are drawn with the display matrix, outside the clipped grid layer.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry entry = menuEntries[i];

                entry.Draw(spriteBatch, elapsedTime, totalTime);
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry entry = menuEntries[i];

                entry.Draw(spriteBatch, elapsedTime, totalTime);
            }

            spriteBatch.End();

            #endregion *** 本界面菜单项图层 End ***

            #region *** 本界面图层 pop Start ***

            //绘制提示确认菜单界面
            if (isPop)
            {
                // The pop layer is drawn over everything else only while isPop is set.
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

                #region *** 本界面ELement Layer pop Start ***

                //绘制提示确认菜单界面
                if (isPop_Loading)
                {
                    // The loading strip advances a frame after more than 100 ms and cycles through
                    // frames 0 to 7, each one eighth of bg_pop_loading's width. A 640-wide texture
                    // would give 80-wide frames, with frame 3 starting at x 240.
                    isPop_Loading_loading_delay += elapsedTime.Milliseconds;
                    if (isPop_Loading_loading_delay > 100)
                    {
                        isPop_Loading_loading_delay = 0;

                        isPop_Loading_loading_index += 1;
                        if (isPop_Loading_loading_index > 7)
                        {
                            isPop_Loading_loading_index = 0;
                        }
                    }

                    spriteBatch.Draw(bg_pop_loading,
                                     new Vector2(204f, 449f),
                                     new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8f * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height),
                                     Color.White,
                                     0,
                                     new Vector2(0f, 0f),
                                     Config.Scale,
                                     SpriteEffects.None,
                                     0);


                }

                // Pop buttons are drawn above the loading strip.
                for (int i = 0; i < menuEntries_Pop.Count; i++)
                {
                    MenuEntry entry = menuEntries_Pop[i];

                    entry.Draw(spriteBatch, elapsedTime, totalTime);
                }

                #endregion *** 本界面ELement Layer pop End ***

                spriteBatch.End();
            }

            #endregion *** 本界面图层 pop End ***

            // The base screen draws last, on top of this screen's layers.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
        #endregion *** 绘制 End ***
    }
}
