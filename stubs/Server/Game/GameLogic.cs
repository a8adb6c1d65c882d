// Stand-in game server: the game rules, the users' state and the answer to every ExtensionRequest the client sends.
namespace Server.Game
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using Sfs2X.Entities.Data;

    public sealed class MachineInfo
    {
        public string Name;
        public bool HasJackpot;
    }

    public sealed partial class GameLogic
    {
        private const int AppId = 90;
        private const long StartChips = 20000;
        // The daily bonus by consecutive day, as BonusScreen shows it (guest, Facebook).
        private static readonly int[] GuestBonus = { 50000, 60000, 80000, 100000, 120000, 140000, 150000 };
        private static readonly int[] FacebookBonus = { 55000, 65000, 90000, 110000, 130000, 150000, 170000 };
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip
        };

        private readonly IZone zone;
        private readonly string stateFile;
        private readonly object sync = new object();
        private readonly Random random = new Random();
        private readonly State state;
        // What a call sends, queued under the lock and handed to the zone after it is released.
        private List<Action> outbox;

        public GameLogic(IZone zone, string stateFile)
        {
            this.zone = zone;
            this.stateFile = stateFile;
            state = stateFile != null && File.Exists(stateFile)
                ? JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile), Json) : new State();
            string data = Path.GetDirectoryName(FindUp(Path.Combine("Data", "machines.json")));
            machines = JsonSerializer.Deserialize<List<MachineData>>(File.ReadAllText(Path.Combine(data, "machines.json")), Json);
            gifts = JsonSerializer.Deserialize<List<GiftCategory>>(File.ReadAllText(Path.Combine(data, "gifts.json")), Json);
            Machines = machines.Select(m => new MachineInfo { Name = m.Name, HasJackpot = m.Jackpot }).ToList();
        }

        public IReadOnlyList<MachineInfo> Machines { get; private set; }

        public long Jackpot(string machineRoom)
        {
            lock (sync) return Pool(machineRoom);
        }

        public ISFSObject Login(long userId, ISFSObject loginParams)
        {
            ISFSObject p = SFSObject.NewInstance();
            Run(delegate
            {
                UserState u;
                if (!state.Users.TryGetValue(userId, out u))
                {
                    u = new UserState { Id = userId, Name = userId.ToString(), Icon = (userId % 10 + 1).ToString() };
                    state.Users[userId] = u;
                }
                u.Device = loginParams.GetUtfString("d") ?? u.Device;
                u.Facebook = loginParams.GetUtfString("t") == "facebook";
                string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
                if (u.LastDay != today)
                {
                    u.Days++;
                    u.LastDay = today;
                }
                if (loginParams.GetBool("b") && u.LastBonusDay != today)
                {
                    bool inRow = u.LastBonusDay == DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd");
                    u.BonusDay = inRow ? Math.Min(u.BonusDay + 1, 7) : 1;
                    u.LastBonusDay = today;
                    u.Chips += (u.Facebook ? FacebookBonus : GuestBonus)[u.BonusDay - 1];
                    u.PendingBonus = u.BonusDay;
                }
                p.PutBool("b", u.Named);
            });
            return p;
        }

        public void AfterLogin(long userId)
        {
            Run(delegate
            {
                UserState u = state.Users[userId];
                SetVars(u, "n", "i", "l", "cp", "vip", "t");
                SendBuddyList(u);
                Send(u, "userinfo", UserInfo(u, u, true));
                u.PendingBonus = 0;
                Send(u, "machines", MachineList(u));
            });
        }

        public void Logout(long userId)
        {
            // A user's state outlives the session: it is only saved, and the user's buddies see the user go offline.
            Run(delegate { BuddyNews(state.Users[userId]); });
        }

        public void Handle(long userId, string cmd, ISFSObject p, string roomName)
        {
            HashSet<long> online = new HashSet<long>();
            if (cmd == "userinfo" || cmd == "online_leaderboard")
            {
                long[] ids;
                lock (sync) ids = state.Users.Keys.ToArray();
                online.UnionWith(ids.Where(zone.IsOnline));
            }
            Run(delegate
            {
                UserState me = state.Users[userId];
                switch (cmd)
                {
                    case "changeUserInfo": ChangeUserInfo(me, p); break;
                    case "userinfo": UserInfoRequest(me, p, online); break;
                    case "usergameinfo": UserGameInfo(me, p); break;
                    case "userscoreinfo": UserScoreInfo(me); break;
                    case "userlike": case "likeuser": Like(me, p, cmd == "likeuser"); break;
                    case "addBuddy": case "removeBuddy": Buddy(me, p, cmd == "addBuddy"); break;
                    case "getBuddy": GetBuddy(me); break;
                    case "refreshFBBuddy": RefreshFBBuddy(me); break;
                    case "countm": CountMessages(me, p); break;
                    case "getm": GetMessages(me, p); break;
                    case "sendm": case "inviteg": SendMessages(me, p, cmd); break;
                    case "invitef": InviteFriend(me, p); break;
                    case "readm": ReadMessage(me, p); break;
                    case "deletem": DeleteMessages(me, p); break;
                    case "userleaderboardinfo": UserLeaderboardInfo(me, p); break;
                    case "online_leaderboard": Leaderboard(me, p, cmd, state.Users.Values.Where(u => online.Contains(u.Id))); break;
                    case "his_leaderboard": Leaderboard(me, p, cmd, state.Users.Values); break;
                    case "friends_leaderboard": Leaderboard(me, p, cmd, state.Users.Values.Where(u => u == me || me.Buddies.Contains(u.Id))); break;
                    case "getgifts": GetGifts(me); break;
                    case "newbuygift": case "buygift": BuyGift(me, p, cmd); break;
                    case "usergift": UserGift(me, p); break;
                    case "usergiftclose": UserGiftClose(me); break;
                    case "opengift": OpenGift(me, p); break;
                    case "giftaccount": GiftAccount(me, p); break;
                    case "giftChips": GiftChips(me, p); break;
                    case "offlinepay": OfflinePay(me); break;
                    case "settleOrder": SettleOrder(me, p); break;
                    case "changeUserChips": ChangeUserChips(me, p); break;
                    case "changeToVIP": ChangeToVip(me, p); break;
                    case "reward": Reward(me, p); break;
                    // There is no Tapjoy offer wall behind the stand-in, so no points are ever earned.
                    case "tapjoy": Success(me, "tapjoy", o => o.PutInt("m", 0)); break;
                    case "unlock": Unlock(me, p); break;
                    // unlockbacth carries nothing: it is confirmed, so the game marks it done and stops asking.
                    case "unlockbacth": Send(me, cmd, SFSObject.NewInstance()); break;
                    case "spin": case "spintest": Spin(me, p, cmd, roomName); break;
                    case "jackpot": JackpotNews(p.GetInt("j"), p.GetUtfString("jackpotname") ?? me.Name, roomName); break;
                    // keepconnection, lose, getlevel and unrecognised commands get no reply.
                }
            });
        }

        private void Run(Action body)
        {
            List<Action> sends;
            lock (sync)
            {
                outbox = new List<Action>();
                body();
                sends = outbox;
                if (stateFile != null)
                    File.WriteAllText(stateFile, JsonSerializer.Serialize(state, Json));
            }
            foreach (Action send in sends)
                send();
        }

        private void Send(UserState u, string cmd, ISFSObject p)
        {
            outbox.Add(() => zone.Send(u.Id, cmd, p));
        }

        private void Success(UserState u, string what, Action<ISFSObject> fill = null)
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutUtfString("s", what);
            if (fill != null)
                fill(o);
            Send(u, "success", o);
        }

        private void Error(UserState u, string what, string message)
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutUtfString("s", what);
            o.PutUtfString("m", message);
            Send(u, "error", o);
        }

        /// <summary>Sets the named user variables from the user's state (l int, i utf, cp int, vip bool, n utf, t utf).</summary>
        private void SetVars(UserState u, params string[] names)
        {
            Dictionary<string, object> vars = new Dictionary<string, object>();
            foreach (string name in names)
            {
                switch (name)
                {
                    case "n": vars[name] = u.Name; break;
                    case "i": vars[name] = u.Icon; break;
                    case "l": vars[name] = u.Level; break;
                    case "cp": vars[name] = (int)Math.Min(u.Chips, int.MaxValue); break;
                    case "vip": vars[name] = IsVip(u); break;
                    default: vars[name] = u.Title; break;
                }
            }
            outbox.Add(() => zone.SetUserVariables(u.Id, vars));
            BuddyNews(u, names);
        }

        /// <summary>The path at or above the program's (or the working) folder that exists, e.g. Data/machines.json beside the program or in stubs/Server.</summary>
        private static string FindUp(string relative)
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string path = Path.Combine(d.FullName, relative);
                    if (File.Exists(path) || Directory.Exists(path))
                        return path;
                }
            }
            return relative;
        }

        private UserState Find(long id)
        {
            UserState u;
            return state.Users.TryGetValue(id, out u) ? u : null;
        }

        private static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private static bool IsVip(UserState u)
        {
            return u.VipDate > Now();
        }

        private static ISFSObject Obj(params object[] pairs)
        {
            ISFSObject o = SFSObject.NewInstance();
            for (int k = 0; k < pairs.Length; k += 2)
            {
                string key = (string)pairs[k];
                switch (pairs[k + 1])
                {
                    case int v: o.PutInt(key, v); break;
                    case long v: o.PutLong(key, v); break;
                    case bool v: o.PutBool(key, v); break;
                    case double v: o.PutDouble(key, v); break;
                    case string v: o.PutUtfString(key, v); break;
                    case int[] v: o.PutIntArray(key, v); break;
                    case ISFSArray v: o.PutSFSArray(key, v); break;
                    case ISFSObject v: o.PutSFSObject(key, v); break;
                }
            }
            return o;
        }

        private static ISFSArray Arr(IEnumerable<ISFSObject> items)
        {
            ISFSArray a = SFSArray.NewInstance();
            foreach (ISFSObject item in items)
                a.AddSFSObject(item);
            return a;
        }

        internal sealed class State
        {
            public Dictionary<long, UserState> Users = new Dictionary<long, UserState>();
            public List<MessageState> Messages = new List<MessageState>();
            public List<GiftState> Gifts = new List<GiftState>();
            public List<OrderState> Orders = new List<OrderState>();
            public Dictionary<string, long> Jackpots = new Dictionary<string, long>();
            public long NextId = 1;
        }

        internal sealed class UserState
        {
            public long Id;
            public string Name = "";
            public bool Named;
            public string Icon = "1";
            public string Title = "";
            public string Device = "";
            public bool Facebook;
            public int Level;
            public long Exp;
            public long Chips = StartChips;
            public long VipDate;
            public int Days;
            public string LastDay = "";
            public int BonusDay;
            public string LastBonusDay = "";
            public int FreeSpins;
            public long Spins;
            public long BigWin;
            public int GiftsSent;
            public List<long> Buddies = new List<long>();
            public List<long> Invited = new List<long>();
            public Dictionary<long, int> Likes = new Dictionary<long, int>();
            public List<int> Unlocked = new List<int>();
            public HashSet<string> Settled = new HashSet<string>();
            public List<int> Rewards = new List<int>();
            [JsonIgnore] public int PendingBonus;
        }

        internal sealed class MessageState
        {
            public long Id, To, From;
            public string FromName, Type, Text;
            public int Ts;
            public bool Read;
        }

        internal sealed class GiftState
        {
            public long Id, To, From;
            public string FromName;
            public int GiftId, Ts;
            public bool Opened;
        }

        internal sealed class OrderState
        {
            public long Id, To, From;
            public string FromName;
            public int Amount;
        }
    }
}
