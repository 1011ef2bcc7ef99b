using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>
    /// Beam side bars: G = constructional, N = torsion; a count "G4C12" or a spacing "GC12@200".
    /// </summary>
    public struct BeamTwist : IFileObject
    {
        // Rebuilt from the callers (IsN, IsSL, SL as count or spacing, JZ; 015 BeamSegment/BeamStrand): the
        // original pattern is not in the repo. The G/N must not follow a letter or digit ("-2G" ends a stirrup).
        static readonly Regex Rx = new Regex(@"(?<![A-Za-z0-9])(?<T>[GN])\s*(?:(?<SL>\d+)(?<JB>" + JB.Exp + @")(?<ZJ>" + ZJ.Exp + @")|(?<JB>" + JB.Exp + @")(?<ZJ>" + ZJ.Exp + @")\s*@\s*(?<JJ>\d+))");

        /// <summary>Torsion bars (N), else constructional (G).</summary>
        public bool IsN;
        /// <summary>SL is a count; else it is a spacing.</summary>
        public bool IsSL;
        public int SL;
        public JB_ZJ JZ;

        /// <summary>The first side-bar spec in the text, or null; replaceIt (default true, as the other beam parts) cuts it out.</summary>
        public static BeamTwist? Extract(ref string text, bool replaceIt = true)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            BeamTwist t = new BeamTwist();
            t.IsN = m.Groups["T"].Value == "N";
            t.IsSL = m.Groups["SL"].Success;
            t.SL = SpecMatch.Int(t.IsSL ? m.Groups["SL"] : m.Groups["JJ"]);
            t.JZ = new JB_ZJ(m.Groups["JB"].Value, SpecMatch.Float(m.Groups["ZJ"]));
            return t;
        }

        string Format(string jz)
        {
            if (JZ.ZJ.IsZero) return "";
            return (IsN ? "N" : "G") + (IsSL ? SL + jz : jz + "@" + SL);
        }

        public string RepString { get { return Format(JZ.RepString); } }
        public override string ToString() { return Format(JZ.ToString()); }

        public void Write(IWriteObject f) { f.WriteBool(IsN); f.WriteBool(IsSL); f.WriteInt32(SL); JZ.Write(f); }
        public void Read(IReadObject f) { IsN = f.ReadBool(); IsSL = f.ReadBool(); SL = f.ReadInt32(); JZ.Read(f); }
    }
}
