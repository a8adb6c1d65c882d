/*
 * Shows the player's gifts as a scrollable grid of three slides per row, each with an online
 * picture and a name, and opens GiftListScreen for the gift the player taps. LoadContent registers
 * the screen in GameClient.giftsScreen and raises the refresh flag. The first Update after login
 * then shows a loading pop-up and either asks the server for the list through
 * Config.gameClient.Gift_List or builds the slides at once; OnGifts_List_Refresh is the public
 * call that dismisses the pop-up and rebuilds the grid. HandleInput stores each touch in logical
 * coordinates, and Update turns the change between frames into a scroll offset, a fling speed that
 * decays, and an elastic return to the ends. Draw clips the grid to a scissor rectangle, draws the
 * close button and the pop-up layer on top, and counts down the loading timeout.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA.Graphics;
using RallaVia;
using RallaVia.GameClients;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace BravaRa
{
    public class GiftsScreen : GameScreen
    {
        public SpriteFont MSSansSerif_16_Font;
        public SpriteFont MSSansSerif_20_Font;
        public SpriteFont MSSansSerif_28_Font;
        public Texture2D Blank;
        public Texture2D bg;
        public Texture2D btn_off;
        public Texture2D btn_off_on;
        public Texture2D btn_alcohol;
       

        /// <summary>
        /// Buttons of the main layer. HandleInput hit-tests them on press only while no pop-up is
        /// shown, but on release they are always checked.
        /// </summary>
        List<MenuEntry> menuEntries;
        MenuEntry CloseMenuEntry;
        /// <summary>
        /// While isPop is true, drags never scroll and slides cannot be pressed; only
        /// menuEntries_Pop take presses.
        /// </summary>
        public bool isPop;
        public bool isPop_Loading;
        /// <summary>
        /// Loading timeout in milliseconds. Draw counts it down rather than Update, and dismisses
        /// the pop-up when it reaches zero or below.
        /// </summary>
        public int isPop_Loading_Delay;
        public Texture2D bg_pop_loading;
        List<MenuEntry> menuEntries_Pop;
        /// <summary>
        /// Current frame (0 to 7) of the loading sprite sheet and the milliseconds gathered toward
        /// the next frame; Draw advances both.
        /// </summary>
        int isPop_Loading_loading_index;
        int isPop_Loading_loading_delay;
		
		/// <summary>
		/// Set in LoadContent and cleared by Gifts_List_Refresh only once a refresh really starts,
		/// so Update keeps retrying until the client is logged in.
		/// </summary>
		public bool Gifts_List_IsRefresh;
        public List<Slide> Gifts_Slide_List;
        /// <summary>
        /// Layout origin, size and spacing of the slides, all in logical pixels, as set in
        /// LoadContent.
        /// </summary>
        public Vector2 Gifts_Slide_List_IntialPosition;
        public int Gifts_Slide_List_IntialWidth;
        public int Gifts_Slide_List_IntialHeight;
        public bool Gifts_Slide_List_Position_Y_Shift_Enable;
        /// <summary>
        /// Scroll offset in logical pixels, subtracted from the Y of every slide when it is
        /// hit-tested and drawn; 0 shows the first row at its layout position.
        /// </summary>
        public float Gifts_Slide_List_Position_Y_Shift;
        /// <summary>
        /// Largest resting scroll offset, from Gifts_Slide_List_Position_Y_Shift_Max_Refresh; while
        /// dragging the offset may exceed it by 100 before being held.
        /// </summary>
        public float Gifts_Slide_List_Position_Y_Shift_Max;
        public bool IsPressed_Gifts;
        public bool IsMoved_Gifts;
        public bool IsMoved_Flag_Gifts;
        /// <summary>
        /// Total drag distance since the press. Once its magnitude passes 20 the pressed slide is
        /// dropped, so a drag never counts as a tap.
        /// </summary>
        public float IsMoved_Flag_Shift_Gifts;
        /// <summary>
        /// Fling speed in logical pixels per second, positive when the content moves up, kept
        /// within ±1600 and set to 0 below 200.
        /// </summary>
        public float IsMoved_Speed_Gifts;
        public bool IsReleased_Gifts;
        /// <summary>
        /// Touch positions in logical coordinates; Update scrolls by their Y difference, then
        /// copies LocationPosition into PreLocationPosition at the end of each frame.
        /// </summary>
        public Vector2 PreLocationPosition;
        public Vector2 LocationPosition;
        public Color Color_SlideBgPressed = new Color(91, 158, 245);
        public Color Color_SlideNameNormal = new Color(255, 255, 255);
        public Color Color_SlidePressed = new Color(255, 255, 255);
        /// <summary>
        /// Slide under the finger since the press. Draw highlights it, and a release that is still
        /// inside it opens that gift.
        /// </summary>
        public Slide Gifts_Slide_Pressed;
        public GiftsScreen()
        {
            this.Name = "GiftsScreen";
            this.Orientation = DisplayOrientation.Portrait;
        }
        /// <summary>
        /// Sets up fonts, textures, the close button, the empty pop-up layer and the scroll state.
        /// IntialPop must run after menuEntries_Pop is created because it clears that list.
        /// </summary>
        protected override void LoadContent()
        {
            Config.isSociaScreen = true;
            base.LoadContent();
            this.AccelerometerEnabled = false;
            
            MSSansSerif_16_Font = LoadSync<SpriteFont>("MSSansSerif_16_Font", "Fonts\\Social\\MSSansSerif_16");
            MSSansSerif_20_Font = LoadSync<SpriteFont>("MSSansSerif_20_Font", "Fonts\\Social\\MSSansSerif_20");
            MSSansSerif_28_Font = LoadSync<SpriteFont>("MSSansSerif_28_Font", "Fonts\\Social\\MSSansSerif_28");
            Blank = LoadSync<Texture2D>("blank", "Textures\\Social\\Common\\blank");
            bg = LoadSync<Texture2D>("bg", "Textures\\Social\\Gifts\\bg");
            btn_off = LoadSync<Texture2D>("btn_off", "Textures\\Social\\Gifts\\btn_off");
            btn_off_on = LoadSync<Texture2D>("btn_off_on", "Textures\\Social\\Gifts\\btn_off_on");
            btn_alcohol = LoadSync<Texture2D>("btn_alcohol", "Textures\\Social\\Gifts\\btn_alcohol");
            menuEntries = new List<MenuEntry>();

            CloseMenuEntry = new MenuEntry(btn_off);
            CloseMenuEntry.Name = "CloseMenuEntry";
            CloseMenuEntry.Texture_Item = btn_off;
            CloseMenuEntry.Texture_AlternateItem = btn_off_on;
            CloseMenuEntry.AlternateTime = 60;
            // Position is the button centre, because the origin is half the texture size.
            CloseMenuEntry.Position = new Vector2(449, 143);
            CloseMenuEntry.Origin_Position = new Vector2(btn_off.Width, btn_off.Height) / 2;
            CloseMenuEntry.Selected += CloseMenuEntry_Selected;
            AddMenuEntry(CloseMenuEntry);
			
			bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");
            menuEntries_Pop = new List<MenuEntry>();
            // Starts with no pop-up; the first refresh in Update opens the loading one.
            IntialPop();

            BackKeyPressed += OnCancel;

            // Makes this instance reachable through GameClient; UnloadContent clears the reference
            // again.
            GameClient.giftsScreen = this;
            Gifts_List_IsRefresh = true;
            Gifts_Slide_List = new List<Slide>();
            Gifts_Slide_List_IntialPosition = new Vector2(46, 213);
            Gifts_Slide_List_IntialWidth = 116;
            Gifts_Slide_List_IntialHeight = 148;
            Gifts_Slide_List_Position_Y_Shift_Enable = false;
            Gifts_Slide_List_Position_Y_Shift = 0;
            Gifts_Slide_List_Position_Y_Shift_Max = 0;
            IsPressed_Gifts = false;
            IsMoved_Gifts = false;
            IsMoved_Flag_Gifts = false;
            IsMoved_Flag_Shift_Gifts = 0;
            IsMoved_Speed_Gifts = 0;
            IsReleased_Gifts = false;
            PreLocationPosition = new Vector2(0, 0);
            LocationPosition = new Vector2(0, 0);

            Config.isSociaScreen = true;
            // HandleInput inverts this matrix to map screen touches into the same logical space
            // the layout numbers use.
            TransformMatrix = Config.MatrixDisplay;
        }
        /// <summary>
        /// Drops the GameClient reference before the base unload, then asks the host context to
        /// show the ad at Config.referenceAdPositionName.
        /// </summary>
        public override void UnloadContent()
        {
            GameClient.giftsScreen = null;
            base.UnloadContent();
            (Context as MelralixSlotsOnline).SetAd(Config.referenceAdPositionName);
        }
        public void MenuEntry_Sound()
        {
            AudioManager.Current.PlaySoundEffect("button_click");
        }
        /// <summary>
        /// Ignores an entry that is already in the list, so each button is hit-tested and drawn
        /// once per loop.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }
        /// <summary>
        /// Resets the entry's press state before removing it, so a later re-add starts unpressed.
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
        /// entryIndex must be a valid index into menuEntries; HandleInput passes the loop index of
        /// the entry under the released finger.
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
        /// Same rules as AddMenuEntry, for the buttons shown only while the pop-up is up.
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
        /// Hides the pop-up and its loading animation and removes every pop-up button. It serves
        /// both as the initial state and as the end of the loading pop-up, whether by timeout or by
        /// OnGifts_List_Refresh.
        /// </summary>
        public void IntialPop()
        {
            isPop = false;
            isPop_Loading = false;
            isPop_Loading_Delay = 0;      
            menuEntries_Pop.Clear();
        }


		/// <summary>
		/// Runs at most once per raised refresh flag, and only when logged in; if not logged in it
		/// returns with the flag still set, so the next Update tries again. With an empty or
		/// missing list it requests one from the server and leaves the loading pop-up up until the
		/// 6000 ms timeout or a call to OnGifts_List_Refresh; otherwise it builds the grid at once.
		/// </summary>
		public void Gifts_List_Refresh(){
			if (!Gifts_List_IsRefresh) {
				return;
			}
			if (!GameClient.IsConnectedLogined) {
				return;
			}
			Gifts_List_IsRefresh = false;
			LoadingPop();

			if (GameClient.Gifts_List == null || GameClient.Gifts_List.Count <= 0) {
				Config.gameClient.Gift_List ();
				return;
			}
			OnGifts_List_Refresh ();
		}


		/// <summary>
		/// Dismisses any pop-up and rebuilds the slides from the current GameClient.Gifts_List.
		/// </summary>
		public void OnGifts_List_Refresh(){
			IntialPop();
			Gifts_Slide_List_Intial();
		}

		/// <summary>
		/// Rebuilds one slide per gift in list order, with Index matching the gift's list position.
		/// Item a sits in column a % 3. Worked example: item 0 at (46, 213); item 1 at x = 46 + 116
		/// + 20 = 182; item 2 at 318; item 3 goes back to x = 46 with y = 213 + 156 = 369. A null
		/// list returns early and keeps the old slides.
		/// </summary>
		public void Gifts_Slide_List_Intial(){
			if (GameClient.Gifts_List == null) {
				return;
			}
			Gifts_Slide_List.Clear ();
			if (GameClient.Gifts_List.Count > 0) {
				for (int a = 0; a < GameClient.Gifts_List.Count; a++) {
					Gifts t_Gifts = GameClient.Gifts_List [a];
					Slide t_Slide = new Slide ();
					t_Slide.Index = a;
					t_Slide.SlideWidth = Gifts_Slide_List_IntialWidth;
					t_Slide.SlideHeight = Gifts_Slide_List_IntialHeight;

					if (a == 0) {
						t_Slide.IntialPosition = Gifts_Slide_List_IntialPosition;
					} else {
						if (a % 3 == 0) {
							t_Slide.IntialPosition = new Vector2 (Gifts_Slide_List_IntialPosition.X, Gifts_Slide_List [a - 1].IntialPosition.Y + 156);
						} else {
							t_Slide.IntialPosition = new Vector2 (Gifts_Slide_List [a - 1].IntialPosition.X + Gifts_Slide_List [a - 1].SlideWidth + 20, Gifts_Slide_List [a - 1].IntialPosition.Y);
						}
					}
					// Any exception while reading the picture field is swallowed and leaves
					// Pic_Url at the new Slide's value.
					try{
						t_Slide.Pic_Url = t_Gifts.Gifts_Pic;
					}catch(Exception exception){
					}
					// The 104 by 104 picture is set up as an online texture identified by the gift
					// name. LogicTexture2D_Intial is called only after LogicUrl and size are set.
					t_Slide.WebTexture2D_Pic = new LogicTexture2D (104, 104, null, this.Context as AEGame);
					t_Slide.WebTexture2D_Pic.ID = t_Gifts.Gifts_Name;
					t_Slide.WebTexture2D_Pic.IsOnline = true;
					t_Slide.WebTexture2D_Pic.OnlineType = "GiftsPic";
					t_Slide.WebTexture2D_Pic.LogicUrl = t_Slide.Pic_Url;
					t_Slide.WebTexture2D_Pic.Width = 104;
					t_Slide.WebTexture2D_Pic.Height = 104;
					t_Slide.WebTexture2D_Pic.LogicTexture2D_Intial ();

					Gifts_Slide_List.Add (t_Slide);
				}
			}
							
			// Lays out the positions a second time and updates the scroll limit for the new slide
			// count.
			Gifts_Slide_List_IntialPosition_Refresh ();
		}


        /// <summary>
        /// Clears every gesture flag and the fling speed. It is called on each press inside the
        /// scroll band, so touching the list stops a running fling.
        /// </summary>
        public void RoomGroup_Animation_Imtial()
        {
            IsPressed_Gifts = false;
            IsMoved_Gifts = false;
            IsMoved_Flag_Gifts = false;
            IsMoved_Flag_Shift_Gifts = 0;
            IsMoved_Speed_Gifts = 0;
            IsReleased_Gifts = false;
        }
        public void Gifts_Slide_List_Pressed(Slide inGifts_Slide_Pressed)
        {
            Gifts_Slide_Pressed = inGifts_Slide_Pressed;
        }
        public void Gifts_Slide_List_UnPressed()
        {
            Gifts_Slide_Pressed = null;
        }


        /// <summary>
        /// Opens the detail screen for the pressed slide. It returns without doing anything when no
        /// slide is pressed, when the slide's Index is outside GameClient.Gifts_List (Count &lt;
        /// Index + 1), when that item is null, or when not logged in. The chosen index is handed
        /// over through GameClient.Gifts_List_Select before GiftListScreen is constructed and this
        /// screen exits.
        /// </summary>
        public void Gifts_Slide_List_Select()
        {
            if (Gifts_Slide_Pressed == null)
            {
                return;
            }
            if (GameClient.Gifts_List == null || GameClient.Gifts_List.Count <= 0 || GameClient.Gifts_List.Count < Gifts_Slide_Pressed.Index + 1)
            {
                return;
            }
            Gifts t_Gifts = null;
            try
            {
                t_Gifts = GameClient.Gifts_List[Gifts_Slide_Pressed.Index];
            }
            catch (Exception exception)
            {
            }
            if (t_Gifts == null)
            {
                return;
            }
            if (!GameClient.IsConnectedLogined)
            {
                return;
            }

            GameClient.Gifts_List_Select = Gifts_Slide_Pressed.Index;
            new GiftListScreen();
            this.ExitScreen();
        }


        /// <summary>
        /// Applies the same three-column layout rule as Gifts_Slide_List_Intial to slides that
        /// already exist, then recomputes the scroll limit, which depends on the last slide's
        /// position.
        /// </summary>
        public void Gifts_Slide_List_IntialPosition_Refresh()
        {
            if (Gifts_Slide_List != null && Gifts_Slide_List.Count > 0)
            {
                for (int a = 0; a < Gifts_Slide_List.Count; a++)
                {
                    Slide t_Slide = Gifts_Slide_List[a];
                    if (a == 0)
                    {
                        t_Slide.IntialPosition = Gifts_Slide_List_IntialPosition;
                    }
                    else
                    {
                        if (a % 3 == 0)
                        {
							t_Slide.IntialPosition = new Vector2(Gifts_Slide_List_IntialPosition.X, Gifts_Slide_List[a - 1].IntialPosition.Y + 156);
                        }
                        else
                        {
                            t_Slide.IntialPosition = new Vector2(Gifts_Slide_List[a - 1].IntialPosition.X + Gifts_Slide_List[a - 1].SlideWidth + 20, Gifts_Slide_List[a - 1].IntialPosition.Y);
                        }
                    }
                }
            }
            Gifts_Slide_List_Position_Y_Shift_Max_Refresh();
        }
        /// <summary>
        /// Limit = first slide top to last slide bottom, minus the 520-pixel visible height, never
        /// below 0. Example: 7 gifts give a last slide at y = 213 + 312 = 525, a span of 525 - 213
        /// + 148 = 460, and since 460 - 520 &lt; 0, no scrolling. 10 gifts give a last y of 681, a
        /// span of 616 and a limit of 96.
        /// </summary>
        public void Gifts_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            Gifts_Slide_List_Position_Y_Shift_Max = 0;
            if (Gifts_Slide_List != null && Gifts_Slide_List.Count > 0)
            {
                Gifts_Slide_List_Position_Y_Shift_Max = Gifts_Slide_List[Gifts_Slide_List.Count - 1].IntialPosition.Y - Gifts_Slide_List[0].IntialPosition.Y + Gifts_Slide_List[Gifts_Slide_List.Count - 1].SlideHeight;
            }
			Gifts_Slide_List_Position_Y_Shift_Max -= 520;
            if (Gifts_Slide_List_Position_Y_Shift_Max <= 0)
            {
                Gifts_Slide_List_Position_Y_Shift_Max = 0;
            }
        }


        /// <summary>
        /// Only records touch state and pressed items; scrolling and flinging are computed later in
        /// Update from LocationPosition. Returns the base handler's result whatever this method
        /// handled.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool t_isHandle = false;

            bool t_isMenuEntry_Handle = false;

            t_isHandle = base.HandleInput(input);
            foreach (TouchLocation location in input.TouchState)
            {
                // Touches are mapped into logical coordinates with the inverse of TransformMatrix,
                // so the hit tests compare against the layout numbers directly.
                Vector2 pos_Click_Transformed = Vector2.Transform(location.Position, Matrix.Invert(this.TransformMatrix));

                Vector2 pos_Click_Transformed_Real = Vector2.Transform(location.Position, Matrix.Invert(this.TransformMatrix));
                Point Point_Center_Logic = new Point((int)pos_Click_Transformed_Real.X, (int)pos_Click_Transformed_Real.Y);

                switch (location.State)
                {
                    case TouchLocationState.Pressed:
						// The scroll gate here tests this press's position, which is saved at
						// the end of the case.
						if (!isPop && pos_Click_Transformed_Real.Y > 188 && pos_Click_Transformed_Real.Y < 712) {
							Gifts_Slide_List_Position_Y_Shift_Enable = true;
						} else {
							Gifts_Slide_List_Position_Y_Shift_Enable = false;
						}
                        // A press inside the band resets the gesture, which also zeroes any fling
                        // speed left from an earlier release.
                        if (Gifts_Slide_List_Position_Y_Shift_Enable)
                        {
                            RoomGroup_Animation_Imtial();
                            IsPressed_Gifts = true;
                        }
                        if(!isPop){
						if (pos_Click_Transformed.Y >= 188 && pos_Click_Transformed.Y <= 712)
                        {
                            if (Gifts_Slide_List != null && Gifts_Slide_List.Count > 0)
                            {
                                for (int Index = 0; Index < Gifts_Slide_List.Count; Index++)
                                {
                                    Slide t_Slide = Gifts_Slide_List[Index];

									// Only slides whose shifted top lies between the layout origin
									// minus one slide height and 712 are tested. The break keeps
									// the first slide that contains the point.
									if (t_Slide.IntialPosition.Y - Gifts_Slide_List_Position_Y_Shift >= Gifts_Slide_List_IntialPosition.Y-Gifts_Slide_List_IntialHeight &&
										t_Slide.IntialPosition.Y - Gifts_Slide_List_Position_Y_Shift <= 712)
									{
										// The rectangle test gets the slide's shifted centre
										// (top-left plus half its size) and size, so it follows
										// the current scroll offset.
										if (Config.isPointInRectangle(t_Slide.IntialPosition - new Vector2(0, Gifts_Slide_List_Position_Y_Shift) + new Vector2(t_Slide.SlideWidth, t_Slide.SlideHeight) / 2, 0, t_Slide.SlideWidth, t_Slide.SlideHeight, pos_Click_Transformed))
										{
											Gifts_Slide_Pressed = t_Slide;
											break;
										}
									}
								}
							}
						}
							
							
                        // t_isMenuEntry_Handle lives across all touches of this call, so once a
                        // button claims a press, later touches in the same call press no other
                        // button.
                        if (!t_isMenuEntry_Handle)
                        {
                            for (int index = 0; index < menuEntries.Count; index++)
                            {
                                MenuEntry menuEntry = menuEntries[index];
                                if (menuEntry.IsVisible && menuEntry.Type != "Disable")
                                {
                                    Rectangle hitBounds = menuEntry.HitBounds;
                                    if (hitBounds.Contains(Point_Center_Logic))
                                    {
                                        input.Clear();
                                        t_isMenuEntry_Handle = true;

                                        // Pressing only marks the entry; the selection itself
                                        // happens on release, and only if the finger is still over
                                        // it.
                                        menuEntry.isPressed = true;
                                        MenuEntry_Sound();
                                        break;
                                    }

                                }
                            }
                        }
                        }else{
                        //窗口状态
                        if (!t_isMenuEntry_Handle)
                        {
                            for (int index = 0; index < menuEntries_Pop.Count; index++)
                            {
                                MenuEntry menuEntry = menuEntries_Pop[index];
                                if (menuEntry.IsVisible && menuEntry.Type != "Disable")
                                {
                                    Rectangle hitBounds = menuEntry.HitBounds;
                                    if (hitBounds.Contains(Point_Center_Logic))
                                    {
                                        input.Clear();
                                        t_isMenuEntry_Handle = true;

                                        menuEntry.isPressed = true;
                                        MenuEntry_Sound();
                                        break;
                                    }
                                }
                            }
                        }
                        }
                        // Setting both positions to the press point makes the first Update after a
                        // press see no movement, so the list does not jump by the distance from
                        // the last touch.
                        LocationPosition = pos_Click_Transformed_Real;
                        PreLocationPosition = LocationPosition;
                        break;




                    // A move outside the band, or with a pop-up shown, turns scrolling off for
                    // this frame; Update then applies fling and bounce-back instead of drag.
                    case TouchLocationState.Moved:
						if (!isPop && pos_Click_Transformed.Y >= 188 && pos_Click_Transformed.Y <= 712)
                        {
                            Gifts_Slide_List_Position_Y_Shift_Enable = true;
                        }
                        else
                        {
                            Gifts_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (Gifts_Slide_List_Position_Y_Shift_Enable)
                        {
                            IsMoved_Gifts = true;
                            // Clearing the release flag stops the decay and bounce branch in
                            // Update while the finger is dragging.
                            IsReleased_Gifts = false;
                        }
                        LocationPosition = pos_Click_Transformed_Real;
                        break;



                    case TouchLocationState.Released:
                        // Lets Update decay the fling speed and pull an overscrolled list back
                        // after the finger lifts.
                        IsReleased_Gifts = true;

                        if (!t_isMenuEntry_Handle && !isPop)
                        {
                            if (Gifts_Slide_Pressed != null)
                            {
                                // The tap opens a gift only if the lift point is still inside the
                                // slide pressed at touch-down, tested at the current scroll
                                // offset; a drag of over 20 pixels has already cleared
                                // Gifts_Slide_Pressed.
                                if (Config.isPointInRectangle(Gifts_Slide_Pressed.IntialPosition - new Vector2(0, Gifts_Slide_List_Position_Y_Shift) + new Vector2(Gifts_Slide_Pressed.SlideWidth, Gifts_Slide_Pressed.SlideHeight) / 2, 0, Gifts_Slide_Pressed.SlideWidth, Gifts_Slide_Pressed.SlideHeight, pos_Click_Transformed))
                                {
                                    Gifts_Slide_List_Select();
                                    t_isMenuEntry_Handle = true;
                                }
                            }
                            // The pressed slide is cleared on every release with no pop-up, so its
                            // highlight never lasts past the touch.
                            Gifts_Slide_Pressed = null;
                        }

                        // An entry is selected only if it was pressed, is not already selected and
                        // is under the lift point. Every other entry checked is reset; the break
                        // leaves entries after the selected one as they are.
                        for (int index = 0; index < menuEntries.Count; index++)
                        {
                            MenuEntry menuEntry = menuEntries[index];
                            Rectangle hitBounds = menuEntry.HitBounds;
                            if (hitBounds.Contains(Point_Center_Logic))
                            {
                                if (!menuEntry.isSelected && menuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry(index);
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

                        // The pop-up buttons go through the same release rule, whether or not the
                        // pop-up is shown.
                        for (int index = 0; index < menuEntries_Pop.Count; index++)
                        {
                            MenuEntry menuEntry = menuEntries_Pop[index];
                            if (menuEntry.HitBounds.Contains(Point_Center_Logic))
                            {
                                if (!menuEntry.isSelected && menuEntry.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry_Pop(index);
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
                        LocationPosition = pos_Click_Transformed_Real;
                        break;
                }
            }
            return t_isHandle;
        }
        /// <summary>
        /// The back key leaves the screen whether or not a pop-up is shown.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            if (!isPop)
            {
                this.ExitScreen();
            }
            else
            {
                this.ExitScreen();
            }
        }
        private void CloseMenuEntry_Selected(object sender, EventArgs e)
        {
            this.ExitScreen();
        }
        /// <summary>
        /// Clears any earlier pop-up, then shows the loading animation for up to 6000 ms of drawn
        /// frames.
        /// </summary>
        public void LoadingPop()
        {
            IntialPop();
            isPop = true;
            isPop_Loading = true;
            isPop_Loading_Delay = 6000;
        }

        /// <summary>
        /// Order matters: a pending refresh runs first, then drag and fling change the scroll
        /// offset, then the buttons update. PreLocationPosition is copied last, so the next frame's
        /// delta counts only new finger movement.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

			if (Gifts_List_IsRefresh) {
				Gifts_List_Refresh ();
			}


            //1.Gifts滚动功能
            if (!isPop && LocationPosition.Y > 188 && LocationPosition.Y < 712)
            {
                Gifts_Slide_List_Position_Y_Shift_Enable = true;
            }
            else
            {
                Gifts_Slide_List_Position_Y_Shift_Enable = false;
            }
            // Finger movement maps to the opposite offset change: a finger moving up 10 pixels
            // adds 10 to the shift and moves the content up.
            if (Gifts_Slide_List_Position_Y_Shift_Enable && IsMoved_Gifts)
            {
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    IsMoved_Flag_Shift_Gifts += -(LocationPosition.Y - PreLocationPosition.Y);
                    if (Math.Abs(IsMoved_Flag_Shift_Gifts) > 20 && !IsMoved_Flag_Gifts)
                    {
                        IsMoved_Flag_Gifts = true;
                        Gifts_Slide_List_UnPressed();
                    }

                    Gifts_Slide_List_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);

                    // Speed is the frame's movement over 1.2 times the frame time in seconds.
                    // Example: a 8-pixel upward move in 16 ms gives 8 / 0.0192 ≈ 417 px/s, which
                    // is kept; a 3-pixel move gives about 156, which is below 200 and becomes 0. A
                    // 0 ms frame divides to infinity, which the clamp turns into ±1600.
                    IsMoved_Speed_Gifts = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y)) / (elapsedTime.Milliseconds * 0.001 * 1.2));
                    if (IsMoved_Speed_Gifts > 1600)
                    {
                        IsMoved_Speed_Gifts = 1600;
                    }
                    if (IsMoved_Speed_Gifts < -1600)
                    {
                        IsMoved_Speed_Gifts = -1600;
                    }
                    if (Math.Abs(IsMoved_Speed_Gifts) < 200)
                    {
                        IsMoved_Speed_Gifts = 0;
                    }
                }
                // While dragging, the list can overscroll by at most 100 pixels past either end.
                if (Gifts_Slide_List_Position_Y_Shift < -100)
                {
                    Gifts_Slide_List_Position_Y_Shift = -100;
                }
                if (Gifts_Slide_List_Position_Y_Shift > Gifts_Slide_List_Position_Y_Shift_Max + 100)
                {
                    Gifts_Slide_List_Position_Y_Shift = Gifts_Slide_List_Position_Y_Shift_Max + 100;
                }
            }
            // After release, or outside the band, the speed falls toward 0 at 200 px/s per second,
            // so a 1600 px/s fling lasts 8 seconds before the ends stop it. The offset advances by
            // speed times frame time.
            if (IsReleased_Gifts || !Gifts_Slide_List_Position_Y_Shift_Enable)
            {
                if (IsMoved_Speed_Gifts > 0)
                {
                    IsMoved_Speed_Gifts -= (elapsedTime.Milliseconds * 0.001f) * 200f;
                    if (IsMoved_Speed_Gifts < 0)
                    {
                        IsMoved_Speed_Gifts = 0;
                    }
                }
                if (IsMoved_Speed_Gifts < 0)
                {
                    IsMoved_Speed_Gifts += (elapsedTime.Milliseconds * 0.001f) * 200f;
                    if (IsMoved_Speed_Gifts > 0)
                    {
                        IsMoved_Speed_Gifts = 0;
                    }
                }
                Gifts_Slide_List_Position_Y_Shift += IsMoved_Speed_Gifts * elapsedTime.Milliseconds * 0.001f;
                // Past the top, speed that pushes further out is cancelled and the offset creeps
                // back at 200 px/s, so a 100-pixel overscroll returns in half a second, stopping
                // exactly at 0.
                if (Gifts_Slide_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed_Gifts < 0)
                    {
                        IsMoved_Speed_Gifts = 0;
                    }
                    Gifts_Slide_List_Position_Y_Shift += (elapsedTime.Milliseconds * 0.001f) * 200f;
                    if (Gifts_Slide_List_Position_Y_Shift > 0)
                    {
                        Gifts_Slide_List_Position_Y_Shift = 0;
                    }
                }
                // Same bounce-back at the bottom, stopping exactly at the limit.
                if (Gifts_Slide_List_Position_Y_Shift > Gifts_Slide_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed_Gifts > 0)
                    {
                        IsMoved_Speed_Gifts = 0;
                    }
                    Gifts_Slide_List_Position_Y_Shift -= (elapsedTime.Milliseconds * 0.001f) * 200f;
                    if (Gifts_Slide_List_Position_Y_Shift < Gifts_Slide_List_Position_Y_Shift_Max)
                    {
                        Gifts_Slide_List_Position_Y_Shift = Gifts_Slide_List_Position_Y_Shift_Max;
                    }
                }
            }


            for (int index = 0; index < menuEntries.Count; index++)
            {
                menuEntries[index].Update(elapsedTime, totalTime);
            }

            for (int index = 0; index < menuEntries_Pop.Count; index++)
            {
                menuEntries_Pop[index].Update(elapsedTime, totalTime);
            }


            PreLocationPosition = LocationPosition;
        }
        /// <summary>
        /// Also advances the loading timeout, which therefore counts only frames that are drawn.
        /// Layers are drawn back to front: dimmed background and title, clipped grid, buttons, then
        /// the pop-up.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (isPop_Loading_Delay > 0)
            {
                isPop_Loading_Delay -= elapsedTime.Milliseconds;
            }
            if (isPop_Loading_Delay <= 0 && isPop && isPop_Loading)
            {
                IntialPop();
            }

            //绘制无变换背景图片
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            // Stretches the blank texture over the 480 by 800 logical screen, tinted with alpha
            // 200, to dim whatever lies behind.
            spriteBatch.Draw(Blank, new Vector2(480, 800) / 2, new Rectangle?(new Rectangle(0, 0, 480, 800)), Color.FromNonPremultiplied(40, 57, 70, 200), 0f, new Vector2(480, 800) / 2, Config.Scale, SpriteEffects.None, 0f);
            spriteBatch.Draw(bg, new Vector2(18, 136), new Rectangle?(new Rectangle(0, 0, bg.Width, bg.Height)), Color.White, 0f, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0f);
            spriteBatch.DrawString(MSSansSerif_28_Font, "Gifts", new Vector2(228, 176), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, MSSansSerif_28_Font.MeasureString("Gifts") / 2, 1f, SpriteEffects.None, 1f);
            spriteBatch.End();
			


            //绘制背景裁剪图片        
			spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle((int)(29 * Config.widthMin), (int)(199 * AEGame.min), (int)(421 * Config.widthMin), (int)(520 * AEGame.min));
            // Scissor testing is on only in this batch, and its rectangle is set just before
            // Begin. Slides that are partly outside the logical area starting at (29, 199), 421
            // wide and 520 high, scaled by Config.widthMin and AEGame.min, are clipped.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, new RasterizerState() { ScissorTestEnable = true }, null, TransformMatrix);

            if (Gifts_Slide_List != null && Gifts_Slide_List.Count > 0)
            {
                for (int Index = 0; Index < Gifts_Slide_List.Count; Index++)
                {
                    
                    // Reads the gift by slide index, so this loop relies on GameClient.Gifts_List
                    // holding at least as many items as there are slides.
                    Gifts t_Gifts = GameClient.Gifts_List[Index];
                    Slide t_Slide = Gifts_Slide_List[Index];
                    bool isSelected = false;


                    if (t_Slide == Gifts_Slide_Pressed && Gifts_Slide_Pressed != null)
                    {
                        isSelected = true;
                    }
                    Vector2 IntialPosition = t_Slide.IntialPosition - new Vector2(0, Gifts_Slide_List_Position_Y_Shift);
					// Slides whose shifted top is outside 40 to 712 (188 minus one slide height)
					// are skipped, and the scissor trims the ones that partly show.
					if (IntialPosition.Y >= 188- Gifts_Slide_List_IntialHeight && IntialPosition.Y <= 712)
                    {
                        if (isSelected)
                        {
                            spriteBatch.Draw(Blank, IntialPosition, new Rectangle?(new Rectangle(0, 0, t_Slide.SlideWidth, t_Slide.SlideHeight)), Color_SlideBgPressed, 0f, new Vector2(0f, 0f), Config.Scale, SpriteEffects.None, 0f);
                        }
                        
                        string Gifts_Pic = "";
                        try
                        {
                            Gifts_Pic = t_Gifts.Gifts_Pic;
                        }
                        catch (Exception exception)
                        {
                        }
                        if (t_Slide.WebTexture2D_Pic.Logic_Texture2D != null)
                        {
                            if (!string.IsNullOrEmpty(Gifts_Pic))
                            {
                                // If the gift's picture URL has changed since the slide was built,
                                // the texture's URL is replaced and it is set up again. This is
                                // checked only once the slide already has a texture.
                                if (t_Slide.Pic_Url.Trim() != Gifts_Pic.Trim())
                                {
                                    t_Slide.Pic_Url = Gifts_Pic.Trim();
                                    t_Slide.WebTexture2D_Pic.LogicUrl = t_Slide.Pic_Url;
                                    t_Slide.WebTexture2D_Pic.LogicTexture2D_Intial();
                                }
                            }
                            // The origin is the texture centre, so the picture is drawn 104 by 104
                            // and centred horizontally on the slide, 62 pixels below its top,
                            // whatever the size of the source texture.
                            spriteBatch.Draw(t_Slide.WebTexture2D_Pic.Logic_Texture2D, new Rectangle(Convert.ToInt32(IntialPosition.X + t_Slide.SlideWidth / 2), Convert.ToInt32(IntialPosition.Y + 62), 104, 104), new Rectangle?(new Rectangle(0, 0, t_Slide.WebTexture2D_Pic.Logic_Texture2D.Width, t_Slide.WebTexture2D_Pic.Logic_Texture2D.Height)), Color.White, 0f, new Vector2(t_Slide.WebTexture2D_Pic.Logic_Texture2D.Width, t_Slide.WebTexture2D_Pic.Logic_Texture2D.Height) / 2, SpriteEffects.None, 0f);
                        }

                        String Gifts_Name = "";
                        try
                        {
                            Gifts_Name = t_Gifts.Gifts_Name;
                        }
                        catch (Exception exception)
                        {
                        }


                        if (!isSelected)
                        {
                            // The name is centred horizontally on the slide, 129 pixels below its
                            // top.
                            spriteBatch.DrawString(MSSansSerif_16_Font, Gifts_Name, IntialPosition + new Vector2(Gifts_Slide_List_IntialWidth / 2, 129), Color_SlideNameNormal, 0f, MSSansSerif_16_Font.MeasureString(Gifts_Name) / 2, 1f, SpriteEffects.None, 1f);
                        }
                        else
                        {
                            spriteBatch.DrawString(MSSansSerif_16_Font, Gifts_Name, IntialPosition + new Vector2(Gifts_Slide_List_IntialWidth / 2, 129), Color_SlideNameNormal, 0f, MSSansSerif_16_Font.MeasureString(Gifts_Name) / 2, 1f, SpriteEffects.None, 1f);
                        }




                    }
                }
            }
            spriteBatch.End();




            //绘制基础页面
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
            //绘制按钮
            for (int index = 0; index < menuEntries.Count; index++)
            {
                MenuEntry menuEntry = menuEntries[index];
                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }
            for (int index = 0; index < menuEntries.Count; index++)
            {
                MenuEntry menuEntry = menuEntries[index];
                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }
            spriteBatch.End();




            // The pop-up layer comes last, so it sits over the grid and the close button.
            if (isPop)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

                //绘制Loading
                if (isPop_Loading)
                {
                    // The loading texture is an 8-frame strip across its width. The frame advances
                    // after more than 100 ms and wraps from 7 to 0; the source x is width / 8
                    // times the frame index.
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
                    spriteBatch.Draw(bg_pop_loading, new Vector2(204, 449), new Rectangle?(new Rectangle(Convert.ToInt32((bg_pop_loading.Width / 8f) * (isPop_Loading_loading_index)), 0, (bg_pop_loading.Width / 8), bg_pop_loading.Height)), Color.White, 0f, new Vector2(0f, 0f), Config.Scale, SpriteEffects.None, 0f);
                }

                for (int index = 0; index < menuEntries_Pop.Count; index++)
                {
                    MenuEntry menuEntry = menuEntries_Pop[index];
                    menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
                }

                spriteBatch.End();
            }




            // The base screen draws after all of this screen's layers.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
