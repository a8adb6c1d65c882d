// Stand-in for the SmartFox 2X wire protocol: length-prefixed UTF-8 JSON messages whose values carry type tags.
namespace Sfs2X.Protocol
{
    using System;
    using System.Buffers.Binary;
    using System.IO;
    using System.Linq;
    using System.Text.Json;
    using Sfs2X.Entities.Data;

    /// <summary>One message is a 4-byte big-endian length and a JSON object {key: [tag, value]}; tags: n b i l d s ia la sa o a.
    /// Key c names the message. Client to server: login {u, p, z, d}, logout, join {id|n, pw, leave, spec}, leave {r},
    /// pubmsg {m, d, r}, ext {cmd, d, r?}. Server to client: login {ok, e | z, me, rl, d}, logout, join {room, ul}, joinerr {e},
    /// uenter {r, user}, uexit {r, u}, uvars {u, v}, rvars {r, v}, pubmsg {r, u, m, d}, ext {cmd, d}.
    /// A user is {i, n, v}, a room {i, n, g, pw, v}; in v (variables) a null value removes the variable.</summary>
    public static class WireCodec
    {
        public const int MaxMessage = 16 * 1024 * 1024;

        public static void Write(Stream stream, ISFSObject message)
        {
            byte[] body = Encode(message);
            byte[] frame = new byte[4 + body.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, body.Length);
            body.CopyTo(frame, 4);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>Reads one message; null at the end of the stream.</summary>
        public static ISFSObject Read(Stream stream)
        {
            byte[] head = new byte[4];
            if (!ReadFully(stream, head)) return null;
            int length = BinaryPrimitives.ReadInt32BigEndian(head);
            if (length < 0 || length > MaxMessage) throw new IOException("bad message length " + length);
            byte[] body = new byte[length];
            if (!ReadFully(stream, body)) throw new EndOfStreamException();
            return Decode(body);
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    if (read == 0) return false;
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return true;
        }

        public static byte[] Encode(ISFSObject obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms)) WriteObject(w, (SFSObject)obj);
                return ms.ToArray();
            }
        }

        public static ISFSObject Decode(byte[] body)
        {
            using (JsonDocument doc = JsonDocument.Parse(body)) return ReadObject(doc.RootElement);
        }

        private static void WriteObject(Utf8JsonWriter w, SFSObject obj)
        {
            w.WriteStartObject();
            foreach (var pair in obj.data)
            {
                w.WritePropertyName(pair.Key);
                WriteValue(w, pair.Value);
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object value)
        {
            w.WriteStartArray();
            switch (value)
            {
                case null: w.WriteStringValue("n"); break;
                case bool b: w.WriteStringValue("b"); w.WriteBooleanValue(b); break;
                case int i: w.WriteStringValue("i"); w.WriteNumberValue(i); break;
                case long l: w.WriteStringValue("l"); w.WriteNumberValue(l); break;
                case double d: w.WriteStringValue("d"); w.WriteNumberValue(d); break;
                case string s: w.WriteStringValue("s"); w.WriteStringValue(s); break;
                case int[] ia: w.WriteStringValue("ia"); w.WriteStartArray(); foreach (int x in ia) w.WriteNumberValue(x); w.WriteEndArray(); break;
                case long[] la: w.WriteStringValue("la"); w.WriteStartArray(); foreach (long x in la) w.WriteNumberValue(x); w.WriteEndArray(); break;
                case string[] sa: w.WriteStringValue("sa"); w.WriteStartArray(); foreach (string x in sa) w.WriteStringValue(x); w.WriteEndArray(); break;
                case SFSObject o: w.WriteStringValue("o"); WriteObject(w, o); break;
                case SFSArray a:
                    w.WriteStringValue("a");
                    w.WriteStartArray();
                    foreach (object x in a.data) WriteValue(w, x);
                    w.WriteEndArray();
                    break;
                default: throw new ArgumentException("unsupported value type " + value.GetType());
            }
            w.WriteEndArray();
        }

        private static SFSObject ReadObject(JsonElement e)
        {
            SFSObject obj = new SFSObject();
            foreach (JsonProperty p in e.EnumerateObject()) obj.Put(p.Name, ReadValue(p.Value));
            return obj;
        }

        private static object ReadValue(JsonElement e)
        {
            string tag = e[0].GetString();
            if (tag == "n") return null;
            JsonElement v = e[1];
            switch (tag)
            {
                case "b": return v.GetBoolean();
                case "i": return v.GetInt32();
                case "l": return v.GetInt64();
                case "d": return v.GetDouble();
                case "s": return v.GetString();
                case "ia": return v.EnumerateArray().Select(x => x.GetInt32()).ToArray();
                case "la": return v.EnumerateArray().Select(x => x.GetInt64()).ToArray();
                case "sa": return v.EnumerateArray().Select(x => x.GetString()).ToArray();
                case "o": return ReadObject(v);
                case "a":
                    SFSArray a = new SFSArray();
                    foreach (JsonElement x in v.EnumerateArray()) a.Add(ReadValue(x));
                    return a;
                default: throw new InvalidDataException("unknown type tag " + tag);
            }
        }
    }
}
