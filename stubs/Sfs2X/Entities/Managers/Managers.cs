// Stand-in for the SmartFox 2X client's room, user and buddy managers: the client's view of the zone.
namespace Sfs2X.Entities.Managers
{
    using System.Collections.Generic;
    using Sfs2X.Entities;

    public class SFSRoomManager
    {
        private readonly List<Room> rooms = new List<Room>();

        public List<Room> GetRoomList() { return new List<Room>(rooms); }
        public Room GetRoomByName(string name) { return rooms.Find(r => r.Name == name); }
        public Room GetRoomById(int id) { return rooms.Find(r => r.Id == id); }

        /// <summary>
        /// Internal here, so game code cannot call it; the real room manager offers GetJoinedRooms
        /// publicly.
        /// </summary>
        internal List<Room> GetJoinedRooms() { return rooms.FindAll(r => r.IsJoined); }

        internal void AddRoom(Room room)
        {
            rooms.RemoveAll(r => r.Id == room.Id);
            rooms.Add(room);
        }

        internal void Clear() { rooms.Clear(); }
    }

    public class SFSUserManager
    {
        private readonly List<User> users = new List<User>();

        public List<User> GetUserList() { return new List<User>(users); }
        public User GetUserByName(string name) { return users.Find(u => u.Name == name); }

        /// <summary>
        /// Internal here, so game code cannot call it; the real user manager offers GetUserById
        /// publicly.
        /// </summary>
        internal User GetUserById(int id) { return users.Find(u => u.Id == id); }
        internal void AddUser(User user) { if (!users.Contains(user)) users.Add(user); }
        internal void RemoveUser(User user) { users.Remove(user); }
        internal void Clear() { users.Clear(); }
    }

    public class SFSBuddyManager
    {
        private readonly List<Buddy> buddies = new List<Buddy>();

        public List<Buddy> BuddyList { get { return new List<Buddy>(buddies); } }

        internal Buddy GetBuddyByName(string name) { return buddies.Find(b => b.Name == name); }
        internal void AddBuddy(Buddy buddy) { buddies.Add(buddy); }
        internal void Clear() { buddies.Clear(); }
    }
}
