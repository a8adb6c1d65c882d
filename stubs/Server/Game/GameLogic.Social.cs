// Stand-in game server: likes, buddies, messages and leaderboards.
namespace Server.Game
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Sfs2X.Entities.Data;

    public sealed partial class GameLogic
    {
        private const int MessagePage = 20;

        /// <summary>userlike answers the like counters; likeuser first records my like (l true), dislike (l false) or neither.</summary>
        private void Like(UserState me, ISFSObject p, bool change)
        {
            long id = p.GetLong("u");
            if (change)
            {
                me.Likes.Remove(id);
                if (p.ContainsKey("l"))
                    me.Likes[id] = p.GetBool("l") ? 1 : -1;
            }
            int mine;
            me.Likes.TryGetValue(id, out mine);
            Send(me, "userlike", Obj("u", id, "l", state.Users.Values.Count(u => Liked(u, id) == 1),
                "d", state.Users.Values.Count(u => Liked(u, id) == -1), "m", mine));
        }

        private static int Liked(UserState u, long id)
        {
            int mark;
            return u.Likes.TryGetValue(id, out mark) ? mark : 0;
        }

        private void Buddy(UserState me, ISFSObject p, bool add)
        {
            long id = p.GetLong("u");
            UserState u = Find(id);
            if (u == null || u == me)
            {
                Error(me, add ? "addBuddy" : "removeBuddy", "No such user.");
                return;
            }
            me.Buddies.Remove(id);
            if (add)
                me.Buddies.Add(id);
            Success(me, add ? "addBuddy" : "removeBuddy");
            SendBuddyList(me);
        }

        /// <summary>A buddy as the SmartFox buddy list holds it: the user's id, name and the named user variables as buddy variables ($cp, $l, $t, $i, $vip).</summary>
        private ISFSObject BuddyOf(UserState u, IEnumerable<string> names)
        {
            ISFSObject v = SFSObject.NewInstance();
            foreach (string name in names)
            {
                switch (name)
                {
                    case "i": v.PutUtfString("$i", u.Icon); break;
                    case "l": v.PutInt("$l", u.Level); break;
                    case "cp": v.PutInt("$cp", (int)Math.Min(u.Chips, int.MaxValue)); break;
                    case "vip": v.PutBool("$vip", IsVip(u)); break;
                    case "t": v.PutUtfString("$t", u.Title); break;
                }
            }
            return Obj("n", u.Id.ToString(), "nn", u.Name, "v", v);
        }

        private void SendBuddyList(UserState me)
        {
            ISFSArray list = Arr(me.Buddies.Select(Find).Where(u => u != null).Select(u => BuddyOf(u, new[] { "i", "l", "cp", "vip", "t" })));
            outbox.Add(() => zone.SendBuddies(me.Id, list, true));
        }

        /// <summary>Tells the online users who have u as a buddy of u's online state and the named variables that changed.</summary>
        private void BuddyNews(UserState u, params string[] names)
        {
            foreach (UserState follower in state.Users.Values.Where(o => o.Buddies.Contains(u.Id)))
            {
                ISFSArray news = Arr(new[] { BuddyOf(u, names) });
                outbox.Add(() => zone.SendBuddies(follower.Id, news, false));
            }
        }

        private void GetBuddy(UserState me)
        {
            Send(me, "getBuddy", Obj("b", Arr(me.Buddies.Select(Find).Where(u => u != null).Select(u =>
                Obj("id", u.Id, "fi", "", "n", u.Name, "cp", (double)u.Chips, "t", u.Title, "d", u.Days, "i", u.Icon,
                    "ii", me.Invited.Contains(u.Id), "vip", IsVip(u), "l", u.Level.ToString())))));
        }

        private void RefreshFBBuddy(UserState me)
        {
            // The stand-in has no Facebook friend lists to import from.
            Send(me, "refreshFBBuddy", Obj("c", 0));
        }

        private void Post(UserState from, long to, string type, string text)
        {
            if (Find(to) != null)
                state.Messages.Add(new MessageState { Id = state.NextId++, To = to, From = from.Id, FromName = from.Name, Type = type, Text = text ?? "", Ts = Now() });
        }

        private static IEnumerable<long> Ids(string list)
        {
            foreach (string part in (list ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long id;
                if (long.TryParse(part, out id))
                    yield return id;
            }
        }

        /// <summary>My messages, newest first, newer than f and older than t where given.</summary>
        private List<MessageState> Inbox(UserState me, ISFSObject p)
        {
            long newer = p.ContainsKey("f") ? p.GetLong("f") : long.MinValue;
            long older = p.ContainsKey("t") ? p.GetLong("t") : long.MaxValue;
            return state.Messages.Where(m => m.To == me.Id && m.Id > newer && m.Id < older).OrderByDescending(m => m.Id).ToList();
        }

        private void CountMessages(UserState me, ISFSObject p)
        {
            Send(me, "countm", Obj("c", Inbox(me, p).Count(m => !m.Read)));
        }

        private void GetMessages(UserState me, ISFSObject p)
        {
            List<MessageState> all = state.Messages.Where(m => m.To == me.Id).OrderByDescending(m => m.Id).ToList();
            ISFSArray items = Arr(Inbox(me, p).Take(MessagePage).Select(m =>
            {
                MessageState next = all.FirstOrDefault(o => o.Id < m.Id);
                return Obj("i", m.Id, "ni", next == null ? 0L : next.Id, "fi", m.From, "f", m.FromName, "t", m.Type,
                    "m", m.Text, "ts", m.Ts, "r", m.Read, "b", AppId.ToString());
            }));
            Send(me, "getm", Obj("t", p.ContainsKey("t") ? p.GetLong("t") : -1L, "m", items));
        }

        /// <summary>sendm posts a text message to each user in t; inviteg posts a game invitation.</summary>
        private void SendMessages(UserState me, ISFSObject p, string cmd)
        {
            foreach (long to in Ids(p.GetUtfString("t")))
            {
                Post(me, to, cmd == "sendm" ? "m" : "i", p.GetUtfString("m"));
                if (cmd == "inviteg" && !me.Invited.Contains(to))
                    me.Invited.Add(to);
            }
            if (cmd == "sendm")
                Success(me, "sendm");
        }

        private void InviteFriend(UserState me, ISFSObject p)
        {
            Post(me, p.GetLong("t"), "f", "");
            Success(me, "invitef");
        }

        private void ReadMessage(UserState me, ISFSObject p)
        {
            long id = p.GetLong("i");
            foreach (MessageState m in state.Messages.Where(m => m.To == me.Id && m.Id == id))
                m.Read = true;
        }

        private void DeleteMessages(UserState me, ISFSObject p)
        {
            long[] ids = p.GetLongArray("i") ?? new long[0];
            state.Messages.RemoveAll(m => m.To == me.Id && ids.Contains(m.Id));
        }

        private int Followers(UserState u)
        {
            return state.Users.Values.Count(o => o.Buddies.Contains(u.Id));
        }

        private void UserLeaderboardInfo(UserState me, ISFSObject p)
        {
            UserState u = Find(p.GetLong("u"));
            if (u == null)
            {
                Error(me, "userleaderboardinfo", "No such user.");
                return;
            }
            ISFSArray counts = Arr(new[] { Obj("k", "follow", "v", u.Buddies.Count.ToString()), Obj("k", "followed", "v", Followers(u).ToString()) });
            Send(me, "userleaderboardinfo", Obj("u", u.Id, "a", p.GetInt("a"), "s", counts));
        }

        private long Score(UserState u, string type)
        {
            switch (type)
            {
                case "level": return u.Level + 1;
                case "follow": return u.Buddies.Count;
                case "followed": return Followers(u);
                case "giftsent": return u.GiftsSent;
                case "gifts": return state.Gifts.Count(g => g.To == u.Id);
                default: return u.Chips;
            }
        }

        private void Leaderboard(UserState me, ISFSObject p, string cmd, IEnumerable<UserState> users)
        {
            string type = p.GetUtfString("t") ?? "chips";
            List<UserState> ranked = users.OrderByDescending(u => Score(u, type)).ThenBy(u => u.Id).ToList();
            int from = Math.Max(p.GetInt("from"), 1);
            ISFSArray rows = Arr(ranked.Skip(from - 1).Take(Math.Max(p.GetInt("to") - from + 1, 0)).Select((u, k) =>
                Obj("i", u.Id, "n", u.Name, "d", u.Days, "s", Score(u, type).ToString(), "seq", from + k)));
            Send(me, cmd, Obj("t", type, "m", ranked.IndexOf(me) + 1, "a", ranked.Count, "ms", Score(me, type).ToString(), "s", rows));
        }
    }
}
