using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Etable
{
    /// <summary>
    /// Settings shared by all programs of the suite ("name=value" lines in ETABLE/PublicSetup.txt
    /// under the program folder) and downloads of update files.
    /// </summary>
    public static class CommonSetup
    {
        static Dictionary<string, string> values;

        public static string SetupFile => Path.Combine(System.Windows.Forms.Application.StartupPath, "ETABLE", "PublicSetup.txt");

        /// <summary>
        /// Loads the shared settings again; a missing file gives none.
        /// </summary>
        public static void ReadSetup()
        {
            var d = new Dictionary<string, string>();
            if (File.Exists(SetupFile))
                foreach (string line in File.ReadAllLines(SetupFile))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                        d[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            values = d;
        }

        /// <summary>
        /// The shared setting <paramref name="name"/>, "" when it is not set; reads the file on first use.
        /// </summary>
        public static string PublicSetup(string name)
        {
            if (values == null)
                ReadSetup();
            string v;
            return values.TryGetValue(name, out v) ? v : "";
        }

        /// <summary>
        /// Downloads <paramref name="url"/> (a folder URL ending in "/" gets the file's name added)
        /// to <paramref name="path"/>, through a temporary file so a failed download leaves the old
        /// file; false when the download fails.
        /// </summary>
        public static bool DownUpdate(string path, string url)
        {
            if (url.EndsWith("/"))
                url += Path.GetFileName(path);
            string tmp = path + ".part";
            try
            {
                using (WebClient c = new WebClient())
                    c.DownloadFile(url, tmp);
                if (File.Exists(path))
                    File.Delete(path);
                File.Move(tmp, path);
                return true;
            }
            catch (Exception e) when (e is WebException || e is IOException || e is UnauthorizedAccessException)
            {
                if (File.Exists(tmp))
                    File.Delete(tmp);
                return false;
            }
        }
    }
}
