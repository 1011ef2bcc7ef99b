using System.Text.RegularExpressions;

namespace CADDraw.Shape
{
    /// <summary>
    /// A bar spec (规格间距) such as C8@200, C8/10@200 (alternating diameters), C8@200/150 (two
    /// spacings) or 5C8 (a count of bars): grade letter jb, diameters zj1/zj2, spacings jj1/jj2,
    /// count gs. A field left out of the text is 0.
    /// </summary>
    public class GangJinS
    {
        public string jb = "";
        public int zj1;
        public int zj2;
        public int jj1;
        public int jj2;
        public int gs;

        static readonly Regex Pattern = new Regex(@"^(\d*)([A-Za-z]+)(\d+)(?:/(\d+))?(?:@(\d+)(?:/(\d+))?)?");

        public GangJinS()
        {
        }

        public GangJinS(string spec)
        {
            Match m = Pattern.Match((spec ?? "").Trim().ToUpper());
            if (!m.Success)
                return;
            gs = Int(m.Groups[1]);
            jb = m.Groups[2].Value;
            zj1 = Int(m.Groups[3]);
            zj2 = Int(m.Groups[4]);
            jj1 = Int(m.Groups[5]);
            jj2 = Int(m.Groups[6]);
        }

        static int Int(Group g) => g.Success && g.Value != "" ? int.Parse(g.Value) : 0;

        /// <summary>The (first) diameter as text, the "d" of the length formulas.</summary>
        public string zj => zj1.ToString();

        /// <summary>The larger diameter (the outer bar where two alternate).</summary>
        public int OutDiam => System.Math.Max(zj1, zj2);

        /// <summary>Same grade, diameters and spacings (the count is not compared).</summary>
        public bool Equal(GangJinS o) => o != null && jb == o.jb && zj1 == o.zj1 && zj2 == o.zj2 && jj1 == o.jj1 && jj2 == o.jj2;

        /// <summary>
        /// The grade and diameter(s) as plain text (C12, C8/10): the column the quantity tables of
        /// GuJin put between the size and the count.
        /// </summary>
        public string GetLength() => jb + zj1 + (zj2 > 0 ? "/" + zj2 : "");

        /// <summary>
        /// A quantity edit's spec (ModifySLZJ) taken over where set: its grade and diameter(s) when it has a diameter,
        /// its spacing when it has one.
        /// </summary>
        public void Take(GangJinS b)
        {
            if (b.zj1 > 0)
            {
                jb = b.jb;
                zj1 = b.zj1;
                if (b.zj2 > 0)
                    zj2 = b.zj2;
            }
            if (b.jj1 > 0)
                jj1 = b.jj1;
        }

        public void CopyTo(GangJinS o)
        {
            o.jb = jb; o.zj1 = zj1; o.zj2 = zj2; o.jj1 = jj1; o.jj2 = jj2; o.gs = gs;
        }

        /// <summary>The spec as drawn: the grade as its CAD glyph (Tools.ToSymbol), the spacing only when asked.</summary>
        public string ToSymbolString(bool spacing) =>
            CADDraw.Tool.Tools.ToSymbol(jb) + zj1 + (zj2 > 0 ? "/" + zj2 : "") + (spacing && jj1 > 0 ? "@" + jj1 + (jj2 > 0 ? "/" + jj2 : "") : "");

        public override string ToString() =>
            (gs > 0 ? gs.ToString() : "") + jb + zj1 + (zj2 > 0 ? "/" + zj2 : "") + (jj1 > 0 ? "@" + jj1 + (jj2 > 0 ? "/" + jj2 : "") : "");

        /// <summary>The wall bars' spec (PartSpec) as a bar spec: its grade, diameters and spacing (Repeats).</summary>
        public static implicit operator GangJinS(CADDraw.Bases.PartSpec s) => new GangJinS
        {
            jb = s.Head.ToString(),
            zj1 = (int)s.FirstValue.Value,
            zj2 = s.IsTwo ? (int)s.SecondValue.Value : 0,
            jj1 = s.Repeats,
        };

        /// <summary>A bar spec as the wall bars' spec (PartSpec): grade, diameters and the spacing as its Repeats.</summary>
        public static implicit operator CADDraw.Bases.PartSpec(GangJinS g)
        {
            var s = new CADDraw.Bases.PartSpec((CADDraw.Bases.JointKind)g.jb, (CADDraw.Bases.BarDiameter)g.zj1, g.jj1);
            if (g.zj2 > 0)
                s.Second = (CADDraw.Bases.BarDiameter)g.zj2;
            return s;
        }
    }

    /// <summary>The diameter of a bar spec: zj as text, zj1 as number (0 for text that is no spec), and its count gs.</summary>
    public class GangJin
    {
        public string zj;
        public int zj1;
        public int gs;
        readonly GangJinS spec;

        public GangJin(string spec)
        {
            this.spec = new GangJinS(spec);
            zj1 = this.spec.zj1;
            zj = zj1.ToString();
            gs = this.spec.gs;
        }

        /// <summary>Grade and diameter as GangJinS.GetLength gives them.</summary>
        public string GetLength() => spec.GetLength();
    }
}
