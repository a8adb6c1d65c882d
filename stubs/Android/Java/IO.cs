// Stand-in for Java.IO: File, FileInputStream/InputStream (Read gives -1 at the end) and ByteArrayOutputStream.
using System.IO;

namespace Java.IO
{
    public class File
    {
        private readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public string AbsolutePath
        {
            // GetFullPath also resolves . and .. segments; Java's getAbsolutePath only puts the
            // working directory in front of a relative path and keeps them.
            get { return System.IO.Path.GetFullPath(path); }
        }
    }

    public abstract class InputStream
    {
        /// <summary>Reads up to buffer.Length bytes; -1 at the end of the stream.</summary>
        public abstract int Read(byte[] buffer);

        public abstract void Close();
    }

    public class FileInputStream : InputStream
    {
        private readonly FileStream stream;

        public FileInputStream(File file)
        {
            stream = System.IO.File.OpenRead(file.AbsolutePath);
        }

        public override int Read(byte[] buffer)
        {
            int count = stream.Read(buffer, 0, buffer.Length);
            return count == 0 && buffer.Length > 0 ? -1 : count;
        }

        public override void Close()
        {
            stream.Dispose();
        }
    }

    public class ByteArrayOutputStream
    {
        private readonly MemoryStream bytes;

        public ByteArrayOutputStream(int size)
        {
            bytes = new MemoryStream(size);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            bytes.Write(buffer, offset, count);
        }

        public byte[] ToByteArray()
        {
            return bytes.ToArray();
        }

        /// <summary>As in Java, closing leaves the bytes readable.</summary>
        public void Close()
        {
        }
    }
}
