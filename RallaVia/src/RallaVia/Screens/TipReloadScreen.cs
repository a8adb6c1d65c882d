namespace RallaVia.Screens
{
    /// <summary>
    /// Notice that a machine pack failed to download and is being downloaded again. The download
    /// itself goes on in the caller.
    /// </summary>
    public class TipReloadScreen : TipMessageScreen
    {
        public TipReloadScreen() : base("Download failed.\nDownloading the machine again...")
        {
        }
    }
}
