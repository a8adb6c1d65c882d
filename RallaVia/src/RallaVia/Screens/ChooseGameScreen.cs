/*
 * Builds and runs the slot-machine chooser screen. LoadContent_Later collects the available
 * machines into loaded_machine, loads textures and lays out one icon per machine on a horizontally
 * paged buttonLayer, with lock, loading overlay and progress bar pieces on top of each icon.
 * Update blinks the light, eases buttonLayer toward the page in Config.pageNumber, fires the
 * delayed launch of a tapped machine into MobanScreen, and refreshes progress bars and money.
 * HandleInput turns flick and drag gestures into page changes. Machine resources download one at a
 * time: each completion advances the static downLoadIndex and starts the next, sharing progress
 * through MobanData lists indexed by machine index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.XNA.Effects;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using AEMobile.Android.GameFramework.UI.Control;
using AEMobile.Android.GameFramework.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using AEMobile.Android.GameFramework.Input;

namespace RallaVia.Screens
{
    /// <summary>
    /// The screen registers itself in GameClient.chooseGameScreen from both the constructor and
    /// LoadContent_Later, and UnloadContent clears that reference again. Nothing in Update or
    /// HandleInput runs until IsLoadContent_Later is true.
    /// </summary>
    public class ChooseGameScreen : GameScreen
    {
        /// <summary>
        /// Values for moveDirection. fixeded means no page slide is running, and taps and gestures
        /// are accepted only in that state. left and right both mean a slide is running, and Update
        /// animates them the same way.
        /// </summary>
        static class GameState
        {
            public const int fixeded = 1;
            public const int left = 2;
            public const int right = 3;
        }

        /// <summary>
        /// Key passed to the lazily created StateManager instance in the StateManager property.
        /// </summary>
        const string dataString = "ChooseGameScreenData";
        Button button_Set;
        Button button_game;
        Button button_social;
        Button button_purchase;
        Button button_add;
        Button button_play;
        float sizeMoney;
        SpriteFont font;
        /// <summary>
        /// One flag per slot in loaded_machine. A tap sets it, and Update then counts tipTime1 and
        /// tipTime2 down and launches that slot's machine once tipTime2 runs out.
        /// </summary>
        bool[] isIcoin;
        /// <summary>
        /// Per slot, true while the tapped icon is still enlarged and needs its Scale reset to 1
        /// once tipTime1 runs out.
        /// </summary>
        bool[] isTapIcoin;
        Texture2D background1;
        Texture2D background2;
        Texture2D lock_texture;
        Texture2D button_small_game_texture;
        Texture2D button_small_game_on_texture;
        Texture2D button_set_texture;
        Texture2D button_set_on_texture;
        Texture2D button_social_texture;
        Texture2D button_social_on_texture;
        Texture2D button_add_texture;
        Texture2D button_add_on_texture;
        Texture2D button_play_texture;
        Texture2D button_play_on_texture;
        Texture2D button_purchase_texture;
        Texture2D button_purchase_on_texture;
        Texture2D light_texture;
        Texture2D light_on_texture;
        StateManager stateManager;
        Button purchase_button;
        Texture2D purchase_textrue;
        Texture2D purchase_on_texture;
        Label PurchasedCountLabel;
        Texture2D purchase_count_texture;
        SpriteFont PurchasedCountFont;
        /// <summary>
        /// Layers with ascending ZIndex: background, the scrolling icon strip, the foreground frame
        /// and the labels and buttons. buttonLayer is very wide so that icons placed far to the
        /// right stay inside it while its Position moves them across the screen.
        /// </summary>
        Layer backgroundLayer = new Layer() { ZIndex = 1 };
        Layer buttonLayer = new Layer() { ZIndex = 2, Width = 1000000, Height = 800 };
        Layer backgroundLayer1 = new Layer() { ZIndex = 3 };
        Layer labelLayer = new Layer() { ZIndex = 4 };
        Vector2 offPosition = Vector2.Zero;
        Vector2 speed = new Vector2(0, 15);
        /// <summary>
        /// Countdowns in seconds, shared by all icons, that Update decrements only while some
        /// isIcoin flag is set. After tipTime1 the tapped icon goes back to scale 1, and after
        /// tipTime2 the machine is launched.
        /// </summary>
        float tipTime1 = 0.1f;  //文字变大
        float tipTime2 = 0.15f;   //进入游戏声音
        bool isNeedGetPurchase = true;
        float timePastSinceLastGet = 5f;
        float timeDelayToGet = 5f;
        /// <summary>
        /// Creates the StateManager instance on first access using dataString, and returns the same
        /// instance afterwards.
        /// </summary>
        StateManager StateManager
        {
            get { return stateManager ?? (stateManager = new StateManager(dataString)); }
        }
        bool isFangda;
        float changeFangdaTime;
        int currentDatio = 1;
        /// <summary>
        /// Top-left of slot 0's icon. Each later slot sits iconJianPositionWidth (430 px) further
        /// right, so slot 2 starts at x = 83 + 860 = 943, plus half the tile size because icons are
        /// drawn around a centred origin.
        /// </summary>
        Vector2 chushiPosition = new Vector2(83, 251);
        Vector2 iconJianPositionWidth = new Vector2(215 * 2, 0);
        /// <summary>
        /// Each entry is an index into Config.SlotGame_Machine_Data. An entry's position in this
        /// list is its slot, which is also its page number minus one. Slots 0 and 1 are always
        /// present.
        /// </summary>
        List<int> loaded_machine = new List<int>();

        IsolatedStorageFile iso;
        Texture2D[] moban_texture;
        Button[] moban_button;
        Button[] moban_lock_button;
        Button[] moban_loading_button;
        Label[] new_label;
        Button comesoon_button;
        Texture2D moban_loading_texture;
        RallaVia.Sprites.LoadingSprite[] loadSprite;

        Texture2D new_texture;
        Texture2D loading_sprite_texture;
        Texture2D coming_soon_texture;

        float deltaY = 0;  //移动
        bool hasGesture = false;
        bool overTop = false;
        int headerHeight = 0;
        /// <summary>
        /// Overscroll allowance in pixels that LimitScrollBoundary lets buttonLayer move past the
        /// header or bottom edge before clamping.
        /// </summary>
        int shoushiyidongfanwei = 30;
        /// <summary>
        /// While move_button_isclick is true, Update calls Move_button every frame, sliding toward
        /// Config.chooseWhichPage in the direction named by move_button_direction ("left" or
        /// "right").
        /// </summary>
        bool move_button_isclick = false;
        string move_button_direction = "left";

        Label light_label;  //灯
        /// <summary>
        /// Seconds left before the light label swaps between light_texture and light_on_texture.
        /// Update resets it to 0.5 after each swap.
        /// </summary>
        float lightTime = 0.5f;

        int moveDirection = GameState.fixeded;
        /// <summary>
        /// Width of one page of the icon strip. For page n (1-based), buttonLayer rests at X = -(n
        /// - 1) * positionPage.X.
        /// </summary>
        Vector2 positionPage = new Vector2(430f * Config.widthMin, 0);
        /// <summary>
        /// Folder under isolated storage from which client_OpenReadCompleted reads an icon PNG
        /// after unzipping.
        /// </summary>
        string resourcePath = "Resources";

        /// <summary>
        /// Uses portrait layout and enables only the flick and horizontal drag gestures that
        /// HandleInput turns into page changes.
        /// </summary>
        public ChooseGameScreen()
        {
            Orientation = DisplayOrientation.Portrait;
            EnabledGestures = GestureType.Flick | GestureType.HorizontalDrag;
            GameClients.GameClient.chooseGameScreen = this;
        }

        /// <summary>
        /// Resets both static download cursors to slot 2, the first slot that can need a download.
        /// The UI is built at once only if the machine list has already been fetched. Otherwise
        /// LoadContent_Later must be called later, and until then Update and HandleInput return
        /// early.
        /// </summary>
        protected override void LoadContent()
        {
            downLoadIndex = 2;
            downLoadStringIndex = 2;
            if (GameClients.GameClient.IsMachines_Get)
            {
                LoadContent_Later();
            }
            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }
        bool IsToBonus = false;
        public bool IsLoadContent_Later = false;
        /// <summary>
        /// Builds the whole screen in order: start the background music if sounds are on, hook the
        /// back key and screen release, fill loaded_machine, size the per-slot arrays, load
        /// textures, create buttons and labels, add lock and loading overlays, start the first
        /// pending download, show the new-machine and rating popups, and finally set
        /// IsLoadContent_Later so Update and HandleInput begin working.
        /// </summary>
        public void LoadContent_Later()
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("gameBackground", true);
            }
            MobanData.DynamicPath = "Resource";
            Config.roomName = "choosegamescreen";
            iso = IsolatedStorageFile.GetUserStoreForApplication();
            BackKeyPressed += new EventHandler<System.ComponentModel.CancelEventArgs>(ChooseGame_BackKeyPressed);
            Released += new EventHandler<TouchEventArgs>(ChooseGameScreen_Released);
            #region initData
            // Slots 0 and 1 are added unconditionally, so machines 0 and 1 never need a download
            // and are never locked by an overlay.
            loaded_machine.Add(0);
            loaded_machine.Add(1);
            // Later machines are included only when their icon has been downloaded. The stored
            // value is machine_id - 1, which the rest of the screen uses as the index into
            // SlotGame_Machine_Data.
            for (int i = 2; i < Config.SlotGame_Machine_Data.Count; i++)
            {

                if (Config.icon_download[i])
                {
                    loaded_machine.Add(Config.SlotGame_Machine_Data[i].machine_id - 1);
                }
            }
            // Every per-slot array has one element per slot. Slots that never get a lock, loading
            // overlay or sprite keep a null element, and the loops below check for null before
            // using one.
            moban_texture = new Texture2D[loaded_machine.Count];
            moban_button = new Button[loaded_machine.Count];
            moban_lock_button = new Button[loaded_machine.Count];
            moban_loading_button = new Button[loaded_machine.Count];
            new_label = new Label[loaded_machine.Count];
            loadSprite = new RallaVia.Sprites.LoadingSprite[loaded_machine.Count];

            isIcoin = new bool[loaded_machine.Count];
            isTapIcoin = new bool[loaded_machine.Count];

            // Pads the shared progress list with zeros up to the slot count, so reading an entry
            // yields 0 instead of failing for machines that have never been downloaded.
            while (MobanData.loadjindu.Count < loaded_machine.Count)
            {
                MobanData.loadjindu.Add(0);
            }
            #endregion
            AddLayer(backgroundLayer);
            AddLayer(buttonLayer);
            AddLayer(labelLayer);
            AddLayer(backgroundLayer1);

            #region loadResources
            background1 = LoadSync<Texture2D>("background1", @"Textures\Choose\bg_choose_white");
            background2 = LoadSync<Texture2D>("background2", @"Textures\Choose\bg_choose");
            button_small_game_texture = LoadSync<Texture2D>("button_small_game_texture", @"Textures\Choose\btn_game");
            button_small_game_on_texture = LoadSync<Texture2D>("button_small_game_on_texture", @"Textures\Choose\btn_game_on");
            button_set_texture = LoadSync<Texture2D>("button_set_texture", @"Textures\Choose\btn_set");
            button_set_on_texture = LoadSync<Texture2D>("button_set_on_texture", @"Textures\Choose\btn_set_on");
            button_purchase_texture = LoadSync<Texture2D>("button_purchase_texture", @"Textures\Choose\btn_purchase");
            button_purchase_on_texture = LoadSync<Texture2D>("button_purchase_on_texture", @"Textures\Choose\btn_purchase_on");
            button_social_texture = LoadSync<Texture2D>("button_social_texture", @"Textures\Choose\btn_social");
            button_social_on_texture = LoadSync<Texture2D>("button_social_on_texture", @"Textures\Choose\btn_social_on");
            button_add_texture = LoadSync<Texture2D>("button_add_texture", @"Textures\Choose\btn_add");
            button_add_on_texture = LoadSync<Texture2D>("button_add_on_texture", @"Textures\Choose\btn_add_on");
            button_play_texture = LoadSync<Texture2D>("button_play_texture", @"Textures\Choose\btn_play");
            button_play_on_texture = LoadSync<Texture2D>("button_play_on_texture", @"Textures\Choose\btn_play_on");
            moban_loading_texture = LoadSync<Texture2D>("moban_loading_texture", @"Textures\Choose\loading");
            new_texture = LoadSync<Texture2D>("new_texture", @"Textures\New_Machine\new");
            loading_sprite_texture = LoadSync<Texture2D>("loading_sprite_texture", @"Textures\Choose\loading_t");
            coming_soon_texture = LoadSync<Texture2D>("coming_soon_texture", @"Textures\Choose\coming_soon");
            lock_texture = LoadSync<Texture2D>("lock_texture", @"Textures\Choose\lock");
            light_texture = LoadSync<Texture2D>("light_texture", @"Textures\Choose\light");
            light_on_texture = LoadSync<Texture2D>("light_on_texture", @"Textures\Choose\light_on");

            // Loads each slot's icon under the slot number as its content key. Both branches build
            // the same path, "Textures/icon_<name>/icon_<name>".
            for (int i = 0; i < moban_texture.Length; i++)
            {
                if (i <= 1)
                {
                    moban_texture[i] = LoadSync<Texture2D>(i.ToString(), "Textures/icon_" + Config.SlotGame_Machine_Data[loaded_machine[i]].machine_name + "/icon_" + Config.SlotGame_Machine_Data[loaded_machine[i]].machine_name);
                }
                else
                {
                    moban_texture[i] = LoadSync<Texture2D>(i.ToString(), "Textures/icon_" + Config.SlotGame_Machine_Data[loaded_machine[i]].machine_name + "/icon_" + Config.SlotGame_Machine_Data[loaded_machine[i]].machine_name);
                }
            }
            PurchasedCountFont = LoadSync<SpriteFont>("PurchasedCountFont", "Fonts\\Arial_font");
            #endregion

            #region  backgroundLayer
            // Full-screen image at the bottom of the layer stack, behind the scrolling icons.
            Background background = new Background()
            {
                Image = background1
            };
            backgroundLayer.AddChild(background);
            #endregion

            #region buttonLayer

            //灯
            light_label = new Label()
            {
                Name = "light_label",
                Position = new Vector2(0, 0),
                Background = light_texture
            };
            labelLayer.AddChild(light_label);

            // The bottom row of buttons all sit at y = 631. Each one has a normal and a pressed
            // texture and acts on Released.
            button_game = new Button()
            {
                Name = "button_game",
                Background = button_small_game_texture,
                BackgroundOn = button_small_game_on_texture,
                Position = new Vector2(393, 631)
            };
            button_game.Released += new EventHandler<TouchEventArgs>(button_game_Released);
            labelLayer.AddChild(button_game);


            button_purchase = new Button()
            {
                Name = "button_purchase",
                Background = button_purchase_texture,
                BackgroundOn = button_purchase_on_texture,
                Position = new Vector2(312, 631)
            };
            button_purchase.Released += new EventHandler<TouchEventArgs>(button_purchase_Released);
            labelLayer.AddChild(button_purchase);


            button_social = new Button()
            {
                Name = "button_social",
                Background = button_social_texture,
                BackgroundOn = button_social_on_texture,
                Position = new Vector2(93, 631)
            };
            button_social.Released += new EventHandler<TouchEventArgs>(button_social_Released);
            labelLayer.AddChild(button_social);

            button_Set = new Button()
            {
                Name = "button_Set",
                Background = button_set_texture,
                BackgroundOn = button_set_on_texture,
                Position = new Vector2(10, 631)
            };
            button_Set.Released += new EventHandler<TouchEventArgs>(button_Set_Released);
            labelLayer.AddChild(button_Set);






            // The large play button launches the machine on the page currently shown. See
            // button_play_Released.
            button_play = new Button()
            {
                Name = "button_play",
                Background = button_play_texture,
                BackgroundOn = button_play_on_texture,
                Position = new Vector2(176, 591)
            };
            button_play.Released += new EventHandler<TouchEventArgs>(button_play_Released);
            labelLayer.AddChild(button_play);

            // 加按钮
            button_add = new Button()
            {
                Name = "button_add",
                Background = button_add_texture,
                BackgroundOn = button_add_on_texture,
                Position = new Vector2(324, 135)
            };
            button_add.Released += new EventHandler<TouchEventArgs>(button_add_Released);
            labelLayer.AddChild(button_add);

            // Lock overlays start at slot 1, so slot 0 never has one. The name "lock" + slot is
            // parsed back by Moban_Lock_Released, and the overlay uses the same centred origin and
            // position as the icon beneath it.
            for (int i = 1; i < loaded_machine.Count; i++)
            {
                moban_lock_button[i] = new Button()
                {
                    Name = "lock" + i,
                    Origin = new Vector2(coming_soon_texture.Width / 2, coming_soon_texture.Height / 2),
                    Background = lock_texture,
                    Position = chushiPosition + iconJianPositionWidth * i + (new Vector2(coming_soon_texture.Width / 2, coming_soon_texture.Height / 2))
                };
                moban_lock_button[i].Pressed += new EventHandler<TouchEventArgs>(Moban_Lock_Pressed);
                moban_lock_button[i].Released += new EventHandler<TouchEventArgs>(Moban_Lock_Released);
                moban_lock_button[i].ZIndex = 2;
                buttonLayer.AddChild(moban_lock_button[i]);

            }

            // The button's Name is the slot number as text, which Button_Moban_Released parses
            // back with int.Parse. The origin is the tile centre so that scaling to 1.2 grows the
            // icon around its middle, and the position adds the same half-size offset to cancel
            // the origin shift.
            for (int i = 0; i < loaded_machine.Count; i++)
            {
                moban_button[i] = new Button()
                {
                    Name = i.ToString(),
                    Background = moban_texture[i],
                    Origin = new Vector2(coming_soon_texture.Width / 2, coming_soon_texture.Height / 2),
                    Position = chushiPosition + iconJianPositionWidth * i + (new Vector2(coming_soon_texture.Width / 2, coming_soon_texture.Height / 2))
                };
                moban_button[i].Pressed += new EventHandler<TouchEventArgs>(Button_Moban_Pressed);
                moban_button[i].Released += new EventHandler<TouchEventArgs>(Button_Moban_Released);
                buttonLayer.AddChild(moban_button[i]);
            }

            #endregion

            #region backgroundLayer1


            // Frame image drawn over the icon strip on backgroundLayer1, with ZIndex 3.
            Label background1_label = new Label()
            {
                Name = "Background",
                Position = Vector2.Zero,
                Background = background2
            };
            backgroundLayer1.AddChild(background1_label);

            //自定义字体
            font = LoadSync<SpriteFont>("font", @"Fonts/Fangzheng_Font");

            //获取钱数的XNA精灵对象
            sizeMoney = font.MeasureString(string.Format("{0}", GameClients.GameClient.IntialUserInfo.Account)).X;

            // X = 330 - text width keeps the right edge of the number at x = 330. For a 100 px
            // wide number, the label starts at x = 230.
            Label moneyLabel = new Label()
            {
                Name = "Money",
                Position = new Vector2(315 - sizeMoney + 15, 145),
                Text = string.Format("{0}", GameClients.GameClient.IntialUserInfo.Account),
                Color = new Color(255, 246, 14),
                Font = font
            };
            labelLayer.AddChild(moneyLabel);



            #endregion

            #region loading
            // Removes the lock overlay from unlocked machines, so only locked slots keep an
            // overlay. The loop starts at 1 because slot 0 has no lock button.
            for (int i = 1; i < loaded_machine.Count; i++)
            {
                if (Config.SlotGame_Machine_Data[loaded_machine[i]].isUnlock)
                {
                    buttonLayer.RemoveChild(moban_lock_button[i]);
                }
            }
            // Only while logged in, every unlocked slot from 2 up whose resources are not yet
            // downloaded gets a loading overlay that catches taps. Its ZIndex 4 puts it above the
            // lock and the icon.
            if (GameClients.GameClient.IsConnectedLogined)
            {
                for (int i = 2; i < loaded_machine.Count; i++)
                {
                    if (Config.SlotGame_Machine_Data[loaded_machine[i]].isUnlock)
                    {
                        if (!Config.resource_download[loaded_machine[i]])
                        {
                            moban_loading_button[i] = new Button()
                            {
                                Name = "moban_loading_button" + loaded_machine[i].ToString(),
                                Background = moban_loading_texture,
                                Origin = new Vector2(coming_soon_texture.Width / 2, coming_soon_texture.Height / 2),
                                Position = chushiPosition + iconJianPositionWidth * i + (new Vector2(coming_soon_texture.Width / 2, coming_soon_texture.Height / 2)),
                            };
                            moban_loading_button[i].Pressed += new EventHandler<TouchEventArgs>(Button_Moban_Loading_Pressed);
                            moban_loading_button[i].Released += new EventHandler<TouchEventArgs>(Button_Moban_Loading_Released);
                            moban_loading_button[i].ZIndex = 4;
                            buttonLayer.AddChild(moban_loading_button[i]);
                        }
                    }
                }
                // Moves the shared cursor forward to the first slot that is unlocked and still
                // needs its resources. If no slot qualifies, the cursor ends at
                // loaded_machine.Count and no download starts.
                while (downLoadIndex >= 2 && downLoadIndex < loaded_machine.Count)
                {
                    if (Config.SlotGame_Machine_Data[loaded_machine[downLoadIndex]].isUnlock && !Config.resource_download[loaded_machine[downLoadIndex]])
                    {
                        break;
                    }
                    downLoadIndex++;
                }
                // Starts a single download for the slot under the cursor unless MobanData already
                // marks that machine as loading, which can happen when a download began on an
                // earlier visit. The current tick count is appended as a query string so each
                // request URL differs. The machine index is passed as UserState so the progress
                // and completion handlers know which MobanData entries to update.
                if (downLoadIndex >= 2 && downLoadIndex < loaded_machine.Count)
                {
                    int i = downLoadIndex;
                    if (Config.SlotGame_Machine_Data[loaded_machine[i]].isUnlock && !Config.resource_download[loaded_machine[i]] && !MobanData.isLoading[loaded_machine[i]])
                    {
                        System.Net.WebClient client = new System.Net.WebClient();
                        client.DownloadStringCompleted += new System.Net.DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
                        client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                        string url = string.Format("{0}?{1}", Config.SlotGame_Machine_Data[loaded_machine[i]].resourePath, System.DateTime.Now.Ticks);
                        client.DownloadStringAsync(new Uri(url), loaded_machine[i]);
                        MobanData.isLoading[loaded_machine[i]] = true;
                    }
                }
            }
            // Adds a progress bar under each pending slot's icon. Its drawn width is the loaded
            // percentage of the bar texture: at 40 percent and a 200 px texture, FrameSize.X is
            // 80.
            if (GameClients.GameClient.IsConnectedLogined)
            {
                for (int i = 2; i < loaded_machine.Count; i++)
                {
                    if (Config.SlotGame_Machine_Data[loaded_machine[i]].isUnlock)
                    {
                        if (!Config.resource_download[loaded_machine[i]])
                        {
                            loadSprite[i] = new RallaVia.Sprites.LoadingSprite()
                            {
                                Texture = loading_sprite_texture,
                                Position = chushiPosition + iconJianPositionWidth * i + new Vector2(98, 188),
                                FrameSize = new Point((int)(loading_sprite_texture.Width * (MobanData.loadjindu[loaded_machine[i]] / 100f)), loading_sprite_texture.Height),
                                ZIndex = 5
                            };
                            buttonLayer.AddChild(loadSprite[i]);
                        }
                    }
                }
            }

            // Shows the new-machine popup when more slots exist than the stored MachineNumber. The
            // new count is stored and saved straight away, so the popup appears once for each
            // increase.
            if (loaded_machine.Count > StateManager.Shared.Get<int>("MachineNumber"))
            {
                //有新游戏
                Popup(new TipNewMachineArrived());
                StateManager.Shared.Set<int>("MachineNumber", loaded_machine.Count);
                StateManager.Shared.Save();
            }

            // The coming-soon tile sits in the slot just after the last machine. That is why the
            // page number may go one past loaded_machine.Count.
            comesoon_button = new Button()
            {
                Name = "comesoon_label",
                Background = coming_soon_texture,

                Origin = new Vector2(coming_soon_texture.Width / 2, coming_soon_texture.Height / 2),
                Position = chushiPosition + iconJianPositionWidth * loaded_machine.Count + (new Vector2(coming_soon_texture.Width / 2, coming_soon_texture.Height / 2))
            };
            comesoon_button.Pressed += new EventHandler<TouchEventArgs>(comesoon_button_Pressed);
            comesoon_button.Released += new EventHandler<TouchEventArgs>(comesoon_button_Released);
            buttonLayer.AddChild(comesoon_button);

            // Shifts the strip from its start position to the current 1-based page. For pageNumber
            // 3 it moves left by 2 * positionPage.X.
            buttonLayer.Position += -positionPage * (Config.pageNumber - 1);
            Config.roomName = "null";
            #endregion
            GameClients.GameClient.chooseGameScreen = this;

            Config.isSociaScreen = false;
            #region 评分
            // Once the launch count reaches 5 it is clamped at 5, and the rating popup appears on
            // every such load until IsRate is set.
            if (StateManager.Shared.Get<int>("LaunchCount") >= 5)
            {
                StateManager.Shared.Set<int>("LaunchCount", 5);
                if (!StateManager.Shared.Get<bool>("IsRate"))
                {
                    Popup(new RateScreen());
                }
            }
            #endregion
            TransformMatrix = Config.MatrixDisplay;
            // Set last so that Update and HandleInput only start once every field they read has
            // been created.
            IsLoadContent_Later = true;
        }

        /// <summary>
        /// Wraps the byte array in a MemoryStream.
        /// </summary>
        Stream BytesToStream(byte[] bytes)
        {
            return new MemoryStream(bytes);
        }

        /// <summary>
        /// Reads the whole Java file in 1 MB chunks into a byte array, copying each chunk until
        /// Read returns -1. It returns null if any exception is thrown while opening or reading.
        /// </summary>
        byte[] StreamToBytes(Java.IO.File f)
        {
            try
            {
                Java.IO.InputStream stream = new Java.IO.FileInputStream(f);

                Java.IO.ByteArrayOutputStream outStream = new Java.IO.ByteArrayOutputStream(1024 * 1024);
                byte[] temp = new byte[1024 * 1024];
                int size = 0;
                while ((size = stream.Read(temp)) != -1)
                {
                    outStream.Write(temp, 0, size);
                }
                stream.Close();
                outStream.Close();
                return outStream.ToByteArray();
            }
            catch (Exception e)
            {

            }
            return null;
        }
        /// <summary>
        /// Replaces only the moban_texture array reference with Config.shave_texture. Buttons
        /// created earlier keep the Background textures they were given.
        /// </summary>
        public void SetSecordInfo()
        {
            moban_texture = Config.shave_texture;
        }

        #region 按钮响应函数（灯珠响应函数变量开头为button_）
        /// <summary>
        /// Enlarges the coming-soon tile while pressed, and the Released handler sets it back to 1.
        /// </summary>
        private void comesoon_button_Pressed(object sender, TouchEventArgs e)
        {
            comesoon_button.Scale = 1.2f;
        }

        private void comesoon_button_Released(object sender, TouchEventArgs e)
        {
            comesoon_button.Scale = 1f;
        }

        /// <summary>
        /// Acts on the slot of the visible page, pageNumber - 1, and only when no slide is running
        /// and the page is a machine rather than the coming-soon tile. If the slot's loading
        /// overlay is visible it shows TipLoading and then goes on to the lock check. A locked
        /// machine shows LevelLockScreen and stops there. Otherwise the launch countdown is started
        /// exactly as if the icon had been tapped, but without enlarging it.
        /// </summary>
        private void button_play_Released(object sender, TouchEventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            if (moveDirection == GameState.fixeded && e.NeedTrigerEvent && Config.pageNumber <= loaded_machine.Count)
            {
                if (moban_loading_button[Config.pageNumber - 1] != null && moban_loading_button[Config.pageNumber - 1].Visible)
                {
                    Popup(new TipLoading());
                }
                if (!Config.SlotGame_Machine_Data[loaded_machine[Config.pageNumber - 1]].isUnlock)
                {
                    Popup(new LevelLockScreen(Config.SlotGame_Machine_Data[loaded_machine[Config.pageNumber - 1]].machine_name));
                    return;
                }
                isIcoin[Config.pageNumber - 1] = true;   //点击，灯珠等待音效
                isTapIcoin[Config.pageNumber - 1] = true;   //灯珠响应

            }
        }

        /// <summary>
        /// Opens the payment screen, the same popup as button_purchase.
        /// </summary>
        private void button_add_Released(object sender, TouchEventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            Popup(new IAPPaymentScreen());
        }

        private void button_Set_Released(object sender, TouchEventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            Popup(new SetingScreen());
        }

        private void button_social_Released(object sender, TouchEventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            // Replaces this screen with the social home screen, unlike the popups used by the
            // other buttons.
            Navigate(new BravaRa.HomeScreen());
        }

        private void button_purchase_Released(object sender, TouchEventArgs e)
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
            Popup(new IAPPaymentScreen());
        }

        /// <summary>
        /// If no guess game is running, it needs at least one RedJewel. It spends one, marks the
        /// game as running, stops the background music and opens GuessDaXiao(true); with no jewels
        /// it opens the payment screen. If a game is already running, it reopens GuessDaXiao(false)
        /// without spending a jewel.
        /// </summary>
        private void button_game_Released(object sender, TouchEventArgs e)
        {
            if (MelralixSlotsOnline.guessGameState.isGaming == false)
            {
                if (StateManager.Shared.Get<int>("RedJewel") > 0)
                {
                    MelralixSlotsOnline.guessGameState.isGaming = true;
                    AudioManager.Current.StopSoundEffect("gameBackground");
                    StateManager.Shared.Set<int>("RedJewel", StateManager.Shared.Get<int>("RedJewel") - 1);
                    Popup(new GuessDaXiao(true));
                }
                else
                {
                    Popup(new IAPPaymentScreen());
                }
            }
            else
            {
                Popup(new GuessDaXiao(false));
            }
        }

        /// <summary>
        /// Releasing anywhere on the screen springs the strip back from an overscroll edge and
        /// clears hasGesture, which the icon handlers check to ignore taps.
        /// </summary>
        private void ChooseGameScreen_Released(object sender, TouchEventArgs e)
        {
            SpringBackAnimation();
            hasGesture = false;
        }

        #endregion

        /// <summary>
        /// Clears the global back-reference so other code stops calling into this screen once it is
        /// unloaded.
        /// </summary>
        public override void UnloadContent()
        {
            GameClients.GameClient.chooseGameScreen = null;
            base.UnloadContent();
        }
        /// <summary>
        /// Each frame: blink the light, run any pending launch, update download bars and overlays,
        /// refresh the money, run button-driven or gesture-driven slides, then let the base screen
        /// update its layers.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (!IsLoadContent_Later)
                return;
            // Swaps the light texture every 0.5 s of accumulated time, so it blinks at one change
            // per half second.
            lightTime -= (float)elapsedTime.TotalSeconds;
            if (lightTime < 0)
            {
                lightTime = 0.5f;
                if (light_label.Background == light_texture)
                {
                    light_label.Background = light_on_texture;
                }
                else
                {
                    light_label.Background = light_texture;
                }
            }
            #region tiaozhuan
            // Walks all slots with a pending tap. The shared timers are decremented once for each
            // pending slot on each frame.
            for (int i = 0; i < isIcoin.Length; i++)
            {
                if (isIcoin[i])
                {
                    tipTime1 -= (float)elapsedTime.TotalSeconds;
                    tipTime2 -= (float)elapsedTime.TotalSeconds;
                    // After 0.1 s the enlarged icon returns to scale 1.
                    if (tipTime1 < 0 && isTapIcoin[i])
                    {
                        moban_button[i].Scale = 1f;
                        isTapIcoin[i] = false;
                    }
                    // After 0.15 s the tap fires. The flag is cleared first, so the launch is
                    // tried only once for each tap.
                    if (tipTime2 < 0)
                    {
                        isIcoin[i] = false;

                        {
                            // This block has no condition, so the background music stops for every
                            // launch attempt, including attempts that do not navigate.
                            AudioManager.Current.StopSoundEffect("gameBackground");
                        }
                        // Slots from 2 up are downloadable machines and launch only when their
                        // resources are marked downloaded. Otherwise the loop continues without
                        // navigating, and the tap is dropped because its flag is already cleared.
                        if (i >= 2)
                        {
                            if (Config.resource_download[loaded_machine[i]])
                            {
                                // The reel lists and tables are cleared first, because ReadMoban
                                // fills them through ref from the machine's XML before MobanScreen
                                // is created with that machine name.
                                MobanData.JuanZhou11.Clear();
                                MobanData.JuanZhou12.Clear();
                                MobanData.JuanZhou13.Clear();
                                MobanData.JuanZhou21.Clear();
                                MobanData.JuanZhou22.Clear();
                                MobanData.JuanZhou23.Clear();
                                MobanData.JuanZhou31.Clear();
                                MobanData.JuanZhou32.Clear();
                                MobanData.JuanZhou33.Clear();
                                MobanData.Paytable.Clear();
                                MobanData.AwardTabel.Clear();
                                Readxml.ReadMoban(ref MobanData.yuansuLength,
                                    ref MobanData.maxNote, ref MobanData.JuanZhou11,
                                    ref MobanData.JuanZhou12, ref MobanData.JuanZhou13,
                                    ref MobanData.JuanZhou21, ref MobanData.JuanZhou22,
                                    ref MobanData.JuanZhou23, ref MobanData.JuanZhou31,
                                    ref MobanData.JuanZhou32, ref MobanData.JuanZhou33,
                                    ref MobanData.Paytable, ref MobanData.AwardTabel,
                                    System.IO.Path.Combine("Xml/", Config.SlotGame_Machine_Data[loaded_machine[i]].machine_name + ".xml"), true);
                                Navigate(new MobanScreen(true, Config.SlotGame_Machine_Data[loaded_machine[i]].machine_name));
                                // Stops after the first navigation, so only one machine launches
                                // per frame.
                                break;
                            }
                            continue;
                        }
                        // Slots 0 and 1 load their XML and launch without any download check.
                        MobanData.JuanZhou11.Clear();
                        MobanData.JuanZhou12.Clear();
                        MobanData.JuanZhou13.Clear();
                        MobanData.JuanZhou21.Clear();
                        MobanData.JuanZhou22.Clear();
                        MobanData.JuanZhou23.Clear();
                        MobanData.JuanZhou31.Clear();
                        MobanData.JuanZhou32.Clear();
                        MobanData.JuanZhou33.Clear();
                        MobanData.Paytable.Clear();
                        MobanData.AwardTabel.Clear();
                        Readxml.ReadMoban(ref MobanData.yuansuLength,
                            ref MobanData.maxNote, ref MobanData.JuanZhou11,
                            ref MobanData.JuanZhou12, ref MobanData.JuanZhou13,
                            ref MobanData.JuanZhou21, ref MobanData.JuanZhou22,
                            ref MobanData.JuanZhou23, ref MobanData.JuanZhou31,
                            ref MobanData.JuanZhou32, ref MobanData.JuanZhou33,
                            ref MobanData.Paytable, ref MobanData.AwardTabel,
                           "Xml/" + Config.SlotGame_Machine_Data[loaded_machine[i]].machine_name + ".xml", true);
                        Navigate(new MobanScreen(true, Config.SlotGame_Machine_Data[loaded_machine[i]].machine_name));

                    }
                }

            }
            #endregion

            #region 加载描画
            for (int i = 0; i < moban_loading_button.Length; i++)
            {
                if (loadSprite[i] != null)
                {
                    // The loading bar width follows percent/100 of the texture width, updated each
                    // frame from the shared progress list, which is kept by machine index.
                    loadSprite[i].FrameSize = new Point((int)(loading_sprite_texture.Width * (MobanData.loadjindu[loaded_machine[i]] / 100f)), loading_sprite_texture.Height);
                }
            }
            // Starts at slot 2 because only those slots can have overlays. Once MobanData reports
            // the machine's loading as finished, its overlay and bar are hidden rather than
            // removed.
            for (int i = 2; i < moban_loading_button.Length; i++)
            {
                if (!MobanData.loadingVisible[loaded_machine[i]])
                {
                    if (moban_loading_button[i] != null)
                        moban_loading_button[i].Visible = false;
                    if (loadSprite[i] != null)
                        loadSprite[i].Visible = false;
                }
            }
            #endregion

            #region GetMoneyFromServer

            // Another part of the program can set this flag to force an immediate refresh of the
            // money label; it is cleared after use.
            if (Config.chooseScreenMoneyShuaxin)
            {
                //获取钱数的XNA精灵对象
                sizeMoney = font.MeasureString(string.Format("{0}", GameClients.GameClient.IntialUserInfo.Account)).X;

                labelLayer.GetChild<Label>("Money").Text = GameClients.GameClient.IntialUserInfo.Account.ToString();//刷新钱数
                labelLayer.GetChild<Label>("Money").Position = new Vector2(315 - sizeMoney + 15, 145);//刷新钱数显示位置
                Config.chooseScreenMoneyShuaxin = false;
            }
            #endregion

            #region 
            // A button-driven slide to Config.chooseWhichPage runs separately from the gesture
            // slide below.
            if (move_button_isclick == true)
            {
                Move_button(elapsedTime);
            }
            // Each frame the strip covers 8 * dt of the remaining distance to its target page. At
            // 60 fps that is about 13 percent, so 430 px left moves about 57 px on the first
            // frame. Within 5 px it snaps exactly to the target and marks the slide finished,
            // which re-enables taps and gestures.
            switch (moveDirection)
            {
                case GameState.right:
                case GameState.left:
                    buttonLayer.Position += (-(Config.pageNumber - 1) * positionPage - buttonLayer.Position) * (float)elapsedTime.TotalSeconds * 8;
                    if (Math.Abs(-(Config.pageNumber - 1) * positionPage.X - buttonLayer.Position.X) < 5)
                    {
                        buttonLayer.Position = -(Config.pageNumber - 1) * positionPage;
                        moveDirection = GameState.fixeded;
                    }
                    break;
            }
            #endregion
            // The money label is rewritten and re-aligned every frame from the current account
            // value.
            if (GameClients.GameClient.IntialUserInfo != null)
            {
                setMoney(GameClients.GameClient.IntialUserInfo.Account);
            }
            base.Update(elapsedTime, totalTime);
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
        #region 重写 HandleInput 函数
        /// <summary>
        /// Only the first queued gesture is used. Page changes set moveDirection and
        /// Config.pageNumber, and Update then animates buttonLayer toward the new page.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            if (!IsLoadContent_Later)
                return false;
            //手势
            if (input.Gestures.Count > 0)
            {
                var gesture = input.Gestures[0];
                var delta = gesture.Delta;
                switch (gesture.GestureType)
                {
                    // A flick is ignored while a slide is running. A leftward flick (negative
                    // delta X) moves to the next page, up to loaded_machine.Count + 1, the
                    // coming-soon tile: with 4 machines, page 4 may move to 5, but page 5 stays. A
                    // rightward flick moves back, down to page 1.
                    case GestureType.Flick:
                        if (moveDirection != GameState.fixeded)
                            break;
                        if (delta.X < 0)
                        {
                            if (Config.pageNumber > loaded_machine.Count)
                            {
                                break;
                            }
                            moveDirection = GameState.right;
                            Config.pageNumber++;

                        }
                        else if (delta.X > 0)
                        {
                            if (Config.pageNumber <= 1)
                                break;
                            moveDirection = GameState.left;
                            Config.pageNumber--;


                        }
                        break;

                    // A drag follows the same page rules as a flick. Because moveDirection stops
                    // being fixeded after the first step, a continuing drag changes the page only
                    // once per slide.
                    case GestureType.HorizontalDrag:
                        if (moveDirection == GameState.fixeded)
                        {
                            if (delta.X < 0)
                            {
                                if (Config.pageNumber <= loaded_machine.Count)
                                {
                                    moveDirection = GameState.right;
                                    Config.pageNumber++;
                                }

                            }
                            else if (delta.X > 0)
                            {
                                if (Config.pageNumber <= 1)
                                    break;
                                moveDirection = GameState.left;
                                Config.pageNumber--;
                            }
                        }
                        break;
                }
            }
            return base.HandleInput(input);
        }
        #endregion

        /// <summary>
        /// The back key asks for confirmation through QuitGameScreen instead of leaving directly.
        /// </summary>
        private void ChooseGame_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Popup(new QuitGameScreen());
        }

        void Button_Moban_Pressed(object sender, TouchEventArgs e)
        {

        }
        /// <summary>
        /// Handles taps on a machine icon only when no slide or gesture is active. It reads the
        /// slot from the button Name, plays the click if sounds are on, enlarges the icon to 1.2
        /// and starts the launch countdown that Update finishes.
        /// </summary>
        void Button_Moban_Released(object sender, TouchEventArgs e)
        {
            if (moveDirection == GameState.fixeded && e.NeedTrigerEvent)
            {
                if (hasGesture)
                    return;
                int index = int.Parse((sender as Button).Name);
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                {
                    AudioManager.Current.PlaySoundEffect("button_click");
                }
                isIcoin[index] = true;   //点击，灯珠等待音效
                isTapIcoin[index] = true;   //灯珠响应
                (sender as Button).Scale = 1.2f;
            }
        }
        void Button_Moban_Loading_Pressed(object sender, TouchEventArgs e)
        {

        }
        /// <summary>
        /// Taps on a machine that is still downloading only show the TipLoading popup.
        /// </summary>
        void Button_Moban_Loading_Released(object sender, TouchEventArgs e)
        {
            if (moveDirection == GameState.fixeded && e.NeedTrigerEvent)
            {
                if (hasGesture)
                    return;
                Popup(new TipLoading());
            }
        }

        private void Button_Change_Released(object sender, EventArgs e)
        {
            Navigate(new BravaRa.HomeScreen());
        }

        void Moban_Lock_Pressed(object sender, TouchEventArgs e)
        {

        }
        /// <summary>
        /// Strips the four-character "lock" prefix to get the slot, so "lock3" gives slot 3. It
        /// then shows the lock popup for that slot's machine.
        /// </summary>
        void Moban_Lock_Released(object sender, TouchEventArgs e)
        {
            if (moveDirection == GameState.fixeded && e.NeedTrigerEvent)
            {
                if (hasGesture)
                    return;
                int index = int.Parse((sender as Button).Name.Substring(4, (sender as Button).Name.Length - 4));
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                {
                    AudioManager.Current.PlaySoundEffect("button_click");
                }
                Popup(new LevelLockScreen(Config.SlotGame_Machine_Data[loaded_machine[index]].machine_name));
            }
        }
        void getPurchase(bool status, int count)
        {
        }

        bool HavLocalPurchasedPropertys()
        {
            return false;
        }

        /// <summary>
        /// Static slot cursor for the download chain, shared by all instances of this screen.
        /// LoadContent resets it to 2, and each successful download moves it past finished or
        /// locked slots.
        /// </summary>
        private static int downLoadIndex = 2;
        #region loadImg
        //加载图片
        private static int downLoadStringIndex = 2;
        /// <summary>
        /// Unzips the downloaded stream into "Resource", then loads the machine's icon PNG from
        /// isolated storage into moban_texture. Here UserState is read as the slot number.
        /// </summary>
        private void client_OpenReadCompleted(object sender, System.Net.OpenReadCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                AEMobile.Android.GameFramework.Compress.Unzip(e.Result, "Resource");
                IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication(); //获取本地文件库
                using (IsolatedStorageFileStream writeFile = new IsolatedStorageFileStream(Path.Combine(resourcePath, "icon_" + Config.SlotGame_Machine_Data[loaded_machine[(int)e.UserState]].machine_name, "icon_" + Config.SlotGame_Machine_Data[loaded_machine[(int)e.UserState]].machine_name + ".png"), FileMode.Open, iso))
                {
                    moban_texture[(int)e.UserState] = Texture2D.FromStream((Context as AEMobile.Android.GameFramework.AEGame).GraphicsDevice, writeFile);
                }
            }
        }
        /// <summary>
        /// Stores the reported percentage under the machine index that was passed as UserState.
        /// Update reads it every frame to size the progress bar.
        /// </summary>
        void client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            MobanData.loadjindu[(int)e.UserState] = e.ProgressPercentage;
        }
        /// <summary>
        /// On success the payload text is decrypted, unzipped into "Resource", and the machine is
        /// marked as done and no longer loading. The cursor then moves to the next eligible slot
        /// and that slot's download starts, so downloads run strictly one after another.
        /// </summary>
        void client_DownloadStringCompleted(object sender, System.Net.DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                #region 方式一，直接下载解压字符串
                try
                {
                    byte[] result = MelralixSlotsOnline.Decrypt("asixteenbyteskey", e.Result);
                    AEMobile.Android.GameFramework.Compress.Unzip(result, "Resource");
                    MobanData.isLoading[(int)e.UserState] = false;
                    MobanData.loadingVisible[(int)e.UserState] = false;
                    Config.resource_download[(int)e.UserState] = true;
                    // The finished slot is passed first, then slots that are locked or already
                    // downloaded are skipped.
                    downLoadIndex++;
                    while (downLoadIndex >= 2 && downLoadIndex < loaded_machine.Count)
                    {
                        if (Config.SlotGame_Machine_Data[loaded_machine[downLoadIndex]].isUnlock && !Config.resource_download[loaded_machine[downLoadIndex]])
                        {
                            break;
                        }
                        downLoadIndex++;
                    }
                    if (downLoadIndex >= 2 && downLoadIndex < loaded_machine.Count)
                    {
                        int i = downLoadIndex;
                        if (Config.SlotGame_Machine_Data[loaded_machine[i]].isUnlock && !Config.resource_download[loaded_machine[i]] && !MobanData.isLoading[loaded_machine[i]])
                        {
                            System.Net.WebClient client = new System.Net.WebClient();
                            client.DownloadStringCompleted += new System.Net.DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
                            client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                            string url = string.Format("{0}?{1}", Config.SlotGame_Machine_Data[loaded_machine[i]].resourePath, System.DateTime.Now.Ticks);
                            client.DownloadStringAsync(new Uri(url), loaded_machine[i]);
                            MobanData.isLoading[loaded_machine[i]] = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    //刷新失败
                    if (!Config.resource_download[(int)e.UserState])
                    {
                        Popup(new TipReloadScreen());
                        System.Net.WebClient client = new System.Net.WebClient();
                        client.DownloadStringCompleted += new System.Net.DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
                        client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                        string url = string.Format("{0}?{1}", Config.SlotGame_Machine_Data[(int)e.UserState].resourePath, System.DateTime.Now.Ticks);
                        client.DownloadStringAsync(new Uri(url), (int)e.UserState);
                        MobanData.loadjindu[(int)e.UserState] = 0;
                    }
                }
                #endregion

            }
            else
            {
                // On a network error the loading mark is cleared so a later LoadContent_Later can
                // start this machine again. The alert appears only when Config.istishiNonetwork is
                // set and no Guide dialog is already showing.
                MobanData.isLoading[(int)e.UserState] = false;
                if (Config.istishiNonetwork)
                {
                    if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
                    {
                        var builder = new Android.App.AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                        builder.SetTitle("NO NETWORK");
                        builder.SetMessage("Oops! Downloading the machince failed, please try again later.");

                        builder.SetPositiveButton("OK", OkClicked);
                        builder.Show();
                    }
                }
            }
        }

        /// <summary>
        /// OK handler for the no-network alert; it does nothing beyond closing the dialog.
        /// </summary>
        private void OkClicked(object sender, Android.Content.DialogClickEventArgs e)
        {

        }

        /// <summary>
        /// Deletes a storage folder depth-first: first its files, then each subfolder by recursion,
        /// then the now-empty folder itself. The root must exist in the store.
        /// </summary>
        private void DeleteDirectory(IsolatedStorageFile iso, string root)
        {
            foreach (var v in iso.GetFileNames(root + "/*"))
            {
                iso.DeleteFile(root + "/" + v);
            }
            foreach (var v in iso.GetDirectoryNames(root + "/*"))
            {
                DeleteDirectory(iso, root + "/" + v + "/");
            }
            iso.DeleteDirectory(root);
        }
        /// <summary>
        /// 本地已有文件路径
        /// </summary>
        /// <param name="URL"> 下载URL</param>
        /// <param name="Filename">压缩包路径</param>
        /// <param name="i">下载的机器序号</param>
        // 下载大文件
        public void DownFile(string URL, string Filename, int i)
        {
            // If the file already exists, the download resumes from its current length; otherwise
            // a new empty file is created.
            IsolatedStorageFileStream fs;
            long tempFile = 0;
            if (IsolatedStorageFile.GetUserStoreForApplication().FileExists(Filename))
            {
                fs = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(Filename, FileMode.Open);
                tempFile = fs.Length;	//文件已经存在的字节数
                // Seeking forward by the file length from position 0 leaves the stream at the end,
                // so new bytes are appended after the part already saved.
                fs.Seek(tempFile, SeekOrigin.Current);
            }
            else
            {
                fs = IsolatedStorageFile.GetUserStoreForApplication().CreateFile(Filename);
                tempFile = 0;
            }
            try
            {
                HttpWebRequest request = System.Net.WebRequest.CreateHttp(URL);//URL将stirng变成URL格式
                // A Range header of "bytes=<existing length>-" asks the server only for the bytes
                // not yet saved.
                if (tempFile > 0)	//Range：根据文件的大小确定下载的范围，实现暂停功能
                {
                    request.Headers["Range"] = "bytes=" + tempFile + "-";
                }
                // The response is handled on the async callback, so all file writing, progress
                // updates and retries happen off the caller's thread.
                request.BeginGetResponse((IAsyncResult a) =>
                {
                    WebResponse response = request.EndGetResponse(a);

                    // ContentLength covers only the requested remainder, so adding the saved
                    // length gives the full size. For example, 1500 remaining plus 500 saved gives
                    // 2000.
                    long totalBytes = response.ContentLength + fs.Length;	//图片大小

                    Stream st = response.GetResponseStream();

                    long responseLength = fs.Length;	//图片已下载数量

                    byte[] b = new byte[1024];

                    int osize = st.Read(b, 0, b.Length);
                    // Progress as a whole percentage of the full size: 500 of 2000 bytes gives 25.
                    MobanData.loadjindu[i] = (int)fs.Length * 100 / (int)totalBytes;
                    while (osize > 0)
                    {
                        responseLength = osize + responseLength;

                        fs.Write(b, 0, osize);

                        MobanData.loadjindu[i] = (int)fs.Length * 100 / (int)totalBytes;

                        osize = st.Read(b, 0, b.Length);
                    }
                    // If the stream ended more than 1 KB short of the expected total, both streams
                    // are closed and DownFile is called again with the machine's resoucePath and
                    // the file name "ET", continuing from whatever is saved there.
                    if (totalBytes - responseLength > 1024)
                    {
                        st.Close();
                        fs.Close();
                        DownFile(MobanData.machine[i].resoucePath, "ET", i);
                    }
                    else
                    {
                        //图片下载完成后解压图片
                        try
                        {
                            string ss;
                            // The saved file holds text. It is read from the start, decrypted, and
                            // unzipped into "Resource". The machine is then marked as no longer
                            // loading or needing an update, the machine list is persisted, and the
                            // downloaded file is deleted.
                            using (Stream fileStream = fs)
                            {
                                fs.Seek(0, SeekOrigin.Begin);//将流的总指针移到流的起点以从文件获取流
                                using (StreamReader reader = new StreamReader(fileStream))
                                {
                                    ss = reader.ReadToEnd();
                                    ss.Trim();
                                }
                            }
                            byte[] result = MelralixSlotsOnline.Decrypt("asixteenbyteskey", ss);
                            AEMobile.Android.GameFramework.Compress.Unzip(result, "Resource");//zip解码
                            fs.Close();
                            st.Close();
                            MobanData.loadingVisible[i] = false;
                            MobanData.isLoading[i] = false;
                            MobanData.IsNeedUpdate[i] = false;
                            MobanData.IsCompleteUpdate[i] = true;
                            StateManager.Shared.Set<List<Machine>>("Machine", MobanData.machine);
                            StateManager.Shared.Save();
                            IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();
                            iso.DeleteFile(Filename);
                        }
                        catch (Exception ex)
                        {
                            fs.Close();
                            st.Close();
                            IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication(); //获取本地文件库

                            iso.DeleteFile(Filename);
                            Popup(new TipReloadScreen());
                            MobanData.loadjindu[i] = 0;
                            DownFile(MobanData.machine[i].resoucePath, "ET", i);

                        }
                    }
                    return;
                },
                    null);
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
        /// <summary>
        /// Clamps the strip's vertical position to within shoushiyidongfanwei px beyond its edges.
        /// With Height 800 and no header, Y below -30 is set to -30 and Y above 30 is set to 30.
        /// Being above headerHeight sets overTop. Clamping also resets X to 0. It returns true only
        /// when a clamp happened.
        /// </summary>
        private bool LimitScrollBoundary()
        {
            #region 第一版滑动边界设定，无回弹效果

            if (buttonLayer.Position.Y + buttonLayer.Height < 800 - shoushiyidongfanwei)
            {
                buttonLayer.Position = new Vector2(0, 800 - shoushiyidongfanwei - buttonLayer.Height);
                return true;
            }
            if (buttonLayer.Position.Y > headerHeight + shoushiyidongfanwei)
            {
                buttonLayer.Position = new Vector2(0, headerHeight + shoushiyidongfanwei);
                return true;
            }
            if (buttonLayer.Position.Y < headerHeight)
            {
                overTop = true;
            }
            #endregion

            return false;

        }
        /// <summary>
        /// 滑动界面回弹效果
        /// </summary>
        private void SpringBackAnimation()
        {
            // Springs back only when the strip rests exactly on one of the clamp positions. In 100
            // ms it moves to the true edge: from Y = -30 to Y = 0 at the bottom, or to
            // headerHeight at the top, where completion clears overTop.
            if (buttonLayer.Position.Y + buttonLayer.Height == 800 - shoushiyidongfanwei)
            {
                buttonLayer.ApplyEffects(new AEMoveToEffect(TimeSpan.FromMilliseconds(100), new Vector2(0, 800 - buttonLayer.Height)));
                return;
            }
            else if (buttonLayer.Position.Y == headerHeight + shoushiyidongfanwei)
            {
                buttonLayer.ApplyEffects(new AEMoveToEffect(TimeSpan.FromMilliseconds(100), new Vector2(0, headerHeight)) { Completed = () => { overTop = false; } });
                return;
            }

        }
        /// <summary>
        /// Moves the strip horizontally toward X = -860 * (chooseWhichPage - 1), two icon widths
        /// per page, at 860 / 0.2 = 4300 px per second. Once it reaches or passes the target it
        /// snaps exactly onto it and clears move_button_isclick, which stops Update from calling
        /// this.
        /// </summary>
        private void Move_button(TimeSpan e)
        {
            switch (move_button_direction)
            {
                case "left":
                    {
                        if (buttonLayer.Position.X < -2 * iconJianPositionWidth.X * (Config.chooseWhichPage - 1))
                        {
                            buttonLayer.Position += iconJianPositionWidth * 2 / 0.2f * (float)e.TotalSeconds;
                        }
                        if (buttonLayer.Position.X >= -2 * iconJianPositionWidth.X * (Config.chooseWhichPage - 1))
                        {
                            buttonLayer.Position = -2 * iconJianPositionWidth * (Config.chooseWhichPage - 1);
                            move_button_isclick = false;
                        }
                        break;
                    }
                case "right":
                    {
                        if (buttonLayer.Position.X > -2 * iconJianPositionWidth.X * (Config.chooseWhichPage - 1))
                        {
                            buttonLayer.Position -= iconJianPositionWidth * 2 / 0.2f * (float)e.TotalSeconds;
                        }
                        if (buttonLayer.Position.X <= -2 * iconJianPositionWidth.X * (Config.chooseWhichPage - 1))
                        {
                            buttonLayer.Position = -2 * iconJianPositionWidth * (Config.chooseWhichPage - 1);
                            move_button_isclick = false;
                        }
                        break;
                    }

            }

        }
        /// <summary>
        /// Loads the font again if it is missing, then writes the amount and right-aligns the label
        /// so its right edge stays at x = 330. It needs the "Money" label created in
        /// LoadContent_Later.
        /// </summary>
        public void setMoney(long money)
        {
            if (font == null)
            {
                font = LoadSync<SpriteFont>("font", @"Fonts/Fangzheng_Font");
            }
            //获取钱数的XNA精灵对象
            sizeMoney = font.MeasureString(string.Format("{0}", money)).X;

            labelLayer.GetChild<Label>("Money").Text = money.ToString();//刷新钱数
            labelLayer.GetChild<Label>("Money").Position = new Vector2(315 - sizeMoney + 15, 145);//刷新钱数显示位置
        }
    }
}
