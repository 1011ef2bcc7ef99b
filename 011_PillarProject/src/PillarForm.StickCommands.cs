/*
 * Holds the menu and toolbar commands that edit column-rebar StickEntity objects on the current
 * floor. Each click handler returns silently when GetCurFloor gives null, and otherwise passes a
 * command method to sd.Command, which calls it with an Editor. Each command prompts for a
 * selection filtered to StickEntity, changes the picked entities, and in several cases first saves
 * their state in one RecordStep that is appended to mRecord. The looping commands use this rule: a
 * keyword reply replaces a form field and prompts again with the new value in the message, OK
 * applies the change and returns, and any other status ends the command. Most commands skip
 * entities whose mLock is set, and many handlers ending in "_1" only forward to another handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Snow;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Grand;
namespace PillarProject
{
    public partial class PillarForm : Form
    {
        #region 编号
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetBianHao(Editor e, bool sortH, List<StickEntity> sts)
        {
            sts.Sort((a, b) =>
            {
                if (sortH)
                {
                    if (a.OuterRect.X > b.OuterRect.X)
                        return 1;
                    if (a.OuterRect.X < b.OuterRect.X)
                        return -1;
                    return a.OuterRect.Y - b.OuterRect.Y;
                }
                return 1;

            });

            if (_BianHao == "1")
            {
                _BianHao = "";
                 //保存一个空的.
            }

            RecordStep step = new RecordStep();
            for (int i = 0; i < sts.Count; i++)
            {
                // Every selected entity is recorded, including locked ones, because this happens
                // before the lock check, so the step covers the whole selection.
                sts[i].AddToRecord(step);
                if (sts[i].mLock) continue;
                // RaiseNO takes _BianHao by ref, so the counter advances only for unlocked
                // entities, and the next numbering call continues from where this one stopped.
                string BianHao = Grand.Text.RaiseNO(ref _BianHao);
                sts[i].BianHao = BianHao;
            }
            // The whole renumbering goes into mRecord as one step rather than one step per entity.
            mRecord.Add(step);
            e.Draw();
        }
        #endregion
        #region 重连
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 重连ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(SetChongLian);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetChongLian(Editor e)
        {
            while (true)
            {
                // The current _ChongLianDis is built into the prompt text, so after a keyword
                // reply the repeated prompt shows the updated value.
                PromptEntitySResult res = e.SelectEntityS("请选择实体进行重连下限:" + _ChongLianDis + ",请调整该参数，修改后再重新选择实体范围.",
                        (en) => (en is StickEntity));
                if (res.Status == PromptStatus.OK)
                {
                    RecordStep recordStep = new RecordStep();
                    for (int i = 0; i < res.Value.Length; i++)
                    {
                        StickEntity ent = (StickEntity)res.Value[i];
                        if (ent.mLock) continue;

                        // Each vertex is added to the step before SetChongLian runs, because
                        // SetChongLian works on the vertices and the step must hold their earlier
                        // state.
                        for (int j = 0; j < ent.Shape.mVerts.Length; j++)
                        {
                            ent.Shape.mVerts[j].AddToRecord(recordStep);
                        }
                        List<StickEntity> stickEnts = ent.DownStickEnts();
                        ent.SetChongLian(stickEnts, _ChongLianDis, true);
                    }
                    mRecord.Add(recordStep);
                    return;
                }
                else if (res.Status == PromptStatus.Keyword)
                {
                    // The keyword text is stored as typed, and this method does not parse it.
                    _ChongLianDis = res.StringResult;
                    continue;
                }
                // Cancel and any other status leave without adding anything to mRecord.
                break;
            }
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 延伸到地形ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(YanShenDiXing);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void YanShenDiXing(Editor e)
        {
            PillarFloor floor = GetCurFloor();
            PromptEntitySResult res = e.SelectEntityS("请选择需要延伸到地形的柱筋.", (en) => (en is StickEntity));
            if (res.Status != PromptStatus.OK) return;
            RecordStep recordStep = new RecordStep();
            for (int i = 0; i < res.Value.Length; i++)
            {
                StickEntity ent = (StickEntity)res.Value[i];
                if (ent.mLock) continue;
                for (int j = 0; j < ent.Shape.mVerts.Length; j++)
                {
                    ent.Shape.mVerts[j].AddToRecord(recordStep);
                }
                ent.SetToDiXing();
                ent.SetGuJinDis(true,false);
            }
            mRecord.Add(recordStep);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void YanShenWuDing(Editor e)
        {
            PillarFloor floor = GetCurFloor();
            PromptEntitySResult res = e.SelectEntityS("请选择需要延伸到屋顶的柱筋.", (en) => (en is StickEntity));
            if (res.Status != PromptStatus.OK) return;
            RecordStep recordStep = new RecordStep();
            for (int i = 0; i < res.Value.Length; i++)
            {
                StickEntity ent = (StickEntity)res.Value[i];
                if (ent.mLock) continue;
                for (int j = 0; j < ent.Shape.mVerts.Length; j++)
                {
                    ent.Shape.mVerts[j].AddToRecord(recordStep);

                }
                recordStep.Add(ent, "mDisFloorTop"); // SetToRoof moves the column's top too
                ent.SetToRoof(50);
            }
            mRecord.Add(recordStep);
        }
        #region 止水板
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 止水板高度ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(ZhiShuiBanGaoDu);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ZhiShuiBanGaoDu(Editor e)
        {
            while (true)
            {
                PromptEntitySResult res = e.SelectEntityS("请选择止水板实体，更改值为" + _ZhiShuiBan + ",和定梁定墙时或锚固出的止水板应该一致,不然计算的时候会出问题.",
                        (en) => ((en is StickEntity)));
                if (res.Status == PromptStatus.OK)
                {
                    for (int i = 0; i < res.Value.Length; i++)
                    {
                        StickEntity ent = (StickEntity)res.Value[i];
                        if (ent.mLock) continue;
                        ent.SetZhiShuiBanHeight(_ZhiShuiBan);
                    }
                    return;
                }
                else if (res.Status == PromptStatus.Keyword)
                {
                    // The typed value is converted with Utilty.StringToMM and replaces _ZhiShuiBan
                    // before the selection prompt repeats.
                    _ZhiShuiBan = Utilty.StringToMM(res.StringResult, 20);
                    continue;
                }
                break;
            }
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 重算ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(ChongSuan);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChongSuan(Editor e)
        {
            PromptEntitySResult res = e.SelectEntityS("重算,请选择柱筋实体",
                    (en) => (en is StickEntity));
            if (res.Status != PromptStatus.OK) return;
            for (int i = 0; i < res.Value.Length; i++)
            {
                StickEntity stick = (StickEntity)res.Value[i];
                if (stick.mLock) continue;
                List<StickEntity> sts = FloorGridView.GetDownEnts(stick);
                if (sts.Count > 0)
                    sts.Sort((a, b) => a.Floor.FloorIndex - b.Floor.FloorIndex);
                // The option flags come straight from the form's check boxes. mChangDuanBox is
                // inverted, so a checked box passes false.
                stick.GetCurSteels(sts, mLinkCheckBox.Checked, !mChangDuanBox.Checked, mJiaoMaoBox.Checked, FloorGridView.fQiShiChang, false, mOtherBox.Checked,true);
                ChangeStickEnt tz= new ChangeStickEnt(stick);

                // Joints are reset only after GetCurSteels has rebuilt the steel for this stick.
                tz.ResetJieTou(0);
            }
        }

        #region 修改下箍
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 修改下箍筋高度ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(ChangeBotZhiShui);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ChangeBotZhiShui(Editor e)
        {
            while (true)
            {
                PromptEntitySResult res = e.SelectEntityS("更改下箍筋数量高度,更改值为" + _GuJinDis
                      + ",请输入数值后，重新选择柱筋.", (en) => ((en is StickEntity)));
                if (res.Status == PromptStatus.OK)
                {
                    // A negative _GuJinDis ends the command without changing anything.
                    if (_GuJinDis < 0) return;
                    for (int i = 0; i < res.Value.Length; i++)
                    {
                        StickEntity stick = (StickEntity)res.Value[i];
                        if (stick.mLock) continue;
                        bool yesGuJin = false;

                        for (int j = 0; j < stick.Shape.mVerts.Length; j++)
                        {
                            if (stick.Shape.mVerts[j].GetChaJin(stick.Floor) != 0)
                            {
                                yesGuJin = true;
                                break;
                            }
                        }
                        if (yesGuJin)
                        {
                            // The mask keeps only the upper 16 bits of mGuJinDis, and _GuJinDis is
                            // added into the cleared lower half. For example, 0x00030064 with
                            // _GuJinDis 150 becomes 0x00030000 + 150 = 0x00030096. A value above
                            // 0xFFFF would carry into the upper half.
                            int geshu = (int)(stick.mGuJinDis & 0xFFFF0000);

                            int val = geshu + _GuJinDis;

                            stick.mGuJinDis = (uint)val;
                        }
                    }
                    return;
                }
                else if (res.Status == PromptStatus.Keyword)
                {
                    // Grand.Text.Val parses the typed text, and the cast truncates the result to
                    // an int.
                    _GuJinDis = (int)Grand.Text.Val(res.StringResult);
                    continue;
                }
                break;
            }
        }
        #endregion
        #region 柱筋根数变化
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 柱筋根数变化ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(ZhuJinGenShu);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ZhuJinGenShu(Editor e)
        {
            PromptEntitySResult res = e.SelectEntityS("请选择柱筋实体", (en) => (en is StickEntity));
            if (res.Status != PromptStatus.OK) return;
            for (int i = 0; i < res.Value.Length; i++)
            {
                StickEntity stick = (StickEntity)res.Value[i];
                List<StickEntity> sts = stick.DownStickEnts();
                if (sts == null) continue;
                for (int j = 0; j < sts.Count; j++)
                {
                    // The first lower stick with a different vertex count decides
                    // fVertCountChange. It becomes -1 when that lower stick has fewer vertices and
                    // 1 when it has more.
                    if (stick.Shape.mVerts.Length != sts[j].Shape.mVerts.Length)
                    {
                        if (sts[j].Shape.mVerts.Length < stick.Shape.mVerts.Length)
                            stick.fVertCountChange = -1;
                        else
                            stick.fVertCountChange = 1;
                        break;
                    }
                }
                // mark remembers the direction seen so far: -1 when the lower bar's ZJ is smaller,
                // 1 when it is larger. If both directions appear, fDiameterChange becomes -2. For
                // example, a lower 20 against 25 sets -1, and a later lower 28 against 25 turns it
                // into -2.
                int mark = 0;
                for (int j = 0; j < stick.Shape.mVerts.Length; j++)
                {
                    VertSteel vs = stick.Shape.mVerts[j];
                    VertSteel dn = vs.GetDnSteel(sts, 5);
                    // A vertex with no matching lower steel is skipped and does not affect the
                    // flags.
                    if (dn == null) continue;
                    if (dn.JB.ZJ != vs.JB.ZJ)
                    {
                        if (dn.JB.ZJ < vs.JB.ZJ)
                        {
                            if (mark == 0 || mark == -1)
                                stick.fDiameterChange = mark = -1;
                            else
                                stick.fDiameterChange = -2;
                        }
                        else if (dn.JB.ZJ > vs.JB.ZJ)
                        {
                            if (mark == 0 || mark == 1)
                                stick.fDiameterChange = mark = 1;
                            else
                                stick.fDiameterChange = -2;
                        }
                        // Once the mixed result -2 is reached, the remaining vertices cannot
                        // change it, so the scan stops.
                        if (stick.fDiameterChange == -2) break;
                    }
                }
            }

            e.Draw();
        }
        #endregion
        #region 清理标记
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 清除标记ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(ClearBiaoJi);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearBiaoJi(Editor e)
        {
            PromptEntitySResult res = e.SelectEntityS("请选择柱筋实体", (en) => (en is StickEntity));
            if (res.Status != PromptStatus.OK) return;

            for (int i = 0; i < res.Value.Length; i++)
            {
                StickEntity stick = (StickEntity)res.Value[i];
                stick.fDiameterChange = 0;
                stick.fVertCountChange = 0;
                stick.fEdit = false;
                stick.fChaJinChange = false;
            }
            e.Draw();
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton45_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(DrawRectangle);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawRectangle(Editor e)
        {
            // Keeps drawing rectangles until either point prompt returns something other than OK,
            // so several rectangles can be drawn in one command.
            while (true)
            {
                PromptPointResult res = e.GetPoint("请选择矩形区域1");
                if (res.Status != PromptStatus.OK) return;

                // The jig is anchored at the first point and shows a line to the cursor while the
                // second corner is picked.
                LineJig jig = new LineJig(res.Value.To2d());
                PromptPointResult res2 = e.GetPoint("请选择矩形区域2", jig);
                if (res2.Status != PromptStatus.OK) return;

                StickRectangle ent = new StickRectangle(res.Value.To2d(), res2.Value.To2d());
                ent.Layer = Define.RectangleLayer;

                // Adding the rectangle between StartRecord and EndRecord records each rectangle
                // through the editor, not through mRecord.
                e.StartRecord();
                e.AddEntity(ent, true);
                e.EndRecord();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton45_Click_1(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(EditDaYang);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EditDaYang(Editor e)
        {
            PromptEntityResult res = e.SelectEntity("请选择剪力墙再编辑", (en) => (en is StickEntity));
            if (res.Status != PromptStatus.OK) return;
            StickShape shape = ((StickEntity)res.Value).Shape;
            _EditDaYang = new ShapePass(shape);
            // The lambdas read the _EditDaYang field when they are called, so if the field is
            // later replaced, they return the new instance's values.
            _EditDaYang.G_BF = () =>
            {
                return _EditDaYang.GBaoHuCengHeigt;
            };
            _EditDaYang.L_BF = () =>
            {
                return _EditDaYang.LBaoHuCengHeigt;
            };
            // PostMessage queues the message and returns at once, so it is handled by the form's
            // message loop after this command has finished.
            API.PostMessage(Handle, 1030, 1, 0);
        }


        #region 右键关联
        [MethodImpl(MethodImplOptions.NoInlining)]
        void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // The menu's Tag is cleared each time the menu closes.
            contextMenuStrip1.Tag = null;
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 锁定ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(LockSticks);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LockSticks(Editor e)
        {
            PromptEntitySResult res = e.SelectEntityS("请选择实体", (en) => (en is StickEntity));
            if (res.Status != PromptStatus.OK) return;

            for (int i = 0; i < res.Value.Length; i++)
            {
                ((StickEntity)res.Value[i]).mLock = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 解锁ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(UnLockSticks);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnLockSticks(Editor e)
        {
            PromptEntitySResult res = e.SelectEntityS("请选择实体", (en) => (en is StickEntity));
            if (res.Status != PromptStatus.OK) return;

            for (int i = 0; i < res.Value.Length; i++)
            {
                ((StickEntity)res.Value[i]).mLock = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void timer1_Tick(object sender, EventArgs e)
        {
            // A new auto-save dialog is opened only when there is none or the previous one was
            // disposed, so a tick while one is open does nothing.
            if(_AutoSaveForm == null || _AutoSaveForm.IsDisposed)
            {
                _AutoSaveForm = new 自动保存(FloorGridView);
                if(Helper.ShowDialog2(_AutoSaveForm,this)== System.Windows.Forms.DialogResult.OK)
                {
                    // The file is saved only when the dialog closes with OK.
                    SaveFile(null);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ChangeTimer(int gap)
        {
            // Converts minutes to milliseconds, so gap 5 gives 5 × 60 × 1000 = 300000. A gap of 0
            // gives an interval of 0, which a WinForms Timer rejects.
            timer1.Interval = gap * 60 * 1000;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 改标高ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // This and the other one-line forwarders pass null for sender and event args, so the
            // target handlers must not read them.
            改标高ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 改顶标高ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            改顶标高ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 改梁高ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            改梁高ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 止水板高度ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            止水板高度ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 修改下箍筋高度或数量ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            修改下箍筋高度ToolStripMenuItem_Click(null, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 修改基顶标高ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(ChangeJiDingLevel);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ChangeJiDingLevel(Editor e)
        {
            while (true)
            {
                PromptEntitySResult res = e.SelectEntityS("请选择基础上箍实体，更改值为" + _JiDingLevel + ",基础板上起点++或者--",
                        (en) => ((en is StickEntity)));
                if (res.Status == PromptStatus.OK)
                {
                    RecordStep step = new RecordStep();
                    for (int i = 0; i < res.Value.Length; i++)
                    {
                        StickEntity ent = (StickEntity)res.Value[i];
                        if (ent.mLock) continue;
                        ent.AddToRecord(step);
                        List<StickEntity> sts = ent.DownStickEnts();
                        // Only bottom sticks, where DownStickEnts is null or empty, are changed.
                        // The rest of the selection is still recorded in the step.
                        if (sts == null || sts.Count == 0)
                        {
                            // mDisFloor rises by _JiDingLevel while each vertex's DisBot falls by
                            // the same amount. The new DisBot is kept only if it is at least 10.
                            // For example, with a level of 50, 100 becomes 50, but 40 would give
                            // -10 and is left unchanged.
                            ent.mDisFloor += _JiDingLevel;
                            if (ent.Shape.mVerts != null)
                            {
                                for (int j = 0; j < ent.Shape.mVerts.Length; j++)
                                {
                                    int val = ent.Shape.mVerts[j].DisBot - _JiDingLevel;
                                    if (val >= 10)
                                        ent.Shape.mVerts[j].DisBot = val;

                                }
                            }
                        }
                    }
                    mRecord.Add(step);
                    return;
                }
                else if (res.Status == PromptStatus.Keyword)
                {
                    // The typed value is converted with Utilty.StringToMM and replaces
                    // _JiDingLevel before the prompt repeats.
                    _JiDingLevel = Utilty.StringToMM(res.StringResult, 20);
                    continue;
                }
                break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 封顶ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            封顶ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 插筋一次到顶ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // Forwards to the insert-to-top handler with null arguments.
            插筋一次到顶ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 插筋非角直锚ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            非角直锚ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 改插入长度ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            改插入长度ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 延伸到地形ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            延伸到地形ToolStripMenuItem_Click(null, null);
        }




        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 延伸到屋顶ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs YanShenWuDing for the current floor. Like the other handlers, it does nothing
            // when there is no current floor.
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(YanShenWuDing);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 重连ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            重连ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 重算ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            重算ToolStripMenuItem_Click(null, null);
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 自动编号ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {

            // Collects the selected sticks into a list and numbers them with sortH false, so their
            // order does not depend on position.
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(((ed) =>
            {
                PromptEntitySResult res = ed.SelectEntityS("请选择标注线实体", (en) => (en is StickEntity));
                if (res.Status != PromptStatus.OK) return;
                List<StickEntity> sts = new List<StickEntity>();

                for (int i = 0; i < res.Value.Length; i++)
                {
                    StickEntity stick = (StickEntity)res.Value[i];
                    sts.Add(stick);
                }
                SetBianHao(ed, false, sts);
            }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 自动编号水平ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            // Same as 自动编号 but with sortH true, so sticks are numbered left to right by X, with Y
            // breaking ties.
            sd.Command((ed) =>
            {
                PromptEntitySResult res = ed.SelectEntityS("请选择标注线实体", (en) => (en is StickEntity));
                if (res.Status != PromptStatus.OK) return;
                List<StickEntity> sts = new List<StickEntity>();

                for (int i = 0; i < res.Value.Length; i++)
                {
                    StickEntity stick = (StickEntity)res.Value[i];
                    sts.Add(stick);
                }
                SetBianHao(ed, true, sts);
            });

        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 手动编号ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            手动编号ToolStripMenuItem_Click(null, null);
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 查询柱筋根数直径变化ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Forwards to the count and diameter change check.
            柱筋根数变化ToolStripMenuItem_Click(null, null);
        }

        #region 变径处理
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 变径处理ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            sd.Command(DealDiaChange);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DealDiaChange(Editor e)
        {
            PromptEntitySResult res = e.SelectEntityS("请选择实体", (en) => (en is StickEntity));
            if (res.Status != PromptStatus.OK) return;

            List<StickEntity> stickEnts = res.Value.Select(a => (StickEntity)a).ToList();

            DiameterFind find13 = new DiameterFind(stickEnts);
            e.ShowDialog(find13);

            e.Draw();
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 清除标记ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            清除标记ToolStripMenuItem_Click(null, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 锁定ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            锁定ToolStripMenuItem_Click(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 解锁ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            解锁ToolStripMenuItem_Click(null, null);
        }



    }
}
