using System;
using System.Runtime.Serialization;

namespace RallaVia.GameClients
{
    /// <summary>
    /// One message of the user's inbox, filled from the server's "getm" reply and cached per user
    /// in shared state. PreId is the Id of the next older message (0 or less for the oldest).
    /// </summary>
    [DataContract]
    public class MessageItem
    {
        [DataMember]
        public long Id;
        [DataMember]
        public long PreId;
        [DataMember]
        public long SenderId;
        [DataMember]
        public string SenderName;
        /// <summary>
        /// "f"/"b" friend request, "i" invitation, "g" help request, "p" gift, "m" text message.
        /// </summary>
        [DataMember]
        public string Type;
        [DataMember]
        public string Content;
        [DataMember]
        public DateTime DateTime;
        [DataMember]
        public bool IsRead;
        [DataMember]
        public string BookMark;
    }
}
