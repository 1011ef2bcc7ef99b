/*
 * Polylines are stored as vertices with bulges. Segment i runs from vertex i to the next, wrapping
 * to vertex 0 when closed, and vertex i's bulge C shapes it through Arc2d.CreatorArc.
 * PolylineEntity holds the vertex list its subclasses share and does the nearest-point search,
 * transforms, grips, explode and file storage. AcPolyline2D can start from plain points, and
 * DbPolyline adds vertex access and a cleanup pass.
 */
using System;
using System.Collections.Generic;
using Grand;

namespace Snow
{
    /// <summary>
    /// A plan polyline of bulged vertices (PolyPoint), Width drawing units wide. A grip per
    /// vertex (Data is its index) moves that vertex. Explode gives AcLine2D and AcArc2D pieces.
    /// </summary>
    public abstract class PolylineEntity : Entity, IPolyline2D
    {
        protected List<PolyPoint> Points = new List<PolyPoint>();
        public double Width { get; set; }
        /// <summary>
        /// When true, an extra segment joins the last vertex back to the first.
        /// </summary>
        public bool Colsed { get; set; }

        protected PolylineEntity() { }

        protected PolylineEntity(IEnumerable<PolyPoint> pts, double width, bool closed)
        {
            Points.AddRange(pts);
            Width = width;
            Colsed = closed;
        }

        public int Count { get { return Points.Count; } }
        public Point2d this[int index] { get { return Points[index].Point(); } }
        public double GetBulge(int index) { return Points[index].C; }

        /// <summary>
        /// An open polyline has one fewer segment than vertices (4 give 3), and a closed one has as
        /// many. An open list of 0 or 1 vertex gives no segments, while a closed single vertex
        /// gives one segment from it to itself.
        /// </summary>
        int Segments { get { return Colsed ? Points.Count : Points.Count - 1; } }

        /// <summary>The point of the polyline nearest pt.</summary>
        public Point2d Lately(Point2d pt)
        {
            int index = 0;
            return Lately(pt, ref index);
        }

        /// <summary>The point of the polyline nearest pt; index gets the segment it lies on.</summary>
        public Point2d Lately(Point2d pt, ref int index)
        {
            // With no segments, index is untouched and the first vertex comes back, or pt itself
            // when there are no vertices. The strict < below keeps the first segment on ties.
            Point2d best = Points.Count > 0 ? Points[0].Point() : pt;
            double bestD = double.MaxValue;
            for (int i = 0; i < Segments; i++)
            {
                Point2d a = Points[i].Point(), b = Points[(i + 1) % Points.Count].Point();
                Point2d q = Nearest(a, b, Points[i].C, pt);
                double d = (q - pt).LengthSqrd();
                if (d < bestD)
                {
                    bestD = d;
                    best = q;
                    index = i;
                }
            }
            return best;
        }

        /// <summary>
        /// When CreatorArc gives an arc, a point that Contain accepts projects radially onto the
        /// circle, and otherwise the nearer end wins. A pt at the centre also goes to the ends,
        /// since every circle point is equally near.
        /// </summary>
        static Point2d Nearest(Point2d a, Point2d b, double bulge, Point2d pt)
        {
            Arc2d? arc = Arc2d.CreatorArc(a, b, bulge);
            if (arc != null)
            {
                Arc2d r = arc.Value;
                if (pt != r.Circle && r.Contain(pt))
                    return r.Circle + (pt - r.Circle).Normal() * r.Radius;
                return (a - pt).LengthSqrd() <= (b - pt).LengthSqrd() ? a : b;
            }
            Vector2d ab = b - a;
            double l2 = ab.LengthSqrd();
            // Projection clamped to the segment, with t = 0 for a zero-length one to avoid
            // dividing by zero. For a (0,0), b (10,0): pt (4,3) gives t = 0.4 and (4,0), while pt
            // (-2,1) is clamped to a.
            double t = l2 == 0 ? 0 : Math.Max(0, Math.Min(1, (pt - a) * ab / l2));
            return a + ab * t;
        }

        public override void Draw(Geometry g)
        {
            g.DrawPolyline(Points, Width, Colsed);
        }

        /// <summary>Mirroring turns every arc the other way, so the bulges change sign.</summary>
        public override void Transform(Matrax3d m)
        {
            // Each vertex is mapped; the bulge keeps its size, and only its sign follows the
            // mirror test.
            double c = PlanTransform.Mirrors(m) ? -1 : 1;
            for (int i = 0; i < Points.Count; i++)
                Points[i] = new PolyPoint(m * Points[i].Point(), Points[i].C * c);
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            for (int i = 0; i < Points.Count; i++)
                grips.Add(new Grip(this, Points[i].To3d(), i));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // Data is the vertex index set by GetGripPoints; the vertex moves and keeps its bulge.
            int i = (int)g.Data;
            Points[i] = new PolyPoint(Points[i].Point() + offset, Points[i].C);
        }

        public override bool Explode(List<Entity> list)
        {
            // n marks the list size on entry, so the result is true only if pieces were added;
            // entries already in the list stay.
            int n = list.Count;
            for (int i = 0; i < Segments; i++)
            {
                Point2d a = Points[i].Point(), b = Points[(i + 1) % Points.Count].Point();
                Arc2d? arc = Arc2d.CreatorArc(a, b, Points[i].C);
                Entity e = arc == null ? (Entity)new AcLine2D(a, b)
                    : new AcArc2D(arc.Value.Circle, arc.Value.Radius, arc.Value.StartAngle, arc.Value.EndAngle);
                e.Color = Color;
                e.Layer = Layer;
                list.Add(e);
            }
            return list.Count > n;
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteDouble(Width);
            f.WriteBool(Colsed);
            // The count comes before the vertices so ReadFiele knows how many to read.
            f.WriteInt32(Points.Count);
            foreach (PolyPoint p in Points)
                f.WritePolyPoint(p);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            Width = f.ReadDouble();
            Colsed = f.ReadBool();
            int n = f.ReadInt32();
            // Replaces the list rather than adding to it, so reading into a used object keeps no
            // old vertices.
            Points = new List<PolyPoint>(n);
            for (int i = 0; i < n; i++)
                Points.Add(f.ReadPolyPoint());
        }
    }

    /// <summary>A polyline from a DWG (LWPOLYLINE).</summary>
    public class AcPolyline2D : PolylineEntity
    {
        public AcPolyline2D() { }

        public AcPolyline2D(IList<Point2d> pts, double width, bool closed)
            : base(ToPolyPoints(pts), width, closed) { }

        public AcPolyline2D(IList<PolyPoint> pts, double width, bool closed) : base(pts, width, closed) { }

        static IEnumerable<PolyPoint> ToPolyPoints(IList<Point2d> pts)
        {
            foreach (Point2d p in pts)
                yield return new PolyPoint(p);
        }
    }

    /// <summary>A native polyline.</summary>
    public class DbPolyline : PolylineEntity
    {
        public DbPolyline() { }

        public DbPolyline(IList<PolyPoint> pts, double width, bool closed) : base(pts, width, closed) { }

        public int PointCount { get { return Points.Count; } }
        public Point2d Point(int index) { return Points[index].Point(); }
        public PolyPoint GetVertex(int index) { return Points[index]; }

        /// <summary>Drops repeated vertices and the middle vertex of two straight segments on one line.</summary>
        public void Collinear()
        {
            // Vertex i is tested against its neighbours; the closing segment of a closed polyline
            // is not looked at.
            for (int i = 1; i < Points.Count; i++)
            {
                Vector2d a = Points[i] - Points[i - 1];
                bool repeated = a.LengthSqrd() <= 1e-12;
                bool inLine = false;
                if (!repeated && i < Points.Count - 1 && Points[i - 1].C == 0 && Points[i].C == 0)
                {
                    Vector2d b = Points[i + 1] - Points[i];
                    // Straight neighbours count as in line when their % product is tiny next to
                    // their lengths and their * product is positive. A turn back along the same
                    // line therefore keeps its vertex, while (0,0),(1,0),(2,0) drops (1,0).
                    inLine = Math.Abs(a % b) <= 1e-9 * a.Length() * b.Length() && a * b > 0;
                }
                if (repeated || inLine)
                {
                    // A repeated vertex hands on the bulge of the segment that starts at it.
                    if (repeated)
                        Points[i - 1] = new PolyPoint(Points[i - 1].Point(), Points[i].C);
                    // The decrement cancels the loop's increment, so the vertex that slides into i
                    // is tested next.
                    Points.RemoveAt(i--);
                }
            }
        }
    }
}
