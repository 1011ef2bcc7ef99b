/*
 * Represents a straight segment between two points, with a bounding box taken from its ends and
 * intersection against other segments or arcs. Segment-segment crossing tests each segment's ends
 * against the other's line, then interpolates the crossing point; arc cases are passed on to SArc.
 */
using Grand;
using System.Linq;

namespace Forming
{
    /// <summary>
    /// 线段
    /// </summary>
    public class SLine : Linear
    {
        private Pointf mStart = new Pointf();
        private Pointf mEnd = new Pointf();

        /// <summary>
        /// 线段构造函数
        /// </summary>
        /// <param name="spt">线段起点</param>
        /// <param name="ept">线段终点</param>
        public SLine(Pointf spt, Pointf ept)
            : base()
        {
            mStart = spt;
            mEnd = ept;
        }

        /// <summary>
        /// 线段起点
        /// </summary>
        public Pointf Start
        {
            get { return mStart; }
            set { mStart = value; }
        }

        /// <summary>
        /// 线段终点
        /// </summary>
        public Pointf End
        {
            get { return mEnd; }
            set { mEnd = value; }
        }

        public override Boundf Bound
        {
            get
            {
                return new Boundf(mStart, mEnd);
            }
        }

        private int Dist(float v)
        {
            // Values within 1e-5 of zero count as on the line, so an endpoint touching the line
            // still differs in side from one clearly off it.
            if ((v < 0.00001) && (v > -0.00001)) return 0; // 在线上

            if (v > 0) return 1; // 在左边
            return -1; //在右边
        }

        public override Pointf[] Intersect(Linear s)
        {
            if (Bound.Intersect(s.Bound) == 0) return null;
            if (s is SLine)
            {
                //直线和直线相交
                SLine l = (s as SLine);
                Vectorf v = (l.mEnd - l.mStart).Normal();
                Vectorf n = v.R90;
                float ss = n * (mStart - l.mStart);
                float se = n * (mEnd - l.mStart);
                int ssd = Dist(ss);
                int sed = Dist(se);
                // Equal sides, including both ends on the line when the segments are collinear,
                // give no single crossing, so null is returned.
                if (ssd == sed) return null; //两点在线的同侧，无交点

                v = (mEnd - mStart).Normal();
                n = v.R90;
                ss = n * (l.mStart - mStart);
                se = n * (l.mEnd - mStart);
                ssd = Dist(ss);
                sed = Dist(se);
                if (ssd == sed) return null;//两点在线的同侧，无交点
                // r is where the signed distance from this line changes sign along l; e.g. this
                // (0,0)-(10,0) and l (2,-1)-(2,3) give distances ±1 and ∓3, so r=0.25 and the
                // point is (2,0).
                float r = ss / (ss - se);
                Pointf p = l.mStart + ((l.mEnd - l.mStart) * r);
                return new Pointf[] { p };
            }
            else if (s is SArc)
            {
                //相交由下一级处理
                return (s as SArc).Intersect(this);
            }
            return null;
        }
    }
}
