/*
 * Commands on this user control edit steel pieces that carry xdata registered under
 * AutoDraw.AppName, where element 1 of that xdata is a short type code. The code uses that type
 * code to choose a wrapper that rebuilds the object from its xdata: SteelShape or PolyLineShape
 * for single pieces, and SidePlateFitting or JC_ChengTai for block-based components whose inner
 * block definition holds the pieces. Edits are made on the wrapper, written back through GetLine,
 * UpdateBlock or WriteXData, and committed in a transaction from Tools.WorkingTransaction. Spec
 * edits read the menu text EMenu.Current.GSLZJ through ParseSpecText, spacing edits pass from the
 * GaiJianJu prompt into GaiJianJu_, and position edits run through YDWZ1 and YDWZ, while the two
 * event handlers only queue command strings. Most of these commands repeat, either by calling
 * themselves or by looping, until the user cancels.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using CADDraw.Attributes;
using CADDraw.Shape;
using CADDraw.Tool;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SidePlateFitting = CADDraw.Shape.Q_SPJ;

namespace CADDraw.Control
{
    public partial class ToolCenter : UserControl
    {
        /// <summary>
        /// Only the outputs that match the spec's pattern are written; the other ref arguments keep
        /// the values the caller passed, and text matching no pattern changes nothing. The patterns
        /// are tried in order and the first match returns, so "G5" is taken by the single-digit G
        /// rule before the longer G rule is tried.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseSpecText(string spec, ref int gValue, ref int mmValue, ref GangJinS rebar)
        {
            // The $ anchor limits this rule to one digit: "G5" gives gValue 5, while "G12" falls
            // through to the later rules.
            if (Regex.IsMatch(spec, "^G[0-9]$"))
            {
                gValue = int.Parse(spec.Substring(1));
                return;
            }
            if (Regex.IsMatch(spec, "^[0-9]+[.]5mm$"))
            {
                // IndexOf returns -1 when there is no '(', so the cut then starts at index 0 and
                // ends one character before the end of the remaining text; that span is parsed
                // into mmValue.
                spec = spec.Replace(".5mm", "");
                int num = spec.IndexOf('(');
                mmValue = int.Parse(spec.Substring(num + 1, spec.Length - num - 2));
                return;
            }
            // This pattern is anchored only at the start, so text may follow ".5mm". Every "G" is
            // removed, then ".5mm". The digits before '(' become gValue, and those between '(' and
            // the last character become mmValue. For "G3.5mm(4)", the text becomes "3(4)", '(' is
            // at index 1, gValue is 3 and mmValue is 4.
            if (Regex.IsMatch(spec, "^G[0-9]+[.]5mm"))
            {
                spec = spec.Replace("G", "").Replace(".5mm", "");
                int num2 = spec.IndexOf('(');
                gValue = int.Parse(spec.Substring(0, num2));
                mmValue = int.Parse(spec.Substring(num2 + 1, spec.Length - num2 - 2));
                return;
            }
            // "F" followed by two or more digits, such as "F150", sets only jj1 on the GangJinS
            // that was passed in, here to 150; gValue and mmValue are left unchanged.
            if (Regex.IsMatch(spec, "^F[0-9][0-9]+$"))
            {
                rebar.jj1 = int.Parse(spec.Substring(1));
                return;
            }
            // X or L, a digit, "x" and a digit at the start send the whole string to the GangJinS
            // constructor, which replaces the caller's object. Only the X form also copies the new
            // object's gs into gValue.
            if (Regex.IsMatch(spec, "^[XL][0-9]x[0-9]"))
            {
                rebar = new GangJinS(spec);
                if (Regex.IsMatch(spec, "^X.*"))
                {
                    gValue = rebar.gs;
                }
            }
        }

        /// <summary>
        /// Applies the current menu spec to one piece inside a block-based component. The picked
        /// object must be a block reference whose xdata type code is SPJY or JCCT, or nothing
        /// changes. After any OK pick, even one that changes nothing, the method calls itself so
        /// the user can keep picking. Enter (allowed by AllowNone) or Escape returns a non-OK
        /// status and ends the chain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("ModifySLZJ_Block")]
        public void ModifySLZJ_Block()
        {
            PromptEntityOptions promptEntityOptions = new PromptEntityOptions("选择要修改的组件");
            promptEntityOptions.AllowNone = true;
            PromptEntityResult entity = Tools.WorkingEditor.GetEntity(promptEntityOptions);
            if (entity.Status == PromptStatus.OK)
            {
                using (Transaction transaction = Tools.WorkingTransaction())
                {
                    Tools.WorkingDocument.LockDocument();
                    Entity entity2 = transaction.GetObject(entity.ObjectId, OpenMode.ForWrite) as Entity;
                    ResultBuffer xdataForApplication = entity2.GetXDataForApplication(AutoDraw.AppName);
                    if (xdataForApplication != null)
                    {
                        // The type code is read as a short from element 1 of the xdata array.
                        short num = (short)xdataForApplication.AsArray()[1].Value;
                        BlockReference blockReference = entity2 as BlockReference;
                        if (blockReference != null)
                        {
                            if (num == EbBaoLuo.SPJY || num == EbBaoLuo.JCCT)
                            {
                                SidePlateFitting sidePlateFitting = null;
                                JC_ChengTai jc_ChengTai = null;
                                BlockReference blockReference2 = null;
                                // Type code 3 uses the SidePlateFitting wrapper, and any other
                                // accepted code uses JC_ChengTai. Both expose the nested block
                                // reference whose definition holds the pieces to edit.
                                if (num == 3)
                                {
                                    sidePlateFitting = new SidePlateFitting(blockReference, xdataForApplication.AsArray());
                                    blockReference2 = sidePlateFitting.InnerBlock;
                                }
                                else
                                {
                                    jc_ChengTai = new JC_ChengTai(blockReference, xdataForApplication.AsArray());
                                    blockReference2 = jc_ChengTai.BlockRef;
                                }
                                if (blockReference2 != null)
                                {
                                    // These start at -1 and 0 and keep those values unless
                                    // ParseSpecText finds a G or mm part in the menu text, so
                                    // UpdateSLZJ and SetQuantity receive -1 and 0 in that case.
                                    int num2 = -1;
                                    int num3 = 0;
                                    GangJinS gangJinS = new GangJinS();
                                    this.ParseSpecText(EMenu.Current.GSLZJ, ref num2, ref num3, ref gangJinS);
                                    BlockTable blockTable = BlockTools.WorkingBlockTable(transaction);
                                    BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[blockReference2.Name], OpenMode.ForRead) as BlockTableRecord;
                                    // The pieces' geometry lives in the definition's coordinates,
                                    // so the picked point is moved back by this offset before it
                                    // is tested. For example, with the block inserted at
                                    // (1000,0,0) and the definition origin at zero, a pick at
                                    // (1500,200,0) is tested at (500,200,0).
                                    Vector3d offset = blockReference2.Position - blockTableRecord.Origin;
                                    // Only the first Line or Polyline that reports the shifted
                                    // point as selected is changed; after it is written, the loop
                                    // stops.
                                    foreach (ObjectId id in blockTableRecord)
                                    {
                                        Entity entity3 = transaction.GetObject(id, OpenMode.ForWrite) as Entity;
                                        bool flag7 = false;
                                        Line line = entity3 as Line;
                                        if (line != null)
                                        {
                                            ResultBuffer xdataForApplication2 = line.GetXDataForApplication(AutoDraw.AppName);
                                            SteelShape steelShape = new SteelShape(line, xdataForApplication2.AsArray());
                                            if (steelShape.IsSelSteel(entity.PickedPoint.Add(-offset)))
                                            {
                                                // An F spec rewrites only the piece's label. BZ
                                                // becomes the menu text plus "(^" and jj1, then "+"
                                                // and jj2 when jj2 is positive. With menu "F150",
                                                // jj1 200 and jj2 100, BZ becomes "F150(^200+100";
                                                // when jj1 is 0, the suffix is empty and BZ is just
                                                // "F150".
                                                if (Regex.IsMatch(EMenu.Current.GSLZJ, "^F[0-9][0-9]+$"))
                                                {
                                                    SteelShape steelShape2 = steelShape;
                                                    string text;
                                                    if (EMenu.Current.GSLZJ != "选择钢制连浇版")
                                                    {
                                                        text = EMenu.Current.GSLZJ;
                                                    }
                                                    else
                                                    {
                                                        text = "";
                                                    }
                                                    string text2 = text;
                                                    string text3;
                                                    if (steelShape.JbZj.jj1 > 0)
                                                    {
                                                        string text4 = "(^";
                                                        int num4 = steelShape.JbZj.jj1;
                                                        string text5 = num4.ToString();
                                                        string text6;
                                                        if (steelShape.JbZj.jj2 > 0)
                                                        {
                                                            text6 = "+";
                                                            num4 = steelShape.JbZj.jj2;
                                                            text6 += num4.ToString();
                                                        }
                                                        else
                                                        {
                                                            text6 = "";
                                                        }
                                                        text3 = text4 + text5 + text6;
                                                    }
                                                    else
                                                    {
                                                        text3 = "";
                                                    }
                                                    steelShape2.BZ = text2 + text3;
                                                    // GetLine redraws the line from the changed shape;
                                                    // -1 is also the colour value GaiJianJu_ holds
                                                    // before it reads a colour from a selected line.
                                                    steelShape.GetLine(true, false, -1);
                                                }
                                                else
                                                {
                                                    // Every other spec goes to UpdateSLZJ with the G
                                                    // value, mm value and GangJinS parsed before the
                                                    // loop.
                                                    steelShape.UpdateSLZJ(num2, num3, gangJinS);
                                                }
                                                flag7 = true;
                                            }
                                        }
                                        else
                                        {
                                            Polyline polyline = entity3 as Polyline;
                                            if (polyline != null)
                                            {
                                                ResultBuffer xdataForApplication2 = polyline.GetXDataForApplication(AutoDraw.AppName);
                                                PolyLineShape polyLineShape = new PolyLineShape(polyline, xdataForApplication2.AsArray());
                                                if (polyLineShape.IsSelSteel(entity.PickedPoint.Add(-offset)))
                                                {
                                                    // Polylines receive the same parsed values through
                                                    // SetQuantity and have no label branch.
                                                    polyLineShape.SetQuantity(num2, num3, gangJinS);
                                                    flag7 = true;
                                                }
                                            }
                                        }
                                        // After a piece changes, the outer component is written
                                        // back (UpdateBlock for SidePlateFitting, WriteXData for
                                        // JC_ChengTai) and the transaction is committed. If no
                                        // piece matches, the transaction is disposed without
                                        // Commit and the objects opened for write keep their
                                        // state.
                                        if (flag7)
                                        {
                                            if (num == 3)
                                            {
                                                sidePlateFitting.UpdateBlock(transaction);
                                            }
                                            else
                                            {
                                                jc_ChengTai.WriteXData(transaction);
                                            }
                                            transaction.Commit();
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                this.ModifySLZJ_Block();
            }
        }

        /// <summary>
        /// Prompts for "old-new" spacing text, validates it, and passes the two parts to
        /// GaiJianJu_. Input shorter than two characters, or input that fails the check, prompts
        /// again through a recursive call. Cancelling the prompt ends the command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("GaiJianJu")]
        public void GaiJianJu()
        {
            Tools.BoBao("改间距：[旧间距]-[新间距]\nXX-XX/F-XX_F无=统改/筋高=选改\n修改范围为选中的图形");
            PromptStringOptions promptStringOptions = new PromptStringOptions("\n改间距");
            promptStringOptions.DefaultValue = "200-200";
            PromptResult @string = Tools.WorkingEditor.GetString(promptStringOptions);
            if (@string.Status == PromptStatus.OK)
            {
                string text = @string.StringResult.Trim();
                if (text.Length < 2)
                {
                    this.GaiJianJu();
                }
                else
                {
                    // Splitting on '-' turns "200-150" into old "200" and new "150". A lone "150"
                    // becomes new "150" with an empty old part, which GaiJianJu_ treats as a
                    // change to every collected piece. Anything after a second '-' is ignored.
                    string[] array = text.Split(new char[]
                    {
                        '-'
                    });
                    string text2;
                    if (array.Length <= 1)
                    {
                        text2 = array[0];
                    }
                    else
                    {
                        text2 = array[1];
                    }
                    string text3 = text2;
                    string text4;
                    if (array.Length <= 1)
                    {
                        text4 = "";
                    }
                    else
                    {
                        text4 = array[0];
                    }
                    string text5 = text4;
                    // The new part must have at least two characters and must not be an "F" plus
                    // digits; when the old part has 2 or more characters, it must be plain digits or
                    // digits+digits. Input that fails these checks shows the rule message and asks
                    // again.
                    if (text3.Length < 2 || Regex.IsMatch(text3, "^F[0-9][0-9]+$") || (text5.Length > 1 && !Regex.IsMatch(text3, "^([0-9]+|[0-9]+[+][0-9]+)$")))
                    {
                        Tools.BoBao("指定范围结构件的“F数字”为细间距，必须为没有数字的选改筋高；范围选择时旧间距填空值；范围结构件未指定“F数字”时为统改间距，旧间距禁止填空值。");
                        this.GaiJianJu();
                    }
                    else
                    {
                        this.GaiJianJu_(text3, text5);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the spacing of the selected pieces to newJJ and recomputes their counts, with oldJJ
        /// deciding which pieces qualify. After each OK selection, the method calls itself with the
        /// same two values, so range after range can be edited until the selection is cancelled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GaiJianJu_(string newJJ, string oldJJ)
        {
            string text = "选择范围";
            Tools.BoBao(text);
            PromptSelectionOptions promptSelectionOptions = new PromptSelectionOptions();
            promptSelectionOptions.MessageForAdding = text;
            // SingleOnly ends the prompt after one selection pass. The 1001 filter keeps only
            // entities that carry xdata under AutoDraw.AppName.
            promptSelectionOptions.SingleOnly = true;
            SelectionFilter selectionFilter = new SelectionFilter(new TypedValue[]
            {
                new TypedValue(1001, AutoDraw.AppName)
            });
            PromptSelectionResult selection = Tools.WorkingEditor.GetSelection(promptSelectionOptions, selectionFilter);
            if (selection.Status == PromptStatus.OK)
            {
                using (Transaction transaction = Tools.WorkingTransaction())
                {
                    List<SteelShape> list = new List<SteelShape>();
                    int colorIndex = -1;
                    for (int i = 0; i < selection.Value.Count; i++)
                    {
                        Entity entity = transaction.GetObject(selection.Value[i].ObjectId, OpenMode.ForWrite) as Entity;
                        ResultBuffer xdataForApplication = entity.GetXDataForApplication(AutoDraw.AppName);
                        if (xdataForApplication == null)
                        {
                            this.GaiJianJu_(newJJ, oldJJ);
                        }
                        short num = (short)xdataForApplication.AsArray()[1].Value;
                        // Only Lines with one of these four type codes are collected; everything
                        // else in the selection is skipped.
                        if (num == EbBaoLuo.WQiang || num == EbBaoLuo.LDJYS || num == EbBaoLuo.LDJYJ || num == EbBaoLuo.FZJYQ)
                        {
                            Line line = entity as Line;
                            if (line != null)
                            {
                                list.Add(new SteelShape(line, xdataForApplication.AsArray()));
                                // The first collected line sets the colour for every redrawn
                                // piece, taken modulo 7; for example, ColorIndex 10 gives 3 and
                                // ColorIndex 256 gives 4.
                                if (colorIndex == -1)
                                {
                                    colorIndex = line.ColorIndex % 7;
                                }
                            }
                        }
                    }
                    // For an old part such as "G3.5mm", num2 takes the first run of digits, here
                    // 3; any other old text leaves num2 at 0.
                    int num2 = Regex.IsMatch(oldJJ, "^G[0-9]+[.]5mm$") ? int.Parse(Regex.Match(oldJJ, "[0-9]+").Value) : 0;
                    int num3 = 0;
                    // An "F" old part longer than three characters gives its digit run without the
                    // first digit ("F1200" gives "1200", then 200). A plain number of two or more
                    // digits is used as it is ("200" gives 200). Anything else, including an empty
                    // old part, leaves num3 at 0.
                    if (oldJJ.Length > 3 && Regex.IsMatch(oldJJ, "^F[0-9][0-9]+$"))
                    {
                        num3 = int.Parse(Regex.Match(oldJJ, "[0-9]+").Value.Substring(1));
                    }
                    else
                    {
                        if (oldJJ.Length > 1 && Regex.IsMatch(oldJJ, "^[0-9]+$"))
                        {
                            num3 = int.Parse(oldJJ);
                        }
                    }
                    // newJJ is parsed as a plain integer here.
                    int num4 = int.Parse(newJJ);
                    for (int j = 0; j < list.Count; j++)
                    {
                        // Pieces that already have the new spacing are skipped.
                        if (list[j].JbZj.jj1 != num4)
                        {
                            // When num3 is 0, every piece qualifies. Otherwise, without a G value
                            // a piece needs jj1 equal to num3, and with a G value it also needs
                            // zj1 equal to num2.
                            if (num3 == 0 || (num2 == 0 && num3 > 0 && list[j].JbZj.jj1 == num3) || (num2 > 0 && list[j].JbZj.zj1 == num2 && list[j].JbZj.jj1 == num3))
                            {
                                // If the stored count SL differs from what GetQuantity gives for
                                // the drawn span at the current spacing, the length is rebuilt
                                // from SL as (SL-1)*jj1 + 2*Qbj. For example, SL 5, jj1 200 and
                                // Qbj 50 give 900. That length, not the drawn span, is then
                                // divided at the new spacing.
                                int num5 = list[j].SL;
                                double num6 = (list[j].Bjfw_e - list[j].Bjfw_s).Length;
                                int quantity = Tools.GetQuantity(num6, list[j].JbZj.jj1, list[j].Qbj);
                                if (num5 != quantity)
                                {
                                    num6 = (double)((num5 - 1) * list[j].JbZj.jj1 + list[j].Qbj * 2);
                                }
                                list[j].SL = Tools.GetQuantity(num6, num4, list[j].Qbj);
                                // For labels longer than two characters, the "^digits" that
                                // directly follows a leading "(" is replaced by "(^" plus newJJ.
                                if (list[j].BZ.Length > 2)
                                {
                                    list[j].BZ = Regex.Replace(list[j].BZ, "(?<=^\\()\\^[0-9]+", "(^" + newJJ);
                                }
                                // jj1 is set before GetLine so the redraw uses the new spacing,
                                // along with the first line's colour.
                                list[j].JbZj.jj1 = num4;
                                list[j].GetLine(true, false, colorIndex);
                            }
                        }
                    }
                    // One commit covers every piece changed in this range.
                    transaction.Commit();
                }
                this.GaiJianJu_(newJJ, oldJJ);
            }
        }

        /// <summary>
        /// The right button queues ModifySLZJ and any other button queues ModifySLZJ_Block. The
        /// trailing space acts as Enter, and SendStringToExecute runs the command once the editor
        /// takes input, not inside this handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMouseUpSendCommand(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Tools.WorkingDocument.SendStringToExecute("ModifySLZJ ", false, false, false);
            }
            else
            {
                Tools.WorkingDocument.SendStringToExecute("ModifySLZJ_Block ", false, false, false);
            }
        }

        /// <summary>
        /// Sets a piece's Position from the point the user picks on it, either on a loose line or
        /// inside a component block. After an OK pick it queues "ydwz", which starts YDWZ because
        /// command names are not case-sensitive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("YDWZ1")]
        public void YDWZ1()
        {
            PromptEntityOptions promptEntityOptions = new PromptEntityOptions("选择移动后的图元");
            promptEntityOptions.SetRejectMessage("必须选择图元");
            // With exact matching, only Line and BlockReference objects can be picked; any other
            // pick shows the reject message.
            promptEntityOptions.AddAllowedClass(typeof(Line), true);
            promptEntityOptions.AddAllowedClass(typeof(BlockReference), true);
            PromptEntityResult entity = Tools.WorkingEditor.GetEntity(promptEntityOptions);
            if (entity.Status == PromptStatus.OK)
            {
                Tools.WorkingDocument.LockDocument();
                using (Transaction transaction = Tools.WorkingTransaction())
                {
                    ObjectId objectId = entity.ObjectId;
                    // ObjectId.GetObject opens the entity through the top transaction that was
                    // just started.
                    Entity entity2 = objectId.GetObject(OpenMode.ForWrite) as Entity;
                    ResultBuffer xdataForApplication = entity2.GetXDataForApplication(AutoDraw.AppName);
                    if (xdataForApplication != null)
                    {
                        short num = (short)xdataForApplication.AsArray()[1].Value;
                        Line line = entity2 as Line;
                        if (line != null)
                        {
                            if (num == EbBaoLuo.WQiang || num == EbBaoLuo.LDJYS || num == EbBaoLuo.LDJYJ || num == EbBaoLuo.FZJYQ)
                            {
                                SteelShape steelShape = new SteelShape(line, xdataForApplication.AsArray());
                                // Position is the distance from the start point to the pick minus
                                // half the length, truncated to an int. For a 2000-long line, a
                                // pick 1200 from the start gives 200 and a pick 800 from the start
                                // gives -200.
                                steelShape.Position = (int)((steelShape.StartPoint - entity.PickedPoint).Length - steelShape.Length / 2.0);
                                steelShape.GetLine(true, false, -1);
                                transaction.Commit();
                            }
                        }
                        // An entity cannot be both a Line and a BlockReference, so at most one of
                        // these two branches does any work.
                        BlockReference blockReference = entity2 as BlockReference;
                        if (blockReference != null)
                        {
                            if (num == EbBaoLuo.SPJY || num == EbBaoLuo.JCCT)
                            {
                                SidePlateFitting sidePlateFitting = null;
                                JC_ChengTai jc_ChengTai = null;
                                BlockReference blockReference2 = null;
                                if (num == 3)
                                {
                                    sidePlateFitting = new SidePlateFitting(blockReference, xdataForApplication.AsArray());
                                    blockReference2 = sidePlateFitting.InnerBlock;
                                }
                                else
                                {
                                    jc_ChengTai = new JC_ChengTai(blockReference, xdataForApplication.AsArray());
                                    blockReference2 = jc_ChengTai.BlockRef;
                                }
                                if (blockReference2 != null)
                                {
                                    BlockTable blockTable = BlockTools.WorkingBlockTable(transaction);
                                    BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[blockReference2.Name], OpenMode.ForRead) as BlockTableRecord;
                                    // In this command the pieces' endpoints are moved into drawing
                                    // coordinates by vector3d, where ModifySLZJ_Block moves the
                                    // pick the other way.
                                    Vector3d vector3d = blockReference2.Position - blockTableRecord.Origin;
                                    foreach (ObjectId id in blockTableRecord)
                                    {
                                        Entity entity3 = transaction.GetObject(id, OpenMode.ForWrite) as Entity;
                                        Line line2 = entity3 as Line;
                                        if (line2 != null)
                                        {
                                            ResultBuffer xdataForApplication2 = line2.GetXDataForApplication(AutoDraw.AppName);
                                            SteelShape steelShape2 = new SteelShape(line2, xdataForApplication2.AsArray());
                                            // A piece counts as hit when the 2D distance from the
                                            // pick to its moved segment is under 50 drawing units;
                                            // only the first hit is changed.
                                            if (Math.Abs(new LineSegment2d(Tools.ToPoint2d(steelShape2.StartPoint.Add(vector3d)), Tools.ToPoint2d(steelShape2.EndPoint.Add(vector3d))).GetDistanceTo(Tools.ToPoint2d(entity.PickedPoint))) < 50.0)
                                            {
                                                steelShape2.Position = (int)((steelShape2.StartPoint.Add(vector3d) - entity.PickedPoint).Length - steelShape2.Length / 2.0);
                                                steelShape2.GetLine(true, false, -1);
                                                if (num == 3)
                                                {
                                                    sidePlateFitting.UpdateBlock(transaction);
                                                }
                                                else
                                                {
                                                    jc_ChengTai.WriteXData(transaction);
                                                }
                                                transaction.Commit();
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // This string is queued after every OK pick, whether or not anything changed, so
                // each YDWZ1 run hands over to YDWZ.
                Tools.WorkingDocument.SendStringToExecute("ydwz ", false, false, false);
            }
        }

        /// <summary>
        /// Shifts the Position of selected lines by a fixed amount. The amount is asked for once,
        /// then selection repeats until the user escapes or selects nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("YDWZ")]
        public void YDWZ()
        {
            PromptIntegerOptions promptIntegerOptions = new PromptIntegerOptions("请输入X移动值(负数为反方向)");
            promptIntegerOptions.DefaultValue = 700;
            int value = Tools.WorkingEditor.GetInteger(promptIntegerOptions).Value;
            // Values above 2000 become 1500 and values below -2000 become -1500. For example, 2500
            // becomes 1500, while -1800 is kept.
            if (value > 2000)
            {
                value = 1500;
            }
            else
            {
                if (value < -2000)
                {
                    value = -1500;
                }
            }
            // Each selection round has its own transaction and commit, so earlier rounds stay
            // changed when the user leaves the loop.
            for (; ; )
            {
                SelectionFilter selectionFilter = new SelectionFilter(new TypedValue[]
                {
                    new TypedValue(1001, AutoDraw.AppName)
                });
                PromptSelectionOptions promptSelectionOptions = new PromptSelectionOptions();
                promptSelectionOptions.MessageForAdding = "选择要移动的图元，按ESC键退出，本次指令X值为" + value.ToString() + "\n";
                PromptSelectionResult selection = Tools.WorkingEditor.GetSelection(promptSelectionOptions, selectionFilter);
                if (selection.Status != PromptStatus.OK)
                {
                    break;
                }
                SelectionSet value2 = selection.Value;
                if (value2.Count == 0)
                {
                    break;
                }
                using (Transaction transaction = Tools.WorkingTransaction())
                {
                    for (int i = 0; i < value2.Count; i++)
                    {
                        DBObject @object = transaction.GetObject(value2[i].ObjectId, OpenMode.ForWrite);
                        ResultBuffer xdataForApplication = @object.GetXDataForApplication(AutoDraw.AppName);
                        Line line = @object as Line;
                        // Only Lines with xdata and one of the four type codes are moved; other
                        // selected objects are left as they are.
                        if (line != null && xdataForApplication != null)
                        {
                            short num = (short)xdataForApplication.AsArray()[1].Value;
                            if (num == EbBaoLuo.WQiang || num == EbBaoLuo.LDJYS || num == EbBaoLuo.LDJYJ || num == EbBaoLuo.FZJYQ)
                            {
                                SteelShape steelShape = new SteelShape(line, xdataForApplication.AsArray());
                                // Adding the amount to Position and calling GetLine redraws the
                                // piece at its new place with colour argument -1.
                                steelShape.Position += value;
                                steelShape.GetLine(true, false, -1);
                            }
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Clicking the button queues "ydwz", which runs YDWZ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandButtonClick(object sender, EventArgs e)
        {
            Tools.WorkingDocument.SendStringToExecute("ydwz ", false, false, false);
        }
    }
}
