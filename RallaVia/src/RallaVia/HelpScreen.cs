/*
 * Shows one full-screen help image in portrait mode and closes the screen when the back key is
 * pressed. LoadContent creates a ContentManager owned by this screen and loads the image through
 * it. UnloadContent unloads that manager, so the texture is released when the screen goes away.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;

namespace RallaVia
{
    public class HelpScreen : GameScreen
    {

        /// <summary>
        /// Stays null until LoadContent runs, so UnloadContent relies on LoadContent having run
        /// first.
        /// </summary>
        ContentManager Content;
        // background layers
        Layer backgroundLayer = new Layer() { ZIndex = 1 };
        Layer backgroundLayer1 = new Layer() { ZIndex = 2 };

        public HelpScreen()
        { 
            //this screen is only used in portrait mode
            Orientation = DisplayOrientation.Portrait;

        }

        protected override void LoadContent()
        {
            // Uses the game's service provider with "Content" as root, so "Textures/help" is
            // resolved under that folder.
            Content = new ContentManager(((AEGame)Context).Services, "Content"); 
            //add the background layers
            base.AddLayer(backgroundLayer);
      
            //hook up back key to exit the screen
            BackKeyPressed += SetingScreen_BackKeyPressed;

            //setup the background image
            backgroundLayer.AddChild(new Background
            {
                Image = Content.Load<Texture2D>("Textures/help"),
            });

            this.TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            // Frees the help texture held by this screen's own manager before the base cleanup
            // runs.
            Content.Unload();
            base.UnloadContent();
        }

        void SetingScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
        }
    }
}
