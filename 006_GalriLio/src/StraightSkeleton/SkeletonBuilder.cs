/*
 * Builds polyline edges from a closed outline of BPoints. Each corner is first shifted sideways by
 * the Width values in ComputeOffsetCorners, then edges join consecutive corners, and edge ends
 * whose neighbouring corner gets a negative sign are marked reflex. CollectSkeletonEdges casts a
 * ray from each reflex end along its edge line, either splitting the nearest edge it crosses or
 * snapping to that edge's endpoint. It returns the outline, split and ray edges together and
 * clears all state. Vertex objects are shared by adjacent edges, so updating one vertex moves
 * every edge that uses it.
 */
using System;
using System.Collections.Generic;
using GalriLio;
using Grand;

namespace StraightSkeleton
{

    internal class SkeletonBuilder
    {
        /// <summary>
        /// Normal2 keeps the unit direction given at construction, while GetDirection recomputes it
        /// from the vertices' current positions, so the two can differ after a split or SetPoints.
        /// </summary>
        class WavefrontEdge : PolylineGeometry.IPolyline
        {
            public SkeletonBuilder.SourceVertex StartVertex;
            public SkeletonBuilder.SourceVertex EndVertex;
            public Vectorf Normal2;
            public bool StartIsReflex;
            public bool EndIsReflex;
            public Vectorf GetDirection()
            {
                return (EndVertex.Position() - StartVertex.Position()).Normal();
            }

            public WavefrontEdge(SourceVertex start, SourceVertex end, Vectorf direction)
            {
                StartIsReflex = false;
                EndIsReflex = false;
                StartVertex = start;
                EndVertex = end;
                Normal2 = direction;
            }

            public Pointf GetStartPoint()
            {
                return StartVertex.Position();
            }

            public Pointf GetEndPoint()
            {
                return EndVertex.Position();
            }

            public void Reverse()
            {
            }

            public void Close()
            {
            }

            /// <summary>
            /// Re-reads both endpoints from pts by their stored indices. Because vertices are
            /// shared, neighbouring edges move as well.
            /// </summary>
            public void SetPoints(IList<Pointf> pts)
            {
                StartVertex.UpdatePosition(pts);
                EndVertex.UpdatePosition(pts);
            }
        }

        /// <summary>
        /// index is the corner's position in the BPoint list, and UpdatePosition uses it to look
        /// the point up again.
        /// </summary>
        class SourceVertex
        {
            protected Pointf Location;
            int index;

            public SourceVertex(Pointf location, int index)
            {
                Location = location;
                this.index = index;
            }

            internal Pointf Position()
            {
                return Location;
            }

            internal int Index()
            {
                return index;
            }

            internal virtual void UpdatePosition(IList<Pointf> pts)
            {
                Location = pts[index];
            }
        }

        /// <summary>
        /// Index() is the crossed edge's start vertex index and edgeIndex is the index CastRay was
        /// given. UpdatePosition recomputes the crossing from the two segments these indices
        /// select.
        /// </summary>
        class SplitVertex : SourceVertex
        {
            int edgeIndex;

            public SplitVertex(Pointf location, int index, int edgeIndex) : base(location, index)
            {
                this.edgeIndex = edgeIndex;
            }

            internal int EdgeIndex()
            {
                return edgeIndex;
            }

            internal override void UpdatePosition(IList<Pointf> pts)
            {
                // Both segments wrap around, so index pts.Count - 1 pairs with index 0.
                Segment sourceSegment = new Segment(pts[Index()], pts[Index() == pts.Count - 1 ? 0 : Index() + 1]);
                Segment splitSegment = new Segment(pts[edgeIndex], pts[edgeIndex == pts.Count - 1 ? 0 : edgeIndex + 1]);
                Vectorf normal;
                float startDistance, endDistance, denominator, t;
                Vectorf direction = sourceSegment.Vector;
                direction = direction.Normal();
                normal = direction.R90;

                // startDistance and endDistance measure the split segment's endpoints along the
                // source segment's R90 vector, and t is where that measure reaches zero. For
                // example, 3 and -1 give t = 3/4, three quarters of the way along the split
                // segment.
                startDistance = normal * (splitSegment.Start - sourceSegment.Start);
                endDistance = normal * (splitSegment.End - sourceSegment.Start);
                denominator = startDistance - endDistance;
                // Nearly equal measures mean the split segment runs parallel to the source line,
                // so its start point is used instead of dividing by almost zero.
                if (Math.Abs(denominator) < 0.001)
                {
                    Location = splitSegment.Start;
                }
                else
                {
                    t = startDistance / denominator;
                    Location = splitSegment.Start + splitSegment.Vector * t;
                }
            }
        }

        private List<WavefrontEdge> edges;
        private List<WavefrontEdge> reflexEdges;
        private List<WavefrontEdge> newEdges;
        /// <summary>
        /// Three-way sign with a 1E-06 dead zone, so near-collinear points count as 0 and are
        /// neither reflex nor crossing.
        /// </summary>
        int Sign(double value)
        {
            if (value < -1E-06)
                return -1;
            else if (value > 1E-06)
                return 1;
            else return 0;

        }
        internal SkeletonBuilder(BPoint[] points)
        {
            edges = new List<WavefrontEdge>();
            reflexEdges = new List<WavefrontEdge>();
            newEdges = new List<WavefrontEdge>();
            List<SourceVertex> vertices = CreateVertices(points);
            // start trails end by one with wraparound. The first pass therefore builds the closing
            // edge from the last vertex to vertex 0, and each vertex object ends up shared by two
            // edges.
            for (int start = vertices.Count - 1, end = 0; end < vertices.Count; start = end++)
            {
                SourceVertex before = start == 0 ? vertices[vertices.Count - 1] : vertices[start - 1];
                SourceVertex after = end == vertices.Count - 1 ? vertices[0] : vertices[end + 1];
                WavefrontEdge edge = new WavefrontEdge(vertices[start], vertices[end], (vertices[end].Position() - vertices[start].Position()).Normal());
                edges.Add(edge);
                // before is the vertex preceding start and after is the one following end. The
                // sign of Normal2 % their offsets from the start point sets the reflex flags, and
                // only edges with a -1 on either side are queued for ray casting.
                int beforeSide = Sign(edge.Normal2 % (before.Position() - edge.StartVertex.Position()));
                int afterSide = Sign(edge.Normal2 % (after.Position() - edge.StartVertex.Position()));
                if (beforeSide == -1 || afterSide == -1)
                {
                    edge.StartIsReflex = beforeSide == -1;
                    edge.EndIsReflex = afterSide == -1;
                    reflexEdges.Add(edge);
                }
            }
        }

        /// <summary>
        /// Finds the nearest edge whose endpoints fall on different sides of the ray line through
        /// origin, measured along direction.R90. An edge with a zero-sign endpoint still qualifies,
        /// and the existing vertex is then returned instead of a new one.
        /// </summary>
        private SourceVertex CastRay(Pointf origin, Vectorf direction, int edgeIndex)
        {
            SourceVertex hit = null;
            double bestDistance = 0.0;
            WavefrontEdge splitEdge = null;
            for (int index = 0; index < edges.Count; index++)
            {
                WavefrontEdge edge = edges[index];
                double startSide = (edge.GetStartPoint() - origin) * direction.R90;
                double endSide = (edge.GetEndPoint() - origin) * direction.R90;
                int startSign = Sign(startSide);
                int endSign = Sign(endSide);
                if (startSign == endSign)
                {
                    continue;
                }
                // Interpolates to where the side value reaches zero. For example, sides 2 and -2
                // give the edge's midpoint.
                Pointf intersection = edge.GetStartPoint() + (edge.GetEndPoint() - edge.GetStartPoint()) * (float)(startSide / (startSide - endSide));
                double distance = (intersection - origin) * direction;
                // Crossings one unit or less along the ray are ignored, which covers those behind
                // the origin and on the edges meeting at it.
                if (distance <= 1.0)
                {
                    continue;
                }
                if (hit == null || distance < bestDistance)
                {
                    // splitEdge is reset on every closer hit, so only the final nearest edge is
                    // split.
                    splitEdge = null;
                    bestDistance = distance;
                    if (startSign == 0)
                        hit = edge.StartVertex;
                    else if (endSign == 0)
                        hit = edge.EndVertex;
                    else
                    {
                        hit = new SplitVertex(intersection, edge.StartVertex.Index(), edgeIndex);
                        splitEdge = edge;
                    }
                }
            }
            if (hit == null)
                return null;
            // The crossed edge is cut at hit. A new edge takes one half and the original keeps the
            // other, chosen by its StartIsReflex flag. The new half is added to edges, so later
            // rays in the same call can hit it.
            if (splitEdge != null)
            {
                if (splitEdge.StartIsReflex)
                {
                    edges.Add(new WavefrontEdge(hit, splitEdge.EndVertex, splitEdge.Normal2));
                    splitEdge.EndVertex = hit;
                }
                else
                {
                    edges.Add(new WavefrontEdge(splitEdge.StartVertex, hit, splitEdge.Normal2));
                    splitEdge.StartVertex = hit;
                }
            }
            return hit;
        }

        internal PolylineGeometry.IPolyline[] CollectSkeletonEdges()
        {
            PolylineGeometry.IPolyline[] array;
            for (int i = 0; i < reflexEdges.Count; i++)
            {
                WavefrontEdge edge = reflexEdges[i];
                if (edge.StartIsReflex)
                {
                    // Normal2 rotated by pi points back along the edge, so the start ray extends
                    // the edge line past its start vertex, while the end ray below extends it past
                    // the end vertex.
                    SourceVertex target = CastRay(edge.StartVertex.Position(), edge.Normal2.Rotate(3.1415926535897931), edge.StartVertex.Index());
                    if (target != null)
                    {
                        newEdges.Add(new WavefrontEdge(edge.StartVertex, target, edge.Normal2));
                    }
                }
                if (edge.EndIsReflex)
                {
                    SourceVertex target = CastRay(edge.EndVertex.Position(), edge.Normal2, edge.StartVertex.Index());
                    if (target != null) newEdges.Add(new WavefrontEdge(edge.EndVertex, target, edge.Normal2));
                }
            }
            // Ray edges join edges only here, so no ray can stop on an earlier ray. Clearing
            // afterwards means a second call returns an empty array.
            edges.AddRange(newEdges);
            array = edges.ToArray();
            edges.Clear();
            reflexEdges.Clear();
            newEdges.Clear();
            return array;
        }

        /// <summary>
        /// backDirection is carried as the reversed previous edge direction, so each point sees
        /// both of its edges. Point 0 starts from the reversed closing edge, and the last point
        /// uses the closing edge as its next direction.
        /// </summary>
        internal static Pointf[] ComputeBisectorOffsets(IList<BPoint> Points)
        {
            Pointf[] array = new Pointf[Points.Count];
            Vectorf closingDirection = (Points[0].Position - Points[Points.Count - 1].Position).Normal();
            Vectorf backDirection = -closingDirection;
            for (int i = 0; i < Points.Count; i++)
            {
                Vectorf nextDirection = (i != Points.Count - 1) ? (Points[i + 1].Position - Points[i].Position).Normal() : closingDirection;
                // Each corner moves along the offset from Vector2d.OffSet of its two neighbouring
                // edge directions, scaled by that point's own distance Width.
                Vectorf offset = (Vectorf)Vector2d.OffSet(new Vector2d((double)backDirection.X, (double)backDirection.Y), new Vector2d((double)nextDirection.X, (double)nextDirection.Y)) * (float)Points[i].Width;
                array[i] = Points[i].Position + offset;
                backDirection = -nextDirection;
            }
            return array;
        }

        /// <summary>
        /// Each corner is the foot of the perpendicular from the current point's outgoing offset
        /// onto the previous point's incoming offset line. If R90 turns (1,0) into (0,1), then
        /// points (0,0), (10,0), (10,10) with Width 1 give offsets (0,1) and (9,0), delta (9,-1),
        /// and corner (9,1).
        /// </summary>
        internal static Pointf[] ComputeOffsetCorners(IList<BPoint> Points)
        {
            Pointf[] array = new Pointf[Points.Count];

            for (int i = 0; i < Points.Count; i++)
            {
                BPoint previous = Points[(i == 0) ? (Points.Count - 1) : (i - 1)];
                BPoint current = Points[i];
                BPoint next = Points[(i == Points.Count - 1) ? 0 : (i + 1)];
                // A point equal to either neighbour has no defined direction and is skipped, which
                // leaves its array slot at its default value.
                if (!(current.Position == previous.Position) && !(current.Position == next.Position))
                {
                    Vectorf incoming = (current.Position - previous.Position).Normal();
                    Vectorf outgoing = (next.Position - current.Position).Normal();
                    Pointf incomingOffset = previous.Position + incoming.R90 * (float)previous.Width;
                    Pointf outgoingOffset = current.Position + outgoing.R90 * (float)current.Width;
                    Vectorf delta = outgoingOffset - incomingOffset;
                    array[i] = incomingOffset + incoming * delta * incoming;
                }
            }
            return array;
        }

        List<SourceVertex> CreateVertices(IList<BPoint> Points)
        {
            var list = new List<SourceVertex>();
            // Vertices start at the offset corners, and each keeps its BPoint index for later
            // UpdatePosition calls.
            Pointf[] array = SkeletonBuilder.ComputeOffsetCorners(Points);
            for (int i = 0; i < Points.Count; i++)
            {
                list.Add(new SourceVertex(array[i], i));
            }
            return list;
        }
    }
}
