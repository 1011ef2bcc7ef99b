/*
 * A grip that hides its entity, stores its integer argument as Tag and draws a dark red square.
 * While no RidgeView is matched and both range bounds are set, each Draw walks the document's
 * entities looking for one whose span overlaps RangeStart to RangeEnd. When selected, it shows a
 * second square moved by Offset along X, with vertical ticks at both points, a line joining them
 * and the Offset value as a label.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Snow;
using Grand;

namespace UtilityBeam
{
    public class PintGuJinGrip : Grip
    {
        internal int Offset = 0;
        internal int Tag = 0;

        internal RidgeView MatchedRidge = null;
        /// <summary>
        /// int.MinValue means unset; Draw starts the search only after both bounds are given other
        /// values.
        /// </summary>
        internal int RangeStart = int.MinValue;
        internal int RangeEnd = int.MinValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PintGuJinGrip(Point3d pt, int obj)
            : base(pt, obj)
        {
            HideEntity = true;
            Tag = obj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g, double z)
        {
            DrawRect(g, z, System.Drawing.Color.DarkRed, Point);
            if (MatchedRidge == null && RangeStart != int.MinValue && RangeEnd != int.MinValue)
            {
                // The search runs again on later draws until a match is kept.
                entity.Doc().ForEach(FindTuZhuang);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FindTuZhuang(Entity ent)
        {
            if (ent is RidgeView && MatchedRidge == null)
            {
                // Only the first RidgeView reached while MatchedRidge is null is examined; once
                // one is kept, later entities are skipped.
                MatchedRidge = (RidgeView)ent;
                var li = MatchedRidge.GetSpanRange();
                int limax = Math.Max(li[0], RangeStart);
                int limin = Math.Min(li[1], RangeEnd);
                // Element 0 is treated as the span start and element 1 as its end. With span 0 to
                // 10 and range 5 to 20, limax is 5 and limin is 10, so the match is kept. With
                // range 15 to 20, limax 15 exceeds limin 10, so it is cleared and the next
                // RidgeView is tried.
                if (limax > limin)
                {
                    MatchedRidge = null;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SelectDraw(Geometry g, double z)
        {
            Point3d p2 = new Point3d(Point.X + Offset, Point.Y, 0);

            DrawRect(g, z, VerClass.GreenLine, p2);

            g.DrawLine(p2.X, Point.Y - 30, p2.X, Point.Y + 30);
            g.DrawLine(Point.X, Point.Y, p2.X, Point.Y);
            g.DrawLine(Point.X, Point.Y - 30, Point.X, Point.Y + 30);

            // The label shows Offset and is drawn between the grip point and the offset point.
            Geometry.DrawLineString(g, Offset.ToString(), Point.To2d(), new Point2d(p2.X, Point.Y), 150, 20, 0.7);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawRect(Geometry a, double b, Color c, Point3d d)
        {
            a.PushMatrix();
            a.SetColor(c);
            a.Translated(d);
            a.Scaled(b, b, 1);
            a.FillRectangle(new Point2d(-6, -6), 12, 12);
            a.PopMatrix();
        }
    }
}
