/*
 * Merges, extends and adds joints to the steel lines and blocks of a drawing through AutoCAD
 * command methods on the partial ToolCenter control. Each command prompts through
 * Tools.WorkingEditor, opens objects in a transaction from Tools.WorkingTransaction, and reads the
 * entity type from the second XData value. Lines are wrapped in SteelShape, which recomputes
 * joints through Jietou.ComputeJt and redraws through GetLine(true). SPJYS hands its length to
 * set, which calls ExtendLineEnd once per picked object. ExtendLineEnd and ComputeJTCD both fill
 * the shared EMenu.Current.yccds list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Shape;
using System.Text.RegularExpressions;
using CADDraw.Tool;
using CADDraw.Attributes;

namespace CADDraw.Control
{
    public partial class ToolCenter : UserControl
    {
        /// <summary>
        /// Joins two selected steel lines. The second line accepted is stretched onto the first,
        /// and the first is then erased or shortened by the second's SL.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("JoinSteel")]
        public void JoinSteel()
        {
            #region 合并钢筋线
            string Message = "选择两个要合并的工程字符线";
            Tools.BoBao(Message);
            PromptSelectionOptions Opt = new PromptSelectionOptions();
            Opt.MessageForAdding = Message;
            // Tools.SelFilter() limits what can be picked; any outcome other than OK, or a count
            // other than two, ends the command with nothing changed.
            PromptSelectionResult SelectRes = Tools.WorkingEditor.GetSelection(Opt, Tools.SelFilter());
            if (SelectRes.Status != PromptStatus.OK)
            {
                return;
            }
            if (SelectRes.Value.Count != 2)
            {
                return;
            }
            using (Transaction trans = Tools.WorkingTransaction())
            {
                List<Line> lines = new List<Line>();
                List<SteelShape> ss = new List<SteelShape>();

                for (int i = 0; i < SelectRes.Value.Count; i++)
                {
                    Line line = SelectRes.Value[i].ObjectId.GetObject(OpenMode.ForWrite) as Line;
                    // Only the four listed types become SteelShape objects; other types are
                    // skipped, so ss can hold fewer than two entries.
                    switch (line.XData.AsArray()[1].Value as short?)
                    {
                        case EbBaoLuo.WQiang:
                        case EbBaoLuo.LDJYS:
                        case EbBaoLuo.LDJYJ:
                        case EbBaoLuo.FZJYQ:
                            lines.Add(new Line(line.StartPoint, line.EndPoint));
                            SteelShape s1 = new SteelShape(line, line.XData.AsArray());
                            if (ss.Count > 0)
                            {
                                // The first shape is always kept. The second is kept only if its
                                // normal is within 0.1 radian of the first's, either way round,
                                // JbZj is equal, SL is no larger and SL1 matches.
                                if ((s1.Normal.GetAngleTo(ss[0].Normal) < 0.1
                                    || s1.Normal.GetAngleTo(-ss[0].Normal) < 0.1) && 
                                    s1.JbZj.Equal(ss[0].JbZj)
                                    && s1.SL <= ss[0].SL && s1.SL1 == ss[0].SL1)
                                {
                                    ss.Add(s1);

                                }
                            }
                            else
                            {
                                ss.Add(s1);

                            }
                            break;
                    }
                }
                // With fewer than two shapes nothing is committed, and disposing the transaction
                // drops any change.
                if (ss.Count == 2)
                {
                    // arr records which pair of endpoints lies farthest apart: 1 is ss[1].B1 to
                    // ss[0].Start, 2 is Start to Start, 3 is B1 to B1, 4 is ss[1].Start to
                    // ss[0].B1. Example: ss[0] B1 (1000,0) and Start (0,0), ss[1] B1 (2000,0) and
                    // Start (1200,0) give distances 2000, 1000, 200 and 1200, so arr is 1. A tie
                    // for the largest leaves arr at 0.
                    int arr = 0;
                    double[] dis = new double[4];
                    dis[0] = (ss[1].B1 - ss[0].Start).Length;
                    dis[1] = (ss[1].B1 - ss[0].B1).Length;
                    dis[2] = (ss[1].Start - ss[0].B1).Length;
                    dis[3] = (ss[1].Start - ss[0].Start).Length;
                    if (dis[0] > dis[1] && dis[0] > dis[2] && dis[0] > dis[3])
                    {
                        arr = 1;
                    }
                    else if (dis[3] > dis[0] && dis[3] > dis[1] && dis[3] > dis[2])
                    {
                        arr = 2;
                    }
                    else if (dis[1] > dis[0] && dis[1] > dis[2] && dis[1] > dis[3])
                    {
                        arr = 3;
                    }
                    else if (dis[2] > dis[0] && dis[2] > dis[1] && dis[2] > dis[3])
                    {
                        arr = 4;
                    }
                    Point2d pv1;
                    // For arr 3 or 4 the far end of ss[0] is B1; otherwise it is Start. That end
                    // is projected onto the segment of ss[1].
                    if (arr >= 3)
                        pv1 = Tools.Point3dTo2d(ss[0].B1);
                    else
                        pv1 = Tools.Point3dTo2d(ss[0].Start);
                    Point2d p1 = Tools.ProjectToSegment(pv1, new LineSegment2d(Tools.Point3dTo2d(ss[1].B1), Tools.Point3dTo2d(ss[1].Start)));
                    // The end of ss[1] that moves is the one not in the farthest pair. Its AssLine
                    // end is moved with it so the two stay in step. An arr of 0 takes the else
                    // branch.
                    if (arr==1 || arr == 3)
                    {
                        ss[1].Start = Tools.Point2dTo3d(p1);
                        ss[1].AssLine.EndPoint = ss[1].Start;
                    }
                    else
                    {
                        ss[1].B1 = Tools.Point2dTo3d(p1);
                        ss[1].AssLine.StartPoint = ss[1].B1;
                    }
                    // Joint data comes from the matching end of ss[0]: Ywz and RDbJT when the pair
                    // uses ss[0].Start, Zwz and LDbJT when it uses ss[0].B1. The last argument is
                    // true when the pair uses ss[1].Start.
                    if (arr == 1)
                    {
                        ss[1].SetJieTou(ss[0].Ywz, ss[0].RDbJT, false);
                    }
                    else if (arr == 3)
                    {
                        ss[1].SetJieTou(ss[0].Zwz, ss[0].LDbJT, false);
                    }
                    else if (arr == 2)
                    {
                        ss[1].SetJieTou(ss[0].Ywz, ss[0].RDbJT, true);
                    }
                    else if (arr == 4)
                    {
                        ss[1].SetJieTou(ss[0].Zwz, ss[0].LDbJT, true);
                    }
                    // Joints are recomputed only after the new end is set, so they are based on
                    // the merged length.
                    Jietou.ComputeJt(ss[1], true);
                    ss[1].GetLine(true);
                    // Equal SL values mean ss[1] now carries all of ss[0], so the old line is
                    // erased. Otherwise ss[0] keeps the remainder and is redrawn.
                    if (ss[1].SL == ss[0].SL)
                    {
                        ss[0].GetLine(false).Erase();
                    }
                    else
                    {
                        ss[0].SL -= ss[1].SL;
                        ss[0].GetLine(true);
                    }
                    trans.Commit();
                }


            }
            // Queues the Select command after the transaction closes, whether or not anything
            // merged.
            Tools.WorkingDocument.SendStringToExecute("Select", false, false, false);
            #endregion
        }
        
        /// <summary>
        /// Adds a joint at each picked point, calling itself again after every commit; the
        /// repetition ends when GetPoint returns the origin.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("AddJT")]
        public void AddJT()
        {
            #region 点选增加节点
            PromptPointOptions Opt = new PromptPointOptions("请点选线附近的点");
            Opt.AllowNone = true;
            PromptPointResult point = Tools.WorkingEditor.GetPoint(Opt);
            if (point.Value == Point3d.Origin)
            {
                return;
            }
            Point3d center = new Point3d(point.Value.X, point.Value.Y, 0);
            // Builds a 60 by 60 crossing window centred on the point at Z 0, so any line passing
            // within 30 units on either axis is collected.
            Point3d c1 = new Point3d(center.X - 30, center.Y - 30, 0);
            Point3d c2 = new Point3d(center.X + 30, center.Y + 30, 0);
            var sel = Tools.WorkingEditor.SelectCrossingWindow(new Point3d(c1.X, c1.Y, 0), new Point3d(c2.X, c2.Y, 0));
            if (sel.Status != PromptStatus.OK)
            {
                return;
            }
            if (sel.Value == null)
            {
                return;
            }

            using (Transaction trans = Tools.WorkingTransaction())
            {
                foreach (SelectedObject o in sel.Value)
                {
                    Entity entity = o.ObjectId.GetObject(OpenMode.ForWrite) as Entity;
                    // Skips entities whose XData is missing or whose first XData value is not
                    // AutoDraw.AppName.
                    if (entity.XData == null || (string)entity.XData.AsArray()[0].Value != AutoDraw.AppName)
                    {
                        continue;
                    }
                    short type = (short)entity.XData.AsArray()[1].Value;
                    Line jydiccgl_Line = entity as Line;
                    if (jydiccgl_Line != null)
                    {
                        switch (type)
                        {
                            case EbBaoLuo.WQiang:
                            case EbBaoLuo.LDJYS:
                            case EbBaoLuo.LDJYJ:
                            case EbBaoLuo.FZJYQ:
                                TypedValue[] types = entity.GetXDataForApplication(AutoDraw.AppName).AsArray();
                                // A line must pass within 50 units of the point. Every qualifying
                                // line in the window gets a joint of type EMenu.Current.Jtlx at
                                // that point.
                                if (Tools.PointOnLine(center, jydiccgl_Line.StartPoint, jydiccgl_Line.EndPoint, 50))
                                {
                                    SteelShape jydgl_ = new SteelShape(jydiccgl_Line, types);
                                    jydgl_.Set(EMenu.Current.Jtlx, center);
                                    continue;
                                }
                                else
                                {
                                    continue;
                                }
                        }
                    }
                }
                trans.Commit();
            }
            AddJT();
            #endregion
        }


        /// <summary>
        /// Asks for the extension length, defaulting to the stored SPJ_YSCD. It saves the value for
        /// the next prompt, then starts the picking loop in set.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("SPJYS")]
        public void SPJYS()
        {
            PromptIntegerOptions integer = new PromptIntegerOptions("\n输入视频监防范围的节点长度<" + EQiangMenu.Current.SPJ_YSCD + ">");
            integer.DefaultValue = EQiangMenu.Current.SPJ_YSCD;
            PromptIntegerResult ir = Tools.WorkingEditor.GetInteger(integer);
            if (ir.Status == PromptStatus.OK)
            {
                // An empty reply prompts again before the value is read.
                if (ir.StringResult == "")
                {
                    SPJYS();
                }
                int num = ir.Value;
                EQiangMenu.Current.SPJ_YSCD = num;
                set(num);
            }
        }
        #region--------点选延长钢筋线端部
        /// <summary>
        /// Lengthens the end of each picked object by a units, then calls itself again. The loop
        /// ends when GetEntity returns anything other than OK, such as Enter or Esc.
        /// </summary>
        void set(int a)
        {
            PromptEntityOptions entity = new PromptEntityOptions("\n点选线(按回车完成设置，按ESC完全退出)");
            entity.AllowNone = true;
            PromptEntityResult ss = Tools.WorkingEditor.GetEntity(entity);
            if (ss.Status == PromptStatus.OK)
            {
                using (Transaction trans = Tools.WorkingTransaction())
                {
                    Entity ebobj = trans.GetObject(ss.ObjectId, OpenMode.ForWrite) as Entity;
                    ResultBuffer rbuff = ebobj.GetXDataForApplication(AutoDraw.AppName);
                    // Objects without this application's XData get a message and a fresh prompt;
                    // the transaction is closed first.
                    if (rbuff == null)
                    {
                        Tools.WorkingEditor.WriteMessage("没有识别到此设施属性，请重新选择。");
                        trans.Dispose();
                        set(a);
                        return;
                    }
                    short type = (short)rbuff.AsArray()[1].Value;
                    // v stays the zero vector for plain lines, so ExtendLineEnd uses the picked
                    // point as is.
                    Vector3d v = new Vector3d();
                    Line line = ebobj as Line;
                    if (line != null)
                    {
                        switch (type)
                        {
                            case EbBaoLuo.WQiang:
                            case EbBaoLuo.LDJYS:
                            case EbBaoLuo.LDJYJ:
                            case EbBaoLuo.FZJYQ:
                                // The end is not changed when the picked Z differs from the line's
                                // start Z.
                                if (ss.PickedPoint.Z != line.StartPoint.Z)
                                {
                                    Tools.WorkingEditor.WriteMessage("请确保起始高度为0");
                                    Tools.BoBao("提示<此操作会使原有属性丢失>，是否位置和起始高度，是就直接点【确认】，\n否点取消，在手动调修起始高度为0");
                                    break;
                                }
                                if (ExtendLineEnd(ss.PickedPoint, v, line, a))
                                {
                                    SteelShape steelShape = new SteelShape(line, line.XData.AsArray());
                                    // After extension, B1 and Start are reset from AssLine so the
                                    // shape matches the moved endpoints.
                                    steelShape.B1 = steelShape.AssLine.StartPoint;
                                    steelShape.Start = steelShape.AssLine.EndPoint;
                                    if (steelShape.CD != "" && steelShape.CD.Contains("+"))
                                    {
                                        List<string> vs = LText.DealText(steelShape.CD);
                                        if (vs.Count == 3)
                                        {
                                            // cj is the gap between the first and third parts of
                                            // CD. Example: parts 1000 and 1400 give 400, and a
                                            // Length of 3000 turns CD into "2800+3200". cj / 2 is
                                            // integer division, so a gap of 401 still shifts by
                                            // 200.
                                            int cj = Math.Max(int.Parse(vs[2]), int.Parse(vs[0])) - Math.Min(int.Parse(vs[2]), int.Parse(vs[0]));
                                            steelShape.CD = Math.Round(steelShape.Length - cj / 2) + "+" + Math.Round(steelShape.Length + cj / 2);
                                        }
                                    }
                                    steelShape.GetLine(true);

                                    trans.Commit();
                                }
                                break;
                        }
                    }
                    BlockReference jybr = ebobj as BlockReference;
                    if (jybr != null)
                    {
                        Q_SPJ qspj = null;
                        JC_ChengTai chengtai = null;
                        BlockReference br = null;
                        // SPJY blocks go through Q_SPJ. Every other block type goes through
                        // JC_ChengTai, but only JCCT writes its XData back.
                        if (type == EbBaoLuo.SPJY)
                        {
                            qspj = new Q_SPJ(jybr, rbuff.AsArray());
                            br = qspj.Br;
                        }
                        else
                        {
                            chengtai = new JC_ChengTai(jybr, rbuff.AsArray());
                            br = chengtai.BlockRef;
                        }
                        if (br != null)
                        {
                            BlockTable bt = BlockTools.WorkingBlockTable(trans);
                            BlockTableRecord bg_block = trans.GetObject(bt[br.Name],
                              OpenMode.ForWrite) as BlockTableRecord;
                            // Subtracting this offset moves the picked point into block definition
                            // coordinates. Only translation is removed.
                            v = br.Position - bg_block.Origin;
                            // Scans the lines of the shared block definition, so every reference
                            // to that block shows the change. Only the first line that accepts the
                            // extension is changed.
                            foreach (ObjectId id in bg_block)
                            {
                                Entity ent = trans.GetObject(id,
                                OpenMode.ForWrite) as Entity;
                                Line line1 = ent as Line;
                                if (line1 != null)
                                {
                                    if (ExtendLineEnd(ss.PickedPoint, v, line1, a))
                                    {
                                        if (type == EbBaoLuo.SPJY)
                                        {
                                            qspj.UpdateBlock(trans);
                                        }
                                        else if (type == EbBaoLuo.JCCT)
                                        {
                                            chengtai.WriteXData(trans);
                                        }
                                        trans.Commit();
                                        break;
                                    }
                                }
                            }
                        }

                    }
                    Polyline poly = ebobj as Polyline;
                    if (poly != null)
                    {
                        // Only FKrLineE polylines are extended, through PolyLineShape.ExtendEnd;
                        // other polylines are left alone.
                        if (type == EbBaoLuo.FKrLineE)
                        {
                            PolyLineShape pShape = new PolyLineShape(poly, rbuff.AsArray());
                            pShape.ExtendEnd(ss.PickedPoint, a);
                            pShape.getEntity(true);
                            trans.Commit();
                        }
                    }
                }
                set(a);
            }



        }
        /// <summary>
        /// Extends whichever end of the line lies near v3 - v32 by num units and returns true. It
        /// returns false, changing nothing, when the point is more than 50 units off the line or
        /// lies in its middle third.
        /// </summary>
        internal bool ExtendLineEnd(Point3d v3, Vector3d v32, Line line, int num)
        {
            if (Tools.PointOnLine(v3.Add(-v32), line.StartPoint, line.EndPoint, 50))
            {
                int se = 0;
                // An end counts only when the point is within a third of the line's length from
                // it. Example: on a 3000 line, points within 1000 of the start select the start.
                if (v3.Add(-v32).DistanceTo(line.StartPoint) < (line.StartPoint - line.EndPoint).Length / 3)
                {
                    se = 1;
                }
                else if (v3.Add(-v32).DistanceTo(line.EndPoint) < (line.StartPoint - line.EndPoint).Length / 3)
                {
                    se = 2;
                }
                if (se > 0)
                {
                    SteelShape steelShape = new SteelShape(line, line.GetXDataForApplication(AutoDraw.AppName).AsArray());
                    // For QZ above 10, num grows by the gap up to Tools.ceiling(line.Length, QZ).
                    // If that returns 2950 for a 2930 line, num 500 becomes 520.
                    if (steelShape.QZ > 10)
                    {
                        double d1 = Tools.ceiling(line.Length, steelShape.QZ);
                        num += (int)(d1 - line.Length);
                    }
                    Vector3d arrro1 = line.Delta;
                    Vector3d arrro = arrro1.GetNormal();
                    // The start moves backward along Delta and the end moves forward, so the line
                    // always gets longer by num.
                    if (se == 1)
                    {
                        line.StartPoint = line.StartPoint.Add(-arrro * num);
                    }
                    else
                    {
                        line.EndPoint = line.EndPoint.Add(arrro * num);
                    }
                    // The shape is rebuilt from the moved line, and QZ is set to 10 on the rebuilt
                    // copy.
                    SteelShape mbj = new SteelShape(line, line.GetXDataForApplication(AutoDraw.AppName).AsArray());
                    mbj.QZ = 10;
                    // When zj2 is zero, joints are recomputed. Existing joint distances above 50
                    // are saved to EMenu.Current.yccds, which is cleared first, so ComputeJt can
                    // reuse them. The result is true even when zj2 is not zero.
                    if (mbj.JbZj.zj2 == 0)
                    {
                        EMenu.Current.yccds.Clear();
                        for (int i = 0; i < mbj.JieTous.Count; i++)
                        {
                            if (mbj.JieTous[i].Distance > 50)
                            {
                                EMenu.Current.yccds.Add(mbj.JieTous[i].Distance);
                            }
                        }
                        Jietou.ComputeJt(mbj, true,true);
                        mbj.GetLine(true);
                    }
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Reads one or more joint lengths separated by "+", checks each against a range, and
        /// passes the accepted ones to ComJT.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("ComputeJTCD")]
        public static void ComputeJTCD()
        {
            #region 计算节点长度，用于大跨度的时候用，外边开的木杆数量太多时
            Tools.WorkingEditor.WriteMessage("设置节点成大于\n（" + EMenu.Current.JtLength() + "和" + EMenu.Current.Yccd + "）的其中一个数据,多个用+隔开\n【例如1500+3000，默认1500,2000】");
            PromptStringOptions pStrOpt = new PromptStringOptions("\n输入要修改为的长度<" + CSCD + ">");
            pStrOpt.DefaultValue = CSCD;
            PromptResult pStr = Tools.WorkingEditor.GetString(pStrOpt);
            // The list is replaced on every run, so a cancelled prompt leaves it empty.
            EMenu.Current.yccds = new List<int>();
            // The pattern allows only digits and "+". An empty piece from "++", or a leading or
            // trailing "+", then fails TryParse.
            if (pStr.Status == PromptStatus.OK && Regex.IsMatch(pStr.StringResult, @"^[0-9\+]+$"))
            {
                string[] v1 = pStr.StringResult.Split('+');
                for (int i = 0; i < v1.Length; i++)
                {
                    int a;
                    // Each value must be at least the larger of JtLength("") + 100 and 1000, and
                    // at most the larger of Yccd and 80000. Example: with JtLength("") at 1200 the
                    // lower bound is 1300, so 1500 passes.
                    if (!int.TryParse(v1[i], out a) || a < Math.Max(EMenu.Current.JtLength("") + 100, 1000) || a > Math.Max(EMenu.Current.Yccd, 80000))
                    {
                        Tools.WorkingEditor.WriteMessage("\n超出范围，必须大于（" + EMenu.Current.JtLength() + "和" + EMenu.Current.Yccd + "），或小于80米！");
                        // The first bad value stops parsing, but values accepted before it stay in
                        // the list.
                        break;
                    }
                    else
                        EMenu.Current.yccds.Add(a);
                }
                // The raw reply becomes the next default even if some parts were rejected.
                CSCD = pStr.StringResult;
            }
            // With no accepted value the command only queues Select.
            if (EMenu.Current.yccds.Count > 0)
                ComJT();
            else
                Tools.WorkingDocument.SendStringToExecute("Select\r", false, false, false);
            #endregion
        }
        #endregion
    }
}
