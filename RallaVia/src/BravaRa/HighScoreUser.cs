using System;

namespace BravaRa
{
    /// <summary>
    /// Plain data holder with no checks; strings start null and numbers at zero until a caller sets
    /// them.
    /// </summary>
    public class HighScoreUser
    {
        public string Type { set; get; }
        public string SmallType { set; get; }
        public Int64 AEUserID { set; get; }
        public string DisplayName { set; get; }
        public string DisplayNameShow { set; get; }
        /// <summary>
        /// Nothing keeps AccountString in step with Account, or Level_Show with Level; each one is
        /// set separately.
        /// </summary>
        public int Account { set; get; }
        public string AccountString { set; get; }
        public int Level { set; get; }
        public string Level_Show { set; get; }
        public string Value { set; get; }
        public int Order { set; get; }
        public int Me { set; get; }
        public int All { set; get; }
        public string Now { set; get; }
    }
}
