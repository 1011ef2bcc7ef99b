using System;
using System.IO;
using System.Windows.Forms;

namespace EvroZo
{
    /// <summary>The program's own places, and paths shown shortened against them.</summary>
    public static class ThisPlate
    {
        static readonly string[] Marks = { "[程序目录]", "[我的文档]" };

        /// <summary>The folder of place n: 0 the program folder, 1 the user's documents.</summary>
        static string Folder(int n)
        {
            string f = n == 0 ? Application.StartupPath : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            return f.TrimEnd('\\', '/');
        }

        /// <summary>
        /// With shorten, a path under place n (0 the program folder, 1 the user's documents) starts with that place's
        /// mark instead of its folder, for display; without, the mark is turned back into the folder.
        /// </summary>
        public static void ReplacePath(ref string path, int n = 0, bool shorten = true)
        {
            if (string.IsNullOrEmpty(path) || n < 0 || n >= Marks.Length) return;
            string folder = Folder(n);
            if (shorten)
            {
                if (folder.Length > 0 && path.StartsWith(folder, StringComparison.OrdinalIgnoreCase)
                    && (path.Length == folder.Length || path[folder.Length] == '\\' || path[folder.Length] == '/'))
                    path = Marks[n] + path.Substring(folder.Length);
            }
            else if (path.StartsWith(Marks[n], StringComparison.Ordinal))
            {
                path = folder + path.Substring(Marks[n].Length);
            }
        }
    }
}
