/*
 * A portrait menu screen with a title bar and six image buttons in a two-column grid that the user
 * can drag up and down. LoadContent loads fonts and textures, builds the background, title layer
 * and buttons, and registers the instance in GameClient.socialScreen, which UnloadContent clears.
 * HandleInput only records touch state and the finger position in layout coordinates; Update turns
 * that state into a scroll offset with overscroll limits, release inertia and spring-back, then
 * moves every button from its initial position. A drag longer than 36 units sets IsMoved_Flag,
 * which makes each Released handler return without acting; otherwise Released navigates to another
 * screen, or for Share calls PrintScreenHelper. Update also runs a staged logout and disconnect
 * sequence once IsExitGame is set, and reloads content after a deactivation that OnDeactivated
 * marks with a saved flag.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using AEMobile.Android.GameFramework.XNA.Graphics;


using AEMobile.Android.GameFramework.XNA;
using RallaVia.GameClients;
using RallaVia;
using AEMobile.Android.GameFramework.Input;
using System.ComponentModel;
using RallaVia.Share;

namespace BravaRa
{
    /// <summary>
    /// Screen state lives in public fields that HandleInput writes and Update reads on the
    /// following frame, so input and movement are decoupled by one frame.
    /// </summary>
    public class SocialScreen : GameScreen
    {
        /// <summary>
        /// Key under which the StateManager stores this screen's shared values; OnDeactivated
        /// writes the "fromSocial" entry under it and Update reads and clears it.
        /// </summary>
        private const string dataString = "SocialScreenData";
        private StateManager _stateManager;
        /// <summary>
        /// Created on first access and then reused, so OnDeactivated and Update work on the same
        /// manager instance.
        /// </summary>
        private StateManager StateManager
        {
            get
            {
                if (_stateManager == null)
                    _stateManager = new StateManager(dataString);
                return _stateManager;
            }
        }

        /*
         * Content
         */
        public SpriteFont Arial_31_Font;
        public SpriteFont MSSansSerif_16_Font;

        public Texture2D Title_bg;

        public Texture2D btn_profile;
        public Texture2D btn_profile_on;

        public Texture2D btn_friends;
        public Texture2D btn_friends_on;

        public Texture2D btn_leaderboard;
        public Texture2D btn_leaderboard_on;

        public Texture2D btn_reward;
        public Texture2D btn_reward_on;

        public Texture2D btn_share;
        public Texture2D btn_share_on;

        public Texture2D btn_vip;
        public Texture2D btn_vip_on;

        public Texture2D public_share_texture;

        /*
         *  Content Layer Elements
         */
        private Button Profile_Button;
        private Vector2 Profile_Button_IntialPosition;

        private Button Friends_Button;
        private Vector2 Friends_Button_IntialPosition;

        private Button Leaderboard_Button;
        private Vector2 Leaderboard_Button_IntialPosition;

        private Button Reward_Button;
        private Vector2 Reward_Button_IntialPosition;

        private Button Share_Button;
        private Vector2 Share_Button_IntialPosition;

        private Button Vip_Button;
        private Vector2 Vip_Button_IntialPosition;

        /// <summary>
        /// Current vertical scroll of the button grid in layout units. Button_List_Position_Refresh
        /// subtracts it from each initial Y, so a positive value moves the buttons up. At rest it
        /// lies in 0..Button_List_Position_Y_Shift_Max; during a drag it may go up to 100 beyond
        /// either end.
        /// </summary>
        public float Button_List_Position_Y_Shift;
        /// <summary>
        /// Largest resting scroll offset. LoadContent sets it to 0, so unless
        /// Button_List_Position_Y_Shift_Max_Refresh raises it, the grid springs back to its initial
        /// layout after every drag.
        /// </summary>
        public float Button_List_Position_Y_Shift_Max;


        /*
         * Touch Animation Use
         */
        public bool IsPressed;
        /// <summary>
        /// True while the finger is moving; Update uses it to choose between following the finger
        /// directly and coasting on IsMoved_Speed.
        /// </summary>
        public bool IsMoved;
        /// <summary>
        /// Set once the drag in the current gesture passes 36 units; while set, the Released
        /// handlers do nothing. A new press or a release clears it.
        /// </summary>
        public bool IsMoved_Flag;
        /// <summary>
        /// Drag distance accumulated since the touch went down, with the same inverted sign as the
        /// scroll offset; only its absolute value is tested against 36.
        /// </summary>
        public float IsMoved_Flag_Shift;
        /// <summary>
        /// Scroll velocity in layout units per second. While dragging it is clamped to ±1600 and
        /// zeroed below 200; after release it decays by 200 per second.
        /// </summary>
        public float IsMoved_Speed;
        public bool IsReleased;
        /// <summary>
        /// Finger position seen by the previous Update. Update copies LocationPosition into it at
        /// the end of each frame, so each frame's delta covers only that frame's movement.
        /// </summary>
        public Vector2 PreLocationPosition;
        public Vector2 LocationPosition;

        public bool IsExitGame;
        public bool IsExitGame_ToLoginScreen;
        public bool IsExitGame_LoginOut;
        public bool IsExitGame_LoginOut_Sucessful;
        public bool IsExitGame_UnConnection;
        /// <summary>
        /// Milliseconds the exit sequence may wait. It is counted down only while positive, so at
        /// its initial value of 0 it never goes negative, and only the connection check in Update
        /// ends the sequence.
        /// </summary>
        public int ExitGame_Step_Delay;


        /// <summary>
        /// Fixes the screen to portrait; the 480x800 layout in LoadContent assumes that
        /// orientation.
        /// </summary>
        public SocialScreen()
            : base()
        {
            Name = "SocialScreen";
            Orientation = DisplayOrientation.Portrait;
        }

        protected override void LoadContent()
        {
            // Set both here and at the end of LoadContent.
            Config.isSociaScreen = true;
            base.LoadContent();
            AccelerometerEnabled = false;

            // Font
            Arial_31_Font = base.LoadSync<SpriteFont>("Arial_31_Font", "Fonts\\Social\\Arial_31");
            MSSansSerif_16_Font = base.LoadSync<SpriteFont>("MSSansSerif_16_Font", "Fonts\\Social\\MSSansSerif_16");

            Title_bg = base.LoadSync<Texture2D>("Title_bg", "Textures\\Social\\Social\\Common\\title_bg");

            btn_profile = base.LoadSync<Texture2D>("btn_profile", "Textures\\Social\\Social\\Social\\btn_profile");
            btn_profile_on = base.LoadSync<Texture2D>("btn_profile_on", "Textures\\Social\\Social\\Social\\btn_profile_on");

            btn_friends = base.LoadSync<Texture2D>("btn_friends", "Textures\\Social\\Social\\Social\\btn_friends");
            btn_friends_on = base.LoadSync<Texture2D>("btn_friends_on", "Textures\\Social\\Social\\Social\\btn_friends_on");

            btn_leaderboard = base.LoadSync<Texture2D>("btn_leaderboard", "Textures\\Social\\Social\\Social\\btn_leaderboard");
            btn_leaderboard_on = base.LoadSync<Texture2D>("btn_leaderboard_on", "Textures\\Social\\Social\\Social\\btn_leaderboard_on");


            btn_reward = base.LoadSync<Texture2D>("btn_reward", "Textures\\Social\\Social\\Social\\btn_reward");
            btn_reward_on = base.LoadSync<Texture2D>("btn_reward_on", "Textures\\Social\\Social\\Social\\btn_reward_on");

            btn_share = base.LoadSync<Texture2D>("btn_share", "Textures\\Social\\Social\\Social\\btn_share");
            btn_share_on = base.LoadSync<Texture2D>("btn_share_on", "Textures\\Social\\Social\\Social\\btn_share_on");

            btn_vip = base.LoadSync<Texture2D>("btn_vip", "Textures\\Social\\Social\\Social\\btn_vip");
            btn_vip_on = base.LoadSync<Texture2D>("btn_vip_on", "Textures\\Social\\Social\\Social\\btn_vip_on");

            public_share_texture = base.LoadSync<Texture2D>("public_share_texture", "Textures\\Social\\Social\\Social\\public_share");

            // The device back key returns to the home screen through OnCancel.
            BackKeyPressed += new EventHandler<CancelEventArgs>(this.OnCancel);


            // Registers this instance; Update compares GameClient.socialScreen with this to tell
            // whether content has to be loaded again.
            GameClient.socialScreen = this;

            Label BG_Label = new Label(); BG_Label.ZIndex = 0;
            BG_Label.Name = "bg_Label";
            // A 1x1 texture of one solid colour, given the full 480x800 layout size so it covers
            // the screen behind everything else.
            BG_Label.Background = Color.FromNonPremultiplied(6, 43, 92, 255).ToTexture2D((Context as AEGame).GraphicsDevice, 1, 1);
            BG_Label.Position = new Vector2(0, 0);
            BG_Label.Width = 480; BG_Label.Height = 800;
            BG_Label.Alignment = AlignmentType.TopLeft;
            this.AddChild(BG_Label);

            // Layer
            Layer Content_Label_Layer = new Layer();
            Content_Label_Layer.ZIndex = 10;
            Content_Label_Layer.Position = new Vector2(0, 0);
            // Height is 800 - 724 = 76 units, a band at the top for the title background and the
            // "Social" text.
            Content_Label_Layer.Width = 480; Content_Label_Layer.Height = 800 - 724;

            // Title_bg
            Label Title_bg_Label = new Label();
            Title_bg_Label.Name = "Title_bg_Label";
            Title_bg_Label.Background = Title_bg;
            Title_bg_Label.Position = new Vector2(0, 0);
            Title_bg_Label.Width = Content_Label_Layer.Width; Title_bg_Label.Height = Title_bg.Height;
            Title_bg_Label.Alignment = AlignmentType.TopLeft;
            Content_Label_Layer.AddChild(Title_bg_Label);

            // "Social"
            Label Title_Word_Label = new Label();
            Title_Word_Label.Name = "Title_Word_Label";
            Title_Word_Label.Text = "Social";
            Title_Word_Label.Font = Arial_31_Font;
            Title_Word_Label.Color = Color.FromNonPremultiplied(255, 255, 255, 255);
            Title_Word_Label.Position = new Vector2(28, 16);
            Title_Word_Label.Alignment = AlignmentType.TopLeft;
            Content_Label_Layer.AddChild(Title_Word_Label);

            this.AddLayer(Content_Label_Layer);

            // Profile_Button
            Profile_Button_IntialPosition = new Vector2(50, 134);
            Profile_Button = new Button(); Profile_Button.ZIndex = 0;
            Profile_Button.Name = "Profile_Button";
            Profile_Button.Text = "My Profile";
            Profile_Button.Font = MSSansSerif_16_Font;
            Profile_Button.Color = Color.White;
            Profile_Button.Alignment = AlignmentType.BottomLeft;
            Profile_Button.PaddingLeft = 10; Profile_Button.PaddingTop = 4;
            Profile_Button.Background = btn_profile;
            Profile_Button.BackgroundOn = btn_profile_on;
            Profile_Button.Position = Profile_Button_IntialPosition;

            // Pressed handlers are empty; each button acts only on Released, and only if the touch
            // did not become a drag.
            Profile_Button.Pressed += new EventHandler<TouchEventArgs>(Profile_Button_Pressed);
            Profile_Button.Released += new EventHandler<TouchEventArgs>(Profile_Button_Released);

            this.AddChild(Profile_Button);

            // Friends_Button
            Friends_Button_IntialPosition = new Vector2(256, 134);
            Friends_Button = new Button(); Friends_Button.ZIndex = 0;
            Friends_Button.Name = "Friends";
            Friends_Button.Text = "Friends";
            Friends_Button.Font = MSSansSerif_16_Font;
            Friends_Button.Color = Color.White;
            Friends_Button.Alignment = AlignmentType.BottomLeft;
            Friends_Button.PaddingLeft = 10; Friends_Button.PaddingTop = 4;
            Friends_Button.Background = btn_friends;
            Friends_Button.BackgroundOn = btn_friends_on;
            Friends_Button.Position = Friends_Button_IntialPosition;

            Friends_Button.Pressed += new EventHandler<TouchEventArgs>(Friends_Button_Pressed);
            Friends_Button.Released += new EventHandler<TouchEventArgs>(Friends_Button_Released);

            this.AddChild(Friends_Button);


            // Leaderboard_Button
            Leaderboard_Button_IntialPosition = new Vector2(50, 318);
            Leaderboard_Button = new Button(); Leaderboard_Button.ZIndex = 0;
            Leaderboard_Button.Name = "Leaderboard_Button";
            Leaderboard_Button.Text = "Leaderboard";
            Leaderboard_Button.Font = MSSansSerif_16_Font;
            Leaderboard_Button.Color = Color.White;
            Leaderboard_Button.Alignment = AlignmentType.BottomLeft;
            Leaderboard_Button.PaddingLeft = 10; Leaderboard_Button.PaddingTop = 4;
            Leaderboard_Button.Background = btn_leaderboard;
            Leaderboard_Button.BackgroundOn = btn_leaderboard_on;
            Leaderboard_Button.Position = Leaderboard_Button_IntialPosition;

            Leaderboard_Button.Pressed += new EventHandler<TouchEventArgs>(Leaderboard_Button_Pressed);
            Leaderboard_Button.Released += new EventHandler<TouchEventArgs>(Leaderboard_Button_Released);

            this.AddChild(Leaderboard_Button);


            // Reward_Button
            Reward_Button_IntialPosition = new Vector2(256, 318);
            Reward_Button = new Button(); Reward_Button.ZIndex = 0;
            Reward_Button.Name = "Reward_Button";
            Reward_Button.Text = "Rewards";
            Reward_Button.Font = MSSansSerif_16_Font;
            Reward_Button.Color = Color.White;
            Reward_Button.Alignment = AlignmentType.BottomLeft;
            Reward_Button.PaddingLeft = 10; Reward_Button.PaddingTop = 4;
            Reward_Button.Background = btn_reward;
            Reward_Button.BackgroundOn = btn_reward_on;
            Reward_Button.Position = Reward_Button_IntialPosition;

            Reward_Button.Pressed += new EventHandler<TouchEventArgs>(Reward_Button_Pressed);
            Reward_Button.Released += new EventHandler<TouchEventArgs>(Reward_Button_Released);

            this.AddChild(Reward_Button);


            // Share_Button
            Share_Button_IntialPosition = new Vector2(50, 508);
            Share_Button = new Button(); Share_Button.ZIndex = 0;
            Share_Button.Name = "Share_Button";
            Share_Button.Text = "Share";
            Share_Button.Font = MSSansSerif_16_Font;
            Share_Button.Color = Color.White;
            Share_Button.Alignment = AlignmentType.BottomLeft;
            Share_Button.PaddingLeft = 10; Share_Button.PaddingTop = 4;
            Share_Button.Background = btn_share;
            Share_Button.BackgroundOn = btn_share_on;
            Share_Button.Position = Share_Button_IntialPosition;

            Share_Button.Pressed += new EventHandler<TouchEventArgs>(Share_Button_Pressed);
            Share_Button.Released += new EventHandler<TouchEventArgs>(Share_Button_Released);

            this.AddChild(Share_Button);

            // Vip_Button "become VIP"
            Vip_Button_IntialPosition = new Vector2(256, 508);
            Vip_Button = new Button(); Vip_Button.ZIndex = 0;
            Vip_Button.Name = "Vip_Button";
            Vip_Button.Text = "Become VIP";
            Vip_Button.Font = MSSansSerif_16_Font;
            Vip_Button.Color = Color.White;
            Vip_Button.Alignment = AlignmentType.BottomLeft;
            Vip_Button.PaddingLeft = 10; Vip_Button.PaddingTop = 4;
            Vip_Button.Background = btn_vip;
            Vip_Button.BackgroundOn = btn_vip_on;
            Vip_Button.Position = Vip_Button_IntialPosition;

            Vip_Button.Pressed += new EventHandler<TouchEventArgs>(Vip_Button_Pressed);
            Vip_Button.Released += new EventHandler<TouchEventArgs>(Vip_Button_Released);

            this.AddChild(Vip_Button);


            // Scroll and exit state are reset on every load, including the reload that Update
            // triggers after a deactivation.
            Button_List_Position_Y_Shift = 0;
            Button_List_Position_Y_Shift_Max = 0;

            IsExitGame = false;
            IsExitGame_ToLoginScreen = false;
            IsExitGame_LoginOut = false;
            IsExitGame_LoginOut_Sucessful = false;
            IsExitGame_UnConnection = false;
            ExitGame_Step_Delay = 0;

            Config.isSociaScreen = true;
            // TransformMatrix maps the 480x800 layout to the display; HandleInput applies its
            // inverse to touch positions to bring them back into layout units.
            TransformMatrix = RallaVia.Config.MatrixDisplay;
        }

        public override void UnloadContent()
        {
            // Clearing the registration lets Update detect, on a return from deactivation, that
            // this instance needs LoadContent again.
            GameClient.socialScreen = null;
            base.UnloadContent();
        }

        /// <summary>
        /// Clears Selected on all six buttons. Update calls it when a touch turns into a drag, so
        /// that no button stays shown as pressed while the grid scrolls.
        /// </summary>
        public void Button_List_PressedIntial()
        {
            Profile_Button.Selected = false;
            Friends_Button.Selected = false;
            Leaderboard_Button.Selected = false;
            Reward_Button.Selected = false;
            Share_Button.Selected = false;
            Vip_Button.Selected = false;
        }

        public void Button_List_Position_Y_Shift_Max_Refresh()
        {
            Button_List_Position_Y_Shift_Max = 0;

            // Height of the grid from the top of the first row to the bottom of the VIP button,
            // less the space from the first row down to y 800. That gives (508 - 134) + H - (800 -
            // 134) = H - 292 for a VIP button of height H; with H = 200 the result is -92, which
            // is clamped to 0 below.
            Button_List_Position_Y_Shift_Max = (Vip_Button_IntialPosition.Y - Profile_Button_IntialPosition.Y) + Vip_Button.Height;
            Button_List_Position_Y_Shift_Max -= (800 - Profile_Button_IntialPosition.Y);

            if (Button_List_Position_Y_Shift_Max <= 0)
            {
                Button_List_Position_Y_Shift_Max = 0;
            }

        }

        /// <summary>
        /// Moves all six buttons up by the scroll offset from their initial positions; Update calls
        /// it every frame after changing the offset.
        /// </summary>
        public void Button_List_Position_Refresh()
        {
            Profile_Button.Position = Profile_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
            Friends_Button.Position = Friends_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
            Leaderboard_Button.Position = Leaderboard_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
            Reward_Button.Position = Reward_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
            Share_Button.Position = Share_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
            Vip_Button.Position = Vip_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
        }

        /// <summary>
        /// Resets all gesture state. It runs on each new press, which also sets IsMoved_Speed to 0
        /// and so stops any fling still coasting from the previous gesture.
        /// </summary>
        public void Animation_Imtial()
        {
            IsPressed = false;
            IsMoved = false;
            IsMoved_Flag = false;
            IsMoved_Flag_Shift = 0;
            IsMoved_Speed = 0;
            IsReleased = false;
            PreLocationPosition = new Vector2(0, 0);
            LocationPosition = new Vector2(0, 0);
        }

        public override Boolean HandleInput(InputState input)
        {
            // The base call runs before the loop. If button Released events are raised from it,
            // they still see IsMoved_Flag from the drag, because the Released case below clears it
            // only afterwards.
            bool returnValue = base.HandleInput(input);

            TouchCollection touchCollection = input.TouchState;
            foreach (TouchLocation touchLocation in touchCollection)
            {
                // Maps the raw touch position through the inverse of the screen transform into the
                // same layout units as the button positions.
                Vector2 gestureLocation = Vector2.Transform(touchLocation.Position,
                                    Matrix.Invert(this.TransformMatrix));
                Point point = new Point((int)gestureLocation.X, (int)gestureLocation.Y);

                switch (touchLocation.State)
                {
                    case TouchLocationState.Pressed:
                        {
                            Animation_Imtial();

                            IsPressed = true;
                            LocationPosition = gestureLocation;
                            // Setting both positions to the press point means the first Moved
                            // frame measures its delta from where the finger went down.
                            PreLocationPosition = LocationPosition;
                        } break;
                    case TouchLocationState.Moved:
                        {
                            IsMoved = true;
                            IsReleased = false;

                            LocationPosition = gestureLocation;
                        } break;
                    // Release leaves IsMoved_Speed untouched, so the last drag velocity carries
                    // over into the coasting branch of Update.
                    case TouchLocationState.Released:
                        {
                            IsPressed = false;
                            IsMoved = false;
                            IsMoved_Flag = false;
                            IsMoved_Flag_Shift = 0;
                            IsReleased = true;

                        } break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Back key handler: always navigates to a new HomeScreen.
        /// </summary>
        protected void OnCancel(Object sender, CancelEventArgs e)
        {
            HomeScreen pStartScreen = new HomeScreen();

            this.Navigate(pStartScreen);
        }

        private void Profile_Button_Pressed(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The same guard appears in every Released handler: a touch that turned into a drag
        /// scrolls the grid and opens nothing.
        /// </summary>
        private void Profile_Button_Released(Object sender, EventArgs e)
        {
            if (IsMoved_Flag)
            {
                return;
            }

            MyProfileScreen pStartScreen = new MyProfileScreen();

            this.Navigate(pStartScreen);
        }

        private void Friends_Button_Pressed(Object sender, EventArgs e)
        {
        }

        private void Friends_Button_Released(Object sender, EventArgs e)
        {
            if (IsMoved_Flag)
            {
                return;
            }

            FriendsScreen pStartScreen = new FriendsScreen();
            this.Navigate(pStartScreen);
        }

        private void Leaderboard_Button_Pressed(Object sender, EventArgs e)
        {
        }

        private void Leaderboard_Button_Released(Object sender, EventArgs e)
        {
            if (IsMoved_Flag)
            {
                return;
            }

            // The leaderboard screen is opened with IsScreenPopUp set to false before navigating;
            // the VIP button does the same.
            HighScoreScreen pStartScreen = new HighScoreScreen();
            pStartScreen.IsScreenPopUp = false;
            this.Navigate(pStartScreen);
        }

        private void Reward_Button_Pressed(Object sender, EventArgs e)
        {
        }

        private void Reward_Button_Released(Object sender, EventArgs e)
        {
            if (IsMoved_Flag)
            {
                return;
            }

            RewardsScreen pStartScreen = new RewardsScreen();

            this.Navigate(pStartScreen);
        }

        private void Share_Button_Pressed(Object sender, EventArgs e)
        {
        }

        private void Share_Button_Released(Object sender, EventArgs e)
        {
            if (IsMoved_Flag)
            {
                return;
            }
            // Passes this screen and the loaded public_share_texture to the shared
            // PrintScreenHelper instance; no navigation happens here.
            PrintScreenHelper.Current.StartPrintScreen(this, null, public_share_texture);

        }

        /// <summary>
        /// Stores "fromSocial" in shared state and saves it before the base handler runs, so that
        /// Update can recognise the return from deactivation.
        /// </summary>
        protected override void OnDeactivated(object sender, EventArgs e)
        {
            // set flag
            StateManager.Shared.Set<String>("fromSocial", "true");

            StateManager.Save();
            base.OnDeactivated(sender, e);
        }

        public void FacebookShare(GameServiceResult gameServiceResult)
        {

        }

        private void Vip_Button_Pressed(Object sender, EventArgs e)
        {
        }

        private void Vip_Button_Released(Object sender, EventArgs e)
        {
            if (IsMoved_Flag)
            {
                return;
            }

            BecomeVIPScreen pStartScreen = new BecomeVIPScreen();
            pStartScreen.IsScreenPopUp = false;
            this.Navigate(pStartScreen);
        }

        /// <summary>
        /// Per frame it handles the reload check first, then the grid scrolling (direct drag or
        /// coasting), then repositions the buttons, then advances the exit sequence if one is
        /// running.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            // OnDeactivated leaves this flag behind. Its presence means the screen is coming back
            // from deactivation, so content is loaded again if it was unloaded, and the flag is
            // cleared first so this happens only once per return.
            if (StateManager.Shared.Get<String>("fromSocial") != null)
            {
                // clear flag
                StateManager.Shared.Set<String>("fromSocial", null);
                // UnloadContent nulls GameClient.socialScreen, so a mismatch here means this
                // instance lost its content and needs LoadContent again.
                if (GameClient.socialScreen != this)
                    this.LoadContent();
            }




            // Dragging: the grid follows the finger directly and the last velocity is recorded for
            // coasting after release.
            if (IsMoved)
            {
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    {
                        // Finger moving up gives a negative Y delta, so negating it makes an
                        // upward drag increase the accumulated distance and the scroll offset. For
                        // example, a finger at y 400 then 380 adds 20.
                        IsMoved_Flag_Shift += -(LocationPosition.Y - PreLocationPosition.Y);
                        if (Math.Abs(IsMoved_Flag_Shift) > 36 && !IsMoved_Flag)
                        {
                            IsMoved_Flag = true;
                            Button_List_PressedIntial();
                        }
                    }
                    {
                        Button_List_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);

                        // Velocity is the frame delta divided by 1.2 times the frame time in
                        // seconds, using the millisecond component of elapsedTime. A 20-unit
                        // upward move in 16 ms gives 20 / (0.016 × 1.2) ≈ 1042 units per second.
                        IsMoved_Speed = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y)) / (((double)elapsedTime.Milliseconds * 0.001) * 1.2));
                        if (IsMoved_Speed > 1600)
                        {
                            IsMoved_Speed = 1600;
                        }
                        if (IsMoved_Speed < -1600)
                        {
                            IsMoved_Speed = -1600;
                        }
                        // Speeds below 200 in either direction count as no fling, so a slow drag
                        // ends without coasting.
                        if (Math.Abs(IsMoved_Speed) < 200)
                        {
                            IsMoved_Speed = 0;
                        }
                    }


                }
                // While dragging, the offset may overshoot by at most 100 units beyond either end;
                // the coasting branch pulls it back.
                if (Button_List_Position_Y_Shift < -100)
                {
                    Button_List_Position_Y_Shift = -100;
                }
                if (Button_List_Position_Y_Shift > Button_List_Position_Y_Shift_Max + 100)
                {
                    Button_List_Position_Y_Shift = Button_List_Position_Y_Shift_Max + 100;
                }
            }
            else
            {
                // Friction: after release the speed moves toward 0 by 200 units per second and
                // stops at 0 rather than reversing. A fling at 1000 therefore coasts for about 5
                // seconds.
                if (IsMoved_Speed > 0)
                {
                    IsMoved_Speed -= Convert.ToSingle(elapsedTime.Milliseconds * 0.001 * 200);
                    if (IsMoved_Speed < 0)
                    {
                        IsMoved_Speed = 0;
                    }
                }
                if (IsMoved_Speed < 0)
                {
                    IsMoved_Speed += Convert.ToSingle(elapsedTime.Milliseconds * 0.001 * 200);
                    if (IsMoved_Speed > 0)
                    {
                        IsMoved_Speed = 0;
                    }
                }

                // Moves the grid by speed × frame time; at 1000 units per second and 16 ms, that
                // is 16 units.
                Button_List_Position_Y_Shift += Convert.ToSingle(IsMoved_Speed * (elapsedTime.Milliseconds * 0.001));

                // Past the top: any velocity pushing further is dropped, and the grid springs back
                // at 200 units per second until it reaches exactly 0.
                if (Button_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed < 0)
                    {
                        IsMoved_Speed = 0;
                    }

                    Button_List_Position_Y_Shift += Convert.ToSingle(elapsedTime.Milliseconds * 0.001 * 200);
                    if (Button_List_Position_Y_Shift > 0)
                    {
                        Button_List_Position_Y_Shift = 0;
                    }
                }

                // Past the bottom: the same spring-back toward Button_List_Position_Y_Shift_Max,
                // applied only to velocity pointing further out.
                if (Button_List_Position_Y_Shift > Button_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed > 0)
                    {
                        IsMoved_Speed = 0;
                    }

                    Button_List_Position_Y_Shift -= Convert.ToSingle(elapsedTime.Milliseconds * 0.001 * 200);
                    if (Button_List_Position_Y_Shift < Button_List_Position_Y_Shift_Max)
                    {
                        Button_List_Position_Y_Shift = Button_List_Position_Y_Shift_Max;
                    }
                }
            }
            Button_List_Position_Refresh();

            // Runs on every frame, so the next frame's delta covers only that frame; on frames
            // without movement the delta is 0 and the drag branch changes nothing.
            PreLocationPosition = LocationPosition;

            // Exit sequence: each step is guarded by its own flag so that it runs once, and the
            // sequence advances over later frames as the flags change.
            if (IsExitGame)
            {
                if (ExitGame_Step_Delay > 0)
                {
                    ExitGame_Step_Delay -= elapsedTime.Milliseconds;
                }


                if (!IsExitGame_LoginOut)
                {
                    IsExitGame_LoginOut = true;

                    // Logout is requested on the first frame of the sequence.
                    // IsExitGame_LoginOut_Sucessful, which this method only reads, controls
                    // whether disconnection follows.
                    Config.gameClient.LogoutOut();

                }

                if (IsExitGame_LoginOut_Sucessful)
                {
                    if (!IsExitGame_UnConnection)
                    {
                        IsExitGame_UnConnection = true;
                        Config.gameClient.Unconnection();
                    }
                }

                // The sequence ends when the client is no longer connected and logged in, or after
                // the delay has been set positive and counted down below zero.
                if (!GameClient.IsConnectedLogined || ExitGame_Step_Delay < 0)
                {
                    if (IsExitGame_ToLoginScreen)
                    {
                        LoginScreen pStartScreen = new LoginScreen();
                        this.Navigate(pStartScreen);
                        // Returning here stops the game from also exiting after the login screen
                        // has been requested.
                        return;
                    }
                    (Context as MelralixSlotsOnline).Exit();
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base drawing.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
