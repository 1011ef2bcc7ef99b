/*
 * Turns a list of polyline points into a doubly linked chain of vertices and edges, then computes
 * rounded corner arcs at vertices where two straight edges meet. The constructor drops points
 * closer than 10 units to the last kept vertex. It then creates one edge per consecutive vertex
 * pair: a LineEdge when the start vertex's bulge is zero, an ArcEdge otherwise. Each edge
 * constructor wires itself into its vertices' NextEdge and PrevEdge, so every edge must exist
 * before ComputeJoin runs. Joins are stored on the vertices as JoinArc, and if fewer than two
 * usable points remain, _edges stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace OffsetSegmentation
{
    class OffsetPathBuilder
    {
        List<OffsetVertex> _vertices;
        List<OffsetEdge> _edges;

        int _outCorner;
        int _inCorner;
        internal Action<Point2d, double, double> ArcAdded;
        internal Action<Point2d, Point2d> LineAdded;

        internal OffsetPathBuilder(IList<Snow.PolyPoint> pts,
            int outCornor) 
        {
            // Both corner fields are fixed at 3 here; the outCornor argument reaches only
            // ComputeJoin.
            this._outCorner = 3;
            this._inCorner = 3;
            // Null or one-point input returns with _vertices and _edges left null.
            if (pts == null || pts.Count < 2)
            {
                return;
            }

            this._vertices = new List<OffsetVertex>(pts.Count);

            OffsetVertex pp1;
            int i;
            OffsetVertex pp2;

            Snow.PolyPoint testPt = pts[0];
            pp1 = new OffsetVertex(testPt.Point(), pts[0].C);
            this._vertices.Add(pp1);
            for (i = 1; i < pts.Count; i++)
            {
                Snow.PolyPoint aa = pts[i];
                // The squared distance is measured from the last kept vertex, not the previous
                // input point: from (0,0), a point at (5,5) (squared 50) is skipped and one at
                // (12,0) (squared 144) is kept.
                if ((aa.Point() - pp1.Position).LengthSqrd()<(10 * 10))
                {
                    continue;
                }
                pp2 = new OffsetVertex(pts[i].Point(), pts[i].C);
                this._vertices.Add(pp2);
                pp1 = pp2;
            }
            // All points may have collapsed into one vertex; then _edges stays null.
            if (this._vertices.Count < 2)
            {
                return;
            }

            this._edges = new List<OffsetEdge>();
            int a;
            for (a = 1; a < this._vertices.Count; a++)
            {
                // The bulge belongs to the edge's start vertex, so vertex a-1 decides the type of
                // the edge from a-1 to a.
                if (this._vertices[a - 1].Bulge==0)
                {
                    LineEdge g= new LineEdge(this._vertices[a - 1], this._vertices[a]);
                    this._edges.Add(g);
                }
                else
                {
                    ArcEdge rr = new ArcEdge(this._vertices[a - 1], this._vertices[a]);
                    this._edges.Add(rr);
                }
            }

            // This runs only after all edges exist because ComputeJoin needs both PrevEdge and
            // NextEdge; the first and last vertices have just one edge each and get no join.
            for (a = 0; a < this._vertices.Count; a++)
            {
                this._vertices[a].ComputeJoin(outCornor);
            }
        }

        internal void ApplyOffsetDistance(int outCornor,int aa,int endDD)
        {
            // Covers a builder whose constructor returned before creating edges.
            if (this._edges == null)
            {
                return;
            }

            if (0 < Math.Abs(aa))
            {
                Math.Abs(aa);
            }
        }

        /// <summary>
        /// A polyline vertex with its incoming and outgoing edges and, for line-line corners, the
        /// rounding arc.
        /// </summary>
        class OffsetVertex
        {
            public Point2d Position;
            public double Bulge;
            /// <summary>
            /// Stays null unless ComputeLineLineJoin finds a usable corner.
            /// </summary>
            public Arc2d? JoinArc;
            public OffsetEdge PrevEdge;
            public OffsetEdge NextEdge;

            public OffsetVertex(Point2d pt, double rad)
            {
                this.JoinArc = null;
                this.Position = pt;
                this.Bulge = rad;
            }

            /// <summary>
            /// Dispatches on the concrete types of the two neighbouring edges; end vertices, which
            /// lack one edge, are skipped.
            /// </summary>
            public void ComputeJoin(int outCornor)
            {
                if (PrevEdge == null || NextEdge == null)
                {
                    return;
                }

                if (PrevEdge is LineEdge && NextEdge is LineEdge)
                {
                    ComputeLineLineJoin(outCornor);
                }
                else if (PrevEdge is LineEdge && NextEdge is ArcEdge)
                {
                    ComputeLineArcJoin(outCornor);
                }
                else if (PrevEdge is ArcEdge && NextEdge is ArcEdge)
                {
                    ComputeArcArcJoin(outCornor);
                }
                else if (PrevEdge is ArcEdge && NextEdge is LineEdge)
                {
                    ComputeArcLineJoin(outCornor);
                }
            }

            void ComputeLineLineJoin(int outCornor)
            {
                LineEdge line1 = PrevEdge as LineEdge;
                LineEdge line2 = NextEdge as LineEdge;

                // Dot product of the reversed incoming direction with the outgoing one; near +1 or
                // -1 the edges are almost collinear or fold back on each other, and no arc is
                // made.
                double a0 = -line1.Direction * line2.Direction;

                if (Math.Abs(a0) > 0.9998)
                {
                    return;
                }

                var dir = Vector2d.OffSet(-line1.Direction, line2.Direction) * outCornor;

                Point2d pt = this.Position + dir;

                // p1 and p2 project the centre offset onto each edge, measured away from the
                // vertex, giving how far along each edge the arc's tangent foot lies.
                double p1 = -line1.Direction * (pt - this.Position);
                double p2 = line2.Direction * (pt - this.Position);

                // The join may use at most half of each edge; if either foot lies past an edge's
                // midpoint, no arc is stored.
                if (p1 > line1.Length / 2.0 || p2 > line2.Length / 2.0)
                {
                    return;
                }

                // Rotating line1's direction by 90 degrees and taking the dot product tells which
                // side of line1 the far end of line2 lies on, i.e. the turn direction.
                double sign = line1.Direction.Rotate90() * (line2.GetEndPoint() - line1.GetStartPoint());
                double s, e;

                // Start and end angles are measured from the centre to the feet on line1 and
                // line2, and are swapped for one turn direction.
                Vector2d dirv = this.Position - line1.Direction * p1 - pt;
                s = dirv.Angle();
                e = (this.Position + line2.Direction * p2 - pt).Angle();
                if (sign > 0)
                {
                    Overt.Swap(ref s, ref e);
                }

                this.JoinArc = new Arc2d(pt, s, e, outCornor);
            }

            void ComputeLineArcJoin(int outCornor)
            {
            }
            void ComputeArcArcJoin(int outCornor)
            {
            }

            void ComputeArcLineJoin(int outCornor)
            {
            }
        }

        class OffsetEdge
        {
            public OffsetVertex StartVertex;
            public OffsetVertex EndVertex;
            /// <summary>
            /// The edge from vertex a-1 to a becomes a-1's NextEdge and a's PrevEdge, linking the
            /// chain in order.
            /// </summary>
            public OffsetEdge(OffsetVertex p1, OffsetVertex p2)
            {
                this.StartVertex = p1;
                this.EndVertex = p2;
                p1.NextEdge = this;
                p2.PrevEdge = this;
            }

            public Point2d GetStartPoint()
            {
                return StartVertex.Position;
            }

            public Point2d GetEndPoint()
            {
                return EndVertex.Position;
            }

            /// <summary>
            /// Base edges report the X axis; LineEdge overrides this with its unit direction,
            /// ArcEdge does not.
            /// </summary>
            virtual public Vector2d GetDirection()
            {
                return Vector2d.XAxis;
            }
        }

        class LineEdge : OffsetPathBuilder.OffsetEdge
        {
            public Vector2d Direction;
            public double Length;

            public LineEdge(OffsetPathBuilder.OffsetVertex p1, OffsetPathBuilder.OffsetVertex p2)
                : base(p1, p2)
            {
                // Length is the dot product of the unit direction with the chord, which equals the
                // chord length: from (0,0) to (30,40), Direction is (0.6,0.8) and Length is 0.6*30
                // + 0.8*40 = 50.
                this.Direction = (p2.Position - p1.Position).Normal();
                this.Length = this.Direction * (p2.Position - p1.Position);
            }

            public override Vector2d GetDirection()
            {
                return this.Direction;
            }
        }

        class ArcEdge : OffsetPathBuilder.OffsetEdge
        {
            public Arc2d Arc;

            public ArcEdge(OffsetPathBuilder.OffsetVertex p1, OffsetPathBuilder.OffsetVertex p2)
                : base(p1, p2)
            {
                // The arc comes from the start vertex's bulge; if CreatorArc returns no value,
                // reading Value throws InvalidOperationException.
                Arc2d? arc = Arc2d.CreatorArc(p1.Position, p2.Position, p1.Bulge);
                this.Arc = arc.Value;
            }
        }
    }    
}
