// Stand-in for AutoCAD's Autodesk.AutoCAD.DatabaseServices entities (acdbmgd): lines, polylines, arcs, circles,
// texts, hatches, dimensions and block references with the properties callers set and read, extents,
// transforms and intersections computed for real (text width estimated from its characters).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// Imitates AutoCAD's database entities, with extents, transforms, offsets, explosions and
    /// intersections computed on plain geometry. Curves that can intersect expose their outline as
    /// 2D curves in the XY plane, and IntersectWith and GetClosestPointTo both work on that
    /// outline.
    /// </summary>
    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }
    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    public enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }
    public enum AttachmentPoint { TopLeft = 1, TopCenter = 2, TopRight = 3, MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6, BottomLeft = 7, BottomCenter = 8, BottomRight = 9, BottomMid = 22, MiddleMid = 23, TopMid = 24 }
    public enum Poly2dType { SimplePoly = 0, FitCurvePoly = 1, QuadSplinePoly = 2, CubicSplinePoly = 3 }

    public abstract class Entity : DBObject
    {
        private ObjectId layerId;
        private Color color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        private bool highlighted;

        /// <summary>The layer's name; setting it needs the layer to exist in the entity's (or the working) database.</summary>
        public string Layer
        {
            get => layerId.IsNull ? "0" : ((LayerTableRecord)layerId.Target).Name;
            set
            {
                Database d = Database ?? HostApplicationServices.WorkingDatabase;
                var lt = (LayerTable)d.LayerTableId.Target;
                layerId = lt[value];
            }
        }
        public ObjectId LayerId { get => layerId; set => layerId = value; }
        public Color Color { get => color; set => color = value; }
        public int ColorIndex { get => color.ColorIndex; set => color = Color.FromColorIndex(ColorMethod.ByAci, (short)value); }
        public string Linetype { get; set; } = "ByLayer";
        public bool IsHighlighted => highlighted;
        public void Highlight() => highlighted = true;
        public void Unhighlight() => highlighted = false;

        /// <summary>Current layer and colour of the working database.</summary>
        public void SetDatabaseDefaults()
        {
            Database d = HostApplicationServices.WorkingDatabase;
            layerId = d.Clayer; color = d.Cecolor;
        }

        public virtual Extents3d GeometricExtents => throw new Exception(ErrorStatus.NotApplicable);
        public Extents3d? Bounds { get { try { return GeometricExtents; } catch (Exception) { return null; } } }
        public virtual void TransformBy(Matrix3d m) => throw new Exception(ErrorStatus.NotApplicable);
        public virtual void Explode(DBObjectCollection into) => throw new Exception(ErrorStatus.NotApplicable);

        /// <summary>The entity's outline as 2D curves (in the XY plane), used for intersections.</summary>
        internal virtual IEnumerable<Curve2d> Outline(bool extend) => Enumerable.Empty<Curve2d>();

        /// <summary>
        /// The points are found between the XY-plane outlines, so every result has Z 0 and both GS
        /// markers are ignored, whereas AutoCAD intersects the entities in 3D and returns points at
        /// their actual elevation. An entity whose outline is empty never yields a point.
        /// </summary>
        public void IntersectWith(Entity other, Intersect mode, Point3dCollection points, IntPtr thisGsMarker, IntPtr otherGsMarker)
        {
            foreach (Curve2d a in Outline(mode == Intersect.ExtendThis || mode == Intersect.ExtendBoth))
                foreach (Curve2d b in other.Outline(mode == Intersect.ExtendArgument || mode == Intersect.ExtendBoth))
                    foreach (Point2d p in a.IntersectWith(b) ?? new Point2d[0])
                        if (!points.Any(q => q.DistanceTo(new Point3d(p.X, p.Y, 0)) < 1e-9)) points.Add(new Point3d(p.X, p.Y, 0));
        }
        public void IntersectWith(Entity other, Intersect mode, Point3dCollection points, long thisGsMarker, long otherGsMarker) =>
            IntersectWith(other, mode, points, IntPtr.Zero, IntPtr.Zero);

        internal static Extents3d Box(IEnumerable<Point3d> pts)
        {
            var e = new Extents3d();
            foreach (var p in pts) e.AddPoint(p);
            return e;
        }
        internal static Point2d P2(Point3d p) => new Point2d(p.X, p.Y);
    }

    public abstract class Curve : Entity
    {
        public virtual Point3d StartPoint { get => throw new Exception(ErrorStatus.NotApplicable); set => throw new Exception(ErrorStatus.NotApplicable); }
        public virtual Point3d EndPoint { get => throw new Exception(ErrorStatus.NotApplicable); set => throw new Exception(ErrorStatus.NotApplicable); }
        public virtual bool Closed { get => false; set => throw new Exception(ErrorStatus.NotApplicable); }

        /// <summary>
        /// The closest point is searched in the XY plane and given the curve's start Z, whereas
        /// AutoCAD measures the distance in 3D. A curve with no outline segments throws
        /// NotApplicable here.
        /// </summary>
        public Point3d GetClosestPointTo(Point3d p, bool extend)
        {
            Point2d q = P2(p), best = default(Point2d); double d = double.MaxValue;
            foreach (Curve2d c in Outline(extend))
            {
                Point2d r = c.GetClosestPointTo(q).Point;
                if (r.GetDistanceTo(q) < d) { d = r.GetDistanceTo(q); best = r; }
            }
            if (d == double.MaxValue) throw new Exception(ErrorStatus.NotApplicable);
            return new Point3d(best.X, best.Y, StartPoint.Z);
        }
    }

    public class Line : Curve
    {
        private Point3d start, end;
        public Line() { }
        public Line(Point3d start, Point3d end) { this.start = start; this.end = end; }
        internal override string DxfName => "LINE";
        public override Point3d StartPoint { get => start; set => start = value; }
        public override Point3d EndPoint { get => end; set => end = value; }
        public double Length => start.DistanceTo(end);
        public Vector3d Delta => end - start;
        public double Angle => new Vector2d(end.X - start.X, end.Y - start.Y).Angle;
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public override Extents3d GeometricExtents => Box(new[] { start, end });
        public override void TransformBy(Matrix3d m) { start = start.TransformBy(m); end = end.TransformBy(m); }
        /// <summary>The line moved square to itself by the distance, along normal × direction (to its left) for a positive one.</summary>
        public DBObjectCollection GetOffsetCurves(double distance)
        {
            Vector3d off = new Vector3d(start.Y - end.Y, end.X - start.X, 0).GetNormal() * distance;
            return new DBObjectCollection { new Line(start + off, end + off) };
        }
        internal override IEnumerable<Curve2d> Outline(bool extend)
        {
            if (extend) yield return new Line2d(P2(start), P2(end));
            else yield return new LineSegment2d(P2(start), P2(end));
        }
    }

    public class Circle : Curve
    {
        private Point3d center; private double radius;
        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius) { this.center = center; this.radius = radius; Normal = normal; }
        internal override string DxfName => "CIRCLE";
        public Point3d Center { get => center; set => center = value; }
        public double Radius { get => radius; set => radius = value; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Circumference => 2 * Math.PI * radius;
        public override bool Closed => true;
        public override Point3d StartPoint => center + new Vector3d(radius, 0, 0);
        public override Point3d EndPoint => StartPoint;
        public override Extents3d GeometricExtents => Box(new[] { center - new Vector3d(radius, radius, 0), center + new Vector3d(radius, radius, 0) });
        public override void TransformBy(Matrix3d m) { center = center.TransformBy(m); radius *= m.GetScale(); }
        internal override IEnumerable<Curve2d> Outline(bool extend) { yield return new CircularArc2d(P2(center), radius); }
    }

    /// <summary>A counter-clockwise arc from StartAngle to EndAngle.</summary>
    public class Arc : Curve
    {
        private Point3d center; private double radius, startAngle, endAngle;
        public Arc() { }
        public Arc(Point3d center, double radius, double startAngle, double endAngle) { this.center = center; this.radius = radius; this.startAngle = startAngle; this.endAngle = endAngle; }
        public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle) : this(center, radius, startAngle, endAngle) { Normal = normal; }
        internal override string DxfName => "ARC";
        public Point3d Center { get => center; set => center = value; }
        public double Radius { get => radius; set => radius = value; }
        public double StartAngle { get => startAngle; set => startAngle = value; }
        public double EndAngle { get => endAngle; set => endAngle = value; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public double TotalAngle { get { double t = (endAngle - startAngle) % (2 * Math.PI); return t <= 0 ? t + 2 * Math.PI : t; } }
        public double Length => radius * TotalAngle;
        /// <summary>The concentric arc: its radius grown by the distance (shrunk for a negative one); nothing when it would vanish.</summary>
        public DBObjectCollection GetOffsetCurves(double distance)
        {
            var res = new DBObjectCollection();
            if (radius + distance > 0) res.Add(new Arc(center, Normal, radius + distance, startAngle, endAngle));
            return res;
        }
        public override Point3d StartPoint => center + new Vector3d(Math.Cos(startAngle), Math.Sin(startAngle), 0) * radius;
        public override Point3d EndPoint => center + new Vector3d(Math.Cos(endAngle), Math.Sin(endAngle), 0) * radius;
        public override Extents3d GeometricExtents
        {
            get
            {
                var pts = new List<Point3d> { StartPoint, EndPoint };
                for (int k = 0; k < 8; k++)
                {
                    double a = k * Math.PI / 2, rel = (a - startAngle) % (2 * Math.PI);
                    if (rel < 0) rel += 2 * Math.PI;
                    if (rel <= TotalAngle) pts.Add(center + new Vector3d(Math.Cos(a), Math.Sin(a), 0) * radius);
                }
                return Box(pts);
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            Vector3d x = Vector3d.XAxis.TransformBy(m); double rot = Math.Atan2(x.Y, x.X);
            center = center.TransformBy(m); radius *= m.GetScale(); startAngle += rot; endAngle += rot;
        }
        internal override IEnumerable<Curve2d> Outline(bool extend)
        {
            if (extend) yield return new CircularArc2d(P2(center), radius);
            else yield return new CircularArc2d(P2(center), radius, startAngle, startAngle + TotalAngle);
        }
    }

    /// <summary>A lightweight polyline (LWPOLYLINE): 2D vertices with bulges and widths at an elevation.</summary>
    public class Polyline : Curve
    {
        private struct Vertex { public Point2d P; public double Bulge, StartWidth, EndWidth; }
        private List<Vertex> vertices = new List<Vertex>();
        private bool closed;
        public Polyline() { }
        public Polyline(int vertices) { }
        internal override string DxfName => "LWPOLYLINE";
        public int NumberOfVertices => vertices.Count;
        public double Elevation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public override bool Closed { get => closed; set => closed = value; }
        /// <summary>The common width of all segments; -1 when they differ (as AutoCAD reports).</summary>
        public double ConstantWidth
        {
            get => vertices.All(v => v.StartWidth == vertices[0].StartWidth && v.EndWidth == vertices[0].StartWidth) && vertices.Count > 0 ? vertices[0].StartWidth : vertices.Count == 0 ? 0 : -1;
            set { for (int i = 0; i < vertices.Count; i++) { var v = vertices[i]; v.StartWidth = v.EndWidth = value; vertices[i] = v; } }
        }
        private Vertex At(int i) => i >= 0 && i < vertices.Count ? vertices[i] : throw new Exception(ErrorStatus.InvalidIndex);
        private void Set(int i, Func<Vertex, Vertex> f) => vertices[i] = f(At(i));

        public void AddVertexAt(int index, Point2d p, double bulge, double startWidth, double endWidth)
        {
            if (index < 0 || index > vertices.Count) throw new Exception(ErrorStatus.InvalidIndex);
            vertices.Insert(index, new Vertex { P = p, Bulge = bulge, StartWidth = startWidth, EndWidth = endWidth });
        }
        public void RemoveVertexAt(int index) { At(index); vertices.RemoveAt(index); }
        public Point2d GetPoint2dAt(int i) => At(i).P;
        public Point3d GetPoint3dAt(int i) => new Point3d(At(i).P.X, At(i).P.Y, Elevation);
        public void SetPointAt(int i, Point2d p) => Set(i, v => { v.P = p; return v; });
        public double GetBulgeAt(int i) => At(i).Bulge;
        public void SetBulgeAt(int i, double b) => Set(i, v => { v.Bulge = b; return v; });
        public double GetStartWidthAt(int i) => At(i).StartWidth;
        public double GetEndWidthAt(int i) => At(i).EndWidth;
        public void SetStartWidthAt(int i, double w) => Set(i, v => { v.StartWidth = w; return v; });
        public void SetEndWidthAt(int i, double w) => Set(i, v => { v.EndWidth = w; return v; });
        public override Point3d StartPoint => vertices.Count == 0 ? throw new Exception(ErrorStatus.InvalidIndex) : GetPoint3dAt(0);
        public override Point3d EndPoint => closed ? StartPoint : GetPoint3dAt(vertices.Count - 1);
        private int Segments => closed ? vertices.Count : Math.Max(0, vertices.Count - 1);

        /// <summary>
        /// The polyline offset by the distance, to the right of its direction for a positive one:
        /// each segment moved square to itself, the moved segments joined at their crossings.
        /// Stand-in: bulges are taken as straight segments.
        /// </summary>
        public DBObjectCollection GetOffsetCurves(double distance)
        {
            var res = new DBObjectCollection();
            int n = Segments;
            if (n == 0) return res;
            var lines = new List<Line2d>();
            for (int i = 0; i < n; i++)
            {
                var sg = GetLineSegment2dAt(i);
                Vector2d off = -sg.Direction.GetPerpendicularVector() * distance;
                lines.Add(new Line2d(sg.StartPoint + off, sg.EndPoint + off));
            }
            var pl = new Polyline { Closed = closed, Elevation = Elevation };
            for (int i = 0; i < vertices.Count; i++)
            {
                Point2d p;
                bool hasPrev = closed || i > 0, hasNext = closed || i < n;
                Line2d prev = hasPrev ? lines[(i - 1 + n) % n] : null, next = hasNext ? lines[i % n] : null;
                Point2d[] x = prev != null && next != null ? prev.IntersectWith(next) : null;
                if (x != null) p = x[0];
                else { var l = next ?? prev; p = l.GetClosestPointTo(At(i).P).Point; }
                pl.AddVertexAt(i, p, 0, 0, 0);
            }
            res.Add(pl);
            return res;
        }
        public LineSegment2d GetLineSegment2dAt(int i) => new LineSegment2d(At(i).P, At((i + 1) % vertices.Count).P);
        public LineSegment3d GetLineSegmentAt(int i) => new LineSegment3d(GetPoint3dAt(i), GetPoint3dAt((i + 1) % vertices.Count));
        /// <summary>The arc of a bulged segment (bulge = tan(θ/4), positive counter-clockwise).</summary>
        public CircularArc2d GetArcSegment2dAt(int i)
        {
            Point2d a = At(i).P, b = At((i + 1) % vertices.Count).P; double bulge = At(i).Bulge;
            double theta = 4 * Math.Atan(bulge), chord = a.GetDistanceTo(b), r = chord / (2 * Math.Sin(Math.Abs(theta) / 2));
            Vector2d u = (b - a).GetNormal(); double h = r * Math.Cos(theta / 2);
            Point2d c = a + (b - a) * 0.5 + u.GetPerpendicularVector() * (bulge > 0 ? h : -h);
            double sa = (a - c).Angle, ea = (b - c).Angle;
            return bulge > 0 ? new CircularArc2d(c, Math.Abs(r), sa, ea) : new CircularArc2d(c, Math.Abs(r), ea, sa);
        }
        public double Length
        {
            get
            {
                double l = 0;
                for (int i = 0; i < Segments; i++)
                {
                    double chord = GetLineSegment2dAt(i).Length, theta = 4 * Math.Atan(Math.Abs(At(i).Bulge));
                    l += theta < 1e-12 ? chord : chord / (2 * Math.Sin(theta / 2)) * theta;
                }
                return l;
            }
        }
        /// <summary>Shoelace area of the vertex polygon plus the bulge segments.</summary>
        public double Area
        {
            get
            {
                double a = 0;
                for (int i = 0; i < vertices.Count; i++)
                {
                    Point2d p = At(i).P, q = At((i + 1) % vertices.Count).P; a += p.X * q.Y - q.X * p.Y;
                    double th = 4 * Math.Atan(At(i).Bulge), c = p.GetDistanceTo(q);
                    if (Math.Abs(th) > 1e-12) { double r = c / (2 * Math.Sin(Math.Abs(th) / 2)); a += Math.Sign(th) * r * r * (Math.Abs(th) - Math.Sin(Math.Abs(th))); }
                }
                return Math.Abs(a / 2);
            }
        }

        internal override IEnumerable<Curve2d> Outline(bool extend)
        {
            for (int i = 0; i < Segments; i++)
                yield return Math.Abs(At(i).Bulge) > 1e-12 ? (Curve2d)GetArcSegment2dAt(i) : GetLineSegment2dAt(i);
        }
        public override Extents3d GeometricExtents
        {
            get
            {
                if (vertices.Count == 0) throw new Exception(ErrorStatus.InvalidInput);
                var pts = vertices.Select(v => new Point3d(v.P.X, v.P.Y, Elevation)).ToList();
                for (int i = 0; i < Segments; i++)
                    if (Math.Abs(At(i).Bulge) > 1e-12)
                    {
                        var arc = GetArcSegment2dAt(i);
                        for (int k = 0; k <= 32; k++) { var p = arc.GetClosestPointTo(arc.Center + new Vector2d(Math.Cos(k * Math.PI / 16), Math.Sin(k * Math.PI / 16)) * arc.Radius).Point; pts.Add(new Point3d(p.X, p.Y, Elevation)); }
                    }
                return Box(pts);
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            double s = m.GetScale(); bool mirror = m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0] < 0;
            for (int i = 0; i < vertices.Count; i++)
            {
                var v = vertices[i]; Point3d p = GetPoint3dAt(i).TransformBy(m);
                v.P = new Point2d(p.X, p.Y); v.StartWidth *= s; v.EndWidth *= s; if (mirror) v.Bulge = -v.Bulge;
                vertices[i] = v;
            }
            Elevation = new Point3d(0, 0, Elevation).TransformBy(m).Z;
        }
        /// <summary>
        /// Each exploded line or arc gets only this polyline's layer and colour. Segment widths,
        /// linetype and the Normal are dropped, and every arc is built in the XY plane, unlike
        /// AutoCAD, whose exploded pieces keep the polyline's other properties too.
        /// </summary>
        public override void Explode(DBObjectCollection into)
        {
            for (int i = 0; i < Segments; i++)
            {
                Entity e;
                if (Math.Abs(At(i).Bulge) > 1e-12) { var a = GetArcSegment2dAt(i); var sp = a.StartPoint - a.Center; var ep = a.EndPoint - a.Center; e = new Arc(new Point3d(a.Center.X, a.Center.Y, Elevation), a.Radius, sp.Angle, ep.Angle); }
                else e = new Line(GetPoint3dAt(i), GetPoint3dAt((i + 1) % vertices.Count));
                e.LayerId = LayerId; e.Color = Color;
                into.Add(e);
            }
        }
        /// <summary>Takes over the vertices of a 2D polyline; with transferId this object replaces it in its database.</summary>
        public void ConvertFrom(Entity source, bool transferId)
        {
            var p2 = source as Polyline2d ?? throw new Exception(ErrorStatus.InvalidInput);
            vertices.Clear();
            foreach (Vertex2d v in p2.Vertices()) vertices.Add(new Vertex { P = new Point2d(v.Position.X, v.Position.Y), Bulge = v.Bulge, StartWidth = v.StartWidth, EndWidth = v.EndWidth });
            closed = p2.Closed; LayerId = p2.LayerId; Color = p2.Color; Elevation = p2.Elevation;
            if (transferId) p2.ReplaceWith(this);
        }
    }

    /// <summary>An old-style 2D polyline (POLYLINE) whose vertices are Vertex2d objects it owns.</summary>
    public class Polyline2d : Curve, System.Collections.IEnumerable
    {
        private List<ObjectId> vertexIds = new List<ObjectId>();
        private bool closed;
        public Polyline2d() { }
        internal override string DxfName => "POLYLINE";
        public Poly2dType PolyType { get; set; }
        public double ConstantWidth { get; set; }
        public double Elevation { get; set; }
        public override bool Closed { get => closed; set => closed = value; }
        public ObjectId AppendVertex(Vertex2d v)
        {
            if (Database == null) throw new Exception(ErrorStatus.NotInDatabase);
            ObjectId id = Database.Add(v, ObjectId);
            vertexIds.Add(id);
            return id;
        }
        internal IEnumerable<Vertex2d> Vertices() => vertexIds.Where(i => !i.IsErased).Select(i => (Vertex2d)i.Target).ToList();
        public System.Collections.IEnumerator GetEnumerator() => vertexIds.Where(i => !i.IsErased).ToList().GetEnumerator();
        /// <summary>The vertex in world coordinates (its position lifted to the elevation).</summary>
        public Point3d VertexPosition(Vertex2d v) => new Point3d(v.Position.X, v.Position.Y, Elevation);
        public override Point3d StartPoint => VertexPosition(Vertices().First());
        public override Point3d EndPoint => closed ? StartPoint : VertexPosition(Vertices().Last());
        public override Extents3d GeometricExtents => Box(Vertices().Select(VertexPosition));
        public override void TransformBy(Matrix3d m) { foreach (var v in Vertices()) v.Position = v.Position.TransformBy(m); }
        /// <summary>
        /// Every segment is taken as straight and PolyType is ignored, so in this stub bulged or
        /// spline-fitted 2D polylines intersect and snap as their plain vertex polygon. AutoCAD
        /// uses the actual arcs and fitted curves.
        /// </summary>
        internal override IEnumerable<Curve2d> Outline(bool extend)
        {
            var pts = Vertices().Select(v => P2(v.Position)).ToList();
            for (int i = 0; i + 1 < pts.Count || (closed && i < pts.Count && pts.Count > 1); i++) yield return new LineSegment2d(pts[i], pts[(i + 1) % pts.Count]);
        }
        internal void ReplaceWith(Entity e)
        {
            var btr = (BlockTableRecord)OwnerId.Target;
            btr.AppendEntity(e);
            Erase();
        }
    }

    public class Vertex2d : Entity
    {
        public Vertex2d() { }
        /// <summary>
        /// The tangent argument is dropped in this stub, unlike AutoCAD's Vertex2d, which keeps it
        /// in its Tangent property.
        /// </summary>
        public Vertex2d(Point3d position, double bulge, double startWidth, double endWidth, double tangent) { Position = position; Bulge = bulge; StartWidth = startWidth; EndWidth = endWidth; }
        internal override string DxfName => "VERTEX";
        public Point3d Position { get; set; }
        public double Bulge { get; set; }
        public double StartWidth { get; set; }
        public double EndWidth { get; set; }
    }

    /// <summary>Single-line text. Its box is estimated: a CJK character is Height wide, others 0.7·Height, times WidthFactor.</summary>
    public class DBText : Entity
    {
        private Point3d position, alignment;
        internal override string DxfName => "TEXT";
        public DBText() { }
        public string TextString { get; set; } = "";
        public Point3d Position { get => position; set => position = value; }
        public Point3d AlignmentPoint { get => alignment; set => alignment = value; }
        public double Height { get; set; } = 2.5;
        public double Rotation { get; set; }
        public double WidthFactor { get; set; } = 1;
        public double Oblique { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        public bool IsDefaultAlignment => HorizontalMode == TextHorizontalMode.TextLeft && VerticalMode == TextVerticalMode.TextBase;
        public ObjectId TextStyleId { get; set; }
        public string TextStyleName
        {
            get => TextStyleId.IsNull ? "Standard" : ((TextStyleTableRecord)TextStyleId.Target).Name;
            set => TextStyleId = ((TextStyleTable)(Database ?? HostApplicationServices.WorkingDatabase).TextStyleTableId.Target)[value];
        }
        internal static double Width(string s, double height, double widthFactor) => (s ?? "").Sum(c => c >= 0x2E80 ? 1.0 : 0.7) * height * widthFactor;
        /// <summary>
        /// Oblique is ignored here, so slanted text gets the same upright box it would have without
        /// slant.
        /// </summary>
        public override Extents3d GeometricExtents
        {
            get
            {
                double w = Width(TextString, Height, WidthFactor), h = Height;
                double dx = 0, dy = 0;
                Point3d basePt = position;
                if (!IsDefaultAlignment)
                {
                    basePt = alignment;
                    dx = HorizontalMode == TextHorizontalMode.TextRight ? -w : HorizontalMode == TextHorizontalMode.TextCenter || HorizontalMode == TextHorizontalMode.TextMid ? -w / 2 : 0;
                    dy = VerticalMode == TextVerticalMode.TextTop ? -h : VerticalMode == TextVerticalMode.TextVerticalMid || HorizontalMode == TextHorizontalMode.TextMid ? -h / 2 : 0;
                }
                Vector3d u = new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0), v = new Vector3d(-Math.Sin(Rotation), Math.Cos(Rotation), 0);
                return Box(new[] { 0.0, w }.SelectMany(x => new[] { 0.0, h }.Select(y => basePt + u * (x + dx) + v * (y + dy))));
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            Vector3d x = new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0).TransformBy(m);
            position = position.TransformBy(m); alignment = alignment.TransformBy(m);
            Height *= m.GetScale(); Rotation = Math.Atan2(x.Y, x.X);
        }
    }

    /// <summary>Multi-line text; Contents may carry format codes (\P new paragraph, {\f...;...}), Text is the plain text.</summary>
    public class MText : Entity
    {
        private Point3d location;
        internal override string DxfName => "MTEXT";
        public string Contents { get; set; } = "";
        public string Text => System.Text.RegularExpressions.Regex.Replace(Contents.Replace("\\P", "\n"), @"\\[A-Za-z][^;\\{}]*;|[{}]", "");
        public Point3d Location { get => location; set => location = value; }
        public double TextHeight { get; set; } = 2.5;
        public double Rotation { get; set; }
        public double Width { get; set; }
        public ObjectId TextStyleId { get; set; }
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;
        private string[] Lines => Text.Split('\n');
        /// <summary>Line spacing of 5/3 of the text height, as AutoCAD's default.</summary>
        public double ActualHeight => TextHeight * (1 + (Lines.Length - 1) * 5.0 / 3);
        public double ActualWidth => Lines.Max(l => DBText.Width(l, TextHeight, 1));
        private Point3d TopLeft
        {
            get
            {
                int a = (int)Attachment - 1; double fx = (a % 3) / 2.0, fy = (a / 3) / 2.0;
                Vector3d u = new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0), v = new Vector3d(-Math.Sin(Rotation), Math.Cos(Rotation), 0);
                return location - u * (ActualWidth * fx) + v * (ActualHeight * fy);
            }
        }
        public override Extents3d GeometricExtents
        {
            get
            {
                Vector3d u = new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0), v = new Vector3d(-Math.Sin(Rotation), Math.Cos(Rotation), 0);
                return Box(new[] { TopLeft, TopLeft + u * ActualWidth, TopLeft - v * ActualHeight, TopLeft + u * ActualWidth - v * ActualHeight });
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            Vector3d x = new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0).TransformBy(m);
            location = location.TransformBy(m); TextHeight *= m.GetScale(); Width *= m.GetScale(); Rotation = Math.Atan2(x.Y, x.X);
        }
        /// <summary>One DBText per line, on this layer, colour and style.</summary>
        public override void Explode(DBObjectCollection into)
        {
            Vector3d v = new Vector3d(-Math.Sin(Rotation), Math.Cos(Rotation), 0);
            string[] lines = Lines;
            for (int i = 0; i < lines.Length; i++)
                into.Add(new DBText { TextString = lines[i], Position = TopLeft - v * (TextHeight + i * TextHeight * 5.0 / 3), Height = TextHeight, Rotation = Rotation, TextStyleId = TextStyleId, LayerId = LayerId, Color = Color });
        }
    }

    public struct BulgeVertex
    {
        public BulgeVertex(Point2d vertex, double bulge) { Vertex = vertex; Bulge = bulge; }
        public Point2d Vertex { get; }
        public double Bulge { get; }
    }

    public class BulgeVertexCollection : List<BulgeVertex> { }

    public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2, Outermost = 16 }

    public class HatchLoop
    {
        public HatchLoop(HatchLoopTypes type) { LoopType = type; }
        public HatchLoopTypes LoopType { get; }
        public bool IsPolyline => (LoopType & HatchLoopTypes.Polyline) != 0;
        public BulgeVertexCollection Polyline { get; } = new BulgeVertexCollection();
        public Curve2dCollection Curves { get; } = new Curve2dCollection();
    }

    public class Hatch : Entity
    {
        private List<HatchLoop> loops = new List<HatchLoop>();
        internal override string DxfName => "HATCH";
        public int NumberOfLoops => loops.Count;
        public HatchLoop GetLoopAt(int i) => loops[i];
        public void AppendLoop(HatchLoop loop) => loops.Add(loop);
        /// <summary>
        /// Polyline loops give only their vertices, with bulges ignored, and curve loops give only
        /// their end points. As a result, a loop of arcs or circles can give extents far smaller
        /// than AutoCAD's, which cover the whole boundary.
        /// </summary>
        private IEnumerable<Point2d> Points => loops.SelectMany(l => l.IsPolyline ? l.Polyline.Select(b => b.Vertex) : l.Curves.SelectMany(c => new[] { c.StartPoint, c.EndPoint }));
        public override Extents3d GeometricExtents => Box(Points.Select(p => new Point3d(p.X, p.Y, 0)));
    }

    public abstract class Dimension : Entity
    {
        public string DimensionText { get; set; } = "";
        public ObjectId DimensionStyle { get; set; }
        /// <summary>DIMLFAC: the measured length shown in the text is multiplied by this.</summary>
        public double Dimlfac { get; set; } = 1;
        /// <summary>DIMTXT: height of the dimension text, before Dimscale.</summary>
        public double Dimtxt { get; set; } = 2.5;
        /// <summary>DIMSCALE: overall scale of the dimension's sizes (text height, arrows).</summary>
        public double Dimscale { get; set; } = 1;
    }

    public class AlignedDimension : Dimension
    {
        internal override string DxfName => "DIMENSION";
        public AlignedDimension() { }
        public AlignedDimension(Point3d xLine1, Point3d xLine2, Point3d dimLine, string text, ObjectId style) { XLine1Point = xLine1; XLine2Point = xLine2; DimLinePoint = dimLine; DimensionText = text; DimensionStyle = style; }
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d DimLinePoint { get; set; }
        /// <summary>
        /// RotatedDimension inherits this straight distance between the two extension-line points,
        /// whereas in AutoCAD a rotated dimension measures that distance projected onto the
        /// direction given by its Rotation.
        /// </summary>
        public double Measurement => XLine1Point.DistanceTo(XLine2Point);
        public override Extents3d GeometricExtents => Box(new[] { XLine1Point, XLine2Point, DimLinePoint });
        public override void TransformBy(Matrix3d m) { XLine1Point = XLine1Point.TransformBy(m); XLine2Point = XLine2Point.TransformBy(m); DimLinePoint = DimLinePoint.TransformBy(m); }
    }

    public class RotatedDimension : AlignedDimension
    {
        public RotatedDimension() { }
        public RotatedDimension(double rotation, Point3d xLine1, Point3d xLine2, Point3d dimLine, string text, ObjectId style) : base(xLine1, xLine2, dimLine, text, style) { Rotation = rotation; }
        public double Rotation { get; set; }
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public struct Scale3d
    {
        public Scale3d(double s) : this(s, s, s) { }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An insert of a block: its entities shown through Position, Rotation and ScaleFactors.</summary>
    public partial class BlockReference : Entity
    {
        private Point3d position; private double rotation; private Scale3d scale = new Scale3d(1);
        public BlockReference(Point3d position, ObjectId blockTableRecord) { this.position = position; BlockTableRecord = blockTableRecord; }
        internal override string DxfName => "INSERT";
        public Point3d Position { get => position; set => position = value; }
        public double Rotation { get => rotation; set => rotation = value; }
        public Scale3d ScaleFactors { get => scale; set => scale = value; }
        public ObjectId BlockTableRecord { get; set; }
        public string Name => ((BlockTableRecord)BlockTableRecord.Target).Name;
        public Matrix3d BlockTransform =>
            Matrix3d.Displacement(position.GetAsVector()) * Matrix3d.Rotation(rotation, Vector3d.ZAxis, Point3d.Origin)
            * new Matrix3d(new double[] { scale.X, 0, 0, 0, 0, scale.Y, 0, 0, 0, 0, scale.Z, 0, 0, 0, 0, 1 })
            * Matrix3d.Displacement(-((BlockTableRecord)BlockTableRecord.Target).Origin.GetAsVector());
        public override void Explode(DBObjectCollection into)
        {
            foreach (Entity e in ((BlockTableRecord)BlockTableRecord.Target).Entities())
            {
                var c = (Entity)e.Clone();
                c.TransformBy(BlockTransform);
                into.Add(c);
            }
        }
        public override Extents3d GeometricExtents
        {
            get
            {
                var parts = new DBObjectCollection(); Explode(parts);
                var e = new Extents3d();
                foreach (Entity p in parts) { var b = p.Bounds; if (b.HasValue) e.AddExtents(b.Value); }
                return e.IsEmpty ? new Extents3d(position, position) : e;
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            Vector3d x = new Vector3d(Math.Cos(rotation), Math.Sin(rotation), 0).TransformBy(m); double s = m.GetScale();
            position = position.TransformBy(m); rotation = Math.Atan2(x.Y, x.X); scale = new Scale3d(scale.X * s, scale.Y * s, scale.Z * s);
        }
    }
}
