/*
 * A grip that draws a blue dot for reshaping an arc; its selected drawing shows only the drag
 * line. ComputeBulge takes a candidate point, finds the circle through dm, that point and sp, and
 * returns the bulge of the arc from dm to sp through it, or 0 when the three points are nearly
 * collinear.
 */
using System;
using Snow;
using Grand;
using System.Drawing;
namespace UtilityBeam
{
    public class ArcEditGrip : Grip
    {
        private Point2d dm;
        private Point2d sp;
        public Point2d MidPoint;

        public ArcEditGrip( Grand.Point3d pt, Object obj,Point2d p1,Point2d p2,Point2d p3)
            : base(pt, obj)
        {
            dm=p1;
            sp = p2;
            MidPoint = p3;
        }

        public override void Draw(Snow.Geometry g, double z)
        {
            g.PushMatrix();

            g.Translated(Point);
            // Colour is given as RGB bytes, here 0, 127, 255.
            g.SetColor((Byte)0,(Byte)127,(Byte)255);
            g.Scaled(z, z, 1);
            g.FillCircle(default(Grand.Point3d), 6);

            g.PopMatrix();
        }

        public override void SelectDraw(Snow.Geometry g, double z)
        {
            double r = 7 * z;
            double r1 = 6.5 * z;
            double r2 = 6 * z;

            Point2d pt = (this.Point + V).To2d();

            double x = pt.X - r;
            double x2 = pt.X + r;
            double y = pt.Y - r;
            double y2 = pt.Y + r;

            g.DrawLine(this.Point.To2d(), pt);

        }

        /// <summary>
        /// The centre comes from the two perpendicular-bisector equations (chord dm-a and chord
        /// dm-sp), solved by Cramer's rule with xx7 as the determinant.
        /// </summary>
        internal double ComputeBulge(Point2d a)
        {

            Point2d p1 = dm;
            Point2d p2 = sp;

            double x1, x2, x3;

            double y1, y2, y3;


            x1 = p1.X;

            x2 = a.X;

            x3 = p2.X;


            y1 = p1.Y;

            y2 = a.Y;

            y3 = p2.Y;
            

            double xx1, xx2, xx3, xx4, xx5, xx6, xx7, xx8;


            xx1 = x1 - x2;

            xx2 = y1 - y2;

            xx3 = x1 - x3;

            xx4 = y1 - y3;

            xx5 = ((x1 * x1) - (x2 * x2) + (y1 * y1) - (y2 * y2)) / 2;

            xx6 = ((x1 * x1) - (x3 * x3) + (y1 * y1) - (y3 * y3)) / 2;

            xx7 = (xx2 * xx3) - (xx1 * xx4);


            // The collinearity cutoff is an absolute value in squared drawing units, not relative
            // to the points' spread; returning 0 means a straight segment.
            if (Math.Abs(xx7) < 2)

                return 0;


            double xx9;


            xx8 = -((xx4 * xx5) - (xx2 * xx6)) / xx7;

            xx9 = -((xx1 * xx6) - (xx3 * xx5)) / xx7;


            Point2d ip = new Point2d(xx8, xx9);


            Vector2d v = p1 - ip;

            v = v.Normal();

            double a1, a2;

            a1 = v.Angle();


            v = p2 - ip;

            v = v.Normal();

            a2 = v.Angle();


            // whole approximates 2π; both angles are brought into [0, whole) and a2 is lifted past
            // a1, so fan is the sweep from dm round to sp, between 0 and whole.
            double whole = 6.2831852;




            if (a1 < 0)

                a1 -= whole * Math.Floor(a1 / whole);

            if (a2 < 0)

                a2 -= whole * Math.Floor(a2 / whole);

            if (a2 < a1)

                a2 += whole;


            double fan = a2 - a1;


            // The sign of (sp - dm) % (a - dm) chooses the arc side: positive gives minus the
            // tangent of a quarter of the other sweep, otherwise the tangent of a quarter of fan.
            // For a semicircle, fan = π gives tan(π/4) = 1.
            if ((p2 - p1) % (a - p1) > 0)

                return -Math.Tan((whole - fan) * 0.25);

            else

                return Math.Tan(fan * 0.25);

        }

    }
}
