using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using PillarOper;

namespace PillarProject
{
    /// <summary>
    /// The stirrups of one column for the second schedule writer (OutTable.OutGuJin), for its upper
    /// part (the column's own height) or its lower part (its starter bars). Each stirrup outline of
    /// the detail (and the ring of a round outline) is laid at the stirrup levels of its spec
    /// (StickEntity.GetGuJinZs2), each level put in its zone (GuJinPosWithType), and made into rows
    /// by the calculation CalculateGuJin.GetCalcuType picks: outTp for the upper part, -1 (the
    /// starter stirrups) for the lower.
    /// </summary>
    internal class OutPutGuJin
    {
        internal List<OutGuJin_Put> mJins = new List<OutGuJin_Put>();
        /// <summary>Stirrups the lap zones of lapped bars need beyond those there (大截间加箍); -1 when not counted.</summary>
        internal int mIncreaseCount = -1;

        internal OutPutGuJin(StickEntity ent, bool upper, int outTp, int dingweiCount, List<GuJinNumChangeForm.RowData> gujinChange, bool fHeXinNoNeiGu)
        {
            StickShape shape = ent.Shape;
            // A column without a stirrup spec has no stirrups, as in the main schedule.
            if (shape.mJB.ZJ1.IsZero) return;
            List<Arounds2> aros = new List<Arounds2>();
            if (shape.mAros != null) aros.AddRange(shape.mAros);
            if (shape.mLines != null)
                aros.AddRange(shape.mLines.Select(l => l.GetCircleAround(false)).Where(a => a != null));
            CalGuJinSetting setting = new CalGuJinSetting(dingweiCount, gujinChange, fHeXinNoNeiGu);
            int bot = ent.GetBotJiaMi(true), top = ent.GetTopJiaMi(true);
            double[] levels = null;
            foreach (Arounds2 aro in aros)
            {
                double[] ds = ent.GetGuJinZs2(Spec(shape, aro));
                GuJinPosWithType[] pos = ds.Select(d => new GuJinPosWithType(d, aro, bot, top, ent.BeamHeight, ent.Height)).ToArray();
                CalculateGuJin calc = CalculateGuJin.GetCalcuType(upper ? outTp : -1, pos, aro, IsOut(shape, aro));
                if (calc == null) continue;
                calc.SetCalSetting(setting);
                mJins.AddRange(calc.GetGuJinList());
                if (levels == null) levels = ds;
            }
            if (upper && levels != null && PillarForm.FloorGridView.fDaJieJiaGu)
                mIncreaseCount = GetIncreaseCount(ent, levels);
        }

        /// <summary>The stirrup spec of an outline: its own when it has a diameter, else the column's.</summary>
        private static JB_2ZJ_2JJ Spec(StickShape shape, Arounds2 around)
        {
            return around.JBZJ.ZJ1.IsZero ? (JB_2ZJ_2JJ)shape.mJB : around.JBZJ;
        }

        /// <summary>
        /// The spec of the outline's stirrups in a zone: the dense spacing JJ1 at the bottom and top,
        /// the sparse JJ2 (JJ1 when none) in the middle, the core spec (mJB2) in the beam zone when the
        /// detail has one. With a seat the middle takes the second diameter; otherwise the first is given.
        /// </summary>
        internal static JB_ZJ_JJ GetJbZj(StickShape shape, Arounds2 around, GuJinPos pos)
        {
            if (pos == GuJinPos.Core && shape.mJB2.HasValue) return shape.mJB2.Value;
            JB_2ZJ_2JJ jb = Spec(shape, around);
            bool mid = pos == GuJinPos.Mid;
            ZJ zj = mid && shape.mJB.Seat != 0 && !jb.ZJ2.IsZero ? jb.ZJ2 : jb.ZJ1;
            return new JB_ZJ_JJ(jb.JB, zj, mid && jb.JJ2 != 0 ? jb.JJ2 : jb.JJ1);
        }

        /// <summary>
        /// The remark of a stirrup row, as the main schedule writes it: "核芯" and the spacing in the
        /// beam zone, else "间" and the spacings of the outline's spec, so the rows of the other
        /// zones go together.
        /// </summary>
        internal static string GetBeiZhuString(StickShape shape, Arounds2 around, GuJinPos pos)
        {
            if (pos == GuJinPos.Core) return "核芯" + GetJbZj(shape, around, pos).JJ;
            return "间" + Spec(shape, around).JJString();
        }

        /// <summary>
        /// An outer stirrup: the ring of a round outline, or an outline of three or more corners whose
        /// every edge runs on the cover line of the column's outline (GuJinRound.RoundEdge fixed).
        /// </summary>
        private static bool IsOut(StickShape shape, Arounds2 aro)
        {
            if (aro.Length == 2) return aro[0].Bulge != 0;
            if (aro.Length < 3 || shape.mLines == null) return false;
            for (int i = 0; i < aro.Length; i++)
            {
                int j = i == aro.Length - 1 ? 0 : i + 1;
                if (new GuJinRound.RoundEdge((Point2d)aro[i], (Point2d)aro[j], shape).fMove) return false;
            }
            return true;
        }

        /// <summary>
        /// The lap zones below the lapped bars (joint type 3 longer than 50, from DisBot less the lap
        /// to DisBot, as the main schedule takes them), merged; each needs its length over the
        /// reinforcing spacing plus one stirrup, less the stirrup levels already in it.
        /// </summary>
        private static int GetIncreaseCount(StickEntity ent, double[] levels)
        {
            List<Pair<int, int>> zones = new List<Pair<int, int>>();
            int zj = int.MaxValue;
            foreach (VertSteel v in ent.Shape.mVerts ?? new VertSteel[0])
            {
                int len = v.GetJieLength(ent.Floor, v.JB);
                if (v.GetJieType(ent.Floor) != 3 || len <= 50) continue;
                zones.Add(new Pair<int, int>(v.DisBot - len, v.DisBot));
                zj = Math.Min(zj, (int)v.JB.ZJ);
            }
            if (zones.Count == 0) return 0;
            int s = PillarForm.FloorGridView.GetJiaGuJianju(zj);
            // A spacing that does not evaluate falls back to 50, as in the main schedule.
            if (s <= 0) s = 50;
            int count = 0;
            foreach (Pair<int, int> z in Trunk.Merge(zones))
            {
                int have = levels.Count(d => d >= z.First && d <= z.Second);
                count += Math.Max(0, (z.Second - z.First) / s + 1 - have);
            }
            return count;
        }
    }
}
