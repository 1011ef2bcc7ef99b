/*
 * Builds and maintains the height-bearing edge profiles of roof beams. Build walks a chain of
 * alternating ridge and pillar nodes. For each ridge it creates up to three BeamProfile edges
 * (ridge, left pillar, right pillar) from 2D outlines clipped against the roof surfaces they
 * overlap. It then pairs each edge's two outlines into top and bottom point lists, fills unset
 * heights from neighbouring points, and exchanges end heights with the ridge to its left. Heights
 * start as int.MaxValue, which FillInvalidHeights treats as unset; Transform, IsValid, ReadFrom
 * and WriteTo act only on the edges that are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeamProfiles;
using BeamSettings;
using Grand;
using Snow;
using UtilityBeam;

namespace RoofGeometry
{
    /// <summary>Which edge of a roof beam SetEdgePoints fills.</summary>
    enum RoofSide { Ridge, Left, Right }

    /// <summary>
    /// 表示天窗边数据
    /// </summary>
    class RoofEdgeGroup
    {
        /// <summary>
        /// 表示边数据，左柱边
        /// </summary>
        internal BeamProfile LeftPillarEdge;

        /// <summary>
        /// 表示边数据，右柱边
        /// </summary>
        internal BeamProfile RightPillarEdge;

        /// <summary>
        /// 表示边数据，屋脊边
        /// </summary>
        internal BeamProfile RidgeEdge;

        /// <summary>
        /// 当前数据是否完整
        /// </summary>
        /// <returns>数据是否完整</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool IsValid()
        {
            // Returns false as soon as any present edge reports a missing height; null edges are
            // ignored, so a group with no edges counts as valid.
            if (this.RidgeEdge != null && !this.RidgeEdge.AreAllHeightsSet())
                return false;
            else if (this.RightPillarEdge != null && !this.RightPillarEdge.AreAllHeightsSet())
                return false;
            else if (this.LeftPillarEdge != null && !this.LeftPillarEdge.AreAllHeightsSet())
                return false;
            return true;
        }

        /// <summary>
        /// 用新的矩阵进行转换
        /// </summary>
        /// <param name="matrix">新的矩阵</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Transform(Matrax3d matrix)
        {
            // Each present edge is transformed in place with the same matrix; absent edges stay
            // null.
            if (this.LeftPillarEdge != null)
                this.LeftPillarEdge.TransformBy(matrix);
            if (this.RidgeEdge != null)
                this.RidgeEdge.TransformBy(matrix);
            if (this.RightPillarEdge != null)
                this.RightPillarEdge.TransformBy(matrix);
        }

        /// <summary>
        /// 创建边
        /// </summary>
        /// <param name="points_2d">原始点</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetEdgePoints(List<Point2d>[] points_2d, RoofSide type)
        {
            // Any value other than Ridge or Left selects the right pillar edge; if the chosen edge
            // was never created, nothing is set.
            var item = type == RoofSide.Ridge ? this.RidgeEdge : type == RoofSide.Left ? this.LeftPillarEdge : this.RightPillarEdge;
            if (item == null)
                return;
            //找到线条
            List<Point3d> lines0 = new List<Point3d>();
            // lines0 collects points along the first outline and lines1 along the second; they end
            // up as the edge's top and bottom points.
            List<Point3d> lines1 = new List<Point3d>();
            // Segments are taken pairwise by index from both outlines, so the second outline needs
            // at least as many points as the first.
            for (int i = 0; i < points_2d[0].Count - 1; i++)
            {
                var ss = item.GetPointsAlongSegment(points_2d[0][i], points_2d[0][i + 1]);
                var ssEx = item.GetPointsAlongSegment(points_2d[1][i], points_2d[1][i + 1]);
                // Once points exist, the first point of each new segment repeats the previous
                // segment's end vertex and is dropped, so shared corners appear once.
                if (lines0.Count > 0)
                {
                    ss.RemoveAt(0);
                    ssEx.RemoveAt(0);
                }
                lines0.AddRange(ss);
                lines1.AddRange(ssEx);
            }
            // With no points on either side, the edge's existing top and bottom points are left
            // unchanged.
            if (lines0.Count == 0 && lines1.Count == 0)
                return;
            if (lines0.Count != lines1.Count)
            {
                // bIndex is true when lines0 is longer; ss then holds the shorter list and ssEx
                // the longer one, and the assignments below restore their original roles.
                var bIndex = lines0.Count > lines1.Count;
                var ss = bIndex ? lines1.ToList() : lines0.ToList();
                var ssEx = bIndex ? lines0.ToList() : lines1.ToList();
                // Only when the shorter side is a single two-point segment is the longer side cut
                // to its first and last points. For example, lines0 with 5 points against lines1
                // with 2 leaves lines0 with its points 0 and 4. Other mismatches are stored as
                // they are.
                if (ss.Count == 2)
                {
                    while (ssEx.Count > 2)
                    {
                        ssEx.RemoveAt(1);
                    }
                }
                lines0 = bIndex ? ssEx.ToList() : ss.ToList();
                lines1 = bIndex ? ss.ToList() : ssEx.ToList();
            }
            item.TopPoints = lines0;
            item.BottomPoints = lines1;
        }

        /// <summary>
        /// 创建天窗边数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillMissingHeights()
        {
            // Skips all work unless at least one present edge still has unresolved points.
            if (!((this.LeftPillarEdge != null) && this.LeftPillarEdge.HasUnresolvedPoints()) && !((this.RidgeEdge != null) && this.RidgeEdge.HasUnresolvedPoints()) && !((this.RightPillarEdge != null) && this.RightPillarEdge.HasUnresolvedPoints()))
                return;
            // Top and bottom points of all edges are merged and filled separately, so a gap on one
            // edge can take a height from a point of a neighbouring edge.
            var dd = this.GetAllPoints();
            dd[0] = FillInvalidHeights(dd[0]);
            dd[1] = FillInvalidHeights(dd[1]);

            // Every present edge receives the same merged lists and takes its heights from them
            // through FillUnresolvedPoints.
            if (this.LeftPillarEdge != null)
                this.LeftPillarEdge.FillUnresolvedPoints(dd[0], dd[1]);
            if (this.RidgeEdge != null)
                this.RidgeEdge.FillUnresolvedPoints(dd[0], dd[1]);
            if (this.RightPillarEdge != null)
                this.RightPillarEdge.FillUnresolvedPoints(dd[0], dd[1]);
        }

        /// <summary>
        /// 获取画图点
        /// </summary>
        /// <returns>画图点</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<Point3d>[] GetAllPoints()
        {
            // The result holds new lists built with ToList, in left pillar, ridge, right pillar
            // order, so replacing elements in them does not alter the edges' own lists.
            var upPoints = new List<Point3d>();
            var boPoints = new List<Point3d>();
            new Action<BeamProfile>(xExp =>
            {
                if (xExp != null)
                {
                    upPoints.AddRange(xExp.TopPoints.ToList());
                    boPoints.AddRange(xExp.BottomPoints.ToList());
                }
            })(this.LeftPillarEdge);

            new Action<BeamProfile>(xExp =>
            {
                if (xExp != null)
                {
                    upPoints.AddRange(xExp.TopPoints.ToList());
                    boPoints.AddRange(xExp.BottomPoints.ToList());
                }
            })(this.RidgeEdge);
            new Action<BeamProfile>(xExp =>
            {
                if (xExp != null)
                {
                    upPoints.AddRange(xExp.TopPoints.ToList());
                    boPoints.AddRange(xExp.BottomPoints.ToList());
                }
            })(this.RightPillarEdge);

            // Element 0 holds all top points and element 1 all bottom points.
            return new List<Point3d>[] { upPoints, boPoints };
        }

        /// <summary>
        /// 当前是否是完整数据
        /// </summary>
        /// <returns>数据是否完整</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsComplete()
        {
            // Returns true only when every present edge still has unresolved points, or no edge
            // exists. A single present edge without unresolved points makes it false, and
            // PropagateHeights picks its direction from this result.
            if (this.LeftPillarEdge != null && !this.LeftPillarEdge.HasUnresolvedPoints())
                return false;
            else if (this.RidgeEdge != null && !this.RidgeEdge.HasUnresolvedPoints())
                return false;
            else if (this.RightPillarEdge != null && !this.RightPillarEdge.HasUnresolvedPoints())
                return false;
            return true;
        }

        /// <summary>
        /// 取得端点高度
        /// </summary>
        /// <param name="isLeftOrRight">true左边，false右边</param>
        /// <returns>已取好的高度</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int[] GetEndHeights(bool isLeftOrRight)
        {
            // Falls back to the ridge edge when the requested pillar edge is missing.
            var dataExp = this.RidgeEdge;
            if (isLeftOrRight && LeftPillarEdge != null)
                dataExp = this.LeftPillarEdge;
            else if (!isLeftOrRight && this.RightPillarEdge != null)
                dataExp = this.RightPillarEdge;
            // The result is [top height, bottom height], each Z rounded by RoundToTenth to an int.
            var srrix = new int[2];
            if (isLeftOrRight)
            {
                // The left end uses the first top and bottom points; the right end below uses the
                // last ones.
                srrix[0] = GeometryHelpers.RoundToTenth(dataExp.TopPoints[0].Z);
                srrix[1] = GeometryHelpers.RoundToTenth(dataExp.BottomPoints[0].Z);
            }
            else
            {
                srrix[0] = GeometryHelpers.RoundToTenth(dataExp.TopPoints.Last().Z);
                srrix[1] = GeometryHelpers.RoundToTenth(dataExp.BottomPoints.Last().Z);
            }
            return srrix;
        }

        /// <summary>
        /// 把指定的高度，推到边上
        /// </summary>
        /// <param name="index">高度</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyHeights(int[] index)
        {
            // Overwrites every merged top point with index[0] and every bottom point with
            // index[1], whatever their current values, then hands the lists back to each edge.
            var dd = this.GetAllPoints();
            // Counting down from the longer list's length covers both lists when their lengths
            // differ; the count checks skip indices past the shorter list.
            for (var i = Math.Max(dd[0].Count, dd[1].Count); i > 0; i--)
            {
                if (dd[0].Count > i - 1)
                {
                    // Reading, modifying and writing back keeps the new Z even if Point3d is a
                    // value type.
                    var pp = dd[0][i - 1];
                    pp.Z = index[0];
                    dd[0][i - 1] = pp;
                }
                if (dd[1].Count > i - 1)
                {
                    var pp = dd[1][i - 1];
                    pp.Z = index[1];
                    dd[1][i - 1] = pp;
                }
            }
            if (this.LeftPillarEdge != null)
                this.LeftPillarEdge.FillUnresolvedPoints(dd[0], dd[1]);
            if (this.RidgeEdge != null)
                this.RidgeEdge.FillUnresolvedPoints(dd[0], dd[1]);
            if (this.RightPillarEdge != null)
                this.RightPillarEdge.FillUnresolvedPoints(dd[0], dd[1]);
        }

        /// <summary>
        /// 检索无效的点
        /// </summary>
        /// <param name="Points">输入点</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<Point3d> FillInvalidHeights(List<Point3d> Points)
        {
            // A single forward pass replaces int.MaxValue heights from neighbours. Example with M
            // = int.MaxValue and Z = [M, M, 5, M, 7]: index 1 copies M from index 0, and index 2
            // backfills indices 1 and 0 with 5. Index 3 then copies 5, and index 4 stops its
            // backfill at index 3, giving [5, 5, 5, 5, 7]. A list made only of M values stays
            // unchanged.
            for (int i = 0; i < Points.Count; i++)
            {
                var xPt = Points[i];
                if (xPt.Z != 2147483647)
                {
                    // The backfill walks left only through consecutive unset points and stops at
                    // the first one with a height.
                    for (int j = i - 1; j >= 0; j--)
                    {
                        var yPt = Points[j];
                        if (Points[j].Z != 2147483647)
                            break;
                        yPt.Z = xPt.Z;
                        Points[j] = yPt;
                    }
                    continue;
                }
                // Index 0 has no predecessor; it keeps its value until a later point with a height
                // backfills it.
                if (i <= 0)
                    continue;
                // Copies the previous point's height, which is still unset if nothing before it
                // had one.
                xPt.Z = Points[i - 1].Z;
                Points[i] = xPt;
            }
            return Points;
        }

        /// <summary>
        /// 创建边数据
        /// </summary>
        /// <param name="rooData">屋面数据</param>
        /// <param name="a">天窗面数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Build(List<UtilityRooFing> rooData, UtilityViewBase a)
        {
            // Walks the chain from head: a pillar advances to its RightRidge and a ridge to its
            // RightPillar, ending when either is null.
            var common = a.head;
            while (common != null)
            {
                // Only ridges get a RoofEdgeGroup; pillar nodes are just stepped over.
                if (!(common is Ridge))
                {
                    common = ((Pillar)common).RightRidge;
                    continue;
                }
                // BuildOffsetOutlines fills points with the two outlines later paired into top and
                // bottom points, and its return value gives the polylines for the ridge profile.
                var rExp = (Ridge)common;
                var points = new List<Point2d>[2];
                //这个points仅做计算框使用
                //取得外轮廓
                var tt = rExp.BuildOffsetOutlines(points);

                // 创建中边线数据
                rExp.beamModel = new RoofEdgeGroup();
                // CreateProfile removes non-overlapping roof surfaces from the list it is given,
                // so each call gets a fresh copy and rooData stays whole for the next edge.
                rExp.beamModel.RidgeEdge = CreateProfile(rooData.ToList(), tt);
                rExp.beamModel.SetEdgePoints(new[] { points[0], points[1] }, RoofSide.Ridge);
                //先创建左边线
                var lPillar = rExp.LeftPillar;
                if (lPillar != null)
                {
                    // The left edge is built from FristPillar of the left pillar, while the right
                    // edge below uses the right pillar itself.
                    lPillar = lPillar.FristPillar;
                    var points_1 = lPillar.GetDrawPoints();
                    rExp.beamModel.LeftPillarEdge = CreateProfile(rooData.ToList(), new List<List<Point2d>> { points_1 });
                    // SplitOutline turns the pillar's draw outline into the two point lists that
                    // SetEdgePoints pairs up.
                    points = GeometryHelpers.SplitOutline(points_1);
                    rExp.beamModel.SetEdgePoints(new[] { points[0], points[1] }, RoofSide.Left);
                }

                lPillar = rExp.RightPillar;
                if (lPillar != null)
                {
                    var points_1 = lPillar.GetDrawPoints();
                    rExp.beamModel.RightPillarEdge = CreateProfile(rooData.ToList(), new List<List<Point2d>> { points_1 });
                    points = GeometryHelpers.SplitOutline(points_1);
                    rExp.beamModel.SetEdgePoints(new[] { points[0], points[1] }, RoofSide.Right);
                }

                //创建轮廓天窗边
                rExp.beamModel.FillMissingHeights();

                // Ridges are handled in chain order, so the ridge to the left already has its
                // beamModel when heights are exchanged here.
                PropagateHeights(rExp, rExp.beamModel.IsComplete());
                common = rExp.RightPillar;
            }
        }

        /// <summary>
        /// 把高度与左侧的屋脊相互传递
        /// </summary>
        /// <param name="value">中间天窗边</param>
        /// <param name="b">当前数据是否完整</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void PropagateHeights(Ridge value, bool b)
        {
            // Stops at the start of the chain: without a left pillar or a ridge beyond it, there
            // is nothing to exchange heights with.
            var lPillar = value.LeftPillar;
            if (lPillar == null)
                return;
            var lRidge = lPillar.LeftRidge;
            if (lRidge == null)
                return;

            // With b true and the left ridge's IsComplete false, this ridge takes the left ridge's
            // right-end heights. With b false and the left ridge's IsComplete true, the left ridge
            // takes this ridge's left-end heights.
            if (b)
            {
                if (!lRidge.beamModel.IsComplete())
                {
                    var indexX = lRidge.beamModel.GetEndHeights(false);
                    value.beamModel.ApplyHeights(indexX);
                }
            }
            else
            {
                //递归
                if (lRidge.beamModel.IsComplete())
                {
                    //取得左边的高度
                    var index = value.beamModel.GetEndHeights(true);
                    // ApplyHeights overwrites every top and bottom height of the left ridge's
                    // merged points before they are handed back to its edges.
                    lRidge.beamModel.ApplyHeights(index);
                    // Recursion continues leftwards with the same b until the chain ends or the
                    // next ridge's IsComplete returns false.
                    PropagateHeights(lRidge, b);
                }
            }
        }

        /// <summary>
        /// 创建网格
        /// </summary>
        /// <param name="rooData">屋面数据</param>
        /// <param name="points">点数据</param>
        /// <returns>返回网格数据</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BeamProfile CreateProfile(List<UtilityRooFing> rooData, List<List<Point2d>> points)
        {
            // The bounding box spans all given polylines, not only the first; points must hold at
            // least one list.
            var box = new Bound2d(points[0]);
            for (int i = 1; i < points.Count; i++)
                points[i].ForEach(F => box.Add(F));
            // Removes from the passed list every roof surface whose bounds do not overlap the box;
            // 5 is the tolerance handed to BoundsOverlap.
            rooData.RemoveAll(F => !GeometryHelpers.BoundsOverlap(box, F.KongJianMian.GetBounds(), 5));

            // Every polyline point starts with Z = int.MaxValue, the unset marker that
            // FillInvalidHeights looks for.
            var value = new BeamProfile();
            // 计算天窗边数据
            value.Polylines = points.Select(
                    F => F.Select(FF => GeometryHelpers.ToPoint3d(FF, 2147483647)).ToList())
                .ToList();
            // With no overlapping roof surface, the profile keeps its unset heights.
            if (rooData.Count == 0)
                return value;
            // Each overlapping surface is subtracted in turn before CorrectPoints sees the whole
            // filtered list.
            foreach (var exp in rooData)
            {
                value.SubtractRoofArea(exp);
            }
            value.CorrectPoints(rooData);
            return value;
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="sf">文件流</param>
        /// <returns>返回类</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RoofEdgeGroup ReadFrom(SnowFile sf)
        {
            RoofEdgeGroup sKyliData = new RoofEdgeGroup();
            // One flag byte says which edges follow: 0x80 left pillar, 0x40 ridge, 0x20 right
            // pillar; edges absent from the flag stay null.
            var flag = sf.ReadByte();
            // Edges are read in left, ridge, right order, the same order WriteTo uses.
            if ((flag & 0x80) == 0x80)
                sKyliData.LeftPillarEdge = BeamProfile.ReadBeam(sf);
            if ((flag & 0x40) == 0x40)
                sKyliData.RidgeEdge = BeamProfile.ReadBeam(sf);
            if ((flag & 0x20) == 0x20)
                sKyliData.RightPillarEdge = BeamProfile.ReadBeam(sf);
            return sKyliData;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="sf">文件流</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void WriteTo(SnowFile sf)
        {
            // The flag bits and edge order must match ReadFrom; changing either stops saved files
            // from reading back correctly.
            byte flag = 0;
            if (this.LeftPillarEdge != null)
                flag |= 0x80;
            if (this.RidgeEdge != null)
                flag |= 0x40;
            if (this.RightPillarEdge != null)
                flag |= 0x20;
            sf.WriteByte(flag);
            if ((flag & 0x80) == 0x80)
                this.LeftPillarEdge.WriteBeam(sf);
            if ((flag & 0x40) == 0x40)
                this.RidgeEdge.WriteBeam(sf);
            if ((flag & 0x20) == 0x20)
                this.RightPillarEdge.WriteBeam(sf);
        }
    }
}
