using System.Collections.Generic;

namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    /// <summary>A completed in-app purchase and the goods it gives.</summary>
    public class PurchasedProperty
    {
        public string Name { get; set; }

        public string Order { get; set; }

        public string UserId { get; set; }

        public bool BeenGetted { get; set; }

        public bool BeenUsed { get; set; }

        public List<Goods> GoodsList { get; set; }
    }
}
