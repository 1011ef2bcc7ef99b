/*
 * Represents a straight bar between startPoint and endPoint that can carry end hooks, an ordered
 * chain of joints along its length and several editable text labels. When bit 31 of flags is set,
 * it is instead a stirrup drawn as a rectangle around the segment. Geometry edits come through the
 * StartPoint and EndPoint setters, grips and ReceiveInput, and most of them end in UpdateJoint so
 * that joints which no longer fit are pruned. Draw tags each label with a (kind, index) tuple
 * through EditText, and ReceiveInput dispatches on the same codes when that label is edited.
 * CustomLen_1 and CustomLen_2 hold a length range for plain bars but packed widths and a second
 * length for stirrups, so what they mean depends on IsStirrup. WriteFiele and ReadFiele must keep
 * the same field order, and GetLiaoBiao turns the state into schedule rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Snow;
using Grand;

namespace EvroZo
{
    /// <summary>
    /// 分离式钢筋/箍筋
    /// </summary>
    public class SteelLine : Entity
    {
        /// <summary>
        /// For a plain bar, a nonzero pair with different values marks a length range (isShuoCi).
        /// For a stirrup, the low 16 bits hold one width and the high 16 bits a second width, as
        /// StirrupWidth1 and StirrupWidth2 read them.
        /// </summary>
        public UInt32 CustomLen_1 = 0;
        /// <summary>
        /// The other end of the length range for a plain bar. For a stirrup, a second length that
        /// is shown after a slash when it differs from the drawn length.
        /// </summary>
        public UInt32 CustomLen_2 = 0;

        /// <summary>
        /// Vector, the bar direction, the joint positions and the label placement are all derived
        /// from these two points.
        /// </summary>
        private Point2d startPoint, endPoint;

        /// <summary>
        /// Packed word: the low 8 bits are the line width, bits 23 to 30 the stirrup kind and bit
        /// 31 the stirrup marker. The default 30 gives line width 30 and a plain bar.
        /// </summary>
        private UInt32 flags = 30;
        /// <summary>
        /// Joints in order from startPoint. Each X is the distance from the previous joint, or from
        /// the start for the first one, as GetGripPoints accumulates them. Head and Tail link each
        /// joint to its neighbours in the same order.
        /// </summary>
        private List<Joint> joints = new List<Joint>();

        /// <summary>
        /// 钢筋类型
        /// </summary>
        private SL_2JB_2ZJ steelType;

        /// <summary>
        /// 原材长度
        /// </summary>
        private int stockLength = 9000;

        /// <summary>
        /// Leaves every field at its default; CreateStirrup fills the fields after calling it.
        /// </summary>
        public SteelLine()
        {
        }

        /// <summary>
        /// Copies the spec out of the combined value, and tPoint becomes the label position as a
        /// fraction of the bar. A positive JJ becomes the remark text; otherwise the remark stays
        /// empty.
        /// </summary>
        public SteelLine(SL_2JB_2ZJ_JJ jbzj, Point2d sp, Point2d ep, double tPoint = 0.5)
        {
            steelType = jbzj.SL_2JB_2ZJ;
            startPoint = sp;
            endPoint = ep;
            textPosition = tPoint;

            if (jbzj.JJ > 0)
            {
                remark = string.Concat("", jbzj.JJ);
            }
        }

        /// <summary>
        /// Same as the other constructor, but it takes the spec directly and leaves the remark
        /// empty.
        /// </summary>
        public SteelLine(SL_2JB_2ZJ jbzj, Point2d sp, Point2d ep, double tPoint = 0.5)
        {
            steelType = jbzj;
            startPoint = sp;
            endPoint = ep;
            textPosition = tPoint;
        }

        /// <summary>
        /// 创建箍筋
        /// </summary>
        public static SteelLine CreateStirrup(SL_2JB_2ZJ_JJ jbzj, Point2d sp, Point2d ep, uint width)
        {
            // Widths under 50 produce no stirrup, and the caller gets null.
            if (width < 50)
                return null;

            SteelLine a = new SteelLine();

            a.steelType = jbzj.SL_2JB_2ZJ;

            if (jbzj.JJ > 0)
            {
                a.remark = string.Concat("", jbzj.JJ);
            }

            a.startPoint = sp;
            a.endPoint = ep;
            a.textPosition = 0.5;
            // This value sets bit 31, so IsStirrup is true. (flags >> 23) & 255 gives 1, so
            // StirrupKind is 1, and the low byte gives a line width of 20.
            a.flags = 0x80800014u;
            // The width goes into the low 16 bits, so StirrupWidth1 returns it and StirrupWidth2
            // returns 0 for any width below 65536.
            a.CustomLen_1 = width;

            return a;
        }

        /// <summary>
        /// The raw spec. The setter ignores values whose isMethod is false, so an invalid spec
        /// never replaces the current one.
        /// </summary>
        [Browsable(false)]
        public SL_2JB_2ZJ JBZJ
        {
            get { return steelType; }
            set { if (value.isMethod) steelType = value; }
        }

        /// <summary>
        /// 钢筋类型字符串表达形式
        /// </summary>

        [DisplayName("数量直径"), Category("钢筋"), EntityAttribute(Matching = true)]
        public string JBZJString
        {
            get { return steelType.ToString(); }
            set
            {
                // Parses the text into a spec and keeps the old one when the parse does not yield
                // a valid (isMethod) result.
                SL_2JB_2ZJ t = new SL_2JB_2ZJ(value);
                if (t.isMethod)
                    steelType = t;
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        [Browsable(false)]
        public int SL
        {
            get { return steelType.SL; }
            set
            {
                // Counts below 1, including 0 and negative values, are stored as 1.
                if (value < 1)
                {
                    value = 1;
                }
                steelType.SL = value;
            }
        }

        /// <summary>
        /// 备注  悬挑 暗梁 主筋 架立 缩略
        /// </summary>
        private string remark = "";

        [DisplayName("原材长度"), Category("钢筋"), EntityAttribute(Matching = true)]
        public int YuanCai
        {
            get
            {
                return stockLength;
            }
            set
            {
                // The stock length is the absolute value clamped to 3000..40000; for example,
                // -2000 becomes 2000 and then 3000. ArrangeJoints splits long bars by this value.
                stockLength = Math.Abs(value);

                if (stockLength > 40000)
                {
                    stockLength = 40000;
                }
                else if (stockLength < 3000)
                {
                    stockLength = 3000;
                }
            }
        }

        [DisplayName("备注"), Category("钢筋"), EntityAttribute(Matching = true)]
        public string BZstring
        {
            get
            {
                return remark;
            }
            set
            {
                // Null clears the remark and other values are trimmed, so surrounding spaces never
                // reach the label or the schedule remark.
                if (value == null)
                {
                    remark = "";
                }
                else
                {
                    remark = value.Trim();
                }
            }
        }

        /// <summary>
        /// 编号
        /// </summary>
        private string number = "";
        /// <summary>
        /// 字符串 = 编号+钢筋类型+备注
        /// </summary>
        [DisplayName("编号"), Category("钢筋"), EntityAttribute(Matching = true)]
        public string NumString
        {
            get { return number; }
            set
            {
                // Null clears the number and other values are trimmed. A trailing '-' that
                // survives the trim tells Draw to merge the number into the spec line instead of
                // drawing it on its own.
                if (value == null)
                {
                    number = "";
                }
                else
                {
                    number = value.Trim();
                }
            }
        }

        /// <summary>
        /// 字高显示 = 编号字高,直径字高,长度字高
        /// </summary>

        private int[] textHeights = new int[] { 200, 200, 200 };

        [DisplayName("编号字高"), Category("钢筋"), EntityAttribute(Matching = true)]
        public int TextHeight1
        {
            get { return textHeights[0]; }
            // Takes the absolute value capped at 800. Zero is allowed and hides the number label,
            // because Draw only draws it when this height is positive.
            set { textHeights[0] = Math.Min(800, Math.Abs(value)); }

        }

        [DisplayName("直径字高"), Category("钢筋"), EntityAttribute(Matching = true)]
        public int TextHeight2
        {
            get { return textHeights[1]; }
            // Takes the absolute value capped at 800. This height also sets how far the number
            // label is pushed away from the bar.
            set { textHeights[1] = Math.Min(800, Math.Abs(value)); }

        }

        [DisplayName("长度字高"), Category("钢筋"), EntityAttribute(Matching = true)]
        public int TextHeight3
        {
            get { return textHeights[2]; }
            // Unlike the other two heights, this one is kept at least 1.
            set { textHeights[2] = Math.Max(1, Math.Min(800, Math.Abs(value))); }

        }

        /// <summary>
        /// 文字在钢筋上的位置比例
        /// </summary>

        private double textPosition = 0.5;

        /// <summary>
        /// 端部一
        /// </summary>
        private SteelEnd leftEnd = null;
        /// <summary>
        /// 端部二
        /// </summary>
        private SteelEnd rightEnd = null;

        /// <summary>
        /// Start-to-end vector. Its Normal() is the bar direction used for every projection in this
        /// class.
        /// </summary>
        [Browsable(false)]
        public Vector2d Vector { get { return endPoint - startPoint; } }
        /// <summary>
        /// The bar length as UtilityB.GetLen_1 turns it into an integer. Identical and the length
        /// labels use this value.
        /// </summary>
        [Browsable(false)]
        public int Length { get { return UtilityB.GetLen_1(Vector.Length(), true); } }


        [DisplayName("线宽"), Category("钢筋"), EntityAttribute(Matching = true)]
        public uint LineWidth
        {
            // Only the low byte of flags is read.
            get { return flags & 0xff; }
            set
            {
                // Keeps the new width in 1..255 (300 becomes 44 and 0 becomes 1). It preserves the
                // upper 24 bits, so the stirrup marker and kind are not touched.
                value &= 0xff;
                value = Math.Max(1u, value);
                uint temp = flags & 0xffffff00;
                flags = temp | value;
            }
        }

        [Browsable(false)]
        public Point2d StartPoint
        {
            get
            {
                return startPoint;
            }
            set
            {
                // Moving the start changes the distance to the end, so the current endPoint is
                // clamped into the length range again before the joints are revalidated.
                startPoint = value;

                ClampEndPoint( ref endPoint );

                UpdateJoint();
            }
        }

        [Browsable(false)]
        public Point2d EndPoint
        {
            get
            {
                return endPoint;
            }
            set
            {
                // The new end is clamped into the length range before it is stored.
                ClampEndPoint( ref value );

                endPoint = value;

                UpdateJoint();
            }
        }

        [Browsable( false )]
        public double MinLength
        {
            get
            {
                // With a length range, the shortest allowed length is the smaller of the two
                // values. Otherwise it is the real segment length.
                if( CustomLen_1 > 0 && CustomLen_2 > 0 && CustomLen_1 != CustomLen_2 )
                {
                    return Math.Min( CustomLen_1, CustomLen_2 );
                }

                return Vector.Length();
            }
        }

        [Browsable( false )]
        public double MaxLength
        {
            get
            {
                // Returns the larger range value, or the real length. MinLength and MaxLength
                // agree when there is no range.
                if( CustomLen_1 > 0 && CustomLen_2 > 0 && CustomLen_1 != CustomLen_2 )
                {
                    return Math.Max( CustomLen_1, CustomLen_2 );
                }

                return Vector.Length();
            }
        }

        [DisplayName("起弯钩"), Category("钢筋"),
            Editor(typeof(WanGouEditorUI), typeof(System.Drawing.Design.UITypeEditor)),
            EntityAttribute(Matching = true)]
        public SteelEnd LEnd
        {
            get { return leftEnd; }
            // Stores what SteelEnd.Copy returns rather than the value passed in; null leaves the
            // default end drawing in use.
            set { leftEnd = SteelEnd.Copy(value); }

        }

        [DisplayName("止弯钩"), Category("钢筋"),
            Editor(typeof(WanGouEditorUI), typeof(System.Drawing.Design.UITypeEditor)),
            EntityAttribute(Matching = true)]
        public SteelEnd REnd
        {
            get { return rightEnd; }
            set { rightEnd = SteelEnd.Copy(value); }
        }


        /// <summary>
        /// Acts only when joints exist and both range lengths are set. It moves point a along the
        /// start-to-a direction until its distance from startPoint lies between the smaller and the
        /// larger range length. Example: with a range of 5000 and 6000, a point 4000 from the start
        /// gives f = 1000 and ends at 5000; a point at 6500 gives f = -500 and ends at 6000.
        /// </summary>
        private void ClampEndPoint(ref Point2d a)
        {
            if( joints.Count > 0 && CustomLen_1 > 0 && CustomLen_2 > 0 )
            {
                Vector2d d = a - this.startPoint;

                double len = d.Length();

                double f = 0;

                if (len < Math.Min( CustomLen_1, CustomLen_2 ))
                {
                    f = Math.Min( CustomLen_1, CustomLen_2 ) - len;
                }
                else if (len > Math.Max( CustomLen_1, CustomLen_2 ))
                {
                    f = Math.Max( CustomLen_1, CustomLen_2 ) - len;
                }

                if (f != 0)
                {
                    Vector2d q = (a - this.startPoint).Normal();

                    a = a + q *f ;
                }

            }
        }
    


        /// <summary>
        /// Appends jt after the last joint and links the two both ways. jt.X is kept unchanged, so
        /// it must already be the distance from the previous joint. Stirrups never take joints.
        /// </summary>
        public void AddJoint(Joint jt)
        {
            if (IsStirrup())
                return;

            if (joints.Count > 0)
            {
                Joint last = joints[joints.Count - 1];

                last.Tail = jt;

                jt.Head = last;
            }

            joints.Add(jt);
        }

        /// <summary>
        /// Inserts jt before joints[i] and links it between that joint's Head and the joint itself.
        /// An empty list or an index past the end falls back to appending.
        /// </summary>
        public void AddJoint(Joint jt, int i)
        {
            if (IsStirrup())
                return;

            if (joints.Count == 0 || i > joints.Count - 1)
            {
                AddJoint(jt); return;
            }

            if (joints[i].Head != null)
            {
                (joints[i].Head).Tail = jt;

                jt.Head = joints[i].Head;
            }

            jt.Tail = joints[i];

            joints[i].Head = jt;

            joints.Insert(i, jt);
        }

        /// <summary>
        /// Unlinks joints[i] by joining its neighbours to each other, then removes it. The X values
        /// of the neighbours are not changed, so every later joint moves toward the start by the
        /// removed joint's X.
        /// </summary>
        public void DelJoint(int i)
        {
            Joint temp = joints[i];

            if (temp.Head != null)
            {
                temp.Head.Tail = temp.Tail;
            }

            if (temp.Tail != null)
            {
                temp.Tail.Head = temp.Head;
            }

            joints.RemoveAt(i);
        }
        /// <summary>
        /// 会搜有当前节头往上删除
        /// </summary>
        public void DelJointAll(int t)
        {
            // t = 0 empties the list at once. Otherwise the joints from index t to the end are
            // removed, last first, and indices 0..t-1 are kept; with 4 joints and t = 2, indices 3
            // and 2 are removed.
            if (t == 0)
            {
                joints.Clear();
            }
            else
            {
                for (int j = joints.Count - 1; j >= t; j--)
                {
                    DelJoint(j);
                }
            }
        }

        /// <summary>
        /// Draw uses a count of 0 to decide whether one overall length label is drawn.
        /// </summary>
        [Browsable(false)]
        public int JeTouCount
        {
            get
            {
                return joints.Count;
            }
        }

        /// <summary>
        /// Indexes the joint list directly, so out-of-range indices throw as List&lt;T&gt; does.
        /// </summary>
        public Joint GetJeTou(int i)
        {
            return joints[i];
        }
        /// <summary>
        /// 坐标头数据发生改变时使用
        /// </summary>
        public void UpdateJoint()
        {
            // Stirrups keep no joints, so there is nothing to check.
            if (IsStirrup())
                return;

            // N is the bar direction and Right its perpendicular, flipped when Geometry.Reading(N)
            // is 1. Draw and GetGripPoints make the same choice, so the checks use the side the
            // drawing uses.
            Vector2d N = Vector.Normal();
            Vector2d Right = N.Rotate90();

            if (Geometry.Reading(N) == 1)
            {
                Right *= -1;
            }
            // len starts at MinLength and is passed by reference to each JiaCha call. Any change a
            // joint makes to it is what the next joint receives.
            double len = MinLength;

            for (int i = 0; i < joints.Count; i++)
            {
                Joint ob = joints[i];
                int value = ob.JiaCha(ref len, N, Right);
                // A return of 1 removes this joint, and i steps back so the joint that moved into
                // index i is checked too. A return of 2 removes this joint and all joints after
                // it, and ends the loop.
                if (value == 1)
                {
                    //返回1 表示需要删除
                    DelJoint(i);
                    i--;
                }
                else if (value == 2)
                {
                    //返回2 表示删除此后全部
                    DelJointAll(i);
                    break;
                }
            }
        }

        public bool AddJoint( JointType jp, int jlen, Point2d pt )
        {
            if( IsStirrup() )
                return false;

            // lenn is the projection of pt onto the bar, and points within 100 of either end are
            // rejected. The point must then lie almost on the bar line: the cosine between the bar
            // direction and start-to-pt must be at least 0.992.
            double len = this.Vector.Length();

            Vector2d N = this.Vector.Normal();

            Vector2d Get = pt - startPoint;

            double lenn = N * Get;

            if( lenn < 100 || lenn > len - 100 )
            {
                return false;
            }

            //检查插入点是与

            Get = Get.Normal();

            if( Math.Abs( N * Get ) < 0.992 )
                return false;

            //求插入位置，然后插入、

            int i = 0;

            double size = 0;

            double Last = 0;

            // Finds the first joint whose cumulative position passes lenn; Last is the position of
            // the joint before it. Example: X values 3000 and 4000 (positions 3000 and 7000) with
            // lenn 5000 stop at i = 1, with size 7000 and Last 3000.
            for( ; i < joints.Count; i++ )
            {
                size += joints[i].X;

                if( size > lenn )
                    break;

                Last = size;
            }

            // The point lies past every joint, so the new joint is appended with X measured from
            // the last joint.
            if( i == joints.Count )
            {
                AddJoint( new Joint( jp, jlen, lenn - Last ) );
            }
            else
            {
                // The point lies inside the chain. Joint i keeps its position by taking X = size -
                // lenn (2000 in the example), and the new joint, with X = lenn - Last (also 2000),
                // is inserted before it, giving positions 3000, 5000 and 7000.
                if( joints.Count > 0 )
                    joints[i].X = size - lenn;

                AddJoint( new Joint( jp, jlen, lenn - Last ), i );
            }

            // Revalidates the chain, which may remove the new joint or its neighbours; true is
            // returned either way.
            UpdateJoint();

            return true;

        }

        /// <summary>
        /// Only the two end points are mapped through m. Joint X distances stay as they are.
        /// </summary>
        public override void Transform( Matrax3d m )
        {
            startPoint = startPoint.Transform( m );
            endPoint = endPoint.Transform( m );
        }

        /// <summary>
        /// 绘制实体
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Geometry g)
        {
            // Stirrups are drawn by DrawStirrup only when their kind is 1; other stirrup kinds
            // draw nothing here.
            if (IsStirrup())
            {
                if (StirrupKind() == 1)
                {
                    DrawStirrup(g);
                }

                return;
            }

            //向量
            Vector2d NN = Vector;
            //法向量
            Vector2d N = NN.Normal();
            //右向量
            Vector2d Right = N.Rotate90();

            // The same Right flip as in UpdateJoint, so hooks and joints are drawn on the side the
            // joint checks assume.
            if (Geometry.Reading(N) == 1)
            {
                Right *= -1;
            }

            //钢筋线条
            List<PolyPoint> GJPl = new List<PolyPoint>();

            //绘制起点
            if( leftEnd != null )
            {
                // Points go into one polyline in order: left end, start, each joint, end, right
                // end. Without a hook, SteelEnd.DrawEnd supplies the default end points.
                leftEnd.GetLine( startPoint, N, Right, GJPl, true, (int)flags );
            }
            else
            {
                SteelEnd.DrawEnd( startPoint, N, Right, GJPl, true );
            }

            GJPl.Add( new PolyPoint(startPoint) );

            Point2d sp = startPoint;

            //绘制节头
            for( int i = 0; i < joints.Count; i++ )
            {
                // Each joint is tagged (0, i), the code ReceiveInput handles as the length of
                // segment i. The joint then advances sp and appends its own points.
                g.EditText(new Tuple<int,int,object>(0,i,this));

                joints[i].Draw(g, ref sp, N, Right, ref GJPl,LineWidth,TextHeight3);
            }

            GJPl.Add( new PolyPoint( endPoint ) );

            //绘制终点
            if( rightEnd != null )
            {
                rightEnd.GetLine( endPoint, N, Right, GJPl, false, (int)LineWidth );
            }
            else
            {
                SteelEnd.DrawEnd( endPoint, N, Right, GJPl, false );
            }

            g.DrawPolyline( GJPl, LineWidth, false );

            // sp is reset because the second pass walks the bar again to draw the joint ends, and
            // leaves sp at the position after the last joint.
            sp = startPoint;

            //绘制节头端部
            foreach( var item in joints )
            {
                item.EndDraw( g, ref sp, N, Right, LineWidth, this.Color );
            }

            //绘制节头骏脸
            //先计算骏节头总长度
            if( joints.Count>0 )
            {
                // The last-segment label starts one BW before that position and runs to EndPoint.
                // It is tagged (-1, -1), the last-segment branch of ReceiveInput.
                Joint ob1 = joints.Last();

                sp = sp - N * ob1.BW;

                g.EditText(new Tuple<int,int,object>(-1,-1,this));

                // With a length range, the label shows both remaining lengths: each range value
                // minus the distance C from the start to sp. For example, a range of 9000 to 9500
                // with C = 6000 gives 3000 and 3500 before the GetLen_1 conversion.
                if( CustomLen_1 > 0 && CustomLen_2 > 0 && CustomLen_1 != CustomLen_2 )
                {
                    Vector2d WW = sp - startPoint;

                    double C = WW.Length();

                    int Xha1 = UtilityB.GetLen_1( CustomLen_1 - C, true );
                    int Xha2 = UtilityB.GetLen_1( CustomLen_2 - C, true );

                    Geometry.DrawLineString(g, Xha1.ToString() + "～" + Xha2.ToString(), sp, EndPoint, TextHeight3, false, LineWidth + 30, 0.7);

                }
                else
                {
                    int Xha1 = UtilityB.GetLen_1((sp - EndPoint).Length(), true);

                    Geometry.DrawLineString(g, Xha1.ToString(), sp, EndPoint, TextHeight3, false, LineWidth + 30, 0.7);
                }

            }

            // Labels anchor at textPosition along the bar. p1 and p2 lie one unit either side of
            // pp along N and set the label direction.
            Point2d pp = startPoint + (endPoint - startPoint) * textPosition;
            Point2d p1, p2;

            p1 = pp - N;
            p2 = pp + N;

            // height moves labels off the bar by half the line width plus 60. The number label
            // adds the spec height and another 60 so it sits beyond the spec label.
            int height = (int)(LineWidth * 0.5) + 60;

            //尝试绘制钢筋编号
            bool o = NumString.EndsWith("-");

            // A number ending in '-' is not drawn on its own. It prefixes the spec label below,
            // with the '-' turned into a space, so '3-' gives '3 ' followed by the spec and the
            // remark. A lone '-' is dropped.
            if (textHeights[0] > 0 && NumString != "" && !o)
            {
                g.EditText(new Tuple<int,int,object>(1,0,this));

                Geometry.DrawLineString(g, NumString, p1, p2, textHeights[0], true, textHeights[1] + height + 60, 0.7);

            }

            // The spec label is always drawn, tagged (1, 1); the number label above is tagged (1,
            // 0).
            g.EditText(new Tuple<int, int, object>(1, 1, this));
            //绘制钢筋直径
            StringBuilder vv = new StringBuilder();

            if( o && NumString.Length > 1 )
            {
                vv.Append( NumString );
                vv[vv.Length - 1] = ' ';
            }

            vv.Append( steelType.RepString );
            vv.Append( BZstring );

            Geometry.DrawLineString(g, vv.ToString(), p1, p2, textHeights[1], true, height, 0.7);

            //绘制钢筋长度
            if( JeTouCount == 0 )
            {
                // Only a bar without joints gets one overall length label, tagged (1, 2). With
                // joints, the segment labels drawn above take its place.
                g.EditText(new Tuple<int, int, object>(1, 2, this));

                if( CustomLen_1 > 0 && CustomLen_2 > 0 && CustomLen_1 != CustomLen_2 )
                {
                    Geometry.DrawLineString(g, CustomLen_1.ToString() + "～" + CustomLen_2.ToString(), p1, p2, textHeights[2], false, height, 0.7);

                }
                else
                {
                    Geometry.DrawLineString(g, Length.ToString(),  p1, p2, textHeights[2], false, height, 0.7);
                }
            }

            // Hook annotations are drawn only while the shared SteelEnd.isShowEnd switch is on.
            if( SteelEnd.isShowEnd == true )
            {
                //绘制端部锚固
                if( leftEnd != null )
                {
                    leftEnd.DrawWg( g, startPoint, N, Right, true, (int)LineWidth, this );
                }

                if( rightEnd != null )
                {
                    rightEnd.DrawWg( g, endPoint, N, Right, false, (int)LineWidth, this );
                }
            }
        }

        public static bool StartGripInput(Entity e, Grip g, string txt, Point3d pf)
        {
            if (!(e is SteelLine))
                return false;

            SteelLine m = (SteelLine)e;
            // The typed text is read as a positive distance, and values under 1 are refused with
            // false.
            double val = Math.Abs(Text.Val(txt));

            //钢筋最短长度
            if (val < 1)
                return false;

            Vector2d N = m.Vector.Normal();

            //判断在右侧还是左侧
            double t = N * (pf.To2d() - m.startPoint);

            // t is the projection of pf from the start along the bar. If pf lies toward the end (t
            // ≥ 0), the start moves toward the end by val and the bar gets shorter; otherwise the
            // start moves away and the bar gets longer. The field is written directly, so
            // ClampEndPoint and UpdateJoint do not run here.
            if (t >= 0)
            {
                m.startPoint = m.startPoint + N * val;
            }
            else
            {
                m.startPoint = m.startPoint - N * val;
            }

            return true;
        }

        public static bool EndGripInput(Entity e, Grip g, string txt, Point3d pf)
        {
            if (!(e is SteelLine))
                return false;

            SteelLine m = (SteelLine)e;
            double val = Math.Abs(Text.Val(txt));

            //钢筋最短长度
            if (val <1)
                return false;

            // N points from the end toward the start, so the test is mirrored. A pick toward the
            // start pulls the end inward by val; a pick beyond the end pushes it outward.
            Vector2d N = (-m.Vector).Normal();

            //判断在右侧还是左侧
            double t = N * (pf.To2d() - m.endPoint);

            if (t >= 0)
            {
                m.endPoint = m.endPoint + N * val;
            }
            else
            {
                m.endPoint = m.endPoint - N * val;
            }

            return true;
        }

        /// <summary>
        /// 获取钢筋夹点
        /// </summary>
        /// <param name="grips"></param>
        public override void GetGripPoints(List<Grip> grips)
        {
            // Grip data codes are (0,0) start, (0,1) end, (1,i) joint i and (2,0) label position,
            // and MoveGripPoints dispatches on them. Only the two end grips accept typed
            // distances.
            SteelLineEndGrip n1 = new SteelLineEndGrip(this, startPoint, new Tuple<int, int>(0, 0));
            Grip n2 = new Grip(endPoint.To3d(), new Tuple<int, int>(0, 1));

            n1.InputString = (StartGripInput);
            n2.InputString = (EndGripInput);

            grips.Add(n1);
            grips.Add(n2);

            Vector2d N = Vector.Normal();

            if (JeTouCount > 0)
            {
                Point2d sp = startPoint;

                for (int i = 0; i < joints.Count; i++)
                {
                    // Joint grips sit at the cumulative X positions along the bar.
                    sp += N * joints[i].X;

                    grips.Add(new Grip(this, sp.To3d(), new Tuple<int, int>(1, i)));
                }
            }

            Vector2d Right = N.Rotate90();

            if (Geometry.Reading(N) == 1)
            {
                Right *= -1;
            }

            //把夹点显示在中间一行

            int height = (int)(LineWidth * 0.5) + 90 + textHeights[1];

            // The label grip sits at textPosition, moved against Right by the spec height plus
            // half the line width plus 90, so it does not cover the label.
            Point2d pp = startPoint + (endPoint - startPoint) * textPosition - Right * height;

            // Kind 1 stirrups are drawn as a rectangle around the segment, so the grip moves out
            // by a further half of the larger width.
            if( IsStirrup() && StirrupKind() == 1 )
            {
                int Len = Math.Max( StirrupWidth1(), StirrupWidth2() ) / 2;
                pp -= Right * Len;
            }

            grips.Add(new Grip(this, pp.To3d(), new Tuple<int, int>(2, 0)));
        }

        /// <summary>
        /// 移动夹点
        /// </summary>
        /// <param name="g"></param>
        /// <param name="offset"></param>
        public override void MoveGripPoints(Grip g,  Vector3d offset)
        {
            // A grip's own MoveGripPoints handler runs first, and when it returns true the default
            // handling is skipped.
            if( g.MoveGripPoints != null )
            {
                if( g.MoveGripPoints( this, g, offset ) )
                {
                    return;
                }
            }

            Tuple<int, int> o = (Tuple<int, int>)g.Data;

            //整体移动
            if (o.Item1 == 0)
            {
                // End grips go through the property setters, so range clamping and UpdateJoint
                // both apply.
                if (o.Item2 == 0)
                {
                    StartPoint += offset;
                }
                else if (o.Item2 == 1)
                {
                    EndPoint += offset;
                }
            }//节头更改
            else if (o.Item1 == 1)
            {
                // Only the part of the drag along the bar counts. SetX receives the new X together
                // with the stock length, the start hook and diameter ZJ1.
                Vector2d b = this.Vector;
                Vector2d M = b.Normal();
                //所移动的长度
                double Xc = M * offset.To2d();

                //加了截头长度都不能更改
                joints[o.Item2].SetX(joints[o.Item2].X + Xc, this.YuanCai, LEnd, this.JBZJ.ZJ1);
            }//缩尺
            else if (o.Item1 == 2)
            {
                // Label grip: the projection of the new point is divided by the bar length and
                // clamped to 0..1. For example, length 6000 and projection 7500 give 1.25, which
                // is stored as 1. The method returns before UpdateJoint because the joints are
                // unaffected.
                Vector2d b = this.Vector;
                Vector2d M = b.Normal();
                //所移动的长度
                double Xc = M * ((g.Point + offset).To2d()
                    - startPoint);

                //尺
                Xc /= Vector.Length();

                if (Xc < 0)
                {
                    textPosition = 0;
                }
                else if (Xc > 1)
                {
                    textPosition = 1;
                }
                else
                {
                    textPosition = Xc;
                }

                return;
            }

            UpdateJoint();
        }

        /// <summary>
        /// Record layout: a leading Int16 0, the base entity, the points, flags, spec, three text
        /// heights, both range lengths, stock length, text position, remark and number. Then comes
        /// a presence flag and body for each end, and finally the joint count and each joint.
        /// ReadFiele reads in this same order, so any change here must be made there too.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            f.WriteInt16((short)0);
            base.WriteFiele(f);
            f.WritePoint2d(startPoint);
            f.WritePoint2d(endPoint);
            f.WriteUInt32(flags);
            steelType.Write(f);
            f.WriteInt32(textHeights[0]);
            f.WriteInt32(textHeights[1]);
            f.WriteInt32(textHeights[2]);
            f.WriteUInt32(CustomLen_1);
            f.WriteUInt32(CustomLen_2);
            f.WriteInt32(stockLength);
            f.WriteDouble(textPosition);
            f.WriteString(remark);
            f.WriteString(number);

            if (leftEnd == null)
            {
                f.WriteBool(false);
            }
            else
            {
                f.WriteBool(true);
                leftEnd.WriteFiele(f);
            }

            if (rightEnd == null)
            {
                f.WriteBool(false);
            }
            else
            {
                f.WriteBool(true);
                rightEnd.WriteFiele(f);
            }

            f.WriteInt32(joints.Count);

            for (int i = 0; i < joints.Count; i++)
            {
                joints[i].WriteFiele(f);
            }
        }

        public override void ReadFiele(SnowFile f)
        {
            // Joints and ends are reset first, so nothing from the previous state survives a read.
            joints = new List<Joint>();
            leftEnd = null;
            rightEnd = null;

            // The leading Int16 is read and discarded.
            f.ReadInt16();
            base.ReadFiele(f);
            startPoint = f.ReadPoint2d();
            endPoint = f.ReadPoint2d();
            // flags is read before the joints, so for a stirrup record the AddJoint calls below
            // ignore any stored joints.
            flags = f.ReadUInt32();
            steelType = SL_2JB_2ZJ.Read(f);
            textHeights = new int[] { f.ReadInt32(), f.ReadInt32(), f.ReadInt32() };
            CustomLen_1 = f.ReadUInt32();
            CustomLen_2 = f.ReadUInt32();
            stockLength = f.ReadInt32();
            textPosition = f.ReadDouble();
            remark = f.ReadString();
            number = f.ReadString();

            if (f.ReadBool())
            {
                leftEnd = SteelEnd.InFiele(f);
            }

            if (f.ReadBool())
            {
                rightEnd = SteelEnd.InFiele(f);
            }

            int count = f.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                // Joints are added again through AddJoint, so their Head and Tail links are
                // rebuilt in file order.
                AddJoint(new Joint(f));
            }
        }

        public void JeTouJiShuan(JointType jt, string Txtlen)
        {
            if( IsStirrup() )
                return;

            // v1/v2 and v3/v4 are the two lengths each hook reports for diameter ZJ1. The larger
            // value of each pair is what ArrangeJoints receives.
            int v1 = 0, v2 = 0;

            if( leftEnd != null )
            {
                leftEnd.Length( (int)this.steelType.ZJ1, ref v1, ref v2 );
            }

            if( v1 == v2 ) v2 = 0;

            int v3 = 0, v4 = 0;

            if( rightEnd != null )
            {
                rightEnd.Length( (int)this.steelType.ZJ1, ref v3, ref v4 );
            }

            if( v3 == v2 ) v4 = 0;

            int v5 = 0, v6 = 0;

            // v5 is the bar length, or the first range value with v6 the second when a range is
            // set; the larger of the two is passed on as the length to cover.
            if( CustomLen_1 > 0 && CustomLen_2 > 0 && CustomLen_1 != CustomLen_2 )
            {
                v5 = (int)CustomLen_1;
                v6 = (int)CustomLen_2;
            }
            else
            {
                v5 = (int)(this.Vector.Length());
            }

            int len = 0;

            Joint ob = null;

            switch( jt )
            {
                case JointType.Daje:
                case JointType.Danmian:
                case JointType.Shuangmian:
                    // The three lap-type joints take their length from Txtlen, evaluated with d
                    // bound to ZJ1. A result of 50 or less leaves ob null, and ArrangeJoints then
                    // only clears the joints. Other joint types get length 0.
                    len = (int)Exp.Eval( Txtlen, false, new object[] { "d", this.steelType.ZJ1 } );

                    if( len > 50 )
                    {
                        ob = new Joint( jt, len, 0 );
                    }
                    break;

                default:
                    ob = new Joint( jt, 0, 0 );
                    break;

            }

            this.ArrangeJoints( ob, Math.Max( v1, v2 ), Math.Max( v3, v4 ), Math.Max( v5, v6 ) );
        }

        /// <summary>
        /// 按原材长度自动布置节头
        /// </summary>
        private void ArrangeJoints(Joint a, int v1, int v2, int v3)
        {
            // Existing joints are always cleared. A null template, or a total (left end + right
            // end + bar) within one stock length, leaves the bar without joints.
            joints.Clear();

            int YuanCai = this.YuanCai;

            if (a == null || (v1 + v2 + v3) <= YuanCai)
            {
                return;
            }

            //选择剩尺比较方便的原材长度
            int[] Len1 = new int[] { 0, 6000, 4500, 3000, 2250, 1800, 1500, 1000, 500 };

            //如果等于顶格对齐，则加上此数据有利于自动选择到最优的线段
            Len1[0] = YuanCai;

            // Candidate first-piece lengths are tried in order, starting with the stock length
            // itself. start is the template's BW, which is taken off the first piece along with
            // the left end length v1.
            int start = (int)a.BW;

            int js = 0;

            bool found = false;

            int k = 0;

            for (; k < Len1.Length; k++)
            {
                js = 0;

                // Candidates that leave under 500 for the first piece are skipped.
                int len = Len1[k] - v1 - start;

                if (len < 500)
                    continue;

                // Adds full pieces, each one stock length minus one joint length, until the next
                // piece would reach past the bar. The remainder C must be at least 500 and differ
                // from the covered length by at least 1.3 joint lengths to be accepted. Example:
                // stock 9000, v1 = v2 = 0, BW 0, joint length 500 and bar 20000 give len 9000,
                // then 17500 with js 1; 17500 + 9000 passes 20000, and C = 2500 qualifies, so js
                // becomes 2.
                while (len < v3 + v2)
                {
                    if (len + YuanCai - start > v3 + v2)
                    {
                        //求一下这个剩尺是否有使用价值
                        int C = v3 - len;

                        if (C >= 500 && Math.Abs(len - C) >= a.Lenght * 1.3)
                        {
                            js++;
                            found = true;
                        }

                        break;
                    }

                    len += YuanCai - a.Lenght;

                    js++;
                }

                if (found)
                    break;
            }

            // No candidate gave a usable remainder, so the bar stays without joints.
            if (!found)
            {
                return;
            }

            if (js > 0)
            {
                // The first joint sits at the candidate length minus v1 and start. Later joints
                // are one stock length minus one joint length apart; in the example, X values 9000
                // and 8500 give positions 9000 and 17500.
                int M = Len1[k] - v1 - start;

                this.AddJoint(new Joint(a.JointType, a.Lenght, M));

                for (int i = 1; i < js; i++)
                {
                    this.AddJoint(new Joint(a.JointType, a.Lenght, YuanCai - a.Lenght));
                }
            }

            // UpdateJoint may still drop joints that do not fit.
            UpdateJoint();
        }

        /// <summary>
        /// 检查方向是否是反向
        /// </summary>
        /// <returns></returns>
        public bool isFanXiang()
        {
            // True when Geometry.Reading classifies the direction as -1. GetLiaoBiao and DaDuan
            // make the same test inline.
            Vector2d N = (EndPoint - StartPoint).Normal();

            return Geometry.Reading(N) == -1;
        }

        public void SetCustomLen(int a,int b)
        {
            // Both values must be at least 30 and differ by at least 30; otherwise the current
            // range is left unchanged. For example, (5000, 5020) is ignored.
            if (a < 30 || b < 30)
                return;

            if (Math.Abs(a - b) < 30)
                return;

            CustomLen_1 = (UInt32)a;

            CustomLen_2 = (UInt32)b;
        }
        /// <summary>
        /// 给明细表一个固定的输出方式
        /// </summary>
        /// <param name="outS"></param>
        public void GetLiaoBiao(List<object> outS)
        {

            // Appends one schedule row, or two when the spec has a second bar type and more than
            // one bar. Stirrups of a kind other than 1 add nothing.
            Vector2d vv = EndPoint - StartPoint;

            Vector2d NN = vv.Normal();

            bool isFanX = Geometry.Reading(NN) == -1;


            if (IsStirrup())
            {
                //定义了端部尺寸才生成下料表
                if (StirrupKind() == 1)
                {

                    JianTu ji = new JianTu();

                    // Stirrup rows use a fixed label text. LEN holds the widths (w1, or w1/w2) and
                    // the length (the drawn length, or length/CustomLen_2 when the two differ).
                    ji.Hao = "暗梁";

                    ji.BZ = BZstring;

                    string len1 = StirrupWidth1().ToString();

                    if (StirrupWidth2() > 0 && StirrupWidth2() != StirrupWidth1())
                    {
                        len1 += "/" + StirrupWidth2();
                    }

                    Vector2d v = endPoint - startPoint;

                    int AC = (int)v.Length();

                    string len2 = AC.ToString();

                    if (CustomLen_2 > 0 && CustomLen_2 != AC)
                    {
                        len2 += "/" + CustomLen_2;
                    }

                    ji.LEN = new string[2] { len1, len2 };

                    ji.JB = new Grand.JB_ZJ((Grand.JB)steelType.JB1, (ZJ)steelType.ZJ1);

                    ji.SL = steelType.SL;

                    outS.Add(ji);

                    // With two specs, the second row gets half the count rounded down and the
                    // first row keeps the rest; SL 5 gives 3 and 2.
                    if ((steelType.is2ZJ == true) && ji.SL > 1)
                    {
                        int A = ji.SL / 2;

                        ji.SL -= A;

                        JianTu ji1 = ji.Copy();

                        ji1.SL = A;

                        ji1.JB = new Grand.JB_ZJ((Grand.JB)steelType.JB2, (ZJ)steelType.ZJ2);

                        outS.Add(ji1);
                    }

                    return;
                }
            }
            else
            {
                //从端部开始获取，计算间距，直到到达结束端部
                JianTu ji = new JianTu();


                //先获取端部角度
                if (LEnd != null)
                {
                    // The hook sizes fill the row's end data.
                    ji.LWG = LEnd.GetSizes();
                }

                if (REnd != null)
                {
                    ji.RWG = REnd.GetSizes();
                }

                //尺寸数据

                int Qian = 0;
                int xiugai = 0;

                // LEN has one entry per joint segment plus one for the final segment.
                ji.LEN = new string[this.joints.Count + 1];
                if( joints.Count > 0 )
                {
                    ji.JSLEN = new int[joints.Count];
                    ji.JTY = new JointType[joints.Count];

                    for( int i = 0; i < joints.Count; i++ )
                    {
                        // Qian sums the joint X values (the position of the last joint), and
                        // xiugai ends as the last joint's BW. Both feed the final segment length
                        // below.
                        xiugai = (int)(joints[i].BW);

                        Qian += (int)joints[i].X;

                        // Each segment length is its X plus its own BW, plus the previous joint's
                        // BW when that joint has a positive length. For example, X 9000 with BW
                        // 250 and a previous BW of 250 gives 9500.
                        int len = (int)(joints[i].X + joints[i].BW);


                        if( joints[i].Head != null && joints[i].Head.Lenght > 0 )
                        {
                            len += (int)(joints[i].Head.BW);
                        }

                        ji.LEN[i] = len.ToString();

                        ji.JSLEN[i] = joints[i].Lenght;

                        ji.JTY[i] = joints[i].JointType;
                    }
                }

               

                //名称
                ji.BH = this.NumString;

                // A trailing '-' only steers label drawing, so it is removed from the schedule
                // number.
                if (ji.BH.EndsWith("-"))
                {
                    ji.BH = ji.BH.Substring(0, ji.BH.Length - 1);
                }

                List<string> arrN = new List<string>();

                //明细表备注，如钢筋是弯转弯，则要考虑输出角度。

                int leftA = LEnd == null ? 0 : LEnd.GetAngle();
                int RightA = REnd == null ? 0 : REnd.GetAngle();

                // A hook angle outside 88..92 is listed with '<' for the left or '>' for the
                // right, followed by 'H' and the hook height when that is positive. A zero angle,
                // or one strictly between 88 and 92, adds nothing.
                if (leftA != 0)
                {
                    if (leftA <= 88 || leftA >= 92)
                    {
                        arrN.Add("<" + leftA);

                        int bz = LEnd.GetHeight();

                        if (bz > 0)
                        {
                            arrN.Add("H" + bz);
                        }
                    }
                }

                if (RightA != 0)
                {
                    if (RightA <= 88 || RightA >= 92)
                    {
                        arrN.Add(">" + RightA);

                        int bz = REnd.GetHeight();

                        if (bz > 0)
                        {
                            arrN.Add("H" + bz);
                        }
                    }
                }

                {
                    // When angles were listed, the remark starts with a fixed prefix and the list,
                    // followed by the user remark.
                    if (arrN.Count > 0)
                    {
                        ji.BZ = "φ," + string.Join(",", arrN.ToArray()) + "," + BZstring;
                    }
                    else
                    {
                        ji.BZ = BZstring;
                    }
                }



                //求节头 计入备注 XXX 型梯段板
                if (joints.Count > 0)
                {
                    // The distinct lengths of Daje joints are appended with a fixed suffix text,
                    // and then either the range or the full length is appended.
                    List<int> jsl = new List<int>();

                    for (int k = 0; k < joints.Count; k++)
                    {
                        if (joints[k].JointType == JointType.Daje && jsl.Contains(joints[k].Lenght) == false)
                        {
                            jsl.Add(joints[k].Lenght);
                        }
                    }

                    if (jsl.Count == 1)
                    {
                        ji.BZ += "," + jsl[0] + "型梯段板";
                    }
                    else if (jsl.Count > 1)
                    {
                        ji.BZ = ji.BZ + "," + string.Join("型,", jsl) + "型梯段板";
                    }

                    if (CustomLen_1 > 0 && CustomLen_2 > 0 && CustomLen_1 != CustomLen_2)
                    {
                        ji.BZ = ji.BZ + ",缩略" + CustomLen_1.ToString() + "～" + CustomLen_2.ToString();
                    }
                    else
                    {
                        ji.BZ = ji.BZ + ",缩略" + Length.ToString();
                    }

                }




                ji.SL = this.steelType.SL;

                ji.JB = new Grand.JB_ZJ((Grand.JB)steelType.JB1, (ZJ)steelType.ZJ1);


                //明细表凿的宽度则在长度
                int jjj = ji.LEN.Length - 1;

                // After ji.FanXiang, the final segment's slot is index 0 instead of the last
                // index.
                if (isFanX == true)
                {
                    ji.FanXiang();
                    jjj = 0;
                }

                 outS.Add(ji);

                 // With two specs, the second row copies the first. With a range,
                 // SpecialLine.FenLeng divides the final-segment range (range value minus Qian
                 // plus xiugai) across the two rows and merging is turned off. Otherwise both rows
                 // get Length - Qian + xiugai; for example, Length 20000, Qian 17500 and xiugai
                 // 250 give 2750.
                 if (steelType.is2ZJ == true && steelType.SL > 1)
                 {
                     JianTu ji2 = ji.Copy();

                     ji2.JB = new Grand.JB_ZJ((Grand.JB)steelType.JB2, (ZJ)steelType.ZJ2);                

                     if (CustomLen_1 > 0 && CustomLen_2 > 0 && CustomLen_1 != CustomLen_2)
                     {

                         ji.Cang = ji2.Cang = (int)Math.Max(CustomLen_1, CustomLen_2);


                         string[] A = SpecialLine.FenLeng( CustomLen_1 - Qian + xiugai, CustomLen_2 - Qian + xiugai, ji.SL );

                         ji.LEN[jjj] = A[0];
                         ji2.LEN[jjj] = A[1];

                         ji.isHeBing = ji2.isHeBing = false;

                     }
                     else
                     {
                         ji.Cang = ji2.Cang = Length;

                         ji.LEN[jjj] = ji2.LEN[jjj] = (ji.Cang - Qian + xiugai).ToString();
                     }

                     //数量换算,需要计量下料的数量
                     ji2.SL = ji.SL / 2;
                     // The count is split as in the stirrup case: the second row gets SL/2.
                     ji.SL -= ji2.SL;


                    
                     outS.Add(ji2);

                 }
                 else
                 {
                     // With a single spec and a range, the final length is written as 'low～high'
                     // after subtracting Qian and adding xiugai, and merging is turned off.
                     if (CustomLen_1 > 0 && CustomLen_2 > 0 && CustomLen_1 != CustomLen_2)
                     {
                         ji.Cang = (int)Math.Max(CustomLen_1, CustomLen_2);
                         ji.LEN[jjj] = (CustomLen_1 - Qian + xiugai) + "～" + (CustomLen_2 - Qian + xiugai);

                         ji.isHeBing = false;

                     }
                     else
                     {
                         ji.Cang = Length;

                         ji.LEN[jjj] = (ji.Cang - Qian + xiugai).ToString();
                     }
                 }

            }
        }

        [Browsable(false)]
        public bool isShuoCi
        {
            get
            {
                // The length-range test used throughout the class: both values are set and they
                // differ.
                return CustomLen_1 > 0 && CustomLen_2 > 0 && CustomLen_1 != CustomLen_2;
            }
        }
        /// <summary>
        /// 仅仅对比2条钢筋的信息是否相同
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool Identical(object e)
        {


            // Compares the spec types and diameters, the remark and the joint count; a bar with a
            // length range never matches. The number and the count are not compared.
            if (!(e is SteelLine))
                return false;

            SteelLine m = (SteelLine)e;

            //一旦发现节头钢印不等，直接返回false
            if (m.steelType.JB1 != this.steelType.JB1 ||
                m.steelType.JB2 != this.steelType.JB2 ||
                m.steelType.ZJ1 != this.steelType.ZJ1 ||
                m.steelType.ZJ2 != this.steelType.ZJ2
                )
            {
                return false;
            }
            //比较备注是否相同

            if (m.remark != remark)
            {
                return false;
            }



            //带缩尺将无法合并

            if (this.isShuoCi || m.isShuoCi)
            {
                return false;
            }

            //比较节头数据是否一致
            if (this.joints.Count != m.joints.Count)
            {
                return false;
            }

            //以下是合并首尾时调用

            bool ff = SteelEnd.Identical(this.leftEnd, m.leftEnd);
            bool ff2 = SteelEnd.Identical(this.rightEnd, m.rightEnd);

            //合并首尾的情况
            if (this.joints.Count == 0)
            {
                //头对头 尾对尾
                bool f1f1 = SteelEnd.Identical(this.leftEnd, m.rightEnd);
                bool f2f2 = SteelEnd.Identical(this.rightEnd, m.leftEnd);

                if ((ff == false || ff2 == false) && (f1f1 == false || f2f2 == false))
                {
                    return false;
                }
            }
            else
            {
                // With joints, the ends must match as they are. Each joint must have the same type
                // and length, and an X within 10.
                if (ff == false || ff2 == false)
                {
                    return false;
                }

                for (int i = 0; i < this.joints.Count; i++)
                {
                    //连接骏脸类型相同
                    if (joints[i].JointType != m.joints[i].JointType
                        ||
                        joints[i].Lenght != m.joints[i].Lenght
                        ||
                        Math.Abs(joints[i].X - m.joints[i].X) > 10
                        )
                    {
                        return false;
                    }
                }
            }


            // Finally, the GetLen_1 lengths must be equal.
            return this.Length == m.Length;
        }

        /// <summary>
        /// 积极延伸,由于无法判断首尾方向，因此不考虑首尾延伸问题。2012-2-24-12:00
        /// 如果必要，在绘制的时候检查首尾端部脸与梯形的关系，如果重叠则不绘制
        /// </summary>
        /// <param name="e"></param>
        public override bool Extend(ExtendEntity e)
        {

            // A bar that lies wholly inside the bound is not extended.
            if (e.Bound.Contain(startPoint) && e.Bound.Contain(endPoint))
            {
                return false;
            }

            Point2d center = e.Bound.MPoint;


            //方向

            Vector2d N = (endPoint - startPoint).Normal();

            // pp is half the bar length and yy the projection of the bound centre. A centre in the
            // first half extends the start, otherwise the end; for example, length 6000 with yy
            // 1000 < 3000 moves the start.
            double pp = N * (endPoint - startPoint) / 2;

            double yy = N * (center - startPoint);

            //如果是关键字延长
            if (e.IsKeyword == true)
            {
                // In keyword mode, the distance comes from evaluating the expression with its
                // variable bound to ZJ1, and 0 means there is nothing to do.
                double val = Exp.Eval(e.Expression, false, new object[] { "扩展", steelType.ZJ1 });

                //如果等于0，那么将直接返回否
                if (val == 0)
                {
                    return false;
                }

                if (isShuoCi)
                {

                    // A range is shifted by the same distance, but the extension is refused if
                    // either value would fall below 100.
                    if ( (int)(CustomLen_1 + val) < 100 || (int)(CustomLen_2 + val) < 100)
                    {
                        return false;
                    }

                    CustomLen_1 = (uint)( CustomLen_1 + val );
                    CustomLen_2 = (uint)( CustomLen_2 + val );

                }
                if (yy < pp)
                {
                    startPoint -= N * val;
                }
                else
                {
                    endPoint += N * val;
                }

                return true;
            }

            SegmentLine2d ly = new SegmentLine2d(startPoint, endPoint);

            Point2d? aP = null, bP = null;

            // Otherwise the bar segment is intersected with the bound; aP serves the start and bP
            // the end.
            e.Intersect(ly, ref aP, ref bP);

            if (aP == null && bP == null)
                return false;

            if (yy < pp)
            {
                if (isShuoCi && aP != null)
                {

                    // offset is how far aP lies before the start along N, so the range grows by
                    // the same amount as the bar.
                    int offset = (int)( N * ( startPoint - aP.Value ) );

                    if ((int)(CustomLen_1 + offset) < 100 || (int)(CustomLen_2 + offset) < 100)
                    {
                        return false;
                    }

                    CustomLen_1 += (uint)offset;
                    CustomLen_2 += (uint)offset;

                }
                if (aP != null)
                {
                    startPoint = aP.Value;

                    return true;
                }
            }
            else
            {
                if (bP != null)
                {
                    if (isShuoCi)
                    {
                        // offset is how far bP lies beyond the end along N.
                        int offset = (int)( N * ( bP.Value - endPoint ) );

                        if ((int)(CustomLen_1 + offset) < 100 || (int)(CustomLen_2 + offset) < 100)
                        {
                            return false;
                        }

                        CustomLen_1 += (uint)offset;
                        CustomLen_2 += (uint)offset;

                    }
                    endPoint = bP.Value;

                    return true;
                }

            }

            // There is no usable intersection on the chosen side, so the base entity decides.
            return base.Extend(e);
        }

        public void FanXiang()
        {
            // Swaps the end points and mirrors the label position, so 0.3 becomes 0.7.
            Point2d pt = this.startPoint;

            this.startPoint = this.endPoint;

            this.endPoint = pt;

            textPosition = 1 - textPosition;

            //修改节头
            if (this.JeTouCount > 0)
            {
                // The first joint's X is shifted by the left hook length minus the right hook
                // length for diameter ZJ1.
                int size = 0;

                if (leftEnd != null)
                {
                    size = leftEnd.Length((int)JBZJ.ZJ1);
                }

                if (rightEnd != null)
                {
                    size -= rightEnd.Length((int)JBZJ.ZJ1);
                }

                this.GetJeTou(0).X += size;
            }

            // The hooks swap through the LEnd and REnd setters, so each side stores what
            // SteelEnd.Copy returns.
            SteelEnd t = leftEnd;

            LEnd = rightEnd;

            REnd = t;

            // The joints are revalidated against the new geometry.
            this.UpdateJoint();
        }


        /// <summary>
        /// 在非节头位置打断钢筋，本体保留前段，返回后段新钢筋（2012-2-23-20：01）
        /// </summary>
        /// <param name="pt"></param>
        public SteelLine DaDuan(Point2d pt)
        {
            // Stirrups cannot be split.
            if( IsStirrup() )
            {
                return null;
            }

            //先检查垂足是否在钢筋线上
            double len = this.Vector.Length();

            Vector2d N = this.Vector.Normal();

            Vector2d Get = pt - startPoint;

            double lenn = N * Get;

            // The cut must be at least 100 from each end. With both range values set, it must also
            // lie more than 100 below the smaller one. Finally, the point must lie almost on the
            // bar line.
            if (lenn < 100 || lenn > len - 100)
            {
                return null;
            }

            //自定义长度时打断的处理方式与无节头一样

            if (CustomLen_1 > 0 && CustomLen_2 > 0 && lenn> Math.Min(CustomLen_1,CustomLen_2)-100)
            {
                return null;
            }

            //检查插入点是否长度方向共面
            Get = Get.Normal();

            if (Math.Abs(N * Get) < 0.992)
                return null;

            //求插入位置，然后插入

            int i = 0;

            double size = 0;

            double Last = 0;

            // New starts as a full copy; the code then trims its front and this bar's back.
            SteelLine New = (SteelLine)Copy();

            for (; i < joints.Count; i++)
            {
                Joint dd = joints[i];

                size += dd.X;

                //在骏脸中间的位置
                if (lenn >= size - dd.BW-50 && lenn<=size+dd.BW+50)
                {
                    // A cut within BW + 50 of joint i splits at that joint: New starts at its near
                    // edge (size - BW) and this bar ends at its far edge (size + BW). Joints 0..i
                    // are removed from New and joints i onward from this bar, and New's first
                    // remaining joint gets BW added to inX.
                    New.startPoint = startPoint + N*(size - dd.BW );

                    this.endPoint = startPoint + N * (size + dd.BW);

                    int del = (int)(size - dd.BW);

                    for (int k = 0; k <= i; k++)
                    {
                        New.DelJoint(0);
                    }

                    if (New.JeTouCount > 0)
                    {
                        New.joints[0].inX += dd.BW;
                    }

                    this.DelJointAll(i);

                    New.LEnd = null;

                    this.REnd = null;

                    // Taotong and Fantao joints become matching end types on the two pieces,
                    // chosen by direction. Other joint types leave both new ends empty.
                    bool isNni = Geometry.Reading((this.EndPoint - this.StartPoint).Normal()) == -1;

                    //点头点生成首尾端部脸
                    if (dd.JointType == JointType.Taotong)
                    {
                        if (isNni)
                        {
                            this.REnd = new SteelEnd_5();

                            New.LEnd = new SteelEnd_6();
                        }
                        else
                        {
                            this.REnd = new SteelEnd_6();

                            New.LEnd = new SteelEnd_5();
                        }
                    }
                    else if (dd.JointType == JointType.Fantao)
                    {
                        if (isNni)
                        {
                            this.REnd = new SteelEnd_8();

                            New.LEnd = new SteelEnd_6();
                        }
                        else
                        {
                            this.REnd = new SteelEnd_6();

                            New.LEnd = new SteelEnd_8();
                        }

                    }
                   

                    //如果自定义长度减去骏头的影响

                    if (New.CustomLen_1 > 0)
                    {
                        // New's range values lose the distance to the cut. This bar's range is
                        // cleared, and both labels are centred again.
                        New.CustomLen_1 -= (uint)del;
                    }
                    if (New.CustomLen_2 > 0)
                    {
                        New.CustomLen_2 -= (uint)del;
                    }

                    New.textPosition = textPosition = 0.5;

                    CustomLen_1 = CustomLen_2 = 0;

                    return New;
                }
                else if (size > lenn)
                {
                    break;
                }

                Last = size;
            }
            
            // For a cut between joints, both pieces meet at lenn and the new ends are empty.
            New.startPoint = endPoint = startPoint + N * lenn;

            New.LEnd = null;
            REnd = null;


            // i is the first joint beyond the cut. This bar keeps the joints before i (none when i
            // is 0); New drops them and measures its first remaining X from the cut. Example:
            // joints at 3000 and 7000 with a cut at 5000 give i = 1 and Last 3000, so this bar
            // keeps the joint at 3000 and New keeps one joint with X 4000 - 2000 = 2000.
            if (joints.Count > 0)
            {
                if (i == 0)
                {
                    joints.Clear();
                }
                else if (i < New.joints.Count)
                {
                    DelJointAll(i);
                }

                if (i == New.joints.Count)
                {
                    New.joints.Clear();
                }
                else
                {
                    for (int k = 0; k < i; k++)
                    {
                        New.DelJoint(0);
                    }

                    if (New.joints.Count > 0)
                    {
                        New.joints[0].X -= (lenn - Last);
                    }
                }
            }
            //如果自定义长度减去骏头的影响

            if (New.CustomLen_1 > 0)
            {
                // (uint)lenn drops the fraction; a range of 9000/9500 with a cut at 4000.6 leaves
                // New with 5000/5500.
                New.CustomLen_1 -= (uint)lenn;
            }
            if (New.CustomLen_2 > 0)
            {
                New.CustomLen_2 -= (uint)lenn;
            }

            New.textPosition = textPosition = 0.5;

            CustomLen_1 = CustomLen_2 = 0;

            return New;
        }


        public override bool ReceiveInput(string txt, object data)
        {
            // data is the tuple given to EditText when the label was drawn: Item1 picks the label
            // kind and Item2 its index.
            Tuple<int, int, object> ii = (Tuple<int, int, object>)data;


            //非自定义长度时候必须保证大于半骏脸+端部扩展

            if( ii.Item1 == 5 )
            {
                // Code (5,0) is a full first-segment length. Without a left hook it is handled
                // directly as joint 0. Otherwise the hook length is subtracted, and the result
                // must exceed the first joint's length by more than 50 before it is passed on as
                // joint 0.
                if( ii.Item2 == 0 && JeTouCount >0)
                {
                    if( this.LEnd == null )
                    {
                        ii = new Tuple<int, int, object>( 0, 0, this );
                    }
                    else
                    {
                        Joint pJ = GetJeTou( 0 );

                        int newWid = (int)Text.Val( txt ) - LEnd.Length( (int)steelType.ZJ1 );

                        if( newWid > pJ.Lenght + 50 )
                        {
                            txt = newWid.ToString();

                            ii = new Tuple<int, int, object>( 0, 0, this );
                        }
                    }

                }
                else if( ii.Item2 == 1 && JeTouCount>0)
                {
                    // Code (5,1) is a full last-segment length. X takes off the last joint's BW
                    // and the right hook length. When it exceeds BW + 50, the first joint shifts
                    // so that the last segment becomes X while the end stays put. Example: length
                    // 10000, X values 4000 and 4000 and X = 3000 give gg = 11000 - 10000 = 1000,
                    // so the first X becomes 3000 and the last segment 3000.
                    int lenNew = (int)Text.Val( txt );

                    Joint pJ = joints.Last();

                    double X = lenNew - pJ.BW;

                    if( this.REnd != null )
                    {
                        X -= REnd.Length( (int)steelType.ZJ1 );
                    }

                    //尺寸小于半截骏脸大小
                    if( X > pJ.BW + 50 )
                    {
                        Vector2d DD = Vector.Normal();

                        //距离删除之前的尺寸
                        double len = joints.Sum( a =>
                        {
                            return a.X;
                        } );

                        len += X;

                        double fromWid = DD * (this.EndPoint - this.startPoint);

                        double gg = len - fromWid;

                        this.joints[0].X -= gg;

                        this.UpdateJoint();

                        return true;
                    }
                }

                // Any code-5 input not rerouted above is refused.
                if( ii.Item1 == 5 )
                    return false;

            }

            if( ii.Item1 == 0 )
            {
                // Code (0,i) is the length of segment i. For segment 0, the left hook length is
                // taken off when the text has the marker character and a left hook exists. The
                // previous joint's BW and this joint's BW are taken off too, and only a positive
                // result becomes X.
                double tt = UtilityB.GetLen_2( ref txt );

                //需要避免边缘小于脸的宽度
                if (ii.Item2 == 0 && txt.Contains( "半" ) && LEnd != null )
                {
                    tt -= LEnd.Length( (int)steelType.ZJ1 );
                }

                if( this.joints[ii.Item2].Head != null )
                    tt -= joints[ii.Item2].Head.BW;

                tt -= joints[ii.Item2].BW;

                if (tt > 0)
                {
                    this.joints[ii.Item2].X = tt;
                    this.UpdateJoint();
                    return true;
                }
            }
            else if( ii.Item1 == -1 )
            {
                //修改端部长度,如果输入的内容不止一个长度,那就是待设计的缩尺内容
                if( ii.Item2 == -1 )
                {
                    // Code (-1,-1) is the last segment. Two different lengths, each more than 50
                    // over the last joint's length, become a range measured from the start (sum of
                    // X plus length minus BW). EndPoint is then assigned to itself so the end is
                    // clamped into that range.
                    int len1 = 0, len2 = 0;

                    SteelEnd.FormatA( ref txt, ref len1, ref len2, false );

                    Joint otemp = joints.Last();

                    if( len1 > 0 && len2 > 0 && len1 != len2 )
                    {
                        if( len1 - otemp.Lenght > 50 && len2 - otemp.Lenght > 50 )
                        {
                            len1 -= (int)otemp.BW;
                            len2 -= (int)otemp.BW;

                            int ss = (int)joints.Sum( alone =>
                            {
                                return alone.X;
                            } );

                            CustomLen_1 = (uint)(ss + len1);

                            CustomLen_2 = (uint)(ss + len2);

                            EndPoint = endPoint;

                            return true;
                        }
                    }
                    else
                    {
                        // A single length clears the range and moves the end so the last segment
                        // is that length minus BW, provided it exceeds BW + 50.
                        CustomLen_1 = CustomLen_2 = 0;

                        double len = len1-otemp.BW;

                        if (len > otemp.BW + 50)
                        {
                            Vector2d DD = Vector.Normal();

                            //距离删除之前的尺寸
                            double fff = joints.Sum( a =>
                            {
                                return a.X;
                            } );

                            fff += len;

                            //计算出工具坐标点
                            this.EndPoint = this.startPoint + DD * fff;

                            return true;
                        }
                    }

                }
            }
            else if( ii.Item1 == 1 )
            {
                //编号钢筋类型
                if( ii.Item2 == 0 )
                {
                    // Code (1,0) sets the number label.
                    NumString = txt;

                    return true;
                }
                else if( ii.Item2 == 1 )
                {
                    //钢筋类型
                    txt = JB.Replace( txt, true );

                    // The parsed spec is replaced by '\r', where the remaining text splits into a
                    // number part and a remark part.
                    SL_2JB_2ZJ? re = SL_2JB_2ZJ.Create( ref txt, "\r" );

                    if( re != null )
                    {

                        this.JBZJ = re.Value;

                        // The text before '\r' is a number prefix and the text after it a remark.
                        // A number ending in '-' is replaced by the new prefix plus '-'; an empty
                        // number takes the prefix plus '-' when there is one. The remark changes
                        // only when text follows.
                        string[] spp = txt.Split( '\r' );

                        if (NumString.EndsWith("-"))
                        {
                            NumString = spp[0].Trim();

                            if (NumString != "")
                            {
                                NumString += "-";
                            }
                        }
                        else if (spp[0] != "" && NumString == "")
                        {
                            NumString = spp[0].Trim();

                            if (NumString != "")
                            {
                                NumString += "-";
                            }
                        }

                        if( spp[1] != "" )
                        {
                            this.BZstring = JB.Replace( spp[1], false );
                        }

                        return true;
                    }
                }
                else if( ii.Item2 == 2 )
                {
                    // Code (1,2) is the total length. Two different values set the range without
                    // moving the points. One value clears the range; a negative value moves the
                    // start back from the end, and a positive one moves the end out from the
                    // start.
                    int len1 = 0, len2 = 0;

                    SteelEnd.FormatA( ref txt, ref len1, ref len2, false );

                    if( len1 > 0 && len2 > 0 && len1 != len2 )
                    {
                        CustomLen_1 = (uint)len1;

                        CustomLen_2 = (uint)len2;

                        return true;
                    }
                    else
                    {
                        CustomLen_1 = CustomLen_2 = 0;
                    }

                    double lenN = UtilityB.GetLen_2( ref txt );

                    if( lenN !=0)
                    {
                        Vector2d DD = Vector.Normal();

                        //反向修改
                        if( lenN < 0 )
                        {
                            this.StartPoint = this.endPoint + DD * lenN;
                        }
                        else
                        {
                            this.EndPoint = this.startPoint + DD * lenN;
                        }


                        return true;
                    }
                }
            }
            else if (ii.Item1 == 2)
            {
                // Codes 2 and 3 are handed to the hook objects, which return the hook to keep.
                this.leftEnd = this.leftEnd.ReceiveInput(txt, ii.Item2);

                return true;
            }
            else if (ii.Item1 == 3)
            {
                rightEnd = rightEnd.ReceiveInput(txt, ii.Item2);

                return true;
            }// 钢筋模数数值
            else if (ii.Item1 == 4)
            {
                int d1 = 0;
                int d2 = 0;


                // Code 4 sets the stirrup sizes: one number, or two separated by X, /, ~, ～ or a
                // comma.
                string reg = @"(?<a1>\d+)(?:[X/~～,](?<a2>\d+))?";



                if (Regex.IsMatch(txt, reg))
                {
                    Match match = new Regex(reg).Match(txt);

                    d1 = int.Parse(match.Groups["a1"].Value);

                    if (match.Groups["a2"].Value != "")
                    {
                        d2 = int.Parse(match.Groups["a2"].Value);
                    }
                }

                // Refused when both values are under 50 or either exceeds 100000. With only one
                // number, d2 stays 0.
                if( (d1 < 50 && d2 < 50) || d1 > 100000 || d2 > 100000 )
                {
                    return false;
                }

                if (ii.Item2 == 0)
                {
                    // For (4,0), the widths are packed with d2 in the high 16 bits and d1 in the
                    // low 16. For example, '300/250' stores 250 * 65536 + 300, which reads back as
                    // widths 300 and 250.
                    CustomLen_1 = (uint)((d2 << 16) | d1);
                }
                else
                {
                    // For (4,1), the larger value becomes the drawn length along the bar and the
                    // smaller one goes to CustomLen_2. For example, '600/800' puts the end 800
                    // from the start and stores 600.
                    if (d1 < d2)
                    {
                        int temp = d1;

                        d1 = d2;

                        d2 = temp;
                    }

                    Vector2d Len = ((this.endPoint - this.startPoint).Normal()) * d1;

                    endPoint = this.startPoint + Len;

                    CustomLen_2 = (UInt32)d2;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The low 16 bits of CustomLen_1.
        /// </summary>
        int StirrupWidth1() => (int)CustomLen_1&0xffff;
    
        /// <summary>
        /// The high 16 bits; 0 when only one width was given.
        /// </summary>
        int StirrupWidth2() => (int)(CustomLen_1 >> 16);

        /// <summary>
        /// Bit 31 of flags, which CreateStirrup sets.
        /// </summary>
        internal bool IsStirrup() => ( flags >> 31 ) == 1;

        /// <summary>
        /// Bits 23..30 of flags; the value CreateStirrup sets gives 1.
        /// </summary>
        uint StirrupKind() => ( flags >> 23 ) & 255;

        void DrawStirrup( Geometry a)
        {
            Vector2d Xiang = Vector;

            Vector2d N = Xiang.Normal();

            Vector2d R = N.Rotate90();

            // at is half the larger width, and the outline runs at ±at around the segment.
            int at = Math.Max( StirrupWidth1(), StirrupWidth2() ) / 2;

            // The corner offset len is 12, raised to 1.2 × line width when that exceeds 20, then
            // capped at at/2. The hook tails are 3 × len. Example: widths 400 and line width 20
            // give at 200, len 24 and tails of 72.
            double len = 12;

            double t1 = LineWidth * 1.2;

            if( t1 > 20 && len < t1 )
            {
                len = t1;
            }

            if( len > ( at >> 1 ) )
            {
                len = ( at >> 1 );
            }

            double qo = len * 3;

            PolyPoint[] ps = new PolyPoint[12];

            Point2d[] p = new Point2d[4];


            // p[0] and p[1] are the corners beside the start, and p[2] and p[3] the corners beside
            // the end.
            p[0] = startPoint + R * at;
            p[1] = startPoint - R * at;
            p[2] = endPoint + R * at;
            p[3] = endPoint - R * at;

            Vector2d C = N.Rotate45();

            double ba = 0.6681786379192989;
            double w = 0.41421356237309503;

            // The twelve points trace one hook tail, the four sides and then the second hook tail,
            // with both tails starting near corner p[1]. Some vertices carry the ba or w value.
            Point2d tp = p[1] + ( N * len + R * len );
            Point2d tp2 = tp + R.Rotate45() * len;
            Point2d v0 = tp2 + C * qo;

            ps[0] = new PolyPoint( v0 );
            ps[1] = new PolyPoint( tp2, ba );
            ps[2] = new PolyPoint( p[1] + N * len );
            ps[3] = new PolyPoint( p[3] - N * len, w );
            ps[4] = new PolyPoint( p[3] + R * len );
            ps[5] = new PolyPoint( p[2] - R * len, w );
            ps[6] = new PolyPoint( p[2] - N * len );
            ps[7] = new PolyPoint( p[0] + N * len, w );
            ps[8] = new PolyPoint( p[0] - R * len );
            ps[9] = new PolyPoint( p[1] + R * len, ba );
            tp2 = tp + R.R().Rotate45() * len;
            ps[10] = new PolyPoint( tp2 );
            ps[11] = new PolyPoint( tp2 + C * qo );

            a.DrawPolyline( ps, LineWidth, false );

            // The width text sits just past the end, rotated to read upright. When Reading(R) is
            // not -1, it moves a further text height along the bar.
            Point2d pp = endPoint +N* LineWidth;

            double angle = R.Angle();

            if( Geometry.Reading(R) == -1 )
            {
                angle += Math.PI;
            }
            else
            {
                pp += N * textHeights[2];
            }

            string qt = StirrupWidth1().ToString();

            if( StirrupWidth2() > 0 && StirrupWidth2() != StirrupWidth1() )
            {
                qt += "/" + StirrupWidth2();
            }

            a.EditText(new Tuple<int,int,object>(4,0,this));
            a.DrawString(qt, pp.To3d(), textHeights[2], angle, 0.7, 1);

            angle = N.Angle();

            Point2d pt = startPoint + ( endPoint - startPoint ) * textPosition;

            Point2d pp2 = pt, pp3 = pt;
            pp = pt;

            // The spec, number and length labels sit at textPosition, pushed to one side by half
            // the line width + 60 + at. The sides and the angle are flipped for reversed
            // directions.
            int at2 = (int)( LineWidth * 0.5 ) + 60 + at;

            if( Geometry.Reading(N) == -1 )
            {
                pp -= R * at2;
                pp3 -= R * ( textHeights[1] + at2 + 60 );
                pp2 += R * ( LineWidth + at + textHeights[2] );

                angle += Math.PI;
            }
            else
            {
                pp += R * at2;
                pp3 += R * ( textHeights[1] + at2 + 60 );
                pp2 -= R * ( LineWidth + at + textHeights[2] );
            }

            //尝试绘制钢筋编号
            if (textHeights[0] > 0 && NumString != "" )
            {
                a.EditText(new Tuple<int,int,object>(1,0,this));
                a.DrawString( NumString, pp3.To3d(), textHeights[0], angle, 0.7, 1 );
            }

            a.EditText(new Tuple<int,int,object>(1,1,this));

            a.DrawString( steelType.RepString + BZstring, pp.To3d(), textHeights[1], angle, 0.7, 1 );

            // The length label uses the projected length, with '/CustomLen_2' added when that
            // differs. It is tagged (4, 1), so edits go to the stirrup-size branch.
            int wid = (int)( N * ( endPoint - startPoint ) );

            string txt = wid.ToString();

            if( CustomLen_2 > 0 && CustomLen_2 != wid )
            {
                txt += "/" + CustomLen_2;
            }

            a.EditText(new Tuple<int,int,object>(4,1,this));
            a.DrawString( txt, pp2.To3d(), textHeights[1], angle, 0.7, 1 );
        }
    } //钢筋
}
