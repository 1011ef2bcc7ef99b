/*
 * Draws a grip marker as a plus sign: green at rest, and when selected, red plus signs at the grip
 * point and at that point offset by V, joined by a line.
 */
using System.Drawing;
using Snow;
using Grand;

namespace ZhuangGouJian
{
    public class KMidGrip : Grip
    {
        public KMidGrip(Point2d pt, object obj)
            : base(pt, obj)
        {
            this.HideEntity = true;
        }

        public override void Draw(Snow.Geometry g, double z)
        {
            // The push/pop pair keeps the translate and scale local to this marker, so later
            // drawing is not shifted by them.
            g.PushMatrix();
            g.Translated(Point);
            // Scaling by z stretches the ±8 arms, so at z = 2 each arm spans 32 units.
            g.Scaled(z, z, 1);
            g.SetColor(System.Drawing.Color.Green);
            g.DrawPolyline(new[] { new Point2d(8, 0), new Point2d(-8, 0) }, 3, false);
            g.DrawPolyline(new[] { new Point2d(0, 8), new Point2d(0, -8) }, 3, false);
            g.PopMatrix();
        }

        public override void SelectDraw(Snow.Geometry g, double z)
        {
            g.SetColor(System.Drawing.Color.Red);
            g.PushMatrix();
            g.Translated(Point);
            g.Scaled(z, z, 1);
            g.DrawPolyline(new[] { new Point2d(8, 0), new Point2d(-8, 0) }, 3, false);
            g.DrawPolyline(new[] { new Point2d(0, 8), new Point2d(0, -8) }, 3, false);
            g.PopMatrix();

            g.PushMatrix();
            g.Translated(Point + V);
            g.Scaled(z, z, 1);
            g.DrawPolyline(new[] { new Point2d(8, 0), new Point2d(-8, 0) }, 3, false);
            g.DrawPolyline(new[] { new Point2d(0, 8), new Point2d(0, -8) }, 3, false);
            g.PopMatrix();

            // This line is drawn after both pops, so its coordinates run unscaled from Point to
            // Point + V.
            g.DrawLine(Point.X, Point.Y, Point.X + V.X, Point.Y + V.Y);
        }
    }
}
