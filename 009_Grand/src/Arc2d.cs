using System;

namespace Grand
{
    /// <summary>
    /// A circular arc about Circle, running counter-clockwise from StartAngle to EndAngle
    /// (radians from the X axis).
    /// </summary>
    public struct Arc2d : Linear2d
    {
        const double Eps = 1e-9;

        public Point2d Circle;
        public double Radius;
        public double StartAngle;
        public double EndAngle;

        public Arc2d(Point2d center, double startAngle, double endAngle, double radius)
        {
            Circle = center;
            StartAngle = startAngle;
            EndAngle = endAngle;
            Radius = radius;
        }

        /// <summary>The angle taken into [0, 2π).</summary>
        public static double NormalizeAngle(double a)
        {
            a %= 2 * Math.PI;
            return a < 0 ? a + 2 * Math.PI : a;
        }

        /// <summary>
        /// The arc of a polyline vertex: from p1 to p2 with bulge b = tan(sweep / 4), turning
        /// counter-clockwise for b > 0 and clockwise for b &lt; 0. As arcs always run counter-
        /// clockwise, a negative bulge gives an arc that starts at p2 and ends at p1. Null when
        /// b is 0 or the points coincide.
        /// </summary>
        public static Arc2d? CreatorArc(Point2d p1, Point2d p2, double b)
        {
            if (b == 0 || p1 == p2) return null;
            if (b < 0) { Point2d t = p1; p1 = p2; p2 = t; b = -b; }
            double sweep = 4 * Math.Atan(b);
            Vector2d chord = p2 - p1;
            double r = chord.Length() / (2 * Math.Sin(sweep / 2));
            // The centre lies left of p1 -> p2 for a sweep below π, right of it above.
            Point2d c = p1.Mid(p2) + chord.Normal().Rotate90() * (r * Math.Cos(sweep / 2));
            double sa = NormalizeAngle((p1 - c).Angle());
            return new Arc2d(c, sa, NormalizeAngle(sa + sweep), r);
        }

        /// <summary>
        /// n points (n >= 2) evenly along the arc of CreatorArc(p1, p2, b), from p1 to p2 in
        /// polyline order; the straight segment's ends when b is 0.
        /// </summary>
        public static Point2d[] AnalysisArc(Point2d p1, Point2d p2, double b, int n)
        {
            Arc2d? a = CreatorArc(p1, p2, b);
            if (a == null) return new[] { p1, p2 };
            n = Math.Max(2, n);
            double sweep = 4 * Math.Atan(b), s = (p1 - a.Value.Circle).Angle();
            var pts = new Point2d[n];
            for (int i = 0; i < n; i++) pts[i] = a.Value.PointAt(s + sweep * i / (n - 1));
            pts[0] = p1;
            pts[n - 1] = p2;
            return pts;
        }

        Point2d PointAt(double angle) { return Circle + new Vector2d(angle) * Radius; }

        /// <summary>The counter-clockwise sweep from StartAngle to EndAngle, in (0, 2π].</summary>
        public double TotalAngle
        {
            get
            {
                double t = NormalizeAngle(EndAngle - StartAngle);
                return t == 0 && EndAngle != StartAngle ? 2 * Math.PI : t;
            }
        }

        public Point2d StartPoint { get { return PointAt(StartAngle); } }
        public Point2d EndPoint { get { return PointAt(EndAngle); } }
        public Point2d MidPoint { get { return PointAt(StartAngle + TotalAngle / 2); } }

        public double Length() { return Radius * TotalAngle; }

        /// <summary>The sagitta: the arc's rise above its chord.</summary>
        public double Height() { return Radius * (1 - Math.Cos(TotalAngle / 2)); }

        /// <summary>True when the direction angle (radians) lies within the sweep.</summary>
        public bool Contain(double angle) { return NormalizeAngle(angle - StartAngle) <= TotalAngle + Eps || NormalizeAngle(angle - StartAngle) >= 2 * Math.PI - Eps; }

        /// <summary>True when the direction from the centre to p lies within the sweep (the distance is not checked).</summary>
        public bool Contain(Point2d p) { return Contain((p - Circle).Angle()); }

        /// <summary>The bounds of the arc: its ends and the quadrant points it passes.</summary>
        public Bound2d Bounds()
        {
            var b = new Bound2d(StartPoint, EndPoint);
            for (int q = 0; q < 4; q++)
                if (Contain(q * Math.PI / 2)) b.Add(PointAt(q * Math.PI / 2));
            return b;
        }

        Point2d[] OnArc(Point2d[] pts)
        {
            Arc2d a = this;
            pts = Array.FindAll(pts, p => a.Contain(p));
            return pts.Length == 0 ? null : pts;
        }

        /// <summary>The points where the line meets the arc; null when none.</summary>
        public Point2d[] IntersectPoint(Line2d l) { return OnArc(new Circle2d(Circle, Radius).IntersectPoint(l)); }

        /// <summary>The points where the two arcs meet; null when none.</summary>
        public Point2d[] IntersectPoint(Arc2d a)
        {
            Point2d[] pts = OnArc(new Circle2d(Circle, Radius).IntersectPoint(new Circle2d(a.Circle, a.Radius)));
            return pts == null ? null : a.OnArc(pts);
        }
    }
}
