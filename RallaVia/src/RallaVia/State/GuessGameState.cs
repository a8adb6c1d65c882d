using System.Runtime.Serialization;

namespace RallaVia.State
{
    /// <summary>
    /// Saved state of the big-or-small card game (GuessDaXiao), written with DataContract
    /// serialization under the key "GuessGameState", so a round survives a restart.
    /// </summary>
    [DataContract]
    public class GuessGameState
    {
        /// <summary>
        /// A round is running (a red jewel has been spent on it).
        /// </summary>
        [DataMember]
        public bool isGaming;
        [DataMember]
        public bool isGuess;
        /// <summary>
        /// 1 before the start button is pressed; the new-instance defaults here match the values
        /// GuessDaXiao resets to after a round.
        /// </summary>
        [DataMember]
        public int step = 1;
        [DataMember]
        public int playNumber = 1;
        [DataMember]
        public int collectNumber = 10000;
        [DataMember]
        public int note;
        /// <summary>
        /// Index of the card shown, 0..53.
        /// </summary>
        [DataMember]
        public int randomXuhao;
        /// <summary>
        /// 1 win, 2 draw, 3 lose.
        /// </summary>
        [DataMember]
        public int result;
    }
}
