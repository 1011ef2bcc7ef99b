/*
 * Splits steel plates and renames marked drawing objects inside the ToolCenter control.
 * AddPrefixSuffix lets the user pick objects tagged with the application's XData and sorts them by
 * the type code stored in that XData. It then rewrites each object's number with a prefix, a
 * suffix or a removal, and recolors most of them with one shared color. ZhaKai takes a single
 * plate line or a numbered block and hands the chosen plate to CloneSteel, which halves it and
 * lets the user drag the second half sideways; for blocks, ZhaKai then rebuilds the block
 * definition from the regenerated contents. Each pass does its work in one transaction that is
 * committed at the end.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

using CADDraw.Tool;
using System.Collections.Generic;
using CADDraw.Shape;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using CADDraw.Attributes;
using CADDraw.DrawRule;
using System.Web.Script.Serialization;
using System.Windows;
using Autodesk.AutoCAD.Colors;
using System.Drawing.Printing;


namespace CADDraw.Control
{
public partial class ToolCenter : UserControl
    {
        /// <summary>
		/// 批量增加前后缀      
        /// </summary>
		/// <param name="fix">前后缀</param>
        public void AddPrefixSuffix(string fix)
        {
            // Only entities carrying XData under AutoDraw.AppName can be picked, because group
            // code 1001 is the XData application name, so plain drawing objects are filtered out
            // before any type check.
            var sfl = new SelectionFilter(new TypedValue[] { new TypedValue(1001, AutoDraw.AppName) });
            var pso = new PromptSelectionOptions();
            pso.MessageForAdding = "选择需要增加" + fix + "的标记点或者钢板线" + " ";
            var psd = Tools.WorkingEditor.GetSelection(pso, sfl);
            // A cancelled or failed prompt falls to the else branch and ends the method, which is
            // also what stops the repeat started at the end of the OK branch.
            if (psd.Status == PromptStatus.OK)
            {
                var sel = psd.Value;

                if (sel.Count == 0)
                    return;

                // There is one list per kind of object, and the type code decides the list. The
                // lists are rewritten only after the loop, so the shared color is known before any
                // object is changed.
                var lstSteel = new List<SteelShape>();
                var lstSteelBD = new List<SteelShape>();
                var lstBan_FJ = new List<Ban_FenBuJin>();
                var lstBan_WD = new List<Ban_FenBuJin>();
                var lstQ_SPJ = new List<Q_SPJ>();
                var lst = new List<Q_LiJin>();
                var lstJC_ChengTai = new List<JC_ChengTai>();
                var lstLine = new List<PolyLineShape>();
                var tr = Tools.WorkingTransaction();
                using (tr)
                {
                    // -1 means no color has been taken yet. The first recognized entity supplies
                    // it and later ones never change it, so the whole batch gets one color derived
                    // from the first pick.
                    var number = -1;
                    for (var i = 0; i < sel.Count; i++)
                    {
                        var tempText = tr.GetObject(sel[i].ObjectId, OpenMode.ForWrite);
                        var xdatas = tempText.GetXDataForApplication(AutoDraw.AppName);

                        if (xdatas != null)
                        {
                            // Element 1 of the XData array holds the short type code that is
                            // compared with BlockNames; element 0 is the application name.
                            var te = (short)xdatas.AsArray()[1].Value;
                            if (tempText is Line line)
                            {
                                if (te == (short)BlockNames.制作钢板 || te == (short)BlockNames.设计钢板 || te == (short)BlockNames.钢板标记线)
                                    lstSteel.Add(new SteelShape(line, xdatas.AsArray()));
                                else if (te == (short)BlockNames.钢板板底)
                                    lstSteelBD.Add(new SteelShape(line, xdatas.AsArray()));
                                else if (te == (short)BlockNames.拉筋)
                                    lst.Add(new Q_LiJin(line, xdatas.AsArray()));

                                // Any Line with this XData sets the color here, even if its code
                                // matched none of the three branches above.
                                if (number == -1)
                                    number = line.ColorIndex % 7;
                            }
                            else if (tempText is DBText text)
                            {
                                if (te == (short)BlockNames.上标高预留长度标记文字)
                                    lstBan_FJ.Add(new Ban_FenBuJin(text, xdatas.AsArray(), '分'));
                                else if (te == (short)BlockNames.下标高预留长度标记文字)
                                    lstBan_WD.Add(new Ban_FenBuJin(text, xdatas.AsArray(), '温'));

                                // Text follows the same rule: any tagged DBText can set the color,
                                // whatever its code.
                                if (number == -1)
                                    number = text.ColorIndex % 7;
                            }
                            else if (tempText is BlockReference br)
                            {

                                if (te == (short)BlockNames.牛腿编号)
                                {
                                    lstQ_SPJ.Add(new Q_SPJ(br, xdatas.AsArray()));
                                }
                                else if (te == (short)BlockNames.柱编号)
                                {
                                    lstJC_ChengTai.Add(new JC_ChengTai(tr, br));
                                }
                                // A block reference takes its color from the first entity in its
                                // block definition, not from the reference, and the loop breaks
                                // after one item. An empty definition leaves number at -1.
                                if (number == -1)
                                {
                                    var tempBlock = BlockTools.WorkingBlockTable(tr);
                                    foreach (ObjectId item in (tr.GetObject(tempBlock[br.Name], OpenMode.ForWrite) as BlockTableRecord))
                                    {
                                        number = (tr.GetObject(item, OpenMode.ForWrite) as Entity).ColorIndex % 7;
                                        break;
                                    }
                                }
                            }
                            else if (tempText is Polyline pL)
                            {
                                // Polylines count, and set the color, only when their code is 多段线.
                                if (te == (short)BlockNames.多段线)
                                {
                                    lstLine.Add(new PolyLineShape(pL, xdatas.AsArray()));
                                    if (number == -1)
                                        number = pL.ColorIndex % 7;
                                }
                            }
                        }
                    }

                    // Steps to the next color in the 1–6 range: 0→1, 1→2, 2→3, 3→4, 4→6 (5 is
                    // skipped), 5→6 and 6→1. If nothing set number, it is still -1 and becomes 0.
                    if (number <= 5)
                    {
                        if (number == 4)
                            number = number + 2;
                        else
                            number = number + 1;
                    }
                    else
                        number = number - 5;

                    int index;
                    // The first character chooses the mode: '-' appends, '/' removes and anything
                    // else prepends. fix is read at index 0, so it must hold at least one
                    // character.
                    if (fix[0] == '-')
                        index = 2;
                    else if (fix[0] == '/')
                        index = 3;
                    else
                        index = 1;


                    // For append and remove the marker character is dropped: "-A" appends "A",
                    // "/A" removes "A", and "A" prepends "A".
                    string fixString;
                    if (index == 1)
                        fixString = fix;
                    else
                        fixString = fix.Substring(1);

                    for (var i = 0; i < lstBan_FJ.Count; i++)
                    {
                        // Removal uses Replace, so every occurrence is dropped, not only one at
                        // the start or end; for example, "A1A" with "/A" becomes "1". The new text
                        // and the shared color are then written back with the object's own type
                        // code.
                        lstBan_FJ[i].TextString = index == 1 ? fixString + lstBan_FJ[i].TextString : (index == 2 ? lstBan_FJ[i].TextString + fixString : lstBan_FJ[i].TextString.Replace(fixString, ""));
                        lstBan_FJ[i].SetBan_FJWD(true, (short)BlockNames.上标高预留长度标记文字, number);
                    }

                    for (var i = 0; i < lstBan_WD.Count; i++)
                    {
                        lstBan_WD[i].TextString = index == 1 ? fixString + lstBan_WD[i].TextString : (index == 2 ? lstBan_WD[i].TextString + fixString : lstBan_WD[i].TextString.Replace(fixString, ""));
                        lstBan_WD[i].SetBan_FJWD(true, (short)BlockNames.下标高预留长度标记文字, number);
                    }

                    for (var i = 0; i < lstSteel.Count; i++)
                    {
                        // The same three-way rule is applied to the plate number BH, and GetLine
                        // is then called with the shared color.
                        lstSteel[i].BH = index == 1 ? fixString + lstSteel[i].BH : (index == 2 ? lstSteel[i].BH + fixString : lstSteel[i].BH.Replace(fixString, ""));
                        lstSteel[i].GetLine(true, false, number);
                    }

                    for (var i = 0; i < lstSteelBD.Count; i++)
                    {
                        lstSteelBD[i].BH = index == 1 ? fixString + lstSteelBD[i].BH : (index == 2 ? lstSteelBD[i].BH + fixString : lstSteelBD[i].BH.Replace(fixString, ""));
                        lstSteelBD[i].GetLine(true, false, number);
                    }

                    for (var i = 0; i < lstQ_SPJ.Count; i++)
                    {
                        // The new number is stored on the object and the block is updated before
                        // SpjNoji receives the same text and color.
                        var bh = index == 1 ? fixString + lstQ_SPJ[i].Number : (index == 2 ? lstQ_SPJ[i].Number + fixString : lstQ_SPJ[i].Number.Replace(fixString, ""));
                        lstQ_SPJ[i].Number = bh;
                        lstQ_SPJ[i].UpdateBlock(tr);
                        lstQ_SPJ[i].SpjNoji(bh, tr, number);
                    }

                    for (var i = 0; i < lstJC_ChengTai.Count; i++)
                    {
                        // Column blocks change their Mark and are then recolored through the open
                        // transaction.
                        lstJC_ChengTai[i].Mark = index == 1 ? fixString + lstJC_ChengTai[i].Mark : (index == 2 ? lstJC_ChengTai[i].Mark + fixString : lstJC_ChengTai[i].Mark.Replace(fixString, ""));
                        lstJC_ChengTai[i].Recolor(tr, number);
                    }

                    for (int i = 0; i < lstLine.Count; i++)
                    {
                        // Polylines get the new BH, but getEntity is called without the shared
                        // color.
                        lstLine[i].BH = index == 1 ? fixString + lstLine[i].BH : (index == 2 ? lstLine[i].BH + fixString : lstLine[i].BH.Replace(fixString, ""));
                        lstLine[i].getEntity(true, false);
                    }
                    // The commit sits inside the using block, so all changes from this pass are
                    // saved together before the next prompt.
                    tr.Commit();
                }

                // Calls itself to prompt again with the same fix, so the user can rename several
                // groups in a row. Each round nests one call deeper until a prompt is cancelled or
                // comes back empty.
                AddPrefixSuffix(fix);
                return;
            }
            else
            {
                return;
            }

        }

        /// <summary>
        /// 钢板炸开 柱钢板预留与板底炸开并按照预设的尺寸进行叠加
        /// </summary>
        [CommandMethod("ZhaKai")]
        public void ZhaKai()
        {
            // Only lines and block references can be picked; the XData check below narrows them
            // further to plates and the two numbered block kinds.
            PromptEntityOptions peo = new PromptEntityOptions("\n选择钢板或者节点钢板");
            peo.SetRejectMessage("非钢板与节点钢板");
            peo.AddAllowedClass(typeof(Line), true);
            peo.AddAllowedClass(typeof(BlockReference), true);
            PromptEntityResult per = Tools.WorkingEditor.GetEntity(peo);
            if (per.Status != PromptStatus.OK)
                return;

            // The document is locked for the writes, and all erasing and rebuilding happens in one
            // transaction that is committed only at the end.
            using (Tools.WorkingDocument.LockDocument())
            using (Transaction tr = Tools.WorkingTransaction())
            {
                Entity ent = per.ObjectId.GetObject(OpenMode.ForWrite) as Entity;
                ResultBuffer xdatas = ent.GetXDataForApplication(AutoDraw.AppName);
                if (xdatas != null)
                {
                    short te = (short)xdatas.AsArray()[1].Value;
                    Line line = ent as Line;
                    if (line != null)
                    {
                        // A bare plate line is split in place: CloneSteel halves the picked plate,
                        // and the dragged copy is added on the picked line's layer. A zero vector
                        // is passed because the line is already in drawing coordinates.
                        if (te == (short)BlockNames.制作钢板 || te == (short)BlockNames.设计钢板 || te == (short)BlockNames.钢板标记线 || te == (short)BlockNames.钢板板底)
                        {
                            Tools.AddEntity(tr, CloneSteel(tr, ent, new SteelShape(line, xdatas.AsArray()), new Vector3d()), ent.Layer);
                        }
                    }
                    else
                    {
                        BlockReference br = ent as BlockReference;
                        if (br != null && (te == (short)BlockNames.牛腿编号 || te == (short)BlockNames.柱编号))
                        {
                            Q_SPJ spj = null;
                            BlockReference bref = null;
                            if (te == (short)BlockNames.牛腿编号)
                            {
                                spj = new Q_SPJ(br, xdatas.AsArray());
                                bref = spj.mBr;
                            }
                            else if (te == (short)BlockNames.柱编号)
                            {
                                JC_ChengTai cT = new JC_ChengTai(br, xdatas.AsArray());
                                bref = cT.BlockRef;
                            }

                            if (bref != null)
                            {
                                var tblRec = BlockTools.WorkingBlockTable(tr);
                                //获取内部块对象BlockTableRecord
                                BlockTableRecord blockbtr = tr.GetObject(tblRec[bref.Name], OpenMode.ForWrite) as BlockTableRecord;
                                //获取图块的变换矩阵
                                Vector3d vect = bref.Position - blockbtr.Origin;
                                // vect carries only the translation from the definition origin to
                                // the insertion point; the rotation and scale of the reference are
                                // not applied. ents_new collects the rebuilt contents, and
                                // tempText keeps the last text found, which is used for the column
                                // block.
                                List<Entity> ents_new = new List<Entity>();
                                string tempText = "";
                                //遍历内部块对象的内部对象
                                foreach (ObjectId obj in blockbtr)
                                {
                                    Entity ents_ref = tr.GetObject(obj, OpenMode.ForWrite) as Entity;

                                    if (ents_ref is Line newLine)
                                    {
                                        var tempData = newLine.GetXDataForApplication(AutoDraw.AppName);
                                        SteelShape tempSteel = new SteelShape(newLine, tempData.AsArray());
                                        // The plate that counts as hit is the one whose segment,
                                        // shifted by vect into drawing coordinates, lies within 50
                                        // units of the picked point in XY. Every plate within that
                                        // distance is split.
                                        if (Math.Abs(new LineSegment2d(Tools.Point3dTo2d(tempSteel.StartPoint.Add(vect)), Tools.Point3dTo2d(tempSteel.EndPoint.Add(vect))).GetDistanceTo(Tools.Point3dTo2d(per.PickedPoint))) < 50)//说明时选择的钢板并且自复制一个出来与选择的比较
                                        {
                                            var nl = CloneSteel(tr, ent, tempSteel, vect);
                                            if (nl != null)
                                            {
                                                // The halved plate is regenerated, and a new line
                                                // from it goes into the new contents next to the
                                                // dragged copy.
                                                tempSteel.GetLine(true, false);
                                                ents_new.Add(tempSteel.GetLine(true, true));
                                                ents_new.Add(nl);
                                            }
                                            else
                                            {
                                                // CloneSteel halved tempSteel before the drag, so the plate is kept as stored.
                                                ents_new.Add(new SteelShape(newLine, tempData.AsArray()).GetLine(true, true));
                                            }
                                        }
                                        else
                                        {
                                            // Plates away from the pick are carried over as newly
                                            // generated lines.
                                            ents_new.Add(tempSteel.GetLine(true, true));
                                        }
                                    }
                                    else if (ents_ref is DBText dBText)
                                    {
                                        tempText = dBText.TextString;

                                        // Text is copied with Clone because the original is erased
                                        // just below.
                                        ents_new.Add(dBText.Clone() as DBText);
                                    }
                                    // Each inner entity is erased after its replacement is built,
                                    // so the old definition is emptied before the definition
                                    // itself and the reference are erased.
                                    ents_ref.Erase();
                                }
                                var originPoint = blockbtr.Origin;
                                blockbtr.Erase();
                                bref.Erase();


                                // The bracket block gets a new definition built from ents_new in
                                // definition coordinates and is reinserted through the existing
                                // Q_SPJ. The column block instead moves its entities by vect into
                                // drawing coordinates and builds a fresh JC_ChengTai at
                                // originPoint plus vect, which is the old reference's position.
                                if (te == (short)BlockNames.牛腿编号)
                                {
                                    spj.BlockRecordId = BlockTools.AddBlockTableRecord(Tools.WorkingDatabase, tr, ents_new);
                                    spj.InsertBlock(true);
                                }
                                else if (te == (short)BlockNames.柱编号)
                                {
                                    foreach (var item in ents_new)
                                        item.TransformBy(Matrix3d.Displacement(vect));

                                    JC_ChengTai cT = new JC_ChengTai(ents_new, originPoint.Add(vect), tempText);
                                    cT.InsertCTBlock();
                                    cT.InsertBlock();
                                }
                                blockbtr.Dispose();
                                bref.Dispose();
                            }
                        }
                    }
                }
                tr.Commit();
            }

            // Runs after the using blocks in every path past the pick prompt, including when
            // nothing was split; only a cancelled pick returns before it.
            AllToolBtnEnable(this, new EventArgs());
        }

        /// <summary>
        /// 克隆钢板
        /// </summary>
        /// <param name="ent">需要克隆的图元实体</param>
        /// <param name="steel">克隆的钢板对象</param>
        /// <param name="v1">克隆的图元位置与图块本身历史位置关系影响</param>
        /// <returns></returns>
        public static Line CloneSteel(Transaction tr, Entity ent, SteelShape steel, Vector3d v1)
        {
            // steel is changed in place and newsteel is its deep copy, and the length SL is shared
            // between them. For SL = 7 the original gets (int)(3.5 + 0.51) = 4 and the copy gets 7
            // / 2, which is 3 when SL is an integer.
            var newsteel = steel.DeepClone();
            steel.SL = (int)(steel.SL / 2.0f + 0.51);
            newsteel.SL = newsteel.SL / 2;

            // When the plate has a second value zj2 that differs from zj1, the copy takes it as
            // its own zj1 and both halves drop zj2, so each half keeps one value. The joint ends
            // on the copy's left and right are then reset.
            if (steel.JbZj.zj2 > 0 && steel.JbZj.zj2 != steel.JbZj.zj1)
            {
                newsteel.JbZj.zj1 = steel.JbZj.zj2;
                newsteel.JbZj.zj2 = 0;
                steel.JbZj.zj2 = 0;
                newsteel.SetJieTou(newsteel.Zwz, newsteel.LDbJT, true);
                newsteel.SetJieTou(newsteel.Ywz, newsteel.RDbJT, false);
                // Joints are recomputed for both halves only when the original's Length exceeds
                // Yccd, and Enum.Parse throws if Jtlx is not a JietouType name. In this branch
                // newsteel.Update is called only when the length check passes.
                if (steel.Length > EMenu.Current.Yccd)
                {
                    var jwidth = EMenu.Current.JtLength(steel.JbZj.zj);
                    steel.JieTou = new Jietou((JietouType)Enum.Parse(typeof(JietouType), EMenu.Current.Jtlx), jwidth, EMenu.Current.Yccd, true);
                    Jietou.ComputeJt(steel, false);

                    var jwidthZj = EMenu.Current.JtLength(newsteel.JbZj.zj);
                    newsteel.JieTou = new Jietou((JietouType)Enum.Parse(typeof(JietouType), EMenu.Current.Jtlx), jwidthZj, EMenu.Current.Yccd, true);
                    Jietou.ComputeJt(newsteel, false);

                    newsteel.Update();
                }
            }
            else
            {
                newsteel.Update();
            }
            // The original is regenerated first, so its line's color can seed the copy's color
            // with the same 0→1 … 6→1 step used in AddPrefixSuffix.
            steel.GetLine(true, false);
            int number = steel.mLine.ColorIndex % 7;
            if (number <= 5)
            {
                if (number == 4)
                    number = number + 2;
                else
                    number = number + 1;
            }
            else
                number = number - 5;

            // The copy's line is built before v1 is added, so it stays in the plate's own
            // coordinates, while the jig and the offset below use the shifted points in drawing
            // coordinates.
            var line = newsteel.GetLine(true, true, number);
            newsteel.StartPoint = newsteel.StartPoint.Add(v1);
            newsteel.EndPoint = newsteel.EndPoint.Add(v1);

            SteelShape_Jig jig = new SteelShape_Jig(newsteel);
            PromptResult pr = Tools.WorkingEditor.Drag(jig);

            // A cancelled drag returns null, and callers then add no copy.
            if (pr.Status != PromptStatus.OK)
                return null;

            // Only the part of the drag that is perpendicular to the plate is kept, where vn is
            // the plate direction turned 90° about Z.
            var v = newsteel.EndPoint - newsteel.StartPoint;//原来钢板的矢量

            v = v.GetNormal();
            Vector3d vn = v.RotateBy(Math.PI / 2, Vector3d.ZAxis);

            Vector3d v2 = jig.Value - Tools.MidPoint(steel.StartPoint.Add(v1), steel.EndPoint.Add(v1));

            // For a plate along X, vn is (0,1,0). A jig point 100 right of and 30 above the
            // original's midpoint gives v2 = (100,30), so the dot product is 30 and the line moves
            // 30 along Y.
            var matrix = Matrix3d.Displacement(vn * (v2.X * vn.X + v2.Y * vn.Y));
            line.TransformBy(matrix);

            return line;
        }
    }
}
