/*
 * Holds plain data types for a slot-game client: a player's profile and per-game records with
 * achievements, slot machines, rooms and their seated users, friends, gifts and account entries.
 * UserInfo keeps its per-game records in a list and finds one by game id. ReadServiceConfig
 * downloads an XML server configuration over HTTP, deserializes it into ServerConfig, and caches
 * it in StateManager.Shared under a fixed key. It then persists that state and hands the server
 * list to the caller's callback, all on a background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using System.IO;
using System.Threading.Tasks;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA.GameCenter.Models;

using BravaRa;



namespace RallaVia.GameClients
{
    /// <summary>
    /// Hold the SmartFox object here
    /// Hold the UserInfo object here
    /// </summary>
    public class UserInfo
    {
        //Smart Fox 
        public Sfs2X.Entities.User user_SmartFox = null;
        public bool IsMeIntial = false;

        //使用者個人資料
        public long UserID = 0;
        public bool IsMe = false;
        public string DisplayName = "";
        public string DisplayName_Show = "";
        public string Contry = "";
        public long Account = 0;
        public string AccountString = "";
        public string Title = "";
        public int Level_User_Days = 0;//新等級依照第幾天算
        public int Level_User = 0;     //使用者等級
        public string UserHeadPic = "";
        public int FollowingCount;
        public int FollowedCount;
        public int BeenLiked = 0; //被喜歡次數
        public string BeenLiked_Show = "0"; //被喜歡次數
        public int BeenDisliked = 0; //被不喜歡次數
        public string BeenDisliked_Show = "0"; //被不喜歡次數
        public int BeenLike_ToMe = 0; //現在的喜歡數量 -1 （disklike） 0（還沒喜歡） 1（喜歡）
        public int BonusLogin = 0; //登入的獎金
        public bool IsVip = false;
        public System.DateTime IsVip_Date_End;
        public bool IsVip_Ever = false;
        public bool IsFriend_ToMe = false;
        public bool IsFriend_ToHim = false;

        //目前所顯示的遊戲資料
        public int Level_ThisGame = 1; //此第幾個遊戲的等級
        public string Level_ThisGame_Show = "";  //此第幾個遊戲的等級顯示用
        public int Level_Now = 0; //現在的等級值
        public int Level_Total = 1;   

        //遊戲記錄－等級 
        //記錄所有遊戲的資料
        public List<AEGame_Data> AEGame_Data_List = null;   

        //＊＊＊game＊＊＊    
        public bool IsOnline = false;//是否在線上
        public int CurrentRoom = 0;//屬於那個game room

        /// <summary>
        /// Linear search by AEGame_Id that returns the first matching record and writes its list
        /// position to inIndex. For example, with ids [3, 7] a query for 7 returns the second
        /// record and sets inIndex to 1. It returns null with inIndex -1 when the list is null,
        /// empty or has no match.
        /// </summary>
        public AEGame_Data AEGame_Data_Get(int inAEGame_Data_ID, ref int inIndex)
        {
            // Reset first so every early return leaves -1, which callers can test instead of
            // checking for null.
            inIndex = -1;
            AEGame_Data AEGame_Data_Temp = null;

            if (AEGame_Data_List == null || AEGame_Data_List.Count <= 0)
            {
                return AEGame_Data_Temp;
            }
            for (int i = 0; i < AEGame_Data_List.Count; i++)
            {
                // If ids repeat, only the earliest entry is ever found.
                if (AEGame_Data_List[i].AEGame_Id == inAEGame_Data_ID)
                {
                    inIndex = i;
                    return AEGame_Data_List[i];
                }
            }
            return AEGame_Data_Temp;
        }
    }

    /// <summary>
    /// 遊戲所有的資料
    /// </summary>
    public class AEGame_Data
    {
        public int AEGame_Id;              //在目前的服務器是第幾個遊戲
        public int AEGame_PlayState;       //在app上目前的遊戲狀態
        public bool AEGame_Sucessful;         //是否成功取得遊戲資訊（若還沒取得遊戲資訊不用顯示）
        public string AEGame_Name;         //遊戲名字
        public string AEGame_Icon;         //遊戲顯示ICON
        public string AEGame_Icon_Gray;    //遊戲顯示ICON
        public string AEGame_Url;
        //All Achievement
        public bool AEGame_Achievements_List_Sucessful;  //AEGame_Achievements_List 是否成功取得
        public List<AEGame_Achievements> AEGame_Achievements_List;
    }

    /// <summary>
    /// 單一拉霸機台資料
    /// </summary>
    public class SlotGame_Machine_Data
    {
        public int machine_id;              //在目前的服務器是第幾個機台
        public int server_id;
        public string machine_name;        //機台名字
        public int machine_unlock_money;    //予售價
        public bool isUnlock;           //是否解鎖
        public string iconPath;            //icon pic path
        public string resourePath;         //拉霸機台的資料夾路徑(載入圖片及音檔用)
    }

    /// <summary>
    /// 達成條件
    /// </summary>
    public class AEGame_Achievements
    {
        public string Key;                     //達成條件 KEY
        public string Name;                    //達成條件 顯示名稱
        public string Vlaue;                   //玩家達成的值
        public int Level;                       //此條件達成後，玩家取得的等級
        public int Order;                       //此條件在怎樣排序
    }



    public class RoomLevel
    {
        public string RoomName;                    
        public int MinBet;                       
        public int MinChips;                     
    }

    public class RoomUser
    {
        public int User_RoomID;       
        public long User_AEUserID;
        public string User_DiaplayName;
        public string User_DiaplayName_Show;
        public int User_Account;
        public string User_Title;
        public string User_Level;
        public bool User_IsVip;
        public int User_PlayerID; 
        public LogicTexture2D User_HeadPic; 
        public Vector2 User_Position;
    }

    public class FriendUser
    {
        public long User_AEUserID;
        public int User_FriendID;
        public string User_DiaplayName;
        public int User_Account;
        public string User_IconUrl;
        public LogicTexture2D User_HeadPic;
    }

    /// <summary>
    /// Groups Gift entries under one display name and picture.
    /// </summary>
    public class Gifts
    {
        public string Gifts_Name;
        public string Gifts_Pic;
        public List<Gift> Gift_List;
    }

    /// <summary>
    /// One class carries three sets of fields: catalog data (id, price, count), the received-gift
    /// detail (sender and time), and order data with a list of GoodAccount entries.
    /// </summary>
    public class Gift
    {
        public string Type;
        public int Gift_Id;               
        public string Gift_Name;                    
        public int Gift_Price;                       
        public string Gift_Pic;              
        public int Gift_Count;                        
        
        public long GiftDetail_ID;                      
        public long GiftDetail_SenderUserID;                 
        public string GiftDetail_SenderName;                    
        public int GiftDetail_GiftID;                        
        public DateTime GiftDetail_DateTime;
        
        public string send_type;                      
        public string orderId;                 
        public string description;

        public List<GoodAccount> goodAccount;
    }

    public class GoodAccount
    {
        public int id;
        public int account;
    }
    
    public class ReadServiceConfig
    {
        /// <summary>
        /// State key shared by the cached read at the start of Read and the write after a
        /// successful download.
        /// </summary>
        public const string GAMECENTER_CONFIG_KEY = "ServerConfig";

        /// <summary>
        /// Starts an asynchronous fetch and returns at once. callBack runs later on a thread-pool
        /// thread, and only if the download and deserialization both succeed.
        /// </summary>
        public static void Read(string configUrl, Action<List<Server>> callBack)
        {
            HttpWebRequest webRequest; 

            #region 
            // Loads the previously cached config. This local is replaced by the downloaded one on
            // success, but the cached value is never passed to callBack.
            ServerConfig ServerConfig = StateManager.Shared.Get<ServerConfig>(GAMECENTER_CONFIG_KEY);

            // A relative or malformed URL skips the request entirely, so callBack is never called.
            if (Uri.IsWellFormedUriString(configUrl, UriKind.Absolute))
            {
                webRequest = (HttpWebRequest)WebRequest.Create(new Uri(
                    string.Format("{0}?{1}", configUrl, DateTime.Now.Ticks)));
                // The request object is passed as the async state and read back through
                // ar.AsyncState to call EndGetResponse.
                webRequest.BeginGetResponse(ar =>
                {
                    Task.Run(() =>
                    {
                        // Any exception here, from the network, the XML or the state store, ends
                        // the task quietly without calling callBack.
                        try
                        {
                            var response = (ar.AsyncState as HttpWebRequest).EndGetResponse(ar);

                            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ServerConfig));
                            // With DTDs prohibited and no resolver, the reader does not process
                            // document type declarations or fetch external resources while
                            // parsing.
                            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                            using (var xmlReader = XmlReader.Create(response.GetResponseStream(), readerSettings))
                            {
                                ServerConfig = (ServerConfig)xmlSerializer.Deserialize(xmlReader);
                            }

                            // Store before Save so the persisted state holds the new config, which
                            // the cached read at the top of the next call picks up.
                            StateManager.Shared.Set<ServerConfig>(GAMECENTER_CONFIG_KEY, ServerConfig);
                            StateManager.Shared.Save();

                            // A null callBack is allowed; the config is still cached and saved.
                            if (callBack != null)
                                callBack(ServerConfig.Servers);
                        }
                        catch (Exception) { }
                    });

                }, webRequest);
            }
            #endregion
        }
    }
}
