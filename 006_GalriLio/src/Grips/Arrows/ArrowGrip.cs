/*
 * Draws a grip as a green cross with an outward arrowhead on each of its four arms. When selected,
 * it is drawn instead as a red cross plus a handle: a circle of radius 5 at Point plus V, joined
 * to Point by a line. Both draw methods wrap the cross in PushMatrix and PopMatrix, so its
 * translation and scale do not leak into later drawing. The counter given to the constructor goes
 * to the base Grip and is also kept in Counter.
 */
using Grand;
using Snow;
using System.Drawing;

namespace Grips.Arrows
{
    class ArrowGrip : Grip
    {
        /// <summary>
        /// Copy of the counter that is also passed as the second argument of the base constructor.
        /// </summary>
        internal int Counter;
        /// <summary>Grip of marker number counter (DefenceEntity.Markers), moved as a whole.</summary>
        internal ArrowGrip(Point3d point, int counter) : base(point, counter) { Counter = counter; }
        public override void Draw(Geometry geometry, double scale)
        {
            geometry.PushMatrix();
            geometry.Translated(Point);
            // Only x and y are scaled, so the shape's unit coordinates grow with scale; with scale
            // 2 the arrow tips at 12 units land 24 units from Point.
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
            // Each arrowhead is an open three-point polyline with its tip 12 units out on one
            // axis, e.g. (7,3), (12,0), (7,-3) for the +x arm.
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
            geometry.PopMatrix();
        }
        public override void SelectDraw(Geometry geometry, double scale)
        {
            geometry.PushMatrix();
            geometry.Translated(Point);
            geometry.Scaled(scale, scale, 1);
            geometry.SetColor(Color.Red);
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(8, 0),
                new Point2d(-8, 0)
            }, 3, false);
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(0, 8),
                new Point2d(0, -8)
            }, 3, false);
            // The matrix is popped before the handle is drawn, so the circle and link below use
            // unscaled coordinates and radius 5 does not change with scale.
            geometry.PopMatrix();
            Point2d v2 = (Point + V).To2d();
            geometry.DrawCircle(v2.To3d(), 5);
            geometry.DrawPolyline(new Point2d[]
            {
                Point.To2d(),
                v2,
            }, 2, false);
        }
    }
}
