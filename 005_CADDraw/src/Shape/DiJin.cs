/*
 * Turns line entities found around a board into reinforcing-bar lines and writes them to the
 * drawing through a transaction. On the single-direction path, SetShapes and SetSingleShapes run a
 * probe across RebarLocationLine and collect its crossings with boundary segments.
 * CalcLineLength4DiJin1 then turns the sorted crossings into CBJL, EndCBJL, ZoneLine and
 * RebarLine. On the cross path, SearchCrossRegions seeds points, TryAddRegion and FindRegion sort
 * nearby lines into two perpendicular families, and BuildCross pairs this instance with a second
 * DiJin; each then shapes itself against the other. The static mPolyline is shared state:
 * BuildCross overwrites it and TryAddRegion and SearchCrossRegions read it straight afterwards.
 * Settings are read from EBan.Current throughout, and BH_PB is also written back there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Attributes;
using CADDraw.Attributes.CADExStrVar;
using CADDraw.Control;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>
    /// 地脚
    /// </summary>
    public class DiJin : BanJin
    {
        /// <summary>
        /// Closed outline built by CreateBorder. CollectEdgeLines walks its vertices and offsets
        /// it, so it must hold a real outline before that call; the constructor leaves it empty.
        /// </summary>
        internal Polyline BorderPolyline;
        /// <summary>
        /// Static, so every DiJin shares it. TryAddRegion resets it before FindRegion, and
        /// BuildCross (on any instance) replaces it with each quadrilateral it draws when Ban.IsMJ
        /// is false. SearchCrossRegions reads its bounds right after a successful TryAddRegion, so
        /// any call in between changes what is read.
        /// </summary>
        public static Polyline mPolyline = new Polyline();

        /// <summary>
        /// Stores sign as BanSign and overrides defaults from EBan.Current. BHC changes only when
        /// BHC_DJ matches GlobalVar._E2E_ZJ, and TwoGJFBJ only when QZ_DJ is positive; otherwise
        /// both keep their inherited values.
        /// </summary>
        public DiJin(long sign)
        {
            BorderPolyline = new Polyline();
            BanSign = sign;
            // The pattern test gates int.Parse, so a BHC_DJ that does not match leaves BHC
            // untouched instead of throwing.
            if (Regex.IsMatch(EBan.Current.BHC_DJ, GlobalVar._E2E_ZJ))
            {
                BHC = int.Parse(EBan.Current.BHC_DJ);
            }
            if (EBan.Current.QZ_DJ > 0)
            {
                TwoGJFBJ = EBan.Current.QZ_DJ;
            }
        }

        //碰模板边获得形状数据

        internal void SetShapes(DiJin reference = null)
        {
            // Picks a point across the bar, slides ZoneLine sideways onto it, and stretches
            // ZoneLine at both ends into RebarLine. When a reference is given and holds exactly
            // six Rebar_Points (the pairing made by BuildCross), the point comes from the
            // reference's crossings. Otherwise it is placed along this instance's
            // RebarLocationLine.
            int rebarNumber;
            Point2d point,sPt;
            if (reference != null && reference.Rebar_Points.Count == 6)
            {
                int num;
                // Example: with reference.CBJL 0 the point is the midpoint of Rebar_Points[0] and
                // [1]. With CBJL 150 the first span is skipped and the midpoint of [1] and [2] is
                // used.
                if (reference.CBJL <= 0)
                {
                    num = 0;//底筋没有破边
                }
                else
                {
                    num = 1;//底筋有破边
                }
                var i = num;
                point = new Point2d((reference.Rebar_Points[i].X + reference.Rebar_Points[i + 1].X) / 2,
                    (reference.Rebar_Points[i].Y + reference.Rebar_Points[i + 1].Y) / 2);
            }
            else if (Ban.IsMJ)
            {
                // Ban.IsMJ rule: lines up to 1400 use the midpoint, and longer lines move 700 past
                // it. A 3000 line puts the point 1500 + 700 = 2200 from StartPoint.
                if (RebarLocationLine.Length <= 1400)
                {
                    point = RebarLocationLine.MidPoint;
                }
                else
                {
                    sPt = RebarLocationLine.StartPoint;
                    point = sPt + RebarLocationLine.Direction * (RebarLocationLine.Length / 2 + 700);
                }
            }
            else
            {
                // Otherwise the point moves back toward the start: by 700 above 1600, by 500 above
                // 1200 and by 300 above 1000. A 1500 line gives 750 − 500 = 250 from StartPoint;
                // 1000 or less uses the midpoint.
                if (RebarLocationLine.Length > 1600)
                {
                    sPt = RebarLocationLine.StartPoint;
                    point = sPt + RebarLocationLine.Direction * (RebarLocationLine.Length / 2 - 700);
                }
                else if (RebarLocationLine.Length > 1200)
                {
                    sPt = RebarLocationLine.StartPoint;
                    point = sPt + RebarLocationLine.Direction * (RebarLocationLine.Length / 2 - 500);
                }
                else if ((RebarLocationLine.Length > 1000))
                {
                    sPt = RebarLocationLine.StartPoint;
                    point = sPt + RebarLocationLine.Direction * (RebarLocationLine.Length / 2 - 300);
                }
                else
                {
                    point = RebarLocationLine.MidPoint;
                }
            }
            // ptS is the result of Tools.GetFootOfPerpendicular for point on ZoneLine. Displacing
            // ZoneLine by point − ptS carries ptS onto point, so the line keeps its direction and
            // now passes through the chosen point. ZoneLine is changed in place.
            Point2d ptS = Tools.GetFootOfPerpendicular(point, ZoneLine);
            ZoneLine.TransformBy(Matrix2d.Displacement(point - ptS));
            // rebarNumber is the amount an end is pulled back when it has no usable span. It comes
            // from BHC_GaiJ under Ban.IsMJ (parsed, so the text must be an integer) and from BHC
            // otherwise.
            if (Ban.IsMJ)
            {
                rebarNumber = int.Parse(EBan.Current.BHC_GaiJ);
            }
            else
            {
                rebarNumber = BHC;
            }
            int startNumber, endNumber;
            // When BHC_DJ matches _E2E_SW, the number extracted by _S_Num times JbZj.zj1, passed
            // through Tools.ceiling, replaces both choices above, including the IsMJ one.
            if (Regex.IsMatch(EBan.Current.BHC_DJ, GlobalVar._E2E_SW))
            {
                rebarNumber = Tools.ceiling(int.Parse(Regex.Match(EBan.Current.BHC_DJ, GlobalVar._S_Num).Value) * JbZj.zj1, 0);
            }
            // Outside IsMJ, an end with a span of at least 1 is extended by GetMRZZCD of that
            // span. Any other end moves by span minus cover. Example: CBJL 0 with cover 25 gives
            // −25, so the start is pulled 25 inward.
            if (!Ban.IsMJ && this.CBJL >= 1)
            {
                startNumber = GetMRZZCD(CBJL.ToString(), JbZj.zj);
            }
            else
            {
                startNumber = (int)CBJL - rebarNumber;
            }
            if (!Ban.IsMJ && this.EndCBJL >= 1)
            {
                endNumber = GetMRZZCD(EndCBJL.ToString(), JbZj.zj);
            }
            else
            {
                endNumber = (int)EndCBJL - rebarNumber;
            }
            // Start moves backward along Direction by startNumber and end forward by endNumber.
            // Positive values lengthen the bar and negative values shorten it; the result is a new
            // database Line.
            sPt = ZoneLine.StartPoint;
            Point3d ptSt = Tools.ToPoint3d(sPt - ZoneLine.Direction * startNumber);
            sPt = ZoneLine.EndPoint;
            RebarLine = new Autodesk.AutoCAD.DatabaseServices.Line(ptSt, Tools.ToPoint3d(sPt + ZoneLine.Direction * endNumber));
        }

        internal bool SetShapes(List<LineSegment2d> ZZLine, List<EText> ETexts)
        {
            // Builds a probe 20000 each way, perpendicular to RebarLocationLine, and collects its
            // crossings with ZZLine. Returns false unless Rebar_Points then holds at least two
            // points. The sorted points go to CalcLineLength4DiJin1, which sets the spans,
            // ZoneLine and RebarLine.
            Vector2d v0 = RebarLocationLine.Direction;
            // A quarter turn clockwise of the bar location direction; the probe runs along this
            // vector.
            Vector2d v1 = v0.RotateBy(-Math.PI / 2);//单主筋左右偏移方向向量
            Point2d pt1;
            // Same placement as the IsMJ branch of the other SetShapes: the midpoint up to 1400,
            // otherwise 700 past the midpoint.
            if (RebarLocationLine.Length <= 1400)
            {
                pt1 = RebarLocationLine.MidPoint;
            }
            else
            {
                Point2d sPt1 = RebarLocationLine.StartPoint;
                pt1 = sPt1 + RebarLocationLine.Direction * (RebarLocationLine.Length / 2 + 700);
            }
            LineSegment2d line1 = new LineSegment2d(pt1 - v1 * 20000, pt1 + v1 * 20000);
            CollectCrossPoints(ZZLine, line1, 0, false);
            if (Rebar_Points.Count < 2)
            {
                return false;
            }
            // Sorting follows the probe: by X when Tools.IsX reports it as X-wise, otherwise by Y.
            // Consecutive points then bound consecutive spans, which CalcLineLength4DiJin1 relies
            // on.
            if (!Tools.IsX(line1, 0))
            {
                Rebar_Points.Sort((left, right) => left.Y.CompareTo(right.Y));
            }
            else
            {
                Rebar_Points.Sort((left, right) => left.X.CompareTo(right.X));
            }

            CalcLineLength4DiJin1(Rebar_Points, ETexts);

            return true;
        }

        //单主筋的处理
        internal bool SetSingleShapes(List<LineSegment2d> ZZLine, List<EText> ETexts)
        {
            // Uses five parallel probes across RebarLocationLine: index 0 at the midpoint, 1 and 2
            // at EdgeDistance in from each end, and 3 and 4 at the ends themselves. Probe 0 shapes
            // the bar, probes 1 and 2 give the length range, and probes 3 and 4 give the drawn
            // outline.
            Vector2d v0 = RebarLocationLine.Direction;
            Vector2d v1 = v0.RotateBy(-Math.PI / 2);//单主筋左右偏移方向向量
            List<LineSegment2d> boundaries = new List<LineSegment2d>();//边界线
            Point2d pt1 = RebarLocationLine.MidPoint.Add(-v1 * 20000);
            boundaries.Add(new LineSegment2d(pt1, RebarLocationLine.MidPoint.Add(v1 * 20000)));
            Point2d sPt1 = RebarLocationLine.StartPoint;
            Point2d pt2 = sPt1.Add(v0 * EdgeDistance);//直边1
            boundaries.Add(new LineSegment2d(pt2.Add(-v1 * 20000), pt2.Add(v1 * 20000)));
            Point2d sPt2 = RebarLocationLine.EndPoint;
            Point2d pt3 = sPt2.Add(-v0 * EdgeDistance);//直边2
            boundaries.Add(new LineSegment2d(pt3.Add(-v1 * 20000), pt3.Add(v1 * 20000)));
            boundaries.Add(new LineSegment2d(RebarLocationLine.StartPoint.Add(-v1 * 20000), RebarLocationLine.StartPoint.Add(v1 * 20000)));
            boundaries.Add(new LineSegment2d(RebarLocationLine.EndPoint.Add(-v1 * 20000), RebarLocationLine.EndPoint.Add(v1 * 20000)));
            List<Point2d>[] ptsAry = new List<Point2d>[boundaries.Count];
            for (int i = 0; i < boundaries.Count; i++)
            {
                // Each probe keeps its own point list; the probe index and true are passed with
                // it.
                ptsAry[i] = CollectCrossPoints(ZZLine, boundaries[i], i, true);
            }

            if (ptsAry.Length < 5)
            {
                return false;
            }

            // All five probes share one direction, so the orientation of probe 0 decides the sort
            // key for every list.
            bool isX = Tools.IsX(boundaries[0], 0);
            if (isX)
            {
                for (int i = 0; i < ptsAry.Length; i++)
                {
                    ptsAry[i].Sort((left, right) => left.X.CompareTo(right.X));//按钢筋走向方向排序
                }
            }
            else
            {
                for (int i = 0; i < ptsAry.Length; i++)
                {
                    ptsAry[i].Sort((left, right) => left.Y.CompareTo(right.Y));//按钢筋走向方向排序
                }
            }
            // num is the sum of both end extensions from CalcLineLength4DiJin1. It is added to the
            // spans at probes 1 and 2 so l0 and l1 measure a full bar.
            var num = CalcLineLength4DiJin1(ptsAry[0], ETexts);

            // The pair of indexes picks the inner span, skipping the first point when CBJL > 0 and
            // the last when EndCBJL > 0. Example with 4 points and both positive: i0_1 = 1 and
            // i0_2 = 2. The indexes come from probe 0 but are applied to probes 1–4, so those
            // lists must be at least as long.
            int i0_1, i0_2;//底筋布置线所在的搜集点对数组下标
            if (CBJL > 0)
            {
                i0_1 = 1;
            }
            else
            {
                i0_1 = 0;
            }
            if (EndCBJL > 0)
            {
                i0_2 = ptsAry[0].Count - 2;
            }
            else
            {
                i0_2 = ptsAry[0].Count - 1;
            }
            Vector2d v = ptsAry[1][i0_1] - ptsAry[1][i0_2];
            var l0 = (int)(v.Length + num);
            v = ptsAry[2][i0_1] - ptsAry[2][i0_2];
            var l1 = (int)(v.Length + num);
            // A difference of 50 or more gives a range. Example: 2980 and 3050 become "2980~3050";
            // a difference under 50 clears LengthRange.
            if (Math.Abs(l0 - l1) >= 50)
            {
                LengthRange = Math.Min(l0, l1).ToString() + "~" + Math.Max(l0, l1).ToString();
            }
            else
            {
                LengthRange = "";
            }
            // Corners go inner start and inner end on probe 3, then inner end and inner start on
            // probe 4, so the four points trace the quadrilateral without crossing.
            Tools.DrawBBKpolyline(null, 50, new[] { ptsAry[3][i0_1], ptsAry[3][i0_2], ptsAry[4][i0_2], ptsAry[4][i0_1] }, "");
            return true;
        }

        //生成地脚边框
        internal void CreateBorder(Point2d[] pts, Transaction tr = null)
        {
            // Each vertex is inserted at index 0, so the polyline holds pts in reverse order; a
            // closed outline is unaffected. The old BorderPolyline is replaced, not reused.
            BorderPolyline = new Polyline();
            for (int i = 0; i < pts.Length; i++)
            {
                BorderPolyline.AddVertexAt(0, pts[i], 0, 0, 0);
            }
            BorderPolyline.ConstantWidth = 50;
            BorderPolyline.Color = Color.FromColor(System.Drawing.Color.Blue);
            BorderPolyline.Closed = true;
            // Without a transaction the outline exists only in memory. With one, XData under
            // AutoDraw.AppName (group 1001) holds a 16-bit 0 and BH_DJ as group 1071, and the
            // polyline is added on the board border layer.
            if (tr != null)
            {
                BorderPolyline.XData = new ResultBuffer(new TypedValue(1001, AutoDraw.AppName),
                    new TypedValue((int)DxfCode.ExtendedDataInteger16, 0), new TypedValue(1071, EBan.Current.BH_DJ));
                Tools.AddEntity(tr, BorderPolyline, AutoDraw.LayerName_BanBorder);
            }
        }

        private int CalcLineLength4DiJin1(List<Point2d> pts, List<EText> ETexts)
        {
            // pts must already be sorted along the probe. With four or more points, the first and
            // last spans are the end spans and ZoneLine runs from pts[1] to pts[Count−2]. With two
            // points neither span is assigned and ZoneLine is pts[0]–pts[1]. CBJL or EndCBJL keep
            // their previous values whenever they are not assigned here.
            int startI = -1, endI = -1;
            if (pts.Count > 3)
            {
                startI = 0;
                endI = pts.Count - 2;
            }

            // With three points, only the shorter neighbouring span counts as an end span, and
            // ties go to the end side. Example: spans 200 then 3000 set CBJL to 200 and leave
            // EndCBJL alone.
            if (pts.Count == 3)
            {
                if ((pts[0] - pts[1]).Length < (pts[1] - pts[2]).Length)
                {
                    startI = 0;
                }
                else
                {
                    endI = 1;
                }
            }

            if (startI > -1)
            {
                CBJL = (pts[startI] - pts[startI + 1]).Length;
            }

            if (endI > -1)
            {
                EndCBJL = (pts[endI] - pts[endI + 1]).Length;
            }

            if (pts.Count == 2)
            {
                endI = 1;
            }

            // Covers the three-point start case: startI 0 and endI −1 become endI 1, and the
            // ternary below then uses index 2, giving ZoneLine pts[1]–pts[2].
            if (endI < startI)
            {
                endI = startI + 1;
            }

            // Traces: 4 points give pts[1]–pts[2]; 6 points give pts[1]–pts[4]; 3 points with the
            // end span give pts[0]–pts[1].
            ZoneLine = new LineSegment2d(pts[startI + 1], pts[endI != startI + 1 ? endI : endI + 1]);
            SetFB(ETexts, 0);
            int num1, num2;
            // An end without a span pulls back by BHC, and an end with one extends by GetMRZZCD.
            // Example: CBJL 0, BHC 25, EndCBJL 300 with a result of 285 give −25 and 285, so the
            // method returns 260.
            if (CBJL <= 0)
            {
                num1 = -BHC;
            }
            else
            {
                num1 = GetMRZZCD(CBJL.ToString(), JbZj.zj);
            }
            if (EndCBJL <= 0)
            {
                num2 = -BHC;
            }
            else
            {
                num2 = GetMRZZCD(EndCBJL.ToString(), JbZj.zj);
            }
            Point2d sPt = ZoneLine.StartPoint;
            Point3d ptSt = Tools.ToPoint3d(sPt - ZoneLine.Direction * num1);
            sPt = ZoneLine.EndPoint;
            RebarLine = new Autodesk.AutoCAD.DatabaseServices.Line(ptSt, Tools.ToPoint3d(sPt + ZoneLine.Direction * num2));
            return num1 + num2;
        }

        /// <summary>
        /// 每端直钢筋长度计算
        /// </summary>
        /// <param name="zzWidth"></param>
        /// <param name="gjzj"></param>
        public static int GetMRZZCD(string zzWidth, string gjzj)
        {
            // Returns 0 when MRZZ_DJ matches none of the three patterns, and the first matching
            // pattern wins. Expression results from Tools.CalcByJs are truncated to int. Callers
            // pass spans through ToString, so zzWidth may carry decimals, such as "149.87".
            int d = 0;
            if (Regex.IsMatch(EBan.Current.MRZZ_DJ, GlobalVar._Text_Num))    //文本
            {
                // A bare number is used as the length for every end, whatever the span.
                d = int.Parse(EBan.Current.MRZZ_DJ);//直接取文本中数字
            }
            else if (Regex.IsMatch(EBan.Current.MRZZ_DJ, GlobalVar._Text_Add_N))    //直钢筋长度=地脚宽度-3
            {
                // The placeholder named by GlobalVar.a_ZJ_J_Name is replaced by the span text
                // before evaluation.
                d = (int)Tools.CalcByJs(Regex.Replace(EBan.Current.MRZZ_DJ, GlobalVar.a_ZJ_J_Name, zzWidth));
            }
            else if (Regex.IsMatch(EBan.Current.MRZZ_DJ, GlobalVar._Text_Add))      //直钢筋长度=钢筋直径-3
            {
                // Here the placeholder named by GlobalVar.d_ZJ_J_Name takes the gjzj text instead.
                d = (int)Tools.CalcByJs(Regex.Replace(EBan.Current.MRZZ_DJ, GlobalVar.d_ZJ_J_Name, gjzj));
            }
            return d;
        }

        //十字交叉地脚，由用户选择缺口位置后构建
        internal bool DrawCrossByJig(Transaction tr, List<LineSegment2d> ZZLine1, List<LineSegment2d> ZZLine2, List<EText> ETexts = null)
        {
            // Pairs this instance with DI1: each CollectPair call collects crossings of one family
            // against the first line of the other. Rebar_Points[0..3] of both are read below, so
            // each needs at least four crossings, which means two bands.
            DiJin DI1 = new DiJin(BanSign);
            if (!CollectPair(DI1, ZZLine1, ZZLine2[0]) || !DI1.CollectPair(this, ZZLine2, ZZLine1[0]))
            {
                return false;
            }
            if (ETexts != null)
            {
                SetFB(ETexts, 0);
                DI1.SetFB(ETexts, 1);
            }
            Vector2d v1 = RebarLocationLine.Direction;
            Vector2d v2 = DI1.RebarLocationLine.Direction;
            List<Polyline> regions = new List<Polyline>();
            List<double[]> lengths = new List<double[]>();
            // Builds four rectangles, one for each mix of a DI1 band (i) and a band of this
            // instance (j), stored at index i + j/2. Index 0 is i0/j0, 1 is i0/j2, 2 is i2/j0 and
            // 3 is i2/j2.
            for (int i = 0; i < 4; i += 2)
            {
                double len2 = (DI1.Rebar_Points[1 + i] - DI1.Rebar_Points[2 + i]).Length;
                for (int j = 0; j < 4; j += 2)
                {
                    double len1 = (Rebar_Points[1 + j] - Rebar_Points[2 + j]).Length;
                    Point2d[] pts = new Point2d[4];
                    // pts[0] is the first item from Tools.FootAndDistance2d for DI1's inner point
                    // on a long line through this band's inner point along v1. The sides then run
                    // DI1's band width along v1 and this band's width along v2.
                    pts[0] = Tools.FootAndDistance2d(DI1.Rebar_Points[1 + i], Rebar_Points[1 + j].Add(-v1 * 20000), Rebar_Points[1 + j].Add(v1 * 20000), 10).Item1;
                    pts[1] = pts[0].Add(v1 * len2);
                    pts[2] = pts[1].Add(v2 * len1);
                    pts[3] = pts[0].Add(v2 * len1);
                    Polyline pl = new Polyline();
                    for (int k = 0; k < 4; k++)
                    {
                        pl.AddVertexAt(k, pts[k], 0, 0, 0);
                    }
                    pl.Closed = true;
                    regions.Add(pl);
                    // The four outer spans around the rectangle: before and after band j of this
                    // instance, then before and after band i of DI1. They later serve as CBJL and
                    // EndCBJL, and as extension lengths.
                    double[] lens = new double[4];
                    lens[0] = (Rebar_Points[j] - Rebar_Points[1 + j]).Length;
                    lens[1] = (Rebar_Points[2 + j] - Rebar_Points[3 + j]).Length;
                    lens[2] = (DI1.Rebar_Points[i] - DI1.Rebar_Points[1 + i]).Length;
                    lens[3] = (DI1.Rebar_Points[2 + i] - DI1.Rebar_Points[3 + i]).Length;
                    lengths.Add(lens);
                }
            }
            // The user drags over the four regions. Any status but OK returns false before
            // anything is added. SelectedIndex marks the notch region, which gets no bars.
            LBanDiJin1 jig = new LBanDiJin1(regions);
            if (Tools.WorkingEditor.Drag(jig).Status != PromptStatus.OK)
            {
                return false;
            }
            DiJin[] firsts = new DiJin[4];
            DiJin[] seconds = new DiJin[4];
            // Every region except the notch gets two bars. firsts locate on region edge 0→1 and
            // take this instance's outer spans; seconds locate on edge 1→2 and take DI1's spans.
            for (int k = 0; k < 4; k++)
            {
                if (k == jig.SelectedIndex)
                {
                    continue;
                }
                firsts[k] = new DiJin(BanSign);
                seconds[k] = new DiJin(BanSign);
                // ExtendSegment may lengthen the location line by DI1's outer spans when the
                // region borders the notch.
                firsts[k].RebarLocationLine = ExtendSegment(jig.SelectedIndex, k, false, Tools.ToPoint2d(regions[k].GetPoint3dAt(0)),
                    Tools.ToPoint2d(regions[k].GetPoint3dAt(1)), new[] { lengths[k][2], lengths[k][3] });
                firsts[k].CBJL = lengths[k][0];
                firsts[k].EndCBJL = lengths[k][1];
                seconds[k].RebarLocationLine = ExtendSegment(jig.SelectedIndex, k, true, Tools.ToPoint2d(regions[k].GetPoint3dAt(1)),
                    Tools.ToPoint2d(regions[k].GetPoint3dAt(2)), new[] { lengths[k][0], lengths[k][1] });
                seconds[k].CBJL = lengths[k][2];
                seconds[k].EndCBJL = lengths[k][3];
                // Each bar's ZoneLine is its partner's location line. SetShapes(null) then slides
                // it onto a point on the bar's own location line, so the bar runs across its
                // RebarLocationLine.
                firsts[k].ZoneLine = new LineSegment2d(seconds[k].RebarLocationLine.StartPoint, seconds[k].RebarLocationLine.EndPoint);
                seconds[k].ZoneLine = new LineSegment2d(firsts[k].RebarLocationLine.StartPoint, firsts[k].RebarLocationLine.EndPoint);
                // JbZj is copied before SetShapes because the extensions there read JbZj.zj and
                // zj1.
                JbZj.CopyTo(firsts[k].JbZj);
                DI1.JbZj.CopyTo(seconds[k].JbZj);
                firsts[k].SetShapes(null);
                seconds[k].SetShapes(null);
                //同向相邻的钢筋合并为一根
                if (k == 1 || k == 3)
                {
                    // Merging relies on k rising: regions k−1 and k−2 are already built. Example,
                    // notch 0: at k=1 firsts[0] is null so firsts[1] stays; at k=3 firsts[2]
                    // absorbs firsts[3] and seconds[1] absorbs seconds[3], leaving four bars.
                    if (firsts[k - 1] != null)
                    {
                        // Only the end point is moved, so the surviving bar keeps its start and
                        // stretches over both regions.
                        firsts[k - 1].RebarLine.EndPoint = firsts[k].RebarLine.EndPoint;
                        firsts[k] = null;
                    }
                }
                if (k == 2 || k == 3)
                {
                    if (seconds[k - 2] != null)
                    {
                        seconds[k - 2].RebarLine.EndPoint = seconds[k].RebarLine.EndPoint;
                        seconds[k] = null;
                    }
                }
            }
            // Each surviving bar becomes a SteelShape between its RebarLine endpoints, takes its
            // properties from that DiJin, and is added on the LayerName_DiJin layer.
            for (int k = 0; k < 4; k++)
            {
                if (firsts[k] != null)
                {
                    SteelShape st1 = new SteelShape(firsts[k].RebarLine.StartPoint, firsts[k].RebarLine.EndPoint);
                    st1.SetPrpperties(firsts[k]);
                    Tools.AddEntity(tr, st1.GetLine(true, false), AutoDraw.LayerName_DiJin);
                }
                if (seconds[k] != null)
                {
                    SteelShape st2 = new SteelShape(seconds[k].RebarLine.StartPoint, seconds[k].RebarLine.EndPoint);
                    st2.SetPrpperties(seconds[k]);
                    Tools.AddEntity(tr, st2.GetLine(true, false), AutoDraw.LayerName_DiJin);
                }
            }
            //缺口处的外轮廓点
            int[] regionIndexes = null;
            int[] vertexIndexes = null;
            // For the chosen notch, outline point k is vertex vertexIndexes[k] of region
            // regionIndexes[k]. The six points are drawn as one closed outline around the three
            // remaining regions.
            if (jig.SelectedIndex == 0)
            {
                regionIndexes = new[] { 2, 2, 3, 1, 1, 3 };
                vertexIndexes = new[] { 0, 1, 2, 3, 0, 0 };
            }
            else if (jig.SelectedIndex == 1)
            {
                regionIndexes = new[] { 0, 0, 2, 3, 3, 2 };
                vertexIndexes = new[] { 3, 0, 1, 2, 3, 3 };
            }
            else if (jig.SelectedIndex == 2)
            {
                regionIndexes = new[] { 0, 0, 1, 3, 3, 1 };
                vertexIndexes = new[] { 0, 1, 1, 1, 2, 3 };
            }
            else if (jig.SelectedIndex == 3)
            {
                regionIndexes = new[] { 0, 2, 2, 0, 1, 1 };
                vertexIndexes = new[] { 0, 1, 2, 2, 2, 3 };
            }
            Point2d[] outline = new Point2d[6];
            for (int k = 0; k < 6; k++)
            {
                outline[k] = Tools.ToPoint2d(regions[regionIndexes[k]].GetPoint3dAt(vertexIndexes[k]));
            }
            Tools.DrawBBKpolyline(null, 50, outline, "");
            return true;
        }

        //按缺口位置延长钢筋定位线
        private LineSegment2d ExtendSegment(int selected, int index, bool isSecond, Point2d startPt, Point2d endPt, double[] extends)
        {
            // Only location lines beside the notch grow, either by pushing endPt forward by
            // extends[1] or startPt back by extends[0]. The direction always stays startPt→endPt.
            // Example: notch 1, region 3, second bar gets startPt − Direction × extends[0]. Every
            // other combination returns the plain segment.
            LineSegment2d line = new LineSegment2d(startPt, endPt);
            if (selected == 0)
            {
                if (index == 1 && !isSecond || index == 2 && isSecond)
                {
                    line = new LineSegment2d(startPt, endPt + line.Direction * extends[1]);
                }
            }
            else if (selected == 1)
            {
                if (index == 0 && !isSecond)
                {
                    line = new LineSegment2d(startPt, endPt + line.Direction * extends[1]);
                }
                else if (index == 3 && isSecond)
                {
                    line = new LineSegment2d(startPt - line.Direction * extends[0], endPt);
                }
            }
            else if (selected == 2)
            {
                if (index == 0 && isSecond)
                {
                    line = new LineSegment2d(startPt, endPt + line.Direction * extends[1]);
                }
                else if (index == 3 && !isSecond)
                {
                    line = new LineSegment2d(startPt - line.Direction * extends[0], endPt);
                }
            }
            else if (selected == 3)
            {
                if (index == 1 && isSecond || index == 2 && !isSecond)
                {
                    line = new LineSegment2d(startPt - line.Direction * extends[0], endPt);
                }
            }
            return line;
        }

        //搜索平行地脚的交叉区域并逐个构建

        internal bool SearchCrossRegions(Transaction tr, List<LineSegment2d> ZZLine1, List<LineSegment2d> ZZLine2)
        {
            // Each family's first line is crossed with the other family, and both counts must be
            // even. Crossings along ZZLine2[0] are sorted by X and those along ZZLine1[0] by Y,
            // which matches ZZLine2 running along X and ZZLine1 along Y.
            var ptsAry1 = CollectCrossPoints(ZZLine1, ZZLine2[0], 0, false);
            var ptsAry2 = CollectCrossPoints(ZZLine2, ZZLine1[0], 0, false);
            if (ptsAry1.Count % 2 > 0 || ptsAry2.Count % 2 > 0)//交点数必须为偶数
            {
                return false;
            }
            //碰撞目标要排序
            ptsAry1.Sort((left, right) => left.X.CompareTo(right.X));
            ptsAry2.Sort((left, right) => left.Y.CompareTo(right.Y));
            //
            string[] strAry = Tools.SplitBianHao(EBan.Current.BH_PB);
            int bhNumber = -1;
            if (EBan.Current.BH_PB.Contains(GlobalVar.LianJieFu_JianHua))//在碰撞边上编号多个地筋
            {
                bhNumber = Convert.ToInt32(strAry[1]) - 1;
            }
            var tag = 0;
            List<Polyline> boundary = new List<Polyline>();
            // Starting at 1 and stepping by 2 pairs crossings (1,2), (3,4)… and skips the
            // outermost points. Each pair bounds a gap between neighbouring bands. Example: 6 X
            // crossings give gaps (1,2) and (3,4).
            for (int i = 1; i < ptsAry1.Count - 1; i += 2)
            {
                for (int j = 1; j < ptsAry2.Count - 1; j += 2)
                {
                    if (bhNumber > -1)
                    {
                        bhNumber += 1;
                        EBan.Current.BH_PB = strAry[0] + bhNumber + strAry[2] + strAry[3];
                    }

                    // The seed is the gap centre plus 251 in X and Y. tag rises on every attempt
                    // and becomes part of the new DiJin's sign in FindRegion.
                    double dx = Math.Abs(ptsAry1[i].X - ptsAry1[i + 1].X);
                    double dy = Math.Abs(ptsAry2[j].Y - ptsAry2[j + 1].Y);
                    tag++;
                    if (TryAddRegion(tr, boundary, new Point2d(ptsAry1[i].X + dx / 2 + 251, ptsAry2[j].Y + dy / 2 + 251), tag))
                    {
                        // After a successful TryAddRegion, mPolyline holds the last outline
                        // BuildCross drew for this seed, so its bounds are compared with the gap
                        // size.
                        var rectExt = mPolyline.Bounds.Value;
                        var maxPt = rectExt.MaxPoint;
                        var minPt = rectExt.MinPoint;
                        //
                        if (dx > maxPt.X - minPt.X + 1000 || dy > maxPt.Y - minPt.Y + 1000)//指定区域大于连通区域
                        {
                            List<double> XList = new List<double>();
                            int XCount;
                            //地筋绘制源，计算几等份
                            if (dx <= 5000)
                            {
                                XCount = 4;
                            }
                            else
                            {
                                XCount = 6;//地筋过长
                            }

                            var stepX = dx / XCount;
                            for (int j1 = 1; j1 < XCount; j1++)
                            {
                                if (j1 != XCount / 2)
                                {
                                    XList.Add(ptsAry1[i].X + 200 + stepX * j1);
                                }
                            }
                            List<double> YList = new List<double>();
                            int YCount;
                            if (dy <= 5000)
                            {
                                YCount = 4;
                            }
                            else
                            {
                                YCount = 6;//地筋过长
                            }

                            var stepY = dy / YCount;
                            for (int j1 = 1; j1 < YCount; j1++)
                            {
                                if (j1 != YCount / 2)
                                {
                                    YList.Add(ptsAry2[j].Y + 200 + stepY * j1);
                                }
                            }
                            //列出源绘制坐标点
                            for (int j1 = 0; j1 < XList.Count; j1++)
                            {
                                for (int j2 = 0; j2 < YList.Count; j2++)
                                {
                                    tag++;
                                    TryAddRegion(tr, boundary, new Point2d(XList[j1], YList[j2]), tag);
                                }
                            }
                        }
                    }
                }
            }

            // Returns true once both counts are even, even if no region was built.
            return true;

        }

        //点不在已有区域内时，查找新的相交区域
        private bool TryAddRegion(Transaction tr, List<Polyline> polylines, Point2d pt, int tag)
        {
            // A non-zero result from Tools.PointInPolygon against any stored outline counts as
            // already covered, so nothing is searched and false is returned.
            bool isnew = true;
            for (int i = 0; i < polylines.Count; i++)
            {
                if (Tools.PointInPolygon(pt, polylines[i], null) != 0)
                {
                    isnew = false;
                    break;
                }
            }

            if (isnew)
            {
                // mPolyline is reset first, so fewer than 4 vertices means FindRegion (through
                // BuildCross) drew nothing new; FindRegion's own return value is not used. A clone
                // is stored because the static field is overwritten on the next search.
                mPolyline = new Polyline();
                FindRegion(tr, pt.X, pt.Y, tag);
                if (mPolyline.NumberOfVertices < 4)
                {
                    return false;
                }

                polylines.Add((Polyline)mPolyline.Clone());
            }
            return isnew;
        }

        //寻找层板内部相交边界
        internal bool FindRegion(Transaction tr, double midX, double midY, int tag)
        {
            // Square selection window of 16000 × 16000 centred on the seed, crossing LINE entities
            // only. At least four lines are required.
            Point3dCollection pts = new Point3dCollection();
            pts.Add(new Point3d(midX - 8000, midY - 8000, 0));
            pts.Add(new Point3d(midX - 8000, midY + 8000, 0));
            pts.Add(new Point3d(midX + 8000, midY + 8000, 0));
            pts.Add(new Point3d(midX + 8000, midY - 8000, 0));
            var psr = Tools.WorkingEditor.SelectCrossingPolygon(pts,
                new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "LINE") }));
            if (psr.Status != PromptStatus.OK || psr == null || psr.Value.Count < 4)
            {
                return false;
            }
            List<List<ELine>> el = new List<List<ELine>>();
            for (int i = 0; i < 4; i++)
            {
                el.Add(new List<ELine>());
            }
            //
            foreach (SelectedObject fbObj in psr.Value)
            {
                Line line = tr.GetObject(fbObj.ObjectId, OpenMode.ForRead) as Line;
                // Lines on Ban.DJlayerNames longer than 250 and within 12000 of the seed become
                // ELines. Side values 1–4 pick a bucket, and Side 0 or less is dropped.
                if (line != null && Ban.DJlayerNames.Contains(line.Layer) && (line.Length > 250))
                {
                    Tuple<Point3d, double> tup = Tools.FootAndDistance(new Point3d(midX, midY, 0), line.StartPoint,
                            line.EndPoint, 150);
                    if (tup.Item2 < 12000d)
                    {
                        ELine eLine = new ELine(line, tup.Item1, tup.Item2, new Point3d(midX, midY, 0));
                        if (eLine.Side > 0)
                        {
                            el[eLine.Side - 1].Add(eLine);
                        }
                    }
                }
            }
            //
            for (int i = 0; i < 4; i++)
            {
                // Every one of the four sides must hold a line. Otherwise the message is written,
                // Ban.GuDaoTangCe is called at the seed, and false is returned.
                if (el[i].Count == 0)
                {
                    //无筋，报错
                    Tools.WorkingEditor.WriteMessage("\n构件框内有位置不正确的【底筋2/配筋2】标签，请先用【标注一次筋/二次筋/成品筋（QNN）】调整！");
                    Ban.GuDaoTangCe(new Point3d(midX, midY, 0));
                    return false;
                }
            }
            //
            List<List<LineSegment2d>> ls = new List<List<LineSegment2d>>();
            ls.Add(new List<LineSegment2d>());
            ls.Add(new List<LineSegment2d>());
            // Sides 1 and 3 feed ls[0] and sides 2 and 4 feed ls[1]. Each side gives its nearest
            // line plus at most one more whose distance exceeds the nearest by 50–1200, the first
            // such in distance order. Each family therefore ends up with 2–4 segments.
            for (int i = 0; i < 4; i++)
            {
                el[i].Sort((left, right) => left.Distance.CompareTo(right.Distance));
                ls[i % 2].Add(el[i][0].Segment);
                //
                if (el[i].Count > 1)
                {
                    for (int j = 1; j < el[i].Count; j++)
                    {
                        var disj = (el[i][j].Distance - el[i][0].Distance);
                        if (disj > 50 && disj < 1200)
                        {
                            ls[i % 2].Add(el[i][j].Segment);
                            break;
                        }
                    }
                }
            }
            // Checks use tolerance (0.1, 5): the first and last lines of each family must be
            // parallel, and the first lines of the two families perpendicular.
            if (!ls[0][0].IsParallelTo(ls[0][ls[0].Count - 1], new Tolerance(0.1, 5)) ||
                !ls[1][0].IsParallelTo(ls[1][ls[1].Count - 1], new Tolerance(0.1, 5)) ||
                !ls[0][0].IsPerpendicularTo(ls[1][0], new Tolerance(0.1, 5)))
            {
                //任一方向筋线不是平行的，或两向筋线不是垂直的，报错
                Ban.GuDaoTangCe(new Point3d(midX, midY, 0));
                return false;
            }
            //
            DiJin di = new DiJin((long)(DateTime.Now.ToOADate() * 1000000 + tag));
            if (tag > 0)
            {
                if (ls[0].Count != 4 || ls[1].Count != 4)
                {
                    return false;
                }
            }
            di.BuildCross(tr, ls[0], ls[1], null, tag);
            return true;
        }

        //平行地脚构建

        internal void BuildCross(Transaction tr, List<LineSegment2d> ZZLine1, List<LineSegment2d> ZZLine2, List<EText> ETexts, int tag = 0)
        {
            // Same pairing as DrawCrossByJig. For seeded regions (tag > 0), either location line
            // under 351 ends the build silently.
            var DI1 = new DiJin(BanSign);
            if (!CollectPair(DI1, ZZLine1, ZZLine2[0]) || !DI1.CollectPair(this, ZZLine2, ZZLine1[0]))
            {
                return;
            }
            if (tag > 0)
            {
                if (RebarLocationLine.Length < 351 || DI1.RebarLocationLine.Length < 351)
                {
                    return;
                }
            }

            if (ETexts != null)
            {
                SetFB(ETexts, 0);
                DI1.SetFB(ETexts, 1);
            }


            Vector2d v = RebarLocationLine.Direction;
            int longCount1 = 0;
            int longCount2 = 0;
            int iC1, iC2;
            //
            if (CBJL <= 0)
            {
                iC1 = 0;//一端无地脚
            }
            else
            {
                iC1 = 1;
            }
            if (DI1.CBJL <= 0)
            {
                iC2 = 0;
            }
            else
            {
                iC2 = 1;
            }
            //
            Point2d[] pts = null;
            // The upper bound is Count−2 when there are more than two points and Count−1
            // otherwise. Example: 6 points with iC2 1 give bands (1,2) and (3,4); 2 points give
            // one band (0,1).
            for (int i = 0; i < DI1.Rebar_Points.Count - (DI1.Rebar_Points.Count > 2 ? 2 : 1); i += 2)
            {
                Vector2d v1 = DI1.Rebar_Points[iC2 + i] - DI1.Rebar_Points[iC2 + 1 + i];
                double alen = v1.Length;
                if (ETexts != null)
                {
                    // longCount1 adds up Tools.GetQuantity over DI1's band widths with this bar's
                    // spacing. longCount2 adds up this instance's band widths only on the first
                    // DI1 pass (i == 0).
                    longCount1 = longCount1 + Tools.GetQuantity(alen, JbZj.jj1, EdgeDistance);//计算长钢筋根数
                }

                for (int j = 0; j < Rebar_Points.Count - (Rebar_Points.Count > 2 ? 2 : 1); j += 2)//计算相交范围
                {
                    pts = new Point2d[4];
                    Vector2d v2 = v * 30000;
                    // Each quadrilateral takes the feet of DI1's band ends on lines through this
                    // band's two ends, running 30000 each way along v.
                    LineSegment2d line1 = new LineSegment2d(Rebar_Points[iC1 + j] - v2, Rebar_Points[iC1 + j] + v2);
                    pts[0] = Tools.GetFootOfPerpendicular(DI1.Rebar_Points[iC2 + i], line1);
                    pts[1] = Tools.GetFootOfPerpendicular(DI1.Rebar_Points[iC2 + 1 + i], line1);
                    LineSegment2d line2 = new LineSegment2d(Rebar_Points[iC1 + 1 + j] - v2, Rebar_Points[iC1 + 1 + j] + v2);
                    pts[2] = Tools.GetFootOfPerpendicular(DI1.Rebar_Points[iC2 + 1 + i], line2);
                    pts[3] = Tools.GetFootOfPerpendicular(DI1.Rebar_Points[iC2 + i], line2);
                    // Outside IsMJ each quadrilateral is drawn, and the static mPolyline keeps the
                    // last one, which TryAddRegion and SearchCrossRegions read.
                    if (!Ban.IsMJ)
                    {
                        mPolyline = Tools.DrawBBKpolyline(null, 50, pts);
                    }

                    if (i == 0 && ETexts != null)
                    {
                        longCount2 = longCount2 + Tools.GetQuantity((Rebar_Points[iC1 + j] - Rebar_Points[iC1 + 1 + j]).Length, DI1.JbZj.jj1, DI1.EdgeDistance);
                    }
                }
            }

            //
            if (ETexts != null)
            {
                // DeductCount is the difference between the summed band counts and the count over
                // the whole location line.
                DeductCount = longCount1 - Tools.GetQuantity(RebarLocationLine.Length, JbZj.jj1, EdgeDistance);
                DI1.DeductCount = longCount2 - Tools.GetQuantity(DI1.RebarLocationLine.Length, DI1.JbZj.jj1, DI1.EdgeDistance);
            }
            // Path with ETexts null: text is selected inside the last quadrilateral and given to
            // both bars. When no band loop ran, pts is null and this step is skipped.
            if (ETexts == null && pts != null)
            {
                //在相交范围内搜集文字标注
                Point3dCollection fbPts = new Point3dCollection();
                for (int i = 0; i < pts.Length; i++)
                {
                    fbPts.Add(Tools.ToPoint3d(pts[i]));
                }
                ETexts = new List<EText>();
                var psr = Tools.WorkingEditor.SelectCrossingPolygon(fbPts,
                        new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "TEXT") }));
                if (psr.Status == PromptStatus.OK && psr != null)
                {
                    foreach (SelectedObject fbObj in psr.Value)
                    {
                        ETexts.Add(new EText(fbObj.ObjectId.GetObject(OpenMode.ForRead) as DBText));
                    }
                }

                SetFB(ETexts, 0);
                DI1.SetFB(ETexts, 1);
            }

            // Stops only when both JbZj are null; if just one is null, shaping goes ahead.
            if (JbZj == null && DI1.JbZj == null)
            {
                return;
            }
            // Each bar shapes itself against its partner, taking its point from the partner's
            // crossings when the partner has exactly six.
            SetShapes(DI1);//形状
            DI1.SetShapes(this);
            //
            string layerName = AutoDraw.LayerName_DiJin;

            if (Ban.IsMJ)
            {
                // Chained assignments give both bars shape type 14, hooks from ZZWG_GaiJ and
                // BanSign 0, and switch the layer.
                DI1.ShapeType = ShapeType = 14;
                DI1.EndHook = DI1.StartHook = EndHook = StartHook = EBan.Current.ZZWG_GaiJ;
                DI1.BanSign = BanSign = 0;
                layerName = AutoDraw.LayerName_GaiJin;
            }

            SteelShape st1 = new SteelShape(RebarLine.StartPoint, RebarLine.EndPoint);
            st1.SetPrpperties(this);
            // When MRZZ_DJ matches _E2E_SW and zj2 > 0, the bar is written twice. First comes the
            // rounded-up half of SL with zj2 cleared; it is added before st1 is changed. The
            // second copy moves outward along Normal by GetMRZZCD of the diameter difference,
            // takes the rounded-down half, and sets zj1 to zj2 and Position to Position − 900.
            // Example: SL 7 gives 4 and 3.
            if (!Ban.IsMJ && Regex.IsMatch(EBan.Current.MRZZ_DJ, GlobalVar._E2E_SW) && st1.JbZj.zj2 > 0)
            {
                int zj2Value = st1.JbZj.zj2;
                float zjDiff = zj2Value - st1.JbZj.zj1;
                var offset = GetMRZZCD(CBJL.ToString(), zjDiff.ToString());
                int[] halves = new[] { (int)(st1.SL / 2f + 0.51), st1.SL / 2 };
                //
                st1.SL = halves[0];
                st1.JbZj.zj2 = 0;
                Tools.AddEntity(tr, st1.GetLine(true, false), layerName);
                //
                st1.PtStart = st1.PtStart - st1.Normal * offset;
                st1.PtEnd = st1.PtEnd + st1.Normal * offset;
                st1.SL = halves[1];
                st1.JbZj.zj1 = zj2Value;
                st1.Position = st1.Position - 900;
                Tools.AddEntity(tr, st1.GetLine(true, false), layerName);
            }
            else
            {
                Tools.AddEntity(tr, st1.GetLine(true, false), layerName);
            }
            SteelShape st2 = new SteelShape(DI1.RebarLine.StartPoint, DI1.RebarLine.EndPoint);
            st2.SetPrpperties(DI1);
            // Same split for DI1's bar; the offset here is computed from this instance's CBJL.
            if (!Ban.IsMJ && Regex.IsMatch(EBan.Current.MRZZ_DJ, GlobalVar._E2E_SW) && st2.JbZj.zj2 > 0)
            {
                int zj2Value = st2.JbZj.zj2;
                float zjDiff = zj2Value - st2.JbZj.zj1;
                var offset = GetMRZZCD(CBJL.ToString(), zjDiff.ToString());
                int[] halves = new[] { (int)(st2.SL / 2f + 0.51), st2.SL / 2 };
                //
                st2.SL = halves[0];
                st2.JbZj.zj2 = 0;
                Tools.AddEntity(tr, st2.GetLine(true, false), layerName);
                //
                st2.PtStart = st2.PtStart - st2.Normal * offset;
                st2.PtEnd = st2.PtEnd + st2.Normal * offset;
                st2.SL = halves[1];
                st2.JbZj.zj1 = zj2Value;
                st2.Position = st2.Position - 900;
                Tools.AddEntity(tr, st2.GetLine(true, false), layerName);
            }
            else
            {
                Tools.AddEntity(tr, st2.GetLine(true, false), layerName);
            }
        }

        #region 地脚布置及验证模块

        /// <summary>
        /// 计算并搜集碰撞边的点对数组
        /// </summary>
        ///
        internal void CollectEdgeLines(Point3d ptMiddle, List<ELine> eLines)
        {

            // Builds one ELine per border edge, including the closing edge from the last vertex
            // back to vertex 0. Only the first edge containing the closest point to ptMiddle gets
            // NearFlag 1.
            Point3d closestPt = this.BorderPolyline.GetClosestPointTo(ptMiddle, false);
            int count = BorderPolyline.NumberOfVertices;
            bool flag = false;
            for (int i1 = 0; i1 < count; i1++)
            {
                Point3d pt0 = BorderPolyline.GetPoint3dAt(i1);
                Point3d pt1 = BorderPolyline.GetPoint3dAt(i1 + 1 <= count - 1 ? i1 + 1 : 0);
                var tup = Tools.FootAndDistance(ptMiddle, pt0, pt1, 10);
                ELine el = new ELine(new Line(pt0, pt1), tup.Item1, tup.Item2, ptMiddle);
                if (flag == false && this.BorderPolyline.GetLineSegment2dAt(i1).IsOn(Tools.ToPoint2d(closestPt)))
                {
                    //离中点最近的边
                    el.NearFlag = 1;
                    flag = true;
                }

                eLines.Add(el);
            }
            //
            Point3dCollection col = new Point3dCollection();
            // The border is offset by +1200 and −1200. Only an offset curve more than 1000 longer
            // than the border adds its vertices, so the selection polygon is the enlarged outline.
            for (int lji = 0; lji < 2; lji++)
            {
                foreach (DBObject obj in BorderPolyline.GetOffsetCurves(1200 - lji * 2400))
                {
                    var pl = obj as Polyline;
                    if (pl != null && pl.Length > this.BorderPolyline.Length + 1000)
                    {
                        //碰模板边下的碰撞点
                        for (int j = 0; j < pl.NumberOfVertices; j++)
                        {
                            col.Add(pl.GetPoint3dAt(j));
                        }
                        break;
                    }
                }
            }

            var psr = Tools.WorkingEditor.SelectCrossingPolygon(col,
                new SelectionFilter(new TypedValue[] {
                    new TypedValue((int)DxfCode.Start, "LINE")}));
            if (psr.Status == PromptStatus.OK && psr != null)
            {
                using (Transaction tr = Tools.WorkingTransaction())
                {
                    List<ELine> eLines4 = new List<ELine>();
                    foreach (SelectedObject outObj in psr.Value)
                    {
                        Line line = tr.GetObject(outObj.ObjectId, OpenMode.ForRead) as Line;
                        // Lines on Ban.DJlayerNames longer than 250 inside that polygon become the
                        // candidates eLines4.
                        if (Ban.DJlayerNames.Contains(line.Layer) && line.Length > 250)
                        {
                            eLines4.Add(new ELine(Tools.ToPoint2d(line.StartPoint), Tools.ToPoint2d(line.EndPoint)));
                        }
                    }
                    //
                    if (eLines4.Count >= eLines.Count)
                    {
                        for (int i = 0; i < eLines.Count; i++)
                        {
                            for (int j = 0; j < eLines4.Count; j++)
                            {
                                eLines4[j].Side = 0;
                                if (eLines[i].Segment.IsParallelTo(eLines4[j].Segment, new Tolerance(1, 1)))
                                {
                                    var d = Tools.FootAndDistance2d(eLines[i].Segment.MidPoint, eLines4[j].Segment.StartPoint, eLines4[j].Segment.EndPoint, 400).Item2;
                                    if (d > 50 && d < 1200)
                                    {
                                        eLines4[j].Distance = d;
                                        eLines4[j].Side = -1;
                                    }
                                }
                            }
                            //
                            var ffff = eLines4.FindAll(t => t.Side == -1);
                            if (ffff.Count == 0)//没有了
                            {
                                continue;
                            }

                            //距离该筋线最近的多段线边
                            List<ELine> fff = ffff.OrderBy(x => x.Distance).ToList();

                            // The nearest marked candidate sets the edge's Height and TargetLine.
                            // Edges with no match keep their earlier values.
                            eLines[i].Height = fff[0].Distance;
                            eLines[i].TargetLine = new LineSegment2d(fff[0].Segment.StartPoint, fff[0].Segment.EndPoint);
                        }

                        // With more than five edges, b is the median Height (element Count/2 after
                        // sorting). If b > 50, edges shorter than 1000 whose Height is below b/2
                        // or above 2b are reset to b. Example: b 300 turns 120 into 300 but keeps
                        // 500.
                        if (eLines.Count > 5)
                        {
                            double b = eLines.OrderBy(x => x.Height).ToList()[eLines.Count / 2].Height;
                            if (b > 50)
                            {
                                for (int i = 0; i < eLines.Count; i++)
                                {
                                    if (eLines[i].Segment.Length < 1000)
                                    {
                                        if (eLines[i].Height < b / 2 || eLines[i].Height > b + b)
                                        {
                                            eLines[i].Height = b;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //不拉线平行地脚生成
        public static int BuGangJinWangGe(Transaction tr, DiJin GJ1, List<ELine> eLines, Vector2d v, Point2d sPt, double len, bool isX, string option, Point3d ZD2, List<LineSegment2d> lines)
        {
            int count = 0;//钢筋座标

            List<GJLine> gjLines = new List<GJLine>();
            bool flag = true;
            Vector2d v90 = v.RotateBy(Math.PI / 2);//钢筋横向位移的方向向量

            // jj1 plus 1 under option DBG_D. It is used only by the DBG_E output, as jj1 and in
            // the label.
            int gjRoundCount = GJ1.JbZj.jj1 + (option == GlobalVar.DBG_D ? 1 : 0); //钢筋根数增加1
            int gjBunch_Count = lines.Count;
            // The ternary binds last: search lines apply only when option is empty, or contains
            // DBG_B with DJLa_JYB set to 按板底筋, and there are more than two lines.
            bool hasSearchLines = option == "" || option.Contains(GlobalVar.DBG_B) && EBan.Current.DJLa_JYB == DJMG_JYB.按板底筋 ? gjBunch_Count > 2 : false;
            while (flag)
            {
                //钢筋线逐步平移
                sPt = sPt.Add(v90 * (count != 0 ? GJ1.JbZj.jj1 : GJ1.EdgeDistance));
                LineSegment2d line1 = new LineSegment2d(sPt.Add(-v * len), sPt.Add(v * len));//钢筋线，可能需要偏移
                List<Point3d> pts = new List<Point3d>();
                for (int i = 0; i < eLines.Count; i++)
                {
                    var jd = line1.IntersectWith(eLines[i].Segment);//交点
                    if (jd != null)//交点有效
                    {
                        if (!hasSearchLines)
                        {
                            double hOffset = 0;
                            // Each crossing carries an end allowance in Z. Under DBG_A, or DBG_C
                            // with 按板顶筋, it is ZD2.Z. Otherwise it comes from the edge Height.
                            if (option.Contains(GlobalVar.DBG_A) || option.Contains(GlobalVar.DBG_C) && EBan.Current.DJLa_JYB == DJMG_JYB.按板顶筋)
                            {
                                hOffset = ZD2.Z;
                            }
                            else
                            {
                                //角度
                                double j0 = Math.Abs(v.Angle - eLines[i].Segment.Direction.Angle) % Math.PI;
                                if (j0 > Math.PI / 2)
                                {
                                    j0 = Math.PI - j0;
                                }
                                //--钢筋保护层
                                int radius;
                                if (!Ban.IsMJ)
                                {
                                    radius = GJ1.BHC;
                                }
                                else
                                {
                                    radius = int.Parse(EBan.Current.BHC_GaiJ);
                                }
                                //
                                if (!Ban.IsMJ && Regex.IsMatch(EBan.Current.BHC_DJ, GlobalVar._E2E_SW))
                                {
                                    radius = Tools.ceiling(int.Parse(Regex.Match(EBan.Current.BHC_DJ, GlobalVar._S_Num).Value) * GJ1.JbZj.zj1, 0);
                                }
                                //
                                hOffset = (!Ban.IsMJ && eLines[i].Height >= 1 ? DiJin.GetMRZZCD(eLines[i].Height.ToString("0.0"), GJ1.JbZj.zj) : eLines[i].Height - radius);
                                if (EBan.Current.MRZZ_DJ.Contains("宽度") && j0 > 0.1 && j0 < Math.PI / 2 - 0.1)
                                {
                                    hOffset = hOffset / Math.Sin(j0);
                                }

                            }

                            pts.Add(new Point3d(jd[0].X, jd[0].Y, hOffset));
                        }
                        else//用搜线组寻找交点
                        {
                            // On the first crossing with an edge, the crossings with every search
                            // line are used instead. Points within 10 of one already taken are
                            // dropped, Z is 0, and the break leaves the edge loop.
                            for (int j = 0; j < gjBunch_Count; j++)
                            {
                                jd = line1.IntersectWith(lines[j]);
                                if (jd != null)
                                {
                                    bool x_exc = false;//x是否排除
                                    for (int x = 0; x < pts.Count; x++)
                                    {
                                        if ((Tools.ToPoint2d(pts[x]) - jd[0]).Length < 10)
                                        {
                                            x_exc = true;
                                            break;
                                        }
                                    }
                                    if (!x_exc)
                                    {
                                        pts.Add(new Point3d(jd[0].X, jd[0].Y, 0));
                                    }

                                }
                            }
                            break;//需要搜线时
                        }
                    }
                }
                //
                if (pts.Count > 1)
                {
                    if (!isX)
                    {
                        pts.Sort((left, right) => left.Y.CompareTo(right.Y));//按钢筋走向方向排序
                    }
                    else
                    {
                        pts.Sort((left, right) => left.X.CompareTo(right.X));//按钢筋走向方向排序
                    }

                    bool tag1 = false;//判断选中的邻边是否有效
                    // Points pair as (0,1), (2,3). A pair is kept when its span is at least 150
                    // and its span plus both Z values is at least 250. Without search lines the
                    // segment grows by each end's Z. Example: span 200 with Z 30 at each end gives
                    // 260, so the pair is kept and drawn 260 long.
                    for (int i = 0; i < pts.Count - 1; i += 2)
                    {
                        if ((pts[i] - pts[i + 1]).Length >= 150 && (pts[i] - pts[i + 1]).Length + pts[i].Z + pts[i + 1].Z >= 250)
                        {
                            var line = new LineSegment2d(Tools.ToPoint2d(pts[i]), Tools.ToPoint2d(pts[i + 1]));
                            if (!hasSearchLines)
                            {
                                var jd = line.Direction;
                                line = new LineSegment2d(line.StartPoint - jd * pts[i].Z, line.EndPoint + jd * pts[i + 1].Z);//筋长度需要增加垂直offset
                            }

                            gjLines.Add(new GJLine(line, isX ? 0 : 1));
                            tag1 = true;
                            // When DBBHRCD % 100 is 2, each kept segment is also added as a red
                            // Line with the same XData as the border, on the X or Y layer.
                            if (EBan.Current.DBBHRCD % 100 == 2)
                            {
                                var ln = new Autodesk.AutoCAD.DatabaseServices.Line(Tools.ToPoint3d(line.StartPoint),
                                    Tools.ToPoint3d(line.EndPoint));
                                ln.Color = Color.FromColor(System.Drawing.Color.Red);
                                ln.XData = new ResultBuffer(new TypedValue(1001, AutoDraw.AppName),
                                    new TypedValue((int)DxfCode.ExtendedDataInteger16, 0), new TypedValue(1071, EBan.Current.BH_DJ));//附带地脚编号
                                Tools.AddEntity(tr, ln, isX ? AutoDraw.LayerName_FB_XW : AutoDraw.LayerName_FB_YW);
                            }
                        }
                    }
                    //
                    if (tag1)
                    {
                        count++;
                    }
                }
                else
                {
                    flag = false;
                }
            }
            //
            if (count > 0)//按地脚布置方式
            {
                // Collected segments become SteelShapes through ToSteelShapes with DJ_Bu and 2.5 ×
                // jj1.
                List<SteelShape> sts = gjLines[0].ToSteelShapes(gjLines, GlobalVar.DJ_Bu, GJ1, GJ1.JbZj.jj1 * 2.5);
                for (int i = 0; i < sts.Count; i++)
                {
                    if (option == GlobalVar.DBG_E)
                    {
                        sts[i].JYB = ZD2;
                        // For DBG_E: a = length − 2 × JYB.Z, b = a / tan(90° − JYB.X), c = √(a² +
                        // b²) − a. Start moves back along the bar and end forward by c/2 when c >
                        // 10. Example: a 1000 and X 30° give b ≈ 577 and c ≈ 155, so each end
                        // moves about 77.
                        double a = sts[i].Length - sts[i].JYB.Z * 2;
                        double b = a / Math.Tan((90 - sts[i].JYB.X) * Math.PI / 180);
                        double c = Math.Sqrt(a * a + b * b) - a;//两端各缩c/2
                        if (c > 10)
                        {
                            double m = c / 2;
                            Vector3d nor = (sts[i].PtEnd - sts[i].PtStart).GetNormal();
                            sts[i].PtStart = sts[i].PtStart.Add(-nor * m);
                            sts[i].PtEnd = sts[i].PtEnd.Add(nor * m);
                        }
                        sts[i].JbZj.jj1 = gjRoundCount;
                        sts[i].BZ = "板底" + gjRoundCount;
                        Tools.AddEntity(tr, sts[i].GetLine(true, false), AutoDraw.LayerName_JiaYeJin);
                    }
                    else
                    {
                        // Other options go to the GaiJin layer with shape type 14 and BanSign 0
                        // under IsMJ, and to the DiJin layer otherwise.
                        if (Ban.IsMJ)
                        {
                            sts[i].ShapeType = 14;
                            sts[i].BanSign = 0;
                            Tools.AddEntity(tr, sts[i].GetLine(true, false), AutoDraw.LayerName_GaiJin);//盖筋
                        }
                        else
                        {
                            Tools.AddEntity(tr, sts[i].GetLine(true, false), AutoDraw.LayerName_DiJin);//底筋
                        }
                    }
                }
            }
            return count;
        }

        #endregion

    }
}
