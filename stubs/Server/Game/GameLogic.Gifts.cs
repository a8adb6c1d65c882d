// Stand-in game server: gifts, chips sent between users, coin and VIP orders, and rewards.
namespace Server.Game
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Sfs2X.Entities.Data;

    public sealed partial class GameLogic
    {
        private const int RewardChips = 5000;
        private readonly List<GiftCategory> gifts;

        private GiftItem Gift(int id)
        {
            return gifts.SelectMany(c => c.Gifts).FirstOrDefault(g => g.Id == id);
        }

        private void GetGifts(UserState me)
        {
            Send(me, "getgifts", Obj("g", Arr(gifts.Select(c => Obj("n", c.Name, "i", c.Pic,
                "g", Arr(c.Gifts.Select(g => Obj("id", g.Id, "n", g.Name, "p", g.Price, "i", g.Pic))))))));
        }

        /// <summary>newbuygift (t long) and buygift (t int): buys gift g for user t with my chips.</summary>
        private void BuyGift(UserState me, ISFSObject p, string cmd)
        {
            UserState to = Find(cmd == "buygift" ? p.GetInt("t") : p.GetLong("t"));
            GiftItem gift = Gift(p.GetInt("g"));
            if (to == null || gift == null || me.Chips < gift.Price)
            {
                Error(me, cmd, to == null || gift == null ? "Gift does not exist." : "Your chips are not enough.");
                return;
            }
            me.Chips -= gift.Price;
            me.GiftsSent++;
            state.Gifts.Add(new GiftState { Id = state.NextId++, To = to.Id, From = me.Id, FromName = me.Name, GiftId = gift.Id, Ts = Now() });
            Post(me, to.Id, "p", gift.Name);
            SetVars(me, "cp");
            Success(me, "newbuygift");
        }

        private ISFSObject GiftDetail(GiftState g)
        {
            return Obj("g", g.GiftId, "a", g.Id, "i", g.From, "u", g.FromName, "t", g.Ts);
        }

        /// <summary>The user's gifts: my own unopened ones (a), and the opened ones counted by gift (g).</summary>
        private void UserGift(UserState me, ISFSObject p)
        {
            long id = p.GetLong("u");
            List<GiftState> received = state.Gifts.Where(g => g.To == id).ToList();
            ISFSArray closed = Arr(received.Where(g => !g.Opened && id == me.Id).Select(GiftDetail));
            ISFSArray opened = Arr(received.Where(g => g.Opened).GroupBy(g => g.GiftId).Select(k => Obj("i", k.Key, "a", k.Count())));
            Send(me, "usergift", Obj("u", id, "a", closed, "g", opened));
        }

        private void UserGiftClose(UserState me)
        {
            Send(me, "usergiftclose", Obj("s", state.Gifts.Count(g => g.To == me.Id && !g.Opened)));
        }

        private void OpenGift(UserState me, ISFSObject p)
        {
            long id = p.GetLong("a");
            foreach (GiftState g in state.Gifts.Where(g => g.To == me.Id && g.Id == id))
                g.Opened = true;
            Success(me, "opengift");
        }

        /// <summary>Who sent me gift g, newest first, entries from..to (1-based).</summary>
        private void GiftAccount(UserState me, ISFSObject p)
        {
            int from = Math.Max(p.GetInt("from"), 1);
            IEnumerable<GiftState> list = state.Gifts.Where(g => g.To == me.Id && g.Opened && g.GiftId == p.GetInt("g")).OrderByDescending(g => g.Id);
            Send(me, "giftaccount", Obj("a", Arr(list.Skip(from - 1).Take(Math.Max(p.GetInt("to") - from + 1, 0)).Select(GiftDetail))));
        }

        /// <summary>Sends chips from my balance; user u collects them as a coin order (offlinepay, settleOrder).</summary>
        private void GiftChips(UserState me, ISFSObject p)
        {
            UserState to = Find(p.GetLong("u"));
            int amount = p.GetInt("a");
            if (to == null || to == me || amount <= 0 || me.Chips < amount)
            {
                Error(me, "giftChips", "You don't have enough coins.");
                return;
            }
            me.Chips -= amount;
            state.Orders.Add(new OrderState { Id = state.NextId++, To = to.Id, From = me.Id, FromName = me.Name, Amount = amount });
            SetVars(me, "cp");
            Success(me, "giftChips");
        }

        private void OfflinePay(UserState me)
        {
            // i is "<send type>-<order id>" (g: chips from a user); the client reads the sender's name from d after 11 characters.
            Send(me, "offlinepay", Obj("o", Arr(state.Orders.Where(o => o.To == me.Id).Select(o =>
                Obj("i", "g-" + o.Id, "d", "Chips from " + o.FromName, "g", Arr(new[] { Obj("i", 1, "a", o.Amount) }))))));
        }

        private void SettleOrder(UserState me, ISFSObject p)
        {
            OrderState order = state.Orders.FirstOrDefault(o => o.To == me.Id && o.Id.ToString() == p.GetUtfString("o"));
            if (order == null)
            {
                Error(me, "settleOrder", "No such order.");
                return;
            }
            state.Orders.Remove(order);
            me.Chips += order.Amount;
            SetVars(me, "cp");
            Success(me, "settleOrder");
        }

        /// <summary>Credits a purchase or a mini-game payout once per order id.</summary>
        private void ChangeUserChips(UserState me, ISFSObject p)
        {
            string order = p.GetUtfString("i") ?? "";
            if (me.Settled.Add(order))
            {
                me.Chips += p.GetInt("cp");
                SetVars(me, "cp");
            }
            Success(me, "changeUserChips", o => o.PutUtfString("m", order));
        }

        private void ChangeToVip(UserState me, ISFSObject p)
        {
            string order = p.GetUtfString("i") ?? "";
            if (me.Settled.Add(order))
            {
                me.VipDate = Math.Max(me.VipDate, Now()) + p.GetInt("d") * 30L * 86400;
                SetVars(me, "vip");
            }
            Success(me, "changeToVIP", o => o.PutUtfString("m", order));
            Send(me, "changeToVIP", Obj("vip", IsVip(me), "vipdate", (int)me.VipDate));
        }

        /// <summary>Chips for rating (t 1) or liking (t 2) the game, once each.</summary>
        private void Reward(UserState me, ISFSObject p)
        {
            int type = p.GetInt("t");
            int chips = (type == 1 || type == 2) && !me.Rewards.Contains(type) ? RewardChips : 0;
            if (chips > 0)
            {
                me.Rewards.Add(type);
                me.Chips += chips;
                SetVars(me, "cp");
            }
            Send(me, "reward", Obj("t", type, "cp", chips));
        }

        internal sealed class GiftCategory
        {
            public string Name, Pic;
            public List<GiftItem> Gifts = new List<GiftItem>();
        }

        internal sealed class GiftItem
        {
            public int Id, Price;
            public string Name, Pic;
        }
    }
}
