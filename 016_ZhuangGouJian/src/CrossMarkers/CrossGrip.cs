/*
 * Draws a grip marker as a green cross with a small arrowhead at each of its four ends, centred on
 * the grip's point. The drawing saves the current transform, moves the origin to the point and
 * scales x and y by z, so every coordinate below is in marker units around the point. The final
 * PopMatrix restores the caller's transform. The grip is built with no attached object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Etable;
using Forming;
using Grand;
using PointProximity;
using GeometryExtensions;
using Snow;
using Grip = Snow.Grip;
using Snowe;
using ZhuangGouJian.Properties;
using Point2d = Grand.Point2d;
using Vector2d = Grand.Vector2d;
using Stack = System.Collections.Stack;
namespace CrossMarkers
{
   internal class CrossGrip : Grip
   {
      // No data: the entity tells this grip by its type.
      internal CrossGrip(Point2d pt) : base(pt, null) { }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public override void Draw(Geometry g, double z)
      {
         g.PushMatrix();
         g.Translated(base.Point);
         // Scaling comes after the translation, so marker coordinates are multiplied by z about
         // the grip point; the third factor is 1.0, so depth is left as it is.
         g.Scaled(z, z, 1.0);
         g.SetColor(Color.Green);
         // The horizontal arm runs from x = 10 to x = -11, one unit longer on the negative side;
         // the vertical arm below is symmetric from 10 to -10.
         g.DrawPolyline(new Point2d[2]
         {
                new Point2d(10.0, 0.0),
                new Point2d(-11.0, 0.0)
         }, 2.0, false);
         g.DrawPolyline(new Point2d[2]
         {
                new Point2d(0.0, 10.0),
                new Point2d(0.0, -10.0)
         }, 2.0, false);
         // Each three-point polyline is a chevron whose tip lies 12 units out on an axis, just
         // past the arm ends. For example, this one runs from (7, 3) to the tip (12, 0) and back
         // to (7, -3).
         g.DrawPolyline(new Point2d[3]
         {
                new Point2d(7.0, 3.0),
                new Point2d(12.0, 0.0),
                new Point2d(7.0, -3.0)
         }, 2.0, false);
         g.DrawPolyline(new Point2d[3]
         {
                new Point2d(-7.0, 3.0),
                new Point2d(-12.0, 0.0),
                new Point2d(-7.0, -3.0)
         }, 2.0, false);
         g.DrawPolyline(new Point2d[3]
         {
                new Point2d(-3.0, 7.0),
                new Point2d(0.0, 12.0),
                new Point2d(3.0, 7.0)
         }, 2.0, false);
         g.DrawPolyline(new Point2d[3]
         {
                new Point2d(-3.0, -7.0),
                new Point2d(0.0, -12.0),
                new Point2d(3.0, -7.0)
         }, 2.0, false);
         // This must pair with the PushMatrix above, or every later drawing would inherit this
         // translation and scale.
         g.PopMatrix();
      }
   }
}
