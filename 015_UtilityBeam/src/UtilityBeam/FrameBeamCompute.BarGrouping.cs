/*
 * Sorts beam bars (BeamBar) into groups (BarGroup, itself a list of bars) and turns those groups
 * into text marks or filters them against each other. Every grouping method runs the same greedy
 * pass: the first bar seeds a group, and each later bar joins the first existing group whose
 * TryAdd… test accepts it, or else starts a new group. The methods differ only in which test they
 * use, how they filter the bars first and how they order the groups afterwards. FormatLayerMark
 * and GetRowTexts build on GroupByLevel, and FilterByMinDistance works on two groups built
 * elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace UtilityBeam
{
   public partial class FrameBeamCompute : BeamComputeBase
    {
        private partial class BarGroup : List<BeamBar> {
            /// <summary>
            /// Returns null for a null or empty group, otherwise the groups built with
            /// TryAddSameStartEnd, ordered by the rules below, with the bars inside each group put
            /// in order by SortByDirection.
            /// </summary>
            public static List<BarGroup> SplitGroup(BarGroup group, bool isZhuLeft)
            {
                if (group == null || group.Count == 0)
                    return null;
                // Group order follows the order in which the first bars are met, which matters for
                // the later sorts when keys tie.
                List<BarGroup> newRes = new List<BarGroup> { CreateGroup(group[0]) };
                for (int i = 1; i < group.Count; i++)
                {
                    bool isAdd = false;
                    for (int j = 0; j < newRes.Count; j++)
                    {
                        isAdd = newRes[j].TryAddSameStartEnd(group[i]);
                        if (isAdd)
                        {
                            break;
                        }
                    }
                    if (!isAdd)
                        newRes.Add(CreateGroup(group[i]));
                }
                if (newRes.Count > 1)
                {
                    bool isSameLen = true;
                    // Length is the X span from the first to the last point of each group's first
                    // bar, and only first bars are compared.
                    int firstLen = newRes[0][0].Points.Last().X - newRes[0][0].Points[0].X;
                    for (int i = 1; i < newRes.Count; i++)
                    {
                        int otherLen = newRes[i][0].Points.Last().X - newRes[i][0].Points[0].X;
                        // Lengths within 4 of the first group's length count as equal. For
                        // example, spans of 300 and 304 match, but 300 and 305 do not, and the
                        // loop stops at the first mismatch.
                        isSameLen = Math.Abs(firstLen - otherLen) < 5;
                        if (!isSameLen)
                        {
                            break;
                        }
                    }
                    // Picks the branch only when every group's first bar has a node at Level 0:
                    // the ParentNode when isZhuLeft is set, otherwise the ChildNode.
                    if ((isZhuLeft && newRes.Count(F => F[0].ParentNode.Level == 0) == newRes.Count) || (!isZhuLeft && newRes.Count(F => F[0].ChildNode.Level == 0) == newRes.Count))
                    {
                        if (!isSameLen)
                        {
                            // When the lengths differ, the longest group comes first in both
                            // branches.
                            newRes = newRes.OrderByDescending(F => F[0].Points.Last().X - F[0].Points[0].X).ToList();
                        }
                        else
                        {
                            // When all lengths are equal and all nodes are at Level 0, isZhuLeft
                            // sorts by RightSide from high to low, otherwise by EndLayer from low
                            // to high.
                            if (isZhuLeft)
                                newRes = newRes.OrderByDescending(F => F[0].RightSide).ToList();
                            else
                                newRes = newRes.OrderBy(F => F[0].EndLayer).ToList();
                        }
                    }
                    else
                    {
                        if (!isSameLen)
                        {
                            newRes = newRes.OrderByDescending(F => F[0].Points.Last().X - F[0].Points[0].X).ToList();
                        }
                        else
                        {
                            // This is the reverse of the Level 0 branch: isZhuLeft sorts by
                            // RightSide from low to high, otherwise from high to low.
                            if (isZhuLeft)
                                newRes = newRes.OrderBy(F => F[0].RightSide).ToList();
                            else
                                newRes = newRes.OrderByDescending(F => F[0].RightSide).ToList();
                        }
                    }
                }
                newRes.ForEach(F => SortByDirection(F, isZhuLeft));
                return newRes;
            }
            /// <summary>
            /// Keeps only bars whose FrameIndex equals pai and groups them with TryAddSameAnchor,
            /// in creation order. Returns null when no bar is left after either filter.
            /// </summary>
            public static List<BarGroup> GroupByLevel(List<BeamBar> baseData, int pai, bool onlyMidEnd)
            {
                if (baseData == null || baseData.Count == 0)
                    return null;
                var upLjs = baseData.Where(F => F.FrameIndex == pai).ToList();
                if (upLjs.Count == 0)
                    return null;
                if (onlyMidEnd)
                    upLjs = upLjs.Where(F => F.Kind == 0 && F.Points.Last().X == BeamGeometry.MidX).ToList();
                if (upLjs.Count == 0)
                    return null;
                List<BarGroup> newRes = new List<BarGroup> { CreateGroup(upLjs[0]) };
                for (int i = 1; i < upLjs.Count; i++)
                {
                    bool isAdd = false;
                    for (int j = 0; j < newRes.Count; j++)
                    {
                        isAdd = newRes[j].TryAddSameAnchor(upLjs[i]);
                        if (isAdd)
                        {
                            break;
                        }
                    }
                    if (!isAdd)
                        newRes.Add(CreateGroup(upLjs[i]));
                }
                return newRes;
            }
            /// <summary>
            /// Joins one "count plus Anchor" term per group with '+'. When a group's first bar has
            /// EndFlag 1 or Kind 1, the whole term is wrapped in '*'.
            /// </summary>
            public static string FormatLayerMark(List<BeamBar> baseData, int pai)
            {
                var ddd = GroupByLevel(baseData, pai, false);
                if (ddd == null)
                    return null;
                string printRes = "";
                for (int i = 0; i < ddd.Count; i++)
                {
                    bool bb = ddd[i][0].EndFlag == 1 || ddd[i][0].Kind == 1;
                    printRes += (bb ? "*" : "") + ddd[i].Count + ddd[i][0].Anchor + (bb ? "*" : "") + "+";
                }
                // Removes the trailing separator that the loop adds after the last term.
                printRes = printRes.TrimEnd('+');
                return printRes;
            }
            /// <summary>
            /// Returns two '+'-joined strings, or null when GroupByLevel finds nothing. The first
            /// string has one term for each group. The second has terms only for groups that
            /// contain bars with EndFlag 1 or Kind 1, counting just those bars.
            /// </summary>
            public static string[] GetRowTexts(List<BeamBar> baseData, List<BeamBar> upData, int pai)
            {
                var ddd = GroupByLevel(baseData, pai, false);
                if (ddd == null)
                    return null;
                if (ddd.Count > 1)
                    ddd.Sort((BarGroup F, BarGroup B) => F[0].Points[0].Z.CompareTo(B[0].Points[0].Z));
                string[] printRes = new string[] { "", "" };
                for (int i = 0; i < ddd.Count; i++)
                {
                    printRes[0] += ddd[i].Count + ddd[i][0].Anchor + "+";
                    // printRes[1] checks every bar on its own, unlike the first-bar rule in
                    // FormatLayerMark.
                    var zjH = ddd[i].Where(F => F.EndFlag == 1 || F.Kind == 1).ToList();
                    if (zjH.Count > 0)
                    {
                        // The count is taken before bars already held in upData are dropped, so a
                        // bar seen in an earlier call is still counted here.
                        printRes[1] += zjH.Count + ddd[i][0].Anchor + "+";
                        if (upData.Count > 0)
                        {
                            for (int j = 0; j < zjH.Count; j++)
                            {
                                // Drops bars that upData already holds; j-- keeps the index on the
                                // element that moves into the freed slot.
                                if (upData.IndexOf(zjH[j]) > -1)
                                    zjH.RemoveAt(j--);
                            }
                        }
                        // upData is filled across calls with each flagged bar once, so the caller
                        // must pass in a non-null list.
                        upData.AddRange(zjH);
                    }
                }
                printRes[0] = printRes[0].TrimEnd('+');
                printRes[1] = printRes[1].TrimEnd('+');
                return printRes;
            }
            /// <summary>
            /// Groups the bars with TryAddMatching and returns an empty list, not null, for empty
            /// input. Groups whose first bar ends right of MidX keep their creation order. Groups
            /// ending at or left of MidX are moved to the end.
            /// </summary>
            public static List<BarGroup> GroupMatching(List<BeamBar> baseData)
            {
                if (baseData == null || baseData.Count == 0)
                    return new List<BarGroup>();
                List<BarGroup> newRes = new List<BarGroup> { CreateGroup(baseData[0]) };
                for (int i = 1; i < baseData.Count; i++)
                {
                    bool isAdd = false;
                    for (int j = 0; j < newRes.Count; j++)
                    {
                        isAdd = newRes[j].TryAddMatching(baseData[i]);
                        if (isAdd)
                        {
                            break;
                        }
                    }
                    if (!isAdd)
                        newRes.Add(CreateGroup(baseData[i]));
                }
                var leftHalf = newRes.Where(F => F[0].Points.Last().X <= BeamGeometry.MidX).ToList();
                newRes.RemoveAll(F => F[0].Points.Last().X <= BeamGeometry.MidX);
                // The moved groups are sorted by the group's RightSide from high to low.
                if (leftHalf.Count > 1)
                    leftHalf = leftHalf.OrderByDescending(F => F.RightSide).ToList();
                newRes.AddRange(leftHalf);
                return newRes;
            }
            /// <summary>
            /// Uses the same TryAddMatching grouping as GroupMatching, but sorts all groups by the
            /// group's RightSide from high to low instead of splitting them at MidX.
            /// </summary>
            public static List<BarGroup> FromBars(List<BeamBar> baseData)
            {
                if (baseData == null || baseData.Count == 0)
                    return new List<BarGroup>();
                List<BarGroup> newRes = new List<BarGroup> { CreateGroup(baseData[0]) };
                for (int i = 1; i < baseData.Count; i++)
                {
                    bool isAdd = false;
                    for (int j = 0; j < newRes.Count; j++)
                    {
                        isAdd = newRes[j].TryAddMatching(baseData[i]);
                        if (isAdd)
                        {
                            break;
                        }
                    }
                    if (!isAdd)
                        newRes.Add(CreateGroup(baseData[i]));
                }
                if (newRes.Count > 1)
                    newRes = newRes.OrderByDescending(F => F.RightSide).ToList();
                return newRes;
            }
            /// <summary>
            /// Groups bars with TryAddSameIndex and leaves them in creation order; an empty input
            /// gives an empty list.
            /// </summary>
            public static List<BarGroup> GroupBars(List<BeamBar> baseData, bool isLeft = false)
            {
                if (baseData == null || baseData.Count == 0)
                    return new List<BarGroup>();
                List<BarGroup> newRes = new List<BarGroup> { CreateGroup(baseData[0]) };
                for (int i = 1; i < baseData.Count; i++)
                {
                    bool isAdd = false;
                    for (int j = 0; j < newRes.Count; j++)
                    {
                        isAdd = newRes[j].TryAddSameIndex(baseData[i]);
                        if (isAdd)
                        {
                            break;
                        }
                    }
                    if (!isAdd)
                        newRes.Add(CreateGroup(baseData[i]));
                }
                return newRes;
            }

            /// <summary>
            /// Removes bars from one of the two groups that lie too close to a bar of the other.
            /// The groups are passed by reference, so the caller's lists change.
            /// </summary>
            internal static void FilterByMinDistance(BarGroup mon,BarGroup rset, bool isHorizontal,int minJu,int minZjJu,BeamGangJinType gjType)
            {
                // First, every bar of mon is taken out of rset, so no bar is compared with itself.
                if (rset.Count > 0)
                {
                    foreach (var xxx in mon)
                        rset.Remove(xxx);
                }
                if (mon.Count == 0||rset.Count==0)
                    return;
                // The smaller list becomes mon, and only mon loses bars. For example, with 3 bars
                // in mon and 1 in rset, the 1-bar list is filtered against the 3 bars. After a
                // swap, isHorizontal always ends up false.
                bool isJiaoHuan = rset.Count < mon.Count;
                if (isJiaoHuan)
                {
                    var rrr = rset;
                    rset = mon;
                    mon = rrr;
                    if (isHorizontal)
                        isHorizontal = !isHorizontal;
                }
                // A bar is invalid when some bar in rset lies closer than minJu. For the Beam
                // type, a bar still counts as valid if the first such close bar differs in
                // last-point Z by at least minZjJu.
                Func<BeamBar, bool> isInValid = (F) => {
                     var ppp = rset.FirstOrDefault(D => Math.Abs(BeamGeometry.GetDistance(F.Points, D.Points)) < minJu);
                    if (ppp == null)
                        return false;
                    if (gjType == BeamGangJinType.Beam)
                    {
                        if (Math.Abs(F.Points[F.Points.Count-1].Z- ppp.Points[ppp.Points.Count - 1].Z) >= minZjJu)
                            return false;
                    }
                    return true;
                };
                if (isHorizontal)
                {
                    // The horizontal pass removes from the front and then scans forward, using i--
                    // so that no element is skipped after a removal.
                    if (isInValid(mon[0]))
                        mon.RemoveAt(0);
                    for (int i = 0; i < mon.Count; i++)
                    {
                        if (isInValid(mon[i]))
                            mon.RemoveAt(i--);
                    }
                }
                else
                {
                    // The vertical pass checks the last bar, then the first if any bar is left,
                    // and then scans backward, so removals never move an unchecked element.
                    if (isInValid(mon.Last()))
                        mon.RemoveAt(mon.Count - 1);
                    if (mon.Count > 0 && isInValid(mon[0]))
                        mon.RemoveAt(0);
                    for (int i = mon.Count - 1; i > -1; i--)
                    {
                        if (isInValid(mon[i]))
                            mon.RemoveAt(i);
                    }
                }
            }
        }
    }
}
