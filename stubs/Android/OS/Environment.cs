// Stand-in for Android.OS.Environment: the device's shared storage (here the user's home folder).
namespace Android.OS
{
    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile)); }
        }
    }
}
