/*
 * Models one angled end of a steel member: a leg of length yanshen at an angle Ang, with an
 * optional second length Len2, an isUP side flag and an end type. It can be built from a packed
 * integer, from comma text, or from a binary file. The values then drive three things: outline
 * points from GetLine, a drawn label from DrawWg, and cut lengths and part codes. Len2 and EndType
 * share the single ushort heightLen, so both are changed only through their bit-masking
 * properties. GetString and WriteFiele produce the same fields that the string constructor and
 * ReadFiele consume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using System.Windows.Forms;
namespace EvroZo
{
    /// <summary>
    /// 角钢类
    /// </summary>
    public class SteelEnd_1 : SteelEnd
    {
        //yanshen值有负数，所以用short
        short yanshen;
        /// <summary>
        /// 第二长度:13,    端部类型:3
        /// </summary>
        ushort heightLen = 0;
        /// <summary>
        /// Angle in degrees, 0–255 as a byte. The Angle property limits it to 10–135, but the
        /// string constructor, the indexer and ReadFiele assign it directly.
        /// </summary>
        byte Ang = 90;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="wg"></param>
        /// <param name="a"></param>
        /// <param name="isup"></param>
        /// <param name="endtype"></param>
        public SteelEnd_1(int wg, int a = 90, bool isup = false, int endtype = 0)
        {
            yanshen = 200;
            Ang = 90;
            // wg carries two 16-bit values: the low half becomes yanshen and the high half becomes
            // Len2. For example, (300 << 16) | 250 gives yanshen 250 and Len2 300. The sign is
            // dropped first so the shift cannot bring in sign bits.
            wg = Math.Abs(wg);
            yanshen = (short)(wg & 0xffff);
            this.Len2 = (ushort)(wg >> 0x10);
            // A second length equal to the first adds nothing, so it is cleared; Len2 == 0 means
            // there is a single length everywhere below.
            if (yanshen == Len2)
            {
                Len2 = 0;
            }
            // Goes through the Angle property, so a value outside 10–135 leaves the default of 90.
            this.Angle = a;
            this.isUP = isup;
            this.EndType = endtype;
        }
        /// <summary>
        /// 读文件初始化
        /// </summary>
        /// <param name="f"></param>
        public SteelEnd_1(SnowFile f)
        {
            yanshen = 200;
            Ang = 90;
            ReadFiele(f);
        }

        public SteelEnd_1()
        {
            yanshen = 200;
            Ang = 90;
        }

        /// <summary>
        /// 用字符串初始化
        /// </summary>
        /// <param name="v"></param>
        public SteelEnd_1(string v)
        {
            yanshen = 200;
            Ang = 90;
            // Expects the GetString layout "tag,isUP,angle,yanshen,Len2[,EndType]". Field 0 is
            // ignored, and fewer than five fields throws IndexOutOfRangeException.
            string[] vs = v.Split(',');
            this.isUP = Text.Val(vs[1]) > 0;
            this.Ang = (byte)Text.Val(vs[2]);
            this.yanshen = (short)Text.Val(vs[3]);
            this.Len2 = (ushort)Text.Val(vs[4]);
            if (vs.Length > 5)
            {
                this.EndType = (ushort)Text.Val(vs[5]);
            }
        }


        /// <summary>
        /// 第二个选择的长度
        /// </summary>
        public int Len2
        {
            // Len2 occupies the low 13 bits of heightLen and EndType the top 3. For example, Len2
            // 500 with EndType 2 is stored as (2 << 13) | 500 = 16884.
            get { return heightLen & 0x1FFF; }
            set
            {
                if (value < 0) value = -value;
                // The value is clamped to 8191 because that is the largest number 13 bits hold.
                // Writing past it would spill into the EndType bits.
                if (value > 8191) value = 8191;
                heightLen = (ushort)(heightLen & 0xE000 | value);
            }
        }

        /// <summary>
        /// 端部类型
        /// </summary>
        public int EndType
        {
            get { return heightLen >> 13; }
            set
            {
                if (value < 0) value = -value;
                // Values above 3 fall back to 0 rather than being clamped, so only types 0–3 are
                // ever stored.
                if (value > 3) value = 0;
                heightLen = (ushort)(heightLen & 0x1FFF | value << 13);
            }
        }

        /// <summary>
        /// 第i个变量
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public override int this[int i]
        {
            get
            {
                switch (i)
                {
                    // Index 0 is the angle, 1 is yanshen and 2 is Len2; any other index reads 0
                    // and writes nothing.
                    case 0: return Ang;
                    case 1: return yanshen;
                    case 2: return Len2;
                    default: return 0;
                }
            }
            set
            {
                switch (i)
                {
                    case 0: Ang = (byte)value; break;
                    case 1: yanshen = (short)value; break;
                    case 2: this.Len2 = (short)value; break;
                }
            }
        }

        /// <summary>
        /// 比较
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        internal override bool IsSame(SteelEnd e)
        {
            if (!(e is SteelEnd_1)) return false;
            SteelEnd_1 e1 = (SteelEnd_1)e;
            // Comparing heightLen compares Len2 and EndType together.
            return this.isUP == e1.isUP && this.yanshen == e1.yanshen && this.heightLen == e1.heightLen && this.Ang == e1.Ang;
        }
        /// <summary>
        /// 角度，范围10到135度
        /// </summary>
        public int Angle
        {
            get { return Ang; }
            set
            {
                value = Math.Abs(value);
                // Out-of-range input is ignored silently and the previous angle stays.
                if (value > 135 || value < 10) return;
                Ang = (byte)value;
            }
        }

        /// <summary>
        /// 获取角度
        /// </summary>
        /// <returns></returns>
        public override int GetAngle()
        {
            return this.Angle;
        }

        /// <summary>
        /// 得到之间的高度
        /// </summary>
        /// <returns></returns>
        public override int GetHeight()
        {
            // With a second length the height is reported as 0. Otherwise it is the leg's
            // perpendicular rise, truncated; for example, angle 90 and yanshen 200 give 200.
            if (this.Len2 > 0) { return 0; }
            int h = (int)(Math.Sin(this.Angle * Math.PI / 180) * this.yanshen);
            return h;
        }
        /// <summary>
        /// 0为角度，1为延伸长度
        /// </summary>
        /// <returns></returns>
        public override string GetValue(int i)
        {
            switch (i)
            {
                case 0: return this.Ang.ToString();
                case 1:
                    {
                        // Yields "200" for a single length or "200/300" when Len2 is 300.
                        return (yanshen).ToString() + (Len2 > 0 ? "/" + Len2 : "");
                    }
                default: return "";
            }
        }


        /// <summary>
        /// 得到编号
        /// </summary>
        /// <returns></returns>
        public override int GetNumber()
        {
            // Chooses a numeric code from the angle, EndType and isUP. Within each pair, isUP
            // selects the second code; any angle other than 90 gives 3 or 4 regardless of EndType.
            if (this.Angle == 90)
            {
                if (this.EndType == 1)
                {
                    if (!isUP)
                        return 36;
                    else return 37;
                }
                else if (this.EndType == 2)
                {
                    if (!isUP)
                        return 23;
                    else return 24;
                }
                else if (this.EndType == 3)
                {
                    if (!isUP)
                        return 34;
                    else return 35;
                }
                else
                {
                    if (!isUP)
                        return 1;
                    else return 2;
                }
            }
            else
            {
                if (!isUP)
                    return 3;
                else return 4;
            }
        }



        internal override string[] GetSizes()
        {
            string[] ss = new string[2];
            ss[0] = this.GetNumber().ToString();
            ss[1] = yanshen.ToString();
            if (this.Len2 > 0)
                ss[1] += ";60;" + this.Len2.ToString();
            return ss;
        }

        /// <summary>
        /// 得到边界线
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="n"></param>
        /// <param name="nn"></param>
        /// <param name="ps"></param>
        /// <param name="isL"></param>
        /// <param name="lw"></param>
        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn,
             List<PolyPoint> ps, bool isL, int lw)
        {
            if (isUP) nn = nn.R();
            // n and nn are rewritten locally from isL and isUP before use. p3 is then the leg's
            // far end, reached by going yanshen along the direction at Angle from n toward nn.
            if (isL) n = n.R();//n总要指向起始的地方
            double l = Angle * (Math.PI / 180);
            Point2d p3 = pt + n * (Math.Cos(l) * yanshen) + nn * (Math.Sin(l) * yanshen);
            // The end-piece size lw is at least 40.
            lw = Math.Max(lw, 40);
            int pn = Geometry.Reading(n);//n的正负方向
            // pn is the sign of n from Geometry.Reading, reversed when not isUP. It sets which way
            // the end piece turns.
            if (!isUP) pn = -pn;
            if (EndType == 1)
            {
                Point2d p4 = p3 - n * lw;
                // For type 1, p4 steps back lw along n, then lw along n rotated by 3π/4. p5 adds
                // 50 along n rotated back by 3π/4.
                p4 += n.Rotate(2.3561944901923448370326995155492 * pn) * lw;
                Point2d p5 = p4 + n.Rotate(-2.3561944901923448370326995155492 * pn) * 50;
                // Points are appended to the caller's list reversed when isL. The extra PolyPoint
                // argument sits on whichever point begins the p3–p4 segment in that order, with
                // its sign flipped to match.
                if (isL)
                {
                    ps.Add(new PolyPoint(p5));
                    ps.Add(new PolyPoint(p4, -38.283168768604547672621258854937 / 180.0 * Math.PI * pn));
                    ps.Add(new PolyPoint(p3));
                }
                else
                {
                    ps.Add(new PolyPoint(p3, 38.283168768604547672621258854937 / 180.0 * Math.PI * pn));
                    ps.Add(new PolyPoint(p4));
                    ps.Add(new PolyPoint(p5));
                }
            }
            else if (EndType == 2)
            {
                Point2d p4 = p3 - n * lw;
                // Type 2 turns by π instead of 3π/4. It ends with a 50-unit step against nn and
                // passes ±pn as the extra argument.
                p4 += n.Rotate(3.1415926535897932384626433832795 * pn) * lw;
                Point2d p5 = p4 - nn * 50;
                if (isL)
                {
                    ps.Add(new PolyPoint(p5));
                    ps.Add(new PolyPoint(p4, -pn));
                    ps.Add(new PolyPoint(p3));
                }
                else
                {
                    ps.Add(new PolyPoint(p3, pn));
                    ps.Add(new PolyPoint(p4));
                    ps.Add(new PolyPoint(p5));
                }
            }
            else if (EndType == 3)
            {
                // Type 3 adds only p3 and p4, without the extra argument. Any other type
                // contributes just p3.
                Point2d p4 = p3 - n * lw;
                p4 += n.Rotate(3.1415926535897932384626433832795 * pn) * lw;
                if (isL)
                {
                    ps.Add(new PolyPoint(p4));
                    ps.Add(new PolyPoint(p3));
                }
                else
                {
                    ps.Add(new PolyPoint(p3));
                    ps.Add(new PolyPoint(p4));
                }
            }
            else ps.Add(new PolyPoint(p3));
        }
        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pt"></param>
        /// <param name="n"></param>
        /// <param name="nn"></param>
        /// <param name="isL"></param>
        /// <param name="lw"></param>
        public override void DrawWg(Snow.Geometry g, Point2d pt, Vector2d n, Vector2d nn,
            bool isL, int lw, object obj = null)
        {
            // Read from n before isL can change it; it sets the side of the label offset below.
            int ns = Snow.Geometry.Reading(n);
            if (isL) n = n.R();
            if (isUP) nn = nn.R();
            double l = Angle * (Math.PI / 180);
            double p1 = Math.Cos(l) * yanshen;
            double p2 = Math.Sin(l) * yanshen;
            nn = nn * p2;
            n = n * p1;
            // n becomes the whole leg vector (cos part along n, sin part along nn), so pt + n *
            // 0.5 is the leg's midpoint.
            n = nn + n;
            string s = yanshen.ToString();
            if (Len2 > 0)
            {
                s += ";60;" + Len2;
            }
            // Passes 2 or 3 according to isL, plus obj, to g.EditText before the text is drawn.
            g.EditText(new Tuple<int, int, object>(isL ? 2 : 3, 0, obj));
            pt = pt + n * 0.5;
            n = n.Normal();
            nn = n.Rotate90();
            if (!isUP) nn = nn.R();
            if (!isL) nn = nn.R();
            // Shifts the label 80 units off the leg midpoint. The side is set by isUP, isL and ns.
            pt = pt + nn * 80 * ns;
            // Makes n read positive before its angle is used as the text rotation.
            if (Snow.Geometry.Reading(n) == -1) n = n.R();
            g.DrawString(s, pt.To3d(), 100, n.Angle(), 0.7, 5);
        }
        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="f"></param>
        public override void WriteFiele(SnowFile f)
        {
            // The leading 1 tags this end type. ReadFiele starts at the base data, so the fields
            // after the tag must stay in the same order in both methods.
            f.WriteByte(1);
            base.WriteFiele(f);
            f.WriteInt16(yanshen);
            f.WriteUInt16(heightLen);
            f.WriteByte(Ang);
        }
        /// <summary>
        /// 从文件读取
        /// </summary>
        /// <param name="f"></param>
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            yanshen = f.ReadInt16();
            heightLen = f.ReadUInt16();
            Ang = f.ReadByte();
        }
        /// <summary>
        /// 长度
        /// </summary>
        /// <param name="zj"></param>
        /// <returns></returns>
        public override int Length(int zj)
        {
            // With NoYanShen, yanshen is returned unchanged and no deduction is made.
            if (NoYanShen) return yanshen;
            int t = yanshen;
            if (Len2 > 0)
            {
                t = Math.Max(yanshen, (short)Len2);
            }
            // The longer of the two lengths, minus GetKoujian's deduction for this angle, floored
            // at 0. For example, yanshen 200, Len2 300 and a deduction of 20 give 280.
            zj = GetKoujian(this.Angle, zj);
            if (t < zj) return 0;
            return t - zj;
        }
        /// <summary>
        /// 计算长度
        /// </summary>
        /// <param name="zj"></param>
        /// <param name="L1"></param>
        /// <param name="L2"></param>
        public override void Length(int zj, ref int L1, ref int L2)
        {
            L1 = L2 = yanshen;
            if (NoYanShen) return;
            // L2 takes Len2 only when one is set. Both results then lose the same deduction and
            // are floored at 0.
            if (Len2 > 0) L2 = Len2;
            zj = GetKoujian(this.Angle, zj);
            L1 -= zj;
            L2 -= zj;
            if (L1 < 0) L1 = 0;
            if (L2 < 0) L2 = 0;
        }
        /// <summary>
        /// 根据表达式改变多边形的值
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        public override SteelEnd ReceiveInput(string txt, int f)
        {
            bool have = txt.StartsWith("-");
            // Blank text only flips isUP.
            if (txt.Trim() == "")
            {
                if (!have) isUP = !isUP;
                return this;
            }
            int ang = UtilityB.GetLen_4(ref txt);
            // A positive angle parsed from the text is applied through Angle, so its 10–135 limit
            // holds.
            if (ang > 0) Angle = ang;
            int h = 0; int h2 = 0;
            SteelEnd.FormatA(ref txt, ref h, ref h2, true);
            if (h == 0)//当只有一个参数的时候可能是否弯曲
            {
                // With no length given, "D" returns null and anything else leaves the end
                // unchanged.
                if (txt.Trim() == "D") return null;
                else return this;
            }
            // This local yanshen shadows the field, which is why the field is later written as
            // this.yanshen.
            int yanshen = 0; int h3 = 0;
            SteelEnd.FormatA(ref txt, ref yanshen, ref h3, false);
            // A further length pair produces a new end instead of changing this one: a type-2 end
            // whose second leg is the further pair.
            if (yanshen > 0)
            {
                return NewEnd(string.Format("2,{0},{1},{2},{3},{4},{5}", isUP ? 1 : 0, Angle, h, h2, yanshen, h3));
            }
            // A negative first length flips the side, unless the text itself began with "-".
            if (h < 0 && !have) isUP = !isUP;
            this.yanshen = (short)Math.Abs(h);
            this.Len2 = (short)Math.Abs(h2);
            if (this.yanshen == Len2) Len2 = 0;
            return this;
        }




        /// <summary>
        /// 单角钢
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "1#";
        }





        /// <summary>
        /// /返回字符串， 分段号.排序号.达式号.类别(0:直端部，1:角钢端部，2：槽钢角头类，3：槽钢外端部，4：槽钢内端部，5：扁钢端子)
        /// </summary>
        public override string GetString()
        {
            // Produces the same field order the string constructor reads back, with EndType
            // included.
            return string.Format("1,{0},{1},{2},{3},{4}", isUP ? 1 : 0, Angle, yanshen, Len2, EndType);
        }



    }
}
