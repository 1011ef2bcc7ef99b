/*
 * Draws a grip for a position given by an index: a red square normally and, while selected, a
 * green square shifted horizontally by DragOffset, with tick marks and a label showing the shift.
 * Once both RangeStart and RangeEnd are set, Draw also looks for a ridge view whose span overlaps
 * that range.
 */
using Grand;
using Snow;
using System.Drawing;
using System.Runtime.CompilerServices;
using System;

namespace UtilityBeam
{
    public class GuJinGrip : Grip
    {
        public GuJinGrip(Point3d pt, int obj) : base(pt, obj)
        {
             HideEntity = true;
            SourceIndex = obj;
        }
        internal int DragOffset = 0;
        internal int SourceIndex = 0;

        internal RidgeView MatchedRidge = null;

        internal int RangeStart = int.MinValue;
        internal int RangeEnd = int.MinValue;
        public override void Draw(Geometry g, double z)
        {
            DrawOne(g, z, Color.DarkRed, Point);
            // int.MinValue marks an unset range end. The scan keeps the first ridge whose span
            // overlaps the range; a ridge that does not overlap is cleared so the next one is
            // tried, and if none overlap the scan repeats on later Draw calls.
            if (MatchedRidge == null && RangeStart != int.MinValue && RangeEnd != int.MinValue)
            {
                entity.Doc().ForEach(e =>
                {
                    if (e is RidgeView a && MatchedRidge == null)
                    {
                        MatchedRidge = a;
                        var x = MatchedRidge.GetSpanRange();
                        var ox1 = Math.Max(x[0], RangeStart);
                        var ox2 = Math.Min(x[1], RangeEnd);
                        if (ox1 > ox2) MatchedRidge = null;
                    }
                });
            }
        }

        public override void SelectDraw(Geometry g, double z)
        {
            // With Point.X at 2000 and DragOffset at 150, the green square sits at 2150 and the
            // label reads 150.
            Point3d p = new Point3d(Point.X + DragOffset, Point.Y, 0);
            DrawOne(g, z, VerClass.GreenLine, p);
            g.DrawLine(p.X, Point.Y - 30, p.X, Point.Y + 30);
            g.DrawLine(Point.X, Point.Y, p.X, Point.Y);
            g.DrawLine(Point.X, Point.Y - 30, Point.X, Point.Y + 30);
            Geometry.DrawLineString(g, DragOffset + "", Point.To2d(), new Point2d(p.X, Point.Y), 150, 20, 0.7);

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawOne(Geometry g, double z, Color color, Point3d point)
        {
            g.PushMatrix();
            g.SetColor(color);
            //平移到指定的位置点
            g.Translated(point);
            g.Scaled(z, z, 1);

            //在x=-6，y=-6的位置上画12x12的矩形
            g.FillRectangle(new Point2d(-6, -6), 12, 12);
            g.PopMatrix();
        }

    }
}
