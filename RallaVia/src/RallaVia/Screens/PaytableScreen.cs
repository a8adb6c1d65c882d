/*
 * Shows a paytable image that drops in from above, settles with a short bounce, and slides back up
 * before the screen closes. The image is a button whose texture path comes from the constructor.
 * An optional second path, with the string "null" meaning none, adds a label that moves in step
 * with the button. Update drives both animations frame by frame from the counter f and the flags
 * isStop and isexit. The touch and back-key handlers only set those flags (and one position), and
 * Update does the moving and finally calls ExitScreen.
 */
using System;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace RallaVia.Screens
{
    public class PaytableScreen : GameScreen
    {
        // Layer
        private Layer backgroundLayer = new Layer
        {
            ZIndex = 1,
        };
        private Layer labelLayer = new Layer
        {
            ZIndex = 3,
        };
        private Layer buttonLayer = new Layer
        {
            ZIndex = 2,
        };

        // Control
        private Button paytableButton;

        // Textures
        private Texture2D background5;
        private Texture2D background6;

        /// <summary>
        /// istap can only become true after the drop-in has settled (isStop), and isexit starts the
        /// upward slide. A press made during the animation therefore does not count toward closing.
        /// </summary>
        private bool isexit = false;
        private bool istap = false;
        private string background;
        private bool firstInto = true;
        /// <summary>
        /// Phase counter for the drop-in. At 18 the image is still falling; at 18 to 16 it rises by
        /// 50 per frame; at 15 to 9 it falls by 10; at 8 to 1 it rises by 5; at 0 it is settled.
        /// </summary>
        private int f = 18;

        private Vector2 offPosition = Vector2.Zero;
        private Vector2 speed = new Vector2(0, 15);
        private bool isStop = false;

        /// <summary>
        /// The literal "null" means no overlay texture was given. Every label access below compares
        /// against it, because the label is only created when a real path was passed.
        /// </summary>
        private string background1 = "null";
        /// <summary>
        /// name is the asset path for the paytable button texture; name1 is an overlay asset path
        /// or "null".
        /// </summary>
        public PaytableScreen(string name, string name1)
        {
            Orientation = DisplayOrientation.Portrait;
            EnabledGestures = GestureType.Tap | GestureType.HorizontalDrag;
            background = name;
            background1 = name1;
        }

        protected override void LoadContent()
        {
            AddLayer(backgroundLayer);
            AddLayer(buttonLayer);
            AddLayer(labelLayer);
            background5 = LoadSync<Texture2D>("1", @"Textures\Classic\bg_paytableblack");

            background6 = LoadSync<Texture2D>("100", background);
            BackKeyPressed += SetingScreen_BackKeyPressed;
            backgroundLayer.AddChild(new Background { Image = background5 });
            if (background1 != "null") {
                Label betMaxLabel = new Label
                {
                    Name = "background",
                    Background = LoadSync<Texture2D>("101", background1),
                    Position = new Vector2(0f, -1000f),
                };
                labelLayer.AddChild(betMaxLabel);
            }
            
            paytableButton = new Button
            {
                Name = "Button_paytable_texture",
                Background = background6,
                Position = new Vector2(0, -1000),
            };
            paytableButton.Pressed += Button_Paytable_Texture_Pressed;
            paytableButton.Released += Button_Paytable_Texture_Released;
            buttonLayer.AddChild(paytableButton);

            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }
        private void BannerAd_EngagedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Trace from Y = -1000. The first branch adds 50 for 22 frames to reach 100. Three frames
        /// of -50 then take Y to -50 and f to 15. Seven frames of +10 reach Y 20 with f 8, and
        /// eight frames of -5 reach Y -20 with f 0. From then on the f == 0 branch pins both
        /// controls at Y = 1 every frame and sets isStop.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (!isexit && firstInto)
            {
                if (buttonLayer.GetChild<Button>("Button_paytable_texture").Position.Y < 100 && f == 18 && buttonLayer.GetChild<Button>("Button_paytable_texture").Position.Y != 1)
                {
                    buttonLayer.GetChild<Button>("Button_paytable_texture").Position += new Vector2(0, 50);
                    if (background1 != "null") {
                        labelLayer.GetChild<Label>("background").Position += new Vector2(0, 50);
                    }
                }
                else if (f > 15)
                {
                    buttonLayer.GetChild<Button>("Button_paytable_texture").Position += new Vector2(0, -50);
                    if (background1 != "null")
                    {
                        labelLayer.GetChild<Label>("background").Position += new Vector2(0, -50);
                    }
                    f--;
                }
                else if (f > 8)
                {
                    buttonLayer.GetChild<Button>("Button_paytable_texture").Position += new Vector2(0, 10);
                    if (background1 != "null")
                    {
                        labelLayer.GetChild<Label>("background").Position += new Vector2(0, 10);
                    }
                    f--;
                }
                else if (f > 0)
                {
                    buttonLayer.GetChild<Button>("Button_paytable_texture").Position += new Vector2(0, -5);
                    if (background1 != "null")
                    {
                        labelLayer.GetChild<Label>("background").Position += new Vector2(0, -5);
                    }
                    f--;
                }
                else if (f == 0) {
                    buttonLayer.GetChild<Button>("Button_paytable_texture").Position = new Vector2(0, 1);
                    if (background1 != "null")
                    {
                        labelLayer.GetChild<Label>("background").Position = new Vector2(0, 1);
                    }
                    isStop = true;
                }
            }
            // The exit slide moves -20 per frame while Y is at least -800. From the settled Y = 1
            // it takes 41 frames to reach -819, and the next frame calls ExitScreen. The drop-in
            // block above is skipped once isexit is set.
            if (isexit)
            {
                if (buttonLayer.GetChild<Button>("Button_paytable_texture").Position.Y >= -800)
                {
                    buttonLayer.GetChild<Button>("Button_paytable_texture").Position += new Vector2(0, -20);
                    if (background1 != "null")
                    {
                        labelLayer.GetChild<Label>("background").Position += new Vector2(0, -20);
                    }
                }
                else {
                    ExitScreen();
                }
            }
            base.Update(elapsedTime, totalTime);
        }
        public override bool HandleInput(InputState input)
        {
          
            return base.HandleInput(input);
        }

        /// <summary>
        /// The back key starts the same exit slide after snapping the button to Y = 0. From there,
        /// 41 frames of -20 reach -820 before ExitScreen is called.
        /// </summary>
        private void SetingScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            isexit = true;
            buttonLayer.GetChild<Button>("Button_paytable_texture").Position = new Vector2(0, 0);
            if (background1 != "null")
            {
                labelLayer.GetChild<Label>("background").Position += new Vector2(0, 0);
            }
        }

        private void Button_Paytable_Texture_Released(object sender, EventArgs e)
        {
            if (istap)
            {
                isexit = true;
            }
        }

        /// <summary>
        /// Ignored until isStop is set, so only a press on the settled image arms istap for the
        /// Released handler.
        /// </summary>
        private void Button_Paytable_Texture_Pressed(object sender, EventArgs e)
        {
            if (isStop)
            {
                istap = true;
            }
        }
    }
}
