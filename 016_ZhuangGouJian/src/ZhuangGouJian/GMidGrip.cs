/*
 * Draws a grip as a filled green dot of radius 5, in units scaled by z, at its point, and marks
 * HideEntity when it is built. When selected, it instead draws red dots at the point and at the
 * point offset by the base class's V, joined by a line, which shows V as a handle.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Etable;
using Forming;
using Grand;
using Snow;
using Grip = Snow.Grip;
using Snowe;
using ZhuangGouJian.Properties;
using Color = System.Drawing.Color;
using Stack = System.Collections.Stack;
namespace ZhuangGouJian
{
   public class GMidGrip : Grip
   {
      [MethodImpl(MethodImplOptions.NoInlining)]
      public GMidGrip(Point2d pt, object obj) : base(pt, obj)
      {
         this.HideEntity = true;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public override void Draw(Geometry g, double z)
      {
         g.PushMatrix();
         g.Translated(base.Point);
         g.Scaled(z, z, 1.0);
         g.SetColor(Color.Green);
         g.FillCircle(default(Point3d), 5.0);
         g.PopMatrix();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public override void SelectDraw(Geometry g, double z)
      {
         // The colour is set before the first push, so both dots and the line are red. The line is
         // drawn after the last PopMatrix, so its endpoints are in the caller's coordinates and
         // are not scaled by z.
         g.SetColor(Color.Red);
         g.PushMatrix();
         g.Translated(base.Point);
         g.Scaled(z, z, 1.0);
         g.FillCircle(default(Point3d), 5.0);
         g.PopMatrix();
         g.PushMatrix();
         g.Translated(base.Point + base.V);
         g.Scaled(z, z, 1.0);
         g.FillCircle(default(Point3d), 5.0);
         g.PopMatrix();
         g.DrawLine(base.Point.X, base.Point.Y, base.Point.X + base.V.X, base.Point.Y + base.V.Y);
      }
   }
}
