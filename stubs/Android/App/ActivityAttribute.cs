// Stand-in for Android.App.ActivityAttribute: declares an activity in the app's manifest.
using System;
using Android.Content.PM;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        /// <summary>The activity that the launcher starts.</summary>
        public bool MainLauncher { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }
}
