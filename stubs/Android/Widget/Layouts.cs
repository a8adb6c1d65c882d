// Stand-in for Android.Widget.AbsoluteLayout and RelativeLayout: the layouts of SlotsActivity's view tree.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height, int x, int y) : base(width, height)
            {
                X = x;
                Y = y;
            }

            public int X { get; set; }

            public int Y { get; set; }
        }
    }

    /// <summary>
    /// Children are only stored here; Android's RelativeLayout also measures and positions them.
    /// </summary>
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }
}
