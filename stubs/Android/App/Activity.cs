// Stand-in for Android.App.Activity: one screen of the app, its lifecycle and its view tree.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Activity : Context
    {
        private View content;

        // The lifecycle: Android (here Instrumentation, for the launcher) calls these in turn.
        protected internal virtual void OnCreate(Bundle savedInstanceState) { }

        protected internal virtual void OnResume() { }

        protected internal virtual void OnPause() { }

        protected internal virtual void OnDestroy() { }

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public IWindowManager WindowManager
        {
            get { return new ActivityWindow(this); }
        }

        /// <summary>Inflates Resources/layout/NAME.xml next to the program, NAME and the view ids taken from the app's Resource class.</summary>
        public void SetContentView(int layoutResID)
        {
            Type resource = GetType().Assembly.GetType(GetType().Namespace + ".Resource");
            string name = NameOf(resource.GetNestedType("Layout"), layoutResID);
            XElement root = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml"));
            content = Inflate(root, resource.GetNestedType("Id"));
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)content?.FindViewById(id);
        }

        /// <summary>Runs action on the main thread, in its loop's next turn.</summary>
        public void RunOnUiThread(Action action)
        {
            Android.OS.Looper.Post(action);
        }

        /// <summary>No other app is installed here: the intent is written to the console, nothing opens and no result comes back.</summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Console.WriteLine("StartActivityForResult(" + requestCode + "): " + intent);
        }

        private View Inflate(XElement element, Type ids)
        {
            View view;
            switch (element.Name.LocalName)
            {
                case "AbsoluteLayout": view = new AbsoluteLayout(this); break;
                case "RelativeLayout": view = new RelativeLayout(this); break;
                default: view = new View(this); break;
            }
            XAttribute id = element.Attribute(XName.Get("id", "http://schemas.android.com/apk/res/android"));
            if (id != null)
            {
                view.Id = (int)ids.GetField(id.Value.Substring(id.Value.IndexOf('/') + 1)).GetValue(null);
            }
            foreach (XElement child in element.Elements())
            {
                ((ViewGroup)view).AddView(Inflate(child, ids), -1);
            }
            return view;
        }

        private static string NameOf(Type constants, int value)
        {
            foreach (FieldInfo field in constants.GetFields())
            {
                if ((int)field.GetValue(null) == value) return field.Name;
            }
            throw new ArgumentException("No resource " + value + " in " + constants);
        }

        /// <summary>The window the activity shows in; its display is the game's window (the device's screen here).</summary>
        private class ActivityWindow : IWindowManager
        {
            private readonly Activity activity;

            public ActivityWindow(Activity activity)
            {
                this.activity = activity;
            }

            public Display DefaultDisplay
            {
                get { return new Display(((Microsoft.Xna.Framework.AndroidGameActivity)activity).Game.Window.ClientBounds); }
            }
        }
    }
}
