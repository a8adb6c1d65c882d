// Stand-in game server: a user's own data (name, head picture, profile, level and experience).
namespace Server.Game
{
    using System.Collections.Generic;
    using Sfs2X.Entities.Data;

    public sealed partial class GameLogic
    {
        private static long ExpToNextLevel(int level)
        {
            return 50L * (level + 1);
        }

        private void ChangeUserInfo(UserState me, ISFSObject p)
        {
            List<string> changed = new List<string>();
            if (p.ContainsKey("n"))
            {
                me.Name = p.GetUtfString("n");
                me.Named = true;
                changed.Add("n");
            }
            if (p.ContainsKey("i"))
            {
                me.Icon = p.GetUtfString("i");
                changed.Add("i");
            }
            SetVars(me, changed.ToArray());
        }

        private ISFSObject UserInfo(UserState u, UserState me, bool online)
        {
            ISFSArray games = Arr(new[] { Obj("a", AppId, "d", 1) });
            return Obj("u", u.Id.ToString(), "isme", u == me, "n", u.Name, "cp", (double)u.Chips, "t", u.Title, "d", u.Days,
                "i", u.Icon, "cd", u == me ? u.PendingBonus : 0, "vip", IsVip(u), "vipdate", (int)u.VipDate,
                "b", me.Buddies.Contains(u.Id), "fb", u.Buddies.Contains(me.Id), "l", u.Level.ToString(), "a", games, "online", online);
        }

        private void UserInfoRequest(UserState me, ISFSObject p, HashSet<long> online)
        {
            UserState u = Find(p.GetLong("u"));
            if (u == null)
                Error(me, "userinfo", "No such user.");
            else
                Send(me, "userinfo", UserInfo(u, me, online.Contains(u.Id)));
        }

        private void UserGameInfo(UserState me, ISFSObject p)
        {
            UserState u = Find(p.GetLong("u"));
            if (u == null)
            {
                Error(me, "usergameinfo", "No such user.");
                return;
            }
            ISFSArray stats = Arr(new[]
            {
                Obj("k", "spins", "n", "Spins", "v", u.Spins.ToString()),
                Obj("k", "bigwin", "n", "Biggest Win", "v", u.BigWin.ToString())
            });
            Send(me, "usergameinfo", Obj("u", u.Id, "a", p.GetInt("a"), "l", u.Level, "cp", (double)u.Chips, "g", stats));
        }

        private void UserScoreInfo(UserState me)
        {
            Send(me, "userscoreinfo", Obj("s", me.Exp, "ns", ExpToNextLevel(me.Level)));
        }

        /// <summary>Adds experience for a paid spin (one point per 100 staked); returns whether the level rose.</summary>
        private static bool AddExp(UserState u, long points)
        {
            int level = u.Level;
            u.Exp += points;
            while (u.Exp >= ExpToNextLevel(u.Level))
            {
                u.Exp -= ExpToNextLevel(u.Level);
                u.Level++;
            }
            return u.Level != level;
        }
    }
}
