using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CADDraw.Control
{
    public partial class DwgTool : UserControl
    {
        /// <summary>
        /// Rebar-symbol replacements of the drawing clean-up (GJFH: 钢筋符号), read from GJFH.txt
        /// beside the plug-in: one pair a line, the text to find and its replacement separated by a
        /// tab. Empty when the file is missing; the clean-up commands then stop with a notice.
        /// </summary>
        public static Dictionary<string, string> Replace_GJFH = ReadGJFH(Path.Combine(
            Path.GetDirectoryName(typeof(DwgTool).Assembly.Location), "GJFH.txt"));

        private static Dictionary<string, string> ReadGJFH(string file)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] pair = line.Split('\t');
                    if (pair.Length == 2 && pair[0] != "")
                    {
                        map[pair[0]] = pair[1];
                    }
                }
            }
            return map;
        }

        /// <summary>Replaces every rebar symbol of Replace_GJFH in the text; true when anything changed.</summary>
        public static bool ReplaceSteelBarSymbol(ref string text)
        {
            string old = text;
            foreach (KeyValuePair<string, string> pair in Replace_GJFH)
            {
                text = text.Replace(pair.Key, pair.Value);
            }
            return text != old;
        }
    }
}
