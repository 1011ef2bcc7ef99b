using System.Drawing;
using System.Collections.Generic;

using Grand;
using Snow;
using System.Runtime.CompilerServices;

namespace PolylineJigs
{
    internal class BoundaryDrawJig : DrawJig
    {
        /// <summary>
        /// Works on a copy of the picked points plus one rubber-band point, so the caller's list
        /// is never overwritten by the cursor.
        /// </summary>
        internal BoundaryDrawJig(List<Point2d> points, bool useBoundingBox)
        {
            Points = new List<Point2d>(points);
            Points.Add(points[points.Count - 1]);
            UseBoundingBox = useBoundingBox;
        }

        /// <summary>
        /// Index of the point that follows the cursor while drawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)][SpecialName]
        public int LastIndex()
        {
            return this.Points.Count - 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WorldDraw(Point3d pt, Geometry g)
        {
            // Bounding-box mode draws the closed rectangle around all points plus the cursor,
            // without changing Points.
            if (this.UseBoundingBox)
            {
                Bound2d bound2d = new Bound2d(this.Points);
                bound2d.Add(pt.To2d());
                List<Point2d> pts = new List<Point2d>
                {
                    bound2d.Start,
                    new Point2d(bound2d.X2, bound2d.Y1),
                    bound2d.End,
                    new Point2d(bound2d.X1, bound2d.Y2)
                };
                g.DrawPolyline(pts, true);
                return;
            }
            // At least two points are needed: one fixed vertex and the rubber-band point.
            if (this.LastIndex() < 1)
            {
                return;
            }
            g.SetColor(Color.Magenta);
            // The last point, the rubber-band point the constructor appends, follows the cursor on
            // each redraw.
            this.Points[this.Points.Count - 1] = pt.To2d();
            g.DrawPolyline(this.Points, 1.0, false);
        }

        public List<Point2d> Points;

        public bool UseBoundingBox;
    }
}
