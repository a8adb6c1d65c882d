/*
 * Shows a sliding banner with a fixed caption and an award number, then closes itself after a time
 * limit. LoadContent builds two layers, one with the banner images and one with the text labels,
 * and parks both 120 units above the top of the screen. Each Update moves both layers down by the
 * same growing step until they reach the origin. The same Update counts down a ten-second lifetime
 * and exits the screen when it runs out. The back key also closes the screen.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;

namespace RallaVia.Screens
{
    public class RadioScreen : GameScreen
    {
        private Texture2D radio_hefu_texture;
        private Texture2D radio_texture;

        private SpriteFont font;

        private Label radio_hefu_label;
        private Label radio_label;
        private Label text_font_label;
        private Label number_font_label;

        private int awardNumber;
        /// <summary>
        /// Only labelLayer and fontLayer are added to the screen, and fontLayer's higher ZIndex
        /// keeps the text above the banner images.
        /// </summary>
        private Layer backgroundLayer = new Layer { ZIndex = 1 };
        private Layer labelLayer = new Layer { ZIndex = 2 };
        private Layer fontLayer = new Layer { ZIndex = 3 };
        private string text = "";
        /// <summary>
        /// Seconds left before Update closes the screen, counted down from the first Update call.
        /// </summary>
        private float lifeTime = 10.0f;

        /// <summary>
        /// The per-frame step, which grows on every frame the layers are still above the origin, so
        /// the slide speeds up as it goes.
        /// </summary>
        private Vector2 movePosition = Vector2.Zero;

        public RadioScreen(){
            Orientation = DisplayOrientation.Portrait;
        }
        /// <summary>
        /// The number is stored here and only turned into text in LoadContent, so it must be set
        /// before content loads; the parameterless constructor leaves it at 0.
        /// </summary>
        public RadioScreen(bool isMyself, int awardNumber) : this() {
            this.awardNumber = awardNumber;
        }

       
        protected override void LoadContent()
        {
            AddChild(labelLayer);
            AddChild(fontLayer);

            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(RadioScreen_BackKeyPressed);

            radio_hefu_texture = LoadSync<Texture2D>("radio_hefu_texture", "Textures\\radio_hefu");
            radio_texture = LoadSync<Texture2D>("radio_texture", "Textures\\radio");

            font = LoadSync<SpriteFont>("font", "Fonts/Radio_font");

            radio_hefu_label = new Label { Name = "notnow_button", Position = new Vector2(0, 00), Background = radio_hefu_texture };
            labelLayer.AddChild(radio_hefu_label);

            radio_label = new Label { Name = "unlock_button", Position = new Vector2(17, 00), Background = radio_texture };
            labelLayer.AddChild(radio_label);

            text_font_label = new Label { Name = "text_font_label", Position = new Vector2(50, 50), Font = font, Text = "Marry Jackpot", Color = Color.White };
            fontLayer.AddChild(text_font_label);

            number_font_label = new Label { Name = "number_font_label", Position = new Vector2(270, 50), Font = font, Text = awardNumber.ToString(), Color = new Color(255, 247, 15) };
            fontLayer.AddChild(number_font_label);

            // Both layers start at the same offset and receive the same step in Update, so the
            // text stays lined up with the images while it slides in.
            labelLayer.Position = new Vector2(0, -120);
            fontLayer.Position = new Vector2(0, -120);
            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }

        void RadioScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
        }

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // The slide stops once Y is no longer negative, so layers resting at the origin are
            // left alone.
            if (labelLayer.Position.Y < 0)
            {
                // The factor (1 / 1.0f) is 1, so the step grows by 120 times the frame time. At 60
                // fps it grows by about 2 per frame, giving moves of 2, 4, 6 and so on, which add
                // up to about 132 after 11 frames.
                movePosition += new Vector2(0, 120) * (1 / 1.0f) * (float)elapsedTime.TotalSeconds;
                labelLayer.Position += movePosition;
                fontLayer.Position += movePosition;

                // The last step usually overshoots; snapping both layers to zero stops the banner
                // exactly at the top edge.
                if (labelLayer.Position.Y > 0)
                {
                    labelLayer.Position = Vector2.Zero;
                    fontLayer.Position = Vector2.Zero;
                }
            }

            lifeTime -= (float)elapsedTime.TotalSeconds;
            if (lifeTime <= 0.0f)
            {
                ExitScreen();
            }

            base.Update(elapsedTime, totalTime);
        }
    }
}
