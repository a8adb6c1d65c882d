// Stand-in game server: the machines, unlocking them, spins (reels and paytable from the machine's XML) and jackpots.
namespace Server.Game
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Sfs2X.Entities.Data;

    public sealed partial class GameLogic
    {
        private const long JackpotSeed = 100000;
        private const string PackUrl = "http://packs.slots-game.example/{0}.pack";
        // Pay lines as indexes into the 9 stops (row-major): middle row, top row, bottom row, the two diagonals.
        private static readonly int[][] Lines = { new[] { 3, 4, 5 }, new[] { 0, 1, 2 }, new[] { 6, 7, 8 }, new[] { 0, 4, 8 }, new[] { 6, 4, 2 } };
        // The bets (in hundreds) in the order of a paytable row's values: value1, 2, 3, 5, 10, 15, 25, 50.
        private static readonly int[] Bets = { 1, 2, 3, 5, 10, 15, 25, 50 };
        private readonly List<MachineData> machines;
        private readonly Dictionary<string, Reels> reels = new Dictionary<string, Reels>();

        private MachineData Machine(string room)
        {
            return machines.FirstOrDefault(m => string.Equals(m.Name, room, StringComparison.OrdinalIgnoreCase));
        }

        private long Pool(string room)
        {
            MachineData m = Machine(room);
            long pool;
            return m == null || !m.Jackpot ? 0 : state.Jackpots.TryGetValue(m.Name, out pool) ? pool : JackpotSeed;
        }

        private bool IsUnlocked(UserState u, int index)
        {
            return u.Level >= machines[index].Level || u.Unlocked.Contains(index + 1);
        }

        private ISFSObject MachineList(UserState u)
        {
            return Obj("m", Arr(machines.Select((m, k) => Obj("i", k + 1, "n", m.Name, "c", m.Price, "l", IsUnlocked(u, k),
                "ip", "", "rp", k >= 2 ? string.Format(PackUrl, m.Name) : ""))));
        }

        private void Unlock(UserState me, ISFSObject p)
        {
            int id = p.GetInt("i");
            if (id < 1 || id > machines.Count || !IsUnlocked(me, id - 1) && me.Chips < machines[id - 1].Price)
            {
                Error(me, "unlock", "Cannot unlock this machine.");
                return;
            }
            if (!IsUnlocked(me, id - 1))
            {
                me.Chips -= machines[id - 1].Price;
                me.Unlocked.Add(id);
                SetVars(me, "cp");
            }
            Send(me, "unlock", Obj("i", id, "cp", (double)me.Chips));
        }

        /// <summary>spin (and spintest, whose arry may fix the 9 stops): stake b*100 per line on l lines, or a free spin (s).</summary>
        private void Spin(UserState me, ISFSObject p, string cmd, string room)
        {
            MachineData m = Machine(room);
            if (m == null)
            {
                Error(me, cmd, "Not at a machine.");
                return;
            }
            Reels r = LoadReels(m.Name);
            string reply = cmd == "spin" ? "result" : cmd;
            int bet = p.GetInt("b"), lines = p.GetInt("l");
            bool free = p.GetBool("s") && me.FreeSpins > 0;
            long stake = (long)bet * 100 * lines;
            int[] given = cmd == "spintest" ? p.GetIntArray("arry") : null;
            int[] d = given != null && given.Length == 9 && given.All(s => s >= 0 && s < r.Symbols)
                ? given : Enumerable.Range(0, 9).Select(cell => Draw(r.Weights[cell], r.Symbols)).ToArray();
            if (bet < 1 || lines < 1 || lines > 5 || !IsUnlocked(me, machines.IndexOf(m)) || !free && me.Chips < stake)
            {
                // Nothing is staked: an empty type list ends the spin on the client with no settlement.
                Send(me, reply, Obj("d", d, "w", 0, "cp", (double)me.Chips, "type", new int[0]));
                return;
            }
            bool levelUp = false;
            if (free)
                me.FreeSpins--;
            else
            {
                me.Chips -= stake;
                levelUp = AddExp(me, stake / 100);
                if (m.Jackpot)
                    state.Jackpots[m.Name] = Pool(m.Name) + stake / 20;
            }
            int win = 0;
            bool jackpot = false;
            int[] types = new int[5];
            for (int line = 0; line < lines; line++)
            {
                int[] symbols = Lines[line].Select(k => d[k]).ToArray();
                int row = r.Cells.FindIndex(cells => Matches(cells, symbols));
                int column = Array.IndexOf(Bets, bet);
                int value = row < 0 || column < 0 || column >= r.Values[row].Length ? 0 : r.Values[row][column];
                if (value == 0)
                    continue;
                types[line] = r.Types[row];
                // A jackpot line wins the room's pool and a free-spin line (17-20) wins free spins; other lines pay their value.
                if (types[line] == 2 && m.Jackpot)
                    jackpot = true;
                else if (types[line] >= 17 && types[line] <= 20)
                    me.FreeSpins += FreeSpinsWon(types[line], bet);
                else
                    win += value;
            }
            long prize = jackpot ? Pool(m.Name) : 0;
            if (jackpot)
                state.Jackpots[m.Name] = JackpotSeed;
            me.Chips += win + prize;
            me.Spins++;
            me.BigWin = Math.Max(me.BigWin, win + prize);
            Send(me, reply, Obj("d", d, "w", win, "cp", (double)me.Chips, "type", types));
            SetVars(me, levelUp ? new[] { "cp", "l" } : new[] { "cp" });
            if (jackpot)
            {
                Send(me, "winjackpot", Obj("j", (int)prize, "c", "", "jackpotname", me.Name, "r", m.Name));
                JackpotNews((int)prize, me.Name, m.Name);
            }
            if (m.Jackpot && (jackpot || !free))
            {
                long pool = Pool(m.Name);
                outbox.Add(() => zone.SetRoomVariable(m.Name, "j", pool));
            }
        }

        /// <summary>The "someone won the jackpot" banner, to everyone at a jackpot machine.</summary>
        private void JackpotNews(int amount, string winner, string machine)
        {
            foreach (MachineData m in machines.Where(k => k.Jackpot))
            {
                ISFSObject news = Obj("j", amount, "c", "", "jackpotname", winner, "r", machine ?? "");
                outbox.Add(() => zone.SendToRoom(m.Name, "jackpot", news));
            }
        }

        /// <summary>Free spins for a line of type 17 (3/4/5) or 18-20 (2/3/4) at bet 500/1000/1500, as the client counts them.</summary>
        private static int FreeSpinsWon(int type, int bet)
        {
            int step = bet == 5 ? 0 : bet == 10 ? 1 : bet == 15 ? 2 : -1;
            return step < 0 ? 0 : (type == 17 ? 3 : 2) + step;
        }

        /// <summary>A paytable row matches when every one of its cells is found on the line, in any order.</summary>
        private static bool Matches(int[] cells, int[] symbols)
        {
            bool[] used = new bool[cells.Length];
            int hits = 0;
            foreach (int s in symbols)
            {
                for (int k = 0; k < cells.Length; k++)
                {
                    if (!used[k] && cells[k] == s)
                    {
                        used[k] = true;
                        hits++;
                        break;
                    }
                }
            }
            return hits == cells.Length;
        }

        private int Draw(int[] weights, int symbols)
        {
            int pick = weights.Sum();
            if (pick <= 0)
                return random.Next(symbols);
            pick = random.Next(pick);
            int k = 0;
            while (pick >= weights[k])
                pick -= weights[k++];
            return k;
        }

        private Reels LoadReels(string name)
        {
            Reels r;
            if (reels.TryGetValue(name, out r))
                return r;
            XElement root = XElement.Load(Path.Combine(AssetsFolder(), "Xml", name + ".xml"));
            r = new Reels { Symbols = 10 };
            foreach (XElement e in root.Descendants("YuansuLength"))
                r.Symbols = Int(e, "n");
            // The k-th Virtual element weighs symbol k; its vRC attribute is for row R, reel C.
            List<XElement> weights = root.Descendants("Virtual").Take(r.Symbols).ToList();
            r.Weights = Enumerable.Range(0, 9).Select(cell => weights.Select(e => Int(e, "v" + (cell / 3 + 1) + (cell % 3 + 1))).ToArray()).ToArray();
            // As the client reads a row: cell1 always, cell2/cell3 and value5..value50 only when present and not 999.
            foreach (XElement e in root.Descendants("Paytable"))
            {
                r.Cells.Add(new[] { Optional(e, "cell1") }.Concat(new[] { Optional(e, "cell2"), Optional(e, "cell3") }.Where(v => v != 999)).ToArray());
                r.Values.Add(new[] { Int(e, "value1"), Int(e, "value2"), Int(e, "value3") }
                    .Concat(new[] { 5, 10, 15, 25, 50 }.Select(k => Optional(e, "value" + k)).Where(v => v != 999)).ToArray());
                r.Types.Add(Int(e, "type"));
            }
            reels[name] = r;
            return r;
        }

        private static int Int(XElement e, string attribute)
        {
            return int.Parse(e.Attribute(attribute).Value, CultureInfo.InvariantCulture);
        }

        private static int Optional(XElement e, string attribute)
        {
            return e.Attribute(attribute) == null ? 999 : Int(e, attribute);
        }

        /// <summary>The game's Assets folder (Xml/&lt;machine&gt;.xml): RALLAVIA_ASSETS, else RallaVia/Assets above the program or working folder.</summary>
        private static string AssetsFolder()
        {
            string folder = Environment.GetEnvironmentVariable("RALLAVIA_ASSETS");
            return string.IsNullOrEmpty(folder) ? FindUp(Path.Combine("RallaVia", "Assets")) : folder;
        }

        internal sealed class MachineData
        {
            public string Name;
            public bool Jackpot;
            public int Price, Level;
        }

        private sealed class Reels
        {
            public int Symbols;
            public int[][] Weights;
            public List<int[]> Cells = new List<int[]>();
            public List<int[]> Values = new List<int[]>();
            public List<int> Types = new List<int>();
        }
    }
}
