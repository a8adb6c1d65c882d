/*
 * Checks the game's start-up order from its console: the first screen line must be SplashScreen,
 * and the billing check must come before it.
 */
namespace RallaVia.Tests.Jobs
{
    using System;
    using Xunit;

    public class LaunchTests
    {
        [Fact]
        public void TheGameStartsOnItsSplashThenLoginScreen_WithBillingSetUpBeforeTheFirstFrame()
        {
            using (GameRun run = new GameRun())
            {
                run.WaitFor("screen: LoginScreen");
                string[] lines = run.Output;
                int billing = Array.FindIndex(lines, l => l.Contains("CheckBillingSupported"));
                int firstFrame = Array.FindIndex(lines, l => l.StartsWith("screen: "));
                // FindIndex gives -1 when no billing line exists, which this range rejects.
                Assert.InRange(billing, 0, firstFrame - 1);
                Assert.Equal("screen: SplashScreen", lines[firstFrame]);
            }
        }
    }
}
