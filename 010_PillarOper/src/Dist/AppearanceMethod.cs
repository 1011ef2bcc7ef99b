/*
 * Decides whether a polyline outlines a rectangular box and, if so, yields that box. The bound of
 * the polyline starts as one chain of uncovered perimeter. Each straight polyline segment goes to
 * AddLine, which finds the chain edge the segment lies on and cuts the covered stretch out,
 * splitting or rejoining chains. GetGuJinBox and GetGuJin then judge what is left: a box matches
 * when little perimeter remains, when four corner pieces remain, or when one whole side remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PillarOper.Dist;
using Grand;

namespace PillarOper.Dist
{
    class AppearanceMethod
    {
        /// <summary>
        /// Chains of still-uncovered bound perimeter. It stays null when the constructor rejects
        /// the polyline, which makes Length return 0 and both getters return null.
        /// </summary>
        List<Poly> PolySet = null;
        /// <summary>
        /// Bound of the polyline. Its points 0 to 4 seed the first chain, and points 0 to 3 are the
        /// corners tested by isJao and isEdig.
        /// </summary>
        Bound2d Bound;

        /// <summary>
        /// Sums all chain lengths and rounds the total, so the under-10 test in the getters works
        /// on the rounded uncovered perimeter.
        /// </summary>
        public double Length()
        {
            if (PolySet == null || PolySet.Count == 0) return 0.0;
            double le = 0.0;
            for (int i = 0; i < PolySet.Count; i++)
                le += PolySet[i].Length();
            return System.Math.Round(le);
        }

        public AppearanceMethod(ZPolyline pl)
        {
            // Fewer than four vertices, or a bound with zero width or height, leaves PolySet null.
            if (pl.Points.Length < 4)
                return;
            Bound = pl.GetBound();
            if (Bound.Width == 0 || Bound.Height == 0)
                return;
            PolySet = new List<Poly>(4);
            // The first chain walks the five bound points, so before any cut the whole perimeter
            // counts as uncovered.
            Point2d[] ps = { Bound[0], Bound[1], Bound[2], Bound[3], Bound[4] };
            PolySet.Add(new Poly(ps));
            for (int i = 0; i < pl.Points.Length; i++)
            {
                // An open polyline has no segment after its last vertex. A closed one gets a final
                // segment back to vertex 0.
                if (i == pl.Points.Length - 1 && !pl.Closed)
                    return;
                // Segments with a nonzero bulge are skipped, so they leave their stretch of
                // perimeter uncovered.
                if (pl.Points[i].Bulge == 0)
                {
                    Point2d pt1 = pl.Points[i].Point;
                    Point2d pt2 = i == pl.Points.Length - 1 ? pl.Points[0].Point : pl.Points[i + 1].Point;
                    AddLine(pt1, pt2);
                }
            }
        }

        /// <summary>
        /// Replaces the first chain that accepts the segment with the pieces Pick returns; a null
        /// result drops that chain entirely. Once a chain accepts, no later chain is tried, and if
        /// none accepts nothing changes.
        /// </summary>
        public void AddLine(Point2d sp, Point2d ep)
        {
            bool isok;
            Vector2d n = (ep - sp).Normal();
            for (int i = 0; i < PolySet.Count; i++)
            {
                Poly[] ps = PolySet[i].Pick(sp, ep, n, out isok);
                if (isok)
                {
                    PolySet.RemoveAt(i);
                    if (ps != null)
                        PolySet.AddRange(ps);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the bound when the leftover perimeter passes the acceptance test, else null.
        /// </summary>
        public Bound2d? GetGuJinBox()
        {
            if (PolySet == null) return null;
            double le = Length();
            // Accepts in three cases: under 10 units of rounded perimeter remain, exactly four
            // chains remain and each has its second point on a bound corner, or a single two-point
            // chain matches one whole side.
            if (le < 10 || (PolySet.Count == 4 && PolySet[0].isJao(Bound) && PolySet[1].isJao(Bound) && PolySet[2].isJao(Bound) && PolySet[3].isJao(Bound)) || (PolySet.Count == 1 && PolySet[0].isEdig(Bound)))
            {
                return Bound;
            }
            return null;
        }

        /// <summary>
        /// Builds the accepted box as an Arounds outline in the space given by v and z. It returns
        /// null when the test fails or the polyline was rejected.
        /// </summary>
        public Arounds GetGuJin(Vector2d v, double z)
        {
            if (PolySet == null) return null;
            double le = Length();
            if (le < 10 || (PolySet.Count == 4 && PolySet[0].isJao(Bound) && PolySet[1].isJao(Bound) && PolySet[2].isJao(Bound) && PolySet[3].isJao(Bound)) || (PolySet.Count == 1 && PolySet[0].isEdig(Bound)))
            {
                // The bound is passed through Expand(-20, -20), and each of its five points is
                // then shifted by -v and scaled by z before conversion to a float vertex.
                Bound2d nb2 = Bound.Expand(-20, -20);
                VertexF[] vfs = new VertexF[5];
                for (int i = 0; i < 5; i++)
                {
                    Point2d p2 = (nb2[i] - v) * z;
                    vfs[i] = new VertexF(new Pointf((float)p2.X, (float)p2.Y), 0);
                }
                return new Arounds(vfs);
            }
            return null;
        }

        /// <summary>
        /// One chain of uncovered perimeter, stored as ordered points; consecutive points form its
        /// edges.
        /// </summary>
        class Poly
        {
            Point2d[] Points;

            public Poly(Point2d[] ps)
            {
                Points = ps;
            }

            /// <summary>
            /// Tries the edges in order. A segment qualifies for an edge only when both its ends
            /// give a perpendicular product with v below 1, that is, both ends sit on the line of
            /// that edge. The first edge whose overlap Pick_1 accepts decides the result.
            /// </summary>
            public Poly[] Pick(Point2d sp, Point2d ep, Vector2d n, out bool isok)
            {
                isok = false;
                for (int i = 1; i < Points.Length; i++)
                {
                    Vector2d n2 = (Points[i] - Points[i - 1]).Normal();
                    Vector2d v = n2.Rotate90();
                    if (System.Math.Abs(v * (sp - Points[i - 1])) < 1 && System.Math.Abs(v * (ep - Points[i - 1])) < 1)
                    {
                        Poly[] ps = Pick_1(i, Points[i - 1], Points[i], sp, ep, n2, n2 * (Points[i] - Points[i - 1]), out isok);
                        if (isok)
                            return ps;
                    }
                }
                return null;
            }

            /// <summary>
            /// Cuts the overlap of the segment with edge t, which runs from Points[t-1] to
            /// Points[t], out of this chain.
            /// </summary>
            Poly[] Pick_1(int t, Point2d spy, Point2d epy, Point2d sp, Point2d ep, Vector2d n, double len, out bool isok)
            {
                isok = false;
                // d1 and d2 are the positions of the segment's ends along the edge, measured from
                // spy. They are ordered, then clamped to 0..len; an empty overlap leaves isok
                // false.
                double d1 = n * (sp - spy);
                double d2 = n * (ep - spy);
                if (d1 > d2)
                {
                    Overt.Swap(ref sp, ref ep);
                    Overt.Swap(ref d1, ref d2);
                }
                d1 = System.Math.Max(0, d1);
                d2 = System.Math.Min(len, d2);
                if (d1 >= d2) return null;
                isok = true;
                List<Poly> ps = new List<Poly>(2);
                // Gaps of 1 unit or less are absorbed. The head piece gets a new end point only
                // when d1 > 1, and the tail piece gets a new start point only when d2 falls more
                // than 1 short of len.
                bool isb1 = d1 > 1;
                bool isb2 = System.Math.Abs(d2 - len) > 1;
                int count = t;
                if (isb1)
                    count++;
                // The head keeps Points[0..t-1] plus any cut point; a lone point is not kept as a
                // chain.
                if (count > 1)
                {
                    Point2d[] pt1 = new Point2d[count];
                    if (isb1)
                    {
                        pt1[count - 1] = spy + n * d1;
                        count--;
                    }
                    for (int i = 0; i < count; i++)
                        pt1[i] = Points[i];
                    ps.Add(new Poly(pt1));
                }

                // The tail starts at its cut point, if it has one, and continues with
                // Points[t..end].
                count = Points.Length - t;
                if (isb2)
                    count++;
                if (count > 1)
                {
                    Point2d[] pt2 = new Point2d[count];
                    int j = isb2 ? 1 : 0;
                    if (isb2)
                        pt2[0] = spy + n * d2;
                    for (int i = t; i < Points.Length; i++)
                        pt2[j++] = Points[i];
                    ps.Add(new Poly(pt2));
                }
                // A null result with isok true tells AddLine to drop the chain, as when the whole
                // chain was covered.
                if (ps.Count == 0) return null;
                // If the head's first point meets the tail's last point, the chain was a loop, so
                // tail and head are rejoined. Example: (0,0),(100,0),(100,50),(0,50),(0,0) cut by
                // (20,0)-(60,0) gives (60,0),(100,0),(100,50),(0,50),(0,0),(20,0).
                if (ps.Count == 2)
                {
                    Vector2d v = ps[0].Points[0] - ps[1].Points[ps[1].Points.Length - 1];
                    if (System.Math.Abs(v.X) < 1 && System.Math.Abs(v.Y) < 1)
                    {
                        Point2d[] pt3 = new Point2d[ps[0].Points.Length + ps[1].Points.Length - 1];
                        int l = 0;
                        for (; l < ps[1].Points.Length; l++)
                            pt3[l] = ps[1].Points[l];
                        for (int i = 1; i < ps[0].Points.Length; i++)
                            pt3[l++] = ps[0].Points[i];
                        return new Poly[] { new Poly(pt3) };
                    }
                }
                return ps.ToArray();
            }

            public double Length()
            {
                if (Points == null || Points.Length == 0) return 0.0;
                double le = 0.0;
                for (int i = 1; i < Points.Length; i++)
                    le += (Points[i - 1] - Points[i]).Length();
                return le;
            }

            /// <summary>
            /// True when the chain has at least three points and its second point matches one of
            /// b[0] to b[3] under Equals with tolerance argument 1.
            /// </summary>
            public bool isJao(Bound2d b)
            {
                if (Points == null || Points.Length < 3) return false;
                if (Points[1].Equals(b[0], 1) || Points[1].Equals(b[1], 1) || Points[1].Equals(b[2], 1) || Points[1].Equals(b[3], 1)) { }
                else
                    return false;
                return true;
            }

            /// <summary>
            /// True when the chain is exactly two points that match, in either order, the ends of
            /// side b[0]-b[1], b[1]-b[2], b[2]-b[3] or b[3]-b[0].
            /// </summary>
            public bool isEdig(Bound2d b)
            {
                if (Points == null || Points.Length != 2) return false;
                if (Points[0].Equals(b[0], 1) && Points[1].Equals(b[1], 1) || Points[0].Equals(b[1], 1) && Points[1].Equals(b[0], 1)) { }
                else if (Points[0].Equals(b[1], 1) && Points[1].Equals(b[2], 1) || Points[0].Equals(b[2], 1) && Points[1].Equals(b[1], 1)) { }
                else if (Points[0].Equals(b[2], 1) && Points[1].Equals(b[3], 1) || Points[0].Equals(b[3], 1) && Points[1].Equals(b[2], 1)) { }
                else if (Points[0].Equals(b[3], 1) && Points[1].Equals(b[0], 1) || Points[0].Equals(b[0], 1) && Points[1].Equals(b[3], 1)) { }
                else
                    return false;
                return true;
            }
        }
    }
}
