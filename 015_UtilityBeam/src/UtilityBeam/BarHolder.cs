/*
 * Lays out and links bar chains across a beam joint inside FrameBeamCompute. SortChain and
 * ValidateChain pair bar groups from LeftBars with groups from RightBars level by level through
 * BarGroup.MatchGroups, then hand off to the base versions. CommitChain appends points to a
 * group's bars for a top or bottom side. It picks layer slots from LayoutTable using counts from
 * CountBarsAt or CountBarsInRange, and for the bottom side may pass the group on to Child.
 * FindLayerAt and both counters choose between LeftLayers and EndLayers by a boolean, and all
 * members share Parent, Child, StartPoint and the bar lists of the base type.
 */
using Grand;
using Lattice;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;


namespace UtilityBeam
{
    public partial class FrameBeamCompute
    {
        private partial class BarHolder : BeamLayoutBase
        {
            /// <summary>
            /// Acts only for BeamSide.上部筋1 and BeamSide.下部筋1; any other side leaves the group
            /// untouched. Each branch picks slot positions, narrows the layer to them, then places
            /// each bar by its matching layer entry.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void CommitChain(BarGroup group, BeamSide side, bool exact = false)
            {
                // Top side: slots come from the left layer list, and bars are placed at an X taken
                // from the left edge offset.
                if (side == BeamSide.上部筋1)
                {
                    // Default slot list holds only the first position.
                    var strs = new List<int> { 0 };
                    var layer = FindLayerAt(group.Index, group[0].Anchor, true);
                    // A lone bar with a nonzero LeftIndex skips the table: LeftIndex 1 takes the
                    // layer's last slot, any other nonzero value keeps slot 0.
                    if (group.Count == 1 && group[0].LeftIndex != 0)
                    {
                        if (group[0].LeftIndex == 1) strs[0] = layer.Count - 1;
                    }
                    else
                    {
                        // flag5 tells the table whether the layer holds more than two non-null
                        // entries, e.g. three filled entries gives true.
                        var flag5 = layer.Count(jz => jz != null) > 2;
                        // A complete group combines counts from both layer lists and passes the
                        // larger first-and-last count; otherwise only bars tied to the group's
                        // RightSide or LeftSide are counted.
                        if (group.IsComplete())
                        {
                            var ints = CountBarsAt(group.Index, group[0].Anchor, true);
                            var ints2 = CountBarsAt(group.Index, group[0].Anchor, false);
                            strs = LayoutTable.QueryPairPositions(ints[1], ints[0], ints2[1], ints2[0], Math.Max(ints[2], ints2[2]), true, flag5);
                        }
                        else
                        {
                            var ints = CountBarsInRange(group.Index, group[0].Anchor, group.RightSide, group.LeftSide, true);
                            strs = LayoutTable.QueryPositions(ints[1], ints[0], ints[2], flag5);
                        }
                    }

                    // The layer is narrowed to the chosen slots; the loop below pairs group[i]
                    // with layer[i] by position.
                    layer = TakeUnusedLayer(layer, strs);
                    // When the group's RightSide is the middle side, the left face bar offset is
                    // subtracted from the left edge offset.
                    var tK = LeftEdgeOffset(group.Index, layer[0].Key) - (group.RightSide == BeamSide.中部筋1 ? ComputeLeftFaceBar(group.Index, layer[0].Key) : 0);
                    // e is where the first bar currently ends, or Parent's start X when it has no
                    // points; it decides below whether bars continue to Parent's far end.
                    var e = group[0].Points != null ? group[0].Points.Last().X : Parent.StartPoint.X;
                    // When Parent has no Parent of its own, both e and the bar X are set to
                    // Parent's start X.
                    if (Parent != null && Parent.Parent == null)
                    {
                        e = Parent.StartPoint.X;
                        tK = e;
                    }


                    for (var i = 0; i < layer.Count; i++)
                    {
                        // Unless exact is set, bars sit 50 units past tK; e.g. tK = 1200 gives X =
                        // 1250.
                        var e7 = new GangJinPoint(tK + (exact ? 0 : 50), layer[i].Order, layer[i].Level);

                        // A bar that already ends at or beyond the new X has its last point moved
                        // to the new Y, so its level matches the assigned entry.
                        if (group[i].Points != null && group[i].Points.Count > 1 && group[i].Points.Last().X >= e7.X)
                        {
                            var ePnt = group[i].Points.Last();
                            ePnt.Y = e7.Y;
                            group[i].Points[group[i].Points.Count - 1] = ePnt;
                        }

                        group[i].AddUniquePoint(e7);
                        // A gap of more than 1 unit between e and this holder's start X adds a
                        // second point at Parent's end X (StartPoint.X + Length).
                        if (Math.Abs(e - StartPoint.X) > 1)
                        {
                            e7.X = Parent.StartPoint.X + Parent.Length;
                            group[i].AddUniquePoint(e7);
                        }
                    }
                }
                // Bottom side: mirrors the top branch with the end layer list and runs bars from
                // Child's start X to a right-hand bound.
                if (side == BeamSide.下部筋1)
                {
                    var strs = new List<int> { 0 };
                    var layer = FindLayerAt(group.Index, group[0].Anchor, false);

                    if (group.Count == 1 && group[0].LeftIndex != 0)
                    {
                        if (group[0].LeftIndex == 1) strs[0] = layer.Count - 1;
                    }
                    else
                    {
                        var flag5 = layer.Count(jz => jz != null) > 2;

                        if (group.IsComplete())
                        {
                            var ints = CountBarsAt(group.Index, group[0].Anchor, true);
                            var ints2 = CountBarsAt(group.Index, group[0].Anchor, false);
                            strs = LayoutTable.QueryPairPositions(ints[1], ints[0], ints2[1], ints2[0], Math.Max(ints[2], ints2[2]), false, flag5);
                        }
                        else
                        {
                            var ints = CountBarsInRange(group.Index, group[0].Anchor, group.RightSide, group.LeftSide, false);
                            strs = LayoutTable.QueryPositions(ints[1], ints[0], ints[2], flag5);
                        }
                    }

                    layer = TakeUnusedLayer(layer, strs);
                    var lK = RightEdgeOffset(group.Index, layer[0].Key);
                    // w bounds the bar end: the first bar's last X, or Child's end X; when Child
                    // has no Child, Child's end X is used regardless.
                    var w = group[0].Points != null ? group[0].Points.Last().X : Child.StartPoint.X + Child.Length;

                    var flag = Child != null && Child.Child == null;
                    if (flag) w = Child.StartPoint.X + Child.Length;

                    // Bars never run past w: e.g. lK = 3000 and w = 2800 gives 2800.
                    lK = Math.Min(lK, w);

                    for (var i = 0; i < layer.Count; i++)
                    {
                        // Each bar gets a point at Child's start X and one at lK, both at the
                        // entry's order and level.
                        var e7 = new GangJinPoint(Child.StartPoint.X, layer[i].Order, layer[i].Level);
                        group[i].AddUniquePoint(e7);
                        e7.X = lK;
                        group[i].AddUniquePoint(e7);
                    }
                    // When Child has a Child and the group's LeftSide is positive, Child commits
                    // the same group on its middle side.
                    if (!flag && group.LeftSide > 0) Child.CommitChain(group, BeamSide.中部筋1, false);
                }
            }

            /// <summary>
            /// Returns the entry for zone in the layer at index, from LeftLayers when left is true
            /// and EndLayers otherwise; null when index is past the end or the layer is missing or
            /// empty.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected BeamLayer FindLayerAt(int index, JB_ZJ zone, bool left)
            {
                var layers = left ? LeftLayers : EndLayers;
                if (index >= layers.Count)
                    return null;
                var layer = layers.FindLayer(index);
                if (layer == null || layer.Count == 0)
                    return null;
                return layer.Find(zone);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected int[] CountBarsAt(int index, JB_ZJ zone, bool left)
            {
                // Result: [bars in zone, those longer than 5 units, how many of the layer's first
                // and last entries use this zone (0 to 2)]. All zeros when the index is out of
                // range or its layer is missing or empty.
                var array = new int[3];
                var layers = left ? LeftLayers : EndLayers;
                if (index >= layers.Count)
                    return array;
                var layer = layers.FindLayer(index);
                if (layer == null || layer.Count == 0)
                    return array;
                var list = (left ? LeftBars : RightBars).Where((bar) => (bar.FrameIndex == index) && (bar.Anchor == zone)).ToList();
                array[0] = list.Count;
                // A bar counts as long when EndX minus StartX exceeds 5; e.g. StartX 100 and EndX
                // 103 is not counted.
                array[1] = list.Count(bar => bar.EndX() - bar.StartX > 5);
                if (layer[0].Key.Pair == zone) array[2]++;
                if (layer.Last().Key.Pair == zone) array[2]++;
                return array;
            }

            /// <summary>
            /// Same shape as CountBarsAt, but slot 0 counts layer entries whose key pairs with
            /// zone, and slot 1 counts zone bars whose RightSide equals startSide or whose EndLayer
            /// equals endSide. All zeros on an out-of-range index or a missing or empty layer.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected int[] CountBarsInRange(int index, JB_ZJ zone, BeamSide startSide, BeamSide endSide, bool left)
            {
                var array = new int[3];
                var layers = left ? LeftLayers : EndLayers;
                if (index >= layers.Count)
                    return array;
                var list = (left ? LeftBars : RightBars).Where((bar) =>
                        (bar.FrameIndex == index) && (bar.Anchor == zone)
                    )
                    .ToList();
                var layer = layers.FindLayer(index);
                if (layer == null || layer.Count == 0)
                    return array;
                array[0] = layer.Count(jz => jz.Key.Pair == zone);
                array[1] = list.Count(bar => (bar.RightSide == startSide) || (bar.EndLayer == endSide));
                if (layer[0].Key.Pair == zone) array[2]++;
                if (layer.Last().Key.Pair == zone) array[2]++;
                return array;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void SortChain()
            {
                // Once groups are already matched, only the base sort runs.
                if (alreadyMatched)
                {
                    base.SortChain();
                    return;
                }
                // num spans every level present in either layer list.
                var num = Math.Max(LeftLayers.Count, EndLayers.Count);
                // num2 and num3 come from the settings for the horizontal distance from this
                // holder's start to Child's start, the boolean choosing the variant; both feed
                // MatchGroups.
                var num2 = Owner.Settin.TongLen(Child.StartPoint.X - StartPoint.X, false);
                var num3 = Owner.Settin.TongLen(Child.StartPoint.X - StartPoint.X, true);
                // flag is true when Child sits higher in Y than Parent.
                var flag = Child.StartPoint.Y > Parent.StartPoint.Y;
                for (var i = 0; i < num; i++)
                {
                    var list = BarGroup.GroupByLevel(LeftBars, i, false);
                    var list2 = BarGroup.GroupByLevel(RightBars, i, false);
                    if (list != null && list2 != null)
                        for (var j = 0; j < list.Count; j++)
                        {
                            // The left group is split, and the right group sharing the anchor of
                            // the first piece's first bar is split too; left groups without such a
                            // partner are skipped.
                            var list3 = BarGroup.SplitGroup(list[j], true);
                            var match = BarGroup.FindByAnchor(list2, list3[0][0].Anchor);
                            if (match == null)
                                continue;
                            var list4 = BarGroup.SplitGroup(match, false);
                            for (var k = 0; k < list3.Count; k++)
                            {
                                var group = list3[k];
                                for (var l = 0; l < list4.Count; l++)
                                {
                                    var other = list4[l];
                                    if (other.Count == 0)
                                        continue;
                                    // MatchGroups takes bars out of group; once it is empty, no
                                    // further right pieces are tried.
                                    BarGroup.MatchGroups(group, other, flag, num3, num2, BeamGangJinType.上部筋);
                                    if (group.Count == 0)
                                        break;
                                }
                            }
                        }

                    // Left groups are then processed forward and right groups in reverse, whether
                    // or not any matching happened.
                    list?.ForEach(ProcessGroupForward);
                    list2?.ForEach(ProcessGroupReverse);
                }
                base.SortChain();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void ValidateChain()
            {
                if (alreadyMatched)
                {
                    if (Parent != null && Child != null)
                    {
                        // With no right groups there is nothing to pair, so only hooks and the
                        // base validation run.
                        var groups = BarGroup.GroupBars(RightBars, false);
                        if (groups.Count == 0)
                        {
                            LayoutCornerHooks();
                            base.ValidateChain();
                            return;
                        }
                        var num = Math.Max(LeftLayers.Count, EndLayers.Count);
                        var num2 = Owner.Settin.TongLen(Child.StartPoint.X - StartPoint.X, false);
                        var num3 = Owner.Settin.TongLen(Child.StartPoint.X - StartPoint.X, true);
                        var flag = Child.StartPoint.Y > Parent.StartPoint.Y;
                        var flag2 = false;
                        if (Owner.Settin.IsCalcJCL)
                        {
                            var upper = (BeamFrameBarCalc)Parent;
                            var lower = (BeamFrameBarCalc)Child;
                            // With IsCalcJCL the beams are compared by Z minus section height,
                            // otherwise by Z alone; flag2 then filters bars through MatchesParity.
                            flag2 = Parent.StartPoint.Z - upper.SectionHeight == Child.StartPoint.Z - lower.SectionHeight;
                        }
                        else
                            flag2 = Parent.StartPoint.Z == Child.StartPoint.Z;

                        for (var i = 0; i < num; i++)
                        {
                            // Levels are walked until one has no left bars of matching parity.
                            var list = BarGroup.GroupByLevel(LeftBars.Where((bar) => bar.MatchesParity(flag2)).ToList(), i, false);
                            if (list == null || list.Count == 0)
                                break;
                            // The partner is the right group nearest the first left bar's last Z
                            // within num2; without one this level is skipped.
                            var nearest = BarGroup.FindNearestGroup(groups.Where((g) => g.MatchesParity(flag2)).ToList(), list[0][0].LastZ(), num2);
                            if (nearest == null)
                                continue;
                            // The partner is regrouped at its own Index level, not at i.
                            var list2 = BarGroup.GroupByLevel(nearest.Where((bar) => bar.MatchesParity(flag2)).ToList(), nearest.Index, false);
                            if (list != null && list2 != null)
                                for (var j = 0; j < list.Count; j++)
                                {
                                    var list3 = BarGroup.SplitGroup(list[j], true);
                                    var match = BarGroup.FindByAnchor(list2, list3[0][0].Anchor);
                                    if (match == null)
                                        continue;
                                    var list4 = BarGroup.SplitGroup(match, false);
                                    for (var k = 0; k < list3.Count; k++)
                                    {
                                        var group = list3[k];
                                        for (var l = 0; l < list4.Count; l++)
                                        {
                                            var other = list4[l];
                                            if (other.Count == 0)
                                                continue;
                                            BarGroup.MatchGroups(group, other, flag, num3, num2, BeamGangJinType.上部筋);
                                            if (group.Count == 0)
                                                break;
                                        }
                                    }
                                }
                        }
                    }
                }
                else if (!Owner.Settin.IsCalcJCL)
                {
                    // Without a prior match and without IsCalcJCL, alignment is skipped.
                    LayoutCornerHooks();
                    base.ValidateChain();
                    return;
                }

                // Reached after a prior match or with IsCalcJCL on: right and left bars are
                // aligned first.
                if (RightBars.Count > 0)
                    AlignLines(RightBars, true, false);
                if (LeftBars.Count > 0)
                    AlignLines(LeftBars, false, false);
                // At a chain start (no Parent) Child's pending beams are aligned; at a chain end
                // (no Child) Parent's.
                if (Parent == null && Child != null)
                    AlignLines((Child as BeamFrameBarCalc).PendingBeams, true, true);
                if (Child == null && Parent != null)
                    AlignLines((Parent as BeamFrameBarCalc).PendingBeams, false, true);
                // Every path ends with corner hooks and then the base validation.
                LayoutCornerHooks();
                base.ValidateChain();
            }
        }
    }
}
