namespace RallaVia.Tests.Jobs
{
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using Sfs2X.Entities.Data;
    using Sfs2X.Requests;

    /// <summary>The jackpot's steps: another player at a machine with stops of its choosing, and what the game's window shows.</summary>
    public sealed partial class GameRun
    {
        /// <summary>The share of a region of the game's window (480x800) drawn in the colour r,g,b.</summary>
        public double ShareOf(string color, int x, int y, int width, int height)
        {
            string shot = Path.Combine(Data, "shot.png");
            Run("import", "-window " + Window + " " + shot);
            string mean = Run("convert", shot + " -crop " + width + "x" + height + "+" + x + "+" + y + " +repage -fill black +opaque rgb(" + color
                + ") -fill white -opaque rgb(" + color + ") -format %[fx:mean] info:");
            return double.Parse(mean, CultureInfo.InvariantCulture);
        }

        private static string Run(string program, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { RedirectStandardOutput = true, UseShellExecute = false }))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        public sealed partial class Player
        {
            /// <summary>Leaves the lobby for a machine's room.</summary>
            public void Sit(string machine)
            {
                sfs.Send(new JoinRoomRequest(machine, "", sfs.LastJoinedRoom.Id, false));
                Pump(() => sfs.LastJoinedRoom.Name == machine, "the room " + machine);
            }

            /// <summary>Chips as the guess game's collect gives them.</summary>
            public void Collect(int chips)
            {
                ISFSObject p = SFSObject.NewInstance();
                p.PutUtfString("i", "guess-" + Id);
                p.PutInt("cp", chips);
                Ask("changeUserChips", p, "success");
            }

            /// <summary>A spin of bet (in hundreds) on lines, the reels stopping on the 9 stops given (spintest); gives the result.</summary>
            public ISFSObject Spin(int bet, int lines, params int[] stops)
            {
                ISFSObject p = SFSObject.NewInstance();
                p.PutInt("b", bet);
                p.PutInt("l", lines);
                p.PutIntArray("arry", stops);
                p.PutBool("s", false);
                replies.Clear();
                sfs.Send(new ExtensionRequest("spintest", p, sfs.LastJoinedRoom));
                ISFSObject result = null;
                Pump(() => (result = replies.Find(r => r.Key == "spintest").Value) != null, "spintest");
                return result;
            }
        }
    }
}
