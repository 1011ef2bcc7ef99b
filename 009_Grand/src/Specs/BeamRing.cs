using System.Text.RegularExpressions;

namespace Grand
{
    /// <summary>
    /// Beam stirrups: grade and diameter (one or two, "C8/10"), spacing in and out of the dense zone
    /// and the leg count: "C8@100/200(2)"; 015 GuJinData also builds the dash form "C8-100-2G".
    /// </summary>
    public struct BeamRing : IFileObject
    {
        // Rebuilt from the callers (the two forms above, JbZj/JJ1/JJ2/Zhi read by 014, 015, 016): the original
        // pattern is not in the repo.
        internal const string Pattern = JB_2ZJ.Pattern + @"\s*[@-]\s*(?<JJ1>\d+)(?:\s*/\s*(?<JJ2>\d+))?";
        static readonly Regex Rx = new Regex(Pattern + @"(?:\s*\(\s*(?<Zhi>\d+)\s*\)|\s*-\s*(?<Zhi>\d+)\s*G)?");

        public JB_2ZJ JbZj;
        /// <summary>Spacing in the dense zone (the only spacing when JJ2 is 0).</summary>
        public int JJ1;
        /// <summary>Spacing outside the dense zone, 0 = none.</summary>
        public int JJ2;
        /// <summary>Number of legs, 0 = not given.</summary>
        public int Zhi;

        internal static JB_2ZJ Grades(Match m)
        {
            return new JB_2ZJ(m.Groups["JB"].Value, SpecMatch.Float(m.Groups["ZJ"]),
                m.Groups["JB2"].Success && m.Groups["JB2"].Value != "" ? m.Groups["JB2"].Value : m.Groups["JB"].Value, SpecMatch.Float(m.Groups["ZJ2"]));
        }

        /// <summary>The first stirrup spec in the text, or null; replaceIt (default true, as the other beam parts) cuts it out.</summary>
        public static BeamRing? Extract(ref string text, bool replaceIt = true)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            BeamRing r = new BeamRing();
            r.JbZj = Grades(m);
            r.JJ1 = SpecMatch.Int(m.Groups["JJ1"]);
            r.JJ2 = SpecMatch.Int(m.Groups["JJ2"]);
            r.Zhi = SpecMatch.Int(m.Groups["Zhi"]);
            return r;
        }

        /// <summary>The spec in the text, default when there is none (ConfigKeeper reads stored values through Parse).</summary>
        public static BeamRing Parse(string text)
        {
            BeamRing? r = Extract(ref text, false);
            return r.HasValue ? r.Value : default(BeamRing);
        }

        internal static string Spacing(int jj1, int jj2, string legs)
        {
            return "@" + jj1 + (jj2 > 0 ? "/" + jj2 : "") + (legs != "" ? "(" + legs + ")" : "");
        }

        /// <summary>The remark of a bar list row: spacing and legs, the grade being in the row already.</summary>
        public string BZString() { return JJ1 == 0 ? "" : Spacing(JJ1, JJ2, Zhi > 0 ? Zhi.ToString() : ""); }

        public string RepString { get { return JJ1 == 0 ? "" : JbZj.RepString + BZString(); } }
        public override string ToString() { return JJ1 == 0 ? "" : JbZj.ToString() + BZString(); }

        public void Write(IWriteObject f) { JbZj.Write(f); f.WriteInt32(JJ1); f.WriteInt32(JJ2); f.WriteInt32(Zhi); }
        public void Read(IReadObject f) { JbZj.Read(f); JJ1 = f.ReadInt32(); JJ2 = f.ReadInt32(); Zhi = f.ReadInt32(); }
    }

    /// <summary>Beam stirrups with a leg count for each zone: "C8@100/200(4/2)".</summary>
    [System.ComponentModel.TypeConverter(typeof(BeamRingConverter2))]
    public struct BeamRing2 : IFileObject
    {
        // Rebuilt like BeamRing's, with "(legs/legs)".
        static readonly Regex Rx = new Regex(BeamRing.Pattern + @"(?:\s*\(\s*(?<Zhi1>\d+)(?:\s*/\s*(?<Zhi2>\d+))?\s*\)|\s*-\s*(?<Zhi1>\d+)\s*G)?");

        public JB_2ZJ JbZj;
        public int JJ1;
        public int JJ2;
        /// <summary>Legs in the dense zone.</summary>
        public int Zhi1;
        /// <summary>Legs outside it, 0 = as Zhi1.</summary>
        public int Zhi2;

        /// <summary>The first stirrup spec in the text, or null; replaceIt (default true) cuts it out.</summary>
        public static BeamRing2? Extract(ref string text, bool replaceIt = true)
        {
            Match m = SpecMatch.Take(ref text, Rx, replaceIt);
            if (m == null) return null;
            BeamRing2 r = new BeamRing2();
            r.JbZj = BeamRing.Grades(m);
            r.JJ1 = SpecMatch.Int(m.Groups["JJ1"]);
            r.JJ2 = SpecMatch.Int(m.Groups["JJ2"]);
            r.Zhi1 = SpecMatch.Int(m.Groups["Zhi1"]);
            r.Zhi2 = SpecMatch.Int(m.Groups["Zhi2"]);
            return r;
        }

        string Tail()
        {
            string legs = Zhi1 > 0 ? Zhi1 + (Zhi2 > 0 && Zhi2 != Zhi1 ? "/" + Zhi2 : "") : "";
            return BeamRing.Spacing(JJ1, JJ2, legs);
        }

        public string RepString { get { return JJ1 == 0 ? "" : JbZj.RepString + Tail(); } }
        public override string ToString() { return JJ1 == 0 ? "" : JbZj.ToString() + Tail(); }

        /// <summary>The same legs in both zones.</summary>
        public static explicit operator BeamRing2(BeamRing r)
        {
            BeamRing2 v = new BeamRing2();
            v.JbZj = r.JbZj; v.JJ1 = r.JJ1; v.JJ2 = r.JJ2; v.Zhi1 = r.Zhi; v.Zhi2 = r.Zhi;
            return v;
        }

        public void Write(IWriteObject f) { JbZj.Write(f); f.WriteInt32(JJ1); f.WriteInt32(JJ2); f.WriteInt32(Zhi1); f.WriteInt32(Zhi2); }
        public void Read(IReadObject f) { JbZj.Read(f); JJ1 = f.ReadInt32(); JJ2 = f.ReadInt32(); Zhi1 = f.ReadInt32(); Zhi2 = f.ReadInt32(); }
    }
}
