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
        /// <summary>The user turns to another window (the console, a page the game opened) and back: the game's window loses and regains the focus.</summary>
        public void LeaveAndReturn()
        {
            string root = Xdotool("search --maxdepth 0 --name \"\"").Trim();
            Xdotool("windowfocus --sync " + root);
            Thread.Sleep(300);
            Xdotool("windowfocus --sync " + Window);
        }
    }
}
