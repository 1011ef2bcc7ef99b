using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Grand
{
    public static class Text
    {
        static readonly Regex NumberRx = new Regex(@"[-+]?(\d+(\.\d*)?|\.\d+)([eE][-+]?\d+)?");
        static readonly Regex LeadingRx = new Regex(@"^\s*[-+]?(\d+(\.\d*)?|\.\d+)([eE][-+]?\d+)?");

        /// <summary>Every number in the text, in order (invariant culture; anything else separates them).</summary>
        public static List<double> ToDoubleS(string text)
        {
            List<double> r = new List<double>();
            foreach (Match m in NumberRx.Matches(text ?? ""))
                r.Add(double.Parse(m.Value, CultureInfo.InvariantCulture));
            return r;
        }

        /// <summary>Every number in the text rounded to an int, so "300x600,2.5" gives 300, 600, 3.</summary>
        public static List<int> ToIntS(string text)
        {
            return ToDoubleS(text).ConvertAll(d => (int)Math.Round(d, MidpointRounding.AwayFromZero));
        }

        /// <summary>Like VB's Val: the number the text starts with (after blanks), 0 when it starts with none; "12.5m" gives 12.5.</summary>
        public static double Val(this string text)
        {
            Match m = LeadingRx.Match(text ?? "");
            return m.Success ? double.Parse(m.Value.Trim(), CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>Compares labels in natural order: runs of digits by value, so "KZ2" comes before "KZ10".</summary>
        public static int SortText(string a, string b)
        {
            a = a ?? ""; b = b ?? "";
            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int si = i, sj = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    string na = a.Substring(si, i - si).TrimStart('0'), nb = b.Substring(sj, j - sj).TrimStart('0');
                    int c = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
                    if (c != 0) return c;
                }
                else
                {
                    int c = a[i].CompareTo(b[j]);
                    if (c != 0) return c;
                    i++; j++;
                }
            }
            return (a.Length - i).CompareTo(b.Length - j);
        }

        /// <summary>
        /// A length in mm shown in a unit 10^level mm large with level decimals: "12345".ToUnitString(3) is "12.345" (m),
        /// "1500".ToUnitString(1) is "150.0" (cm); level 0 or less gives the rounded number itself.
        /// </summary>
        public static string ToUnitString(this string text, int level)
        {
            double v = Val(text);
            if (level <= 0) return Math.Round(v).ToString(CultureInfo.InvariantCulture);
            return (v / Math.Pow(10, level)).ToString("F" + level, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the label as it is and advances it by reference to the next one: the last run of digits is raised by one,
        /// keeping its width ("KZ09" gives "KZ09" and leaves "KZ10"); a label without digits gets "1" appended ("KZ" leaves "KZ1").
        /// </summary>
        public static string RaiseNO(ref string text)
        {
            string current = text ?? "";
            Match m = Regex.Match(current, @"\d+(?=\D*$)");
            if (!m.Success)
                text = current + "1";
            else
            {
                string n = (decimal.Parse(m.Value, CultureInfo.InvariantCulture) + 1).ToString(CultureInfo.InvariantCulture).PadLeft(m.Length, '0');
                text = current.Substring(0, m.Index) + n + current.Substring(m.Index + m.Length);
            }
            return current;
        }

        /// <summary>First match of pattern in text, or null; with remove the match is cut out of text.</summary>
        public static Match GetMatch(ref string text, string pattern, bool remove)
        {
            Match m = Regex.Match(text ?? "", pattern);
            if (!m.Success) return null;
            if (remove) text = text.Remove(m.Index, m.Length);
            return m;
        }

        /// <summary>The groups of the first match of pattern (null when none); with remove the match is cut out of text.</summary>
        public static GroupCollection GetGroups(ref string text, string pattern, bool remove = false)
        {
            Match m = GetMatch(ref text, pattern, remove);
            return m == null ? null : m.Groups;
        }

        /// <summary>
        /// The word (letters, digits, '_') that contains a match of pattern, e.g. "KZ1" out of "KZ1 600x600" for "Z";
        /// read without remove, a text without a match is a name in itself, its first word (011's label pick reads "KZ1"
        /// with "距"); "" when there is no such word. With remove the word is cut out of text.
        /// </summary>
        public static string ExtractName(ref string text, string pattern, bool remove)
        {
            Match m = GetMatch(ref text, @"\w*(?:" + pattern + @")\w*", remove) ?? (remove ? null : GetMatch(ref text, @"\w+", false));
            return m == null ? "" : m.Value.Trim();
        }

        /// <summary>Turns AutoCAD control codes into the characters they stand for: %%c Φ, %%d °, %%p ±, %%% %, \P a line break.</summary>
        public static string Paraphrase(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            StringBuilder sb = new StringBuilder(text);
            sb.Replace("%%c", "Φ").Replace("%%C", "Φ").Replace("%%d", "°").Replace("%%D", "°")
              .Replace("%%p", "±").Replace("%%P", "±").Replace("%%%", "%").Replace("\\P", "\n");
            return sb.ToString();
        }

        /// <summary>The file name without folder and extension: "a\b\KZ1.cksp" gives "KZ1".</summary>
        public static string GetFileName(string path)
        {
            path = path ?? "";
            return Path.GetFileNameWithoutExtension(path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1));
        }
    }

    /// <summary>Text helpers under the names the pillar program calls: a match kept in the text, its numbers.</summary>
    public static class EString
    {
        /// <summary>First match of pattern in text, or null; text is left as it is (Text.GetMatch without remove).</summary>
        public static Match GetMatch(ref string text, string pattern) { return Text.GetMatch(ref text, pattern, false); }

        /// <summary>The first number in the text ("BG12.5" gives 12.5), 0 when there is none.</summary>
        public static float ToSingle(string text)
        {
            List<double> r = Text.ToDoubleS(text);
            return r.Count > 0 ? (float)r[0] : 0;
        }

        /// <summary>The first number in the text rounded to an int (as Text.ToIntS), 0 when there is none.</summary>
        public static int ToInt(string text)
        {
            List<int> r = Text.ToIntS(text);
            return r.Count > 0 ? r[0] : 0;
        }
    }
}
