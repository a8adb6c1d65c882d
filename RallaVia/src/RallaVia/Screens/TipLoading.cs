/*
 * Shows a portrait waiting notice made of a full-screen background, a notice image and a single OK
 * button, all laid out in Config.MatrixDisplay coordinates. LoadContent builds everything once.
 * Releasing the button or pressing the back key closes the screen through ExitScreen.
 */
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;

namespace RallaVia.Screens
{
    public class TipLoading : GameScreen
    {
        #region State
        private Texture2D background_texture;

        private Texture2D button_yes_texture;
        private Texture2D button_yes_on_texture;
        private Texture2D background;
     

       private Button button_yes;

        Layer backgroundLayer = new Layer { ZIndex = 1 };
       
        Layer labelLayer = new Layer { ZIndex = 2 };
        Layer buttonLayer = new Layer { ZIndex = 3 };
        #endregion
        public TipLoading()
        {
            Orientation = DisplayOrientation.Portrait;
        }
        protected override void LoadContent()
        {
            AddLayer(buttonLayer);
            AddLayer(backgroundLayer);
            AddLayer(labelLayer);
            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(TipLoading_BackKeyPressed);

            //Background
            background = LoadSync<Texture2D>("background1", "Textures\\Classic\\bg_paytableblack");
            background_texture = LoadSync<Texture2D>("background_texture", "Textures\\Choose\\waitting");
            button_yes_texture = LoadSync<Texture2D>("button_yes_texture", "Textures\\New_Machine\\btn_ok");
            button_yes_on_texture = LoadSync<Texture2D>("button_yes_on_texture", "Textures\\New_Machine\\btn_ok_on");

            //Adding control
            backgroundLayer.AddChild(new Background() { Image = background });
           
            // The notice texture is shown through a plain Label, so the button is the only control
            // here with a touch handler.
            Label label = new Label();
            label.Name = "background";
            label.Background = background_texture;
            label.Position = new Vector2(35, 177);
            labelLayer.AddChild(label);

            button_yes = new Button();
            button_yes.Name = "button_go";
            // Positions are in the layout space that Config.MatrixDisplay maps onto the device
            // screen.
            button_yes.Position = new Vector2(154, 344);
            button_yes.Background = button_yes_texture;
            button_yes.BackgroundOn = button_yes_on_texture;
            // Only Released is handled, so the screen closes when the finger lifts, not when it
            // first touches the button.
            button_yes.Released += button_yes_Released;
            buttonLayer.AddChild(button_yes);

            // The transform is set before calling base.LoadContent, the same order the other tip
            // screens use.
            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }
       private void button_yes_Released(object sender, TouchEventArgs e)
        {
            // The button and the back key close the screen the same way, and neither plays a
            // sound.
            ExitScreen();
            
      
        }
       private void TipLoading_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
       {
           ExitScreen();
       }

    }
}
