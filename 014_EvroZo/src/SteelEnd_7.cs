/*
 * Marks a bar end with no dimensions: constructors ignore their input, storage is the type code 7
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
    /// 接头错开
    /// </summary>
    public class SteelEnd_7 : SteelEnd
    {
        public SteelEnd_7(SnowFile f)
        {
        }

        public SteelEnd_7()
        {
        }

        public SteelEnd_7(string v)
        {
        }

        internal override bool IsSame(SteelEnd e)
        {
            return e is SteelEnd_7;
        }

        public override int GetNumber()
        {
            return 0;
        }

        internal override string[] GetSizes()
        {
            return new string[] { "7" };
        }

        public override string GetString()
        {
            return "7";
        }

        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn, List<PolyPoint> ps, bool isL, int lw) { }
        /// <summary>
        /// Draws three parallel slanted strokes, with lw at least 20 and doubled. The nn-side end
        /// starts 60 ahead of pt along n and the other end 100 behind, then both step back 80 per
        /// stroke. That gives n offsets 60/-100, -20/-180 and -100/-260.
        /// </summary>
        public override void DrawWg(Geometry g, Point2d pt, Vector2d n, Vector2d nn, bool isL, int lw, object obj = null)
        {
            if (isL) n = n.R();
            lw = Math.Max(20, lw) * 2;
            Point2d q, w;
            q = pt + nn * lw;
            w = pt - nn * lw;
            q = q + n * 60;
            w = w - n * 100;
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
            f.WriteByte(7);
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
            return "接头错开";
        }
    }
}
