namespace RallaVia.Tests.Jobs
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Text.Json;
    using System.Threading;
    using Xunit;

    /// <summary>The login jobs' own steps: the server stopped and started again, the game's end, its link to the server and the server's users.</summary>
    public sealed partial class GameRun
    {
        /// <summary>Stops the stand-in server, as a server going down does.</summary>
        public void StopServer()
        {
            server.Kill(true);
            server.WaitForExit(10000);
        }

        /// <summary>Starts the stand-in server again on the same ports and state file.</summary>
        public void StartServer()
        {
            int from = Output.Length;
            string arguments = server.StartInfo.Arguments;
            server = Start("Server", arguments.Substring(arguments.IndexOf(" --") + 1), null);
            WaitForAfter(from, "server ready");
        }

        /// <summary>Whether the game's process ends within the time given.</summary>
        public bool Ends(int seconds)
        {
            return game.WaitForExit(seconds * 1000);
        }

        /// <summary>The game's open connections to the SmartFox port.</summary>
        public int Connections
        {
            get
            {
                return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
                    .Count(c => c.RemoteEndPoint.Port == 9933 && c.State == TcpState.Established);
            }
        }

        /// <summary>Waits until the server's users meet the condition; gives them.</summary>
        public JsonElement[] UsersWhen(Func<JsonElement[], bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            JsonElement[] users = Users;
            while (!condition(users) && DateTime.UtcNow < end)
            {
                Thread.Sleep(200);
                users = Users;
            }
            return users;
        }

        /// <summary>The users in the server's state file.</summary>
        public JsonElement[] Users
        {
            get { return ServerState().GetProperty("Users").EnumerateObject().Select(u => u.Value).ToArray(); }
        }
    }
}
