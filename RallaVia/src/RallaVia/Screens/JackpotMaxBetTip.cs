/*
 * Shows a reminder image over a dark paytable backdrop in portrait mode. Pressing back closes it
 * and clears the shared Config.isTipJackpotMax flag. Both textures are loaded synchronously
 * through the base screen by key. The backdrop goes into one layer and the reminder label into
 * another.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using System.ComponentModel;

namespace RallaVia.Screens
{
    public class JackpotMaxBetTip : GameScreen
    {
        // background layers
        Layer backgroundLayer = new Layer() { ZIndex = 1 };
        Layer labelLayer = new Layer() { ZIndex = 2 };
        Layer fontLayer = new Layer() { ZIndex = 3 };


        // resources for the background screen
        Texture2D background;
        Texture2D texture;
        Label label;


        public JackpotMaxBetTip()
        {
            //This screen is only used in portrait mode
            Orientation = DisplayOrientation.Portrait;           
        }

        protected override void LoadContent()
        {
            // These layers are attached with AddChild, while the other screens use AddLayer.
            base.AddChild(backgroundLayer); 
            base.AddChild(labelLayer); 
            BackKeyPressed += JackpotMaxBetTip_BackKeyPressed;

            // LoadSync takes a lookup key followed by the asset path relative to the content root.
            background = base.LoadSync<Texture2D>("background", "Textures\\Classic\\bg_paytableblack");
            texture = base.LoadSync<Texture2D>("texture", "Textures\\friendly_remind"); 

            backgroundLayer.AddChild (new Background{ 
                Image = background, 
            }); 
            // No position is set, so the reminder image is drawn at the label's default position.
            label = new Label();
            label.Name = "fontLabel";
            label.Background = texture;
            labelLayer.AddChild(label);

            this.TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();

        }

        void JackpotMaxBetTip_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
            // Clearing the flag marks the tip as dismissed for any code that reads
            // Config.isTipJackpotMax.
            Config.isTipJackpotMax = false;
        }
 
    }
}
