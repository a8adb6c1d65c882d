/*
 * Reads integer tables, resource entries, layout settings and machine descriptions from XML,
 * turning repeated elements into parallel lists or arrays. Every reader walks all descendants with
 * a given element name in document order, so the nth entry of each output comes from the nth
 * matching element. The Read overloads and ReadRsource replace the caller's arrays, while
 * ReadPaytable and ReadMoban append to lists the caller must already have created. ReadMoban also
 * writes its scalar settings straight into static members of MobanData, and ReadStream rebuilds a
 * list of Machine objects from a UTF-8 byte buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Schema;
using System.IO.IsolatedStorage;
using System.IO;
using System.Globalization;
using RallaVia;
using Microsoft.Xna.Framework;

namespace RallaVia
{
    /// <summary>
    /// Holds only static readers and keeps no state of its own between calls.
    /// </summary>
    class Readxml
    {

        /// <summary>
        /// Fills three parallel arrays from every element named machineType, taking its v1, v2 and
        /// v3 attributes, so index i of each array belongs to the ith matching element. The arrays
        /// passed in are replaced rather than filled, so their old contents and lengths do not
        /// matter. With no matching element, all three come back empty.
        /// </summary>
        public static void Read(ref int[] classJuanzhou1, ref int[] classJuanzhou2, ref int[] classJuanzhou3,
            string fileName, string machineType)
        {
            // XDocument.Load treats fileName as a path or URI, so a missing file or malformed XML
            // throws here, before any output is touched.
            XDocument doc = XDocument.Load(fileName);
            List<int> juanzhou1 = new List<int>();
            List<int> juanzhou2 = new List<int>();
            List<int> juanzhou3 = new List<int>();
            foreach (XElement content in doc.Descendants(machineType))
            {
                // A missing attribute makes Attribute return null and .Value throw, and
                // non-integer text throws FormatException. Either way the exception escapes before
                // the ref arrays are assigned, so the caller keeps its old arrays.
                int s1 = int.Parse(content.Attribute("v1").Value, CultureInfo.InvariantCulture);
                int s2 = int.Parse(content.Attribute("v2").Value, CultureInfo.InvariantCulture);
                int s3 = int.Parse(content.Attribute("v3").Value, CultureInfo.InvariantCulture);
                juanzhou1.Add(s1);
                juanzhou2.Add(s2);
                juanzhou3.Add(s3);
            }
            // The arrays are assigned only after the whole document has been read, which keeps the
            // three outputs equal in length and consistent with each other.
            classJuanzhou1 = juanzhou1.ToArray();
            classJuanzhou2 = juanzhou2.ToArray();
            classJuanzhou3 = juanzhou3.ToArray();
        }

        /// <summary>
        /// Uses the same scheme as the three-array overload, but with nine attributes v11 to v33,
        /// each feeding its own array. All nine arrays end with one entry per matching element and
        /// therefore share one length.
        /// </summary>
        public static void Read(ref int[] juanzhou11, ref int[] juanzhou12, ref int[] juanzhou13, ref int[] juanzhou21, ref int[] juanzhou22, ref int[] juanzhou23,
            ref int[] juanzhou31, ref int[] juanzhou32, ref int[] juanzhou33, string fileName, string machineType)
        {
            XDocument doc = XDocument.Load(fileName);
            List<int> juanzhou11a = new List<int>();
            List<int> juanzhou12a = new List<int>();
            List<int> juanzhou13a = new List<int>();
            List<int> juanzhou21a = new List<int>();
            List<int> juanzhou22a = new List<int>();
            List<int> juanzhou23a = new List<int>();
            List<int> juanzhou31a = new List<int>();
            List<int> juanzhou32a = new List<int>();
            List<int> juanzhou33a = new List<int>();
            foreach (XElement content in doc.Descendants(machineType))
            {
                // A missing or non-numeric attribute among the nine throws, leaving all nine ref
                // arrays as they were.
                int s11 = int.Parse(content.Attribute("v11").Value, CultureInfo.InvariantCulture);
                int s12 = int.Parse(content.Attribute("v12").Value, CultureInfo.InvariantCulture);
                int s13 = int.Parse(content.Attribute("v13").Value, CultureInfo.InvariantCulture);
                int s21 = int.Parse(content.Attribute("v21").Value, CultureInfo.InvariantCulture);
                int s22 = int.Parse(content.Attribute("v22").Value, CultureInfo.InvariantCulture);
                int s23 = int.Parse(content.Attribute("v23").Value, CultureInfo.InvariantCulture);
                int s31 = int.Parse(content.Attribute("v31").Value, CultureInfo.InvariantCulture);
                int s32 = int.Parse(content.Attribute("v32").Value, CultureInfo.InvariantCulture);
                int s33 = int.Parse(content.Attribute("v33").Value, CultureInfo.InvariantCulture);
                juanzhou11a.Add(s11);
                juanzhou12a.Add(s12);
                juanzhou13a.Add(s13);
                juanzhou21a.Add(s21);
                juanzhou22a.Add(s22);
                juanzhou23a.Add(s23);
                juanzhou31a.Add(s31);
                juanzhou32a.Add(s32);
                juanzhou33a.Add(s33);
            }
            // All nine assignments happen together at the end, so either every output is replaced
            // or none is.
            juanzhou11 = juanzhou11a.ToArray();
            juanzhou12 = juanzhou12a.ToArray();
            juanzhou13 = juanzhou13a.ToArray();
            juanzhou21 = juanzhou21a.ToArray();
            juanzhou22 = juanzhou22a.ToArray();
            juanzhou23 = juanzhou23a.ToArray();
            juanzhou31 = juanzhou31a.ToArray();
            juanzhou32 = juanzhou32a.ToArray();
            juanzhou33 = juanzhou33a.ToArray();
        }

        /// <summary>
        /// Appends one row to paytable and one to awardTable per element named machineType, keeping
        /// existing entries in both lists. Row i of one list pairs with row i of the other as long
        /// as both lists started equal in length. Both lists must already exist, because a null
        /// list throws at the first Add.
        /// </summary>
        public static void ReadPaytable(ref List<int[]> paytable, ref List<int[]> awardTable,
            string fileName, string machineType)
        {
            XDocument doc = XDocument.Load(fileName);
            foreach (XElement content in doc.Descendants(machineType))
            {
                // The value 999 marks an optional attribute that is absent. cell1 uses the same
                // default but, unlike cell2 and cell3, is always written to the row, so a missing
                // cell1 appears as 999 in position 0.
                int cell1 = content.Attribute("cell1") == null ? 999 : int.Parse(content.Attribute("cell1").Value, CultureInfo.InvariantCulture);
                int cell2 = content.Attribute("cell2") == null ? 999 : int.Parse(content.Attribute("cell2").Value, CultureInfo.InvariantCulture);
                int cell3 = content.Attribute("cell3") == null ? 999 : int.Parse(content.Attribute("cell3").Value, CultureInfo.InvariantCulture);
                // value1, value2, value3 and type are required. A missing one throws, and rows
                // already appended for earlier elements stay in the lists.
                int value1 = int.Parse(content.Attribute("value1").Value, CultureInfo.InvariantCulture);
                int value2 = int.Parse(content.Attribute("value2").Value, CultureInfo.InvariantCulture);
                int value3 = int.Parse(content.Attribute("value3").Value, CultureInfo.InvariantCulture);
                int value5 = content.Attribute("value5") == null ? 999 : int.Parse(content.Attribute("value5").Value, CultureInfo.InvariantCulture);
                int value10 = content.Attribute("value10") == null ? 999 : int.Parse(content.Attribute("value10").Value, CultureInfo.InvariantCulture);
                int value15 = content.Attribute("value15") == null ? 999 : int.Parse(content.Attribute("value15").Value, CultureInfo.InvariantCulture);
                int type = int.Parse(content.Attribute("type").Value, CultureInfo.InvariantCulture);
                List<int> yuansus = new List<int>();
                List<int> peilv = new List<int>();
                // The row layout is cell1, then cell2 and cell3 only if present, then type last.
                // For cell1=4, cell3=7, type=2 the row is [4, 7, 2]. The row length (2 to 4) is
                // one more than the number of cells given, and type is always the final entry.
                yuansus.Add(cell1);
                if (cell2 != 999)
                {
                    yuansus.Add(cell2);
                }
                if (cell3 != 999)
                {
                    yuansus.Add(cell3);
                }
                yuansus.Add(type);
                // Optional payouts are appended in the fixed order value5, value10, value15 and
                // skipped when absent, so positions shift. For example, value1=0, value2=5,
                // value3=20, value10=50 gives [0, 5, 20, 50], where index 3 holds value10 rather
                // than value5. An attribute written as 999 is dropped as if it were absent.
                peilv.Add(value1);
                peilv.Add(value2);
                peilv.Add(value3);
                if (value5 != 999)
                {
                    peilv.Add(value5);
                }
                if (value10 != 999)
                {
                    peilv.Add(value10);
                }
                if (value15 != 999)
                {
                    peilv.Add(value15);
                }
                paytable.Add(yuansus.ToArray());
                awardTable.Add(peilv.ToArray());
            }
        }

        /// <summary>
        /// Builds one Resource1 per element named machineType from its n and p attributes, kept as
        /// raw strings, and then replaces the caller's array. A missing attribute throws before the
        /// array is assigned.
        /// </summary>
        public static void ReadRsource(ref Slots.ResourceXml.Resource1[] resource,string fileName,string machineType)
        {
            XDocument doc = XDocument.Load(fileName);
            List<Slots.ResourceXml.Resource1> resources = new List<Slots.ResourceXml.Resource1>();
            foreach(XElement content in doc.Descendants(machineType))
            {
                string name = content.Attribute("n").Value;
                string path = content.Attribute("p").Value;
                Slots.ResourceXml.Resource1 resource1 = new Slots.ResourceXml.Resource1(name, path);
                resources.Add(resource1);
            }
            resource = resources.ToArray();
        }

        /// <summary>
        /// Loads a single document either from isolated storage or from Game.Activity.Assets, and
        /// resets MobanData through RestorationPosition. It then copies each known setting
        /// element's n attribute into MobanData or the ref ints, and appends Virtual and Paytable
        /// rows to the caller's lists. Because it writes into shared static state as it goes, a
        /// parse failure partway through leaves earlier settings already applied.
        /// </summary>
        public static void ReadMoban(ref int yuansuLength, ref int maxNote,
            ref List<int> juanzhou11, ref List<int> juanzhou12, ref List<int> juanzhou13,
            ref List<int> juanzhou21, ref List<int> juanzhou22, ref List<int> juanzhou23,
            ref List<int> juanzhou31, ref List<int> juanzhou32, ref List<int> juanzhou33,
            ref List<int[]> paytable, ref List<int[]> awardTable, string fileName, bool isLocal)
        {
            XElement root;
            if (!isLocal)
            {
                // When isLocal is false, fileName names a file in the application's user store,
                // and FileMode.Open throws if that file does not exist.
                IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForApplication();
                IsolatedStorageFileStream userStream = new IsolatedStorageFileStream(fileName, FileMode.Open, FileAccess.Read, userStore);
                StreamReader userReader = new StreamReader(userStream);
                // The whole file is read as text and trimmed of surrounding whitespace before
                // parsing, so leading blank lines or spaces never reach XElement.Parse.
                root = XElement.Parse(userReader.ReadToEnd().Trim());
            }
            else
            {              
                root = XElement.Load(Game.Activity.Assets.Open(fileName));
            }
            // This is called before any setting is read. Values found in the file override
            // whatever it sets, and settings the file omits keep the state it leaves.
            MobanData.RestorationPosition();
            foreach (XElement content in root.Descendants("IsHaveJackPot"))
            {
                // Only the exact, case-sensitive string true enables the flag; any other text,
                // including True, sets it false. If the element repeats, the last one wins, and if
                // it is absent the flag is not touched.
                if (content.Attribute("n").Value == "true")
                {
                    MobanData.IsHaveJackPot = true;
                }
                else
                {
                    MobanData.IsHaveJackPot = false;
                }
            }
            foreach (XElement content in root.Descendants("IsStaticFreeSpin"))
            {
                if (content.Attribute("n").Value == "true")
                {
                    MobanData.IsStaticFreeSpin = true;
                }
                else
                {
                    MobanData.IsStaticFreeSpin = false;
                }
            }
            foreach (XElement content in root.Descendants("YuansuTopPostionX"))
            {
                // Every position loop follows the same rule. Floats are parsed with the invariant
                // culture, so the file must use a dot as decimal separator, the last matching
                // element wins, and a missing element leaves the field unchanged.
                MobanData.yuansuTopPostionX = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("YuansuTopPostionY"))
            {
                MobanData.yuansuTopPostionY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("BetPositionX"))
            {
                MobanData.betPositionX = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("BetPositionY"))
            {
                MobanData.betPositionY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("LinePositionX"))
            {
                MobanData.linePositionX = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("LinePositionY"))
            {
                MobanData.linePositionY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("MaxPositionX"))
            {
                MobanData.maxPositionX = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("MaxPositionY"))
            {
                MobanData.maxPositionY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("SpinPositionX"))
            {
                MobanData.spinPositionX = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("SpinPositionY"))
            {
                MobanData.spinPositionY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("MenuPositionX"))
            {
                MobanData.menuPositionX = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("MenuPositionY"))
            {
                MobanData.menuPositionY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("PaytablePositionX"))
            {
                MobanData.paytablePositionX = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("PaytablePositionY"))
            {
                MobanData.paytablePositionY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("CameraPositionX"))
            {
                MobanData.cameraPositionX = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("CameraPositionY"))
            {
                MobanData.cameraPositionY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("JackPotX"))
            {
                MobanData.jackPotX = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("JackPotY"))
            {
                MobanData.jackPotY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("JackpotNumberY"))
            {
                MobanData.jackpotNumberY = float.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("SlotFontColor"))
            {
                // The colour is stored as the raw attribute text, with no conversion or
                // validation.
                MobanData.slotFontColor = content.Attribute("n").Value;
            }
            foreach (XElement content in root.Descendants("YuansuLength"))
            {
                // yuansuLength and maxNote are ref parameters rather than MobanData fields. If
                // their elements are absent, the caller's values come back unchanged.
                yuansuLength = int.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("MaxNote"))
            {
                maxNote = int.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("LightType"))
            {
                MobanData.lightType = int.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("BackgroundType"))
            {
                MobanData.backgroundType = int.Parse(content.Attribute("n").Value, CultureInfo.InvariantCulture);
            }
            foreach (XElement content in root.Descendants("Virtual"))
            {
                // Each Virtual element adds one value to each of the nine lists, using the same
                // v11 to v33 layout as the nine-array Read. Here the values are appended to the
                // existing lists instead of replacing them.
                int s11 = int.Parse(content.Attribute("v11").Value, CultureInfo.InvariantCulture);
                int s12 = int.Parse(content.Attribute("v12").Value, CultureInfo.InvariantCulture);
                int s13 = int.Parse(content.Attribute("v13").Value, CultureInfo.InvariantCulture);
                int s21 = int.Parse(content.Attribute("v21").Value, CultureInfo.InvariantCulture);
                int s22 = int.Parse(content.Attribute("v22").Value, CultureInfo.InvariantCulture);
                int s23 = int.Parse(content.Attribute("v23").Value, CultureInfo.InvariantCulture);
                int s31 = int.Parse(content.Attribute("v31").Value, CultureInfo.InvariantCulture);
                int s32 = int.Parse(content.Attribute("v32").Value, CultureInfo.InvariantCulture);
                int s33 = int.Parse(content.Attribute("v33").Value, CultureInfo.InvariantCulture);
                juanzhou11.Add(s11);
                juanzhou12.Add(s12);
                juanzhou13.Add(s13);
                juanzhou21.Add(s21);
                juanzhou22.Add(s22);
                juanzhou23.Add(s23);
                juanzhou31.Add(s31);
                juanzhou32.Add(s32);
                juanzhou33.Add(s33);
            }
            foreach (XElement content in root.Descendants("Paytable"))
            {
                // Rows are built as in ReadPaytable, extended with optional value25 and value50,
                // so an award row here holds 3 to 8 entries. The cell row still holds 2 to 4
                // entries, with type last.
                int cell1 = content.Attribute("cell1")==null ? 999 : int.Parse(content.Attribute("cell1").Value, CultureInfo.InvariantCulture);
                int cell2 = content.Attribute("cell2")==null ? 999 : int.Parse(content.Attribute("cell2").Value, CultureInfo.InvariantCulture);
                int cell3 = content.Attribute("cell3")==null ? 999 : int.Parse(content.Attribute("cell3").Value, CultureInfo.InvariantCulture);
                int value1 = int.Parse(content.Attribute("value1").Value, CultureInfo.InvariantCulture);
                int value2 = int.Parse(content.Attribute("value2").Value, CultureInfo.InvariantCulture);
                int value3 = int.Parse(content.Attribute("value3").Value, CultureInfo.InvariantCulture);
                int value5 = content.Attribute("value5")==null ? 999 : int.Parse(content.Attribute("value5").Value, CultureInfo.InvariantCulture);
                int value10 = content.Attribute("value10")==null ? 999 : int.Parse(content.Attribute("value10").Value, CultureInfo.InvariantCulture);
                int value15 = content.Attribute("value15")==null ? 999 : int.Parse(content.Attribute("value15").Value, CultureInfo.InvariantCulture);
                int value25 = content.Attribute("value25")==null ? 999 : int.Parse(content.Attribute("value25").Value, CultureInfo.InvariantCulture);
                int value50 = content.Attribute("value50")==null ? 999 : int.Parse(content.Attribute("value50").Value, CultureInfo.InvariantCulture);
                int type = int.Parse(content.Attribute("type").Value, CultureInfo.InvariantCulture);
                List<int> yuansus = new List<int>();
                List<int> peilv = new List<int>();
                yuansus.Add(cell1);
                if (cell2 != 999)
                {
                    yuansus.Add(cell2);
                }
                if (cell3 != 999)
                {
                    yuansus.Add(cell3);
                }
                yuansus.Add(type);
                peilv.Add(value1);
                peilv.Add(value2);
                peilv.Add(value3);
                if (value5 != 999)
                {
                    peilv.Add(value5);
                }
                if (value10 != 999)
                {
                    peilv.Add(value10);
                }
                if (value15 != 999)
                {
                    peilv.Add(value15);
                }
                if (value25 != 999)
                {
                    peilv.Add(value25);
                }
                if (value50 != 999)
                {
                    peilv.Add(value50);
                }
                paytable.Add(yuansus.ToArray());
                awardTable.Add(peilv.ToArray());
            }
        }

        /// <summary>
        /// Decodes temp as UTF-8, parses it, and rebuilds machineList from every Machine element.
        /// The list is cleared only after the parse succeeds, so malformed XML leaves it intact. A
        /// failure while reading a Machine, such as a missing child element or a bad number, is
        /// caught here and leaves the machines added so far.
        /// </summary>
        public static void ReadStream(ref List<Machine> machineList, byte[] temp)
        {
            try
            {
                XElement stream = XElement.Parse(Encoding.UTF8.GetString(temp, 0, temp.Length));
                machineList.Clear();
                foreach (XElement content in stream.Descendants("Machine"))
                {
                    Machine machine = new Machine();
                    machine.name = content.Element("Name").Value;
                    machine.describe=content.Element("Describe").Value;
                    machine.unlockMoney =int.Parse( content.Element("UnlockMoney").Value);
                    machine.unlockLevel = int.Parse(content.Element("UnlockLevel").Value);
                    machine.StaticNumber = int.Parse(content.Element("StaticNumber").Value);
                    machine.iconPath = content.Element("IconPath").Value;
                    machine.resoucePath = content.Element("ResoucePath").Value;
                    machine.versionID = int.Parse(content.Element("Version").Value);
                    // Only yes and no change haveJackpot; any other text leaves whatever value new
                    // Machine() gave it.
                    switch (content.Element("HaveJackpot").Value)
                    {
                        case "yes":
                            machine.haveJackpot = true;
                            break;
                        case "no":
                            machine.haveJackpot = false;
                            break;
                        default:
                            break;
                    }
                    // The machine is added only after every field has been read, so an element
                    // that fails contributes nothing.
                    machineList.Add(machine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
