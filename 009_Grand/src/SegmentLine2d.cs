using System;

namespace Grand
{
    /// <summary>A straight segment from StartPoint to EndPoint.</summary>
    public struct SegmentLine2d : Linear2d
    {
        /// <summary>Relative tolerance on the segment parameter (0 at the start, 1 at the end).</summary>
        const double Eps = 1e-9;

        public Point2d StartPoint;
        public Point2d EndPoint;

        public SegmentLine2d(Point2d start, Point2d end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public SegmentLine2d(double x1, double y1, double x2, double y2) : this(new Point2d(x1, y1), new Point2d(x2, y2)) { }

        public double X1 { get { return StartPoint.X; } }
        public double Y1 { get { return StartPoint.Y; } }
        public double X2 { get { return EndPoint.X; } }
        public double Y2 { get { return EndPoint.Y; } }

        public Point2d MidPoint { get { return StartPoint.Mid(EndPoint); } }

        /// <summary>EndPoint - StartPoint (not unit).</summary>
        public Vector2d Vector() { return EndPoint - StartPoint; }

        /// <summary>The unit normal, to the left of the direction.</summary>
        public Vector2d Normal() { return Vector().Normal().Rotate90(); }

        public double Length() { return Vector().Length(); }

        public Bound2d Bound() { return new Bound2d(StartPoint, EndPoint); }

        /// <summary>The nearest point of the segment to p.</summary>
        public Point2d LatelyPoint(Point2d p)
        {
            Vector2d v = Vector();
            double l = v.LengthSqrd();
            if (l == 0) return StartPoint;
            return StartPoint + v * Math.Max(0, Math.Min(1, v * (p - StartPoint) / l));
        }

        /// <summary>True when p lies on the segment (within 1e-6).</summary>
        public bool Contain(Point2d p) { return (LatelyPoint(p) - p).LengthSqrd() <= 1e-12; }

        /// <summary>
        /// True when the two ends of s are offset from this segment's line by amounts that differ
        /// by at most tol, i.e. s runs along this segment's direction within tol over its length.
        /// </summary>
        public bool isParallel(SegmentLine2d s, int tol)
        {
            Vector2d n = Normal();
            return Math.Abs(n * (s.EndPoint - s.StartPoint)) <= tol;
        }

        /// <summary>
        /// Parameters of the crossing along this segment (t) and along s (u), 0 at the start and
        /// 1 at the end; false when the two are parallel.
        /// </summary>
        bool Params(SegmentLine2d s, out double t, out double u)
        {
            Vector2d a = Vector(), b = s.Vector(), w = s.StartPoint - StartPoint;
            double d = a % b;
            t = u = 0;
            if (Math.Abs(d) <= Eps * Math.Sqrt(a.LengthSqrd() * b.LengthSqrd())) return false;
            t = w % b / d;
            u = w % a / d;
            return true;
        }

        /// <summary>
        /// How the two segments meet: -1 parallel (or degenerate), 0 their lines cross outside
        /// either segment, 1 they touch at an end of one of them, 2 they cross inside both.
        /// </summary>
        public int isIntersect(SegmentLine2d s)
        {
            double t, u;
            if (!Params(s, out t, out u)) return -1;
            if (t < -Eps || t > 1 + Eps || u < -Eps || u > 1 + Eps) return 0;
            return Math.Abs(t) <= Eps || Math.Abs(1 - t) <= Eps || Math.Abs(u) <= Eps || Math.Abs(1 - u) <= Eps ? 1 : 2;
        }

        /// <summary>The crossing point of the two segments (ends included); null when none.</summary>
        public Point2d[] IntersectPoint(SegmentLine2d s)
        {
            if (isIntersect(s) <= 0) return null;
            double t, u;
            Params(s, out t, out u);
            return new[] { StartPoint + Vector() * t };
        }

        /// <summary>The point where the line crosses the segment (ends included); null when none.</summary>
        public Point2d[] IntersectPoint(Line2d l)
        {
            Vector2d v = Vector();
            double d = v % l.Vector;
            if (Math.Abs(d) <= Eps * v.Length()) return null;
            double t = (l.Point - StartPoint) % l.Vector / d;
            if (t < -Eps || t > 1 + Eps) return null;
            return new[] { StartPoint + v * t };
        }

        /// <summary>The points where the curve c crosses this segment; null when none.</summary>
        public Point2d[] IntersectPoint(Linear2d c)
        {
            if (c is SegmentLine2d) return IntersectPoint((SegmentLine2d)c);
            Point2d[] pts = c.IntersectPoint(new Line2d(this));
            if (pts == null) return null;
            SegmentLine2d s = this;
            pts = Array.FindAll(pts, p => s.Contain(p));
            return pts.Length == 0 ? null : pts;
        }
    }
}
