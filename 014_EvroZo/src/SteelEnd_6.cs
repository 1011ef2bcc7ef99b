/*
 * Marks a bar end with no dimensions: constructors ignore their input, storage is the type code 6
 * alone and GetLine adds no points, so only DrawWg gives it a shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;

namespace EvroZo
{
    /// <summary>
    /// 马凳
    /// </summary>
    public class SteelEnd_6 : SteelEnd
    {
        public SteelEnd_6(SnowFile f)
        {
        }

        public SteelEnd_6()
        {
        }

        public SteelEnd_6(string v)
        {
        }

        internal override bool IsSame(SteelEnd e)
        {
            return e is SteelEnd_6;
        }

        public override int GetNumber()
        {
            return 0;
        }

        internal override string[] GetSizes()
        {
            return new string[] { "6" };
        }

        public override string GetString()
        {
            return "6";
        }

        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn, List<PolyPoint> ps, bool isL, int lw) { }
        /// <summary>
        /// Draws three parallel strokes of length 2*lw across nn, centred on pt's line and set back
        /// along n by 20, 100 and 180. lw is at least 20, then doubled, so lw 10 gives strokes 80
        /// long.
        /// </summary>
        public override void DrawWg(Geometry g, Point2d pt, Vector2d n, Vector2d nn, bool isL, int lw, object obj = null)
        {
            if (isL) n = n.R();
            lw = Math.Max(20, lw) * 2;
            Point2d q, w;
            q = pt + nn * lw;
            w = pt - nn * lw;
            q = q - n * 20;
            w = w - n * 20;
            g.DrawLine(q, w, 10, 10);
            q = q - n * 80;
            w = w - n * 80;
            g.DrawLine(q, w, 10, 10);
            q = q - n * 80;
            w = w - n * 80;
            g.DrawLine(q, w, 10, 10);
        }

        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(6);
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
            return "马凳";
        }
    }
}
