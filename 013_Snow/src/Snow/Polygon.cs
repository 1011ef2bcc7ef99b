using System;
using System.Collections.Generic;
using Grand;
using Clipper2Lib;

namespace Snow
{
    /// <summary>
    /// A closed outline given by its vertices; the edge from the last vertex back to the first is
    /// implied. A counter-clockwise outline has a positive Area.
    /// </summary>
    public class Polygon : List<Point2d>
    {
        public Polygon(IList<Point2d> pts) : base(pts) { }

        /// <summary>
        /// The outline of pts without repeated vertices (a last vertex equal to the first
        /// included), or null when fewer than 3 vertices are left or they enclose no area.
        /// </summary>
        public static Polygon Create(IList<Point2d> pts)
        {
            List<Point2d> list = new List<Point2d>();
            foreach (Point2d p in pts)
                if (list.Count == 0 || list[list.Count - 1] != p) list.Add(p);
            if (list.Count > 1 && list[0] == list[list.Count - 1]) list.RemoveAt(list.Count - 1);
            Polygon pg = new Polygon(list);
            return list.Count < 3 || pg.Area() == 0 ? null : pg;
        }

        /// <summary>The bounding box of the vertices (Bound2d.Infinity when there are none).</summary>
        public Bound2d Bound { get { return new Bound2d(this); } }

        /// <summary>Signed area (shoelace): positive counter-clockwise, negative clockwise.</summary>
        public double Area()
        {
            double s = 0;
            for (int i = 0, j = Count - 1; i < Count; j = i++)
                s += this[j].X * this[i].Y - this[i].X * this[j].Y;
            return s / 2;
        }

        /// <summary>
        /// 0 when pt is outside, 1 inside, 2 on an edge (within 1e-9 of the edge's length; a
        /// zero-length edge, such as a closing vertex repeating the first, is no edge).
        /// </summary>
        public int PointInPolygon(Point2d pt)
        {
            bool inside = false;
            for (int i = 0, j = Count - 1; i < Count; j = i++)
            {
                Point2d a = this[j], b = this[i];
                Vector2d ab = b - a, ap = pt - a;
                if (Math.Abs(ab % ap) < 1e-9 * ab.Length() && ab * ap >= 0 && ab * ap <= ab * ab)
                    return 2;
                // Even-odd rule on a ray towards +X; an edge counts when it spans pt.Y half-open.
                if ((a.Y > pt.Y) != (b.Y > pt.Y) && pt.X < a.X + (pt.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                    inside = !inside;
            }
            return inside ? 1 : 0;
        }

        /// <summary>The parts of a inside b, or null when they do not overlap.</summary>
        public static PolygonList operator &(Polygon a, Polygon b) { return new PolygonList { a } & b; }

        /// <summary>The parts of a outside b (holes oppositely oriented), or null when none is left.</summary>
        public static PolygonList operator -(Polygon a, Polygon b) { return new PolygonList { a } - b; }
    }

    /// <summary>Several outlines, for example the pieces of a clipped polygon.</summary>
    public class PolygonList : List<Polygon>
    {
        /// <summary>The box around all the outlines.</summary>
        public Bound2d Bound
        {
            get
            {
                Bound2d b = Bound2d.Infinity;
                foreach (Polygon p in this) b.Merge(p.Bound);
                return b;
            }
        }

        /// <summary>The parts of the region a inside b, or null when they do not overlap.</summary>
        public static PolygonList operator &(PolygonList a, Polygon b) { return Clip(a, b, true); }

        /// <summary>The parts of the region a outside b, or null when none is left.</summary>
        public static PolygonList operator -(PolygonList a, Polygon b) { return Clip(a, b, false); }

        /// <summary>
        /// Clips the region of a (nonzero winding, so oppositely oriented pieces are holes) by b,
        /// whatever b's orientation. Outlines come back with a positive area (counter-clockwise),
        /// holes with a negative one, whatever a's orientation. Coordinates are kept to 1e-6.
        /// </summary>
        static PolygonList Clip(PolygonList a, Polygon b, bool intersect)
        {
            PathsD subject = new PathsD(), clip = new PathsD { ToPath(b) };
            foreach (Polygon p in a) subject.Add(ToPath(p));
            PathsD paths = intersect ? Clipper.Intersect(subject, clip, FillRule.NonZero, 6)
                : Clipper.Difference(subject, clip, FillRule.NonZero, 6);
            PolygonList result = new PolygonList();
            foreach (PathD path in paths)
            {
                List<Point2d> pts = new List<Point2d>(path.Count);
                foreach (PointD pt in path) pts.Add(new Point2d(pt.x, pt.y));
                // Clipper gives outlines a positive area and holes a negative one.
                Polygon pg = Polygon.Create(pts);
                if (pg != null) result.Add(pg);
            }
            return result.Count == 0 ? null : result;
        }

        static PathD ToPath(Polygon p)
        {
            PathD path = new PathD(p.Count);
            foreach (Point2d pt in p) path.Add(new PointD(pt.X, pt.Y));
            return path;
        }
    }
}
