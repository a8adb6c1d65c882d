using System.Collections.Generic;

namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    /// <summary>One of the maker's games, as the game service lists it.</summary>
    public class AEApp
    {
        public int id { get; set; }

        public string name { get; set; }

        public string icon { get; set; }

        public string icon_gray { get; set; }

        public string url { get; set; }

        public string currency_id { get; set; }

        public string currency_icon { get; set; }

        public List<AEAppAcheivements> als { get; set; }
    }
}
