/*
 * Turns a set of drawn lines and arcs into closed wall outlines. GetPointEdges first runs
 * DealLines, which splits overlapping collinear lines and crossing lines and arcs so that pieces
 * meet only at their ends. It then builds one PointEdges node per distinct end point and fills
 * each node's outgoing edges from the same processed list. GetWall must run afterwards: it walks
 * from unused edges through PointEdges.GetNextEdges until a path returns to its start, and turns
 * each such loop into a ZhuWall. Edge.mark persists across loops, while Edge.Tag only lasts for a
 * single walk.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilityBeam
{
    public class MyWall
    {
        /// <summary>
        /// Graph nodes, one per distinct end point. GetWall and GetCombieEdges look nodes up by
        /// point, using the 5-unit tolerance.
        /// </summary>
        public List<PointEdges> Edges;

        public MyWall()
        {
            Edges = new List<PointEdges>();
        }

        /// <summary>
        /// A point counts as present when both its X and its Y differ by less than 5 from some
        /// listed point, so the match region is a square: (0,0) matches (4,4) but not (5,0).
        /// </summary>
        private static bool isExist(List<Grand.Point2d> list, Grand.Point2d a)
        {
            foreach (var p in list)
            {
                if (Math.Abs(a.X - p.X) < 5 && Math.Abs(a.Y - p.Y) < 5)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 将端点序列排序
        /// </summary>
        private void SortEdges()
        {
            // Nodes whose X values differ by more than 5 are ordered by X, otherwise by Y, so
            // GetWall starts its walks from the left-most, then lowest, end points.
            Edges.Sort((a, b) =>
            {
                if (Math.Abs(a.Point.X - b.Point.X) > 5.0)
                    return a.Point.X.CompareTo(b.Point.X);
                else
                    return a.Point.Y.CompareTo(b.Point.Y);
            }
            );
        }

        /// <summary>
        /// Must run before GetWall. Edges is only ever appended to, so a second call adds a second
        /// set of nodes.
        /// </summary>
        public void GetPointEdges(List<Entity> list)
        {
            // DealLines rewrites list in place; replaced entities leave null slots, which the loop
            // below skips.
            list = DealLines(list);

            List<Point2d> pts = new List<Point2d>();
            foreach (var e in list)
            {
                if (e == null)
                    continue;

                PointEdges A = null, B = null;
                if (e is AcLine2D)
                {
                    // Each line end becomes a node unless a node already lies within tolerance of
                    // it.
                    if ((pts == null || pts.Count == 0) || !isExist(pts, (e as AcLine2D).Start))
                    {
                        pts.Add((e as AcLine2D).Start);
                        A = new PointEdges((e as AcLine2D).Start);
                    }
                    if ((pts == null || pts.Count == 0) || !isExist(pts, (e as AcLine2D).End))
                    {
                        pts.Add((e as AcLine2D).End);
                        B = new PointEdges((e as AcLine2D).End);
                    }
                }
                else if (e is AcArc2D)
                {
                    // Only an arc's start point becomes a node here, so an arc's end is a node
                    // only when it coincides with a line end or another arc's start.
                    if (isExist(pts, (e as AcArc2D).StartPoint))
                    {
                        continue;
                    }
                    pts.Add((e as AcArc2D).StartPoint);
                    A = new PointEdges((e as AcArc2D).StartPoint);
                }

                if (A != null)
                {
                    // Each new node gathers its edges from the whole processed list, not only from
                    // e.
                    A.GetPointEdges(list);
                    Edges.Add(A);
                }
                if (B != null)
                {
                    B.GetPointEdges(list);
                    Edges.Add(B);
                }
            }
        }

        /// <summary>
        /// Accepts pt only if it lies inside both segments' bounding boxes widened by 1 unit.
        /// Crossings of the extended lines beyond either segment are therefore ignored, while
        /// points just past an end still count.
        /// </summary>
        private bool FenXian2XianPTXiangJiao(AcLine2D a1, AcLine2D a2, Point2d pt)
        {
            if (pt.X < Math.Min(a2.Start.X, a2.End.X) - 1 || pt.X > Math.Max(a2.Start.X, a2.End.X) + 1 ||
                pt.Y < Math.Min(a2.Start.Y, a2.End.Y) - 1 || pt.Y > Math.Max(a2.Start.Y, a2.End.Y) + 1 ||

                pt.X < Math.Min(a1.Start.X, a1.End.X) - 1 || pt.X > Math.Max(a1.Start.X, a1.End.X) + 1 ||
                pt.Y < Math.Min(a1.Start.Y, a1.End.Y) - 1 || pt.Y > Math.Max(a1.Start.Y, a1.End.Y) + 1
                )
                return false;

            return true;
        }

        /// <summary>
        /// Same 5-unit square tolerance as isExist. It decides whether a split point falls on an
        /// existing end and whether a walk has returned to its start.
        /// </summary>
        private bool isSame(Point2d a, Point2d b)
        {
            if (Math.Abs(a.X - b.X) < 5 && Math.Abs(a.Y - b.Y) < 5)
                return true;
            else
                return false;
        }

        private void LinesIntersectDeal(ref AcLine2D a1, ref AcLine2D a2, List<Entity> list)
        {
            Line2d l1 = new Line2d(a1.Start, a1.End);
            Line2d l2 = new Line2d(a2.Start, a2.End);

            var p = l1.Intersect(l2);

            if (p == null)
                return;

            Point2d pt = p.Value;
            if (pt.X < Math.Min(a2.Start.X, a2.End.X) || pt.X > Math.Max(a2.Start.X, a2.End.X) ||
                pt.Y < Math.Min(a2.Start.Y, a2.End.Y) || pt.Y > Math.Max(a2.Start.Y, a2.End.Y) ||
                pt.X < Math.Min(a1.Start.X, a1.End.X) || pt.X > Math.Max(a1.Start.X, a1.End.X) ||
                pt.Y < Math.Min(a1.Start.Y, a1.End.Y) || pt.Y > Math.Max(a1.Start.Y, a1.End.Y))
            {
                return;
            }

            if(isSame(p.Value, a2.Start) || isSame(p.Value, a2.End))
            {
                return;
            }

            AcLine2D ll1 = new AcLine2D(a2.Start, p.Value);
            AcLine2D ll2 = new AcLine2D(p.Value, a2.End);

            a2 = null;

            list.Add(ll1);
            list.Add(ll2);

            if (isSame(p.Value, a1.Start) || isSame(p.Value, a1.End))
            {
                return;
            }

            AcLine2D l11 = new AcLine2D(a1.Start, p.Value);
            AcLine2D l22 = new AcLine2D(p.Value, a1.End);

            a1 = null;

            list.Add(l11);
            list.Add(l22);
        }

        /// <summary>
        /// Makes lines and arcs meet only at end points and returns the same list. Each replaced
        /// entity is set to null and its pieces are appended. Because the loop bound re-reads
        /// list.Count, appended pieces are themselves checked against everything later.
        /// </summary>
        public List<Entity> DealLines(List<Entity> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                    continue;

                if (list[i] is AcLine2D)
                {
                    AcLine2D L1 = (AcLine2D)list[i];

                    Line2d l1 = new Line2d(L1.Start, L1.End);

                    for (int j = 0; j < list.Count; j++)
                    {
                        if (i == j)
                            continue;

                        if (list[j] == null)
                            continue;

                        if(list[j] is AcLine2D)
                        {
                            AcLine2D L2 = (AcLine2D)list[j];

                            // Once list[i] has been replaced, this skips the remaining partners of
                            // the old L1; its pieces are handled when the outer loop reaches them.
                            if (list[j] == null || L2 == null || L1 == null || list[i] == null)
                                 continue;

                            Line2d l2 = new Line2d(L2.Start, L2.End);

                            // isLine is true when the two directions are nearly parallel and
                            // L2.Start is less than 1 unit off L1's line, measured along L1's
                            // rotated direction.
                            bool isLine = (Math.Abs(l1.Vector * l2.Vector.Rotate90()) < 1e-2 &&
                                                Math.Abs((L2.Start - L1.Start) * l1.Vector.Rotate90()) < 1);

                            // Flips L2 to run the same way as L1, so that d2 comes before d3 along
                            // L1. The flip is written into the stored line even when the lines are
                            // not collinear.
                            if (l1.Vector * l2.Vector < 0)
                            {
                                var pt = L2.Start;
                                L2.Start = L2.End;
                                L2.End = pt;
                            }

                            // Positions along L1 measured from L1.Start: d1 is L1's far end, and
                            // d2 and d3 are L2's ends. For example, L1 (0,0)-(10,0) with L2
                            // (-5,0)-(5,0) gives d2 < 0 < d3 < d1, so the first case produces
                            // (-5,0)-(0,0), (0,0)-(5,0) and (5,0)-(10,0).
                            double d1 = (L1.End - L1.Start) * l1.Vector;
                            double d2 = (L2.Start - L1.Start) * l1.Vector;
                            double d3 = (L2.End - L1.Start) * l1.Vector;

                            // L2 overlaps L1 across L1.Start. The 1-unit margins keep
                            // near-coincident ends out of this case. An L2 spanning both ends of
                            // L1 fits none of the three cases; it reaches the third case only in
                            // the pass with the roles reversed.
                            if (d2 < -1 && d3 > 1 && d3 < d1 - 1 && (isLine))
                            {
                                var A = new AcLine2D(L2.Start, L1.Start);
                                var B = new AcLine2D(L1.Start, L2.End);
                                var C = new AcLine2D(L2.End, L1.End);

                                list[i] = null;
                                list[j] = null;

                                list.Add(A);
                                list.Add(B);
                                list.Add(C);
                            }
                            else if(d2 > 1 && d2 < d1 - 1 && d3 > d1 + 1 && (isLine))
                            {
                                // L2 overlaps L1 across L1.End, so the pieces meet at L2.Start and
                                // L1.End.
                                var A = new AcLine2D(L1.Start, L2.Start);
                                var B = new AcLine2D(L2.Start, L1.End);
                                var C = new AcLine2D(L1.End, L2.End);

                                list[i] = null;
                                list[j] = null;

                                list.Add(A);
                                list.Add(B);
                                list.Add(C);
                            }
                            else if (d2 > -1 && d3 < d1 + 1 && (isLine))
                            {
                                // L2 lies within L1: L2 is dropped and L1 is split at L2's ends.
                                list[j] = null;
                                // A piece is added only for a gap of over 1 unit. When L2 matches
                                // L1 at both ends within that margin, L1 is kept and only the
                                // duplicate L2 is removed.
                                if (d2 > 1)
                                    list.Add(new AcLine2D(L1.Start, L2.Start));
                                if (d3 < d1 - 1)
                                    list.Add(new AcLine2D(L2.End, L1.End));
                                if (d2 > 1 || d3 < d1 - 1)
                                {
                                    list[i] = null;
                                    list.Add(new AcLine2D(L2.Start, L2.End));
                                }
                            }



                            // Crossing lines: L2 is split at the crossing unless the point is
                            // within 5 of one of its ends, and L1 likewise afterwards. For a
                            // T-junction such as L1 (0,0)-(10,0) with L2 (5,0)-(5,5), this pass
                            // stops at L2.Start, so L1 can only be split at (5,0) in the pass
                            // where the roles are swapped.
                            if (l1.isIntersect(l2))
                            {
                                var p = l1.Intersect(l2);
                                if(p == null)
                                    continue;

                                if (!FenXian2XianPTXiangJiao(L1, L2, p.Value))
                                {
                                    continue;
                                }

                                if (isSame(p.Value, L2.Start) || isSame(p.Value, L2.End))
                                {
                                    continue;
                                }

                                AcLine2D ll1 = new AcLine2D(L2.Start, p.Value);
                                AcLine2D ll2 = new AcLine2D(p.Value, L2.End);

                                list[j] = null;

                                list.Add(ll1);
                                list.Add(ll2);

                                if (isSame(p.Value, L1.Start) || isSame(p.Value, L1.End))
                                {
                                    continue;
                                }

                                AcLine2D l11 = new AcLine2D(L1.Start, p.Value);
                                AcLine2D l22 = new AcLine2D(p.Value, L1.End);

                                list[i] = null;

                                list.Add(l11);
                                list.Add(l22);
                            }
                        }
                        else if(list[j] is AcArc2D)
                        {
                            AcArc2D A = (AcArc2D)list[j];
                            if (list[j] == null || A == null || L1 == null || list[i] == null)
                                continue;

                            // Arc2d takes the angles before the radius, whereas the AcArc2D
                            // constructor below takes the radius before the angles.
                            Arc2d arc = new Arc2d(A.Center, A.StartAngle, A.EndAngle, A.Radius);

                            var pts = arc.IntersectPoint(l1);

                            if (pts == null)
                                continue;

                            // Only a one-point result splits anything; results of any other length
                            // leave both entities as they are.
                            if(pts.Length == 1)
                            {
                                // Unlike the line-line case, this bounding-box test has no 1-unit
                                // margin.
                                if (pts[0].X < Math.Min(L1.Start.X, L1.End.X) || pts[0].X > Math.Max(L1.Start.X, L1.End.X) ||
                                pts[0].Y < Math.Min(L1.Start.Y, L1.End.Y) || pts[0].Y > Math.Max(L1.Start.Y, L1.End.Y))
                                    continue;

                                if (!arc.Contain(pts[0]))
                                    continue;

                                if (isSame(pts[0], A.StartPoint) || isSame(pts[0], A.EndPoint))
                                    continue;

                                // The split angle is the direction of the hit point from the
                                // centre, passed through NormalizeAngle. The arc becomes two arcs,
                                // from StartAngle to j1 and from j1 to EndAngle.
                                var v = pts[0] - arc.Circle;
                                double j1 = Arc2d.NormalizeAngle(v.Angle());

                                AcArc2D arc1 = new AcArc2D(arc.Circle, arc.Radius, arc.StartAngle,j1);
                                AcArc2D arc2 = new AcArc2D(arc.Circle, arc.Radius, j1,arc.EndAngle);

                                list[j] = null;
                                list.Add(arc1);
                                list.Add(arc2);
                                
                                // As with lines, L1 is left whole when the hit lies within 5 of
                                // one of its ends; the arc has already been split.
                                if (isSame(pts[0], L1.Start) || isSame(pts[0], L1.End))
                                    continue;

                                AcLine2D l11 = new AcLine2D(L1.Start, pts[0]);
                                AcLine2D l22 = new AcLine2D(pts[0], L1.End);

                                list[i] = null;

                                list.Add(l11);
                                list.Add(l22);
                            }
                        }
                    }


                }
                else if(list[i] is AcArc2D)
                {
                    AcArc2D A = (AcArc2D)list[i];

                    Arc2d l1 = new Arc2d(A.Center, A.StartAngle, A.EndAngle, A.Radius);

                    // Each arc pair is visited once, because j starts at i + 1. Only arcs are
                    // paired here; line-arc pairs are handled from the line side above.
                    for (int j = i + 1; j < list.Count; j++)
                    {
                        if (list[j] == null || !(list[j] is AcArc2D))
                            continue;

                        AcArc2D AA = (AcArc2D)list[j];

                        if (list[j] == null || AA == null || A == null || list[i] == null)
                            continue;

                        Arc2d l2 = new Arc2d(AA.Center, AA.StartAngle, AA.EndAngle, AA.Radius);

                        var pts = l2.IntersectPoint(l1);

                        if (pts == null)
                            continue;

                        // Both arcs must contain the point and it must not sit on their ends. The
                        // arc at j is split first; the arc at i is split only if the point is not
                        // near one of its own ends.
                        if (pts.Length == 1)
                        {
                            if (!l1.Contain(pts[0]))
                                continue;

                            if (!l2.Contain(pts[0]))
                                continue;

                            if (isSame(pts[0], AA.StartPoint) || isSame(pts[0], AA.EndPoint))
                                continue;

                            var v = pts[0] - l2.Circle;
                            double j1 = Arc2d.NormalizeAngle(v.Angle());

                            AcArc2D arc1 = new AcArc2D(l2.Circle, l2.Radius, l2.StartAngle, j1);
                            AcArc2D arc2 = new AcArc2D(l2.Circle, l2.Radius, j1, l2.EndAngle);

                            list[j] = null;
                            list.Add(arc1);
                            list.Add(arc2);

                            if (isSame(pts[0], A.StartPoint) || isSame(pts[0], A.EndPoint))
                                continue;

                            j1 = Arc2d.NormalizeAngle((pts[0] - l1.Circle).Angle());

                            AcArc2D arc11 = new AcArc2D(l1.Circle, l1.Radius, l1.StartAngle, j1);
                            AcArc2D arc22 = new AcArc2D(l1.Circle, l1.Radius, j1, l1.EndAngle);

                            list[i] = null;

                            list.Add(arc11);
                            list.Add(arc22);
                        }
                    }
                }
                
            }

            // The returned list still holds null slots; both callers skip them.
            return list;
        }

        /// <summary>
        /// Needs GetPointEdges first. Every unmarked edge of every node, in sorted node order, is
        /// tried as the first edge of a loop. After the first wall found from a node, the break
        /// moves on to the next node, so at most one wall starts at each node.
        /// </summary>
        public void GetWall(List<ZhuWall> eList)
        {
            SortEdges();

            int nWalls = 1;


            for (int i = 0; i < Edges.Count; i++)
            {
                PointEdges pEdges = Edges[i];

                for (int j = 0; j < pEdges.mEdges.Count; j++)
                {
                    Edge mEdge = pEdges.mEdges[j];
                    if (mEdge.mark == 1)
                        continue;

                    List<Edge> combie = new List<Edge>();

                    combie.Add(mEdge);
                    Point2d pt = mEdge.StartPoint;

                    //闭合
                    bool isCB = false;
                    List<Point2d> pts = new List<Point2d>();

                    // isCB comes back true only if the walk reached an edge ending within 5 of pt;
                    // in that case combie holds the loop's edges in walking order.
                    GetCombieEdges(mEdge, pt, combie,pts, ref isCB);

                    // Clears the Tags that GetNextEdges set during this walk, so the next attempt
                    // can use those edges again; only mark survives between attempts.
                    foreach(var c in Edges)
                    {
                        foreach(var e in c.mEdges)
                            e.Tag = 0;
                    }

                    if (combie.Count >= 2 && isCB)
                    {
                        List<PolyPoint> ps = new List<PolyPoint>();

                        foreach (var c in combie)
                        {
                            // Each edge contributes its start point: lines with 0 as the second
                            // PolyPoint argument, and arcs through GetPolyPoint.
                            if (c is LineEdge)
                                ps.Add(new PolyPoint(c.StartPoint, 0));
                            else if (c is ArcEdge)
                            {
                                ps.Add((c as ArcEdge).GetPolyPoint());
                            }
                        }

                        Polygon pg = new Polygon(ps.Select(F => F.Point()).ToArray());

                        // Loops with a negative Area() are dropped without marking their edges, so
                        // those edges can still join a later loop.
                        if (pg.Area() < 0)
                            continue;

                        foreach (var c in combie)
                            c.mark = 1;

                        eList.Add(new ZhuWall(ps.Select(F => F.To2d()).ToList(), combie.Count == 2));

                        nWalls++;
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// Depth-first walk that appends the edge chosen by GetNextEdges at the node where EDGE
        /// ends. It stops with isCB true when an edge ends within 5 of pt, and with isCB false when
        /// no edge is available or the next edge would end at an already recorded start point.
        /// Edges appended on a failed path are not removed, so list is meaningful only when isCB is
        /// true.
        /// </summary>
        private void GetCombieEdges(Edge EDGE, Point2d pt, List<Edge> list,List<Point2d> pts, ref bool isCB)
        {
            for (int i = 0; i < Edges.Count; i++)
            {
                PointEdges pEdges = Edges[i];

                if (!isSame(EDGE.EndPoint, pEdges.Point))
                    continue;

                // GetNextEdges tags the returned edge, so it cannot be handed out again during
                // this walk.
                Edge nE = pEdges.GetNextEdges(EDGE);

                if (nE == null)
                {
                    isCB = false;
                    return;
                }

                // pts.Contains uses Point2d's own equality rather than the isSame tolerance.
                if (pts.Contains(nE.EndPoint))
                {
                    isCB = false;
                    return;
                }

                pts.Add(nE.StartPoint);
                list.Add(nE);

                if (list.Count == 0)
                {
                    isCB = false;
                    return;
                }

                if(isSame(nE.EndPoint, pt))
                {
                    isCB = true;
                    return;
                }

                GetCombieEdges(nE, pt, list,pts, ref isCB);

                if(isCB)
                    return;
            }
        }
    }
}
