// Stand-in for Android.Net.Uri: a URI as Android passes it in intents.
namespace Android.Net
{
    public class Uri
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        /// <summary>The decoded path (for a file: URI, the file's path).</summary>
        public string Path
        {
            get { return System.Uri.UnescapeDataString(new System.Uri(text).AbsolutePath); }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
