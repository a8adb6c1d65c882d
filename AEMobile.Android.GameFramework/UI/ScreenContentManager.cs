/*
 * Loads a screen group's assets from either the content pipeline or loose files. Isolated storage
 * is checked before the title content for both. PNG files become textures that this class tracks
 * itself, while other paths go through ContentManager.Load. Unload releases both kinds, so a group
 * frees everything at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AEMobile.Android.GameFramework.UI
{
    /// <summary>
    /// One screen's content of one group. A path names a content-pipeline asset ("Textures/x", with or without
    /// ".xnb"), or a file the game downloaded into isolated storage ("/Resource/m/x.xnb", "/Resource/m/x.png"):
    /// a file in isolated storage is taken first.
    /// </summary>
    internal class ScreenContentManager : ContentManager
    {
        /// <summary>
        /// Textures made with FromStream are not tracked by the base ContentManager, so they are
        /// kept here to be disposed in Unload.
        /// </summary>
        private readonly List<Texture2D> pictures = new List<Texture2D>();

        internal ScreenContentManager(IServiceProvider services, string rootDirectory)
            : base(services, rootDirectory)
        {
        }

        internal T LoadAsset<T>(string path)
        {
            // Turning "\Resource\m\x.png" into "Resource/m/x.png" keeps the path relative.
            // Path.Combine would otherwise drop the storage root or RootDirectory in front of a
            // rooted name.
            string name = path.Replace('\\', '/').TrimStart('/');
            if (name.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            {
                using (Stream stream = OpenFile(name))
                {
                    IGraphicsDeviceService graphics = (IGraphicsDeviceService)ServiceProvider.GetService(typeof(IGraphicsDeviceService));
                    // Each call makes a new texture; repeated loads are avoided only by
                    // GameScreen.LoadSync caching on its key.
                    Texture2D picture = Texture2D.FromStream(graphics.GraphicsDevice, stream);
                    pictures.Add(picture);
                    return (T)(object)picture;
                }
            }
            if (name.EndsWith(".xnb", StringComparison.OrdinalIgnoreCase))
            {
                // "Textures/x.xnb" becomes "Textures/x", because Load expects a name without an
                // extension and OpenStream adds ".xnb" itself.
                name = name.Substring(0, name.Length - 4);
            }
            return Load<T>(name);
        }

        protected override Stream OpenStream(string assetName)
        {
            string file = StoragePath(assetName + ".xnb");
            // A downloaded .xnb in isolated storage takes priority over the packaged asset of the
            // same name.
            return File.Exists(file) ? File.OpenRead(file) : base.OpenStream(assetName);
        }

        public override void Unload()
        {
            // This releases the pipeline assets first, then the PNG textures that only this class
            // knows about.
            base.Unload();
            foreach (Texture2D picture in pictures)
            {
                picture.Dispose();
            }
            pictures.Clear();
        }

        private Stream OpenFile(string name)
        {
            string file = StoragePath(name);
            return File.Exists(file) ? File.OpenRead(file) : TitleContainer.OpenStream(Path.Combine(RootDirectory, name));
        }

        private static string StoragePath(string name)
        {
            return Path.Combine(IsolatedStorageRoot.Path, name);
        }
    }
}
