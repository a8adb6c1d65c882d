/*
 * Shows a portrait store screen whose product rows sit on one layer that the player scrolls by
 * dragging and flicking. LoadContent loads fonts and button textures, stacks a background, the
 * product layer and a fixed header layer, then calls ShowProducts to build the rows from the
 * Config arrays. HandleInput moves the layer at once and turns a flick into momentum that Update
 * decays each frame. LimitScrollBoundary clamps the layer, and SpringBackAnimation eases it back
 * from either clamp. Releasing a buy button hands the button's product name to the hosting
 * activity, unless a gesture was in progress.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using BravaRa;
using Microsoft.Xna.Framework.Input;
using RallaVia;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.Effects; 
using AEMobile.Android.GameFramework.UI.Control;
using System.ComponentModel; 
namespace RallaVia.Screens
{
    public class IAPPaymentScreen : GameScreen
    {
        /// <summary>
        /// Static, so it outlives the screen: ShowProducts writes the product count here, and the
        /// next instance's listHigh initializer reads it.
        /// </summary>
        public static int ItemCount = 0; //商品個数
        private const string STORAGE = "__IAP";
        private const string ICON_PREFIX = "icon_";
        public static bool TestMode = false; //テストモード Testmode

        SpriteFont font48bold;
        SpriteFont font36;
        SpriteFont font36bold;
        SpriteFont font28; 
        SpriteFont fontMiddle;
        Microsoft.Xna.Framework.Graphics.Texture2D buttonBuyTexture;
        Microsoft.Xna.Framework.Graphics.Texture2D buttonBuyOnTexture;

        Layer productListLayer;

        Label lblCoin; 
        
        /// <summary>
        /// Y at which the product layer rests when scrolled to the top. It is set to 90 in
        /// ShowProducts and used by both clamps and the spring back.
        /// </summary>
        private int headerHeight;
        
        ContentManager contentManager; 
        /// <summary>
        /// Pending vertical movement in pixels. It holds drag deltas within one HandleInput pass,
        /// or, after a flick, the momentum that Update applies and decays.
        /// </summary>
        private float deltaY = 0;
        /// <summary>
        /// Set by HandleInput whenever gestures arrive and cleared on the screen's Released event.
        /// Buy button releases are ignored while it is set.
        /// </summary>
        private bool hasGesture = false;
        /// <summary>
        /// Set when the layer is pulled above headerHeight, and cleared when the top spring back
        /// completes or ShowProducts rebuilds the list.
        /// </summary>
        private bool overTop = false;
        private bool isDraged = false;

        private float actionMovedY = 0;
        private float listPostionY = 0;
        private float dragCompleteSpeedY = 0;
        private float dragCompleteY = 0;
        private float lastMovedY = 0;
        private Vector2 prePosition = Vector2.Zero;
        private Vector2 itemMoveSpeed = Vector2.Zero;

        /// <summary>
        /// Estimated list height: 114 pixels per row plus 143. Because this runs at construction,
        /// it uses whatever ItemCount an earlier ShowProducts left, which is 0 on first use.
        /// </summary>
        private int listHigh = ItemCount * (110 + 4) + 143;
        private int LIST_SCREEN_HEIGHT = 720;
        private int LIST_SCROLL_LIMIT = 80; //小框底部距离显示极限，最大80个像素
        private int LIST_SCROLL_DOWN_HEIGHT = 20;

        public IAPPaymentScreen()
        {
            this.Orientation = Microsoft.Xna.Framework.DisplayOrientation.Portrait;
            MovedDetectionDisabled = true;
        } 
        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            // A screen-owned content manager, so UnloadContent can dispose everything this screen
            // loaded without affecting other screens' assets.
            contentManager = new ContentManager(((MelralixSlotsOnline)this.Context).Services, "Content");
            Released += IAPPaymentScreen_Released;
            BackKeyPressed += Screen_BackKeyPressed;

            GraphicsDevice device = ((AEGame)this.Context).GraphicsDevice; 
            
            //画面作成
            contentManager.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\IAPPaymentScreen\\iap_btn_refresh");
            contentManager.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\IAPPaymentScreen\\iap_btn_refresh_on");
            buttonBuyTexture = contentManager.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Store\\btn_buy"); 
            buttonBuyOnTexture = contentManager.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Store\\btn_buy_on");
            contentManager.Load<SpriteFont>("Fonts\\money_large_font");
            font28 = contentManager.Load<SpriteFont>("Fonts\\iap_font_arial_28"); 
            // With DefaultCharacter set, SpriteFont substitutes this character for glyphs the font
            // lacks instead of throwing when drawing or measuring text.
            font28.DefaultCharacter = ' ';  //a space character by default
            font48bold = contentManager.Load<SpriteFont>("Fonts\\iap_font_arial_48_bold"); 
            font48bold.DefaultCharacter = '*';
            font36 = contentManager.Load<SpriteFont>("Fonts\\iap_font_arial_36"); 
            font36.DefaultCharacter = '*';
            font36bold = contentManager.Load<SpriteFont>("Fonts\\iap_font_arial_36_bold"); 
            font36bold.DefaultCharacter = '*';

            // Layers draw by ZIndex: background 0, product list 1, header 2. Scrolled rows
            // therefore pass under the fixed header image.
            var background = this.CreateLayer();
            background.ZIndex = 0;
            
            background.AddChild(new Background
            {
                Image = contentManager.Load<Texture2D>("Textures\\Gameover\\di") 
            }); 

            //list layer
            var listLayer = this.CreateLayer();
            listLayer.ZIndex = 2;


            productListLayer = CreateLayer();
            productListLayer.ZIndex = 1;
            ShowProducts();


            //字体 + 图片
            lblCoin = new Label()
            {
                Text = ItemCount.ToString(),
                Font = font36bold,
                Color = Color.Yellow,
                Position = new Vector2(8 + 335, 9 - 3)
            };

            listLayer.AddChild(new Label()
            {
                Position = new Vector2(143, 45),
                Background = contentManager.Load<Texture2D>("Textures\\Store\\store" + Config.isChinese)
            });

            //画面表示
            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }  

        void IAPPaymentScreen_Released(object sender, TouchEventArgs e)
        {
            SpringBackAnimation();
            hasGesture = false;
        }

        void back_Pressed(object sender, TouchEventArgs e)
        {
        }
        void back_Released(object sender, TouchEventArgs e)
        { 
            Navigate(new HomeScreen()); 
        }

        void buttonOtherPayment_Pressed(object sender, TouchEventArgs e)
        {
            ((Button)sender).Color = Color.White;
        }
        void buttonOtherPayment_Released(object sender, TouchEventArgs e)
        {
            ((Button)sender).Color = new Color(132, 65, 129);

            if (hasGesture)
            {
                return;
            }
        }

        void buttonRefresh_Released(object sender, TouchEventArgs e)
        {
            ShowProducts();
        }
         
        public override void UnloadContent()
        {
            Released -= IAPPaymentScreen_Released;
            contentManager.Unload();
            base.UnloadContent();
        }
        /// <summary>
        /// A VerticalDrag delta is applied and clamped in the same pass. A Flick instead stores 5%
        /// of its velocity in deltaY for Update to play out and returns at once, skipping any later
        /// gestures. For example, a flick of -2000 px/s leaves deltaY at -100.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            bool res = base.HandleInput(input);

            if (input.Gestures.Count > 0)
            {
                hasGesture = true;
                deltaY = 0;
                foreach (var gesture in input.Gestures)
                {
                    if (gesture.GestureType == GestureType.VerticalDrag)
                    {
                        deltaY += gesture.Delta.Y;
                    }
                    //浮動終了位置を算出
                    if (gesture.GestureType == GestureType.Flick)
                    {
                        productListLayer.Position += new Vector2(0, deltaY);
                        LimitScrollBoundary();
                        deltaY = 0;
                        deltaY = gesture.Delta.Y * 0.05f;
                        return base.HandleInput(input);
                    } 

                    productListLayer.Position += new Vector2(0, deltaY);
                    LimitScrollBoundary();

                    deltaY = 0;
                }
            }  

            return res;
        }

        /// <summary>
        /// Moves the list only when the content (941 pixels for 7 items) is taller than the
        /// 720-pixel view, trimming movedY so the list stops at an edge. When isUpdate is true the
        /// bounds are tight; otherwise each edge may overshoot by LIST_SCROLL_LIMIT.
        /// </summary>
        private void moveListView(float movedY, bool isUpdate)
        {
            listHigh = ItemCount * (114) + 143;
            if (listHigh > LIST_SCREEN_HEIGHT && movedY != 0)
            {
                bool isScrolled = false;
                if (movedY > 0)
                { 
                    if (isUpdate)
                    {
                        if (listPostionY < 0)
                        {
                            isScrolled = true;
                            // Example: listPostionY of -50 and movedY of +80 would end at 30, so
                            // movedY becomes 50 and the top lands at 0.
                            if (listPostionY + movedY > 0)
                            {
                                movedY = -listPostionY;
                            }
                        }
                    }else      
                        if (listPostionY - LIST_SCROLL_LIMIT < 0)
                        {
                            isScrolled = true;
                            if (listPostionY + movedY - LIST_SCROLL_LIMIT > 0)
                            {
                                movedY = -listPostionY + LIST_SCROLL_LIMIT;
                            }
                        }

                }
                else
                {

                    if (isUpdate)
                    {
                        // The bottom edge plus LIST_SCROLL_DOWN_HEIGHT may not rise above the
                        // view. With listPostionY -200, listHigh 941 and movedY -40, the edge
                        // moves from 761 to 721, which is still allowed.
                        if (listPostionY + listHigh + LIST_SCROLL_DOWN_HEIGHT > LIST_SCREEN_HEIGHT)
                        {
                            isScrolled = true;
                            if (listPostionY + listHigh + movedY + LIST_SCROLL_DOWN_HEIGHT < LIST_SCREEN_HEIGHT)
                            {
                                movedY = LIST_SCREEN_HEIGHT - (listPostionY + listHigh + LIST_SCROLL_DOWN_HEIGHT);
                            }
                        }
                    }
                    else
                        if (listPostionY + listHigh + LIST_SCROLL_DOWN_HEIGHT + LIST_SCROLL_LIMIT > LIST_SCREEN_HEIGHT)
                        {
                            isScrolled = true;
                            if (listPostionY + listHigh + LIST_SCROLL_DOWN_HEIGHT + LIST_SCROLL_LIMIT < LIST_SCREEN_HEIGHT)
                            {
                                movedY = LIST_SCREEN_HEIGHT - (listPostionY + listHigh + LIST_SCROLL_DOWN_HEIGHT) - LIST_SCROLL_LIMIT;
                            }
                        }
                 
                }

                if (isScrolled)
                {
                    listPostionY += movedY;
                    resetListShow(0, movedY);
                }
            }
        }

        private void resetListShow(int nextIndex, float movedY)
        {
            productListLayer.Position += new Vector2(0, movedY);
        }

        /// <summary>
        /// Each frame, SmoothStep at 0.2 removes 10.4% of deltaY, so 100 becomes 89.6 and then
        /// about 80.3. Momentum stops, and the spring back runs, once deltaY is 1 pixel or less or
        /// the layer hits a clamp.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (Math.Abs(deltaY) > 0)
            {
                deltaY = MathHelper.SmoothStep(deltaY, 0, 0.2f);
                if (Math.Abs(deltaY) > 1)
                {
                    productListLayer.Position += new Vector2(0, deltaY);
                    if(LimitScrollBoundary()) {
                        deltaY = 0;
                        SpringBackAnimation();
                    }

                }
                else
                {
                    deltaY = 0;
                    SpringBackAnimation();
                }
            }
            base.Update(elapsedTime, totalTime);
        }


        /// <summary>
        /// Returns true if the layer had to be moved, which also resets X to 0. The bottom edge may
        /// not rise above 780, and the top may not sit lower than headerHeight + 20 (110). The
        /// bottom test runs first, so a layer too short for that range is pinned by its bottom.
        /// </summary>
        private bool LimitScrollBoundary()
        {
            if (productListLayer.Position.Y + productListLayer.Height < 800 - 20)
            {
                productListLayer.Position = new Vector2(0, 800 - 20 - productListLayer.Height);
                return true;
            }

            if (productListLayer.Position.Y > headerHeight + 20)
            {
                productListLayer.Position = new Vector2(0, headerHeight + 20);
                return true;
            }

            if (productListLayer.Position.Y < headerHeight)
            {
                overTop = true;
            }

            return false;
        }

        /// <summary>
        /// Acts only when the layer sits exactly on a clamp position, which LimitScrollBoundary
        /// sets exactly. Over 100 ms it moves the bottom edge from 780 to 800, or the top from 110
        /// down to headerHeight (90), and clears overTop when the top move completes.
        /// </summary>
        private void SpringBackAnimation()
        {
            if (productListLayer.Position.Y + productListLayer.Height == 800 - 20)
            {
                productListLayer.ApplyEffects(new AEBaseEffect[]
                {
                    new AEMoveToEffect(TimeSpan.FromMilliseconds(100), new Vector2(0,800 - productListLayer.Height ))
                });
            }
            else if (productListLayer.Position.Y == headerHeight + 20)
            {
                productListLayer.ApplyEffects(new AEBaseEffect[]
                {
                    new AEMoveToEffect(TimeSpan.FromMilliseconds(100), new Vector2(0,headerHeight))
                    {
                        Completed = () => {
                            overTop = false;
                        }
                    }
                });
            }
        }

        private void OkClicked(object sender, global::Android.Content.DialogClickEventArgs e)
        {

        }

        /// <summary>
        /// Clearing first keeps a refresh from stacking duplicate rows. Row j is placed at y = 125
        /// + 83j (j = 2 gives 291), and its icon texture is "store" plus j + 1.
        /// </summary>
        private void ShowProducts()
        {
            overTop = false;

            headerHeight = 90 ;
             
            productListLayer.Clear();
            int i = 0;
            //3+2+1+1 = 7
            int proCount = 7;
            IAPPaymentScreen.ItemCount = proCount;
            int j = 0;
            for (int k = 0; k <= proCount; k++)
            {
                

                productListLayer.AddChild(new Background
                {
                    Image = contentManager.Load<Texture2D>("Textures\\Store\\store_bg"), 
                    Position = new Vector2(12, 125 + 83 * j) 
                });

                productListLayer.AddChild(new Background
                {
                    Image = contentManager.Load<Texture2D>("Textures\\Store\\store" +  (j + 1)), 
                    Position = new Vector2(18, 125 + 83 * j) 
                });

                productListLayer.AddChild(new Label()
                {
                    Font = font48bold,
                    Text = Config.productText[i],
                    Scale = 0.7f,
                    Color = new Color(58, 151, 1),
                    Position = new Vector2(18 + 100, 125 + 83 * j),
                    Height = 80,  
                    Alignment = AlignmentType.Center
                });

                // Name carries the product ID that buttonBuy_Released passes to the purchase
                // request. The button 2 pixels below the row top shows the price with a dollar
                // sign.
                var buttonBuy = new Button()
                {
                    Name = Config.productName[i],
                    Font = font28,
                    Color = Color.White,
                    Background = buttonBuyTexture,
                    BackgroundOn = buttonBuyOnTexture,
                    Text = Config.productPrice[i] + "$",
                    Alignment = AlignmentType.Center,
                    Position = new Vector2(350 + 25, 127 + 83 * j)
                }; 

                buttonBuy.Pressed += buttonBuy_Pressed;
                buttonBuy.Released += buttonBuy_Released;
                productListLayer.AddChild(buttonBuy);


                //产品数量 + 1
                j++; i++;
            }
        }

        void buttonBuy_Pressed(object sender, TouchEventArgs e)
        { 
            ((Button)sender).Color = Color.White;
        }
        /// <summary>
        /// A release that ends a scroll does nothing. Otherwise, a purchase starts only if the
        /// activity found in-app billing supported.
        /// </summary>
        void buttonBuy_Released(object sender, TouchEventArgs e)
        {
            if (hasGesture)
            {
                return;
            }
            SlotsActivity a = (SlotsActivity)Game.Activity;
            if (a.inAppsSupported)
            {
                Button btn = (Button)sender;
                a.buyItem(btn.Name);

            }
        }

        void Screen_BackKeyPressed(object sender, CancelEventArgs e)
        {
            //ホーム画面に戻る
            Navigate(new HomeScreen());
        }
    }
}
