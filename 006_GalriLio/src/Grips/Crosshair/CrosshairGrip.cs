/*
 * Draws a grip marker at a 2D point as a green cross with an outward arrowhead on each of its four
 * arms. The point is widened to 3D for the base Grip, and null is passed as the second base
 * argument.
 */
using Grand;
using Snow;
using System.Drawing;

namespace Grips.Crosshair
{
    class CrosshairGrip : Grip
    {
        internal CrosshairGrip(Point2d point) : base(point.To3d(), null) { }
        public override void Draw(Geometry geometry, double scale)
        {
            geometry.PushMatrix();
            geometry.Translated(Point);
            // Only x and y are scaled, so scale sets the marker's size: the arm tips reach 12
            // times scale from Point.
            geometry.Scaled(scale, scale, 1);
            geometry.SetColor(Color.Green);
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(10, 0),
                new Point2d(-11,0)
            }, 2, false);
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(0, 10),
                new Point2d(0,-10)
            }, 2, false);
            // Four open three-point polylines of width 2 form the arrowheads, with tips 12 units
            // out on each axis end.
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(7, 3),
                new Point2d(12, 0),
                new Point2d(7,-3)
            }, 2, false);
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(-7, 3),
                new Point2d(-12, 0),
                new Point2d(-7,-3)
            }, 2, false);
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(-3, 7),
                new Point2d(0, 12),
                new Point2d(3,7)
            }, 2, false);
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(-3, -7),
                new Point2d(0, -12),
                new Point2d(3,-7)
            }, 2, false);
            // Restores the matrix pushed on entry, so this translation and scale do not carry into
            // later drawing.
            geometry.PopMatrix();
        }
    }
}
