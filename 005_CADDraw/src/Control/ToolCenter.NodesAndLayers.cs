/*
 * Implements AutoCAD commands that work on the program's members and on drawing layers. A member
 * is an entity carrying XData under AutoDraw.AppName, and a type code in that XData picks the
 * wrapper class used for it. ComJT wraps the selected members and passes them to the Jietou
 * routines or adds endpoint nodes, then redraws them in one shared color. ModifySLZJ sorts the
 * selected members by wrapper type and applies the EMenu.Current.GSLZJ setting to each group. The
 * layer commands hide, isolate, highlight or restore layers, and YC, XS and QX are short aliases
 * that queue the longer commands. ETreeView.recOption and EMenu.Current.GSLZJ are read when a
 * command runs and decide which path it takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using CADDraw;
using CADDraw.Attributes;
using CADDraw.Tool;
using CADDraw.Shape;

using AcApplication = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.Runtime;
using System.Text.RegularExpressions;

namespace CADDraw.Control
{
    public partial class ToolCenter : UserControl
    {
        /// <summary>
        /// Has two input modes, chosen by ETreeView.recOption: picking one block reference with the
        /// cursor, or a filtered multi-selection. Both feed the same loop over a SelectionSet.
        /// </summary>
        [CommandMethod("ComJT")]
        public static void ComJT()
        {
            // Set only in pick mode. Inside a block, the picked point is later used to choose
            // which definition line to process.
            Point3d? fPnt_Obj = null;
            SelectionSet selection = null;
            // Values above 10, such as 11 and 12, switch to picking a single block reference. Any
            // lower value uses the multi-selection filter from Tools.SelFilter.
            if (ETreeView.recOption > 10)
            {
                PromptEntityOptions options1 = new PromptEntityOptions("\n选择构件获取节点信息");
                options1.SetRejectMessage(".\n请选择构件获取节点！");
                options1.AddAllowedClass(typeof(BlockReference), true);
                PromptEntityResult entity = Tools.WorkingEditor.GetEntity(options1);
                if (entity.Status == PromptStatus.OK)
                {
                    // Wraps the single pick in a SelectionSet so that both modes share the loop
                    // below.
                    selection = SelectionSet.FromObjectIds(new ObjectId[] { entity.ObjectId });
                    fPnt_Obj = entity.PickedPoint;
                }
            }
            else
            {
                //获取构件
                PromptSelectionResult idsResult;
                idsResult = Tools.WorkingEditor.GetSelection(Tools.SelFilter());
                if (idsResult.Status == PromptStatus.OK)
                {
                    selection = idsResult.Value;
                }
            }
            // A cancelled prompt or an empty selection ends the command before the document is
            // locked.
            if (selection == null || selection.Count <= 0)
            {
                return;
            }

            //文档锁定(非常重要)
            DocumentLock currdocLock = AcApplication.DocumentManager.MdiActiveDocument.LockDocument();
            // The document lock taken just above stays held for the whole transaction and is
            // released only after the commit.
            using (Transaction trans = Tools.WorkingTransaction())
            {
                // Starts at -1, meaning no color has been chosen yet. It is set from the first
                // qualifying line and then reused for every later member in this run, so all of
                // them are redrawn in one color.
                int clorInd = -1, i;//构件层的颜色索引 负数为还没分配颜色
                for (i = 0; i < selection.Count; i++)
                {
                    Entity ent = trans.GetObject(selection[i].ObjectId, OpenMode.ForWrite) as Entity;
                    // Entities without this application's XData are skipped.
                    ResultBuffer buffer = ent.GetXDataForApplication(AutoDraw.AppName);
                    if (buffer == null)
                    {
                        continue;
                    }
                    // In XData, element 0 is the registered application name, so element 1 holds
                    // the type code. The cast requires that element to be stored as a 16-bit
                    // integer.
                    short typeCode = (short)buffer.AsArray()[1].Value;

                    //钢直梁
                    Line line = ent as Line;
                    if (line != null)
                    {
                        // Only these four codes count as straight steel members. Any other Line
                        // falls through to the continue below and is left unchanged.
                        if (typeCode == EbBaoLuo.WQiang || typeCode == EbBaoLuo.LDJYS || typeCode == EbBaoLuo.LDJYJ || typeCode == EbBaoLuo.FZJYQ)
                        {
                            SteelShape steelShape = new SteelShape(line, buffer.AsArray());

                            // recOption 1 computes joints and recOption 2 adds endpoint nodes.
                            // With any other value the member is only redrawn.
                            if (ETreeView.recOption == 1)
                            {
                                Jietou.ComputeJt(steelShape, true, false);
                            }
                            else if (ETreeView.recOption == 2)
                            {
                                steelShape.AddEndPointSJ();
                            }

                            if (clorInd == -1)
                            {
                                // The remainder modulo 7 is mapped as 0→1, 1→2, 2→3, 3→4, 4→6, 5→6
                                // and 6→1. For example, ColorIndex 11 gives 4 and then 6, and
                                // ColorIndex 13 gives 6 and then 1.
                                clorInd = line.ColorIndex % 7;
                                if (clorInd > 5)
                                {
                                    clorInd -= 5;
                                }
                                else
                                {
                                    if (clorInd == 4)
                                    {
                                        clorInd += 2;
                                    }
                                    else
                                    {
                                        clorInd += 1;
                                    }
                                }
                            }
                            // Redraws the steel member using the shared color index.
                            steelShape.GetLine(true, false, clorInd);
                        }
                        continue;
                    }

                    //多段线
                    Polyline polyLine = ent as Polyline;
                    // Polylines count only with type code 17. Their joints are always computed,
                    // whatever recOption is set to.
                    if (polyLine != null && typeCode == 17)
                    {
                        PolyLineShape plyShape = new PolyLineShape(polyLine, buffer.AsArray());

                        Jietou.ComputeJt_pl(plyShape, false);

                        // Rebuilds the polyline's entity after the joint computation has updated
                        // the wrapper.
                        plyShape.getEntity(true,false);
                        continue;
                    }


                    BlockReference blockReference = ent as BlockReference;
                    if (blockReference != null)
                    {
                        // Only codes 3 and 6 wrap an inner block reference. The steel lines are
                        // edited inside that block's definition rather than on the reference.
                        if (typeCode == 3 || typeCode == 6)
                        {
                            Q_SPJ qspj = null;
                            JC_ChengTai jc_ct = null;
                            BlockReference hjBlkRef = null;
                            if (typeCode == 3)
                            {
                                qspj = new Q_SPJ(blockReference, buffer.AsArray());
                                hjBlkRef = qspj.BodyBlockRef;
                            }
                            else
                            {
                                jc_ct = new JC_ChengTai(blockReference, buffer.AsArray());
                                hjBlkRef = jc_ct.BlockRef;
                            }

                            if (hjBlkRef != null)
                            {
                                BlockTable bt = BlockTools.WorkingBlockTable(trans);
                                // The definition record is opened for write so that its lines can
                                // be changed in place. Every insertion of that block name shows
                                // the change.
                                BlockTableRecord btr = trans.GetObject(bt[hjBlkRef.Name], OpenMode.ForWrite) as BlockTableRecord;

                                // Offset from the definition origin to the inner reference's
                                // position. With the reference at (1000,500,0) and the origin at
                                // (0,0,0), a definition line starting at (0,0,0) is measured as
                                // starting at (1000,500,0).
                                Vector3d connVector = hjBlkRef.Position - btr.Origin;

                                foreach (ObjectId id in btr)
                                {
                                    Entity ent_blkDef = trans.GetObject(id, OpenMode.ForWrite) as Entity;
                                    Line line_blkDef = ent_blkDef as Line;
                                    if (line_blkDef != null)
                                    {
                                        // Every line in the definition is expected to carry this
                                        // application's XData, because the buffer is used without
                                        // a null check.
                                        ResultBuffer buffer_blkDef = line_blkDef.GetXDataForApplication(AutoDraw.AppName);
                                        SteelShape steelShape_blkDef = new SteelShape(line_blkDef, buffer_blkDef.AsArray());

                                        // In pick mode, only lines whose translated position lies
                                        // within 200 units of the picked point are processed.
                                        if (ETreeView.recOption >= 10)
                                        {
                                            Point3d nodePt = fPnt_Obj.Value;
                                            Point3d startPt = line_blkDef.StartPoint.Add(connVector);
                                            Point3d endPt = line_blkDef.EndPoint.Add(connVector);
                                            // Item2 of the returned tuple is the distance from the
                                            // picked point to the line segment. The 25 is passed
                                            // through unchanged.
                                            var dis = Tools.GetFootAndDistance(nodePt, startPt, endPt, 25);
                                            if (!(dis.Item2 < 200))//数值200为自定义该值，用以控制鼠标提取节点时候构件的拾取范围范围
                                            {
                                                continue;
                                            }
                                        }

                                        // Pick mode reuses the same two actions: 11 behaves like 1
                                        // and 12 behaves like 2.
                                        if (ETreeView.recOption == 1 || ETreeView.recOption == 11)
                                        {
                                            Jietou.ComputeJt(steelShape_blkDef, true, false);
                                        }
                                        else if (ETreeView.recOption == 2 || ETreeView.recOption == 12)
                                        {
                                            steelShape_blkDef.AddEndPointSJ();
                                        }

                                        if (clorInd == -1)
                                        {
                                            clorInd = line_blkDef.ColorIndex % 7;
                                            clorInd = clorInd > 5 ? clorInd - 5 : clorInd == 4 ? clorInd + 2 : clorInd + 1;
                                        }
                                        steelShape_blkDef.GetLine(true, false, clorInd);

                                        // After each processed line, the owning wrapper writes its
                                        // updated state back: Q_SPJ through UpdateBlock and
                                        // JC_ChengTai through WriteXData.
                                        if (typeCode == 3)
                                        {
                                            qspj.UpdateBlock(trans);
                                        }
                                        else if (typeCode == 6)
                                        {
                                            jc_ct.WriteXData(trans);
                                        }

                                        // Pick mode stops after the first line within range.
                                        // Selection mode processes every line in the definition.
                                        if (ETreeView.recOption > 10)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Commits all edits from every selected member together.
                trans.Commit();
            }
            // Releases the lock taken before the transaction.
            currdocLock.Dispose();

            // The Regen is queued and runs only after this command returns, so it redraws the
            // block definitions edited above.
            Tools.WorkingDocument.SendStringToExecute("Regen\n".ToString(), false, false, false);
        }


        /// <summary>
        /// Alias that queues HiddenLayer. The queued command starts after this one ends.
        /// </summary>
        [CommandMethod("YC")]
        public void HiddenLayer_()
        {
            Tools.WorkingDocument.SendStringToExecute("HiddenLayer\n".ToString(), false, false, false);
        }

        /// <summary>
        /// Alias that queues ShowLayer.
        /// </summary>
        [CommandMethod("XS")]
        public void ShowLayer_()
        {
            Tools.WorkingDocument.SendStringToExecute("ShowLayer\n".ToString(), false, false, false);
        }

        /// <summary>
        /// Alias that queues ShowAllLayer.
        /// </summary>
        [CommandMethod("QX")]
        public void ShowAllLayer_()
        {
            Tools.WorkingDocument.SendStringToExecute("ShowAllLayer\n".ToString(), false, false, false);
        }

        /// <summary>
        /// Hides the layer of the picked entity through LayerTools.HiddenLayer, then raises
        /// EntityModified.
        /// </summary>
        [CommandMethod("HiddenLayer")]
        public void HiddenLayer()
        {
            string msg = "\n选择要隐藏的构件";
            Tools.BoBao(msg);
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = msg;
            // SingleOnly ends the selection after one pick, although that pick may still return
            // several entities.
            pso.SingleOnly = true;
            PromptSelectionResult acSSPrompt = Tools.WorkingEditor.GetSelection(pso);

            if (acSSPrompt.Status == PromptStatus.OK)
            {
                using (Transaction trans = Tools.WorkingTransaction())
                {
                    for (int i = 0; i < acSSPrompt.Value.Count; i++)
                    {
                        ObjectId id = acSSPrompt.Value[i].ObjectId;
                        Entity ent = id.GetObject(OpenMode.ForRead) as Entity;
                        // The layer is passed by its ObjectId. The entity itself is only read.
                        LayerTools.HiddenLayer(ent.LayerId);
                    }
                    trans.Commit();
                }

                // Raised after the commit, so listeners see the committed change.
                EntityModified(this, new EventArgs());
            }
        }

        [CommandMethod("ShowAllLayer")]
        public static void ShowAllLayer()
        {
            // Goes through the COM object model late-bound via dynamic and turns every layer on. Item
            // takes a zero-based index here, running 0..Count-1.
            dynamic docs1 = AcApplication.AcadApplication;
            dynamic layers = docs1.ActiveDocument.Layers;

            int ln = layers.Count;
            for (int i = 0; i < ln; i++)
            {
                layers.Item(i).IsOff = false;
            }
        }

        /// <summary>
        /// Isolates the layers of the selected entities by turning every other layer off. It then
        /// calls itself to prompt again, until the selection is cancelled.
        /// </summary>
        [CommandMethod("ShowLayer")]
        public void ShowLayer()
        {
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = "\n选择图层中与其关联的构件";
            PromptSelectionResult acSSPrompt = Tools.WorkingEditor.GetSelection(pso);

            if (acSSPrompt.Status == PromptStatus.OK)
            {
                using (Transaction trans = Tools.WorkingTransaction())
                {
                    List<string> layList = new List<string>();

                    ObjectId[] idArray = acSSPrompt.Value.GetObjectIds();
                    foreach (ObjectId id in idArray)
                    {
                        Entity ent = id.GetObject(OpenMode.ForRead) as Entity;
                        // Keeps layList free of duplicates, so each layer name appears once.
                        if (!layList.Exists(x => x == ent.Layer))
                        {
                            layList.Add(ent.Layer);
                        }
                    }

                    ObjectId layTableId = Tools.WorkingDatabase.LayerTableId;
                    LayerTable layTable = layTableId.GetObject(OpenMode.ForWrite) as LayerTable;
                    foreach (ObjectId id in layTable)
                    {
                        SymbolTableRecord laytr = id.GetObject(OpenMode.ForWrite) as SymbolTableRecord;
                        LayerTableRecord layer = laytr as LayerTableRecord;
                        // Layers in the list are not touched, so a listed layer that was already
                        // off stays off.
                        if (layList.IndexOf(layer.Name) == -1)
                        {
                            layer.IsOff = true;
                        }
                    }

                    trans.Commit();
                }

                // Starts the next round of prompting. A round ends the chain when its selection
                // does not return OK.
                ShowLayer();
            }
        }

        /// <summary>
        /// Lets the user pick members one by one and highlights each picked layer's entities as
        /// feedback. When picking ends, all other layers are turned off and the highlight is
        /// cleared.
        /// </summary>
        [CommandMethod("ShowLayer_Highlight")]
        public void ShowLayer_Highlight()
        {
            Tools.WorkingDocument.LockDocument();
            using (Transaction trans = Tools.WorkingTransaction())
            {
                List<string> layList = new List<string>();
                while (true)
                {
                    PromptEntityOptions peo = new PromptEntityOptions("\n选择构件(按Del退出此命令)");
                    // AllowNone lets Enter return None. Like any other status that is not OK, this
                    // ends the picking loop.
                    peo.AllowNone = true;
                    PromptEntityResult per = Tools.WorkingEditor.GetEntity(peo);
                    if (per.Status != PromptStatus.OK)
                    {
                        break;
                    }
                    else
                    {
                        Entity ent = trans.GetObject(per.ObjectId, OpenMode.ForWrite) as Entity;
                        // The same layer may be added more than once. This is harmless because the
                        // later checks use IndexOf.
                        layList.Add(ent.Layer);

                        // HighlightLayer opens its own transaction, which nests inside the one
                        // opened here.
                        HighlightLayer(ent.Layer, true);
                    }
                }

                // If nothing was picked, no layer is changed.
                if (layList.Count > 0)
                {
                    ObjectId layTableId = Tools.WorkingDatabase.LayerTableId;
                    LayerTable layTable = layTableId.GetObject(OpenMode.ForWrite) as LayerTable;
                    foreach (ObjectId id in layTable)
                    {
                        SymbolTableRecord laytr = id.GetObject(OpenMode.ForWrite) as SymbolTableRecord;
                        LayerTableRecord layer = laytr as LayerTableRecord;
                        if (layList.IndexOf(layer.Name) == -1)
                        {
                            layer.IsOff = true;
                        }
                    }

                    // Highlighting only affects the display, so clearing it after the isolation
                    // leaves just the remaining visible layers.
                    for (int i = 0; i < layList.Count; i++)
                    {
                        HighlightLayer(layList[i], false);
                    }

                }

                trans.Commit();
            }
        }

        /// <summary>
        /// Selects every entity on the named layer with a layer-name filter, then highlights or
        /// unhighlights each one. When the layer holds no entities, SelectAll does not return OK
        /// and nothing happens.
        /// </summary>
        public static void HighlightLayer(string layName, bool isHighlight)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            // 构建过滤器，选取与直线位于相同图层的所有图元  
            TypedValue[] filterlist = new TypedValue[] 
                { 
                    new TypedValue((int)DxfCode.LayerName, layName) 
                };
            SelectionFilter filter = new SelectionFilter(filterlist);

            PromptSelectionResult selRes = AcApplication.DocumentManager.MdiActiveDocument.Editor.SelectAll(filter);
            if (selRes.Status == PromptStatus.OK)
            {
                ObjectId[] objIdArray = selRes.Value.GetObjectIds();

                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    for (int i = 0; i < objIdArray.Length; i++)
                    {
                        Entity ent = (Entity)objIdArray[i].GetObject(OpenMode.ForRead);
                        if (isHighlight)
                            ent.Highlight();
                        else
                            ent.Unhighlight();
                    }
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Applies EMenu.Current.GSLZJ to the selected members. After committing, it calls itself
        /// to prompt for the next selection, and the chain ends when the setting is empty or the
        /// prompt is cancelled.
        /// </summary>
        [CommandMethod("ModifySLZJ")]
        public void ModifySLZJ()
        {
            // An empty setting ends the command at once. This also stops the repeated prompting.
            if (EMenu.Current.GSLZJ == "")
            {
                return;
            }

            string msg = "\n选择要修改数量造价的构件";
            Tools.BoBao(msg);
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = msg;
            pso.SingleOnly = true;
            // The filter only admits entities that carry XData for this application.
            SelectionFilter filter = new SelectionFilter(new TypedValue[]{ new TypedValue((int)DxfCode.ExtendedDataRegAppName, AutoDraw.AppName)});
            PromptSelectionResult acSSPrompt = Tools.WorkingEditor.GetSelection(pso, filter);

            if (acSSPrompt.Status != PromptStatus.OK)
            {
                return;
            }

            using (Transaction trans = Tools.WorkingTransaction())
            {
                List<SteelShape> gangJiaLs = new List<SteelShape>();
                List<PolyLineShape> gangJiaPlyLs = new List<PolyLineShape>();
                List<Ban_FenBuJin> fenJinLs = new List<Ban_FenBuJin>();
                List<Ban_FenBuJin> wenJinLs = new List<Ban_FenBuJin>();
                List<Q_SPJ> spjLs = new List<Q_SPJ>();
                List<Q_LiJin> lijinLs = new List<Q_LiJin>();
                List<JC_ChengTai> ctLs = new List<JC_ChengTai>();//ver_3.0

                for (int i = 0; i < acSSPrompt.Value.Count; i++)
                {
                    ObjectId bimId = acSSPrompt.Value[i].ObjectId;
                    Entity ent = bimId.GetObject(OpenMode.ForWrite) as Entity;
                    ResultBuffer buffer = ent.GetXDataForApplication(AutoDraw.AppName);
                    if (buffer == null)
                    {
                        ModifySLZJ();
                    }
                    // The type code is read from element 1, as in ComJT.
                    short typeCode = (short)buffer.AsArray()[1].Value;

                    //钢直梁
                    Line line = ent as Line;
                    if (line != null)
                    {
                        // Steel lines use `continue`. Lines with code 4 instead fall through to
                        // the checks below, which do not match a Line.
                        if (typeCode == EbBaoLuo.WQiang || typeCode == EbBaoLuo.LDJYS || typeCode == EbBaoLuo.LDJYJ || typeCode == EbBaoLuo.FZJYQ)
                        {
                            gangJiaLs.Add(new SteelShape(line, buffer.AsArray()));
                            continue;
                        }
                        else if (typeCode == 4)
                        {
                            // Other Line codes are not collected.
                            lijinLs.Add(new Q_LiJin(line, buffer.AsArray()));
                        }
                    }

                    // Polylines are collected only with type code 17.
                    Polyline plyLine = ent as Polyline;
                    if (plyLine != null && typeCode == 17)
                    {
                        gangJiaPlyLs.Add(new PolyLineShape(plyLine, buffer.AsArray()));
                    }

                    //文字类
                    DBText dbText = ent as DBText;
                    if (dbText != null)
                    {
                        if (typeCode == 15)
                        {
                            // Type codes 15 and 16 both use Ban_FenBuJin, with a different marker
                            // character for each.
                            fenJinLs.Add(new Ban_FenBuJin(dbText, buffer.AsArray(), '分'));
                        }
                        else if (typeCode == 16)
                        {
                            wenJinLs.Add(new Ban_FenBuJin(dbText, buffer.AsArray(), '温'));
                        }
                    }
                    else
                    {
                        BlockReference blockReference = ent as BlockReference;
                        if (blockReference != null)
                        {
                            if (typeCode == 3)
                            {
                                spjLs.Add(new Q_SPJ(blockReference, buffer.AsArray()));
                            }
                            else if (typeCode == 6)
                            {
                                ctLs.Add(new JC_ChengTai(blockReference, buffer.AsArray()));
                            }
                        }
                    }
                }

                //按照构件修改
                if (Regex.IsMatch(EMenu.Current.GSLZJ, "^[1-9]$"))
                {
                    // A single digit from 1 to 9 takes this path. It only updates steel lines and
                    // Q_SPJ blocks, and the other collected groups are left unchanged.
                    for (int i = 0; i < gangJiaLs.Count; i++)
                    {
                        var shape = gangJiaLs[i];
                        string bz2 = EMenu.Current.GSLZJ == "0" ? "" : EMenu.Current.GSLZJ;
                        // Appends jj1 and jj2 only when they are positive. With the setting "3",
                        // jj1 = 2 and jj2 = 0, BZ becomes "3+2". With jj1 = 0, jj2 is not written
                        // even if it is positive.
                        string bzJj = gangJiaLs[i].JbZj.jj1 <= 0 ? "" : "+" + gangJiaLs[i].JbZj.jj1 + (gangJiaLs[i].JbZj.jj2 <= 0 ? "" : "+"+ gangJiaLs[i].JbZj.jj2);
                        shape.BZ = bz2 + bzJj;
                        // Passing -1 as the color index redraws the member in the same way that -1
                        // is used in ComJT.
                        gangJiaLs[i].GetLine(true, false, -1);
                    }

                    for (int i = 0; i < spjLs.Count; i++)
                    {
                        // Q_SPJ receives zeros, a null combination and the raw digit string
                        // instead of parsed values.
                        spjLs[i].UpdateSLZJ(trans, 0, 0, null, EMenu.Current.GSLZJ);
                    }

                    // Only this branch's edits are committed here. The other branch commits on its
                    // own.
                    trans.Commit();
                }
                else
                {

                    // These are starting values passed by reference. ParseSpecText may replace
                    // them, and combineSJ, from the setting text before any member is updated.
                    int numCount = -1, weightCount = 0;

                    // An empty combination that ParseSpecText may replace.
                    GangJinS combineSJ = new GangJinS();

                    #region 钢架及面钢架

                    // Parses the setting once. Every member below then receives the same numCount,
                    // weightCount and combineSJ.
                    ParseSpecText(EMenu.Current.GSLZJ, ref numCount, ref weightCount, ref combineSJ);

                    for (int i = 0; i < gangJiaLs.Count; i++)
                    {
                        // Steel lines receive all three parsed values.
                        gangJiaLs[i].UpdateSLZJ(numCount, weightCount, combineSJ);
                    }

                    for (int i = 0; i < gangJiaPlyLs.Count; i++)
                    {
                        // Polyline members take the same three values through SetQuantity.
                        gangJiaPlyLs[i].SetQuantity(numCount, weightCount, combineSJ);
                    }

                    for (int i = 0; i < fenJinLs.Count; i++)
                    {
                        // Ban_FenBuJin and Q_LiJin take only numCount and combineSJ, without the
                        // weight.
                        fenJinLs[i].UpdateSLZJ(numCount, combineSJ);
                    }
                    for (int i = 0; i < wenJinLs.Count; i++)
                    {
                        wenJinLs[i].UpdateSLZJ(numCount, combineSJ);
                    }

                    #endregion

                    //QSPJ及立筋ver_3.0
                    for (int i = 0; i < spjLs.Count; i++)
                    {
                        // An empty final string tells Q_SPJ that this is not the single-digit
                        // case.
                        spjLs[i].UpdateSLZJ(trans, numCount, weightCount, combineSJ, "");
                    }

                    //立筋
                    for (int i = 0; i < lijinLs.Count; i++)
                    {
                        lijinLs[i].UpdateSLZJ(numCount, combineSJ);
                    }

                    //ver_3.0
                    for (int i = 0; i < ctLs.Count; i++)
                    {
                        // JC_ChengTai also receives the open transaction so that it can write to
                        // its block.
                        ctLs[i].UpdateSLZJ(numCount, combineSJ, trans);
                    }

                    // Commits all groups together. The recursive prompt follows only after the
                    // transaction is disposed.
                    trans.Commit();

                }
            }

            //重新选择构件
            ModifySLZJ();
        }
    }
}
