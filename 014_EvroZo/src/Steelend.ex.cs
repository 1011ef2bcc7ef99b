/*
 * Defines four SteelEnd variants, each identified by the type byte its WriteFiele writes (8 to
 * 11). SteelEnd_8 and SteelEnd_11 are marker-only ends: they store no data, add no outline points
 * and only draw a symbol in DrawWg. SteelEnd_9 and SteelEnd_10 draw nothing in DrawWg; instead
 * GetLine appends points to a shared PolyPoint list, and their shape is mirrored by the inherited
 * isUP flag. For those two, base.WriteFiele follows the type byte and the SnowFile constructor
 * calls base.ReadFiele, so the base data is saved and restored in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Snow;
using Grand;

namespace EvroZo
{
    /// <summary>
    /// 不规则H
    /// </summary>
    public class SteelEnd_8 : SteelEnd
    {
        /// <summary>
        /// Reads nothing, which matches WriteFiele writing only the type byte.
        /// </summary>
        public SteelEnd_8(SnowFile f)
        {
        }
        public SteelEnd_8()
        {
        }
        public SteelEnd_8(string v)
        {
        }
        /// <summary>
        /// Checks the type only; this type has no state to compare.
        /// </summary>
        internal override bool IsSame(SteelEnd e)
        {
            return e is SteelEnd_8;
        }
        public override int GetNumber()
        {
            // Both irregular H types return 0, so IsSame tells them apart by type, not by
            // number.
            return 0;
        }
        internal override string[] GetSizes()
        {
            return new string[] { "不规则H" };
        }
        public override string GetString()
        {
            return "特别的";
        }
        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn, List<PolyPoint> ps, bool isL, int lw)
        {
        }
        /// <summary>
        /// Scales the symbol from the line width with a floor of 20. For example, lw 10 gives 60,
        /// so the body runs 120 units back from pt along n.
        /// </summary>
        public override void DrawWg(Geometry g, Point2d pt, Vector2d n, Vector2d nn, bool isL, int lw, Object obj = null)
        {
            if (isL) n = n.R();
            lw = Math.Max(20, lw) * 3;
            g.DrawLine(pt, pt - n * lw * 2, lw, lw);
            // The current color is saved so the following overdraw can be undone and later drawing
            // keeps its color.
            var color = g.GetColor();
            g.SetColor(1, 1, 1);
            // For lw 60, this segment spans 114 to 60 units back and the next spans 60 to 6, with
            // the two width arguments swapped between them.
            g.DrawLine(pt - n * (lw + lw * 0.9), pt - n * (lw), lw, 0);
            g.DrawLine(pt - n * (lw), pt - n * (lw * 0.1), 0, lw);

            g.SetColor(color);

        }
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(8);
        }
        public override void ReadFiele(SnowFile f)
        {
        }
        /// <summary>
        /// Ignores txt and f and returns the same instance, so input never changes this end.
        /// </summary>
        public override SteelEnd ReceiveInput(string txt, int f)
        {
            return (this);
        }
        public override string ToString()
        {
            return "不规则H";
        }
    }
    /// <summary>
    /// I单侧耳板
    /// </summary>
    public class SteelEnd_9 : SteelEnd
    {
        public SteelEnd_9(SnowFile f)
        {
            base.ReadFiele(f);
        }
        public SteelEnd_9()
        {
        }
        public SteelEnd_9(string v)
        {
            // Expects the GetString format "name,flag"; a missing flag leaves isUP at its current
            // value, and any flag value above 0 sets it.
            string[] ve = v.Split(',');
            if (ve.Length > 1)
            {
                isUP = (Text.Val(ve[1]) > 0);
            }
        }
        /// <summary>
        /// Only the type is compared, so two SteelEnd_9 with different isUP count as the same.
        /// </summary>
        internal override bool IsSame(SteelEnd e)
        {
            return e is SteelEnd_9;
        }
        /// <summary>
        /// Yields 32 or 33 depending on isUP; GetSizes returns this as its single size string.
        /// </summary>
        public override int GetNumber()
        {
            if (!isUP)
                return 32;
            else return 33;
        }
        internal override string[] GetSizes()
        {
            return new string[] { GetNumber().ToString() };
        }
        public override string GetString()
        {
            return String.Format("I单侧耳板,{0}", isUP ? 1 : 0);
        }
        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn, List<PolyPoint> ps, bool isL, int lw)
        {
            // The sign of dir picks the rotation sense. isUP both replaces nn and negates dir, so
            // the lug is mirrored.
            int dir = Geometry.Reading(n) * (isL ? 1 : -1);
            if (isUP)
                nn = nn.R();
            if (isUP)
                dir = -dir;
            if (isL)
                n = n.R();
            // Lug size has a floor of 40. With lw 40, tp lies 40 along nn, v1 lies 40 further at
            // 45° off nn, and v2 lies 70 beyond v1 back along nn's direction.
            lw = Math.Max(lw, 40);
            Point2d tp = pt + nn * lw;
            Point2d v1 = tp + nn.Rotate(-Math.PI / 4 * dir) * lw;
            Point2d v2 = v1 + nn.Rotate(Math.PI / 4 * dir) * 70;
            // A left end adds the points outer-first (v2, then v1) and puts the C value on v1. A
            // right end puts the C value on the point already last in ps, then adds v1 and v2
            // inner-first, so the list must not be empty.
            if (isL)
            {
                ps.Add(new PolyPoint(v2));
                ps.Add(new PolyPoint(v1, -0.6681786379192989 * dir));
            }
            else
            {
                // The last entry is read, changed and stored back at the same index.
                var vk = ps[ps.Count - 1];
                vk.C = 0.6681786379192989 * dir;
                ps[ps.Count - 1] = vk;
                ps.Add(new PolyPoint(v1));
                ps.Add(new PolyPoint(v2));
            }
        }
        public override void DrawWg(Geometry g, Point2d pt, Vector2d n, Vector2d nn, bool isL, int lw, Object obj = null)
        {
        }
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(9);
            base.WriteFiele(f);
        }
        public override void ReadFiele(SnowFile f)
        {
        }
        public override SteelEnd ReceiveInput(string txt, int f)
        {
            return (this);
        }
        public override string ToString()
        {
            return "单侧耳板";
        }
    }
    /// <summary>
    /// I耳板加强
    /// </summary>
    public class SteelEnd_10 : SteelEnd
    {
        public SteelEnd_10(SnowFile f)
        {
            base.ReadFiele(f);
        }
        public SteelEnd_10()
        {
        }
        public SteelEnd_10(string v)
        {
            string[] ve = v.Split(',');
            if (ve.Length > 1)
            {
                isUP = (Text.Val(ve[1]) > 0);
            }
        }
        internal override bool IsSame(SteelEnd e)
        {
            return e is SteelEnd_10;
        }
        /// <summary>
        /// Yields 21 or 22 by isUP, different from SteelEnd_9's 32 and 33.
        /// </summary>
        public override int GetNumber()
        {
            if (!isUP)
                return 21;
            else return 22;
        }
        internal override string[] GetSizes()
        {
            return new string[] { GetNumber().ToString() };
        }
        public override string GetString()
        {
            return String.Format("I耳板加强,{0}", isUP ? 1 : 0);
        }
        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn, List<PolyPoint> ps, bool isL, int lw)
        {
            int dir = Geometry.Reading(n) * (isL ? 1 : -1);
            if (isUP)
                nn = nn.R();
            if (isUP)
                dir = -dir;
            if (isL)
                n = n.R();
            // With lw 30 the floor gives 40, so tp lies 80 along nn from pt and v1 lies 70 back
            // along n from tp.
            lw = Math.Max(lw, 40);
            Point2d tp = pt + nn * lw * 2;
            Point2d v1 = tp - n * 70;
            // Same ordering as SteelEnd_9: left adds v1 then tp, and tp carries -dir. Right sets
            // dir as the C value on the existing last point, then adds tp then v1.
            if (isL)
            {
                ps.Add(new PolyPoint(v1));
                ps.Add(new PolyPoint(tp, -dir));
            }
            else
            {
                var vk = ps[ps.Count - 1];
                vk.C = dir;
                ps[ps.Count - 1] = vk;
                ps.Add(new PolyPoint(tp));
                ps.Add(new PolyPoint(v1));
            }
        }
        public override void DrawWg(Geometry g, Point2d pt, Vector2d n, Vector2d nn, bool isL, int lw, Object obj = null)
        {
        }
        /// <summary>
        /// The type byte must come before the base data, matching the SnowFile constructor that
        /// reads only base data.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(10);
            base.WriteFiele(f);
        }
        public override void ReadFiele(SnowFile f)
        {
        }
        public override SteelEnd ReceiveInput(string txt, int f)
        {
            return (this);
        }
        public override string ToString()
        {
            return "I耳板加强";
        }
    }
    /// <summary>
    /// 不规则H
    /// </summary>
    public class SteelEnd_11 : SteelEnd
    {
        public SteelEnd_11(SnowFile f)
        {
        }
        public SteelEnd_11()
        {
        }
        public SteelEnd_11(string v)
        {
        }
        internal override bool IsSame(SteelEnd e)
        {
            return e is SteelEnd_11;
        }
        /// <summary>
        /// Like SteelEnd_8, this returns 0. The two differ by type, by GetString text and by their
        /// type bytes 8 and 11.
        /// </summary>
        public override int GetNumber()
        {
            return 0;
        }
        internal override string[] GetSizes()
        {
            return new string[] { "不规则H" };
        }
        public override string GetString()
        {
            return "不规则H";
        }
        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn, List<PolyPoint> ps, bool isL, int lw)
        {
        }
        /// <summary>
        /// Draws exactly the same symbol as SteelEnd_8.DrawWg.
        /// </summary>
        public override void DrawWg(Geometry g, Point2d pt, Vector2d n, Vector2d nn, bool isL, int lw, Object obj = null)
        {
            if (isL) n = n.R();
            lw = Math.Max(20, lw) * 3;
            g.DrawLine(pt, pt - n * lw * 2, lw, lw);
            var color = g.GetColor();
            g.SetColor(1, 1, 1);
            g.DrawLine(pt - n * (lw + lw * 0.9), pt - n * (lw), lw, 0);
            g.DrawLine(pt - n * (lw), pt - n * (lw * 0.1), 0, lw);

            g.SetColor(color);

        }
        /// <summary>
        /// Writes only the type byte; the SnowFile constructor reads nothing further.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(11);
        }
        public override void ReadFiele(SnowFile f)
        {
        }
        public override SteelEnd ReceiveInput(string txt, int f)
        {
            return (this);
        }
        public override string ToString()
        {
            return "不规则H";
        }
    }
}
