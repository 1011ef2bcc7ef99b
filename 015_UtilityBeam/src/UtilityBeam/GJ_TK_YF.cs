/*
 * Models a roll-roofing waterproof area as a sloped 3D polygon, and draws, edits, saves and
 * transforms it by delegating to the RooArea3D held in KongJianMian. Draw_Tool_RooFingArea builds
 * one interactively. Three picks, or two picks plus a slope keyword, fix a plane through the first
 * point. Later picks are lifted onto that plane, and the result is added to the editor inside an
 * undo record. CorrectPoint assigns heights from that plane to other point lists.
 * CreateOffsetAreas turns a polyline into one strip area per segment, and UtilityRooFing3D draws a
 * list of such areas shifted by a fixed offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grand;
using BeamSettings;
using Snow;

/// <summary>
/// 用于卷材防水
/// </summary>
namespace UtilityBeam
{
    public class UtilityRooFing : Entity
    {
        /// <summary>
        /// Holds every vertex with its height. Drawing, grips, saving, loading and transforms all
        /// go through this object, so it must be set before any of them runs.
        /// </summary>
        public RooArea3D KongJianMian;
        /// <summary>
        /// 必需构造函数
        /// </summary>
        public UtilityRooFing()
        {
            // Both constructors put the entity on the same layer and give it the same red colour.
            this.Layer = "卷材防水";
            this.Color = Color.Red;
        }
        public UtilityRooFing(List<Point3d> ps)
        {
            this.Layer = "卷材防水";
            this.Color = Color.Red;
            KongJianMian = new RooArea3D(ps);
        }
        /// <summary>
        /// Draws the flattened outline, then labels each vertex with its rounded Z value, placed
        /// just outside the corner.
        /// </summary>
        public override void Draw(Geometry g)
        {
            g.SetColor(this.Color);
            List<Point3d> pts = KongJianMian.GetWorldVertices();
            g.DrawPolyline(KongJianMian.GetBoundary(), 30, true);
            var count = KongJianMian.GetVertexCount();            
            for (int i = 0; i < count; i++)
            {
                var pt20 = pts[i].To2d();
                var pt21 = (i == 0 ? pts[count - 1] : pts[i - 1]).To2d();
                var pt22 = (i == count - 1 ? pts[0] : pts[i + 1]).To2d();
                // Adds the unit vectors toward both neighbours to get the corner bisector. For a
                // corner with neighbours along +X and +Y this gives (1,1), which becomes a label
                // offset of (200,200) after scaling. At a straight vertex the two vectors cancel
                // to zero.
                var v22 = (pt21 - pt20).Normal() + (pt22 - pt20).Normal();              
                var angle = v22.Angle();
                // Adds π when Snow.Geometry.Reading returns -1, which turns the label half a turn.
                if (Snow.Geometry.Reading(v22) == -1)
                    angle += 3.1415926535897931;
                v22 *= 200;
                var pt23 = new Grand.Point3d(pts[i].X + v22.X, pts[i].Y + v22.Y, 0);
                g.DrawString(Math.Round(pts[i].Z).ToString().ToUnitString(3), pt23, 100, angle, 0.7, 5);
            }
        }
        //我实体上的关键点需要处理
        public override void GetGripPoints(List<Grip> grips)
        {
            // Each grip stores the tag "DingD", its own vertex index and its two neighbour
            // indices, wrapping at both ends. MoveGripPoints reads them back in that order.
            var count = KongJianMian.GetVertexCount();
            var pl = KongJianMian.GetBoundary();
            for (int i = 0; i < count; i++)
            {
                var i1 = i == 0 ? count - 1 : i - 1;
                var i2 = i == count - 1 ? 0 : i + 1;
                grips.Add(new Grip(
                    new Point3d(pl[i].X, pl[i].Y, 0),
                     new object[] { "DingD", i, i1, i2 }));
            }
        }
        public override void MoveGripPoints(Grip g, Grand.Vector3d offset)
        {
            // Grips made by another entity type fall through, because only the "DingD" tag is
            // handled.
            object[] data = (object[])g.Data;
            string s1 = (string)data[0];
            if (s1 == "DingD")
            {
                var pts = KongJianMian.GetWorldVertices();
                var i = (int)data[1];
                var pt1 = pts[i] + offset;
                var i1 = (int)data[2];
                // Dropping a vertex within 5 units of either neighbour in plan removes that vertex
                // instead of moving it. Removal needs more than three vertices, so a triangle
                // stays unchanged and the drag is ignored.
                if (GeometryHelpers.IsNear2d(pts[i1].To2d(), pt1.To2d(), 5))
                {
                    if (pts.Count > 3)
                        KongJianMian.RemoveVertex(i);
                    return;
                }
                i1 = (int)data[3];
                if (GeometryHelpers.IsNear2d(pts[i1].To2d(), pt1.To2d(), 5))
                {
                    if (pts.Count > 3)
                        KongJianMian.RemoveVertex(i);                
                    return;
                }
                // Only the plan position is passed to SetVertex, so the new height is decided
                // inside RooArea3D.
                KongJianMian.SetVertex(i, pt1.To2d());
            }
        }
        public override void WriteFiele(SnowFile f)
        {
            // A zero type byte is written before the area. ReadFiele consumes that byte first, so
            // both methods must keep this order.
            f.WriteByte(0);//类型
            KongJianMian.Save(f);
        }
        public override void ReadFiele(SnowFile f)
        {
            int type = f.ReadByte();
            KongJianMian = new RooArea3D();
            KongJianMian.Load(f);
        }
        public override void Transform(Matrax3d m)
        {
            KongJianMian.Transform(m);
        }
        //将点列表中的高度投影到面上去
        public List<Point3d> CorrectPoint(List<Point3d> Pts)
        {
            var Pland2D = this.KongJianMian.GetBoundary();//压平以后的屋面区域 
            double littlej = 1.5;//容差值
            for (int nn = 0; nn < Pts.Count; nn++)
            {
                var ptft = Pts[nn];//一特征点                
                if (ptft.Z != int.MaxValue) continue;//已设置过高度的不采用                
                // A point for which PointInPolygon returns 0 is tested again at 1.5 units from
                // itself. It moves along the direction from the previous point, both ways, then
                // from the next point, both ways. If none of these four probes gets a non-zero
                // result, the point keeps its int.MaxValue height.
                if (Pland2D.PointInPolygon(ptft.To2d()) == 0)//如果点本来在区域内，也不用精细处理,否则要精细处理
                {
                    var pt2 = ptft.To2d();//特殊点压平                
                    int ptn = nn == 0 ? Pts.Count - 1 : nn - 1;
                    var v1 = (ptft - Pts[ptn]).To2d().Normal();//第一处容差
                    var pt = pt2 + littlej * v1;
                    if (!(Pland2D.PointInPolygon(pt) != 0)) { pt = pt2 - littlej * v1; if (!(Pland2D.PointInPolygon(pt) != 0)) { ptn = nn == Pts.Count - 1 ? 0 : nn + 1; v1 = (ptft - Pts[ptn]).To2d().Normal(); pt = pt2 + littlej * v1; if (!(Pland2D.PointInPolygon(pt) != 0)) { pt = pt2 - littlej * v1; if (!(Pland2D.PointInPolygon(pt) != 0)) { continue; } } } }
                }
                ptft.Z = this.KongJianMian.LiftToPlane(ptft.To2d()).Z;//投影我的高度;                
                Pts[nn] = ptft;
            }
            return Pts;
        }

        /// <summary>
        /// Searches a 40 by 40 box centred on pt for roofing areas. The first one whose TrySnap
        /// succeeds ends the search, and pt may be changed by that call.
        /// </summary>
        private static bool SnapToExistingArea(Editor edit, ref Point3d pt)
        {
            var corner1 = new Point3d(pt.X + 20, pt.Y + 20, 0);
            var corner2 = new Point3d(pt.X - 20, pt.Y - 20, 0);
            var list = new List<UtilityRooFing>();
            edit.FindEntityAll(corner1, corner2, false, F => F is UtilityRooFing).ForEach(F => list.Add((UtilityRooFing)F));
            if (list.Count == 0) return false;
            foreach (var area in list)
            {
                if (area.KongJianMian.TrySnap(ref pt))
                    return true;
            }
            return false;
        }

        //创建卷材对象
        public static void Draw_Tool_RooFingArea(Editor edit)
        {
            List<Point3d> Points = new List<Grand.Point3d>();
            var LastPoint = new Point3d();
            double Height = GeometryHelpers.UserSettings.From_BiaoGao;
            object dushu = null;
            SelLineJig LineJig = null;//选线组件，后面随着变化而变换
            // The argument is the number of points already fixed. The lambda returns true to abort
            // the tool on Cancel or Error, and false once a point has been stored in LastPoint or
            // a slope keyword was accepted.
            Func<int, bool> func = (int p) =>
            {
                bool a = false;
                // Slope input through "P" is offered only for the third pick, and only when the
                // first two points have equal heights.
                bool b = p == 2 && Points[0].Z == Points[1].Z;//用于下面的循环
                while (true)
                {
                    var s1 = "请输入" + Height.ToString() + "（高度/偏移量：）输入P输入坡度";
                    if (b) s1 += "/坡向距离";//点输入更新                
                    var g1 = edit.GetPoint(s1, LineJig);
                    if (g1.Status == Snow.PromptStatus.Cancel || g1.Status == Snow.PromptStatus.Error) return true;
                    if (g1.Status == Snow.PromptStatus.Keyword || g1.Status == Snow.PromptStatus.Other)//用户输入的                                      
                    {
                        var k1 = g1.StringResult.ToUpper().Trim();
                        if (k1 == "H")//设置面标高                        
                        {
                                var h1 = edit.SelectEntity("选择文字实体", F => F is Snow.IText);//用于面标高的设置 
                                if (h1.Status == PromptStatus.OK)
                                {
                                    var H2 = ((IText)h1.Value).Text.Val(); ;
                                    if (H2 > 0)
                                    { Height = H2; a = true; }
                                }
                         }
                        else if (b && k1.StartsWith("P"))//用于处理在点取的过程中设置坡度
                        {
                            var s22 = k1.TrimStart('P');
                            var v3 = s22.Val();
                            if (v3 >= 0 && v3 <= 170)
                            {
                                // The slope is kept in dushu and the function returns without a
                                // point, so the caller does not add a third point.
                                dushu = v3;
                                return false;//这里有个返回，循环中为了向里面的GetPoint获得坡度的值
                            }
                        }
                        else
                        {
                            double hh = k1.Val();//面标高或偏移量
                            if (hh > 0)
                            {
                                Height = hh; a = true;
                            }
                        }
                    }
                    if (g1.Status == Snow.PromptStatus.OK)//用户点取的                    
                    {
                        // Ignores a pick within 1 unit of the previous point, and, from the third
                        // pick on, a pick that Position reports as 0 against the first edge. Both
                        // cases prompt again.
                        if (p > 0 && GeometryHelpers.IsNear2d(g1.Value.To2d(), LastPoint.To2d(), 1))
                            continue;
                        if (p > 1)
                        {
                            var lv1 = Points[0].To2d() - Points[1].To2d();
                            lv1 = lv1.Normal();
                            var lvv = lv1.Position(g1.Value.To2d() - Points[1].To2d());//确定是不是重合的线
                            if (lvv == 0) continue;
                        }
                        LastPoint = g1.Value;                        
                        // Height is multiplied by 1000 to get Z, so an entered 3.5 gives 3500.
                        // Snapping to an existing area replaces this with the snapped point's own
                        // Z.
                        var h = Height * 1000;
                        if (!a)
                        {
                            if (SnapToExistingArea(edit, ref LastPoint))
                                h = LastPoint.Z;
                        }
                        LastPoint.Z = h;
                        if (LineJig == null)
                        {
                            LineJig = new SelLineJig(LastPoint);
                            LineJig.IsClose = true;
                        }
                        else
                        {
                            LineJig.Add(LastPoint);
                            // After adding a point, the jig is rebuilt from a copy of its list.
                            LineJig = new SelLineJig(LineJig.List.ToList());
                        }
                        a = false;
                        break;
                    }
                }
                return false;
            };
            var t = 1;
            // Collects the first point, then the second and third. The loop stops once t reaches
            // 3.
            if (func(0)) return;
            Points.Add(LastPoint);
            while (true)
            {
                if (func(t)) return;
                if (dushu == null)
                    Points.Add(LastPoint);
                t++;
                if (t == 3)
                {
                    break;
                }
            }
            var rightv = new Grand.Vector3d();
            var v = (Points[0] - Points[1]).Normal();
            double hu1 = 0;
            if (dushu == null)
                rightv = (Points[2] - Points[1]).Normal();
            else
            {
                hu1 = (double)dushu;
                // Values below 1 are treated as a ratio and turned into an angle with Atan, so 0.5
                // gives about 0.4636 rad. Larger values go through StaticDebugClass.ToRadians.
                if (hu1 < 1) hu1 = Math.Atan(hu1);
                else hu1 = StaticDebugClass.ToRadians(hu1);
                rightv = Grand.Vector3d.ZAxis.Rotate(v, hu1);
            }
            // The normalized v % rightv is the plane normal used with Points[0] to lift every
            // later pick.
            var up = (v % rightv).Normal();
            while (true)
            {
                var pt3 = edit.GetPoint("请选择需要修改的边(选中后按Tab键切换)", LineJig);
                if (pt3.Status != Snow.PromptStatus.OK) break;//如果按了Esc
                var w = pt3.Value.To2d();
                //如果选中前一段线上的点
                var xb = LineJig.IsAdd(pt3.Value, 30);
                if (!xb)
                    LineJig.Add(Area3D.ComputePlanePoint(up, Points[0], w));
            }
            if (LineJig.Count > 2)
            {
                // The new entity is created and added between StartRecord and EndRecord so that it
                // can be undone.
                edit.StartRecord();//记录原来的对象以提供undo操作
                LineJig.List.RemoveAt(LineJig.Count);
                Height = GeometryHelpers.UserSettings.From_BiaoGao;

                var area = new UtilityRooFing(LineJig.List);
                edit.AddEntity(area, true);
                edit.EndRecord();
            }
        }
        /// <summary>
        /// 用于导荼时界面的生成
        /// </summary>
        /// <param name="points">中心点</param>
        /// <param name="a">左偏移量</param>
        /// <param name="b">右偏移量</param>
        /// <param name="c">宽度</param>
        /// <returns></returns>
        internal static List<UtilityRooFing> CreateOffsetAreas(List<Point3d> points, int a, int b, int c)
        {
            var width = c;
            var n1 = new List<UtilityRooFing>();
            //这里是加入导茶的屋面层            
            Func<Point3d, Point3d, RooArea3D> func = (sp, ep) =>
            {
                var v = sp - ep;
                var v2 = v.To2d();
                v2 = v2.Normal();
                var v1 = v2.Rotate90() * width;
                //逆时针
                var ccp = new List<Point3d>() { GeometryHelpers.ToPoint3d(sp.To2d() + v1, sp.Z), GeometryHelpers.ToPoint3d(ep.To2d() + v1, ep.Z), GeometryHelpers.ToPoint3d(ep.To2d() - v1, ep.Z), GeometryHelpers.ToPoint3d(sp.To2d() - v1, sp.Z) };
                return new RooArea3D(ccp);
            };
            for (int i = 0; i < points.Count - 1; i++)
            {
                var plol = func(points[i], points[i + 1]);
                if (i == 0 && a != 0)
                {
                    // The first point is moved a units along -X, not along the segment, then
                    // lifted onto the first strip's plane. The strip is rebuilt from it, and the
                    // caller's list is overwritten with the moved point.
                    var pss = points[i].To2d() + new Grand.Vector2d(-a, 0);
                    var ss = pss.To3d();
                    ss = plol.LiftToPlane(ss.To2d());
                    plol = func(ss, points[i + 1]);
                    points[i] = ss;
                }
                if (i == points.Count - 2 && b != 0)
                {
                    // The last end point is moved b units along +X and lifted onto the last
                    // strip's plane. The caller's list is not updated here. With a single segment
                    // both adjustments apply, and the end uses the already moved start.
                    var pee1 = points[i + 1].To2d() + new Grand.Vector2d(b, 0);
                    var ee1 = pee1.To3d();
                    ee1 = plol.LiftToPlane(ee1.To2d());
                    plol = func(points[i], ee1);
                }
                var kl = new UtilityRooFing();
                kl.KongJianMian = plol;
                n1.Add(kl);
            }
            return n1;
        }
    }
    //用于绘制卷材防水中的3D平台区域
    public class UtilityRooFing3D : Entity
    {
        /// <summary>
        /// These fields hold the areas to draw, the offset applied to all of them, and the display
        /// flags.
        /// </summary>
        List<UtilityRooFing> baniu;
        Grand.Point3d rotation;
        bool[] showData;
        public UtilityRooFing3D()
        {
            this.baniu = null;
            this.rotation = new Point3d();
            showData = new bool[11];
        }
        public UtilityRooFing3D(List<UtilityRooFing> fingS, Point3d movePt, bool[] showData)
        {
            this.baniu = null;
            this.rotation = new Point3d();
            this.showData = new bool[11];
            baniu = fingS;
            rotation = movePt;
            this.showData = showData;
        }
        public override void Draw(Geometry g)
        {
            // PushMatrix and PopMatrix bracket the translation, so the offset does not carry over
            // to later drawing.
            g.PushMatrix();
            g.Translated(rotation);//移动坐标系
            foreach (var lcd in baniu)
            {
                var kj = lcd.KongJianMian.GetWorldVertices();
                g.DrawPolyline(kj, true);
                // When flag 2 is set, each area is also filled in cyan XOR mode, 100 units below
                // its outline. The mode is reset afterwards.
                if (showData[2])
                {
                    g.PushMatrix();
                    g.Translated(new Point3d(0, 0, -100));
                    g.SetColor(Color.Cyan);
                    g.SetMode(GMode.XOR);
                    g.FillPolyline(kj);
                    g.SetMode(GMode.None);
                    g.PopMatrix();
                }
            }
            g.PopMatrix();
        }
    }
}
