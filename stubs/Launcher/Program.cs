// Stand-in for the Android system's start of the app: the launcher starts the main activity and runs its game.
using System;
using System.Linq;
using Android.App;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Launcher
{
    internal static class Program
    {
        /// <summary>
        /// Creates the MainLauncher activity, calls OnCreate and OnResume, then runs the game's loop, as the activity's
        /// view drives the frames on Android once OnCreate has returned; OnPause and OnDestroy follow when the window
        /// closes. The mouse is the touch screen, Escape the Back key.
        /// </summary>
        private static void Main(string[] args)
        {
            Type main = typeof(RallaVia.SlotsActivity).Assembly.GetTypes().Single(type =>
                type.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(activity => activity.MainLauncher));
            AndroidGameActivity activity = (AndroidGameActivity)Activator.CreateInstance(main);
            Instrumentation android = new Instrumentation();
            android.CallActivityOnCreate(activity, null);
            android.CallActivityOnResume(activity);

            TouchPanel.EnableMouseTouchPoint = true;
            TouchPanel.EnableMouseGestures = true;
            activity.Game.Exiting += (sender, e) =>
            {
                android.CallActivityOnPause(activity);
                android.CallActivityOnDestroy(activity);
            };
            activity.Game.Run();
        }
    }
}
