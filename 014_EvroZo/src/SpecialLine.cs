/*
 * Models a group of reinforcing bars laid out between two boundary lines, at a fixed spacing along
 * a direction n1 over the range len1 to len2, which is measured from line1.Point. Most methods
 * rebuild bar positions the same way: they step along n1 from line1.Point, draw a cross line
 * perpendicular to n1, and intersect it with the two boundaries. CalcCount supplies the bar count
 * and the first and last bar lengths. Drawing, the material list, exploding into a SteelLine and
 * extending all use that result. Grips and Extend change the range, the boundaries, or the
 * fractions sptr and kpos. WriteFiele and ReadFiele must keep the same field order.
 */
using System;
using System.Collections.Generic;
using Snow;
using Grand;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace EvroZo
{
    public class SpecialLine : Entity
    {
        /// <summary>
        /// Boundary lines; every bar runs from its intersection with line1 to its intersection with
        /// line2.
        /// </summary>
        Line2d line1, line2;
        /// <summary>
        /// Extra lengths added past line1 (lnVal) and past line2 (rnVal), along the bar's own
        /// direction.
        /// </summary>
        int lnVal, rnVal;
        /// <summary>
        /// Unit direction along which bars are distributed; len1, len2 and the spacing are all
        /// measured along it.
        /// </summary>
        Vector2d n1;
        /// <summary>
        /// len1 and len2 are projections onto n1 measured from line1.Point; sptr is the fraction of
        /// that range where the single representative bar is drawn.
        /// </summary>
        double len1, len2, sptr;
        /// <summary>
        /// Offset from len1 to the first bar; the setter keeps it in 0..100.
        /// </summary>
        int qbLong;
        /// <summary>
        /// Bar specification; JJ is used as the spacing, and RepString as the text after the count.
        /// </summary>
        JB_2ZJ_JJ jbzj;
        /// <summary>
        /// End hook styles; null means SteelEnd.DrawEnd draws a default end.
        /// </summary>
        SteelEnd end1, end2;
        int lineWidth;
        /// <summary>
        /// Text heights: [0] for the number label, [1] for the count/spec text, [2] for the length
        /// text.
        /// </summary>
        int[] tHeight;
        /// <summary>
        /// Fraction along the drawn bar, including lnVal and rnVal, where the labels are placed,
        /// kept in 0..1 by the grip.
        /// </summary>
        double kpos;
        /// <summary>
        /// Number label text, exposed through NumString; an empty value suppresses the label in
        /// DrawSteel.
        /// </summary>
        string jz;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SpecialLine()
        {
            // Boundary lines, direction and spec stay at their defaults here; ReadFiele fills them
            // before geometry is used.
            sptr = 0.5;
            lineWidth = 40;
            tHeight = new int[] { 200,200,200};
            kpos = 0.5;
            jz = "";
        }

        /// <summary>
        /// 设置边线,法向及钢筋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SpecialLine(JB_2ZJ_JJ jb, Line2d ll, Line2d rl, Point2d sp, Point2d ep)
        {
            sptr = 0.5;
            lineWidth = 40;
            tHeight = new int[] { 200, 200, 200 };
            kpos = 0.5;
            jz = "";
            line1 = ll;
            line2 = rl;
            // len1 and len2 are the dot products of n1 with sp and ep relative to line1.Point.
            // This places both points on the n1 axis whose origin is line1.Point.
            n1 = (ep - sp).Normal();
            len1 = n1 * (sp - line1.Point);
            len2 = n1 * (ep - line1.Point);
            jbzj = jb;
            // Spacing below 50 is raised to 50, so the division by JJ in CalcCount and DrawLines
            // never divides by zero.
            if (jbzj.JJ < 50)
            {
                jbzj.JJ = 50;
            }
        }

        /// <summary>
        /// 起点伸入
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("起点伸入")]
        [Category("缩尺钢筋")]
        public int LinVal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return lnVal; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { lnVal = value; }
        }

        /// <summary>
        /// 终点伸入
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("终点伸入")]
        [Category("缩尺钢筋")]
        public int RinVal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rnVal; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { rnVal = value; }
        }

        /// <summary>
        /// Returns the bar count s, the first bar length len, and the last bar length _tlen, where
        /// _tlen is 0 when the last bar is about as long as the first. Both lengths include lnVal
        /// and rnVal and pass through UtilityB.GetLen_1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CalcCount(out int s, out int len, out int _tlen)
        {
            Point2d sp = line1.Point + n1 * len1;
            // The first bar sits qbLong beyond len1, so qbLong also shortens the span that is
            // divided into spacings.
            sp = sp + n1 * qbLong;
            double ll = len2 - len1 - qbLong;
            // ll is truncated to int and JJ is an int, so this whole division is the number of full
            // spacings. The s++ at the end turns it into the bar count. For example, len1=0,
            // len2=1000, qbLong=50, JJ=150 gives 950/150 = 6 gaps and 7 bars.
            s = (int)ll / jbzj.JJ;
            Line2d ls = new Line2d(sp, n1.Rotate90());
            Point2d bp1 = line1.IntersectPoint(ls);
            Point2d bp2 = line2.IntersectPoint(ls);
            len = UtilityB.GetLen_1(((bp2 - bp1).Length()) + lnVal + rnVal, true);
            if (s > 0)
            {
                // Moves the cross line to the last bar: s spacings from the first, not to len2
                // itself.
                ls.Point = ls.Point + n1 * (s * jbzj.JJ);
                bp1 = line1.IntersectPoint(ls);
                bp2 = line2.IntersectPoint(ls);
                _tlen = UtilityB.GetLen_1((bp2 - bp1).Length() + lnVal + rnVal, true);
            }
            else
            {
                _tlen = 0;
            }
            // Lengths within 30 of each other count as one length, so callers print a single value
            // instead of a range.
            if (Math.Abs(len - _tlen) < 30)
            {
                _tlen = 0;
            }
            s++;
        }

        /// <summary>
        /// Draws every bar as a plain line, starting from the same first position and count as
        /// CalcCount, with each bar lengthened by lnVal and rnVal along its own direction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DrawLines(Geometry g)
        {
            Point2d sp = line1.Point + n1 * len1;
            sp = sp + n1 * qbLong;
            double l = len2 - len1 - qbLong;
            int s = (int)l / jbzj.JJ + 1;
            Line2d ls = new Line2d(sp, n1.Rotate90());
            while (s > 0)
            {
                ls.Point = sp;
                Point2d bp1 = line1.IntersectPoint(ls);
                Point2d bp2 = line2.IntersectPoint(ls);
                Vector2d v = (bp2 - bp1).Normal();
                bp1 -= v * lnVal;
                bp2 += v * rnVal;
                g.DrawLine(bp1, bp2);
                s--;
                sp = sp + n1 * jbzj.JJ;
            }
        }

        /// <summary>
        /// Draws only one bar, placed at fraction sptr of the len1..len2 range, with its hooks and
        /// three text labels. These show the number, the count with the spec, and the length or
        /// length range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DrawSteel(Geometry g)
        {
            Point2d sp = line1.Point + n1 * len1;
            sp = sp + n1 * (len2 - len1) * sptr;
            Line2d ls = new Line2d(sp, n1.Rotate90());
            Point2d pt11 = line1.IntersectPoint(ls);
            Point2d pt12 = line2.IntersectPoint(ls);
            Vector2d v = (pt12 - pt11).Normal();
            pt11 = pt11 - v * lnVal;
            pt12 = pt12 + v * rnVal;
            // vv is the bar's perpendicular, flipped when Vector2d.Reading(v) returns 1; the hook
            // routines receive it with v.
            Vector2d vv = v.Rotate90(); if (Vector2d.Reading(v) == 1) vv *= -1;
            List<PolyPoint> list = new List<PolyPoint>();
            // end1 is called before pt11 is added and end2 after pt12, so whatever they append
            // lands at the matching end of the polyline.
            if (end1 != null)
            {
                end1.GetLine(pt11, v, vv, list, true, lineWidth);
            }
            else
            {
                SteelEnd.DrawEnd(pt11, v, vv, list, true);
            }
            list.Add(new PolyPoint(pt11));
            list.Add(new PolyPoint(pt12));
            if (end2 != null)
            {
                end2.GetLine(pt12, v, vv, list, false, lineWidth);
            }
            else
            {
                SteelEnd.DrawEnd(pt12, v, vv, list, false);
            }
            g.DrawPolyline(list, lineWidth);
            sp = pt11 + (pt12 - pt11) * kpos;
            // pt1 and pt2 are one unit apart along the bar around the label point, giving the text
            // routine a position and a direction.
            Point2d pt1 = sp - v, pt2 = sp + v;
            // Text offset grows with line width; with the default width of 40 it is 20 + 60 = 80.
            int ttHeight = (int)(lineWidth * 0.5) + 60;
            if (tHeight[0] > 0 && jz!="")
            {
                // The tuple tags the following text with the codes that ReceiveInput handles:
                // (1,0) edits the number and (1,1) edits the spec.
                g.EditText(new Tuple<int, int, object>(1, 0, null));
                // The number label is offset by the count text height plus extra, so it sits
                // beyond the count text on the same side.
                g.DrawLineString(jz, pt1, pt2, tHeight[0], true, tHeight[1] + ttHeight+60, 0.7);
            }
            int _s=0, len = 0, _tlen = 0;
            CalcCount(out _s, out len, out _tlen);
            g.EditText(new Tuple<int, int, object>(1, 1, null));
            g.DrawLineString(_s + jbzj.RepString, pt1, pt2, tHeight[1],true,ttHeight, 0.7);
            if (_tlen > 0)
            {
                g.DrawLineString(len + "～" + _tlen, pt1, pt2, tHeight[2], false, ttHeight, 0.7);
            }
            else
            {
                g.DrawLineString(string.Format("{0}", len), pt1, pt2, tHeight[2], false, ttHeight, 0.7);
            }
            if (end1 != null)
            {
                end1.DrawWg(g, pt11, v, vv, true, lineWidth);
            }
            if (end2 != null)
            {
                end2.DrawWg(g, pt12, v, vv, false, lineWidth);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            // A pure red color (255,0,0) switches to drawing every bar; any other color draws the
            // single annotated bar.
            if (Color.R == 255 && Color.G == 0 && Color.B == 0)
            {
                DrawLines(g);
            }
            else
            {
                DrawSteel(g);
            }
            
        }

        /// <summary>
        /// Routes edited text by the tuple in data. (1,0) sets the number; (1,1) parses a new spec,
        /// accepted only if it parses and its spacing exceeds 50. 2 and 3 are passed on to the
        /// start and end hooks, with Item2 as their own code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ReceiveInput(string txt, object data)
        {
            var intID = (Tuple<int, int, object>)data;
            if (intID.Item1 == 1 && intID.Item2 == 0)
            {
                NumString = txt;
                return true;
            }
            if (intID.Item1 == 1 && intID.Item2 == 1)
            {
                txt = JB.Replace(txt, true);
                JB_2ZJ_JJ j = new JB_2ZJ_JJ(txt);
                if (j.isMethod && j.JJ > 50)
                {
                    jbzj = j;
                    return true;
                }
            }
            if (intID.Item1 == 2)
            {
                end1.ReceiveInput(txt, intID.Item2);
                return true;
            }
            if (intID.Item1 == 3)
            {
                end2.ReceiveInput(txt, intID.Item2);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds three grips. Code 0 is midway between the boundaries at len1 and code 1 is midway
        /// at len2. Code 2 is at the label point on the representative bar; MoveGripPoints uses
        /// these codes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPoints(List<Grip> grips)
        {
            Point2d sp = line1.Point + n1 * len1;
            Line2d ls = new Line2d(sp, n1.Rotate90());
            Point2d pt11 = line1.IntersectPoint(ls);
            Point2d pt12 = line2.IntersectPoint(ls);
            pt11 += (pt12 - pt11) / 2;
            grips.Add(new Grip(this, pt11.To3d(),0));
            ls.Point = line1.Point + n1 * len2;
            pt11 = line1.IntersectPoint(ls);
            pt12 = line2.IntersectPoint(ls);
            pt11 += (pt12 - pt11) / 2;
            grips.Add(new Grip(this, pt11.To3d(),1));
            sp = sp + n1 * (len2 - len1) * sptr;
            ls = new Line2d(sp, n1.Rotate90());
            pt11 = line1.IntersectPoint(ls);
            pt12 = line2.IntersectPoint(ls);
            Vector2d v = (pt12 - pt11).Normal();
            pt11 = pt11 - v * lnVal;
            pt12 = pt12 + v * rnVal;
            pt11 += (pt12 - pt11) * kpos;
            grips.Add(new Grip(this, pt11.To3d(),2));
        }

        /// <summary>
        /// Grip moves use only the component of the offset along n1, except the label grip, which
        /// also uses the bar direction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            int i = (int)g.Data;
            if (i == 0)
            {
                double lenn = n1 * offset.To2d();
                double llen = len2 - len1 - lenn;
                // The start is moved only if at least 100 of range would remain; otherwise the
                // drag is ignored.
                if (llen > 100)
                {
                    len1 += lenn;
                }
                return;
            }
            if (i == 1)
            {
                double lenn = n1 * offset.To2d();
                double llen = len2 + lenn - len1;
                if (llen > 100)
                {
                    len2 += lenn;
                }
                return;
            }
            if (i == 2)
            {
                // Converts the drag into a new sptr fraction. With len1=0, len2=1000, sptr=0.5 and
                // a drag of 200 along n1, (200+500)/1000 gives 0.7. The result is kept between 0.1
                // and 0.9.
                double lenn = n1 * offset.To2d();
                lenn = lenn + (len2 - len1) * sptr;
                lenn = lenn / (len2 - len1);
                if (lenn > 0.9)
                    sptr = 0.9;
                else if (lenn < 0.1)
                    sptr = 0.1;
                else
                {
                    sptr = lenn;
                }
                Point2d sp = line1.Point + n1 * len1;
                sp = sp + n1 * (len2 - len1) * sptr;
                Line2d ls = new Line2d(sp, n1.Rotate90());
                Point2d pt11 = line1.IntersectPoint(ls);
                Point2d pt12 = line2.IntersectPoint(ls);
                Vector2d v = (pt12 - pt11).Normal();
                pt11 = pt11 - v * lnVal;
                pt12 = pt12 + v * rnVal;
                // kpos is the projection of the dropped grip onto the new representative bar,
                // divided by its full length including the extensions, and kept in 0..1.
                var vp = v * ((g.Point + offset).To2d() - pt11);
                var len0 = (pt12 - pt11).Length();
                var kp = vp / len0;
                if (kp > 1)
                {
                    kpos = 1;
                }
                else if (kp < 0)
                {
                    kpos = 0;
                }
                else
                {
                    kpos = kp;
                }
                return;
            }
        }

        /// <summary>
        /// Transforms boundary points and directions and renormalizes the directions; len1, len2,
        /// lnVal and rnVal keep their stored values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Transform(Matrax3d m)
        {
            line1.Point = line1.Point.Transform(m);
            line1.Vector = line1.Vector.Transform(m).Normal();
            line2.Point = line2.Point.Transform(m);
            line2.Vector = line2.Vector.Transform(m).Normal();
            n1 = n1.Transform(m).Normal();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // Leading 16-bit value that ReadFiele reads and discards; the rest must stay in the
            // same order as ReadFiele.
            f.WriteInt16(0);
            f.WritePoint2d(line1.Point);
            f.WriteVector2d(line1.Vector);
            f.WritePoint2d(line2.Point);
            f.WriteVector2d(line2.Vector);
            f.WriteInt32(lnVal);
            f.WriteInt32(rnVal);
            f.WriteVector2d(n1);
            f.WriteDouble(len1);
            f.WriteDouble(len2);
            f.WriteDouble(sptr);
            f.WriteDouble(kpos);
            f.WriteInt32(qbLong);
            f.WriteInt32(lineWidth);
            f.WriteInt32(tHeight[0]);
            f.WriteInt32(tHeight[1]);
            f.WriteInt32(tHeight[2]);
            f.WriteString(jz);
            jbzj.Write(f);
            // A flag is written before each hook so that ReadFiele knows whether hook data
            // follows.
            if (end1 == null)
            {
                f.WriteBool(false);
            }
            else
            {
                f.WriteBool(true);
                end1.WriteFiele(f);
            }
            if (end2 == null)
            {
                f.WriteBool(false);
            }
            else
            {
                f.WriteBool(true);
                end2.WriteFiele(f);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            // Hooks are cleared first, so a hook missing from the file stays null instead of
            // keeping an earlier one.
            end1 = null;
            end2 = null;
            base.ReadFiele(f);
            f.ReadInt16();
            line1 = new Line2d();
            line1.Point = f.ReadPoint2d();
            line1.Vector = f.ReadVector2d();
            line2 = new Line2d();
            line2.Point = f.ReadPoint2d();
            line2.Vector = f.ReadVector2d();
            lnVal = f.ReadInt32();
            rnVal = f.ReadInt32();
            n1 = f.ReadVector2d();
            len1 = f.ReadDouble();
            len2 = f.ReadDouble();
            sptr = f.ReadDouble();
            kpos = f.ReadDouble();
            qbLong = f.ReadInt32();
            lineWidth = f.ReadInt32();
            tHeight = new int[] { f.ReadInt32(), f.ReadInt32(), f.ReadInt32() };
            jz = f.ReadString();
            jbzj = JB_2ZJ_JJ.Read(f);
            bool b = f.ReadBool();
            if (b)
                end1 = SteelEnd.InFiele(f);
            b = f.ReadBool();
            if (b)
                end2 = SteelEnd.InFiele(f);
        }

        /// <summary>
        /// 加密，返回编号长度1和长度2
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] FenLeng(double aL, double bL, int sl)
        {
            double ann1 = aL; double ann2 = aL;
            double bnn1 = bL; double bnn2 = bL;
            // Length change from one bar to the next; ff gives its sign, so the step always heads
            // from aL toward bL.
            double ps = Math.Abs(aL - bL)/(sl-1);
            int ff = aL < bL ? 1 : -1;
            ann2 += ps * ff;
            // The first group holds bars 1, 3, 5 and so on. With an even count the last bar
            // belongs to the second group, so the first group ends one step before bL. With an odd
            // count the second group ends one step before bL. For aL=1000, bL=1400, sl=5: step
            // 100, giving 1000..1400 and 1100..1300.
            if (sl % 2 == 0)
            {
                bnn1 -= ps * ff;
            }
            else
            {
                bnn2 -= ps * ff;
            }
            return new string[]{
               (Math.Abs(ann1-bnn1)<30?UtilityB.GetLen_1(ann1,true).ToString():
               string.Format("{0}钢筋{1}",UtilityB.GetLen_1(ann1,true),UtilityB.GetLen_1(bnn1,true))),
               (Math.Abs(ann2-bnn2)<30?UtilityB.GetLen_1(ann2,true).ToString():
               string.Format("{0}钢筋{1}",UtilityB.GetLen_1(ann2,true),UtilityB.GetLen_1(bnn2,true))),
        };
        }

        /// <summary>
        /// Replaces this entity with one SteelLine along the representative bar, carrying the
        /// count, spec, both lengths, hooks, text heights, layer and color.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Explode(List<Entity> es)
        {
            Point2d sp = line1.Point + n1 * len1;
            sp = sp + n1 * (len2 - len1) * sptr;
            Line2d ls = new Line2d(sp, n1.Rotate90());
            Point2d pt11 = line1.IntersectPoint(ls);
            Point2d pt12 = line2.IntersectPoint(ls);
            Vector2d v = (pt12 - pt11).Normal();
            pt11 = pt11 - v * lnVal;
            pt12 = pt12 + v * rnVal;
            int _s = 0, len = 0, _tlen = 0;
            CalcCount(out _s, out len, out _tlen);
            var xl = new SteelLine(new SL_2JB_2ZJ(_s,jbzj.JB1,(ZJ)(float)jbzj.ZJ1,jbzj.JB2,(ZJ)(float)jbzj.ZJ2), pt11, pt12, kpos);
            xl.LineWidth = (uint)lineWidth;
            xl.NumString = NumString;
            xl.LEnd = LEnd;
            xl.REnd = REnd;
            xl.SetCustomLen(len,_tlen);
            xl.TextHeight1 = TextHeight1;
            xl.TextHeight2 = TextHeight2;
            xl.TextHeight3 = TextHeight3;
            xl.Layer = Layer;
            xl.Color = Color;
            es.Add(xl);
            return true;
        }

        /// <summary>
        /// 输出料表,只输出编号长度,钢筋等级直径
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetLiaoBiao(List<object> outS)
        {
            int s = 0, len = 0, _tlen = 0;
            CalcCount(out s, out len, out _tlen);
            JianTu j1 = new JianTu();
            JianTu j2 = null;
            if (LEnd != null)
            {
                j1.LWG = LEnd.GetSizes();
            }
            if (REnd != null)
            {
                j1.RWG = REnd.GetSizes();
            }
            j1.BH = NumString;
            j1.BZ = "缩尺" + jbzj.JJ;
            // The recorded length is the longer of the first and last bar lengths.
            j1.Cang = Math.Max(len, _tlen);
            j1.JB = new JB_ZJ(jbzj.JB1, (ZJ)(float)jbzj.ZJ1);
            // isHeBing is true when all bars count as one length (_tlen was zeroed in CalcCount).
            j1.isHeBing = _tlen == 0;
            if (jbzj.is2ZJ && s > 1)
            {
                j2 = j1.Copy();
                string[] fnl = null;
                if (_tlen == 0)
                {
                    fnl = new string[] { len.ToString(), len.ToString() };
                }
                else
                {
                    fnl = FenLeng(len, _tlen,s);
                }
                // Alternating split: the second diameter gets s/2 bars and the first gets the
                // rest, so s=5 gives 3 and 2, matching the groups FenLeng assumes.
                j2.SL = s / 2;
                j1.SL = s - j2.SL;
                j1.LEN = new string[] { fnl[0] };
                j2.LEN = new string[] { fnl[1] };
                j2.JB = new JB_ZJ(jbzj.JB2, (ZJ)(float)jbzj.ZJ2);
            }
            else
            {
                j1.LEN = new string[] { j1.isHeBing ? len.ToString() : len + "钢筋" + _tlen };
                j1.SL = s;
            }
            outS.Add(j1);
            if (j2 != null)
            {
                outS.Add(j2);
            }
        }

        /// <summary>
        /// 编号
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("编号")]
        [Category("缩尺钢筋")]
        public string NumString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return jz;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Null becomes an empty string and other values are trimmed, so DrawSteel's empty
                // check also hides labels that are only spaces.
                if (value == null)
                {
                    jz = "";
                }
                else
                {
                    jz = value.Trim();
                }
            }
        }

        /// <summary>
        /// 左端样式
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("起弯钩")]
        [Category("缩尺钢筋")]
        [Editor(typeof(WanGouEditorUI), typeof(UITypeEditor))]
        public SteelEnd LEnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return end1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                end1 = SteelEnd.Copy(value);
            }
        }
        /// <summary>
        /// 右端样式
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("止弯钩")]
        [Category("缩尺钢筋")]
        [Editor(typeof(WanGouEditorUI), typeof(UITypeEditor))]
        public SteelEnd REnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return end2;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                end2 = SteelEnd.Copy(value);
            }
        }

        /// <summary>
        /// 起步长度
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("起步距")]
        [Category("缩尺钢筋")]
        public int QbLong
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return qbLong; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Stored as the absolute value, capped at 100.
                qbLong = Math.Min(100, Math.Abs(value));
            }
        }

        /// <summary>
        /// 表示钢筋直径及级别
        /// </summary>
        [Browsable(false)]
        public JB_2ZJ_JJ JBZJ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the result of converting the spec's text form through JB_2ZJ_JJ's
                // explicit conversion from string, not the stored field.
                return (JB_2ZJ_JJ)jbzj.ToString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only a spec whose isMethod is true is stored; others are ignored without notice.
                // Unlike ReceiveInput, no spacing check is made.
                if(value.isMethod)
                jbzj = value;
            }
        }

        /// <summary>
        /// 表示钢筋直径及级别
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("直径")]
        [Category("缩尺钢筋")]
        public string JBZJString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return jbzj.ToString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Text that does not parse into a valid spec leaves the current spec unchanged.
                JB_2ZJ_JJ j = new JB_2ZJ_JJ(value);
                if (j.isMethod)
                {
                    jbzj = j;
                }
            }
        }

        /// <summary>
        /// 线宽
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("线宽")]
        [Category("缩尺钢筋")]
        public int LineWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return lineWidth; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Stored as the absolute value, capped at 100.
                lineWidth = Math.Min(100, Math.Abs(value));
            }
        }

        /// <summary>
        /// 文本高度,编号高度
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("编号字高")]
        [Category("缩尺钢筋")]
        public int TextHeight1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return tHeight[0]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Stored as the absolute value, capped at 800; zero hides the number label in
                // DrawSteel.
                tHeight[0] = Math.Min(800, Math.Abs(value));
            }
        }

        /// <summary>
        /// 文本高度,直径高度
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("直径字高")]
        [Category("缩尺钢筋")]
        public int TextHeight2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return tHeight[1]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                tHeight[1] = Math.Min(800, Math.Abs(value));
            }
        }

        /// <summary>
        /// 文本高度,长度高度
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("长度字高")]
        [Category("缩尺钢筋")]
        public int TextHeight3
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return tHeight[2]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                tHeight[2] = Math.Min(800, Math.Abs(value));
            }
        }

        /// <summary>
        /// Returns the boundary intersections of the representative bar at fraction sptr, without
        /// the lnVal and rnVal extensions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetGeometry(ref Point2d sp, ref Point2d ep)
        {
            sp = line1.Point + n1 * len1;
            sp = sp + n1 * (len2 - len1) * sptr;
            Line2d ls = new Line2d(sp, n1.Rotate90());
            sp = line1.IntersectPoint(ls);
            ep = line2.IntersectPoint(ls);
        }

        /// <summary>
        /// Extends one end of the representative bar by shifting a boundary line. It is not
        /// available in the red all-bars mode, and it does nothing when both bar ends already lie
        /// inside the target's bound.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Extend(ExtendEntity e)
        {
            if (Color.R == 255 && Color.G == 0 && Color.B == 0)
            {
                return false;
            }
            Point2d sp = line1.Point + n1 * len1;
            sp = sp + n1 * (len2 - len1) * sptr;
            Line2d ls = new Line2d(sp, n1.Rotate90());
            Point2d pt11 = line1.IntersectPoint(ls);
            Point2d pt12 = line2.IntersectPoint(ls);
            Vector2d v = (pt12 - pt11).Normal();
            pt11 = pt11 - v * lnVal;
            pt12 = pt12 + v * rnVal;
            if (e.Bound.Contain(pt11) && e.Bound.Contain(pt12))
            {
                return false;
            }
            sp = e.Bound.MPoint;
            // lvv is half the bar length and toVal is where the bound's middle point projects onto
            // the bar. A value below half means the target is nearer the start, so line1 moves;
            // otherwise line2 moves.
            double lvv = v* (pt12 - pt11) /2;
            double toVal = v * (sp - pt11);
            if (e.IsKeyword)
            {
                // In keyword mode the distance comes from evaluating the expression with the bar's
                // first diameter; a result of 0 means no change.
                var dl = Exp.Eval(e.Expression, false, new object[] { "缩尺钢筋", jbzj.ZJ1 });
                if (dl == 0)
                {
                    return false;
                }
                if (toVal < lvv)
                {
                    // len1 and len2 are measured from line1.Point, so shifting line1 also carries
                    // the bar range with it by the shift's component along n1. Shifting line2 does
                    // not.
                    line1.Point = line1.Point - v * dl;
                }
                else
                {
                    line2.Point = line2.Point + v * dl;
                }
                return true;
            }
            Point2d? bp1 = null,bp2=null;
            e.Intersect(new SegmentLine2d(pt11, pt12),ref bp1,ref bp2);
            if (pt11 == null && pt12 == null)
            {
                return false;
            }
            if (toVal < lvv)
            {
                if (bp1.HasValue)
                {
                    // Moves line1 back along the bar by the distance from the current start to the
                    // first intersection point.
                    toVal = v * (pt11 - bp1.Value);
                    line1.Point = line1.Point - v * toVal;
                    return true;
                }
            }
            else
            {
                if (bp2.HasValue)
                {
                    toVal = v * (bp2.Value - pt12);
                    line2.Point = line2.Point + v * toVal;
                    return true;
                }
            }
            return base.Extend(e);
        }
    }
}
