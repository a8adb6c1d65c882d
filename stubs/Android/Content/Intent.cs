// Stand-in for Android.Content.Intent: a request to another app (store page, browser, e-mail, picture picker).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Android.Content
{
    public enum IntentUriType
    {
        None = 0
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly List<string> categories = new List<string>();
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; private set; }

        /// <summary>A plain URI (market://, http://) becomes a VIEW intent on it.</summary>
        public static Intent ParseUri(string uri, IntentUriType flags)
        {
            return new Intent(ActionView, Android.Net.Uri.Parse(uri));
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
        }

        public Intent SetType(string type)
        {
            // Data stays set here, and setting Data later keeps Type; in Android, SetType clears
            // any data set before, and setting Data clears the type.
            Type = type;
            return this;
        }

        public Intent AddCategory(string category)
        {
            // A category added twice is kept twice here; Android keeps categories as a set, so it
            // appears once.
            categories.Add(category);
            return this;
        }

        public Intent PutExtra(string name, object value)
        {
            extras[name] = value;
            return this;
        }

        public override string ToString()
        {
            string text = "Intent { act=" + Action;
            if (Data != null) text += " dat=" + Data;
            if (Type != null) text += " typ=" + Type;
            if (categories.Count > 0) text += " cat=[" + string.Join(", ", categories) + "]";
            if (extras.Count > 0) text += " extras={" + string.Join(", ", extras.Select(e => e.Key + "=" + Show(e.Value))) + "}";
            return text + " }";
        }

        private static string Show(object value)
        {
            return value is IEnumerable list && !(value is string) ? "[" + string.Join(", ", list.Cast<object>()) + "]" : value + "";
        }
    }
}
