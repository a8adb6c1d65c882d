// Stand-in for the SmartFoxServer 2X zone "SlotMachineOnline": TCP sessions, users, rooms and variables; login and
// every extension request go to the game rules (GameLogic).
namespace Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using Server.Game;
    using Sfs2X.Entities.Data;
    using Sfs2X.Protocol;

    internal sealed class Zone : IZone
    {
        public const string ZoneName = "SlotMachineOnline";

        private readonly object gate = new object();
        private readonly List<ZoneRoom> rooms = new List<ZoneRoom>();
        private readonly Dictionary<long, ZoneUser> users = new Dictionary<long, ZoneUser>();
        private int nextUserId;

        public GameLogic Logic { get; private set; }

        /// <summary>Creates the rooms: the lobby, "android", and one per machine (variable j on the jackpot machines).</summary>
        public void Start(GameLogic logic)
        {
            Logic = logic;
            AddRoom("The Lobby");
            AddRoom("android");
            foreach (MachineInfo machine in logic.Machines)
            {
                ZoneRoom room = AddRoom(machine.Name);
                if (machine.HasJackpot) room.Variables["j"] = logic.Jackpot(machine.Name);
            }
        }

        private ZoneRoom AddRoom(string name)
        {
            ZoneRoom room = new ZoneRoom { Id = rooms.Count + 1, Name = name };
            rooms.Add(room);
            return room;
        }

        public void Listen(int port)
        {
            // Like the HTTP side, this stub accepts connections only on the loopback address, so
            // clients on other machines cannot reach it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    Session session = new Session(listener.AcceptTcpClient());
                    new Thread(() => Serve(session)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(Session session)
        {
            try
            {
                ISFSObject message;
                while ((message = WireCodec.Read(session.Stream)) != null)
                {
                    lock (gate)
                    {
                        try { Handle(session, message); }
                        catch (Exception ex) { Console.Error.WriteLine("request " + message.GetUtfString("c") + " failed: " + ex); }
                    }
                }
            }
            catch (Exception) { }
            session.Close();
            lock (gate)
            {
                try { if (session.User != null) RemoveUser(session.User); }
                catch (Exception ex) { Console.Error.WriteLine("disconnect failed: " + ex); }
            }
        }

        private void Handle(Session session, ISFSObject m)
        {
            string command = m.GetUtfString("c");
            if (command == "login")
            {
                Login(session, m);
                return;
            }
            ZoneUser user = session.User;
            if (user == null) return;
            ZoneRoom room = m.ContainsKey("r") ? rooms.Find(r => r.Id == m.GetInt("r")) : null;
            // A request whose command is not one of these cases gets no reply at all.
            switch (command)
            {
                case "logout":
                    RemoveUser(user);
                    session.Send(Message("logout"));
                    break;
                case "join":
                    Join(user, m);
                    break;
                case "leave":
                    if (room != null) Leave(user, room);
                    break;
                case "pubmsg":
                    if (room == null || !room.Users.Contains(user)) break;
                    ISFSObject chat = Message("pubmsg");
                    chat.PutInt("r", room.Id);
                    chat.PutInt("u", user.Id);
                    chat.PutUtfString("m", m.GetUtfString("m"));
                    chat.PutSFSObject("d", m.GetSFSObject("d"));
                    foreach (ZoneUser other in room.Users) other.Session.Send(chat);
                    break;
                case "ext":
                    Logic.Handle(user.UserId, m.GetUtfString("cmd"), m.GetSFSObject("d"), room == null ? null : room.Name);
                    break;
            }
        }

        private void Login(Session session, ISFSObject m)
        {
            long userId = 0;
            string name = m.GetUtfString("u");
            // A login here needs the user name to be a positive numeric user id; any other name is
            // refused before the game rules see the request.
            string error = session.User != null ? "Already logged in"
                : m.GetUtfString("z") != ZoneName ? "Zone does not exist: " + m.GetUtfString("z")
                : !long.TryParse(name, out userId) || userId <= 0 ? "The user name must be a numeric user id: " + name
                : null;
            ISFSObject p = null;
            if (error == null)
            {
                ZoneUser old;
                if (users.TryGetValue(userId, out old))
                {
                    old.Session.Close();
                    RemoveUser(old);
                }
                try { p = Logic.Login(userId, m.GetSFSObject("d")); }
                catch (Exception ex) { error = ex.Message; }
            }
            ISFSObject reply = Message("login");
            reply.PutBool("ok", error == null);
            if (error != null)
            {
                reply.PutUtfString("e", error);
                session.Send(reply);
                return;
            }
            ZoneUser user = new ZoneUser { Id = ++nextUserId, UserId = userId, Name = name, Session = session };
            users[userId] = user;
            session.User = user;
            reply.PutUtfString("z", ZoneName);
            reply.PutSFSObject("me", Describe(user));
            ISFSArray list = SFSArray.NewInstance();
            foreach (ZoneRoom room in rooms) list.AddSFSObject(Describe(room));
            reply.PutSFSArray("rl", list);
            reply.PutSFSObject("d", p ?? SFSObject.NewInstance());
            session.Send(reply);
            Logic.AfterLogin(userId);
        }

        private void Join(ZoneUser user, ISFSObject m)
        {
            ZoneRoom room = m.ContainsKey("id") ? rooms.Find(r => r.Id == m.GetInt("id")) : rooms.Find(r => r.Name == m.GetUtfString("n"));
            string error = room == null ? "Room not found: " + (m.ContainsKey("id") ? m.GetInt("id").ToString() : m.GetUtfString("n"))
                : room.Users.Contains(user) ? "Already joined in room " + room.Name
                : null;
            if (error != null)
            {
                ISFSObject reply = Message("joinerr");
                reply.PutUtfString("e", error);
                user.Session.Send(reply);
                return;
            }
            ZoneRoom toLeave = rooms.Find(r => r.Id == m.GetInt("leave"));
            if (m.GetInt("leave") >= 0 && toLeave != null) Leave(user, toLeave);

            ISFSObject enter = Message("uenter");
            enter.PutInt("r", room.Id);
            enter.PutSFSObject("user", Describe(user));
            foreach (ZoneUser other in room.Users) other.Session.Send(enter);
            room.Users.Add(user);

            ISFSObject joined = Message("join");
            joined.PutSFSObject("room", Describe(room));
            ISFSArray list = SFSArray.NewInstance();
            foreach (ZoneUser member in room.Users) list.AddSFSObject(Describe(member));
            joined.PutSFSArray("ul", list);
            user.Session.Send(joined);
        }

        private void Leave(ZoneUser user, ZoneRoom room)
        {
            if (!room.Users.Contains(user)) return;
            ISFSObject exit = Message("uexit");
            exit.PutInt("r", room.Id);
            exit.PutInt("u", user.Id);
            foreach (ZoneUser member in room.Users) member.Session.Send(exit);
            room.Users.Remove(user);
        }

        private void RemoveUser(ZoneUser user)
        {
            foreach (ZoneRoom room in rooms.Where(r => r.Users.Contains(user)).ToList()) Leave(user, room);
            users.Remove(user.UserId);
            user.Session.User = null;
            Logic.Logout(user.UserId);
        }

        private static ISFSObject Message(string command)
        {
            ISFSObject message = SFSObject.NewInstance();
            message.PutUtfString("c", command);
            return message;
        }

        private static ISFSObject Describe(ZoneUser user)
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutInt("i", user.Id);
            o.PutUtfString("n", user.Name);
            o.PutSFSObject("v", Variables(user.Variables));
            return o;
        }

        private static ISFSObject Describe(ZoneRoom room)
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutInt("i", room.Id);
            o.PutUtfString("n", room.Name);
            o.PutUtfString("g", "default");
            o.PutBool("pw", false);
            o.PutSFSObject("v", Variables(room.Variables));
            return o;
        }

        /// <summary>Variables as a typed object; a null value tells the client to remove the variable.</summary>
        private static ISFSObject Variables(IEnumerable<KeyValuePair<string, object>> variables)
        {
            ISFSObject o = SFSObject.NewInstance();
            foreach (KeyValuePair<string, object> pair in variables)
            {
                switch (pair.Value)
                {
                    case null: o.PutUtfString(pair.Key, null); break;
                    case bool b: o.PutBool(pair.Key, b); break;
                    case int i: o.PutInt(pair.Key, i); break;
                    case long l: o.PutLong(pair.Key, l); break;
                    case double d: o.PutDouble(pair.Key, d); break;
                    case string s: o.PutUtfString(pair.Key, s); break;
                    default: throw new ArgumentException("variable " + pair.Key + " has an unsupported type " + pair.Value.GetType());
                }
            }
            return o;
        }

        private static void Apply(Dictionary<string, object> variables, IEnumerable<KeyValuePair<string, object>> changes)
        {
            foreach (KeyValuePair<string, object> pair in changes)
            {
                if (pair.Value == null) variables.Remove(pair.Key);
                else variables[pair.Key] = pair.Value;
            }
        }

        public void Send(long userId, string cmd, ISFSObject parameters)
        {
            lock (gate)
            {
                ZoneUser user;
                if (users.TryGetValue(userId, out user)) user.Session.Send(Extension(cmd, parameters));
            }
        }

        public void SendToRoom(string roomName, string cmd, ISFSObject parameters)
        {
            lock (gate)
            {
                ZoneRoom room = rooms.Find(r => r.Name == roomName);
                if (room == null) return;
                ISFSObject message = Extension(cmd, parameters);
                foreach (ZoneUser user in room.Users) user.Session.Send(message);
            }
        }

        private static ISFSObject Extension(string cmd, ISFSObject parameters)
        {
            ISFSObject message = Message("ext");
            message.PutUtfString("cmd", cmd);
            message.PutSFSObject("d", parameters ?? SFSObject.NewInstance());
            return message;
        }

        /// <summary>Sets the variables and tells the user and every user who shares a room with the user.</summary>
        public void SetUserVariables(long userId, IDictionary<string, object> variables)
        {
            lock (gate)
            {
                ZoneUser user;
                if (!users.TryGetValue(userId, out user)) return;
                Apply(user.Variables, variables);
                ISFSObject message = Message("uvars");
                message.PutInt("u", user.Id);
                message.PutSFSObject("v", Variables(variables));
                HashSet<ZoneUser> audience = new HashSet<ZoneUser> { user };
                foreach (ZoneRoom room in rooms.Where(r => r.Users.Contains(user))) audience.UnionWith(room.Users);
                foreach (ZoneUser member in audience) member.Session.Send(message);
            }
        }

        public void SetRoomVariable(string roomName, string name, object value)
        {
            lock (gate)
            {
                ZoneRoom room = rooms.Find(r => r.Name == roomName);
                if (room == null) return;
                KeyValuePair<string, object>[] change = { new KeyValuePair<string, object>(name, value) };
                Apply(room.Variables, change);
                ISFSObject message = Message("rvars");
                message.PutInt("r", room.Id);
                message.PutSFSObject("v", Variables(change));
                foreach (ZoneUser user in room.Users) user.Session.Send(message);
            }
        }

        public void SendBuddies(long userId, ISFSArray buddies, bool wholeList)
        {
            lock (gate)
            {
                ZoneUser user;
                if (!users.TryGetValue(userId, out user)) return;
                for (int i = 0; i < buddies.Count; i++)
                    buddies.GetSFSObject(i).PutBool("o", users.ContainsKey(long.Parse(buddies.GetSFSObject(i).GetUtfString("n"))));
                ISFSObject message = Message(wholeList ? "buddies" : "buddy");
                message.PutSFSArray("b", buddies);
                user.Session.Send(message);
            }
        }

        public bool IsOnline(long userId)
        {
            lock (gate) return users.ContainsKey(userId);
        }

        public IEnumerable<long> UsersInRoom(string roomName)
        {
            lock (gate)
            {
                ZoneRoom room = rooms.Find(r => r.Name == roomName);
                return room == null ? new List<long>() : room.Users.Select(u => u.UserId).ToList();
            }
        }

        private sealed class ZoneRoom
        {
            public int Id;
            public string Name;
            public readonly Dictionary<string, object> Variables = new Dictionary<string, object>();
            public readonly List<ZoneUser> Users = new List<ZoneUser>();
        }

        private sealed class ZoneUser
        {
            public int Id;
            public long UserId;
            public string Name;
            public Session Session;
            public readonly Dictionary<string, object> Variables = new Dictionary<string, object>();
        }

        /// <summary>One client's TCP connection.</summary>
        private sealed class Session
        {
            private readonly TcpClient client;
            private readonly object writeLock = new object();

            public Session(TcpClient client)
            {
                this.client = client;
                client.NoDelay = true;
                Stream = client.GetStream();
            }

            public readonly System.IO.Stream Stream;
            public ZoneUser User;

            public void Send(ISFSObject message)
            {
                lock (writeLock)
                {
                    try { WireCodec.Write(Stream, message); }
                    catch (Exception) { client.Close(); }
                }
            }

            public void Close() { client.Close(); }
        }
    }
}
