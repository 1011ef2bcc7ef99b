using System;

namespace Grand
{
    /// <summary>
    /// A point in model space. The difference of two points is a Vector3d.
    /// </summary>
    public struct Point3d
    {
        public double X;
        public double Y;
        public double Z;

        public static readonly Point3d Origin = new Point3d(0, 0, 0);
        public static readonly Point3d ZERO = Origin;

        /// <summary>Distance under which two points count as the same (== and Equals).</summary>
        public static double TOL = 1e-6;

        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>The projection onto the XY plane.</summary>
        public Point2d To2d() { return new Point2d(X, Y); }

        public Point2d ToPoint2d() { return To2d(); }

        /// <summary>The position vector from the origin.</summary>
        public Vector3d ToVector() { return new Vector3d(X, Y, Z); }

        public Point3d Transform(Matrax3d m) { return m * this; }

        public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Point3d operator +(Point3d a, Vector3d v) { return new Point3d(a.X + v.X, a.Y + v.Y, a.Z + v.Z); }
        public static Point3d operator -(Point3d a, Vector3d v) { return new Point3d(a.X - v.X, a.Y - v.Y, a.Z - v.Z); }

        public static bool operator ==(Point3d a, Point3d b) { return (a - b).LengthSqrd() <= TOL * TOL; }
        public static bool operator !=(Point3d a, Point3d b) { return !(a == b); }
        public override bool Equals(object o) { return o is Point3d && this == (Point3d)o; }
        /// <summary>Rounded to TOL so points that compare equal mostly hash alike.</summary>
        public override int GetHashCode() { return Math.Round(X / TOL).GetHashCode() ^ Math.Round(Y / TOL).GetHashCode() * 31; }
    }
}
