// Stand-in for Android.Content.Res.AssetManager: the app's Assets folder, found next to the running program.
using System.IO;

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(System.AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}
