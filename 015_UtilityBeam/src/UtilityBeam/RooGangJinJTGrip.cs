/*
 * A grip drawn as a dark red 12 by 12 filled square centred on its point. It is scaled by the view
 * factor z, and the push and pop keep that transform from affecting later drawing.
 */
using System.Drawing;
using Snow;
using Grand;
namespace UtilityBeam
{
    public class RooGangJinJTGrip : Grip
    {
        public RooGangJinJTGrip(Point3d pt, object obj)
            : base(pt, obj)
        {
            HideEntity = true;
        }
        public override void Draw(Geometry g, double z)
        {
            DrawGripSquare(g, z,Color.DarkRed,Point);
        }

        private void DrawGripSquare(Geometry a , double b , Color c , Point3d d )
        {
          a.PushMatrix();
          a.SetColor(c);
          a.Translated(d);
          a.Scaled(b , b , 1);
          a.FillRectangle(new Point2d(-6 , -6) , 12 , 12);
          a.PopMatrix();
        }

    }
}
