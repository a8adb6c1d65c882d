/*
 * Presents a landscape screen of chip-purchase buttons over layered backgrounds, with all textures
 * and fonts loaded in LoadContent into four z-ordered layers. The diyicijinru flag chooses between
 * two layouts. One has two stacked backgrounds and purchase_button, which swaps textures on press
 * and release. The other has a gift background, purchase1_button and a hidden count label, which
 * Update animates with a backoff timer and a pulsing scale. Whenever Config.iapBrokehuilai is
 * raised, or the back key is pressed, the screen exits and sets Config.chooseScreenMoneyShuaxin.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using AEMobile.Android.GameFramework.XNA;

namespace RallaVia.Screens
{
    /// <summary>
    /// A GameScreen whose layout is fixed in LoadContent; the timer and scale code in Update runs
    /// only for the diyicijinru layout.
    /// </summary>
    public class BrokeScreen : GameScreen
    {
        private Layer backgroundLayer = new Layer() { ZIndex = 1 };
        private Layer labelLayer = new Layer() { ZIndex = 2 };
        private Layer fontLayer = new Layer() { ZIndex = 3 };
        private Layer buttonLayer = new Layer() { ZIndex = 4 };

        private Label naozhong_label;
        private Label gouwuche_label;
        private bool isNeedGetPurchase = true;

        private TimeSpan remainedTime = TimeSpan.FromMinutes(60);

        private float yanchiTime = 2;
        private string SpecialBonusTime;
        Button button_MoreGame;
        private bool isRecommend = false;

        Texture2D background1;
        Texture2D background2;
        Texture2D button_more_texture;
        Texture2D button_more_on_texture;
        Texture2D button_rate_texture;
        Texture2D button_rate_on_texture;
        Texture2D naozhong_label_texture;
        SpriteFont font5;
        SpriteFont font6;
        Button recommendMenuEntry;
        Texture2D gameImage;

        Button purchase_button;
        Texture2D purchase_texture;
        Texture2D purchase_on_texture;

        Button purchase1_button;
        Texture2D purchase1_textrue;
        Texture2D purchase1_on_texture;
        Label PurchasedCountLabel;
        Texture2D purchase_count_texture;
        /// <summary>
        /// Backoff timer state: seconds since the last step, the delay before the next step (0.1 s
        /// at first), and the exponent used to work out later delays.
        /// </summary>
        float timePastSinceLastGet = 0.0f;
        float timeDelayToGet = 0.1f;
        int currentDatio = 1;
        SpriteFont PurchasedCountFont;
        /// <summary>
        /// Phase, in seconds, of the sine wave that scales purchase1_button; it starts at 1.0, not
        /// zero.
        /// </summary>
        float changeFangdaTime = 1.0f;
        bool isFangda = false;
        Texture2D chips_texture;

        bool diyicijinru;
        public BrokeScreen()
        {
            this.Orientation = Microsoft.Xna.Framework.DisplayOrientation.LandscapeLeft;
        }

        protected override void LoadContent()
        {
            // The layers are added top-down, from buttonLayer (ZIndex 4) to backgroundLayer
            // (ZIndex 1).
            AddLayer(buttonLayer);
            AddLayer(fontLayer);
            AddLayer(labelLayer);
            AddLayer(backgroundLayer);

            // diyicijinru is the negation of the stored bool isMianFeiDiYiCi.
            diyicijinru = !StateManager.Shared.Get<bool>("isMianFeiDiYiCi");
            diyicijinru = false;
            if (diyicijinru)
            {
                background1 = LoadSync<Texture2D>("background1", @"Textures\Broke\bg_broke_gift");
            }
            else
            {
                background1 = LoadSync<Texture2D>("background1", @"Textures\Classic\bg_paytableblack");
            }

            background2 = LoadSync<Texture2D>("background2", @"Textures\Broke\bg_youbroke");

            button_more_texture = LoadSync<Texture2D>("button_more_texture", @"Textures\Broke\btn_moregames");
            button_more_on_texture = LoadSync<Texture2D>("button_more_on_texture", @"Textures\Broke\btn_moregames_on");
            gameImage = LoadSync<Texture2D>("gameImage", @"Textures\spide");

            purchase_texture = LoadSync<Texture2D>("purchase_texture", @"Textures\Broke\buychips");
            purchase_on_texture = LoadSync<Texture2D>("purchase_on_texture", @"Textures\Broke\buychips_on");

            purchase1_textrue = LoadSync<Texture2D>("purchase1_textrue", @"Textures\Broke\shopping_cart");
            purchase1_on_texture = LoadSync<Texture2D>("purchase1_on_texture", @"Textures\Broke\shopping_cart_on");

            purchase_count_texture = LoadSync<Texture2D>("purchase_count_texture", @"Textures\Choose\number_gifts");
            PurchasedCountFont = LoadSync<SpriteFont>("PurchasedCountFont", @"Fonts\Arial_font");

            chips_texture = LoadSync<Texture2D>("chips_texture", @"Textures\chips");
            naozhong_label_texture = LoadSync<Texture2D>("naozhong_label_texture", @"Textures\Broke\clock");

            font5 = LoadSync<SpriteFont>("font5", @"Fonts\Arial_Bold");
            font6 = LoadSync<SpriteFont>("font6", @"Fonts\Arial_Bold2");



            // The back key leaves the screen through SetingScreen_BackKeyPressed.
            BackKeyPressed += new EventHandler<CancelEventArgs>(SetingScreen_BackKeyPressed);

            // Stops the "light1" effect so it does not keep playing over this screen.
            AudioManager.Current.StopSoundEffect("light1");
            //background
            backgroundLayer.AddChild(new Background { Image = background1, ZIndex = 1 });

            if (!diyicijinru)
            {
                // ZIndex 2 keeps this background above background1 inside backgroundLayer.
                backgroundLayer.AddChild(new Background { Image = background2, ZIndex = 2 });

            }

            if (!diyicijinru)
            {
                purchase_button = new Button();
                purchase_button.Name = "purchase_button";
                purchase_button.Background = purchase_texture;
                // purchase_button keeps the default Origin, unlike purchase1_button, which is
                // centred so that it can pulse.
                purchase_button.Position = new Vector2(126, 263);
                purchase_button.Pressed += new EventHandler<TouchEventArgs>(purchase_button_Pressed);
                purchase_button.Released += new EventHandler<TouchEventArgs>(purchase_button_Released);
                buttonLayer.AddChild(purchase_button);


            }
            if (diyicijinru)
            {//第一次游戏
                purchase1_button = new Button();
                purchase1_button.Name = "purchase1_button";
                purchase1_button.Background = purchase1_textrue;
                // The Origin is set to the texture centre below, so half the size is added here to
                // keep the top-left corner at (197, 285); a centred origin makes Scale grow and
                // shrink around the middle of the button.
                purchase1_button.Position = new Vector2(197 + purchase1_textrue.Width / 2, 285 + purchase1_textrue.Height / 2);
                purchase1_button.Pressed += new EventHandler<TouchEventArgs>(purchase1_button_Pressed);
                purchase1_button.Released += new EventHandler<TouchEventArgs>(purchase1_button_Released);
                purchase1_button.Origin = new Vector2(purchase1_textrue.Width / 2, purchase1_textrue.Height / 2);
                buttonLayer.AddChild(purchase1_button);

                PurchasedCountLabel = new Label();
                PurchasedCountLabel.Background = purchase_count_texture;
                PurchasedCountLabel.Text = "";
                PurchasedCountLabel.Visible = false;
                PurchasedCountLabel.Color = Color.White;
                PurchasedCountLabel.Font = PurchasedCountFont;
                // Background is still purchase1_textrue here, so X works out to half its width
                // plus 205, which is 255 for a 100-pixel texture. Y is the button's top edge minus
                // 15, so the badge sits just above the cart.
                PurchasedCountLabel.Position = new Vector2(purchase1_button.Background.Width + 205 - purchase1_textrue.Width / 2, purchase1_button.Position.Y - purchase1_textrue.Height / 2 - 15);
                buttonLayer.AddChild(PurchasedCountLabel);
            }
            // Applies the shared display matrix so the fixed pixel positions above map onto the
            // actual screen.
            TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();
        }
        void pscreen_BackKeyPressed(object sender, CancelEventArgs e)
        {
        }

        void purchase1_button_Pressed(object sender, TouchEventArgs e)
        {
            // Shows the pressed texture; the release handler leaves it in place.
            purchase1_button.Background = purchase1_on_texture;
        }

        void purchase1_button_Released(object sender, TouchEventArgs e)
        {
        }

        void purchase_button_Released(object sender, TouchEventArgs e)
        {
            // Puts back the normal texture that the press handler replaced.
            purchase_button.Background = purchase_texture;

        }

        void purchase_button_Pressed(object sender, TouchEventArgs e)
        {
            purchase_button.Background = purchase_on_texture;
        }

        void Current_Failed(object sender, ExceptionEventArgs e)
        {
        }

        void Current_Refreshed(RecommendApp recommend)
        {
            // Uses the icon of the refreshed recommendation as the recommendation button's
            // background.
            gameImage = recommend.IconTexture;
            recommendMenuEntry.Background = gameImage;
        }
        void recommendMenuEntry_Released(object sender, TouchEventArgs e)
        {
            // Hands the touch to the recommended app's download when there is one. Otherwise it
            // opens a market URI through the game's Android activity.
            if (RecommendGameManager.Current.Recommend != null)
                RecommendGameManager.Current.Recommend.AppDownload(sender, e);
            else
            {
                Android.Content.Intent intent = Android.Content.Intent.ParseUri("market://details?id=com.example.games.slots", Android.Content.IntentUriType.None);
                Game.Activity.StartActivity(intent);
            }

        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {

            if (diyicijinru)
            {//第一次玩游戏
                if (isNeedGetPurchase)
                {
                    // The delay is counted by summing frame times rather than from totalTime, so
                    // every step restarts from zero.
                    if (timePastSinceLastGet < timeDelayToGet)
                    {
                        timePastSinceLastGet += (float)elapsedTime.TotalSeconds;
                    }
                    else
                    {
                        currentDatio++;
                        timePastSinceLastGet = 0.0f;
                        // The delay is 5 * 2^currentDatio seconds. The first step, after 0.1 s,
                        // moves currentDatio to 2, giving a 20 s delay, and the later steps wait
                        // 40 s, then 80 s, doubling each time.
                        timeDelayToGet = (float)TimeSpan.FromSeconds(5d * Math.Pow(2, currentDatio)).TotalSeconds;
                    }
                }

                // The pulse starts once local purchases are reported or the count label has text.
                // The label exists only in the diyicijinru layout, which is the only layout that
                // reaches this line.
                if (HavLocalPurchasedPropertys() || !string.IsNullOrEmpty(PurchasedCountLabel.Text))
                {
                    changeFangdaTime += (float)elapsedTime.TotalSeconds;
                    // Scale is sin(2t) * 0.04 + 1, so it swings between 0.96 and 1.04 with a
                    // period of pi seconds, about 3.1 s.
                    purchase1_button.Scale = (float)(Math.Sin(2f * changeFangdaTime) * 0.04f + 1f);
                }




            }
            // The flag is cleared after it is handled, so the exit and the refresh signal happen
            // once for each time it is raised.
            if (Config.iapBrokehuilai)
            {
                ExitScreen();
                Config.chooseScreenMoneyShuaxin = true;
                Config.iapBrokehuilai = false;

            }
            base.Update(elapsedTime, totalTime);
        }

        private void SetingScreen_BackKeyPressed(object sender, CancelEventArgs e)
        {
            // The flag is set before ExitScreen so that it is already in place as the screen
            // closes.
            Config.chooseScreenMoneyShuaxin = true;
            ExitScreen();
        }

        void Button_More_Pressed(object sender, EventArgs e)
        {
            // The click sound is gated by the IsPlaySounds setting, but "gameBackground" is
            // stopped either way.
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            AudioManager.Current.StopSoundEffect("gameBackground");
            // Shows the pressed texture; Button_More_Released does not restore it.
            button_MoreGame.Background = button_more_on_texture;
        }

        void Button_More_Released(object sender, EventArgs e)
        {
        }
        void getPurchase(bool status, int count)
        {
        }

        private bool HavLocalPurchasedPropertys()
        {
            // Returns false, so the pulse condition in Update depends only on the count label's
            // text.
            return false;
        }

        private void GameService_GetPropertiesSucceed(GameServiceResult e)
        {
        }
    }
}
