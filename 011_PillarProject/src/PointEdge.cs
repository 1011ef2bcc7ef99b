/*
 * Defines edges whose start and end points come from the virtual Spt and Ept: the base returns new
 * default points, LineEdge returns its stored pair, and ArcEdge reads them from an Arc2d. ArcEdge
 * can also become a PolyPoint at its start point, with a bulge derived from the arc's total angle.
 */
using System;
using Snow;
using Grand;

namespace PillarProject
{
    public class Edge
    {
         /// <summary>
         /// The base edge holds no geometry; LineEdge and ArcEdge override both endpoint
         /// properties.
         /// </summary>
         public virtual Point2d Spt
        {
            get
            {
                return new Point2d();
            }
        }
         public virtual Point2d Ept
         {
             get
             {
                 return new Point2d();
             }
         }

        public PointEdges Pt;
        public int mark;
        public int mMa;//段号-1表示非正常的检查点
    }

    public class LineEdge : Edge
    {
        private Point2d pSt;
        private Point2d pEd;
        public LineEdge(Point2d sp, Point2d ep)
        {
            pSt = sp;
            pEd = ep;
        }

        public override Point2d Spt
        {
            get
            {
                return pSt;
            }
        }

        public override Point2d Ept
        {
            get
            {
                return pEd;
            }
        }

    }

    public class ArcEdge : Edge
    {
        public Arc2d Arc;
        /// <summary>
        /// 表示方向，为0表示顺时针，累加的角为（2pi-totalAngle）,
        /// 1表示为逆时针累加为totalAngle;
        /// </summary>
        public int clock;
   
        public ArcEdge(Arc2d arc)
        {
            Arc = arc;
        }

        public override Point2d Spt
        {
            get
            {
                return Arc.StartPoint;
            }
        }
        public override Point2d Ept
        {
            get
            {
                return Arc.EndPoint;
            }
        }

        /// <summary>
        /// 如果转换为表示平底面边线，
        /// 由于填充逻辑上差异，需要转化一下方向。
        /// </summary>
        public PolyPoint GetPolyPoint()
        {

            // The bulge is tan of a quarter of the swept angle; with clock 1 the complementary
            // angle is used and negated, e.g. TotalAngle π/2 gives tan(π/8) ≈ 0.414, or −tan(3π/8)
            // ≈ −2.414 when clock is 1.
            double bul = Math.Tan(Arc.TotalAngle / 4);
            if (clock == 1)
            {
                bul = -Math.Tan((Math.PI * 2 - Arc.TotalAngle) / 4);
            }
            return new PolyPoint(Spt, bul);
        }
    }
}
