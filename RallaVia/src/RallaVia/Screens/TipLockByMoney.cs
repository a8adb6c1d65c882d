/*
 * Shows a portrait yes/no prompt whose message image is chosen by the caller. The constructor
 * stores a texture name and a flag. LoadContent loads that name from the moneytip folder and lays
 * out a full background, the message at the origin and two buttons. Both buttons play a click
 * sound when the shared "IsPlaySounds" setting is true. The no button closes the screen only when
 * the flag is true, the yes button plays the sound and leaves the screen open, and the back key
 * always closes it.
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
    public class TipLockByMoney : GameScreen
    {
        #region State
        private Texture2D background_texture;
        private Texture2D label_texture;
        private Texture2D label1_texture;

        private Texture2D button_yes_texture;
        private Texture2D button_yes_on_texture;
        private Texture2D button_no_texture;
        private Texture2D button_no_on_texture;

        private Button button_yes;
        private Button button_no;
        private Label label;
        /// <summary>
        /// Set once in the constructor and read only in LoadContent, as a file name relative to the
        /// moneytip texture folder.
        /// </summary>
        private string label_texture_name;
        /// <summary>
        /// Decides whether the no button closes the screen; when false, the no button only plays
        /// its sound.
        /// </summary>
        private bool isChooseScreen;
        Layer backgroundLayer = new Layer { ZIndex = 1 };
       
        Layer labelLayer = new Layer { ZIndex = 2 };
        Layer buttonLayer = new Layer { ZIndex = 3 };
        #endregion
        public TipLockByMoney(string texture,bool ischoose)
        {
            Orientation = DisplayOrientation.Portrait;
            label_texture_name = texture;
            isChooseScreen = ischoose;
        }
        protected override void LoadContent()
        {
            AddLayer(backgroundLayer);
            AddLayer(labelLayer);
            AddLayer(buttonLayer);
            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(TipMoneyLockScreen_BackKeyPressed);

            //Background
            background_texture = LoadSync<Texture2D>("background_texture", "Textures\\Classic\\bg_paytableblack");
            // The caller's name is appended directly after the folder, so it has to be a path
            // relative to "Textures\\moneytip\\".
            label_texture = LoadSync<Texture2D>("label_texture", "Textures\\moneytip\\" + label_texture_name);
            button_yes_texture = LoadSync<Texture2D>("button_yes_texture", "Textures\\loadTip\\yes");
            button_yes_on_texture = LoadSync<Texture2D>("button_yes_on_texture", "Textures\\loadTip\\yes_on");
            button_no_texture = LoadSync<Texture2D>("button_no_texture", "Textures\\loadTip\\no");
            button_no_on_texture = LoadSync<Texture2D>("button_no_on_texture", "Textures\\loadTip\\no_on");
          
            //Adding control
            backgroundLayer.AddChild(new Background() { Image = background_texture });
            label = new Label();
            label.Name = "label";
            // The message label sits at the origin, so its texture is drawn from the top-left
            // corner over the background.
            label.Position = new Vector2(0, 0);
            label.Background = label_texture;
            labelLayer.AddChild(label);


            button_yes = new Button();
            button_yes.Name = "button_go";
            // Both buttons share y = 440, with no at x = 68 on the left and yes at x = 261 on the
            // right.
            button_yes.Position = new Vector2(261, 440);
            button_yes.Background = button_yes_texture;
            button_yes.BackgroundOn = button_yes_on_texture;
            button_yes.Released += button_go_Released;
            buttonLayer.AddChild(button_yes);

            button_no = new Button();
            button_no.Name = "button_no";
            button_no.Position = new Vector2(68, 440);
            button_no.Background = button_no_texture;
            button_no.BackgroundOn = button_no_on_texture;
            button_no.Released += button_notnow_Released;
            buttonLayer.AddChild(button_no);

            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }

      
        

        private void button_notnow_Released(object sender, TouchEventArgs e)
        {
            // The sound setting is read on every release rather than cached, so a change to the
            // shared setting applies at once.
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                AudioManager.Current.PlaySoundEffect("button_click");
            if (isChooseScreen)
            {
                ExitScreen();
            }
        }

        private void button_go_Released(object sender, TouchEventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                AudioManager.Current.PlaySoundEffect("button_click");
        }
        private void TipMoneyLockScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The back key exits whatever isChooseScreen holds, unlike the no button.
            ExitScreen();
        }
    }
}
