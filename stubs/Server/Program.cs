// Stand-in for the game's servers: the SmartFox zone on TCP and the web hosts as an HTTP proxy, on 127.0.0.1.
// dotnet run --project stubs/Server -- [--port 9933] [--http-port 8080] [--state <file>] [--root <repository root>]
namespace Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Server.Game;

    internal static class Program
    {
        private static void Main(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2) options[args[i]] = args[i + 1];
            string value;
            int port = options.TryGetValue("--port", out value) ? int.Parse(value) : 9933;
            int httpPort = options.TryGetValue("--http-port", out value) ? int.Parse(value) : 8080;
            string state = options.TryGetValue("--state", out value) ? value : null;
            string root = options.TryGetValue("--root", out value) ? value : FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);

            Zone zone = new Zone();
            GameLogic logic = new GameLogic(zone, state);
            zone.Start(logic);
            zone.Listen(port);
            new HttpProxy(root, name => logic.Machines.Any(m => m.Name == name)).Listen(httpPort);
            Console.WriteLine("server ready sfs=" + port + " http=" + httpPort);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>The nearest folder at or above start that holds RallaVia/Assets.</summary>
        private static string FindRoot(string start)
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "RallaVia", "Assets"))) return dir.FullName;
            return null;
        }
    }
}
