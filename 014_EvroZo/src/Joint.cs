/*
 * Models one joint on a reinforcing bar: its type, its length along the bar, its centre position
 * X, and Head and Tail links to the neighbouring joints. Sleeve, reverse-sleeve and butt-weld
 * joints are given length zero by 更新锁 whenever a joint is built or read. Draw is called in turn
 * along a bar with a shared running point pt and a shared point list ps. Each call adds X to pt,
 * so X acts as an offset from the point left by the previous call; it then ends the polyline
 * collected so far at this joint, labels that piece with a length and hands back a fresh list for
 * the next piece. EndDraw draws only the joint symbol, and WriteFiele and the reading constructor
 * must keep the same field order.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvroZo {
    /// <summary>
    /// 钢筋接头
    /// </summary>
    public class Joint {
        /// <summary>
        /// 接头类型
        /// </summary>
        public JointType JointType;
        /// <summary>
        /// 接头长度
        /// </summary>
        public int Lenght;
        /// <summary>
        /// 接头X坐标
        /// </summary>
        public double inX;
        /// <summary>
        /// 接头左侧接头
        /// </summary>
        public Joint Head;
        /// <summary>
        /// 接头右侧接头
        /// </summary>
        public Joint Tail;


        /// <summary>
        /// The l passed for Taotong, Fantao and Duihan is discarded, because 更新锁 runs last and sets
        /// their length to zero.
        /// </summary>
        public Joint(JointType jt , int l , double x) {
            this.JointType = jt;
            Lenght = l;
            X = x;
            更新锁();
        }
        /// <summary>
        /// With length 0 for these three types, BW, Left and Right all collapse onto X, and labels
        /// add no half length for them.
        /// </summary>
        private void 更新锁() {
            if (JointType == JointType.Taotong || JointType == JointType.Fantao || JointType == JointType.Duihan) {
                Lenght = 0;
            }
        }
        /// <summary>
        /// The setter drops the fraction toward zero: 1234.8 is stored as 1234 and -12.5 as -12.
        /// </summary>
        public double X {
            get => inX;
            set => inX = (int)value;
        }
        /// <summary>
        /// 接头右端X坐标
        /// </summary>
        public double Right {
            get {
                double x = 0.5 * Lenght;
                return X + x;
            }
        }
        /// <summary>
        /// 接头左端X坐标
        /// </summary>
        public double Left {
            get => X - BW;
        }
        /// <summary>
        /// This is half the joint length, so a 600 lap gives 300 on each side of X.
        /// </summary>
        public double BW => 0.5 * Lenght;
        /// <summary>
        /// 判断接头是否冲突
        /// </summary>
        /// <param name="len"></param>
        /// <param name="n"></param>
        /// <param name="nn"></param>
        /// <returns></returns>
        public int JiaCha(ref double len , Vector2d n , Vector2d nn) {
            // len is passed by ref, so the caller gets back the length remaining past this joint's
            // centre and can reuse that remainder for the next joint.
            len = len - X;
            // Code 2 means less than 50 remains past this joint's right end. Example: len 1200, X
            // 1000 and BW 300 leave 200 - 300 = -100, which is below 50.
            if (len - BW < 50) {
                return 2;
            }
            double r = 0;
            if (Head != null) {
                r = Head.BW;
            }
            // Code 1 means the left end comes within 50 of the previous joint's half length.
            // Example: a Head of length 400 gives r = 250, and this joint with X 500 and length
            // 600 has Left 200 < 250.
            r += 50;
            if (Left < r) {
                return 1;
            }
            // 0 means neither clash was found.
            return 0;
        }
        /// <summary>
        /// 绘制接头
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pt"></param>
        /// <param name="n"></param>
        /// <param name="nn"></param>
        /// <param name="ps"></param>
        /// <param name="LineWidth"></param>
        /// <param name="txtH"></param>
        public void Draw(Geometry g , ref Point2d pt , Vector2d n , Vector2d nn , ref List<PolyPoint> ps , double LineWidth , double txtH) {
            // Types not listed draw nothing and leave pt and ps unchanged.
            switch (JointType) {
                case JointType.Daje:
                    __JieTou(g , ref pt , n , nn , ref ps , LineWidth , txtH);
                    break;
                case JointType.Taotong:
                case JointType.Fantao:
                case JointType.Duihan:
                    __Fantao(g , ref pt , n , nn , ref ps , LineWidth , txtH);
                    break;
                case JointType.Danmian:
                case JointType.Shuangmian:
                    __Danmian(g , ref pt , n , nn , ref ps , LineWidth , txtH);
                    break;
            }
        }
        /// <summary>
        /// 绘制端头
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pt"></param>
        /// <param name="n"></param>
        /// <param name="nn"></param>
        /// <param name="LineWidth"></param>
        /// <param name="color"></param>
        public void EndDraw(Geometry g , ref Point2d pt , Vector2d n , Vector2d nn , double LineWidth , Color color) {
            // pt is moved to this joint's centre and stays there for the caller, as it does in
            // Draw.
            pt = pt + n * X;
            double t = 0;
            switch (JointType) {
                case JointType.Taotong:
                case JointType.Fantao:
                    // The sleeve symbol is a thick bar 160 long, centred on the joint, with width
                    // three times max(30, LineWidth).
                    t = Math.Max(30 , LineWidth) * 3;
                    g.DrawLine(pt - n * 80 , pt + n * 80 , t , t);
                    if (JointType == JointType.Fantao) {
                        // Reverse sleeves are overdrawn in white from each end toward the centre,
                        // then the caller's colour is restored.
                        g.SetColor(1 , 1 , 1);
                        g.DrawLine(pt - n * 70 , pt , t , 0);
                        g.DrawLine(pt + n * 70 , pt , t , 0);
                        g.SetColor(color);
                    }
                    break;
                case JointType.Duihan:
                    t = Math.Max(30 , LineWidth) * 1.5;
                    // A butt weld is shown as a filled circle sized 1.5 times max(30, LineWidth).
                    g.FillCircle(pt.To3d() , t);
                    break;
                case JointType.Danmian:
                case JointType.Shuangmian:
                    // A weld is a band spanning the joint length. Its two ends are shifted half a
                    // line width to opposite sides across the bar, drawn thick and then traced
                    // with a thin white line.
                    double l = 0.5 * Lenght;
                    Point2d p1 = pt - n * l;
                    Point2d p2 = pt + n * l;

                    l = 0.5 * LineWidth;
                    p1 += nn * l;
                    p2 -= nn * l;

                    t = 2 * LineWidth;
                    g.DrawLine(p1 , p2 , t , t);
                    g.SetColor(1 , 1 , 1);
                    g.DrawLine(p1 , p2);
                    g.SetColor(color);
                    break;
            }
        }
        /// <summary>
        /// 绘制搭接接头
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pt"></param>
        /// <param name="n"></param>
        /// <param name="nn"></param>
        /// <param name="ps"></param>
        /// <param name="LineWidth"></param>
        /// <param name="txtH"></param>
        private void __JieTou(Geometry g , ref Point2d pt , Vector2d n , Vector2d nn , ref List<PolyPoint> ps , double LineWidth , double txtH) {
            pt = pt + n * X;
            double ha = Lenght * 0.5;
            double t = Math.Max(30 , LineWidth);
            // t is the sideways offset of each bar in the lap. hh is t divided by the constant (t
            // 30 gives hh about 52) and is the run along the bar over which each bar steps aside.
            double hh = t / 0.5773502691896257;

            Point2d p1 = pt - n * ha;
            Point2d p = p1 - n * hh;
            p1 -= nn * t;

            // The incoming bar ends with a step: from p on the centre line, across to p1 offset by
            // -nn*t, then along the full lap length.
            ps.Add(new PolyPoint(p));
            ps.Add(new PolyPoint(p1));
            ps.Add(new PolyPoint(p1 + n * Lenght));

            g.DrawPolyline(ps , LineWidth , false);
            // The label is X plus half this lap, plus half the previous joint's length when that
            // is positive. Example: X 1000, length 600 and a Head lap of 400 give 1000 + 300 + 200
            // = 1500.
            int te = (int)(X + ha);
            if (Head != null) {
                if (Head.Lenght > 0) {
                    te += (int)(Head.Lenght * 0.5);
                }
            }
            // ps[ps.Count - 4] is the point before the three just added, so ps must hold at least
            // one point on entry. The label spans from that point to p.
            Geometry.DrawLineString(g , te.ToString() , ps[ps.Count - 4].Point() , p , txtH , false , LineWidth + 30 , 0.7);
            // A new list goes back through ref. The outgoing bar starts a lap length before p1 on
            // the +nn side, reaches the lap's right end and steps back to the centre line, so the
            // two bars overlap side by side.
            ps = new List<PolyPoint>();
            p1 = pt + n * ha;
            p = p1 + n * hh;
            p1 += nn * t;

            ps.Add(new PolyPoint(p1 - n * Lenght));
            ps.Add(new PolyPoint(p1));
            ps.Add(new PolyPoint(p));
        }
        private void __Fantao(Geometry g , ref Point2d pt , Vector2d n , Vector2d nn , ref List<PolyPoint> ps , double LineWidth , double txtH) {
            pt = pt + n * X;

            // For these zero-length joints the current piece simply ends at the joint centre, and
            // the next piece starts there.
            ps.Add(new PolyPoint(pt));
            g.DrawPolyline(ps , LineWidth , false);

            int te = (int)X;
            if (Head != null) {
                if (Head.Lenght > 0) {
                    te += (int)(Head.Lenght * 0.5);
                }
            }
            // ps[ps.Count - 2] is the point before the joint centre, so ps must hold at least one
            // point on entry. No own half length is added because these types have length zero.
            Geometry.DrawLineString(g , te.ToString() , ps[ps.Count - 2].Point() , pt , txtH , false , LineWidth + 30 , 0.7);
            ps = new List<PolyPoint>();
            ps.Add(new PolyPoint(pt));
        }
        private void __Danmian(Geometry g , ref Point2d pt , Vector2d n , Vector2d nn , ref List<PolyPoint> ps , double LineWidth , double txtH) {
            pt = pt + n * X;

            ps.Add(new PolyPoint(pt));
            g.DrawPolyline(ps , LineWidth , false);
            int te = (int)X;
            if (Head != null) {
                if (Head.Lenght > 0) {
                    te += (int)(Head.Lenght * 0.5);
                }
            }
            // Unlike sleeves, a weld adds its own half length. Example: X 2000, a Head of length 0
            // and an own length of 200 give a label of 2100.
            te += (int)(Lenght * 0.5);
            Geometry.DrawLineString(g , te.ToString() , ps[ps.Count - 2].Point() , pt , txtH , false , LineWidth + 30 , 0.7);
            ps = new List<PolyPoint>();
            ps.Add(new PolyPoint(pt));
        }

        public void WriteFiele(SnowFile f) {
            // The layout is a leading Int16 0, then the type as one byte, the length as Int32 and
            // X as double. The reading constructor consumes exactly this order.
            f.WriteInt16(0);
            f.WriteByte((byte)JointType);
            f.WriteInt32(Lenght);
            f.WriteDouble(X);

        }
        public Joint(SnowFile f) {
            // The leading Int16 is read and discarded.
            f.ReadInt16();
            int t = f.ReadByte();
            JointType = (JointType)(byte)t;

            Lenght = f.ReadInt32();
            X = f.ReadDouble();
            // X passes through the truncating setter, and 更新锁 zeroes the length again for the
            // zero-length types, whatever length was stored.
            更新锁();
        }

        /// <summary>
        /// Caps X at a limit built from yc. Subtract Head's half length, or LEnd.Length for a joint
        /// with no Head, then subtract this joint's half length. Example: yc 9000, Head BW 200 and
        /// own BW 300 give 8500, so x 9200 becomes 8500 and x 8000 stays. If the limit is not above
        /// BW, x is used unchanged.
        /// </summary>
        public void SetX(double x , int yc , SteelEnd LEnd , float zj) {
            double ds = yc;
            if (Head == null) {
                if (LEnd != null) {
                    ds -= LEnd.Length((int)zj);
                }
            } else {
                ds -= Head.BW;
            }
            ds -= BW;
            if (ds > BW && x > ds) {
                X = ds;
            } else {
                X = x;
            }
        }

        public override string ToString() {
            // Unlisted types fall back to object's ToString.
            switch (JointType) {
                case JointType.Daje:
                    return "搭接" + Lenght.ToString();
                case JointType.Taotong:
                    return "骑通";
                case JointType.Fantao:
                    return "反骑通";
                case JointType.Duihan:
                    return "对焊（墩台缝）";
                case JointType.Danmian:
                    return "单面焊" + Lenght.ToString();
                case JointType.Shuangmian:
                    return "双面焊" + Lenght.ToString();
            }
            return base.ToString();
        }
    }
}
