/*
 * Marks a bar end with no dimensions: each constructor ignores its argument, storage is the type
 * byte or string 5 with no base data, and GetLine adds no points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;

namespace EvroZo
{
    /// <summary>
    /// 绝缘线
    /// </summary>
    public class SteelEnd_5 : SteelEnd
    {
        public SteelEnd_5(SnowFile f)
        {
        }

        public SteelEnd_5()
        {
        }

        public SteelEnd_5(string v)
        {
        }

        internal override bool IsSame(SteelEnd e)
        {
            return e is SteelEnd_5;
        }

        public override int GetNumber()
        {
            return 0;
        }

        internal override string[] GetSizes()
        {
            return new string[] { "5" };
        }

        public override string GetString()
        {
            return "5";
        }

        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn, List<PolyPoint> ps, bool isL, int lw) { }
        /// <summary>
        /// lw is raised to at least 20 and tripled, then one stroke of 2*lw runs back from pt along
        /// n. E.g. lw 10 gives 60 and a stroke 120 long.
        /// </summary>
        public override void DrawWg(Geometry g, Point2d pt, Vector2d n, Vector2d nn, bool isL, int lw, object obj = null)
        {
            if (isL) n = n.R();
            lw = Math.Max(20, lw) * 3;
            g.DrawLine(pt, pt - n * lw * 2.0, lw, lw);
        }

        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(5);
        }

        /// <summary>
        /// Nothing to read, matching WriteFiele's single byte.
        /// </summary>
        public override void ReadFiele(SnowFile f) { }

        public override SteelEnd ReceiveInput(string txt, int f)
        {
            return this;
        }

        public override string ToString()
        {
            return "绝缘线";
        }
    }
}
