// Stand-in for the device's dialogs (AlertDialog, Guide): written to the console, answered on standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android
{
    /// <summary>One dialog at a time, in the order shown, on a background thread that reads Console.In.</summary>
    internal static class ConsolePrompt
    {
        private static readonly BlockingCollection<Action> dialogs = new BlockingCollection<Action>();

        static ConsolePrompt()
        {
            Thread reader = new Thread(() =>
            {
                foreach (Action dialog in dialogs.GetConsumingEnumerable())
                {
                    dialog();
                }
            });
            reader.IsBackground = true;
            reader.Name = "Console dialogs";
            reader.Start();
        }

        /// <summary>Writes title, text and the numbered buttons; answered gets the index chosen (focus at end of input).</summary>
        public static void Ask(string title, string text, IList<string> buttons, int focus, Action<int> answered)
        {
            dialogs.Add(() =>
            {
                Console.WriteLine("[" + title + "] " + text);
                if (buttons.Count == 0)
                {
                    return;
                }
                for (int i = 0; i < buttons.Count; i++)
                {
                    Console.WriteLine("  " + (i + 1) + ". " + buttons[i]);
                }
                answered(ReadChoice(buttons, focus));
            });
        }

        /// <summary>Writes title and description; answered gets the line entered (defaultText at end of input).</summary>
        public static void AskText(string title, string description, string defaultText, Action<string> answered)
        {
            dialogs.Add(() =>
            {
                Console.WriteLine("[" + title + "] " + description + " (default: " + defaultText + ")");
                Console.Write("> ");
                answered(Console.In.ReadLine() ?? defaultText);
            });
        }

        private static int ReadChoice(IList<string> buttons, int focus)
        {
            while (true)
            {
                Console.Write("> ");
                string line = Console.In.ReadLine();
                if (line == null)
                {
                    return focus;
                }
                line = line.Trim();
                int number;
                if (int.TryParse(line, out number) && number >= 1 && number <= buttons.Count)
                {
                    return number - 1;
                }
                for (int i = 0; i < buttons.Count; i++)
                {
                    if (string.Equals(buttons[i], line, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
                Console.WriteLine("Answer with a button's number or text.");
            }
        }
    }
}
