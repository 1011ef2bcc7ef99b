using System;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>Count, grade and diameter, "12C16".</summary>
    public struct SL_JB_ZJ : IFileObject, IEquatable<SL_JB_ZJ>
    {
        // Rebuilt from the callers (count SL before the grade+diameter): the original pattern is not in the repo.
        static readonly Regex Rx = new Regex("(?<SL>\\d+)(?<JB>" + Grand.JB.Exp + ")(?<ZJ>" + Grand.ZJ.Exp + ")");

        public int SL;
        public JB JB;
        public ZJ ZJ;

        public SL_JB_ZJ(int sl, JB jb, ZJ zj) { SL = sl; JB = jb; ZJ = zj; }

        public SL_JB_ZJ(string text)
        {
            SL_JB_ZJ? v = Extract(ref text, false);
            this = v.HasValue ? v.Value : default(SL_JB_ZJ);
        }

        /// <summary>The first count+grade+diameter in the text, or null; replaceIt cuts it out of the text.</summary>
        public static SL_JB_ZJ? Extract(ref string text, bool replaceIt = false)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            return new SL_JB_ZJ(SpecMatch.Int(m.Groups["SL"]), m.Groups["JB"].Value, SpecMatch.Float(m.Groups["ZJ"]));
        }

        public string RepString { get { return ZJ.IsZero ? "" : SL + JB.RepString + ZJ; } }
        public override string ToString() { return ZJ.IsZero ? "" : SL + JB.ToString() + ZJ; }

        public static implicit operator SL_JB_ZJ(string text)
        {
            SL_JB_ZJ? v = Extract(ref text, false);
            return v.HasValue ? v.Value : default(SL_JB_ZJ);
        }
        /// <summary>The spec in the text (as ConfigKeeper reads a stored value back); an empty spec when there is none.</summary>
        public static SL_JB_ZJ Parse(string text) { return text; }
        public static implicit operator JB_ZJ(SL_JB_ZJ v) { return new JB_ZJ(v.JB, v.ZJ); }
        /// <summary>The count.</summary>
        public static explicit operator int(SL_JB_ZJ v) { return v.SL; }
        /// <summary>One bar of that size.</summary>
        public static explicit operator SL_JB_ZJ(JB_ZJ v) { return new SL_JB_ZJ(1, v.JB, v.ZJ); }
        /// <summary>The same bars, n more of them.</summary>
        public static SL_JB_ZJ operator +(SL_JB_ZJ a, int n) { return new SL_JB_ZJ(a.SL + n, a.JB, a.ZJ); }
        public static SL_JB_ZJ operator -(SL_JB_ZJ a, int n) { return new SL_JB_ZJ(a.SL - n, a.JB, a.ZJ); }

        public static bool operator ==(SL_JB_ZJ a, SL_JB_ZJ b) { return a.SL == b.SL && a.JB == b.JB && a.ZJ == b.ZJ; }
        public static bool operator !=(SL_JB_ZJ a, SL_JB_ZJ b) { return !(a == b); }
        public bool Equals(SL_JB_ZJ other) { return this == other; }
        public override bool Equals(object obj) { return obj is SL_JB_ZJ && this == (SL_JB_ZJ)obj; }
        public override int GetHashCode() { return (SL * 397 ^ JB.GetHashCode()) * 397 ^ ZJ.GetHashCode(); }

        public void Write(IWriteObject f) { f.WriteInt32(SL); JB.Write(f); ZJ.Write(f); }
        public void Read(IReadObject f) { SL = f.ReadInt32(); JB.Read(f); ZJ.Read(f); }
    }
}
