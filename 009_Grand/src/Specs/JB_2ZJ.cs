using System;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>One or two grade+diameter pairs, "C8" or "C8/10" (second grade only when it differs).</summary>
    public struct JB_2ZJ : IFileObject, IEquatable<JB_2ZJ>
    {
        // Rebuilt from the callers ("C8/10@200" in the help texts): the original pattern is not in the repo.
        internal const string Pattern = "(?<JB>" + JB.Exp + ")(?<ZJ>" + ZJ.Exp + ")([/,](?<JB2>" + JB.Exp + ")?(?<ZJ2>" + ZJ.Exp + "))?";
        static readonly Regex Rx = new Regex(Pattern);

        public static readonly JB_2ZJ None = new JB_2ZJ();
        /// <summary>Marks a spec that did not parse: grade set, no diameter.</summary>
        public static readonly JB_2ZJ 错误值 = new JB_2ZJ(JB.UNKNOW, -1, JB.UNKNOW, 0);

        public JB JB1, JB2;
        public ZJ ZJ1, ZJ2;

        public JB_2ZJ(JB jb1, ZJ zj1, JB jb2, ZJ zj2) { JB1 = jb1; ZJ1 = zj1; JB2 = jb2; ZJ2 = zj2; }

        /// <summary>One grade and diameter (no second pair).</summary>
        public JB_2ZJ(JB jb, ZJ zj) : this(jb, zj, jb, 0) { }

        public JB_2ZJ(JB_ZJ a, JB_ZJ b) : this(a.JB, a.ZJ, b.JB, b.ZJ) { }

        /// <summary>The first "C8" or "C8/10" in the text, or null; replaceIt cuts it out of the text.</summary>
        public static JB_2ZJ? Extract(ref string text, bool replaceIt = false)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            return m == null ? (JB_2ZJ?)null : From(m);
        }

        internal static JB_2ZJ From(Match m)
        {
            JB jb = m.Groups["JB"].Value;
            JB jb2 = m.Groups["JB2"].Value != "" ? (JB)m.Groups["JB2"].Value : jb;
            return new JB_2ZJ(jb, SpecMatch.Float(m.Groups["ZJ"]), jb2, SpecMatch.Float(m.Groups["ZJ2"]));
        }

        /// <summary>Two different sizes are set.</summary>
        public bool IsTwoType { get { return !ZJ2.IsZero && (ZJ2 != ZJ1 || JB2 != JB1); } }

        /// <summary>0: the first pair; 1: the second, or the first when there is no second.</summary>
        public JB_ZJ this[int i] { get { return i < 1 || ZJ2.IsZero ? new JB_ZJ(JB1, ZJ1) : new JB_ZJ(JB2, ZJ2); } }

        string Format(bool rep)
        {
            if (ZJ1.IsZero) return "";
            string s = (rep ? JB1.RepString : JB1.ToString()) + ZJ1;
            if (!IsTwoType) return s;
            return s + "/" + (JB2 != JB1 ? (rep ? JB2.RepString : JB2.ToString()) : "") + ZJ2;
        }

        public string RepString { get { return Format(true); } }
        public override string ToString() { return Format(false); }

        public static implicit operator JB_2ZJ(string text)
        {
            JB_2ZJ? v = Extract(ref text, false);
            return v.HasValue ? v.Value : None;
        }
        public static implicit operator JB_2ZJ(JB_ZJ v) { return new JB_2ZJ(v.JB, v.ZJ, v.JB, 0); }

        public static bool operator ==(JB_2ZJ a, JB_2ZJ b) { return a.JB1 == b.JB1 && a.ZJ1 == b.ZJ1 && a.JB2 == b.JB2 && a.ZJ2 == b.ZJ2; }
        public static bool operator !=(JB_2ZJ a, JB_2ZJ b) { return !(a == b); }
        public bool Equals(JB_2ZJ other) { return this == other; }
        public override bool Equals(object obj) { return obj is JB_2ZJ && this == (JB_2ZJ)obj; }
        public override int GetHashCode() { return (JB1.GetHashCode() * 397 ^ ZJ1.GetHashCode()) * 397 ^ ZJ2.GetHashCode(); }

        public void Write(IWriteObject f) { JB1.Write(f); ZJ1.Write(f); JB2.Write(f); ZJ2.Write(f); }
        public void Read(IReadObject f) { JB1.Read(f); ZJ1.Read(f); JB2.Read(f); ZJ2.Read(f); }
    }
}
