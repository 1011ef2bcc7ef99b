/*
 * Shows bar splice groups on a drawing canvas so they can be edited, measured and exported, then
 * written back to the floor data. The constructor loads one LinkViewSteelTwo per entry of
 * PillarForm.FloorGridView.mJieTouList into mForm.Entitys, and the StartDraw handler draws the
 * floor levels behind them on every repaint. Toolbar buttons start canvas commands through
 * mForm.Command; every command that adds a group ends with ReSortSteels, which keeps the groups
 * ordered by X and 2000 units apart. SaveToFloor turns the groups, sorted left to right, back into
 * FloorJieTou.List entries, replaces mJieTouList and calls SearchJieTou.CreateTable. The window
 * size is kept under LinkForm.Width and LinkForm.Height, where 0 means maximized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Forming;
using Grand;

namespace PillarProject
{
    public partial class 连接示意Form : Form
    {
        #region 字段
        /// <summary>
        /// Canvas that owns every group; several methods cast each entry of Entitys to
        /// LinkViewSteelTwo, and this form only ever adds that type.
        /// </summary>
        Forming.Forming mForm;
        /// <summary>
        /// Splice type, 1-based (combo index 0..2 gives 1..3); static, so the last choice carries
        /// over to the next instance of the form.
        /// </summary>
        static int mJieType = 1;
        /// <summary>
        /// Grade text used when placing a new group; the TextChanged handler sets it to "" when no
        /// grade can be parsed from the combo text.
        /// </summary>
        string mJb;
        /// <summary>
        /// Set to the handle of the most recently constructed instance.
        /// </summary>
        internal static IntPtr mHwnd;
        /// <summary>
        /// Shared undo/redo record, emptied each time the form is constructed and stepped by the
        /// undo and redo buttons.
        /// </summary>
        internal static Record mRecord = new Record();
        /// <summary>
        /// Set by the finish button so FormClosing skips its save prompt after the data has already
        /// been saved.
        /// </summary>
        bool fClose;
        #endregion
        #region 属性
        #endregion
        #region 方法
        public 连接示意Form()
        {
            mJb = "";
            InitializeComponent();
            mHwnd = Handle;
            mForm = new Forming.Forming();
            mForm.Dock = DockStyle.Fill;
            Controls.Add(mForm);
            mForm.BringToFront();
            mForm.BackColor = Color.Black;
            // Floors are drawn through this callback rather than as entities, so they can't be
            // selected and are never saved.
            mForm.StartDraw += new Action<FigureCollection, Monitor>(DrawLouCeng);
            mForm.SelectOne = true;
            mRecord.Clear();
            int iWidth=ConfigKeeper.GetValue<int>("LinkForm.Width",500);//窗口宽度
            int iHeight=ConfigKeeper.GetValue<int>("LinkForm.Height",500);//窗口高度
            // A stored 0 comes from FormClosing when the window was maximized.
            if (iWidth == 0 || iHeight == 0)
            {
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                WindowState = FormWindowState.Normal;
                Size = new Size(iWidth, iHeight);
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which writes the same 1-based
            // value back into mJieType.
            toolStripComboBox2.SelectedIndex = mJieType - 1;
            mJb = toolStripComboBox1.Text;
            List<LinkViewSteelTwo> steels = new List<LinkViewSteelTwo>();
            // One group per stored splice list, in list order; ReSortSteels then spaces them 2000
            // apart from the leftmost X.
            for (int i = 0; i < PillarForm.FloorGridView.mJieTouList.Count; i++)
            {
                LinkViewSteelTwo ls = PillarForm.FloorGridView.mJieTouList[i].GetLinkSteel();
                steels.Add(ls);
            }
            mForm.Entitys.AddRange(steels.ToArray());
            ReSortSteels();
            // Load repeats this fit once the form is shown.
            mForm.ShowAll(0.2f);
        }

        protected override void WndProc(ref Message m)
        {
            // This custom message starts the splice edit command on the canvas; every message,
            // this one included, still reaches base.WndProc.
            if (m.Msg == 2003)
            {
                mForm.Command(XiuGaiJieTou);
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// 修改节头
        /// </summary>
        /// <param name="e"></param>
        void XiuGaiJieTou(Editor e)
        {
            // Passing 7 enables window selection when the user clicks empty space; the canvas is
            // invalidated afterwards so the changed splice data is redrawn.
            SelectSteels(e, 7);
            mForm.Invalidate();
        }

        /// <summary>
        /// 选择节头
        /// </summary>
        /// <param name="e"></param>
        internal void SelectSteels(Editor e, int tp)
        {
            // Each pass applies the current splice settings to what was picked; only Cancel ends
            // the loop, or a non-OK second corner, which returns from the method.
            while (true)
            {
                string msg = "选择节头 <退出>:    ";
                List<LinkViewSteel> steels = new List<LinkViewSteel>();
                EntityResult sel = e.SelectEntity(msg, p => p is ViewSteelBase, null);
                if (sel.Status == ResultStatus.Cancel) break;
                else if (sel.Status == ResultStatus.None)
                {
                    var p = sel.Point;
                    // With tp 7 the first click becomes one corner of a window; each bar whose X
                    // and mY lie strictly inside it is collected. Example: corners (100, 500) and
                    // (300, 200) give X 100..300 and Y 200..500, so a bar at (150, 300) is taken
                    // and one at X 100 is not.
                    if (tp == 7)
                    {
                        BoundsJig bj = new BoundsJig(p);
                        var r2 = e.GetPoint("选择结束点:   ", bj);
                        if (r2.Status != ResultStatus.OK) return;
                        for (int i = 0; i < mForm.Entitys.Count; i++)
                        {
                            if (mForm.Entitys[i] is LinkViewSteelTwo)
                            {
                                var ls = (LinkViewSteelTwo)mForm.Entitys[i];
                                for (int k = 0; k < ls.mSteels.Length; k++)
                                {
                                    for (int j = 0; j < ls.mSteels[k].mSteels.Count; j++)
                                    {
                                        var x = ls.mSteels[k].mSteels[j].GetX();
                                        var y = ls.mSteels[k].mSteels[j].mY;
                                        bool x1 = sel.Point.X < r2.Value.X;
                                        var minX = x1 ? sel.Point.X : r2.Value.X;
                                        var maxX = x1 ? r2.Value.X : sel.Point.X;
                                        bool y1 = sel.Point.Y < r2.Value.Y;
                                        var minY = y1 ? sel.Point.Y : r2.Value.Y;
                                        var maxY = y1 ? r2.Value.Y : sel.Point.Y;
                                        if (x > minX && x < maxX && y > minY && y < maxY)
                                        {
                                            steels.Add(ls.mSteels[k].mSteels[j]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (sel.Status == ResultStatus.OK)
                {
                    // Picking a group takes every bar of all its sub-groups.
                    var ls = (LinkViewSteelTwo)sel.Value;
                    for (int i = 0; i < ls.mSteels.Length; i++)
                    {
                        steels.AddRange(ls.mSteels[i].mSteels);
                    }
                }
                // Runs on every pass, including with an empty list, which changes nothing.
                SetJieTou(steels);
            }
        }

        void SetJieTou(List<LinkViewSteel> steels)
        {
            for(int i = 0; i < steels.Count; i++)
            {
                // Every bar gets the static type and length expression from SetJieTouControl; the
                // expression is evaluated per bar with Len as the bar's ZJ and ValLen as its
                // floor's GetMaoGuLength result, truncated to int, and the source text is kept in
                // JieLenTxt.
                steels[i].mJieType = SetJieTouControl.mType;
                int len = (int)Exp.Eval(SetJieTouControl.mLength, false, "Len", steels[i].mJb.ZJ, "ValLen", steels[i].mFloor.GetMaoGuLength(steels[i].mJb));
                steels[i].mJieLength = len;
                steels[i].JieLenTxt = SetJieTouControl.mLength;
            }
        }

        //绘造楼层
        void DrawFloorLevel(int lev, Monitor g)
        {
            // Level marker at the left of the visible area: a 200-wide line at the level, a
            // triangle with its point on the level and base 100 above, and the level in metres, so
            // 3600 gives 3.6 before formatting and the "m" suffix.
            Boundf view = g.mViewBound;
            g.SetColor(Color.Magenta);
            Pointf pt = new Pointf(view.X1 + 500, lev);
            g.DrawLine(pt - Vectorf.XAxis * 100, pt + Vectorf.XAxis * 100);
            Pointf pt2 = pt + Vectorf.YAxis * 100;
            g.DrawLine(pt2 - Vectorf.XAxis * 80, pt);
            g.DrawLine(pt2 + Vectorf.XAxis * 80, pt);
            g.DrawLine(pt2 - Vectorf.XAxis * 200, pt2 + Vectorf.XAxis * 80);
            string levText = Utilty.DoubleToString(lev / 1000d);
            g.SetColor(Color.White);
            g.DrawText(levText + "m", pt2, 200, 0, 1, 0.7f);
        }

        void DrawLouCeng(FigureCollection fs, Monitor g)
        {
            // Floors are walked from last to first; each draws lines at its bottom level and at
            // bottom plus height, with name and height text at mid-height.
            for (int i = PillarForm.FloorGridView.Count - 1; i >= 0; i--)
            {
                g.SetColor(Color.Chocolate);
                int lv1 = PillarForm.FloorGridView[i].Level;
                int lv2 = lv1 + PillarForm.FloorGridView[i].Height;
                g.SetMode(4);
                g.DrawLine(new Pointf(0, lv1), Vectorf.XAxis);
                g.DrawLine(new Pointf(0, lv2), Vectorf.XAxis);
                g.SetMode(4);
                // The sum is taken in long so two large int levels can't overflow before halving.
                Pointf pt = new Pointf((double)g.mViewBound.X1 + 500, ((long)lv1 + (long)lv2) * 0.5);

                g.SetColor(Color.White);
                g.DrawText(PillarForm.FloorGridView[i].Name, pt, 200, 0, 5, 0.7f);
                string floorH = Utilty.FormatDouble2String(((double)PillarForm.FloorGridView[i].Height) / 1000) + "m";
                g.DrawText(floorH, pt - Vectorf.YAxis * 250, 200, 0, 5, 0.7f);
                #region 绘制层高标注
                // Only the bottom level of each floor gets a marker.
                DrawFloorLevel(lv1, g);
                #endregion
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            mForm.Command(PutGangJin);
        }

        /// <summary>
        /// Keeps the groups' order by X but moves them onto a fixed grid starting at the smallest
        /// X. Example: X 5000, 1200, 3000 become 1200, 3200, 5200 in the order 1200, 3000, 5000.
        /// Equal X values may swap, since List.Sort is not stable.
        /// </summary>
        void ReSortSteels()
        {
            int xpos = int.MaxValue;
            List<LinkViewSteelTwo> steels = new List<LinkViewSteelTwo>();
            for (int i = 0; i < mForm.Entitys.Count; i++)
            {
                var s = (LinkViewSteelTwo)mForm.Entitys[i];
                if (s.X < xpos) xpos = s.X;
                steels.Add(s);
            }
            steels.Sort((a, b) => a.X.CompareTo(b.X));
            for (int i = 0; i < steels.Count; i++)
            {
                steels[i].X = xpos;
                xpos += 2000;
            }
        }
        
        void PutGangJin(Editor e)
        {
            // A new group takes its two counts, splice length text and rounding value from the
            // floor grid view, plus the grade and splice type chosen on the toolbar.
            string dnj = PillarForm.FloorGridView.mChangZhuang.ToString();
            string zhNum = PillarForm.FloorGridView.mDuanZhuang.ToString();
            string len = PillarForm.FloorGridView.mDaJieLength;
            int lenPy = PillarForm.FloorGridView.mChangDuRound;
            LinkViewSteelTwo ls = new LinkViewSteelTwo(PillarForm.FloorGridView,0,zhNum, dnj, (JB_ZJ)mJb, mJieType, len, lenPy, true);
            var r = e.GetPoint("放置插入点:   ", new SteelJig(ls));
            if (r.Status != ResultStatus.OK) return;
            // Only the picked X is used, and ReSortSteels then snaps it into the grid, so the pick
            // decides the order among the groups, not the exact position.
            ls.X = (int)r.Value.X;
            e.Add(ls);
            ReSortSteels();
            e.Draw();
        }
        
        /// <summary>
        /// Preview that draws a clone of the group at the cursor's X each frame, leaving the
        /// wrapped group's own X unchanged; this matters in CopyGangJin, where the wrapped group is
        /// the selected entity on the canvas.
        /// </summary>
        class SteelJig : DrawJig
        {
            LinkViewSteelTwo mSteel;
            internal SteelJig(LinkViewSteelTwo steel)
            {
                mSteel = steel;
            }

            public override void WorldDraw(Grand.Pointf pt, Monitor g)
            {
                var s = (LinkViewSteelTwo)mSteel.Clone();
                s.X = (int)pt.X;
                s.DrawSteel(g);
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            mForm.Command(CopyGangJin);
        }

        void CopyGangJin(Editor e)
        {
            var sel = e.SelectEntity("选择钢筋:   ", p => p is LinkViewSteelTwo, null);
            if (sel.Status != ResultStatus.OK) return;
            // The preview wraps the selected entity itself; the copy is cloned only after the
            // point is confirmed, so cancelling adds nothing.
            var r = e.GetPoint("放置插入点:   ", new SteelJig((LinkViewSteelTwo)sel.Value));
            if (r.Status != ResultStatus.OK) return;
            var ls = (LinkViewSteelTwo)((LinkViewSteelTwo)sel.Value).Clone();
            ls.X = (int)r.Value.X;
            e.Add(ls);
            ReSortSteels();
            e.Draw();
        }

        /// <summary>
        /// Takes the selected item text as is; TextChanged also fires and stores the parsed grade
        /// instead.
        /// </summary>
        private void toolStripComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            mJb = toolStripComboBox1.Text;
        }

        private void toolStripComboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            mJieType = toolStripComboBox2.SelectedIndex + 1;
        }

        private void 连接示意Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Width and height are saved on every close, including after the finish button; a
            // maximized window is stored as 0 by 0 so the next constructor maximizes again.
            int iWidth = Width;
            int iHeight = Height;
            if (WindowState == FormWindowState.Maximized)
            {
                iWidth = iHeight = 0;
            }
            ConfigKeeper.SetValue("LinkForm.Width", iWidth);
            ConfigKeeper.SetValue("LinkForm.Height", iHeight);
            // Answering No leaves mJieTouList as it was, so canvas edits since the last save are
            // discarded.
            if (!fClose && MessageBox.Show("是否重新创建节头?\r\n选择(否)不会保存对节头的修改！", "创建节头", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                SaveToFloor();
            }
        }

        private void 连接示意Form_Load(object sender, EventArgs e)
        {
            mForm.ShowAll(0.2f);
        }

        void SaveToFloor()
        {
            // The stored list order follows the groups' left-to-right positions on the canvas, not
            // the order they were added.
            List<FloorJieTou.List> floorJieTous = new List<FloorJieTou.List>();
            List<LinkViewSteelTwo> linkViewSteelTwos = new List<LinkViewSteelTwo>();          
            
            for (int i = 0; i < mForm.Entitys.Count; i++)
            {
                LinkViewSteelTwo ls = (LinkViewSteelTwo)mForm.Entitys[i];
                linkViewSteelTwos.Add(ls);
            }
            linkViewSteelTwos.Sort((a, b) => a.X.CompareTo(b.X));
            for (int i = 0; i < linkViewSteelTwos.Count; i++)
            {
                FloorJieTou.List fjt = linkViewSteelTwos[i].GetFloorJieTouList();
                floorJieTous.Add(fjt);
            }

            // Replaces the whole list, so groups removed from the canvas disappear from the floor
            // data too.
            PillarForm.FloorGridView.mJieTouList = floorJieTous;
            SearchJieTou.CreateTable(linkViewSteelTwos);
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            SaveToFloor();
              // fClose must be set before Close so FormClosing doesn't ask again and save twice.
              fClose = true;
              DialogResult = DialogResult.OK;
              Close();
        }

        private void toolStripComboBox1_TextChanged(object sender, EventArgs e)
        {
            string jb = toolStripComboBox1.Text;
            // Extract parses a grade from the text; when none is found the grade is set to "".
            JB_ZJ? jbzj= JB_ZJ.Extract(ref jb);
            if (jbzj != null)
                mJb = jbzj + "";
            else
                mJb = "";
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            mForm.Command(GetDimRuler);
        }

        void GetDimRuler(Editor e)
        {
            // Loop of ruler placements: start point, end point with a rubber line from the start,
            // then the text position; any non-OK answer ends the command, and a confirmed text
            // position starts the next ruler.
            PointResult r;
            do
            {
                r = e.GetPoint("选择起点:    ");
                if (r.Status != ResultStatus.OK) return;
                var r2 = e.GetPoint("选择终点:    ", r.Value);
                if (r2.Status != ResultStatus.OK) return;
                DimJig dj = new DimJig(r.Value, r2.Value);
                r = e.GetPoint("放置文字:    ", dj);
            }
            while (r.Status == ResultStatus.OK);
        }

        /// <summary>
        /// Preview for a ruler that measures either the X or the Y distance between two points,
        /// picked by where the cursor sits relative to the box they span.
        /// </summary>
        class DimJig : DrawJig
        {
            Pointf pSt;
            Pointf pEd;
            float dx, dy;
            Boundf mBound;
            Vectorf vr;

            internal DimJig(Pointf p1, Pointf p2)
            {
                vr = Vectorf.XAxis;
                mBound = new Boundf(p1, p2);
                pSt = p1;
                pEd = p2;
                // Signed projections of p2 minus p1 onto the axes; the ruler starts horizontal,
                // its end at p2's X on p1's row.
                dx = (p2 - p1) * Vectorf.XAxis;
                dy = (p2 - p1) * Vectorf.YAxis;
                pEd = pSt + vr * dx;
            }

            DimensionStyle ViewTextStyle
            {
                // A new style is built on each access with fixed sizes and purple colours.
                get
                {
                    return new DimensionStyle
                    {
                        TextHeight = 100,
                        ArrowSize = 40,
                        ArrowType = ArrowType.DotSmallBlank,
                        DimensionLineColor = Color.Purple,
                        ExtensionLineColor = Color.Purple,
                        TextColor = Color.Purple,
                    };
                }
            }

            public override void WorldDraw(Grand.Pointf pt, Monitor g)
            {
                // Above or below the box within its X range gives a horizontal ruler; left or
                // right of it within its Y range gives a vertical one; inside the box or at a
                // corner the previous direction stays. Example: p1 (0, 0), p2 (300, 400); the
                // cursor at (150, 600) ends at (300, 0), at (500, 200) it ends at (0, 400).
                if (!mBound.Contains(pt))
                {
                    if (pt.X > mBound.X1 && pt.X < mBound.X2)
                    {
                        if (pt.Y > mBound.Y2 || pt.Y < mBound.Y1)
                        {
                            vr = Vectorf.XAxis;
                            pEd = pSt + vr * dx;
                        }
                    }
                    else if (pt.Y > mBound.Y1 && pt.Y < mBound.Y2)
                    {
                        if (pt.X > mBound.X2 || pt.X < mBound.X1)
                        {
                            vr = Vectorf.YAxis;
                            pEd = pSt + vr * dy;
                        }
                    }
                }
                Monitor.DimRotated(g, ViewTextStyle, vr, pSt, pEd, pt, "");
            }
        }

        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            // Each missing CAD object ends the export without a message; CAD is brought to the
            // front before the point is requested there.
            var app = Grand.CAD.AcadApption.Connect();
            if (app == null) return;
            var db = app.ActiveDocument;
            if (db == null) return;
            if (db.Utility == null) return;
            app.ForegroundWindow();
            var pt = db.Utility.GetPoint("拾取放置点:  ");
            if (pt == null) return;
            // The picked point is passed to the output writer, then floors and every group are
            // drawn through it, each group in its own colour.
            ComOutToCad c = new ComOutToCad(db, pt.Value.X, pt.Value.Y);
            DrawLouCengToCad(c);
            for (int i = 0; i < mForm.Entitys.Count; i++)
            {
                c.SetColor(mForm.Entitys[i].Color);
                var ls = (LinkViewSteelTwo)mForm.Entitys[i];
                ls.DrawSteel(c);
            }
        }

        void DrawLouCengToCad(Monitor g)
        {
            // There is no view bound in CAD, so the floor lines span the groups' X range plus 2000
            // on each side. Example: groups at 1000 to 5000 give lines from -1000 to 7000, with
            // labels at -500.
            int minX = int.MaxValue, maxX = int.MinValue;
            for (int i = 0; i < mForm.Entitys.Count; i++)
            {
                if (((LinkViewSteelTwo)mForm.Entitys[i]).X < minX)
                    minX = ((LinkViewSteelTwo)mForm.Entitys[i]).X;
                if (((LinkViewSteelTwo)mForm.Entitys[i]).X > maxX)
                    maxX = ((LinkViewSteelTwo)mForm.Entitys[i]).X;
            }
            minX -= 2000;
            maxX += 2000;
            for (int i = PillarForm.FloorGridView.Count - 1; i >= 0; i--)
            {
                g.SetColor(Color.Chocolate);
                int lv1 = PillarForm.FloorGridView[i].Level;
                int lv2 = lv1 + PillarForm.FloorGridView[i].Height;
                g.DrawLine(new Pointf(minX, lv1), new Pointf(maxX, lv1));
                g.DrawLine(new Pointf(minX, lv2), new Pointf(maxX, lv2));
                Pointf pt = new Pointf((double)minX + 500, ((long)lv1 + (long)lv2) * 0.5);

                g.SetColor(Color.White);
                g.DrawText(PillarForm.FloorGridView[i].Name, pt, 200, 0, 5, 0.7f);
                string floorH = Utilty.FormatDouble2String(((double)PillarForm.FloorGridView[i].Height) / 1000) + "m";
                g.DrawText(floorH, pt - Vectorf.YAxis * 250, 200, 0, 5, 0.7f);
                DrawFloorLevelToCad(lv1, g, minX);
            }
        }

        /// <summary>
        /// Same marker as DrawFloorLevel, placed from the given X instead of the view's left edge.
        /// </summary>
        void DrawFloorLevelToCad(int lev, Monitor g, int xPos)
        {
            g.SetColor(Color.Magenta);
            Pointf pt = new Pointf((float)xPos + 500, (float)lev);
            g.DrawLine(pt - Vectorf.XAxis * 100, pt + Vectorf.XAxis * 100);
            Pointf pt2 = pt + Vectorf.YAxis * 100;
            g.DrawLine(pt2 - Vectorf.XAxis * 80, pt);
            g.DrawLine(pt2 + Vectorf.XAxis * 80, pt);
            g.DrawLine(pt2 - Vectorf.XAxis * 200, pt2 + Vectorf.XAxis * 80);
            string levText = Utilty.DoubleToString(lev / 1000d);
            g.SetColor(Color.White);
            g.DrawText(levText + "m", pt2, 200, 0, 1, 0.7f);
        }

        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            // The settings control is hosted in a drop-down shown in screen coordinates at the
            // bottom left of its button.
            ToolStripDropDown dropDown = new ToolStripDropDown();
            SetJieTouControl jc = new SetJieTouControl(1);
            ToolStripControlHost host = new ToolStripControlHost(jc);

            // Configure the host
            host.AutoSize = false;
            dropDown.BackColor = Color.FromArgb(253, 253, 253);

            // Add host to the drop-down
            dropDown.Items.Add(host);

            var toolStripbtnRect = toolStripButton6.Bounds;
            Point tbuttonPoint = new Point(toolStripbtnRect.Left, toolStripbtnRect.Bottom);
            Point controlPoint = toolStrip1.PointToScreen(tbuttonPoint);

            dropDown.Show(controlPoint);
        }

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            // Both undo and redo step the shared record and then call mForm.Redo.
            mRecord.UnDo();
            mForm.Redo();
        }

        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            mRecord.ReDo();
            mForm.Redo();
        }

        #endregion

        #region 窗体设计器生成的代码
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PillarProject.连接示意Form));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBox2 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSeparator5,
            this.toolStripButton6,
            this.toolStripSeparator1,
            this.toolStripComboBox1,
            this.toolStripComboBox2,
            this.toolStripSeparator2,
            this.toolStripButton7,
            this.toolStripButton8,
            this.toolStripSeparator6,
            this.toolStripButton2,
            this.toolStripSeparator4,
            this.toolStripButton4,
            this.toolStripSeparator3,
            this.toolStripButton3,
            this.toolStripLabel1,
            this.toolStripButton5});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(833, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(60, 22);
            this.toolStripButton1.Text = "放钢筋";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(76, 22);
            this.toolStripButton6.Text = "设节头型式";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.AutoSize = false;
            this.toolStripComboBox1.Items.AddRange(new object[] {
            "HRB400",
            "HPB300",
            "HRB235",
            "HRBE400",
            "HRBF400",
            "HRB333",
            "HRB400E",
            "HRB335E",
            "HRB500",
            "HRB500E",
            "钢绞线",
            "CRB650"});
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new System.Drawing.Size(60, 25);
            this.toolStripComboBox1.Text = "HRB400";
            this.toolStripComboBox1.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox1_SelectedIndexChanged);
            this.toolStripComboBox1.TextChanged += new System.EventHandler(this.toolStripComboBox1_TextChanged);
            // 
            // toolStripComboBox2
            // 
            this.toolStripComboBox2.AutoSize = false;
            this.toolStripComboBox2.Items.AddRange(new object[] {
            "焊接",
            "机械连接",
            "无需处理"});
            this.toolStripComboBox2.Name = "toolStripComboBox2";
            this.toolStripComboBox2.Size = new System.Drawing.Size(60, 25);
            this.toolStripComboBox2.Text = "机械连接";
            this.toolStripComboBox2.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox2_SelectedIndexChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton7.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton7.Image")));
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton7.Text = "撤消";
            this.toolStripButton7.ToolTipText = "撤消";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton8.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton8.Image")));
            this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton8.Text = "重做";
            this.toolStripButton8.ToolTipText = "重做";
            this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(52, 22);
            this.toolStripButton2.Text = "拷贝";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(52, 22);
            this.toolStripButton4.Text = "标尺";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(88, 22);
            this.toolStripButton3.Text = "完成并保存";
            this.toolStripButton3.ToolTipText = "创建节头并保存";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(0, 22);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(87, 22);
            this.toolStripButton5.Text = "绘制到CAD";
            this.toolStripButton5.ToolTipText = "绘制到CAD";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new System.Drawing.Point(0, 367);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(833, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // 连接示意Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(833, 389);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "连接示意Form";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "连接示意Form";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.连接示意Form_FormClosing);
            this.Load += new System.EventHandler(this.连接示意Form_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        /// <summary>
        /// Grade choices; any typed text is also parsed by the TextChanged handler.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        /// <summary>
        /// Item order fixes the splice type value: index 0..2 is stored as 1..3.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox2;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripButton4;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButton5;
        private ToolStripButton toolStripButton6;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButton7;
        private ToolStripButton toolStripButton8;
        private ToolStripSeparator toolStripSeparator6;
        #endregion
    }
}
