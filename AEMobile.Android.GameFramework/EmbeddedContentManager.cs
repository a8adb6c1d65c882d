using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AEMobile.Android.GameFramework
{
    /// <summary>Loads the fonts and pictures built into this assembly (Embedded/*.xnb), by file name.</summary>
    public class EmbeddedContentManager : ContentManager
    {
        private const string ResourcePrefix = "AEMobile.Android.GameFramework.Embedded.";

        public EmbeddedContentManager(AEGame game, CultureInfo culture)
            : base(game.Services)
        {
        }

        /// <summary>The named picture; with cache false a fresh copy that Unload does not free.</summary>
        public Texture2D LoadTexture2D(string name, bool cache)
        {
            return cache ? Load<Texture2D>(name) : ReadAsset<Texture2D>(name, null);
        }

        public void UnLoad()
        {
            Unload();
        }

        protected override Stream OpenStream(string assetName)
        {
            Stream stream = typeof(EmbeddedContentManager).Assembly.GetManifestResourceStream(ResourcePrefix + assetName + ".xnb");
            if (stream == null)
            {
                throw new ContentLoadException("No embedded asset named " + assetName);
            }
            return stream;
        }
    }
}
