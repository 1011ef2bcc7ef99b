using System.Text.RegularExpressions;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// A wall's tie-hook spec (拉钩): grade, diameter and the tie spacing across the wall height by
    /// the spacing along the wall, e.g. "A6@600x600". The sign between the two spacings is kept:
    /// 'x' is a plain grid, '*' adds the staggered ties between (FirstWallTypeData.CalCulateLaGouCount,
    /// WallStickBase.GetLaGouCount read it off the text). Extract follows Grand's rebar specs: the
    /// first match or null, and with del that match is cut out of the text.
    /// </summary>
    struct WallLaGou
    {
        const string Reg = "(?<JB>" + Grand.JB.Exp + ")(?<ZJ>" + Grand.ZJ.Exp + ")[@,](?<H>\\d+)(?<X>[xX*])(?<V>\\d+)";

        JB jb;
        ZJ zj;
        int heng;
        int shu;
        bool meiHua;

        internal static WallLaGou? Extract(ref string v, bool del)
        {
            if (string.IsNullOrEmpty(v)) return null;
            Match m = Regex.Match(v, Reg);
            if (!m.Success) return null;
            WallLaGou lg = new WallLaGou();
            lg.jb = (JB)m.Groups["JB"].Value;
            lg.zj = float.Parse(m.Groups["ZJ"].Value, System.Globalization.CultureInfo.InvariantCulture);
            lg.heng = int.Parse(m.Groups["H"].Value);
            lg.shu = int.Parse(m.Groups["V"].Value);
            lg.meiHua = m.Groups["X"].Value == "*";
            if (del) v = v.Remove(m.Index, m.Length);
            return lg;
        }

        public override string ToString()
        {
            return jb.ToString() + zj.ToString() + "@" + heng + (meiHua ? "*" : "x") + shu;
        }
    }
}
