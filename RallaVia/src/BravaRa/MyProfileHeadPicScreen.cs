/*
 * Presents a sliding panel where the user picks one of ten stock avatars or supplies a custom
 * photo, then saves the choice. LoadContent builds every control and reads the current avatar code
 * from GameClient.IntialUserInfo. Button handlers write the selection into UserInfo_Icon_Select
 * and UserInfo_Icon_Url, and the OK handler sends it to the server. A photo file reaches the
 * screen through handle, which queues a delegate in pendingPhoto. ProcessUpdate runs that delegate
 * on the next Update and then exits the screen once IsExitScreen has been set.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.GamerServices;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.XNA;
using AEMobile.Android.GameFramework.XNA.Graphics;

using RallaVia;
using RallaVia.GameClients;


using Android.App;
using Android.Content;

#endregion Using Statements

namespace BravaRa
{
	/// <summary>
	/// Screen for choosing the user's avatar from the built-in icons or a custom photo.
	/// </summary>
	public class MyProfileHeadPicScreen : GameScreen
	{
		
		#region Fields
		
		/// <summary>
		/// Points to the most recently constructed instance. It is cleared in UnloadContent, so
		/// other code sees null once this screen's content has been unloaded.
		/// </summary>
		public static MyProfileHeadPicScreen Current;
		
		#region Font
		
		public SpriteFont Arial_22_Font;
		
		#endregion
		
		#region Texture2D
		
		Texture2D HeadPic_Default;
		Texture2D HeadPic_Custom;
		/// <summary>
		/// Drawable for the custom avatar, tied to the eleventh button through Web_Button. VIP
		/// users' stored avatar is refreshed into it by Headpic_CIcon11_Button_Refresh.
		/// </summary>
		public LogicTexture2D HeadPic;
		
		Texture2D HeadPic_Icon1;
		Texture2D HeadPic_Icon2;
		Texture2D HeadPic_Icon3;
		Texture2D HeadPic_Icon4;
		Texture2D HeadPic_Icon5;
		Texture2D HeadPic_Icon6;
		Texture2D HeadPic_Icon7;
		Texture2D HeadPic_Icon8;
		Texture2D HeadPic_Icon9;
		Texture2D HeadPic_Icon10;
		
		Texture2D HeadPic_Icon_Ok;
		Texture2D HeadPic_Icon_Ok_On;
		Texture2D HeadPic_Icon_Cancel;
		Texture2D HeadPic_Icon_Cancel_On;
		
		#endregion
		
		#region Controls

		/// <summary>
		/// Set by the OK and Cancel handlers. ProcessUpdate reads it and calls ExitScreen, so the
		/// screen closes on the next Update rather than inside the touch handler.
		/// </summary>
		public bool IsExitScreen = false;
		public bool TakePhoto = false;
		#region 头像替换
		public bool UserInfo_Change_HeadPic = false;
		public Label UserInfo_Change_HeadPic_Select_Label;
		/// <summary>
		/// Holds names "Headpic_CIcon_Button_1" to "Headpic_CIcon_Button_11", filled in
		/// LoadContent. Index i names button i+1.
		/// </summary>
		public List<string> UserInfo_Change_HeadPic_IconName_List;
		/// <summary>
		/// Holds only the ten stock icon buttons, in order, so list index i corresponds to avatar
		/// code i+1. The custom eleventh button is deliberately not added, which keeps
		/// CIcon_Released from matching it.
		/// </summary>
		public List<Button> UserInfo_Change_HeadPic_Button_List;
		public Button Headpic_CIcon1_Button;
		public Button Headpic_CIcon2_Button;
		public Button Headpic_CIcon3_Button;
		public Button Headpic_CIcon4_Button;
		public Button Headpic_CIcon5_Button;
		public Button Headpic_CIcon6_Button;
		public Button Headpic_CIcon7_Button;
		public Button Headpic_CIcon8_Button;
		public Button Headpic_CIcon9_Button;
		public Button Headpic_CIcon10_Button;
		public Button Headpic_CIcon11_Button;
		/// <summary>
		/// Selection state: -1 means nothing chosen in this session, 1 to 10 a stock icon, 11 the
		/// custom photo. CIconOk_Released branches on this value.
		/// </summary>
		public int UserInfo_Icon_Select = -1;
		/// <summary>
		/// String form of the selection ("1" to "10", "11"), or the server's UserHeadPic value when
		/// the screen loads. HeadPic_Button_Select_Refresh switches on it to place the selection
		/// frame.
		/// </summary>
		public string UserInfo_Icon_Url = "";
		/// <summary>
		/// Path the camera intent is told to write its capture to.
		/// </summary>
		public string imageFilePath;
		public string photoType = "";
		/// <summary>
		/// Texture decoded from the chosen photo by the pendingPhoto delegate. It stays null until
		/// a photo has been processed, and the OK handler uploads it only when it is non-null.
		/// </summary>
		public Texture2D Photo_Upload = null;
		/// <summary>
		/// Work queued by handle and run once by ProcessUpdate. Access goes through
		/// Interlocked.Exchange, because handle may run on a different thread from the update loop.
		/// </summary>
		private Action pendingPhoto = null;
		#endregion
		
		//SlideLayer Start
		public SlideLayer UserInfo_Change_HeadPic_Layer;
		public float UserInfo_Change_HeadPic_Layer_Shift = 0f;
		/// <summary>
		/// Computed as -700 * AEGame.min in LoadContent, and the current shift starts at that
		/// value.
		/// </summary>
		public float UserInfo_Change_HeadPic_Layer_Shift_Max;
		//SlideLayer End
		
		public string ShowMessage_Title;
		/// <summary>
		/// When ShowMessage_Title is non-empty, Update shows these two strings in an alert once,
		/// then clears both.
		/// </summary>
		public string ShowMessage_Content;
		
		#endregion
		
		#endregion
		#region Constructors

		/// <summary>
		/// Registers itself as Current at construction time, before LoadContent runs.
		/// </summary>
		public MyProfileHeadPicScreen ()
		{
			Name = "MyProfileHeadPicScreen";
			Orientation = DisplayOrientation.Portrait;
			Current = this;
			
			TakePhoto = false;
		}
		#endregion
	
		#region Initialization
		/// <summary>
		/// Load graphics content for the screen.
		/// </summary>
		protected override void LoadContent ()
		{
			// The base content loading must run first so that LoadSync and the layer collection
			// are available for the steps below.
			base.LoadContent();
			AccelerometerEnabled = false;
			
			#region Font

			Arial_22_Font = this.LoadSync<SpriteFont>("Arial_22_Font", @"Fonts\Social\Arial_22");

			#endregion
			
			HeadPic_Default = this.LoadSync<Texture2D>("HeadPic_Default", @"Textures\Social\Social\Common\icon_default");
			HeadPic_Custom = this.LoadSync<Texture2D>("HeadPic_Custom", @"Textures\Social\Social\Common\icon_custom");
			
			HeadPic_Icon1 = this.LoadSync<Texture2D>("HeadPic_Icon1", @"Textures\Social\Social\Common\icon_1");
			HeadPic_Icon2 = this.LoadSync<Texture2D>("HeadPic_Icon2", @"Textures\Social\Social\Common\icon_2");
			HeadPic_Icon3 = this.LoadSync<Texture2D>("HeadPic_Icon3", @"Textures\Social\Social\Common\icon_3");
			HeadPic_Icon4 = this.LoadSync<Texture2D>("HeadPic_Icon4", @"Textures\Social\Social\Common\icon_4");
			
			HeadPic_Icon5 = this.LoadSync<Texture2D>("HeadPic_Icon5", @"Textures\Social\Social\Common\icon_5");
			HeadPic_Icon6 = this.LoadSync<Texture2D>("HeadPic_Icon6", @"Textures\Social\Social\Common\icon_6");
			HeadPic_Icon7 = this.LoadSync<Texture2D>("HeadPic_Icon7", @"Textures\Social\Social\Common\icon_7");
			HeadPic_Icon8 = this.LoadSync<Texture2D>("HeadPic_Icon8", @"Textures\Social\Social\Common\icon_8");
			
			HeadPic_Icon9 = this.LoadSync<Texture2D>("HeadPic_Icon9", @"Textures\Social\Social\Common\icon_9");
			HeadPic_Icon10 = this.LoadSync<Texture2D>("HeadPic_Icon10", @"Textures\Social\Social\Common\icon_10");
			
			HeadPic_Icon_Ok = this.LoadSync<Texture2D>("HeadPic_Icon_Ok", @"Textures\Social\Social\Common\ok_154_53");
			HeadPic_Icon_Ok_On = this.LoadSync<Texture2D>("HeadPic_Icon_Ok_On", @"Textures\Social\Social\Common\ok_154_53_on");
			HeadPic_Icon_Cancel = this.LoadSync<Texture2D>("HeadPic_Icon_Cancel", @"Textures\Social\Social\Common\cancel_154_53");
			HeadPic_Icon_Cancel_On = this.LoadSync<Texture2D>("HeadPic_Icon_Cancel_On", @"Textures\Social\Social\Common\cancel_154_53_on");
			
			// Routes the hardware back key to the same path as the Cancel button, so backing out
			// never saves a selection.
			base.BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(OnCancel);
			
			IsExitScreen = false;
			// The panel state flag starts true on every load, and the OK and Cancel handlers both
			// reset it to false.
			UserInfo_Change_HeadPic = true;
			
			UserInfo_Icon_Select = -1;
			UserInfo_Icon_Url = "";
			UserInfo_Change_HeadPic_IconName_List = new List<string>();
			// Generates eleven names, one per avatar button including the custom one. Example: i =
			// 3 gives "Headpic_CIcon_Button_3".
			for (int i=1; i<=11; i++) {
				UserInfo_Change_HeadPic_IconName_List.Add("Headpic_CIcon_Button_" + i.ToString());
			}
			UserInfo_Change_HeadPic_Button_List = new List<Button>();
			UserInfo_Change_HeadPic_Layer_Shift = 0f;
			UserInfo_Change_HeadPic_Layer_Shift_Max = -700 * AEGame.min;
			UserInfo_Change_HeadPic_Layer_Shift = UserInfo_Change_HeadPic_Layer_Shift_Max;
			//UserInfo_Change_HeadPic_Layer
			int Store_Y = 0;
			// Store_Y shifts the layer up by 208 while every child is pushed down by the same
			// amount, so visible content stays in place. Worked through: LayerHeight = 578 -
			// (-208) = 786, layer origin = (0, 208 - 208) = (0, 0), background at y = 208 with
			// height 786 - 208 = 578.
			Store_Y = -208;
			UserInfo_Change_HeadPic_Layer = new SlideLayer();
			UserInfo_Change_HeadPic_Layer.Name = "UserInfo_Change_HeadPic_Layer";
			UserInfo_Change_HeadPic_Layer.ZIndex = 16;
			UserInfo_Change_HeadPic_Layer.LayerWidth = 480;
			UserInfo_Change_HeadPic_Layer.Width = UserInfo_Change_HeadPic_Layer.LayerWidth;
			UserInfo_Change_HeadPic_Layer.LayerHeight = 578 - Store_Y;
			UserInfo_Change_HeadPic_Layer.Height = UserInfo_Change_HeadPic_Layer.LayerHeight;
			UserInfo_Change_HeadPic_Layer.IntialPosition = new Vector2(0, 208 + Store_Y);
			UserInfo_Change_HeadPic_Layer.Position = UserInfo_Change_HeadPic_Layer.IntialPosition;
			UserInfo_Change_HeadPic_Layer.Visible = true;
			base.AddLayer (UserInfo_Change_HeadPic_Layer);
			//bg label
			Label UserInfo_Change_HeadPic_bg_Label = new Label();
			UserInfo_Change_HeadPic_bg_Label.Name = "UserInfo_Change_HeadPic_bg_Label";
			// A 1x1 solid-colour texture, stretched by the label's Width and Height, fills the
			// panel background.
			UserInfo_Change_HeadPic_bg_Label.Background = Color.FromNonPremultiplied(60, 126, 212, 255).ToTexture2D((Context as AEGame).GraphicsDevice, 1, 1);
			UserInfo_Change_HeadPic_bg_Label.Position = new Vector2(0, -Store_Y);
			UserInfo_Change_HeadPic_bg_Label.Width = UserInfo_Change_HeadPic_Layer.Width;
			UserInfo_Change_HeadPic_bg_Label.Height = UserInfo_Change_HeadPic_Layer.Height + Store_Y;
			UserInfo_Change_HeadPic_bg_Label.Alignment = AlignmentType.CenterTop;
			UserInfo_Change_HeadPic_Layer.AddChild(UserInfo_Change_HeadPic_bg_Label);
			//label
			Label UserInfo_Change_HeadPic_bg_Label_2 = new Label();
			// A one-unit-high white strip along the top edge of the panel background.
			UserInfo_Change_HeadPic_bg_Label_2.Background = Color.White.ToTexture2D((Context as AEGame).GraphicsDevice, 1, 1);
			UserInfo_Change_HeadPic_bg_Label_2.Alignment = AlignmentType.CenterTop;
			UserInfo_Change_HeadPic_bg_Label_2.Position = new Vector2(0, -Store_Y);
			UserInfo_Change_HeadPic_bg_Label_2.Width = UserInfo_Change_HeadPic_Layer.Width;
			UserInfo_Change_HeadPic_bg_Label_2.Height = 1;
			UserInfo_Change_HeadPic_Layer.AddChild(UserInfo_Change_HeadPic_bg_Label_2);
			Label UserInfo_Change_HeadPic_Title_Label = new Label();
			UserInfo_Change_HeadPic_Title_Label.Name = "UserInfo_Change_HeadPic_Title_Label";
			UserInfo_Change_HeadPic_Title_Label.Text = "Choose your avatar";
			UserInfo_Change_HeadPic_Title_Label.Font = Arial_22_Font;
			UserInfo_Change_HeadPic_Title_Label.Color = Color.White;
			UserInfo_Change_HeadPic_Title_Label.Position = new Vector2(20, 20 - Store_Y);
			UserInfo_Change_HeadPic_Title_Label.Width = UserInfo_Change_HeadPic_Layer.Width;
			UserInfo_Change_HeadPic_Title_Label.Height = UserInfo_Change_HeadPic_Layer.Height;
			UserInfo_Change_HeadPic_Title_Label.Alignment = AlignmentType.CenterTop;
			UserInfo_Change_HeadPic_Layer.AddChild(UserInfo_Change_HeadPic_Title_Label);
			//UserInfo_Change_HeadPic_Select_Label
			UserInfo_Change_HeadPic_Select_Label = new Label();
			UserInfo_Change_HeadPic_Select_Label.Name = "UserInfo_Change_HeadPic_Select_Label";
			UserInfo_Change_HeadPic_Select_Label.Background = Color.White.ToTexture2D((Context as AEGame).GraphicsDevice, 1, 1);
			UserInfo_Change_HeadPic_Select_Label.Alignment = AlignmentType.CenterTop;
			UserInfo_Change_HeadPic_Select_Label.Position = new Vector2(0, -Store_Y);
			UserInfo_Change_HeadPic_Select_Label.Width = 92;
			UserInfo_Change_HeadPic_Select_Label.Height = 92;
			UserInfo_Change_HeadPic_Layer.AddChild(UserInfo_Change_HeadPic_Select_Label);
			//Headpic_CIcon1_Button
			Headpic_CIcon1_Button = new Button();
			Headpic_CIcon1_Button.Name = UserInfo_Change_HeadPic_IconName_List[0];
			Headpic_CIcon1_Button.Background = HeadPic_Icon1;
			Headpic_CIcon1_Button.BackgroundOn = HeadPic_Icon1;
			Headpic_CIcon1_Button.Width = 88;
			Headpic_CIcon1_Button.Height = 88;
			// Grid anchor: the background sits at (0, 208), so icon 1 is centred at (60, 328).
			// Each icon steps 120 to the right. Every fifth icon steps back 360 and down 120,
			// giving rows at y = 328, 448 and 568 with columns at x = 60, 180, 300 and 420.
			Headpic_CIcon1_Button.Position = UserInfo_Change_HeadPic_bg_Label.Position + new Vector2(60, 120);
			// Centres the origin so that Position is the icon's centre point.
			// HeadPic_Button_Select_Refresh's 46-unit offset relies on this.
			Headpic_CIcon1_Button.Origin = new Vector2(Headpic_CIcon1_Button.Width,Headpic_CIcon1_Button.Height)/2.0f;
			Headpic_CIcon1_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon1_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon1_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon1_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon1_Button);
			Headpic_CIcon2_Button = new Button();
			Headpic_CIcon2_Button.Name = UserInfo_Change_HeadPic_IconName_List[1];
			Headpic_CIcon2_Button.Background = HeadPic_Icon2;
			Headpic_CIcon2_Button.BackgroundOn = HeadPic_Icon2;
			Headpic_CIcon2_Button.Width = 88;
			Headpic_CIcon2_Button.Height = 88;
			Headpic_CIcon2_Button.Position = Headpic_CIcon1_Button.Position + new Vector2(120, 0);
			Headpic_CIcon2_Button.Origin = new Vector2(Headpic_CIcon2_Button.Width,Headpic_CIcon2_Button.Height)/2.0f;
			Headpic_CIcon2_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon2_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon2_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon2_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon2_Button);
			Headpic_CIcon3_Button = new Button();
			Headpic_CIcon3_Button.Name = UserInfo_Change_HeadPic_IconName_List[2];
			Headpic_CIcon3_Button.Background = HeadPic_Icon3;
			Headpic_CIcon3_Button.BackgroundOn = HeadPic_Icon3;
			Headpic_CIcon3_Button.Width = 88;
			Headpic_CIcon3_Button.Height = 88;
			Headpic_CIcon3_Button.Position = Headpic_CIcon2_Button.Position + new Vector2(120, 0);
			Headpic_CIcon3_Button.Origin = new Vector2(Headpic_CIcon3_Button.Width,Headpic_CIcon3_Button.Height)/2.0f;
			Headpic_CIcon3_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon3_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon3_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon3_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon3_Button);
			Headpic_CIcon4_Button = new Button();
			Headpic_CIcon4_Button.Name = UserInfo_Change_HeadPic_IconName_List[3];
			Headpic_CIcon4_Button.Background = HeadPic_Icon4;
			Headpic_CIcon4_Button.BackgroundOn = HeadPic_Icon4;
			Headpic_CIcon4_Button.Width = 88;
			Headpic_CIcon4_Button.Height = 88;
			Headpic_CIcon4_Button.Position = Headpic_CIcon3_Button.Position + new Vector2(120, 0);
			Headpic_CIcon4_Button.Origin = new Vector2(Headpic_CIcon4_Button.Width,Headpic_CIcon4_Button.Height)/2.0f;
			Headpic_CIcon4_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon4_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon4_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon4_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon4_Button);
			Headpic_CIcon5_Button = new Button();
			Headpic_CIcon5_Button.Name = UserInfo_Change_HeadPic_IconName_List[4];
			Headpic_CIcon5_Button.Background = HeadPic_Icon5;
			Headpic_CIcon5_Button.BackgroundOn = HeadPic_Icon5;
			Headpic_CIcon5_Button.Width = 88;
			Headpic_CIcon5_Button.Height = 88;
			// Wraps to the second row: (420, 328) + (-360, 120) = (60, 448).
			Headpic_CIcon5_Button.Position = Headpic_CIcon4_Button.Position + new Vector2(-360, 120);
			Headpic_CIcon5_Button.Origin = new Vector2(Headpic_CIcon5_Button.Width,Headpic_CIcon5_Button.Height)/2.0f;
			Headpic_CIcon5_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon5_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon5_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon5_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon5_Button);
			Headpic_CIcon6_Button = new Button();
			Headpic_CIcon6_Button.Name = UserInfo_Change_HeadPic_IconName_List[5];
			Headpic_CIcon6_Button.Background = HeadPic_Icon6;
			Headpic_CIcon6_Button.BackgroundOn = HeadPic_Icon6;
			Headpic_CIcon6_Button.Width = 88;
			Headpic_CIcon6_Button.Height = 88;
			Headpic_CIcon6_Button.Position = Headpic_CIcon5_Button.Position + new Vector2(120, 0);
			Headpic_CIcon6_Button.Origin = new Vector2(Headpic_CIcon6_Button.Width,Headpic_CIcon6_Button.Height)/2.0f;
			Headpic_CIcon6_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon6_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon6_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon6_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon6_Button);
			Headpic_CIcon7_Button = new Button();
			Headpic_CIcon7_Button.Name = UserInfo_Change_HeadPic_IconName_List[6];
			Headpic_CIcon7_Button.Background = HeadPic_Icon7;
			Headpic_CIcon7_Button.BackgroundOn = HeadPic_Icon7;
			Headpic_CIcon7_Button.Width = 88;
			Headpic_CIcon7_Button.Height = 88;
			Headpic_CIcon7_Button.Position = Headpic_CIcon6_Button.Position + new Vector2(120, 0);
			Headpic_CIcon7_Button.Origin = new Vector2(Headpic_CIcon7_Button.Width,Headpic_CIcon7_Button.Height)/2.0f;
			Headpic_CIcon7_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon7_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon7_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon7_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon7_Button);
			Headpic_CIcon8_Button = new Button();
			Headpic_CIcon8_Button.Name = UserInfo_Change_HeadPic_IconName_List[7];
			Headpic_CIcon8_Button.Background = HeadPic_Icon8;
			Headpic_CIcon8_Button.BackgroundOn = HeadPic_Icon8;
			Headpic_CIcon8_Button.Width = 88;
			Headpic_CIcon8_Button.Height = 88;
			Headpic_CIcon8_Button.Position = Headpic_CIcon7_Button.Position + new Vector2(120, 0);
			Headpic_CIcon8_Button.Origin = new Vector2(Headpic_CIcon8_Button.Width,Headpic_CIcon8_Button.Height)/2.0f;
			Headpic_CIcon8_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon8_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon8_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon8_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon8_Button);
			Headpic_CIcon9_Button = new Button();
			Headpic_CIcon9_Button.Name = UserInfo_Change_HeadPic_IconName_List[8];
			Headpic_CIcon9_Button.Background = HeadPic_Icon9;
			Headpic_CIcon9_Button.BackgroundOn = HeadPic_Icon9;
			Headpic_CIcon9_Button.Width = 88;
			Headpic_CIcon9_Button.Height = 88;
			// Wraps to the third row: (420, 448) + (-360, 120) = (60, 568).
			Headpic_CIcon9_Button.Position = Headpic_CIcon8_Button.Position + new Vector2(-360, 120);
			Headpic_CIcon9_Button.Origin = new Vector2(Headpic_CIcon9_Button.Width,Headpic_CIcon9_Button.Height)/2.0f;
			Headpic_CIcon9_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon9_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon9_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon9_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon9_Button);
			Headpic_CIcon10_Button = new Button();
			Headpic_CIcon10_Button.Name = UserInfo_Change_HeadPic_IconName_List[9];
			Headpic_CIcon10_Button.Background = HeadPic_Icon10;
			Headpic_CIcon10_Button.BackgroundOn = HeadPic_Icon10;
			Headpic_CIcon10_Button.Width = 88;
			Headpic_CIcon10_Button.Height = 88;
			Headpic_CIcon10_Button.Position = Headpic_CIcon9_Button.Position + new Vector2(120, 0);
			Headpic_CIcon10_Button.Origin = new Vector2(Headpic_CIcon10_Button.Width,Headpic_CIcon10_Button.Height)/2.0f;
			Headpic_CIcon10_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon10_Button.Pressed += new EventHandler<TouchEventArgs>(CIcon_Pressed);
			Headpic_CIcon10_Button.Released += new EventHandler<TouchEventArgs>(CIcon_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon10_Button);
			UserInfo_Change_HeadPic_Button_List.Add(Headpic_CIcon10_Button);
			// The custom-photo button uses its own handlers instead of CIcon_Released, and it is
			// never added to UserInfo_Change_HeadPic_Button_List.
			Headpic_CIcon11_Button = new Button();
			Headpic_CIcon11_Button.Name = UserInfo_Change_HeadPic_IconName_List[10];
			Headpic_CIcon11_Button.Background = HeadPic_Custom;
			Headpic_CIcon11_Button.BackgroundOn = HeadPic_Custom;
			Headpic_CIcon11_Button.Width = 88;
			Headpic_CIcon11_Button.Height = 88;
			// Placed at (300, 578), 10 below its row. Headpic_CIcon11_Button_Refresh and handle
			// reset this offset to 0 when a custom avatar is in use.
			Headpic_CIcon11_Button.Position = Headpic_CIcon10_Button.Position + new Vector2(120, 10);
			Headpic_CIcon11_Button.Origin = new Vector2(Headpic_CIcon11_Button.Width,Headpic_CIcon11_Button.Height)/2.0f;
			Headpic_CIcon11_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CIcon11_Button.Pressed += new EventHandler<TouchEventArgs>(Headpic_CIcon11_Button_Pressed);
			Headpic_CIcon11_Button.Released += new EventHandler<TouchEventArgs>(Headpic_CIcon11_Button_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CIcon11_Button);
			try {
				HeadPic = new LogicTexture2D(88, 88, HeadPic_Custom, Context as AEGame);
				HeadPic.ID = GameClient.IntialUserInfo.UserID.ToString();
				HeadPic.IsOnline = false;
				HeadPic.OnlineType = "HeadPic";
				HeadPic.LocalType = "HeadPic";
				HeadPic.LogicUrl = "";
				HeadPic.Web_Button = Headpic_CIcon11_Button;
			} catch (Exception) {
			}
			//Button Cancel
			Button Headpic_CCancel_Button = new Button();
			Headpic_CCancel_Button.Name = "Headpic_CCancel_Button";
			Headpic_CCancel_Button.Background = HeadPic_Icon_Cancel;
			Headpic_CCancel_Button.BackgroundOn = HeadPic_Icon_Cancel_On;
			Headpic_CCancel_Button.Width = HeadPic_Icon_Cancel.Width;
			Headpic_CCancel_Button.Height = HeadPic_Icon_Cancel_On.Height;
			// Centred at a quarter of the 480-wide layer (x = 120), with its centre 1.6 button
			// heights above the layer's bottom edge.
			Headpic_CCancel_Button.Position = new Vector2(UserInfo_Change_HeadPic_Layer.Width/4, UserInfo_Change_HeadPic_Layer.Height - 1.6f*Headpic_CCancel_Button.Height);
			Headpic_CCancel_Button.Origin = new Vector2(Headpic_CCancel_Button.Width,Headpic_CCancel_Button.Height)/2.0f;
			Headpic_CCancel_Button.Alignment = AlignmentType.CenterTop;
			Headpic_CCancel_Button.Pressed += new EventHandler<TouchEventArgs>(CIconCancel_Pressed);
			Headpic_CCancel_Button.Released += new EventHandler<TouchEventArgs>(CIconCancel_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_CCancel_Button);
			
			
			//Button Ok
			Button Headpic_COk_Button = new Button();
			Headpic_COk_Button.Name = "Headpic_COk_Button";
			Headpic_COk_Button.Background = HeadPic_Icon_Ok;
			Headpic_COk_Button.BackgroundOn = HeadPic_Icon_Ok_On;
			Headpic_COk_Button.Width = HeadPic_Icon_Ok.Width;
			Headpic_COk_Button.Height = HeadPic_Icon_Ok.Height;
			// Centred at three quarters of the layer width (x = 360), 83 above the layer's bottom
			// edge.
			Headpic_COk_Button.Position = new Vector2(UserInfo_Change_HeadPic_Layer.Width *3/4, UserInfo_Change_HeadPic_Layer.Height - 83);
			Headpic_COk_Button.Origin = new Vector2(Headpic_COk_Button.Width,Headpic_COk_Button.Height)/2.0f;
			Headpic_COk_Button.Alignment = AlignmentType.CenterTop;
			Headpic_COk_Button.Pressed += new EventHandler<TouchEventArgs>(CIconOk_Pressed);
			Headpic_COk_Button.Released += new EventHandler<TouchEventArgs>(CIconOk_Released);
			UserInfo_Change_HeadPic_Layer.AddChild(Headpic_COk_Button);
			
			
			// Both refreshes read UserInfo_Icon_Url, so it must be copied from the server's value
			// before they are called. Headpic_CIcon11_Button_Refresh also reads
			// IntialUserInfo.IsVip, which is why the whole block is guarded.
			if (GameClient.IntialUserInfo != null) {
				UserInfo_Icon_Url = GameClient.IntialUserInfo.UserHeadPic;
				Headpic_CIcon11_Button_Refresh();
				HeadPic_Button_Select_Refresh();
			}
			
			//ShowMessage.
			ShowMessage_Title = "";
			ShowMessage_Content = "";
			
			Config.isSociaScreen = true;
			// HandleInput inverts this matrix to map touch positions back into layout coordinates.
			TransformMatrix = Config.MatrixDisplay;
		}
		#endregion
	
		#region Un-loading
		
		public override void UnloadContent ()
		{
			Current = null;
			// unload content
			base.UnloadContent();
		}
		#endregion
		
		#region HeadPic
		/// <summary>
		/// Resets every stock icon button to the 88x88 size set in LoadContent. It does nothing
		/// when the list is null or empty.
		/// </summary>
		public void HeadPic_Button_List_Refresh()
		{
			if ((UserInfo_Change_HeadPic_Button_List != null) && (UserInfo_Change_HeadPic_Button_List.Count>0)) {
				for (int i=0; i<UserInfo_Change_HeadPic_Button_List.Count; i++) {
					UserInfo_Change_HeadPic_Button_List[i].Width = 88;
					UserInfo_Change_HeadPic_Button_List[i].Height = 88;
				}
			}
		}
		
		//CIcon11
		public void Headpic_CIcon11_Button_Refresh()
		{
			// Codes "1" to "10" mean a stock icon is active, so the custom button keeps its
			// 10-unit downward offset. Any other value, such as "11" or a server URL, lines the
			// button up with its row.
			if ((UserInfo_Icon_Url == "1") || (UserInfo_Icon_Url == "2") || (UserInfo_Icon_Url == "3") || (UserInfo_Icon_Url == "4") || (UserInfo_Icon_Url == "5") 
			    || (UserInfo_Icon_Url == "6") || (UserInfo_Icon_Url == "7") || (UserInfo_Icon_Url == "8") || (UserInfo_Icon_Url == "9") || (UserInfo_Icon_Url == "10")){
				Headpic_CIcon11_Button.Position = Headpic_CIcon10_Button.Position + new Vector2(120, 10);
			} else {
				Headpic_CIcon11_Button.Position = Headpic_CIcon10_Button.Position + new Vector2(120, 0);
				// Only VIP users have their non-stock avatar loaded into HeadPic. Non-VIP users
				// keep the default custom texture.
				if (GameClient.IntialUserInfo.IsVip) {
					HeadPic.LogicTexture2D_HeadPic_Refresh(UserInfo_Icon_Url);
				}
			}
		}
		
		//HeadPic_Button_Select_Refresh
		public void HeadPic_Button_Select_Refresh()
		{
			// Made visible first, so only the default branch can hide the frame.
			UserInfo_Change_HeadPic_Select_Label.Visible = true;
			switch(UserInfo_Icon_Url)
			{
				case "1":
					// Offsets the frame's top-left from the icon centre by half its 92-unit size.
					// Example: icon 1 at (60, 328) puts the frame at (14, 282).
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[0].Position - new Vector2(46, 46);
					break;
				case "2":
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[1].Position - new Vector2(46, 46);
					break;
				case "3":
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[2].Position - new Vector2(46, 46);
					break;
				case "4":
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[3].Position - new Vector2(46, 46);
					break;
				case "5":
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[4].Position - new Vector2(46, 46);
					break;
				case "6":
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[5].Position - new Vector2(46, 46);
					break;
				case "7":
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[6].Position - new Vector2(46, 46);
					break;
				case "8":
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[7].Position - new Vector2(46, 46);
					break;
				case "9":
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[8].Position - new Vector2(46, 46);
					break;
				case "10":
					UserInfo_Change_HeadPic_Select_Label.Position = UserInfo_Change_HeadPic_Button_List[9].Position - new Vector2(46, 46);
					break;
				// Any non-stock code, including "11" and a server URL, leaves the frame where it
				// was. The frame is hidden when the user is not VIP or has no stored head picture.
				// Example: a non-VIP user whose code is "11" gets Visible = false here.
				default:
					if ((GameClient.IntialUserInfo.IsVip==false) || (String.IsNullOrEmpty(GameClient.IntialUserInfo.UserHeadPic)) ) {
						UserInfo_Change_HeadPic_Select_Label.Visible = false;
					}
					break;
			}
		}
		#endregion
		
		#region Handle Input
		/// <summary>
		/// Handles input for the screen.
		/// </summary>
		public override bool HandleInput(InputState input)
		{
			bool result = base.HandleInput(input);
			
			TouchCollection touches = input.TouchState;
			foreach (TouchLocation location in touches) {
				Vector2 newLocation = location.Position;
				// Touches arrive in screen space. Applying the inverse of TransformMatrix converts
				// them into the same coordinate space used by the layout above.
				Vector2 touchLocation = Vector2.Transform(newLocation, Matrix.Invert(TransformMatrix));
				Point touchPoint = new Point((int)touchLocation.X, (int)touchLocation.Y);
				switch (location.State)
				{
					case TouchLocationState.Pressed:
						break;
					case TouchLocationState.Moved:	
						break;
					case TouchLocationState.Released:
						break;
				}
			}
			
			return result;
		}
		#endregion
		
		#region OnCancel
		protected void OnCancel(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Passes nulls because CIconCancel_Released ignores both arguments.
			CIconCancel_Released(null, null);
		}
		#endregion
		
		#region CIcon_Pressed & CIcon_Released
		private void CIcon_Pressed(object sender, EventArgs e)
		{
			Button button = (Button)sender;
		}

		/// <summary>
		/// Clears the selection first and then matches the sender by reference against the ten
		/// stock buttons. A sender not in the list therefore leaves the selection at -1 and "".
		/// Example: releasing the button at index 6 sets code 7 and moves the frame onto it.
		/// </summary>
		private void CIcon_Released(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			UserInfo_Icon_Select = -1;
			UserInfo_Icon_Url = "";
			if ((UserInfo_Change_HeadPic_Button_List != null) && (UserInfo_Change_HeadPic_Button_List.Count>0)) {
				for (int i=0; i<UserInfo_Change_HeadPic_Button_List.Count; i++) {
					if (UserInfo_Change_HeadPic_Button_List[i] == button) {
						UserInfo_Icon_Select = i+1;
						UserInfo_Icon_Url = UserInfo_Icon_Select.ToString();
						HeadPic_Button_Select_Refresh();
					}
				}
			}
		}
		
		#endregion
		
		#region Headpic_CIcon11_Button_Pressed & Headpic_CIcon11_Button_Released
		private void Headpic_CIcon11_Button_Pressed(object sender, EventArgs e)
		{
			Button button = (Button)sender;
		}

		/// <summary>
		/// Opens a native Android dialog offering the camera or the gallery, using the hosting
		/// activity as its context. The positive button leads to cameraClicked and the negative
		/// button to photoCliked.
		/// </summary>
		private void Headpic_CIcon11_Button_Released(object sender, EventArgs e)
		{
			Android.App.AlertDialog.Builder chooseDialog = new Android.App.AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
			chooseDialog.SetTitle("Choose Picture");
			chooseDialog.SetMessage("please choose your picture source");
			chooseDialog.SetPositiveButton("By Camera", cameraClicked);
			chooseDialog.SetNegativeButton("By Photo", photoCliked);
			chooseDialog.Show();
		}
		#endregion
		
		#region AlertDialog choose
		/// <summary>
		/// Marks the source as a gallery pick and launches a chooser for any openable image. The
		/// request code is 0, the same one the camera path uses.
		/// </summary>
		private void photoCliked(object sender,  Android.Content.DialogClickEventArgs e) {
			Task.Run(() => {
			         photoType = "Photo";
			         Intent intent = new Intent(Intent.ActionGetContent);
			         intent.AddCategory(Intent.CategoryOpenable);
			         intent.SetType("image/*");
			         Microsoft.Xna.Framework.Game.Activity.StartActivityForResult(Intent.CreateChooser(intent, "select picture"), 0);
			});
		}
		/// <summary>
		/// Marks the source as the camera and asks the capture app to write a full-size image to a
		/// fixed file on external storage. The path is kept in imageFilePath.
		/// </summary>
		private void cameraClicked(object sender, Android.Content.DialogClickEventArgs e) {
			Task.Run(() => {
			         //Camera
			         photoType = "Camera";
			         imageFilePath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/mypicture.jpg";
			         Java.IO.File file = new Java.IO.File(imageFilePath);
			         Android.Net.Uri imageUri = Android.Net.Uri.FromFile(file);
			         Intent intent = new Intent("android.media.action.IMAGE_CAPTURE");
			         intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, imageUri);
			         Microsoft.Xna.Framework.Game.Activity.StartActivityForResult(intent, 0);
			});
		}
		
		/// <summary>
		/// Decodes the image at path into Photo_Upload and makes it the selected custom avatar
		/// (code 11). The texture is created on the next Update, so these fields change inside the
		/// update loop.
		/// </summary>
		public void handle(string path)
		{
			Java.IO.File file = new Java.IO.File(path);
			byte[] bFile = StreamToBytes(file);
			if (bFile == null) {
				return;
			}
			System.IO.Stream stream_Get = BytesToStream(bFile);
			pendingPhoto = () => {
				// Builds the texture inside the delegate, so it is created during Update from the
				// in-memory copy of the file.
				Photo_Upload = Texture2D.FromStream((Context as AEGame).GraphicsDevice, stream_Get);
				Headpic_CIcon11_Button.Background = Photo_Upload;
				Headpic_CIcon11_Button.BackgroundOn = Photo_Upload;
				// Code 11 sends CIconOk_Released to the upload branch.
				UserInfo_Icon_Select = 11;
				UserInfo_Icon_Url = UserInfo_Icon_Select.ToString();
				// Removes the 10-unit offset so the custom button lines up with the row while it
				// holds a photo.
				Headpic_CIcon11_Button.Position = Headpic_CIcon10_Button.Position + new Vector2(120, 0);
				HeadPic_Button_Select_Refresh();
				// Forced visible again because HeadPic_Button_Select_Refresh's default branch
				// hides the frame for non-VIP users or users with an empty stored picture.
				UserInfo_Change_HeadPic_Select_Label.Visible = true;
				Headpic_CIcon11_Button.Background = Photo_Upload;
				Headpic_CIcon11_Button.BackgroundOn = Photo_Upload;
				TakePhoto = false;
			};
		}
		/// <summary>
		/// Wraps the byte array in a MemoryStream, which Texture2D.FromStream can read later,
		/// independently of the file.
		/// </summary>
		private System.IO.Stream BytesToStream( byte[] bytes)
		{
		    return new System.IO.MemoryStream(bytes);
		}
		/// <summary>
		/// Copies the file into a byte array in chunks of up to 1 MiB until Read returns -1.
		/// Example: a 2.5 MiB file takes reads of 1 MiB, 1 MiB and 0.5 MiB. Any exception, such as
		/// a missing file, is swallowed and produces null.
		/// </summary>
		private byte[] StreamToBytes(Java.IO.File f)
		{
			try {
				Java.IO.FileInputStream inStream = new Java.IO.FileInputStream(f);
				Java.IO.ByteArrayOutputStream outStream = new Java.IO.ByteArrayOutputStream(1024*1024);
				byte[] b = new byte[1024*1024];
				int len;
				while ((len = inStream.Read(b)) != -1)
				{
					outStream.Write(b, 0, len);
				}

				inStream.Close();
				outStream.Close();
				return outStream.ToByteArray();
			} catch (Exception) {
				
			}
			return null;
		}
		#endregion
		
		#region CIconCancel_Pressed & CIconCancel_Released
		private void CIconCancel_Pressed(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Only flags the exit. The selection variables are not sent anywhere, and the screen
		/// closes on the next ProcessUpdate.
		/// </summary>
		private void CIconCancel_Released(object sender, EventArgs e)
		{
			UserInfo_Change_HeadPic = false;
			IsExitScreen = true;
		}
		#endregion
		
		#region CIconOk_Pressed & CIconOk_Released
		private void CIconOk_Pressed(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Flags the exit first, so the screen closes on the next Update whether or not anything is
		/// saved.
		/// </summary>
		private void CIconOk_Released(object sender, EventArgs e)
		{
			UserInfo_Change_HeadPic = false;
			IsExitScreen = true;
			//Save Hpic.
			if ((UserInfo_Icon_Select >= 1) && (UserInfo_Icon_Select <= 10)) {
				if ((GameClient.IntialUserInfo!=null) && (GameClient.IntialUserInfo.UserHeadPic!=UserInfo_Icon_Url.ToString())) {
		    		Config.gameClient.UserInfo_Change(null, UserInfo_Icon_Url.ToString());
				}
			} else {
				// A custom choice is uploaded only after a photo has actually been decoded.
				// Selection 11 with a null Photo_Upload saves nothing, and so does selection -1.
				if ((UserInfo_Icon_Select == 11) && (Photo_Upload!=null)) {
		    		GameService.UploadIcon(Photo_Upload, Photo_Upload_Complete);
				}
			}
		}
		
		
		/// <summary>
		/// Callback for the icon upload. A null result is ignored. An error is shown in a native
		/// alert unless the XNA Guide is visible, in which case it is dropped.
		/// </summary>
		public void Photo_Upload_Complete(GameServiceResult inGameServiceResult){
		    if (inGameServiceResult == null)
		    {
		        return;
		    }
		    if (inGameServiceResult.Error != null && !Guide.IsVisible)
		    {
		    	var alert = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
		        alert.SetTitle("Error");
		        alert.SetMessage(inGameServiceResult.Error.Message);
		        alert.SetPositiveButton("OK", OkClicked);
		        alert.Show();
		    }
		}
		
		/// <summary>
		/// Does nothing, so pressing OK simply closes the dialog.
		/// </summary>
		private void OkClicked(object sender,  Android.Content.DialogClickEventArgs e)
		{

		}
		#endregion
		
		#region Update and Draw
		/// <summary>
		/// Updates the screen.
		/// </summary>
		public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
		{
			base.Update(elapsedTime, totalTime);
			
			// Runs queued photo work and the exit check before any pending message is shown.
			ProcessUpdate(elapsedTime);
			
			// Shows the pending message once and clears it. While the Guide is visible, the
			// message stays queued and is retried on each later Update.
			if ((String.IsNullOrEmpty(ShowMessage_Title)==false) && (!Guide.IsVisible)) {
			    var alert = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
			    alert.SetTitle(ShowMessage_Title);
			    alert.SetMessage(ShowMessage_Content);
			    alert.SetPositiveButton("OK", OkClicked);
			    alert.Show();
			    ShowMessage_Title = "";
			    ShowMessage_Content = "";
			}
		}
		
		public void ProcessUpdate(TimeSpan elapsedTime)
		{
			// Takes the queued delegate and clears the slot in one atomic step. Each delegate
			// therefore runs at most once, even if handle is storing a new one from another
			// thread.
			Action photoAction = System.Threading.Interlocked.Exchange(ref pendingPhoto, null);
			if (photoAction != null) {
				photoAction();
			}
			// Checked after the photo delegate has run, so a photo queued in the same frame is
			// applied before ExitScreen.
			if (IsExitScreen == true) {
				ExitScreen();
			}
		}

		/// <summary>
		/// Draws the screen.
		/// </summary>
		public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
		{
			base.Draw(spriteBatch, elapsedTime, totalTime);
		}
		#endregion
	}
}
