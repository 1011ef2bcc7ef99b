using System;
using System.Collections.Generic;

namespace Grand
{
    /// <summary>An unbounded 3D line through Point along Vector.</summary>
    public struct Line3d
    {
        public Point3d Point;
        public Vector3d Vector;

        public Line3d(Point3d point, Vector3d vector) { Point = point; Vector = vector; }
        public Line3d(Vector3d vector, Point3d point) : this(point, vector) { }
        public Line3d(Point3d p1, Point3d p2) : this(p1, p2 - p1) { }

        /// <summary>
        /// The line where two planes meet, each plane given as a Line3d through a point with the
        /// plane's normal as Vector (014 SolidPlane). The result's Vector is a unit vector.
        /// Parallel planes give NaN coordinates.
        /// </summary>
        public Line3d(Line3d plane1, Line3d plane2)
        {
            Vector3d n1 = plane1.Vector, n2 = plane2.Vector;
            double d1 = n1 * (plane1.Point - Origin), d2 = n2 * (plane2.Point - Origin);
            double a = n1 * n1, b = n1 * n2, c = n2 * n2, det = a * c - b * b;
            Vector3d dir = n1 % n2;
            Vector = dir * (1 / dir.Length());
            Point = Origin + n1 * ((d1 * c - d2 * b) / det) + n2 * ((d2 * a - d1 * b) / det);
        }

        static readonly Point3d Origin = new Point3d(0, 0, 0);

        /// <summary>
        /// The point of this line nearest to line l (their crossing when they meet). Parallel
        /// lines have no such point and give NaN coordinates; callers test for that first.
        /// </summary>
        public Point3d Intersection(Line3d l)
        {
            Vector3d w = Point - l.Point;
            double a = Vector * Vector, b = Vector * l.Vector, c = l.Vector * l.Vector;
            double d = Vector * w, e = l.Vector * w;
            double t = (b * e - c * d) / (a * c - b * b);
            return Point + Vector * t;
        }

        /// <summary>Crossing with the plane through p with normal n; null when the line is parallel to it.</summary>
        public Point3d? Intersection(Vector3d n, Point3d p)
        {
            double d = n * Vector;
            if (d == 0) return null;
            return Point + Vector * (((p - Point) * n) / d);
        }

        /// <summary>Signed distance of p from Point measured along the line's direction.</summary>
        public double Distance(Point3d p)
        {
            return (p - Point) * Vector / Vector.Length();
        }
    }

    public struct SegmentLine3d
    {
        public Point3d StartPoint;
        public Point3d EndPoint;

        public SegmentLine3d(Point3d startPoint, Point3d endPoint) { StartPoint = startPoint; EndPoint = endPoint; }

        public Vector3d Vector() { return EndPoint - StartPoint; }
    }

    /// <summary>
    /// An axis-aligned 3D box. A class: callers pass null for "no box yet" (014 OutGeometry).
    /// <see cref="Infinity"/> is a new empty box each time, grown by Add and Merge.
    /// </summary>
    public class Bound3d
    {
        public double X1 = double.MaxValue, Y1 = double.MaxValue, Z1 = double.MaxValue;
        public double X2 = double.MinValue, Y2 = double.MinValue, Z2 = double.MinValue;

        public static Bound3d Infinity { get { return new Bound3d(); } }

        public Bound3d() { }

        public Bound3d(IEnumerable<Point3d> pts)
        {
            foreach (Point3d p in pts) Add(p);
        }

        public Bound3d(params Point3d[] pts) : this((IEnumerable<Point3d>)pts) { }

        public bool IsEmpty { get { return X1 > X2 || Y1 > Y2 || Z1 > Z2; } }
        /// <summary>The low corner (X1, Y1, Z1).</summary>
        public Point3d LBPoint { get { return new Point3d(X1, Y1, Z1); } }
        /// <summary>The high corner (X2, Y2, Z2).</summary>
        public Point3d RTPoint { get { return new Point3d(X2, Y2, Z2); } }

        public Point3d CorePoint() { return new Point3d((X1 + X2) / 2, (Y1 + Y2) / 2, (Z1 + Z2) / 2); }

        public void Add(Point3d p)
        {
            X1 = Math.Min(X1, p.X); Y1 = Math.Min(Y1, p.Y); Z1 = Math.Min(Z1, p.Z);
            X2 = Math.Max(X2, p.X); Y2 = Math.Max(Y2, p.Y); Z2 = Math.Max(Z2, p.Z);
        }

        /// <summary>Grows this box to take in b; an empty b changes nothing.</summary>
        public void Merge(Bound3d b)
        {
            if (b.IsEmpty) return;
            Add(b.LBPoint);
            Add(b.RTPoint);
        }

        public bool Contain(Point3d p)
        {
            return p.X >= X1 && p.X <= X2 && p.Y >= Y1 && p.Y <= Y2 && p.Z >= Z1 && p.Z <= Z2;
        }

        /// <summary>True when the boxes overlap or touch.</summary>
        public bool Intersect(Bound3d b)
        {
            return !(b.X2 < X1 || b.X1 > X2 || b.Y2 < Y1 || b.Y1 > Y2 || b.Z2 < Z1 || b.Z1 > Z2);
        }
    }
}
