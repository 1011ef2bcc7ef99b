using System;
using System.Collections.Generic;
using System.Drawing;
using Grand;

namespace Snow
{
    /// <summary>Drafting figures built from the primitive calls: dimensions, labels along lines, rebar.</summary>
    public abstract partial class Geometry
    {
        /// <summary>Where the mouse is, in drawing coordinates.</summary>
        public Point3d MousePoint() { return Context == null ? Point3d.ZERO : Context.Mouse; }
        /// <summary>The colour of what follows (flat devices have no lighting).</summary>
        public void SetMaterial(Color c) { SetColor(c); }

        /// <summary>1 when text along v reads left to right, -1 when it must be turned by π.</summary>
        public static int Reading(Vector2d v) { return Vector2d.Reading(v); }

        public static double GetStringWidth(string text, double h, double xscale = 0.7) { return GlyphTable.Width(text, h, xscale); }

        /// <summary>
        /// text along the line p1-p2, centred on its middle, turned to read left to right and
        /// offset away from it: on the upper side when above, else below.
        /// </summary>
        public static void DrawLineString(Geometry g, string text, Point2d p1, Point2d p2, double h, bool above, double offset, double xscale)
        {
            Vector2d d = (p2 - p1).Normal();
            if (Reading(d) == -1) d = d * -1;
            Vector2d up = d.Rotate90();
            Point2d at = p1.Mid(p2) + up * (above ? offset : -offset);
            g.DrawString(text, at.To3d(), h, d.Angle(), xscale, above ? 1 : 9);
        }
        public static void DrawLineString(Geometry g, string text, Point2d p1, Point2d p2, double h, double offset, double xscale = 0.7)
        {
            DrawLineString(g, text, p1, p2, h, true, offset, xscale);
        }
        public void DrawLineString(string text, Point2d p1, Point2d p2, double h, bool above, double offset, double xscale)
        {
            DrawLineString(this, text, p1, p2, h, above, offset, xscale);
        }
        public void DrawLineString(string text, Point2d p1, Point2d p2, double h, double offset, double xscale = 0.7)
        {
            DrawLineString(this, text, p1, p2, h, true, offset, xscale);
        }

        /// <summary>
        /// A linear dimension measured along angle between p1 and p2, its dimension line through
        /// linePt; text null or empty shows the measured length (rounded). dt null: DimType.Default.
        /// </summary>
        public static void DrawRotatedDim(Geometry g, DimType dt, Point2d p1, Point2d p2, Point2d linePt, string text = null, double angle = 0)
        {
            dt = dt ?? DimType.Default;
            Vector2d d = new Vector2d(angle), n = d.Rotate90();
            // Feet of the extension lines on the dimension line.
            Point2d f1 = linePt + d * (d * (p1 - linePt)), f2 = linePt + d * (d * (p2 - linePt));
            DrawExtension(g, dt, p1, f1);
            DrawExtension(g, dt, p2, f2);
            g.DrawLine(f1, f2);
            double len = (f2 - f1).Length();
            if (len > 0)
            {
                Vector2d u = (f2 - f1) / len;
                DrawArrow(g, dt, f1, u);
                DrawArrow(g, dt, f2, u * -1);
            }
            if (string.IsNullOrEmpty(text)) text = Math.Round(len).ToString();
            DrawLineString(g, text, f1, f2, dt.TextHeight, true, dt.TextHeight * 0.2, 0.7);
        }
        public void DrawRotatedDim(DimType dt, Point2d p1, Point2d p2, Point2d linePt, string text, double angle)
        {
            DrawRotatedDim(this, dt, p1, p2, linePt, text, angle);
        }

        /// <summary>The dimension of the segment pt → pt + v, its dimension line offset to the left of it.</summary>
        public static void DrawAlignedDim(Geometry g, ref Point2d pt, ref Vector2d v, string text, DimType dt, double offset)
        {
            Point2d p2 = pt + v;
            DrawRotatedDim(g, dt, pt, p2, pt + v.Normal().Rotate90() * offset, text, v.Angle());
        }
        public void DrawAlignedDim(ref Point2d pt, ref Vector2d v, string text, DimType dt, double offset)
        {
            DrawAlignedDim(this, ref pt, ref v, text, dt, offset);
        }

        static void DrawExtension(Geometry g, DimType dt, Point2d from, Point2d foot)
        {
            Vector2d e = foot - from;
            double l = e.Length();
            if (l == 0) return;
            e = e / l;
            Point2d s = dt.LineLen > 0 ? foot - e * dt.LineLen : from + e * Math.Min(dt.StartOff, l);
            g.DrawLine(s, foot + e * dt.BorderLen);
        }

        /// <summary>An arrow with its tip at tip pointing against u (into the measured span's end).</summary>
        static void DrawArrow(Geometry g, DimType dt, Point2d tip, Vector2d u)
        {
            Vector2d n = u.Rotate90() * (dt.ArrowSize / 6);
            Point2d b = tip + u * dt.ArrowSize;
            if (dt.ArrowType == DimArrowType.OpenArrow) g.DrawPolyline(new[] { b + n, tip, b - n }, false);
            else g.FillPolyline(new[] { tip, b + n, b - n });
        }

        /// <summary>
        /// A rebar in section: the polyline drawn width wide with hooks at its ends. startKind and
        /// endKind are the hook bends (0 none, 1 45°, 2 90°, 3 135°, 4 180°); a hook runs
        /// hook × width long and turns to the side the bar turns.
        /// </summary>
        public static void DrawAround(Geometry g, IList<PolyPoint> ps, int startKind, int endKind, double hook, double width)
        {
            if (ps == null || ps.Count < 2) return;
            DrawPolylineW(g, ps, width, false);
            int n = ps.Count;
            double side = n > 2 && (ps[1].Point() - ps[0].Point()) % (ps[2].Point() - ps[1].Point()) < 0 ? -1 : 1;
            DrawHook(g, ps[0].Point(), ps[1].Point() - ps[0].Point(), startKind, hook * width, width, side);
            DrawHook(g, ps[n - 1].Point(), ps[n - 2].Point() - ps[n - 1].Point(), endKind, hook * width, width, -side);
        }
        public void DrawAround(IList<PolyPoint> ps, int startKind, int endKind, double hook, double width)
        {
            DrawAround(this, ps, startKind, endKind, hook, width);
        }

        static void DrawHook(Geometry g, Point2d end, Vector2d along, int kind, double len, double width, double side)
        {
            if (kind <= 0 || kind > 4 || along.Length() == 0) return;
            // A bend of kind·45° away from the straight continuation beyond end.
            Vector2d dir = (along * -1).Normal().Rotate(side * kind * Math.PI / 4);
            g.DrawLine(end, end + dir * len, width, width);
        }

        /// <summary>
        /// A bar polyline width wide with a cross mark (two strokes at ±45°, size × width long)
        /// at its ends: marks 1 start, 2 end, 3 both.
        /// </summary>
        public static void DrawPolylineCha(Geometry g, IList<PolyPoint> ps, double width, double size, bool closed, int marks)
        {
            if (ps == null || ps.Count < 2) return;
            DrawPolylineW(g, ps, width, closed);
            double l = size * width / 2;
            int n = ps.Count;
            for (int k = 0; k < 2; k++)
            {
                if ((marks & (1 << k)) == 0) continue;
                Point2d p = k == 0 ? ps[0].Point() : ps[n - 1].Point();
                Vector2d d = (k == 0 ? ps[1].Point() - p : ps[n - 2].Point() - p).Normal();
                Vector2d a = d.Rotate(Math.PI / 4) * l, b = d.Rotate(-Math.PI / 4) * l;
                g.DrawLine(p - a, p + a);
                g.DrawLine(p - b, p + b);
            }
        }

        /// <summary>
        /// A bar in 3D: cylinders of radius r along pts, each corner rounded with bend radius
        /// (cut back at most half of either segment).
        /// </summary>
        public static void DrawCylinderPolyline(Geometry g, IList<Point3d> pts, double r, double bend)
        {
            if (pts == null || pts.Count < 2) return;
            var path = new List<Point3d> { pts[0] };
            for (int i = 1; i < pts.Count - 1; i++)
            {
                Vector3d a = pts[i - 1] - pts[i], b = pts[i + 1] - pts[i];
                double la = a.Length(), lb = b.Length();
                double turn = la == 0 || lb == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, a * b / (la * lb))));
                if (turn <= 1e-6 || Math.PI - turn <= 1e-6) { path.Add(pts[i]); continue; }
                double t = Math.Min(bend / Math.Tan(turn / 2), Math.Min(la, lb) / 2);
                Point3d s = pts[i] + a / la * t, e = pts[i] + b / lb * t;
                // Quadratic Bézier through the corner: it is tangent to both segments like the fillet.
                for (int k = 0; k <= 4; k++)
                {
                    double u = k / 4.0;
                    path.Add(new Point3d(
                        (1 - u) * (1 - u) * s.X + 2 * u * (1 - u) * pts[i].X + u * u * e.X,
                        (1 - u) * (1 - u) * s.Y + 2 * u * (1 - u) * pts[i].Y + u * u * e.Y,
                        (1 - u) * (1 - u) * s.Z + 2 * u * (1 - u) * pts[i].Z + u * u * e.Z));
                }
            }
            path.Add(pts[pts.Count - 1]);
            for (int i = 0; i < path.Count - 1; i++) g.DrawCylinder(path[i], path[i + 1], r, r);
        }

        /// <summary>
        /// A stirrup in 3D: the rectangle corner, corner + width, + height, back, closed by two
        /// 135° hooks hook long at the start corner, as a bar of radius r bent with radius bend.
        /// </summary>
        public static void DrawGuJing(Geometry g, Point3d corner, Vector3d width, Vector3d height, double hook, double r, double bend)
        {
            Point3d a = corner, b = corner + width, c = b + height, d = corner + height;
            Vector3d diag = (width.Normal() + height.Normal()).Normal();
            DrawCylinderPolyline(g, new[] { a + diag * hook, a, b, c, d, a, a + diag * hook }, r, bend);
        }

        /// <summary>A column xw × yw in plan, centred on the base point and length high (along Z): its 12 edges.</summary>
        public static void SquareColumn(Geometry g, Color c, Point3d basePt, double xw, double yw, double length)
        {
            g.SetColor(c);
            var bottom = new Point3d[4];
            for (int i = 0; i < 4; i++)
                bottom[i] = basePt + new Vector3d((i == 1 || i == 2 ? 0.5 : -0.5) * xw, (i >= 2 ? 0.5 : -0.5) * yw, 0);
            Vector3d up = new Vector3d(0, 0, length);
            for (int i = 0; i < 4; i++)
            {
                Point3d a = bottom[i], b = bottom[(i + 1) % 4];
                g.DrawLine(a, b);
                g.DrawLine(a + up, b + up);
                g.DrawLine(a, a + up);
            }
        }

        public static void Polygon3d(Geometry g, Color c, IList<Point3d> pts)
        {
            g.SetColor(c);
            g.FillPolyline(pts);
        }
    }
}
