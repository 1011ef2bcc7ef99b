/*
 * Drives interactive placement of a BiaoChiDrawFigure. While Statu is false the cursor sets the
 * end point, and every redraw also uses the cursor to place the dimension line.
 */
using Forming;
using Grand;
using Snowe;
using System;
using System.Windows.Forms;

namespace ZhuangGouJian
{
    public class BiaoChiDrawJig : DrawJig
    {

        public BiaoChiDrawFigure entity;
        public bool Statu;
        public Pointf EndPoint
        {
            get { return entity.EndPoint; }
        }
        public BiaoChiDrawJig(Pointf pt)
        {
            entity = null;
            Statu = false;
            entity = new BiaoChiDrawFigure(pt, pt, pt);
        }
        public void SetEp(int len)
        {
            Vectorf v = (entity.EndPoint - entity.StartPoint).Normal();
            entity.EndPoint = entity.StartPoint + v * len;
        }

        public override void WorldDraw(Pointf pt, Monitor g)
        {

            if (!Statu)
            {
                // The end point snaps to the start's X or Y within 8 units, so near-straight spans
                // come out exactly horizontal or vertical.
                if (Math.Abs(pt.X - entity.StartPoint.X) < 8) pt.X = entity.StartPoint.X;
                if (Math.Abs(pt.Y - entity.StartPoint.Y) < 8) pt.Y = entity.StartPoint.Y;
                entity.EndPoint = pt;
            }

            entity.SetPoint(pt);
            entity.DrawSelf(g);

        }
    }
}
