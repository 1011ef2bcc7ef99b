/*
 * A grip that carries an integer Type, derives a HangShu count from it, and, when selected, draws
 * a yellow square offset from its point by V with a leader line back to that point.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace UtilityBeam
{
    public class BiaoZhuGrip : Grip
    {

        public int Type;
        public int HangShu
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Values not listed, including 0 and negatives, fall through to 5; for example
                // Type 3 gives 2 and Type 7 gives 5.
                if (Type == 1 || Type == 2) return 1;
                if (Type == 3) return 2;
                if (Type == 4) return 4;
                return 5;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BiaoZhuGrip(Entity e, Point3d pt, object obj, int type) : base(pt, obj)
        {
            Type = 0;
            Type = type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SelectDraw(Geometry g, double z)
        {
            g.SetColor(Color.Yellow);
            // The half-side scales with z: at z = 2 the square spans 28 units per side, centred on
            // Point + V.
            var R = 7 * z;
            var pt = (Point + V).To2d();
            double Left = pt.X - R, Right = pt.X + R, Bottom = pt.Y - R, Top = pt.Y + R;
            g.DrawLine(Point.To2d(), pt);
            List<Point2d> pts = new List<Point2d>() {
                new Point2d(Left, Bottom),
                new Point2d(Right, Bottom),
                new Point2d(Right, Top),
                new Point2d(Left, Top)
            };
            // The closing flag joins the top-left corner back to bottom-left, giving four edges
            // from four corners.
            g.DrawPolyline(pts, 2d, true);
        }

    }
}
