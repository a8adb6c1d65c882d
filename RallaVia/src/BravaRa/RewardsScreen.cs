/*
 * Shows a portrait rewards page: a full-screen colored background, a title bar reading "Rewards",
 * and four image buttons whose vertical position can be dragged with a finger, flung with inertia
 * and eased back into range. HandleInput only records where the touch is and whether it was
 * pressed, moved or released. Update turns the change between the previous and current touch
 * positions into a scroll shift and a speed, then Button_List_Position_Refresh moves every button
 * by that shift from its initial position. Releasing a button sets shared Config flags or opens
 * another screen. The back key closes the screen when it was shown as a popup, and otherwise
 * navigates to the social screen.
 */
using System;
using System.ComponentModel;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Point = Microsoft.Xna.Framework.Point;
using RallaVia;
using RallaVia.GameClients;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace BravaRa
{
    public  class RewardsScreen : GameScreen
    {
        #region Textures

        public SpriteFont Arial_31_Font;
        public SpriteFont MSSansSerif_16_Font;

        public Texture2D Title_bg;

        public Texture2D btn_earn;
        public Texture2D btn_earn_on;

        public Texture2D btn_invie;
        public Texture2D btn_invie_on;

        public Texture2D btn_rateus;
        public Texture2D btn_rateus_on;

        public Texture2D btn_like;
        public Texture2D btn_like_on;


        #endregion


        /// <summary>
        /// Set by whoever creates the screen; when true, the back key only exits this screen and
        /// unloading restores an ad position.
        /// </summary>
        public bool IsScreenPopUp;


        //******************//
        Vector2 Earn_Button_IntialPosition;
        /// <summary>
        /// Each button keeps its layout position in the matching IntialPosition field, and
        /// scrolling is always reapplied from that base, so the offset never accumulates on the
        /// button itself.
        /// </summary>
        private Button Earn_Button;

        Vector2 Invie_Button_IntialPosition;
        private Button Invie_Button;

        Vector2 Rateus_Button_IntialPosition;
        private Button Rateus_Button;

        Vector2 Like_Button_IntialPosition;
        private Button Like_Button;
        //******************//

        public float Button_List_Position_Y_Shift;
        /// <summary>
        /// Upper bound for Button_List_Position_Y_Shift once the finger is lifted; the lower bound
        /// is 0.
        /// </summary>
        public float Button_List_Position_Y_Shift_Max;

        public bool IsPressed;
        public bool IsMoved;


        /// <summary>
        /// Becomes true once the accumulated drag of the current gesture exceeds 36 pixels, so the
        /// button selection is cleared only once per gesture.
        /// </summary>
        public bool IsMoved_Flag;
        /// <summary>
        /// Signed drag distance in pixels since the last press, reset to 0 on press and on release.
        /// </summary>
        public float IsMoved_Flag_Shift;

        /// <summary>
        /// Scroll speed in layout pixels per second: measured while dragging, then decays after
        /// release to give the fling.
        /// </summary>
        public float IsMoved_Speed;

        public bool IsReleased;

        /// <summary>
        /// Touch position at the end of the last Update; Update scrolls by the difference between
        /// this and LocationPosition.
        /// </summary>
        public Vector2 PreLocationPosition;
        public Vector2 LocationPosition;
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public RewardsScreen()
        {
            Name = "RewardsScreen";
            // Layout coordinates elsewhere assume a 480 by 800 portrait surface.
            Orientation = DisplayOrientation.Portrait;
        }


        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Loads content required for this screen.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();

            AccelerometerEnabled = false;

            Arial_31_Font = LoadSync<SpriteFont>("Arial_31_Font", @"Fonts\Social\Arial_31");

            MSSansSerif_16_Font = LoadSync<SpriteFont>("MSSansSerif_16_Font", @"Fonts\Social\MSSansSerif_16");




            Title_bg = LoadSync<Texture2D>("Title_bg", @"Textures\Social\Social\Common\title_bg");

            btn_earn = LoadSync<Texture2D>("btn_earn", @"Textures\Social\Social\Rewards\btn_earn");
            btn_earn_on = LoadSync<Texture2D>("btn_earn_on", @"Textures\Social\Social\Rewards\btn_earn_on");

            btn_invie = LoadSync<Texture2D>("btn_invie", @"Textures\Social\Social\Rewards\btn_invie");
            btn_invie_on = LoadSync<Texture2D>("btn_invie_on", @"Textures\Social\Social\Rewards\btn_invie_on");

            btn_rateus = LoadSync<Texture2D>("btn_rateus", @"Textures\Social\Social\Rewards\btn_rateus");
            btn_rateus_on = LoadSync<Texture2D>("btn_rateus_on", @"Textures\Social\Social\Rewards\btn_rateus_on");

            btn_like = LoadSync<Texture2D>("btn_like", @"Textures\Social\Social\Rewards\btn_like");
            btn_like_on = LoadSync<Texture2D>("btn_like_on", @"Textures\Social\Social\Rewards\btn_like_on");
          


            // The back key routes through OnCancel.
            BackKeyPressed += OnCancel;


            #region[Layer Queue_Fetched_Send]

            // Z order grows in steps of 10: the background label sits at 0 and the title layer at
            // 10, so the title draws above the background.
            int Layer_INDEX = 0;

            //main_bg
            Label main_bg_Label = new Label()
            {
                ZIndex = Layer_INDEX,
                Name = "bg_Label",
                Background = Color.FromNonPremultiplied(6, 43, 92, 255).ToTexture2D((Context as AEGame).GraphicsDevice, 1, 1),
                Position = new Vector2(0, 0),
                Width = 480,
                Height = 800,
                Alignment = AlignmentType.TopStretch
            };
            AddChild(main_bg_Label);

            Layer_INDEX += 10;






            Layer information_Layer = new Layer()
            {
                ZIndex = Layer_INDEX,
                Position = new Vector2(0, 0),
                Width = 480,
                Height = 76
            };
            #region[Add_child]

            //Title_bg
            Label Title_bg_Label = new Label()
            {
                Name = "Title_bg_Label",
                Background = Title_bg,
                Position = new Vector2(0, 0),
                Width = information_Layer.Width,
                Height = Title_bg.Height,
                Alignment = AlignmentType.TopStretch
            };
            information_Layer.AddChild(Title_bg_Label);



            //头部
            Label Title_Word_Label = new Label()
            
            {
                Name = "Title_Word_Label",
                Text = "Rewards",
                Font = Arial_31_Font,
                Color = Color.FromNonPremultiplied(255, 255, 255, 255),
                Position = new Vector2(28, 16),
                Alignment = AlignmentType.TopStretch
            };
            information_Layer.AddChild(Title_Word_Label);


            #endregion[Add_child]
            //画层
            AddLayer(information_Layer);

            Layer_INDEX += 10;
            #endregion[Layer Queue_Fetched_Send]


            #region[Add Buttons]

            // Earn and Invite start at the same point (50, 134); Rate Us sits beside them at x
            // 256, and Like Us sits below at y 318.
            Earn_Button_IntialPosition = new Vector2(50, 134);
            // Unlike the other three buttons, this one is not passed to AddChild in LoadContent.
            Earn_Button = new Button()
            {
                ZIndex = 0,
                Name = "Earn_Button",
                Text = "Earn Chips",
                Font = MSSansSerif_16_Font,
                Color = Color.White,
                Alignment = AlignmentType.CenterLeft,
                PaddingLeft = 10,
                PaddingTop=4,
                Background = btn_earn,
                BackgroundOn = btn_earn_on,
                Position = Earn_Button_IntialPosition,
            };
            Earn_Button.Pressed += Earn_Button_Pressed;
            Earn_Button.Released += Earn_Button_Released;


            Invie_Button_IntialPosition = new Vector2(50, 134);
            Invie_Button = new Button()
            {
                ZIndex = 0,
                Name = "Invie_Button",
                Text = "Invite",
                Font = MSSansSerif_16_Font,
                Color = Color.White,
                Alignment = AlignmentType.CenterLeft,
                PaddingLeft = 10,
                PaddingTop = 4,
                Background = btn_invie,
                BackgroundOn = btn_invie_on,
                Position = Invie_Button_IntialPosition,
            };
            Invie_Button.Pressed += Invie_Button_Pressed;
            Invie_Button.Released += Invie_Button_Released;
            AddChild(Invie_Button);




            Rateus_Button_IntialPosition = new Vector2(256, 134);
            Rateus_Button = new Button()
            {
                ZIndex = 0,
                Name = "Rateus_Button",
                Text = "Rate Us",
                Font = MSSansSerif_16_Font,
                Color = Color.White,
                Alignment = AlignmentType.CenterLeft,
                PaddingLeft = 10,
                PaddingTop = 4,
                Background = btn_rateus,
                BackgroundOn = btn_rateus_on,
                Position = Rateus_Button_IntialPosition
            };
            Rateus_Button.Pressed += Rateus_Button_Pressed;
            Rateus_Button.Released += Rateus_Button_Released;
            AddChild(Rateus_Button);


            Like_Button_IntialPosition = new Vector2(50, 318);
            Like_Button = new Button()
            {
                ZIndex = 0,
                Name = "Like_Button",
                Text = "Like Us",
                Font = MSSansSerif_16_Font,
                Color = Color.White,
                Alignment = AlignmentType.CenterLeft,
                PaddingLeft = 10,
                PaddingTop = 4,
                Background = btn_like,
                BackgroundOn = btn_like_on,
                Position = Like_Button_IntialPosition
            };
            Like_Button.Pressed += Like_Button_Pressed;
            Like_Button.Released += Like_Button_Released;
            AddChild(Like_Button);



            //**************//
            Button_List_Position_Y_Shift = 0;
            Button_List_Position_Y_Shift_Max = 0;
            #endregion


            Config.isSociaScreen = true;

            // HandleInput inverts this matrix to map raw touch points back into the 480 by 800
            // layout space.
            TransformMatrix = Config.MatrixDisplay;

        }

        public override void UnloadContent()
        {
            // Clears the social screen reference held by GameClient before the base unload runs.
            GameClient.socialScreen = null;


            base.UnloadContent();

            // Only a screen shown as a popup asks the game context to put the ad back at the
            // reference position held in Config.
            if (IsScreenPopUp)
            {
                (Context as MelralixSlotsOnline).SetAd(Config.referenceAdPositionName);
            }
        }
        #region[Button_List]
        /// <summary>
        /// Clears the Selected state of all four buttons; Update calls it once when a touch turns
        /// into a drag.
        /// </summary>
        public void Button_List_PressedIntial()
        {
            Earn_Button.Selected = false;
            Invie_Button.Selected = false;
            Rateus_Button.Selected = false;
            Like_Button.Selected = false;
        }

        /// <summary>
        /// Computes how far the list can scroll: the span from Earn's top to Like's bottom, minus
        /// the room below Earn's top on an 800-pixel screen. For example, with a 100-pixel-tall
        /// Like button, 318 - 134 + 100 = 284, and 284 - (800 - 134) = -382, which is clamped to 0,
        /// so the list cannot scroll.
        /// </summary>
        public void Button_List_Position_Y_Shift_Max_Refresh()
        {
            Button_List_Position_Y_Shift_Max = 0;

            Button_List_Position_Y_Shift_Max = Like_Button_IntialPosition.Y - Earn_Button_IntialPosition.Y + Like_Button.Height;

            Button_List_Position_Y_Shift_Max -= (800 - Earn_Button_IntialPosition.Y);

            if (Button_List_Position_Y_Shift_Max <= 0)
            {
                Button_List_Position_Y_Shift_Max = 0;
            }


        }

        public void Button_List_Position_Refresh()
        {
            // A positive shift moves every button up by the same amount, keeping their relative
            // layout.
            Earn_Button.Position = Earn_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
            Invie_Button.Position = Invie_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
            Rateus_Button.Position = Rateus_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
            Like_Button.Position = Like_Button_IntialPosition + new Vector2(0, -Button_List_Position_Y_Shift);
        }

        #endregion

        #region[Animation]

        /// <summary>
        /// Resets all gesture state, including the fling speed, so a new press stops any fling
        /// still running.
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

        #endregion[Animation]

        #region Update and Draw

        public override bool HandleInput(InputState input)
        {
            bool results = base.HandleInput(input);

            //***********************************//
            TouchCollection TouchState = input.TouchState;

            foreach (TouchLocation touch_location in TouchState)
            {
                // Touch points arrive in device coordinates; the inverse of TransformMatrix turns
                // them into layout coordinates, matching the button positions.
                Vector2 position = Vector2.Transform(touch_location.Position, Matrix.Invert(TransformMatrix));


                switch (touch_location.State)
                {
                    case TouchLocationState.Pressed:
                        // Setting PreLocationPosition equal to LocationPosition makes the first
                        // Update after a press see zero movement, so the list does not jump.
                        Animation_Imtial();
                        IsPressed = true;
                        LocationPosition = position;
                        PreLocationPosition = LocationPosition;

                        break;
                    case TouchLocationState.Moved:
                        IsMoved = true;
                        IsReleased = false;
                        LocationPosition = position;

                        break;
                    case TouchLocationState.Released:
                        // Clearing IsMoved sends Update into the inertia branch, but IsMoved_Speed
                        // is kept, so the last measured drag speed carries on as a fling.
                        IsPressed = false;
                        IsMoved = false;
                        IsMoved_Flag = false;
                        IsMoved_Flag_Shift = 0;

                        IsReleased = true;
                        break;
                }
            }
            //***********************************//

            return results;
        }

        /// <summary>
        /// A popup just closes itself; a full screen is replaced by a new SocialScreen.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            if (IsScreenPopUp)
            {
                ExitScreen();
                return;
            }

            Navigate(new SocialScreen());          
        }


        private void Earn_Button_Pressed(object sender, EventArgs e)
        {
        }

        private void Earn_Button_Released(object sender, EventArgs e)
        {
            // Only sets the shared flag; whatever reads IsGoEarnChips_Start performs the action.
            Config.IsGoEarnChips_Start = true;
        }



        private void Invie_Button_Pressed(object sender, EventArgs e)
        {
        }

        private void Invie_Button_Released(object sender, EventArgs e)
        {
            // Opens the friends screen as a popup, then calls its invite selection handler with
            // null sender and arguments, after Popup has run.
            FriendsScreen FriendsScreen = new FriendsScreen();

            FriendsScreen.IsScreenPopUp = true;

            Popup(FriendsScreen);


            FriendsScreen.Select_Friends_Invite_MenuEntry_Selected(null, null);
        }

        private void Rateus_Button_Pressed(object sender, EventArgs e)
        {
        }

        private void Rateus_Button_Released(object sender, EventArgs e)
        {
            // The rate flag is set and saved under the "IsRate" key only while IsRateUs_Ever is
            // false; IsRating is set and the store page is opened on every release.
            if (Config.IsRateUs_Ever == false)
            {
                Config.IsRateUs = true;
                StateManager.Shared.Set("IsRate", true);
                StateManager.Shared.Save();
            }

            Config.IsRating = true;
            Navigate("market://details?id=com.example.slotsgame");
        }

        private void Like_Button_Pressed(object sender, EventArgs e)
        {
        }

        private void Like_Button_Released(object sender, EventArgs e)
        {
            // The empty catch swallows any exception from setting the flag or navigating, so the
            // release handler never throws.
            try
            {
                if (Config.IsLikeUs_Ever == false)
                {
                    Config.IsLikeUs = true;
                }
                Navigate("market://details?id=com.example.slotsgame");
            }
            catch
            { 
            
            }
        }


        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);


            #region[Button_List_Position_Y_Shift_Back]
            // Drag phase: while the finger moves, the list follows the finger directly, and speed
            // is only measured.
            if (IsMoved == true)
            {
                if (LocationPosition.Y != PreLocationPosition.Y)
                {
                    // Moving the finger up (Y decreasing) gives a positive delta, which scrolls
                    // the buttons up.
                    IsMoved_Flag_Shift += -(LocationPosition.Y - PreLocationPosition.Y);

                    if (Math.Abs(IsMoved_Flag_Shift) > 36)
                    {
                        if (IsMoved_Flag == false)
                        {
                            IsMoved_Flag = true;
                            Button_List_PressedIntial();
                        }
                    }



                    Button_List_Position_Y_Shift += -(LocationPosition.Y - PreLocationPosition.Y);

                    // Speed is the delta over the frame time, scaled down by 1.2. For example, a
                    // 20-pixel move in a 16 ms frame gives 20 / (0.016 * 1.2), about 1042 pixels
                    // per second. A zero millisecond frame gives infinity, which the clamp below
                    // caps at 1600.
                    IsMoved_Speed = Convert.ToSingle((-(LocationPosition.Y - PreLocationPosition.Y)) / ((elapsedTime.Milliseconds * 0.001) * 1.2));


                    if (IsMoved_Speed > 1600)
                    {
                        IsMoved_Speed = 1600;
                    }
                    if (IsMoved_Speed < -1600)
                    {
                        IsMoved_Speed = -1600;
                    }
                    // Speeds under 200 are dropped, so a slow drag ends with no fling.
                    if (Math.Abs(IsMoved_Speed) < 200)
                    {
                        IsMoved_Speed = 0;
                    }

                }
                // //******************//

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
                // Release phase: speed decays toward 0 by 200 pixels per second each second. A
                // fling at 1000 therefore coasts for 5 seconds unless it hits a bound first.
                if (IsMoved_Speed > 0)
                {
                    IsMoved_Speed -= (200) * (elapsedTime.Milliseconds * 0.001f);

                    if (IsMoved_Speed < 0)
                    {
                        IsMoved_Speed = 0;
                    }

                }

                if (IsMoved_Speed < 0)
                {
                    IsMoved_Speed += (200) * (elapsedTime.Milliseconds * 0.001f);
                    if (IsMoved_Speed > 0)
                    {
                        IsMoved_Speed = 0;
                    }
                }


                Button_List_Position_Y_Shift += (IsMoved_Speed) * (elapsedTime.Milliseconds * 0.001f);

                // Below 0, any further downward speed is cancelled, and the list climbs back at
                // 200 pixels per second, stopping exactly at 0.
                if (Button_List_Position_Y_Shift < 0)
                {
                    if (IsMoved_Speed < 0)
                    {
                        IsMoved_Speed = 0;
                    }
                    Button_List_Position_Y_Shift += (200) * (elapsedTime.Milliseconds * 0.001f);

                    if (Button_List_Position_Y_Shift > 0)
                    {
                        Button_List_Position_Y_Shift = 0;
                    }
                }


                // Above Max, the mirror rule applies: upward speed is cancelled, and the list
                // drops back at 200 pixels per second to Max.
                if (Button_List_Position_Y_Shift > Button_List_Position_Y_Shift_Max)
                {
                    if (IsMoved_Speed > 0)
                    {
                        IsMoved_Speed = 0;
                    }

                    Button_List_Position_Y_Shift -= (200) * (elapsedTime.Milliseconds * 0.001f);
                    if (Button_List_Position_Y_Shift < Button_List_Position_Y_Shift_Max)
                    {
                        Button_List_Position_Y_Shift = Button_List_Position_Y_Shift_Max;
                    }
                }





            }
            #endregion[Button_List_Position_Y_Shift_Back]


            // Button positions are rebuilt from the shift every frame, in both phases.
            Button_List_Position_Refresh();


            // Must run last: without it, the same finger delta would be added again every frame
            // even when the finger is still.
            PreLocationPosition = LocationPosition;


        }


        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // All drawing is left to the base screen, which renders the children and layers added
            // in LoadContent.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
        #endregion
        #endregion
    }
}
