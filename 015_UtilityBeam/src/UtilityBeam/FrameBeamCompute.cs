/*
 * Builds a chain of span layouts from a beam object and each object reached through RightObj, then
 * drives that chain through its calculation phases, merges overlapping lap-splice ranges and works
 * out splice positions for a bar. BarHolder sits between two neighbouring spans and reads the
 * support reinforcement text into layer sets. It lays those sets out against the Parent and Child
 * span geometry, and on commit hands grouped bars either to itself or to the neighbour span, by
 * the group's side. StartCalc picks which chain phases run from CalcType, IsReCalc and IsCalcJCL,
 * and CalcJieTou rewrites CalcType from its Data array, so a later StartCalc sees that value.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UtilityBeam;
namespace UtilityBeam
{
    public partial class FrameBeamCompute : BeamComputeBase
    {
        /// <summary>
        /// Where a bar end or a bar group lies: 0 in its own layout (YpFair), 1 on the top side,
        /// 2 on the bottom side. The names were renamed apart across the pieces of this class; the
        /// aliases below are the same three values as their call sites pair them
        /// (e.g. F.RightSide == 0 &amp;&amp; F.EndLayer == 通长或左支座U形钢筋 is "zero and kind two").
        /// </summary>
        internal enum BeamSide : byte
        {
            /// <summary>
            /// Because the aliases share values, a comparison with 中 also matches YpFair and 中部筋1,
            /// and no switch can tell these names apart.
            /// </summary>
            YpFair = 0, 中 = 0, 中部筋1 = 0,
            TopAll = 1, 上 = 1, 上部筋1 = 1, Left = 1, 左 = 1, EE4YTPuSeN = 1,
            /// <summary>
            /// 通长或左支座U形钢筋 shares value 2 with 下 and Right, so every test for 下 in CommitChain
            /// matches it as well.
            /// </summary>
            ButtomAll = 2, 下 = 2, 下部筋1 = 2, Right = 2, 右 = 2, MC4YmftEW7 = 2, 通长或左支座U形钢筋 = 2
        }

        private partial class BarHolder : FrameBeamCompute.BeamLayoutBase
        {
            /// <summary>
            /// Parsed from the 支座左侧 text and laid out against the Parent span; it stays null when
            /// that text is blank.
            /// </summary>
            public BeamLayerSet LeftLayers;

            /// <summary>
            /// Parsed from the 支座右侧 text and laid out against the Child span; CommitChain walks one
            /// layer index per entry of this set.
            /// </summary>
            public BeamLayerSet EndLayers;

            /// <summary>
            /// CommitChain filters these by FrameIndex, taking one index per LeftLayers layer, and
            /// groups the result with BarGroup.FromBars.
            /// </summary>
            public List<FrameBeamCompute.BeamBar> LeftBars;

            /// <summary>
            /// Filtered by FrameIndex, one index per EndLayers layer, in CommitChain; it must be
            /// non-null whenever EndLayers has layers.
            /// </summary>
            public List<FrameBeamCompute.BeamBar> RightBars;

            /// <summary>
            /// Read from the 支座左侧加腋 text in LoadFrom; unlike LeftLayers it gets no warning check
            /// and is never reversed.
            /// </summary>
            public BeamLayerSet BottomStartLayers;

            public BeamLayerSet BottomEndLayers;

            public List<FrameBeamCompute.BeamBar> HaunchStartLines;

            public List<FrameBeamCompute.BeamBar> HaunchEndLines;

            /// <summary>
            /// Set by ResetChain from IsDislocation when both neighbours exist, and forced to true
            /// at either end of the chain.
            /// </summary>
            private bool alreadyMatched;

            public int MaxRightAnchor;

            public int MaxLeftAnchor;

            /// <summary>
            /// True only when the loaded object's IsProp equals 2.
            /// </summary>
            private bool supportFlag;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override LayerKey TransformBeam(LayerKey key, int layerIndex, bool isLeft)
            {
                BeamLayerSet beamLayerSet = (isLeft ? LeftLayers : EndLayers);
                if (layerIndex >= beamLayerSet.Count)
                {
                    return key;
                }
                LayerKey jBT = beamLayerSet[layerIndex].MinZJ().Key;
                if (jBT.SectionId < key.SectionId)
                {
                    return jBT;
                }
                return key;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected bool GetSupportFlag()
            {
                return supportFlag;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void SetSupportFlag(bool value)
            {
                supportFlag = value;
            }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void LoadFrom(IBeamObj obj)
            {
                // The base load runs first, so Remark and Owner, which the warnings and the
                // IsCalcJCL checks below use, come from the base state.
                base.LoadFrom(obj);
                SetSupportFlag(obj.IsProp == 2);
                string textWithoutCache = obj.GetText(BeamText.支座左侧);
                string textWithoutCache2 = obj.GetText(BeamText.支座右侧);
                if (!string.IsNullOrWhiteSpace(textWithoutCache))
                {
                    LeftLayers = new BeamLayerSet(textWithoutCache, false);
                    // A non-empty AllSteel is appended to a warning prefixed by Remark; the set is
                    // still kept.
                    if (LeftLayers.AllSteel != "")
                    {
                        VerClass.CurrentSelection.AddWarning(Remark + StringResources.StringTable.GetString2(85916) + LeftLayers.AllSteel, LogType.Warning);
                    }
                    // In IsCalcJCL mode both support sets are reversed, matching ResetChain, which
                    // in that mode measures neighbour positions lowered by their section height.
                    if (Owner.Settin.IsCalcJCL)
                    {
                        LeftLayers.Reversal();
                    }
                }
                if (!string.IsNullOrWhiteSpace(textWithoutCache2))
                {
                    EndLayers = new BeamLayerSet(textWithoutCache2, false);
                    if (EndLayers.AllSteel != "")
                    {
                        VerClass.CurrentSelection.AddWarning(Remark + StringResources.StringTable.GetString2(85924) + EndLayers.AllSteel, LogType.Warning);
                    }
                    if (Owner.Settin.IsCalcJCL)
                    {
                        EndLayers.Reversal();
                    }
                }
                // The haunch texts are only parsed; blank text leaves the previous value of each
                // haunch set in place.
                string textWithoutCache3 = obj.GetText(BeamText.支座左侧加腋);
                string textWithoutCache4 = obj.GetText(BeamText.支座右侧加腋);
                if (!string.IsNullOrWhiteSpace(textWithoutCache3))
                {
                    BottomStartLayers = new BeamLayerSet(textWithoutCache3, false);
                }
                if (!string.IsNullOrWhiteSpace(textWithoutCache4))
                {
                    BottomEndLayers = new BeamLayerSet(textWithoutCache4, false);
                }
            }
            
            /// <summary>
            /// Gives the x coordinate where bars over the left support reach. With no Parent it is
            /// this span's start. When the Parent is the first span, it is the Parent's start.
            /// Otherwise it is this start minus the anchorage from ComputeLeftFaceBar: a start of
            /// 6000 with 600 anchorage gives 5400. level is forced to 0 when the Parent's owner is
            /// of type 梁.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int LeftEdgeOffset(int level, LayerKey key)
            {
                if (Parent == null)
                {
                    return StartPoint.X;
                }
                if (Parent.Parent == null)
                {
                    return Parent.StartPoint.X;
                }
                if (Parent.Owner.BeamType == Grand.BeamType.梁)
                {
                    level = 0;
                }
                return StartPoint.X - ComputeLeftFaceBar(level, key);
            }
            
            /// <summary>
            /// Mirrors LeftEdgeOffset on the right. With no Child it is this span's end (start plus
            /// Length). When the Child is the last span, it is the Child's end. Otherwise it is the
            /// Child's start plus ComputeRightFaceBar.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int RightEdgeOffset(int level, LayerKey key)
            {
                if (Child == null)
                {
                    return StartPoint.X + Length;
                }
                if (Child.Child == null)
                {
                    return Child.StartPoint.X + Child.Length;
                }
                if (Child.Owner.BeamType == Grand.BeamType.梁)
                {
                    level = 0;
                }
                return Child.StartPoint.X + ComputeRightFaceBar(level, key);
            }
            
            /// <summary>
            /// Casts Parent to BeamFrameBarCalc, so Parent must be non-null and of that type. For a
            /// 框架转换梁 owner with no Child and MJ_ZhiZuoYanShen set, the result is a fifth of the
            /// Parent length by integer division: 7501 gives 1500. Every other path passes
            /// GetMianJin the larger of the Parent and Child lengths, using the Parent length when
            /// there is no Child. With 6000 and 8000 that is 8000, together with the Parent's width
            /// and section height.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int ComputeLeftFaceBar(int level, LayerKey key)
            {
                BeamFrameBarCalc beamFrameBarCalc = (BeamFrameBarCalc)Parent;
                int num = beamFrameBarCalc.Length;
                if (Child == null && Owner.BeamType == Grand.BeamType.框架转换梁)
                {
                    bool mJ_ZhiZuoYanShen = BeamSettings.GeometryHelpers.Setup.MJ_ZhiZuoYanShen;
                    if (mJ_ZhiZuoYanShen)
                    {
                        return num / 5;
                    }
                    // Child is null on this path, so num2 equals num and num3 is the Parent
                    // length.
                    int num2 = ((Child == null) ? num : Child.Length);
                    int num3 = Math.Max(num, num2);
                    return Owner.Settin.GetMianJin(level, beamFrameBarCalc.Width, beamFrameBarCalc.SectionHeight, key, num3, num, key.Pair, Owner.Settin.IsCalcJCL);
                }
                int num4 = ((Child == null) ? num : Child.Length);
                int num5 = Math.Max(num, num4);
                return Owner.Settin.GetMianJin(level, beamFrameBarCalc.Width, beamFrameBarCalc.SectionHeight, key, num5, num, key.Pair, Owner.Settin.IsCalcJCL);
            }
            
            /// <summary>
            /// Mirrors ComputeLeftFaceBar with Child and Parent swapped: the Child's width, height
            /// and length feed GetMianJin, and the one-fifth rule applies when there is no Parent.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int ComputeRightFaceBar(int level, LayerKey key)
            {
                BeamFrameBarCalc beamFrameBarCalc = (BeamFrameBarCalc)Child;
                int num = beamFrameBarCalc.Length;
                if (Parent == null && Owner.BeamType == Grand.BeamType.框架转换梁)
                {
                    bool mJ_ZhiZuoYanShen = BeamSettings.GeometryHelpers.Setup.MJ_ZhiZuoYanShen;
                    if (mJ_ZhiZuoYanShen)
                    {
                        return num / 5;
                    }
                    int num2 = ((Parent == null) ? num : Parent.Length);
                    int num3 = Math.Max(num2, num);
                    return Owner.Settin.GetMianJin(level, beamFrameBarCalc.Width, beamFrameBarCalc.SectionHeight, key, num3, num, key.Pair, Owner.Settin.IsCalcJCL);
                }
                int num4 = ((Parent == null) ? num : Parent.Length);
                int num5 = Math.Max(num4, num);
                return Owner.Settin.GetMianJin(level, beamFrameBarCalc.Width, beamFrameBarCalc.SectionHeight, key, num5, num, key.Pair, Owner.Settin.IsCalcJCL);
            }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void ClearChain()
            {
                // Null layer sets are skipped; usage on the existing sets is reset before the base
                // chain is cleared.
                if (LeftLayers != null)
                {
                    LeftLayers.ResetUsage();
                }
                if (EndLayers != null)
                {
                    EndLayers.ResetUsage();
                }
                base.ClearChain();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void ResetChain()
            {
                // Only a span with a neighbour on each side is tested for dislocation. The last
                // argument is the distance from this span's start to the Child's start.
                if (Parent != null && Child != null)
                {
                    // In IsCalcJCL mode both reference points are lowered along the Z axis by
                    // their span's section height before comparison.
                    if (Owner.Settin.IsCalcJCL)
                    {
                        BeamFrameBarCalc beamFrameBarCalc = (BeamFrameBarCalc)Parent;
                        BeamFrameBarCalc beamFrameBarCalc2 = (BeamFrameBarCalc)Child;
                        alreadyMatched = Owner.Settin.IsDislocation(Parent.StartPoint - Vector3d.ZAxis * beamFrameBarCalc.SectionHeight, Child.StartPoint - Vector3d.ZAxis * beamFrameBarCalc2.SectionHeight, Parent.Width, Child.Width, Child.StartPoint.X - StartPoint.X);
                    }
                    else
                    {
                        alreadyMatched = Owner.Settin.IsDislocation(Parent.StartPoint, Child.StartPoint, Parent.Width, Child.Width, Child.StartPoint.X - StartPoint.X);
                    }
                }
                else
                {
                    alreadyMatched = true;
                }
                // Support layers are placed using the geometry of the span they belong to: left
                // layers use the Parent, right layers use the Child. The base reset runs only
                // after this.
                if (LeftLayers != null && LeftLayers.Count > 0)
                {
                    BeamFrameBarCalc beamFrameBarCalc3 = (BeamFrameBarCalc)Parent;
                    LayoutLayers(LeftLayers, beamFrameBarCalc3.Width, beamFrameBarCalc3.SectionHeight, beamFrameBarCalc3.StartPoint);
                }
                if (EndLayers != null && EndLayers.Count > 0)
                {
                    BeamFrameBarCalc beamFrameBarCalc4 = (BeamFrameBarCalc)Child;
                    LayoutLayers(EndLayers, beamFrameBarCalc4.Width, beamFrameBarCalc4.SectionHeight, beamFrameBarCalc4.StartPoint);
                }
                base.ResetChain();
            }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void SetSupportLayers(string text, bool isLeft)
            {
                // Trailing slashes are removed before parsing, so "a/b//" is read as "a/b".
                text = text.TrimEnd('/');
                BeamLayerSet beamLayerSet = new BeamLayerSet(text, false);
                // The new set replaces the current one only when the matching neighbour exists;
                // otherwise the parsed set is dropped. It gets no AllSteel warning and no
                // reversal, unlike LoadFrom.
                if (isLeft && Parent != null)
                {
                    LeftLayers = beamLayerSet;
                    BeamFrameBarCalc beamFrameBarCalc = (BeamFrameBarCalc)Parent;
                    LayoutLayers(LeftLayers, beamFrameBarCalc.Width, beamFrameBarCalc.SectionHeight, beamFrameBarCalc.StartPoint);
                }
                else if (!isLeft && Child != null)
                {
                    EndLayers = beamLayerSet;
                    BeamFrameBarCalc beamFrameBarCalc2 = (BeamFrameBarCalc)Child;
                    LayoutLayers(EndLayers, beamFrameBarCalc2.Width, beamFrameBarCalc2.SectionHeight, beamFrameBarCalc2.StartPoint);
                }
            }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void CommitChain()
            {
                // A null EndLayers yields zero iterations, so RightBars is not read.
                int num = EndLayers?.Count ?? 0;
                for (int i = 0; i < num; i++)
                {
                    // ToList runs right away inside the iteration, so the lambda sees the current
                    // i. A null result from FromBars skips that layer.
                    List<FrameBeamCompute.BarGroup> list = FrameBeamCompute.BarGroup.FromBars(RightBars.Where((FrameBeamCompute.BeamBar bar) => bar.FrameIndex == i).ToList());
                    if (list != null)
                    {
                        for (int j = 0; j < list.Count; j++)
                        {
                            // Right-side groups on the top side are committed here with 下 and
                            // false, middle groups go to the Child span, and bottom groups are
                            // committed here with 上 and true.
                            if (list[j].RightSide == FrameBeamCompute.BeamSide.上)
                            {
                                CommitChain(list[j], FrameBeamCompute.BeamSide.下, false);
                            }
                            if (list[j].RightSide == FrameBeamCompute.BeamSide.中)
                            {
                                Child.CommitChain(list[j], FrameBeamCompute.BeamSide.中, false);
                            }
                            if (list[j].RightSide == FrameBeamCompute.BeamSide.下)
                            {
                                CommitChain(list[j], FrameBeamCompute.BeamSide.上, true);
                            }
                        }
                    }
                }
                num = LeftLayers?.Count ?? 0;
                for (int k = 0; k < num; k++)
                {
                    List<FrameBeamCompute.BarGroup> list2 = FrameBeamCompute.BarGroup.FromBars(LeftBars.Where((FrameBeamCompute.BeamBar bar) => bar.FrameIndex == k).ToList());
                    if (list2 == null)
                    {
                        continue;
                    }
                    for (int l = 0; l < list2.Count; l++)
                    {
                        // On the left, top and bottom groups are both committed here with 上 and
                        // true, while middle groups are handed to the Parent span.
                        if (list2[l].RightSide == FrameBeamCompute.BeamSide.上)
                        {
                            CommitChain(list2[l], FrameBeamCompute.BeamSide.上, true);
                        }
                        if (list2[l].RightSide == FrameBeamCompute.BeamSide.中)
                        {
                            Parent.CommitChain(list2[l], FrameBeamCompute.BeamSide.中, false);
                        }
                        if (list2[l].RightSide == FrameBeamCompute.BeamSide.下)
                        {
                            CommitChain(list2[l], FrameBeamCompute.BeamSide.上, true);
                        }
                    }
                }
                // The base commit runs only when at least two spans follow this one.
                if (Child != null && Child.Child != null)
                {
                    base.CommitChain();
                }
            }
        }
        /// <summary>
        /// The first span of the chain; every phase call below starts here and reaches the other
        /// spans through the chain.
        /// </summary>
        private FrameBeamCompute.BeamLayoutBase headSpan;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FrameBeamCompute(IBeamConfigure settin, BeamGangJinType calcType, Grand.BeamType BType, IBeamObj obj)
            : base(settin, obj, BType, calcType)
        {
            // The first span is created with no predecessor. Each object reached through RightObj
            // is then created with the previous span, so chain order follows RightObj order until
            // it returns null.
            IBeamObj startObj = StartObj;
            FrameBeamCompute.BeamLayoutBase span = FrameBeamCompute.BeamLayoutBase.Create(this, null, startObj);
            headSpan = span;
            for (startObj = startObj.RightObj; startObj != null; startObj = startObj.RightObj)
            {
                span = FrameBeamCompute.BeamLayoutBase.Create(this, span, startObj);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartCalc(Action<LayerKey, BeamGangJinType, int, HookModel[], List<double[]>> Func, Action<XieLaEntity> Func1, bool IsReCalc = false)
        {
            // IsCalcJCL swaps which of 上部筋 and 下部筋 triggers the first and the third phase group on
            // a recalculation.
            bool flag = Settin.IsCalcJCL;
            // ResetChain runs on every call, whatever CalcType is.
            headSpan.ResetChain();
            // The first group runs for 未知, or on a recalculation for 箍筋 or for the bar type chosen
            // by IsCalcJCL (上部筋 normally, 下部筋 in JCL mode). The order Refresh, Clear, Commit,
            // Build, Sort, Validate is kept as written.
            if (base.CalcType == BeamGangJinType.未知 || (IsReCalc && !flag && base.CalcType == BeamGangJinType.上部筋) || (IsReCalc && flag && base.CalcType == BeamGangJinType.下部筋) || (IsReCalc && base.CalcType == BeamGangJinType.箍筋))
            {
                headSpan.RefreshChain();
                headSpan.ClearChain();
                headSpan.CommitChain();
                headSpan.BuildChain();
                headSpan.SortChain();
                headSpan.ValidateChain();
            }
            // ReleaseChain runs for 未知, 左腰筋 and 箍筋, but SaveChain is skipped for 箍筋. For example,
            // 箍筋 without IsReCalc runs only Reset, Release and Update.
            if (base.CalcType == BeamGangJinType.未知 || base.CalcType == BeamGangJinType.左腰筋 || base.CalcType == BeamGangJinType.箍筋)
            {
                headSpan.ReleaseChain();
                if (base.CalcType != BeamGangJinType.箍筋)
                {
                    headSpan.SaveChain();
                }
            }
            // Mirror of the first group with 上部筋 and 下部筋 swapped. Recalculating 下部筋 with IsCalcJCL
            // false runs only ResetChain and then Load, Finish and Measure.
            if (base.CalcType == BeamGangJinType.未知 || (IsReCalc && !flag && base.CalcType == BeamGangJinType.下部筋) || (IsReCalc && flag && base.CalcType == BeamGangJinType.上部筋) || (IsReCalc && base.CalcType == BeamGangJinType.箍筋))
            {
                headSpan.LoadChain();
                headSpan.FinishChain();
                headSpan.MeasureChain();
            }
            if (base.CalcType == BeamGangJinType.未知 || base.CalcType == BeamGangJinType.箍筋)
            {
                headSpan.UpdateChain();
            }
            // CheckChain runs only for a full 未知 calculation.
            if (base.CalcType == BeamGangJinType.未知)
            {
                headSpan.CheckChain();
            }
            // Each callback is processed only when supplied; the collected list is passed only to
            // the Func pass.
            List<FrameBeamCompute.BeamBar> list = new List<FrameBeamCompute.BeamBar>();
            if (Func != null)
            {
                headSpan.ProcessGroups(list, Func);
            }
            if (Func1 != null)
            {
                headSpan.ProcessGroups(Func1);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CalcGuJinDaJie(Action<BeamRingJin> Func, List<int[]> djJiaGu)
        {
            // With AutoDaJieJiaGu off, no ranges are merged or applied, but ForEachRing still runs
            // below.
            if (Settin.AutoDaJieJiaGu)
            {
                if (djJiaGu != null)
                {
                    if (DaJieJiaGu == null)
                    {
                        DaJieJiaGu = new List<int[]>();
                    }
                    // AddRange copies the array references, so the merge below edits the caller's
                    // int arrays in place.
                    DaJieJiaGu.AddRange(djJiaGu);
                }
                if (DaJieJiaGu != null && DaJieJiaGu.Count > 1)
                {
                    // Each range is [start, length]. After sorting by start, each pair of
                    // neighbours that strictly overlaps is merged into the later slot. The earlier
                    // slot is removed, and i-- re-tests the merged range against the next one.
                    DaJieJiaGu = DaJieJiaGu.OrderBy((int[] range) => range[0]).ToList();
                    for (int i = 0; i < DaJieJiaGu.Count - 1; i++)
                    {
                        int[] array = DaJieJiaGu[i];
                        int[] array2 = DaJieJiaGu[i + 1];
                        int num = array[0];
                        int num2 = num + array[1];
                        int num3 = array2[0];
                        int num4 = num3 + array2[1];
                        // Example: [100,200] covers 100 to 300 and [250,100] covers 250 to 350;
                        // they overlap and become [100,250]. Ranges that only touch, such as an
                        // end of 300 and a start of 300, are not merged.
                        if (num < num4 && num2 > num3)
                        {
                            int num5 = Math.Min(num, num3);
                            int num6 = Math.Max(num2, num4);
                            array2[0] = num5;
                            array2[1] = num6 - num5;
                            DaJieJiaGu[i + 1] = array2;
                            DaJieJiaGu.RemoveAt(i--);
                        }
                    }
                }
                headSpan.ApplyAnchorArrays(DaJieJiaGu);
            }
            headSpan.ForEachRing(Func);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override BeamJieTouEnum CalcJieTou(List<int>[] JieTouX, JB_ZJ jz, int[] Data)
        {
            BeamJieTouEnum beamJieTouEnum = BeamJieTouEnum.无;
            // The settings lookup is keyed by the bar diameter as an integer; a null result gives
            // a warning and 无.
            Tuple<int, List<BeamJieTouEnum>, int[]> caiLiaoLen = Settin.GetCaiLiaoLen(jz.ZJ.ToInt32());
            if (caiLiaoLen == null)
            {
                VerClass.CurrentSelection.AddWarning(StringResources.StringTable.GetString2(8366) + jz.ToString() + StringResources.StringTable.GetString2(8380), LogType.Warning);
                return beamJieTouEnum;
            }
            // When Data[1] - Data[0] + Data[2] + Data[3] fits within the stock length Item1, no
            // splice is needed and 无 is returned.
            if (Data[1] - Data[0] + Data[2] + Data[3] <= caiLiaoLen.Item1)
            {
                return beamJieTouEnum;
            }
            int num = 0;
            // The fallback spacing starts at 40 times the diameter: 800 for diameter 20.
            int num2 = 40 * jz.ZJ.ToInt32();
            // CalcType is overwritten from Data[5] and keeps that value after return, so it
            // affects later StartCalc runs.
            base.CalcType = (BeamGangJinType)Data[5];
            int index = 0;
            // Item2 is indexed 1 for 左腰筋, 2 for 下部筋 and 0 otherwise. 左腰筋 also turns partitioned
            // calculation off, and the else branch below leaves it off.
            if (base.CalcType == BeamGangJinType.左腰筋)
            {
                index = 1;
                IsFenQuJiSuan = false;
            }
            else if (base.CalcType == BeamGangJinType.下部筋)
            {
                index = 2;
            }
            beamJieTouEnum = caiLiaoLen.Item2[index];
            // Only a 左腰筋 lap splice asks the chain whether the range from Data[0] to Data[1] can
            // be placed, and that answer feeds the splice length.
            if (base.CalcType == BeamGangJinType.左腰筋 && beamJieTouEnum == BeamJieTouEnum.搭接)
            {
                bool flag = headSpan.CanPlace(Data[0], Data[1]);
                num = Settin.GetYJJieTouLen(BeamType, flag, jz);
            }
            else
            {
                num = Settin.GetJieTouLen(BeamType, beamJieTouEnum, jz);
            }
            // For lapped or welded splices the spacing is the larger of 1.4 times the fallback and
            // 1.3 times the splice length, rounded by RoundToTenth. Diameter 20 with a 900 splice
            // gives max(1120, 1170), so 1170 before rounding. Other kinds take the plain maximum.
            if (beamJieTouEnum == BeamJieTouEnum.搭接 || beamJieTouEnum == BeamJieTouEnum.单面焊 || beamJieTouEnum == BeamJieTouEnum.双面焊)
            {
                num2 = BeamSettings.GeometryHelpers.RoundToTenth(Math.Max(num2 * 1.4, num * 1.3));
            }
            else
            {
                num2 = Math.Max(num2, num);
            }
            IsConDaJie = Settin.AutoDaJieJiaGu && beamJieTouEnum == BeamJieTouEnum.搭接 && base.CalcType != BeamGangJinType.左腰筋;
            // Data[7] gets the splice length before it is rounded up to even, so 901 is reported
            // as 901 but used as 902.
            Data[7] = num;
            if (num % 2 == 1)
            {
                num++;
            }
            // With Data[4] and Data[6] both 1 and partitioning off, two splice lists are produced
            // by Function and Function2 into JieTouX[0] and JieTouX[1].
            if (Data[4] == 1 && !Settin.IsPartitioned && Data[6] == 1)
            {
                List<int> list = new List<int>();
                Function(list, Data[0], Data[1], Data[2], Data[3], caiLiaoLen.Item1, num);
                JieTouX[0] = list;
                List<int> list2 = new List<int>();
                Function2(list2, Data[0], Data[1], Data[2], Data[3], caiLiaoLen.Item1, num);
                JieTouX[1] = list2;
            }
            else
            {
                if (base.CalcType != BeamGangJinType.左腰筋)
                {
                    // Partitioning is on when the settings ask for it or when Data[4] is 1.
                    IsFenQuJiSuan = Settin.IsPartitioned || Data[4] == 1;
                }
                if (!IsFenQuJiSuan)
                {
                    List<int> list3 = new List<int>();
                    Function(list3, Data[0], Data[1], Data[2], Data[3], caiLiaoLen.Item1, num);
                    JieTouX[0] = list3;
                }
                else
                {
                    List<int[]> list4 = new List<int[]>();
                    // In partitioned mode, the chain fills list4 up to Data[1], and
                    // ComputeBeamPositions places splices using the diameter, splice length, Item3
                    // and the spacing num2. A second list with the final flag true is filled only
                    // when Data[6] is non-zero.
                    headSpan.SetUserLayers(list4, Data[1]);
                    List<int> value = ComputeBeamPositions(list4, jz.ZJ.ToInt32(), Data[0], Data[1], Data[2], Data[3], num, caiLiaoLen.Item3, num2, false);
                    JieTouX[0] = value;
                    if (Data[6] != 0 && IsFenQuJiSuan)
                    {
                        List<int> value2 = ComputeBeamPositions(list4, jz.ZJ.ToInt32(), Data[0], Data[1], Data[2], Data[3], num, caiLiaoLen.Item3, num2, true);
                        JieTouX[1] = value2;
                    }
                }
            }
            return beamJieTouEnum;
        }
    }
}
