namespace RallaVia.Tests.Jobs
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Xunit;

    /// <summary>The steps of the share, settings, help and more-games jobs: the device's stored files.</summary>
    public sealed partial class GameRun
    {
        /// <summary>Whether the game has closed within the time given.</summary>
        public bool Exited(int seconds)
        {
            return game.WaitForExit(seconds * 1000);
        }

        /// <summary>A file of the game's isolated storage (under XDG_DATA_HOME = Data), or null.</summary>
        public string StoredFile(string name)
        {
            return Directory.EnumerateFiles(Data, name, SearchOption.AllDirectories).FirstOrDefault(f => f.Contains("IsolatedStorage"));
        }

        /// <summary>The values of one of the game's StateManager stores as saved on the device: key to its serialised text.</summary>
        public Dictionary<string, string> StoredState(string store)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(StoredFile(store + ".dat"))))
            {
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    string key = reader.ReadString();
                    reader.ReadString();
                    values[key] = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
                }
            }
            return values;
        }
    }
}
