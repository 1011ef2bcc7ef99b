/*
 * Older wall-based pillar entity, marked obsolete, described by a closed outline of points. Built
 * from points, it pairs the outline's parallel edges, keeps the longer pair as its two wall lines
 * and asks their mid line how far the wall extends towards nearby entities; built from lines, it
 * derives the four-point outline from them instead. Drawing shows the outline, a translucent fill
 * and two extension strokes. File storage keeps only the outline points and their C values.
 */
namespace PillarProject
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;

    using Grand;
    using Snow;

    /// <summary>
    /// 老的
    /// 柱子的接口 以墙为单位
    /// </summary>
    [Obsolete]
    class MultiWallStick : Snow.Entity
    {
        internal WallShapeData mShape=null;
        internal PolyPoint[] mPts;//内部柱列轴线
        internal string mName;//标志
        //内外，钢筋实体
        internal List<WallSteel> mOutSteels;
        internal List<WallSteel> mInerSteels;

        /// <summary>
        /// The two parallel wall lines; both entries stay null unless GetExtends or the line
        /// constructor sets them, which MidLine checks.
        /// </summary>
        WallLine[] mWallLines;
        /// <summary>
        /// Extension lengths at the mid line's start (index 0) and end (index 1).
        /// </summary>
        double[] mExtends;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MultiWallStick()
        {
            mOutSteels = new List<WallSteel>();
            mInerSteels = new List<WallSteel>();

            mWallLines = new WallLine[2];
            mExtends = new double[2];
        }
        /// <summary>
        /// Null while the first wall line is unset, e.g. after the default constructor plus
        /// ReadFiele, so Draw then skips the extension strokes.
        /// </summary>
        WallLine MidLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (mWallLines[0] == null) return null;
                return mWallLines[0].GetMidLine(mWallLines);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MultiWallStick(IList<Point2d> pts, string name, int height, int level, List<StickEntity> ents)
        {
            mOutSteels = new List<WallSteel>();
            mInerSteels = new List<WallSteel>();
            mWallLines = new WallLine[2];
            mExtends = new double[2];
            //外框线
            mPts = pts.Select(p => new PolyPoint(p)).ToArray();
            
            mName = name;
            //获取墙的延伸量，用以和其他构件做契合
            GetExtends(ents);

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MultiWallStick(IList<PolyPoint> pts, string name, int height, int level, List<StickEntity> ents)
        {
            mOutSteels = new List<WallSteel>();
            mInerSteels = new List<WallSteel>();
            mWallLines = new WallLine[2];
            mExtends = new double[2];
            //外框线

            mPts = pts.ToArray();

            mName = name;
            //获取墙的延伸量，用以和其他构件做契合
            GetExtends(ents);

        }
        //带参数的构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MultiWallStick(WallLine[] lines, double[] extends)
        {
            mOutSteels = new List<WallSteel>();
            mInerSteels = new List<WallSteel>();
            mWallLines = new WallLine[2];
            mExtends = new double[2];
            mWallLines = lines;
            mExtends = extends;
            GetLinePoints(mWallLines);

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void GetLinePoints(WallLine[] lines)
        {
            mPts = new PolyPoint[4];//新的了
            
            mPts[0] = new PolyPoint(lines[0].Start);
            mPts[1] = new PolyPoint(lines[0].End);
            mPts[2] = new PolyPoint(lines[1].End);
            mPts[3] = new PolyPoint(lines[1].Start);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        int GetLongLineIndex() {
            double len, len2;
            var s = mPts;
            len = (s[1].Point() - s[0].Point()).Length();
            len2 = (s[2].Point() - s[1].Point()).Length();

            // Compares edge 0→1 with edge 1→2 and returns 0 only when the first is strictly
            // longer, so equal lengths give 1; needs at least three points.
            if (len > len2)
                return 0;
            return 1;
        }

        internal int PointCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (mPts != null)
                    return mPts.Length;
                return 0;
            }
        }
        //绘制-框柱
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            g.SetColor(System.Drawing.Color.Red);
            // The outline is drawn closed in red, then filled with alpha 100 under blending so
            // what lies beneath stays visible.
            g.DrawPolyline(mPts, 10, true);

            var c = System.Drawing.Color.FromArgb(100, 0, 255, 0);
            g.SetColor(Color.R, Color.G, Color.B, 100);
            g.EnableBlend();
            g.SetMode(GMode.LINE_LOOP);
            g.FillPolyline((mPts.Select(p => (p).Point()).ToArray()));
            g.SetMode(GMode.LINE_LOOP);
            g.DisableBlend();
            //绘制延伸
            if (MidLine != null)
            {
                // Extensions run along MidLine.Normal: backwards from the start by mExtends[0] and
                // forwards from the end by mExtends[1].
                var p3d = new Point2d[2];
                p3d[0] = MidLine.Start;
                p3d[1] = p3d[0] - MidLine.Normal * mExtends[0];
                g.DrawPolyline(p3d, 10, false);
                p3d[0] = MidLine.End;
                p3d[1] = p3d[0] + MidLine.Normal * mExtends[1];
                g.DrawPolyline(p3d, 10, false);
            }


        }

        //写出文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // Marker byte that ReadFiele discards; wall lines, extents and name are not stored,
            // only points and C values.
            f.WriteByte((byte)0);//新的了
            f.WriteInt32(mPts.Length);
            for (int i = 0; i < mPts.Length; i++)
            {
                f.WritePoint2d(mPts[i].Point());
                f.WriteDouble(mPts[i].C);
            }
        }

        //读入文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadByte();//新的了
            int n = f.ReadInt32();
            mPts = new PolyPoint[n];
            for (int i = 0; i < n; i++)
            {
                Point2d p = f.ReadPoint2d();
                double c = f.ReadDouble();
                mPts[i] = new PolyPoint(p, c);
            }
        }

        //得到外部的两条平行线
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<WallLine[]> FindParallelLine() {
            //将外框线分成4段
            var segs = new List<WallSegment>();
            // Splits the closed outline into edges, the last wrapping back to point 0; each edge
            // keeps its index.
            for (int i = 0; i < mPts.Length; i++) {
                var ii = i == mPts.Length - 1 ? 0 : i + 1;
                var seg = new WallSegment(mPts[i].Point(), mPts[ii].Point(), i);
                segs.Add(seg);
            }
            //计算4边平行线的情况，可能2对，可能一对，1对则画2条一样的线
            var dbList = new List<WallSegment[]>();
            // Each unpaired edge is matched with the nearest later unpaired edge that IsParallel
            // accepts; both are then marked so no edge joins two pairs.
            for (int i = 0; i < segs.Count; i++) {
                var seg = segs[i];
                if (seg.fSelect) continue;
                var smaList = new List<WallSegment>();
                for (int ii = i + 1; ii < segs.Count; ii++) {
                    var ss = segs[ii];
                    if (!ss.fSelect && seg.IsParallel(ss)) {
                        smaList.Add(ss);
                    }
                }
                if (smaList.Count > 0) {
                    var r = seg.FindNearestLine(smaList);
                    if (r != null) {
                        seg.fSelect = r.fSelect = true;
                        dbList.Add(new WallSegment[] { seg, r });
                    }
                }

            }
            // Pairs are sorted by their first edge's length, shortest first, and the loop below
            // drops that shortest pair. For a 200 by 3000 rectangle the pairs are edges (0,2),
            // length 3000, and (1,3), length 200, so only (0,2) is returned.
            dbList.Sort((a, b) => a[0].Length.CompareTo(b[0].Length));
            var res = new List<WallLine[]>();
            for (int i = 1; i < dbList.Count; i++)//第一条是在z轴上的直线围成的
            {
                var a = new WallLine(dbList[i][0].Start, dbList[i][0].End);
                var b = new WallLine(dbList[i][1].Start, dbList[i][1].End);
                // A second line pointing against the first is reversed so both run the same way;
                // in the rectangle edge 2 runs opposite edge 0 and gets flipped.
                if (a.Normal * b.Normal < 0)
                    b = new WallLine(b.End, b.Start);

                res.Add(new WallLine[] { a, b });
            }
            return res;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void GetExtends(List<StickEntity> ents) {
            //取最长的那对平行线得到中轴线
            var ary = FindParallelLine();
            // The first remaining pair is used, so the outline must yield at least two parallel
            // pairs for this list to be non-empty.
            mWallLines = ary[0];

            //取长短边的中垂线
            var midl = mWallLines[0].GetMidLine(mWallLines);
            //再用此中轴线来获取7和8延伸量
            //计算出当前附近墙的分布
            mExtends = midl.GetExtendLine(ents);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void GetCurSteels() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetHorSteels() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Point2d> BuZhiGangJinInLine(Point2d st, Point2d ed, int jianju) {
            var st2 = st;
            var ed2 = ed;

            // Endpoints are ordered so bars run left to right, or bottom to top when the line is
            // vertical within 1 unit.
            if ((Math.Abs(st.X - ed.X) < 1 && ed.Y < st.Y) || (ed.X < st.X)) {
                st2 = ed;
                ed2 = st;
            }

            var normal = (ed2 - st2).Normal();
            var length = (ed2 - st2) * normal;
            var pts = new List<Point2d>();
            // The first bar sits half a spacing in, then one every jianju while short of the
            // length: length 1000 and spacing 200 give 100, 300, 500, 700, 900. jianju must be
            // positive or the loop never advances.
            for (var ii = jianju * 0.5; ii < length; ii += jianju) {
                var pt = st2 + ii * normal;
                pts.Add(pt);
            }

            return pts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetVertSteels() {
        }


        /// <summary>
        /// Outline edge used while pairing parallel sides; Normal is the direction from Start to
        /// End and fSelect marks an edge already paired.
        /// </summary>
        class WallSegment
        {
            internal int mIndex;
            internal Point2d Start;
            internal Point2d End;
            internal Vector2d Normal;
            internal bool fSelect;//标记是否被选过
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal WallSegment(Point2d st, Point2d ed, int id)
            {
                mIndex = id;
                Start = st;
                End = ed;
                Normal = (ed - st).Normal();
            }
            internal double Length
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // Projects the edge onto its own direction, which gives its length.
                    return (End - Start) * Normal;
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsParallel(WallSegment seg)
            {
                var view = Math.Abs((Start - seg.Start) * Normal.Rotate90());
                // Accepts edges whose directions agree with |dot| > 0.999, about 2.6 degrees
                // either way round, and whose lengths differ by less than 2000.
                return (Math.Abs(Normal * seg.Normal) > 0.999 && Math.Abs(Length - seg.Length) < 2000);
            }
            //从parallelSegs中寻找离自己最近的线
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal WallSegment FindNearestLine(List<WallSegment> parallelSegs)
            {
                double dist = double.MaxValue;
                WallSegment res = null;
                for (int i = 0; i < parallelSegs.Count; i++)
                {
                    // The gap between starts measured across this edge's direction is the distance
                    // between the two parallel lines; the first of equally near candidates wins,
                    // and null comes back only for an empty list.
                    var view = Math.Abs((Start - parallelSegs[i].Start) * Normal.Rotate90());
                    if (view < dist)//一直在比较近距离，则取得最近的线段
                    {
                        dist = view;
                        res = parallelSegs[i];
                    }
                }
                return res;
            }
        };
    }
}
