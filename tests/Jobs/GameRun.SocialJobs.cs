namespace RallaVia.Tests.Jobs
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.Json;
    using System.Threading;
    using Sfs2X;
    using Sfs2X.Core;
    using Sfs2X.Entities.Data;
    using Sfs2X.Requests;
    using Xunit;

    /// <summary>The social jobs' steps: the server's users, and another player.</summary>
    public sealed partial class GameRun
    {
        /// <summary>Waits until the consoles hold a line with text count times.</summary>
        public void WaitForCount(string text, int count, int seconds = 30)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (Output.Count(l => l.Contains(text)) < count && DateTime.UtcNow < end) Thread.Sleep(100);
            Assert.True(Output.Count(l => l.Contains(text)) >= count, "No " + count + " x \"" + text + "\". Console:\n" + string.Join("\n", Output.TakeLast(40)));
        }

        /// <summary>A user of the stand-in server as its state file keeps it.</summary>
        public JsonElement ServerUser(long id)
        {
            return ServerState().GetProperty("Users").GetProperty(id.ToString());
        }

        /// <summary>Waits until the server's state file holds what the test looks for in one of its lists (Messages, Gifts, Orders).</summary>
        public void WaitForServer(string list, Func<JsonElement[], bool> done, string what)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            JsonElement[] items;
            do
            {
                Thread.Sleep(200);
                items = ServerState().GetProperty(list).EnumerateArray().ToArray();
            }
            while (!done(items) && DateTime.UtcNow < end);
            Assert.True(done(items), "The server shows no " + what + ": " + string.Join(", ", items));
        }

        /// <summary>The ids of the server's users other than those given.</summary>
        public long OtherUser(params long[] known)
        {
            return ServerState().GetProperty("Users").EnumerateObject().Select(p => long.Parse(p.Name)).Single(id => !known.Contains(id));
        }

        /// <summary>Another player: a SmartFox client logged in to the same server as a numeric user, in the lobby.</summary>
        public sealed partial class Player : IDisposable
        {
            private readonly SmartFox sfs = new SmartFox();
            private readonly List<KeyValuePair<string, ISFSObject>> replies = new List<KeyValuePair<string, ISFSObject>>();
            private bool joined;

            public Player(long id)
            {
                Id = id;
                sfs.AddEventListener(SFSEvent.CONNECTION, e =>
                {
                    ISFSObject p = SFSObject.NewInstance();
                    p.PutUtfString("t", "guest");
                    p.PutUtfString("d", "player-" + id);
                    p.PutBool("b", false);
                    sfs.Send(new LoginRequest(id.ToString(), "", "SlotMachineOnline", p));
                });
                sfs.AddEventListener(SFSEvent.LOGIN, e => sfs.Send(new JoinRoomRequest("The Lobby", null, -1, false)));
                sfs.AddEventListener(SFSEvent.ROOM_JOIN, e => joined = true);
                sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e =>
                    replies.Add(new KeyValuePair<string, ISFSObject>((string)e.Params["cmd"], (ISFSObject)e.Params["params"])));
                sfs.Connect("127.0.0.1", 9933);
                Pump(() => joined, "the lobby");
            }

            public long Id { get; }

            /// <summary>Sends an extension request as the game does and gives the first reply cmd that matches.</summary>
            public ISFSObject Ask(string cmd, ISFSObject p, string reply = null, Func<ISFSObject, bool> match = null)
            {
                replies.Clear();
                sfs.Send(new ExtensionRequest(cmd, p));
                ISFSObject found = null;
                Pump(() => (found = replies.Where(r => r.Key == (reply ?? cmd) && (match == null || match(r.Value))).Select(r => r.Value).FirstOrDefault()) != null, reply ?? cmd);
                return found;
            }

            /// <summary>Waits until the user in the lobby shows the variable's value, as every client in the room sees it.</summary>
            public void WaitForVariable(long userId, string name, string value)
            {
                Pump(() =>
                {
                    Sfs2X.Entities.User user = sfs.LastJoinedRoom.GetUserByName(userId.ToString());
                    return user != null && user.GetVariable(name) != null && user.GetVariable(name).Value.ToString() == value;
                }, name + " = " + value + " of user " + userId);
            }

            private void Pump(Func<bool> done, string what)
            {
                DateTime end = DateTime.UtcNow.AddSeconds(20);
                while (!done())
                {
                    Assert.True(DateTime.UtcNow < end, "The player got no " + what);
                    Thread.Sleep(50);
                    sfs.ProcessEvents(TimeSpan.Zero);
                }
            }

            public void Dispose()
            {
                sfs.Disconnect();
            }
        }
    }
}
