using System;

namespace Grand
{
    /// <summary>
    /// A direction or displacement in the drawing plane. Angles are in radians, counter-clockwise
    /// from the X axis. a * b is the dot product, a % b the cross product a.X * b.Y - a.Y * b.X
    /// (positive when b turns counter-clockwise from a).
    /// </summary>
    public struct Vector2d
    {
        public double X;
        public double Y;

        public static readonly Vector2d XAxis = new Vector2d(1, 0);
        public static readonly Vector2d YAxis = new Vector2d(0, 1);
        public static readonly Vector2d ZERO = new Vector2d(0, 0);

        public Vector2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>The unit vector at angle (radians) from the X axis.</summary>
        public Vector2d(double angle) : this(Math.Cos(angle), Math.Sin(angle)) { }

        public double Length() { return Math.Sqrt(X * X + Y * Y); }

        public double LengthSqrd() { return X * X + Y * Y; }

        /// <summary>The unit vector of the same direction; the zero vector stays zero.</summary>
        public Vector2d Normal()
        {
            double l = Length();
            return l == 0 ? this : new Vector2d(X / l, Y / l);
        }

        /// <summary>The reversed vector.</summary>
        public Vector2d R() { return new Vector2d(-X, -Y); }

        /// <summary>Turned 90° counter-clockwise.</summary>
        public Vector2d Rotate90() { return new Vector2d(-Y, X); }

        /// <summary>Turned 45° counter-clockwise.</summary>
        public Vector2d Rotate45() { return Rotate(Math.PI / 4); }

        /// <summary>Turned counter-clockwise by angle (radians).</summary>
        public Vector2d Rotate(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Vector2d(X * c - Y * s, X * s + Y * c);
        }

        /// <summary>The angle from the X axis, in (-π, π].</summary>
        public double Angle() { return Math.Atan2(Y, X); }

        /// <summary>The unsigned angle between the two vectors, in [0, π].</summary>
        public double Angle(Vector2d v)
        {
            double l = Length() * v.Length();
            return l == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, this * v / l)));
        }

        /// <summary>
        /// Which side v lies on: 1 when it turns counter-clockwise from this vector, -1 when
        /// clockwise, 0 when parallel.
        /// </summary>
        public int Position(Vector2d v)
        {
            double c = this % v;
            return c > 1e-10 ? 1 : c < -1e-10 ? -1 : 0;
        }

        /// <summary>
        /// 1 when text along v reads upright (v points right, or straight up), otherwise -1.
        /// </summary>
        public static int Reading(Vector2d v) { return v.X > 1e-10 || (v.X >= -1e-10 && v.Y > 0) ? 1 : -1; }

        /// <summary>This vector turned so text along it reads upright.</summary>
        public Vector2d Reading() { return this * Reading(this); }

        /// <summary>
        /// The corner offset where two edges meet: v1 runs back along the incoming edge, v2 along
        /// the outgoing one (both unit). The result lies 1 to the left of both edges, so times d it
        /// moves the corner of a polyline offset by d to the left.
        /// </summary>
        public static Vector2d OffSet(Vector2d v1, Vector2d v2)
        {
            Vector2d v = v1 + v2;
            double d = -v1.Rotate90() * v;
            // A straight run cancels the sum; the corner then moves straight across.
            if (Math.Abs(d) < 1e-8) return v2.Rotate90();
            return v / d;
        }

        public Vector3d To3d() { return new Vector3d(X, Y, 0); }

        public Point2d ToPoint() { return new Point2d(X, Y); }

        public Vector2d Transform(Matrax3d m) { return m * this; }

        public static Vector2d operator +(Vector2d a, Vector2d b) { return new Vector2d(a.X + b.X, a.Y + b.Y); }
        public static Vector2d operator -(Vector2d a, Vector2d b) { return new Vector2d(a.X - b.X, a.Y - b.Y); }
        public static Vector2d operator -(Vector2d a) { return new Vector2d(-a.X, -a.Y); }
        public static Vector2d operator *(Vector2d a, double k) { return new Vector2d(a.X * k, a.Y * k); }
        public static Vector2d operator *(double k, Vector2d a) { return new Vector2d(a.X * k, a.Y * k); }
        public static Vector2d operator /(Vector2d a, double k) { return new Vector2d(a.X / k, a.Y / k); }
        public static double operator *(Vector2d a, Vector2d b) { return a.X * b.X + a.Y * b.Y; }
        public static double operator %(Vector2d a, Vector2d b) { return a.X * b.Y - a.Y * b.X; }
        public static bool operator ==(Vector2d a, Vector2d b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vector2d a, Vector2d b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector2d && this == (Vector2d)o; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() * 31; }
    }
}
