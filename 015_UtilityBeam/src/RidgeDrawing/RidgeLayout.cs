/*
 * Builds an offset outline along a ridge path. The constructor turns the given points into base
 * segments. Lines gathered from entities are either intersected with those segments to record
 * crossing points (pillar geometry), or, when nearly parallel and close to one, handled by
 * AddSegment. ComputeOffsets sorts and thins the crossing points and calls the base class to
 * compute offsets. It then collapses the offsets so zero and positive values alternate.
 * BuildOutline reads the resulting Points and Offsets and turns the positive spans into a list of
 * outline points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Snow;
using Grand;
using System.Windows.Forms;
using UtilityBeam;

namespace RidgeDrawing
{
    class RidgeLayout: SegmentOverlap.SegmentOverlapResolver
    {
        /// <summary>
        /// Consecutive pairs of the constructor's points. AddSegment intersects only with the first
        /// and last of them, and the first one fixes the sort axis in ComputeOffsets.
        /// </summary>
        List<SegmentOverlap.SegmentOverlapResolver.Segment> baseSegments;
        /// <summary>
        /// Perpendicular distance below which a nearly parallel line counts as lying along a base
        /// segment in AddSegment.
        /// </summary>
        double tolerance;
        /// <summary>
        /// Crossing points found so far. A point that IsNearPoint with 50 matches against an
        /// existing entry is not added again.
        /// </summary>
        List<SegmentOverlap.SegmentOverlapResolver.SamplePoint> crossPoints;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RidgeLayout(List<Grand.Point2d> pts, double offsetTolerance)
        {
            baseSegments = new List<Segment>();
            tolerance = 0;
            crossPoints = new List<SamplePoint>();
            tolerance = offsetTolerance;
            // pts needs at least one point, and n points give n-1 base segments.
            Point2d lastP = pts[0];
            for (int i = 1; i < pts.Count; i++)
            {
                Point2d curP = pts[i];
                baseSegments.Add(new Segment(lastP, curP));
                lastP = curP;
            }
        }

        bool IsNewPoint(Point2d point)
        {
            for (int i = 0; i < crossPoints.Count; i++)
            {
                if (crossPoints[i].IsNearPoint(point, 50))
                    return false;
            }
            return true;
        }

        void AddCrossPoint(Point2d start, Point2d end)
        {
            Segment item = new Segment(start, end);
            // Only the first base segment that yields a new intersection records a point. A hit
            // that duplicates an existing point does not stop the search.
            for (int i = 0; i < baseSegments.Count; i++)
            {
                Segment f = baseSegments[i];
                Point2d? rs = item.IntersectWith(f);
                if (rs != null && IsNewPoint(rs.Value))
                {
                    crossPoints.Add(new SamplePoint(rs.Value, 0, 0));
                    return;
                }
            }
        }

        void AddLine(Point2d start, Point2d end, bool isPillar)
        {
            Point2d i1 = new Point2d(start.X, start.Y);
            Point2d i2 = new Point2d(end.X, end.Y);
            // Pillar lines only contribute crossing points and never become segments; other lines
            // go through AddSegment.
            if (isPillar) AddCrossPoint(i1, i2); else AddSegment(i1, i2);
        }

        void AddPolyline(IPolyline2D polyline, bool isPillar)
        {
            IPolyline2D poly = polyline;
            int num = poly.Count;
            for (int i = 0; i < num - 1; i++)
            {
                AddLine(poly[i], poly[i + 1], isPillar);
            }
            // The closing edge is added for closed polylines, and also for open ones whose last
            // point lies within 5 units of the first.
            if (poly.Colsed || (!poly.Colsed && BeamSettings.GeometryHelpers.IsNear2d(poly[num - 1], poly[0], 5)))
                AddLine(poly[num - 1], poly[0], isPillar);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void AddSegment(Grand.Point2d start, Grand.Point2d end)
        {
            Segment item = new Segment(start, end);
            bool skip = false;
            for (int i = 0; i < baseSegments.Count; i++)
            {
                Segment f = baseSegments[i];
                // Looks for a base segment nearly parallel to the new one (absolute direction
                // product above 0.98) whose start is within tolerance of the new start, measured
                // along its perpendicular.
                if(Math.Abs(f.Direction * item.Direction) > 0.98 &&
                   Math.Abs((f.Start - start) * f.PerpendicularDirection()) < tolerance)
                {
                    skip = true;
                    break;
                }
            }
            // Lines with no such base segment return here without being recorded.
            if (!skip)
                return;
            // A line that crosses the first base segment, or else the last, at a new spot yields a
            // crossing point created with 2, 2 and is not kept as a segment.
            Func<Segment, bool> act1 = (l) =>
            {
                Point2d? rs = item.IntersectWith(l);
                if (rs != null && IsNewPoint(rs.Value))
                {
                    crossPoints.Add(new SamplePoint(rs.Value, 2, 2));
                    return true;
                }
                return false;
            };
            if (act1(baseSegments[0])) return;
            if (act1(baseSegments.Last())) return;
            // Otherwise the line goes into the inherited Segments list.
            Segments.Add(item);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void ComputeOffsets()
        {
            // Fewer than two crossing points leave Points and Offsets unchanged.
            if (crossPoints.Count < 2)
                return;
            // Crossing points are ordered by projection onto the first base segment from its
            // start, then near duplicates within 50 units are dropped.
            SamplePoint.SortByProjection(crossPoints, (p) => { return p; }, baseSegments[0].Start, baseSegments[0].Direction);
            Points = SamplePoint.RemoveNearDuplicates(crossPoints, (p) => { return p; }, 50).ToList();
            if(Points.Count < 2)
            {
                return;
            }
            base.ComputeOffsets();
            // An end point with Group 1, Weight 0 and a positive offset gets the matching end of
            // the base path added beside it with offset 0.
            if (Points[0].Group == 1 &&
               (Points[0].Weight == 0 && Offsets[0] > 0))
            {
                Points.Insert(0, new SamplePoint(baseSegments[0].Start, 0, 0));
                Offsets.Insert(0, 0);
            }
            if (Points.Last().Group == 1 &&
                (Points.Last().Weight == 0 && Offsets.Last() > 0))
            {
                Points.Add(new SamplePoint(baseSegments.Last().End, 0, 0));
                Offsets.Add(0);
            }
            // Collapses runs so that offsets alternate between zero and positive. For example,
            // [0,3,4,0,0] becomes [0,3,0]: the 4 follows a positive value and the last 0 follows a
            // zero, so both are removed, and i-- rechecks the shifted index.
            int num = Offsets[0];
            for (int i = 1; i < Offsets.Count; i++)
            {
                if ((num > 0 && Offsets[i] > 0) ||
                    (num == 0 && Offsets[i] == 0))
                {
                    Points.RemoveAt(i);
                    Offsets.RemoveAt(i--);
                }
                // After a removal, i points back at the last kept entry, so num always holds the
                // last kept offset.
                num = Offsets[i];
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Grand.Point2d> BuildOutline( ref bool startsWithOffset)
        {
            // Returns null until ComputeOffsets has produced at least two offsets.
            if (Offsets == null || Offsets.Count < 2)
                return null;
            startsWithOffset = Offsets[0] > 0;
            List<Point2d> result = new List<Point2d>();
            for (int i = 0; i < Offsets.Count - 1; i++)
            {
                // Each span with a positive offset adds both ends of a segment built from its end
                // points, with half the offset passed as the third argument.
                if(Offsets[i] > 0)
                {
                    Segment l = new Segment(Points[i].Position, Points[i + 1].Position, Offsets[i] * 0.5);
                    Point2d p1 = new Point2d(l.Start.X, l.Start.Y);
                    Point2d p2 = new Point2d(l.End.X, l.End.Y);
                    Grand.Line2d line = new Line2d(p1, p2);
                    result.Add(p1);
                    result.Add(p2);
                    // For the second span, a perpendicular of length Offsets[i] from Points[0] is
                    // cut against this span's line. A hit replaces result[0], which after
                    // ComputeOffsets is the Points[0] added by the i == 0 branch.
                    if(i == 1)
                    {
                        Grand.Point2d l1 = Points[0].Position + l.Direction.Rotate90() * Offsets[i];
                        Grand.Point2d p3 = new Point2d(Points[0].Position.X, Points[0].Position.Y);
                        Grand.Point2d p4 = new Point2d(l1.X, l1.Y);
                        Grand.Line2d l2 = new Line2d(p3, p4);
                        if (l2.isIntersect(line))
                            result[0] = (line.IntersectPoint(l2));
                    }
                    // When the last span is positive and the final offset is 0, the end is closed
                    // the same way using the perpendicular through the last point.
                    if(i == Offsets.Count - 2 && Offsets.Last() == 0)
                    {
                        Grand.Point2d e = Points.Last().Position + l.Direction.Rotate90() * Offsets[i];
                        Grand.Point2d p5 = new Point2d(Points.Last().Position.X, Points.Last().Position.Y);
                        Grand.Point2d p6 = new Point2d(e.X, e.Y);
                        Grand.Line2d l3 = new Line2d(p5, p6);
                        if (l3.isIntersect(line))
                            result.Add(line.IntersectPoint(l3));
                        break;
                    }
                }else if(i == 0)
                {
                    // A zero first span starts the outline at the first point itself; later zero
                    // spans add nothing.
                    result.Add(new Point2d(Points[0].Position.X, Points[0].Position.Y));
                }
            }
            return result;
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CollectFromEntities(List<Entity> ents, List<string> zhuLayers, List<string> garvoriaLayers)
        {
            for (int i = 0; i < ents.Count; i++)
            {
                Entity ent = ents[i];
                // A utility view is walked as a chain from its head, going from Ridge to
                // RightPillar and from Pillar to RightRidge. Any other node, or a Ridge whose
                // GetDrawPts returns null, ends that view's walk.
                if(ent is UtilityViewBase)
                {
                    UtilityViewBase ubase = (UtilityViewBase)ent;
                    var b = ubase.head;
                    while (b != null)
                    {
                        if(b is Ridge)
                        {
                            Point2d[] d = new Point2d[2];
                            List<List<Point2d>> lss = new List<List<Point2d>>();
                            Ridge ri = ((Ridge)b).GetDrawPts(lss, d);
                            if (ri == null)
                                break;
                            b = ri.RightPillar;
                            // Only the second list filled by GetDrawPts is used. Its split pieces
                            // are fed edge by edge as pillar geometry, so they only yield crossing
                            // points.
                            List<Point2d>[] pts = BeamSettings.GeometryHelpers.SplitOutline(lss[1]);
                            for (int j = 0; j < pts.Length; j++)
                            {
                                for (int k = 0; k < pts[j].Count - 1; k++)
                                {
                                    AddLine(pts[j][k], pts[j][k + 1], true);
                                }
                            }
                        }else if(b is Pillar)
                        {
                            b = ((Pillar)b).RightRidge;
                        }
                        else
                            break;
                    }
                }else
                {
                    // Entities on neither list are ignored; a layer listed in zhuLayers is treated
                    // as pillar geometry even when it is also in garvoriaLayers.
                    bool isZhu = zhuLayers.Contains(ent.Layer);
                    if (!isZhu && !garvoriaLayers.Contains(ent.Layer))
                        continue;
                    // Only segment and polyline entities are used; other types on the listed
                    // layers add nothing.
                    if (ent is ISegment2D)
                    {
                        ISegment2D seg = (ISegment2D)ent;
                        AddLine(seg.Start, seg.End, isZhu);
                    }
                    else if (ent is IPolyline2D)
                    {
                        AddPolyline((IPolyline2D)ent, isZhu);
                    }
                }
            }
        }
        
    }
}
