/*
 * Small nested classes under BarHolder capture a frame index, anchor key, side types, flags or
 * limits, and expose predicates used to filter BeamBar, JBLayer, BarGroup and GangJinPoint
 * collections. BeamFrameBarCalc copies a beam object's section, stirrup, twist and haunch data in
 * LoadFrom and parses its span text into BeamLayerSet instances, logging a warning for each
 * non-empty set. ResetChain lays out the top layers before the base chain runs. BuildLayerPoints
 * creates straight haunch bars, and TryPlaceLayer and PlaceInSideBeam give a bar a slot in this
 * beam's top layers or in the child's left layers.
 */
using System;
using System.Collections.Generic;
using Etable;
using Grand;
namespace UtilityBeam
{
    /// <summary>
    /// 框架梁配筋计算
    /// </summary>
    public partial class FrameBeamCompute : BeamComputeBase
    {
        #region 构件内配筋数据
        /// <summary>
        /// 构件内配筋方案
        /// </summary>
        private partial class BarHolder : BeamLayoutBase
        {
            internal sealed partial class BeamCaptureContext
            {
                /// <summary>
                /// A bar matches only when its frame index equals Pai and its anchor equals
                /// CaptureJBLayer; both must hold.
                /// </summary>
                internal bool Matches(BeamBar F) => F.FrameIndex == Pai && F.Anchor == CaptureJBLayer;
            }

            /// <summary>
            /// The caller fills the public fields before any predicate runs; each predicate reads
            /// only the fields it needs.
            /// </summary>
            internal sealed class KeyMatcher
            {
                public int Position;
                public Grand.JB_ZJ Key;
                public BeamSide sType;
                public BeamSide eType;

                internal bool MatchesPathKey(BeamBar F) => F.FrameIndex == Position && F.Anchor == Key;

                internal bool MatchesLayerKey(JBLayer F) => F.Key.Pair == Key;

                /// <summary>
                /// Besides the two side checks, only bars whose LeftIndex is 0 match.
                /// </summary>
                internal bool MatchesEndTypes(BeamBar F) => F.LeftIndex == 0 && F.RightSide == sType && F.EndLayer == eType;
            }

            internal sealed class PaiFlag
            {
                public bool IsPai;
            }

            /// <summary>
            /// Flag is a separate object, so one PaiFlag can be shared by several states; each
            /// predicate dereferences it, so it must be set first.
            /// </summary>
            internal sealed class LayerLoopState
            {
                public int Pai2;
                public PaiFlag Flag;

                internal bool MatchesPai(BeamBar F)
                {
                    // With IsPai false every bar passes, so the filter is switched off rather than
                    // rejecting everything.
                    if (Flag.IsPai) return F.FrameIndex == Pai2; else return true;
                }

                internal bool MatchesPaiOnTag(BarGroup F)
                {
                    // Same switchable test as MatchesPai, applied to the group's Index instead of
                    // a bar's frame index.
                    if (Flag.IsPai) return F.Index == Pai2; else return true;
                }

                internal bool MatchesPaiOnLayer(BeamBar F)
                {
                    if (Flag.IsPai) return F.FrameIndex == Pai2; else return true;
                }
            }

            internal sealed class HookAnchor
            {
                public int XLimit;

                /// <summary>
                /// The limit is inclusive: a point exactly at XLimit matches.
                /// </summary>
                internal bool IsWithinXLimit(GangJinPoint F) => F.X <= XLimit;
            }

            internal sealed class PointHolder
            {
                public GangJinPoint FFPoint;
                public Action<BeamBar> UpdateAction;

                /// <summary>
                /// The delegate is created on the first call and cached, so later calls reuse the
                /// same instance.
                /// </summary>
                internal void UpdateAll(BarGroup F) => F.ForEach(UpdateAction ?? (UpdateAction = new Action<BeamBar>(UpdateFlag)));

                internal void UpdateFlag(BeamBar FF)
                {
                    // True only when the bar's first point lies strictly left of FFPoint; the bar
                    // needs at least one point.
                    FF.IsClosed2 = FF.Points[0].X < FFPoint.X;
                }
            }

            internal sealed class LayerCountFilter
            {
                public Grand.JB_ZJ Key;
                public int pNum;
                public List<BeamBar> data;

                internal bool MatchesKeyAndCount(BeamBar F) => F.Anchor == Key && F.IsInRange(pNum);

                /// <summary>
                /// Removes one matching entry from data, which must be assigned before use.
                /// </summary>
                internal void RemoveItem(BeamBar F) => data.Remove(F);
            }

            internal sealed class KeyFilter
            {
                public Grand.JB_ZJ Key;

                internal bool MatchesKey(BeamBar F) => F.Anchor == Key;
            }

            internal sealed class MinLineContext
            {
                public int sTag;

                /// <summary>
                /// Compares the parent node's Level, so every bar tested needs a ParentNode.
                /// </summary>
                internal bool MatchesTag(BeamBar F) => F.ParentNode.Level == sTag;
            }

            internal sealed class EndTagFilter
            {
                public int eTag;

                internal bool MatchesTag(BeamBar F) => F.ParentNode.Level == eTag;
            }
        }
        #endregion

        #region 框梁构件数据集
        /// <summary>
        /// 框梁构件数据集
        /// </summary>
        private partial class BeamFrameBarCalc : BeamLayoutBase
        {
            #region 字段
            /// <summary>
            /// 梁的高度
            /// </summary>
            public int SectionHeight;
            /// <summary>
            /// 梁起点的Z坐标
            /// </summary>
            public int BaseZ;
            public Grand.BeamRachel Rachel;
            /// <summary>
            /// 箍筋参数
            /// </summary>
            public GuJinData Ring;
            /// <summary>
            /// 扭筋参数
            /// </summary>
            public Grand.BeamTwist BeamTwist;
            /// <summary>
            /// 梁的截面尺寸参数
            /// </summary>
            public Grand.BeamSize Section;
            /// <summary>
            /// 加腋截面参数
            /// </summary>
            public Grand.BeamYeSize SizeTemplate;
            /// <summary>
            /// 端部加腋参数
            /// </summary>
            public MarkedText TopDiagonal;
            /// <summary>
            /// 侧面加腋参数
            /// </summary>
            public MarkedText BottomDiagonal;
            /// <summary>
            /// 计算纵筋配筋
            /// </summary>
            public BeamLayerSet TopLayers;
            /// <summary>
            /// 下层纵筋
            /// </summary>
            public BeamLayerSet BottomLayers;
            /// <summary>
            /// 端部构造筋配筋
            /// </summary>
            public BeamLayerSet LeftSupportLayers;
            /// <summary>
            /// 侧面构造筋配筋
            /// </summary>
            public BeamLayerSet BottomDiagonalLayers;
            /// <summary>
            /// 上层钢筋缓存集
            /// </summary>
            public List<BeamBar> PendingBeams;
            public List<BeamBar> MidSpans;
            public List<BeamBar> BottomBars;
            public XieLaEntity ExtraEntity;
            public BeamRingJin BeamRing;
            /// <summary>
            /// Set only on the first BuildLayerPoints call that reaches it while still zero, from
            /// the bar length Xb minus Xa.
            /// </summary>
            private int lagouGap;
            /// <summary>
            /// Overwritten by every BuildLayerPoints call that gets past the rectangle check; it
            /// reduces the haunch height used for bar ends.
            /// </summary>
            private int extraHeight;
            #endregion

            #region 实现抽象方法

            /// <summary>
            /// 应该在这个阶段继续操作配筋要素
            /// </summary>
            protected override void LoadFrom(IBeamObj a)
            {
                // The base load runs first; Owner and Remark, read below, are not set in this
                // method.
                base.LoadFrom(a);
                var text = a.GetText(BeamText.跨上中);
                // The extracted result replaces the raw text, and only a non-blank result creates
                // TopLayers.
                text = BeamFocus.Extract(ref text, true);
                // SectionHeight comes from Height1 of the section, while Section keeps the whole
                // size.
                this.SectionHeight = a.JieMian.Height1;
                this.BaseZ = a.StartPoint.Z;
                this.Section = a.JieMian;
                this.Rachel = a.Rachel;
                this.Ring = a.Ring;
                this.BeamTwist = a.Twist;
                this.TopDiagonal = a.Alignment;
                this.BottomDiagonal = a.ZheXian;

                // Blank text leaves TopLayers null, which ResetChain, TryPlaceLayer and the
                // warnings all check for.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    this.TopLayers = new BeamLayerSet(text, false);
                    // With IsCalcJCL on, the top layers are reversed immediately after parsing,
                    // before anything reads them.
                    if (this.Owner.Settin.IsCalcJCL) this.TopLayers.Reversal();
                }

                text = a.GetText(BeamText.跨下中);
                if (!string.IsNullOrWhiteSpace(text)) this.BottomLayers = new BeamLayerSet(text, true);

                text = a.GetText(BeamText.加腋截面);

                // With no size found, SizeTemplate keeps its existing value.
                var size = BeamYeSize.Extract(ref text, true);
                if (size.HasValue) this.SizeTemplate = size.Value;

                // Both branches log the same two warnings; only the order differs, top first when
                // IsCalcJCL is on and bottom first otherwise.
                if (this.Owner.Settin.IsCalcJCL)
                {//左右对调
                    if (this.TopLayers != null && this.TopLayers.AllSteel != "") VerClass.CurrentSelection.AddWarning($"{this.Remark}计算配筋要素 {this.TopLayers.AllSteel}", LogType.Warning);
                    if (this.BottomLayers != null && this.BottomLayers.AllSteel != "") VerClass.CurrentSelection.AddWarning($"{this.Remark}计算配筋要素 {this.BottomLayers.AllSteel}", LogType.Warning);
                }
                else
                {
                    if (this.BottomLayers != null && this.BottomLayers.AllSteel != "") VerClass.CurrentSelection.AddWarning($"{this.Remark}计算配筋要素 {this.BottomLayers.AllSteel}", LogType.Warning);
                    if (this.TopLayers != null && this.TopLayers.AllSteel != "") VerClass.CurrentSelection.AddWarning($"{this.Remark}计算配筋要素 {this.TopLayers.AllSteel}", LogType.Warning);
                }
                // Only roof beam types parse the two haunch texts; for other types
                // LeftSupportLayers and BottomDiagonalLayers are left unchanged.
                if (VerClass.IsRoofBeamType(this.Owner.BeamType))
                {//端部构造
                    if (!string.IsNullOrEmpty(this.TopDiagonal.Content))
                    {
                        this.LeftSupportLayers = new BeamLayerSet(this.TopDiagonal.Content, true);
                    }
                    if (!string.IsNullOrEmpty(this.BottomDiagonal.Content))
                    {
                        this.BottomDiagonalLayers = new BeamLayerSet(this.BottomDiagonal.Content, true);
                    }
                }
            }


            #endregion

            #region 过程方法



            /// <summary>
            /// 把当前框架梁的纵筋配筋数据绑定给框梁集合的对应钢筋
            /// </summary>
            public override void ResetChain()
            {
                if (this.TopLayers != null) LayoutLayers(this.TopLayers, this.Width, this.SectionHeight, this.StartPoint);
                base.ResetChain();
            }

            /// <summary>
            /// 构造支座加腋钢筋
            /// </summary>
            private List<BeamBar> BuildLayerPoints(BeamLayerSet bai, bool isBegin)
            {
                // Missing or empty input gives null, while a rectangular haunch gives an empty
                // list, so callers can tell no data from no bars.
                if (bai == null || bai.Count == 0 || bai[0].Count == 0)  return null;
                var YeSize = this.SizeTemplate;
                var jins = new List<BeamBar>();
                if (YeSize.Type == BeamYeType.矩形) return jins;

                // BHC[0] serves as the cover across the width and along the slope, and BHC[1] as
                // the offset that reduces the height.
                var BHC = this.Owner.Settin.GetBendingCount(this.Width, this.SectionHeight);

                // At the start the bar runs from this beam's start X over the haunch width; at the
                // end it runs over the haunch width ending at the child's start X.
                var Xa = (isBegin ? this.StartPoint.X : this.Child.StartPoint.X - YeSize.Width);
                var Xb = (isBegin ? this.StartPoint.X + YeSize.Width : this.Child.StartPoint.X);
                var stype = isBegin ? BeamSide.左 : BeamSide.右;
                var JBZJ = (bai[0][0].Key.Pair);
                var Ya = this.StartPoint.Y - this.Width * 0.5;
                var Yb = this.StartPoint.Y + this.Width * 0.5;
                // The cast avoids integer division. Example: height 300 and width 600 give H 0.5,
                // rad1 about 0.4636 and rad2 about 1.1071; with BHC[0] 25, jYa is 25/0.4472, about
                // 55.9 before rounding.
                var H = (double)YeSize.Height / YeSize.Width;
                var rad1 = Math.Atan(H);
                // The constant is close to π/2, so rad2 is the complement of the slope angle.
                var rad2 = 1.570796335 - rad1;
                var jYa = BeamSettings.GeometryHelpers.RoundToTenth(Math.Abs(BHC[0] / Math.Sin(rad1)));
                this.extraHeight = BeamSettings.GeometryHelpers.RoundToTenth(Math.Abs(BHC[1] / Math.Sin(rad2)));

                // Shortens the bar by jYa at its support end: Xb moves left at the start and Xa
                // moves right at the end.
                if (isBegin) Xb -= jYa; else Xa += jYa;
                if (lagouGap == 0) lagouGap = Xb - Xa;

                // The divisor is at least 1, so a single bar does not divide by zero and sits at
                // Ya plus the cover. With 4 bars, n is 3 gaps across the width minus both covers.
                int n = bai[0].Count - 1 == 0 ? 1 : bai[0].Count - 1;
                var boHeight = YeSize.Height - this.extraHeight;
                // The support end is boHeight below StartPoint.Z and the span end sits at
                // StartPoint.Z, so each bar slopes toward its support.
                var Za = this.StartPoint.Z - (isBegin ? boHeight : 0);
                var Zb = this.StartPoint.Z - (isBegin ? 0 : boHeight);
                var yspc = ((this.Width - BHC[0] * 2) / n);
                for (int i = 0; i < bai[0].Count; i++)
                {
                    var jin = new BeamBar(JBZJ, 8, this, stype, this, stype);
                    //为直线钢筋绑定
                    var py = Ya + BHC[0] + yspc * i;
                    jin.AddUniquePoint(new GangJinPoint(Xa, py, Za));
                    jin.AddUniquePoint(new GangJinPoint(Xb, py, Zb));
                    // Extra keeps the slope angle for later use.
                    jin.Extra = rad1;
                    jins.Add(jin);
                }
                return jins;
            }
            /// <summary>
            /// 为当前钢筋添加对应绘图梁的配筋数据
            /// </summary>
            protected void TryPlaceLayer(BeamBar abc, bool uLayer, bool isjin)
            {
                // Without top layers the method skips straight to side placement, but only for
                // non-jin bars.
                if (this.TopLayers != null && this.TopLayers.Count > 0)
                {
                    var LI = this.TopLayers.FindLayer(abc.FrameIndex);
                    // These early returns also skip PlaceInSideBeam, so a bar without a layer or a
                    // free slot is never placed on the side.
                    if (LI == null) return;
                    var rx = LI.TakeSlot(abc.LeftIndex, abc.Anchor);
                    if (rx == -1) return;
                    abc.EndFlag = LI[rx].Key.Tier;
                    // ChildNode points to this beam only when both flags are false.
                    if (!uLayer && !isjin) abc.ChildNode = this;
                    // Non-jin bars take the middle end layer and are queued in PendingBeams; jin
                    // bars only get a side, left on RightSide when uLayer and otherwise right on
                    // EndLayer.
                    if (!isjin)
                    {
                        abc.EndLayer = BeamSide.中;
                            this.PendingBeams.Add(abc);
                    }
                    else
                    {
                        if (uLayer) abc.RightSide = BeamSide.左; else abc.EndLayer = BeamSide.右;
                    }
                }
                if (!isjin) this.PlaceInSideBeam(abc);
            }

            /// <summary>
            /// 为当前钢筋添加对应绘图梁的侧面钢筋数据
            /// </summary>
            protected void PlaceInSideBeam(BeamBar abc)
            {
                if (this.Child != null)
                {
                    // The cast through object throws InvalidCastException when Child is not a
                    // BarHolder.
                    var frame = (FrameBeamCompute.BarHolder)(object)Child;
                    if (frame.LeftLayers == null || frame.LeftLayers.Count == 0) return;
                    var LI = frame.LeftLayers.FindLayer(abc.FrameIndex);
                    if (LI == null) return;
                    // TakeSlot returns -1 when no slot is free; otherwise the index reads that
                    // entry's tier.
                    var rx = LI.TakeSlot(abc.LeftIndex, abc.Anchor);
                    if (rx == -1) return;
                    abc.EndFlag = LI[rx].Key.Tier;
                    abc.ChildNode = frame;
                    abc.EndLayer = BeamSide.右;
                    // The bar is queued on the child's LeftBars with its end on the right, so it
                    // belongs to the next beam's left layers.
                    frame.LeftBars.Add(abc);
                }
            }
            #endregion
        }
        #endregion

    }

}
