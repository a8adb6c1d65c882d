namespace RallaVia.Tests.Jobs
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text.Json;
    using System.Threading;
    using Xunit;

    /// <summary>The slot machines' steps: the way into the lobby of machines, paging, and the server's record of the player.</summary>
    public sealed partial class GameRun
    {
        /// <summary>Guest login, the daily bonus taken, then Home's "Play now" and the new-machines tip closed: the lobby on page 1.</summary>
        public void ToChooseGame(bool takeBonus = true)
        {
            WaitFor("screen: LoginScreen");
            Thread.Sleep(500);
            Touch(134, 258);
            if (takeBonus)
            {
                WaitFor("screen: BonusScreen");
                Thread.Sleep(500);
                TouchUntil(163, 631, "screen: HomeScreen");
            }
            else
            {
                WaitFor("screen: HomeScreen");
            }
            TouchUntil(47, 259, "screen: ChooseGameScreen", "screen: TipNewMachineArrived");
            if (Output.Last(l => l.StartsWith("screen: ")) == "screen: TipNewMachineArrived")
            {
                TouchUntil(186, 376, "screen: ChooseGameScreen");
            }
            Thread.Sleep(500);
        }

        /// <summary>Touches until a line containing one of the texts comes after the touch (a screen may take a moment to take touches).</summary>
        public void TouchUntil(int x, int y, params string[] texts)
        {
            for (int attempt = 0; attempt < 5; attempt++)
            {
                int mark = Output.Length;
                Touch(x, y);
                if (WaitForNew(mark, 4, texts) != null) return;
            }
            Assert.Fail("No \"" + string.Join("\" or \"", texts) + "\" after touching " + x + "," + y + ". Console:\n" + string.Join("\n", Output.TakeLast(40)));
        }

        /// <summary>The Back key until a line containing text comes after it.</summary>
        public void BackUntil(string text)
        {
            for (int attempt = 0; attempt < 3; attempt++)
            {
                int mark = Output.Length;
                Back();
                if (WaitForNew(mark, 4, text) != null) return;
            }
            Assert.Fail("No \"" + text + "\" after Back. Console:\n" + string.Join("\n", Output.TakeLast(40)));
        }

        /// <summary>Waits for a line after the first mark lines that contains one of the texts; gives it, or null.</summary>
        public string WaitForNew(int mark, int seconds, params string[] texts)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                string line = Output.Skip(mark).FirstOrDefault(l => texts.Any(l.Contains));
                if (line != null) return line;
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>A swipe to the left across the lobby: the next page of machines.</summary>
        public void NextPage()
        {
            // One quick stroke: a drag that outlasts the page's slide would turn a second page.
            Xdotool("mousemove --window " + Window + " 400 300 mousedown 1 sleep 0.03 mousemove --window " + Window + " 320 300 sleep 0.03 mousemove --window "
                + Window + " 240 300 sleep 0.03 mousemove --window " + Window + " 160 300 sleep 0.03 mouseup 1");
            Thread.Sleep(1500);
        }
    }
}
