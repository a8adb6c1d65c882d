// Stand-in for Android.Graphics.Bitmap and BitmapFactory: a picture read from a stream (kept as its bytes, not decoded).
using System.IO;

namespace Android.Graphics
{
    public class Bitmap
    {
        internal Bitmap(byte[] data)
        {
            Data = data;
        }

        internal byte[] Data { get; }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeStream(Stream stream)
        {
            using (MemoryStream bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return new Bitmap(bytes.ToArray());
            }
        }
    }
}
