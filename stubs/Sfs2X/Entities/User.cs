// Stand-in for the SmartFox 2X client's User, as the stand-in server describes it.
namespace Sfs2X.Entities
{
    using System.Collections.Generic;
    using Sfs2X.Entities.Variables;

    public class User
    {
        internal readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable>();

        internal User(int id, string name, bool isItMe)
        {
            Id = id;
            Name = name;
            IsItMe = isItMe;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool IsItMe { get; private set; }
        /// <summary>The stand-in server has no player slots, so every user is 0.</summary>
        public int PlayerId { get { return 0; } }

        public UserVariable GetVariable(string name)
        {
            UserVariable variable;
            return variables.TryGetValue(name, out variable) ? variable : null;
        }

        public bool IsJoinedInRoom(Room room) { return room != null && room.UserList.Contains(this); }
    }
}
