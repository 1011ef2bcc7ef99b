/*
 * Rubber-band previews drawn while points are being picked. Each jig keeps the point or points
 * already fixed and, given the current cursor point, draws the shape that would result. The caller
 * supplies the monitor to draw on. BoundsJig requires that monitor to be a GMonitor because it
 * paints through that monitor's Graphics directly.
 */
using System.Collections.Generic;
using Grand;
using System.Drawing;

namespace Forming
{
    public abstract class DrawJig
    {
        public abstract void WorldDraw(Pointf pt, Monitor g);
    }

    /// <summary>
    /// 跟踪直线
    /// </summary>
    public class RubberLineJig : DrawJig
    {
        internal Pointf mPoint;
        public RubberLineJig(Pointf pt) { mPoint = pt; }
        public override void WorldDraw(Pointf pt, Monitor g)
        {
            g.SetColor(Color.White);
            g.DrawLine(mPoint, pt);
        }
    }
    /// <summary>
    /// 跟踪矩形
    /// </summary>
    public class BoundsJig : DrawJig
    {
        public Pointf Point;
        public BoundsJig(Pointf pt) { Point = pt; }
        public override void WorldDraw(Pointf pt, Monitor monitor)
        {
            GMonitor gm = monitor as GMonitor;
            Graphics g = gm.mGraphics;
            Boundf b = new Boundf(Point, pt);
            // Dragging leftward from the anchor gives a translucent green fill, otherwise blue;
            // alpha 100 keeps the drawing underneath visible.
            Color c = (Point.X > pt.X) ? Color.FromArgb(100, 0, 255, 0) : Color.FromArgb(100, 0, 0, 255);
            SolidBrush brush = new SolidBrush(c);
            g.FillRectangle(brush, new RectangleF(b.X1, b.Y1, b.Width, b.Height));
            g.DrawRectangle(Pens.White, b.X1, b.Y1, b.Width, b.Height);
            brush.Dispose();
        }
    }

    /// <summary>
    /// Polyline跟踪
    /// </summary>
    public class PolyLineJig : DrawJig
    {
        /// <summary>
        /// The last entry is the rubber point that follows the cursor; all entries before it are
        /// fixed.
        /// </summary>
        internal List<Pointf> mPoints;
        /// <summary>
        /// Starts with the first point twice: one copy fixed, one as the rubber entry.
        /// </summary>
        public PolyLineJig(Pointf pt) { mPoints = new List<Pointf>() { pt, pt }; }
        public void Add(Pointf pt)
        {
            // Fixes the rubber entry at pt and appends a new rubber entry; e.g. from [A, A],
            // Add(B) gives [A, B, B].
            mPoints[mPoints.Count - 1] = pt;
            mPoints.Add(pt);
        }
        public override void WorldDraw(Pointf pt, Monitor g)
        {
            g.SetColor(Color.White);
            mPoints[mPoints.Count - 1] = pt;
            g.DrawPolyline(mPoints, 1, false);
        }
        public Pointf[] ToArray()
        {
            // Leaves out the trailing rubber entry, so [A, B, B] returns A and B.
            Pointf[] pts = new Pointf[mPoints.Count - 1];
            for (int i = 0; i < mPoints.Count - 1; i++) pts[i] = mPoints[i];
            return pts;
        }
    }
    /// <summary>
    /// 矩形跟踪
    /// </summary>
    public class RectangJig : DrawJig
    {
        internal Pointf mPoint;
        public RectangJig(Pointf pt) { mPoint = pt; }
        public override void WorldDraw(Pointf pt, Monitor g)
        {
            g.SetColor(Color.White);
            Boundf b = new Boundf(mPoint, pt);
            g.DrawPolyline(new Pointf[] { new Pointf(b.X1, b.Y1), new Pointf(b.X2, b.Y1), new Pointf(b.X2, b.Y2), new Pointf(b.X1, b.Y2) }, 1, true);
        }
    }
}
