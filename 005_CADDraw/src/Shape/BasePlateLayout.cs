/*
 * Turns closed outlines in an AutoCAD drawing into rebar shapes (SteelShape) and the blue closed
 * polylines drawn around them. An outline becomes an OutlineContour in one of three ways:
 * TraceOutlineAt traces the boundary at a picked point, SelectOutlineFromPolyline takes an
 * existing polyline, and ToOutline wraps a polyline bare. Each contour simplifies its vertices,
 * may take joint specs from TEXT labels, and may take edge widths from nearby LINE entities.
 * BuildSteelShapes makes one X shape and one Y shape across a group of contours, while
 * BuildSideShapes lays parallel bars across a single contour at the joint spacing;
 * SortAndGroupShapes and MergeConnectedShapes then collapse neighbouring shapes. State is shared
 * on the layout object: JointSpecX/JointSpecY and OffsetX/OffsetY from the constructor and label
 * overrides, Width_S/Width_E written just before each ewb6fYoY1d(this) call, and polys, which both
 * build methods append to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CADDraw;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Attributes;
using CADDraw.Bases;
using Autodesk.AutoCAD.EditorInput;
using CADDraw.Tool;
using System.Text.RegularExpressions;

namespace CADDraw.Shape
{
    /// <summary>
    /// 底筋生成
    /// </summary>
    public class BasePlateLayout
    {
        /// <summary>
        /// Joint specs for the two bar directions, set by the constructor from JBZJ_PB; a spec read
        /// from a label by TraceOutlineAt or SelectOutlineFromPolyline replaces either one for
        /// every later build on this object.
        /// </summary>
        public PartSpec? JointSpecX;
        public PartSpec? JointSpecY;
        internal List<SteelShape> SteelShapes = new List<SteelShape>();

        /// <summary>
        /// Offsets of the first and last bar from the outline edges in each direction; they stay 50
        /// unless QBJ_PB is a plain integer or matches JB_Alway.UnitD.
        /// </summary>
        public int OffsetX = 50;
        public int OffsetY = 50;

        /// <summary>
        /// Scratch values: the build methods set them from the contour's edge widths just before
        /// calling ewb6fYoY1d(this) on a shape, so at each such call they hold the widths found for
        /// that shape's two ends.
        /// </summary>
        public double Width_S;
        public double Width_E;
        public string Material;
        /// <summary>
        /// The BH_PB setting with every "B" removed.
        /// </summary>
        public string Code = "";
        /// <summary>
        /// Copied from BH_DJ and written as the 1071 XData value of each polyline the build methods
        /// add to polys.
        /// </summary>
        public int BanHou;

        /// <summary>
        /// One blue closed polyline per processed contour, appended in processing order. Nothing
        /// here clears the list, so BuildSteelShapes's use of one index for both polys and polyLs
        /// lines up only when the list starts empty.
        /// </summary>
        public List<Polyline> polys = new List<Polyline>();
        /// <summary>
        /// Reads the current BanData settings: joint specs from JBZJ_PB, Code, BanHou and the
        /// offsets from QBJ_PB. The offsets are computed after the specs because a QBJ_PB formula
        /// uses their Repeats.
        /// </summary>
        public BasePlateLayout()
        {
            Material = "上";
            Code = BanData.Current.BH_PB.Replace("B", "");
            // JBZJ_PB may hold two specs separated by a space, with the first going to X and the
            // second to Y; without a space, one spec serves both directions.
            if (BanData.Current.JBZJ_PB.Contains(" "))
            {
                JointSpecX = new PartSpec(BanData.Current.JBZJ_PB.Split(' ')[0]);
                JointSpecY = new PartSpec(BanData.Current.JBZJ_PB.Split(' ')[1]);
            }
            else
            {
                JointSpecX = new PartSpec(BanData.Current.JBZJ_PB);
                JointSpecY = new PartSpec(BanData.Current.JBZJ_PB);
            }
            BanHou = BanData.Current.BH_DJ;
            if (!JointSpecX.HasValue)
            {
                JointSpecX = PartSpec.JJ14;
            }
            if (!JointSpecY.HasValue)
            {
                JointSpecY = JointSpecX.Value;
            }
            // A plain integer is used directly, so "80" gives 80 for both offsets. Text matching
            // JB_Alway.UnitD has each "20D" replaced by that direction's Repeats and goes to
            // Tools.CalcByJs, and the result is truncated to int. Any other text keeps the default
            // 50.
            if (Regex.IsMatch(BanData.Current.QBJ_PB, @"^(\d+)$"))
            {
                OffsetX = int.Parse(BanData.Current.QBJ_PB);
                OffsetY = int.Parse(BanData.Current.QBJ_PB);
            }
            else if (Regex.IsMatch(BanData.Current.QBJ_PB, JB_Alway.UnitD))
            {
                OffsetX = (int)Tools.CalcByJs(Regex.Replace(BanData.Current.QBJ_PB, "20D", JointSpecX.Value.Repeats.ToString()));
                OffsetY = (int)Tools.CalcByJs(Regex.Replace(BanData.Current.QBJ_PB, "20D", JointSpecY.Value.Repeats.ToString()));
            }

            // This replaces the "上" set at the top, so Material comes from EMenu.Current.ZG.
            Material = EMenu.Current.ZG;
        }

        /// <summary>
        /// 提取钢筋
        /// </summary>
        /// <param name="polyLs"></param> 边线数组
        /// <returns></returns>
        internal bool BuildSteelShapes(List<OutlineContour> polyLs, List<SteelShape> steelX, List<SteelShape> steelY)
        {
            // Builds one X shape and one Y shape spanning the combined bounds of all contours in
            // polyLs and appends them to steelX and steelY. Tilted contours are first turned flat,
            // then each is copied into a blue polyline in polys and added into totalBounds. Each
            // shape runs between two of the four box sides through a chosen point, and its bar
            // count comes from the length measured along the other shape. Shapes and polylines are
            // turned back at the end, but polyLs is changed in place and stays in the flattened
            // frame.
            Bounds.PointBounds totalBounds = Bounds.PointBounds.Empty;

            // 当前处理切基线还是切边线
            int csLx = 1;

            // dir stays 0 when the first edge is nearly axis-aligned, and the later "dir != 0"
            // checks then skip both rotations.
            double dir = 0;//偏移角度
            Point2d ptDir = new Point2d();
            // The check uses absolute differences. The outline counts as tilted when vertex 0 and
            // vertex 1 of the first contour differ by more than 50 in X or in Y. Then dir is that edge's angle,
            // and every contour is turned by -dir about vertex 0 so the edge lies along the X
            // axis.
            if (Math.Abs(polyLs[0][0].X - polyLs[0][1].X) > 50 || Math.Abs(polyLs[0][0].Y - polyLs[0][1].Y) > 50)
            {
                //不平的底筋
                Vector2d vecDir = (polyLs[0][1] - polyLs[0][0]).GetNormal();
                // Example: vertex 0 at (0,0) and vertex 1 at (0,1000) give an angle of π/2, so
                // every point turns by -π/2. An edge from (0,0) to (1000,0) also passes the test,
                // but its angle is 0, so nothing rotates.
                dir = vecDir.Angle;
                ptDir = polyLs[0][0];
            }

            for (int i = 0; i < polyLs.Count; i++)
            {
                if (dir != 0)
                {
                    for (int j = 0; j < polyLs[i].Count; j++)
                    {
                        // Points are rotated before the bounds are taken, so totalBounds and the
                        // polylines built below are all in the flattened frame.
                        polyLs[i][j] = polyLs[i][j].RotateBy(-dir, ptDir);
                    }
                }

                //把移动的结果写入边线组
                Bounds.PointBounds aline = polyLs[i].GetBounds();
                // lastX and lastY hold e9T7jfdo53 and P2A7WIxnG1 of the bounds before contour i is
                // added; comparing them afterwards shows which one grew, and that choice sets
                // csLx.
                double lastX = totalBounds.e9T7jfdo53();
                double lastY = totalBounds.P2A7WIxnG1();
                totalBounds.DO33yV5sC4(aline.MLI7P5tDaD());
                totalBounds.DO33yV5sC4(aline.Agk7XfDMUt());
                totalBounds.DO33yV5sC4(aline.si677Dev9W());
                totalBounds.DO33yV5sC4(aline.sdN7RBbBpd());
                // From the second contour on, csLx becomes 2 if e9T7jfdo53 grew, else 1 if
                // P2A7WIxnG1 grew. If neither grew, it keeps its earlier value, so the last
                // contour that grew one of them decides.
                if (i > 0)
                {
                    if (totalBounds.e9T7jfdo53() > lastX)
                    {
                        csLx = 2;
                    }
                    else if (totalBounds.P2A7WIxnG1() > lastY)
                    {
                        csLx = 1;
                    }
                }

                // 创建隔开边线的机制
                Polyline newPl = new Polyline();
                // The polyline copies the contour's simplified points rather than the source
                // polyline, so its segment indices match the contour's Widths indices used with
                // FindSegmentIndex below.
                for (int j = 0; j < polyLs[i].Count; j++)
                {
                    newPl.AddVertexAt(j, polyLs[i].Points[j], 0, 0, 0);
                }

                newPl.ConstantWidth = 50;
                newPl.Color = Autodesk.AutoCAD.Colors.Color.FromColor(System.Drawing.Color.Blue);
                newPl.Closed = true;
                // XData carries AutoDraw.AppName, the integer 0 and BanHou.
                ResultBuffer rb = new ResultBuffer(
                    new TypedValue(1001, AutoDraw.AppName),
                    new TypedValue(1070, 0),
                    new TypedValue(1071, BanHou));
                newPl.XData = rb;

                polys.Add(newPl);
            }

            // Four segments chained through four point values of totalBounds, each starting where
            // the previous one ends. The Y shape runs between borderLines[1] and borderLines[3],
            // and the X shape between borderLines[0] and borderLines[2].
            List<LineSegment2d> borderLines = new List<LineSegment2d>();
            borderLines.Add(new LineSegment2d(totalBounds.MLI7P5tDaD(), totalBounds.si677Dev9W()));
            borderLines.Add(new LineSegment2d(totalBounds.si677Dev9W(), totalBounds.sdN7RBbBpd()));
            borderLines.Add(new LineSegment2d(totalBounds.sdN7RBbBpd(), totalBounds.Agk7XfDMUt()));
            borderLines.Add(new LineSegment2d(totalBounds.Agk7XfDMUt(), totalBounds.MLI7P5tDaD()));

            var shapeY = new SteelShape();
            var shapeX = new SteelShape();

            Point2d startPt = borderLines[0].StartPoint;
            Point2d endPt = borderLines[0].EndPoint;
            Point2d topPt = startPt;
            Tools.SortPoint(ref startPt, ref endPt);
            // topPt is the point the Y shape passes through. With csLx 2 it lies along
            // borderLines[1], chosen by that side's length; otherwise it is Tools.MiddlePoint of
            // the last polyline. Example: a side 1800 long puts it 550 past the midpoint toward
            // the side's end point, one 2400 long puts it 700 past, and one of 1500 or less uses
            // the midpoint itself.
            if (csLx == 2)
            {
                if (borderLines[1].Length > 1500)
                {
                    if (borderLines[1].Length < 2000) // 两个反之间画一条线
                    {
                        topPt = borderLines[1].MidPoint + borderLines[1].Direction.GetNormal() * 550;
                    }
                    else // 两个反之间画一条线
                    {
                        topPt = borderLines[1].MidPoint + borderLines[1].Direction.GetNormal() * 700;
                    }
                }
                else // 一个反
                {
                    topPt = borderLines[1].MidPoint;
                }
            }
            else
            {
                topPt = Tools.MiddlePoint(polys[polys.Count - 1]).ToPoint2d();
            }

            // The Y shape is the segment between the points of borderLines[1] and borderLines[3]
            // nearest topPt, ordered afterwards by Tools.SortPoint.
            startPt = borderLines[1].GetClosestPointTo(topPt).Point;
            endPt = borderLines[3].GetClosestPointTo(topPt).Point;

            Tools.SortPoint(ref startPt, ref endPt);

            shapeY.Spt = startPt.ToPoint3d();
            shapeY.Ept = endPt.ToPoint3d();
            // Finds the polyline nearest the shape's start. Because the comparison is strict, the
            // earlier polyline wins on equal distances; the index found is then also used in
            // polyLs.
            int nearest = 0;
            double nearestDist = double.MaxValue;
            for (int i = 0; i < polys.Count; i++)
            {
                Point3d closest = polys[i].GetClosestPointTo(shapeY.Spt, false);
                double dist = closest.DistanceTo(shapeY.Spt);
                if (nearestDist > dist)
                {
                    nearest = i;
                    nearestDist = dist;
                }
            }
            // The start width comes from the contour edge that FindSegmentIndex finds under the
            // start point. When no edge is found, it uses edge 1 if it exists and is nonzero, else
            // edge 0.
            if (FindSegmentIndex(shapeY.Spt, polys[nearest]) != -1)
            {
                Width_S = polyLs[nearest].Widths[FindSegmentIndex(shapeY.Spt, polys[nearest])];
            }
            else if (polyLs[nearest].Widths.Count > 1 && polyLs[nearest].Widths[1] != 0)
            {
                Width_S = polyLs[nearest].Widths[1];
            }
            else
            {
                Width_S = polyLs[nearest].Widths[0];
            }

            nearest = 0;
            nearestDist = double.MaxValue;
            for (int i = 0; i < polys.Count; i++)
            {
                Point3d closest = polys[i].GetClosestPointTo(shapeY.Ept, false);
                double dist = closest.DistanceTo(shapeY.Ept);
                if (nearestDist > dist)
                {
                    nearest = i;
                    nearestDist = dist;
                }
            }
            // The same search for the end point, with edge 3 as the preferred fallback instead of
            // edge 1.
            if (FindSegmentIndex(shapeY.Ept, polys[nearest]) != -1)
            {
                Width_E = polyLs[nearest].Widths[FindSegmentIndex(shapeY.Ept, polys[nearest])];
            }
            else if (polyLs[nearest].Widths.Count > 3 && polyLs[nearest].Widths[3] != 0)
            {
                Width_E = polyLs[nearest].Widths[3];
            }
            else
            {
                Width_E = polyLs[nearest].Widths[0];
            }

            // 切割补齐
            Point3dCollection crossPts = new Point3dCollection();
            // Each polyline is intersected with the Y shape's line extended both ways, and
            // crossPts gathers the results polyline by polyline.
            for (int i = 0; i < polys.Count; i++)
            {
                polys[i].IntersectWith(shapeY.GetLine(false, true, -1), Intersect.ExtendBoth, crossPts, new IntPtr(0), new IntPtr(0));
            }
            // Bubble sort of the crossings along the line. Each adjacent pair's direction is
            // folded into 0..π; within 45° of the X axis the pair is put in ascending X, otherwise
            // in ascending Y. Example: (500,0) before (100,0) gives angle π, which is above 0.75π,
            // so the two swap into X order.
            for (int i = 0; i < crossPts.Count - 1; i++)
            {
                for (int j = 0; j < crossPts.Count - 1; j++)
                {
                    var a = crossPts[j];
                    var b = crossPts[j + 1];
                    double angle = (b - a).GetNormal().GetAngleTo(Vector3d.XAxis, Vector3d.ZAxis);
                    while (angle > Math.PI)
                    {
                        angle -= Math.PI;
                    }
                    if (angle < Math.PI * 0.25 || angle > Math.PI * 0.75)
                    {
                        if (a.X > b.X)
                        {
                            var t = a;
                            a = b;
                            b = t;
                        }
                    }
                    else if (a.Y > b.Y)
                    {
                        var t = a;
                        a = b;
                        b = t;
                    }
                    crossPts[j] = a;
                    crossPts[j + 1] = b;
                }

            }
            // At this call Width_S and Width_E hold the widths found for the Y shape's ends.
            shapeY.ewb6fYoY1d(this);


            // After sorting, crossings 1–2, 3–4 and so on lie between contours, so the net length
            // is the span minus those gaps. Example: a 6000 span crossed at 0, 2000, 2300 and 6000
            // loses the 300 gap and leaves 5700.
            var span = endPt - startPt;
            double netLength = span.Length;
            for (int i = 1; i < crossPts.Count - 1; i = i + 1 + 1)
            {
                netLength -= crossPts[i].DistanceTo(crossPts[i + 1]);
            }
            // borderLines[1]'s direction, folded into 0..π, decides whether the X or the Y spec
            // and offset apply; within 45° of the X axis counts as horizontal.
            bool isHorizontal = false;
            var borderDir = borderLines[1].Direction;
            double borderAngle = borderDir.Angle;
            while (borderAngle > Math.PI)
            {
                borderAngle -= Math.PI;
            }
            if (borderAngle < Math.PI * 0.25 || borderAngle > Math.PI * 0.75)
            {
                isHorizontal = true;
            }

            // The X shape's bar count comes from the net length measured along the Y shape, passed
            // with the chosen Repeats and offset to Tools.GetQuantity. shapeY.SL is filled the
            // same way further down from the X shape's length.
            shapeX.SL = Tools.GetQuantity(netLength, (isHorizontal ? JointSpecX : JointSpecY).Value.Repeats, (isHorizontal ? OffsetX : OffsetY));

            // The X shape repeats the steps above with the roles swapped. It runs from
            // borderLines[0] to borderLines[2], and its point is chosen along borderLines[0] when
            // csLx is 1; otherwise it is the last polyline's middle point.
            startPt = borderLines[1].StartPoint;
            endPt = borderLines[1].EndPoint;
            topPt = startPt;
            Tools.SortPoint(ref startPt, ref endPt);
            if (csLx == 1)
            {
                if (borderLines[0].Length > 1500)
                {
                    if (borderLines[0].Length < 2000) // 两个反之间画一条线
                    {
                        topPt = borderLines[0].MidPoint + borderLines[0].Direction.GetNormal() * 550;
                    }
                    else // 两个反之间画一条线
                    {
                        topPt = borderLines[0].MidPoint + borderLines[0].Direction.GetNormal() * 700;
                    }
                }
                else // 一个反
                {
                    topPt = borderLines[0].MidPoint;
                }
            }
            else
            {
                topPt = Tools.MiddlePoint(polys[polys.Count - 1]).ToPoint2d();
            }
            startPt = borderLines[0].GetClosestPointTo(topPt).Point;
            endPt = borderLines[2].GetClosestPointTo(topPt).Point;
            Tools.SortPoint(ref startPt, ref endPt);
            shapeX.Spt = startPt.ToPoint3d();
            shapeX.Ept = endPt.ToPoint3d();

            nearest = 0;
            nearestDist = double.MaxValue;
            for (int i = 0; i < polys.Count; i++)
            {
                Point3d closest = polys[i].GetClosestPointTo(shapeX.Spt, false);
                double dist = closest.DistanceTo(shapeX.Spt);
                if (nearestDist > dist)
                {
                    nearest = i;
                    nearestDist = dist;
                }
            }
            // Unlike the Y shape, the X shape's width falls back straight to edge 0 when no edge
            // lies under the point.
            if (FindSegmentIndex(shapeX.Spt, polys[nearest]) != -1)
            {
                Width_S = polyLs[nearest].Widths[FindSegmentIndex(shapeX.Spt, polys[nearest])];
            }
            else
            {
                Width_S = polyLs[nearest].Widths[0];
            }

            nearest = 0;
            nearestDist = double.MaxValue;
            for (int i = 0; i < polys.Count; i++)
            {
                Point3d closest = polys[i].GetClosestPointTo(shapeX.Ept, false);
                double dist = closest.DistanceTo(shapeX.Ept);
                if (nearestDist > dist)
                {
                    nearest = i;
                    nearestDist = dist;
                }
            }
            if (FindSegmentIndex(shapeX.Ept, polys[nearest]) != -1)
            {
                Width_E = polyLs[nearest].Widths[FindSegmentIndex(shapeX.Ept, polys[nearest])];
            }
            else
            {
                Width_E = polyLs[nearest].Widths[0];
            }


            // 切割补齐 
            crossPts = new Point3dCollection();
            // crossPts is recreated so the Y shape's crossings do not mix into the X shape's.
            for (int i = 0; i < polys.Count; i++)
            {
                polys[i].IntersectWith(shapeX.GetLine(false, true, -1), Intersect.ExtendBoth, crossPts, new IntPtr(0), new IntPtr(0));
            }

            for (int i = 0; i < crossPts.Count - 1; i++)
            {
                for (int j = 0; j < crossPts.Count - 1; j++)
                {
                    var a = crossPts[j];
                    var b = crossPts[j + 1];
                    double angle = (b - a).GetNormal().GetAngleTo(Vector3d.XAxis, Vector3d.ZAxis);
                    while (angle > Math.PI)
                    {
                        angle -= Math.PI;
                    }
                    if (angle < Math.PI * 0.25 || angle > Math.PI * 0.75)
                    {
                        if (a.X > b.X)
                        {
                            var t = a;
                            a = b;
                            b = t;
                        }
                    }
                    else if (a.Y > b.Y)
                    {
                        var t = a;
                        a = b;
                        b = t;
                    }
                    crossPts[j] = a;
                    crossPts[j + 1] = b;
                }

            }

            shapeX.ewb6fYoY1d(this);


            span = endPt - startPt;
            netLength = span.Length;
            for (int i = 1; i < crossPts.Count - 1; i = i + 1 + 1)
            {
                netLength -= crossPts[i].DistanceTo(crossPts[i + 1]);
            }
            isHorizontal = false;
            borderDir = borderLines[0].Direction;
            borderAngle = borderDir.Angle;
            while (borderAngle > Math.PI)
            {
                borderAngle -= Math.PI;
            }
            if (borderAngle < Math.PI * 0.25 || borderAngle > Math.PI * 0.75)
            {
                isHorizontal = true;
            }

            // Mirrors shapeX.SL above, using the net length along the X shape and borderLines[0]'s
            // direction.
            shapeY.SL = Tools.GetQuantity(netLength, (isHorizontal ? JointSpecX : JointSpecY).Value.Repeats, (isHorizontal ? OffsetX : OffsetY));


            // 转换回去……
            if (dir != 0)
            {
                // 处理钢筋
                shapeY.Spt = shapeY.Spt.ToPoint2d().RotateBy(dir, ptDir).ToPoint3d();
                shapeY.Ept = shapeY.Ept.ToPoint2d().RotateBy(dir, ptDir).ToPoint3d();
                shapeX.Spt = shapeX.Spt.ToPoint2d().RotateBy(dir, ptDir).ToPoint3d();
                shapeX.Ept = shapeX.Ept.ToPoint2d().RotateBy(dir, ptDir).ToPoint3d();
                // The polylines turn back with a rotation by +dir about the Z axis through ptDir,
                // undoing the -dir applied to the contours before they were copied.
                for (int i = 0; i < polys.Count; i++)
                {
                    Matrix3d rotMat = Matrix3d.Rotation(dir, Vector3d.ZAxis, ptDir.ToPoint3d());
                    polys[i].TransformBy(rotMat);
                }
            }

            // Results are appended, so steelX and steelY keep any shapes they held before the
            // call.
            steelX.Add(shapeX);
            steelY.Add(shapeY);

            return true;
        }
        /// <summary>
        /// 拉筋与拉筋搭接
        /// </summary>
        /// <param name="steels"></param>
        internal List<SteelShape> SortAndGroupShapes(List<SteelShape> steels)
        {
            // Orders the shapes across their direction, then collapses runs of them. Runs where
            // neighbours satisfy cni6pFSqTZ are type 2 and go to MergeConnectedShapes. Runs of at
            // least three whose lengths change by nearly the same step each time are type 1 and
            // are represented by their middle shape. Anything else is type 0 and kept one by one.
            // The input list is reordered in place, and an empty list gives an empty result.
            List<SteelShape> steelS = new List<SteelShape>();
            if (steels.Count > 0)
            {
                // vec is the first shape's direction turned 90° counterclockwise. The bubble sort
                // swaps neighbours whose start points step more than 90° away from vec, so starts
                // end up advancing along vec. Example: two shapes pointing +X that start at y 200
                // and y 0 get vec +Y and are swapped so the y 0 shape comes first.
                Vector3d vec = (steels[0].Ept - steels[0].Spt).GetNormal().RotateBy(Math.PI * .5, Vector3d.ZAxis);
                for (int i = 0; i < steels.Count - 1; i++)
                {
                    for (int j = 0; j < steels.Count - 1; j++)
                    {
                        Vector3d v = (steels[j + 1].Spt - steels[j].Spt).GetNormal();
                        if (v.GetAngleTo(vec) > Math.PI * 0.5)
                        {
                            var t = steels[j];
                            steels[j] = steels[j + 1];
                            steels[j + 1] = t;
                        }
                    }
                }
                List<Tuple<List<SteelShape>, int>> arr = new List<Tuple<List<SteelShape>, int>>();
                List<SteelShape> tempSteels = new List<SteelShape>();

                // type is the kind of the open group: 0 single, 1 evenly stepped lengths, 2
                // connected by cni6pFSqTZ.
                int type = 0;
                for (int i = 0; i < steels.Count; i++)
                {
                    #region 确定类型
                    if (tempSteels.Count == 0)
                    {
                        // A new group becomes type 2 when this shape and the next pass cni6pFSqTZ.
                        // Otherwise, if two more follow and the length step changes by under 75,
                        // the three are taken at once as type 1, and i advances twice so they are
                        // not revisited. Example: lengths 1000, 1200, 1400 give steps 200 and 200,
                        // a difference of 0, so type 1; lengths 1000, 1200, 1500 differ by 100 and
                        // do not.
                        if (steels.Count - i > 1 && steels[i].cni6pFSqTZ(steels[i + 1]))
                        {
                            type = 2;
                            tempSteels.Add(steels[i]);
                        }
                        else if (steels.Count - i > 2 && Math.Abs(steels[i + 2].Length - steels[i + 1].Length - (steels[i + 1].Length - steels[i].Length)) < 75)
                        {
                            type = 1;
                            tempSteels.Add(steels[i]);
                            i++;
                            tempSteels.Add(steels[i]);
                            i++;
                            tempSteels.Add(steels[i]);
                        }
                        else
                        {
                            type = 0;
                            tempSteels.Add(steels[i]);
                        }
                    }
                    else if (type == 1)
                    {
                        // A type 1 group ends when the next shape connects by cni6pFSqTZ or breaks
                        // the length step. i-- lets that shape open the next group.
                        if (steels[i].cni6pFSqTZ(tempSteels[tempSteels.Count - 1]))
                        {
                            // ToArray().ToList() stores a copy, so clearing tempSteels next does
                            // not empty the stored group.
                            arr.Add(new Tuple<List<SteelShape>, int>(tempSteels.ToArray().ToList(), type));
                            tempSteels.Clear();
                            i--;
                        }
                        else if (Math.Abs(steels[i].Length - tempSteels[tempSteels.Count - 1].Length - (tempSteels[tempSteels.Count - 1].Length - tempSteels[tempSteels.Count - 2].Length)) < 75)
                        {
                            tempSteels.Add(steels[i]);
                        }
                        else
                        {
                            arr.Add(new Tuple<List<SteelShape>, int>(tempSteels.ToArray().ToList(), type));
                            tempSteels.Clear();
                            i--;
                        }
                    }
                    else if (type == 2)
                    {
                        if (steels[i].cni6pFSqTZ(tempSteels[tempSteels.Count - 1]))
                        {
                            tempSteels.Add(steels[i]);
                        }
                        else
                        {
                            arr.Add(new Tuple<List<SteelShape>, int>(tempSteels.ToArray().ToList(), type));
                            tempSteels.Clear();
                            i--;
                        }
                    }
                    else if (type == 0)
                    {
                        // A type 0 group holds one shape. A connected next shape turns it into
                        // type 2; otherwise the group closes at once.
                        if (steels[i].cni6pFSqTZ(tempSteels[tempSteels.Count - 1]))
                        {
                            type = 2;
                            tempSteels.Add(steels[i]);
                        }
                        else if (tempSteels.Count > 2 && Math.Abs(steels[i].Length - tempSteels[tempSteels.Count - 1].Length - (tempSteels[tempSteels.Count - 1].Length - tempSteels[tempSteels.Count - 2].Length)) < 75)
                        {
                            type = 1;
                            tempSteels.Add(steels[i]);
                        }
                        else
                        {
                            arr.Add(new Tuple<List<SteelShape>, int>(tempSteels.ToArray().ToList(), type));
                            tempSteels.Clear();
                            i--;
                        }
                    }

                    #endregion
                }
                // The last open group is stored after the loop, because inside it a group closes
                // only when a following shape breaks it.
                if (tempSteels.Count > 0)
                {
                    arr.Add(new Tuple<List<SteelShape>, int>(tempSteels.ToArray().ToList(), type));
                    tempSteels.Clear();
                }

                for (int i = 0; i < arr.Count; i++)
                {
                    tempSteels = new List<SteelShape>();
                    tempSteels = arr[i].Item1;
                    type = arr[i].Item2;
                    // A type 1 group shrinks to its middle shape, at index Count/2 (index 2 of 5).
                    // That shape takes the group size as SL and gets DkL6x0HbcN from the first and
                    // last starts, each pushed outward by half its JbZj.Repeats; its JieTous are
                    // cleared.
                    if (type == 1)
                    {
                        // 调整中心点
                        SteelShape c = tempSteels[tempSteels.Count / 2];
                        if (tempSteels.Count > 1)
                        {
                            double maxLen = tempSteels.Max(t => t.Length);
                            double minLen = tempSteels.Min(t => t.Length);
                            // CD receives the Tools.ceiling values of the shortest and longest
                            // lengths joined by "*", but only when that text contains "-".
                            string jS = Tools.ceiling(minLen, 5) + "*" + Tools.ceiling(maxLen, 5);
                            if (jS.Contains("-"))
                            {
                                c.CD = jS;
                            }
                            c.SL = tempSteels.Count();
                            Point3d firstPt = tempSteels[0].Spt;
                            Point3d lastPt = tempSteels[tempSteels.Count - 1].Spt;
                            c.DkL6x0HbcN(firstPt.Add((firstPt - lastPt).GetNormal() * c.JbZj.Repeats / 2), lastPt.Add((lastPt - firstPt).GetNormal() * c.JbZj.Repeats / 2));
                            c.JieTous.Clear();
                            steelS.Add(c);
                        }
                        else if (tempSteels.Count == 1)
                        {
                            steelS.Add(tempSteels[0]);
                        }
                    }
                    else if (type == 2)
                    {
                        // Connected runs are merged. MergeConnectedShapes removes the first item
                        // from the group list it is given.
                        steelS.AddRange(MergeConnectedShapes(tempSteels));
                    }
                    else if (type == 0)
                    {
                        // Each single shape gets DkL6x0HbcN with both points set to its start,
                        // pushed sideways (90° counterclockwise from its direction) by half its
                        // JbZj.Repeats.
                        for (int j = 0; j < tempSteels.Count; j++)
                        {
                            SteelShape steel = tempSteels[j];
                            steel.DkL6x0HbcN(tempSteels[j].Spt.Add((tempSteels[j].Ept - tempSteels[j].Spt).GetNormal().RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * tempSteels[j].JbZj.Repeats / 2), tempSteels[j].Spt.Add((tempSteels[j].Ept - tempSteels[j].Spt).GetNormal().RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * tempSteels[j].JbZj.Repeats / 2));
                            steelS.Add(tempSteels[j]);
                        }
                    }
                }
            }
            return steelS;
        }
        /// <summary>
        /// 提取扭折线
        /// </summary>
        /// <param name="polyline"></param>
        internal OutlineContour ToOutline(Polyline polyline)
        {
            // Wraps a polyline as an OutlineContour with tolerance 50 and the six-vertex squaring
            // step off. It reads no labels, so the widths stay 0, and it returns null when fewer
            // than three vertices survive. A null AnchorPoint makes BuildSideShapes start from
            // edge 0.
            OutlineContour aLine = new OutlineContour(polyline, 50, true);
            if (aLine.Count < 3)
            {
                return null;
            }
            aLine.AnchorPoint = null;
            return aLine;
        }
        /// <summary>
        /// 合并钢筋
        /// </summary>
        /// <param name="steels"></param>
        internal List<SteelShape> MergeConnectedShapes(List<SteelShape> steels)
        {
            // Repeatedly takes the first remaining shape and folds into it every other shape that
            // passes cni6pFSqTZ against it, adding their SL; shapes that do not match wait for a
            // later pass. Only the first RemoveAt touches the caller's list, because later passes
            // work on a fresh list. Each pass yields one result shape.
            List<SteelShape> steelS = new List<SteelShape>();
            while (steels.Count > 0)
            {
                var steel = steels[0];
                steels.RemoveAt(0);
                List<SteelShape> list = new List<SteelShape>();
                // s2 and e2 keep the taken shape's original ends, while s1 and e1 follow the
                // latest match. With several matches, the final Spt and Ept lie midway between the
                // original ends and those of the last match, and later matches are tested against
                // the already-moved shape. Example: starts at (0,0) and (0,400) give Spt (0,200).
                Point3d s1 = steel.Spt;
                Point3d s2 = steel.Spt;
                Point3d e1 = steel.Ept;
                Point3d e2 = steel.Ept;
                foreach (var item in steels)
                {
                    if (item.cni6pFSqTZ(steel))
                    {
                        s1 = item.Spt;
                        e1 = item.Ept;
                        // DkL6x0HbcN gets the span between the two starts, with each end pushed
                        // outward along that span by half of JbZj.Repeats.
                        steel.DkL6x0HbcN(s2.Add((s2 - s1).GetNormal() * steel.JbZj.Repeats / 2), s1.Add((s1 - s2).GetNormal() * steel.JbZj.Repeats / 2));
                        steel.Spt = Tools.MidPoint(s1, s2);
                        steel.Ept = Tools.MidPoint(e1, e2);
                        steel.SL += item.SL;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                steels = list;
                steelS.Add(steel);
            }

            return steelS;
        }
        /// <summary>
        /// 向量投影
        /// </summary>
        /// <param name="p">需要偏移的点</param>
        /// <param name="p1">向量的起点</param>
        /// <param name="p2">向量的终点</param>
        internal static Point2d ProjectOntoLine(Point2d p, Point2d p1, Point2d p2)
        {
            // Projects p onto the line through p1 and p2 by scaling the unit direction with the
            // dot product of p - p1. Example: p (3,4) on the line from (0,0) to (10,0) gives
            // (3,0).
            Vector2d p1p2 = (p2 - p1).GetNormal();
            Vector2d proj = (p1p2.X * (p - p1).X + p1p2.Y * (p - p1).Y) * p1p2;
            return p1 + proj;
        }
        /// <summary>
        /// 按边线提取
        /// </summary>
        /// <returns></returns>
        internal bool BuildSideShapes(OutlineContour temp, List<SteelShape> steelX, List<SteelShape> steelY)
        {
            // Lays parallel bars across one contour. It picks a reference edge and derives two
            // perpendicular unit directions from it. It finds the contour's extreme vertices along
            // each direction, then sweeps a cutting line from one extreme toward the other in
            // steps of the joint Repeats. Each inside span at least 200 long becomes a SteelShape
            // with SL 1: bars along v11 go to steelX, bars along v21 to steelY. The contour's
            // polyline is added to polys first.
            Polyline p = new Polyline();
            for (int i = 0; i < temp.Count; i++)
            {
                p.AddVertexAt(i, temp.Points[i], 0, 0, 0);
            }

            p.ConstantWidth = 50;
            p.Color = Autodesk.AutoCAD.Colors.Color.FromColor(System.Drawing.Color.Blue);
            p.Closed = true;
            ResultBuffer rb = new ResultBuffer(
                new TypedValue(1001, AutoDraw.AppName),
                new TypedValue(1070, 0),
                new TypedValue(1071, BanHou));
            p.XData = rb;
            polys.Add(p);

            // index picks the reference edge: the first segment containing the polyline point
            // nearest AnchorPoint. It stays 0 when there is no anchor or no segment matches.
            int index = 0;
            if (temp.AnchorPoint.HasValue)
            {
                var closestPoint = p.GetClosestPointTo(temp.AnchorPoint.Value, false);
                for (int i = 0; i < p.NumberOfVertices; i++)
                {
                    if (p.GetLineSegment2dAt(i).IsOn(closestPoint.ToPoint2d()))
                    {
                        index = i;
                        break;
                    }
                }
            }
            // v1 and v2 are the reference edge and the next one; the sign of their cross product
            // shows which way the outline turns between them.
            Vector2d v1 = temp[index + 1] - temp[index];
            Vector2d v11 = v1.GetNormal();
            Vector2d v2 = temp[index + 2] - temp[index + 1];
            Vector2d v21 = v2.GetNormal();
            // 第一条和第二条向量的方向
            int abc = 1; //方向。可以用cross,(v1.X * v2.Y – v1.Y * v2.X) 返回+正数是顺过来的，返回-负数是逆时针，夹角小于90°时抓下来的有问题

            // v21 becomes v11 turned 90° toward the side the next edge turns to (counterclockwise
            // when the cross product is positive), so at a convex corner it points into the
            // outline.
            if (v1.X * v2.Y - v1.Y * v2.X < 0)
            {
                abc = -1;
            }
            v21 = v11.RotateBy(Math.PI / 2 * abc);

            // When the reference edge is within 45° of vertical (angle to X between π/4 and 3π/4),
            // the two directions swap so that v11 is the one nearer the X axis.
            double angle_v1 = v1.GetAngleTo(Vector2d.XAxis);
            if (angle_v1 > Math.PI * 0.25 && angle_v1 < Math.PI * 0.75)
            {
                var t = v21;
                v21 = v11;
                v11 = t;
            }

            // Extremes are found by projection. maxPt and minPt are the vertices with the largest
            // and smallest dot product with v11; along v21 the names are crossed, with minPt2
            // getting the largest projection and maxPt2 the smallest. All start at vertex 0, and
            // the else-if keeps one vertex from updating both ends of the same axis.
            double maxProduct = v11.X * temp.Points[0].X + v11.Y * temp.Points[0].Y;
            double minProduct = v11.X * temp.Points[0].X + v11.Y * temp.Points[0].Y;
            double maxProduct2 = v21.X * temp.Points[0].X + v21.Y * temp.Points[0].Y;
            double minProduct2 = v21.X * temp.Points[0].X + v21.Y * temp.Points[0].Y;
            Point2d maxPt = temp.Points[0];
            Point2d minPt = temp.Points[0];
            Point2d maxPt2 = temp.Points[0];
            Point2d minPt2 = temp.Points[0];
            Point2d zPt1 = temp.Points[0];
            for (int i = 0; i < p.NumberOfVertices; i++)
            {
                double product = p.GetPoint2dAt(i).X * v11.X + p.GetPoint2dAt(i).Y * v11.Y;
                double product2 = p.GetPoint2dAt(i).X * v21.X + p.GetPoint2dAt(i).Y * v21.Y;
                if (product > maxProduct)
                {
                    maxPt = p.GetPoint2dAt(i);
                    maxProduct = product;
                }
                else if (product < minProduct)
                {
                    minPt = p.GetPoint2dAt(i);
                    minProduct = product;
                }

                if (product2 > maxProduct2)
                {
                    minPt2 = p.GetPoint2dAt(i);
                    maxProduct2 = product2;
                }
                else if (product2 < minProduct2)
                {
                    maxPt2 = p.GetPoint2dAt(i);
                    minProduct2 = product2;
                }
            }
            // The first sweep starts OffsetX past the vertex with the smallest v21 projection and
            // heads toward the largest. eps00 is zPt1's signed distance to that far vertex along
            // v21, negative while zPt1 is short of it.
            zPt1 = maxPt2;
            Point2d zPt2 = minPt2;
            zPt1 = zPt1.Add(v21 * OffsetX);
            double eps00 = (zPt1 - zPt2).X * v21.X + (zPt1 - zPt2).Y * v21.Y;
            // The sweep runs while the remaining distance exceeds JointSpecY.Repeats + OffsetX +
            // JointSpecY.Repeats × EMenu.Current.Gssr, stepping by JointSpecX.Repeats. Example
            // with both Repeats 200, OffsetX 50, Gssr 0.5 and an outline 1000 across: the
            // threshold is 350, so bars are cut at 50, 250 and 450. At 650 the remaining 350 stops
            // the loop, and the block after it adds bars at 650 and 950.
            while (Math.Abs(eps00) > JointSpecY.Value.Repeats + OffsetX + JointSpecY.Value.Repeats * EMenu.Current.Gssr)
            {
                // The cutting line runs along v11 through zPt1 and reaches twice the minPt–maxPt
                // distance each way.
                Point3d p1 = zPt1.Add(v11 * (minPt - maxPt).Length * 2).ToPoint3d();
                Point3d p2 = zPt1.Add(-v11 * (minPt - maxPt).Length * 2).ToPoint3d();
                Line line = new Line(p1, p2);
                Point3dCollection col = new Point3dCollection();
                p.IntersectWith(line, Intersect.ExtendBoth, col, new IntPtr(0), new IntPtr(0));
                // Only an even count above one is used, so the crossings pair up into inside
                // spans; any other count skips this position.
                if (col.Count > 1 && col.Count % 2 == 0)
                {
                    // With more than two crossings, they are ordered along v11 by swapping any
                    // later point that lies behind an earlier one, so pairs (0,1), (2,3)… are
                    // consecutive entries and exits. Two crossings need no order, because
                    // Tools.SortPoint orders each shape's ends.
                    if (col.Count > 2)
                    {
                        // 去掉张力筋的线，凸多边形的线 ,可能进来就是顺的
                        for (int i = 0; i < col.Count; i++)
                        {
                            for (int j = i + 1; j < col.Count; j++)
                            {
                                Vector3d v = (col[j] - col[i]).GetNormal();
                                if (v.GetAngleTo(v11.ToVector3d()) > Math.PI * 0.5)
                                {
                                    Point3d t = col[i];
                                    col[i] = col[j];
                                    col[j] = t;
                                }
                            }
                        }
                    }
                    for (int i = 0; i < col.Count; i += 2)
                    {
                        Vector3d v = col[i] - col[i + 1];
                        // Spans shorter than 200 produce no bar.
                        if (v.Length >= 200)
                        {
                            SteelShape steel = new SteelShape(col[i], col[i + 1]);
                            // SortPoint runs before the width lookup so that Width_S and Width_E
                            // match the ordered Spt and Ept.
                            Tools.SortPoint(ref steel.Spt, ref steel.Ept);
                            // 这里抓线宽 给到线宽和
                            if (FindSegmentIndex(steel.Spt, p) != -1)
                            {
                                Width_S = temp.Widths[FindSegmentIndex(steel.Spt, p)];
                            }
                            else
                            {
                                Width_S = temp.Widths[0];
                            }
                            if (FindSegmentIndex(steel.Ept, p) != -1)
                            {
                                Width_E = temp.Widths[FindSegmentIndex(steel.Ept, p)];
                            }
                            else
                            {
                                Width_E = temp.Widths[0];
                            }

                            steel.ewb6fYoY1d(this);
                            steel.SL = 1;
                            steelX.Add(steel);
                        }
                    }
                }
                // Steps by JointSpecX.Repeats along v21 and measures the remaining distance again.
                zPt1 = zPt1.Add(v21 * JointSpecX.Value.Repeats);
                eps00 = (zPt1 - zPt2).X * v21.X + (zPt1 - zPt2).Y * v21.Y;
                // The cutting line is not added to the drawing; it is disposed once its crossings
                // are read.
                line.Dispose();
            }

            // 计算第一条边线的偏移点坐标
            if (Math.Abs(eps00) >= OffsetX)
            {
                // After the sweep, when at least OffsetX remains, one bar is cut where the sweep
                // stopped. Another is cut OffsetX short of the far vertex, so the far edge gets
                // its bar at the same offset as the near one.
                Point3d p1 = zPt1.Add(v11 * (minPt - maxPt).Length * 2).ToPoint3d();
                Point3d p2 = zPt1.Add(-v11 * (minPt - maxPt).Length * 2).ToPoint3d();
                Line line = new Line(p1, p2);
                Point3dCollection col = new Point3dCollection();
                p.IntersectWith(line, Intersect.ExtendBoth, col, new IntPtr(0), new IntPtr(0));
                if (col.Count > 1 && col.Count % 2 == 0)
                {
                    if (col.Count > 2)
                    {
                        // 去掉张力筋的线，凸多边形的线 ,可能进来就是顺的
                        for (int i = 0; i < col.Count; i++)
                        {
                            for (int j = i + 1; j < col.Count; j++)
                            {
                                Vector3d v = (col[j] - col[i]).GetNormal();
                                if (v.GetAngleTo(v11.ToVector3d()) > Math.PI * 0.5)
                                {
                                    Point3d t = col[i];
                                    col[i] = col[j];
                                    col[j] = t;
                                }
                            }
                        }
                    }
                    for (int i = 0; i < col.Count; i += 2)
                    {
                        Vector3d v = col[i] - col[i + 1];
                        if (v.Length >= 200)
                        {
                            SteelShape steel = new SteelShape(col[i], col[i + 1]);

                            Tools.SortPoint(ref steel.Spt, ref steel.Ept);
                            // 这里抓线宽 给到线宽和
                            if (FindSegmentIndex(steel.Spt, p) != -1)
                            {
                                Width_S = temp.Widths[FindSegmentIndex(steel.Spt, p)];
                            }
                            else
                            {
                                Width_S = temp.Widths[0];
                            }
                            if (FindSegmentIndex(steel.Ept, p) != -1)
                            {
                                Width_E = temp.Widths[FindSegmentIndex(steel.Ept, p)];
                            }
                            else
                            {
                                Width_E = temp.Widths[0];
                            }
                            steel.ewb6fYoY1d(this);
                            steel.SL = 1;
                            steelX.Add(steel);
                        }
                    }
                }

                // The second closing bar sits OffsetX back from the far extreme along v21.
                zPt1 = zPt2;
                zPt1 = zPt1.Add(-v21 * OffsetX);
                p1 = zPt1.Add(v11 * (minPt - maxPt).Length * 2).ToPoint3d();
                p2 = zPt1.Add(-v11 * (minPt - maxPt).Length * 2).ToPoint3d();
                line = new Line(p1, p2);
                col = new Point3dCollection();
                p.IntersectWith(line, Intersect.ExtendBoth, col, new IntPtr(0), new IntPtr(0));
                if (col.Count > 1 && col.Count % 2 == 0)
                {
                    // 去掉张力筋的线，凸多边形的线 ,可能进来就是顺的
                    if (col.Count > 2)
                    {
                        for (int i = 0; i < col.Count; i++)
                        {
                            for (int j = i + 1; j < col.Count; j++)
                            {
                                Vector3d v = (col[j] - col[i]).GetNormal();
                                if (v.GetAngleTo(v11.ToVector3d()) > Math.PI * 0.5)
                                {
                                    Point3d t = col[i];
                                    col[i] = col[j];
                                    col[j] = t;
                                }
                            }
                        }
                    }
                    for (int i = 0; i < col.Count; i += 2)
                    {
                        Vector3d v = col[i] - col[i + 1];
                        if (v.Length >= 200)
                        {
                            SteelShape steel = new SteelShape(col[i], col[i + 1]);
                            Tools.SortPoint(ref steel.Spt, ref steel.Ept);
                            // 这里抓线宽 给到线宽和
                            if (FindSegmentIndex(steel.Spt, p) != -1)
                            {
                                Width_S = temp.Widths[FindSegmentIndex(steel.Spt, p)];
                            }
                            else
                            {
                                Width_S = temp.Widths[0];
                            }
                            if (FindSegmentIndex(steel.Ept, p) != -1)
                            {
                                Width_E = temp.Widths[FindSegmentIndex(steel.Ept, p)];
                            }
                            else
                            {
                                Width_E = temp.Widths[0];
                            }

                            steel.ewb6fYoY1d(this);
                            steel.SL = 1;
                            steelX.Add(steel);
                        }
                    }
                }
                line.Dispose();
            }
            /////////////////////////*********************分割线****************************////////////////////////////
            zPt1 = minPt;
            // The second sweep mirrors the first along v11. It goes from OffsetY past minPt toward
            // maxPt with cutting lines along v21, stepping by JointSpecY.Repeats while the gap
            // exceeds JointSpecX.Repeats + OffsetY + JointSpecX.Repeats × Gssr; its bars go to
            // steelY.
            zPt2 = maxPt;
            zPt1 = zPt1.Add(v11 * OffsetY);
            double eps1 = (zPt1 - zPt2).X * v11.X + (zPt1 - zPt2).Y * v11.Y;
            while (Math.Abs(eps1) > JointSpecX.Value.Repeats + OffsetY + JointSpecX.Value.Repeats * EMenu.Current.Gssr)
            {
                // 计算第一条边线的偏移点坐标
                Point3d p1 = zPt1.Add(v21 * (maxPt2 - minPt2).Length * 2).ToPoint3d();
                // Here the half-length is twice the distance between maxPt2 and minPt2, the
                // extremes across v21.
                Point3d p2 = zPt1.Add(-v21 * (maxPt2 - minPt2).Length * 2).ToPoint3d();
                Line line = new Line(p1, p2);
                Point3dCollection col = new Point3dCollection();
                p.IntersectWith(line, Intersect.ExtendBoth, col, new IntPtr(0), new IntPtr(0));
                if (col.Count > 1 && col.Count % 2 == 0)
                {
                    // 去掉张力筋的线，凸多边形的线 ,可能进来就是顺的
                    if (col.Count > 2)
                    {
                        for (int i = 0; i < col.Count; i++)
                        {
                            for (int j = i + 1; j < col.Count; j++)
                            {
                                Vector3d v = (col[j] - col[i]).GetNormal();
                                if (v.GetAngleTo(v21.ToVector3d()) > Math.PI * 0.5)
                                {
                                    Point3d t = col[i];
                                    col[i] = col[j];
                                    col[j] = t;
                                }
                            }
                        }
                    }
                    for (int i = 0; i < col.Count; i += 2)
                    {
                        Vector3d v = col[i] - col[i + 1];
                        if (v.Length >= 200)
                        {
                            SteelShape steel = new SteelShape(col[i], col[i + 1]);
                            Tools.SortPoint(ref steel.Spt, ref steel.Ept);
                            // 这里抓线宽 给到线宽和
                            if (FindSegmentIndex(steel.Spt, p) != -1)
                            {
                                Width_S = temp.Widths[FindSegmentIndex(steel.Spt, p)];
                            }
                            else
                            {
                                Width_S = temp.Widths[0];
                            }
                            if (FindSegmentIndex(steel.Ept, p) != -1)
                            {
                                Width_E = temp.Widths[FindSegmentIndex(steel.Ept, p)];
                            }
                            else
                            {
                                Width_E = temp.Widths[0];
                            }

                            steel.ewb6fYoY1d(this);
                            steel.SL = 1;
                            steelY.Add(steel);
                        }
                    }
                }
                zPt1 = zPt1.Add(v11 * JointSpecY.Value.Repeats);
                eps1 = (zPt1 - zPt2).X * v11.X + (zPt1 - zPt2).Y * v11.Y;
                line.Dispose();
            }
            // 计算第一条边线的偏移点坐标
            if (Math.Abs(eps1) >= OffsetY)
            {
                // The same closing pair as in the first sweep: one bar at the stop position and
                // one OffsetY short of maxPt.
                Point3d p1 = zPt1.Add(v21 * (maxPt2 - minPt2).Length * 2).ToPoint3d();
                Point3d p2 = zPt1.Add(-v21 * (maxPt2 - minPt2).Length * 2).ToPoint3d();
                Line line = new Line(p1, p2);
                Point3dCollection col = new Point3dCollection();
                p.IntersectWith(line, Intersect.ExtendBoth, col, new IntPtr(0), new IntPtr(0));
                if (col.Count > 1 && col.Count % 2 == 0)
                {
                    if (col.Count > 2)
                    {
                        // 去掉张力筋的线，凸多边形的线 ,可能进来就是顺的
                        for (int i = 0; i < col.Count; i++)
                        {
                            for (int j = i + 1; j < col.Count; j++)
                            {
                                Vector3d v = (col[j] - col[i]).GetNormal();
                                if (v.GetAngleTo(v21.ToVector3d()) > Math.PI * 0.5)
                                {
                                    Point3d t = col[i];
                                    col[i] = col[j];
                                    col[j] = t;
                                }
                            }
                        }
                    }
                    for (int i = 0; i < col.Count; i += 2)
                    {
                        Vector3d v = col[i] - col[i + 1];
                        if (v.Length >= 200)
                        {
                            SteelShape steel = new SteelShape(col[i], col[i + 1]);
                            Tools.SortPoint(ref steel.Spt, ref steel.Ept);
                            // 这里抓线宽 给到线宽和
                            if (FindSegmentIndex(steel.Spt, p) != -1)
                            {
                                Width_S = temp.Widths[FindSegmentIndex(steel.Spt, p)];
                            }
                            else
                            {
                                Width_S = temp.Widths[0];
                            }
                            if (FindSegmentIndex(steel.Ept, p) != -1)
                            {
                                Width_E = temp.Widths[FindSegmentIndex(steel.Ept, p)];
                            }
                            else
                            {
                                Width_E = temp.Widths[0];
                            }

                            steel.ewb6fYoY1d(this);
                            steel.SL = 1;
                            steelY.Add(steel);
                        }
                    }
                }

                zPt1 = zPt2;
                zPt1 = zPt1.Add(-v11 * OffsetY);
                p1 = zPt1.Add(v21 * (maxPt2 - minPt2).Length * 2).ToPoint3d();
                p2 = zPt1.Add(-v21 * (maxPt2 - minPt2).Length * 2).ToPoint3d();
                line = new Line(p1, p2);
                col = new Point3dCollection();
                p.IntersectWith(line, Intersect.ExtendBoth, col, new IntPtr(0), new IntPtr(0));
                if (col.Count > 1 && col.Count % 2 == 0)
                {
                    if (col.Count > 2)
                    {
                        // 去掉张力筋的线，凸多边形的线 ,可能进来就是顺的
                        for (int i = 0; i < col.Count; i++)
                        {
                            for (int j = i + 1; j < col.Count; j++)
                            {
                                Vector3d v = (col[j] - col[i]).GetNormal();
                                if (v.GetAngleTo(v21.ToVector3d()) > Math.PI * 0.5)
                                {
                                    Point3d t = col[i];
                                    col[i] = col[j];
                                    col[j] = t;
                                }
                            }
                        }
                    }
                    for (int i = 0; i < col.Count; i += 2)
                    {
                        Vector3d v = col[i] - col[i + 1];
                        if (v.Length >= 200)
                        {
                            SteelShape steel = new SteelShape(col[i], col[i + 1]);
                            Tools.SortPoint(ref steel.Spt, ref steel.Ept);
                            // 这里抓线宽 给到线宽和
                            if (FindSegmentIndex(steel.Spt, p) != -1)
                            {
                                Width_S = temp.Widths[FindSegmentIndex(steel.Spt, p)];
                            }
                            else
                            {
                                Width_S = temp.Widths[0];
                            }
                            if (FindSegmentIndex(steel.Ept, p) != -1)
                            {
                                Width_E = temp.Widths[FindSegmentIndex(steel.Ept, p)];
                            }
                            else
                            {
                                Width_E = temp.Widths[0];
                            }

                            steel.ewb6fYoY1d(this);
                            steel.SL = 1;
                            steelY.Add(steel);
                        }
                    }
                }
                line.Dispose();
            }
            // Returns true whenever it completes, even when no span passed the checks.
            return true;
        }

        /// <summary>
        /// Returns the index of the first segment of pl for which Tools.oevWoABckc(p, start, end,
        /// 3) is true, or -1 if none. It walks NumberOfVertices segments, which on the closed
        /// polylines built here include the closing one. Those polylines copy a contour's points,
        /// so the index also addresses that contour's Widths.
        /// </summary>
        private int FindSegmentIndex(Point3d p, Polyline pl)
        {
            for (int i = 0; i < pl.NumberOfVertices; i++)
            {
                var ls = pl.GetLineSegmentAt(i);
                if (Tools.oevWoABckc(p, ls.StartPoint, ls.EndPoint, 3))
                {
                    return i;
                }
            }
            return -1;
        }

        // 区域提取
        internal OutlineContour TraceOutlineAt(Point3d p, Transaction trans)
        {

            // Traces the boundary around p and turns the first polyline found into an
            // OutlineContour anchored at p. Labels inside it may override JointSpecX/JointSpecY,
            // nearby lines set its edge widths, and old frames on the LayerName_DiJin layer inside
            // it are erased, which needs an active transaction. It returns null when nothing is
            // traced, fewer than three vertices remain, the line selection fails, the outline has
            // more than 10 edges, or an AutoCAD runtime exception occurs.
            try
            {
                // TraceBoundary runs with island detection on. Only the first Polyline in the
                // result is examined, because the loop returns from inside.
                var dBObjectCollection = Tools.WorkingEditor.TraceBoundary(p, true);

                if (dBObjectCollection == null || dBObjectCollection.Count == 0)
                {
                    return null;
                }
                Point3dCollection col = new Point3dCollection();
                SelectionFilter filter = new SelectionFilter(new TypedValue[]
                {
                    new TypedValue(0, "TEXT")
                });

                foreach (DBObject obj in dBObjectCollection)
                {
                    if (obj is Polyline)
                    {
                        col.Clear();
                        Polyline polyline = (Polyline)obj;
                        // With tolerance 500 and keepShape false, jogs up to 500 long may be
                        // merged and a six-vertex outline may be squared to four.
                        OutlineContour aLine = new OutlineContour(polyline, 500);
                        if (aLine.Count < 3)
                        {
                            return null;
                        }
                        // The anchor lets BuildSideShapes start from the edge nearest the picked
                        // point.
                        aLine.AnchorPoint = new Point3d?(p);
                        int i = 0;
                        while (i < polyline.NumberOfVertices)
                        {
                            col.Add(polyline.GetPoint3dAt(i));
                            i++;
                        }
                        // 提取
                        // 标注文字
                        List<DBText> texts = new List<DBText>();
                        // TEXT entities crossing the traced polygon are read as labels.
                        PromptSelectionResult textResult = Tools.WorkingEditor.SelectCrossingPolygon(col, filter);
                        if (textResult.Status == PromptStatus.OK)
                        {
                            foreach (SelectedObject item in textResult.Value)
                            {
                                var text = trans.GetObject(item.ObjectId, OpenMode.ForRead) as DBText;
                                texts.Add(text);
                            }
                        }

                        if (texts.Count > 0)
                        {
                            // 根据Y轴排序
                            if (texts.Count > 1)
                            {
                                // Bubble sort by Y, highest first, so labels apply top to bottom;
                                // ApplyText compares each label's Y with the one before.
                                for (i = 1; i < texts.Count; i++)
                                {
                                    for (int j = 1; j < texts.Count; j++)
                                    {
                                        if (texts[j - 1].Position.Y < texts[j].Position.Y)
                                        {
                                            DBText swap = texts[j - 1];
                                            texts[j - 1] = texts[j];
                                            texts[j] = swap;
                                        }
                                    }
                                }
                            }
                            // 赋值
                            foreach (DBText text in texts)
                            {
                                aLine.ApplyText(text);
                            }

                            // Label overrides replace the layout's specs, so they affect every
                            // later build on this object, not only this outline.
                            if (aLine.FrontJointOverride.HasValue)
                            {
                                JointSpecX = aLine.FrontJointOverride;
                            }
                            if (aLine.SideJointOverride.HasValue)
                            {
                                JointSpecY = aLine.SideJointOverride;
                            }
                        }


                        Bounds.PointBounds bounds = aLine.GetBounds();
                        // Candidate LINE entities come from a crossing window from (ShK7roMKBh -
                        // 500, cYj7gLKk6j - 500) to (WMA7kINFNp + 500, E7L7mq3KaQ + 500) of the
                        // contour bounds. Any status other than OK returns null.
                        PromptSelectionResult lineResult = Tools.WorkingEditor.SelectCrossingWindow(new Point2d(bounds.ShK7roMKBh - 500, bounds.cYj7gLKk6j - 500).ToPoint3d(), new Point2d(bounds.WMA7kINFNp + 500, bounds.E7L7mq3KaQ + 500).ToPoint3d(), new SelectionFilter(new TypedValue[]
                        {
                            new TypedValue(0, "LINE")
                        }));
                        if (lineResult.Status != PromptStatus.OK)
                        {
                            return null;
                        }

                        if (lineResult.Value.Count > 0)
                        {
                            foreach (SelectedObject item in lineResult.Value)
                            {
                                var line = trans.GetObject(item.ObjectId, OpenMode.ForRead) as Line;
                                if (line.GetXDataForApplication(AutoDraw.AppName) == null) // 排除点筋
                                {
                                    aLine.RegisterLine(line, p);
                                }
                            }
                        }

                        // This rejection comes before the old frames inside the outline are
                        // erased, so an outline with more than 10 edges keeps its frames.
                        if (aLine.Widths.Count > 10)
                        {
                            return null;
                        }

                        // 提取原有的白线框
                        Point3dCollection c = new Point3dCollection();
                        for (int i0 = 0; i0 < aLine.Count; i0++)
                        {
                            c.Add(aLine[i0].ToPoint3d());
                        }

                        SelectionFilter vf = new SelectionFilter(new TypedValue[]{
                            new TypedValue(0, "LWPOLYLINE"),
                            new TypedValue(8, AutoDraw.LayerName_DiJin)
                        });


                        // Frames are selected with a window polygon on the simplified contour, so
                        // only frames lying fully inside it are erased.
                        PromptSelectionResult frameResult = Tools.WorkingEditor.SelectWindowPolygon(c, vf);
                        if (frameResult.Status == PromptStatus.OK)
                        {
                            for (int i0 = 0; i0 < frameResult.Value.Count; i0++)
                            {
                                var id = frameResult.Value[i0].ObjectId;
                                var ent = id.GetObject(OpenMode.ForWrite);
                                ent.Erase();
                            }
                        }
                        // Edges without a measured width take the first nonzero width in the list,
                        // and stay 0 if none was measured. Example: widths 0, 240, 0, 300 become
                        // 240, 240, 240, 300.
                        for (int i0 = 0; i0 < aLine.Widths.Count; i0++)
                        {
                            if (aLine.Widths[i0] == 0)
                            {
                                aLine.Widths[i0] = aLine.Widths.Find(t => t != 0);
                            }
                        }
                        return aLine;
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                // Only AutoCAD runtime exceptions are caught. The message goes to the command line
                // and to ToolCenter.BoBao, and null is returned.
                Tools.WorkingEditor.WriteMessage(ex.Message);
                CADDraw.Control.ToolCenter.BoBao(ex.Message);
            }
            return null;
        }
        /// <summary>
        /// Runs the TraceOutlineAt pipeline on an existing polyline. The contour uses tolerance 50
        /// and keeps its shape, with no anchor; labels come from TEXT crossing the polyline's own
        /// vertices, and widths from lines in a window 1000 beyond the bounds. Frames lying fully
        /// inside the original vertex polygon are erased. Unlike TraceOutlineAt it has no
        /// edge-count limit and no exception handler, and it returns null only for fewer than three
        /// vertices or a failed line selection.
        /// </summary>
        internal OutlineContour SelectOutlineFromPolyline(Polyline polyline, Transaction trans)
        {
            Point3dCollection col = new Point3dCollection();
            // Tolerance 50 with keepShape true: only jogs up to 50 merge, and six-vertex outlines
            // keep their shape.
            OutlineContour aLine = new OutlineContour(polyline, 50, true);
            if (aLine.Count < 3)
            {
                return null;
            }
            aLine.AnchorPoint = null;
            // 提取
            for (int i = 0; i < polyline.NumberOfVertices; i++)
            {
                col.Add(polyline.GetPoint3dAt(i));
            }
            // 标注文字
            List<DBText> texts = new List<DBText>();
            SelectionFilter filter = new SelectionFilter(new TypedValue[]
            {
                    new TypedValue(0, "TEXT")
            });
            PromptSelectionResult textResult = Tools.WorkingEditor.SelectCrossingPolygon(col, filter);
            if (textResult.Status == PromptStatus.OK)
            {
                foreach (SelectedObject item in textResult.Value)
                {
                    var text = trans.GetObject(item.ObjectId, OpenMode.ForRead) as DBText;
                    texts.Add(text);
                }
            }
            if (texts.Count > 0)
            {
                // 根据Y轴排序
                if (texts.Count > 1)
                {
                    for (int i = 1; i < texts.Count; i++)
                    {
                        for (int j = 1; j < texts.Count; j++)
                        {
                            if (texts[j - 1].Position.Y < texts[j].Position.Y)
                            {
                                DBText swap = texts[j - 1];
                                texts[j - 1] = texts[j];
                                texts[j] = swap;
                            }
                        }
                    }
                }
                // 赋值
                foreach (DBText text in texts)
                {
                    aLine.ApplyText(text);
                }

                if (aLine.FrontJointOverride.HasValue)
                {
                    JointSpecX = aLine.FrontJointOverride;
                }
                if (aLine.SideJointOverride.HasValue)
                {
                    JointSpecY = aLine.SideJointOverride;
                }
            }


            Bounds.PointBounds bounds = aLine.GetBounds();
            PromptSelectionResult lineResult = Tools.WorkingEditor.SelectCrossingWindow(new Point2d(bounds.ShK7roMKBh - 1000, bounds.cYj7gLKk6j - 1000).ToPoint3d(), new Point2d(bounds.WMA7kINFNp + 1000, bounds.E7L7mq3KaQ + 1000).ToPoint3d(), new SelectionFilter(new TypedValue[]{
                new TypedValue(0, "LINE")
            }));
            if (lineResult.Status != PromptStatus.OK)
            {
                return null;
            }

            if (lineResult.Value.Count > 0)
            {
                foreach (SelectedObject item in lineResult.Value)
                {
                    var line = trans.GetObject(item.ObjectId, OpenMode.ForRead) as Line;
                    if (line.GetXDataForApplication(AutoDraw.AppName) == null) // 排除点筋
                    {
                        // Widths are measured relative to Tools.MiddlePoint of the polyline, where
                        // TraceOutlineAt uses the picked point.
                        aLine.RegisterLine(line, Tools.MiddlePoint(polyline));
                    }
                }
            }

            // 提取原有的白线框
            Bounds.PointBounds borderL = aLine.GetBounds();

            SelectionFilter vf = new SelectionFilter(new TypedValue[]{
                new TypedValue(0, "LWPOLYLINE"),
                new TypedValue(8, AutoDraw.LayerName_DiJin)
            });


            // Frames are erased when they lie fully inside the outline polygon.
            PromptSelectionResult frameResult = Tools.WorkingEditor.SelectWindowPolygon(col, vf);
            if (frameResult.Status == PromptStatus.OK)
            {
                for (int i = 0; i < frameResult.Value.Count; i++)
                {
                    var id = frameResult.Value[i].ObjectId;
                    var ent = id.GetObject(OpenMode.ForWrite);
                    ent.Erase();
                }
            }

            for (int i0 = 0; i0 < aLine.Widths.Count; i0++)
            {
                if (aLine.Widths[i0] == 0)
                {
                    aLine.Widths[i0] = aLine.Widths.Find(t => t != 0);
                }
            }
            return aLine;
        }

        /// <summary>
        /// 边线轮廓
        /// </summary>
        internal class OutlineContour
        {
            /// <summary>
            /// Holds a closed outline as a cyclic point list with one width per edge; edge i runs
            /// from this[i] to this[i+1], and the last edge closes back to point 0. The two
            /// overrides stay null until ApplyText finds a joint spec in a label.
            /// </summary>
            internal PartSpec? FrontJointOverride;
            internal PartSpec? SideJointOverride;
            /// <summary>
            /// Lines starts with one Line per edge from the constructor; RegisterLine then appends
            /// each drawing line that gave a width, once per edge it matched.
            /// </summary>
            internal List<Line> Lines = new List<Line>();
            /// <summary>
            /// Widths start at 0 for every edge; RegisterLine keeps the smallest qualifying width
            /// per edge.
            /// </summary>
            internal List<double> Widths = new List<double>();
            internal List<Point2d> Points = new List<Point2d>();
            /// <summary>
            /// TraceOutlineAt sets it to the picked point. It stays null for contours made from a
            /// polyline, which makes BuildSideShapes use edge 0.
            /// </summary>
            internal Point3d? AnchorPoint;
            /// <summary>
            /// Y of the previous label passed to ApplyText. It starts at double.MinValue, so no
            /// label counts as below it at first.
            /// </summary>
            private double lastTextY = double.MinValue;

            public int Count
            {
                get
                {
                    return Points.Count;
                }
            }

            public OutlineContour()
            {
            }

            /// <summary>
            /// Copies the vertices, then simplifies them in four passes: drop collinear points,
            /// collapse short jogs, drop near-duplicates, and optionally square a six-vertex
            /// outline. The first three passes walk backwards so removals do not shift unvisited
            /// indices. Lines and Widths are built only afterwards, so their count matches the
            /// final points.
            /// </summary>
            public OutlineContour(Polyline polyline, double tolerance, bool keepShape = false)
            {
                Points.Clear();
                for (int i = 0; i < polyline.NumberOfVertices; i++)
                {
                    Points.Add(polyline.GetPoint2dAt(i));
                }
                // 去掉共线的点
                for (int i = Count - 1; i >= 0; i--)
                {
                    // Removes point i when the lines to its neighbours are collinear within
                    // Tolerance(2, 5); the wrapping indexer lets i+1 and i-1 reach across the
                    // ends. Example: in (0,0), (500,0), (1000,0) the point (500,0) is dropped. The
                    // pass stops below three points.
                    if (Count < 3)
                    {
                        break;
                    }
                    Line2d next = new Line2d(this[i], this[i + 1]);
                    Line2d prev = new Line2d(this[i - 1], this[i]);
                    if (next.IsColinearTo(prev, new Tolerance(2, 5)))
                    {
                        Points.RemoveAt(i);
                    }
                }
                // 合并短边
                for (int i = Count - 1; i >= 0; i--)
                {
                    // A point whose two edges are both at most tolerance long is a small jog. Both
                    // neighbours move to where the edges beyond them meet, and the point is
                    // removed; the pass stops below five points. Example with tolerance 500: a
                    // 1000×600 rectangle with a 100×100 notch at the corner (1000,600) loses the
                    // notch's inner point, and both neighbours become (1000,600).
                    if (Count < 5)
                    {
                        break;
                    }
                    if ((this[i] - this[i - 1]).Length <= tolerance && (this[i] - this[i + 1]).Length <= tolerance)
                    {
                        Point2d? corner = IntersectNeighbours(i);
                        if (corner.HasValue)
                        {
                            this[i + 1] = corner.Value;
                            this[i - 1] = corner.Value;
                            Points.RemoveAt(i);
                        }
                    }
                }
                // 去掉重合的点
                for (int i = Count - 1; i >= 0; i--)
                {
                    if (Count < 2)
                    {
                        break;
                    }
                    // Points closer than 1 to their predecessor are dropped, which removes the
                    // duplicate the jog pass leaves behind.
                    if ((this[i] - this[i - 1]).Length < 1)
                    {
                        Points.RemoveAt(i);
                    }
                }
                // Runs only with keepShape false and exactly six points. It looks for a point i
                // where the two edges around it sum to within the one-sided "< 5" test of the
                // opposite edges, using rounded lengths, and where an edge at i is within
                // tolerance. Point i then moves to where its outer neighbour edges meet and two
                // points are removed, leaving four. Only the first such point is handled.
                if (!keepShape && Count == 6)
                {
                    for (int i = 0; i < Count; i++)
                    {
                        double sum1 = Math.Round((this[i - 2] - this[i - 1]).Length + (this[i + 1] - this[i]).Length);
                        if (sum1 - Math.Round((this[i + 3] - this[i + 2]).Length) < 5)
                        {
                            double sum2 = Math.Round((this[i - 1] - this[i]).Length + (this[i + 2] - this[i + 1]).Length);
                            if (sum2 - Math.Round((this[i + 4] - this[i + 3]).Length) < 5)
                            {
                                if ((this[i] - this[i - 1]).Length <= tolerance || (this[i + 1] - this[i]).Length <= tolerance)
                                {
                                    Point2d? corner = IntersectNeighbours(i);
                                    if (corner.HasValue)
                                    {
                                        this[i] = corner.Value;
                                        // At the list ends, the two points to remove wrap around,
                                        // so the higher index is removed first to keep the lower
                                        // index valid.
                                        if (i == 0)
                                        {
                                            Points.RemoveAt(Count - 1);
                                            Points.RemoveAt(1);
                                            break;
                                        }
                                        if (i == Count - 1)
                                        {
                                            Points.RemoveAt(Count - 2);
                                            Points.RemoveAt(0);
                                            break;
                                        }
                                        Points.RemoveAt(i + 1);
                                        // Remove by value deletes the first point equal to
                                        // this[i-1]; i-1 is read after removing i+1, which sits
                                        // above it and leaves it unchanged.
                                        Points.Remove(this[i - 1]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < Count; i++)
                {
                    Lines.Add(new Line(this[i].ToPoint3d(), this[i + 1].ToPoint3d()));
                    Widths.Add(0);
                }
            }

            /// <summary>
            /// Intersection of the infinite lines through points index+1→index+2 and
            /// index-1→index-2, the edges just beyond the two neighbours. It returns null when they
            /// give anything but a single point.
            /// </summary>
            private Point2d? IntersectNeighbours(int index)
            {
                Line2d next = new Line2d(this[index + 1], this[index + 2]);
                Line2d prev = new Line2d(this[index - 1], this[index - 2]);
                Point2d[] pts = next.IntersectWith(prev);
                if (pts == null || pts.Length != 1)
                {
                    return null;
                }
                return pts[0];
            }

            /// <summary>
            /// Grows the bounds one point at a time, starting from PointBounds.Empty.
            /// </summary>
            public Bounds.PointBounds GetBounds()
            {
                Bounds.PointBounds bounds = Bounds.PointBounds.Empty;
                for (int i = 0; i < Count; i++)
                {
                    bounds.DO33yV5sC4(this[i]);
                }
                return bounds;
            }

            /// <summary>
            /// Indices wrap by Count in either direction: with four points, this[5] is point 1 and
            /// this[-1] is point 3. This is what lets i+1 and i-1 reach across the ends of the
            /// list.
            /// </summary>
            public Point2d this[int index]
            {
                get
                {
                    while (index >= Count)
                    {
                        index -= Count;
                    }
                    while (index < 0)
                    {
                        index += Count;
                    }
                    return Points[index];
                }
                set
                {
                    while (index >= Count)
                    {
                        index -= Count;
                    }
                    while (index < 0)
                    {
                        index += Count;
                    }
                    Points[index] = value;
                }
            }

            /// <summary>
            /// Draws each edge as a highlighted temporary editor vector in color 5; nothing is
            /// added to the drawing.
            /// </summary>
            public void DrawOutline()
            {
                for (int i = 0; i < Count; i++)
                {
                    Tools.WorkingEditor.DrawVector(this[i].ToPoint3d(), this[i + 1].ToPoint3d(), 5, true);
                }
            }

            /// <summary>
            /// Reads one label and may set the front spec, the side spec or both. The text
            /// normalized by JointKind.xJS3E6Jnrr is parsed for a PartSpec; explicit markers choose
            /// front, side or both, and otherwise the label's rotation and position decide. When no
            /// spec is found and BanControl.Isckecked is set, the raw text is looked up in
            /// BanData.Current.BanTableData instead.
            /// </summary>
            public void ApplyText(DBText text)
            {
                string content = JointKind.xJS3E6Jnrr(text.TextString);
                PartSpec spec = new PartSpec(content);
                // Labels whose parsed FirstValue is positive and that contain "<mark-1>" without
                // "<mark-2>" are ignored entirely, and lastTextY is not updated for them.
                if (spec.FirstValue > 0 && content.Contains("<mark-1>") && !content.Contains("<mark-2>"))
                {
                    return;
                }
                PartSpec? extracted = PartSpec.Extract(ref content, false);
                if (extracted.HasValue)
                {
                    if (content.Contains("<mark-3>") && content.Contains("<mark-4>"))
                    {
                        FrontJointOverride = extracted;
                        SideJointOverride = extracted;
                    }
                    else if (content.Contains("<mark-5>"))
                    {
                        FrontJointOverride = extracted;
                    }
                    else if (content.Contains("<mark-6>"))
                    {
                        SideJointOverride = extracted;
                    }
                    else
                    {
                        // Without markers, the rotation is folded into 0..π. A label within 45° of
                        // horizontal sets the front spec, unless a front spec exists and this
                        // label sits below the previous one, in which case it sets the side spec;
                        // other labels set the side spec. Example: horizontal labels at Y 500 then
                        // Y 300 give the front spec from the first and the side spec from the
                        // second.
                        double rotation = text.Rotation;
                        while (rotation > Math.PI)
                        {
                            rotation -= Math.PI;
                        }
                        if (rotation < Math.PI * 0.25 || rotation > Math.PI * 0.75)
                        {
                            if (FrontJointOverride.HasValue && text.Position.Y < lastTextY)
                            {
                                SideJointOverride = extracted;
                            }
                            else
                            {
                                FrontJointOverride = extracted;
                            }
                        }
                        else
                        {
                            SideJointOverride = extracted;
                        }
                    }
                }
                else if (CADDraw.Control.BanControl.Isckecked)
                {
                    // Any exception in the lookup or parsing is swallowed. A front spec assigned
                    // before the exception stays.
                    try
                    {
                        string tableValue = null;
                        // The lookup uses the label's raw TextString, not the normalized text.
                        BanData.Current.BanTableData.TryGetValue(text.TextString, out tableValue);
                        if (tableValue != null)
                        {
                            string normalized = JointKind.xJS3E6Jnrr(tableValue).Replace("<mark-7>", "<mark-8>");
                            // A table value containing "<mark-9>" is split on commas: part 0 feeds
                            // the front spec and part 1 the side spec. Otherwise one spec sets
                            // both.
                            if (normalized.Contains("<mark-9>"))
                            {
                                PartSpec? front = PartSpec.Extract(ref normalized.Split(',')[0], false);
                                if (front.HasValue)
                                {
                                    FrontJointOverride = front;
                                }
                                PartSpec? side = PartSpec.Extract(ref normalized.Split(',')[1], false);
                                if (side.HasValue)
                                {
                                    SideJointOverride = side;
                                }
                            }
                            else
                            {
                                extracted = PartSpec.Extract(ref normalized, false);
                                if (extracted.HasValue)
                                {
                                    FrontJointOverride = extracted;
                                    SideJointOverride = extracted;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Recorded for every label not ignored at the top, whether or not it yielded a
                // spec.
                lastTextY = text.Position.Y;
            }

            public void RegisterLine(Line line, Point3d center)
            {
                Line2d line2d = new Line2d(line.StartPoint.ToPoint2d(), line.EndPoint.ToPoint2d());
                if (line.Length > 250)
                {
                    Tuple<Point3d, double> foot = Tools.ctDWfITT4q(center, line.StartPoint, line.EndPoint, 150);
                    if (foot.Item2 >= 10000)
                    {
                        return;
                    }
                    ELine eLine = new ELine(line, foot.Item1, foot.Item2, center);
                    for (int i = 0; i < Count; i++)
                    {
                        Line2d edge = new Line2d(this[i + 1], this[i]);
                        if (line2d.IsParallelTo(edge, new Tolerance(1, 1)))
                        {
                            Tuple<Point3d, double> edgeFoot = Tools.ctDWfITT4q(center, this[i + 1].ToPoint3d(), this[i].ToPoint3d(), 10);
                            if (edgeFoot.Item2 >= 10000)
                            {
                                return;
                            }
                            ELine edgeLine = new ELine(new Line(this[i + 1].ToPoint3d(), this[i].ToPoint3d()), edgeFoot.Item1, edgeFoot.Item2, center);
                            double width = eLine.HUIBg7CfUb - edgeLine.HUIBg7CfUb;
                            // Only widths strictly between 50 and 1000 count, and a nonzero stored
                            // width is replaced only by a smaller one. Example: 600 then 240 for
                            // the same edge leaves 240, while 40 or 1200 change nothing.
                            if (width > 50 && width < 1000)
                            {
                                Lines.Add(line);
                                if (Widths[i] == 0 || Widths[i] > width)
                                {
                                    Widths[i] = width;
                                }
                            }
                        }
                    }
                }
            }

            public bool IsRectangular()
            {
                for (int i = 1; i > Lines.Count; i++)
                {
                    if (Lines[i].Normal.GetAngleTo(Lines[i - 1].Normal) != Math.PI * 0.5
                        && Lines[i].Normal.GetAngleTo(Lines[i - 1].Normal) != Math.PI * 1.5)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
