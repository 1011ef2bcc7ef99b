/*
 * Drags out a rectangle from a fixed first corner: the constructor stores that corner, each
 * WorldDraw records the current point as the opposite corner, and CreateFigure builds a
 * KuangFigure from the box between them.
 */
using Forming;
using Grand;
using System.Runtime.CompilerServices;

namespace ZhuangGouJian
{
    public class KuangJig : DrawJig
    {
        Pointf pt1;

        Pointf pt2;

        #region 构造

        internal KuangFigure CreateFigure()
        {
            Boundf bound = new Boundf(pt1, pt2);
            // A box narrower or shorter than 45 gives no figure, so a 100 by 30 drag returns null.
            if (bound.Width < 45f || bound.Height < 45f) return null;
            // Corners go X1,Y1, X2,Y1, X2,Y2, X1,Y2, tracing the box edge in order.
            Pointf[] pts = new Pointf[] {
                new Pointf(bound.X1, bound.Y1),
                new Pointf(bound.X2, bound.Y1),
                new Pointf(bound.X2, bound.Y2),
                new Pointf(bound.X1, bound.Y2) };
            return new KuangFigure(pts);
        }

        public KuangJig(Pointf pt)
        {
            pt1 = pt;
        }
        #endregion

        public override void WorldDraw(Pointf pt, Monitor g)
        {
            // CreateFigure reads this corner, so it needs at least one WorldDraw call first.
            pt2 = pt;
            Boundf bound = new Boundf(pt1, pt2);
            Pointf[] pts = new Pointf[] {
                    new Pointf(bound.X1, bound.Y1),
                    new Pointf(bound.X2, bound.Y1),
                    new Pointf(bound.X2, bound.Y2),
                    new Pointf(bound.X1, bound.Y2) };

        }

    }
   
}
