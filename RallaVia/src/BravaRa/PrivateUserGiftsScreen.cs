/*
 * Shows a user's received gifts as a scrolling three-column grid of slides, with a title bar,
 * background art, an optional send-gift button and a loading overlay. LoadContent loads the art,
 * registers the screen on GameClient and asks for the gift list through
 * PrivateUserGift_List_Refresh. OnPrivateUserGift_List_Refresh then turns PrivateUserGift_List
 * into slides laid out on the grid. HandleInput records touches and presses, Update turns finger
 * movement into a scroll offset with inertia and spring-back, and Draw clips the grid, animates
 * closed gifts and pops follow-on screens when an opening finishes. IsMe and userInfo_Player must
 * be set before LoadContent, since they decide the layout and the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.Input;
using RallaVia;
using RallaVia.GameClients;

namespace BravaRa
{
    /// <summary>
    /// Owns the two button lists, the gift and slide lists, and the scroll and pop state that the
    /// methods below share through fields.
    /// </summary>
    public class PrivateUserGiftsScreen : GameScreen
    {
        /// <summary>
        /// Arial_20_Font draws the title, the gift names and the count badges, each at its own
        /// scale.
        /// </summary>
        public SpriteFont Arial_20_Font;
        /// <summary>
        /// blank is cut to a size and tinted: it is the full-screen background and the send bar
        /// strip at y=675.
        /// </summary>
        Texture2D blank;
        public Texture2D Title_bg;
        public Texture2D Title_Icon;
        /// <summary>
        /// Sixteen closed-gift frames, Gift_Close_0 to Gift_Close_15. LoadContent adds them to
        /// Gift_Close_List in this order, and Draw cycles a closed slide through that list every
        /// 0.08 seconds, wrapping back to frame 0.
        /// </summary>
        public Texture2D Gift_Close_0;
        public Texture2D Gift_Close_1;
        public Texture2D Gift_Close_2;
        public Texture2D Gift_Close_3;
        public Texture2D Gift_Close_4;
        public Texture2D Gift_Close_5;
        public Texture2D Gift_Close_6;
        public Texture2D Gift_Close_7;
        public Texture2D Gift_Close_8;
        public Texture2D Gift_Close_9;
        public Texture2D Gift_Close_10;
        public Texture2D Gift_Close_11;
        public Texture2D Gift_Close_12;
        public Texture2D Gift_Close_13;
        public Texture2D Gift_Close_14;
        public Texture2D Gift_Close_15;
        public List<Texture2D> Gift_Close_List;
        /// <summary>
        /// Twenty-one opening frames. Draw plays them once through Gift_Open_List after a gift is
        /// opened, holds the last one and then shows the open-gift screen.
        /// </summary>
        public Texture2D Gift_Open_1;
        public Texture2D Gift_Open_2;
        public Texture2D Gift_Open_3;
        public Texture2D Gift_Open_4;
        public Texture2D Gift_Open_5;
        public Texture2D Gift_Open_6;
        public Texture2D Gift_Open_7;
        public Texture2D Gift_Open_8;
        public Texture2D Gift_Open_9;
        public Texture2D Gift_Open_10;
        public Texture2D Gift_Open_11;
        public Texture2D Gift_Open_12;
        public Texture2D Gift_Open_13;
        public Texture2D Gift_Open_14;
        public Texture2D Gift_Open_15;
        public Texture2D Gift_Open_16;
        public Texture2D Gift_Open_17;
        public Texture2D Gift_Open_18;
        public Texture2D Gift_Open_19;
        public Texture2D Gift_Open_20;
        public Texture2D Gift_Open_21;
        public List<Texture2D> Gift_Open_List;
        /// <summary>
        /// Likegift_bg is drawn centred at (240,389) when there are no slides, and Likemore_bg when
        /// there is at least one; both sit behind the clipped grid.
        /// </summary>
        public Texture2D Likegift_bg;
        public Texture2D Likemore_bg;
        /// <summary>
        /// Slide_bg frames each opened gift; Slide_count_bg is the badge under the count at the
        /// slide's lower-right corner.
        /// </summary>
        public Texture2D Slide_bg;
        public Texture2D Slide_count_bg;
        public SoundEffect Sound_OpenGift;
        public Texture2D btn_sendgift;
        public Texture2D btn_sendgift_on;
        /// <summary>
        /// menuEntries holds the screen's own buttons, and menuEntries_Pop holds buttons shown only
        /// while isPop is true. HandleInput routes presses to one list or the other according to
        /// isPop.
        /// </summary>
        List<MenuEntry> menuEntries;
        private MenuEntry SendGiftMenuEntry;
        /// <summary>
        /// Bottom edge, in 480x800 design units, of the band where the grid is touched, clipped and
        /// scrolled; the top edge is fixed at 76. LoadContent lowers it to 674 when the send bar is
        /// shown.
        /// </summary>
        public float PrivateUserGift_Slide_LocationPositionY_Max = 800f;
        /// <summary>
        /// Fill colour of the full-screen background, drawn first in Draw.
        /// </summary>
        public Color Color_BgNormal = new Color(38, 107, 191);
        public Color Color_SlideBgPressed = new Color(91, 158, 245);
        /// <summary>
        /// isPop blocks grid scrolling, slide presses and the ordinary buttons, and isPop_Loading
        /// adds the spinner. isPop_Loading_Delay is a countdown in milliseconds; when it runs out,
        /// Draw closes the pop by itself.
        /// </summary>
        public bool isPop = false;
        public bool isPop_Loading = false;
        public int isPop_Loading_Delay = 0;
        Texture2D bg_pop_loading;
        List<MenuEntry> menuEntries_Pop;
        /// <summary>
        /// Spinner frame, 0 to 7, and the milliseconds gathered towards the next frame; Draw
        /// advances the frame each time more than 100 ms have built up.
        /// </summary>
        int isPop_Loading_loading_index;
        int isPop_Loading_loading_delay;
        /// <summary>
        /// The constructor only names the screen and fixes portrait orientation. Loading waits for
        /// LoadContent, so IsMe, IsScreenPopUp and userInfo_Player can still be set between
        /// construction and loading.
        /// </summary>
        public PrivateUserGiftsScreen()
        {
            this.Name = "PrivateUserGiftsScreen";
            Orientation = DisplayOrientation.Portrait;
        }

        /// <summary>
        /// Loads every asset, builds the send button and the pop list, sets the grid geometry and
        /// requests the gift list. IsMe decides whether the send button and bar are used, so it
        /// must be set before this runs.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();
            AccelerometerEnabled = false;
            // Each asset loads synchronously through LoadSync with a key and a content path, and
            // the fields hold the results for Draw.
            Arial_20_Font = LoadSync<SpriteFont>("Arial_20_Font", "Fonts\\Social\\Arial_20");
            blank = LoadSync<Texture2D>("blank", "Textures\\Social\\Common\\blank");
            Title_bg = LoadSync<Texture2D>("Title_bg", "Textures\\Social\\Social\\Common\\title_bg");
            Title_Icon = LoadSync<Texture2D>("Title_Icon", "Textures\\Social\\Social\\PrivateGifts\\gift_01");
            Gift_Close_0 = LoadSync<Texture2D>("Gift_Close_0", "Textures\\Social\\Social\\PrivateGifts\\gift0");
            Gift_Close_1 = LoadSync<Texture2D>("Gift_Close_1", "Textures\\Social\\Social\\PrivateGifts\\gift01");
            Gift_Close_2 = LoadSync<Texture2D>("Gift_Close_2", "Textures\\Social\\Social\\PrivateGifts\\gift02");
            Gift_Close_3 = LoadSync<Texture2D>("Gift_Close_3", "Textures\\Social\\Social\\PrivateGifts\\gift03");
            Gift_Close_4 = LoadSync<Texture2D>("Gift_Close_4", "Textures\\Social\\Social\\PrivateGifts\\gift04");
            Gift_Close_5 = LoadSync<Texture2D>("Gift_Close_5", "Textures\\Social\\Social\\PrivateGifts\\gift05");
            Gift_Close_6 = LoadSync<Texture2D>("Gift_Close_6", "Textures\\Social\\Social\\PrivateGifts\\gift06");
            Gift_Close_7 = LoadSync<Texture2D>("Gift_Close_7", "Textures\\Social\\Social\\PrivateGifts\\gift07");
            Gift_Close_8 = LoadSync<Texture2D>("Gift_Close_8", "Textures\\Social\\Social\\PrivateGifts\\gift08");
            Gift_Close_9 = LoadSync<Texture2D>("Gift_Close_9", "Textures\\Social\\Social\\PrivateGifts\\gift09");
            Gift_Close_10 = LoadSync<Texture2D>("Gift_Close_10", "Textures\\Social\\Social\\PrivateGifts\\gift10");
            Gift_Close_11 = LoadSync<Texture2D>("Gift_Close_11", "Textures\\Social\\Social\\PrivateGifts\\gift11");
            Gift_Close_12 = LoadSync<Texture2D>("Gift_Close_12", "Textures\\Social\\Social\\PrivateGifts\\gift12");
            Gift_Close_13 = LoadSync<Texture2D>("Gift_Close_13", "Textures\\Social\\Social\\PrivateGifts\\gift13");
            Gift_Close_14 = LoadSync<Texture2D>("Gift_Close_14", "Textures\\Social\\Social\\PrivateGifts\\gift14");
            Gift_Close_15 = LoadSync<Texture2D>("Gift_Close_15", "Textures\\Social\\Social\\PrivateGifts\\gift15");

            // The order in this list is the frame order of the closed animation; index 0 is also
            // the still image each new closed slide starts with.
            Gift_Close_List = new List<Texture2D>();
            Gift_Close_List.Add(Gift_Close_0);
            Gift_Close_List.Add(Gift_Close_1);
            Gift_Close_List.Add(Gift_Close_2);
            Gift_Close_List.Add(Gift_Close_3);
            Gift_Close_List.Add(Gift_Close_4);
            Gift_Close_List.Add(Gift_Close_5);
            Gift_Close_List.Add(Gift_Close_6);
            Gift_Close_List.Add(Gift_Close_7);
            Gift_Close_List.Add(Gift_Close_8);
            Gift_Close_List.Add(Gift_Close_9);
            Gift_Close_List.Add(Gift_Close_10);
            Gift_Close_List.Add(Gift_Close_11);
            Gift_Close_List.Add(Gift_Close_12);
            Gift_Close_List.Add(Gift_Close_13);
            Gift_Close_List.Add(Gift_Close_14);
            Gift_Close_List.Add(Gift_Close_15);

            Gift_Open_1 = LoadSync<Texture2D>("Gift_Open_1", "Textures\\Social\\Social\\PrivateGifts\\shine01");
            Gift_Open_2 = LoadSync<Texture2D>("Gift_Open_2", "Textures\\Social\\Social\\PrivateGifts\\shine02");
            Gift_Open_3 = LoadSync<Texture2D>("Gift_Open_3", "Textures\\Social\\Social\\PrivateGifts\\shine03");
            Gift_Open_4 = LoadSync<Texture2D>("Gift_Open_4", "Textures\\Social\\Social\\PrivateGifts\\shine04");
            Gift_Open_5 = LoadSync<Texture2D>("Gift_Open_5", "Textures\\Social\\Social\\PrivateGifts\\shine05");
            Gift_Open_6 = LoadSync<Texture2D>("Gift_Open_6", "Textures\\Social\\Social\\PrivateGifts\\shine06");
            Gift_Open_7 = LoadSync<Texture2D>("Gift_Open_7", "Textures\\Social\\Social\\PrivateGifts\\shine07");
            Gift_Open_8 = LoadSync<Texture2D>("Gift_Open_8", "Textures\\Social\\Social\\PrivateGifts\\shine08");
            Gift_Open_9 = LoadSync<Texture2D>("Gift_Open_9", "Textures\\Social\\Social\\PrivateGifts\\shine09");
            Gift_Open_10 = LoadSync<Texture2D>("Gift_Open_10", "Textures\\Social\\Social\\PrivateGifts\\shine10");
            Gift_Open_11 = LoadSync<Texture2D>("Gift_Open_11", "Textures\\Social\\Social\\PrivateGifts\\shine11");
            Gift_Open_12 = LoadSync<Texture2D>("Gift_Open_12", "Textures\\Social\\Social\\PrivateGifts\\shine12");
            Gift_Open_13 = LoadSync<Texture2D>("Gift_Open_13", "Textures\\Social\\Social\\PrivateGifts\\shine13");
            Gift_Open_14 = LoadSync<Texture2D>("Gift_Open_14", "Textures\\Social\\Social\\PrivateGifts\\shine14");
            Gift_Open_15 = LoadSync<Texture2D>("Gift_Open_15", "Textures\\Social\\Social\\PrivateGifts\\shine15");
            Gift_Open_16 = LoadSync<Texture2D>("Gift_Open_16", "Textures\\Social\\Social\\PrivateGifts\\shine16");
            Gift_Open_17 = LoadSync<Texture2D>("Gift_Open_17", "Textures\\Social\\Social\\PrivateGifts\\shine17");
            Gift_Open_18 = LoadSync<Texture2D>("Gift_Open_18", "Textures\\Social\\Social\\PrivateGifts\\shine18");
            Gift_Open_19 = LoadSync<Texture2D>("Gift_Open_19", "Textures\\Social\\Social\\PrivateGifts\\shine19");
            Gift_Open_20 = LoadSync<Texture2D>("Gift_Open_20", "Textures\\Social\\Social\\PrivateGifts\\shine20");
            Gift_Open_21 = LoadSync<Texture2D>("Gift_Open_21", "Textures\\Social\\Social\\PrivateGifts\\shine21");
            // The order here is the opening animation's frame order; Draw stops at the last index,
            // Count-1 = 20.
            Gift_Open_List = new List<Texture2D>();
            Gift_Open_List.Add(Gift_Open_1);
            Gift_Open_List.Add(Gift_Open_2);
            Gift_Open_List.Add(Gift_Open_3);
            Gift_Open_List.Add(Gift_Open_4);
            Gift_Open_List.Add(Gift_Open_5);
            Gift_Open_List.Add(Gift_Open_6);
            Gift_Open_List.Add(Gift_Open_7);
            Gift_Open_List.Add(Gift_Open_8);
            Gift_Open_List.Add(Gift_Open_9);
            Gift_Open_List.Add(Gift_Open_10);
            Gift_Open_List.Add(Gift_Open_11);
            Gift_Open_List.Add(Gift_Open_12);
            Gift_Open_List.Add(Gift_Open_13);
            Gift_Open_List.Add(Gift_Open_14);
            Gift_Open_List.Add(Gift_Open_15);
            Gift_Open_List.Add(Gift_Open_16);
            Gift_Open_List.Add(Gift_Open_17);
            Gift_Open_List.Add(Gift_Open_18);
            Gift_Open_List.Add(Gift_Open_19);
            Gift_Open_List.Add(Gift_Open_20);
            Gift_Open_List.Add(Gift_Open_21);

            Likegift_bg = LoadSync<Texture2D>("Likegift_bg", "Textures\\Social\\Social\\PrivateGifts\\ilike_gift");
            Likemore_bg = LoadSync<Texture2D>("Likemore_bg", "Textures\\Social\\Social\\PrivateGifts\\want_more");
            Slide_bg = LoadSync<Texture2D>("Slide_bg", "Textures\\Social\\Social\\PrivateGifts\\gift_02");
            Slide_count_bg = LoadSync<Texture2D>("Slide_count_bg", "Textures\\Social\\Social\\PrivateGifts\\gift_03");

            btn_sendgift = LoadSync<Texture2D>("btn_sendgift", "Textures\\Social\\Social\\PrivateGifts\\btn_sendgift");
            btn_sendgift_on = LoadSync<Texture2D>("btn_sendgift_on", "Textures\\Social\\Social\\PrivateGifts\\btn_sendgift_on");

            Sound_OpenGift = LoadSync<SoundEffect>("Sound_OpenGift", "Audios\\opennewgift");

            // The send button is built even for the player's own view, but it is added to
            // menuEntries only when IsMe is false, so it is drawn and hit-tested only when looking
            // at someone else's gifts.
            menuEntries = new List<MenuEntry>();
            SendGiftMenuEntry = new MenuEntry(btn_sendgift);
            SendGiftMenuEntry.Name = "SendGiftMenuEntry";
            SendGiftMenuEntry.Texture_Item = btn_sendgift;
            SendGiftMenuEntry.Texture_AlternateItem = btn_sendgift_on;
            SendGiftMenuEntry.AlternateTime = 60;
            SendGiftMenuEntry.Position = new Vector2(36, 706);
            // The handler opens the send-gift screen for userInfo_Player.
            SendGiftMenuEntry.Selected += SendGiftMenuEntry_Selected;

            if (IsMe == false)
            {
                this.AddMenuEntry(SendGiftMenuEntry);
            }
            // Spinner sheet; Draw cuts it into eight equal frames placed side by side.
            bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");
            menuEntries_Pop = new List<MenuEntry>();

            // IntialPop clears menuEntries_Pop, so it must run after that list is created on the
            // line above.
            IntialPop();

            // The back key goes through OnCancel, which closes the popup or returns home.
            this.BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(OnCancel);
            // Publishes this instance on GameClient.privateUserGiftsScreen. UnloadContent sets it
            // back to null, so the reference is non-null only while the screen is loaded.
            GameClient.privateUserGiftsScreen = this;
            PrivateUserGift_List_IsRefresh = false;
            this.PrivateUserGift_Slide_List = new List<PrivateUserGiftsSlide>();

            // Grid geometry: the first slide's top-left is at (36,106), slides are 116 wide and
            // 113 high, and nothing is scrolled yet. These values feed the layout in
            // PrivateUserGift_Slide_List_Intial and the clipping and hit tests.
            this.PrivateUserGift_Slide_List_IntialPosition = new Vector2(36, 106);
            this.PrivateUserGift_Slide_List_IntialWidth = 116;
            this.PrivateUserGift_Slide_List_IntialHeight = 113;
            this.PrivateUserGift_Slide_List_Position_Y_Shift_Enable = false;
            this.PrivateUserGift_Slide_List_Position_Y_Shift = 0;
            this.PrivateUserGift_Slide_List_Position_Y_Shift_Max = 0;
            // Keep this value in step with the bar drawn at y=675.
            // privateUserGift_Slide_List_Position_Y_Shift_Max_Refresh reads it for the scroll limit.
            if (IsMe == false)
            {
                PrivateUserGift_Slide_LocationPositionY_Max = 674f;
            }

            // Drag state starts cleared, with the same values PrivateUserGift_Animation_Imtial
            // sets on each new press.
            this.IsPressed_PrivateUserGift = false;
            this.IsMoved_PrivateUserGift = false;
            this.IsMoved_Flag_PrivateUserGift = false;
            this.IsMoved_Flag_Shift_PrivateUserGift = 0;
            this.IsMoved_Speed_PrivateUserGift = 0;
            this.IsReleased_PrivateUserGift = false;
            this.PreLocationPosition = new Vector2(0, 0);
            this.LocationPosition = new Vector2(0, 0);

            // The flag is set right before the call, so the request goes out now if
            // userInfo_Player is already set. If it is null, the call returns without clearing the
            // flag, and Update retries every frame until it is set.
            PrivateUserGift_List_IsRefresh = true;
            PrivateUserGift_List_Refresh();

            // With an empty title no message box is queued; Update shows one whenever a non-empty
            // title appears.
            ShowMessage_Title = "";
            ShowMessage_Content = "";
            (this.Context as MelralixSlotsOnline).SetAd("");

            // Input maps touches through the inverse of TransformMatrix, and the clipped grid pass
            // draws with it. It therefore has to match Config.MatrixDisplay, which the other
            // passes use.
            this.TransformMatrix = Config.MatrixDisplay;
        }

        public override void UnloadContent()
        {
            // Clears the global reference before the base unloads the screen.
            GameClient.privateUserGiftsScreen = null;
            base.UnloadContent();

            // Only a popup instance restores the ad slot named by Config.referenceAdPositionName;
            // LoadContent had passed an empty name to SetAd.
            if (this.IsScreenPopUp == true)
            {
                (this.Context as MelralixSlotsOnline).SetAd(Config.referenceAdPositionName);
            }
        }

        /// <summary>
        /// Plays the "button_click" effect through AudioManager each time HandleInput marks a
        /// button pressed.
        /// </summary>
        public void MenuEntry_Sound()
        {
            AudioManager.Current.PlaySoundEffect("button_click");
        }
        /// <summary>
        /// Adding an entry that is already present does nothing, so repeated calls never duplicate
        /// a button.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
                menuEntries.Add(item);
        }

        /// <summary>
        /// Removal resets the entry with IntialMenuEntry before it leaves the list; an entry that
        /// is not in the list is left untouched.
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
        /// Marks the entry selected after a valid release. HandleInput passes its loop index, so
        /// the index is within menuEntries.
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
        /// Pop counterpart of AddMenuEntry, working on menuEntries_Pop with the same duplicate
        /// rule.
        /// </summary>
        public void AddMenuEntry_Pop(MenuEntry item)
        {
            if (!menuEntries_Pop.Contains(item))
                menuEntries_Pop.Add(item);
        }

        /// <summary>
        /// Pop counterpart of RemoveMenuEntry: the entry is reset before removal, and an absent
        /// entry is ignored.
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
        /// Same as OnSelectEntry, but it indexes menuEntries_Pop.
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
        /// Closes any pop: it clears both flags, zeroes the countdown and drops all pop buttons. It
        /// is called on load, when the list refresh completes, at the start of LoadingPop, and by
        /// Draw when the countdown expires.
        /// </summary>
        public void IntialPop()
        {
            isPop = false;
            isPop_Loading = false;
            isPop_Loading_Delay = 0;
            menuEntries_Pop.Clear();
        }

        /// <summary>
        /// IsScreenPopUp decides the back-key behaviour and whether UnloadContent restores the ad.
        /// </summary>
        public bool IsScreenPopUp = false;

        /// <summary>
        /// IsMe means the listed gifts belong to the player: the send bar stays hidden, the band
        /// stays at 800, and taps open closed gifts or show the senders of open ones. When it is
        /// false, a tap only records the selected slide.
        /// </summary>
        public bool IsMe = false;

        /// <summary>
        /// The user whose gifts are listed. Its UserID goes into the list request, the send-gift
        /// screen and the open-gift screen.
        /// </summary>
        public UserInfo userInfo_Player;

        /// <summary>
        /// Request flag: while it is true, Update calls PrivateUserGift_List_Refresh each frame.
        /// The refresh clears it once userInfo_Player is available and the request goes out.
        /// </summary>
        public bool PrivateUserGift_List_IsRefresh = false;

        /// <summary>
        /// PrivateUserGift_List holds the gift data. PrivateUserGift_Slide_List holds one slide per
        /// gift in the same order, so Draw reads both lists at index i.
        /// </summary>
        public List<Gift> PrivateUserGift_List;
        public List<PrivateUserGiftsSlide> PrivateUserGift_Slide_List;
        public Vector2 PrivateUserGift_Slide_List_IntialPosition;
        public int PrivateUserGift_Slide_List_IntialWidth;
        public int PrivateUserGift_Slide_List_IntialHeight;
        /// <summary>
        /// Y_Shift is how far the grid is scrolled up, in design pixels. At 0 the first row sits at
        /// 106, and at Y_Shift_Max the last row reaches the band's bottom. While dragging it may go
        /// 100 past either end, and after release Update pulls it back.
        /// </summary>
        public Boolean PrivateUserGift_Slide_List_Position_Y_Shift_Enable;
        public float PrivateUserGift_Slide_List_Position_Y_Shift;
        public float PrivateUserGift_Slide_List_Position_Y_Shift_Max;
        /// <summary>
        /// Drag state shared by HandleInput and Update: the pressed and moved flags, the distance
        /// dragged since the press, the fling speed in pixels per second, and whether the finger
        /// has been lifted.
        /// </summary>
        public Boolean IsPressed_PrivateUserGift;
        public Boolean IsMoved_PrivateUserGift;
        public Boolean IsMoved_Flag_PrivateUserGift;
        public float IsMoved_Flag_Shift_PrivateUserGift;
        public float IsMoved_Speed_PrivateUserGift;
        public Boolean IsReleased_PrivateUserGift;
        /// <summary>
        /// Touch positions in design coordinates. Update scrolls by the difference between them,
        /// then copies LocationPosition into PreLocationPosition for the next frame.
        /// </summary>
        public Vector2 PreLocationPosition;
        public Vector2 LocationPosition;

        /// <summary>
        /// Setting ShowMessage_Title queues one message box with ShowMessage_Content and an OK
        /// button; Update clears both fields once the box is shown.
        /// </summary>
        public string ShowMessage_Title;
        public string ShowMessage_Content;

        /// <summary>
        /// The slide under the current press. It is cleared on release, or by Update when a drag
        /// passes 20 pixels, so that scrolling does not count as a tap.
        /// </summary>
        public PrivateUserGiftsSlide PrivateUserGift_Slide_Pressed;

        /// <summary>
        /// IsOpening is true from a tap on a closed gift until its opening animation ends, and it
        /// blocks any other selection in that time. PrivateUserGift_Slide_Selected is the last
        /// tapped slide.
        /// </summary>
        public bool IsOpening = false;
        public PrivateUserGiftsSlide PrivateUserGift_Slide_Selected;

        /// <summary>
        /// Does nothing unless a refresh is requested and the target user is known. Otherwise it
        /// empties both lists, so Draw shows the empty-state art, and shows the loading spinner for
        /// up to 6 seconds. It then sends the coin request and the gift-list request for
        /// userInfo_Player.UserID.
        /// </summary>
        public void PrivateUserGift_List_Refresh()
        {
            if (PrivateUserGift_List_IsRefresh == false) return;
            if (userInfo_Player == null) return;
            PrivateUserGift_List_IsRefresh = false;
            PrivateUserGift_List = new List<Gift>();
            PrivateUserGift_Slide_List = new List<PrivateUserGiftsSlide>();
            LoadingPop();
            Config.gameClient.Get_Send_Coins();
            Config.gameClient.PrivateGift_List_User(userInfo_Player.UserID);
        }

        /// <summary>
        /// Closes the loading pop and rebuilds the slides from PrivateUserGift_List as it now
        /// stands.
        /// </summary>
        public void OnPrivateUserGift_List_Refresh()
        {
            IntialPop();
            PrivateUserGift_Slide_List_Intial();
        }

        /// <summary>
        /// Builds one slide per gift. A null gift list leaves the slides untouched, and an empty
        /// one clears them. Closed gifts start on the first closed frame with a 0.08 s delay; any
        /// other type counts as already open and is not animated.
        /// </summary>
        public void PrivateUserGift_Slide_List_Intial()
        {
            if (PrivateUserGift_List == null) return;
            PrivateUserGift_Slide_List.Clear();
            if (PrivateUserGift_List.Count > 0)
            {
                for (int i = 0; i < PrivateUserGift_List.Count; i++)
                {
                    Gift gift = PrivateUserGift_List[i];
                    PrivateUserGiftsSlide inAEGameSlide = new PrivateUserGiftsSlide();
                    inAEGameSlide.Type = gift.Type;
                    if (inAEGameSlide.Type == "close")
                    {
                        inAEGameSlide.IsOpen = false;
                        inAEGameSlide.IsOpenComplete = false;
                        inAEGameSlide.Delay = 0.08f;
                        inAEGameSlide.Texture2D_Index = 0;
                    }
                    else
                    {
                        inAEGameSlide.IsOpen = true;
                        inAEGameSlide.IsOpenComplete = true;
                    }
                    inAEGameSlide.Index = i;
                    inAEGameSlide.SlideWidth = PrivateUserGift_Slide_List_IntialWidth;
                    inAEGameSlide.SlideHeight = PrivateUserGift_Slide_List_IntialHeight;
                    // Three columns. Index 0 sits at the origin, and every index divisible by 3
                    // starts a new row 139 lower at X 36. The rest sit 116+28 = 144 right of the
                    // previous slide, so index 1 is at (180,106), index 2 at (324,106) and index 3
                    // at (36,245).
                    if (i == 0)
                    {
                        inAEGameSlide.IntialPosition = PrivateUserGift_Slide_List_IntialPosition;
                    }
                    else
                    {
                        if (i % 3 == 0)
                        {
                            inAEGameSlide.IntialPosition = new Vector2(PrivateUserGift_Slide_List_IntialPosition.X, PrivateUserGift_Slide_List[i - 1].IntialPosition.Y + 139);
                        }
                        else
                        {
                            inAEGameSlide.IntialPosition = new Vector2(PrivateUserGift_Slide_List[i - 1].IntialPosition.X + PrivateUserGift_Slide_List[i - 1].SlideWidth + 28, PrivateUserGift_Slide_List[i - 1].IntialPosition.Y);
                        }
                    }
                    // An opened gift shows a 74x74 picture fetched online from the gift's
                    // Gift_Pic, under the type "GiftsPic" and keyed by Gift_Id.
                    if (inAEGameSlide.Type == "open")
                    {
                        try
                        {
                            inAEGameSlide.Pic_Url = gift.Gift_Pic;
                        }
                        catch (Exception) { }
                        inAEGameSlide.WebTexture2D_Pic = new LogicTexture2D(74, 74, null, this.Context as AEGame);
                        inAEGameSlide.WebTexture2D_Pic.ID = gift.Gift_Id.ToString();
                        inAEGameSlide.WebTexture2D_Pic.IsOnline = true;
                        inAEGameSlide.WebTexture2D_Pic.OnlineType = "GiftsPic";
                        inAEGameSlide.WebTexture2D_Pic.LogicUrl = inAEGameSlide.Pic_Url;
                        inAEGameSlide.WebTexture2D_Pic.Width = 74;
                        inAEGameSlide.WebTexture2D_Pic.Height = 74;
                        inAEGameSlide.WebTexture2D_Pic.LogicTexture2D_Intial();
                    }
                    else if (inAEGameSlide.Type == "close")
                    {
                        // A closed gift uses an offline 140x140 picture whose texture Draw swaps
                        // frame by frame, starting from Gift_Close_List[0].
                        inAEGameSlide.Pic_Url = "";
                        inAEGameSlide.WebTexture2D_Pic = new LogicTexture2D(140, 140, null, this.Context as AEGame);
                        inAEGameSlide.WebTexture2D_Pic.ID = gift.Gift_Id.ToString();
                        inAEGameSlide.WebTexture2D_Pic.IsOnline = false;
                        inAEGameSlide.WebTexture2D_Pic.OnlineType = "GiftsUnOpen";
                        inAEGameSlide.WebTexture2D_Pic.LogicUrl = inAEGameSlide.Pic_Url;
                        inAEGameSlide.WebTexture2D_Pic.Width = 140;
                        inAEGameSlide.WebTexture2D_Pic.Height = 140;
                        inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D = Gift_Close_List[0];
                        inAEGameSlide.WebTexture2D_Pic.LogicTexture2D_Intial();
                    }

                    PrivateUserGift_Slide_List.Add(inAEGameSlide);
                }
            }
            // The refresh computes the positions again and also recalculates the scroll limit for
            // the new count.
            privateUserGift_Slide_List_IntialPosition_Refresh();
        }

        /// <summary>
        /// Resets the drag state at the start of each press inside the band, so a new drag starts
        /// from zero speed and zero distance.
        /// </summary>
        public void PrivateUserGift_Animation_Imtial()
        {
            this.IsPressed_PrivateUserGift = false;
            this.IsMoved_PrivateUserGift = false;
            this.IsMoved_Flag_PrivateUserGift = false;
            this.IsMoved_Flag_Shift_PrivateUserGift = 0;
            this.IsMoved_Speed_PrivateUserGift = 0;
            this.IsReleased_PrivateUserGift = false;
        }

        /// <summary>
        /// Remembers the slide under a press so that the release can check it is still the same
        /// one.
        /// </summary>
        public void PrivateUserGift_Slide_List_Pressed(PrivateUserGiftsSlide inAEGame_Slide_Pressed)
        {
            PrivateUserGift_Slide_Pressed = inAEGame_Slide_Pressed;
        }

        /// <summary>
        /// Forgets the pressed slide, so the coming release is not treated as a tap.
        /// </summary>
        public void PrivateUserGift_Slide_List_UnPressed()
        {
            PrivateUserGift_Slide_Pressed = null;
        }

        /// <summary>
        /// Acts on the slide under a completed tap. The pressed slide's Index must fall within
        /// PrivateUserGift_List: index 4 needs at least 5 gifts. The slide always becomes the
        /// selected one. Only for IsMe, with a logged-in connection and no opening in progress,
        /// does it go further: a closed gift starts its opening animation and sound, and any other
        /// gift opens PrivateUserGiftFromsScreen for its Gift_Id.
        /// </summary>
        public void PrivateUserGift_Slide_List_Select()
        {
            if (PrivateUserGift_Slide_Pressed == null) return;
            if (PrivateUserGift_List == null || PrivateUserGift_List.Count <= 0 || PrivateUserGift_List.Count < (PrivateUserGift_Slide_Pressed.Index + 1)) return;
            PrivateUserGift_Slide_Selected = PrivateUserGift_Slide_Pressed;

            if (IsMe == false) return;

            Gift inAEGameInfo = null;
            try
            {
                inAEGameInfo = PrivateUserGift_List[PrivateUserGift_Slide_Pressed.Index];
            }
            catch (Exception) { }
            if (inAEGameInfo == null) return;
            if (GameClient.IsConnectedLogined == false) return;
            if (IsOpening) return;

            if (inAEGameInfo.Type == "close")
            {
                // Setting IsOpen switches Draw from the closed loop to the opening frames; the
                // popup follows when those frames run out.
                PrivateUserGift_Slide_Selected.IsOpen = true;
                IsOpening = true;
                Sound_OpenGift.Play();
            }
            else
            {
                PrivateUserGiftFromsScreen inAEgiftFromsScreen = new PrivateUserGiftFromsScreen();
                inAEgiftFromsScreen.Gift_ID = inAEGameInfo.Gift_Id;
                this.Popup(inAEgiftFromsScreen);
            }
        }

        /// <summary>
        /// Lays out the existing slides on the three-column grid without rebuilding them, then
        /// refreshes the scroll limit. Each position depends on the previous slide, so positions
        /// must be computed from index 0 upward.
        /// </summary>
        public void privateUserGift_Slide_List_IntialPosition_Refresh()
        {
            if (PrivateUserGift_Slide_List != null && PrivateUserGift_Slide_List.Count > 0)
            {
                for (int i = 0; i < PrivateUserGift_Slide_List.Count; i++)
                {
                    PrivateUserGiftsSlide inAEGameSlide = PrivateUserGift_Slide_List[i];
                    if (i == 0)
                    {
                        inAEGameSlide.IntialPosition = PrivateUserGift_Slide_List_IntialPosition;
                    }
                    else
                    {
                        if (i % 3 == 0)
                        {
                            inAEGameSlide.IntialPosition = new Vector2(PrivateUserGift_Slide_List_IntialPosition.X, PrivateUserGift_Slide_List[i - 1].IntialPosition.Y + 139);
                        }
                        else
                        {
                            inAEGameSlide.IntialPosition = new Vector2(PrivateUserGift_Slide_List[i - 1].IntialPosition.X + PrivateUserGift_Slide_List[i - 1].SlideWidth + 28, PrivateUserGift_Slide_List[i - 1].IntialPosition.Y);
                        }
                    }
                }
            }

            privateUserGift_Slide_List_Position_Y_Shift_Max_Refresh();
        }

        /// <summary>
        /// Furthest the grid may scroll: the height of the grid content minus the visible band
        /// from the grid origin to PrivateUserGift_Slide_LocationPositionY_Max, floored at 0.
        /// Example with the band ending at 674: 20 gifts end on row 7, whose top is 106+6*139 =
        /// 940, so 940-106+113 = 947 and 947-(674-106) = 379. With 7 gifts (3 rows), 391-568 is
        /// below 0, so the result is 0 and the grid cannot scroll.
        /// </summary>
        public void privateUserGift_Slide_List_Position_Y_Shift_Max_Refresh()
        {
            // Starting from 0 makes an empty list give 0-(674-106) = -568, which the floor below
            // clamps to 0.
            PrivateUserGift_Slide_List_Position_Y_Shift_Max = 0;

            if (PrivateUserGift_Slide_List != null && PrivateUserGift_Slide_List.Count > 0)
            {
                PrivateUserGift_Slide_List_Position_Y_Shift_Max = PrivateUserGift_Slide_List[PrivateUserGift_Slide_List.Count - 1].IntialPosition.Y - PrivateUserGift_Slide_List[0].IntialPosition.Y + PrivateUserGift_Slide_List[PrivateUserGift_Slide_List.Count - 1].SlideHeight;
            }
            PrivateUserGift_Slide_List_Position_Y_Shift_Max -= PrivateUserGift_Slide_LocationPositionY_Max - PrivateUserGift_Slide_List_IntialPosition.Y;
            if (PrivateUserGift_Slide_List_Position_Y_Shift_Max <= 0)
                PrivateUserGift_Slide_List_Position_Y_Shift_Max = 0;
        }

        /// <summary>
        /// Handles every touch this frame in design coordinates. A press inside the band starts a
        /// drag and remembers the slide under the finger, and a release on that same slide selects
        /// it. Buttons from menuEntries, or from menuEntries_Pop while isPop is true, are pressed
        /// on touch-down and selected on a release over the same button. It returns the base
        /// result.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool handled = false;
            bool handled_ = false;

            handled = base.HandleInput(input);

            foreach (var touch in input.TouchState)
            {
                // Maps the screen position back through the inverse of TransformMatrix; touchPoint
                // is that position truncated to whole pixels for the button hit boxes.
                var touchPosition = Vector2.Transform(touch.Position, Matrix.Invert(this.TransformMatrix));
                var touchPosition2 = Vector2.Transform(touch.Position, Matrix.Invert(this.TransformMatrix));
                Point touchPoint = new Point((int)touchPosition2.X, (int)touchPosition2.Y);
                switch (touch.State)
                {
                    case TouchLocationState.Pressed:

                        if (this.isPop == false)
                        {
                            // A press starts a scroll only where it lands inside the grid band.
                            if (touchPosition.Y > 76 && touchPosition.Y < PrivateUserGift_Slide_LocationPositionY_Max)
                            {
                                PrivateUserGift_Slide_List_Position_Y_Shift_Enable = true;
                            }
                            else
                            {
                                PrivateUserGift_Slide_List_Position_Y_Shift_Enable = false;
                            }
                        }
                        else
                        {
                            PrivateUserGift_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        // Only a press inside the band resets the drag state; a press outside
                        // leaves any earlier fling speed untouched.
                        if (PrivateUserGift_Slide_List_Position_Y_Shift_Enable == true)
                        {
                            PrivateUserGift_Animation_Imtial();
                            IsPressed_PrivateUserGift = true;
                        }
                        if (this.isPop == false)
                        {
                            if (touchPosition.Y >= 76 && touchPosition.Y <= PrivateUserGift_Slide_LocationPositionY_Max)
                            {
                                if (PrivateUserGift_Slide_List != null && PrivateUserGift_Slide_List.Count > 0)
                                {
                                    for (int i = 0; i < PrivateUserGift_Slide_List.Count; i++)
                                    {
                                        PrivateUserGiftsSlide inAEGameSlide = PrivateUserGift_Slide_List[i];
                                        // Only slides whose shifted top lies between one slide
                                        // height above the grid origin and the screen bottom are
                                        // tested, and the first hit wins.
                                        if (inAEGameSlide.IntialPosition.Y - PrivateUserGift_Slide_List_Position_Y_Shift >= PrivateUserGift_Slide_List_IntialPosition.Y - PrivateUserGift_Slide_List_IntialHeight && inAEGameSlide.IntialPosition.Y - PrivateUserGift_Slide_List_Position_Y_Shift <= 800)
                                        {
                                            // The hit test passes the slide's on-screen centre,
                                            // which is its top-left minus the scroll shift plus
                                            // half its size.
                                            if (Config.isPointInRectangle(inAEGameSlide.IntialPosition - new Vector2(0, PrivateUserGift_Slide_List_Position_Y_Shift)
                                                                          + new Vector2(inAEGameSlide.SlideWidth, inAEGameSlide.SlideHeight) / 2,
                                                                          0, inAEGameSlide.SlideWidth, inAEGameSlide.SlideHeight, touchPosition) == true)
                                            {
                                                PrivateUserGift_Slide_List_Pressed(inAEGameSlide);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (this.isPop == false)
                        {
                            // The first visible, non-disabled button that contains the point is
                            // marked pressed and the remaining input is cleared. Any later button
                            // on the same touch is not checked.
                            if (handled_ == false)
                            {
                                for (int i = 0; i < menuEntries.Count; i++)
                                {
                                    MenuEntry item = menuEntries[i];
                                    if (item.IsVisible == false) continue;
                                    if (item.Type == "Disable") continue;

                                    if (item.HitBounds.Contains(touchPoint))
                                    {
                                        input.Clear();
                                        handled_ = true;
                                        item.isPressed = true;
                                        MenuEntry_Sound();
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (handled_ == false)
                            {
                                for (int i = 0; i < menuEntries_Pop.Count; i++)
                                {
                                    MenuEntry item = menuEntries_Pop[i];
                                    if (item.IsVisible == false) continue;
                                    if (item.Type == "Disable") continue;

                                    if (item.HitBounds.Contains(touchPoint))
                                    {
                                        input.Clear();
                                        handled_ = true;
                                        item.isPressed = true;
                                        MenuEntry_Sound();
                                        break;
                                    }
                                }
                            }
                        }

                        // Both positions are set equal, so the next Update sees no movement and
                        // the scroll does not jump.
                        this.LocationPosition = touchPosition;
                        this.PreLocationPosition = this.LocationPosition;
                        break;
                    case TouchLocationState.Moved:
                        // Leaving the band mid-drag turns scrolling off; Update then lets the grid
                        // coast and settle.
                        if (this.isPop == false)
                        {
                            if (touchPosition.Y >= 76 && touchPosition.Y <= PrivateUserGift_Slide_LocationPositionY_Max)
                            {
                                PrivateUserGift_Slide_List_Position_Y_Shift_Enable = true;
                            }
                            else
                            {
                                PrivateUserGift_Slide_List_Position_Y_Shift_Enable = false;
                            }
                        }
                        else
                        {
                            PrivateUserGift_Slide_List_Position_Y_Shift_Enable = false;
                        }
                        if (PrivateUserGift_Slide_List_Position_Y_Shift_Enable == true)
                        {
                            IsMoved_PrivateUserGift = true;
                            IsReleased_PrivateUserGift = false;
                        }
                        this.LocationPosition = touchPosition;
                        break;
                    case TouchLocationState.Released:
                        // Any release ends the drag for Update, which then applies inertia.
                        IsReleased_PrivateUserGift = true;
                        if (handled_ == false && isPop == false)
                        {
                            // Only a release still inside the pressed slide counts as a tap. A
                            // drag of more than 20 pixels has already cleared the pressed slide in
                            // Update.
                            if (PrivateUserGift_Slide_Pressed != null && Config.isPointInRectangle(PrivateUserGift_Slide_Pressed.IntialPosition - new Vector2(0, PrivateUserGift_Slide_List_Position_Y_Shift)
                                                              + new Vector2(PrivateUserGift_Slide_Pressed.SlideWidth, PrivateUserGift_Slide_Pressed.SlideHeight) / 2,
                                                              0, PrivateUserGift_Slide_Pressed.SlideWidth, PrivateUserGift_Slide_Pressed.SlideHeight, touchPosition) == true)
                            {
                                PrivateUserGift_Slide_List_Select();
                                handled_ = true;
                            }
                            PrivateUserGift_Slide_Pressed = null;
                        }


                        // A button is selected only if it was pressed on touch-down, is not
                        // already selected and the finger lifts inside it; every other button is
                        // reset with IntialMenuEntry. This runs whether or not a pop is open.
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry item = menuEntries[i];
                            if (item.HitBounds.Contains(touchPoint))
                            {
                                if (!item.isSelected && item.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry(i);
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
                        // The same release rule, applied to the pop buttons.
                        for (int i = 0; i < menuEntries_Pop.Count; i++)
                        {
                            MenuEntry item = menuEntries_Pop[i];
                            if (item.HitBounds.Contains(touchPoint))
                            {
                                if (!item.isSelected && item.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry_Pop(i);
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
                        this.LocationPosition = touchPosition;
                        break;
                }
            }
            return handled;
        }

        /// <summary>
        /// Back key: a popup instance closes itself, and a full screen navigates to HomeScreen.
        /// </summary>
        protected void OnCancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.IsScreenPopUp == true)
            {
                this.ExitScreen();
            }
            else
            {
                this.Navigate(new HomeScreen());
            }
        }
        /// <summary>
        /// Opens PrivateGiftsScreen as a popup aimed at userInfo_Player, the user whose gifts are
        /// listed.
        /// </summary>
        private void SendGiftMenuEntry_Selected(object sender, EventArgs e)
        {
            PrivateGiftsScreen screen = new PrivateGiftsScreen();
            screen.AEUserID = userInfo_Player.UserID;
            this.Popup(screen);
        }

        /// <summary>
        /// Starts a loading pop. Any earlier pop is cleared first, then the spinner is shown with a
        /// 6000 ms limit that Draw counts down.
        /// </summary>
        public void LoadingPop()
        {
            this.IntialPop();
            isPop = true;
            isPop_Loading = true;
            isPop_Loading_Delay = 6000;
        }

        /// <summary>
        /// Runs the scroll each frame. While a drag inside the band is active, finger movement
        /// moves the grid and sets a fling speed; otherwise the speed decays and the shift is
        /// pulled back inside 0..Y_Shift_Max. It also retries a pending refresh, updates all
        /// buttons and shows a queued message box.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            if (PrivateUserGift_List_IsRefresh == true)
            {
                PrivateUserGift_List_Refresh();
            }
            // Drag permission is recomputed from the last touch position every frame, overriding
            // what HandleInput set, and an open pop always stops it.
            if (isPop == false)
            {
                if (this.LocationPosition.Y > 76 && this.LocationPosition.Y < PrivateUserGift_Slide_LocationPositionY_Max)
                {
                    PrivateUserGift_Slide_List_Position_Y_Shift_Enable = true;
                }
                else
                {
                    PrivateUserGift_Slide_List_Position_Y_Shift_Enable = false;
                }
            }
            else
            {
                PrivateUserGift_Slide_List_Position_Y_Shift_Enable = false;
            }
            if (PrivateUserGift_Slide_List_Position_Y_Shift_Enable == true)
            {
                if (IsMoved_PrivateUserGift == true)
                {
                    if (LocationPosition.Y != PreLocationPosition.Y)
                    {
                        // Moving the finger up (Y falls) scrolls the grid up, hence the sign flip.
                        // The distance adds up across frames since the press; once it passes 20
                        // pixels either way, the pressed slide is dropped, only once per drag.
                        IsMoved_Flag_Shift_PrivateUserGift += -(LocationPosition.Y - PreLocationPosition.Y);
                        if (Math.Abs(IsMoved_Flag_Shift_PrivateUserGift) > 20 && IsMoved_Flag_PrivateUserGift == false)
                        {
                            IsMoved_Flag_PrivateUserGift = true;
                            PrivateUserGift_Slide_List_UnPressed();
                        }
                        PrivateUserGift_Slide_List_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);
                        // Speed is this frame's movement per second, divided by a further 1.2.
                        // Example: 10 pixels up in a 16 ms frame gives 10/(0.016*1.2) ≈ 521 px/s.
                        // It is clamped to ±1600, and below 200 it counts as no fling.
                        // elapsedTime.Milliseconds is the milliseconds part of the TimeSpan; at 0
                        // the division gives infinity, which the clamp turns into ±1600.
                        IsMoved_Speed_PrivateUserGift = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y)) / (elapsedTime.Milliseconds * 0.001 * 1.2));
                        if (IsMoved_Speed_PrivateUserGift > 1600)
                        {
                            IsMoved_Speed_PrivateUserGift = 1600;
                        }
                        if (IsMoved_Speed_PrivateUserGift < -1600)
                        {
                            IsMoved_Speed_PrivateUserGift = -1600;
                        }
                        if (Math.Abs(IsMoved_Speed_PrivateUserGift) < 200)
                        {
                            IsMoved_Speed_PrivateUserGift = 0;
                        }
                    }
                    // While dragging, the grid may go at most 100 pixels past either end.
                    if (PrivateUserGift_Slide_List_Position_Y_Shift < -100)
                    {
                        PrivateUserGift_Slide_List_Position_Y_Shift = -100;
                    }
                    if (PrivateUserGift_Slide_List_Position_Y_Shift > PrivateUserGift_Slide_List_Position_Y_Shift_Max + 100)
                    {
                        PrivateUserGift_Slide_List_Position_Y_Shift = PrivateUserGift_Slide_List_Position_Y_Shift_Max + 100;
                    }
                }
            }
            // After release, or whenever dragging is off, the fling slows by 200 px/s each second
            // until it reaches 0. Example: 521 px/s in a 16 ms frame drops by 3.2 and moves the
            // grid about 8.3 pixels.
            if (IsReleased_PrivateUserGift == true || PrivateUserGift_Slide_List_Position_Y_Shift_Enable == false)
            {
                if (IsMoved_Speed_PrivateUserGift > 0)
                {
                    IsMoved_Speed_PrivateUserGift -= elapsedTime.Milliseconds * 0.001f * 200f;
                    if (IsMoved_Speed_PrivateUserGift < 0)
                    {
                        IsMoved_Speed_PrivateUserGift = 0;
                    }
                }
                if (IsMoved_Speed_PrivateUserGift < 0)
                {
                    IsMoved_Speed_PrivateUserGift += elapsedTime.Milliseconds * 0.001f * 200f;
                    if (IsMoved_Speed_PrivateUserGift > 0)
                    {
                        IsMoved_Speed_PrivateUserGift = 0;
                    }
                }
                PrivateUserGift_Slide_List_Position_Y_Shift += IsMoved_Speed_PrivateUserGift * elapsedTime.Milliseconds * 0.001f;
                // Past the top, a fling toward it is cancelled and the shift creeps back at 200
                // px/s, stopping exactly at 0.
                if (PrivateUserGift_Slide_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed_PrivateUserGift < 0)
                    {
                        IsMoved_Speed_PrivateUserGift = 0;
                    }

                    PrivateUserGift_Slide_List_Position_Y_Shift += elapsedTime.Milliseconds * 0.001f * 200f;
                    if (PrivateUserGift_Slide_List_Position_Y_Shift > 0)
                    {
                        PrivateUserGift_Slide_List_Position_Y_Shift = 0;
                    }
                }
                // Past the end, the same happens in the other direction, settling exactly on
                // Y_Shift_Max.
                if (PrivateUserGift_Slide_List_Position_Y_Shift > PrivateUserGift_Slide_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed_PrivateUserGift > 0)
                    {
                        IsMoved_Speed_PrivateUserGift = 0;
                    }

                    PrivateUserGift_Slide_List_Position_Y_Shift -= elapsedTime.Milliseconds * 0.001f * 200f;
                    if (PrivateUserGift_Slide_List_Position_Y_Shift < PrivateUserGift_Slide_List_Position_Y_Shift_Max)
                    {
                        PrivateUserGift_Slide_List_Position_Y_Shift = PrivateUserGift_Slide_List_Position_Y_Shift_Max;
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
            // Saves the position, so next frame's delta covers only the movement since this frame.
            this.PreLocationPosition = this.LocationPosition;

            if (String.IsNullOrEmpty(ShowMessage_Title) == false)
            {
                // Waits while the Guide is showing another box. The fields are cleared only after
                // a box is started, so a queued message stays queued until then.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible == false)
                {
                    Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox(ShowMessage_Title, ShowMessage_Content, new string[] { "OK" }, 0, AEGame.MessageBoxIcon_Select, null, null);
                    ShowMessage_Title = "";
                    ShowMessage_Content = "";
                }
            }
        }

        /// <summary>
        /// Draws in four passes: the background, title and empty-state art; the clipped gift grid;
        /// the send bar and buttons; and, while isPop is true, the spinner and pop buttons. It also
        /// counts down the loading pop and advances the gift animations, so both run only as often
        /// as Draw is called.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Once the 6000 ms limit runs out, the loading pop closes even if no list has arrived;
            // at 16 ms per frame that takes about 375 frames.
            if (isPop_Loading_Delay > 0)
            {
                isPop_Loading_Delay -= elapsedTime.Milliseconds;
            }
            if (isPop_Loading_Delay <= 0)
            {
                if (isPop == true && isPop_Loading == true)
                {
                    this.IntialPop();
                }
            }
            // Draw the background

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null,
                            Config.MatrixDisplay);
            // blank is cut to 480x800 and tinted with Color_BgNormal to fill the design screen.
            spriteBatch.Draw(blank, new Vector2(480, 800) / 2,
                new Rectangle(0, 0, 480, 800),
                Color_BgNormal, 0, new Vector2(480, 800) / 2, Config.Scale,
                SpriteEffects.None, 0);

            //Title
            spriteBatch.Draw(Title_bg, new Vector2(0, 0), new Rectangle(0, 0, Title_bg.Width, Title_bg.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            spriteBatch.Draw(Title_Icon, new Vector2(29, 22), new Rectangle(0, 0, Title_Icon.Width, Title_Icon.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
            // "Gifts" is drawn at 1.5 times the font size beside the title icon.
            string strTitle = "Gifts";
            spriteBatch.DrawString(Arial_20_Font, strTitle, new Vector2(82, 14),
                Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(0, 0), 1.5f, SpriteEffects.None, 1f);

            if (PrivateUserGift_Slide_List == null || PrivateUserGift_Slide_List.Count <= 0)
            {
                spriteBatch.Draw(Likegift_bg, new Vector2(240, 389), new Rectangle(0, 0, Likegift_bg.Width, Likegift_bg.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(Likegift_bg.Width, Likegift_bg.Height) / 2, Config.Scale, SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.Draw(Likemore_bg, new Vector2(240, 389), new Rectangle(0, 0, Likemore_bg.Width, Likemore_bg.Height), Color.FromNonPremultiplied(255, 255, 255, 255), 0, new Vector2(Likemore_bg.Width, Likemore_bg.Height) / 2, Config.Scale, SpriteEffects.None, 0);
            }

            spriteBatch.End();

            // Clips the grid pass to the band, from y=76 to
            // PrivateUserGift_Slide_LocationPositionY_Max, converted to device pixels with
            // AEGame.min and Config.widthMin. With the band ending at 674, the clip height is
            // 598*AEGame.min.
            RasterizerState rasterizerState = new RasterizerState();
            rasterizerState.ScissorTestEnable = true;

            spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(0, (int)(76 * AEGame.min), (int)(480 * Config.widthMin), Convert.ToInt32((PrivateUserGift_Slide_LocationPositionY_Max - 76) * AEGame.min));

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, rasterizerState, null, base.TransformMatrix);

            if (PrivateUserGift_Slide_List != null && PrivateUserGift_Slide_List.Count > 0)
            {
                for (int i = 0; i < PrivateUserGift_Slide_List.Count; i++)
                {

                    // Reads the gift at the same index as the slide, so the two lists must stay
                    // the same length and in the same order.
                    Gift inAEGame = PrivateUserGift_List[i];
                    PrivateUserGiftsSlide inAEGameSlide = PrivateUserGift_Slide_List[i];
                    Vector2 tempVector2 = inAEGameSlide.IntialPosition - new Vector2(0, PrivateUserGift_Slide_List_Position_Y_Shift);
                    // Slides more than one slide height above the band top, or below 800, are
                    // skipped, which also pauses their animation.
                    if (tempVector2.Y >= 76 - PrivateUserGift_Slide_List_IntialHeight && tempVector2.Y <= 800)
                    {
                        if (inAEGame.Type == "open")
                        {
                            spriteBatch.Draw(Slide_bg, tempVector2
                             + new Vector2(inAEGameSlide.SlideWidth, inAEGameSlide.SlideHeight) / 2, new Rectangle(0, 0, Slide_bg.Width, Slide_bg.Height), Color.White, 0,
                             new Vector2(Slide_bg.Width, Slide_bg.Height) / 2, Config.Scale, SpriteEffects.None, 0);
                        }
                        if (inAEGame.Type == "close" && inAEGameSlide.IsOpenComplete == false)
                        {

                            // Each slide keeps its own timer. The frame moves one step on the
                            // first Draw after the 0.08 s delay has run out.
                            if (inAEGameSlide.Delay > 0)
                            {
                                inAEGameSlide.Delay -= Convert.ToSingle(elapsedTime.TotalSeconds);
                            }
                            else
                            {
                                inAEGameSlide.Delay = 0.08f;
                                inAEGameSlide.Texture2D_Index++;
                                // Closed gifts loop through all 16 frames: after index 15 comes 0.
                                if (inAEGameSlide.IsOpen == false)
                                {
                                    if (inAEGameSlide.Texture2D_Index >= Gift_Close_List.Count)
                                    {
                                        inAEGameSlide.Texture2D_Index = 0;
                                    }
                                    inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D = Gift_Close_List[inAEGameSlide.Texture2D_Index];
                                }
                                else
                                {
                                    // The opening frames continue from the index the closed loop
                                    // had reached, plus one. Past the last frame, the slide holds
                                    // frame 20 and is marked complete, so this block stops
                                    // running. IsOpening then clears, and an open-gift screen is
                                    // shown with a copy of the gift's details and the listed
                                    // user's ID.
                                    if (inAEGameSlide.Texture2D_Index >= Gift_Open_List.Count)
                                    {
                                        inAEGameSlide.Texture2D_Index = Gift_Open_List.Count - 1;
                                        inAEGameSlide.IsOpenComplete = true;
                                        IsOpening = false;
                                        PrivateUserGiftOpenScreen inAEgiftFromsScreen = new PrivateUserGiftOpenScreen();
                                        inAEgiftFromsScreen.gift_Open = new Gift();
                                        inAEgiftFromsScreen.gift_Open.Type = inAEGame.Type;
                                        inAEgiftFromsScreen.sendUserID = userInfo_Player.UserID;
                                        inAEgiftFromsScreen.gift_Open.Gift_Id = inAEGame.Gift_Id;
                                        inAEgiftFromsScreen.gift_Open.GiftDetail_GiftID = inAEGame.Gift_Id;
                                        inAEgiftFromsScreen.gift_Open.GiftDetail_ID = inAEGame.GiftDetail_ID;
                                        inAEgiftFromsScreen.gift_Open.GiftDetail_SenderUserID = inAEGame.GiftDetail_SenderUserID;
                                        inAEgiftFromsScreen.gift_Open.GiftDetail_SenderName = inAEGame.GiftDetail_SenderName;
                                        inAEgiftFromsScreen.gift_Open.GiftDetail_DateTime = inAEGame.GiftDetail_DateTime;

                                        inAEgiftFromsScreen.gift_Open.send_type = inAEGame.send_type;
                                        inAEgiftFromsScreen.gift_Open.orderId = inAEGame.orderId;
                                        inAEgiftFromsScreen.gift_Open.description = inAEGame.description;
                                        inAEgiftFromsScreen.gift_Open.goodAccount = inAEGame.goodAccount;

                                        Popup(inAEgiftFromsScreen);
                                    }
                                    inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D = Gift_Open_List[inAEGameSlide.Texture2D_Index];
                                }
                            }
                        }

                        // An opened gift draws its 74x74 picture 16 pixels below the slide centre,
                        // and a closed gift draws its 140x140 frame 8 pixels above it. Both scale
                        // the whole texture into that size around its centre, and nothing is drawn
                        // until the texture exists.
                        if (inAEGameSlide.WebTexture2D_Pic != null && inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D != null)
                        {
                            if (inAEGame.Type == "open")
                            {
                                spriteBatch.Draw(inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D, new Rectangle(System.Convert.ToInt32(tempVector2.X + inAEGameSlide.SlideWidth / 2), System.Convert.ToInt32(tempVector2.Y + inAEGameSlide.SlideHeight / 2 + 16), inAEGameSlide.WebTexture2D_Pic.Width, inAEGameSlide.WebTexture2D_Pic.Height),
                                                 new Rectangle(0, 0, inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D.Width, inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D.Height),
                                                 Microsoft.Xna.Framework.Color.White,
                                                 0,
                                                 new Vector2(inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D.Width, inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D.Height) / 2,
                                                 SpriteEffects.None, 0);
                            }
                            else
                            {
                                spriteBatch.Draw(inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D, new Rectangle(System.Convert.ToInt32(tempVector2.X + inAEGameSlide.SlideWidth / 2), System.Convert.ToInt32(tempVector2.Y + inAEGameSlide.SlideHeight / 2 - 8), inAEGameSlide.WebTexture2D_Pic.Width, inAEGameSlide.WebTexture2D_Pic.Height),
                                                 new Rectangle(0, 0, inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D.Width, inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D.Height),
                                                 Microsoft.Xna.Framework.Color.White,
                                                 0,
                                                 new Vector2(inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D.Width, inAEGameSlide.WebTexture2D_Pic.Logic_Texture2D.Height) / 2,
                                                 SpriteEffects.None, 0);
                            }
                        }

                        // Shrinks the name from scale 0.72 in steps of 0.06 until it fits in 108
                        // pixels. Example: a name 170 wide measures 122 at 0.72 and 112 at 0.66,
                        // so it is drawn at about 0.60, which is 102 wide.
                        if (inAEGame.Type == "open" && String.IsNullOrEmpty(inAEGame.Gift_Name) == false)
                        {
                            float tempScale = 0.72f;
                            SpriteFont tempSpriteFont = Arial_20_Font;
                            for (; tempSpriteFont.MeasureString(inAEGame.Gift_Name).X * tempScale > 108f; tempScale -= 0.06f) { }
                            spriteBatch.DrawString(tempSpriteFont, inAEGame.Gift_Name, new Vector2(tempVector2.X + inAEGameSlide.SlideWidth / 2, tempVector2.Y + 19),
                                                    Color.White, 0, tempSpriteFont.MeasureString(inAEGame.Gift_Name) / 2, 1f * tempScale, SpriteEffects.None, 1f);
                        }
                        // Counts above 99 show "99+", and a count of 0 or less draws no badge.
                        if (inAEGame.Type == "open" && inAEGame.Gift_Count > 0)
                        {
                            string tempString = "";
                            if (inAEGame.Gift_Count > 99)
                            {
                                tempString = "99+";
                            }
                            else
                            {
                                tempString = inAEGame.Gift_Count.ToString();
                            }
                            spriteBatch.Draw(Slide_count_bg, new Vector2(tempVector2.X + inAEGameSlide.SlideWidth - 4, tempVector2.Y + inAEGameSlide.SlideHeight - 6), new Rectangle(0, 0, Slide_count_bg.Width, Slide_count_bg.Height), Color.White, 0, new Vector2(Slide_count_bg.Width, Slide_count_bg.Height) / 2
                             , Config.Scale, SpriteEffects.None, 0);
                            spriteBatch.DrawString(Arial_20_Font, tempString, new Vector2(tempVector2.X + inAEGameSlide.SlideWidth - 5, tempVector2.Y + inAEGameSlide.SlideHeight - 5),
                                                    Color.White, 0, Arial_20_Font.MeasureString(tempString) / 2, 0.7f, SpriteEffects.None, 1f);
                        }
                    }
                }
            }
            spriteBatch.End();


            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null,
                            Config.MatrixDisplay);

            // The send bar runs from y=675 to the bottom, behind the send button, and is drawn
            // only when viewing another user's gifts.
            if (IsMe == false)
            {
                spriteBatch.Draw(blank, new Vector2(0, 675), new Rectangle(0, 0, 480, 125), Color.FromNonPremultiplied(10, 54, 109, 255), 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);

            }

            for (int i = 0; i < menuEntries.Count; ++i)
            {
                MenuEntry gameMenuEntrie = menuEntries[i];
                gameMenuEntrie.Draw(spriteBatch, elapsedTime, totalTime);
            }
            spriteBatch.End();

            // The pop pass is drawn last, so the spinner and pop buttons cover the grid.
            if (isPop == true)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);
                if (isPop_Loading == true)
                {
                    // Eight spinner frames, with a new one after more than 100 ms. The source
                    // rectangle for frame n starts at n*Width/8; on a 400-pixel-wide sheet, frame
                    // 3 spans x 150 to 200.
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
                    spriteBatch.Draw(bg_pop_loading, new Vector2(204, 449), new Rectangle(Convert.ToInt32((bg_pop_loading.Width / 8f) * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height), Color.White, 0, new Vector2(0, 0), Config.Scale, SpriteEffects.None, 0);
                }
                for (int i = 0; i < menuEntries_Pop.Count; ++i)
                {
                    MenuEntry gameMenuEntrie = menuEntries_Pop[i];
                    gameMenuEntrie.Draw(spriteBatch, elapsedTime, totalTime);
                }


                spriteBatch.End();
            }

            // The base draw runs after all four passes.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
