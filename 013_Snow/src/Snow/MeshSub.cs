using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Grand;

namespace Snow
{
    public static class MeshSub
    {
        /// <summary>
        /// a given polygon is subdivided into triangles.
        /// if the provided polygon was mal-formed, then null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<MeshTriang> Subdivision(IList<IMeshPoint> points)
        {
            var startNode = MakeNodeList(points);
            if (startNode == null) return null;

            var triangles = new List<MeshTriang>();
            AcuteTri(startNode, triangles, true);

            if (triangles.Count == 0) return null;
            return triangles;
        }

        /// <summary>
        /// builds a circular list of the points, dropping repeated points at the end.
        /// null if fewer than three points remain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static RingVertex MakeNodeList(IList<IMeshPoint> pts)
        {
            if (pts == null || pts.Count < 3) return null;

            // Trailing entries that are the same object as the first point are dropped first, then
            // trailing runs of one object. Only reference equality counts, and only the tail is
            // trimmed. For example, A, B, C, A gives last = 2.
            var last = pts.Count - 1;
            while (last > 0 && ReferenceEquals(pts[last], pts[0])) last--;
            while (last > 0 && ReferenceEquals(pts[last], pts[last - 1])) last--;

            // Fewer than three kept nodes cannot form a triangle.
            if (last < 2) return null;

            var nodes = new List<RingVertex>(last + 1);
            for (var i = 0; i <= last; i++)
            {
                nodes.Add(new RingVertex());
            }

            // The two ends are linked first because their neighbours wrap around the ring. The
            // loop then links the interior nodes.
            nodes[0].Initialize(0, pts[0], nodes[last], nodes[1]);
            nodes[last].Initialize(last, pts[last], nodes[last - 1], nodes[0]);
            for (var i = last - 1; i >= 1; i--)
            {
                nodes[i].Initialize(i, pts[i], nodes[i - 1], nodes[i + 1]);
            }
            return nodes[0];
        }

        private class RingVertex
        {
            /// <summary>
            /// polygon node in a circular doubly linked list.
            /// </summary>
            public RingVertex Prev, Next;

            public IMeshPoint Point;

            /// <summary>
            /// original index of this node in a polygon.
            /// </summary>
            public int Index;

            /// <summary>
            /// This is slack on the barycentric coordinates, so points on or very near an edge
            /// count as inside.
            /// </summary>
            static double _tol = 1E-10;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Initialize(int index, IMeshPoint point, RingVertex prev, RingVertex next)
            {
                this.Point = point;
                this.Prev = prev;
                this.Next = next;
                this.Index = index;
            }

            public double PointX { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.Point.GetPoint().X; } }

            public double PointY { [MethodImpl(MethodImplOptions.NoInlining)] get { return Point.GetPoint().Y; } }

            public double PointZ { [MethodImpl(MethodImplOptions.NoInlining)] get { return Point.GetPoint().Z; } }

            /// <summary>
            /// find extreme <b>vertex</b> of the polygon.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public RingVertex LowestVertex()
            {
                var xmin = this;

                for (var p = this.Next; !p.Equals(this); p = p.Next)
                {
                    // Min keeps its first argument on a full tie, so the earliest of equal
                    // vertices, counting from this node, is kept.
                    xmin = Min(xmin, p);
                }
                return xmin;
            }

            /// <summary>
            /// <paramref name="a"/>, <paramref name="b"/> はかならず異なる点
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private RingVertex Min(RingVertex a, RingVertex b)
            {
                // Vertices are ordered by Z, then Y, then X.
                if (a.PointZ < b.PointZ) return a;
                if (b.PointZ < a.PointZ) return b;

                if (a.PointY < b.PointY) return a;
                if (b.PointY < a.PointY) return b;

                if (a.PointX <= b.PointX) return a;
                return b;
            }

            /// <summary>
            /// true if the ring consists of three vertices.
            /// </summary>
            public bool IsTriangle { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.Prev.Equals(this.Next.Next); } }

            /// <summary>
            /// the closest vertex lying in the triangle <b>this - next - prev</b>,<br/>
            /// null if there is none.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public RingVertex PeekFront()
            {
                RingVertex closest = null;
                // Only vertices other than this corner and its two neighbours are tested.
                for (var p = this.Next.Next; !p.Equals(this.Prev); p = p.Next)
                {
                    if (!InCone(p)) continue;

                    // Of the vertices inside, the one nearest this corner by squared distance is
                    // kept.
                    if (closest == null) closest = p;
                    else if ((Point.GetPoint() - p.Point.GetPoint()).LengthSqrd() < (Point.GetPoint() - closest.Point.GetPoint()).LengthSqrd())
                        closest = p;
                }
                return closest;
            }

            /// <summary>
            /// true if vertex p lies in the triangle formed by this, next and prev.
            /// </summary>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool InCone(RingVertex p)
            {
                return PointInTriangle(Point.GetPoint(), Next.Point.GetPoint(), Prev.Point.GetPoint(), p.Point.GetPoint());
            }

            /// <summary>
            /// true if point d is in the triangle abc
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool PointInTriangle(Point3d a, Point3d b, Point3d c, Point3d d)
            {
                {
                    // This solves d - a = u(c - a) + v(b - a) from the products below, so a point
                    // off the plane is judged by its projection onto it.
                    var v0 = c - a;
                    var v1 = b - a;
                    var v2 = d - a;

                    double d00 = v0 * v0;
                    double d01 = v0 * v1;
                    double d02 = v0 * v2;
                    double d11 = v1 * v1;
                    double d12 = v1 * v2;

                    double invDenom = 1.0 / (d00 * d11 - d01 * d01);
                    double u = (d11 * d02 - d01 * d12) * invDenom;
                    double v = (d00 * d12 - d01 * d02) * invDenom;

                    // Inside means u >= 0, v >= 0 and u + v <= 1, each widened by _tol.
                    if (u < -_tol || 1.0 + _tol < u) return false;
                    if (v < -_tol || 1.0 + _tol < v) return false;

                    return u + v <= 1.0 + _tol;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public RingVertex RemoveSelf()
            {
                // This node's own Prev and Next are left as they were. The returned node is the
                // one that followed it.
                this.Prev.Next = this.Next;
                this.Next.Prev = this.Prev;
                return Next;
            }
        }

        /// <summary>
        /// AcuteTri recursively split polygon into triangles.
        /// </summary>
        /// <param name="findxmin">whether to start from the lowest vertex</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AcuteTri(RingVertex start, List<MeshTriang> tris, bool findxmin)
        {
            // With three nodes left, the last triangle is emitted and the recursion stops.
            if (start.IsTriangle)
            {
                tris.Add(new MeshTriang(start.Prev.Point, start.Point, start.Next.Point));
                return;
            }

            // After a split, the search starts at the diagonal end itself rather than at the
            // lowest vertex.
            var xmin = findxmin ? start.LowestVertex() : start;
            var q = xmin.PeekFront();
            // When no other vertex lies in the corner triangle, it is cut off as an ear and the
            // rest continues from its lowest vertex.
            if (q == null)
            {
                tris.Add(new MeshTriang(xmin.Prev.Point, xmin.Point, xmin.Next.Point));
                AcuteTri(xmin.RemoveSelf(), tris, true);
                return;
            }

            // sepalate into two polygon
            RecursDivide(tris, xmin, q);
        }

        /// <summary>
        /// 分割したメッシュ
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RecursDivide(List<MeshTriang> tris, RingVertex xmin, RingVertex q)
        {
            // divide into two polygons
            var xmin_next = xmin.Next;
            // Both links are saved before the first ring is processed, because its ear cuts may
            // rewrite xmin.Next.
            var m_prev = q.Prev;
            {
                // The first ring is xmin, q and the vertices after q back round to xmin. Those
                // between xmin and q are left out.
                xmin.Next = q;
                q.Prev = xmin;

                AcuteTri(xmin, tris, false);
            }

            // restore
            xmin.Next = xmin_next;
            // Restoring reconnects xmin and q to the vertices the first ring left out, which that
            // pass never touched.
            q.Prev = m_prev;
            {
                // The second ring is xmin, the vertices after it up to q, then q. Both rings share
                // the diagonal xmin to q.
                xmin.Prev = q;
                q.Next = xmin;

                AcuteTri(xmin, tris, false);
            }
        }
    }
}
