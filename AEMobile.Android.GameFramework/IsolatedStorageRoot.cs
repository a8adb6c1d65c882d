using System.IO.IsolatedStorage;
using System.Reflection;

namespace AEMobile.Android.GameFramework
{
    /// <summary>
    /// The folder of the application's isolated storage: the same store that the game's own
    /// IsolatedStorageFile.GetUserStoreForApplication() calls read and write. .NET keeps it under the
    /// user's local data folder (XDG_DATA_HOME on Linux), which is how tests and runs keep their own.
    /// </summary>
    public static class IsolatedStorageRoot
    {
        private static string path;

        public static string Path
        {
            get
            {
                if (path == null)
                {
                    // .NET names the store's folder only through this non-public property.
                    using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        path = (string)typeof(IsolatedStorageFile).GetProperty("RootDirectory", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(store);
                    }
                }
                return path;
            }
        }
    }
}
