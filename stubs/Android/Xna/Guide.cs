// Stand-in for XNA's Guide (Microsoft.Xna.Framework.GamerServices): message box and keyboard input on the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    public static class Guide
    {
        private static int open;

        /// <summary>True while a message box or keyboard input waits for its answer.</summary>
        public static bool IsVisible
        {
            get { return Volatile.Read(ref open) > 0; }
        }

        /// <summary>
        /// Writes the box with its numbered buttons and reads the answer on standard input (a button's number or text;
        /// focusButton at end of input); then callback runs, on the thread that read the answer.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            GuideResult result = Open(callback, state);
            Android.ConsolePrompt.Ask(title, text, buttons.ToArray(), focusButton, chosen => result.Complete(chosen));
            return result;
        }

        /// <summary>The index of the button chosen.</summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((GuideResult)result).Wait();
        }

        /// <summary>Writes the prompt and reads the text on standard input (defaultText at end of input).</summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            GuideResult result = Open(callback, state);
            Android.ConsolePrompt.AskText(title, description, defaultText, text => result.Complete(text));
            return result;
        }

        /// <summary>The text entered; null when cancelled.</summary>
        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((GuideResult)result).Wait();
        }

        private static GuideResult Open(AsyncCallback callback, object state)
        {
            Interlocked.Increment(ref open);
            return new GuideResult(callback, state);
        }

        private class GuideResult : IAsyncResult
        {
            private readonly ManualResetEvent done = new ManualResetEvent(false);
            private readonly AsyncCallback callback;
            private object answer;

            public GuideResult(AsyncCallback callback, object state)
            {
                this.callback = callback;
                AsyncState = state;
            }

            public object AsyncState { get; }

            public WaitHandle AsyncWaitHandle { get { return done; } }

            public bool CompletedSynchronously { get { return false; } }

            public bool IsCompleted { get { return done.WaitOne(0); } }

            public void Complete(object value)
            {
                answer = value;
                done.Set();
                Interlocked.Decrement(ref open);
                callback?.Invoke(this);
            }

            public object Wait()
            {
                done.WaitOne();
                return answer;
            }
        }
    }
}
