// Stand-in for the SmartFox 2X client's SFSObject/ISFSObject: a typed key/value map (a Get unboxes, as the real one does).
namespace Sfs2X.Entities.Data
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This interface has only part of the real ISFSObject's members; the real one also has
    /// PutNull, IsNull, GetShort, GetFloat, GetByteArray and GetDump, for example.
    /// </summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        string[] GetKeys();
        int Size();
        bool GetBool(string key);
        int GetInt(string key);
        long GetLong(string key);
        double GetDouble(string key);
        string GetUtfString(string key);
        int[] GetIntArray(string key);
        long[] GetLongArray(string key);
        string[] GetUtfStringArray(string key);
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);
        void PutBool(string key, bool value);
        void PutInt(string key, int value);
        void PutLong(string key, long value);
        void PutDouble(string key, double value);
        void PutUtfString(string key, string value);
        void PutIntArray(string key, int[] value);
        void PutLongArray(string key, long[] value);
        void PutUtfStringArray(string key, string[] value);
        void PutSFSArray(string key, ISFSArray value);
        void PutSFSObject(string key, ISFSObject value);
    }

    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        private T Get<T>(string key)
        {
            object value;
            return data.TryGetValue(key, out value) && value != null ? (T)value : default(T);
        }

        internal void Put(string key, object value) { data[key] = value; }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public string[] GetKeys() { return data.Keys.ToArray(); }
        public int Size() { return data.Count; }
        public bool GetBool(string key) { return Get<bool>(key); }
        public int GetInt(string key) { return Get<int>(key); }
        public long GetLong(string key) { return Get<long>(key); }
        public double GetDouble(string key) { return Get<double>(key); }
        public string GetUtfString(string key) { return Get<string>(key); }
        public int[] GetIntArray(string key) { return Get<int[]>(key); }
        public long[] GetLongArray(string key) { return Get<long[]>(key); }
        public string[] GetUtfStringArray(string key) { return Get<string[]>(key); }
        public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }
        public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }
        public void PutBool(string key, bool value) { Put(key, value); }
        public void PutInt(string key, int value) { Put(key, value); }
        public void PutLong(string key, long value) { Put(key, value); }
        public void PutDouble(string key, double value) { Put(key, value); }
        public void PutUtfString(string key, string value) { Put(key, value); }
        public void PutIntArray(string key, int[] value) { Put(key, value); }
        public void PutLongArray(string key, long[] value) { Put(key, value); }
        public void PutUtfStringArray(string key, string[] value) { Put(key, value); }
        public void PutSFSArray(string key, ISFSArray value) { Put(key, value); }
        public void PutSFSObject(string key, ISFSObject value) { Put(key, value); }
    }
}
