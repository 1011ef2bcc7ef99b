using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grand;
using Forming.SHX;

namespace Forming
{
    /// <summary>
    /// What a Figure draws on: the screen (GMonitor), a pick test (MonitorPick), a snap search
    /// (PlotCatch) or a bounds sum (MonitorBound). Coordinates are world units, angles radians.
    /// </summary>
    public abstract class Monitor
    {
        public Color mColor = Color.White;
        /// <summary>The visible world box; infinite lines are clipped to it.</summary>
        public Boundf mViewBound = Boundf.Infinity();
        /// <summary>Width of the last text laid out by DrawText, in world units.</summary>
        public static float TextWidth;
        private uint mMode;

        /// <summary>The set mode bits among m.</summary>
        public uint GetMode(uint m) { return mMode & m; }
        /// <summary>Flips the bits m: callers call it once before and once after a part drawn in that mode.</summary>
        public void SetMode(uint m) { mMode ^= m; }

        /// <summary>The edit field that the figure's next drawing belongs to.</summary>
        protected string mEdit;
        public virtual void SetEdit(string v) { mEdit = v; }
        public virtual void SetColor(Color color) { mColor = color; }
        public abstract void DrawLine(float x1, float y1, float x2, float y2);
        public abstract void DrawLine(Pointf sp, Pointf ep);
        /// <summary>The unbounded line through sp along n.</summary>
        public abstract void DrawLine(Pointf sp, Vectorf n);
        public abstract void DrawPath(GraphicsPath path);
        /// <summary>Text of height size at pt, turned clockwise by angle; alignment bits 1/2 centre/right, 4/8 middle/top.</summary>
        public abstract void DrawText(string text, Pointf pt, float size, float angle = 0, int alignment = 0, float xscale = 1f);
        /// <summary>Upright text whose size is in screen pixels.</summary>
        public abstract void DrawText2(string text, Pointf pt, float size, int alignment = 0);
        public abstract void DrawPolyline(IList<VertexF> pts, float w, bool closed);
        public abstract void DrawPolyline(IList<Pointf> pts, float w, bool closed = false);
        public abstract void DrawArc(Arcf arc);
        public abstract void DrawArc(Pointf sp, Pointf ep, float bulge);
        public abstract void FillCircle(Pointf pt, float r);
        /// <summary>The outline of a bar along pts with hooks swg/ewg at its ends (Around2).</summary>
        public abstract void Around(IList<VertexF> pts, int swg, int ewg, float r, float w);

        /// <summary>
        /// The four corners of the text box as DrawText lays it out (SHX rows, 0.2·size apart),
        /// or null for empty text. Sets TextWidth.
        /// </summary>
        protected static Pointf[] TextCorners(string text, Pointf pt, float size, float angle, int alignment, float xscale, out WORDROW[] rows, out MatrixF m)
        {
            m = TextMatrix(pt, angle, xscale);
            rows = TextType.InsideTextType == null ? null : TextType.InsideTextType.GetWORDS(text, size);
            if (rows == null || rows.Length == 0) return null;
            float tall = size * rows.Length + 0.2f * size * (rows.Length - 1), wide = 0;
            foreach (WORDROW r in rows) wide = Math.Max(wide, r.Width);
            TextWidth = wide * xscale;
            float wy = (alignment & 4) > 0 ? -tall / 2 : (alignment & 8) > 0 ? -tall : 0;
            float wx = (alignment & 1) > 0 ? -wide / 2 : (alignment & 2) > 0 ? -wide : 0;
            return new Pointf[] { m * new Pointf(wx, wy), m * new Pointf(wx + wide, wy), m * new Pointf(wx + wide, wy + tall), m * new Pointf(wx, wy + tall) };
        }

        /// <summary>Text space to world, as MonitorPick uses it.</summary>
        protected static MatrixF TextMatrix(Pointf pt, float angle, float xscale)
        {
            return MatrixF.Rotation(-angle) * MatrixF.Scale(xscale, 1f) * MatrixF.Translation(pt.X, pt.Y);
        }

        /// <summary>
        /// A dimension along dir measuring p1 to p2, its line through dimPt: extension lines,
        /// dimension line, end marks and text (the measured length when text is null or empty).
        /// </summary>
        public static void DimRotated(Monitor g, DimensionStyle ds, Vectorf dir, Pointf p1, Pointf p2, Pointf dimPt, string text = null)
        {
            Vectorf d = dir.Normal();
            Pointf d1 = dimPt + d * (d * (p1 - dimPt)), d2 = dimPt + d * (d * (p2 - dimPt));
            g.SetColor(ds.ExtensionLineColor);
            foreach (Pointf[] e in new[] { new[] { p1, d1 }, new[] { p2, d2 } })
            {
                Vectorf v = e[1] - e[0];
                float len = v.Length();
                if (len < 1e-6f) continue;
                v = v / len;
                Pointf s = ds.LineLen > 0 ? e[1] - v * ds.LineLen : e[0] + v * ds.StartOff;
                g.DrawLine(s, e[1] + v * ds.BorderLen);
            }
            g.SetColor(ds.DimensionLineColor);
            g.DrawLine(d1, d2);
            Vectorf along = d2 - d1;
            if (along.LengthSqrd() > 0) along = along.Normal(); else along = d;
            DimArrow(g, ds, d1, -along);
            DimArrow(g, ds, d2, along);
            if (string.IsNullOrEmpty(text)) text = Math.Round((d2 - d1).Length()).ToString();
            // The text sits on the side of the dimension line away from the measured points.
            Vectorf n = d.R90;
            if (n * (p1 - d1) > 0 || n * (p2 - d2) > 0) n = -n;
            float angle = -d.Angle();
            if (d.X < -1e-6f || (Math.Abs(d.X) <= 1e-6f && d.Y < 0)) angle += (float)Math.PI;
            g.SetColor(ds.TextColor);
            g.DrawText(text, d1.Middle(d2) + n * (ds.TextOff + ds.TextHeight / 2), ds.TextHeight, angle, 5, ds.XScale);
        }

        /// <summary>An end mark at p, pointing out along v.</summary>
        private static void DimArrow(Monitor g, DimensionStyle ds, Pointf p, Vectorf v)
        {
            float s = ds.ArrowSize;
            switch (ds.ArrowType)
            {
                case ArrowType.FilledArrow:
                case ArrowType.OpenArrow:
                    Pointf b = p - v * s;
                    Pointf[] tri = { p, b + v.R90 * (s / 6), b - v.R90 * (s / 6) };
                    if (ds.ArrowType == ArrowType.OpenArrow) g.DrawPolyline(tri, 1, true);
                    else g.DrawPolyline(new List<VertexF> { new VertexF(tri[0], 0), new VertexF(tri[1], 0), new VertexF(tri[2], 0) }, s / 3, true);
                    break;
                case ArrowType.Origin:
                case ArrowType.DimensionOrigin:
                case ArrowType.Conch:
                    g.FillCircle(p, s / 4);
                    break;
                case ArrowType.DotSmallBlank:
                    g.DrawArc(new Arcf(p, s / 4, 0, (float)(2 * Math.PI)));
                    break;
                default:
                    // Ticks: a slash at 45° across the end point, shorter for the small kinds.
                    float h = (ds.ArrowType == ArrowType.SmallTick || ds.ArrowType == ArrowType.小斜线) ? s / 4 : s / 2;
                    Vectorf t = (v + v.R90).Normal() * h;
                    g.DrawLine(p - t, p + t);
                    break;
            }
        }

        /// <summary>A picture of the figures fitted into width × height pixels on a black ground.</summary>
        public static Bitmap Photograph(IList<Figure> fs, int width, int height)
        {
            MonitorBound mb = new MonitorBound();
            foreach (Figure f in fs) if (f != null && f.Visible) f.I_Draw(mb);
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics gr = Graphics.FromImage(bmp))
            using (GMonitor gm = new GMonitor())
            {
                gm.Fit(mb.Box, width, height);
                gm.BeginDraw(gr);
                gm.Clear(Color.Black);
                foreach (Figure f in fs)
                {
                    if (f == null || !f.Visible) continue;
                    gm.SetColor(f.Color);
                    f.I_Draw(gm);
                }
                gm.EndDraw();
            }
            return bmp;
        }
    }

    /// <summary>A Monitor that draws nothing and sums the world box of all it is given (less what is drawn in SceneMode.IdentityPV).</summary>
    public class MonitorBound : Monitor
    {
        public Boundf Box = Boundf.Infinity();

        private void Add(Pointf p) { if (GetMode(SceneMode.IdentityPV) == 0) Box.Add(p); }
        private void Update(Boundf b) { if (GetMode(SceneMode.IdentityPV) == 0) Box.Update(b); }

        public override void DrawLine(float x1, float y1, float x2, float y2) { Add(new Pointf(x1, y1)); Add(new Pointf(x2, y2)); }
        public override void DrawLine(Pointf sp, Pointf ep) { Add(sp); Add(ep); }
        /// <summary>An unbounded line adds only its base point.</summary>
        public override void DrawLine(Pointf sp, Vectorf n) { Add(sp); }
        public override void DrawPath(GraphicsPath path)
        {
            RectangleF r = path.GetBounds();
            Add(new Pointf(r.Left, r.Top)); Add(new Pointf(r.Right, r.Bottom));
        }
        public override void DrawText(string text, Pointf pt, float size, float angle = 0, int alignment = 0, float xscale = 1f)
        {
            WORDROW[] rows; MatrixF m;
            Pointf[] q = TextCorners(text, pt, size, angle, alignment, xscale, out rows, out m);
            if (q == null) return;
            foreach (Pointf p in q) Add(p);
        }
        /// <summary>Screen-sized text has no world size: only its point counts.</summary>
        public override void DrawText2(string text, Pointf pt, float size, int alignment = 0) { Add(pt); }
        public override void DrawPolyline(IList<VertexF> pts, float w, bool closed)
        {
            for (int i = 0; i < pts.Count; i++)
            {
                Add(pts[i].Point);
                bool last = i == pts.Count - 1;
                if (pts[i].Bulge != 0 && (!last || closed)) DrawArc(pts[i].Point, pts[last ? 0 : i + 1].Point, pts[i].Bulge);
            }
        }
        public override void DrawPolyline(IList<Pointf> pts, float w, bool closed) { foreach (Pointf p in pts) Add(p); }
        public override void DrawArc(Arcf arc) { Update(arc.GetBound()); }
        public override void DrawArc(Pointf sp, Pointf ep, float bulge) { Update(new Arcf(sp, ep, bulge).GetBound()); }
        public override void FillCircle(Pointf pt, float r) { Update(new Boundf(pt, r)); }
        public override void Around(IList<VertexF> pts, int swg, int ewg, float r, float w)
        {
            Boundf b = new Around2(pts, swg, ewg, r).GetBound();
            if (!b.IsEmpty) Update(b);
        }
    }
}
