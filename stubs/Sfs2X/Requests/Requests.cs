// Stand-in for the SmartFox 2X client's requests: each becomes one message of the stand-in wire protocol.
namespace Sfs2X.Requests
{
    using Sfs2X.Entities;
    using Sfs2X.Entities.Data;

    public interface IRequest
    {
    }

    public abstract class BaseRequest : IRequest
    {
        private readonly string command;

        protected BaseRequest(string command) { this.command = command; }

        /// <summary>
        /// Builds the message with no validation of the arguments; the real client's requests check
        /// them before sending and raise a validation error on bad input, such as an empty public
        /// message.
        /// </summary>
        internal ISFSObject ToMessage()
        {
            ISFSObject message = SFSObject.NewInstance();
            message.PutUtfString("c", command);
            Fill(message);
            return message;
        }

        internal abstract void Fill(ISFSObject message);
    }

    public class LoginRequest : BaseRequest
    {
        private readonly string userName, password, zoneName;
        private readonly ISFSObject parameters;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters) : base("login")
        {
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
            this.parameters = parameters;
        }

        internal override void Fill(ISFSObject message)
        {
            message.PutUtfString("u", userName);
            // Sends the password exactly as given; the real client sends it hashed together with
            // the session token.
            message.PutUtfString("p", password);
            message.PutUtfString("z", zoneName);
            message.PutSFSObject("d", parameters ?? SFSObject.NewInstance());
        }
    }

    public class LogoutRequest : BaseRequest
    {
        public LogoutRequest() : base("logout") { }

        internal override void Fill(ISFSObject message) { }
    }

    public class JoinRoomRequest : BaseRequest
    {
        private readonly object room;
        private readonly string password;
        private readonly int roomIdToLeave;
        private readonly bool asSpectator;

        /// <param name="roomIdToLeave">The joined room to leave first; a negative id leaves none.</param>
        public JoinRoomRequest(string name, string password, int roomIdToLeave, bool asSpectator) : this((object)name, password, roomIdToLeave, asSpectator) { }

        public JoinRoomRequest(int id, string password, int roomIdToLeave, bool asSpectator) : this((object)id, password, roomIdToLeave, asSpectator) { }

        private JoinRoomRequest(object room, string password, int roomIdToLeave, bool asSpectator) : base("join")
        {
            this.room = room;
            this.password = password;
            this.roomIdToLeave = roomIdToLeave;
            this.asSpectator = asSpectator;
        }

        internal override void Fill(ISFSObject message)
        {
            if (room is int) message.PutInt("id", (int)room);
            else message.PutUtfString("n", (string)room);
            message.PutUtfString("pw", password ?? "");
            message.PutInt("leave", roomIdToLeave);
            message.PutBool("spec", asSpectator);
        }
    }

    public class LeaveRoomRequest : BaseRequest
    {
        private readonly Room room;

        public LeaveRoomRequest(Room room) : base("leave") { this.room = room; }

        internal override void Fill(ISFSObject message) { if (room != null) message.PutInt("r", room.Id); }
    }

    public class PublicMessageRequest : BaseRequest
    {
        private readonly string text;
        private readonly ISFSObject parameters;
        private readonly Room room;

        public PublicMessageRequest(string message, ISFSObject parameters, Room targetRoom) : base("pubmsg")
        {
            text = message;
            this.parameters = parameters;
            room = targetRoom;
        }

        internal override void Fill(ISFSObject message)
        {
            message.PutUtfString("m", text);
            message.PutSFSObject("d", parameters ?? SFSObject.NewInstance());
            if (room != null) message.PutInt("r", room.Id);
        }
    }

    public class ExtensionRequest : BaseRequest
    {
        private readonly string extCmd;
        private readonly ISFSObject parameters;
        private readonly Room room;

        public ExtensionRequest(string extCmd, ISFSObject parameters) : this(extCmd, parameters, null) { }

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room) : base("ext")
        {
            this.extCmd = extCmd;
            this.parameters = parameters;
            this.room = room;
        }

        internal override void Fill(ISFSObject message)
        {
            message.PutUtfString("cmd", extCmd);
            message.PutSFSObject("d", parameters ?? SFSObject.NewInstance());
            if (room != null) message.PutInt("r", room.Id);
        }
    }
}
