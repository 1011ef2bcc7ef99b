/*
 * A grip that draws a fixed-size green cross at its point and, while selected, a line to the
 * dragged position with a small square and a length label. The label is measured from a first
 * point taken from the grip's object array.
 */
using System;
using System.Collections.Generic;
using Snow;
using Grand;
using System.Drawing;
using BeamSettings;
namespace UtilityBeam
{
    public class AddEditGrip : Grip
    {
        /// <summary>
        /// Picks the label direction in SelectDraw: below 6 the text is laid from the dragged point
        /// toward the grip point, otherwise the other way.
        /// </summary>
        public int Type;
        private Point2d firstPoint;

        public AddEditGrip(Entity e, Grand.Point3d pt, Object obj,int type)
            : base(pt, obj)
        {

            Type = type;

            // obj must be an object[] holding a Point2d at index 2, or one of these casts throws.
            object[] objs = (object[])obj;

            firstPoint = (Point2d)objs[2];
            
        }

        public override void Draw(Snow.Geometry g, double z)
        {
            g.PushMatrix();

            g.Translated(Point);
            // Scaling by z keeps the cross a constant screen size: the 8-unit arms become 8*z
            // drawing units.
            g.Scaled(z, z, 1);
            g.SetColor(VerClass.GreenLine);
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(8, 0),
                              new Grand.Point2d(-8,0),}, 3, false);
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(0, 8),
                              new Grand.Point2d(0,-8),}, 3, false);

            g.PopMatrix();
        }

        public override void SelectDraw(Snow.Geometry g, double z)
        {
            g.SetColor(VerClass.GreenLine);

            double r = 7 * z;
            double r1 = 6.5 * z;
            double r2 = 6 * z;

            Point2d pt = (this.Point + V).To2d();

            double x = pt.X - r;
            double x2 = pt.X + r;
            double y = pt.Y - r;
            double y2 = pt.Y + r;

            g.DrawLine(this.Point.To2d(), pt);
            var pts = new List<Point2d> { new Point2d(x, y), new Point2d(x2, y), new Point2d(x2, y2), new Point2d(x, y2) };
            g.DrawPolyline(pts, 2, true);

            // realpt is the same position as pt. The label is its distance from firstPoint rounded
            // to a tenth, so firstPoint (0,0) and realpt (3,4) show 5.
            Grand.Point2d realpt = this.Point.To2d() + V.To2d();

            if (Type < 6)
                Snow.Geometry.DrawLineString(g, GeometryHelpers.RoundToTenth((realpt - firstPoint).Length()).ToString() ?? "", pt, this.Point.To2d(), 150, 30, 0.8);
            else
                Snow.Geometry.DrawLineString(g, GeometryHelpers.RoundToTenth((realpt - firstPoint).Length()).ToString() ?? "", this.Point.To2d(), pt, 150, 30, 0.8);
        }


    }
}
