namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    /// <summary>An achievement level of an AEApp: key, order (0 ascending, 1 descending), level and threshold value.</summary>
    public class AEAppAcheivements
    {
        public string k { get; set; }

        public int o { get; set; }

        public int l { get; set; }

        public string v { get; set; }
    }
}
