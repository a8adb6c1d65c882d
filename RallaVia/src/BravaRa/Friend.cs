/*
 * Holds one friend's profile and presence data as plain settable properties, with no logic or
 * validation of its own; several values come both raw and as a separate display string.
 */
using Microsoft.Xna.Framework;

namespace BravaRa
{
    public class Friend
    {
        public long AEUserID { get; set; }
        public string FaceBookID { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Stored apart from DisplayName, so setting either one leaves the other unchanged; the
        /// same holds for the other raw and display pairs.
        /// </summary>
        public string DisplayName_Show { get; set; }
        public int Account { get; set; }
        public string AccountString { get; set; }
        public string Title { get; set; }
        public int Level_User_Days { get; set; }
        public int Level_User { get; set; }
        public string HeadPic { get; set; }
        public string Source { get; set; }
        public bool IsInvited { get; set; }
        public bool IsVip { get; set; }
        public int Level_ThisGame { get; set; }
        public string Level_ThisGame_Show { get; set; }
        public bool IsOnLine { get; set; }
        public int CurrentRoomID { get; set; }
    }
}
