/*
 * Turns a selection of lines, circles and texts into RooGarvoria beam entities. RunBeamCommand
 * collects the selection and builds a BeamLayoutBuilder, then calls ValidateInputs, which fills
 * the shared BeamExtractor, and then BuildBeams. BuildBeams groups the segments into clusters and
 * passes each one, label-ranked first, to BuildFromCluster. That method ranks crossing lines and
 * circle hits by their offset along the cluster's first segment, merges neighbours and splits the
 * sorted hits into groups. CreateBeam then turns each group into a chain of Ridge and Pillar
 * nodes. Every step reads and changes State: SpareSegments grows as beams are built, and each
 * consumed segment gets Length2 = 0 so later groups and clusters drop it.
 */
using System;
using Snow;
using System.Linq;
using System.Collections.Generic;
using Grand;
using UtilityBeam;
using BeamTracing;
using TextSnapping;
using BeamLayerExtraction;
using BeamSettings;
using LineMerging;
using SegmentModel;
using Segment = SegmentModel.Segment;
using ArcGeometry;
using Splitting;

namespace BeamLayout
{
    internal partial class BeamLayoutBuilder
    {
        /// <summary>
        /// Shared extractor holding the segment, text and label lists that every method reads. It
        /// is internal so RunBeamCommand can set SpareTexts before ValidateInputs fills the rest.
        /// SpareSegments grows while beams are built, and segments in its lists are merged or
        /// trimmed in place.
        /// </summary>
        internal BeamExtractor State;

        public static Snow.SnowDraw Drawing;

        /// <summary>
        /// Snapshot of the cluster segments used by AddHangerOpenings to find beams that cross a
        /// ridge. It stays null until BuildBeams runs, and AddHangerOpenings returns early while it
        /// is null or empty.
        /// </summary>
        List<Beam> beamCopies;

        /// <summary>
        /// Creates a fresh extractor for each builder, so no segments or labels carry over between
        /// commands. ReferenceLabels is assigned before LoadState reads the layer settings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal BeamLayoutBuilder(List<TextSegment> LLList, object[] layerSettings)
        {
            // 初始化梁工具类函数。

            State = null;
            beamCopies = null;
            State = new BeamExtractor();
            State.ReferenceLabels = LLList;

            State.LoadState(layerSettings);
        }

        /// <summary>
        /// Runs extraction and reports every missing input category in a single message box instead
        /// of stopping at the first. Returns false when any category is empty, and BuildBeams must
        /// only be called after this returns true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool ValidateInputs(List<Entity> ents, List<Entity> pillarEnts)
        {
            State.Extract(ents, pillarEnts);


            // An empty message means all checks passed. Each later message is prefixed with a
            // newline only when text is already present.
            string str = "";
            if (State.PillarSegments == null || State.PillarSegments.Count == 0)
                str = "未选择线！";
            // By operator precedence this reads BeamSegments == null || (no straight beams and no
            // curved beams), so curved beams alone are enough.
            if (State.BeamSegments == null || State.BeamSegments.Count == 0 && State.CurvedBeams.Count == 0)
                str += (str != "" ? Environment.NewLine : "") + "未选择梁！";
            if (State.LabelTexts == null || State.LabelTexts.Count == 0)
                str += (str != "" ? Environment.NewLine : "") + "未选择柱！";
            if (str != "")
            {
                System.Windows.Forms.MessageBox.Show(str, "提示", System.Windows.Forms.MessageBoxButtons.OK,
                                            System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds one entity per beam group and returns them in the order they were produced. Must
        /// follow a successful ValidateInputs, because it reads BeamSegments, CurvedBeams and
        /// PillarSegments without null checks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<Snow.Entity> BuildBeams()
        {
            // Largest Length2 over straight and curved beams, capped at 5000. For example, maxima
            // of 300 and 8000 give 5000. This value sets the search margins and the gap limit in
            // SplitIntoGroups.
            double MaxBeamW = State.BeamSegments.Count > 0 ? State.BeamSegments.Max(F => F.Length2) : 0;
            MaxBeamW = Math.Max(MaxBeamW, State.CurvedBeams.Count > 0 ? State.CurvedBeams.Max(F => F.Length2) : 0);
            MaxBeamW = MaxBeamW > 5000 ? 5000 : MaxBeamW;

            // Seeds the master cluster with level limits and the rounded maximum, then inserts
            // every pillar segment with 0 as the second argument.
            Cluster cluster = new Cluster(State.ComputeMaxLevel(), State.ComputeMinLevel(), GeometryHelpers.RoundToTenth(MaxBeamW));
            for (int x = 0; x < State.PillarSegments.Count; x++)
                cluster.InsertLine(State.PillarSegments[x], 0);

            // Clones are taken here, after insertion and before AssignNames, and become the set
            // AddHangerOpenings searches for crossing beams.
            beamCopies = cluster.Segments.Select(F => F.Clone()).ToList();
            cluster.AssignNames(State.BeamSegments, State.CurvedBeams, State.LabelTexts, State.PillarSegments);

            List<Cluster> KuaArray = new List<Cluster>();
            // Distributes the named segments into clusters. Zero-length segments are skipped. A
            // fully blocked segment contributes offset walls to SpareSegments. Each segment joins
            // the first existing cluster whose TryAddSegment accepts it, otherwise it starts a new
            // one.
            foreach (var kua in cluster.Segments)
            {
                if (kua.Length2 == 0)
                    continue;
                if (kua.IsFullyBlocked())
                    State.SpareSegments.AddRange(kua.CreateOffsetWalls());
                bool flag = false;
                foreach (var karray in KuaArray)
                {
                    flag = karray.TryAddSegment(kua);
                    if (flag)
                        break;
                }
                if (!flag)
                    KuaArray.Add(new Cluster { Segments = new List<Beam> { kua } });
            }

            // Each entry holds the built beam, the label's full text (empty when unlabelled) and a
            // rank: 0 for a sub-beam label, 1 for any other label, 2 for no label.
            List<Tuple<RooGarvoria, string, int>> Result = new List<Tuple<RooGarvoria, string, int>>();
            // Re-sorts every round so the cluster whose first segment has the best label rank,
            // then code, then digits, is built next. Segments it left unused (oldKua) are
            // regrouped and appended before the processed cluster is removed. RemoveAt(0) comes
            // after AddRange so index 0 is still the processed cluster.
            while (KuaArray.Count > 0)
            {
                KuaArray = KuaArray.OrderBy(F => F.Segments[0].GetLabelRank())
                                    .ThenBy(F => F.Segments[0].ParseLabelCode())
                                    .ThenBy(F => F.Segments[0].ParseLabelDigits()).ToList();

                var karray = KuaArray[0];
                List<Beam> oldKua = new List<Beam>();
                BuildFromCluster(karray, MaxBeamW, Result, oldKua);
                KuaArray.AddRange(Cluster.GroupIntoClusters(oldKua));
                KuaArray.RemoveAt(0);
            }

            // For each rank-1 entry, collects every result with the same label text ordered by
            // rank. When the first of these is a sub-beam (rank 0), the texts of the rank-1 beams
            // are copied into it. With several rank-1 entries sharing a label, the copy runs once
            // per entry.
            List<Tuple<RooGarvoria, string, int>> RaL_IsMainBeam = Result.Where(F => F.Item3 == 1).ToList();
            RaL_IsMainBeam.ForEach(F =>
              {
                  List<Tuple<RooGarvoria, string, int>> SubBeam = Result.Where(K => K.Item2 == F.Item2).OrderBy(K => K.Item3).ToList();
                  if (SubBeam.Count > 1 && SubBeam[0].Item3 == 0)
                  {
                      for (int x = 1; x < SubBeam.Count; x++)
                      {
                          if (SubBeam[x].Item3 == 1)
                              SubBeam[0].Item1.CopyTextsFrom(SubBeam[x].Item1);
                      }
                  }
              });

            // Only the beams are returned. The label text and rank are used only for the copy step
            // above.
            return Result.Select(F => F.Item1 as Snow.Entity).ToList();
        }

        /// <summary>What a LayoutHit's line is: a cluster segment, a cross line or a spare line.</summary>
        enum HitKind { Main, Cross, Spare }

        /// <summary>
        /// One candidate along a cluster's axis: a segment, its kind, and its position along the
        /// axis.
        /// </summary>
        class LayoutHit
        {
            internal Segment Line;
            internal HitKind Kind;
            /// <summary>
            /// Signed distance along the cluster's first segment, measured from that segment's
            /// start. It is 0 until BuildFromCluster computes it. In AddHangerOpenings it holds the
            /// rounded distance along a ridge instead.
            /// </summary>
            internal double Offset;

            /// <summary>
            /// Returns true when one of GarvoriaLines meets all of these: it lies across this hit's
            /// line (absolute dot product below 0.77, over about 40° apart for unit directions); it
            /// overlaps the box from the axis crossing to this line's start; it satisfies
            /// IsSeparatedBy at that start; and it meets this line more than tolerance from the
            /// start.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool CrossesLinesNear(List<Segment> GarvoriaLines, Grand.Line2d axis, double tolerance)
            {
                // The box spans from where the axis meets this hit's line to this line's start, so
                // only lines lying in that stretch are tested.
                Grand.Point2d point = axis.IntersectPoint(Line.GetLine());
                Grand.Bound2d box = new Grand.Bound2d(point, Line.GetStart());
                var nearLines = GarvoriaLines.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5D)
                                                      && Math.Abs(F.Direction * Line.Direction) < 0.77).ToList();
                foreach (var line in nearLines)
                {
                    if (line.IsSeparatedBy(Line.GetStart()))
                    {
                        point = line.GetLine().IntersectPoint(Line.GetLine());
                        // A crossing within tolerance of the start is ignored, so a line touching
                        // the start does not count as a separation.
                        if ((point - Line.GetStart()).Length() > tolerance)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Builds the beams for one cluster. It gathers main, cross, circle and spare hits, orders
        /// them by offset, merges coincident and adjacent main segments, drops spare hits that
        /// directly follow a cross hit, then splits the hits into groups. Groups that do not
        /// contain the cluster's first segment are returned through oldKua for another round in
        /// BuildBeams.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BuildFromCluster(Cluster cluster, double maxBeamWidth, List<Tuple<RooGarvoria, string, int>> Result, List<Beam> oldKua)
        {
            // The search box is the cluster bounds grown by maxBeamWidth + 100. An empty box
            // returns with nothing added to Result or oldKua, so this cluster's segments are
            // dropped.
            Grand.Bound2d box = cluster.GetBounds(maxBeamWidth + 100);
            if (box.IsEmpty)
                return;

            // The segment the cluster was ranked by. Only the group containing it is built in this
            // call when there are several groups.
            Beam fkua = cluster.Segments[0];
            // Every cluster segment becomes a main hit. Straight beam segments and full circles
            // become cross hits, and spare segments become spare hits, each with its own search
            // range.
            List<LayoutHit> FindData = cluster.Segments.Select(F => new LayoutHit { Line = F, Offset = 0, Kind = HitKind.Main }).ToList();
            FindData.AddRange(CollectCrossLines(cluster, State.BeamSegments, box, HitKind.Cross, maxBeamWidth + 100));
            FindData.AddRange(CollectCircleHits(cluster, State.CurvedBeams, box, maxBeamWidth));
            FindData.AddRange(CollectCrossLines(cluster, State.SpareSegments, box, HitKind.Spare, State.ComputeMaxLevel()));

            // Same segment as fkua. Its start and direction define the axis that every offset is
            // measured on.
            Beam fK = cluster.Segments[0];
            // 计算各线段沿梁方向的位置。
            for (int x = 0; x < FindData.Count; x++)
            {
                var fData = FindData[x];
                // Main hits use the projection of their midpoint; the other kinds use where their
                // infinite line crosses fK's line. For example, with fK starting at (0,0) along
                // (1,0), a midpoint at (2500,300) gives offset 2500.
                if (fData.Kind == HitKind.Main) // 纵梁数据。
                    fData.Offset = (fData.Line.GetMiddle() - fK.GetStart()) * fK.Direction;
                else // 横梁数据。
                    fData.Offset = (fData.Line.GetLine().IntersectPoint(fK.GetLine()) - fK.GetStart()) * fK.Direction;
            }
            // 过滤掉重复的线段。
            FindData = FindData.OrderBy(F => F.Offset).ToList();
            // After sorting, any neighbours closer than 6 apart are treated as duplicates. Two
            // main hits are merged but both entries stay. Otherwise the lower-offset entry of the
            // pair is removed, whatever its kind, and x steps back so the next pair is checked.
            for (int x = 0; x < FindData.Count - 1; x++)
            {
                var kark1 = FindData[x];
                var kark2 = FindData[x + 1];

                bool bK=  (Math.Abs(kark1.Offset - kark2.Offset) < 6);
                if (bK && kark1.Kind == HitKind.Main && kark2.Kind == HitKind.Main)
                {
                    ((Beam)kark1.Line).MergeWith((Beam)kark2.Line);

                }else if (bK ) // 只有两个线重合的时候才删除。
                    FindData.RemoveAt(x--); 
            }

            // 合并相邻且未被辅助线隔开的主梁段。
            for(int x=0;x<FindData.Count;x++)
            {
                // Starting from each main hit, collects the run of directly following main hits.
                // The run stops at the first non-main hit, or when a spare segment across the gap
                // separates the next segment's start.
                var fData = FindData[x];
                if (fData.Kind != HitKind.Main)
                    continue;

                List<LayoutHit> lFindData = new List<LayoutHit> { FindData[x] };


                for(int f=x+1;f<FindData.Count;f++)
                {
                    var fData2 = FindData[f];
                    if (fData2.Kind != HitKind.Main)
                        break;
                    

                    if(lFindData.Count > 0)
                    {
                        // The gap box runs from the end of the last collected segment to the start
                        // of the candidate.
                        box = new Grand.Bound2d(lFindData.Last().Line.GetEnd(), fData2.Line.GetStart());

                        // Spare segments near the gap whose direction differs enough (absolute dot
                        // below 0.77) are the ones that can split the run.
                        var aGarvoria = State.SpareSegments.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5) && Math.Abs(F.Direction * fData2.Line.Direction) < 0.77).ToList();
                        bool b1 = false;
                        foreach (var garvoria in aGarvoria)
                        {
                            b1 = garvoria.IsSeparatedBy(fData2.Line.GetStart());
                            if (b1)
                                break;
                        }
                        if (b1)
                            break;

                    }
                    lFindData.Add(fData2);

                }

                // Merges each collected segment into the first and removes it from both lists. The
                // f-- keeps the index pointing at the next unmerged entry, and the offset is
                // recomputed after every merge because the merged segment's midpoint moves.
                for(int f=0;f< lFindData.Count- 1;f++)
                {
                    ((Beam)lFindData[0].Line).MergeWith((Beam)lFindData[f + 1].Line) ;
                    lFindData[0].Offset = (lFindData[0].Line.GetMiddle() - fK.GetStart()) * fK.Direction;

                    FindData.Remove(lFindData[f + 1]);
                    lFindData.RemoveAt(f + 1);
                    f--;
                }
            }

            // 去掉紧跟在横梁线后的辅助线。
            if (FindData.Count(F => F.Kind == HitKind.Spare) > 0)
            {
                // For each cross hit, removes the unbroken run of spare hits directly after it, up
                // to the next non-spare hit.
                for (int x = 0; x < FindData.Count; x++)
                {
                    var fData = FindData[x];
                    if (fData.Kind != HitKind.Cross)
                        continue;

                    List<LayoutHit> lFindData = new List<LayoutHit>();
                    for (var f = x + 1; f < FindData.Count; f++)
                    {
                        var fData2 = FindData[f];
                        if (fData2.Kind != HitKind.Spare)
                            break;
                        lFindData.Add(fData2);
                    }
                    while (lFindData.Count > 0)
                    {
                        FindData.Remove(lFindData[0]);
                        lFindData.RemoveAt(0);
                    }
                }
            }

            // Groups are cut where gaps exceed maxBeamWidth, where pillar lines intervene, or
            // where label span counts are used up.
            var FindDataArray = SplitIntoGroups(FindData, maxBeamWidth);
            
            // With several groups, any group whose main hits do not include fkua is removed, and
            // its main segments go to oldKua. A lone group is built even without fkua, and a group
            // with no main hits is dropped without adding anything.
            if(FindDataArray.Count > 1)
            {
                for (int x = 0; x < FindDataArray.Count; x++)
                {
                    var FindData2 = FindDataArray[x].Where(F => F.Kind == HitKind.Main).ToList();
                    if( FindData2.Count(F => F.Line.Equals(fkua)) == 0 )
                    {
                        oldKua.AddRange(FindData2.Select(F => F.Line as Beam).ToList());
                        FindDataArray.RemoveAt(x--);
                    }
                    
                }
            }
            // Each remaining group becomes one beam appended to Result.
            FindDataArray.ForEach(F => CreateBeam(F, Result));
        }

        /// <summary>
        /// Returns lines from Lines that run across the cluster (absolute dot below 0.8 with the
        /// first segment), overlap the search bounds, lie within range of some cluster segment and
        /// separate that segment's start or end. Each line is taken at most once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<LayoutHit> CollectCrossLines(Cluster cluster, List<Segment> Lines, Grand.Bound2d bounds, HitKind kind, double range)
        {
            // 获取处于包围框边界内的线段。
            var Liangs = Lines.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), bounds, 5D)
                                                            && Math.Abs(F.Direction * cluster.Segments[0].Direction) < 0.8D).ToList();


            List<LayoutHit> FindData = new List<LayoutHit>();
            foreach (var kark in cluster.Segments)
            {
                // Stops early once every candidate has been claimed.
                if (Liangs.Count == 0)
                    break;
                var box = GeometryHelpers.Inflate(kark.GetBounds(), range);  // 生成查找框。
                var aGarvoria2 = Liangs.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5D)).ToList();
                for (int x = 0; x < aGarvoria2.Count; x++)
                {
                    bool b1 = aGarvoria2[x].IsSeparatedBy(kark.GetStart());
                    bool b2 = aGarvoria2[x].IsSeparatedBy(kark.GetEnd());
                    if (!b1 && !b2)
                        continue;
                    FindData.Add(new LayoutHit { Line = aGarvoria2[x], Kind = kind, Offset = 0 });
                    // Removing the claimed line keeps later cluster segments from adding it a
                    // second time.
                    Liangs.Remove(aGarvoria2[x]);
                }
            }

            // 去除包围在交叉线型中的梁。
            for (int x = 0; x < FindData.Count; x++)
            {
                // Drops any collected line whose crossing with a cluster segment's line is a point
                // for which that segment's IsSeparatedBy returns true. RemoveAt(x--) re-checks the
                // entry that shifts into this index.
                Grand.Line2d l2 = FindData[x].Line.GetLine();  // 取出当前待确认的线段。
                foreach (var kark in cluster.Segments)
                {
                    Grand.Point2d p = l2.IntersectPoint(kark.GetLine()); // 取出交叉点。
                    if (kark.IsSeparatedBy(p))
                    {
                        FindData.RemoveAt(x--);
                        break;
                    }
                }
            }
            return FindData;
        }

        /// <summary>
        /// Uses full circles near the cluster to reshape the cluster segments and add two cross
        /// hits per circle. The segment itself is changed, so the new start or end persists in the
        /// shared Beam.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<LayoutHit> CollectCircleHits(Cluster cluster, List<ArcSegment> Lines, Grand.Bound2d bounds, double range)
        {
            var aLines = Lines.Where(F => F.IsFullCircle() && GeometryHelpers.BoundsOverlap(F.GetBounds(), bounds, 5D) ).ToList();

            List<LayoutHit> FindData = new List<LayoutHit>();
            foreach(var kark in cluster.Segments)
            {
                if (aLines.Count == 0)
                    break;
                Grand.Bound2d box1 = GeometryHelpers.Inflate(kark.GetBounds(), range);
                var aLines2 = aLines.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box1, 5D)).ToList();

                Grand.Line2d kuaL2 = kark.GetLine();// 取出首线段。
                for (int x=0;x<aLines2.Count;x++)
                {
                    Grand.Circle2d? kkc2 = aLines2[x].GetCircle();
                    Grand.Circle2d c2 = kkc2.Value; // 取出圆。
                    Grand.Point2d[] p2 = c2.IntersectPoint(kuaL2); // 取出交叉点。
                    // A circle that misses the axis, or touches it at a single point, produces no
                    // hit.
                    if (p2 == null || p2.Length == 1)
                        continue; // 需要继续判断是否包含在梁中。
                    // jl1 and jl2 are distances of the two crossings along the segment from its
                    // start. Circles more than 500 before the start or more than 500 past the end,
                    // on both crossings, are ignored.
                    double jl1 = kark.Direction * (p2[0] - kark.GetStart());
                    double jl2 = kark.Direction * (p2[1] - kark.GetStart());
                    if (jl1 < -500 && jl2 < -500)
                        continue;
                    if (jl1 > kark.Length2 + 500 && jl2 > kark.Length2 + 500)
                        continue;
                    // If a crossing lies before the start, the start moves to the crossing farther
                    // along. For example, crossings at -400 and 200 on a segment starting at 0
                    // move the start to 200. Cross lines twice the segment's Width long are placed
                    // at -400 and at the new start.
                    if (Math.Min(jl1, jl2) < 0)
                    {
                        var P3 = p2[0];
                        var P4 = p2[1];
                        if (jl2 > jl1)
                        {
                            P3 = p2[1];
                            P4 = p2[0];
                        }
                        kark.SetStart(P3);
                        FindData.Add(new LayoutHit { Line = new Segment(P4 + kark.Perpendicular * kark.Width, P4 - kark.Perpendicular * kark.Width, true), Kind = HitKind.Cross, Offset = 0 });
                        var kk2 = new Segment(kark.GetStart() + kark.Perpendicular * kark.Width, kark.GetStart() - kark.Perpendicular * kark.Width, true);
                        FindData.Add(new LayoutHit { Line = kk2, Kind = HitKind.Cross, Offset = 0 });
                    }
                    else
                    {
                        // Otherwise P3 is the nearer crossing and P4 the farther. The end moves to
                        // P4, for example to 6300 for crossings at 5800 and 6300, and cross lines
                        // are placed at P3 and at the new end.
                        var P3 = p2[0];
                        var P4 = p2[1];
                        if (jl2 < jl1)
                        {
                            P3 = p2[1];
                            P4 = p2[0];
                        }
                        kark.SetEnd(P4);
                        FindData.Add(new LayoutHit { Line = new Segment(P3 + kark.Perpendicular * kark.Width, P3 - kark.Perpendicular * kark.Width, true), Kind = HitKind.Cross, Offset = 0 });
                        var kk2 = new Segment(kark.GetEnd() + kark.Perpendicular * kark.Width, kark.GetEnd() - kark.Perpendicular * kark.Width, true);
                        FindData.Add(new LayoutHit { Line = kk2, Kind = HitKind.Cross, Offset = 0 });
                    }
                }
            }
            return FindData;
        }

        /// <summary>
        /// Walks the sorted hits once and cuts them into groups. facon is the last main hit with no
        /// non-main after it, and rCon the last non-main hit with no main after it. hengCount
        /// tracks spans still owed to the current label: a label with BeamCount 3 sets it to 2 at
        /// its own segment, and two further main hits bring it to 0. Every closed group first loses
        /// zero-length main hits, and empty groups are never stored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<List<LayoutHit>> SplitIntoGroups(List<LayoutHit> FindData, double maxGap)
        {
            List<List<LayoutHit>> FindDataArray = new List<List<LayoutHit>>();
            List<LayoutHit> FindData2 = new List<LayoutHit>();

            bool hasLabel = false;  // 表示是否已有带标注的梁。
            int hengCount = 0;
            LayoutHit facon = null;
            LayoutHit rCon = null;
            for (int x = 0; x < FindData.Count; x++)
            {
                var data = FindData[x];

                if (data.Kind == HitKind.Main)
                {
                    if (rCon != null)
                    {
                        // Distance from the preceding non-main hit to this segment's start, taken
                        // as midpoint offset minus half its Length2. The group closes when this
                        // exceeds maxGap or when a pillar line crosses near it.
                        double jl = Math.Abs(rCon.Offset - (data.Offset - data.Line.Length2 * 0.5));
                        if (jl > maxGap || data.CrossesLinesNear(State.PillarSegments, rCon.Line.GetLine(), State.ComputeMaxLevel()))
                        {
                            FindData2.RemoveAll(F => F.Kind == HitKind.Main && F.Line.Length2 == 0);
                            if (FindData2.Count > 0)
                                FindDataArray.Add(FindData2);
                            FindData2 = new List<LayoutHit>();
                            hasLabel = false;
                            hengCount = 0;
                        }
                    }

                    // A second labelled segment always opens a new group. When the previous group
                    // ends in a non-main hit, that hit is carried into the new group so both spans
                    // share the support. The hit before it is carried too if it is also non-main.
                    // Nothing is carried when a pillar line crosses near.
                    if ((data.Line as Beam).Anchor != null)
                    {
                        if (hasLabel)
                        {
                            FindData2.RemoveAll(F => F.Kind == HitKind.Main && F.Line.Length2 == 0);
                            if (FindData2.Count > 0)
                                FindDataArray.Add(FindData2);
                            FindData2 = new List<LayoutHit>();

                            if (FindDataArray.Count > 0 && FindDataArray.Last().Count > 1)
                            {
                                if (FindDataArray.Last().Last().Kind != HitKind.Main)
                                {
                                    bool b1 = FindData[x].CrossesLinesNear(State.PillarSegments, FindDataArray.Last().Last().Line.GetLine(), State.ComputeMaxLevel());
                                    if (!b1)
                                    {
                                        if (FindDataArray.Last()[FindDataArray.Last().Count - 2].Kind != HitKind.Main)
                                            FindData2.Add(FindDataArray.Last()[FindDataArray.Last().Count - 2]);
                                        FindData2.Add(FindDataArray.Last().Last());
                                    }
                                }
                            }
                          
                            hengCount = 0;
                        }

                        hasLabel = true; // 已经有带标注的梁了。
                        hengCount += (data.Line as Beam).Anchor.BeamCount;
                    }

                    hengCount--;
                    rCon = null;

                    facon = data;
                    FindData2.Add(data);
                }
                else
                {
                    if (facon != null)
                    {
                        // A non-main hit more than maxGap past the end of the last main segment
                        // starts a new group. A nearer one trims that segment to it, and when the
                        // trim succeeds the segment's offset walls are added to SpareSegments.
                        double jl = Math.Abs(data.Offset - (facon.Offset + facon.Line.Length2 * 0.5));
                        if (jl > maxGap)
                        {
                            // 不添加数量为 0 的梁。
                            FindData2.RemoveAll(F => F.Kind == HitKind.Main && F.Line.Length2 == 0);
                            if (FindData2.Count > 0)
                                FindDataArray.Add(FindData2);
                            FindData2 = new List<LayoutHit>();
                            hengCount = 0;
                        }
                        else
                        {
                            if (facon.Line.TrimToIntersection(data.Line, false))
                                State.SpareSegments.AddRange((facon.Line as Beam).CreateOffsetWalls());
                        }
                    }
                    FindData2.Add(data);

                    // Two non-main hits in a row can close the group. This happens when the
                    // label's spans are used up and another labelled segment follows, in which
                    // case trailing supports are carried as above, or when the next hit is also
                    // non-main. In the second case this hit ends the old group and starts the new
                    // one.
                    if (rCon != null)
                    {
                        if (hengCount == 0 && hasLabel && HasLabeledBeamAfter(FindData, x + 1))
                        {
                            FindData2.RemoveAll(F => F.Kind == HitKind.Main && F.Line.Length2 == 0);
                            if (FindData2.Count > 0)
                                FindDataArray.Add(FindData2);
                            FindData2 = new List<LayoutHit>();
                            hasLabel = false;
                            if (x + 1 < FindData.Count && FindData[x + 1].Kind == HitKind.Main)
                                if (FindDataArray.Count > 0 && FindDataArray.Last().Count > 1)
                                {
                                    if (FindDataArray.Last().Last().Kind != HitKind.Main)
                                    {
                                        bool b1 = FindData[x + 1].CrossesLinesNear(State.PillarSegments, FindDataArray.Last().Last().Line.GetLine(), State.ComputeMaxLevel());
                                        if (!b1)
                                        {
                                            if (FindDataArray.Last()[FindDataArray.Last().Count - 2].Kind != HitKind.Main)
                                                FindData2.Add(FindDataArray.Last()[FindDataArray.Last().Count - 2]);
                                            FindData2.Add(FindDataArray.Last().Last());
                                        }
                                    }
                                }
                        }
                        else if (x + 1 < FindData.Count && FindData[x + 1].Kind != HitKind.Main)
                        {
                            FindData2.RemoveAll(F => F.Kind == HitKind.Main && F.Line.Length2 == 0);
                            if (FindData2.Count > 0)
                                FindDataArray.Add(FindData2);
                            FindData2 = new List<LayoutHit> { data };
                            hasLabel = false;
                            hengCount = 0;
                        }
                    }
                    rCon = data;
                    facon = null;
                }

                // Purges segments zeroed by earlier beams on every step. On the last hit the open
                // group is stored unless that same list object is already in FindDataArray.
                FindData2.RemoveAll(F => F.Kind == HitKind.Main && F.Line.Length2 == 0);
                if (x == FindData.Count - 1 && FindDataArray.IndexOf(FindData2) < 0 && FindData2.Count > 0)
                {
                    FindDataArray.Add(FindData2);
                }
            }

            return FindDataArray;
        }

        /// <summary>
        /// True if any main hit at or after startIndex has an Anchor. An index past the end gives
        /// false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool HasLabeledBeamAfter(List<LayoutHit> FindData, int startIndex)
        {
            for (int x = startIndex; x < FindData.Count; x++)
            {
                if (FindData[x].Kind == HitKind.Main)
                {
                    if ((FindData[x].Line as Beam).Anchor != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Converts one group into a RooGarvoria chain and appends it to Result with its label text
        /// and rank. The group is emptied as it is consumed, and every main segment used gets
        /// Length2 = 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateBeam(List<LayoutHit> DataArray, List<Tuple<RooGarvoria, string, int>> Result, TextSegment anchor = null)
        {
            UtilityBeam.RooGarvoria beam = new UtilityBeam.RooGarvoria();
            

            TextSegment label = null;
            // A label is used only when exactly one main segment in the group has an Anchor. With
            // none or several, the beam gets the unlabelled warning path.
            var list = DataArray.Where(F => F.Kind == HitKind.Main && (F.Line as Beam).Anchor != null).ToList();
            if (list != null && list.Count == 1)
                label = (list[0].Line as Beam).Anchor;

            int spanType = 0;
            if (label != null)
                spanType = label.GetSpanType();
            // For a labelled span type other than 2, with main segments at both ends, the longer
            // end segment gets support lines and the other is extended to a pillar line. If both
            // ends are the same segment, its end gets supports and its start is extended. For type
            // 2, both ends are extended. With span type 0, each end that is a main segment gets
            // support lines.
            if (spanType != 0)
            {
                Beam first = DataArray.First().Kind == HitKind.Main ? DataArray.First().Line as Beam : null;
                Beam last = DataArray.Last().Kind == HitKind.Main ? DataArray.Last().Line as Beam : null;
                if (spanType != 2)
                {
                    if (first != null && last != null)
                    {
                        if (first.Length2 > last.Length2)
                        {
                            AddSupportLines(DataArray, first, true);
                            first = null;
                        }
                        else
                        {
                            AddSupportLines(DataArray, last, false);
                            last = null;
                        }
                    }
                }
                ExtendToBeamLine(first, true);
                ExtendToBeamLine(last, false);
            }
            else
            {
                if (DataArray[0].Kind == HitKind.Main)
                    AddSupportLines(DataArray, DataArray[0].Line as Beam, true);
                if (DataArray.Last().Kind == HitKind.Main)
                    AddSupportLines(DataArray, DataArray.Last().Line as Beam, false);
            }

            Segment crossLine = null;
            bool hasSecondCross = false;
            // Offset walls are added to SpareSegments only for labels whose code length is under
            // 7, so later groups can be split by this beam's walls.
            bool addWalls = label != null && label.GetCodeLength() < 7;
            double maxWidth = 0;
            // Consumes hits front to back. Non-main hits are remembered as the first cross line,
            // or flag that a second one was seen. Each main hit appends a Ridge starting at the
            // segment's start.
            while (DataArray.Count > 0)
            {
                LayoutHit data = DataArray[0];
                DataArray.RemoveAt(0);

                if (data.Kind != HitKind.Main)
                {
                    if (crossLine == null)
                        crossLine = data.Line;
                    else
                        hasSecondCross = true;
                    continue;
                }

                var fK = data.Line as Beam;

                if (addWalls)
                    State.SpareSegments.AddRange(fK.CreateOffsetWalls());

                // 第一根主梁。
                if (crossLine != null && beam.head == null && hasSecondCross)
                {
                    Grand.Point2d P3 = fK.GetLine().IntersectPoint(crossLine.GetLine());
                    var pillar = new UtilityBeam.Pillar(new UtilityBeam.BasePoint(P3), beam);
                    beam.AppendNode(pillar);
                }

                UtilityBeam.Ridge ridge = new UtilityBeam.Ridge(new UtilityBeam.BasePoint(fK.GetStart()), beam);
                beam.AppendNode(ridge);


                AttachLabels(fK);


                maxWidth = Math.Max(fK.Width, maxWidth); // 计算最大的梁宽。
                                                          // 设置文本。
                bool b1 = true;
                if (ridge.LeftPillar != null && DataArray.Count > 0)
                    b1 = false;
                ridge.SetText(fK.GetHitText(1), 3, b1);
                ridge.SetText(fK.GetHitText(2), 4, true);
                if (ridge.LeftPillar != null)
                    ridge.LeftPillar.SetText(fK.GetHitText(3), 2, false);

                // 设置结束点。
                if (DataArray.Count == 0)
                    ridge.RightObject = new UtilityBeam.BasePoint(fK.GetEnd());
                else if (DataArray[0].Kind != HitKind.Main)
                {
                    Grand.Point2d P3 = fK.GetLine().IntersectPoint(DataArray[0].Line.GetLine());
                    if (DataArray.Count > 1)
                    {
                        // 最后一个点。
                        UtilityBeam.Pillar pillar = new UtilityBeam.Pillar(P3, beam);
                        pillar.SetText(fK.GetHitText(4), 1, false);
                        beam.AppendNode(pillar);
                    }
                    else
                        beam.head.FindRightmost().RightObject = new UtilityBeam.BasePoint(P3);
                }

                // When exactly one main hit and a closing non-main hit remain, that last line
                // fixes the right end, on the right pillar if there is one, else on the ridge.
                if (DataArray.Count == 2 && DataArray.Last().Kind != HitKind.Main)
                {
                    Grand.Point2d P = fK.GetLine().IntersectPoint(DataArray.Last().Line.GetLine());
                    if (ridge.RightPillar != null)
                        ridge.RightPillar.RightObject = new UtilityBeam.BasePoint(P);
                    else
                        ridge.RightObject = new UtilityBeam.BasePoint(P);
                }
                // Zero length marks the segment as consumed, so SplitIntoGroups drops it from any
                // later group.
                fK.Length2 = 0;
            }

            // A group with no main hits yields no beam and nothing is added to Result.
            if (beam.head == null)
                return;

            int cont = 2;
            if (label == null)
            {
                // Unlabelled beams get a warning color and message, and a focus text of twice the
                // rounded maximum width followed by "加劲" (150 gives "300加劲"). The origin sits 0.3
                // of the first ridge's length along its normal from its start and 1000 to the
                // side, with the angle stored in Z.
                beam.beamFocus = new UtilityBeam.RooBeamFocus((GeometryHelpers.RoundToTenth(maxWidth) * 2).ToString() + "加劲");
                UtilityBeam.Ridge ridge = beam.head is UtilityBeam.Ridge ? beam.head as UtilityBeam.Ridge : ((UtilityBeam.Pillar)beam.head).RightRidge;
                Grand.Vector2d normal = ridge.GetNormal();

                beam.origin = (ridge.Start + normal * (double)ridge.Length * 0.3 + normal.Rotate90() * 1000).To3d();
                beam.origin.Z = normal.Angle();

                beam.Color = UtilityBeam.VerClass.RedWarning;
                beam.ErrorMsg = "文本属性设置有误！";
            }
            else
            {
                // Rank 0 for a sub-beam label and 1 otherwise. This rank drives the text copy in
                // BuildBeams.
                cont = label.IsSubBeam ? 0 : 1;
                beam.beamFocus = new UtilityBeam.RooBeamFocus(label.SortedText);
                beam.origin = label.GetInsertPoint();
                beam.origin.Z = label.Angle;
                beam.TextHeight = GeometryHelpers.RoundToTenth(label.Height);
                beam.TextScale = label.Scale;
                beam.ValidateCount(label.FullText);
                // If ValidateCount leaves no width, a size of twice the rounded maximum width by
                // 400 is used and a warning is appended to any existing message.
                if (beam.Size.Width == 0)
                {
                    beam.beamFocus.Size = new Grand.BeamSize((GeometryHelpers.RoundToTenth(maxWidth) * 2), 400);
                    beam.Color = UtilityBeam.VerClass.RedWarning;
                    beam.ErrorMsg += (!string.IsNullOrEmpty(beam.ErrorMsg) ? Environment.NewLine : "") + "文本属性写入错误！";
                }
            }

            // An open right end is closed 500 along the normal from the start of the rightmost
            // node.
            if (beam.head.FindRightmost().RightObject == null)
            {
                // 没有终点时把另一端延伸。
                var bK = beam.head.FindRightmost();
                bK.RightObject = new UtilityBeam.BasePoint(bK.startPoint.Point + bK.GetNormal() * 500);
            }

            AddHangerOpenings(beam);

            // The tuple keeps the same beam object, so the origin reset, ridge splitting, axis
            // numbering and layer update below still apply to the returned entity.
            Result.Add(new Tuple<RooGarvoria, string, int>(beam, label == null ? "" : label.FullText, cont));
            beam.ResetOrigin();
            Func<UtilityBeam.Ridge, RidgeLinePlanner> planner = CreatePlanner;

            beam.SplitRidgeByLines(State.DiagonalLines, planner);
            beam.AssignAxisNumbers(State.SpareTexts);
            beam.UpdateLayerByOrientation();
        }

        /// <summary>
        /// Adds hanger openings on each ridge where a beam from beamCopies crosses it. It walks the
        /// chain through RightObject until it reaches a BasePoint or null. Nothing happens unless
        /// at least one of the two hanger settings is on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddHangerOpenings(RooGarvoria beam)
        {
            if (beamCopies == null || beamCopies.Count == 0)
                return;

            if (!GeometryHelpers.Setup.GJ_AddDiaoJin && !GeometryHelpers.Setup.GJ_AddDiaoGu)
                return;

            RooBase node = beam.head;
            do
            {
                if (node == null)
                    return;
                if (node is Ridge)
                {
                    Ridge ridge = node as Ridge;
                    // Search box is the ridge span grown by 1.5 times its width. Candidates must
                    // cross the ridge, with an absolute dot below 0.77.
                    Grand.Bound2d box = GeometryHelpers.Inflate(new Grand.Bound2d(ridge.Start, ridge.End), ridge.Width * 1.5);
                    Grand.Line2d kua = new Grand.Line2d(ridge.Start, ridge.GetNormal());
                    var hFindData = beamCopies.Where(F =>
                    { return Math.Abs(kua.Vector * F.Direction) < 0.77 && GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5); }).ToList();
                    var fdatas = new List<LayoutHit>();
                    var KLen = ridge.Length;
                    hFindData.ForEach(F =>
                                     {
                                         Grand.Point2d P = (F.GetLine().IntersectPoint(kua));
                                         // jl is the crossing's distance from the ridge start
                                         // along its normal. It is kept only when it lies more
                                         // than the crossing beam's Width + 1 from both ends, and
                                         // no kept crossing is within 50 of it. For ridge length
                                         // 6000 and width 200, 201 < jl < 5799 qualifies.
                                         double jl = (P - kua.Point) * kua.Vector;
                                         if (jl > F.Width + 1 && jl < KLen - F.Width - 1)
                                             if (fdatas.Count(s => Math.Abs(s.Offset - jl) < 50) == 0)
                                                 fdatas.Add(new LayoutHit { Line = F, Offset = GeometryHelpers.RoundToTenth(jl) });
                                     });
                    fdatas.ForEach(F =>
                    {
                        double jj = (F.Line as Beam).Width;
                        UtilityBeam.Ridge target = ridge;
                        // The opening runs from Width plus 50 before the crossing to the same
                        // distance past it. For example, Offset 2000 and width 100 give dibaTheta
                        // 1850 and Id 300. The UInt16 cast wraps past 65535 in an unchecked
                        // context.
                        UtilityBeam.BeamKou opening = new UtilityBeam.BeamKou
                        {
                            dibaTheta = GeometryHelpers.RoundToTenth(F.Offset - jj - 50),
                            Id = (UInt16)GeometryHelpers.RoundToTenth(jj * 2 + 100),
                        };
                        // The hanger-bar setting is passed to SetRestraint, and -1 is the position
                        // argument given to AddHangingBar.
                        opening.SetRestraint(GeometryHelpers.Setup.GJ_AddDiaoJin);
                        target.AddHangingBar(opening, -1);
                        
                    });
                }

                // A BasePoint as RightObject marks the end of the chain.
                if (node.RightObject is UtilityBeam.BasePoint)
                    return;
                node = node.RightObject as UtilityBeam.RooBase;

            } while (node != null);
        }

        /// <summary>
        /// Moves the given end of a beam onto a crossing pillar line. A null beam or no candidate
        /// line leaves it unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExtendToBeamLine(Beam beam, bool atStart = true)
        {
            if (beam == null)
                return;
            Grand.Point2d basePoint = atStart ? beam.GetStart() : beam.GetEnd();
            // N starts as the beam direction and is passed through R() for the start end. Only
            // crossings with a positive distance along N are used.
            Grand.Vector2d N = beam.Direction;
            if (atStart)
                N = N.R();

            var box = GeometryHelpers.Inflate(new Grand.Bound2d(basePoint, beam.GetMiddle()), State.ComputeMaxLevel());

            // 查找范围相符的梁线，求得最近的交叉点并移动线段。
            var aGarvoriaLines = State.PillarSegments.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5) && Math.Abs(F.Direction * beam.Direction) < 0.8).ToList(); // 获取可以相交的梁。
            if (aGarvoriaLines.Count == 0)
                return;

            List<Tuple<Segment, double, Grand.Point2d>> data = new List<Tuple<Segment, double, Grand.Point2d>>();
            aGarvoriaLines.ForEach(F =>
                {
                    // x1 and x2 are the tolerance-1 signs of the pillar line's two endpoints,
                    // projected onto its own direction relative to basePoint. Unequal signs mean
                    // basePoint falls across that line's extent rather than beyond one end.
                    int x1 = GeometryHelpers.SignWithTolerance((F.GetStart() - basePoint) * F.Direction, 1);
                    int x2 = GeometryHelpers.SignWithTolerance((F.GetEnd() - basePoint) * F.Direction, 1);

                    if (x1 != x2)
                    {
                        // 证明两侧的点不再一侧。
                        Grand.Point2d P1 = beam.GetLine().IntersectPoint(F.GetLine());
                        double jl = N *(P1 - basePoint);
                        if(jl > 0)
                            data.Add(new Tuple<Segment, double, Grand.Point2d>(F, jl, P1));
                    }
                });

            if (data.Count > 0)
            {
                // The start snaps to the nearest qualifying crossing and the end to the farthest.
                data.Sort((a, b) => a.Item2.CompareTo(b.Item2)); // 升序排列。
                if(atStart)
                    beam.SetStart(beam.GetLine().IntersectPoint(data[0].Item1.GetLine()));
                else
                    beam.SetEnd(beam.GetLine().IntersectPoint(data.Last().Item1.GetLine()));
            }
        }

        /// <summary>
        /// Adds the two nearest straddling support lines beside one end of a beam as spare hits.
        /// CreateBeam later reads them as its first and second cross lines. Nothing is added unless
        /// two distinct lines qualify.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddSupportLines(List<LayoutHit> DataArray, Beam beam, bool atStart = true)
        {
            Grand.Point2d basePoint = atStart ? beam.GetStart() : beam.GetEnd();
            Grand.Vector2d N = beam.Direction;
            if (atStart)
                N = N.R();

            var box = GeometryHelpers.Inflate(new Grand.Bound2d(basePoint, beam.GetMiddle()), State.ComputeMaxLevel());

            // 查找范围相符的梁线，求得最近的交叉点并移动线段。
            var aGarvoriaLines = State.PillarSegments.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5) && Math.Abs(F.Direction * beam.Direction) < 0.8).ToList(); // 获取处于梁中的梁线。
                                                                                                                                                                                                        // 获取可以相交的梁。
            aGarvoriaLines.AddRange(State.SpareSegments.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5) && Math.Abs(F.Direction * beam.Direction) < 0.8).ToList());

            var aLines = new List<Segment>();
            // Collinear candidates are merged into the earlier one and removed. MergeWith changes
            // segments that are still held in State's lists.
            for (int x = 0; x < aGarvoriaLines.Count; x++)
            {
                var line = aGarvoriaLines[x];
                for (int f = x + 1; f < aGarvoriaLines.Count; f++)
                {
                    if (line.IsCollinearWith(aGarvoriaLines[f]))
                    {
                        line.MergeWith(aGarvoriaLines[f], true);
                        aGarvoriaLines.RemoveAt(f--);
                    }
                }
                aLines.Add(line);
            }

            if (aLines.Count < 2)
                return;

            List<Tuple<Segment, double>> data = new List<Tuple<Segment, double>>();
            aLines.ForEach(F =>
                {
                    int x1 = GeometryHelpers.SignWithTolerance((F.GetStart() - basePoint) * F.Direction, 1);
                    int x2 = GeometryHelpers.SignWithTolerance((F.GetEnd() - basePoint) * F.Direction, 1);

                    // Requires one endpoint strictly on each side of basePoint, so a sign of zero
                    // at either end excludes the line. Crossings down to 50 behind the base point
                    // are still accepted.
                    if (x1 + x2 == 0 && x1 != 0)
                    {
                        // 证明两侧的点不再一侧。
                        Grand.Point2d P1 = beam.GetLine().IntersectPoint(F.GetLine());
                        double jl = N * (P1 - basePoint);
                        if (jl > -50)
                            data.Add(new Tuple<Segment, double>(F, jl));
                    }
                });

            if (data.Count < 2)
                return;

            data.Sort((a, b) => a.Item2.CompareTo(b.Item2)); // 升序排列。
            // Of any crossings less than 10 apart, only the nearest is kept.
            for (int x = 0; x < data.Count; x++)
            {
                for (int f = data.Count - 1; f > x; f--)
                {
                    if (Math.Abs(data[x].Item2 - data[f].Item2) < 10)
                        data.RemoveAt(f);
                }
            }

            if (data.Count < 2)
                return;

            // At the start, two inserts at index 0 leave the nearer line adjacent to the beam
            // (order data[1], data[0], beam). At the end, appending data[0] then data[1] does the
            // same.
            if (atStart)
            {
                DataArray.Insert(0, new LayoutHit { Line = data[0].Item1, Offset = 0, Kind = HitKind.Spare });
                DataArray.Insert(0, new LayoutHit { Line = data[1].Item1, Offset = 0, Kind = HitKind.Spare });
            }
            else
            {
                DataArray.Add(new LayoutHit { Line = data[0].Item1, Offset = 0, Kind = HitKind.Spare });
                DataArray.Add(new LayoutHit { Line = data[1].Item1, Offset = 0, Kind = HitKind.Spare });
            }
        }

        /// <summary>
        /// Offers nearby text hits to a beam and resolves them. The search box is the beam bounds
        /// grown by 8 times the height of the first plain text. Texts whose centre lies inside,
        /// with Status 0 and within about 16° of the beam direction (absolute dot at least 0.96),
        /// are tried.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AttachLabels(Beam beam)
        {
            if (State.PlainTexts == null || State.PlainTexts.Count == 0)
                return;
            var box = GeometryHelpers.Inflate(beam.GetBounds(), State.PlainTexts[0].Height * 8);
            var hFindData = State.PlainTexts.Where(F => box.Contain(F.Center)).ToList();
            for (int x = 0; x < hFindData.Count; x++)
            {
                var kua = hFindData[x];
                if (kua.Status != 0)
                    continue;

                if (Math.Abs(beam.Direction * kua.Direction) < 0.96)
                    continue;
                beam.TryAddHit(kua);
            }

            // The setting chooses the forward or backward resolution pass over the collected hits.
            if (GeometryHelpers.Setup.IsJclEnabled)
                beam.ResolveForwardHits();
            else
                beam.ResolveBackwardHits();
                
        }






        #region|***** 框选 *****|
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunBeamCommand(Editor editor)
        {
            // Only segments, polylines, circles, texts and existing RooGarvoria beams can be
            // picked.
            var selection = editor.SelectEntityS("请框选需要加劲的梁！", F => F is ISegment2D || F is IPolyline2D || F is AcCircle2D || F is IText || F is RooGarvoria);
            if (selection.Status == PromptStatus.OK)
            {
                // Selected RooGarvoria objects are removed only when at least one beam is built, so a
                // run that builds nothing leaves the drawing unchanged.
                List<Entity> ents = selection.Value.ToList();
                // Geometry and text go to the builder, and existing beams are held back for
                // replacement.
                List<Entity> allEntitys = new List<Entity>(), beamEntities = new List<Entity>();
                ents.ForEach(F =>
                   {
                       if ((F is ISegment2D || F is IPolyline2D || F is IText) || F is AcCircle2D)
                           allEntitys.Add(F);
                       else if (F is RooGarvoria)// 获取梁图元。
                           beamEntities.Add(F);
                   });

                // Layer settings and the label table parsed from the configured setting are handed
                // to the builder.
                var J = UtilityBeam.BeamControl.BuildLayerSettings();
                List<TextSegment> LLList = TextSegment.LoadTable(GeometryHelpers.Setup.LL_Table);

                BeamLayoutBuilder builder = new BeamLayoutBuilder(LLList, J);

                // 确定好了需要编辑的对象，获取最终的结果。
                builder.State.SpareTexts = UtilityBeam.BeamControl.GetTextEntities(editor);
                // Pillar entities come from the editor's cache keyed by its hash code, not from
                // the selection.
                if (!builder.ValidateInputs(allEntitys, UtilityBeam.VerClass.GetCachedEntities(editor.EntitySHashCode)))
                    return;
                List<Entity> list = builder.BuildBeams();
                if (list.Count > 0)
                {
                    // All changes are recorded between StartRecord and EndRecord, so they form one
                    // editable step.
                    editor.StartRecord();
                    List<Entity> ents2 = new List<Entity>();

                    // When the auto-note setting is on, each new beam also produces note text
                    // entities, which are added with the beams.
                    if (GeometryHelpers.Setup.AutoBiaoZhuKua)
                    {
                        list.ForEach(F =>
                        {
                            ents2.AddRange(((UtilityViewBase)F).BuildNoteTexts());
                        });
                    }

                    list.AddRange(ents2);
                    editor.Remove(beamEntities);
                    editor.AddEntitys(list);
                    editor.Draw();
                    editor.EndRecord();
                }
            }
        }

        #endregion

        /// <summary>
        /// Supplied as a delegate to SplitRidgeByLines so each ridge gets a planner built from the
        /// pillar segments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private RidgeLinePlanner CreatePlanner(UtilityBeam.Ridge ridge)
        {
            return RidgeLinePlanner.CreateFromLines(ridge, State.PillarSegments);
        }
    }
}
