/*
 * Drives the whole game through GameRun with touches at screen coordinates, Back presses and typed
 * answers, then waits on lines the game writes to its output. Most checks are those lines, which
 * name each screen reached or intent started. The screenshot and settings jobs also read the
 * device's stored files. Where a screen can appear more than once, the output length is taken
 * first and WaitForAfter looks only past it, so an earlier line for the same screen does not
 * satisfy the wait.
 */
namespace RallaVia.Tests.Jobs
{
    using System.IO;
    using Xunit;

    /// <summary>Screenshot and share, settings, help, more games and contact us: each from the start, as a user gives it.</summary>
    public class ExtraJobsTests
    {
        [Fact]
        public void TheMachinesCameraSavesAScreenshot_WhichIsPostedWithItsCaption_ThenBackLeadsToTheSocialScreen()
        {
            using (GameRun run = new GameRun())
            {
                run.GuestHome();
                run.Touch(47, 259);                       // Play now
                run.WaitFor("screen: TipNewMachineArrived");
                run.Touch(186, 376);                      // OK
                run.Touch(115, 283);                      // the first machine
                run.WaitFor("screen: MobanScreen");
                run.Touch(446, 32);                       // camera
                run.WaitFor("screen: ShareScreen");
                // The camera must have written a non-empty screenshot.png into isolated storage
                // before Share is pressed.
                Assert.True(new FileInfo(run.StoredFile("screenshot.png")).Length > 0);
                run.Touch(156, 638);                      // Share
                run.WaitFor("screen: PublicShareScreen");
                run.Touch(58, 381);                       // facebook
                run.Touch(55, 156);                       // caption
                // Answers the caption's text prompt on the game's input.
                run.Answer("Big win on Vampire!");
                // Taken just before Share, so the post and the return to MobanScreen are matched
                // only in the output that follows.
                int from = run.Output.Length;
                run.Touch(280, 648);                      // Share
                run.WaitForAfter(from, "GameService: shared to facebook: Big win on Vampire!");
                run.WaitForAfter(from, "screen: MobanScreen");

                // Takes the same path again, this time to leave the public share screen by Back;
                // from is kept, so the earlier ShareScreen lines don't count.
                run.Touch(446, 32);
                run.WaitForAfter(from, "screen: ShareScreen");
                run.Touch(156, 638);
                run.WaitForAfter(from, "screen: PublicShareScreen");
                run.Touch(49, 648);                       // Back
                // Back from the public share screen leads to SocialScreen rather than MobanScreen.
                run.WaitFor("screen: SocialScreen");
                // Reset here, so only a ShareScreen line produced by the social screen's own Share
                // can satisfy the next wait.
                from = run.Output.Length;
                run.Touch(82, 540);                       // the social screen's Share
                run.WaitForAfter(from, "screen: ShareScreen");
            }
        }

        [Fact]
        public void SettingsTurnSoundAndVibrationOff_AndTheGameKeepsThemOffWhenItCloses()
        {
            using (GameRun run = new GameRun())
            {
                run.GuestHome();
                run.Touch(72, 35);                        // More
                run.Touch(47, 369);                       // Setting
                run.WaitFor("screen: SetingScreen");
                run.Touch(231, 203);                      // sound
                run.Touch(231, 441);                      // vibration
                int from = run.Output.Length;
                // The first Back leaves settings for home; the second, from home, brings up the
                // quit prompt.
                run.Back();
                run.WaitForAfter(from, "screen: HomeScreen");
                run.Back();
                run.WaitFor("screen: QuitGameScreen");
                run.Touch(220, 556);                      // Yes
                // The stored settings are read only after the process has exited, which is when
                // the test expects them saved.
                Assert.True(run.Exited(30));
                var stored = run.StoredState("ApplicationSettings");
                // StoredState gives serialised text, so the check looks for false between the
                // value's tags.
                Assert.Contains(">false<", stored["IsPlaySounds"]);
                Assert.Contains(">false<", stored["IsShake"]);
                Assert.False(stored.ContainsKey("Coin"));  // opening the settings leaves the saved coins alone
            }
        }

        [Fact]
        public void HelpOpensFromTheMoreMenu_AndBackReturnsHome()
        {
            using (GameRun run = new GameRun())
            {
                run.GuestHome();
                run.Touch(72, 35);                        // More
                run.Touch(47, 287);                       // Help
                run.WaitFor("screen: HelpScreen");
                int from = run.Output.Length;
                run.Back();
                run.WaitForAfter(from, "screen: HomeScreen");
            }
        }

        [Fact]
        public void MoreGamesOpensItsPage_AndContactUsAnEmailToSupport()
        {
            using (GameRun run = new GameRun())
            {
                run.GuestHome();
                run.Touch(72, 35);                        // More
                run.Touch(47, 451);                       // More games
                // Only the start of the intent is matched, since its query goes on after b=.
                run.WaitFor("StartActivity: Intent { act=android.intent.action.VIEW dat=http://www.slots.example/moregames/?b=");
                run.Touch(72, 35);
                run.Touch(47, 533);                       // Contact us
                // The text WaitFor gives back is checked for the mail's address and subject
                // extras.
                string mail = run.WaitFor("act=android.intent.action.SEND");
                Assert.Contains("android.intent.extra.EMAIL=[support@slots.example]", mail);
                Assert.Contains("android.intent.extra.SUBJECT=Lucky Slots ", mail);
            }
        }
    }
}
