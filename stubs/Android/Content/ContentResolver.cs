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

        /// <summary>No content provider runs here (no media store), so no query has a provider to answer it: null, as Android gives then.</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return null;
        }
    }
}
