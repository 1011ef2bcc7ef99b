/*
 * Lays out the longitudinal bars of one frame-beam span that has an optional Parent and Child
 * neighbour, each treated as a BarHolder. RefreshChain builds BeamBar objects from three sources:
 * the Parent's end layers, this span's TopLayers and the Child's left layers. It then joins Parent
 * and Child bars that share an anchor into continuous bars, rebuilds all three layer sets from the
 * joined marks and runs once more on the new sets. CommitChain later walks PendingBeams per layer
 * position and turns each group into points, passing groups that continue past this span to the
 * Child. PendingBeams, the Parent's RightBars and the Child's LeftBars are shared state that these
 * passes fill and clear, so RefreshChain runs before CommitChain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilityBeam
{
    using Grand;
    using Snowe;
    using Etable;

    /// <summary> 框架梁 </summary>
    public partial class FrameBeamCompute : BeamComputeBase
    {
        /// <summary>
        /// 计算配筋
        /// </summary>
        private partial class BeamFrameBarCalc : BeamLayoutBase
        {
            /// <summary>
            /// 重载的配筋方法，计算上部通长筋和下部通长筋，只计算具有相同标记的，然后把一跨的跨中筋信息传递到该跨端部钢筋。
            /// </summary>
            public override void RefreshChain()
            {
                // normal is true only on the first pass. The joining step sets it false, so the
                // loop regenerates bars from the rebuilt layer sets once and then leaves at the
                // break check.
                bool normal = true;
                // A span without a Parent skips the first two regions below, and a span without a
                // Child skips the last two.
                bool isTop = Parent == null;
                bool isButtom = Child == null;

                while (true)
                {
                    BarHolder buttomComputer = (BarHolder)Child;
                    BarHolder topComputer = (BarHolder)Parent;

                    # region 一跨中部配筋
                    if (!isTop && Parent != null)
                    {
                        # region 上部通长筋
                        if (topComputer.EndLayers != null && topComputer.EndLayers.Count > 0)
                        {
                            int layer = 0;
                            foreach (var item in topComputer.EndLayers)
                            {
                                int i = 0;
                                // Each inner pass takes one unused position through TryTakeUnused,
                                // which updates i and j by reference. The while ends once filter A
                                // counts no unused layer left in this item.
                                while (item.Count(DelegateCache.UnusedLayerFilterA ?? (DelegateCache.UnusedLayerFilterA = new Func<JBLayer, bool>(DelegateCache.Instance.IsLayerUnusedA))) > 0)
                                {
                                    int j = 0;
                                    if (!item.TryTakeUnused(ref i, ref j)) { continue; }//无梁

                                    LayerKey t = item[j].Key;
                                    BeamBar d = new BeamBar(t, layer, topComputer, BeamSide.TopAll, this, BeamSide.TopAll);
                                    // LeftIndex is -1 for the first position, 1 for the last and 0
                                    // for a middle one. With four positions, j=0 gives -1, j=3
                                    // gives 1 and j=2 gives 0. A single position gives -1 because
                                    // the first test wins.
                                    d.LeftIndex = j == 0 ? -1 : (j == item.Count - 1 ? 1 : 0);
                                    TryPlaceLayer(d, false, isButtom);
                                    // Bars from the Parent's end layers are kept in the Parent's
                                    // RightBars, where the joining step reads them as the upper
                                    // set.
                                    topComputer.RightBars.Add(d);
                                }
                                layer++;
                            }
                        }
                        # endregion
                    }

                    if (!isButtom && !isTop && Child != null)
                    {
                        # region 下部通长筋
                        if (TopLayers != null)
                        {
                            int layer = 0;
                            foreach (var item in TopLayers)
                            {
                                int i = 0;
                                // The loop over this span's own layers uses filter B and the Child
                                // loop uses filter C; both take one unused position per pass, as
                                // above.
                                while (item.Count(DelegateCache.UnusedLayerFilterB ?? (DelegateCache.UnusedLayerFilterB = new Func<JBLayer, bool>(DelegateCache.Instance.IsLayerUnusedB))) > 0)
                                {
                                    int j = 0;
                                    if (!item.TryTakeUnused(ref i, ref j)) { continue; }//无梁

                                    LayerKey t = item[j].Key;
                                    // These bars start and end in this span (YpFair on both sides)
                                    // and are collected in PendingBeams, which CommitChain later
                                    // turns into points.
                                    BeamBar d = new BeamBar(t, layer, this, BeamSide.YpFair, this, BeamSide.YpFair);
                                    d.LeftIndex = j == 0 ? -1 : (j == item.Count - 1 ? 1 : 0);
                                    PlaceInSideBeam(d);
                                    PendingBeams.Add(d);
                                }
                                layer++;
                            }
                        }
                        # endregion
                    }

                    if (!isButtom)
                    {
                        # region 一跨下部筋
                        int layer = 0;
                        foreach (var item in buttomComputer.LeftLayers)
                        {
                            int i = 0;
                            while (item.Count(DelegateCache.UnusedLayerFilterC ?? (DelegateCache.UnusedLayerFilterC = new Func<JBLayer, bool>(DelegateCache.Instance.IsLayerUnusedC))) > 0)
                            {
                                int j = 0;
                                if (!item.TryTakeUnused(ref i, ref j)) { continue; }//无梁

                                LayerKey t = item[j].Key;
                                BeamBar d = new BeamBar(t, layer, this, BeamSide.ButtomAll, buttomComputer, BeamSide.ButtomAll);
                                d.LeftIndex = j == 0 ? -1 : (j == item.Count - 1 ? 1 : 0);
                                TryPlaceLayer(d, true, true);
                                // IndexOf keeps an equal bar from being listed twice in the
                                // Child's LeftBars.
                                if (buttomComputer.LeftBars.IndexOf(d) == -1) buttomComputer.LeftBars.Add(d);
                            }
                            layer++;
                        }
                        # endregion
                    }
                    # endregion

                    // Joining runs only when both neighbours exist and only on the first pass; the
                    // second pass, after the layer sets are rebuilt, leaves here.
                    if (!(Parent != null && Child != null) || !normal) { break; }

                    BarHolder buttom = (BarHolder)Child;
                    BarHolder top = (BarHolder)Parent;

                    // The largest anchor is taken from the Parent's end layers, or from the
                    // Child's left layers when the Parent has none. A SectionId of 0 means neither
                    // side has one, so joining is skipped.
                    LayerKey maxTopZJ = top.EndLayers.GetMaxZJ();
                    if (maxTopZJ.SectionId == 0) maxTopZJ = buttom.LeftLayers.GetMaxZJ();
                    if (maxTopZJ.SectionId == 0) { break; }

                    int topUpLen = top.RightEdgeOffset(0, maxTopZJ);
                    int buttomDownLen = buttom.LeftEdgeOffset(0, maxTopZJ);
                    // Edge offsets are compared at layer 0 for that anchor. With a Parent edge of
                    // 3000, a Child edge of 3003 differs by 3 and joining is skipped, while 3002
                    // would go on.
                    if (buttomDownLen - topUpLen > 2) { break; } //上通长筋与下通长筋的末尾位置相差大于2时，不考虑搭接

                    // scanUpMax is this span's start and scanDgMax is the Child's start; the tests
                    // below compare bar edge offsets against these two positions.
                    double scanUpMax = StartPoint.X; //上筋扫
                    double scanDgMax = Child.StartPoint.X; //下筋扫

                    #region 分析筋是否合适连通 .
                    // Layers are scanned up to the deeper of the two neighbour sets, so a layer
                    // that exists on one side only is still grouped and formatted.
                    int maxLayer = Math.Max(top.EndLayers.Count, buttom.LeftLayers.Count);

                    string topAddedMark = ""; //顶筋
                    string buttomAddedMark = "";
                    string mdleAddedMark = "";//中筋

                    for (int layer = 0; layer < maxLayer; layer++)
                    {
                        //收集该层上筋信息
                        List<BarGroup> topLayerMarkData = GroupByLayer(top.RightBars, layer);
                        List<BarGroup> bottomLayerMarkData = GroupByLayer(buttom.LeftBars, layer);
                        List<BarGroup> mdleLayerMarkData = GroupByLayer(PendingBeams, layer);
                        #region 上边筋整理
                        foreach (var markData in topLayerMarkData)
                        {
                            // FindPair returns two lists for the anchor and LeftIndex. Index 0
                            // holds the bars to join with; index 1 holds the bars dropped when a
                            // bar is extended without a partner.
                            var dlbv = BarGroup.FindPair(bottomLayerMarkData, markData[0].Anchor, markData[0].LeftIndex);
                            var buttnLayers = dlbv[0];
                            var buttnChecks = dlbv[1];

                            var dfvk = BarGroup.FindPair(mdleLayerMarkData, markData[0].Anchor, markData[0].LeftIndex);
                            var mdleLayers = dfvk[0];
                            var mdleChecks = dfvk[1];

                            topUpLen = top.RightEdgeOffset(layer, new LayerKey(markData[0].Anchor, 0));
                            if (buttnLayers != null && buttnLayers.Count > 0)
                            {
                                //添加下侧筋
                                while (markData.Count > 0 && buttnLayers.Count > 0)
                                {
                                    // When anchors differ, the Parent bar takes the Child's anchor
                                    // only if the Child's SectionId is larger and either the
                                    // Parent edge reaches the Child's start or the current
                                    // buttomDownLen (reassigned per group by the bottom pass) lies
                                    // at or before this span's start. Otherwise joining of this
                                    // group stops.
                                    if (buttnLayers[0].Anchor.SectionId != markData[0].Anchor.SectionId)
                                    {
                                        if (buttnLayers[0].Anchor.SectionId > (int)(markData[0].Anchor.SectionId) && (topUpLen >= scanDgMax || buttomDownLen <= scanUpMax))
                                            markData[0].Anchor = buttnLayers[0].Anchor;
                                        else break;
                                    }
                                    // Joining copies the Child bar's end side and node onto the
                                    // Parent bar and lists the Parent bar in both the Child's
                                    // LeftBars and PendingBeams. It then removes the replaced
                                    // Child bar and one matching middle bar, so each pair leaves a
                                    // single bar.
                                    markData[0].EndLayer = buttnLayers[0].EndLayer;
                                    markData[0].ChildNode = buttnLayers[0].ChildNode;
                                    buttom.LeftBars.Add(markData[0]);
                                    PendingBeams.Add(markData[0]);
                                    markData.RemoveAt(0);
                                    if (buttnLayers.Count > 0)
                                    {
                                        buttom.LeftBars.Remove(buttnLayers[0]);
                                        buttnLayers.RemoveAt(0);
                                    }
                                    if (mdleLayers != null && mdleLayers.Count > 0)
                                    {
                                        PendingBeams.Remove(mdleLayers[0]);
                                        mdleLayers.RemoveAt(0);
                                    }
                                }
                            }
                            // Remaining Parent bars are extended into the Child without a partner
                            // only if the Parent edge lies more than 1 past the Child's start.
                            // Against a start of 5000, an edge of 5002 passes and 5001 does not.
                            bool canBeAdded = (topUpLen - scanDgMax > 1);
                            while (markData.Count > 0 && canBeAdded)
                            {
                                // Such a bar ends at the Child's bottom side and takes the place
                                // of one check bar in the Child's list and one in PendingBeams.
                                markData[0].EndLayer = BeamSide.ButtomAll;
                                markData[0].ChildNode = Child;
                                buttom.LeftBars.Add(markData[0]);
                                PendingBeams.Add(markData[0]);
                                markData.RemoveAt(0);
                                if (buttnChecks != null && buttnChecks.Count > 0)
                                {
                                    buttom.LeftBars.Remove(buttnChecks[0]);
                                    buttnChecks.RemoveAt(0);
                                }
                                if (mdleChecks != null && mdleChecks.Count > 0)
                                {
                                    PendingBeams.Remove(mdleChecks[0]);
                                    mdleChecks.RemoveAt(0);
                                }
                            }
                        }
                        #endregion
                        #region 下边筋整理
                        foreach (var markData in bottomLayerMarkData)
                        {
                            // Skips a group with no bars left.
                            if (markData.Count == 0) continue;
                            var tclg = BarGroup.FindPair(topLayerMarkData, markData[0].Anchor, markData[0].LeftIndex);
                            var tLayers = tclg[0];
                            var tChecks = tclg[1];

                            var sttg = BarGroup.FindPair(mdleLayerMarkData, markData[0].Anchor, markData[0].LeftIndex);
                            var mLayers = sttg[0];
                            var mChecks = sttg[1];

                            buttomDownLen = buttom.LeftEdgeOffset(layer, new LayerKey(markData[0].Anchor, markData[0].Kind));
                            // A Child bar is carried back to the Parent only if its edge is not
                            // past this span's start. With a start of 4000, an edge of 4000
                            // passes; 4001 fails because 4000 - 4001 = -1 is not greater than -1.
                            bool canBeAdded = (scanUpMax - buttomDownLen > -1);
                            while (markData.Count > 0 && canBeAdded)
                            {
                                // The carried bar gets the Parent as its node and TopAll as its
                                // right side. It is listed in the Parent's RightBars and in
                                // PendingBeams, and replaces one check bar on each of those lists.
                                markData[0].ParentNode = Parent;
                                markData[0].RightSide = BeamSide.TopAll;
                                top.RightBars.Add(markData[0]);
                                PendingBeams.Add(markData[0]);
                                buttom.LeftBars.Add(markData[0]);
                                buttom.LeftBars.Remove(markData[0]);
                                markData.RemoveAt(0);

                                if (tChecks != null && tChecks.Count > 0)
                                {
                                    top.RightBars.Remove(tChecks[0]);
                                    tChecks.RemoveAt(0);
                                }
                                if (mChecks != null && mChecks.Count > 0)
                                {
                                    PendingBeams.Remove(mChecks[0]);
                                    mChecks.RemoveAt(0);
                                }
                            }
                        }
                        #endregion
                        #region 将上下筋都填满
                        // FormatLayerMark renders each list's bars at this layer as text. The
                        // layer texts are appended with separators from the string table and
                        // become the new layer sets below.
                        string topLayerMark = BarGroup.FormatLayerMark(top.RightBars, layer); //输出该层已完成筋
                        string buttomLayerMark = BarGroup.FormatLayerMark(buttom.LeftBars, layer);
                        string mdleLayerMark = BarGroup.FormatLayerMark(PendingBeams, layer);

                        if (!string.IsNullOrEmpty(topLayerMark))
                        {
                            topAddedMark = topAddedMark + topLayerMark + StringResources.StringTable.GetString2(85972);
                        }
                        if (!string.IsNullOrEmpty(buttomLayerMark))
                        {
                            buttomAddedMark = buttomAddedMark + buttomLayerMark + StringResources.StringTable.GetString2(85978);
                        }
                        if (!string.IsNullOrEmpty(mdleLayerMark))
                        {
                            mdleAddedMark = mdleAddedMark + mdleLayerMark + StringResources.StringTable.GetString2(85984);
                        }
                        #endregion
                    }
                    #endregion


                    // The joined marks rebuild three layer sets: the Parent's support layers, the
                    // Child's (second argument true) and this span's TopLayers, with a trailing
                    // '/' trimmed from the middle mark. TopLayers is then laid out over this
                    // span's width and section height from its start point.
                    top.SetSupportLayers(topAddedMark, false);
                    buttom.SetSupportLayers(buttomAddedMark, true);
                    TopLayers = new BeamLayerSet(mdleAddedMark.TrimEnd(new char[] { '/' }), false);
                    if (TopLayers != null) LayoutLayers(TopLayers, Width, SectionHeight, StartPoint);

                    // All three bar lists are emptied so that the next pass fills them from the
                    // new layer sets.
                    PendingBeams = new List<BeamBar>();
                    top.RightBars = new List<BeamBar>();
                    buttom.LeftBars = new List<BeamBar>();
                    normal = false; //完成一次配筋
                }
                // After the loop, a warning built from Remark is added to the current selection if
                // this span has no pending bars and neither neighbour holds bars. IsCalcJCL picks
                // which CalcType description is used as the format.
                if (PendingBeams == null || PendingBeams.Count == 0)
                {
                    bool checkObjEmpty1 = true;
                    bool checkObjEmpty2 = true;
                    if (Parent != null)
                    {
                        BarHolder topComputer = (BarHolder)Parent;
                        checkObjEmpty1 = topComputer.RightBars == null || topComputer.RightBars.Count == 0;
                    }
                    if (Child != null)
                    {
                        BarHolder buttomComputer = (BarHolder)Child;
                        checkObjEmpty2 = buttomComputer.LeftBars == null || buttomComputer.LeftBars.Count == 0;
                    }
                    if (checkObjEmpty1 && checkObjEmpty2)
                    {
                        string msg = string.Format(Owner.Settin.IsCalcJCL ? UtilityBeam.CalcType.DJ.GetDescription() : UtilityBeam.CalcType.MJ.GetDescription(), Remark);
                        VerClass.CurrentSelection.AddWarning(msg, LogType.Warning);
                    }
                }

                base.RefreshChain();
            }

            public override void CommitChain()
            {
                // Only a span with a Parent commits. For each TopLayers position, the pending bars
                // accepted by MatchesUnassignedAtPosition are grouped.
                if (Parent != null)
                {
                    int maxlayer = TopLayers.Count;
                    ColumnMatcher matcher = new ColumnMatcher();
                    for (matcher.Position = 0; matcher.Position < maxlayer; matcher.Position++)
                    {
                        List<BarGroup> extendData = BarGroup.FromBars(PendingBeams.Where(matcher.MatchesUnassignedAtPosition).ToList());
                        if (extendData == null) continue;
                        for (int i = 0; i < extendData.Count; i++)
                        {
                            // A group ending in this span (YpFair) is committed here, while a
                            // group ending at the bottom side (ButtomAll) goes to the Child with
                            // TopAll and fromParent false.
                            if (extendData[i].RightSide == BeamSide.YpFair)
                                CommitChain(extendData[i], BeamSide.YpFair, true);
                            if (extendData[i].RightSide == BeamSide.ButtomAll)
                                Child.CommitChain(extendData[i], BeamSide.TopAll, false /*从反方向进行延伸*/);
                        }
                    }
                }
                base.CommitChain();
            }

            /// <summary>
            /// 计算伸延钢筋长
            /// </summary>
            internal override void CommitChain(BarGroup group, BeamSide side, bool fromParent = false)
            {
                // Only groups for this span's own side are handled; any other side returns at
                // once.
                if (side != BeamSide.YpFair) { return; }

                BeamLayer beams = FindLayerBeam(group.Index, group[0].Anchor);
                // needToCutUp means the group continues into the Child. Its end near the Child is
                // then set at the Child's face without the GetJiaLiJin length, and the group is
                // passed on at the end.
                bool needToCutUp = Child != null && group.LeftSide == BeamSide.ButtomAll;
                // With no matching layer in TopLayers, no points are added here, but a group that
                // continues into the Child is still handed on.
                if (beams == null || beams.Count == 0)
                {
                    if (needToCutUp) Child.CommitChain(group, BeamSide.TopAll, false);
                    return;
                }

                //支座轴网点位置
                LayerKey topOrigin = beams == null ? new LayerKey(group[0].Anchor, 0) : beams[0].Key;
                // Both origins start from the first matching key of this span. Each is replaced by
                // the first key of the Parent's or Child's layer at the group's index when such a
                // layer exists.
                LayerKey buttOrigin = topOrigin;

                // Parent is dereferenced here, so this overload requires a parent; without a child
                // the end offset falls back to this span's end.
                BeamLayer topLayerChecker = ((BarHolder)Parent).EndLayers.FindLayer(group.Index);
                if (topLayerChecker != null) topOrigin = topLayerChecker[0].Key;

                BeamLayer buttomLayerChecker = Child == null ? null : ((BarHolder)Child).LeftLayers.FindLayer(group.Index);
                if (buttomLayerChecker != null) buttOrigin = buttomLayerChecker[0].Key;

                // The origins become X positions: the Parent's right edge offset, and the Child's
                // left edge offset or, without a Child, this span's end (StartPoint.X + Length).
                int topOrigin_Num = ((BarHolder)Parent).RightEdgeOffset(group.Index, topOrigin);
                int buttOrigin_Num = Child == null ? StartPoint.X + Length : ((BarHolder)Child).LeftEdgeOffset(group.Index, buttOrigin);

                List<int> listxbr = new List<int> { 0 };
                // A single bar with LeftIndex 1 uses the last layer position, and one with -1 uses
                // the first. Otherwise LayoutTable.QueryPositions chooses the positions from the
                // neighbour counts and from whether more than 2 layers are in use.
                if (group.Count == 1 && group[0].LeftIndex != 0)
                {
                    if (group[0].LeftIndex == 1) listxbr[0] = beams.Count - 1;
                }
                else
                {
                    int[] larray = CountNeighbors(group.Index, group[0].Anchor, group.RightSide, group.LeftSide);
                    bool isOnlyMore = beams.Count(DelegateCache.UnusedLayerFilterD ?? (DelegateCache.UnusedLayerFilterD = new Func<JBLayer, bool>(DelegateCache.Instance.IsLayerUsed))) > 2;
                    listxbr = Lattice.LayoutTable.QueryPositions(larray[1], larray[0], larray[2], isOnlyMore);
                }

                // TakeUnusedLayer narrows beams to the chosen positions; beams[i] is then paired
                // with group[i] by index.
                beams = BeamLayoutBase.TakeUnusedLayer(beams, listxbr);

                // extEnd is this span's end. End points past it are clamped to it unless the bar
                // ends in this span (EndLayer YpFair).
                int extEnd = StartPoint.X + Length;

                //换算支座内延伸距离1
                for (int i = 0; i < beams.Count; i++)
                {
                    LayerKey k12 = beams[i].Key;
                    // A tier-0 key is transformed through the neighbour the group comes from: the
                    // Parent when fromParent is true, otherwise the Child. The transformed key
                    // selects the GetJiaLiJin length j12.
                    if (k12.Tier == 0 && ((Parent != null && fromParent) || fromParent == false && Child != null))
                    {
                        k12 = fromParent ? Parent.TransformBeam(k12, group.Index, false) : Child.TransformBeam(k12, group.Index, true);
                    }
                    int j12 = Owner.Settin.GetJiaLiJin(Owner.BeamType, k12);
                    //v1.02 判断通长筋两侧是否相接
                    if (!fromParent && needToCutUp && group[i].Points != null && group[i].Points.Count > 1)
                    {
                        // On the Child side of a continuing bar that already has points, a last
                        // point at or past extEnd is clamped to extEnd and no point is added.
                        if (group[i].Points.Last().X >= extEnd)
                        {
                            GangJinPoint last = group[i].Points.Last();
                            last.X = extEnd;
                            group[i].Points[group[i].Points.Count - 1] = last;
                        }
                        else
                        {
                            if (group[i].Points != null && group[i].Points.Count > 1)
                            {
                                GangJinPoint prev = group[i].Points.Last();
                                // Otherwise the last point moves back 50, and new points go 50
                                // inside each face, because fromParent is false and needToCutUp is
                                // true here. A Parent edge of 1000 gives 1050; a Child edge of
                                // 6000 gives 5950.
                                prev.X -= 50;
                                group[i].Points[group[i].Points.Count - 1] = prev;
                            }

                            GangJinPoint prevPoint = new GangJinPoint(topOrigin_Num - (fromParent ? j12 : -50), beams[i].Order, beams[i].Level);
                            group[i].AddUniquePoint(prevPoint);

                            prevPoint.X = buttOrigin_Num + (!needToCutUp ? j12 : -50);
                            if (prevPoint.X > extEnd && group[i].EndLayer != BeamSide.YpFair) prevPoint.X = extEnd;
                            group[i].AddUniquePoint(prevPoint);
                        }
                    }
                    else
                    {
                        // The start is the Parent edge, less j12 when coming from the Parent, and
                        // is added only if there are no points yet or it lies past the last one.
                        // The end is the Child edge plus j12 unless the bar continues. With edges
                        // 1000 and 6000, j12 400 and no continuation, the points are 600 and 6400;
                        // 6400 becomes 6200 if extEnd is 6200 and EndLayer is not YpFair.
                        GangJinPoint prevPoint = new GangJinPoint(topOrigin_Num - (fromParent ? j12 : 0), beams[i].Order, beams[i].Level);
                        if (group[i].Points == null || group[i].Points.Count == 0 || prevPoint.X > group[i].Points.Last().X) group[i].AddUniquePoint(prevPoint);

                        prevPoint.X = buttOrigin_Num + (!needToCutUp ? j12 : 0);
                        if (prevPoint.X > extEnd && group[i].EndLayer != BeamSide.YpFair) prevPoint.X = extEnd;
                        group[i].AddUniquePoint(prevPoint);
                    }
                }
                // A group that came from the parent support (TopAll) is also in the child's left
                // bars, and the child commits it there in its own pass, at its face; only a group
                // that starts in this span is handed on.
                if (needToCutUp && group.RightSide == BeamSide.YpFair)
                    Child.CommitChain(group, BeamSide.TopAll, false);
            }

            /// <summary>
            /// Keeps bars with the given layer index and leaves out bars already linked from the
            /// top side to the bottom side (TopAll to ButtomAll). The rest are grouped with
            /// BarGroup.GroupBars.
            /// </summary>
            protected List<BarGroup> GroupByLayer(List<BeamBar> data, int layer)
            {
                List<BeamBar> used = new List<BeamBar>();
                foreach (var d in data)
                {
                    if (d.FrameIndex != layer)
                    {
                        continue;
                    }
                    if (d.RightSide == BeamSide.TopAll && d.EndLayer == BeamSide.ButtomAll)
                    {
                        continue;
                    }
                    used.Add(d);
                }
                return BarGroup.GroupBars(used);
            }


            /// <summary>
            /// Links a bar to a key of the Child's left layers at its layer index. Without a Child
            /// or its LeftLayers, or when FistSteel finds nothing, the bar is left unchanged.
            /// </summary>
            protected void LinkToSecondSet(BeamBar d, bool matchFirst)
            {
                if (Child != null)
                {
                    BarHolder bottom = (BarHolder)Child;
                    if (bottom.LeftLayers == null) return;

                    LayerKey firstKey;
                    // With matchFirst, the first key of that Child layer must pair with the bar's
                    // anchor; a missing or empty layer does not block the link here.
                    if (matchFirst)
                    {
                        BeamLayer firstLayer = bottom.LeftLayers.FindLayer(d.FrameIndex);
                        if (firstLayer != null && firstLayer.Count > 0 && firstLayer[0].Key.Pair != d.Anchor)
                            return;
                    }
                    if (!bottom.LeftLayers.FistSteel(d.Anchor, d.FrameIndex, matchFirst, false, out firstKey)) return;

                    // On success the bar records the found tier as EndFlag, ends at the Child's
                    // bottom side and joins the Child's LeftBars.
                    d.EndFlag = firstKey.Tier;
                    d.ChildNode = bottom;
                    d.EndLayer = BeamSide.ButtomAll;

                    bottom.LeftBars.Add(d);
                }
            }

            /// <summary>
            /// 添加筋
            /// </summary>
            protected void AddToFirstSet(BeamBar d, bool matchFirst, bool isTop, bool skipLink)
            {
                // Looks up the bar's key in this span's TopLayers. If FistSteel fails, the method
                // returns before any linking; with no TopLayers at all, only the Child link below
                // is tried.
                if (TopLayers != null)
                {
                    if (!TopLayers.FistSteel(d.Anchor, d.FrameIndex, matchFirst, true, out LayerKey r)) return;
                    d.EndFlag = r.Tier;
                    if (!isTop && !skipLink) d.ChildNode = this;

                    // Without skipLink, the bar ends in this span, waits in PendingBeams and is
                    // then linked to the Child. With skipLink, only one side is set: the right
                    // side to TopAll for a top bar, otherwise the end to ButtomAll.
                    if (!skipLink)
                    {
                        d.EndLayer = BeamSide.YpFair;
                        PendingBeams.Add(d);
                    }
                    else
                    {
                        if (isTop) d.RightSide = BeamSide.TopAll; else d.EndLayer = BeamSide.ButtomAll;
                    }
                }
                if (!skipLink)
                    LinkToSecondSet(d, matchFirst);
            }

            protected BeamLayer FindLayerBeam(int layer, Grand.JB_ZJ zone)
            {
                // Returns null when TopLayers has no layer at that index; otherwise returns what
                // Find gives for the zone.
                BeamLayer layerBeams = TopLayers.FindLayer(layer);
                if (layerBeams == null) return null;
                else return layerBeams.Find(zone);
            }

            /// <summary>
            /// Builds the counts passed to QueryPositions: [0] is the layer entries matching the
            /// key, [1] is the pending bars matching the path key and both end types, and [2] is
            /// the ends of the layer that pair with the key. A position past TopLayers returns all
            /// zeros.
            /// </summary>
            protected int[] CountNeighbors(int layer, Grand.JB_ZJ zone, BeamSide startType, BeamSide endType)
            {
                BarHolder.KeyMatcher matcher = new BarHolder.KeyMatcher();
                matcher.Position = layer;
                matcher.Key = zone;
                matcher.sType = startType;
                matcher.eType = endType;

                int[] index = new int[3];
                if (!(matcher.Position < TopLayers.Count)) return index;

                List<BeamBar> fintList = PendingBeams.Where(matcher.MatchesPathKey).ToList();
                BeamLayer beams = TopLayers.FindLayer(matcher.Position);

                index[0] = beams.Count(matcher.MatchesLayerKey);
                index[1] = fintList.Count(matcher.MatchesEndTypes);

                // Each end of the layer whose key pairs with the zone adds one, so a zone at both
                // ends gives 2.
                if (beams[0].Key.Pair == matcher.Key) index[2] += 1;
                if (beams.Last().Key.Pair == matcher.Key) index[2] += 1;          //两侧检查

                return index;
            }

            /// <summary>
            /// Resets usage on this span's TopLayers, when present, before the base class clears
            /// its own state.
            /// </summary>
            internal override void ClearChain()
            {
                if (TopLayers != null) TopLayers.ResetUsage();
                base.ClearChain();
            }
        }
    }
}
