/*
 * Holds a play screen's state as a data contract. Most of it comes in triples numbered 1 to 3,
 * such as spin and random times, stop, jitter and fuzzy flags, texture positions, ids and texture
 * types. Screen flags and counters such as note, win and freeSpin make up the rest.
 * DataContractSerializer builds the object without running constructors or field initializers, so
 * after loading, every value comes from the saved data, and members missing from it are zero,
 * false or null.
 */
using System.Runtime.Serialization;
using Microsoft.Xna.Framework;

namespace RallaVia.State
{
    [DataContract]
    public class GamePlayState
    {
        [DataMember]
        public float spinTime1;
        [DataMember]
        public float spinTime2;
        [DataMember]
        public float spinTime3;
        [DataMember]
        public bool isSpin;
        [DataMember]
        public float randomTime1;
        [DataMember]
        public float randomTime2;
        [DataMember]
        public float randomTime3;
        [DataMember]
        public bool spinColumn1;
        [DataMember]
        public bool spinColumn2;
        [DataMember]
        public bool spinColumn3;
        [DataMember]
        public Vector2 prePosition;
        [DataMember]
        public Vector2 curPosition;
        [DataMember]
        public bool isNote;
        [DataMember]
        public int isPaytable;
        [DataMember]
        public bool isMenu;
        [DataMember]
        public bool clickPaytable;
        [DataMember]
        public int stopSpin;
        /// <summary>
        /// The initial values here (1 for line, 28 for f) apply only to objects created with new,
        /// not to deserialized ones.
        /// </summary>
        [DataMember]
        public int line = 1;
        [DataMember]
        public bool isFuzzy1;
        [DataMember]
        public bool isFuzzy2;
        [DataMember]
        public bool isFuzzy3;
        [DataMember]
        public float t1;
        [DataMember]
        public float t2;
        [DataMember]
        public float t3;
        /// <summary>
        /// Sized 15 * 3 + 5, that is 50 entries. A loaded array takes the length it was saved with,
        /// not the length given here.
        /// </summary>
        [DataMember]
        public Vector2[] texturesPosition = new Vector2[15 * 3 + 5];
         [DataMember]
        public Vector2 offPosition = Vector2.Zero;
        [DataMember]
        public Vector2 flickOffPosition = Vector2.Zero;
        [DataMember]
        public Vector2 flickOffPosition1 = Vector2.Zero;
        [DataMember]
        public Vector2 flickOffPosition2 = Vector2.Zero;
        [DataMember]
        public Vector2 flickOffPosition3 = Vector2.Zero;
        [DataMember]
        public Vector2 lastOffPosition = Vector2.Zero;
        [DataMember]
        public int f = 28;
        [DataMember]
        public int JitterNumber;


        [DataMember]
        public bool jitterNumberOne;
        [DataMember]
        public bool jitterNumberTwo;
        [DataMember]
        public bool jitterNumberThree;
        [DataMember]
        public bool stopOne;
        [DataMember]
        public bool stopTwo;
        [DataMember]
        public bool stopThree;
        [DataMember]
        public int int1;
        [DataMember]
        public int int2;
        [DataMember]
        public int int3;
        [DataMember]
        public int intPosition1;
        [DataMember]
        public int intPosition2;
        [DataMember]
        public int intPosition3;
        [DataMember]
        public bool isClickPaytable;
        [DataMember]
        public bool isClickMenu;
        [DataMember]
        public bool isFlashingEffect;
        [DataMember]
        public bool isBright;
        [DataMember]
        public bool isAwardLight;
        [DataMember]
        public int JitterNumber1;
        [DataMember]
        public int JitterNumber2;
        [DataMember]
        public int JitterNumber3;
        [DataMember]
        public bool isPlayLight1;
        [DataMember]
        public int lightNumber;
        [DataMember]
        public bool isAllBright;
        /// <summary>
        /// Nine strings by default, each null until assigned, so code reading an entry must allow
        /// for null.
        /// </summary>
        [DataMember]
        public string[] pointSpritesCollisionPictureID = new string[9];


        /// <summary>
        /// texturesPosition1, id1 and texture_type1 each hold 11 entries, as do the sets for 2 and
        /// 3, so one index addresses the matching entry in all three arrays of a set.
        /// </summary>
        [DataMember]
        public Vector2[] texturesPosition1 = new Vector2[11];
        [DataMember]
        public Vector2[] texturesPosition2 = new Vector2[11];
        [DataMember]
        public Vector2[] texturesPosition3 = new Vector2[11];
        [DataMember]
        public int[] id1 = new int[11];
        [DataMember]
        public int[] id2 = new int[11];
        [DataMember]
        public int[] id3 = new int[11];
        [DataMember]
        public string[] texture_type1 = new string[11];
        [DataMember]
        public string[] texture_type2 = new string[11];
        [DataMember]
        public string[] texture_type3 = new string[11];
        [DataMember]
        public int note;
        [DataMember]
        public int noteLine;
        [DataMember]
        public long win;
        [DataMember]
        public int freeSpin;
        [DataMember]
        public bool isAcceptedResult;

    }
}
