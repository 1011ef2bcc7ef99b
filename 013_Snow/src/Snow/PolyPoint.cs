using Grand;

namespace Snow
{
    /// <summary>
    /// A polyline vertex: X, Y and the bulge C of the segment that starts here (0 is straight,
    /// otherwise the tangent of a quarter of the arc's included angle, positive counter-clockwise).
    /// </summary>
    public struct PolyPoint
    {
        public double X;
        public double Y;
        public double C;

        public PolyPoint(double x, double y, double c = 0)
        {
            X = x;
            Y = y;
            C = c;
        }

        public PolyPoint(Point2d pt, double c = 0) : this(pt.X, pt.Y, c) { }

        public Point2d Point() { return new Point2d(X, Y); }

        public Point2d To2d() { return new Point2d(X, Y); }

        public Point3d To3d() { return new Point3d(X, Y, 0); }

        public static Vector2d operator -(PolyPoint a, PolyPoint b) { return new Vector2d(a.X - b.X, a.Y - b.Y); }
    }
}
