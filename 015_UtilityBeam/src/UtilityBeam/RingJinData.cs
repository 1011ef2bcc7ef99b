/*
 * Holds a chain of stirrup segments whose positions come only from a base offset plus the running
 * sum of each node's Length, together with support bounds, joints and tie-bar figures shared by
 * the whole layout. Editing methods change nodes or the offset and then, in most paths, call
 * Recalculate. Recalculate lays out each node between support series built by CreateSeriesList
 * and, when asked to, ends with UpdateFromRidge, which copies ridge-derived values onto every
 * node. WriteFile and ReadFile store the same fields in a fixed order behind a version byte, and
 * CloneViaStream copies an instance by running one into the other. Recalculate reads LeftBounds[0]
 * and RightBounds[0], so those arrays must keep at least one element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using Grand;
using Snow;
using BeamSettings;

namespace UtilityBeam
{
    /// <summary>
    /// A linked list of stirrup segments laid end to end from the base offset. Each node's
    /// Length is its length along the beam, so node order is position order.
    /// </summary>
    [DefaultMember("Item")]
    public class RingJinData : LinkedList<RingJinStruct>
    {
        /// <summary>
        /// Number of groups, set by UpdateFromRidge as the layout length divided by the group
        /// pitch, or copied from the source layout. It is compared in IsSameAs and serialized.
        /// </summary>
        internal ushort GroupCount;

        /// <summary>
        /// Replaced in ChangeVal by the largest of the entered lengths and its own old value, or by
        /// the digits before 号绑扎.
        /// </summary>
        internal ushort BaseLength;
        /// <summary>
        /// ChangeVal edit kind 2 requires exactly this many entered values. WriteFile stores the
        /// count as a single byte, and null is written as zero.
        /// </summary>
        internal ushort[] SegmentLengths;

        /// <summary>
        /// Taken from the first source segment's IsWide in FromBeamLayout. It is only stored in
        /// files of version 3 and later.
        /// </summary>
        internal bool IsClosed;

        /// <summary>
        /// Half the summed SL of the covering left waist bars, using integer division. It is copied
        /// into every node's ExtraFlag.
        /// </summary>
        internal byte Multiplier;

        /// <summary>
        /// FromBeamLayout leaves this unset when the source connector prints as ":".
        /// </summary>
        internal JB_ZJ JbType;

        /// <summary>
        /// Only element 0 is read: it is the coordinate up to which Recalculate builds the left
        /// support series.
        /// </summary>
        internal int[] LeftBounds;

        /// <summary>
        /// Only element 0 is read: it is the coordinate from which Recalculate builds the right
        /// support series.
        /// </summary>
        internal int[] RightBounds;

        /// <summary>
        /// Start coordinate of the first node. Every node position is this value plus the Lengths
        /// of the nodes before it.
        /// </summary>
        private int baseOffset;

        /// <summary>
        /// Stays null until AddJoint or a loaded file supplies joints. It is handed to each node's
        /// layout in Recalculate.
        /// </summary>
        internal RingJinDaJieArray Joints;

        /// <summary>
        /// 首根筋的起始位置
        /// </summary>
        internal int GetBaseOffset()
        {
            return baseOffset;
        }

        internal void SetBaseOffset(int value)
        {
            baseOffset = value;
        }

        /// <summary>
        /// 最终的起始位置
        /// </summary>
        public int TotalLength
        {
            // The end coordinate of the last segment: base offset plus every Length. Example:
            // offset 100 with lengths 500 and 300 gives 900. An empty list gives the offset.
            get
            {
                int ex = GetBaseOffset();
                var t = this.First;
                while (t != null)
                {
                    ex += (int)t.Value.Length;
                    t = t.Next;
                }
                return ex;
            }
        }

        /// <summary>
        /// Zero-based linear walk from First. An index past the end, or a negative one, returns
        /// null.
        /// </summary>
        internal LinkedListNode<RingJinStruct> GetNodeAt(int index)
        {
            Int32 i = 0;
            var h = this.First;
            while (h != null)
            {
                if (index == i)
                    return h;
                h = h.Next;
                i++;
            }
            return null;
        }

        /// <summary>
        /// Returns the first node with the greatest Length; later ties do not replace it.
        /// Returns null on an empty list or when Main_HideGuJin is set.
        /// </summary>
        internal LinkedListNode<RingJinStruct> FindLongestNode()
        {
            if (GeometryHelpers.Setup.Main_HideGuJin)
            {
                return null;
            }
            else
            {
                var t = this.First;
                var t2 = this.First;
                while (t != null)
                {
                    if (t.Value.Length > t2.Value.Length)
                    {
                        t2 = t;
                    }
                    t = t.Next;
                }
                return t2;
            }
        }

        /// <summary>
        /// Finds the first RidgeView in the current editor whose span overlaps this layout and
        /// stops quietly when none does. When changed is true, it recomputes Multiplier and
        /// GroupCount from that ridge. In every case that reaches the node loop, each node then
        /// gets the ridge's single-leg length and the current Multiplier.
        /// </summary>
        internal void UpdateFromRidge(bool changed)
        {
            int begin = GetBaseOffset();
            int end = TotalLength;
            var entities = GarvoriaFrom.CurrentView.editor.GetEntities();
            var GJCollections = entities.Where(x => x is RidgeView).Select(x => (RidgeView)x).ToList();

            RidgeView rv = null;
            foreach (var v in GJCollections)
            {
                int[] pts = v.GetSpanRange();
                // The overlap is inclusive. Example: layout 100..900 and span 900..2000 give x1 =
                // x2 = 900, and that ridge is still taken.
                int x1 = Math.Max(begin, pts[0]);
                int x2 = Math.Min(end, pts[1]);
                if (x1 > x2)
                {
                    continue;
                }
                else
                {
                    rv = v;
                    break;
                }
            }
            if (rv == null)
                return;
            if (changed)
            {
                var xs = rv.GetSpanRange();
                // An end without a pillar is pulled in by a tenth of the ridge Length. Example:
                // span 0..6000 with Length 6000 and no right pillar becomes 0..5400.
                if (rv.ridge.RightPillar == null)
                    xs[1] = xs[1] - rv.ridge.Length / 10;
                if (rv.ridge.LeftPillar == null)
                    xs[0] = xs[0] + rv.ridge.Length / 10;
                // Only non-copied left waist bars that reach from at or before the trimmed start
                // to at or after the trimmed end add their SL.
                int sum = entities.Sum(x =>
                {
                    if (x as BaseGangJinView == null)
                        return 0;
                    BaseGangJinView bas = x as BaseGangJinView;
                    if (bas.GetCategory() != BeamGangJinType.左腰筋)
                        return 0;
                    if (bas.IsCopyOrZiYouHua())
                        return 0;
                    if (bas.StartPoint.X > xs[0])
                        return 0;
                    if (bas.EndPoint.X < xs[1])
                        return 0;
                    return bas.SL;
                });
                // A sum of 0 or 1 halves to 0. The method then returns before touching Multiplier,
                // GroupCount or any node.
                if (sum / 2 == 0)
                    return;
                // Integer halving, e.g. a sum of 5 gives 2.
                Multiplier = (byte)(sum / 2);
                // The group pitch is twice the largest Spacing unless the ridge gives JJ1.
                // GroupCount is the layout length divided by it, e.g. 6000 / 200 = 30.
                int max = this.Max(x => x.Spacing) * 2;
                if (rv.ridge.Rachel.JJ1 > 0)
                    max = rv.ridge.Rachel.JJ1;
                // The quotient is truncated, e.g. 6100 / 200 gives 30.
                GroupCount = (ushort)((end - begin) / max);
            }
            // Every node gets the same MinDis, taken from the section height, and the same
            // ExtraFlag, and is written back to its node.
            ushort guJinDanZhiLen = (ushort)GeometryHelpers.Setup.GetGuJinDanZhiLen(rv.ridge.JieMian.MaxHeight);
            var t = this.First;
            while (t != null)
            {
                var dat = t.Value;
                dat.SingleLegLength = guJinDanZhiLen;
                dat.ExtraFlag = Multiplier;
                t.Value = dat;
                t = t.Next;
            }
        }

        /// <summary>
        /// bs holds start, angle and length. The joint is clipped to the layout's range, and Length
        /// stores the clipped length, not a position. Example: layout 100..5100 and bs {4800, 90,
        /// 600} give Start 4800, Length 300. Returns false when there is no overlap.
        /// </summary>
        internal bool AddJoint(int[] bs)
        {
            int curPos = GetBaseOffset();
            int curEnd = TotalLength;
            int sPos = bs[0];
            // ePos is the joint's end, start plus length. bs[1] goes to Spacing unchanged.
            int ePos = sPos + bs[2];
            curPos = Math.Max(curPos, sPos);
            curEnd = Math.Min(curEnd, ePos);
            // Ranges that only touch are accepted and produce a zero-length joint.
            if (curPos > curEnd)
                return false;
            // The array is created lazily on the first joint that lands inside the layout.
            if (Joints == null)
                Joints = new RingJinDaJieArray();
            Joints.Add(new RingJinDaJie()
            {
                Start = curPos,
                Length = (ushort)(curEnd - curPos),
                Spacing = (ushort)bs[1]
            });
            // Joints are ordered, and overlapping ones merged, before the zones are recomputed from them.
            Joints.MergeOverlaps();
            Recalculate(true);
            return true;
        }

        /// <summary>
        /// Returns the node whose open interval (start, end) holds val, so a value on a boundary,
        /// or at or before the base offset, returns null. Example: offset 100 with lengths 500 and
        /// 300 gives the second node for 601 and null for 600.
        /// </summary>
        internal LinkedListNode<RingJinStruct> FindNodeAtPosition(int val)
        {
            int ex = GetBaseOffset();
            var t = this.First;
            if (val <= ex)
                return null;
            while (t != null)
            {
                var end = ex + (int)t.Value.Length;
                if (val > ex && end > val)
                {
                    return t;
                }
                ex = end;
                t = t.Next;
            }
            return null;
        }

        /// <summary>
        /// 分割箍筋
        /// </summary>
        /// <param name="StartPos"></param>
        /// <returns></returns>
        internal bool SplitAt(int StartPos)
        {
            // Splits the segment that strictly contains StartPos. The split is refused when the
            // left part would be shorter than the node's Spacing, or when StartPos is on a
            // boundary or outside.
            int ex = GetBaseOffset();

            var t = this.First;
            while (t != null)
            {
                var end = ex + (int)t.Value.Length;
                if (StartPos > ex && end > StartPos)
                {
                    // lenp is the left part's length, measured from the node's own start.
                    var lenp = StartPos - ex;
                    if (lenp < t.Value.Spacing)
                        return false;
                    // The right part is a copy of the node with only Length changed, inserted
                    // after it. The original node keeps the left part.
                    var val = t.Value;
                    val.Length = (uint)(end - StartPos);
                    this.AddAfter(t, val);
                    val = t.Value;
                    val.Length = (uint)(StartPos - ex);
                    t.Value = val;
                    // Example: offset 100 and one node of length 500 with Spacing 100, split at
                    // 400, leave two nodes of 300. A split at 150 would give lenp 50 and is
                    // refused.
                    Recalculate(true);
                    return true;
                }
                ex = end;
                t = t.Next;
            }
            return false;
        }

        /// <summary>
        /// Param is an object array holding the edit kind and the node index. Text goes through
        /// JB.Replace first.
        /// </summary>
        internal bool ChangeVal(string text, object Param)
        {
            // p[0] selects the edit kind (0 spec, 1 spacing and sizes, 2 tie-bar lengths) and p[1]
            // is the zero-based node index. An index with no node returns false before any change.
            Object[] p = (Object[])Param;
            text = JB.Replace(text, true);
            var sel = (int)p[1];
            var node = GetNodeAt(sel);
            if (node == null)
                return false;
            var val = node.Value;
            switch ((int)p[0])
            {
                case 0:
                    var exnum = SL_JB_ZJ.Extract(ref text, false);
                    if (exnum == null)
                        return false;
                    // A new SL marks the node Locked. This path does not call Recalculate, which
                    // is the place that clears Locked again.
                    if (val.Spec.SL != exnum.Value.SL)
                        val.Locked = true;
                    val.Spec = exnum.Value;
                    node.Value = val;
                    return true;
                case 2:
                    // The old BaseLength joins the entered values, the largest becomes BaseLength
                    // and the rest, in ascending order, become SegmentLengths. Example: BaseLength
                    // 300 with input "200 500" gives BaseLength 500 and SegmentLengths 200, 300.
                    // No node changes.
                    var intlist = Grand.Text.ToIntS(text);
                    if (intlist.Count != SegmentLengths.Length)
                        return false;
                    intlist.Add(BaseLength);
                    intlist.Sort((a, b) => a.CompareTo(b));
                    BaseLength = (ushort)intlist.Last();
                    intlist.RemoveAt(intlist.Count - 1);
                    SegmentLengths = intlist.Select(a => (ushort)a).ToArray();
                    return true;
                case 1:
                    bool needRefreshSTR = false;
                    // A single digit, then / or 、, then digits. For "4/2", Spacing becomes 4 and
                    // LegCount 2. The match is cut out of the text so that the size patterns below
                    // do not read it again.
                    var r1 = new Regex(@"(?<v1>\d)[\/、](?:(?<v2>\d+))");
                    if (r1.IsMatch(text))
                    {
                        var match = r1.Match(text);
                        var num = ushort.Parse(match.Groups["v1"].Value);
                        needRefreshSTR = num != val.Spacing;
                        val.Spacing = num;
                        val.LegCount = ushort.Parse(match.Groups["v2"].Value);
                        text = r1.Replace(text, "", 1);
                    }
                    var posic = 0;
                    // posic receives the prefix found with the outer size. When no outer size is
                    // found, the inner size and counts are left as they were.
                    var posic2 = GeometryHelpers.TryParseBeamSize(ref text, ref posic, true);
                    if (posic2 != null)
                    {
                        val.OuterSize = posic2.Value;
                        val.OuterPrefix = (ushort)posic;
                        var r3 = new Regex(GeometryHelpers.BeamSizePattern + @"([\d\.]+)");
                        // InnerSize is cleared first, so an outer size given without an inner one
                        // leaves the node with no inner size.
                        val.InnerSize = default(BeamSize);
                        if (r3.IsMatch(text))
                        {
                            var ms = r3.Match(text);
                            text = r3.Replace(text, "", 1);
                            var ee1 = int.Parse(ms.Groups[3].Value);
                            var ee3 = int.Parse(ms.Groups[4].Value);
                            var ee4 = ms.Groups[6].Value == "" ? 0 : int.Parse(ms.Groups[6].Value);
                            val.InnerPrefix = (ushort)(ms.Groups[2].Value == "" ? 0 : int.Parse(ms.Groups[2].Value));
                            // A prefix equal to the first dimension is dropped. A prefix larger
                            // than the dimension is swapped with it by add-and-subtract, so the
                            // prefix holds the smaller value: prefix 8 with dimension 6 becomes
                            // prefix 6 and dimension 8.
                            if (val.InnerPrefix == ee1 && ee1 > 0)
                                val.InnerPrefix = 0;
                            else if (ee1 < val.InnerPrefix && val.InnerPrefix > 0)
                            {
                                ee1 = ee1 + val.InnerPrefix;
                                val.InnerPrefix = (ushort)(ee1 - val.InnerPrefix);
                                ee1 = ee1 - val.InnerPrefix;
                            }

                            // The same swap keeps the second dimension no larger than the third
                            // when both are set, e.g. 10 and 8 become 8 and 10.
                            if (ee3 > ee4 && ee4 > 0)
                            {
                                ee3 = ee3 + ee4;
                                ee4 = ee3 - ee4;
                                ee3 = ee3 - ee4;
                            }
                            val.InnerSize = new BeamSize(ee1, ee3, ee4);
                            // InnerCount defaults to 1 when the trailing part is absent.
                            if (ms.Groups[7].Value != "")
                                val.InnerCount = byte.Parse(ms.Groups[8].Value);
                            else
                                val.InnerCount = 1;
                        }
                    }
                    // BaseLength takes the digits before 号绑扎, and JbType is converted from the tag
                    // text captured before them. The text is not consumed here, so the 绑扎 pattern
                    // below matches the same figure.
                    var r4 = new Regex("([LR] 号拉钩 )(\\d+) 号绑扎");
                    if (r4.IsMatch(text))
                    {
                        var mx = r4.Match(text);
                        BaseLength = ushort.Parse(mx.Groups[2].Value);
                        JbType = (JB_ZJ)mx.Groups[1].Value;
                    }

                    // Without a 绑扎 figure, SingleLegCount is cleared to 0.
                    var r2 = new Regex(@"(\d+) *绑扎");
                    if (r2.IsMatch(text))
                    {
                        var mx = r2.Match(text);
                        val.SingleLegLength = ushort.Parse(mx.Groups[1].Value);
                        val.AuxLength = 0;
                        if (!string.IsNullOrEmpty(mx.Groups[3].Value))
                            val.AuxLength = ushort.Parse(mx.Groups[3].Value);
                        text = r2.Replace(text, "", 1);
                        if (!string.IsNullOrEmpty(mx.Groups[5].Value) && mx.Groups[5].Value != "o")
                            val.SingleLegCount = byte.Parse(mx.Groups[5].Value);
                        else
                            val.SingleLegCount = 1;
                    }
                    else
                        val.SingleLegCount = 0;
                    // The edited copy must be assigned back to the node, or none of the changes
                    // above are kept.
                    node.Value = val;
                    // Only a changed Spacing triggers recalculation of the zones.
                    if (needRefreshSTR) Recalculate(true);
                    return true;
            }
            // Any other edit kind changes nothing and returns false.
            return false;
        }

        /// <summary>
        /// Gives every node the same actual size and clears InnerPrefix. Text without a size
        /// changes nothing and returns false.
        /// </summary>
        internal bool ApplySizeToAll(string text)
        {
            // Only the first size match in the text is used.
            var r3 = new Regex(GeometryHelpers.BeamSizePattern + @"(\d+(?:[\./]\d+)*)");
            if (r3.IsMatch(text))
            {
                var ms = r3.Match(text);
                var ee2 = int.Parse(ms.Groups[3].Value);
                var ee3 = int.Parse(ms.Groups[4].Value);
                var ee4 = ms.Groups[6].Value == "" ? 0 : int.Parse(ms.Groups[6].Value);
                // Unlike ChangeVal, the dimensions are used in the order entered, with no
                // swapping.
                var Info = new BeamSize(ee2, ee3, ee4);

                var t = this.First;
                int i = 0;
                while (t != null)
                {
                    var v = t.Value;
                    v.InnerSize = Info;
                    v.InnerPrefix = 0;
                    i++;
                    t.Value = v;
                    t = t.Next;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 从代码中创建箍筋
        /// </summary>
        /// <param name="BR"></param>
        /// <returns></returns>
        internal static RingJinData FromBeamLayout(BeamRingJin BR)
        {
            if (BR == null)
                return null;
            RingJinData data = new RingJinData();
            data.LeftBounds = BR.PeakLeft;
            data.RightBounds = BR.PeakRight;
            data.SetBaseOffset(BR.First.Value.Start);
            var t = BR.First;
            while (t != null)
            {
                RingJinStruct ndat = RingJinStruct.FromBeamRing(t.Value);
                data.AddLast(ndat);
                t = t.Next;
            }
            data.IsClosed = BR.First.Value.IsWide();
            // The scalar tie-bar fields and the bounds are all set before Recalculate runs,
            // because the layout reads them.
            data.Joints = RingJinDaJieArray.FromData(BR.Records);
            data.Multiplier = (byte)BR.lagou_beishu;
            data.GroupCount = (ushort)BR.lagou_num;
            data.BaseLength = (ushort)BR.lagou_len;
            if (BR.lagou_lens != null && BR.lagou_lens.Count > 0)
                data.SegmentLengths = BR.lagou_lens.Select(a => (ushort)a).ToArray();
            // Recalculate(true) may end in UpdateFromRidge, which can overwrite Multiplier and
            // GroupCount from the ridge.
            data.Recalculate(true);
            // JbType is assigned after the layout and only for a connector that does not print as
            // ":"; otherwise the default value stays.
            if (BR.Connector.ToString() != ":")
                data.JbType = BR.Connector;
            return data;
        }

        /// <summary>
        /// Builds stirrup positions stepping by the setup spacing from ex, towards the right when
        /// orient is 1 and towards the left when it is -1. It stops once the next step would pass
        /// gap, and returns the positions in ascending order.
        /// </summary>
        private List<int> CreateSeriesList(int gap, int orient, int ex)
        {
            List<int> list = new List<int>();
            var val = ex;
            while (true)
            {
                val = val + GeometryHelpers.Setup.GJ_DingCengLL_JJ * orient;
                list.Add(val);
                // Example with step 100, gap 350 and orient 1 from 0: 100, 200 and 300 are added,
                // and the check after 300 sees 400 > 350. From 1000 with orient -1 the list is
                // 900, 800, 700, reversed to 700, 800, 900. A gap smaller than the step still
                // yields one position.
                if (Math.Abs(val - ex + orient * GeometryHelpers.Setup.GJ_DingCengLL_JJ) > gap)
                    break;
            }
            if (list.Count == 0)
                list.Add(ex);
            if (list.Count > 1 && orient == -1)
                list.Reverse();
            return list;
        }

        /// <summary>
        /// 设置支座区箍筋
        /// </summary>
        internal void Recalculate(bool change = true)
        {
            var t = this.First;
            bool autoChange = GeometryHelpers.Setup.GJ_DingCengLL;
            if (autoChange)
            {
                // With the support setting on, a change request without a current view does
                // nothing. Without a view and change false, the beam type falls back to 普通Beam,
                // which turns autoChange off, so loading works without an editor.
                if (GarvoriaFrom.CurrentView == null && change)
                    return;
                switch ((GarvoriaFrom.CurrentView?.editor.BeamView.BeamType) ?? BeamType.普通Beam)
                {
                    case BeamType.主梁2:
                    case BeamType.连梁2:
                        autoChange = true;
                        break;
                    case BeamType.主梁:
                    case BeamType.连梁:
                        autoChange = GeometryHelpers.Setup.CY_KLTOLLK;
                        break;
                    default:
                        autoChange = false;
                        break;
                }
            }
            // Seg_Start is the current node's start coordinate. Block_Start is where the next
            // placement begins and is moved on by LayoutForward through ref. TX is the placement
            // end passed on. ti is a mode passed to LayoutForward: 2 for a single node, 0 after
            // the last node was laid out backward, otherwise 1.
            var Seg_Start = GetBaseOffset();
            var Block_Start = GetBaseOffset();
            var TX = 0;
            var ti = 1;
            if (t == null)
                return;
            while (t != null)
            {
                List<int> cols0 = null, cols1 = null;
                var v = t.Value;
                if (t.Previous == null && t.Next == null)
                {
                    ti = 2;
                    TX = Seg_Start + (int)v.Length;
                    if (autoChange)
                    {
                        // Example for one node from 0 to 6000, step 100 and LeftBounds[0] 500: the
                        // left series is 100..500 and Block_Start becomes 500. With RightBounds[0]
                        // 5500 the right series is 5500..5900 and TX becomes 5500.
                        if (Block_Start < LeftBounds[0])
                        {
                            cols0 = CreateSeriesList(LeftBounds[0] - Block_Start, 1, Block_Start);
                            Block_Start = cols0.Last();
                        }
                        else
                            Block_Start = Block_Start + 50;
                        if (TX > RightBounds[0])
                        {
                            cols1 = CreateSeriesList(TX - RightBounds[0], -1, TX);
                            TX = cols1[0];
                        }
                        else
                            TX = TX - 50;
                    }
                    else
                    {
                        Block_Start = Block_Start + 50;
                        TX = TX - 50;
                    }
                }
                else
                {
                    if (t.Previous == null)//左支座
                    {
                        if (autoChange)
                        {
                            // For the first of several nodes the left series is built with no
                            // check that the start lies left of LeftBounds[0].
                            cols0 = CreateSeriesList(LeftBounds[0] - Block_Start, 1, Block_Start);
                            Block_Start = cols0.Last();
                        }
                        else
                        {
                            Block_Start = Block_Start + 50;
                        }
                    }
                    else if (t.Next == null)//右支座
                    {
                        // The last node was already set by LayoutBackward on the previous pass, so
                        // it is not laid out again.
                        break;
                    }
                    if (t.Next != null && t.Next.Next == null)//跨中
                    {
                        var v2 = t.Next.Value;
                        // TX here is the end of the previous node, or still 0 for the first node,
                        // so TX2 is the end of the last node once the base offset is added. The
                        // Count == 2 branch does that for the case where TX is still 0.
                        var TX2 = TX + (int)v.Length + (int)v2.Length;
                        if (autoChange && TX2 > RightBounds[0])
                        {
                            cols1 = CreateSeriesList(TX2 - RightBounds[0], -1, TX2);
                            TX2 = cols1[0];
                        }
                        else
                            TX2 = TX2 - 50;
                        if (Count == 2)
                        {
                            TX = GetBaseOffset();
                            TX2 = TX2 + GetBaseOffset();
                        }
                        // The last node is laid out backward from its start to TX2. Through ref it
                        // sets TX, the end the current node is then laid out up to, so these two
                        // nodes share one boundary.
                        v2.LayoutBackward(Seg_Start + (int)v.Length, TX2, Joints, change, cols1, ref TX);
                        v2.Locked = false;
                        t.Next.Value = v2;
                        ti = 0;
                    }
                    else
                    {
                        TX = Seg_Start + (int)v.Length;
                    }
                }
                // Block_Start comes back through ref as the position after this node's last
                // stirrup and carries on to the next node.
                v.LayoutForward(Block_Start, TX, Joints, cols0, cols1, change, ti, ref Block_Start);
                v.Locked = false;
                t.Value = v;
                Seg_Start = Seg_Start + (int)v.Length;
                t = t.Next;
                if (t == null)
                    break;
                // Between nodes the block start moves on by the next node's Spacing.
                Block_Start = Block_Start + t.Value.Spacing;
            }
            // ReadFile passes false, so loading skips the ridge lookup. When it runs here,
            // UpdateFromRidge(false) only refreshes the per-node values and keeps Multiplier and
            // GroupCount.
            if (change)
                UpdateFromRidge(false);
        }

        public RingJinData()
        {
            GroupCount = 0;
            // Recalculate reads only element 0 of each bounds array, so 0 is the default support
            // coordinate.
            LeftBounds = new int[] { 0, int.MinValue };
            RightBounds = new int[] { 0, int.MinValue };
            Joints = null;
        }

        /// <summary>
        /// 复制本实例生成新的一个实例
        /// </summary>
        /// <returns></returns>
        internal RingJinData CloneViaStream()
        {
            // The copy goes through the full write and read, so it is recalculated with change
            // false on the way back in. An empty SegmentLengths array or an empty joint list comes
            // back as null.
            Snow.SnowFile f = new Snow.SnowFile();
            WriteFile(f, this);
            f.Position = 0;
            var result = ReadFile(f);
            f.Close();
            return result;
        }

        /// <summary>
        /// 判断本实例是否和给定的实例相同
        /// </summary>
        /// <param name="RJinData"></param>
        /// <returns></returns>
        internal bool IsSameAs(RingJinData RJinData)
        {
            if (Count != RJinData.Count)
                return false;
            if (GroupCount != RJinData.GroupCount)
                return false;
            if (BaseLength != RJinData.BaseLength)
                return false;
            if (JbType != RJinData.JbType)
                return false;
            for (int i = 0; i < Count; i++)
            {
                if (!GetNodeAt(i).Value.CanMerge(RJinData.GetNodeAt(i).Value, false))
                    return false;
                if (!GetNodeAt(i).Value.CanMerge(RJinData.GetNodeAt(i).Value, true))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 查找合适的候选钢筋
        /// </summary>
        /// <param name="al"></param>
        /// <param name="p"></param>
        /// <param name="IsDelLeft"></param>
        /// <param name="fsx"></param>
        /// <returns></returns>
        internal int FindCutX(PartitionLine al, Point3d p, bool IsDelLeft, double fsx)
        {
            Vector3d vp = new Vector3d(p.X, p.Y, 0);
            Bound2d bound = al.GetBounds();
            if (p.Y > bound.Y2 || p.Y < bound.Y1)
                return int.MaxValue;
            for (int i = 1; i < al.PointCount(); i++)
            {
                Point2d lp1 = al.GetPoint(i - 1);
                Point2d lp2 = al.GetPoint(i);
                // Only line segments whose vertical range contains p.Y are tried, in point order.
                if ((p.Y >= lp1.Y && p.Y <= lp2.Y) || (p.Y >= lp2.Y && p.Y <= lp1.Y))
                {
                    int Sx = GetBaseOffset();
                    int End = TotalLength;
                    var ipoint = new Line2d(lp1, lp2).IntersectPoint(new Line2d(new Point2d(Sx, p.Y), new Point2d(End, p.Y)));
                    if (!IsDelLeft && Sx > ipoint.X)
                        return int.MinValue;
                    if (IsDelLeft && End <= ipoint.X)
                        return int.MinValue;
                    Int32 BeginPointX = Sx;
                    var TempStart = First;
                    while (true)
                    {
                        double RPX1 = lp1.X;
                        BeginPointX = BeginPointX + (int)TempStart.Value.Length;
                        if (lp2.X - lp1.X != 0)
                        {
                            // RPX1 is the x where this segment reaches p.Y, or lp1.X for a
                            // vertical segment. Example: lp1 (0,0), lp2 (100,200) and p.Y 100 give
                            // slope 2, an offset of 50 and RPX1 50.
                            var delt = (lp2.Y - lp1.Y) / (lp2.X - lp1.X);
                            delt = (p.Y - lp1.Y) / delt;
                            RPX1 = lp1.X + delt;
                        }
                        // The node range is closed at both ends, so a crossing on a boundary goes
                        // to the earlier node.
                        if ((RPX1 >= Sx) && (RPX1 <= BeginPointX))
                        {
                            // SL becomes the number of stirrup positions that stay: those right of
                            // the cut when deleting left, or those between fsx and the cut
                            // otherwise.
                            var sl = TempStart.Value.Positions.Count(a =>
                            {
                                if (IsDelLeft)
                                    return (a > RPX1);
                                if (Sx == int.MaxValue)
                                    return a <= RPX1;
                                return a > fsx && a <= RPX1;
                            });
                            var val = TempStart.Value;
                            val.Spec.SL = sl;
                            if (IsDelLeft)
                            {
                                while (TempStart.Previous != null)
                                {
                                    Remove(TempStart.Previous);
                                }
                                val.Length = (uint)(BeginPointX - RPX1);
                                // Deleting left drops all earlier nodes, shortens this node to run
                                // from the cut to its end, and moves the base offset to the
                                // truncated cut.
                                SetBaseOffset((Int32)RPX1);
                            }
                            else
                            {
                                while (TempStart.Next != null)
                                {
                                    Remove(TempStart.Next);
                                }

                                // Deleting right drops all later nodes and shortens this node to
                                // end at the cut.
                                val.Length = (uint)(RPX1 - Sx);
                            }
                            TempStart.Value = val;
                            // UpdateFromRidge(true) recomputes the ridge-derived counts for the
                            // shortened layout. Recalculate is not called here.
                            UpdateFromRidge(true);
                            return (Int32)RPX1;
                        }
                        TempStart = TempStart.Next;
                        if (TempStart == null)
                            break;
                        Sx = BeginPointX;
                    }
                }
            }
            return int.MaxValue;
        }

        /// <summary>
        /// sp1 is the first non-zero Spacing, sp2 the first later value that differs, and jg
        /// the first non-zero LegCount. Example: 4, 4, 2 with 100 gives "支座4根,中间2根 间距100mm". An
        /// empty list gives "支座0根 间距0mm".
        /// </summary>
        internal string DescribeWidths()
        {
            int sp1 = 0;
            int sp2 = 0;
            int jg = 0;
            var t = this.First;
            while (t != null)
            {
                if (jg == 0)
                    jg = t.Value.LegCount;
                if (sp1 == 0)
                    sp1 = t.Value.Spacing;
                else if (sp1 != 0 && sp1 != t.Value.Spacing && sp2 == 0)
                {
                    sp2 = t.Value.Spacing;
                    break;
                }
                t = t.Next;
            }

            if (sp2 == 0)
                return "支座" + sp1 + "根 间距" + jg + "mm";
            else
                return "支座" + sp1 + "根,中间" + sp2 + "根 间距" + jg + "mm";
        }

        #region 文件操作

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="RJinData"></param>
        public static void WriteFile(SnowFile file, RingJinData RJinData)
        {
            // Format version written is 4. ReadFile reads the fields back in exactly this order,
            // so the two must change together.
            file.WriteByte(4);
            file.WriteByte(RJinData.Multiplier);
            RJinData.JbType.Write(file);
            file.WriteUInt16(RJinData.BaseLength);
            file.WriteUInt16(RJinData.GroupCount);
            file.WriteInt32(RJinData.GetBaseOffset());
            file.WriteInt32Array(RJinData.LeftBounds);
            file.WriteInt32Array(RJinData.RightBounds);
            //写起始筋
            var t = RJinData.First;
            // Each node is preceded by true and the chain ends with false, so an empty list writes
            // a single false.
            file.WriteBool(t != null);
            while (t != null)
            {
                t.Value.Write(file);
                t = t.Next;
                file.WriteBool(t != null);
            }
            // The joint block is written only when at least one joint exists, behind a presence
            // flag.
            bool haveRanAdj = RJinData.Joints != null && RJinData.Joints.Count > 0;
            file.WriteBool(haveRanAdj);
            if (haveRanAdj)
                RJinData.Joints.Write(file);
            //写R字筋
            file.WriteBool(RJinData.IsClosed);
            int count = RJinData.SegmentLengths == null ? 0 : RJinData.SegmentLengths.Length;
            file.WriteByte((byte)count);
            for (int i = 0; i < count; i++)
                file.WriteUInt16(RJinData.SegmentLengths[i]);
        }


        /// <summary>
        /// 读取文件
        /// </summary>
        /// <returns></returns>
        public static RingJinData ReadFile(SnowFile file)
        {
            // Older files differ. Below version 4 an extra flag follows GroupCount and is applied
            // to every node's SingleLegCount. Version 1 has two unused ints instead of the bounds,
            // which keep their constructor values. Below version 3, IsClosed and SegmentLengths
            // are absent.
            int fileVersion = file.ReadByte();

            RingJinData RJinData = new RingJinData();

            RJinData.Multiplier = file.ReadByte();
            RJinData.JbType = file.ReadObject<JB_ZJ>();
            RJinData.BaseLength = file.ReadUInt16();
            RJinData.GroupCount = file.ReadUInt16();
            // Holds the old per-file flag that files below version 4 apply to every node's
            // SingleLegCount.
            byte isTKConst = 0;
            if (fileVersion < 4)
                isTKConst = (byte)(file.ReadBool() ? 1 : 0);
            RJinData.SetBaseOffset(file.ReadInt32());
            if (fileVersion == 1)
            {
                file.ReadInt32();
                file.ReadInt32();
            }

            if (fileVersion > 1)
            {
                RJinData.LeftBounds = file.ReadInt32Array();
                RJinData.RightBounds = file.ReadInt32Array();
            }
            // Reads nodes for as long as the preceding flag is true, mirroring the chain written
            // by WriteFile.
            var added = file.ReadBool();
            while (added)
            {
                RingJinStruct rs = new RingJinStruct();
                rs.Read(file);
                if (fileVersion < 4)
                    rs.SingleLegCount = isTKConst;
                RJinData.AddLast(rs);
                added = file.ReadBool();
            }
            {
                if (file.ReadBool())
                    RJinData.Joints = file.ReadObject<RingJinDaJieArray>();
            }

            //读取R字筋
            {
                if (fileVersion > 2)
                {
                    RJinData.IsClosed = file.ReadBool();
                    var dlen = file.ReadByte();
                    // A stored count of zero leaves SegmentLengths null rather than creating an
                    // empty array.
                    if (dlen > 0)
                    {
                        RJinData.SegmentLengths = new ushort[dlen];
                        for (int i = 0; i < dlen; i++)
                            RJinData.SegmentLengths[i] = file.ReadUInt16();
                    }
                }
            }
            // Positions are recomputed instead of trusted. With change false this needs no open
            // view and skips the ridge lookup.
            RJinData.Recalculate(false);
            return RJinData;
        }
        #endregion
    }
}
