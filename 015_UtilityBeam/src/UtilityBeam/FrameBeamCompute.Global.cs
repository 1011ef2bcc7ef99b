/*
 * Adjusts the ends of bar polylines for one segment of a beam chain: it trims or extends bar
 * endpoints into the neighbouring supports, adds 90-degree end hooks when the anchorage does not
 * fit, places haunch bars, and joins bottom bars across a support. Each BarHolder reads its Parent
 * and Child neighbours' widths, section heights, start points and bottom bar lists through casts
 * to BeamFrameBarCalc. Anchorage lengths, bend counts and hook lengths all come from Owner.Settin,
 * so results follow those settings. FinishChain and MeasureChain do their own matching first and
 * then call the base implementation; MeasureChain also runs ExtendLineEnds on the neighbours'
 * bottom bars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using BeamSettings;

namespace UtilityBeam
{
    public partial class FrameBeamCompute
    {
        partial class BarHolder : BeamLayoutBase
        {
            /// <summary>
            /// 避免出标记
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected void AlignLines(List<BeamBar> lineSet, bool a, bool b = false)
            {
                // When a is true the Child neighbour supplies the width, section height and
                // BeamTwist used below, otherwise the Parent does; the cast throws if that
                // neighbour is not a BeamFrameBarCalc.
                var 梁 = (BeamFrameBarCalc)(a ? Child : Parent);
                var 梁宽 = this.Length;
                // The support length follows the same side choice as the beam and is passed to
                // GetMianJinLae, while this.Length is the other size passed alongside it.
                var 柱宽 = a ? Child.Length : Parent.Length;
                // True when the side opposite the chosen neighbour is missing: no Parent with a
                // true, or no Child with a false.
                var 无左边左边 = (a && Parent == null) || (!a && Child == null);
                // True when the chosen neighbour exists and has no further neighbour in the same
                // direction.
                var 无右边右边 = a ? Child != null && Child.Child == null : Parent != null && Parent.Parent == null;

                //默认居中对中
                var 左右支座连接形式 = 2;
                // The beam type becomes 弧梁悬挑 for the IsWL case when GetSupportFlag returns true,
                // and this adjusted type is what every settings lookup below receives.
                var type = this.Owner.BeamType;
                if (this.Owner.IsWL && this.GetSupportFlag())
                {
                    type = BeamType.弧梁悬挑;
                }
                // The branches rank the missing ends differently: for 悬挑板梁 a missing left side
                // wins and gives 0, for other types a missing right side gives 1, and 2 stays when
                // neither is missing. With both flags true, 悬挑板梁 gives 0 and any other type gives
                // 1.
                if (type == BeamType.悬挑板梁)
                {
                    左右支座连接形式 = 无左边左边 ? 0 : 无右边右边 ? 1 : 2;
                }
                else
                {
                    左右支座连接形式 = 无右边右边 ? 1 : 无左边左边 ? 0 : 2;
                }

                // Stays {0, 0} unless the opposite neighbour is found below; it is later handed to
                // IsPointExcluded.
                var lhs = new int[2];

                //支座内梁上部设防距离  主筋面 面水平段
                var zuoShangJin = this.Owner.Settin.GetFabricationBendingCount(this.Length, BeamGangJinType.上部筋);
                
                //搜寻支座内保护层
                if (!无左边左边)
                {
                    // The opposite neighbour: Parent when a is true, Child otherwise.
                    var 左柱子 = (BeamFrameBarCalc)(a ? Parent : Child);
                    if (左柱子 != null)
                    {
                        // Two bend counts for that neighbour's width and section height.
                        lhs = Owner.Settin.GetBendingCount(左柱子.Width, 左柱子.SectionHeight);
                    }
                }
                // Margin in the same units as Length: an anchorage longer than the support length
                // minus 25 takes the hook path.
                var safeSpace = 25;
                // Vertical offset between Parent and Child start points; forced to 0 when the
                // opposite side is missing, so that neighbour is never dereferenced here.
                var dif = 无左边左边 ? 0 : Parent.StartPoint.Z - Child.StartPoint.Z;
                var 悬挑 = 梁.BeamTwist.IsN;
                foreach (var one in lineSet)
                {
                    // Both branches read the first two or the last two points, so shorter bars are
                    // skipped.
                    if (one.Points.Count < 2) continue;
                    // With b set, a bar is skipped when its first point is at or beyond the
                    // segment end (a true), or its last point is at or before StartPoint.X (a
                    // false).
                    if (b)
                    {
                        if (a && one.Points[0].X >= this.StartPoint.X + this.Length) continue;
                        if (!a && one.Points.Last().X <= this.StartPoint.X) continue;
                    }
                    // nowType 0 means a straight end and 1 a hooked end. It is preset to 1 only
                    // for 悬挑板梁 with an opposite neighbour when dif is zero or has the sign for
                    // this side; with a true and dif −100, nowType becomes 1.
                    var nowType = 0;
                    if (!无左边左边 && type == BeamType.悬挑板梁)
                    {
                        if (a && dif < 0) nowType = 1;
                        else if (!a && dif > 0) nowType = 1;
                        else if (dif == 0) nowType = 1;
                    }
                    if (a)
                    {
                        // cs[1] is the length the bar's first point is later moved by.
                        var cs = this.Owner.Settin.GetMianJinLae(type, one.Anchor, 柱宽, 梁宽, 左右支座连接形式, 悬挑);
                        var mianShang = cs[1];
                        // Only bars whose ParentNode level is nonzero and at or above this.Level,
                        // and whose start is not yet IsClosed2, are handled, so each bar start is
                        // adjusted once here.
                        if (!(one.ParentNode.Level >= this.Level && one.ParentNode.Level != 0) || one.IsClosed2)
                        {
                            continue;
                        }
                        // A hook is considered when the anchorage does not fit the support less
                        // the margin, or nowType is preset; Length 400 with mianShang 380 exceeds
                        // 375 and enters.
                        if (mianShang > 梁宽 - safeSpace || nowType != 0)
                        {
                            // Without a preset type, a hook is made when there is no opposite side
                            // or when IsPointExcluded returns false for the bar's first point.
                            if (nowType == 0)
                            {
                                if (无左边左边) nowType = 1;
                                else if (!Parent.IsPointExcluded(one.Points[0], lhs)) nowType = 1;
                            }
                            if (nowType != 0)
                            {
                                #region 创建挑耳
                                var retract = 0;
                                // retract is the size of a negative dif and is passed to Bend only
                                // for 悬挑板梁, 层间梁 and 坡道梁.
                                if ((type == BeamType.悬挑板梁 || type == BeamType.层间梁 || type == BeamType.坡道梁) && dif < 0) retract = System.Math.Abs(dif);
                                // The hook leg comes from JclBend when IsCalcJCL is set, otherwise
                                // from Bend with the anchorage, frame index and beam and support
                                // sizes.
                                var 挑耳型端长度 = this.Owner.Settin.IsCalcJCL ? this.Owner.Settin.JclBend(type, one.Anchor, false, false) : this.Owner.Settin.Bend(type, one.Anchor, one.FrameIndex, mianShang, 梁.Width, 梁.SectionHeight, 梁宽, 左右支座连接形式, retract);
                                var hook = new HookModel();
                                // The hook bends in the XZ plane, with its normal along +Y.
                                hook.PlaneNormal = new Vector3d(0.0, 1.0, 0.0);
                                var hookAnchor = new HookAnchor();
                                hookAnchor.XLimit = StartPoint.X + this.Length;
                                // A first point lying before StartPoint.X + Length is clipped:
                                // points matched by IsWithinXLimit are removed and a new first
                                // point is put at the limit X, keeping the old Y and Z.
                                if (one.Points[0].X < hookAnchor.XLimit)
                                {
                                    var oldPt = one.Points[0];
                                    one.Points.RemoveAll(hookAnchor.IsWithinXLimit);
                                    one.Points.Insert(0, new GangJinPoint(hookAnchor.XLimit, oldPt.Y, oldPt.Z));
                                }
                                // With a hook, the straight part becomes support length minus the
                                // top-bar fabrication count minus WidthLockLength per frame index;
                                // 400 − 40 − 25 × 1 gives 335 for FrameIndex 1.
                                if (nowType == 1) mianShang = 梁宽 - zuoShangJin - this.Owner.Settin.WidthLockLength * one.FrameIndex;
                                hook.AddAdjusted(90, 挑耳型端长度, BeamGangJinType.上部筋);
                                // A leg length of zero or less leaves the start without a hook.
                                one.StartHook = 挑耳型端长度 <= 0 ? null : hook;
                                #endregion
                            }
                        }

                        //支座负筋 用于计算支座加筋 可能通长和非通长
                        if (one.FrameIndex == 0)
                            this.MaxLeftAnchor = System.Math.Max(this.MaxLeftAnchor, mianShang);
                        // Only FrameIndex 0 feeds MaxLeftAnchor, which keeps the largest value
                        // seen; the IsClosed2 flag then stops the level check above from taking
                        // this bar again.
                        one.IsClosed2 = true;
                        // The first point is replaced by GangJinPoint.MovePoint using Points[1]
                        // and the anchorage, except when b is set and the end stays straight.
                        if (!b || nowType != 0)
                            one.Points[0] = GangJinPoint.MovePoint(one.Points[0], one.Points[1], mianShang);
                    }
                    else
                    {
                        var ws = this.Owner.Settin.GetMianJinLae(type, one.Anchor, 柱宽, 梁宽, 左右支座连接形式, 悬挑);
                        var mianXia = ws[1];
                        // Mirror of the start check: ChildNode level nonzero and at or below
                        // this.Level, and not yet IsCut.
                        if (!(one.ChildNode.Level <= this.Level && one.ChildNode.Level != 0) || one.IsCut) continue;
                        // lastIdx is the point count, refreshed after clipping, so lastIdx − 1 and
                        // lastIdx − 2 address the last two points.
                        var lastIdx = one.Points.Count;
                        if (mianXia > 梁宽 - safeSpace || nowType != 0)
                        {
                            if (nowType == 0)
                            {
                                if (无左边左边) nowType = 1;
                                else if (!Child.IsPointExcluded(one.Points.Last(), lhs)) nowType = 1;
                            }
                            if (nowType != 0)
                            {
                                #region 创建挑耳
                                var retract = 0;
                                // Only a positive dif is used as retract on this side.
                                if ((type == BeamType.悬挑板梁 || type == BeamType.层间梁 || type == BeamType.坡道梁) && dif > 0) retract = dif;
                                var 挑耳型端长度 = this.Owner.Settin.IsCalcJCL ? this.Owner.Settin.JclBend(type, one.Anchor, false, false) : this.Owner.Settin.Bend(type, one.Anchor, one.FrameIndex, mianXia, 梁.Width, 梁.SectionHeight, 梁宽, 左右支座连接形式, retract);
                                var hook = new HookModel();
                                hook.PlaneNormal = new Vector3d(0.0, 1.0, 0.0);
                                // A last point beyond StartPoint.X is clipped: points matched by
                                // IsPastAnchorX are removed and a point at StartPoint.X is added
                                // through AddUniquePoint, after which lastIdx is recomputed.
                                if (one.Points.Last().X > StartPoint.X)
                                {
                                    var oldPt = one.Points.Last();
                                    one.Points.RemoveAll(IsPastAnchorX);
                                    one.AddUniquePoint(new GangJinPoint(StartPoint.X, oldPt.Y, oldPt.Z));
                                    lastIdx = one.Points.Count;
                                }
                                if (nowType == 1) mianXia = 梁宽 - zuoShangJin - this.Owner.Settin.WidthLockLength * one.FrameIndex;
                                hook.AddAdjusted(90, 挑耳型端长度, BeamGangJinType.上部筋);
                                one.EndHook = 挑耳型端长度 <= 0 ? null : hook;
                                #endregion
                            }
                        }

                        //端部排除45度防裂  走im布置时的挑板
                        var dis = one.Points[lastIdx - 1].X - one.Points[lastIdx - 2].X;
                        // If the last segment spans less than 300 in X, the end is rebuilt from
                        // the previous point plus dis along X, dropping any Y or Z step; points at
                        // X 1000 and 1200 keep X 1200 but take the previous point's Y and Z.
                        if (dis < 300) one.Points[lastIdx - 1] = one.Points[lastIdx - 2]
                            + Grand.Vector3d.XAxis * dis;
                        //支座负筋 用于计算支座加筋 可能通长和非通长
                        if (one.FrameIndex == 0)
                            this.MaxRightAnchor = System.Math.Max(this.MaxRightAnchor, mianXia);
                        // Marks the end as handled so the level check above skips it next time.
                        one.IsCut = true;
                        if (!b || nowType != 0)
                            one.Points[lastIdx - 1] = GangJinPoint.MovePoint(one.Points[lastIdx - 1], one.Points[lastIdx - 2], mianXia);
                    }
                }
            }
            /// <summary>
            /// 加腋筋布置
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void LayoutCornerHooks()
            {
                // Range inside the support: from this start to Child's start, or the full Length
                // when there is no Child.
                var 支座内保护范围 = this.Child == null ? this.Length : this.Child.StartPoint.X - this.StartPoint.X;
                // One set of end points and hooks is computed from the first start-side bar and
                // then copied to every bar in the list.
                if (HaunchStartLines != null && HaunchStartLines.Count > 0)//起点
                {
                    var 左支座 = (BeamFrameBarCalc)this.Parent;
                    // Haunch anchorage for the first bar's anchor and the Parent's width and
                    // section height.
                    var 加腋高度 = this.Owner.Settin.GetLaeJiaYe(HaunchStartLines[0].Anchor, 左支座.Width, 左支座.SectionHeight);
                    var lhs = this.Owner.Settin.GetBendingCount(左支座.Width, 左支座.SectionHeight);
                    var zuoShangJin = this.Owner.Settin.GetFabricationBendingCount(this.Length, BeamGangJinType.上部筋);
                    var one = HaunchStartLines[0];
                    // dh and dw form a diagonal across the Parent using its SizeTemplate
                    // width-to-height ratio; height 600, count 40 and a 1:2 template give dh 560
                    // and dw 280.
                    double dh = 左支座.SectionHeight - zuoShangJin;
                    double wtag = 左支座.SizeTemplate.Width / 左支座.SizeTemplate.Height;
                    var dw = GeometryHelpers.RoundToTenth(wtag * dh);
                    HookModel longHook = null;
                    HookModel shortHook = null;
                    GangJinPoint longSe = default(GangJinPoint);
                    GangJinPoint shortSe = default(GangJinPoint);

                    // Extra is in radians; it becomes degrees rounded to one decimal and sets the
                    // long-end hook angle.
                    var deg = GeometryHelpers.RoundToTenth(one.Extra * 180 / System.Math.PI);
                    // If the anchorage is longer than that diagonal (700 against about 626 above),
                    // the long end goes to the far corner, using lhs[1] for the height, and the
                    // leftover length, at least 50, becomes a hook; otherwise the end just moves
                    // by the anchorage along the bar.
                    if (加腋高度 * 加腋高度 > dh * dh + dw * dw)
                    {
                        dh = 左支座.SectionHeight - lhs[1];
                        dw = GeometryHelpers.RoundToTenth(wtag * dh);
                        longSe.X = one.Points[0].X - dw;
                        longSe.Z = GeometryHelpers.RoundToTenth(one.Points[0].Z + dh);
                        longHook = new HookModel();
                        longHook.AddAdjusted(deg, GeometryHelpers.RoundToTenth(System.Math.Max(50d, 加腋高度 - System.Math.Sqrt(dh * dh + dw * dw))), BeamGangJinType.垂直加腋筋);
                    }
                    else longSe = GangJinPoint.MovePoint(one.Points[0], one.Points[1], 加腋高度);

                    // The short end uses the in-support range minus 25 as width with the same
                    // ratio for height; the same test picks between a corner point with a hook at
                    // 90 − deg and a plain move along the bar.
                    dw = 支座内保护范围 - 25;
                    dh = dw / wtag;
                    if (加腋高度 * 加腋高度 > dh * dh + dw * dw)
                    {
                        dw = 支座内保护范围 - lhs[0];
                        dh = dw / wtag;
                        shortSe.X = one.Points[1].X + dw;
                        shortSe.Z = GeometryHelpers.RoundToTenth(one.Points[1].Z - dh);
                        shortHook = new HookModel();
                        shortHook.AddAdjusted(90 - deg, System.Math.Max(50, GeometryHelpers.RoundToTenth(System.Math.Max(50d, 加腋高度 - System.Math.Sqrt(dh * dh + dw * dw)))), BeamGangJinType.垂直加腋筋);
                    }
                    else
                        shortSe = GangJinPoint.MovePoint(one.Points[1], one.Points[0], 加腋高度);

                    // Only Y differs per bar; every bar receives the same two points and the same
                    // hook instances.
                    foreach (var one2 in HaunchStartLines)
                    {
                        longSe.Y = one2.Points[0].Y;
                        one2.Points[0] = longSe;
                        shortSe.Y = one2.Points[0].Y;
                        one2.Points[1] = shortSe;
                        one2.StartHook = longHook;
                        one2.EndHook = shortHook;
                    }
                }
                // The end side mirrors the start side against Child, but its first diagonal uses
                // SectionHeight − 25, and the short hook is at deg − 90.
                if (HaunchEndLines != null && HaunchEndLines.Count > 0)
                {
                    var 右支座 = (BeamFrameBarCalc)this.Child;
                    var 加腋高度 = this.Owner.Settin.GetLaeJiaYe(HaunchEndLines[0].Anchor, 右支座.Width, 右支座.SectionHeight);
                    var lhs = this.Owner.Settin.GetBendingCount(右支座.Width, 右支座.SectionHeight);

                    var one = HaunchEndLines[0];
                    GangJinPoint longSe;
                    GangJinPoint shortSe;
                    longSe = default(GangJinPoint);
                    shortSe = default(GangJinPoint);
                    HookModel longHook = null;
                    HookModel shortHook = null;
                    double wtag = 右支座.SizeTemplate.Width / 右支座.SizeTemplate.Height;
                    double dh = 右支座.SectionHeight - 25;
                    var dw = wtag * dh;
                    var deg = GeometryHelpers.RoundToTenth(one.Extra * 180 / System.Math.PI);
                    if (加腋高度 * 加腋高度 > dh * dh + dw * dw)
                    {
                        dh = 右支座.SectionHeight - lhs[1];
                        dw = wtag * dh;
                        longSe.X = GeometryHelpers.RoundToTenth(one.Points[1].X + dw);
                        longSe.Z = GeometryHelpers.RoundToTenth(one.Points[1].Z + dh);
                        longHook = new HookModel();
                        longHook.AddAdjusted(deg, System.Math.Max(50, 加腋高度 - GeometryHelpers.RoundToTenth(System.Math.Sqrt(dh * dh + dw * dw))), BeamGangJinType.垂直加腋筋);
                    }
                    else longSe = GangJinPoint.MovePoint(one.Points[1], one.Points[0], 加腋高度);


                    dw = 支座内保护范围 - 25;
                    dh = dw / wtag;
                    if (加腋高度 * 加腋高度 > dh * dh + dw * dw)
                    {
                        dw = 支座内保护范围 - lhs[0];
                        dh = dw / wtag;
                        shortSe.X = GeometryHelpers.RoundToTenth(one.Points[0].X - dw);
                        shortSe.Z = GeometryHelpers.RoundToTenth(one.Points[0].Z - dh);
                        shortHook = new HookModel();
                        shortHook.AddAdjusted(deg - 90, System.Math.Max(50, 加腋高度 - GeometryHelpers.RoundToTenth(System.Math.Sqrt(dh * dh + dw * dw))), BeamGangJinType.垂直加腋筋);
                    }
                    else shortSe = GangJinPoint.MovePoint(one.Points[0], one.Points[1], 加腋高度);

                    // Here Points[0] takes the short end and Points[1] the long end, the reverse
                    // of the start side, with StartHook and EndHook following.
                    foreach (var one2 in HaunchEndLines)
                    {
                        shortSe.Y = one2.Points[0].Y;
                        one2.Points[0] = shortSe;
                        longSe.Y = one2.Points[0].Y;
                        one2.Points[1] = longSe;
                        one2.StartHook = shortHook;
                        one2.EndHook = longHook;
                    }
                }
            }
            /// <summary>
            /// 与左侧梁同类判断
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool IsSameAsLeft(GangJinPoint x, GangJinPoint x2)
            {
                // True when IsDislocation reports no dislocation for the two points, given both
                // neighbour widths and the distance to Child's start; both neighbours must exist.
                return !this.Owner.Settin.IsDislocation(x, x2,
                    this.Parent.Width,
                    this.Child.Width,
                    this.Child.StartPoint.X - this.StartPoint.X);
            }
            /// <summary>
            /// 下部筋跨支座连接
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            override internal void FinishChain()
            {
                // Runs only with both neighbours present and Main_DiJinTongChang enabled;
                // base.FinishChain runs in every case.
                if (Parent != null && Child != null
                    && GeometryHelpers.Setup.Main_DiJinTongChang)
                {
                    var a = (BeamFrameBarCalc)Parent;
                    var a2 = (BeamFrameBarCalc)Child;

                    // Bottom level of each neighbour: start Z minus section height.
                    var qu = a.StartPoint.Z - a.SectionHeight;
                    var qu2 = a2.StartPoint.Z - a2.SectionHeight;

                    //梁顶不平
                    this.alreadyMatched = System.Math.Abs(qu - qu2) > Owner.Settin.TopDiff - 1;
                    // alreadyMatched is set when the bottoms differ by at least TopDiff − 1, and
                    // then no bars are joined; with TopDiff 50, bottoms at −600 and −650 differ by
                    // 50, which exceeds 49.
                    if (!this.alreadyMatched && a.BottomBars.Count != 0 && a2.BottomBars.Count != 0)
                    {
                        // Loops over the larger layer count; a layer missing on either side comes
                        // back null from GetLayer and is not joined.
                        var max = System.Math.Max(a.BottomLayers.Count, a2.BottomLayers.Count); //跨数量

                        var dd = Owner.Settin.TongLen(Length, true);
                        var dd2 = dd;
                        // The join direction passed to MatchGroups comes from comparing the Y of
                        // the two start points.
                        var left2right = Child.StartPoint.Y > Parent.StartPoint.Y;
                        for (var i = 0; i < max; i++)
                        {
                            var aL = BarGroup.GetLayer(a.BottomBars, i, true);
                            var a2L = BarGroup.GetLayer(a2.BottomBars, i, true);
                            if (aL != null && a2L != null)
                            {
                                for (var ix1 = 0; ix1 < aL.Count; ix1++)
                                {
                                    // Each Parent group is split, the Child group with the same
                                    // anchor as the first piece is looked up, and that group is
                                    // split too.
                                    var l = BarGroup.SplitGroup(aL[ix1], true);
                                    var notTongCur = BarGroup.FindByAnchor(a2L, l[0][0].Anchor);
                                    if (notTongCur == null) continue;
                                    var l2 = BarGroup.SplitGroup(notTongCur, false);

                                    for (var i2 = 0; i2 < l.Count; i2++)
                                    {
                                        var i1 = l[i2];
                                        for (var i3 = 0; i3 < l2.Count; i3++)
                                        {
                                            var i22 = l2[i3];
                                            if (i22.Count == 0) continue;
                                            BarGroup.MatchGroups(i1, i22, left2right, dd, dd2, BeamGangJinType.下部筋);
                                            // MatchGroups consumes i1, so the search stops once
                                            // it is empty.
                                            if (i1.Count == 0) break;//目标用光退出循环
                                        }
                                    }
                                }
                            }
                            if (aL != null)
                            {
                                // When the first bar's ParentNode has level 0, every group in the
                                // layer gets UpdateAll with FFPoint at that node's Child start.
                                if (aL[0][0].ParentNode.Level == 0)
                                {
                                    var pointHolder = new PointHolder();
                                    pointHolder.FFPoint = aL[0][0].ParentNode.Child.StartPoint;
                                    aL.ForEach(pointHolder.UpdateAll);
                                }
                                // When Child ends the chain, ApplyFlagsTo runs on every Parent
                                // group in this layer.
                                if (a2.Child == null)
                                {
                                    aL.ForEach(ComparerCache.Instance.ApplyFlagsTo);
                                }
                            }
                        }
                    }
                }
                base.FinishChain();
            }
            /// <summary>
            /// 下部非通长筋连接
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            override internal void MeasureChain()
            {
                if (Parent != null && Child != null
                    && GeometryHelpers.Setup.Main_DiJinTongChang)
                {
                    var a = (BeamFrameBarCalc)Parent;
                    var a2 = (BeamFrameBarCalc)Child;

                    // Working copies, so removals below leave the neighbours' own lists unchanged.
                    var nts = a2.BottomBars.ToList();
                    var nts2 = a.BottomBars.ToList();
                    var max2 = System.Math.Min(nts.Count, nts2.Count);
                    // Bars found in both copies are removed from both, and i and max2 step back so
                    // the next item at the same index is checked.
                    for (var i = 0; i < max2; i++)
                    {
                        var nts3 = nts.Count > nts2.Count ? nts2[i] : nts[i]; //支座与通长筋同用出去
                        if (nts.IndexOf(nts3) > -1 && nts2.IndexOf(nts3) > -1)
                        {
                            nts.Remove(nts3);
                            nts2.Remove(nts3);
                            i--; max2--;
                        }
                    }

                    // The remaining bars are joined only when both sides still have some.
                    if (nts.Count != 0 && nts2.Count != 0)
                    {
                        // Child's remaining bars are grouped, and each remaining Parent bar is
                        // reset with ResetMark before matching.
                        var nos = BarGroup.GroupBars(nts, false); //直筋
                        nts2.ForEach(ComparerCache.Instance.ResetMark);//用于排除巡法

                        var max = System.Math.Max(a.BottomLayers.Count, a2.BottomLayers.Count); //跨数量

                        var dd = Owner.Settin.TongLen(Length, true);
                        var dd2 = dd;
                        var left2right = Child.StartPoint.Y > Parent.StartPoint.Y;

                        for (var i = 0; i < max; i++)
                        {
                            var qs = BarGroup.GetLayer(nts2, i, true);
                            if (qs == null || qs.Count == 0) continue;
                            // The nearest Child group is found by the shortest ComputeLength of
                            // the layer's first group within TopDiff − 2, falling back to the
                            // longest ComputeLengthCopy; a layer with no match is skipped.
                            var no2 = BarGroup.FindNearestGroup(nos, qs[0].Min(_ => ComparerCache.Instance.ComputeLength(_)), Owner.Settin.TopDiff - 2);
                            if (no2 == null)
                            {
                                no2 = BarGroup.FindNearestGroup(nos, qs[0].Max(_ => ComparerCache.Instance.ComputeLengthCopy(_)), Owner.Settin.TopDiff - 2);
                                if (no2 == null) continue;
                            }
                            // The matched group's own layer, read at its Index.
                            var no3 = BarGroup.GetLayer(no2, no2.Index, true);

                            if (no3 == null) continue;
                            for (var ix1 = 0; ix1 < qs.Count; ix1++)
                            {
                                var l = BarGroup.SplitGroup(qs[ix1], true);//前档
                                var notTongCur = BarGroup.FindByAnchor(no3, l[0][0].Anchor); //当前不通长
                                if (notTongCur == null) continue;
                                var l2 = BarGroup.SplitGroup(notTongCur, false);//下一档

                                for (var i2 = 0; i2 < l.Count; i2++)
                                {
                                    //此短 取出每个短
                                    var i1 = l[i2]; //此短
                                    for (var i3 = 0; i3 < l2.Count; i3++)
                                    {
                                        //下个短
                                        var i22 = l2[i3];
                                        if (i22.Count == 0) continue;
                                        // dd2 and dd hold the same TongLen value, so their order
                                        // here does not change the lengths passed.
                                        BarGroup.MatchGroups(i1, i22, left2right, dd2, dd, BeamGangJinType.下部筋);
                                        if (i1.Count == 0) break;//目标用光退出循环
                                    }
                                }
                            }
                        }
                    }
                }
                // Parent's bottom bars get ExtendLineEnds with false and Child's with true, each
                // only when the other neighbour is absent or is a BeamFrameBarCalc.
                if (Parent != null && (Child == null || (Child != null && Child is BeamFrameBarCalc)))
                    ExtendLineEnds((Parent as BeamFrameBarCalc).BottomBars, false);
                if (Child != null && (Parent == null || (Parent != null && Parent is BeamFrameBarCalc)))
                    ExtendLineEnds((Child as BeamFrameBarCalc).BottomBars, true);

                // The base step runs after all joining and extending above.
                base.MeasureChain();
            }
        }
    }
}
