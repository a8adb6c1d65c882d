// Stand-in for the framework's cross-promotion of the maker's other games: it has no catalogue, so it never has a game to recommend.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace AEMobile.Android.GameFramework
{
    /// <summary>
    /// Recommend stays null and Refreshed is never raised; each NextRecommend reports Failed at once.
    /// </summary>
    public class RecommendGameManager
    {
        public delegate void RefreshHandle(RecommendApp app);

        public static RecommendGameManager Current { get; private set; }

        public static void Initialize(GraphicsDevice device, int appId, string[] gameTypes, bool flag)
        {
            Current = new RecommendGameManager();
        }

        public RecommendApp Recommend { get; private set; }

        /// <summary>Raised when a recommendation arrives; with no catalogue none does, so no handler is kept.</summary>
        public event RefreshHandle Refreshed
        {
            add { }
            remove { }
        }

        public event EventHandler<ExceptionEventArgs> Failed;

        public void NextRecommend()
        {
            if (Failed != null)
            {
                Failed(this, new ExceptionEventArgs(new InvalidOperationException("There is no game to recommend.")));
            }
        }
    }
}
