/*
 * Models a polyline figure whose vertices carry a point and a bulge, with a closed flag and a line
 * width, and supports cloning, drawing, grip editing, matrix transforms and binary saving and
 * loading. MoveGrip and Transform change the shared vertex array in place, and GetGrips hands out
 * the indices that MoveGrip later reads back. ReadFile must read fields in the same order
 * WriteFile writes them: base data, closed flag, width, vertex count, then vertices. FindSegment
 * and OffSet treat every segment as straight, and the nested OPOINT chain computes offset
 * endpoints for paths that may contain bulged segments.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Grand;
namespace Forming
{
    /// <summary>
    /// 多义线图形类
    /// 数据和属性：Vertexs,Close
    /// </summary>
    public class fPolyline : Figure//多义线图形类
    {
        /// <summary>
        /// Stays null after the parameterless constructor until ReadFile runs; Count and IsBulge
        /// treat null as empty, while drawing, grips, transforms, saving and offsetting need it
        /// set.
        /// </summary>
        VertexF[] Vertexs;//存图元图形点数据
        bool mClose;//图形是否封闭
        /// <summary>
        /// Defaults to 1 in both constructors; it is passed to DrawPolyline and saved with the
        /// figure.
        /// </summary>
        float mWidth;
        public fPolyline()
        {
            mWidth = 1;
        }
        public fPolyline(IList<VertexF> vs)//实例化
        {
            mWidth = 1;
            if (vs != null)
            {
                // ToArray copies the list, so later changes to vs do not reach this figure.
                Vertexs = vs.ToArray();
            }
        }
        #region 图元填图元
        public override Figure Clone()
        {
            // The constructor copies the array again, so moving a grip on the clone leaves the
            // original unchanged.
            return new fPolyline((IList<VertexF>)Vertexs) { Color = Color, mClose = mClose, mWidth = mWidth, Layer = Layer };
        }
        public bool Close//封闭
        {
            get { return mClose; }
            set { mClose = value; }
        }
        public bool IsBulge()//有无凸度
        {
            if(Vertexs == null)return false;//不是线多义线
            for(int i = 0;i < Vertexs.Length;++i)
            {
                // A non-zero bulge marks that vertex's outgoing segment as an arc.
                if(Vertexs[i].Bulge != 0)return true;
            }
            return false;
        }
        public int Count//顶点个数
        {
            get
            {
                if (Vertexs != null)
                    return Vertexs.Length;
                return 0;
            }
        }
        public Pointf GetPoint(int i)//点数据
        {
            return Vertexs[i].Point;
        }
        public VertexF this[int i]//顶点数据
        {
            get { return Vertexs[i]; }
        }
        protected override void Draw(Monitor g)//显示函数
        {
            g.DrawPolyline((IList<VertexF>)Vertexs, mWidth, mClose);
        }
        protected override void GetGrips(List<Grip> gs)//特征点数组
        {
            // When the polyline is closed, the last vertex gets no grip; four closed vertices
            // yield grips 0 to 2. Each grip stores its vertex index for MoveGrip.
            for (int i = 0, j = mClose ? Vertexs.Length - 1 : Vertexs.Length; i < j; ++i)
            {
                gs.Add(new Grip(Vertexs[i].Point, i, true));
            }
        }
        protected override void MoveGrip(Grip gp, Vectorf v)//鼠标拖动，为图形实现左键移动顶点
        {
            // Data holds the array index stored by GetGrips.
            int i = (int)gp.Data;
            VertexF p = Vertexs[i];
            p.Point += v;
            // The changed element is written back so the array itself holds the moved point.
            Vertexs[i] = p;
        }
        public override void Transform(MatrixF m)//图元变换
        {
            for (int i = 0; i < Vertexs.Length; ++i)
            {
                VertexF p = Vertexs[i];
                // Only the point is transformed; the bulge value is kept as is.
                p.Point = m * p.Point;
                Vertexs[i] = p;
            }
        }
        #endregion 图元填图元
        #region 自定义接口
        public override void WriteFile(FStream f)
        {
            base.WriteFile(f);
            f.WriteBool(mClose);
            f.WriteFloat(mWidth);
            // The count goes before the vertices so ReadFile knows how large an array to allocate.
            f.WriteInt32(Vertexs.Length);
            for (int i = 0; i < Vertexs.Length; ++i)
            {
                f.WriteVertexF(Vertexs[i]);
            }
        }
        public override void ReadFile(FStream f)
        {
            base.ReadFile(f);
            mClose = f.ReadBool();
            mWidth = f.ReadFloat();
            int n = f.ReadInt32();
            Vertexs = new VertexF[n];
            for (int i = 0; i < n; ++i)
            {
                Vertexs[i] = f.ReadVertexF();
            }
        }
        #region 直线延长处理
        internal Segment? FindSegment(Pointf pt)//延长
        {
            // A closed polyline also tests the segment from the last vertex back to the first.
            int j = Close ? Vertexs.Length : Vertexs.Length - 1;
            Pointf p0 = Vertexs[0].Point;
            Pointf p1 = Vertexs[0].Point;
            float dist = float.MaxValue;
            for (int i = 0; i < j; ++i)
            {
                VertexF p2 = Vertexs[i];
                VertexF p3 = i == Vertexs.Length - 1 ? Vertexs[0] : Vertexs[i + 1];
                Vectorf v = p3.Point - p2.Point;
                Vectorf n = v.Normal();
                // d is pt's projection along the segment's direction; it must fall between 0 and
                // n*v, the end point's projection, so only points lying beside a segment count.
                float d = n * (pt - p2.Point);
                if (d >= 0 && d <= n * v)
                {
                    // The R90 component gives the perpendicular distance. For segment (0,0)-(10,0)
                    // and pt (4,3), the projection is 4 and the distance is 3.
                    d = Math.Abs(n.R90 * (pt - p2.Point));
                    if (d < dist)
                    {
                        dist = d;
                        p0 = p2.Point;
                        p1 = p3.Point;
                    }
                }
            }
            // No segment had pt beside it, so there is nothing to extend.
            if (dist == float.MaxValue)
                return null;
            return new Segment(p0, p1);
        }
        private static Vectorf OffSet(Vectorf v1, Vectorf v2)
        {
            Vectorf v = v1 + v2;
            // For v1 = -prev and v2 = next, d reduces to prev.R90 · next. Dividing the sum by d
            // makes the result's component along prev.R90 exactly 1. For near-parallel input the
            // perpendicular is returned instead.
            double d = -v1.R90 * v;
            if (Math.Abs(d) < 1.0e-8) return -v1.R90;
            return new Vectorf(v.X / d, v.Y / d);
        }
        internal fPolyline OffSet(float d)
        {
            Vectorf[] vs = new Vectorf[Vertexs.Length];
            Vectorf[] vd = new Vectorf[Vertexs.Length];
            for (int i = 0; i < Vertexs.Length; ++i)
            {
                Pointf p1 = Vertexs[i].Point;
                Pointf p2 = i == Vertexs.Length - 1 ? Vertexs[0].Point : Vertexs[i + 1].Point;
                // Directions are computed for every edge, including the wrap edge from last to
                // first, even when the polyline is open.
                vs[i] = (p2 - p1).Normal();
            }
            for (int i = 0; i < vs.Length; ++i)
            {
                Vectorf v1 = i == 0 ? vs[vs.Length - 1] : vs[i - 1];
                Vectorf v2 = vs[i];
                Vectorf v = OffSet(-v1, v2);
                // Scaling by d moves the vertex onto the previous edge's line shifted by d.
                vd[i] = v * d;
            }
            VertexF[] vsn = new VertexF[Vertexs.Length];
            for (int i = 0; i < Vertexs.Length; ++i)
            {
                // Open ends have only one adjacent edge. The first vertex shifts perpendicular to
                // vs[0], and the last to vs[n-2], so the wrap edge is ignored.
                if (i == 0 || i == Vertexs.Length - 1)
                {
                    if (!Close)
                    {
                        if (i == 0)
                            vsn[i] = new VertexF( Vertexs[i].Point + vs[i].R90 * d,0);
                        else
                            vsn[i] = new VertexF(Vertexs[i].Point + vs[i - 1].R90 * d, 0);
                    }
                    else
                    {
                        vsn[i] = new VertexF(Vertexs[i].Point + vd[i],0);
                    }
                }
                else
                {
                    vsn[i] = new VertexF(Vertexs[i].Point + vd[i],0);
                }
            }
            // New vertices have zero bulge. The width is not copied, so it starts at the
            // constructor's 1.
            return new fPolyline(vsn) { Layer = Layer, Close = Close, Color = Color };
        }
#endregion 直线延长处理
#region 凸度路径预处理
        /// <summary>
        /// Nodes form a doubly linked chain. Fist is the previous node and Last is the next. Joint
        /// links two nodes, and Ready then walks forward computing LPt and RPt.
        /// </summary>
        class OPOINT
        {
            OPOINT Fist, Last;
            VertexF Point;
            Vectorf V;
            Arcf Arc;
            public VertexF LPt, RPt;//左右路径终点
            bool isReady;
            public OPOINT(VertexF pt)
            {
                this.Point = pt;
            }
            public void Joint(OPOINT p)
            {
                this.Last = p;
                p.Fist = this;
                if (Point.Bulge == 0)
                {
                    // A straight outgoing segment stores its direction; a bulged one stores an
                    // Arcf instead.
                    this.V = (p.Point.Point - this.Point.Point).Normal();
                }
                else
                    Arc = new Arcf(Point.Point, p.Point.Point, Point.Bulge);
            }
            public void Ready(float w)
            {
                // The flag stops the forward recursion when it returns to a node it has already
                // handled, for example in a closed chain.
                if (isReady) return;
                isReady = true;
                if (Fist != null && Last != null)
                {
                    // Choices depend on the incoming segment (Fist's bulge) and the outgoing
                    // segment (this node's bulge).
                    if (Point.Bulge == 0 && Fist.Point.Bulge == 0)
                    {
                        Dealing_A(w);
                    }
                    else if (Point.Bulge == 0)
                    {
                        Dealing_B(w);
                    }
                    else if (Fist.Point.Bulge == 0)
                    {
                        Dealing_C(w);
                    }
                }
                else if (Last != null)
                {
                    if (Point.Bulge == 0)
                    {
                        // A start node on a straight segment offsets sideways by w along V.R90.
                        this.LPt = this.RPt = this.Point + V.R90 * w;
                    }
                    else
                    {
                        Arcf arc = Arc;
                        if (Point.Bulge < 0) arc.Radius = arc.Radius + w;
                        else arc.Radius = arc.Radius - w;
                    }
                }
                else if (Fist != null)
                {
                    if (Fist.Point.Bulge == 0)
                    {
                        this.LPt = this.RPt = this.Point + Fist.V.R90 * w;
                    }
                    else
                    {
                        Arcf arc = Fist.Arc;
                        // For the end node, a negative incoming bulge widens the radius and takes
                        // the arc's StartPoint, while a positive bulge narrows it and takes
                        // EndPoint.
                        if (Fist.Point.Bulge < 0)
                        {
                            arc.Radius = arc.Radius + w;
                            LPt = RPt = new VertexF(arc.StartPoint,0);
                        }
                        else
                        {
                            arc.Radius = arc.Radius - w;
                            LPt = RPt = new VertexF(arc.EndPoint, 0);
                        }
                    }
                }
                // The recursion is as deep as the chain is long.
                if (Last != null) Last.Ready(w);
            }
            private void Dealing_A(float w)
            {
                // For nearly collinear or reversed segments no miter point exists, so the two ends
                // offset separately along each segment's perpendicular.
                if (Math.Abs(Fist.V * V) > 0.9998)
                {
                    LPt = this.Point + Fist.V.R90 * w;
                    RPt = Point + V.R90 * w;
                    return;
                }
                Vectorf v1 = V;
                Vectorf v2 = Fist.V;
                Vectorf v = v1 - v2;
                float d = new Vectorf(v1.Y, -v1.X) * v;
                // v is scaled so its dot product with (V.Y, -V.X) equals w. For Fist.V=(1,0) and
                // V=(0,1), v=(-1,1), d=-w and v becomes (w,-w).
                d = w / d;
                v *= d;
                LPt = RPt = this.Point + v;
            }
            private void Dealing_B(float w)
            {
            }
            private void Dealing_C(float w)
            {
            }
        }
#endregion 凸度路径预处理
#endregion 自定义接口
    }
}
