using System;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>Grade and diameter, "C12", "B20".</summary>
    [System.ComponentModel.TypeConverter(typeof(JB_ZJConverter))]
    public struct JB_ZJ : IFileObject, IEquatable<JB_ZJ>
    {
        // Rebuilt from the callers (016 ZGJClass builds the text as JB + ZJ): the original pattern is not in the repo.
        static readonly Regex Rx = new Regex("(?<JB>" + Grand.JB.Exp + ")(?<ZJ>" + Grand.ZJ.Exp + ")");

        public JB JB;
        public ZJ ZJ;

        /// <summary>Grade code 25, diameter 14 (015 GangDIYPlate's "no second bar" value; the name carries the values).</summary>
        public static readonly JB_ZJ _25_14 = new JB_ZJ(25, 14);

        public JB_ZJ(JB jb, ZJ zj) { JB = jb; ZJ = zj; }

        public JB_ZJ(string text) { this = From(text); }

        /// <summary>The diameter (015's name for it, from LayerKey).</summary>
        public ZJ SectionId { get { return ZJ; } }

        /// <summary>The first grade+diameter in the text, or null; replaceIt cuts it out of the text.</summary>
        public static JB_ZJ? Extract(ref string text, bool replaceIt = false)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            return new JB_ZJ(m.Groups["JB"].Value, SpecMatch.Float(m.Groups["ZJ"]));
        }

        static JB_ZJ From(string text)
        {
            JB_ZJ? v = Extract(ref text, false);
            return v.HasValue ? v.Value : default(JB_ZJ);
        }

        public string RepString { get { return ZJ.IsZero ? "" : JB.RepString + ZJ; } }
        public override string ToString() { return ZJ.IsZero ? "" : JB.ToString() + ZJ; }

        /// <summary>2 bytes: grade, then the diameter in whole mm (010 PillarVert.Open reads exactly two).</summary>
        public byte[] GetBytes() { return new byte[] { JB.ToByte(), (byte)ZJ.ToInt32() }; }

        public static JB_ZJ To(byte[] b) { return new JB_ZJ(b[0], (int)b[1]); }

        public static implicit operator JB_ZJ(string text) { return From(text); }
        /// <summary>A count before the spec gives the count+spec text, "4" + C25 = "4C25".</summary>
        public static string operator +(int count, JB_ZJ v) { return count + v.ToString(); }
        public static bool operator ==(JB_ZJ a, JB_ZJ b) { return a.JB == b.JB && a.ZJ == b.ZJ; }
        public static bool operator !=(JB_ZJ a, JB_ZJ b) { return !(a == b); }
        public bool Equals(JB_ZJ other) { return this == other; }
        public override bool Equals(object obj) { return obj is JB_ZJ && this == (JB_ZJ)obj; }
        public override int GetHashCode() { return JB.GetHashCode() * 397 ^ ZJ.GetHashCode(); }

        public void Write(IWriteObject f) { JB.Write(f); ZJ.Write(f); }
        public void Read(IReadObject f) { JB.Read(f); ZJ.Read(f); }
    }
}
