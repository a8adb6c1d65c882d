/*
 * Each test drives the game from the guest home screen with a GameRun and, alongside it, logs in a
 * GameRun.Player with its own numeric id. The test touches screen positions and waits for output
 * lines such as "screen: ..." or dialog texts. It then checks the result in two ways: through the
 * other player's Ask requests to the server, and through the stored properties that run.ServerUser
 * returns. The using blocks dispose both the game and the player when each test ends.
 */
namespace RallaVia.Tests.Jobs
{
    using System.Linq;
    using System.Threading;
    using System.Text.Json;
    using Sfs2X.Entities.Data;
    using Xunit;

    /// <summary>The social jobs: another player is a second SmartFox client logged in to the same stand-in server.</summary>
    public class SocialJobsTests
    {
        /// <summary>
        /// Builds a request payload holding one long under the given key; callers add more fields
        /// to it afterwards, as the gift and chips requests do.
        /// </summary>
        private static ISFSObject Obj(string key, long value)
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutLong(key, value);
            return o;
        }

        [Fact]
        public void ViewAPlayer_FromTheLobby_LikeAddAsFriendAndSendChips()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7001))
            {
                run.GuestHome();
                // The id returned here is the game user's own: later lines pass it to ServerUser
                // and use it as the target of the other player's requests.
                long me = run.OtherUser(other.Id);
                run.Touch(195, 385);
                run.WaitFor("screen: ProfileScreen");
                run.Touch(170, 170);
                run.Touch(30, 720);
                run.WaitFor("[Success] Add friend successfully.");
                // Answers the success dialog so that the next touch reaches the profile rather
                // than the dialog.
                run.Answer("1");
                run.Touch(270, 720);
                run.WaitFor("Please input your amount");
                run.Answer("1234");
                run.WaitFor("[Success] Sent successfully.");

                // The like count is read with the other player's own id, so it checks that the
                // like landed on that player's profile.
                Assert.Equal(1, other.Ask("userlike", Obj("u", other.Id)).GetInt("l"));
                Assert.True(other.Ask("userinfo", Obj("u", me)).GetBool("fb"));
                ISFSArray orders = other.Ask("offlinepay", SFSObject.NewInstance()).GetSFSArray("o");
                Assert.Equal(1234, orders.GetSFSObject(0).GetSFSArray("g").GetSFSObject(0).GetInt("a"));
                // The balance falls by exactly the typed amount: 70000 - 1234 = 68766.
                Assert.Equal(70000 - 1234, run.ServerUser(me).GetProperty("Chips").GetInt64());
            }
        }

        [Fact]
        public void MyProfile_EditName_TheNewNameShows()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7002))
            {
                run.GuestHome();
                long me = run.OtherUser(other.Id);
                run.Touch(52, 676);
                run.WaitFor("screen: MyProfileScreen");
                run.Touch(428, 113);
                run.WaitFor("Please input your name");
                run.Answer("Alice Smith");

                // Waiting for user variable "n" as the other client sees it shows that the rename
                // reached other clients, not only the stored record.
                other.WaitForVariable(me, "n", "Alice Smith");
                Assert.Equal("Alice Smith", run.ServerUser(me).GetProperty("Name").GetString());
            }
        }

        [Fact]
        public void ChangeAvatar_PickAnotherIconAndOk_TheNewAvatarShows()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7003))
            {
                run.GuestHome();
                long me = run.OtherUser(other.Id);
                // A new user already has one of the ten icons: pick icon 7, or icon 3 where 7 is the one it has.
                string icon = run.ServerUser(me).GetProperty("Icon").GetString() == "7" ? "3" : "7";
                run.Touch(52, 676);
                run.WaitFor("screen: MyProfileScreen");
                run.Touch(85, 150);
                run.WaitFor("screen: MyProfileHeadPicScreen");
                // The y position follows the icon chosen above: 452 for icon 7, 332 for icon 3.
                run.Touch(305, icon == "7" ? 452 : 332);
                run.Touch(362, 706);
                // MyProfileScreen has already appeared once, so its second appearance marks the
                // return after the OK touch.
                run.WaitForCount("screen: MyProfileScreen", 2);

                other.WaitForVariable(me, "i", icon);
                Assert.Equal(icon, run.ServerUser(me).GetProperty("Icon").GetString());
            }
        }

        [Fact]
        public void Messages_ReadOpenTheSenderDeleteAndDeleteAll_TheUnreadCountDrops()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7004))
            {
                run.GuestHome();
                long me = run.OtherUser(other.Id);
                // The other player sends two messages to the game user, which gives the inbox two
                // unread entries to work through.
                foreach (string text in new[] { "Hello", "Are you there?" })
                {
                    ISFSObject m = SFSObject.NewInstance();
                    m.PutUtfString("t", me.ToString());
                    m.PutUtfString("m", text);
                    other.Ask("sendm", m, "success");
                }
                run.Touch(440, 670);
                run.WaitFor("screen: MessagesScreen");
                Thread.Sleep(1000);
                run.Touch(200, 120);
                // Opening one message leaves exactly one of the two unread.
                run.WaitForServer("Messages", l => l.Count(m => !m.GetProperty("Read").GetBoolean()) == 1, "one unread message");
                run.Touch(270, 215);
                run.WaitFor("screen: ProfileScreen");
                run.Back();
                // Counting to 2 marks the return to the inbox after Back, not the first time it
                // opened.
                run.WaitForCount("screen: MessagesScreen", 2);
                run.Touch(40, 215);
                // Only "Hello" may remain, so this delete must remove "Are you there?".
                run.WaitForServer("Messages", l => l.Length == 1 && l[0].GetProperty("Text").GetString() == "Hello", "the first message alone");
                run.Touch(432, 50);
                run.WaitFor("Do you want to delete all the messages?");
                run.Answer("1");
                // After the delete-all confirmation, the test waits until the stored inbox is
                // empty.
                run.WaitForServer("Messages", l => l.Length == 0, "empty inbox");
            }
        }

        [Fact]
        public void ReceivedGifts_OpenAGiftAndCollectCoins_ThenSeeWhoSentIt()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7005))
            {
                run.GuestHome();
                long me = run.OtherUser(other.Id);
                // The other player buys gift 2 for the game user and then sends 777 chips, which
                // gives the gifts screen one gift and one coin order.
                ISFSObject gift = Obj("t", me);
                gift.PutInt("g", 2);
                other.Ask("newbuygift", gift, "success");
                ISFSObject chips = Obj("u", me);
                chips.PutInt("a", 777);
                other.Ask("giftChips", chips, "success");
                run.Touch(385, 665);
                run.WaitFor("screen: PrivateUserGiftsScreen");
                Thread.Sleep(2000);
                run.Touch(90, 150);
                run.WaitFor("screen: PrivateUserGiftOpenScreen");
                Thread.Sleep(2000);
                run.Touch(45, 420);
                // Single requires exactly one stored gift, and that gift must be marked opened.
                run.WaitForServer("Gifts", l => l.Single().GetProperty("Opened").GetBoolean(), "opened gift");
                run.Touch(235, 150);
                run.WaitForCount("screen: PrivateUserGiftOpenScreen", 2);
                Thread.Sleep(2000);
                run.Touch(110, 420);
                // The coin order is settled once the Orders list is empty, and the balance becomes
                // 70000 + 777 = 70777.
                run.WaitForServer("Orders", l => l.Length == 0, "settled coin gift");
                Assert.Equal(70000 + 777, run.ServerUser(me).GetProperty("Chips").GetInt64());
                // Third appearance of the gifts screen: after opening it, and after each of the
                // two gift-open screens.
                run.WaitForCount("screen: PrivateUserGiftsScreen", 3);
                Thread.Sleep(1000);
                run.Touch(90, 170);
                run.WaitFor("screen: PrivateUserGiftFromsScreen");
            }
        }

        [Fact]
        public void SendAGift_FromAPlayersProfile_TheReceiverSeesIt()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7006))
            {
                run.GuestHome();
                long me = run.OtherUser(other.Id);
                run.Touch(195, 385);
                run.WaitFor("screen: ProfileScreen");
                run.Touch(355, 180);
                run.WaitFor("screen: PrivateUserGiftsScreen");
                Thread.Sleep(1000);
                run.Touch(65, 735);
                run.WaitFor("screen: PrivateGiftsScreen");
                Thread.Sleep(1000);
                run.Touch(100, 270);
                run.WaitFor("screen: PrivateGiftListScreen");
                Thread.Sleep(1000);
                run.Touch(95, 310);                       // Coffee, then the next category: the choice is not carried over
                run.Touch(432, 228);
                Thread.Sleep(1000);
                run.Touch(115, 690);
                // Switching category cleared the earlier pick, so Send raises this alert instead
                // of sending.
                run.WaitFor("[Alert] Please select a gift.");
                run.Answer("1");
                run.Touch(58, 228);                       // back to Drinks
                Thread.Sleep(1000);
                run.Touch(95, 310);
                run.Touch(115, 690);
                run.WaitFor("[Success] Sent successfully.");

                // The received gifts are read with the other player's own id: one record whose
                // sender "i" is the game user and whose gift "g" is 1.
                ISFSArray gifts = other.Ask("usergift", Obj("u", other.Id)).GetSFSArray("a");
                Assert.Equal(1, gifts.Size());
                ISFSObject received = gifts.GetSFSObject(0);
                Assert.Equal(me, received.GetLong("i"));
                Assert.Equal(1, received.GetInt("g"));
                // Per this assertion, a gift costs 500 chips: 70000 - 500 = 69500.
                Assert.Equal(70000 - 500, run.ServerUser(me).GetProperty("Chips").GetInt64());
            }
        }

        /// <summary>
        /// Touches the high-score entry, then a second tab, pausing after each, and expects a row
        /// touch to open ProfileScreen.
        /// </summary>
        [Fact]
        public void HighScores_OnlineAndHistoryTabs_ARowOpensThatPlayersProfile()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7007))
            {
                run.GuestHome();
                run.Touch(190, 40);
                run.WaitFor("screen: HighScoreScreen");
                Thread.Sleep(1500);
                run.Touch(190, 100);
                Thread.Sleep(1500);
                run.Touch(150, 320);
                run.WaitFor("screen: ProfileScreen");
            }
        }

        [Fact]
        public void InviteFriends_FromTheFriendsInviteTab_TheFriendGetsTheInvitation()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7008))
            {
                run.GuestHome();
                run.Touch(195, 385);
                run.WaitFor("screen: ProfileScreen");
                run.Touch(30, 720);
                run.WaitFor("[Success] Add friend successfully.");
                run.Answer("1");
                run.Back();
                // HomeScreen's third appearance marks the return from the profile after Back.
                run.WaitForCount("screen: HomeScreen", 3);
                run.Touch(310, 40);
                run.WaitFor("screen: FriendsScreen");
                run.Touch(270, 100);
                Thread.Sleep(2000);
                run.Touch(75, 250);
                run.Touch(270, 735);
                run.WaitFor("[Alert] Invite Complete");

                ISFSObject inbox = other.Ask("getm", SFSObject.NewInstance());
                // The invitation arrives as the first message in the other player's inbox, with
                // type "t" equal to "i".
                Assert.Equal("i", inbox.GetSFSArray("m").GetSFSObject(0).GetUtfString("t"));
            }
        }
    }
}
