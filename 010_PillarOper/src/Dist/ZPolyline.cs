/*
 * Holds a 2D polyline whose vertices each carry the bulge of the segment starting at them, built
 * from a CAD entity or from parallel point and bulge lists. The constructors fill Points, set
 * Bulge when any vertex has a nonzero bulge, and grow Box from the vertex positions. A shape can
 * then be shifted and scaled in place, drawn as a GDI+ path, measured with arc-aware bounds, or
 * converted to a Forming figure. Segment i runs from vertex i to vertex i+1, and a closed polyline
 * adds a segment from the last vertex back to the first.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grand;
using Grand.CAD;

namespace PillarOper.Dist
{
    public class ZPolyline : ZOriginal
    {
        public Vertex[] Points;

        public bool Closed;

        public bool Bulge;

        /// <summary>
        /// Grown only from vertex positions, so arcs that bulge outward can reach past it; GetBound
        /// includes the arc extents. Acad3DFace and Transform do not update it.
        /// </summary>
        public Bound2d Box;

        private static double XISU = 7.500641811244817e-07;

        public ZPolyline()
        {
        }

        public ZPolyline(AcadEntity e, int f)
        {
            Layer = e.Layer;

            Closed = e.Closed;

            // The coordinate request is passed true only when f is 3.
            Point2d[] ppc = e.GetCoordinates(f == 3);

            Points = new Vertex[ppc.Length];

            Bulge = false;

            Box = Bound2d.Infinity;

            for (int i = 0; i < ppc.Length; i++)
            {
                Points[i] = new Vertex(ppc[i].X, ppc[i].Y, e.GetBulge(i));

                if (!Bulge && Points[i].Bulge != 0)
                {
                    Bulge = true;
                }

                Box.Add(Points[i].Point);
            }

            Color = e.Color;

            Lwidth = e.ConstantWidth;

            // Two vertices less than 1 unit apart with a bulge are rebuilt as a closed circle from
            // the entity's length and box: length 31.4159 gives a diameter of about 10, so the
            // vertices become (X1, Y1+5) and (X1+Width, Y1+5), each with bulge 1, making two
            // half-circle arcs.
            if (Points.Length == 2 && Math.Abs(Points[0].Bulge) > 0)
            {
                if ((Points[0].Point - Points[1].Point).Length() < 1)
                {
                    double length = e.Length;

                    if (length > 0)
                    {
                        length /= Math.PI;
                    }

                    Bound2d bd = e.GetBoundingBox();

                    Points[0] = new Vertex(bd.X1, bd.Y1 + length / 2, 1);

                    Points[1] = new Vertex(bd.X1 + bd.Width, bd.Y1 + length / 2, 1);

                    Closed = true;
                }
            }
        }

        /// <summary>
        /// The bulges list is read at the same indexes as points, so it needs at least points.Count
        /// items.
        /// </summary>
        public ZPolyline(string layer, int color, bool closed,
                       double width, IList<Point2d> points, IList<double> bulges)
        {
            Layer = layer;

            Closed = closed;

            Color = color;

            Lwidth = width;

            Points = new Vertex[points.Count];

            Bulge = false;

            Box = Bound2d.Infinity;

            for (int i = 0; i < points.Count; i++)
            {
                Points[i] = new Vertex(points[i].X, points[i].Y, bulges[i]);

                if (!Bulge && Points[i].Bulge != 0)
                {
                    Bulge = true;
                }

                Box.Add(Points[i].Point);
            }
        }

        public Point2d this[int i]
        {
            get
            {
                return Points[i].Point;
            }
        }

        public int Count
        {
            get
            {
                // Reports 0 when Points was never filled, as after the parameterless constructor.
                return Points == null ? 0 : Points.Length;
            }
        }

        /// <summary>
        /// Reads e.Coordinates directly and sets no Bulge flag or Box, unlike the entity
        /// constructor.
        /// </summary>
        public static ZPolyline Acad3DFace(AcadEntity e)
        {
            ZPolyline zp = new ZPolyline();

            zp.Layer = e.Layer;

            zp.Closed = e.Closed;

            Point2d[] ppc = e.Coordinates;

            zp.Points = new Vertex[ppc.Length];

            for (int i = 0; i < ppc.Length; i++)
            {
                zp.Points[i] = new Vertex(ppc[i].X, ppc[i].Y, e.GetBulge(i));
            }

            zp.Color = e.Color;

            zp.Lwidth = 0;

            return zp;
        }

        /// <summary>
        /// Shifts by v first and then scales about the origin, so (1,2) with v (3,0) and z 2
        /// becomes (8,4). Bulges are kept as they are.
        /// </summary>
        public override void Transform(Vector2d v, double z)
        {
            for (int i = 0; i < Points.Length; i++)
            {
                Point2d p = (Points[i].Point + v) * z;

                Points[i] = new Vertex(p.X, p.Y, Points[i].Bulge);
            }
        }

        public System.Drawing.Drawing2D.GraphicsPath GetPath()
        {
            // Needs at least one vertex, because Points[0] is read before the loop.
            double x = Points[0].Point.X;

            double y = Points[0].Point.Y;

            for (int i = 1; i < Points.Length; i++)
            {
                x = Math.Min(x, Points[i].Point.X);

                y = Math.Min(y, Points[i].Point.Y);
            }

            // Moves the smallest x and y to (20,20): a minimum of (100,50) gives vd (80,30).
            Vector2d vd = new Vector2d(x - 20, y - 20);

            var gp = new System.Drawing.Drawing2D.GraphicsPath();

            // An open polyline stops one segment early. For a closed one, the modulo wraps the
            // last segment to vertex 0.
            for (int i = 0; i < Points.Length - (Closed ? 0 : 1); i++)
            {
                Vertex a = Points[i];

                Point2d p1 = a.Point - vd;

                Point2d p2 = Points[(i + 1) % Points.Length].Point - vd;

                if (a.Bulge == 0) //是线段
                {
                    // Each segment starts its own figure, so the segments are not joined into one
                    // connected outline.
                    gp.StartFigure();

                    gp.AddLine((PointF)p1, (PointF)p2);
                }
                else //是曲线
                {
                    gp.StartFigure();

                    var arc = Arc2d.CreatorArc(p1, p2, a.Bulge);

                    // AddArc takes the square that bounds the circle and start and sweep angles in
                    // degrees, so the radian angles go through ToDu.
                    gp.AddArc(new RectangleF((float)(arc.Value.Circle.X - arc.Value.Radius),
                                             (float)(arc.Value.Circle.Y - arc.Value.Radius),
                                             (float)(2 * arc.Value.Radius),
                                             (float)(2 * arc.Value.Radius)),
                                             ToDu(arc.Value.StartAngle),
                                             ToDu(arc.Value.TotalAngle));
                }
            }

            return gp;
        }

        /// <summary>
        /// Converts radians to degrees, so π/2 gives 90.
        /// </summary>
        private float ToDu(double a)
        {
            float b = (float)(a * (180 / Math.PI));

            return (b);
        }

        public Bound2d GetBound()
        {
            Bound2d bd = Bound2d.Infinity;

            for (int i = 0; i < Points.Length; i++)
            {
                // The last vertex of an open polyline has no outgoing segment, so only its
                // position counts.
                if (i == Points.Length - 1 && !Closed)
                {
                    bd.Add(Points[i].Point);

                    break;
                }

                if (Points[i].Bulge != 0)
                {
                    // The closing segment of a closed polyline ends at vertex 0.
                    Vertex v = (i == Points.Length - 1) ? Points[0] : Points[i + 1];

                    Arith.Arc2d a = new Arith.Arc2d(new Arith.Point2d(Points[i].Point.X,
                                                    Points[i].Point.Y),
                                        new Arith.Point2d(v.Point.X,
                                                    v.Point.Y),
                                                    Points[i].Bulge);

                    // The arc's bounds are added in place of the start vertex alone, so the bulge
                    // is included.
                    Arith.Bounds2d b = a.GetBounds();

                    bd.Add(new Grand.Point2d(b.X1, b.Y1));

                    bd.Add(new Grand.Point2d(b.X2, b.Y2));
                }
                else
                {
                    bd.Add(Points[i].Point);
                }
            }

            return bd;
        }

        public Forming.Figure GetFigure()
        {
            VertexF[] vs = new VertexF[Points.Length];

            for (int i = 0; i < Points.Length; i++)
            {
                // Positions and bulges are narrowed to single precision.
                vs[i] = new VertexF((Pointf)Points[i].Point, (float)Points[i].Bulge);
            }

            return new Forming.fPolyline(vs)
            {
                Layer = Layer,
                Close = Closed,
                Color = System.Drawing.Color.FromArgb(255, 113, 150, 6)
            };
        }
    }

    public struct Vertex
    {
        public Point2d Point;

        private double mBulge;

        public Vertex(double x, double y, double b)
        {
            Point = new Point2d(x, y);

            // Rounding to 8 decimals turns tiny noise such as 1e-9 into 0, so the segment counts
            // as straight for the Bulge flag and for drawing.
            mBulge = Math.Round(b, 8);
        }

        public double Bulge
        {
            get
            {
                return mBulge;
            }
        }

        /// <summary>
        /// Compares positions only, with a tolerance under 1 unit per axis, and ignores bulge:
        /// (0,0) matches (0.9,0.5) but not (1,0).
        /// </summary>
        public bool Identical(Vertex p)
        {
            return Math.Abs(Point.X - p.Point.X) < 1 &&
                Math.Abs(Point.Y - p.Point.Y) < 1;
        }
    }
}
