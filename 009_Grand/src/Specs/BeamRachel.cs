using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>Beam tie bars: grade, diameter and spacing after an L (or 拉筋), "LA6@400".</summary>
    public struct BeamRachel : IFileObject
    {
        // Rebuilt from the callers (JZ, ZJ, JJ1; 015 fills a missing spacing with twice the stirrup spacing, the
        // tie-bar rule): the original pattern is not in the repo, the L/拉筋 mark keeps it apart from the stirrups.
        static readonly Regex Rx = new Regex(@"(?:拉筋?|(?<![A-Za-z])L)\s*(?<JB>" + JB.Exp + @")(?<ZJ>" + Grand.ZJ.Exp + @")(?:\s*@\s*(?<JJ>\d+))?");

        public JB_ZJ JZ;
        /// <summary>Spacing, 0 = not given.</summary>
        public int JJ1;

        public ZJ ZJ { get { return JZ.ZJ; } }

        /// <summary>The first tie-bar spec in the text, or null; replaceIt (default true, as the other beam parts) cuts it out.</summary>
        public static BeamRachel? Extract(ref string text, bool replaceIt = true)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            BeamRachel r = new BeamRachel();
            r.JZ = new JB_ZJ(m.Groups["JB"].Value, SpecMatch.Float(m.Groups["ZJ"]));
            r.JJ1 = SpecMatch.Int(m.Groups["JJ"]);
            return r;
        }

        string Format(string jz) { return JZ.ZJ.IsZero ? "" : "L" + jz + (JJ1 > 0 ? "@" + JJ1 : ""); }

        public string RepString { get { return Format(JZ.RepString); } }
        public override string ToString() { return Format(JZ.ToString()); }

        public void Write(IWriteObject f) { JZ.Write(f); f.WriteInt32(JJ1); }
        public void Read(IReadObject f) { JZ.Read(f); JJ1 = f.ReadInt32(); }
    }
}
