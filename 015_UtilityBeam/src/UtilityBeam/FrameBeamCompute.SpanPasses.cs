/*
 * Computes the bar layout for one frame beam span by overriding four chain steps, each of which
 * builds one family of bars and then calls the base override. BuildChain adds end hooks to the top
 * bars of an outer end span, and ReleaseChain spreads paired side bars through the section height
 * into MidSpans. LoadChain turns BottomLayers into BottomBars, pulling their ends in or hooking
 * them at outer supports. UpdateChain fills BeamRing zone by zone through repeated Compute_JiaoJin
 * calls, then hands the last call's outputs to AddLagouLengths, which sizes its pieces from the
 * MidSpans count and does nothing without at least two of them.
 */
using BeamSettings;
using Grand;
using Snowe;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilityBeam
{
    /// <summary>
    /// 边框梁
    /// </summary>
    public partial class FrameBeamCompute : BeamComputeBase
    {
        partial class BeamFrameBarCalc : BeamLayoutBase
        {
            /// <summary>
            /// Runs the hook pass only when the span has no Parent or no Child. With no Parent it
            /// takes the Child's LeftBars, otherwise the Parent's RightBars. The groups are ordered
            /// with IsZX false first, and only the first group gets the isYang marks.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal override void BuildChain()
            {// 左上中下右
                if (Parent == null || Child == null)
                {
                    bool IsLeft = (Parent == null);
                    var tagSs = BarGroup.GroupBars(Parent == null ? ((BarHolder)Child).LeftBars : ((BarHolder)Parent).RightBars, false).OrderBy(s => s.IsZX).ToList();
                    for (int index = 0; index < tagSs.Count; index++)
                    {
                        var jbjLst = tagSs[index];
                        int[] yangs = null;
                        if (index == 0)
                        {
                            // For the left end the first group is sorted by ascending X1, and for
                            // the right end by descending X1, so SpreadIndices counts positions
                            // from the outer side.
                            jbjLst.Sort((a, b) => IsLeft ? a.X1 - b.X1 : b.X1 - a.X1);
                            // Only the first group gets indices; for the other groups yangs stays
                            // null, so ContainsIndex returns false and every bar there takes the
                            // non-isYang path.
                            yangs = Assist.SpreadIndices(jbjLst.Count, Ring.Zhi);
                        }
                        for (int ii = 0; ii < jbjLst.Count; ii++)
                        {
                            bool isYang = index == 0 && ContainsIndex(yangs, ii);
                            ApplyEndHook(jbjLst[ii], IsLeft, isYang, tagSs.Count);
                        }
                    }
                }
                base.BuildChain();
            }

            /// <summary>
            /// Linear search of a for b. A null array counts as not found, which BuildChain relies
            /// on for every group after the first.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            bool ContainsIndex(int[] a, int b)
            {
                if (a == null)
                    return false;
                for (int index = 0; index < a.Length; index++)
                {
                    if (a[index] == b)
                        return true;
                }
                return false;
            }
            /// <summary>
            /// Builds a bent-anchor HookModel for one bar, with plane normal (0,1,0), picks its
            /// shape from the settings, the section and the span length, and then moves the bar's
            /// start point (b true) or end point (b false) inward by cLen. BuildChain passes IsLeft
            /// as b, the isYang mark as c and the group count as d.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            void ApplyEndHook(BeamBar a, bool b, bool c, int d)
            {
                // The settings type survives only on the c path with a governing height above 100;
                // every other path assigns type itself.
                BeamXTLType type = Owner.Settin.XtlType;
                HookModel hm = new HookModel(BeamHooKEnum._弯锚) { PlaneNormal = new Vector3d(0, 1, 0) };
                int height = 0;
                int wan1 = 0;
                // The bend angle rises to 60 when the governing height (the smaller of the two
                // heights when Height2 is set) exceeds 800. For example, SectionHeight 900 with
                // Height2 0 gives 60, and with Height2 700 the minimum is 700, so it stays 45.
                int jiaodu = 45;
                if ((Section.Height2 > 0 && Math.Min(SectionHeight, Section.Height2) > 800) || (Section.Height2 == 0 && SectionHeight > 800))
                    jiaodu = 60;
                BeamGangJinType BJK;
                // 主要顾及梁底标高问题
                if (Owner.Settin.IsCalcJCL)
                {
                    wan1 = Owner.Settin.JclBend(Owner.BeamType, a.Anchor, false, true);
                    type = BeamXTLType.直勾;
                }
                else
                {
                    if (c)
                    {
                        // On the isYang path a governing height of 50 or less returns at once,
                        // leaving the bar with no hook and unshifted points.
                        height = Section.Height2 > 0 ? Math.Min(SectionHeight, Section.Height2) : SectionHeight;
                        if (height <= 50)
                            return;
                        // Each inner frame layer shortens the leg by 50; FrameIndex 2 takes 100
                        // off the XtlZXLen result.
                        wan1 = Owner.Settin.XtlZXLen(height, jiaodu, true) - a.FrameIndex * 50;
                        if (height <= 100)
                            type = BeamXTLType.直勾;
                    }
                    else
                    {
                        // The non-isYang height also drops by 50 per frame layer, so inner layers
                        // bend over a shorter drop.
                        height = (Section.Height2 > 0 ? Math.Min(SectionHeight, Section.Height2) : SectionHeight) - a.FrameIndex * 50;
                        if (Owner.Settin.HasXtlCompensation)
                        {
                            type = BeamXTLType.负筋下弯;
                        }
                        else if (Length < 4 * Section.MaxHeight || (Length <= 3000 && a.FrameIndex > 0 && Length >= 4 * Section.MaxHeight && Length < 5 * Section.MaxHeight) || (a.FrameIndex == 0 && d > 1 && Length < 5 * Section.MaxHeight))
                        {
                            // Short spans take a straight hook. With MaxHeight 600, a Length of
                            // 2300 (below 2400) qualifies at once. A Length of 2700 qualifies only
                            // for an inner layer with Length ≤ 3000, or for layer 0 when there is
                            // more than one group.
                            wan1 = Owner.Settin.XtlWanGouLen(Owner.BeamType, a.Anchor, height, Width);
                            type = BeamXTLType.直勾;
                        }
                        else
                        {
                            type = BeamXTLType.负筋下弯;
                        }
                    }
                }

                int cLen;
                // Runs at most twice: only the 负筋下弯 case can `continue`, and it switches type to
                // 直勾, which always reaches the `break`.
                while (true)
                {
                    BJK = BeamGangJinType.上部筋;
                    switch (type)
                    {
                        case BeamXTLType.直勾:
                            if (Owner.Settin.IsCalcJCL == false)
                            {
                                // Outside the IsCalcJCL rule, the straight-hook leg is recomputed
                                // here, replacing any wan1 set by the isYang branch.
                                wan1 = Owner.Settin.XtlWanGouLen(Owner.BeamType, a.Anchor, height, Width);
                            }
                            hm.AddAdjusted(90, wan1, BJK);
                            break;
                        case BeamXTLType.双直勾:
                            hm.AddAdjusted(90, wan1, BJK);
                            hm.Add(-90, Owner.Settin.XtlPingZhiLen);
                            break;
                        case BeamXTLType.三直勾:
                            hm.AddAdjusted(90, wan1, BJK);
                            hm.Add(-90, Owner.Settin.XtlPingZhiLen);
                            // The third leg is 70 shorter than the first.
                            hm.Add(-90, wan1 - 70);
                            break;
                        case BeamXTLType.四直勾:
                            hm.AddAdjusted(90, wan1, BJK);
                            hm.Add(-90, Owner.Settin.XtlPingZhiLen);
                            hm.Add(-90, wan1 - 70);
                            hm.Add(90, 20 * a.Anchor.ZJ);
                            break;
                        case BeamXTLType.四斜勾:
                            // The slanted leg length is derived from wan1 at the chosen angle, and
                            // the closing leg is 20 bar diameters.
                            var xieLen = Owner.Settin.XtlZXLen(wan1, jiaodu);
                            hm.AddAdjusted(90, wan1, BJK);
                            hm.Add(-90, Owner.Settin.XtlPingZhiLen);
                            hm.Add(-jiaodu, xieLen);
                            hm.Add(jiaodu, GeometryHelpers.RoundToTenth(20 * a.Anchor.ZJ));
                            break;
                        case BeamXTLType.负筋下弯:
                            // The bent-down leg covers height at the chosen angle and ends in a
                            // tail of 10 diameters at the same angle.
                            var dLen = Owner.Settin.XtlZXLen(height, jiaodu);
                            hm.AddAdjusted(jiaodu, dLen, BJK);
                            hm.Add(jiaodu, GeometryHelpers.RoundToTenth(10 * a.Anchor.ZJ));
                            break;
                    }
                    // cLen starts as the general end retraction. A straight hook on an inner layer
                    // pulls back further by WidthLockLength per layer, so that layered hooks do
                    // not coincide.
                    cLen = Owner.Settin.XtlBendingCount;
                    if (type == BeamXTLType.直勾 && a.FrameIndex > 0)
                    {
                        cLen += a.FrameIndex * Owner.Settin.WidthLockLength;
                    }

                    // The condition reduces to c || IsCalcJCL || type == 直勾. The else branch is
                    // reached only by a 负筋下弯 hook on a non-isYang bar without IsCalcJCL, and it
                    // picks the opposite side value for the same end.
                    if (!(!c && !Owner.Settin.IsCalcJCL) || (!c && !Owner.Settin.IsCalcJCL && type == BeamXTLType.直勾))
                    {
                        if (b)
                            a.RightSide = BeamSide.Left;
                        else
                            a.EndLayer = BeamSide.Right;
                    }
                    else
                    {
                        if (b)
                            a.RightSide = BeamSide.Right;
                        else
                            a.EndLayer = BeamSide.Left;
                    }

                    if (type == BeamXTLType.负筋下弯)
                    {
                        // Adds the tail's 10 diameters so that gjLen reaches the outer edge of the
                        // straight end, as the inline note says.
                        int wgNeiEdgeLen = GeometryHelpers.RoundToTenth(10 * a.Anchor.ZJ);
                        var gjLen = Owner.Settin.XtlZXLen(height, jiaodu, false) + wgNeiEdgeLen;// 这里补上终点至直线端外边线的长度
                        // If the bent-down bar plus the setup retraction would not fit in the
                        // span, the loop restarts as a straight hook. hm must be rebuilt because
                        // segments were already added to the old one.
                        if (gjLen + GeometryHelpers.Setup.XtlBendingCount >= Length)
                        {
                            type = BeamXTLType.直勾;
                            hm = new HookModel(BeamHooKEnum._弯锚) { PlaneNormal = new Vector3d(0, 1, 0) };
                            continue;
                        }
                        // With Length 4000 and gjLen 600: cc is 3000 and t is 3600, which is under
                        // 4000. An inner layer (FrameIndex > 0) then gets cLen = 4000 − 3000 =
                        // 1000, replacing the base value. Layer 0 adds 600 to the base instead.
                        double cc = Length * 0.75;
                        var t = cc + gjLen;
                        if (t < Length && a.FrameIndex > 0)
                            cLen = Length - GeometryHelpers.RoundToTenth(cc);//负筋超出45度末端
                        else
                            cLen += gjLen;//钢筋总长度
                    }
                    break;
                }
                // The point is read, moved along X by cLen toward the span interior, and stored
                // back into the list.
                if (b)
                {
                    a.StartHook = hm;
                    var gs = a.Points[0];
                    gs.X += cLen;
                    a.Points[0] = gs;
                }
                else
                {
                    a.EndHook = hm;
                    var gs = a.Points.Last();
                    gs.X -= cLen;
                    a.Points[a.Points.Count - 1] = gs;
                }
            }


            /// <summary>
            /// Lays out side bars only when BeamTwist has a nonzero diameter; otherwise only the
            /// base step runs. MidSpans is rebuilt here, holding two bars per row, with both sides
            /// alternating.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal override void ReleaseChain()
            {
                BeamTwist jm = BeamTwist;
                if (jm.JZ.ZJ == 0)
                {
                    base.ReleaseChain();
                    return;
                }
                var jmBHC = Owner.Settin.GetBendingCount(Width, SectionHeight);// 腰筋构造比较
                bool leftWC = Parent == null;//左端支座外侧
                bool rightWC = Child == null;//右端支座外侧
                int lianxuHeight = SectionHeight;
                int yaoBHHouDu = Owner.Settin.WaistBarThickness;
                // With no WaistBarThickness, the cover jmBHC[1] is counted twice (top and bottom);
                // otherwise it is counted once and the thickness is subtracted instead.
                var zcBanHD = yaoBHHouDu > 0 ? jmBHC[1] : 2 * jmBHC[1];
                var bhLen = lianxuHeight - zcBanHD - yaoBHHouDu;
                int cnt;
                if (jm.IsSL)
                    cnt = jm.SL / 2;
                else
                    cnt = (int)(Math.Round(((double)bhLen) / jm.SL - 0.85));
                // Rows divide bhLen evenly, with cnt + 1 gaps; 700 over 4 gives the RoundToTenth
                // of 175.
                var tjLen = GeometryHelpers.RoundToTenth(((double)bhLen) / (cnt + 1));
                int yjLen = Width - jmBHC[0] * 2;
                // The two side bars sit symmetrically about StartPoint.Y, half of Width minus both
                // side covers away.
                var jmSY = StartPoint.Y + yjLen * 0.5;
                var jmXY = StartPoint.Y - yjLen * 0.5;
                LayerKey jm2 = new LayerKey(jm.JZ, jm.IsN ? 1 : 0);
                // Both template bars sit at the beam bottom plus cover, with BaseZ taken as the
                // top reference.
                int yaoZjZBG = -lianxuHeight + jmBHC[1] + BaseZ;
                BeamBar jbjs1 = new BeamBar(jm2, 3, this, BeamSide.Left, this, BeamSide.Right);
                BeamBar jbjs2 = new BeamBar(jm2, 4, this, BeamSide.Left, this, BeamSide.Right);
                // At an outer end (no Parent or no Child) the bar ends are pulled in by
                // XtlBendingCount; interior ends run to the span edge.
                var q1 = new GangJinPoint(StartPoint.X + (leftWC ? Owner.Settin.XtlBendingCount : 0), jmSY, yaoZjZBG);
                var z1 = new GangJinPoint(StartPoint.X + Length - (rightWC ? Owner.Settin.XtlBendingCount : 0), jmSY, yaoZjZBG);
                var q2 = new GangJinPoint(StartPoint.X + (leftWC ? Owner.Settin.XtlBendingCount : 0), jmXY, yaoZjZBG);
                var z2 = new GangJinPoint(StartPoint.X + Length - (rightWC ? Owner.Settin.XtlBendingCount : 0), jmXY, yaoZjZBG);
                GangJinPoint[] lPt = new GangJinPoint[] { q1, z1 };
                GangJinPoint[] rPt = new GangJinPoint[] { q2, z2 };
                jbjs1.Points = lPt.ToList();
                jbjs2.Points = rPt.ToList();
                MidSpans = new List<BeamBar>();
                // The templates themselves are not added; each row k adds both templates offset by
                // k × tjLen, so MidSpans ends with 2 × cnt bars.
                for (int noUseIndex = 0; noUseIndex < cnt; noUseIndex++)
                {
                    MidSpans.Add(jbjs1.Shifted(tjLen * (noUseIndex + 1)));
                    MidSpans.Add(jbjs2.Shifted(tjLen * (noUseIndex + 1)));
                }
                base.ReleaseChain();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal override void LoadChain()
            {
                // With no bottom layers it only logs a warning built from the DJ description and
                // Remark, then still runs the base step.
                if (BottomLayers.Count == 0)
                {
                    string msg = string.Format(EnumHelper.GetDescription(UtilityBeam.CalcType.DJ), Remark);
                    VerClass.CurrentSelection.AddWarning(msg, LogType.Warning);
                }
                else
                {
                    LayoutLayersRight(BottomLayers, Width, Section.Height1, StartPoint);// 设置锚固

                    BottomBars = new List<BeamBar>();
                    int paijin = 0;
                    bool leftWC = Parent == null;//左端支座外侧
                    bool rightWC = Child == null;//右端支座外侧
                    // At an end span the height difference between Height2 and Height1 lowers one
                    // end point, and only when it is positive.
                    int dBh = (leftWC || rightWC) ? Section.Height2 - Section.Height1 : 0;//平接离地取差值
                    for (int ci = 0; ci < BottomLayers.Count; ci++)
                    {
                        BeamLayer curLayer = BottomLayers[ci];
                        if (curLayer.Count == 0)
                            continue;
                        // Without IsCalcJCL the layer index is reversed, so with 3 layers ci 0
                        // gets index 2 and the last layer gets 0.
                        int adjustIndex = Owner.Settin.IsCalcJCL ? ci : (BottomLayers.Count - ci - 1);//计算规则影响判断
                        foreach (JBLayer JBT in curLayer)
                        {
                            BeamBar D = new BeamBar(JBT.Key.Pair, adjustIndex, this, BeamSide.Left, this, BeamSide.Right);
                            int XPosL = StartPoint.X;
                            int XPosR = XPosL + Length;
                            GangJinPoint zjPt;
                            // Tier 2 bars stop short by 10 % of the span at both ends. The value
                            // is computed at the first such bar and reused, for example 600 for a
                            // 6000 span. These bars also get the Right flags.
                            if (JBT.Key.Tier == 2)
                            {
                                if (paijin == 0)
                                    paijin = GeometryHelpers.RoundToTenth(Length * 0.1);
                                XPosL += paijin;
                                XPosR -= paijin;
                                D.Kind = (byte)BeamSide.Right;
                                D.EndFlag = (byte)BeamSide.Right;
                            }
                            else
                            {
                                // The other bars are pulled in by XtlBendingCount only at outer
                                // ends.
                                XPosL += leftWC ? Owner.Settin.XtlBendingCount : 0;
                                XPosR -= rightWC ? Owner.Settin.XtlBendingCount : 0;
                                if (Owner.Settin.IsCalcJCL)
                                {
                                    if (leftWC)
                                    {
                                        // Under IsCalcJCL an outer left end gets a 90° hook of the
                                        // JclBend length, dropped when that length is not
                                        // positive. Inner layers also start later by
                                        // WidthLockLength per layer index.
                                        var wgNeiEdgeLen = Owner.Settin.JclBend(Owner.BeamType, D.Anchor, true, true);
                                        var hm = new HookModel() { PlaneNormal = new Vector3d(0, 1, 0) };//法向量
                                        hm.AddAdjusted(90, wgNeiEdgeLen, BeamGangJinType.下部筋);
                                        D.StartHook = wgNeiEdgeLen <= 0 ? null : hm;
                                        if (adjustIndex > 0)
                                        {
                                            XPosL += adjustIndex * Owner.Settin.WidthLockLength;
                                        }
                                    }

                                    if (rightWC)
                                    {
                                        // Mirrors the left-end hook for an outer right end,
                                        // shortening XPosR for inner layers.
                                        var wgNeiEdgeLen = Owner.Settin.JclBend(Owner.BeamType, D.Anchor, true, true);
                                        var hm = new HookModel() { PlaneNormal = new Vector3d(0, 1, 0) };//法向量
                                        hm.AddAdjusted(90, wgNeiEdgeLen, BeamGangJinType.下部筋);
                                        D.EndHook = wgNeiEdgeLen <= 0 ? null : hm;
                                        if (adjustIndex > 0)
                                        {
                                            XPosR -= adjustIndex * Owner.Settin.WidthLockLength;
                                        }
                                    }
                                }
                            }
                            // Y comes from the layer entry's Order and Z from its Level. The start
                            // point is lowered by dBh when there is no Child, and the end point
                            // when there is no Parent.
                            zjPt = new GangJinPoint(XPosL, JBT.Order, JBT.Level);
                            if (rightWC && dBh > 0)
                                zjPt.Z -= dBh;
                            D.AddUniquePoint(zjPt);
                            zjPt = new GangJinPoint(XPosR, zjPt.Y, JBT.Level);
                            if (leftWC && dBh > 0)
                                zjPt.Z -= dBh;
                            D.AddUniquePoint(zjPt);
                            BottomBars.Add(D);
                        }
                    }
                }
                base.LoadChain();
            }

            /// <summary>
            /// Skips the ring layout, after a warning built from the GJ description, when the first
            /// spacing or the first diameter is zero.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal override void UpdateChain()
            {
                if (Ring.JJ1 == 0 || Ring.JbZj1[0].ZJ == 0)
                {
                    string msg = string.Format(EnumHelper.GetDescription(UtilityBeam.CalcType.GJ), Remark);
                    VerClass.CurrentSelection.AddWarning(msg, LogType.Warning);
                    base.UpdateChain();
                    return;
                }
                int bLen_left = 0;
                int bLen_right = 0;
                if (Parent != null)
                {
                    // The reach into a neighbour is its MaxLeftAnchor or MaxRightAnchor. For an
                    // outer-end neighbour it is capped by that neighbour's length minus its
                    // fabrication bend count, otherwise by half its length.
                    if (Parent.Parent == null)
                        bLen_left = Math.Min(((BarHolder)Parent).MaxLeftAnchor, Parent.Length - Owner.Settin.GetFabricationBendingCount(Parent.Length, BeamGangJinType.上部筋));
                    else
                        bLen_left = Math.Min(((BarHolder)Parent).MaxLeftAnchor, Parent.Length / 2);
                }
                if (Child != null)
                {
                    if (Child.Child == null)
                        bLen_right = Math.Min(((BarHolder)Child).MaxRightAnchor, Child.Length - Owner.Settin.GetFabricationBendingCount(Child.Length, BeamGangJinType.上部筋));
                    else
                    {
                        bLen_right = ((BarHolder)Child).MaxRightAnchor;
                        // Int32.MinValue marks a missing right anchor; the reach then falls back
                        // to half the Child's length.
                        if (bLen_right == Int32.MinValue)
                            bLen_right = Child.Length / 2;
                        else
                            bLen_right = Math.Min(bLen_right, Child.Length / 2);
                    }
                }

                var jbM = new
                {
                    X = StartPoint.X + (Parent != null ? 0 : 50),
                    BHC = Owner.Settin.GetRebarBendingCount(Width, SectionHeight),
                    JianJu = Ring.JJ1,
                };
                int buCnt = Length;
                // The dense zone length comes from GetJmqLen only for interior spans that have a
                // second spacing; otherwise it starts as the whole span.
                if (Ring.JJ2 > 0 && Parent != null && Child != null)
                    buCnt = Owner.Settin.GetJmqLen(Width, SectionHeight, Length);// 加密
                bool isFHZ = GeometryHelpers.Setup.GJ_DingCengLL && ((Owner.BeamType == BeamType.LL || Owner.BeamType == BeamType.LLK) || ((Owner.BeamType == BeamType.KZL || Owner.BeamType == BeamType.ZHL) && GeometryHelpers.Setup.CY_KLTOLLK));
                int dz_len = Owner.Settin.GetGuJiDz_Len(SectionHeight);
                if (Ring.JJ2 > 0)
                {
                    // If the middle left after two dense zones is not longer than JJ2, the whole
                    // span becomes one dense zone. The clamp below keeps buCnt at or below Length.
                    if (!(Length - buCnt * 2 > Ring.JJ2))
                    {
                        buCnt = Length + (isFHZ ? bLen_right : 0);
                    }
                }
                if (buCnt > Length)
                {
                    buCnt = Length;
                }

                BeamRing = new BeamRingJin();
                BeamRing.PeakLeft = new[] { jbM.X, bLen_left };
                BeamRing.PeakRight = new[] { jbM.X + Length, bLen_right };


                var jb2D = jbM.X;
                var jbLen = buCnt;
                int jakLen = bLen_left;
                int jcrLen = bLen_right;

                // At an outer end the first zone and PeakRight lose 50, matching the 50 offset of
                // jbM.X when there is no Parent.
                if (Child == null || Parent == null)
                {
                    jbLen -= 50;
                    BeamRing.PeakRight[0] -= 50;
                }

                var DLBG1 = Ring.JbZj1[0];
                int[] mileliangJM = null;
                bool isMiLeGarvoria = Owner.Settin.IsMiLeGarvoria && Section.Height2 == 0;
                int jmH = 0;

                // The lambda captures the locals, so each reassignment of jbLen, jbM or DLBG1
                // before a call changes what that call receives. mileliangJM and jmH keep the
                // outputs of the latest call.
                Action<int> jbFunc = zhi =>
                  {
                      Compute_JiaoJin(BeamRing, jb2D, jbLen, jbM.JianJu, jakLen, jcrLen, zhi, jbM.BHC, DLBG1, dz_len, out mileliangJM, isMiLeGarvoria, out jmH);
                  };
                // In the isFHZ case the first zone starts bLen_left earlier and grows by it. It
                // also takes bLen_right when there is no second spacing or the middle is shorter
                // than JJ2.
                if (isFHZ)
                {
                    jb2D = jb2D - bLen_left;
                    jbLen = jbLen + bLen_left;
                    if (Ring.JJ2 == 0 || (Ring.JJ2 > 0 && (Length - buCnt * 2) < Ring.JJ2))
                        jbLen = jbLen + bLen_right;
                }
                jbFunc(Ring.Zhi);

                // The middle zone is the span minus both dense zones. For example, 6000 − 2 × 900
                // = 4200; with JJ2 200 it uses spacing JJ2 and the second diameter entry.
                jbLen = Length - buCnt * 2;
                if (jbLen > Ring.JJ1)// 可以加密多道
                {
                    if (Ring.JJ2 > 0 && jbLen > Ring.JJ2)
                    {
                        jbM = new
                        {
                            X = jbM.X,
                            BHC = jbM.BHC,
                            JianJu = Ring.JJ2,
                        };
                        if (Ring.JbZj1.IsTwoType)
                            DLBG1 = Ring.JbZj1[1];
                        else if (Ring.JbZj2 != StringResources.StringTable.GetString2(85990))
                            DLBG1 = Ring.JbZj2[0];
                    }
                    jbFunc(Ring.Zhi2 > 0 ? Ring.Zhi2 : Ring.Zhi);
                }

                // The last call restores the first spacing and diameter for the closing dense
                // zone.
                jbLen = buCnt + (isFHZ ? bLen_right : 0);
                jbM = new
                {
                    X = jbM.X,
                    BHC = jbM.BHC,
                    JianJu = Ring.JJ1,
                };
                DLBG1 = Ring.JbZj1[0];
                jbFunc(Ring.Zhi);
                // Passes index 2 of the final mileliangJM (or 0 when it is null) and the final
                // jmH.
                AddLagouLengths(BeamRing, mileliangJM == null ? 0 : mileliangJM[2], jmH);

                // A lagouGap of at least 50 adds two more zones of that length, one at the span
                // start and one ending at the span end. lagouGap fills the zhi slot, with zero
                // anchor reaches.
                if (lagouGap >= 50)
                {
                    Action jbFuncNoMile = () =>
                    {
                        Compute_JiaoJin(BeamRing, jb2D, jbLen, Ring.JJ1, 0, 0, lagouGap, jbM.BHC, DLBG1, Owner.Settin.GetGuJiDz_Len(SectionHeight), out _, false, out _);
                    };
                    jb2D = StartPoint.X;
                    jbLen = lagouGap;
                    jbFuncNoMile();
                    jb2D += (Length - jbLen);
                    jbFuncNoMile();
                }
                base.UpdateChain();
            }

            /// <summary>
            /// Sizes the connecting pieces over the side-bar rows. It returns early unless MidSpans
            /// holds at least one pair, BeamRing exists, and IsCalcLagou is on. lCnt is the number
            /// of rows.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            void AddLagouLengths(BeamRingJin bJin, int mileliangLen, int mileliangJM)
            {
                if (MidSpans == null || BeamRing == null || !(MidSpans.Count >= 2) || !Owner.Settin.IsCalcLagou())
                    return;
                int lCnt = MidSpans.Count / 2;
                var lgZj = Rachel;
                bJin.lagou_len = Owner.Settin.GetGuJiLaGou_Len(Width);
                bJin.Connector = lgZj.JZ;
                // For wide values each row's piece gets twice the rounded mileliangLen × xishu
                // added to the base length. With height 600, cover 25 and no thickness, bhLen is
                // 550, giving a row step of 183.33 for 2 rows.
                if (bJin.First.Value.IsWide())
                {
                    // 计算所有拉钩长度
                    var jmBHC = Owner.Settin.GetBendingCount(Width, SectionHeight);// 腰筋构造比较
                    int lianxuHeight = SectionHeight;
                    int yaoBHHouDu = Owner.Settin.WaistBarThickness;
                    double zcBanHD = yaoBHHouDu > 0 ? jmBHC[1] : 2 * jmBHC[1];
                    double bhLen = lianxuHeight - zcBanHD - yaoBHHouDu;
                    bhLen = bhLen / (lCnt + 1);
                    for (int index = 0; index < lCnt; index++)
                    {
                        double xishu = (index + 1) * bhLen / mileliangJM;
                        int wgHLen = GeometryHelpers.RoundToTenth(mileliangLen * xishu) * 2 + bJin.lagou_len;
                        // The last row overwrites lagou_len; the earlier rows are appended to
                        // lagou_lens, and all of them read the original base length.
                        if (index == lCnt - 1)
                            bJin.lagou_len = wgHLen;
                        else
                            bJin.lagou_lens.Add(wgHLen);
                    }
                }
                // With no Rachel diameter, the connector comes from Getlagou_jbzj and the spacing
                // is twice BeamRing.MaxSpacing, cast to ushort.
                if (lgZj.ZJ == 0)
                {
                    bJin.Connector = Owner.Settin.Getlagou_jbzj(SectionHeight, Width, Ring.JbZj1[0]);
                    int cmLen = BeamRing.MaxSpacing();
                    lgZj.JJ1 = (ushort)(cmLen * 2); ;
                }
                if (bJin.Connector.ZJ > 0)
                {
                    // The count uses integer division of Length − 100 by the spacing; 6000 with
                    // JJ1 400 gives 14.
                    bJin.lagou_num = (Length - 100) / lgZj.JJ1;
                    bJin.lagou_beishu = lCnt;
                }
            }
        }
    }
}
