using System;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>Count and one or two grade+diameter pairs, "12C16" or "12C16/14".</summary>
    public struct SL_JB_2ZJ : IFileObject, IEquatable<SL_JB_2ZJ>
    {
        // Rebuilt from the callers (014 builds the text as count + JB_2ZJ_JJ text): the original pattern is not in the repo.
        static readonly Regex Rx = new Regex("(?<SL>\\d+)" + JB_2ZJ.Pattern);

        public int SL;
        public JB_2ZJ JBZJ;

        public SL_JB_2ZJ(int sl, JB_2ZJ jbzj) { SL = sl; JBZJ = jbzj; }

        /// <summary>The first count followed by a JB_2ZJ, or null; replaceIt cuts it out of the text.</summary>
        public static SL_JB_2ZJ? Extract(ref string text, bool replaceIt = false)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            return new SL_JB_2ZJ(SpecMatch.Int(m.Groups["SL"]), JB_2ZJ.From(m));
        }

        public string RepString { get { return JBZJ.ZJ1.IsZero ? "" : SL + JBZJ.RepString; } }
        public override string ToString() { return JBZJ.ZJ1.IsZero ? "" : SL + JBZJ.ToString(); }

        public static implicit operator SL_JB_2ZJ(string text)
        {
            SL_JB_2ZJ? v = Extract(ref text, false);
            return v.HasValue ? v.Value : default(SL_JB_2ZJ);
        }
        /// <summary>The first size.</summary>
        public static explicit operator JB_ZJ(SL_JB_2ZJ v) { return v.JBZJ[0]; }

        public static bool operator ==(SL_JB_2ZJ a, SL_JB_2ZJ b) { return a.SL == b.SL && a.JBZJ == b.JBZJ; }
        public static bool operator !=(SL_JB_2ZJ a, SL_JB_2ZJ b) { return !(a == b); }
        public bool Equals(SL_JB_2ZJ other) { return this == other; }
        public override bool Equals(object obj) { return obj is SL_JB_2ZJ && this == (SL_JB_2ZJ)obj; }
        public override int GetHashCode() { return SL * 397 ^ JBZJ.GetHashCode(); }

        public void Write(IWriteObject f) { f.WriteInt32(SL); JBZJ.Write(f); }
        public void Read(IReadObject f) { SL = f.ReadInt32(); JBZJ.Read(f); }
    }
}
