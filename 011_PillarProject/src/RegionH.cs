/*
 * Represents planar regions as lists of closed rings of doubly linked EPoint nodes, whose edges
 * are straight or circular arcs, and combines a region with a second ring by inserting their
 * crossing points into both rings. The static GetInterE and GetDiffE first reset node flags. They
 * then call InsertNodeE, which splits edges at each crossing and pairs the two crossing nodes
 * through Insert, and BreakRing then labels runs of edges as kept or dropped. GetInterE reports
 * overlap, containment or separation, while GetRegionE traces new rings by taking the leftmost
 * continuation at each crossing through GetCurEpt. Both inputs are changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// A region's geometry lives entirely in EPS. The nested EPoint type holds the ring operations,
    /// and RegionH adds the region-wide tests and the two static entry points.
    /// </summary>
    public class RegionH : Snow.Entity
    {
        /// <summary>
        /// Each entry is one node of a closed ring. Any node can act as head, because every walk
        /// goes round until it returns to its start. An entry may be null when EPoint.Create
        /// rejects a degenerate ring, and the loops over EPS skip null entries.
        /// </summary>
        public List<EPoint> EPS;
        /// <summary>
        /// Shared tolerance for EqualsP: two points match when both coordinate differences are
        /// under this value. With 2, the points (0,0) and (1.9,−1.9) match, but (0,0) and (2,0) do
        /// not. The field is static, so changing it alters every region at once.
        /// </summary>
        public static double sPrecision = 2;

        public RegionH()
        {
            EPS = new List<EPoint>();
        }
        /// <summary>
        /// Builds one ring from pts through EPoint.Create, which drops repeated and closing points.
        /// When too few distinct points remain, Create returns null, and that null is stored as the
        /// single entry.
        /// </summary>
        public RegionH(IList<Snow.PolyPoint> pts)
        {
            EPS = new List<EPoint>();
            EPS.Add(EPoint.Create(pts.ToList()));
        }
        /// <summary>
        /// Copies ring by ring: Create rebuilds each ring's vertex list into fresh nodes, so links,
        /// Status, Insert and the other flags are not carried over, and null entries stay null.
        /// Create can also merge repeated points, so a copy may have fewer nodes than the source.
        /// </summary>
        public RegionH(RegionH r)
        {
            EPS = new List<EPoint>();
            foreach (EPoint ep in r.EPS)
                EPS.Add(ep == null ? null : EPoint.Create(ep.GetPoints()));
        }

        /// <summary>
        /// One vertex of a closed ring together with the edge that leaves it: Point holds that
        /// edge's start and its C, and Next holds its end. A nonzero C makes the edge an arc. The
        /// split code sets C to the tangent of a quarter of the arc's sweep, so a half circle has C
        /// = tan 45° = 1 and a straight edge has 0.
        /// </summary>
        public class EPoint
        {
            public Snow.PolyPoint Point;
            /// <summary>
            /// The ring is closed, so every walk here stops when it returns to its starting node
            /// rather than at a null link.
            /// </summary>
            public EPoint Prev;
            public EPoint Next;
            /// <summary>
            /// Unit direction of the outgoing edge at its start: the segment direction for a
            /// straight edge, or the arc's tangent at Point for a curved one. Only SetNext computes
            /// it, so it goes stale if Point, C or the next node changes without another SetNext.
            /// </summary>
            public Vector2d N;
            /// <summary>
            /// The outgoing arc. It is valid only when C is nonzero and SetNext last ran with a
            /// distinct next point; straight edges leave it unset.
            /// </summary>
            public Arc2d Arc;
            /// <summary>
            /// The node at the same crossing on the other ring. The intersection routines set it
            /// only while it is still null, so a node keeps its first partner. GetRegion and
            /// GetRegionE jump between rings through it.
            /// </summary>
            public EPoint Insert;

            /// <summary>
            /// InitStatus resets this to 0. The intersection routines and SetCurStatus set ±1 or 2
            /// only on nodes still at 0, and BreakRing reads the result.
            /// </summary>
            public int Status;         // -1:the current point is concave,  1:convex,  0 is in,  2:rejected
            /// <summary>
            /// BreakRing, BreakAllZero and BreakA2 clear this for edges to drop. GetRegionE starts
            /// a trace only where it is true, and GetRegion switches rings at nodes where it is
            /// false.
            /// </summary>
            public bool IsEffict;      // the point in region or not,  only used to free region
            /// <summary>
            /// Set once a trace has used the node, so no later trace starts from it or repeats it.
            /// InitStatus leaves this flag as it is.
            /// </summary>
            public bool InRegion;
            /// <summary>
            /// A side value like Status, but computed by GetNextEPointA and read by BreakA2 and
            /// CompareTo2.
            /// </summary>
            public int mSt;
            /// <summary>
            /// Set for a crossing that falls on a node that existed before insertion (IsOrign).
            /// GetNextEPointA also sets it, for both partners, when the other ring turns back
            /// across this ring's incoming direction. CompareTo2 sorts these nodes first, and
            /// BreakA2 treats them as run ends.
            /// </summary>
            public bool IsBonePt;
            /// <summary>
            /// True for nodes that existed when InitStatus last ran. Nodes created by the
            /// intersection routines start false, which is how those routines tell a real vertex
            /// from an inserted one.
            /// </summary>
            public bool IsOrign;
            /// <summary>
            /// Tolerance used by EptContainPt for its on-edge and near-vertex tests. It is separate
            /// from RegionH.sPrecision.
            /// </summary>
            static double sPrec = 1;     // precision 

            public EPoint()
            {
                IsEffict = true;
            }
            public EPoint(Snow.PolyPoint pt)
            {
                IsEffict = true;
                Point = pt;
            }
            /// <summary>
            /// Count and the indexer rebuild the whole vertex list with GetPoints on every access,
            /// so a loop over them by index costs quadratic time.
            /// </summary>
            public int Count { get { return GetPoints().Count; } }
            public Snow.PolyPoint this[int index] { get { return GetPoints()[index]; } }

            #region   basic func

            /// <summary>
            /// A box test with the shared RegionH.sPrecision, not a distance test. With the default
            /// 2, (0,0) and (1.5,1.5) match even though they are about 2.12 apart.
            /// </summary>
            public static bool EqualsP(Snow.PolyPoint p1, Snow.PolyPoint p2)
            {
                return Math.Abs(p1.X - p2.X) < sPrecision && Math.Abs(p1.Y - p2.Y) < sPrecision;
            }
            public static bool EqualsP(Grand.Point2d p1, Grand.Point2d p2)
            {
                return Math.Abs(p1.X - p2.X) < sPrecision && Math.Abs(p1.Y - p2.Y) < sPrecision;
            }
            /// <summary>
            /// Links this node to pt and computes N, and for a curved edge also Arc, for the edge
            /// from this node to pt. A straight edge from (0,0) to (3,4) gets N = (0.6,0.8).
            /// Callers that change C before calling rely on the arc being rebuilt here. pt's own N
            /// is not touched.
            /// </summary>
            public void SetNext(EPoint pt)
            {
                pt.Prev = this;
                Next = pt;
                // A C within 1e-5 of zero counts as straight.
                if (Point.C == 0.0 || Math.Abs(Point.C) < 0.00001)
                    N = (pt.Point.To2d() - Point.To2d()).Normal();
                else
                {
                    // A curved edge between points closer than 0.1 gets no arc: the links are set,
                    // but N and Arc keep their previous values.
                    if (TwoPointsEqual(this, pt))
                        return;
                    // CreatorArc yields a nullable arc, and reading Value on a null result throws.
                    Arc = Grand.Arc2d.CreatorArc(Point.To2d(), pt.Point.To2d(), Point.C).Value;
                    // Turning the radius from centre to start by 90 degrees gives the tangent at
                    // the start. For a negative C the edge runs the other way round the circle, so
                    // the tangent is negated.
                    N = (Point.To2d() - Arc.Circle).Normal().Rotate90();
                    if (Point.C < 0.0)
                        N = -N;
                } 
            }
            /// <summary>
            /// Sort key for crossings: bone points come before all others, and among non-bone nodes
            /// a larger mSt comes first, so 1 sorts ahead of 0 and −1. Two bone points compare
            /// equal whatever their mSt.
            /// </summary>
            public int CompareTo2(EPoint p2)
            {
                if (IsBonePt && p2.IsBonePt)
                    return 0;
                else if (IsBonePt && !p2.IsBonePt)
                    return -1;
                else if (!IsBonePt && p2.IsBonePt)
                    return 1;
                return p2.mSt.CompareTo(mSt);
            }
            /// <summary>
            /// Orders nodes by Status, with 2 always last and the rest descending: 1, 0, −1, then
            /// 2.
            /// </summary>
            public int CompareTo(EPoint p2)
            {
                if (Status == 2 && p2.Status != 2) return 1;
                else if (Status != 2 && p2.Status == 2) return -1;
                return p2.Status.CompareTo(Status);
            }
            /// <summary>
            /// Unlinks this node and returns its successor. Only the two links change: the
            /// predecessor keeps the N and Arc it had for its edge to this node, and this node's
            /// own Prev and Next still point into the ring.
            /// </summary>
            public EPoint Remove()
            {
                EPoint ept = Next;
                Prev.Next = ept;
                ept.Prev = Prev;
                return ept;
            }
            /// <summary>
            /// Resets every node of the ring reachable from this node, not only this one: Status 0,
            /// effective and original. Running it before crossings are inserted is what lets
            /// IsOrign separate existing vertices from inserted ones.
            /// </summary>
            public void InitStatus()
            {
                EPoint cur = this;
                do
                {
                    cur.Status = 0;
                    cur.IsEffict = true;
                    cur.IsOrign = true;
                    cur = cur.Next;
                } while (cur != this);
            }
            /// <summary>
            /// Uses a fixed 0.1 tolerance per axis, much tighter than EqualsP. SetNext uses it to
            /// skip building an arc between coincident points.
            /// </summary>
            public static bool TwoPointsEqual(EPoint e1, EPoint e2)
            {
                Point2d p1 = e1.Point.To2d();
                Point2d p2 = e2.Point.To2d();
                return Math.Abs(p1.X - p2.X) < 0.1 && Math.Abs(p1.Y - p2.Y) < 0.1;
            }
            #endregion

            #region public func

            /// <summary>
            /// Builds a closed ring from a point list and returns a head node. It returns null when
            /// fewer than two points remain, or when exactly two remain with both C zero. Equality
            /// here is PolyPoint's Equals, not a tolerance. Example: A,B,C,A,A loses both trailing
            /// A's and yields the ring A→B→C.
            /// </summary>
            public static EPoint Create(IList<Snow.PolyPoint> pts)
            {
                int num = pts.Count - 1;
                // Trailing copies of the first point are a closing repeat and are dropped.
                while (num > 0 && Object.Equals(pts[num], pts[0]))
                    num--;
                // Next, trailing repeats of the point before them are dropped. Repeats elsewhere
                // are removed by the loop below.
                while (num > 0 && Object.Equals(pts[num], pts[num - 1]))
                    num--;
                if (num < 1) 
                    return null;
                // Two points form a ring only if at least one of their two edges is curved.
                if (num == 1 && pts[0].C == 0.0 && pts[1].C == 0.0)
                    return null;
                EPoint[] EPS = new EPoint[num+1];
                for (int i = 0; i <= num; i++)
                    EPS[i] = new EPoint(pts[i]);
                // The closing edge is linked first so that EPS[0].Prev is set. Every SetNext also
                // computes its edge's N and arc from the C values present now.
                EPS[num].SetNext(EPS[0]);
                for (int j = 0; j < num; j++)
                    EPS[j].SetNext(EPS[j + 1]);
                EPoint f = EPS[0];
                EPoint pt = f;
                EPoint pEnd = f;
                // Walks the ring, removing any node equal to its successor. When the head itself
                // is removed, the head moves on. pEnd is reset to the current node after every
                // removal, so the loop ends only after a full lap with no removal. A node equal to
                // the head f is never removed as pt's successor.
                while (true)
                { 
                    if (Object.Equals(pt.Point, pt.Next.Point) && pt.Next != f)
                    {
                        // Only one node is left, so nothing remains to compare.
                        if (pt == pt.Next) 
                            break; 
                        if (pt == f)
                            f = pt.Next;
                        pt = pt.Remove();
                        pEnd = pt;
                    }
                    else
                    {
                        // Only two nodes are left; the loop stops there.
                        if (pt.Prev == pt.Next)
                            break;
                        pt = pt.Next;
                        if (pt == pEnd)
                            break;
                    }
                }
                return f;
        
            }

            /// <summary>
            /// Simplifies runs of straight edges. It removes a vertex whose incoming and outgoing
            /// edges are parallel or antiparallel (|dot| &gt; 0.999, within about 2.6 degrees). It
            /// removes a spike, meaning a vertex and its successor, when its neighbours lie within
            /// √0.1 ≈ 0.32 of each other. Only vertices whose two neighbours also start straight
            /// edges are examined. Returns a surviving node, or null once the ring has shrunk to
            /// two nodes.
            /// </summary>
            public EPoint Correct()
            {
                EPoint pt = this;
                EPoint pEnd = this;
                while (true)
                {
                    EPoint pPre = pt.Prev;
                    EPoint pNext = pt.Next;
                    if (pPre == pNext)
                        return null;
                    if (pt.Point.C == 0.0 && pPre.Point.C == 0.0 && pNext.Point.C == 0.0)
                    {
                        // When the removed node was the lap's end marker, the marker moves to its
                        // successor and the lap restarts there. Otherwise the walk continues and
                        // stops if it has reached the marker.
                        if (Math.Abs(pPre.N * pt.N) > 0.999)
                        {
                            EPoint tmp = pt.Remove();
                            if (pt == pEnd)
                            {
                                pEnd = tmp;
                                pt = tmp;
                                continue;
                            }
                            else
                            {
                                pt = tmp;
                                if (pt == pEnd)
                                    break;
                                continue;
                            }
                        }
                        // Spike case: pPre and pNext nearly coincide, so pt and pNext are both cut
                        // out and pPre is linked directly to pNext.Next. Example:
                        // A(0,0)→B(2,0)→C(0,0.3)→D. The dot of the two directions is about −0.989,
                        // so B passes the collinear test. |C−A|² = 0.09 < 0.1, so B and C are
                        // removed and A links to D.
                        if (pPre == pNext || (pNext.Point.Point() - pPre.Point.Point()).LengthSqrd() < 0.1)
                        {
                            EPoint tmp = pt.Next.Next;
                            pPre.Next = tmp;
                            tmp.Prev = pPre; 
                            if (pt == pEnd || pNext == pEnd)
                            {
                                pEnd = tmp;
                                pt = tmp;
                                continue;
                            }
                            pt = tmp;
                            if (pt == pEnd)
                                break;
                            continue;
                        }
                    }
                    pt = pt.Next;
                    if (pt == pEnd)
                        break;
                }
                // pEnd is a node still in the ring, so the caller can use it as the new head.
                return pEnd;
            }
            /// <summary>
            /// Returns the vertex list in Next order, starting at this node. The C values travel
            /// with the points, so the list can rebuild the same ring through Create.
            /// </summary>
            public List<Snow.PolyPoint> GetPoints()
            {
                List<Snow.PolyPoint> points = new List<PolyPoint>();
                EPoint cur = this;
                do
                {
                    points.Add(cur.Point);
                    cur = cur.Next;
                } while (cur != this);
                return points;
            }
            /// <summary>
            /// Area of the ring including its arcs. Polygon.Area measures the polygon through every
            /// vertex plus each arc's midpoint. Then each arc's sliver between its two chords and
            /// the curve is added for a positive C and subtracted for a negative C. A curved edge
            /// whose arc cannot be built is treated as straight.
            /// </summary>
            public double Area()
            {
                EPoint cur = this;
               
                List<Arc2d> posArcs = new List<Arc2d>();
                List<Arc2d> negArcs = new List<Arc2d>();
                List<Point2d> plPts = new List<Point2d>();    // points of polyline
                while (true)
                {
                    if (cur.Point.C == 0)
                        plPts.Add(cur.Point.To2d());
                    else
                    {
                        EPoint next = cur.Next;
                        System.Nullable<Arc2d> arc = Arc2d.CreatorArc(cur.Point.To2d(), next.Point.To2d(), cur.Point.C);
                        if (!arc.HasValue)
                        {
                            plPts.Add(cur.Point.To2d());
                            cur = cur.Next;
                            if (cur == this)
                                break;
                            continue;
                        }
                        Arc2d ag = arc.Value;
                        plPts.Add(cur.Point.To2d());
                        plPts.Add(ag.MidPoint);
                        if (cur.Point.C > 0)
                            posArcs.Add(ag);
                        else
                            negArcs.Add(ag);

                    }
                    cur = cur.Next;
                    if (cur == this)
                        break;
                }
                Polygon pg=new Polygon(plPts);
                double area = pg.Area();
                // The same arc corrections are applied whether the polygon area is positive or
                // not.
                if (area > 0)
                {
                    foreach (Arc2d ag in posArcs)
                        area += GetArcArea(ag);
                    foreach (Arc2d ag in negArcs)
                        area -= GetArcArea(ag);

                }
                else
                {
                    foreach (Arc2d ag in posArcs)
                        area += GetArcArea(ag);
                    foreach (Arc2d ag in negArcs)
                        area -= GetArcArea(ag);
                }
                return area;
            }
            /// <summary>
            /// Area between the arc and its two chords start→mid→end: the sector minus the two
            /// equal triangles centre-start-mid and centre-mid-end. % is the 2D cross product, so
            /// half its size is a triangle area. Half circle of radius 1: sector π/2 ≈ 1.571,
            /// triangle |(1,0)%(0,1)|/2 = 0.5, result 0.571. Added to the chord triangle of area 1,
            /// that gives the half disc.
            /// </summary>
            private double GetArcArea(Arc2d arc)
            {
                double sctArea = Math.PI * Math.Pow(arc.Radius, 2) * arc.TotalAngle / (2 * Math.PI);
                Vector2d v1 = arc.StartPoint - arc.Circle, v2 = arc.MidPoint - arc.Circle;
                double area = Math.Abs(v1 % v2) / 2;
                return sctArea - 2 * area;
            }


            /// <summary>
            /// Tests every edge of this ring against every edge of e2's ring, splitting both rings
            /// at each crossing. Nodes inserted after e1 during a call are reached by this same
            /// walk, so the remaining part of a split edge is tested again and a second crossing on
            /// it is found then.
            /// </summary>
            public void RingInters(EPoint e2)
            {
                EPoint e1 = this;
                do
                {
                    e1.GetIntersE(e2);
                    e1 = e1.Next;
                } while (e1 != this);
            }
            /// <summary>
            /// Returns a new ring that runs the other way and leaves this ring unchanged. Walking
            /// back through Prev, each new node takes ep's point and the negated C of the edge that
            /// arrived at ep, since that edge is now traversed starting from ep. A ring A→B→C with
            /// edge C values a, b, c becomes A→C→B with −c, −b, −a.
            /// </summary>
            public EPoint ReverseE()
            {
                EPoint eptNew = null;
                EPoint ep = this;
                List<EPoint> eps = new List<EPoint>();
                do
                {
                    if (ep.Prev.Point.C == 0.0)
                        eptNew = new EPoint(new Snow.PolyPoint(ep.Point.To2d(), 0.0));
                    else
                        eptNew = new EPoint(new Snow.PolyPoint(ep.Point.To2d(), -ep.Prev.Point.C));
                    eps.Add(eptNew);
                    ep = ep.Prev;
                } while (ep != this);

                int cnt = eps.Count-1;
                // The closing edge is linked first so that eps[0].Prev is set; each SetNext then
                // builds N and the arc from the negated C.
                eps[cnt].SetNext(eps[0]);
                for (int i = 0; i < cnt; ++i)
                    eps[i].SetNext(eps[i + 1]);
                return eps[0];  
            } 

            /// 1 : contain ,   0: on line ,   -1: out
            public int EptContainPt(Point2d pt)
            {
                // Ray test of pt against this ring. It collects crossings of the horizontal line
                // through pt with each edge, keeps those at or right of pt, and reports inside on
                // an odd count. It returns 0 as soon as pt is found on the boundary. For a
                // straight edge that means within sPrec of the edge's line and inside
                // IsInSegment's range; for an arc, within sPrec of its circle and on the arc.
                EPoint ep = this;
                Line2d ry = new Line2d(Vector2d.XAxis, pt);
                List<Point2d> pts = new List<Point2d>();
                do
                {
                    EPoint ept2 = ep.Next;
                    // d1 is pt's distance from the edge's line, since N turned by 90 degrees is
                    // the line's normal.
                    if (ep.Point.C == 0)  
                    {
                        //  pt : in or out the ept
                        double d1 = Math.Abs((pt - ep.Point.To2d()) * ep.N.Rotate90());
                        if (d1 < sPrec)
                        {
                            if (this.IsInSegment(pt, ep))
                                return 0;
                        }
                            
                        else
                        {
    
                            // Edges lying wholly above or below pt's height by more than sPrec,
                            // and horizontal edges, cannot meet the horizontal line usefully and
                            // are skipped.
                            if (ep.Point.Y > pt.Y + sPrec && ept2.Point.Y > pt.Y + sPrec) { }
                            else if (ep.Point.Y < pt.Y - sPrec && ept2.Point.Y < pt.Y - sPrec) { }
                            else if (Math.Abs(Vector2d.XAxis * ep.N) > 1 - 1e-6) { }
                            else
                            {  //  pt : not on the direction of start or end point 
                                // ip is where the horizontal line meets the edge's line. d2 is its
                                // distance along the edge from the start and d3 is the edge
                                // length, so ip counts only within sPrec of the range [0, d3].
                                Line2d ln = new Line2d(ep.N, ep.Point.To2d());
                                Point2d ip = ry.IntersectPoint(ln);
                                double d2 = (ip - ep.Point.To2d()) * ep.N;
                                double d3 = (ept2.Point.To2d() - ep.Point.To2d()) * ep.N;
                                if (d2 < -sPrec || d2 > d3 + sPrec)
                                { }
                                else
                                {
                                    // A crossing near either endpoint counts only when both
                                    // endpoints are at most 1 below pt, so a vertex on the line is
                                    // counted for an edge rising from it. Example: pt (−3,0),
                                    // edges (0,−5)→(0,0)→(0,5). The first edge has ip at its end,
                                    // but −5 is below −1, so it adds nothing. The second edge has
                                    // ip at its start and both Y values are ≥ −1, so it adds one
                                    // crossing.
                                    if (d2 >= -sPrec && d2 <= sPrec || d2 >= d3 - sPrec && d2 <= d3 + sPrec)
                                    {
                                        if (ep.Point.Y >= pt.Y - 1 && ept2.Point.Y >= pt.Y - 1)
                                            pts.Add(ip);
                                    }
                                    else
                                        pts.Add(ip);

                                }
                            }

                        }

                    }
                    else      // the region-edge is an arch
                    {
                        // A curved edge whose arc cannot be built is skipped. ep advances here
                        // because continue in a do-while jumps straight to the loop test.
                        System.Nullable<Arc2d> arc = Arc2d.CreatorArc(ep.Point.To2d(), ept2.Point.To2d(), ep.Point.C);
                        
                        if (!arc.HasValue) 
                        {
                            ep = ep.Next;
                            continue;
                        }
                        Arc2d ag = arc.Value;
                        // pt in / out / on the circle
                        double a = (pt - ag.Circle).Length() - ag.Radius;  // pt - circle
                        // Arc crossings are gathered only in this case. A pt outside the circle,
                        // or on the circle but off the arc, adds none.
                        if (a < -sPrec)      // the ray will intersect arc twice
                        { 
                            Point2d[] ips = ag.IntersectPoint(ry);
                            if (ips == null) 
                            {
                                ep = ep.Next;
                                continue;
                            }
                           
                            // A crossing that coincides (within sPrecision) with an arc endpoint
                            // is counted by the direction at that vertex. XAxis % N equals N's Y
                            // component, so the tests ask whether the arc leaves its start going
                            // upward or whether the next edge, reversed, points upward. Crossings
                            // away from both ends all count.
                            if (ips.Length == 2)
                            {
                                int i1 = EqualsP(ep.Point.To2d(), ips[0]) ? 0 : 1;       //intersect point is the start point
                                int i2 = EqualsP(ept2.Point.To2d(), ips[0]) ? 0 : 1;
                                int i3 = EqualsP(ep.Point.To2d(), ips[1]) ? 0 : 1;
                                int i4 = EqualsP(ept2.Point.To2d(), ips[1]) ? 0 : 1;
                                if (i1 == 0 || i2 == 0)
                                {
                                    if (i1 == 0) 
                                    {
                                        if (Vector2d.XAxis % ep.N > 0)
                                            pts.Add(ips[0]);
                                    }
                                    else 
                                    {
                                        if (i2 == 0 && Vector2d.XAxis % -ept2.N > 0)
                                            pts.Add(ips[0]);
                                    }
                                    
                                }
                                    
                                if (i3 == 0 || i4 == 0)
                                {
                                    if (i3 == 0)
                                    {
                                        if (Vector2d.XAxis % ep.N > 0)
                                            pts.Add(ips[1]);
                                    }
                                    else
                                    {
                                        if (i4 == 0 && Vector2d.XAxis % -ept2.N > 0)
                                            pts.Add(ips[1]);
                                    }
                                }
                                // Neither crossing touches an endpoint, so both count.
                                if (i1 != 0 && i2 != 0 && i3 != 0 && i4 != 0)
                                    pts.AddRange(ips);
                            }
                            else if (ips.Length == 1)
                            {
                                int i1 = EqualsP(ep.Point.To2d(), ips[0]) ? 0 : 1;       //intersect point is the start point
                                int i2 = EqualsP(ept2.Point.To2d(), ips[0]) ? 0 : 1;
                                if (i1 == 0 || i2 == 0)
                                {
                                    if (i1 == 0)
                                    {
                                        if (Vector2d.XAxis % ep.N > 0)
                                            pts.Add(ips[0]);
                                    }
                                    else 
                                    {
                                        if (i2 == 0 && Vector2d.XAxis % -ept2.N > 0)
                                            pts.Add(ips[0]);
                                    }  
                                }
                                else
                                    pts.Add(ips[0]);
                            }
                        }
                        else if ((a >= -sPrec && a <= sPrec) && ArcHasPoint(ag, pt))  // pt is on the circle
                        {
                            return 0;     
                        }

                    }
                    ep = ep.Next;
                } while (ep != this);

                // Only crossings at or right of pt form the ray, and an odd count means inside.
                // Crossings at X = −4, 2 and 7 with pt.X = 0 leave 2 and 7, an even count, so the
                // result is −1.
                pts = pts.Where(p => p.X >= pt.X).ToList();
                if (pts.Count % 2 != 1)  ///  pt is out of region
                    return -1;
                else
                    return 1;  // pt is in the region
            }
            /// <summary>
            /// Checks only the position along the edge: the projection of pt − start onto N must
            /// lie within 3 of [0, edge length]. Distance from the line is not checked. For edge
            /// (0,0)→(10,0), (12,0) passes, (14,0) fails, and (5,100) passes.
            /// </summary>
            public bool IsInSegment(Point2d pt, EPoint p1)
            { 
                double d = (pt - p1.Point.To2d()) * p1.N;
                if (d < -3 || d > (p1.Next.Point.To2d() - p1.Point.To2d()) * p1.N + 3)
                    return false;
                return true;
            }

            /// <summary>
            /// Used by GetCurEpt when both outgoing edges are parallel to the incoming edge pre.
            /// For two straight edges it walks forward from ps and from pi until an edge whose
            /// cross with pre.N is not exactly 0 appears, or the walk returns to its start, and
            /// uses those crosses; d2 is replaced only when that value is positive. A curved ps or
            /// pi uses the chord from its start to its arc midpoint instead.
            /// </summary>
            void GetCrossData(EPoint pre, EPoint ps, EPoint pi, ref double d1, ref double d2)
            {//只有当本体积region边界(start,insert)上，两个insert点之间存在包含任何linear的情况下，才能调用该方法
                if (ps.Point.C == 0.0 && pi.Point.C == 0.0)     // both linear
                {
                    EPoint pCur = ps;
                    double start = 0.0, end = 0.0;
                    do
                    {
                        pCur = pCur.Next;
                        if (pCur.Point.C != 0)
                        {
                            Vector2d v = pCur.Arc.MidPoint - pCur.Point.To2d();
                            v.Normal();
                            start = pre.N % pCur.N;  
                        }
                        else
                            start = pre.N % pCur.N;
                    } while ((start == 0) && (pCur != ps));

                    EPoint pNext = pi;
                    do
                    {
                        pNext = pNext.Next;
                        if (pNext.Point.C != 0)
                        {
                            Vector2d v = pNext.Arc.MidPoint - pNext.Point.To2d();
                            v.Normal();
                            end = pre.N % pNext.N;
                        }
                        else
                            end = pre.N % pNext.N; 
                    } while ((end == 0) && (pNext != pi));

                    d1 = start; if (end > 0) d2 = end;
                }
                if (ps.Point.C != 0)
                {
                    Vector2d v = ps.Arc.MidPoint - ps.Point.To2d();
                    Vector2d d = v.Normal();
                    d1 = pre.N % d;
                }
                if (pi.Point.C != 0)
                {
                    Vector2d v = pi.Arc.MidPoint - pi.Point.To2d();
                    Vector2d d = v.Normal();
                    d2 = pre.N % d; 
                }

            }
            /// <summary>
            /// At a crossing node, picks where the trace continues: this node (staying on this
            /// ring) or Insert (switching rings). Seen along the incoming direction, it picks the
            /// outgoing edge that turns furthest left. The cross product decides the side, positive
            /// meaning left, and the dot with the incoming direction ranks two edges on the same
            /// side. A node without a partner returns itself.
            /// </summary>
            public EPoint GetCurEpt()
            {
                EPoint ep = this;
                if (ep.Insert == null) return this;   
                EPoint pre = ep.Prev;
                EPoint preIpE = ep.Insert;
                EPoint pr = null;
                // Incoming edge straight: pre.N is the incoming direction, and crosses within 1e-3
                // of zero count as collinear. Example: pre.N = (1,0), ep.N = (0,−1), Insert.N =
                // (0,1) gives dValue1 = −1 (right) and dValue2 = 1 (left), so the Insert node is
                // chosen.
                if (pre.Point.C == 0)
                {
                    double dValue1 = pre.N % ep.N;
                    double dValue2 = pre.N % preIpE.N;
                    dValue1 = Math.Abs(dValue1) < 1e-3 ? 0 : dValue1;
                    dValue2 = Math.Abs(dValue2) < 1e-3 ? 0 : dValue2;
                    if (dValue1 == 0 && dValue2 == 0)                // cross data :curE is all collnear and ePrev touch the curE , need to compute the towpart : d1,d2
                        GetCrossData(pre, ep, preIpE, ref dValue1,ref dValue2);
                    if (dValue1 > 0)      // curE : left           
                    {
                        if (dValue2 > 0)      // f2 : left
                        {
                            // Both edges turn left, and the smaller dot is the sharper left turn.
                            // ep.N = (0.6,0.8) and Insert.N = (0,1) give dL = 0.6 > dR = 0, so
                            // Insert is chosen.
                            double dL = pre.N * ep.N;
                            double dR = pre.N * preIpE.N;
                            if (dL > dR)
                                pr = preIpE;
                            else
                                pr = ep;
                        }
                        else if (dValue2 == 0)
                        {
                            // The partner is collinear: if it runs forward, ep's left turn wins;
                            // if it doubles back, the partner is chosen.
                            double dL = pre.N * preIpE.N;
                            if (dL > 0)
                                pr = ep;
                            else
                                pr = preIpE;
                        }
                        else               // f2 :right
                            pr = ep;
                    }
                    else if (dValue1 == 0)             // curE : collnear
                    {
                        if (dValue2 > 0)    // f2 : left
                            pr = preIpE;
                        else if (dValue2 == 0)
                            pr = ep;
                        else if (dValue2 < 0)     // f2 : right
                            pr = ep;
                    }
                    else if (dValue1 < 0)    // curE : right
                    {
                        if (dValue2 > 0)  // f2 : left
                            pr = preIpE;
                        else if (dValue2 == 0)
                            pr = preIpE;
                        else                    // f2 : right
                        {
                            // Both edges turn right, and the larger dot is the gentler right turn,
                            // so it is the more leftward one.
                            double dValue3 = pre.N * ep.N;
                            double dValue4 = pre.N * preIpE.N;
                            if (dValue3 > dValue4)
                                pr = ep;
                            else
                                pr = preIpE;
                        }
                    }
                }
                else if (ep.Point.C != 0)
                {
                    double dValue = ep.N % preIpE.N;
                    if (dValue > 0)
                        pr = preIpE;
                    else
                        pr = ep;
                }
                else    // curEag is an arch
                {
                    // Incoming edge curved, ep's edge straight. The incoming direction is the
                    // tangent of pre's arc at ep, found by turning the radius to ep by 90 degrees
                    // and flipping it for a negative C, as SetNext does for start tangents.
                    Arc2d pag = pre.Arc;
                    Vector2d vI = ep.Point.To2d() - pag.Circle;    // end point of pag
                    Vector2d vNY = vI.Normal().Rotate90();        // radius of  prev EPoint 
                    if (pre.Point.C < 0)
                        vNY = -vNY;

                    double dF1 = vNY % ep.N;    // cross data between arch - err-arch  and  err-arch - insert
                    double dF2 = vNY % preIpE.N;
                    dF1 = Math.Abs(dF1) < 1e-3 ? 0 : dF1;
                    dF2 = Math.Abs(dF2) < 1e-3 ? 0 : dF2;
                    // The same leftmost rule as the straight case, with vNY as the incoming
                    // direction. When both ep and the partner are collinear, the partner's
                    // direction decides: forward stays on ep, backward switches.
                    if (dF1 == 0)
                    {
                        if (dF2 > 0)    // left
                            pr = preIpE;
                        else if (dF2 == 0)
                        {
                            double dF3 = vNY * preIpE.N;
                            if (dF3 > 0)
                                pr = ep;
                            else
                                pr = preIpE;
                        }
                        else
                            pr = ep;
                    }
                    else if (dF1 > 0)
                    {
                        if (dF2 <= 0)
                            pr = ep;
                        else
                        {
                            double d1 = vNY * ep.N;
                            double d2 = vNY * preIpE.N;
                            if (d1 > d2)
                                pr = preIpE;
                            else
                                pr = ep;
                        }
                    }
                    else
                    {
                        if (dF2 > 0)
                            pr = preIpE;
                        else if (dF2 == 0)
                        {
                            double d3 = vNY * preIpE.N;
                            if (d3 > 0)
                                pr = preIpE;
                            else
                                pr = ep;
                        }
                        else
                        {
                            double d1 = vNY * ep.N;
                            double d2 = vNY * preIpE.N;
                            if (d1 > d2)
                                pr = ep;
                            else
                                pr = preIpE;
                        }
                    } 
                }
                return pr;
            }
            /// <summary>
            /// Variant of GetCurEpt with the same leftmost rule but different tie handling. Two
            /// collinear outgoing edges are settled by the partner's direction alone, without
            /// GetCrossData. Equal cross values keep this node. A collinear ep is grouped with the
            /// left turns.
            /// </summary>
            public EPoint GetCurEpt2()
            {
                EPoint ep = this;
                if (ep.Insert == null) return this;
                EPoint pre = ep.Prev;
                EPoint preIpE = ep.Insert;
                EPoint pr = null;
                // Both-collinear example: pre.N = (1,0), ep.N = (1,0), Insert.N = (−1,0) gives d3
                // = −1, so the Insert node is chosen.
                if (pre.Point.C == 0)
                {
                    double dValue1 = pre.N % ep.N;
                    double dValue2 = pre.N % preIpE.N;
                    dValue1 = Math.Abs(dValue1) < 1e-3 ? 0 : dValue1;
                    dValue2 = Math.Abs(dValue2) < 1e-3 ? 0 : dValue2;
                    if (dValue1 == 0 && dValue2 == 0) 
                    {
                        double d3 = pre.N * preIpE.N;
                        if (d3 > 0)
                            pr = ep;
                        else
                            pr = preIpE;
                    }
                    else if (dValue1 == dValue2)
                        pr = ep;
                    else if (dValue1 >= 0)
                    {
                        if (dValue2 < 0)
                            pr = ep;
                        else if (dValue2 == 0)
                        {
                            double d3 = pre.N * preIpE.N;
                            if (d3 > 0)
                                pr = ep;
                            else pr = preIpE;
                        }
                        else
                        {
                            double d1 = pre.N * ep.N;
                            double d2 = pre.N * preIpE.N;
                            if (d1 > d2)
                                pr = preIpE;
                            else pr = ep;
                        }
                    }
                    else if (dValue2 > 0)
                        pr = preIpE;
                    else if (dValue2 == 0)
                    {
                        double d3 = pre.N * preIpE.N;
                        if (d3 > 0)
                            pr = preIpE;
                        else
                            pr = ep;
                    }
                    else
                    {
                        double d1 = pre.N * ep.N;
                        double d2 = pre.N * preIpE.N;
                        if (d1 > d2)
                            pr = ep;
                        else
                            pr = preIpE;
                    }
                }
                else if (ep.Point.C != 0)
                {
                    double dValue = ep.N % preIpE.N;
                    if (dValue > 0)
                        pr = preIpE;
                    else
                        pr = ep;
                }
                else
                {
                    Arc2d pag = pre.Arc;
                    Vector2d vI = ep.Point.To2d() - pag.Circle;
                    Vector2d vNY = vI.Normal().Rotate90();
                    if (pre.Point.C < 0)
                        vNY = -vNY;

                    double dF1 = vNY % ep.N;
                    double dF2 = vNY % preIpE.N;
                    dF1 = Math.Abs(dF1) < 1e-3 ? 0 : dF1;
                    dF2 = Math.Abs(dF2) < 1e-3 ? 0 : dF2;
                    if (dF1 == dF2)
                        pr = ep;
                    else if (dF1 >= 0)
                    {
                        if (dF2 <= 0)
                            pr = ep;
                        else
                        {
                            double d1 = vNY * ep.N;
                            double d2 = vNY * preIpE.N;
                            if (d1 > d2)
                                pr = preIpE;
                            else
                                pr = ep;
                        }
                    }
                    else if (dF2 > 0)
                        pr = preIpE;
                    else if (dF2 == 0)
                    {
                        double d3 = vNY * preIpE.N;
                        if (d3 > 0)
                            pr = preIpE;
                        else
                            pr = ep;
                    }
                    else
                    {
                        double d1 = vNY * ep.N;
                        double d2 = vNY * preIpE.N;
                        if (d1 > d2)
                            pr = ep;
                        else
                            pr = preIpE;
                    }
                }
                return pr;
            }
            /// <summary>
            /// Records at a crossing node which ring the leftmost continuation belongs to. Status
            /// becomes −1 when the partner's outgoing edge is the more leftward one and 1 when this
            /// node's own edge is; equal crosses give 1. It reads Prev, Insert and N, so the
            /// intersection routines call it only after both nodes are linked. Example: pre.N =
            /// (1,0), ep.N = (0,−1), Insert.N = (0,1) gives Status −1.
            /// </summary>
            public void SetCurStatus()
            {
                EPoint ep = this;
                if (ep.Insert == null) return;
                EPoint pre = ep.Prev;
                EPoint preIpE = ep.Insert;
                if (pre.Point.C == 0)
                {
                    double dValue1 = pre.N % ep.N;
                    double dValue2 = pre.N % preIpE.N;
                    dValue1 = Math.Abs(dValue1) < 1e-3 ? 0 : dValue1;
                    dValue2 = Math.Abs(dValue2) < 1e-3 ? 0 : dValue2;
                    if (dValue1 == dValue2)
                        ep.Status = 1;
                    else if (dValue1 >= 0)
                    {
                        if (dValue2 <= 0)
                            ep.Status = 1;
                        else
                        {
                            double d1 = pre.N * ep.N;
                            double d2 = pre.N * preIpE.N;
                            if (d1 > d2)
                                ep.Status = -1;
                            else ep.Status = 1;
                        }
                    }
                    else if (dValue2 > 0)
                        ep.Status = -1;
                    else if (dValue2 == 0)
                    {
                        double d3 = pre.N * preIpE.N;
                        if (d3 > 0)
                            ep.Status = -1;
                        else
                            ep.Status = 1;
                    }
                    else
                    {
                        double d1 = pre.N * ep.N;
                        double d2 = pre.N * preIpE.N;
                        if (d1 > d2)
                            ep.Status = 1;
                        else
                            ep.Status = -1;
                    }
                }
                else if (ep.Point.C != 0)
                {
                    double dValue = ep.N % preIpE.N;
                    // The curved case uses a looser 1e-2 tolerance than the 1e-3 used elsewhere,
                    // and a zero cross gives 1.
                    dValue = Math.Abs(dValue) < 1e-2 ? 0 : dValue;

                    if (dValue > 0)
                        ep.Status = -1;
                    else if (dValue == 0)
                        ep.Status = 1;
                    else
                        ep.Status = 1;
                }
                else
                {
                    Arc2d pag = pre.Arc;
                    Vector2d vI = ep.Point.To2d() - pag.Circle;    // end point of pag
                    Vector2d vNY = vI.Normal().Rotate90();        // radius of  prev EPoint 
                    if (pre.Point.C < 0)
                        vNY = -vNY;

                    double dF1 = vNY % ep.N;    // cross data between arch - err-arch  and  err-arch - insert
                    double dF2 = vNY % preIpE.N;
                    dF1 = Math.Abs(dF1) < 1e-3 ? 0 : dF1;
                    dF2 = Math.Abs(dF2) < 1e-3 ? 0 : dF2;
                    if (dF1 == dF2)
                        ep.Status = 1;
                    else if (dF1 >= 0)
                    {
                        if (dF2 <= 0)
                            ep.Status = 1;
                        else
                        {
                            double d1 = vNY * ep.N;
                            double d2 = vNY * preIpE.N;
                            if (d1 > d2)
                                ep.Status = -1;
                            else ep.Status = 1;
                        }
                    }
                    else if (dF2 > 0)
                        ep.Status = -1;
                    else if (dF2 == 0)
                    {
                        double d3 = vNY * preIpE.N;
                        if (d3 > 0)
                            ep.Status = -1;
                        else
                            ep.Status = 1;
                    }
                    else
                    {
                        double d1 = vNY * ep.N;
                        double d2 = vNY * preIpE.N;
                        if (d1 > d2)
                            ep.Status = 1;
                        else
                            ep.Status = -1;
                    }
                 }
            }

        #endregion
        #region for seed region's inside judgement
            /// <summary>
            /// Computes mSt for every crossing node of the ring with the same left/right tests as
            /// SetCurStatus. The straight-case tests are chosen by whether ep's own edge is
            /// straight, where SetCurStatus looks at pre's edge, and pre.N is always taken as the
            /// incoming direction. Nodes without a partner are passed over.
            /// </summary>
            public void GetNextEPointA()
            {
                EPoint ep = this;
                do
                {
                    if (ep.Insert == null) ep = ep.Next;
                    else
                    {

                        EPoint pre = ep.Prev;
                        EPoint preIpE = ep.Insert;
                        if (ep.Point.C == 0)
                        {
                            double dValue1 = pre.N % ep.N;
                            double dValue2 = pre.N % preIpE.N;
                            dValue1 = Math.Abs(dValue1) < 1e-3 ? 0 : dValue1;
                            dValue2 = Math.Abs(dValue2) < 1e-3 ? 0 : dValue2;
                            if (dValue1 == dValue2)
                                ep.mSt = 1;
                            else if (dValue1 >= 0)
                            {
                                if (dValue2 <= 0)
                                    ep.mSt = 1;
                                else
                                {
                                    double d1 = pre.N * ep.N;
                                    double d2 = pre.N * preIpE.N;
                                    if (d1 > d2)
                                        ep.mSt = -1;
                                    else ep.mSt = 1;
                                }
                            }
                            else if (dValue2 > 0)
                                ep.mSt = -1;
                            else if (dValue2 == 0)
                            {
                                double d3 = pre.N * preIpE.N;
                                if (d3 > 0)
                                    ep.mSt = -1;
                                else
                                    ep.mSt = 1;
                            }
                            else
                            {
                                double d1 = pre.N * ep.N;
                                double d2 = pre.N * preIpE.N;
                                if (d1 > d2)
                                    ep.mSt = 1;
                                else
                                    ep.mSt = -1;
                            }
                        }
                        else
                        {
                            double dValue = ep.N % preIpE.N;
                            if (dValue > 0)
                                ep.mSt = -1;
                            else
                                ep.mSt = 1;
                        }
                        // ept1.N is the other ring's incoming direction at this crossing. Both
                        // partners become bone points when its incoming and outgoing directions
                        // lie on opposite sides of pre.N, or when it arrives against pre (dot
                        // below −0.999). Example: pre.N = (1,0), arriving along (0,1) and leaving
                        // along (0,−1) gives 1 × −1 < 0, so both are flagged; leaving along (0,1)
                        // gives +1 and no flag.
                        EPoint ept1 = ep.Insert.Prev;
                        if ((pre.N % ept1.N) * (pre.N % ep.Insert.N) < 0 || pre.N * ept1.N < -0.999)
                            ep.IsBonePt = ep.Insert.IsBonePt = true;
                        ep = ep.Next;
                    }
                } while (ep != this);
            }
            // just prev step mSt not break
            public void BreakA2(EPoint ep2 = null)
            {
                EPoint ep = this;
                // If every mSt is zero there is nothing to decide. This scan also guarantees that
                // the run loops below meet a nonzero node and stop.
                while (ep.mSt == 0)
                {
                    ep = ep.Next;
                    if (ep == this)
                        return;
                }

                EPoint cur = ep;
                while (true)
                { 
                    if (cur.mSt == -1)
                    {
                        List<EPoint> eps = new List<EPoint>();
                        eps.Add(cur);
                        cur = cur.Next;
                        for (; cur.mSt == 0; cur = cur.Next)
                            eps.Add(cur);
                        if (cur.mSt == 1 && !cur.IsBonePt)
                            eps.ForEach(p => p.IsEffict = false);
                        else if (cur.mSt == -1 || (cur.mSt == 1 && cur.IsBonePt))
                        {
                            if (ep2 == null)
                                if (cur != ep)
                                    continue;
                                else
                                    return;
                            EPoint ept0 = eps[0];
                            EPoint ept1 = ept0.Next;
                            Point2d pt;
                            // The run's test point is the midpoint of its first edge: the segment
                            // midpoint for a straight edge, or the arc midpoint for a curved one.
                            if (ept0.Point.C == 0)
                                pt = ept0.Point.To2d() + (ept1.Point.To2d() - ept0.Point.To2d()) * 0.5;
                            else
                            {
                                System.Nullable<Arc2d> pag = Arc2d.CreatorArc(ept0.Point.To2d(), ept1.Point.To2d(), ept0.Point.C);
                                Arc2d ag = pag.Value;
                                pt = ag.MidPoint;
                            }
                            // EptContainPt is evaluated a second time for the 0 case; inside (1)
                            // and on the boundary (0) both drop the run.
                            if (ep2.EptContainPt(pt) == 1)
                                eps.ForEach(p => p.IsEffict = false);
                            else if (ep2.EptContainPt(pt) == 0)
                            {
                                eps.ForEach(p => p.IsEffict = false);
                            }
                        }

                    }
                    else if (cur.mSt == 1)
                    {
                        List<EPoint> eps = new List<EPoint>();
                        eps.Add(cur);
                        cur = cur.Next;
                        for (; cur.mSt == 0; cur = cur.Next)
                            eps.Add(cur);
                        if (cur.mSt == -1)
                            eps.ForEach(p => p.IsEffict = true);
                        else if (cur.mSt == 1)
                        {
                            if (ep2 == null)
                                if (cur != ep)
                                    continue;
                                else
                                    return;

                            EPoint ept0 = eps[0];
                            EPoint ept1 = ept0.Next;
                            Point2d pt;
                            if (ept0.Point.C == 0)
                                pt = ept0.Point.To2d() + (ept1.Point.To2d() - ept0.Point.To2d()) * 0.5;
                            else
                            {
                                Arc2d ag = Arc2d.CreatorArc(ept0.Point.To2d(), ept1.Point.To2d(), ept0.Point.C).Value;
                                pt = ag.MidPoint;
                            }
                            if (ep2.EptContainPt(pt) == 1)
                                eps.ForEach(p => p.IsEffict = false);
                            else if (ep2.EptContainPt(pt) == 0)
                            {
                                eps.ForEach(p => p.IsEffict = false);
                            }
                        }
                    }
                    else if (cur.mSt == 0)
                        cur = cur.Next;
                    if (cur == ep)
                        break;
                }    
            }
            /// <summary>
            /// BreakRing uses this when the ring has no ±1 node. It cuts the ring into runs, each
            /// the current node plus the Status 0 nodes after it, and drops any run whose first
            /// edge has its midpoint inside or on ep2. A run also stops on reaching this node, so
            /// the walk ends after one lap.
            /// </summary>
            public void BreakAllZero(EPoint ep2)
            {
                EPoint ep = this;
                EPoint cur = ep;
                do
                {
                    List<EPoint> eps = new List<EPoint>();
                    eps.Add(cur);
                    cur = cur.Next;
                    while (cur.Status == 0)
                    {
                        eps.Add(cur);
                        cur = cur.Next;
                        if (cur == ep)
                            break;
                    }
                    EPoint ept0 = eps[0];
                    EPoint ept1 = ept0.Next;
                    Point2d pt;
                    if (ept0.Point.C == 0)
                        pt = ept0.Point.To2d() + (ept1.Point.To2d() - ept0.Point.To2d()) * 0.5;
                    else
                    {
                        Arc2d ag = Arc2d.CreatorArc(ept0.Point.To2d(), ept1.Point.To2d(), ept0.Point.C).Value;
                        pt = ag.MidPoint;
                    }
                    if (ep2.EptContainPt(pt) == 1 || ep2.EptContainPt(pt)==0)
                        eps.ForEach(p => p.IsEffict = false);
                }while (cur != ep);
            }

            /// <summary>
            /// Decides which edges of this ring are kept (IsEffict) from the Status values the
            /// intersection routines left on crossing nodes. Runs are a nonzero node plus the zero
            /// nodes after it, judged by their own Status and the Status of the node ending them.
            /// −1 then 1 or 2 drops the run. 1 then −1 or 2 keeps it. 2 then 1 drops it. 2 then 2
            /// drops it if its first edge's midpoint is inside or on ep2. Other pairs leave the
            /// flag unchanged.
            /// </summary>
            public void BreakRing(EPoint ep2 = null)
            {
                EPoint cur = this;
                // Looks for a node with Status −1 or 1 to start from. The search ends back at this
                // node after a lap without one, or at once when this node itself is −1 or 1; both
                // cases take the branch below.
                while (cur.Status == 0 || cur.Status == 2)
                {
                    cur = cur.Next;
                    if (cur == this)
                        break;
                }
                // Starts BreakAllZero at the first node with a nonzero Status. A ring whose every
                // Status is 0 is left as it is.
                if (cur == this)
                {
                    while (cur.Status == 0)
                    {
                        cur = cur.Next;
                        if (cur == this)
                            return;
                    }
                    cur.BreakAllZero(ep2);
                    return;
                }
                EPoint pt = cur;
                // Each pass consumes one run and leaves pt on the next nonzero node. Since cur is
                // nonzero, pt reaches it exactly and the loop ends after one lap.
                do
                {
                    if (pt.Status == -1)
                    {
                        List<EPoint> eps = new List<EPoint>();
                        eps.Add(pt);
                        pt = pt.Next;
                        for (; pt.Status == 0; pt = pt.Next)
                            eps.Add(pt);
                        if (pt.Status == 1 || pt.Status == 2)
                            eps.ForEach(p => p.IsEffict = false);

                    }
                    else if (pt.Status == 1)
                    {
                        List<EPoint> eps = new List<EPoint>();
                        eps.Add(pt);
                        pt = pt.Next;
                        for (; pt.Status == 0; pt = pt.Next)
                            eps.Add(pt);
                        if (pt.Status == -1 || pt.Status == 2)
                            eps.ForEach(p => p.IsEffict = true);

                    }
                    else if (pt.Status == 2)
                    {
                        List<EPoint> eps = new List<EPoint>();
                        eps.Add(pt);
                        pt = pt.Next;
                        for (; pt.Status == 0; pt = pt.Next)
                            eps.Add(pt);
                        if (pt.Status == 1)
                            eps.ForEach(p => p.IsEffict = false);
                        else if (pt.Status == 2)
                        {
                            EPoint ept0 = eps[0];
                            EPoint ept1 = ept0.Next;
                            Point2d pt0;
                            if (ept0.Point.C == 0)
                                pt0 = ept0.Point.To2d() + (ept1.Point.To2d() - ept0.Point.To2d()) * 0.5;
                            else
                            {
                                System.Nullable<Arc2d> pag = Arc2d.CreatorArc(ept0.Point.To2d(), ept1.Point.To2d(), ept0.Point.C);
                                if (pag.HasValue)
                                {
                                    Arc2d ag = pag.Value;
                                    pt0 = ag.MidPoint;
                                }
                                else
                                    pt0 = ept0.Point.To2d() + (ept1.Point.To2d() - ept0.Point.To2d()) * 0.5;
                            }
                            if (ep2.EptContainPt(pt0) == 1 || ep2.EptContainPt(pt0) == 0)
                                eps.ForEach(p => p.IsEffict = false);
                        }
                    }
                } while (pt != cur);
            }
            #endregion
        #region circle radius intersection
           
            /// <summary>
            /// Tests whether pt is on the arc; its distance from the circle is not checked. It
            /// returns true within 1 of either endpoint. Otherwise pt's angle about the centre must
            /// lie between StartAngle and EndAngle. When StartAngle exceeds EndAngle, the bound
            /// nearer pt's angle is shifted by 2π. Example: start 6.11, end 0.17. Angle 0.09 moves
            /// the start to −0.17 and passes. Angle 6.20 moves the end to 6.45 and passes.
            /// </summary>
            public bool ArcHasPoint(Arc2d arc, Point2d pt)
            {
                double d1, d2;
                double s;
                double e;
                Vector2d vS = pt - arc.StartPoint;
                d1 = vS.Length();
                Vector2d vE = pt - arc.EndPoint;
                d2 = vE.Length();
                double dAngle = Arc2d.NormalizeAngle((pt - arc.Circle).Angle());
                s = arc.StartAngle;
                e = arc.EndAngle;
                if (s > e)
                {
                    double mS = Math.Abs(dAngle - s);
                    double mE = Math.Abs(dAngle - e);
                    if (mS < mE)
                        e += 2 * Math.PI;
                    else
                        s -= 2 * Math.PI;
                }

                if (d1 < 1 || d2 < 1)
                    return true;

                return dAngle >= s && dAngle <= e;
            }

            /// <summary>
            /// Inserts at most one crossing between arc edges p1 and p2 into both rings. Circles
            /// more than 1 apart (d &gt; r1 + r2 + 1), or within 1 of touching from outside, are
            /// skipped. Only crossings on both arcs remain. With two, one lying on an endpoint of
            /// both edges is dropped, and if two still remain, the one nearer p1's start by angle
            /// is used. Later RingInters passes meet the split-off remainder and can find the other
            /// crossing there.
            /// </summary>
            public void GetArcWithArcInter(EPoint p1, EPoint p2)
            {
                Point2d[] pts = null;
                Vector2d vR = p1.Arc.Circle - p2.Arc.Circle;
                double d = vR.Length();
                if (d > p1.Arc.Radius + p2.Arc.Radius + 1)
                    return;
                if (Math.Abs(p1.Arc.Radius + p2.Arc.Radius - d) <= 1)
                    return;
                Circle2d c1 = new Circle2d(p1.Arc.Circle, p1.Arc.Radius);
                Circle2d c2 = new Circle2d(p2.Arc.Circle, p2.Arc.Radius);
                pts = c1.IntersectPoint(c2);
                if (pts == null)
                    return;
                if (pts.Length == 1)
                {
                    if (!ArcHasPoint(p1.Arc, pts[0]) || !ArcHasPoint(p2.Arc, pts[0]))
                        return;
                }
                else if (pts.Length == 2)
                {
                    bool f1 = ArcHasPoint(p1.Arc, pts[0]);
                    bool f2 = ArcHasPoint(p2.Arc, pts[0]);
                    bool f3 = ArcHasPoint(p1.Arc, pts[1]);
                    bool f4 = ArcHasPoint(p2.Arc, pts[1]);
                    List<Point2d> list = new List<Point2d>();
                    if (f1 && f2)
                        list.Add(pts[0]);
                    if (f3 && f4)
                        list.Add(pts[1]);
                    pts = list.ToArray();
                    if (pts.Length == 0)
                        return;
                }

                // flag1 to flag4 are 0 when the crossing coincides (within sPrecision) with p1's
                // start, p1's end, p2's start or p2's end, in that order.
                int flag1 = 1;
                int flag2 = 1;
                int flag3 = 1;
                int flag4 = 1;
                if (pts.Length == 2)
                {
                    List<Point2d> list = new List<Point2d>();
                    if ((!EqualsP(pts[0], p1.Point.Point()) && !EqualsP(pts[0], p1.Next.Point.Point())) ||
                        (!EqualsP(pts[0], p2.Point.Point()) && !EqualsP(pts[0], p2.Next.Point.Point())))
                    {
                        list.Add(pts[0]);
                    }
                    if ((!EqualsP(pts[1], p1.Point.Point()) && !EqualsP(pts[1], p1.Next.Point.Point())) ||
                        (!EqualsP(pts[1], p2.Point.Point()) && !EqualsP(pts[1], p2.Next.Point.Point())))
                    {
                        list.Add(pts[1]);
                    }
                    if (list.Count == 0)
                        return;
                    if (list.Count == 2)
                    {
                        double d1 = (p1.Point.To2d() - p1.Arc.Circle) * (list[0] - p1.Arc.Circle);
                        double d2 = (p1.Point.To2d() - p1.Arc.Circle) * (list[1] - p1.Arc.Circle);
                        if (d1 < d2)
                            list.RemoveAt(0);
                    }
                    pts = list.ToArray();
                }
                if (EqualsP(pts[0], p1.Point.To2d()))
                    flag1 = 0;
                if (EqualsP(pts[0], p1.Next.Point.To2d()))
                    flag2 = 0;
                if (EqualsP(pts[0], p2.Point.To2d()))
                    flag3 = 0;
                if (EqualsP(pts[0], p2.Next.Point.To2d()))
                    flag4 = 0;
                
                EPoint pt1 = null;
                EPoint pt2 = null;
                // Splits p1's arc at the crossing angle ea: arc1 runs from the start angle to ea
                // and arc2 from ea to the end angle, and each C is the tangent of a quarter of its
                // piece's sweep. A 90° arc cut in the middle gives two 45° pieces, each with C =
                // tan 11.25° ≈ 0.199, against 0.414 for the whole arc.
                Vector2d v1 = pts[0] - p1.Arc.Circle;
                double ea = v1.Angle();
                Arc2d arc1 = new Arc2d(p1.Arc.Circle, p1.Arc.StartAngle, ea, p1.Arc.Radius);
                Arc2d arc2 = new Arc2d(p1.Arc.Circle, ea, p1.Arc.EndAngle, p1.Arc.Radius);
                double d3 = Math.Tan(arc1.TotalAngle / 4);
                double d4 = Math.Tan(arc2.TotalAngle / 4);
                // For a negative C the two values are swapped and negated. d3 is always the one
                // written to p1 and d4 the one given to the new node that follows it.
                if (p1.Point.C < 0)  
                {
                    Overt.Swap(ref d3, ref d4);
                    d3 = -d3;
                    d4 = -d4;
                }
                Vector2d v2 = pts[0] - p2.Arc.Circle;
                double ea2 = v2.Angle();
                Arc2d arc3 = new Arc2d(p2.Arc.Circle, p2.Arc.StartAngle, ea2, p2.Arc.Radius);
                Arc2d arc4 = new Arc2d(p2.Arc.Circle, ea2, p2.Arc.EndAngle, p2.Arc.Radius);
                double d5 = Math.Tan(arc3.TotalAngle / 4);
                double d6 = Math.Tan(arc4.TotalAngle / 4);
                if (p2.Point.C < 0)  
                {
                    Overt.Swap(ref d5, ref d6);
                    d5 = -d5;
                    d6 = -d6;
                }

                // Proper crossing: two new nodes are made at the point, one per ring. p1 and p2
                // keep their start and take the first piece's C, and the new nodes carry the
                // remainder.
                if (flag1 != 0 && flag2 != 0 && flag3 != 0 && flag4 != 0)
                {
                    pt1 = new EPoint(new Snow.PolyPoint(pts[0], d4)); pt2 = new EPoint(new Snow.PolyPoint(pts[0], d6));
                    p1.Point.C = d3; p2.Point.C = d5;
                }
                else
                {
                    // Crossing on a vertex: existing nodes are reused instead of new ones. pt1 is
                    // p1 when the crossing is on p1's start and p1's successor otherwise. A reused
                    // node that was an original vertex becomes a bone point.
                    if (flag1 == 0 || flag2 == 0)
                    {
                        if (flag3 == 0 || flag4 == 0)
                        {
                            pt1 = flag1 == 0 ? p1 : p1.Next;
                            pt2 = flag3 == 0 ? p2 : p2.Next;
                            if (pt1.IsOrign) pt1.IsBonePt = true;
                            if (pt2.IsOrign) pt2.IsBonePt = true;
                        }
                        else
                        {
                            pt1 = flag1 == 0 ? p1 : p1.Next;
                            pt2 = new EPoint(new Snow.PolyPoint(pt1.Point.To2d(), d6));
                            p2.Point.C = d5;
                            if (pt1.IsOrign) pt1.IsBonePt = true;
                        }
                    }
                    else
                    {
                        pt2 = flag3 == 0 ? p2 : p2.Next;
                        pt1 = new EPoint(new Snow.PolyPoint(pt2.Point.To2d(), d4));
                        p1.Point.C = d3;
                        if (pt2.IsOrign) pt2.IsBonePt = true;
                    } 
                }

                // Links a new node after p1. pt1 takes p1's old successor first, because
                // p1.SetNext overwrites it. p1.SetNext also rebuilds p1's arc from the C set
                // above.
                if (pt1 != p1 && pt1 != p1.Next)
                {
                    pt1.SetNext(p1.Next);
                    p1.SetNext(pt1);
                }
                if (pt2 != p2 && pt2 != p2.Next)
                {
                    pt2.SetNext(p2.Next);
                    p2.SetNext(pt2);
                }
                // The first partner assigned stays, so a reused vertex that is already paired
                // keeps its earlier partner.
                if (pt1.Insert == null)
                    pt1.Insert = pt2;
                if (pt2.Insert == null)
                    pt2.Insert = pt1;
                // Status is written only on nodes still at 0. A proper crossing gets the
                // left/right value from SetCurStatus, and a node sitting on an existing vertex
                // gets 2. A new node facing such a vertex gets SetCurStatus.
                if (flag1 != 0 && flag2 != 0 && flag3 != 0 && flag4 != 0)
                {
                    if (pt1.Status == 0)
                        pt1.SetCurStatus();
                    if (pt2.Status == 0)
                        pt2.SetCurStatus();
                }
                else
                {
                    if (flag1 == 0 || flag2 == 0) 
                    {
                        if (flag3 == 0 || flag4 == 0)   
                        {
                            if (pt1.Status == 0)
                                pt1.Status = 2;
                            if (pt2.Status == 0)
                                pt2.Status = 2;
                        }
                        else  
                        {
                            if (pt1.Status == 0)
                                pt1.Status = 2;
                            if (pt2.Status == 0)
                                pt2.SetCurStatus();  
                        }
                    }
                    else
                    {
                        if (pt1.Status == 0)
                            pt1.SetCurStatus();
                        if (pt2.Status == 0)
                            pt2.Status = 2;
                    }
                }
            }

            /// <summary>
            /// Same procedure as GetArcWithArcInter, for arc edge p1 and straight edge p2. d is the
            /// centre's distance from p2's line, and lines farther than r + 1, or within 1 of
            /// tangent, are skipped. Crossings must also pass IsInSegment, which allows 3 past
            /// either end. Only p1's arc is re-split; p2's new node is straight, since a split
            /// segment keeps C at 0.
            /// </summary>
            public void GetArcWithLineInter(EPoint p1, EPoint p2)
            {//p1 is arch  p2 is line
                Point2d[] pts = null;
                double d = Math.Abs((p1.Arc.Circle - p2.Point.To2d()) * p2.N.Rotate90());
                if (d > p1.Arc.Radius + 1)
                    return;
                if (Math.Abs(d - p1.Arc.Radius) <= 1)
                    return;
                Circle2d c1 = new Circle2d(p1.Arc.Circle, p1.Arc.Radius);
                Line2d l1 = new Line2d(p2.N, p2.Point.Point());
                pts = c1.IntersectPoint(l1);
                if (pts == null)
                    return;

                // 计算交点是否在圆弧上
                if (pts.Length == 1)
                {
                    if (!ArcHasPoint(p1.Arc, pts[0])) 
                        return;
                }
                else if (pts.Length == 2)
                {
                    if (!ArcHasPoint(p1.Arc, pts[0]) && !ArcHasPoint(p1.Arc, pts[1]))
                        return;
                    // If only one of the two circle crossings lies on the arc, only that one is
                    // kept; if both do, both stay.
                    if (ArcHasPoint(p1.Arc, pts[0]) && !ArcHasPoint(p1.Arc, pts[1]))
                        pts = new Point2d[] { pts[0] };
                    else if (!ArcHasPoint(p1.Arc, pts[0]) && ArcHasPoint(p1.Arc, pts[1]))
                        pts = new Point2d[] { pts[1] };
                }

                if (pts == null) return;
                if (pts.Length == 1)
                {
                    if (!IsInSegment(pts[0], p2)) return;
                }
                else if (pts.Length == 2)
                {
                    if (!IsInSegment(pts[0], p2) && !IsInSegment(pts[1], p2)) 
                        return;
                    if (IsInSegment(pts[0], p2) && !IsInSegment(pts[1], p2))
                        pts = new Point2d[] { pts[0] };
                    else if (!IsInSegment(pts[0], p2) && IsInSegment(pts[1], p2))
                        pts = new Point2d[] { pts[1] };
                }
                int flag1 = 1;
                int flag2 = 1;
                int flag3 = 1;
                int flag4 = 1;
                if (pts.Length == 2)
                {
                    List<Point2d> list = new List<Point2d>();
                    if ((!EqualsP(pts[0], p1.Point.Point()) && !EqualsP(pts[0], p1.Next.Point.Point())) ||
                        (!EqualsP(pts[0], p2.Point.Point()) && !EqualsP(pts[0], p2.Next.Point.Point())))
                    {
                        list.Add(pts[0]);
                    }
                    if ((!EqualsP(pts[1], p1.Point.Point()) && !EqualsP(pts[1], p1.Next.Point.Point())) ||
                        (!EqualsP(pts[1], p2.Point.Point()) && !EqualsP(pts[1], p2.Next.Point.Point())))
                    {
                        list.Add(pts[1]);
                    }
                    if (list.Count == 0) return;
                    // Of two candidates, the one nearer p1's start by angle (larger dot with the
                    // start radius) is used. When the first already is that one, both stay in the
                    // list and only pts[0] is read below.
                    if (list.Count == 2)
                    {
                        double d1 = (p1.Point.To2d() - p1.Arc.Circle) * (list[0] - p1.Arc.Circle);
                        double d2 = (p1.Point.To2d() - p1.Arc.Circle) * (list[1] - p1.Arc.Circle);
                        if (d1 < d2)
                            list.RemoveAt(0);
                    }
                    pts = list.ToArray();
                }
                if (EqualsP(pts[0], p1.Point.To2d()))
                    flag1 = 0;
                if (EqualsP(pts[0], p1.Next.Point.To2d()))
                    flag2 = 0;
                if (EqualsP(pts[0], p2.Point.Point()))
                    flag3 = 0;
                if (EqualsP(pts[0], p2.Next.Point.To2d()))
                    flag4 = 0;
                EPoint pt1 = null;
                EPoint pt2 = null;

                Vector2d v1 = pts[0] - p1.Arc.Circle;
                double ea = v1.Angle();
                Arc2d arc1 = new Arc2d(p1.Arc.Circle, p1.Arc.StartAngle, ea, p1.Arc.Radius);
                Arc2d arc2 = new Arc2d(p1.Arc.Circle, ea, p1.Arc.EndAngle, p1.Arc.Radius);
                double d3 = Math.Tan(arc1.TotalAngle / 4);
                double d4 = Math.Tan(arc2.TotalAngle / 4);
                if (p1.Point.C < 0)
                {
                    Overt.Swap(ref d3, ref d4);
                    d3 = -d3;
                    d4 = -d4;
                }

                if (flag1 != 0 && flag2 != 0 && flag3 != 0 && flag4 != 0)
                {
                    pt1 = new EPoint(new Snow.PolyPoint(pts[0], d4));
                    pt2 = new EPoint(new Snow.PolyPoint(pts[0]));
                    p1.Point.C = d3;
                }
                else
                {
                    if (flag1 == 0 || flag2 == 0)
                    {
                        if (flag3 == 0 || flag4 == 0)
                        {
                            pt1 = flag1 == 0 ? p1 : p1.Next;
                            pt2 = flag3 == 0 ? p2 : p2.Next;
                            if (pt1.IsOrign) pt1.IsBonePt = true;
                            if (pt2.IsOrign) pt2.IsBonePt = true;
                        }
                        else
                        {
                            pt1 = flag1 == 0 ? p1 : p1.Next;
                            // The new node on p2's straight ring is placed at pt1's point and
                            // given C 0, so its edge stays straight.
                            pt2 = new EPoint(pt1.Point);
                            pt2.Point.C = 0;
                            if (pt1.IsOrign) pt1.IsBonePt = true;

                        }
                    }
                    else
                    {
                        pt2 = flag3 == 0 ? p2 : p2.Next;
                        pt1 = new EPoint(new Snow.PolyPoint(pt2.Point.To2d(), d4));
                        p1.Point.C = d3;
                        if (pt2.IsOrign) pt2.IsBonePt = true;
                    } 
                }

                if (pt1 != p1 && pt1 != p1.Next)
                {
                    pt1.SetNext(p1.Next);
                    p1.SetNext(pt1);
                }
                if (pt2 != p2 && pt2 != p2.Next)
                {
                    pt2.SetNext(p2.Next);
                    p2.SetNext(pt2);
                }
                if (pt1.Insert == null)
                    pt1.Insert = pt2;
                if (pt2.Insert == null)
                    pt2.Insert = pt1;
                if (flag1 != 0 && flag2 != 0 && flag3 != 0 && flag4 != 0)
                {
                    if (pt1.Status == 0) 
                        pt1.SetCurStatus();
                    if (pt2.Status == 0) 
                        pt2.SetCurStatus();
                }
                else
                {
                    if (flag1 == 0 || flag2 == 0)    ///ep1 should be break
                    {
                        if (flag3 == 0 || flag4 == 0)     //  because two start points are equal
                        {
                            if (pt1.Status == 0)
                                pt1.Status = 2;
                            if (pt2.Status == 0)
                                pt2.Status = 2;
                        }
                        else
                        {
                            if (pt1.Status == 0)
                                pt1.Status = 2;
                            if (pt2.Status == 0)
                                pt2.SetCurStatus();  
                        }
                    }
                    else
                    {
                        if (pt1.Status == 0)
                            pt1.SetCurStatus();
                        if (pt2.Status == 0)
                            pt2.Status = 2;
                    }
                }


            }

            /// <summary>
            /// Mirror of GetArcWithLineInter for straight p1 and arc p2: p2's arc is split and p1
            /// gets a straight node. When two candidates both lie on endpoints of both edges, all
            /// four end nodes get Status 2 and nothing is inserted. Of two remaining candidates,
            /// the one at the smaller distance along p1 from its start is used.
            /// </summary>
            public void GetLineWithArcInter(EPoint p1, EPoint p2)
            {//p1 is line  p2 is arch
                Point2d[] pts = null;
                double d = Math.Abs((p2.Arc.Circle - p1.Point.To2d()) * p1.N.Rotate90());
                if (d > p2.Arc.Radius + 1)
                    return;
                if (Math.Abs(d - p2.Arc.Radius) <= 1)
                    return;
                Circle2d c1 = new Circle2d(p2.Arc.Circle, p2.Arc.Radius);
                Line2d l1 = new Line2d(p1.N, p1.Point.Point());
                pts = c1.IntersectPoint(l1);
                if (pts == null)
                    return;
                if (pts.Length == 1)
                {
                    if (!ArcHasPoint(p2.Arc, pts[0])) return;
                }
                else if (pts.Length == 2)
                {
                    if (!ArcHasPoint(p2.Arc, pts[0]) && !ArcHasPoint(p2.Arc, pts[1]))
                        return;
                    if (ArcHasPoint(p2.Arc, pts[0]) && !ArcHasPoint(p2.Arc, pts[1]))
                        pts = new Point2d[] { pts[0] };
                    else if (!ArcHasPoint(p2.Arc, pts[0]) && ArcHasPoint(p2.Arc, pts[1]))
                        pts = new Point2d[] { pts[1] };
                }

                if (pts == null) return;
                if (pts.Length == 1)
                {
                    if (!IsInSegment(pts[0], p1)) return;
                }
                else if (pts.Length == 2)
                {
                    if (!IsInSegment(pts[0], p1) && !IsInSegment(pts[1], p1)) return;
                    if (IsInSegment(pts[0], p1) && !IsInSegment(pts[1], p1))
                        pts = new Point2d[] { pts[0] };
                    else if (!IsInSegment(pts[0], p1) && IsInSegment(pts[1], p1))
                        pts = new Point2d[] { pts[1] };
                }
                int flag1 = 1;
                int flag2 = 1;
                int flag3 = 1;
                int flag4 = 1;
                if (pts.Length == 2)
                {
                    List<Point2d> list = new List<Point2d>();
                    if ((!EqualsP(pts[0], p1.Point.Point()) && !EqualsP(pts[0], p1.Next.Point.Point())) ||
                        (!EqualsP(pts[0], p2.Point.Point()) && !EqualsP(pts[0], p2.Next.Point.Point())))
                    {
                        list.Add(pts[0]);
                    }
                    if ((!EqualsP(pts[1], p1.Point.Point()) && !EqualsP(pts[1], p1.Next.Point.Point())) ||
                        (!EqualsP(pts[1], p2.Point.Point()) && !EqualsP(pts[1], p2.Next.Point.Point())))
                    {
                        list.Add(pts[1]);
                    }
                    // Here both crossings are shared endpoints, so the four nodes are marked
                    // Status 2, overwriting what they held.
                    if (list.Count == 0) 
                    {
                        p1.Status = 2;
                        p1.Next.Status = 2;
                        p2.Status = 2;
                        p2.Next.Status = 2;
                        return;
                    }    
                   
                    if (list.Count == 2)
                    {
                        // Example: p1 starts at (0,0) along (1,0), with candidates at X 7 and 3.
                        // d1 = 7 > d2 = 3, so the first is removed and the crossing at X 3 is
                        // used.
                        double d1 = (list[0] - p1.Point.To2d()) * p1.N;
                        double d2 = (list[1] - p1.Point.To2d()) * p1.N;
                        if (d1 > d2)
                            list.RemoveAt(0);
                    }
                    pts = list.ToArray();
                }
                if (EqualsP(pts[0], p1.Point.To2d()))
                    flag1 = 0;
                if (EqualsP(pts[0], p1.Next.Point.To2d()))
                    flag2 = 0;
                if (EqualsP(pts[0], p2.Point.To2d()))
                    flag3 = 0;
                if (EqualsP(pts[0], p2.Next.Point.To2d()))
                    flag4 = 0;
                EPoint pt1 = null;
                EPoint pt2 = null;
 
                Vector2d v1 = pts[0] - p2.Arc.Circle;
                double ea = v1.Angle();
                Arc2d arc1 = new Arc2d(p2.Arc.Circle, p2.Arc.StartAngle, ea, p2.Arc.Radius);
                Arc2d arc2 = new Arc2d(p2.Arc.Circle, ea, p2.Arc.EndAngle, p2.Arc.Radius);
                double d3 = Math.Tan(arc1.TotalAngle / 4);
                double d4 = Math.Tan(arc2.TotalAngle / 4);
                if (p2.Point.C < 0)
                {
                    Overt.Swap(ref d3, ref d4);
                    d3 = -d3;
                    d4 = -d4;

                }

                if (flag1 != 0 && flag2 != 0 && flag3 != 0 && flag4 != 0)
                {
                    pt1 = new EPoint(new Snow.PolyPoint(pts[0]));
                    pt2 = new EPoint(new Snow.PolyPoint(pts[0], d4));
                    p2.Point.C = d3;
                }
                else
                {
                    if (flag1 == 0 || flag2 == 0)
                    {
                        if (flag3 == 0 || flag4 == 0)
                        {
                            pt1 = flag1 == 0 ? p1 : p1.Next;
                            pt2 = flag3 == 0 ? p2 : p2.Next;
                            if (pt1.IsOrign) pt1.IsBonePt = true;
                            if (pt2.IsOrign) pt2.IsBonePt = true;
                        }
                        else
                        {
                            pt1 = flag1 == 0 ? p1 : p1.Next;
                            pt2 = new EPoint(new Snow.PolyPoint(pt1.Point.To2d(), d4));
                            p2.Point.C = d3;
                            if (pt1.IsOrign) pt1.IsBonePt = true;
                        }
                    }
                    else
                    {
                        pt2 = flag3 == 0 ? p2 : p2.Next;
                        pt1 = new EPoint(pt2.Point);
                        pt1.Point.C = 0;
                        if (pt2.IsOrign) pt2.IsBonePt = true;

                    }
                }
                if (pt1 != p1 && pt1 != p1.Next)
                {
                    pt1.SetNext(p1.Next);
                    p1.SetNext(pt1);
                }
                if (pt2 != p2 && pt2 != p2.Next)
                {
                    pt2.SetNext(p2.Next);
                    p2.SetNext(pt2);
                }
                if (pt1.Insert == null)
                    pt1.Insert = pt2;
                if (pt2.Insert == null)
                    pt2.Insert = pt1;
                if (flag1 != 0 && flag2 != 0 && flag3 != 0 && flag4 != 0)
                {
                    if (pt1.Status == 0) 
                        pt1.SetCurStatus();
                    if (pt2.Status == 0) 
                        pt2.SetCurStatus();
                }
                else
                {
                    if (flag1 == 0 || flag2 == 0)    //ep1 should be break
                    {
                        if (flag3 == 0 || flag4 == 0)     //  because two start points are equal
                        {
                            if (pt1.Status == 0)
                                pt1.Status = 2;
                            if (pt2.Status == 0)
                                pt2.Status = 2;
                        }
                        else
                        {
                            if (pt1.Status == 0)
                                pt1.Status = 2;
                            if (pt2.Status == 0)
                                pt2.SetCurStatus();  
                        }
                    }
                    else
                    {
                        if (pt1.Status == 0)
                            pt1.SetCurStatus();
                        if (pt2.Status == 0)
                            pt2.Status = 2;
                    }
                }
            }
            /// <summary>
            /// Inserts the crossing of straight edges p1 and p2. Nearly parallel edges (|cross|
            /// &lt; 0.005, about 0.29°) are skipped. o1 and o2 classify p1's endpoints by their
            /// side of p2's line, and t1 and t2 do the same for p2's endpoints against p1's line,
            /// with a tolerance of 1 and 0 meaning on the line. Equal values in either pair mean
            /// there is no crossing.
            /// </summary>
            public void GetTwoLinesInter(EPoint p1, EPoint p2)
            {
                if (Math.Abs(p1.N % p2.N) < 0.005) return;
                Vector2d r1= p2.N.Rotate90(); 
                int o1 = Overt.ThreeState(r1 * (p1.Point.To2d() - p2.Point.To2d()), 1);
                int o2 = Overt.ThreeState(r1 * (p1.Next.Point.To2d() - p2.Point.To2d()), 1);
                if (o1 == o2) return;
                r1 = p1.N.Rotate90();
                double f1 = r1 * (p2.Point.To2d() - p1.Point.To2d());
                double f2 = r1 * (p2.Next.Point.To2d() - p1.Point.To2d());
                int t1 = Overt.ThreeState(f1, 1);
                int t2 = Overt.ThreeState(f2, 1);
                if (t1 == t2) return;
                EPoint pt1 = null;
                EPoint pt2 = null;
                if (o1 != 0 && o2 != 0 && t1 != 0 && t2 != 0)
                {
                    // f1 and f2 are the distances of p2's endpoints from p1's line, so the
                    // crossing lies the fraction f1/(f1 − f2) along p2. f1 = 2 and f2 = −6 give t
                    // = 0.25, a quarter of the way from p2's start.
                    double t = f1 / (f1 - f2);
                    Point2d pt = p2.Point.To2d() + (p2.Next.Point.To2d() - p2.Point.To2d()) * t;
                    pt1 = new EPoint(new Snow.PolyPoint(pt)); pt2 = new EPoint(new Snow.PolyPoint(pt));
                }
                else
                {
                    // An endpoint lies on the other edge's line, so that node is reused: pt1 is p1
                    // when o1 is 0 and p1's successor otherwise, and pt2 follows t1 the same way.
                    if (o1 == 0 || o2 == 0)
                    {
                        if (t1 == 0 || t2 == 0) 
                        {
                            pt1 = (o1 == 0) ? p1 : p1.Next;
                            pt2 = (t1 == 0) ? p2 : p2.Next;
                            if (pt1.IsOrign) pt1.IsBonePt = true;
                            if (pt2.IsOrign) pt2.IsBonePt = true;
                        }
                        else  
                        {
                            pt1 = (o1 == 0) ? p1 : p1.Next;
                            pt2 = new EPoint(new Snow.PolyPoint(pt1.Point.To2d()));
                            if (pt1.IsOrign) pt1.IsBonePt = true;
                        }

                    }
                    else
                    {
                        pt2 = (t1 == 0) ? p2 : p2.Next;
                        pt1 = new EPoint(pt2.Point);
                        if (pt2.IsOrign) pt2.IsBonePt = true;

                    } 
                }


                // A crossing at the point of p1's or p2's predecessor ends the call before any
                // linking, pairing or status is done.
                if (EqualsP(pt1.Point, p1.Prev.Point))
                    return;
                if (EqualsP(pt2.Point, p2.Prev.Point))
                    return;
                if (pt1 != p1 && pt1 != p1.Next)
                {
                    pt1.SetNext(p1.Next);
                    p1.SetNext(pt1);
                }
                if (pt2 != p2 && pt2 != p2.Next)
                {
                    pt2.SetNext(p2.Next);
                    p2.SetNext(pt2);
                }
                if (pt1.Insert == null)
                    pt1.Insert = pt2;
                if (pt2.Insert == null)
                    pt2.Insert = pt1;
                if (o1 != 0 && o2 != 0 && t1 != 0 && t2 != 0)        //  eePoint1 and ePoint2 have intsPoint
                {
                    if (pt1.Status == 0) 
                        pt1.SetCurStatus();
                    if (pt2.Status == 0) 
                        pt2.SetCurStatus();
                }
                else
                {
                    if (o1 == 0 || o2 == 0)    //ep1 should be break
                    {
                        if (t1 == 0 || t2 == 0)     //  because two start points are equal
                        {
                            if (pt1.Status == 0)
                                pt1.Status = 2;
                            if (pt2.Status == 0)
                                pt2.Status = 2;
                        }
                        else
                        {
                            if (pt1.Status == 0)
                                pt1.Status = 2;
                            if (pt2.Status == 0)
                                pt2.SetCurStatus();  
                        }
                    }
                    else
                    {
                        if (pt1.Status == 0)
                            pt1.SetCurStatus();
                        if (pt2.Status == 0)
                            pt2.Status = 2;
                    }
                }

            }
            /// <summary>
            /// Tests this node's edge against every edge of ee's ring, choosing the routine by
            /// which edges are curved; this edge is always the first argument. A split shortens
            /// this edge and inserts a node after ep. Each following test therefore sees the
            /// shortened edge, and the loop also visits the new piece of ee's ring.
            /// </summary>
            public void GetIntersE(EPoint ee)
            {
                EPoint ep = ee;
                do
                {
                    if ((Point.C == 0) && (ep.Point.C == 0)) 
                        this.GetTwoLinesInter(this, ep);        
                    else if ((Point.C != 0) && (ep.Point.C == 0)) 
                        this.GetArcWithLineInter(this, ep);      
                    else if ((Point.C == 0) && (ep.Point.C != 0))  
                        this.GetLineWithArcInter(this, ep);      
                    else
                        this.GetArcWithArcInter(this, ep);
                    ep = ep.Next;  
                } while (ep != ee);
            }

            /// <summary>
            /// Reverses ep2 first and hands the reversed ring back through ep2, so the caller's
            /// reference then points at a new ring running the other way. The old ring gets no
            /// crossings.
            /// </summary>
            public void InsertNode(ref EPoint ep2)
            {
                ep2 = ep2.ReverseE();
                this.RingInters(ep2);
            }

            /// <summary>
            /// The same insertion without reversal: ep2's own ring receives the crossings, and the
            /// reference is not reassigned.
            /// </summary>
            public void InsertNodeE(ref EPoint ep2)
            {
                this.RingInters(ep2);
            }
        #endregion
        #region add node
            /// <summary>
            /// Classifies the midpoint of ept's first edge (the chord midpoint, even for an arc)
            /// against this ring. It returns 1 inside, −1 outside, 2 when the midpoint lies on an
            /// edge of this ring running the same way as ept's edge, and 0 when on one running the
            /// opposite way. Crossings are appended to pts. The filtering below rebinds the local
            /// pts, so the caller's list receives the unfiltered crossings.
            /// </summary>
            public int PtInside(EPoint ept, List<Point2d> pts)
            {
                EPoint next = ept.Next;
                Point2d pt = ept.Point.To2d() + (next.Point.To2d() - ept.Point.To2d()) * 0.5;
                Line2d ly = new Line2d(Vector2d.XAxis, pt);
                EPoint ep = this;
                Bound2d ee = ep.GetBound();
                // The bounding box is padded by 0.1 each way; a midpoint outside it is outside the
                // ring.
                ee = new Bound2d(new Point2d(ee.X1 - 0.1, ee.Y1 - 0.1), new Point2d(ee.X2 + 0.1, ee.Y2 + 0.1));   
                if (!ee.Contain(pt))
                    return -1;
                // The walk gives up and reports −1 on reaching the 51st node.
                int num = 0;
                do
                {
                    num++;
                    if (num > 50)
                        return -1;
                    EPoint next2 = ep.Next;
                    if (ep.Point.C == 0)      // linear
                    {
                        Line2d l = new Line2d(ep.Point.Point(), next2.Point.Point()); 
                        Vector2d vv= pt - ep.Point.Point();
                        double d1 = vv *ep.N;
                        double d2 = (next2.Point.Point() - ep.Point.Point())*ep.N;
                        // On-edge test: within 0.1 of the line and between the ends. The sign of
                        // ept's direction along this edge then chooses between same-way (2) and
                        // opposite (0).
                        if (Math.Abs(vv * ep.N.Rotate90()) < 1e-1 && d1 >= 0 && d1 <= d2)
                        {
                            if ((next.Point.To2d() - ept.Point.To2d()) * ep.N > 0)
                                return 2;
                            else
                                return 0;
                        }
                        if (!ly.isIntersect(l))       // do not have intersect
                            { ep = ep.Next; continue; }

                        Point2d ip = ly.IntersectPoint(l);
                        double proj = (ip - ep.Point.Point()) * ep.N;
                        // Crossings more than 1 from both ends always count. A crossing within 1
                        // of an end counts only if the edge's other end lies above it, so a vertex
                        // is counted once for each edge rising from it.
                        if (proj > 1 && proj < d2 - 1)
                            pts.Add(ip);
                        else if (Math.Abs(proj) < 1)
                        {
                            if (next2.Point.Point().Y > ip.Y)   // or next Y < interPoint.Y
                                pts.Add(ip);
                        }
                        else if (Math.Abs(proj - d2) < 1)
                        {
                            if (ep.Point.Point().Y > ip.Y)
                                pts.Add(ip);
                        }
                    }
                    else   //circle 
                    {
                        if (EqualsP(ep.Point, next2.Point))
                            { ep = ep.Next; continue; }
                        Arc2d arc = Arc2d.CreatorArc(ep.Point.Point(), next2.Point.Point(), ep.Point.C).Value;
                        {
                            Vector2d vp = pt - arc.Circle;
                            double dist = Math.Abs(vp.Length() - arc.Radius);     
                            // The midpoint is on this arc (within 1 of its circle), ept's edge is
                            // also curved, and the radii differ by less than 1: the same C sign
                            // gives 2 and the opposite sign gives 0.
                            if (dist < 1 && arc.Contain(pt) && ept.Point.C != 0 && Math.Abs(ept.Arc.Radius - arc.Radius) < 1)
                            {
                                if (ep.Point.C * ept.Point.C > 0)
                                    return 2;
                                else
                                    return 0;
                            }
                            Point2d[] pts0 = arc.IntersectPoint(ly); // not consider the situation that the arc and the ly overlap
                            if (pts0 == null)   // parallel or do not intersect
                            {
                                ep = ep.Next;
                                continue;
                            }
                            else
                            {
                                if (pts0.Length == 2)
                                {
                                    if (EqualsP(new Snow.PolyPoint(pts0[0]), ep.Point))
                                    {
                                        // As in EptContainPt, XAxis % N is N's Y component, so an
                                        // endpoint crossing counts when the direction there points
                                        // up.
                                        if (Vector2d.XAxis % ep.N > 0)
                                            pts.Add(pts0[0]);
                                    }
                                    else if (EqualsP(new Snow.PolyPoint(pts0[0]), next2.Point))
                                    {
                                        if (Vector2d.XAxis % -next2.N > 0)
                                            pts.Add(pts0[0]);
                                    }
                                    else
                                        pts.Add(pts0[0]);
                                    if (EqualsP(new Snow.PolyPoint(pts0[1]), ep.Point))
                                    {
                                        if (Vector2d.XAxis % ep.N > 0)
                                            pts.Add(pts0[1]);
                                    }
                                    else if (EqualsP(new Snow.PolyPoint(pts0[1]), next2.Point))
                                    {
                                        if (Vector2d.XAxis % -next2.N > 0)
                                            pts.Add(pts0[1]);
                                    }
                                    else
                                        pts.Add(pts0[1]);
                                }
                                else if (pts0.Length == 1)
                                {
                                    Vector2d v = pts0[0] - arc.Circle;
                                    Vector2d vv = v.Normal().Rotate90();
                                    // A single crossing where the arc's tangent is horizontal is a
                                    // touch rather than a crossing, so it is skipped.
                                    if (Math.Abs(vv % Vector2d.XAxis) < 0.0001)
                                        { ep = ep.Next; continue; }
                                    else if (EqualsP(new Snow.PolyPoint(pts0[0]), ep.Point))
                                    {
                                        if (Vector2d.XAxis % ep.N > 0)
                                            pts.Add(pts0[0]);
                                    }
                                    else if (EqualsP(new Snow.PolyPoint(pts0[0]), next2.Point))
                                    {
                                        if (Vector2d.XAxis % -next2.N > 0)
                                            pts.Add(pts0[0]);
                                    }
                                    else
                                        pts.Add(pts0[0]);
                                }
                            }    
                        }
                    }
                    ep = ep.Next;
                }while (ep != this);
                

                // Keeps the crossings at or right of the midpoint, then removes repeats with
                // exactly equal X by moving each later one to pt.X − 1, where the second filter
                // drops it. Crossings at X 5, 5 and 8 with pt.X 0 become 5 and 8, an even count,
                // so the result is −1.
                pts = pts.Where(p => p.X >= pt.X).ToList();
                for (int i = 0; i < pts.Count; i++)
                {
                    for (int j = i + 1; j < pts.Count; j++)
                    {
                        if (pts[i].X == pts[j].X)
                            pts[j] = new Point2d(pt.X - 1, pt.Y);
                    }
                }
                pts = pts.Where(p => p.X >= pt.X).ToList(); 
                
                if (pts.Count % 2 == 1)  ///  pt is in the region
                    return 1;
                else
                    return -1;  // pt is out of region
            
            }
            /// <summary>
            /// Ray test that returns true on an odd crossing count. Crossings exactly at a straight
            /// edge's start or end count only when the edge's other end lies above. An arc crossing
            /// on an endpoint counts when the arc's bounding box reaches above pt. A single
            /// crossing elsewhere counts only when the box straddles pt's height.
            /// </summary>
            public bool PtIsInsideOrEdge(Point2d pt)
            {
                List<Point2d> pts = new List<Point2d>();
                Line2d ly = new Line2d(Vector2d.XAxis, pt);
                EPoint ep = this;
                do
                {
                    EPoint next = ep.Next;
                    if (ep.Point.C == 0)   // linear
                    {
                        Line2d l = new Line2d(ep.Point.Point(), next.Point.Point());

                        Vector2d vv = pt - ep.Point.Point();
                        double d1 = vv * ep.N;
                        double d2 = (next.Point.Point() - ep.Point.Point()) * ep.N;
                        // A pt strictly inside a straight edge (within 1 of its line) adds pt
                        // itself as that edge's single crossing, and the edge is not tested again.
                        if (Math.Abs(vv * ep.N.Rotate90()) < 1 && d1 > 0 && d1 < d2)
                        {
                            pts.Add(pt); ep = ep.Next; continue;
                        }
                        if (!ly.isIntersect(l))       // do not have intersect
                        { ep = ep.Next; continue; }

                        Point2d ip = ly.IntersectPoint(l);
                        double proj = (ip - ep.Point.Point()) * ep.N;
                        if (proj > 0 && proj < d2)
                            pts.Add(ip);
                        else if (proj == 0)
                        {
                            if (next.Point.Point().Y > ip.Y)   
                                pts.Add(ip);
                        }
                        else if (proj == d2)
                        {
                            if (ep.Point.Point().Y > ip.Y)
                                pts.Add(ip);
                        }
                    }
                    else   //circle
                    {                       
                        Arc2d arc = Arc2d.CreatorArc(ep.Point.Point(), next.Point.Point(), ep.Point.C).Value;
                        Bound2d bd = arc.Bounds();
                        Point2d[] pts0 = arc.IntersectPoint(ly);
                        if (pts0 == null)   // parallel or do not intersect
                        {
                            ep = ep.Next;
                            continue;
                        }
                        else
                        {
                            if (pts0.Length == 2)
                            {
                                if (EqualsP(new Snow.PolyPoint(pts0[0]), ep.Point) || EqualsP(new Snow.PolyPoint(pts0[0]), next.Point))
                                {
                                    if (bd.Y2 > pt.Y)
                                        pts.Add(pts0[0]);
                                }
                                else
                                    pts.Add(pts0[0]);
                                if (EqualsP(new Snow.PolyPoint(pts0[1]), ep.Point) || EqualsP(new Snow.PolyPoint(pts0[1]), next.Point))
                                {
                                    if (bd.Y2 > pt.Y)
                                        pts.Add(pts0[1]);
                                }
                                else
                                    pts.Add(pts0[1]);
                            }
                            else if (pts0.Length == 1)
                            {
                                if (EqualsP(new Snow.PolyPoint(pts0[0]), ep.Point) || EqualsP(new Snow.PolyPoint(pts0[0]), next.Point))
                                {
                                    if (bd.Y2 > pt.Y)
                                        pts.Add(pts0[0]);
                                }
                                else if (bd.Y2 > pt.Y && bd.Y1 < pt.Y)
                                    pts.Add(pts0[0]);
                            }
                        }
                    }
                    ep = ep.Next;
                } while (ep != this);

                pts = pts.Where(p => p.X >= pt.X).ToList();
                if (pts.Count % 2 == 1)  
                    return true;
                else
                    return false;


            }
            #endregion
        #region area  mass  > < == Add Remove
            /// <summary>
            /// The box covers every vertex plus the bounds of each curved edge whose arc can be
            /// built, so an arc bulging past its endpoints is included.
            /// </summary>
            public Bound2d GetBound()
            {
                Bound2d bb = Bound2d.Infinity;
                EPoint pt = this;
                do
                {
                    bb.Add(pt.Point.Point());
                    if (pt.Point.C != 0)
                    {
                        EPoint ept = pt.Next;
                        System.Nullable<Arc2d> pag = Arc2d.CreatorArc(pt.Point.Point(), ept.Point.Point(), pt.Point.C);
                        if (pag.HasValue)
                        {
                            Arc2d ag = pag.Value;
                            bb.Merge(ag.Bounds());
                        }
                    }
                    pt = pt.Next;
                } while (pt != this);
                return bb;
            }
        #endregion
        #region region
            /// <summary>
            /// Builds a region from this ring after crossings are inserted and IsEffict is set.
            /// With no crossing on this ring, the result holds this ring plus e2 unless PtInside
            /// reports e2's first-edge midpoint outside. Otherwise each unused effective node
            /// starts a walk. The walk collects this ring's effective nodes, crosses at a dropped
            /// node through Insert, and follows the other ring's effective nodes. It returns
            /// through the partner of the first dropped node met there. Each walk becomes one ring
            /// through Create.
            /// </summary>
            public RegionH GetRegion(EPoint e2)
            {
                EPoint ep1 = this;
                List<EPoint> intEPE = new List<EPoint>();
                bool f = true;
                do
                {
                    intEPE.Add(ep1);
                    if (ep1.Insert != null)
                        f = false;
                    ep1 = ep1.Next;
                } while (ep1 != this);
                if (intEPE.Count == 0) return null;
                RegionH region = new RegionH();
                if (f)
                {
                    region.EPS.Add(this);
                    if (PtInside(e2, new List<Point2d>()) != -1)
                        region.EPS.Add(e2);
                    return region;
                }
                List<EPoint> epts = new List<EPoint>();
                for (int i = 0; i < intEPE.Count; ++i)
                {
                    if (!intEPE[i].InRegion && intEPE[i].IsEffict)
                    {
                        EPoint pEp = intEPE[i];
                        EPoint ept;
                        do
                        {
                            if (pEp.IsEffict)
                            { 
                                epts.Add(pEp);
                                pEp.InRegion = true;
                            }
                            else
                            {
                                // A dropped node is expected to have a partner. Partners of the
                                // nodes walked on the other ring are marked used, so no later walk
                                // starts at them.
                                ept = pEp.Insert;
                                for (; ept.IsEffict; ept = ept.Next)
                                {
                                    if (ept.Insert != null)
                                        ept.Insert.InRegion = true;
                                    epts.Add(ept);
                                    ept.InRegion = true;
                                }
                                pEp = ept.Insert;
                                pEp.InRegion = true;
                                epts.Add(pEp);
                                if (pEp == intEPE[i])
                                    break;
                            }

                            pEp = pEp.Next;
                        } while (pEp != intEPE[i]);
                        // Create copies the points into fresh nodes; a null result is added to EPS
                        // as it is.
                        EPoint item = EPoint.Create(epts.Select(p => p.Point).ToList());
                        region.EPS.Add(item);
                        epts.Clear();
                    }
                }
                return region;
            }
            #endregion
        }
        #region region basio
        /// <summary>
        /// The number of rings, counting null entries.
        /// </summary>
        public int Count { get { return EPS.Count; } }
        #endregion
        #region static func
        /// <summary>
        /// Classifies the midpoint of ept's first edge against the whole region by adding up
        /// crossings over all rings: an odd total gives 1 and an even total −1. A ring reporting 0
        /// returns 0 at once. A ring reporting 2 does not return early, and the crossings collected
        /// for it still count. Rings whose bounding box misses ept's box are not counted.
        /// </summary>
        public int PtInRegionE(EPoint ept)
        {
            List<Point2d> pts = new List<Point2d>();
            EPoint next = ept.Next;
            Point2d pt = ept.Point.To2d() + (next.Point.To2d() - ept.Point.To2d()) * 0.5;
            Bound2d bd = ept.GetBound();
            for (int i = 0; i < EPS.Count; ++i)
            {
                List<Point2d> ips = new List<Point2d>();
                if (EPS[i] == null)
                    continue;
                Bound2d bd2 = EPS[i].GetBound();
                if (!bd.Intersect(bd2))
                    continue;
                int res = EPS[i].PtInside(ept, ips);
                if (res == 0)
                    return res;
                // PtInside hands back raw crossings, so the right-of-midpoint filter and the
                // removal of equal-X repeats are repeated here for each ring.
                ips = ips.Where(p => p.X >= pt.X).ToList();
                for (int j = 0; j < ips.Count; j++)
                {
                    for (int k = j + 1; k < ips.Count; k++)
                    {
                        if (ips[k].X == ips[j].X)
                            ips[k] = new Point2d(pt.X - 1, pt.Y);
                    }
                }
                ips = ips.Where(p => p.X >= pt.X).ToList();
                pts.AddRange(ips);
            }
            if (pts.Count % 2 == 1)
                return 1;
            return -1;
        }
        /// <summary>
        /// Resets the flags of each ring, inserts crossings between ep2 and every ring whose box
        /// meets ep2's box padded by 1, and then classifies the result with the instance GetInterE.
        /// Both the region and ep2's ring are changed in place. ep2 is reset only when i is 0 and
        /// that entry is present, so flags and partners it gains from one ring carry into the next.
        /// </summary>
        public static int GetInterE(RegionH region, EPoint ep2)
        {
            Bound2d bd = ep2.GetBound();
            bd = new Bound2d(new Point2d(bd.X1 - 1, bd.Y1 - 1), new Point2d(bd.X2 + 1, bd.Y2 + 1));
            for (int i = 0; i < region.EPS.Count; ++i)
            {
                if (region.EPS[i] == null)
                    continue;      // probably not exit
                EPoint ep = region.EPS[i];
                ep.InitStatus();    // initiate ep status ep.Status = 0 and IsEffect = true
                if (i == 0)
                    ep2.InitStatus();
                if (!ep.GetBound().Intersect(bd))          // Bound is out of second region
                    continue; 
                ep.InsertNodeE(ref ep2);
            }
            return region.GetInterE(ep2);
        }
        /// <summary>
        /// Runs BreakRing on every ring, whose marks stay on the nodes, and then classifies. A node
        /// with a partner anywhere counts as overlap. Otherwise containment of e2's first-edge
        /// midpoint decides.
        /// </summary>
        public int GetInterE(EPoint e2)
        {
            List<EPoint> intEPE = new List<EPoint>();
            List<EPoint> intEPE2 = new List<EPoint>();
            for (int i = 0; i < EPS.Count; ++i)
            {
                EPoint pEp = EPS[i];
                if (pEp == null)
                    continue;
                pEp.BreakRing(e2);     // compute pEp.Status  if pEp.Status == -1:the current point is concave,  
                do
                {
                    intEPE.Add(pEp);    // store all nodes
                    if (pEp.Insert != null) 
                        intEPE2.Add(pEp);   // store nodes that have insert point
                    pEp = pEp.Next;
                } while (pEp != EPS[i]);
            }
            if (intEPE.Count == 0) 
                return -1;    // the first region is smaller than second region, error input
            if (intEPE2.Count > 0) 
                return 1;     // return 1 : two regions are overlap
            if (this.PtInRegionE(e2) == 1)
                return 1;    //  return 1 : the second region inside the first region
            return 0;       // return 0: the second region is outside the first region
            
        }
        /// <summary>
        /// The same preparation as the static GetInterE, except that both boxes are padded by 1
        /// before the overlap test. The result comes from GetRegionE. A null region or ep2 gives
        /// null.
        /// </summary>
        public static RegionH GetDiffE(RegionH region, EPoint ep2)
        {
            if (region == null || ep2 == null) return null;
            Bound2d bd = ep2.GetBound();
            bd = new Bound2d(new Point2d(bd.X1 - 1, bd.Y1 - 1), new Point2d(bd.X2 + 1, bd.Y2 + 1));
            for (int i = 0; i < region.EPS.Count; ++i)
            {
                if (region.EPS[i] == null)
                    continue;      // probably not exit
                EPoint ep = region.EPS[i];
                ep.InitStatus();    // initiate ep status ep.Status = 0 and IsEffect = true
                if (i == 0)
                    ep2.InitStatus();
                Bound2d bd2 = ep.GetBound();
                bd2 = new Bound2d(new Point2d(bd2.X1 - 1, bd2.Y1 - 1), new Point2d(bd2.X2 + 1, bd2.Y2 + 1)); 
                if (!bd2.Intersect(bd))          // Bound is out of second region
                    continue;
                ep.InsertNodeE(ref ep2);
            }
            return region.GetRegionE(ep2);

        }
        /// <summary>
        /// Traces result rings after BreakRing has set Status and IsEffict. If no ring has a
        /// crossing, e2 is added to this region's own EPS unless its first-edge midpoint is
        /// outside, and this same object is returned. Otherwise a new region is built. Each unused,
        /// effective node whose Status is not −1 starts a walk; each walk becomes a ring through
        /// Create, and null rings are left out.
        /// </summary>
        public RegionH GetRegionE(EPoint e2)
        {
            List<EPoint> intEPE = new List<EPoint>();
            bool f = true;
            List<EPoint> intEPE2 = new List<EPoint>();
            for (int i = 0; i < EPS.Count; ++i)
            {
                EPoint pEp = EPS[i];
                if (pEp == null)
                    continue;
                pEp.BreakRing(e2);     // compute pEp.Status  if pEp.Status == -1:the current point is concave,  

                do
                {
                    intEPE.Add(pEp);    // store all nodes
                    if (pEp.Insert != null) 
                        intEPE2.Add(pEp);   // store nodes that have insert point
                    pEp = pEp.Next;
                } while (pEp != EPS[i]);
            }
            if (intEPE.Count == 0) 
                return null;    // the first region is smaller than second region, error input

            List<EPoint> pts = new List<EPoint>();
            EPoint ept = e2;
            do
            {
                pts.Add(ept);
                ept = ept.Next;
            } while (ept != e2);

            if (intEPE2.Count > 0)  
                f = false;

            if (f)  
            {
                // A midpoint on an edge (0) also adds e2 here, as does an inside result (1).
                if (PtInRegionE(e2) != -1)
                    EPS.Add(e2);
                return this;
            }
            if (intEPE.Count == 0) 
                return null;

            RegionH r2 = new RegionH();
            for (int i = 0; i < intEPE.Count; ++i)
            {
                
                List<EPoint> ep1s = new List<EPoint>();
                if (!intEPE[i].InRegion && intEPE[i].Status != -1 && intEPE[i].IsEffict)
                {
                    EPoint pEp = intEPE[i];
                    if (!pEp.InRegion)
                    {
                        ep1s.Add(pEp); pEp.InRegion = true;
                        pEp = pEp.Next;
                        while (true)
                        {
                            // GetCurEpt returns the node itself away from crossings, so the walk
                            // follows Next until a crossing offers the other ring.
                            pEp = pEp.GetCurEpt();
                            // The walk stops at any used node, not only its start, so a walk that
                            // runs into an earlier trace ends there; Create then joins its last
                            // point back to its first.
                            if (pEp.InRegion || pEp == ep1s[0])
                                break;
                            ep1s.Add(pEp);
                            pEp.InRegion = true;

                            pEp = pEp.Next;
                        }

                        EPoint item = EPoint.Create(ep1s.Select(p => p.Point).ToList());
                        if (item != null)
                            r2.EPS.Add(item); 
                    }
                }
            }
            return r2;
        }
        #endregion 

        #region inherited
        /// <summary>
        /// Passes the vertex list of each non-null ring, C values included, to g.DrawPolyline.
        /// </summary>
        public override void Draw(Snow.Geometry g)
        {
            foreach (EPoint ep in EPS)
                if (ep != null)
                    g.DrawPolyline(ep.GetPoints(), 1, true);
            return;
        }
        #endregion
    }
}
