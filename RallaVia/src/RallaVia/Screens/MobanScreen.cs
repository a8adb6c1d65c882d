/*
 * Runs one three-reel slot machine whose assets, layout and odds come from MobanData, for the
 * machine named in the constructor. LoadContent builds the layered backgrounds, buttons, value
 * labels, three JuanZhouSprite columns and a 40-lamp border, restores any saved GamePlayState, and
 * enters the game client's room when logged in. A spin press updates the Money display, sends a
 * spin request through Config.gameClient and waits; when AcceptedRearrangeYuanSuAndResult is
 * called with the symbols, win and per-line types, Update stops the columns one after another,
 * highlights matching paylines through Bright and, once all three have settled, pays out wins,
 * free spins and statistics. The Money, Win and jackpot labels count toward new values in timed
 * steps, and the screen saves its state to StateManager before several popups so that
 * RecoverGameState can rebuild it on the next load.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using AEMobile.Android.GameFramework.XNA.Graphics;
using RallaVia;
using RallaVia.Share;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RallaVia.Sprites;
using RallaVia.State;
using BravaRa;
using Slots.paytable;
using RallaVia.GameClients;

namespace RallaVia.Screens
{
    /// <summary>
    /// Screen state lives in fields because Update, the button handlers and the public methods
    /// called from outside share it between frames. isSpin, isAcceptedResult, stopSpin, the
    /// spinColumn flags and the jitter counters together form the spin sequence, and SaveGameState
    /// copies each of them so that RecoverGameState can resume a spin that was interrupted partway
    /// through.
    /// </summary>
    public class MobanScreen : GameScreen
    {
        //用于存储背景
        Texture2D background1_texture;
        Texture2D background2_texture;
        Texture2D background3_texture;
        Texture2D spin_texture;                                              //spin按钮显示图片
        Texture2D spin_on_texture;                                           //spin按钮按下后显示的图片
        Texture2D note_texture;                                              //note按钮显示图片
        Texture2D note_on_texture;                                           //note按钮按下后显示的图片
        /// <summary>
        /// The machine named "et" loads the camera pair from the shared Textures folder; every
        /// other machine loads it from its own folder. camera_button shows camera_on_texture
        /// through BackgroundOn rather than through a Pressed handler that swaps Background.
        /// </summary>
        Texture2D camera_texture;
        Texture2D camera_on_texture;
        Button camera_button;

        /// <summary>
        /// Loaded only when MobanData.IsHaveJackPot is set, so they stay null on machines without a
        /// jackpot. After a jackpot result, Update swaps jackpot_label between these two every
        /// jackpot_bianhua_time seconds.
        /// </summary>
        Texture2D jackpot_texture;
        Texture2D jackpot_on_texture;
        Texture2D max_texture;                                               //最大赌本按钮显示图片
        Texture2D max_on_texture;                                            //最大赌本按钮按下后的图片
        Texture2D line_texture;                                              //赌线图片
        Texture2D line_hua_texture;                                          //赌线被选择后所显示的划线图片
        /// <summary>
        /// Shown on line_button between its Pressed and Released handlers. The other *_on textures
        /// follow the same swap: set on press, restored on release.
        /// </summary>
        Texture2D line_on_texture;
        Texture2D menu_texture;
        Texture2D menu_on_texture;
        Texture2D paytable_texture;
        Texture2D paytable_on_texture;

        /// <summary>
        /// background_freespin_texture sits behind the remaining free-spin count. The Light_* and
        /// light_* textures after it are loaded only for the MobanData.lightType that uses them;
        /// the rest stay null.
        /// </summary>
        Texture2D background_freespin_texture;
        Texture2D Light_Big_Blue_texture;
        Texture2D Light_Big_Green_texture;
        Texture2D Light_Big_Red_texture;
        Texture2D Light_Big_Yellow_texture;
        Texture2D light_small_yellow_texture;
        Texture2D light_left_texture;
        Texture2D light_right_texture;
        /// <summary>
        /// Extra payline overlays. Draw adds line_four when line is 4, and both overlays when line
        /// is 5, on top of the three horizontal line_hua strips.
        /// </summary>
        Texture2D line_four_texture;
        Texture2D line_five_texture;

        /// <summary>
        /// Light type 3 uses these in pairs. Each *_an texture goes into lightSprites_an on
        /// lightLayerAn (ZIndex 5), and the matching *_liang texture goes into lightSprites on
        /// lightLayer (ZIndex 6) at the same position, so a hidden lightSprites entry leaves the
        /// dim lamp below it in place.
        /// </summary>
        Texture2D small_light_an;
        Texture2D small_light_liang;
        Texture2D light_1_shang_an;
        Texture2D light_1_shang_liang;
        Texture2D light_2_shang_an;
        Texture2D light_2_shang_liang;
        Texture2D light_1_xia_an;
        Texture2D light_1_xia_liang;
        Texture2D light_2_xia_an;
        Texture2D light_2_xia_liang;


        /// <summary>
        /// font renders the Money, NoteNumber, Win, NoteLine and LineNumber labels and the jackpot
        /// digits. Its measured string widths drive the right alignment of those labels.
        /// </summary>
        SpriteFont font;
        SpriteFont jackpot_number_font;
        /// <summary>
        /// Scratch width reused by both jackpot labels. Each label is placed at x = 420 minus the
        /// width of its current text, so the text ends at 420 whatever its length.
        /// </summary>
        float jackpot_number_font_width = 0;
        float sizeWin;                                                          //字体宽
        /// <summary>
        /// Last measured widths of the Money, NoteLine and NoteNumber strings. These labels are
        /// right-aligned by subtracting the widths from fixed anchors (415, 280 and 120); for
        /// example, a Money text 90 wide starts at x = 325.
        /// </summary>
        float sizeMoney;
        float sizeNoteLine;
        float sizeNote;
        Texture2D[] yuansu_texture = new Texture2D[MobanData.yuansuLength];      //存储原素图片
        Texture2D[] yuansu_m_texture = new Texture2D[MobanData.yuansuLength];    //存储原素模糊图片
        Texture2D[] yuansu_s_texture = new Texture2D[MobanData.yuansuLength];    //存储原素高亮图片


        /// <summary>
        /// One sprite strip per reel column, each yuansuLength sprites long. Sprite 1 is aligned to
        /// the middle row, and the result array, Bright and Draw treat sprite 2 as the top row and
        /// sprite 0 as the bottom row. Sprites 3 and above get random symbols and only fill the
        /// strip while it scrolls.
        /// </summary>
        JuanZhouSprite[] ZhuandongJuanzhou1 = new JuanZhouSprite[MobanData.yuansuLength];
        JuanZhouSprite[] ZhuandongJuanzhou2 = new JuanZhouSprite[MobanData.yuansuLength];
        JuanZhouSprite[] ZhuandongJuanzhou3 = new JuanZhouSprite[MobanData.yuansuLength];

        Button spin_button;                                                      //spin按钮
        Button note_button;                                                      //note 累加按钮
        Button max_button;                                                       //最大赌本按钮
        Button paytable_button;                                                  //最大额度查看按钮
        Button menu_button;                                                      //菜单按钮
        Button line_button;

        /// <summary>
        /// Created only when MobanData.IsHaveJackPot is set. jackpot_wenzi_label shows status text
        /// (CONNECTING... or NO NETWORK) until a jackpot value arrives; jackpot_number_label then
        /// replaces it.
        /// </summary>
        Label jackpot_label;
        Label jackpot_number_label;
        Label jackpot_wenzi_label;
        Label Label_Money;
        bool isSpin;                                                              //是否摇动转盘
        /// <summary>
        /// Match evaluator. Bright passes it three symbol IDs plus the stake and highlights the
        /// column indexes it returns; AutomticSpin fills its value list and reads GetMatching and
        /// GetMatchingAward instead.
        /// </summary>
        PaytableYunSuan paytableyunsuan;
        int freeSpin;                                                             //用于存储当前具有free spin的数目
        bool isClickPaytable;                                                    //用于确立是否点击paytable button
        bool isClickMenu;                                                        //用于确立是否点击menu button
        long win;                                                                 //获胜金额
        /// <summary>
        /// Win of the current result, held apart from the account. AcceptedRearrangeYuanSuAndResult
        /// sets it; when a Money count finishes, the label shows the account minus this value. It
        /// returns to 0 at the start of each spin and after the result is paid out.
        /// </summary>
        long moneyWin;
        /// <summary>
        /// 修复金额变化
        /// </summary>
        long baseValue;
        /// <summary>
        /// Signed change still to show on the Money label, applied one unit per 0.1 s tick starting
        /// from baseValue. For example, a stake of 1500 starts at -1500 with unit 100.
        /// </summary>
        long amount;
        long unit;
        /// <summary>
        /// Money value to show when a stake-deduction count ends while isEndAmount is set and no
        /// result has arrived yet. It is the account minus noteLine, taken when spin is pressed.
        /// </summary>
        long endAmount;
        bool isEndAmount;
        /// <summary>
        /// Win-label counterparts of baseValue, amount and unit. WinChangeEffect consumes them from
        /// the same 0.1 s ticker.
        /// </summary>
        long baseValueWin;
        long amountWin;
        long unitWin;
        /// <summary>
        /// Gates for the Money and Win count effects. Each is cleared when its count finishes or
        /// when less than one step remains.
        /// </summary>
        bool isMoneyChangeEffect;
        bool isWinChangeEffect;



        /// <summary>
        /// Set by VisibleJackpot while jackpot_number_label counts up one unit per tick toward
        /// topJackpotNumber.
        /// </summary>
        bool isJackpotNumberEffect;


        long baseJackpotNumber; //上个jackpot数字
        long topJackpotNumber; //新的jackpot数字
        int stopSpin;//已经停止了的数量
        int winGold;//膜拜和copy膜拜得总金币
        int winGoldPerLine;//赢得获胜线上的
        /// <summary>
        /// Flags for timed award phases. Update clears each one after its duration
        /// (awardEffectScreen, bigAwardEffect or awardwin) runs out, then restores that duration
        /// for the next use.
        /// </summary>
        bool isAwardEffectScreen;
        bool isBigAwardEffect;
        bool isAwardwin;
        /// <summary>
        /// Reset when each result is paid out. Result types 17 to 20 (and AutomticSpin's bonus
        /// cases) set them, and isWinFreeSpin opens the free-spin AwardEffectScreen.
        /// </summary>
        bool isWinFreeSpin;
        int winFreespinNumber;
        bool isWinJackPot;
        /// <summary>
        /// isFlashingEffect makes Update alternate the reels between normal textures and Bright()
        /// highlighting every FlashingTime seconds; isBright records which half of that cycle was
        /// applied last.
        /// </summary>
        bool isFlashingEffect;
        bool isBright;
        /// <summary>
        /// While isAwardLight is set, the border lamps blink all on and all off every 0.5 s instead
        /// of running the chase driven by isPlayLight1 and lightNumber.
        /// </summary>
        bool isAwardLight;
        bool isCurrentFree;
        /// <summary>
        /// True once column N has stopped in the current spin. Bright feeds 99 instead of a symbol
        /// ID for columns still moving, and the flag stops a column from being stopped twice.
        /// </summary>
        bool spinColumn1;
        bool spinColumn2;
        bool spinColumn3;
        /// <summary>
        /// Bounce countdowns. A stopping column starts at 11 and stopJitterEffect uses one step per
        /// Update; the jitterNumber flags stay set until the count reaches 0 and the column is
        /// realigned, and payout waits for all three to clear.
        /// </summary>
        int JitterNumber1;
        int JitterNumber2;
        int JitterNumber3;
        bool jitterNumberOne;
        bool jitterNumberTwo;
        bool jitterNumberThree;
        bool isBrokeSave;
        bool isBroke;
        /// <summary>
        /// Position of the chase in the 40-lamp ring, from 0 to 39. It is set back to 0 whenever a
        /// button press or a spin stops the light show.
        /// </summary>
        int lightNumber;
        /// <summary>
        /// False from the moment a spin request is sent until AcceptedRearrangeYuanSuAndResult
        /// delivers the symbols. The column stop timers run only while it is true; while it is
        /// false during a spin, Update counts down the 10-second wait.
        /// </summary>
        bool isAcceptedResult;

        /// <summary>
        /// Each layer has a fixed ZIndex. The reels on yuansuLayer (2) sit between background1Layer
        /// (1) and background2Layer (3); the free-spin badge (11) and its count (12) have the
        /// highest values.
        /// </summary>
        Layer background1Layer = new Layer() { ZIndex = 1 };
        Layer yuansuLayer = new Layer() { ZIndex = 2 };
        Layer background2Layer = new Layer() { ZIndex = 3 };
        Layer background3Layer = new Layer() { ZIndex = 7 };
        Layer buttonLayer = new Layer() { ZIndex = 4 };
        Layer labelLayer = new Layer() { ZIndex = 4 };
        Layer messageLayer = new Layer() { ZIndex = 12 };
        Layer bgfreespinLayer = new Layer() { ZIndex = 11 };
        Layer lightLayer = new Layer() { ZIndex = 6 };       
        Layer lightLayerAn = new Layer(){ ZIndex = 5};


        float jackpot_bianhua_time = 0.5f;//jackpot文字title停留时间

        float textureHeight = 90;   //转动原素宽度
        float textureWidth = 160;     //转动原素长度
        float textureTopX = 4;            //转动原素左边距
        float textureTopY = 155;         //转动原素上边距
        float space = 156; //元素间间距
        float space1 = 12;   //图片直接上下距离，为$号高度
        Vector2 speed = new Vector2(0, 70);//原素移动速度
        float tanchukangJiangeTime = 0.3f; //用于设置管理菜单等的操作后待延时操作
        float moneyfloat = 0.1f; //数字变换时间

        /// <summary>
        /// Time stamp of the last paid-out spin. It is stored as LastRecordTime and decides whether
        /// the daily counters are reset or added to.
        /// </summary>
        DateTime currentTime = new DateTime();

        float spintime1 = 1.2f;                                                 //用于控制容器1中图片滚动时间
        float spintime2 = 1.8f;                                                 //控制容器2中滚动时间
        float spintime3 = 2.5f;                                                 //控制容器3中滚动时间
        /// <summary>
        /// The per-line stake starts at MobanData.maxNote on MobanData.maxLine lines, so noteLine
        /// begins as their product. RecoverGameState may replace all three from a saved state.
        /// </summary>
        int note = MobanData.maxNote;                                                             //赌本
        int noteLine = MobanData.maxLine * MobanData.maxNote;                                                       //总赌本
        int line = MobanData.maxLine;                                                             //赌线
        int changeMoney = 10;                                                       //记录数字变化次数
        int changeWin = 10;
        long jackpotNumberUnit = 1;
        /// <summary>
        /// Upper limit on single-unit jackpot steps. VisibleJackpotEffect snaps to topJackpotNumber
        /// when it reaches 0.
        /// </summary>
        int changeJackpotNumber = 240;
        /// <summary>
        /// jackpotnumberEffectTime is the live countdown, and jackpotnumberEffectTime1 is the
        /// interval it is reloaded with. VisibleJackpot sets that interval so a full count takes
        /// about 8 seconds.
        /// </summary>
        float jackpotnumberEffectTime = 0.1f;
        float jackpotnumberEffectTime1 = 0.1f;
        float awardEffectScreen = 5.0f;//奖屏动画相关     
        float bigAwardEffect = 9.0f;//大奖屏动画相关
        float awardwin = 1.5f;//飞钱屏动画相关
        /// <summary>
        /// Half-period of the win flash. Update switches between normal and highlighted reels each
        /// time this drops below zero, then reloads it with 0.5.
        /// </summary>
        float FlashingTime = 0.5f;
        /// <summary>
        /// Bright lamps of the 40-position border ring. For light type 3, lightSprites_an holds the
        /// dim lamp at the same index and position.
        /// </summary>
        LightSprite[] lightSprites = new LightSprite[40];
        LightSprite[] lightSprites_an = new LightSprite[40];
        /// <summary>
        /// isPlayLight comes from the constructor and decides whether the chase and its looping
        /// sound start on load. isPlayLight1 keeps the chase running until a button press or a spin
        /// clears it.
        /// </summary>
        bool isPlayLight = true;
        bool isPlayLight1 = true;
        /// <summary>
        /// Step period of the lamp chase (0.02 s) and blink period of the award lamps (0.5 s).
        /// isAllBright holds which blink state comes next.
        /// </summary>
        float lightTime = .02f;
        float awardLightTime = .5f;
        bool isAllBright = true;
        float freespinjiangeTime = 3f; //当剩余freespin时间
        string machineName;
        /// <summary>
        /// Last tap position recorded by HandleInput; a double tap resets it to the origin.
        /// </summary>
        Vector2 curPosition = Vector2.Zero;
        int lightType = 1;
        /// <summary>
        /// Lamp grid spacing for light type 3. Lamps sit 28 apart horizontally and 27 apart
        /// vertically, starting from x = -15 and y = -8, so top-row lamp k is at x = -15 + 28k
        /// (lamp 16 at 433).
        /// </summary>
        float light_wight_jiange = 28;
        float light_height_jiange = 27;
        int light_chushigaodu = -8;

        float jackpotRefreshTime = 10f;

        SpriteFont level_font;
        SpriteFont notnetfont;

        /// <summary>
        /// 检测奖池数字的平衡
        /// </summary>
        int[] test21 = new int[11];
        int[] test22 = new int[11];
        int[] test23 = new int[11];
        int testNumber;

        bool isjiusanNumber = true;

        /// <summary>
        /// Per-line result types from the latest result. Update reads the first line entries when
        /// the spin pays out, and an empty list ends that payout before anything is awarded.
        /// </summary>
        List<int> typeResult = new List<int>();

        public MobanScreen()
        {
        }

        /// <summary>
        /// Fixes the screen to portrait and stores two values: whether the lamp chase should start,
        /// and the machine name used in every asset path and state key. It also records that name
        /// under "MobanScreen" in the shared state and enables the tap gesture.
        /// </summary>
        public MobanScreen(bool isPlayLight, string machineName)
        {
            Orientation = DisplayOrientation.Portrait;
            this.isPlayLight = isPlayLight;
            this.machineName = machineName;
            StateManager.Shared.Set<string>("MobanScreen", machineName);
            EnabledGestures = GestureType.Tap;
        }

        /// <summary>
        /// Seconds a spin may wait for its result. Update counts it down while isSpin is set and
        /// isAcceptedResult is not; AcceptedRearrangeYuanSuAndResult and the timeout itself both
        /// restore it to 10.
        /// </summary>
        float wangluoyanchiTime = 10f;




        /// <summary>
        /// 用于资源的加载与添加
        /// </summary>
        protected override void LoadContent()
        {
            // Resets this machine's spin counter, which RearrangeYuanSu increments. Takes the reel
            // origin from MobanData so that the stop alignment and the tap regions follow the
            // machine's layout.
            StateManager.Shared.Set<int>(machineName + "Number", 0);
            textureTopY = MobanData.yuansuTopPostionY;
            textureTopX = MobanData.yuansuTopPostionX;
            AddLayer(background1Layer);
            AddLayer(background2Layer);
            AddLayer(background3Layer);
            AddLayer(yuansuLayer);
            AddLayer(buttonLayer);
            AddLayer(labelLayer);
            AddLayer(lightLayer);
            AddLayer(messageLayer);
            AddLayer(bgfreespinLayer);
            AddLayer(lightLayerAn);
            // The back key leaves the room and returns to the game chooser through
            // MobanScreen_BackKeyPressed.
            BackKeyPressed += MobanScreen_BackKeyPressed;

            // Chooses the asset root: the two listed machine names load from "Textures/" and every
            // other machine from "/Resource/". Each path below is DynamicPath + machineName + file
            // name + MobanData.TextureHouZhuiName, for example "Textures/vampire/spin" followed by
            // the suffix.
            if (machineName.ToLower() == "vampire" || machineName.ToLower() == "magicring")
            {
                MobanData.DynamicPath = "Textures/";
            }
            else
            {
                MobanData.DynamicPath = "/Resource/";
            }

            //类别为1,代表为背景上的发光灯
            background1_texture = LoadSync<Texture2D>("1", "background1_texture", MobanData.DynamicPath + machineName + "/background1" + MobanData.TextureHouZhuiName);
            background2_texture = LoadSync<Texture2D>("1", "background2_texture", MobanData.DynamicPath + machineName + "/background2" + MobanData.TextureHouZhuiName);
            // backgroundType 2 adds a third background drawn at y = 550 on background3Layer, which
            // also holds the camera button.
            if (MobanData.backgroundType == 2)
            {
                background3_texture = LoadSync<Texture2D>("1", "background3_texture", MobanData.DynamicPath + machineName + "/background3" + MobanData.TextureHouZhuiName);
            }
            // Loads three textures per symbol index: the plain set shown at rest, the m set that
            // IntoFuzzy applies while columns spin, and the s set that IntoBright applies. All
            // three arrays are indexed by the symbol ID stored in each JuanZhouSprite, so they
            // must have the same length.
            for (int i = 0; i < MobanData.yuansuLength; i++)
            {
                yuansu_texture[i] = LoadSync<Texture2D>("1", i.ToString(), MobanData.DynamicPath + machineName + "/" + i.ToString() + MobanData.TextureHouZhuiName);
            }
            for (int i = 0; i < MobanData.yuansuLength; i++)
            {
                yuansu_m_texture[i] = LoadSync<Texture2D>("1", "m" + i.ToString(), MobanData.DynamicPath + machineName + "/m" + i.ToString() + MobanData.TextureHouZhuiName);
            }
            for (int i = 0; i < MobanData.yuansuLength; i++)
            {
                yuansu_s_texture[i] = LoadSync<Texture2D>("1", "s" + i.ToString(), MobanData.DynamicPath + machineName + "/s" + i.ToString() + MobanData.TextureHouZhuiName);
            }
            background_freespin_texture = LoadSync<Texture2D>("1", "background_freespin_texture", MobanData.DynamicPath + machineName + "/background_freespin" + MobanData.TextureHouZhuiName);
            spin_texture = LoadSync<Texture2D>("1", "spin_texture", MobanData.DynamicPath + machineName + "/spin" + MobanData.TextureHouZhuiName);
            spin_on_texture = LoadSync<Texture2D>("1", "spin_on_texture", MobanData.DynamicPath + machineName + "/spin_on" + MobanData.TextureHouZhuiName);
            max_texture = LoadSync<Texture2D>("1", "max_texture", MobanData.DynamicPath + machineName + "/max" + MobanData.TextureHouZhuiName);
            max_on_texture = LoadSync<Texture2D>("1", "max_on_texture", MobanData.DynamicPath + machineName + "/max_on" + MobanData.TextureHouZhuiName);
            note_texture = LoadSync<Texture2D>("1", "note_texture", MobanData.DynamicPath + machineName + "/Coin" + MobanData.TextureHouZhuiName);
            note_on_texture = LoadSync<Texture2D>("note_on_texture", MobanData.DynamicPath + machineName + "/Coin_on" + MobanData.TextureHouZhuiName);
            menu_texture = LoadSync<Texture2D>("1", "menu_texture", MobanData.DynamicPath + machineName + "/menu" + MobanData.TextureHouZhuiName);
            menu_on_texture = LoadSync<Texture2D>("1", "menu_on_texture", MobanData.DynamicPath + machineName + "/menu_on" + MobanData.TextureHouZhuiName);
            paytable_texture = LoadSync<Texture2D>("1", "paytable_texture", MobanData.DynamicPath + machineName + "/paytable" + MobanData.TextureHouZhuiName);
            paytable_on_texture = LoadSync<Texture2D>("1", "paytable_on_texture", MobanData.DynamicPath + machineName + "/paytable_on" + MobanData.TextureHouZhuiName);
            if (machineName.ToLower() == "et")
            {
                camera_texture = LoadSync<Texture2D>("1", "camera_texture", "Textures/btn_camera");
                camera_on_texture = LoadSync<Texture2D>("1", "camera_on_texture", "Textures/btn_camera_on");
            }
            else
            {
                camera_texture = LoadSync<Texture2D>("1", "camera_texture", MobanData.DynamicPath + machineName + "/camera" + MobanData.TextureHouZhuiName);
                camera_on_texture = LoadSync<Texture2D>("1", "camera_on_texture", MobanData.DynamicPath + machineName + "/camera_on" + MobanData.TextureHouZhuiName);
            }

            if (MobanData.IsHaveJackPot)
            {
                jackpot_texture = LoadSync<Texture2D>("1", "jackpot_texture", MobanData.DynamicPath + machineName + "/jackpot" + MobanData.TextureHouZhuiName);
                jackpot_on_texture = LoadSync<Texture2D>("1", "jackpot_on_texture", MobanData.DynamicPath + machineName + "/jackpot_on" + MobanData.TextureHouZhuiName);
            }


            line_texture = LoadSync<Texture2D>("1", "line_texture", MobanData.DynamicPath + machineName + "/Line" + MobanData.TextureHouZhuiName);
            line_on_texture = LoadSync<Texture2D>("1", "line_on_texture", MobanData.DynamicPath + machineName + "/Line_on" + MobanData.TextureHouZhuiName);
            line_hua_texture = LoadSync<Texture2D>("1", "line_hua_texture", MobanData.DynamicPath + machineName + "/line_hua" + MobanData.TextureHouZhuiName);

            line_four_texture = LoadSync<Texture2D>("line_four_texture", MobanData.DynamicPath + machineName + "/line_four" + MobanData.TextureHouZhuiName);
            line_five_texture = LoadSync<Texture2D>("1", "line_five_texture", MobanData.DynamicPath + machineName + "/line_five" + MobanData.TextureHouZhuiName);

            font = LoadSync<SpriteFont>("1", "58", "Fonts\\Classic_Font");
            level_font = LoadSync<SpriteFont>("1", "59", "Fonts\\Level_Font");
            notnetfont = LoadSync<SpriteFont>("notnetfont", "Fonts/Exp_Font");
            jackpot_number_font = LoadSync<SpriteFont>("1", "jackpot_number_font", "Fonts\\jackpot_number_font");


            // Loads only the lamp textures used by MobanData.lightType; the matching switch
            // further down builds the lamp sprites from them.
            switch (MobanData.lightType)
            {
                case 1:
                    light_left_texture = LoadSync<Texture2D>("light_left_texture", MobanData.DynamicPath + machineName + "/light_left" + MobanData.TextureHouZhuiName);
                    light_right_texture = LoadSync<Texture2D>("light_right_texture", MobanData.DynamicPath + machineName + "/light_right" + MobanData.TextureHouZhuiName);
                    light_small_yellow_texture = LoadSync<Texture2D>("light_small_yellow_texture", MobanData.DynamicPath + machineName + "/light_small_yellow" + MobanData.TextureHouZhuiName);
                    break;
                case 2:
                    Light_Big_Blue_texture = LoadSync<Texture2D>("Light_Big_Blue_texture", MobanData.DynamicPath + machineName + "/light_big_blue" + MobanData.TextureHouZhuiName);
                    Light_Big_Green_texture = LoadSync<Texture2D>("Light_Big_Green_texture", MobanData.DynamicPath + machineName + "/light_big_green" + MobanData.TextureHouZhuiName);
                    Light_Big_Red_texture = LoadSync<Texture2D>("Light_Big_Red_texture", MobanData.DynamicPath + machineName + "/light_big_red" + MobanData.TextureHouZhuiName);
                    Light_Big_Yellow_texture = LoadSync<Texture2D>("Light_Big_Yellow_texture", MobanData.DynamicPath + machineName + "/light_big_yellow" + MobanData.TextureHouZhuiName);
                    light_small_yellow_texture = LoadSync<Texture2D>("light_small_yellow_texture", MobanData.DynamicPath + machineName + "/light_small_yellow" + MobanData.TextureHouZhuiName);
                    break;
                case 3:
                    small_light_an = LoadSync<Texture2D>("1", "small_light_an", MobanData.DynamicPath + machineName + "/small_light_an" + MobanData.TextureHouZhuiName);
                    small_light_liang = LoadSync<Texture2D>("1", "small_light_liang", MobanData.DynamicPath + machineName + "/small_light_liang" + MobanData.TextureHouZhuiName);
                    light_1_shang_an = LoadSync<Texture2D>("1", "light_1_shang_an", MobanData.DynamicPath + machineName + "/1_light_shang_an" + MobanData.TextureHouZhuiName);
                    light_1_shang_liang = LoadSync<Texture2D>("1", "light_1_shang_liang", MobanData.DynamicPath + machineName + "/1_light_shang_liang" + MobanData.TextureHouZhuiName);
                    light_1_xia_an = LoadSync<Texture2D>("1", "light_1_xia_an", MobanData.DynamicPath + machineName + "/2_light_shang_an" + MobanData.TextureHouZhuiName);
                    light_1_xia_liang = LoadSync<Texture2D>("1", "light_1_xia_liang", MobanData.DynamicPath + machineName + "/2_light_shang_liang" + MobanData.TextureHouZhuiName);
                    light_2_shang_an = LoadSync<Texture2D>("1", "light_2_shang_an", MobanData.DynamicPath + machineName + "/2_light_shang_an" + MobanData.TextureHouZhuiName);
                    light_2_shang_liang = LoadSync<Texture2D>("1", "light_2_shang_liang", MobanData.DynamicPath + machineName + "/2_light_shang_liang" + MobanData.TextureHouZhuiName);
                    light_2_xia_an = LoadSync<Texture2D>("1", "light_2_xia_an", MobanData.DynamicPath + machineName + "/1_light_shang_an" + MobanData.TextureHouZhuiName);
                    light_2_xia_liang = LoadSync<Texture2D>("1", "light_2_xia_liang", MobanData.DynamicPath + machineName + "/1_light_shang_liang" + MobanData.TextureHouZhuiName);
                    break;

            }

            // The looping light1 sound starts only when the screen was opened with isPlayLight and
            // sounds are enabled. isPlayLight1 follows isPlayLight so that the chase in Update
            // runs with it.
            if (isPlayLight)
            {
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                {
                    AudioManager.Current.PlaySoundEffect("light1", true);
                }
                isPlayLight1 = true;
            }
            else
            {
                isPlayLight1 = false;
            }

            // background1 is a Background control. background2 and background3 are Labels used
            // only for their background images, placed at the origin and at y = 550.
            background1Layer.AddChild(new Background()
            {
                Image = background1_texture
            });

            background2Layer.AddChild(new Label()
            {
                Name = "background2",
                Position = Vector2.Zero,
                Background = background2_texture
            });
            if (MobanData.backgroundType == 2)
            {
                background3Layer.AddChild(new Label()
                {
                    Name = "background3",
                    Position = new Vector2(0, 550),
                    Background = background3_texture
                });
            }



            // Apart from spin, whose Pressed handler is empty, each button shows its *_on texture
            // in Pressed and acts in Released. Both handlers repeat the same guard, so a press
            // made during a spin or while free spins remain neither changes the texture nor acts.
            spin_button = new AEMobile.Android.GameFramework.UI.Control.Button()
            {
                Name = "Button_Spin",
                Position = new Vector2(336, 600),
                Background = spin_texture,
            };
            spin_button.Pressed += new EventHandler<TouchEventArgs>(spin_button_Pressed);
            spin_button.Released += new EventHandler<TouchEventArgs>(spin_button_Released);
            buttonLayer.AddChild(spin_button);

            note_button = new AEMobile.Android.GameFramework.UI.Control.Button()
            {
                Name = "Button_NoteNumber",
                Position = new Vector2(MobanData.betPositionX, MobanData.betPositionY),
                Background = note_texture,
            };
            note_button.Pressed += new EventHandler<TouchEventArgs>(note_button_Pressed);
            note_button.Released += new EventHandler<TouchEventArgs>(note_button_Released);
            buttonLayer.AddChild(note_button);

            line_button = new AEMobile.Android.GameFramework.UI.Control.Button()
            {
                Name = "Button_LineNumber",
                Position = new Vector2(MobanData.linePositionX, MobanData.linePositionY),
                Background = line_texture,
            };
            line_button.Pressed += new EventHandler<TouchEventArgs>(line_button_Pressed);
            line_button.Released += new EventHandler<TouchEventArgs>(line_button_Released);
            buttonLayer.AddChild(line_button);

            max_button = new AEMobile.Android.GameFramework.UI.Control.Button()
            {
                Name = "Button_BestMax",
                Position = new Vector2(MobanData.maxPositionX, MobanData.maxPositionY),
                Background = max_texture,
            };
            max_button.Pressed += new EventHandler<TouchEventArgs>(max_button_Pressed);
            max_button.Released += new EventHandler<TouchEventArgs>(max_button_Released);
            buttonLayer.AddChild(max_button);


            menu_button = new AEMobile.Android.GameFramework.UI.Control.Button()
            {
                Name = "Button_Menu",
                Position = new Vector2(MobanData.menuPositionX, MobanData.menuPositionY),
                Background = menu_texture,
            };
            menu_button.Pressed += new EventHandler<TouchEventArgs>(menu_button_Pressed);
            menu_button.Released += new EventHandler<TouchEventArgs>(menu_button_Released);
            buttonLayer.AddChild(menu_button);

            paytable_button = new AEMobile.Android.GameFramework.UI.Control.Button()
            {
                Name = "Button_paytable",
                Position = new Vector2(MobanData.paytablePositionX, MobanData.paytablePositionY),
                Background = paytable_texture,
            };
            paytable_button.Pressed += new EventHandler<TouchEventArgs>(paytable_button_Pressed);
            paytable_button.Released += new EventHandler<TouchEventArgs>(paytable_button_Released);
            buttonLayer.AddChild(paytable_button);

            // The camera button goes on background3Layer rather than buttonLayer and reacts only
            // on release.
            camera_button = new AEMobile.Android.GameFramework.UI.Control.Button()
            {
                Name = "camera_button",
                Position = new Vector2(MobanData.cameraPositionX, MobanData.cameraPositionY),
                Background = camera_texture,
                BackgroundOn = camera_on_texture
            };
            camera_button.Released += new EventHandler<TouchEventArgs>(camera_button_Released);
            background3Layer.AddChild(camera_button);


            // Both jackpot text labels are right-aligned at x = 420. The number label starts
            // hidden with text 0; the status label shows CONNECTING... until FirstVisibleJackpot,
            // VisibleJackpot or AwardJackpot hides it.
            if (MobanData.IsHaveJackPot)
            {
                jackpot_label = new Label()
                {
                    Name = "jackpot_label",
                    Position = new Vector2(MobanData.jackPotX, MobanData.jackPotY),
                    Background = jackpot_texture,
                    ZIndex = 1
                };
                labelLayer.AddChild(jackpot_label);
                jackpot_number_label = new Label()
                {
                    Name = "jackpot_number_label",
                    Position = new Vector2(420 - jackpot_number_font_width, MobanData.jackpotNumberY),

                    Font = font,
                    Color = Color.Red,
                    Text = "0",
                    ZIndex = 2,
                    Visible = false
                };
                labelLayer.AddChild(jackpot_number_label);
                // This width is measured for the status label. The number label above was placed
                // while the width was still 0, at x = 420, and is repositioned whenever a value
                // arrives.
                jackpot_number_font_width = notnetfont.MeasureString("CONNECTING...").X;
                jackpot_wenzi_label = new Label()
                {
                    Name = "jackpot_wenzi_label",
                    Position = new Vector2(420 - jackpot_number_font_width, MobanData.jackpotNumberY + 7),
                    Font = notnetfont,
                    Color = Color.Red,
                    Text = "CONNECTING...",
                    Visible = true,
                    ZIndex = 2
                };
                labelLayer.AddChild(jackpot_wenzi_label);
            }


            // Free-spin badge and its count label. Both layers are shown or hidden together
            // according to freeSpin, here and again on every Update.
            bgfreespinLayer.AddChild(new Label()
            {
                Name = "background_freespin",
                Position = new Vector2(418, 680),
                Background = background_freespin_texture
            });

            messageLayer.AddChild(new Label()
            {
                Name = "freespin_background",
                Position = new Vector2(428, 685),
                Font = level_font,
                Text = string.Format("{0}", freeSpin)

            });



            // Column sprites start stacked upward from y = 467. Sprite i gets y = 422 - 90i + 45,
            // so sprites 0, 1 and 2 sit at 467, 377 and 287, and x moves right by space (156) for
            // each column. RecoverGameState may then move them to saved positions.
            for (int i = 0; i < ZhuandongJuanzhou1.Length; i++)
            {
                ZhuandongJuanzhou1[i] = new JuanZhouSprite();
                ZhuandongJuanzhou1[i].Background = yuansu_texture[i];
                ZhuandongJuanzhou1[i].ID = i;
                ZhuandongJuanzhou1[i].Position = new Vector2(textureTopX + textureWidth / 2, 422 - i * textureHeight + textureHeight / 2);
                ZhuandongJuanzhou1[i].Scale = 1.0f;
                ZhuandongJuanzhou1[i].Texture_type = "normal";
                ZhuandongJuanzhou1[i].Width = yuansu_texture[i].Width;
                ZhuandongJuanzhou1[i].Height = yuansu_texture[i].Height;
                yuansuLayer.AddChild(ZhuandongJuanzhou1[i]);
            }


            for (int i = 0; i < ZhuandongJuanzhou2.Length; i++)
            {
                ZhuandongJuanzhou2[i] = new JuanZhouSprite();
                ZhuandongJuanzhou2[i].Background = yuansu_texture[i];
                ZhuandongJuanzhou2[i].ID = i;
                ZhuandongJuanzhou2[i].Position = new Vector2(textureTopX + textureWidth / 2 + space, 422 - i * textureHeight + textureHeight / 2);
                ZhuandongJuanzhou2[i].Scale = 1.0f;
                ZhuandongJuanzhou2[i].Texture_type = "normal";
                ZhuandongJuanzhou2[i].Width = yuansu_texture[i].Width;
                ZhuandongJuanzhou2[i].Height = yuansu_texture[i].Height;
                yuansuLayer.AddChild(ZhuandongJuanzhou2[i]);
            }
            for (int i = 0; i < ZhuandongJuanzhou3.Length; i++)
            {
                ZhuandongJuanzhou3[i] = new JuanZhouSprite();
                ZhuandongJuanzhou3[i].Background = yuansu_texture[i];
                ZhuandongJuanzhou3[i].ID = i;
                ZhuandongJuanzhou3[i].Position = new Vector2(textureTopX + textureWidth / 2 + space * 2, 422 - i * textureHeight + textureHeight / 2);
                ZhuandongJuanzhou3[i].Scale = 1.0f;
                ZhuandongJuanzhou3[i].Texture_type = "normal";
                ZhuandongJuanzhou3[i].Width = yuansu_texture[i].Width;
                ZhuandongJuanzhou3[i].Height = yuansu_texture[i].Height;
                yuansuLayer.AddChild(ZhuandongJuanzhou3[i]);
            }
            // Restoring here, after the sprites exist and before the value labels are built, lets
            // the NoteNumber, LineNumber, NoteLine and Win labels show the restored note, line,
            // noteLine and win.
            RecoverGameState();
            // Light types 1 and 2 place 40 lamps at listed coordinates. Indexes 0 to 19 run along
            // the top and down the right side, 20 to 36 run back along the bottom, and 37 to 39
            // climb the left side, so rising indexes go around the ring in one direction for the
            // chase.
            switch (MobanData.lightType)
            {
                case 1:
                    lightSprites[0] = new LightSprite(light_small_yellow_texture, 0, new Vector2(14, 10));
                    lightSprites[1] = new LightSprite(light_right_texture, 0, new Vector2(31, -4));
                    lightSprites[2] = new LightSprite(light_small_yellow_texture, 0, new Vector2(70, 10));
                    lightSprites[3] = new LightSprite(light_left_texture, 0, new Vector2(79, -4));
                    lightSprites[4] = new LightSprite(light_small_yellow_texture, 0, new Vector2(126, 10));
                    lightSprites[5] = new LightSprite(light_right_texture, 0, new Vector2(140, -4));
                    lightSprites[6] = new LightSprite(light_small_yellow_texture, 0, new Vector2(181, 10));
                    lightSprites[7] = new LightSprite(light_left_texture, 0, new Vector2(185, -4));
                    lightSprites[8] = new LightSprite(light_small_yellow_texture, 0, new Vector2(237, 10));
                    lightSprites[9] = new LightSprite(light_right_texture, 0, new Vector2(246, -4));
                    lightSprites[10] = new LightSprite(light_small_yellow_texture, 0, new Vector2(293, 10));
                    lightSprites[11] = new LightSprite(light_left_texture, 0, new Vector2(300, -4));
                    lightSprites[12] = new LightSprite(light_small_yellow_texture, 0, new Vector2(349, 10));
                    lightSprites[13] = new LightSprite(light_right_texture, 0, new Vector2(363, -4));
                    lightSprites[14] = new LightSprite(light_small_yellow_texture, 0, new Vector2(404, 10));
                    lightSprites[15] = new LightSprite(light_left_texture, 0, new Vector2(410, -4));
                    lightSprites[16] = new LightSprite(light_small_yellow_texture, 0, new Vector2(460, 10));
                    lightSprites[17] = new LightSprite(light_small_yellow_texture, 90, new Vector2(471, 36));
                    lightSprites[18] = new LightSprite(light_right_texture, 135, new Vector2(485, 70));
                    lightSprites[19] = new LightSprite(light_small_yellow_texture, 90, new Vector2(472, 92));


                    lightSprites[36] = new LightSprite(light_small_yellow_texture, 180, new Vector2(23, 127));
                    lightSprites[35] = new LightSprite(light_right_texture, 270, new Vector2(27, 140));
                    lightSprites[34] = new LightSprite(light_small_yellow_texture, 180, new Vector2(81, 127));
                    lightSprites[33] = new LightSprite(light_left_texture, 90, new Vector2(120, 95));
                    lightSprites[32] = new LightSprite(light_small_yellow_texture, 180, new Vector2(137, 127));
                    lightSprites[31] = new LightSprite(light_right_texture, 270, new Vector2(140, 140));
                    lightSprites[30] = new LightSprite(light_small_yellow_texture, 180, new Vector2(192, 127));
                    lightSprites[29] = new LightSprite(light_left_texture, 90, new Vector2(233, 95));
                    lightSprites[28] = new LightSprite(light_small_yellow_texture, 180, new Vector2(248, 127));
                    lightSprites[27] = new LightSprite(light_right_texture, 270, new Vector2(254, 140));
                    lightSprites[26] = new LightSprite(light_small_yellow_texture, 180, new Vector2(304, 127));
                    lightSprites[25] = new LightSprite(light_left_texture, 90, new Vector2(347, 95));
                    lightSprites[24] = new LightSprite(light_small_yellow_texture, 180, new Vector2(360, 127));
                    lightSprites[23] = new LightSprite(light_right_texture, 270, new Vector2(367, 140));
                    lightSprites[22] = new LightSprite(light_small_yellow_texture, 180, new Vector2(415, 127));
                    lightSprites[21] = new LightSprite(light_left_texture, 90, new Vector2(460, 95));
                    lightSprites[20] = new LightSprite(light_small_yellow_texture, 180, new Vector2(469, 127));

                    lightSprites[39] = new LightSprite(light_small_yellow_texture, 270, new Vector2(10, 43));
                    lightSprites[38] = new LightSprite(light_left_texture, 225, new Vector2(25, 100));
                    lightSprites[37] = new LightSprite(light_small_yellow_texture, 270, new Vector2(9, 99));
                    break;
                case 2:
                    lightSprites[0] = new LightSprite(light_small_yellow_texture, 0, new Vector2(14, 10));
                    lightSprites[1] = new LightSprite(Light_Big_Yellow_texture, 0, new Vector2(25, 4));
                    lightSprites[2] = new LightSprite(light_small_yellow_texture, 0, new Vector2(70, 10));
                    lightSprites[3] = new LightSprite(Light_Big_Blue_texture, 0, new Vector2(82, 4));
                    lightSprites[4] = new LightSprite(light_small_yellow_texture, 0, new Vector2(126, 10));
                    lightSprites[5] = new LightSprite(Light_Big_Red_texture, 0, new Vector2(138, 4));
                    lightSprites[6] = new LightSprite(light_small_yellow_texture, 0, new Vector2(181, 10));
                    lightSprites[7] = new LightSprite(Light_Big_Green_texture, 0, new Vector2(195, 4));
                    lightSprites[8] = new LightSprite(light_small_yellow_texture, 0, new Vector2(237, 10));
                    lightSprites[9] = new LightSprite(Light_Big_Yellow_texture, 0, new Vector2(250, 4));
                    lightSprites[10] = new LightSprite(light_small_yellow_texture, 0, new Vector2(293, 10));
                    lightSprites[11] = new LightSprite(Light_Big_Blue_texture, 0, new Vector2(307, 4));
                    lightSprites[12] = new LightSprite(light_small_yellow_texture, 0, new Vector2(349, 10));
                    lightSprites[13] = new LightSprite(Light_Big_Red_texture, 0, new Vector2(363, 4));
                    lightSprites[14] = new LightSprite(light_small_yellow_texture, 0, new Vector2(404, 10));
                    lightSprites[15] = new LightSprite(Light_Big_Green_texture, 0, new Vector2(420, 4));
                    lightSprites[16] = new LightSprite(light_small_yellow_texture, 0, new Vector2(459, 10));
                    lightSprites[17] = new LightSprite(light_small_yellow_texture, 90, new Vector2(472, 36));
                    lightSprites[18] = new LightSprite(Light_Big_Red_texture, 90, new Vector2(477, 48));
                    lightSprites[19] = new LightSprite(light_small_yellow_texture, 90, new Vector2(473, 92));


                    lightSprites[36] = new LightSprite(light_small_yellow_texture, 180, new Vector2(23, 127));
                    lightSprites[35] = new LightSprite(Light_Big_Green_texture, 180, new Vector2(63, 136));
                    lightSprites[34] = new LightSprite(light_small_yellow_texture, 180, new Vector2(79, 127));
                    lightSprites[33] = new LightSprite(Light_Big_Red_texture, 180, new Vector2(119, 136));
                    lightSprites[32] = new LightSprite(light_small_yellow_texture, 180, new Vector2(135, 127));
                    lightSprites[31] = new LightSprite(Light_Big_Blue_texture, 180, new Vector2(176, 136));
                    lightSprites[30] = new LightSprite(light_small_yellow_texture, 180, new Vector2(190, 127));
                    lightSprites[29] = new LightSprite(Light_Big_Yellow_texture, 180, new Vector2(231, 136));
                    lightSprites[28] = new LightSprite(light_small_yellow_texture, 180, new Vector2(246, 127));
                    lightSprites[27] = new LightSprite(Light_Big_Green_texture, 180, new Vector2(290, 136));
                    lightSprites[26] = new LightSprite(light_small_yellow_texture, 180, new Vector2(302, 127));
                    lightSprites[25] = new LightSprite(Light_Big_Red_texture, 180, new Vector2(344, 136));
                    lightSprites[24] = new LightSprite(light_small_yellow_texture, 180, new Vector2(358, 127));
                    lightSprites[23] = new LightSprite(Light_Big_Blue_texture, 180, new Vector2(401, 136));
                    lightSprites[22] = new LightSprite(light_small_yellow_texture, 180, new Vector2(413, 127));
                    lightSprites[21] = new LightSprite(Light_Big_Yellow_texture, 180, new Vector2(457, 136));
                    lightSprites[20] = new LightSprite(light_small_yellow_texture, 180, new Vector2(469, 127));

                    lightSprites[39] = new LightSprite(light_small_yellow_texture, 270, new Vector2(10, 43));
                    lightSprites[38] = new LightSprite(Light_Big_Blue_texture, 270, new Vector2(6, 85));
                    lightSprites[37] = new LightSprite(light_small_yellow_texture, 270, new Vector2(9, 99));
                    break;
                case 3:
                    // Type 3 computes lamp positions from the grid spacing. The top row holds
                    // indexes 0 to 16, the right column 17 to 19, the bottom row 20 to 36 running
                    // right to left, and the left column 37 to 39 running upward; even indexes use
                    // the small lamp and odd ones alternate the two patterned textures.
                    lightSprites_an[0] = new LightSprite(small_light_an, 0, new Vector2(-15, light_chushigaodu));
                    lightSprites_an[1] = new LightSprite(light_1_shang_an, 0, new Vector2(-15 + light_wight_jiange, light_chushigaodu));
                    lightSprites_an[2] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 2, light_chushigaodu));
                    lightSprites_an[3] = new LightSprite(light_2_shang_an, 0, new Vector2(-15 + light_wight_jiange * 3, light_chushigaodu));
                    lightSprites_an[4] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 4, light_chushigaodu));
                    lightSprites_an[5] = new LightSprite(light_1_shang_an, 0, new Vector2(-15 + light_wight_jiange * 5, light_chushigaodu));
                    lightSprites_an[6] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 6, light_chushigaodu));
                    lightSprites_an[7] = new LightSprite(light_2_shang_an, 0, new Vector2(-15 + light_wight_jiange * 7, light_chushigaodu));
                    lightSprites_an[8] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 8, light_chushigaodu));
                    lightSprites_an[9] = new LightSprite(light_1_shang_an, 0, new Vector2(-15 + light_wight_jiange * 9, light_chushigaodu));
                    lightSprites_an[10] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 10, light_chushigaodu));
                    lightSprites_an[11] = new LightSprite(light_2_shang_an, 0, new Vector2(-15 + light_wight_jiange * 11, light_chushigaodu));
                    lightSprites_an[12] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 12, light_chushigaodu));
                    lightSprites_an[13] = new LightSprite(light_1_shang_an, 0, new Vector2(-15 + light_wight_jiange * 13, light_chushigaodu));
                    lightSprites_an[14] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 14, light_chushigaodu));
                    lightSprites_an[15] = new LightSprite(light_2_shang_an, 0, new Vector2(-15 + light_wight_jiange * 15, light_chushigaodu));
                    lightSprites_an[16] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 16, light_chushigaodu));

                    lightSprites_an[17] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 16, light_height_jiange + light_chushigaodu));
                    lightSprites_an[18] = new LightSprite(light_1_xia_an, 0, new Vector2(-15 + light_wight_jiange * 16, light_height_jiange * 2 + light_chushigaodu));
                    lightSprites_an[19] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 16, light_height_jiange * 3 + light_chushigaodu));
                    // Without a jackpot, the bottom row is built normally. With a jackpot, lamps
                    // 20 to 36 are created at (-200, -500), away from the frame, so that the
                    // 40-entry loops in Update still find a sprite at every index.
                    if (!MobanData.IsHaveJackPot)
                    {
                        lightSprites_an[20] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 16, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[21] = new LightSprite(light_2_xia_an, 0, new Vector2(-15 + light_wight_jiange * 15, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[22] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 14, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[23] = new LightSprite(light_1_xia_an, 0, new Vector2(-15 + light_wight_jiange * 13, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[24] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 12, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[25] = new LightSprite(light_2_xia_an, 0, new Vector2(-15 + light_wight_jiange * 11, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[26] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 10, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[27] = new LightSprite(light_1_xia_an, 0, new Vector2(-15 + light_wight_jiange * 9, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[28] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 8, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[29] = new LightSprite(light_2_xia_an, 0, new Vector2(-15 + light_wight_jiange * 7, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[30] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 6, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[31] = new LightSprite(light_1_xia_an, 0, new Vector2(-15 + light_wight_jiange * 5, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[32] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 4, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[33] = new LightSprite(light_2_xia_an, 0, new Vector2(-15 + light_wight_jiange * 3, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[34] = new LightSprite(small_light_an, 0, new Vector2(-15 + light_wight_jiange * 2, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[35] = new LightSprite(light_1_xia_an, 0, new Vector2(-15 + light_wight_jiange, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites_an[36] = new LightSprite(small_light_an, 0, new Vector2(-15, light_height_jiange * 4 + light_chushigaodu));
                    }
                    else
                    {
                        for (int i = 20; i <= 36; i++)
                        {
                            lightSprites_an[i] = new LightSprite(small_light_an, 0, new Vector2(-200, -500));
                        }
                    }
                    lightSprites_an[37] = new LightSprite(small_light_an, 0, new Vector2(-15, light_height_jiange * 3 + light_chushigaodu));
                    lightSprites_an[38] = new LightSprite(light_2_shang_an, 0, new Vector2(-15, light_height_jiange * 2 + light_chushigaodu));
                    lightSprites_an[39] = new LightSprite(small_light_an, 0, new Vector2(-15, light_height_jiange + light_chushigaodu));

                    // Adds the dim lamps to lightLayerAn before the bright set is built, so both
                    // sets exist when the chase starts toggling lightSprites.
                    for (int i = 0; i < 40; i++)
                    {
                        lightLayerAn.AddChild(lightSprites_an[i]);
                    }

                    lightSprites[0] = new LightSprite(small_light_liang, 0, new Vector2(-15, light_chushigaodu));
                    lightSprites[1] = new LightSprite(light_1_shang_liang, 0, new Vector2(-15 + light_wight_jiange, light_chushigaodu));
                    lightSprites[2] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 2, light_chushigaodu));
                    lightSprites[3] = new LightSprite(light_2_shang_liang, 0, new Vector2(-15 + light_wight_jiange * 3, light_chushigaodu));
                    lightSprites[4] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 4, light_chushigaodu));
                    lightSprites[5] = new LightSprite(light_1_shang_liang, 0, new Vector2(-15 + light_wight_jiange * 5, light_chushigaodu));
                    lightSprites[6] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 6, light_chushigaodu));
                    lightSprites[7] = new LightSprite(light_2_shang_liang, 0, new Vector2(-15 + light_wight_jiange * 7, light_chushigaodu));
                    lightSprites[8] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 8, light_chushigaodu));
                    lightSprites[9] = new LightSprite(light_1_shang_liang, 0, new Vector2(-15 + light_wight_jiange * 9, light_chushigaodu));
                    lightSprites[10] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 10, light_chushigaodu));
                    lightSprites[11] = new LightSprite(light_2_shang_liang, 0, new Vector2(-15 + light_wight_jiange * 11, light_chushigaodu));
                    lightSprites[12] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 12, light_chushigaodu));
                    lightSprites[13] = new LightSprite(light_1_shang_liang, 0, new Vector2(-15 + light_wight_jiange * 13, light_chushigaodu));
                    lightSprites[14] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 14, light_chushigaodu));
                    lightSprites[15] = new LightSprite(light_2_shang_liang, 0, new Vector2(-15 + light_wight_jiange * 15, light_chushigaodu));
                    lightSprites[16] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 16, light_chushigaodu));

                    lightSprites[17] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 16, light_height_jiange + light_chushigaodu));
                    lightSprites[18] = new LightSprite(light_1_xia_liang, 0, new Vector2(-15 + light_wight_jiange * 16, light_height_jiange * 2 + light_chushigaodu));
                    lightSprites[19] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 16, light_height_jiange * 3 + light_chushigaodu));
                    if (!MobanData.IsHaveJackPot)
                    {
                        lightSprites[20] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 16, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[21] = new LightSprite(light_2_xia_liang, 0, new Vector2(-15 + light_wight_jiange * 15, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[22] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 14, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[23] = new LightSprite(light_1_xia_liang, 0, new Vector2(-15 + light_wight_jiange * 13, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[24] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 12, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[25] = new LightSprite(light_2_xia_liang, 0, new Vector2(-15 + light_wight_jiange * 11, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[26] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 10, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[27] = new LightSprite(light_1_xia_liang, 0, new Vector2(-15 + light_wight_jiange * 9, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[28] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 8, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[29] = new LightSprite(light_2_xia_liang, 0, new Vector2(-15 + light_wight_jiange * 7, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[30] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 6, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[31] = new LightSprite(light_1_xia_liang, 0, new Vector2(-15 + light_wight_jiange * 5, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[32] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 4, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[33] = new LightSprite(light_2_xia_liang, 0, new Vector2(-15 + light_wight_jiange * 3, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[34] = new LightSprite(small_light_liang, 0, new Vector2(-15 + light_wight_jiange * 2, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[35] = new LightSprite(light_1_xia_liang, 0, new Vector2(-15 + light_wight_jiange, light_height_jiange * 4 + light_chushigaodu));
                        lightSprites[36] = new LightSprite(small_light_liang, 0, new Vector2(-15, light_height_jiange * 4 + light_chushigaodu));
                    }
                    else
                    {
                        for (int i = 20; i <= 36; i++)
                        {
                            lightSprites[i] = new LightSprite(small_light_an, 0, new Vector2(-200, -500));
                        }
                    }
                    lightSprites[37] = new LightSprite(small_light_liang, 0, new Vector2(-15, light_height_jiange * 3 + light_chushigaodu));
                    lightSprites[38] = new LightSprite(light_2_shang_liang, 0, new Vector2(-15, light_height_jiange * 2 + light_chushigaodu));
                    lightSprites[39] = new LightSprite(small_light_liang, 0, new Vector2(-15, light_height_jiange + light_chushigaodu));

                    for (int i = 0; i < 40; i++)
                    {
                        lightLayer.AddChild(lightSprites[i]);
                    }
                    break;
            }

            paytableyunsuan = new PaytableYunSuan();





            font = LoadSync<SpriteFont>("60", "Fonts\\Classic_Font");
            // Label widths are measured from the current values so each number is right-aligned at
            // its anchor: Money at 415 and NoteNumber at 120 on row y 532, Win at 168 and NoteLine
            // at 280 on row 471.
            sizeMoney = font.MeasureString(string.Format("{0}", GameClient.IntialUserInfo.Account)).X;
            sizeWin = font.MeasureString(string.Format("{0}", win)).X;
            // slotFontColor is read as three three-digit fields for red, green and blue; a value
            // such as "255128000" would give (255, 128, 0). The string must therefore be at least
            // nine characters long.
            labelLayer.AddChild(new Label()
            {
                Name = "Money",
                Position = new Vector2(415 - sizeMoney, 532),
                Text = string.Format("{0}", GameClient.IntialUserInfo.Account),
                Color = new Color(Int32.Parse(MobanData.slotFontColor.Substring(0, 3)), Int32.Parse(MobanData.slotFontColor.Substring(3, 3)), Int32.Parse(MobanData.slotFontColor.Substring(6, 3))),
                Font = font
            });
            sizeNote = font.MeasureString(string.Format("{0}", note)).X;
            labelLayer.AddChild(new Label()
            {
                Name = "NoteNumber",
                Position = new Vector2(120 - sizeNote, 532),
                Text = string.Format("{0}", note),
                Color = new Color(Int32.Parse(MobanData.slotFontColor.Substring(0, 3)), Int32.Parse(MobanData.slotFontColor.Substring(3, 3)), Int32.Parse(MobanData.slotFontColor.Substring(6, 3))),
                Font = font
            });
            labelLayer.AddChild(new Label()
            {
                Name = "Win",
                Position = new Vector2(168 - sizeWin, 471),
                Text = string.Format("{0}", win),
                Color = new Color(Int32.Parse(MobanData.slotFontColor.Substring(0, 3)), Int32.Parse(MobanData.slotFontColor.Substring(3, 3)), Int32.Parse(MobanData.slotFontColor.Substring(6, 3))),
                Font = font
            });
            sizeNoteLine = font.MeasureString(string.Format("{0}", noteLine)).X;
            labelLayer.AddChild(new Label()
            {
                Name = "NoteLine",
                Position = new Vector2(280 - sizeNoteLine, 471),
                Text = string.Format("{0}", noteLine),
                Color = new Color(Int32.Parse(MobanData.slotFontColor.Substring(0, 3)), Int32.Parse(MobanData.slotFontColor.Substring(3, 3)), Int32.Parse(MobanData.slotFontColor.Substring(6, 3))),
                Font = font
            });
            // LineNumber is the only value label with a fixed left edge (x = 155) instead of right
            // alignment, which is why the line handlers do not re-measure it.
            labelLayer.AddChild(new Label()
            {
                Name = "LineNumber",
                Position = new Vector2(155, 532),
                Text = string.Format("{0}", line),
                Color = new Color(Int32.Parse(MobanData.slotFontColor.Substring(0, 3)), Int32.Parse(MobanData.slotFontColor.Substring(3, 3)), Int32.Parse(MobanData.slotFontColor.Substring(6, 3))),
                Font = font
            });
            // Shows the free-spin badge when a restored state still has free spins left.
            if (freeSpin != 0)
            {
                messageLayer.Visible = true;
                bgfreespinLayer.Visible = true;
            }
            else
            {
                messageLayer.Visible = false;
                bgfreespinLayer.Visible = false;
            }
            // Config.roomName and Config.mobanscreen make this screen reachable globally;
            // MobanScreen_BackKeyPressed clears both.
            Config.roomName = machineName.ToLower();
            Config.mobanscreen = this;
            // When logged in, the client enters the room named after the machine and is given this
            // screen. If login or the current game is missing, ConnectResultScreen pops up over
            // the machine.
            if (GameClient.IsConnectedLogined)
            {
                Config.gameClient.Enter_Room(Config.roomName);
                Config.gameClient.SetScreen(Config.mobanscreen);
            }
            if (!GameClient.IsConnectedLogined || GameClient.Room_CurrentGame == null)
            {
                Popup(new ConnectResultScreen(true));
            }


            // Stops the menu music and marks play as active until UnloadContent clears the flag.
            // The display matrix is applied before base.LoadContent runs.
            AudioManager.Current.StopSoundEffect("gameBackground");

            Config.isPlayingGame = true;
            TransformMatrix = Config.MatrixDisplay;
            base.LoadContent();
        }

        /// <summary>
        /// Starts a capture of this screen through PrintScreenHelper. No guard is checked, so it
        /// also works during a spin.
        /// </summary>
        private void camera_button_Released(object sender, TouchEventArgs e)
        {
            PrintScreenHelper.Current.StartPrintScreen(this, null, null);
        }

        /// <summary>
        /// Clears the playing flag and releases the assets loaded with group tag "1" before the
        /// base cleanup.
        /// </summary>
        public override void UnloadContent()
        {
            Config.isPlayingGame = false;
            UnLoad("1");
            base.UnloadContent();
        }

        /// <summary>
        /// Uses the same !isSpin and freeSpin == 0 guard as Released, so the stake cannot change
        /// during a spin or while free spins remain. A press plays the click sound and stops the
        /// lamp chase, award blinking and win flashing.
        /// </summary>
        private void note_button_Pressed(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            testNumber = 1;
            if (!isSpin && freeSpin == 0)
            {
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                {
                    AudioManager.Current.PlaySoundEffect("note");
                }
                AudioManager.Current.StopSoundEffect("light1");

                note_button.Background = note_on_texture;

                isAwardLight = false;
                lightNumber = 0;
                isFlashingEffect = false;
                isBright = false;

                AudioManager.Current.StopSoundEffect("light1");
                isPlayLight1 = false;

            }
        }

        /// <summary>
        /// Advances the per-line stake through 100, 200, 300, 500, 1000, 1500, 2500 and 5000, and
        /// wraps to 100 when it already equals MobanData.maxNote. A value that is neither in the
        /// switch nor equal to maxNote stays unchanged. The total is then recomputed; for example,
        /// note 500 on 3 lines gives noteLine 1500.
        /// </summary>
        private void note_button_Released(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            if (!isSpin && freeSpin == 0)
            {
                if (note == MobanData.maxNote)
                {
                    note = 100;
                }
                else
                {
                    switch (note)
                    {
                        case 100:
                            note += 100;
                            break;
                        case 200:
                            note += 100;
                            break;
                        case 300:
                            note += 200;
                            break;
                        case 500:
                            note += 500;
                            break;
                        case 1000:
                            note += 500;
                            break;
                        case 1500:
                            note += 1000;
                            break;
                        case 2500:
                            note += 2500;
                            break;
                    }
                }

                note_button.Background = note_texture;

                // Both labels are re-measured so the new numbers stay right-aligned at 120 and
                // 280.
                sizeNote = font.MeasureString(string.Format("{0}", note)).X;
                labelLayer.GetChild<Label>("NoteNumber").Text = string.Format("{0}", note);
                labelLayer.GetChild<Label>("NoteNumber").Position = new Vector2(120 - sizeNote, 532);

                noteLine = note * line;

                sizeNoteLine = font.MeasureString(string.Format("{0}", noteLine)).X;
                labelLayer.GetChild<Label>("NoteLine").Text = string.Format("{0}", noteLine);
                labelLayer.GetChild<Label>("NoteLine").Position = new Vector2(280 - sizeNoteLine, 471);

            }
        }

        /// <summary>
        /// Same guard and light-show reset as the note button; Released restores the normal
        /// texture.
        /// </summary>
        private void line_button_Pressed(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            testNumber = 0;
            if (!isSpin && freeSpin == 0)
            {
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                {
                    AudioManager.Current.PlaySoundEffect("note");
                }
                AudioManager.Current.StopSoundEffect("light1");
                line_button.Background = line_on_texture;

                isAwardLight = false;
                lightNumber = 0;
                isPlayLight1 = false;
                isFlashingEffect = false;
                isBright = false;
            }
        }

        /// <summary>
        /// Cycles the line count 1 → 2 → 3 → 4 → 5 → 1, leaving any other value as it is. Only
        /// NoteLine is re-aligned, because LineNumber has a fixed left edge; for example, note 1000
        /// going from 5 lines to 1 drops noteLine from 5000 to 1000.
        /// </summary>
        private void line_button_Released(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            if (!isSpin && freeSpin == 0)
            {
                line_button.Background = line_texture;

                switch (line)
                {
                    case 1:
                        line++;
                        break;
                    case 2:
                        line++;
                        break;
                    case 3:
                        line++;
                        break;
                    case 4:
                        line++;
                        break;
                    case 5:
                        line = 1;
                        break;
                }
                labelLayer.GetChild<Label>("LineNumber").Text = string.Format("{0}", line);
                noteLine = note * line;
                sizeNoteLine = font.MeasureString(string.Format("{0}", noteLine)).X;
                labelLayer.GetChild<Label>("NoteLine").Text = string.Format("{0}", noteLine);
                labelLayer.GetChild<Label>("NoteLine").Position = new Vector2(280 - sizeNoteLine, 471);
            }
        }

        /// <summary>
        /// Sets both stake and lines to their MobanData maxima in one release and refreshes the
        /// three value labels. It does not start a spin.
        /// </summary>
        private void max_button_Released(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            if (!isSpin && freeSpin == 0)
            {
                max_button.Background = max_texture;

                note = MobanData.maxNote;
                line = MobanData.maxLine;
                noteLine = note * line;
                sizeNote = font.MeasureString(string.Format("{0}", note)).X;
                labelLayer.GetChild<Label>("NoteNumber").Text = string.Format("{0}", note);
                labelLayer.GetChild<Label>("NoteNumber").Position = new Vector2(120 - sizeNote, 532);
                labelLayer.GetChild<Label>("LineNumber").Text = string.Format("{0}", line);
                sizeNoteLine = font.MeasureString(string.Format("{0}", noteLine)).X;
                labelLayer.GetChild<Label>("NoteLine").Text = string.Format("{0}", noteLine);
                labelLayer.GetChild<Label>("NoteLine").Position = new Vector2(280 - sizeNoteLine, 471);

            }
        }

        private void max_button_Pressed(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            if (!isSpin && freeSpin == 0)
            {
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                {
                    AudioManager.Current.PlaySoundEffect("note");
                }
                max_button.Background = max_on_texture;

                isAwardLight = false;
                lightNumber = 0;
                isFlashingEffect = false;
                isBright = false;

                AudioManager.Current.StopSoundEffect("light1");
                isPlayLight1 = false;
            }
        }

        /// <summary>
        /// Starts a spin when none is running and Config.AwardJackpot is clear. A paid spin needs
        /// noteLine no larger than the account; a free spin skips that check and uses up one count.
        /// A spin that cannot be paid saves the state and opens BrokeScreen instead.
        /// </summary>
        private void spin_button_Released(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            if (!isSpin && !Config.AwardJackpot)
            {
                if (noteLine <= GameClient.IntialUserInfo.Account || freeSpin != 0)
                {
                    spin_button.Background = spin_on_texture;
                    if (freeSpin == 0)
                    {
                        // Paid spin: the Money label counts down by the stake from the current
                        // account in steps of 100, and endAmount holds the final value in case the
                        // count ends before the result arrives. The request carries note / 100, so
                        // 1500 becomes 15.
                        baseValue = GameClient.IntialUserInfo.Account;
                        amount = -noteLine;
                        endAmount = GameClient.IntialUserInfo.Account - noteLine;
                        isEndAmount = true;
                        unit = 100;
                        isMoneyChangeEffect = true;


                        Config.gameClient.SendInformationToService("spin", note / 100, line, false);
                        // With isAcceptedResult false, Update keeps the columns spinning and runs
                        // the 10-second wait until the result arrives.
                        isAcceptedResult = false;

                    }
                    else
                    {
                        // Free spin: the count drops before the request, which passes true as its
                        // last argument. No Money count is started.
                        freeSpin--;
                        Config.gameClient.SendInformationToService("spin", note / 100, line, true);
                        isAcceptedResult = false;
                    }

                    if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                    {
                        AudioManager.Current.PlaySoundEffect("spin", true);
                    }

                    // The column timers restart at 1.2, 1.8 and 2.5 s, so the columns stop left to
                    // right; they only count down once isAcceptedResult becomes true. IntoFuzzy
                    // switches the strips to the m textures while they move.
                    isSpin = true;
                    spintime1 = 1.2f;
                    spintime2 = 1.8f;
                    spintime3 = 2.5f;
                    spinColumn3 = false;
                    spinColumn2 = false;
                    spinColumn1 = false;
                    IntoFuzzy(1);
                    IntoFuzzy(2);
                    IntoFuzzy(3);

                    // Clears the previous win from the label and from moneyWin, so the new result
                    // counts up from 0.
                    win = 0;
                    moneyWin = 0;
                    labelLayer.GetChild<Label>("Win").Text = string.Format("{0}", 0);
                    sizeWin = font.MeasureString(string.Format("{0}", 0)).X;
                    labelLayer.GetChild<Label>("Win").Position = new Vector2(168 - sizeWin, 471);

                    // Stops award blinking, flashing and the lamp chase. Update then keeps all 40
                    // lamps visible until a win sets isAwardLight again.
                    isAwardLight = false;
                    lightNumber = 0;
                    isFlashingEffect = false;
                    isBright = false;

                    AudioManager.Current.StopSoundEffect("light1");
                    isPlayLight1 = false;
                }
                else
                {
                    SaveGameState();
                    Popup(new BrokeScreen());
                }
            }
        }

        /// <summary>
        /// Does nothing; Released sets the pressed texture, and Update keeps it while isSpin is
        /// true.
        /// </summary>
        private void spin_button_Pressed(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {

        }

        /// <summary>
        /// Clears the global room fields and, when logged in, leaves the room and detaches the
        /// screen from the client. Then silences the spin and light sounds and navigates to
        /// ChooseGameScreen.
        /// </summary>
        private void MobanScreen_BackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Config.roomName = "null";
            Config.mobanscreen = null;
            if (GameClient.IsConnectedLogined)
            {
                Config.gameClient.Leave_Room();
                Config.gameClient.clearScreen();
            }
            AudioManager.Current.StopSoundEffect("spin");
            AudioManager.Current.StopSoundEffect("light1");

            Navigate(new ChooseGameScreen());
        }

        /// <summary>
        /// Released only raises isClickPaytable; Update opens the paytable after a 0.3 s delay. The
        /// guard also rejects the press while the menu request is pending, so the two requests
        /// share tanchukangJiangeTime without overlapping.
        /// </summary>
        private void paytable_button_Released(object sender, AEMobile.Android.GameFramework.TouchEventArgs e)
        {
            if (!isSpin && !isClickPaytable && !isClickMenu && freeSpin == 0)
            {
                isClickPaytable = true;
            }
        }

        private void paytable_button_Pressed(object sender, TouchEventArgs e)
        {
            if (!isSpin && !isClickPaytable && !isClickMenu && freeSpin == 0)
            {
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                {
                    AudioManager.Current.PlaySoundEffect("button_click");
                }
                AudioManager.Current.StopSoundEffect("light1");
                isPlayLight1 = false;
                paytable_button.Background = paytable_on_texture;
            }
        }

        /// <summary>
        /// Same delayed pattern as the paytable button: Update opens MobanSetInside once
        /// tanchukangJiangeTime runs out, and isClickMenu blocks a second request until then.
        /// </summary>
        private void menu_button_Released(object sender, TouchEventArgs e)
        {
            if (!isSpin && !isClickMenu && !isClickPaytable && freeSpin == 0)
            {
                isClickMenu = true;
            }
        }

        private void menu_button_Pressed(object sender, TouchEventArgs e)
        {
            if (!isSpin && !isClickMenu && !isClickPaytable && freeSpin == 0)
            {
                if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                {
                    AudioManager.Current.PlaySoundEffect("button_click");
                }
                AudioManager.Current.StopSoundEffect("light1");
                menu_button.Background = menu_on_texture;
                isPlayLight1 = false;
            }
        }


        /// <summary>
        /// 用于游戏画面的更新
        /// </summary>
        /// <param name="elapsedTime"></param>
        /// <param name="totalTime"></param>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Column timers run only after the result is in, so a slow reply lengthens the spin
            // instead of stopping columns before their symbols are set.
            if (isSpin && isAcceptedResult)
            {
                spintime1 -= (float)elapsedTime.TotalSeconds;
                spintime2 -= (float)elapsedTime.TotalSeconds;
                spintime3 -= (float)elapsedTime.TotalSeconds;
            }
            else if (isSpin && !isAcceptedResult)
            {
                // If no result arrives within wangluoyanchiTime seconds, the spin is abandoned.
                // The nine visible cells get the fixed symbol indexes 0 to 8 (so yuansuLength must
                // exceed 8), the columns are aligned and shown with normal textures, the spin
                // sound stops and ConnectResultScreen pops up. stopSpin and the column flags are
                // cleared so no payout follows, and timers of -10 keep the columns counted as
                // expired.
                wangluoyanchiTime -= (float)elapsedTime.TotalSeconds;
                if (wangluoyanchiTime < 0)
                {
                    wangluoyanchiTime = 10f;
                    isSpin = false;
                    ZhuandongJuanzhou1[2].Background = yuansu_texture[0];
                    ZhuandongJuanzhou1[2].ID = 0;
                    ZhuandongJuanzhou2[2].Background = yuansu_texture[1];
                    ZhuandongJuanzhou2[2].ID = 1;
                    ZhuandongJuanzhou3[2].Background = yuansu_texture[2];
                    ZhuandongJuanzhou3[2].ID = 2;
                    ZhuandongJuanzhou1[1].Background = yuansu_texture[3];
                    ZhuandongJuanzhou1[1].ID = 3;
                    ZhuandongJuanzhou2[1].Background = yuansu_texture[8];
                    ZhuandongJuanzhou2[1].ID = 8;
                    ZhuandongJuanzhou3[1].Background = yuansu_texture[4];
                    ZhuandongJuanzhou3[1].ID = 4;
                    ZhuandongJuanzhou1[0].Background = yuansu_texture[5];
                    ZhuandongJuanzhou1[0].ID = 5;
                    ZhuandongJuanzhou2[0].Background = yuansu_texture[7];
                    ZhuandongJuanzhou2[0].ID = 7;
                    ZhuandongJuanzhou3[0].Background = yuansu_texture[6];
                    ZhuandongJuanzhou3[0].ID = 6;

                    stopSpin = 0;
                    spintime1 = -10;
                    spintime2 = -10;
                    spintime3 = -10;

                    StopAssignPosition(1);
                    StopAssignPosition(2);
                    StopAssignPosition(3);
                    spinColumn1 = false;
                    spinColumn2 = false;
                    spinColumn3 = false;
                    IntoNormal(1);
                    IntoNormal(2);
                    IntoNormal(3);
                    AudioManager.Current.StopSoundEffect("spin");

                    Popup(new ConnectResultScreen(true));
                }
            }

            // A column stops once its timer reaches 0. While logged in, it also needs the result
            // and must not have stopped already; while logged out, only the second check applies.
            // Stopping plays the stop sound if sounds are on, restores normal textures, aligns the
            // column, adds it to stopSpin, starts an 11-step bounce and calls Bright, which now
            // sees this column as stopped.
            if (isSpin)
            {
                if (spintime1 <= 0)
                {
                    if (GameClient.IsConnectedLogined)
                    {
                        if (isAcceptedResult && !spinColumn1)
                        {
                            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                            {
                                AudioManager.Current.PlaySoundEffect("stop");
                            }

                            // Pins the timer at 0 so later frames keep entering this branch, where
                            // spinColumn1 prevents a second stop.
                            spintime1 = 0;
                            IntoNormal(1);
                            StopAssignPosition(1);
                            stopSpin++;
                            spinColumn1 = true;
                            jitterNumberOne = true;
                            JitterNumber1 = 11;
                            Bright();
                        }

                    }
                    else
                    {
                        if (!spinColumn1)
                        {
                            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                            {
                                AudioManager.Current.PlaySoundEffect("stop");
                            }

                            spintime1 = 0;
                            IntoNormal(1);
                            StopAssignPosition(1);
                            stopSpin++;
                            spinColumn1 = true;
                            jitterNumberOne = true;
                            JitterNumber1 = 11;
                            Bright();
                        }
                    }


                }
                else
                {
                    // Still spinning: the column moves down by speed, 70 units per Update call,
                    // regardless of frame time.
                    ZhuanDongJuanZhou(1, speed);
                }

                // Column 2 repeats column 1's stop sequence with its own timer, flag and bounce
                // counter; column 3 follows the same pattern below.
                if (spintime2 <= 0)
                {
                    if (GameClient.IsConnectedLogined)
                    {
                        if (isAcceptedResult && !spinColumn2)
                        {
                            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                            {
                                AudioManager.Current.PlaySoundEffect("stop");
                            }



                            spintime2 = 0;
                            IntoNormal(2);
                            StopAssignPosition(2);
                            stopSpin++;
                            spinColumn2 = true;
                            jitterNumberTwo = true;
                            JitterNumber2 = 11;
                            Bright();
                        }
                    }
                    else
                    {
                        if (!spinColumn2)
                        {
                            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                            {
                                AudioManager.Current.PlaySoundEffect("stop");
                            }



                            spintime2 = 0;
                            IntoNormal(2);
                            StopAssignPosition(2);
                            stopSpin++;
                            spinColumn2 = true;
                            jitterNumberTwo = true;
                            JitterNumber2 = 11;
                            Bright();
                        }
                    }

                }
                else
                {
                    ZhuanDongJuanZhou(2, speed);
                }

                if (spintime3 <= 0)
                {
                    if (GameClient.IsConnectedLogined)
                    {
                        if (isAcceptedResult && !spinColumn3)
                        {
                            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                            {
                                AudioManager.Current.PlaySoundEffect("stop");
                            }



                            spintime3 = 0;
                            IntoNormal(3);
                            StopAssignPosition(3);
                            stopSpin++;
                            spinColumn3 = true;
                            jitterNumberThree = true;
                            JitterNumber3 = 11;
                            Bright();
                        }
                    }
                    else
                    {
                        if (!spinColumn3)
                        {
                            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                            {
                                AudioManager.Current.PlaySoundEffect("stop");
                            }



                            spintime3 = 0;
                            IntoNormal(3);
                            StopAssignPosition(3);
                            stopSpin++;
                            spinColumn3 = true;
                            jitterNumberThree = true;
                            JitterNumber3 = 11;
                            Bright();
                        }
                    }


                }
                else
                {
                    ZhuanDongJuanZhou(3, speed);
                }
            }

            // Payout runs on the first frame where all three columns have stopped and finished
            // bouncing. stopSpin is reset first so it cannot run twice. key_sum, score_sum and
            // free_sum count per-line result types for the statistics written below.
            if (stopSpin == 3 && !jitterNumberOne && !jitterNumberTwo && !jitterNumberThree)
            {
                int key_sum = 0;
                int score_sum = 0;
                int free_sum = 0;
                stopSpin = 0;
                isSpin = false;
                // Refills the step budgets so this result's Money and Win counts each get 10
                // steps.
                changeMoney = 10;
                changeWin = 10;
                winGold = 0;//在满足条件的线上赢得的总金币数
                isWinFreeSpin = false;
                winFreespinNumber = 0;
                int Zengjiaode_freespin = 0;//赢得free的总数目
                isWinJackPot = false;//是否获得jack
                bool isKeyAward=false;
                // An empty typeResult returns from Update at once. Otherwise typeResult must hold
                // at least line entries, because the loop reads indexes 0 to line - 1.
                if (typeResult.Count==0)
                {
                    return;
                }
                for (int i = 0; i < line; i++)
                {
                    // Type 1 adds to key_sum. Type 2 adds to score_sum and, when logged in, marks
                    // a jackpot win. Type 3 adds to score_sum or free_sum depending on
                    // MobanData.IsStaticFreeSpin.
                    switch (typeResult[i])
                    {
                        case 1:
                            key_sum++;
                            break;
                        case 2:
                            if (GameClient.IsConnectedLogined)
                            {
                                isWinJackPot = true;
                            }
                            score_sum++;
                            break;
                        case 3:
                            if (MobanData.IsStaticFreeSpin)
                            {
                                score_sum++;
                            }
                            else
                            {
                                free_sum++;
                            }
                            break;
                        // Types 17 to 20 grant free spins only with a per-line stake of at least
                        // 500. Type 17 adds 3, 4 or 5 for notes 500, 1000 and 1500; types 18 to 20
                        // add 2, 3 or 4. Other notes from 500 up, such as 2500, set isWinFreeSpin
                        // but add nothing. For example, two type-18 lines at note 1000 add 6.
                        case 17:
                            if (note >= 500)
                            {
                                if (MobanData.IsStaticFreeSpin)
                                {
                                    free_sum++;
                                }
                                if (note == 500)
                                {
                                    freeSpin = freeSpin + 3;
                                    Zengjiaode_freespin += 3;
                                }
                                else if (note == 1000)
                                {
                                    freeSpin = freeSpin + 4;
                                    Zengjiaode_freespin += 4;
                                }
                                else if (note == 1500)
                                {
                                    freeSpin = freeSpin + 5;
                                    Zengjiaode_freespin += 5;
                                }
                                winFreespinNumber++;
                                isWinFreeSpin = true;
                            }
                            break;
                        case 18:
                            if (note >= 500)
                            {
                                if (MobanData.IsStaticFreeSpin)
                                {
                                    free_sum++;
                                }
                                if (note == 500)
                                {
                                    freeSpin = freeSpin + 2;
                                    Zengjiaode_freespin += 2;
                                }
                                else if (note == 1000)
                                {
                                    freeSpin = freeSpin + 3;
                                    Zengjiaode_freespin += 3;
                                }
                                else if (note == 1500)
                                {
                                    freeSpin = freeSpin + 4;
                                    Zengjiaode_freespin += 4;
                                }
                                winFreespinNumber++;
                                isWinFreeSpin = true;
                            }
                            break;
                        case 19:
                            if (note >= 500)
                            {
                                if (MobanData.IsStaticFreeSpin)
                                {
                                    free_sum++;
                                }
                                if (note == 500)
                                {
                                    freeSpin = freeSpin + 2;
                                    Zengjiaode_freespin += 2;
                                }
                                else if (note == 1000)
                                {
                                    freeSpin = freeSpin + 3;
                                    Zengjiaode_freespin += 3;
                                }
                                else if (note == 1500)
                                {
                                    freeSpin = freeSpin + 4;
                                    Zengjiaode_freespin += 4;
                                }
                                winFreespinNumber++;
                                isWinFreeSpin = true;
                            }
                            break;
                        case 20:
                            if (note >= 500)
                            {
                                if(MobanData.IsStaticFreeSpin)
                                {
                                    free_sum++;
                                }
                                if (note == 500)
                                {
                                    freeSpin = freeSpin + 2;
                                    Zengjiaode_freespin += 2;
                                }
                                else if (note == 1000)
                                {
                                    freeSpin = freeSpin + 3;
                                    Zengjiaode_freespin += 3;
                                }
                                else if (note == 1500)
                                {
                                    freeSpin = freeSpin + 4;
                                    Zengjiaode_freespin += 4;
                                }
                                winFreespinNumber++;
                                isWinFreeSpin = true;
                            }
                            break;
                    }
                    // Types 1, 3, 4, 5 and 8 mark a key award, which later opens AwardScreen when
                    // neither free spins nor a jackpot were won.
                    if(typeResult[i]==1||typeResult[i]==3||typeResult[i]==4||typeResult[i]==5||typeResult[i]==8)
                    {
                        isKeyAward=true;
                    }
                }
                // A win starts both counts. Money steps up by 100 per tick from the account minus
                // the stake, and Win steps up from 0 by 100; each runs for at most 10 ticks before
                // snapping to its final value. The reels also begin flashing and the win sound
                // plays.
                if (win != 0)
                {
                    baseValue = GameClient.IntialUserInfo.Account - noteLine;
                    amount = win;
                    unit = 100;
                    isMoneyChangeEffect = true;
                    baseValueWin = 0;
                    unitWin = 100;
                    amountWin = win;
                    isWinChangeEffect = true;
                    isFlashingEffect = true;

                    if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                    {
                        AudioManager.Current.PlaySoundEffect("winning");
                    }

                    isAwardwin = true;
                }


                // Key awards open AwardScreen with a variant drawn from Config.GetRandomNumber(1,
                // 4); free-spin and jackpot wins open AwardEffectScreen instead.
                if (isKeyAward && !isWinFreeSpin && !isWinJackPot)
                {
                    isBigAwardEffect = true;
                    Popup(new AwardScreen(Config.GetRandomNumber(1,4),machineName));
                }



                // Any win switches the lamps from the chase to the all-on/all-off blink.
                if (win != 0)
                {
                    isAwardLight = true;
                }
                // Free spins and jackpots each store the machine name under "Type" and save the
                // state before opening AwardEffectScreen: mode 1 with the number of free spins
                // added this spin, or mode 2 with 0.
                if (isWinFreeSpin)
                {
                    if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                    {
                        AudioManager.Current.PlaySoundEffect("freespin");
                    }

                    isFlashingEffect = true;
                    StateManager.Shared.Set<string>("Type", machineName);
                    SaveGameState();
                    Popup(new AwardEffectScreen(1, Zengjiaode_freespin));
                }
                if (isWinJackPot)
                {
                    if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                    {
                        AudioManager.Current.PlaySoundEffect("jackpot");
                    }

                    isFlashingEffect = true;
                    StateManager.Shared.Set<string>("Type", machineName);
                    SaveGameState();
                    Popup(new AwardEffectScreen(2, 0));
                }




                // The daily counters reset when the day-of-month of the stored LastRecordTime is
                // lower than today's, and are added to otherwise. The history counters are added
                // to whatever the day. "Played" counts paid-out spins.
                currentTime = DateTime.Now;
                if (StateManager.Shared.Get<DateTime>("LastRecordTime").Day < currentTime.Day)
                {
                    StateManager.Shared.Set<int>("TheDay" + machineName + "Award1", key_sum);
                    StateManager.Shared.Set<int>("TheDay" + machineName + "Award2", score_sum);
                    StateManager.Shared.Set<int>("TheDay" + machineName + "Award3", free_sum);
                    StateManager.Shared.Set<int>("TheDay" + machineName + "Played", 1);
                }
                else
                {
                    StateManager.Shared.Set<int>("TheDay" + machineName + "Award1", StateManager.Shared.Get<int>("TheDay" + machineName + "Award1") + key_sum);
                    StateManager.Shared.Set<int>("TheDay" + machineName + "Award2", StateManager.Shared.Get<int>("TheDay" + machineName + "Award2") + score_sum);
                    StateManager.Shared.Set<int>("TheDay" + machineName + "Award3", StateManager.Shared.Get<int>("TheDay" + machineName + "Award3") + free_sum);
                    StateManager.Shared.Set<int>("TheDay" + machineName + "Played", StateManager.Shared.Get<int>("TheDay" + machineName + "Played") + 1);
                }

                StateManager.Shared.Set<int>("History" + machineName + "Award1", StateManager.Shared.Get<int>("History" + machineName + "Award1") + key_sum);
                StateManager.Shared.Set<int>("History" + machineName + "Award2", StateManager.Shared.Get<int>("History" + machineName + "Award2") + score_sum);
                StateManager.Shared.Set<int>("History" + machineName + "Award3", StateManager.Shared.Get<int>("History" + machineName + "Award3") + free_sum);
                StateManager.Shared.Set<int>("History" + machineName + "Played", StateManager.Shared.Get<int>("History" + machineName + "Played") + 1);
                StateManager.Shared.Set<DateTime>("LastRecordTime", currentTime);

                
                // Returns moneyWin to 0 so later Money counts finish on the full account value.
                moneyWin = 0;
            }

            // Menu and paytable requests wait tanchukangJiangeTime (0.3 s) with the pressed
            // texture still shown. Then each restores its button, records the machine name under
            // "GameSet" or "Paytable", saves the state and opens its popup; the paytable popup
            // reads paytable1.xnb from the machine's folder.
            if (isClickMenu)
            {
                tanchukangJiangeTime -= (float)elapsedTime.TotalSeconds;
                if (tanchukangJiangeTime < 0)
                {
                    tanchukangJiangeTime = 0.3f;
                    isClickMenu = false;
                    menu_button.Background = menu_texture;
                    StateManager.Shared.Set<string>("GameSet", machineName);
                    SaveGameState();
                    Popup(new MobanSetInside());
                }
            }

            if (isClickPaytable)
            {
                tanchukangJiangeTime -= (float)elapsedTime.TotalSeconds;
                if (tanchukangJiangeTime < 0)
                {
                    tanchukangJiangeTime = 0.3f;
                    isClickPaytable = false;
                    paytable_button.Background = paytable_texture;
                    StateManager.Shared.Set<string>("Paytable", machineName);
                    SaveGameState();
                    //新的付钱表的页面
                    Popup(new PaytableScreen(MobanData.DynamicPath + machineName + "/paytable1.xnb","null"));
                }
            }

            // Shared 0.1 s ticker that advances each active count by one step per tick. A count
            // runs while its flag is set and its unit is not 0.
            moneyfloat -= (float)elapsedTime.TotalSeconds;
            if (moneyfloat <= 0)
            {
                moneyfloat = 0.1f;
                if (isWinChangeEffect && unitWin != 0)
                {
                    WinChangeEffect(baseValueWin, amountWin, unitWin);
                }
                if (isMoneyChangeEffect && unit != 0)
                {
                    MoneyChangeEffect(baseValue, amount, unit);
                }
            }

            // The jackpot count advances one unit per jackpotnumberEffectTime1 interval while
            // steps remain.
            if (isJackpotNumberEffect && changeJackpotNumber != 0)
            {
                jackpotnumberEffectTime -= (float)elapsedTime.TotalSeconds;
                if (jackpotnumberEffectTime <= 0)
                {
                    VisibleJackpotEffect();
                    jackpotnumberEffectTime = jackpotnumberEffectTime1;
                }
            }
            // The spin button texture follows isSpin on every frame, which also covers spins
            // started automatically for free spins.
            if (!isSpin)
            {
                spin_button.Background = spin_texture;
            }
            else
            {
                spin_button.Background = spin_on_texture;
            }

            // Each stopped column bounces through stopJitterEffect until its counter reaches 0.
            // StopAssignPosition then realigns it exactly and the flag clears, which lets the
            // payout above run.
            if (jitterNumberOne)
            {
                if (JitterNumber1 != 0)
                {
                    stopJitterEffect(1);
                }
                else
                {
                    StopAssignPosition(1);
                    jitterNumberOne = false;
                }
            }

            if (jitterNumberTwo)
            {
                if (JitterNumber2 != 0)
                {
                    stopJitterEffect(2);
                }
                else
                {
                    StopAssignPosition(2);
                    jitterNumberTwo = false;
                }
            }

            if (jitterNumberThree)
            {
                if (JitterNumber3 != 0)
                {
                    stopJitterEffect(3);
                }
                else
                {
                    StopAssignPosition(3);
                    jitterNumberThree = false;
                }
            }

            // The looping spin sound is stopped on every idle frame while sounds are enabled.
            if (!isSpin && StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.StopSoundEffect("spin");
            }

            // Lamp chase: every lightTime step, a window of 17 consecutive lamps moves one place.
            // At lightNumber 0, lamps 0 to 16 turn on and 39 turns off. From 1 to 23, lamp
            // lightNumber + 16 turns on; from 24 to 39, lamp lightNumber - 24 turns on; each of
            // these steps also turns off lamp lightNumber - 1. For example, at 30 lamp 6 turns on
            // and lamp 29 turns off.
            if (!isAwardLight && isPlayLight1)
            {
                lightTime -= (float)elapsedTime.TotalSeconds;
                if (lightTime <= 0)
                {
                    if (lightNumber == 0)
                    {
                        for (int i = 0; i <= 16; i++)
                        {
                            lightSprites[lightNumber + i].Visible = true;
                        }
                        lightSprites[39].Visible = false;
                    }
                    else if (lightNumber < 39 - 15)
                    {
                        lightSprites[lightNumber + 16].Visible = true;
                        lightSprites[lightNumber - 1].Visible = false;
                    }
                    else
                    {
                        lightSprites[lightNumber - 24].Visible = true;
                        lightSprites[lightNumber - 1].Visible = false;
                    }

                    if (lightNumber == 39)
                    {
                        lightNumber = 0;
                    }
                    else
                    {
                        lightNumber++;
                    }
                    lightTime = 0.02f;
                }
            }
            else if (isAwardLight)
            {
                // Award blink: all 40 lamps toggle together every 0.5 s.
                awardLightTime -= (float)elapsedTime.TotalSeconds;
                if (awardLightTime <= 0)
                {
                    if (isAllBright)
                    {
                        for (int i = 0; i < 40; i++)
                        {
                            lightSprites[i].Visible = true;
                        }
                        isAllBright = !isAllBright;
                    }
                    else
                    {
                        for (int i = 0; i < 40; i++)
                        {
                            lightSprites[i].Visible = false;
                        }
                        isAllBright = !isAllBright;
                    }
                    awardLightTime = 0.5f;
                }
            }
            else
            {

                // With neither the chase nor the blink active, every lamp stays lit.
                for (int i = 0; i < 40; i++)
                {
                    lightSprites[i].Visible = true;
                }
            }

            // Win flashing alternates once per FlashingTime period: first the three columns return
            // to normal textures, then on the next expiry Bright re-highlights the paylines. The
            // first branch reloads the timer, so the second cannot also fire in the same frame.
            if (isFlashingEffect)
            {
                FlashingTime -= (float)elapsedTime.TotalSeconds;

                if (FlashingTime < 0 && !isBright)
                {
                    IntoNormal(3);
                    IntoNormal(1);
                    IntoNormal(2);
                    FlashingTime = 0.5f;
                    isBright = true;
                }
                if (FlashingTime < 0 && isBright)
                {
                    FlashingTime = 0.5f;
                    isBright = false;
                    Bright();
                }
            }


            // Each award timer counts down, clears its flag when it expires and is reloaded with
            // its starting length.
            if (isAwardEffectScreen)
            {
                awardEffectScreen -= (float)elapsedTime.TotalSeconds;
                if (awardEffectScreen < 0)
                {
                    isAwardEffectScreen = false;
                    awardEffectScreen = 5;
                }
            }

            if (isBigAwardEffect)
            {
                bigAwardEffect -= (float)elapsedTime.TotalSeconds;
                if (bigAwardEffect < 0f)
                {
                    isBigAwardEffect = false;
                    bigAwardEffect = 9.0f;
                }
            }

            if (isAwardwin)
            {
                awardwin -= (float)elapsedTime.TotalSeconds;
                if (awardwin < 0)
                {
                    isAwardwin = false;
                    awardwin = 1.5f;
                }
            }

            // The free-spin count label shifts slightly left as the number grows: x = 432 for 1,
            // 430 for 2 to 9, and 427 from 10 up.
            if (freeSpin != 0)
            {
                messageLayer.GetChild<Label>("freespin_background").Text = string.Format("{0}", freeSpin);
                if (freeSpin == 1)
                {
                    messageLayer.GetChild<Label>("freespin_background").Position = new Vector2(432, 685);
                }
                else if (freeSpin < 10)
                {
                    messageLayer.GetChild<Label>("freespin_background").Position = new Vector2(430, 685);
                }
                else
                {
                    messageLayer.GetChild<Label>("freespin_background").Position = new Vector2(427, 685);
                }


                messageLayer.Visible = true;
                bgfreespinLayer.Visible = true;
            }
            else
            {
                messageLayer.Visible = false;
                bgfreespinLayer.Visible = false;
            }


            // Plays free spins automatically. While the screen is active, no jackpot award or
            // Config.xianshizhongjiang display is pending and no spin is running, a free spin
            // starts every 3 s with the same setup as a manual free spin.
            if (IsActive && !Config.AwardJackpot && freeSpin != 0 && !isSpin && !Config.xianshizhongjiang)
            {
                freespinjiangeTime -= (float)elapsedTime.TotalSeconds;
                if (freespinjiangeTime < 0)
                {
                    if (freeSpin != 0)
                    {
                        spin_button.Background = spin_on_texture;
                        Config.gameClient.SendInformationToService("spin", note / 100, line, true);
                        isAcceptedResult = false;
                        freeSpin--;
                        if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                        {
                            AudioManager.Current.PlaySoundEffect("spin", true);
                        }

                        isSpin = true;
                        spintime1 = 1.2f;
                        spintime2 = 1.8f;
                        spintime3 = 2.5f;
                        spinColumn3 = false;
                        spinColumn2 = false;
                        spinColumn1 = false;
                        IntoFuzzy(1);
                        IntoFuzzy(2);
                        IntoFuzzy(3);

                        win = 0;
                        moneyWin = 0;
                        labelLayer.GetChild<Label>("Win").Text = string.Format("{0}", 0);
                        sizeWin = font.MeasureString(string.Format("{0}", 0)).X;
                        labelLayer.GetChild<Label>("Win").Position = new Vector2(168 - sizeWin, 471);

                        isAwardLight = false;
                        lightNumber = 0;
                        isFlashingEffect = false;
                        isBright = false;
                        AudioManager.Current.StopSoundEffect("light1");
                        isPlayLight1 = false;
                    }
                    freespinjiangeTime = 3;
                }
            }

            //强行修改金钱，页面点击
            if (Config.chooseScreenMoneyShuaxin)
            {
                // When Config.chooseScreenMoneyShuaxin is set, the Money label is rewritten from
                // the account once and right-aligned at 415, then the flag is cleared.
                labelLayer.GetChild<Label>("Money").Text = GameClient.IntialUserInfo.Account.ToString();
                sizeMoney = font.MeasureString(string.Format("{0}", GameClient.IntialUserInfo.Account.ToString())).X;
                labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
                Config.chooseScreenMoneyShuaxin = false;
            }

            // After a jackpot result, jackpot_label alternates its textures every 0.5 s;
            // isWinJackPot stays set until the next payout resets it.
            if (MobanData.IsHaveJackPot && isWinJackPot)
            {
                jackpot_bianhua_time -= (float)elapsedTime.TotalSeconds;
                if (jackpot_bianhua_time < 0)
                {
                    jackpot_bianhua_time = 0.5f;
                    if (jackpot_label.Background == jackpot_texture)
                    {
                        jackpot_label.Background = jackpot_on_texture;
                    }
                    else
                    {
                        jackpot_label.Background = jackpot_texture;
                    }
                }
            }

            // While logged out, the jackpot area shows NO NETWORK in place of the number,
            // re-aligned at x = 420 on every frame.
            if (!GameClient.IsConnectedLogined && MobanData.IsHaveJackPot)
            {
                jackpot_wenzi_label.Visible = true;
                jackpot_number_label.Visible = false;
                jackpot_number_font_width = notnetfont.MeasureString("NO NETWORK").X;
                jackpot_wenzi_label.Position = new Vector2(420 - jackpot_number_font_width, MobanData.jackpotNumberY + 7);
                jackpot_wenzi_label.Text = "NO NETWORK";
            }

            base.Update(elapsedTime, totalTime);
        }

        /// <summary>
        /// 用于场景的绘画
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="elapsedTime"></param>
        /// <param name="totalTime"></param>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Draw(spriteBatch, elapsedTime, totalTime);

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            if (line == 1)
            {
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 272), Color.White);
            }
            else if (line == 2)
            {
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 187), Color.White);
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 272), Color.White);
            }
            else if (line == 3)
            {
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 187), Color.White);
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 272), Color.White);
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 357), Color.White);
            }
            else if (line == 4)
            {
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 187), Color.White);
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 272), Color.White);
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 357), Color.White);
                spriteBatch.Draw(line_four_texture, new Vector2(0, 152), Color.White);
            }
            else if (line == 5)
            {
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 187), Color.White);
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 272), Color.White);
                spriteBatch.Draw(line_hua_texture, new Vector2(0, 357), Color.White);
                spriteBatch.Draw(line_four_texture, new Vector2(0, 152), Color.White);
                spriteBatch.Draw(line_five_texture, new Vector2(0, 152), Color.White);
            }


            spriteBatch.End();

        }

        /// <summary>
        /// 触屏事件触发
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public override bool HandleInput(AEMobile.Android.GameFramework.Input.InputState input)
        {
            // Records each tap position in curPosition and compares it with the three reel regions
            // built from textureTopX, textureWidth, space1 and textureTopY; a double tap clears
            // curPosition. The input is then passed to the base handler.
            foreach (GestureSample swipe in input.Gestures)
            {

                switch (swipe.GestureType)
                {
                    case GestureType.Tap:
                        curPosition = swipe.Position;
                        if (curPosition.X <= textureTopX + textureWidth && curPosition.X >= textureTopX && curPosition.Y <= textureTopY + textureHeight * 3)
                        {
                            float jiangeJuli = curPosition.Y - textureTopY;
                        }
                        if (curPosition.X <= textureTopX + textureWidth * 2 + space1 && curPosition.X >= textureTopX + textureWidth + space1 && curPosition.Y <= textureTopY + textureHeight * 3)
                        {
                            float jiangeJuli = curPosition.Y - textureTopY;
                        }

                        if (curPosition.X <= textureTopX + textureWidth * 3 + space1 * 2 && curPosition.X >= textureTopX + textureWidth * 2 + space1 * 2 && curPosition.Y <= textureTopY + textureHeight * 3 && curPosition.Y >= textureTopY)
                        {
                            break;
                        }
                        break;
                    case GestureType.DoubleTap:
                        curPosition = Vector2.Zero;
                        break;
                }
            }

            return base.HandleInput(input);
        }

        #region 设置菜单中函数

        /// <summary>
        /// 设置转动
        /// </summary>
        /// <param name="colunm"></param>
        /// <param name="speed"></param>
        private void ZhuanDongJuanZhou(int colunm, Vector2 speed)
        {
            // Moves every sprite of one column by speed and wraps any sprite that leaves the strip
            // by the strip length (yuansuLength × 90), so the column behaves as an endless loop.
            // Moving down, a sprite past y = 467 jumps up; moving up, a sprite above 467 - length
            // × 90 jumps down. For example, with 10 sprites, a sprite pushed to 500 moves to 500 -
            // 900 = -400. A zero speed moves nothing.
            switch (colunm)
            {
                case 1:
                    for (int i = 0; i < ZhuandongJuanzhou1.Length; i++)
                    {
                        ZhuandongJuanzhou1[i].Position += speed;
                        if (speed.Y > 0)
                        {
                            // The wrap threshold is sprite 0's starting centre, 422 + 45 = 467.
                            if (ZhuandongJuanzhou1[i].Position.Y > (422f + textureHeight / 2f))
                            {
                                ZhuandongJuanzhou1[i].Position -= new Vector2(0, ZhuandongJuanzhou1.Length * textureHeight);
                            }
                        }
                        else if (speed.Y < 0)
                        {
                            if (ZhuandongJuanzhou1[i].Position.Y < (422f + textureHeight / 2f) - textureHeight * ZhuandongJuanzhou1.Length)
                            {
                                ZhuandongJuanzhou1[i].Position += new Vector2(0, ZhuandongJuanzhou1.Length * textureHeight);
                            }
                        }
                    }
                    break;
                case 2:
                    for (int i = 0; i < ZhuandongJuanzhou2.Length; i++)
                    {
                        ZhuandongJuanzhou2[i].Position += speed;
                        if (speed.Y > 0)
                        {
                            if (ZhuandongJuanzhou2[i].Position.Y > (422f + textureHeight / 2f))
                            {
                                ZhuandongJuanzhou2[i].Position -= new Vector2(0, ZhuandongJuanzhou2.Length * textureHeight);
                            }
                        }
                        else if (speed.Y < 0)
                        {
                            if (ZhuandongJuanzhou2[i].Position.Y < (422f + textureHeight / 2f) - textureHeight * ZhuandongJuanzhou2.Length)
                            {
                                ZhuandongJuanzhou2[i].Position += new Vector2(0, ZhuandongJuanzhou2.Length * textureHeight);
                            }
                        }
                    }
                    break;
                case 3:
                    for (int i = 0; i < ZhuandongJuanzhou3.Length; i++)
                    {
                        ZhuandongJuanzhou3[i].Position += speed;
                        if (speed.Y > 0)
                        {
                            if (ZhuandongJuanzhou3[i].Position.Y > (422f + textureHeight / 2f))
                            {
                                ZhuandongJuanzhou3[i].Position -= new Vector2(0, ZhuandongJuanzhou3.Length * textureHeight);
                            }
                        }
                        else if (speed.Y < 0)
                        {
                            if (ZhuandongJuanzhou3[i].Position.Y < (422f + textureHeight / 2f) - textureHeight * ZhuandongJuanzhou3.Length)
                            {
                                ZhuandongJuanzhou3[i].Position += new Vector2(0, ZhuandongJuanzhou3.Length * textureHeight);
                            }
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// 当开始摇动转盘时原素重新排列
        /// </summary>
        private void RearrangeYuanSu()
        {

            // Local result generator. It increments this machine's spin counter and fills each of
            // the nine visible cells by a weighted draw from its MobanData.JuanZhou list; the
            // first digit picks the row (1 goes to sprite 2, 2 to sprite 1, 3 to sprite 0) and the
            // second picks the column. The draw sums the weights, takes a random value and picks
            // the first index whose running total is greater; weights 5, 3, 2 with a draw of 6
            // give index 1. A draw at or above the total leaves the cell's old symbol.
            StateManager.Shared.Set<int>(machineName + "Number", StateManager.Shared.Get<int>(machineName + "Number") + 1);
            int jieguoSum = 0;
            int jieguo = 0;
            #region 获得结果
            for (int i = 0; i < MobanData.JuanZhou11.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou11[i];
            }
            jieguo = Config.GetRandomNumber(0, jieguoSum);
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou11.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou11[i];
                if (jieguo < jieguoSum)
                {
                    ZhuandongJuanzhou1[2].Background = yuansu_texture[i];
                    ZhuandongJuanzhou1[2].ID = i;
                    break;
                }
            }
            #endregion
            #region 获得结果
            // The other eight cells repeat the same draw, each with its own weight list.
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou12.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou12[i];
            }
            jieguo = Config.GetRandomNumber(0, jieguoSum);
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou12.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou12[i];
                if (jieguo < jieguoSum)
                {
                    ZhuandongJuanzhou2[2].Background = yuansu_texture[i];
                    ZhuandongJuanzhou2[2].ID = i;
                    break;
                }
            }
            #endregion
            #region 获得结果
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou13.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou13[i];
            }
            jieguo = Config.GetRandomNumber(0, jieguoSum);
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou13.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou13[i];
                if (jieguo < jieguoSum)
                {
                    ZhuandongJuanzhou3[2].Background = yuansu_texture[i];
                    ZhuandongJuanzhou3[2].ID = i;
                    break;
                }
            }
            #endregion
            #region 获得结果
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou21.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou21[i];
            }
            jieguo = Config.GetRandomNumber(0, jieguoSum);
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou21.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou21[i];
                if (jieguo < jieguoSum)
                {
                    ZhuandongJuanzhou1[1].Background = yuansu_texture[i];
                    ZhuandongJuanzhou1[1].ID = i;

                    test21[i]++;
                    break;
                }
            }
            #endregion
            #region 获得结果
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou22.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou22[i];
            }
            jieguo = Config.GetRandomNumber(0, jieguoSum);
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou22.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou22[i];
                if (jieguo < jieguoSum)
                {
                    ZhuandongJuanzhou2[1].Background = yuansu_texture[i];
                    ZhuandongJuanzhou2[1].ID = i;
                    test22[i]++;
                    break;
                }
            }
            #endregion
            #region 获得结果
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou23.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou23[i];
            }
            jieguo = Config.GetRandomNumber(0, jieguoSum);
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou23.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou23[i];
                if (jieguo < jieguoSum)
                {
                    ZhuandongJuanzhou3[1].Background = yuansu_texture[i];
                    ZhuandongJuanzhou3[1].ID = i;
                    test23[i]++;
                    break;
                }
            }
            #endregion
            #region 获得结果
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou31.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou31[i];
            }
            jieguo = Config.GetRandomNumber(0, jieguoSum);
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou31.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou31[i];
                if (jieguo < jieguoSum)
                {
                    ZhuandongJuanzhou1[0].Background = yuansu_texture[i];
                    ZhuandongJuanzhou1[0].ID = i;
                    break;
                }
            }
            #endregion
            #region 获得结果
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou32.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou32[i];
            }
            jieguo = Config.GetRandomNumber(0, jieguoSum);
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou32.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou32[i];
                if (jieguo < jieguoSum)
                {
                    ZhuandongJuanzhou2[0].Background = yuansu_texture[i];
                    ZhuandongJuanzhou2[0].ID = i;
                    break;
                }
            }
            #endregion
            #region 获得结果
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou33.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou33[i];
            }
            jieguo = Config.GetRandomNumber(0, jieguoSum);
            jieguoSum = 0;
            for (int i = 0; i < MobanData.JuanZhou33.Count; i++)
            {
                jieguoSum += MobanData.JuanZhou33[i];
                if (jieguo < jieguoSum)
                {
                    ZhuandongJuanzhou3[0].Background = yuansu_texture[i];
                    ZhuandongJuanzhou3[0].ID = i;
                    break;
                }
            }
            #endregion
            // Filler sprites from index 3 up get random symbol indexes below the strip length;
            // they show only while the strip scrolls.
            for (int i = 3; i < ZhuandongJuanzhou1.Length; i++)
            {
                jieguo = Config.GetRandomNumber(0, ZhuandongJuanzhou1.Length);
                ZhuandongJuanzhou1[i].Background = yuansu_texture[jieguo];
                ZhuandongJuanzhou1[i].ID = jieguo;
            }

            for (int i = 3; i < ZhuandongJuanzhou2.Length; i++)
            {
                jieguo = Config.GetRandomNumber(0, ZhuandongJuanzhou2.Length);
                ZhuandongJuanzhou2[i].Background = yuansu_texture[jieguo];
                ZhuandongJuanzhou2[i].ID = jieguo;
            }

            for (int i = 3; i < ZhuandongJuanzhou3.Length; i++)
            {
                jieguo = Config.GetRandomNumber(0, ZhuandongJuanzhou3.Length);
                ZhuandongJuanzhou3[i].Background = yuansu_texture[jieguo];
                ZhuandongJuanzhou3[i].ID = jieguo;
            }
        }


        /// <summary>
        /// 接受到返回的结果修改元素
        /// </summary>
        /// <param name="array"></param>
        public void AcceptedRearrangeYuanSuAndResult(int[] array, int win, int[] type)
        {
            // Receives a result: marks it as accepted and restarts the 10 s wait, stores the win
            // in win and moneyWin, and keeps the per-line types. The nine symbol IDs are written
            // row by row, left to right: array[0..2] to the top row (sprite 2), [3..5] to the
            // middle (sprite 1) and [6..8] to the bottom (sprite 0). array needs at least nine
            // entries, each below yuansuLength.
            isAcceptedResult = true;
            wangluoyanchiTime = 10f;
            this.win = win;
            moneyWin = win;
            typeResult = type.ToList();
            int jieguo = 0;
            ZhuandongJuanzhou1[2].Background = yuansu_texture[array[0]];
            ZhuandongJuanzhou1[2].ID = array[0];
            ZhuandongJuanzhou2[2].Background = yuansu_texture[array[1]];
            ZhuandongJuanzhou2[2].ID = array[1];
            ZhuandongJuanzhou3[2].Background = yuansu_texture[array[2]];
            ZhuandongJuanzhou3[2].ID = array[2];
            ZhuandongJuanzhou1[1].Background = yuansu_texture[array[3]];
            ZhuandongJuanzhou1[1].ID = array[3];
            ZhuandongJuanzhou2[1].Background = yuansu_texture[array[4]];
            ZhuandongJuanzhou2[1].ID = array[4];
            ZhuandongJuanzhou3[1].Background = yuansu_texture[array[5]];
            ZhuandongJuanzhou3[1].ID = array[5];
            ZhuandongJuanzhou1[0].Background = yuansu_texture[array[6]];
            ZhuandongJuanzhou1[0].ID = array[6];
            ZhuandongJuanzhou2[0].Background = yuansu_texture[array[7]];
            ZhuandongJuanzhou2[0].ID = array[7];
            ZhuandongJuanzhou3[0].Background = yuansu_texture[array[8]];
            ZhuandongJuanzhou3[0].ID = array[8];

            for (int i = 3; i < ZhuandongJuanzhou1.Length; i++)
            {
                jieguo = Config.GetRandomNumber(0, ZhuandongJuanzhou1.Length);
                ZhuandongJuanzhou1[i].Background = yuansu_texture[jieguo];
                ZhuandongJuanzhou1[i].ID = jieguo;
            }

            for (int i = 3; i < ZhuandongJuanzhou2.Length; i++)
            {
                jieguo = Config.GetRandomNumber(0, ZhuandongJuanzhou2.Length);
                ZhuandongJuanzhou2[i].Background = yuansu_texture[jieguo];
                ZhuandongJuanzhou2[i].ID = jieguo;
            }

            for (int i = 3; i < ZhuandongJuanzhou3.Length; i++)
            {
                jieguo = Config.GetRandomNumber(0, ZhuandongJuanzhou3.Length);
                ZhuandongJuanzhou3[i].Background = yuansu_texture[jieguo];
                ZhuandongJuanzhou3[i].ID = jieguo;
            }
        }

        /// <summary>
        /// 用于让某一列迅速停止在中间并显示结果
        /// </summary>
        /// <param name="column"></param>
        private void StopAssignPosition(int column)
        {
            // Computes the offset that puts sprite 1's centre at textureTopY + 45 + 90, the middle
            // of three 90-high rows starting at textureTopY. The whole column moves by that offset
            // through ZhuanDongJuanZhou, which keeps the spacing and wrapping. With textureTopY
            // 200, sprite 1 at 310 moves by +25 to 335.
            Vector2 JuLi = Vector2.Zero;
            switch (column)
            {
                case 1:
                    JuLi = new Vector2(0, (textureTopY + textureHeight / 2) + textureHeight - ZhuandongJuanzhou1[1].Position.Y);
                    break;
                case 2:
                    JuLi = new Vector2(0, (textureTopY + textureHeight / 2) + textureHeight - ZhuandongJuanzhou2[1].Position.Y);
                    break;
                case 3:
                    JuLi = new Vector2(0, (textureTopY + textureHeight / 2) + textureHeight - ZhuandongJuanzhou3[1].Position.Y);
                    break;
            }
            ZhuanDongJuanZhou(column, JuLi);
        }

        /// <summary>
        /// 用于余额的变化
        /// </summary>
        /// <param name="baseValue"></param>
        /// <param name="amount"></param>
        /// <param name="unit"></param>
        private void MoneyChangeEffect(long baseValue, long amount, long unit)
        {
            // One tick of the Money count. While the remaining amount is at least one unit, the
            // label moves one unit toward the target, both the parameters and the fields advance,
            // and changeMoney counts down from 10. After 10 steps, or when less than a unit
            // remains, the label snaps to a final value. For example, a 1500 stake with unit 100
            // shows ten drops of 100 and then snaps; a 50 remainder snaps at once.
            if (Math.Abs(amount) >= unit)
            {
                if (amount > 0)
                {
                    labelLayer.GetChild<Label>("Money").Text = string.Format("{0}", baseValue + unit);
                    sizeMoney = font.MeasureString(string.Format("{0}", baseValue + unit)).X;
                    labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
                    amount -= unit;
                    baseValue += unit;
                    this.amount -= unit;
                    this.baseValue = baseValue;
                    changeMoney--;
                }
                else if (amount < 0)
                {
                    labelLayer.GetChild<Label>("Money").Text = string.Format("{0}", baseValue - unit);
                    sizeMoney = font.MeasureString(string.Format("{0}", baseValue - unit)).X;
                    labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
                    amount += unit;
                    baseValue -= unit;
                    this.amount += unit;
                    this.baseValue = baseValue;
                    changeMoney--;
                }
                else if (amount == 0)
                {
                    isMoneyChangeEffect = false;
                    this.amount = 0;
                    this.unit = 0;
                    this.baseValue = 0;
                }

                // Value shown after 10 steps. During a stake deduction it is the account minus
                // moneyWin if the result has already arrived, otherwise endAmount; after a win
                // count it is the account minus moneyWin.
                if (changeMoney == 0)
                {
                    changeMoney = 10;
                    isMoneyChangeEffect = false;
                    if (isEndAmount)
                    {

                        isEndAmount = false;
                        if (isAcceptedResult)
                        {
                            sizeMoney = font.MeasureString(string.Format("{0}", GameClient.IntialUserInfo.Account - moneyWin)).X;
                            labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
                            labelLayer.GetChild<Label>("Money").Text = string.Format("{0}", (GameClient.IntialUserInfo.Account) - moneyWin);
                        }
                        else
                        {
                            sizeMoney = font.MeasureString(string.Format("{0}", endAmount)).X;
                            labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
                            labelLayer.GetChild<Label>("Money").Text = string.Format("{0}", endAmount);
                        }

                    }
                    else
                    {
                        sizeMoney = font.MeasureString(string.Format("{0}", (GameClient.IntialUserInfo.Account) - moneyWin)).X;
                        labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
                        labelLayer.GetChild<Label>("Money").Text = string.Format("{0}", (GameClient.IntialUserInfo.Account) - moneyWin);
                    }
                }
            }
            else
            {
                // Less than one unit remains, so the count stops and its fields clear. If the
                // result has arrived, the label shows the account minus moneyWin; otherwise a
                // negative label is raised to 0, which requires the label text to parse as an int.
                isMoneyChangeEffect = false;
                changeMoney = 10;
                this.amount = 0;
                this.unit = 0;
                this.baseValue = 0;

                if (isAcceptedResult)
                {
                    sizeMoney = font.MeasureString(string.Format("{0}", (GameClient.IntialUserInfo.Account) - moneyWin)).X;
                    labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
                    labelLayer.GetChild<Label>("Money").Text = string.Format("{0}", (GameClient.IntialUserInfo.Account) - moneyWin);
                }
                else
                {

                    if (int.Parse(labelLayer.GetChild<Label>("Money").Text) < 0)
                    {
                        sizeMoney = font.MeasureString(string.Format("{0}", 0)).X;
                        labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
                        labelLayer.GetChild<Label>("Money").Text = string.Format("{0}", 0);
                    }
                }

            }

        }

        /// <summary>
        /// Award变动
        /// </summary>
        /// <param name="baseValue"></param>
        /// <param name="amount"></param>
        /// <param name="unit"></param>
        private void WinChangeEffect(long baseValue, long amount, long unit)
        {
            // Same stepping scheme for the Win label, starting from baseValueWin. For example, win
            // 350 shows 100, 200 and 300 on three ticks; the remaining 50 is less than a step, so
            // the label snaps to 350. Win 5000 shows ten steps up to 1000 and then snaps to 5000.
            if (Math.Abs(amount) >= unit)
            {
                if (amount > 0)
                {
                    labelLayer.GetChild<Label>("Win").Text = string.Format("{0}", baseValue + unit);
                    sizeWin = font.MeasureString(string.Format("{0}", baseValue + unit)).X;
                    labelLayer.GetChild<Label>("Win").Position = new Vector2(168 - sizeWin, 471);
                    amount -= unit;
                    baseValue += unit;
                    amountWin -= unit;
                    baseValueWin = baseValue;
                    changeWin--;
                }
                else if (amount < 0)
                {
                    labelLayer.GetChild<Label>("Win").Text = string.Format("{0}", baseValue - unit);
                    sizeWin = font.MeasureString(string.Format("{0}", baseValue + unit)).X;
                    labelLayer.GetChild<Label>("Win").Position = new Vector2(168 - sizeWin, 471);
                    amount += unit;
                    baseValue -= unit;
                    amountWin += unit;
                    baseValueWin = baseValue;
                    changeWin--;
                }
                else if (amount == 0)
                {
                    isWinChangeEffect = false;
                    amountWin = 0;
                    unitWin = 0;
                    baseValueWin = 0;
                }

                if (changeWin == 0)
                {
                    changeWin = 10;
                    isWinChangeEffect = false;
                    sizeWin = font.MeasureString(string.Format("{0}", win)).X;
                    labelLayer.GetChild<Label>("Win").Text = string.Format("{0}", win);
                    labelLayer.GetChild<Label>("Win").Position = new Vector2(168 - sizeWin, 471);
                }
            }
            else
            {
                isWinChangeEffect = false;
                amountWin = 0;
                unitWin = 0;
                baseValueWin = 0;
                sizeWin = font.MeasureString(string.Format("{0}", win)).X;
                labelLayer.GetChild<Label>("Win").Text = string.Format("{0}", win);
                labelLayer.GetChild<Label>("Win").Position = new Vector2(168 - sizeWin, 471);
            }

        }

        /// <summary>
        /// 设置转动元素为正常给状态
        /// </summary>
        private void IntoNormal(int column)
        {
            // Reloads every sprite of a column from the plain set using its ID and tags it
            // "normal", which undoes both blurring and highlighting.
            switch (column)
            {
                case 1:
                    for (int i = 0; i < ZhuandongJuanzhou1.Length; i++)
                    {
                        ZhuandongJuanzhou1[i].Background = yuansu_texture[ZhuandongJuanzhou1[i].ID];
                        ZhuandongJuanzhou1[i].Texture_type = "normal";
                    }
                    break;
                case 2:
                    for (int i = 0; i < ZhuandongJuanzhou2.Length; i++)
                    {
                        ZhuandongJuanzhou2[i].Background = yuansu_texture[ZhuandongJuanzhou2[i].ID];
                        ZhuandongJuanzhou2[i].Texture_type = "normal";
                    }
                    break;
                case 3:
                    for (int i = 0; i < ZhuandongJuanzhou3.Length; i++)
                    {
                        ZhuandongJuanzhou3[i].Background = yuansu_texture[ZhuandongJuanzhou3[i].ID];
                        ZhuandongJuanzhou3[i].Texture_type = "normal";
                    }
                    break;
            }
        }
        /// <summary>
        /// 设置所有元素为正常状态，用于取消暗色状态
        /// </summary>
        /// <param name="column"></param>
        private void IntoNormal(int column, int shuxu)
        {
            // Single-cell version that Bright uses to clear one row's earlier highlight before
            // evaluating it again.
            switch (column)
            {
                case 1:
                    ZhuandongJuanzhou1[shuxu].Background = yuansu_texture[ZhuandongJuanzhou1[shuxu].ID];
                    ZhuandongJuanzhou1[shuxu].Texture_type = "normal";
                    break;
                case 2:
                    ZhuandongJuanzhou2[shuxu].Background = yuansu_texture[ZhuandongJuanzhou2[shuxu].ID];
                    ZhuandongJuanzhou2[shuxu].Texture_type = "normal";
                    break;
                case 3:
                    ZhuandongJuanzhou3[shuxu].Background = yuansu_texture[ZhuandongJuanzhou3[shuxu].ID];
                    ZhuandongJuanzhou3[shuxu].Texture_type = "normal";
                    break;
            }
        }

        /// <summary>
        /// 设置转动元素变为模糊状态
        /// </summary>
        /// <param name="column"></param>
        public void IntoFuzzy(int column)
        {
            // Switches a column to the m textures by ID and tags it "fuzzy"; spin start calls it
            // for each column.
            switch (column)
            {
                case 1:
                    for (int i = 0; i < ZhuandongJuanzhou1.Length; i++)
                    {
                        ZhuandongJuanzhou1[i].Background = yuansu_m_texture[ZhuandongJuanzhou1[i].ID];
                        ZhuandongJuanzhou1[i].Texture_type = "fuzzy";
                    }
                    break;
                case 2:
                    for (int i = 0; i < ZhuandongJuanzhou2.Length; i++)
                    {
                        ZhuandongJuanzhou2[i].Background = yuansu_m_texture[ZhuandongJuanzhou2[i].ID];
                        ZhuandongJuanzhou2[i].Texture_type = "fuzzy";
                    }
                    break;
                case 3:
                    for (int i = 0; i < ZhuandongJuanzhou3.Length; i++)
                    {
                        ZhuandongJuanzhou3[i].Background = yuansu_m_texture[ZhuandongJuanzhou3[i].ID];
                        ZhuandongJuanzhou3[i].Texture_type = "fuzzy";
                    }
                    break;
            }
        }




        /// <summary>
        /// 按顺序进入高量状态
        /// </summary>
        /// <param name="column"></param>
        private void IntoBright(int column, int shunXu)
        {
            // Highlights one cell with its s texture. column is 1-based and shunXu is the sprite
            // index: 2 is the top row, 1 the middle and 0 the bottom.
            switch (column)
            {
                case 1:
                    ZhuandongJuanzhou1[shunXu].Background = yuansu_s_texture[ZhuandongJuanzhou1[shunXu].ID];
                    ZhuandongJuanzhou1[shunXu].Texture_type = "bright";
                    break;
                case 2:
                    ZhuandongJuanzhou2[shunXu].Background = yuansu_s_texture[ZhuandongJuanzhou2[shunXu].ID];
                    ZhuandongJuanzhou2[shunXu].Texture_type = "bright";
                    break;
                case 3:
                    ZhuandongJuanzhou3[shunXu].Background = yuansu_s_texture[ZhuandongJuanzhou3[shunXu].ID];
                    ZhuandongJuanzhou3[shunXu].Texture_type = "bright";
                    break;
            }
        }
        /// <summary>
        /// 高亮一条线上的元素
        /// </summary>
        private void Bright()
        {
            List<int> Zhongshell = new List<int>();
            List<int> result1 = new List<int>();
            Zhongshell.Clear();
            result1.Clear();

            if (spinColumn1)
            {
                Zhongshell.Add(ZhuandongJuanzhou1[1].ID);
                IntoNormal(1, 1);
            }
            else
            {
                Zhongshell.Add(99);
            }
            if (spinColumn2)
            {
                Zhongshell.Add(ZhuandongJuanzhou2[1].ID);
                IntoNormal(2, 1);
            }
            else
            {
                Zhongshell.Add(99);
            }
            if (spinColumn3)
            {
                Zhongshell.Add(ZhuandongJuanzhou3[1].ID);
                IntoNormal(3, 1);
            }
            else
            {
                Zhongshell.Add(99);
            }

            result1 = paytableyunsuan.IsCanContain(Zhongshell, note);
            for (int i = 0; i < result1.Count; i++)
            {
                IntoBright(result1[i] + 1, 1);
            }
            Zhongshell.Clear();
            result1.Clear();
            if (line > 1)
            {
                if (spinColumn1)
                {
                    Zhongshell.Add(ZhuandongJuanzhou1[2].ID);
                    IntoNormal(1, 2);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                if (spinColumn2)
                {
                    Zhongshell.Add(ZhuandongJuanzhou2[2].ID);
                    IntoNormal(2, 2);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                if (spinColumn3)
                {
                    Zhongshell.Add(ZhuandongJuanzhou3[2].ID);
                    IntoNormal(3, 2);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                result1 = paytableyunsuan.IsCanContain(Zhongshell, note);
                for (int i = 0; i < result1.Count; i++)
                {
                    IntoBright(result1[i] + 1, 2);
                }
            }
            Zhongshell.Clear();
            result1.Clear();
            if (line > 2)
            {
                if (spinColumn1)
                {
                    Zhongshell.Add(ZhuandongJuanzhou1[0].ID);
                    IntoNormal(1, 0);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                if (spinColumn2)
                {
                    Zhongshell.Add(ZhuandongJuanzhou2[0].ID);
                    IntoNormal(2, 0);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                if (spinColumn3)
                {
                    Zhongshell.Add(ZhuandongJuanzhou3[0].ID);
                    IntoNormal(3, 0);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                result1 = paytableyunsuan.IsCanContain(Zhongshell, note);
                for (int i = 0; i < result1.Count; i++)
                {
                    IntoBright(result1[i] + 1, 0);
                }
            }
            Zhongshell.Clear();
            result1.Clear();
            if (line > 3)
            {
                if (spinColumn1)
                {
                    Zhongshell.Add(ZhuandongJuanzhou1[2].ID);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                if (spinColumn2)
                {
                    Zhongshell.Add(ZhuandongJuanzhou2[1].ID);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                if (spinColumn3)
                {
                    Zhongshell.Add(ZhuandongJuanzhou3[0].ID);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                result1 = paytableyunsuan.IsCanContain(Zhongshell, note);
                for (int i = 0; i < result1.Count; i++)
                {
                    IntoBright(result1[i] + 1, 2 - result1[i]);
                }
            }
            Zhongshell.Clear();
            result1.Clear();
            if (line > 4)
            {
                if (spinColumn1)
                {
                    Zhongshell.Add(ZhuandongJuanzhou1[0].ID);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                if (spinColumn2)
                {
                    Zhongshell.Add(ZhuandongJuanzhou2[1].ID);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                if (spinColumn3)
                {
                    Zhongshell.Add(ZhuandongJuanzhou3[2].ID);
                }
                else
                {
                    Zhongshell.Add(99);
                }
                result1 = paytableyunsuan.IsCanContain(Zhongshell, note);
                for (int i = 0; i < result1.Count; i++)
                {
                    IntoBright(result1[i] + 1, result1[i]);
                }
            }
        }






        /// <summary>
        /// 某一列转动停止时出现震动效果
        /// </summary>
        /// <param name="colunm"></param>
        private void stopJitterEffect(int column)
        {
            // Takes one bounce step per call, chosen by the remaining count. At 11 and 10 the
            // column moves up 15, from 9 to 6 down 10, from 5 to 3 up 5, and at 2 and 1 down 2.5.
            // The moves add up to -30 + 40 - 15 + 5 = 0, so the column ends where
            // StopAssignPosition left it.
            switch (column)
            {
                case 1:
                    if (JitterNumber1 > 9)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0, -15));
                        JitterNumber1--;
                    }
                    else if (JitterNumber1 > 5)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0, 10f));
                        JitterNumber1--;
                    }
                    else if (JitterNumber1 > 2)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0, -5));
                        JitterNumber1--;
                    }
                    else if (JitterNumber1 > 0)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0f, 2.5f));
                        JitterNumber1--;
                    }
                    break;
                case 2:
                    if (JitterNumber2 > 9)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0, -15));
                        JitterNumber2--;
                    }
                    else if (JitterNumber2 > 5)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0, 10f));
                        JitterNumber2--;
                    }
                    else if (JitterNumber2 > 2)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0, -5));
                        JitterNumber2--;
                    }
                    else if (JitterNumber2 > 0)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0f, 2.5f));
                        JitterNumber2--;
                    }
                    break;
                case 3:
                    if (JitterNumber3 > 9)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0, -15));
                        JitterNumber3--;
                    }
                    else if (JitterNumber3 > 5)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0, 10f));
                        JitterNumber3--;
                    }
                    else if (JitterNumber3 > 2)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0, -5));
                        JitterNumber3--;
                    }
                    else if (JitterNumber3 > 0)
                    {
                        ZhuanDongJuanZhou(column, new Vector2(0f, 2.5f));
                        JitterNumber3--;
                    }
                    break;
            }
        }
        #endregion

        #region 游戏状态保存
        /// <summary>
        /// 保存游戏画面
        /// </summary>
        private void SaveGameState()
        {
            // Takes a GamePlayState snapshot of the screen, stores it under machineName +
            // "GameState" and saves the shared state at once.
            GamePlayState state = GetPiratesGameState();
            StateManager.Shared.Set<GamePlayState>(machineName + "GameState", state);
            StateManager.Shared.Save();
        }

        /// <summary>
        /// 获得当前游戏画面
        /// </summary>
        /// <returns>当前游戏画面</returns>
        public GamePlayState GetPiratesGameState()
        {
            // Copies the timers, spin flags, stake, win, jitter and lamp state, plus each sprite's
            // position, ID and texture type. The state's arrays must be at least yuansuLength
            // long. Labels are not copied; LoadContent rebuilds them from the restored numbers.
            GamePlayState state = new GamePlayState();
            state.spinTime1 = spintime1;
            state.spinTime2 = spintime2;
            state.spinTime3 = spintime3;
            state.isAcceptedResult = isAcceptedResult;
            state.isSpin = isSpin;
            state.freeSpin = freeSpin;
            state.isClickPaytable = isClickPaytable;
            state.isClickMenu = isClickMenu;
            state.note = note;
            state.win = win;
            state.noteLine = noteLine;
            state.line = line;
            state.stopSpin = stopSpin;
            state.isFlashingEffect = isFlashingEffect;
            state.isBright = isBright;
            state.spinColumn1 = spinColumn1;
            state.spinColumn2 = spinColumn2;
            state.spinColumn3 = spinColumn3;
            state.JitterNumber1 = JitterNumber1;
            state.JitterNumber2 = JitterNumber2;
            state.JitterNumber3 = JitterNumber3;
            state.jitterNumberOne = jitterNumberOne;
            state.jitterNumberTwo = jitterNumberTwo;
            state.jitterNumberThree = jitterNumberThree;
            state.lightNumber = lightNumber;
            state.isAllBright = isAllBright;
            for (int i = 0; i < ZhuandongJuanzhou1.Length; i++)
            {
                state.texturesPosition1[i] = ZhuandongJuanzhou1[i].Position;
                state.id1[i] = ZhuandongJuanzhou1[i].ID;
                state.texture_type1[i] = ZhuandongJuanzhou1[i].Texture_type;
            }
            for (int i = 0; i < ZhuandongJuanzhou2.Length; i++)
            {
                state.texturesPosition2[i] = ZhuandongJuanzhou2[i].Position;
                state.id2[i] = ZhuandongJuanzhou2[i].ID;
                state.texture_type2[i] = ZhuandongJuanzhou2[i].Texture_type;
            }
            for (int i = 0; i < ZhuandongJuanzhou1.Length; i++)
            {
                state.texturesPosition3[i] = ZhuandongJuanzhou3[i].Position;
                state.id3[i] = ZhuandongJuanzhou3[i].ID;
                state.texture_type3[i] = ZhuandongJuanzhou3[i].Texture_type;
            }

            return state;
        }


        /// <summary>
        /// 回复游戏画面
        /// </summary>
        public void RecoverGameState()
        {
            // Restores the snapshot if one exists for this machine. Each sprite's Background is
            // rebuilt from its saved ID and Texture_type, and a type other than normal, fuzzy or
            // bright keeps the texture set in LoadContent. Because it runs during LoadContent with
            // isSpin and the timers restored, Update carries on a spin that was saved partway
            // through.
            if (StateManager.Shared.Get<GamePlayState>(machineName + "GameState") != null)
            {
                GamePlayState state = StateManager.Shared.Get<GamePlayState>(machineName + "GameState");
                spintime1 = state.spinTime1;
                spintime2 = state.spinTime2;
                spintime3 = state.spinTime3;
                isAcceptedResult = state.isAcceptedResult;
                isSpin = state.isSpin;
                freeSpin = state.freeSpin;
                isClickPaytable = state.isClickPaytable;
                isClickMenu = state.isClickMenu;
                note = state.note;
                win = state.win;
                noteLine = state.noteLine;
                line = state.line;
                stopSpin = state.stopSpin;
                isFlashingEffect = state.isFlashingEffect;
                isBright = state.isBright;
                spinColumn1 = state.spinColumn1;
                spinColumn2 = state.spinColumn2;
                spinColumn3 = state.spinColumn3;
                JitterNumber1 = state.JitterNumber1;
                JitterNumber2 = state.JitterNumber2;
                JitterNumber3 = state.JitterNumber3;
                jitterNumberOne = state.jitterNumberOne;
                jitterNumberTwo = state.jitterNumberTwo;
                jitterNumberThree = state.jitterNumberThree;
                lightNumber = state.lightNumber;
                isAllBright = state.isAllBright;
                isBright = state.isBright;
                for (int i = 0; i < ZhuandongJuanzhou1.Length; i++)
                {
                    ZhuandongJuanzhou1[i].Position = state.texturesPosition1[i];
                    ZhuandongJuanzhou1[i].ID = state.id1[i];
                    ZhuandongJuanzhou1[i].Texture_type = state.texture_type1[i];
                    switch (ZhuandongJuanzhou1[i].Texture_type)
                    {
                        case "normal":
                            ZhuandongJuanzhou1[i].Background = yuansu_texture[ZhuandongJuanzhou1[i].ID];
                            break;
                        case "fuzzy":
                            ZhuandongJuanzhou1[i].Background = yuansu_m_texture[ZhuandongJuanzhou1[i].ID];
                            break;
                        case "bright":
                            ZhuandongJuanzhou1[i].Background = yuansu_s_texture[ZhuandongJuanzhou1[i].ID];
                            break;
                    }

                }
                for (int i = 0; i < ZhuandongJuanzhou2.Length; i++)
                {
                    ZhuandongJuanzhou2[i].Position = state.texturesPosition2[i];
                    ZhuandongJuanzhou2[i].ID = state.id2[i];
                    ZhuandongJuanzhou2[i].Texture_type = state.texture_type2[i];
                    switch (ZhuandongJuanzhou2[i].Texture_type)
                    {
                        case "normal":
                            ZhuandongJuanzhou2[i].Background = yuansu_texture[ZhuandongJuanzhou2[i].ID];
                            break;
                        case "fuzzy":
                            ZhuandongJuanzhou2[i].Background = yuansu_m_texture[ZhuandongJuanzhou2[i].ID];
                            break;
                        case "bright":
                            ZhuandongJuanzhou2[i].Background = yuansu_s_texture[ZhuandongJuanzhou2[i].ID];
                            break;
                    }

                }
                for (int i = 0; i < ZhuandongJuanzhou1.Length; i++)
                {
                    ZhuandongJuanzhou3[i].Position = state.texturesPosition3[i];
                    ZhuandongJuanzhou3[i].ID = state.id3[i];
                    ZhuandongJuanzhou3[i].Texture_type = state.texture_type3[i];
                    switch (ZhuandongJuanzhou3[i].Texture_type)
                    {
                        case "normal":
                            ZhuandongJuanzhou3[i].Background = yuansu_texture[ZhuandongJuanzhou3[i].ID];
                            break;
                        case "fuzzy":
                            ZhuandongJuanzhou3[i].Background = yuansu_m_texture[ZhuandongJuanzhou3[i].ID];
                            break;
                        case "bright":
                            ZhuandongJuanzhou3[i].Background = yuansu_s_texture[ZhuandongJuanzhou3[i].ID];
                            break;
                    }

                }
            }
        }
        #endregion

        /// <summary>
        /// Local spin with a stake of 15 on one line, paid out through the shared state. A paid
        /// spin subtracts 15 from "Coin" and adds it to this machine's "Money" entry; a free spin
        /// uses up one count. The middle row is scored with GetMatching, and winGold moves back
        /// from "Money" to "Coin". Bonus results 12 and 13 turn the line win into free spins.
        /// Results 14 and 15 add the hundreds as free spins, so a line win of 305 adds 3 spins and
        /// takes 5 off winGold.
        /// </summary>
        private void AutomticSpin()//膜拜功能，使游戏机不需人去播放动作
        {
            isjiusanNumber = true;
            winGold = 0;
            RearrangeYuanSu();


            note = 15;
            line = 1;

            if (freeSpin == 0)
            {

                StateManager.Shared.Set<long>("Coin", StateManager.Shared.Get<long>("Coin") - note);
                StateManager.Shared.Set<int>(machineName + "Money", StateManager.Shared.Get<int>(machineName + "Money") + note);
            }
            else
            {
                freeSpin--;
            }

            // The evaluator's value list is refilled with the middle row's IDs before GetMatching
            // and GetMatchingAward read it.
            paytableyunsuan.value.Clear();
            paytableyunsuan.value.Add(ZhuandongJuanzhou1[1].ID);
            paytableyunsuan.value.Add(ZhuandongJuanzhou2[1].ID);
            paytableyunsuan.value.Add(ZhuandongJuanzhou3[1].ID);
            winGoldPerLine = paytableyunsuan.GetMatching(note);

            JudgeWhatAward();

            winGold += winGoldPerLine;

            int bonusResult = paytableyunsuan.GetMatchingAward();
            switch (bonusResult)
            {
                case 12:
                    if (winGoldPerLine != 0)
                    {
                        winGold -= winGoldPerLine;
                        freeSpin += winGoldPerLine;
                        winFreespinNumber++;
                        isWinFreeSpin = true;
                    }
                    break;
                case 13:
                    if (winGoldPerLine != 0)
                    {
                        winGold -= winGoldPerLine;
                        freeSpin += winGoldPerLine;
                        winFreespinNumber++;
                        isWinFreeSpin = true;
                    }
                    break;
                case 14:
                    if (winGoldPerLine / 100 != 0)
                    {
                        winGold -= winGoldPerLine % 100;
                        freeSpin += (winGoldPerLine / 100);
                        winFreespinNumber++;
                        isWinFreeSpin = true;
                    }
                    break;
                case 15:
                    if (winGoldPerLine / 100 != 0)
                    {
                        winGold -= winGoldPerLine % 100;
                        freeSpin += (winGoldPerLine / 100);
                        winFreespinNumber++;
                        isWinFreeSpin = true;
                    }
                    break;
            }
            bonusResult = 0;
            StateManager.Shared.Set<long>("Coin", StateManager.Shared.Get<long>("Coin") + winGold);
            StateManager.Shared.Set<int>(machineName + "Money", StateManager.Shared.Get<int>(machineName + "Money") - winGold);
        }

        //用于稀有中奖判断
        private void JudgeWhatAward()
        {
            // Counts how often each award result occurs. Results 1 to 10, 12, 13 and 18 each
            // increment a counter keyed by machineName plus the number; other results are ignored.
            int result = 1;
            result = paytableyunsuan.GetMatchingAward();
            switch (result)
            {
                default:
                    break;
                case 1:
                    StateManager.Shared.Set<int>(machineName + "1", StateManager.Shared.Get<int>(machineName + "1") + 1);
                    break;
                case 2:
                    StateManager.Shared.Set<int>(machineName + "2", StateManager.Shared.Get<int>(machineName + "2") + 1);
                    break;
                case 3:
                    StateManager.Shared.Set<int>(machineName + "3", StateManager.Shared.Get<int>(machineName + "3") + 1);
                    break;
                case 4:
                    StateManager.Shared.Set<int>(machineName + "4", StateManager.Shared.Get<int>(machineName + "4") + 1);
                    break;
                case 5:
                    StateManager.Shared.Set<int>(machineName + "5", StateManager.Shared.Get<int>(machineName + "5") + 1);
                    break;
                case 6:
                    StateManager.Shared.Set<int>(machineName + "6", StateManager.Shared.Get<int>(machineName + "6") + 1);
                    break;
                case 7:
                    StateManager.Shared.Set<int>(machineName + "7", StateManager.Shared.Get<int>(machineName + "7") + 1);
                    break;
                case 8:
                    StateManager.Shared.Set<int>(machineName + "8", StateManager.Shared.Get<int>(machineName + "8") + 1);
                    break;
                case 9:
                    StateManager.Shared.Set<int>(machineName + "9", StateManager.Shared.Get<int>(machineName + "9") + 1);
                    break;
                case 10:
                    StateManager.Shared.Set<int>(machineName + "10", StateManager.Shared.Get<int>(machineName + "10") + 1);
                    break;
                case 12:
                    StateManager.Shared.Set<int>(machineName + "12", StateManager.Shared.Get<int>(machineName + "12") + 1);
                    break;
                case 13:
                    StateManager.Shared.Set<int>(machineName + "13", StateManager.Shared.Get<int>(machineName + "13") + 1);
                    break;
                case 18:
                    StateManager.Shared.Set<int>(machineName + "18", StateManager.Shared.Get<int>(machineName + "18") + 1);
                    break;
            }
        }

        // 判断中间一条线上三元素是否是 7,BAR,SEVEN(都是每根线上金币数为100的元素)
        private bool IsHave3A(int number1, int number2, int number3)
        {
            // Counts how many of the three IDs are in the set 1, 2, 4, 6, 8 and returns true only
            // when all three are; (1, 4, 8) gives true and (1, 3, 8) gives false.
            int sum = 0;
            if (number1 == 1 || number1 == 2 || number1 == 4 || number1 == 6 || number1 == 8)
            {
                sum++;
            }
            if (number2 == 1 || number2 == 2 || number2 == 4 || number2 == 6 || number2 == 8)
            {
                sum++;
            }
            if (number3 == 1 || number3 == 2 || number3 == 4 || number3 == 6 || number3 == 8)
            {
                sum++;
            }
            if (sum == 3)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 中奖金币数量
        /// </summary>
        public void AwardJackpot(long money)
        {

            // Shows the awarded amount at once, stops any running jackpot count and rewrites Money
            // from the account. The amount is added to win, and the Win count restarts with unit
            // 1; when amountWin is 0, the next tick takes WinChangeEffect's final branch and
            // prints the new win. It also saves state, opens AwardEffectScreen in mode 2 with 1,
            // and starts the reel flashing.
            jackpot_number_label.Visible = true;
            jackpot_wenzi_label.Visible = false;
            jackpot_number_font_width = font.MeasureString(string.Format("{0}", money)).X;
            jackpot_number_label.Position = new Vector2(420 - jackpot_number_font_width, MobanData.jackpotNumberY);
            jackpot_number_label.Text = money.ToString();
            isJackpotNumberEffect = false;

            sizeMoney = font.MeasureString(string.Format("{0}", GameClient.IntialUserInfo.Account)).X;
            labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
            labelLayer.GetChild<Label>("Money").Text = GameClient.IntialUserInfo.Account.ToString();
            unitWin = 1;
            win += money;
            isWinChangeEffect = true;
            changeWin = 10;

            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("jackpot");
            }

            isAwardEffectScreen = true;
            StateManager.Shared.Set<string>("Type", machineName);
            SaveGameState();
            Popup(new AwardEffectScreen(2, 1));

            isFlashingEffect = true;
        }

        /// <summary>
        /// 预显示可以获奖得jackpot数字
        /// </summary>
        public void VisibleJackpot(long money)
        {
            // Moves the jackpot display to a new value. A lower value is shown at once. Otherwise
            // the label counts up one unit per tick from its current text, with a tick interval of
            // 8 / difference seconds so the full count takes about 8 s, and snaps to the target
            // after 240 steps. A rise of 400 ticks every 0.02 s and snaps after 240 steps; a rise
            // of 100 ticks every 0.08 s and stops on reaching the target. The label text must
            // parse as an int.
            jackpot_number_label.Visible = true;
            jackpot_wenzi_label.Visible = false;
            baseJackpotNumber = int.Parse(jackpot_number_label.Text);
            topJackpotNumber = money;
            if (topJackpotNumber < baseJackpotNumber)
            {
                jackpot_number_font_width = font.MeasureString(string.Format("{0}", money)).X;
                jackpot_number_label.Position = new Vector2(420 - jackpot_number_font_width, MobanData.jackpotNumberY);
                jackpot_number_label.Text = money.ToString();
            }
            else
            {
                changeJackpotNumber = 50;
                isJackpotNumberEffect = true;

                changeJackpotNumber = 240;
                jackpotnumberEffectTime1 = 8.0f / (topJackpotNumber - baseJackpotNumber);
                jackpotnumberEffectTime = jackpotnumberEffectTime1;
            }

        }

        /// <summary>
        /// 第一次接受到获得得服务器出奖概率后设置并显示jackpot的初始化值
        /// </summary>
        /// <param name="money"></param>
        public void FirstVisibleJackpot(long money)
        {
            // Shows the first jackpot value immediately, right-aligned at 420, without counting.
            jackpot_number_label.Visible = true;
            jackpot_wenzi_label.Visible = false;
            jackpot_number_font_width = font.MeasureString(string.Format("{0}", money)).X;
            jackpot_number_label.Position = new Vector2(420 - jackpot_number_font_width, MobanData.jackpotNumberY);
            jackpot_number_label.Text = money.ToString();
        }

        /// <summary>
        /// jackpot数字净梯度提高500
        /// </summary>
        private void VisibleJackpotEffect()
        {
            // One count tick. It stops when the label already equals topJackpotNumber; otherwise
            // it adds 1 and re-aligns the label. When the step budget reaches 0, the label jumps
            // to topJackpotNumber.
            jackpot_number_label.Visible = true;
            jackpot_wenzi_label.Visible = false;
            if (int.Parse(jackpot_number_label.Text) == topJackpotNumber)
            {
                isJackpotNumberEffect = false;
            }

            if (isJackpotNumberEffect)
            {
                jackpot_number_label.Font = font;
                jackpot_number_font_width = font.MeasureString(string.Format("{0}", int.Parse(jackpot_number_label.Text) + 1)).X;
                jackpot_number_label.Position = new Vector2(420 - jackpot_number_font_width, MobanData.jackpotNumberY);
                jackpot_number_label.Text = (int.Parse(jackpot_number_label.Text) + 1).ToString();
                changeJackpotNumber--;
            }
            if (changeJackpotNumber == 0)
            {
                jackpot_number_label.Font = font;
                jackpot_number_font_width = font.MeasureString(string.Format("{0}", topJackpotNumber)).X;
                jackpot_number_label.Position = new Vector2(420 - jackpot_number_font_width, MobanData.jackpotNumberY);
                jackpot_number_label.Text = topJackpotNumber.ToString();
                isJackpotNumberEffect = false;
            }

        }

        /// <summary>
        /// Rewrites the Money label from the account and right-aligns it at 415 without running a
        /// count.
        /// </summary>
        public void setMoneyPosition()
        {
            sizeMoney = font.MeasureString(string.Format("{0}", GameClient.IntialUserInfo.Account)).X;
            labelLayer.GetChild<Label>("Money").Position = new Vector2(415 - sizeMoney, 532);
            labelLayer.GetChild<Label>("Money").Text = string.Format("{0}", GameClient.IntialUserInfo.Account);

        }
    }
}
