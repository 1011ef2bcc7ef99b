/*
 * Holds a three-leg bar end: a first leg of length1 at angle (cos toward n, sin toward nn), a
 * second of length2 along nn and a third of length3 along n, reversed when length3 is negative.
 * Each leg may carry a second length in its B field, shown after a comma and summed as the
 * alternate total L2. GetString and the string constructor, and WriteFiele and ReadFiele, carry
 * the same eight values. ReceiveInput edits them one leg at a time.
 */
using System;
using System.Collections.Generic;
using Grand;
using Snow;

namespace EvroZo
{
    public class SteelEnd_4 : SteelEnd
    {
        ///<summary>第一段长度</summary>
        ushort length1;
        ///<summary>第一段长度（第二段）</summary>
        ushort length1B;
        ///<summary>第二段长度</summary>
        short length2;
        ///<summary>第二段长度（第二段）</summary>
        short length2B;
        ///<summary>第三段长度</summary>
        short length3;
        ///<summary>第三段长度（第二段）</summary>
        short length3B;
        ///<summary>角度</summary>
        byte angle;

        /// <summary>
        /// Each int packs two lengths: low 16 bits to the main field, higher bits to its B field,
        /// cleared when both halves are equal. E.g. len1 = 200*65536 + 300 gives length1 300 and
        /// length1B 200. The default a of 90 is outside the setter's 10–80 range, so angle stays
        /// 45.
        /// </summary>
        public SteelEnd_4(int len1, int len2, int len3, int a = 90, bool isup = false)
        {
            this.length1 = 200;
            this.length2 = 300;
            this.length3 = 200;
            this.angle = 45;
            len1 = Math.Abs(len1);
            this.length1 = (ushort)(len1 & 0xFFFF);
            length1B = (ushort)(len1 >> 16);
            if (length1 == length1B)
            {
                length1B = 0;
            }
            len1 = Math.Abs(len2);
            length2 = (short)(len1 & 0xFFFF);
            length2B = (short)(len1 >> 16);
            if (length2 == length2B)
            {
                length2B = 0;
            }
            len1 = Math.Abs(len3);
            length3 = (short)(len1 & 0xFFFF);
            length3B = (short)(len1 >> 16);
            if (length3 == length3B)
            {
                length3B = 0;
            }
            // len1 now holds |len3|, so the original argument is tested to put the sign back on
            // length3 only.
            if (len3 < 0)
            {
                length3 = (short)-length3;
            }
            this.Angle = a;
            this.isUP = isup;
        }

        /// <summary>
        /// ReadFiele starts with the base data and skips the type byte 4 that WriteFiele writes
        /// first, so f must already be past it.
        /// </summary>
        public SteelEnd_4(SnowFile f)
        {
            this.length1 = 200;
            this.length2 = 300;
            this.length3 = 200;
            this.angle = 45;
            ReadFiele(f);
        }

        public SteelEnd_4()
        {
            this.length1 = 200;
            this.length2 = 300;
            this.length3 = 200;
            this.angle = 45;
        }

        /// <summary>
        /// ss[0] is skipped; ss[1]..ss[8] follow the GetString order, so v needs at least nine
        /// parts. angle is assigned directly, bypassing the 10–80 check.
        /// </summary>
        public SteelEnd_4(string v)
        {
            this.length1 = 200;
            this.length2 = 300;
            this.length3 = 200;
            this.angle = 45;
            string[] ss = v.Split(',');
            this.isUP = Grand.Text.Val(ss[1]) > 0;
            angle = (byte)Grand.Text.Val(ss[2]);
            this.length1 = (ushort)Grand.Text.Val(ss[3]);
            this.length1B = (ushort)Grand.Text.Val(ss[4]);
            this.length2 = (short)Grand.Text.Val(ss[5]);
            length2B = (short)Grand.Text.Val(ss[6]);
            this.length3 = (short)Grand.Text.Val(ss[7]);
            this.length3B = (short)Grand.Text.Val(ss[8]);
        }

        /// <summary>
        /// Length3's sign is compared too, so opposite third-leg directions are not the same.
        /// </summary>
        internal override bool IsSame(SteelEnd e)
        {
            if (!(e is SteelEnd_4))
            {
                return false;
            }
            SteelEnd_4 d = (SteelEnd_4)e;
            return this.isUP == d.isUP && this.length1 == d.length1 && this.length1B == d.length1B && this.length2 == d.length2 && this.length2B == d.length2B && this.length3 == d.length3 && this.length3B == d.length3B && this.angle == d.angle;
        }

        public int Angle
        {
            get
            {
                return angle;
            }
            set
            {
                // -30 stores 30; 85 or 5 leaves angle unchanged without error.
                value = Math.Abs(value);
                if (value > 80 || value < 10)
                {
                    return;
                }
                angle = (byte)value;
            }
        }

        public override int GetAngle()
        {
            return angle;
        }

        /// <summary>
        /// 获取高
        /// </summary>
        public override int GetHeight()
        {
            // A leg with a second length returns 0. Otherwise 45 degrees and length1 200 give
            // sin(45°)*200 = 141.4, truncated to 141.
            if (length1B > 0)
            {
                return 0;
            }
            int height = (int)(Math.Sin(this.Angle / 180.0 * Math.PI) * length1);
            return height;
        }

        public override string GetValue(int i)
        {
            // Index 0 is the angle and 1–3 the legs, each with its B value when positive; length3
            // keeps its sign here, unlike GetSizes.
            switch (i)
            {
                case 0:
                    return angle.ToString();
                case 1:
                    return length1.ToString() + (length1B > 0 ? ("," + length1B) : "");
                case 2:
                    return length2.ToString() + (length2B > 0 ? ("," + length2B) : "");
                case 3:
                    return length3.ToString() + (length3B > 0 ? ("," + length3B) : "");
                default:
                    return "";
            }
        }

        public override int GetNumber()
        {
            // One of four codes, chosen by length3's sign (the isFan test) and isUP.
            if (length3 < 0)
            {
                if (isUP)
                {
                    return 16;
                }
                return 15;
            }
            else
            {
                if (isUP)
                {
                    return 61;
                }
                return 51;
            }
        }

        /// <summary>
        /// The third leg loses its sign here because the code in f[0] already reflects it.
        /// </summary>
        internal override string[] GetSizes()
        {
            string[] f = new string[4];
            f[0] = GetNumber().ToString();
            f[1] = length1.ToString();
            f[2] = length2.ToString();
            f[3] = Math.Abs(this.length3).ToString();
            if (length1B > 0)
            {
                f[1] += "," + length1B;
            }
            if (length2B > 0)
            {
                f[2] += "," + length2B;
            }
            if (length3B != 0)
            {
                f[3] += "," + Math.Abs(length3B);
            }
            return f;
        }

        public override string GetString()
        {
            // The leading 4 matches WriteFiele's type byte.
            return string.Format("4,{0},{1},{2},{3},{4},{5},{6},{7}", isUP ? 1 : 0, Angle, length1, length1B, length2, length2B, length3, length3B);
        }

        /// <summary>
        /// Appends p1, p2 and p3, not pt. Angle 45 and length1 200 put p1 about 141.4 along both n
        /// and nn. With isL the three points are appended in reverse.
        /// </summary>
        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn, List<PolyPoint> ps, bool isL, int lw)
        {
            if (isL)
            {
                n = n.R();
            }
            if (isUP)
            {
                nn = nn.R();
            }
            double andangle = this.angle * Math.PI / 180;
            double andangle2 = Math.Cos(andangle) * this.length1;
            double andangle3 = Math.Sin(andangle) * this.length1;
            Point2d p1 = pt + (nn * andangle3 + n * andangle2);
            Point2d p2 = p1 + nn * this.length2;
            Point2d p3 = p2 + n * this.length3;
            if (isL)
            {
                ps.Add(new PolyPoint(p3));
                ps.Add(new PolyPoint(p2));
                ps.Add(new PolyPoint(p1));
            }
            else
            {
                ps.Add(new PolyPoint(p1));
                ps.Add(new PolyPoint(p2));
                ps.Add(new PolyPoint(p3));
            }
        }

        /// <summary>
        /// Rebuilds the GetLine points, then draws one label per leg at its midpoint, offset 80
        /// perpendicular on a side set by isL, isUP, g1 and length3's sign. Before each label,
        /// EditText gets 2 or 3 by isL, the leg index 0–2 and obj.
        /// </summary>
        public override void DrawWg(Geometry g, Point2d pt, Vector2d n, Vector2d nn, bool isL, int lw, object obj = null)
        {
            int g1 = Geometry.Reading(n);
            if (isL)
            {
                n = n.R();
            }
            if (isUP)
            {
                nn = nn.R();
            }
            double andangle = this.angle * Math.PI / 180;
            double andangle2 = Math.Cos(andangle) * this.length1;
            double andangle3 = Math.Sin(andangle) * this.length1;
            Point2d p1 = pt + (nn * andangle3 + n * andangle2);
            Point2d p2 = p1 + nn * this.length2;
            Point2d p3 = p2 + n * this.length3;
            string line = this.length1.ToString() + (this.length1B > 0 ? "," + this.length1B.ToString() : "");
            string line2 = this.length2.ToString() + (this.length2B > 0 ? "," + this.length2B.ToString() : "");
            string line3 = Math.Abs(this.length3).ToString() + (this.length3B > 0 ? "," + this.length3B.ToString() : "");
            n = (p1 - pt);
            Point2d C = pt + n * 0.5;
            n = n.Normal();
            nn = n * Geometry.Reading(n);
            n = n.Rotate90();
            if (!isL) n = n.R();
            if (!isUP) n = n.R();
            C = C + n * 80.0 * g1;
            g.EditText(new Tuple<int, int, object>(isL ? 2 : 3, 0, obj));
            g.DrawString(line, C.To3d(), 100.0, nn.Angle(), 0.7, 5);
            n = (p2 - p1);
            C = p1 + n * 0.5;
            n = n.Normal();
            nn = n * Geometry.Reading(n);
            n = n.Rotate90();
            if (!isL) n = n.R();
            if (!isUP) n = n.R();
            // The second label switches sides when length3 is positive.
            if (length3 > 0)
            {
                n = n * -1;
            }
            C = C + n * 80.0 * g1;
            g.EditText(new Tuple<int, int, object>(isL ? 2 : 3, 1, obj));
            g.DrawString(line2, C.To3d(), 100.0, nn.Angle(), 0.7, 5);
            n = (p3 - p2);
            C = p2 + n * 0.5;
            n = n.Normal();
            nn = n * Geometry.Reading(n);
            n = n.Rotate90();
            if (!isL) n = n.R();
            if (!isUP) n = n.R();
            // A reversed third leg negates g1, which combines with the -80 to pick this label's
            // side.
            if (length3 < 0) g1 *= -1;
            C = C + n * -80 * g1;
            g.EditText(new Tuple<int, int, object>(isL ? 2 : 3, 2, obj));
            g.DrawString(line3, C.To3d(), 100.0, nn.Angle(), 0.7, 5);
        }

        /// <summary>
        /// ReadFiele must read these values back in this order and width.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(4);
            base.WriteFiele(f);
            f.WriteUInt16(this.length1);
            f.WriteUInt16(this.length1B);
            f.WriteInt16(this.length2);
            f.WriteInt16(this.length2B);
            f.WriteInt16(this.length3);
            f.WriteInt16(this.length3B);
            f.WriteByte(this.angle);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            this.length1 = f.ReadUInt16();
            length1B = f.ReadUInt16();
            length2 = f.ReadInt16();
            length2B = f.ReadInt16();
            length3 = f.ReadInt16();
            length3B = f.ReadInt16();
            angle = f.ReadByte();
        }

        /// <summary>
        /// The leg magnitudes are summed, less the GetKoujian deductions for the bends at angle, 90
        /// - angle and 90 unless NoYanShen. A sum below the deduction gives 0.
        /// </summary>
        public override int Length(int zj)
        {
            int len1 = length1 + length2 + Math.Abs(length3);
            if (NoYanShen)
            {
                return len1;
            }
            zj = GetKoujian(angle, zj) + GetKoujian(90 - angle, zj) + GetKoujian(90, zj);
            if (len1 < zj)
            {
                return 0;
            }
            return len1 - zj;
        }

        /// <summary>
        /// L2 uses each nonzero B value in place of its main value. E.g. legs 300 (B 200), 300 and
        /// -200 give L1 800 and L2 700, before the same deduction and clamp at 0.
        /// </summary>
        public override void Length(int zj, ref int L1, ref int L2)
        {
            L1 = length1 + length2 + Math.Abs(length3);
            L2 = (length1B == 0 ? length1 : length1B) + (length2B == 0 ? length2 : length2B) + (length3B == 0 ? Math.Abs(length3) : Math.Abs(length3B));
            if (NoYanShen)
            {
                return;
            }
            zj = GetKoujian(angle, zj) + GetKoujian(90 - angle, zj) + GetKoujian(90, zj);
            L1 = L1 - zj;
            L2 = L2 - zj;
            if (L1 < 0)
            {
                L1 = 0;
            }
            if (L2 < 0)
            {
                L2 = 0;
            }
        }

        /// <summary>
        /// f 0 edits the first leg and angle, f 1 the second leg and any other f the third. A fff_
        /// prefix sets signs as given instead of toggling.
        /// </summary>
        public override SteelEnd ReceiveInput(string txt, int f)
        {
            bool g2 = txt.StartsWith("fff_");
            if (f == 0)
            {
                if (txt.Trim() == "")
                {
                    if (!g2) this.isUP = !this.isUP;
                    return this;
                }
                // A positive angle must still pass the setter's 10–80 check.
                int a = UtilityB.GetLen_4(ref txt);
                if (a > 0) Angle = a;
            }
            int len = 0, len2 = 0;
            FormatA(ref txt, ref len, ref len2);
            // A zero length changes nothing, so 0 cannot clear a leg.
            if (len == 0)
            {
                return this;
            }
            if (f == 0)
            {
                if (len < 0 && !g2) this.isUP = !this.isUP;
                this.length1 = (ushort)Math.Abs(len);
                this.length1B = (ushort)Math.Abs(len2);
            }
            else if (f == 1)
            {
                this.length2 = (short)Math.Abs(len);
                this.length2B = (short)Math.Abs(len2);
            }
            else
            {
                if (g2)
                {
                    this.length3 = (short)len;
                    if (Math.Abs(len) == System.Math.Abs(len2))
                    {
                        len2 = 0;
                    }
                    this.length3B = (short)Math.Abs(len2);
                }
                else
                {
                    // A negative entry flips the current direction: length3 -200 and input -300
                    // make g8 true, then false, storing 300.
                    bool g8 = length3 < 0;
                    if (len < 0) g8 = !g8;
                    len = Math.Abs(len);
                    if (len == Math.Abs(len2))
                    {
                        len2 = 0;
                    }
                    if (g8) len = -len;
                    this.length3 = (short)len;
                    this.length3B = (short)Math.Abs(len2);
                }
            }
            return this;
        }

        public override string ToString()
        {
            return "底座(饺链)钢筋";
        }

        public bool isFan
        {
            get
            {
                return length3 < 0;
            }
        }

    }
}
