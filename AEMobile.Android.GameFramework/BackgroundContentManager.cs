namespace AEMobile.Android.GameFramework
{
    /// <summary>The content the game loads in its LoadContent; IsLoaded turns true once that has finished.</summary>
    public class BackgroundContentManager
    {
        public bool IsLoaded { get; internal set; }
    }
}
