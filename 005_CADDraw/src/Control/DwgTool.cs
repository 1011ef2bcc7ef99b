/*
 * This user control adds a set of AutoCAD commands and menu handlers that start them. Each menu
 * handler only queues a command name on the active document's command line. The commands work in
 * model space through transactions from Tools and commit their changes before returning. Some
 * commands divide a picked line with perpendicular ticks or draw evenly spaced lines between two
 * selected lines. Others replace arcs with chords, scale a selection about the centre of its
 * combined extents, or replace MText with one DBText per line of text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;
using CADDraw.Tool;
using Application1 = Autodesk.AutoCAD.ApplicationServices.Application;

namespace CADDraw.Control
{
    public partial class DwgTool : UserControl
    {
        /// <summary>
        /// Splits the segment picked through Tools.GetBJFW_point into dfs equal parts and draws a
        /// 1000-unit line perpendicular to it, centred on each inner division point. For example, a
        /// 1200-long segment with dfs = 4 gives len = 300, so three lines cross it at 300, 600 and
        /// 900.
        /// </summary>
        [CommandMethod("EJDFX")]
        public void EJDFX()
        {
            LineSegment2d line = Tools.GetBJFW_point("选择布局线:");
            // With dfs of 1 or less there are no inner points, so nothing is drawn. Segments
            // shorter than 100 units are also ignored.
            if (dfs > 1)
            {
                if (line.Length >= 100)
                {
                    double len = line.Length / dfs;
                    Vector2d dir = line.Direction;
                    // A quarter turn of the segment direction gives the tick direction; the ends
                    // at +500 and -500 centre each tick on the segment.
                    Vector2d dir2 = dir.RotateBy(Math.PI / 2);
                    using (Transaction trans = Tools.WorkingTransaction())
                    {
                        BlockTable acBlkTbl;
                        acBlkTbl = trans.GetObject(Tools.WorkingDatabase.BlockTableId, OpenMode.ForRead) as BlockTable;
                        BlockTableRecord acBlkTblRec;
                        acBlkTblRec = trans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                        // The loop starts at 1 and stops before dfs, so no tick is drawn on the
                        // segment's own endpoints.
                        for (int i = 1; i < dfs; i++)
                        {
                            Point2d pt = line.StartPoint + dir * len * i;
                            Line newLine = new Line(Tools.TransPoint2dTo3d(pt + dir2 * 500), Tools.TransPoint2dTo3d(pt + dir2 * -500));
                            acBlkTblRec.AppendEntity(newLine);
                            trans.AddNewlyCreatedDBObject(newLine, true);
                        }
                        trans.Commit();
                        // This is queued only after the commit, so the string runs once the new
                        // lines are in the database.
                        Tools.WorkingDocument.SendStringToExecute("_selectlast ", false, false, false);
                    }
                }
            }
        }


        /// <summary>
        /// Queues the EJ6KYHZK command, with a trailing space that ends the command name.
        /// </summary>
        private void MenuItem37_Click(object sender, EventArgs e)
        {
            Tools.WorkingDocument.SendStringToExecute("EJ6KYHZK ", false, false, false);
        }
        /// <summary>
        /// Draws evenly spaced lines that join two selected lines. The input is "margin-count",
        /// such as the default "125-40". A leading "/" makes the lines run across the gap between
        /// the start points and between the end points, instead of along the two selected lines.
        /// </summary>
        [CommandMethod("EJBDJZL")]
        public void EJBDJZL()
        {
            PromptStringOptions promptStrOp = new PromptStringOptions("请输入钙格尺寸，两侧距离-钙格数量:");
            promptStrOp.DefaultValue = "125-40";
            PromptResult pr = Tools.WorkingEditor.GetString(promptStrOp);
            if (pr.Status == PromptStatus.OK)
            {
                // Input that fails the pattern shows a message and starts the command again
                // through recursion, so the user is prompted until the input is valid or
                // cancelled.
                if (!Regex.IsMatch(pr.StringResult, @"^\/?\d+-\d+$"))
                {
                    Tools.BoBao("请输入钙格尺寸-钙格数量,例如125-40！");
                    EJBDJZL();
                    return;
                }
                string text = pr.StringResult;
                string str = "";
                // The regex has already confirmed that the text is not empty, so reading the first
                // character is within range.
                if (text[0] == '/')
                {
                    str = "/";
                    text = text.Substring(1);
                }
                string[] Sp = text.Split('-');
                if (Sp.Length == 2)
                {
                    SelectionFilter filter = new SelectionFilter(new TypedValue[] {
                       new TypedValue(-4, "<OR"),
                        new TypedValue(((int)DxfCode.Start), "LINE"),
                        new TypedValue(-4, "OR>") });
                    PromptSelectionResult selection = Tools.WorkingEditor.GetSelection(filter);

                    // Exactly two objects must be picked. A filter that only allows LINE means
                    // both are lines.
                    if (selection.Status == PromptStatus.OK && selection.Value.Count == 2)
                    {
                        // The document is locked while model space is changed, and the lock is
                        // held until the commit.
                        using (Application1.DocumentManager.MdiActiveDocument.LockDocument())
                        using (Transaction trans = Tools.WorkingTransaction())
                        {
                            int qj = int.Parse(Sp[0]);
                            int qg = int.Parse(Sp[1]);
                            List<LineSegment2d> lines = new List<LineSegment2d>();
                            SelectionSet ss = selection.Value;
                            for (int i = 0; i < ss.Count; i++)
                            {
                                Line line = ss[i].ObjectId.GetObject(OpenMode.ForRead) as Entity as Line;
                                if (line != null)
                                {
                                    Point2d Pt1 = Tools.TransPoint3dTo2d(line.StartPoint);
                                    Point2d Pt2 = Tools.TransPoint3dTo2d(line.EndPoint);
                                    if (lines.Count == 0)
                                    {
                                        lines.Add(new LineSegment2d(Pt1, Pt2));
                                    }
                                    else
                                    {
                                        // The second segment is oriented so its start is the
                                        // endpoint nearer the first segment's start. This keeps
                                        // the generated lines from crossing each other when the
                                        // two lines were drawn in opposite directions.
                                        if ((Pt1 - lines[0].StartPoint).Length < (Pt2 - lines[0].StartPoint).Length)
                                        {
                                            lines.Add(new LineSegment2d(Pt1, Pt2));
                                        }
                                        else
                                        {
                                            lines.Add(new LineSegment2d(Pt2, Pt1));
                                        }
                                    }
                                }
                            }
                            if (lines.Count == 2)
                            {
                                // In "/" mode the two rails become the segments joining the start
                                // points and joining the end points, so the spacing is measured
                                // across the gap instead.
                                if (str == "/")
                                {
                                    LineSegment2d L0 = new LineSegment2d(lines[0].StartPoint, lines[1].StartPoint);
                                    LineSegment2d L1 = new LineSegment2d(lines[0].EndPoint, lines[1].EndPoint);
                                    lines.Clear();
                                    lines.Add(L0);
                                    lines.Add(L1);
                                }
                                // qg lines leave qg-1 gaps, and the margin qj is removed from both
                                // ends of each rail. For example, 125-40 on 5000-long rails gives
                                // a step of (5000-250)/39 ≈ 121.8, with lines from 125 to 4875.
                                qg = qg - 1;
                                double d1 = (lines[0].Length - qj * 2) / qg;
                                double d2 = (lines[1].Length - qj * 2) / qg;
                                Vector2d v1 = lines[0].Direction;
                                Vector2d v2 = lines[1].Direction;
                                Point2d P1 = lines[0].StartPoint + v1 * qj;
                                Point2d P2 = lines[1].StartPoint + v2 * qj;
                                BlockTable acBlkTbl;
                                acBlkTbl = trans.GetObject(Tools.WorkingDatabase.BlockTableId, OpenMode.ForRead) as BlockTable;
                                BlockTableRecord acBlkTblRec;
                                acBlkTblRec = trans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                                // Each rail uses its own step, so rails of different lengths still
                                // meet the same number of lines. A count of 1 draws only the line
                                // at the margin, and a count of 0 draws none.
                                for (int i = 0; i < qg+1 ; i++)
                                {
                                    Line lin = new Line(Tools.TransPoint2dTo3d(P1), Tools.TransPoint2dTo3d(P2));
                                    acBlkTblRec.AppendEntity(lin);
                                    trans.AddNewlyCreatedDBObject(lin, true);
                                    P1 = P1 + v1 * d1;
                                    P2 = P2 + v2 * d2;
                                }
                                trans.Commit();

                                Tools.WorkingDocument.SendStringToExecute("_selectlast ", false, false, false);

                            }

                        }

                    }
                }
            }

        }

       
        /// <summary>
        /// Queues the LJXYTQ command.
        /// </summary>
        private void MenuItem40_Click(object sender, EventArgs e)
        {
            Tools.WorkingDocument.SendStringToExecute("LJXYTQ ", false, false, false);
        }
        /// <summary>
        /// Replaces each selected arc with straight lines that keep its colour index and layer. The
        /// arc is then erased.
        /// </summary>
        [CommandMethod("ArcToLine")]
        public void ArcToLine()
        {
            PromptSelectionOptions opts = new PromptSelectionOptions();
            opts.MessageForAdding = "\n选择要转换的圆弧:";

            PromptSelectionResult selRes = Tools.WorkingEditor.GetSelection(opts, new SelectionFilter(new TypedValue[] { new TypedValue(((int)DxfCode.Start), "ARC") }));

            switch (selRes.Status)
            {
                case PromptStatus.OK:
                    using (Transaction trans = Tools.WorkingTransaction())
                    {
                        for (int j = 0; j < selRes.Value.Count; j++)
                        {
                            Arc arc = selRes.Value[j].ObjectId.GetObject(OpenMode.ForWrite) as Arc;
                            List<Arc> arcs = new List<Arc>();
                            arcs.Add(arc);
                            // The list starts with the database arc itself. arcDivide may swap in
                            // new halved arcs, so each resulting chord runs between the endpoints
                            // of one piece.
                            arcDivide(ref arcs);
                            if (arcs.Count > 0)
                            {
                                int color = arc.ColorIndex;
                                string layer = arc.Layer;
                                foreach (Arc arc0 in arcs)
                                {
                                    Line line = new Line(arc0.StartPoint, arc0.EndPoint);
                                    // The chord is ordered left to right by X. Only when the start
                                    // X is not greater does a larger start Y turn it to run
                                    // upward. Because of the else-if, a chord that already runs
                                    // left to right is still reversed when its Y falls.
                                    if (arc0.StartPoint.X > arc0.EndPoint.X)
                                    {
                                        line.StartPoint = arc0.EndPoint;
                                        line.EndPoint = arc0.StartPoint;
                                    }
                                    else if (arc0.StartPoint.Y > arc0.EndPoint.Y)
                                    {
                                        line.StartPoint = arc0.EndPoint;
                                        line.EndPoint = arc0.StartPoint;
                                    }
                                    line.ColorIndex = color;
                                    Tools.AddEntity(trans, line, layer);
                                }

                                // The original arc is erased only after all its replacement chords
                                // have been added.
                                arc.Erase();

                            }
                        }
                        trans.Commit();
                    }
                    break;
            }
        }

        /// <summary>
        /// While the point given by Tools.MidArcPoint lies more than 50 units from the chord
        /// midpoint of the first arc, every arc in the list is split at its middle angle and the
        /// check runs again. Each pass doubles the count: 1, 2, 4, 8. All pieces have equal angles,
        /// so checking only the first arc is enough.
        /// </summary>
        private void arcDivide(ref List<Arc> arcs)
        {
            Point3d Pt1 = arcs[0].StartPoint;
            Point3d Pt2 = arcs[0].EndPoint;
            // tan(TotalAngle/4) is the standard bulge of an arc with that included angle, and it
            // is passed along with its endpoints.
            Point3d pt = Tools.MidArcPoint(Pt1, Pt2, Math.Tan(arcs[0].TotalAngle / 4));
            Point3d pt1 = Tools.MidPoint(Pt1, Pt2);
            if (pt.DistanceTo(pt1) > 50)
            {
                List<Arc> arcs1 = new List<Arc>();
                for (int i = 0; i < arcs.Count; i++)
                {
                    Arc arc0 = new Arc(arcs[i].Center, arcs[i].Radius, arcs[i].StartAngle, arcs[i].StartAngle + arcs[i].TotalAngle / 2);
                    Arc arc1 = new Arc(arcs[i].Center, arcs[i].Radius, arcs[i].StartAngle + arcs[i].TotalAngle / 2, arcs[i].EndAngle);
                    arcs1.Add(arc0);
                    arcs1.Add(arc1);
                    // The temporary arcs from an earlier pass are disposed. On the first pass the
                    // list holds the database arc, which must stay alive for its caller, so it is
                    // skipped.
                    if (arcs.Count > 1)
                    {
                        arcs[i].Dispose();
                    }
                }
                arcs.Clear();
                // Because arcs is a ref parameter, the caller's list variable now refers to the
                // new list of halves.
                arcs = arcs1;
                arcDivide(ref arcs);
            }

        }

        /// <summary>
        /// Queues the _LELEPROP command.
        /// </summary>
        private void 属性修改ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Tools.WorkingDocument.SendStringToExecute("_LELEPROP ", false, false, false);
        }

        /// <summary>
        /// Scales all picked entities by one factor about the centre of their combined geometric
        /// extents.
        /// </summary>
        [CommandMethod("ZhongXinShuoFang")]
        public static void ZhongXinShuoFang()
        {
            PromptSelectionResult result = Tools.WorkingEditor.GetSelection();
            if (result.Status != PromptStatus.OK)
            {
                return;
            }
            // The current ratio is shown in the prompt. A valid number replaces it, and
            // DefaultRatio is static, so the value carries over to the next run. Any status other
            // than OK or Cancel keeps the previous ratio.
            PromptDoubleResult ppp = Tools.WorkingEditor.GetDouble("比例大小<" + DefaultRatio.ToString() + ">");
            if (ppp.Status == PromptStatus.OK)
            {
                DefaultRatio = ppp.Value;
            }
            if (ppp.Status == PromptStatus.Cancel)
            {
                return;
            }
            Extents3d ext = new Extents3d();
            List<Entity> ents = new List<Entity>();
            using (Transaction transaction = Tools.WorkingTransaction())
            {
                foreach (SelectedObject item in result.Value)
                {
                    Entity entity = transaction.GetObject(item.ObjectId, OpenMode.ForWrite) as Entity;
                    if (entity != null)
                    {
                        // The first entity sets the starting extents, because the default
                        // Extents3d would otherwise be merged into the union.
                        if (ents.Count == 0)
                        {
                            ext = entity.GeometricExtents;
                        }
                        else
                        {
                            ext.AddExtents(entity.GeometricExtents);
                        }
                        ents.Add(entity);
                    }
                }
                // All entities use one matrix with a single base point, so they keep their layout
                // relative to each other after scaling.
                Matrix3d mtx = Matrix3d.Scaling(DefaultRatio, Tools.Centre(ext));
                foreach (Entity entity2 in ents)
                {
                    entity2.TransformBy(mtx);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Queues the ZhongXinShuoFang command.
        /// </summary>
        private void 中心缩放ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Tools.WorkingDocument.SendStringToExecute("ZhongXinShuoFang ", false, false, false);
        }
        //多行文本生成独立单行文本
        [CommandMethod("MTEXT_TEXT")]
        public static void MTEXT_TEXT()
        {
            // 创建SelectionFilter对象，构建过滤字串
            SelectionFilter filt =
            new SelectionFilter(new TypedValue[] {
                        new TypedValue(((int)DxfCode.Start), "MTEXT")  });
            // 通过SelectionFilter对象获取用户选择的集合
            PromptSelectionResult acSSPrompt = Tools.WorkingEditor.GetSelection(filt);
            // 检查PromptStatus.OK, 如果的是OK, 用户成功地选择对象
            if (acSSPrompt.Status != PromptStatus.OK)
            {
                return;
            }
            Document doc = Tools.WorkingDocument;
            Database db = doc.Database;
            // 开始事物内定义的Using模块
            using (doc.LockDocument())
            using (Transaction acTrans = Tools.WorkingTransaction())
            {
                // 打开块表格记录 - 以写的模式
                BlockTable acBlkTbl;
                acBlkTbl = acTrans.GetObject(db.BlockTableId,
                OpenMode.ForRead) as BlockTable;
                BlockTableRecord acBlkTblRec;
                acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                OpenMode.ForWrite) as BlockTableRecord;
                // 迭代器确认用户选择的所有对象
                foreach (SelectedObject acSSObj in acSSPrompt.Value)
                {
                    // Each MText is opened for read. MTtoT upgrades it to write just before
                    // erasing it.
                    MText Eobj = acTrans.GetObject(acSSObj.ObjectId, OpenMode.ForRead, false) as MText;
                    MTtoT(acTrans, acBlkTblRec, Eobj);
                }
                // 保存新对象到数据库
                acTrans.Commit();
            }
        }

        /// <summary>
        /// Writes one DBText to the given block table record for each non-empty line of the MText.
        /// Position, height, style, layer, colour and rotation come from the MText, and the MText
        /// is erased at the end. The caller's transaction owns all new and erased objects, and the
        /// caller commits.
        /// </summary>
        public static void MTtoT(Transaction acTrans, BlockTableRecord acBlkTblRec, MText Eobj)
        {
            // "$$" is turned into "|" before the split, so it comes out in the new text as a
            // vertical bar.
            string[] wzArr = Eobj.Text.Replace("$$", "|").Split(new char[] { '\n' });
            Point3d txtStart = Eobj.Location;
            double pl = Eobj.TextHeight;    //行间距 Z文字高度 + (W画张度 - Z文字高度 * wzArr.Length)) / (wzArr.Length - 1)
            if (wzArr.Length > 1)
            {
                // The spare height is shared between the gaps. For example, a text height of 3.5,
                // three lines and an ActualHeight of 15.5 give a pitch of 3.5 + (15.5 - 10.5)/2 =
                // 6.
                pl = pl + (Eobj.ActualHeight - wzArr.Length * Eobj.TextHeight) / (wzArr.Length - 1);
            }
            int x1 = 0;
            int y1 = 0;
            // x1 becomes TextHorizontalMode Left, Center or Right (0, 1, 2). y1 becomes
            // TextVerticalMode Base, Bottom or Middle (0, 1, 2). Top attachments keep y1 = 0, so
            // they map to Base.
            switch (Eobj.Attachment)
            {
                case AttachmentPoint.TopCenter:
                    x1 = 1;
                    break;
                case AttachmentPoint.TopRight:
                    x1 = 2;
                    break;
                case AttachmentPoint.MiddleLeft:
                    y1 = 2;
                    break;
                case AttachmentPoint.MiddleCenter:
                    x1 = 1;
                    y1 = 2;
                    break;
                case AttachmentPoint.MiddleRight:
                    x1 = 2;
                    y1 = 2;
                    break;
                case AttachmentPoint.BottomLeft:
                    y1 = 1;
                    break;
                case AttachmentPoint.BottomCenter:
                    x1 = 1;
                    y1 = 1;
                    break;
                case AttachmentPoint.BottomRight:
                    x1 = 2;
                    y1 = 1;
                    break;
                case AttachmentPoint.BottomMid:
                    x1 = 1;
                    y1 = 1;
                    break;
                default:
                    break;
            }

            Vector3d ve1 = new Vector3d(Math.Cos(Eobj.Rotation), Math.Sin(Eobj.Rotation), 0);
            // ve is the text direction turned a further 270°, which points down the page relative
            // to the text, so later lines step along it.
            Vector3d ve = ve1.RotateBy(Math.PI * 3 / 2, Vector3d.ZAxis);

            // For left-aligned text with more than one line, the start moves down one text height,
            // so the first line does not sit on the MText's insertion point.
            if (x1 == 0 && wzArr.Length > 1)
            {
                txtStart = txtStart + ve * Eobj.TextHeight;
            }
            for (int i = 0; i <= wzArr.Length - 1; i++)
            {
                // Formatting codes that start with a backslash and end with a semicolon are
                // removed, such as height and alignment codes. The result is trimmed.
                wzArr[i] = new Regex(@"(\\{1}\\H{1}.*?;{1})|(\\{1}\\A.*?;{1})|(\\.*?;)").Replace(wzArr[i], "").Trim();

                // Empty lines produce no DBText, but i still advances, so the lines below keep
                // their spacing.
                if (wzArr[i] != "")
                {
                    DBText lt1 = new DBText();
                    lt1.SetDatabaseDefaults(); // 设置数据库的默认信息
                    lt1.Position = txtStart + ve * pl * i;
                    lt1.Height = Eobj.TextHeight;
                    lt1.WidthFactor = 0.8;
                    ReplaceSteelBarSymbol(ref wzArr[i]);
                    lt1.TextString = wzArr[i];
                    lt1.TextStyleId = Eobj.TextStyleId;
                    lt1.Layer = Eobj.Layer;
                    lt1.Color = Eobj.Color;
                    lt1.Rotation = Eobj.Rotation;
                    // When the alignment is not Left/Base, the text is placed by AlignmentPoint,
                    // so it is set to the computed position. Otherwise the text would not appear
                    // where Position puts it.
                    if (x1 > 0 | y1 > 0)
                    {
                        lt1.HorizontalMode = (TextHorizontalMode)x1;
                        lt1.VerticalMode = (TextVerticalMode)y1;
                        lt1.AlignmentPoint = lt1.Position;
                    }
                    acBlkTblRec.AppendEntity(lt1);// 把新创建的文字添加到模型空间中
                    acTrans.AddNewlyCreatedDBObject(lt1, true);// 向statement添加新创建的对象
                }
            }
            // The MText was opened for read, so it is upgraded to write before it is erased.
            Eobj.UpgradeOpen(); // 设置文字到写入状态
            Eobj.Erase(true); // 设置数据是否删除
        }

        /// <summary>
        /// Queues the MTEXT_TEXT command.
        /// </summary>
        private void MenuItem57_Click(object sender, EventArgs e)
        {
            Tools.WorkingDocument.SendStringToExecute("MTEXT_TEXT ", false, false, false);
        }
    }
}
