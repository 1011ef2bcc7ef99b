using System;
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace UtilityBeam
{
    public partial class FrameBeamCompute : BeamComputeBase
    {
        private partial class BarGroup : List<BeamBar>
        {
            /// <summary>
            /// True for a group of an inner row (row index above 0); BuildChain puts the first-row
            /// group in front.
            /// </summary>
            internal bool IsZX => Index != 0;

            /// <summary>
            /// True when the group's row index is even and <paramref name="even"/> is set, or odd
            /// and it is clear.
            /// </summary>
            internal bool MatchesParity(bool even) => (Index % 2 == 0) == even;

            /// <summary>
            /// The bars of row <paramref name="pai"/> grouped by anchor, as GroupByLevel does, or
            /// null when there are none. With <paramref name="skipShort"/> the bars that stop short
            /// of both supports (Kind 2, see LoadChain) are left out, as they never run through a
            /// support.
            /// </summary>
            internal static List<BarGroup> GetLayer(List<BeamBar> baseData, int pai, bool skipShort)
            {
                if (baseData == null) return null;
                return GroupByLevel(skipShort ? baseData.Where(F => F.Kind != 2).ToList() : baseData, pai, false);
            }

            /// <summary>
            /// Joins the bars of mon to their partners in rset (see GangJinMatcher): each joined
            /// pair leaves both groups and the left bar takes over the right one. The smaller group
            /// is walked; a horizontal pass walks it from the front, the other from the back, and a
            /// swap turns one into the other. minJuLi is the band across the beam, minZJuLi the
            /// height tolerance.
            /// </summary>
            internal static void MatchGroups(BarGroup mon, BarGroup rset, bool isHorizontal, int minJuLi, int minZJuLi, BeamGangJinType gjType)
            {
                if (mon.Count == 0 || rset.Count == 0)
                    return;
                GangJinMatcher matcher = new GangJinMatcher();
                matcher.gjType = gjType;
                matcher.MinJuLi = minJuLi;
                matcher.MinZJuLi = minZJuLi;
                matcher.isJiaoHuan = rset.Count < mon.Count;
                BarGroup walked = matcher.isJiaoHuan ? rset : mon;
                matcher.rset = matcher.isJiaoHuan ? mon : rset;
                if (matcher.isJiaoHuan)
                    isHorizontal = !isHorizontal;
                List<BeamBar> order = walked.ToList();
                if (!isHorizontal)
                    order.Reverse();
                foreach (BeamBar bar in order)
                {
                    if (matcher.TryMatchGangJin(bar))
                        walked.Remove(bar);
                }
            }

            /// <summary>
            /// Orders the bars of one group across the beam (BeamSorter).
            /// </summary>
            internal static void SortByDirection(BarGroup group, bool isZhuLeft)
            {
                BeamSorter sorter = new BeamSorter();
                sorter.IsZhuLeft = isZhuLeft;
                sorter.SortByDirection(group);
            }

            internal sealed partial class SortComparers
            {
                public static readonly SortComparers acs = new SortComparers();
                public static Comparison<BeamBar> adc;
                public static Comparison<BeamBar> ade;
            }
        }

        private partial class BeamBar
        {
            /// <summary>
            /// The Y of the first point (0 without points): the order across the beam.
            /// </summary>
            internal int X1 => FirstY();

            /// <summary>
            /// X of the first point, 0 without points.
            /// </summary>
            internal int StartX => Points == null ? 0 : Points[0].X;

            /// <summary>
            /// X of the last point, 0 without points.
            /// </summary>
            internal int EndX()
            {
                if (Points == null)
                    return 0;
                return Points.Last().X;
            }

            /// <summary>
            /// True when the bar's row index is even and <paramref name="even"/> is set, or odd and
            /// it is clear.
            /// </summary>
            internal bool MatchesParity(bool even) => (FrameIndex % 2 == 0) == even;

            internal sealed class PointFilter
            {
                public GangJinPoint Reference;

                /// <summary>
                /// A point within the 5-unit box of Reference (GangJinPoint ==) is the same point.
                /// </summary>
                internal bool IsNear(GangJinPoint F) => F == Reference;

                /// <summary>
                /// True for a point lying beyond Reference in X, so a bar never steps back.
                /// </summary>
                internal bool IsRightOf(GangJinPoint F) => F.X > Reference.X;
            }
        }

        private partial class BarHolder : BeamLayoutBase
        {
            internal sealed partial class BeamCaptureContext
            {
                public int Pai;
                public Grand.JB_ZJ CaptureJBLayer;
            }

            /// <summary>
            /// The delegates FinishChain and MeasureChain hand to ForEach and Min/Max.
            /// </summary>
            internal sealed class ComparerCache
            {
                public static readonly ComparerCache Instance = new ComparerCache();

                /// <summary>
                /// Marks every bar of the group cut, so the end pass leaves the far end of a bar
                /// joined into the last span as it is.
                /// </summary>
                internal void ApplyFlagsTo(BarGroup F) => F.ForEach(bar => bar.IsCut = true);

                /// <summary>
                /// Clears the cut mark, so the end pass anchors the bar in this support again.
                /// </summary>
                internal void ResetMark(BeamBar F) => F.IsCut = false;

                /// <summary>
                /// The elevation at which the bar ends; the right groups are looked up by it.
                /// </summary>
                internal int ComputeLength(BeamBar F) => F.LastZ();

                internal int ComputeLengthCopy(BeamBar F) => F.LastZ();
            }
        }

        private partial class BeamFrameBarCalc : BeamLayoutBase
        {
            internal sealed partial class PathFilter
            {
                public BeamFrameBarCalc Owner;
                public double MaxRightX;
                public double LeftBound;
                public double RightBound;

                /// <summary>
                /// A bar of the left support that reaches beyond MaxRightX.
                /// </summary>
                internal bool EndsBeyondLimit(BeamBar bar) => bar.Points != null && bar.Points.Count > 0 && bar.Points.Last().X > MaxRightX;

                /// <summary>
                /// A bar of the right support that starts before MaxRightX, so it also passes it.
                /// </summary>
                internal bool EndsBeyondLimitAlt(BeamBar bar) => bar.Points != null && bar.Points.Count > 0 && bar.Points[0].X < MaxRightX;

                /// <summary>
                /// A bar that starts left of MaxRightX and ends beyond it.
                /// </summary>
                internal bool StartsLeftEndsBeyond(BeamBar bar) => bar.Points != null && bar.Points.Count > 0 && bar.Points[0].X < MaxRightX && bar.Points.Last().X > MaxRightX;

                /// <summary>
                /// The mirror of IsInSpan for a bar of the left support: frame index 0, starting
                /// no more than 50 right of LeftBound and reaching at least 60 left of RightBound.
                /// </summary>
                internal bool WithinSupportRange(BeamBar bar) => bar.FrameIndex == 0 && bar.Points != null && bar.Points.Count > 0 && bar.Points[0].X < LeftBound + 50.0 && bar.Points.Last().X >= RightBound - 60.0;
            }

            /// <summary>
            /// CommitChain's pick of the middle bars still to be laid out in one row.
            /// </summary>
            internal sealed class ColumnMatcher
            {
                public int Position;

                /// <summary>
                /// A bar of row Position that has no points yet.
                /// </summary>
                internal bool MatchesUnassignedAtPosition(BeamBar F) => F.FrameIndex == Position && F.Points == null;
            }

            /// <summary>
            /// Lays one run of stirrups: hoop inside the stirrup cover bhc, spacing, legs and spec
            /// as given, inner hoops by ResolveInnerRing. Runs follow one another from x until the
            /// ring reaches this span's end; a run asked for after that is laid over the stirrups
            /// already there, from x. mileliangJM is the ribbed (密肋) hoop from the settings when
            /// isMiLe is set, else null; jmH is the hoop height.
            /// </summary>
            private void Compute_JiaoJin(BeamRingJin ring, int x, int len, int spacing, int left, int right, int zhi, int[] bhc, JB_ZJ spec, int dzLen, out int[] mileliangJM, bool isMiLe, out int jmH)
            {
                int width = Width - bhc[0] * 2;
                jmH = SectionHeight - bhc[1] * 2;
                mileliangJM = isMiLe ? Owner.Settin.MiLeGarvoriaJieMian(width, jmH) : null;
                BeamRingStruct run = new BeamRingStruct();
                run.Spec = new SL_JB_ZJ(0, spec.JB, spec.ZJ);
                run.Spacing = spacing;
                run.Value = zhi;
                if (mileliangJM != null)
                    run.wJieMian = new BeamSize(mileliangJM[0], mileliangJM[1]);
                else
                    run.wJieMian = new BeamSize(width, jmH, Section.Height2 > 0 ? Section.Height2 - bhc[1] * 2 : 0);
                // An odd leg count, or a single leg, leaves one single leg.
                run.danzhi_num = (zhi - 2) % 2 == 1 || zhi == 1;
                run.danzhi_len = dzLen;
                run.len = len;
                run = ResolveInnerRing(run);
                if (ring.First == null)
                {
                    run.Start = x;
                    ring.AddLast(run);
                    return;
                }
                int end = ring.Last.Value.Start + ring.Last.Value.len;
                if (end < StartPoint.X + Length)
                {
                    run.Start = end;
                    ring.Add(run);
                }
                else
                {
                    run.Start = x;
                    ring.InsertSegment(run);
                }
            }
        }
    }

    /// <summary>
    /// Plan geometry the bar groupers compare with.
    /// </summary>
    internal static class BeamGeometry
    {
        /// <summary>
        /// The X that splits a beam's left half from its right half; 0 until a calculation sets it.
        /// </summary>
        internal static int MidX;

        /// <summary>
        /// The shortest distance between a point of one bar and a point of the other.
        /// </summary>
        internal static double GetDistance(List<GangJinPoint> a, List<GangJinPoint> b)
        {
            double min = double.MaxValue;
            foreach (GangJinPoint p in a)
                foreach (GangJinPoint q in b)
                    min = Math.Min(min, (p - q).Length());
            return min;
        }
    }
}
