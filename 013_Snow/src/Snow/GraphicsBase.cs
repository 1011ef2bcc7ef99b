/*
 * Reduces every Geometry call to two primitives: Segment for a line between device points and Fill
 * for a closed device polygon. A subclass can therefore render or export by overriding just those
 * two. T runs points through WorldMatrix on the way in, while PushMatrix/PopMatrix and
 * Translated/Rotated/Scaled change that matrix, so nested drawing such as text places itself
 * relative to the caller's transform. Curves reach the primitives as point lists from Ring or
 * Arc2d.AnalysisArc, and wide lines arrive as quadrilaterals.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grand;

namespace Snow
{
    /// <summary>
    /// A Geometry that turns every call into straight segments and filled polygons in device
    /// coordinates (WorldMatrix applied): arcs and circles become PINHUA pieces a quarter turn,
    /// text becomes glyph outlines. By default it only counts what would be drawn against
    /// PickWindow: HitCounts[0] every piece, [1] pieces lying inside the window, [2] pieces
    /// crossing it or fills covering it. Without a window every piece counts in [1].
    /// Subclasses override Segment and Fill to really draw.
    /// </summary>
    public class GraphicsBase : Geometry, IDevice
    {
        /// <summary>
        /// Nothing here resets the counters, so they accumulate across calls until the owner clears
        /// them.
        /// </summary>
        public uint[] HitCounts = new uint[3];
        public Bound2d? PickWindow;
        /// <summary>
        /// Maps model points to device points as WorldMatrix * p. Translated, Rotated and Scaled
        /// each multiply on the right, so the newest transform acts on the points first.
        /// </summary>
        protected Matrax3d WorldMatrix = Matrax3d.Normal;
        readonly Stack<Matrax3d> stack = new Stack<Matrax3d>();
        protected Color CurrentColor = Color.White;
        protected bool Blend;
        /// <summary>Pen weight of the call under way (DrawArc's wide).</summary>
        protected float PenWeight = 1;
        /// <summary>
        /// Pen position in device coordinates, set by MoveTo and advanced by LineTo.
        /// </summary>
        Point2d current;

        public GraphicsBase() : base(null, null) { }
        public GraphicsBase(DrawingContext.RenderContext context, Dictionary<string, DimType> dims) : base(context, dims) { }

        protected virtual void Segment(Point2d a, Point2d b)
        {
            HitCounts[0]++;
            // A piece with both ends in the window counts as inside. A piece with only one end
            // inside goes to Crosses, which returns true for it, so it counts as crossing.
            if (PickWindow == null || (PickWindow.Value.Contain(a) && PickWindow.Value.Contain(b))) HitCounts[1]++;
            else if (Crosses(a, b)) HitCounts[2]++;
        }

        protected virtual void Fill(IList<Point2d> poly)
        {
            for (int i = 0; i < poly.Count; i++) Segment(poly[i], poly[(i + 1) % poly.Count]);
            // Edges are counted first. A polygon surrounding the window's centre with no edge
            // touching the window would otherwise count nothing, so a nonzero PointInPolygon
            // result adds one crossing.
            if (PickWindow != null && new Polygon(poly).PointInPolygon(PickWindow.Value.Core) != 0) HitCounts[2]++;
        }

        bool Crosses(Point2d a, Point2d b)
        {
            Bound2d w = PickWindow.Value;
            if (w.Contain(a) || w.Contain(b)) return true;
            var c = new[] { new Point2d(w.X1, w.Y1), new Point2d(w.X2, w.Y1), new Point2d(w.X2, w.Y2), new Point2d(w.X1, w.Y2) };
            for (int i = 0; i < 4; i++)
            {
                Point2d p = c[i], q = c[(i + 1) % 4];
                // Two segments meet when each one's ends lie on opposite sides of the other's
                // line, or on it: each pair of % products must differ in sign or be zero. A
                // segment with no end inside and no window edge met lies wholly outside.
                if (((b - a) % (p - a)) * ((b - a) % (q - a)) <= 0 && ((q - p) % (a - p)) * ((q - p) % (b - p)) <= 0) return true;
            }
            return false;
        }

        Point2d T(Point2d p) { return WorldMatrix * p; }
        Point2d T(Point3d p) { return (WorldMatrix * p).To2d(); }

        public void MoveTo(Point2d pt) { current = T(pt); }
        public void LineTo(Point2d pt)
        {
            Point2d p = T(pt);
            Segment(current, p);
            current = p;
        }

        public override void SetColor(Color c) { SetColor(c.R, c.G, c.B, c.A); }
        public override void SetColor(byte r, byte g, byte b) { SetColor(r, g, b, 255); }
        public override void SetColor(byte r, byte g, byte b, byte a)
        {
            LastColor_R = r; LastColor_G = g; LastColor_B = b; LastColor_A = a;
            // The requested alpha is always recorded in LastColor_A, but CurrentColor uses it only
            // while Blend is on; otherwise alpha is 255.
            CurrentColor = Color.FromArgb(Blend ? a : 255, r, g, b);
        }
        public override void EnableBlend() { Blend = true; SetColor(GetColor()); }
        public override void DisableBlend() { Blend = false; SetColor(GetColor()); }

        public override void PushMatrix() { stack.Push(WorldMatrix); }
        /// <summary>
        /// An unmatched PopMatrix leaves the matrix as it is instead of throwing on an empty stack.
        /// </summary>
        public override void PopMatrix() { if (stack.Count > 0) WorldMatrix = stack.Pop(); }
        public override void Translated(Point3d pt) { WorldMatrix = WorldMatrix * Matrax3d.CreateTranslated(new Vector3d(pt.X, pt.Y, pt.Z)); }
        public override void Rotated(Vector3d axis, double angle) { if (angle != 0) WorldMatrix = WorldMatrix * Matrax3d.CreateRotate(axis, angle); }
        public override void Scaled(double x, double y, double z) { WorldMatrix = WorldMatrix * Matrax3d.CreateScaled(x, y, z); }

        public override void DrawLine(Point2d sp, Point2d ep, double sw, double ew)
        {
            // Zero widths or a zero-length line fall back to a thin segment. The length test also
            // keeps Normal from being taken of a zero vector.
            if (sw == 0 && ew == 0 || sp == ep) { DrawLine(sp, ep); return; }
            Vector2d n = (ep - sp).Normal().Rotate90();
            sw = Math.Abs(sw / 2); ew = Math.Abs(ew / 2);
            // Both ends are offset by their half-widths along the unit normal. For example, sp
            // (0,0), ep (10,0), sw 2 and ew 4 give a quad whose corners sit 1 unit off the axis at
            // sp and 2 units off at ep. Negative widths act as their absolute values.
            Fill(new[] { T(sp + n * sw), T(sp - n * sw), T(ep - n * ew), T(ep + n * ew) });
        }
        public override void DrawLine(Point2d sp, Point2d ep) { Segment(T(sp), T(ep)); }
        public override void DrawLine(Point3d sp, Point3d ep) { Segment(T(sp), T(ep)); }
        public override void DrawLine(double x1, double y1, double x2, double y2) { DrawLine(new Point2d(x1, y1), new Point2d(x2, y2)); }

        public override void DrawString(string text, Point3d pt, double h, double angle, double xscale, int align)
        {
            DrawMString(text == null ? null : text.Replace('\n', ' '), pt, h, angle, xscale, align);
        }
        public override void DrawMString(string text, Point3d pt, double h, double angle, double xscale, int align)
        {
            if (string.IsNullOrEmpty(text)) return;
            // Push/Pop brackets the translation and rotation, so each glyph drawn through DrawGO
            // lands at pt with the text angle and the caller's matrix is restored afterwards.
            PushMatrix();
            Translated(pt);
            Rotated(Vector3d.ZAxis, angle);
            GlyphTable.Layout(text, h, xscale, align, (g, at) => g.DrawGO(this, at, h, xscale));
            PopMatrix();
        }

        public override void DrawPolyline(IList<PolyPoint> ps, double wide, bool close) { DrawPolylineW(this, ps, wide, close); }
        public override void DrawPolyline(IList<Point2d> ps, double wide, bool close)
        {
            if (ps == null || ps.Count < 2) return;
            // A closed list adds the wrap-around piece: three points give pieces 0-1 and 1-2 when
            // open, plus 2-0 when closed.
            int n = close ? ps.Count : ps.Count - 1;
            for (int i = 0; i < n; i++) DrawLine(ps[i], ps[(i + 1) % ps.Count], wide, wide);
        }
        public override void DrawPolyline(IList<Point2d> ps, bool close) { DrawPolyline(ps, 0, close); }
        public override void DrawPolyline(IList<Point3d> ps, bool close)
        {
            if (ps == null || ps.Count < 2) return;
            int n = close ? ps.Count : ps.Count - 1;
            for (int i = 0; i < n; i++) DrawLine(ps[i], ps[(i + 1) % ps.Count]);
        }
        public override void FillPolyline(IList<Point2d> ps)
        {
            if (ps == null || ps.Count < 3) return;
            var d = new Point2d[ps.Count];
            for (int i = 0; i < d.Length; i++) d[i] = T(ps[i]);
            Fill(d);
        }
        public override void FillPolyline(IList<Point2d> ps, int type, double zoom) { FillPolyline(ps); }
        public override void FillPolyline(IList<PolyPoint> ps, int type, double zoom)
        {
            if (ps == null || ps.Count < 2) return;
            var pts = new List<Point2d>();
            for (int i = 0; i < ps.Count; i++)
            {
                PolyPoint a = ps[i], b = ps[(i + 1) % ps.Count];
                // Each vertex's bulge C shapes the piece to the next vertex, with the last
                // wrapping to the first. A straight piece is split with 2 as the count and an arc
                // with PINHUA * 2. The last point of every piece is dropped because it repeats the
                // next piece's first.
                Point2d[] piece = Arc2d.AnalysisArc(a.Point(), b.Point(), a.C, a.C == 0 ? 2 : PINHUA * 2);
                for (int k = 0; k < piece.Length - 1; k++) pts.Add(piece[k]);
            }
            FillPolyline(pts);
        }

        static Point2d[] Ring(Point2d c, double r, double a0, double sweep)
        {
            // A quarter turn gets PINHUA pieces, rounded up and never fewer than two. A full turn
            // therefore gives 4 × PINHUA pieces and n + 1 points, the last at angle a0 + sweep.
            int n = Math.Max(2, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 2) * PINHUA));
            var pts = new Point2d[n + 1];
            for (int i = 0; i <= n; i++) pts[i] = c + new Vector2d(a0 + sweep * i / n) * r;
            return pts;
        }
        public override void DrawCircle(Point3d center, double r) { DrawPolyline(Ring(center.To2d(), r, 0, 2 * Math.PI), false); }
        public override void FillCircle(Point3d center, double r) { FillPolyline(Ring(center.To2d(), r, 0, 2 * Math.PI)); }
        public override void DrawArc(Point3d center, double r, double startangle, double endangle, double wide = 1)
        {
            double sweep = Arc2d.NormalizeAngle(endangle - startangle);
            // A zero sweep after normalizing draws the whole circle instead of nothing.
            if (sweep == 0) sweep = 2 * Math.PI;
            float w = PenWeight;
            // The arc's width is visible through PenWeight only for the length of this call, for
            // subclasses that draw with it. The pieces themselves go out as thin lines.
            PenWeight = (float)wide;
            DrawPolyline(Ring(center.To2d(), r, startangle, sweep), false);
            PenWeight = w;
        }
        public override void DrawArc(Point2d sp, Point2d ep, double tu, double wide)
        {
            Point2d[] pts = Arc2d.AnalysisArc(sp, ep, tu, PINHUA * 2);
            if (wide > 0) DrawPolyline(pts, wide, false);
            else DrawPolyline(pts, false);
        }
        public override void DrawArc(Point2d sp, Point2d ep, double tu) { DrawArc(sp, ep, tu, 0); }
        /// <summary>Seen from above: the outline of the cylinder or cone between the two axis ends.</summary>
        public override void DrawCylinder(Point3d sp, Point3d ep, double sr, double er)
        {
            Point2d a = sp.To2d(), b = ep.To2d();
            // An axis seen end-on in plan shows as a circle of the larger radius.
            if (a == b) { DrawCircle(sp, Math.Max(sr, er)); return; }
            Vector2d n = (b - a).Normal().Rotate90();
            DrawPolyline(new[] { a + n * sr, b + n * er, b - n * er, a - n * sr }, true);
        }
        public override void DrawPolygon(Polygon ps, int mod) { if (ps != null) DrawPolyline(ps, true); }
        public override void DrawPolygonList(PolygonList ps, int mod) { for (int i = 0; i < ps.Count; i++) DrawPolygon(ps[i], mod); }
    }
}
