using System.Text.RegularExpressions;

namespace CADTool
{
    /// <summary>
    /// Splits a rebar label such as "A8@150", "A8@100/200+2", "8C12(2)a150", "4B25+2B22" or
    /// "32^200" into its parts. Missing parts stay 0 or "", and text that is no label leaves
    /// everything empty, so callers test the fields (gs == 0, jj1 > 0) instead of catching.
    /// </summary>
    internal class RebarText
    {
        // count+grade, diameter, (legs), spacing after @, a or ^, /second spacing, +/- extra count
        private static readonly Regex spec = new Regex(
            @"^(?:(\d+)?([A-Z]))?(\d+)(?:\((\d+)\))?(?:[@a^](\d+)(?:/(\d+)(?![A-Z\d]))?)?([+-]\d+)?");

        public int gs, zj, zhishu, jj1, jj2, fjgs;
        public string jb = "";

        public RebarText(string text)
        {
            Match m = spec.Match((text ?? "").Trim().Replace(" ", ""));
            if (!m.Success) return;
            gs = Num(m.Groups[1]);
            jb = m.Groups[2].Value;
            zj = Num(m.Groups[3]);
            zhishu = Num(m.Groups[4]);
            jj1 = Num(m.Groups[5]);
            jj2 = Num(m.Groups[6]);
            fjgs = Num(m.Groups[7]);
        }

        public string gg { get { return zj > 0 ? jb + zj : ""; } }

        private static int Num(Group g)
        {
            return g.Success ? int.Parse(g.Value) : 0;
        }
    }

    /// <summary>Hoop or spaced-bar spec: "A8@100/200+2" gives A, 8, jj1 100, jj2 200 and 2 extra bars.</summary>
    public class HoopRebar
    {
        public int zj, gs, fjgs;
        public string jb, gg;
        public float jj1, jj2;

        public HoopRebar(string text)
        {
            var r = new RebarText(text);
            zj = r.zj; gs = r.gs; fjgs = r.fjgs; jb = r.jb; gg = r.gg; jj1 = r.jj1; jj2 = r.jj2;
        }
    }

    /// <summary>
    /// Column or pile bar spec: "4B25+2B22" gives 6 bars, taking grade and diameter from the first
    /// group. A label without a count (a spiral such as "A8@100") stands for one bar.
    /// </summary>
    public class ColumnRebar
    {
        public int zj, gs;
        public string jb, gg;

        public ColumnRebar(string text)
        {
            var r = new RebarText(text);
            zj = r.zj; jb = r.jb; gg = r.gg;
            if (zj == 0) return;
            foreach (Match m in Regex.Matches(text, @"(\d+)[A-Z]\d")) gs += int.Parse(m.Groups[1].Value);
            if (gs == 0) gs = 1;
        }
    }

    /// <summary>General bar spec with legs: "8C12(2)a150" gives 8, C, 12, zhishu 2, jj1 150.</summary>
    public class GangJinS
    {
        public int zj, gs, fjgs, zhishu, jj1, jj2;
        public string jb, gg;

        public GangJinS(string text)
        {
            var r = new RebarText(text);
            zj = r.zj; gs = r.gs; fjgs = r.fjgs; zhishu = r.zhishu; jb = r.jb; gg = r.gg; jj1 = r.jj1; jj2 = r.jj2;
        }
    }
}
