/*
 * Keeps one SmartFox connection for the slots client: it connects, logs in, joins rooms, sends
 * server requests and turns server events into updates of shared state and of the screens that are
 * open. The static fields hold the session state: the user's own info, room references, gift
 * catalogues and references to the screens. Most handlers write into these fields and read them
 * back. Control starts in GameClientIntial, which registers every SmartFox listener and resets
 * that state. From there Connection picks a server, OnConnection logs in, OnLogin joins the lobby,
 * and OnRoom_Join moves on to the game room. Requests go out as named extension commands, and
 * OnExitnsion_Response routes each reply by its command name to the matching handler. Update
 * recomputes the combined connected-and-logged-in flag on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.XNA;
using RallaVia.GameClients;
using Sfs2X.Core;
using Sfs2X.Entities.Invitation;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Microsoft.Xna.Framework.Media;
using System.Net;
using Android.Telephony;
using System.Xml;
using AEMobile.Android.GameFramework.XNA.GameCenter.Models;
using RallaVia.Screens;
using RallaVia;

using BravaRa;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;
using System.Drawing;
using Java.Net;
using System.Globalization;
using Android.Content;

using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;

namespace RallaVia.GameClients
{
    public class GameClient
    {
        #region Members
        /// <summary>
        /// The one SmartFox client that every request and listener in this class goes through. It
        /// is static, so every GameClient instance shares it, and GameClientIntial replaces it with
        /// a new client.
        /// </summary>
        public static SmartFox smartFox;
        #endregion

        #region gameclient

        #region ConnectionCore
        /// <summary>
        /// Cached result of Refresh_IsConnectedLogined. IsInLobbyRoom_Refresh and
        /// IsInGameRoom_Refresh read this cached value rather than re-checking the connection.
        /// </summary>
        public static bool IsConnectedLogined;
        /// <summary>
        /// Set by the retry, resume and lost handlers and cleared by Connection and a successful
        /// OnConnection. Refresh_IsConnectedLogined requires it to equal isResume, so a retry or a
        /// lost connection (true with isResume false) counts as not connected.
        /// </summary>
        public static bool isRetry;
        /// <summary>
        /// Only OnConnection_Resume sets this to true. Together with isRetry it marks a resumed
        /// session, which Refresh_IsConnectedLogined still treats as connected.
        /// </summary>
        public static bool isResume;
        /// <summary>
        /// Set to true once the "machines" reply has filled Config.SlotGame_Machine_Data. It is one
        /// of the conditions Refresh_IsConnectedLogined needs, so the client does not count as
        /// logged in until the machine list has arrived.
        /// </summary>
        public static bool IsMachines_Get;


        /// <summary>
        /// Account ID from the platform login in WebLogin. Zero means no ID yet, and Login() then
        /// refuses to send a SmartFox login.
        /// </summary>
        public static long AEUserID;
        /// <summary>
        /// The logged-in user's own profile. Extension replies and user-variable updates fill it,
        /// and OnUserInfo_Get sets its IsMeIntial flag, which Refresh_IsConnectedLogined requires.
        /// </summary>
        public static UserInfo IntialUserInfo;
        public static bool IsAddChipsSucess;


        /// <summary>
        /// Private gift catalogue grouped by category, replaced whole by each "getgifts" reply.
        /// PrivateGift_Get searches it to fill in names, prices and pictures for gifts named in
        /// "usergift" and "giftaccount" replies, so those lookups only succeed after the catalogue
        /// has arrived.
        /// </summary>
        public static int PrivateGifts_List_Select; 
        public static List<Gifts> PrivateGifts_List;


        /// <summary>
        /// Room levels delivered to OnRoom_GetLevel. RoomLevelList_GetByName and
        /// LastJoinedRoom_RoomLevel_Intial search it by name and by minimum bet.
        /// </summary>
        public static RoomLevel[] roomLevelList;
        /// <summary>
        /// The joined lobby room. OnRoom_Join sets it when the lobby join arrives, and
        /// IsInLobbyRoom_Refresh clears it and looks it up again in the joined rooms.
        /// Refresh_IsConnectedLogined needs it to be non-null.
        /// </summary>
        public static Room Room_CurrentLobby;
        public static bool IsInLobbyRoom;
        public static Room Room_CurrentGame;

        /// <summary>
        /// Room level chosen by LastJoinedRoom_RoomLevel_Intial: the level named by
        /// Config.currentRoomLevel if one matches, otherwise the level with the lowest minimum bet.
        /// </summary>
        public static RoomLevel LastJoinedRoom_RoomLevel;
        public static int LastJoinedRoom_Reference_UserCount;
        public static int LastJoinedRoom_Reference_SpectatorCount;

        /// <summary>
        /// IsInGameRoom_Refresh sets this to true when the last joined room is anything other than
        /// the lobby.
        /// </summary>
        public static bool IsInGameRoom;
        public static bool IsInGameRoom_Player;
        public static bool IsInGameRoom_Spectator;

        /// <summary>
        /// sFSInvitation holds the most recent invitation stored by OnINVITATION. A new invitation
        /// overwrites the previous one.
        /// </summary>
        public static List<string> Invitation_AEUserIDs;
        public static SFSInvitation sFSInvitation;
        public static int Gifts_List_Select;
        public static List<Gifts> Gifts_List;
        /// <summary>
        /// The game instance passed to the constructor. The handlers use it to show messages, set
        /// refresh flags and the banner position, and DisplayNameString falls back to its font.
        /// </summary>
        public static MelralixSlotsOnline melralixSlotsOnline;
        public static GuessDaXiao guessDaxiao;

        #endregion

        #region Screen
        /// <summary>
        /// The slot-machine screen that is showing. Jackpot, spin-result and purchase handlers only
        /// touch it when it is non-null. SetScreen sets it, and so does OnRoom_Join when it moves
        /// into a game room.
        /// </summary>
        public MobanScreen screen = null;
        /// <summary>
        /// These static screen references let the server handlers push results into whichever
        /// screens exist. Every handler checks its screen for null before using it, so a screen
        /// that is not open simply misses the update.
        /// </summary>
        public static LevelLockScreen levelLockScreen;
        public static  BravaRa.LoginScreen loginScreen;
        public static  BravaRa.HomeScreen homeScreen;
        public static  BravaRa.GiftsScreen giftsScreen;
        public static  BravaRa.GiftListScreen giftListScreen;
        public static  BravaRa.SocialScreen socialScreen;
        public static  BravaRa.MyProfileScreen myProfileScreen;
        public static  BravaRa.MessagesScreen messagesScreen;
        public static  BravaRa.FriendsScreen friendsScreen;
        public static  BravaRa.ProfileScreen profileScreen;
        public static  BravaRa.AEGameListScreen aEGameListScreen;

        public static  BravaRa.PrivateUserGiftOpenScreen privateUserGiftOpenScreen;
        public static  BravaRa.PrivateUserGiftFromsScreen privateUserGiftFromsScreen;
        public static  BravaRa.PrivateUserGiftsScreen privateUserGiftsScreen;
        public static  BravaRa.PrivateGiftListScreen privateGiftListScreen;
        public static  BravaRa.PrivateGiftsScreen privateGiftsScreen;

        public static ChooseGameScreen chooseGameScreen;


        public static  BravaRa.HighScoreScreen highScoreScreen;
        public static  BravaRa.BecomeVIPScreen becomeVIPScreen;
        public static  BravaRa.ConnectResultScreen connectResultScreen;
        #endregion
        #endregion

        IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();
     
        /// <summary>
        /// Stores the game instance in the static field before GameClientIntial runs, so handlers
        /// and DisplayNameString can reach it as soon as events start arriving.
        /// </summary>
        public GameClient(MelralixSlotsOnline inMelralixSlotsOnline)
        {
            melralixSlotsOnline = inMelralixSlotsOnline;
            GameClientIntial();
        }

        /// <summary>
        /// Sets the screen that receives jackpot and spin-result callbacks. clearScreen sets it
        /// back to null, so those callbacks are then skipped.
        /// </summary>
        public void SetScreen(MobanScreen screen)
        {
            this.screen = screen;
         
        }

        public void clearScreen()
        {


            this.screen = null;
        }
        #region Connnection
        /// <summary>
        /// Creates a new SmartFox client, attaches every event handler and resets all shared
        /// session state. Because the fields are static, calling it again discards the previous
        /// client's listeners along with the old client and starts the session state from scratch.
        /// </summary>
        public void GameClientIntial()
        {
            // The listeners must be added before Connection is called, or the CONNECTION event
            // that triggers Login would have no handler.
            smartFox = new SmartFox();
            smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            smartFox.AddEventListener(SFSEvent.CONFIG_LOAD_FAILURE, OnConnection_Failure);
            smartFox.AddEventListener(SFSEvent.CONNECTION_RETRY, OnConnection_Retry);
            smartFox.AddEventListener(SFSEvent.CONNECTION_RESUME, OnConnection_Resume);
            smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnection_Lost);
            // The log listener and DEBUG level route SmartFox log events to PrintLog, whose body
            // is empty.
            smartFox.AddLogListener(Sfs2X.Logging.LogLevel.DEBUG, PrintLog);
            smartFox.Log.LoggingLevel = Sfs2X.Logging.LogLevel.DEBUG;
            
            
            //Login
            smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
            smartFox.AddEventListener(SFSEvent.LOGOUT, OnLoginOut);
            smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLOGIN_ERROR);
            smartFox.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUser_Variables_Update);
            smartFox.AddEventListener(SFSBuddyEvent.BUDDY_ONLINE_STATE_UPDATE, OnBUDDY_ONLINE_STATE_UPDATE);
            smartFox.AddEventListener(SFSBuddyEvent.BUDDY_VARIABLES_UPDATE, OnBUDDY_VARIABLES_UPDATE);
            smartFox.AddEventListener(SFSEvent.ROOM_GROUP_SUBSCRIBE, OnRoom_Group_Subscribe);
            smartFox.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnROOM_VARIABLES_UPDATE);
            smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnRoom_Join);
            smartFox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoom_Join_Error);
            smartFox.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUser_Enter_Room);
            smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUser_Exit_Room);
            smartFox.AddEventListener(SFSEvent.ROOM_ADD, OnRoom_Add);
            smartFox.AddEventListener(SFSEvent.ROOM_REMOVE, OnRoom_Remove);
            smartFox.AddEventListener(SFSEvent.PLAYER_TO_SPECTATOR, OnPLAYER_TO_SPECTATOR);
            smartFox.AddEventListener(SFSEvent.PLAYER_TO_SPECTATOR_ERROR, OnPLAYER_TO_SPECTATOR_ERROR);
            smartFox.AddEventListener(SFSEvent.SPECTATOR_TO_PLAYER,OnSPECTATOR_TO_PLAYER);
            smartFox.AddEventListener(SFSEvent.SPECTATOR_TO_PLAYER_ERROR, OnSPECTATOR_TO_PLAYER_ERROR);
            smartFox.AddEventListener(SFSEvent.INVITATION, OnINVITATION);
            smartFox.AddEventListener(SFSEvent.INVITATION_REPLY, OnINVITATION_REPLY);
            smartFox.AddEventListener(SFSEvent.INVITATION_REPLY_ERROR, OnINVITATION_REPLY_ERROR);
            // Every extension reply, whatever its command, arrives through this one listener and
            // is dispatched by name in OnExitnsion_Response.
            smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExitnsion_Response);
            smartFox.AddEventListener(SFSEvent.PUBLIC_MESSAGE, OnChatMessages);

            // Resets the session to "not connected, no rooms, no user". IntialUserInfo is
            // recreated empty, so IsMeIntial is false until a "userinfo" reply about the user
            // arrives.
            IsConnectedLogined = false;
            isRetry = false;
            isResume = false;
            AEUserID = 0;
            IntialUserInfo = new UserInfo();
            IsAddChipsSucess = false;
            roomLevelList = null;
            Room_CurrentLobby = null;
            IsInLobbyRoom = false;
            Room_CurrentGame = null;
            LastJoinedRoom_RoomLevel = null;
            LastJoinedRoom_Reference_UserCount = 0;
            LastJoinedRoom_Reference_SpectatorCount = 0;
            IsInGameRoom = false;
            IsInGameRoom_Player = false;
            IsInGameRoom_Spectator = false;
            Invitation_AEUserIDs = null;
            sFSInvitation = null;
            // Puts the download chain index back to 2, the value it also starts with.
            downLoadIndex = 2;
        }

        /// <summary>
        /// Recomputes the combined ready flag from scratch. Every condition must hold: the client
        /// is connected, a zone is set, MySelf exists, the user's own info has arrived, the lobby
        /// is known, the machine list has arrived, and isRetry equals isResume. Update calls this
        /// on every call.
        /// </summary>
        public bool Refresh_IsConnectedLogined()
        {
            IsConnectedLogined = false;
            // isRetry == isResume is true when both are false (a normal session) or both are true
            // (after a resume). A retry or lost connection (true, false) makes it fail.
            if (smartFox != null
                && smartFox.IsConnected
                && !string.IsNullOrEmpty(smartFox.CurrentZone)
                && smartFox.MySelf != null
                && IntialUserInfo != null
                && IntialUserInfo.IsMeIntial
                && Room_CurrentLobby != null
                && IsMachines_Get
                && isRetry == isResume)
            {
                IsConnectedLogined = true;
            }
            return IsConnectedLogined;
        }

        /// <summary>
        /// Removes one recorded in-app purchase, by ID, from the chip list or the VIP list
        /// according to inType. Any other type, or an empty or null list, does nothing.
        /// </summary>
        public void IAP_Sucess_Property_Remove(String inType, String inId)
        {
            if (inType == "Chips")
            {
                if (Config.IAP_Buy_Chips_Sucess_List == null || Config.IAP_Buy_Chips_Sucess_List.Count <= 0)
                    return;
                // The walk runs from the end and returns at the first match. If an ID was recorded
                // twice, only its last occurrence is removed per call.
                for(int jj=Config.IAP_Buy_Chips_Sucess_List.Count-1;jj>=0;jj--)
                {
                    IAP_Sucess_Property temp=Config.IAP_Buy_Chips_Sucess_List[jj];
                    if (Config.IAP_Buy_Chips_Sucess_List[jj].ID == inId)
                    {
                        Config.IAP_Buy_Chips_Sucess_List.Remove(temp);
                        return;
                    }
                }
            }
            else if (inType == "VIP")
            {
                if (Config.IAP_Buy_VIP_Sucess_List == null || Config.IAP_Buy_VIP_Sucess_List.Count <= 0)
                    return;
                for (int jj = Config.IAP_Buy_VIP_Sucess_List.Count - 1; jj >= 0; jj--)
                {
                    IAP_Sucess_Property temp = Config.IAP_Buy_VIP_Sucess_List[jj];
                    if (Config.IAP_Buy_VIP_Sucess_List[jj].ID == inId)
                    {
                        Config.IAP_Buy_VIP_Sucess_List.Remove(temp);
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Reads the user's own "cp" variable from SmartFox and stores it as the account, as its
        /// short display string, and in GameService.moneyMount. If there is no client, no MySelf or
        /// no such variable, or the value does not convert, the value used is 0.
        /// </summary>
        public static void GameServiceAccount_Refresh()
        {
            int n = 0;
            try
            {
                if (smartFox != null
                  && smartFox.MySelf != null)
                {
                    // GetVariable returns null for a missing variable, and reading .Value on it
                    // throws. The catch below turns that into 0.
                    n = Convert.ToInt32(smartFox.MySelf.GetVariable("cp").Value);
                }
            }
            catch (Exception)
            {
                n = 0;
            }

            if (IntialUserInfo != null)
            {
                IntialUserInfo.Account = n;
                IntialUserInfo.AccountString = AccountString(Convert.ToInt32(IntialUserInfo.Account));
            }

            // The money amount is written even when IntialUserInfo is null, so GameService always
            // gets the freshly read value.
            GameService.moneyMount = n;
        }

        /// <summary>
        /// Builds a list of other users, first online buddies and then users in the zone, skipping
        /// the IDs in inExceptAEUserID. Zone users are only added until the list holds inCount
        /// entries. It returns null if SmartFox, its user manager or its buddy list is missing.
        /// </summary>
        public List<FriendUser> Buddys_Get(int inMinBet,List<string> inExceptAEUserID,int inCount)
        {
            List<FriendUser> returnFriendList = null;
            if (smartFox == null
                || smartFox.UserManager == null
                || smartFox.UserManager.GetUserList() == null
                || smartFox.BuddyManager == null
                || smartFox.BuddyManager.BuddyList == null
                )
                return returnFriendList;

            // A null exclusion list is treated as empty, so the Contains checks below never see
            // null.
            if(inExceptAEUserID==null)
                inExceptAEUserID = new List<string>();

            returnFriendList = new List<FriendUser>();
            List<string> AEUserIDs = new List<string>();

            #region smartFox.BuddyManager.BuddyList
            // Buddies are added with no inCount limit. If there are more online buddies than
            // inCount, the result is longer than inCount and the zone-user pass is skipped.
            if (smartFox.BuddyManager.BuddyList.Count > 0)
            {
                for (int jj = 0; jj < smartFox.BuddyManager.BuddyList.Count; jj++)
                {
                    Buddy buddy = smartFox.BuddyManager.BuddyList[jj];
                    FriendUser newFriendUser = new FriendUser();

                    if (buddy != null && buddy.IsOnline && !inExceptAEUserID.Contains(buddy.Name.ToString()))
                    {
                        // The buddy name is parsed as a numeric user ID. Convert.ToInt64 throws on
                        // a non-numeric name, and that exception leaves the method.
                        newFriendUser.User_AEUserID = Convert.ToInt64(buddy.Name);
                        newFriendUser.User_FriendID = buddy.Id;
                        newFriendUser.User_DiaplayName = buddy.NickName;
                        if (String.IsNullOrEmpty(newFriendUser.User_DiaplayName))
                            newFriendUser.User_DiaplayName = "";

                        try
                        {
                            newFriendUser.User_Account = Convert.ToInt32(((UserVariable)buddy.GetVariable("cp")).Value);
                        }
                        catch (Exception)
                        {
                            newFriendUser.User_Account = 1000000000;
                        }

                        newFriendUser.User_Account = 1000000000;

                        try
                        {
                            newFriendUser.User_IconUrl = ((UserVariable)buddy.GetVariable("i")).Value.ToString();
                        }
                        catch (Exception)
                        {
                            newFriendUser.User_IconUrl = "";
                        }

                        // Entries are deduplicated by user ID string, and IDs of 0 or less are
                        // dropped. This stops a buddy who is also in the zone user list from
                        // appearing twice.
                        if (!AEUserIDs.Contains(newFriendUser.User_AEUserID.ToString()) && newFriendUser.User_AEUserID > 0)
                        {
                            returnFriendList.Add(newFriendUser);
                            AEUserIDs.Add(newFriendUser.User_AEUserID.ToString());
                        }
                    }
                }
            }
            #endregion

            #region userList
            // The zone pass only runs if the buddy pass left room. It skips the user's own MySelf
            // entry and stops as soon as inCount is reached. For example, with 3 buddies and
            // inCount 5, at most 2 zone users are added.
            if (returnFriendList.Count < inCount)
            {
                List<User> zoneUserList = smartFox.UserManager.GetUserList();
                if (zoneUserList != null && zoneUserList.Count > 0)
                {
                    for (int jk = 0; jk < zoneUserList.Count; jk++)
                    {
                        User user = zoneUserList[jk];
                        FriendUser newFriendUser = new FriendUser();
                        // Zone users get User_FriendID -1, which marks them as non-buddies. A
                        // missing "n" or "cp" variable makes GetVariable return null, and that
                        // throws out of the method.
                        if (user != null && user != smartFox.MySelf && !inExceptAEUserID.Contains(user.Name.ToString()))
                        {
                            newFriendUser.User_AEUserID = Convert.ToInt64(user.Name);
                            newFriendUser.User_FriendID = -1;
                            newFriendUser.User_DiaplayName = user.GetVariable("n").GetStringValue();
                            newFriendUser.User_Account = user.GetVariable("cp").GetIntValue();

                            try
                            {
                                newFriendUser.User_IconUrl = ((UserVariable)user.GetVariable("i")).Value.ToString();
                            }
                            catch (Exception)
                            {
                                newFriendUser.User_IconUrl = "";
                            }

                            if (!AEUserIDs.Contains(newFriendUser.User_AEUserID.ToString()) && newFriendUser.User_AEUserID > 0)
                            {
                                returnFriendList.Add(newFriendUser);
                                AEUserIDs.Add(newFriendUser.User_AEUserID.ToString());
                            }

                            if (returnFriendList.Count >= inCount)
                                break;
                        }
                    }
                }
            }
            #endregion
           
            return returnFriendList;
        }

        /// <summary>
        /// Fills in app details only for entries whose name is still empty. Entries already filled
        /// are left alone, so calling this repeatedly does not repeat the lookups.
        /// </summary>
        public void AEGameData_List_Refresh(List<AEGame_Data> inAEGame_Data_List)
        {
            if (inAEGame_Data_List == null
                || inAEGame_Data_List.Count <= 0
                )
                return;

            for (int jj = 0; jj < inAEGame_Data_List.Count; jj++)
            {
                AEGame_Data tempAEGame_Data = inAEGame_Data_List[jj];
                if (tempAEGame_Data != null && String.IsNullOrEmpty(tempAEGame_Data.AEGame_Name))
                    AEGameData_Refresh(tempAEGame_Data);
            }
        }
        /// <summary>
        /// Copies the name, icons and URL of the matching app from Config.webGameClient and marks
        /// the entry successful. If the lookup finds nothing, the entry stays unchanged and
        /// AEGame_Sucessful keeps its old value.
        /// </summary>
        public void AEGameData_Refresh(AEGame_Data inAEGame_Data)
        {
            if (inAEGame_Data == null)
                return;

            AEApp tempAEApp = Config.webGameClient.AEApp_Get(inAEGame_Data.AEGame_Id);
            if (tempAEApp != null)
            {
                inAEGame_Data.AEGame_Sucessful = true;
                inAEGame_Data.AEGame_Name = tempAEApp.name;
                inAEGame_Data.AEGame_Icon = tempAEApp.icon;
                inAEGame_Data.AEGame_Icon_Gray = tempAEApp.icon_gray;
                inAEGame_Data.AEGame_Url = tempAEApp.url;
            }
        }

        /// <summary>
        /// Finds a gift by ID across all private-gift categories. It returns null for an ID of 0 or
        /// less, or when the catalogue has not been loaded.
        /// </summary>
        public Gift PrivateGift_Get(int inPrivateGiftId)
        {
            Gift returnGift = null;
            if (inPrivateGiftId <= 0)
                return returnGift;
            if (PrivateGifts_List != null && PrivateGifts_List.Count > 0)
            {
                for (int jj = 0; jj < PrivateGifts_List.Count; jj++)
                {
                    List<Gift> tempGiftList = PrivateGifts_List[jj].Gift_List;
                    if (tempGiftList != null && tempGiftList.Count > 0)
                    {
                        for (int jk = 0; jk < tempGiftList.Count; jk++)
                        {
                            if (tempGiftList[jk].Gift_Id == inPrivateGiftId)
                            {
                                returnGift = tempGiftList[jk];
                                // This break stops only the inner loop, so later categories are
                                // still searched. If the same ID appears in two categories, the
                                // match from the later category is returned.
                                break;
                            }
                        }
                    }
                }
            }
            return returnGift;
        }

        /// <summary>
        /// Chooses the room level that is remembered: the one whose RoomName matches
        /// Config.currentRoomLevel, otherwise the one with the lowest MinBet. Nothing is reset
        /// first, so if there is no match and the field is already set, the old value is kept.
        /// </summary>
        public void LastJoinedRoom_RoomLevel_Intial()
        {
            RoomLevel curRoomLevel = null;
            if (roomLevelList != null && roomLevelList.Length > 0)
            {
                for (int jj = 0; jj < roomLevelList.Length; jj++)
                {
                    // The lowest MinBet is tracked as the loop goes. For example, levels with
                    // minimum bets 100, 50 and 200 and no name match give the level with 50.
                    if (curRoomLevel == null || curRoomLevel.MinBet > roomLevelList[jj].MinBet)
                        curRoomLevel = roomLevelList[jj];

                    if (Config.currentRoomLevel != null && Config.currentRoomLevel.RoomName == roomLevelList[jj].RoomName)
                    {
                        LastJoinedRoom_RoomLevel = roomLevelList[jj];
                        break;
                    }
                }
                if (LastJoinedRoom_RoomLevel == null)
                    LastJoinedRoom_RoomLevel = curRoomLevel;
            }
        }

        /// <summary>
        /// Clears the lobby reference and flag first, then finds the lobby again among the joined
        /// rooms by the case-insensitive name "the lobby".
        /// </summary>
        public void IsInLobbyRoom_Refresh()
        {
            Room_CurrentLobby = null;
            IsInLobbyRoom = false;
            // This reads the cached IsConnectedLogined. Because Refresh_IsConnectedLogined needs
            // Room_CurrentLobby, which was just cleared, the next refresh reports "not connected"
            // if this method returns here.
            if (IsConnectedLogined == false)
                return;

            if (smartFox.JoinedRooms != null && smartFox.JoinedRooms.Count > 0)
            {
                for (int jj = 0; jj < smartFox.JoinedRooms.Count; jj++)
                {
                    if (smartFox.JoinedRooms[jj].Name.ToLower() == "the lobby")
                    {
                        Room_CurrentLobby = smartFox.JoinedRooms[jj];
                        IsInLobbyRoom = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Counts as in a game room when the most recently joined room is not the lobby. It only
        /// sets IsInGameRoom; the player and spectator flags are not touched.
        /// </summary>
        public void IsInGameRoom_Refresh()
        {
            IsInGameRoom = false;
            if (IsConnectedLogined == false)
                return;

            if (smartFox.LastJoinedRoom != null && smartFox.LastJoinedRoom.Name.ToLower() != "the lobby")
            {
                IsInGameRoom = true;
            }
        }

        /// <summary>
        /// Looks a room up by name through the room manager. It returns null when the client or
        /// room manager is missing, or when no room has that name.
        /// </summary>
        public Room Room_GetByName(String inRoomName)
        {
            Room returnRoom = null;
            if (smartFox != null && smartFox.RoomManager != null)
            {
                returnRoom = smartFox.RoomManager.GetRoomByName(inRoomName);
            }
            return returnRoom;
        }

        /// <summary>
        /// Same search as PrivateGift_Get but over Gifts_List. Here too a match in a later category
        /// replaces an earlier one.
        /// </summary>
        public Gift Gift_Get(int inGiftId)
        {
            Gift returnGift = null;
            if (inGiftId <= 0)
                return returnGift;
            if (Gifts_List != null && Gifts_List.Count > 0)
            {
                for (int jj = 0; jj < Gifts_List.Count; jj++)
                {
                    List<Gift> tempGiftList = Gifts_List[jj].Gift_List;
                    if (tempGiftList != null && tempGiftList.Count > 0)
                    {
                        for (int jk = 0; jk < tempGiftList.Count; jk++)
                        {
                            if (tempGiftList[jk].Gift_Id == inGiftId)
                            {
                                returnGift = tempGiftList[jk];
                                break;
                            }
                        }
                    }
                }
            }
            return returnGift;
        }
        /// <summary>
        /// Starts connecting. It clears the retry and resume flags, fetches the server list from
        /// the configuration document, and connects to one server picked at random. An empty list
        /// means no connection attempt is made.
        /// </summary>
        public void Connection()
        {
            isRetry = false;
            isResume = false;

            ReadServiceConfig.Read("http://config.slots-game.example/GameCenterConfig/MelralixSlotOnline.xml", delegate(List<Server> serverList)
            {
                if (serverList.Count > 0)
                {
                    // The random pick spreads clients over the listed servers. For example, with 3
                    // servers Next(0, 3) returns 0, 1 or 2 with equal chance.
                    DnsConnection(serverList[RandomManager.Current.Next(0, serverList.Count)].Host);
                }
            }
            );
            
        }

        /// <summary>
        /// Resolves the host name to an IP address with Java's InetAddress before connecting. The
        /// lookup blocks the calling thread, and an unresolvable host throws from here.
        /// </summary>
        public void DnsConnection(String hostname)
        {
            
            smartFox.Connect(InetAddress.GetByName(hostname).HostAddress.ToString(), 9933);
            
        }

        /// <summary>
        /// Sends an empty "keepconnection" extension request. Its reply, if any, is not one of the
        /// commands handled in OnExitnsion_Response.
        /// </summary>
        public void KeepConnection()
        {
            SFSObject sfsObject = new SFSObject();
            smartFox.Send(new ExtensionRequest("keepconnection", sfsObject));
        }

        public void Unconnection()
        {
            smartFox.Disconnect();
        }
        #endregion

        #region GameClient
        /// <summary>
        /// Logs in to the platform game service as a guest (AutoLoginType 1) or through the second
        /// account type (AutoLoginType 2). Any other value sends nothing. On success the callback
        /// stores the returned ID in Config and in AEUserID, which Login() needs; on error AEUserID
        /// is set to 0.
        /// </summary>
        public void WebLogin()
        {
            if (Config.AutoLoginType == 1)
            {
                // The guest path also sets Config.IsDialyBonus, so the next SmartFox login asks
                // for the daily bonus. OnLogin clears it again.
                GameService.Login(UserType.Guest, delegate(GameServiceResult result)
                {

                    if (result.Error != null)
                    {
                        AEUserID = 0;
                        return;
                    }
                    UserForSave returnUser = result.State as UserForSave;

                    Config.AEUserID = Convert.ToInt32(returnUser.Id);
                    Config.AutoLoginType = 1;
                    Config.IsFaceBookLogin = false;
                    Config.IsFaceBookLogin_OtherScreen = false;
                    Config.IsFaceBookLogined = false;
                    Config.IsDialyBonus = true;
                    AEUserID = Convert.ToInt32(returnUser.Id);

                });

            }
            else if (Config.AutoLoginType == 2)
            {
                // For this account type IsFaceBookLogined becomes true, which makes Login send
                // "facebook" instead of "guest" as the login type.
                GameService.Login(UserType.FaceBook, delegate(GameServiceResult result)
                {
                    if (result.Error != null)
                    {
                        AEUserID = 0;
                        return;
                    }
                    UserForSave returnUser = result.State as UserForSave;

                    Config.AEUserID = Convert.ToInt32(returnUser.Id);
                    Config.AutoLoginType = 2;
                    Config.IsFaceBookLogin = false;
                    Config.IsFaceBookLogin_OtherScreen = false;
                    Config.IsFaceBookLogined = true;
                    AEUserID = Convert.ToInt32(returnUser.Id);
                });
            }
        }

        /// <summary>
        /// Sends the SmartFox login with the platform ID as the user name and an empty password. If
        /// WebLogin has not yet produced an ID, it sets the home screen's loading delay to 20000
        /// and sends nothing.
        /// </summary>
        public void Login()
        {
            if (AEUserID <= 0)
            {
                if (homeScreen != null)
                    homeScreen.LoadingDelay = 20000;
                return;
            }
            Login(AEUserID.ToString(), "");
        }

        /// <summary>
        /// Builds the login parameters: "t" is the account type chosen from
        /// Config.IsFaceBookLogined, "d" is the device ID and "b" is the daily-bonus request. It
        /// logs in to the zone "SlotMachineOnline". The AEUserID parameter hides the static field
        /// of the same name.
        /// </summary>
        public void Login(String AEUserID, String password)
        {
            SFSObject sfsObject = new SFSObject();
            if (!Config.IsFaceBookLogined)
                sfsObject.PutUtfString("t", "guest");
            else
                sfsObject.PutUtfString("t", "facebook");

            sfsObject.PutUtfString("d", EnvironmentInformation.DeviceId);

            // The bonus flag is sent as an explicit true or false every time, so the key is always
            // present in the login data.
            if (Config.IsDialyBonus)
                sfsObject.PutBool("b", true);
            else
                sfsObject.PutBool("b", false);

            smartFox.Send(new LoginRequest(AEUserID.ToString(), password, "SlotMachineOnline", sfsObject));
        }

        public void LogoutOut()
        {
            smartFox.Send(new LogoutRequest());
        }

        /// <summary>
        /// Sends only the fields that are given. A null or empty name or icon leaves its key out,
        /// so the server receives only the changes. OnLogin uses this to name new guests.
        /// </summary>
        public void UserInfo_Change(String inNewName, String inIcon)
        {
            SFSObject sfsObject = new SFSObject();
            if (!String.IsNullOrEmpty(inNewName))
                sfsObject.PutUtfString("n", inNewName);
            if (!String.IsNullOrEmpty(inIcon))
                sfsObject.PutUtfString("i", inIcon);

            smartFox.Send(new ExtensionRequest("changeUserInfo", sfsObject));
        }

        /// <summary>
        /// Asks for a user's profile in the given language. The "userinfo" reply is parsed in
        /// OnExitnsion_Response and handed to OnUserInfo_Get.
        /// </summary>
        public void UserInfo_Get(long inAEUserId,String inLanguage)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("u", inAEUserId);
            sfsObject.PutUtfString("l", inLanguage);
            smartFox.Send(new ExtensionRequest("userinfo", sfsObject));
        }

        /// <summary>
        /// Asks for one user's data in one app. The "usergameinfo" reply becomes an achievement
        /// list led by Level and Chips entries.
        /// </summary>
        public void UserInfo_Achievement_Get(long inAEUserId,int inAppId, String inLanguage)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("u", inAEUserId);
            sfsObject.PutInt("a", inAppId);
            sfsObject.PutUtfString("l", inLanguage);
            smartFox.Send(new ExtensionRequest("usergameinfo", sfsObject));
        }

        public void UserInfo_LevelProcess_Get()
        {
            SFSObject sfsObject = new SFSObject();
            smartFox.Send(new ExtensionRequest("userscoreinfo", sfsObject));
        }

        /// <summary>
        /// Asks for a user's like counts. The "userlike" reply goes to OnUser_Like.
        /// </summary>
        public void User_LikeState(long inAEUserID)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("u", inAEUserID);
            smartFox.Send(new ExtensionRequest("userlike", sfsObject));
        }

        /// <summary>
        /// inState 1 sends like (true) and -1 sends dislike (false). Any other value sends the
        /// request without the "l" key.
        /// </summary>
        public void User_Like(long inAEUserID,int inState)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("u", inAEUserID);
            if (inState == 1)
                sfsObject.PutBool("l", true);
            else if (inState == -1)
                sfsObject.PutBool("l", false);

            smartFox.Send(new ExtensionRequest("likeuser", sfsObject));
        }

        /// <summary>
        /// Asks the server to give inAmount chips to another user. A success reply of type
        /// "giftChips" triggers OnChips_Send(true).
        /// </summary>
        public void Chips_Send(long inAEUserID,int inAmount)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("u", inAEUserID);
            sfsObject.PutInt("a", inAmount);
            smartFox.Send(new ExtensionRequest("giftChips", sfsObject));
        }

        /// <summary>
        /// After an order settles successfully, flags the private gifts for a refresh and asks the
        /// open user-gifts screen to reload. A failed result does nothing.
        /// </summary>
        public void OnSettleOrder(bool inRseult, String inError)
        {
            if (inRseult)
            {

                melralixSlotsOnline.PrivateGifts_Refresh = true;
                if (privateUserGiftsScreen != null)
                {
                    privateUserGiftsScreen.PrivateUserGift_List_IsRefresh = true;
                }
            }
        }

        /// <summary>
        /// Passes the raw parameter string to the server. A "success" reply of type "tapjoy"
        /// reports the coin count to OnChips_Tapjoy.
        /// </summary>
        public void Chips_Tapjoy(String inParams)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("p", inParams);
            smartFox.Send(new ExtensionRequest("tapjoy", sfsObject));
        }

        /// <summary>
        /// Asks for a social reward of the given type. OnChips_SocialReward treats type 1 as
        /// rate-us and type 2 as like-us.
        /// </summary>
        public void Chips_SocialReward(int inType)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutInt("t", inType);
            smartFox.Send(new ExtensionRequest("reward", sfsObject));
        }

        /// <summary>
        /// Reports a chip change from a small game through "changeUserChips" with type "smallgame".
        /// The success handler skips the purchase bookkeeping when the returned order ID starts
        /// with "guess".
        /// </summary>
        public static void Order_Settle_SmallGamesChips(String inId, int inAccount)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("i", inId);
            sfsObject.PutInt("cp", inAccount);
            sfsObject.PutUtfString("t", "smallgame");
            smartFox.Send(new ExtensionRequest("changeUserChips", sfsObject));
        }

        /// <summary>
        /// Reports a completed in-app chip purchase. On a "changeUserChips" success reply the same
        /// ID is removed from Config.IAP_Buy_Chips_Sucess_List.
        /// </summary>
        public void Order_Settle_IAPChips(String inId,int inAccount)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("i", inId);
            sfsObject.PutInt("cp", inAccount);
            sfsObject.PutUtfString("t", "wpiap");
            smartFox.Send(new ExtensionRequest("changeUserChips", sfsObject));
        }

        /// <summary>
        /// Reports a completed VIP purchase of inMonth months. The "changeToVIP" success reply
        /// removes the ID from the VIP purchase list.
        /// </summary>
        public void Order_Settle_IAPVIP(String inId,int inMonth)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("i", inId);
            sfsObject.PutInt("d", inMonth);
            sfsObject.PutUtfString("t", "wpiap");
            smartFox.Send(new ExtensionRequest("changeToVIP", sfsObject));
        }

        /// <summary>
        /// AEChips and AEVIP settlement send the same "settleOrder" request with the order ID. The
        /// reply is handled the same way, through OnSettleOrder.
        /// </summary>
        public void Order_Settle_AEChips(String inOrderID)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("o", inOrderID);
            smartFox.Send(new ExtensionRequest("settleOrder", sfsObject));
        }

        public void Order_Settle_AEVIP(String inOrderID)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("o", inOrderID);
            smartFox.Send(new ExtensionRequest("settleOrder", sfsObject));
        }

        /// <summary>
        /// Asks for the count of new messages. A negative ID leaves that key out, so -1 stands for
        /// "any sender" or "any recipient".
        /// </summary>
        public void Message_NewCount(long inFromId,long inToId)
        {
            SFSObject sfsObject = new SFSObject();
            if (inFromId >= 0)
                sfsObject.PutLong("f", inFromId);
            if (inToId >= 0)
                sfsObject.PutLong("t", inToId);
            smartFox.Send(new ExtensionRequest("countm", sfsObject));
        }

        /// <summary>
        /// Fetches messages. The "getm" reply carries "t"; a value of -1 or less is treated as the
        /// latest page, anything else as a page that continues after an earlier one.
        /// </summary>
        public void Message_Get(long inFromId, long inToId)
        {
            SFSObject sfsObject = new SFSObject();
            if (inFromId >= 0)
                sfsObject.PutLong("f", inFromId);
            if (inToId >= 0)
                sfsObject.PutLong("t", inToId);
            smartFox.Send(new ExtensionRequest("getm", sfsObject));
        }

        /// <summary>
        /// Sends a message to the listed users. It returns without sending if either the recipients
        /// or the text is empty.
        /// </summary>
        public void Message_Send(String inUserIds, String inMessage)
        {
            if (String.IsNullOrEmpty(inUserIds) || String.IsNullOrEmpty(inMessage))
                return;

            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("t", inUserIds);
            sfsObject.PutUtfString("m", inMessage);
            smartFox.Send(new ExtensionRequest("sendm", sfsObject));
        }

        /// <summary>
        /// Same shape as Message_Send, but uses the "inviteg" command.
        /// </summary>
        public void Message_Send_JoinGame(String inUserIds, String inMessage)
        {
            if (String.IsNullOrEmpty(inUserIds) || String.IsNullOrEmpty(inMessage))
                return;

            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("t", inUserIds);
            sfsObject.PutUtfString("m", inMessage);
            smartFox.Send(new ExtensionRequest("inviteg", sfsObject));
        }

        /// <summary>
        /// Like the other invite senders, this one uses the "invitef" command, whose success reply
        /// is handled by OnMessagesInvite.
        /// </summary>
        public void Message_Send_AddFriend(String inUserIds, String inMessage)
        {
            if (String.IsNullOrEmpty(inUserIds) || String.IsNullOrEmpty(inMessage))
                return;

            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("t", inUserIds);
            smartFox.Send(new ExtensionRequest("invitef", sfsObject));
        }

        public void Message_Send_AskForFriends(String inUserIds)
        {
            if (String.IsNullOrEmpty(inUserIds))
                return;

            SFSObject sfsObject = new SFSObject();
            // The recipient string is converted to a long here, unlike the other senders, which
            // pass strings. A non-numeric value throws.
            sfsObject.PutLong("t", Convert.ToInt64(inUserIds));
            smartFox.Send(new ExtensionRequest("invitef", sfsObject));
        }

        public void Message_Send_AskForChips(String inUserIds, String inMessage)
        {
            if (String.IsNullOrEmpty(inUserIds) || String.IsNullOrEmpty(inMessage))
                return;

            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("t", inUserIds);
            sfsObject.PutUtfString("m", inMessage);
            smartFox.Send(new ExtensionRequest("invitef", sfsObject));
        }

        /// <summary>
        /// Marks one message as read, by ID.
        /// </summary>
        public void Message_Read(long inId)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("i", inId);
            smartFox.Send(new ExtensionRequest("readm", sfsObject));
        }

        /// <summary>
        /// Deletes several messages in one request by sending the IDs as a long array.
        /// </summary>
        public void Message_Delete(long[] inId)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLongArray("i", inId);
            smartFox.Send(new ExtensionRequest("deletem", sfsObject));
        }

        /// <summary>
        /// Adds or removes a buddy. The success replies "addBuddy" and "removeBuddy" go to
        /// OnBuddy_Add and OnBuddy_Remove.
        /// </summary>
        public void Buddy_Add(long inAEUserID)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("u", inAEUserID);
            smartFox.Send(new ExtensionRequest("addBuddy", sfsObject));
        }

        public void Buddy_Remove(long inAEUserID)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("u", inAEUserID);
            smartFox.Send(new ExtensionRequest("removeBuddy", sfsObject));
        }

        /// <summary>
        /// Builds the friend list locally from SmartFox's buddy list, with no server round trip,
        /// passes it to the friends screen and returns true. It reads buddy variables with the "$"
        /// prefix.
        /// </summary>
        public Boolean Buddy_PlayList()
        {
            Boolean retureFlag = false;
            List<Friend> returnFriendList = new List<Friend>();
            for (int jj = 0; jj < smartFox.BuddyManager.BuddyList.Count; jj++)
            {
                Buddy tempBuddy = smartFox.BuddyManager.BuddyList[jj];
                BravaRa.Friend newFriend = new BravaRa.Friend();
                // Any conversion or missing-variable failure skips that buddy (the catch does a
                // continue), so one bad buddy does not stop the rest of the list.
                try
                {
                    newFriend.AEUserID = Convert.ToInt64(tempBuddy.Name);
                    newFriend.DisplayName = tempBuddy.NickName;
                    newFriend.DisplayName_Show = DisplayNameString(null,tempBuddy.NickName, 128);
                    newFriend.Account = Convert.ToInt32(((UserVariable)tempBuddy.GetVariable("$cp")).Value);
                    newFriend.AccountString = AccountString(newFriend.Account);
                    // The stored level starts at zero, so one is added for display. A stored 0
                    // shows as level 1.
                    newFriend.Level_ThisGame = Convert.ToInt32(((UserVariable)tempBuddy.GetVariable("$l")).Value.ToString())+1;
                    newFriend.Title = ((UserVariable)tempBuddy.GetVariable("$t")).Value.ToString();

                    try
                    {
                        newFriend.HeadPic = ((UserVariable)tempBuddy.GetVariable("$i")).Value.ToString();
                    }
                    catch (Exception)
                    {
                        newFriend.HeadPic = "";
                    }
                 
                    
                    newFriend.IsInvited = false;
                    newFriend.IsVip = Convert.ToBoolean(((UserVariable)tempBuddy.GetVariable("$vip")).Value);
                    newFriend.IsOnLine = tempBuddy.IsOnline;
                    // The room variable "r" is optional. If it is missing or fails to convert, -1
                    // is stored, meaning no current room.
                    try
                    {
                        if (((UserVariable)tempBuddy.GetVariable("r")) != null)
                        {
                            newFriend.CurrentRoomID = Convert.ToInt32(((UserVariable)tempBuddy.GetVariable("r")).Value);
                        }
                        else
                        {
                            newFriend.CurrentRoomID = -1;
                        }
                    }
                    catch (Exception)
                    {
                        newFriend.CurrentRoomID = -1;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                returnFriendList.Add(newFriend);
            }
            OnBuddy_PlayList(returnFriendList);

            retureFlag = true;
            return retureFlag;
        }
       
        /// <summary>
        /// Asks the server for the invite-list friends. The "getBuddy" reply builds Friend objects
        /// and sends them to the friends screen's invite list.
        /// </summary>
        public void Buddy_InviteList()
        {
            SFSObject sfsObject = new SFSObject();
            smartFox.Send(new ExtensionRequest("getBuddy", sfsObject));
        }

        /// <summary>
        /// Asks the server to import friends from the linked account. Both the "refreshFBBuddy"
        /// reply and the matching success reply go to OnBuddy_InFacebookFriends.
        /// </summary>
        public void Buddy_InFacebookFriends()
        {
            SFSObject sfsObject = new SFSObject();
            smartFox.Send(new ExtensionRequest("refreshFBBuddy", sfsObject));
        }

        /// <summary>
        /// Asks for one user's received gifts. In the "usergift" reply, closed gifts come first and
        /// opened gifts after.
        /// </summary>
        public void PrivateGift_List_User(long inAEUserId)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("u", inAEUserId);
            smartFox.Send(new ExtensionRequest("usergift", sfsObject));
        }

        /// <summary>
        /// Asks for the private gift catalogue. The reply replaces PrivateGifts_List, which
        /// PrivateGift_Get depends on.
        /// </summary>
        public void PrivateGift_List()
        {
            SFSObject sfsObject = new SFSObject();
            smartFox.Send(new ExtensionRequest("getgifts", sfsObject));
        }

        /// <summary>
        /// Buys gift inGiftId for a user. The "newbuygift" success reply refreshes the user-gifts
        /// screen.
        /// </summary>
        public void PrivateGift_Send(long inToAEUserId, int inGiftId)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("t", inToAEUserId);
            sfsObject.PutInt("g", inGiftId);
            smartFox.Send(new ExtensionRequest("newbuygift", sfsObject));
        }

        public void PrivateGift_List_User_Count()
        {
            SFSObject sfsObject = new SFSObject();
            smartFox.Send(new ExtensionRequest("usergiftclose", sfsObject));
        }

        /// <summary>
        /// Opens a received gift by its record ID. The "opengift" success reply sets the user-gifts
        /// screen's refresh flag.
        /// </summary>
        public void PrivateGift_Open(long inGiftcLoseID)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("a", inGiftcLoseID);
            smartFox.Send(new ExtensionRequest("opengift", sfsObject));
        }

        /// <summary>
        /// Asks who sent gift inGiftID, for the given range. The "giftaccount" reply goes to the
        /// gift-senders screen.
        /// </summary>
        public void PrivateGift_From(int inGiftID, int inFrom, int inTo)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutInt("g", inGiftID);
            sfsObject.PutInt("from", inFrom);
            sfsObject.PutInt("to", inTo);
            smartFox.Send(new ExtensionRequest("giftaccount", sfsObject));
        }

        /// <summary>
        /// Asks for leaderboard details for the user with app ID 0. The reply's follow counts are
        /// capped at 999 before they are stored.
        /// </summary>
        public void HighScore_User(long inAEUserId, String inType)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutLong("u", inAEUserId);
            sfsObject.PutInt("a", 0);
            smartFox.Send(new ExtensionRequest("userleaderboardinfo", sfsObject));
        }

        /// <summary>
        /// The online, history and friends leaderboards send the same fields under different
        /// commands. Each reply is parsed the same way and tagged "Online", "History" or "Friends".
        /// </summary>
        public void HighScore_Online(String inType, int inFromId, int inToId, int inMe, int inAll)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("t", inType);
            sfsObject.PutInt("from", inFromId);
            sfsObject.PutInt("to", inToId);
            smartFox.Send(new ExtensionRequest("online_leaderboard", sfsObject));
        }

        public void HighScore_History(String inType, int inFromId, int inToId, int inMe, int inAll)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("t", inType);
            sfsObject.PutInt("from", inFromId);
            sfsObject.PutInt("to", inToId);
            smartFox.Send(new ExtensionRequest("his_leaderboard", sfsObject));
        }

        public void HighScore_Friends(String inType, int inFromId, int inToId, int inMe, int inAll)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("t", inType);
            sfsObject.PutInt("from", inFromId);
            sfsObject.PutInt("to", inToId);
            smartFox.Send(new ExtensionRequest("friends_leaderboard", sfsObject));
        }
        #endregion
        #region Room

        /// <summary>
        /// Lists the distinct room levels that have at least one room, by looking up each room's
        /// GroupId as a level name. It returns an empty list if either the room list or
        /// roomLevelList is empty.
        /// </summary>
        public List<RoomLevel> RoomLevelList_RoomExist()
        {
            List<RoomLevel> returnRoomLevelList = new List<RoomLevel>();
            if (smartFox != null && smartFox.RoomList != null && smartFox.RoomList.Count > 0
                && roomLevelList != null && roomLevelList.Length > 0)
            {
                for (int ii = 0; ii < smartFox.RoomList.Count; ii++)
                {
                    // A group with no matching level gives null. Contains stops duplicates, so at
                    // most one null entry can end up in the list.
                    RoomLevel roomLevel = RoomLevelList_GetByName(smartFox.RoomList[ii].GroupId);
                    if (!returnRoomLevelList.Contains(roomLevel))
                    {
                        returnRoomLevelList.Add(roomLevel);
                    }
                }
            }
            return returnRoomLevelList;
        }

        /// <summary>
        /// Case-insensitive search of roomLevelList by RoomName. It returns null when there is no
        /// match, and a null name throws at ToLower.
        /// </summary>
        public RoomLevel RoomLevelList_GetByName(String inRoomLevelName)
        {
            RoomLevel returnRoomLevel = null;
            if (roomLevelList != null && roomLevelList.Length > 0)
            {
                for (int ii = 0; ii < roomLevelList.Length; ii++)
                {
                    if (roomLevelList[ii].RoomName.ToLower() == inRoomLevelName.ToLower())
                    {
                        returnRoomLevel = roomLevelList[ii];
                        break;
                    }
                }
            }
            return returnRoomLevel;
        }

        /// <summary>
        /// Joins a room by name. The loop over the room list only compares names and reads an ID;
        /// the join below is sent whatever the loop finds.
        /// </summary>
        public void Enter_Room(String roomName)
        {
          smartFox.RoomManager.GetRoomList();
          for (int ii = 0; ii < smartFox.RoomManager.GetRoomList().Count; ii++)
          {
              if(roomName==smartFox.RoomManager.GetRoomList()[ii].Name.ToLower())
              {
                   int id= smartFox.RoomManager.GetRoomList()[ii].Id;
              }
          }
              // -1 and false are passed as the last two JoinRoomRequest arguments here, where
              // Room_EnterLobby passes 0 and true.
              smartFox.Send(new JoinRoomRequest(roomName, "", -1, false));
         
        }

        /// <summary>
        /// Leaves the most recently joined room, whichever it is.
        /// </summary>
        public void Leave_Room()
        {
            smartFox.Send(new LeaveRoomRequest(smartFox.LastJoinedRoom));
        }

        /// <summary>
        /// True only when a room named "the lobby" is in the room list and marked as joined.
        /// </summary>
        public bool Room_LobbyIsIn()
        {
            bool returnFlag = false;
            Room lobbyRoom = Room_GetLobby();
            if (lobbyRoom != null && lobbyRoom.IsJoined)
            {
                returnFlag = true;
            }
            return returnFlag;
        }

        /// <summary>
        /// Finds the lobby in the full room list, not just the joined rooms, with a
        /// case-insensitive name compare. It returns null if no such room exists.
        /// </summary>
        public Room Room_GetLobby()
        {
            Room returnRoom = null;
            if (smartFox != null && smartFox.RoomList != null && smartFox.RoomList.Count > 0)
            {
                for (int ii = 0; ii < smartFox.RoomList.Count; ii++)
                {
                    if (smartFox.RoomList[ii].Name.ToLower() == "the lobby")
                    {
                        returnRoom = smartFox.RoomList[ii];
                        break;
                    }
                }
            }
            return returnRoom;
        }

        /// <summary>
        /// Joins the lobby by ID if it is listed. If it is not, nothing is sent, so OnRoom_Join's
        /// lobby branch, which goes on to the game room, never runs.
        /// </summary>
        public void Room_EnterLobby()
        {
            SFSObject obj = new SFSObject();
            Room room = Room_GetLobby();
            if (room != null)
            {
                smartFox.Send(new JoinRoomRequest(room.Id, "", 0, true));
            }
        }
        /// <summary>
        /// OnRoom_Join calls this as soon as the lobby join is confirmed.
        /// </summary>
        public void Room_EnterAndroid()
        {
            smartFox.Send(new JoinRoomRequest("android", "", 0, true));
        }

        /// <summary>
        /// Asks for the room levels. The reply is expected to reach OnRoom_GetLevel, which stores
        /// them and rejoins the lobby.
        /// </summary>
        public void Room_GetLevel()
        {
            SFSObject sfsObject = new SFSObject();
            smartFox.Send(new ExtensionRequest("getlevel", sfsObject));
        }

        /// <summary>
        /// Sends public chat to the last joined room. Incoming public messages go to
        /// OnChatMessages, which does nothing with them.
        /// </summary>
        public void ChatMessage(string inMessage)
        {
            SFSObject sfsObject = new SFSObject();
            smartFox.Send(new PublicMessageRequest(inMessage, sfsObject, smartFox.LastJoinedRoom));
        }

        public void Gift_List()
        {
            SFSObject sfsObject = new SFSObject();
            smartFox.Send(new ExtensionRequest("getgifts", sfsObject));
        }

        /// <summary>
        /// Sends "buygift" scoped to the last joined room, with the target and gift IDs.
        /// </summary>
        public void Gift_Send(int inFromPlayerId, int inToPlayerId, int inGiftId)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutInt("t", inToPlayerId);
            sfsObject.PutInt("g", inGiftId);
            smartFox.Send(new ExtensionRequest("buygift", sfsObject, smartFox.LastJoinedRoom));
        }
        /// <summary>
        /// Asks for offline payments with language "en". The "offlinepay" reply builds coin gifts
        /// for the user-gifts screen.
        /// </summary>
        public void Get_Send_Coins()
        {
            SFSObject sfsObject = new SFSObject();

            sfsObject.PutUtfString("l", "en");
            smartFox.Send(new ExtensionRequest("offlinepay", sfsObject));
        }

        /// <summary>
        /// Sends a simple event to the server, chosen by type. "jackpot" and "lose" go to the
        /// current room; "unlock" and "unlockbacth" go to the zone. Any other type sends nothing.
        /// </summary>
        public void SendInformationToService(String type, int Amount)
        {
          
            SFSObject sfsObject = new SFSObject();
            switch (type)
            {
                case "jackpot":
                sfsObject.PutInt("j", Amount);
                // The jackpot winner name comes from the saved profile name, or "Player" if none
                // is saved.
                if (StateManager.Shared.Get<String>("ProfileName") == null)
                {
                    sfsObject.PutUtfString("jackpotname", "Player");
                }
                else
                {
                    sfsObject.PutUtfString("jackpotname", StateManager.Shared.Get<String>("ProfileName"));
                }
                smartFox.Send(new ExtensionRequest(type, sfsObject, smartFox.LastJoinedRoom));

                break;
                case "lose":
                // A negative amount sends "lose" without the "c" key.
                if (Amount >= 0)
                {
                    sfsObject.PutInt("c", Amount);
                }
                smartFox.Send(new ExtensionRequest(type, sfsObject, smartFox.LastJoinedRoom));
                break;
                case "unlock":
                sfsObject.PutInt("i", Amount);//unlock
                // The amount is the machine's server ID. The "unlock" reply marks the machine with
                // that ID as unlocked.
                smartFox.Send(new ExtensionRequest(type, sfsObject));
                break;
                case "unlockbacth":
                smartFox.Send(new ExtensionRequest(type, sfsObject));
                break;
            }
           
        }
        /// <summary>
        /// Sends one spin to the current room with the bet, the line count and whether it is a free
        /// spin. The "result" reply carries the symbols and the win.
        /// </summary>
        public void SendInformationToService(string type, int note, int line, bool isFreeSpin)
        {
          
            SFSObject sfsObject = new SFSObject();
            switch (type)
            {
                case "spin":
                sfsObject.PutInt("b", note);//spin
                sfsObject.PutInt("l", line);
                sfsObject.PutBool("s", isFreeSpin);
                smartFox.Send(new ExtensionRequest(type, sfsObject, smartFox.LastJoinedRoom));
                break;
            }
        }
        /// <summary>
        /// Test spin: same as "spin" but also sends a chosen symbol array under "arry". The
        /// "spintest" reply is handled like "result".
        /// </summary>
        public void SendInformationToService(String type, int note, int line, int[] symbols,bool isFreeSpin)
        {
        
            SFSObject sfsObject = new SFSObject();
           
            switch (type)
            {
                case "spintest":
                sfsObject.PutInt("b", note);//spin
                sfsObject.PutInt("l", line);
                sfsObject.PutIntArray("arry", symbols);
                sfsObject.PutBool("s", isFreeSpin);
                smartFox.Send(new ExtensionRequest(type, sfsObject, smartFox.LastJoinedRoom));
                break;
            }
        }
        #endregion
        #region SmartFoxEvent
        /// <summary>
        /// On a successful connect it logs in straight away and clears the retry and resume flags.
        /// A failed connect changes nothing, so the flags stay as they were.
        /// </summary>
        public void OnConnection(BaseEvent e)
        {
            bool success = (bool)e.Params["success"];

            if (success == true)
            {
                // Login() needs AEUserID from WebLogin. If the platform login has not finished, no
                // login is sent on this connection.
                Login();
                isRetry = false;
                isResume = false;
            }
        }

        /// <summary>
        /// A retry pending (true, false) makes Refresh_IsConnectedLogined report not connected
        /// until a new connection succeeds.
        /// </summary>
        private void OnConnection_Retry(BaseEvent e)
        {
            isRetry = true;
            isResume = false;
        }

        /// <summary>
        /// A resumed session sets both flags, which Refresh_IsConnectedLogined treats as connected,
        /// and sets the game's auto-login delay to 120.
        /// </summary>
        private void OnConnection_Resume(BaseEvent e)
        {
            melralixSlotsOnline.AutoLogin_Delay = 120;
            isRetry = true;
            isResume = true;
        }

        private void OnConnection_Failure(BaseEvent e)
        {
        }


        /// <summary>
        /// The reason is read but not acted on; only the flags change, which marks the session as
        /// not connected.
        /// </summary>
        private void OnConnection_Lost(BaseEvent e)
        {
            string reason = (string)e.Params["reason"];
            isRetry = true;
            isResume = false;
        }
        private void PrintLog(BaseEvent e)
        {
        }
        #endregion

        #region LoginInformation
        /// <summary>
        ///  Called after a successful login request to name new guests and join the lobby
        /// </summary>
        private void OnLogin(BaseEvent e)
        {
            // "b" in the login reply decides whether the user already has a name. When it is
            // false, a name "Guest" plus a random number from 1 to 99999 is sent, for example
            // "Guest4821".
            SFSObject sfsObject = (SFSObject)e.Params["data"];
            if (IntialUserInfo == null)
                IntialUserInfo = new UserInfo();

            bool b = sfsObject.GetBool("b");

            if (b == false)
            {
                this.UserInfo_Change("Guest" + Config.GetRandomNumber(1, 99999), null);
            }

            // Clears the bonus request so later logins in this session send "b" as false.
            Config.IsLevelProcess_Percentage = true;
            Config.IsDialyBonus = false;
            // Joining the lobby leads to OnRoom_Join, which then joins the "android" room and the
            // configured game room.
            Room_EnterLobby();

            // The batch unlock request is sent on every login until its "unlockbacth" reply sets
            // the saved flag to true.
            if (StateManager.Shared.Get<Boolean>("unlockbacth") == false)
            {
                SendInformationToService("unlockbacth", 0);
            }
        }
        /// <summary>
        /// Each open screen that can log out gets its IsExitGame_LoginOut_Sucessful flag set.
        /// Screens that are not open are skipped.
        /// </summary>
        private void OnLoginOut(BaseEvent e)
        {
            SFSObject sfsObject = (SFSObject)e.Params["data"];
            // The screens that logged out go on to disconnect once the logout is answered.
            if (homeScreen != null)
                homeScreen.IsExitGame_LoginOut_Sucessful = true;
            if (friendsScreen != null)
                friendsScreen.IsExitGame_LoginOut_Sucessful = true;
            if (socialScreen != null)
                socialScreen.IsExitGame_LoginOut_Sucessful = true;

        }


        private void OnLOGIN_ERROR(BaseEvent e)
        {
            SFSObject sfsObject = (SFSObject)e.Params["data"];
        }

        /// <summary>
        /// Handles variable changes for any user but only applies them when the user is the user's
        /// own MySelf. Each changed key updates only its own fields in IntialUserInfo and
        /// GameService.user.
        /// </summary>
        private void OnUser_Variables_Update(BaseEvent e)
        {
            ArrayList changedVars = (ArrayList)e.Params["changedVars"];
            List<String> variableKeyList = new List<string>();

            if (changedVars != null && changedVars.Count > 0)
            {
                // The changed names are deduplicated and empty names are dropped before the
                // Contains checks below.
                for (int jj = 0; jj < changedVars.Count; jj++)
                {
                    if (!String.IsNullOrEmpty(changedVars[jj].ToString()) && !variableKeyList.Contains(changedVars[jj].ToString()))
                    {
                        variableKeyList.Add(changedVars[jj].ToString());
                    }
                }
            }
            User user = (User)e.Params["user"];

            int myID = 0;
            string myName = "";
            String myNameShow = "";
            string myTitle = "";
            int myLevelThisGame = 1;
            String myIcon = "";
            int myCurrentPoint = 0;
            bool myIsVip = false;

            // All values are read in one try, so a failure part way through leaves the later
            // values at their defaults, such as level 1 and account 0.
            try
            {
                #region get params
                myID = Convert.ToInt32(user.Name);
                if (user.GetVariable("l") != null)
                {
                    myLevelThisGame = Convert.ToInt32(((UserVariable)user.GetVariable("l")).Value);
                    // The server level starts at zero and is shown starting at one, as in the
                    // other level reads.
                    myLevelThisGame++;
                }

                if (user.GetVariable("i") != null)
                    myIcon = ((UserVariable)user.GetVariable("i")).Value.ToString();
                if (user.GetVariable("cp") != null)
                    myCurrentPoint = Convert.ToInt32(((UserVariable)user.GetVariable("cp")).Value);
                if (user.GetVariable("vip") != null)
                    myIsVip = Convert.ToBoolean(((UserVariable)user.GetVariable("vip")).Value);

                #endregion
            }
            catch (Exception)
            {
            }

            // Changes for other users are ignored here, even though their values were read above.
            if (variableKeyList != null && variableKeyList.Count > 0
                && user != null && smartFox != null && smartFox.MySelf != null && user.Name == smartFox.MySelf.Name)
            {
                if (IntialUserInfo == null)
                    IntialUserInfo = new UserInfo();

                #region MySelf
                // A name change is shown with DisplayNameString's default width of 116, since 0 is
                // passed.
                if (variableKeyList.Contains("n"))
                {
                    myName = ((UserVariable)user.GetVariable("n")).Value.ToString();

                    myNameShow = DisplayNameString(null,myName, 0);
                    GameService.user.DisplayName = myNameShow;
                    IntialUserInfo.UserID = myID;
                    IntialUserInfo.DisplayName = myName;
                    IntialUserInfo.DisplayName_Show = myNameShow;
                }
                if (variableKeyList.Contains("t"))
                {
                    IntialUserInfo.Title = myTitle;
                }
                if (variableKeyList.Contains("l"))
                {
                    IntialUserInfo.Level_ThisGame = myLevelThisGame;
                }
                if (variableKeyList.Contains("i"))
                {
                    GameService.user.Icon = myIcon;
                    IntialUserInfo.UserHeadPic = myIcon;
                }
                if (variableKeyList.Contains("cp"))
                {
                    IntialUserInfo.Account = myCurrentPoint;
                    IntialUserInfo.AccountString = AccountString(Convert.ToInt32(IntialUserInfo.Account));
                }
                // Once VIP is seen as true, IsVip_Ever stays true. An open VIP screen reloads its
                // list from the server.
                if (variableKeyList.Contains("vip"))
                {
                    IntialUserInfo.IsVip = myIsVip;
                    if (IntialUserInfo.IsVip)
                        IntialUserInfo.IsVip_Ever = true;
                    if (becomeVIPScreen != null)
                        becomeVIPScreen.Vip_List_GetServer();
                }
                #endregion
            }
        }

        /// <summary>
        /// Puts a parsed "userinfo" reply where it belongs. Your own info is copied into
        /// IntialUserInfo and marked IsMeIntial, which Refresh_IsConnectedLogined needs. Another
        /// user's info goes to the open profile screen, and is dropped if that screen is not open.
        /// </summary>
        private void OnUserInfo_Get(UserInfo inUserInfo)
        {
            if(inUserInfo.IsMe)
            {
                IntialUserInfo.user_SmartFox = inUserInfo.user_SmartFox;
                // Setting IsMeIntial here is the only place in this class that makes that login
                // condition true.
                IntialUserInfo.IsMeIntial = true;
                IntialUserInfo.UserID = inUserInfo.UserID;
                IntialUserInfo.IsMe = inUserInfo.IsMe;
                IntialUserInfo.DisplayName = inUserInfo.DisplayName;
                IntialUserInfo.DisplayName_Show = DisplayNameString(null, IntialUserInfo.DisplayName, 160);
                IntialUserInfo.Account = inUserInfo.Account;
                IntialUserInfo.AccountString = AccountString(Convert.ToInt32(IntialUserInfo.Account));
                IntialUserInfo.Title = inUserInfo.Title;
                IntialUserInfo.Level_User_Days = inUserInfo.Level_User_Days;
                IntialUserInfo.Level_User = inUserInfo.Level_User;

                IntialUserInfo.UserHeadPic = inUserInfo.UserHeadPic;
                IntialUserInfo.BonusLogin = inUserInfo.BonusLogin;

                IntialUserInfo.IsVip = inUserInfo.IsVip;
                IntialUserInfo.IsVip_Ever = inUserInfo.IsVip_Ever;
                IntialUserInfo.IsVip_Date_End = inUserInfo.IsVip_Date_End;

                IntialUserInfo.IsFriend_ToMe = inUserInfo.IsFriend_ToMe;
                IntialUserInfo.IsFriend_ToHim = inUserInfo.IsFriend_ToHim;
                IntialUserInfo.Level_ThisGame = inUserInfo.Level_ThisGame;
                IntialUserInfo.AEGame_Data_List = inUserInfo.AEGame_Data_List;
            }
            else
            {
                // The profile copy also takes CurrentRoom, which the own-user branch does not
                // copy, and then tells the screen the data has arrived.
                if (profileScreen != null)
                {
                    if (profileScreen.userInfo_Player == null)
                    {
                        profileScreen.userInfo_Player = new UserInfo();
                    }

                    profileScreen.userInfo_Player.UserID = inUserInfo.UserID;
                    profileScreen.userInfo_Player.IsMe = inUserInfo.IsMe;
                    profileScreen.userInfo_Player.DisplayName = inUserInfo.DisplayName;
                    profileScreen.userInfo_Player.DisplayName_Show = DisplayNameString(null, profileScreen.userInfo_Player.DisplayName, 160);
                    profileScreen.userInfo_Player.Account = inUserInfo.Account;
                    try
                    {
                        profileScreen.userInfo_Player.AccountString = AccountString(Convert.ToInt32(profileScreen.userInfo_Player.Account));
                    }
                    catch (Exception)
                    {
                        profileScreen.userInfo_Player.AccountString = "";
                    }
                    profileScreen.userInfo_Player.Title = inUserInfo.Title;
                    profileScreen.userInfo_Player.Level_User_Days = inUserInfo.Level_User_Days;
                    profileScreen.userInfo_Player.Level_User = inUserInfo.Level_User;

                    profileScreen.userInfo_Player.UserHeadPic = inUserInfo.UserHeadPic;
                    profileScreen.userInfo_Player.BonusLogin = inUserInfo.BonusLogin;

                    profileScreen.userInfo_Player.IsVip = inUserInfo.IsVip;
                    profileScreen.userInfo_Player.IsVip_Ever = inUserInfo.IsVip_Ever;
                    profileScreen.userInfo_Player.IsVip_Date_End = inUserInfo.IsVip_Date_End;

                    profileScreen.userInfo_Player.IsFriend_ToMe = inUserInfo.IsFriend_ToMe;
                    profileScreen.userInfo_Player.IsFriend_ToHim = inUserInfo.IsFriend_ToHim;
                    profileScreen.userInfo_Player.Level_ThisGame = inUserInfo.Level_ThisGame;
                    profileScreen.userInfo_Player.AEGame_Data_List = inUserInfo.AEGame_Data_List;
                    profileScreen.userInfo_Player.CurrentRoom = inUserInfo.CurrentRoom;

                    profileScreen.OnUserInfo_GetServer();
                }
            }
        }

        /// <summary>
        /// Stores a user's achievement list on the matching app entry in IntialUserInfo when the
        /// user is the user's own profile. It also forwards the list to both profile screens, which
        /// get it whatever user it belongs to.
        /// </summary>
        private void OnUserInfo_Achievement_Get(long inAEUserId, int inAEGmae_Id, List<AEGame_Achievements> inAchievement)
        {
            if (IntialUserInfo == null)
                IntialUserInfo = new UserInfo();

            // AEGame_Data_Get takes a ref index; -1 is passed in because the index is not needed
            // here.
            if (IntialUserInfo.UserID == inAEUserId)
            {
                int nullInt = -1;
                AEGame_Data tempAEGame_Data = IntialUserInfo.AEGame_Data_Get(inAEGmae_Id,ref nullInt);
                if (tempAEGame_Data != null)
                {
                    tempAEGame_Data.AEGame_Achievements_List_Sucessful = true;
                    tempAEGame_Data.AEGame_Achievements_List = inAchievement;
                }
            }

            if (myProfileScreen != null)
            {
                myProfileScreen.OnAEGame_Achievements_List_GetServer(inAEUserId, inAEGmae_Id, inAchievement);
            }

            if (profileScreen != null)
            {
                profileScreen.OnAEGame_Achievements_List_GetServer(inAEUserId, inAEGmae_Id, inAchievement);
            }
        }

        /// <summary>
        /// Stores level progress as now and total. A total of 0 or less becomes 1, so a progress
        /// ratio now / total never divides by zero.
        /// </summary>
        private void OnUserInfo_LevelProcess_Get(int inNow, int inTotal)
        {
            if (IntialUserInfo != null)
            {
                IntialUserInfo.Level_Now = inNow;
                IntialUserInfo.Level_Total = inTotal;

                if (IntialUserInfo.Level_Total <= 0)
                    IntialUserInfo.Level_Total = 1;
            }
        }

        /// <summary>
        /// Updates like counts on every copy of this user that is held: your own info and the two
        /// profile screens. A non-empty error ignores the reply; the "userlike" reply always passes
        /// an empty error.
        /// </summary>
        public void OnUser_Like(long inAEUserID, int inBeenLike, int inBeenDisLike,int inBeenLike_ToMe, String inError)
        {
            if (!String.IsNullOrEmpty(inError))
                return;

            if (IntialUserInfo != null && IntialUserInfo.UserID == inAEUserID)
            {
                IntialUserInfo.BeenLiked = inBeenLike;
                IntialUserInfo.BeenDisliked = inBeenDisLike;
                IntialUserInfo.BeenLike_ToMe = inBeenLike_ToMe;
            }

            if (myProfileScreen != null && myProfileScreen.UserInfo_Me != null && myProfileScreen.UserInfo_Me.UserID == inAEUserID)
            {
                myProfileScreen.UserInfo_Me.BeenLiked = inBeenLike;
                myProfileScreen.UserInfo_Me.BeenDisliked = inBeenDisLike;
                myProfileScreen.UserInfo_Me.BeenLike_ToMe = inBeenLike_ToMe;
            }

            if (profileScreen != null && profileScreen.userInfo_Player != null && profileScreen.userInfo_Player.UserID == inAEUserID)
            {
                profileScreen.userInfo_Player.BeenLiked = inBeenLike;
                profileScreen.userInfo_Player.BeenDisliked = inBeenDisLike;
                profileScreen.userInfo_Player.BeenLike_ToMe = inBeenLike_ToMe;
            }
        }

        /// <summary>
        /// Both outcomes reload the profile from the server; only the message title and text
        /// differ.
        /// </summary>
        public void OnChips_Send(bool inRseult, String inError)
        {
            if (inRseult)
            {
                if (profileScreen != null)
                {
                    profileScreen.UserInfo_GetServer();
                    profileScreen.ShowMessage_Title = "Success";
                    profileScreen.ShowMessage_Content = "Sent successfully.";
                }
            }
            else
            {
                if (profileScreen != null)
                {
                    profileScreen.UserInfo_GetServer();
                    profileScreen.ShowMessage_Title = "Error";
                    profileScreen.ShowMessage_Content = inError;
                }
            }
        }

        /// <summary>
        /// Marks the chip add as successful and, when coins were earned and the platform guide is
        /// not showing, shows an alert with the amount. A count of 0 sets the flag but shows
        /// nothing.
        /// </summary>
        public void OnChips_Tapjoy(bool inIsScuess, int inCount, String inErr)
        {
            if (inIsScuess)
            {
                IsAddChipsSucess = true;
                if (inCount > 0 && !Guide.IsVisible)
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(MelralixSlotsOnline.Activity);
                    alert.SetTitle("Earn Free Coins");
                    alert.SetMessage(String.Format("Congratulations! You earned {0} free coins successfully!", inCount.ToString()));
                    alert.SetPositiveButton("OK", OkClicked);
                    alert.Show();
                }
            }
        }

        /// <summary>
        /// Handler for the OK button of the alerts; it does nothing, so pressing OK only closes the
        /// dialog.
        /// </summary>
        void OkClicked(object sender, DialogClickEventArgs e)
        { }

        /// <summary>
        /// Type 1 sets Config.IsRateUs_Ever and type 2 sets Config.IsLikeUs_Ever. Each does so only
        /// when the count is positive, and then shows its own alert unless the guide is showing.
        /// Other types do nothing.
        /// </summary>
        public void OnChips_SocialReward(bool inIsScuess, int inType, int inCount, String inErr)
        {
            if (inIsScuess)
            {
                if (inType == 1)
                {
                    if (inCount > 0)
                    {
                        Config.IsRateUs_Ever = true;
                        if (inCount > 0 && !Guide.IsVisible)
                        {
                            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(MelralixSlotsOnline.Activity);
                            alert.SetTitle("Earn Free Coins For Rate Us");
                            alert.SetMessage(String.Format("Congratulations! You earned {0} free coins successfully!", inCount.ToString()));
                            alert.SetPositiveButton("OK", OkClicked);
                            alert.Show();
                        }
                    }
                }

                if (inType == 2)
                {
                    if (inCount > 0)
                    {
                        Config.IsLikeUs_Ever = true;
                        if (inCount > 0 && !Guide.IsVisible)
                        {
                            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(MelralixSlotsOnline.Activity);
                            alert.SetTitle("Earn Free Coins For Like Us");
                            alert.SetMessage(String.Format("Congratulations! You earned {0} free coins successfully!", inCount.ToString()));
                            alert.SetPositiveButton("OK", OkClicked);
                            alert.Show();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the send result on the profile screen if it is open. A failure shows the server
        /// message as the text.
        /// </summary>
        private void OnMessagesSend(bool inResult, String inMsg)
        {
            if (inResult)
            {
                if (profileScreen != null)
                {
                    profileScreen.ShowMessage_Title = "Alert";
                    profileScreen.ShowMessage_Content = "Sent Successfully.";
                }
            }
            else
            {
                if (profileScreen != null)
                {
                    profileScreen.ShowMessage_Title = "Error";
                    profileScreen.ShowMessage_Content = inMsg;
                }
            }
        }

        /// <summary>
        /// Forwards parsed messages to the messages screen: the latest page when inLast is true,
        /// otherwise a page that continues after earlier ones. A null list is passed on unchanged
        /// when the reply had no messages.
        /// </summary>
        private void OnMessages(bool inLast, List<MessageItem> inMessageItem)
        {
            if (messagesScreen == null)
                return;

            if (inLast)
                messagesScreen.OnMessageItem_List_GetServer_LatestItems(inMessageItem);
            else
                messagesScreen.OnMessageItem_List_GetServer_AfterItems(inMessageItem);
        }

        private void OnMessagesNewCount(int inCount)
        {
            Config.Message_Count = inCount;
        }

        /// <summary>
        /// The result is shown through the game's own message fields, not through any one screen.
        /// </summary>
        private void OnMessagesInvite(bool inResult)
        {
            if (inResult)
            {
                melralixSlotsOnline.ShowMessage_Title = "Sucess";
                melralixSlotsOnline.ShowMessage_Content = "Request successfully.";
            }
            else
            {
                melralixSlotsOnline.ShowMessage_Title = "Alert";
                melralixSlotsOnline.ShowMessage_Content = "Request successfully.";
            }
        }

        /// <summary>
        /// On success it marks the viewed player as a friend and refreshes the screen's actions. It
        /// assumes the profile screen has a player loaded.
        /// </summary>
        private void OnBuddy_Add(bool inResult, String inMsg)
        {
            if (profileScreen != null)
            {
                if (inResult)
                {
                    profileScreen.userInfo_Player.IsFriend_ToMe = true;
                    profileScreen.Operate_Refresh();
                    profileScreen.ShowMessage_Title = "Success";
                    profileScreen.ShowMessage_Content = "Add friend successfully.";
                }
                else
                {
                    profileScreen.ShowMessage_Title = "Error";
                    profileScreen.ShowMessage_Content = inMsg;
                }
            }
        }

        /// <summary>
        /// After a removal, the friends screen reloads its list and the profile screen's player is
        /// marked as not a friend. The game-level message shows the result.
        /// </summary>
        private void OnBuddy_Remove(bool inResult, String inMsg)
        {
            if (inResult)
            {
                melralixSlotsOnline.ShowMessage_Title = "Success";
                melralixSlotsOnline.ShowMessage_Content = "Remove friend successfully.";
                if (friendsScreen != null)
                {
                    friendsScreen.Friends_Play_List_GetServer();
                }
                if (profileScreen != null)
                {
                    profileScreen.userInfo_Player.IsFriend_ToMe = false;
                    profileScreen.Operate_Refresh();
                }
            }
            else
            {
                // On failure the error goes to the friends screen if it is open (with or without
                // the home screen), otherwise to the profile screen.
                if (homeScreen != null && friendsScreen != null)
                {
                    friendsScreen.ShowMessage_Title = "Error";
                    friendsScreen.ShowMessage_Content = inMsg;
                }
                else if (friendsScreen != null)
                {
                    friendsScreen.ShowMessage_Title = "Error";
                    friendsScreen.ShowMessage_Content = inMsg;
                }
                else if (profileScreen != null)
                {
                    profileScreen.ShowMessage_Title = "Error";
                    profileScreen.ShowMessage_Content = inMsg;
                }

            }
        }

        private void OnBuddy_PlayList(List<BravaRa.Friend> inFriendList)
        {
            if (friendsScreen != null)
            {
                friendsScreen.OnFriends_Play_List_GetServer(inFriendList);
            }
        }

        private void OnBuddy_InviteList(List<BravaRa.Friend> inFriendList)
        {
            if (friendsScreen != null)
            {
                friendsScreen.OnFriends_Invite_List_GetServer(inFriendList);
            }
        }

        /// <summary>
        /// A positive count shows how many friends were imported and reloads the invite list. Zero
        /// or a negative count, including the -1 sent by the "refreshFBBuddy" success reply, shows
        /// the zero-import alert and returns without reloading.
        /// </summary>
        public void OnBuddy_InFacebookFriends(bool inResult, int Count, String inMsg)
        {
            if (inResult)
            {
                if (Count > 0)
                {
                    if (!Guide.IsVisible)
                    {
                        Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(MelralixSlotsOnline.Activity);
                        alert.SetTitle("Congratulations");
                        alert.SetMessage(Count.ToString() + " Facebook friend has been imported successfully.");
                        alert.SetPositiveButton("OK", OkClicked);
                        alert.Show();
                    }

                    if (friendsScreen != null)
                    {
                    friendsScreen.Friends_Invite_List_GetServer();
                    }
                }
                else
                {
                    if (!Guide.IsVisible)
                    {
                        Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(MelralixSlotsOnline.Activity);
                        alert.SetTitle("Alert");
                        alert.SetMessage("0 Facebook friend has been imported successfully.");
                        alert.SetPositiveButton("OK", OkClicked);
                        alert.Show();
                    }
                    return;
                }
            }
            else
            {
                if (!Guide.IsVisible)
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(MelralixSlotsOnline.Activity);
                    alert.SetTitle("Error");
                    alert.SetMessage(inMsg);
                    alert.SetPositiveButton("OK", OkClicked);
                    alert.Show();
                }
            }
        }

        /// <summary>
        /// The buddy and flag are read from the event but nothing is updated; online changes show
        /// up the next time Buddy_PlayList reads the buddy list.
        /// </summary>
        private void OnBUDDY_ONLINE_STATE_UPDATE(BaseEvent e)
        {
            Hashtable evtParams = e.Params;
            bool isItMe = (bool)evtParams["isItMe"];
            Buddy buddy = (Buddy)evtParams["buddy"];
        }

        private void OnBUDDY_VARIABLES_UPDATE(BaseEvent e)
        {
            Hashtable evtParams = e.Params;
            bool isItMe = (bool)evtParams["isItMe"];
            List<String> changedVars = (List<String>)evtParams["changedVars"];
            Buddy buddy = (Buddy)evtParams["buddy"];
        }
        #endregion

        #region Gift
        /// <summary>
        /// Adds a user's gift list to the user-gifts screen only if the screen shows that same
        /// user. New gifts are put in front of any already listed. IntialPop is called whether or
        /// not the user matched.
        /// </summary>
        public void OnPrivateGifts_User_List(long inAEUserID, List<Gift> inPrivateGifts_Usergift)
        {

            if (privateUserGiftsScreen != null)
            {
                if (privateUserGiftsScreen.userInfo_Player != null
                    && privateUserGiftsScreen.userInfo_Player.UserID == inAEUserID)
                {
                    // A null list is replaced by the reply list itself; otherwise the reply is
                    // inserted at index 0, so newer replies appear first.
                    if (privateUserGiftsScreen.PrivateUserGift_List == null)
                    {
                        privateUserGiftsScreen.PrivateUserGift_List = inPrivateGifts_Usergift;
                    }
                    else
                    {
                        privateUserGiftsScreen.PrivateUserGift_List.InsertRange(0, inPrivateGifts_Usergift);
                    }
                    privateUserGiftsScreen.OnPrivateUserGift_List_Refresh();
                }
                privateUserGiftsScreen.IntialPop();
            }
        }

        /// <summary>
        /// Coin gifts from "offlinepay": same merging as OnPrivateGifts_User_List, but with no user
        /// ID check, only that a player is loaded.
        /// </summary>
        public void OnPrivateGifts_User_List_coins(List<Gift> inPrivateGifts_Usergift)
        {
    
                if (privateUserGiftsScreen != null)
                {
                    if (privateUserGiftsScreen.userInfo_Player != null    )
                    {
                        if (privateUserGiftsScreen.PrivateUserGift_List == null)
                        {
                            privateUserGiftsScreen.PrivateUserGift_List = inPrivateGifts_Usergift;
                        }
                        else
                        {
                            privateUserGiftsScreen.PrivateUserGift_List.InsertRange(0, inPrivateGifts_Usergift);
                        }
                        privateUserGiftsScreen.OnPrivateUserGift_List_Refresh();
                    }
                    privateUserGiftsScreen.IntialPop();
                }
        }

        /// <summary>
        /// Only sets the refresh flag; the screen reloads its list the next time it checks the
        /// flag.
        /// </summary>
        public void OnGift_Open()
        {
            if (privateUserGiftsScreen != null)
            {
                privateUserGiftsScreen.PrivateUserGift_List_IsRefresh = true;
            }
        }

        /// <summary>
        /// Replaces the whole catalogue and lets the open catalogue screen redraw.
        /// </summary>
        private void OnPrivateGifts_List(List<Gifts> inPrivateGifts_List)
        {
            PrivateGifts_List = inPrivateGifts_List;
            if (privateGiftsScreen != null)
            {
                privateGiftsScreen.OnPrivateGifts_List_Refresh();
            }
        }

        public void OnPrivateGiftsFrom_User_List(List<Gift> inPrivateGifts_Usergift)
        {
            if (privateUserGiftFromsScreen != null )
            {
                privateUserGiftFromsScreen.OnGiftFroms_List_Refresh(inPrivateGifts_Usergift);
            }
        }

        /// <summary>
        /// On success the screen shows a confirmation, sets its refresh flag and reloads its gift
        /// list straight away.
        /// </summary>
        public void OnGift_Send(bool inFlag, String inMsg)
        {
            if (inFlag)
            {
                if (privateUserGiftsScreen != null)
                {
                    privateUserGiftsScreen.ShowMessage_Title = "Success";
                    privateUserGiftsScreen.ShowMessage_Content = "Sent successfully.";
                    privateUserGiftsScreen.PrivateUserGift_List_IsRefresh = true;
                    privateUserGiftsScreen.PrivateUserGift_List_Refresh();
                }
            }
            else
            {
                if (privateUserGiftsScreen != null)
                {
                    privateUserGiftsScreen.ShowMessage_Title = "Alert";
                    privateUserGiftsScreen.ShowMessage_Content = inMsg;
                }
            }
        }
        #endregion

        #region HighScore
        /// <summary>
        /// Updates follow counts on every copy of this user that is held: your own info and the two
        /// profile screens.
        /// </summary>
        public void OnHighScore_User(long inAEUserID, int inFollowingCount, int inFollowedCount)
        {
            if (IntialUserInfo != null && IntialUserInfo.UserID == inAEUserID)
            {
                IntialUserInfo.FollowingCount = inFollowingCount;
                IntialUserInfo.FollowedCount = inFollowedCount;
            }

            if (myProfileScreen != null && myProfileScreen.UserInfo_Me !=null && myProfileScreen.UserInfo_Me.UserID == inAEUserID)
            {
                myProfileScreen.UserInfo_Me.FollowingCount = inFollowingCount;
                myProfileScreen.UserInfo_Me.FollowedCount = inFollowedCount;
            }

            if (profileScreen != null && profileScreen.userInfo_Player != null && profileScreen.userInfo_Player.UserID == inAEUserID)
            {
                profileScreen.userInfo_Player.FollowingCount = inFollowingCount;
                profileScreen.userInfo_Player.FollowedCount = inFollowedCount;
            }
        }

        /// <summary>
        /// The three leaderboard handlers only forward to the high-score screen and do nothing if
        /// it is not open.
        /// </summary>
        public void OnHighScore_Online(List<BravaRa.HighScoreUser> inHighScoreUser_List)
        {
            if (highScoreScreen != null)
            {
                highScoreScreen.OnHighScore_Online_List_Refresh(inHighScoreUser_List);
            }
        }

        public void OnHighScore_History(List<BravaRa.HighScoreUser> inHighScoreUser_List)
        {
            if (highScoreScreen != null)
            {
                highScoreScreen.OnHighScore_History_List_Refresh(inHighScoreUser_List);
            }
        }

        public void OnHighScore_Friends(List<BravaRa.HighScoreUser> inHighScoreUser_List)
        {
            if (highScoreScreen != null)
            {
                highScoreScreen.OnHighScore_Friends_List_Refresh(inHighScoreUser_List);
            }
        }

        #endregion

      



        #region Room
        private void OnRoom_Group_Subscribe(BaseEvent e)
        {

        }

        /// <summary>
        /// Stores the room levels, chooses the remembered level and joins the lobby.
        /// LastJoinedRoom_RoomLevel_Intial must run after roomLevelList is set, because it searches
        /// that array.
        /// </summary>
        public void OnRoom_GetLevel(RoomLevel[] inRoomLevelList)
        {
            roomLevelList = inRoomLevelList;
            LastJoinedRoom_RoomLevel_Intial();
            Room_EnterLobby();
        }

        /// <summary>
        /// Forwards the room's "j" variable to the slot screen as the jackpot value to show. It
        /// only runs while a screen is set, and a missing "j" throws at .Value.
        /// </summary>
        private void OnROOM_VARIABLES_UPDATE(BaseEvent e)
        {
            if (screen != null)
            {
                Room room = ((Room)e.Params["room"]);
                screen.VisibleJackpot(Convert.ToInt64(((UserVariable)room.GetVariable("j")).Value));

            }
        }

        private void OnRoom_Add(BaseEvent e)
        {
        }

        private void OnRoom_Remove(BaseEvent e)
        {
        }

        /// <summary>
        /// Handles both kinds of join. A game room is recorded and its starting jackpot is shown;
        /// the lobby triggers the next joins. Any exception, such as a missing "j" variable, is
        /// swallowed, so a failed join handler leaves the later state unchanged.
        /// </summary>
        private void OnRoom_Join(BaseEvent e)
        {
            try
            {
                Room room = ((Room)e.Params["room"]);
                if (room == null)
                    return;

                // Room_CurrentGame is set in both branches; the screen, when present, also gets
                // the jackpot value to display first.
                if (room.Name.ToLower() != "the lobby")
                {
                    if (screen != null)
                    {
                        Room_CurrentGame = room;
                        screen.FirstVisibleJackpot(Convert.ToInt64(((UserVariable)room.GetVariable("j")).Value));
                    }
                    else
                    {
                        Room_CurrentGame = room;
                    }
                }
                else
                {
                    // The lobby join is what leads into the next rooms: the "android" room is
                    // joined, the lobby is recorded, and then the configured game room is joined.
                    Room_EnterAndroid();
                 
                    Room_CurrentLobby = room;
                    // Config.roomName is compared with the literal strings "null" and "social".
                    // For any other name the room is joined and Config.mobanscreen becomes the
                    // screen that gets game callbacks.
                    if (Config.roomName != "null" && Config.roomName != "social")
                    {
                        Enter_Room(Config.roomName);

                        SetScreen(Config.mobanscreen);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnRoom_Join_Error(BaseEvent e)
        {
            string errorMessage = (string)e.Params["errorMessage"];
        }

        private void OnUser_Enter_Room(BaseEvent e)
        {
        }

        private void OnUser_Exit_Room(BaseEvent e)
        {
        }

        private void OnPLAYER_TO_SPECTATOR(BaseEvent e)
        {
        }

        private void OnPLAYER_TO_SPECTATOR_ERROR(BaseEvent e)
        {
        }

        private void OnSPECTATOR_TO_PLAYER(BaseEvent e)
        {
        }

        private void OnSPECTATOR_TO_PLAYER_ERROR(BaseEvent e)
        {
        }

        /// <summary>
        /// Finds the user in the last joined room whose PlayerId matches. The loop does not stop at
        /// the first match, so if two users matched, the last one would be returned. It returns
        /// null when there is no match or no room.
        /// </summary>
        public User GetUserByPlayerID_CurrentRoom(int inPlayerID)
        {
            User remoteUser = null;
            if (smartFox.LastJoinedRoom != null && smartFox.LastJoinedRoom.UserList != null && smartFox.LastJoinedRoom.UserList.Count > 0)
            {
                for (int ii = 0; ii < smartFox.LastJoinedRoom.UserList.Count; ii++)
                {
                    if (smartFox.LastJoinedRoom.UserList[ii].PlayerId == inPlayerID)
                    {
                        remoteUser = smartFox.LastJoinedRoom.UserList[ii];
                    }
                }
            }
            return remoteUser;
        }
        #endregion

        #region Others
        /// <summary>
        /// Only keeps the invitation; a newer one replaces it.
        /// </summary>
        private void OnINVITATION(BaseEvent e)
        {
            sFSInvitation = (SFSInvitation)e.Params["invitation"];

        }

        private void OnINVITATION_REPLY(BaseEvent e)
        {
        }

        private void OnINVITATION_REPLY_ERROR(BaseEvent e)
        {
        }

        private void OnChatMessages (BaseEvent e)
        {
        }

        /// <summary>
        /// Central dispatcher for extension replies: it reads the command name and its parameter
        /// object and parses each known command into model objects for the handlers above. Unknown
        /// commands fall through to default and are ignored.
        /// </summary>
        private void OnExitnsion_Response(BaseEvent e)
        {
         
            string cmd = (string)e.Params["cmd"];
            ISFSObject dataObject = (SFSObject)e.Params["params"];

            #region cmd

            switch (cmd)
            {
                    #region userinfo
                // Parses a profile. The ID comes in as a string and is parsed as a long, and the
                // SmartFox user with that name is attached if the client knows about it.
                case "userinfo":

                    UserInfo newUserInfo = new UserInfo();
                    newUserInfo.UserID = Convert.ToInt64(dataObject.GetUtfString("u"));
                    // GetUserByName returns null for a user outside the client's view, so
                    // user_SmartFox may be null.
                    newUserInfo.user_SmartFox = smartFox.UserManager.GetUserByName(newUserInfo.UserID.ToString());
                    newUserInfo.IsMe = dataObject.GetBool("isme");
                    newUserInfo.DisplayName = dataObject.GetUtfString("n");
                    newUserInfo.DisplayName_Show = DisplayNameString(null, newUserInfo.DisplayName, 160);
                    newUserInfo.Account = Convert.ToInt32(dataObject.GetDouble("cp"));
                    newUserInfo.AccountString = AccountString(Convert.ToInt32(newUserInfo.Account));
                    newUserInfo.Title = dataObject.GetUtfString("t");
                    newUserInfo.Level_User_Days = dataObject.GetInt("d");
                    // The user level is the square root of "d", rounded by Convert.ToInt32. For
                    // example 30 gives 5.48, stored as 5, and 44 gives 6.63, stored as 7.
                    newUserInfo.Level_User = Convert.ToInt32(Math.Pow((double)newUserInfo.Level_User_Days, 0.5));

                    newUserInfo.UserHeadPic = dataObject.GetUtfString("i");
                    newUserInfo.BonusLogin = dataObject.GetInt("cd");
                    // The login bonus day is capped at 7, so 8 or more becomes 7.
                    if (newUserInfo.BonusLogin >= 8)
                        newUserInfo.BonusLogin = 7;

                    newUserInfo.IsVip = dataObject.GetBool("vip");

                    // The VIP end time is read as seconds from 1970-01-01 with the local zone's
                    // base UTC offset added. For example 86400 gives 1970-01-02 00:00 plus that
                    // offset. Daylight time is not applied.
                    int timeStamp = dataObject.GetInt("vipdate");//vip时间
                    DateTime dtStart = Convert.ToDateTime("1970-01-01 00:00:00");
                    DateTime dt = dtStart.AddSeconds(timeStamp);
                    dt = dt.Add(TimeZoneInfo.Local.BaseUtcOffset);
                    newUserInfo.IsVip_Date_End = dt;

                    // Any positive end time means the user has been VIP at some point, even if the
                    // date has passed.
                    if (timeStamp > 0)
			{
				newUserInfo.IsVip_Ever = true;
			}

                    newUserInfo.IsFriend_ToMe = dataObject.GetBool("b");
                    newUserInfo.IsFriend_ToHim = dataObject.GetBool("fb");
                    // The game level arrives as a string; it is parsed and one is added, so "0"
                    // becomes level 1.
                    newUserInfo.Level_ThisGame = Convert.ToInt32(dataObject.GetUtfString("l"));
                    newUserInfo.Level_ThisGame++;
                    AEGame_Data thisGameData = null;
                    List<AEGame_Data> tempAEGame_Data_List = new List<AEGame_Data>();
                    // Each entry in array "a" becomes an AEGame_Data filled from the app lookup,
                    // with an empty achievement list that is marked not loaded. An empty or
                    // missing array gives a null list, not an empty one.
                    ISFSArray tempSFSArray_aEGame_Data_List = dataObject.GetSFSArray("a");
                    if (tempSFSArray_aEGame_Data_List != null && tempSFSArray_aEGame_Data_List.Count > 0)
                    {
                        for (int ii = 0; ii < tempSFSArray_aEGame_Data_List.Count; ii++)
                        {
                            AEGame_Data tempAEGame_Data = new AEGame_Data();
                            ISFSObject tempSFSObject_aEGame_Data = tempSFSArray_aEGame_Data_List.GetSFSObject(ii);
                            tempAEGame_Data.AEGame_Id = tempSFSObject_aEGame_Data.GetInt("a");
                            // The entry for this app is remembered so that it can be moved to the
                            // front below.
                            if (tempAEGame_Data.AEGame_Id == Config.appID)
                                thisGameData = tempAEGame_Data;
                            tempAEGame_Data.AEGame_PlayState = tempSFSObject_aEGame_Data.GetInt("d");

                            AEGameData_Refresh(tempAEGame_Data);
                            tempAEGame_Data.AEGame_Achievements_List_Sucessful = false;
                            tempAEGame_Data.AEGame_Achievements_List = new List<AEGame_Achievements>();

                            tempAEGame_Data_List.Add(tempAEGame_Data);
                        }
                    }
                    else
                    {
                        tempAEGame_Data_List = null;
                    }
                    // Remove then Insert(0) puts this app's entry first and keeps the others in
                    // order. For example, apps [7, 3, 9] with this app 3 become [3, 7, 9].
                    if (tempAEGame_Data_List != null && thisGameData != null && tempAEGame_Data_List.Contains(thisGameData))
                    {
                        tempAEGame_Data_List.Remove(thisGameData);
                        tempAEGame_Data_List.Insert(0, thisGameData);
                    }
                    newUserInfo.AEGame_Data_List = tempAEGame_Data_List;

                    newUserInfo.IsOnline = dataObject.GetBool("online");
                    
                    // A missing "r" throws from GetInt and is caught, which stores 0 as the
                    // current room.
                    try
                    {
                        newUserInfo.CurrentRoom = dataObject.GetInt("r");
                    }
                    catch (Exception)
                    {
                        newUserInfo.CurrentRoom = 0;
                    }
                    OnUserInfo_Get(newUserInfo);
                    // The choose-game screen always gets the parsed account, even when the profile
                    // is someone else's.
                    if (chooseGameScreen != null)
                    {
                        chooseGameScreen.setMoney(newUserInfo.Account);
                    }
                    break;
                #endregion
                // Builds a per-app achievement list. The level and chips default to 1 and 0 when
                // they are missing.
                case "usergameinfo":
              
                    long aeUserId = dataObject.GetLong("u");
                    int aeGame_Id = dataObject.GetInt("a");

                    // Level is stored starting at zero and shown starting at one, so a stored 4
                    // shows as 5. If GetInt throws, the level falls back to 1.
                    int level = 1;
                    try
                    {
                        level = dataObject.GetInt("l");
                        level++;
                    }
                    catch (Exception)
                    {
                        level = 1;
                    }
                   
                    
                    long chips = 0;
                    try
                    {
                        chips = Convert.ToInt32(dataObject.GetDouble("cp"));
                    }
                    catch (Exception)
                    {
                    }
                    // Each achievement's level and order come from the web client's table for this
                    // app. The Order field is passed by ref so that the lookup can fill it in.
                    List<AEGame_Achievements> aEGame_Achievements_List = new List<AEGame_Achievements>();
                    ISFSArray aEGame_Achievements_ISFSArray = dataObject.GetSFSArray("g");
                    if (aEGame_Achievements_ISFSArray != null && aEGame_Achievements_ISFSArray.Count > 0)
                    {
                        for (int ii = 0; ii < aEGame_Achievements_ISFSArray.Count; ii++)
                        {
                            AEGame_Achievements tempAEGame_Achievements = new AEGame_Achievements();
                            ISFSObject tempSFSObject_aEGame_Achievements = aEGame_Achievements_ISFSArray.GetSFSObject(ii);
                            tempAEGame_Achievements.Key = tempSFSObject_aEGame_Achievements.GetUtfString("k");
                            tempAEGame_Achievements.Name = tempSFSObject_aEGame_Achievements.GetUtfString("n");
                            tempAEGame_Achievements.Vlaue = tempSFSObject_aEGame_Achievements.GetUtfString("v");
                            tempAEGame_Achievements.Level = -1;
                            tempAEGame_Achievements.Order = -1;
                            int aeGame_Seq=  Config.webGameClient.Acheivements_Level_Get(aeGame_Id, tempAEGame_Achievements.Key, tempAEGame_Achievements.Vlaue, ref tempAEGame_Achievements.Order);
                            tempAEGame_Achievements.Level = aeGame_Seq;

                            // Entries with a null name are dropped after the lookup.
                            if(tempAEGame_Achievements.Name!=null)
                            aEGame_Achievements_List.Add(tempAEGame_Achievements);
                        }
                    }

                    // Each Insert(0) puts its entry in front, so the final order is Level, Chips,
                    // Separator, then the achievements as received.
                    AEGame_Achievements aEGame_Achievements_Separator = new AEGame_Achievements() { Key = "Separator", Name = "", Vlaue = "" };
                    aEGame_Achievements_List.Insert(0, aEGame_Achievements_Separator);

                    
                    AEGame_Achievements aEGame_Achievements_Chips = new AEGame_Achievements() { Key = aeUserId + "_" + aeGame_Id + "_Chips", Name = "Chips", Vlaue =chips.ToString() };
                    aEGame_Achievements_List.Insert(0, aEGame_Achievements_Chips);

                    AEGame_Achievements aEGame_Achievements_Level = new AEGame_Achievements() { Key = aeUserId + "_" + aeGame_Id + "_Level", Name = "Level", Vlaue = level.ToString() };
                    aEGame_Achievements_List.Insert(0, aEGame_Achievements_Level);
                    OnUserInfo_Achievement_Get(aeUserId, aeGame_Id, aEGame_Achievements_List);
                    break;
                #region userscoreinfo
                // Progress values come as longs and are narrowed to int.
                // OnUserInfo_LevelProcess_Get replaces a total of 0 or less with 1.
                case "userscoreinfo":
                    int levelNow = Convert.ToInt32(dataObject.GetLong("s"));
                    int levelTotle = Convert.ToInt32(dataObject.GetLong("ns"));
                    OnUserInfo_LevelProcess_Get(levelNow, levelTotle);
                    break;
                #endregion

                #region userlike,userlike
                // Like counts from "userlike" are always forwarded with an empty error string, so
                // OnUser_Like applies them.
                case "userlike":
                    long likeAEUserID = dataObject.GetLong("u");
                    int beenLike = dataObject.GetInt("l");
                    int beenDislike = dataObject.GetInt("d");
                    int beenLikeToMe = dataObject.GetInt("m");

                    OnUser_Like(likeAEUserID, beenLike, beenDislike, beenLikeToMe, "");
                    break;
                #endregion

                #region reward

                // Reward replies always count as successful; the type and amount go to
                // OnChips_SocialReward.
                case "reward":
                    int type = dataObject.GetInt("t");
                    int rewardCount = dataObject.GetInt("cp");
                    OnChips_SocialReward(true, type, rewardCount, "");

                    break;
                #endregion
                #region changeToVIP
   
                // A VIP change updates only the user's own info and shows the purchase message. If
                // IntialUserInfo is null, the reply is dropped with no message.
                case "changeToVIP":
                    bool isVip = dataObject.GetBool("vip");
                    int timeStamp1 = dataObject.GetInt("vipdate");//vip时间
                    if (IntialUserInfo != null)
                    {
                        IntialUserInfo.IsVip = isVip;
                        DateTime dtStart1 = Convert.ToDateTime("1970-01-01 00:00:00");
                        DateTime dt1 = dtStart1.AddSeconds(timeStamp1);
                        dt1 = dt1.Add(TimeZoneInfo.Local.BaseUtcOffset);
                        IntialUserInfo.IsVip_Date_End = dt1;

                        if (timeStamp1 > 0)
                        {
                            IntialUserInfo.IsVip_Ever = true;
                        }

                        melralixSlotsOnline.ShowMessage_Title = "Sucess";
                        melralixSlotsOnline.ShowMessage_Content = "Buy vip successfully.";
                    }
                    break;

                #endregion

                #region countm
                // Stores the new-message count in Config for the screens to read.
                case "countm"://消息数量
                    int count1 = dataObject.GetInt("c");
                    OnMessagesNewCount(count1);
                    break;
                #endregion

                #region getm
                // Parses message items with their IDs, sender, type, text, read flag and bookmark.
                // "ts" is seconds from 1970-01-01 and, unlike the VIP and gift times, gets no
                // local offset.
                case "getm"://获得该用户所有消息
                    long lastId = dataObject.GetLong("t");
                    ISFSArray itemReponseArray = dataObject.GetSFSArray("m");
                    List<MessageItem> messageItemList = null;
                    if (itemReponseArray != null && itemReponseArray.Count > 0)
                    {
                        messageItemList = new List<MessageItem>();
                        for (int jj = 0; jj < itemReponseArray.Count; jj++)
                        {
                            MessageItem tempMessageItem = new MessageItem();
                            ISFSObject itemReponseObject = itemReponseArray.GetSFSObject(jj);
                            tempMessageItem.Id = itemReponseObject.GetLong("i");
                            tempMessageItem.PreId = itemReponseObject.GetLong("ni");
                            tempMessageItem.SenderId = itemReponseObject.GetLong("fi");
                            tempMessageItem.SenderName = itemReponseObject.GetUtfString("f");
                            tempMessageItem.Type = itemReponseObject.GetUtfString("t");
                            tempMessageItem.Content = itemReponseObject.GetUtfString("m");
                            DateTime dtStart2 = Convert.ToDateTime("1970-01-01 00:00:00");
                            TimeSpan toNow = TimeSpan.FromSeconds(itemReponseObject.GetInt("ts"));
                            tempMessageItem.DateTime = dtStart2.AddSeconds(toNow.TotalSeconds);
                            tempMessageItem.IsRead = itemReponseObject.GetBool("r");
                            tempMessageItem.BookMark = itemReponseObject.GetUtfString("b");
                            messageItemList.Add(tempMessageItem);
                        }
                    }
                    // The "t" value in the reply decides which page handler is used: -1 or less
                    // means the latest page.
                    if (lastId <= -1)
                    {
                        OnMessages(true, messageItemList);
                    }
                    else
                    {
                        OnMessages(false, messageItemList);
                    }
                    break;
                #endregion

                #region getBuddy
                // Parses invite-list friends. Each gets the same sqrt-of-days user level as
                // "userinfo" and a game level shifted by one, and a current room of -1, since this
                // reply carries no room.
                case "getBuddy":

                    List<BravaRa.Friend> friendList = new List<BravaRa.Friend>();
                    ISFSArray isfsArray_FriendList1 = dataObject.GetSFSArray("b");
                    if (isfsArray_FriendList1 != null && isfsArray_FriendList1.Count > 0)
                    {
                        for (int ii = 0; ii < isfsArray_FriendList1.Count; ii++)
                        {
                            BravaRa.Friend tempFriend = new BravaRa.Friend();

                            ISFSObject tempBuddyObject1 = isfsArray_FriendList1.GetSFSObject(ii);
                            tempFriend.AEUserID = tempBuddyObject1.GetLong("id");
                            tempFriend.FaceBookID = tempBuddyObject1.GetUtfString("fi");

                            tempFriend.DisplayName = tempBuddyObject1.GetUtfString("n");
                            tempFriend.DisplayName_Show = DisplayNameString(null, tempFriend.DisplayName, 128);
                            tempFriend.Account = Convert.ToInt32(tempBuddyObject1.GetDouble("cp"));
                            tempFriend.AccountString = AccountString(tempFriend.Account);
                            tempFriend.Title = tempBuddyObject1.GetUtfString("t");
                            tempFriend.Level_User_Days = tempBuddyObject1.GetInt("d");
                            // Rounded square root: 12 days gives 3.46, stored as 3; 20 days gives
                            // 4.47, stored as 4.
                            tempFriend.Level_User = Convert.ToInt32(Math.Pow((double)tempFriend.Level_User_Days, 0.5));
                            tempFriend.HeadPic = tempBuddyObject1.GetUtfString("i");
                            tempFriend.Source = "";
                            tempFriend.IsInvited = tempBuddyObject1.GetBool("ii");
                            tempFriend.IsVip = tempBuddyObject1.GetBool("vip");
                            tempFriend.Level_ThisGame =Convert.ToInt32(tempBuddyObject1.GetUtfString("l"));
                            tempFriend.Level_ThisGame+=1;
                            tempFriend.Level_ThisGame_Show = tempFriend.Level_ThisGame.ToString();
                            tempFriend.CurrentRoomID = -1;
                            friendList.Add(tempFriend);
                        }
                    }

                    OnBuddy_InviteList(friendList);
                    break;
                #endregion

                #region refreshFBBuddy
                // The imported count is passed on, so a positive count shows the import alert and
                // reloads the invite list.
                case "refreshFBBuddy":

                    int friendInNum = dataObject.GetInt("c");
                    String msg2 = "";
                    OnBuddy_InFacebookFriends(true, friendInNum, msg2);

                    break;
                #endregion

                #region usergiftclose
                // Stores the number of unopened gifts in Config.Gift_Count.
                case "usergiftclose":
                    int countMy = dataObject.GetInt("s");
                    Config.Gift_Count = countMy;

                    break;
                #endregion

                #region usergift
                // Builds one user's gift list: closed gifts from "a", read from the end so the
                // newest are listed first, then opened gift totals from "g". Each opened gift is
                // filled in from the catalogue.
                case "usergift":
                    long meAEUserID = dataObject.GetLong("u");
                    List<Gift> privateGift_UserList = new List<Gift>();
                    ISFSArray privateGift_UserList_Usergift = dataObject.GetSFSArray("a");
                    if (privateGift_UserList_Usergift != null && privateGift_UserList_Usergift.Count > 0)
                    {
                        // Walking from Count - 1 down to 0 reverses the server order for closed
                        // gifts; opened gifts below keep their order.
                        for (int ii = (privateGift_UserList_Usergift.Count - 1); ii >= 0; ii--)
                        {
                            ISFSObject privateGift_UserList_UsergiftObject = privateGift_UserList_Usergift.GetSFSObject(ii);
                            Gift tempGift = new Gift();
                            tempGift.Type = "close";
                            tempGift.Gift_Id = privateGift_UserList_UsergiftObject.GetInt("g");
                            tempGift.GiftDetail_ID = privateGift_UserList_UsergiftObject.GetLong("a");
                            tempGift.GiftDetail_SenderUserID = privateGift_UserList_UsergiftObject.GetLong("i");
                            tempGift.GiftDetail_SenderName = privateGift_UserList_UsergiftObject.GetUtfString("u");
                            tempGift.GiftDetail_GiftID = privateGift_UserList_UsergiftObject.GetInt("g");

                            int timeStamp11 = privateGift_UserList_UsergiftObject.GetInt("t");
                            DateTime dtStart11 = Convert.ToDateTime("1970-01-01 00:00:00");
                            DateTime dt11 = dtStart11.AddSeconds(timeStamp11);
                            dt11 = dt11.Add(TimeZoneInfo.Local.BaseUtcOffset);
                            tempGift.GiftDetail_DateTime = dt11;

                            privateGift_UserList.Add(tempGift);
                        }
                    }
                    // Opened gifts carry only an ID and a count. Their name, price and picture
                    // come from PrivateGifts_List, so they stay blank if "getgifts" has not been
                    // answered yet.
                    ISFSArray privateGift_UserList_Opengift = dataObject.GetSFSArray("g");
                    if (privateGift_UserList_Opengift != null && privateGift_UserList_Opengift.Count > 0)
                    {
                        for (int ii = 0; ii < privateGift_UserList_Opengift.Count; ii++)
                        {
                            ISFSObject privateGift_UserList_OpengiftObject = privateGift_UserList_Opengift.GetSFSObject(ii);
                            Gift tempGift = new Gift();
                            tempGift.Type = "open";
                            tempGift.Gift_Id = privateGift_UserList_OpengiftObject.GetInt("i");
                            tempGift.Gift_Count = privateGift_UserList_OpengiftObject.GetInt("a");
                            // A catalogue miss leaves the name, price and picture empty but still
                            // adds the gift.
                            Gift tempServerGift = PrivateGift_Get(tempGift.Gift_Id);
                            if (tempServerGift != null)
                            {
                                tempGift.Gift_Id = tempServerGift.Gift_Id;
                                tempGift.Gift_Name = tempServerGift.Gift_Name;
                                tempGift.Gift_Price = tempServerGift.Gift_Price;
                                tempGift.Gift_Pic = tempServerGift.Gift_Pic;
                            }
                            privateGift_UserList.Add(tempGift);
                        }
                    }
                    OnPrivateGifts_User_List(meAEUserID, privateGift_UserList);
                    break;
                #endregion

                #region giftaccount
                // Builds one entry per sender of a gift, with sender, record ID and time (seconds
                // from 1970 plus the local base offset), and fills in gift details from the
                // catalogue.
                case "giftaccount":
                    List<Gift> tempPrivateGift_List_GifftFrom = new List<Gift>();
                    ISFSArray privateGift_GifftFroms = dataObject.GetSFSArray("a");
                    if (privateGift_GifftFroms != null && privateGift_GifftFroms.Count > 0)
                    {
                        for (int ii = 0; ii < privateGift_GifftFroms.Count; ii++)
                        {
                            ISFSObject privateGift_GifftFromsObject = privateGift_GifftFroms.GetSFSObject(ii);

                            Gift tempGift = new Gift();
                            tempGift.Type = "opendetail";
                            tempGift.Gift_Id = privateGift_GifftFromsObject.GetInt("g");
                            // Catalogue details are looked up by the gift ID; a miss leaves them
                            // blank.
                            Gift tempServerGift = PrivateGift_Get(tempGift.Gift_Id);
                            if (tempServerGift != null)
                            {
                                tempGift.Gift_Name = tempServerGift.Gift_Name;
                                tempGift.Gift_Price = tempServerGift.Gift_Price;
                                tempGift.Gift_Pic = tempServerGift.Gift_Pic;
                            }

                            tempGift.GiftDetail_ID = privateGift_GifftFromsObject.GetLong("a");
                            tempGift.GiftDetail_SenderUserID = privateGift_GifftFromsObject.GetLong("i");
                            tempGift.GiftDetail_SenderName = privateGift_GifftFromsObject.GetUtfString("u");
                            tempGift.GiftDetail_GiftID = privateGift_GifftFromsObject.GetInt("g");

                            int timeStamp110 = privateGift_GifftFromsObject.GetInt("t");
                            DateTime dtStart110 = Convert.ToDateTime("1970-01-01 00:00:00");
                            DateTime dt110 = dtStart110.AddSeconds(timeStamp110);
                            dt110 = dt110.Add(TimeZoneInfo.Local.BaseUtcOffset);
                            tempGift.GiftDetail_DateTime = dt110;

                            tempPrivateGift_List_GifftFrom.Add(tempGift);
                        }
                    }

                    OnPrivateGiftsFrom_User_List(tempPrivateGift_List_GifftFrom);
                    break;
                #endregion

                #region getgifts
                // Parses the catalogue: categories with a name and picture, each holding gifts
                // with ID, name, price and picture. It then replaces PrivateGifts_List through
                // OnPrivateGifts_List.
                case "getgifts":

                    List<Gifts> tempPrivateGifts_List = new List<Gifts>();
                    ISFSArray privateGifts_List_Server = dataObject.GetSFSArray("g");
                    if (privateGifts_List_Server != null && privateGifts_List_Server.Count > 0)
                    {
                        for (int ii = 0; ii < privateGifts_List_Server.Count; ii++)
                        {
                            Gifts tempGifts = new Gifts();
                            ISFSObject privateGiftsObject = privateGifts_List_Server.GetSFSObject(ii);
                            tempGifts.Gifts_Name = privateGiftsObject.GetUtfString("n");
                            tempGifts.Gifts_Pic = privateGiftsObject.GetUtfString("i");
                            tempGifts.Gift_List = new List<Gift>();

                            ISFSArray sfsArray_PrivateGift_List = privateGiftsObject.GetSFSArray("g");
                            if (sfsArray_PrivateGift_List != null && sfsArray_PrivateGift_List.Count > 0)
                            {
                                for (int jj = 0; jj < sfsArray_PrivateGift_List.Count; jj++)
                                {
                                    Gift tempGift = new Gift();
                                    ISFSObject tempPrivateGiftObject = sfsArray_PrivateGift_List.GetSFSObject(jj);
                                    tempGift.Gift_Id = tempPrivateGiftObject.GetInt("id");
                                    tempGift.Gift_Name = tempPrivateGiftObject.GetUtfString("n");
                                    tempGift.Gift_Price = tempPrivateGiftObject.GetInt("p");
                                    tempGift.Gift_Pic = tempPrivateGiftObject.GetUtfString("i");
                                    tempGifts.Gift_List.Add(tempGift);
                                }
                            }
                            tempPrivateGifts_List.Add(tempGifts);
                        }
                    }
                    OnPrivateGifts_List(tempPrivateGifts_List);
                    break;
                #endregion

                #region HighScoreUser
                // Takes the two follow counts from key/value pairs in "s", where the values are
                // strings. Keys other than "follow" and "followed" are ignored.
                case "userleaderboardinfo":

                    long aeUserId_HighScore = dataObject.GetLong("u");
                    int gameId_HighScore = dataObject.GetInt("a");
                    int followedCount_HighScore = 0;
                    int followingCount_HighScore = 0;

                    ISFSArray sfsArray_HighScore = dataObject.GetSFSArray("s");
                    if (sfsArray_HighScore != null && sfsArray_HighScore.Count > 0)
                    {
                        for (int ii = 0; ii < sfsArray_HighScore.Count; ii++)
                        {
                            ISFSObject tempSFSObject = sfsArray_HighScore.GetSFSObject(ii);
                            if (tempSFSObject.GetUtfString("k") == "follow")
                            {
                                followedCount_HighScore = Convert.ToInt32(tempSFSObject.GetUtfString("v"));
                            }
                            if (tempSFSObject.GetUtfString("k") == "followed")
                            {
                                followingCount_HighScore = Convert.ToInt32(tempSFSObject.GetUtfString("v"));
                            }
                        }
                    }
                    // Counts above 999 are shown as 999; for example 1500 becomes 999.
                    if (followedCount_HighScore > 999)
                        followedCount_HighScore = 999;
                    if (followingCount_HighScore > 999)
                        followingCount_HighScore = 999;

                    OnHighScore_User(aeUserId_HighScore, followedCount_HighScore, followingCount_HighScore);
                    break;
                #endregion

                #region HighScoreOnline
                // Each leaderboard row gets the board type, the sub-type, the user, the display
                // name trimmed to 160 pixels and the score. The request's rank and total ("m",
                // "a") and the "ms" value are copied onto every row.
                case "online_leaderboard":
                    String type1 = "Online";
                    String smallType1 = dataObject.GetUtfString("t");
 
                    int meRank1 = dataObject.GetInt("m");
                    int allRank1 = dataObject.GetInt("a");
                    String nowJackpot1 = dataObject.GetUtfString("ms");

                    List<BravaRa.HighScoreUser> tempHighScoreUser_List1 = new List<BravaRa.HighScoreUser>();
                    ISFSArray highScoreServerArra1 = dataObject.GetSFSArray("s");
                    if (highScoreServerArra1 != null && highScoreServerArra1.Count > 0)
                    {
                        for (int ii = 0; ii < highScoreServerArra1.Count; ii++)
                        {
                            BravaRa.HighScoreUser tempHighScoreUser = new BravaRa.HighScoreUser();
                            ISFSObject tempSFSObject = highScoreServerArra1.GetSFSObject(ii);
                            tempHighScoreUser.Type = type1;
                            tempHighScoreUser.SmallType = smallType1;

                            tempHighScoreUser.AEUserID = tempSFSObject.GetLong("i");
                            tempHighScoreUser.DisplayName = tempSFSObject.GetUtfString("n");
                            tempHighScoreUser.DisplayNameShow = DisplayNameString(null, tempHighScoreUser.DisplayName, 160);
                            // Here the level is the square root cast to int, which truncates: 44
                            // gives 6.63, stored as 6. The profile parsing rounds instead.
                            tempHighScoreUser.Level = (int)Math.Pow((double)tempSFSObject.GetInt("d"), 0.5);
                            tempHighScoreUser.Value = tempSFSObject.GetUtfString("s");
                            // Chip scores are reformatted into short form. For example "1234567"
                            // becomes 1234567, then AccountString gives "1235K".
                            if (tempHighScoreUser.SmallType == "chips")
                            {
                                tempHighScoreUser.Value = AccountString(Convert.ToInt32(Convert.ToSingle(tempHighScoreUser.Value)));
                            }
                            tempHighScoreUser.Order = tempSFSObject.GetInt("seq");
                            tempHighScoreUser.Me = meRank1;
                            tempHighScoreUser.All = allRank1;
                            tempHighScoreUser.Now = nowJackpot1;

                            tempHighScoreUser_List1.Add(tempHighScoreUser);
                        }
                    }
                    OnHighScore_Online(tempHighScoreUser_List1);
                    break;
                #endregion

                #region HighScoreHistory
                // Same parsing as the online board, tagged "History".
                case "his_leaderboard":
                    String type2 = "History";
                    String smallType2 = dataObject.GetUtfString("t");

                    int meRank2 = dataObject.GetInt("m");
                    int allRank2 = dataObject.GetInt("a");
                    String nowJackpot2 = dataObject.GetUtfString("ms");

                    List<BravaRa.HighScoreUser> tempHighScoreUser_List2 = new List<BravaRa.HighScoreUser>();
                    ISFSArray highScoreServerArra2 = dataObject.GetSFSArray("s");
                    if (highScoreServerArra2 != null && highScoreServerArra2.Count > 0)
                    {
                        for (int ii = 0; ii < highScoreServerArra2.Count; ii++)
                        {
                            BravaRa.HighScoreUser tempHighScoreUser = new BravaRa.HighScoreUser();
                            ISFSObject tempSFSObject = highScoreServerArra2.GetSFSObject(ii);
                            tempHighScoreUser.Type = type2;
                            tempHighScoreUser.SmallType = smallType2;

                            tempHighScoreUser.AEUserID = tempSFSObject.GetLong("i");
                            tempHighScoreUser.DisplayName = tempSFSObject.GetUtfString("n");
                            tempHighScoreUser.DisplayNameShow = DisplayNameString(null, tempHighScoreUser.DisplayName, 160);
                            tempHighScoreUser.Level = (int)Math.Pow((double)tempSFSObject.GetInt("d"), 0.5);
                            tempHighScoreUser.Value = tempSFSObject.GetUtfString("s");
                            if (tempHighScoreUser.SmallType == "chips")
                            {
                                tempHighScoreUser.Value = AccountString(Convert.ToInt32(Convert.ToSingle(tempHighScoreUser.Value)));
                            }
                            tempHighScoreUser.Order = tempSFSObject.GetInt("seq");
                            tempHighScoreUser.Me = meRank2;
                            tempHighScoreUser.All = allRank2;
                            tempHighScoreUser.Now = nowJackpot2;

                            tempHighScoreUser_List2.Add(tempHighScoreUser);
                        }
                    }
                    OnHighScore_History(tempHighScoreUser_List2);
                    break;
                #endregion

                #region HighScoreFriends
                // Same parsing as the other boards, tagged "Friends", with display names trimmed
                // to 180 pixels instead of 160.
                case "friends_leaderboard":
                    String type3 = "Friends";
                    String smallType3 = dataObject.GetUtfString("t");

                    int meRank3 = dataObject.GetInt("m");
                    int allRank3 = dataObject.GetInt("a");
                    String nowJackpot3 = dataObject.GetUtfString("ms");

                    List<BravaRa.HighScoreUser> tempHighScoreUser_List3 = new List<BravaRa.HighScoreUser>();
                    ISFSArray highScoreServerArra3 = dataObject.GetSFSArray("s");
                    if (highScoreServerArra3 != null && highScoreServerArra3.Count > 0)
                    {
                        for (int ii = 0; ii < highScoreServerArra3.Count; ii++)
                        {
                            BravaRa.HighScoreUser tempHighScoreUser = new BravaRa.HighScoreUser();
                            ISFSObject tempSFSObject = highScoreServerArra3.GetSFSObject(ii);
                            tempHighScoreUser.Type = type3;
                            tempHighScoreUser.SmallType = smallType3;

                            tempHighScoreUser.AEUserID = tempSFSObject.GetLong("i");
                            tempHighScoreUser.DisplayName = tempSFSObject.GetUtfString("n");
                            tempHighScoreUser.DisplayNameShow = DisplayNameString(null, tempHighScoreUser.DisplayName, 180);
                            tempHighScoreUser.Level = (int)Math.Pow((double)tempSFSObject.GetInt("d"), 0.5);
                            tempHighScoreUser.Value = tempSFSObject.GetUtfString("s");
                            if (tempHighScoreUser.SmallType == "chips")
                            {
                                tempHighScoreUser.Value = AccountString(Convert.ToInt32(Convert.ToSingle(tempHighScoreUser.Value)));
                            }
                            tempHighScoreUser.Order = tempSFSObject.GetInt("seq");
                            tempHighScoreUser.Me = meRank3;
                            tempHighScoreUser.All = allRank3;
                            tempHighScoreUser.Now = nowJackpot3;

                            tempHighScoreUser_List3.Add(tempHighScoreUser);
                        }
                    }
                    OnHighScore_Friends(tempHighScoreUser_List3);
                    break;
                #endregion

                #region Sucess
                // Success replies name the original command in "s" and are routed to the matching
                // outcome handler. Unknown types are ignored.
                case "success":
                    String successType = dataObject.GetUtfString("s");
                    switch (successType)
                    {
                        #region 记录 IAP 购买筹码 Sucess
                        // Chip purchase or chip change confirmed. The message carries the order ID
                        // in "m".
                        case "changeUserChips":

                            String orderID = dataObject.GetUtfString("m");

                            // The first five characters decide the path; an ID shorter than five
                            // characters makes Substring throw. IDs starting with "guess" skip the
                            // purchase bookkeeping and the message.
                            String key = orderID.Substring(0, 5);
                            if (key != "guess")
                            {
                            IAP_Sucess_Property_Remove("Chips", orderID);

                            melralixSlotsOnline.ShowMessage_Title = "Success";
                            melralixSlotsOnline.ShowMessage_Content = "Buy successfully.";

                            if (screen != null)
                            {
                                screen.setMoneyPosition();
                            }
                            }
                            break;
                        #endregion

                        #region 记录 IAP 购买 VIP Sucess
                        // VIP purchase confirmed: the month ID is removed from the saved VIP
                        // purchase list and a success message is shown.
                        case "changeToVIP":
                            String monthId = dataObject.GetUtfString("m");
                            IAP_Sucess_Property_Remove("VIP", monthId);

                            melralixSlotsOnline.ShowMessage_Title = "Sucess";
                            melralixSlotsOnline.ShowMessage_Content = "Buy vip successfully.";
                            break;
                        #endregion
                        #region giftChips Sucess
                        // Chip gift confirmed; the profile screen reloads and shows success.
                        case "giftChips":


                            OnChips_Send(true, string.Empty);
                            break;
                        #endregion


                        #region Tapjoy Sucess
                        // "m" carries the coin count earned, which decides whether an alert is
                        // shown.
                        case "tapjoy":
                            int tapjoyConstCoins = dataObject.GetInt("m");
                            OnChips_Tapjoy(true, tapjoyConstCoins, "");
                            break;
                        #endregion

                        #region 请求 addBuddy Sucess
                        case "addBuddy":
                            OnBuddy_Add(true, "");
                            break;
                        #endregion

                        #region 请求 removeBuddy Sucess
                        case "removeBuddy":
                            OnBuddy_Remove(true, "");
                            break;
                        #endregion

                        #region 请求 refreshFBBuddy Sucess
                        // Passes -1, so OnBuddy_InFacebookFriends takes its zero-import branch.
                        case "refreshFBBuddy":
                            OnBuddy_InFacebookFriends(true, -1, "");
                            break;
                        #endregion

                        #region sendm
                        case "sendm":
                            OnMessagesSend(true, "");
                            break;
                        #endregion

                        

                        #region invitef 
                        case "invitef":
                            OnMessagesInvite(true);
                            break;
                        #endregion

                        #region newbuygift
                        case "newbuygift":
                            OnGift_Send(true, "");
                            break;
                        #endregion

                        #region opengift
                        case "opengift":
                            OnGift_Open();
                            break;
                        #endregion

                        #region settleOrder
                        // Settlement confirmed for both chip and VIP orders; the gift lists are
                        // flagged for refresh.
                        case "settleOrder":
                            OnSettleOrder(true, string.Empty);
                            break;
                        #endregion

                        #region default
                        default:
                            break;
                        #endregion
                    }
                    break;
                #endregion

                #region offlinepay
                // Builds coin gifts from the offline payments in "o". Each item's "i" is split on
                // '-' into a send type and an order ID, and its "g" array becomes GoodAccount
                // entries.
                case "offlinepay":
                    List<Gift> tempPrivateGifts_Usergift = new List<Gift>();
                    ISFSArray privateGift_UserList_Usergifts = dataObject.GetSFSArray("o");

                    if (privateGift_UserList_Usergifts != null && privateGift_UserList_Usergifts.Count > 0)
                    {
                        // Items and their entries in "g" are both read from the end, which
                        // reverses the server order.
                        for (int ii = (privateGift_UserList_Usergifts.Count - 1); ii >= 0; ii--)
                        {
                            ISFSObject privateGift_UserList_UsergiftObjects = privateGift_UserList_Usergifts.GetSFSObject(ii);
                            Gift tempGift = new Gift();
                            tempGift.Type = "close";
                            // The ID must contain a '-'; with none, id[1] throws and the whole
                            // reply is lost.
                            string[] id = privateGift_UserList_UsergiftObjects.GetUtfString("i").Split('-');

                            tempGift.send_type = id[0];
                            tempGift.orderId = id[1];
                            tempGift.description = privateGift_UserList_UsergiftObjects.GetUtfString("d");
                            // The sender name is the description after its first 11 characters;
                            // for example, a 20-character description leaves its last 9. A
                            // description of 11 characters or fewer makes Substring throw.
                            tempGift.GiftDetail_SenderName = tempGift.description.Substring(11, tempGift.description.Length - 11);
                            tempGift.goodAccount = new List<GoodAccount>();
                            ISFSArray accountarray = privateGift_UserList_UsergiftObjects.GetSFSArray("g");
                            // A missing "g" array makes accountarray null, and reading Count
                            // throws.
                            for (int jj = accountarray.Count - 1; jj >= 0; jj--)
                            {
                                ISFSObject jsonObj = accountarray.GetSFSObject(jj);
                                GoodAccount good = new GoodAccount();
                                good.id = jsonObj.GetInt("i");
                                good.account = jsonObj.GetInt("a");
                                tempGift.goodAccount.Add(good);
                            }
                            tempPrivateGifts_Usergift.Add(tempGift);
                        }
                    }

                    OnPrivateGifts_User_List_coins(tempPrivateGifts_Usergift);


                    break;
                #endregion

                #region error
                case "error":
                    string errorType = dataObject.GetUtfString("s");
                    String errorMsgs = dataObject.GetUtfString("m");
                    break;
                #endregion

                #region winjackpot
                // A jackpot won by this client: the slot screen shows the prize and a 60-unit
                // announcement banner is prepared. A reported amount of 0 is shown as 10000.
                case "winjackpot":
                    long awardJackpotPoint = dataObject.GetInt("j");
                    string awardRegion = dataObject.GetUtfString("c");
                    // Region clean-up: " ," becomes one space, and ",," and ", ," are removed. For
                    // example "A ,B" becomes "A B" and "X,,Y" becomes "XY".
                    awardRegion = awardRegion.Replace(" ,", " ");
                    awardRegion = awardRegion.Replace(",,", "");
                    awardRegion = awardRegion.Replace(", ,", "");
                    // A zero amount is replaced before it is shown on screen and in the banner.
                    if (awardJackpotPoint == 0)
                    {
                        awardJackpotPoint = Convert.ToInt64("10000");
                    }
                    if (screen != null)
                        screen.AwardJackpot(awardJackpotPoint);
                    // An empty region leaves the region out of the banner text; otherwise it reads
                    // "from <region> just won jackpot with".
                    Config.radioAwardName = dataObject.GetUtfString("jackpotname");
                    if (awardRegion == "")
                        Config.radioAwardRegion = " just won jackpot with";
                    else
                        Config.radioAwardRegion = "from " + awardRegion + " just won jackpot with";
                    Config.radioAwardMachine = "at " + dataObject.GetUtfString("r") + " machine";
                    Config.isRadio = true;
                    Config.radioTime = 60;
                    melralixSlotsOnline.hengfuPosition = Config.hengfuPosition1;
                    Config.radioAwardNumberText = awardJackpotPoint.ToString("");
                    Config.AwardJackpot = false;
                    Config.awardjackpottime = 5f;
                    break;
                #endregion

                #region jackpot
                // Someone else's jackpot: same banner clean-up and 10000 default as "winjackpot",
                // plus a sound effect when sounds are on. It does not touch the screen or the
                // Config.AwardJackpot timing.
                case "jackpot":
                    long jackpotAwardPoint = dataObject.GetInt("j");
                    string awardRegion3 = dataObject.GetUtfString("c");
                    awardRegion3 = awardRegion3.Replace(" ,", " ");
                    awardRegion3 = awardRegion3.Replace(",,", "");
                    awardRegion3 = awardRegion3.Replace(", ,", "");
                    Config.radioAwardName = dataObject.GetUtfString("jackpotname");
                    if (jackpotAwardPoint == 0)
                    {
                        jackpotAwardPoint = Convert.ToInt64("10000");
                    }
                    if (awardRegion3 == "")
                        Config.radioAwardRegion = " just won jackpot with";
                    else
                        Config.radioAwardRegion = "from " + awardRegion3 + " just won jackpot with";
                    Config.radioAwardMachine = "at " + dataObject.GetUtfString("r") + " machine";
                    // The saved "IsPlaySounds" setting decides whether the jackpot sound plays.
                    if (StateManager.Shared.Get<bool>("IsPlaySounds"))
                        AudioManager.Current.PlaySoundEffect("jackpot");
                    Config.isRadio = true;
                    Config.radioTime = 60;
                    melralixSlotsOnline.hengfuPosition = Config.hengfuPosition1;
                    Config.radioAwardNumberText = jackpotAwardPoint.ToString("");
                    break;
                #endregion

                #region machines
                // Rebuilds the machine list and the loading state that goes with it, marks the
                // machine list as received (a login condition), and wakes the choose-game screen.
                case "machines":
                      
                    // The list is cleared first, so an empty "m" leaves no machines at all.
                    Config.SlotGame_Machine_Data.Clear();
                    ISFSArray multables = dataObject.GetSFSArray("m");
                    if (multables != null && multables.Count > 0)
                    {
                        // Exactly 16 entries are read whenever the array is not empty, so an array
                        // with fewer than 16 objects throws on the first missing one. Machine IDs
                        // are numbered 1 to 16 by position.
                        for (int jj = 0; jj < 16; jj++)
                        {
                            SlotGame_Machine_Data tempSlotGame_Machine_Data = new SlotGame_Machine_Data();
                            ISFSObject multablesObject = multables.GetSFSObject(jj);

                            tempSlotGame_Machine_Data.server_id = multablesObject.GetInt("i");
                            tempSlotGame_Machine_Data.machine_id = jj + 1;
                            tempSlotGame_Machine_Data.machine_name = multablesObject.GetUtfString("n");
                            tempSlotGame_Machine_Data.machine_unlock_money = multablesObject.GetInt("c");
                            tempSlotGame_Machine_Data.isUnlock = multablesObject.GetBool("l");
                            tempSlotGame_Machine_Data.iconPath = multablesObject.GetUtfString("ip");
                            tempSlotGame_Machine_Data.resourePath = multablesObject.GetUtfString("rp");

                            Config.SlotGame_Machine_Data.Add(tempSlotGame_Machine_Data);
                        }
                    }

                    // The three loading lists are rebuilt with one entry per machine. The loop
                    // adds Count - 1 entries and the lines after it add one more, for example 15 +
                    // 1 = 16.
                    MobanData.isLoading.Clear();
                    MobanData.loadjindu.Clear();
                    MobanData.loadingVisible.Clear();
                    for (int jj = 1; jj < Config.SlotGame_Machine_Data.Count; jj++)
                    {
                        MobanData.isLoading.Add(false);
                        MobanData.loadjindu.Add(0);
                        MobanData.loadingVisible.Add(true);
                    }

                    #region down load icon
                    // Grows both download lists in step until neither is shorter than the machine
                    // list. Icons start marked true and resources false. Existing entries are
                    // kept, so earlier download state survives a second "machines" reply.
                    for (int ii = 0; ii < Config.SlotGame_Machine_Data.Count; ii++)
                    {
                        if (Config.icon_download.Count<Config.SlotGame_Machine_Data.Count||Config.resource_download.Count<Config.SlotGame_Machine_Data.Count)
                        {
                            Config.icon_download.Add(true);
                            Config.resource_download.Add(false);
                        }
                    }
                    #endregion
                    // The last loading entry; with no machines this leaves each loading list with
                    // one entry.
                    MobanData.isLoading.Add(false);
                    MobanData.loadjindu.Add(0);
                    MobanData.loadingVisible.Add(true);
                    // Setting this completes the last condition Refresh_IsConnectedLogined waits
                    // for.
                    IsMachines_Get = true;

                    // LoadContent_Later runs at most once per screen, because of its
                    // IsLoadContent_Later guard. The account is then shown if the user's own info
                    // exists.
                    if (chooseGameScreen != null)
                    {
                        if(!chooseGameScreen.IsLoadContent_Later)
                            chooseGameScreen.LoadContent_Later();
                    }
                    if (chooseGameScreen != null&&(IntialUserInfo!=null))
                    {
                        chooseGameScreen.setMoney(IntialUserInfo.Account);
                    }
                    break;

                #endregion 
                    
                    
                #region unlock
                // Marks the machine whose server ID matches as unlocked and, if the lock screen is
                // open, navigates away from it. Then it stores the returned account.
                case "unlock":
                    int unlock_Machine_ServerId = 0;
                    unlock_Machine_ServerId = dataObject.GetInt("i");

                    for (int jj = 0; jj < Config.SlotGame_Machine_Data.Count; jj++)
                    {
                        if (unlock_Machine_ServerId == Config.SlotGame_Machine_Data[jj].server_id)
                        {
                            Config.SlotGame_Machine_Data[jj].isUnlock = true;
                            if (levelLockScreen != null )
                            {
                                // For these two machine names, the reel and pay tables are cleared
                                // and reloaded from Xml/<name>.xml before the slot screen opens on
                                // that machine. Other machines go back to the game chooser.
                                if (Config.SlotGame_Machine_Data[jj].machine_name.ToLower() == "vampire" || Config.SlotGame_Machine_Data[jj].machine_name.ToLower() == "magicring")
                                {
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
                                    // The file path is built from the machine name as it stands,
                                    // so the XML file name must match the server's name exactly.
                                    string url = @"Xml/" + Config.SlotGame_Machine_Data[jj].machine_name + ".xml";
                                   Readxml.ReadMoban(ref MobanData.yuansuLength, ref MobanData.maxNote, ref MobanData.JuanZhou11, ref MobanData.JuanZhou12, ref MobanData.JuanZhou13, ref MobanData.JuanZhou21, ref MobanData.JuanZhou22, ref MobanData.JuanZhou23, ref MobanData.JuanZhou31, ref MobanData.JuanZhou32, ref MobanData.JuanZhou33, ref MobanData.Paytable, ref MobanData.AwardTabel, url, true);
                                   
                                    levelLockScreen.Navigate(new MobanScreen(true, Config.SlotGame_Machine_Data[jj].machine_name));
                                }
                                else
                                {
                                    levelLockScreen.Navigate(new ChooseGameScreen());
                                }
                              
                            }
                        }
                    }
                    // The account is updated even when no machine matched. A null IntialUserInfo
                    // throws here.
                    IntialUserInfo.Account = Convert.ToInt32(dataObject.GetDouble("cp"));
             
                    break;
                #endregion

                #region result
                // Spin result: the symbol array, win and win-type array go to the slot screen, and
                // the account is set from "cp" first, so the screen sees the new balance.
                case "result":
                    int[] symbols;
                    symbols = dataObject.GetIntArray("d");
                    int win = dataObject.GetInt("w");
                     IntialUserInfo.Account = Convert.ToInt32(dataObject.GetDouble("cp"));
                     int[] typeResult;

                     typeResult = dataObject.GetIntArray("type");

                     if (screen != null)
                         screen.AcceptedRearrangeYuanSuAndResult(symbols, win, typeResult);
                     break;
                #endregion

                #region spintest
                // Handled exactly like "result", for the replies to
                // SendInformationToService("spintest").
                case "spintest":
                   int[] testSymbols;
                    testSymbols = dataObject.GetIntArray("d");
                    int win1 = dataObject.GetInt("w");
                     IntialUserInfo.Account = Convert.ToInt32(dataObject.GetDouble("cp"));
                     int[] typeResult1;

                     typeResult1 = dataObject.GetIntArray("type");

                     if (screen != null)
                         screen.AcceptedRearrangeYuanSuAndResult(testSymbols, win1, typeResult1);
           

                        break;
                #endregion

                #region unlockbacth
                // Saves that the batch unlock has been done, so OnLogin stops sending it.
                case "unlockbacth":
                    StateManager.Shared.Set<bool>("unlockbacth",true);
                    break;
                #endregion

                    #region default
                default:
                    break;
                #endregion
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Returns the name of the current culture, such as "en-US".
        /// </summary>
        public static string GCTY()
        {

            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            return ci.Name;
        }


        /// <summary>
        /// Reads the device ID from Android's TelephonyManager through the game's activity. The
        /// string parameter does not affect the result.
        /// </summary>
        public static string GDID(String str)
        {
            string deviceId = "";
            TelephonyManager telephonyManager = (TelephonyManager)MelralixSlotsOnline.Activity.GetSystemService(Android.Content.Context.TelephonyService);
            deviceId = telephonyManager.DeviceId;
            return deviceId.ToString() + "";
        }

        /// <summary>
        /// Makes a name ready for display. Characters outside letters, digits, space and a fixed
        /// set of punctuation become '*', and the result is then cut down until it fits maxLength
        /// pixels in the font. If anything was cut, ".." is added. A null font uses the game's
        /// font; maxLength 0 or less means 116.
        /// </summary>
        public static String DisplayNameString(SpriteFont inSpriteFont, String inDisplayName, int maxLength)
        {
            String displayName = "";
            SpriteFont tempSpriteFont = inSpriteFont;
            // Falling back to the static game's font requires a GameClient to have been
            // constructed; otherwise tempSpriteFont is null and measuring throws.
            if (inSpriteFont == null)
                tempSpriteFont = melralixSlotsOnline.font;

            int tempMaxLength = maxLength;
            if (maxLength <= 0)
                tempMaxLength = 116;

            try
            {
                // A null name throws here and is caught below, giving an empty result.
                Char[] displayNameChars = inDisplayName.ToCharArray();
                if (displayNameChars != null && displayNameChars.Length > 0)
                {
                    for (int jj = 0; jj < displayNameChars.Length; jj++)
                    {
                        try
                        {
                            Vector2 CURRENT_CHAR_SIZE = tempSpriteFont.MeasureString(displayNameChars[jj].ToString());
                            // Only ASCII letters, digits and the listed symbols are kept. For
                            // example "Zoë_1" becomes "Zo**1".
                            if (
                                (displayNameChars[jj] >= 'a' && displayNameChars[jj] <= 'z')
                                || (displayNameChars[jj] >= 'A' && displayNameChars[jj] <= 'Z')
                                || (displayNameChars[jj] >= '0' && displayNameChars[jj] <= '9')
                                || displayNameChars[jj] == ' '
                                || displayNameChars[jj] == '-'
                                || displayNameChars[jj] == '~'
                                || displayNameChars[jj] == '!'
                                || displayNameChars[jj] == '@'
                                || displayNameChars[jj] == '#'
                                || displayNameChars[jj] == '$'
                                || displayNameChars[jj] == '%'
                                || displayNameChars[jj] == '^'
                                || displayNameChars[jj] == '&'
                                || displayNameChars[jj] == '*'
                                || displayNameChars[jj] == '('
                                || displayNameChars[jj] == ')'
                                || displayNameChars[jj] == '\"'
                                || displayNameChars[jj] == '.'
                                || displayNameChars[jj] == ','
                                )
                            {
                                displayName += displayNameChars[jj];
                            }
                            else
                            {
                                displayName += "*";
                            }
                        }
                        catch (Exception)
                        {
                            // A character the font cannot measure also becomes '*', so the width
                            // loop below never meets a character it cannot measure.
                            displayName += "*";
                        }
                    }
                }
            }
            catch (Exception)
            {
                displayName = "";
            }

            bool haveSubName = false;
            // Characters are removed one at a time from the end until the measured width is at
            // most the limit. An empty string measures 0, so the loop ends.
            while (tempSpriteFont.MeasureString(displayName).X > tempMaxLength)
            {
                haveSubName = true;
                displayName = displayName.Substring(0, displayName.Length - 1);
            }
            // ".." is added after the cut, so a shortened name can end up slightly wider than
            // maxLength.
            if (haveSubName)
                displayName += "..";
            return displayName;
        }

        /// <summary>
        /// Variant that keeps every character the font can measure and replaces only failing ones
        /// with '*'. When noMaxLengthFlag is true it still cuts to width but does not add "..".
        /// </summary>
        public static String DisplayNameString(SpriteFont inSpriteFont, String inDisplayName, int maxLength, bool noMaxLengthFlag)
        {
            String displayName = "";
            SpriteFont tempSpriteFont = inSpriteFont;
            if (inSpriteFont == null)
                tempSpriteFont = melralixSlotsOnline.font;

            int tempMaxLength = maxLength;
            if (maxLength <= 0)
                tempMaxLength = 116;
            try
            {
                Char[] displayNameChars = inDisplayName.ToCharArray();
                if (displayNameChars != null && displayNameChars.Length > 0)
                {
                    for (int jj = 0; jj < displayNameChars.Length; jj++)
                    {
                        try
                        {
                            Vector2 CURRENT_CHAR_SIZE = tempSpriteFont.MeasureString(displayNameChars[jj].ToString());
                            displayName += displayNameChars[jj];
                        }
                        catch (Exception)
                        {
                            displayName += "*";
                        }
                    }
                }
            }
            catch (Exception)
            {
                displayName = "";
            }

            bool haveSubName = false;
            while (tempSpriteFont.MeasureString(displayName).X > tempMaxLength)
            {
                haveSubName = true;
                displayName = displayName.Substring(0, displayName.Length - 1);
            }
            if (haveSubName && !noMaxLengthFlag)
                displayName += "..";
            return displayName;
        }

        /// <summary>
        /// Short form for chip amounts. Below 100000 the plain number is used; below 100000000 it
        /// is thousands with "K"; otherwise millions with "M". Negative amounts stay plain.
        /// </summary>
        public static String AccountString(int inAcount)
        {
            String returnAccount = "";
            if (inAcount < 100000)
            {
                returnAccount = inAcount.ToString();
            }
            else if (inAcount < 100000000)
            {
                // Convert.ToInt32 rounds half to even: 123456 gives 123.456, shown as "123K",
                // while 102500 gives 102.5, shown as "102K".
                int temp = Convert.ToInt32(inAcount / 1000.0f);
                returnAccount = temp.ToString() + "K";
            }
            else
            {
                // For example 250000000 gives "250M", and 1234567890 gives 1234.57, shown as
                // "1235M".
                returnAccount = Convert.ToInt32(inAcount / 1000000.0f).ToString() + "M";
            }
            return returnAccount;
        }

        /// <summary>
        /// Called with the frame time, which is not used; it only refreshes the connected flag so
        /// IsConnectedLogined stays current.
        /// </summary>
        public void Update(TimeSpan elapsedTime)
        {
            Refresh_IsConnectedLogined();
        }
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// Index of the machine whose icon package is downloaded next in the chain. It starts at 2
        /// and GameClientIntial resets it to 2.
        /// </summary>
        private static int downLoadIndex = 2;
        /// <summary>
        /// One step of a download chain that runs one file at a time: a finished download is
        /// unpacked, the index moves on, and the next machine's download starts. It stops at the
        /// end of the machine list or at a failure.
        /// </summary>
        private void client_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // A download is only accepted when there was no error and the received length equals
            // the Content-Length header. A missing header makes int.Parse throw.
            if (e.Error == null && e.Result.Length == int.Parse((sender as WebClient).ResponseHeaders[HttpRequestHeader.ContentLength]))
            {
              // The UserState passed to OpenReadAsync is the machine index, and Unzip receives it
              // together with the icon download flags.
              Compress.Unzip(e.Result,"Resources",null,Config.icon_download, (int)e.UserState);
              downLoadIndex++;
              // The next download starts only while the index is within the machine list. For
              // example, with 16 machines, indexes 3 to 15 continue the chain and 16 ends it.
              if(downLoadIndex>=2&&downLoadIndex<Config.SlotGame_Machine_Data.Count)
              {
                  int    ik = downLoadIndex;
                  // A machine with machine_id of 2 or less does not start a download, so the chain
                  // stops at that point.
                  if (Config.SlotGame_Machine_Data[ik].machine_id > 2)
                  {
                      WebClient wc = new WebClient();
                      wc.OpenReadCompleted += new OpenReadCompletedEventHandler(client_OpenReadCompleted);
                      wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                      // The current tick count is added to the query string to make each request
                      // URL unique, and the index is passed as user state for the next completion.
                      wc.OpenReadAsync(new System.Uri(string.Format("{0}?{1}", Config.SlotGame_Machine_Data[ik].iconPath, DateTime.Now.Ticks)), ik);
                  }
              }
            }
        }
    }
}
