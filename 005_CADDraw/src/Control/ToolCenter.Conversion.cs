/*
 * Holds the AutoCAD commands and toolbar handlers of the ToolCenter control that rework drawn
 * rebar and select entities by color. EJFJ and GaiBJFW read the application's XData from selected
 * entities and use its second value as a FormType flag to decide which shape class rebuilds them.
 * EJFJ replaces each matched entity with newly built entities on the same layer; GaiBJFW
 * recalculates quantities from a picked boundary segment. XzanTYSClick gathers colors and layers
 * from reference entities and reselects every matching entity. Each command opens one transaction,
 * commits it at the end, disposes it in a finally block, and releases any document lock after
 * that.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CADDraw.Attributes;
using CADDraw.DrawRule;
using CADDraw.Forms;
using CADDraw.MoBan;
using CADDraw.Shape;
using CADDraw.Tool;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Transaction = Autodesk.AutoCAD.DatabaseServices.Transaction;

namespace CADDraw.Control
{
    /// <summary>
    /// 工具栏界面
    /// </summary>
    public partial class ToolCenter : UserControl
    {

        #region 钢筋转化类型
        /// <summary>
        /// 钢筋转化类型
        /// </summary>
        [CommandMethod("EJFJ")]
        public void EJFJ()
        {
            string message = "钢筋转化类型";
            Tools.BoBao(message);
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = message + "\n请选择图纸钢筋";
            // The filter limits the pick to entities carrying XData registered under
            // AutoDraw.AppName, so every selected object should have the flag read below.
            PromptSelectionResult psr = Tools.WorkingEditor.GetSelection(pso, new SelectionFilter(new TypedValue[]
            {
                new TypedValue((int) DxfCode.ExtendedDataRegAppName, AutoDraw.AppName),
            }));
            if (psr.Status == PromptStatus.OK)
            {
                // The lock is held for the whole transaction and is released in the finally block
                // after the transaction is disposed.
                IDisposable docLock = Tools.WorkingDocument.LockDocument();
                Transaction trans = Tools.WorkingTransaction();
                try
                {
                    SelectionSet ss = psr.Value;
                    for (int i = 0; i < ss.Count; i++)
                    {
                        // A new collection for each selected object keeps one object's replacement
                        // entities from being added again for the next object.
                        DBObjectCollection dbs = new DBObjectCollection();
                        // Opened for write because a converted object is erased at the end of this
                        // iteration.
                        DBObject obj = trans.GetObject(ss[i].ObjectId, OpenMode.ForWrite);
                        // A failure on one object only writes its message to the command line and
                        // the loop goes on; changes already made in the transaction are still
                        // committed at the end.
                        try
                        {
                            if (obj.XData != null)
                            {
                                //得到附加数据
                                TypedValue[] values = obj.GetXDataForApplication(AutoDraw.AppName).AsArray();
                                if (values != null)
                                {
                                    bool exist = false;
                                    // Value 0 of an application's XData is the registered app
                                    // name, so index 1 holds the short that is cast to FormType.
                                    FormType shapeFlag = (FormType)(short)values[1].Value;
                                    #region 线类型钢筋
                                    if (obj is Line)
                                    {
                                        // These four flags all go through SteelShape.GetLine; the
                                        // other Line flags each have their own builder below.
                                        if (shapeFlag == FormType.WG || shapeFlag == FormType.DUO || shapeFlag == FormType.PuTong || shapeFlag == FormType.WG_HW)
                                        {
                                            new SteelShape(obj as Line, values).GetLine(dbs);
                                            exist = true;
                                        }
                                        else if (obj is Line && shapeFlag == FormType.Q_LiJin)
                                        {
                                            new Q_LiJin(obj as Line, values).GLJin(dbs);
                                            exist = true;
                                        }
                                        else if (obj is Line && shapeFlag == FormType.GuJin)
                                        {
                                            new GuJin(obj as Line, values).DrawAutoCAD(dbs);
                                            exist = true;
                                        }

                                    }
                                    #endregion
                                    #region 多段线类型钢筋
                                    else if (obj is Polyline)
                                    {
                                        // Every flag in this outer test matches one of the inner
                                        // branches, so exist becomes true for each of them.
                                        if (shapeFlag == FormType.WG || shapeFlag == FormType.LaGou ||
                                            shapeFlag == FormType.MuBan_XuHaoAuto || shapeFlag == FormType.MuBan_XuHaoYin)
                                        {
                                            if (shapeFlag == FormType.WG)
                                            {
                                                //钢筋
                                                new PolyLineShape(obj as Polyline, values).CreateEnt(dbs);
                                            }
                                            else if (shapeFlag == FormType.LaGou)
                                            {
                                                //拉沟
                                                new LaGou(obj as Polyline, values).Lg(dbs);
                                            }
                                            else if (shapeFlag == FormType.MuBan_XuHaoAuto || shapeFlag == FormType.MuBan_XuHaoYin)
                                            {
                                                //模板
                                                new MuBanPolyline(obj as Polyline, values).XuHao(dbs);
                                            }
                                            exist = true;
                                        }
                                    }
                                    #endregion
                                    #region 文字类型
                                    // An entity has only one runtime type, so at most one of the
                                    // Line, Polyline, DBText and BlockReference branches runs even
                                    // though these tests are not chained with else.
                                    if (obj is DBText)
                                    {
                                        DBText dbt = obj as DBText;
                                        if (shapeFlag == FormType.WZ || shapeFlag == FormType.WZ_Three)
                                        {
                                            DrawRuleText.DrawText(dbt, null, dbs);
                                            exist = true;
                                        }
                                    }
                                    #endregion
                                    #region 块类型
                                    if (obj is BlockReference)
                                    {
                                        BlockReference br = obj as BlockReference;
                                        // Template blocks are turned into loose lines and texts by
                                        // SCMB instead of by a shape class.
                                        if (shapeFlag == FormType.MuBan || shapeFlag == FormType.MuBan_XuHaoBlk)
                                        {
                                            SCMB(trans, br, dbs);
                                            exist = true;
                                        }
                                    }
                                    #endregion
                                    // When no branch matched the flag, the object is left as it is
                                    // and is not erased.
                                    if (exist)
                                    {
                                        //将线转换到图层中
                                        foreach (Entity e in dbs)
                                        {
                                            // With IsChangeColor set to 否, the new entities take
                                            // the original's color index; otherwise they keep the
                                            // color the builder gave them.
                                            if (Attributes.EMenu.Current.IsChangeColor == IsChangeColor.否)
                                            {
                                                e.ColorIndex = (obj as Entity).ColorIndex;
                                            }
                                            // New entities go on the layer of the object they
                                            // replace.
                                            Tools.AddEntity(trans, e, (obj as Entity).Layer);
                                        }
                                        //删除原始钢筋
                                        obj.Erase();
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Tools.WorkingEditor.WriteMessage(e.Message);
                        }
                    }
                    // One commit covers every object in the selection, including objects whose
                    // conversion failed partway.
                    trans.Commit();
                }
                finally
                {
                    //最终释放非托管资源
                    if (trans != null)
                    {
                        trans.Dispose();
                    }
                    docLock.Dispose();
                }
                // Queued only after the transaction and lock are released; the trailing space ends
                // the command string the way Enter does.
                Tools.WorkingDocument.SendStringToExecute("EssentialFunction ", false, false, false);
            }
        }

        /// <summary>
        /// Copies each Line and each non-attribute DBText in the reference's block definition into
        /// new entities, moves them by the reference's insertion point, and adds them to dbs. Only
        /// that translation is applied: a definition line from (0,0) to (10,0), referenced at
        /// (100,50), becomes a line from (100,50) to (110,50). When the definition is used by a
        /// single reference, the copied originals are erased from it.
        /// </summary>
        internal void SCMB(Transaction trans, BlockReference br, DBObjectCollection dbs)
        {
            if (br != null)
            {
                Point3d pt = br.Position;
                BlockTable bt = BlockTools.WorkingBlockTable(trans);
                // The definition is looked up by the reference's block name and opened for write
                // so its entities can be erased.
                BlockTableRecord btr = trans.GetObject(bt[br.Name], OpenMode.ForWrite) as BlockTableRecord;
                // The call counts direct references to the definition; more than one means other
                // inserts still draw from this definition.
                bool shared = btr.GetBlockReferenceIds(true, false).Count > 1;
                foreach (ObjectId id in btr)
                {
                    Entity entity = trans.GetObject(id, OpenMode.ForWrite) as Entity;
                    if (entity is Line)
                    {
                        //取消线的关联
                        Line l = entity as Line;
                        // Erasing from the block table record changes the shared definition, so it
                        // is done only when no other reference uses the same block name.
                        if (!shared) l.Erase(true);
                        Line line = new Line(l.StartPoint, l.EndPoint);
                        // Carrying the XData over keeps the application's flags on the freed line,
                        // so the line can still be found by XData-filtered selections.
                        line.XData = l.XData;
                        l.Dispose();
                        line.TransformBy(Matrix3d.Displacement(pt.GetAsVector()));
                        dbs.Add(line);
                    }
                    else if (entity is DBText)
                    {
                        DBText text = entity as DBText;
                        // AttributeDefinition derives from DBText, so this test keeps attribute
                        // definitions from being copied as plain text.
                        if (!(entity is AttributeDefinition))
                        {
                            DBText txt = new DBText();
                            txt.TextString = text.TextString;
                            txt.Height = text.Height;
                            txt.Position = text.Position;
                            txt.Rotation = text.Rotation;
                            txt.ColorIndex = text.ColorIndex;
                            txt.VerticalMode = text.VerticalMode;
                            txt.HorizontalMode = text.HorizontalMode;
                            txt.AlignmentPoint = text.AlignmentPoint;
                            // The copy gets the text style returned by
                            // TextStyleTools.AddTextStyle, built from the current font settings in
                            // EMenu.Current.ZG, instead of the definition text's style.
                            txt.TextStyleId = TextStyleTools.AddTextStyle(Tools.WorkingDatabase, "PELNOLIAShapeEngine", EMenu.Current.ZG.FileName + ".shx", EMenu.Current.ZG.BigFontFileName + ".shx");
                            //取消字的关联
                            if (!shared) text.Erase(true);
                            text.Dispose();
                            txt.TransformBy(Matrix3d.Displacement(pt.GetAsVector()));
                            dbs.Add(txt);
                        }
                    }
                }
            }
        }
        #endregion

        #region 执行命令
        /// <summary>
        /// 执行命令点击事件
        /// </summary>
        private void ExecuteCommandClick(object sender, EventArgs e)
        {
            // Sends an empty string to the document's command line, so no command is named.
            Tools.WorkingDocument.SendStringToExecute("", false, false, false);
        }
        #endregion

        #region 边界钢筋下料
        /// <summary>
        /// 边界钢筋下料点击事件
        /// </summary>
        [CommandMethod("GaiBJFW")]
        public void GaiBJFW()
        {
            string message = "边界钢筋下料";
            Tools.BoBao(message);
            PromptSelectionOptions pso = new PromptSelectionOptions();
            // SingleOnly ends the prompt after one selection operation, though a window pick in
            // that operation can still return several entities.
            pso.SingleOnly = true;
            pso.MessageForAdding = message;
            PromptSelectionResult psr = Tools.WorkingEditor.GetSelection(pso, Tools.SelFilter());
            if (psr.Status != PromptStatus.OK) return;

            Transaction trans = Tools.WorkingTransaction();
            try
            {
                // The two picked points form the boundary segment whose length drives the quantity
                // below.
                LineSegment2d bjfw = Tools.GetBJFW_point("\n选择边界范围起点", "\n选择边界范围终点");
                // A segment shorter than 100 returns inside the try: the finally block disposes
                // the transaction without a commit, and EssentialFunction is not queued.
                if (bjfw.Length >= 100)
                {
                    #region 重新下料
                    //还原特殊钢筋拉沟
                    for (int i = 0; i < psr.Value.Count; i++)
                    {
                        DBObject obj = trans.GetObject(psr.Value[i].ObjectId, OpenMode.ForWrite);

                        //得到附加数据
                        TypedValue[] values = obj.GetXDataForApplication(AutoDraw.AppName).AsArray();
                        if (values != null)
                        {
                            FormType shapeFlag = (FormType)(short)values[1].Value;
                            if (obj as Line != null)
                            {
                                // Unlike EJFJ, GuJin lines are rebuilt here as SteelShape together
                                // with the ordinary rebar flags.
                                if (shapeFlag == FormType.WG || shapeFlag == FormType.GuJin || shapeFlag == FormType.DUO || shapeFlag == FormType.PuTong || shapeFlag == FormType.WG_HW)
                                {
                                    SteelShape steel = new SteelShape(obj as Line, values);
                                    // Only rebar whose jj1 value is greater than 49 is
                                    // recalculated; others only show a message box and stay
                                    // unchanged.
                                    if (steel.JbZj.jj1 > 49)
                                    {
                                        steel.SetBjfw(bjfw.StartPoint.Xy2Xyz(), bjfw.EndPoint.Xy2Xyz());
                                        // The new quantity comes from the boundary length, the jj1
                                        // value and the current QBJ setting.
                                        steel.SL = Tools.GetQuantity((steel.Bjfw_s - steel.Bjfw_e).Length, steel.JbZj.jj1, EMenu.Current.QBJ);
                                        int count = (obj as Entity).ColorIndex % 7;
                                        // Maps ColorIndex % 7 to a value from 1 to 6: 4 becomes 6,
                                        // other results up to 5 go up by one, and 6 becomes 1. For
                                        // example, ColorIndex 1 gives 2, ColorIndex 4 gives 6, and
                                        // ColorIndex 7 gives 0 and then 1.
                                        count = count <= 5 ? (count == 4 ? (count += 2) : ++count) : (count -= 5);
                                        steel.GetLine(true, false, count);
                                    }
                                    else
                                    {
                                        MessageBox.Show("修改边界范围不能修改直径小于等于49的钢筋");
                                    }
                                }
                            }
                            else if (obj as Polyline != null)
                            {
                                if (shapeFlag == FormType.WG)
                                {
                                    PolyLineShape polyline = new PolyLineShape(obj as Polyline, values);
                                    if (polyline.JbZj.jj1 > 49)
                                    {
                                        // Polylines take the boundary points through their
                                        // properties directly, where SteelShape uses SetBjfw.
                                        polyline.Bjfw_s = bjfw.StartPoint.Xy2Xyz();
                                        polyline.Bjfw_e = bjfw.EndPoint.Xy2Xyz();
                                        polyline.SL = Tools.GetQuantity((polyline.Bjfw_s - polyline.Bjfw_e).Length, polyline.JbZj.jj1, EMenu.Current.QBJ);
                                        // Unlike the line branch, no color value is passed when
                                        // the polyline is rebuilt.
                                        polyline.getEntity(true, false);
                                    }
                                    else
                                    {
                                        MessageBox.Show("修改边界范围钢筋最小直径要大于49mm");
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    return;
                }
                trans.Commit();
            }
            finally
            {
                //最终释放非托管资源
                if (trans != null)
                {
                    trans.Dispose();
                }
            }
            Tools.WorkingDocument.SendStringToExecute("EssentialFunction ", false, false, false);
        }
        #endregion

        #region 信息
        /// <summary>
        /// 信息
        /// </summary>
        private void InfoClick(object sender, EventArgs e)
        {
            new InfoForm($"{AutoDraw.AppVersion}").Show();
        }
        #endregion

        #region 划选同颜色
        /// <summary>
        /// 划选同颜色
        /// </summary>
        private void XzanTYSClick(object sender, EventArgs e)
        {
            const int WM_SETFOCUS = 0x0007;
            // Gives the drawing window focus so that the selection prompt started from the toolbar
            // takes input there.
            Tools.SendMessage(Tools.WorkingDocument.Window.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            PromptSelectionOptions pso = new PromptSelectionOptions();
            string message = "选择基准图元";
            Tools.BoBao(message);
            pso.MessageForAdding = message;
            PromptSelectionResult psr = Tools.WorkingEditor.GetSelection(pso);
            if (psr.Status != PromptStatus.OK) return;
            IDisposable docLock = Tools.WorkingDocument.LockDocument();
            List<int> colors = new List<int>();
            List<string> layerNames = new List<string>();
            Transaction trans = Tools.WorkingTransaction();
            try
            {
                for (int i = 0; i < psr.Value.Count; i++)
                {
                    Entity ent = trans.GetObject(psr.Value[i].ObjectId, OpenMode.ForRead) as Entity;
                    //先获取颜色，如果获取到ByLayer，则定位图层颜色
                    int color = ent.ColorIndex;
                    // For a ByLayer entity, the layer's color replaces 256, and every layer with
                    // that color or with index 256 is added to layerNames.
                    if (color == 256)//ByLayer
                    {
                        LayerTable lt = (LayerTable)Tools.WorkingDatabase.LayerTableId.GetObject(OpenMode.ForRead);
                        // A missing layer ends the handler; the finally block disposes the
                        // uncommitted transaction and releases the lock.
                        if (!lt.Has(ent.Layer)) return;
                        ObjectId ltrId = lt[ent.Layer];
                        LayerTableRecord ltr = trans.GetObject(ltrId, OpenMode.ForWrite) as LayerTableRecord;
                        color = ltr.Color.ColorIndex;
                        layerNames.Add(ltr.Name);
                        foreach (ObjectId id in lt)
                        {
                            LayerTableRecord ltry = trans.GetObject(id, OpenMode.ForWrite) as LayerTableRecord;
                            if (ltry.Color.ColorIndex == color || ltry.Color.ColorIndex == 256)
                            {
                                if (!layerNames.Contains(ltry.Name))
                                {
                                    layerNames.Add(ltry.Name);
                                }
                            }
                        }
                        // The resolved layer color is not added to colors, so colors holds only
                        // explicit color indices taken from the entities.
                        continue;
                    }
                    // The Contains check keeps the filter free of duplicate color entries when
                    // several reference entities share a color.
                    if (!colors.Contains(color))
                        colors.Add(color);
                }
                if (colors.Count > 0 || layerNames.Count > 0)
                {
                    List<TypedValue> filters = new List<TypedValue>();
                    // The "<OR" and "OR>" markers wrap the color and layer tests, so an entity
                    // matching any one of them passes the filter.
                    filters.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
                    for (int i = 0; i < colors.Count; i++)
                    {
                        filters.Add(new TypedValue((int)DxfCode.Color, colors[i]));
                    }
                    for (int i = 0; i < layerNames.Count; i++)
                    {
                        filters.Add(new TypedValue((int)DxfCode.LayerName, layerNames[i]));
                    }

                    filters.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
                    message = "\n修整颜色后点击回车选择与修整后图元相同颜色的所有图元";
                    Tools.BoBao(message);
                    pso.MessageForAdding = message;
                    PromptSelectionResult psrw = Tools.WorkingEditor.GetSelection(pso, new SelectionFilter(
                        filters.ToArray()
                        ));
                    if (psrw.Status != PromptStatus.OK) return;
                    List<ObjectId> listColor = new List<ObjectId>();
                    for (int i = 0; i < psrw.Value.Count; i++)
                    {
                        Entity entTemp = trans.GetObject(psrw.Value[i].ObjectId, OpenMode.ForRead) as Entity;
                        // Entities that passed the filter are kept only if they are ByLayer or
                        // have one of the collected explicit colors. For example, with colors {1}
                        // and layer L matched, a color-3 entity on L is dropped, and a ByLayer
                        // entity on L is kept.
                        if (entTemp.ColorIndex == 256 || (entTemp.ColorIndex != 256 && colors.Contains(entTemp.ColorIndex)))
                        {
                            listColor.Add(psrw.Value[i].ObjectId);
                        }
                    }
                    // The kept entities become the editor's implied (pickfirst) selection, ready
                    // for the next command.
                    Tools.WorkingEditor.SetImpliedSelection(listColor.ToArray());
                    // The commit is reached only when a color or layer was collected; otherwise
                    // the transaction is disposed without one.
                    trans.Commit();
                }
            }
            finally
            {
                //最终释放非托管资源
                if (trans != null)
                {
                    trans.Dispose();
                }
                docLock.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Disposes the components container only when disposing is true and the container exists,
        /// then lets the base UserControl release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
