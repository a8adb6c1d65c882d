// Stand-in for Android.Content.ContentResolver: opens the content that a URI names (here, files).
using System.IO;

namespace Android.Content
{
    public class ContentResolver
    {
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            return File.OpenRead(uri.Path);
        }
    }
}
