/*
 * Draws, edits and reports a chain of segments held in a RingJinData linked list of RingJinStruct
 * values, laid end to end along X from the data's base offset. Draw renders the boundaries, marks
 * and labels of each node. GetGripPoints places a grip at every boundary, and MoveGripPoints reads
 * a dragged grip's SourceIndex (0 for the start, -1 for the end, otherwise an interior boundary)
 * to lengthen, shorten, merge or remove nodes before calling Recalculate. BuildReport walks the
 * same nodes, adds hanger intersections from an overlapping RidgeView, and queues grouped CutItem
 * entries into a BookLayoutWriter. ReadFiele and WriteFiele must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Grand;
using Snow;
using BeamSettings;
using BookLayout;
using CuttingModel;
namespace UtilityBeam
{
    /// <summary>
    /// 鼓筋图元类 与 鼓筋数据类 构成主从关系
    /// </summary>
    public class RingJinView : Entity, IDrag
    {
        #region 成员

        /// <summary>
        /// Translation used by Draw. Grips take only its Y, panels sit 300 above its Y, and Drag
        /// changes only its Y.
        /// </summary>
        internal Point3d Origin;
        /// <summary>
        /// 鼓筋数据
        /// </summary>
        internal RingJinData RingData;
        #endregion

        #region 构造

        /// <summary>
        /// Leaves RingData null; ReadFiele assigns both fields later.
        /// </summary>
        public RingJinView()
        {
            Origin = new Point3d();
            RingData = null;
        }

        public RingJinView(RingJinData data)
        {
            Origin = new Point3d();
            this.RingData = null;
            // Stores what data.CloneViaStream returns, so data must not be null.
            this.RingData = data.CloneViaStream();
        }
        #endregion

        #region 重写

        /// <summary>
        /// 
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Geometry g)
        {
            // Nothing is drawn without data. The PushMatrix that follows is balanced by the final
            // PopMatrix, and each inner push in the label loop has its own pop.
            if (RingData == null) return;
            g.PushMatrix();
            // All later X values, node boundaries and Positions alike, are drawn relative to
            // Origin.
            g.Translated(Origin); //定位鼓筋的位置

            //画 轴线
            LinkedListNode<RingJinStruct> ge = RingData.First;
            // Only the first node is checked. Every node's Positions is enumerated further down.
            if (ge.Value.Positions == null) RingData.Recalculate(false);
            // qidian and zhongdian are the start and end X of the current node; the first node
            // spans from the base offset to the base offset plus its Length.
            int qidian = RingData.GetBaseOffset();
            int zhongdian = RingData.GetBaseOffset() + (int)ge.Value.Length;
            // Draws one vertical tick at each node start and one more at the final end, so n nodes
            // give n+1 ticks. Example: base 0 with lengths 300 and 500 gives ticks at 0, 300 and
            // 800, and zhongdian is left at 800 for the horizontal line.
            while (ge != null)
            {
                g.SetColor(VerClass.DeepPinkMark);
                g.DrawPolyline(new Point2d[] { new Point2d(qidian, 100), new Point2d(qidian, -100) }, VerClass.LabelSpacing, false);
                qidian = zhongdian;
                ge = ge.Next;
                if (ge == null)
                {
                    // The last node has no successor to supply a new end, so its end tick is drawn
                    // here before the loop exits.
                    g.DrawPolyline(new Point2d[] { new Point2d(zhongdian, 100), new Point2d(zhongdian, -100) }, VerClass.LabelSpacing, false);
                    break;
                }
                zhongdian = qidian + (int)ge.Value.Length;
            }
            //画 红线
            g.DrawPolyline(new Point2d[] { new Point2d(RingData.GetBaseOffset(), 0), new Point2d(zhongdian, 0) }, VerClass.LabelSpacing, false);
            //画 鼓筋大街
            if (RingData.Joints != null)
                RingData.Joints.Draw(g, new Point2d(RingData.GetBaseOffset(), 0), null);

            //文字
            LinkedListNode<RingJinStruct> strend = RingData.FindLongestNode();
            // Second pass over the nodes, with qidian reset to the base offset. n counts nodes and
            // is passed to EditText with every label of that node.
            ge = RingData.First;
            qidian = RingData.GetBaseOffset();
            int n = 0;
            while (ge != null)
            {
                //画 标识线 
                g.SetColor(Color.Gold);
                // Positions are drawn as given, without adding qidian, so they are X values in the
                // same frame as the boundaries.
                ge.Value.Positions.ForEach(x => g.DrawPolyline(new Point2d[] { new Point2d(x, 50), new Point2d(x, -50) }, VerClass.LabelSpacing, false));

                Point2d zuobiao_1 = new Point2d(qidian, 0);
                Point2d zuobiao_2 = new Point2d(qidian + ge.Value.Length, 0);

                // Midpoint of the node, used as the anchor for the second label and for the
                // coordinate list.
                Point3d wenzizhongxin = new Point3d(qidian + ge.Value.Length * 0.5, 0, 0);

                //文字
                bool isend = strend == null || strend.Equals(ge);
                // strs needs at least two entries: strs[0] is drawn along the node and strs[1]
                // below it, with lines appended to it.
                var strs = ge.Value.GetLabels(isend);
                // SingleLegLength is always appended. AuxLength is appended only when positive, and
                // "(" plus SingleLegCount only when it is above 1. With SingleLegLength 3, AuxLength 0 and
                // SingleLegCount 2, the text gains "\n3(2".
                if (isend && ge.Value.SingleLegCount > 0)
                {
                    //数量
                    strs[1] += "\n" + ge.Value.SingleLegLength + (ge.Value.AuxLength <= 0 ? "" : "\n" + ge.Value.AuxLength);
                    if (ge.Value.SingleLegCount > 1) strs[1] += "(" + ge.Value.SingleLegCount;
                }

                // The grade and BaseLength line is added only when GroupCount is positive and
                // JbType.ZJ is nonzero.
                if (isend && RingData.GroupCount > 0 && RingData.JbType.ZJ != 0)
                    strs[1] += "\n" + RingData.JbType + " " + RingData.BaseLength;

                //鼓筋类型
                g.SetColor(ge.Value.Locked ? Color.Red : VerClass.CyanAlternate);
                // Each EditText call gets a field index (0 here, 1 and 2 below), the node index n
                // and the raw text. Only the drawn copy goes through JB.Replace.
                g.EditText(new object[] { 0, n, strs[0] });
                // The first label follows the node's line from its start point to its end point.
                Geometry.DrawLineString(g, JB.Replace(strs[0], false), zuobiao_1, zuobiao_2, 200, 80, VerClass.EffectiveScale());

                // This inner frame lowers the second label by 80. It stays pushed through the
                // optional coordinate block and is popped afterwards.
                g.PushMatrix();
                g.Translated(new Point3d(0, -80, 0));
                g.SetColor(VerClass.CyanAlternate);
                g.EditText(new object[] { 1, n, strs[1] });
                g.DrawMString(JB.Replace(strs[1], false), wenzizhongxin, 200, 0, VerClass.EffectiveScale(), 9);

                // The column X list is shown only on the chosen node, and only when there are
                // groups and at least one segment length.
                if (isend && RingData.GroupCount > 0 && RingData.SegmentLengths != null && RingData.SegmentLengths.Length != 0)
                {
                    g.PushMatrix();
                    // Moves below the second label by 200 per line plus half a line. Example:
                    // strs[1] with two newlines has three lines, so the offset is -200 × 3.5 =
                    // -700.
                    g.Translated(new Point3d(0, -200 * (strs[1].Count(F => F == '\n') + 1.5), 0));
                    g.DrawString("行排列柱截面X坐标:", wenzizhongxin, 200, 0, VerClass.EffectiveScale(), 9);
                    string ssx = string.Join(",", RingData.SegmentLengths);
                    g.EditText(new object[] { 2, n, ssx });
                    // The joined SegmentLengths are drawn a further 200 lower at the node midpoint
                    // X.
                    g.DrawString(ssx, new Point3d(wenzizhongxin.X, -200, 0), 200, 0, VerClass.EffectiveScale(), 9);
                    g.PopMatrix();
                }

                g.PopMatrix();
                // Advances by the node length so the next node's label range starts where this one
                // ended.
                qidian = qidian + (int)ge.Value.Length;
                ge = ge.Next;
                n++;
            }
            g.PopMatrix();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ReceiveInput(string txt, object data)
        {            
            // Passes the edited text and its data straight to RingData.ChangeVal and returns its
            // result; this view does nothing else with them.
            return this.RingData.ChangeVal(txt, data);
        }

        /// <summary>
        /// Adds one grip at the start of each node and one extra grip at the end of the last node,
        /// so n nodes give n+1 grips with SourceIndex 0 to n-1 and -1 for the end. Example: base
        /// 100 with lengths 300 and 500 gives grips at 100 (0), 400 (1) and 900 (-1).
        /// </summary>
        public override void GetGripPoints(List<Grip> grips)
        {
            LinkedListNode<RingJinStruct> ge = RingData.First;
            // An empty list adds no grips.
            bool isNextNotNull = ge != null;
            int n = 0;
            GuJinGrip qidian_GuJinGrip = null;
            int qidian = RingData.GetBaseOffset();
            while (isNextNotNull)
            {
                // X is the boundary position without Origin.X, while Y is Origin.Y.
                Grip g = new GuJinGrip(new Point3d(qidian, Origin.Y, 0), n);
                grips.Add(g);
                // Only the start grip and the end grip carry RangeStart and RangeEnd, which are
                // the data's start and end X before any drag. MoveGripPoints reads RangeStart from
                // the start grip.
                if (n == 0)
                {
                    ((GuJinGrip)g).RangeStart = qidian;
                    qidian_GuJinGrip = (GuJinGrip)g;
                }
                if (ge.Next == null)
                {
                    // Set on the start grip once the last node is reached and copied to the end
                    // grip, so both grips share one range.
                    qidian_GuJinGrip.RangeEnd = qidian + (int)ge.Value.Length;
                    g = new GuJinGrip(new Point3d(qidian_GuJinGrip.RangeEnd, Origin.Y, 0), -1);
                    ((GuJinGrip)g).RangeStart = qidian_GuJinGrip.RangeStart;
                    ((GuJinGrip)g).RangeEnd = qidian_GuJinGrip.RangeEnd;
                    grips.Add(g);
                }
                qidian = qidian + (int)ge.Value.Length;

                ge = ge.Next;
                isNextNotNull = ge != null;
                n++;
            }
        }

        /// <summary>
        /// Adds one RingRemovePanel per joint, at the joint's midpoint X and 300 above Origin.Y,
        /// tagged with its index in Joints. Without joints no panels are added.
        /// </summary>
        public override void GetGripPanels(List<GripPanel> panels)
        {
            if (RingData.Joints != null)
            {
                for (int i = 0; i < RingData.Joints.Count; i++)
                {
                    RingJinDaJie rj = RingData.Joints[i];
                    panels.Add(new Widgets.RingRemovePanel(new Point2d(rj.Start + rj.Length / 2, Origin.Y + 300), i));
                }
            }
        }

        /// <summary>
        /// Applies a grip drag to node lengths, using only the X of offset. RingJinStruct is a
        /// value type (see FindRingStruct), so every edited copy must be written back to its node
        /// before Recalculate(true) runs at the end. Grips other than GuJinGrip are ignored.
        /// </summary>
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if (g is GuJinGrip)
            {
                GuJinGrip ggip = (GuJinGrip)g;
                // The rounded offset is kept on the grip because the clamps below may lower it and
                // later steps read it from there.
                ggip.DragOffset = GeometryHelpers.UserSettings.RoundToStep(offset.X);

                if (ggip.SourceIndex == 0)
                {
                    // changji is a copy of the first node; its changes take effect only at the
                    // write-back after the branch.
                    RingJinStruct changji = RingData.First.Value;
                    //设计到 柱的端点约束
                    if (ggip.MatchedRidge != null)
                    {
                        // With a matched ridge, the start may not pass a left limit taken from the
                        // span start. The limit is the span start plus CY_XTLBaoHuCeng when there
                        // is no left pillar, minus half of (ILength - 100) when the left pillar
                        // has a left ridge, and minus ILength plus 100 otherwise. Example: span
                        // start 1000 and ILength 500 with a left ridge give 800.
                        int[] PillarBase = ggip.MatchedRidge.GetSpanRange();
                        int xiangdui = 0;
                        if (ggip.MatchedRidge.ridge.LeftPillar == null) xiangdui = PillarBase[0] + GeometryHelpers.UserSettings.CY_XTLBaoHuCeng;
                        else if (ggip.MatchedRidge.ridge.LeftPillar.LeftRidge != null)
                            xiangdui = PillarBase[0] - (ggip.MatchedRidge.ridge.LeftPillar.ILength - 100) / 2;
                        else
                            xiangdui = PillarBase[0] - ggip.MatchedRidge.ridge.LeftPillar.ILength + 100;
                        // Clamps the offset so the grip lands on the limit instead of passing it.
                        if (ggip.Point.X + ggip.DragOffset < xiangdui) ggip.DragOffset = xiangdui - GeometryHelpers.RoundToTenth(ggip.Point.X);
                    }
                    // A lone node has no second node to pass to; it keeps one spacing at its end,
                    // as the second node does below.
                    if (RingData.Count == 1 && ggip.DragOffset >= changji.Length) ggip.DragOffset = (int)changji.Length - (int)changji.Spacing;

                    // The base offset moves by the full offset. Node lengths are changed below so
                    // that the end of the first node stays where it was.
                    RingData.SetBaseOffset(RingData.GetBaseOffset() + ggip.DragOffset);

                    // Dragging left grows the first node by the same amount, which keeps its end
                    // fixed.
                    if (ggip.DragOffset < 0) changji.Length = changji.Length + (uint)Math.Abs(ggip.DragOffset);
                    else
                    {
                        // Moving to or past the first node's end drops that node, and the second
                        // node then starts at the new base offset.
                        if (ggip.DragOffset >= changji.Length)
                        {
                            RingJinStruct nex_changji = RingData.GetNodeAt(1).Value;
                            int zhongdian = ggip.RangeStart + (int)changji.Length + (int)nex_changji.Length;
                            // When the new start also passes the second node's end (zhongdian),
                            // that node is reset to Spacing and the start is pulled back to
                            // zhongdian minus it. Example: RangeStart 1000, lengths 300 and 500,
                            // so zhongdian is 1800. A drag of +400 gives a second node of 400. A
                            // drag of +900 takes the reset branch.
                            if (RingData.GetBaseOffset() >= zhongdian)
                            {
                                nex_changji.Length = nex_changji.Spacing;
                                RingData.SetBaseOffset(zhongdian - (int)nex_changji.Length);
                            }
                            else
                            {
                                nex_changji.Length = (uint)(zhongdian - RingData.GetBaseOffset());
                            }
                            // RemoveFirst makes the second node first, so the write-back below
                            // targets it.
                            RingData.RemoveFirst();
                            changji = nex_changji;
                        }
                        else changji.Length = changji.Length - (uint)ggip.DragOffset;
                    }
                    // Writes the edited copy into whichever node is now first.
                    RingData.First.Value = changji;
                    if (changji.Length == 0) RingData.RemoveLast();
                }
                else if (ggip.SourceIndex == -1)
                {
                    // cj is a copy of the last node and is written back after the branch.
                    RingJinStruct cj = RingData.Last.Value;
                    //设计到 柱的端点约束
                    if (ggip.MatchedRidge != null)
                    {
                        // The upper limit mirrors the start case, measured from the span end. It
                        // is the span end minus CY_XTLBaoHuCeng with no right pillar, plus half of
                        // (ILength - 100) when the right pillar has a right ridge, and plus the
                        // pillar's Length minus 100 otherwise.
                        int[] PillarBase = ggip.MatchedRidge.GetSpanRange();
                        int xiangdui = 0;
                        if (ggip.MatchedRidge.ridge.RightPillar == null) xiangdui = PillarBase[1] - GeometryHelpers.UserSettings.CY_XTLBaoHuCeng;
                        else if (ggip.MatchedRidge.ridge.RightPillar.RightRidge != null)
                            xiangdui = PillarBase[1] + (ggip.MatchedRidge.ridge.RightPillar.ILength - 100) / 2;
                        else
                            xiangdui = PillarBase[1] + ggip.MatchedRidge.ridge.RightPillar.Length - 100;
                        if (ggip.Point.X + ggip.DragOffset > xiangdui) ggip.DragOffset = xiangdui - GeometryHelpers.RoundToTenth(ggip.Point.X);
                    }

                    if (ggip.DragOffset < 0)
                    {
                        // Dragging left by more than the last node's length passes the remainder
                        // back to earlier nodes. Example: lengths 300 and 500 dragged by -600 give
                        // ch -100. The last node becomes 0 and the node before it becomes 200, so
                        // the end moves from 800 to 200 past the base.
                        int ch = ggip.DragOffset + (int)cj.Length;
                        if (ch > 0) cj.Length = (uint)ch;
                        else
                        {
                            cj.Length = 0;
                            var pre = RingData.Last.Previous;
                            // Each earlier node absorbs the deficit. A node that reaches zero is
                            // removed and the walk continues to the node before it. A node that
                            // stays positive is written back and ends the loop. If the nodes run
                            // out, the rest of the deficit is dropped.
                            while (ch <= 0 && pre != null)
                            {
                                RingJinStruct prev = pre.Value;
                                ch += (int)prev.Length;
                                prev.Length = (uint)(ch < 0 ? 0 : ch);
                                if (prev.Length == 0)
                                {
                                    var p2 = pre.Previous;
                                    RingData.Remove(pre);
                                    pre = p2;
                                }
                                else pre.Value = prev;
                            }

                        }
                    }
                    else cj.Length = cj.Length + (uint)Math.Abs(ggip.DragOffset);

                    // The last node is written back first, and then removed if it was cut to zero.
                    RingData.Last.Value = cj;
                    if (cj.Length == 0) RingData.RemoveLast();
                }
                else
                {
                    // An interior grip sits between the node before it (前端鼓筋) and the node at
                    // SourceIndex (hou端鼓筋). The drag moves length from one to the other, so the
                    // overall end does not move.
                    LinkedListNode<RingJinStruct> 前端鼓筋 = null;
                    // An index below Count takes the Previous of the node at that index; any other
                    // index takes the node at SourceIndex - 1 directly.
                    if (ggip.SourceIndex < RingData.Count) 前端鼓筋 = RingData.GetNodeAt(ggip.SourceIndex).Previous;//不是尾端，正常
                    else 前端鼓筋 = RingData.GetNodeAt(ggip.SourceIndex - 1);//是尾端特殊处理
                    RingJinStruct XingJin = 前端鼓筋.Value;
                    // Dragging left shortens the earlier node. If that would reach zero or less,
                    // the node is set to zero and the offset is clamped to minus its length, so
                    // the later node grows only by what the earlier one lost. Example: lengths 300
                    // and 500 dragged by -400 give 0 and 800, and the empty node is removed
                    // further down.
                    if (ggip.DragOffset < 0)
                    {
                        int ch = ggip.DragOffset + (int)XingJin.Length;
                        if (ch <= 0)//超过 XingJin 长度范围
                        {
                            ch = 0;
                            ggip.DragOffset = -(int)前端鼓筋.Value.Length;
                        }
                        XingJin.Length = (uint)ch;
                    }
                    else XingJin.Length = XingJin.Length + (uint)Math.Abs(ggip.DragOffset);

                    // The later node gains whatever the earlier node lost, or loses whatever it
                    // gained.
                    LinkedListNode<RingJinStruct> hou端鼓筋 = RingData.GetNodeAt(ggip.SourceIndex);
                    RingJinStruct XingJin2 = hou端鼓筋.Value;
                    if (ggip.DragOffset < 0) XingJin2.Length = XingJin2.Length + (uint)Math.Abs(ggip.DragOffset);
                    else
                    {
                        // Dragging right to or beyond the later node's end merges the two nodes.
                        // The earlier node is set to zhongdian minus its own start, which is both
                        // lengths, and the node at SourceIndex is removed. Example: 300 and 500
                        // dragged by +600 leave a single node of 800.
                        if (ggip.DragOffset >= XingJin2.Length)
                        {
                            int qidian = GeometryHelpers.RoundToTenth(ggip.Point.X);
                            RingJinStruct hou_XingJin2 = RingData.GetNodeAt(ggip.SourceIndex).Value;
                            int zhongdian = qidian + (int)hou_XingJin2.Length;
                            int move_zhongdian = qidian + ggip.DragOffset;
                            if (RingData.Count > ggip.SourceIndex && move_zhongdian >= zhongdian)//不是尾端 正常
                            {
                                move_zhongdian = qidian - (int)前端鼓筋.Value.Length;
                                XingJin.Length = (uint)(zhongdian - move_zhongdian);
                            }
                            else
                            {
                                qidian = qidian - (int)XingJin2.Length;
                                hou_XingJin2.Length = (uint)(zhongdian - qidian);
                            }
                            RingData.Remove(RingData.GetNodeAt(ggip.SourceIndex));
                        }
                        else XingJin2.Length = XingJin2.Length - (uint)Math.Abs(ggip.DragOffset);
                    }

                    // Writes both edited copies back into their nodes.
                    前端鼓筋.Value = XingJin;
                    hou端鼓筋.Value = XingJin2;
                    // Zero-length nodes on either side of the grip are removed so no empty segment
                    // stays in the chain.
                    if (XingJin2.Length == 0) RingData.Remove(hou端鼓筋);
                    if (XingJin.Length == 0)
                    { //移除 中间为0 的鼓筋
                        RingData.Remove(前端鼓筋);
                    }
                }
                // Runs after every GuJinGrip drag, once the node list is final.
                RingData.Recalculate(true);
            }
        }

        /// <summary>
        /// Reads in the same order WriteFiele writes: a leading byte that is discarded, Origin, the
        /// ring data, and then the base entity fields.
        /// </summary>
        public override void ReadFiele(SnowFile f)
        {
            f.ReadByte();
            Origin = f.ReadPoint3d();
            RingData = RingJinData.ReadFile(f);
            base.ReadFiele(f);
        }

        public override void WriteFiele(SnowFile f)
        {
            // The leading byte is always written as 0, and ReadFiele skips it without checking.
            f.WriteByte(0);
            f.WritePoint3d(Origin);
            RingJinData.WriteFile(f, RingData);
            base.WriteFiele(f);
        }
        #endregion

        #region 批量建模剪力墙底图

        /// <summary>
        /// 鼓筋
        /// </summary>
        /// <param name="book"></param>
        internal void BuildReport(BookLayoutWriter book, List<RidgeView> ListView, int NumK, int[] nKxrange)
        {
            // NumK becomes the Length of every width, outer and restraint item. Inner items
            // multiply it by InnerCount and paired items by SingleLegCount.
            int GarvoriaSL = NumK;
            // The beam type comes from the first view, so ListView must not be empty.
            BeamType beamType = ListView[0].ridge.view.CurrentBeamType;
            // isXz2 selects the second kind text for width items. It is set for a support beam
            // type with FiveDimensionCheckEnabled, or for 墙梁 and 墙柱 with FiveDimensionFlagEnabled.
            bool isXz2 = (VerClass.IsSupportBeamType(beamType) && GeometryHelpers.UserSettings.FiveDimensionCheckEnabled)
                || ((beamType == BeamType.墙梁 || beamType == BeamType.墙柱) && GeometryHelpers.UserSettings.FiveDimensionFlagEnabled);
            string xz1 = isXz2 ? "翼墙2" : "翼墙";

            int qidian = RingData.GetBaseOffset();
            // TotalLength is compared with span ends here and with positions in HasRingAt, so it
            // serves as the end X of the data.
            int zongChang = RingData.TotalLength;
            string BeiZhu = "";
            string JianJuZhiGuStr = RingData.DescribeWidths();
            // Starts a new group in the book before any item for this data is queued.
            book.AdvanceGroup();

            RidgeView view = null;
            // Picks the first view whose span overlaps the range from the base offset to
            // TotalLength. Its remark, with one string-table entry removed, becomes the Note of
            // later items. If no view overlaps, view stays null, BeiZhu stays empty and the hanger
            // handling is skipped.
            foreach (RidgeView rv in ListView)
            {
                int[] range = rv.GetSpanRange();
                int start = Math.Max(qidian, range[0]);
                int end = Math.Min(zongChang, range[1]);
                if (start > end) continue;
                view = rv;
                BeiZhu = rv.ridge.GetBeiZhu(true).Replace(StringResources.StringTable.GetString2(50940), "");
                break;
            }

            // Width items are queued only when GroupCount is nonzero. Each has quantity GroupCount
            // times its count and a Size built from its length.
            if (RingData.GroupCount != 0)
            {
                Action<int, int> addHook = (LaGouL, sl) => book.QueueWidthItem(new CutItem
                {
                    Length = GarvoriaSL,
                    Kind = xz1,
                    Quantity = RingData.GroupCount * sl,
                    Grade = RingData.JbType,
                    Name = JianJuZhiGuStr,
                    Remark = RingData.GroupCount.ToString(),
                    Size = new BeamSize(LaGouL, 0),
                    Extra = StringResources.StringTable.GetString2(86762)
                });
                // A closed ring lists every segment length plus BaseLength and queues one item per
                // distinct value with its count. Example: SegmentLengths 200, 300, 200 with
                // BaseLength 300 give 200 with count 2 and 300 with count 2. An open ring queues a
                // single item for BaseLength with Multiplier as its count.
                if (RingData.IsClosed)
                {
                    List<ushort> lengths = RingData.SegmentLengths != null ? RingData.SegmentLengths.ToList() : new List<ushort>();
                    lengths.Add(RingData.BaseLength);
                    while (lengths.Count > 0)
                    {
                        ushort lgLen = lengths[0];
                        int count = lengths.Count(F => F == lgLen);
                        addHook(lgLen, count);
                        lengths.RemoveAll(F => F == lgLen);
                    }
                }
                else addHook(RingData.BaseLength, RingData.Multiplier);
            }

            // Groups of outer, inner and paired entries, each keyed by its first element, plus
            // groups of restraint CutItems.
            var ListRingW = new List<List<RingJinStruct>>();
            var ListRingN = new List<List<RingJinStruct>>();
            var ListRingDanZhi = new List<List<RingJinStruct>>();
            var kouItems = new List<List<CutItem>>();

            // Each group is keyed by its first element. Outer entries need OuterSize.Width > 0,
            // and inner entries need InnerSize.Width > 0 and InnerCount > 0. For outer entries
            // CanMerge's outer gets true only on an open ring.
            Action<RingJinStruct, bool> Add_OutLines = (R, IsWaiGu) =>
            {
                // Entries are added as value copies, so later edits to the caller's local do not
                // reach the lists.
                bool isFound = false;
                if (IsWaiGu)
                {
                    if (R.OuterSize.Width > 0)
                    {
                        foreach (var item in ListRingW)
                        {
                            var Second = item[0];
                            if (!Second.CanMerge(R, IsWaiGu && !RingData.IsClosed)) continue;
                            item.Add(R);
                            isFound = true;
                            break;
                        }
                        if (!isFound) ListRingW.Add(new List<RingJinStruct> { R });
                    }
                    // Entries with SingleLegCount > 0 also go into ListRingDanZhi. SL counts in the
                    // match only when AuxLength > 0.
                    if (R.SingleLegCount > 0)
                    {
                        bool isExistDanZhi = false;
                        foreach (var item in ListRingDanZhi)
                        {
                            var Second = item[0];
                            if (Second.Spec.JB != R.Spec.JB) continue;
                            if (Second.Spec.ZJ != R.Spec.ZJ) continue;
                            if (Second.SingleLegLength != R.SingleLegLength) continue;
                            if (Second.AuxLength != R.AuxLength) continue;
                            if (R.AuxLength > 0 && Second.Spec.SL != R.Spec.SL) continue;
                            if (Second.SingleLegCount != R.SingleLegCount) continue;
                            isExistDanZhi = true;
                            item.Add(R);
                            break;
                        }
                        if (!isExistDanZhi) ListRingDanZhi.Add(new List<RingJinStruct> { R });
                    }
                }
                else
                {
                    if (R.InnerSize.Width > 0 && R.InnerCount > 0)
                    {
                        foreach (var item in ListRingN)
                        {
                            var Second = item[0];
                            if (!Second.CanMerge(R, IsWaiGu)) continue;
                            item.Add(R);
                            isFound = true;
                            break;
                        }
                        if (!isFound) ListRingN.Add(new List<RingJinStruct> { R });
                    }
                }
            };

            RingJinStruct bh;
            // Walks the nodes again from the base offset; the list must hold at least one node.
            qidian = RingData.GetBaseOffset();
            LinkedListNode<RingJinStruct> ge = RingData.First;
            #region 大循环
            while (true)
            {
                int zhongdian = qidian + (int)ge.Value.Length;
                // Hanger counts to be merged into this node's own outer and inner entries instead
                // of forming entries of their own.
                int GJDistanceToB_W = 0, GJDistanceToB_N = 0;
                // Hangers are examined only when a view overlapped and its ridge has hangingBars.
                if (view != null && view.ridge.hangingBars != null && view.ridge.hangingBars.Count > 0)
                {
                    int start1 = qidian, end1 = zhongdian;
                    // nKxrange narrows the query, and int.MinValue means no limit. A limit is used
                    // only when it lies strictly inside the node. Example: a node from 1000 to
                    // 2000 with nKxrange {1200, int.MinValue} queries 1200 to 2000.
                    if (nKxrange[0] != int.MinValue && nKxrange[0] > start1 && nKxrange[0] < end1)
                    {//前端限制
                        start1 = nKxrange[0];
                    }
                    if (nKxrange[1] != int.MinValue && nKxrange[1] > start1 && nKxrange[1] < end1)
                    {//后端限制
                        end1 = nKxrange[1];
                    }

                    List<BeamKou> Kous = view.GetHangersInRange(start1, end1); //根据位置限制筛选后 的 交点

                    if (Kous != null && Kous.Count > 0)
                    {
                        foreach (var k in Kous)
                        {
                            BeamKou qiao_bi = k;
                            // rjs_Ri is a copy of the node, so setting SL, Length and grade only
                            // shapes the entry passed to Add_OutLines. The zero Length marks it as
                            // a kou entry for the remark builders below.
                            RingJinStruct rjs_Ri = ge.Value;
                            // A kou becomes its own entry, carrying the kou's count as SL and a
                            // zero Length, when the node has no outer height or width or the
                            // kou carries its own grade. Otherwise its count is merged into the
                            // node's entry through GJDistanceToB_W.
                            if ((rjs_Ri.OuterSize.Height2 == 0 && rjs_Ri.OuterPrefix == 0)
                                || qiao_bi.Repellent.ZJ != 0)
                            {
                                rjs_Ri.Spec.SL = qiao_bi.Tesuri;
                                rjs_Ri.Length = 0;
                                if (qiao_bi.Repellent.ZJ != 0)
                                {
                                    rjs_Ri.Spec.JB = qiao_bi.Repellent.JB;
                                    rjs_Ri.Spec.ZJ = qiao_bi.Repellent.ZJ;
                                }
                                Add_OutLines(rjs_Ri, true);
                            }
                            else
                                GJDistanceToB_W += qiao_bi.Tesuri;

                            // Copied again from the node so the inner check does not see the
                            // changes made for the outer side.
                            rjs_Ri = ge.Value;
                            if ((rjs_Ri.InnerSize.Height2 == 0 && rjs_Ri.InnerPrefix == 0)
                                || qiao_bi.Repellent.ZJ != 0)
                            {
                                rjs_Ri.Spec.SL = qiao_bi.Tesuri;
                                rjs_Ri.Length = 0;
                                if (qiao_bi.Repellent.ZJ != 0)
                                {
                                    rjs_Ri.Spec.JB = qiao_bi.Repellent.JB;
                                    rjs_Ri.Spec.ZJ = qiao_bi.Repellent.ZJ;
                                }
                                Add_OutLines(rjs_Ri, false);
                            }
                            else
                                GJDistanceToB_N += qiao_bi.Tesuri;

                            // A restraint kou also adds a separate CutItem. CalUp runs before its
                            // Length, Id, AngleCor and Slide are read.
                            if (qiao_bi.IsRestraint())
                            {
                                qiao_bi.CalUp();

                                int hou = GeometryHelpers.UserSettings.GetDiaoJinHeight(view.ridge.JieMian.MaxHeight);

                                CutItem info;
                                info = new CutItem();
                                info.Note = BeiZhu;
                                info.Kind = StringResources.StringTable.GetString2(50946);
                                info.Grade = new JB_ZJ(qiao_bi.Length.JB, qiao_bi.Length.ZJ);
                                info.Length = GarvoriaSL;
                                info.Quantity = qiao_bi.Length.SL;
                                info.Size = new BeamSize((int)qiao_bi.Id, hou, qiao_bi.AngleCor);
                                // The remark starts with hou divided by the sine of AngleCor in
                                // degrees, rounded. Example: hou 600 at 30 degrees gives 1200.
                                string gjnotes = GeometryHelpers.RoundToTenth(hou / Math.Sin(qiao_bi.AngleCor * Math.PI / 180)).ToString() + "L,尾";
                                var hi = qiao_bi.Slide;
                                gjnotes += hi + "距支";
                                info.Remark = gjnotes;

                                bool isExist = false;
                                // Kou items merge when Size text, Remark and Grade all match.
                                // Their quantities are summed into the first item when the list is queued below.
                                foreach (var c in kouItems)
                                {
                                    var stl = c[0];
                                    if (stl.Size.ToString() != info.Size.ToString())
                                    { continue; }
                                    if (stl.Remark != info.Remark)
                                    { continue; }
                                    if (stl.Grade != info.Grade)
                                    { continue; }
                                    c.Add(info);
                                    isExist = true;
                                    break;
                                }
                                if (!isExist)
                                    kouItems.Add(new List<CutItem> { info });
                            }
                        }
                    }
                }
                bh = ge.Value;
                // The outer hanger count is added only for the outer entry and then taken off, so
                // the inner entry starts from the node's own SL plus only the inner count.
                if (GJDistanceToB_W > 0) bh.Spec.SL += GJDistanceToB_W;
                Add_OutLines(bh, true);
                if (GJDistanceToB_W > 0) bh.Spec.SL -= GJDistanceToB_W;

                if (GJDistanceToB_N > 0) bh.Spec.SL += GJDistanceToB_N;
                Add_OutLines(bh, false);
                //赋值
                qidian = zhongdian;
                ge = ge.Next;
                if (ge == null)
                {
                    break;
                }
            }
            #endregion

            // use_jiantu2 selects the second Kind text for outer and inner items. It is set for a
            // 墙梁 view with FiveDimensionFlagEnabled and Twist not IsN, or when the first ridge's
            // view is a foundation beam and FiveDimensionCheckEnabled is on. Without a view it
            // stays false.
            bool use_jiantu2 = view != null && GeometryHelpers.UserSettings.FiveDimensionFlagEnabled
                && view.ridge.view.CurrentBeamType == BeamType.墙梁
                && !view.ridge.Twist.IsN;
            if (!use_jiantu2 && view != null && view.ridge.GetFirstRidge().view.IsFoundationBeam && GeometryHelpers.UserSettings.FiveDimensionCheckEnabled) use_jiantu2 = true;

            Action<List<RingJinStruct>> 加Removetgjmx = F =>
            {
                string strWG = "";
                int strWGKou = 0;
                // Nodes with nonzero Length list their SL, and kou entries (zero length) are
                // summed. SLs 4 and 6 with a kou of 2 give @"\r4\r6+2". TrimStart strips the "+"
                // only when no node is listed, so a kou of 2 alone gives "2".
                F.ForEach(FF => { if (FF.Length != 0) strWG += @"\r" + FF.Spec.SL; else strWGKou += FF.Spec.SL; });

                var info = new CutItem();
                info.Note = BeiZhu;
                info.Name = JianJuZhiGuStr;
                info.Kind = use_jiantu2 ? StringResources.StringTable.GetString2(86782) : StringResources.StringTable.GetString2(86768);
                // A closed ring overrides either choice with its own kind.
                if (RingData.IsClosed) info.Kind = StringResources.StringTable.GetString2(86796);
                // Width, size and grade come from the group's first entry, which every other entry
                // matched through CanMerge.
                info.SecondWidth = F[0].OuterPrefix;
                info.Size = F[0].OuterSize;
                info.Grade = new JB_ZJ(F[0].Spec.JB, F[0].Spec.ZJ);
                info.Length = GarvoriaSL;
                // Quantity sums SL over the whole group, kou entries included.
                info.Quantity = F.Sum(FF => FF.Spec.SL);
                info.Extra = StringResources.StringTable.GetString2(86810);
                info.Remark = (strWG + (strWGKou > 0 ? "+" + strWGKou : "")).TrimStart('+');

                book.QueuePrimaryItem(info);
            };
            Action<List<RingJinStruct>> 加Removegjmx = F =>
            {
                string strWG = "";
                int strWGKou = 0;
                F.ForEach(FF => { if (FF.Length != 0) strWG += @"\r" + FF.Spec.SL; else strWGKou += FF.Spec.SL; });

                var info = new CutItem();
                info.Note = BeiZhu;
                info.Name = JianJuZhiGuStr;
                info.Kind = use_jiantu2 ? StringResources.StringTable.GetString2(86836) : StringResources.StringTable.GetString2(86822);
                // Inner items take their width and size from InnerPrefix and InnerSize instead of
                // the outer fields.
                info.SecondWidth = F[0].InnerPrefix;
                info.Size = F[0].InnerSize;
                info.Grade = new JB_ZJ(F[0].Spec.JB, F[0].Spec.ZJ);
                // The inner length is InnerCount times NumK. Kou counts are appended after a
                // literal \r here, not after "+".
                info.Length = F[0].InnerCount * GarvoriaSL;
                info.Quantity = F.Sum(FF => FF.Spec.SL);
                info.Extra = StringResources.StringTable.GetString2(86850);
                info.Remark = (strWG + (strWGKou > 0 ? @"\r" + strWGKou : "")).TrimStart('+');

                book.QueueSecondaryItem(info);
            };
            Action<List<RingJinStruct>> 加Removexlgjmx = F =>
            {
                string strWG = "";
                // Every entry's SL is listed; kou entries are not summed separately here.
                F.ForEach(FF => strWG += @"\r" + FF.Spec.SL);

                var info = new CutItem();
                info.Note = BeiZhu;
                info.Name = JianJuZhiGuStr;
                info.Kind = StringResources.StringTable.GetString2(86862);
                // Size is built from SingleLegLength and AuxLength of the first entry, which every
                // entry in the group matched.
                info.Size = new BeamSize((int)F[0].SingleLegLength, (int)F[0].AuxLength);
                info.Grade = new JB_ZJ(F[0].Spec.JB, F[0].Spec.ZJ);
                // The paired length is NumK times SingleLegCount, and Size comes from SingleLegLength and
                // AuxLength.
                info.Length = GarvoriaSL * F[0].SingleLegCount;
                info.Quantity = F.Sum(FF => FF.Spec.SL);
                info.Extra = StringResources.StringTable.GetString2(86876);

                info.Remark = strWG.TrimStart('+');

                book.QueuePairedItem(info);
            };
            Action<List<CutItem>> 加Removetgjmx_GuJinjiansuo = F =>
            {
                // The first CutItem of each group carries the summed quantity and is the only one
                // queued.
                var info = F[0];
                info.Quantity = F.Sum(FF => FF.Quantity);
                book.QueueTextItem(info);
            };

            // Queue order: outer groups, inner groups, paired groups, then restraint items, each
            // in the order its groups were first created.
            ListRingW.ForEach(加Removetgjmx);
            ListRingN.ForEach(加Removegjmx);
            ListRingDanZhi.ForEach(加Removexlgjmx);
            #region 整理竖筋钢筋简要成为同一类
            kouItems.ForEach(加Removetgjmx_GuJinjiansuo);
            #endregion
        }

        #endregion

        #region 新增鼓筋大街
        /// <summary>
        /// Applies only the Y part of v, so the ring keeps its X positions.
        /// </summary>
        public void Drag(Vector3d v)
        {
            this.Origin.Y += v.Y;
        }
        #endregion

        #region 设计到 鼓筋夹人墙&& 端柱读 ys
        /// <summary>
        /// Returns false without data or when a lies before the base offset or after TotalLength;
        /// otherwise returns whatever RingData.SplitAt(a) returns.
        /// </summary>
        internal bool HasRingAt(int a)
        {
            if (RingData == null) return false;
            if (a < RingData.GetBaseOffset() || a > RingData.TotalLength) return false;            
            return RingData.SplitAt(a);
        }

        internal bool HitTestRange(int[] a)
        {
            if (RingData == null) return false;
            // Passes the range to RingData.AddJoint and returns its result; returns false without
            // data.
            return RingData.AddJoint(a);
        }

        /// <summary>
        /// Searches the views in list order and returns a copy of the first node that
        /// FindNodeAtPosition finds at a. Returns null when the list is null or empty or no view
        /// matches. Each view's RingData must be set.
        /// </summary>
        internal static RingJinStruct? FindRingStruct(List<RingJinView> data, int a)
        {
            if (data == null || data.Count == 0) return null;
            foreach (var f in data)
            {
                var gh = f.RingData.FindNodeAtPosition(a);
                if (gh == null) continue;
                return gh.Value;
            }
            return null;
        }

        /// <summary>
        /// Same search as FindRingStruct, but returns the view that owns the matching node.
        /// </summary>
        internal static RingJinView FindOwnerView(List<RingJinView> data, int a)
        {
            if (data == null || data.Count == 0) return null;
            foreach (var f in data)
            {
                var gh = f.RingData.FindNodeAtPosition(a);
                if (gh == null) continue;
                return f;
            }
            return null;
        }
        #endregion
    }
}
