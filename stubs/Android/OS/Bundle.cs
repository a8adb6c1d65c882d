// Stand-in for Android.OS.Bundle: a map of named values passed between parts of the app.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutString(string key, string value) { values[key] = value; }

        public void PutInt(string key, int value) { values[key] = value; }

        public void PutLong(string key, long value) { values[key] = value; }

        public void PutStringArray(string key, string[] value) { values[key] = value; }

        public string GetString(string key) { return Get<string>(key); }

        public int GetInt(string key) { return Get<int>(key); }

        public long GetLong(string key) { return Get<long>(key); }

        public string[] GetStringArray(string key) { return Get<string[]>(key); }

        private T Get<T>(string key)
        {
            object value;
            // A value of another type silently gives the default here; Android gives the default
            // too but logs a warning.
            return values.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }
    }
}
