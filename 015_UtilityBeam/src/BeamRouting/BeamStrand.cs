/*
 * Models one routed strand as a polyline of GangJinPoint plus start and end metadata, and builds,
 * edits, matches and groups such strands. The static factories place single-point strands at Y and
 * Z positions worked out from cover values and layer or twist data. The instance methods then cut
 * or trim the polyline, search a list for a strand whose start meets this strand's end, and join
 * that strand on, copying its end attributes. All of them share the Points list, reached through
 * PointAt with negative indexes counted from the end. Most geometry steps need at least two
 * points, and each end-side edit reverses Points around the matching start-side edit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Linq;
using Grand;
using UtilityBeam;
using BeamSettings;

namespace BeamRouting
{
    /// <summary>
    /// 功能段信息
    /// </summary>
    [DefaultMember("Item")]
    internal class BeamStrand
    {
        //实例变量
        /// <summary>
        /// 创建的功能段编号
        /// </summary>
        internal int Level;

        /// <summary>
        /// 梁板信息
        /// </summary>
        internal JB_ZJ Profile;

        /// <summary>
        /// 起始位置
        /// </summary>
        internal byte StartKind;

        /// <summary>
        /// 结束位置
        /// </summary>
        internal byte EndKind;

        /// <summary>
        /// 当前结果起点使用的数据
        /// </summary>
        internal object StartTag;

        /// <summary>
        /// 当前结果的起始等级
        /// </summary>
        internal ToolWeiZhiEnum StartPosition;

        /// <summary>
        /// 当前结果终点使用的数据
        /// </summary>
        internal object EndTag;

        /// <summary>
        /// 当前结果的终止等级
        /// </summary>
        internal ToolWeiZhiEnum EndPosition;

        internal bool IsLocked;

        internal bool IsMarked;

        /// <summary>
        /// 间距
        /// </summary>
        internal double Spacing;

        /// <summary>
        /// 定位点信息
        /// </summary>
        public List<GangJinPoint> Points;
        /// <summary>
        /// 组装使用的Z偏移量,用于组装标准功能段吊架
        /// </summary>
        internal int Depth;

        internal int Sequence;

        internal int Phase;

        /// <summary>
        /// 按位保存的状态标记
        /// </summary>
        internal byte flags;

    #region 实例绑定属性
        /// <summary>
        /// Reads bit 0x80 of flags, which marks the start as cut.
        /// </summary>
        internal bool IsStartCut
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (flags & 0x80) == 0x80;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                flags &= 0x7F;
                if (value) flags |= 0x80;
            }
        }
        /// <summary>
        /// Reads bit 0x40 of flags, which marks the end as cut.
        /// </summary>
        internal bool IsEndCut
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (flags & 0x40) == 0x40;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                flags &= 0x80;
                if (value) flags |= 0x40;
            }
        }
        /// <summary>
        /// Reads bit 0x20 of flags.
        /// </summary>
        internal bool IsReversed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (flags & 0x20) == 0x20;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                flags &= 0xC0;
                if (value) flags |= 0x20;
            }
        }
        /// <summary>
        /// Reads bit 0x10 of flags.
        /// </summary>
        internal bool IsMerged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (flags & 0x10) == 0x10;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                flags &= 0xE0;
                if (value) flags |= 0x10;
            }
        }
    #endregion

    #region 实例成员
        /// <summary>
        /// 垂直向上的模型所用的根据板受力参考线设置的挑梁方向
        /// <para>没有起点弯钩时返回null</para>
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal HookModel UpdateStartHook()
        {
            // Needs at least two points. The hook object itself is changed and then returned, so
            // callers share the instance held in StartHook.
            if (StartHook == null) return null;
            // V points from the second point back to the first, which is the direction the strand
            // leaves its start.
            var V = (PointAt(0).To3d() - PointAt(1).To3d()).Normal();
            Point3d layout = new Point3d(PointAt(0).X, PointAt(0).Y, PointAt(0).Z - 100);
            // V1 points straight down by 100 in Z. Its % product with V, normalized, gives the
            // hook's plane normal, so the hook plane is set from vertical and the strand's start
            // direction.
            Vector3d V1 = layout - PointAt(0).To3d();
            StartHook.PlaneNormal = (V1 % V).Normal();
            return StartHook;
        }
        /// <summary>
        /// 获取尾部模型朝向，没有尾部弯钩时返回null
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal HookModel UpdateEndHook()
        {
            if (EndHook == null) return null;
            // The same as the start hook, but at the tail: V runs from the last point toward the
            // second-to-last, and the downward vector is taken at the second-to-last point.
            var V = (PointAt(-2).To3d() - PointAt(-1).To3d()).Normal();
            Point3d layout = new Point3d(PointAt(-2).X, PointAt(-2).Y, PointAt(-2).Z - 100);
            Vector3d V1 = layout - PointAt(-2).To3d();
            EndHook.PlaneNormal = (V1 % V).Normal();
            return EndHook;
        }
        /// <summary>
        /// 起点弯钩模型
        /// </summary>
        internal HookModel StartHook;

        /// <summary>
        /// 终点弯钩模型
        /// </summary>
        internal HookModel EndHook;
        #region 数组下标处理
        [MethodImpl(MethodImplOptions.NoInlining)][SpecialName]
        internal GangJinPoint PointAt(int a)
        {
            // Negative indexes count from the end, so -1 is the last point and -2 the one before
            // it. Any index still out of range after this shift makes the List indexer throw.
            if (a < 0) a = Points.Count + a;
            return Points[a];
        }
        [MethodImpl(MethodImplOptions.NoInlining)][SpecialName]
        internal void SetPointAt(int a, GangJinPoint b)
        {
            // Uses the same negative-index rule as PointAt.
            if (a < 0) a = Points.Count + a;
            Points[a] = b;
        }
        #endregion
    #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BeamStrand()
        {
            IsLocked = false;
            IsMarked = false;
            Spacing = 0;
            Depth = 0;
            Sequence = 0;
            Phase = 0;
            flags = 0;
            StartHook = null;
            EndHook = null;
        }

        /// <summary>
        /// 以起点创建功能段
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BeamStrand(LayerKey a, int b, GangJinPoint c, object d, ToolWeiZhiEnum e, object f, ToolWeiZhiEnum g)
        {
            IsLocked = false;
            IsMarked = false;
            Spacing = 0;
            Depth = 0;
            Sequence = 0;
            Phase = 0;
            flags = 0;
            StartHook = null;
            EndHook = null;
            // A strand starts as a single point. The factories and the join methods add the rest
            // of the polyline later.
            Points = new List<GangJinPoint>() { c };
            Level = b;
            // Start and end kind both come from the key's Tier. FindAlignedIndex later compares
            // EndKind with a candidate's StartKind.
            StartKind = a.Tier;
            EndKind = a.Tier;
            Profile = a.Pair;
            StartTag = d;
            StartPosition = e;
            EndTag = f;
            EndPosition = g;
        }
    #endregion

        /// <summary>
        /// 获取总长度
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal double GetLength()
        {
            // Sums segment lengths in the XY plane only, ignoring Z. Example: (0,0), (30,40),
            // (30,100) gives 50 + 60 = 110. A single point gives 0.
            double L = 0;
            for (int i = 1; i < Points.Count; i++)
            {
                Point2d P = Points[i - 1].To2d();
                Point2d P1 = Points[i].To2d();
                L += (P - P1).Length();
            }
            return L;
        }

        /// <summary>
        /// 获取同层可合并下标
        /// </summary>
        /// <param name="List"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int FindJoinableIndex(List<BeamStrand> List)
        {
            for (int i = 0; i < List.Count; i++)
            {
                // Only single-point strands with the same Profile are candidates. The first one
                // whose point lies within 3 of this start point wins.
                if (List[i].Points.Count != 1) continue;
                if (Profile != List[i].Profile) continue;
                if (Points[0].IsNear(List[i].Points[0], 3))
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// 获取同层Y值最接近且小于指定值的下标
        /// </summary>
        /// <param name="List"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int FindClosestParallelIndex(List<BeamStrand> List)
        {
            if (List.Count == 0) return -1;
            int L = int.MaxValue;
            int R = -1;

            // The distance limit is the smaller of this strand's Spacing and the Spacing of the
            // list's first element, not of each candidate.
            double D = Math.Min(Spacing, List[0].Spacing);
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i].Points.Count != 1) continue;
                if (Profile != List[i].Profile) continue;
                // Among single-point candidates with the same Profile, keeps the one whose Y is
                // nearest to this start's Y and no farther than D. On a tie the earlier index
                // stays. Example: D = 100 and Y gaps of 120, 80 and 80 select the second
                // candidate.
                int Y = Math.Abs(Points[0].Y - List[i].Points[0].Y);
                if (Y > D) continue;
                if (Y < L)
                {
                    R = i;
                    L = Y;
                }
            }
            return R;
        }

        /// <summary>
        /// 获取起点与本段终点相接的段下标
        /// </summary>
        /// <param name="List"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int FindNearbyStartIndex(List<BeamStrand> List)
        {
            // A strand that already ends in a hook is never extended.
            if (EndHook != null) return -1;
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i] == null) continue;
                BeamStrand m = List[i];
                if (m.StartHook != null) continue;
                if (Profile != m.Profile) continue;
                // The candidate's start Z must be within 49 of this strand's start Z, and its
                // start must lie within 5 of this strand's last point.
                if (Math.Abs(PointAt(0).Z - m.PointAt(0).Z) > 49) continue;
                if ((PointAt(-1) - m.PointAt(0)).Length() < 5)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 获取转折点下标
        /// </summary>
        /// <param name="List"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int FindNearestEndIndex(List<BeamStrand> List)
        {
            // The filters are the same as in FindNearbyStartIndex, but a candidate may lie up to
            // the smaller of the two Spacing values away, and the best one is chosen instead of
            // the first.
            if (EndHook != null) return -1;
            int R = -1;
            double L = double.MaxValue;
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i] == null) continue;
                BeamStrand m = List[i];
                if (m.StartHook != null) continue;
                if (Profile != m.Profile) continue;
                if (Math.Abs(PointAt(0).Z - m.PointAt(0).Z) > 49) continue;
                double D = Math.Min(Spacing, m.Spacing);
                Vector3d C = (PointAt(-1) - m.PointAt(0));
                double L1 = C.Length();
                if (L1 > D) continue;
                // A candidate that is farther away can still replace the current best if it is
                // within 25 of the best distance and its Level differs from both the best's Level
                // and this strand's Level. Before any match, L is double.MaxValue, so the
                // short-circuit keeps List[R] from being read while R is -1.
                bool preferred = Math.Abs(L1 - L) < 25 && m.Level != List[R].Level && m.Level != Level;
                if (!preferred && L1 > L) continue;
                R = i;
                L = L1;
            }
            return R;
        }

        /// <summary>
        /// 从起点按距离截取段落
        /// </summary>
        /// <param name="a">距离</param>
        /// <param name="b">是否修改轨迹数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ExtendStart(int a, bool b)
        {
            // Walks from the start and removes the distance a from the front. R collects the
            // removed head, ending with the cut point. If b is true, Points becomes that head.
            // Otherwise Points keeps the remainder, which starts at the cut point.
            List<GangJinPoint> R = new List<GangJinPoint>();
            if (a == 0) return;
            while (true)
            {
                // When only one point is left, the remaining distance is laid out beyond it, along
                // the direction from the last point collected in R.
                if (Points.Count == 1)
                {
                    if (a != 0)
                        R.Add(Points[0] + (Points[0] - R.Last()).Normal() * a);
                    break;
                }
                GangJinPoint P1 = Points[0];
                GangJinPoint P2 = Points[1];
                Vector3d V1 = P2 - P1;
                // L is the distance still to go after the rounded length of the first segment.
                // Example: if that rounded length is 100 and a is 130, then L = 30, the first
                // point moves into R, and the walk continues with a = 30 on the next segment.
                int L = a - GeometryHelpers.RoundToTenth(V1.Length());
                // The cut falls inside this segment, or overshoots it by at most 1. The cut point
                // is placed exactly a along the segment, and it becomes the new first point of the
                // remainder.
                if (L <= 1)
                {
                    GangJinPoint P3 = P1 + V1.Normal() * a;
                    R.Add(Points[0]);
                    R.Add(P3);
                    Points[0] = P3;
                    break;
                }
                if (L > 0)
                {
                    R.Add(Points[0]);
                    Points.RemoveAt(0);
                    a = L;
                }
            }
            if (b) Points = R;
        }
        /// <summary>
        /// 从终点按距离截取段落
        /// </summary>
        /// <param name="a">距离</param>
        /// <param name="b">是否修改轨迹数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ExtendEnd(int a, bool b)
        {
            // The list is reversed, cut from its start, and reversed back. If b is true, Points is
            // the head built from the reversed list, so the second Reverse puts it back in forward
            // order.
            Points.Reverse();
            ExtendStart(a, b);
            Points.Reverse();
        }

        /// <summary>
        /// 剪裁功能段
        /// </summary>
        /// <param name="a">剪裁线</param>
        /// <param name="b">是否修改轨迹数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void TrimStartToLine(Line2d a, bool b)
        {
            // Walks segments from the start. R gathers the points before the cutting line plus the
            // intersection point. If b is true, Points becomes that part. Otherwise Points keeps
            // the part after the line.
            List<GangJinPoint> R = new List<GangJinPoint>();
            while (true)
            {
                if (Points.Count == 1)
                {
                    break;
                }
                GangJinPoint P1 = Points[0];
                GangJinPoint P2 = Points[1];
                R.Add(P1);
                SegmentLine2d C = new SegmentLine2d(P1.To2d(), P2.To2d());
                Line2d sss = new Line2d(C);
                // The test is against the infinite line through the segment. The hit is then
                // accepted only if it lies within the segment bounds with tolerance 2, or if this
                // is the last segment, so the last segment is always cut wherever its line
                // crosses.
                if (a.isIntersect(sss))
                {
                    Point2d I2 = sss.IntersectPoint(a);
                    if (StaticDebugClass.IsWithinSegmentBounds(C, I2, 2) || Points.Count == 2)
                    {
                        // The new point takes Z from the segment's far point and 0 as its third
                        // argument.
                        GangJinPoint P3 = new GangJinPoint(I2, P2.Z, 0);
                        R.Add(P3);
                        Points[0] = P3;
                        break;
                    }
                }
                // If no segment is cut, the loop ends with only the last point left in Points, and
                // R holds all the others.
                Points.RemoveAt(0);
            }
            if (b) Points = R;
        }

        /// <summary>
        /// 剪裁功能段尾部
        /// </summary>
        /// <param name="a">剪裁线</param>
        /// <param name="b">是否修改轨迹数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void TrimEndToLine(Line2d a, bool b)
        {
            // Reversing before and after lets the start-side trim serve the end. R is built in
            // reversed order and is set right again by the second Reverse.
            Points.Reverse();
            TrimStartToLine(a, b);
            Points.Reverse();
        }

        /// <summary>
        /// 功能段拓展，获取朝向一致的行数
        /// </summary>
        /// <param name="List"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int FindAlignedIndex(List<BeamStrand> List)
        {
            if (EndHook != null) return -1;
            // V1 is the unit direction of this strand's last segment and V2 is perpendicular to
            // it. Both this strand and each candidate need at least two points.
            Vector2d V1 = (PointAt(-1) - PointAt(-2)).To2d().Normal();
            Vector2d V2 = V1.Rotate90();
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i] == null) continue;
                BeamStrand m = List[i];
                // A kind mismatch skips the candidate, and later entries are still tested.
                if (EndKind != List[i].StartKind) continue;
                if (m.StartHook != null) continue;
                if (Profile != m.Profile) continue;
                // Here Z is compared between the two start points with tolerance 2, which is
                // tighter than the 49 used by the other searches.
                if (Math.Abs(PointAt(0).Z - m.PointAt(0).Z) > 2) continue;
                Vector2d V3 = (m.PointAt(1) - m.PointAt(0)).To2d().Normal();
                // The product V1 * V3 of the two unit directions must have magnitude at least
                // 0.99997, so a candidate running either the same way or the opposite way passes.
                if (Math.Abs(V1 * V3) < 0.99997) continue;
                // The candidate's start must lie within 2 of the line through this strand's end,
                // measured along V2, so the two strands are collinear and not merely parallel.
                if (Math.Abs(V2 * (PointAt(-1) - m.PointAt(0)).To2d()) > 2) continue;
                return i;
            }
            return -1;
        }
        /// <summary>
        /// 合并段落
        /// </summary>
        /// <param name="a">段落</param>
        /// <param name="b">是否混合数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void JoinWith(BeamStrand a, bool b)
        {
            // Without mixing, this strand's last segment and the candidate's first segment are
            // intersected. The last point moves to that intersection only if the intersection lies
            // ahead of the second-to-last point along L1's direction. Otherwise the old last point
            // is kept.
            if (!b)
            {
                Line3d L1 = new Line3d(PointAt(-2).To3d(), PointAt(-1).To3d());
                Line3d L2 = new Line3d(a.PointAt(1).To3d(), a.PointAt(0).To3d());
                Point3d I = L1.Intersection(L2);
                if ((I - PointAt(-2).To3d()) * L1.Vector > 0)
                {
                    Points.RemoveAt(Points.Count - 1);
                    Points.Add(new GangJinPoint(I));
                }
            }
            else
                Points.RemoveAt(Points.Count - 1);
            // Changes the candidate's own Points list. Its first point is removed whichever branch
            // ran, because it matches this strand's end.
            a.Points.RemoveAt(0);
            Points.AddRange(a.Points);
            // The joined strand takes on the candidate's end state, including its end hook.
            EndPosition = a.EndPosition;
            EndTag = a.EndTag;
            EndKind = a.EndKind;
            IsEndCut = a.IsEndCut;
            EndHook = a.EndHook;
        }

        /// <summary>
        /// 合并段落
        /// </summary>
        /// <param name="a">段落</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ExtendJoin(BeamStrand a)
        {
            Line2d L1 = new Line2d(PointAt(-1).To2d(), PointAt(-2).To2d());
            Line2d L2 = new Line2d(a.PointAt(0).To2d(), a.PointAt(1).To2d());
            Point2d P1 = PointAt(-1).To2d();
            Point2d P2 = PointAt(-2).To2d();
            // This strand's last point is moved along L1's vector scaled by 50. If the last
            // segment is shorter than 50, the scale is half that segment's length instead.
            Vector2d V1 = L1.Vector * 50;
            if ((P1 - P2).Length() < 50) V1 = L1.Vector * ((P1 - P2).Length() * 0.5);
            GangJinPoint T = PointAt(-1);
            T = new GangJinPoint(T.X + V1.X, T.Y + V1.Y, T.Z);
            // Setting Bulge to double.MaxValue marks the moved end point.
            T.Bulge = double.MaxValue;
            SetPointAt(-1, T);
            V1 = L2.Vector * 50;
            P1 = a.PointAt(0).To2d();
            P2 = a.PointAt(1).To2d();
            // The candidate's first point is shifted along L2's vector by the same rule. Unlike
            // JoinWith, no point is removed, so both shifted points stay in the merged list.
            if ((P1 - P2).Length() < 50) V1 = L2.Vector * ((P1 - P2).Length() * 0.5);
            T = a.Points[0];
            T = new GangJinPoint(T.X + V1.X, T.Y + V1.Y, T.Z);
            a.SetPointAt(0, T);
            Points.AddRange(a.Points);
            // The end state is copied, but EndHook is not, unlike JoinWith.
            EndPosition = a.EndPosition;
            EndTag = a.EndTag;
            EndKind = a.EndKind;
            IsEndCut = a.IsEndCut;
        }

        /// <summary>
        /// 检查点在功能段中的信息
        /// </summary>
        /// <param name="a">待查询的点</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal GangJinPoint? HitTestPoint(Point2d a)
        {
            for (int j = 0; j < Points.Count; j++)
            {
                GangJinPoint P = PointAt(j);
                // Returns the first point within 5 of a in XY. Bulge on the returned point reports
                // where it lies: -1 for either end, otherwise its index.
                if (GeometryHelpers.IsNear2d(P.To2d(), a, 5))
                {
                    if (j == 0 || j == Points.Count - 1)
                        P.Bulge = -1;
                    else
                        P.Bulge = j;
                    return P;
                }
            }
            return null;
        }

    #endregion

    #region 功能段拆分方法
    #region 标准功能段的拆分
        /// <summary>
        /// 创建标准功能段
        /// </summary>
        /// <param name="bandData">带架信息</param>
        /// <param name="order">顺序</param>
        /// <param name="k">岗金号</param>
        /// <param name="weiZhi">起始位置</param>
        /// <param name="weizhi1">终点位置</param>
        /// <param name="step">标准跨</param>
        /// <param name="h">槽钢宽度</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<BeamStrand> CreateFromLayers(BeamLayerSet bandData, object order, object k, ToolWeiZhiEnum weiZhi, ToolWeiZhiEnum weizhi1, int widthZJ, int step, int h)
        {
            List<BeamStrand> backData = new List<BeamStrand>();
            // Cover values from GetGuJinCover(step, h): index [0] is taken off both sides of step
            // to give the usable width, and index [1] is taken off widthZJ to give the top Z.
            int[] offsetValues = GeometryHelpers.Setup.GetGuJinCover(step, h);
            int index1 = step - (offsetValues[0] * 2);
            double maxy = index1 * 0.5;
            double stepY = widthZJ - (offsetValues[1]);
            foreach (BeamLayer item in bandData)
            {
                // Clears IsUsed on every entry of each layer before strands are made from it.
                item.ForEach(c => c.IsUsed = false);
                // Y is the gap between strands, dividing the usable width by count - 1, or by 1
                // for a single strand. Example: index1 = 300 and 4 entries give Y = 100, so the
                // strands sit at Y = 150, 50, -50 and -150.
                double Y = index1 / (item.Count < 2 ? 1 : item.Count - 1);
                // Each higher Layer number sits 50 lower than layer 1, which sits at stepY.
                int Z = GeometryHelpers.RoundToTenth(stepY - (item.Layer - 1) * 50);
                for (int i = 0; i < item.Count; i++)
                {
                    GangJinPoint P = new GangJinPoint(0, (int)(maxy - (Y * i)), Z);
                    BeamStrand F = new BeamStrand(item[i].Key, item.Layer, P, order, weiZhi, k, weizhi1);
                    F.Spacing = Y;
                    // Depth is the negated Z here. The other factories store Z unchanged.
                    F.Depth = -P.Z;
                    backData.Add(F);
                }
            }
            return backData;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<BeamStrand> CreateFromLayerSet(BeamLayerSet bandData, object order, object k, int step, int h, int H)
        {
            int[] offsetValues = GeometryHelpers.Setup.GetGuJinCover(h, H);
            int index1 = h - (offsetValues[0] * 2);
            double maxy = index1 * 0.5;
            double stepY = H - (offsetValues[1]);

            // Z is measured down from the layer with the largest Layer number, which sits at
            // stepY. Each layer below it is 50 lower.
            int i0 = bandData.Max(x => x.Layer);
            List<BeamStrand> backData = new List<BeamStrand>();
            // Level counts down from the number of layers in enumeration order, so the first layer
            // enumerated gets the highest Level. Spacing is left at 0.
            int thisOrder = bandData.Count;
            foreach (BeamLayer item in bandData)
            {
                double Y = index1 / (item.Count < 2 ? 1 : item.Count - 1);
                int Z = GeometryHelpers.RoundToTenth(stepY - ((i0 - item.Layer) * 50));
                for (int i = 0; i < item.Count; i++)
                {
                    GangJinPoint P = new GangJinPoint(0, (int)(maxy - (Y * i)), Z);
                    BeamStrand F = new BeamStrand(item[i].Key, thisOrder, P, order, ToolWeiZhiEnum.开始, k, ToolWeiZhiEnum.结束);
                    F.Depth = P.Z;
                    backData.Add(F);
                }
                thisOrder--;
            }
            return backData;
        }
        /// <summary>
        /// 创建标准功能段
        /// </summary>
        /// <param name="a">带架信息</param>
        /// <param name="order">工单</param>
        /// <param name="k">岗金号</param>
        /// <param name="step">标准跨</param>
        /// <param name="h">标准宽</param>
        /// <param name="widthZJ">主梁槽钢宽度</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<BeamStrand> CreateFromTwist(BeamTwist a, int step, int h, int widthZJ, object order, object k)
        {
            // Returns an empty list when a.JZ.ZJ is 0.
            if (a.JZ.ZJ == 0) return new List<BeamStrand>();
            int GJJ_GDL = GeometryHelpers.Setup.WaistCoverThickness + GeometryHelpers.Setup.MainStepSize;
            // loadHeight starts as widthZJ minus the summed cover. A sum that is not positive is
            // doubled before it is subtracted.
            int loadHeight = GJJ_GDL > 0 ? GJJ_GDL : GJJ_GDL * 2;
            loadHeight = widthZJ - loadHeight;
            int LJGL = 0;
            // The number of strand pairs is SL / 2 when IsSL is set. Otherwise it is loadHeight /
            // SL - 0.85, rounded and held at 0 or more. Example: loadHeight 600 and SL 200 give
            // 2.15, so 2 pairs.
            if (a.IsSL)
                LJGL = a.SL / 2;
            else
                LJGL = Math.Max(0, (int)Math.Round(loadHeight / a.SL - 0.85));
            // The height is split into LJGL + 1 gaps. Pair j is lowered by j + 1 gaps, so the first
            // pair sits one gap below z.
            loadHeight /= LJGL + 1;
            int[] offsetValues = GeometryHelpers.Setup.GetGuJinCover(h, widthZJ);
            int index1 = h - (offsetValues[0] * 2);
            double maxy = index1 * 0.5;
            double miny = -index1 * 0.5;
            // The second argument of LayerKey is 1 when IsN is set and 0 otherwise.
            LayerKey JBZJ = new LayerKey(a.JZ, a.IsN ? 1 : 0);
            int z = widthZJ - GJJ_GDL;
            // The two base strands sit at the outer Y edges, plus and minus half the usable width,
            // at the top Z. They are templates only and are never added to the result.
            GangJinPoint P1 = new GangJinPoint(0, maxy, z);
            GangJinPoint P2 = new GangJinPoint(0, miny, z);
            BeamStrand MaxData = new BeamStrand(JBZJ, 1, P1, order, ToolWeiZhiEnum.开始, k, ToolWeiZhiEnum.结束);
            BeamStrand MinData = new BeamStrand(JBZJ, 2, P2, order, ToolWeiZhiEnum.开始, k, ToolWeiZhiEnum.结束);
            List<BeamStrand> backData = new List<BeamStrand>();
            for (int j = 0; j < LJGL; j++)
            {
                // Upper-edge copies get odd Levels (1, 3, 5, and so on) and lower-edge copies get
                // even Levels. Each pair drops one more gap in Z.
                BeamStrand H0 = MaxData.CloneWithOffset(loadHeight * (j + 1));
                H0.Level = 1 + (j * 2);
                backData.Add(H0);
                BeamStrand H1 = MinData.CloneWithOffset(loadHeight * (j + 1));
                H1.Level = 2 + (j * 2);
                backData.Add(H1);
            }
            return backData;
        }
        #endregion

        #region 以一个功能段为基准创建有层的标准功能段转为无层
        /// <summary>
        /// 创建有层的标准功能段转为无层
        /// </summary>
        /// <param name="data">数据段</param>
        /// <param name="Order">制作编号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<List<BeamStrand>> GroupByLevel(List<BeamStrand> data, int Order)
        {
            List<BeamStrand> data1 = new List<BeamStrand>();
            foreach (var item in data)
            {
                // Keeps only strands of the requested Level and drops those whose start and end
                // positions are both 结束.
                if (item.Level != Order) continue;
                if (item.StartPosition == ToolWeiZhiEnum.结束 && item.EndPosition == ToolWeiZhiEnum.结束)
                    continue;
                data1.Add(item);
            }
            return GroupByProfile(data1);
        }
        /// <summary>
        /// 计算层数，将数据对应到根数,,按照整根梁板顺序排列
        /// </summary>
        /// <param name="baseData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<List<BeamStrand>> GroupByProfile(List<BeamStrand> baseData)
        {
            if (baseData == null || baseData.Count == 0) return new List<List<BeamStrand>>();
            // Each strand joins the first group whose first member has the same Profile,
            // StartPosition and EndPosition. Otherwise it opens a new group. Groups keep
            // first-appearance order.
            List<List<BeamStrand>> backData = new List<List<BeamStrand>>() { new List<BeamStrand> { baseData[0] } };
            for (int i = 1; i < baseData.Count; i++)
            {
                BeamStrand data = baseData[i];
                bool found = false;
                for (int j = 0; j < backData.Count; j++)
                {
                    if (data.Profile != backData[j][0].Profile) continue;
                    if (data.EndPosition != backData[j][0].EndPosition) continue;
                    if (data.StartPosition != backData[j][0].StartPosition) continue;
                    backData[j].Add(baseData[i]); found = true; break;
                }
                if (!found) backData.Add(new List<BeamStrand> { data });
            }
            // OrderByDescending is stable, so groups with equal EndPosition keep their
            // first-appearance order.
            return backData.OrderByDescending(a => a[0].EndPosition).ToList();
        }
        #endregion
    #endregion

    #region 删除点
        /// <summary>
        /// 删除指定数量的角度点（可删除内部非增减层数位置）
        /// </summary>
        /// <param name="a">左右删除数量</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemovePoints(int[] a)
        {
            // a[1] is the highest index kept at the end, and a[0] is the number of points dropped
            // from the start. The end is trimmed first so that a[1] refers to indexes in the
            // untouched list. Example: 6 points and a = {1, 3} keep the points at indexes 1 to 3.
            int L = a[1];
            while (Points.Count - 1 > L)
            {
                Points.RemoveAt(Points.Count - 1);
                // Losing the real end makes it an inner position, so the end-cut bit is cleared as
                // well. If nothing is removed, the end state stays as it was.
                EndPosition = ToolWeiZhiEnum.中间;
                IsEndCut = false;
            }
            L = a[0];
            while (L > 0)
            {
                Points.RemoveAt(0);
                L--;
                // Each start removal likewise marks the start as 中间 and clears the start-cut bit.
                StartPosition = ToolWeiZhiEnum.中间;
                IsStartCut = false;
            }
        }
    #endregion
    #region 复制功能段
        /// <summary>
        /// 复制功能段
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal BeamStrand Clone()
        {
            BeamStrand backData = new BeamStrand();
            backData.Level = this.Level;
            backData.StartKind = this.StartKind;
            backData.EndKind = this.EndKind;
            backData.Profile = this.Profile;
            backData.Spacing = this.Spacing;
            backData.StartTag = this.StartTag;
            backData.StartPosition = this.StartPosition;
            backData.EndTag = this.EndTag;
            backData.EndPosition = this.EndPosition;
            // Points is a new list, so adding or removing points on the clone leaves the source's
            // list alone. The hooks are copied through Copy(). IsLocked, IsMarked, Sequence and
            // Phase are not carried over and keep the constructor's defaults.
            backData.Points = this.Points.ToList();
            backData.Depth = this.Depth;
            backData.flags = this.flags;
            backData.StartHook = this.StartHook != null ? this.StartHook.Copy() : null;
            backData.EndHook = this.EndHook != null ? this.EndHook.Copy() : null;
            return backData;
        }
        /// <summary>
        /// 复制并偏移起点Z值
        /// </summary>
        /// <param name="value">偏移值</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BeamStrand CloneWithOffset(int value)
        {
            BeamStrand backData = new BeamStrand();
            backData.Level = this.Level;
            backData.StartKind = this.StartKind;
            backData.EndKind = this.EndKind;
            backData.Profile = this.Profile;
            backData.StartTag = this.StartTag;
            backData.StartPosition = this.StartPosition;
            backData.EndTag = this.EndTag;
            backData.EndPosition = this.EndPosition;
            backData.flags = this.flags;
            // Only the first point is lowered by value, and Depth follows that new Z. Spacing and
            // the hooks are not copied, so Spacing stays 0 and the hooks stay null.
            backData.Points = this.Points.ToList();
            GangJinPoint P = backData.Points[0];
            P.Z -= value;
            backData.Points[0] = P;
            backData.Depth = P.Z;
            return backData;
        }
        #endregion
    }
}
