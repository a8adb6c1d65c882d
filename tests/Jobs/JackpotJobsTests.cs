namespace RallaVia.Tests.Jobs
{
    using System.Text.Json;
    using System.Threading;
    using Sfs2X.Entities.Data;
    using Xunit;

    /// <summary>
    /// The jackpot of a jackpot machine (vampire, page 1 of the lobby): the meter shows the room's j, and another
    /// player's jackpot win, paid by the stand-in server's rules, reaches the game as the jackpot broadcast and a new j.
    /// </summary>
    public class JackpotJobsTests
    {
        private const int TileX = 115, TileY = 283;
        // The banner's winner and amount are drawn in this yellow, in the strip at the top of the screen.
        private const string Yellow = "255,247,15";
        private const string Red = "255,0,0";

        [Fact]
        public void AnotherPlayersJackpot_ScrollsTheBannerAndResetsTheMeter()
        {
            using (GameRun run = new GameRun())
            {
                run.ToChooseGame();
                using (GameRun.Player winner = new GameRun.Player(900001))
                {
                    winner.Collect(20000);
                    winner.Sit("vampire");
                    // No line pays: 1500 on 5 lines raises the pool by 7500 / 20.
                    double chips = winner.Spin(15, 5, 0, 1, 2, 3, 4, 5, 6, 7, 0).GetDouble("cp");

                    run.TouchUntil(TileX, TileY, "screen: MobanScreen");
                    Thread.Sleep(3000);
                    double meter = run.ShareOf(Red, 240, 70, 240, 50);
                    Assert.True(meter > 0, "no jackpot meter");
                    Assert.Equal(0, run.ShareOf(Yellow, 0, 0, 480, 130));

                    // Three 8s on the middle row: the jackpot line; the pool (100375 + 100 / 20) is won and reset.
                    ISFSObject result = winner.Spin(1, 1, 0, 1, 2, 8, 8, 8, 6, 7, 0);
                    Assert.Equal(2, result.GetIntArray("type")[0]);
                    Thread.Sleep(2000);
                    Assert.True(run.ShareOf(Yellow, 0, 0, 480, 130) > 0, "no jackpot banner");
                    Assert.NotEqual(meter, run.ShareOf(Red, 240, 70, 240, 50));

                    JsonElement state = run.ServerState();
                    Assert.Equal(100000, state.GetProperty("Jackpots").GetProperty("vampire").GetInt64());
                    Assert.Equal(chips - 100 + 100380, state.GetProperty("Users").GetProperty("900001").GetProperty("Chips").GetInt64());
                }
            }
        }
    }
}
