/*
 * Previews a beam outline while points are picked, then turns the picked points into a
 * UtilityBeam.ZhuWall. The last list entry follows the cursor: WorldDraw overwrites it,
 * AppendPoint fixes it, and CreateWall drops it. Mode 1 uses the RooBound2d shape of the points,
 * mode 2 a polyline, and mode 3 a circle.
 */
using System;
using Grand;
using Snow;
using System.Collections.Generic;
namespace BeamDrawing {
	class BeamDrawJig:DrawJig
    {
        List<Point2d> points;
        internal int Mode;
        public BeamDrawJig(Point2d start,Point2d end,int type)
        {
            points = new List<Point2d>();
            Mode = 1;
            points = new List<Point2d>() { start, end };
            Mode = type;
        }
        internal void AppendPoint(Point3d p)
        {
            // Fixes the cursor slot at p and adds a fresh slot for the next WorldDraw to
            // overwrite.
            points[points.Count - 1] = p.To2d();
            points.Add(p.To2d());
        }
        internal UtilityBeam.ZhuWall CreateWall()
        {
            // Drops the cursor slot. Mode 2 then needs at least three points and other modes
            // exactly two, or null is returned.
            points.RemoveAt(points.Count - 1);
            if (Mode == 2 && points.Count < 3) return null;
            if (Mode != 2 && points.Count != 2) return null;
            bool iscircle = false;
            if (Mode == 3)
            {
                iscircle = true;
                double dx = points[0].X - points[1].X;
                double dy = points[0].Y - points[1].Y;
                double len = Math.Sqrt(dx * dx + dy * dy);
                Point2d center = points[1];
                // The circle becomes its horizontal diameter: start (0,0) and center (3,4) give
                // radius 5 and ends (-2,4) and (8,4).
                points = new List<Point2d>() { center - Vector2d.XAxis * len, center + Vector2d.XAxis * len };
            }
            else if (Mode == 1)
            {
                var pl = new UtilityBeam.RooBound2d(points);
                points = pl.GetPts();
            }
            return new UtilityBeam.ZhuWall(points, iscircle);
        }
		public override void WorldDraw(Grand.Point3d mousePoint, Snow.Geometry geometry)
		{
            points[points.Count - 1] = mousePoint.To2d();
            if (Mode == 1)
            {
                var pl = new UtilityBeam.RooBound2d(points);
                geometry.DrawPolyline(pl.GetPts(), 1, true);
            }
            else if (Mode == 2)
            {
                // The polyline is drawn closed only once it has more than two points.
                geometry.DrawPolyline(points, 1, points.Count > 2);
            }
            else if (Mode == 3)
            {
                double dx = points[0].X - points[1].X;
                double dy = points[0].Y - points[1].Y;
                double len = Math.Sqrt(dx * dx + dy * dy);
                geometry.DrawCircle(points[1].To3d(), len);
            }
		}
    }
}
