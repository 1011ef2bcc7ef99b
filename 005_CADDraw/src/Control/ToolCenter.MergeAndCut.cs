/*
 * Two AutoCAD commands edit steel members that are stored as lines tagged with XData, where the
 * second XData item is a short type code. HeBing_FB merges several selected members of one type
 * into a single line, and CutSteel splits a member at a picked point. CutSteel cuts plain lines
 * directly. For side plate fittings it cuts inside the block definition and then rebuilds and
 * reinserts the block. Both commands use SplitSteelShape to cut a shape into two, and both send
 * RefreshP after their edits.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using CADDraw.Attributes;
using CADDraw.Shape;
using CADDraw.Tool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static CADDraw.Tool.BlockTools;
using static CADDraw.Tool.LayerTools;
using static CADDraw.Tool.Tools;
using SidePlateFitting = CADDraw.Shape.Q_SPJ;

namespace CADDraw.Control
{
    public partial class ToolCenter
    {
        /// <summary>
        /// 合并
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("HeBing_FB")]
        public void HeBing_FB()
        {
            string sMsg1 = "请选择要合并的构件";
            BoBao(sMsg1);

            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = sMsg1;
            // Only LINE entities can be selected, so every picked object is read as a Line below.
            SelectionFilter selFil = SelFilter("LINE");
            PromptSelectionResult psr =
                WorkingEditor.GetSelection(pso, selFil);

            // A cancelled or empty selection returns before any transaction is opened.
            if (psr.Status != PromptStatus.OK) return;
            using var tr = WorkingTransaction();
            List<SteelShape> Lst_St = new List<SteelShape>();
            List<double> lengths = new List<double>();
            int r = 0;
            // Zero means no type has been taken yet; the first selected line's type code fixes the
            // type for the rest of the selection.
            short typeindex = 0;
            for (int i = 0; i < psr.Value.Count; i++)
            {
                var pr = psr.Value[i];
                var l = pr.ObjectId.GetObject(OpenMode.ForWrite) as Line;
                short index = l.XData.AsArray()[1].ShortValue();
                if (typeindex == 0) typeindex = index;
                // Lines with another type code are skipped. If the first line's type is not one of
                // the four accepted below, every line of that type is skipped too, so nothing is
                // merged.
                if (typeindex != index) continue;
                // Only type codes 1, 6, 13 and 14 can be merged; other codes skip the line.
                switch (index)
                {
                    case 1:
                    case 6:
                    case 13:
                    case 14:
                        break;
                    default:
                        continue;
                }
                SteelShape st_c = new SteelShape(l, l.XData.AsArray());
                if (Lst_St.Count > 0)
                {
                    // Normals within 0.1 rad of the first shape's normal, or of its reverse, pass.
                    // This lets lines drawn in opposite directions merge.
                    if (!(st_c.Normal.GetAngleTo(Lst_St[0].Normal) < 0.1 ||
                        st_c.Normal.GetAngleTo(-Lst_St[0].Normal) < 0.1)) continue;
                    // The candidate must match the first shape's end joint settings and JbZj. Its
                    // Zwz/Ywz must match, or for type 6 its point indices and usePt. If either
                    // shape has JieTous, both must have some, and their first joints must have
                    // equal Distance.
                    if (!st_c.JbZj.Equal(Lst_St[0].JbZj) ||
                        st_c.LDbJT != Lst_St[0].LDbJT || st_c.RDbJT != Lst_St[0].RDbJT
                        || (index != 6 && (st_c.Zwz != Lst_St[0].Zwz || st_c.Ywz != Lst_St[0].Ywz))
                        || (index == 6 && (st_c.UsePtIndex != Lst_St[0].UsePtIndex || st_c.DownPtIndex != Lst_St[0].DownPtIndex
                        || st_c.UpPtIndex != Lst_St[0].UpPtIndex || st_c.usePt != Lst_St[0].usePt))
                        || (Lst_St[0].JieTous.Count != 0 || st_c.JieTous.Count != 0) &&
                        (Lst_St[0].JieTous.Count == 0 || st_c.JieTous.Count == 0 ||
                        Lst_St[0].JieTous[0].Distance != st_c.JieTous[0].Distance)) continue;
                    st_c.MidPt = MidPoint(st_c.StartPt, st_c.EndPt);
                    Lst_St.Add(st_c);
                }
                else
                {
                    st_c.MidPt = MidPoint(st_c.StartPt, st_c.EndPt);
                    Lst_St.Add(st_c);
                }
                lengths.Add(st_c.Length);

                // r adds up the SL of every accepted shape; it becomes the merged SL.
                r += st_c.SL;
            }
            // Nothing is changed or committed unless at least two compatible shapes were found.
            // Otherwise the transaction is disposed without Commit.
            if (Lst_St.Count > 1)
            {
                // After sorting, lengths[0] is the shortest and the last item the longest. Their
                // difference decides whether the lengths really differ.
                lengths.Sort();
                Lst_St[0].SL = r;
                int v = Lst_St.Count - 1;
                bool is_delSelf = false;
                // A new averaged line is drawn if the lengths differ by more than 100, or if
                // type-6 shapes differ in Ywz/Zwz at the two ends of the list. Example: lengths
                // 3000 and 3200 differ by 200, so this branch runs.
                if (Math.Abs(lengths[0] - lengths[lengths.Count - 1]) > 100 || (typeindex == 6 && (Lst_St[0].Ywz != Lst_St[v].Ywz ||
                    Lst_St[0].Zwz != Lst_St[v].Zwz)))
                {
                    var selector = new PointAxisSelector();
                    // The shapes are ordered along the axis picked by IsX on the first shape, so
                    // q2[0] and q2[v] are the two outermost shapes.
                    selector.UseYAxis = IsX(new LineSegment2d(ToPoint2d(Lst_St[0].StartPt), ToPoint2d(Lst_St[0].EndPt)), 0);
                    var q = from t in Lst_St orderby selector.SelectOrdinate(t) ascending select t;
                    List<SteelShape> q2 = q.ToList();
                    bool change_nosort = false;
                    if (Math.Abs(lengths[0] - lengths[lengths.Count - 1]) > 100)
                    {
                        // CD records both lengths as the first sorted shape's length, "左", then
                        // the last one's, each passed through ceiling(10). When the first sorted
                        // shape is longer, the order is swapped and change_nosort tells MergeBD
                        // about the swap.
                        if (q2[v].Length > q2[0].Length)
                            Lst_St[0].CD = q2[0].Length.ceiling(10) + "左" + q2[v].Length.ceiling(10);
                        else
                        {
                            Lst_St[0].CD = q2[v].Length.ceiling(10) + "左" + q2[0].Length.ceiling(10);
                            change_nosort = true;
                        }
                    }
                    if (typeindex == 6)
                    {
                        // For type 6, the Zwz and Ywz of the two outer shapes are combined into
                        // the merged shape.
                        Lst_St[0].Zwz = GJLine.MergeBD(q2[0].Zwz, q2[v].Zwz, change_nosort);
                        Lst_St[0].Ywz = GJLine.MergeBD(q2[0].Ywz, q2[v].Ywz, change_nosort);
                    }
                    var Normal0 = q2[0].Normal;
                    var Normal1 = q2[v].Normal;
                    // Opposite normals mean the outer shapes run in opposite directions. Start is
                    // then paired with end, so the merged ends are midpoints of matching ends and
                    // not of crossed ones.
                    if (Normal1.GetAngleTo(Normal0) > Math.PI / 2)
                    {
                        Lst_St[0].StartPt = q2[0].StartPt.MidPoint(q2[v].EndPt);
                        Lst_St[0].EndPt = q2[0].EndPt.MidPoint(q2[v].StartPt);

                    }
                    else
                    {
                        Lst_St[0].StartPt = q2[0].StartPt.MidPoint(q2[v].StartPt);
                        Lst_St[0].EndPt = q2[0].EndPt.MidPoint(q2[v].EndPt);
                    }
                    // Joints are computed again for the new geometry before the merged line is
                    // drawn on the first shape's layer.
                    Jietou.ComputeJt(Lst_St[0], true, Lst_St[0].JieTous.Count > 0 ? true : false);
                    AddEntity(tr, Lst_St[0].GetLine(true, true, -1), Lst_St[0].SourceLine.Layer);
                    // The new line replaces every source line, so the erase loop below also starts
                    // at the first shape.
                    is_delSelf = true;
                }
                else
                {
                    //同第一个线相同。
                    Lst_St[0].GetLine(true, false, -1);
                }
                // Without a new line, the first source line stays and only the others are erased.
                for (int i = is_delSelf ? 0 : 1; i < Lst_St.Count; i++)
                    Lst_St[i].SourceLine.Erase();

                tr.Commit();
            }
            // RefreshP is queued even when nothing was merged.
            WorkingDocument.SendStringToExecute("RefreshP ", false, false, false);
        }

    }



    public partial class ToolCenter : UserControl
    {
        /// <summary>
        /// 剖断面
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("CutSteel")]
        public void CutSteel()
        {
            PromptPointOptions promptPointOptions = new PromptPointOptions("请点取切割点：");
            promptPointOptions.AllowNone = true;
            PromptPointResult result = WorkingEditor.GetPoint(promptPointOptions);
            // The origin is treated as no pick, which also covers the empty input that AllowNone
            // permits.
            if (result.Value == Point3d.Origin) return;
            Point3d p1 = new Point3d(result.Value.X, result.Value.Y, result.Value.Z);
            // p2 and p3 span a 60 by 60 crossing window centred on the pick, so any member near
            // the point is found.
            Point3d p2 = new Point3d(p1.X - 30, p1.Y - 30, p1.Z);
            Point3d p3 = new Point3d(p1.X + 30, p1.Y + 30, p1.Z);
            PromptSelectionResult selResult =
                  WorkingEditor.SelectCrossingWindow(p2, p3);
            if (selResult.Status != PromptStatus.OK || selResult.Value == null) return;
            using (var tr = WorkingTransaction())
            {
                foreach (SelectedObject selObj in selResult.Value)
                {
                    var line = selObj.ObjectId.GetObject(OpenMode.ForWrite) as Entity;
                    // Entities without XData, or whose first XData value is not this application's
                    // name, are skipped.
                    if (line.XData == null || line.XData.AsArray()[0].StrValue() != AutoDraw.AppName) continue;
                    var typeindex = line.XData.AsArray()[1].ShortValue();
                    if (line is Line l)
                    {
                        switch (typeindex)
                        {
                            case 1:
                            case 6:
                            case 13:
                            case 14:
                                break;
                            default:
                                continue;
                        }
                        var xdatas = line.GetXDataForApplication(AutoDraw.AppName).AsArray();
                        // The pick must lie within 50 units of the line, since the crossing window
                        // can catch lines farther away.
                        if (!p1.IsOnLine(l.StartPoint, l.EndPoint, 50)) continue;
                        var st = new SteelShape(l, xdatas);
                        // The second piece is offset along the line direction turned 90° about Z,
                        // so it sits beside the first piece and the two can be told apart.
                        var ls = SplitSteelShape(st, p1, l.Delta.GetNormal().RotateBy(Convert.ToDouble(Math.PI / 2), Vector3d.ZAxis));
                        AddEntity(tr, ls[0].GetLine(true, false, l.ColorIndex), l.Layer);
                        // The second piece's colour comes from the original colour mod 7: 4 and 5
                        // give 6, 6 gives 1, any other c gives c+1. Example: colour 12 gives 5, so
                        // the second piece gets 6; colour 3 gives 4.
                        int c = l.ColorIndex % 7;
                        switch (c)
                        {
                            case 4:
                                c = c + 2; break;
                            case 5:
                                c = c + 1; break;
                            case 6:
                                c = 1; break;
                            default:
                                c++; break;
                        }
                        AddEntity(tr, ls[1].GetLine(true, false,c), l.Layer);
                        // Both pieces have been added, so the original line is erased.
                        l.Erase();
                        l.Dispose();
                    }
                    else if (line is BlockReference br)
                    {
                        if (typeindex == 3)
                        {
                            // Type 3 is a side plate fitting block. Without a BlockRecord there is
                            // no definition to cut, and the entity is skipped.
                            var q = new SidePlateFitting(br, br.XData.AsArray());
                            if (q.BlockRecord == null) continue;
                            bool issplited = false;
                            List<Entity> lst = new List<Entity>();
                            List<ObjectId> erasedIds = new List<ObjectId>();
                            var pos = q.BlockRecord.Position;
                            // The pick is moved into block-definition coordinates by subtracting
                            // the record's position only.
                            var pt = p1.Add(-pos.GetAsVector());
                            BlockTable bt = WorkingBlockTable(tr);
                            BlockTableRecord mdefrefobj = tr.GetObject(bt[q.BlockRecord.Name], OpenMode.ForWrite) as BlockTableRecord;
                            foreach (ObjectId objId in mdefrefobj)
                            {
                                Entity enObj = tr.GetObject(objId, OpenMode.ForWrite) as Entity;
                                // Every Line and DBText in the definition is recorded, so all of
                                // them can be un-erased if no line turns out to be cut.
                                if (enObj is Line || enObj is DBText) erasedIds.Add(objId);
                                if (enObj is Line ll)
                                {
                                    var t = ll.GetXDataForApplication(AutoDraw.AppName);
                                    var st = new SteelShape(ll, t.AsArray());
                                    // The pick is tested against each definition line with the
                                    // same 50-unit tolerance. A line that is hit is split at the
                                    // foot of the perpendicular from the pick.
                                    if (pt.IsOnLine(st.StartPt, st.EndPt, 50))
                                    {
                                        var ls = SplitSteelShape(st, GetFootAndDistance(pt, st.StartPt, st.EndPt, 10).Item1,
                                            ll.Delta.GetNormal().RotateBy(Convert.ToDouble(Math.PI / 2), Vector3d.ZAxis));
                                        lst.Add(ls[0].GetLine(true, false));
                                        lst.Add(ls[1].GetLine(true, false));
                                        ll.Erase(true);
                                        ll.Dispose();
                                        issplited = true;
                                    }
                                    else
                                    {
                                        ll.Erase(true);
                                        // A line that is not hit is copied into a new Line with
                                        // the same XData. This way the rebuilt definition holds
                                        // every line, cut or not.
                                        Line cc = new Line(ll.StartPoint, ll.EndPoint);
                                        cc.XData = ll.XData;
                                        ll.Dispose();
                                        lst.Add(cc);
                                    }
                                }
                                else if (enObj is DBText t)
                                {
                                    // Text is copied field by field into a new DBText, and the
                                    // original is erased.
                                    DBText td = new DBText();
                                    td.TextString = t.TextString;
                                    td.Height = t.Height;
                                    td.Position = t.Position;
                                    td.ColorIndex = t.ColorIndex;
                                    td.VerticalMode = t.VerticalMode;
                                    td.HorizontalMode = t.HorizontalMode;
                                    td.AlignmentPoint = t.AlignmentPoint;
                                    td.Rotation = t.Rotation;
                                    var td2 = td;
                                    t.Erase(true);
                                    t.Dispose();
                                    lst.Add(td2);
                                }

                            }
                            // Lines and text collected in lst replace the old definition only if
                            // at least one line was split. Entities of other types are not put
                            // into lst.
                            if (issplited)
                            {
                                // The old definition and the record are erased. A new block table
                                // record is then built from lst and inserted in their place.
                                mdefrefobj.Erase(true);
                                mdefrefobj.Dispose();
                                q.BlockRecord.Erase(true);
                                q.BlockRecord.Dispose();
                                q.BlockRecord = null;
                                q.BlockRecordId = AddBlockTableRecord(WorkingDatabase, tr, lst);
                                q.InsertBlock(true);
                            }
                            else
                            {
                                foreach (var item in lst) item.Dispose();
                                // With no split, the copies are discarded and the originals are
                                // un-erased. They are opened with openErased true so that erased
                                // objects can be reached.
                                foreach (var id in erasedIds) tr.GetObject(id, OpenMode.ForWrite, true).Erase(false);
                            }                            
                        }
                    }
                }
                tr.Commit();
            }
            WorkingDocument.SendStringToExecute("RefreshP ", false, false, false);
        }

        /// <summary>
        /// SplitSteelShape cuts a shape at p into two deep clones. The first ends at the cut and
        /// the second starts there, shifted 200 along norm. Joints are shared out using the index
        /// that WindowLength returns: -1 when there are no joints, 0–999 for the joint the cut
        /// falls on, and 1000 plus an index for another case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SteelShape[] SplitSteelShape(SteelShape a, Point3d p, Vector3d norm)
        {
            // With no joints, both pieces meet exactly at p; WindowLength can give the two pieces
            // separate cut points.
            Point3d[] p2 = new[] {p,p};
            int currentid = -1;
            if (a.JieTous.Count > 0)
            {
                var xx = a.WindowLength(p);
                p2 = xx.Item1;
                currentid = xx.Item2;
            }
            var st1 = a.DeepClone();
            var st2 = a.DeepClone();
            st1.EndPt = p2[0];
            st2.StartPt = p2[1];
            // The inner side of each piece is set to "-": Ywz on the first piece and Zwz on the
            // second.
            st1.Ywz = "-";
            st2.Zwz = "-";
            st2.StartPt = st2.StartPt.Add(norm * 200);
            st2.EndPt = st2.EndPt.Add(norm * 200);
            st1.JieTous = new();
            st2.JieTous = new();
            // When the cut is on a joint whose type text contains "图", the first piece gets a "零号"
            // right end. The second piece takes that joint's type as its left end.
            if (currentid > -1 && currentid < 1000)
            {
                var jt = a.JieTous[currentid];
                if (jt.Type.ToString().Contains("图"))
                {
                    st1.RDbJT = "零号";
                    st2.LDbJT = a.JieTous[currentid].Type.ToString();
                }
            }
            int count = a.JieTous.Count;
            if (count > 0)
            {
                // If the only joint is the one that was cut, both pieces keep empty joint lists.
                if (!(a.JieTous.Count == 1 && currentid > -1 && currentid < 1000))
                {
                    // The cut joint itself is dropped. Joints before it go to the first piece and
                    // joints after it go to the second.
                    if (currentid > -1 && currentid < 1000)
                    {
                        for (int i = 0; i < currentid; i++) st1.JieTous.Add(a.JieTous[i]);
                        for (int i = currentid + 1; i < count; i++) st2.JieTous.Add(a.JieTous[i]);
                    }
                    else if (currentid >= 1000)
                    {
                        // The index is decoded from the 1000 offset. Example: with 3 joints and
                        // currentid 1001, index 1 gives st1 joint 0, and st2 gets joint 1.
                        currentid -= 1000;
                        for (int i = 0; i < currentid; i++) st1.JieTous.Add(a.JieTous[i]);
                        if (currentid < count)
                        {
                            var jt = a.JieTous[currentid];
                            // The joint moved to the second piece gets both distances set to
                            // EMenu.Current.Yccd. Joints are then recomputed for that piece.
                            jt.Distance = EMenu.Current.Yccd;
                            jt.Distance2 = jt.Distance;
                            st2.JieTous.Add(jt);
                            Jietou.ComputeJt(st2, false, true);
                        }
                    }
                }
            }
            // Index 0 is the piece ending at the cut and index 1 the shifted piece; CutSteel draws
            // them in that order.
            return new[] { st1, st2 };
        }

    }
}
