/*
 * Lets a user draw a polyline interactively: the list's last point tracks the cursor for preview,
 * clicks fix it, and finishing drops that trailing point before building the entity.
 */
using System.Collections.Generic;
using Snow;
using Grand;
namespace PolylineTools
{
    internal class PolylineDrawJig : DrawJig
    {
        internal List<Grand.Point2d> Points;
        internal PolylineDrawJig(List<Grand.Point2d> points) { Points = points; }
        internal ZhuangGouJian.ProLineEntity FinishPolyline()
        {
            // Fewer than three means under two fixed points plus the cursor point.
            if (Points.Count < 3)
                return null;
            Points.RemoveAt(Points.Count - 1);
            return new ZhuangGouJian.ProLineEntity(Points, DrawingDefaults.DrawingSettings.Figures.CopyFigure());
        }
        internal void AddPoint(Point3d point)
        {
            Points[Points.Count - 1] = point.To2d();
            // A click closer than 50 to the previous point gets no new trailing point, so the next
            // cursor move overwrites it.
            if ((Points[Points.Count - 1] - Points[Points.Count - 2]).Length() >= 50)
                Points.Add(point.To2d());
        }
        public override void WorldDraw(Point3d point, Geometry geometry)
        {
            Points[Points.Count - 1] = point.To2d();
            ZhuangGouJian.ProLineEntity entity = new ZhuangGouJian.ProLineEntity(Points, DrawingDefaults.DrawingSettings.Figures);
            entity.Draw(geometry);
        }
    }
}
