// Stand-in for Android.App.AlertDialog: the dialog is written to the console and answered on standard input.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class AlertDialog
    {
        private AlertDialog()
        {
        }

        public class Builder
        {
            private readonly List<string> texts = new List<string>();
            private readonly List<int> whiches = new List<int>();
            private readonly List<EventHandler<DialogClickEventArgs>> handlers = new List<EventHandler<DialogClickEventArgs>>();
            private string title;
            private string message;

            /// <summary>
            /// The context is ignored in this stub; Android's builder uses it to theme and show the
            /// dialog.
            /// </summary>
            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return SetButton(-1, text, handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return SetButton(-2, text, handler);
            }

            /// <summary>
            /// Writes the dialog with its numbered buttons; the answer (a button's number or text, the positive button at
            /// end of input) clicks that button: its handler runs on the main thread (Looper).
            /// </summary>
            public AlertDialog Show()
            {
                AlertDialog dialog = new AlertDialog();
                int focus = Math.Max(whiches.IndexOf(-1), 0);
                Android.ConsolePrompt.Ask(title, message, texts.ToArray(), focus, chosen =>
                {
                    EventHandler<DialogClickEventArgs> handler = handlers[chosen];
                    if (handler != null)
                    {
                        DialogClickEventArgs args = new DialogClickEventArgs(whiches[chosen]);
                        Looper.Post(() => handler(dialog, args));
                    }
                });
                return dialog;
            }

            private Builder SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                int index = whiches.IndexOf(which);
                if (index < 0)
                {
                    whiches.Add(which);
                    texts.Add(text);
                    handlers.Add(handler);
                }
                else
                {
                    texts[index] = text;
                    handlers[index] = handler;
                }
                return this;
            }
        }
    }
}
