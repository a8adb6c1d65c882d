namespace RallaVia.Tests.Jobs
{
    using System.Linq;
    using System.Text.Json;
    using Sfs2X.Entities.Data;
    using Xunit;

    /// <summary>The social jobs: another player is a second SmartFox client logged in to the same stand-in server.</summary>
    public class SocialJobsTests
    {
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
                run.LoginAsGuest();
                long me = run.OtherUser(other.Id);
                run.Touch(195, 385);
                run.WaitFor("screen: ProfileScreen");
                run.Touch(170, 170);
                run.Touch(30, 720);
                run.WaitFor("[Success] Add friend successfully.");
                run.Answer("1");
                run.Touch(270, 720);
                run.WaitFor("Please input your amount");
                run.Answer("1234");
                run.WaitFor("[Success] Sent successfully.");

                Assert.Equal(1, other.Ask("userlike", Obj("u", other.Id)).GetInt("l"));
                Assert.True(other.Ask("userinfo", Obj("u", me)).GetBool("fb"));
                ISFSArray orders = other.Ask("offlinepay", SFSObject.NewInstance()).GetSFSArray("o");
                Assert.Equal(1234, orders.GetSFSObject(0).GetSFSArray("g").GetSFSObject(0).GetInt("a"));
                Assert.Equal(70000 - 1234, run.ServerUser(me).GetProperty("Chips").GetInt64());
            }
        }

        [Fact]
        public void MyProfile_EditName_TheNewNameShows()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7002))
            {
                run.LoginAsGuest();
                long me = run.OtherUser(other.Id);
                run.Touch(52, 676);
                run.WaitFor("screen: MyProfileScreen");
                run.Touch(428, 113);
                run.WaitFor("Please input your name");
                run.Answer("Alice Smith");

                other.WaitForVariable(me, "n", "Alice Smith");
                Assert.Equal("Alice Smith", run.ServerUser(me).GetProperty("Name").GetString());
            }
        }

        [Fact]
        public void ChangeAvatar_PickIconSevenAndOk_TheNewAvatarShows()
        {
            using (GameRun run = new GameRun())
            using (GameRun.Player other = new GameRun.Player(7003))
            {
                run.LoginAsGuest();
                long me = run.OtherUser(other.Id);
                run.Touch(52, 676);
                run.WaitFor("screen: MyProfileScreen");
                run.Touch(85, 150);
                run.WaitFor("screen: MyProfileHeadPicScreen");
                run.Touch(305, 452);
                run.Touch(362, 706);
                run.WaitForCount("screen: MyProfileScreen", 2);

                other.WaitForVariable(me, "i", "7");
                Assert.Equal("7", run.ServerUser(me).GetProperty("Icon").GetString());
            }
        }
    }
}
