/*
 * A grip for a value that can be offset along X. While both range bounds are set and no ridge is
 * matched yet, Draw scans the document for a RidgeView whose span overlaps that range. SelectDraw
 * shows the current offset as a shifted square joined to the grip point, with tick marks and a
 * labelled length.
 */
using System;
using System.Drawing;
using System.Linq;
using Snow;
using Grand;
namespace UtilityBeam
{
    public class RooGuJinGrip : Grip
    {
        internal int Offset = 0;
        internal int Value = 0;
        internal RidgeView MatchedRidge = null;
        /// <summary>
        /// int.MinValue means the bound is unset, and while either bound is unset no ridge matching
        /// is attempted.
        /// </summary>
        internal int RangeStart = int.MinValue;
        internal int RangeEnd = int.MinValue;

        public RooGuJinGrip(Point3d pt, int obj)
            : base(pt, obj)
        {
            HideEntity = true;
            Value = obj;
        }
        public override void Draw(Geometry g, double z)
        {
            DrawGripSquare(g, z,Color.DarkRed,Point);
            if (MatchedRidge == null && RangeStart != int.MinValue && RangeEnd != int.MinValue)
            {
                entity.Doc().ForEach(MatchRidge);
            }
        }
        public override void SelectDraw(Geometry g, double z)
        {
            // Only the X coordinate is shifted by Offset; the shifted point is drawn at Z 0.
            Point3d pt = new Point3d(Point.X + Offset, Point.Y,0);
            DrawGripSquare(g, z, VerClass.GreenLine, pt);
            // The 60-unit vertical ticks at both ends bracket the offset, and the label between
            // them shows its numeric value.
            g.DrawLine(pt.X, Point.Y - 30, pt.X, Point.Y + 30);
            g.DrawLine(Point.X, Point.Y, pt.X, Point.Y);
            g.DrawLine(Point.X, Point.Y - 30, Point.X, Point.Y + 30);
            Geometry.DrawLineString(g, Offset + "", Point.To2d(), new Point2d(pt.X,Point.Y), 150, 20,0.7d);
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

        private void MatchRidge(Entity a )
        {
          if(a is RidgeView && MatchedRidge == null)
          {
            MatchedRidge = (RidgeView)a;
            // The ridge is kept only if its span overlaps [RangeStart, RangeEnd]. For example,
            // span [0, 5] with range [3, 8] gives 3..5 and is kept, while span [0, 2] gives start
            // 3 > end 2, so it is cleared and later entities are tried.
            int[] limit2 = MatchedRidge.GetSpanRange();
            int newstart = Math.Max(limit2[0] , RangeStart);
            int newend = Math.Min(limit2[1] , RangeEnd);
            if(newstart>newend)
              MatchedRidge = null;
          }
        }

    }
}
