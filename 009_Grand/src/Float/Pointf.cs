using System;
using System.Drawing;

namespace Grand
{
    /// <summary>
    /// A point in float (GDI+) coordinates. The difference of two points is a <see cref="Vectorf"/>.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(PointfConverter))]
    public struct Pointf
    {
        public float X;
        public float Y;

        public static readonly Pointf Zero = new Pointf(0f, 0f);

        public Pointf(float x, float y) { X = x; Y = y; }
        public Pointf(double x, double y) { X = (float)x; Y = (float)y; }

        /// <summary>True when the two points are at most tol apart.</summary>
        public bool Equals(Pointf p, double tol)
        {
            return (this - p).LengthSqrd() <= tol * tol;
        }

        public Pointf Middle(Pointf p) { return new Pointf((X + p.X) * 0.5f, (Y + p.Y) * 0.5f); }

        public static Vectorf operator -(Pointf a, Pointf b) { return new Vectorf(a.X - b.X, a.Y - b.Y); }
        public static Pointf operator +(Pointf a, Vectorf v) { return new Pointf(a.X + v.X, a.Y + v.Y); }
        public static Pointf operator -(Pointf a, Vectorf v) { return new Pointf(a.X - v.X, a.Y - v.Y); }
        public static Pointf operator +(Pointf a, Vector2d v) { return new Pointf(a.X + v.X, a.Y + v.Y); }
        public static bool operator ==(Pointf a, Pointf b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Pointf a, Pointf b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is Pointf && this == (Pointf)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 31); }
        public override string ToString() { return X + "," + Y; }

        public static implicit operator PointF(Pointf p) { return new PointF(p.X, p.Y); }
        public static explicit operator Pointf(Point2d p) { return new Pointf(p.X, p.Y); }
        public static explicit operator Point2d(Pointf p) { return new Point2d(p.X, p.Y); }
    }

    /// <summary>
    /// A vector in float coordinates. <c>a * b</c> is the dot product, <c>a % b</c> the z of the
    /// cross product; angles are in radians, counter-clockwise from the X axis.
    /// </summary>
    public struct Vectorf
    {
        public float X;
        public float Y;

        public static readonly Vectorf XAxis = new Vectorf(1f, 0f);
        public static readonly Vectorf YAxis = new Vectorf(0f, 1f);
        public static readonly Vectorf Zero = new Vectorf(0f, 0f);

        public Vectorf(float x, float y) { X = x; Y = y; }
        public Vectorf(double x, double y) { X = (float)x; Y = (float)y; }

        /// <summary>This vector turned 90 degrees counter-clockwise.</summary>
        public Vectorf R90 { get { return new Vectorf(-Y, X); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
        public float LengthSqrd() { return X * X + Y * Y; }

        /// <summary>Unit vector of the same direction; the zero vector stays zero.</summary>
        public Vectorf Normal()
        {
            float l = Length();
            return l == 0f ? this : new Vectorf(X / l, Y / l);
        }

        /// <summary>Direction angle in [0, 2π).</summary>
        public float Angle()
        {
            double a = Math.Atan2(Y, X);
            return (float)(a < 0 ? a + 2 * Math.PI : a);
        }

        /// <summary>This vector turned counter-clockwise by angle radians.</summary>
        public Vectorf Rotate(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Vectorf(X * c - Y * s, X * s + Y * c);
        }

        /// <summary>Side of v seen from this vector: 1 left (counter-clockwise), -1 right, 0 parallel.</summary>
        public int Position(Vectorf v)
        {
            float c = this % v;
            return c > 0 ? 1 : (c < 0 ? -1 : 0);
        }

        /// <summary>
        /// Crossing of the rays p1 + t·v1 and p2 + s·v2 (t, s ≥ 0); null when they are parallel or
        /// do not meet ahead of both starts.
        /// </summary>
        public static Pointf? RadialInter(Pointf p1, Vectorf v1, Pointf p2, Vectorf v2)
        {
            float d = v1 % v2;
            if (d == 0f) return null;
            Vectorf w = p2 - p1;
            float t = (w % v2) / d;
            float s = (w % v1) / d;
            if (t < 0f || s < 0f) return null;
            return p1 + v1 * t;
        }

        public static Vectorf operator +(Vectorf a, Vectorf b) { return new Vectorf(a.X + b.X, a.Y + b.Y); }
        public static Vectorf operator -(Vectorf a, Vectorf b) { return new Vectorf(a.X - b.X, a.Y - b.Y); }
        public static Vectorf operator -(Vectorf a) { return new Vectorf(-a.X, -a.Y); }
        public static Vectorf operator *(Vectorf a, float k) { return new Vectorf(a.X * k, a.Y * k); }
        public static Vectorf operator *(Vectorf a, double k) { return a * (float)k; }
        public static Vectorf operator *(float k, Vectorf a) { return new Vectorf(a.X * k, a.Y * k); }
        public static Vectorf operator /(Vectorf a, float k) { return new Vectorf(a.X / k, a.Y / k); }
        public static float operator *(Vectorf a, Vectorf b) { return a.X * b.X + a.Y * b.Y; }
        public static float operator %(Vectorf a, Vectorf b) { return a.X * b.Y - a.Y * b.X; }
        public static bool operator ==(Vectorf a, Vectorf b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vectorf a, Vectorf b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is Vectorf && this == (Vectorf)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 31); }
        public override string ToString() { return X + "," + Y; }

        public static explicit operator Vectorf(Vector2d v) { return new Vectorf(v.X, v.Y); }
        public static explicit operator Vector2d(Vectorf v) { return new Vector2d(v.X, v.Y); }
    }
}
