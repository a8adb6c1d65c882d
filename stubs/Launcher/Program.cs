// Stand-in for the Android system's start of the app: the launcher starts the main activity and runs its game.
using System;
using System.Linq;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using Android.App;
using Microsoft.Xna.Framework;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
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
            activity.Game.Components.Add(new MouseTouch(activity.Game));
            activity.Game.Components.Add(new FocusReporter(activity.Game));
            activity.Game.Run();
        }
    }

    /// <summary>
    /// The mouse as the touch screen: the left button's press, moves and release become touch events, which the desktop
    /// build of MonoGame does not make from EnableMouseTouchPoint. It adds them as the platform layer does, through
    /// TouchPanel's own (internal) AddEvent, so that touches and gestures come out of TouchPanel as on a phone.
    /// </summary>
    internal sealed class MouseTouch : GameComponent
    {
        private static readonly MethodInfo AddEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.Static | BindingFlags.NonPublic,
            null, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

        [System.Runtime.InteropServices.DllImport("libSDL2-2.0.so.0")]
        private static extern uint SDL_GetMouseState(out int x, out int y);

        private bool down;
        private Vector2 last;

        public MouseTouch(Game game) : base(game)
        {
            UpdateOrder = -1;
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            // Mouse.GetState's position comes from SDL's global mouse state, which X11 does not refresh while a button is
            // held (a drag would never move); SDL's state of the window follows every motion event.
            int x, y;
            SDL_GetMouseState(out x, out y);
            Vector2 at = new Vector2(x, y);
            bool pressed = mouse.LeftButton == ButtonState.Pressed;
            if (pressed != down || (pressed && at != last))
            {
                TouchLocationState state = pressed ? (down ? TouchLocationState.Moved : TouchLocationState.Pressed) : TouchLocationState.Released;
                AddEvent.Invoke(null, new object[] { 1, state, pressed ? at : last, true });
            }
            down = pressed;
            last = at;
        }
    }

    /// <summary>Writes the name of the screen in focus to the console whenever it changes, so a tester can follow the game.</summary>
    internal sealed class FocusReporter : GameComponent
    {
        private GameScreen focus;

        public FocusReporter(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            GameScreen now = ((AEGame)Game).Screens.FocusScreen;
            if (now != focus)
            {
                focus = now;
                Console.WriteLine("screen: " + (now == null ? "none" : now.GetType().Name));
            }
        }
    }
}
