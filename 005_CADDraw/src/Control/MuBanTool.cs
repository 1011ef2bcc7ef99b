/*
 * Implements the drawing command behind the template toolbar in AutoCAD, which builds walls, slab
 * outlines, openings, beams or a ramp solid according to the component type held in
 * MuBan.Current.HZGJXX. Most branches start by letting the user pick points; CreateRegionPolyline
 * runs a jig and GetRegionPolyline turns the picked points into a closed outline. The beam branch
 * first reads label, section and elevation text through SelectDimtextAndPline. All entities are
 * added inside one transaction that is committed only at the end, so an early return discards
 * them, while numbering kept in MuBan.Current is updated directly.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using CADDraw.DrawRule;
using CADDraw.MoBan;
using CADDraw.Tool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CADDraw.Control
{
    public partial class MuBanTool : UserControl
    {
        /// <summary>
        /// Registered AutoCAD command; its branch is chosen by MuBan.Current.HZGJXX, and only the
        /// path that reaches the end commits the transaction and queues the follow-up mrbz command.
        /// </summary>
        [CommandMethod("EJMBHZGJ")]
        public void EJMBHZGJ()
        {
            // Every entity created below joins this transaction; any return before the Commit at
            // the end disposes it uncommitted, so nothing drawn in that run is kept.
            using (Transaction tr = Tools.WorkingTransaction())
            {
                // These six types share one picked outline, built with order 0, so a two-point
                // pick gives an axis-aligned rectangle.
                if (MuBan.Current.HZGJXX == GJOption.顶板 ||
                    MuBan.Current.HZGJXX == GJOption.主墙 ||
                    MuBan.Current.HZGJXX == GJOption.墙 ||
                    MuBan.Current.HZGJXX == GJOption.弧墙 ||
                    MuBan.Current.HZGJXX == GJOption.梁口 ||
                    MuBan.Current.HZGJXX == GJOption.洞口)
                {
                    //新建连续Pline及墙号编号
                    Polyline pln = CreateRegionPolyline(0, MuBan.Current.DJXHJX == Bool.是);
                    // The user cancelled or picked fewer than two points; returning here also
                    // skips the commit.
                    if (pln == null) return;
                    // Slab: LargerOffsetLine builds the offset lines, and getMianBan receives them
                    // together with a point on the outline's first edge.
                    if (MuBan.Current.HZGJXX == GJOption.顶板)
                    {
                        //新建
                        List<Polyline> bigLines = LargerOffsetLine(pln, true);
                        if (bigLines != null)
                        {
                            // midP1 is the midpoint of the first edge and midPn the midpoint
                            // between vertex 0 and midP1, i.e. the quarter point of that edge;
                            // with vertices (0,0) and (400,0) it is (100,0).
                            Point3d midP1 = Tools.MidPoint(pln.GetPoint3dAt(0), pln.GetPoint3dAt(1));
                            var midPn = Tools.MidPoint(pln.GetPoint3dAt(0), midP1);
                            getMianBan(tr, bigLines, midPn);
                        }
                    }
                    //主墙
                    //墙
                    //弧墙
                    else if (MuBan.Current.HZGJXX == GJOption.主墙 ||
                            MuBan.Current.HZGJXX == GJOption.墙 ||
                            MuBan.Current.HZGJXX == GJOption.弧墙)
                    {
                        //用墙的宽度创建polyline
                        var env = Tools.SplitBianHao(MuBan.Current.BH); //编号拆分
                        // An empty number part of the split label counts as 1; otherwise the
                        // digits are parsed, so the wall number in the label drives the sequence.
                        int n = env[1].Length<=0? 1 : Convert.ToInt32(env[1]);//编号 n ,给到下一势
                        // Width 40; the last argument is 1 for main walls and 2 for other walls
                        // and arc walls.
                        MuBanPolyline rpl = 
                            new MuBanPolyline(pln,40,
                            MuBan.Current.HZGJXX == GJOption.主墙 ? 1 : 2);

                        // The wall's own label leaves out the number when n is 0 or less and joins
                        // parts 0 and 3 only.
                        rpl.BH1 = env[0] + (n>0?n.ToString():"") + env[3];//墙号

                        // Arc walls switch the line type to 6 and move the label 50 units along X.
                        if (MuBan.Current.HZGJXX == GJOption.弧墙)
                        {
                            rpl.Ltype = 6;
                            rpl.TextPt = new Vector3d(50, 0, 0);

                        }
                        // Stores the wall data on the polyline before it is added to the drawing.
                        rpl.SaveXData();
                        //图层
                        string layer = 
                                    MuBan.Current.HZGJXX == GJOption.主墙 ? "原-墙体材料线" : "原-墙体材料线1";
                        // Main walls use colour 171 and other walls colour 181 on their own
                        // layers.
                        LayerTools.CreateLayer(layer,
                            (short)(layer== "原-墙体材料线"?171:181));
                        //添加实体
                        Tools.AddEntity(tr, rpl.CreatPolyLine, layer);
                        // The number only advances when it was positive, so the next pick reuses
                        // label parts 0, 2 and 3 with the next number, e.g. 3 becomes 4.
                        if (n > 0) n++;
                        // MuBan.Current.BH changes even if the transaction is not committed later,
                        // because it is not part of the drawing database.
                        MuBan.Current.BH = env[0] + n.ToString() + env[2] + env[3];                            
                    }
                    //开洞
                    //梁口
                    else if(MuBan.Current.HZGJXX == GJOption.洞口||
                        MuBan.Current.HZGJXX == GJOption.梁口)
                    {
                        // The outline's vertices define the region in which JKWallLs or JKWallDk
                        // look for walls to cut.
                        Point3dCollection vertexes = new Point3dCollection();
                        for (int i = 0; i < pln.NumberOfVertices; i++)
                        {
                            vertexes.Add(pln.GetPoint3dAt(i));
                        }
                        List<Solid3d> solids = new List<Solid3d>();
                        List<MuBanSolid3d> compSs = new List<MuBanSolid3d>();


                        // 选墙
                        if (MuBan.Current.HZGJXX == GJOption.梁口)
                            solids = JKWallLs(tr, null, vertexes, 5, new Vector2d());
                        else if (MuBan.Current.HZGJXX == GJOption.洞口)
                            compSs = JKWallDk(tr, null, vertexes, 5);

                        // The cut solid is extruded from the outline at base XDBG scaled by 1000
                        // with height LDKGD, plus L_DBHD for beam openings.
                        MuBanSolid3d fbSolid = new MuBanSolid3d();
                        //开洞高度
                        int kdgd = MuBan.Current.LDKGD +
                            (MuBan.Current.HZGJXX == GJOption.梁口 ? MuBan.Current.L_DBHD : 0);
                        // Only the beam-opening branch passes its plain Solid3d list; the
                        // door-opening branch passes MuBanSolid3d objects with the transaction.
                        Solid3d solid = fbSolid.CreateExtrudedSolid(Tools.GetPolyline(pln, 1),
                            MuBan.Current.XDBG * 1000, kdgd, 3, false);

                        // If extrusion fails nothing is added or subtracted, but the transaction
                        // is still committed.
                        if (solid != null)
                        {

                            // The normal stored in the XData is perpendicular to the first edge of
                            // the outline.
                            Vector2d v2d = pln.GetPoint2dAt(1) - pln.GetPoint2dAt(0);
                            Vector2d normal = Tools.PerpendicularVector(v2d.GetNormal());                            
                            //设置七彩云
                            fbSolid.SetXData(solid,
                                3, "原-砖墙开梁口",
                                 0, -1, 1000, Tools.Vector2dTo3d(normal), "", 1);
                            //颜色区分
                            fbSolid.CreatSolid.ColorIndex = 6;

                            //添加实体
                            Tools.AddEntity(tr, fbSolid.CreatSolid, "0");
                            //给墙体做减法
                            if (MuBan.Current.HZGJXX == GJOption.梁口)
                            {
                                Solid3dSubtraction(solids, fbSolid.CreatSolid);
                            }
                            else
                                Solid3dSubtraction(tr, compSs, fbSolid.CreatSolid);
                        }
                    }

                }
                else if(MuBan.Current.HZGJXX == GJOption.框梁 ||
                    MuBan.Current.HZGJXX == GJOption.次梁 ||
                    MuBan.Current.HZGJXX == GJOption.弧梁)
                {
                    // Starts as frame-beam when the option is 框梁; SelectDimtextAndPline may set it
                    // to true when the picked label contains a slash.
                    bool IsKL = MuBan.Current.HZGJXX == GJOption.框梁;
                    // check holds three strings: the beam label, the section text and the
                    // elevation note.
                    string[] check = SelectDimtextAndPline(ref IsKL);
                    // No text was selected, so nothing is drawn or committed.
                    if (check == null) return;
                    var lyName = IsKL ? "原-框梁平面图" : "原-次梁平面图";
                    //图层
                    LayerTools.CreateLayer(lyName,121);

                    // The leading digits of the section text become the rectangle width; "300x600"
                    // gives 300, and a string without leading digits makes int.Parse throw.
                    int num = int.Parse(Regex.Match(check[1], @"^(?<num>\d+)").Groups["num"].Value);
                    //画连续pline
                    int i = 1;
                    // Each pass draws one beam segment and the loop ends when the user picks no
                    // start point.
                    while (true)
                    {                            
                        //新建连续Pline及墙号编号
                        Polyline pl = CreateRegionPolyline((num), true);
                        // CreateRegionPolyline returns null on an empty pick, which is the only
                        // exit from this loop.
                        if (pl == null) break;
                        //创建MuBanPolyline对象
                        MuBanPolyline pla = new MuBanPolyline(pl, 40, IsKL ? 3 : 4);
                        if (MuBan.Current.HZGJXX == GJOption.弧梁)
                        {                                
                            pla.Ltype = 6;//画弧梁
                        }
                        // i numbers the segments from 1 and is passed with the label, section and
                        // elevation to QiCaiYun.
                        QiCaiYun(pla, check[0], i,new string[] { check[1], check[2] });
                        //添加实体
                        Tools.AddEntity(tr, pla.CreatPolyLine, lyName);
                        i++; 
                    }

                }
                else if(MuBan.Current.HZGJXX == GJOption.坡道)
                {
                    //选择文字和连续直线
                    string info = "请选择坡道标识和坡道边线(不包括坡道线).";
                    // The user selects elevation texts and the two edge polylines of the ramp in
                    // one selection filtered to text and lightweight polylines.
                    Tools.BoBao(info);
                    PromptSelectionOptions opts = new PromptSelectionOptions();
                    opts.MessageForAdding = info;
                    PromptSelectionResult dimResult = Tools.WorkingEditor.GetSelection(opts, Tools.SelFilter("*Text,LWPOLYLINE"));
                    if (dimResult.Status != PromptStatus.OK) return;
                    // At least two polylines and two texts are needed, so fewer than four objects
                    // skip the ramp but still commit and run mrbz.
                    if (dimResult.Value.Count > 3)
                    {
                        List<int> values = new List<int>();
                        List<Polyline> plines = new List<Polyline>();
                        for (int i = 0; i < dimResult.Value.Count; i++)
                        {
                            var entity = dimResult.Value[i].ObjectId.GetObject(OpenMode.ForRead) as Entity;
                            if (entity is DBText)
                            {
                                // The first signed decimal in each text is taken; text with no
                                // number is ignored.
                                string value = Regex.Match(((DBText)entity).TextString, @"-?\d+(\.\d+)?").Value;
                                // Elevation in drawing units: (text + XDBG) × 1000 minus half of
                                // PDBH; "-1.200" with XDBG 0.5 and PDBH 200 gives -800.
                                if (value.Length > 0)
                                    values.Add((int)((double.Parse(value) + MuBan.Current.XDBG) * 1000 - MuBan.Current.PDBH / 2));
                            }
                            else if (entity is Polyline)
                                plines.Add((Polyline)entity);

                        }
                        //两条边且顶点数一致时，进行建模和算面积                            
                        if (plines.Count == 2 &&
                            plines[0].NumberOfVertices == plines[1].NumberOfVertices &&
                            values.Count == plines[0].NumberOfVertices)
                        {
                            //开始放样建模
                            //认识LoftProfile ：(截面轮廓线数据) 一个闭合或开放Curve
                            LoftProfile[] loftPrifiles_contour = new LoftProfile[2];
                            //创建起点和终点的两个Curve
                            loftPrifiles_contour[0] = new LoftProfile(getPolyline(plines[0], values)as Entity);
                            // Both edges are rebuilt with getPolyline from the same elevation
                            // list, so the texts must be selected in the same order as the
                            // vertices.
                            loftPrifiles_contour[1] = new LoftProfile(getPolyline(plines[1], values) as Entity);
                            //loft2：(引导线数据） 在Loft Profile 创建的平面内，路径
                            //（创建一个带有起点、和终点的闭合Polyline）
                            LoftProfile[] loftPrifiles_width = new LoftProfile[2];
                            // The start ends of the two edges are joined by a line at the first
                            // elevation.
                            Point3d sp = new Point3d(plines[0].StartPoint.X, plines[0].StartPoint.Y, values[0]);
                            Point3d ep = new Point3d(plines[1].StartPoint.X, plines[1].StartPoint.Y, values[0]);
                            loftPrifiles_width[0] = new LoftProfile(new Line(sp, ep));
                            // The end points are joined at the last elevation; these two lines are
                            // the lofted surface's cross sections and the edges its guides.
                            Point3d sp2 = new Point3d(plines[0].EndPoint.X, plines[0].EndPoint.Y, values[values.Count - 1]);
                            Point3d ep2 = new Point3d(plines[1].EndPoint.X, plines[1].EndPoint.Y, values[values.Count - 1]);
                            loftPrifiles_width[1] = new LoftProfile(new Line(sp2, ep2));
                            //创建面
                            var surface = Autodesk.AutoCAD.DatabaseServices.Surface.CreateLoftedSurface
                                (loftPrifiles_width, loftPrifiles_contour, null, new LoftOptions());
                            // The lofted surface is thickened by PDBH to both sides to form the
                            // ramp solid.
                            var solid = surface.Thicken(MuBan.Current.PDBH, true);
                            MuBanSolid3d ms3d = new MuBanSolid3d();
                            // Area in square drawing units divided by 1,000,000 and rounded to two
                            // places, e.g. 12,345,678 gives 12.35.
                            var ar = Math.Round(surface.GetArea() / 1000000, 2);
                            // Volume is the rounded area times PDBH / 1000, rounded to three
                            // places: 12.35 and 200 give 2.47.
                            string content = $"C25 坡道"+ar+"（板厚："+Math.Round((ar*MuBan.Current.PDBH/1000),3)+"m³）";
                            
                            ms3d.SetXData(solid, 6,
                                "坡道", 0, 0, 1000, new Vector3d(
                            ), content, 7);
                            //建立图层
                            LayerTools.CreateLayer("PM_C25坡道", 121); 
                            // The solid goes on layer PM_C25坡道, created with colour 121 first.
                            Tools.AddEntity(tr, ms3d.CreatSolid,"PM_C25坡道");

                        }
                        else
                        {
                            // Each failed check is reported separately, in the same order as the
                            // test above.
                            if (plines.Count != 2)
                            {
                                Tools.BoBao("请检查您选取的多段线：应该选到两条，再框选");
                                Tools.WorkingEditor.WriteMessage("\n     实际选到的多段线不是两条。");
                            }
                            else if (plines[0].NumberOfVertices != plines[1].NumberOfVertices)
                            {
                                Tools.BoBao("请检查您选取的多段线");
                                Tools.WorkingEditor.WriteMessage("\n     两条多段线的顶点数不一致。");
                            }
                            else if (values.Count != plines[0].NumberOfVertices)
                            {
                                Tools.BoBao("请检查您选取的标高文字与多段线的顶点数是否一致：排列顺序是否与多段线的顶点排列一致？。");
                                Tools.WorkingEditor.WriteMessage("\n标高数与顶点数不一致。");
                            }
                            // Returning skips the commit, so no ramp is kept.
                            return;
                        }
                    }
                }                    

                // The commit must happen before mrbz is queued so that command can see the new
                // entities.
                tr.Commit();
                // SendStringToExecute queues mrbz to run after this command ends; the trailing
                // space submits it.
                Tools.WorkingDocument.SendStringToExecute("mrbz ", true, false, false);
                return;
            }
        }

        /// <summary>
        /// 框选选择文字标识和连续线
        /// </summary>
        private string[] SelectDimtextAndPline(ref bool isKL)
        {
            //选择文字和连续直线
            string info = "请选择墙号文字和连续布置的多段线.";
            // Only entities of type TEXT pass the filter, so polylines are not selected here.
            Tools.BoBao(info);
            PromptSelectionOptions opts = new PromptSelectionOptions();
            opts.MessageForAdding = info;
            PromptSelectionResult dimResult = Tools.WorkingEditor.GetSelection(
                new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "TEXT") }));
            // An empty or cancelled selection returns null, which makes the beam branch return.
            if (dimResult.Status != PromptStatus.OK || dimResult.Value.Count < 1) return null;

            // Each of the three fields keeps the first matching text; later matches are ignored
            // once it is non-empty.
            string num = "";
            string num1 = ""; //边跨编号
            string biaogao = "";        

            // The texts are only read here, so this inner transaction is never committed.
            var dimTextSs = dimResult.Value;
            using (Transaction tr = Tools.WorkingTransaction())
            {
                for (int i = 0; i < dimTextSs.Count; i++)
                {
                    var dimText = dimTextSs[i].ObjectId.GetObject(OpenMode.ForRead) as Entity;
                    if (dimText is DBText)
                    {
                        //编号
                        if (num.Length == 0 && Regex.IsMatch(((DBText)dimText).TextString, @"KL|XL|KZL|XZL|LL|L[\dA-Za-z]|QL|\d\\|\d/"))
                        {
                            // Extracts the label from digits onward, with letters or slash parts,
                            // or KZL / XZL.
                            num = Regex.Match(((DBText)dimText).TextString, 
                                @"[\d]+([a-zA-Z]+|/[0-9]+|/[a-zA-Z]|[a-zA-Z]/)*|(KZL|XZL)").Value;
                            // A slash in the label forces the beam to be treated as a frame beam.
                            if (num.Contains("/")||num.Contains("/"))
                            { 
                                isKL = true;
                            }                            
                        }
                        //文字信息                        
                        if (num1.Length == 0 && Regex.IsMatch(((DBText)dimText).TextString, @"@"))
                        {
                            // Takes everything from the spaces before "@" to the end of the text.
                            num1 = Regex.Match(((DBText)dimText).TextString, @" *@.+").Value;
                        }
                        //梁底标高
                        if (biaogao.Length == 0 && Regex.IsMatch(((DBText)dimText).TextString, @"^±[\.\d]+"))
                        {
                            // Builds "±0.000" followed by the first negative number in the text
                            // and 梁底.
                            biaogao = "±0.000" + Regex.Match(((DBText)dimText).TextString, @"-[\.\d]+").Value +"梁底";
                        }
                    }
                }
            }
            string[] strings = new string[3];
            // Without a label text, the current BH is used with double spaces removed.
            strings[0] = num.Length > 0 ? num : MuBan.Current.BH.Replace("  ","");
            // Without a section text, MuBan.Current.L_JM is used.
            strings[1] = num1.Length > 0 ? num1 : MuBan.Current.L_JM;
            strings[2] = "";
            // A text-based elevation always passes this length test because of its prefix;
            // otherwise a non-zero XDBG gives "->XDBG梁底", and zero leaves it empty.
            if (biaogao.Length > 2)
            {
                strings[2] = biaogao;
            }
            else if (MuBan.Current.XDBG != 0)
                strings[2] = $"->{MuBan.Current.XDBG.ToString()}梁底";
            return strings;
        }

        #region Method

        /// <summary>
        /// 连续绘制Polyline
        /// </summary>
        private static Polyline CreateRegionPolyline(int order,bool maybeKailou)
        {
            string info = "请选择连续点(右键或空格结束绘图)：";

            Tools.BoBao(info);
            PromptPointOptions op = new PromptPointOptions(info);
            // AllowNone lets Enter or space end the prompt with status None, which returns null.
            op.AllowNone = true;
            PromptPointResult pr = Tools.WorkingEditor.GetPoint(op);
            if (pr.Status == PromptStatus.OK)
            {
                PolyLine_FB_Jig pLineJig = new PolyLine_FB_Jig(pr.Value);
                pLineJig.LineWidth = 10;
                bool con = true;
                while (con)
                {
                    // Each accepted drag adds the jig's current point to the vertex list.
                    if (Tools.WorkingEditor.Drag(pLineJig).Status == PromptStatus.OK)
                    {
                        pLineJig.Pts.Add(pLineJig.TemPoint);
                    }
                    // When maybeKailou is set and the type is not an arc beam or arc wall, the
                    // loop stops after one drag; otherwise it continues until the jig reports
                    // isUndoing.
                    if ((MuBan.Current.HZGJXX != GJOption.弧梁 &&
                        MuBan.Current.HZGJXX != GJOption.弧墙 &&
                        maybeKailou) || pLineJig.isUndoing) con = false;
                }
                //去掉多余的连线
                pLineJig.Pts.RemoveAt(pLineJig.Pts.Count - 1);
                // The last collected point is removed before the outline is built.
                return GetRegionPolyline(pLineJig.Pts, order);
            }
            return null;
        }

        /// <summary>
        /// 通过顶点集合获取region
        /// </summary>
        private static Polyline GetRegionPolyline(Point3dCollection pts,int order)
        {
            // Fewer than two points give no outline.
            if (pts.Count < 2) return null;
            Polyline poly = new Polyline();            
            // Three or more points are used as the vertices as they are, with Z dropped.
            if (pts.Count > 2)
            {
                for (int i = 0; i < pts.Count; i++)
                {
                    poly.AddVertexAt(i, Tools.Point3dTOPoint2d(pts[i]), 0, 0, 0);
                }
            }
            else if(pts.Count == 2)
            {
                //create Polyline
                Point2d p1 = Tools.Point3dTOPoint2d(pts[0]);
                Point2d p2 = Tools.Point3dTOPoint2d(pts[1]);

                poly.AddVertexAt(0, 
                    p1, 0, 0, 0);
                // With order 0 or less, p1 and p2 become opposite corners of an axis-aligned
                // rectangle: (0,0) and (100,50) give (0,0), (100,0), (100,50), (0,50).
                if (order <= 0)
                {
                    poly.AddVertexAt(1,
                        new Point2d(p2.X, p1.Y), 0, 0, 0);
                    poly.AddVertexAt(2, 
                        p2, 0, 0, 0);
                    poly.AddVertexAt(3,
                        new Point2d(p1.X,p2.Y), 0, 0, 0);
                }
                else
                {
                    //根据order方向偏移生成矩形
                    Vector2d v = p2 - p1;
                    // With a positive order, p1–p2 is one side and the opposite side is shifted by
                    // order along the unit perpendicular, so (0,0), (100,0) and order 300 give a
                    // 100 by 300 rectangle.
                    Vector2d vv = Tools.PerpendicularVector(v.GetNormal());
                    poly.AddVertexAt(1, p2, 0, 0, 0);
                    poly.AddVertexAt(2, 
                        p2+vv*order, 0, 0, 0);
                    poly.AddVertexAt(3, 
                        p1+vv*order, 0, 0, 0);
                }
            }
            // Every outline returned is closed, including ones from three or more points.
            poly.Closed = true;
            return poly;
        }
        #endregion

    }
}
