// Stand-in for AutoCAD's Autodesk.AutoCAD.Geometry (acdbmgd): points, vectors and matrices with the real math.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint) { EqualVector = equalVector; EqualPoint = equalPoint; }
        public double EqualVector { get; }
        public double EqualPoint { get; }
        public static Tolerance Global => new Tolerance(1e-12, 1e-10);
    }

    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Point2d Origin => new Point2d(0, 0);
        public static Point2d operator +(Point2d p, Vector2d v) => new Point2d(p.X + v.X, p.Y + v.Y);
        public static Point2d operator -(Point2d p, Vector2d v) => new Point2d(p.X - v.X, p.Y - v.Y);
        public static Vector2d operator -(Point2d a, Point2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static bool operator ==(Point2d a, Point2d b) => a.IsEqualTo(b);
        public static bool operator !=(Point2d a, Point2d b) => !a.IsEqualTo(b);
        public Point2d Add(Vector2d v) => this + v;
        public Point2d Subtract(Vector2d v) => this - v;
        public double GetDistanceTo(Point2d p) => (this - p).Length;
        public Vector2d GetAsVector() => new Vector2d(X, Y);
        public bool IsEqualTo(Point2d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point2d p, Tolerance t) => GetDistanceTo(p) <= t.EqualPoint;
        public Point2d RotateBy(double angle, Point2d center) => center + (this - center).RotateBy(angle);
        public Point2d TransformBy(Matrix2d m) => m.Apply(this);
        public Point3d Convert3d() => new Point3d(X, Y, 0);
        public override bool Equals(object o) => o is Point2d p && p.X == X && p.Y == Y;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31);
        public override string ToString() => "(" + X + "," + Y + ")";
    }

    public struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Vector2d XAxis => new Vector2d(1, 0);
        public static Vector2d YAxis => new Vector2d(0, 1);
        public double Length => Math.Sqrt(X * X + Y * Y);
        public double LengthSqrd => X * X + Y * Y;
        /// <summary>Angle from the X axis, 0..2π.</summary>
        public double Angle { get { double a = Math.Atan2(Y, X); return a < 0 ? a + 2 * Math.PI : a; } }
        public static Vector2d operator *(Vector2d v, double s) => new Vector2d(v.X * s, v.Y * s);
        public static Vector2d operator *(double s, Vector2d v) => new Vector2d(v.X * s, v.Y * s);
        public static Vector2d operator /(Vector2d v, double s) => new Vector2d(v.X / s, v.Y / s);
        public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.X + b.X, a.Y + b.Y);
        public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static Vector2d operator -(Vector2d v) => new Vector2d(-v.X, -v.Y);
        public static bool operator ==(Vector2d a, Vector2d b) => a.IsEqualTo(b);
        public static bool operator !=(Vector2d a, Vector2d b) => !a.IsEqualTo(b);
        public bool IsEqualTo(Vector2d v) => (this - v).Length <= Tolerance.Global.EqualVector;
        public double DotProduct(Vector2d v) => X * v.X + Y * v.Y;
        public Vector2d GetNormal() { double l = Length; return l == 0 ? this : this / l; }
        public Vector2d Negate() => -this;
        public Vector2d MultiplyBy(double s) => this * s;
        public Vector2d GetPerpendicularVector() => new Vector2d(-Y, X);
        public Vector2d RotateBy(double a) => new Vector2d(X * Math.Cos(a) - Y * Math.Sin(a), X * Math.Sin(a) + Y * Math.Cos(a));
        /// <summary>Unsigned angle between the two vectors, 0..π.</summary>
        public double GetAngleTo(Vector2d v) => Math.Acos(Math.Max(-1, Math.Min(1, GetNormal().DotProduct(v.GetNormal()))));
        public bool IsParallelTo(Vector2d v) => Math.Abs(X * v.Y - Y * v.X) <= 1e-9 * Length * v.Length;
        public bool IsPerpendicularTo(Vector2d v) => Math.Abs(DotProduct(v)) <= 1e-9 * Length * v.Length;
        public Vector2d TransformBy(Matrix2d m) => m.Apply(new Point2d(X, Y)) - m.Apply(Point2d.Origin);
        public override bool Equals(object o) => o is Vector2d v && v.X == X && v.Y == Y;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31);
        public override string ToString() => "(" + X + "," + Y + ")";
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        /// <summary>The plane point with in-plane coordinates p.</summary>
        public Point3d(Plane plane, Point2d p) : this(0, 0, 0) { this = plane.Origin + plane.XAxis * p.X + plane.YAxis * p.Y; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator *(Matrix3d m, Point3d p) => p.TransformBy(m);
        public static bool operator ==(Point3d a, Point3d b) => a.IsEqualTo(b);
        public static bool operator !=(Point3d a, Point3d b) => !a.IsEqualTo(b);
        public Point3d Add(Vector3d v) => this + v;
        public Point3d Subtract(Vector3d v) => this - v;
        public double DistanceTo(Point3d p) => (this - p).Length;
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public Point2d Convert2d(Plane plane) { Vector3d d = this - plane.Origin; return new Point2d(d.DotProduct(plane.XAxis), d.DotProduct(plane.YAxis)); }
        public bool IsEqualTo(Point3d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point3d p, Tolerance t) => DistanceTo(p) <= t.EqualPoint;
        public Point3d TransformBy(Matrix3d m) => m.Apply(X, Y, Z, 1).ToPoint();
        public Point3d RotateBy(double angle, Vector3d axis, Point3d center) => TransformBy(Matrix3d.Rotation(angle, axis, center));
        public override bool Equals(object o) => o is Point3d p && p.X == X && p.Y == Y && p.Z == Z;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31) ^ (Z.GetHashCode() * 17);
        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        /// <summary>The plane vector with in-plane components v.</summary>
        public Vector3d(Plane plane, Vector2d v) : this(0, 0, 0) { this = plane.XAxis * v.X + plane.YAxis * v.Y; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public static Vector3d operator *(Vector3d v, double s) => new Vector3d(v.X * s, v.Y * s, v.Z * s);
        public static Vector3d operator *(double s, Vector3d v) => v * s;
        public static Vector3d operator /(Vector3d v, double s) => new Vector3d(v.X / s, v.Y / s, v.Z / s);
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d v) => new Vector3d(-v.X, -v.Y, -v.Z);
        public static bool operator ==(Vector3d a, Vector3d b) => a.IsEqualTo(b);
        public static bool operator !=(Vector3d a, Vector3d b) => !a.IsEqualTo(b);
        public bool IsEqualTo(Vector3d v) => (this - v).Length <= Tolerance.Global.EqualVector;
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public Vector3d GetNormal() { double l = Length; return l == 0 ? this : this / l; }
        public Vector3d Negate() => -this;
        public Vector3d MultiplyBy(double s) => this * s;
        public Vector3d GetPerpendicularVector() => Math.Abs(Z) < 0.9 * Length ? ZAxis.CrossProduct(this).GetNormal() : XAxis.CrossProduct(this).GetNormal();
        public Vector3d RotateBy(double angle, Vector3d axis) => TransformBy(Matrix3d.Rotation(angle, axis, Point3d.Origin));
        public Vector3d TransformBy(Matrix3d m) { var r = m.Apply(X, Y, Z, 0); return new Vector3d(r.X, r.Y, r.Z); }
        /// <summary>Unsigned angle, 0..π.</summary>
        public double GetAngleTo(Vector3d v) => Math.Atan2(CrossProduct(v).Length, DotProduct(v));
        /// <summary>Angle measured counter-clockwise about the reference axis, 0..2π.</summary>
        public double GetAngleTo(Vector3d v, Vector3d reference)
        {
            double a = GetAngleTo(v);
            return CrossProduct(v).DotProduct(reference) < 0 ? 2 * Math.PI - a : a;
        }
        public Vector2d Convert2d(Plane plane) => new Vector2d(DotProduct(plane.XAxis), DotProduct(plane.YAxis));
        public bool IsParallelTo(Vector3d v) => CrossProduct(v).Length <= 1e-9 * Length * v.Length;
        public bool IsPerpendicularTo(Vector3d v) => Math.Abs(DotProduct(v)) <= 1e-9 * Length * v.Length;
        public override bool Equals(object o) => o is Vector3d v && v.X == X && v.Y == Y && v.Z == Z;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31) ^ (Z.GetHashCode() * 17);
        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }

    /// <summary>A plane through Origin with Normal; XAxis/YAxis span it (arbitrary-axis rule for the world XY plane).</summary>
    public class Plane
    {
        public Plane() : this(Point3d.Origin, Vector3d.ZAxis) { }
        public Plane(Point3d origin, Vector3d normal)
        {
            Origin = origin; Normal = normal.GetNormal();
            XAxis = Math.Abs(Normal.X) < 1.0 / 64 && Math.Abs(Normal.Y) < 1.0 / 64
                ? Vector3d.YAxis.CrossProduct(Normal).GetNormal() : Vector3d.ZAxis.CrossProduct(Normal).GetNormal();
            YAxis = Normal.CrossProduct(XAxis).GetNormal();
        }
        public Point3d Origin { get; }
        public Vector3d Normal { get; }
        internal Vector3d XAxis { get; }
        internal Vector3d YAxis { get; }
    }

    /// <summary>Row-major 4×4 homogeneous matrix; points are column vectors (p' = M·p).</summary>
    public struct Matrix3d
    {
        private readonly double[] m;
        public Matrix3d(double[] data) { m = (double[])data.Clone(); }
        private double[] M => m ?? new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
        public double this[int row, int col] => M[row * 4 + col];

        internal Vec4 Apply(double x, double y, double z, double w)
        {
            var a = M;
            return new Vec4(a[0] * x + a[1] * y + a[2] * z + a[3] * w, a[4] * x + a[5] * y + a[6] * z + a[7] * w,
                a[8] * x + a[9] * y + a[10] * z + a[11] * w, a[12] * x + a[13] * y + a[14] * z + a[15] * w);
        }
        internal struct Vec4
        {
            public Vec4(double x, double y, double z, double w) { X = x; Y = y; Z = z; W = w; }
            public double X, Y, Z, W;
            public Point3d ToPoint() => W == 1 || W == 0 ? new Point3d(X, Y, Z) : new Point3d(X / W, Y / W, Z / W);
        }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            var r = new double[16]; var x = a.M; var y = b.M;
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) for (int k = 0; k < 4; k++) r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
            return new Matrix3d(r);
        }
        public Matrix3d PreMultiplyBy(Matrix3d left) => left * this;
        public Matrix3d PostMultiplyBy(Matrix3d right) => this * right;

        public static Matrix3d Displacement(Vector3d v) => new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });
        public static Matrix3d Scaling(double s, Point3d c) =>
            new Matrix3d(new double[] { s, 0, 0, c.X * (1 - s), 0, s, 0, c.Y * (1 - s), 0, 0, s, c.Z * (1 - s), 0, 0, 0, 1 });
        /// <summary>Counter-clockwise rotation by angle about axis through center (Rodrigues).</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.GetNormal(); double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var r = new Matrix3d(new double[] {
                t*u.X*u.X + c, t*u.X*u.Y - s*u.Z, t*u.X*u.Z + s*u.Y, 0,
                t*u.X*u.Y + s*u.Z, t*u.Y*u.Y + c, t*u.Y*u.Z - s*u.X, 0,
                t*u.X*u.Z - s*u.Y, t*u.Y*u.Z + s*u.X, t*u.Z*u.Z + c, 0,
                0, 0, 0, 1 });
            return Displacement(center.GetAsVector()) * r * Displacement(-center.GetAsVector());
        }
        public static Matrix3d Mirroring(Line3d line)
        {
            Vector3d d = line.Direction.GetNormal(); Vector3d n = d.CrossProduct(Vector3d.ZAxis).GetNormal();
            var r = new Matrix3d(new double[] { 1 - 2 * n.X * n.X, -2 * n.X * n.Y, 0, 0, -2 * n.X * n.Y, 1 - 2 * n.Y * n.Y, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
            return Displacement(line.PointOnLine.GetAsVector()) * r * Displacement(-line.PointOnLine.GetAsVector());
        }
        /// <summary>Maps the plane's own coordinates (x along its X axis, y along Y, z along the normal) to world coordinates.</summary>
        public static Matrix3d PlaneToWorld(Vector3d normal) => PlaneToWorld(new Plane(Point3d.Origin, normal));
        public static Matrix3d PlaneToWorld(Plane p) => AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis,
            p.Origin, p.XAxis, p.YAxis, p.Normal);
        public static Matrix3d WorldToPlane(Vector3d normal) => PlaneToWorld(normal).Inverse();
        public static Matrix3d AlignCoordinateSystem(Point3d o1, Vector3d x1, Vector3d y1, Vector3d z1, Point3d o2, Vector3d x2, Vector3d y2, Vector3d z2)
        {
            var to = new Matrix3d(new double[] { x2.X, y2.X, z2.X, o2.X, x2.Y, y2.Y, z2.Y, o2.Y, x2.Z, y2.Z, z2.Z, o2.Z, 0, 0, 0, 1 });
            var from = new Matrix3d(new double[] { x1.X, y1.X, z1.X, o1.X, x1.Y, y1.Y, z1.Y, o1.Y, x1.Z, y1.Z, z1.Z, o1.Z, 0, 0, 0, 1 });
            return to * from.Inverse();
        }
        /// <summary>Gauss-Jordan inverse.</summary>
        public Matrix3d Inverse()
        {
            var a = (double[])M.Clone(); var r = Identity.M;
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int i = c + 1; i < 4; i++) if (Math.Abs(a[i * 4 + c]) > Math.Abs(a[p * 4 + c])) p = i;
                if (Math.Abs(a[p * 4 + c]) < 1e-300) throw new Autodesk.AutoCAD.Runtime.Exception(Autodesk.AutoCAD.Runtime.ErrorStatus.InvalidInput);
                for (int j = 0; j < 4; j++) { double t = a[c * 4 + j]; a[c * 4 + j] = a[p * 4 + j]; a[p * 4 + j] = t; t = r[c * 4 + j]; r[c * 4 + j] = r[p * 4 + j]; r[p * 4 + j] = t; }
                double d = a[c * 4 + c];
                for (int j = 0; j < 4; j++) { a[c * 4 + j] /= d; r[c * 4 + j] /= d; }
                for (int i = 0; i < 4; i++)
                {
                    if (i == c) continue;
                    double f = a[i * 4 + c];
                    for (int j = 0; j < 4; j++) { a[i * 4 + j] -= f * a[c * 4 + j]; r[i * 4 + j] -= f * r[c * 4 + j]; }
                }
            }
            return new Matrix3d(r);
        }
        /// <summary>Length scale of the matrix (the X column's length).</summary>
        public double GetScale() { var a = M; return Math.Sqrt(a[0] * a[0] + a[4] * a[4] + a[8] * a[8]); }
    }

    /// <summary>Row-major 3×3 homogeneous 2D matrix.</summary>
    public struct Matrix2d
    {
        private readonly double[] m;
        private Matrix2d(double[] d) { m = d; }
        private double[] M => m ?? new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        internal Point2d Apply(Point2d p) { var a = M; return new Point2d(a[0] * p.X + a[1] * p.Y + a[2], a[3] * p.X + a[4] * p.Y + a[5]); }
        public static Matrix2d Displacement(Vector2d v) => new Matrix2d(new double[] { 1, 0, v.X, 0, 1, v.Y, 0, 0, 1 });
        public static Matrix2d Rotation(double a, Point2d c)
        {
            double cs = Math.Cos(a), sn = Math.Sin(a);
            return new Matrix2d(new double[] { cs, -sn, c.X - cs * c.X + sn * c.Y, sn, cs, c.Y - sn * c.X - cs * c.Y, 0, 0, 1 });
        }
    }

    /// <summary>
    /// In this stub the collection is a plain List&lt;Point3d&gt;, so it has no Dispose method and
    /// holds no native resource, unlike AutoCAD's Point3dCollection, which is a disposable wrapper
    /// that code usually disposes after use.
    /// </summary>
    public class Point3dCollection : List<Point3d>
    {
        public Point3dCollection() { }
        public Point3dCollection(Point3d[] pts) : base(pts) { }
    }

    public class Point2dCollection : List<Point2d>
    {
        public Point2dCollection() { }
        public Point2dCollection(Point2d[] pts) : base(pts) { }
    }
}
