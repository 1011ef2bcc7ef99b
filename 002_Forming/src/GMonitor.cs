/*
 * Draws figures on a GDI+ surface through an affine view transform that maps world coordinates, Y
 * up, to pixels, and converts points between the two spaces. BeginDraw hands it the Graphics and
 * applies the transform. Every draw call then renders in world units on that Graphics until
 * EndDraw drops it. Pen widths are given in pixels and divided by Zoom, texts are built as glyph
 * paths and filled, and polylines with bulges become GraphicsPaths of lines and arcs. Setting
 * Transform while drawing updates the live Graphics at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grand;
using Forming.SHX;

namespace Forming
{
    /// <summary>
    /// The screen Monitor: draws with GDI+ through the view transform (world, Y up, to pixels).
    /// Pen widths are in pixels. Selected figures (isSeleMode 1) are drawn dashed, focused ones (2) thicker.
    /// </summary>
    public class GMonitor : Monitor, IDisposable
    {
        /// <summary>
        /// Set by BeginDraw and cleared by EndDraw and Dispose; the draw methods use it without a
        /// null check, so they need BeginDraw first.
        /// </summary>
        public Graphics mGraphics;
        public int isSeleMode;
        /// <summary>
        /// Until Fit or a set, only Y is flipped with no offset, so the world origin sits at the
        /// top-left pixel and positive world Y lies above the visible area.
        /// </summary>
        private MatrixF mTransform = MatrixF.Scale(1f, -1f);

        public MatrixF Transform
        {
            get { return mTransform; }
            // Outside BeginDraw/EndDraw the value is only stored, and BeginDraw applies it later.
            set { mTransform = value; if (mGraphics != null) mGraphics.Transform = ToMatrix(value); }
        }

        /// <summary>Pixels per world unit.</summary>
        public float Zoom { get { return (float)Math.Sqrt(Math.Abs(mTransform.M11 * mTransform.M22 - mTransform.M12 * mTransform.M21)); } }

        /// <summary>The world point under pixel p.</summary>
        public Pointf GetPoint(Point p)
        {
            // Inverts the affine map: the offset is removed, then the 2×2 part is undone by
            // cofactors over the determinant. E.g. scale 2 with Y flipped and offset (100,50):
            // pixel (110,30) gives x=10, y=-20 and det=-4, so the world point is (5,10).
            MatrixF m = mTransform;
            float det = m.M11 * m.M22 - m.M12 * m.M21;
            float x = p.X - m.DX, y = p.Y - m.DY;
            return new Pointf((x * m.M22 - y * m.M21) / det, (y * m.M11 - x * m.M12) / det);
        }

        /// <summary>The pixel of world point p.</summary>
        public Point GetFromPoint(Pointf p)
        {
            Pointf s = mTransform * p;
            // Math.Round rounds halves to even, so 2.5 becomes pixel 2 and 3.5 becomes 4.
            return new Point((int)Math.Round(s.X), (int)Math.Round(s.Y));
        }

        /// <summary>Sets the transform so box fills width × height pixels, centred.</summary>
        public void Fit(Boundf box, int width, int height)
        {
            if (box.IsEmpty) return;
            // The smaller axis scale wins so the whole box fits. The 1e-6 floor keeps a zero-width
            // or zero-height box from dividing by zero. E.g. a 100×50 box in 200×200 pixels gives
            // z = min(2, 4) = 2.
            float z = Math.Min(width / Math.Max(box.Width, 1e-6f), height / Math.Max(box.Height, 1e-6f));
            Pointf c = box.CorePoint;
            // Applied left to right: the box centre moves to the origin, is scaled with Y flipped,
            // then moved to the pixel centre; in the example above the box spans x 0–200 and y
            // 50–150.
            Transform = MatrixF.Translation(-c.X, -c.Y) * MatrixF.Scale(z, -z) * MatrixF.Translation(width / 2f, height / 2f);
        }

        public void BeginDraw(Graphics g)
        {
            mGraphics = g;
            g.Transform = ToMatrix(mTransform);
            g.SmoothingMode = SmoothingMode.AntiAlias;
        }

        /// <summary>
        /// Only drops the reference; the Graphics stays with the caller that passed it to
        /// BeginDraw, and Dispose does the same.
        /// </summary>
        public void EndDraw() { mGraphics = null; }

        public void Clear(Color c) { mGraphics.Clear(c); }

        public void Dispose() { mGraphics = null; }

        /// <summary>
        /// Copies the six elements in the same order, so MatrixF and the GDI+ Matrix share one
        /// layout.
        /// </summary>
        private static Matrix ToMatrix(MatrixF m) { return new Matrix(m.M11, m.M12, m.M21, m.M22, m.DX, m.DY); }

        private Pen NewPen(float w)
        {
            // A focused figure's width grows by one pixel before conversion. Wider pens are
            // divided by Zoom because GDI+ scales pen width with the transform: 3 pixels at Zoom 2
            // becomes 1.5 world units, which is drawn 3 pixels wide.
            if (isSeleMode == 2) w += 1;
            // A pixel width through the world transform; 0 draws one pixel at any zoom.
            Pen pen = new Pen(mColor, w <= 1 ? 0 : w / Zoom);
            if (isSeleMode == 1) pen.DashStyle = DashStyle.Dash;
            return pen;
        }

        public override void DrawLine(float x1, float y1, float x2, float y2)
        {
            using (Pen pen = NewPen(1)) mGraphics.DrawLine(pen, x1, y1, x2, y2);
        }

        public override void DrawLine(Pointf sp, Pointf ep) { DrawLine(sp.X, sp.Y, ep.X, ep.Y); }

        public override void DrawLine(Pointf sp, Vectorf n)
        {
            // The infinite line through sp along n is cut to the view bound; when Intersect
            // returns null, nothing is drawn.
            Pointf[] pts = mViewBound.Intersect(sp, n);
            if (pts != null) DrawLine(pts[0], pts[1]);
        }

        public override void DrawPath(GraphicsPath path)
        {
            using (Pen pen = NewPen(1)) mGraphics.DrawPath(pen, path);
        }

        public override void DrawText(string text, Pointf pt, float size, float angle = 0, int alignment = 0, float xscale = 1f)
        {
            WORDROW[] rows; MatrixF m;
            Pointf[] q = TextCorners(text, pt, size, angle, alignment, xscale, out rows, out m);
            if (q == null) return;
            // Laid out with Y down (as GDI+ draws glyphs), then flipped into text space.
            using (GraphicsPath path = TextPath(rows, size, alignment))
            {
                path.Transform(ToMatrix(MatrixF.Scale(1f, -1f) * m));
                // Glyphs are filled rather than stroked, so the text scales with the zoom like the
                // geometry.
                using (SolidBrush b = new SolidBrush(mColor)) mGraphics.FillPath(b, path);
            }
        }

        public override void DrawText2(string text, Pointf pt, float size, int alignment = 0)
        {
            // Without a text type nothing is drawn. Here size is in pixels, because the fill
            // happens with the transform reset.
            WORDROW[] rows = TextType.InsideTextType == null ? null : TextType.InsideTextType.GetWORDS(text, size);
            if (rows == null || rows.Length == 0) return;
            Point s = GetFromPoint(pt);
            using (GraphicsPath path = TextPath(rows, size, alignment))
            using (SolidBrush b = new SolidBrush(mColor))
            {
                // The layout is already Y down, as the screen is.
                path.Transform(new Matrix(1, 0, 0, 1, s.X, s.Y));
                // The world transform is saved, then reset so the pixel-anchored path draws
                // unscaled, then restored so later calls draw in world units again.
                Matrix keep = mGraphics.Transform;
                mGraphics.ResetTransform();
                mGraphics.FillPath(b, path);
                mGraphics.Transform = keep;
            }
        }

        /// <summary>The glyphs of rows, each character in its SHX cell, in text space with Y down.</summary>
        private static GraphicsPath TextPath(WORDROW[] rows, float size, int alignment)
        {
            // Rows are size tall and separated by a fifth of size, so two rows of 10 give pad 2
            // and tall 22.
            float pad = 0.2f * size, tall = size * rows.Length + pad * (rows.Length - 1);
            // Bit 4 centres the block on the anchor (top 11), bit 8 hangs it below (top 0), and
            // otherwise it sits above (top 22); bit 4 wins when both are set.
            float top = (alignment & 4) > 0 ? tall / 2 : (alignment & 8) > 0 ? 0 : tall;
            GraphicsPath path = new GraphicsPath();
            StringFormat sf = StringFormat.GenericTypographic;
            foreach (WORDROW r in rows)
            {
                // Bit 1 centres each row on the anchor and bit 2 right-aligns it, with bit 1
                // winning; otherwise rows start at the anchor.
                float x = (alignment & 1) > 0 ? -r.Width / 2 : (alignment & 2) > 0 ? -r.Width : 0;
                foreach (char c in r.Text)
                {
                    // Each character is added alone and advanced by its SHX width, so spacing
                    // matches the row width rather than GDI+ metrics. Style 0 is regular, and the
                    // typographic format adds no padding.
                    path.AddString(c.ToString(), FontFamily.GenericSansSerif, 0, size, new PointF(x, -top), sf);
                    x += TextType.InsideTextType.CharWidth(c, size);
                }
                top -= size + pad;
            }
            return path;
        }

        public override void DrawPolyline(IList<VertexF> pts, float w, bool closed)
        {
            if (pts.Count < 2) return;
            using (GraphicsPath path = new GraphicsPath())
            {
                // A closed polyline adds the wrap segment from the last vertex back to the first
                // through the modulo, so three vertices give segments 0-1, 1-2 and 2-0.
                int count = closed ? pts.Count : pts.Count - 1;
                for (int i = 0; i < count; i++)
                {
                    VertexF a = pts[i], b = pts[(i + 1) % pts.Count];
                    // A zero bulge is a straight segment; otherwise the arc built from the bulge
                    // is added, end to start when the bulge is negative.
                    if (a.Bulge == 0) path.AddLine((PointF)a.Point, (PointF)b.Point);
                    else AddArc(path, new Arcf(a.Point, b.Point, a.Bulge), a.Bulge < 0);
                }
                if (closed) path.CloseFigure();
                using (Pen pen = NewPen(w)) mGraphics.DrawPath(pen, path);
            }
        }

        public override void DrawPolyline(IList<Pointf> pts, float w, bool closed)
        {
            if (pts.Count < 2) return;
            PointF[] ps = new PointF[pts.Count];
            for (int i = 0; i < ps.Length; i++) ps[i] = pts[i];
            using (Pen pen = NewPen(w))
            {
                if (closed) mGraphics.DrawPolygon(pen, ps);
                else mGraphics.DrawLines(pen, ps);
            }
        }

        /// <summary>Adds arc to path, run backwards (end to start) when reverse.</summary>
        private static void AddArc(GraphicsPath path, Arcf arc, bool reverse)
        {
            // A non-positive radius adds nothing, which DrawArc detects through PointCount.
            if (arc.Radius <= 0) return;
            RectangleF r = new RectangleF(arc.Center.X - arc.Radius, arc.Center.Y - arc.Radius, arc.Radius * 2, arc.Radius * 2);
            // GDI+ measures arc angles clockwise in y-down space, and the flipped view transform
            // turns that into counterclockwise world angles, so start angle and sweep keep their
            // world sense.
            float sweep = MathUtil.TODU(arc.TotalAngle);
            if (reverse) path.AddArc(r, MathUtil.TODU(arc.EAngle), -sweep);
            else path.AddArc(r, MathUtil.TODU(arc.SAngle), sweep);
        }

        public override void DrawArc(Arcf arc)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                AddArc(path, arc, false);
                if (path.PointCount > 0) DrawPath(path);
            }
        }

        public override void DrawArc(Pointf sp, Pointf ep, float bulge) { DrawArc(new Arcf(sp, ep, bulge)); }

        public override void FillCircle(Pointf pt, float r)
        {
            // Unlike pen widths, r is in world units, so the dot grows with the zoom.
            using (SolidBrush b = new SolidBrush(mColor)) mGraphics.FillEllipse(b, pt.X - r, pt.Y - r, r * 2, r * 2);
        }

        /// <summary>The bar outline (Around2 at offset r) drawn w pixels wide.</summary>
        public override void Around(IList<VertexF> pts, int swg, int ewg, float r, float w)
        {
            // GetPath can return null, and then nothing is drawn; the path is disposed only after
            // that check.
            GraphicsPath path = new Around2(pts, swg, ewg, r).GetPath();
            if (path == null) return;
            using (path)
            using (Pen pen = NewPen(w)) mGraphics.DrawPath(pen, path);
        }
    }
}
