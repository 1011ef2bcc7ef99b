/*
 * A mutable 2D segment used by FindRegion's trace. SP, EP and the unit direction V describe it,
 * and Jao records on another segment where and how it crosses this one, in JP, Stat, Fang and Len.
 */
namespace EvroZo.Reg
{
    using System;
    using Grand;
    using System.Linq;
    using System.Windows.Forms;

    public class Line
    {
        public Point2d SP, EP;
        public Vector2d V;
        private double EV;
        public double Len;
        public int Stat; public bool Fang;
        public Point2d JP;

        public Line(Point2d sp, Point2d ep)
        {
            EV = 1E-10;
            SP = sp;
            EP = ep;
            V = (ep - sp).Normal();
        }
        public Vector2d N
        {
            get
            {
                return V.Rotate90();
            }
        }
        /// <summary>
        /// The distance from SP to EP, measured along V.
        /// </summary>
        public double Length
        {
            get
            {
                return V * (EP - SP);
            }
        }
        /// <summary>
        /// Tests whether lx crosses this segment at a point past SP and stores the crossing on lx;
        /// d and d2 are the signed distances of lx's ends from this segment's line.
        /// </summary>
        public bool Jao(Line lx)
        {
            double d = N * (lx.SP - SP);
            double d2 = N * (lx.EP - SP);

            // Collinear segments do not count, and neither do cases where lx lies wholly to one
            // side or this segment lies wholly to one side of lx.
            if (d > -EV && d < EV && d2 > -EV && d2 < EV)
            {
                return false;
            }

            if ((d > EV && d2 > EV) || (d < -EV && d2 < -EV))
                return false;

            double d3 = lx.N * (SP - lx.SP);
            double d4 = lx.N * (EP - lx.SP);
            if ((d3 > EV && d4 > EV) ||
                (d3 < -EV && d4 < -EV))
                return false;

            // This is the fraction along lx to the crossing. With this segment from (0,0) to
            // (10,0) and lx from (4,-2) to (4,3), it is 0.4 whichever way Rotate90 turns, giving
            // JP=(4,0) and Len=4.
            double d5 = d / (d - d2);

            lx.JP = lx.SP + (lx.EP - lx.SP) * d5;

            // Stat 1 means the crossing is at lx.SP, 2 means at lx.EP, and 0 means between them.
            // Fang tells whether lx's EP lies on the positive side of N, or its SP for Stat 2.
            if (d5 > -EV && d5 < EV)
            {
                lx.Stat = 1;
                lx.Fang = d2 > 0;
            }
            else if (d5 > 1 - EV)
            {
                lx.Stat = 2;
                lx.Fang = d > 0;
            }
            else
            {
                lx.Stat = 0;
                lx.Fang = d2 > 0;
            }

            // Crossings at or behind SP are rejected, so the walk only moves forward.
            lx.Len = V * (lx.JP - SP);
            if (lx.Len < EV)
                return false;

            return true;
        }
        bool Overlaps(Line a)
        {
            var d = V * (a.SP - SP);
            var d2 = V * (a.EP - SP);

            var inv = d2 < d;
            if (inv)
            {
                var te = d;
                d = d2;
                d2 = te;
            }
            if (d2 < EV)
                return false;
            var dmin = Math.Max(d, 0);
            var dmax = Math.Min(d2, Length);
            return dmin > dmax + EV && false;
        }
    }
}
