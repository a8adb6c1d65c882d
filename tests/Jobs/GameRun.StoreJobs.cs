namespace RallaVia.Tests.Jobs
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text.Json;
    using System.Threading;
    using Xunit;

    /// <summary>Steps of the store jobs (guess big or small, store, VIP, rate and like).</summary>
    public sealed partial class GameRun
    {
        /// <summary>Guest login, the daily bonus taken: the user is on a new HomeScreen, once its 2 s loading pop is gone.</summary>
        public void GuestOnHome()
        {
            WaitFor("screen: LoginScreen");
            Thread.Sleep(500);
            Touch(134, 258);
            WaitFor("screen: BonusScreen");
            int mark = Output.Length;
            Touch(163, 632);
            WaitForAfter(mark, "screen: HomeScreen");
            Thread.Sleep(2500);
        }

        /// <summary>The user turns to another window (the console, a page the game opened) and back: the game's window loses and regains the focus.</summary>
        public void LeaveAndReturn()
        {
            string root = Xdotool("search --maxdepth 0 --name \"\"").Trim();
            Xdotool("windowfocus --sync " + root);
            Thread.Sleep(300);
            Xdotool("windowfocus --sync " + Window);
        }

        /// <summary>The user as the stand-in server holds it (one user per run).</summary>
        public JsonElement ServerUser()
        {
            for (int tries = 0; ; tries++)
            {
                try
                {
                    using (JsonDocument state = JsonDocument.Parse(File.ReadAllText(Path.Combine(Data, "server.json"))))
                    {
                        return state.RootElement.GetProperty("Users").EnumerateObject().Single().Value.Clone();
                    }
                }
                catch (Exception e) when ((e is IOException || e is JsonException) && tries < 20)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
