/*
 * Builds a polyline offset by a distance len from an open chain of points, where each point's C
 * marks the segment it starts as straight (zero) or as an arc with that bulge (nonzero). The
 * points become one edge per consecutive pair each time mEdges is read. GetInSidePoints or
 * GetInSidePoints2 then walks adjacent edge pairs: lines move along N, arcs change radius by len,
 * and the point where the two offset curves meet is appended. Each arc's start point has its bulge
 * rewritten through GetBudge once its new end is known, so the result keeps one point per input
 * point, with arcs re-bulged for their new radius.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;

namespace PillarProject
{
    class OffsetPoints
    {
        /// <summary>
        /// Input vertices in order; ToList copies them at construction, so later changes to the
        /// caller's list are not seen.
        /// </summary>
        List<PolyPoint> mPts;
        /// <summary>
        /// Rebuilt from mPts on every read, so each access yields new Edge objects and costs a pass
        /// over all points; the offset methods read it many times per call.
        /// </summary>
        List<Edge> mEdges { get { return GetEdges(); } }

        internal OffsetPoints(IList<PolyPoint> pts)
        {
            mPts = pts.ToList();
        }

        /// <summary>
        /// Makes one edge per consecutive pair, so n points give n − 1 edges and the chain is never
        /// closed; one or zero points give an empty list. The start point's C picks the kind: zero
        /// gives a LineEdge, anything else an ArcEdge built from that bulge.
        /// </summary>
        List<Edge> GetEdges()
        {
            List<Edge> es = new List<Edge>();

            for (int i = 0; i < mPts.Count - 1; i++)
            {
                if (mPts[i].C == 0)
                    es.Add(new LineEdge(mPts[i], mPts[i + 1]));
                else
                    es.Add(new ArcEdge(mPts[i], mPts[i + 1]));
            }
            return es;
        }

        //计算凸度
        public static double GetBudge(Point2d p1, Point2d p2, Point2d cen, bool Clock)
        {
            // Turns the sweep from p1 to p2 about cen into a bulge tan(sweep/4). The
            // counterclockwise difference a2 − a1 is used directly; for Clock the clockwise sweep
            // is the rest of the full turn. The result is not signed by direction here, so callers
            // negate it for clockwise arcs. Example: p1 at angle 0 and p2 at π/2 give tan(π/8) ≈
            // 0.414 counterclockwise and tan(3π/8) ≈ 2.414 with Clock.
            double a1, a2, ang;
            Vector2d v1 = p1 - cen;
            a1 = Arc2d.NormalizeAngle(v1.Angle());
            Vector2d v2 = p2 - cen;
            a2 = Arc2d.NormalizeAngle(v2.Angle());

            ang = a2 - a1;

            // A negative difference is wrapped by one turn; example: a1 = 3π/2 and a2 = π/2 give
            // −π, which becomes π.
            if (ang < 0)
                ang = ang + 2 * Math.PI;

            if (!Clock)
                return Math.Tan(ang / 4);
            else
                return Math.Tan((2 * Math.PI - ang) / 4);
        }

        /// <summary>
        /// Fields shared by both edge kinds: the original start and end vertices and the offset
        /// direction N, which only LineEdge assigns; arcs are offset through their radius instead.
        /// </summary>
        public class Edge
        {
            public PolyPoint sp;
            public PolyPoint ep;
            public Vector2d N;
        }

        public class LineEdge : Edge
        {
            public LineEdge(PolyPoint p1, PolyPoint p2)
            {
                sp = p1;
                ep = p2;
                // N is the edge direction turned a quarter turn; every caller offsets a line by
                // adding N * len to both ends, so each line moves to the same side relative to its
                // own direction.
                N = (ep - sp).Normal().Rotate90();
            }

            /// <summary>
            /// Offsets this edge and the following edge e along their own N and appends the
            /// crossing of the two infinite offset lines as the new corner, with no bulge. With
            /// unit N and perpendicular edges, the new corner lies len from each original line, so
            /// len·√2 from the old corner.
            /// </summary>
            public void GetInterWithLine(LineEdge e, double len, List<PolyPoint> pList)
            {
                Point2d spt, ept;
                Point2d esp, eep;
                spt = sp.Point() + N * len;
                ept = ep.Point() + N * len;

                esp = e.sp.Point() + e.N * len;
                eep = e.ep.Point() + e.N * len;

                Point2d p = new Line2d(spt, ept).IntersectPoint(new Line2d(esp, eep));
                pList.Add(new PolyPoint(p));
            }
            /// <summary>
            /// Corner from this line to the following arc: the offset line is crossed with the
            /// arc's circle grown by len when clockwise or shrunk by len otherwise. The appended
            /// point starts the arc, so its bulge stays unset until the next corner or the final
            /// step rewrites it.
            /// </summary>
            public void GetInterWithArc(ArcEdge e2, double len, List<PolyPoint> pList)
            {
                Point2d spt, ept;
                spt = sp.Point() + N * len;
                ept = ep.Point() + N * len;

                ArcEdge ege = e2;
                Circle2d cc;
                if (ege.Clock)
                    cc = new Circle2d(ege.arc.Circle, ege.arc.Radius + len);
                else
                    cc = new Circle2d(ege.arc.Circle, ege.arc.Radius - len);
                // Each of the three hit counts handled below appends exactly one point, which
                // keeps the list in step with the edge index.
                Point2d[] ps = cc.IntersectPoint(new Line2d(spt, ept));
                // With no intersection the shared vertex is moved along the radius onto the offset
                // circle, so pList keeps one point per edge.
                if (ps.Length == 0)
                    pList.Add(new PolyPoint(ege.OffsetOnto(e2.sp.Point(), len)));
                if (ps.Length == 1)
                    pList.Add(new PolyPoint(ps[0]));

                // Both hits lie on the same circle, so their radius vectors have equal length and
                // the larger dot product with the vector to the shared vertex picks the hit closer
                // in direction to it. Example with centre at the origin and vertex (5,0): hits
                // (4,3) and (−4,3) give 20 and −20, so ps[0] is kept; equal products keep ps[1].
                if (ps.Length == 2)
                {
                    Vector2d v1 = ps[0] - ege.arc.Circle;
                    Vector2d v2 = ps[1] - ege.arc.Circle;
                    Vector2d v0 = e2.sp.Point() - ege.arc.Circle;
                    double p1 = v0 * v1;
                    double p2 = v0 * v2;
                    if (p1 > p2)
                        pList.Add(new PolyPoint(ps[0]));
                    else
                        pList.Add(new PolyPoint(ps[1]));
                }
            }
        }

        /// <summary>
        /// Arc from sp to ep with bulge sp.C; a negative bulge marks it clockwise. Offsetting adds
        /// len to the radius of a clockwise arc and subtracts it otherwise.
        /// </summary>
        public class ArcEdge : Edge
        {
            public Arc2d arc;
            public bool Clock = false;
            public ArcEdge(PolyPoint p1, PolyPoint p2)
            {
                sp = p1;
                ep = p2;

                if (p1.C < 0)
                    Clock = true;

                // When CreatorArc gives null, the arc field keeps its default value, and every
                // later use of arc reads that value.
                Arc2d? arc2d = Arc2d.CreatorArc(p1.Point(), p2.Point(), p1.C);
                if (arc2d != null)
                    arc = (Arc2d)arc2d;
            }

            /// <summary>pt moved along the radius onto this arc offset by len (clockwise arcs grow by len).</summary>
            public Point2d OffsetOnto(Point2d pt, double len)
            {
                return arc.Circle + (pt - arc.Circle).Normal() * (Clock ? arc.Radius + len : arc.Radius - len);
            }

            /// <summary>
            /// Corner from this arc to the following line e2: the crossing of e2's offset line with
            /// this arc's offset circle becomes the arc's new end. The hit is chosen and appended
            /// as in LineEdge.GetInterWithArc, with e2.sp as the shared vertex.
            /// </summary>
            public void GetInterWithLine(LineEdge e2, double len, List<PolyPoint> pList)
            {
                Point2d spt, ept;
                spt = e2.sp.Point() + e2.N * len;
                ept = e2.ep.Point() + e2.N * len;

                ArcEdge ege = this;
                Circle2d cc;
                if (ege.Clock)
                    cc = new Circle2d(ege.arc.Circle, ege.arc.Radius + len);
                else
                    cc = new Circle2d(ege.arc.Circle, ege.arc.Radius - len);
                Point2d[] ps = cc.IntersectPoint(new Line2d(spt, ept));

                if (ps.Length == 0)
                    pList.Add(new PolyPoint(ege.OffsetOnto(e2.sp.Point(), len)));
                if (ps.Length == 1)
                    pList.Add(new PolyPoint(ps[0]));

                if (ps.Length == 2)
                {
                    Vector2d v1 = ps[0] - ege.arc.Circle;
                    Vector2d v2 = ps[1] - ege.arc.Circle;
                    Vector2d v0 = e2.sp.Point() - ege.arc.Circle;
                    double p1 = v0 * v1;
                    double p2 = v0 * v2;
                    if (p1 > p2)
                        pList.Add(new PolyPoint(ps[0]));
                    else
                        pList.Add(new PolyPoint(ps[1]));
                }


                //交点处修改凸度值
                {
                    // pList[i − 1] is the offset start of this arc, added at the previous corner
                    // or as the first point, and pList[i] is the end just added. Two entries
                    // always exist because the first point is added before any corner. The bulge
                    // is recomputed about the arc's centre and made negative for clockwise;
                    // example: a clockwise sweep from π/2 to 0 gives tan(π/8) ≈ 0.414, stored as
                    // −0.414.
                    int i = pList.Count - 1;
                    Point2d p1, p2; double budge;
                    p1 = pList[i - 1].Point();
                    p2 = pList[i].Point();
                    budge = GetBudge(p1, p2, ege.arc.Circle, ege.Clock);
                    if (ege.Clock)
                        budge = -budge;
                    pList[i - 1] = (new PolyPoint(p1, budge));
                }
            }

            /// <summary>
            /// Corner between two arcs: the two offset circles are intersected. The hit nearest the
            /// shared vertex e2.sp is judged about the second arc's centre, and with no hit that
            /// vertex is moved onto the second arc's offset circle. The bulge written back belongs
            /// to this first arc.
            /// </summary>
            public void GetInterWithArc(ArcEdge e2, double len, List<PolyPoint> pList)
            {
                ArcEdge ege = this;
                ArcEdge ege2 = e2;
                Circle2d c1;
                if (ege.Clock)
                    c1 = new Circle2d(ege.arc.Circle, ege.arc.Radius + len);
                else
                    c1 = new Circle2d(ege.arc.Circle, ege.arc.Radius - len);

                Circle2d c2;
                if (ege2.Clock)
                    c2 = new Circle2d(ege2.arc.Circle, ege2.arc.Radius + len);
                else
                    c2 = new Circle2d(ege2.arc.Circle, ege2.arc.Radius - len);
                                Point2d[] ps = c1.IntersectPoint(c2);

                if (ps.Length == 0)
                    pList.Add(new PolyPoint(ege2.OffsetOnto(e2.sp.Point(), len)));
                if (ps.Length == 1)
                    pList.Add(new PolyPoint(ps[0]));

                if (ps.Length == 2)
                {
                    Vector2d v1 = ps[0] - ege2.arc.Circle;
                    Vector2d v2 = ps[1] - ege2.arc.Circle;
                    Vector2d v0 = e2.sp.Point() - ege2.arc.Circle;
                    double p1 = v0 * v1;
                    double p2 = v0 * v2;
                    if (p1 > p2)
                        pList.Add(new PolyPoint(ps[0]));
                    else
                        pList.Add(new PolyPoint(ps[1]));
                }


                //交点处修改凸度值
                {
                    int i = pList.Count - 1;
                    Point2d p1, p2; double budge;
                    p1 = pList[i - 1].Point();
                    p2 = pList[i].Point();
                    budge = GetBudge(p1, p2, ege.arc.Circle, ege.Clock);
                    if (ege.Clock)
                        budge = -budge;
                    pList[i - 1] = (new PolyPoint(p1, budge));
                }
            }
        }

        /// <summary>
        /// Offsets the whole chain by len and returns one point per input point, or null when there
        /// are no edges. After step i the list holds i + 1 points, pList[k] being the offset start
        /// of edge k; the corner methods rely on this to reach the previous point. The four kind
        /// checks exclude each other, so each corner calls exactly one method.
        /// </summary>
        public List<PolyPoint> GetInSidePoints(int len)
        {
            if (mEdges.Count == 0)
                return null;
            List<PolyPoint> pList = new List<PolyPoint>();
            for (int i = 0; i < mEdges.Count; i++)
            {
                // The first point is the start of the first edge moved along that edge's N, or
                // along the radius for an arc. No corner exists before it.
                if (i == 0)
                {
                    Point2d p = mEdges[0].sp.Point() + mEdges[0].N * len;
                    ArcEdge a0 = mEdges[0] as ArcEdge;
                    if (a0 != null)
                        p = a0.OffsetOnto(a0.sp.Point(), len);
                    pList.Add(new PolyPoint(p));
                }
                else
                {
                    Edge e1, e2;
                    e1 = mEdges[i - 1];
                    e2 = mEdges[i];
                    if (e1 is LineEdge && e2 is LineEdge)
                        ((LineEdge)e1).GetInterWithLine((LineEdge)e2, len, pList);
                    if (e1 is LineEdge && e2 is ArcEdge)
                        ((LineEdge)e1).GetInterWithArc((ArcEdge)e2, len, pList);
                    if (e1 is ArcEdge && e2 is LineEdge)
                        ((ArcEdge)e1).GetInterWithLine((LineEdge)e2, len, pList);
                    if (e1 is ArcEdge && e2 is ArcEdge)
                        ((ArcEdge)e1).GetInterWithArc((ArcEdge)e2, len, pList);
                }
            }

            // The last edge has no following edge, so its end is offset alone. For an arc, the
            // original end is pushed along its radius onto the offset circle, and the bulge of the
            // arc's start, the last entry so far, is set here. For a line, the end moves by N *
            // len.
            if (mEdges[mEdges.Count - 1] is ArcEdge)
            {
                int i = mEdges.Count - 1;
                ArcEdge arcEdge = (ArcEdge)mEdges[mEdges.Count - 1];
                Point2d sp = pList[i].Point();

                Vector2d v = (arcEdge.ep.Point() - arcEdge.arc.Circle).Normal();
                Point2d ep;
                if (arcEdge.Clock)
                    ep = arcEdge.arc.Circle + v * (arcEdge.arc.Radius + len);
                else
                    ep = arcEdge.arc.Circle + v * (arcEdge.arc.Radius - len);

                double budge = GetBudge(sp, ep, arcEdge.arc.Circle, arcEdge.Clock);
                if (arcEdge.Clock)
                    budge = -budge;
                pList[i] = (new PolyPoint(sp, budge));
                pList.Add(new PolyPoint(ep));
            }
            else
            {
                Point2d p = mEdges[mEdges.Count - 1].ep.Point() + mEdges[mEdges.Count - 1].N * len;
                pList.Add(new PolyPoint(p));
            }

            return pList;
        }
        /// <summary>
        /// Computes the same offset chain as GetInSidePoints with each corner case written inline.
        /// pList.Count equals i + 1 after each step, which the bulge updates at pList[i − 1] and
        /// pList[i] depend on.
        /// </summary>
        public List<PolyPoint> GetInSidePoints2(int len)
        {

            List<PolyPoint> pList = new List<PolyPoint>();
            for (int i = 0; i < mEdges.Count; i++)
            {
                if (i == 0)
                {
                    Point2d p = mEdges[0].sp.Point() + mEdges[0].N * len;
                    ArcEdge a0 = mEdges[0] as ArcEdge;
                    if (a0 != null)
                        p = a0.OffsetOnto(a0.sp.Point(), len);
                    pList.Add(new PolyPoint(p));
                }
                else
                {

                    Edge e1, e2;
                    e1 = mEdges[i - 1];
                    e2 = mEdges[i];
                    // Line to line: the two offset lines are crossed; no bulge is involved because
                    // the point just added starts a line.
                    if (e1 is LineEdge && e2 is LineEdge)
                    {
                        Point2d a, b, c1, d;
                        a = e1.sp.Point() + e1.N * len;
                        b = e1.ep.Point() + e1.N * len;
                        c1 = e2.sp.Point() + e2.N * len;
                        d = e2.ep.Point() + e2.N * len;
                        Point2d p = new Line2d(a, b).IntersectPoint(new Line2d(c1, d));
                        pList.Add(new PolyPoint(p));
                    }
                    else if (e1 is LineEdge && e2 is ArcEdge)
                    {
                        Point2d a, b;

                        a = e1.sp.Point() + e1.N * len;
                        b = e1.ep.Point() + e1.N * len;

                        ArcEdge e_2 = (ArcEdge)e2;
                        Circle2d circle2D;
                        if (e_2.Clock)
                            circle2D = new Circle2d(e_2.arc.Circle, e_2.arc.Radius + len);
                        else
                            circle2D = new Circle2d(e_2.arc.Circle, e_2.arc.Radius - len);
                        Point2d[] p = circle2D.IntersectPoint(new Line2d(a, b));
                        if (p.Length == 0)
                            pList.Add(new PolyPoint(e_2.OffsetOnto(e2.sp.Point(), len)));
                        if (p.Length == 1)
                            pList.Add(new PolyPoint(p[0]));
                        if (p.Length == 2)
                        {
                            // Normalising v1, v2 and v makes the dot products cosines of the
                            // angles to the shared vertex, so the hit with the larger cosine is
                            // nearer in direction; since both hits share one radius, this gives
                            // the same choice as the unnormalised form.
                            Vector2d v1 = p[0] - e_2.arc.Circle, v2 = p[1] - e_2.arc.Circle;
                            v1 = v1.Normal(); v2 = v2.Normal();
                            Vector2d v = e2.sp.Point() - e_2.arc.Circle;
                            v = v.Normal();

                            double d1 = v * v1, d2 = v * v2;
                            if (d1 > d2)
                                pList.Add(new PolyPoint(p[0]));
                            else
                                pList.Add(new PolyPoint(p[1]));
                        }
                    }
                    else if (e1 is ArcEdge && e2 is LineEdge)
                    {
                        Point2d a, b;

                        a = e2.sp.Point() + e2.N * len;
                        b = e2.ep.Point() + e2.N * len;

                        // Arc to line: e_2 here names the preceding arc e1, while e2 is the line
                        // whose start is the shared vertex.
                        ArcEdge e_2 = (ArcEdge)e1;
                        Circle2d circle2D;
                        if (e_2.Clock)
                            circle2D = new Circle2d(e_2.arc.Circle, e_2.arc.Radius + len);
                        else
                            circle2D = new Circle2d(e_2.arc.Circle, e_2.arc.Radius - len);
                        Point2d[] p = circle2D.IntersectPoint(new Line2d(a, b));
                        if (p.Length == 0)
                            pList.Add(new PolyPoint(e_2.OffsetOnto(e2.sp.Point(), len)));
                        if (p.Length == 1)
                            pList.Add(new PolyPoint(p[0]));

                        if (p.Length == 2)
                        {
                            Vector2d v1 = p[0] - e_2.arc.Circle;
                            Vector2d v2 = p[1] - e_2.arc.Circle;
                            v1 = v1.Normal(); v2 = v2.Normal();
                            Vector2d v = e2.sp.Point() - e_2.arc.Circle;
                            v = v.Normal();

                            double d1 = v * v1, d2 = v * v2;
                            if (d1 > d2)
                                pList.Add(new PolyPoint(p[0]));
                            else
                                pList.Add(new PolyPoint(p[1]));
                        }

                        //弧线终点处修改凸度值
                        Point2d sp = pList[i - 1].Point(), ep = pList[i].Point();
                        // Index i is the loop index rather than pList.Count − 1; the two agree
                        // because each step appends exactly one point.
                        double budge = GetBudge(sp, ep, e_2.arc.Circle, e_2.Clock);
                        if (e_2.Clock)
                            budge = -budge;
                        pList[i - 1] = new PolyPoint(sp, budge);
                    }
                    else if (e1 is ArcEdge && e2 is ArcEdge)
                    {
                        // Arc to arc: hits are judged about the second arc's centre, while the
                        // bulge rewritten afterwards uses the first arc e_1, whose start is
                        // pList[i − 1].
                        ArcEdge e_1 = (ArcEdge)e1;
                        ArcEdge e_2 = (ArcEdge)e2;
                        Circle2d c1, c2;
                        if (e_1.Clock)
                            c1 = new Circle2d(e_1.arc.Circle, e_1.arc.Radius + len);
                        else
                            c1 = new Circle2d(e_1.arc.Circle, e_1.arc.Radius - len);

                        if (e_2.Clock)
                            c2 = new Circle2d(e_2.arc.Circle, e_2.arc.Radius + len);
                        else
                            c2 = new Circle2d(e_2.arc.Circle, e_2.arc.Radius - len);
                        Point2d[] p = c1.IntersectPoint(c2);
                        if (p.Length == 0)
                            pList.Add(new PolyPoint(e_2.OffsetOnto(e2.sp.Point(), len)));
                        if (p.Length == 1)
                            pList.Add(new PolyPoint(p[0]));

                        if (p.Length == 2)
                        {

                            Vector2d v1 = p[0] - e_2.arc.Circle;

                            Vector2d v2 = p[1] - e_2.arc.Circle;

                            v1 = v1.Normal(); v2 = v2.Normal();
                            Vector2d v = e2.sp.Point() - e_2.arc.Circle;
                            v = v.Normal();

                            double d1 = v * v1, d2 = v * v2;
                            if (d1 > d2)
                                pList.Add(new PolyPoint(p[0]));
                            else
                                pList.Add(new PolyPoint(p[1]));
                        }

                        //弧线终点处修改凸度值
                        Point2d sp = pList[i - 1].Point(), ep = pList[i].Point();
                        double budge = GetBudge(sp, ep, e_1.arc.Circle, e_1.Clock);
                        if (e_1.Clock)
                            budge = -budge;
                        pList[i - 1] = new PolyPoint(sp, budge);
                    }
                }
            }
            // Closes the chain as in GetInSidePoints: the last edge's end is offset alone, and for
            // an arc its start's bulge is set from the projected end.
            if (mEdges[mEdges.Count - 1] is ArcEdge)
            {
                int i = mEdges.Count - 1;
                ArcEdge arcEdge = (ArcEdge)mEdges[mEdges.Count - 1];
                Point2d sp = pList[i].Point();

                Vector2d v = (arcEdge.ep.Point() - arcEdge.arc.Circle).Normal();
                Point2d ep;
                if (arcEdge.Clock)
                    ep = arcEdge.arc.Circle + v * (arcEdge.arc.Radius + len);
                else
                    ep = arcEdge.arc.Circle + v * (arcEdge.arc.Radius - len);

                double budge = GetBudge(sp, ep, arcEdge.arc.Circle, arcEdge.Clock);
                if (arcEdge.Clock)
                    budge = -budge;
                pList[i] = (new PolyPoint(sp, budge));
                pList.Add(new PolyPoint(ep));
            }
            else
            {
                Point2d p = mEdges[mEdges.Count - 1].ep.Point() + mEdges[mEdges.Count - 1].N * len;
                pList.Add(new PolyPoint(p));
            }

            return pList;
        }

    }
}
