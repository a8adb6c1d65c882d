/*
 * Shows a portrait popup telling the player they received 20000 free coins. It stacks a black
 * backdrop, a popup panel, a chips image, three lines of text and an OK button on separate layers.
 * All textures and the font are loaded synchronously through the base screen by key. Pressing OK
 * sets ok_on_texture and releasing sets ok_texture back; releasing OK or pressing back both close
 * the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using System.ComponentModel;

namespace RallaVia.Screens
{
    public class MianfeiZengsongTip : GameScreen
    { 
        /// <summary>
        /// Its background is swapped by the Pressed and Released handlers.
        /// </summary>
        Button Ok_button; 
        Texture2D background1_texture;
        Texture2D background2_texture;
        Texture2D ok_texture;
        Texture2D ok_on_texture;
        Texture2D chips_texture;
        SpriteFont arial_font;
        ContentManager Content;
 
        // background layers
        Layer backgroundLayer1 = new Layer() { ZIndex = 1 };
        Layer backgroundLayer2 = new Layer() { ZIndex = 2 };
        Layer buttonLayer = new Layer() { ZIndex = 3 };
        Layer labelLayer = new Layer() { ZIndex = 4 };

        public MianfeiZengsongTip()
        {
            //This screen is only used in portrait mode
            Orientation = DisplayOrientation.Portrait;           
        }

        protected override void LoadContent()
        {
            base.AddLayer(backgroundLayer1); 
            base.AddLayer(backgroundLayer2); 
            base.AddLayer(labelLayer);
            base.AddLayer(buttonLayer);
 
            Content = new ContentManager(((AEGame)Context).Services, "Content");
           
            BackKeyPressed += MianfeiZengsongTip_BackKeyPressed;

            // Each asset gets its own LoadSync key; ok_on_texture is loaded from the same path as
            // ok_texture.
            background1_texture = base.LoadSync<Texture2D>("background1_texture", "Textures\\ShangDian\\bg_black");
            background2_texture = base.LoadSync<Texture2D>("background2_texture", "Textures\\ShangDian\\bg_myitem_popup");
            ok_texture = base.LoadSync<Texture2D>("ok_texture", "Textures\\ShangDian\\btn_ok");
            ok_on_texture = base.LoadSync<Texture2D>("ok_on_texture", "Textures\\ShangDian\\btn_ok");
            chips_texture = base.LoadSync<Texture2D>("chips_texture", "Textures\\ShangDian\\chips");
            arial_font = base.LoadSync<SpriteFont>("arial_font", "Fonts\\ShangdianTip_Font");

            // Both background images are placed at the origin, in the coordinate space set by
            // Config.MatrixDisplay.
            backgroundLayer1.AddChild(new Label
            {
                Name = "background1",
                Background = background1_texture,
                Position = Vector2.Zero,
            });

            backgroundLayer2.AddChild(new Label
            {
                Name = "background2",
                Background = background2_texture,
                Position = Vector2.Zero,
            });

            // The chips image at (146,150) sits above the text lines.
            labelLayer.AddChild(new Label
            {
                Name = "chips",
                Background = chips_texture,
                Position = new Vector2(146, 150),
            });

            // Each line has its own fixed x, so changing the text or the font means adjusting
            // positions. The lines stack at y 290, 326 and 371.
            labelLayer.AddChild(new Label
            {
                Name = "1",
                Text = "Congratulation !",
                Font = arial_font,
                Color = Color.White,
                Position = new Vector2(144, 290),
            });

            labelLayer.AddChild(new Label
            {
                Name = "2",
                Text = "You got 20000 coins",
                Font = arial_font,
                Color = Color.White,
                Position = new Vector2(100, 326),
            });

            // Drawn in RGB (252,213,36) instead of white, unlike the two lines above it.
            labelLayer.AddChild(new Label
            {
                Name = "3",
                Text = "for Free!",
                Font = arial_font,
                Color = new Color(252,213,36),
                Position = new Vector2(195, 371),
            });

            Ok_button = new Button();
            Ok_button.Name = "Ok_button";
            Ok_button.Background = ok_texture;
            Ok_button.Position = new Vector2(148, 478);
            // Both events are wired so the button can show its pressed image during the touch.
            Ok_button.Pressed += Ok_button_Pressed;
            Ok_button.Released += Ok_button_Released;
            buttonLayer.AddChild(Ok_button);

            this.TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();

        }

        void Ok_button_Released(object sender, TouchEventArgs e)
        {
            // Restores the normal image before closing, so the button never stays in its pressed
            // look.
            Ok_button.Background = ok_texture;
            ExitScreen();
        }

        void Ok_button_Pressed(object sender, TouchEventArgs e)
        {
            Ok_button.Background = ok_on_texture;
        }
      
        void MianfeiZengsongTip_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitScreen();
        }
 
    }
}
