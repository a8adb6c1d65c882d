/*
 * Drives the portrait lobby home screen. LoadContent loads fonts and textures and builds the top
 * buttons, the fading More dropdown, the player bar, the quit and connection popups, and hooks the
 * recommendation events. Each frame, Update advances the banner animation, the staged exit in
 * GameProcess, the drag-and-fling scroll of the lobby user grid, the dropdown fade, the gift
 * blinking and the one-shot rating, message and bonus popups. Draw first runs the loading and
 * failure state machine and then paints the layers. HandleInput maps touches into layout
 * coordinates, presses and releases entries, picks grid tiles and triggers pull-to-refresh. All of
 * these share the public flags on this instance and static GameClient and RallaVia.Config values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using RallaVia.GameClients;
using RallaVia.Screens;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA;
using AEMobile.Android.GameFramework.XNA.Graphics;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Sfs2X.Entities;

namespace BravaRa {
	/// <summary>
	/// Keeps two entry lists: menuEntries for the screen's own buttons and menuEntries_Pop for the
	/// current popup. While isPop is true, presses go only to the popup list, so a popup blocks the
	/// buttons beneath it.
	/// </summary>
	public class HomeScreen : GameScreen {
		public SpriteFont MSSansSerif_10_Font;
		public SpriteFont MSSansSerif_12_Font;
		public SpriteFont MSSansSerif_16_Font;
		public SpriteFont MSSansSerif_18_Font;
		public SpriteFont MSSansSerif_20_Font;
		public SpriteFont MSSansSerif_21_Font;
		public SpriteFont MSSansSerif_24_Font;
		/// <summary>
		/// Plain texture tinted at draw time; used for the pressed-tile highlight and for the dim
		/// overlay behind the connection-failure pane.
		/// </summary>
		private Texture2D blank;
		private Texture2D bg;
		public float bg_top_shine_Texture2D_Rotation;
		/// <summary>
		/// Animation phase from 0 to 1 for the top banner. Update adds elapsed ms times 0.002 and
		/// wraps above 1, and Draw rounds it to choose between two banner frames.
		/// </summary>
		public float bg_top_blackjack_Index;
		private Texture2D bg_top_blackjack_1_Texture2D;
		private Texture2D bg_top_blackjack_2_Texture2D;
		private Texture2D bg_top_blackjack_3_Texture2D;
		private Texture2D bg_top_blackjack_4_Texture2D;
		private Texture2D bg_top_blackjack_5_Texture2D;
		private Texture2D bg_top_blackjack_6_Texture2D;
		private Texture2D bg_top_blackjack_7_Texture2D;
		private Texture2D bg_top_top_Texture2D;
		private Texture2D btn_more_Texture2D;
		private Texture2D btn_more_on_Texture2D;
		private Texture2D btn_highscore_Texture2D;
		private Texture2D btn_highscore_on_Texture2D;
		private Texture2D btn_social_Texture2D;
		private Texture2D btn_social_on_Texture2D;
		private Texture2D btn_store_Texture2D;
		private Texture2D btn_store_on_Texture2D;
		private Texture2D btn_giftbox_Texture2D;
		private Texture2D btn_giftbox_on_Texture2D;
		private Texture2D bg_more_Texture2D;
		private Texture2D btn_rewards_Texture2D;
		private Texture2D btn_rewards_on_Texture2D;
		private Texture2D btn_vip_Texture2D;
		private Texture2D btn_vip_on_Texture2D;
		private Texture2D btn_help_Texture2D;
		private Texture2D btn_help_on_Texture2D;
		private Texture2D btn_setting_Texture2D;
		private Texture2D btn_setting_on_Texture2D;
		private Texture2D btn_moregame_Texture2D;
		private Texture2D btn_moregame_on_Texture2D;
		private Texture2D btn_rateus_Texture2D;
		private Texture2D btn_rateus_on_Texture2D;
		private Texture2D btn_contactus_Texture2D;
		private Texture2D btn_contactus_on_Texture2D;
		private Texture2D btn_connect_Texture2D;
		private Texture2D btn_connect_on_Texture2D;
		private Texture2D btn_logout_Texture2D;
		private Texture2D btn_logout_on_Texture2D;
		private Texture2D btn_playnow_Texture2D;
		private Texture2D btn_playnow_on_Texture2D;
		private Texture2D btn_walkaround_Texture2D;
		private Texture2D btn_walkaround_on_Texture2D;
		private Texture2D btn_online_friends_Texture2D;
		private Texture2D btn_online_friends_on_Texture2D;
		private Texture2D people_bg_Texture2D;
		private Texture2D people_vip_bg_Texture2D;
		private Texture2D people_bg_VIP_Crown_Texture2D;
		private Texture2D people_profile_Texture2D;
		private Texture2D people_chips_Texture2D;
		private Texture2D myself_bg_Texture2D;
		private Texture2D myself_profile_Texture2D;
		private Texture2D myself_chip_Texture2D;
		private Texture2D myself_level_loading_d_Texture2D;
		private Texture2D myself_level_loading_Texture2D;
		private Texture2D myself_message_Texture2D;
		private Texture2D myself_message_on_Texture2D;
		private Texture2D myself_gift_Texture2D;
		private Texture2D myself_gift_shine_Texture2D;
		private Texture2D myself_gift_on_Texture2D;
		/// <summary>
		/// Main button list read by HandleInput, Update and Draw. Entries with Type "More" belong
		/// to the dropdown and are added and removed as it fades; the rest stay for the screen's
		/// lifetime.
		/// </summary>
		private List<BravaRa.MenuEntry> menuEntries;
		private BravaRa.MenuEntry MoreMenuEntry;
		private BravaRa.MenuEntry HighscoreMenuEntry;
		private BravaRa.MenuEntry SocialMenuEntry;
		private BravaRa.MenuEntry StoreMenuEntry;
		private BravaRa.MenuEntry GiftboxMenuEntry;
		/// <summary>
		/// Open state of the More dropdown. It is toggled by its button and cleared by the back
		/// key, by a tap outside the dropdown background and by each dropdown action.
		/// </summary>
		public bool IsMore;
		/// <summary>
		/// Shared fade level copied into every dropdown entry's TransparentAlpha. It rises by 30
		/// per frame while open, clamped to 256, and falls by 60 while closed; once it reaches zero
		/// or below, the dropdown entries leave menuEntries.
		/// </summary>
		private int MoreAlpha;
		/// <summary>
		/// Top-left of the dropdown background, used both to draw it and to hit-test the taps that
		/// should close it.
		/// </summary>
		private Vector2 More_Bg_Position;
		private BravaRa.MenuEntry RewardsMenuEntry;
		private BravaRa.MenuEntry VipMenuEntry;
		private BravaRa.MenuEntry HelpMenuEntry;
		private BravaRa.MenuEntry SettingMenuEntry;
		private BravaRa.MenuEntry MoregameMenuEntry;
		private BravaRa.MenuEntry ContactusMenuEntry;
		private BravaRa.MenuEntry FConnectMenuEntry;
		private BravaRa.MenuEntry LoginOutMenuEntry;
		/// <summary>
		/// Set as the last step of LoadContent; Update and Draw do nothing until then, so they
		/// never touch textures or entries that are not built yet.
		/// </summary>
		private bool loadResource;
		private BravaRa.MenuEntry PlaynowMenuEntry;
		private BravaRa.MenuEntry WalkaroundMenuEntry;
		private BravaRa.MenuEntry OnlineFriendsMenuEntry;
		/// <summary>
		/// Local player's avatar, bound to MyProfileMenuEntry through Web_MenuEntry and refreshed
		/// each Draw from the player's "i" variable; stays null if its setup throws at
		/// construction.
		/// </summary>
		public LogicTexture2D HeadPic;
		private BravaRa.MenuEntry MyProfileMenuEntry;
		private BravaRa.MenuEntry MessageMenuEntry;
		/// <summary>
		/// Milliseconds left before the gift button swaps between its normal and shine textures;
		/// only counts down while RallaVia.Config.Gift_Count is above zero.
		/// </summary>
		private int GiftsDelay;
		private BravaRa.MenuEntry GiftsMenuEntry;
		/// <summary>
		/// Popup mode flags. isPop routes presses to menuEntries_Pop and enables popup drawing. At
		/// most one of isPop_Quit, isPop_Loading and isPop_LoadFailed is set at a time, because
		/// every code path that sets one first calls IntialPop.
		/// </summary>
		public bool isPop;
		public bool isPop_Quit;
		public bool isPop_Loading;
		public bool isPop_LoadFailed;
		public int popDelay;
		private Texture2D bg_pop_black;
		private Texture2D bg_pop_loading;
		private Texture2D bg_pop_pane_big;
		private Texture2D bg_pop_pane_small;
		/// <summary>
		/// Entries of the current popup only; IntialPop clears it, and the popup openers fill it
		/// with their own buttons.
		/// </summary>
		private List<BravaRa.MenuEntry> menuEntries_Pop;
		private Texture2D bg_pop_Quit;
		private BravaRa.MenuEntry recommendMenuEntry;
		private BravaRa.MenuEntry downloadMenuEntry;
		private BravaRa.MenuEntry yesMenuEntry;
		private BravaRa.MenuEntry noMenuEntry;
		/// <summary>
		/// Current frame, 0 to 7, of the eight-frame loading spinner strip.
		/// </summary>
		private int isPop_Loading_loading_index;
		/// <summary>
		/// Milliseconds gathered toward the next spinner frame; the frame advances once this
		/// exceeds 100.
		/// </summary>
		private int isPop_Loading_loading_delay;
		private BravaRa.MenuEntry retryMenuEntry;
		private BravaRa.MenuEntry cancelMenuEntry;
		/// <summary>
		/// While true, the loading and failure popups draw over a full black backdrop, and lobby
		/// refresh, tile selection, the level bar animation, rating and bonus all wait; Draw clears
		/// it once the connected loading phase has passed.
		/// </summary>
		public bool isNewIn;
		/// <summary>
		/// Turns true in GameProcess as soon as GameClient reports a logged-in connection; Retry
		/// and UnConnectionPop reset it. Lobby refresh, tile selection, rating and bonus popups
		/// wait on it.
		/// </summary>
		public bool isAllEnd;
		/// <summary>
		/// Milliseconds since the screen, or the last retry, started drawing, stopping just past
		/// 30000. Draw compares it with 2000 and 30000 to choose between the loading spinner,
		/// normal display and the connection-failure popup.
		/// </summary>
		public int LoadingDelay;
		public bool LoadingFailed;
		/// <summary>
		/// Allows a single level-progress request; UserInfo_LevelProcess_Refresh clears it after
		/// sending.
		/// </summary>
		public bool UserInfo_LevelProcess_IsRefresh;
		/// <summary>
		/// Fraction, 0 to 1, of the level bar that is drawn; Draw animates it toward Level_Now /
		/// Level_Total.
		/// </summary>
		public float UserInfo_LevelProcess_Percentage;
		/// <summary>
		/// Label texts and position for pull-to-refresh; String_3 holds the last-refresh time and
		/// is rewritten on each rebuild.
		/// </summary>
		public Vector2 Lobby_User_List_Refresh_String_IntialPosition;
		public string Lobby_User_List_Refresh_String_1;
		public string Lobby_User_List_Refresh_String_2;
		public DateTime Lobby_User_List_Refresh_DateTime;
		public string Lobby_User_List_Refresh_String_3;
		/// <summary>
		/// Requests a rebuild of the lobby grid. It stays set until a refresh actually runs, so
		/// Update retries every frame until the connection and room data are ready.
		/// </summary>
		public bool Lobby_User_List_IsRefresh;
		/// <summary>
		/// Snapshot of lobby users with the local user first. Its order and count match
		/// Lobby_User_Slide_List, and Draw relies on that to pair each tile with its user by index.
		/// </summary>
		public List<User> Lobby_User_List;
		public List<Slide> Lobby_User_Slide_List;
		/// <summary>
		/// Tile colours: a pressed tile gets a blue background and all its text turns white;
		/// otherwise the name, level and chips each use their own colour.
		/// </summary>
		public Color Color_SlidebgPressed = new Color(91, 158, 245);
		public Color Color_SlideDisplayNameNormal = new Color(205, 228, 255);
		public Color Color_SlideLevelNormal = new Color(230, 213, 152);
		public Color Color_SlideAccountNormal = new Color(0, 186, 255);
		public Color Color_SlidePressed = new Color(255, 255, 255);
		/// <summary>
		/// Top-left of the first tile; later tiles are laid out from it in rows of four.
		/// </summary>
		public Vector2 Lobby_User_Slide_IntialPosition;
		/// <summary>
		/// Tile size, also used for the horizontal step (width plus 14) and in the visibility
		/// bounds for picking and drawing.
		/// </summary>
		public int Lobby_User_Slide_IntialWidth;
		public int Lobby_User_Slide_IntialHeight;
		public bool Lobby_User_Slide_Position_Y_Shift_Enable;
		/// <summary>
		/// Vertical scroll offset of the grid in pixels, subtracted from every tile's
		/// IntialPosition. Negative values are an overscroll past the top used for pull-to-refresh;
		/// values above the maximum spring back.
		/// </summary>
		public float Lobby_User_Slide_Position_Y_Shift;
		/// <summary>
		/// Largest resting scroll offset, computed by
		/// Lobby_User_Slide_Position_Y_Shift_Max_Refresh; zero when all tiles fit.
		/// </summary>
		public float Lobby_User_Slide_Position_Y_Shift_Max;
		public bool IsPressed_Lobby_User;
		public bool IsMoved_Lobby_User;
		public bool IsMoved_Flag_Lobby_User;
		/// <summary>
		/// Drag distance gathered over the current touch. Once its size exceeds 20 pixels, the
		/// touch counts as a scroll and the pressed tile is dropped, so no profile opens.
		/// </summary>
		public float IsMoved_Flag_Shift_Lobby_User;
		/// <summary>
		/// Fling speed in pixels per second. While dragging it is clamped to ±1600 and zeroed below
		/// 200; after release it decays by 200 pixels per second each second.
		/// </summary>
		public float IsMoved_Speed_Lobby_User;
		public bool IsReleased_Lobby_User;
		/// <summary>
		/// Touch positions in layout coordinates for the previous and the current frame. Update
		/// takes their Y difference as the drag step and copies the current one into the previous
		/// one near its end.
		/// </summary>
		public Vector2 PreLocationPosition;
		public Vector2 LocationPosition;
		/// <summary>
		/// Exit sequence state read by GameProcess. IsExitGame starts it. The ToLoginScreen and
		/// ToFacebookLogin flags choose the destination; when neither is set, the game closes. The
		/// LoginOut, LoginOut_Sucessful and UnConnection flags record which steps have run.
		/// </summary>
		public bool IsExitGame;
		public bool IsExitGame_ToLoginScreen;
		public bool IsExitGame_ToFacebookLogin;
		public bool IsExitGame_LoginOut;
		public bool IsExitGame_LoginOut_Sucessful;
		public bool IsExitGame_UnConnection;
		/// <summary>
		/// Countdown in milliseconds, set to 6000 when an exit starts; once it drops below zero,
		/// the exit proceeds even if the client still reports being connected.
		/// </summary>
		public int ExitGame_Step_Delay;
		/// <summary>
		/// Locally stored messages for the signed-in user, read from StateManager under a key built
		/// from the user id; empty when nothing was read.
		/// </summary>
		public List<MessageItem> MessageItem_List_Local;
		/// <summary>
		/// Id of the first stored message, or zero when the list is empty or its first item is
		/// null; passed to Message_NewCount.
		/// </summary>
		public long MessageItem_List_Local_Item0_Id;
		private Texture2D Count_bg_s;
		private Texture2D Count_bg_b;
		/// <summary>
		/// While true, Update runs a doubling countdown. The delay is reset to
		/// isPurchaseCount_RefreshDelayDefault each time it expires, and that default then doubles,
		/// so the waits grow 5000, 10000, 20000 ms and so on.
		/// </summary>
		public bool isPurchaseCount_Refresh;
		private int isPurchaseCount_RefreshDelay;
		/// <summary>
		/// Set in LoadContent when RallaVia.Config.Run_Count is exactly 5 and the player has not
		/// rated; Update shows RateScreen once, after connection and loading finish.
		/// </summary>
		private bool IsToRating;
		/// <summary>
		/// Armed by Update when the player record carries a positive BonusLogin; consumed once the
		/// bonus popup opens.
		/// </summary>
		private bool IsToBonus;
		/// <summary>
		/// A non-empty title queued here is shown once in a system message box by Update, which
		/// then clears both strings.
		/// </summary>
		public string ShowMessage_Title;
		public string ShowMessage_Content;
		/// <summary>
		/// Tile under the current touch. It is chosen on press and cleared on release, or once a
		/// drag passes 20 pixels; Draw highlights it.
		/// </summary>
		public Slide Lobby_User_Slide_Pressed;
		/// <summary>
		/// The initial value is overwritten with 5000 in LoadContent before it is used.
		/// </summary>
		private int isPurchaseCount_RefreshDelayDefault = 10000;

		/// <summary>
		/// Only names the screen and fixes portrait orientation; all content and state setup
		/// happens in LoadContent.
		/// </summary>
		public HomeScreen() {
			base.Name = "HomeScreen";
			base.Orientation = DisplayOrientation.Portrait;
		}

		/// <summary>
		/// Builds everything the screen needs in a fixed order: textures before the entries that
		/// take them, menuEntries_Pop before IntialPop clears it, and loadResource last, so Update
		/// and Draw start only once setup is complete.
		/// </summary>
		protected override void LoadContent() {
			RallaVia.Config.roomName = "social";
			base.LoadContent();
			MSSansSerif_10_Font = LoadSync<SpriteFont>("MSSansSerif_10_Font", "Fonts\\Social\\MSSansSerif_10");
			MSSansSerif_12_Font = LoadSync<SpriteFont>("MSSansSerif_12_Font", "Fonts\\Social\\MSSansSerif_12");
			MSSansSerif_16_Font = LoadSync<SpriteFont>("MSSansSerif_16_Font", "Fonts\\Social\\MSSansSerif_16");
			MSSansSerif_18_Font = LoadSync<SpriteFont>("MSSansSerif_18_Font", "Fonts\\Social\\MSSansSerif_18");
			MSSansSerif_20_Font = LoadSync<SpriteFont>("MSSansSerif_20_Font", "Fonts\\Social\\MSSansSerif_20");
			MSSansSerif_21_Font = LoadSync<SpriteFont>("MSSansSerif_21_Font", "Fonts\\Social\\MSSansSerif_21");
			MSSansSerif_24_Font = LoadSync<SpriteFont>("MSSansSerif_24_Font", "Fonts\\Social\\MSSansSerif_24");
			blank = LoadSync<Texture2D>("blank", "Textures\\Social\\Common\\blank");
			bg = LoadSync<Texture2D>("bg", "Textures\\Social\\HomeScreen\\bg");
			bg_top_shine_Texture2D_Rotation = 0f;
			bg_top_blackjack_Index = 0f;
			bg_top_blackjack_1_Texture2D = LoadSync<Texture2D>("bg_top_blackjack_1_Texture2D", "Textures\\Social\\HomeScreen\\lobby01");
			bg_top_blackjack_2_Texture2D = LoadSync<Texture2D>("bg_top_blackjack_2_Texture2D", "Textures\\Social\\HomeScreen\\lobby02");
			bg_top_top_Texture2D = LoadSync<Texture2D>("bg_top_top_Texture2D", "Textures\\Social\\HomeScreen\\bg_top_top");
			btn_more_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_more_Texture2D", "Textures\\Social\\HomeScreen\\btn_more");
			btn_more_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_more_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_more_on");
			btn_highscore_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_highscore_Texture2D", "Textures\\Social\\HomeScreen\\btn_highscore");
			btn_highscore_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_highscore_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_highscore_on");
			btn_social_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_social_Texture2D", "Textures\\Social\\HomeScreen\\btn_social");
			btn_social_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_social_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_social_on");
			btn_store_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_store_Texture2D", "Textures\\Social\\HomeScreen\\btn_store");
			btn_store_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_store_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_store_on");
			btn_giftbox_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_giftbox_Texture2D", "Textures\\Social\\HomeScreen\\btn_giftbox");
			btn_giftbox_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_giftbox_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_giftbox_on");
			bg_more_Texture2D = LoadSync<Texture2D>("bg_more_Texture2D", "Textures\\Social\\HomeScreen\\more\\bg_more_1");
			btn_rewards_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_rewards_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_rewards");
			btn_rewards_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_rewards_on_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_rewards_on");
			btn_vip_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_vip_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_becomevip");
			btn_vip_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_vip_on_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_becomevip_on");
			btn_help_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_help_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_help");
			btn_help_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_help_on_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_help_on");
			btn_setting_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_setting_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_setting");
			btn_setting_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_setting_on_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_setting_on");
			btn_moregame_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_moregame_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_moregame");
			btn_moregame_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_moregame_on_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_moregame_on");
			btn_rateus_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_rateus_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_rateus");
			btn_rateus_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_rateus_on_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_rateus_on");
			btn_contactus_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_contactus_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_contactus");
			btn_contactus_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_contactus_on_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_contactus_on");
			btn_connect_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_connect_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_connect");
			btn_connect_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_connect_on_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_connect_on");
			btn_logout_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_logout_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_logout");
			btn_logout_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_logout_on_Texture2D", "Textures\\Social\\HomeScreen\\more\\btn_logout_on");
			btn_playnow_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_playnow_Texture2D", "Textures\\Social\\HomeScreen\\btn_playnow");
			btn_playnow_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_playnow_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_playnow_on");
			btn_walkaround_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_walkaround_Texture2D", "Textures\\Social\\HomeScreen\\btn_walkaround");
			btn_walkaround_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_walkaround_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_walkaround_on");
			btn_online_friends_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_online_friends_Texture2D", "Textures\\Social\\HomeScreen\\btn_online_friends");
			btn_online_friends_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("btn_online_friends_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_online_friends_on");
			people_bg_Texture2D = LoadSync<Texture2D>("people_bg_Texture2D", "Textures\\Social\\HomeScreen\\people_bg");
			people_vip_bg_Texture2D = LoadSync<Texture2D>("people_vip_bg_Texture2D", "Textures\\Social\\HomeScreen\\people_vip_bg");
			people_bg_VIP_Crown_Texture2D = LoadSync<Texture2D>("people_bg_VIP_Crown_Texture2D", "Textures\\Social\\Common\\people_bg_vip_crown");
			people_profile_Texture2D = LoadSync<Texture2D>("people_profile_Texture2D", "Textures\\Social\\HomeScreen\\people_profile");
			people_chips_Texture2D = LoadSync<Texture2D>("people_chips_Texture2D", "Textures\\Social\\HomeScreen\\people_chips");
			myself_bg_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_bg_Texture2D", "Textures\\Social\\HomeScreen\\myself_bg");
			myself_profile_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_profile_Texture2D", "Textures\\Social\\HomeScreen\\myself_profile");
			myself_chip_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_chip_Texture2D", "Textures\\Social\\HomeScreen\\myself_chip");
			myself_level_loading_d_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_level_loading_d_Texture2D", "Textures\\Social\\HomeScreen\\myself_level_loading_d");
			myself_level_loading_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_level_loading_Texture2D", "Textures\\Social\\HomeScreen\\myself_level_loading");
			myself_message_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_message_Texture2D", "Textures\\Social\\HomeScreen\\btn_message");
			myself_message_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_message_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_message_on");
			myself_gift_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_gift_Texture2D", "Textures\\Social\\HomeScreen\\btn_gift");
			myself_gift_shine_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_gift_shine_Texture2D", "Textures\\Social\\HomeScreen\\btn_gift_shine");
			myself_gift_on_Texture2D = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("myself_gift_on_Texture2D", "Textures\\Social\\HomeScreen\\btn_gift_on");
			// Buttons go into menuEntries in creation order. HandleInput scans that list in order
			// and takes the first hit, so this order decides which entry wins where bounds
			// overlap.
			menuEntries = new List<BravaRa.MenuEntry>();
			MoreMenuEntry = new BravaRa.MenuEntry(btn_more_Texture2D);
			MoreMenuEntry.Name = "MoreMenuEntry";
			MoreMenuEntry.Texture_Item = btn_more_Texture2D;
			MoreMenuEntry.Texture_AlternateItem = btn_more_on_Texture2D;
			MoreMenuEntry.AlternateTime = 60;
			// Top bar buttons sit 120 pixels apart at y 3: x 40, 160, 280 and 400.
			MoreMenuEntry.Position = new Vector2(40f, 3f);
			MoreMenuEntry.Selected += MoreMenuEntrySelected;
			AddMenuEntry(MoreMenuEntry);
			HighscoreMenuEntry = new BravaRa.MenuEntry(btn_highscore_Texture2D);
			HighscoreMenuEntry.Name = "HighscoreMenuEntry";
			HighscoreMenuEntry.Texture_Item = btn_highscore_Texture2D;
			HighscoreMenuEntry.Texture_AlternateItem = btn_highscore_on_Texture2D;
			HighscoreMenuEntry.AlternateTime = 60;
			HighscoreMenuEntry.Position = new Vector2(160f, 3f);
			HighscoreMenuEntry.Selected += HighscoreMenuEntrySelected;
			AddMenuEntry(HighscoreMenuEntry);
			SocialMenuEntry = new BravaRa.MenuEntry(btn_social_Texture2D);
			SocialMenuEntry.Name = "SocialMenuEntry";
			SocialMenuEntry.Texture_Item = btn_social_Texture2D;
			SocialMenuEntry.Texture_AlternateItem = btn_social_on_Texture2D;
			SocialMenuEntry.AlternateTime = 60;
			SocialMenuEntry.Position = new Vector2(280f, 3f);
			SocialMenuEntry.Selected += SocialMenuEntrySelected;
			AddMenuEntry(SocialMenuEntry);
			StoreMenuEntry = new BravaRa.MenuEntry(btn_store_Texture2D);
			StoreMenuEntry.Name = "StoreMenuEntry";
			StoreMenuEntry.Texture_Item = btn_store_Texture2D;
			StoreMenuEntry.Texture_AlternateItem = btn_store_on_Texture2D;
			StoreMenuEntry.AlternateTime = 60;
			StoreMenuEntry.Position = new Vector2(400f, 3f);
			StoreMenuEntry.Selected += StoreMenuEntrySelected;
			AddMenuEntry(StoreMenuEntry);
			// The dropdown starts closed and fully transparent. The entries added below are
			// therefore removed again by the first Update, and Update re-adds them only while
			// IsMore is set.
			IsMore = false;
			MoreAlpha = 0;
			More_Bg_Position = new Vector2(0f, 40f);
			RewardsMenuEntry = new BravaRa.MenuEntry(btn_rewards_Texture2D);
			// Type "More" marks dropdown entries. HandleInput tests them before the other buttons,
			// and Draw paints them above the dropdown background.
			RewardsMenuEntry.Type = "More";
			RewardsMenuEntry.Name = "RewardsMenuEntry";
			RewardsMenuEntry.Texture_Item = btn_rewards_Texture2D;
			RewardsMenuEntry.Texture_AlternateItem = btn_rewards_on_Texture2D;
			RewardsMenuEntry.AlternateTime = 60;
			RewardsMenuEntry.TransparentAlpha = MoreAlpha;
			// Dropdown rows are stacked 82 pixels apart from y 91: 91, 173, 255, 337, 419, 501,
			// then 583, or 581 for the logout row.
			RewardsMenuEntry.Position = new Vector2(15f, 91f);
			RewardsMenuEntry.Selected += RewardsMenuEntrySelected;
			AddMenuEntry(RewardsMenuEntry);
			VipMenuEntry = new BravaRa.MenuEntry(btn_vip_Texture2D);
			VipMenuEntry.Type = "More";
			VipMenuEntry.Name = "VipMenuEntry";
			VipMenuEntry.Texture_Item = btn_vip_Texture2D;
			VipMenuEntry.Texture_AlternateItem = btn_vip_on_Texture2D;
			VipMenuEntry.AlternateTime = 60;
			VipMenuEntry.TransparentAlpha = MoreAlpha;
			VipMenuEntry.Position = new Vector2(15f, 173f);
			VipMenuEntry.Selected += VipMenuEntrySelected;
			AddMenuEntry(VipMenuEntry);
			HelpMenuEntry = new BravaRa.MenuEntry(btn_help_Texture2D);
			HelpMenuEntry.Type = "More";
			HelpMenuEntry.Name = "HelpMenuEntry";
			HelpMenuEntry.Texture_Item = btn_help_Texture2D;
			HelpMenuEntry.Texture_AlternateItem = btn_help_on_Texture2D;
			HelpMenuEntry.AlternateTime = 60;
			HelpMenuEntry.TransparentAlpha = MoreAlpha;
			HelpMenuEntry.Position = new Vector2(15f, 255f);
			HelpMenuEntry.Selected += HelpMenuEntrySelected;
			AddMenuEntry(HelpMenuEntry);
			SettingMenuEntry = new BravaRa.MenuEntry(btn_setting_Texture2D);
			SettingMenuEntry.Type = "More";
			SettingMenuEntry.Name = "SettingMenuEntry";
			SettingMenuEntry.Texture_Item = btn_setting_Texture2D;
			SettingMenuEntry.Texture_AlternateItem = btn_setting_on_Texture2D;
			SettingMenuEntry.AlternateTime = 60;
			SettingMenuEntry.TransparentAlpha = MoreAlpha;
			SettingMenuEntry.Position = new Vector2(15f, 337f);
			SettingMenuEntry.Selected += SettingMenuEntrySelected;
			AddMenuEntry(SettingMenuEntry);
			MoregameMenuEntry = new BravaRa.MenuEntry(btn_moregame_Texture2D);
			MoregameMenuEntry.Type = "More";
			MoregameMenuEntry.Name = "MoregameMenuEntry";
			MoregameMenuEntry.Texture_Item = btn_moregame_Texture2D;
			MoregameMenuEntry.Texture_AlternateItem = btn_moregame_on_Texture2D;
			MoregameMenuEntry.AlternateTime = 60;
			MoregameMenuEntry.TransparentAlpha = MoreAlpha;
			MoregameMenuEntry.Position = new Vector2(15f, 419f);
			MoregameMenuEntry.Selected += MoregameMenuEntrySelected;
			AddMenuEntry(MoregameMenuEntry);
			ContactusMenuEntry = new BravaRa.MenuEntry(btn_contactus_Texture2D);
			ContactusMenuEntry.Type = "More";
			ContactusMenuEntry.Name = "ContactusMenuEntry";
			ContactusMenuEntry.Texture_Item = btn_contactus_Texture2D;
			ContactusMenuEntry.Texture_AlternateItem = btn_contactus_on_Texture2D;
			ContactusMenuEntry.AlternateTime = 60;
			ContactusMenuEntry.TransparentAlpha = MoreAlpha;
			ContactusMenuEntry.Position = new Vector2(15f, 501f);
			ContactusMenuEntry.Selected += ContactusMenuEntrySelected;
			AddMenuEntry(ContactusMenuEntry);
			// Only one of FConnectMenuEntry and LoginOutMenuEntry is created, chosen by the login
			// flag at load time. The other stays null, which Update checks before setting its
			// alpha.
			if (!RallaVia.Config.IsFaceBookLogined) {
				FConnectMenuEntry = new BravaRa.MenuEntry(btn_connect_Texture2D);
				FConnectMenuEntry.Type = "More";
				FConnectMenuEntry.Name = "FConnectMenuEntry";
				FConnectMenuEntry.Texture_Item = btn_connect_Texture2D;
				FConnectMenuEntry.Texture_AlternateItem = btn_connect_on_Texture2D;
				FConnectMenuEntry.AlternateTime = 60;
				FConnectMenuEntry.TransparentAlpha = MoreAlpha;
				FConnectMenuEntry.Position = new Vector2(15f, 583f);
				FConnectMenuEntry.Selected += FConnectMenuEntrySelected;
				AddMenuEntry(FConnectMenuEntry);
			} else {
				LoginOutMenuEntry = new BravaRa.MenuEntry(btn_logout_Texture2D);
				LoginOutMenuEntry.Type = "More";
				LoginOutMenuEntry.Name = "LoginOutMenuEntry";
				LoginOutMenuEntry.Texture_Item = btn_logout_Texture2D;
				LoginOutMenuEntry.Texture_AlternateItem = btn_logout_on_Texture2D;
				LoginOutMenuEntry.AlternateTime = 60;
				LoginOutMenuEntry.TransparentAlpha = MoreAlpha;
				LoginOutMenuEntry.Position = new Vector2(15f, 581f);
				LoginOutMenuEntry.Selected += LoginOutMenuEntrySelected;
				AddMenuEntry(LoginOutMenuEntry);
			}
			PlaynowMenuEntry = new BravaRa.MenuEntry(btn_playnow_Texture2D);
			PlaynowMenuEntry.Name = "PlaynowMenuEntry";
			PlaynowMenuEntry.Texture_Item = btn_playnow_Texture2D;
			PlaynowMenuEntry.Texture_AlternateItem = btn_playnow_on_Texture2D;
			PlaynowMenuEntry.AlternateTime = 60;
			PlaynowMenuEntry.Position = new Vector2(15f, 227f);
			PlaynowMenuEntry.Selected += PlaynowMenuEntrySelected;
			AddMenuEntry(PlaynowMenuEntry);
			WalkaroundMenuEntry = new BravaRa.MenuEntry(btn_walkaround_Texture2D);
			WalkaroundMenuEntry.Name = "WalkaroundMenuEntry";
			WalkaroundMenuEntry.Texture_Item = btn_walkaround_Texture2D;
			WalkaroundMenuEntry.Texture_AlternateItem = btn_walkaround_on_Texture2D;
			WalkaroundMenuEntry.AlternateTime = 60;
			WalkaroundMenuEntry.Position = new Vector2(242f, 207f);
			WalkaroundMenuEntry.Selected += WalkaroundMenuEntrySelected;
			OnlineFriendsMenuEntry = new BravaRa.MenuEntry(btn_online_friends_Texture2D);
			OnlineFriendsMenuEntry.Name = "OnlineFriendsMenuEntry";
			OnlineFriendsMenuEntry.Texture_Item = btn_online_friends_Texture2D;
			OnlineFriendsMenuEntry.Texture_AlternateItem = btn_online_friends_on_Texture2D;
			OnlineFriendsMenuEntry.AlternateTime = 60;
			OnlineFriendsMenuEntry.Position = new Vector2(242f, 227f);
			OnlineFriendsMenuEntry.Selected += OnlineFriendsMenuEntrySelected;
			AddMenuEntry(OnlineFriendsMenuEntry);
			MyProfileMenuEntry = new BravaRa.MenuEntry(myself_profile_Texture2D);
			MyProfileMenuEntry.Texture_Item = myself_profile_Texture2D;
			MyProfileMenuEntry.Texture_AlternateItem = myself_profile_Texture2D;
			MyProfileMenuEntry.AlternateTime = 60;
			MyProfileMenuEntry.Position = new Vector2(52f, 676f);
			// Origin at the texture centre, so Position (52, 676) is the avatar's centre rather
			// than its corner.
			MyProfileMenuEntry.Origin_Position = new Vector2(myself_profile_Texture2D.Width, myself_profile_Texture2D.Height)/2f;
			MyProfileMenuEntry.Scale = 1f;
			MyProfileMenuEntry.AlternateScale = 0.8f;
			MyProfileMenuEntry.WH_SetByUser = true;
			MyProfileMenuEntry.WH_Width = myself_profile_Texture2D.Width;
			MyProfileMenuEntry.WH_Height = myself_profile_Texture2D.Height;
			MyProfileMenuEntry.HitBounds_SetByUser_Flag = true;
			// Custom hit area covering the whole player bar rather than only the avatar: with
			// Position (52, 676) it starts at x -1, y 628 and spans 326 by 89 pixels.
			MyProfileMenuEntry.HitBounds_SetByUser = new Rectangle(Convert.ToInt32(MyProfileMenuEntry.Position.X) - 53, Convert.ToInt32(MyProfileMenuEntry.Position.Y - 48f), 326, 89);
			MyProfileMenuEntry.Selected += MyProfileMenuEntrySelected;
			AddMenuEntry(MyProfileMenuEntry);
			// Wrapped in try so a missing player record leaves HeadPic unset or partly set instead
			// of failing the whole load; Draw null-checks HeadPic before refreshing it.
			try {
				HeadPic = new LogicTexture2D(myself_profile_Texture2D.Width, myself_profile_Texture2D.Height, myself_profile_Texture2D, Context as AEGame);
				HeadPic.ID = GameClient.IntialUserInfo.UserID.ToString();
				HeadPic.IsOnline = false;
				HeadPic.LocalType = "HeadPic";
				HeadPic.LogicUrl = "";
				HeadPic.Width = myself_profile_Texture2D.Width;
				HeadPic.Height = myself_profile_Texture2D.Height;
				HeadPic.Web_MenuEntry = MyProfileMenuEntry;
				HeadPic.LogicTexture2D_HeadPic_Refresh(((object) GameClient.IntialUserInfo.UserHeadPic).ToString());
			} catch (Exception) {
			}
			MessageMenuEntry = new BravaRa.MenuEntry(myself_message_Texture2D);
			MessageMenuEntry.Name = "MessageMenuEntry";
			MessageMenuEntry.Texture_Item = myself_message_Texture2D;
			MessageMenuEntry.Texture_AlternateItem = myself_message_on_Texture2D;
			MessageMenuEntry.AlternateTime = 60;
			MessageMenuEntry.Position = new Vector2(415f, 642f);
			MessageMenuEntry.Selected += MessageMenuEntrySelected;
			AddMenuEntry(MessageMenuEntry);
			GiftsDelay = 0;
			GiftsMenuEntry = new BravaRa.MenuEntry(myself_gift_Texture2D);
			GiftsMenuEntry.Name = "GiftsMenuEntry";
			GiftsMenuEntry.Texture_Item = myself_gift_Texture2D;
			GiftsMenuEntry.Texture_AlternateItem = myself_gift_on_Texture2D;
			GiftsMenuEntry.AlternateTime = 60;
			GiftsMenuEntry.Position = new Vector2(360f, 636f);
			GiftsMenuEntry.Selected += GiftsMenuEntrySelected;
			AddMenuEntry(GiftsMenuEntry);
			bg_pop_black = LoadSync<Texture2D>("bg_pop_black", "Textures\\Social\\Common\\bg_pop_black");
			bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");
			bg_pop_pane_big = LoadSync<Texture2D>("bg_pop_pane_big", "Textures\\Social\\Common\\bg_pop_pane_big");
			bg_pop_pane_small = LoadSync<Texture2D>("bg_pop_pane_small", "Textures\\Social\\Common\\bg_pop_pane_small");
			// The popup list must exist before IntialPop runs, because IntialPop clears it.
			menuEntries_Pop = new List<BravaRa.MenuEntry>();
			IntialPop();
			popDelay = 0;
			bg_pop_Quit = LoadSync<Texture2D>("bg_quit", "Textures\\Social\\Quit\\bg_quit");
			Texture2D recommendTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("recommend", "Textures\\Social\\Quit\\bg_quitGame");
			// Falls back to the bundled quit artwork when no recommended app or icon has been
			// fetched; Recommend_Refreshed swaps the icon in later.
			if (RecommendGameManager.Current.Recommend != null && RecommendGameManager.Current.Recommend.Icon346x200Texture != null)
				recommendTexture = RecommendGameManager.Current.Recommend.Icon346x200Texture;
			recommendMenuEntry = new BravaRa.MenuEntry(recommendTexture);
			recommendMenuEntry.Texture_AlternateItem = recommendTexture;
			recommendMenuEntry.Position = new Vector2(71f, 292f);
			recommendMenuEntry.Selected += recommendMenuEntry_Selected;
			Texture2D tryTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("button_try", "Textures\\Social\\Quit\\button_try");
			Texture2D tryOnTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("button_try_on", "Textures\\Social\\Quit\\button_try_on");
			downloadMenuEntry = new BravaRa.MenuEntry(tryTexture);
			downloadMenuEntry.Texture_AlternateItem = tryOnTexture;
			downloadMenuEntry.AlternateTime = 60;
			downloadMenuEntry.Position = new Vector2(58f, 500f);
			downloadMenuEntry.Selected += downloadMenuEntry_Selected;
			Texture2D exitTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("button_exit", "Textures\\Social\\Quit\\button_exit");
			Texture2D exitOnTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("button_exit_on", "Textures\\Social\\Quit\\button_exit_on");
			yesMenuEntry = new BravaRa.MenuEntry(exitTexture);
			yesMenuEntry.Texture_AlternateItem = exitOnTexture;
			yesMenuEntry.AlternateTime = 60;
			yesMenuEntry.Position = new Vector2(190f, 500f);
			yesMenuEntry.Selected += YesMenuEntrySelected;
			Texture2D quitCancelTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("button_cancel", "Textures\\Social\\Quit\\button_cancel");
			Texture2D quitCancelOnTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("button_cancel_on", "Textures\\Social\\Quit\\button_cancel_on");
			noMenuEntry = new BravaRa.MenuEntry(quitCancelTexture);
			noMenuEntry.Texture_AlternateItem = quitCancelOnTexture;
			noMenuEntry.AlternateTime = 60;
			noMenuEntry.Position = new Vector2(330f, 500f);
			noMenuEntry.Selected += NoMenuEntrySelected;
			isPop_Loading_loading_index = 0;
			isPop_Loading_loading_delay = 0;
			Texture2D retryTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("retry", "Textures\\Social\\Common\\btn_retry");
			Texture2D retryOnTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("retry_On", "Textures\\Social\\Common\\btn_retry_on");
			retryMenuEntry = new BravaRa.MenuEntry(retryTexture);
			retryMenuEntry.Texture_AlternateItem = retryOnTexture;
			retryMenuEntry.AlternateTime = 60;
			retryMenuEntry.Position = new Vector2(33f, 184f);
			retryMenuEntry.Selected += RetryMenuEntrySelected;
			Texture2D cancelTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("cancel", "Textures\\Social\\Common\\btn_cancel");
			Texture2D cancelOnTexture = LoadSync<Microsoft.Xna.Framework.Graphics.Texture2D>("cancel_On", "Textures\\Social\\Common\\btn_cancel_on");
			cancelMenuEntry = new BravaRa.MenuEntry(cancelTexture);
			cancelMenuEntry.Texture_AlternateItem = cancelOnTexture;
			cancelMenuEntry.AlternateTime = 60;
			cancelMenuEntry.Position = new Vector2(158f, 184f);
			cancelMenuEntry.Selected += CancelMenuEntrySelected;
			// The back key is handled by OnCancel for as long as this screen is loaded.
			base.BackKeyPressed += OnCancel;
			// Publishes this instance in a static field of GameClient; UnloadContent sets it back
			// to null.
			GameClient.homeScreen = this;
			isAllEnd = false;
			LoadingDelay = 0;
			LoadingFailed = false;
			// Allows the single level-progress request once the client is connected.
			UserInfo_LevelProcess_IsRefresh = true;
			UserInfo_LevelProcess_Percentage = 0f;
			// Pull-to-refresh text is centred at (240, 238), above the first tile row at y 314. It
			// moves with the scroll offset, so it only enters the clipped grid area, which starts
			// at 310, when the list is pulled down.
			Lobby_User_List_Refresh_String_IntialPosition = new Vector2(240f, 238f);
			Lobby_User_List_Refresh_String_1 = "Drag down to refresh";
			Lobby_User_List_Refresh_String_2 = "Release to refresh";
			Lobby_User_List_Refresh_DateTime = DateTime.Now;
			Lobby_User_List_Refresh_String_3 = "Last refresh" + DateTime.Now.ToString("HH:mm");
			// Requests the first grid build; Update keeps calling Lobby_User_List_Refresh until
			// the connection and the lobby room are ready.
			Lobby_User_List_IsRefresh = true;
			Lobby_User_List = new List<User>();
			Lobby_User_Slide_List = new List<Slide>();
			Lobby_User_Slide_IntialPosition = new Vector2(19f, 314f);
			Lobby_User_Slide_IntialWidth = 104;
			Lobby_User_Slide_IntialHeight = 126;
			Lobby_User_Slide_Position_Y_Shift_Enable = false;
			Lobby_User_Slide_Position_Y_Shift = 0f;
			Lobby_User_Slide_Position_Y_Shift_Max = 0f;
			IsPressed_Lobby_User = false;
			IsMoved_Lobby_User = false;
			IsMoved_Flag_Lobby_User = false;
			IsMoved_Flag_Shift_Lobby_User = 0f;
			IsMoved_Speed_Lobby_User = 0f;
			IsReleased_Lobby_User = false;
			PreLocationPosition = new Vector2(0f, 0f);
			LocationPosition = new Vector2(0f, 0f);
			IsExitGame = false;
			IsExitGame_ToLoginScreen = false;
			IsExitGame_ToFacebookLogin = false;
			IsExitGame_LoginOut = false;
			IsExitGame_LoginOut_Sucessful = false;
			IsExitGame_UnConnection = false;
			ExitGame_Step_Delay = 0;
			// Stored messages are read only when a user with a non-empty id exists; otherwise the
			// list stays null and is replaced by an empty one below.
			if (GameService.user != null && !String.IsNullOrEmpty(GameService.user.Id))
				MessageItem_List_Local = StateManager.Shared.Get<List<MessageItem>>("MessageItem_List_Local_" + GameService.user.Id);
			// Item0_Id defaults to zero for a missing list, an empty list or a null first item.
			if (MessageItem_List_Local == null) {
				MessageItem_List_Local = new List<MessageItem>();
				MessageItem_List_Local_Item0_Id = 0L;
			} else if (MessageItem_List_Local.Count > 0 && MessageItem_List_Local[0] != null)
				MessageItem_List_Local_Item0_Id = MessageItem_List_Local[0].Id;
			else
				MessageItem_List_Local_Item0_Id = 0L;
			Count_bg_s = LoadSync<Texture2D>("Count_bg_s", "Textures\\Social\\Common\\tag");
			Count_bg_b = LoadSync<Texture2D>("Count_bg_b", "Textures\\Social\\Common\\tag_long");
			// The badge counters are reset before the client is asked for new message counts.
			RallaVia.Config.Message_Count = 0;
			RallaVia.Config.gameClient.Message_NewCount(MessageItem_List_Local_Item0_Id, -1L);
			RallaVia.Config.Purchase_Count = 0;
			isPurchaseCount_Refresh = true;
			isPurchaseCount_RefreshDelay = 0;
			isPurchaseCount_RefreshDelayDefault = 5000;
			// Subscribes to recommendation updates and asks for the next one. UnloadContent
			// unsubscribes both handlers, so the manager's events no longer point at this screen
			// after it unloads.
			RecommendGameManager.Current.Refreshed += new RecommendGameManager.RefreshHandle(Recommend_Refreshed);
			RecommendGameManager.Current.Failed += Recommend_Failed;
			RecommendGameManager.Current.NextRecommend();
			IsToRating = false;
			if (RallaVia.Config.Run_Count == 5 && !RallaVia.Config.IsRating)
				IsToRating = true;
			IsToBonus = false;
			ShowMessage_Title = "";
			ShowMessage_Content = "";
			RallaVia.Config.isSociaScreen = false;
			// Every layout coordinate in this class is in the 480 by 800 design space. This matrix
			// maps that space to the device, and HandleInput inverts it to map touches back.
			base.TransformMatrix = RallaVia.Config.MatrixDisplay;
			// Last step: from here on, Update and Draw run.
			loadResource = true;
			GameClient.GameServiceAccount_Refresh();
			RallaVia.Config.gameClient.Message_NewCount(MessageItem_List_Local_Item0_Id, -1L);
			AudioManager.Current.StopSoundEffect("gameBackground");
		}

		/// <summary>
		/// Undoes the registrations made in LoadContent, the static screen reference and both
		/// recommendation handlers, before the base unload.
		/// </summary>
		public override void UnloadContent() {
			GameClient.homeScreen = null;
			RecommendGameManager.Current.Refreshed -= Recommend_Refreshed;
			RecommendGameManager.Current.Failed -= Recommend_Failed;
			base.UnloadContent();
		}

		/// <summary>
		/// Plays the click sound on each press that HandleInput accepts.
		/// </summary>
		public void MenuEntry_Sound() {
			AudioManager.Current.PlaySoundEffect("button_click");
		}

		/// <summary>
		/// Adds only if absent, so Update can call it every frame while the dropdown is open
		/// without creating duplicates.
		/// </summary>
		public void AddMenuEntry(BravaRa.MenuEntry item) {
			if (!menuEntries.Contains(item))
				menuEntries.Add(item);
		}

		/// <summary>
		/// Resets the entry's own state through IntialMenuEntry before removing it, so a dropdown
		/// entry does not come back half-pressed when reopened; absent entries are ignored.
		/// </summary>
		public void RemoveMenuEntry(BravaRa.MenuEntry item) {
			if (!menuEntries.Contains(item))
				return;
			item.IntialMenuEntry();
			menuEntries.Remove(item);
		}

		/// <summary>
		/// Marks the entry selected on release; the !isSelected test in HandleInput keeps an entry
		/// that is already selected from being selected again.
		/// </summary>
		protected virtual void OnSelectEntry(int entryIndex) {
			menuEntries[entryIndex].isSelected = true;
		}

		protected virtual void OnReleaseEntry(int entryIndex) {
			menuEntries[entryIndex].isSelected = false;
		}

		/// <summary>
		/// Same add-if-absent rule as AddMenuEntry, for menuEntries_Pop.
		/// </summary>
		public void AddMenuEntry_Pop(BravaRa.MenuEntry item) {
			if (!menuEntries_Pop.Contains(item))
				menuEntries_Pop.Add(item);
		}

		/// <summary>
		/// Same resetting remove as RemoveMenuEntry, for menuEntries_Pop.
		/// </summary>
		public void RemoveMenuEntry_Pop(BravaRa.MenuEntry item) {
			if (!menuEntries_Pop.Contains(item))
				return;
			item.IntialMenuEntry();
			menuEntries_Pop.Remove(item);
		}

		protected virtual void OnSelectEntry_Pop(int entryIndex) {
			menuEntries_Pop[entryIndex].isSelected = true;
		}

		protected virtual void OnReleaseEntry_Pop(int entryIndex) {
			menuEntries_Pop[entryIndex].isSelected = false;
		}

		/// <summary>
		/// Closes any popup by clearing all four popup flags and the popup entry list. Every popup
		/// opener calls this first, so opening one popup always replaces another.
		/// </summary>
		public void IntialPop() {
			isPop = false;
			isPop_Quit = false;
			isPop_Loading = false;
			isPop_LoadFailed = false;
			popDelay = 0;
			menuEntries_Pop.Clear();
		}

		/// <summary>
		/// Sends at most one level-progress request: the flag is cleared before the call, so
		/// Update's per-frame calls do nothing afterwards.
		/// </summary>
		public void UserInfo_LevelProcess_Refresh() {
			if (!UserInfo_LevelProcess_IsRefresh)
				return;
			UserInfo_LevelProcess_IsRefresh = false;
			RallaVia.Config.gameClient.UserInfo_LevelProcess_Get();
		}

		/// <summary>
		/// Rebuilds the grid's user snapshot from the current lobby room. While not connected,
		/// before isAllEnd, or while the room or its user list is missing, it returns without
		/// clearing the request flag, so Update retries on later frames.
		/// </summary>
		public void Lobby_User_List_Refresh() {
			if (!Lobby_User_List_IsRefresh)
				return;
			if (!(isAllEnd && GameClient.IsConnectedLogined))
				return;
			if (GameClient.Room_CurrentLobby == null || GameClient.Room_CurrentLobby.UserList == null)
				return;
			// Cleared only once the data is known to be available, which makes each request run
			// exactly once.
			Lobby_User_List_IsRefresh = false;
			if (Lobby_User_List == null)
				Lobby_User_List = new List<User>();
			Lobby_User_List.Clear();
			if (GameClient.Room_CurrentLobby.UserList.Count > 0) {
				// Copies users in room order and stops after the 101st one, which keeps the grid
				// size bounded.
				for (int i = 0; i < GameClient.Room_CurrentLobby.UserList.Count; i++) {
					Lobby_User_List.Add(GameClient.Room_CurrentLobby.UserList[i]);
					if (Lobby_User_List.Count > 100)
						break;
				}
			}
			// The local user is removed wherever it appears and reinserted at index 0, so the
			// player's own tile comes first, even when it lay beyond the copied range.
			if (Lobby_User_List.Contains(GameClient.smartFox.MySelf))
				Lobby_User_List.Remove(GameClient.smartFox.MySelf);
			Lobby_User_List.Insert(0, GameClient.smartFox.MySelf);
			// The refresh time feeds the label under the pull-to-refresh text; Draw replaces that
			// label with a 24-hour notice once the time is older than that.
			Lobby_User_List_Refresh_DateTime = DateTime.Now;
			Lobby_User_List_Refresh_String_3 = "Last refresh" + DateTime.Now.ToString("HH:mm:ss");
			// Tiles are rebuilt to match the new list, index for index.
			Lobby_User_Slide_List_Intial();
		}

		/// <summary>
		/// Creates one tile per user in Lobby_User_List, with the same index, lays the tiles out
		/// four per row, starts each avatar load, then recomputes the scroll limit. Each tile is
		/// positioned from the previous one, so they must be built in order.
		/// </summary>
		public void Lobby_User_Slide_List_Intial() {
			if (Lobby_User_List == null)
				return;
			Lobby_User_Slide_List.Clear();
			if (Lobby_User_List.Count > 0) {
				for (int i = 0; i < Lobby_User_List.Count; i++) {
					User user = Lobby_User_List[i];
					Slide slide = new Slide();
					slide.Index = i;
					slide.SlideWidth = Lobby_User_Slide_IntialWidth;
					slide.SlideHeight = Lobby_User_Slide_IntialHeight;
					// Layout example: tile 0 sits at (19, 314). Tiles 1 to 3 step 118 pixels right
					// (104 wide plus a 14 gap) to x 137, 255 and 373. Tile 4 starts a new row at x
					// 19, y 448, which is 134 lower, and tile 8 sits at y 582.
					if (i == 0)
						slide.IntialPosition = Lobby_User_Slide_IntialPosition;
					else if (i%4 == 0)
						slide.IntialPosition = new Vector2(Lobby_User_Slide_IntialPosition.X, Lobby_User_Slide_List[i - 1].IntialPosition.Y + 134f);
					else
						slide.IntialPosition = new Vector2(Lobby_User_Slide_List[i - 1].IntialPosition.X + Lobby_User_Slide_List[i - 1].SlideWidth + 14f, Lobby_User_Slide_List[i - 1].IntialPosition.Y);
					// A user without a readable "i" variable keeps a null Pic_Url; the tile is
					// still created.
					try {
						slide.Pic_Url = user.GetVariable("i").GetStringValue();
					} catch (Exception) {
					}
					// Each avatar starts as the 88 by 88 placeholder profile texture, keyed by the
					// user's Name, and HeadPic_Refresh is then asked to load the picture from
					// Pic_Url.
					slide.WebTexture2D_Pic = new LogicTexture2D(88, 88, people_profile_Texture2D, Context as AEGame);
					slide.WebTexture2D_Pic.ID = user.Name;
					slide.WebTexture2D_Pic.LogicUrl = "";
					slide.WebTexture2D_Pic.Width = 88;
					slide.WebTexture2D_Pic.Height = 88;
					slide.WebTexture2D_Pic.IsOnline = false;
					slide.WebTexture2D_Pic.LocalType = "HeadPic";
					slide.WebTexture2D_Pic.LogicTexture2D_HeadPic_Refresh(slide.Pic_Url);
					Lobby_User_Slide_List.Add(slide);
				}
			}
			// Must run after the layout, since the limit is read from the first and last tile
			// positions.
			Lobby_User_Slide_Position_Y_Shift_Max_Refresh();
		}

		/// <summary>
		/// Resets the per-touch drag state at the start of each press, so a new touch never
		/// inherits the previous drag's distance; zeroing the speed also stops any running fling.
		/// </summary>
		public void Lobby_User_Animation_Imtial() {
			IsPressed_Lobby_User = false;
			IsMoved_Lobby_User = false;
			IsMoved_Flag_Lobby_User = false;
			IsMoved_Flag_Shift_Lobby_User = 0f;
			IsMoved_Speed_Lobby_User = 0f;
			IsReleased_Lobby_User = false;
		}

		public void Lobby_User_Slide_List_Pressed(Slide inLobby_User_Slide_Pressed) {
			Lobby_User_Slide_Pressed = inLobby_User_Slide_Pressed;
		}

		/// <summary>
		/// Called once a press turns into a drag, so that releasing over the tile does not open a
		/// profile.
		/// </summary>
		public void Lobby_User_Slide_List_UnPressed() {
			Lobby_User_Slide_Pressed = null;
		}

		/// <summary>
		/// Opens a profile for the tile chosen by the last press. It checks the tile index against
		/// the user list and does nothing until connected, past isAllEnd and out of the new-entry
		/// state. The local user's tile opens MyProfileScreen; any other opens ProfileScreen with
		/// AEUserID parsed from the user's Name.
		/// </summary>
		public void Lobby_User_Slide_List_Select() {
			if (Lobby_User_Slide_Pressed == null)
				return;
			// Count < Index + 1 rejects a tile whose index lies beyond the current list, for
			// example index 5 when only 5 users remain.
			if (Lobby_User_List == null || Lobby_User_List.Count <= 0 || Lobby_User_List.Count < Lobby_User_Slide_Pressed.Index + 1)
				return;
			User user = null;
			try {
				user = Lobby_User_List[Lobby_User_Slide_Pressed.Index];
			} catch (Exception) {
			}
			if (user == null || !isAllEnd || (!GameClient.IsConnectedLogined || isNewIn))
				return;
			if (user.IsItMe) {
				MyProfileScreen myProfileScreen = new MyProfileScreen();
				myProfileScreen.IsScreenPopUp = true;
				Popup(myProfileScreen, new NavigationParameter[0]);
			} else {
				ProfileScreen profileScreen = new ProfileScreen();
				profileScreen.IsScreenPopUp = true;
				profileScreen.AEUserID = Convert.ToInt64(user.Name);
				Popup(profileScreen, new NavigationParameter[0]);
			}
		}

		/// <summary>
		/// Repositions existing tiles with the same four-per-row rule as
		/// Lobby_User_Slide_List_Intial, without recreating them or their avatars, then recomputes
		/// the scroll limit.
		/// </summary>
		public void Lobby_User_Slide_List_IntialPosition_Refresh() {
			if (Lobby_User_Slide_List != null && Lobby_User_Slide_List.Count > 0) {
				for (int i = 0; i < Lobby_User_Slide_List.Count; i++) {
					Slide slide = Lobby_User_Slide_List[i];
					if (i == 0)
						slide.IntialPosition = Lobby_User_Slide_IntialPosition;
					else if (i%4 == 0)
						slide.IntialPosition = new Vector2(Lobby_User_Slide_IntialPosition.X, Lobby_User_Slide_List[i - 1].IntialPosition.Y + 134f);
					else
						slide.IntialPosition = new Vector2(Lobby_User_Slide_List[i - 1].IntialPosition.X + Lobby_User_Slide_List[i - 1].SlideWidth + 14f, Lobby_User_Slide_List[i - 1].IntialPosition.Y);
				}
			}
			Lobby_User_Slide_Position_Y_Shift_Max_Refresh();
		}

		/// <summary>
		/// Scroll limit is the grid content height minus the 242-pixel visible band (800 - 314 -
		/// 244). With 9 tiles, the last row at 582 minus the first at 314, plus the 126 tile
		/// height, gives 394, and 394 - 242 leaves 152. With 4 tiles, 126 - 242 is negative and
		/// clamps to 0, so the grid cannot scroll down.
		/// </summary>
		public void Lobby_User_Slide_Position_Y_Shift_Max_Refresh() {
			// An empty list gives 0 - 242, which the clamp below also turns into zero.
			Lobby_User_Slide_Position_Y_Shift_Max = 0f;
			if (Lobby_User_Slide_List != null && Lobby_User_Slide_List.Count > 0)
				Lobby_User_Slide_Position_Y_Shift_Max = Lobby_User_Slide_List[Lobby_User_Slide_List.Count - 1].IntialPosition.Y - Lobby_User_Slide_List[0].IntialPosition.Y + Lobby_User_Slide_List[Lobby_User_Slide_List.Count - 1].SlideHeight;
			Lobby_User_Slide_Position_Y_Shift_Max -= 800f - Lobby_User_Slide_IntialPosition.Y - 244f;
			if (Lobby_User_Slide_Position_Y_Shift_Max > 0f)
				return;
			Lobby_User_Slide_Position_Y_Shift_Max = 0f;
		}

		/// <summary>
		/// Maps each touch from device to layout coordinates and handles it by phase. Once an entry
		/// accepts a touch, the input is cleared and the local positions move to (-480, 0), off the
		/// layout, so the remaining checks for that touch miss everything. The base result is
		/// returned unchanged; isHandled only guards the checks inside this method.
		/// </summary>
		public override bool HandleInput(InputState input) {
			bool isHandled = false;
			bool result = base.HandleInput(input);
			foreach (TouchLocation touchLocation in input.TouchState) {
				// The inverse of the draw matrix turns a device pixel into the 480 by 800 layout
				// space used by every hit test here.
				Vector2 location = Vector2.Transform(touchLocation.Position, Matrix.Invert(base.TransformMatrix));
				Vector2 position = Vector2.Transform(touchLocation.Position, Matrix.Invert(base.TransformMatrix));
				Point currentPosition = new Point((int) position.X, (int) position.Y);
				switch (touchLocation.State) {
					case TouchLocationState.Pressed:
						// A new press clears the previous drag state and marks the touch as
						// pressed.
						Lobby_User_Animation_Imtial();
						IsPressed_Lobby_User = true;
						// Tiles can be picked only with no popup or dropdown open and only when
						// the touch falls in the visible grid band, y 310 to 580.
						if (!isPop && !IsMore && (location.Y >= 310f && location.Y <= 580f && Lobby_User_Slide_List != null) && Lobby_User_Slide_List.Count > 0) {
							for (int index = 0; index < Lobby_User_Slide_List.Count; ++index) {
								Slide slide = Lobby_User_Slide_List[index];
								// A tile qualifies if its scrolled top lies between 164 (290 minus
								// the tile height) and 560, so it is at least partly shown, and
								// the touch lies inside its rectangle. isPointInRectangle takes
								// the rectangle's centre, so half the size is added to the
								// top-left.
								if (slide.IntialPosition.Y - Lobby_User_Slide_Position_Y_Shift >= 290 - Lobby_User_Slide_IntialHeight && slide.IntialPosition.Y - Lobby_User_Slide_Position_Y_Shift <= 560f && RallaVia.Config.isPointInRectangle(slide.IntialPosition - new Vector2(0.0f, Lobby_User_Slide_Position_Y_Shift) + new Vector2(slide.SlideWidth, slide.SlideHeight)/2f, 0.0f, slide.SlideWidth, slide.SlideHeight, location)) {
									Lobby_User_Slide_Pressed = slide;
									break;
								}
							}
						}
						if (!isPop) {
							if (!isHandled) {
								// Dropdown entries are tested first, so a tap on the open dropdown
								// never reaches a top button drawn underneath.
								for (int index = 0; index < menuEntries.Count; ++index) {
									BravaRa.MenuEntry menuEntry = menuEntries[index];
									// The double negative means Type equals "More"; hidden entries
									// and entries of type "Disable" never take a press.
									if (!(menuEntry.Type != "More") && menuEntry.IsVisible && !(menuEntry.Type == "Disable") && menuEntry.HitBounds.Contains(currentPosition)) {
										input.Clear();
										location = new Vector2(-480f, 0.0f);
										position = new Vector2(-480f, 0.0f);
										currentPosition = new Point(-480, 0);
										isHandled = true;
										menuEntry.isPressed = true;
										MenuEntry_Sound();
										break;
									}
								}
							}
							// The second pass covers the remaining buttons and runs only if no
							// dropdown entry took the touch.
							if (!isHandled) {
								for (int index = 0; index < menuEntries.Count; ++index) {
									BravaRa.MenuEntry menuEntry = menuEntries[index];
									if (!(menuEntry.Type == "More") && menuEntry.IsVisible && !(menuEntry.Type == "Disable") && menuEntry.HitBounds.Contains(currentPosition)) {
										input.Clear();
										location = new Vector2(-480f, 0.0f);
										position = new Vector2(-480f, 0.0f);
										currentPosition = new Point(-480, 0);
										isHandled = true;
										menuEntry.isPressed = true;
										MenuEntry_Sound();
										break;
									}
								}
							}
						} else if (!isHandled) {
							for (int index = 0; index < menuEntries_Pop.Count; ++index) {
								BravaRa.MenuEntry menuEntry = menuEntries_Pop[index];
								if (menuEntry.IsVisible && !(menuEntry.Type == "Disable") && menuEntry.HitBounds.Contains(currentPosition)) {
									input.Clear();
									location = new Vector2(-480f, 0.0f);
									position = new Vector2(-480f, 0.0f);
									currentPosition = new Point(-480, 0);
									isHandled = true;
									menuEntry.isPressed = true;
									MenuEntry_Sound();
									break;
								}
							}
						}
						// Recording the press position as both the current and the previous
						// position makes the first drag step zero; a press taken by an entry is
						// stored as (-480, 0).
						LocationPosition = location;
						PreLocationPosition = LocationPosition;
						break;
					case TouchLocationState.Moved:
						// Moves only set the flags and the position; Update turns the position
						// change into scrolling.
						IsMoved_Lobby_User = true;
						IsReleased_Lobby_User = false;
						LocationPosition = location;
						break;
					case TouchLocationState.Released:
						// Releasing anywhere outside the dropdown background closes the dropdown
						// and consumes the touch, so this release cannot select a button under it.
						// The rectangle is passed by its centre: More_Bg_Position plus half the
						// texture size.
						if (IsMore && !RallaVia.Config.isPointInRectangle(More_Bg_Position + new Vector2(Convert.ToSingle(bg_more_Texture2D.Width), Convert.ToSingle(bg_more_Texture2D.Height))/2f, 0.0f, Convert.ToSingle(bg_more_Texture2D.Width), Convert.ToSingle(bg_more_Texture2D.Height), position)) {
							IsMore = false;
							input.Clear();
							location = new Vector2(-480f, 0.0f);
							position = new Vector2(-480f, 0.0f);
							currentPosition = new Point(-480, 0);
						}
						// Marks the release, so Update switches from following the finger to
						// momentum and spring-back.
						IsPressed_Lobby_User = false;
						IsMoved_Lobby_User = false;
						IsMoved_Flag_Lobby_User = false;
						IsMoved_Flag_Shift_Lobby_User = 0f;
						IsReleased_Lobby_User = true;
						// Opens a profile only if the release is still inside the tile picked on
						// press; a drag past 20 pixels has already cleared that pick.
						if (!isPop && !IsMore) {
							if (Lobby_User_Slide_Pressed != null && RallaVia.Config.isPointInRectangle(Lobby_User_Slide_Pressed.IntialPosition - new Vector2(0.0f, Lobby_User_Slide_Position_Y_Shift) + new Vector2(Lobby_User_Slide_Pressed.SlideWidth, Lobby_User_Slide_Pressed.SlideHeight)/2f, 0.0f, Lobby_User_Slide_Pressed.SlideWidth, Lobby_User_Slide_Pressed.SlideHeight, location))
								Lobby_User_Slide_List_Select();
							Lobby_User_Slide_Pressed = null;
						}
						// Pull-to-refresh: releasing with the grid pulled more than 68 pixels past
						// the top requests and runs a rebuild at once.
						if (Lobby_User_Slide_Position_Y_Shift < -68f) {
							Lobby_User_List_IsRefresh = true;
							Lobby_User_List_Refresh();
						}
						// A release selects an entry only if it was pressed earlier, the finger is
						// still over it and it is not already selected; every other entry in the
						// pass is reset, so sliding off a button cancels it. Dropdown entries are
						// again checked before the others.
						if (!isHandled) {
							for (int index = 0; index < menuEntries.Count; ++index) {
								BravaRa.MenuEntry menuEntry = menuEntries[index];
								if (!(menuEntry.Type != "More")) {
									if (menuEntry.HitBounds.Contains(currentPosition)) {
										if (!menuEntry.isSelected && menuEntry.isPressed) {
											input.Clear();
											location = new Vector2(-480f, 0.0f);
											position = new Vector2(-480f, 0.0f);
											currentPosition = new Point(-480, 0);
											isHandled = true;
											OnSelectEntry(index);
											break;
										}
										menuEntry.IntialMenuEntry();
									} else
										menuEntry.IntialMenuEntry();
								}
							}
						}
						if (!isHandled) {
							for (int index = 0; index < menuEntries.Count; ++index) {
								BravaRa.MenuEntry menuEntry = menuEntries[index];
								if (!(menuEntry.Type == "More")) {
									if (menuEntry.HitBounds.Contains(currentPosition)) {
										if (!menuEntry.isSelected && menuEntry.isPressed) {
											input.Clear();
											location = new Vector2(-480f, 0.0f);
											position = new Vector2(-480f, 0.0f);
											currentPosition = new Point(-480, 0);
											isHandled = true;
											OnSelectEntry(index);
											break;
										}
										menuEntry.IntialMenuEntry();
									} else
										menuEntry.IntialMenuEntry();
								}
							}
						}
						// Popup entries follow the same press-then-release rule, without the
						// visibility and "Disable" checks used on press.
						if (!isHandled) {
							for (int index = 0; index < menuEntries_Pop.Count; ++index) {
								BravaRa.MenuEntry menuEntry = menuEntries_Pop[index];
								if (menuEntry.HitBounds.Contains(currentPosition)) {
									if (!menuEntry.isSelected && menuEntry.isPressed) {
										input.Clear();
										location = new Vector2(-480f, 0.0f);
										position = new Vector2(-480f, 0.0f);
										currentPosition = new Point(-480, 0);
										isHandled = true;
										OnSelectEntry_Pop(index);
										break;
									}
									menuEntry.IntialMenuEntry();
								} else
									menuEntry.IntialMenuEntry();
							}
						}
						// Stores the release position, or (-480, 0) if an entry or the dropdown
						// took the touch.
						LocationPosition = location;
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Back key behaviour depends on state. With no popup, it closes the dropdown if it is
		/// open; otherwise it records HomeScreen as the quit origin and pops up QuitGameScreen.
		/// With a popup open, a loading or connection-failure popup logs out when connected and
		/// navigates to LoginScreen.
		/// </summary>
		protected void OnCancel(object sender, CancelEventArgs e) {
			if (!isPop) {
				if (IsMore) {
					IsMore = false;
				} else {
					RallaVia.Config.quitFromScreen = "HomeScreen";
					Popup(new QuitGameScreen(), new NavigationParameter[0]);
				}
			} else {
				// A quit popup is simply closed here.
				if (isPop_Quit)
					IntialPop();
				// Any popup other than loading or failure stops here; after the IntialPop above, a
				// quit popup also ends at this return.
				if (!isPop_Loading && !isPop_LoadFailed)
					return;
				if (GameClient.IsConnectedLogined)
					RallaVia.Config.gameClient.LogoutOut();
				Navigate(new LoginScreen(), new NavigationParameter[0]);
			}
		}

		/// <summary>
		/// Runs when the recommendation manager has a new app. Both textures of the quit-screen
		/// recommendation entry are taken from RecommendGameManager.Current.Recommend, not from the
		/// argument, and the entry is put back at (71, 292); a null argument is ignored.
		/// </summary>
		private void Recommend_Refreshed(RecommendApp recommend) {
			if (recommend == null)
				return;
			recommendMenuEntry.Texture_Item = RecommendGameManager.Current.Recommend.Icon346x200Texture;
			recommendMenuEntry.Texture_AlternateItem = RecommendGameManager.Current.Recommend.Icon346x200Texture;
			recommendMenuEntry.Position = new Vector2(71f, 292f);
		}

		private void Recommend_Failed(object sender, ExceptionEventArgs e) {
		}

		/// <summary>
		/// Toggles the dropdown; Update carries out the fade and adds or removes the dropdown
		/// entries to match.
		/// </summary>
		private void MoreMenuEntrySelected(object sender, EventArgs e) {
			if (IsMore) {
				IsMore = false;
			} else {
				IsMore = true;
			}
		}

		private void HighscoreMenuEntrySelected(object sender, EventArgs e) {
			HighScoreScreen highScoreScreen = new HighScoreScreen();
			highScoreScreen.IsScreenPopUp = true;
			Popup(highScoreScreen, new NavigationParameter[0]);
		}

		/// <summary>
		/// Unlike OnlineFriendsMenuEntrySelected, this opens FriendsScreen with Navigate and
		/// without setting IsScreenPopUp.
		/// </summary>
		private void SocialMenuEntrySelected(object sender, EventArgs e) {
			FriendsScreen friendsScreen = new FriendsScreen();
			Navigate(friendsScreen, new NavigationParameter[0]);
		}

		private void StoreMenuEntrySelected(object sender, EventArgs e) {
			Popup(new IAPPaymentScreen(), new NavigationParameter[0]);
		}

		private void GiftboxMenuEntrySelected(object sender, EventArgs e) {
		}

		/// <summary>
		/// Each dropdown action also clears IsMore, so the dropdown starts fading out once the new
		/// screen is opened.
		/// </summary>
		private void RewardsMenuEntrySelected(object sender, EventArgs e) {
			RewardsScreen rewardsScreen = new RewardsScreen();
			rewardsScreen.IsScreenPopUp = true;
			Popup(rewardsScreen, new NavigationParameter[0]);
			IsMore = false;
		}

		private void VipMenuEntrySelected(object sender, EventArgs e) {
			BecomeVIPScreen becomeVipScreen = new BecomeVIPScreen();
			becomeVipScreen.IsScreenPopUp = true;
			Popup(becomeVipScreen, new NavigationParameter[0]);
			IsMore = false;
		}

		private void HelpMenuEntrySelected(object sender, EventArgs e) {
			Popup(new RallaVia.HelpScreen(), new NavigationParameter[0]);
			IsMore = false;
		}

		private void SettingMenuEntrySelected(object sender, EventArgs e) {
			Popup(new SetingScreen(), new NavigationParameter[0]);
			IsMore = false;
		}

		private void MoregameMenuEntrySelected(object sender, EventArgs e) {
			// A random number below 10000 is appended to the address on each call. Any exception
			// from navigation is swallowed, and the dropdown still closes.
			try {
				Navigate("http://www.slots.example/moregames/?b=" + RandomManager.Current.Next(10000));
			} catch {
			}
			IsMore = false;
		}

		private void RateusMenuEntrySelected(object sender, EventArgs e) {
			if (!RallaVia.Config.IsRateUs_Ever)
				RallaVia.Config.IsRateUs = true;
			RallaVia.Config.IsRating = true;
			Navigate("market://details?id=com.example.games.luckyslots");
			IsMore = false;
		}

		private void ContactusMenuEntrySelected(object sender, EventArgs e) {
			// Opens the platform send intent with the support address and a subject built from the
			// OS version, device id, app version and device name, then closes the dropdown.
			Intent intent = new Intent("android.intent.action.SEND");
			intent.SetType("plain/text");
			intent.PutExtra("android.intent.extra.EMAIL", new string[] {
				"support@slots.example"
			});
			intent.PutExtra("android.intent.extra.SUBJECT", "Lucky Slots " + EnvironmentInformation.OSVersion + " support-" + EnvironmentInformation.DeviceId + "-" + EnvironmentInformation.AppVersion + "-" + EnvironmentInformation.DeviceName);
			Game.Activity.StartActivity(intent);
			IsMore = false;
		}

		private string GetGameName() {
			return "Melralix Slots";
		}

		private string OSVersionName() {
			try {
				return EnvironmentInformation.OSVersion.ToCharArray()[0] == '8' ? "wp8" : "wp7";
			} catch (Exception) {
				return "wp";
			}
		}

		private string GetVersion(bool daxie) {
			string[] parts = this.GetType().Assembly.FullName.Split(',');
			string version = parts[1];
			if (daxie)
				return version.Replace('=', ':').ToUpperInvariant();
			return version.Replace('=', ':');
		}

		private string GDID() {
			return EnvironmentInformation.DeviceId;
		}

		/// <summary>
		/// Starts the exit sequence with a 6-second limit and IsExitGame_ToFacebookLogin as the
		/// destination. GameProcess logs out, disconnects and then navigates to LoginScreen with
		/// IsFaceBookLogin_OtherScreen set.
		/// </summary>
		private void FConnectMenuEntrySelected(object sender, EventArgs e) {
			IsExitGame = true;
			ExitGame_Step_Delay = 6000;
			IsExitGame_ToLoginScreen = false;
			IsExitGame_ToFacebookLogin = true;
			IsMore = false;
		}

		/// <summary>
		/// Same sequence as FConnectMenuEntrySelected, but it ends at LoginScreen with
		/// IsFaceBookLogin_OtherScreen cleared.
		/// </summary>
		private void LoginOutMenuEntrySelected(object sender, EventArgs e) {
			IsExitGame = true;
			ExitGame_Step_Delay = 6000;
			IsExitGame_ToLoginScreen = true;
			IsExitGame_ToFacebookLogin = false;
			IsMore = false;
		}

		private void PlaynowMenuEntrySelected(object sender, EventArgs e) {
			Navigate(new ChooseGameScreen(), new NavigationParameter[0]);
		}

		private void WalkaroundMenuEntrySelected(object sender, EventArgs e) {
		}

		private void OnlineFriendsMenuEntrySelected(object sender, EventArgs e) {
			FriendsScreen friendsScreen = new FriendsScreen();
			friendsScreen.IsScreenPopUp = true;
			Popup(friendsScreen, new NavigationParameter[0]);
		}

		private void MyProfileMenuEntrySelected(object sender, EventArgs e) {
			MyProfileScreen myProfileScreen = new MyProfileScreen();
			myProfileScreen.IsScreenPopUp = true;
			Popup(myProfileScreen, new NavigationParameter[0]);
		}

		private void MessageMenuEntrySelected(object sender, EventArgs e) {
			MessagesScreen messagesScreen = new MessagesScreen();
			messagesScreen.IsScreenPopUp = true;
			Popup(messagesScreen, new NavigationParameter[0]);
		}

		private void GiftsMenuEntrySelected(object sender, EventArgs e) {
			// Opens the gifts screen for the local player and passes it the current player record.
			PrivateUserGiftsScreen privateUserGiftsScreen = new PrivateUserGiftsScreen();
			privateUserGiftsScreen.IsMe = true;
			privateUserGiftsScreen.userInfo_Player = GameClient.IntialUserInfo;
			privateUserGiftsScreen.IsScreenPopUp = true;
			Popup(privateUserGiftsScreen, new NavigationParameter[0]);
		}

		private void pscreen_Count(bool inState, int inCount) {
			isPurchaseCount_Refresh = !inState;
			if (!inState)
				return;
			RallaVia.Config.Purchase_Count = inCount;
		}

		private void pscreen_BackKeyPressed(object sender, CancelEventArgs e) {
		}

		private void QuitPop() {
			RecommendGameManager.Current.NextRecommend();
			IntialPop();
			isPop = true;
			isPop_Quit = true;
			AddMenuEntry_Pop(yesMenuEntry);
			AddMenuEntry_Pop(noMenuEntry);
			AddMenuEntry_Pop(downloadMenuEntry);
			AddMenuEntry_Pop(recommendMenuEntry);
		}

		/// <summary>
		/// Starts the exit sequence with neither destination flag set, so GameProcess ends by
		/// closing the game.
		/// </summary>
		private void YesMenuEntrySelected(object sender, EventArgs e) {
			IsExitGame = true;
			ExitGame_Step_Delay = 6000;
		}

		/// <summary>
		/// Closes the popup; when the client is not connected, it also starts a reconnect the way
		/// Retry does.
		/// </summary>
		private void NoMenuEntrySelected(object sender, EventArgs e) {
			if (GameClient.IsConnectedLogined) {
				IntialPop();
			} else {
				IntialPop();
				RetryMenuEntrySelected(null, null);
			}
		}

		private void recommendMenuEntry_Selected(object sender, EventArgs e) {
			// Both recommendation buttons download the current recommended app when one is loaded
			// and otherwise open a fixed store link; either way the popup closes.
			if (RecommendGameManager.Current.Recommend != null)
				RecommendGameManager.Current.Recommend.AppDownload(sender, e);
			else
				Game.Activity.StartActivity(Intent.ParseUri("market://details?id=com.example.games.coins", IntentUriType.None));
			IntialPop();
		}

		private void downloadMenuEntry_Selected(object sender, EventArgs e) {
			if (RecommendGameManager.Current.Recommend != null)
				RecommendGameManager.Current.Recommend.AppDownload(sender, e);
			else
				Game.Activity.StartActivity(Intent.ParseUri("market://details?id=com.example.games.coins", IntentUriType.None));
			IntialPop();
		}

		/// <summary>
		/// Shows the connection-failure popup with Retry and Cancel. Draw calls this every frame
		/// once the 30-second wait is over, so the guard makes repeated calls do nothing while the
		/// popup is already up. It also resets isAllEnd and sets LoadingFailed.
		/// </summary>
		private void UnConnectionPop() {
			if (isPop && isPop_LoadFailed)
				return;
			isAllEnd = false;
			IntialPop();
			isPop = true;
			LoadingFailed = true;
			isPop_LoadFailed = true;
			AddMenuEntry_Pop(retryMenuEntry);
			AddMenuEntry_Pop(cancelMenuEntry);
		}

		/// <summary>
		/// Replaces the shared client with a new GameClient and restores its user id, its static
		/// flags and this screen reference. It then resets isAllEnd and LoadingDelay, so Draw shows
		/// the spinner and allows another 30 seconds before failing again. The popup closes after
		/// Connection is started.
		/// </summary>
		private void RetryMenuEntrySelected(object sender, EventArgs e) {
			RallaVia.Config.gameClient = new GameClient(Context as RallaVia.MelralixSlotsOnline);
			GameClient.AEUserID = RallaVia.Config.AEUserID;
			GameClient.isRetry = false;
			GameClient.isResume = false;
			GameClient.homeScreen = this;
			isAllEnd = false;
			LoadingDelay = 0;
			RallaVia.Config.gameClient.Connection();
			IntialPop();
		}

		/// <summary>
		/// Gives up on connecting: disconnects if logged in, then goes to LoginScreen.
		/// </summary>
		private void CancelMenuEntrySelected(object sender, EventArgs e) {
			if (GameClient.IsConnectedLogined)
				RallaVia.Config.gameClient.Unconnection();
			LoginScreen loginScreen = new LoginScreen();
			Navigate(loginScreen, new NavigationParameter[0]);
			IntialPop();
		}

		/// <summary>
		/// Per-frame logic, skipped until loading completes. GameProcess runs before the lobby
		/// refresh so that isAllEnd is current. The scroll code reads LocationPosition before it is
		/// copied into PreLocationPosition near the end, and the one-shot rating, message box and
		/// bonus popups come last.
		/// </summary>
		public override void Update(TimeSpan elapsedTime, TimeSpan totalTime) {
			if (!loadResource)
				return;
			base.Update(elapsedTime, totalTime);
			// Advances the banner phase by 0.002 per ms. At 16 ms frames that is 0.032 a frame, so
			// the phase wraps roughly every half second, and Draw's rounding shows each of the two
			// frames for about a quarter of a second.
			bg_top_blackjack_Index += 4*elapsedTime.Milliseconds*0.0005f;
			if (bg_top_blackjack_Index > 1f)
				bg_top_blackjack_Index = 0.0f;
			GameProcess(elapsedTime, totalTime);
			if (GameClient.IsConnectedLogined && !isNewIn)
				UserInfo_LevelProcess_Refresh();
			if (!isNewIn && Lobby_User_List_IsRefresh)
				Lobby_User_List_Refresh();
			// The grid follows the finger only when no popup or dropdown is open and the stored
			// touch lies in the band y 330 to 620.
			if (!isPop && !IsMore && LocationPosition.Y > 330f && LocationPosition.Y < 620f)
				Lobby_User_Slide_Position_Y_Shift_Enable = true;
			else
				Lobby_User_Slide_Position_Y_Shift_Enable = false;
			if (Lobby_User_Slide_Position_Y_Shift_Enable && IsMoved_Lobby_User) {
				if (LocationPosition.Y != PreLocationPosition.Y) {
					// Drag distance is negated: moving the finger up by 10 pixels adds 10 to the
					// offset, which moves the tiles up.
					IsMoved_Flag_Shift_Lobby_User += -(LocationPosition.Y - PreLocationPosition.Y);
					// A drag of more than 20 pixels turns the touch into a scroll and drops the
					// pressed tile.
					if (Math.Abs(IsMoved_Flag_Shift_Lobby_User) > 20f && !IsMoved_Flag_Lobby_User) {
						IsMoved_Flag_Lobby_User = true;
						Lobby_User_Slide_List_UnPressed();
					}
					Lobby_User_Slide_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);
					// Speed in pixels per second from this frame's step, with an extra 1.2 in the
					// divisor: 10 pixels in 16 ms gives 10 / 0.0192, about 521. It is clamped to
					// ±1600 and zeroed below 200, so slow drags end without a fling.
					IsMoved_Speed_Lobby_User = Convert.ToSingle(-(LocationPosition.Y - PreLocationPosition.Y)/(elapsedTime.Milliseconds*0.001*1.2));
					if (IsMoved_Speed_Lobby_User > 1600f)
						IsMoved_Speed_Lobby_User = 1600f;
					if (IsMoved_Speed_Lobby_User < -1600f)
						IsMoved_Speed_Lobby_User = -1600f;
					if (Math.Abs(IsMoved_Speed_Lobby_User) < 200f)
						IsMoved_Speed_Lobby_User = 0.0f;
				}
				// While dragging, the offset may overshoot by at most 100 pixels at either end;
				// Update springs it back after release.
				if (Lobby_User_Slide_Position_Y_Shift < -100f)
					Lobby_User_Slide_Position_Y_Shift = -100f;
				if (Lobby_User_Slide_Position_Y_Shift > Lobby_User_Slide_Position_Y_Shift_Max + 100f)
					Lobby_User_Slide_Position_Y_Shift = Lobby_User_Slide_Position_Y_Shift_Max + 100f;
			}
			// After release, or whenever scrolling is disabled, the fling speed decays toward zero
			// by 200 pixels per second each second and keeps moving the offset.
			if (IsReleased_Lobby_User || !Lobby_User_Slide_Position_Y_Shift_Enable) {
				if (IsMoved_Speed_Lobby_User > 0f) {
					IsMoved_Speed_Lobby_User -= elapsedTime.Milliseconds*0.001f*200f;
					if (IsMoved_Speed_Lobby_User < 0f)
						IsMoved_Speed_Lobby_User = 0.0f;
				}
				if (IsMoved_Speed_Lobby_User < 0f) {
					IsMoved_Speed_Lobby_User += elapsedTime.Milliseconds*0.001f*200f;
					if (IsMoved_Speed_Lobby_User > 0f)
						IsMoved_Speed_Lobby_User = 0.0f;
				}
				Lobby_User_Slide_Position_Y_Shift += IsMoved_Speed_Lobby_User*elapsedTime.Milliseconds*0.001f;
				// Above the top (negative offset), an upward fling is stopped and the offset
				// returns toward 0 at 200 pixels per second; from -100 that takes half a second.
				if (Lobby_User_Slide_Position_Y_Shift < 0f) {
					if (IsMoved_Speed_Lobby_User < 0f)
						IsMoved_Speed_Lobby_User = 0.0f;
					Lobby_User_Slide_Position_Y_Shift += elapsedTime.Milliseconds*0.001f*200f;
					if (Lobby_User_Slide_Position_Y_Shift > 0f)
						Lobby_User_Slide_Position_Y_Shift = 0.0f;
				}
				// Past the bottom limit, the same spring pulls the offset back to
				// Lobby_User_Slide_Position_Y_Shift_Max.
				if (Lobby_User_Slide_Position_Y_Shift > Lobby_User_Slide_Position_Y_Shift_Max) {
					if (IsMoved_Speed_Lobby_User > 0f)
						IsMoved_Speed_Lobby_User = 0.0f;
					Lobby_User_Slide_Position_Y_Shift -= elapsedTime.Milliseconds*0.001f*200f;
					if (Lobby_User_Slide_Position_Y_Shift < Lobby_User_Slide_Position_Y_Shift_Max)
						Lobby_User_Slide_Position_Y_Shift = Lobby_User_Slide_Position_Y_Shift_Max;
				}
			}
			if (isPurchaseCount_Refresh) {
				if (isPurchaseCount_RefreshDelay > 0)
					isPurchaseCount_RefreshDelay -= elapsedTime.Milliseconds;
				if (isPurchaseCount_RefreshDelay <= 0) {
					isPurchaseCount_RefreshDelay = isPurchaseCount_RefreshDelayDefault;
					isPurchaseCount_RefreshDelayDefault *= 2;
				}
			}
			// Open dropdown: fades in by 30 per frame. From 0 the values run 30, 60, up to 240,
			// then 270, and the next frame clamps to 256. The entries are re-added every frame,
			// and AddMenuEntry ignores those already present.
			if (IsMore) {
				if (MoreAlpha < 256)
					MoreAlpha += 30;
				else
					MoreAlpha = 256;
				RewardsMenuEntry.TransparentAlpha = MoreAlpha;
				HelpMenuEntry.TransparentAlpha = MoreAlpha;
				SettingMenuEntry.TransparentAlpha = MoreAlpha;
				MoregameMenuEntry.TransparentAlpha = MoreAlpha;
				VipMenuEntry.TransparentAlpha = MoreAlpha;
				ContactusMenuEntry.TransparentAlpha = MoreAlpha;
				if (FConnectMenuEntry != null)
					FConnectMenuEntry.TransparentAlpha = MoreAlpha;
				if (LoginOutMenuEntry != null)
					LoginOutMenuEntry.TransparentAlpha = MoreAlpha;
				AddMenuEntry(RewardsMenuEntry);
				AddMenuEntry(HelpMenuEntry);
				AddMenuEntry(SettingMenuEntry);
				AddMenuEntry(MoregameMenuEntry);
				AddMenuEntry(VipMenuEntry);
				AddMenuEntry(ContactusMenuEntry);
				// The same login flag as in LoadContent chooses which last row to add; only that
				// row was created.
				if (!RallaVia.Config.IsFaceBookLogined)
					AddMenuEntry(FConnectMenuEntry);
				else
					AddMenuEntry(LoginOutMenuEntry);
			} else {
				// Closed dropdown: fades out by 60 per frame, for example 256, 196, 136, 76, 16,
				// -44. Once the value is zero or below, the entries are removed so invisible rows
				// cannot take taps, and the next frame snaps the value to 0.
				if (MoreAlpha > 0)
					MoreAlpha -= 60;
				else
					MoreAlpha = 0;
				RewardsMenuEntry.TransparentAlpha = MoreAlpha;
				HelpMenuEntry.TransparentAlpha = MoreAlpha;
				SettingMenuEntry.TransparentAlpha = MoreAlpha;
				MoregameMenuEntry.TransparentAlpha = MoreAlpha;
				VipMenuEntry.TransparentAlpha = MoreAlpha;
				ContactusMenuEntry.TransparentAlpha = MoreAlpha;
				if (FConnectMenuEntry != null)
					FConnectMenuEntry.TransparentAlpha = MoreAlpha;
				if (LoginOutMenuEntry != null)
					LoginOutMenuEntry.TransparentAlpha = MoreAlpha;
				if (MoreAlpha <= 0) {
					RemoveMenuEntry(RewardsMenuEntry);
					RemoveMenuEntry(HelpMenuEntry);
					RemoveMenuEntry(SettingMenuEntry);
					RemoveMenuEntry(MoregameMenuEntry);
					RemoveMenuEntry(VipMenuEntry);
					RemoveMenuEntry(ContactusMenuEntry);
					if (!RallaVia.Config.IsFaceBookLogined)
						RemoveMenuEntry(FConnectMenuEntry);
					else
						RemoveMenuEntry(LoginOutMenuEntry);
				}
			}
			// With pending gifts, the gift button alternates between its normal and shine textures
			// once per second. GiftsDelay starts at 0, so the first swap is immediate. Without
			// gifts, the normal texture is restored.
			if (RallaVia.Config.Gift_Count > 0) {
				GiftsDelay -= elapsedTime.Milliseconds;
				if (GiftsDelay <= 0) {
					GiftsDelay = 1000;
					if (GiftsMenuEntry.Texture_Item == myself_gift_Texture2D)
						GiftsMenuEntry.Texture_Item = myself_gift_shine_Texture2D;
					else
						GiftsMenuEntry.Texture_Item = myself_gift_Texture2D;
				}
			} else if (GiftsMenuEntry.Texture_Item != myself_gift_Texture2D)
				GiftsMenuEntry.Texture_Item = myself_gift_Texture2D;
			// Entries in both lists advance their own state every frame.
			for (int index = 0; index < menuEntries.Count; ++index)
				menuEntries[index].Update(elapsedTime, totalTime);
			for (int index = 0; index < menuEntries_Pop.Count; ++index)
				menuEntries_Pop[index].Update(elapsedTime, totalTime);
			// The rating prompt waits for a completed connection and the end of the new-entry
			// state, then shows once.
			if (IsToRating && isAllEnd && (GameClient.IsConnectedLogined && !isNewIn)) {
				IsToRating = false;
				Popup(new RateScreen(), new NavigationParameter[0]);
			}
			// Saved only after the scroll code has used it, so the next frame's drag step is
			// measured from this position.
			PreLocationPosition = LocationPosition;
			// Waits until no system dialog is visible, then shows the queued message with a single
			// OK button and clears it so it appears once.
			if (!String.IsNullOrEmpty(ShowMessage_Title) && !Guide.IsVisible) {
				Guide.BeginShowMessageBox(ShowMessage_Title, ShowMessage_Content, new string[] {
					"OK"
				}, 0, AEGame.MessageBoxIcon_Select, null, null);
				ShowMessage_Title = "";
				ShowMessage_Content = "";
			}
			// A positive BonusLogin in the player record arms the bonus popup.
			if (GameClient.IntialUserInfo != null && GameClient.IntialUserInfo.BonusLogin > 0)
				IsToBonus = true;
			if (!IsToBonus || !isAllEnd || (!GameClient.IsConnectedLogined || isNewIn))
				return;
			IsToBonus = false;
			BonusScreen bonusScreen = new BonusScreen();
			bonusScreen.Today = GameClient.IntialUserInfo.BonusLogin;
			// Marked as consumed with -1 before the popup opens, so the check above does not arm
			// it again on later frames.
			GameClient.IntialUserInfo.BonusLogin = -1;
			Popup(bonusScreen, new NavigationParameter[0]);
		}

		/// <summary>
		/// Marks the first connection as done and runs the staged exit. It logs out once,
		/// disconnects once after IsExitGame_LoginOut_Sucessful becomes true, and waits until the
		/// client no longer reports a logged-in connection or the countdown falls below zero.
		/// Finally it navigates to LoginScreen or closes the game.
		/// </summary>
		public void GameProcess(TimeSpan elapsedTime, TimeSpan totalTime) {
			// isAllEnd only turns true here; Retry and UnConnectionPop clear it again.
			if (GameClient.IsConnectedLogined)
				isAllEnd = true;
			if (!IsExitGame)
				return;
			if (ExitGame_Step_Delay > 0)
				ExitGame_Step_Delay -= elapsedTime.Milliseconds;
			if (!IsExitGame_LoginOut) {
				IsExitGame_LoginOut = true;
				RallaVia.Config.gameClient.LogoutOut();
			}
			if (IsExitGame_LoginOut_Sucessful && !IsExitGame_UnConnection) {
				IsExitGame_UnConnection = true;
				RallaVia.Config.gameClient.Unconnection();
			}
			// Keeps waiting while the client is connected and the countdown has not gone below
			// zero.
			if (GameClient.IsConnectedLogined && ExitGame_Step_Delay >= 0)
				return;
			if (IsExitGame_ToFacebookLogin) {
				RallaVia.Config.IsFaceBookLogin_OtherScreen = true;
				Navigate(new LoginScreen(), new NavigationParameter[0]);
			} else if (IsExitGame_ToLoginScreen) {
				RallaVia.Config.IsFaceBookLogin_OtherScreen = false;
				Navigate(new LoginScreen(), new NavigationParameter[0]);
			} else {
				// With no destination flag, the popup is closed and the game exits.
				IntialPop();
				((Game) (Context as RallaVia.MelralixSlotsOnline)).Exit();
			}
		}

		/// <summary>
		/// Runs the loading state machine, then paints in layers, each in its own sprite batch:
		/// background, clipped top banner, player bar base, clipped lobby grid, player details and
		/// level bar, main buttons with badges, the dropdown above them, and finally any popup.
		/// </summary>
		public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime) {
			if (!loadResource)
				return;
			// LoadingDelay stops growing once it reaches 30000, and the failure branch below
			// depends on that.
			if (LoadingDelay < 30000)
				LoadingDelay += elapsedTime.Milliseconds;
			// Loading states. When connected and within the first 2000 ms, the spinner popup
			// shows. When connected after that, the new-entry state ends and only a loading popup
			// closes. When not connected, the spinner shows until 30000 ms, then the failure
			// popup. The spinner branches call IntialPop every frame, which also closes any other
			// popup during that time.
			if (isAllEnd) {
				if (LoadingDelay <= 2000) {
					IntialPop();
					isPop = true;
					isPop_Loading = true;
				} else {
					isNewIn = false;
					if (isPop && isPop_Loading)
						IntialPop();
				}
			} else if (LoadingDelay < 30000) {
				IntialPop();
				isPop = true;
				isPop_Loading = true;
			} else
				UnConnectionPop();
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
			spriteBatch.Draw(bg, new Vector2(0.0f, 0.0f), new Rectangle?(new Rectangle(0, 0, bg.Width, bg.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
			spriteBatch.End();
			// The scissor clip limits the banner to the top 205 layout pixels, scaled to the
			// device by widthMin and AEGame.min, so the animated frames cannot spill into the area
			// below.
			spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(0, 0, (int) (480f*RallaVia.Config.widthMin), (int) (205f*AEGame.min));
			RasterizerState rasterizerState = new RasterizerState();
			rasterizerState.ScissorTestEnable = true;
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, rasterizerState, null, this.TransformMatrix);
			// Convert.ToInt32 rounds the 0-to-1 phase: below 0.5 gives frame 0, above 0.5 gives
			// frame 1, exactly 0.5 rounds to even (0), and 1.0 gives frame 1.
			switch (Convert.ToInt32(this.bg_top_blackjack_Index)) {
				case 0:
					spriteBatch.Draw(this.bg_top_blackjack_1_Texture2D, new Vector2(0.0f, 0.0f), new Rectangle?(new Rectangle(0, 0, this.bg_top_blackjack_1_Texture2D.Width, this.bg_top_blackjack_1_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					break;
				case 1:
					spriteBatch.Draw(this.bg_top_blackjack_2_Texture2D, new Vector2(0.0f, 0.0f), new Rectangle?(new Rectangle(0, 0, this.bg_top_blackjack_1_Texture2D.Width, this.bg_top_blackjack_2_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					break;
				default:
					spriteBatch.Draw(this.bg_top_blackjack_1_Texture2D, new Vector2(0.0f, 0.0f), new Rectangle?(new Rectangle(0, 0, this.bg_top_blackjack_1_Texture2D.Width, this.bg_top_blackjack_1_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					break;
			}
			// The overlay is drawn after the frame in the same batch, so it sits on top.
			spriteBatch.Draw(this.bg_top_top_Texture2D, new Vector2(0.0f, 0.0f), new Rectangle?(new Rectangle(0, 0, this.bg_top_top_Texture2D.Width, this.bg_top_top_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
			spriteBatch.End();
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
			spriteBatch.Draw(this.myself_bg_Texture2D, new Vector2(0.0f, 626f), new Rectangle?(new Rectangle(0, 0, this.myself_bg_Texture2D.Width, this.myself_bg_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
			spriteBatch.End();
			// Clips the grid to layout y 310 to 630, so tiles scrolled up into the banner area or
			// down into the player bar are cut off.
			spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle((int) (0f*AEGame.min), (int) (310f*AEGame.min), (int) (480f*RallaVia.Config.widthMin), (int) (320f*AEGame.min));
			RasterizerState lobbyRasterizerState = new RasterizerState();
			lobbyRasterizerState.ScissorTestEnable = true;
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, lobbyRasterizerState, null, this.TransformMatrix);
			if (this.Lobby_User_Slide_List != null && this.Lobby_User_Slide_List.Count > 0) {
				// The refresh label moves with the list; it reads "Release to refresh" once the
				// list is pulled more than 93 pixels past the top.
				Vector2 refreshStringPosition = this.Lobby_User_List_Refresh_String_IntialPosition - new Vector2(0.0f, this.Lobby_User_Slide_Position_Y_Shift);
				if (Lobby_User_Slide_Position_Y_Shift > -93f)
					spriteBatch.DrawString(this.MSSansSerif_18_Font, this.Lobby_User_List_Refresh_String_1, refreshStringPosition, Color.WhiteSmoke, 0.0f, this.MSSansSerif_18_Font.MeasureString(this.Lobby_User_List_Refresh_String_1)/2f, 1f, SpriteEffects.None, 1f);
				else
					spriteBatch.DrawString(this.MSSansSerif_18_Font, this.Lobby_User_List_Refresh_String_2, refreshStringPosition, Color.WhiteSmoke, 0.0f, this.MSSansSerif_18_Font.MeasureString(this.Lobby_User_List_Refresh_String_2)/2f, 1f, SpriteEffects.None, 1f);
				// The last-refresh label is replaced once the refresh is older than 24 hours.
				if ((DateTime.Now - this.Lobby_User_List_Refresh_DateTime).TotalHours > 24.0)
					this.Lobby_User_List_Refresh_String_3 = "Last refresh 24 hour before";
				spriteBatch.DrawString(this.MSSansSerif_12_Font, this.Lobby_User_List_Refresh_String_3, refreshStringPosition + new Vector2(0.0f, 28f), Color.WhiteSmoke, 0.0f, this.MSSansSerif_12_Font.MeasureString(this.Lobby_User_List_Refresh_String_3)/2f, 1f, SpriteEffects.None, 1f);
				// Users are read by the tile's index, which relies on Lobby_User_Slide_List having
				// been built from Lobby_User_List.
				for (int index = 0; index < this.Lobby_User_Slide_List.Count; ++index) {
					User lobbyUser = this.Lobby_User_List[index];
					Slide slide = this.Lobby_User_Slide_List[index];
					bool isVip = false;
					// A missing or unreadable "vip" variable leaves the tile non-VIP.
					try {
						if (lobbyUser.GetVariable("vip") != null)
							isVip = lobbyUser.GetVariable("vip").GetBoolValue();
					} catch (Exception) {
					}
					bool isPressed = false;
					if (slide == this.Lobby_User_Slide_Pressed && this.Lobby_User_Slide_Pressed != null)
						isPressed = true;
					Vector2 slidePosition = slide.IntialPosition - new Vector2(0.0f, this.Lobby_User_Slide_Position_Y_Shift);
					// Tiles are drawn only when their top lies between 164 and 610; the scissor
					// trims any part outside the grid band.
					if (slidePosition.Y > 290 - this.Lobby_User_Slide_IntialHeight && slidePosition.Y < 610f) {
						if (isPressed)
							spriteBatch.Draw(this.blank, slidePosition, new Rectangle?(new Rectangle(0, 0, slide.SlideWidth, slide.SlideHeight)), this.Color_SlidebgPressed, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
						if (!isVip)
							spriteBatch.Draw(this.people_bg_Texture2D, slidePosition, new Rectangle?(new Rectangle(0, 0, this.people_bg_Texture2D.Width, this.people_bg_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
						else
							spriteBatch.Draw(this.people_vip_bg_Texture2D, slidePosition, new Rectangle?(new Rectangle(0, 0, this.people_vip_bg_Texture2D.Width, this.people_vip_bg_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
						string displayName = "";
						try {
							displayName = lobbyUser.GetVariable("n").GetStringValue();
							// Empty names become a single space. A changed name is cut by
							// GameClient.DisplayNameString to 94 pixels in the 12-point font and
							// cached, so the cutting runs only when the name changes.
							if (displayName == "")
								slide.DisplayName = slide.DisplayName_Show = " ";
							else if (slide.DisplayName != displayName) {
								slide.DisplayName = displayName;
								slide.DisplayName_Show = GameClient.DisplayNameString(this.MSSansSerif_12_Font, slide.DisplayName, 94);
							}
						} catch (Exception) {
						}
						if (slide.DisplayName_Show == null)
							slide.DisplayName_Show = "";
						if (!isPressed)
							spriteBatch.DrawString(this.MSSansSerif_12_Font, slide.DisplayName_Show, slidePosition + new Vector2(this.Lobby_User_Slide_IntialWidth/2, 15f), this.Color_SlideDisplayNameNormal, 0.0f, this.MSSansSerif_12_Font.MeasureString(slide.DisplayName_Show)/2f, 1f, SpriteEffects.None, 1f);
						else
							spriteBatch.DrawString(this.MSSansSerif_12_Font, slide.DisplayName_Show, slidePosition + new Vector2(this.Lobby_User_Slide_IntialWidth/2, 15f), this.Color_SlidePressed, 0.0f, this.MSSansSerif_12_Font.MeasureString(slide.DisplayName_Show)/2f, 1f, SpriteEffects.None, 1f);
						string webPhotoUrl = "";
						try {
							webPhotoUrl = lobbyUser.GetVariable("i").GetStringValue();
						} catch (Exception) {
						}
						// The avatar is requested again every frame with the current "i" value; an
						// unreadable value passes an empty string.
						if (slide.WebTexture2D_Pic != null)
							slide.WebTexture2D_Pic.LogicTexture2D_HeadPic_Refresh(webPhotoUrl);
						// Drawn 68 by 68, centred on the tile's horizontal centre and 56 pixels
						// down, whatever the size of the loaded texture.
						if (slide.WebTexture2D_Pic.Logic_Texture2D != null)
							spriteBatch.Draw(slide.WebTexture2D_Pic.Logic_Texture2D, new Rectangle(Convert.ToInt32(slidePosition.X + slide.SlideWidth/2), Convert.ToInt32(slidePosition.Y + 56f), 68, 68), new Rectangle?(new Rectangle(0, 0, slide.WebTexture2D_Pic.Logic_Texture2D.Width, slide.WebTexture2D_Pic.Logic_Texture2D.Height)), Color.White, 0.0f, new Vector2(slide.WebTexture2D_Pic.Logic_Texture2D.Width, slide.WebTexture2D_Pic.Logic_Texture2D.Height)/2f, SpriteEffects.None, 0.0f);
						string levelString = "";
						try {
							// The level is shown one higher than the stored "l" value; if the
							// conversion fails, the label stays empty.
							levelString = "Lv." + (Convert.ToInt32(lobbyUser.GetVariable("l").Value) + 1);
						} catch (Exception) {
						}
						if (!isPressed)
							spriteBatch.DrawString(this.MSSansSerif_10_Font, levelString, slidePosition + new Vector2(this.Lobby_User_Slide_IntialWidth/2, 99f), this.Color_SlideLevelNormal, 0.0f, this.MSSansSerif_10_Font.MeasureString(levelString)/2f, 1f, SpriteEffects.None, 1f);
						else
							spriteBatch.DrawString(this.MSSansSerif_10_Font, levelString, slidePosition + new Vector2(this.Lobby_User_Slide_IntialWidth/2, 99f), this.Color_SlidePressed, 0.0f, this.MSSansSerif_10_Font.MeasureString(levelString)/2f, 1f, SpriteEffects.None, 1f);
						spriteBatch.Draw(this.people_chips_Texture2D, slidePosition + new Vector2(16f, 102f), new Rectangle?(new Rectangle(0, 0, this.people_chips_Texture2D.Width, this.people_chips_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
						int account = 0;
						string accountString = "";
						try {
							// Chip balance from "cp", formatted by GameClient.AccountString; on
							// failure it stays blank.
							account = Convert.ToInt32(lobbyUser.GetVariable("cp").Value);
							accountString = GameClient.AccountString(account);
						} catch (Exception) {
						}
						if (!isPressed)
							spriteBatch.DrawString(this.MSSansSerif_10_Font, accountString, slidePosition + new Vector2(36f, 104f), this.Color_SlideAccountNormal, 0.0f, new Vector2(0.0f, 0.0f), 1f, SpriteEffects.None, 1f);
						else
							spriteBatch.DrawString(this.MSSansSerif_10_Font, accountString, slidePosition + new Vector2(36f, 104f), this.Color_SlidePressed, 0.0f, new Vector2(0.0f, 0.0f), 1f, SpriteEffects.None, 1f);
						// The crown is centred 9 pixels in from the tile's top-right corner.
						if (isVip)
							spriteBatch.Draw(this.people_bg_VIP_Crown_Texture2D, slidePosition + new Vector2(slide.SlideWidth - 9, 9f), new Rectangle?(new Rectangle(0, 0, this.people_bg_VIP_Crown_Texture2D.Width, this.people_bg_VIP_Crown_Texture2D.Height)), Color.White, 0.0f, new Vector2(this.people_bg_VIP_Crown_Texture2D.Width, this.people_bg_VIP_Crown_Texture2D.Height)/2f, RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					}
				}
			}
			spriteBatch.End();
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
			// The player's avatar source is the "i" variable of the player's server user object;
			// any failure passes an empty string.
			string webTexture2DPhotoUrl = "";
			try {
				if (GameClient.IntialUserInfo != null && GameClient.IntialUserInfo.user_SmartFox != null)
					webTexture2DPhotoUrl = GameClient.IntialUserInfo.user_SmartFox.GetVariable("i").GetStringValue();
			} catch (Exception) {
				webTexture2DPhotoUrl = "";
			}
			if (this.HeadPic != null)
				this.HeadPic.LogicTexture2D_HeadPic_Refresh(webTexture2DPhotoUrl);
			if (GameClient.IntialUserInfo != null)
				spriteBatch.DrawString(this.MSSansSerif_16_Font, GameClient.IntialUserInfo.DisplayName_Show, new Vector2(102f, 642f), Color.FromNonPremultiplied(255, 255, 255, 255), 0.0f, new Vector2(0.0f, 0.0f), 1f, SpriteEffects.None, 1f);
			spriteBatch.Draw(this.myself_chip_Texture2D, new Vector2(102f, 680f), new Rectangle?(new Rectangle(0, 0, this.myself_chip_Texture2D.Width, this.myself_chip_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
			string accountText = "";
			if (GameClient.IntialUserInfo != null) {
				accountText = GameClient.AccountString(Convert.ToInt32(GameClient.IntialUserInfo.Account));
				spriteBatch.DrawString(this.MSSansSerif_16_Font, accountText, new Vector2(136f, 684f), Color.FromNonPremultiplied(255, 255, 255, 255), 0.0f, new Vector2(0.0f, 0.0f), 1f, SpriteEffects.None, 1f);
			}
			if (GameClient.IntialUserInfo != null)
				spriteBatch.DrawString(this.MSSansSerif_16_Font, "Lv." + GameClient.IntialUserInfo.Level_ThisGame, new Vector2(236f, 684f), Color.FromNonPremultiplied(255, 255, 255, 255), 0.0f, new Vector2(0.0f, 0.0f), 1f, SpriteEffects.None, 1f);
			spriteBatch.Draw(this.myself_level_loading_d_Texture2D, new Vector2(306f, 689f), new Rectangle?(new Rectangle(0, 0, this.myself_level_loading_d_Texture2D.Width, this.myself_level_loading_d_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
			if (GameClient.IntialUserInfo != null) {
				// Level bar animation: while the config flag is set and the bar is below Level_Now
				// / Level_Total, it grows by 0.008 per drawn frame once loading is over, so a
				// target of 0.5 from 0 takes about 63 frames. Otherwise the flag is cleared and
				// the bar jumps to the target.
				if (RallaVia.Config.IsLevelProcess_Percentage && this.UserInfo_LevelProcess_Percentage < GameClient.IntialUserInfo.Level_Now/Convert.ToSingle(GameClient.IntialUserInfo.Level_Total)) {
					if (this.isAllEnd && !this.isNewIn)
						this.UserInfo_LevelProcess_Percentage += 0.008f;
				} else {
					RallaVia.Config.IsLevelProcess_Percentage = false;
					this.UserInfo_LevelProcess_Percentage = GameClient.IntialUserInfo.Level_Now/Convert.ToSingle(GameClient.IntialUserInfo.Level_Total);
				}
				// The fill is cropped, not scaled: the source rectangle is the texture width times
				// the fraction, for example 50 pixels of a 200-pixel bar at 0.25.
				spriteBatch.Draw(this.myself_level_loading_Texture2D, new Vector2(306f, 689f), new Rectangle?(new Rectangle(0, 0, Convert.ToInt32(this.myself_level_loading_Texture2D.Width*this.UserInfo_LevelProcess_Percentage), this.myself_level_loading_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
			}
			spriteBatch.End();
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, this.TransformMatrix);
			// Main buttons first; dropdown entries are skipped here and drawn after the dropdown
			// background.
			for (int index = 0; index < this.menuEntries.Count; ++index) {
				BravaRa.MenuEntry menuEntry = this.menuEntries[index];
				if (!(menuEntry.Type == "More"))
					menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
			}
			// Message badge at (462, 648), scaled to 0.8 of the display scale and shown only for a
			// positive count.
			if (RallaVia.Config.Message_Count > 0) {
				spriteBatch.Draw(this.Count_bg_b, new Vector2(462f, 648f), new Rectangle?(new Rectangle(0, 0, this.Count_bg_b.Width, this.Count_bg_b.Height)), Color.White, 0.0f, new Vector2(this.Count_bg_b.Width, this.Count_bg_b.Height)/2f, RallaVia.Config.Scale*0.8f, SpriteEffects.None, 0.0f);
				spriteBatch.DrawString(this.MSSansSerif_18_Font, RallaVia.Config.Message_Count.ToString(), new Vector2(462f, 648f), Color.FromNonPremultiplied(255, 255, 255, 255), 0.0f, this.MSSansSerif_18_Font.MeasureString(RallaVia.Config.Message_Count.ToString())/2f, RallaVia.Config.Scale*0.8f, SpriteEffects.None, 1f);
			}
			// Gift and purchase badge at (400, 648), shown when the sum of the two counts is
			// positive.
			if (RallaVia.Config.Gift_Count + RallaVia.Config.Purchase_Count > 0) {
				spriteBatch.Draw(this.Count_bg_b, new Vector2(400f, 648f), new Rectangle?(new Rectangle(0, 0, this.Count_bg_b.Width, this.Count_bg_b.Height)), Color.White, 0.0f, new Vector2(this.Count_bg_b.Width, this.Count_bg_b.Height)/2f, RallaVia.Config.Scale*0.8f, SpriteEffects.None, 0.0f);
				spriteBatch.DrawString(this.MSSansSerif_18_Font, RallaVia.Config.Gift_Count.ToString() + RallaVia.Config.Purchase_Count, new Vector2(400f, 648f), Color.FromNonPremultiplied(255, 255, 255, 255), 0.0f, this.MSSansSerif_18_Font.MeasureString((RallaVia.Config.Purchase_Count + RallaVia.Config.Gift_Count).ToString() + RallaVia.Config.Purchase_Count)/2f, RallaVia.Config.Scale*0.8f*0.9f, SpriteEffects.None, 1f);
			}
			// The dropdown background and then its entries go on top of all main buttons. Entries
			// that are fading out still draw after IsMore is cleared, but the background does not.
			if (IsMore)
				spriteBatch.Draw(this.bg_more_Texture2D, More_Bg_Position, new Rectangle?(new Rectangle(0, 0, this.bg_more_Texture2D.Width, this.bg_more_Texture2D.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
			for (int index = 0; index < this.menuEntries.Count; ++index) {
				BravaRa.MenuEntry menuEntry = this.menuEntries[index];
				if (!(menuEntry.Type != "More"))
					menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
			}
			spriteBatch.End();
			// The popup layer is drawn last, in the display matrix, above everything else.
			if (isPop) {
				spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
				if (isPop_Quit) {
					// During the new-entry state, a full black backdrop hides the lobby behind the
					// popup.
					if (isNewIn)
						spriteBatch.Draw(bg_pop_black, new Vector2(0.0f, 0.0f), new Rectangle?(new Rectangle(0, 0, bg_pop_black.Width, bg_pop_black.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					spriteBatch.Draw(bg_pop_Quit, new Vector2(0f, 0f), new Rectangle?(new Rectangle(0, 0, bg_pop_Quit.Width, bg_pop_Quit.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
				}
				if (isPop_Loading) {
					if (isNewIn)
						spriteBatch.Draw(bg_pop_black, new Vector2(0f, 0f), new Rectangle?(new Rectangle(0, 0, bg_pop_black.Width, bg_pop_black.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					// The spinner advances one frame after more than 100 ms and wraps after frame
					// 7.
					isPop_Loading_loading_delay += elapsedTime.Milliseconds;
					if (isPop_Loading_loading_delay > 100) {
						isPop_Loading_loading_delay = 0;
						++isPop_Loading_loading_index;
						if (isPop_Loading_loading_index > 7)
							isPop_Loading_loading_index = 0;
					}
					// The source rectangle picks one eighth of the strip per frame. The spinner
					// sits at (291, 291) over the black backdrop, or at (204, 449) otherwise.
					if (isNewIn)
						spriteBatch.Draw(bg_pop_loading, new Vector2(291f, 291f), new Rectangle?(new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8f * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					else
						spriteBatch.Draw(bg_pop_loading, new Vector2(204f, 449f), new Rectangle?(new Rectangle(Convert.ToInt32(bg_pop_loading.Width / 8f * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
				}
				if (isPop_LoadFailed) {
					if (isNewIn) {
						spriteBatch.Draw(bg_pop_black, new Vector2(0f, 0f), new Rectangle?(new Rectangle(0, 0, bg_pop_black.Width, bg_pop_black.Height)), Color.White, 0.0f, new Vector2(0.0f, 0.0f), RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					} else {
						// Without the black backdrop, a 480 by 800 semi-transparent tint of the
						// blank texture dims the lobby.
						spriteBatch.Draw(blank, new Vector2(480f, 800f) / 2f, new Rectangle?(new Rectangle(0, 0, 480, 800)), Color.FromNonPremultiplied(40, 57, 70, 200), 0f, new Vector2(480f, 800f) / 2f, RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					}
					// The pane is centred at (240, 350), 50 pixels above the screen centre; the
					// text starts at (90, 298).
					Vector2 position = new Vector2(480f, 800f)/2f - new Vector2(0.0f, 50f);
					spriteBatch.Draw(bg_pop_pane_small, position, new Rectangle?(new Rectangle(0, 0, bg_pop_pane_small.Width, bg_pop_pane_small.Height)), Color.White, 0.0f, new Vector2(bg_pop_pane_small.Width, bg_pop_pane_small.Height)/2f, RallaVia.Config.Scale, SpriteEffects.None, 0.0f);
					Vector2 textPosition = position + new Vector2(-150f, -52f);
					spriteBatch.DrawString(MSSansSerif_18_Font, "Unable to connect server.", textPosition, Color.White, 0.0f, new Vector2(0.0f, 0.0f), 1f, SpriteEffects.None, 1f);
					// The buttons are placed relative to the pane every frame: Retry at (53, 362)
					// and Cancel at (252, 362).
					retryMenuEntry.Position = new Vector2(480f, 800f)/2f - new Vector2(0.0f, 50f) + new Vector2(-187f, 12f);
					cancelMenuEntry.Position = new Vector2(480f, 800f)/2f - new Vector2(0.0f, 50f) + new Vector2(12f, 12f);
				}
				for (int index = 0; index < this.menuEntries_Pop.Count; ++index) {
					BravaRa.MenuEntry menuEntry = this.menuEntries_Pop[index];
					menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
				}
				spriteBatch.End();
			}
			// Base drawing runs after this screen's layers.
			base.Draw(spriteBatch, elapsedTime, totalTime);
		}
	}
}
