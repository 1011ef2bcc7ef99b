/*
 * Nested holder class of FrameBeamCompute that sits in a Parent/Child chain of beam layout pieces
 * and repositions the ends of bars against neighbouring pieces. ExtendLineEnds handles bottom bars
 * and ExtendSideBarEnds handles side bars. Both pick an anchorage length from the settings; when
 * that length does not fit inside the available room, they cut the bar back and add a bent hook.
 * The IsClosed2 and IsCut flags on each bar mark which ends are done, so later passes skip them.
 * SaveChain can first merge matching side bars across Parent and Child, then extends both
 * neighbours' MidSpans before the base pass. ProcessGroups emits the stored bars through
 * BuildHookedBars and then moves on to Child.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Grand;
using System.Linq;
using BeamSettings;
namespace UtilityBeam
{
    public partial class FrameBeamCompute
    {
        private partial class BarHolder : BeamLayoutBase
        {
            /// <summary>
            /// Every collection starts empty, so callers can add bars without null checks. The two
            /// anchor maxima start at int.MinValue, the lowest int. alreadyMatched starts false,
            /// which lets SaveChain attempt its side-bar merge.
            /// </summary>
            public BarHolder()
            {
                LeftLayers = new BeamLayerSet();
                EndLayers = new BeamLayerSet();
                LeftBars = new List<BeamBar>();
                RightBars = new List<BeamBar>();
                BottomStartLayers = new BeamLayerSet();
                BottomEndLayers = new BeamLayerSet();
                HaunchStartLines = new List<BeamBar>();
                HaunchEndLines = new List<BeamBar>();
                alreadyMatched = false;
                MaxRightAnchor = int.MinValue;
                MaxLeftAnchor = int.MinValue;
            }
            /// <summary>
            /// Adjusts bottom-bar ends in lineSet against a neighbour. With a true it moves each
            /// bar's first point and may set StartHook; with a false it moves the last point and
            /// may set EndHook.
            /// </summary>
            protected void ExtendLineEnds(List<BeamBar> lineSet, bool a)
            {
                // b supplies the width, section height and twist used for the bend; it is Child
                // when a is true and Parent otherwise, so that neighbour must exist.
                BeamFrameBarCalc b = (BeamFrameBarCalc)(a ? Child : Parent);
                int c = this.Length;
                int d = a ? Child.Length : Parent.Length;
                // e is true when the neighbour on the opposite side is absent, which turns off the
                // exclusion check below and leaves h as zeros.
                bool e = (a && Parent == null) || (!a && Child == null);
                // g is 1 when the chosen neighbour is the last piece in its direction, otherwise 2
                // if the opposite neighbour exists, else 0; for example a Child with no Child of
                // its own gives 1.
                int g = ((a ? (Child != null && Child.Child == null) : (Parent != null && Parent.Parent == null)) ? 1 : !e ? 2 : 0);
                int[] h = new int[2];
                // i is the fabrication bending allowance for this length, subtracted when a bar is
                // cut back to fit.
                int i = Owner.Settin.GetFabricationBendingCount(this.Length, BeamGangJinType.下部筋);
                if (!e)
                {
                    BeamFrameBarCalc k = (BeamFrameBarCalc)(a ? Parent : Child);
                    h = Owner.Settin.GetBendingCount(k.Width, k.SectionHeight);
                }
                foreach (BeamBar m in lineSet)
                {
                    if (a)
                    {
                        // Bars with EndFlag 2 are skipped entirely and are not marked IsClosed2.
                        if (m.EndFlag == 2)
                        {
                            continue;
                        }
                        // Only bars not yet closed whose parent node is above level 0, or whose
                        // child node is at level 0, get their start moved.
                        if ((m.ParentNode.Level != 0 || m.ChildNode.Level == 0) && !m.IsClosed2)
                        {
                            int[] o = Owner.Settin.GetDiJinLae(m.Anchor, d, c, Owner.BeamType, g, b.BeamTwist.IsN);
                            int p = o[1];
                            // o[1] is the default anchorage and is kept as is when it fits within
                            // c - 25; with c 6000 the limit is 5975, so an o[1] of 5900 moves the
                            // point by 5900 with no hook.
                            if (p > c - 25)
                            {
                                // If the opposite neighbour excludes this start point, o[1] is
                                // kept even though it is too long.
                                bool u = !e && Parent.IsPointExcluded(m.Points[0], h);
                                if (!u)
                                {
                                    // When o[0] does not fit either, the bar is cut to c - i -
                                    // BottomLockLength * FrameIndex and bent; e.g. c 6000, i 50,
                                    // BottomLockLength 25 and FrameIndex 2 give 5900.
                                    if (o[0] > c - 25)
                                    {
                                        // BendBottomBar receives the untrimmed anchorage p, so the
                                        // bend must be computed before p is overwritten two steps
                                        // later.
                                        int w = Owner.Settin.IsCalcJCL ? Owner.Settin.JclBend(Owner.BeamType, m.Anchor, true, false) : Owner.Settin.BendBottomBar
           (Owner.BeamType, m.Anchor, p, b.Width, b.SectionHeight, c, g, b.BeamTwist.IsN);
                                        HookModel x = new HookModel
                                        {
                                            PlaneNormal = new Vector3d(0, 1, 0),
                                        };
                                        p = c - i - Owner.Settin.BottomLockLength * m.FrameIndex;

                                        // The hook is 90 degrees unless the beam type is 框扁梁L or
                                        // 框扁梁Ln with IsAngle135 on and the twist not IsN, which
                                        // gives 135.
                                        int y = 90;

                                        if ((Owner.BeamType == BeamType.框扁梁L || Owner.BeamType == BeamType.框扁梁Ln) && Owner.Settin.IsAngle135 && !b.BeamTwist.IsN)
                                            y = 135;
                                        x.AddAdjusted(y, w, BeamGangJinType.下部筋);

                                        // A non-positive bend length clears StartHook instead of
                                        // storing the hook.
                                        m.StartHook = w <= 0 ? null : x;
                                    }
                                    else
                                    {
                                        // o[0] fits within the limit, so it replaces o[1] and no
                                        // hook is made.
                                        p = o[0];//设计方式1下的锚固值
                                    }
                                }
                            }
                            // MovePoint takes the first point, its neighbour Points[1] and the
                            // chosen length; this also runs when p keeps its o[1] value.
                            m.Points[0] = GangJinPoint.MovePoint(m.Points[0], m.Points[1], p);
                        }
                        // Marked closed whether or not it was moved, so a second pass leaves it
                        // alone.
                        m.IsClosed2 = true;
                    }
                    else
                    {
                        // The end side only handles bars that are not Kind 2 and not yet cut,
                        // whose child node is one level below this piece or at level 0, and whose
                        // child node Remark is not "2".
                        if (m.Kind != 2 && !m.IsCut &&
                            (m.ChildNode.Level == this.Level - 1 || m.ChildNode.Level == 0) && m.ChildNode.Remark != "2")
                        {
                            // The last two points are used, so each bar needs at least two points.
                            int bh = m.Points.Count;
                            int[] bs = Owner.Settin.GetDiJinLae(m.Anchor, d, c, Owner.BeamType, g, b.BeamTwist.IsN);
                            int by = bs[1];
                            if (by > c - 25)
                            {
                                // The exclusion check uses Child here, matching h, which was taken
                                // from Child's cross-section when a is false.
                                bool dt = !e && Child.IsPointExcluded(m.Points.Last(), h);
                                if (!dt)
                                {
                                    if (bs[0] > c - 25)
                                    {
                                        int es = Owner.Settin.IsCalcJCL ? Owner.Settin.JclBend(Owner.BeamType, m.Anchor, true, false) : Owner.Settin.BendBottomBar
              (Owner.BeamType, m.Anchor, by, b.Width, b.SectionHeight, c, g, b.BeamTwist.IsN);
                                        HookModel ex = new HookModel
                                        {
                                            PlaneNormal = new Vector3d(0, 1, 0),
                                        };
                                        by = c - i - Owner.Settin.BottomLockLength * m.FrameIndex;

                                        int fs = 90;

                                        if ((Owner.BeamType == BeamType.框扁梁L || Owner.BeamType == BeamType.框扁梁Ln) && Owner.Settin.IsAngle135 && !b.BeamTwist.IsN)
                                            fs = 135;
                                        ex.AddAdjusted(fs, es, BeamGangJinType.下部筋);

                                        // As on the start side, a non-positive bend length clears
                                        // EndHook.
                                        m.EndHook = es <= 0 ? null : ex;
                                    }
                                    else
                                    {
                                        by = bs[0];//设计方式1下的锚固值
                                    }
                                }
                            }
                            m.Points[bh - 1] = GangJinPoint.MovePoint(m.Points[bh - 1], m.Points[bh - 2], by);
                            // IsCut marks the end as done; bars outside the condition above are
                            // left unmarked.
                            m.IsCut = true;
                        }
                    }
                }
            }
            /// <summary>
            /// Optionally merges matching side bars across Parent and Child, then anchors both
            /// neighbours' side bars into this piece before the base pass.
            /// </summary>
            internal override void SaveChain()
            {
                // The merge needs both neighbours, and it runs only while alreadyMatched is false
                // and the Main_YaoJinTongChang setup flag is on.
                if (!alreadyMatched && Parent != null && Child != null)
                {
                    if (GeometryHelpers.Setup.Main_YaoJinTongChang)
                    {
                        BeamFrameBarCalc 支左 = (BeamFrameBarCalc)Parent;
                        BeamFrameBarCalc 支右 = (BeamFrameBarCalc)Child;
                        // Left and right groups come from the two neighbours' MidSpans; if either
                        // is empty, no merge happens.
                        List<BarGroup> 左侧腰筋 = BarGroup.GroupBars(支左.MidSpans, true);
                        if (左侧腰筋.Count != 0)
                        {
                            List<BarGroup> 右侧腰筋 = BarGroup.GroupBars(支右.MidSpans, true);
                            if (右侧腰筋.Count != 0)
                            {
                                // 支右非伸 is true when the right neighbour has no Child, and it
                                // becomes the IsCut flag of each merged bar.
                                bool 支右非伸 = 支右.Child == null;
                                foreach (BarGroup stagH in 左侧腰筋)
                                {
                                    // A right group matches on the left group's Index and on its
                                    // first bar's Anchor and Kind.
                                    BarGroup 右 = BarGroup.FindGroup(右侧腰筋, stagH.Index, stagH[0].Anchor, stagH[0].Kind);
                                    if (右 != null)
                                    {
                                        // Groups merge only when their first bars start at Y
                                        // values within 5, e.g. 300 and 304 match but 300 and 306
                                        // do not.
                                        if (Math.Abs(stagH[0].Points[0].Y - 右[0].Points[0].Y) <= 5)
                                        {
                                            foreach (BeamBar F in stagH)
                                            {
                                                // Each left bar pairs with the right bar nearest the
                                                // Z of its own last point, within 5.
                                                BeamBar 对 = BarGroup.FindNearestPoint(右, F.Points.Last().Z, 5);
                                                if (对 != null)
                                                {
                                                    F.MergeFrom(对);
                                                    // The right bar's parent node gets F as the kept bar
                                                    // and 对 as the replaced one, the same argument order
                                                    // this class's FilterCandidate uses to swap b for a.
                                                    对.ParentNode.FilterCandidate(F, 对, BeamGangJinType.左腰筋);
                                                    // With IsCut set, the later ExtendSideBarEnds pass
                                                    // over Parent's MidSpans skips F, so the merged end
                                                    // is not moved again.
                                                    F.IsCut = 支右非伸;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Parent's side bars get their ends anchored and Child's their starts. The
                // opposite neighbour, if present, must be a BeamFrameBarCalc because
                // ExtendSideBarEnds casts it.
                if (Parent != null && (Child == null || (Child != null && Child is BeamFrameBarCalc)))
                    ExtendSideBarEnds(((BeamFrameBarCalc)Parent).MidSpans, false);
                if (Child != null && (Parent == null || (Parent != null && Parent is BeamFrameBarCalc)))
                    ExtendSideBarEnds(((BeamFrameBarCalc)Child).MidSpans, true);
                base.SaveChain();
            }
            /// <summary>
            /// Follows the bottom-bar pattern for side bars, with anchorage from GetYaoJinLae, bend
            /// from BendWaistBar and hook planes chosen by FrameIndex.
            /// </summary>
            protected void ExtendSideBarEnds(List<BeamBar> lineSet, bool a)
            {
                // b is the room available: the X distance from this start to Child's start, or
                // Length without a Child. For example, Child at X 800 and this piece at 0 give
                // 800, so the fit limit is 775.
                int b = Child == null ? Length : ((Child.StartPoint.X - StartPoint.X));
                int c = a ? Child.Length : Parent.Length;
                bool d = (a && Parent == null) || (!a && Child == null);
                bool e = (a ? (Child != null && Child.Child == null) : (Parent != null && Parent.Parent == null));
                int[] f = new int[2];
                // g is the fabrication bending allowance for 左腰筋, subtracted when a side bar is
                // cut back.
                int g = Owner.Settin.GetFabricationBendingCount(this.Length, BeamGangJinType.左腰筋);
                if (!d)
                {
                    BeamFrameBarCalc k = (BeamFrameBarCalc)(a ? Parent : Child);
                    f = Owner.Settin.GetBendingCount(k.Width, k.SectionHeight);
                }
                // h and i rate the Parent and Child sides: 0 when that neighbour is missing, 1
                // when it is the last in its direction, else 2.
                int h = 2;
                if (Parent == null) h = 0;
                else if (Parent.Parent == null) h = 1;
                int i = 2;
                if (Child == null) i = 0;
                else if (Child.Child == null) i = 1;
                foreach (BeamBar F in lineSet)
                {
                    if (a)
                    {
                        // Bars already closed, or whose parent node has no Parent, are only marked
                        // closed and not moved.
                        if (F.IsClosed2 || F.ParentNode.Parent == null)
                        {
                            F.IsClosed2 = true;
                            continue;
                        }
                        int[] o = Owner.Settin.GetYaoJinLae(Owner.BeamType, F.Anchor, c, b,
                            Owner.BeamType, h, F.Kind == 1);
                        int p = o[1];
                        bool u = !d && Parent.IsPointExcluded(F.Points[0], f);
                        // An excluded point, or an o[1] within b - 25, keeps o[1]. Otherwise o[0]
                        // is used if it fits, else the bar is cut to b - g.
                        if (!u && p > b - 25)
                        {
                            if (!(o[0] > b - 25))//设计方式1下的锚固值
                            {
                                p = o[0];
                            }
                            else
                            {
                                int z = Owner.Settin.BendWaistBar(Owner.BeamType, F.Anchor, h);
                                p = b - g;
                                // A hook is added only when BendWaistBar returns more than 0;
                                // otherwise StartHook is left unchanged.
                                if (z > 0)
                                {
                                    HookModel bh = new HookModel();
                                    // FrameIndex 3 bars bend in the Z-axis plane and others in
                                    // ZAxis.R(); the hook type is FrameIndex cast to
                                    // BeamGangJinType.
                                    if (F.FrameIndex == 3) bh.PlaneNormal = Vector3d.ZAxis;
                                    else bh.PlaneNormal = Vector3d.ZAxis.R();
                                    p = b - g;
                                    bh.AddAdjusted(90, z, (BeamGangJinType)(byte)F.FrameIndex);
                                    F.StartHook = bh;
                                }
                            }
                        }
                        F.Points[0] = GangJinPoint.MovePoint(F.Points[0], F.Points[1], p);
                        F.IsClosed2 = true;
                    }
                    else
                    {
                        // Bars already cut, or whose child node is neither one level below this
                        // piece nor at level 0, keep their end.
                        if (F.IsCut || (F.ChildNode.Level != this.Level - 1 && F.ChildNode.Level != 0))
                        {
                            continue;
                        }
                        int bh = F.Points.Count;
                        // The end side passes the Child rating i and EndFlag == 1, where the start
                        // side passed h and Kind == 1.
                        int[] cs = Owner.Settin.GetYaoJinLae(Owner.BeamType, F.Anchor, c, b,
                          Owner.BeamType, i, F.EndFlag == 1);
                        int @do = cs[1];
                        if (!(!d && Child.IsPointExcluded(F.Points.Last(), f)) && @do > b - 25)
                        {
                            if (!(cs[0] > b - 25))//设计方式1下的锚固值
                            {
                                @do = cs[0];
                            }
                            else
                            {
                                int fs = Owner.Settin.BendWaistBar(Owner.BeamType, F.Anchor, i);
                                @do = b - g;
                                // As on the start side, EndHook stays unchanged when fs is not
                                // positive.
                                if (fs > 0)
                                {
                                    HookModel gt = new HookModel();
                                    if (F.FrameIndex == 3) gt.PlaneNormal = Vector3d.ZAxis;
                                    else gt.PlaneNormal = Vector3d.ZAxis.R();
                                    gt.AddAdjusted(90, fs, (BeamGangJinType)(byte)F.FrameIndex);
                                    F.EndHook = gt;
                                }
                            }
                        }
                        // The last point is moved against the one before it, so at least two
                        // points are needed.
                        F.Points[bh - 1] = GangJinPoint.MovePoint(F.Points[bh - 1], F.Points[bh - 2], @do);
                        F.IsCut = true;
                    }
                }
            }
            /// <summary>
            /// For 上部筋 replacements, b is removed from LeftBars and RightBars and a is appended at
            /// the end, so a takes the list's last position rather than b's. Every call, of any
            /// type, also goes to the base.
            /// </summary>
            internal override void FilterCandidate(BeamBar a, BeamBar b, BeamGangJinType c)
            {
                if (c == BeamGangJinType.上部筋)
                {
                    if (LeftBars.IndexOf(b) > -1)
                    {
                        LeftBars.Remove(b); LeftBars.Add(a);
                    }
                    if (RightBars.IndexOf(b) > -1)
                    {
                        RightBars.Remove(b); RightBars.Add(a);
                    }
                }
                base.FilterCandidate(a, b, c);
            }
            /// <summary>
            /// BarType is set before each group of calls: 下部筋 under IsCalcJCL, else 上部筋 for
            /// LeftBars and RightBars and 垂直加腋筋 for the haunch lines. The haunch lines are skipped
            /// under IsCalcJCL.
            /// </summary>
            internal override void ProcessGroups(List<BeamBar> Data, Action<LayerKey, BeamGangJinType, int, HookModel[], List<double[]>> action)
            {
                if (Owner.Settin.IsCalcJCL) BarType = BeamGangJinType.下部筋;
                else BarType = BeamGangJinType.上部筋;
                BuildHookedBars(Data, LeftBars, action);
                BuildHookedBars(Data, RightBars, action);
                if (!Owner.Settin.IsCalcJCL)
                {
                    BarType = BeamGangJinType.垂直加腋筋;
                    BuildHookedBars(Data, HaunchStartLines, action);
                    BuildHookedBars(Data, HaunchEndLines, action);
                }
                // After this piece's own bars, the same Data and action are handed to Child.
                if (Child != null) Child.ProcessGroups(Data, action);
            }
            /// <summary>
            /// Returns bars with FrameIndex b and an Anchor equal to a. A null or empty list, or b
            /// below 1, gives a new empty list.
            /// </summary>
            protected static List<BeamBar> FilterLinesByGroup(List<BeamBar> data, JB_ZJ a, int b)
            {
                if (data == null || data.Count == 0) return new List<BeamBar>();
                else if (b < 1) return new List<BeamBar>();
                List<BeamBar> l = data.Where(F => F.FrameIndex == b && Equals(F.Anchor, a)).ToList();
                // A bar whose first two points differ in Y gets a new second point built from that
                // point's Z and the first point's Y. This changes bars that data also holds.
                l.ForEach(X => { if (X.Points[0].Y != X.Points[1].Y) X.Points[1] = new GangJinPoint(X.Points[1].Z, X.Points[0].Y); });
                return l;
            }
            protected static List<BeamBar> SelectExtremeLines(List<BeamBar> data, JB_ZJ a, bool b)
            {
                if (data == null || data.Count == 0) return new List<BeamBar>();
                // Only FrameIndex 4 bars; if none match, an empty list is returned.
                List<BeamBar> s = data.Where(F => F.FrameIndex == 4 && Equals(F.Anchor, a)).ToList();
                if (s.Count == 0) return new List<BeamBar>();
                // b true keeps the bars at the lowest ParentNode.Level and b false those at the
                // highest ChildNode.Level. Ties are all kept, e.g. parent levels 2, 1 and 1 return
                // the two level-1 bars.
                if (b)
                {
                    int sTag = s.Min(F => F.ParentNode.Level);
                    return s.Where(F => F.ParentNode.Level == sTag).ToList();
                }
                else
                {
                    int eTag = s.Max(F => F.ChildNode.Level);
                    return s.Where(F => F.ChildNode.Level == eTag).ToList();
                }
            }
            /// <summary>
            /// Forward and reverse differ only in AlignLines' second argument; the third is false
            /// for both.
            /// </summary>
            void ProcessGroupForward(BarGroup a) => AlignLines(a, false, false);
            void ProcessGroupReverse(BarGroup a) => AlignLines(a, true, false);
            /// <summary>
            /// Inclusive: a point exactly at StartPoint.X counts as past.
            /// </summary>
            bool IsPastAnchorX(GangJinPoint a) => a.X >= StartPoint.X;
        }
    }
}
