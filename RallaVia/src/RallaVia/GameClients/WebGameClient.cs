/*
 * Keeps the list of related apps fetched from the game service and looks up apps and their
 * achievement tables in it. GetAEAppList requests the list with OnGetAEAppList as the callback.
 * That callback stores the list, adds this game's own entry if absent, caches this app's
 * achievements, updates Config.AEGameCount and has Config.gameClient refresh any loaded user game
 * data. The list and cache are static, so all instances and callers share them, and lookups give
 * null or -1 until a list is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;
using AEMobile.Android.GameFramework.XNA;

using RallaVia.Screens;

namespace RallaVia.GameClients
{
    public class WebGameClient
    {
        #region AE应用列表
        public static bool AEApp_List_IntialGet;
        public static int AEApp_List_IntialGet_Delay;

        public static List<AEApp> AEApp_List;
        #endregion

        #region AE 应用列表成就列表
        public static List<AEAppAcheivements> AEAppAcheivements_List_ThisApp;
        #endregion

        #region MelralixSlotsOnline
        public static MelralixSlotsOnline melralixSlotsOnline;

        #endregion

        public WebGameClient(MelralixSlotsOnline inMelralixSlotsOnline)
        {
            // Stores the game object on GameClient, not on this class's own melralixSlotsOnline
            // field.
            GameClient.melralixSlotsOnline = inMelralixSlotsOnline;

            WebGameClientIntial();
        }
        public void WebGameClientIntial()
        {
        }

        #region AE 应用列表
        /// <summary>
        /// Returns the first app whose id matches, or null when the list is missing, empty or has
        /// no match.
        /// </summary>
        public AEApp AEApp_Get(int inId)
        {
            AEApp rs = null;

            if (AEApp_List == null || AEApp_List.Count <= 0)
            {
                return rs;
            }

            for (int i = 0; i < AEApp_List.Count; i++)
            {
                if (AEApp_List[i].id == inId)
                {
                    return AEApp_List[i];
                }
            }

            return rs;
        }

        /// <summary>
        ///  -2, 输入参数错误 or App.id不存在 or App拥有成就列表为空
        ///  -1, App.id拥有成就列表中没有该 key_name 所需的数据，所着该游戏属性还没进入成就系统
        /// i, key_value所在的成就等级（返回1为青铜，返回2为白银）
        ///   错误类型与-1冲突的关键是inAEGame_Acheivements_Order != -1
        /// </summary>
        /// <param name="inAEGame_Id"></param>
        /// <param name="inAEGame_Acheivements_Key"></param>
        /// <param name="inAEGame_Acheivements_Value"></param>
        /// <param name="inAEGame_Acheivements_Order"></param>
        /// <returns></returns>
        public int Acheivements_Level_Get(int inAEGame_Id, string inAEGame_Acheivements_Key,
            string inAEGame_Acheivements_Value,
            ref int inAEGame_Acheivements_Order)
        {

            // The ref order is reset to -1 first, then taken from the first entry matching the
            // key. It picks the comparison below, 0 for ascending and 1 for descending; any other
            // value leaves the result at -1.
            inAEGame_Acheivements_Order = -1;

            int rs = -1;

            AEApp inAEApp = AEApp_Get(inAEGame_Id);

            List<AEAppAcheivements> tempAEAppAcheivements = inAEApp != null ? inAEApp.als : null;

            if (tempAEAppAcheivements == null || tempAEAppAcheivements.Count <= 0)
            {
                return rs;
            }

            int value = -1;
            try
            {
                // An unparsable value returns -1 at once, the same result as a missing app or key.
                value = Convert.ToInt32(inAEGame_Acheivements_Value);
            }
            catch
            {
                return value;
            }


            //将属于且包含key_name的泛型暂时存储
            List<AEAppAcheivements> tempAEAppAcheivements_AEGameProperty = new List<AEAppAcheivements>();
            for (int i = 0; i < tempAEAppAcheivements.Count; i++)
            {
                if (tempAEAppAcheivements[i].k == inAEGame_Acheivements_Key)
                {
                    tempAEAppAcheivements_AEGameProperty.Add(tempAEAppAcheivements[i]);
                    //将缓存的order， 传出
                    if (inAEGame_Acheivements_Order == -1)
                    {
                        inAEGame_Acheivements_Order = tempAEAppAcheivements[i].o;
                    }
                }
            }

            if (tempAEAppAcheivements_AEGameProperty == null || tempAEAppAcheivements_AEGameProperty.Count <= 0)
            {
                return rs;
            }

            for (int i = 0; i < tempAEAppAcheivements_AEGameProperty.Count; i++)
            {
                int value_1 = -1;

                try
                {
                    // If a matching threshold fails to parse, the level found so far is returned
                    // and later entries are skipped.
                    value_1 = Convert.ToInt32(tempAEAppAcheivements_AEGameProperty[i].v);
                }
                catch (Exception exc)
                {
                    value_1 = -1;
                    return rs;
                }

                //升序比较（value应该在value_1的前面一级别所循环）
                if (inAEGame_Acheivements_Order == 0 && value > value_1)
                {
                    // With ascending order, the highest level whose threshold the value exceeds is
                    // kept: value 50 over thresholds 10 (level 1) and 30 (level 2) gives 2.
                    if (rs == -1 || rs <= tempAEAppAcheivements_AEGameProperty[i].l)
                    {
                        rs = tempAEAppAcheivements_AEGameProperty[i].l;
                    }
                }
                //降序比较（value应该在value_1的前面一级别所循环）
                if (inAEGame_Acheivements_Order == 1 && value < value_1 && (rs == -1 || rs <= tempAEAppAcheivements_AEGameProperty[i].l) && tempAEAppAcheivements_AEGameProperty[i].l >= 0)
                {
                    // With descending order the value must be below the threshold, and the highest
                    // non-negative level among those is kept: value 5 under thresholds 10 (level
                    // 1) and 30 (level 2) gives 2.
                    rs = tempAEAppAcheivements_AEGameProperty[i].l;
                }

            }

            return rs;

        }
        public void GetAEAppList()
        {
            // The result arrives through OnGetAEAppList, not as a return value.
            GameService.GetAEAppList_WS(OnGetAEAppList);
        }
        public void OnGetAEAppList(GameServiceResult inGameServiceResult)
        {

            // On a service error nothing is changed, so the previous list, count and cache stay.
            if (inGameServiceResult.Error != null)
            {
                return;
            }


            AEAppList tempAEAppList = (AEAppList)inGameServiceResult.State;

            // If the result is null or reports an error, AEApp_List keeps its previous value,
            // which may be null.
            if (tempAEAppList != null && String.IsNullOrEmpty(tempAEAppList.ERROR))
            {
                AEApp_List = tempAEAppList.apps;
            }


                // The own entry is built each time but added only when the list exists and has no
                // entry with Config.appID, so repeated callbacks do not duplicate it.
                AEApp lucky = new AEApp();
                lucky.id = Config.appID;
                lucky.name = "melralix slots online";
                lucky.icon = "http://www.games-host.example/socialicon/icon_game_luckyoslotsonline.jpg";
                lucky.icon_gray = "http://www.games-host.example/socialicon/icon_game_luckyoslotsonline_gray.jpg";
                lucky.url = "";
                lucky.currency_id = "90";
                lucky.currency_icon = "http://203.0.113.10:9090/uploadFiles/goods/ico_coins.png";

                bool hasOwnEntry = false;
                for (int i = 0; AEApp_List != null && i < AEApp_List.Count; i++)
                {
                    // Adds this game's own entry only when the list lacks it.
                    if (AEApp_List[i].id == Config.appID)
                        hasOwnEntry = true;
                }
                if (!hasOwnEntry && AEApp_List != null)
                    AEApp_List.Add(lucky);
            
            // The achievement cache and Config.AEGameCount follow the merge, so the count includes
            // the own entry when it was added.
            if (AEApp_List != null)
            {
                GetAEAppAcheivements_ThisApp_AppId(Config.appID);
            }
            if (AEApp_List != null)
            {
                Config.AEGameCount = AEApp_List.Count;
            }
            
            
            // User game data is refreshed only when GameClient.IntialUserInfo holds a non-empty
            // list.
            if (GameClient.IntialUserInfo != null)
            {
                if (GameClient.IntialUserInfo.AEGame_Data_List != null)
                {
                    if (GameClient.IntialUserInfo.AEGame_Data_List.Count > 0)
                    {
                        Config.gameClient.AEGameData_List_Refresh(GameClient.IntialUserInfo.AEGame_Data_List);
                    }
                }
            } 
        }
        #endregion

        #region AE应用列表成就列表
        /// <summary>
        /// Returns the achievement list of the first app with that id, or null if none; it is the
        /// app's own list object, so changes to it show in AEApp_List.
        /// </summary>
        public List<AEAppAcheivements> GetAEAppAcheivements_AppId(int inAppid)
        {
            List<AEAppAcheivements> rs = null;

            if (AEApp_List == null || AEApp_List.Count <= 0)
            {
                return rs;
            }

            for (int i = 0; i < AEApp_List.Count; i++)
            {
                if (AEApp_List[i].id == inAppid)
                {
                    return AEApp_List[i].als;
                }
            }

            return rs;
        }
        public void GetAEAppAcheivements_ThisApp_AppId(int inAppid)
        {
            if (AEApp_List == null || AEApp_List.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < AEApp_List.Count; i++)
            {
                if (AEApp_List[i].id == inAppid)
                {
                    // Caches the first match's list; when no app matches, the cache keeps its
                    // earlier value.
                    AEAppAcheivements_List_ThisApp = AEApp_List[i].als;
                    return;
                }
            }
        }
        #endregion
    }
}
