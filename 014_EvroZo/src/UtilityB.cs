using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Grand;

namespace EvroZo
{
    /// <summary>
    /// Helpers shared by the EvroZo entities: bar counts, label lengths, numbers taken out of typed input, the stored
    /// options, and entity creation by type name for reading files and pasting.
    /// </summary>
    public static class UtilityB
    {
        /// <summary>Assemblies the host has loaded (plug-ins); Newobject looks for types there too.</summary>
        public static readonly List<Assembly> AssemblyS = new List<Assembly>();

        /// <summary>The stored options: Option[key, default] reads a value (the default when none is stored), setting writes it.</summary>
        public static readonly OptionTable Option = new OptionTable();

        public sealed class OptionTable
        {
            public BVal this[string key, string defaultValue]
            {
                get { return new BVal(ConfigKeeper.GetValue<string>(key, defaultValue)); }
                set { ConfigKeeper.SetValue<string>(key, value.ToString()); }
            }
        }

        /// <summary>
        /// Bars at spacing jj over len: len/jj steps plus one, and one more when the part step left over is at least
        /// num of a spacing. For example len 1000, jj 300 gives 4, and the 100 left (1/3) adds one more with num 0.3.
        /// </summary>
        public static int GetSL(int len, int jj, double num = 0.3)
        {
            if (jj < 1 || len < 1) return 0;
            int rest = len % jj;
            int n = len / jj + 1;
            if (rest > 0 && (double)rest / jj >= num) n++;
            return n;
        }

        /// <summary>
        /// A length as written on a bar: whole mm, and when up is set raised to the next 10 mm (a bar is cut in
        /// 10 mm steps, so 1794.2 gives 1800); otherwise rounded to the nearest mm.
        /// </summary>
        public static int GetLen_1(double len, bool up = true)
        {
            int l = (int)Math.Round(len);
            if (!up) return l;
            int r = l % 10;
            return r == 0 ? l : l + (r > 0 ? 10 - r : -r);
        }

        /// <summary>The first signed number in txt ("-1200" gives -1200), taken out of txt; 0 when there is none.</summary>
        public static double GetLen_2(ref string txt)
        {
            return Val(Extract(ref txt, @"[-+]?\d+(\.\d+)?", ""));
        }

        /// <summary>An angle written with a degree mark ("135°", "135度") or after "∠", taken out of txt; 0 when there is none.</summary>
        public static int GetLen_4(ref string txt)
        {
            string a = Extract(ref txt, @"∠\s*\d+|\d+\s*[°度]", "");
            return (int)Val(Regex.Replace(a, @"[^\d]", ""));
        }

        /// <summary>All whole numbers in txt in order ("120|7" gives 120 and 7), taken out of txt.</summary>
        public static uint[] GetUInt(ref string txt)
        {
            List<uint> list = new List<uint>();
            foreach (Match m in Regex.Matches(txt, @"\d+"))
            {
                uint u;
                if (uint.TryParse(m.Value, out u)) list.Add(u);
            }
            txt = Regex.Replace(txt, @"\d+", "");
            return list.ToArray();
        }

        /// <summary>The first match of pattern in s; in s that match is replaced by replacement. "" when nothing matches.</summary>
        public static string Extract(ref string s, string pattern, string replacement)
        {
            if (s == null) return "";
            Match m = Regex.Match(s, pattern);
            if (!m.Success) return "";
            s = s.Substring(0, m.Index) + replacement + s.Substring(m.Index + m.Length);
            return m.Value;
        }

        /// <summary>The number s starts with, as Grand's Text.Val reads it.</summary>
        public static double Val(string s)
        {
            return Text.Val(s ?? "");
        }

        /// <summary>
        /// A new object of the type named typeName (full name), looked up in this library, the loaded plug-ins and the
        /// other assemblies of the program; null when no such type exists or it cannot be made.
        /// </summary>
        public static object Newobject(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            Type t = typeof(UtilityB).Assembly.GetType(typeName);
            for (int i = 0; t == null && i < AssemblyS.Count; i++) t = AssemblyS[i].GetType(typeName);
            if (t == null)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    t = a.GetType(typeName);
                    if (t != null) break;
                }
            }
            if (t == null || t.IsAbstract) return null;
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return null; }
        }

        /// <summary>
        /// Joins segments into point runs: a segment continues a run whose end meets its start or end (within 1 mm).
        /// A closed run repeats its first point at the end.
        /// </summary>
        public static List<Point2d[]> SLineToMLine<T>(IList<T> segments, Func<T, Point2d> start, Func<T, Point2d> end)
        {
            List<List<Point2d>> runs = new List<List<Point2d>>();
            List<T> rest = new List<T>(segments);
            while (rest.Count > 0)
            {
                List<Point2d> run = new List<Point2d> { start(rest[0]), end(rest[0]) };
                rest.RemoveAt(0);
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    for (int i = 0; i < rest.Count; i++)
                    {
                        Point2d s = start(rest[i]), e = end(rest[i]);
                        Point2d last = run[run.Count - 1], first = run[0];
                        if ((last - s).Length() < 1) run.Add(e);
                        else if ((last - e).Length() < 1) run.Add(s);
                        else if ((first - e).Length() < 1) run.Insert(0, s);
                        else if ((first - s).Length() < 1) run.Insert(0, e);
                        else continue;
                        rest.RemoveAt(i);
                        grown = true;
                        break;
                    }
                }
                runs.Add(run);
            }
            return runs.ConvertAll(r => r.ToArray());
        }

        /// <summary>Like the Win32 call: the high bit set (negative) while the key is held; covers Ctrl, Shift, Alt and the mouse buttons.</summary>
        public static short GetAsyncKeyState(int key)
        {
            bool down;
            switch ((Keys)key)
            {
                case Keys.ControlKey: down = (Control.ModifierKeys & Keys.Control) != 0; break;
                case Keys.ShiftKey: down = (Control.ModifierKeys & Keys.Shift) != 0; break;
                case Keys.Menu: down = (Control.ModifierKeys & Keys.Alt) != 0; break;
                case Keys.LButton: down = (Control.MouseButtons & MouseButtons.Left) != 0; break;
                case Keys.RButton: down = (Control.MouseButtons & MouseButtons.Right) != 0; break;
                case Keys.MButton: down = (Control.MouseButtons & MouseButtons.Middle) != 0; break;
                default: down = false; break;
            }
            return down ? short.MinValue : (short)0;
        }
    }

    /// <summary>A stored option value, read as text or as a number.</summary>
    public struct BVal
    {
        private readonly string text;
        public BVal(string text) { this.text = text ?? ""; }
        public override string ToString() { return text ?? ""; }
        public static explicit operator BVal(string s) { return new BVal(s); }
        public static explicit operator BVal(int v) { return new BVal(v.ToString(CultureInfo.InvariantCulture)); }
        public static explicit operator string(BVal v) { return v.ToString(); }
        /// <summary>The leading number of the text, 0 when there is none.</summary>
        public static explicit operator int(BVal v) { return (int)UtilityB.Val(v.ToString()); }
    }
}
