/*
 * Holds one dimension from StartPoint to EndPoint and the FootPoint that places its dimension
 * line. SetPoint derives the axis and FootPoint from a cursor position, Draw hands them to
 * Monitor.DimRotated, and DrawSelf exposes Draw to the jig that drives it.
 */
using System;
using System.Linq;
using System.Drawing;
using Forming;
using Grand;

namespace ZhuangGouJian
{
    public class BiaoChiDrawFigure : Figure
    {
        internal CiviFigureList OwnerList;
        internal Pointf StartPoint, EndPoint;
        Vectorf normv;
        internal Pointf FootPoint;

        public BiaoChiDrawFigure()
        {

        }

        public BiaoChiDrawFigure(Pointf p1, Pointf p2, Pointf p3)
        {
            Color = DrawingDefaults.DrawingSettings.LineColor;
            StartPoint = p1;
            EndPoint = p2;
            SetPoint(p3);
        }

        public void SetPoint(Pointf p3)
        {
            Boundf bf = new Boundf(StartPoint, EndPoint);

            bool flag = !bf.Contains(p3);
            // A flat span, or a cursor outside the box but within its X range, gives a horizontal
            // dimension: start (0,0), end (100,0) and cursor (50,30) give FootPoint (100,30).
            if (bf.Height <= 1 || flag && p3.X >= bf.X1 && p3.X <= bf.X2)
            {
                normv = Vectorf.XAxis;
                FootPoint = new Pointf(EndPoint.X, p3.Y);
            }
            else if (bf.Width <= 1 || flag && p3.Y >= bf.Y1 && p3.Y <= bf.Y2)
            {
                normv = Vectorf.YAxis;
                FootPoint = new Pointf(p3.X, EndPoint.Y);
            }
            else
            {
                // Otherwise the dimension follows the span: h is the cursor's perpendicular offset
                // from it, measured from EndPoint.
                normv = (EndPoint - StartPoint).Normal();
                float h = normv.R90 * (p3 - EndPoint);
                FootPoint = EndPoint + normv.R90 * h;
            }
        }

        protected override void Draw(Monitor g)
        {
            // With all three points equal, as the jig creates them, nothing is drawn.
            if (StartPoint == EndPoint)
                return;

            g.SetColor(Color.White);
            Monitor.DimRotated(g, DrawingDefaults.DrawingSettings.CreateNoScaleDimensionStyle(), normv, StartPoint, EndPoint, FootPoint, null);

        }

        internal void DrawSelf(Monitor g)
        {
            Draw(g);
        }

    }
}
