/*
 * Plays the friends and other-games jobs end to end through GameRun, with two extra players, ids
 * 7201 and 7302, connected alongside the game. The friends test adds each player as a friend from
 * their lobby tile and filters the friend list by a typed keyword. It then likes the friend who is
 * left and asks each player's own server data for its like count. The other-games test checks the
 * store intent that the game starts.
 */
namespace RallaVia.Tests.Jobs
{
    using System.Threading;
    using Sfs2X.Entities.Data;
    using Xunit;

    /// <summary>Browsing friends and the maker's other games, from the start, as a user gives it.</summary>
    public class FriendsJobsTests
    {
        /// <summary>
        /// Builds a userlike request for one user id under key u; the tests read the reply's l as
        /// that user's like count.
        /// </summary>
        private static ISFSObject Like(long id)
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutLong("u", id);
            return o;
        }

        [Fact]
        public void BrowseFriends_MyTwoBuddiesShow_TheFilterKeepsTheOneNamed()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player ann = new GameRun.Player(7201))
            using (GameRun.Player bob = new GameRun.Player(7302))
            {
                run.GuestHome();
                foreach (int x in new[] { 195, 313 })         // the two players' lobby tiles
                {
                    int from = run.Output.Length;
                    run.Touch(x, 385);
                    run.WaitForAfter(from, "screen: ProfileScreen");
                    run.Touch(30, 720);                       // add friend
                    run.WaitForAfter(from, "[Success] Add friend successfully.");
                    // Dismisses the success message by choosing its first button.
                    run.Answer("1");
                    run.Back();
                    run.WaitForAfter(from, "screen: HomeScreen");
                }
                run.Touch(274, 259);                          // online friends
                run.WaitFor("screen: FriendsScreen");
                // A fixed pause instead of a wait on output, giving the friend list time to fill
                // before the filter is used.
                Thread.Sleep(1000);
                run.Touch(428, 34);                           // filter
                run.WaitFor("Please input Keywords");
                // The keyword 73 appears in 7302 but not in 7201, so only bob is left.
                run.Answer("73");
                Thread.Sleep(1000);
                run.Touch(70, 230);                           // the first friend left
                // Waits for the third ProfileScreen line, because opening the two lobby profiles
                // gave the first two.
                run.WaitForCount("screen: ProfileScreen", 3);
                run.Touch(170, 170);                          // like
                Thread.Sleep(1000);

                // Bob, the friend who was filtered to and liked, has one like and Ann has none.
                Assert.Equal(1, bob.Ask("userlike", Like(bob.Id)).GetInt("l"));
                Assert.Equal(0, ann.Ask("userlike", Like(ann.Id)).GetInt("l"));
            }
        }

        [Fact]
        public void OtherGames_FromMyProfilesGames_AGameOpensItsStorePage()
        {
            using (GameRun run = new GameRun())
            {
                run.GuestHome();
                run.Touch(52, 676);                       // my avatar
                run.WaitFor("screen: MyProfileScreen");
                run.Touch(428, 174);                      // games
                run.WaitFor("screen: AEGameListScreen");
                run.Touch(186, 155);                      // the second game
                // The second game's tile opens the store page for that game's package.
                Assert.Contains("market://details?id=com.slotsgame.luckypoker", run.WaitFor("StartActivity: "));
            }
        }
    }
}
