/*
 * Runs a card-guessing mini-game screen. The player pays one red jewel to start, then keeps
 * picking big or small against a randomly drawn card, and each win doubles a pending coin award.
 * All progress lives in MelralixSlotsOnline.guessGameState, whose step field drives the flow: 1
 * waits for the start button, 2 and 3 are guessing rounds, and 4 holds the drawn card for two
 * seconds before Update applies the outcome. LoadContent rebuilds every control from that shared
 * state, so a reopened screen shows the saved round, stars and buttons. The button handlers and
 * PressDaXiao change the state; collect or back saves it through StateManager and leaves the
 * screen.
 */
using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RallaVia.State;
using RallaVia.Chongxie;

namespace RallaVia.Screens
{
    public class GuessDaXiao : GameScreen
    {
        #region 常量

        int notePerJewel = 10000;

        /// <summary>
        /// Seconds the drawn card and result banner stay up in step 4. Update counts this down and
        /// sets it back to 2 after each resolution, so every result is held for the same time.
        /// </summary>
        float selectTiliuTime = 2;

        Vector2 big_button_position = new Vector2(14, 382);
        Vector2 small_button_position = new Vector2(240, 382);
        Vector2 poker_position = new Vector2(200, 170);

        /// <summary>
        /// Launch point for a star when a round is won or drawn. PressDaXiao sets it as both the
        /// star's Position and its zhongjianPosition before the star moves to its arc slot.
        /// </summary>
        Vector2 star_initial_position = new Vector2(240, 400);
        /// <summary>
        /// Seven resting slots for the lit stars along an arc, one per counted round. They are
        /// top-left corners, so the code adds the star's centre Origin before using them as
        /// Position. Slot i is also rotated 45 − 15·i degrees, which tilts from 45 at slot 0 to −45
        /// at slot 6.
        /// </summary>
        Vector2[] star_position = { new Vector2(122, 293), new Vector2(154, 311), 
                                    new Vector2(188, 323), new Vector2(226, 326), new Vector2(264, 323), 
                                    new Vector2(298, 311), new Vector2(330, 292) };

        Vector2 start_position = new Vector2(111, 478);
        Vector2 note_position = new Vector2(148, 605);
        Vector2 collect_position = new Vector2(163, 610);

        Vector2 money_add_position = new Vector2(235, 31);

        Vector2 jewel_add_position = new Vector2(330, 16);

        string tip_text1 = "Double you reward each time you win\n              Reward";

        Vector2 tip_text_position = new Vector2(40, 100);

        Vector2 tip_reaward_position = new Vector2(240, 130);

        #endregion
        #region 图层
        Layer backgroundLayer = new Layer { ZIndex = 1 };
        Layer labelLayer = new Layer { ZIndex = 2 };
        Layer buttonLayer = new Layer { ZIndex = 3 };
        Layer goldEffectLayer = new Layer { ZIndex = 4 };
        #endregion
        #region 控件
        Button big_button;
        Button small_button;
        Button start_button;
        Button collect_button;
        Button jewel_add_button;

        Label result_label;
        Label poker_card_label;
        /// <summary>
        /// Lit stars, one per round won or drawn, indexed by playNumber − 1. star_an_label holds
        /// the dimmed stars drawn at the same seven slots.
        /// </summary>
        EffectLabel[] star_label = new EffectLabel[7];
        EffectLabel result_text_label = new EffectLabel();
        Label[] star_an_label = new Label[7];

        LabelEffectForNumber money_label;
        LabelEffectForNumber note_label;
        LabelEffectForNumber jewel_label;
        #endregion
        #region image
        Texture2D[] heart_texture = new Texture2D[13];
        Texture2D[] diamond_texture = new Texture2D[13];
        Texture2D[] spades_texture = new Texture2D[13];
        Texture2D[] club_texture = new Texture2D[13];
        Texture2D[] poker_card_texture = new Texture2D[54];

        Texture2D background_texture;
        Texture2D gold_texture;

        Texture2D big_texture;
        Texture2D big_on_texture;
        Texture2D big_select_texture;

        Texture2D small_texture;
        Texture2D small_on_texture;
        Texture2D small_select_texture;

        Texture2D start_texture;
        Texture2D start_on_texture;

        Texture2D note_texture;
        Texture2D note_on_texture;

        Texture2D collect_texture;
        Texture2D collect_on_texture;

        Texture2D win_texture;
        Texture2D lose_texture;

        Texture2D win_text_texture;
        Texture2D lose_text_texture;
        Texture2D draw_text_texture;

        Texture2D add_texture;

        Texture2D star_texture;
        Texture2D star_an_texture;
        #endregion
        #region font
        SpriteFont money_font;
        SpriteFont note_font;
        #endregion
        #region 数值
        /// <summary>
        /// Timers for the guessing animation. brightTime flips isBright every 0.2 s to alternate
        /// the big and small highlights, and visiblePokerTime swaps in a random card face every 0.1
        /// s.
        /// </summary>
        bool isBright = false;
        float brightTime = 0;
        float visiblePokerTime = 0;

        /// <summary>
        /// Outcome of the latest pick. PressDaXiao sets it, Update reads it once step 4's delay
        /// ends, and LoadContent restores it from guessGameState.result.
        /// </summary>
        GuessResult result;
        /// <summary>
        /// The shared state stores these as 1 (Win), 2 (Draw) and 3 (Lose) rather than as the enum,
        /// so the mappings in LoadContent and PressDaXiao must stay matched.
        /// </summary>
        public enum GuessResult
        {
            Win, Lose, Draw,
        }

        bool isGlodEffect = false;
        int currentGoldEffectNumebr = 0;

        bool isPopConnect = false;

        Label tip_text_label;
        LabelEffectForNumber tip_award_label;
        SpriteFont tip_text_font;

        EffectLabel red_jewel_effect_label;
        Texture2D red_jewel_effect_texture;

        /// <summary>
        /// Start and end points of the jewel icon's flight, played when a jewel is spent. On the
        /// way the icon scales down to 0.2.
        /// </summary>
        Vector2 red_jewel_effect_label_initialPosition = new Vector2(96, 11);
        Vector2 red_jewel_effect_label_endPosition = new Vector2(250, 141);

        bool isJianDiaoJewel = false;
        #endregion

        /// <summary>
        /// Locks the screen to portrait and keeps the flag that decides whether the jewel-spend
        /// flight plays as soon as the screen loads.
        /// </summary>
        public GuessDaXiao(bool isJianDiaoJewel)
        {
            this.Orientation = Microsoft.Xna.Framework.DisplayOrientation.Portrait;
            this.isJianDiaoJewel = isJianDiaoJewel;
        }

        /// <summary>
        /// Loads textures and fonts, then builds every control in a state that matches
        /// guessGameState, so the screen can open at any step. Order matters where later code reads
        /// earlier results: result_text_label and the stars take their Origin from loaded textures,
        /// and the star loop uses star_label[0].Origin after index 0 is built.
        /// </summary>
        protected override void LoadContent()
        {
            // Marks the current room. Both exit paths set it back to the string "null".
            Config.roomName = "GuessDaXiao";
            //加载图片
            #region load Texture
            background_texture = LoadSync<Texture2D>("background_texture", "Textures\\GuessDaXiao\\background");
            big_texture = LoadSync<Texture2D>("big_texture", "Textures\\GuessDaXiao\\btn_big");
            big_on_texture = LoadSync<Texture2D>("big_on_texture", "Textures\\GuessDaXiao\\btn_big_on");
            big_select_texture = LoadSync<Texture2D>("big_select_texture", "Textures\\GuessDaXiao\\btn_big_select");

            small_texture = LoadSync<Texture2D>("small_texture", "Textures\\GuessDaXiao\\btn_small");
            small_on_texture = LoadSync<Texture2D>("small_on_texture", "Textures\\GuessDaXiao\\btn_small_on");
            small_select_texture = LoadSync<Texture2D>("small_select_texture", "Textures\\GuessDaXiao\\btn_small_select");

            start_texture = LoadSync<Texture2D>("start_texture", "Textures\\GuessDaXiao\\btn_start");
            start_on_texture = LoadSync<Texture2D>("start_on_texture", "Textures\\GuessDaXiao\\btn_start_on");
            note_texture = LoadSync<Texture2D>("note_texture", "Textures\\GuessDaXiao\\btn_chip");
            note_on_texture = LoadSync<Texture2D>("note_on_texture", "Textures\\GuessDaXiao\\btn_chip_on");

            collect_texture = LoadSync<Texture2D>("collect_texture", "Textures\\GuessDaXiao\\btn_collect");
            collect_on_texture = LoadSync<Texture2D>("collect_on_texture", "Textures\\GuessDaXiao\\btn_collect_on");
            win_texture = LoadSync<Texture2D>("win_texture", "Textures\\GuessDaXiao\\win");
            lose_texture = LoadSync<Texture2D>("lose_texture", "Textures\\GuessDaXiao\\lose");

            win_text_texture = LoadSync<Texture2D>("win_text_texture", "Textures\\GuessDaXiao\\win_text");
            lose_text_texture = LoadSync<Texture2D>("lose_text_texture", "Textures\\GuessDaXiao\\lose_text");
            draw_text_texture = LoadSync<Texture2D>("draw_text_texture", "Textures\\GuessDaXiao\\draw_text");

            add_texture = LoadSync<Texture2D>("add_texture", "Textures\\GuessDaXiao\\btn_add");

            star_texture = LoadSync<Texture2D>("star_texture", "Textures\\GuessDaXiao\\star");
            star_an_texture = LoadSync<Texture2D>("star_an_texture", "Textures\\GuessDaXiao\\star_an");

            gold_texture = LoadSync<Texture2D>("gold_texture", "Textures\\GuessDaXiao\\gold");

            money_font = LoadSync<SpriteFont>("result_font", "Fonts\\AgencyFB");
            note_font = LoadSync<SpriteFont>("note_font", "Fonts\\AgencyFB35");
            tip_text_font = LoadSync<SpriteFont>("tip_text_font", "Fonts\\Arial_font");

            red_jewel_effect_texture = LoadSync<Texture2D>("red_jewel_effect_texture", "Textures\\GuessDaXiao\\jewel");
            #endregion
            //load poker texture
            for (int i = 0; i < poker_card_texture.Length; i++)
            {
                // Index i loads card(i+1), so indexes 0 to 53 hold the faces that PressDaXiao
                // classifies.
                poker_card_texture[i] = LoadSync<Texture2D>("poker_card_texture" + i, "Textures\\GuessDaXiao\\card" + (i + 1));
            }

            #region 控件设置
            //非图层控件
            //赢的状态
            int awardNumber = MelralixSlotsOnline.guessGameState.result;
            // Restores the outcome PressDaXiao saved, so a screen reopened in step 4 resolves the
            // same pick. Any other saved value leaves result at the enum default, Win.
            switch (awardNumber)
            {
                case 1:
                    result = GuessResult.Win;
                    break;
                case 2:
                    result = GuessResult.Draw;
                    break;
                case 3:
                    result = GuessResult.Lose;
                    break;
            }

            // The back key leaves through GuessDaXiao_BackKeyPressed, which saves the shared state
            // before exiting.
            BackKeyPressed += new EventHandler<CancelEventArgs>(GuessDaXiao_BackKeyPressed);


            // Layers are added with ZIndex 1 to 4. Labels go on labelLayer and the buttons on
            // buttonLayer.
            AddLayer(backgroundLayer);
            AddLayer(labelLayer);
            AddLayer(buttonLayer);
            AddLayer(goldEffectLayer);

            backgroundLayer.AddChild(new Background { Image = background_texture });

            big_button = new Button();
            big_button.Name = "big_button";
            big_button.Position = big_button_position;
            big_button.Released += new EventHandler<TouchEventArgs>(big_button_Released);

            big_button.Background = big_texture;
            // Big and small stay hidden while waiting for start (step 1). They are also hidden
            // once playNumber has reached 8, after the seventh counted round, when only collecting
            // is left.
            if (MelralixSlotsOnline.guessGameState.step == 1 || MelralixSlotsOnline.guessGameState.playNumber == 8)
            {
                big_button.Visible = false;
            }
            buttonLayer.AddChild(big_button);

            small_button = new Button();
            small_button.Name = "small_button";
            small_button.Position = small_button_position;
            small_button.Released += new EventHandler<TouchEventArgs>(small_button_Released);

            small_button.Background = small_texture;
            if (MelralixSlotsOnline.guessGameState.step == 1 || MelralixSlotsOnline.guessGameState.playNumber == 8)
            {
                small_button.Visible = false;
            }
            buttonLayer.AddChild(small_button);

            start_button = new Button();
            start_button.Name = "start_button";
            start_button.Position = start_position;
            start_button.Released += new EventHandler<TouchEventArgs>(start_button_Released);

            start_button.Background = start_texture;
            start_button.BackgroundOn = start_on_texture;
            // Start is offered only in step 1, the state a loss returns the run to.
            if (MelralixSlotsOnline.guessGameState.step == 1)
            {
                start_button.Visible = true;
            }
            else
            {
                start_button.Visible = false;
            }
            buttonLayer.AddChild(start_button);

            

            collect_button = new Button();
            collect_button.Name = "collect_button";
            collect_button.Position = collect_position;
            collect_button.Released += new EventHandler<TouchEventArgs>(collect_button_Released);
            collect_button.Background = collect_texture;
            collect_button.BackgroundOn = collect_on_texture;
            if (MelralixSlotsOnline.guessGameState.step == 1)
            {
                collect_button.Visible = false;
            }
            buttonLayer.AddChild(collect_button);

            jewel_add_button = new Button();
            jewel_add_button.Name = "jewel_add_button";
            jewel_add_button.Position = jewel_add_position;
            jewel_add_button.Released += new EventHandler<TouchEventArgs>(money_add_button_Released);
            jewel_add_button.Background = add_texture;
            buttonLayer.AddChild(jewel_add_button);

            #region
            // Banner behind the result text. PressDaXiao picks its texture and Update hides it
            // when the delay ends.
            result_label = new Label();
            result_label.Name = "result_label";
            result_label.Position = new Vector2(85, 190);
            result_label.Background = win_texture;
            result_label.Visible = false;
            labelLayer.AddChild(result_label);

            result_text_label = new EffectLabel();
            result_text_label.Name = "result_text_label";
            result_text_label.Position = new Vector2(240, 245);
            result_text_label.Background = lose_text_texture;
            // Origin is the centre of the win-text texture, so the result text is placed and
            // scaled around its middle.
            result_text_label.Origin = new Vector2(win_text_texture.Width / 2, win_text_texture.Height / 2);
            result_text_label.Visible = false;
            result_text_label.ZIndex = 4;
            labelLayer.AddChild(result_text_label);

            

            jewel_label = new LabelEffectForNumber();
            jewel_label.Name = "jewel_label";
            jewel_label.rightPosition = new Vector2(320, 20);
            jewel_label.Font = money_font;
            jewel_label.Color = Microsoft.Xna.Framework.Color.White;
            jewel_label.isChangeText = true;
            // Shows the stored red jewel count. The spending path rewrites this text after each
            // decrement.
            jewel_label.Text = StateManager.Shared.Get<int>("RedJewel").ToString();
            labelLayer.AddChild(jewel_label);

            // The displayed card. RandomVisblePoker and PressDaXiao swap its texture, and its
            // index is kept in guessGameState.randomXuhao.
            poker_card_label = new Label();
            poker_card_label.Name = "poker_card_label";
            poker_card_label.Position = poker_position;
            poker_card_label.Background = poker_card_texture[0];
            poker_card_label.ZIndex = 2;
            labelLayer.AddChild(poker_card_label);

            #region add tip_text_lable and tip_award_lable
            tip_text_label = new Label();
            tip_text_label.Name = "tip_text_label";
            tip_text_label.Position = tip_text_position;
            tip_text_label.Font = tip_text_font;
            tip_text_label.Color = Color.White;
            tip_text_label.Text = tip_text1;
            labelLayer.AddChild(tip_text_label);

            tip_award_label = new LabelEffectForNumber();
            tip_award_label.Name = "tip_award_label";
            tip_award_label.isRightPosition = false;
            tip_award_label.Position = tip_reaward_position;
            tip_award_label.Font = tip_text_font;
            tip_award_label.Color = Color.Red;
            // The pending award is passed as changeNumber and the text starts at 0. A win adds to
            // changeNumber, while a loss turns the effect off and writes 0 back.
            tip_award_label.isNumberChangeEffect = true;
            tip_award_label.changeNumber = MelralixSlotsOnline.guessGameState.collectNumber;
            tip_award_label.Text = "0";

            labelLayer.AddChild(tip_award_label);

            red_jewel_effect_label = new EffectLabel();
            red_jewel_effect_label.Name = "red_jewel_effect_label";
            red_jewel_effect_label.Position = red_jewel_effect_label_initialPosition;
            red_jewel_effect_label.Background = red_jewel_effect_texture;
            // With the constructor flag set, the jewel icon starts its move-and-shrink effect
            // right away toward red_jewel_effect_label_endPosition at 0.2 scale. Otherwise it
            // stays hidden until start_button_Released shows it.
            if (isJianDiaoJewel)
            {
                red_jewel_effect_label.isYidongXiaoShiEffect = true;
                red_jewel_effect_label.endYidongScale = 0.2f;
                red_jewel_effect_label.EndYidongPosition = red_jewel_effect_label_endPosition;
            }
            else
            {
                red_jewel_effect_label.Visible = false;
            }
            
            labelLayer.AddChild(red_jewel_effect_label);
            #endregion
            #endregion

            #region 五角星
            // Rebuilds the lit stars from playNumber, where the rounds already counted are
            // playNumber − 1. For example, with playNumber 3, stars 0 and 1 sit rotated in their
            // arc slots and the rest stay hidden at the launch point. Every star shares
            // star_texture, so star_label[0].Origin fits them all.
            for (int i = 0; i < star_label.Length; i++)
            {
                star_label[i] = new EffectLabel();
                star_label[i].Name = "star_label" + i;
                star_label[i].Background = star_texture;
                star_label[i].Origin = new Vector2(star_texture.Width / 2, star_texture.Height / 2);
                star_label[i].Position = star_initial_position;

                if (MelralixSlotsOnline.guessGameState.playNumber == 1)
                {
                    star_label[i].Visible = false;
                }
                else if (i < MelralixSlotsOnline.guessGameState.playNumber - 1)
                {
                    star_label[i].Visible = true;
                    star_label[i].Position = star_position[i] + star_label[0].Origin;
                    star_label[i].Rotation = MathHelper.ToRadians(45 - 15 * i);
                }
                else
                {
                    star_label[i].Visible = false;
                }

                star_label[i].ZIndex = 3;
                labelLayer.AddChild(star_label[i]);
            }
            #endregion
            #region 黑暗
            // Dimmed stars fill all seven slots permanently. They are placed and rotated exactly
            // like the lit stars, with ZIndex 2 against the lit stars' 3.
            for (int i = 0; i < star_an_label.Length; i++)
            {
                star_an_label[i] = new EffectLabel();
                star_an_label[i].Name = "star_an_label" + i;
                star_an_label[i].Background = star_an_texture;
                star_an_label[i].Origin = new Vector2(star_an_texture.Width / 2, star_an_texture.Height / 2);
                star_an_label[i].Position = star_position[i] + star_an_label[i].Origin;
                star_an_label[i].Rotation = MathHelper.ToRadians(45 - 15 * i);
                star_an_label[i].ZIndex = 2;
                labelLayer.AddChild(star_an_label[i]);
            }
            #endregion
            #endregion
            // Restarts the looping deal sound when the screen opens mid-run, at step 2 or later.
            if (MelralixSlotsOnline.guessGameState.step > 1)
            {
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                    AudioManager.Current.PlaySoundEffect("guessDeal", true);
            }

            // Replaces the placeholder first card with a random one before Update's first 0.1 s
            // swap.
            RandomVisblePoker();


            // Login is checked here on load and again every frame in Update.
            if ((GameClients.GameClient.IsConnectedLogined == false))
            {
                this.Popup(new BravaRa.ConnectResultScreen(false));
            }

            // Nothing has been counted before the first round resolves, so collect is also hidden
            // while playNumber is 1.
            if (MelralixSlotsOnline.guessGameState.playNumber == 1)
            {
                collect_button.Visible = false;
            }
            // Registers this screen on the game client. UnloadContent clears it, so the reference
            // is set only while the screen is loaded.
            GameClients.GameClient.guessDaxiao = this;

            this.TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }

        /// <summary>
        /// Drops the client's reference to this screen before the base class unloads.
        /// </summary>
        public override void UnloadContent()
        {
            RallaVia.GameClients.GameClient.guessDaxiao = null;
            base.UnloadContent();
        }

        #region 购买钥匙
        /// <summary>
        /// The plus button only opens the in-app purchase screen and changes no game state.
        /// </summary>
        private void money_add_button_Released(object sender, TouchEventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                AudioManager.Current.PlaySoundEffect("button_click");
            this.Popup(new IAPPaymentScreen());
        }
        #endregion
        #region 领取结算
        /// <summary>
        /// Ends the run. Outside step 1, it settles the pending collectNumber with the server, sets
        /// the success message, and resets the award. In every step it then stores round 1 with
        /// step 2 and isGuess true, saves the state, restores the lobby music and leaves.
        /// </summary>
        private void collect_button_Released(object sender, TouchEventArgs e)
        {
            if (MelralixSlotsOnline.guessGameState.step != 1)
            {
                result_label.Visible = false;
                result_text_label.Visible = false;
                // The order id joins "guess", the device id and the current tick count, so the
                // tick count varies the id between settlements.
                string orderId = "guess" + EnvironmentInformation.DeviceId + DateTime.Now.Ticks;
                GameClients.GameClient.Order_Settle_SmallGamesChips(orderId, MelralixSlotsOnline.guessGameState.collectNumber);
                MelralixSlotsOnline.Current.ShowMessage_Title = "Success";
                MelralixSlotsOnline.Current.ShowMessage_Content = "Award " + MelralixSlotsOnline.guessGameState.collectNumber + " coins successfully.";

                // 10000 is the base award each new run doubles from. The lose branch in Update
                // resets to the same value.
                MelralixSlotsOnline.guessGameState.collectNumber = 10000;
            }
            MelralixSlotsOnline.guessGameState.step = 2;
            MelralixSlotsOnline.guessGameState.isGuess = true;
            clearStarVisible();
            MelralixSlotsOnline.guessGameState.playNumber = 1;
            MelralixSlotsOnline.guessGameState.isGaming = false;

            // Saves the shared state under the GuessGameState key before leaving.
            StateManager.Shared.Set<GuessGameState>("GuessGameState", MelralixSlotsOnline.guessGameState);
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                AudioManager.Current.PlaySoundEffect("gameBackground", true);
            Config.roomName = "null";
            // Stops the looping deal sound and the winning sound so they do not carry into the
            // next screen.
            AudioManager.Current.StopSoundEffect("guessDeal");
            AudioManager.Current.StopSoundEffect("winning");
            ExitScreen();
        }
        #endregion
        #region 押注按钮
        private void note_button_Released(object sender, TouchEventArgs e)
        {
            if (note_label.isNumberChangeEffect == false)
            {
                if (StateManager.Shared.Get<int>("RedJewel") > 0)
                {
                    StateManager.Shared.Set<int>("RedJewel", StateManager.Shared.Get<int>("RedJewel") - 1);
                    jewel_label.Text = StateManager.Shared.Get<int>("RedJewel").ToString();
                    jewel_label.isChangeText = true;

                    MelralixSlotsOnline.guessGameState.note += notePerJewel;
                    note_label.Text = MelralixSlotsOnline.guessGameState.note.ToString();
                    note_label.isNumberBig = true;
                    note_label.isChangeText = true;
                    if (MelralixSlotsOnline.guessGameState.step == 1)
                    {
                        MelralixSlotsOnline.guessGameState.step = 2;
                    }
                    if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                        AudioManager.Current.PlaySoundEffect("note");
                }
                else
                {
                    this.Popup(new IAPPaymentScreen());
                }
            }
        }
        #endregion
        #region 开始按钮
        /// <summary>
        /// Pays one red jewel to start a run. It decrements the stored count, updates the label,
        /// and moves to step 2 with isGuess true so Update begins the flashing and card shuffle.
        /// Start is then swapped for big and small. With no jewels left, it opens the purchase
        /// screen instead.
        /// </summary>
        private void start_button_Released(object sender, TouchEventArgs e)
        {
            if (StateManager.Shared.Get<int>("RedJewel") > 0)
            {
                StateManager.Shared.Set<int>("RedJewel", StateManager.Shared.Get<int>("RedJewel") - 1);
                jewel_label.Text = StateManager.Shared.Get<int>("RedJewel").ToString();
                jewel_label.isChangeText = true;
                MelralixSlotsOnline.guessGameState.isGaming = true;
                MelralixSlotsOnline.guessGameState.step = 2;
                start_button.Visible = false;
                MelralixSlotsOnline.guessGameState.isGuess = true;
                big_button.Visible = true;
                small_button.Visible = true;
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                    AudioManager.Current.PlaySoundEffect("guessDeal", true);

                // The jewel icon is reset to its start position and scale 1, so its flight replays
                // on every start.
                red_jewel_effect_label.Visible = true;
                red_jewel_effect_label.isYidongXiaoShiEffect = true;
                red_jewel_effect_label.endYidongScale = 0.2f;
                red_jewel_effect_label.EndYidongPosition = red_jewel_effect_label_endPosition;
                red_jewel_effect_label.Position = red_jewel_effect_label_initialPosition;
                red_jewel_effect_label.Scale = 1;

                tip_award_label.isNumberChangeEffect = true;
                // Resets the counter target to the current base award for the new run.
                tip_award_label.changeNumber = MelralixSlotsOnline.guessGameState.collectNumber;
            }
            else
            {
                this.Popup(new IAPPaymentScreen());
            }
        }
        #endregion
        #region 选择小
        /// <summary>
        /// A pick counts only while isGuess is true. PressDaXiao clears that flag at once, so
        /// repeated taps during the two-second hold do nothing. Clearing it also stops Update from
        /// overwriting the selected texture set here. The other button is hidden and the deal loop
        /// stops.
        /// </summary>
        private void small_button_Released(object sender, TouchEventArgs e)
        {
            if (MelralixSlotsOnline.guessGameState.isGuess == true)
            {
                small_button.Background = small_select_texture;
                big_button.Visible = false;
                PressDaXiao("xiao");
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                    AudioManager.Current.PlaySoundEffect("guessButton");
                AudioManager.Current.StopSoundEffect("guessDeal");
            }
        }
        #endregion
        #region 选择大
        /// <summary>
        /// Same as the small handler with the roles swapped; "da" is the big pick.
        /// </summary>
        private void big_button_Released(object sender, TouchEventArgs e)
        {
            if (MelralixSlotsOnline.guessGameState.isGuess == true)
            {
                big_button.Background = big_select_texture;
                small_button.Visible = false;
                PressDaXiao("da");
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                    AudioManager.Current.PlaySoundEffect("guessButton");
                AudioManager.Current.StopSoundEffect("guessDeal");
            }
        }
        #endregion
        #region 点击返回按钮
        /// <summary>
        /// In step 1 the run is reset to round 1, as collect does, but with no settlement. In other
        /// steps the shared state is saved unchanged, pending award and stars included. Either way
        /// the lobby music returns and the screen exits.
        /// </summary>
        private void GuessDaXiao_BackKeyPressed(object sender, CancelEventArgs e)
        {
            if (MelralixSlotsOnline.guessGameState.step == 1)
            {
                MelralixSlotsOnline.guessGameState.step = 2;
                MelralixSlotsOnline.guessGameState.isGuess = true;
                clearStarVisible();
                MelralixSlotsOnline.guessGameState.playNumber = 1;
                MelralixSlotsOnline.guessGameState.isGaming = false;
            }
            StateManager.Shared.Set<GuessGameState>("GuessGameState", MelralixSlotsOnline.guessGameState);

            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                AudioManager.Current.PlaySoundEffect("gameBackground", true);
            Config.roomName = "null";
            AudioManager.Current.StopSoundEffect("guessDeal");
            AudioManager.Current.StopSoundEffect("winning");
            ExitScreen();
        }
        #endregion

        #region Update
        /// <summary>
        /// Per-frame driver with three independent parts: the guessing animation while isGuess is
        /// true, the delayed outcome in step 4, and a one-time connection popup.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (MelralixSlotsOnline.guessGameState.isGuess == true)
            {
                brightTime += (float)elapsedTime.TotalSeconds;

                // Every 0.2 s the highlight swaps. With isBright false, big shows plain and small
                // lit; the next swap reverses it, so the pair blinks alternately. Resetting to 0
                // drops any time left over past 0.2.
                if (brightTime >= 0.2)
                {
                    if (isBright == false)
                    {
                        big_button.Background = big_texture;
                        small_button.Background = small_on_texture;
                    }
                    else if (isBright == true)
                    {
                        big_button.Background = big_on_texture;
                        small_button.Background = small_texture;
                    }
                    isBright = !isBright;
                    brightTime = 0;

                }
                
                visiblePokerTime += (float)elapsedTime.TotalSeconds;
                // While a pick is awaited, the card face changes every 0.1 s, and the shared
                // randomXuhao follows the face shown.
                if (visiblePokerTime >= 0.1f)
                {
                    visiblePokerTime = 0;
                    RandomVisblePoker();
                }
            }

            // Only PressDaXiao sets step 4. The drawn card and banner stay up for selectTiliuTime
            // seconds before the outcome applies.
            if (MelralixSlotsOnline.guessGameState.step == 4)
            {
                selectTiliuTime -= (float)elapsedTime.TotalSeconds;
                if (selectTiliuTime <= 0)
                {
                    selectTiliuTime = 2;

                    

                    switch (result)
                    {
                        // A win opens the next round (step 3) and advances playNumber. Starting
                        // from a collectNumber of 10000 and a counter target of 10000, a win makes
                        // both 20000 and a second win makes both 40000. When playNumber reaches 8,
                        // big and small hide and the deal sound is not restarted, so only collect
                        // remains.
                        case GuessResult.Win:
                            MelralixSlotsOnline.guessGameState.step = 3;
                            MelralixSlotsOnline.guessGameState.isGuess = true;
                            big_button.Visible = true;
                            small_button.Visible = true;
                            MelralixSlotsOnline.guessGameState.playNumber += 1;
                            if (MelralixSlotsOnline.guessGameState.playNumber != 8)
                            {
                                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                                    AudioManager.Current.PlaySoundEffect("guessDeal", true);
                            }
                            if (MelralixSlotsOnline.guessGameState.playNumber == 8)
                            {
                                this.big_button.Visible = false;
                                this.small_button.Visible = false;
                            }


                            tip_award_label.isNumberChangeEffect = true;
                            tip_award_label.numberChangeEffectTime = 0.1f;
                            tip_award_label.changeNumber += MelralixSlotsOnline.guessGameState.collectNumber;
                            

                            
                            MelralixSlotsOnline.guessGameState.collectNumber *= 2;
                            collect_button.Visible = true;
                            break;
                        // A draw also advances playNumber and uses up a star slot, but the award
                        // is neither doubled nor added to the counter.
                        case GuessResult.Draw:
                            MelralixSlotsOnline.guessGameState.step = 3;
                            MelralixSlotsOnline.guessGameState.isGuess = true;
                            big_button.Visible = true;
                            small_button.Visible = true;
                            MelralixSlotsOnline.guessGameState.playNumber += 1;
                            if (MelralixSlotsOnline.guessGameState.playNumber != 8)
                            {
                                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                                    AudioManager.Current.PlaySoundEffect("guessDeal", true);
                            }
                            if (MelralixSlotsOnline.guessGameState.playNumber == 8)
                            {
                                this.big_button.Visible = false;
                                this.small_button.Visible = false;
                            }

                            collect_button.Visible = true;
                            break;
                        // A loss ends the run. It returns to step 1 with start shown, clears the
                        // stars, and resets playNumber to 1 and the award to 10000, so the next
                        // run costs another jewel.
                        case GuessResult.Lose:
                            MelralixSlotsOnline.guessGameState.step = 1;
                            MelralixSlotsOnline.guessGameState.isGuess = false;

                            MelralixSlotsOnline.guessGameState.isGaming = false;
                            big_button.Visible = false;
                            small_button.Visible = false;
                            start_button.Visible = true;
                            MelralixSlotsOnline.guessGameState.playNumber = 1;
                            clearStarVisible();
                            MelralixSlotsOnline.guessGameState.collectNumber = 10000;
                            tip_award_label.Text = "0";
                            tip_award_label.isNumberChangeEffect = false;
                            collect_button.Visible = false;
                            break;

                    }

                    // The banner and result text are hidden only after the delay, for all three
                    // outcomes.
                    result_label.Visible = false;
                    result_text_label.Visible = false;
                }

            }

            // isPopConnect limits this popup to once per screen instance, even though login is
            // checked every frame.
            if (GameClients.GameClient.IsConnectedLogined == false && isPopConnect == false)
            {
                isPopConnect = true;
                this.Popup(new BravaRa.ConnectResultScreen(false));
            }

            base.Update(elapsedTime, totalTime);
        }
        #endregion

        /// <summary>
        /// Draws a card index with Config.GetRandomNumber(0, 54), stores it in the shared state and
        /// shows that face. It only drives the shuffle; the outcome comes from a fresh draw in
        /// PressDaXiao.
        /// </summary>
        private void RandomVisblePoker()
        {
            MelralixSlotsOnline.guessGameState.randomXuhao = Config.GetRandomNumber(0, 54);
            poker_card_label.Background = poker_card_texture[MelralixSlotsOnline.guessGameState.randomXuhao];
        }

        /// <summary>
        /// Resolves a pick. It stops guessing, shows the result banner, draws the deciding card and
        /// classifies it against the pick. It then lights a star or clears the award, and enters
        /// step 4 so Update applies the outcome after the delay. type is "da" for big and "xiao"
        /// for small; any other string leaves result unchanged unless the index is 52 or higher.
        /// </summary>
        private void PressDaXiao(string type)
        {
            MelralixSlotsOnline.guessGameState.isGuess = false;
            result_label.Visible = true;
            result_text_label.Visible = true;
            result_text_label.isBigToSmall = true;
            result_text_label.Scale = 2;
            result_text_label.effectScale = 1f;

            // The deciding card is drawn fresh here, independent of whatever face the shuffle was
            // showing.
            MelralixSlotsOnline.guessGameState.randomXuhao = Config.GetRandomNumber(0, 54);
            poker_card_label.Background = poker_card_texture[MelralixSlotsOnline.guessGameState.randomXuhao];
            switch (type)
            {
                case "da":
                    //如果是大的
                    if ((MelralixSlotsOnline.guessGameState.randomXuhao >= 7 && MelralixSlotsOnline.guessGameState.randomXuhao <= 12) ||
                        (MelralixSlotsOnline.guessGameState.randomXuhao >= 20 && MelralixSlotsOnline.guessGameState.randomXuhao <= 25) ||
                         (MelralixSlotsOnline.guessGameState.randomXuhao >= 33 && MelralixSlotsOnline.guessGameState.randomXuhao <= 38) ||
                        (MelralixSlotsOnline.guessGameState.randomXuhao >= 46 && MelralixSlotsOnline.guessGameState.randomXuhao <= 51)
                        )
                    {
                        result = GuessResult.Win;
                        MelralixSlotsOnline.guessGameState.result = 1;
                    }
                    else if (MelralixSlotsOnline.guessGameState.randomXuhao == 6 || MelralixSlotsOnline.guessGameState.randomXuhao == 19 ||
                        MelralixSlotsOnline.guessGameState.randomXuhao == 32 || MelralixSlotsOnline.guessGameState.randomXuhao == 45)
                    {
                        result = GuessResult.Draw;
                        MelralixSlotsOnline.guessGameState.result = 2;
                    }
                    else
                    {
                        result = GuessResult.Lose;
                        MelralixSlotsOnline.guessGameState.result = 3;
                    }
                    break;
                case "xiao":
                    //小的
                    if ((MelralixSlotsOnline.guessGameState.randomXuhao >= 7 && MelralixSlotsOnline.guessGameState.randomXuhao <= 12) ||
                        (MelralixSlotsOnline.guessGameState.randomXuhao >= 20 && MelralixSlotsOnline.guessGameState.randomXuhao <= 25) ||
                        (MelralixSlotsOnline.guessGameState.randomXuhao >= 33 && MelralixSlotsOnline.guessGameState.randomXuhao <= 38) ||
                        (MelralixSlotsOnline.guessGameState.randomXuhao >= 46 && MelralixSlotsOnline.guessGameState.randomXuhao <= 51)
                        )
                    {
                        result = GuessResult.Lose;
                        MelralixSlotsOnline.guessGameState.result = 3;
                    }
                    else if (MelralixSlotsOnline.guessGameState.randomXuhao == 6 || MelralixSlotsOnline.guessGameState.randomXuhao == 19 ||
                        MelralixSlotsOnline.guessGameState.randomXuhao == 32 || MelralixSlotsOnline.guessGameState.randomXuhao == 45)
                    {
                        result = GuessResult.Draw;
                        MelralixSlotsOnline.guessGameState.result = 2;
                    }
                    else
                    {
                        result = GuessResult.Win;
                        MelralixSlotsOnline.guessGameState.result = 1;
                    }
                    break;
            }

            // Indexes 52 and up fall in none of the ranges above and so are treated as small. This
            // override makes them a win for either pick.
            if (MelralixSlotsOnline.guessGameState.randomXuhao >= 52)
            {
                result = GuessResult.Win;
                MelralixSlotsOnline.guessGameState.result = 1;
            }
            switch (result)
            {
                case GuessResult.Win:
                    result_label.Background = win_texture;

                    result_text_label.Background = win_text_texture;

                    // The star for this round is playNumber − 1. Big and small are hidden once
                    // playNumber reaches 8, so picks use stars 0 to 6. The star is launched from
                    // star_initial_position toward its arc slot and its 45 − 15·i degree tilt.
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].Visible = true;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].starEffect = 1;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].zhongjianPosition = star_initial_position;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].Position = star_initial_position;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].finalPositin = star_position[MelralixSlotsOnline.guessGameState.playNumber - 1] + star_label[0].Origin;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].finalRotation = MathHelper.ToRadians(45 - 15 * (MelralixSlotsOnline.guessGameState.playNumber - 1));

                    if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                        AudioManager.Current.PlaySoundEffect("guessWin");

                    break;
                case GuessResult.Lose:
                    result_label.Background = lose_texture;

                    result_text_label.Background = lose_text_texture;

                    // A loss wipes note and the visible award at once. collectNumber itself is
                    // reset later in Update's lose branch, after the delay.
                    MelralixSlotsOnline.guessGameState.note = 0;
                    tip_award_label.Text = "0";
                    tip_award_label.isNumberChangeEffect = false;
                    collect_button.Visible = false;
                    if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                        AudioManager.Current.PlaySoundEffect("guessLose");
                    break;
                // A draw shows the win banner with the draw text and lights a star the same way a
                // win does.
                case GuessResult.Draw:
                    result_label.Background = win_texture;
                    result_text_label.Background = draw_text_texture;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].Visible = true;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].starEffect = 1;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].zhongjianPosition = star_initial_position;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].Position = star_initial_position;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].finalPositin = star_position[MelralixSlotsOnline.guessGameState.playNumber - 1] + star_label[0].Origin;
                    star_label[MelralixSlotsOnline.guessGameState.playNumber - 1].finalRotation = MathHelper.ToRadians(45 - 15 * (MelralixSlotsOnline.guessGameState.playNumber - 1));

                    if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                        AudioManager.Current.PlaySoundEffect("guessDraw");

                    break;
            }
            // Step 4 hands the outcome to Update's countdown, which applies it selectTiliuTime
            // seconds later.
            MelralixSlotsOnline.guessGameState.step = 4;
        }

        /// <summary>
        /// Hides only the lit stars; the dimmed stars stay. A star's position is set again when
        /// PressDaXiao next launches it.
        /// </summary>
        private void clearStarVisible()
        {
            for (int i = 0; i < star_label.Length; i++)
            {
                star_label[i].Visible = false;
            }
        }

        /// <summary>
        /// Refreshes the jewel label from the stored count. It is public so code holding the
        /// GameClient.guessDaxiao reference can update the label while the screen is loaded.
        /// </summary>
        public void SetRedJewelValue()
        {
            jewel_label.isChangeText = true;
            jewel_label.Text = StateManager.Shared.Get<int>("RedJewel").ToString();
        }


    }
}
