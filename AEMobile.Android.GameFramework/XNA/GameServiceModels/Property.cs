namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    /// <summary>A purchased property the service still holds, named by its order.</summary>
    public class Property
    {
        public string Order { get; set; }
    }
}
