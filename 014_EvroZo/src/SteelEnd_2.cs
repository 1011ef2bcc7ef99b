/*
 * Models a rebar end made of two straight legs: a first leg of length lenA set at an angle to the
 * bar, then a second leg of signed length lenZ running along the bar direction, each with an
 * optional second length. Six values (direction flag, angle and four lengths) move between a
 * packed-int constructor, the comma text written by GetString and read by the string constructor,
 * and a binary record tagged with byte 2. GetLine and DrawWg turn the values into polyline points
 * and dimension labels, and Length subtracts bend deductions. ReceiveInput edits the values from
 * typed text, the first leg when f is 0 and the second leg otherwise.
 */
using System;
using Grand;
using System.Collections.Generic;
using Snow;
using System.Windows.Forms;
using EControls;

namespace EvroZo
{
    /// <summary>
    /// 两段加折钢筋节点
    /// </summary>
    public class SteelEnd_2 : SteelEnd
    {
        /// <summary>
        /// 长度使用ushort会节约空间
        /// </summary>
        ushort lenA = 500, lenA2 = 0;
        /// <summary>
        /// The sign of lenZ carries the fold side of the second leg (see isFan and GetNumber).
        /// lenA2 and lenZ2 hold an optional second length, and zero means there is none.
        /// </summary>
        short lenZ = 200, lenZ2 = 0;
        byte angle = 90;

        //角度,长度1,长度2

        public SteelEnd_2(int len1, int len2, int a= 90, bool isup = false)
            
        {
            lenA= 500; lenZ = 200; angle = 90;
            len1=Math.Abs(len1);
            // Each int packs two lengths, the low 16 bits first and the high 16 bits second: len1
            // = (300 << 16) | 500 gives lenA 500 and lenA2 300. A high half equal to the low half
            // is dropped to 0.
            lenA = (ushort)((len1 & 0xFFFF));
            lenA2 = (ushort)(len1 >> 16);
            if (lenA == lenA2)
            {
                lenA2 = 0;
            }
            len1 = Math.Abs(len2);
            lenZ =(short) ((len1 & 0xFFFF));
            lenZ2 = (short)(len1>> 16);
            if (lenZ == lenZ2)
            {
                lenZ2 = 0;
            }
            // The packed value was made positive above, so the sign of len2 is put back on lenZ
            // alone to keep the fold side.
            if(len2<0)
            {
                lenZ = (short)-lenZ;
            }
            // This goes through the Angle setter, so an angle outside 10 to 135 leaves the default
            // 90.
            Angle = a; isUP = isup;
        }
        public SteelEnd_2(SnowFile f)
            
        {
            lenA = 500; lenZ = 200; angle = 90;
            ReadFiele(f);
        }
        public SteelEnd_2()
            
        {
            lenA = 500; lenZ = 200; angle = 90;
        }

        public SteelEnd_2(string v)
           
        {
            lenA = 500; lenZ = 200; angle = 90; 
            // Expects the GetString layout: item 0 is the type tag and is not read, item 1 is the
            // direction flag (positive means up), item 2 is the angle, and items 3 to 6 are lenA,
            // lenA2, lenZ and lenZ2. Fewer than seven items throws IndexOutOfRangeException, and
            // the angle is cast to byte without the 10 to 135 check.
            string[] ss = v.Split(',');  
            isUP = Text.Val(ss[1])>0; 
            angle =(byte) Text.Val(ss[2]);
            lenA = (ushort)Text.Val(ss[3]);
            lenA2 = (ushort)Text.Val(ss[4]);
            lenZ = (short)Text.Val(ss[5]);
            lenZ2 = (short)Text.Val(ss[6]);
        }
        /// <summary>
        /// Index 0 is the angle and indexes 1 to 4 are lenA, lenA2, lenZ and lenZ2. Other indexes
        /// read as 0 and writes to them are ignored; writes are cast without any range check.
        /// </summary>
        public override int this[int i] { get { 
                switch (i)
                {
                    case 0: return angle;
                    case 1: return lenA; 
                    case 2: return lenA2; 
                    case 3: return lenZ; 
                    case 4: return lenZ2;

                    default: return 0;
                }
            }
            set { 
                switch (i)
                {
                    default: return;
                    case 0:
                        angle = (byte)value;
                        break;
                    case 1:
                        lenA = (ushort)value; 
                        break;
                    case 2:
                        lenA2 = (ushort)value; 
                        break;
                    case 3:
                        lenZ = (short)value; 
                        break;
                    case 4:
                        lenZ2 = (short)value;
                        break;
                }
            }
        }

        internal override bool IsSame(SteelEnd e)
        {
            if (!(e is SteelEnd_2)) return false;
            var a = (SteelEnd_2)e;
            // Two ends are equal only when the other end is also this type and all six stored
            // values match, including the sign of lenZ.
            return isUP == a.isUP && lenA== a.lenA && lenA2 == a.lenA2
                && lenZ == a.lenZ && lenZ2 == a.lenZ2 && angle == a.angle;
        }

        /// <summary>
        /// 角度
        /// </summary>
        public int Angle
        {
            get { return angle; }
            set
            { 
                // A negative angle counts as its absolute value, and a value outside 10 to 135
                // degrees is ignored, so the previous angle stays.
                value = Math.Abs(value);
                if (value > 135 || value<10) return ;
                angle = (byte)value; 
            }
        }
        /// <summary>
        /// 角度
        /// </summary>
        public override int GetAngle()
        {
            return angle;
        }
        /// <summary>
        /// 返回高差
        /// </summary>
        /// <returns></returns>
        public override int GetHeight()
        {
            // The height is the rise of the first leg, sin(angle) times lenA truncated, so 45
            // degrees with 500 gives 353. When a second first-leg length exists, the height is 0.
            if (lenA2 > 0) return 0;
            int hig = (int)(Math.Sin(Angle/180.0*Math.PI) * lenA);
            return hig;
        }
        public override string GetValue(int i)
        {
            switch (i)
            {
                case 0: return angle.ToString();
                // The second length is appended only when it is positive, so 500 with 300 shows
                // "500+300". Index 2 keeps the sign of lenZ.
                case 1: return lenA + (lenA2 > 0 ? "+" + lenA2 : ""); 
                case 2: return lenZ + (lenZ2 > 0 ? "+" + lenZ2 : "");  
                default: return "";
            }

        }
        public override int  GetNumber()
        {
            // Shape code: at 90 degrees a negative lenZ gives 11 or 12, otherwise 7 or 8. Any
            // other angle gives 5 or 6. The higher number of each pair is used when isUP is set.
            if (Angle == 90)
            {
                if (lenZ < 0)
                {
                    return isUP ? 12 : 11;
                }
                return isUP ? 8 : 7;
            }
            return isUP ? 6 : 5;
        }
        internal override string[] GetSizes()
        {
            var e = new string[3];
            e[0] = GetNumber().ToString();
            e[1] = lenA.ToString();
            e[2] = Math.Abs(lenZ).ToString();
            if (lenA2 > 0)
            {
                e[1] += "+" + lenA2;
            }
            if (lenZ2 != 0)
            {
                e[2] += "+" + Math.Abs(lenZ2);
            }

            return e;
        }
        public override string GetString()
        {
            // Output such as "2,1,90,500,0,200,0" is the text that the string constructor reads
            // back.
            return string.Format("2,{0},{1},{2},{3},{4},{5}",
            isUP ? 1 : 0, Angle, lenA, lenA2, lenZ, lenZ2
            );
        }

        /// <summary>
        /// 获取加工信息
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="n"></param>
        /// <param name="nn"></param>
        /// <param name="ps"></param>
        /// <param name="isL"></param>
        /// <param name="lw"></param>
        public override void GetLine(Point2d pt, Vector2d n, Vector2d nn, List<PolyPoint> ps, bool isL, int lw)
        {
            // isL replaces n with n.R() and isUP does the same for nn, so the same lengths serve
            // either bar end and either bend side.
            if (isL) n = n.R();

            if (isUP) nn = nn.R();
            //计算夹角
            double R = angle * Math.PI / 180;
            double cosR = Math.Cos(R) * lenA;
            double sinR = Math.Sin(R) * lenA;
            // pto is the end of the first leg, with lenA split into cos(angle) along n and
            // sin(angle) along nn. At 90 degrees it lies 500 along nn with a near-zero part along
            // n.
            var pto = pt + (nn * sinR + n * (cosR));

            // The second leg runs along n by the signed lenZ, so a negative lenZ points back
            // toward the start.
            var pt1 = pto + n * lenZ;

            if (isL)
            {
                ps.Add(new PolyPoint(pt1));
                ps.Add(new PolyPoint(pto));
            }
            else
            {
                ps.Add(new PolyPoint(pto));
                ps.Add(new PolyPoint(pt1));

            }
             
        }

        /// <summary>
        /// 绘制加工图
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pt"></param>
        /// <param name="n"></param> 
        public override void DrawWg(Geometry g, Point2d pt, Vector2d n, Vector2d nn, bool isL, int lw, object obj = null)
        {
            // r is taken from n before any adjustment and scales the 80-unit label offset. Its
            // sign decides which side of each leg the labels land on.
            int r = Geometry.Reading(n);
            //是否反向绘制
            if (isL) n = n.R();
            //弯曲方向
            if (isUP) nn = nn.R();
            //计算夹角
            double R = angle * Math.PI / 180;
            double cosR = Math.Cos(R) * lenA;
            double sinR = Math.Sin(R) * lenA;
            var pt1 = pt + (nn * sinR + n * (cosR));
            var pt2 = pt1 + n * lenZ; 


            //绘制第一段钢筋长度
            var s1 = lenA.ToString() + (lenA2 > 0 ? "+" + lenA2.ToString() : "");
            // n and nn are reused for the label. n becomes the leg direction, and nn is that
            // direction scaled by Geometry.Reading, which sets the text angle. The Rotate90 of n,
            // adjusted by isL and isUP, gives the offset direction.
            n = pt1 - pt;
            var mPt = pt + n * 0.5;
            n = n.Normal();
            nn = n * Geometry.Reading(n);
            n = n.Rotate90();
            if (!isL) n = n.R();
            if (!isUP) n = n.R();
            mPt += n * r * 80;
            // Before drawing, each label is tagged with 2 or 3 by isL, with 0 for the first leg or
            // 1 for the second, and with the caller's obj.
            g.EditText(new Tuple<int, int, object>(isL ? 2 : 3, 0, obj));
            g.DrawString(s1, mPt.To3d(), 100, nn.Angle(), 0.7, 5);
            //绘制第二段尺寸

            var s2 = Math.Abs(lenZ).ToString() + (lenZ2 > 0 ? "+" + lenZ2.ToString() : "");
            n = pt2 - pt1;
            mPt = pt1 + n * 0.5;
            n = n.Normal();
            nn = n * Geometry.Reading(n);
            n = n.Rotate90();
            if (!isL) n = n.R();
            if (!isUP) n = n.R();
            // A folded-back second leg changes the sign of r, so its label moves to the other
            // side. When lenZ is positive, the -r below puts the second label opposite the first.
            if (lenZ < 0) r *= -1;
            mPt += n * -r * 80;
            g.EditText(new Tuple<int, int, object>(isL ? 2 : 3, 1, obj));
            g.DrawString(s2, mPt.To3d(), 100, nn.Angle(), 0.7, 5);
        }

        public override void WriteFiele(SnowFile f)
        {
            // The leading byte 2 is the type tag. ReadFiele does not read it and starts at the
            // base fields.
            f.WriteByte(2);
            base.WriteFiele(f);
            f.WriteUInt16(this.lenA);
            f.WriteUInt16(this.lenA2);
            f.WriteInt16(this.lenZ);
            f.WriteInt16(this.lenZ2);
            f.WriteByte(angle);
        }
        public override void ReadFiele(SnowFile f)
        {
            // The order must match WriteFiele after its tag: base fields, then lenA, lenA2, lenZ
            // and lenZ2 as 16-bit values, then the angle byte.
            base.ReadFiele(f);
            this.lenA = f.ReadUInt16();
            this.lenA2 = f.ReadUInt16();
            this.lenZ= f.ReadInt16();
            this.lenZ2 = f.ReadInt16();
            this.angle = f.ReadByte();

        }

        public override int Length(int zj)
        {
            // The raw length is both legs with the fold sign dropped, so 500 and -200 gives 700.
            int len = lenA + Math.Abs(lenZ);
            if (NoYanShen) return len;
            //y用于求交点
            int y = lenZ < 0 ? 180 - angle : angle;
            zj = GetKoujian(angle, zj) + GetKoujian(y, zj);
            // If the deductions exceed the raw length, the result is 0 rather than negative.
            if (len < zj) return 0;
            return len - zj;
        }

        public override void Length(int zj,ref int L1 ,ref int L2)
        {
            L1 = lenA + Math.Abs(lenZ);
            // L1 uses the first lengths, and L2 uses each second length where one is present. With
            // lenA 500, lenA2 300, lenZ 200 and lenZ2 0, L1 is 700 and L2 is 500. Both get the
            // same deduction and floor at 0.
            L2= (lenA2 == 0 ? lenA : lenA2);
            L2 = L2 + (lenZ2 == 0 ? Math.Abs(lenZ) : Math.Abs(lenZ2));
            if (NoYanShen) return;
            int y = lenZ < 0 ? 180 - angle : angle;
            zj = GetKoujian(angle, zj) + GetKoujian(y, zj);
            L1 = L1-zj;
            L2=L2-zj;
            if (L1 < 0) L1 = 0;
            if (L2 < 0) L2 = 0;
        }

        /// <summary>
        /// 接受输入
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="f">0,2</param>
        /// <returns></returns>
        public override SteelEnd ReceiveInput(string txt, int f)
        {
            // When the text starts with "2", a negative second length sets the fold side directly
            // instead of toggling it.
            bool f0 = txt.StartsWith("2");
            if (f == 0)
            {

                // Blank input flips isUP and returns without reading any lengths.
                if (txt.Trim() == "")
                {
                    if (!f0) isUP = !isUP;
                    return this;
                }
                // A leading value read by UtilityB.GetLen_4 sets the angle when it is positive,
                // still limited by the setter.
                int val = UtilityB.GetLen_4(ref txt);
                if (val > 0) Angle = val;
                

            }

            int a = 0;
            int b = 0;
            FormatA(ref txt, ref a, ref b, true);
            if (f == 0)
            {
                // A zero first length leaves the end unchanged. A negative one flips isUP and is
                // stored unsigned.
                if(a==0) return this;
                 
                if (a < 0) isUP = !isUP;
                lenA = (ushort)Math.Abs(a);
                lenA2 = (ushort)Math.Abs(b);
                
            }
            else
            {
                // A zero second length builds a type-1 end from the direction, angle and
                // first-leg values.
                if (a == 0) return NewEnd(string.Format("1,{0},{1},{2},{3}",
            isUP ? 1 : 0,angle, lenA,lenA2));

                // With the "2" prefix the sign of a is kept as given, and a second length equal in
                // size to the first is dropped.
                if (f0)
                {
                    lenZ = (short)a;
                    if (Math.Abs(a) == Math.Abs(b)) b = 0;
                    lenZ2 = (short)Math.Abs(b);
                }
                else
                {
                    // Without the prefix the current fold side is kept, and a negative input
                    // toggles it. With lenZ at -200, input 300 gives -300 and input -300 gives
                    // 300.
                    bool isF = lenZ< 0;
                    if (a < 0  && !f0)
                        isF = !isF;
                   
                    
                    a = Math.Abs(a);
                    
                    if (a == Math.Abs(b)) b = 0;
                    if (isF) a = -a;
                    lenZ = (short)a;
                    lenZ2 = (short)Math.Abs(b);
                    
                }
                
            }
            return this;
        }

        public override string ToString()
        {
            return "2级带折钢筋节点";
        }
        /// <summary>
        /// 是否为翻转
        /// </summary>
        public bool isFan { get { return lenZ < 0; } }
    }

     
}
