/*
 * Opens an elevation editor for one stick entity and drives it from the toolbars and from window
 * messages. ShowForm keeps a single instance: it closes any open one, builds a RightView and a
 * LeftView over the stick and its upper, lower, terrain and roof neighbours, and links the two
 * views to each other and to the form. Most buttons queue an editor callback through
 * mRightForm.Command. Those callbacks funnel into SelectSteels, which loops prompting for steels
 * and hands each selection to a ChangeSteel picked by a numeric type code, recording every change
 * in mRecord. Undo, redo, save and the close prompt all read that shared record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grand;
using PillarOper;
using Forming;
using Snowe;
using System.Drawing;

namespace PillarProject
{
    public partial class StickEditForm : Form
    {
        /// <summary>
        /// Undo history shared by every edit path here; its IsEdit flag, or the form's own IsEdit,
        /// makes closing prompt for a save.
        /// </summary>
        internal Record mRecord = new Record();
        /// <summary>
        /// Set to this form's handle on Load; static, so it always refers to the most recently
        /// loaded instance.
        /// </summary>
        static internal IntPtr Hwnd = IntPtr.Zero;
        /// <summary>
        /// Used as the host control when the form is shown embedded (non-floating) rather than as
        /// its own window.
        /// </summary>
        static internal Control Parent_Control;//哪一层的控件
        LeftView mLeftForm;
        RightView mRightForm;
        StickEntity mEnt = null;//当前对应Stick
        bool IsEdit = false;
        /// <summary>
        /// Both start true in the constructor; toolStripButton21/22 flip them and DisplayViewSteel
        /// applies them.
        /// </summary>
        bool fUp, fDn;//构件造型中的顶部和底部纲筋是否显示
        /// <summary>
        /// These static settings outlive any single form: ChangeVariable.Change writes values typed
        /// at a prompt back into them, so later prompts and later form instances start from the
        /// last values entered.
        /// </summary>
        static string _GouLen = "12d";
        static internal StickEditForm stickEditForm = null;
        static int _Baohu = 50;
        /// <summary>
        /// Instance options handed to ChangeVariable.SetVariable before each ChangeSteel runs; they
        /// are internal, so code outside this class may also set them.
        /// </summary>
        internal int _fBaoHu;
        static string _YanShen = "300";
        internal string _fWanGou;
        internal bool _fNeiBuZhiMao = true;
        internal bool _fZhiFengNoLink = true;
        internal bool _fFeiJiaoZhiMao = true;
        static string _ChaLen = "35d";
        /// <summary>
        /// Passed to SetVariable as the first option: toolStripButton14 and the 下部 item set it
        /// false, the 上部 item sets it true.
        /// </summary>
        bool _ChangDuan = true;
        /// <summary>
        /// Only one form lives at a time, held in stickEditForm. Passing null just closes and
        /// disposes the current one, which WndProc uses on messages 163 and 164.
        /// </summary>
        internal static void ShowForm(StickEntity ent)
        {
            if(stickEditForm !=null && !stickEditForm.IsDisposed)
            {
                stickEditForm.Close();
                stickEditForm.Dispose();
            }
            // Placed after the close so a null entity still tears down the open editor.
            if (ent == null) return;

            stickEditForm = new StickEditForm();
            stickEditForm.mEnt = ent;
            // The StickEdit_float setting picks embedded or floating mode and also governs whether
            // the minimize and maximize boxes show.
            bool fFloat = Grand.ConfigKeeper.GetValue("StickEdit_float", false);
            stickEditForm.MinimizeBox = fFloat;
            stickEditForm.MaximizeBox = fFloat;
            // A Form must have TopLevel false before it can be given a Parent control; embedded,
            // it fills the host by starting maximized.
            if (!fFloat)//!IsFloat 浮动 不是浮动，通过Parent 父控件,
            {
                stickEditForm.TopLevel = false;
                stickEditForm.Parent = Parent_Control;
                stickEditForm.WindowState = FormWindowState.Maximized;//默认最大化
            }
            else
            {
                int width = Grand.ConfigKeeper.GetValue("StickEdit_width", 0);
                int height = Grand.ConfigKeeper.GetValue("StickEdit_height", 0);
                // A saved size of 0 in either dimension means maximized. FormClosing writes 0,0
                // when a floating form closes maximized, so it reopens that way.
                if (width == 0 || height == 0)
                    stickEditForm.WindowState = FormWindowState.Maximized;
                else
                {
                    stickEditForm.WindowState = FormWindowState.Normal;
                    stickEditForm.Size = new System.Drawing.Size(width, height);
                }
                stickEditForm.StartPosition = FormStartPosition.CenterScreen;
            }
           
            // The neighbour lists, terrain and roofs are computed once and shared by both views,
            // so they draw the same context.
            List<StickEntity> upEnts = ent.UpStickEnts(); List<StickEntity> downEnts = ent.DownStickEnts();
            TestEntityNew testEnt = ent.Floor.GetDiXing(ent, true);
            List<StickRoof> RoofEnts = ent.Floor.GetRoofs(ent);
            // The right view is built first because the left view's constructor takes it. The
            // SetView calls then cross-link them so each can refresh the other.
            stickEditForm.mRightForm = new RightView(ent,upEnts, downEnts, testEnt, RoofEnts);
            stickEditForm.mLeftForm = new LeftView(ent, upEnts, downEnts, testEnt, RoofEnts, stickEditForm.mRightForm);
            stickEditForm.mRightForm.Form = stickEditForm;
            stickEditForm.mLeftForm.Form = stickEditForm;
            stickEditForm.mLeftForm.SetView(stickEditForm.mRightForm);
            stickEditForm.mRightForm.SetView(stickEditForm.mLeftForm);
            stickEditForm.Show();
        }
        /// <summary>
        /// Reopens the editor on the matching stick in another floor, but only while an editor is
        /// open, since the match is looked up from the current mEnt.
        /// </summary>
        static internal void ShowOtherFloorForm(PillarFloor floor)
        {
            if (stickEditForm == null || stickEditForm.IsDisposed)
                return;
            // A null result leaves the current editor untouched; otherwise the first match
            // replaces it through ShowForm.
            List<StickEntity> ents = floor.FindStickEntInFloor(stickEditForm.mEnt);
            if(ents != null)
            {
                ShowForm(ents[0]);
            }
        }      
        public StickEditForm()
        {
            InitializeComponent();
            fUp = true; fDn = true;
        }
        /// <summary>
        /// The views are built in ShowForm before Show, so they exist here and can be placed into
        /// the two split panels.
        /// </summary>
        private void StickEditForm_Load(object sender, EventArgs e)
        {
            Hwnd = this.Handle;
            splitContainer1.Panel1.Controls.Add(mLeftForm);
            splitContainer1.Panel2.Controls.Add(mRightForm);
            mLeftForm.BringToFront();
            mRightForm.BringToFront();
            // Both views are drawn fully once the controls are placed.
            mLeftForm.ShowAll(0f);
            mRightForm.ShowAll(0f);
        }

        /// <summary>
        /// Runs for every close path. toolStripButton12_Click clears the pending state first, so
        /// only other closes reach the prompt.
        /// </summary>
        private void StickEditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (mRecord.IsEdit || IsEdit)
            {
                
                // Posts message 2021 to the main PillarForm before the blocking MessageBox, so
                // that window receives it whatever the answer.
                Grand.API.PostMessage(PillarForm.Hwnd, 2021, 0, 0);
                // Answering No discards nothing explicitly: the views are simply disposed below
                // without SaveChange.
                if (MessageBox.Show("该纲筋已经改动，确认是否保存?", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                   IsEdit = false;
                   mEnt.fEdit = true;
                   mRightForm.SaveChange();
                    mLeftForm.SaveChange();
                }
            }
            // The size is stored only for a floating window (no Parent); an embedded form leaves
            // the saved floating size alone.
            if (this.Parent == null)//窗口时
            {
                if (this.WindowState == FormWindowState.Maximized)
                {
                    Grand.ConfigKeeper.SetValue("StickEdit_width", 0); Grand.ConfigKeeper.SetValue("StickEdit_height", 0);
                }
                else
                {
                    Grand.ConfigKeeper.SetValue("StickEdit_width", this.Width);
                    Grand.ConfigKeeper.SetValue("StickEdit_height", this.Height);
                }
            }
            //Dispose it first
            mLeftForm.Dispose();
            mRightForm.Dispose();
        }

        /// <summary>
        /// Custom message numbers let other windows drive this editor. 2002 picks a fill command
        /// from WParam, 2003 starts the joint edit, 1034 starts the top-anchor edit, and 2001 makes
        /// the form visible again after MatchSteel hid it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 2001)
            {
                this.Visible = true;
            }
            else if (m.Msg == 2002)
            {
                // WParam 1 changes the anchor length, 2 fills to the top and 3 fills to the
                // bottom; any other value does nothing.
                int type = m.WParam.ToInt32();
                if (type == 1) mRightForm.Command(YanShen);
                else if (type == 2) mRightForm.Command(DaoDing);
                else if (type == 3) mRightForm.Command(DaoDi);
            }
            else if (m.Msg == 2003)
            {
                mRightForm.Command(XiuGaiJieTou);
            }
            else if (m.Msg == 163 || m.Msg == 164)
            {
                // Closes and disposes this form through ShowForm's null path; base.WndProc still
                // runs afterwards.
                ShowForm(null);
            }
            else if (m.Msg == 274 && m.WParam.ToInt32() == 61458)
            {
                //非浮动时不允许移动窗口
                if (!Grand.ConfigKeeper.GetValue<bool>("StickEdit_float", false))
                    return;
            }
            else if (m.Msg == 1034)
            {
                // The message number is cleared before base.WndProc so the base handler does not
                // act on 1034 itself.
                m.Msg = 0;
                Grand.API.SetForegroundWindow(this.Handle.ToInt32());
                mRightForm.Command(FengDing);
            }
            // Reached for every message except the move request blocked in non-floating mode,
            // which returns early and is swallowed.
            base.WndProc(ref m);
        }
      
        /// <summary>
        /// Runs as an editor command. It applies fUp to every top steel and fDn to every bottom
        /// steel, skipping arrays that are null, then repaints.
        /// </summary>
        private void DisplayViewSteel(Editor e)
        {
            if (mRightForm.mList.mTopJin != null)
            {
                for (int i = 0; i < mRightForm.mList.mTopJin.Length; i++)
                {
                    mRightForm.mList.mTopJin[i].Visible = fUp;
                }
            }
            if (mRightForm.mList.mBotJin != null)
            {
                for (int i = 0; i < mRightForm.mList.mBotJin.Length; i++)
                {
                    mRightForm.mList.mBotJin[i].Visible = fDn;
                }
            }
            mRightForm.Invalidate();
        }
        /// <summary>
        /// Shows the FeiZhiJiaoMao dialog modally over this form.
        /// </summary>
        private void toolStripButton16_Click(object sender, EventArgs e)
        {
            FeiZhiJiaoMao fz = new FeiZhiJiaoMao();
            Helper.ShowDialog2(fz, this);
        }
 
        //三维查看
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            // The 3D form receives the right view's entity, neighbours and steel list, so it shows
            // the state currently being edited.
            if (mEnt == null) return;
            StickEnt3DForm stickForm = new StickEnt3DForm(mRightForm.mEnt, mRightForm.mUpEnt, mRightForm.mDnEnt, mRightForm.mList);
            Helper.ShowDialog2(stickForm, this);
        }
        #region 修改 
        /// <summary>
        /// Hook editing is type 0 in SelectSteels.
        /// </summary>
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            mRightForm.Command( SetWanGou);
        }
        void SetWanGou(Editor e)
        {
            SelectSteels(e, 0);
            mRightForm.Invalidate();
        }

        private void toolStripButton18_Click(object sender, EventArgs e)
        {
            mRightForm.Command(  GetDimRuler);
        }
        /// <summary>
        /// Rubber band for line selection: it draws a horizontal segment from the first point to
        /// the cursor's X at the first point's Y.
        /// </summary>
        class WJig : DrawJig
        {
            private Pointf mPt;
            internal WJig(Pointf pt)
            {
                mPt = pt;
            }
            public override void WorldDraw(Pointf pt, Monitor g)
            {
                pt = new Pointf(pt.X, mPt.Y);
                g.DrawLine(mPt, pt);
            }
        }
        //Dimension Jig
        class DimJig : DrawJig
        {
            /// <summary>
            /// pSt is the first point; pEd is the second point projected onto the current dimension
            /// direction vr.
            /// </summary>
            private Pointf pSt, pEd;
            float dx, dy;
            Boundf mBound;
            Vectorf vr;
            internal DimJig(Pointf p1, Pointf p2)
            {
                vr = Vectorf.XAxis;
                mBound = new Boundf(p1, p2);
                pSt = p1;
                pEd = p2;
                // dx and dy are the signed offsets of the second point along X and Y. For p1 (0,0)
                // and p2 (300,400), dx is 300 and dy is 400.
                dx = (p2 - p1) * Vectorf.XAxis;
                dy = (p2 - p1) * Vectorf.YAxis;
                // Starts as a horizontal dimension: with the example points, pEd is (300,0).
                pEd = pSt + vr * dx;
            }
            DimensionStyle ViewTextStyle
            {
                get
                {
                    return new DimensionStyle()
                    {
                        TextHeight = 100,
                        ArrowSize=40,
                        ArrowType=Forming.ArrowType.Conch,
                        DimensionLineColor=Color.Purple,
                        ExtensionLineColor= Color.Purple,
                        TextColor=Color.Purple
                    }; 
                }
            }
            public override void WorldDraw(Pointf pt, Monitor g)
            {

                // The direction changes only when the cursor leaves the box spanned by the two
                // points. Inside the box, or off a corner, the last direction is kept.
                if (!mBound.Contains(pt))
                {
                    // Cursor above or below the box gives a horizontal dimension. With the
                    // example, cursor (150,600) keeps pEd at (300,0).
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
                            // Cursor left or right of the box gives a vertical dimension. With the
                            // example, cursor (500,200) moves pEd to (0,400).
                            vr = Vectorf.YAxis;
                            pEd = pSt + vr * dy;
                        }
                    }
                }

                // Draws the dimension through the cursor, with an empty text argument, in the
                // purple style built by ViewTextStyle.
                Monitor.DimRotated(g, ViewTextStyle, vr, pSt, pEd, pt, "");


            }
        }
        /// <summary>
        /// Repeats the three-point measuring prompt until any prompt does not return OK.
        /// </summary>
        void GetDimRuler(Editor e)
        {
            while (true)
            {
                var pr = e.GetPoint("选择第一点:");
                if (pr.Status != ResultStatus.OK) break;
                var pr2 = e.GetPoint("选择第二点:", pr.Value);
                if (pr2.Status != ResultStatus.OK) break;
                DimJig jig = new DimJig(pr.Value, pr2.Value);
                var pr3 = e.GetPoint("选择位置防线",jig );
                if (pr3.Status != ResultStatus.OK) break;
            }
        }
        //查看标注内容
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            // Shows a SetJieTouControl in a dropdown whose top-left sits at the button's
            // bottom-left, converted to screen coordinates.
            ToolStripDropDown drop = new ToolStripDropDown();
               SetJieTouControl jieControl = new SetJieTouControl(0);
            ToolStripControlHost host = new ToolStripControlHost(jieControl);
            host.AutoSize = false;
            drop.BackColor = Color.FromArgb(253,253,253);

            drop.Items.Add(host);
            var rect = toolStripButton5.Bounds;
            var pt = toolStrip1.PointToScreen(new Point(rect.Left, rect.Bottom));
            drop.Show(pt);


        }
        /// <summary>
        /// Joint editing is type 7, which SelectSteels handles with rectangle selection.
        /// </summary>
        void XiuGaiJieTou(Editor e)
        {
            SelectSteels(e, 7);
            mRightForm.Invalidate();
        }

        //设置抱弯高度
        internal void toolStripButton10_Click(object sender, EventArgs e)
        {
            // The SetBaoHuCeng form gets this form as its argument and is hosted inside a
            // dropdown; TopLevel false and no border let it sit inside ToolStripControlHost.
            ToolStripDropDown drop = new ToolStripDropDown();
            SetBaoHuCeng setBaoHu = new SetBaoHuCeng(this);
            setBaoHu.TopLevel = false;
            setBaoHu.FormBorderStyle = FormBorderStyle.None;
            ToolStripControlHost host = new ToolStripControlHost(setBaoHu);
            host.AutoSize = false;
            drop.BackColor = Color.FromArgb(253, 253, 253);
            drop.Items.Add(host);
            var rect = toolStripButton10.Bounds;
            var pt = new Point(rect.Left, rect.Bottom);
            drop.Show(toolStrip1, pt);
        }

        //为选中的钢筋 设置弯钩
        bool SelectChangeSteels(Editor e, int tp,bool fRecSelect, List<ViewSteelBase> steels,ref Pointf selPoint, ChangeVariable change)
        {
            // Returns true when the user cancels or abandons the second point, telling
            // SelectSteels to stop its loop. Returns false after steels were gathered, or when an
            // unexpected status ends the loop.
            while (true)
            {
                //Prompt String
                string info = GetPromptString(ref tp);
                // tp is passed by ref so type 5 or 6 becomes 4 here after the first prompt. The
                // keyword branch below then uses 4, while SelectSteels still holds 5 or 6 for
                // choosing the ChangeSteel.
                EntityResult per = e.SelectEntity(info, (p) => p is ViewSteelBase);
                selPoint = per.Point;
                // Cancel ends the whole command. None (a click on empty space) starts a two-point
                // selection from that point.
                if (per.Status == ResultStatus.Cancel) return true;
                else if (per.Status == ResultStatus.None)
                {
                    var pRet = per.Point;
                    //框选
                    if (fRecSelect)
                    {
                        // Rectangle mode, used for types 7 and 9.
                        BoundsJig jig = new BoundsJig(pRet);
                        var pr2 = e.GetPoint("选择第二点:", jig);
                        if (pr2.Status != ResultStatus.OK) return true;
                        //遍历筛选钢筋
                        for (int i = 0; i < mRightForm.Entitys.Count; i++)
                        {
                            if (mRightForm.Entitys[i] is ViewSteelBase)
                            {
                                var steel = (ViewSteelBase)mRightForm.Entitys[i];
                                double x = steel.GetX(); double y = steel.GetY();
                                // For JieType 3 the test point is lowered by JieLength before the
                                // in-box check.
                                if (steel.JieType == 3) y -= steel.JieLength;
                                // The two corners are sorted into min and max so the box can be
                                // dragged in any direction. Points exactly on an edge are not
                                // selected.
                                bool fL = per.Point.X < pr2.Value.X;
                                float xMin = fL ? per.Point.X : pr2.Value.X;
                                float xMax = fL ? pr2.Value.X : per.Point.X;
                                bool fUpLeft = per.Point.Y < pr2.Value.Y;
                                float yMin = fUpLeft ? per.Point.Y : pr2.Value.Y;
                                float yMax = fUpLeft ? pr2.Value.Y : per.Point.Y;
                                if (x > xMin && x < xMax
                                    && y > yMin && y < yMax)
                                {
                                    steels.Add(steel);
                                }
                            }
                        }
                        break;
                    }
                    else
                    {
                        // Line mode: the pick is a horizontal line at the first point's height.
                        WJig jig = new WJig(pRet);
                        var pr2 = e.GetPoint("选择第二点:", jig);
                        if (pr2.Status != ResultStatus.OK) return true;
                        //遍历筛选钢筋
                        for (int i = 0; i < mRightForm.Entitys.Count; i++)
                        {
                            if (mRightForm.Entitys[i] is ViewSteelBase)
                            {
                                var steel = (ViewSteelBase)mRightForm.Entitys[i];
                                // A steel's vertical range runs from GetY minus ChaLen to GetY
                                // plus Length. For GetY 1000, ChaLen 500 and Length 3000, the line
                                // must lie strictly between 500 and 4000, with the steel's X
                                // strictly between the two picked X values.
                                double x = steel.GetX(); double y = steel.GetY() - steel.ChaLen;
                                double yEnd = y + steel.Length + steel.ChaLen;
                                bool fL = per.Point.X < pr2.Value.X;
                                var pLeft = fL ? per.Point : pr2.Value;
                                var pRight = fL ? pr2.Value : per.Point;
                                if (x > pLeft.X && x < pRight.X && pLeft.Y > y && pLeft.Y < yEnd)
                                {
                                    steels.Add(steel);
                                }
                            }
                        }
                        break;
                    }
                }
                else if (per.Status == ResultStatus.Keyword)
                {
                    // Keyword input updates the setting for the current type and writes it back
                    // into the static fields, then the loop prompts again showing the new value.
                    change.SetInput(per.InPutText, tp);
                    change.Change(ref _GouLen,ref _Baohu, ref _ChaLen, ref _YanShen, ref _ChongLianDis);
                    
                }              
                else if (per.Status == ResultStatus.OK)
                {
                    // A direct pick on a single steel selects just that one.
                    var item = (ViewSteelBase)per.Value;
                    steels.Add(item);
                    break;
                }
                else break;
            }
            return false;
           
        }
        /// <summary>
        /// Builds the prompt from the current setting for each type. Any type outside 0 to 9 yields
        /// an empty prompt.
        /// </summary>
        string GetPromptString(ref int tp)
        {
            var info = "";
            if (tp == 0)
            {
                info = string.Format("选择想要修改弯长度的钢筋[构件扣减]({0})", _GouLen);
            }
            else if (tp == 1)
            {
                info = string.Format("选择想要修改弯顶长度的钢筋[构件扣减]");
            }
            else if (tp == 2)//J,X,D弯直段长度
            {
                info = "选择要修改的钢筋[长度=" + _ChaLen + "]";
            }
            else if (tp == 3)//添加插筋
            {
                info = "选择想要添加插筋的钢筋[构件计算]";
            }
            else if (tp == 4)//J,X,D修改锚入长度
            {
                info = "选择要修改的钢筋[构件扣减" + _YanShen + "]";
            }
            else if (tp == 5)//底部 修改锚入长度，K换上接判断
            {
                // Top and bottom fill reset the anchor length to "300" and continue as type 4, so
                // the change variables treat them as an anchor-length edit.
                info = "选择要修改顶部的钢筋[设置锚入300]";
                _YanShen = "300";
                tp = 4;
            }
            else if (tp == 6)
            {
                info = "选择要修改底部的钢筋[设置锚入300]";
                _YanShen = "300";
                tp = 4;
            }
            else if (tp == 7)//修改节头
            {
                info = "选择要修改节头的钢筋[设置可修改纲筋的节头]";
            }
            else if(tp == 8)
            {
                info = "选择要修改的钢筋[单位:" + _ChongLianDis + "]";
            }
            else if (tp == 9)//删除节头
            {
                info = "选择要删除节头的钢筋";
            }
            return info;
        }
        /// <summary>
        /// Loops over selection rounds until SelectChangeSteels reports a cancel. Each round starts
        /// a fresh list and a ChangeVariable seeded from the current static settings, so the rounds
        /// do not share selections.
        /// </summary>
        internal void SelectSteels(Editor e, int tp)
        {
            while (true)
            {
                List<ViewSteelBase> steels = new List<ViewSteelBase>();

                ChangeVariable change = new ChangeVariable(_GouLen, _Baohu, _ChaLen, _YanShen, _ChongLianDis);
                change.SetInput("", tp);
                Pointf selPoint = default(Pointf);
                // Only joint edits (7) and joint deletion (9) use rectangle selection; every other
                // type uses the line pick.
                bool fRecSelect = tp == 7 || tp == 9;
                bool ret = SelectChangeSteels(e, tp, fRecSelect, steels, ref selPoint, change);
                //Return OK
                if (ret) return;
                // The option flags are applied after selection, so changes made to them while the
                // prompt is open still take effect.
                change.SetVariable(_ChangDuan, _fNeiBuZhiMao, _fZhiFengNoLink, _fFeiJiaoZhiMao, _fWanGou, _fBaoHu);
                // The factory receives the caller's tp, for example 5 or 6, not the 4 that
                // GetPromptString substituted inside SelectChangeSteels.
                ChangeSteel changeSteel = ChangeSteel.GetChangeInstance(tp, steels, selPoint);
                changeSteel.SetVariable(change);
                changeSteel.SetRightForm(this.mRightForm);
                changeSteel.SetRecord(this.mRecord);
                changeSteel.ChangeSteels();
                // Only these types refresh the view's steel data after the change; the other types
                // rely on the caller's Invalidate.
                if (tp == 7 || tp == 9 || tp == 4 || tp == 3)
                    mRightForm.UpdateGuJin();//更新众选中钢筋
            }
        }
        void FengDing(Editor e)
        {
            SelectSteels(e, 1);
            mRightForm.Invalidate();
        }
        private void toolStripButton11_Click(object sender, EventArgs e)
        {
            mRightForm.Command(  AddChaJin);
        }
        void AddChaJin(Editor e)
        {
            SelectSteels(e, 2);
            mRightForm.Invalidate();
        }
        private void toolStripButton14_Click(object sender, EventArgs e)
        {

            // Sets the flag before queuing the command because ChangeShort reads it later, when
            // SelectSteels passes it to SetVariable.
            _ChangDuan = false;
            mRightForm.Command(  ChangeShort);
        }
        private void 上部ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _ChangDuan = true;
            mRightForm.Command(  ChangeShort);
        }
        private void 下部ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _ChangDuan = false;
            mRightForm.Command(  ChangeShort);
        }
        private void contextMenuStrip4_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Sets the Tag of contextMenuStrip2, not of this menu, when the menu is dismissed by a
            // click elsewhere in the application.
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
                contextMenuStrip2.Tag = 1;
        }
       
        void ChangeShort(Editor e)
        {
            SelectSteels(e, 3);
            mRightForm.Invalidate();
        }
        #endregion

        #region 匹配钢筋
        /// <summary>
        /// Stored by PiPeiMethod so MatchSteel, which runs later as an editor command, knows which
        /// field to copy.
        /// </summary>
        int mPiPeiType;//0匹配 1匹配弯钩 2匹配插长
        /// <summary>
        /// Reused across calls while not disposed, so options chosen in the dialog persist between
        /// matches.
        /// </summary>
        PillarProject.柱编辑.PiPeiSteel PiPeiForm = null;
        /// <summary>
        /// Static snapshot of the reference steel used by ChangeSteels.
        /// </summary>
        static internal ViewSteelBase BaseSteel = null;
        private void PiPeiMethod(int tp)
        {
            if (PiPeiForm == null || PiPeiForm.IsDisposed)
                PiPeiForm = new PillarProject.柱编辑.PiPeiSteel(mRightForm.mEnt);
            mPiPeiType = tp;
            // The match runs only when the dialog returns OK.
            if (Helper.ShowDialog2(PiPeiForm, this) == DialogResult.OK)
            { 
                mRightForm.Command(MatchSteel);                    
            }
        }
        private void 匹配ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PiPeiMethod(0);
        }
       
        /// <summary>
        /// Copies from BaseSteel onto each listed steel, skipping BaseSteel itself. When the
        /// dialog's fChangDuan is set, steels whose IsGao differs are skipped; when fDiameter is
        /// set, those whose ZJ differs are skipped.
        /// </summary>
        void ChangeSteels(IList<ViewSteelBase> steels,int tp)
        {
            if (steels == null) return;
            for (int i = 0; i < steels.Count; i++)
            {
                if (steels[i] == BaseSteel) continue;
                else if (PiPeiForm.fChangDuan && steels[i].IsGao != BaseSteel.IsGao) continue;
                else if (PiPeiForm.fDiameter && steels[i].ZJ != BaseSteel.ZJ) continue;
                else
                {
                    // Type 0 copies TopGou, 1 BotGou, 2 ChaLen, and 3 everything through
                    // CopyFormSteel.
                    if (tp == 0) steels[i].TopGou = BaseSteel.TopGou;
                    else if (tp == 1) steels[i].BotGou = BaseSteel.BotGou;
                    else if (tp == 2) steels[i].ChaLen = BaseSteel.ChaLen;
                    else if (tp == 3) steels[i].CopyFormSteel(BaseSteel);
                }
            }
        }
        /// <summary>
        /// The reference steel is the focused ViewSteelMid if there is one; otherwise the user
        /// picks one, and it becomes the new focus.
        /// </summary>
        void MatchSteel(Editor e)
        {
            var steel = RightView.FocusSteel;
            if (steel == null || !(steel is ViewSteelMid))
            {
                var per = e.SelectEntity("选择转换环钢筋确定尺寸:", (p) => p is ViewSteelMid);
                if (per.Status != ResultStatus.OK) return;
                steel = (ViewSteelMid)per.Value;
                RightView.FocusSteel = steel;
            }
            steel = (ViewSteelMid)steel;
            // Snapshots the reference, including its mVertSteel, through Clone so that the copy
            // loop works from fixed values.
            BaseSteel = (ViewSteelBase)steel.Clone();
            BaseSteel.mVertSteel = steel.mVertSteel.Clone();
            ViewSteelBase[] steels = null;
            // The dialog's mSelectForm picks the targets. 0 is every steel in the list, 1 is
            // same-named sticks on the floor, 2 is a box selection, and 3 hands the match to the
            // main window.
            if (PiPeiForm.mSelectForm == 0)//当前层的所有竖筋
                steels = mRightForm.mList.mJins;
            else if (PiPeiForm.mSelectForm == 1)//已连接类别
            {
                // This branch writes the reference vertical data straight into each same-named
                // stick's shape. steels stays null, so ChangeSteels below returns at once.
                var ents = mRightForm.mEnt.Floor.Ents.GetStickEnts();
                ents = ents.Where(p => p.Name == this.mRightForm.mEnt.Name).ToList();
                for (int i = 0; i < ents.Count; i++)
                {
                    for (int j = 0; j < ents[i].Shape.mVerts.Length; j++)
                    {
                        ents[i].Shape.mVerts[j].CopyFromSteel(BaseSteel.mVertSteel);
                    }
                }
            }
            else if (PiPeiForm.mSelectForm == 2)//框选
            {
                var selFigs = e.SelectEntitys("框选对应钢筋", (p) => p is ViewSteelBase);
                if (selFigs.Status != ResultStatus.OK) return;
                var figs = selFigs.Value;
                steels = figs.Select((p) => (ViewSteelBase)p).ToArray();
                
            }
            else if (PiPeiForm.mSelectForm == 3)
            {
                // Hides this form and posts message 2000 with the match type and a flag mask: bit
                // 0x01 for fChangDuan, bit 0x02 for fDiameter, so both set gives 3.
                this.Visible = false;
                int nSel = 0;
                if (PiPeiForm.fChangDuan) nSel |= 0x01;
                if (PiPeiForm.fDiameter) nSel |= 0x02;
                Grand.API.PostMessage(PillarForm.Hwnd, 2000, mPiPeiType, nSel);
            }
            // With a null array, as in modes 1 and 3, ChangeSteels does nothing.
            ChangeSteels(steels, mPiPeiType);
            mRightForm.Invalidate();
        }
        
        private void 匹配下弯钩ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PiPeiMethod(1);
        }

        private void 匹配插筋ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PiPeiMethod(2);
        }

        private void 完全匹配ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PiPeiMethod(3);
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
          
        }


        #endregion
        private void toolStripButton17_Click(object sender, EventArgs e)
        {
            mRightForm.Command( YanShen);
        }
        /// <summary>
        /// Types 4, 5 and 6 are also reached from the contextMenuStrip2 items and WndProc message
        /// 2002.
        /// </summary>
        void YanShen(Editor e)
        {
            SelectSteels(e, 4);
        }
        //到顶填充
        void DaoDing(Editor e)
        {
            SelectSteels(e, 5);
        }
        //到底填充
        void DaoDi(Editor e)
        {
            SelectSteels(e, 6);
        }

        private void toolStripButton15_Click(object sender, EventArgs e)
        {
            mRightForm.Command(  ZhiMao);
        }
        //智能直锚
        void ZhiMao(Editor e)
        {
            // One RecordStep holds every steel changed, so a single undo reverts the whole
            // auto-anchor pass.
            RecordStep step = new RecordStep();
            // With no lower sticks, the length comes from GetJiChaJin; otherwise from
            // GetZhiMaoLength. Both are keyed by the steel's OrignJb.
            bool fAlone = mRightForm.mDnEnts == null;
            for (int i = 0; i < mRightForm.mList.mJins.Length; i++)
            {
                var steel = mRightForm.mList.mJins[i];
                // Steels with no inserted length, and those IsYangJao reports for their vertical
                // steel, are left alone.
                if (steel.ChaLen <= 0 || steel.mVertSteel.Stick.IsYangJao(steel.mVertSteel)) continue;
                // The steel is added to the step before it changes, so undo can restore it.
                steel.AddToRecord(step);
                PillarFloor floor = steel.Floor();
                int len = fAlone ? floor.GetJiChaJin(steel.OrignJb) : floor.GetZhiMaoLength(steel.OrignJb);
                if (len > 0)
                {
                    // A positive length sets ChaLen to Y plus the length and clears the bottom
                    // hook. For Y 200 and length 600, ChaLen becomes 800.
                    steel.ChaLen = steel.Y + len; steel.BotGou = 0;
                }
            }
            mRecord.Add(step);
            mRightForm.Invalidate();
           

        }
        //修改纲筋的节头
        private void toolStripDropDownButton1_Click(object sender, EventArgs e)
        {
            var rect = toolStripDropDownButton1.Bounds;
            var pt = new Point(rect.Left, rect.Bottom);
            // The menu is shown at the button's bottom-left, converted from toolStrip1 to this
            // form's client coordinates.
            contextMenuStrip2.Tag = 1;
            contextMenuStrip2.Show(this, this.PointToClient(toolStrip1.PointToScreen(pt)));
        }

        private void 长度ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mRightForm.Command(  YanShen);
        }

        private void 到顶ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mRightForm.Command(  DaoDing);
        }

        private void 到底ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mRightForm.Command(  DaoDi);
        }

        private void contextMenuStrip2_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            contextMenuStrip2.Tag = 1;
        }
        //显示设置视图
        private void toolStripDropDownButton2_Click(object sender, EventArgs e)
        {
            // Tag acts as a toggle. A non-null Tag makes the click only clear it, so a click that
            // dismissed the menu elsewhere does not reopen it at once.
            if ((int?)contextMenuStrip1.Tag != null)
            {
                contextMenuStrip1.Tag = null;
            }
            else
            {
                var rect = toolStripDropDownButton2.Bounds;
                var pt = toolStrip1.PointToScreen(new Point(rect.Left, rect.Bottom));
                contextMenuStrip1.Tag = 1;
                contextMenuStrip1.Show(pt);
            }
        }
       
        /// <summary>
        /// Sets Tag only when the menu closed because of a click elsewhere in the application,
        /// which arms the toggle check in toolStripDropDownButton2_Click.
        /// </summary>
        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
                contextMenuStrip1.Tag = 1;
        }
        //T字造型显示
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            // The 浮动 item's image reflects the stored T_shape_show value each time the menu is
            // requested.
            var fShow = Grand.ConfigKeeper.GetValue<bool>("T_shape_show", false);
            if (fShow)
                浮动ToolStripMenuItem.Image = PillarProject.Properties.Resources.勾;
            else
                浮动ToolStripMenuItem.Image = PillarProject.Properties.Resources.Gou2;
            if (contextMenuStrip3.Tag != null)
            {
                contextMenuStrip3.Tag = null;
            }
            else
            {
                var rect = toolStripButton4.Bounds;
                var pt = toolStrip2.PointToScreen(new Point(rect.Left, rect.Bottom));
                contextMenuStrip3.Tag = 1;
                contextMenuStrip3.Show(pt);
            }
        }

        private void contextMenuStrip3_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
                contextMenuStrip3.Tag = 1;
        }
        //改变浮动展示状态
        private void 浮动ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var fShow = Grand.ConfigKeeper.GetValue<bool>("T_shape_show", false);
            Grand.ConfigKeeper.SetValue<bool>("T_shape_show", !fShow);
            // Rebuilds the editor from scratch through ShowForm, which closes this instance.
            ShowForm(mEnt);
        }

        //设置重连距离
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            mRightForm.Command(  SetChongLian);
        }
        /// <summary>
        /// Type 8 uses _ChongLianDis as its setting, so the last formula applied by
        /// toolStripButton13 appears in the prompt.
        /// </summary>
        void SetChongLian(Editor e)
        {

            SelectSteels(e, 8);
            mRightForm.Invalidate();
            mLeftForm.Invalidate();

        }
        #region 添加记录类 
        internal void AddRecord(RecordStep step)
        {
           
            mRecord.Add(step);
        }
        #endregion
        /// <summary>
        /// Undo steps the shared record back, then both views reload through their Redo methods.
        /// </summary>
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            mRecord.UnDo();
            mLeftForm.Redo(); mRightForm.Redo();
        }

        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            mRecord.ReDo();
            mLeftForm.Redo(); mRightForm.Redo();
        }

        private void toolStripButton12_Click(object sender, EventArgs e)
        {
            // fEdit is set when recorded edits or dialog changes exist. IsEdit and the record are cleared
            // before Close so the closing handler's prompt check finds nothing pending.
            if (mRecord.IsEdit || IsEdit)
            {
                mEnt.fEdit = true;
            }
            IsEdit = false;
            mRightForm.SaveChange();
            mLeftForm.SaveChange();
            mRecord.Clear();

            // Close raises FormClosing, which with nothing pending skips the prompt, stores the
            // floating size and disposes both views.
            this.Close();
        }
        //撤销操作

        private void toolStripButton16_Click_1(object sender, EventArgs e)
        {
            // Wired to the undo toolbar button.
            toolStripButton7_Click(null, null);
        }
        //恢复操作

        private void toolStripButton17_Click_1(object sender, EventArgs e)
        {
            toolStripButton8_Click(null, null);
        }

        /// <summary>
        /// The toolbar button 19 runs the save-and-close path.
        /// </summary>
        private void toolStripButton19_Click(object sender, EventArgs e)
        {
            toolStripButton12_Click(null, null);
        }
        //三维查看
        private void toolStripButton20_Click(object sender, EventArgs e)
        {
            toolStripButton2_Click(null, null);
        }
        //修改底部筋显示状态
        private void toolStripButton21_Click(object sender, EventArgs e)
        {
            // The button image switches between two resources to show the state before the views
            // are updated.
            fDn = !fDn;
            if (fDn) toolStripButton21.Image = PillarProject.Properties.Resources.勾;
            else toolStripButton21.Image = PillarProject.Properties.Resources.Gou2;
            mRightForm.Command(  DisplayViewSteel);
        }
        //修改顶部筋显示状态
        private void toolStripButton22_Click(object sender, EventArgs e)
        {
            fUp = !fUp;
            if (fUp) toolStripButton22.Image = PillarProject.Properties.Resources.勾;
            else toolStripButton22.Image = PillarProject.Properties.Resources.Gou2;
            mRightForm.Command(  DisplayViewSteel);
        }
        
        /// <summary>
        /// The formula used for relinking; it starts as the first entry of toolStripComboBox1 and
        /// changes when toolStripButton13 applies the combo's text.
        /// </summary>
        string _ChongLianDis = "(节长+距离)*2+40+60";
        private void toolStripButton13_Click_1(object sender, EventArgs e)
        { 
            _ChongLianDis = toolStripComboBox1.Text;
            // The formula is evaluated with both h and H bound to the stick's BeamHeight, and the
            // result is truncated to int.
            int len = (int)Grand.Exp.Eval(_ChongLianDis, false, "h", mRightForm.mEnt.BeamHeight, "H", mRightForm.mEnt.BeamHeight);
            RecordStep step = new RecordStep();
            // Every steel in the main list is recorded before the joins, so one undo restores them
            // all.
            for (int i = 0; i < mRightForm.mList.mJins.Length; i++)
            {
                mRightForm.mList.mJins[i].AddToRecord(step);
            }
            mRecord.Add(step);
            // Each join runs only when the neighbouring steel set exists: the main steels are
            // joined onto the bottom steels, then the top steels onto the main steels.
            if(mRightForm.mList.mBotJin !=null)
                ReLinkSteel.Join(mRightForm.mList.mJins, mRightForm.mList.mBotJin, len, true);
            if (mRightForm.mList.mTopJin != null)
                ReLinkSteel.Join(mRightForm.mList.mTopJin, mRightForm.mList.mJins, len, true);

            // The list is rebuilt because the joins change the steels, then both views repaint.
            mRightForm.ReSetList(); mLeftForm.Invalidate();  mRightForm.Invalidate();
        }


        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            var lenForm = new ZhuangLengthForm(mRightForm.mList.mJins);
            if (Helper.ShowDialog2(lenForm, this) == DialogResult.OK)
            {
                // Marks the form edited so closing asks to save even if mRecord holds no step.
                IsEdit = true;
                mRightForm.Invalidate();
            }
            // Runs whether or not the dialog returned OK.
            mRightForm.UpdateGuJin();
        }
       
        private void toolStripButton2_Click_1(object sender, EventArgs e)
        {
            mRightForm.Command(  DeleteJieTou);
        }

        //删除节头
        void DeleteJieTou(Editor e)
        {
            SelectSteels(e, 9);
            mRightForm.Invalidate();
        }

        private void toolStrip2_MouseEnter(object sender, EventArgs e)
        {
            toolStrip2.Focus();
        }
    }
}
