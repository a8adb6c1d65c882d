// Stand-in for the framework's AdMob helper: there is no ad network, so the ad view stays empty.
using Android.Views;

namespace AEMobile.Android.GameFramework.XNA.Ad.Helpers
{
    public static class AdmobHelper
    {
        /// <summary>Would load an interstitial ad; there is none to load.</summary>
        public static void createIsAd(global::Android.App.Activity activity, string adUnitId)
        {
        }

        /// <summary>Would load a new banner into the ad view; there is none to load.</summary>
        public static void Refresh(View adView)
        {
        }

        /// <summary>The height of the banner in the ad view: 0, as no banner is loaded.</summary>
        public static int GetAdHeight(View adView)
        {
            return 0;
        }

        public static void hide(View adView)
        {
            adView.Visibility = ViewStates.Gone;
        }

        public static void show(View adView)
        {
            adView.Visibility = ViewStates.Visible;
        }
    }
}
