/*
 * Previews a bar polyline drawn point by point: the last entry in Points is a live point that
 * WorldDraw moves to the cursor, SetLastPoint fixes it and may open a new one, and
 * RemoveLastPointView drops the last point.
 */
namespace Drafting.Polyline
{
    using System.Collections.Generic;
    using Grand;
    using Snow;
    class PolylineJig : DrawJig
    {
        internal Vector3d Offset { get; set; }
        internal List<Point2d> Points;
        SL_JB_ZJ beamSpec;
        /// <summary>
        /// The bar's points (the last one follows the cursor) and the spec it is drawn with.
        /// </summary>
        internal PolylineJig(List<Point2d> points, SL_JB_ZJ spec)
        {
            Points = points;
            beamSpec = spec;
        }
        internal UtilityBeam.ChangGangJinView RemoveLastPointView()
        {
            // With three or more points, removing one still leaves at least two.
            if (Points.Count < 3) return null;

            Points.RemoveAt(Points.Count - 1);
            return new UtilityBeam.ChangGangJinView(this.Points, beamSpec);
        }
        internal void SetLastPoint(Point3d point)
        {
            Points[this.Points.Count - 1] = point.To2d();
            // A new live point opens only if the fixed point lies at least 50 from the one before,
            // e.g. (0,0) to (30,40) is exactly 50.
            if ((Points[this.Points.Count - 1] - Points[this.Points.Count - 2]).Length() >= 50)
                Points.Add(point.To2d());
        }
        public override void WorldDraw(Point3d cursor, Geometry geometry)
        {
            Points[this.Points.Count - 1] = cursor.To2d();
            var view = new UtilityBeam.ChangGangJinView(this.Points, beamSpec);
            view.Draw(geometry);
        }
    }
}
