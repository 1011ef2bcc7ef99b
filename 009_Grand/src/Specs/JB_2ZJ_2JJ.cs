using System;
using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>
    /// Stirrup spec: grade, one or two diameters, one or two spacings (dense/sparse),
    /// "C8@100/200", "C8/10@100", "8@150" (no grade: the default grade 1).
    /// </summary>
    public struct JB_2ZJ_2JJ : IFileObject, IEquatable<JB_2ZJ_2JJ>
    {
        // Rebuilt from the callers ("8@150", "10@120" in 004/010; "Ф8@100/200" in the help texts): the original
        // pattern is not in the repo.
        internal static readonly Regex Rx = new Regex("(?<JB>" + Grand.JB.Exp + ")?(?<ZJ>" + ZJ.Exp + ")(/(?<ZJ2>" + ZJ.Exp + "))?@(?<JJ>\\d+)(/(?<JJ2>\\d+))?");

        public JB JB;
        public ZJ ZJ1, ZJ2;
        public int JJ1, JJ2;

        public JB_2ZJ_2JJ(JB jb, ZJ zj1, ZJ zj2, int jj1, int jj2) { JB = jb; ZJ1 = zj1; ZJ2 = zj2; JJ1 = jj1; JJ2 = jj2; }

        /// <summary>The bytes of <see cref="GetBytes"/>.</summary>
        public JB_2ZJ_2JJ(byte[] b) : this(b[0], (int)b[1], (int)b[2], b[3], b[4]) { }

        internal static JB_2ZJ_2JJ From(Match m)
        {
            JB jb = m.Groups["JB"].Value != "" ? (JB)m.Groups["JB"].Value : (JB)1;
            return new JB_2ZJ_2JJ(jb, SpecMatch.Float(m.Groups["ZJ"]), SpecMatch.Float(m.Groups["ZJ2"]), SpecMatch.Int(m.Groups["JJ"]), SpecMatch.Int(m.Groups["JJ2"]));
        }

        /// <summary>The first stirrup spec in the text, or null; replaceIt cuts it out of the text.</summary>
        public static JB_2ZJ_2JJ? Extract(ref string text, bool replaceIt = false)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            return m == null ? (JB_2ZJ_2JJ?)null : From(m);
        }

        /// <summary>"C8" or "C8/10"; rep: the grade as drawn.</summary>
        public string JBZJString(bool rep)
        {
            if (ZJ1.IsZero) return "";
            return (rep ? JB.RepString : JB.ToString()) + ZJ1 + (ZJ2.IsZero ? "" : "/" + ZJ2);
        }

        /// <summary>"@100" or "@100/200".</summary>
        public string JJString() { return JJ1 == 0 ? "" : "@" + JJ1 + (JJ2 == 0 ? "" : "/" + JJ2); }

        public string RepString { get { return JBZJString(true) + JJString(); } }
        public override string ToString() { return JBZJString(false) + JJString(); }

        /// <summary>
        /// 5 bytes, as 010 LeadWire/Arounds read them back: grade, diameters in whole mm, spacings in mm
        /// (one byte each, so spacings above 255 do not survive).
        /// </summary>
        public byte[] GetBytes() { return new byte[] { JB.ToByte(), (byte)ZJ1.ToInt32(), (byte)ZJ2.ToInt32(), (byte)JJ1, (byte)JJ2 }; }

        public static implicit operator JB_2ZJ_2JJ(string text)
        {
            JB_2ZJ_2JJ? v = Extract(ref text, false);
            return v.HasValue ? v.Value : default(JB_2ZJ_2JJ);
        }

        /// <summary>The spec in the text (as ConfigKeeper reads a stored value back); an empty spec when there is none.</summary>
        public static JB_2ZJ_2JJ Parse(string text) { return text; }

        public static bool operator ==(JB_2ZJ_2JJ a, JB_2ZJ_2JJ b) { return a.JB == b.JB && a.ZJ1 == b.ZJ1 && a.ZJ2 == b.ZJ2 && a.JJ1 == b.JJ1 && a.JJ2 == b.JJ2; }
        public static bool operator !=(JB_2ZJ_2JJ a, JB_2ZJ_2JJ b) { return !(a == b); }
        public bool Equals(JB_2ZJ_2JJ other) { return this == other; }
        public override bool Equals(object obj) { return obj is JB_2ZJ_2JJ && this == (JB_2ZJ_2JJ)obj; }
        public override int GetHashCode() { return ((ZJ1.GetHashCode() * 397 ^ ZJ2.GetHashCode()) * 397 ^ JJ1) * 397 ^ JJ2; }

        public void Write(IWriteObject f) { JB.Write(f); ZJ1.Write(f); ZJ2.Write(f); f.WriteInt32(JJ1); f.WriteInt32(JJ2); }
        public void Read(IReadObject f) { JB.Read(f); ZJ1.Read(f); ZJ2.Read(f); JJ1 = f.ReadInt32(); JJ2 = f.ReadInt32(); }
    }
}
