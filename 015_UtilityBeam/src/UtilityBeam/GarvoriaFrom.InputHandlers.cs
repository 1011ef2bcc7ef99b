/*
 * Handles user input on the beam-drafting form: clicks on the drawing canvas, owner-drawn
 * drop-down items, the beam-type combo box, the command text box and form events. A left click
 * over a column trims the ring rebar beside that column's slopes by editing the first or last
 * segment of a ring's linked list and recalculating the ring. AttachDropDownPainters tags each
 * drop-down item with its index. That index picks the icon drawn for the item and becomes
 * HookTextMode or JointMode before a canvas command runs. Typed commands clone or rebuild the
 * current RooGarvoria controller, log the result to logTextBox and load the new beam; some of them
 * also run the table command.
 */
using Grand;
using Segment = SegmentModel.Segment;
using BeamSettings;
using BeamRebarDrafting;
using SegmentModel;
using Snow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using UtilityBeam.A常规梁;

namespace UtilityBeam {
    public partial class GarvoriaFrom : Form, IShow {
        /// <summary>
        /// True only when the tool button's caption is exactly "悬浮", so the caption text itself
        /// holds this mode.
        /// </summary>
        public bool IsFloatingMode {
            get { return this.simpleToolButton.Text == "悬浮"; }
        }
        /// <summary>
        /// The middle button sets PrimaryLoadValue to 0 and shows the whole drawing. The left
        /// button must land inside a box around all ring rebar views and over a column's span.
        /// Then, for each side of that column that has a ridge, the first ring whose X range
        /// overlaps that ridge is refitted. Other buttons, and events that are not MouseEventArgs,
        /// do nothing.
        /// </summary>
        private void HandleCanvasMouseDown(object a, EventArgs b) {
            if (b is MouseEventArgs) {
                MouseEventArgs aa = (MouseEventArgs)b;
                if (aa.Button == MouseButtons.Middle) {
                    VerClass.PrimaryLoadValue = 0;
                    this.drawCanvas.ShowAll();
                }
                else if (aa.Button == MouseButtons.Left) {
                    // p1 is the click as a canvas point. Its X and Y are compared below with ring
                    // offsets, ring origins and column ranges.
                    var p1 = this.drawCanvas.GetPoint(aa.Location);
                    //检测点击位置
                    List<RingJinView> RingJinS = this.drawCanvas.Where(Entity => (Entity is RingJinView)).Select(Entity => (RingJinView)Entity).ToList();
                    if (RingJinS.Count == 0) return;
                    // The box grows to cover every ring. In X it runs from 1000 before the ring's
                    // base offset to 1000 past its total length; in Y from 500 above to 1000 below
                    // its origin. Example: base offset 2000, total length 9000 and origin Y 0 give
                    // X 1000..10000 and Y −1000..500. Clicks outside return before anything
                    // changes.
                    Bound2d Bound = Bound2d.Infinity;
                    foreach (RingJinView garvoria_jin_ in RingJinS) {
                        int x1 = garvoria_jin_.RingData.GetBaseOffset() - 1000; int x2 = garvoria_jin_.RingData.TotalLength + 1000;
                        double y1 = garvoria_jin_.Origin.Y + 500; double y2 = garvoria_jin_.Origin.Y - 1000;
                        Bound.Add(new Point2d(x1, y1)); Bound.Add(new Point2d(x2, y2)); //设定环梁范围
                    }
                    if (!Bound.Contain(p1.To2d())) return;
                    //检测点击位置
                    List<PillarView> 柱S = this.drawCanvas.Where(Entity => (Entity is PillarView)).Select(Entity => (PillarView)Entity).ToList();
                    if (柱S.Count == 0) return;
                    int[] 范围 = null;
                    // A column matches when p1.X lies in its span range and p1.Y is above its
                    // bottom (Y minus Height), or when p1.X equals the range end whatever the Y.
                    // Only the first match is used. The lambda overwrites 范围, so it is read again
                    // for the chosen column.
                    List<PillarView> 包含点S = 柱S.Where(pi => {
                        范围 = pi.GetSpanRange();
                        return (范围[0] <= p1.X && p1.X <= 范围[1] && p1.Y > pi.Y - pi.Height) || 范围[1] == p1.X;
                    }).ToList();
                    if (包含点S.Count == 0) return;
                    PillarView 柱 = 包含点S[0];

                    {
                        范围 = 柱.GetSpanRange();
                        // e chooses how the new ring end is found. It is true only when
                        // GJ_DingCengLL is on and the beam type is 独立坡脊连体 or 独立中跨坡脊一体, or is 独立连体
                        // or 独立边跨坡脊一体 with CY_KLTOLLK also on.
                        bool e = GeometryHelpers.Setup.GJ_DingCengLL && (柱.PillarData.view.CurrentBeamType == BeamType.独立坡脊连体 || 柱.PillarData.view.CurrentBeamType == BeamType.独立中跨坡脊一体 || ((柱.PillarData.view.CurrentBeamType == BeamType.独立连体 || 柱.PillarData.view.CurrentBeamType == BeamType.独立边跨坡脊一体) && GeometryHelpers.Setup.CY_KLTOLLK == true));
                        if (柱.PillarData.LeftRidge != null) {
                            // The left slope covers X from the span start minus LeftRidge.ILength
                            // up to the span start. A ring conflicts when this range and the
                            // ring's range (base offset to total length) overlap; ends that only
                            // touch also count, since the test is big <= small.
                            int[] r = { 范围[0] - 柱.PillarData.LeftRidge.ILength, 范围[0] };
                            foreach (RingJinView i in RingJinS) {
                                int r2 = i.RingData.TotalLength;
                                int big = Math.Max(r[0], i.RingData.GetBaseOffset());
                                int small = Math.Min(r[1], r2);
                                if (big <= small) {//判断于左坡位置是否有冲突
                                    LinkedListNode<RingJinStruct> ki = i.RingData.Last;
                                    // The last segment of this ring is refitted so the ring ends
                                    // at a new X. Without the flag, that X is the column's span
                                    // start plus ILength, or plus (ILength - 100) / 2 when a right
                                    // slope shares the column. With the flag, it comes from
                                    // RightBounds[0] + RightBounds[1].
                                    int new范围 = e == false ? 范围[0] + (柱.PillarData.RightRidge == null ? 柱.PillarData.ILength : (柱.PillarData.ILength - 100) / 2) :
                                        i.RingData.RightBounds[0] + i.RingData.RightBounds[1];
                                    // A ring that already reaches past the span start is cut back
                                    // to the span start, overriding the value above. Example: span
                                    // start 5000, ring total 5600, last segment 1600 long, so it
                                    // begins at 4000; its new length is 5000 − 4000 = 1000.
                                    if (r2 > 范围[0]) new范围 = 范围[0];
                                    // Only the last segment's length changes, so its start stays
                                    // put. The edited value is stored back into the node before
                                    // Recalculate(true). The break means at most one ring, the
                                    // first one in canvas order, is changed on this side.
                                    RingJinStruct c = ki.Value;
                                    r2 -= (int)c.Length;
                                    c.Length = (uint)(new范围 - r2);
                                    ki.Value = c;
                                    i.RingData.Recalculate(true);
                                    break;
                                }
                            }
                        }
                        if (柱.PillarData.RightRidge != null) {
                            // The right slope covers X from the span end to the span start plus
                            // RightRidge.ILength. The overlap test matches the left side's, with
                            // the ring's base offset as its start.
                            int[] r = { 范围[1], 范围[0] + 柱.PillarData.RightRidge.ILength };
                            foreach (RingJinView i in RingJinS) {
                                int r2 = i.RingData.GetBaseOffset();
                                int big = Math.Max(r[0], r2); int small = Math.Min(r[1], i.RingData.TotalLength);
                                if (big <= small) {//判断于右坡位置是否有冲突
                                    LinkedListNode<RingJinStruct> ki = i.RingData.First;
                                    // Mirrors the left side. Without e, the new start is the span
                                    // end minus ILength, or minus (ILength − 100) / 2 when a left
                                    // ridge shares the column. With e, it is LeftBounds[0] −
                                    // LeftBounds[1].
                                    int new范围 = e == false ? 范围[1] - (柱.PillarData.LeftRidge == null ? 柱.PillarData.ILength : (柱.PillarData.ILength - 100) / 2) :
                                        i.RingData.LeftBounds[0] - i.RingData.LeftBounds[1];
                                    // A ring that starts before the span end is moved to the span
                                    // end, overriding the value above. Example: base offset 4800
                                    // and first segment 1200 long, so that segment ends at 6000;
                                    // with span end 5000 the base offset becomes 5000 and the
                                    // length 6000 − 5000 = 1000. The segment's end X does not
                                    // move.
                                    if (r2 < 范围[1]) new范围 = 范围[1];
                                    RingJinStruct c = ki.Value;
                                    r2 += (int)c.Length;
                                    i.RingData.SetBaseOffset(new范围);
                                    c.Length = (uint)(r2 - new范围);
                                    ki.Value = c;
                                    i.RingData.Recalculate(true);
                                    break;
                                }
                            }
                        }
                        // Once a column has been found, the redraw runs even when no ring was
                        // changed on either side.
                        this.drawCanvas.Draw();
                    }
                }
            }
        }
        /// <summary>
        /// The paint and click handlers unbox Tag as an int, so this must run before any item is
        /// painted or clicked. Each call adds another Paint handler to every item.
        /// </summary>
        private void AttachDropDownPainters() {
            for (int i = 0; i < this.shapeDropDown.DropDownItems.Count; i++) {
                this.shapeDropDown.DropDownItems[i].Paint += new PaintEventHandler(this.PaintShapeItem);
                this.shapeDropDown.DropDownItems[i].Tag = i;
            }
            for (int i = 0; i < this.annotateDropDownButton.DropDownItems.Count; i++) {
                this.annotateDropDownButton.DropDownItems[i].Paint += new PaintEventHandler(this.PaintSymbolItem);
                this.annotateDropDownButton.DropDownItems[i].Tag = i;
            }
        }
        /// <summary>
        /// Fills the item with white and draws a red 2 px icon chosen by the item's index, 0 to 15;
        /// any other index gets only the white background. The same index becomes HookTextMode on
        /// click, so the item order must match both these icons and the modes.
        /// </summary>
        private void PaintShapeItem(object a, PaintEventArgs b) { // 绘制 铁线
            Rectangle r = ((ToolStripItem)a).ContentRectangle;
            b.Graphics.FillRectangle(new SolidBrush(Color.White), r);
            Point[] pp = null; Pen p = new Pen(Color.Red, 2);
            switch ((int)((ToolStripItem)a).Tag) {
                case 0:
                    pp = new Point[] { new Point(5, 10), new Point(59, 10) };
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 1:
                    pp = new Point[] { new Point(5, 5), new Point(57, 5), new Point(57, 18) };
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 2:
                    pp = new Point[] { new Point(5, 5), new Point(45, 5), new Point(57, 18) };
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 3:
                    pp = new Point[] { new Point(5, 5), new Point(40, 5), new Point(50, 18), new Point(57, 18) };
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 4:
                    pp = new Point[] { new Point(5, 5), new Point(57, 5), new Point(57, 18), new Point(45, 18) };
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 5:
                    pp = new Point[] { new Point(5, 5), new Point(45, 5), new Point(45, 18), new Point(57, 18) };
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 6:
                    pp = new Point[] { new Point(5, 5), new Point(57, 5), new Point(57, 18), new Point(45, 18), new Point(45, 8) };
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 7:
                    pp = new Point[] { new Point(5, 5), new Point(57, 5), new Point(57, 18), new Point(45, 18), new Point(45, 8), new Point(35, 8) };
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 8:
                    pp = new Point[] { new Point(5, 5), new Point(57, 5), new Point(57, 18), new Point(47, 18), new Point(40, 8), new Point(30, 8) };
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 9:
                    pp = new Point[] { new Point(25, 15), new Point(57, 15), new Point(57, 10), new Point(45, 5) };
                    // Cases 9 and 10 draw one Wingdings 2 character at the left edge, ahead of the
                    // polyline.
                    b.Graphics.DrawString("Ю", new Font("Wingdings 2", 9), Brushes.Black, new PointF(2, 6));
                    b.Graphics.DrawLines(p, pp);
                    break;
                case 10:
                    pp = new Point[] { new Point(25, 15), new Point(57, 15), new Point(57, 10), new Point(45, 10) };
                    b.Graphics.DrawString("M", new Font("Wingdings 2", 9), Brushes.Black, new PointF(2, 6));
                    b.Graphics.DrawLines(p, pp);
                    break;
                // Cases 11 to 15 share a base line from x 5 to 59 at y 10. At its right end they
                // add a 7 px thick segment, that segment plus a slash, three vertical ticks, three
                // slanted ticks, or one tall tick with two short ones.
                case 11: {
                        pp = new Point[] { new Point(5, 10), new Point(59, 10) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(40, 10), new Point(59, 10) };
                        b.Graphics.DrawLines(new Pen(Color.Red, 7), pp);
                        break;
                    }
                case 12: {
                        pp = new Point[] { new Point(5, 10), new Point(59, 10) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(40, 10), new Point(59, 10) };
                        b.Graphics.DrawLines(new Pen(Color.Red, 7), pp);
                        pp = new Point[] { new Point(59, 2), new Point(40, 17) };
                        b.Graphics.DrawLines(p, pp);
                        break;
                    }
                case 13: {
                        pp = new Point[] { new Point(5, 10), new Point(59, 10) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(58, 2), new Point(58, 17) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(49, 2), new Point(49, 17) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(40, 2), new Point(40, 17) };
                        b.Graphics.DrawLines(p, pp);
                        break;
                    }
                case 14: {
                        pp = new Point[] { new Point(5, 10), new Point(59, 10) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(58, 2), new Point(48, 17) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(49, 2), new Point(39, 17) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(40, 2), new Point(30, 17) };
                        b.Graphics.DrawLines(p, pp);
                        break;
                    }
                case 15: {
                        pp = new Point[] { new Point(5, 10), new Point(59, 10) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(58, 2), new Point(58, 17) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(56, 5), new Point(56, 14) };
                        b.Graphics.DrawLines(p, pp);
                        pp = new Point[] { new Point(54, 5), new Point(54, 14) };
                        b.Graphics.DrawLines(p, pp);
                        break;
                    }
            }
        }
        /// <summary>
        /// The clicked item's index is stored as HookTextMode before the command runs. If the
        /// direction button is enabled, ApplyHookNoteText runs; otherwise ApplyHookNoteTextToBeams.
        /// </summary>
        private void HandleShapeItemClicked(object a, ToolStripItemClickedEventArgs b) { // 操作方式
            BeamRebarCommands.HookTextMode = (int)b.ClickedItem.Tag;
            if (this.directionButton.Enabled == true) this.drawCanvas.Command(BeamRebarCommands.ApplyHookNoteText, true);
            else this.drawCanvas.Command(BeamRebarCommands.ApplyHookNoteTextToBeams, true);
        }
        /// <summary>
        /// Draws blue 2 px icons for indices 0 to 7, with a gray label written at the left over the
        /// icon. Index 0 shows only its label, and index 7 draws a red cross. Any other index is
        /// left white.
        /// </summary>
        private void PaintSymbolItem(object a, PaintEventArgs b) { // 方式规则
            Rectangle r = ((ToolStripItem)a).ContentRectangle;
            b.Graphics.FillRectangle(new SolidBrush(Color.White), r);
            Point[] fc = null; Font k_font = new Font("黑体", 9);
            Pen p = new Pen(Color.Blue, 2);
            switch ((int)((ToolStripItem)a).Tag) {
                case 0:
                    b.Graphics.DrawString("无修改", k_font, Brushes.Black, new PointF(10, 6));
                    break;
                case 1: {
                        fc = new Point[] { new Point(15, 12), new Point(28, 12), new Point(31, 10), new Point(49, 10) };
                        b.Graphics.DrawLines(p, fc);
                        fc = new Point[] { new Point(65, 12), new Point(52, 12), new Point(49, 14), new Point(30, 14) };
                        b.Graphics.DrawLines(p, fc);
                        b.Graphics.DrawString("隔一加一", k_font, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                case 2: {
                        fc = new Point[] { new Point(35, 12), new Point(37, 8), new Point(39, 6), new Point(41, 6), new Point(43, 8), new Point(45, 12), new Point(43, 16), new Point(41, 18), new Point(39, 18), new Point(37, 16), new Point(35, 12) };
                        b.Graphics.DrawLines(p, fc);
                        fc = new Point[] { new Point(15, 12), new Point(35, 12) };
                        b.Graphics.DrawLines(p, fc);
                        fc = new Point[] { new Point(45, 12), new Point(65, 12) };
                        b.Graphics.DrawLines(p, fc);
                        b.Graphics.DrawString("隔一空一", k_font, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                case 3: {
                        fc = new Point[] { new Point(15, 12), new Point(65, 12) };
                        b.Graphics.DrawLines(p, fc);
                        fc = new Point[] { new Point(35, 12), new Point(50, 12) };
                        b.Graphics.DrawLines(new Pen(Color.Blue, 10), fc);
                        b.Graphics.DrawString("隔一取一", k_font, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                case 4: {
                        fc = new Point[] { new Point(15, 12), new Point(65, 12) };
                        b.Graphics.DrawLines(p, fc);
                        fc = new Point[] { new Point(35, 12), new Point(50, 12) };
                        b.Graphics.DrawLines(new Pen(Color.Blue, 10), fc);
                        fc = new Point[] { new Point(33, 20), new Point(52, 4) };
                        b.Graphics.DrawLines(p, fc);
                        b.Graphics.DrawString("隔一互换", k_font, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                case 5: {
                        fc = new Point[] { new Point(15, 12), new Point(30, 12), new Point(50, 15) };
                        b.Graphics.DrawLines(p, fc);
                        fc = new Point[] { new Point(65, 12), new Point(50, 12), new Point(31, 9) };
                        b.Graphics.DrawLines(p, fc);
                        b.Graphics.DrawString("隔二加一", k_font, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                case 6: {
                        fc = new Point[] { new Point(15, 12), new Point(30, 12), new Point(50, 15) };
                        b.Graphics.DrawLines(p, fc);
                        fc = new Point[] { new Point(65, 12), new Point(50, 12), new Point(31, 9) };
                        b.Graphics.DrawLines(p, fc);
                        fc = new Point[] { new Point(30, 10), new Point(49, 13) };
                        b.Graphics.DrawLines(new Pen(Color.Yellow, 2), fc);
                        b.Graphics.DrawString("隔二加二", k_font, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
                case 7: {
                        fc = new Point[] { new Point(20, 5), new Point(55, 18) };
                        b.Graphics.DrawLines(new Pen(Color.Red, 2), fc);
                        fc = new Point[] { new Point(20, 18), new Point(55, 5) };
                        b.Graphics.DrawLines(new Pen(Color.Red, 2), fc);
                        b.Graphics.DrawString("由上往下", k_font, Brushes.Gray, new PointF(1, 6));
                        break;
                    }
            }
        }
        /// <summary>
        /// The item's index becomes JointMode, which is set before the DragRebarEnds command
        /// starts.
        /// </summary>
        private void HandleSymbolItemClicked(object a, ToolStripItemClickedEventArgs b) { // 规则方式
            BeamRebarCommands.JointMode = (int)b.ClickedItem.Tag;
            this.drawCanvas.Command(BeamRebarCommands.DragRebarEnds, true);
        }
        /// <summary>
        /// isDirty guards against re-entry. When "(default)" is picked, the real type is stored and
        /// the combo is reselected. If that reselection calls this handler again, the second call
        /// only clears the flag and does not assign the type once more.
        /// </summary>
        private void HandleTypeChanged(object a, EventArgs b) { // 梁类型
            if (isDirty) {
                isDirty = false;
            }
            else {
                string type = this.beamTypeComboBox.SelectedItem.ToString();
                bool isDefault = type == "(default)";
                // "(default)" is not a real type; it is replaced by the first entry of GarvoriaType.
                if (isDefault) type = LTypeConverter.GarvoriaType[0];
                CurrentView.LTypeString = type;
                if (isDefault) {
                    isDirty = true;
                    // The combo is set to the value LTypeString gives back after the assignment,
                    // not to the local type string.
                    this.beamTypeComboBox.SelectedItem = CurrentView.LTypeString;
                }
            }
        }
        /// <summary>
        /// The italic font is the only sign that the box holds the placeholder. Text is cleared
        /// only in that state, so anything the user typed is kept. The styles here and in
        /// ShowPlaceholderOnLeave must stay in step.
        /// </summary>
        private void ClearPlaceholderOnFocus(object a, EventArgs b) { // 回复默认文字 别删！
            if (!commandTextBox.Font.Italic) return;
            commandTextBox.Text = "";
            commandTextBox.Font = new Font(commandTextBox.Font, FontStyle.Regular);
            commandTextBox.ForeColor = Color.Black;
        }
        /// <summary>
        /// Text made only of whitespace counts as empty and is replaced by the prompt in italic
        /// gray. The focus handler recognises that state by the italic style.
        /// </summary>
        private void ShowPlaceholderOnLeave(object a, EventArgs b) { // 默认文字 别删！
            if (commandTextBox.Text.Trim() == "") {
                commandTextBox.Text = "请输入梁代码";
                commandTextBox.Font = new Font(commandTextBox.Font, FontStyle.Italic);
                commandTextBox.ForeColor = Color.Gray;
            }
        }
        /// <summary>
        /// Acts only on Enter (key value 13); any other key leaves bl false, so nothing happens.
        /// Commands are trimmed and matched in lowercase: clc, ky, kk, forcecalc, or else a leading
        /// number list and/or a focus name. Every Enter with text except clc adds a log line, even
        /// for an invalid command.
        /// </summary>
        private void HandleCommandKeyDown(object a, KeyEventArgs b) { // 输入指令
            bool bl = false;
            if (b.KeyValue == 13) { // 按下回车
                if (string.IsNullOrEmpty(commandTextBox.Text.Trim())) return;
                CommonType xf = CommonType.无效命令;
                RooGarvoria 梁控 = (RooGarvoria)CurrentView;
                string 命指 = commandTextBox.Text.Trim().ToLower();
                if (命指 == "clc") {
                    // clc clears both boxes and moves the splitter down by the log height plus 2,
                    // which collapses the log pane. It returns before logging, loading or the
                    // table command.
                    commandTextBox.Focus(); commandTextBox.Text = ""; logTextBox.Text = "";
                    mainSplitContainer.SplitterDistance += logTextBox.Height + 2;
                    return;
                }
                else if (命指 == "ky") {
                    xf = CommonType.梁反转;
                    // ky and kk replace 梁控 with a clone of the given type. That clone is loaded
                    // and the table command runs.
                    梁控 = 梁控.CloneAsType(xf);
                    bl = true;
                }
                else if (命指 == "kk") {
                    xf = CommonType.梁反转1;
                    梁控 = 梁控.CloneAsType(xf);
                    bl = true;
                }
                else {
                    SbEnum 设置支座方式 = SbEnum.Auto; bool bol = false; List<Segment> 梁参 = new List<Segment>();
                    if (命指 == "forcecalc") {
                        // forcecalc rebuilds from the current beam's own segments instead of typed
                        // numbers. Its support mode is set explicitly, so the Auto comparison
                        // below is skipped.
                        xf = CommonType.梁跨转换; 梁参 = 梁控.GetSegmentInfos(); bol = true;
                        // Spans and supports swap (梁跨对换): a beam that starts with a span is rebuilt starting with a pillar (Zhu), and the other way round.
                        设置支座方式 = 梁控.head is Ridge ? SbEnum.Zhu : SbEnum.Kua; bl = true;
                    }
                    else {
                        // Only a leading run of numbers (digits, blanks, commas) is matched. Zeros are dropped, and
                        // each remaining value becomes a segment laid end to end along X from the
                        // origin. Example: values 3000 and 3300 give segments 0–3000 and
                        // 3000–6300.
                        Regex r = new Regex(@"^[\d\s,]{1,}"); Match m = r.Match(命指.Trim());
                        if (m.Success == true) {
                            xf = CommonType.创建新梁;
                            List<int> rList = Grand.Text.ToIntS(m.Value).Where(i => i != 0).ToList();
                            Point2d p = new Point2d();
                            foreach (int i in rList) {
                                Point2d p1 = p; p += Vector2d.XAxis * i;
                                梁参.Add(new Segment(p1, p, true));
                            }
                            bol = true;
                            // The mode comes from the Main_ZiDongShiBie setting cast to SbEnum.
                            // Only when that value is Auto does the first-two-segments comparison
                            // below decide it.
                            设置支座方式 = (SbEnum)GeometryHelpers.Setup.Main_ZiDongShiBie;
                            // The number prefix is removed once, so only the rest is read as a
                            // focus name. 命指 was trimmed earlier, so the match and the replace
                            // work on the same text.
                            命指 = r.Replace(命指, "", 1); bl = true;
                        }
                        // This runs whether or not numbers matched. It reads the remaining text in
                        // uppercase.
                        RooBeamFocus rootF = new RooBeamFocus(命指.ToUpper());
                        // A valid focus name changes the logged type to 集中标注. If a number prefix
                        // matched, bol is still true, so the beam is rebuilt as well.
                        if (!string.IsNullOrEmpty(rootF.Name)) {
                            梁控.beamFocus = rootF; 梁控.Reset(false);
                            xf = CommonType.集中标注;
                        }
                    }
                    if (bol == true) {
                        // The rebuild works on a Copy of the controller, reset with true, so the
                        // loaded beam is a different object from 梁控 before this step. A focus set
                        // above is set on the object that gets copied.
                        梁控 = (RooGarvoria)梁控.Copy(); 梁控.Reset(true);
                        // Auto compares the first two segments, so 梁参 must hold at least two. If
                        // the first is longer, the beam starts with a span (Kua); otherwise with a pillar (Zhu).
                        if (设置支座方式 == SbEnum.Auto) 设置支座方式 = 梁参[0].Length2 > 梁参[1].Length2 ? SbEnum.Kua : SbEnum.Zhu;
                        梁控.BuildFromLines(梁参, 设置支座方式, false);
                    }
                }
                // Each log line holds the description of xf, a full-width colon, then the command
                // as typed, in its original case and with newlines removed. An invalid command is
                // logged under the 无效命令 description.
                logTextBox.AppendText((logTextBox.TextLength > 0 ? "\n" : "") + xf.GetDescription() + "：");
                logTextBox.AppendText(commandTextBox.Text.Replace("\n", ""));
                // Moves the caret to the end and scrolls there, so the newest line is visible.
                logTextBox.Select(logTextBox.TextLength, 0); logTextBox.ScrollToCaret();
                commandTextBox.Focus(); commandTextBox.Text = "";
                // If the log pane is shorter than 20 px, as after clc, the splitter moves up 38 to
                // show it again.
                if (logTextBox.Height < 20) mainSplitContainer.SplitterDistance -= 38;
                // Only a valid command reloads the view. Depending on the branch, LoadView gets
                // the clone, the rebuilt copy or the same controller with its new focus.
                if (xf != CommonType.无效命令) LoadView(梁控, null);
            }
            // bl is set only for ky, kk, forcecalc and commands with a number prefix. A focus-only
            // command or an invalid command does not run the table command.
            if (bl == true) BeamControl.RunTableCommand();
        }
        /// <summary>
        /// OnViewClick runs with null arguments while CurrentView is still set. After that the view
        /// is cleared and ToggleFormShow is told the form is no longer shown.
        /// </summary>
        private void HandleFormClosed(object a, FormClosedEventArgs b) { // 关闭之前回收
            this.OnViewClick(null, null);
            CurrentView = null; VerClass.ToggleFormShow(this, false);
        }
        /// <summary>
        /// A refresh only re-syncs the toggle buttons through RefreshToggleButtons.
        /// </summary>
        private void HandleRefresh(object a, EventArgs b) {
            this.RefreshToggleButtons();
        }
        /// <summary>
        /// Closes any open rebarSizeForm first, then reopens the edit form through VerClass,
        /// passing 1 and this form.
        /// </summary>
        private void OpenRebarSettings(object a, EventArgs b) { // 配筋设置
            if (this.rebarSizeForm != null) this.rebarSizeForm.Close();  //窗体保护机制
            VerClass.ReopenEditForm(1, this);
        }
    }
}
