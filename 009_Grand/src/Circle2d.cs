using System;

namespace Grand
{
    /// <summary>A circle about the point Circle.</summary>
    public struct Circle2d
    {
        public Point2d Circle;
        public double Radius;

        public Circle2d(Point2d center, double radius)
        {
            Circle = center;
            Radius = radius;
        }

        /// <summary>The circle through three points; null when they are on one line.</summary>
        public static Circle2d? CreatorCircle(Point2d p1, Point2d p2, Point2d p3)
        {
            Vector2d a = p2 - p1, b = p3 - p1;
            double d = 2 * (a % b);
            if (Math.Abs(a % b) <= 1e-12 * a.Length() * b.Length()) return null;
            // Circumcentre relative to p1.
            Vector2d c = (a.Rotate90() * -b.LengthSqrd() + b.Rotate90() * a.LengthSqrd()) / -d;
            return new Circle2d(p1 + c, c.Length());
        }

        /// <summary>
        /// The points where the line meets the circle: two, one when it touches (within 1e-9 of
        /// the radius), none (an empty array) when it passes by.
        /// </summary>
        public Point2d[] IntersectPoint(Line2d l)
        {
            Point2d f = l.LatelyPoint(Circle);
            double d = (f - Circle).Length(), h2 = Radius * Radius - d * d;
            if (Math.Abs(d - Radius) <= 1e-9 * Math.Max(1, Radius)) return new[] { f };
            if (h2 < 0) return new Point2d[0];
            Vector2d h = l.Vector * Math.Sqrt(h2);
            return new[] { f - h, f + h };
        }

        /// <summary>
        /// The points where the two circles meet: two, one when they touch, none (an empty array)
        /// when they are apart, nested or concentric.
        /// </summary>
        public Point2d[] IntersectPoint(Circle2d c)
        {
            Vector2d v = c.Circle - Circle;
            double d = v.Length(), tol = 1e-9 * Math.Max(1, Math.Max(Radius, c.Radius));
            if (d <= tol) return new Point2d[0];
            double a = (d * d + Radius * Radius - c.Radius * c.Radius) / (2 * d);
            double h2 = Radius * Radius - a * a;
            Vector2d n = v / d;
            if (Math.Abs(d - (Radius + c.Radius)) <= tol || Math.Abs(d - Math.Abs(Radius - c.Radius)) <= tol)
                return new[] { Circle + n * a };
            if (h2 < 0) return new Point2d[0];
            Vector2d h = n.Rotate90() * Math.Sqrt(h2);
            return new[] { Circle + n * a - h, Circle + n * a + h };
        }
    }
}
