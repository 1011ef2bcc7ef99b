/*
 * Models one set of distribution bars in the drawing as a text label plus bar parameters read from
 * the BanData and EMenu settings. LayoutSteelFromPolyline checks that a polyline outline has
 * right-angled edges. It projects the bar lines inside the outline onto two perpendicular edges
 * and hands the ordered marks to DrawSteelPair. DrawSteelPair works out bar lengths and counts,
 * builds labels through CreateSteel and BuildText, and adds them in the caller's transaction.
 * Labels read back from the drawing are parsed by the DBText constructor, and AppendShapes turns
 * an instance into a SteelShape.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Attributes;
using CADDraw.Bases;
using CADDraw.Tool;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CADDraw.Shape
{
    /// <summary>
    /// 分步筋图元
    /// </summary>
    public class SteelDistribution
    {
        #region 变量

        /// <summary>
        /// 标记
        /// </summary>
        internal long Sign { get; set; }
        /// <summary>
        /// 标注文字
        /// </summary>
        internal DBText TextEntity { get; set; }
        /// <summary>
        /// 字高
        /// </summary>
        internal int TextHeight { get; set; } = 200;
        /// <summary>
        /// 字符串
        /// </summary>
        internal string Content { get; set; } = "";
        /// <summary>
        /// 钢筋号
        /// </summary>
        internal string Code { get; set; } = "";
        /// <summary>
        /// 外层根数
        /// </summary>
        internal string Suffix { get; set; } = "";
        /// <summary>
        /// 基本参数
        /// </summary>
        internal PartSpec Spec;
        /// <summary>
        /// Spacing passed to Tools.GetQuantity with Spec.Repeats to get a bar count; the default 50
        /// is replaced by QBJ_PB when that setting is all digits.
        /// </summary>
        internal int Pitch { get; set; } = 50;
        /// <summary>
        /// Added once at each end of a measured span before rounding, e.g. a 3000 span with the
        /// default 150 gives 3300 before Tools.ceiling; replaced by LJ_FBJ or LJ_WDJ when numeric.
        /// </summary>
        internal int Margin { get; set; } = 150;
        /// <summary>
        /// 根数
        /// </summary>
        internal int Amount { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        internal int Length { get; set; }
        internal int Padding { get; set; }
        /// <summary>
        /// 文本
        /// </summary>
        internal string Remark { get; set; } = "";
        /// <summary>
        /// Copied to SteelShape.OptionInt2 in AppendShapes.
        /// </summary>
        internal int Grade { get; set; } = 1;
        internal int Reserve { get; set; } = 0;

        #endregion

        #region 构造函数
        /// <summary>
        /// Numeric settings replace the defaults only when the whole string is digits, so an empty
        /// or mixed value keeps the initial default. No TextEntity is created here, so CreateSteel
        /// must run before BuildText.
        /// </summary>
        public SteelDistribution(long sign, string bh, string fw = "分")
        {
            Sign = sign;
            // An empty bh falls back to BH_PB with every "%" removed.
            Code = bh.Length > 0 ? bh : BanData.Current.BH_PB.Replace("%", "");
            // Any value other than "分" takes the JBZJ_WDJ spec, WGCD_WDJ suffix and LJ_WDJ margin.
            // The default "分" takes the FBJ settings and leaves Suffix empty.
            if (fw != "分")
            {
                Spec = (PartSpec)BanData.Current.JBZJ_WDJ;
                Suffix = BanData.Current.WGCD_WDJ;                
                if (Regex.IsMatch(BanData.Current.LJ_WDJ ?? "", @"^\d+$"))
                {
                    this.Margin = int.Parse(BanData.Current.LJ_WDJ);                    
                }
            }
            else
            {
                Spec = (PartSpec)BanData.Current.JBZJ_FBJ;                
                if (Regex.IsMatch(BanData.Current.LJ_FBJ, @"^\d+$"))
                {
                    this.Margin = int.Parse(BanData.Current.LJ_FBJ);
                }
            }
            // The pitch and text height below apply to both kinds.
            if (Regex.IsMatch(BanData.Current.QBJ_PB, @"^\d+$"))
            {
                this.Pitch = int.Parse(BanData.Current.QBJ_PB);
            }
            if (Regex.IsMatch(EMenu.Current.ZG, @"^\d+$"))
            {
                this.TextHeight = int.Parse(EMenu.Current.ZG);
            }
        }

        /// <summary>
        /// Rebuilds an instance from a label already in the drawing and its extended data entries.
        /// For example, a string beginning "B2[5*3000]{JBZJ_" followed by a matching spec gives
        /// Code "B2", Amount 5 and Length 3000. If the pattern does not match, the groups are empty
        /// and int.Parse throws FormatException.
        /// </summary>
        public SteelDistribution(DBText dBText, TypedValue[] tvList, char fw = '分')
        {
            this.TextEntity = dBText;
            var mc = Regex.Match(this.TextEntity.TextString, @"^(?<BH>[\w\&]+)\[(?<GS>\d+)\*(?<Length>\d+)\]\{JBZJ_(?<JB>[ΦΦ\^](?:\d+|\?))_(?<J>(?<=\^)\d+|Φ(?:\d+|\?))(?:外侧根数_(?<WCGS>\d+))?");
            this.Code = mc.Groups["BH"].Value;
            this.Amount = int.Parse(mc.Groups["GS"].Value);
            this.Length = int.Parse(mc.Groups["Length"].Value);
            this.Spec = (PartSpec)mc.Groups["JB"].Value;
            // Any other kind leaves Suffix empty even when the outer count group matched.
            if (fw == '温')
            {
                this.Suffix = mc.Groups["WCGS"].Value;
            }
           
            // Entry 2 must hold a short. BuildText writes 3 there, so labels it produced take this
            // branch, and entry 3 must then parse as a long.
            if ((short)tvList[2].Value > 2)
            {
                this.Sign = long.Parse(tvList[3].Value?.ToString() ?? "");
            }
            else
            {
                // For values of 2 or lower, letters are stripped from entry 3, and it is parsed
                // only if nothing but digits remains; otherwise Sign stays 0.
                var sign = tvList[3].Value?.ToString() ?? "";
                sign = Regex.Replace(sign,@"[a-zA-Z]+", "");
                if (sign.Length > 0 && Regex.IsMatch(sign, @"^\d+$"))
                {
                    this.Sign = long.Parse(sign);
                }
            }           

        }   
        #endregion
        #region 创建转换和修改
        /// <summary>
        /// 生成或者修改属性数据
        /// </summary>
        internal DBText BuildText(bool addXData, string fw = "分", int colorIndex = -1)
        {
            // With addXData false nothing is changed and TextEntity is returned as it stands,
            // which may be null.
            if (addXData)
            {
                // Entries in order: application name, 16 for any kind other than "分" and 15 for
                // "分", the constant 3 checked by the DBText constructor at index 2, then Sign as
                // text at index 3.
                var xdata = new ResultBuffer(new TypedValue(1001, AutoDraw.AppName), new TypedValue(1070, fw!="分"?16:15), new TypedValue(1070, 3), new TypedValue(1000, Sign.ToString()));
                this.TextEntity.XData = xdata;
                // The default -1 keeps the entity's current colour.
                if (colorIndex > -1)
                {
                    this.TextEntity.ColorIndex = colorIndex;
                }
                // Built from the current Code, Length, Amount and Spec, so this replaces any
                // string CreateSteel set earlier.
                this.TextEntity.TextString = this.Code + fw + this.Length + "[" + this.Amount + "*" + this.Spec + (fw != "分" ? @"外侧根数_" + this.Suffix : "");
            }
            return this.TextEntity;
        }
        /// <summary>
        /// 比较长度、参数和根数是否相同
        /// </summary>
        internal bool IsSameSpec(SteelDistribution fbj)
        {
            // Code, Sign and Suffix are not part of the comparison.
            if (this.Length == fbj.Length && this.Spec == fbj.Spec && this.Amount == fbj.Amount)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 修改sj
        /// </summary>
        internal void UpdateSpec(int a, PartSpec b)
        {
            // Zero or negative values leave the matching field unchanged, e.g. a = 0 with b.First
            // = 12 changes only Head and First.
            if (a > 0)
            {
                Amount = a;
            }
            if (b.First > 0)
            {
                Spec.Head = b.Head;
                Spec.First = b.First;
            }
            if (b.Repeats > 0)
            {
                Spec.Repeats = b.Repeats;
            }
            // Requires TextEntity to be set, because BuildText writes its data and string.
            BuildText(true, "", -1);
        }
        #endregion
        #region 创建钢筋形状和线
        /// <summary>
        /// The bar runs from the origin along +X for Length units. The char b selects the kind, and
        /// '温' also takes end points from Suffix.
        /// </summary>
        internal void AppendShapes(ArrayList dbObjects, char b)
        {
            var st = new SteelShape()
            {
                JbZj = this.Spec,
                Spt = Point3d.Origin,
                Ept = (Point3d)(Point3d.Origin + Vector3d.XAxis * this.Length),
            };
            st.SetJBZJ(this.Spec.ToString());
            st.SL = this.Amount;
            st.OptionInt2 = this.Grade;
            st.BH = this.Code;
            if (b == '温')
            {
                // Both ZD and YD take the first point returned by getPoints.
                var pts = st.getPoints(Suffix);
                st.ZD = pts[0];
                st.YD = pts[0];
            }
            // BZ joins the kind char, a fixed marker and Spec.Repeats.
            st.BZ = b + "&分布筋&" + this.Spec.Repeats;
            st.CreateShape(dbObjects);

        }       

        #endregion
        #region 分布筋分析
        /// <summary>
        /// 根据直线对点进行筛选,并排序
        /// </summary>
        internal List<Point2d> ProjectPointsOnto(List<Point2d> FJPoints, LineSegment2d lineSegment2d)
        {
            // Every point is moved to its foot on the infinite line through the segment, and none
            // is removed. For example, the segment (0,0)-(100,0) maps (30,50) to (30,0).
            List<Point2d> p2s = new List<Point2d>();
            var vector = lineSegment2d.Direction;
            for (int i = 0; i < FJPoints.Count; i++)
            {
                var vectorT = FJPoints[i] - lineSegment2d.StartPoint;
                // The dot product times Direction gives the projection when Direction has unit
                // length.
                var vectorR = (vector.X * vectorT.X + vector.Y * vectorT.Y) * vector;
                p2s.Add(lineSegment2d.StartPoint + vectorR);
            }
            // Segments within 10 units of vertical are ordered by Y, all others by X.
            if (Math.Abs(lineSegment2d.StartPoint.X - lineSegment2d.EndPoint.X) < 10)
            {
                p2s.Sort((a, b) => a.Y.CompareTo(b.Y));
            }
            else
            {
                p2s.Sort((a, b) => a.X.CompareTo(b.X));
            }
            return p2s;
        }
        /// <summary>
        /// 分析分布方向
        /// </summary>
        internal void LayoutSteelFromPolyline(Transaction tr, Polyline polyline, List<LineSegment2d> lines)
        {

            // Only outlines of 4 or 6 vertices whose consecutive edges are perpendicular are
            // handled; anything else returns without drawing.
            bool flag = true;
            var num = polyline.NumberOfVertices;
            List<LineSegment2d> l1 = new List<LineSegment2d>();
            if (num == 4 || num == 6)
            {
                l1.Add(new LineSegment2d(polyline.GetPoint2dAt(0), polyline.GetPoint2dAt(1)));
                // Builds num edges, the last wrapping back to vertex 0; each edge is tested
                // against the one before it.
                for (int i = 1; i < num; i++)
                {
                    l1.Add(new LineSegment2d(polyline.GetPoint2dAt(i), polyline.GetPoint2dAt(i + 1 < num ? i + 1 : 0)));
                    if (!l1[i - 1].IsPerpendicularTo(l1[i], new Tolerance(0.1, 1)))
                    {
                        flag = false;
                        break;
                    }
                }
            }
            else
            {
                return;
            }
            if (!flag)
            {
                return;
            }
            // Bounds is read through .Value, and mpt is the centre of the bounding box.
            var min = polyline.Bounds.Value.MinPoint;
            var max = polyline.Bounds.Value.MaxPoint;
            var mpt = new Point2d((min.X + max.X) / 2, (min.Y + max.Y) / 2);
            // For six vertices, index is the first vertex closer to mpt than vertex 0, or 0 if
            // none is. l1 is rebuilt from the four edges not touching it, starting two vertices
            // on; index 3 gives edges 5-0, 0-1, 1-2 and 4-5. In both cases l1[0] and l1[1] are
            // adjacent perpendicular edges.
            if (num == 6)
            {
                double l = (polyline.GetPoint2dAt(0) - mpt).Length;
                int index = 0;
                for (int i = 1; i < num; i++)
                {
                    var l2 = (polyline.GetPoint2dAt(i) - mpt).Length;
                    if (l2 < l)
                    {
                        l = l2;
                        index = i;
                        break;
                    }
                }
                l1 = new List<LineSegment2d>();
                var s = index + 2;
                for (int j = s; j < s + num; j++)
                {
                    var a = j % num;
                    var b = (j + 1) % num;
                    if (a != index && b != index)
                    {
                        l1.Add(new LineSegment2d(polyline.GetPoint2dAt(a), polyline.GetPoint2dAt(b)));
                    }

                }
            }

            // l2s[n] collects marks along edge l1[n].
            List<List<Point2d>> l2s = new List<List<Point2d>>() { new List<Point2d>(), new List<Point2d>() };
            for (int i = 0; i < lines.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    var pt = j == 0 ? lines[i].StartPoint : lines[i].EndPoint;
                    // Only endpoints strictly inside the bounding box are considered.
                    if (pt.X > min.X && pt.X < max.X && pt.Y > min.Y && pt.Y < max.Y)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            // The endpoint counts once for each of the four edges that its line is
                            // not parallel to and meets, provided Tools.GetPointContainment places
                            // it inside the outline. The same mark can therefore be added several
                            // times; the 100-unit filter below drops the repeats.
                            if (!(lines[i].IsParallelTo(l1[k], new Tolerance(0.1, 0)) || lines[i].IntersectWith(l1[k]) == null) && Tools.GetPointContainment(polyline, pt.ToPoint3d()))
                            {
                                // A line parallel to l1[0] is projected onto l1[0]; any other line
                                // onto l1[1].
                                int n = 0;
                                if (!l1[n].IsParallelTo(lines[i], new Tolerance(0.1, 0)))
                                {
                                    n = 1;
                                }
                                var max1 = l1[n].Direction;
                                var t = pt - l1[n].StartPoint;
                                var max1R = (max1.X * t.X + max1.Y * t.Y) * max1;
                                l2s[n].Add(l1[n].StartPoint + max1R);

                            }
                        }
                    }
                }
            }

            for (int i = 0; i < 2; i++)
            {
                // Edge ends are always added, so each list holds at least two marks, ordered by
                // the same rule as ProjectPointsOnto.
                l2s[i].AddRange(new Point2d[] { l1[i].StartPoint, l1[i].EndPoint });
                if (Math.Abs(l1[i].StartPoint.X - l1[i].EndPoint.X) < 10)
                {
                    l2s[i].Sort((a, b) => a.Y.CompareTo(b.Y));
                }
                else
                {
                    l2s[i].Sort((a, b) => a.X.CompareTo(b.X));
                }
            }


            // Nothing is drawn unless one list has more than three marks.
            if (l2s[0].Count > 3 || l2s[1].Count > 3)
            {
                bool selectflag;
                if (l2s[0].Count > 2)
                {
                    // A mark closer than 100 to the last kept mark is dropped, and i-- keeps
                    // comparing against that kept mark. Marks at 0, 50 and 120 keep 0 and 120.
                    for (int i = 1; i < l2s[0].Count; i++)
                    {
                        double l = (l2s[0][i - 1] - l2s[0][i]).Length;
                        if (l < 100) { l2s[0].RemoveAt(i); i--; }
                    }
                    // More than four remaining marks are cut to the first two and the last two.
                    if (l2s[0].Count > 4)
                    {
                        l2s[0] = new Point2d[] { l2s[0][0], l2s[0][1], l2s[0][l2s[0].Count - 2], l2s[0][l2s[0].Count - 1] }.ToList();
                    }
                }
                if (l2s[1].Count > 2)
                {
                    for (int i = 1; i < l2s[1].Count; i++)
                    {
                        double l = (l2s[1][i - 1] - l2s[1][i]).Length;
                        if (l < 100) { l2s[1].RemoveAt(i); i--; }
                    }
                    if (l2s[1].Count > 4)
                    {
                        l2s[1] = new Point2d[] { l2s[1][0], l2s[1][1], l2s[1][l2s[1].Count - 2], l2s[1][l2s[1].Count - 1] }.ToList();
                    }
                }
                if (l2s[0].Count < 4 && l2s[1].Count < 4)
                {
                    return;
                }
                // When true, l2s[1] becomes points1 and l2s[0] points2. A list with exactly two
                // marks always ends up as points2, so points1 holds at least three.
                selectflag = false;
                if (l2s[0].Count == 2)
                {
                    selectflag = true;
                }
                else if (l2s[1].Count != 2)
                {
                    // X1 and X2 are the first-to-last spans of each list, and dx and dy are the
                    // extents of l1[0]. The tests below pick a direction from these using
                    // thresholds of 2500, 3000 and 3500.
                    double X1 = (l2s[0][0] - l2s[0][l2s[0].Count - 1]).Length;
                    double X2 = (l2s[1][0] - l2s[1][l2s[1].Count - 1]).Length;
                    var dx = Math.Abs(l1[0].StartPoint.X - l1[0].EndPoint.X);
                    var dy = Math.Abs(l1[0].StartPoint.Y - l1[0].EndPoint.Y);
                    // With both spans over 3000, l1[0] must be near vertical or, if diagonal, no
                    // wider than tall.
                    if (X1 > 3000 && X2 > 3000)
                    {
                        if (dx < 100)
                        {
                            selectflag = true;
                        }
                        else if (dx > 100 && dy > 100 && dx <= dy + 0.001)
                        {
                            selectflag = true;
                        }

                    }
                    else if (dx < 100)
                    {
                        if ((X1 <= 3500 && X2 <= 3500) || (X1 > 3500 && X2 < 2500 && X1 < X2) || (X2 > 3500 && X1 < 2500 && X1 < X2))
                        {
                            selectflag = true;
                        }                        
                    }
                    else if (dx > 100 && dy > 100)
                    {
                        // For a diagonal l1[0] with a span over 3500, the spans are compared
                        // together with the widths and heights of l1[0] and l1[1].
                        if (X1 > 3500 || X2 > 3500)
                        {
                            if (Math.Abs(dx - dy) < 10)
                            {
                                if (X1 > X2 && dy < Math.Abs(l1[1].StartPoint.Y - l1[1].EndPoint.Y)) { selectflag = true; }
                                if (X1 < X2 && dy < Math.Abs(l1[1].StartPoint.Y - l1[1].EndPoint.Y)) { selectflag = true; }
                            }
                            else if (X1 > X2 && dx > dy)
                            {
                                selectflag = true;
                            }
                            else
                            {
                                if (X1 < X2 && Math.Abs(l1[1].StartPoint.X - l1[1].EndPoint.X) < Math.Abs(l1[1].StartPoint.Y - l1[1].EndPoint.Y)) { selectflag = true; }
                                if (X1 < X2 && dx < dy) { selectflag = true; }
                            }
                        }
                        else
                        {
                            // The 0.001 allowance lets equal width and height count as taller.
                            if (dx <= dy + 0.001)
                            {
                                selectflag = true;
                            }
                        }
                    }
                }
                DrawSteelPair(tr, selectflag ? l2s[1] : l2s[0], selectflag ? l2s[0] : l2s[1]);
            }
        }

        /// <summary>
        /// Takes ordered marks along two perpendicular directions, and points1 must have at least
        /// three. Lengths measured in one direction are paired with counts measured in the other.
        /// Labels are added in tr, and an outline is drawn when the other span exceeds 100.
        /// </summary>
        internal void DrawSteelPair(Transaction tr, List<Point2d> points1, List<Point2d> points2)
        {
            var direction1 = (points1[1] - points1[0]).GetNormal();
            // Rdirection is direction1 turned 90° clockwise; labels are stacked along it.
            var Rdirection = direction1.RotateBy(-Math.PI / 2);
            var angle = direction1.Angle;
            var midPoint1 = (new LineSegment2d(points1[0], points1[points1.Count - 1])).MidPoint;
            var midPoint2 = (new LineSegment2d(points2[0], points2[points2.Count - 1])).MidPoint;
            // pt is the perpendicular foot from Tools.GetPerpendicularFoot for midPoint2 on a
            // 40000-long segment through midPoint1 along Rdirection. It anchors both the labels
            // and the outline.
            var pt = Tools.GetPerpendicularFoot(midPoint2, midPoint1 + (-Rdirection * 20000), midPoint1 + (Rdirection * 20000), 10).Item1;
            // The span between the second and third marks; with three marks the longer of the two
            // spans is used.
            var l1 = (points1[1] - points1[2]).Length;
            if (points1.Count == 3)
            {
                var l2 = (points1[0] - points1[1]).Length;
                if (l2 > l1)
                {
                    l2 = (points1[0] - points1[1]).Length;
                    l1 = l2;
                }
            }
            double l3 = 0;
            if (points2.Count == 2 && BanData.Current.JBZJ_FBJ.Length > 5) //只有一根分布筋
            {
                // e.g. l1 = 2870 with Margin 150 passes 3170 to Tools.ceiling with the QZ_FBJ
                // step.
                int len = Tools.ceiling(l1 + this.Margin * 2, BanData.Current.QZ_FBJ);
                l3 = (points2[0] - points2[1]).Length;
                CreateSteel(len, Tools.GetQuantity(l3, Spec.Repeats, Pitch), pt, angle, "分");
                Tools.AddEntity(tr, BuildText(true, "分", -1), AutoDraw.LayerName_FenBuJin);
            }
            else if (points1.Count > 2 && points2.Count > 2)  //有1根以上的
            {
                // Same rule as l1, applied to points2.
                l3 = (points2[1] - points2[2]).Length;
                if (points2.Count == 3)
                {
                    var l2 = (points2[0] - points2[1]).Length;
                    if (l2 > l3)
                    {
                        l2 = (points2[0] - points2[1]).Length;
                        l3 = l2;
                    }
                }

                // Rows of xx line up with fenBuJins by index. Each row holds the kind (1 inner, 2
                // outer), then length and count for the first label, then length and count for the
                // second.
                List<SteelDistribution> fenBuJins = new List<SteelDistribution>();
                List<int[]> xx = new List<int[]>();
                if (BanData.Current.JBZJ_FBJ.Length > 5)  //内层分布筋
                {
                    fenBuJins.Add(new SteelDistribution(Sign, Code, "分"));
                    // Uses this instance's Margin, Spec and Pitch rather than those of the object
                    // just added.
                    var cd_len = Tools.ceiling(l1 + this.Margin * 2, BanData.Current.QZ_FBJ);
                    int qty_ceiling;
                    // With four marks, the two end segments are counted separately and summed;
                    // with three, only the shorter segment is counted.
                    if (points2.Count > 3)  //有主筋位置
                    {
                        var l4 = (points2[0] - points2[1]).Length;
                        var l5 = Tools.GetQuantity(l4, Spec.Repeats, Pitch);

                        l4 = (points2[2] - points2[3]).Length;
                        var l6 = Tools.GetQuantity(l4, Spec.Repeats, Pitch);
                        qty_ceiling = l5 + l6;
                    }
                    else
                    {
                        var l4 = (points2[0] - points2[1]).Length;
                        var l5 = (points2[1] - points2[2]).Length;
                        qty_ceiling = Tools.GetQuantity(l4 > l5 ? l5 : l4, Spec.Repeats, Pitch);
                    }
                    var cd_len2 = Tools.ceiling(l3 + this.Margin * 2, BanData.Current.QZ_FBJ);                                    
                    int qty_round;
                    if (points1.Count > 3)  //有主筋位置
                    {
                        var l4 = (points1[0] - points1[1]).Length;
                        var l5 = Tools.GetQuantity(l4, Spec.Repeats, Pitch);

                        l4 = (points1[2] - points1[3]).Length;
                        var l6 = Tools.GetQuantity(l4, Spec.Repeats, Pitch);
                        qty_round = l5 + l6;
                    }
                    else
                    {
                        var l4 = (points1[0] - points1[1]).Length;
                        var l5 = (points1[1] - points1[2]).Length;
                        qty_round = Tools.GetQuantity(l4 > l5 ? l5 : l4, Spec.Repeats, Pitch);
                    }
                    
                    xx.Add(new int[] { 1, cd_len, qty_ceiling, cd_len2, qty_round });

                }

                // Outer bars need four marks on both sides, with both full spans longer than
                // CD_WDJ.
                if (BanData.Current.JBZJ_WDJ.Length > 5 && points1.Count > 3 && points2.Count > 3) //有外侧分布筋
                {
                    var l4 = (points1[0] - points1[3]).Length;
                    if (l4 > BanData.Current.CD_WDJ)
                    {
                        l4 = (points2[0] - points2[3]).Length;
                        if (l4 > BanData.Current.CD_WDJ)
                        {
                            // Sign + 1 gives the outer bars their own value in the extended data.
                            var f = new SteelDistribution(this.Sign + 1, Code, "外");
                            fenBuJins.Add(f);
                            // Lengths come from one span and counts from the other, using the
                            // outer object's own Margin, Spec and Pitch.
                            var cd_len = Tools.ceiling(l1 + f.Margin * 2, BanData.Current.QZ_WDJ);
                            var qty = Tools.GetQuantity(l3, f.Spec.Repeats, f.Pitch);
                            var cd_len2 = Tools.ceiling(l3 + f.Margin * 2, BanData.Current.QZ_WDJ);                            
                            var qty2 = Tools.GetQuantity(l1, f.Spec.Repeats, f.Pitch);
                            xx.Add(new int[] { 2, cd_len, qty, cd_len2, qty2 });
                        }
                    }
                }

                if (fenBuJins.Count == 0) { return; }
                // Stacking starts before pt. With two objects and height 200, the four labels sit
                // at -600, -300, 0 and 300 along Rdirection.
                var mpt = pt + ( -Rdirection * (fenBuJins[0].TextHeight * 1.5 * fenBuJins.Count));
                for (int i = 0; i < fenBuJins.Count; i++)
                {
                    var Fw = xx[i][0] == 1 ? "分" : "外";
                    fenBuJins[i].CreateSteel(xx[i][1], xx[i][2], mpt, angle, Fw);
                    // CreateSteel made a new DBText, so each AddEntity call adds a separate text.
                    // BuildText then rewrites its string and extended data.
                    Tools.AddEntity(tr, fenBuJins[i].BuildText(true, Fw, -1), Fw == "分" ? AutoDraw.LayerName_FenBuJin : AutoDraw.LayerName_WenDuJin);

                    mpt = mpt + (Rdirection * (float)fenBuJins[0].TextHeight * 1.5);
                    // Called without fw, so Content is built as "分", but BuildText below still
                    // uses Fw.
                    fenBuJins[i].CreateSteel(xx[i][3], xx[i][4], mpt, angle);
                    Tools.AddEntity(tr, fenBuJins[i].BuildText(true, Fw, -1), Fw == "分" ? AutoDraw.LayerName_FenBuJin : AutoDraw.LayerName_WenDuJin);

                    mpt = mpt + (Rdirection * (float)fenBuJins[0].TextHeight * 1.5);                    
                }
            }
            // l3 stays 0 when neither branch above ran, and then no outline is drawn.
            if(l3 > 100)
            {
                Point2d[] points = new Point2d[4];
                // p1 and p2 pick the mark whose distance from the midpoint sets the half-size.
                // When points2 has two marks, its first mark is used.
                var p1 = 1;
                var p2 = 1;
                if (points1.Count == 3)
                {
                    var l4 = (points1[0] - points1[1]).Length;
                    var l5 = (points1[1] - points1[2]).Length;
                    if (l4 > l5) { p1 = 0; }
                }
                if(points2.Count == 3)
                {
                    var l4 = (points2[0] - points2[1]).Length;
                    var l5 = (points2[1] - points2[2]).Length;
                    if (l4 > l5) { p2 = 0; }
                }else if (points2.Count == 2)
                {
                    p2 = 0;
                }
                // The first corner lies back from pt along both directions; the others follow by
                // adding l3 and l1.
                points[0] = pt + (-direction1 * (points1[p1] - midPoint1).Length) + (-Rdirection * (points2[p2] - midPoint2).Length);
                points[1] = points[0] + (Rdirection * l3);
                points[2] = points[1] +(direction1 * l1);
                points[3] = points[0] + (direction1 * l1);
                for (int i = 0; i < points.Length; i++)
                {
                    // Draws the four sides with colour 6, the last side closing back to the first
                    // corner.
                    Tools.WorkingEditor.DrawVector(points[i].ToPoint3d(), points[i + 1 < points.Length ? i + 1 : 0].ToPoint3d(), 6, true);
                }
            }

        }
        #endregion

        /// <summary>
        /// Replaces TextEntity with a new DBText and stores len and gs in Length and Amount, so a
        /// later BuildText describes this bar.
        /// </summary>
        public void CreateSteel(int len, int gs, Point2d mpt, double angle, string fw = "分")
        {
            this.TextEntity = new DBText();
            // Only "外" appends the outer count segment.
            this.Content = this.Code + fw + len + @"@" + gs + @"{JBZJ_" + ((TextScale)this.Spec).ToString();
            if (fw == "外")
            {
                this.Content += @"外侧根数_" + this.Suffix;
            }
            this.Amount = gs;
            this.Length = len;

            this.TextEntity.TextString = this.Content;
            this.TextEntity.Height = this.TextHeight;
            this.TextEntity.Position = mpt.ToPoint3d();
            this.TextEntity.Rotation = angle;
            this.TextEntity.VerticalMode = TextVerticalMode.TextVerticalMid;
            this.TextEntity.HorizontalMode = TextHorizontalMode.TextCenter;
            // For middle-centre text the alignment point governs placement, so it is set to the
            // same point as Position.
            this.TextEntity.AlignmentPoint = mpt.ToPoint3d();

        }
    }
}
