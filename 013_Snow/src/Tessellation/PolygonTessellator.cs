/*
 * Triangulates a planar 3D polygon by recursive ear clipping and sends the triangles through four
 * replaceable callbacks, which by default draw with OpenGL immediate mode. Tessellate builds a
 * circular doubly linked ring from the points and can derive one face normal. It then issues one
 * begin call, the optional normal, three vertices per triangle, and one end call. TessellateRing
 * clips an ear when no other vertex lies inside a corner triangle; otherwise it splits the ring
 * along a diagonal by temporarily relinking existing nodes, so nothing is copied. Inside tests use
 * barycentric coordinates with a small tolerance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Grand;
using GlApi;

namespace Tessellation
{
    internal class PolygonTessellator
    {
        /// <summary>
        /// Every delegate is invoked without a null check, so all four must be set before
        /// Tessellate runs.
        /// </summary>
        internal Action<Point3d> VertexCallback;
        internal Action<Vector3d> NormalCallback;
        internal Action<uint> BeginCallback;
        internal Action EndCallback;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PolygonTessellator()
        {
            VertexCallback = this.GlVertex;
            NormalCallback = this.GlNormal;
            BeginCallback = this.GlBegin;
            EndCallback = this.GlEnd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PolygonTessellator(Action<Point3d> vertex3d, Action<Vector3d> normal3d, Action<uint> begin, Action callEnd)
        {
            this.VertexCallback = vertex3d;
            this.NormalCallback = normal3d;
            this.BeginCallback = begin;
            this.EndCallback = callEnd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GlVertex(Point3d v)
        {
            GlApi.GlImmediate.Vertex3d(v.X, v.Y, v.Z);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GlNormal(Vector3d n)
        {
            GlApi.GlImmediate.Normal3d(n.X, n.Y, n.Z);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GlBegin(uint type)
        {
            GlApi.GlImmediate.Begin(type);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GlEnd()
        {
            GlApi.GlImmediate.End();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Tessellate(IList<Point3d> pts, bool calculateNormals = false)
        {
            RingNode3d ring = BuildRing(pts);
            // With no usable ring nothing is emitted, not even the begin and end calls.
            if (ring == null)
            {
                return;
            }
            // A single face normal is taken for the whole outline, so the outline must be planar;
            // it points as the cross product at a convex corner does, whatever the first corner.
            Vector3d n = Vector3d.ZERO;
            if (calculateNormals)
            {
                Vector3d edgeNext = ring.Next.Point - ring.Point;
                // Cross products of the fan of triangles from the first point, summed, so a
                // straight or reflex corner there gives the same normal as a convex one; rounding
                // to three decimals before normalising damps tiny components, e.g. 0.0004 becomes 0.
                for (RingNode3d node = ring.Next.Next; !node.Equals(ring); node = node.Next)
                {
                    Vector3d edgePrev = edgeNext;
                    edgeNext = node.Point - ring.Point;
                    // The loop stops on returning to the first node. The operand order, later edge
                    // first, fixes which way the normal points, so reversing the point order flips
                    // it.
                    n = n + edgeNext % edgePrev;
                }
                n.X = Math.Round(n.X, 3);
                n.Y = Math.Round(n.Y, 3);
                n.Z = Math.Round(n.Z, 3);
                n = n.Normal();
            }
            // The normal is sent once, after begin and before any vertex, so every triangle shares
            // it.
            BeginCallback.Invoke(GlApi.GlImmediate.Triangles);
            if (calculateNormals)
            {
                NormalCallback.Invoke(n);
            }
            TessellateRing(ring, true);
            EndCallback.Invoke();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private RingNode3d BuildRing(IList<Point3d> pts)
        {
            if (pts == null || pts.Count < 3)
            {
                return null;
            }
            int last = pts.Count - 1;
            // Trailing copies of the first point are dropped, then trailing repeats; for example,
            // A,B,C,C,A gives A,B,C.
            while (last > 0 && pts[last] == pts[0])
            {
                last--;
            }
            while (last > 0 && pts[last] == pts[last - 1])
            {
                last--;
            }
            // last below 2 leaves fewer than three nodes.
            if (last < 2)
            {
                return null;
            }
            // All nodes are allocated before initialisation so each one can reference both
            // neighbours.
            List<RingNode3d> list = new List<RingNode3d>(last + 1);
            for (int i = 0; i <= last; i++)
            {
                list.Add(new RingNode3d());
            }
            list[0].Initialize(0, pts[0], list[last], list[1]);
            list[last].Initialize(last, pts[last], list[last - 1], list[0]);
            for (int j = last - 1; j >= 1; j--)
            {
                list[j].Initialize(j, pts[j], list[j - 1], list[j + 1]);
            }
            return list[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EmitTriangle(RingNode3d v)
        {
            VertexCallback.Invoke(v.Prev.Point);
            VertexCallback.Invoke(v.Point);
            VertexCallback.Invoke(v.Next.Point);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TessellateRing(RingNode3d con, bool left)
        {
            if (con.HasThreeNodes())
            {
                EmitTriangle(con);
                return;
            }
            // After a split (left false), the ear search starts at the split vertex itself; after
            // an ear clip, the lowest vertex is sought again.
            RingNode3d west = left ? con.FindLowest() : con;
            RingNode3d endWest = west.FindEar();
            // With no vertex inside the corner triangle, it is emitted and west is unlinked, and
            // the search continues from its successor.
            if (endWest == null)
            {
                EmitTriangle(west);
                TessellateRing(west.RemoveNode(), left: true);
                return;
            }
            SplitRing(west, endWest);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SplitRing(RingNode3d west, RingNode3d east)
        {
            RingNode3d westNext = west.Next;
            RingNode3d eastLeft = east.Prev;
            // Short-cutting west to east leaves the ring west, east, then east's old successors
            // back to west; for a,b,c,d with west a and east c this is a,c,d.
            west.Next = east;
            east.Prev = west;
            TessellateRing(west, false);
            // The first recursion reaches only nodes of the first ring, so westNext still points
            // back to west and eastLeft to east, even if west or east were unlinked there.
            // Overwriting all four links of west and east then forms a,b,c.
            west.Next = westNext;
            east.Prev = eastLeft;
            west.Prev = east;
            east.Next = west;
            TessellateRing(west, false);
        }

        private class RingNode3d
        {
            public RingNode3d Prev;
            public RingNode3d Next;
            public Point3d Point;
            public int Index;
            /// <summary>
            /// Slack on the barycentric coordinates, so points up to 1E-10 outside an edge still
            /// count as inside.
            /// </summary>
            private static double toler = 1E-10;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Initialize(int no, Point3d pt, RingNode3d con, RingNode3d nxt)
            {
                this.Point = pt;
                this.Prev = con;
                this.Next = nxt;
                this.Index = no;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public RingNode3d FindLowest()
            {
                RingNode3d result = this;
                for (RingNode3d node = this.Next; !node.Equals(this); node = node.Next)
                {
                    result = Lower(result, node);
                }
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private RingNode3d Lower(RingNode3d p, RingNode3d q)
            {
                // Lowest by Z, then Y, then X; on a full tie the earlier node p is kept.
                if (p.Point.Z < q.Point.Z)
                {
                    return p;
                }
                if (q.Point.Z < p.Point.Z)
                {
                    return q;
                }
                if (p.Point.Y < q.Point.Y)
                {
                    return p;
                }
                if (q.Point.Y < p.Point.Y)
                {
                    return q;
                }
                if (!(p.Point.X <= q.Point.X))
                {
                    return q;
                }
                return p;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool HasThreeNodes()
            {
                return this.Prev.Equals(this.Next.Next);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public RingNode3d FindEar()
            {
                RingNode3d result = null;
                // Candidates exclude this node and its two neighbours; the nearest inside node
                // wins, and on ties the first one found is kept.
                for (RingNode3d node = this.Next.Next; !node.Equals(this.Prev); node = node.Next)
                {
                    if (this.IsInsideTriangle(node))
                    {
                        if (result == null)
                            result = node;
                        else
                        {
                            Vector3d offset = this.Point - node.Point;
                            if (offset.LengthSqrd() < (this.Point - result.Point).LengthSqrd())
                                result = node;
                        }
                    }
                }
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool IsInsideTriangle(RingNode3d def)
            {
                return this.PointInTriangle(this.Point, Next.Point, Prev.Point, def.Point);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool PointInTriangle(Point3d pt, Point3d ptnex, Point3d ptlef, Point3d ptdef)
            {
                Vector3d toPrev = ptlef - pt;
                Vector3d toNext = ptnex - pt;
                Vector3d toPoint = ptdef - pt;
                // These are dot products of the edge vectors. Solving toPoint = u*toPrev +
                // v*toNext gives u and v, so the test works in the polygon's plane without
                // projecting to 2D.
                double prevPrev = toPrev * toPrev;
                double prevNext = toPrev * toNext;
                double prevPoint = toPrev * toPoint;
                double nextNext = toNext * toNext;
                double nextPoint = toNext * toPoint;
                // When this denominator is exactly zero (a straight corner or a zero-length edge),
                // u and v become infinite or NaN. Every path then returns false, because
                // comparisons with NaN are false.
                double invDenom = 1.0 / (prevPrev * nextNext - prevNext * prevNext);
                double u = (nextNext * prevPoint - prevNext * nextPoint) * invDenom;
                // The midpoint of the prev-next edge gives u = v = 0.5 with a sum of 1, so it
                // counts as inside.
                if (u < 0.0 - toler || u > 1.0 + toler)
                {
                    return false;
                }
                double v = (prevPrev * nextPoint - prevNext * prevPoint) * invDenom;
                if (v < 0.0 - toler || v > 1.0 + toler)
                {
                    return false;
                }
                return u + v <= 1.0 + toler;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public RingNode3d RemoveNode()
            {
                // The unlinked node keeps its own links, which SplitRing may later overwrite.
                this.Prev.Next = this.Next;
                this.Next.Prev = this.Prev;
                return this.Next;
            }
        }
    }
}
