// Stand-in game server: what the game rules (GameLogic) may ask of the SmartFox zone that carries them.
namespace Server.Game
{
    using System.Collections.Generic;
    using Sfs2X.Entities.Data;

    public interface IZone
    {
        /// <summary>Sends an extension response to one user, if that user is online.</summary>
        void Send(long userId, string cmd, ISFSObject parameters);

        /// <summary>Sends an extension response to every user in the named room.</summary>
        void SendToRoom(string roomName, string cmd, ISFSObject parameters);

        /// <summary>Sets the user's variables (n, i, l, cp, vip, t, r) and tells every client that sees the user.</summary>
        void SetUserVariables(long userId, IDictionary<string, object> variables);

        /// <summary>Sets a room variable (such as j, the jackpot) and tells the users in the room.</summary>
        void SetRoomVariable(string roomName, string name, object value);

        /// <summary>Sends the user buddies {n user id, nn nickname, v buddy variables}, each with its online state: the whole buddy list, or news of buddies in it.</summary>
        void SendBuddies(long userId, ISFSArray buddies, bool wholeList);

        bool IsOnline(long userId);

        IEnumerable<long> UsersInRoom(string roomName);
    }
}
