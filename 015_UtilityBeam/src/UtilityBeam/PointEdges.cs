/*
 * Represents one graph node: a point and the edges that leave it, each stored so that it starts at
 * that point. GetPointEdges fills mEdges from the processed entity list. During loop walks,
 * GetNextEdges picks which edge continues a path that arrives here, respecting the mark and Tag
 * flags that the wall builder sets and clears.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;

namespace UtilityBeam
{
    public class PointEdges
    {
        public Point2d Point;
        /// <summary>
        /// Outgoing edges. As GetPointEdges adds them, each starts at Point, and none ends within 5
        /// units of Point or of another edge's end.
        /// </summary>
        public List<Edge> mEdges;


        public PointEdges(Point2d p)
        {
            mEdges = new List<Edge>();
            Point = p;
        }

        /// <summary>
        /// Rejects an end point within 5 of the node itself, which would make a zero-length edge,
        /// or within 5 of an existing edge's end. As a result, a second line or arc between the
        /// same two nodes is dropped.
        /// </summary>
        private bool IsExist(Point2d a)
        {
            if (isSame(Point, a))
                return true;

            foreach(var e in mEdges)
            {
                if (isSame(e.EndPoint, a))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses the edge to follow after wE arrives here; u is wE's unit chord direction. It
        /// skips marked edges, edges already tagged in this walk, a line pointing straight back
        /// along wE (u + w near zero), and an arc with wE's angles in either order. The remaining
        /// edges are split by the sign of a side value against u. Within each group the smallest u
        /// * w wins, and the first group is preferred.
        /// </summary>
        public Edge GetNextEdges(Edge wE)
        {
            Vector2d v = wE.EndPoint - wE.StartPoint;
            Vector2d u = v.Normal();

            double a = 2, b = 2;
            Edge e1 = null, e2 = null;

            for (int i = 0; i < mEdges.Count; i++)
            {
                Edge e = mEdges[i];
                if (e.mark == 1)
                    continue;

                if (e.Tag == 1)
                    continue;

                v = e.EndPoint - e.StartPoint;
                Vector2d w = v.Normal();

                if (e is LineEdge)
                {
                    v = u + w;
                    if (v.Length() < 1e-2)
                        continue;
                }
                else if (e is ArcEdge && wE is ArcEdge && (((e as ArcEdge).Arc.StartAngle == (wE as ArcEdge).Arc.StartAngle &&
                    (e as ArcEdge).Arc.EndAngle == (wE as ArcEdge).Arc.EndAngle) ||
                    ((e as ArcEdge).Arc.StartAngle == (wE as ArcEdge).Arc.EndAngle &&
                    (e as ArcEdge).Arc.EndAngle == (wE as ArcEdge).Arc.StartAngle)))
                {
                    continue;
                }

                double tempa = 0;

                if (e is LineEdge)
                {
                    tempa = u % w;
                }
                else if (e is ArcEdge)
                {
                    ArcEdge A = e as ArcEdge;
                    // For an arc, the side test uses the direction from its start point to the
                    // centre, rotated by -90 degrees, instead of its chord.
                    v = A.Arc.Circle - A.Arc.StartPoint;

                    var ntemp = u;
                    v = v.Rotate(-Math.PI / 2);
                    tempa = ntemp % v.Normal();
                }

                // The -0.0001 margin puts edges exactly in line with u into the first group.
                if (tempa > -0.0001)
                {
                    double d1 = u * w;
                    if (d1 < a)
                    {
                        a = d1;
                        e1 = e;
                    }

                }
                else
                {
                    double d2 = u * w;
                    if (d2 < b)
                    {
                        b = d2;
                        e2 = e;
                    }
                }
            }


            Edge rE = e1 == null ? e2 : e1;

            // The tag stops this edge from being returned again until GetWall clears all tags
            // after the walk.
            if(rE != null)
                rE.Tag = 1;

            return rE;
        }

        private void IntersectDeal(AcLine2D a1, AcArc2D a2, List<Entity> list)
        {
            Line2d l1 = new Line2d(a1.Start, a1.End);
            Arc2d l2 = new Arc2d(a2.Center, a2.StartAngle, a2.EndAngle, a2.Radius);

            var pts = l2.IntersectPoint(l1);

            if (pts == null)
                return;


            Bound2d b = new Bound2d(a1.Start, a1.End);
            List<Point2d> p1 = new List<Point2d>();

            for (int i = 0; i < pts.Length; i++)
            {
                if (b.Contain(pts[i]))
                {
                    p1.Add(pts[i]);
                }
            }
        }

        private bool isSame(Point2d a, Point2d b)
        {
            if (Math.Abs(a.X - b.X) < 5 && Math.Abs(a.Y - b.Y) < 5)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Adds an edge for every line or arc with an end within 5 of Point, oriented to start at
        /// Point. Null slots are skipped. An entity whose start matches is never tested at its end.
        /// </summary>
        public void GetPointEdges(List<Entity> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                    continue;

                if (list[i] is AcLine2D)
                {
                    if (isSame((list[i] as AcLine2D).Start, Point))
                    {
                        // The edge starts at Point itself rather than at the line's own end, so
                        // all edges of a node share the same start coordinates.
                        var E = new LineEdge(Point, (list[i] as AcLine2D).End);
                        if(!IsExist(E.EndPoint))
                            mEdges.Add(E);
                    }
                    else if(isSame((list[i] as AcLine2D).End, Point))
                    {
                        var E = new LineEdge(Point, (list[i] as AcLine2D).Start);
                        if (!IsExist(E.EndPoint))
                            mEdges.Add(E);
                    }
                }
                else if (list[i] is AcArc2D)
                {
                    if (isSame((list[i] as AcArc2D).StartPoint, Point))
                    {
                        var E = new Arc2d((list[i] as AcArc2D).Center, (list[i] as AcArc2D).StartAngle, (list[i] as AcArc2D).EndAngle, (list[i] as AcArc2D).Radius);
                        var E1 = new ArcEdge(E);
                        if (!IsExist(E1.EndPoint))
                            mEdges.Add(E1);
                    }
                    else if (isSame((list[i] as AcArc2D).EndPoint, Point))
                    {
                        // An arc touching Point at its end gets its start and end angles swapped
                        // so that the edge leaves from Point, and clock is set to 1 on it.
                        var E = new Arc2d((list[i] as AcArc2D).Center, (list[i] as AcArc2D).EndAngle, (list[i] as AcArc2D).StartAngle, (list[i] as AcArc2D).Radius);
                        var E1 = new ArcEdge(E);
                        E1.clock = 1;
                        if (!IsExist(E1.EndPoint))
                            mEdges.Add(E1);
                    }
                }
            }
        }
    }
}
