/*
 * Implements a panel of buttons that queue AutoCAD commands, and the ExportToLb command, which
 * turns selected reinforcement entities into table rows. ETL sorts entities by the type flag in
 * their xdata: block references become ShuiPingJin bars, and lines become VerticalRibShape ribs or
 * SteelShape items, which it can recolour along the way. Ribs that run parallel to a bar and lie
 * inside it are attached to that bar. The bars are then sorted, and identical neighbours are
 * merged into one group with a count. Each group, its ribs, the leftover ribs and the steel items
 * append Hashtable rows to one ArrayList, which goes to Tools.ToEJTable after the transaction
 * commits.
 */
#pragma warning disable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using CADDraw.Attributes;
using CADDraw.Tool;
using CADDraw.Shape;
using static ap9e83UbuqKPY5BoND.CcGxhV0LFJ67GDrhob;

namespace CADDraw
{
    public partial class QiangJiSuan : UserControl
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RecButton11_Click(object a, EventArgs b)
        {
            // recOption must be set before queuing. SendStringToExecute only queues the text, and
            // the command runs after this handler returns.
            Control.ETreeView.recOption = 11;
            Tools.WorkingDocument.SendStringToExecute(O3XWBfyD3G(6032), false, false, false);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RecButton12_Click(object a, EventArgs b)
        {
            // Same pattern as RecButton11_Click, with option 12 and its own command string.
            Control.ETreeView.recOption = 12;
            Tools.WorkingDocument.SendStringToExecute(O3XWBfyD3G(6060), false, false, false);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExportButton_MouseClick(object a, MouseEventArgs b)
        {
            // A right click selects one ExportSort value and any other button selects the other.
            // ETL later compares ExportSort when deciding whether to fill QuotaGroup.
            if (b.Button == MouseButtons.Right)
            {
                Control.ETreeView.ExportSort = O3XWBfyD3G(6076);
            }
            else
            {
                Control.ETreeView.ExportSort = O3XWBfyD3G(6086);
            }
            // The command is queued only after ExportSort is stored, so whatever runs next sees
            // the new value.
            Tools.WorkingDocument.SendStringToExecute(O3XWBfyD3G(6096), false, false, false);
        }
        [CommandMethod("ExportToLb")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ExportToLb()
        {
            // The using block disposes the dialog only after ETL returns, so ETL can still read
            // its fields such as Text1.
            using (QiangExport form = new QiangExport())
            {
                form.ShowInTaskbar = false;
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(form);
                // Only an OK result starts the export. Cancelling leaves the drawing untouched.
                if (form.DialogResult == DialogResult.OK)
                {
                    ETL(form);
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ETL(QiangExport form)
        {
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = O3XWBfyD3G(6122);
            // Tools.SelFilter narrows what the user can pick. Any status other than OK, such as a
            // cancel, ends the command with no export.
            PromptSelectionResult psr = Tools.WorkingEditor.GetSelection(pso, Tools.SelFilter(O3XWBfyD3G(6142)));
            if (psr.Status == PromptStatus.OK)
            {
                ETL(form, psr.Value);
            }
        }

        /// <summary>The export of ETL on the selected entities.</summary>
        public void ETL(QiangExport form, SelectionSet sset)
        {
                // An empty set returns before a transaction opens, so no table is produced.
                if (sset.Count == 0) return;
                ArrayList exList = new ArrayList();
                using (Transaction t = Tools.WorkingTransaction())
                {
                    List<ShuiPingJin> SpjAll = new List<ShuiPingJin>();
                    List<VerticalRibShape> LiJinAll = new List<VerticalRibShape>();
                    List<SteelShape> SteelAll = new List<SteelShape>();
                    // A value of -1 means no cycling colour has been chosen yet. Once set, it is
                    // reused for every later entity in this call, so all recoloured entities share
                    // one colour.
                    int _CurrentIndex = -1;
                    //获取所有实体
                    foreach (SelectedObject v in sset)
                    {
                        Entity ent = t.GetObject(v.ObjectId, OpenMode.ForRead) as Entity;
                        // Entities without xdata for AutoDraw.AppName are neither exported nor
                        // recoloured.
                        ResultBuffer rb = ent.GetXDataForApplication(AutoDraw.AppName);
                        if (rb != null)
                        {
                            // Index 0 of the buffer is the application name, so index 1 is the
                            // first data value. The cast requires it to be an Int16.
                            Int16 typeFlag = (Int16)rb.AsArray()[1].Value;
                            if (typeFlag == Convert.ToInt16(CData.BlockObject))
                            {
                                BlockReference sblock = ent as BlockReference;
                                // An entity whose flag says block but which is not a
                                // BlockReference is silently dropped. The same holds for the Line
                                // checks below.
                                if (sblock != null) SpjAll.Add(new ShuiPingJin(sblock, rb.AsArray()));
                            }
                            if (typeFlag == Convert.ToInt16(CData.LiJinClass))
                            {
                                Line sblock = ent as Line;
                                if (sblock != null) LiJinAll.Add(new VerticalRibShape(sblock, rb.AsArray()));
                            }
                            // Both flags feed the same SteelShape list, so they are exported
                            // together.
                            if (typeFlag == Convert.ToInt16(CData.ShapeObject) || typeFlag == Convert.ToInt16(CData.SteelClass))
                            {
                                Line sblock = ent as Line;
                                if (sblock != null) SteelAll.Add(new SteelShape(sblock, rb.AsArray()));
                            }
                            #region 导出选择后改变颜色
                            // Recolouring edits the entities inside this transaction. The edits
                            // last only because the transaction is committed at the end.
                            if (CADDraw.Attributes.EMenu.Current.ExportColor != IsChangeColor.否)
                            {
                                // Entities with any other flag skip the colour step.
                                if (!(typeFlag == Convert.ToInt16(CData.BlockObject) || typeFlag == Convert.ToInt16(CData.ShapeObject) || typeFlag == Convert.ToInt16(CData.SteelClass) || typeFlag == Convert.ToInt16(CData.LiJinClass))) continue;

                                // The cycling colour is derived only from the first qualifying
                                // entity.
                                if (_CurrentIndex == -1 && CADDraw.Attributes.EMenu.Current.ExportColor == IsChangeColor.循环色)
                                {
                                    if (typeFlag == Convert.ToInt16(CData.BlockObject) || typeFlag == Convert.ToInt16(CData.DoorWindow))
                                    {
                                        BlockReference sblock = ent as BlockReference;
                                        if (sblock != null)
                                        {
                                            BlockTable bt = BlockTools.WorkingBlockTable(t);
                                            // Takes the colour of the first entity in the block
                                            // definition. For an empty definition the loop never
                                            // runs and -1 reaches the remap below, which yields 0.
                                            foreach (ObjectId objectId in t.GetObject(bt[sblock.Name], OpenMode.ForRead) as BlockTableRecord)
                                            {
                                                _CurrentIndex = (t.GetObject(objectId, OpenMode.ForRead) as Entity).ColorIndex % 7;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            _CurrentIndex = ent.ColorIndex % 7;
                                        }
                                    }
                                    else
                                    {
                                        _CurrentIndex = ent.ColorIndex % 7;
                                    }
                                    // Remaps the 0–6 remainder to 0→1, 1→2, 2→3, 3→4, 4→6, 5→6,
                                    // 6→1. For example, ColorIndex 256 gives 256 % 7 = 4, which
                                    // becomes 6.
                                    _CurrentIndex = _CurrentIndex > 5 ? _CurrentIndex - 5 : (_CurrentIndex == 4 ? _CurrentIndex + 2 : _CurrentIndex + 1);
                                }
                                // The entity was opened ForRead, so it must be upgraded before its
                                // colour can be written.
                                if (!ent.IsWriteEnabled) ent.UpgradeOpen();
                                if (_CurrentIndex > -1 && CADDraw.Attributes.EMenu.Current.ExportColor == IsChangeColor.循环色)
                                {
                                    ent.ColorIndex = _CurrentIndex;
                                }
                                else
                                {
                                    // Any ExportColor value other than 否 and 循环色 sets the
                                    // drawing's current colour instead.
                                    ent.Color = Tools.WorkingDocument.Database.Cecolor;
                                }
                            }
                            #endregion
                        }
                    }

                    for (int i = 0; i < SpjAll.Count; i++)
                    {
                        System.Text.RegularExpressions.Match mc = System.Text.RegularExpressions.Regex.Match(SpjAll[i].Number, O3XWBfyD3G(6160));
                        // QuotaGroup is filled only when ExportSort matches and the group captured
                        // text. bh_int keeps its prior value when its group is empty.
                        if (Control.ETreeView.ExportSort == O3XWBfyD3G(6300) && mc.Groups[O3XWBfyD3G(6310)].Value.Length > 0) SpjAll[i].QuotaGroup = mc.Groups[O3XWBfyD3G(6316)].Value;
                        if (mc.Groups[O3XWBfyD3G(6322)].Value.Length > 0) SpjAll[i].bh_int = Convert.ToInt32(mc.Groups[O3XWBfyD3G(6328)].Value);
                        // zj comes from the first match in SpjIns. An empty match makes
                        // Convert.ToInt32 throw, and the transaction then ends uncommitted.
                        SpjAll[i].zj = Convert.ToInt32(new System.Text.RegularExpressions.Regex(O3XWBfyD3G(6334)).Match(SpjAll[i].SpjIns).Value);
                        // cd is the straight-line distance between Spt and Ept.
                        SpjAll[i].cd = (SpjAll[i].Ept - SpjAll[i].Spt).Length;
                        Vector3d FAC = (SpjAll[i].Ept - SpjAll[i].Spt).GetNormal();
                        for (int j = 0; j < LiJinAll.Count; j++)
                        {
                            Vector3d DDC = (LiJinAll[j].EndPoint - LiJinAll[j].StartPoint).GetNormal();
                            // A rib counts as parallel when it lies within 0.1 radians of the bar
                            // in either direction, so reversed lines still match.
                            if (FAC.GetAngleTo(DDC) < 0.1 || FAC.GetAngleTo(-DDC) < 0.1)
                            {
                                if (SpjAll[i].ContainsRib(LiJinAll[j]))
                                {
                                    SpjAll[i].liJin.Add(LiJinAll[j]);
                                    // A removed rib cannot attach to a later bar. j-- keeps the
                                    // index on the element that shifted into slot j.
                                    LiJinAll.RemoveAt(j--);
                                }
                            }
                        }
                    }

                    // The length comes from form.Text1 only when the text is non-empty and matches
                    // the pattern. Otherwise it is 0.
                    int Length = form.Text1 != "" && System.Text.RegularExpressions.Regex.IsMatch(form.Text1, O3XWBfyD3G(6368)) ? int.Parse(form.Text1) : 0;
                    // OrderBy is a stable full re-sort, so the last call is the main key. The
                    // order is Number, then bh_int, then zj descending, then
                    // cd descending. The grouping below only merges neighbours, so equal
                    // Numbers must stay adjacent.
                    List<ShuiPingJin> yData = SpjAll.OrderByDescending(o => o.cd).OrderByDescending(o => o.zj).OrderBy(o => o.bh_int).OrderBy(o => o.Number).ToList();
                    ShuiPingJin spj = null;
                    string currentNumber = "";
                    // IsLastRing allows one extra pass so that a final bar that differs from its
                    // group is flushed as its own group.
                    bool IsLastRing = false;
                    for (int i = 0; i < yData.Count; i++)
                    {
                        bool notSame = true;
                        // Merges into the current group only when the Number is equal and IsSameAs
                        // agrees. Sorting keeps equal Numbers adjacent.
                        if (spj != null && yData[i].Number == currentNumber && spj.IsSameAs(yData[i]))
                        {
                            spj.count++;
                            notSame = false;
                        }
                        // A group is flushed when a new group starts, or on the last element so
                        // the open group is not lost.
                        if (notSame || (i == yData.Count - 1))
                        {
                            while (true)
                            {
                                if (spj != null)
                                {
                                    // Exports the previous group, not yData[i]. Its count already
                                    // includes every merged duplicate.
                                    spj.ExportSteel(t, exList, form, Length);
                                    if (spj.liJin.Count > 0)
                                    {
                                        // A single rib simply inherits the bar group's count.
                                        if (spj.liJin.Count == 1)
                                        {
                                            spj.liJin[0].count = spj.count;
                                            spj.liJin[0].BuildExportRecords(exList, form);
                                        }
                                        else
                                        {
                                            for (int j = 0; j < spj.liJin.Count; j++)
                                            {
                                                // SteelSpec.FirstValue is cast to int and truncated,
                                                // which gives the sort its first key.
                                                spj.liJin[j].WholeDiameter = (int)(spj.liJin[j].SteelSpec.FirstValue);
                                            }
                                            // This is also a stable re-sort, so WholeDiameter
                                            // descending leads, then ShangJie, then SegmentCount.
                                            List<VerticalRibShape> jinDatas = spj.liJin.OrderByDescending(L => L.SegmentCount).OrderByDescending(L => L.ShangJie).OrderByDescending(L => L.WholeDiameter).ToList();
                                            for (int x = 0; x < jinDatas.Count; x++)
                                            {
                                                for (int y = x + 1; y < jinDatas.Count; y++)
                                                {
                                                    // Any two matching bars are merged, not just
                                                    // neighbours. The later one's SegmentCount is added to
                                                    // the earlier, and y-- keeps the scan in step after
                                                    // removal.
                                                    if (jinDatas[x].SteelSpec == jinDatas[y].SteelSpec && jinDatas[x].ShangJie == jinDatas[y].ShangJie && jinDatas[x].LowerFork == jinDatas[y].LowerFork && jinDatas[x].Paishu == jinDatas[y].Paishu)
                                                    {
                                                        jinDatas[x].SegmentCount += jinDatas[y].SegmentCount;
                                                        jinDatas.RemoveAt(y--);
                                                    }
                                                }
                                                // Every remaining rib row carries the bar group's
                                                // count, not a per-rib count.
                                                jinDatas[x].count = spj.count;
                                                jinDatas[x].BuildExportRecords(exList, form);
                                            }
                                        }
                                        // addLaGou runs after all rib rows for the group, using
                                        // the full, unmerged liJin list.
                                        spj.addLaGou(exList, form, spj.liJin);
                                    }
                                }
                                // Trace for Numbers A, A, B, where the two A bars are the same. At
                                // i=0 nothing is flushed and spj becomes A1. At i=1 the count
                                // increments. At i=2, A1 is flushed, spj becomes B, the loop
                                // repeats once and flushes B.
                                spj = yData[i];
                                currentNumber = spj.Number;
                                // With a single element, the first pass flushes nothing, and this
                                // repeat exports it before the loop breaks.
                                if (!IsLastRing && notSame && i == yData.Count - 1)
                                {
                                    IsLastRing = true;
                                    continue;
                                }
                                break;
                            }
                        }
                    }

                    if (LiJinAll.Count > 0)
                    {
                        // Remembers whether only loose ribs will fill the list. Duplicate rows are
                        // combined only in that case.
                        bool boo = exList.Count == 0;
                        for (int i = 0; i < LiJinAll.Count; i++)
                        {
                            LiJinAll[i].BuildExportRecords(exList, form);
                        }
                        if (boo && exList.Count > 1)
                        {
                            // Scans from the end and folds each row into the nearest earlier
                            // matching row. The sum is stored in the earlier row and the later row
                            // is removed, so totals collect toward the front.
                            for (int i = exList.Count - 1; i > 0; i--)
                            {
                                Hashtable qjH = (Hashtable)exList[i];
                                for (int j = i - 1; j >= 0; j--)
                                {
                                    Hashtable qjH2 = (Hashtable)exList[j];
                                    if (IsSameRow(qjH, qjH2))
                                    {
                                        qjH2[O3XWBfyD3G(6392)] = ((int)qjH[O3XWBfyD3G(6400)]) + ((int)qjH2[O3XWBfyD3G(6408)]);
                                        exList.RemoveAt(i);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (SteelAll.Count > 0)
                    {
                        // Steel rows are appended last, after all bar and rib rows.
                        Control.ETreeView.SteelExport(SteelAll, exList, O3XWBfyD3G(6416));
                    }
                    // The commit must come before the table step. Without it, the transaction is
                    // aborted on dispose and the colour changes are discarded.
                    t.Commit();
                }
                // The table is built outside the transaction, from the collected Hashtable rows
                // only.
                Tools.ToEJTable(exList);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsSameRow(Hashtable a, Hashtable b)
        {
            // Rows match when two string fields agree, with a missing value treated as empty text,
            // and four string-array fields match. The array casts require those values to be
            // string[] or null.
            string firstA = (a[O3XWBfyD3G(6424)] ?? "").ToString();
            string firstB = (b[O3XWBfyD3G(6436)] ?? "").ToString();
            if (firstA != firstB) return false;

            string secondA = (a[O3XWBfyD3G(6448)] ?? "").ToString();
            string secondB = (b[O3XWBfyD3G(6458)] ?? "").ToString();
            if (secondA != secondB) return false;

            if (IsSameArray((string[])a[O3XWBfyD3G(6468)], (string[])b[O3XWBfyD3G(6476)]) == false) return false;
            if (IsSameArray((string[])a[O3XWBfyD3G(6484)], (string[])b[O3XWBfyD3G(6492)]) == false) return false;
            if (IsSameArray((string[])a[O3XWBfyD3G(6500)], (string[])b[O3XWBfyD3G(6508)]) == false) return false;
            if (IsSameArray((string[])a[O3XWBfyD3G(6516)], (string[])b[O3XWBfyD3G(6524)]) == false) return false;

            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsSameArray(string[] a, string[] b)
        {
            // Two missing arrays count as equal and one missing array does not. Otherwise elements
            // are compared in order, so the same items in a different order differ.
            if (a == null && b == null) return true;
            if (a != null && b != null) return a.SequenceEqual(b);
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TableButton_Click(object a, EventArgs b)
        {
            // Shows the dialog held in the form field modally through AutoCAD, without disposing
            // it.
            Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(form);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void KeyCheckBox_CheckedChanged(object a, EventArgs b)
        {
            // Unchecking clears dic_Qiang_Key to empty text. Checking sets it to the fixed string
            // from O3XWBfyD3G.
            if (!kyXZt7U7ws.Checked)
            {
                dic_Qiang_Key = "";
                return;
            }
            dic_Qiang_Key = O3XWBfyD3G(6532);
        }
    }
}
