using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace AEMobile.Android.GameFramework
{
    /// <summary>Unpacks zip archives into a folder of isolated storage.</summary>
    public static class Compress
    {
        public static void Unzip(byte[] zipData, string folder)
        {
            Unzip(new MemoryStream(zipData), folder);
        }

        /// <summary>Extracts the archive's folders and files under IsolatedStorageRoot.Path/folder, replacing older copies.</summary>
        public static void Unzip(Stream zip, string folder)
        {
            string target = System.IO.Path.Combine(IsolatedStorageRoot.Path, folder.Trim('/', '\\'));
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Read))
            {
                archive.ExtractToDirectory(target, true);
            }
        }

        /// <summary>Extracts, then marks doneFlags[index] and calls completed when one is given.</summary>
        public static void Unzip(Stream zip, string folder, System.Action completed, List<bool> doneFlags, int index)
        {
            Unzip(zip, folder);
            doneFlags[index] = true;
            if (completed != null)
            {
                completed();
            }
        }
    }
}
