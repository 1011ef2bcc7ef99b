using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grand;

namespace Snow
{
    /// <summary>
    /// The outline of one character, taken from the system sans-serif font and flattened to
    /// closed contours. Units are text heights: 1 is the height of a capital letter, the baseline
    /// is y = 0 and the character starts at x = 0.
    /// </summary>
    public class Glyph
    {
        public char GData;
        readonly Point2d[][] contours;
        readonly double advance;

        internal Glyph(char c, Point2d[][] contours, double advance)
        {
            GData = c;
            this.contours = contours;
            this.advance = advance;
        }

        /// <summary>The advance of this character at text height H and width factor xz.</summary>
        public double GetTextExtent(double H, double xz) { return GData == '\n' ? 0 : advance * H * xz; }

        /// <summary>Draws the outline with its origin at pt: through MoveTo/LineTo on an IDevice, else as closed polylines.</summary>
        public void DrawGO(Geometry g, Point2d pt, double H, double xz)
        {
            IDevice d = g as IDevice;
            foreach (Point2d[] pts in Contours(pt, H, xz))
            {
                if (d == null) { g.DrawPolyline(pts, true); continue; }
                d.MoveTo(pts[pts.Length - 1]);
                foreach (Point2d p in pts) d.LineTo(p);
            }
        }

        /// <summary>The contours placed with the glyph origin at pt.</summary>
        internal IEnumerable<Point2d[]> Contours(Point2d pt, double H, double xz)
        {
            foreach (Point2d[] c in contours)
            {
                var pts = new Point2d[c.Length];
                for (int i = 0; i < c.Length; i++) pts[i] = new Point2d(pt.X + c[i].X * H * xz, pt.Y + c[i].Y * H);
                yield return pts;
            }
        }
    }

    /// <summary>Glyphs by character, built once each.</summary>
    public static class GlyphTable
    {
        static readonly Dictionary<char, Glyph> table = new Dictionary<char, Glyph>();
        const float Em = 100f;
        static double capHeight, baseline;

        public static Glyph GetGlyphOutline(char c)
        {
            lock (table)
            {
                Glyph g;
                if (table.TryGetValue(c, out g)) return g;
                g = Build(c);
                table[c] = g;
                return g;
            }
        }

        static Glyph Build(char c)
        {
            FontFamily f = FontFamily.GenericSansSerif;
            if (capHeight == 0)
            {
                baseline = Em * f.GetCellAscent(FontStyle.Regular) / f.GetEmHeight(FontStyle.Regular);
                using (var h = new GraphicsPath())
                {
                    h.AddString("H", f, (int)FontStyle.Regular, Em, PointF.Empty, StringFormat.GenericTypographic);
                    capHeight = h.GetBounds().Height;
                }
            }
            if (c == '\n' || c == '\r') return new Glyph(c, new Point2d[0][], 0);
            var list = new List<Point2d[]>();
            double adv;
            using (var path = new GraphicsPath())
            using (var bmp = new Bitmap(1, 1))
            using (Graphics gr = Graphics.FromImage(bmp))
            using (var font = new Font(f, Em, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                string s = c.ToString();
                path.AddString(s, f, (int)FontStyle.Regular, Em, PointF.Empty, StringFormat.GenericTypographic);
                adv = c == ' ' ? Em / 3 : gr.MeasureString(s, font, PointF.Empty, StringFormat.GenericTypographic).Width;
                if (path.PointCount > 0)
                {
                    path.Flatten(null, 0.5f);
                    PointF[] pts = path.PathPoints;
                    byte[] types = path.PathTypes;
                    var cur = new List<Point2d>();
                    for (int i = 0; i < pts.Length; i++)
                    {
                        if ((types[i] & 7) == 0 && cur.Count > 0) { list.Add(cur.ToArray()); cur.Clear(); }
                        cur.Add(new Point2d(pts[i].X / capHeight, (baseline - pts[i].Y) / capHeight));
                    }
                    if (cur.Count > 0) list.Add(cur.ToArray());
                    adv = Math.Max(adv, path.GetBounds().Right);
                }
            }
            return new Glyph(c, list.ToArray(), adv / capHeight);
        }

        /// <summary>
        /// Lays text out around the origin: lines 1.2·h apart, each placed within the widest
        /// line by the horizontal code of align, the block placed by its vertical code (bottom:
        /// last baseline on the origin; middle: block centred; top: first line's top on it).
        /// Calls put for every character with its origin.
        /// </summary>
        internal static void Layout(string text, double h, double xscale, int align, Action<Glyph, Point2d> put)
        {
            string[] lines = text.Split('\n');
            var widths = new double[lines.Length];
            double mx = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                foreach (char c in lines[i]) widths[i] += GetGlyphOutline(c).GetTextExtent(h, xscale);
                mx = Math.Max(mx, widths[i]);
            }
            int x = align & 3, y = align >> 2 & 3;
            double block = h + (lines.Length - 1) * h * 1.2;
            double sy = y == 1 ? block * 0.5 - h : y == 2 ? -h : block - h;
            for (int i = 0; i < lines.Length; i++, sy -= h * 1.2)
            {
                double sx = x == 1 ? -mx * 0.5 + (mx - widths[i]) * 0.5 : x == 2 ? -widths[i] : 0;
                foreach (char c in lines[i])
                {
                    Glyph g = GetGlyphOutline(c);
                    put(g, new Point2d(sx, sy));
                    sx += g.GetTextExtent(h, xscale);
                }
            }
        }

        /// <summary>The width of the widest line of text at height h.</summary>
        internal static double Width(string text, double h, double xscale)
        {
            double mx = 0;
            if (text != null) Layout(text, h, xscale, 0, (g, p) => mx = Math.Max(mx, p.X + g.GetTextExtent(h, xscale)));
            return mx;
        }
    }
}

namespace Rain
{
    /// <summary>Text on an EImage, with the glyphs and alignment codes of Snow.Geometry.DrawString.</summary>
    public static class TextStyle
    {
        /// <summary>Draws text and returns its width (the widest line, along the text) in the image's units.</summary>
        public static double DrawString(EImage image, string text, Pointf pt, float h, float angle, float xscale, int align)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            image.PushMatrix();
            image.Translate(pt.X, pt.Y);
            image.Rotate(angle);
            Snow.GlyphTable.Layout(text, h, xscale, align, (g, at) =>
            {
                foreach (Point2d[] c in g.Contours(at, h, xscale))
                {
                    if (c.Length < 3) continue;
                    var ps = new PointF[c.Length];
                    for (int i = 0; i < c.Length; i++) ps[i] = new PointF((float)c[i].X, (float)c[i].Y);
                    using (var path = new GraphicsPath()) { path.AddPolygon(ps); image.DrawPath(path); }
                }
            });
            image.PopMatrix();
            return Snow.GlyphTable.Width(text, h, xscale);
        }
    }
}
