// Stand-in for Android.OS.Handler and Looper: messages posted to the main thread, run by its loop (the game loop).
using System;
using System.Collections.Concurrent;

namespace Android.OS
{
    public class Handler
    {
        /// <summary>Runs action later on the main thread, as Android runs a posted message.</summary>
        public bool Post(Action action)
        {
            Looper.Post(action);
            return true;
        }
    }

    public static class Looper
    {
        private static readonly ConcurrentQueue<Action> messages = new ConcurrentQueue<Action>();

        internal static void Post(Action action)
        {
            messages.Enqueue(action);
        }

        /// <summary>
        /// One turn of the main thread's loop: runs the messages posted before it began (those they post wait for the
        /// next turn). The game loop calls it once a frame (see AndroidGameActivity).
        /// </summary>
        public static void RunPending()
        {
            Action action;
            for (int count = messages.Count; count > 0 && messages.TryDequeue(out action); count--)
            {
                action();
            }
        }
    }
}
