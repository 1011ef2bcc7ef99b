/*
 * Represents a wall or column footprint as a 2D outline. The outline is either a closed polygon
 * or, when the circle flag is set, a circle given by the two ends of a diameter. Optional
 * per-vertex 3D points, filled in by CalaFingArea from area planes, give the top heights Draw3D
 * uses. A movable leader label carries elevation text set by SetLabelFromAreas. Static commands
 * explode selected lines, polylines and arcs into edges, sort them and hand them to MyWall, which
 * fills a list of new walls; DrawWall instead builds walls interactively through a jig. ReadFiele
 * and WriteFiele share one versioned field order that must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Snow;
using Grand;
using BeamDrawing;
using BeamSettings;

using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;

namespace UtilityBeam {
    /// <summary>
    /// 住墙
    /// </summary>
    public class ZhuWall : Entity {

        #region 字段和属性

        /// <summary>
        /// Per-vertex points with their own Z, set by CalaFingArea. While this is null, Draw3D uses
        /// flat top and bottom heights instead.
        /// </summary>
        List<Point3d> Li3D;
        /// <summary>
        /// Outline vertices. For a circle only the first two are used, as opposite ends of a
        /// diameter.
        /// </summary>
        Point2d[] Li2D;

        bool lIs_Cir;

        /// <summary>是否圆柱形</summary>
        [Browsable(false)]
        public bool IsCircle {
            set { lIs_Cir = value; }
            get { return lIs_Cir; }
        }

        /// <summary>
        /// Leader label: a line from Anchor to Anchor plus Offset, then a horizontal run TextWidth
        /// long that the text sits on.
        /// </summary>
        class WallLabel {
            internal Vector2d Offset;
            internal Point2d Anchor;
            internal string Text;
            internal int TextWidth;

            internal Point2d GetGripPosition() { return Anchor + Offset; }

            public WallLabel(Point2d point, string content) {
                Text = content;
                Anchor = point;
                // Width is the measured text width at height 100 and factor 0.7, the same size
                // Draw uses, rounded, plus 30. The default offset puts the grip 100 units straight
                // above the anchor.
                TextWidth = GeometryHelpers.RoundToTenth(Snow.Geometry.GetStringWidth(content, 100, 0.7)) + 30;
                Offset = new Vector2d(0, 100);
            }

            public WallLabel(Vector2d offset, Point2d anchor, string content) {
                Anchor = anchor;
                Offset = offset;
                Text = content;
                // Used when reading a file, so the stored offset is kept rather than reset; the
                // width is recomputed from the text.
                TextWidth = GeometryHelpers.RoundToTenth(Snow.Geometry.GetStringWidth(content, 100, 0.7)) + 30;
            }

            /// <summary>
            /// Three points: anchor, grip, and the grip moved right by TextWidth. Draw centres the
            /// text on the last two.
            /// </summary>
            internal List<Point2d> GetPoints() {
                List<Point2d> pts = new List<Point2d>() { Anchor, GetGripPosition() };
                pts.Add(pts.Last() + Vector2d.XAxis * TextWidth);
                return pts;
            }
        }

        /// <summary>
        /// Optional elevation label. Null means no label, and then GetGripPoints adds no grip.
        /// </summary>
        WallLabel hoek;

        #endregion

        public List<SegmentLine2d> GetSegmentLines() {
            // Circles have no edge list here, so they return null just as an entity without an
            // outline does.
            if (Li2D == null || IsCircle) return null;
            return StaticDebugClass.PointsToSegmentLines(Li2D, true, 0);
        }

        /// <summary>
        /// 一个ZhuWall
        /// </summary>
        public ZhuWall() {
            Li3D = null;
            Li2D = null;
            hoek = null;
        }

        /// <summary>
        /// 一个ZhuWall
        /// </summary>
        /// <param name="ps">轮廓点</param>
        /// <param name="isCir">是否圆柱</param>
        public ZhuWall(IList<Point2d> ps, bool isCir) {
            Li3D = null;
            Li2D = null;
            hoek = null;
            // ToArray copies the caller's points, so later changes to that list do not move the
            // wall.
            Li2D = ps.ToArray();
            Layer = "Wall";
            Color = System.Drawing.Color.White;
            IsCircle = isCir;
        }

        #region 渲染实体
        /// <summary>渟染实体</summary>
        public override void Draw(Geometry g) {
            if (IsCircle) {
                // The circle is filled as a two-point polyline with bulge 1 on each point. Its
                // outline is a circle centred at the diameter's midpoint with half the diameter as
                // radius.
                g.FillPolyline(new PolyPoint[] { new PolyPoint(Li2D[0], 1), new PolyPoint(Li2D[1], 1) }, 1, 20);
                g.DrawCircle((Li2D[0].Mid(Li2D[1])).To3d(), (Li2D[0] - Li2D[1]).Length() * 0.5);
            }
            else {
                g.FillPolyline(Li2D, 1, 20);
                g.DrawPolyline(Li2D, true);
            }
            if (hoek != null) {
                List<Point2d> ls = hoek.GetPoints();
                g.DrawPolyline(ls, 1, false);
                g.EditText(hoek.Text);
                // The text is centred on the horizontal run of the leader and raised 30 above it.
                g.DrawString(hoek.Text, ls[1].Mid(ls[2]).To3d() + Vector3d.YAxis * 30, 100, 0, 0.7, 1);
            }
            g.SetMode(GMode.NoneMode);
        }

        /// <summary>三维渲染实体</summary>
        public void Draw3D(Geometry g, double maxZ, double minZ, bool IsFill) {
            if (!IsCircle) {
                // Without computed 3D points, the top is the outline at maxZ. With them, the top
                // follows each vertex's own Z and the bottom is those same points flattened to
                // minZ.
                List<Point3d> maxZs = Li3D == null ? Li2D.Select(F => GeometryHelpers.ToPoint3d(F, maxZ)).ToList() : Li3D;
                List<Point3d> minZs = Li3D == null ? Li2D.Select(F => GeometryHelpers.ToPoint3d(F, minZ)).ToList() : Li3D.Select(F => new Point3d(F.X, F.Y, minZ)).ToList();
                if (IsFill) {
                    g.SetMode(GMode.ThreeDray);
                    g.FillPolyline(maxZs);
                    g.FillPolyline(minZs);
                    g.SetMode(GMode.ThreeDray);
                }
                else {
                    g.DrawPolyline(maxZs, true);
                    g.DrawPolyline(minZs, true);
                }
                // Draws one side face per edge, and the last vertex pairs with vertex 0 to close
                // the prism. For example, 4 vertices give the edges 0-1, 1-2, 2-3 and 3-0.
                for (int i = 0; i < maxZs.Count; i++) {
                    int index1 = i;
                    int index2 = (i == maxZs.Count - 1) ? 0 : i + 1;
                    if (IsFill) {
                        g.SetMode(GMode.ThreeDray);
                        g.FillPolyline(new Point3d[] { maxZs[index1], maxZs[index2], minZs[index2], minZs[index1] });
                        g.SetMode(GMode.ThreeDray);
                    }
                    else {
                        g.DrawPolyline(new Point3d[] { minZs[index1], minZs[index2], maxZs[index2], maxZs[index1] }, true);
                    }
                }
            }
            else {
                // Centre and radius come from the two diameter points; for example, (0,0) and
                // (10,0) give centre (5,0) and radius 5.
                Point2d cir = Li2D[0].Mid(Li2D[1]);

                double radio = (Li2D[0] - Li2D[1]).Length() * 0.5;
                if (IsFill) {
                    g.SetMode(GMode.ThreeDray);
                    g.FillCircle(GeometryHelpers.ToPoint3d(cir, maxZ), radio);
                    g.FillCircle(GeometryHelpers.ToPoint3d(cir, minZ), radio);
                    g.DrawCylinder(GeometryHelpers.ToPoint3d(cir, maxZ), GeometryHelpers.ToPoint3d(cir, minZ), radio, radio);
                    g.SetMode(GMode.ThreeDray);
                }
                else {
                    g.DrawCircle(GeometryHelpers.ToPoint3d(cir, maxZ), radio);
                    g.DrawCircle(GeometryHelpers.ToPoint3d(cir, minZ), radio);
                    // Wireframe sides are 36 vertical lines, drawn from points got by rotating the
                    // rightmost circle point about the centre in fixed steps.
                    Point2d start = cir + Vector2d.XAxis * radio;
                    for (int i = 0; i < 36; i++) {
                        var tempPt = start.Rotate(cir, 0.31415 * i);
                        g.DrawLine(GeometryHelpers.ToPoint3d(tempPt, maxZ), GeometryHelpers.ToPoint3d(tempPt, minZ));
                    }
                }
            }
        }
        #endregion

        /// <summary>几何变换</summary>
        public override void Transform(Matrax3d m) {
            // Only XY is transformed, and the stored Z of each Li3D point is kept.
            for (int i = 0; i < Li2D.Length; i++) Li2D[i] = Li2D[i].Transform(m);
            if (Li3D != null)
                for (int i = 0; i < Li3D.Count; i++) Li3D[i] = GeometryHelpers.ToPoint3d(Li3D[i].To2d().Transform(m), Li3D[i].Z);
            // The label anchor moves with the wall but Offset stays unchanged, so the grip keeps
            // the same displacement from the anchor.
            if (hoek != null) hoek.Anchor = hoek.Anchor.Transform(m);
        }

        /// <summary>反序列化实体</summary>
        public override void ReadFiele(SnowFile f) {
            // The version byte gates the later fields: above 0 adds the circle flag, above 1 the
            // 3D points, above 2 the label. Fields that older data lacks are left as they were.
            int ver = f.ReadByte();
            Color = f.ReadColor();
            Li2D = f.ReadPoint2dArray();
            if (ver > 0) IsCircle = f.ReadBool();

            if (ver > 1) {
                Point3d[] temp = f.ReadPoint3dArray();
                Li3D = temp != null ? temp.ToList() : null;
            }

            // The stored bool is true when there is no label, matching what WriteFiele writes.
            if (ver > 2 && !f.ReadBool()) {
                hoek = new WallLabel(f.ReadVector2d(), f.ReadPoint2d(), f.ReadText(VerClass.TextEncoding));
            }
        }

        /// <summary>序列化实体</summary>
        public override void WriteFiele(SnowFile f) {
            // Always writes version 3 with every field, in the order ReadFiele reads them.
            f.WriteByte(3);
            f.WriteColor(Color);
            f.WritePoint2dArray(Li2D);
            f.WriteBool(IsCircle);
            f.WritePoint3dArray(Li3D);
            // Writes true for "no label" so a reader knows to skip the label fields.
            bool isn = hoek == null;
            f.WriteBool(isn);
            if (!isn) {
                f.WriteVector2d(hoek.Offset);
                f.WritePoint2d(hoek.Anchor);
                f.WriteText(hoek.Text, VerClass.TextEncoding);
            }
        }

        /// <summary>添加夹点</summary>
        public override void GetGripPoints(List<Grip> grips) {
            // The label's bend point is the only grip, so a wall without a label offers none.
            if (hoek == null) return;
            grips.Add(new Grip(hoek.GetGripPosition(), null));
        }

        /// <summary>移动夹点</summary>
        public override void MoveGripPoints(Grip g, Vector3d offset) {
            Point3d ptg = g.Point + offset;
            // The new grip position becomes the Offset from the unchanged anchor. This relies on a
            // grip existing only while hoek is set.
            hoek.Offset = ptg.To2d() - hoek.Anchor;
        }

        /// <summary>接收输入</summary>
        public override bool ReceiveInput(string txt, object data) {
            // For the literal remove-hook text or blank text, removes the label and returns true.
            // Any other text returns false and keeps the label.
            if (txt != "<移除钩线>") if (!string.IsNullOrEmpty(txt.Trim())) return false;
            hoek = null;
            return true;
        }

        /// <summary>
        /// 计算单实体所覆盖的Area3D
        /// </summary>
        public void CalaFingArea(List<Area3D> areaList, double MinZ) {
            //如果是圆柱体就不管算的问题了
            if (IsCircle) return;
            Polygon pg = new Polygon(Li2D);
            //用去寻找的对象 高度未知的点以double.MinValue标记
            Area3D ptList = new Area3D(Li2D.Select(F => GeometryHelpers.ToPoint3d(F, double.MinValue)).ToList());
            //遍历所有的任意区
            for (int i = 0; i < areaList.Count; i++) {
                //如果墙壁对象已经算完 就不用算了三
                if (ptList.Points.Count(F => F.Z == double.MinValue) == 0) {
                    // Stops scanning areas once every vertex has a height.
                    break;
                }
                //遍历一面围墙的所有点
                for (int j = 0; j < ptList.GetCount(); j++) {
                    Point3d p0 = ptList.GetPoint(j);
                    //如果当前点已经有高度了 跳过
                    if (p0.Z != double.MinValue) continue;
                    //如果点在任意区内 返回计算好的高度
                    if (areaList[i].IsInsideProjection(p0.To2d())) {
                        // Each vertex takes its height from the first area, in list order, whose
                        // projection contains it. The skip above keeps later areas from
                        // overwriting that height.
                        ptList.SetPoint(j, areaList[i].LiftToPlane(p0.To2d()));
                    }
                }
            }
            //如果墙壁所有的点都不在任意区内 使用最低高度
            int count01 = ptList.Points.Count(F => F.Z == double.MinValue);
            // When no vertex lies in any area, the whole top is flat at MinZ.
            if (count01 == ptList.GetCount()) {
                Li3D = Li2D.Select(F => GeometryHelpers.ToPoint3d(F, MinZ)).ToList();
            }
            else {
                if (count01 > 0 && count01 < ptList.GetCount()) {
                    // When only some vertices were found, the others take the lowest found height.
                    // For example, found heights 12 and 9 with two vertices unfound give those two
                    // a height of 9.
                    double cx = ptList.Points.Where(F => F.Z != double.MinValue).Min(F => F.Z);
                    for (int i = 0; i < ptList.GetCount(); i++) {
                        Point3d p0 = ptList.GetPoint(i);
                        if (p0.Z != double.MinValue)
                            continue;
                        p0.Z = cx;
                        ptList.SetPoint(i, p0);
                    }
                }
                // Li3D ends with one point per outline vertex, in outline order, which Draw3D
                // pairs by index with the bottom points.
                Li3D = ptList.Points.ToList();
            }
        }

        #region 以下实体特有功能
        /// <summary>从实体集合中生成墙对象</summary>
        internal static List<ZhuWall> BuildWallsFromEntities(List<Entity> ents) {
            //创建一个硬分割的线集合
            List<Entity> Line2D = new List<Entity>();
            // Lines and arcs are kept in separate lists so that only lines get sorted; the arcs
            // are appended afterwards.
            List<Entity> Line2DO = new List<Entity>();

            //将2DLine都拆分成硬分割线
            foreach (Entity item in ents) {
                if (item is ISegment2D) {
                    ISegment2D temp = (ISegment2D)item;
                    Line2D.Add(new AcLine2D(temp.Start, temp.End));
                }
                else if (item is IPolyline2D) {
                    IPolyline2D temt = (IPolyline2D)item;
                    // Closed polylines give Count edges, the last wrapping back to vertex 0, while
                    // open ones give Count-1. For example, a closed 4-point polyline gives edges
                    // 0-1, 1-2, 2-3 and 3-0.
                    int count = temt.Count - (temt.Colsed ? 0 : 1);
                    for (int i = 0; i < count; i++) {
                        int index = (i == temt.Count - 1) ? 0 : i + 1;
                        PolyPoint polyPoint = new PolyPoint(temt[i], temt.GetBulge(i));
                        // A zero bulge makes a straight edge; otherwise the edge becomes an arc.
                        // When CreatorArc returns no arc, the edge is dropped.
                        if (polyPoint.C == 0)
                            Line2D.Add(new AcLine2D(polyPoint.Point(), temt[index]));
                        else {
                            //找到这两个点构成弧的那个圆以及圆的起点和终点
                            Arc2d? arc = Arc2d.CreatorArc(polyPoint.Point(), temt[index], polyPoint.C);
                            if (arc.HasValue) Line2DO.Add(new AcArc2D(arc.Value.Circle, arc.Value.Radius, arc.Value.StartAngle, arc.Value.EndAngle));
                        }
                    }
                }
                else if (item is AcArc2D) {
                    Line2DO.Add((AcArc2D)item);
                }
            }

            //按照某种方式排序这些线
            Line2D.Sort((a, b) => ((AcLine2D)a).Start.X.CompareTo(((AcLine2D)b).Start.X));
            Line2D.AddRange(Line2DO);
            MyWall myWall = new MyWall();
            // MyWall first collects edges from the ordered list, then GetWall adds the walls it
            // builds to gzList.
            myWall.GetPointEdges(Line2D);

            List<ZhuWall> gzList = new List<ZhuWall>();
            myWall.GetWall(gzList);
            return gzList;
        }

        /// <summary>绘制围墙</summary>
        public static void DrawWall(Editor e) {
            // The values 1, 2 and above 2 match the prompt's four-sided, new wall and cylinder
            // entries, whichever is marked default.
            int wallType = 1;
            while (true) {
                PromptPointResult ppr = e.GetPoint("\n选择点,或者设置墙的类型【四边类型" + ((wallType == 1) ? "(默认)" : "") + "/" + "新建围墙" + ((wallType == 2) ? "(默认)" : "") + "/" + "圆柱类型" + ((wallType > 2) ? "(默认)" : "") + "】");
                if (ppr.StringResult != null && (ppr.StringResult != ""))  //当用户有输入
                {
                    // Typed text sets the type from its first digit, so "3" or "c3" both give 3.
                    // Text without a digit just repeats the prompt.
                    Regex regex1 = new Regex(@"[0-9]");    //用正则表达式取得数据
                    Match match = regex1.Match(ppr.StringResult);
                    if (match.Success)
                        wallType = int.Parse(match.Value);
                    else
                        continue;
                }
                else if (ppr.Status != PromptStatus.OK)
                    return;
                else {
                    // A picked point starts a jig. For types other than 2, the next point finishes
                    // the wall. Type 2 keeps adding points until the point prompt ends with a
                    // non-OK status.
                    Point2d start = ppr.Value.To2d();
                    BeamDrawJig sad = new BeamDrawJig(start, start, wallType);
                    while (true) {
                        PromptPointResult p1 = e.GetPoint("\n选择终点：", sad);
                        if (p1.Status != PromptStatus.OK) {
                            // Ending the prompt still builds whatever the jig holds. If CreateWall
                            // returns null, nothing is added.
                            ZhuWall entz = sad.CreateWall();
                            if (entz != null) {
                                e.StartRecord();
                                e.AddEntity(entz, true);
                                e.EndRecord();
                            }
                            sad = null;
                            break;
                        }
                        sad.AppendPoint(p1.Value);
                        if (wallType != 2) {
                            ZhuWall entz = sad.CreateWall();
                            if (entz != null) {
                                e.StartRecord();
                                e.AddEntity(entz, true);
                                e.EndRecord();
                            }
                            sad = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>选择围墙轮廓线</summary>
        public static void SelectWallStickLines(Editor e) {
            // LayerSettings must be filled, and its element 1 is read as the list of outline layer
            // names.
            if (RooGarvoria.LayerSettings == null || RooGarvoria.LayerSettings.Length == 0) {
                e.MsgBox("#左栏默认图层需要初始化！");
                return;
            }
            //图层集合
            List<string> LayerList = (List<string>)RooGarvoria.LayerSettings[1];
            //图纸上的所有实体
            List<Entity> Ents = VerClass.GetCachedEntities(e.EntitySHashCode);
            //如果集合为空 提示
            if (LayerList == null || LayerList.Count == 0 || Ents == null) {
                e.MsgBox("#请指定围墙轮廓图层名！");
                return;
            }
            // Circles pass this filter but match no branch below, so they add no edges.
            PromptEntitySResult pe = e.SelectEntityS("#选择围墙轮廓线:", F => F is ISegment2D || F is IPolyline2D || F is AcCircle2D || F is ZhuWall);
            if (pe.Status != PromptStatus.OK) return;
            //创建一个硬分割的线集合
            List<Entity> Line2D = new List<Entity>();
            List<Entity> Line2DR = new List<Entity>();
            List<Entity> Line2DO = new List<Entity>();
            //将2DLine都拆分成硬分割线
            foreach (Entity item in pe.Value) {
                // Selected walls are not exploded into edges; they are collected so they can be
                // removed when the new walls are added.
                if (item is ZhuWall) {
                    Line2DR.Add(item);
                    continue;
                }
                // Skips items whose layer is not in the list, and items that appear in the cached
                // entity list.
                if (!LayerList.Contains(item.Layer) || Ents.Contains(item)) {
                    continue;
                }
                if (item is ISegment2D) {
                    ISegment2D temp = (ISegment2D)item;
                    Line2D.Add(new AcLine2D(temp.Start, temp.End));
                }
                else if (item is IPolyline2D) {
                    IPolyline2D temt = (IPolyline2D)item;
                    int count = temt.Count - (temt.Colsed ? 0 : 1);
                    for (int i = 0; i < count; i++) {
                        int index = (i == temt.Count - 1) ? 0 : i + 1;
                        PolyPoint polyPoint = new PolyPoint(temt[i], temt.GetBulge(i));
                        if (polyPoint.C == 0)
                            Line2D.Add(new AcLine2D(polyPoint.Point(), temt[index]));
                        else {
                            //找到这两个点构成弧的那个圆以及圆的起点和终点
                            Arc2d? arc = Arc2d.CreatorArc(polyPoint.Point(), temt[index], polyPoint.C);
                            if (arc.HasValue) Line2DO.Add(new AcArc2D(arc.Value.Circle, arc.Value.Radius, arc.Value.StartAngle, arc.Value.EndAngle));
                        }
                    }
                }
                else if (item is AcArc2D) {
                    Line2DO.Add((AcArc2D)item);
                }
            }
            //按照某种方式排序这些线
            Line2D.Sort((a, b) => ((AcLine2D)a).Start.X.CompareTo(((AcLine2D)b).Start.X));
            // Edge building, sorting and wall creation here match BuildWallsFromEntities.
            Line2D.AddRange(Line2DO);
            MyWall myWall = new MyWall();
            myWall.GetPointEdges(Line2D);
            List<ZhuWall> gzList = new List<ZhuWall>();
            myWall.GetWall(gzList);
            //开始记录
            e.StartRecord();
            // The old walls are removed and the new ones added inside a single record.
            e.Remove(Line2DR);
            e.AddEntitys(gzList.ToArray());
            e.EndRecord();
        }

        /// <summary>获取设置钩线的点 和 钩线指向的高程文本</summary>
        internal Point2d? GetPointInBound(Bound2d bd) {
            // A circle returns its centre when the point halfway from the first diameter point to
            // the centre lies in the bound.
            if (IsCircle) {
                Point2d c2d = Li2D[0].Mid(Li2D[1]);
                if (bd.Contain(Li2D[0].Mid(c2d))) return c2d;
                return null;
            }
            Point2d? pts = null;
            // A polygon returns the vertex inside the bound only when exactly one vertex is
            // inside. No vertex inside, or two or more, gives null.
            for (int i = 0; i < Li2D.Length; i++) {
                if (bd.Contain(Li2D[i])) {
                    if (pts.HasValue)
                        return null;
                    pts = Li2D[i];
                }
            }
            return pts;
        }

        /// <summary>给那个围墙对象设置钩线</summary>
        internal void SetLabelFromAreas(List<Area3D> areaList, Point2d? Point) {
            Polygon pg = new Polygon(Li2D);
            if (Point.HasValue) {
                Point2d point2D = Point.Value;
                // With a point given, the first area whose projection contains it supplies the
                // height, rounded for the label. If no area contains the point, the label is left
                // unchanged.
                for (int i = 0; i < areaList.Count; i++) {
                    //在
                    if (!areaList[i].IsInsideProjection(point2D))
                        continue;
                    Point3d height = areaList[i].LiftToPlane(point2D);
                    hoek = new WallLabel(point2D, (Math.Round(height.Z) + "").ToUnitString(3));
                    break;
                }
            }
            else {
                // Despite the names, min tracks the highest vertex height and max the lowest.
                double min = double.MinValue;
                double max = double.MaxValue;
                for (int i = 0; i < Li2D.Length; i++) {
                    Point2d point2D = Li2D[i];
                    for (int j = 0; j < areaList.Count; j++) {
                        //在
                        if (!areaList[j].IsInsideProjection(point2D))
                            continue;
                        Point3d height = areaList[j].LiftToPlane(point2D);
                        min = Math.Max(min, height.Z);
                        max = Math.Min(max, height.Z);
                    }
                }
                // If min still holds its start value, no vertex lay in any area, and the label is
                // left as is.
                if (min != double.MinValue) {
                    string hei = (Math.Round(max) + "").ToUnitString(3);
                    // A second line is added when the spread exceeds 10. For example, lowest 100.4
                    // and highest 120.6 give 100 and 121, rounded, on two lines.
                    if (Math.Abs(max - min) > 10)
                        hei += "\n" + (Math.Round(min) + "").ToUnitString(3);
                    // The label is anchored at the third outline vertex.
                    hoek = new WallLabel(Li2D[2], hei);
                }
            }
        }
        #endregion
    }
}
