namespace RallaVia.Tests.Jobs
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text.Json;
    using System.Threading;
    using Xunit;

    /// <summary>Signing in and out: guest and Facebook login, the daily bonus, binding, logout, quit and reconnect.</summary>
    public class LoginJobsTests
    {
        /// <summary>
        /// Touches the guest button once the login screen has been logged.
        /// </summary>
        private static void Guest(GameRun run)
        {
            run.WaitFor("screen: LoginScreen");
            run.Touch(134, 258);
        }

        /// <summary>
        /// The same for the Facebook button, 110 pixels lower.
        /// </summary>
        private static void Facebook(GameRun run)
        {
            run.WaitFor("screen: LoginScreen");
            run.Touch(134, 368);
        }

        /// <summary>Takes the first login's bonus (Get); back on a new HomeScreen once its 2 s loading pop-up has gone.</summary>
        private static void GetBonus(GameRun run)
        {
            run.WaitFor("screen: BonusScreen");
            // The mark keeps a HomeScreen line logged before the bonus screen from ending the wait
            // early.
            int from = run.Output.Length;
            run.Touch(163, 631);
            run.WaitForAfter(from, "screen: HomeScreen");
            // Three seconds outlasts that pop-up, so the next touch reaches Home.
            Thread.Sleep(3000);
        }

        /// <summary>Home's More menu, then its entry at the bottom (Connect for a guest, Logout for Facebook).</summary>
        private static void MoreBottomEntry(GameRun run)
        {
            // Opens More; the half-second pause lets the menu appear before its bottom entry is
            // touched.
            run.Touch(72, 35);
            Thread.Sleep(500);
            run.Touch(47, 615);
        }

        /// <summary>
        /// Compares a boolean property of a user record; GetBoolean throws when the property is not
        /// a JSON boolean.
        /// </summary>
        private static bool Has(JsonElement user, string name, bool value)
        {
            return user.GetProperty(name).GetBoolean() == value;
        }

        [Fact]
        public void GuestLogin_ReachesHomeAsANewNamedUserOnline()
        {
            using (GameRun run = new GameRun())
            {
                Guest(run);
                // WaitFor scans the whole console from its first line, so these two waits need
                // both lines but not in this order.
                run.WaitFor("screen: HomeScreen");
                run.WaitFor("screen: BonusScreen");
                // The predicate asks for exactly one user already marked Named; Assert.Single also
                // fails on any second account.
                JsonElement me = Assert.Single(run.UsersWhen(u => u.Length == 1 && Has(u[0], "Named", true)));
                Assert.StartsWith("Guest", me.GetProperty("Name").GetString());
                Assert.False(me.GetProperty("Facebook").GetBoolean());
                Assert.Equal(1, run.Connections);
            }
        }

        [Fact]
        public void DailyBonus_OnTheNextDay_ShowsBonusScreenAndCreditsThatDaysBonus()
        {
            // Seeds the state file before the run, since the server is started with --state
            // pointing at Data/server.json.
            string data = Directory.CreateTempSubdirectory("rallavia-run-").FullName;
            // A last bonus and last visit dated the previous UTC day make this login the next day.
            string yesterday = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd");
            File.WriteAllText(Path.Combine(data, "server.json"), "{\"Users\":{\"100000\":{\"Id\":100000,\"Name\":\"Fay\",\"Named\":true," +
                "\"Chips\":1000,\"BonusDay\":3,\"LastBonusDay\":\"" + yesterday + "\",\"LastDay\":\"" + yesterday + "\"}}}");
            using (GameRun run = new GameRun(data))
            {
                Facebook(run);
                GetBonus(run);
                JsonElement me = Assert.Single(run.Users);
                // Bonus day 3 advances to 4, and that day's 110000 chips are added to the 1000
                // seeded.
                Assert.Equal(4, me.GetProperty("BonusDay").GetInt32());
                Assert.Equal(1000 + 110000, me.GetProperty("Chips").GetInt64());
            }
        }

        [Fact]
        public void FacebookConnect_FromAGuest_AnsweredOK_BindsTheGuestAccountAndKeepsItsChips()
        {
            using (GameRun run = new GameRun())
            {
                Guest(run);
                GetBonus(run);
                JsonElement guest = Assert.Single(run.Users);
                MoreBottomEntry(run);
                run.WaitFor("screen: LoginScreen");
                run.WaitFor("[Alert] Are you sure to bundle facebook?");
                // Marked before answering, so the HomeScreen line from before the bind cannot
                // satisfy the wait.
                int from = run.Output.Length;
                run.Answer("OK");
                run.WaitForAfter(from, "screen: HomeScreen");
                // Stops waiting once the single user is bound or the user count changes;
                // Assert.Single then rejects a second account, so OK must bind the guest rather
                // than create a new user.
                JsonElement me = Assert.Single(run.UsersWhen(u => u.Length != 1 || Has(u[0], "Facebook", true)));
                Assert.True(me.GetProperty("Facebook").GetBoolean());
                Assert.Equal(guest.GetProperty("Id").GetInt64(), me.GetProperty("Id").GetInt64());
                // 70000 is the guest's first daily bonus, kept through the bind.
                Assert.Equal(70000, me.GetProperty("Chips").GetInt64());
            }
        }

        [Fact]
        public void FacebookConnect_FromAGuest_AnsweredCancel_SignsInWithFacebookApartFromTheGuest()
        {
            using (GameRun run = new GameRun())
            {
                Guest(run);
                GetBonus(run);
                MoreBottomEntry(run);
                run.WaitFor("[Alert] Are you sure to bundle facebook?");
                run.Answer("Cancel");
                // Cancel leaves two accounts: the guest with its 70000 chips and a separate
                // Facebook user, id 100000 here.
                JsonElement[] users = run.UsersWhen(u => u.Length == 2);
                Assert.Equal(2, users.Length);
                Assert.Single(users, u => Has(u, "Facebook", false) && u.GetProperty("Chips").GetInt64() == 70000);
                Assert.Single(users, u => Has(u, "Facebook", true) && u.GetProperty("Id").GetInt64() == 100000);
            }
        }

        [Fact]
        public void Logout_FromHome_GoesBackToLoginScreenDisconnected()
        {
            using (GameRun run = new GameRun())
            {
                Facebook(run);
                GetBonus(run);
                Assert.Equal(1, run.Connections);
                // Marked before logout, so the LoginScreen line from start-up is not matched.
                int from = run.Output.Length;
                MoreBottomEntry(run);
                run.WaitForAfter(from, "screen: LoginScreen", 15);
                // A second's pause before the connection count is read.
                Thread.Sleep(1000);
                Assert.Equal(0, run.Connections);
            }
        }

        [Fact]
        public void Quit_BackOnHomeThenYes_EndsTheProgram()
        {
            using (GameRun run = new GameRun())
            {
                Guest(run);
                GetBonus(run);
                // Back on Home opens the quit prompt; the touch at 220,556 is its Yes.
                run.Back();
                run.WaitFor("screen: QuitGameScreen");
                run.Touch(220, 556);
                // The program must exit within 15 seconds.
                Assert.True(run.Ends(15));
            }
        }

        [Fact]
        public void Reconnect_AfterTheServerWentDown_RetryIsOnlineAgain_CancelGoesToLogin()
        {
            using (GameRun run = new GameRun())
            {
                Guest(run);
                GetBonus(run);
                int from = run.Output.Length;
                // Stopping the server while on Home must bring up ConnectResultScreen.
                run.StopServer();
                run.WaitForAfter(from, "screen: ConnectResultScreen");
                run.StartServer();
                Thread.Sleep(26000);
                from = run.Output.Length;
                // 85,394 is Retry: it must reconnect and return to Home with one connection.
                run.Touch(85, 394);
                run.WaitForAfter(from, "screen: HomeScreen");
                Assert.Equal(1, run.Connections);

                from = run.Output.Length;
                // This second outage leaves the server stopped, so only Cancel is tried.
                run.StopServer();
                run.WaitForAfter(from, "screen: ConnectResultScreen");
                Thread.Sleep(26000);
                from = run.Output.Length;
                // 284,394 is Cancel, which must lead to LoginScreen.
                run.Touch(284, 394);
                run.WaitForAfter(from, "screen: LoginScreen");
            }
        }
    }
}
