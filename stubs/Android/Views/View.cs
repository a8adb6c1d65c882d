// Stand-in for Android.Views: View, ViewGroup, the window manager and Display (no drawing: the game draws itself).
using System.Collections.Generic;
using Android.Content;
using Microsoft.Xna.Framework;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class View
    {
        public View(Context context)
        {
        }

        public int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public virtual View FindViewById(int id)
        {
            return Id == id ? this : null;
        }

        /// <summary>The game's window is the view that MonoGame for Android draws the game in.</summary>
        public static explicit operator View(GameWindow window)
        {
            return new View(Game.Activity);
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        /// <summary>Adds child at index, at the end when index is negative.</summary>
        public void AddView(View child, int index)
        {
            children.Insert(index < 0 ? children.Count : index, child);
        }

        public void UpdateViewLayout(View view, LayoutParams layoutParams)
        {
            view.LayoutParameters = layoutParams;
        }

        public override View FindViewById(int id)
        {
            View found = base.FindViewById(id);
            for (int i = 0; found == null && i < children.Count; i++)
            {
                found = children[i].FindViewById(id);
            }
            return found;
        }

        public class LayoutParams
        {
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>The device's screen; here the game's window.</summary>
    public class Display
    {
        private readonly Rectangle bounds;

        public Display(Rectangle bounds)
        {
            this.bounds = bounds;
        }

        public int Width { get { return bounds.Width; } }

        public int Height { get { return bounds.Height; } }
    }
}
