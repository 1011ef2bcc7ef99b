using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Grand
{
    /// <summary>
    /// A picture built from GDI+ paths. Every drawing call is mapped through the current matrix
    /// (Translate, Scale, Rotate, PushMatrix/PopMatrix) and kept in image coordinates, so Width and
    /// Height are the extent of what has been drawn. Draw copies the picture into another image
    /// under that image's matrix; ToBitmap renders it.
    /// </summary>
    public class EImage
    {
        class Item
        {
            internal GraphicsPath Path;
            internal Color Color;
            internal float Width;
            internal bool Fill;
        }

        readonly List<Item> mItems = new List<Item>();
        readonly Stack<Matrix> mStack = new Stack<Matrix>();
        Matrix mMatrix = new Matrix();
        Color mColor = Color.Black;
        float mLineWidth = 1f;

        /// <summary>The drawn extent in image units; empty images give an empty rectangle.</summary>
        RectangleF Bounds
        {
            get
            {
                RectangleF r = RectangleF.Empty;
                bool first = true;
                foreach (Item it in mItems)
                {
                    RectangleF b = it.Path.GetBounds();
                    if (it.Fill == false && it.Width > 1f) { b.Inflate(it.Width / 2f, it.Width / 2f); }
                    r = first ? b : RectangleF.Union(r, b);
                    first = false;
                }
                return r;
            }
        }

        public float Width { get { return Bounds.Width; } }
        public float Height { get { return Bounds.Height; } }

        public void SetColor(Color c) { mColor = c; }

        /// <summary>Pen width in output pixels: not changed by Scale.</summary>
        public void LineWidth(float w) { mLineWidth = w; }

        public void Translate(float dx, float dy) { mMatrix.Translate(dx, dy); }
        public void Scale(float sx, float sy) { mMatrix.Scale(sx, sy); }
        /// <summary>Turns later drawing by ang radians (counter-clockwise in model axes).</summary>
        public void Rotate(float ang) { mMatrix.Rotate((float)(ang * 180.0 / Math.PI)); }

        public void PushMatrix() { mStack.Push(mMatrix.Clone()); }
        public void PopMatrix() { if (mStack.Count > 0) { mMatrix = mStack.Pop(); } }

        void Add(GraphicsPath path, bool fill)
        {
            path.Transform(mMatrix);
            mItems.Add(new Item { Path = path, Color = mColor, Width = mLineWidth, Fill = fill });
        }

        public void DrawLine(float x1, float y1, float x2, float y2)
        {
            GraphicsPath p = new GraphicsPath();
            p.AddLine(x1, y1, x2, y2);
            Add(p, false);
        }

        /// <summary>
        /// A polyline; bulges[i] bends the piece from point i to the next (tan of a quarter of its
        /// angle, as in AutoCAD). closed joins the last point back to the first.
        /// </summary>
        public void DrawLines(IList<Pointf> pts, IList<float> bulges, bool closed)
        {
            if (pts.Count < 2) { return; }
            GraphicsPath p = new GraphicsPath();
            int n = closed ? pts.Count : pts.Count - 1;
            for (int i = 0; i < n; i++)
            {
                Pointf a = pts[i], b = pts[(i + 1) % pts.Count];
                float bulge = bulges != null && i < bulges.Count ? bulges[i] : 0f;
                if (Math.Abs(bulge) < 1e-6f || a == b) { p.AddLine(a.X, a.Y, b.X, b.Y); continue; }
                Arcf arc = new Arcf(a, b, bulge);
                float sweep = arc.TotalAngle;
                float start = bulge > 0 ? arc.SAngle : arc.EAngle;
                if (bulge < 0) { sweep = -sweep; }
                p.AddArc(arc.Center.X - arc.Radius, arc.Center.Y - arc.Radius, 2 * arc.Radius, 2 * arc.Radius,
                    (float)(start * 180 / Math.PI), (float)(sweep * 180 / Math.PI));
            }
            if (closed) { p.CloseFigure(); }
            Add(p, false);
        }

        /// <summary>A circle of radius r, or with sides ≥ 3 the regular polygon of that many sides inside it.</summary>
        public void DrawCircle(Pointf c, float r, int sides)
        {
            GraphicsPath p = new GraphicsPath();
            if (sides < 3) { p.AddEllipse(c.X - r, c.Y - r, 2 * r, 2 * r); }
            else
            {
                PointF[] ps = new PointF[sides];
                for (int i = 0; i < sides; i++)
                {
                    double a = Math.PI / 2 + 2 * Math.PI * i / sides;
                    ps[i] = new PointF((float)(c.X + r * Math.Cos(a)), (float)(c.Y + r * Math.Sin(a)));
                }
                p.AddPolygon(ps);
            }
            Add(p, false);
        }

        public void FillCircle(Pointf c, float r)
        {
            GraphicsPath p = new GraphicsPath();
            p.AddEllipse(c.X - r, c.Y - r, 2 * r, 2 * r);
            Add(p, true);
        }

        /// <summary>Outlines the path; the caller keeps (and may dispose) its own path.</summary>
        public void DrawPath(GraphicsPath path) { Add((GraphicsPath)path.Clone(), false); }

        /// <summary>Copies this picture into e under e's current matrix.</summary>
        public void Draw(EImage e)
        {
            foreach (Item it in mItems)
            {
                GraphicsPath p = (GraphicsPath)it.Path.Clone();
                p.Transform(e.mMatrix);
                e.mItems.Add(new Item { Path = p, Color = it.Color, Width = it.Width, Fill = it.Fill });
            }
        }

        /// <summary>Renders the picture on a white bitmap with margin pixels round the drawn extent.</summary>
        public Bitmap ToBitmap(int margin)
        {
            RectangleF b = Bounds;
            Bitmap bmp = new Bitmap(Math.Max(1, (int)Math.Ceiling(b.Width) + 2 * margin), Math.Max(1, (int)Math.Ceiling(b.Height) + 2 * margin));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TranslateTransform(margin - b.X, margin - b.Y);
                foreach (Item it in mItems)
                {
                    if (it.Fill) { using (Brush br = new SolidBrush(it.Color)) { g.FillPath(br, it.Path); } }
                    else { using (Pen pen = new Pen(it.Color, it.Width)) { g.DrawPath(pen, it.Path); } }
                }
            }
            return bmp;
        }
    }
}
