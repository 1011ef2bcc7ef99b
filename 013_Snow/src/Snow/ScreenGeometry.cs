using System.Collections.Generic;
using System.Drawing;
using Grand;

namespace Snow
{
    /// <summary>
    /// The screen Geometry: draws through GDI+ onto a Graphics. view maps drawing coordinates
    /// to pixels (Y flipped for a window); the context's Zoom is drawing units per pixel, which
    /// turns line widths into pens. While it lives, GlApi.GlImmediate draws into it.
    /// </summary>
    public class ScreenGeometry : GraphicsBase
    {
        readonly Graphics graphics;

        public ScreenGeometry(Graphics g, Matrax3d view, DrawingContext.RenderContext context, Dictionary<string, DimType> dims)
            : base(context, dims)
        {
            graphics = g;
            WorldMatrix = view;
            GlApi.GlImmediate.Target = this;
        }

        /// <summary>
        /// The view that shows region (drawing units) in a width × height pixel window, Y up, with
        /// equal scale both ways; zoom gets drawing units per pixel.
        /// </summary>
        public static Matrax3d FitView(Bound2d region, int width, int height, out double zoom)
        {
            zoom = System.Math.Max(region.Width / width, region.Height / height);
            if (zoom <= 0) zoom = 1;
            Point2d c = region.Core;
            return Matrax3d.CreateTranslated(new Vector3d(width / 2.0, height / 2.0, 0))
                * Matrax3d.CreateScaled(1 / zoom, -1 / zoom, 1)
                * Matrax3d.CreateTranslated(new Vector3d(-c.X, -c.Y, 0));
        }

        protected override void Segment(Point2d a, Point2d b)
        {
            if ((Mode & GMode.NotVisual) != 0) return;
            using (var pen = new Pen(CurrentColor, PenWeight))
                graphics.DrawLine(pen, (float)a.X, (float)a.Y, (float)b.X, (float)b.Y);
        }

        protected override void Fill(IList<Point2d> poly)
        {
            if ((Mode & GMode.NotVisual) != 0 || poly.Count < 3) return;
            var ps = new PointF[poly.Count];
            for (int i = 0; i < ps.Length; i++) ps[i] = new PointF((float)poly[i].X, (float)poly[i].Y);
            using (var brush = new SolidBrush(CurrentColor)) graphics.FillPolygon(brush, ps);
        }
    }
}
