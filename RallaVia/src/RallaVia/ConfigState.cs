/*
 * Keeps session and account state in public fields with no logic: the logged-in user id, login and
 * auto-login flags, lists of successful chip and VIP purchases from two stores (receipt objects
 * for one, plain strings for the other), a purchase count, and separate "ever" and current flags
 * for rating and liking.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Json;


using RallaVia.GameClients;

namespace RallaVia
{
    public class ConfigState
    {
        public string ScreenType;

        // Current Login User
        public long AEUserID;

        public int AutoLoginType;

        public bool IsFaceBookLogin;

        public bool IsFaceBookLogin_OtherScreen;

        public bool IsFaceBookLogined;

        public bool isSetPlayerName;

        // App Store Chips
        public List<IAP_Sucess_Property> IAP_Buy_Chips_Sucess_List;
        public List<IAP_Sucess_Property> IAP_Buy_VIP_Sucess_List;

        // ALTEVEL Store Chips
        public List<String> AEStore_Buy_Chips_Sucess_List;
        public List<String> AEStore_Buy_VIP_Sucess_List;
        public bool AEStore_Check_VIP;

        //Free Coin
        public bool IsGoEarnChips;

        public int Purchase_Count;

        public bool IsRateUs_Ever;
        public bool IsRateUs;

        public bool IsLikeUs_Ever;
        public bool IsLikeUs;
    }
}
