/*
 * Holds the game's process-wide state as static fields and constants: purchase and reward flags
 * with their recorded success lists, login and room choices, the server client objects, product
 * tables, display scaling and sound settings. Screens and clients read and write these fields
 * directly, so a value set here is seen by every caller until changed. Beside the state it offers
 * small helpers: random numbers seeded from a cryptographic generator, a hit test for rotated
 * rectangles, a random reordering of a list, and checks whether a purchase ID is already recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AEMobile.Android.GameFramework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

using System.Security.Cryptography;
using RallaVia.GameClients;
using RallaVia.Screens;

namespace RallaVia
{
    public class Config
    {
        #region IAP, AEStore 筹码, VIP
        
        //IAP Chips
        public static bool IAP_Buy_Chips;
        public static bool IAP_Buy_Chips_ToUseChips;
        /// <summary>
        /// Purchase records read by IsChips_IAP_Sucess_Property_Exist; it may start null and is
        /// created empty on the first check.
        /// </summary>
        public static List<IAP_Sucess_Property> IAP_Buy_Chips_Sucess_List;

        //AEStore Chips
        public static bool AEStore_Buy_Chips;
        public static bool AEStore_Buy_Chips_ToUseChips;
        public static List<string> AEStore_Buy_Chips_Sucess_List;

        //VIP
        public static bool AEStore_Buy_VIP;
        public static bool AEStore_Buy_VIP_ToUseVIP;
        public static bool IAP_Buy_VIP;
        public static bool IAP_Buy_VIP_ToUseVIP;
        /// <summary>
        /// VIP purchase records read by IsVIP_IAP_Sucess_Property_Exist, which also creates the
        /// list when it is null.
        /// </summary>
        public static List<IAP_Sucess_Property> IAP_Buy_VIP_Sucess_List;

        public static bool IsFaceBookLogin ;
        public static bool IsFaceBookLogined;
        public static bool IsLevelProcess_Percentage;

        public static bool IsFaceBookLogin_OtherScreen;
        public static bool IsDialyBonus;
        public static bool IsGoEarnChips_Start;
        public static bool IsGoEarnChips;

        public static List<string> AEStore_Buy_VIP_Sucess_List;//测什么时候需要currency在筹码界面

        //Get Free chips
        public static bool IsRateUs_Ever;
        public static bool IsRateUs;
        public static bool IsRateUs_ToGetChip;

        public static bool IsLikeUs_Ever;
        public static bool IsLikeUs;
        public static bool IsLikeUs_ToGetChip;
        public static bool IsRating;
        #endregion
     
        #region 游戏守护
        public const string jackpotNetwork       = @"NO NETWORK";
        public const string jackpotConnection    = @"CONNECTING...";
        public const string DEFAULT_RECOMMAND = "market://details?id=com.aemobile.games.coinmania";
        public const string MARKET_IDENTIFIER = "com.aemobile.games.rallavia";
        public const string GameVersionShow = "Version : 1.1.0.0";

        public const float spinTime1 = 1.2f;
        public const float spinTime2 = 1.8f;
        public const float spinTime3 = 2.5f;
        public const float spinTime4 = 3.2f;
        public const float spinTime5 = 3.8f;

        public const int EXPPerSpin = 2;
        public const int rewardPerHour = 100;
        public const int maxRewardMoney = 3000;

        public const int RATING_COUNT = 5;
        public const String APPLICATION_ID = "YOUR_AD_APPLICATION_ID";
        public const String AD_UNIT_ID = "YOUR_AD_UNIT_IDS";
        public const int AD_WIDTH = 480;
        public const int AD_HEIGHT = 80;

        public const int BackWidth = 480;
        public const int BackHeight = 800;

        public const float lightTime = 1.5f;

        public const float textureScale = 1f;

        public const int appID = 90;//app的ID号

        public static string isChinese;//判断是不是中文显示

        public const int versionID = 158;
        public const string TapjoyID = "YOUR_TAPJOY_APP_ID";
        public const string TapjoySec = "YOUR_TAPJOY_SECRET_KEY";

        public const int MenuAlterTime = 60;//在离开计时

        public const string facebookAppId = "YOUR_FACEBOOK_APP_ID";
        public const string gameName      = "AE Melralix Slots";

        public const string generalPath = "Textures/";
        public const string iconPath = "icon_";
        /// <summary>
        /// Same value as appID; the web client's app lookups and its own app entry use appID, not
        /// this field.
        /// </summary>
        public const int appId = 90;

        public static bool isRadio=false;
        public static float radioTime = 60;
        public static String radioAwardNumberText="0";
        public static String radioAwardName="Player";
        public static String radioAwardRegion="hangzhou china";
        public static String radioAwardMachine="cake";

        public static bool AwardJackpot = false;
        public static float awardjackpottime = 5.0f;

        public static bool needChinese = false;

        public static bool isRefreshLogin = false;//判断是否刷新过登录过程

        #endregion

        public const string StateManager_AEGame_Directory = "AEGame";
        public static StateManager StateManager_AEGame;
        public static long AEUserID;
        public static int AutoLoginType;//1是facebook登录，2是匿名登录
        public static bool isSetPlayerName;//是否在修改状态下
        public static int Message_Count;
        public static int Purchase_Count;
        public static int Run_Count;
        public static int Gift_Count;

        #region 用户头像和礼品处理
        public const string StateManager_HeadPic_Directory = "HeadPic";
        public const string StateManager_GiftsPic_Directory = "GiftsPic";

        public static StateManager StateManager_HeadPic;
        public static StateManager StateManager_GiftsPic;

        #endregion

        #region 服务器 client 数据

        /// <summary>
        /// OnGetAEAppList calls AEGameData_List_Refresh on this field when loaded user game data is
        /// present, so it must be assigned before that callback can run.
        /// </summary>
        public static GameClient gameClient;
        public static WebGameClient webGameClient;//网络

        #endregion

        #region client 面板游戏祖居

        public static RoomLevel currentRoomLevel;

        public static int currentRoom_AeUserId;
        public static int currentRoom_RoomID;
        public static string currentRoom_RoomName;
        public static string currentRoom_Password;

        public static bool isCreateRoom;
        public static string CreateRoom_DeskName;
        public static string CreateRoom_PassWord;
        public static bool isSpectator;

        public static string quitFromScreen;//用于机台界面,设计成你在哪个页面，点退出，则回到哪个界面

        #endregion


        #region 用于产品
        /// <summary>
        /// productName, productText and productPrice are parallel arrays of eight entries matched
        /// by index: index 0 pairs the first name with "20000000 coins" and "99.99", so an edit to
        /// one array needs the same position changed in the others.
        /// </summary>
        public static string[] productName = new string[]{"com.aemobile.luckyoslots.20000000", "com.aemobile.luckyoslots.4850000", "com.aemobile.luckyoslots.2200000_0.1", "com.aemobile.luckyoslots.730000", "com.aemobile.luckyoslots.310000",
			                                    "com.aemobile.luckyoslots.99000", "com.aemobile.luckyoslots.200_50gems", "com.aemobile.luckyoslots.10gems"};
        public static string[] productText = new string[]{"20000000 coins", "4850000 coins", "2200000 coins + 10%", "730000 coins", "310000 coins",
                                        "99000 coins", "200 + 50 gems", "10 gems"};
        public static string[] productPrice = new string[]{"99.99", "39.99", "19.99", "6.99", "2.99", "0.99", "19.99", "0.99"};

		public static int DebugFlag = 0;			//是否是调试模式 （是否是调试模式，例如启动服务器，就是登计服务器）0是启动登计服   1启动本地测试服务器
        public static string DebugInfo = "no";
        public static string InamIn = "false;";//用来判断IAP是否有输出的全局状态

        public static bool isNewVersion = true;

        public static Vector2 hengfuPosition1 = new Vector2(50, 28);
        public static Vector2 hengfuPosition2 = new Vector2(450, 28);

        public static String roomName = "null";//判断当前界面停留的状态

        public static bool isPlayingGame = false;//判断爬塔中是否播放过了

        public static MobanScreen mobanscreen = null;

        public static bool xianshizhongjiang = false;

        public static bool istishiNonetwork = true;

        //用于判断是不是之前已经点过购买了
        public static bool yijingDianGuoBuy = false;

        #endregion
        public static int pageNumber = 1;
        public static List<State.AddSmallGamesCoinsState> addSmallGamesCoinsState = new List<State.AddSmallGamesCoinsState>();
        public static readonly KeyValuePair<string, int> Version = new KeyValuePair<string, int>("1.1.0.0", 1);

        #region 用于屏幕效果
        public static float widthMin = 1;
        #endregion

        public static bool isTipJackpotMax = false;
        public static int chooseWhichPage = 1;

        public static bool checkOneTimeBuy = true;//用于check是不是没买U点券
        public static bool iapBrokehuilai = false;

        public static bool chooseScreenMoneyShuaxin = false;//用于免费游戏屏幕那个刷新机制

        public static bool isGouWuCheuse = false;

        public static List<SlotGame_Machine_Data> SlotGame_Machine_Data = new List<SlotGame_Machine_Data>();


        public static string adPositionName = "bottom";
        public static string referenceAdPositionName = "bottom";

        public static bool isSociaScreen = false;

        //字符串用于区分应该是哪个商品
        public static string[] IAP_ProductIds_Chips = new string[] {
            
            "demo_10000_chip"

	    };
        public static string[] IAP_ProductIds_VIP = new string[] {

                "luckyoslots_1_VIP",
                "luckyoslots_1_VIP2",
                "luckyoslots_6_VIP3"

	    };

        public static string[] IAP_ProductIds_VIP_COINS = new string[] {
 		
                "luckyoslots_1_VIP",
                "luckyoslots_1_VIP2",
                "luckyoslots_6_VIP3",
                "SlotsOnline_99000_coins", 
                "SlotsOnline_310000_coins", 
                "SlotsOnline_730000_coins", 
                "SlotsOnline_2200000_coins",
                "SlotsOnline_4850000_coins",
                "SlotsOnline_20000000_coins"
	    };


        //缩放用的数据
        public static float Scale = 1;
        /// <summary>
        /// Built once from Scale when the class is initialized; assigning Scale later does not
        /// rebuild this matrix, so both must be updated together.
        /// </summary>
        public static Matrix MatrixDisplay = Matrix.CreateScale(Scale);


        //当前游戏个数
        public static int AEGameCount = 2;

        public static bool IsSound = true;

        public static string deviceID = "";//通过android设备获得的ID号码,用于保存数据

        public static int winMoney = 0;

        public static List<bool> icon_download = new List<bool>();
        public static List<bool> resource_download = new List<bool>();

        public static GraphicsDevice graphicsDevice = null;
        public static Texture2D[] shave_texture = new Texture2D[SlotGame_Machine_Data.Count];
        public static Texture2D[] publicshare_texture = new Texture2D[1];

        #region 随机数抽获功能
        /// <summary>
        /// 获得1到100的随机数的种子
        /// 必须在产生随机数之前添加种子，不然随机数是每次都一样的
        /// </summary>
        /// <returns></returns>
        public static int GetRandomSeed()
        {
            // Fills four bytes from the cryptographic generator and reads them as an int, so the
            // seed spans the whole int range, negatives included, and each call gives a separate
            // seed for a new Random.
            byte[] bytes = new byte[4];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// 判断是不是满足一定的概率
        /// </summary>
        /// <returns></returns>
       public static bool GetSpriteProbability(float arg)
        {
            int i = GetRandomSeed();

            // Seeding each new Random from GetRandomSeed gives calls made close together different
            // sequences.
            Random ran = new Random(GetRandomSeed());

            // arg is read as a fraction scaled to a percentage: 0.3 becomes 30, and since the draw
            // covers 0 to 100 inclusive, draws 0 to 30 succeed, 31 of 101 outcomes.
            int res_ran = Convert.ToInt32(arg * 100);
            int random_number = ran.Next(0, 101);

            if (random_number <= res_ran)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 产生随机数得到成功
        /// </summary>
        /// <returns></returns>
        public static int GetRandomNumber()
        {
            
            int i = GetRandomSeed();

            Random ran = new Random(GetRandomSeed());
            // Next's upper bound is exclusive, so the result runs from 0 to 100 inclusive.
            return ran.Next(0, 101);
        }

        public static int GetRandomNumber(int Min, int Max)
        {


            Random ran = new Random(GetRandomSeed());
            int rs = 0;
            // Bounds are accepted in either order and the larger stays exclusive, so (0, 5) and
            // (5, 0) both give 0 to 4; equal bounds return that bound.
            if (Max >= Min)
            {
                rs = ran.Next(Min, Max);
            }
            else
            {
                rs = ran.Next(Max, Min);
            }
            return rs;
        }

        #endregion

        #region 获得机器的ID号码

        public static string GetDeviceUniqueID()
        {
            return EnvironmentInformation.DeviceId;
        }

        #endregion

        #region 判断点是否是矩形内的
        /// <summary>
        /// Tests whether point lies inside a rectangle of the given width and height, centered at
        /// rectangle_Center and rotated by rectangle_Rotation radians. It turns the offset from the
        /// center back by that rotation and compares the result with the half sizes.
        /// </summary>
        public static bool isPointInRectangle(Vector2 rectangle_Center, float rectangle_Rotation, float rectangle_Width, float rectangle_Height, Vector2 point)
        {
            bool rs = false;
            //转换为矩形的局部坐标
            
            Vector2 other = point - rectangle_Center;
            //勾股定理求斜边长
            float otherHypotenuse = Convert.ToSingle(Math.Pow(Math.Pow((point - rectangle_Center).X, 2) + Math.Pow((point - rectangle_Center).Y, 2), 0.5));
            
            //反正切算出弧度值
            double angle = Math.Atan2(other.X, -other.Y);
            // Atan2 covers the full circle, so points on every side of the center keep their angle.
            double exactRotation = angle - rectangle_Rotation;

            // The offset is rebuilt from its length r and its angle, which is measured from
            // straight up (negative Y) toward positive X; sin and -cos reverse that, so
            // subtracting the rotation first yields the offset in the rectangle's own axes.
            // Example: center (0,0), width 100, height 40, rotation π/2, point (0,40): r is 40,
            // the angle is π, the local offset is (40,0), so the point is inside.
            Vector2 new_point = new Vector2(Convert.ToSingle(otherHypotenuse * Math.Sin(exactRotation)), Convert.ToSingle(-otherHypotenuse * Math.Cos(exactRotation)));
            
            // A point exactly on a side edge counts as inside, while one exactly on the top or
            // bottom edge does not, since X uses <= and Y uses <.
            if (Math.Abs(new_point.X) <= rectangle_Width / 2 && Math.Abs(new_point.Y) < rectangle_Height / 2)
            {    
                rs = true;
            }
            return rs;
        }
        #endregion

        #region 得到List顺序
        /// <summary>
        /// Returns the items in random order by moving a randomly chosen item from list into a new
        /// list until none remain. The input list is left empty, so callers that still need it must
        /// pass a copy. An empty list gives an empty result.
        /// </summary>
        public static List<T> RearrangeList<T>(List<T> list)
        {
            List<T> new_list = new List<T>();
            int rr = 0;

            while (list.Count != 0)
            {
                // The upper bound is exclusive, so rr is a valid index from 0 to Count-1.
                rr = Config.GetRandomNumber(0, list.Count);
                new_list.Add(list[rr]);
                list.RemoveAt(rr);
            }

            return new_list;
        }

        #endregion

        //判断IAP,是不是已经是已经购买了，输入的是一个IAP生成的唯一ID号,true 已经存在,false 不存在
        public static bool IsChips_IAP_Sucess_Property_Exist(string inID)
        {

            bool rs = false;

            // A null or empty ID is reported as already recorded, so callers treat it as a
            // duplicate.
            if (string.IsNullOrEmpty(inID))
            {
                rs = true;
                return rs;
            }

            // A missing list is created empty so later adds can use it; with nothing recorded, any
            // real ID is new.
            if (IAP_Buy_Chips_Sucess_List == null || IAP_Buy_Chips_Sucess_List.Count <= 0)
            {
                if (IAP_Buy_Chips_Sucess_List == null)
                {
                    IAP_Buy_Chips_Sucess_List = new List<IAP_Sucess_Property>();
                }
                return rs;
            }



            // Linear scan comparing IDs exactly, case included.
            for (int i = 0; i < IAP_Buy_Chips_Sucess_List.Count; i++)
            {
                if (IAP_Buy_Chips_Sucess_List[i].ID == inID)
                {
                    rs = true;
                    return rs;
                }
            }

            return rs;

        }

        //判断IAP_VIP,是不是已经是已经购买了，输入的是一个IAP生成的唯一ID号,true 已经存在,false 不存在
        public static bool IsVIP_IAP_Sucess_Property_Exist(string inID)
        {

            bool rs = false;

            // Same rules as the chips check: a null or empty ID counts as recorded, a null list is
            // created empty, then IDs are matched exactly.
            if (string.IsNullOrEmpty(inID))
            {
                rs = true;
                return rs;
            }

            if (IAP_Buy_VIP_Sucess_List == null || IAP_Buy_VIP_Sucess_List.Count <= 0)
            {
                if (IAP_Buy_VIP_Sucess_List == null)
                {
                    IAP_Buy_VIP_Sucess_List = new List<IAP_Sucess_Property>();
                }
                return rs;
            }

            for (int i = 0; i < IAP_Buy_VIP_Sucess_List.Count; i++)
            {
                if (IAP_Buy_VIP_Sucess_List[i].ID == inID)
                {
                    rs = true;
                    return rs;
                }
            }

            return rs;

        }

        
    }
}
