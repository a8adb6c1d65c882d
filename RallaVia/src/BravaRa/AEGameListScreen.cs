/*
 * Shows a portrait screen with a scrollable grid of game icons and opens a game's URL when its
 * icon is tapped. LoadContent registers the screen in GameClient.aEGameListScreen and builds the
 * grid by merging AEGame_Data_List with WebGameClient.AEApp_List. Update runs that merge again
 * whenever AEGame_Data_List_IsRefresh is set. HandleInput only records touch positions, the
 * pressed slide or entry, and gesture flags. Update then turns the gap between LocationPosition
 * and PreLocationPosition into a scroll shift with inertia and spring-back, so the two must run in
 * that order each frame. Draw clips the grid to the band between y 76 and 502 and draws the menu
 * entries and any popup over it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;
using RallaVia;
using RallaVia.GameClients;

using Android.Content;

namespace BravaRa
{
    
    /// <summary>
    /// Layout coordinates use a 480 by 800 portrait space, and touches are mapped into it through
    /// the inverse of TransformMatrix.
    /// </summary>
    public class AEGameListScreen : GameScreen
    {
        public AEGameListScreen()
        {
            this.Name = "AEGameListScreen";
            // Fixes the screen to portrait, the orientation of all hard-coded coordinates below
            // (480 wide, y up to 800).
            this.Orientation = DisplayOrientation.Portrait;
        }
 
        #region Variable
        public SpriteFont Arial_10_Font;
        public SpriteFont Arial_31_Font;
        private Texture2D blank;
        
        public Texture2D Title_bg;
        public Texture2D Title_Icon;        
               
        /// <summary>
        /// Color_BgNormal fills the whole 480 by 800 area, and Color_SlideBgPressed is drawn behind
        /// the slide currently under the finger.
        /// </summary>
        public Color Color_BgNormal = new Color(6, 43, 92);
        public Color Color_SlideBgPressed = new Color(91, 158, 245);
        private List<MenuEntry> menuEntries;
        
        /// <summary>
        /// isPop switches the screen into popup mode: scrolling and slide presses are off,
        /// touch-down goes to menuEntries_Pop instead of menuEntries, and Draw renders the popup
        /// entries. When isPop_Loading is also set, Draw adds an animated loading strip.
        /// </summary>
        public bool isPop = false;
        public bool isPop_Loading = false;
        public int popDelay = 0;
        private Texture2D bg_pop_loading;
        private List<MenuEntry> menuEntries_Pop;
        /// <summary>
        /// Current frame (0 to 7) of the eight-frame loading strip and the milliseconds gathered
        /// toward the next frame. Both are advanced only inside Draw.
        /// </summary>
        private int isPop_Loading_loading_index = 0;
        private int isPop_Loading_loading_delay = 0;

        /// <summary>
        /// Decides where the back key leads (HomeScreen when true, SocialScreen otherwise) and
        /// whether UnloadContent calls SetAd on the context.
        /// </summary>
        public bool IsScreenPopUp = false;    //這個畫面是否為彈出
        
        /// <summary>
        /// Requests a rebuild. Update checks it every frame and AEGame_Data_List_Refresh clears it,
        /// so setting it from elsewhere delays the work to the next Update.
        /// </summary>
        public bool AEGame_Data_List_IsRefresh = false;
        /// <summary>
        /// Kept index-aligned with AEGame_Slide_List: slide.Index is the position in this list, and
        /// both Select and Draw read this list by slide index.
        /// </summary>
        public List<AEGame_Data> AEGame_Data_List;

        public List<Slide> AEGame_Slide_List;
        /// <summary>
        /// Top-left of the first slide and the size shared by every slide. LoadContent sets them to
        /// (26, 106) and 99 by 99 before the first rebuild.
        /// </summary>
        public Vector2 AEGame_Slide_List_IntialPosition;
        public int AEGame_Slide_List_IntialWidth;
        public int AEGame_Slide_List_IntialHeight;
        public bool AEGame_Slide_List_Position_Y_Shift_Enable = false;
        /// <summary>
        /// How far the grid is scrolled up, in layout pixels; each slide is drawn at IntialPosition
        /// minus this value. At rest it lies between 0 and Y_Shift_Max. Dragging may push it 100
        /// past either end, and Update springs it back after release.
        /// </summary>
        public float AEGame_Slide_List_Position_Y_Shift = 0;
        public float AEGame_Slide_List_Position_Y_Shift_Max = 0;        

        /// <summary>
        /// Gesture state for the grid. Pressed is set on touch-down in the scroll band and Moved
        /// while dragging. Flag is set once the drag passes 20 px, which cancels the slide press,
        /// and Flag_Shift holds the accumulated drag. Speed is the fling velocity in px/s, and
        /// Released is set on touch-up.
        /// </summary>
        public bool IsPressed_AEGame = false;
        public bool IsMoved_AEGame = false;
        public bool IsMoved_Flag_AEGame = false;
        public float IsMoved_Flag_Shift_AEGame = 0;
        public float IsMoved_Speed_AEGame = 0;
        public bool IsReleased_AEGame = false;
        /// <summary>
        /// LocationPosition is the latest touch in layout coordinates. PreLocationPosition holds
        /// its value from the end of the previous Update, so the Y difference between them is this
        /// frame's drag.
        /// </summary>
        public Vector2 PreLocationPosition = new Vector2(0, 0);
        public Vector2 LocationPosition = new Vector2(0, 0);
        /// <summary>
        /// Slide under the finger since touch-down. It is cleared once a drag passes 20 px or on
        /// release, and drawn highlighted while set.
        /// </summary>
        public Slide AEGame_Slide_Pressed;
        #endregion
        
        #region Initialization
        /// <summary>
        /// Order matters here: menuEntries_Pop must exist before IntialPop clears it. The slide
        /// list, its origin and its sizes must also be set before AEGame_Data_List_Refresh builds
        /// slides from them.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();

            this.AccelerometerEnabled = false;

            //Fonts
            Arial_10_Font = LoadSync<SpriteFont>("Arial_10_Font", "Fonts\\Social\\Arial_10");
            Arial_31_Font = LoadSync<SpriteFont>("Arial_31_Font", "Fonts\\Social\\Arial_31");

            //Background
            blank = LoadSync<Texture2D>("blank", "Textures\\Social\\Common\\blank");


            Title_bg = LoadSync<Texture2D>("Title_bg", "Textures\\Social\\Social\\Common\\title_bg");
            Title_Icon = LoadSync<Texture2D>("Title_Icon", "Textures\\Social\\Social\\Profile\\btn_badge_gold");
   
            //menuEntries
            this.menuEntries = new List<MenuEntry>();
            
            this.bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", @"Textures\Social\Common\loading");
            
            //popMenuEntries            
            this.menuEntries_Pop = new List<MenuEntry>();
            
            // Starts the screen outside popup mode with no popup entries.
            this.IntialPop();

            // The back key goes through OnCancel, which navigates to another screen.
            this.BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(OnCancel);

            //給Web API執行緒存取使用
            GameClient.aEGameListScreen = this;
            
            this.AEGame_Data_List_IsRefresh = false;
            
            this.AEGame_Slide_List = new List<Slide>();
            this.AEGame_Slide_List_IntialPosition = new Vector2(26f, 106f);
            this.AEGame_Slide_List_IntialWidth = 99;
            this.AEGame_Slide_List_IntialHeight = 99;
            this.AEGame_Slide_List_Position_Y_Shift_Enable = false;
            this.AEGame_Slide_List_Position_Y_Shift = 0;
            this.AEGame_Slide_List_Position_Y_Shift_Max = 0;

            this.IsPressed_AEGame = false;
            this.IsMoved_AEGame = false;
            this.IsMoved_Flag_AEGame = false;
            this.IsMoved_Flag_Shift_AEGame = 0;
            this.IsMoved_Speed_AEGame = 0;
            this.IsReleased_AEGame = false;
            this.PreLocationPosition = new Vector2(0, 0);
            this.LocationPosition = new Vector2(0, 0);
                        
            //資料刷新
            this.AEGame_Data_List_IsRefresh = true;
            // The flag is set just above so this call really rebuilds, because
            // AEGame_Data_List_Refresh returns at once when the flag is false. If AEGame_Data_List
            // is still null, the rebuild returns early and the grid stays empty.
            this.AEGame_Data_List_Refresh();
                        
            Config.isSociaScreen = true;

            // HandleInput inverts this matrix to turn touch positions into the layout coordinates
            // used by slides and menu entries.
            this.TransformMatrix = Config.MatrixDisplay;
        }


        public override void UnloadContent()
        {
            // Cleared before the base unload, so the static reference no longer points at this
            // screen once it is torn down.
            GameClient.aEGameListScreen = null;

            base.UnloadContent();

            // Only a screen opened as a popup calls SetAd with Config.referenceAdPositionName on
            // its context when unloading.
            if (IsScreenPopUp)
            {
                ((MelralixSlotsOnline)(this.Context)).SetAd(Config.referenceAdPositionName);
            }
        }

        #endregion

        public void MenuEntry_Sound()
        {
            // Click sound played when a menu entry is pressed at touch-down.
            AudioManager.Current.PlaySoundEffect("button_click");
        }

        public void AddMenuEntry(MenuEntry item)
        {
            // An entry already in the list is ignored, so adding it twice keeps one copy.
            if (!this.menuEntries.Contains(item))
            {
                this.menuEntries.Add(item);
            }
        }

        public void RemoveMenuEntry(MenuEntry item)
        {
            // Resets the entry's state with IntialMenuEntry before removing it. An entry not in
            // the list is left untouched.
            if (this.menuEntries.Contains(item))
            {
                item.IntialMenuEntry();
                this.menuEntries.Remove(item);
            }
        }

        /// <summary>
        /// Marks the entry at entryIndex as selected; HandleInput calls this when the finger lifts
        /// over an entry it pressed. The index must be valid for menuEntries, and the method is
        /// virtual so it can be overridden to act on the selection.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            this.menuEntries[entryIndex].isSelected = true;
        }

        protected virtual void OnReleaseEntry(int entryIndex)
        {
            this.menuEntries[entryIndex].isSelected = false;
        }

        /// <summary>
        /// Same as AddMenuEntry, but for the popup entries, which can be pressed only while isPop
        /// is true.
        /// </summary>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            if (!this.menuEntries_Pop.Contains(item))
            {
                this.menuEntries_Pop.Add(item);
            }
        }

        public void RemoveMenuEntry_Pop(MenuEntry item)
        {
            if (this.menuEntries_Pop.Contains(item))
            {
                item.IntialMenuEntry();
                this.menuEntries_Pop.Remove(item);
            }
        }

        protected virtual void OnSelectEntry_Pop(int entryIndex)
        {
            this.menuEntries_Pop[entryIndex].isSelected = true;
        }

        protected virtual void OnReleaseEntry_Pop(int entryIndex)
        {
            this.menuEntries_Pop[entryIndex].isSelected = false;
        }

        /// <summary>
        /// Leaves popup mode and drops all popup entries. Unlike RemoveMenuEntry_Pop, it does not
        /// call IntialMenuEntry on them.
        /// </summary>
        public void IntialPop()
        {
            this.isPop = false;
            this.isPop_Loading = false;
            this.popDelay = 0;

            this.menuEntries_Pop.Clear();
        }

        //AEGame
        #region AEGame
        #region AEGame_Data_List
        /// <summary>
        /// 更新Data資料
        /// </summary>
        public void AEGame_Data_List_Refresh()
        {
            // Returns unless a refresh was requested. The flag is cleared before the rebuild, so a
            // request made after this point still leads to another rebuild on the next Update.
            if (!this.AEGame_Data_List_IsRefresh)
            {
                return;
            }

            this.AEGame_Data_List_IsRefresh = false;

            // Rebuilds the whole grid, including a new LogicTexture2D for every slide.
            this.AEGame_Slide_List_Intial();
        }
        #endregion

        #region AEGame_Slide_List

        /// <summary>
        /// AEGame_Slide_List_Intail
        /// </summary>
        public void AEGame_Slide_List_Intial()
        {
            // 如果 AEGame_Data_List 是 null，則結束 Method。
            if (this.AEGame_Data_List == null)
            {
                // With no data list nothing is merged, and the existing slides stay as they were.
                return;
            }

            //將 AEGame_Data_List 存放到 AEApp_List 裡
            List<int> AEApp_List = new List<int>();
            // Collects the distinct ids already held locally; this set decides below which web
            // entries count as new.
            for (int i = 0; i < this.AEGame_Data_List.Count; i++)
            {
                if (!AEApp_List.Contains(this.AEGame_Data_List[i].AEGame_Id))
                {
                    AEApp_List.Add(this.AEGame_Data_List[i].AEGame_Id);
                }
            }
            //
            // 將 Web API (遊戲清單) 存放到 AEApp_List2 裡
            List<int> AEApp_List2 = new List<int>();
            // Distinct ids offered by the web list. When WebGameClient.AEApp_List is null this
            // stays empty, so the loop below removes every local entry.
            if (WebGameClient.AEApp_List != null)
            {
                for (int i = 0; i < WebGameClient.AEApp_List.Count; i++)
                {
                    if (!AEApp_List2.Contains(WebGameClient.AEApp_List[i].id))
                    {
                        AEApp_List2.Add(WebGameClient.AEApp_List[i].id);
                    }
                }
            }
            //
            // 比對AEGame_Data_List 與 Web API (遊戲清單)，AEGame_Data_List有的，但Web API沒有的移除
            //
            for (int i = this.AEGame_Data_List.Count - 1; i >= 0; i--)
            {
                // Runs backwards so removing item i does not shift the items still to be visited.
                // Example: local ids [3, 5, 7] with web ids [5, 7, 9] remove 3 and keep 5 and 7.
                if (!AEApp_List2.Contains(this.AEGame_Data_List[i].AEGame_Id))
                {
                    AEApp_List.Remove(this.AEGame_Data_List[i].AEGame_Id);
                    this.AEGame_Data_List.Remove(this.AEGame_Data_List[i]);
                }
            }
            //
            //
            // 比對 Web API (遊戲清單) 與 AEGame_Data_List，Web API有的，但AEGame_Data_List沒有的新增
            if (WebGameClient.AEApp_List != null)
            {
                if (WebGameClient.AEApp_List.Count > 0)
                {
                    for (int i = 0; i < WebGameClient.AEApp_List.Count; i++)
                    {
                        AEApp apps = WebGameClient.AEApp_List[i];
                        // Only web ids missing locally are added; in the example, 9 is appended
                        // after 5 and 7. AEApp_List is not updated inside this loop, so an id that
                        // appears twice in the web list is appended twice.
                        if (!AEApp_List.Contains(apps.id))
                        {
                            AEGame_Data aEGame_Data = new AEGame_Data();
                            aEGame_Data.AEGame_Id = apps.id;
                            aEGame_Data.AEGame_Name = apps.name;
                            // A new entry gets PlayState -1, so its slide below uses the gray icon
                            // id and URL.
                            aEGame_Data.AEGame_PlayState = -1;
                            aEGame_Data.AEGame_Icon = apps.icon;
                            aEGame_Data.AEGame_Icon_Gray = apps.icon_gray;
                            aEGame_Data.AEGame_Url = apps.url;

                            this.AEGame_Data_List.Add(aEGame_Data);
                        }
                    }
                }
            }

            
            // Slides are rebuilt from scratch, one per data entry in the same order, which keeps
            // slide.Index equal to the entry's list index.
            this.AEGame_Slide_List.Clear();
            if (this.AEGame_Data_List.Count > 0)
            {
                for (int i = 0; i < this.AEGame_Data_List.Count; i++)
                {
                    AEGame_Data aEGame_Data = this.AEGame_Data_List[i];

                    Slide slide = new Slide();
                    slide.Index = i;
                    slide.SlideWidth = this.AEGame_Slide_List_IntialWidth;
                    slide.SlideHeight = this.AEGame_Slide_List_IntialHeight;

                    if (i == 0)
                    {
                        slide.IntialPosition = this.AEGame_Slide_List_IntialPosition;
                    }
                    else
                    {
                        // Four slides per row. Every fourth slide starts a new row in the first
                        // column, 139 px (137 + 2) below the previous slide, and the others sit 12
                        // px right of the previous one. With origin (26, 106) and width 99, the
                        // columns fall at x 26, 137, 248 and 359, and slide 4 lands at (26, 245).
                        if (i % 4 == 0)
                        {
                            slide.IntialPosition = new Vector2(this.AEGame_Slide_List_IntialPosition.X, this.AEGame_Slide_List[i - 1].IntialPosition.Y + 137f + 2f);
                        }
                        else
                        {
                            slide.IntialPosition = new Vector2(this.AEGame_Slide_List[i - 1].IntialPosition.X + this.AEGame_Slide_List[i - 1].SlideWidth + 12f, this.AEGame_Slide_List[i - 1].IntialPosition.Y);
                        }
                    }

                    // Pic_Url always takes the coloured icon URL whatever the play state; only the
                    // texture below switches between coloured and gray.
                    slide.Pic_Url = aEGame_Data.AEGame_Icon;
                    // Icon textures are 86 by 86 and loaded online through LogicTexture2D. Until
                    // Logic_Texture2D is non-null, Draw skips the icon.
                    slide.WebTexture2D_Pic = new LogicTexture2D(86, 86, null, (AEGame)this.Context);
                    // A PlayState of 0 or more selects the coloured icon and a negative one the
                    // gray icon. The ID suffix here and the LogicUrl below switch together.
                    if (aEGame_Data.AEGame_PlayState >= 0)
                    {
                        slide.WebTexture2D_Pic.ID = ((aEGame_Data.AEGame_Id).ToString() + "_icon");
                    }
                    else
                    {
                        slide.WebTexture2D_Pic.ID = ((aEGame_Data.AEGame_Id).ToString() + "_grayicon");
                    }
                    slide.WebTexture2D_Pic.IsOnline = true;
                    slide.WebTexture2D_Pic.OnlineType = "AEGame";
                    if (aEGame_Data.AEGame_PlayState >= 0)
                    {
                        slide.WebTexture2D_Pic.LogicUrl = aEGame_Data.AEGame_Icon;
                    }
                    else
                    {
                        slide.WebTexture2D_Pic.LogicUrl = aEGame_Data.AEGame_Icon_Gray;
                    }
                    slide.WebTexture2D_Pic.Width = 86;
                    slide.WebTexture2D_Pic.Height = 86;
                    slide.WebTexture2D_Pic.LogicTexture2D_Intial();

                    this.AEGame_Slide_List.Add(slide);
                }
            }

            // Positions were already set above. This call repeats the same layout and recomputes
            // the scroll limit for the new slide count.
            this.aEGame_Slide_List_IntialPosition_Refresh();
        }

        #region Animation
        /// <summary>
        /// Resets the gesture state, including fling speed, so a new touch stops any glide in
        /// progress.
        /// </summary>
        public void AEGame_Animation_Imtial()
        {
            this.IsPressed_AEGame = false;
            this.IsMoved_AEGame = false;
            this.IsMoved_Flag_AEGame = false;
            this.IsMoved_Flag_Shift_AEGame = 0;
            this.IsMoved_Speed_AEGame = 0;
            this.IsReleased_AEGame = false;
        }
        #endregion

        /// <summary>
        /// AEGame_Slide_List_Pressed
        /// </summary>
        /// <param name="inAEGame_Slide_Pressed"></param>
        public void AEGame_Slide_List_Pressed(Slide inAEGame_Slide_Pressed)
        {
            this.AEGame_Slide_Pressed = inAEGame_Slide_Pressed;
        }

        /// <summary>
        /// AEGame_Slide_List_UnPressed
        /// </summary>
        public void AEGame_Slide_List_UnPressed()
        {
            // With the pressed slide cleared, the next release cannot open a game. Update calls
            // this once a drag passes 20 px.
            this.AEGame_Slide_Pressed = null;
        }

        /// <summary>
        /// AEGame_Slide_List_Select
        /// </summary>
        public void AEGame_Slide_List_Select()
        {
            // There is nothing to open when no slide was pressed at touch-down.
            if (this.AEGame_Slide_Pressed == null)
            {
                return;
            }

            // Index must point at an existing entry: with 3 entries, Index 2 passes (3 is not
            // below 3) and Index 3 returns.
            if (this.AEGame_Data_List == null ||
                this.AEGame_Data_List.Count <= 0 ||
                this.AEGame_Data_List.Count < this.AEGame_Slide_Pressed.Index + 1)
            {
                return;
            }

            //取得 AEGame_Data_List
            AEGame_Data aEGame_Data = null;
            // Any failure while reading the entry leaves aEGame_Data null, which the check below
            // turns into a silent return.
            try
            {
                aEGame_Data = this.AEGame_Data_List[this.AEGame_Slide_Pressed.Index];
            }
            catch (Exception)
            {

            }

            if (aEGame_Data == null)
            {
                return;
            }

            // Games open only while the client reports a logged-in connection; otherwise the tap
            // does nothing.
            if (!GameClient.IsConnectedLogined)
            {
                return;
            }

            // The URL is parsed as an Android intent URI with flags 0 and started from the game's
            // activity. An empty or null URL is skipped.
            if (!string.IsNullOrEmpty(aEGame_Data.AEGame_Url))
            {
                Intent intent = Android.Content.Intent.ParseUri(aEGame_Data.AEGame_Url, 0);
                Microsoft.Xna.Framework.Game.Activity.StartActivity(intent);
            }
        }
        #endregion
        #endregion

        #region AEGame Slide List

        /// <summary>
        /// 刷新AEGame_Slide_List_Refresh，使用於資料有變更
        /// </summary>
        public void aEGame_Slide_List_IntialPosition_Refresh()
        {
            // Recomputes every slide position with the same four-per-row rule used when slides are
            // built, then updates the scroll limit.
            if (this.AEGame_Slide_List != null)
            {
                if (this.AEGame_Slide_List.Count > 0)
                {
                    for (int i = 0; i < this.AEGame_Slide_List.Count; i++)
                    {
                        Slide slide = this.AEGame_Slide_List[i];

                        if (i == 0)
                        {
                            slide.IntialPosition = this.AEGame_Slide_List_IntialPosition;
                        }
                        else
                        {
                            if (i % 4 == 0)
                            {
                                slide.IntialPosition = new Vector2(this.AEGame_Slide_List_IntialPosition.X, this.AEGame_Slide_List[i - 1].IntialPosition.Y + 137f + 2f);
                            }
                            else
                            {
                                slide.IntialPosition = new Vector2(this.AEGame_Slide_List[i - 1].IntialPosition.X + this.AEGame_Slide_List[i - 1].SlideWidth + 12f, this.AEGame_Slide_List[i - 1].IntialPosition.Y);
                            }
                        }
                    }
                }
            }

            // The scroll limit depends on the last slide's position, so it must follow the layout
            // pass.
            this.aEGame_Slide_List_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// 刷新AEGame_Slide_List_Position_Y_Shift_Max，每個Slide的起始點位置都會變動，最後一筆AEGame_Slide_List起始點 - 第一筆AEGame_Slide_List起始點。
        /// </summary>
        public void aEGame_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            // The limit is the content height (top of first slide to bottom of last) minus 426,
            // floored at 0. With 16 slides the last sits in row 3 at y 523, giving 523 - 106 + 99
            // = 516 and a limit of 90. With 10 slides the height is 377, less than 426, so the
            // limit is 0.
            this.AEGame_Slide_List_Position_Y_Shift_Max = 0;

            if (this.AEGame_Slide_List != null)
            {
                if (this.AEGame_Slide_List.Count > 0)
                {
                    this.AEGame_Slide_List_Position_Y_Shift_Max = this.AEGame_Slide_List[this.AEGame_Slide_List.Count - 1].IntialPosition.Y - this.AEGame_Slide_List[0].IntialPosition.Y + this.AEGame_Slide_List[this.AEGame_Slide_List.Count - 1].SlideHeight;
                }
            }

            // The 426 equals the height of the scissor band in Draw, which starts at y 76.
            this.AEGame_Slide_List_Position_Y_Shift_Max = this.AEGame_Slide_List_Position_Y_Shift_Max - 426;   //實際畫面顯示內容高度為426。

            if (this.AEGame_Slide_List_Position_Y_Shift_Max <= 0)
            {
                this.AEGame_Slide_List_Position_Y_Shift_Max = 0;
            }

        }

        #endregion
        
        #region Handle Input
        /// <summary>
        /// Only records touch state; the scroll shift itself is moved in Update. IsSelectedEntry is
        /// shared by all touches in one call, so once one touch presses an entry or opens a game,
        /// later touches in the same call cannot do so.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool IsSelectedEntry = false;
            
            bool retValue = base.HandleInput(input);

            //Android Touch            
            foreach (TouchLocation location in input.TouchState)
            {
                Vector2 vector2 = Vector2.Transform(location.Position, Matrix.Invert(TransformMatrix));
               
                // Holds the same transformed point as vector2; touchPoint is its integer form for
                // Rectangle.Contains.
                Vector2 touchPosition = Vector2.Transform(location.Position, Matrix.Invert(TransformMatrix));
                Point touchPoint = new Point((int)touchPosition.X, (int)touchPosition.Y);
                
                switch (location.State)
                {
                    case TouchLocationState.Pressed:
                        // Touch-down starts a scroll gesture only outside popup mode and strictly
                        // between y 76 and 800, below the header area.
                        if (!this.isPop && vector2.Y > 76 && vector2.Y < 800)
                        {
                            this.AEGame_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            this.AEGame_Slide_List_Position_Y_Shift_Enable = false;
                        }

                        if (this.AEGame_Slide_List_Position_Y_Shift_Enable)
                        {
                            // Resetting before marking Pressed zeroes the fling speed, so touching
                            // a gliding grid stops it.
                            this.AEGame_Animation_Imtial();
                            this.IsPressed_AEGame = true;
                        }

                        if (!this.isPop)
                        {
                            if (vector2.Y >= 76 && vector2.Y <= 800)
                            {
                                if (this.AEGame_Slide_List != null)
                                {
                                    if (this.AEGame_Slide_List.Count > 0)
                                    {
                                        for (int i = 0; i < this.AEGame_Slide_List.Count; i++)
                                        {
                                            Slide slide = this.AEGame_Slide_List[i];

                                            // Only slides whose scrolled top lies between 7 (106 -
                                            // 99) and 800 are hit-tested. The first match becomes
                                            // the pressed slide.
                                            if ((slide.IntialPosition.Y - this.AEGame_Slide_List_Position_Y_Shift) >= (this.AEGame_Slide_List_IntialPosition.Y - this.AEGame_Slide_List_IntialHeight) && (slide.IntialPosition.Y - this.AEGame_Slide_List_Position_Y_Shift) <= 800)
                                            {
                                                // The slide is passed as its on-screen centre
                                                // (top-left minus the scroll shift, plus half its
                                                // size) with its width and height. Example: slide 1
                                                // at (137, 106) with shift 50 gives a centre of
                                                // (186.5, 105.5).
                                                if (Config.isPointInRectangle((slide.IntialPosition - new Vector2(0, this.AEGame_Slide_List_Position_Y_Shift) + new Vector2((float)slide.SlideWidth, (float)slide.SlideHeight) / 2), 0, slide.SlideWidth, slide.SlideHeight, vector2))
                                                {
                                                    this.AEGame_Slide_Pressed = slide;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        
                        if (!this.isPop)
                        {
                            if (!IsSelectedEntry)
                            {
                                for (int i = 0; i < this.menuEntries.Count; i++)
                                {
                                    MenuEntry menuEntry = this.menuEntries[i];
                                    // Hidden entries and entries whose Type is "Disable" cannot be
                                    // pressed. The first entry hit gets isPressed, plays the click
                                    // sound and triggers input.Clear().
                                    if ((menuEntry.IsVisible) && !(menuEntry.Type == "Disable"))
                                    {
                                        Rectangle hitBounds = menuEntry.HitBounds;
                                        if (hitBounds.Contains(touchPoint))
                                        {
                                            input.Clear();
                                            IsSelectedEntry = true;
                                            menuEntry.isPressed = true;
                                            this.MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In popup mode only the popup entries can be pressed; the page
                            // entries are skipped.
                            if (!IsSelectedEntry)
                            {
                                for (int i = 0; i < this.menuEntries_Pop.Count; i++)
                                {
                                    MenuEntry menuEntry = this.menuEntries_Pop[i];
                                    if ((menuEntry.IsVisible) && !(menuEntry.Type == "Disable"))
                                    {
                                        Rectangle hitBounds = menuEntry.HitBounds;
                                        if (hitBounds.Contains(touchPoint))
                                        {
                                            input.Clear();
                                            IsSelectedEntry = true;
                                            menuEntry.isPressed = true;
                                            this.MenuEntry_Sound();
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Both positions are set to the touch-down point, so the first Update
                        // after it sees no drag distance.
                        this.LocationPosition = vector2;
                        this.PreLocationPosition = this.LocationPosition;

                        break;


                    case TouchLocationState.Moved:

                        // A move keeps scrolling active only while the finger stays inside the
                        // band. Leaving it turns scrolling off and lets Update run the glide and
                        // spring-back.
                        if (!this.isPop && vector2.Y >= 76 && vector2.Y <= 800)
                        {
                            this.AEGame_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            this.AEGame_Slide_List_Position_Y_Shift_Enable = false;
                        }

                        if (this.AEGame_Slide_List_Position_Y_Shift_Enable)
                        {
                            this.IsMoved_AEGame = true;
                            this.IsReleased_AEGame = false;
                        }
                        
                        // PreLocationPosition is left alone here; Update measures the drag from it
                        // and then brings it up to date.
                        this.LocationPosition = vector2;

                        break;


                    case TouchLocationState.Released:
                        //Click
                        this.IsReleased_AEGame = true;

                        if (!IsSelectedEntry)
                        {
                            if (!this.isPop)
                            {
                                if (this.AEGame_Slide_Pressed != null)
                                {
                                    // A tap opens the game only if the finger lifts inside the
                                    // same slide it pressed, at the current scroll shift. The
                                    // pressed slide is cleared either way.
                                    if (Config.isPointInRectangle((this.AEGame_Slide_Pressed.IntialPosition - new Vector2(0, this.AEGame_Slide_List_Position_Y_Shift) + new Vector2((float)this.AEGame_Slide_Pressed.SlideWidth, (float)this.AEGame_Slide_Pressed.SlideHeight) / 2), 0, this.AEGame_Slide_Pressed.SlideWidth, this.AEGame_Slide_Pressed.SlideHeight, vector2))
                                    {
                                        this.AEGame_Slide_List_Select();
                                        IsSelectedEntry = true;
                                    }
                                }
                                this.AEGame_Slide_Pressed = null;
                            }
                        }


                        #region DisplayPage MenuEntry
                        // An entry becomes selected only if it was pressed at touch-down and the
                        // finger lifts inside it; every other entry is reset with IntialMenuEntry.
                        // The loop stops at the selected entry, so entries after it are not reset
                        // on that release.
                        for (int i = 0; i < this.menuEntries.Count; i++)
                        {
                            MenuEntry menuEntry = this.menuEntries[i];
                            Rectangle hitBounds = menuEntry.HitBounds;

                            if (hitBounds.Contains(touchPoint))
                            {
                                if (!(menuEntry.isSelected) && menuEntry.isPressed)
                                {
                                    input.Clear();
                                    this.OnSelectEntry(i);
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
                        
                        #region Pop MenuEntry  

                        #region DisplayPage MenuEntry
                        // The popup entries follow the same rule, and this pass runs whether or
                        // not isPop is set.
                        for (int i = 0; i < this.menuEntries_Pop.Count; i++)
                        {
                            MenuEntry menuEntry = this.menuEntries_Pop[i];
                            Rectangle hitBounds = menuEntry.HitBounds;

                            if (hitBounds.Contains(touchPoint))
                            {
                                if (!(menuEntry.isSelected) && menuEntry.isPressed)
                                {
                                    input.Clear();
                                    this.OnSelectEntry_Pop(i);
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

                        #endregion

                        this.LocationPosition = vector2;

                        break;
                }
            }

            return retValue;
        }
        #endregion

        #region OnCancel
        protected void OnCancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Back leads to HomeScreen when this screen was opened as a popup and to SocialScreen
            // otherwise.
            if (this.IsScreenPopUp)
            {
                Navigate(new HomeScreen());
            }
            else
            {
                Navigate(new SocialScreen());
            }
        }
        #endregion
        
        #region System Methods
        /// <summary>
        /// Navigates to HomeScreen; its (sender, EventArgs) signature fits an EventHandler
        /// subscription.
        /// </summary>
        private void CloseMenuEntry_Selected(object sender, EventArgs e)
        {
            //SetNextScreenWithNavigate
            Navigate(new HomeScreen());
        }

        /// <summary>
        /// Runs after HandleInput each frame. It applies a pending data refresh, turns the frame's
        /// drag into scroll shift and fling speed, and glides and springs back when the finger is
        /// up. It then updates all menu entries and finally copies LocationPosition into
        /// PreLocationPosition.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            #region AEGame
            // Rebuilding here, in the screen's own update, means other code only has to set the
            // flag to request it.
            if (this.AEGame_Data_List_IsRefresh)
            {
                this.AEGame_Data_List_Refresh();
            }

            #region Process Summation
            // Scrolling is re-enabled or disabled from the last touch position, so once the finger
            // lifts outside the band or popup mode is on, the glide branch below runs.
            if (this.isPop == false && LocationPosition.Y > 76 && LocationPosition.Y < 800)
            {
                this.AEGame_Slide_List_Position_Y_Shift_Enable = true;
            }
            else
            {
                this.AEGame_Slide_List_Position_Y_Shift_Enable = false;
            }

            if (this.AEGame_Slide_List_Position_Y_Shift_Enable)
            {
                if (this.IsMoved_AEGame)
                {
                    if (this.LocationPosition.Y != this.PreLocationPosition.Y)
                    {
                        // The sign is flipped so that dragging upward (Y decreasing) increases the
                        // shift and scrolls the grid up.
                        this.IsMoved_Flag_Shift_AEGame += (this.LocationPosition.Y - this.PreLocationPosition.Y) * -1;

                        // Once the accumulated drag passes 20 px in either direction, the gesture
                        // counts as a scroll and the pressed slide is released, so lifting the
                        // finger will not open a game. The flag keeps this from repeating.
                        if (Math.Abs(this.IsMoved_Flag_Shift_AEGame) > 20)
                        {
                            if (this.IsMoved_Flag_AEGame == false)
                            {
                                this.IsMoved_Flag_AEGame = true;

                                this.AEGame_Slide_List_UnPressed();
                            }
                        }

                        this.AEGame_Slide_List_Position_Y_Shift += (this.LocationPosition.Y - this.PreLocationPosition.Y) * -1;
                        // Speed is the frame's drag per second divided by 1.2: a 10 px upward drag
                        // in a 16 ms frame gives 10 / (0.016 × 1.2), about 521 px/s. It is clamped
                        // to ±1600, and below 200 in size it is zeroed so slow drags do not glide.
                        // A zero-millisecond frame divides by zero, and the clamp caps the
                        // resulting infinity at 1600.
                        this.IsMoved_Speed_AEGame = Convert.ToSingle(((this.LocationPosition.Y - this.PreLocationPosition.Y) * -1) / (elapsedTime.Milliseconds * 0.001 * 1.2));
                        if (this.IsMoved_Speed_AEGame > 1600)
                        {
                            this.IsMoved_Speed_AEGame = 1600;
                        }
                        if (this.IsMoved_Speed_AEGame < -1600)
                        {
                            this.IsMoved_Speed_AEGame = -1600;
                        }
                        if (Math.Abs(this.IsMoved_Speed_AEGame) < 200)
                        {
                            this.IsMoved_Speed_AEGame = 0;
                        }
                    }
                    // While dragging, the shift may overshoot by up to 100 px past either end,
                    // from -100 to Y_Shift_Max + 100.
                    if (this.AEGame_Slide_List_Position_Y_Shift < -100)
                    {
                        this.AEGame_Slide_List_Position_Y_Shift = -100;
                    }
                    if (this.AEGame_Slide_List_Position_Y_Shift > this.AEGame_Slide_List_Position_Y_Shift_Max + 100)
                    {
                        this.AEGame_Slide_List_Position_Y_Shift = this.AEGame_Slide_List_Position_Y_Shift_Max + 100;
                    }
                }
            }

            // Glide and spring-back run after release, or whenever scrolling is disabled.
            if ((this.IsReleased_AEGame) || (this.AEGame_Slide_List_Position_Y_Shift_Enable == false))
            {
                // Speed decays toward zero by 200 px/s every second, so a glide at 521 px/s stops
                // after about 2.6 s.
                if (this.IsMoved_Speed_AEGame > 0)
                {
                    this.IsMoved_Speed_AEGame -= Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (this.IsMoved_Speed_AEGame < 0)
                    {
                        this.IsMoved_Speed_AEGame = 0;
                    }
                }
                else if (this.IsMoved_Speed_AEGame < 0)
                {
                    this.IsMoved_Speed_AEGame += Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (this.IsMoved_Speed_AEGame > 0)
                    {
                        this.IsMoved_Speed_AEGame = 0;
                    }
                }

                // The shift moves by speed times frame seconds: at 521 px/s, a 16 ms frame moves
                // about 8.3 px.
                this.AEGame_Slide_List_Position_Y_Shift += Convert.ToSingle((this.IsMoved_Speed_AEGame) * (elapsedTime.Milliseconds * 0.001));
                // When over-scrolled past the top (shift below 0), any speed pushing further up is
                // dropped. The shift then returns toward 0 at 200 px/s and stops exactly at 0, so
                // from -100 this takes half a second.
                if (this.AEGame_Slide_List_Position_Y_Shift < 0)
                {
                    if (this.IsMoved_Speed_AEGame < 0)
                    {
                        this.IsMoved_Speed_AEGame = 0;
                    }

                    this.AEGame_Slide_List_Position_Y_Shift += Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (this.AEGame_Slide_List_Position_Y_Shift > 0)
                    {
                        this.AEGame_Slide_List_Position_Y_Shift = 0;
                    }
                }
                // Past the bottom limit the same happens in reverse, and the shift settles exactly
                // on Y_Shift_Max.
                if (this.AEGame_Slide_List_Position_Y_Shift > this.AEGame_Slide_List_Position_Y_Shift_Max)
                {
                    if (this.IsMoved_Speed_AEGame > 0)
                    {
                        this.IsMoved_Speed_AEGame = 0;
                    }

                    this.AEGame_Slide_List_Position_Y_Shift -= Convert.ToSingle((elapsedTime.Milliseconds * 0.001) * 200);
                    if (this.AEGame_Slide_List_Position_Y_Shift < this.AEGame_Slide_List_Position_Y_Shift_Max)
                    {
                        this.AEGame_Slide_List_Position_Y_Shift = this.AEGame_Slide_List_Position_Y_Shift_Max;
                    }
                }
            }

            #endregion

            #endregion


            // Both lists of menu entries update every frame, whether or not the popup is shown.
            for (int i = 0; i < this.menuEntries.Count; i++)
            {
                this.menuEntries[i].Update(elapsedTime, totalTime);
            }


            for (int i = 0; i < this.menuEntries_Pop.Count; i++)
            {
                this.menuEntries_Pop[i].Update(elapsedTime, totalTime);
            }

            // Done last so the next frame measures only new finger movement; the Moved case in
            // HandleInput leaves this value alone.
            this.PreLocationPosition = this.LocationPosition;
        }

        /// <summary>
        /// Draws in four passes: background and header with Config.MatrixDisplay, the slide grid
        /// clipped by a scissor rectangle, the page menu entries, and in popup mode the loading
        /// strip and popup entries.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            #region Draw Background

            //Draw Background

            spriteBatch.Draw(blank, ((new Vector2(480F, 800F)) / 2), new Rectangle(0, 0, 480, 800), Color_BgNormal, 0, (new Vector2(480F, 800F)) / 2, Config.Scale, SpriteEffects.None, 0);

            spriteBatch.Draw(Title_bg, new Vector2(0, 0), new Rectangle(0, 0, Title_bg.Width, Title_bg.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0F, 0F), Config.Scale, SpriteEffects.None, 0);

            spriteBatch.Draw(Title_Icon, new Vector2(20, 16), new Rectangle(0, 0, Title_Icon.Width, Title_Icon.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0f, 0f), Config.Scale, SpriteEffects.None, 0);
            // The header text is drawn at scale 1, while the sprites around it use Config.Scale.
            spriteBatch.DrawString(Arial_31_Font, "Social Games", new Vector2(82f, 14f), Microsoft.Xna.Framework.Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 1f);

            #endregion
            spriteBatch.End();

            // Clips the grid to layout y 76 to 502 (76 + 426), scaled to screen pixels by
            // AEGame.min and Config.widthMin. Slides scrolled under the header or below the band
            // are cut off.
            spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(0, (int)(76f * AEGame.min), (int)(480f * Config.widthMin), (int)(426f * AEGame.min));

            #region AEGame
            // The scissor rectangle only clips when the rasterizer state enables the scissor test.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, this.TransformMatrix);

            #region Draw AEGame_Slide_List
            if (this.AEGame_Slide_List != null)
            {
                if (this.AEGame_Slide_List.Count > 0)
                {
                    for (int i = 0; i < this.AEGame_Slide_List.Count; i++)
                    {
                        AEGame_Data aEGame_Data = this.AEGame_Data_List[i];
                        Slide slide = this.AEGame_Slide_List[i];


                        bool IsSlideSelected = false;
                        // A slide is highlighted only while it is the pressed slide.
                        if (slide == this.AEGame_Slide_Pressed)
                        {
                            if (this.AEGame_Slide_Pressed != null)
                            {
                                IsSlideSelected = true;
                            }
                        }

                        Vector2 slidePosition = slide.IntialPosition - new Vector2(0, this.AEGame_Slide_List_Position_Y_Shift);
                        // Slides wholly above the band (top under 76 - 99 = -23) or starting below
                        // 800 are skipped; slides partly inside are cut by the scissor.
                        if (slidePosition.Y >= 76 - this.AEGame_Slide_List_IntialHeight && slidePosition.Y <= 800)
                        {
                            if (IsSlideSelected)
                            {
                                spriteBatch.Draw(blank, slidePosition, new Rectangle(0, 0, slide.SlideWidth, slide.SlideHeight), this.Color_SlideBgPressed, 0, new Vector2(0F, 0F), Config.Scale, SpriteEffects.None, 0);
                            }
                            if (slide.WebTexture2D_Pic.Logic_Texture2D != null)
                            {
                                // The icon is drawn at 86 by 86 with its origin at the texture
                                // centre. Its centre therefore lands at (x + 49, y + 48) of the
                                // slide, since 99 / 2 is integer division.
                                spriteBatch.Draw(slide.WebTexture2D_Pic.Logic_Texture2D, new Rectangle(Convert.ToInt32(slidePosition.X + slide.SlideWidth / 2), Convert.ToInt32(slidePosition.Y + 48f), 86, 86), new Rectangle(0, 0, slide.WebTexture2D_Pic.Logic_Texture2D.Width, slide.WebTexture2D_Pic.Logic_Texture2D.Height), Microsoft.Xna.Framework.Color.White, 0f, new Vector2((float)slide.WebTexture2D_Pic.Logic_Texture2D.Width, (float)slide.WebTexture2D_Pic.Logic_Texture2D.Height) / 2, SpriteEffects.None, 0);
                            }
                        }
                    }
                }
            }
            #endregion
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            #region Draw Control MenuEntry
            for (int i = 0; i < this.menuEntries.Count; i++)
            {
                MenuEntry menuEntry = this.menuEntries[i];

                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }
            #endregion


            spriteBatch.End();

            #region Draw Pop MenuEntry  

            if (this.isPop)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

                //Draw Loading
                if (this.isPop_Loading)
                {
                    // The loading animation advances inside Draw: once more than 100 ms have
                    // gathered it moves to the next of eight frames, wrapping from 7 back to 0.
                    this.isPop_Loading_loading_delay += elapsedTime.Milliseconds;
                    if (this.isPop_Loading_loading_delay > 100)
                    {
                        this.isPop_Loading_loading_delay = 0;
                        this.isPop_Loading_loading_index += 1;
                        if (this.isPop_Loading_loading_index > 7)
                        {
                            this.isPop_Loading_loading_index = 0;
                        }
                    }

                    // bg_pop_loading is a horizontal strip of eight equal frames, and the source
                    // rectangle picks the current one. Example: a 320 px strip gives 40 px frames,
                    // and frame 3 starts at x 120.
                    spriteBatch.Draw(this.bg_pop_loading, new Vector2(204f, 449f), new Rectangle(Convert.ToInt32((this.bg_pop_loading.Width / 8f) * this.isPop_Loading_loading_index), 0, (this.bg_pop_loading.Width / 8), this.bg_pop_loading.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0f, 0f), Config.Scale, SpriteEffects.None, 0f);
                }

                // Popup entries are drawn last, above the loading strip and everything else.
                for (int i = 0; i < this.menuEntries_Pop.Count; i++)
                {
                    MenuEntry menuEntry = this.menuEntries_Pop[i];
                    menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
                }

                spriteBatch.End();
            }
            #endregion            

            #endregion


            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
        #endregion
    }
}
