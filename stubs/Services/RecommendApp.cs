// Stand-in for the framework's recommended game (cross-promotion): its icons and its store page.
using System;
using Android.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AEMobile.Android.GameFramework
{
    public class RecommendApp
    {
        private readonly string storeUrl;

        public RecommendApp(string storeUrl, Texture2D iconTexture, Texture2D icon346x200Texture)
        {
            this.storeUrl = storeUrl;
            IconTexture = iconTexture;
            Icon346x200Texture = icon346x200Texture;
        }

        public Texture2D IconTexture { get; private set; }

        public Texture2D Icon346x200Texture { get; private set; }

        /// <summary>Opens the recommended game's store page.</summary>
        public void AppDownload(object sender, EventArgs e)
        {
            Microsoft.Xna.Framework.Game.Activity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(storeUrl)));
        }
    }
}
