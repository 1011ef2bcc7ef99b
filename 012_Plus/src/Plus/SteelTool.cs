/*
 * Merges or splits lines that carry extended data in an AutoCAD drawing. Connect takes exactly two
 * tagged lines that are parallel within 10 units and have matching labels. It stretches the first
 * line over the span of both, rewrites its extended data and erases the second. CuttingFaBan first
 * gathers cutters from straight two-vertex polylines and circle centres, then gathers long tagged
 * lines parallel to the first one found, and splits those lines at the cutters. Both methods
 * return false only when a selection prompt does not end OK, and true on every other exit, whether
 * or not anything changed.
 */
using Autodesk.AutoCAD.EditorInput;
using Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System.Runtime.CompilerServices;
using AutoCadLabeling;
using Editing;
using Drawing;

namespace Plus
{
    public static class SteelTool
    {
        /// <summary>
        /// Works only when exactly two entities are picked. Each must have extended data whose
        /// second entry is a 16-bit integer (code 1070) equal to 11, and the two must agree on
        /// Label and Label2. Edits are made in one transaction and committed only at the end, so
        /// every early return leaves the drawing untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Connect()
        {
            #region
            TypedValue[] tvs = new TypedValue[2]
            {
                new TypedValue((int)DxfCode.Start, StringTable.GetString(2656)),
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, StringTable.GetString(2668))
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            #endregion

            PromptSelectionResult selRes = Plus.Desk.Editor.GetSelection(filter);
            if (selRes.Status != PromptStatus.OK)
            {
                //选择失敗
                return false;
            }
            if (selRes.Value.Count != 2)
            {
                return true;
            }
            TextLeader[] fcs = new TextLeader[2];
            Line[] ents = new Line[2];
            using (Transaction t = Plus.Desk.Transaction())
            {
                for (int i = 0; i < 2; i++)
                {
                    ents[i] = t.GetObject(selRes.Value[i].ObjectId, OpenMode.ForRead) as Line;
                    ResultBuffer rb = ents[i].GetXDataForApplication(StringTable.GetString(2684));
                    if (rb == null)
                    {
                        //没有XData扩展数据
                        return true;
                    }
                    tvs = rb.AsArray();
                    // Entry 0 of the result buffer is the application name, so the type tag is
                    // read from entry 1, and the buffer must hold at least two entries.
                    if (tvs[1].TypeCode != 1070 || (short)tvs[1].Value != 11)
                    {
                        return true;
                    }
                    fcs[i] = new TextLeader(ents[i], tvs);
                }
                if (fcs[0].Label2() != fcs[1].Label2()
                    || fcs[0].Label() != fcs[1].Label())
                {
                    return true;
                }
                // pt0 is taken before either leader is reversed or resized, and is passed to
                // ProjectRatio once the merged span has been set.
                Point2d pt0 = fcs[0].GetPointOnLine();

                Vector2d v = fcs[0].EndPoint() - fcs[0].StartPoint();
                //获得单位向量
                Vector2d v0 = v.GetNormal();
                Vector2d nm = Extend.Perpendicular(v0);
                // d0 and d1 are the distances of the second line's ends from the first line's
                // carrier line. Because only their difference is tested, parallel lines at any
                // offset pass. Ends at 3 and 8 differ by 5 and are accepted.
                double d0 = Math.Abs(nm.DotProduct(fcs[1].StartPoint() - fcs[0].StartPoint()));
                double d1 = Math.Abs(nm.DotProduct(fcs[1].EndPoint() - fcs[0].StartPoint()));

                if (Math.Abs(d0 - d1) > 10)
                {
                    return true;
                }
                // The first leader is made to point toward +X, and the second is turned to match
                // it. After this both lines project with start before end along v0.
                if (v0.X < 0)
                {
                    fcs[0].Reverse();
                    v0 = -v0;
                }
                if (v0.DotProduct(fcs[1].EndPoint() - fcs[1].StartPoint()) < 0)
                {
                    fcs[1].Reverse();
                }
                // The merged span is measured along v0 from the first line's start, and the first
                // line covers [0, its length]. With a first length of 100 and the second
                // projecting to [80, 150], the span becomes [0, 150] and SecondPoint comes from
                // the second line. A second line at [-30, 40] gives [-30, 100] instead.
                double dist_min = 0;
                double dist_max = v0.DotProduct(fcs[0].EndPoint() - fcs[0].StartPoint());
                double d2 = v0.DotProduct(fcs[1].StartPoint() - fcs[0].StartPoint());
                double d3 = v0.DotProduct(fcs[1].EndPoint() - fcs[0].StartPoint());
                Point3d pt3d0 = fcs[0].FirstPoint;
                Point3d pt3d1 = fcs[0].SecondPoint;
                if (d2 < dist_min)
                {
                    dist_min = d2;
                    pt3d0 = fcs[1].FirstPoint;
                }
                if (d3 > dist_max)
                {
                    dist_max = d3;
                    pt3d1 = fcs[1].SecondPoint;
                }
                TextLeader fc = fcs[0];
                // The old start is saved before StartPoint is rewritten, because both new ends are
                // offsets from it.
                Point2d pt_00 = fc.StartPoint();
                fc.FirstPoint = pt3d0;
                fc.SecondPoint = pt3d1;
                fc.StartPoint(pt_00 + v0.MultiplyBy(dist_min));
                fc.EndPoint(pt_00 + v0.MultiplyBy(dist_max));
                fc.ProjectRatio(pt0);
                Line ln = ents[0];
                // The line was opened for read, so it must be raised to write before its geometry
                // and extended data can change.
                ln.UpgradeOpen();
                ln.StartPoint = Extend.ToPoint3d(fc.StartPoint());
                ln.EndPoint = Extend.ToPoint3d(fc.EndPoint());
                // The extended data is rebuilt from the merged leader so that it matches the new
                // endpoints.
                ln.XData = fc.BuildXData();
                ln.DowngradeOpen();
                ents[1].UpgradeOpen();
                ents[1].Erase();
                t.Commit();
            }
            return true;
        }

        /// <summary>
        /// Runs two selections in turn: first the cutters, then the lines to cut. Any failed prompt
        /// returns false, and an empty result at any stage returns true with nothing changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CuttingFaBan()
        {
            TypedValue[] tvs = new TypedValue[4]
            {
                new TypedValue((int)DxfCode.Operator,StringTable.GetString(2700)),
                new TypedValue((int)DxfCode.Start,StringTable.GetString(2710)),
                new TypedValue((int)DxfCode.Start,StringTable.GetString(2734)),
                new TypedValue((int)DxfCode.Operator,StringTable.GetString(2750))
            };
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = StringTable.GetString(2760);
            PromptSelectionResult selRes = Plus.Desk.Editor.GetSelection(pso, new SelectionFilter(tvs));
            if (selRes.Status != PromptStatus.OK)
            {
                return false;
            }
            List<object> cuter = new List<object>();
            //获得要切割的线或点
            using (Transaction t = Plus.Desk.Transaction())
            {
                for (int i = 0; i < selRes.Value.Count; i++)
                {
                    DBObject ent = t.GetObject(selRes.Value[i].ObjectId, OpenMode.ForRead);
                    if (ent is Polyline)
                    {
                        Polyline ln = ent as Polyline;
                        // Only open, straight polylines with two vertices become cutter segments.
                        // Arcs and longer polylines are skipped, and a circle contributes only its
                        // centre.
                        if (!ln.Closed && ln.NumberOfVertices == 2 && ln.GetBulgeAt(0) == 0)
                        {
                            cuter.Add(new LineSegment2d(ln.GetPoint2dAt(0), ln.GetPoint2dAt(1)));
                        }
                    }
                    else if (ent is Circle)
                    {
                        Circle c = ent as Circle;
                        cuter.Add(Extend.ToPoint2d(c.Center));
                    }
                }
            }
            if (cuter.Count == 0)
            {
                return true;
            }
            // The same options object is reused for the second prompt, and only its message
            // changes.
            pso.MessageForAdding = StringTable.GetString(2790);
            tvs = new TypedValue[2]
            {
                new TypedValue((int)DxfCode.Start,StringTable.GetString(2808)),//寻找直线
                new TypedValue((int)DxfCode.ExtendedDataRegAppName,StringTable.GetString(2820))
            };
            selRes = Plus.Desk.Editor.GetSelection(pso, new SelectionFilter(tvs));
            if (selRes.Status != PromptStatus.OK)
            {
                return false;
            }
            // These defaults are replaced by the first qualifying line. If no line qualifies, the
            // method returns before they are read.
            Vector2d direct = Vector2d.XAxis;
            Point2d pt2d = Point2d.Origin;//确定要求的方向
            using (Transaction t = Plus.Desk.Transaction())
            {
                //获得直线信息
                List<ExtendedLine> lns = new List<ExtendedLine>();
                foreach (SelectedObject so in selRes.Value)
                {
                    Line rebar = t.GetObject(so.ObjectId, OpenMode.ForRead) as Line;
                    ResultBuffer rb = rebar.GetXDataForApplication(StringTable.GetString(2836));
                    if (rb == null)
                    {
                        continue;
                    }
                    tvs = rb.AsArray();
                    // A line qualifies only if it carries the marker and is longer than 500 units.
                    // After the first, a line is kept only if its ends lie within 10 units of each
                    // other measured across the first line's direction.
                    if (LineData.HasLineMarker(tvs) && rebar.Length > 500)
                    {
                        Point2d pt0 = Extend.ToPoint2d(rebar.StartPoint);
                        Point2d pt1 = Extend.ToPoint2d(rebar.EndPoint);
                        if (lns.Count == 0)
                        {
                            //第一次
                            direct = pt1 - pt0;
                            direct = direct.GetNormal();
                            pt2d = pt0;
                            lns.Add(new ExtendedLine(rebar, tvs));
                        }
                        else
                        {
                            Vector2d nm = Extend.Perpendicular(direct);
                            double d0 = nm.DotProduct(pt0 - pt2d);
                            double d1 = nm.DotProduct(pt1 - pt2d);
                            if (Math.Abs(d0 - d1) < 10)
                            {
                                lns.Add(new ExtendedLine(rebar, tvs));
                            }
                        }
                    }
                }
                if (lns.Count == 0)
                {
                    return true;
                }
                AxisComparer comparer = new AxisComparer();
                comparer.Axis = direct;
                comparer.Origin = pt2d;
                // Cutters are ordered by their signed offset across the direction. The same order
                // is applied to the lines at CompareSegments, so the i-th line pairs with the i-th
                // cutter.
                cuter.Sort(comparer.CompareByProjection);
                Vector2d normal = Extend.Perpendicular(direct);
                List<object> cuter2 = new List<object>();
                for (int i = 0; i < cuter.Count; i++)
                {
                    if (cuter[i] is Point2d)
                    {
                        // A point cutter becomes a double, its position along direct measured from
                        // pt2d.
                        double d = direct.DotProduct((Point2d)cuter[i] - pt2d);
                        cuter2.Add(d);
                    }
                    else if (cuter[i] is LineSegment2d)
                    {
                        LineSegment2d lnSeg = (LineSegment2d)cuter[i];
                        double d0 = normal.DotProduct(lnSeg.StartPoint - pt2d);
                        double d1 = normal.DotProduct(lnSeg.EndPoint - pt2d);
                        // A segment cutter is kept only if it is parallel to direct within 10
                        // units and spans at least 50 along it. It is stored as Point2d(min, max),
                        // an interval along direct rather than a position; projections 700 and 400
                        // give (400, 700).
                        if (Math.Abs(d0 - d1) < 10)
                        {
                            d0 = direct.DotProduct(lnSeg.StartPoint - pt2d);
                            d1 = direct.DotProduct(lnSeg.EndPoint - pt2d);
                            if (Math.Abs(d0 - d1) >= 50)
                            {
                                cuter2.Add(d0 < d1 ? new Point2d(d0, d1) : new Point2d(d1, d0));
                            }
                        }
                    }
                }
                if (cuter2.Count == 0)
                {
                    return true;
                }
                cuter = cuter2;
                lns.Sort(comparer.CompareSegments);
                int index = 0;
                for (int i = 0; i < lns.Count; i++)
                {
                    ExtendedLine lnEx = lns[i];
                    lnEx.OpenForWrite();
                    // Each line is oriented along direct so that d0 < d1 in the tests below.
                    if (direct.DotProduct(lnEx.GetEndPoint2d() - lnEx.GetStartPoint2d()) < 0)
                    {
                        lnEx.SwapEndpoints();
                    }
                    double d0 = direct.DotProduct(lnEx.GetStartPoint2d() - pt2d);
                    double d1 = direct.DotProduct(lnEx.GetEndPoint2d() - pt2d);
                    // index advances once per line and wraps to 0 when the cutters run out. With 3
                    // lines and 2 cutters, the lines use cutters 0, 1 and 0.
                    if (cuter[index] is double)
                    {
                        double d = (double)cuter[index];
                        // A cut is made only if the point lies more than 100 inside both ends.
                        // With d0 = 0, d1 = 1000 and d = 450, the original line ends at 450 and a
                        // new line is added starting at 450. rbEx is taken before the end point is
                        // moved.
                        if (d0 + 100 < d && d < d1 - 100)
                        {
                            Point2d pt = lnEx.GetStartPoint2d() + direct * (d - d0);
                            LineData rbEx = lnEx.ToLineData();
                            lnEx.SetEndPoint2d(pt);
                            rbEx.SetStartPoint(pt);
                            lnEx.BlendVertexExtension(new Point3d());
                            rbEx.SetStartPoint3d(new Point3d());
                            Plus.Desk.AddEntity(t, rbEx.CreateLine());
                            lnEx.WriteXData();
                        }
                    }
                    else if (cuter[index] is Point2d)
                    {
                        Point2d pt = (Point2d)cuter[index];
                        // The interval must lie more than 100 inside both ends. The original line
                        // keeps its start and ends at the interval's far end pt.Y, and the new
                        // line starts at the near end pt.X, so the two pieces overlap over the
                        // interval. With d0 = 0, d1 = 2000 and (800, 1100), the original covers 0
                        // to 1100 and the new piece starts at 800.
                        if (d0 + 100 < pt.X && pt.Y < d1 - 100)
                        {
                            LineData rb0 = lnEx.ToLineData();
                            lnEx.SetEndPoint2d(lnEx.GetStartPoint2d() + direct * (pt.Y - d0));
                            rb0.SetStartPoint(lnEx.GetStartPoint2d() + direct * (pt.X - d0));
                            lnEx.BlendVertexExtension(new Point3d());
                            rb0.SetStartPoint3d(new Point3d());
                            Plus.Desk.AddEntity(t, rb0.CreateLine());
                            lnEx.WriteXData();
                        }
                    }
                    // Each line is lowered back to read, whether or not it was cut, before the
                    // next one is handled.
                    lnEx.OpenForRead();
                    index++;
                    if (index == cuter.Count)
                    {
                        index = 0;
                    }
                }
                t.Commit();
            }
            return true;
        }
        /// <summary>
        /// Axis and Origin must be set before either method is used as a sort comparison. Both
        /// methods order items by signed offset along the perpendicular of Axis, measured from
        /// Origin.
        /// </summary>
        sealed class AxisComparer
        {
            public Vector2d Axis;
            public Point2d Origin;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int CompareByProjection(object a, object b)
            {
                // Any item that is not a Point2d is cast to LineSegment2d, and a segment is placed
                // by its start point. The first cutter list holds only these two types.
                Point2d pt0 = a is Point2d ? (Point2d)a : ((LineSegment2d)a).StartPoint;
                Point2d pt1 = b is Point2d ? (Point2d)b : ((LineSegment2d)b).StartPoint;
                return (Extend.Perpendicular(Axis).DotProduct(pt0 - Origin)).CompareTo(Extend.Perpendicular(Axis).DotProduct(pt1 - Origin));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int CompareSegments(ExtendedLine a, ExtendedLine b)
            {
                return (Extend.Perpendicular(Axis).DotProduct(a.GetStartPoint2d() - Origin)).CompareTo(Extend.Perpendicular(Axis).DotProduct(b.GetStartPoint2d() - Origin));
            }
        }
    }
}
