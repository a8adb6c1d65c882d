// Stand-in for Android.Content.Context: the app's access to the device (services, other apps, files).
using System.IO;
using System.Xml.Linq;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context
    {
        public const string AudioService = "audio";
        public const string TelephonyService = "phone";

        /// <summary>The package named in the app's manifest (Properties/AndroidManifest.xml next to the program).</summary>
        public string PackageName
        {
            get
            {
                string manifest = Path.Combine(System.AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
                return File.Exists(manifest) ? XDocument.Load(manifest).Root.Attribute("package").Value : GetType().Assembly.GetName().Name;
            }
        }

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public AssetManager Assets { get; } = new AssetManager();

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case AudioService: return new Android.Media.AudioManager();
                case TelephonyService: return new Android.Telephony.TelephonyManager();
                default: return null;
            }
        }

        /// <summary>No other app is installed here: the intent is written to the console and nothing opens.</summary>
        public void StartActivity(Intent intent)
        {
            System.Console.WriteLine("StartActivity: " + intent);
        }
    }
}
