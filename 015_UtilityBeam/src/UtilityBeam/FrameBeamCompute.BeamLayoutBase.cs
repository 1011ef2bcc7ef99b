/*
 * Builds reinforcement-bar layouts for a frame beam as a singly linked chain of layout nodes, each
 * made from one beam object and joined to the node before it through Parent and Child. Most chain
 * operations in the base class do no work of their own and only pass the call to Child, so any
 * real behaviour comes from overrides in the concrete node types. The shared helpers place bars in
 * layers by setting their Level, Order and JianGe. They also turn bar point lists into plain
 * coordinate arrays that go to a caller-supplied action, and pick free positions from a layer by
 * tracking IsUsed flags. BeamBar holds one bar's points, hooks and links to the layout nodes on
 * either side of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using System.Runtime.CompilerServices;
using Snowe;
namespace UtilityBeam
{
    public partial class FrameBeamCompute: BeamComputeBase
    {
        private partial class BeamFrameBarCalc : FrameBeamCompute.BeamLayoutBase
        {
            internal sealed partial class PathFilter
            {
                /// <summary>
                /// Accepts only bars with FrameIndex 0 whose last point reaches RightBound - 60 or
                /// beyond and whose first point lies left of LeftBound + 50. For example, with
                /// LeftBound 0 and RightBound 6000, a bar from X 30 to X 5950 passes. Points must
                /// hold at least one entry, because Last throws on an empty list.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                internal bool IsInSpan(FrameBeamCompute.BeamBar bar)
                {
                    return bar.FrameIndex == 0 && bar.Points.Last<GangJinPoint>().X >= RightBound - 60.0 && bar.Points[0].X < LeftBound + 50.0;
                }
            }
        }

        /// <summary>
        /// Base node of the layout chain; a node owns a reference to its Child, and every
        /// forwarding method below stops when Child is null, which makes the last node the end of
        /// each recursive pass.
        /// </summary>
        abstract class BeamLayoutBase
        {
            /// <summary>
            /// Compute object that supplies Settin to the layer-placement helpers; Create sets it
            /// before LoadFrom runs.
            /// </summary>
            public FrameBeamCompute Owner;
            public GangJinPoint StartPoint;
            public int Width;
            public int Length;
            public string Remark;
            /// <summary>
            /// Copied from the source object's PNum; FilterCandidate compares it with a bar's
            /// ChildNode.Level, and BeamBar uses it for its level range checks.
            /// </summary>
            public int Level;
            public FrameBeamCompute.BeamLayoutBase Parent;
            public FrameBeamCompute.BeamLayoutBase Child;
            /// <summary>
            /// Starts as 上部筋 from the constructor; BuildHookedBars maps it to the type passed to
            /// its action.
            /// </summary>
            internal BeamGangJinType BarType;
            /// <summary>
            /// Picks BarHolder when c.IsProp is nonzero and BeamFrameBarCalc otherwise, then links
            /// the new node under b. The link is made before LoadFrom, so an override of LoadFrom
            /// already sees Owner and Parent. A second Create with the same parent overwrites
            /// b.Child, which drops the earlier child from the chain.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static FrameBeamCompute.BeamLayoutBase Create(FrameBeamCompute a, FrameBeamCompute.BeamLayoutBase b, IBeamObj c)
            {
                FrameBeamCompute.BeamLayoutBase layout = null;
                if (c.IsProp != 0)
                    layout = new FrameBeamCompute.BarHolder();
                else
                    layout = new FrameBeamCompute.BeamFrameBarCalc();
                layout.Owner = a;
                layout.Parent = b;
                if (b != null)
                    b.Child = layout;
                layout.LoadFrom(c);
                return layout;
            }

            /// <summary>
            /// Copies start point, section width, length, remark (GetBeiZhu(true)) and PNum level
            /// from the source object; subclasses can override this to load more.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected virtual void LoadFrom(IBeamObj a)
            {
                this.StartPoint = a.StartPoint;
                this.Width = a.JieMian.Width;
                this.Length = a.Length;
                this.Remark = a.GetBeiZhu(true);
                this.Level = a.PNum;
            }
            /// <summary>
            /// Spreads the bars of each layer evenly across a usable height. That height is b minus
            /// twice bhc[0] from GetBendingCount(b, c), and the bars run downward from half of it
            /// above d.Y. For example, with b = 300 and bhc[0] = 25, BH is 250 and Y1 is d.Y + 125.
            /// A three-bar layer then gets spacing 125 and Orders d.Y+125, d.Y, d.Y-125, while a
            /// one-bar layer uses BH/2 and sits at Y1. Order and JianGe are truncated to int.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void LayoutLayers(BeamLayerSet a, int b, int c, GangJinPoint d)
            {
                int[] bhc = this.Owner.Settin.GetBendingCount(b, c);
                double BH = b - bhc[0] * 2;
                double Y1 = d.Y + BH * 0.5;
                // With IsCalcJCL set, the first layer's Level is d.Z - c + bhc[1] and each higher
                // layer number adds 50. This branch leaves the IsUsed flags as they are.
                if (this.Owner.Settin.IsCalcJCL)
                {
                    int num1 = d.Z - c + bhc[1];
                    for (int index1 = a.Count - 1; index1 > -1; --index1)
                    {
                        BeamLayer layer = a[index1];
                        int num2 = num1 + (layer.Layer - 1) * 50;
                        double num3 = BH / (layer.Count == 1 ? 2 : layer.Count - 1);
                        for (int index2 = 0; index2 < layer.Count; ++index2)
                        {
                            layer[index2].Level = num2;
                            layer[index2].Order = (int)(Y1 - num3 * index2);
                            layer[index2].JianGe = (int)num3;
                        }
                    }
                }
                else
                {
                    // In this branch the base Level is d.Z - bhc[1] and each higher layer number
                    // subtracts 50. Every bar's IsUsed is cleared first, so later TakeUnusedLayer
                    // calls can pick from a fresh layer.
                    int num1 = d.Z - (this.Owner.Settin.IsCalcJCL ? c - bhc[1] : bhc[1]);
                    foreach (BeamLayer layer in a)
                    {
                        layer.ForEach(s => s.IsUsed = false);
                        double num2 = BH / (layer.Count == 1 ? 2 : layer.Count - 1);
                        int num3 = num1 - (layer.Layer - 1) * 50;
                        for (int index = 0; index < layer.Count; ++index)
                        {
                            layer[index].Level = num3;
                            layer[index].Order = (int)(Y1 - num2 * index);
                            layer[index].JianGe = (int)num2;
                        }
                    }
                }
            }
            /// <summary>
            /// Uses the same horizontal spacing as LayoutLayers but sets vertical levels the other
            /// way round. With IsCalcJCL, z is d.Z - bhc[1] and levels fall by 50 per layer number.
            /// Otherwise z is d.Z - c + bhc[1], the highest layer number sits at z, and lower
            /// numbers rise by 50 each. For example, with max layer 3, layer 1 gets z + 100. An
            /// empty set makes Max throw.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void LayoutLayersRight(BeamLayerSet a, int b, int c, GangJinPoint d)
            {
                int[] bhc = this.Owner.Settin.GetBendingCount(b, c);
                double BH = b - bhc[0] * 2;
                double Y = d.Y + BH * 0.5;
                // num1 is the largest Layer value in the set, which the non-IsCalcJCL branch
                // counts layers down from.
                int num1 = a.Max(item => item.Layer); int z = d.Z - (this.Owner.Settin.IsCalcJCL ? bhc[1] : c - bhc[1]);
                foreach(var layer in a)
                {
                    layer.ForEach(s => s.IsUsed = false);
                    double num2 = BH / (layer.Count == 1 ? 2 : layer.Count - 1);
                    int num3 = 0;
                    if (this.Owner.Settin.IsCalcJCL)
                        num3 = z - (layer.Layer - 1) * 50;
                    else
                        num3 = z + (num1 - layer.Layer) * 50;
                    for (int index = 0; index < layer.Count; ++index)
                    {
                        layer[index].Level = num3;
                        layer[index].Order = (int)(Y - num2 * index);
                        layer[index].JianGe = (int)num2;
                    }
                }
            }
            /// <summary>
            /// Turns each new bar in TempGangJin into a coordinate list and reports it through
            /// action together with its LayerKey, bar type, FrameIndex and the two hooks. Data
            /// serves as a visited list: a bar already in it is skipped, and each accepted bar is
            /// appended. Hook changes and point extensions are therefore applied only once per bar
            /// for a given Data list.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void BuildHookedBars(List<FrameBeamCompute.BeamBar> Data, List<FrameBeamCompute.BeamBar> TempGangJin, Action<LayerKey, BeamGangJinType, int, HookModel[], List<double[]>> action)
            {
                if (TempGangJin == null || TempGangJin.Count == 0)
                    return;
                foreach (FrameBeamCompute.BeamBar bar in TempGangJin)
                {
                    FrameBeamCompute.BeamLayoutBase.PointCollector collector = new FrameBeamCompute.BeamLayoutBase.PointCollector();
                    BeamGangJinType type = this.BarType;
                    // Rejects bars already handled, bars with no points or fewer than two, and
                    // bars whose last X is less than their first X.
                    if (Data.IndexOf(bar) > -1 || bar.Points == null || (bar.Points.Count < 2 || bar.Points.Last<GangJinPoint>().X < bar.Points[0].X))
                        continue;
                    Data.Add(bar);
                    // The key takes the anchor's JB and ZJ, with tier 1 if either Kind or EndFlag
                    // is nonzero and 0 only when both are zero.
                    var key = new LayerKey(bar.Anchor.JB, bar.Anchor.ZJ, (bar.Kind != 0 || bar.EndFlag != 0) ? 1 : 0);

                    collector.points = new List<double[]>();
                    HookModel[] hooks;
                    // For top and bottom bars under IsCalcJCL, the angle of the first segment of
                    // any multi-segment hook is negated. The segment is read, changed and stored
                    // back at index 0. This changes the bar's own hook objects, not copies of
                    // them.
                    if (this.Owner.Settin.IsCalcJCL && (type == BeamGangJinType.下部筋 || type == BeamGangJinType.上部筋))
                    {
                        if (bar.StartHook != null && bar.StartHook.Kind == BeamHooKEnum.多段)
                        {
                            HMStruct segment = bar.StartHook.Segments[0];
                            segment.Angle = (short)(-segment.Angle);
                            bar.StartHook.Segments[0] = segment;
                        }
                        if (bar.EndHook != null && bar.EndHook.Kind == BeamHooKEnum.多段)
                        {
                            HMStruct segment = bar.EndHook.Segments[0];
                            segment.Angle = (short)(-segment.Angle);
                            bar.EndHook.Segments[0] = segment;
                        }
                    }
                    hooks = new HookModel[] { bar.StartHook, bar.EndHook };
                    if (bar.Points != null)
                    {
                        // For bottom bars outside IsCalcJCL, a bar with exactly one hook and
                        // FrameIndex above 0 gets its hookless end pushed outward by ZoomStep ×
                        // FrameIndex, provided the vertical-line setting is on. For example,
                        // ZoomStep 20 and FrameIndex 2 give 40. With only a start hook, the last
                        // point moves along the final segment's direction; with only an end hook,
                        // the first point moves back along the first segment's direction.
                        if (type == BeamGangJinType.下部筋 && !this.Owner.Settin.IsCalcJCL)
                        {
                            if (BeamSettings.GeometryHelpers.Setup.VerticalLineEnabled && bar.FrameIndex > 0 && BeamSettings.GeometryHelpers.Setup.ZoomStep != 0 &&
                                ((hooks[0] != null && hooks[1] == null) || (hooks[0] == null && hooks[1] != null)))
                            {
                                int PL = BeamSettings.GeometryHelpers.Setup.ZoomStep * bar.FrameIndex;
                                if (hooks[0] != null)
                                {
                                    Grand.Vector3d v1 = (bar.Points[bar.Points.Count - 1] - bar.Points[bar.Points.Count - 2]).Normal() * PL;
                                    bar.Points[bar.Points.Count - 1] += v1;
                                }
                                else if (hooks[1] != null)
                                {
                                    Grand.Vector3d v2 = (bar.Points[0] - bar.Points[1]).Normal() * PL;
                                    bar.Points[0] += v2;
                                }
                            }
                        }

                        // Points are copied into new three-element X, Y, Z arrays, so later
                        // changes to the bar's points do not change the list handed to action.
                        bar.Points.ForEach(point => collector.points.Add(new double[3] { point.X, point.Y, point.Z }));
                        // The reported type follows this.BarType, not the local copy. For 左腰筋 and
                        // 垂直加腋筋 nodes, FrameIndex is cast straight to the type. For 上部筋, a bar
                        // with Kind 1 and EndFlag 1 is reported as 架立筋.
                        if (this.BarType == BeamGangJinType.左腰筋)
                            type = (BeamGangJinType)bar.FrameIndex;
                        else if (this.BarType == BeamGangJinType.上部筋 && bar.Kind == 1 && bar.EndFlag == 1)
                            type = BeamGangJinType.架立筋;
                        else if (this.BarType == BeamGangJinType.垂直加腋筋)
                            type = (BeamGangJinType)bar.FrameIndex;
                        action.Invoke(key, type, bar.FrameIndex, hooks, collector.points);
                    }
                }
            }
            /// <summary>
            /// Collects bar positions from layer a by index and marks each taken one as used. When
            /// findP holds one valid index whose entry is already used, a single replacement is
            /// searched for. When findP is as long as the layer, every entry is taken and findP is
            /// rewritten to 0..n-1. Otherwise each listed index is taken through AddLayerAt, which
            /// skips indexes past the end and does not check IsUsed.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected static BeamLayer TakeUnusedLayer(BeamLayer a, List<int> findP)
            {
                FrameBeamCompute.BeamLayoutBase.LayerFinder finder = new FrameBeamCompute.BeamLayoutBase.LayerFinder();
                finder.findWeiZhi = a;
                finder.rData = new BeamLayer();
                if (findP.Count == 1 && finder.findWeiZhi.Count > findP[0] && finder.findWeiZhi[findP[0]].IsUsed)
                {
                    int index = findP[0];
                    // The scan moves upward from the requested index, or downward when that index
                    // is the last one. If that direction yields nothing, the index is reset and
                    // the direction reversed. For example, with four entries, findP = [1] and
                    // entries 1 and 2 used, the scan returns entry 3.
                    int num = index == finder.findWeiZhi.Count - 1 ? -1 : 1;
                    while (true)
                    {
                        while (index < finder.findWeiZhi.Count)
                        {
                            if (!finder.findWeiZhi[index].IsUsed)
                            {
                                finder.findWeiZhi[index].IsUsed = true;
                                finder.rData.Add(finder.findWeiZhi[index]);
                                break;
                            }
                            index += num;
                        }
                        if (finder.rData.Count == 0)
                        {
                            index = findP[0];
                            num *= -1;
                            continue;
                        }
                        break;
                    }
                    return finder.rData;
                }
                if (findP.Count == finder.findWeiZhi.Count)
                {
                    for (int index = 0; index < findP.Count; ++index)
                    {
                        findP[index] = index;
                        finder.findWeiZhi[index].IsUsed = true;
                        finder.rData.Add(finder.findWeiZhi[index]);
                    }
                }
                else
                    findP.ForEach(new Action<int>(finder.AddLayerAt));
                return finder.rData;
            }

            /// <summary>
            /// This and the parameterless chain methods below do nothing in the base class except
            /// pass the call to Child. A pass started at the head therefore reaches every node in
            /// order, and recursion depth grows with chain length.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public virtual void ResetChain()
            {
                if (this.Child == null)
                    return;
                this.Child.ResetChain();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public virtual void RefreshChain()
            {
                if (this.Child == null)
                    return;
                this.Child.RefreshChain();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public virtual void CommitChain()
            {
                if (this.Child == null)
                    return;
                this.Child.CommitChain();
            }
            /// <summary>
            /// Base implementation returns the key unchanged and does not consult the chain.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual LayerKey TransformBeam(LayerKey a, int b, bool c)
            {
                return a;
            }

            /// <summary>
            /// No-op in the base class, and unlike the other chain methods it does not forward to
            /// Child.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void CommitChain(FrameBeamCompute.BarGroup a, FrameBeamCompute.BeamSide b, bool c = false)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void ClearChain()
            {
                if (this.Child == null)
                    return;
                this.Child.ClearChain();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void BuildChain()
            {
                if (this.Child == null)
                    return;
                this.Child.BuildChain();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void SortChain()
            {
                if (this.Child == null)
                    return;
                this.Child.SortChain();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void ValidateChain()
            {
                if (this.Child == null)
                    return;
                this.Child.ValidateChain();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void ReleaseChain()
            {
                if (this.Child == null)
                    return;
                this.Child.ReleaseChain();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void SaveChain()
            {
                if (this.Child == null)
                    return;
                this.Child.SaveChain();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void LoadChain()
            {
                if (this.Child == null)
                    return;
                this.Child.LoadChain();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void FinishChain()
            {
                if (this.Child == null)
                    return;
                this.Child.FinishChain();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void MeasureChain()
            {
                if (this.Child == null)
                    return;
                this.Child.MeasureChain();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void UpdateChain()
            {
                if (this.Child == null)
                    return;
                this.Child.UpdateChain();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void CheckChain()
            {
                if (this.Child == null)
                    return;
                this.Child.CheckChain();
            }

            /// <summary>
            /// Also stops at this node when the array list is null or empty, so nodes further down
            /// never see an empty list.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void ApplyAnchorArrays(List<int[]> DaJieArray)
            {
                if (DaJieArray == null || DaJieArray.Count == 0 || this.Child == null)
                    return;
                this.Child.ApplyAnchorArrays(DaJieArray);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void ForEachRing(Action<BeamRingJin> Func)
            {
                if (this.Child == null)
                    return;
                this.Child.ForEachRing(Func);
            }
            /// <summary>
            /// Base nodes never exclude a point.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual bool IsPointExcluded(GangJinPoint a, int[] b)
            {
                return false;
            }
            /// <summary>
            /// Sets the default bar type before any LoadFrom override runs.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected BeamLayoutBase()
            {
                this.BarType = BeamGangJinType.上部筋;
            }

            /// <summary>
            /// Stops when bar b has no ChildNode. Otherwise the candidates move down the chain only
            /// while that node's Level is at least this node's Level, or is 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void FilterCandidate(FrameBeamCompute.BeamBar a, FrameBeamCompute.BeamBar b, BeamGangJinType c)
            {
                if (b.ChildNode == null)
                    return;
                if ((b.ChildNode.Level >= this.Level || b.ChildNode.Level == 0) && this.Child != null)
                    this.Child.FilterCandidate(a, b, c);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void ProcessGroups(List<FrameBeamCompute.BeamBar> Data, Action<LayerKey, BeamGangJinType, int, HookModel[], List<double[]>> action)
            {
                if (this.Child == null)
                    return;
                this.Child.ProcessGroups(Data, action);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void ProcessGroups(Action<XieLaEntity> Func1)
            {
                if (this.Child == null)
                    return;
                this.Child.ProcessGroups(Func1);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void SetUserLayers(List<int[]> UserX, int a)
            {
                if (this.Child == null)
                    return;
                this.Child.SetUserLayers(UserX, a);
            }
            /// <summary>
            /// Returns false at the end of the chain, so placement is refused unless some node
            /// overrides this.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual bool CanPlace(int a, int b)
            {
                if (this.Child == null)
                    return false;
                else
                    return this.Child.CanPlace(a, b);
            }
            /// <summary>
            /// Holds one shared instance and static delegate slots. Its instance methods clear or
            /// test a JBLayer's IsUsed flag or read a BeamLayer's Layer number, so they can serve
            /// as targets for those delegates.
            /// </summary>
            [Serializable]
            internal sealed class DelegateCache
            {
                public static readonly FrameBeamCompute.BeamLayoutBase.DelegateCache Instance = new FrameBeamCompute.BeamLayoutBase.DelegateCache();
                public static Action<JBLayer> ClearUsedAction;
                public static Func<BeamLayer, int> LayerNumberFunc;
                public static Action<JBLayer> ClearUsedActionAlt;
                public static Func<JBLayer, bool> UnusedLayerFilterA;
                public static Func<JBLayer, bool> UnusedLayerFilterB;
                public static Func<JBLayer, bool> UnusedLayerFilterC;
                public static Func<JBLayer, bool> UnusedLayerFilterD;

                [MethodImpl(MethodImplOptions.NoInlining)]
                static DelegateCache()
                {
                }

                public DelegateCache()
                {
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                internal void ClearUsedFlag(JBLayer F)
                {
                    F.IsUsed = false;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                internal int GetLayerNumber(BeamLayer F)
                {
                    return F.Layer;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                internal void ClearUsedFlagJb(JBLayer F)
                {
                    F.IsUsed = false;
                }

                internal bool IsLayerUnusedA(JBLayer F) => !F.IsUsed;

                internal bool IsLayerUnusedB(JBLayer F) => !F.IsUsed;

                internal bool IsLayerUnusedC(JBLayer F) => !F.IsUsed;

                internal bool IsLayerUsed(JBLayer F) => F.IsUsed;
            }

            /// <summary>
            /// Holds the coordinate list that BuildHookedBars fills for one bar; points must be
            /// assigned before AddPoint is used.
            /// </summary>
            internal sealed class PointCollector
            {
                public List<double[]> points;

                [MethodImpl(MethodImplOptions.NoInlining)]
                public PointCollector()
                {
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                internal void AddPoint(GangJinPoint F)
                {
                    points.Add(new double[3] { F.X, F.Y, F.Z });
                }
            }

            /// <summary>
            /// Holds the source layer and the result layer for TakeUnusedLayer, so AddLayerAt can
            /// be passed as an Action&lt;int&gt; over findP.
            /// </summary>
            internal sealed class LayerFinder
            {
                public BeamLayer findWeiZhi;
                public BeamLayer rData;

                [MethodImpl(MethodImplOptions.NoInlining)]
                public LayerFinder()
                {
                }

                /// <summary>
                /// Ignores indexes at or past the end of the source layer. Otherwise it adds the
                /// entry to the result and marks it used, whether or not it was already used.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                internal void AddLayerAt(int F)
                {
                    if (findWeiZhi.Count <= F)
                        return;
                    rData.Add(findWeiZhi[F]);
                    findWeiZhi[F].IsUsed = true;
                }
            }
        }

        private partial class BeamBar
        {
            /// <summary>
            /// One bar's path and hooks, plus links to the layout nodes and sides it runs between.
            /// ParentNode and ChildNode give the level range that IsInRange and IsOutOfLevelRange
            /// test against.
            /// </summary>
            public double Extra;
            public int FrameIndex;
            public Grand.JB_ZJ Anchor;
            public byte Kind;
            public byte EndFlag;
            public bool IsClosed2;
            public bool IsCut;
            public bool IsRemoved;
            public int LeftIndex;
            public int RightIndex;
            public int MidIndex;
            public FrameBeamCompute.BeamLayoutBase ParentNode;
            public FrameBeamCompute.BeamLayoutBase ChildNode;
            public FrameBeamCompute.BeamSide RightSide;
            public FrameBeamCompute.BeamSide EndLayer;
            public HookModel StartHook;
            public HookModel EndHook;
            public bool IsClosed;
            public List<GangJinPoint> Points;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BeamBar(LayerKey a, int b, FrameBeamCompute.BeamLayoutBase c, FrameBeamCompute.BeamSide d, FrameBeamCompute.BeamLayoutBase e, FrameBeamCompute.BeamSide f)
            {
                this.IsClosed2 = false;
                this.IsCut = false;
                this.IsRemoved = false;
                this.LeftIndex = 0;
                this.RightIndex = 0;
                this.MidIndex = 0;
                this.StartHook = null;
                this.EndHook = null;
                this.IsClosed = false;
                this.Points = null;
                this.Extra = 0.0;
                // The key's Tier is written to both Kind and EndFlag, so BuildHookedBars will
                // later build a tier-1 key for such a bar whenever Tier is nonzero.
                this.Anchor = a.Pair;
                this.Kind = a.Tier;
                this.EndFlag = a.Tier;
                this.FrameIndex = b;
                this.ParentNode = c;
                this.RightSide = d;
                this.ChildNode = e;
                this.EndLayer = f;
            }
            /// <summary>
            /// This overload takes the anchor pair directly and leaves Kind and EndFlag at 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BeamBar(Grand.JB_ZJ a, int b, FrameBeamCompute.BeamLayoutBase c, FrameBeamCompute.BeamSide d, FrameBeamCompute.BeamLayoutBase e, FrameBeamCompute.BeamSide f)
            {
                this.IsClosed2 = false;
                this.IsCut = false;
                this.IsRemoved = false;
                this.LeftIndex = 0;
                this.RightIndex = 0;
                this.MidIndex = 0;
                this.StartHook = null;
                this.EndHook = null;
                this.IsClosed = false;
                this.Points = null;
                this.Anchor = a;
                this.FrameIndex = b;
                this.ParentNode = c;
                this.RightSide = d;
                this.ChildNode = e;
                this.EndLayer = f;
                this.Extra = 0.0;
            }
            /// <summary>
            /// This and the three accessors below return 0 when Points is null; an empty but
            /// non-null list still throws.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int FirstY()
            {
                if (this.Points == null)
                    return 0;
                return this.Points[0].Y;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int LastY()
            {
                if (this.Points == null)
                    return 0;
                return this.Points.Last<GangJinPoint>().Y;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int FirstZ()
            {
                if (this.Points == null)
                    return 0;
                return this.Points[0].Z;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int LastZ()
            {
                if (this.Points == null)
                    return 0;
                return this.Points.Last<GangJinPoint>().Z;
            }
            /// <summary>
            /// The first point is always accepted and creates the list. A later point is dropped
            /// when any existing point matches the PointFilter predicates IsNear or IsRightOf
            /// against it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddUniquePoint(GangJinPoint a)
            {
                FrameBeamCompute.BeamBar.PointFilter filter = new FrameBeamCompute.BeamBar.PointFilter();
                filter.Reference = a;
                if (this.Points == null)
                    this.Points = new List<GangJinPoint>();
                else
                {
                    if (this.Points.Count<GangJinPoint>(new Func<GangJinPoint, bool>(filter.IsNear)) > 0)
                        return;
                    if (this.Points.Count<GangJinPoint>(new Func<GangJinPoint, bool>(filter.IsRightOf)) > 0)
                        return;
                }
                this.Points.Add(filter.Reference);
            }
            /// <summary>
            /// True only when a lies at least one level above ParentNode.Level and one below
            /// ChildNode.Level. For example, with levels 2 and 5, a = 3 passes and a = 2 fails.
            /// Both nodes must be non-null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsInRange(int a)
            {
                int num1 = a - 1;
                int num2 = a + 1;
                return num1 >= this.ParentNode.Level && num2 <= this.ChildNode.Level;
            }
            /// <summary>
            /// A level counts as out of range when it equals or passes either bound; for levels 2
            /// and 5, only 3 and 4 are inside.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected bool IsOutOfLevelRange(int a)
            {
                if (a <= this.ParentNode.Level)
                    return true;
                return a >= this.ChildNode.Level;
            }
        }
    }
}
