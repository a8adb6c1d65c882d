/*
 * Holds a dictionary of values in memory and loads or writes it as one binary file per store name
 * under IsolatedStorageRoot.Path/State. A loaded value stays encoded, as an Entry with its type
 * name and bytes, until Get first asks for it; it is then decoded with DataContractSerializer and
 * cached in place, except streams, which are rebuilt on every read. Set keeps values as given but
 * copies a Stream's bytes at once, and Save encodes live values and writes through a temporary
 * file. Changes exist only in memory until Save is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace AEMobile.Android.GameFramework
{
    /// <summary>
    /// A persistent typed key/value store: one file per store under IsolatedStorageRoot.Path, written by Save.
    /// Each entry keeps its value's type name next to its DataContract payload; a Stream is kept as its bytes.
    /// </summary>
    public class StateManager
    {
        /// <summary>
        /// The type name given to stream entries; Get and Entry.Read test it to return a new
        /// MemoryStream instead of deserializing.
        /// </summary>
        private const string StreamTypeName = "System.IO.Stream";
        private static readonly object sharedLock = new object();
        private static StateManager shared;

        private readonly string fileName;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>The application-wide store.</summary>
        public static StateManager Shared
        {
            get
            {
                lock (sharedLock)
                {
                    // Made on first use under the lock, so ApplicationSettings.dat is read once
                    // per process.
                    return shared ?? (shared = new StateManager("ApplicationSettings"));
                }
            }
        }

        public StateManager(string name)
        {
            fileName = System.IO.Path.Combine(IsolatedStorageRoot.Path, "State", name + ".dat");
            if (!File.Exists(fileName))
            {
                return;
            }
            // Layout, matching Save: an Int32 entry count, then for each entry the key and type
            // name as length-prefixed strings, an Int32 byte count and that many bytes.
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string key = reader.ReadString();
                    string typeName = reader.ReadString();
                    byte[] data = reader.ReadBytes(reader.ReadInt32());
                    // An empty type name marks a stored null, which is what Entry.Write produces
                    // for null.
                    values[key] = typeName.Length == 0 ? null : new Entry { TypeName = typeName, Data = data };
                }
            }
        }

        /// <summary>The value stored under key, or default(T) when there is none or it cannot be read as T.</summary>
        public T Get<T>(string key)
        {
            lock (values)
            {
                object value;
                if (!values.TryGetValue(key, out value))
                {
                    return default(T);
                }
                // A value that is not an Entry was set in this process or already decoded, and is
                // returned as it is.
                Entry entry = value as Entry;
                if (entry != null)
                {
                    try
                    {
                        value = entry.Read(typeof(T));
                    }
                    catch (Exception)
                    {
                        // Any decode failure leaves the entry encoded, so a later Get with another
                        // T can try again.
                        return default(T);
                    }
                    if (entry.TypeName != StreamTypeName)
                    {
                        // The decoded value replaces its Entry so later reads skip deserializing;
                        // a stream is not cached because each caller needs its own MemoryStream
                        // starting at position zero.
                        values[key] = value;
                    }
                }
                // A value of another type gives default(T): Get<int> on a decoded string returns
                // 0, while the string stays cached under the key.
                return value is T ? (T)value : default(T);
            }
        }

        public void Set<T>(string key, T value)
        {
            object stored = value;
            Stream stream = value as Stream;
            if (stream != null)
            {
                // The caller has usually read the stream already (Texture2D.FromStream), so all of it is copied.
                if (stream.CanSeek)
                {
                    stream.Position = 0;
                }
                // A stream that cannot seek is copied from wherever it currently stands.
                MemoryStream copy = new MemoryStream();
                stream.CopyTo(copy);
                // The bytes are taken now, so the caller may dispose its stream after Set, and
                // Save writes them unchanged.
                stored = new Entry { TypeName = StreamTypeName, Data = copy.ToArray() };
            }
            lock (values)
            {
                // Set replaces any earlier value for the key; a null value is kept and saved as
                // the empty-type marker.
                values[key] = stored;
            }
        }

        public bool Contains(string key)
        {
            lock (values)
            {
                return values.ContainsKey(key);
            }
        }

        public void Clear()
        {
            lock (values)
            {
                values.Clear();
            }
        }

        /// <summary>Writes the store to its file.</summary>
        public void Save()
        {
            lock (values)
            {
                // The State folder is made on the first Save, since the constructor never creates
                // it.
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileName));
                string temp = fileName + ".tmp";
                using (BinaryWriter writer = new BinaryWriter(File.Create(temp)))
                {
                    writer.Write(values.Count);
                    foreach (KeyValuePair<string, object> pair in values)
                    {
                        // Values never read since loading are written back from their original
                        // bytes without being decoded; only live values are serialized here.
                        Entry entry = pair.Value as Entry ?? Entry.Write(pair.Value);
                        writer.Write(pair.Key);
                        writer.Write(entry.TypeName);
                        writer.Write(entry.Data.Length);
                        writer.Write(entry.Data);
                    }
                }
                // The old file is replaced only after the temporary one is fully written and
                // closed, so a failed write leaves the previous store in place.
                File.Move(temp, fileName, true);
            }
        }

        /// <summary>A value as it is kept in the file.</summary>
        private class Entry
        {
            public string TypeName;
            public byte[] Data;

            public static Entry Write(object value)
            {
                if (value == null)
                {
                    return new Entry { TypeName = "", Data = new byte[0] };
                }
                Type type = value.GetType();
                MemoryStream data = new MemoryStream();
                new DataContractSerializer(type).WriteObject(data, value);
                // The assembly-qualified name lets Read find the exact type again, assembly
                // included.
                return new Entry { TypeName = type.AssemblyQualifiedName, Data = data.ToArray() };
            }

            public object Read(Type requested)
            {
                if (TypeName == StreamTypeName)
                {
                    return new MemoryStream(Data);
                }
                // When the stored type name no longer resolves, the requested T is used to decode
                // the bytes.
                Type type = Type.GetType(TypeName) ?? requested;
                return new DataContractSerializer(type).ReadObject(new MemoryStream(Data));
            }
        }
    }
}
