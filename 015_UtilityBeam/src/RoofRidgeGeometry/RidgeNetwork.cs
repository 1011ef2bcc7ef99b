/*
 * Turns drawn drainpipe ridge lines and the pillar or perimeter outlines around them into one
 * ordered list of path points with bulges. The constructor splits ridge entities into straight
 * segments and arcs. It keeps only the pillar entities near the ridges and splits those into
 * straight edges and round shapes. ComputeRidgePath pairs parallel ridge lines, or concentric
 * ridge arcs, that lie one spacing apart into centerline RidgeSegment objects. It orders and
 * orients them from an origin, trims each one against nearby pillars, and walks them in order,
 * joining neighbours at their line crossings. Without ridge geometry the path comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Snow;
using Grand;

namespace RoofRidgeGeometry

{
    using SegmentModel;
    using ArcGeometry;
    using SegmentCollection;
    using BeamSettings;

    /// <summary>
    /// 落水管施工线
    /// </summary>
    partial class RidgeNetwork
    {
        /// <summary>
        /// Straight ridge segments from NormalizeRidges, paired later by RidgeSegmentSet.
        /// </summary>
        List<Segment> ridgelines;
        /// <summary>
        /// Straight pillar or perimeter edges from NormalizePillars; used for trimming and for
        /// finding the path's first and last points.
        /// </summary>
        List<Segment> bankLine;
        /// <summary>
        /// Arc ridges taken from arc entities and single-bulge polylines; paired with each other by
        /// concentric radius.
        /// </summary>
        List<ArcRidge> arcridgelines;
        /// <summary>
        /// Round pillar shapes; partial arcs are merged where ArcSegment.TryMerge accepts them.
        /// </summary>
        List<ArcSegment> circleZhuLine;
        /// <summary>
        /// 落水管线 与 周线
        /// </summary>
        /// <param name="Ridges">落水线</param>
        /// <param name="Pillar">周线, 格式为圆/圆弧, 多段线</param>
        internal RidgeNetwork(List<Entity> Ridges, List<Entity> Pillar)
        {
            ridgelines = null;
            bankLine = null;
            arcridgelines = new List<ArcRidge>();
            circleZhuLine = new List<ArcSegment>();
            //预处理落水线 规格化
            ridgelines = NormalizeRidges(Ridges, arcridgelines);
            // The box starts from the first straight ridge, else the first arc, else
            // Bound2d.Infinity, and then grows to cover every ridge.
            Bound2d box = ridgelines.Count > 0 ? ridgelines[0].GetBounds() : (arcridgelines.Count > 0 ? arcridgelines[0].GetBounds() : Bound2d.Infinity);
            ridgelines.ForEach(F => box.Merge(F.GetBounds()));
            arcridgelines.ForEach(F => box.Merge(F.GetBounds()));
            box = GeometryHelpers.Inflate(box, 5000);
            // Only pillars whose box overlaps the ridge box inflated by 5000 are kept, with
            // tolerance 5. Pillar now refers to a new list, so NormalizePillars edits that list
            // and not the caller's.
            Pillar = Pillar.Where(F => GeometryHelpers.BoundsOverlap(GeometryHelpers.ToBound2d(F.BoundingBox()), box, 5)).ToList();
            //预处理柱子
            bankLine = NormalizePillars(Pillar, circleZhuLine);
        }

        /// <summary>
        /// True only when at least one ridge, straight or arc, and at least one pillar item,
        /// straight or round, remain after preprocessing.
        /// </summary>
        internal Boolean HasGeometry()
        {
            if ((ridgelines == null || ridgelines.Count == 0) && (arcridgelines == null || arcridgelines.Count == 0))
                return false;
            if ((bankLine == null || bankLine.Count == 0) && (circleZhuLine == null || circleZhuLine.Count == 0))
                return false;
            return true;
        }

        /// <summary>
        /// 计算落水管施工线的路径点
        /// </summary>
        /// <param name="spacing">两根落水线的间距</param>
        /// <param name="origin">起始点</param>
        /// <returns>路径点, 是否为直线点, 凸度</returns>
        internal List<Tuple<Point2d, Boolean, Double>> ComputeRidgePath(Int32 spacing, Point2d origin)
        {
            // Builds centerlines from ridge pairs. Ridges that find no partner stay in the set's
            // Lines and Arcs and never reach the path.
            RidgeSegmentSet segmentSet = new RidgeSegmentSet(spacing, ridgelines, arcridgelines);
            // Sorts the centerlines by the distance from origin to their starts and flips them
            // into one chain running away from origin; the loop below walks that order.
            segmentSet.OrientSegmentsFrom(origin);
            // Trimming sets each segment's Start/EndTrimmed flags and any StartCut/EndCut points
            // read below.
            segmentSet.Segments.ForEach(F => TrimAgainstPillars(F));
            // Each entry holds a point, a flag that is false only for a segment start, and the
            // bulge of the piece starting there, which is 0 except at an arc start.
            List<Tuple<Point2d, Boolean, Double>> path = new List<Tuple<Point2d, bool, double>>();
            // addStart is cleared when a parallel segment is dropped, so the next segment
            // continues the run without adding its own start.
            bool addStart = true;
            bool isFirst = true;
            for (int i = 0; i < segmentSet.Segments.Count; i++)
            {
                RidgeSegment current = segmentSet.Segments[i];
                RidgeSegment next = i < segmentSet.Segments.Count - 1 ? segmentSet.Segments[i + 1] : null;
                if (isFirst)
                {
                    // On the first segment the path begins before it. It uses the circle crossing
                    // saved in StartCut if there is one. Otherwise it uses the first
                    // FindRidgeIntersections hit, which is the one farthest behind the start among
                    // nearby edges. With neither, the path begins at the segment start.
                    if (current.StartCut.HasValue)
                        path.Add(new Tuple<Point2d, bool, double>(current.StartCut.Value, true, 0));
                    else
                    {
                        var startHits = current.FindRidgeIntersections(bankLine, true);
                        if (startHits != null && startHits.Count > 0)
                            path.Add(new Tuple<Point2d, bool, double>(startHits[0].Item2, true, 0));
                    }
                    isFirst = false;
                }
                if (addStart)
                    path.Add(new Tuple<Point2d, bool, double>(current.Line.GetStart(), false, current.Bulge));
                addStart = true;
                // Neighbours are joined directly only when neither meeting end was trimmed by a
                // pillar and they are not both arcs; otherwise the current run ends here.
                if (!current.EndTrimmed && next != null && !next.StartTrimmed && (!current.GetArc().HasValue || !next.GetArc().HasValue))
                {
                    // There are three ways to join: with an arc involved, MergeWith; for parallel
                    // lines, one run; otherwise next's start moves to the crossing of both
                    // infinite lines and is emitted as next's start.
                    if (current.Line is ArcRidge || next.Line is ArcRidge)
                    {
                        // A true result puts the merged arc in next, so current is removed and i
                        // steps back; the loop then revisits the same index, now holding the
                        // merged segment.
                        if (current.MergeWith(next))
                            segmentSet.Segments.RemoveAt(i--);
                    }
                    else if (current.Line.IsParallelTo(next.Line))
                    {
                        // The current entry is removed and, with addStart false, the next one adds
                        // no start on the revisit, so the run keeps this segment's start.
                        segmentSet.Segments.RemoveAt(i--);
                        addStart = false;
                    }
                    else
                        next.Line.SetStart(current.Line.GetLine().Intersect(next.Line.GetLine()).Value);
                }
                else
                {
                    // The run ends at the current end. If no circle cut either side and the lines
                    // are not parallel, their crossing is added as a corner before the next run
                    // starts.
                    path.Add(new Tuple<Point2d, bool, double>(current.Line.GetEnd(), true, 0));
                    if (!current.EndCut.HasValue && next != null && !next.StartCut.HasValue && !current.Line.IsParallelTo(next.Line))
                    {
                        Line2d line1 = current.Line.GetLine();
                        Line2d line2 = next.Line.GetLine();
                        Point2d? cross = line1.Intersect(line2);
                        if (cross.HasValue)
                            path.Add(new Tuple<Point2d, bool, double>(cross.Value, true, 0));
                    }
                    // On the last segment the path ends past its end: at EndCut, or else at the
                    // hit farthest beyond the end among nearby edges.
                    if (i == segmentSet.Segments.Count - 1)
                    {
                        if (current.EndCut.HasValue)
                            path.Add(new Tuple<Point2d, bool, double>(current.EndCut.Value, true, 0));
                        else
                        {
                            var endHits = current.FindRidgeIntersections(bankLine, false);
                            if (endHits != null && endHits.Count > 0)
                                path.Add(new Tuple<Point2d, bool, double>(endHits[0].Item2, true, 0));
                        }
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// One centerline piece with its trimming state. Width is half the gap between the paired
        /// ridges. The flags record which ends a pillar has moved, and StartCut and EndCut hold the
        /// far crossing of a pillar circle at that end.
        /// </summary>
        class RidgeSegment
        {
            internal Segment Line;
            internal Double Bulge
            {
                get
                {
                    // Straight segments have bulge 0; an arc computes its bulge from its current
                    // endpoints around Center.
                    if (!(Line is ArcRidge)) return 0;
                    return (Line as ArcRidge).GetBulge();
                }
            }
            internal Arc2d? GetArc()
            {
                // Null for straight segments, and also for an arc whose endpoints and MidPoint are
                // nearly collinear.
                if (!(Line is ArcRidge)) return null;
                return (Line as ArcRidge).ToArc();
            }
            internal Double Width;
            internal Boolean StartTrimmed = false;
            internal Boolean EndTrimmed = false;
            internal Point2d? StartCut = null;
            internal Point2d? EndCut = null;
            /// <summary>
            /// 初始化 RidgeSegment
            /// </summary>
            /// <param name="a">线段或者圆弧</param>
            /// <param name="b">建议延伸线距离,尺寸为中心线/圆弧圆心到原落水线的距离</param>
            internal RidgeSegment(Segment a, Double b)
            {
                Line = a;
                Width = b;
            }
            internal RidgeSegment(Point2d a, Point2d b, Double c)
            {

                // A straight centerline between two midpoints; the sign of c is dropped and
                // Perpendicular is the direction turned 90 degrees.
                Line = new Segment(a, b, false);
                Width = Math.Abs(c);
                Line.Perpendicular = Line.Direction.Rotate90();
            }
            /// <summary>
            /// 把圆弧落水线的端点延伸到与另一根线的交点
            /// </summary>
            /// <param name="a">另一根线</param>
            private Boolean ExtendToArc(Segment a)
            {
                // A crossing of the arc's circle with the other edge's infinite line counts only
                // when exactly one crossing lies within that edge's bounds grown by 2. The free
                // end within 90 of it snaps to it, the start first.
                ArcRidge arc = Line as ArcRidge;
                var circle = new Circle2d(arc.Center, arc.Radius);
                var line = a.GetLine();
                var reint = circle.IntersectPoint(line);
                if (reint == null)return false;
                Bound2d box0 = GeometryHelpers.Inflate(a.GetBounds(), 2);
                reint = reint.Where(F => GeometryHelpers.ContainsPoint(box0, F, 2)).ToArray();
                if (reint.Length != 1) return false;
                if (!StartTrimmed && (reint[0] - Line.GetStart()).Length() < 90)
                {
                    Line.SetStart(reint[0]);
                    StartTrimmed = true;
                }
                else if (!EndTrimmed && (reint[0] - Line.GetEnd()).Length() < 90)
                {
                    Line.SetEnd(reint[0]);
                    EndTrimmed = true;
                }
                // True once both ends are fixed, which makes TrimAgainstPillars stop trying
                // further edges.
                return StartTrimmed && EndTrimmed;
                
            }
            /// <summary>
            /// 把落水线延伸到另一根水线处再剪切第一根线的内部
            /// </summary>
            /// <param name="a"></param>
            internal Boolean TrimAgainstRidge(Segment a)
            {
                if (StartTrimmed && EndTrimmed) return true;
                if (GetArc().HasValue) return ExtendToArc(a);

                // The segment is extended by 90 at each end and the pillar edge by Width + 50, so
                // an edge slightly short of the pipe still yields a hit; exactly one crossing is
                // required.
                Point2d endPoint = Line.GetStart() - Line.Direction * 90;
                Point2d endPoint2 = Line.GetStart() + Line.Direction * (Line.Length2 + 90);
                SegmentLine2d PrintDaZhenLINE = new SegmentLine2d(endPoint, endPoint2);
                Linear2d line2 = UtilityBeam.StaticDebugClass.ExtendSegment(a.GetSegmentLine(), Width + 50);
                Point2d[] ByPoint = PrintDaZhenLINE.IntersectPoint(line2);
                if (ByPoint == null || ByPoint.Length != 1) return false;
                // t is the crossing's distance from the start along the direction. With Length2
                // 1000: t = -40 moves the start back by 40, t = 300 moves it forward to 300, t =
                // 1060 sets the length to 1060, and t = 500 changes nothing.
                double dotSatandardLength = Line.Direction * (ByPoint[0] - Line.GetStart());
                //下水管间距小于管径 以较长管线为主 较短管线缩短长度
                if (dotSatandardLength < Line.Length2 * 0.5 && dotSatandardLength > -90 && !StartTrimmed)
                {
                    Line.SetStart(ByPoint[0]);
                    StartTrimmed = true;
                }
                else if (dotSatandardLength > Line.Length2 * 0.5)
                {
                    Line.Length2 = dotSatandardLength;
                    EndTrimmed = true;
                }
                return StartTrimmed && EndTrimmed;
            }
            internal Boolean TrimAgainstCircle(ArcSegment a)
            {
                if (StartTrimmed && EndTrimmed) return true;
                // Works with both crossings of the pillar circle and the centerline's infinite
                // line.
                if (!a.GetCircle().HasValue)return false;
                Line2d line = Line.GetLine();


                Circle2d arccircle = a.GetCircle().Value;
                var inp = arccircle.IntersectPoint(line);

                if (inp == null) return false;
                // The start window reaches 90 plus the circle's diameter behind the start, so a
                // pillar enclosing the start still counts.
                double dotSatandardLength = Line.Direction * (inp[0] - Line.GetStart());


                if (dotSatandardLength < Line.Length2 * 0.5 && dotSatandardLength > -90 - arccircle.Radius * 2 && !StartTrimmed)
                {
                    double dotSatandardLength2 = Line.Direction * (inp[1] - Line.GetStart());
                    // The crossing with the smaller absolute distance becomes the new start, and
                    // the other one goes to StartCut, which ComputeRidgePath emits before the
                    // start.
                    if (Math.Abs(dotSatandardLength2) > Math.Abs(dotSatandardLength))
                    {
                        Line.SetStart(inp[0]);
                        StartCut = inp[1];
                    }
                    else
                    {
                        Line.SetStart(inp[1]);
                        StartCut = inp[0];
                    }
                    StartTrimmed = true;
                }
                else if (dotSatandardLength > Line.Length2 * 0.5)
                {
                    double dotSatandardLength2 = Line.Direction * (inp[1] - Line.GetStart());
                    // The crossing with the smaller distance sets the new length, and the farther
                    // one goes to EndCut, which is emitted after the end.
                    if (dotSatandardLength2 > dotSatandardLength)
                    {
                        Line.Length2 = dotSatandardLength;
                        EndCut = inp[1];
                    }
                    else
                    {
                        Line.Length2 = dotSatandardLength2;
                        EndCut = inp[0];
                    }
                    EndTrimmed = true;
                }

                
                return StartTrimmed && EndTrimmed;
            }
            /// <summary>
            /// Each candidate edge adds its single crossing with the arc's circle. Crossings within
            /// 5 of the examined end, or outside the edge's bounds grown by 2, are ignored.
            /// Distances are 0 and the list is unsorted.
            /// </summary>
            private List<Tuple<Segment, Point2d, Double>>FindArcIntersections(List<Segment> fdata, Boolean IsS)
            {
                List<Tuple<Segment,Point2d,Double>> result=new List<Tuple<Segment,Point2d,double>>();
                ArcRidge arc=Line as ArcRidge;
                var circle=new Circle2d(arc.Center,arc.Radius);
                for (int i = 0; i < fdata.Count; i++)
                {
                    var line = fdata[i].GetLine();
                    Point2d[] reint = circle.IntersectPoint(line);
                    if (reint == null) continue;
                    Bound2d box = GeometryHelpers.Inflate(fdata[i].GetBounds(), 2);
                    reint = reint.Where(F => !GeometryHelpers.IsNear2d(F, IsS ? Line.GetStart() : Line.GetEnd(), 5)).Where(F => GeometryHelpers.ContainsPoint(box, F, 2)).ToArray();
                    if (reint.Length != 1) continue;
                    result.Add(new Tuple<Segment,Point2d,double>(fdata[i],reint[0],0));
                }
                return result;
            }
            internal List<Tuple<Segment, Point2d,Double>> FindRidgeIntersections(List<Segment> zhu, Boolean a)
            {
                #region 初始化 筛选出挨着的线段
                // The box spans from the middle to 2000 past the start (a true) or past the end (a
                // false). Candidates must overlap it and have |cos| below 0.88, about 28 degrees
                // or more off parallel.
                Bound2d box = Bound2d.Infinity;
                box.Add(Line.GetMiddle());
                if (a) box.Add(Line.GetStart()-Line.Direction*2000);
                else box.Add(Line.GetEnd()+Line.Direction*2000);
                List<Segment> datalist = zhu.Where(F => F.GetBounds().Intersect(box) && Math.Abs(Line.Direction * F.Direction) < 0.88).ToList();
                // Null when there are fewer than two candidates, as for an empty result below.
                if (datalist.Count < 2) return null;
                #endregion

                #region  落水线是圆弧
                //如果落水管是圆弧时相交
                if (GetArc().HasValue) return FindArcIntersections(datalist, a);
                #endregion

                #region  计算结果
                List<Tuple<Segment, Point2d, Double>> validinetr = new List<Tuple<Segment, Point2d, double>>();
                //计算直线是否与线段相交
                Line2d line = Line.GetLine();
                for (int i = 0; i < datalist.Count; i++)
                {
                    Line2d line2 = datalist[i].GetLine();
                    Point2d? reint = line.Intersect(line2);
                    if (!reint.HasValue) continue;
                    // Only crossings at least 5 behind the start (a true) or at least 5 beyond the
                    // end (a false) are kept; Item3 is the signed distance from the start.
                    if (a && (reint.Value - Line.GetStart()) * Line.Direction > -5) continue;
                    if (!a && (reint.Value - Line.GetEnd()) * Line.Direction < 5) continue;
                    Double distance = (reint.Value - Line.GetStart()) * Line.Direction;
                    validinetr.Add(new Tuple<Segment, Point2d, double>(datalist[i], reint.Value, distance));
                }
                #endregion


                #region  结果排序
                // The ascending order for the start side and the descending order for the end side
                // both put the crossing farthest out first.
                if (validinetr.Count > 1)
                {
                    if (a)
                        validinetr = validinetr.OrderBy(F => F.Item3).ToList();
                    else
                        validinetr = validinetr.OrderByDescending(F => F.Item3).ToList();
                }
                #endregion

                return validinetr.Count==0?null:validinetr;
            }

            /// <summary>
            /// 与下一段落水线合并
            /// </summary>
            /// <param name="a">下一段落水线</param>
            internal Boolean MergeWith(RidgeSegment a)
            {
                Arc2d? arc1 = GetArc();
                Arc2d? arc2 = a.GetArc();
                // For two arcs with centers within 5, a gets one arc on this arc's center and
                // radius, running from the smaller start angle to the larger end angle.
                if (arc1.HasValue && arc2.HasValue && GeometryHelpers.IsNear2d(arc1.Value.Circle, arc2.Value.Circle, 5))
                {
                    ArcRidge arrgs1 = Line as ArcRidge;
                    ArcRidge arrgs2 = a.Line as ArcRidge;
                    double startAngle = Math.Min(arrgs1.StartAngle(), arrgs2.StartAngle());
                    double endAngle = Math.Max(arrgs1.EndAngle(), arrgs2.EndAngle());
                    a.Line = new ArcRidge(new Arc2d(arrgs1.Center, startAngle, endAngle, arrgs1.Radius));
                    return true;
                }
                Line2d line1 = Line.GetLine();
                Line2d line2 = a.Line.GetLine();
                // Otherwise this end and a's start both move to the crossing and false is
                // returned, so both pieces are kept.
                if (line1.isIntersect(line2))
                {
                    var reint = line1.IntersectPoint(line2);
                    Line.SetEnd(reint);
                    a.Line.SetStart(reint);
                }
                return false;

            }
        }

        /// <summary>
        /// 批量处理落水线
        /// </summary>
        /// <param name="Ents">落水线集合</param>
        /// <param name="arcGarvoria">用于排除圆弧</param>
        private List<Segment> NormalizeRidges(List<Entity> Ents, List<ArcRidge> arcGarvoria)
        {
            // Converted entries are removed with i stepped back, so the following entry is not
            // skipped.
            for (int i = 0; i < Ents.Count; i++)
            {
                Entity Enti = Ents[i];
                #region 
                if (Enti is AcPolyline2D)
                {
                    AcPolyline2D polyline = (AcPolyline2D)Enti;
                    // Matches a closed two-vertex polyline or an open three-vertex polyline.
                    if (!((polyline.Count != 2 || !polyline.Colsed) && (polyline.Count != 3 || polyline.Colsed)))
                    {
                        double firstBulge = polyline.GetBulge(0);
                        double secondBulge = polyline.GetBulge(1);
                        // Only exactly one non-zero bulge among the first two makes an arc; other
                        // polylines stay for the segment collector.
                        if (firstBulge != 0 && secondBulge != 0) continue;
                        if (firstBulge == 0 && secondBulge == 0) continue;
                        // For a closed two-vertex polyline, the arc from vertex 1 back to 0 with
                        // bulge b equals the arc from 0 to 1 with bulge -b.
                        if (secondBulge != 0) firstBulge = secondBulge * -1;
                        arcGarvoria.Add(new ArcRidge(polyline[0], polyline[1], firstBulge));
                        Ents.RemoveAt(i--);
                    }
                }
                else if (Enti is AcArc2D)
                    arcGarvoria.Add(new ArcRidge(Enti as AcArc2D));
                // Circles are dropped and become ridges of neither kind.
                if (Enti is AcCircle2D)  Ents.RemoveAt(i--);
                #endregion

                
            }
            // SegmentCollector turns what is left in Ents into straight segments.
            SegmentCollector trinp=new SegmentCollector();
            trinp.AddEntities(Ents, null);
            return trinp.GetSegments();
        }

        /// <summary>
        /// 预处理周线
        /// </summary>
        /// <param name="Ents"></param>
        private List<Segment> NormalizePillars(List<Entity> Ents, List<ArcSegment> CirZhuLine)
        {
            for (int i = 0; i < Ents.Count; i++)
            {
                Entity Enti = Ents[i];
                #region 
                if (Enti is AcPolyline2D)
                {
                    AcPolyline2D polyline = (AcPolyline2D)Enti;
                    if (!((polyline.Count != 2 || !polyline.Colsed) && (polyline.Count != 3 || polyline.Colsed)))
                    {
                        double firstBulge = polyline.GetBulge(0);
                        double secondBulge = polyline.GetBulge(1);
                        // A matching polyline with both first bulges non-zero is built into a
                        // round pillar from its first two vertices.
                        if (firstBulge != 0 && secondBulge != 0)
                        {
                            ArcSegment arc = new ArcSegment(polyline[0], polyline[1], 1, 1);
                            AddCircleLine(arc, CirZhuLine);
                            Ents.RemoveAt(i--);
                        }
                    }
                }
                // Arcs and circles go to CirZhuLine; only the remaining entities become straight
                // edges.
                if (Enti is AcArc2D)
                {
                    AddCircleLine(ArcSegment.CreateWithBulge(Enti as AcArc2D), CirZhuLine);
                    Ents.RemoveAt(i--);
                }

                if (Enti is AcCircle2D)
                {
                    AddCircleLine(new ArcSegment(Enti as AcCircle2D), CirZhuLine);
                    Ents.RemoveAt(i--);
                }
                #endregion
            }
            SegmentCollector trinp = new SegmentCollector();
            trinp.AddEntities(Ents, null);
            return trinp.GetSegments();
        }
        /// <summary>
        /// Full circles are always appended. A partial arc is offered to each stored partial arc
        /// and is not appended once a TryMerge returns true.
        /// </summary>
        private static void AddCircleLine(ArcSegment a, List<ArcSegment> CirZhuLine)
        {
            if (!a.IsFullCircle())
            {
                foreach (var item in CirZhuLine)
                {
                    if (item.IsFullCircle()) continue;
                    if (item.TryMerge(a)) return;
                }
            }
            CirZhuLine.Add(a);
        }

        /// <summary>
        /// 落水线与柱子相交以及给落水线分组
        /// </summary>
        /// <param name="a"></param>
        private void TrimAgainstPillars(RidgeSegment a)
        {
            // Only pillars overlapping the segment's bounds grown by 200 are tried, straight edges
            // first. If those fix both ends, TrimAgainstCircle returns true at once.
            Bound2d box = GeometryHelpers.Inflate(a.Line.GetBounds(), 200d);
            var pillarline = bankLine != null && bankLine.Count > 0 ? bankLine.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5)).ToList() : new List<Segment>();
            foreach (var item in pillarline)
            {
                if (a.TrimAgainstRidge(item))
                {
                    break;
                }
            }

            var circleline = circleZhuLine != null && circleZhuLine.Count > 0 ? circleZhuLine.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5)).ToList() : new List<ArcSegment>();

            foreach (var item in circleline)
            {
                if (a.TrimAgainstCircle(item))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Lines and Arcs hold ridges or leftover pieces still waiting for a partner; spacing is
        /// the expected gap between partners.
        /// </summary>
        private class RidgeSegmentSet
        {
            int spacing;
            internal List<Segment> Lines = new List<Segment>();
            internal List<ArcRidge> Arcs = new List<ArcRidge>();
            /// <summary>
            /// 处理后的落水线段
            /// </summary>
            internal List<RidgeSegment> Segments = new List<RidgeSegment>();
            internal RidgeSegmentSet(Int32 a, List<Segment> ridgeLines, List<ArcRidge> arcRidgelines)
            {
                spacing = a;
                ridgeLines.ForEach(F => AddRidgeLine(F, 0));
                arcRidgelines.ForEach(F => MergeArcIntoSegments(F, 0));
            }
            /// <summary>
            /// Indexes the unpaired straight lines, not Segments.
            /// </summary>
            internal Segment this[int a]
            {
                get
                {
                    return Lines[a];
                }
            }
            /// <summary>
            /// 圆弧和圆弧相够相交需要进行较为复杂的处理。
            /// 圆弧和圆弧相交的请求是先找出所有与之相交的线段，按照步骤将线段分割成3至5条线段，截取出不会被相交的部分存在Arcs里面
            /// </summary>
            /// <param name="a"></param>
            /// <param name="b">从哪里开始</param>
            internal void MergeArcIntoSegments(ArcRidge a, Int32 b = 0)
            {
                List<ArcRidge> remove = new List<ArcRidge>();
                //如果圆弧与圆弧重复，记录这个圆弧的相交区域，并把这个圆弧清除
                Boolean flag = true;
                // A stored arc pairs with a when the centers are within 10 and the radii differ by
                // spacing ± 50; every such arc is consumed.
                for (int i = b; i < Arcs.Count; i++)
                {
                    var item = Arcs[i];
                    if (!GeometryHelpers.IsNear2d(a.Center, item.Center, 10)) continue;
                    double distance = Math.Abs(a.Radius - item.Radius);
                    if (distance < spacing - 50 || distance > spacing + 50) continue;
                    double StartAngle = a.StartAngle();
                    double EndAngle = a.EndAngle();
                    double StartAngle2 = item.StartAngle();
                    double EndAngle2 = item.EndAngle();
                    double fullTurn = 2 * Math.PI;
                    // Unwrapping puts each end after its start: 350° to 10° becomes 350° to 370°,
                    // in radians.
                    if (StartAngle > EndAngle) EndAngle += fullTurn;
                    if (StartAngle2 > EndAngle2) EndAngle2 += fullTurn;
                    flag = false;
                    double minAngle = Math.Min(StartAngle, StartAngle2);
                    double maxAngle = Math.Max(EndAngle, EndAngle2);
                    double halfGap = Math.Abs(item.Radius - a.Radius) * 0.5;
                    // With radii 3000 and 3200 and spacing 200, the center arc has radius 3100 and
                    // width 100.
                    Segments.Add(new RidgeSegment(new ArcRidge(new Arc2d(a.Center, minAngle, maxAngle, a.Radius + (item.Radius - a.Radius) * 0.5)), halfGap));
                    Arcs.RemoveAt(i--);

                }
                // An arc that paired with nothing waits in Arcs.
                if (flag) remove.Add(a);
                Arcs.AddRange(remove);
            }

            private List<ArcRidge> GetArcRemainders(ArcRidge a, Double b, Double c)
            {
                List<ArcRidge> data = new List<ArcRidge>();
                double StartAngle = a.StartAngle();
                double EndAngle = a.EndAngle();
                double fullTurn = 2 * Math.PI;
                if (StartAngle > EndAngle) EndAngle += fullTurn;
                // The pieces between angle b and the start and between angle c and the end are
                // kept only when wider than 0.05 radians.
                if (Math.Abs(StartAngle - b) > 0.05)
                {
                    data.Add(new ArcRidge(new Arc2d(a.Center, Math.Min(b, StartAngle), Math.Max(b, StartAngle), a.Radius)));
                }
                if (Math.Abs(c - EndAngle) > 0.05)
                {
                    data.Add(new ArcRidge(new Arc2d(a.Center, Math.Min(c, EndAngle), Math.Max(c, EndAngle), a.Radius)));
                }
                return data;
            }


            /// <summary>
            /// 直线与直线相交的请求是延长，先找出所有与之相交的线段，忽略平行的线段(交点与为端点的距离要大于管径宽度的负数)
            /// 然后缩短较短的一条线段或者延长较长的一条线段的起始点(如果缩短线段会导致端点与交点的距离为两管线的间距时)，并分割出被剪线部分。
            /// 更新绘图设计。把首尾相接的线段进行搭接。
            /// </summary>
            /// <param name="a">落水线原型</param>
            /// <param name="b">从哪里开始</param>
            internal void AddRidgeLine(Segment a, Int32 b = 0)
            {
                List<Segment> remove = new List<Segment>();
                bool flag = true;
                for (int i = b; i < Lines.Count; i++)
                {
                    // A parallel stored line can pair only when its perpendicular distance from
                    // a's start is between 50 and spacing + 101.
                    if (!Lines[i].IsParallelTo(a)) continue;
                    #region 
                    Segment deal = Lines[i];
                    double distance = Math.Abs(deal.Perpendicular * (a.GetStart() - deal.GetStart()));
                    if (distance < 50 || distance > spacing + 101) continue;
                    // a is turned to run the same way as the stored line before the projections.
                    if (a.Direction * deal.Direction < 0)
                        a.Reverse();
                    double needAddlenth = deal.Length2;
                    // f and f2 place a's ends along the stored line; the overlap from max(0, f) to
                    // min(Length2, f2) must be longer than 10.
                    double f = deal.Direction * (a.GetStart() - deal.GetStart());
                    double f2 = deal.Direction * (a.GetEnd() - deal.GetStart());
                    double f3 = Math.Max(0, f);
                    double f4 = Math.Min(needAddlenth, f2);
                    if (f3 < f4 - 10)
                    {
                        flag = false;
                        Point2d p001 = deal.GetStart() + deal.Direction * f3;
                        Point2d p002 = deal.GetStart() + deal.Direction * f4;
                        f3 = (a.Direction * (p001 - a.GetStart()));
                        f4 = (a.Direction * (p002 - a.GetStart())); ;
                        Point2d p01 = a.GetStart() + a.Direction * f3;
                        Point2d p02 = a.GetStart() + a.Direction * f4;
                        // Take spacing 200, stored line (0,0)-(1000,0) and a (300,200)-(1500,200).
                        // This gives overlap 300..1000, centerline (300,100)-(1000,100) with width
                        // 100, stored leftover (0,0)-(300,0) and a's leftover
                        // (1000,200)-(1500,200).
                        Segments.Add(new RidgeSegment(p001.Mid(p01), p002.Mid(p02), distance * 0.5));
                        Segment[] dealRemainders = SplitOutside(deal, p001, p002);
                        Lines.RemoveAt(i--);
                        // The stored line's leftovers are appended to Lines after the loop.
                        if (dealRemainders != null) remove.AddRange(dealRemainders);
                        Segment[] lineRemainders = SplitOutside(a, p01, p02);
                        if (lineRemainders != null)
                        {
                            foreach (var item in lineRemainders)
                            {
                                // a's leftovers are re-added starting at the entry after the
                                // removed line, and the loop stops after the first pairing.
                                AddRidgeLine(item, i + 1);
                            }
                        }
                        break;
                    }
                    #endregion
                }
                if (flag) remove.Add(a);
                Lines.AddRange(remove);
            }

            private Segment[] SplitOutside(Segment a, Point2d f001, Point2d f002)
            {
                List<Segment> data = new List<Segment>();

                // Pieces before f001 and after f002 are kept only when longer than 50; null when
                // neither is.
                double before = a.Direction * (f001 - a.GetStart());
                if (before > 50) data.Add(new Segment(a.GetStart(), a.GetStart() + a.Direction * before, true));

                double after = a.Direction * (f002 - a.GetStart());
                if (after < a.Length2 - 50) data.Add(new Segment(a.GetStart() + a.Direction * after, a.GetEnd(), true));

                return data.Count == 0 ? null : data.ToArray();
            }


            /// <summary>
            /// 此时，线段统一变成相同的方向，
            /// </summary>
            internal void OrientSegmentsFrom(Point2d Point)
            {
                List<Tuple<RidgeSegment, double>> ordered = new List<Tuple<RidgeSegment, double>>();

                for (int i = 0; i < Segments.Count; i++)
                {
                    // Distances are measured to the starts before any reversal.
                    Double distance = (Segments[i].Line.GetStart() - Point).Length();
                    ordered.Add(new Tuple<RidgeSegment, double>(Segments[i], distance));
                }

                if (ordered.Count == 0) return;
                ordered = ordered.OrderBy(F => F.Item2).ToList();
                // The nearest segment is reversed when it points back toward Point.
                if ((ordered[0].Item1.Line.GetStart() - Point) * ordered[0].Item1.Line.Direction < 0)
                {
                    ordered[0].Item1.Line.Reverse();
                }

                for (int i = 1; i < ordered.Count; i++)
                {
                    var item = ordered[i - 1];
                    var item2 = ordered[i];
                    // A dot product above 0.99996 (within about 0.5°) means the segment already
                    // runs with its predecessor, so it is left alone. Otherwise it is reversed
                    // when its GetMiddle() lies behind the previous end along its own direction,
                    // with a tolerance of 1.
                    if (item.Item1.Line.Direction * item2.Item1.Line.Direction > 0.99996) continue;
                    Vector2d gap = item2.Item1.Line.GetMiddle() - item.Item1.Line.GetEnd();
                    int sign = GeometryHelpers.SignWithTolerance(gap * item2.Item1.Line.Direction, 1);
                    if (sign == -1)
                        item2.Item1.Line.Reverse();
                }
                // ComputeRidgePath walks Segments in this order.
                Segments = ordered.Select(F => F.Item1).ToList();
            }



        }


        private partial class ArcRidge : Segment
        {
            internal Point2d Center, MidPoint;
            internal double Radius;
            internal ArcRidge(Point2d a, Point2d b, Double c) : base(a, b, false) //从落水线生成处理过的圆弧
            {
                Arc2d arc2d = Arc2d.CreatorArc(a, b, c).Value;
                // Center, MidPoint and Radius are set here from start, end and bulge; ToArc
                // derives its own center instead of reading Center.
                Center = arc2d.Circle; MidPoint = arc2d.MidPoint; Radius = arc2d.Radius;
            }
            /// <summary>
            /// An arc, counter-clockwise from its start to its end: the bulge is tan(angle / 4).
            /// </summary>
            internal ArcRidge(Arc2d arc) : this(arc.StartPoint, arc.EndPoint, Math.Tan(arc.TotalAngle / 4)) { }
            /// <summary>
            /// Uses the same bulge rule as the Arc2d constructor, for an AcArc2D entity.
            /// </summary>
            internal ArcRidge(AcArc2D arc) : this(arc.StartPoint, arc.EndPoint, Math.Tan(arc.TotalAngle / 4)) { }
            /// <summary>
            /// 落水线起点在圆弧的角度
            /// </summary>
            internal double StartAngle()
            {
                Vector2d v = GetStart() - Center;
                v = v.Normal();
                return v.Angle();
            }
            /// <summary>
            /// 落水线终点在圆弧的角度
            /// </summary>
            internal double EndAngle()
            {
                Vector2d v = GetEnd() - Center;
                v = v.Normal();
                return v.Angle();
            }

            /// <summary>
            /// 通过数学方法求出经过起点、终点和中点的圆弧
            /// </summary>
            internal Arc2d? ToArc()
            {
                // These values set up the perpendicular-bisector equations a·h + b·k = e and c·h +
                // d·k = f, solved by Cramer's rule; g is the negated determinant.
                double x1 = GetStart().X;
                double x2 = GetEnd().X;
                double x3 = MidPoint.X;
                double y1 = GetStart().Y;
                double y2 = GetEnd().Y;
                double y3 = MidPoint.Y;
                double a = x1 - x2;
                double b = y1 - y2;
                double c = x1 - x3;
                double d = y1 - y3;
                double e = (x1 * x1 - x2 * x2 + (y1 * y1 - y2 * y2)) / 2;
                double f = (x1 * x1 - x3 * x3 + (y1 * y1 - y3 * y3)) / 2;
                double g = b * c - a * d;
                // |g| below 1 means the three points are nearly collinear.
                if (Math.Abs(g) < 1) return null;

                double h = -(d * e - b * f) / g;
                double i = -(a * f - c * e) / g;
                Point2d centerOfCircle = new Point2d(h, i);

                Vector2d v = GetStart() - centerOfCircle;
                v = v.Normal();
                double angle1 = v.Angle();
                v = MidPoint - centerOfCircle;
                v = v.Normal();
                double angle2 = v.Angle();
                double constAngle = 6.2831852;
                // Both angles move into the range 0 to constAngle, and the mid angle is pushed
                // past the start angle to give the counter-clockwise sweep.
                if (angle1 < 0) angle1 -= constAngle * Math.Floor(angle1 / constAngle);
                if (angle2 < 0) angle2 -= constAngle * Math.Floor(angle2 / constAngle);
                if (angle2 < angle1) angle2 += constAngle;
                double angle3 = angle2 - angle1;
                // A sweep of π/2 gives tan(π/8) ≈ 0.414; a positive % of the chord vectors gives
                // minus tan of a quarter of the remaining turn instead.
                double raise = Math.Tan(angle3 * 0.25);
                if ((MidPoint - GetStart()) % (GetEnd() - GetStart()) > 0) raise = -Math.Tan((constAngle - angle3) * 0.25);
                return Arc2d.CreatorArc(GetStart(), GetEnd(), raise);
            }
            internal Double GetBulge()
            {
                Vector2d v = GetStart() - Center;
                v = v.Normal();
                double angle1 = v.Angle();
                v = GetEnd() - Center;
                v = v.Normal();
                double angle2 = v.Angle();
                double constAngle = 6.2831852;
                if (angle1 < 0) angle1 -= constAngle * Math.Floor(angle1 / constAngle);
                if (angle2 < 0) angle2 -= constAngle * Math.Floor(angle2 / constAngle);
                // angle3 is the counter-clockwise sweep from start to end around Center: 0 to π/2
                // gives tan(π/8) ≈ 0.414 unless the % test below is positive.
                if (angle2 < angle1) angle2 += constAngle;
                double angle3 = angle2 - angle1;
                if ((GetEnd() - Center) % (GetStart() - Center) > 0) return -Math.Tan((constAngle - angle3) * 0.25);
                return Math.Tan(angle3 * 0.25);
            }
        }

    }
}
