/*
 * Checks StateManager's round trip through a named store: values set and saved by one instance are
 * read back by a new instance with the same name. StoredMachine follows the shape of a
 * [DataContract] state, so only its [DataMember] fields survive. Each test uses a unique store
 * name or folder, which keeps runs apart. The last test checks that Compress.Unzip writes archive
 * folders under Resource in isolated storage.
 */
namespace RallaVia.Tests.Framework
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Runtime.Serialization;
    using AEMobile.Android.GameFramework;
    using Microsoft.Xna.Framework;
    using Xunit;

    /// <summary>The shape of the game's stored [DataContract] states (Machine, GamePlayState).</summary>
    [DataContract]
    public class StoredMachine
    {
        [DataMember]
        public string name;
        [DataMember]
        public Vector2 curPosition;
        /// <summary>
        /// This field is not a data member, so it reads back as 0 whatever it held when saved.
        /// </summary>
        public int notStored;
    }

    public class StateTests
    {
        [Fact]
        public void SavedValues_AreReadBackByANewStore()
        {
            string name = "StateTests" + Guid.NewGuid().ToString("N");
            StateManager store = new StateManager(name);
            store.Set<List<StoredMachine>>("Machine", new List<StoredMachine> { new StoredMachine { name = "et", curPosition = new Vector2(1, 2), notStored = 7 } });
            MemoryStream image = new MemoryStream(new byte[] { 1, 2, 3 });
            // The position is left at the end, yet all three bytes come back, so the whole stream
            // is saved, not just the bytes after the position.
            image.Position = 3;
            store.Set<Stream>("pic", image);
            // A null value is still stored as a present key: Contains gives true and Get gives
            // null.
            store.Set<string>("fromPublicShare", null);
            store.Set("LaunchCount", 5);
            // The second StateManager reads what this Save wrote, so it must come after it.
            store.Save();

            StateManager read = new StateManager(name);
            StoredMachine machine = read.Get<List<StoredMachine>>("Machine")[0];
            Assert.Equal("et", machine.name);
            Assert.Equal(new Vector2(1, 2), machine.curPosition);
            Assert.Equal(0, machine.notStored);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)read.Get<Stream>("pic")).ToArray());
            Assert.True(read.Contains("fromPublicShare"));
            Assert.Null(read.Get<string>("fromPublicShare"));
            Assert.Equal(5, read.Get<int>("LaunchCount"));
        }

        [Fact]
        public void MissingKey_GivesTheDefault()
        {
            StateManager store = new StateManager("StateTests" + Guid.NewGuid().ToString("N"));
            Assert.False(store.Contains("LaunchCount"));
            // A missing key gives default(T): 0 for int and null for reference types such as lists
            // and streams.
            Assert.Equal(0, store.Get<int>("LaunchCount"));
            Assert.Null(store.Get<List<string>>("willsharelist"));
            Assert.Null(store.Get<Stream>("pic"));
        }

        [Fact]
        public void Unzip_PutsTheFoldersWhereLoadSyncReadsThem()
        {
            string machine = "m" + Guid.NewGuid().ToString("N");
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                using (Stream entry = archive.CreateEntry(machine + "/background1.xnb").Open())
                {
                    entry.Write(new byte[] { 9, 8 }, 0, 2);
                }
                // An entry ending in / is a folder with no file, and Unzip must still create it.
                archive.CreateEntry("icon_" + machine + "/");
            }

            // The second argument is the target folder under the isolated storage root, the place
            // the test name says LoadSync reads from.
            Compress.Unzip(zip.ToArray(), "Resource");

            string folder = Path.Combine(IsolatedStorageRoot.Path, "Resource");
            Assert.Equal(new byte[] { 9, 8 }, File.ReadAllBytes(Path.Combine(folder, machine, "background1.xnb")));
            Assert.True(Directory.Exists(Path.Combine(folder, "icon_" + machine)));
        }
    }
}
