/*
 * Describes one machine entry as a data contract. Only fields marked DataMember are serialized,
 * each under its field name, so renaming a field changes the key a DataContract serializer reads
 * or writes.
 */
using System.Runtime.Serialization;

namespace RallaVia
{
    [DataContract]
    public class Machine
    {
        [DataMember]
        public string name;
        [DataMember]
        public string describe;
        [DataMember]
        public int unlockMoney;
        [DataMember]
        public int unlockLevel;
        [DataMember]
        public int StaticNumber;
        [DataMember]
        public string iconPath;
        [DataMember]
        public string resoucePath;
        [DataMember]
        public bool haveJackpot;
        [DataMember]
        public int versionID;
    }
}
