/*
 * Holds a shared array of bar lines and reworks it step by step. TryAddBeam appends lines and
 * checks each spacing against the first one measured. ClipBeams and ClipToPolygon drop, trim or
 * split lines against members and a polygon, and ResolveCornerBends splits lines at Z turns into
 * hooked pieces. ApplyWallOffsets extends line ends and sets end moves from formula lookups, and
 * DrawBeams renders the current array. Every method reads or replaces Beams; TryAddBeam needs at
 * least one line already present because it measures from the last one.
 */
using System;
using Segment = SegmentModel.Segment;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Snow;
using Grand;
using SCD = System.Collections.Generic;
using BeamSettings;
using Profile.Polyline;
using SegmentModel;
using UtilityBeam;
namespace BeamRouting
{
    internal class BeamRouter
    {
        #region 字段
        /// <summary>
        /// 基准间距
        /// </summary>
        internal ushort BaseOffset;
        /// <summary>
        /// 累计间距
        /// </summary>
        internal uint AccumulatedOffset;
        /// <summary>
        /// 所有钢筋
        /// </summary>
        internal ProfileLine[] Beams;
        #endregion

        #region 钢筋建模和排布方法
        /// <summary>
        /// 绘制所有钢筋及其编号
        /// </summary>
        /// <param name="a">绘图对象</param>
        internal void DrawBeams(Snow.Geometry a)
        {
            if (Beams == null || Beams.Length == 0) return;
            a.SetColor(System.Drawing.Color.White);
            // Labels count from 1 in array order and sit at each line's first point, so reordering
            // Beams changes the numbering.
            var z = 1;
            foreach (var u in Beams)
            {
                a.DrawPolyline(u.Points.Select(p => p.To2d()).ToArray(), 1, false);
                a.DrawString($"{z}", u.Points[0].To2d().To3d(), 50, 0, 0.7, 5);
                z++;
            }
        }

        /// <summary>
        /// 尝试添加钢筋，间距与基准间距不符时返回false
        /// </summary>
        /// <param name="l">被添加的钢筋</param>
        /// <param name="t">排布方向</param>
        /// <param name="pt">不符时的间距</param>
        /// <returns></returns>
        internal bool TryAddBeam(ProfileLine l, Vector2d t, ref int pt)
        {
            // Spacing is the gap between the first points of the new line and the current last
            // line, projected on t and rounded. With BaseOffset 150, a spacing of 152 is accepted,
            // while 153 is rejected and returned in pt.
            var nt = GeometryHelpers.RoundToTenth((l.Points[0] - Beams.Last().Points[0]).To2d() * t);
            if (Beams.Length == 1)
            {
                BaseOffset = (ushort)nt;
                AccumulatedOffset += BaseOffset;
            }
            else
            {
                if (Math.Abs(BaseOffset - nt) > 2) { pt = nt; return false; }
                AccumulatedOffset += (uint)nt;
            }
            // pt is reset to 0 on success, so a nonzero pt only comes with a false return.
            pt = 0;
            AddRooBeam(l);
            return true;
        }

        /// <summary>
        /// 添加钢筋
        /// </summary>
        /// <param name="gangJin"></param>
        private void AddRooBeam(ProfileLine gangJin)
        {
            // Builds a new array one longer and puts the new line last, keeping the order that
            // DrawBeams numbering and TryAddBeam's Last() depend on.
            var o = Beams.Length;
            var newMs = new ProfileLine[o + 1];
            newMs[o] = gangJin;
            for (var i = 0; i < o; i++)
            {
                newMs[i] = Beams[i];
            }
            Beams = newMs;
        }

        /// <summary>
        /// 为钢筋两端施加偏移和锚固长度
        /// </summary>
        /// <param name="j">配筋搭接方式</param>
        /// <param name="yin">是否施加锚固</param>
        /// <param name="pt">偏移量</param>
        internal void ApplyWallOffsets(JB_ZJ j, bool yin, int pt)
        {
            if (Beams == null || Beams.Length == 0) return;
            foreach (var v in Beams)
            {
                #region 对起点处理
                // An untouched open end (zero StartMove, state Kong) is moved by -pt through
                // ExtendStart. When yin is set, it also gets a downward StartMove from the
                // BanZhongWG formula.
                if ((v.StartMove == Vector3d.ZERO) && (v.StartState == BanGanJinDuan.Kong))
                {
                    v.ExtendStart(-pt);
                    if (yin)
                    {
                        var ret = RooBuJinData.EvaluateFormula(RooBuJinData.BanZhongWG, j, (int)v.StartIndex);
                        v.StartMove = new Vector3d(0, 0, -ret);
                    }
                }
                else if (v.StartState == BanGanJinDuan.Zhu)
                {
                    double wgZjChangDu = 0;//弯钩主筋长度
                    if (yin)
                    {
                        var ret = RooBuJinData.EvaluateFormula(RooBuJinData.FabricationNote, j, (int)v.StartIndex);
                        v.StartMove = new Vector3d(0, 0, -ret);
                        // With yin the Zhu end is extended by StartIndex minus DuanBuBHC,
                        // otherwise by the BottomReinforcement formula; StartIndex is also the key
                        // passed to each formula.
                        wgZjChangDu = v.StartIndex - RooBuJinData.DuanBuBHC;
                    }
                    else wgZjChangDu = RooBuJinData.EvaluateFormula(RooBuJinData.BottomReinforcement, j, (int)v.StartIndex);
                    v.ExtendStart(wgZjChangDu);
                }
                #endregion

                #region 对终点处理
                // Mirrors the start handling, using EndMove, EndState and EndIndex.
                if ((v.EndMove == Vector3d.ZERO) && (v.EndState == BanGanJinDuan.Kong))
                {
                    v.ExtendEnd(-pt);
                    if (yin)
                    {
                        var ret = RooBuJinData.EvaluateFormula(RooBuJinData.BanZhongWG, j, (int)v.EndIndex);
                        v.EndMove = new Vector3d(0, 0, -ret);
                    }
                }
                else if (v.EndState == BanGanJinDuan.Zhu)
                {
                    double wgZjChangDu = 0;//弯钩主筋长度

                    if (yin)
                    {
                        var ret = RooBuJinData.EvaluateFormula(RooBuJinData.FabricationNote, j, (int)v.EndIndex);
                        v.EndMove = new Vector3d(0, 0, -ret);
                        wgZjChangDu = v.EndIndex - RooBuJinData.DuanBuBHC;
                    }
                    else wgZjChangDu = RooBuJinData.EvaluateFormula(RooBuJinData.BottomReinforcement, j, (int)v.EndIndex);
                    v.ExtendEnd(wgZjChangDu);
                }
                #endregion
            }
        }
        #endregion

        #region 构件数据处理方法
        /// <summary>
        /// 剔除大部分被支座覆盖的钢筋，再按构件裁剪钢筋
        /// </summary>
        /// <param name="ru">构件信息</param>
        internal void ClipBeams(RooBeam[] ru)
        {
            // The filtering pass runs only when both Beams and ru have items; the
            // TrimBeamsByMembers call at the end runs either way.
            if (Beams != null && Beams.Length != 0 && ru != null && ru.Length != 0)
            {
                var gs = Beams.ToList();//钢筋后续的数据
                var ps = ru.Max(m => m.width);//构件中最大的宽度
                for (var i = 0; i < gs.Count; i++)
                {
                    //获得钢筋的包围盒
                    var box = GeometryHelpers.Inflate(gs[i].GetBounds(), ps);
                    // Coverage is judged on the straight chord from first to last point, not on
                    // the intermediate vertices.
                    var gjLine = new Segment(gs[i].FirstPoint2d(), gs[i].LastPoint2d(), false);
                    //获取与该钢筋有贯通关系的支座
                    var ms = ru.Where(m => GeometryHelpers.BoundsOverlap(m.GetBounds(), box, 5) && m.IsWithinBeam(gjLine)).ToList();
                    if (ms.Count == 0) continue;
                    //获取直线向量与所有支座交错区段
                    var lList = new List<Segment>();
                    foreach (var m in ms)
                    {
                        // Sides are visited from index Count/2 down to 1. Each is turned to run
                        // with the chord, projected onto it and clamped to the range 0 to Length2.
                        var o = m.sides.Count / 2;
                        while (o > 0)
                        {
                            var line2d = m.sides[o];
                            if (line2d.Direction * gjLine.Direction < 0) line2d.Reverse();
                            var vt1 = line2d.GetStart() - gjLine.GetStart();
                            var vt2 = line2d.GetEnd() - gjLine.GetStart();
                            var dot1 = gjLine.Direction * vt1;
                            var dot2 = gjLine.Direction * vt2;
                            var md1 = Math.Max(0, dot1);
                            var md2 = Math.Min(gjLine.Length2, dot2);
                            // A span still counts as covered when md1 exceeds md2 by up to 10.
                            if (md1 <= md2 + 10) { lList.Add(new Segment(gjLine.GetStart() + gjLine.Direction * md1, gjLine.GetStart() + gjLine.Direction * md2, true)); }
                            o--;
                        }
                    }
                    // Pairwise merging: after any merge the scan restarts at j = 0 (-1 then ++),
                    // and ul-- offsets each removal. The list ends with no two pieces MergeWith
                    // can join, so shared stretches are counted once below.
                    for (var j = 0; j < lList.Count; j++)
                    {
                        var a = false;
                        var ul = 0;
                        while (ul < lList.Count)
                        {
                            if (!(j < lList.Count)) break;
                            if (j == ul) { ul++; continue; }
                            if (lList[j].MergeWith(lList[ul], false)) { a = true; lList.RemoveAt(ul--); }
                            ul++;
                        }
                        if (a) j = -1;
                    }
                    // Example: a 3000 chord with 2900 of merged cover leaves 100 free, and the
                    // line is dropped if 100 is below GetMinSegmentLength(). i-- keeps the next
                    // line from being skipped.
                    var freeLength = gjLine.Length2 - lList.Sum(l => l.Length2);
                    if (freeLength < RooBuJinData.GetMinSegmentLength()) gs.RemoveAt(i--);
                }
                Beams = gs.ToArray();
            }
            TrimBeamsByMembers(ru);
        }

        /// <summary>
        /// 按构件裁剪钢筋并删除过短的钢筋
        /// </summary>
        /// <param name="ru">排布轮廓</param>
        private void TrimBeamsByMembers(RooBeam[] ru)
        {
            var gs = Beams.ToList();
            foreach (var m in ru)
            {
                // Lines made too short by an earlier member are skipped. ClipSegment changes lines
                // in place, and all too-short lines are removed once at the end.
                var ms = gs.Where(l => !l.IsTooShort() && GeometryHelpers.BoundsOverlap(l.GetBounds(), m.GetBounds(), 5)).ToList();
                if (ms == null || ms.Count == 0) continue;
                ms.ForEach(l => m.ClipSegment(l));
            }
            gs.RemoveAll(l => l.IsTooShort());
            Beams = gs.ToArray();
        }

        /// <summary>
        /// 按多边形分裂钢筋，多出的段作为新钢筋添加
        /// </summary>
        /// <param name="u">多边形</param>
        internal void ClipToPolygon(Polygon u)
        {
            if (!(u != null && Beams != null) || Beams.Length == 0) return;
            var gs = new List<ProfileLine>();
            // Only lines present on entry are walked; extra pieces collect in gs and are appended
            // after the loop, so they are not split again.
            for (var r = 0; r < Beams.Length; r++)
            {
                var m = Beams[r];
                var ms = new List<int[]>();
                // o is the first point index of the current run. Segment p-1..p counts as inside
                // when PointInPolygon returns 1 for its midpoint.
                var o = 0;
                var p = 1;
                for (p = 1; p < m.Points.Length; p++)
                {
                    var v = m.Points[p - 1].To2d().Mid(m.Points[p].To2d());
                    //判定中点是否在多边形内部
                    if (u.PointInPolygon(v) == 1)
                    {
                        // A run reaching the last segment is recorded only if it began after point
                        // 0, so a line lying wholly inside records no run.
                        if (!(o == 0 || p != m.Points.Length - 1)) ms.Add(new[] { o, p });
                    }
                    else
                    {
                        // An outside segment closes run [o, p-1] if it holds at least one segment,
                        // and the next run starts at p. With six points and only segment 1-2
                        // outside, the runs are [0,1] and [2,5].
                        if (o != p - 1) ms.Add(new[] { o, p - 1 });
                        o = p;
                    }
                }
                // Splitting needs two or more runs; with one run the line is left as it is. The
                // first run replaces the line's points, and the others become new lines whose
                // moves and states are not copied.
                if (ms.Count > 1)
                {
                    var xs = new List<List<GangJinPoint>>();
                    for (var y = 0; y < ms.Count; y++)
                    {
                        var gj = new List<GangJinPoint>();
                        for (p = ms[y][0]; p <= ms[y][1]; p++)
                        {
                            gj.Add(m.Points[p]);
                        }
                        xs.Add(gj);
                    }
                    m.Points = xs[0].ToArray();
                    xs.RemoveAt(0);
                    gs.AddRange(xs.Select(x => new ProfileLine { Points = x.ToArray() }).ToList());
                }
            }
            gs.ForEach(AddRooBeam);
        }
        #endregion

        #region 环境数据处理方法 
        /// <summary>
        /// 在转折处按轮廓分裂钢筋并设置弯钩
        /// </summary>
        /// <param name="RooDatas">轮廓数据</param>
        /// <param name="j">配筋搭接方式</param>
        /// <param name="yin">转折方向标志</param>
        internal void ResolveCornerBends(List<Tuple<RooArea3D, List<SegmentLine2d>>> RooDatas, JB_ZJ j, bool yin)
        {
            if (Beams == null || Beams.Length == 0) return;
            //处理后的钢筋
            var guRooBanGanJins = new List<ProfileLine>();
            foreach (var r in Beams)
            {
                // Two-point lines have no interior vertex and pass through unchanged.
                if (r.Points.Length == 2)
                {
                    guRooBanGanJins.Add(r);
                    continue;
                }
                //该钢筋所在的轮廓区域
                var us = RooDatas.Where(x => GeometryHelpers.BoundsOverlap(r.GetBounds(), x.Item1.GetBounds(), 5)).ToList();
                if (us == null || us.Count == 0) continue;
                var xVs = new List<ProfileLine>();
                var ys = new List<GangJinPoint>();
                for (var sq = 1; sq < r.Points.Length - 1; sq++)
                {
                    var qcv = r.Points[sq - 1];
                    var qvv = r.Points[sq];
                    var zgcv = r.Points[sq + 1];

                    // Each interior vertex is classed by the Z step before and after it, with a
                    // tolerance of 20. Rise then drop, flat then drop, or rise then flat sets
                    // Isgs.
                    var prevSign = GeometryHelpers.SignWithTolerance(qvv.Z - qcv.Z, 20); //上一个点
                    var nextSign = GeometryHelpers.SignWithTolerance(zgcv.Z - qvv.Z, 20);//下一个点
                    var Isgs = false;
                    if (((prevSign == 0) || (prevSign == 1)) && (nextSign == -1)) { Isgs = true; }
                    else if ((prevSign == 1) && (nextSign == 0)) { Isgs = true; }
                    // When Isgs agrees with yin the vertex is not split and the previous point is
                    // queued. At the last interior vertex, the queue plus the final two points
                    // becomes a piece with the current StartMove.
                    if ((yin && Isgs) || (!yin && !Isgs))
                    {
                        ys.Add(qcv);
                        if (sq == r.Points.Length - 2)
                        {
                            ys.Add(qvv);
                            ys.Add(zgcv);
                            ProfileLine pgj = new ProfileLine { Points = ys.ToArray() };
                            pgj.StartMove = r.StartMove;
                            xVs.Add(pgj);
                        }
                        continue;
                    }
                    //当前轮廓块和临近块
                    var zptpoint = qvv.To2d();
                    RooArea3D constuSegmentLines = null;
                    RooArea3D lconstuSegmentLines = null;
                    // Takes the first two areas whose contour lines pass within 1 of the vertex;
                    // further matches are ignored.
                    foreach (var u in us)
                    {
                        //如果该段轮廓经过指向点
                        if (u.Item2.Count(s => UtilityBeam.StaticDebugClass.Contain(s, zptpoint, 1)) > 0)
                        {
                            if (constuSegmentLines != null && lconstuSegmentLines != null) continue;
                            if (constuSegmentLines == null) constuSegmentLines = u.Item1;
                            else if (lconstuSegmentLines == null) lconstuSegmentLines = u.Item1;
                        }
                    }
                    // Without two areas at the vertex there is nothing to split against, so every
                    // point from sq-1 onward joins the queue and the rest of the line becomes one
                    // piece.
                    if (constuSegmentLines == null || lconstuSegmentLines == null)
                    {
                        ys.AddRange(r.Points.Skip(sq - 1));
                        xVs.Add(new ProfileLine { Points = ys.ToArray(), StartMove = r.StartMove });
                        break;
                    }
                    //将指向点向上一个点偏移
                    zptpoint = zptpoint + (qcv - qvv).To2d().Normal() * 5;
                    if (!(constuSegmentLines.GetBoundary().PointInPolygon(zptpoint) == 1))
                    {
                        var dptpoint = constuSegmentLines.Clone();
                        constuSegmentLines = lconstuSegmentLines.Clone();
                        lconstuSegmentLines = dptpoint;
                    }
                    var vt = (qvv - qcv).Normal();
                    // The incoming piece is carried on along its direction, from 10 to 10000 past
                    // the vertex, to where it meets the area ahead. It then gets an EndMove of
                    // hook length rets along the outgoing leg.
                    var iD = lconstuSegmentLines.IntersectSegment((qvv + vt * 10).To3d(), (qvv + vt * 10000).To3d());
                    var rets = RooBuJinData.EvaluateFormula(RooBuJinData.HookNote, j, 0);
                    ys.Add(qcv);
                    if (iD.HasValue) ys.Add(new GangJinPoint(iD.Value));
                    // If ys holds only qcv (no earlier points and no intersection), the vertex is
                    // added so the piece still has two points.
                    if (ys.Count == 1) ys.Add(qvv);
                    ProfileLine pgan = new ProfileLine { Points = ys.ToArray() };
                    pgan.EndMove = (zgcv - qvv).Normal() * rets;
                    pgan.StartMove = r.StartMove;
                    xVs.Add(pgan);
                    vt = (qvv - zgcv).Normal();
                    // The rest of the line now starts with a hook of length rets pointing back
                    // along the incoming leg. Its vertex moves back into the incoming area when
                    // the ray meets it, and later pieces of this line inherit this StartMove.
                    r.StartMove = (qcv - qvv).Normal() * rets;
                    iD = constuSegmentLines.IntersectSegment((qvv + vt * 10).To3d(), (qvv + vt * 10000).To3d());
                    if (iD.HasValue) r.Points[sq] = new GangJinPoint(iD.Value);
                    ys = new List<GangJinPoint>();
                    // At the last interior vertex the remaining leg is emitted; otherwise the next
                    // step queues the moved vertex as its previous point.
                    if (sq == r.Points.Length - 2)
                    {
                        ys.Add(r.Points[sq]);
                        ys.Add(zgcv);
                        ProfileLine pgj = new ProfileLine { Points = ys.ToArray() };
                        pgj.StartMove = r.StartMove;
                        xVs.Add(pgj);
                    }
                }
                guRooBanGanJins.AddRange(xVs);
            }
            Beams = guRooBanGanJins.ToArray();
        }
        #endregion

        public override string ToString()
        {
            // Text from the string table followed by the current BaseOffset.
            return StringResources.StringTable.GetString2(21016) + BaseOffset.ToString();
        }
    }
}
