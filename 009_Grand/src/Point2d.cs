using System;
using System.Collections.Generic;

namespace Grand
{
    /// <summary>
    /// A point in the drawing plane. The difference of two points is a Vector2d.
    /// </summary>
    public struct Point2d
    {
        public double X;
        public double Y;

        public static readonly Point2d ZERO = new Point2d(0, 0);

        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Point3d To3d() { return new Point3d(X, Y, 0); }

        public Pointf ToPointf() { return new Pointf(X, Y); }

        public Point2d Mid(Point2d p) { return new Point2d((X + p.X) / 2, (Y + p.Y) / 2); }

        /// <summary>The point moved by m (z taken as 0).</summary>
        public Point2d Transform(Matrax3d m) { return m * this; }

        /// <summary>The point turned counter-clockwise by angle (radians) about center.</summary>
        public Point2d Rotate(Point2d center, double angle) { return center + (this - center).Rotate(angle); }

        /// <summary>True when p lies within distance tol of this point.</summary>
        public bool Equals(Point2d p, double tol) { return (p - this).LengthSqrd() <= tol * tol; }

        /// <summary>
        /// The convex hull of pts, counter-clockwise from the lowest-left point, without collinear
        /// points; null for an empty list. Equal points give one point, collinear ones the two ends.
        /// </summary>
        public static Point2d[] ConvexEncirclement(List<Point2d> pts)
        {
            if (pts == null || pts.Count == 0) return null;
            var s = new List<Point2d>(pts);
            s.Sort((a, b) => a.X != b.X ? a.X.CompareTo(b.X) : a.Y.CompareTo(b.Y));
            for (int i = s.Count - 1; i > 0; i--)
                if (s[i].X == s[i - 1].X && s[i].Y == s[i - 1].Y) s.RemoveAt(i);
            var h = new Point2d[2 * s.Count];
            int k = 0;
            // Monotone chain: lower hull left to right, then upper hull right to left.
            for (int i = 0; i < s.Count; i++)
            {
                while (k >= 2 && (h[k - 1] - h[k - 2]) % (s[i] - h[k - 2]) <= 0) k--;
                h[k++] = s[i];
            }
            for (int i = s.Count - 2, t = k + 1; i >= 0; i--)
            {
                while (k >= t && (h[k - 1] - h[k - 2]) % (s[i] - h[k - 2]) <= 0) k--;
                h[k++] = s[i];
            }
            if (k > 1) k--;
            Array.Resize(ref h, k);
            return h;
        }

        public static Vector2d operator -(Point2d a, Point2d b) { return new Vector2d(a.X - b.X, a.Y - b.Y); }
        public static Point2d operator +(Point2d a, Vector2d v) { return new Point2d(a.X + v.X, a.Y + v.Y); }
        /// <summary>a moved by b taken as the offset from the origin (a local point placed at insertion point b).</summary>
        public static Point2d operator +(Point2d a, Point2d b) { return new Point2d(a.X + b.X, a.Y + b.Y); }
        public static Point2d operator -(Point2d a, Vector2d v) { return new Point2d(a.X - v.X, a.Y - v.Y); }
        /// <summary>Moved by the plan part of v (Z dropped).</summary>
        public static Point2d operator +(Point2d a, Vector3d v) { return new Point2d(a.X + v.X, a.Y + v.Y); }
        /// <summary>Scaled about the origin.</summary>
        public static Point2d operator *(Point2d a, double k) { return new Point2d(a.X * k, a.Y * k); }
        /// <summary>Scaled about the origin per axis, e.g. by (-1, 1) to mirror in the Y axis.</summary>
        public static Point2d operator *(Point2d a, Vector2d k) { return new Point2d(a.X * k.X, a.Y * k.Y); }
        public static bool operator ==(Point2d a, Point2d b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point2d a, Point2d b) { return !(a == b); }
        public override bool Equals(object o) { return o is Point2d && this == (Point2d)o; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() * 31; }
        public static explicit operator System.Drawing.PointF(Point2d p) { return new System.Drawing.PointF((float)p.X, (float)p.Y); }
    }
}
