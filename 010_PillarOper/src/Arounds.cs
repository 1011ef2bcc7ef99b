/*
 * Keeps one region as a vertex list whose bulges turn segments into arcs, plus a packed byte of
 * start and end hook codes, a JB_2ZJ_2JJ value and a user string. Draw, WriteFile/ReadFile and the
 * grip methods work on that list. MoveGrip passes edited vertices through Around and asks the
 * owning Shape to rebuild its view. Static commands on an Editor whose Entitys is a Shape build
 * regions from picked points, two corners, a two-point arc or a PillarVert hull, or reset a picked
 * end's hook. ComputeGuJin classifies a vertex list via GetType into a kind code plus adjusted
 * lengths, which GetText formats as the label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grand;
using Forming;
using System.Drawing;
using System.Runtime.CompilerServices;
using static PillarOper.ShapeWare;
using Snow;
using Editor = Forming.Editor;
using Grip = Forming.Grip;
using DrawJig = Forming.DrawJig;

namespace PillarOper
{
    //围区
    public class Arounds : Figure, IVertexFArray
    {
        /// <summary>
        /// The bulge stored on vertex i shapes the segment from vertex i to vertex i+1, so every
        /// segment loop below reads m_pts[i-1].Bulge for the segment ending at i. Closed regions
        /// repeat the first point as the last one, as Diagonal, GetDui and DrawAround4 build them.
        /// </summary>
        private List<VertexF> m_pts;//点集合
        internal JB_2ZJ_2JJ mJB;//净保，顶部平直
        /// <summary>
        /// The low nibble is the start hook (SHook) and the high nibble is the end hook (EHook).
        /// The constructors set 0x33, which gives 3 at both ends, and the byte is saved and loaded
        /// unchanged.
        /// </summary>
        private byte mHook;//线两端封闭与否0x1110
        private string mUserString="";//说明
        /// <summary>
        /// Only Draw reads this: edge numbers are drawn while it is non-null and selected.
        /// </summary>
        internal Figure View;//用于鼠标进入时候，计算顶部平直是否添加
        internal bool IsPrilaLix=false;//标记是否绘制各边序号
        internal bool IsYiXin;//异形：尺寸文字为空的箍筋
        
        #region 创建/复制
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Arounds()
        {
            mHook = 0x33;
            mUserString = "";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Arounds(IList<VertexF> ps)
        {
            mHook = 0x33;
            mUserString = "";
            // The list is new, so adding or removing items in ps afterwards does not change this
            // region.
            m_pts = new List<VertexF>(ps);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move(Vectorf v)
        {
            for (int i = 0; i < m_pts.Count; i++)
                m_pts[i] += v;
        }
        public JB_2ZJ_2JJ JBZJ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mJB; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mJB = value; }
        }
        public string UserString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mUserString; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mUserString = value; }
        }
        //在P1P2为矩形对角线的矩形作为围区的两点
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Arounds Diagonal(Pointf p1, Pointf p2)
        {
            // The five vertices start at (X1,Y1), go round the box and repeat the start to close
            // it. A box under 50 on either side gives null. Example: p1=(0,0), p2=(100,80) give
            // (0,0),(100,0),(100,80),(0,80),(0,0), all straight.
            Boundf bound = new Boundf(p1, p2);
            if (bound.Width < 50 || bound.Height < 50)
                return null;
            Arounds a = new Arounds();
            a.m_pts = new List<VertexF>(5);
            a.m_pts.Add(new VertexF(new Pointf(bound.X1, bound.Y1), 0));
            a.m_pts.Add(new VertexF(new Pointf(bound.X2, bound.Y1), 0));
            a.m_pts.Add(new VertexF(new Pointf(bound.X2, bound.Y2), 0));
            a.m_pts.Add(new VertexF(new Pointf(bound.X1, bound.Y2), 0));
            a.m_pts.Add(new VertexF(new Pointf(bound.X1, bound.Y1), 0));
            return a;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Arounds TwoPoint(Pointf p1, Pointf p2)
        {
            // Points within 50 of each other, as Equals with tolerance 50 judges, give null
            // instead of a two-vertex straight region.
            if (p1.Equals(p2,50))
                return null;
            Arounds result = new Arounds();
            result.m_pts = new List<VertexF>(2);
            result.m_pts.Add(new VertexF(p1, 0));
            result.m_pts.Add(new VertexF(p2, 0));
            return result;
        }
        #endregion
        #region Property
        public Pointf this[int i]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_pts[i].Point; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                // Setting a point keeps that vertex's bulge, so the arc leaving the vertex stays
                // an arc.
                float b = m_pts[i].Bulge;
                m_pts[i] = new VertexF(value, b);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public float GetBulge(int i) { return m_pts[i].Bulge; }

        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_pts.Count; }
        }
        /// <summary>
        /// Returns the same value as Count. The static helpers below read Length and GetAt when
        /// ComputeGuJin is handed this region through IVertexFArray.
        /// </summary>
        public int Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_pts.Count; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VertexF GetAt(int i)
        {
            return m_pts[i];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetAt(int i, VertexF value)
        {
            m_pts[i] = value;
        }
        public int SHook
        {
            // Setting replaces only the low nibble: with mHook 0x33, SHook = 1 gives 0x31 and
            // leaves EHook at 3.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get{return mHook & 0x0F;}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mHook = (byte)((mHook & 0xF0) | value); }
        }
        public int EHook
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (mHook >> 4) & 0xF; }
            // Setting shifts the value into the high nibble: with mHook 0x31, EHook = 2 gives
            // 0x21.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mHook = (byte)((mHook & 0x0F) | (value << 4)); }
        }
        #endregion
        #region 弧形围区
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool To_Arc(Boundf bound)
        {
            // Turns the one interior vertex that lies inside bound into an arc through its two
            // neighbours. That vertex is removed and the vertex before it takes the bulge. The
            // method returns false and leaves the region unchanged when there are fewer than three
            // vertices, when no interior vertex or more than one lies in bound, or when
            // CreatorCircle yields no circle. End vertices are never tested.
            if (Count < 3)
                return false;
            int index = -1;
            for (int i = 1; i < Count - 1; i++)
            {
                if (bound.Contains(this[i]))//中间顶点在边框内
                {
                    if (index != -1)
                        return false;
                    index = i;
                }
            }
            if (index == -1)
                return false;
            Point2d p1 = new Point2d(this[index - 1].X, this[index - 1].Y);
            Point2d p2 = new Point2d(this[index].X, this[index].Y);
            Point2d p3 = new Point2d(this[index + 1].X, this[index + 1].Y);
            Circle2d? c2 = Circle2d.CreatorCircle(p1, p2, p3);
            if (!c2.HasValue)
                return false;
            Point2d mid = p1.Mid(p3);
            Vector2d v1 = mid - p1;
            double a = v1.Length();
            double b = (mid - c2.Value.Circle).Length();
            // b is the signed distance from the chord midpoint to the centre. It turns negative
            // when p2 and the centre are on the same side of the chord, so R - b becomes the
            // height of the larger arc.
            if ((p2 - mid) * (c2.Value.Circle - mid) > 0)
                b = -b;
            // The bulge is the arc height over half the chord. Example: p1=(0,0), p2=(50,50),
            // p3=(100,0) give centre (50,0), R=50, a=50 and b=0, so |bulge| is 1, a half circle.
            // The % test on the chord and on p1→p2 then picks the sign.
            double bulge = (c2.Value.Radius - b) / a;
            if ((p3 - p1) % (p2 - p1) > 0)
                bulge = -bulge;
            // The bulge goes on vertex index-1 because, after RemoveAt, that vertex starts the
            // segment that now ends at the old index+1.
            VertexF tmp = m_pts[index - 1];
            m_pts.RemoveAt(index);
            tmp.Bulge = (float)bulge;//减去了中间点
            m_pts[index - 1] = tmp;
            return true;
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Draw(Monitor g)
        {
            if (Count < 2)//单点
                return;
            // A straight two-vertex region is drawn in HotPink. Anything else, including the
            // two-vertex arcs from DrawAround3, is drawn in red.
            if (Count == 2 && m_pts[0].Bulge == 0)
                g.SetColor(Color.HotPink);
            else
                g.SetColor(Color.Red);
            g.Around(m_pts, SHook, EHook, 4, 8);
            g.SetMode(6u);
            g.DrawPolyline(m_pts, 1, false);
            //绘制数字
            g.SetMode(6u);
            // Edge numbers appear only once IsPrilaLix is set and while View is selected. Number i
            // marks segment i, which is the i-th length in the label. Arc segments are skipped but
            // still use up their number.
            if (Count > 2 && IsPrilaLix && View!=null && View.IsSelect)
            {
                g.SetColor(Color.White);
                for (int i = 1; i < Count; i++)
                {
                    if (m_pts[i-1].Bulge == 0)
                    {
                        Vectorf v = (m_pts[i].Point - m_pts[i - 1].Point) * 0.5f;
                        Pointf pft = m_pts[i-1].Point+ v;
                        g.DrawText2( i.ToString(),pft, 18, 5);
                    }
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Draw2(Monitor g)
        {
            Draw(g);
        }
        #region 文件操作
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFile(FStream f)
        {
            // The layout is: version byte 1, hook byte, flag byte, then the JB bytes if flag 0x01
            // or 0x02 is set, the UTF-8 user string if 0x08 is set, a point count byte, and X and
            // Y (plus Bulge when 0x04 is set) for each point. ReadFile must read in this same
            // order.
            f.WriteByte(1);//0
            f.WriteByte(mHook);//1
            int v = 0;
            if(!mJB.ZJ1.IsZero)
                v |= 0x01;
            if (mJB.JJ1 > 0)
                v |= 0x02;
            if (UserString != "")
                v |= 0x08;
            // Bulges are written for every point as soon as any one vertex has a nonzero bulge,
            // and they are left out for all points otherwise.
            bool fbulge = false;
            foreach (VertexF vf in m_pts)
                if (vf.Bulge != 0)
                {
                    fbulge = true;
                    break;
                }
            if(fbulge)
                v |= 0x04;
            f.WriteByte((byte)v);
            if ((v & 0x03) > 0)
            {
                byte[] buf = mJB.GetBytes();
                f.Write(buf, 0, buf.Length);
            }
            if ((v & 0x08) > 0)
                f.WriteText(UserString, Encoding.UTF8);
            // The count byte caps at 255 and the loop stops at the same limit, so a longer list
            // saves only its first 255 vertices.
            f.WriteByte((byte)Math.Min(m_pts.Count, 0xFF));
            for (int i = 0; i < m_pts.Count && i < 0xFF; i++)
            {
                f.WriteFloat(m_pts[i].X);
                f.WriteFloat(m_pts[i].Y);
                if (fbulge)
                    f.WriteFloat(m_pts[i].Bulge);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFile(FStream f)
        {
            // Reads the WriteFile layout back. m_pts is always replaced, while UserString is set
            // only when flag 0x08 is present and otherwise keeps its current value.
            int version = f.ReadByte();//0
            mHook = f.ReadByte();//1
            // For a version below 1 the hook byte is still consumed but is replaced by the default
            // 0x33.
            if (version < 1)
                mHook = 0x33;
            int state = f.ReadByte();
            JB_2ZJ_2JJ jb = new JB_2ZJ_2JJ();
            if ((state & 0x03) > 0)
            {
                // Five bytes are read for the JB value. With neither 0x01 nor 0x02 set, mJB
                // becomes a default JB_2ZJ_2JJ.
                byte[] buf = new byte[5];
                f.Read(buf, 0, 5);
                jb = new JB_2ZJ_2JJ(buf);
            }
            if ((state & 0x08) > 0)
                UserString = f.ReadText(Encoding.UTF8);
            mJB = jb;
            // Only the bulge flag is kept, so state > 0 below means each point carries a third
            // float.
            state &= 0x04;
            int cnt = f.ReadByte();
            m_pts = new List<VertexF>();
            if (cnt > 0)
            {
                VertexF[] vs = new VertexF[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    VertexF vf = new VertexF();
                    vf.X = f.ReadFloat();
                    vf.Y = f.ReadFloat();
                    if (state > 0)
                        vf.Bulge = f.ReadFloat();
                    vs[i] = vf;
                }
                m_pts.AddRange(vs);
            }
        }
        #endregion
        //=====================================
        #region 
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void GetGrips(List<Grip> gs)
        {
            // Adds one grip per vertex, with the two end grips carrying their neighbour's point.
            // It then adds one GripB at the middle of every arc segment, with the segment's end
            // index as its data.
            if (m_pts.Count < 2)
                return;
            int cnt = m_pts.Count - 1;
            gs.Add(new Grip(m_pts[0].Point, 0, m_pts[1].Point));
            for (int i = 1; i < cnt; i++)
                gs.Add(new Grip(m_pts[i].Point, i, false));
            gs.Add(new Grip(m_pts[cnt].Point, cnt, m_pts[cnt - 1].Point));
            for (int i = 1; i < m_pts.Count; i++)
            {
                if (m_pts[i - 1].Bulge == 0)
                    continue;
                // v is half the chord and -v.R90 * bulge is the arc height, so the grip sits on
                // the arc's midpoint. Example: the chord (0,0)→(200,0) with bulge 0.5 puts it 50
                // off the chord midpoint (100,0).
                Vectorf v = (m_pts[i].Point - m_pts[i - 1].Point) * 0.5f;
                Vectorf b = -v.R90 * m_pts[i - 1].Bulge;
                Pointf p = m_pts[i - 1].Point + v + b;
                gs.Add(new GripB(p, i));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            // Data is the vertex index for vertex grips. For GripB it is the index of the
            // segment's end vertex, so the arc's bulge sits on vertex i-1.
            int i = (int)gp.Data;
            if (gp is GripB)
            {
                Vectorf v1 = (m_pts[i].Point - m_pts[i - 1].Point) * 0.5f;
                Vectorf v2 = -v1.R90 * m_pts[i - 1].Bulge;
                Pointf p1 = m_pts[i - 1].Point + v1;
                Pointf p2 = p1 + v2 + v;
                Vectorf pv = v1.Normal();
                Vectorf rpv = pv.R90;
                // s is the signed distance of the dragged arc midpoint from the chord midpoint,
                // measured across the chord.
                float s =rpv*(p2-p1);
                VertexF vt = m_pts[i - 1];
                // Dragging the arc midpoint to within 10 of the chord straightens the segment.
                if (Math.Abs(s) < 10)
                    vt.Bulge = 0;
                else
                {
                    // A new bulge is set only while the drag stays on the arc's current side; a
                    // positive bulge lies at negative s. A drag that ends more than 10 past the
                    // chord on the other side leaves the bulge unchanged.
                    if ((vt.Bulge > 0) == (s < 0))
                    {
                        // The magnitude is the height over half the chord, and the old sign is
                        // kept. Example: half chord 100 and s = -50 on a positive bulge give bulge
                        // 0.5.
                        s = Math.Abs(s) / v1.Length();
                        if (vt.Bulge < 0)
                            s = -s;
                        vt.Bulge = s;
                    }
                }
                m_pts[i - 1] = vt;
                return;
            }
            //======细致处理边界外垂直线的移动===============
            VertexF[] pfs = m_pts.ToArray();
            // For a straight first segment, the dragged end snaps back onto the line through
            // vertex 1 along the segment's old direction when it ends less than 20 off that line,
            // so small sideways drags only change the length.
            if (i == 0 && pfs[0].Bulge == 0)
            {
                Vectorf v20 = pfs[0].Point - pfs[1].Point;
                Vectorf vl = v20.Normal();
                pfs[0] = new VertexF(pfs[0].Point + v,0);
                float len = vl.R90 * (pfs[0].Point - pfs[1].Point);
                // Example: vertex 1 at (0,0), old end at (100,0), drag by (20,15). The offset is
                // 15, which is under 20, so the end becomes (120,0).
                if (Math.Abs(len) < 20)
                    pfs[0] = new VertexF(pfs[1].Point + vl * (vl * (pfs[0].Point - pfs[1].Point)),0);
            }
            else if (i == m_pts.Count - 1 && m_pts.Count > 1 && pfs[m_pts.Count - 2].Bulge == 0)
            {
                // The last vertex gets the same snap, against the line through the vertex before
                // it.
                int c = m_pts.Count - 2;
                Vectorf vl = (pfs[i].Point - pfs[c].Point).Normal();;
                pfs[i] = new VertexF(pfs[i].Point + v, 0);
                float len = vl.R90 * (pfs[i].Point - pfs[c].Point);
                if (Math.Abs(len) < 20)
                    pfs[i] = new VertexF(pfs[c].Point + vl * (vl * (pfs[i].Point - pfs[c].Point)), 0);
            }
            else
                pfs[i] = new VertexF(pfs[i].Point + v, pfs[i].Bulge);
            //围区长短边皆有处理成垂直的能力///
            Around ra = new Around(pfs,0,0);
            // Around rebuilds the vertex list from the edited copy. When it returns null the drag
            // is dropped and m_pts keeps its previous vertices.
            pfs = ra.GetPoints();
            if (pfs != null)
                m_pts = new List<VertexF>(pfs);
            // After the change, the owning Shape, if the document holds one, rebuilds its view of
            // this region.
            if (this.Doc != null && this.Doc.Entitys is Shape)
            {
                Shape ss = this.Doc.Entitys as Shape;
                ss.CreatorView(this);
            }
        }
        #endregion
        /// <summary>
        /// Returns 1 for a straight two-vertex region, 2 for a closed five-vertex straight
        /// quadrilateral whose diagonals and opposite sides match, and 0 otherwise. The tolerances
        /// compare squared lengths, so closure allows a gap of 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ShapType()//0=表示不是矩形，1一样长，2不一样长
        {
            if (m_pts.Count == 2)
            {
                if (m_pts[0].Bulge != 0)
                    return 0;
                return 1;
            }                
            if(m_pts.Count==5)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (m_pts[i].Bulge != 0)
                        return 0;
                }
                Vectorf v = m_pts[0].Point - m_pts[4].Point;
                double l1, l2;
                if (v.LengthSqrd() > 100)
                    return 0;
                v = m_pts[0].Point - m_pts[2].Point;
                l1 = v.LengthSqrd();
                v = m_pts[1].Point - m_pts[3].Point;
                l2 = v.LengthSqrd();
                // The 100 limit is on squared lengths, so it tightens as sides grow: diagonals of
                // 500 and 500.1 differ by 100.01 in squares and give 0.
                if (Math.Abs(l1 - l2) > 100)
                    return 0;
                v = m_pts[0].Point - m_pts[1].Point;
                l1 = v.LengthSqrd();
                v = m_pts[2].Point - m_pts[3].Point;
                l2 = v.LengthSqrd();
                if (Math.Abs(l1 - l2) > 100)
                    return 0;
                v = m_pts[0].Point - m_pts[3].Point;
                l1 = v.LengthSqrd();
                l2 = (m_pts[1].Point - m_pts[2].Point).LengthSqrd();
                if (Math.Abs(l1 - l2) > 100)
                    return 0;
                return 2;
            }
            return 0;
        }
        //发现交点，围区和柱间连接线调用
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Pointf? FindPoint(Pointf pt,float r)
        {
            // Returns the point on the outline closest to pt within r, or null. A straight segment
            // counts only when pt projects strictly between its ends, and an arc only when pt's
            // angle about the centre falls inside the arc, so points beyond a segment's ends are
            // never matched.
            if (Count < 2)
                return null;
            float maxLen = float.MaxValue;//最小距离
            Pointf? pfResult = null;
            for (int i = 1; i < m_pts.Count; i++)
            {
                if (m_pts[i - 1].Bulge == 0)//直线
                {
                    Vectorf v = this[i] - this[i - 1];
                    Vectorf pv = v.Normal();
                    float len = pv * (pt - this[i - 1]);//投影交点，在外接矩形内
                    // Example: segment (0,0)→(100,0), pt (40,8), r 10. len 40 lies inside 0..100
                    // and the distance 8 ≤ 10, so the result is (40,0).
                    if (len > 0 && len < pv * (this[i] - this[i - 1]))
                    {
                        float c = Math.Abs(pv.R90 * (pt - this[i - 1]));
                        if (c < maxLen && c <= r)
                        {
                            pfResult = this[i - 1] + pv * len;
                            maxLen = c;
                        }
                    }
                }
                else//弧线
                {
                    Arcf arc = new Arcf(this[i - 1], this[i], m_pts[i - 1].Bulge);
                    Vectorf v = pt - arc.Center;
                    float a = v.Angle();//检测该角度是否存在围区上
                    if (arc.ContainsAngle(a))
                    {
                        // The arc point at pt's angle is compared with the best distance so far,
                        // the same way a straight segment's foot point is.
                        Pointf pt1 = arc.GetPointAtAngle(a);
                        a = (pt1-pt).Length();//pt1点和pt
                        if (a < maxLen && a <= r)
                        {
                            pfResult = pt1;
                            maxLen = a;
                        }
                    }
                }
            }
            return pfResult;
        }
        /// <summary>
        /// Rounds to the nearest ten by truncating after adding half a unit: 1234 → 123.9 → 1230,
        /// and 1235 → 124 → 1240.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int RR(int v)
        {
            double dv = (double)v / 10 + 0.5;//四舍五入
            return (int)dv * 10;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetText(Shape shape)
        {
            // A region whose own ZJ1 is zero falls back to the Shape's mJB.
            JB_2ZJ_2JJ jb;
            if (mJB.ZJ1.IsZero)
                jb = (JB_2ZJ_2JJ)shape.mJB;
            else
                jb = mJB;
            int maxZJ = shape.GetMaxZJ();
            int zj = Math.Max(jb.ZJ1.ToInt32(), jb.ZJ2.ToInt32());
            // zj is the larger of the two ZJ values as ints. The shape's largest ZJ, both BF
            // values and its Lines also go into the classification.
            int[] oo = ComputeGuJin(this, shape.Lines, zj,maxZJ, shape.G_BF(), shape.L_BF());
            if (oo == null)
                return "围绘制错误";
            if (oo[0] == 0)
            {
                if (oo.Length == 1)
                    return "往下绘制";
                StringBuilder bd = new StringBuilder(20);
                bd.Append("# 往下绘制");
                bd.Append(oo[1]);
                for (int i = 2; i < oo.Length; i++)
                {
                    bd.Append('+');
                    bd.Append(oo[i]);
                }
                // Setting IsPrilaLix here makes Draw number the straight edges, so calling GetText
                // changes how the region is drawn. Example: {0, 300, 450, 300} gives "#
                // 往下绘制300+450+300".
                IsPrilaLix = true;
                return bd.ToString();
            }
            // Kinds 1 and 2 both print the two sides around the fixed marker: {2, 300, 500} gives
            // "300口[---:---]500".
            if (oo[0] == 1 || oo[0] == 2)
            {
                if(oo.Length<3)
                    return "口[---:---]";
                return (oo[1] + "口[---:---]" + oo[2]);
            }
            // Kind 3 carries a circle diameter and kind 4 a two-point length. Both print the fixed
            // text when the array has no value.
            if (oo[0] == 3)
            {
                if (oo.Length < 2)
                    return "H型钢";
                return "d=" + oo[1];
            }
            if (oo[0] == 4)
            {
                if(oo.Length<2)
                    return "H型钢";
                return "b=" + oo[1];
            }
            return "";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Arounds Open(FStream f)
        {
            Arounds a = new Arounds();
            a.ReadFile(f);
            return a;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool InOut(IList<SideLines> lines)
        {
            // Returns true when any vertex lies within a squared distance of 3300 of any point of
            // any SideLines. Fewer than three vertices give false. Differences are truncated to
            // int before squaring.
            if (m_pts.Count < 3)
                return false;
            const int maxD = 3300;
            for (int i = 0; i < m_pts.Count; i++)
                foreach(var o in lines)
                {
                    for (int j = 0; j < o.Count; j++)
                    {
                        int dx = (int)(o.mData.Points[j].X - m_pts[i].X);
                        int dy = (int)(o.mData.Points[j].Y - m_pts[i].Y);
                        if (dx * dx + dy * dy <= maxD)
                            return true;
                    }
                }
            return false;
        }
        /// <summary>
        /// Marks arc-midpoint grips so MoveGrip can tell them apart with an is test. Drawing is
        /// left to the base Grip.
        /// </summary>
        class GripB:Grip
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GripB(Pointf pf, object dt) : base(pf, dt, false) { }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void WorldDraw(Grap g)
            {
                base.WorldDraw(g);
            }
        }
        //绘制围区
        #region DrawAround
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawAround(Editor ed )
        {
            // Runs until the start prompt is cancelled. Each pass collects points in an AroundJig
            // and adds one region when the point prompt ends.
            if (!(ed.Entitys is Shape))
                return;
            while (true)
            {
                PointResult pr = ed.GetPoint("起点:");
                if (pr.Status != ResultStatus.OK)
                    return;
                Pointf pf = pr.Value;
                AroundJig ajg = new AroundJig(new VertexF(pf,0));
                float bg = 0;
                PointResult pr1;
                while (true)
                {
                    pr1 = ed.GetPoint("下一点<取消结束>:", ajg);
                    if (pr1.Status != ResultStatus.OK)
                        break;
                    Vectorf v = (pr1.Value - pf);
                    // A point within √40 of the last accepted point is ignored, so repeated picks
                    // at one spot add no segment.
                    if (v.LengthSqrd() > 40)//不是那么短
                    {
                        pf = pr1.Value;
                        ajg.Add(new VertexF(pf,bg));
                    }
                }
                // The jig always ends with the rubber point, so more than two entries means at
                // least two picked points. The rubber point is removed and kept in vf.
                if (ajg.Points.Count > 2)
                {
                    VertexF vf = ajg.Points[ajg.Points.Count - 1];
                    ajg.Points.RemoveAt(ajg.Points.Count - 1);
                    Around ra = new Around(ajg.Points, 0, 0);
                    VertexF[] vfs = ra.GetPoints();
                    // When Around reduces the input to a straight two-vertex line, the vertices
                    // are swapped if the last cursor point lies on the positive % side. This sets
                    // the line's direction by where the cursor ended.
                    if (vfs != null && vfs.Length == 2 && vfs[0].Bulge == 0)
                    {
                        Vectorf v = (vfs[1].Point - vfs[0].Point).Normal();
                        float a = v % (vf.Point - vfs[0].Point);
                        if (a > 0)
                        {
                            vf = vfs[0];
                            vfs[0] = vfs[1];
                            vfs[1] = vf;
                        }
                    }
                    if (vfs != null)
                        ed.Add(new Arounds(vfs));
                    ed.Draw();
                }
            }
        }
        //绘制内围多边形
        class AroundJig : DrawJig
        {
            /// <summary>
            /// The last entry is always the rubber point that follows the cursor.
            /// </summary>
            public List<VertexF> Points;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public AroundJig(VertexF pt)
            {
                Points = new List<VertexF>(8);
                Points.Add(pt);
                Points.Add(new VertexF(pt.Point,0));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Add(VertexF pt)
            {
                // The rubber point is pinned at the picked point and a fresh rubber point with
                // bulge 0 is appended.
                Points[Points.Count - 1] = pt;
                Points.Add(new VertexF(pt.Point,0));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void WorldDraw(Pointf pt, Monitor g)
            {
                // Moving the rubber point to the cursor here means the preview and the final list
                // share the same data.
                Points[Points.Count - 1] = new VertexF(pt,0);
                g.SetColor(Color.Red);
                g.Around(Points, 3, 3, 4, 8);
            }
        }
        //绘制内围双矩形
        #region DrawAround2
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawAround2(Editor ed )
        {
            // Each pass takes two corners, and cancelling either prompt ends the command.
            if (!(ed.Entitys is Shape))
                return;
            while (true)
            {
                PointResult pr = ed.GetPoint("起点:");
                if (pr.Status != ResultStatus.OK)
                    return;
                Pointf pf = pr.Value;
                AroundJig2 ajg = new AroundJig2(pf);
                pr = ed.GetPoint("下一点<取消结束>:", ajg);
                if (pr.Status != ResultStatus.OK)
                    return;
                VertexF[] vfs = GetDui(pf, pr.Value);
                if (vfs != null)
                    ed.Add(new Arounds(vfs));
                ed.Draw();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static VertexF[] GetDui(Pointf sp, Pointf ep)
        {
            // Builds a rectangle from two corners, ordered round the box starting at the corner
            // equal (within 1) to sp and closed by repeating it. Example: sp=(0,0), ep=(100,50)
            // give (0,0),(100,0),(100,50),(0,50),(0,0). A box under 10 in width or height gives
            // null.
            Boundf bound = new Boundf(sp);
            bound.Add(ep);
            if (bound.Width < 10 || bound.Height < 10)
                return null;
            VertexF[] pts = new VertexF[]{new VertexF(new Pointf(bound.X1,bound.Y1),0),
            new VertexF(new Pointf(bound.X2,bound.Y1),0),new VertexF(new Pointf(bound.X2,bound.Y2),0),
            new VertexF(new Pointf(bound.X1,bound.Y2),0)};
            VertexF[] vfs = null;
            if (sp.Equals(pts[0].Point,1))
                vfs = new VertexF[] { pts[0], pts[1], pts[2], pts[3], pts[0] };
            else if (sp.Equals(pts[1].Point, 1))
                vfs = new VertexF[] { pts[1], pts[2], pts[3], pts[0], pts[1] };
            else if (sp.Equals(pts[2].Point, 1))
                vfs = new VertexF[] { pts[2], pts[3], pts[0], pts[1], pts[2] };
            else
                vfs = new VertexF[] { pts[3], pts[0], pts[1], pts[2], pts[3] };
            return vfs;
        }
        //绘制内围双矩形
        class AroundJig2 : DrawJig
        {
            public Pointf Point;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public AroundJig2(Pointf pt)
            {
                Point = pt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void WorldDraw(Pointf pt, Monitor g)
            {
                // Draws nothing while the box is under 10 on a side, the same limit GetDui applies
                // to the final region.
                VertexF[] vfs = GetDui(Point, pt);
                if (vfs == null)
                    return;
                g.SetColor(Color.Red);
                g.Around(vfs, 3, 3, 4, 8);
            }
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool Collinear(Point2d p1, Point2d p2, Point2d p3)
        {
            // Returns true when p2 is at most 20 from the line through p1 and p3. Example: with
            // p1=(0,0) and p3=(100,0), p2=(50,15) counts as collinear and p2=(50,25) does not.
            Vector2d v = p3 - p1;
            Vector2d nv = v.Normal().Rotate90();
            double v1 = Math.Abs(nv * (p2 - p1));
            return !(v1 > 20);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawAround4(Editor e )
        {
            if (!(e.Entitys is Shape))
                return;
            while (true)
            {
                // Each pass selects PillarVert objects and adds one region built from the convex
                // hull of their points. Cancelling the selection ends the command.
                EntitysResult pr = e.SelectEntitys("选对象:", u => u is PillarVert);
                if (pr.Status != ResultStatus.OK)
                    return;
                List<Point2d> ptc = new List<Point2d>();
                for (int i = 0; i < pr.Value.Count; i++)
                {
                    PillarVert pv = (PillarVert)pr.Value[i];
                    ptc.Add(new Point2d(pv.Point.X, pv.Point.Y));
                }
                // A two-point hull becomes an open straight region directly; longer hulls are
                // thinned first.
                var pts = Point2d.ConvexEncirclement(ptc);
                if (pts != null)
                {
                    if (pts.Length == 2)
                    {
                        var vfs = pts.Select(k => new VertexF(k.X, k.Y)).ToArray();
                        e.Add(new Arounds(vfs));
                    }
                    else
                    {
                        int i1, i2;
                        i1 = 0;
                        i2 = pts.Length - 1;
                        // Both ends move inward while the end vertex lies within 20 of the line
                        // joining its neighbours across the wrap, as long as at least three steps
                        // still separate them.
                        for (; i1 < i2 - 2; i1++)
                            if (!Collinear(pts[i2], pts[i1], pts[i1 + 1]))
                                break;
                        for (; i2 > i1 + 2; i2--)//删除最后一个顶角，如果线性
                            if (!Collinear(pts[i1], pts[i2], pts[i2 - 1]))
                                break;
                        List<Point2d> p2s = new List<Point2d>();
                        p2s.Add(pts[i1]);
                        // A middle vertex is kept only if it is more than 20 off the line from the
                        // last kept vertex to the next hull point.
                        for (int i = i1 + 1; i < i2; i++)//删除中间的，如果可以
                            if (!Collinear(p2s[p2s.Count - 1], pts[i], pts[i + 1]))
                                p2s.Add(pts[i]);
                        p2s.Add(pts[i2]);
                        if (p2s.Count == 2)
                        {
                            var vfs = p2s.Select(k => new VertexF(k.X, k.Y)).ToArray();
                            e.Add(new Arounds(vfs));
                        }
                        else if (p2s.Count > 2)
                        {
                            // Three or more points make a closed region by repeating the first
                            // point at the end.
                            var vfs = p2s.Select(k => new VertexF(k.X, k.Y)).ToList();
                            vfs.Add(vfs[0]);
                            e.Add(new Arounds(vfs));
                        }
                    }
                    e.Draw();
                }
            }
        }
        #endregion
        //绘制内围单线
        #region DrawAround3
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawAround3(Editor ed )
        {
            if (!(ed.Entitys is Shape))
                return;
            while (true)
            {
                PointResult pr = ed.GetPoint("起点:");
                if (pr.Status != ResultStatus.OK)
                    return;
                Pointf pf = pr.Value;
                AroundJig3 ajg = new AroundJig3(pf);
                pr = ed.GetPoint("下一点<取消结束>:", ajg);
                if (pr.Status != ResultStatus.OK)
                    return;
                VertexF[] vfs;
                if ((pr.Value - pf).LengthSqrd() > 50 * 50)
                {
                    // Both vertices get bulge 1, which GetType classifies as type 2, so
                    // ComputeGuJin reports a diameter for it. Picks within 50 of each other add
                    // nothing.
                    vfs = new VertexF[] { new VertexF(pf, 1), new VertexF(pr.Value, 1) };
                    ed.Add(new Arounds(vfs));
                }
                ed.Draw();
            }
        }
        //绘制内围单线
        class AroundJig3 : DrawJig
        {
            public Pointf Point;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public AroundJig3(Pointf pt)
            {
                Point = pt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void WorldDraw(Pointf pt, Monitor g)
            {
                Vectorf v = pt - Point;
                if (v.LengthSqrd() < 2 * 2)
                    return;//太短容易退出
                VertexF[] vfs = new VertexF[]{new VertexF(Point,1),new VertexF(pt,1)};
                g.SetColor(Color.Red);
                g.Around(vfs, 3, 3, 4, 8);
            }
        }
        #endregion
        #region 柱间围区
        //柱间围区数据
        internal static int HOOKVALUE;
        /// <summary>
        /// The prompt text is chosen once from HOOKVALUE before the loop. For each pick on an
        /// Arounds, Intersect2 on the pick box returning 1 sets SHook to HOOKVALUE and returning 2
        /// sets EHook. Any other result, or a hook already equal to HOOKVALUE, changes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawAround5(Editor ed )
        {
            string s = "选单元[头钩]:(<3格式>)";
            if (HOOKVALUE == 1)
                s += "钩(3--3)";
            else if (HOOKVALUE == 2)
                s += "尾钩(3-3-)";
            else if (HOOKVALUE == 3)
                s += "板块(3-3-)";
            else if (HOOKVALUE == 4)
                s += "下面长(--3-)";
            else
                s += "自由长围输(333-)";
            while (true)
            {
                EntityResult pve = ed.SelectEntity(s, u=>u is  Arounds);
                if (pve.Status != ResultStatus.OK)
                    return;

                Arounds a = (Arounds)pve.Value;
                Around2 ra = new Around2(a.m_pts, a.SHook, a.EHook, 4.0f);//半径为4.0点
                int v = ra.Intersect2(pve.Bound);
                if (v == 1 && HOOKVALUE != a.SHook)
                {
                    // ContentChange(0) is called before the hook changes, and only when a change
                    // actually happens.
                    ed.ContentChange(0);
                    a.SHook = HOOKVALUE;
                    ed.Draw();
                }
                if (v == 2)
                {
                    if (HOOKVALUE != a.EHook)
                    {
                        ed.ContentChange(0);
                        a.EHook = HOOKVALUE;
                        ed.Draw();
                    }
                }
            }
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Boundf GetBound(IVertexFArray pts)
        {
            // Starts from vertex 0 and adds each next vertex. Wherever the segment has a bulge,
            // the bound is widened by the arc's own bound, so bowed segments are fully enclosed.
            Boundf bound = new Boundf((Pointf)pts.GetAt(0));
            for (int i = 1; i < pts.Length; i++)
            {
                VertexF f = pts.GetAt(i - 1);
                bound.Add((Pointf)pts.GetAt(i));
                if (f.Bulge != 0)
                {
                    Arcf arcf = new Arcf((Pointf)f, (Pointf)pts.GetAt(i), f.Bulge);
                    bound.Update(arcf.GetBound());
                }
            }
            return bound;
        }
        //是否包含围区
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ArosInOut(IList<IVertexFArray> lines, IVertexFArray aros)
        {
            // Runs the same proximity test as InOut, but over any IVertexFArray list: it returns
            // true once a vertex of aros is within squared 3300 of any vertex in lines. Example:
            // dx=57.9 and dy=0 truncate to 57, and 3249 ≤ 3300, so the result is true.
            if (aros == null || aros.Length < 3 || lines == null || lines.Count == 0)
                return false;
            const int maxD = 3300;
            for (int i = 0; i < aros.Length; i++)
            {
                VertexF v1 = aros.GetAt(i);
                foreach (var o in lines)
                {
                    for (int j = 0; j < o.Length; j++)
                    {
                        VertexF v2 = o.GetAt(j);
                        int dx = (int)(v2.X - v1.X);
                        int dy = (int)(v2.Y - v1.Y);
                        if (dx * dx + dy * dy <= maxD)
                            return true;
                    }
                }
            }
            return false;
        }
        //获取围区[类型]，0=无效型，1=矩形，2=圆形，3=H型钢与宽翼型
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int GetType(IVertexFArray gu)
        {
            // Returns 2 for two vertices whose bulges are both about 1 or both about -1, and 3 for
            // two vertices with a straight first segment. Three or more vertices give 2 when all
            // segments are arcs of one circle, 1 for a closed five-vertex rectangle, and 0
            // otherwise.
            int type = 0;
            if (gu.Length < 2)
                return 0;
            if (gu.Length == 2)
            {
                float mval = 1e-6f;
                // Both bulges must be within 1e-6 of 1, or both within 1e-6 of -1. Mixed signs, or
                // any other nonzero first bulge, give 0.
                if ((gu.GetAt(0).Bulge>1d-mval && gu.GetAt(0).Bulge<1d+mval &&
                    gu.GetAt(1).Bulge > 1d - mval && gu.GetAt(1).Bulge < 1d + mval)
                    ||
                    (gu.GetAt(0).Bulge > -1d - mval && gu.GetAt(0).Bulge < -1d + mval &&
                    gu.GetAt(1).Bulge > -1d - mval && gu.GetAt(1).Bulge < -1d + mval))
                    return 2;
                if (gu.GetAt(0).Bulge != 0)
                    return 0;
                return 3;
            }
            Arcf arc = new Arcf();
            // type starts as circle and drops to 0 at the first straight segment, or at an arc
            // whose radius differs by more than 10 or whose centre differs by more than 5 from the
            // first arc.
            type = 2;
            for (int i = 1; i < gu.Length; i++)
            {
                VertexF pf = gu.GetAt(i - 1);
                if (pf.Bulge == 0)
                {
                    type = 0;
                    break;
                }
                //半径误差10，圆心误差5以内视为同一圆
                Arcf arc1 = new Arcf(pf, gu.GetAt(i), pf.Bulge);
                if (i == 1)
                    arc = arc1;
                else if (Math.Abs(arc.Radius - arc1.Radius) > 10 ||
                    Math.Abs(arc.Center.X - arc1.Center.X) > 5 ||
                    Math.Abs(arc.Center.Y - arc1.Center.Y) > 5)
                {
                    type = 0;
                    break;
                }
            }
            if (type != 0)
                return type;
            // Only five vertices are checked for a rectangle. The last must be within 5 of the
            // first in X and Y, and sides 0 to 3 must be straight.
            if (gu.Length == 5)
            {
                if (!(Math.Abs(gu.GetAt(0).X - gu.GetAt(4).X) <= 5 &&
                    Math.Abs(gu.GetAt(0).Y - gu.GetAt(4).Y) <= 5))
                    return 0;
                //各边必须为直线
                if (gu.GetAt(0).Bulge != 0 || gu.GetAt(1).Bulge != 0 ||
                    gu.GetAt(2).Bulge != 0 || gu.GetAt(3).Bulge != 0)
                    return 0;
                Vector2d v1, v2;
                v1 = new Vector2d(gu.GetAt(3).X - gu.GetAt(1).X,
                    gu.GetAt(3).Y - gu.GetAt(1).Y);
                v2 = new Vector2d(gu.GetAt(4).X - gu.GetAt(2).X,
                    gu.GetAt(4).Y - gu.GetAt(2).Y);
                // Equal diagonals alone also fit other quadrilaterals, so the corner at vertex 0
                // is checked next.
                if (Math.Abs(v1.Length() - v2.Length()) < 2)
                {
                    v1 = new Vector2d(gu.GetAt(1).X - gu.GetAt(0).X,
                        gu.GetAt(1).Y - gu.GetAt(0).Y).Normal();
                    v2 = new Vector2d(gu.GetAt(3).X - gu.GetAt(0).X,
                        gu.GetAt(3).Y - gu.GetAt(0).Y);
                    // v1 is a unit vector along side 0→1 and v2 is side 0→3, so the product is
                    // v2's length along v1. A value under 2 means a right angle at vertex 0.
                    if (Math.Abs(v1 * v2) < 2)
                        return 1;//矩形
                }
            }
            return 0;
        }
        //===============================
        //===============================
        //第一参数=答案，第二参数=1表示往下绘制
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int[] ComputeGuJin(IVertexFArray gu, IList<IVertexFArray> lines, 
                                    int zj,int maxZj, int gBF, int lBF)
        {
            // Null input returns null. The first element is the kind: 4 followed by a two-point
            // length, 3 by a diameter, 1 or 2 by two sides in ascending order, or 0 by one offset
            // length per segment.
            if (gu == null)return null;
            int type = GetType(gu);
            if (type == 3)//H钢配置
            {
                Vectorf v = (Pointf)gu.GetAt(0) - (Pointf)gu.GetAt(1);
                int d = (int)v.Length();
                d = (d + 80 - lBF * 2).Round(10);
                return new int[] { 4, d };
            }
            if (type == 2)
            {
                VertexF vf = gu.GetAt(0);
                Arcf arc = new Arcf(vf, gu.GetAt(1), vf.Bulge);
                // The radius is truncated before it is doubled: 250.7 gives 500.
                int d = (int)arc.Radius * 2;//直径
                return new int[] { 3, d };//3表示自由长度圆形
            }
            if (type == 1)
            {
                Vectorf v1 = (Pointf)gu.GetAt(0) - (Pointf)gu.GetAt(1);
                int a1 = (int)v1.Length();
                Vectorf v2 = (Pointf)gu.GetAt(1) - (Pointf)gu.GetAt(2);
                int a2 = (int)v2.Length();
                //排除异型钢金
                if (ArosInOut(lines, gu))
                {
                    // A rectangle near any vertex of lines keeps kind 1, with both sides adjusted
                    // alike: side 300 with gBF 25 gives 330 before rounding.
                    a1 = (a1 + 80 - gBF * 2).Round(10);
                    a2 = (a2 + 80 - gBF * 2).Round(10);
                    return new int[] { 1, Math.Min(a1, a2), Math.Max(a1, a2) };
                }
                // ComputeGuJin2 is true for an edge unless both of its ends lie within 41 of
                // crossings with lines. fIn1 covers sides 0→1 and 2→3, and fIn2 covers sides 1→2
                // and 3→4.
                bool fIn1 = ComputeGuJin2(gu.GetAt(0), gu.GetAt(1), lines) &&
                    ComputeGuJin2(gu.GetAt(2), gu.GetAt(3), lines);//通常来讲上下平直
                bool fIn2 = ComputeGuJin2(gu.GetAt(1), gu.GetAt(2), lines) &&
                    ComputeGuJin2(gu.GetAt(3), gu.GetAt(4), lines);
                int v26 = 80 - gBF * 2;
                // maxZj now holds the shape's largest ZJ plus twice this region's zj. Sides whose
                // pair is marked use it with IN_ADJ and IN_ROU, while the other sides use 80 -
                // 2·gBF and Round(10). Any marked pair changes the kind to 2.
                maxZj += zj * 2;
                int adj = ShapeWareSet.IN_ADJ;//对内间接修整
                if (fIn1 && fIn2)
                {
                    type = 2;
                    a1 = ShapeWareSet.IN_ROU.Round(a1 + maxZj + adj);
                    a2 = ShapeWareSet.IN_ROU.Round(a2 + maxZj + adj);
                    // When the first line is a full circle whose centre is within 2 of the
                    // rectangle's centre, corners 0, 1 and 2 are pushed out radially onto a circle
                    // of radius diameter/2 - gBF - 22. Both sides are then recomputed from those
                    // chords with 80 - 36.
                    if (IsCircle(lines[0]))
                    {
                        Vectorf v = (Pointf)lines[0].GetAt(1) - (Pointf)lines[0].GetAt(0);
                        float r = v.Length() / 2 - gBF - 22;
                        Pointf c1 = (Pointf)lines[0].GetAt(0) + v * 0.5f;
                        Pointf c2 = (Pointf)gu.GetAt(0) + ((Pointf)gu.GetAt(2) - (Pointf)gu.GetAt(0)) * 0.5f;
                        Vectorf vt = c1 - c2;
                        if (vt.Length() < 2)
                        {
                            Pointf pt1 = c1 + ((Pointf)gu.GetAt(0) - c1).Normal() * r;
                            Pointf pt2 = c1 + ((Pointf)gu.GetAt(1) - c1).Normal() * r;
                            Pointf pt3 = c1 + ((Pointf)gu.GetAt(2) - c1).Normal() * r;
                            a1 = (int)(pt2 - pt1).Length();
                            a2 = (int)(pt3 - pt2).Length();
                            a1 = (a1 + 80 - 18 * 2).Round(10);
                            a2 = (a2 + 80 - 18 * 2).Round(10);
                        }
                    }
                }
                else if (fIn1)
                {
                    type = 2;
                    a1 = ShapeWareSet.IN_ROU.Round(a1 + maxZj + adj);
                    a2 = (a2 + v26).Round(10);
                }
                else if (fIn2)
                {
                    type = 2;
                    a2 = ShapeWareSet.IN_ROU.Round(a2 + maxZj + adj);
                    a1 = (a1 + v26).Round(10);
                }
                else
                {
                    a1 = (a1 + v26).Round(10);
                    a2 = (a2 + v26).Round(10);
                }
                // The swap keeps a1 ≤ a2 in every rectangle result.
                if (a2 < a1)
                    Overt.Swap(ref a1, ref a2);
                return new int[] { type, a1, a2 };//a1<a2
            }
            //计算自由长顶角型围区
            Point2d[] pv2 = new Point2d[gu.Length];
            for (int i = 0; i < gu.Length; i++)
                pv2[i] = new Point2d(gu.GetAt(i).X, gu.GetAt(i).Y);
            Polygon polyg = new Polygon(pv2);
            // The sign of the polygon area gives the winding, which decides the side GetOffSetLens
            // moves the vertices to.
            bool fCCW = polyg.Area() > 0;
            // The offset distance is 40 - gBF; for example, gBF 25 offsets by 15.
            List<int> lens = GetOffSetLens(gu,40-gBF,fCCW);
            int[] vt1 = new int[lens.Count + 1];
            vt1[0] = 0;
            for (int i = 0; i < lens.Count; i++)
                vt1[i + 1] = lens[i];
            return vt1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ComputeGuJin2(VertexF p1, VertexF p2, IList<IVertexFArray> lines)//直线
        {
            // For the edge p1→p2, finds the crossing nearest to each end among all segments of
            // lines. Returns false only when both ends have a crossing within 41.
            double maxD1 = double.MaxValue;
            double maxD2 = double.MaxValue;
            Line2d lu = new Line2d((Point2d)p1.Point, (Point2d)p2.Point);
            for (int i = 0; i < lines.Count; i++)
            {
                IVertexFArray vfs = lines[i];
                int a = vfs.Length - 1;
                // a trails b by one and starts at the last index, so the first pair checked is the
                // closing segment from last to first.
                for (int b = 0; b < vfs.Length; a = b++)
                {
                    Point2d pt1 = (Point2d)vfs.GetAt(a).Point;
                    Point2d pt2 = (Point2d)vfs.GetAt(b).Point;
                    Line2d lineo = new Line2d(pt1, pt2);
                    double c = Math.Abs(lineo.Vector * lu.Vector);
                    if (c > 0.996)//近似平行，跳过
                        continue;
                    Point2d pt = lineo.IntersectPoint(lu);
                    // The test only requires pt to lie on the lines segment. Its distances to p1
                    // and p2 are then compared with the nearest found so far.
                    if ((pt - pt1) * (pt - pt2) <= 0)//交点在线段内
                    {
                        Vector2d v1 = (Point2d)p1.Point - pt;
                        double d1 = v1.Length();
                        double d2 = ((Point2d)p2.Point - pt).Length();
                        if (d1 < maxD1)
                            maxD1 = d1;
                        if (d2 < maxD2)
                            maxD2 = d2;
                    }
                }
            }
            if (Math.Abs(maxD1) < 41 && Math.Abs(maxD2) < 41)
                return false;
            return true;
        }
        //需要是2条围区
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsCircle(IVertexFArray line)
        {
            // Unlike GetType, this needs bulges of exactly 1 or exactly -1 on both vertices.
            if (line.Length != 2)
                return false;
            return line.GetAt(0).Bulge == 1 && line.GetAt(1).Bulge == 1 ||
                line.GetAt(0).Bulge == -1 && line.GetAt(1).Bulge == -1;
        }
        //获取围区偏移后的各边长度
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<int> GetOffSetLens(IVertexFArray pts, float offset,bool fCCW)//求围区偏移量
        {
            // Moves every vertex sideways by offset and returns the truncated length of each
            // segment between the moved points, one per segment. Bulges are not read here, so arcs
            // count as chords.
            bool isV = false;
            Vector2d[] v = new Vector2d[pts.Length - 1];//各边单位切向
            Vectorf p = (Pointf)pts.GetAt(0) - (Pointf)pts.GetAt(pts.Length - 1);
            // First and last points within 1 unit of each other (squared distance under 1) make
            // the list closed.
            if (p.LengthSqrd() < 1)//首尾重合为闭合围区
                isV = true;
            for (int i = 0; i < pts.Length - 1; i++)
                v[i] = ((Point2d)pts.GetAt(i + 1) - (Point2d)pts.GetAt(i)).Normal();//切向
            Vectorf[] vs = new Vectorf[pts.Length];
            // Open ends move straight out along the perpendicular of their own segment. Interior
            // vertices use Vector2d.OffSet of the two adjacent directions.
            vs[0] = (Vectorf)(v[0].Rotate90() * offset);//端点顶角，单位向量90度计算位移顶角
            vs[pts.Length - 1] = (Vectorf)(v.Last().Rotate90() * offset);
            for (int i = 1; i < pts.Length - 1; i++)//内部点位移
                vs[i] = (Vectorf)Vector2d.OffSet(-v[i - 1], v[i]) * offset;
            if (isV)//闭合围区，首尾点取两边的偏移
                vs[0] = vs[pts.Length - 1] = (Vectorf)Vector2d.OffSet(-v.Last(), v[0]) * offset;
            List<Pointf> ps = new List<Pointf>();
            for (int i = 0; i < pts.Length; i++)
            {
                // Counter-clockwise lists (positive area) subtract the offset and the others add
                // it, so the move goes to the same side relative to the winding.
                if (fCCW)
                    ps.Add((Pointf)pts.GetAt(i) - vs[i]);
                else
                    ps.Add((Pointf)pts.GetAt(i) + vs[i]);
            }
            List<int> ds = new List<int>();
            // Example: an open straight line of two points 500 apart keeps its length of 500,
            // since both ends move by the same perpendicular vector.
            for (int i = 1; i < ps.Count; i++)
                ds.Add((int)(ps[i] - ps[i - 1]).Length());//围区高度与宽度
            return ds;//得到了高度和宽度
        }
    }
}
