namespace Grand
{
    /// <summary>
    /// An infinite line through Point along Vector. The constructors make Vector a unit vector,
    /// so Vector.Rotate90() * (p - Point) is the signed distance of p, positive on the left.
    /// </summary>
    public struct Line2d
    {
        public Point2d Point;
        public Vector2d Vector;

        public Line2d(Point2d point, Vector2d vector)
        {
            Point = point;
            Vector = vector.Normal();
        }

        public Line2d(Vector2d vector, Point2d point) : this(point, vector) { }

        /// <summary>The line through a and b, running from a towards b.</summary>
        public Line2d(Point2d a, Point2d b) : this(a, b - a) { }

        /// <summary>The line that carries the segment.</summary>
        public Line2d(SegmentLine2d s) : this(s.StartPoint, s.EndPoint) { }

        /// <summary>False when the lines are parallel (or coincide).</summary>
        public bool isIntersect(Line2d l) { return Vector.Position(l.Vector) != 0; }

        /// <summary>
        /// The crossing point of the two lines. Parallel lines give a point with infinite or NaN
        /// coordinates; test isIntersect or use Intersect first.
        /// </summary>
        public Point2d IntersectPoint(Line2d l)
        {
            return Point + Vector * ((l.Point - Point) % l.Vector / (Vector % l.Vector));
        }

        /// <summary>The crossing point of the two lines; null when they are parallel.</summary>
        public Point2d? Intersect(Line2d l)
        {
            if (!isIntersect(l)) return null;
            return IntersectPoint(l);
        }

        /// <summary>Which side p lies on: 1 left of Vector, -1 right, 0 on the line.</summary>
        public int Position(Point2d p) { return Vector.Position(p - Point); }

        /// <summary>The foot of the perpendicular from p (the nearest point of the line).</summary>
        public Point2d LatelyPoint(Point2d p) { return Point + Vector * (Vector * (p - Point) / Vector.LengthSqrd()); }
    }
}
