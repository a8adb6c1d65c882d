// Stand-in for the SmartFox 2X client's events: BaseEvent, its listener delegate and the event names.
namespace Sfs2X.Core
{
    using System.Collections;

    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, Hashtable args)
        {
            Type = type;
            Params = args ?? new Hashtable();
        }

        public string Type { get; private set; }
        public Hashtable Params { get; private set; }
    }

    /// <summary>
    /// SFSEvent names only some of the library's events here; the real class also has others, such
    /// as PRIVATE_MESSAGE and ROOM_CREATION_ERROR.
    /// </summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONFIG_LOAD_FAILURE = "configLoadFailure";
        public const string CONNECTION_RETRY = "connectionRetry";
        public const string CONNECTION_RESUME = "connectionResume";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGOUT = "logout";
        public const string LOGIN_ERROR = "loginError";
        public const string USER_VARIABLES_UPDATE = "userVariablesUpdate";
        public const string ROOM_GROUP_SUBSCRIBE = "roomGroupSubscribe";
        public const string ROOM_VARIABLES_UPDATE = "roomVariablesUpdate";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_ENTER_ROOM = "userEnterRoom";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string ROOM_ADD = "roomAdd";
        public const string ROOM_REMOVE = "roomRemove";
        public const string PLAYER_TO_SPECTATOR = "playerToSpectator";
        public const string PLAYER_TO_SPECTATOR_ERROR = "playerToSpectatorError";
        public const string SPECTATOR_TO_PLAYER = "spectatorToPlayer";
        public const string SPECTATOR_TO_PLAYER_ERROR = "spectatorToPlayerError";
        public const string INVITATION = "invitation";
        public const string INVITATION_REPLY = "invitationReply";
        public const string INVITATION_REPLY_ERROR = "invitationReplyError";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string PUBLIC_MESSAGE = "publicMessage";

        public SFSEvent(string type, Hashtable args) : base(type, args) { }
    }

    /// <summary>
    /// Only two buddy events are named here; the real SFSBuddyEvent also has BUDDY_LIST_INIT,
    /// BUDDY_MESSAGE and others.
    /// </summary>
    public class SFSBuddyEvent : BaseEvent
    {
        public const string BUDDY_ONLINE_STATE_UPDATE = "buddyOnlineStateUpdate";
        public const string BUDDY_VARIABLES_UPDATE = "buddyVariablesUpdate";

        public SFSBuddyEvent(string type, Hashtable args) : base(type, args) { }
    }
}
