/*
 * A grip for moving a tag. It draws a white crosshair with four arrowheads at its point, scaled by
 * z to a fixed screen size. When selected it draws a red cross, a small circle at the dragged
 * position and a line joining the two. The point passed as tpoint is kept in tagPoint for callers,
 * and the base grip gets no object.
 */
using Grand;
using Snow;

namespace UtilityBeam
{
    public class FouceTagMoveGrip : Grip
    {
        /// <summary>
        /// Only stored here; the entity argument e is not used by the constructor.
        /// </summary>
        public Point3d tagPoint;
        public FouceTagMoveGrip(Entity e, Grand.Point3d pt, Grand.Point3d tpoint)
            : base(pt, null)
        {
            
            tagPoint = tpoint;
        }

        public override void Draw(Snow.Geometry g, double z)
        {
            g.PushMatrix();
            g.Translated(Point);
            g.Scaled(z, z, 1);
            g.SetColor(VerClass.WhiteText);
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(10, 0),
                              new Grand.Point2d(-11,0),}, 2, false);
            // The arrowhead tips sit at ±12, just beyond the arm ends at 10 or 11, one arrowhead
            // per direction.
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(0, 10),
                              new Grand.Point2d(0,-10),}, 2, false);
            //右
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(7, 3),
                              new Grand.Point2d(12,0),
                              new Grand.Point2d(7, -3),}, 2, false);
            //左
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(-7, 3),
                              new Grand.Point2d(-12,0),
                              new Grand.Point2d(-7, -3),}, 2, false);
            //上
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(-3, 7),
                              new Grand.Point2d(0,12),
                              new Grand.Point2d(3, 7),}, 2, false);
            //下
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(-3, -7),
                              new Grand.Point2d(0,-12),
                              new Grand.Point2d(3, -7),}, 2, false);

            g.PopMatrix();
        }

        public override void SelectDraw(Snow.Geometry g, double z)
        {
            g.PushMatrix();
            g.Translated(Point);
            g.Scaled(z, z, 1);
            g.SetColor(VerClass.RedLine);
            
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(8, 0),
                              new Grand.Point2d(-8,0),}, 3, false);
            g.DrawPolyline(
                new Point2d[]{new Grand.Point2d(0, 8),
                              new Grand.Point2d(0,-8),}, 3, false);

            g.PopMatrix();

            // These are drawn after PopMatrix, outside the z scaling, so the circle radius of 5 is
            // in drawing units rather than screen-fixed like the cross.
            var p = (this.Point+V).To2d();
            g.DrawCircle(p.To3d(), 5);
            g.DrawPolyline(new Point2d[] { this.Point.To2d(), p }, 2, false);
        }


    }
}
