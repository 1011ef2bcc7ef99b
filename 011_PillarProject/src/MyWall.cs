/*
 * Splits a set of line and arc entities at their crossings and partial overlaps, then finds the
 * closed loops that the resulting pieces form. DealLines works in place on the list: each split
 * entity is set to null and its pieces are appended. GetPointEdges then creates one PointEdges per
 * distinct endpoint and stores it in Edges. GetWall reads Edges, so GetPointEdges has to run
 * first; GetWall sorts the points and follows edges end-to-start by depth-first search until it
 * returns to the start, turning each accepted loop into a GetAllZhu.LoopPoint. Throughout, two
 * points count as equal when they differ by less than 5 units on both axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;
using System.Drawing;

namespace PillarProject
{
    public  class MyWall
    {
        /// <summary>
        /// Edges gets one entry per distinct endpoint, and GetPointEdges only ever appends to it,
        /// so a second call adds a second set of points on top of the first.
        /// </summary>
        public List <PointEdges> Edges = new List <PointEdges>();
        public MyWall()
        {

        }
        /// <summary>
        /// Uses a square window rather than a circle: (0,0) matches (4.9,-4.9), but does not match
        /// (5,0).
        /// </summary>
        private static bool ContainsPoint(List<Point2d> list, Point2d pt)
        {
            foreach (Point2d p in list)
            {
                if (Math.Abs(pt.X-p.X)<5 && Math.Abs(pt.Y-p.Y)<5 )
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Runs DealLines on the input first, so every point is built from the split pieces rather
        /// than the original entities.
        /// </summary>
        public void GetPointEdges(List<Entity> list)
        {
            // The returned list still holds nulls where entities were replaced, and the null check
            // below skips them.
            list = DealLines(list);
            List<Point2d> pts = new List<Point2d>();
            foreach (Entity f in list)
            {
                if (f != null)
                {
                    PointEdges point = null;
                    PointEdges endpoint = null;
                    if (f is ISegment2D)
                    {
                        // A segment end that lies within the 5-unit window of an already
                        // registered point creates no new PointEdges, so line ends that meet at a
                        // vertex share one entry.
                        if(pts == null || pts.Count == 0 || !ContainsPoint(pts, ((ISegment2D)f).Start))
                        {
                            pts.Add(((ISegment2D)f).Start);
                            point = new PointEdges(((ISegment2D)f).Start);
                        }
                        if(pts == null || pts.Count == 0 || !ContainsPoint(pts, ((ISegment2D)f).End))
                        {
                            pts.Add(((ISegment2D)f).End);
                            endpoint = new PointEdges(((ISegment2D)f).End);
                        }

                    }
                    else if (f is AcArc2D)
                    {
                        // Arcs are checked with List.Contains, which uses Point2d's own equality
                        // rather than the 5-unit window. Only the arc's start point is registered,
                        // and an arc whose start is already present is skipped entirely.
                        if (pts.Contains(((AcArc2D)f).StartPoint))
                        {
                            continue;
                        }
                        pts.Add(((AcArc2D)f).StartPoint);
                        point = new PointEdges(((AcArc2D)f).StartPoint);
                    }
                    if (point != null)
                    {
                        // Each new point is handed the full split list, nulls included, before it
                        // is stored in Edges.
                        point.GetPointEdges(list);
                        Edges.Add(point);
                        
                    }
                    if (endpoint != null)
                    {
                        endpoint.GetPointEdges(list);
                        Edges.Add(endpoint);
                    }
                }
            }

        }
        /// <summary>
        /// Returns true when pt lies inside the bounding boxes of both segments, each widened by 1
        /// unit; for example, (5,0.5) passes for a segment from (0,0) to (10,0), because the box
        /// becomes [-1,11]×[-1,1].
        /// </summary>
        Boolean ContainP(ISegment2D l1, ISegment2D l2, Point2d pt)
        {
            if (pt.X < Math.Min(l2.Start.X, l2.End.X) - 1 || pt.X > Math.Max(l2.Start.X, l2.End.X) + 1 || pt.Y < Math.Min(l2.Start.Y, l2.End.Y) - 1 || pt.Y > Math.Max(l2.Start.Y, l2.End.Y) + 1 || pt.X < Math.Min(l1.Start.X, l1.End.X) - 1 || pt.X > Math.Max(l1.Start.X, l1.End.X) + 1 || pt.Y < Math.Min(l1.Start.Y, l1.End.Y) - 1 || pt.Y > Math.Max(l1.Start.Y, l1.End.Y) + 1)
            {

                return false;
            }

            return true;
        }
        /// <summary>
        /// Uses the same 5-unit per-axis tolerance as ContainsPoint, and it is the tolerance used
        /// for every endpoint test in this class.
        /// </summary>
        Boolean EqulPoint(Point2d p1, Point2d p2)
        {
            if (Math.Abs(p1.X - p2.X) < 5 && Math.Abs(p1.Y - p2.Y) < 5)
            {

                return true;
            }
            return false;
        }
        /// <summary>
        /// Splits two lines at the point where their infinite lines meet, appends the halves to
        /// list, and clears the caller's variables through ref for each line that was split.
        /// </summary>
        void GetInter1(ref AcLine2D acL1, ref AcLine2D acL2, List<Entity> list)
        {
            Line2d l1 = new Line2d(acL1.Start, acL1.End);
            Line2d l2 = new Line2d(acL2.Start, acL2.End);
            Point2d? op = l1.Intersect(l2);
            if (op == null)
            {
                return;
            }

            // Unlike ContainP, this bounding-box test has no tolerance, so an intersection lying
            // even slightly outside either segment is ignored.
            if (op.Value.X < Math.Min(acL2.Start.X, acL2.End.X) || op.Value.X > Math.Max(acL2.Start.X, acL2.End.X) || op.Value.Y < Math.Min(acL2.Start.Y, acL2.End.Y) || op.Value.Y > Math.Max(acL2.Start.Y, acL2.End.Y) || op.Value.X < Math.Min(acL1.Start.X, acL1.End.X) || op.Value.X > Math.Max(acL1.Start.X, acL1.End.X) || op.Value.Y < Math.Min(acL1.Start.Y, acL1.End.Y) || op.Value.Y > Math.Max(acL1.Start.Y, acL1.End.Y)
)
            {

                return;
            }

            // When the crossing falls at an end of acL2, the method returns before acL1 is
            // examined, so neither line is split.
            if (EqulPoint(op.Value, acL2.Start) || EqulPoint(op.Value, acL2.End))
            {
                return;
            }
            AcLine2D line1 = new AcLine2D(acL2.Start, op.Value);
            AcLine2D line2 = new AcLine2D(op.Value, acL2.End);


            // Setting the ref parameter to null clears only the caller's variable; the appended
            // halves are what represent the line from here on.
            acL2 = null;
            list.Add(line1);
            list.Add(line2);
            if (EqulPoint(op.Value, acL1.Start) || EqulPoint(op.Value, acL1.End))
            {
                return;
            }
            AcLine2D line11 = new AcLine2D(acL1.Start, op.Value);
            AcLine2D line12 = new AcLine2D(op.Value, acL1.End);
            acL1 = null;
            list.Add(line11);
            list.Add(line12);




        }
        /// <summary>
        /// Compares every segment with every other entity, and every arc with the arcs after it,
        /// then replaces split entities by their pieces within the same list.
        /// </summary>
        public List<Entity> DealLines(List<Entity> list)
        {
            // list.Count is read again on each pass, so pieces appended during the loop are
            // themselves compared and may be split further.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (list[i] is ISegment2D)
                    {

                        ISegment2D l = (ISegment2D)list[i];

                        Line2d l1 = new Line2d(l.Start, l.End);


                        // This loop covers the whole list, so each pair of segments is tested in
                        // both orders, once with each as l.
                        for (int j = 0; j < list.Count; j++)
                        {
                            if (i != j && list[j] != null)
                            {
                                if (list[j] is ISegment2D)
                                {
                                    ISegment2D l2 = (ISegment2D)list[j];
                                    // After list[i] has been replaced, this check makes the
                                    // remaining j iterations for this i do nothing, because l and
                                    // l1 still describe the old segment.
                                    if (list[j] != null && list[i] != null)
                                    {
                                        Line2d l3 = new Line2d(l2.Start, l2.End);

                                        // Multiplying by the rotated vector gives a cross product;
                                        // near zero means equal directions, and the second term
                                        // requires l2.Start to lie within 1 unit of l's line, so
                                        // the two are collinear.
                                        bool parallel = Math.Abs(l1.Vector * l3.Vector.Rotate90()) < .01 && Math.Abs((l2.Start - l.Start) * l1.Vector.Rotate90()) < 1;

                                        // Reversing an opposite-facing l2 in place, through its
                                        // AcLine2D Start and End, lets the projections below be
                                        // compared in a single order.
                                        if (l1.Vector * l3.Vector < 0)
                                        {
                                            Point2d pp = l2.Start;
                                            ((AcLine2D)l2).Start = l2.End;
                                            ((AcLine2D)l2).End = pp;
                                        }

                                        // s, p1 and p2 are the projections of l.End, l2.Start and
                                        // l2.End onto l1.Vector, measured from l.Start, so they
                                        // place both segments on one axis.
                                        double s = (l.End - l.Start) * l1.Vector;
                                        double p1 = (l2.Start - l.Start) * l1.Vector;
                                        double p2 = (l2.End - l.Start) * l1.Vector;
                                        // l2 starts before l and ends inside it. Example:
                                        // l=(0,0)-(10,0) and l2=(-5,0)-(5,0) give the pieces
                                        // (-5,0)-(0,0), (0,0)-(5,0) and (5,0)-(10,0). Only this
                                        // case and the mirrored one below are split; other
                                        // overlaps fall through.
                                        if (p1 < -1 && p2 > 1 && p2 < s - 1 && parallel != false)
                                        {
                                            AcLine2D line1 = new AcLine2D(l2.Start, l.Start);
                                            AcLine2D line2 = new AcLine2D(l.Start, l2.End);
                                            AcLine2D line3 = new AcLine2D(l2.End, l.End);
                                            list[i] = null;
                                            list[j] = null;
                                            list.Add(line1);
                                            list.Add(line2);
                                            list.Add(line3);
                                        }
                                        else if (p1 > 1 && p1 < s - 1 && p2 > s + 1)
                                        {
                                            if (parallel)
                                            {
                                                AcLine2D line1 = new AcLine2D(l.Start, l2.Start);
                                                AcLine2D line2 = new AcLine2D(l2.Start, l.End);
                                                AcLine2D line3 = new AcLine2D(l.End, l2.End);
                                                list[i] = null;
                                                list[j] = null;
                                                list.Add(line1);
                                                list.Add(line2);
                                                list.Add(line3);

                                            }
                                        }
                                        // Crossing segments are cut at the intersection, which
                                        // must lie within both segments' boxes with 1-unit slack.
                                        if (l1.isIntersect(l3))
                                        {
                                            Point2d? point = l1.Intersect(l3);



                                            if (point != null && ContainP(l, l2, point.Value))
                                            {
                                                // A crossing at an end of l2 is treated as already a
                                                // vertex, and continue skips splitting l as well.
                                                if (EqulPoint(point.Value, l2.Start) || EqulPoint(point.Value, l2.End))
                                                {
                                                    continue;
                                                }
                                                AcLine2D line1 = new AcLine2D(l2.Start, point.Value);
                                                AcLine2D line2 = new AcLine2D(point.Value, l2.End);
                                                list[j] = null;
                                                list.Add(line1);
                                                list.Add(line2);

                                                // Here l2 has already been split; l is only cut when
                                                // the crossing lies away from both of its ends, as
                                                // at a T-junction.
                                                if (EqulPoint(point.Value, l.Start) || EqulPoint(point.Value, l.End))
                                                {
                                                    continue;
                                                }
                                                AcLine2D line3 = new AcLine2D(l.Start, point.Value);
                                                AcLine2D line4 = new AcLine2D(point.Value, l.End);
                                                list[i] = null;
                                                list.Add(line3);
                                                list.Add(line4);



                                            }
                                        }
                                    }



                                }
                                else if (list[j] is AcArc2D)
                                {
                                    AcArc2D arc1 = (AcArc2D)list[j];
                                    if (list[j] != null && list[i] != null)
                                    {
                                        // Arc2d takes its arguments as start angle, end angle,
                                        // then radius, while AcArc2D below takes radius first.
                                        Arc2d arc2 = new Arc2d(arc1.Center, arc1.StartAngle, arc1.EndAngle, arc1.Radius);
                                        Point2d[] pt = arc2.IntersectPoint(l1);
                                        // Only a single intersection point is handled; when a line
                                        // meets the arc twice, nothing is split.
                                        if (pt != null && pt.Length == 1)
                                        {
                                            // This bounding-box test on the line has no tolerance,
                                            // unlike ContainP.
                                            if (pt[0].X < Math.Min(l.Start.X, l.End.X) || pt[0].X > Math.Max(l.Start.X, l.End.X) || pt[0].Y < Math.Min(l.Start.Y, l.End.Y) || pt[0].Y > Math.Max(l.Start.Y, l.End.Y))
                                            {
                                                continue;
                                            }
                                            if (arc2.Contain(pt[0]))
                                            {
                                                if (EqulPoint(pt[0], arc1.StartPoint) || EqulPoint(pt[0], arc1.EndPoint))
                                                {
                                                    continue;
                                                }
                                                // The angle from arc2.Circle to the crossing point
                                                // becomes the shared end angle of the two sub-arcs,
                                                // which together cover the original sweep.
                                                Vector2d v = pt[0] - arc2.Circle;

                                                double sa = Arc2d.NormalizeAngle(v.Angle());
                                                AcArc2D ac1 = new AcArc2D(arc2.Circle, arc2.Radius, arc2.StartAngle, sa);
                                                AcArc2D ac2 = new AcArc2D(arc2.Circle, arc2.Radius, sa, arc2.EndAngle);
                                                list[j] = null;
                                                list.Add(ac1);
                                                list.Add(ac2);

                                                // The arc has already been split; the line is cut
                                                // only when the point is not at one of its ends.
                                                if (EqulPoint(pt[0], l.Start) || EqulPoint(pt[0], l.End))
                                                {
                                                    continue;
                                                }
                                                AcLine2D line1 = new AcLine2D(l.Start, pt[0]);
                                                AcLine2D line2 = new AcLine2D(pt[0], l.End);


                                                list[i] = null;
                                                list.Add(line1);
                                                list.Add(line2);



                                            }
                                        }

                                    }

                                }
                            }
                        }

                    }
                    else if (list[i] is AcArc2D)
                    {
                        // Arcs are compared only with later arcs, so each arc pair is tested once;
                        // line-arc pairs are handled from the line side.
                        AcArc2D arc1 = (AcArc2D)list[i];
                        Arc2d arc2 = new Arc2d(arc1.Center, arc1.StartAngle, arc1.EndAngle, arc1.Radius);
                        for (int j = i + 1; j < list.Count; j++)
                        {
                            if (list[j] != null && list[j] is AcArc2D)
                            {
                                AcArc2D arc3 = (AcArc2D)list[j];
                                if (list[j] != null && list[i] != null)
                                {
                                    Arc2d arc4 = new Arc2d(arc3.Center, arc3.StartAngle, arc3.EndAngle, arc3.Radius);
                                    Point2d[] pt = arc4.IntersectPoint(arc2);
                                    // As with lines, only an arc pair that meets at exactly one
                                    // point, lying on both arcs, is split.
                                    if (pt != null && pt.Length == 1)
                                    {
                                        if (arc2.Contain(pt[0]) && arc4.Contain(pt[0]))
                                        {
                                            if (EqulPoint(pt[0], arc3.StartPoint) || EqulPoint(pt[0], arc3.EndPoint))
                                            {
                                                continue;
                                            }
                                            Vector2d v = pt[0] - arc4.Circle;

                                            double sa = Arc2d.NormalizeAngle(v.Angle());
                                            AcArc2D ac1 = new AcArc2D(arc4.Circle, arc4.Radius, arc4.StartAngle, sa);
                                            AcArc2D ac2 = new AcArc2D(arc4.Circle, arc4.Radius, sa, arc4.EndAngle);

                                            list[j] = null;
                                            list.Add(ac1);
                                            list.Add(ac2);


                                            // arc3 has already been split; arc1 is cut only when
                                            // the point is away from its own ends.
                                            if (EqulPoint(pt[0], arc1.StartPoint) || EqulPoint(pt[0], arc1.EndPoint))
                                            {
                                                continue;
                                            }

                                            Vector2d v1 = pt[0] - arc2.Circle;

                                            double sa1 = Arc2d.NormalizeAngle(v1.Angle());
                                            AcArc2D ac11 = new AcArc2D(arc2.Circle, arc2.Radius, arc2.StartAngle, sa1);

                                            AcArc2D ac3 = new AcArc2D(arc2.Circle, arc2.Radius, sa1, arc2.EndAngle);

                                            list[i] = null;
                                            list.Add(ac11);
                                            list.Add(ac3);

                                        }
                                    }
                                }


                            }
                        }
                    }


                }

            }
            // Returns the same list instance, which the caller's list now shares, with nulls in
            // place of replaced entities.
            return list;
        }
        /// <summary>
        /// Collects closed loops. Each unmarked edge starts a search, and the edges of an accepted
        /// loop are marked so they start no further loop.
        /// </summary>
        internal List<GetAllZhu.LoopPoint> GetWall()
        {
            List<GetAllZhu.LoopPoint> loops = new List<GetAllZhu.LoopPoint>();
            this.Sort();
            for (int i = 0; i < Edges.Count; i++)
            {
                PointEdges point = Edges[i];
                for (int j = 0; j < point.mEdges.Count; j++)
                {
                    Edge e = point.mEdges[j];
                    // Edges marked 1 already belong to a loop, whether an earlier one or one found
                    // from another point.
                    if (e.mark != 1)
                    {

                        List<Edge> edgeList = new List<Edge>();
                        edgeList.Add(e);
                        Point2d sp = e.Spt;
                        bool wasFind = false;
                        List<Point2d> findResult = new List<Point2d>();
                        // sp is the start of e, so the search succeeds when a chain of edges ends
                        // back within the tolerance of sp.
                        this.GetNextWallEdge(e, sp, edgeList, findResult, ref wasFind);
                        // mMa is reset to 0 on every edge of every point after each search, so
                        // every search begins from the same state.
                        foreach (PointEdges item1 in this.Edges)
                        {
                            foreach (Edge edge in item1.mEdges)
                            {
                                edge.mMa = 0;
                            }
                        }
                        if (edgeList.Count >= 2)
                        {
                            if (wasFind)
                            {
                                // A line edge contributes its start point with 0; an arc edge
                                // contributes whatever ArcEdge.GetPolyPoint gives.
                                List<Snow.PolyPoint> pps = new List<Snow.PolyPoint>();
                                foreach (Edge edge in edgeList)
                                {
                                    if (edge is LineEdge)
                                    {
                                        pps.Add(new Snow.PolyPoint(edge.Spt, 0));
                                    }
                                    else if (edge is ArcEdge)
                                    {
                                        pps.Add(((ArcEdge)edge).GetPolyPoint());
                                    }
                                }

                                Polygon po = new Polygon(pps.Select(p => p.Point()).ToArray());
                                // Loops with more than 3 points must enclose an area above 10 to
                                // be accepted; loops of 3 points or fewer, such as a line closed
                                // by an arc, are accepted regardless of area.
                                if (po.Area() > 10 || po.Count <= 3)
                                {
                                    foreach (Edge edge in edgeList)
                                    {
                                        edge.mark = 1;
                                    }
                                    GetAllZhu.LoopPoint loop = GetAllZhu.LoopPoint.CreateLoopPoint(pps);
                                    loops.Add(loop);
                                    // After one loop is accepted, the rest of this point's edges
                                    // are skipped and the scan moves on to the next point.
                                    break;
                                }

                            }
                        }
                    }
                }

            }

            return loops;
        }
        /// <summary>
        /// Depth-first search. It extends list from wE's end point, reports through flag whether
        /// the chain has returned to sp, and uses pts to keep a chain from revisiting a point.
        /// </summary>
        void GetNextWallEdge(Edge wE, Point2d sp, List<Edge> list, List<Point2d> pts, ref bool flag)
        {

            for (int i = 0; i < Edges.Count; i++)
            {
                PointEdges point = Edges[i];

                // Several entries can fall within the tolerance of wE.Ept, and each of them is
                // tried in turn after a failed branch.
                if (EqulPoint(wE.Ept, point.pt))
                {
                    Edge e = point.GetNextEdges(wE);
                    // When a matching point gives no next edge, this call returns false at once
                    // without trying the remaining matching points.
                    if (e == null)
                    {
                        flag = false;
                        return;
                    }
                    // Reaching a start point that is already in the chain would form a smaller
                    // inner cycle, so this branch fails; sp itself is never added to pts, which
                    // lets the closing test below succeed.
                    if (pts.Contains(e.Ept))
                    {
                        flag = false;
                        return;
                    }

                    pts.Add(e.Spt);
                    list.Add(e);
                    if (list.Count == 0)
                    {
                        flag = false;
                        return;
                    }

                    // The chain closes when e ends within 5 units of sp on both axes.
                    if (EqulPoint(e.Ept, sp))
                    {
                        flag = true;
                        return;
                    }
                    this.GetNextWallEdge(e, sp, list, pts, ref flag);
                    if (flag)
                    {
                        return;
                    }
                    // Backtracking: the edge and point added above are removed before the next
                    // matching point is tried.
                    list.RemoveAt(list.Count - 1);
                    pts.RemoveAt(pts.Count - 1);
                }


            }
        }
        /// <summary>
        /// Orders points by X, but points whose X values lie within 5 of each other are ordered by
        /// Y; for example, (0,9) sorts before (3,2) only if 9 &lt; 2 is false, so (3,2) comes
        /// first.
        /// </summary>
        private void Sort()
        {
            Edges.Sort(delegate (PointEdges a, PointEdges b)
                {

                    if (Math.Abs(a.pt.X - b.pt.X) > 5)
                    {
                        return a.pt.X.CompareTo(b.pt.X);
                    }
                    else
                    {
                        return a.pt.Y.CompareTo(b.pt.Y);
                    }
                });
        }


    }
}
