/*
 * Fills a simple 2D polygon with OpenGL immediate-mode triangles by recursive ear clipping. The
 * points become a circular doubly linked ring of RingNode objects. TriangulateRing starts at the
 * lowest vertex: if no other vertex lies inside its corner triangle, that triangle is clipped as
 * an ear; otherwise the ring is split along a diagonal into two rings that are handled
 * recursively. Triangulate opens a single Begin/End pair around all the emitted vertices, so the
 * recursive methods must only run inside it.
 */
using Grand;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PolygonTriangulation
{
    internal class PolygonTriangulator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Triangulate(IList<Point2d> pts)
        {
            PolygonTriangulator.RingNode ring = BuildRing(pts);
            // With fewer than three usable points no Begin/End pair is issued at all.
            if (ring == null)
            {
                return;
            }
            GlApi.GlImmediate.Begin(GlApi.GlImmediate.Triangles);
            TriangulateRing(ring);
            GlApi.GlImmediate.End();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PolygonTriangulator.RingNode BuildRing(IList<Point2d> pts)
        {
            if (pts == null || pts.Count < 3)
            {
                return null;
            }
            // Trailing copies of the first point are dropped first, so A,B,C,A becomes A,B,C. Then
            // repeats of the previous point are dropped, but only at the tail.
            int last = pts.Count - 1;
            while (last > 0 && pts[last] == pts[0])
            {
                last--;
            }
            while (last > 0 && pts[last] == pts[last - 1])
            {
                last--;
            }
            // last below 2 means fewer than three nodes remain; for example, A,B,A,A reduces to
            // last = 1.
            if (last < 2)
            {
                return null;
            }
            // All nodes exist before any is initialised, so each Initialize can link to both
            // neighbours; node 0 and node last close the circle.
            List<PolygonTriangulator.RingNode> list = new List<PolygonTriangulator.RingNode>(last + 1);
            for (int i = 0; i <= last; i++)
            {
                list.Add(new PolygonTriangulator.RingNode());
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
        private void EmitTriangle(PolygonTriangulator.RingNode v)
        {
            GlApi.GlImmediate.Vertex2d(v.Prev.Point.X, v.Prev.Point.Y);
            GlApi.GlImmediate.Vertex2d(v.Point.X, v.Point.Y);
            GlApi.GlImmediate.Vertex2d(v.Next.Point.X, v.Next.Point.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TriangulateRing(PolygonTriangulator.RingNode con)
        {
            // A three-node ring is already a triangle and ends this branch of the recursion.
            if (con.HasThreeNodes())
            {
                EmitTriangle(con);
                return;
            }
            // Smallest Y, with ties going to smallest X; for a simple polygon this vertex is a
            // convex corner.
            PolygonTriangulator.RingNode west = con.FindLowestVertex();
            PolygonTriangulator.RingNode left = west.FindEar();
            // With no vertex inside the triangle prev, west, next, that triangle is cut off and
            // west is unlinked. The ring, now one node smaller, is then triangulated from west's
            // old successor.
            if (left == null)
            {
                EmitTriangle(west);
                TriangulateRing(west.RemoveNode());
                return;
            }
            SplitRing(west, left);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SplitRing(PolygonTriangulator.RingNode east, PolygonTriangulator.RingNode left)
        {
            // Each end of the diagonal must appear in both sub-rings with different neighbours, so
            // copies of both ends are made.
            PolygonTriangulator.RingNode newLeftInVertex = new PolygonTriangulator.RingNode();
            PolygonTriangulator.RingNode newRightInVertex = new PolygonTriangulator.RingNode();
            // Both copies read east.Next and left.Prev before those links are overwritten below,
            // so this order matters.
            newLeftInVertex.Initialize(east.Index, east.Point, newRightInVertex, east.Next);
            newRightInVertex.Initialize(left.Index, left.Point, left.Prev, newLeftInVertex);
            newLeftInVertex.Next.Prev = newLeftInVertex;
            newRightInVertex.Prev.Next = newRightInVertex;
            // For a ring a,b,c,d with east = a and left = c, the originals now form a,c,d and the
            // copies form a',b,c'.
            east.Next = left;
            left.Prev = east;
            TriangulateRing(east);
            TriangulateRing(newLeftInVertex);
        }

        private class RingNode
        {
            public PolygonTriangulator.RingNode Prev;
            public PolygonTriangulator.RingNode Next;
            public Point2d Point;
            /// <summary>
            /// Position in the input list; copies made by SplitRing carry the index of the node
            /// they duplicate.
            /// </summary>
            public int Index;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Initialize(int no, Point2d pt, PolygonTriangulator.RingNode con, PolygonTriangulator.RingNode nxt)
            {
                this.Point = pt;
                this.Prev = con;
                this.Next = nxt;
                this.Index = no;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public PolygonTriangulator.RingNode FindLowestVertex()
            {
                PolygonTriangulator.RingNode result = this;
                // Walks once round the ring until it is back at the start; Equals is the default
                // reference comparison here, since RingNode does not override it.
                for (PolygonTriangulator.RingNode node = this.Next; !node.Equals(this); node = node.Next)
                {
                    result = Lower(result, node);
                }
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private PolygonTriangulator.RingNode Lower(PolygonTriangulator.RingNode p, PolygonTriangulator.RingNode q)
            {
                if (p.Point.Y < q.Point.Y)
                {
                    return p;
                }
                if (q.Point.Y < p.Point.Y)
                {
                    return q;
                }
                // Equal Y: the smaller X wins, and on an exact tie q, the later node, is returned.
                if (!(p.Point.X < q.Point.X))
                {
                    return q;
                }
                return p;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool HasThreeNodes()
            {
                // Two steps forward lands on the node behind only in a ring of exactly three.
                return this.Prev.Equals(this.Next.Next);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public PolygonTriangulator.RingNode FindEar()
            {
                PolygonTriangulator.RingNode result = null;
                // Candidates are every node except this one and its two neighbours, which are the
                // tested triangle's corners.
                for (PolygonTriangulator.RingNode node = this.Next.Next; !node.Equals(this.Prev); node = node.Next)
                {
                    if (this.IsInsideTriangle(node))
                    {
                        if (result == null)
                            result = node;
                        else
                        {
                            // Among several inside nodes the nearest to this node wins; at equal
                            // distance the earlier one is kept.
                            Vector2d qvec = this.Point - node.Point;
                            if (qvec.LengthSqrd() < (this.Point - result.Point).LengthSqrd())
                                result = node;
                        }
                    }
                }
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool IsInsideTriangle(PolygonTriangulator.RingNode def)
            {
                // Edges run prev to this, this to next, then next to prev, each tested from its
                // start point, so an inside point is on the same side of all three whatever the
                // winding.
                Vector2d v3 = this.Point - this.Prev.Point;
                int sidePrev = v3.Position(def.Point - this.Prev.Point);
                Vector2d v4 = this.Next.Point - this.Point;
                int sideNext = v4.Position(def.Point - this.Point);
                int sideClosing = (this.Prev.Point - this.Next.Point).Position(def.Point - this.Next.Point);
                // Accepts when all three results are equal and nonzero, or when exactly one is
                // zero and the other two agree; two or three zero results fail.
                return (sidePrev != 0 || sideNext != 0 || sideClosing != 0) && ((sidePrev != 0 && sidePrev == sideNext && sideNext == sideClosing) || (sidePrev == 0 && sideNext == sideClosing) || (sideNext == 0 && sidePrev == sideClosing) || (sideClosing == 0 && sidePrev == sideNext));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public PolygonTriangulator.RingNode RemoveNode()
            {
                // The removed node keeps its own links but is no longer reachable from the ring.
                this.Prev.Next = this.Next;
                this.Next.Prev = this.Prev;
                return this.Next;
            }
        }
    }
}
