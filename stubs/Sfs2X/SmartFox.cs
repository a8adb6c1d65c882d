// Stand-in for the SmartFox 2X client (Sfs2X.SmartFox): a TCP connection to the stand-in server; a network thread
// queues what arrives and ProcessEvents applies it and raises the events on the calling (game) thread.
namespace Sfs2X
{
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Sockets;
    using System.Threading;
    using Sfs2X.Core;
    using Sfs2X.Entities;
    using Sfs2X.Entities.Data;
    using Sfs2X.Entities.Managers;
    using Sfs2X.Entities.Variables;
    using Sfs2X.Logging;
    using Sfs2X.Protocol;
    using Sfs2X.Requests;

    public class SmartFox
    {
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private readonly Dictionary<LogLevel, EventListenerDelegate> logListeners = new Dictionary<LogLevel, EventListenerDelegate>();
        private readonly ConcurrentQueue<ISFSObject> inbox = new ConcurrentQueue<ISFSObject>();
        private readonly object connectionLock = new object();
        private Connection connection;

        public SmartFox()
        {
            Log = new Logger((level, text) =>
            {
                ISFSObject message = Internal("$log");
                message.PutInt("level", (int)level);
                message.PutUtfString("m", text);
                inbox.Enqueue(message);
            });
            RoomManager = new SFSRoomManager();
            UserManager = new SFSUserManager();
            BuddyManager = new SFSBuddyManager();
        }

        public Logger Log { get; private set; }
        public SFSRoomManager RoomManager { get; private set; }
        public SFSUserManager UserManager { get; private set; }
        public SFSBuddyManager BuddyManager { get; private set; }
        public string CurrentZone { get; private set; }
        public User MySelf { get; private set; }
        public Room LastJoinedRoom { get; private set; }
        public List<Room> RoomList { get { return RoomManager.GetRoomList(); } }
        public List<Room> JoinedRooms { get { return RoomManager.GetJoinedRooms(); } }

        public bool IsConnected
        {
            get { lock (connectionLock) return connection != null && connection.Open; }
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate existing;
            listeners.TryGetValue(eventType, out existing);
            listeners[eventType] = existing + listener;
        }

        public void AddLogListener(LogLevel level, EventListenerDelegate listener)
        {
            EventListenerDelegate existing;
            logListeners.TryGetValue(level, out existing);
            logListeners[level] = existing + listener;
        }

        /// <summary>Connects on a background thread; CONNECTION tells the outcome (success true or false).</summary>
        public void Connect(string host, int port)
        {
            Connection next;
            lock (connectionLock)
            {
                if (connection != null && !connection.Closed)
                {
                    Log.Warn("Already connected or connecting");
                    return;
                }
                connection = next = new Connection(this);
            }
            Log.Info("Connecting to " + host + ":" + port);
            Thread thread = new Thread(() => next.Run(host, port)) { IsBackground = true, Name = "Sfs2X network" };
            thread.Start();
        }

        public void Disconnect()
        {
            Connection current;
            lock (connectionLock) current = connection;
            if (current != null && current.Close()) Lost("manual");
        }

        public void Send(IRequest request)
        {
            Connection current;
            lock (connectionLock) current = connection;
            if (current == null || !current.Open)
            {
                Log.Warn("Not connected: request dropped");
                return;
            }
            current.Send(((BaseRequest)request).ToMessage());
        }

        /// <summary>Applies what the server sent and raises the events, on the calling thread. The time budget is not used.</summary>
        public void ProcessEvents(TimeSpan budget)
        {
            // Events here are always queued until this call; the real client raises them directly
            // on its own threads when ThreadSafeMode is off.
            int count = inbox.Count;
            ISFSObject message;
            while (count-- > 0 && inbox.TryDequeue(out message)) Apply(message);
        }

        private static ISFSObject Internal(string command)
        {
            ISFSObject message = SFSObject.NewInstance();
            message.PutUtfString("c", command);
            return message;
        }

        private void Lost(string reason)
        {
            ISFSObject message = Internal("$lost");
            message.PutUtfString("reason", reason);
            inbox.Enqueue(message);
        }

        private void Dispatch(string type, Hashtable args)
        {
            EventListenerDelegate listener;
            if (listeners.TryGetValue(type, out listener) && listener != null)
                listener(type.StartsWith("buddy") ? new SFSBuddyEvent(type, args) : new SFSEvent(type, args));
        }

        private void Apply(ISFSObject m)
        {
            Room room = m.ContainsKey("r") ? RoomManager.GetRoomById(m.GetInt("r")) : null;
            User user;
            switch (m.GetUtfString("c"))
            {
                case "$log":
                    EventListenerDelegate logListener;
                    if (logListeners.TryGetValue((LogLevel)m.GetInt("level"), out logListener) && logListener != null)
                        logListener(new BaseEvent("logMessage", new Hashtable { { "message", m.GetUtfString("m") } }));
                    break;
                case "$connect":
                    Dispatch(SFSEvent.CONNECTION, new Hashtable { { "success", m.GetBool("ok") }, { "errorMessage", m.GetUtfString("e") } });
                    break;
                case "$lost":
                    Reset();
                    Dispatch(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", m.GetUtfString("reason") } });
                    break;
                case "login":
                    if (!m.GetBool("ok"))
                    {
                        Dispatch(SFSEvent.LOGIN_ERROR, new Hashtable { { "errorMessage", m.GetUtfString("e") } });
                        break;
                    }
                    Reset();
                    CurrentZone = m.GetUtfString("z");
                    MySelf = ReadUser(m.GetSFSObject("me"), true);
                    ISFSArray rooms = m.GetSFSArray("rl");
                    for (int i = 0; i < rooms.Count; i++) ReadRoom(rooms.GetSFSObject(i));
                    Dispatch(SFSEvent.LOGIN, new Hashtable { { "user", MySelf }, { "zone", CurrentZone }, { "data", m.GetSFSObject("d") } });
                    break;
                case "logout":
                    Reset();
                    Dispatch(SFSEvent.LOGOUT, new Hashtable());
                    break;
                case "join":
                    room = ReadRoom(m.GetSFSObject("room"));
                    room.IsJoined = true;
                    room.UserList.Clear();
                    ISFSArray users = m.GetSFSArray("ul");
                    for (int i = 0; i < users.Count; i++) room.UserList.Add(ReadUser(users.GetSFSObject(i), false));
                    LastJoinedRoom = room;
                    Dispatch(SFSEvent.ROOM_JOIN, new Hashtable { { "room", room } });
                    break;
                case "joinerr":
                    Dispatch(SFSEvent.ROOM_JOIN_ERROR, new Hashtable { { "errorMessage", m.GetUtfString("e") } });
                    break;
                case "uenter":
                    user = ReadUser(m.GetSFSObject("user"), false);
                    if (room != null && !room.UserList.Contains(user)) room.UserList.Add(user);
                    Dispatch(SFSEvent.USER_ENTER_ROOM, new Hashtable { { "user", user }, { "room", room } });
                    break;
                case "uexit":
                    user = UserManager.GetUserById(m.GetInt("u"));
                    if (room != null)
                    {
                        room.UserList.Remove(user);
                        if (user == MySelf) LeftRoom(room);
                    }
                    if (user != null && user != MySelf && !JoinedRooms.Exists(r => r.UserList.Contains(user))) UserManager.RemoveUser(user);
                    Dispatch(SFSEvent.USER_EXIT_ROOM, new Hashtable { { "user", user }, { "room", room } });
                    break;
                case "uvars":
                    user = UserManager.GetUserById(m.GetInt("u"));
                    if (user == null) break;
                    Dispatch(SFSEvent.USER_VARIABLES_UPDATE, new Hashtable { { "user", user }, { "changedVars", SetVariables(user.variables, m.GetSFSObject("v")) } });
                    break;
                case "rvars":
                    if (room == null) break;
                    Dispatch(SFSEvent.ROOM_VARIABLES_UPDATE, new Hashtable { { "room", room }, { "changedVars", SetVariables(room.variables, m.GetSFSObject("v")) } });
                    break;
                case "pubmsg":
                    Dispatch(SFSEvent.PUBLIC_MESSAGE, new Hashtable {
                        { "room", room }, { "sender", UserManager.GetUserById(m.GetInt("u")) }, { "message", m.GetUtfString("m") }, { "data", m.GetSFSObject("d") } });
                    break;
                // Replaces the buddy list without raising any event; the real client raises
                // BUDDY_LIST_INIT once its buddy list is loaded.
                case "buddies":
                    BuddyManager.Clear();
                    ReadBuddies(m.GetSFSArray("b"), false);
                    break;
                case "buddy":
                    ReadBuddies(m.GetSFSArray("b"), true);
                    break;
                case "ext":
                    Dispatch(SFSEvent.EXTENSION_RESPONSE, new Hashtable { { "cmd", m.GetUtfString("cmd") }, { "params", m.GetSFSObject("d") } });
                    break;
            }
        }

        private void Reset()
        {
            CurrentZone = null;
            MySelf = null;
            LastJoinedRoom = null;
            RoomManager.Clear();
            UserManager.Clear();
            BuddyManager.Clear();
        }

        private void LeftRoom(Room room)
        {
            room.IsJoined = false;
            room.UserList.Clear();
            if (LastJoinedRoom == room)
            {
                List<Room> joined = JoinedRooms;
                LastJoinedRoom = joined.Count > 0 ? joined[joined.Count - 1] : null;
            }
        }

        /// <summary>Reads a room {i, n, g, pw, v}; a room already known keeps its identity and gets the new variables.</summary>
        private Room ReadRoom(ISFSObject o)
        {
            Room room = RoomManager.GetRoomById(o.GetInt("i"));
            if (room == null)
            {
                room = new Room(o.GetInt("i"), o.GetUtfString("n"), o.GetUtfString("g"), o.GetBool("pw"));
                RoomManager.AddRoom(room);
            }
            SetVariables(room.variables, o.GetSFSObject("v"));
            return room;
        }

        /// <summary>Reads a user {i, n, v}; a user already known keeps its identity (MySelf stays MySelf).</summary>
        private User ReadUser(ISFSObject o, bool isItMe)
        {
            User user = UserManager.GetUserById(o.GetInt("i"));
            if (user == null)
            {
                user = new User(o.GetInt("i"), o.GetUtfString("n"), isItMe);
                UserManager.AddUser(user);
            }
            SetVariables(user.variables, o.GetSFSObject("v"));
            return user;
        }

        /// <summary>Reads buddies {n, nn, o, v} into the buddy list; news of a buddy raises its online state and variables updates.</summary>
        private void ReadBuddies(ISFSArray list, bool news)
        {
            for (int i = 0; i < list.Count; i++)
            {
                ISFSObject o = list.GetSFSObject(i);
                Buddy buddy = BuddyManager.GetBuddyByName(o.GetUtfString("n"));
                if (buddy == null)
                {
                    buddy = new Buddy { Name = o.GetUtfString("n") };
                    BuddyManager.AddBuddy(buddy);
                }
                bool wasOnline = buddy.IsOnline;
                buddy.NickName = o.GetUtfString("nn");
                buddy.IsOnline = o.GetBool("o");
                List<string> changed = new List<string>((string[])SetVariables(buddy.variables, o.GetSFSObject("v")).ToArray(typeof(string)));
                // isItMe is always false in this stub; the real client sets it true when the
                // update concerns the current user's own buddy state.
                if (news && buddy.IsOnline != wasOnline)
                    Dispatch(SFSBuddyEvent.BUDDY_ONLINE_STATE_UPDATE, new Hashtable { { "buddy", buddy }, { "isItMe", false } });
                if (news && changed.Count > 0)
                    Dispatch(SFSBuddyEvent.BUDDY_VARIABLES_UPDATE, new Hashtable { { "buddy", buddy }, { "isItMe", false }, { "changedVars", changed } });
            }
        }

        /// <summary>Sets the variables (a null value removes one) and returns the names that changed.</summary>
        private static ArrayList SetVariables(Dictionary<string, UserVariable> variables, ISFSObject values)
        {
            ArrayList changed = new ArrayList();
            if (values == null) return changed;
            SFSObject data = (SFSObject)values;
            foreach (KeyValuePair<string, object> pair in data.data)
            {
                if (pair.Value == null) variables.Remove(pair.Key);
                else variables[pair.Key] = new UserVariable(pair.Key, pair.Value);
                changed.Add(pair.Key);
            }
            return changed;
        }

        /// <summary>One TCP connection: its reader thread queues each message until the connection closes.</summary>
        private sealed class Connection
        {
            private readonly SmartFox owner;
            private readonly object writeLock = new object();
            private TcpClient client;
            private Stream stream;

            public Connection(SmartFox owner) { this.owner = owner; }

            public volatile bool Open;
            public volatile bool Closed;

            public void Run(string host, int port)
            {
                ISFSObject result = Internal("$connect");
                try
                {
                    client = new TcpClient();
                    client.NoDelay = true;
                    client.Connect(host, port);
                    stream = client.GetStream();
                    Open = !Closed;
                }
                catch (Exception ex)
                {
                    result.PutUtfString("e", ex.Message);
                    Closed = true;
                }
                result.PutBool("ok", Open);
                owner.inbox.Enqueue(result);
                if (!Open) return;
                owner.Log.Info("Connected to " + host + ":" + port);

                try
                {
                    ISFSObject message;
                    while ((message = WireCodec.Read(stream)) != null) Queue(message);
                }
                catch (Exception ex)
                {
                    owner.Log.Debug("Connection read ended: " + ex.Message);
                }
                if (Close()) owner.Lost("unknown");
            }

            private void Queue(ISFSObject message)
            {
                lock (writeLock) if (!Closed) owner.inbox.Enqueue(message);
            }

            public void Send(ISFSObject message)
            {
                try
                {
                    lock (writeLock) WireCodec.Write(stream, message);
                }
                catch (Exception ex)
                {
                    owner.Log.Warn("Send failed: " + ex.Message);
                    if (Close()) owner.Lost("unknown");
                }
            }

            /// <summary>Closes the connection; true for the call that closed it.</summary>
            public bool Close()
            {
                lock (writeLock)
                {
                    if (Closed && !Open) return false;
                    bool wasOpen = Open;
                    Closed = true;
                    Open = false;
                    if (client != null) client.Close();
                    return wasOpen;
                }
            }
        }
    }
}
