// The ids of the app's Android resources (Resources/), as Xamarin.Android's generated Resource.designer.cs gives them.
namespace RallaVia
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int Icon = 0x7f020000;
        }

        public partial class Layout
        {
            public const int AD_MainView = 0x7f030000;
        }

        public partial class Style
        {
            public const int Theme_Splash = 0x7f040000;
        }

        public partial class Id
        {
            public const int mainView = 0x7f050000;
            public const int adParentView = 0x7f050001;
            public const int adView = 0x7f050002;
        }
    }
}
