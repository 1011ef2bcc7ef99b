using System;
using System.Collections.Generic;

namespace Arith
{
    /// <summary>Double point of the outline-recognition maths (Dist), apart from Grand's geometry.</summary>
    public struct Point2d
    {
        public double X, Y;
        public Point2d(double x, double y) { X = x; Y = y; }
        public static Point2d operator -(Point2d p, Vector2d v) { return new Point2d(p.X - v.X, p.Y - v.Y); }
    }

    public struct Vector2d
    {
        public double X, Y;
        public Vector2d(double x, double y) { X = x; Y = y; }
    }

    public struct Bounds2d
    {
        public double X1, Y1, X2, Y2;
    }

    /// <summary>A polyline arc from Start to End with the bulge (tan of a quarter of the sweep, + is counter-clockwise).</summary>
    public struct Arc2d
    {
        readonly Point2d mS, mE;
        readonly double mBulge;

        public Arc2d(Point2d start, Point2d end, double bulge) { mS = start; mE = end; mBulge = bulge; }

        /// <summary>The box of the arc: its ends and every quadrant point it passes.</summary>
        public Bounds2d GetBounds()
        {
            var s = new Grand.Point2d(mS.X, mS.Y);
            var e = new Grand.Point2d(mE.X, mE.Y);
            Grand.Arc2d? a = Grand.Arc2d.CreatorArc(s, e, mBulge);
            Grand.Bound2d b = a.HasValue ? a.Value.Bounds() : new Grand.Bound2d(s, e);
            return new Bounds2d { X1 = b.X1, Y1 = b.Y1, X2 = b.X2, Y2 = b.Y2 };
        }
    }

    /// <summary>
    /// Divides the plane by loose lines (the edges of a drawn column outline) and finds the closed
    /// regions ("islands") around given points.
    /// </summary>
    public class DivisionPath : IDisposable
    {
        const double Tol = 1e-3;
        List<Point2d[]> mLines = new List<Point2d[]>();

        public void AddLine(Point2d a, Point2d b)
        {
            if (Math.Abs(a.X - b.X) > Tol || Math.Abs(a.Y - b.Y) > Tol) mLines.Add(new[] { a, b });
        }

        /// <summary>
        /// Adds to loops, once each, the smallest closed region holding each point (its corners in
        /// counter-clockwise order). Lines are cut where they cross or touch. Returns the number of
        /// points that lie in no closed region (0 = all found).
        /// </summary>
        public int Island(List<Point2d> pts, List<List<Point2d>> loops)
        {
            // Cut every line at the points where other lines cross or end on it.
            var nodes = new List<Point2d>();
            var adj = new List<List<int>>();
            Func<Point2d, int> node = p =>
            {
                for (int i = 0; i < nodes.Count; i++)
                    if (Math.Abs(nodes[i].X - p.X) <= Tol && Math.Abs(nodes[i].Y - p.Y) <= Tol) return i;
                nodes.Add(p); adj.Add(new List<int>());
                return nodes.Count - 1;
            };
            foreach (var l in mLines)
            {
                var ts = new List<double> { 0, 1 };
                foreach (var m in mLines)
                    if (m != l) Cut(l[0], l[1], m[0], m[1], ts);
                ts.Sort();
                int prev = node(l[0]);
                for (int i = 1; i < ts.Count; i++)
                {
                    int n = node(new Point2d(l[0].X + (l[1].X - l[0].X) * ts[i], l[0].Y + (l[1].Y - l[0].Y) * ts[i]));
                    if (n != prev && !adj[prev].Contains(n)) { adj[prev].Add(n); adj[n].Add(prev); }
                    prev = n;
                }
            }
            // Each node's neighbours in counter-clockwise order.
            for (int i = 0; i < nodes.Count; i++)
            {
                int c = i;
                adj[i].Sort((a, b) => Angle(nodes[c], nodes[a]).CompareTo(Angle(nodes[c], nodes[b])));
            }
            // Walk every directed edge once, turning as far right as possible: the faces with
            // positive area are the closed regions.
            var faces = new List<List<Point2d>>();
            var used = new HashSet<long>();
            for (int u0 = 0; u0 < nodes.Count; u0++)
                foreach (int v0 in adj[u0])
                {
                    if (used.Contains((long)u0 * nodes.Count + v0)) continue;
                    var face = new List<Point2d>();
                    int u = u0, v = v0;
                    while (used.Add((long)u * nodes.Count + v))
                    {
                        face.Add(nodes[u]);
                        List<int> nb = adj[v];
                        int k = nb.IndexOf(u);
                        int w = nb[(k - 1 + nb.Count) % nb.Count];
                        u = v; v = w;
                    }
                    if (Area(face) > Tol) faces.Add(face);
                }
            int missed = 0;
            foreach (var p in pts)
            {
                List<Point2d> best = null;
                foreach (var f in faces)
                    if (Inside(f, p) && (best == null || Area(f) < Area(best))) best = f;
                if (best == null) missed++;
                else if (!loops.Contains(best)) loops.Add(best);
            }
            return missed;
        }

        static void Cut(Point2d a, Point2d b, Point2d c, Point2d d, List<double> ts)
        {
            double rx = b.X - a.X, ry = b.Y - a.Y, sx = d.X - c.X, sy = d.Y - c.Y;
            double den = rx * sy - ry * sx;
            double len2 = rx * rx + ry * ry;
            if (Math.Abs(den) < 1e-12)
            {
                // Parallel: only overlapping collinear ends cut.
                foreach (var p in new[] { c, d })
                {
                    double t = ((p.X - a.X) * rx + (p.Y - a.Y) * ry) / len2;
                    double off = Math.Abs((p.X - a.X) * ry - (p.Y - a.Y) * rx) / Math.Sqrt(len2);
                    if (off <= Tol && t > 0 && t < 1) ts.Add(t);
                }
                return;
            }
            double tt = ((c.X - a.X) * sy - (c.Y - a.Y) * sx) / den;
            double uu = ((c.X - a.X) * ry - (c.Y - a.Y) * rx) / den;
            // A crossing inside this line cuts it; ends meeting it are merged as nodes.
            double tc = Tol / Math.Sqrt(sx * sx + sy * sy);
            if (tt > 0 && tt < 1 && uu >= -tc && uu <= 1 + tc) ts.Add(tt);
        }

        static double Angle(Point2d o, Point2d p) { return Math.Atan2(p.Y - o.Y, p.X - o.X); }

        static double Area(List<Point2d> f)
        {
            double s = 0;
            for (int i = 0; i < f.Count; i++)
            {
                Point2d a = f[i], b = f[(i + 1) % f.Count];
                s += a.X * b.Y - b.X * a.Y;
            }
            return s / 2;
        }

        static bool Inside(List<Point2d> f, Point2d p)
        {
            bool inside = false;
            for (int i = 0, j = f.Count - 1; i < f.Count; j = i++)
                if ((f[i].Y > p.Y) != (f[j].Y > p.Y) &&
                    p.X < (f[j].X - f[i].X) * (p.Y - f[i].Y) / (f[j].Y - f[i].Y) + f[i].X) inside = !inside;
            return inside;
        }

        public void Dispose()
        {
            mLines.Clear();
        }
    }
}
