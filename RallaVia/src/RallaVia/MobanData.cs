/*
 * Acts as a process-wide store of slot-machine layout and configuration held entirely in static
 * fields, so every reader sees and changes the same values. The screen coordinates and
 * slotFontColor have no initializer and stay at their defaults (0 or null) until
 * RestorationPosition assigns the fixed layout. The list fields start empty and are filled
 * elsewhere. PaytableYunSuan picks up Paytable and AwardTabel from here when it is constructed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RallaVia
{
    class MobanData
    {
        //每个原素的初始Y值,去掉之后_56就会重合,少去方形框上边线宽度
        public static float yuansuTopPostionY;

        //每个原素的初始X值,需要加的值，根据	IsHaveJackPot 也会进行一定的改变。
        public static float yuansuTopPostionX;

        //长度，原素XY，非缓存数，
        public static int yuansuLength = 10;

        //最大下注,最大动态文件数IsaveJackpt为真时
        public static  int maxNote = 15;

        /// <summary>
        /// Bet button position; like the other coordinates here, it reads 0 until
        /// RestorationPosition runs.
        /// </summary>
        public static float betPositionX;
        public static float betPositionY;

        public static float linePositionX;
        public static float linePositionY;

        public static float maxPositionX;
        public static float maxPositionY;

        public static float spinPositionX;
        public static float spinPositionY;

        //Menu 按钮的位置
        public static float menuPositionX;
        public static float menuPositionY;

        public static float paytablePositionX;
        public static float paytablePositionY;

        //光的形状 光有10种10中lightxnb文件名中缀11-20，10：楕圆，1：离散，基本决定 jiacaiCount jiacaiType，离散为临时，有可能变更
        public static int lightType = 2;

        /*
         * 背景也有特效类型随着 HaveJackpot方法的执行，对于changeBackgroundType方法避免无限刷新方法进行调用，目前做法为截取就进行的加载播放动画。目前应该进行调整
         * @0，不变的状态，1，有特效的状态。根据每个光学的表的中背景参数，拜台表命名 apaizhozuo.conf 文件
         */
        public static int backgroundType = 1;
        //最大位数，目前固定在5
        public static int maxLine = 5;

        // IsHaveJackPot为真，变动元素的高，false为155.图字体的高度系数为75/9=8.5/16,同时字体的距离上边的高度为帧图的系数 75*14/9
        public static bool IsHaveJackPot = false;

        // State stardard
        public static  bool IsStaticFreeSpin = true;

        /// <summary>
        /// Set to (414, 0) by RestorationPosition.
        /// </summary>
        public static float cameraPositionX;
        public static float cameraPositionY;

        // Jackpot and Jackpot Value

        public static float jackPotX;
        public static float jackPotY;

        /// <summary>
        /// RestorationPosition places the jackpot number at Y 85, which is 9 below the jackpot's
        /// own Y of 76.
        /// </summary>
        public static float jackpotNumberY;

        // Bet List
        public static  List<int[]> Paytable = new List<int[]>();

        //每一项的数组
        public static List<int[]> AwardTabel = new List<int[]>();

        //机名
        public static List<string> machineName = new List<string>();

        /// <summary>
        /// Evaluates to (0, 117) once, when the class's statics are initialized.
        /// </summary>
        public static Vector2 jiangeJuli = new Vector2(0, 132 - 15);

        public static List< bool > DelockFive = new List<bool>();

        //无底文件名字起始位置
        public static string DynamicPath = "Resource";
        /// <summary>
        /// Includes the trailing slash, so a file name is appended without adding one.
        /// </summary>
        public static string normalPath = "Textures/";
        //直系后缀
        public static string TextureHouZhuiName = ".xnb";

        //配置表
        public static List<Machine> machine = new List<Machine>();

        public static List<int> VersionID = new List<int>();

        public static  List<bool> IsNeedUpdate = new List<bool>();

        public static List<bool> IsCompleteUpdate = new List<bool>();

        public static List<int> UnlockMoney = new List<int>();

        public static List<string> resourcePath = new List<string>();

        public static List<int> StaticNumber = new List<int>();

        public static List<bool> HaveJackpot = new List<bool>();

        //卷轴.
        public static List<int> JuanZhou11 = new List<int>();
        public static List<int> JuanZhou12 = new List<int>();
        public static List<int> JuanZhou13 = new List<int>();
        public static List<int> JuanZhou21 = new List<int>();
        public static List<int> JuanZhou22 = new List<int>();
        public static List<int> JuanZhou23 = new List<int>();

        public static List<int> JuanZhou31 = new List<int>();
        public static List<int> JuanZhou32 = new List<int>();
        public static List<int> JuanZhou33 = new List<int>();

        public static List<bool> isLoading = new List<bool>();//是否在下载
        public static List<int> loadjindu = new List<int>();//下载的进度
        public static List<bool> loadingVisible = new List<bool>();//是否可见

        /// <summary>
        /// Null until RestorationPosition assigns it a string of digits; it is held as a string,
        /// not a number.
        /// </summary>
        public static string slotFontColor;
        /// <summary>
        /// Resets the button, reel, camera and jackpot coordinates and the jackpot and free-spin
        /// flags to one fixed layout, overwriting any values changed since. It leaves the lists,
        /// lightType, backgroundType, maxNote, maxLine and yuansuLength untouched. Anything that
        /// reads these positions before the first call sees 0.
        /// </summary>
        public static void RestorationPosition()
        {
            betPositionX = 28;
            betPositionY = 616;

            linePositionX = 130;
            linePositionY = 616;

            maxPositionX = 229;
            maxPositionY = 616;

            spinPositionX = 336;
            // The spin button sits at Y 600, 16 above the bet, line and max buttons, which share Y
            // 616.
            spinPositionY = 600;

            //Menu 按钮的位置
            menuPositionX = 0;
            menuPositionY = 422;

            paytablePositionX = 300;
            paytablePositionY = 432;


            // The reel element origin is (4, 155); this method restores X to 4 whatever
            // IsHaveJackPot was.
            yuansuTopPostionY = 155;
            yuansuTopPostionX = 4;

            cameraPositionX = 414;
            cameraPositionY = 0;

            jackPotX = 0;
            jackPotY = 76;

            // Turns jackpot mode off on every call, even if it had been switched on.
            IsHaveJackPot = false;
            jackpotNumberY = 85;

            IsStaticFreeSpin = true;

            slotFontColor = "200010041";
        }
    }
}
