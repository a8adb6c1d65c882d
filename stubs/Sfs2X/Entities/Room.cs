// Stand-in for the SmartFox 2X client's Room, as the stand-in server describes it.
namespace Sfs2X.Entities
{
    using System.Collections.Generic;
    using Sfs2X.Entities.Variables;

    /// <summary>
    /// A class here; in the real client Room is an interface, implemented by SFSRoom.
    /// </summary>
    public class Room
    {
        internal readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable>();

        internal Room(int id, string name, string groupId, bool isPasswordProtected)
        {
            Id = id;
            Name = name;
            GroupId = groupId;
            IsPasswordProtected = isPasswordProtected;
            UserList = new List<User>();
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string GroupId { get; private set; }
        public bool IsPasswordProtected { get; private set; }
        public bool IsJoined { get; internal set; }
        public List<User> UserList { get; private set; }

        public UserVariable GetVariable(string name)
        {
            UserVariable variable;
            return variables.TryGetValue(name, out variable) ? variable : null;
        }

        public User GetUserByName(string name) { return UserList.Find(u => u.Name == name); }
    }
}
