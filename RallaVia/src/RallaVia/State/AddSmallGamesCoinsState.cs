/*
 * A data contract that pairs an id, empty by default, with a number of coins to add.
 */
using System.Runtime.Serialization;

namespace RallaVia.State
{
    [DataContract]
    public class AddSmallGamesCoinsState
    {
        [DataMember]
        public string id="";

        [DataMember]
        public int AddCoins;
        public AddSmallGamesCoinsState()
        {
        }
    }
}
