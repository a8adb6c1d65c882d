/*
 * Shows a fixed notice on a portrait screen and leaves it on either of two inputs. LoadContent
 * adds three layers, loads the backdrop, pane and OK textures and the font synchronously, places a
 * background, the text label and the button, then sets the display matrix before the base load
 * runs. Subclasses pass only the text through the protected constructor.
 */
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace RallaVia.Screens
{
    /// <summary>
    /// A notice on a dimmed background, closed by its OK button or the back key
    /// (TipNewMachineArrived, TipReloadScreen).
    /// </summary>
    public abstract class TipMessageScreen : GameScreen
    {
        #region State
        private Texture2D background;
        private Texture2D pane_texture;
        private Texture2D button_yes_texture;
        private Texture2D button_yes_on_texture;
        private SpriteFont font;
        private readonly string text;

        private Button button_yes;

        /// <summary>
        /// ZIndex 1 to 3 give the order of backdrop, text and button.
        /// </summary>
        Layer backgroundLayer = new Layer { ZIndex = 1 };
        Layer labelLayer = new Layer { ZIndex = 2 };
        Layer buttonLayer = new Layer { ZIndex = 3 };
        #endregion
        protected TipMessageScreen(string text)
        {
            this.text = text;
            Orientation = DisplayOrientation.Portrait;
        }
        protected override void LoadContent()
        {
            AddLayer(backgroundLayer);
            AddLayer(labelLayer);
            AddLayer(buttonLayer);
            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(TipMessageScreen_BackKeyPressed);

            background = LoadSync<Texture2D>("background1", "Textures\\Classic\\bg_paytableblack");
            pane_texture = LoadSync<Texture2D>("pane_texture", "Textures\\Social\\Common\\bg_pop_pane_small");
            button_yes_texture = LoadSync<Texture2D>("button_yes_texture", "Textures\\New_Machine\\btn_ok");
            button_yes_on_texture = LoadSync<Texture2D>("button_yes_on_texture", "Textures\\New_Machine\\btn_ok_on");
            font = LoadSync<SpriteFont>("font", "Fonts\\Social\\MSSansSerif_18");

            backgroundLayer.AddChild(new Background() { Image = background });
            // Centres the pane across a 480-wide layout with integer division: a pane 380 wide
            // gets x = (480 - 380) / 2 = 50, at y 200.
            backgroundLayer.AddChild(new Background() { Image = pane_texture, Position = new Vector2((480 - pane_texture.Width) / 2, 200) });

            // The text starts 40 below the pane's top edge at y 200 and sits at a fixed x,
            // whatever its length.
            labelLayer.AddChild(new Label { Name = "text", Text = text, Font = font, Color = Color.White, Position = new Vector2(85, 240) });

            button_yes = new Button();
            button_yes.Name = "button_go";
            button_yes.Position = new Vector2(154, 344);
            button_yes.Background = button_yes_texture;
            button_yes.BackgroundOn = button_yes_on_texture;
            button_yes.Released += button_yes_Released;
            buttonLayer.AddChild(button_yes);

            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }
        private void button_yes_Released(object sender, TouchEventArgs e)
        {
            ExitScreen();
        }
        /// <summary>
        /// Both the back key and the OK button close the screen; the CancelEventArgs is left as it
        /// came, with Cancel never set here.
        /// </summary>
        private void TipMessageScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
        }
    }
}
