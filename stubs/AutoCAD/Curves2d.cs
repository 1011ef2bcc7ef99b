// Stand-in for AutoCAD's Autodesk.AutoCAD.Geometry curve classes (acdbmgd): lines, segments and arcs with real math.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>Disposable, as AutoCAD's geometry wrappers are.</summary>
    public abstract class Entity2d : Autodesk.AutoCAD.Runtime.DisposableWrapper
    {
        public bool IsOn(Point2d p) => IsOn(p, Tolerance.Global);
        public bool IsOn(Point2d p, Tolerance t) => GetDistanceTo(p) <= Math.Max(t.EqualPoint, 1e-9);
        public abstract double GetDistanceTo(Point2d p);
    }

    public class PointOnCurve2d
    {
        internal PointOnCurve2d(Point2d p, double param) { Point = p; Parameter = param; }
        public Point2d Point { get; }
        public double Parameter { get; }
    }

    public abstract class Curve2d : Entity2d
    {
        public virtual Point2d StartPoint => EvaluatePoint(0);
        public virtual Point2d EndPoint => EvaluatePoint(1);
        internal abstract Point2d EvaluatePoint(double t);
        internal abstract double ClosestParam(Point2d p);
        public PointOnCurve2d GetClosestPointTo(Point2d p) { double t = ClosestParam(p); return new PointOnCurve2d(EvaluatePoint(t), t); }
        public override double GetDistanceTo(Point2d p) => EvaluatePoint(ClosestParam(p)).GetDistanceTo(p);
        /// <summary>Intersection points, or null when there are none (as AutoCAD does).</summary>
        public Point2d[] IntersectWith(Curve2d other) => IntersectWith(other, Tolerance.Global);
        /// <summary>
        /// The tol argument is never read: a candidate point is kept when it lies within a fixed
        /// 1e-8 of both curves, while AutoCAD applies the tolerance passed in.
        /// </summary>
        public Point2d[] IntersectWith(Curve2d other, Tolerance tol)
        {
            var res = new List<Point2d>();
            foreach (Point2d p in RawIntersections(other))
                if (IsOn(p, new Tolerance(0, 1e-8)) && other.IsOn(p, new Tolerance(0, 1e-8))) res.Add(p);
            return res.Count == 0 ? null : res.ToArray();
        }
        private IEnumerable<Point2d> RawIntersections(Curve2d o)
        {
            if (this is LinearEntity2d a && o is LinearEntity2d b)
            {
                Vector2d d1 = a.Direction, d2 = b.Direction; double den = d1.X * d2.Y - d1.Y * d2.X;
                if (Math.Abs(den) < 1e-12) yield break;
                Vector2d w = b.PointOnLine - a.PointOnLine; double t = (w.X * d2.Y - w.Y * d2.X) / den;
                yield return a.PointOnLine + d1 * t;
            }
            else
            {
                CircularArc2d c = this as CircularArc2d ?? o as CircularArc2d; Curve2d other = ReferenceEquals(c, this) ? o : this;
                if (other is LinearEntity2d l)
                {
                    Vector2d d = l.Direction; Vector2d f = l.PointOnLine - c.Center;
                    double B = 2 * f.DotProduct(d), C = f.DotProduct(f) - c.Radius * c.Radius, disc = B * B - 4 * C;
                    if (disc < 0) yield break;
                    double sq = Math.Sqrt(disc);
                    yield return l.PointOnLine + d * ((-B - sq) / 2);
                    if (sq > 0) yield return l.PointOnLine + d * ((-B + sq) / 2);
                }
                else if (other is CircularArc2d c2)
                {
                    double dd = c.Center.GetDistanceTo(c2.Center);
                    if (dd == 0 || dd > c.Radius + c2.Radius || dd < Math.Abs(c.Radius - c2.Radius)) yield break;
                    double a1 = (c.Radius * c.Radius - c2.Radius * c2.Radius + dd * dd) / (2 * dd), h = Math.Sqrt(Math.Max(0, c.Radius * c.Radius - a1 * a1));
                    Vector2d u = (c2.Center - c.Center) / dd; Point2d m = c.Center + u * a1;
                    yield return m + u.GetPerpendicularVector() * h;
                    if (h > 0) yield return m - u.GetPerpendicularVector() * h;
                }
            }
        }
    }

    public class Curve2dCollection : List<Curve2d> { }

    public abstract class LinearEntity2d : Curve2d
    {
        protected Point2d p0, p1;
        protected LinearEntity2d(Point2d a, Point2d b) { p0 = a; p1 = b; }
        public Vector2d Direction => (p1 - p0).GetNormal();
        public Point2d PointOnLine => p0;
        public bool IsParallelTo(LinearEntity2d o) => Direction.IsParallelTo(o.Direction);
        public bool IsParallelTo(LinearEntity2d o, Tolerance t) => Math.Abs(Direction.X * o.Direction.Y - Direction.Y * o.Direction.X) <= Math.Max(t.EqualVector, 1e-12);
        public bool IsPerpendicularTo(LinearEntity2d o) => Direction.IsPerpendicularTo(o.Direction);
        public bool IsPerpendicularTo(LinearEntity2d o, Tolerance t) => Math.Abs(Direction.DotProduct(o.Direction)) <= Math.Max(t.EqualVector, 1e-12);
        public bool IsColinearTo(LinearEntity2d o) => IsColinearTo(o, Tolerance.Global);
        public bool IsColinearTo(LinearEntity2d o, Tolerance t) => IsParallelTo(o, t) && new Line2d(p0, p1).GetDistanceTo(o.PointOnLine) <= Math.Max(t.EqualPoint, 1e-9);
        internal override Point2d EvaluatePoint(double t) => p0 + (p1 - p0) * t;
        /// <summary>Moves the ends by the matrix (in place, as AutoCAD does) and returns the entity.</summary>
        public Entity2d TransformBy(Matrix2d m) { p0 = m.Apply(p0); p1 = m.Apply(p1); return this; }
        internal double RawParam(Point2d p) { Vector2d d = p1 - p0; double l = d.LengthSqrd; return l == 0 ? 0 : (p - p0).DotProduct(d) / l; }
    }

    /// <summary>An unbounded line through two points.</summary>
    public class Line2d : LinearEntity2d
    {
        public Line2d(Point2d a, Point2d b) : base(a, b) { }
        public Line2d(Point2d p, Vector2d dir) : base(p, p + dir) { }
        internal override double ClosestParam(Point2d p) => RawParam(p);
    }

    public class LineSegment2d : LinearEntity2d
    {
        public LineSegment2d() : base(new Point2d(0, 0), new Point2d(1, 0)) { }
        public LineSegment2d(Point2d a, Point2d b) : base(a, b) { }
        public override Point2d StartPoint => p0;
        public override Point2d EndPoint => p1;
        public double Length => p0.GetDistanceTo(p1);
        public Point2d MidPoint => EvaluatePoint(0.5);
        internal override double ClosestParam(Point2d p) => Math.Max(0, Math.Min(1, RawParam(p)));
    }

    /// <summary>A counter-clockwise arc (a full circle when made from centre and radius).</summary>
    public class CircularArc2d : Curve2d
    {
        private readonly double startAngle, endAngle;
        public CircularArc2d(Point2d center, double radius) { Center = center; Radius = radius; startAngle = 0; endAngle = 2 * Math.PI; }
        public CircularArc2d(Point2d center, double radius, double start, double end) { Center = center; Radius = radius; startAngle = start; endAngle = end > start ? end : end + 2 * Math.PI; }
        /// <summary>Angles measured from refVec; a clockwise arc runs the other way round.</summary>
        public CircularArc2d(Point2d center, double radius, double start, double end, Vector2d refVec, bool isClockWise)
            : this(center, radius, refVec.Angle + (isClockWise ? -end : start), refVec.Angle + (isClockWise ? -start : end)) { IsClockWise = isClockWise; }
        public bool IsClockWise { get; }
        public Point2d Center { get; }
        public double Radius { get; }
        internal override Point2d EvaluatePoint(double t) { double a = startAngle + (endAngle - startAngle) * t; return Center + new Vector2d(Math.Cos(a), Math.Sin(a)) * Radius; }
        internal override double ClosestParam(Point2d p)
        {
            double a = (p - Center).Angle; while (a < startAngle) a += 2 * Math.PI;
            double t = (a - startAngle) / (endAngle - startAngle);
            if (t <= 1) return t;
            return EvaluatePoint(0).GetDistanceTo(p) <= EvaluatePoint(1).GetDistanceTo(p) ? 0 : 1;
        }
    }

    /// <summary>
    /// Curve3d here has no base class and is not disposable, unlike AutoCAD, where it derives from
    /// Entity3d.
    /// </summary>
    public abstract class Curve3d
    {
        public abstract Point3d StartPoint { get; }
        public abstract Point3d EndPoint { get; }
    }

    public class Line3d : Curve3d
    {
        public Line3d(Point3d a, Point3d b) { StartPoint = a; EndPoint = b; }
        public override Point3d StartPoint { get; }
        public override Point3d EndPoint { get; }
        public Point3d PointOnLine => StartPoint;
        public Vector3d Direction => (EndPoint - StartPoint).GetNormal();
    }

    public class LineSegment3d : Line3d
    {
        public LineSegment3d(Point3d a, Point3d b) : base(a, b) { }
        public double Length => StartPoint.DistanceTo(EndPoint);
        public Point3d MidPoint => StartPoint + (EndPoint - StartPoint) * 0.5;
    }
}
