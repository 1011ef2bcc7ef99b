/*
 * Menu and toolbar handlers on the main form that act on stick (column) entities in the drawing
 * and open related dialogs. Most buttons first check that a current floor exists through
 * GetCurFloor and then hand a worker method to sd.Command, so the selection prompts and edits run
 * inside the drawing editor. The paste command passes its entities to CopyTo through the static
 * CopyToJig.mEntitys. Other commands keep the last typed value in fields such as _LevelCha,
 * _BeamHeight and _BianHao, so it is reused as the default next time. Edits that change columns
 * collect their before-state in one RecordStep per command and add it to mRecord.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Data;
using System.Diagnostics;
using Grand;
using Snow;
using System.Runtime.CompilerServices;

namespace PillarProject
{
    public partial class PillarForm : Form
    {
        #region 菜单

        #region 选项卡1
        /// <summary>
        /// 复制到
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton44_Click(object sender, EventArgs e)
        {
            // Pasting needs an active floor; without one the clipboard is not read at all.
            var floor = GetCurFloor();
            if (floor == null) return;
            // Only a raw byte[] payload is accepted; clipboard data in any other format makes the
            // command do nothing.
            IDataObject data = Clipboard.GetDataObject();
            if (data == null) return;
            if (!data.GetDataPresent(typeof(byte[]))) return;
            byte[] bytes = (byte[])data.GetData(typeof(byte[]));
            // Blocks shorter than 30 bytes are rejected before the header is compared.
            if (bytes.Length < 30) return;
            // The first eleven bytes must equal a fixed signature, so clipboard data from another
            // source is ignored instead of being parsed.
            if (bytes[0] != 1 || bytes[1] != 3 || bytes[2] != 7 || bytes[3] != 8 || bytes[4] != 0 ||
                bytes[5] != 8 || bytes[6] != 8 || bytes[7] != 7 || bytes[8] != 8 || bytes[9] != 3 ||
                bytes[10] != 3) return;

            SnowFile f = new SnowFile(bytes);
            // The entity count is read straight after the eleven-byte signature.
            f.Position = 11;
            int count = f.ReadInt32();
            if (count == 0) return;

            List<Entity> ents = new List<Entity>();
            // Gathers the XY extent of every pasted entity; only the lower-left corner is used
            // later.
            Bound2d bx = Bound2d.Infinity;
            for (int i = 0; i < count; i++)
            {
                // Each record is a type name followed by that entity's own serialized fields.
                string t = f.ReadString();
                Entity ent = NewEntity(t);
                // An unknown or unusable type name stops reading, because the byte length of that
                // record cannot be known. Entities already read are still pasted.
                if (ent == null) break;

                ent.ReadFiele(f);
                if (ent is IText)
                {
                    var txt = ent as IText;
                    txt.Text = Grand.Text.Paraphrase(txt.Text);
                }
                // Entities with an empty bounding box are still pasted but do not affect the
                // extent.
                Bound3d bd = ent.BoundingBox();
                if (!bd.IsEmpty)
                {
                    bx.Add(new Point2d(bd.X1, bd.Y1));
                    bx.Add(new Point2d(bd.X2, bd.Y2));
                }
                ents.Add(ent);
            }
            // The reader is closed before any further checks, so the early return below leaves
            // nothing open.
            f.Close();
            if (ents.Count == 0) return;

            if (!bx.IsEmpty)
            {
                // Moves the group so its lower-left corner sits at the origin. Example: an extent
                // starting at (1000, 2000) shifts every entity by (-1000, -2000).
                Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(-bx.X1, -bx.Y1, 0));
                for (int i = 0; i < ents.Count; i++)
                {
                    ents[i].Transform(m);
                }
            }

            // The static field hands the normalized entities to CopyTo and its jig, because
            // sd.Command only takes a delegate with an Editor argument.
            PillarProject.PillarForm.CopyToJig.mEntitys = ents;

            {
                SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(CopyTo);
                sd.Command(cmd, true);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyTo(Editor e)
        {
            // The jig reads CopyToJig.mEntitys to preview the group while the user picks a point.
            CopyToJig jig = new CopyToJig(); ;
            PromptPointResult pr = e.GetPoint("请选择需要目标点", jig);
            if (pr.Status == PromptStatus.OK)
            {
                // Because the group was moved to the origin, translating by the picked point puts
                // the group's lower-left corner exactly on that point.
                Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(pr.Value.X, pr.Value.Y, 0));
                for (int i = 0; i < CopyToJig.mEntitys.Count; i++)
                {
                    CopyToJig.mEntitys[i].Transform(m);
                }
                // Adding the entities between StartRecord and EndRecord makes the whole paste a
                // single recorded step.
                e.StartRecord();
                e.AddEntitys(CopyToJig.mEntitys);
                e.EndRecord();
                e.Draw();
            }
            // Cleared on both success and cancel, so a later paste cannot reuse entities that were
            // already placed.
            CopyToJig.mEntitys = null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton50_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(FindTextForm.FindText);
            sd.Command(cmd, true);
        }

        #endregion

        #region 选项卡2

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object Newobject(string n)
        {
            // First looks the name up case-insensitively without throwing, then falls back to the
            // SnowDraw assembly. The result is null when neither finds it.
            Type t = Type.GetType(n, false, true);
            if (t != null) return Activator.CreateInstance(t, true);

            object o = typeof(SnowDraw).Assembly.CreateInstance(n);
            if (o != null) return o;

            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Entity NewEntity(string n)
        {
            // Same two-step lookup as Newobject, but the fallback asks only for the type, so the
            // checks below can run before any instance is created.
            Type t = Type.GetType(n, false, true);
            if (t == null) t = typeof(SnowDraw).Assembly.GetType(n, false);
            // Abstract types, open generics and non-Entity types are turned into null instead of
            // an exception, which the paste loop treats as the end of usable data.
            if (t == null || t.IsAbstract || t.ContainsGenericParameters || !typeof(Entity).IsAssignableFrom(t)) return null;
            return (Entity)Activator.CreateInstance(t, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton6_Click_1(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(LianJieShiYiTu);
            sd.Command(cmd, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LianJieShiYiTu(Editor e)
        {
            // The filter lets only StickEntity objects be picked, so the cast below cannot fail.
            PromptEntitySResult es = e.SelectEntityS("请选择柱立面", delegate(Entity ent)
            {
                return ent is StickEntity;
            });
            if (es.Status != PromptStatus.OK) return;
            List<StickEntity> sts = es.Value.Select(delegate(Entity ent)
            {
                return (StickEntity)ent;
            }).ToList();

            // The selection is passed on through a static field and the work is started by message
            // 1031 to the form window, not done here.
            PillarProject.PillarForm.Command_Obj = sts;
            Grand.API.SendMessage(Hwnd, 1031, 0, 0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton40_Click(object sender, EventArgs e)
        {
            打开图纸ToolStripMenuItem_Click(null, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            柱大样ToolStripMenuItem1_Click(null, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 读取楼层表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SetData is subscribed before the dialog opens, so it runs when the dialog raises
            // onMaxForm.
            LouCengForm dlg = new LouCengForm(mReadDwg);
            dlg.onMaxForm += new LouCengForm.onMaxFormEventHandler(this.SetData);
            Helper.ShowDialog2(dlg, this);
            return;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetData(DataGridView dgv, string[] strs)
        {
            // The first load creates and sets up the floor grid. Later loads clear its rows and
            // set fNew instead.
            if (FloorGridView == null)
            {
                FloorGridView = new FloorGridView();
                InitFloorGridView();
            }
            else
            {
                FloorGridView.Rows.Clear();
                this.fNew = true;
            }
            // Clears the list view and loads an empty entity set, so nothing from the previous
            // floor table stays on screen.
            listView1.Clear();
            sd.LoadEntityS(new List<Entity>());
            sd.Draw();

            FloorGridView.Enabled = true;

            // The base level is taken from column 1 of the last dialog row and scaled by 1000.
            // Example: "3.6" becomes 3600.
            FloorGridView.Level = (int)(Grand.Text.Val(dgv.Rows[dgv.Rows.Count - 1].Cells[1].Value + "") * 1000);
            // Rows are read bottom-up, so the last dialog row is added first. Each floor's Height
            // is column 2 scaled by 1000.
            for (int i = dgv.Rows.Count - 1; i >= 0; i--)
            {
                PillarFloor pf = new PillarFloor();
                pf.Building = FloorGridView;
                pf.Num = 1;
                pf.Name = dgv.Rows[i].Cells[0].Value + "";
                pf.Height = (int)(Grand.Text.Val(dgv.Rows[i].Cells[2].Value + "") * 1000);
                FloorGridView.AddFloor(pf, false);
            }
            // SetUpDown and SetFloor run once after all floors are added, not once per floor.
            FloorGridView.SetUpDown();
            FloorGridView.SetFloor();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton41_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            // The 3D view is only built when the current floor has at least one stick entity.
            var sts_0 = floor.Ents.GetStickEnts();
            if (sts_0 == null || sts_0.Count < 1) return;
            // The progress window is shown first, and its handle is passed to 整层3DForm.Create.
            JinDuForm jd = new JinDuForm();
            jd.Show();

            var hs = floor.Ents.Roofs;

            // Create returns null when no view can be built. The view is shown only otherwise.
            整层3DForm df = 整层3DForm.Create(sts_0, hs, jd.Handle);
            if (df == null) return;
            df.Show();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton42_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null) return;
            // When CreateVersion is zero, 连接示意Form is used. Any other value opens SignalForm,
            // which is given this form.
            if (CreateVersion == 0)
            {
                连接示意Form jTop_Form = new 连接示意Form();
                Helper.ShowDialog2(jTop_Form, this);
                return;
            }

            PillarProject.竖向视图.连接示意图新.SignalForm jTop = new PillarProject.竖向视图.连接示意图新.SignalForm(this);
            Helper.ShowDialog2(jTop, this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton43_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            // Printing runs as an editor command, so the print area can be picked in the drawing.
            SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(PrintPage);
            sd.Command(cmd, true);
        }
        #endregion

        #region 选项卡3
        [MethodImpl(MethodImplOptions.NoInlining)]
        void PrintPage(Editor e)
        {
            // The first point is one corner of the area. The second prompt uses BoundsJig anchored
            // at that corner to preview the rectangle.
            PromptPointResult pr = e.GetPoint("请选择打印区域的左下角点");
            if (pr.Status != PromptStatus.OK) return;
            PromptPointResult pr2 = e.GetPoint("需要打印的区域", new BoundsJig(pr.Value));
            if (pr2.Status != PromptStatus.OK) return;
            Point3d p = pr.Value;
            // The area is stored on the static PrintForm.Bound and message 2020 is posted to the
            // window. PrintPage itself does not open any print dialog.
            PrintForm.Bound = new Bound2d(p.To2d(), pr2.Value.To2d());

            Grand.API.PostMessage(Hwnd, 2020, 0, 0);
        }
        #endregion

        #region 选项卡4
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 封顶ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            // SetFengDing shows its settings dialog inside the editor command, before any columns
            // are selected.
            SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(SetFengDing);
            sd.Command(cmd, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<StickEntity> GetStickEnts2(Editor e, ref string t)
        {
            List<StickEntity> sts = new List<StickEntity>();
            PromptEntitySResult es;

            // Typing a keyword instead of selecting stores that text in t, which is shown in the
            // next prompt, and asks again. The loop ends on selection or cancel.
            while (true)
            {
                es = e.SelectEntityS("请选择柱子" + t, delegate(Entity ent)
                {
                    return ent is StickEntity;
                });
                // Because t is passed by ref, the keyword also updates the caller's field, so it
                // is remembered for later commands.
                if (es.Status == PromptStatus.Keyword)
                {
                    t = es.StringResult;
                    continue;
                }

                break;
            }

            // On cancel or failure the method returns an empty list, never null.
            if (es.Status == PromptStatus.OK)
            {
                sts = es.Value.Select(delegate(Entity ent)
                {
                    return (StickEntity)ent;
                }).ToList();
            }

            return sts;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<StickEntity> GetStickEnts(Editor e)
        {
            // Same as GetStickEnts2 but without keyword handling: one prompt, and an empty list on
            // cancel.
            List<StickEntity> sts = new List<StickEntity>();
            PromptEntitySResult es = e.SelectEntityS("请选择柱子", delegate(Entity ent)
           {
               return ent is StickEntity;
           });
            if (es.Status == PromptStatus.OK)
            {
                sts = es.Value.Select(delegate(Entity ent)
                {
                    return (StickEntity)ent;
                }).ToList();
            }
            return sts;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFengDing(Editor e)
        {
            // The dialog choices are read from SetBaoHuCeng's static fields after it closes.
            // Cancelling the dialog skips selection entirely.
            SetBaoHuCeng dlg = new SetBaoHuCeng();
            if (e.ShowDialog(dlg) == DialogResult.OK)
            {
                RecordStep ri = new RecordStep();
                var sts = GetStickEnts(e);
                // Locked columns are skipped. Every other selected column shares one RecordStep,
                // so the batch is grouped as one mRecord entry.
                for (int i = 0; i < sts.Count; i++)
                {
                    StickEntity st = sts[i];
                    if (!st.mLock)
                    {
                        st.SetFeng(SetBaoHuCeng.mZhiFengNoLink, SetBaoHuCeng.mNeiBuZhiMao,
                            SetBaoHuCeng.mFeiJiaoZhiMao, SetBaoHuCeng.mWanGou, SetBaoHuCeng.mBaoHu, ri);
                    }
                }
                // The step is added even when nothing was selected or changed.
                mRecord.Add(ri);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 插筋一次到顶ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;

            SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(ChaJinDaoDing);
            sd.Command(cmd, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChaJinDaoDing(Editor e)
        {
            // The step is added to mRecord even when no bar qualifies.
            RecordStep ri = new RecordStep();
            var sts = GetStickEnts(e);
            for (int i = 0; i < sts.Count; i++)
            {
                StickEntity st = sts[i];
                if (!st.mLock)
                {
                    // The columns above and below are used to find the matching vertical bar on
                    // each side with tolerance 5.
                    var sts2 = sts[i].UpStickEnts();
                    var sts3 = sts[i].DownStickEnts();

                    for (int j = 0; j < st.Shape.mVerts.Length; j++)
                    {
                        VertSteel vs = st.Shape.mVerts[j].GetUpSteel(sts2, 5);
                        VertSteel vs2 = st.Shape.mVerts[j].GetDnSteel(sts3, 5);
                        // A bar is skipped if the matching bar above or below already has joint
                        // type 6, each checked against its own column's floor.
                        if (vs != null && vs.GetJieType(vs.GetStickEntity().Floor) == 6) continue;
                        if (vs2 != null && vs2.GetJieType(vs2.GetStickEntity().Floor) == 6) continue;
                        // A bar is also skipped if the bar below has a larger ZJ than this bar.
                        // When there is no bar below, the bar above is compared instead.
                        if (vs2 != null && vs2.JB.ZJ > (int)st.Shape.mVerts[j].JB.ZJ) continue;
                        if (vs2 == null && vs != null && vs.JB.ZJ > (int)st.Shape.mVerts[j].JB.ZJ) continue;

                        // The bar is recorded before it changes. It then gets joint type 6 and
                        // joint length 0.
                        st.Shape.mVerts[j].AddToRecord(ri);
                        st.Shape.mVerts[j].SetJieType(6);
                        st.Shape.mVerts[j].SetJieLength(0);
                    }
                }
            }
            mRecord.Add(ri);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 非角直锚ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(FeiJiaoZhiMao);
            sd.Command(cmd, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FeiJiaoZhiMao(Editor e)
        {
            var sts = GetStickEnts(e);
            RecordStep ri = new RecordStep();
            for (int i = 0; i < sts.Count; i++)
            {
                // Only a null result counts as having no column below. An empty list counts as
                // having one.
                var sts2 = sts[i].DownStickEnts();
                // Unlike the other commands, this one does not check mLock.
                sts[i].SetJaoJinZhiMao(sts2 == null, ri);
            }
            mRecord.Add(ri);
        }
        #endregion

        #region 选项卡5
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 改标高ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;

            // The ChangeLevelForm opens as a drop-down panel under toolStripButton49, not as a
            // separate window.
            ToolStripDropDown dd = new ToolStripDropDown();
            ChangeLevelForm frm0 = new ChangeLevelForm(true);
            // A form must stop being top-level before ToolStripControlHost can host it as a child
            // control.
            frm0.TopLevel = false;
            frm0.FormBorderStyle = FormBorderStyle.None;

            // AutoSize is turned off, so the host keeps the size of the form.
            ToolStripControlHost host = new ToolStripControlHost(frm0);
            host.AutoSize = false;
            dd.BackColor = Color.FromArgb(253, 253, 253);
            dd.Items.Add(host);

            Rectangle rect0 = this.toolStripButton49.Bounds;
            dd.Show(this.toolStrip5, new Point(rect0.Left, rect0.Bottom));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeLevel(Editor e)
        {
            // _LevelCha is the offset in mm. Typing a keyword changes it and prompts again. A
            // selection applies it once and ends the command.
            while (true)
            {
                PromptEntitySResult r = e.SelectEntityS("请选择柱子距层顶高度：" + _LevelCha + "mm", delegate(Entity ent)
                {
                    return ent is StickEntity;
                });
                if (r.Status == PromptStatus.OK)
                {
                    for (int i = 0; i < r.Value.Length; i++)
                    {
                        StickEntity st = (StickEntity)r.Value[i];
                        if (!st.mLock)
                        {
                            var sts2 = st.DownStickEnts();
                            // A column is skipped when the offset is larger than half the height
                            // of the first column below. Example: with a 3000 mm column below, an
                            // offset of 1600 is skipped and 1500 is applied.
                            if (sts2 != null && sts2.Count > 0 && Math.Abs(_LevelCha) > sts2[0].Height * 0.5) continue;
                            int num = _LevelCha;
                            // An offset of zero means reset: num becomes -mDisFloor, so mDisFloor
                            // ends at 0.
                            if (num == 0) num = -st.mDisFloor;
                            st.mDisFloor += num;
                            // JiChuBotFix changes the bars' insertion length by the offset. Fixed
                            // moves their joint position the other way.
                            if (ChangeLevelForm.JiChuBotFix)
                            {
                                st.Shape.ChangeVertChaLen(num);
                            }
                            if (ChangeLevelForm.Fixed)
                            {
                                st.Shape.ChangeVertJieTouPos(-num);
                            }
                            // The columns below get their DisFloorTop moved by the same amount, so
                            // both sides of the joint stay in step. With Fixed, their bar length
                            // is also changed by -num.
                            if (sts2 != null)
                            {
                                for (int j = 0; j < sts2.Count; j++)
                                {
                                    sts2[j].DisFloorTop += num;
                                    if (ChangeLevelForm.Fixed)
                                    {
                                        sts2[j].Shape.ChangeVertLength(-num);
                                    }
                                }
                            }
                        }
                    }
                    // Returns after one applied selection, so each command use changes only one
                    // batch.
                    return;
                }
                else if (r.Status == PromptStatus.Keyword)
                {
                    // The typed keyword is converted by Utilty.StringToMM and becomes the new
                    // offset shown in the prompt.
                    _LevelCha = Utilty.StringToMM(r.StringResult, 20);
                    continue;
                }
                else break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 改顶标高ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;

            ToolStripDropDown dd = new ToolStripDropDown();
            ChangeLevelForm frm0 = new ChangeLevelForm(false);
            frm0.TopLevel = false;
            frm0.FormBorderStyle = FormBorderStyle.None;

            ToolStripControlHost host = new ToolStripControlHost(frm0);
            host.AutoSize = false;
            dd.BackColor = Color.FromArgb(253, 253, 253);
            dd.Items.Add(host);

            Rectangle rect0 = this.toolStripButton51.Bounds;
            dd.Show(this.toolStrip5, new Point(rect0.Left, rect0.Bottom));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeLevel2(Editor e)
        {
            while (true)
            {
                // This mirrors ChangeLevel but works from the top of the column: it changes
                // DisFloorTop on the chosen column and mDisFloor on the columns above.
                PromptEntitySResult r = e.SelectEntityS("请选择桩顶标高：" + _LevelCha2 + "mm", delegate(Entity ent)
                {
                    return ent is StickEntity;
                });
                if (r.Status == PromptStatus.OK)
                {
                    for (int i = 0; i < r.Value.Length; i++)
                    {
                        StickEntity st = (StickEntity)r.Value[i];
                        if (!st.mLock)
                        {
                            // The half-height limit here is taken from the first column above, not
                            // the one below.
                            var sts2 = st.UpStickEnts();
                            if (sts2 != null && sts2.Count > 0 && Math.Abs(_LevelCha2) > sts2[0].Height * 0.5) continue;
                            int num = _LevelCha2;
                            // Zero resets DisFloorTop to 0, in the same way as mDisFloor in
                            // ChangeLevel.
                            if (num == 0) num = -st.DisFloorTop;
                            st.DisFloorTop += num;
                            // The chosen column's bar length and the upper columns are changed
                            // only when UpStickEnts returned a list, so a column with no list
                            // above gets only its DisFloorTop changed.
                            if (sts2 != null)
                            {
                                if (ChangeLevelForm.Fixed)
                                {
                                    st.Shape.ChangeVertLength(-num);
                                }
                                // Each upper column gets mDisFloor moved by num. Its insertion
                                // length and joint position follow the same two options as in
                                // ChangeLevel.
                                for (int j = 0; j < sts2.Count; j++)
                                {
                                    sts2[j].mDisFloor += num;
                                    if (ChangeLevelForm.JiChuBotFix)
                                    {
                                        sts2[j].Shape.ChangeVertChaLen(num);
                                    }
                                    if (ChangeLevelForm.Fixed)
                                    {
                                        sts2[j].Shape.ChangeVertJieTouPos(-num);
                                    }
                                }
                            }

                        }
                    }
                    // Unlike ChangeBeamHeight, the level commands add no RecordStep to mRecord.
                    return;
                }
                else if (r.Status == PromptStatus.Keyword)
                {
                    _LevelCha2 = Utilty.StringToMM(r.StringResult, 20);
                    continue;
                }
                else break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 改梁高ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(ChangeBeamHeight);
            sd.Command(cmd, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeBeamHeight(Editor e)
        {
            while (true)
            {
                // Repeats the prompt while keywords are typed. The last typed height stays in
                // _BeamHeight for later uses.
                PromptEntitySResult r = e.SelectEntityS("请选择柱子，设置绑梁高度：" + _BeamHeight + "mm", delegate(Entity ent)
                {
                    return ent is StickEntity;
                });
                if (r.Status == PromptStatus.OK)
                {
                    // Each unlocked column is recorded before its BeamHeight is overwritten, and
                    // the whole batch goes into mRecord as one step.
                    RecordStep ri = new RecordStep();
                    for (int i = 0; i < r.Value.Length; i++)
                    {
                        StickEntity st = (StickEntity)r.Value[i];
                        if (!st.mLock)
                        {
                            st.AddToRecord(ri);
                            st.BeamHeight = _BeamHeight;
                        }
                    }
                    mRecord.Add(ri);
                    return;
                }
                else if (r.Status == PromptStatus.Keyword)
                {
                    // The typed text is converted by Utilty.StringToMM with the same second
                    // argument used by the level commands.
                    _BeamHeight = Utilty.StringToMM(r.StringResult, 20);
                    continue;
                }
                else break;
            }
        }

        #endregion

        #region 选项卡6
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 改插入长度ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;
            SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(ChangeChaLen);
            sd.Command(cmd, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeChaLen(Editor e)
        {
            // Settings are read from static fields of ChangeChaJinLen after the dialog closes.
            // Cancelling ends the command before selection.
            ChangeChaJinLen dlg = new ChangeChaJinLen();
            if (e.ShowDialog(dlg) != DialogResult.OK) return;

            PromptEntitySResult r = e.SelectEntityS("请选择柱子", delegate(Entity ent)
           {
               return ent is StickEntity;
           });
            if (r.Status == PromptStatus.OK)
            {
                RecordStep ri = new RecordStep();
                for (int i = 0; i < r.Value.Length; i++)
                {
                    StickEntity st = (StickEntity)r.Value[i];
                    var sts = st.DownStickEnts();

                    if (!st.mLock)
                    {
                        // Marks the column as having a manually changed insertion length.
                        st.fChaJinChange = true;
                        int maxLen = int.MinValue;
                        // The length text also goes through Grand.Text.Val. Only a nonzero result
                        // is stored in mChaLength; otherwise mChaLength keeps its value.
                        int len3 = (int)Grand.Text.Val(ChangeChaJinLen.mChaRuLength);
                        if (len3 != 0)
                        {
                            st.mChaLength = len3;
                        }
                        for (int j = 0; j < st.Shape.mVerts.Length; j++)
                        {
                            VertSteel vs = st.Shape.mVerts[j];
                            // Only bars with no matching bar in the column below get a new
                            // insertion length.
                            var vs2 = vs.GetDnSteel(sts, 5);
                            if (vs2 == null)
                            {
                                // rl is the anchorage length for this bar's steel from the floor.
                                // It is passed, together with the bar's ZJ, to the length
                                // expression as MaoGuLength and PositiveZJ.
                                int rl = st.Floor.GetMaoGuLength(vs.JB);
                                // The dialog text is evaluated as an expression, so it can refer
                                // to those variables. The bar end is placed len1 above DisBot.
                                int len1 = (int)Exp.Eval(ChangeChaJinLen.mChaRuLength, false, "MaoGuLength", rl, "PositiveZJ", vs.JB.ZJ);
                                vs.AddToRecord(ri);
                                vs.SetChaLen(st.Floor, vs.DisBot + len1);

                                // rl2 comes from GetJiChaJin when DownStickEnts returned null, and
                                // from GetZhiMaoLength otherwise.
                                int rl2 = sts == null ? st.Floor.GetJiChaJin(vs.JB) : st.Floor.GetZhiMaoLength(vs.JB);

                                if (ChangeChaJinLen.fWanGouChangDu)
                                {
                                    // The hook length is at least 150 or 6×ZJ, whichever is
                                    // larger, and is replaced by 15×ZJ when len1 is shorter than
                                    // rl. Example: ZJ 20 gives 150, or 300 when the insertion is
                                    // shorter than the anchorage.
                                    int wgLen = Math.Max(150, 6 * vs.JB.ZJ.ToInt32());
                                    if (len1 < rl)
                                    {
                                        wgLen = 15 * vs.JB.ZJ;
                                    }
                                    vs.SetWanGouB(wgLen);
                                }
                                // For a bar that is not a corner bar, when rl2 is shorter than
                                // len1, the insertion is cut back to rl2 and the hook length is
                                // set to 0.
                                if (ChangeChaJinLen.fFeiJiaoZhiMao && !vs.IsJao && rl2 < len1)
                                {
                                    vs.SetChaLen(st.Floor, vs.DisBot + rl2);
                                    vs.SetWanGouLen(0, false);
                                }
                                // maxLen tracks the largest evaluated len1, even when the bar was
                                // later cut back to rl2.
                                if (len1 > maxLen) maxLen = len1;
                            }
                        }
                        // mGuJinDis holds two 16-bit values. The low half is checked here and is
                        // only replaced when it is above 50 and at least one bar got a new length.
                        int zx1 = (int)st.mGuJinDis & 0x0000FFFF;
                        if (zx1 > 50 && maxLen != int.MinValue)
                        {
                            // The high half is kept and maxLen is added into the cleared low half.
                            // Example: 0x00030064 with maxLen 800 becomes 0x00030320.
                            int zx2 = ((int)st.mGuJinDis & unchecked((int)0xFFFF0000)) + maxLen;
                            st.mGuJinDis = (uint)zx2;
                        }
                    }
                }
                // One step holds every bar change in this selection, and it is added to mRecord
                // whenever the selection succeeded.
                mRecord.Add(ri);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 手动编号ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var floor = GetCurFloor();
            if (floor == null) return;

            SnowDraw.CommandVoid cmd = new SnowDraw.CommandVoid(BianHao_2);
            sd.Command(cmd, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BianHao_1(Editor e)
        {
            // The typed keyword updates _BianHao through the ref parameter. The columns then go to
            // SetBianHao with true; BianHao_3 does the same with false.
            var sts = GetStickEnts2(e, ref _BianHao);
            SetBianHao(e, true, sts);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BianHao_3(Editor e)
        {
            var sts = GetStickEnts2(e, ref _BianHao);
            SetBianHao(e, false, sts);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BianHao_2(Editor e)
        {
            while (true)
            {
                // Columns are chosen by PickEntityS here, not SelectEntityS. The current _BianHao
                // text is shown in the prompt.
                PromptEntitySResult r = e.PickEntityS("请选择柱子" + _BianHao, delegate(Entity ent)
                {
                    return ent is StickEntity;
                });
                // After a successful pick the loop does not exit, so the user keeps numbering
                // columns until cancelling.
                if (r.Status == PromptStatus.OK)
                {
                    SetBianHao(e, true, r.Value.Select(delegate(Entity ent)
                    {
                        return (StickEntity)ent;
                    }).ToList());
                }
                else if (r.Status == PromptStatus.Keyword)
                {
                    // A typed keyword becomes the new _BianHao for the following picks.
                    _BianHao = r.StringResult;
                    continue;
                }
                else break;
            }
        }
        #endregion
        #endregion
    }
}
