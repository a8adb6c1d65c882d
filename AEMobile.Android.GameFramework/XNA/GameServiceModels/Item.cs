namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    /// <summary>A store item and its price.</summary>
    public class Item
    {
        public string Name { get; set; }

        public double Price { get; set; }
    }
}
