/*
 * Drives the slot machines from the lobby that ToChooseGame reaches, moving between pages with
 * NextPage and into machines with TouchUntil. It then checks the console's HTTP lines, the device
 * storage under Data and the server's state file. A stake is bet times lines, and the asserts
 * expect each machine's jackpot pool to start at 100000 and grow by a twentieth of every stake.
 * The tested tile and Play button sit at the same points on each lobby page.
 */
namespace RallaVia.Tests.Jobs
{
    using System.IO;
    using System.Linq;
    using System.Text.Json;
    using System.Threading;
    using Xunit;

    /// <summary>
    /// The slot machines, from the start: guest login, the daily bonus (70000 chips), Home's "Play now", the lobby.
    /// vampire (page 1) is bundled with the game; et (page 3) is the first machine whose pack is downloaded.
    /// </summary>
    public class MachineJobsTests
    {
        /// <summary>
        /// Points on the 480x800 screen: the first tile on a lobby page, and the Play button, which
        /// on a locked machine opens LevelLockScreen.
        /// </summary>
        private const int TileX = 115, TileY = 283, PlayX = 208, PlayY = 623;
        /// <summary>
        /// The machine screen's Spin, Bet, Lines and Max buttons along its bottom bar.
        /// </summary>
        private const int SpinX = 368, SpinY = 632, BetX = 60, BetY = 648, LinesX = 162, LinesY = 648, MaxX = 261, MaxY = 648;

        [Fact]
        public void TheLobbyDownloadsTheUnlockedPack_AndOpensABundledAndADownloadedMachine()
        {
            using (GameRun run = new GameRun())
            {
                run.ToChooseGame();
                // Entering the lobby starts the download of et's pack with no touch.
                run.WaitFor("http GET http://packs.slots-game.example/et.pack");
                // The console's HTTP line for that pack must end in 200 OK.
                Assert.Contains(run.Output, l => l.Contains("/et.pack") && l.EndsWith("200 OK"));
                // cake is still locked, so its pack must not be fetched yet.
                Assert.DoesNotContain(run.Output, l => l.Contains("/cake.pack"));

                run.TouchUntil(TileX, TileY, "screen: MobanScreen");
                // Back from the bundled machine; two swipes then reach page 3 and et.
                run.BackUntil("screen: ChooseGameScreen");
                run.NextPage();
                run.NextPage();
                // et opens only once its pack is unpacked into the device's storage, and draws from it.
                run.TouchUntil(TileX, TileY, "screen: MobanScreen");
                // The unpacked file must sit under Data, the run's XDG_DATA_HOME, in a Resource/et
                // folder.
                Assert.NotEmpty(Directory.GetFiles(run.Data, "background1.xnb", SearchOption.AllDirectories).Where(f => f.Contains(Path.Combine("Resource", "et"))));
            }
        }

        [Fact]
        public void UnlockingAMachine_TakesItsPriceAndDownloadsIt_AndOpensTheStoreWhenChipsAreShort()
        {
            using (GameRun run = new GameRun())
            {
                run.ToChooseGame();
                // Three swipes go from page 1 to page 4, whose locked machine is unlocked with the
                // touch at 299,492.
                for (int page = 1; page < 4; page++) run.NextPage();
                run.TouchUntil(PlayX, PlayY, "screen: LevelLockScreen");
                run.TouchUntil(299, 492, "screen: ChooseGameScreen");
                // The unlock returns to the lobby and starts cake's pack download.
                run.WaitFor("http GET http://packs.slots-game.example/cake.pack");
                JsonElement me = run.Me();
                // The unlock costs 50000 of the 70000 bonus chips, leaving 20000, and records 4 in
                // Unlocked.
                Assert.Equal(70000 - 50000, me.GetProperty("Chips").GetInt64());
                Assert.Equal(new[] { 4 }, me.GetProperty("Unlocked").EnumerateArray().Select(e => e.GetInt32()));

                // Page 5's machine is not affordable with the 20000 left, so the same touch opens
                // the store instead.
                run.NextPage();
                run.TouchUntil(PlayX, PlayY, "screen: LevelLockScreen");
                run.TouchUntil(299, 492, "screen: IAPPaymentScreen");
                me = run.Me();
                // Neither chips nor unlocks change on the refused unlock.
                Assert.Equal(20000, me.GetProperty("Chips").GetInt64());
                Assert.Single(me.GetProperty("Unlocked").EnumerateArray());
            }
        }

        [Fact]
        public void SpinningOnTwoMachines_StakesTheChosenBetAndLinesAndSettlesWithTheServer()
        {
            using (GameRun run = new GameRun())
            {
                run.ToChooseGame();
                // vampire: bet 1500 -> 100, lines 5 -> 1: a stake of 100.
                run.TouchUntil(TileX, TileY, "screen: MobanScreen");
                // A pause before the first touch on the new machine screen.
                Thread.Sleep(1000);
                run.Touch(BetX, BetY);
                run.Touch(LinesX, LinesY);
                run.Touch(SpinX, SpinY);
                // The server must count this spin before the test leaves the machine.
                WaitForSpins(run, 1);
                Thread.Sleep(4000);
                run.BackUntil("screen: ChooseGameScreen");
                // et: max, 1500 on 5 lines: a stake of 7500.
                run.NextPage();
                run.NextPage();
                run.TouchUntil(TileX, TileY, "screen: MobanScreen");
                Thread.Sleep(1000);
                run.Touch(MaxX, MaxY);
                run.Touch(SpinX, SpinY);
                WaitForSpins(run, 2);

                JsonElement state = run.ServerState();
                JsonElement jackpots = state.GetProperty("Jackpots");
                // 100000 plus a twentieth of each stake: 100005 for vampire's 100, 100375 for et's
                // 7500.
                Assert.Equal(100000 + 100 / 20, jackpots.GetProperty("vampire").GetInt64());
                Assert.Equal(100000 + 7500 / 20, jackpots.GetProperty("et").GetInt64());
                long chips = run.Me().GetProperty("Chips").GetInt64();
                // Stakes total 7600, so chips are at least 62400, and any win must keep the
                // difference a multiple of 100.
                Assert.True(chips >= 70000 - 100 - 7500 && (chips - 62400) % 100 == 0, "chips " + chips);
            }
        }

        [Fact]
        public void PaytableMenuAndBack_LeaveTheMachineForTheLobby()
        {
            using (GameRun run = new GameRun())
            {
                run.ToChooseGame();
                run.TouchUntil(TileX, TileY, "screen: MobanScreen");
                run.TouchUntil(332, 464, "screen: PaytableScreen");
                run.BackUntil("screen: MobanScreen");
                run.TouchUntil(32, 454, "screen: MobanSetInside");
                run.Touch(231, 325);
                run.TouchUntil(231, 203, "screen: ChooseGameScreen");

                run.NextPage();
                run.NextPage();
                run.TouchUntil(TileX, TileY, "screen: MobanScreen");
                run.BackUntil("screen: ChooseGameScreen");
            }
        }

        [Fact]
        public void AStakeAboveMyChips_ShowsBrokeScreen_ASmallerOneSpins()
        {
            string data;
            // A first run creates the guest and stops on the bonus screen without taking it, then
            // ends, leaving Data behind.
            using (GameRun first = new GameRun())
            {
                first.WaitFor("screen: LoginScreen");
                first.Touch(134, 258);
                first.WaitFor("screen: BonusScreen");
                data = first.Data;
            }
            // The same device and player on another day's start, with 5000 chips left.
            string file = Path.Combine(data, "server.json");
            string text = File.ReadAllText(file);
            // Every Chips value in the state file is rewritten to 5000.
            File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(text, "\"Chips\":\\s*\\d+", "\"Chips\": 5000"));

            using (GameRun run = new GameRun(data))
            {
                run.ToChooseGame(takeBonus: false);
                run.TouchUntil(TileX, TileY, "screen: MobanScreen");
                // 1500 on 5 lines is 7500.
                run.TouchUntil(SpinX, SpinY, "screen: BrokeScreen");
                // The refused spin is not counted by the server.
                Assert.Equal(0, run.Me().GetProperty("Spins").GetInt32());
                run.BackUntil("screen: MobanScreen");
                Thread.Sleep(500);
                // 100 on 5 lines is 500.
                run.Touch(BetX, BetY);
                run.Touch(SpinX, SpinY);
                WaitForSpins(run, 1);
                // After the first BrokeScreen line no second one may appear, so the 500 stake
                // spun.
                Assert.DoesNotContain(run.Output.SkipWhile(l => l != "screen: BrokeScreen").Skip(1), l => l == "screen: BrokeScreen");
                // 5000 less the 500 stake, plus any win.
                Assert.True(run.Me().GetProperty("Chips").GetInt64() >= 4500);
            }
        }

        private static void WaitForSpins(GameRun run, int spins)
        {
            // Polls the server's Spins up to 100 times, 100 ms apart: about 10 seconds.
            for (int i = 0; i < 100 && run.Me().GetProperty("Spins").GetInt32() < spins; i++) Thread.Sleep(100);
            // Exact equality, so a spin beyond the expected count fails too; Me() needs the player
            // to be the server's only user.
            Assert.Equal(spins, run.Me().GetProperty("Spins").GetInt32());
        }
    }
}
