using System;

namespace Grand
{
    /// <summary>
    /// A direction or displacement in model space. a * b is the dot product, a % b the
    /// right-handed cross product (XAxis % YAxis == ZAxis).
    /// </summary>
    public struct Vector3d
    {
        public double X;
        public double Y;
        public double Z;

        public static readonly Vector3d XAxis = new Vector3d(1, 0, 0);
        public static readonly Vector3d YAxis = new Vector3d(0, 1, 0);
        public static readonly Vector3d ZAxis = new Vector3d(0, 0, 1);
        public static readonly Vector3d ZERO = new Vector3d(0, 0, 0);

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double Length() { return Math.Sqrt(X * X + Y * Y + Z * Z); }

        public double LengthSqrd() { return X * X + Y * Y + Z * Z; }

        /// <summary>The unit vector of the same direction; the zero vector stays zero.</summary>
        public Vector3d Normal()
        {
            double l = Length();
            return l == 0 ? this : this / l;
        }

        /// <summary>The reversed vector.</summary>
        public Vector3d R() { return -this; }

        /// <summary>The projection onto the XY plane.</summary>
        public Vector2d To2d() { return new Vector2d(X, Y); }

        /// <summary>The unsigned angle between the two vectors, in [0, π].</summary>
        public double Angle(Vector3d v)
        {
            double l = Length() * v.Length();
            return l == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, this * v / l)));
        }

        /// <summary>Turned by angle (radians) about axis, counter-clockwise seen from the axis tip.</summary>
        public Vector3d Rotate(Vector3d axis, double angle) { return Matrax3d.CreateRotate(axis, angle) * this; }

        public Vector3d Transform(Matrax3d m) { return m * this; }

        public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3d operator -(Vector3d a, Vector3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3d operator -(Vector3d a) { return new Vector3d(-a.X, -a.Y, -a.Z); }
        public static Vector3d operator *(Vector3d a, double k) { return new Vector3d(a.X * k, a.Y * k, a.Z * k); }
        public static Vector3d operator *(double k, Vector3d a) { return a * k; }
        public static Vector3d operator /(Vector3d a, double k) { return new Vector3d(a.X / k, a.Y / k, a.Z / k); }
        public static double operator *(Vector3d a, Vector3d b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        public static Vector3d operator %(Vector3d a, Vector3d b)
        {
            return new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static bool operator ==(Vector3d a, Vector3d b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3d a, Vector3d b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3d && this == (Vector3d)o; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() * 31 ^ Z.GetHashCode() * 17; }
    }
}
