namespace RallaVia.Tests.Jobs
{
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using Xunit;

    /// <summary>
    /// Guess big or small, the store, VIP, and free coins for rating: each from the start, a guest on HomeScreen, through
    /// the game as the launcher runs it. Google Play's stand-in answers unpaid, so a purchase ends at "user canceled".
    /// </summary>
    public class StoreJobsTests
    {
        private static long Chips(GameRun run)
        {
            return run.Me().GetProperty("Chips").GetInt64();
        }

        private static void ServerChipsBecome(GameRun run, long expected)
        {
            for (int i = 0; i < 50 && Chips(run) != expected; i++) Thread.Sleep(100);
            Assert.Equal(expected, Chips(run));
        }

        [Fact]
        public void GuessBigOrSmall_AWonStakeIsCollectedAndCreditedByTheServer()
        {
            using (GameRun run = new GameRun())
            {
                run.GuestHome();
                long chips = Chips(run);
                run.Touch(47, 259);        // Play now
                run.WaitFor("screen: TipNewMachineArrived");
                run.Touch(186, 376);       // Yes
                run.WaitFor("screen: ChooseGameScreen");
                run.Touch(425, 663);       // the small game, for one of the 10 red jewels
                run.WaitFor("screen: GuessDaXiao");
                string award = null;
                for (int round = 0; award == null && round < 9; round++)
                {
                    int mark = run.Output.Length;
                    run.Touch(143, 510);   // Start: before the first round and after a lost one, for a red jewel
                    run.Touch(46, 414);    // Big
                    Thread.Sleep(2600);    // the card shows for 2 s; then Collect shows if it was not lost
                    run.Touch(195, 642);   // Collect: the game closes, back on ChooseGameScreen
                    Thread.Sleep(700);
                    if (run.Output.Skip(mark).Any(l => l.Contains("screen: ChooseGameScreen")))
                        award = run.WaitForAfter(mark, "[Success] Award ");
                }
                Assert.NotNull(award);
                run.Answer("1");

                long won = long.Parse(Regex.Match(award, @"Award (\d+) coins successfully\.").Groups[1].Value);
                Assert.True(won >= 10000);
                ServerChipsBecome(run, chips + won);
            }
        }

        [Fact]
        public void Store_ABoughtChipPackThatGooglePlayLeavesUnpaidGrantsNothing()
        {
            using (GameRun run = new GameRun())
            {
                run.GuestHome();
                long chips = Chips(run);
                run.Touch(432, 35);        // Store
                run.WaitFor("screen: IAPPaymentScreen");
                Thread.Sleep(1000);
                run.Touch(407, 408);       // 730000 coins, 6.99$
                run.WaitFor("com.aemobile.luckyoslots.730000: RESULT_USER_CANCELED");
                run.WaitFor("user canceled purchase");
                Thread.Sleep(1000);

                Assert.DoesNotContain(run.Output, l => l.Contains("Buy successfully"));
                Assert.Equal(chips, Chips(run));
            }
        }

        [Fact]
        public void BecomeVip_AnOfferThatGooglePlayLeavesUnpaidMakesNoVip()
        {
            using (GameRun run = new GameRun())
            {
                run.GuestHome();
                run.Touch(72, 35);         // More
                Thread.Sleep(500);
                run.Touch(47, 205);        // Become VIP
                run.WaitFor("screen: BecomeVIPScreen");
                Thread.Sleep(9000);        // its loading spinner, which holds the touches, goes after 8.6 s
                run.Touch(52, 522);        // VIP for first month, $0.99
                run.Touch(56, 725);        // Buy
                run.WaitFor("com.melrarel.luckyoslots.vip_first: RESULT_USER_CANCELED");
                Thread.Sleep(1000);

                Assert.DoesNotContain(run.Output, l => l.Contains("Buy vip successfully"));
                Assert.Equal(0, run.Me().GetProperty("VipDate").GetInt64());
            }
        }

        [Fact]
        public void RateUs_TheMarketPageOpensAndOnReturnTheServerGivesTheCoins()
        {
            using (GameRun run = new GameRun())
            {
                run.GuestHome();
                long chips = Chips(run);
                run.Touch(72, 35);         // More
                Thread.Sleep(500);
                run.Touch(47, 123);        // Rewards
                run.WaitFor("screen: RewardsScreen");
                Thread.Sleep(500);
                run.Touch(288, 166);       // Rate Us
                run.WaitFor("StartActivity: Intent { act=android.intent.action.VIEW dat=market://details?id=com.example.slotsgame }");
                Thread.Sleep(1000);
                Assert.DoesNotContain(run.Output, l => l.Contains("Earn Free Coins"));

                run.LeaveAndReturn();
                string reward = run.WaitFor("[Earn Free Coins For Rate Us]");
                long coins = long.Parse(Regex.Match(reward, @"You earned (\d+) free coins").Groups[1].Value);
                Assert.True(coins > 0);
                ServerChipsBecome(run, chips + coins);
                Assert.Equal(new[] { 1 }, run.Me().GetProperty("Rewards").EnumerateArray().Select(r => r.GetInt32()));
            }
        }
    }
}
