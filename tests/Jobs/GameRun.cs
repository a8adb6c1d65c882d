namespace RallaVia.Tests.Jobs
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text.Json;
    using System.Threading;
    using Xunit;

    /// <summary>
    /// One run of the game as the README's start command makes it: the stand-in server, then the game through the
    /// Android launcher, driven as a user drives it (xdotool touches and keys on its window, answers on its console).
    /// What only some jobs need lives in GameRun.<Area>.cs beside it.
    /// </summary>
    public sealed partial class GameRun : IDisposable
    {
        public static readonly string Root = FindRoot();
        private static readonly string Bin = Path.Combine("bin", new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name, "net10.0");

        private Process server;
        private readonly Process game;
        private readonly List<string> output = new List<string>();
        private string window;

        public GameRun(string data = null)
        {
            Data = data ?? Directory.CreateTempSubdirectory("rallavia-run-").FullName;
            int httpPort = FreePort();
            server = Start("Server", "--http-port " + httpPort + " --state " + Path.Combine(Data, "server.json"), null);
            WaitFor("server ready", 60);
            game = Start("Launcher", "", new Dictionary<string, string>
            {
                { "http_proxy", "http://127.0.0.1:" + httpPort },
                { "XDG_DATA_HOME", Data },
                { "ALSOFT_DRIVERS", "null" },
            });
        }

        /// <summary>The folder of this run's stored state (the device's storage and the server's users).</summary>
        public string Data { get; }

        public string[] Output
        {
            get { lock (output) return output.ToArray(); }
        }

        /// <summary>Waits until a line of the server's or the game's console contains text; gives that line.</summary>
        public string WaitFor(string text, int seconds = 60)
        {
            return WaitForAfter(0, text, seconds);
        }

        /// <summary>The same among the lines from the index from on (e.g. Output.Length before a step).</summary>
        public string WaitForAfter(int from, string text, int seconds = 60)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                string line = Output.Skip(from).FirstOrDefault(l => l.Contains(text));
                if (line != null) return line;
                if (game != null && game.HasExited) break;
                Thread.Sleep(100);
            }
            Assert.Fail("No \"" + text + "\" within " + seconds + " s. Console:\n" + string.Join("\n", Output.TakeLast(40)));
            return null;
        }

        /// <summary>The stand-in server's saved state (its users, orders, jackpot pools), from GameRun.Data/server.json.</summary>
        public JsonElement ServerState()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return JsonDocument.Parse(File.ReadAllText(Path.Combine(Data, "server.json"))).RootElement;
                }
                catch (Exception) when (attempt < 20)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>The server's record of the player, when the player is its only user.</summary>
        public JsonElement Me()
        {
            return ServerState().GetProperty("Users").EnumerateObject().Single().Value;
        }

        /// <summary>
        /// A guest login with the daily bonus taken: on the new HomeScreen, once its loading pop (about 2 s, when
        /// touches do nothing and Back logs out) is gone.
        /// </summary>
        public void GuestHome()
        {
            WaitFor("screen: LoginScreen");
            Thread.Sleep(500);
            Touch(134, 258);
            WaitFor("screen: BonusScreen");
            Thread.Sleep(500);
            int from = Output.Length;
            Touch(163, 631);
            WaitForAfter(from, "screen: HomeScreen");
            Thread.Sleep(3000);
        }

        /// <summary>A touch at a point of the 480x800 screen.</summary>
        public void Touch(int x, int y)
        {
            Xdotool("mousemove --window " + Window + " " + x + " " + y);
            Xdotool("mousedown 1");
            Thread.Sleep(150);
            Xdotool("mouseup 1");
            Thread.Sleep(300);
        }

        /// <summary>The phone's Back key, which is Escape here.</summary>
        public void Back()
        {
            Xdotool("keydown --window " + Window + " Escape");
            Thread.Sleep(150);
            Xdotool("keyup --window " + Window + " Escape");
            Thread.Sleep(300);
        }

        /// <summary>An answer typed on the game's console.</summary>
        public void Answer(string line)
        {
            game.StandardInput.WriteLine(line);
            game.StandardInput.Flush();
        }

        public void Dispose()
        {
            foreach (Process process in new[] { game, server })
            {
                if (process != null && !process.HasExited)
                {
                    process.Kill(true);
                    process.WaitForExit(10000);
                }
            }
        }

        private string Window
        {
            get
            {
                if (window == null)
                {
                    window = Xdotool("search --sync --onlyvisible --pid " + game.Id).Split('\n', StringSplitOptions.RemoveEmptyEntries).Last();
                    Xdotool("windowfocus --sync " + window);
                }
                return window;
            }
        }

        private Process Start(string project, string arguments, Dictionary<string, string> environment)
        {
            string dll = Path.Combine(Root, "stubs", project, Bin, project + ".dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                UseShellExecute = false,
                WorkingDirectory = Data,
            };
            foreach (KeyValuePair<string, string> pair in environment ?? new Dictionary<string, string>())
            {
                info.Environment[pair.Key] = pair.Value;
            }
            Process process = Process.Start(info);
            DataReceivedEventHandler record = (sender, e) =>
            {
                if (e.Data != null) lock (output) output.Add(e.Data);
            };
            process.OutputDataReceived += record;
            process.ErrorDataReceived += record;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        private static string Xdotool(string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { RedirectStandardOutput = true, UseShellExecute = false }))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "RallaVia.slnx"))) dir = dir.Parent;
            return dir.FullName;
        }
    }
}
