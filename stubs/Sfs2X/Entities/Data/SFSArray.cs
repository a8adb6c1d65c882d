// Stand-in for the SmartFox 2X client's SFSArray/ISFSArray: a typed list (a Get unboxes, as the real one does).
namespace Sfs2X.Entities.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface has only part of the real ISFSArray's members; the real one also has AddNull,
    /// IsNull, GetShort, GetFloat and GetDump, for example.
    /// </summary>
    public interface ISFSArray
    {
        int Count { get; }
        int Size();
        bool GetBool(int index);
        int GetInt(int index);
        long GetLong(int index);
        double GetDouble(int index);
        string GetUtfString(int index);
        ISFSArray GetSFSArray(int index);
        ISFSObject GetSFSObject(int index);
        void AddBool(bool value);
        void AddInt(int value);
        void AddLong(long value);
        void AddDouble(double value);
        void AddUtfString(string value);
        void AddSFSArray(ISFSArray value);
        void AddSFSObject(ISFSObject value);
    }

    public class SFSArray : ISFSArray
    {
        internal readonly List<object> data = new List<object>();

        public static SFSArray NewInstance() { return new SFSArray(); }

        private T Get<T>(int index) { object value = data[index]; return value == null ? default(T) : (T)value; }

        internal void Add(object value) { data.Add(value); }

        public int Count { get { return data.Count; } }
        public int Size() { return data.Count; }
        public bool GetBool(int index) { return Get<bool>(index); }
        public int GetInt(int index) { return Get<int>(index); }
        public long GetLong(int index) { return Get<long>(index); }
        public double GetDouble(int index) { return Get<double>(index); }
        public string GetUtfString(int index) { return Get<string>(index); }
        public ISFSArray GetSFSArray(int index) { return Get<ISFSArray>(index); }
        public ISFSObject GetSFSObject(int index) { return Get<ISFSObject>(index); }
        public void AddBool(bool value) { Add(value); }
        public void AddInt(int value) { Add(value); }
        public void AddLong(long value) { Add(value); }
        public void AddDouble(double value) { Add(value); }
        public void AddUtfString(string value) { Add(value); }
        public void AddSFSArray(ISFSArray value) { Add(value); }
        public void AddSFSObject(ISFSObject value) { Add(value); }
    }
}
