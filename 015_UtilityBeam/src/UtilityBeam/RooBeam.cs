/*
 * RooBeam models a beam as two edge polylines, firstPair and secondPair, plus a width. It uses
 * them to cut, shorten and extend slab rebar that crosses the beam. Create builds a rectangular
 * beam from four picked points, and TryMergeWith joins a collinear beam of the same width into
 * this one in place. BuildSides fills sides and liangbianpolygon from the edge arrays, and the
 * splitting, clipping and range methods read that state. SplitArea and SplitPlate build it on
 * demand. TrimPlate, ClipLine, ClipSegment and IsWithinBeam expect BuildSides (or GetBounds, for
 * the polygon only) to have run already.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Etable;
using Snow;
using Profile.Polyline;
using App.LineGroups;
using SegmentModel;
using Segment = SegmentModel.Segment;
using BeamRouting;
using BeamSettings;
using SlabRebarLayout;

namespace UtilityBeam
{
    /// <summary>
    /// 梁
    /// </summary>
    public class RooBeam
    {
        /// <summary>
        /// 上边线坐标
        /// </summary>
        internal Point2d[] firstPair;
        /// <summary>
        /// 下边线坐标
        /// </summary>
        internal Point2d[] secondPair;
        /// <summary>
        /// 梁宽
        /// </summary>
        internal UInt16 width;

        //梁边线多段面
        Polygon liangbianpolygon;

        /// <summary>
        /// 梁两侧线
        /// </summary>
        internal List<Segment> sides;

        /// <summary>
        /// Reverses secondPair and appends firstPair, so the ring runs back along one edge and
        /// forward along the other. For a Create beam, secondPair [b0,b1] and firstPair [u0,u1]
        /// give b1, b0, u0, u1, and the ring closes from u1 back to b1 without crossing itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private void BuildOutline()
        {
            List<Point2d> pts = secondPair.ToList();
            pts.Reverse();
            pts.AddRange(firstPair.ToList());
            liangbianpolygon = new Polygon(pts);
        }

        /// <summary>
        /// 梁外框范围
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Bound2d GetBounds()
        {
            // Rebuilds the polygon on every call, so the bounds follow any edge change made by
            // TryMergeWith. It also leaves liangbianpolygon set for ClipLine and ClipSegment.
            BuildOutline();
            return liangbianpolygon.Bound;
        }

        /// <summary>
        /// Default Initializer
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public RooBeam()
        {
            // Leaves firstPair and secondPair null and width 0, so no geometry method can be used
            // until they are assigned.
            this.liangbianpolygon = null;
            this.sides = null;
        }

        /// <summary>
        /// Custom Initializer 2
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public RooBeam(Point2d[] u, Point2d[] b, Int32 w)
        {
            this.liangbianpolygon = null;
            this.sides = null;

            // ToArray makes new arrays, so later in-place writes by TryMergeWith land in this
            // beam's arrays and not the caller's.
            this.firstPair = u.ToArray();
            this.secondPair = b.ToArray();
            // Width is stored as UInt16, so it keeps its value only while w lies between 0 and
            // 65535.
            this.width = (UInt16)w;
        }

        /// <summary>
        /// 查找并修改满足条件的梁边线
        /// 这过程会修改当前线位置！！！
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        internal bool TryMergeWith(RooBeam other)
        {
            //梁边线只允许两个点坐标
            if (firstPair.Length > 2) return false;
            if (other.firstPair.Length > 2) return false;

            //梁宽不同
            if (other.width != this.width) return false;

            //是否共线
            Segment csg = new Segment(firstPair[0], firstPair[1], true);
            // Builds one segment for each edge of each beam so that their directions and extents
            // can be compared.
            Segment xsg = new Segment(secondPair[0], secondPair[1], true);
            Segment this_u = new Segment(other.firstPair[0], other.firstPair[1], true);
            Segment this_b = new Segment(other.secondPair[0], other.secondPair[1], true);
            // match_i records which edge of the other beam lines up with this beam's first edge.
            // It is 0 when it is other's first edge and 1 when it is other's second edge, which
            // happens when the other beam was drawn the other way round. The remaining edges must
            // then match crosswise.
            int match_i = -1;
            if (csg.IsCollinearWith(this_u)) match_i = 0;
            else if (csg.IsCollinearWith(this_b)) match_i = 1;
            if (match_i == -1) return false;
            if (match_i == 0 && !xsg.IsCollinearWith(this_b)) return false;
            if (match_i == 1 && !xsg.IsCollinearWith(this_u)) return false;

            if (match_i == 0)
            {
                // On success csg and xsg hold the merged extents. Nothing is written to the arrays
                // until both merges pass, so a false return leaves this beam unchanged.
                if (!csg.MergeWith(this_u, false)) return false;
                if (!xsg.MergeWith(this_b, false)) return false;
            }
            else
            {
                if (!csg.MergeWith(this_b, false)) return false;
                if (!xsg.MergeWith(this_u, false)) return false;
            }

            // Only the first two points of each edge are overwritten. sides and the outline keep
            // their old shape until BuildSides or GetBounds runs again.
            firstPair[0] = csg.GetStart();
            firstPair[1] = csg.GetEnd();

            secondPair[0] = xsg.GetStart();
            secondPair[1] = xsg.GetEnd();

            return true;
        }

        /// <summary>
        /// 创建梁对象
        /// </summary>
        /// <param name="pts"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static RooBeam Create(List<Point2d> pts)
        {
            // Needs exactly four points. pts[0] and pts[1] fix the beam's length and direction and
            // must be at least 100 apart.
            if (pts.Count != 4) return null;
            if ((pts[0] - pts[1]).Length() < 100) return null;

            Line2d l1 = new Line2d(pts[1], pts[0]);
            // l2 and l3 are perpendiculars through pts[0] and pts[1] and form the beam's ends. l1
            // is then moved through pts[2] and l4 through pts[3], parallel to the beam, and these
            // form its two edges.
            Line2d l2 = new Line2d(pts[0], l1.Vector.Rotate90());
            Line2d l3 = new Line2d(pts[1], l1.Vector.Rotate90());
            l1 = new Line2d(pts[2], l1.Vector);
            Line2d l4 = new Line2d(pts[3], l1.Vector);

            Point2d[] u = new Point2d[2];
            // Take pts (0,0), (1000,0), (500,150) and (300,-150). This gives u =
            // (0,150),(1000,150) and b = (0,-150),(1000,-150), so w comes to 300.
            u[0] = l2.IntersectPoint(l1);
            u[1] = l3.IntersectPoint(l1);

            Point2d[] b = new Point2d[2];
            b[0] = l2.IntersectPoint(l4);
            b[1] = l3.IntersectPoint(l4);

            int w = GeometryHelpers.RoundToTenth((u[0] - b[0]).Length());
            // A width under 100 returns null, for example when pts[2] and pts[3] lie almost on the
            // same line along the beam.
            if (w < 100) return null;

            return new RooBeam(u, b, w);
        }

        /// <summary>
        /// 把板钢筋区域剩余部分切割出来新的 板钢筋区域 返回
        /// 有钢筋返回剩余钢筋，无则返回null
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        internal List<RooPlateGangJinArea> SplitArea(RooPlateGangJinArea a)
        {
            // With no lines there is nothing to split. Sides are built lazily because this method
            // needs both sides and liangbianpolygon.
            if (a.Lines == null) return null;
            if (this.sides == null) this.BuildSides();

            // An even base code lays the bars along X and an odd one along Y. An absolute dot
            // product above 0.9997 means the bars are within about 1.4 degrees of parallel to the
            // beam, so the area is returned untouched as null.
            if (Math.Abs(this.sides[0].Direction * (a.GetBaseCode() % 2 == 0 ? Vector2d.XAxis : Vector2d.YAxis)) > 0.9997)
            {
                //布筋方向(平行于梁线条)，从梁边单独布筋
                return null;
            }

            // Each line is wrapped with the area's start and end hooks so that the cut pieces keep
            // that hook data.
            List<ProfileLine> pts = a.Lines.Select(_ => new ProfileLine(_, a.startHook, a.endHook)).ToList();
            // Collects, for every profile line, the non-null piece that SplitAtLine returns at the
            // given side line.
            Func<List<ProfileLine>, SegmentLine2d, List<ProfileLine>> func = ((List<ProfileLine> data, SegmentLine2d line) =>
            {
                List<ProfileLine> result = new List<ProfileLine>();
                for (int i = 0; i < data.Count; i++)
                {
                    var model = data[i].SplitAtLine(line);
                    if (model != null) result.Add(model);
                }

                return result;
            });
            List<ProfileLine> d = new List<ProfileLine>();
            foreach (Segment xian in this.sides)
            {
                // The first pass cuts the original lines at every side into d. The second pass
                // cuts those pieces again at every side, so a bar crossing both edges is cut at
                // both.
                d.AddRange(func(pts, xian.GetSegmentLine()));
            }
            foreach (var xian in this.sides)
            {
                pts.AddRange(func(d, xian.GetSegmentLine()));
            }

            // No piece means no bar crosses the beam, so null is returned and a.Lines is left as
            // it was.
            if (d.Count == 0) return null;

            pts.AddRange(d);
            // Drops empty pieces and pieces whose midpoint lies strictly inside the outline, which
            // removes the part that spans the beam itself.
            pts.RemoveAll(_ => _.Points.Length == 0 || this.liangbianpolygon.PointInPolygon(_.Points[0].To2d().Mid(_.Points.Last().To2d())) > 0);

            int sel = a.GetBaseCode();

            Vector2d moveVecL = sel % 2 == 0 ? Vector2d.XAxis : Vector2d.YAxis;
            // moveVecS is the direction across the bars, in which the spacing is measured.
            Vector2d moveVecS = sel % 2 == 0 ? Vector2d.YAxis : Vector2d.XAxis;

            int bupinjuli = 0;
            int bujinjuli = 0;
            if (a.Lines.Count > 1)
            {
                // bupinjuli is the spacing between the first two bars and bujinjuli the span from
                // the first bar to the last. Bars at 0, 200, ... 1000 across the bars give 200 and
                // 1000.
                bupinjuli = GeometryHelpers.RoundToTenth((a.Lines[1][0] - a.Lines[0][0]).To2d() * moveVecS);
                bujinjuli = GeometryHelpers.RoundToTenth((a.Lines.Last()[0] - a.Lines[0][0]).To2d() * moveVecS);

                //根据绑线方向的临边牵制 布筋位置 排序
                pts.Sort((x, y) =>
                {
                    // Sorts the pieces by their first point's offset across the bars, so the
                    // layout receives them in order across the area.
                    double v1 = (x.FirstPoint2d() - a.Lines[0][0].To2d()) * moveVecS;
                    double v2 = (y.FirstPoint2d() - a.Lines[0][0].To2d()) * moveVecS;
                    return v1.CompareTo(v2);
                }
                );
            }
            // The source area gives up its lines here. Its remainder is returned only as the new
            // areas.
            a.Lines = null;

            // Base codes 0 and 1 take the panel rule: each bar is extended by width minus
            // DuanBuBHC and its end is moved down by the FabricationNote result. Other codes
            // extend by the BottomReinforcement result with no move.
            bool panel = sel < 2;

            foreach (var item in pts)
            {
                // A piece whose StartState is Zhu is lengthened at its start. Every other piece is
                // lengthened at its end.
                if (item.StartState == BanGanJinDuan.Zhu)
                {
                    double bianKuan = 0;
                    if (panel)
                    {
                        bianKuan = width - RooBuJinData.DuanBuBHC;
                        // The move is a pure negative Z vector, so it only drops that end
                        // vertically.
                        item.StartMove = new Vector3d(0, 0, -RooBuJinData.EvaluateFormula(RooBuJinData.FabricationNote, a.rebarSpec, width));
                    }
                    else
                        bianKuan = RooBuJinData.EvaluateFormula(RooBuJinData.BottomReinforcement, a.rebarSpec, width);

                    item.ExtendStart(bianKuan);
                }
                else
                {
                    double bianKuan = 0;
                    if (panel)
                    {
                        bianKuan = width - RooBuJinData.DuanBuBHC;
                        item.EndMove = new Vector3d(0, 0, -RooBuJinData.EvaluateFormula(RooBuJinData.FabricationNote, a.rebarSpec, width));
                    }
                    else
                        bianKuan = RooBuJinData.EvaluateFormula(RooBuJinData.BottomReinforcement, a.rebarSpec, width);

                    item.ExtendEnd(bianKuan);
                }
            }

            PlateRebarLayout re = new PlateRebarLayout();
            re.IsSolved = true;
            // Packs the pieces into one already solved strip, with its origin at the first piece's
            // first point and the measured spacing and span as offsets.
            re.Origin = pts[0].Points[0].To2d();
            re.Strips = new BeamRouter[1] {
                new BeamRouter {
                    Beams=pts.ToArray(),
                    BaseOffset=(ushort) bupinjuli,
                    AccumulatedOffset=(uint) bujinjuli
                }
            };

            int s = 1;
            // s starts at 1 and is passed by ref to CreateAreas.
            List<RooPlateGangJinArea> rs = re.CreateAreas(a.rebarSpec, sel, ref s);
            if (rs != null) rs.ForEach(_ =>
            {
                // Each new area inherits the source area's GroupNumber and BianHao.
                _.GroupNumber = a.GroupNumber;
                _.BianHao = a.BianHao;
            });

            return rs;
        }

        /// <summary>
        /// 把板钢筋区域剩余部分切割出来新的 板钢筋区域 返回
        /// 有钢筋返回剩余钢筋，无则返回null
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        internal List<RooPlateGangJin> SplitPlate(RooPlateGangJin a)
        {
            if (a.Lines == null) return null;
            // Lazily builds sides and the outline, exactly as in SplitArea.
            if (this.sides == null) this.BuildSides();

            // The plate's bar direction comes from axisPoints. Bars within about 1.4 degrees of
            // parallel to the beam are left alone.
            if (Math.Abs(this.sides[0].Direction * (a.axisPoints[1] - a.axisPoints[0]).Normal()) > 0.9997)
            {
                //布筋方向(平行于梁线条)，从梁边单独布筋
                return null;
            }

            // Works on Copy() of each line, so the splitting below does not touch the objects in
            // a.Lines.
            List<GangJinLineModel> lins = a.Lines.Select(_ => _.Copy()).ToList();
            Func<IList<GangJinLineModel>, SegmentLine2d, List<GangJinLineModel>> func = ((IList<GangJinLineModel> data, SegmentLine2d line) =>
            {
                List<GangJinLineModel> result = new List<GangJinLineModel>();
                foreach (GangJinLineModel x in data)
                {
                    SegmentLine2d line2d = new SegmentLine2d(x.StartPoint.To2d(), x.EndPoint.To2d());
                    // Only proper crossings count. A crossing within 5 of either end of the bar is
                    // skipped, so a bar that just reaches a side is not cut.
                    if (line2d.isIntersect(line) <= 0) continue;
                    Point2d[] pts = line2d.IntersectPoint(line);
                    if (pts == null)
                    { continue; }
                    if (GeometryHelpers.IsNear2d(pts[0], line2d.StartPoint, 5)
                        || GeometryHelpers.IsNear2d(pts[0], line2d.EndPoint, 5))
                    { continue; }

                    //长度比例
                    double r1 = (x.StartPoint.To2d() - x.EndPoint.To2d()).Length();
                    double r2 = x.EndPoint.Z - x.StartPoint.Z;
                    // Z is interpolated linearly along the plan length. For a bar from (0,0,0) to
                    // (1000,0,100) cut at x=400, r3 = 0.1, r5 = 400 and p3 = (400,0,40).
                    double r3 = r2 / r1;
                    //X/LEN = Z/DZ
                    double r5 = (pts[0] - x.StartPoint.To2d()).Length();
                    double r4 = r3 * r5;
                    Point3d p3 = GeometryHelpers.ToPoint3d(pts[0], x.StartPoint.Z + r4);
                    // The near part, from the start to p3, becomes a new model. The original keeps
                    // the far part because its start moves to p3.
                    result.Add(new GangJinLineModel(x.StartPoint, p3));
                    x.StartPoint = p3;
                }

                return result;
            });

            List<GangJinLineModel> d = new List<GangJinLineModel>();
            foreach (Segment xian in this.sides)
            {
                // Two passes, as in SplitArea: the originals are cut at each side into d, then d
                // is cut again and those pieces are added to lins.
                d.AddRange(func(lins, xian.GetSegmentLine()));
            }
            foreach (var xian in this.sides)
            {
                lins.AddRange(func(d, xian.GetSegmentLine()));
            }

            if (d.Count == 0) return null;

            lins.AddRange(d);
            // Removes pieces no longer than the minimum length, and then pieces whose MinPt lies
            // inside the beam outline.
            lins.RemoveAll(_ => _.Length <= RooBuJinData.GetMinSegmentLength());

            lins.RemoveAll(_ => this.IsInsideOutline(_));

            //获取拆分线的顶面绘制标高
            Vector3d topNormal = Vector3d.ZERO;
            int topJinJuli = 0;
            // With two or more bars, the spacing between the first two bars and the across-bar
            // direction are measured for grouping. With one bar, topNormal stays zero and
            // topJinJuli stays 0.
            if (a.Lines.Length > 1)
            {
                //垂直线段的标高差
                double zD = a.Lines[1].StartPoint.Z - a.Lines[0].StartPoint.Z;
                //非垂直线段的水平距离 
                double pD = Math.Abs(a.Lines[0].vRoate90 * (a.Lines[1].StartPoint.To2d() - a.Lines[0].StartPoint.To2d()));

                if (zD != 0)
                {
                    // On a sloped plate the spacing is the slanted distance. zD = 30 and pD = 400
                    // give sqrt(900 + 160000), which is about 401.1, before rounding.
                    topJinJuli = GeometryHelpers.RoundToTenth(Math.Sqrt(Math.Pow(zD, 2) + Math.Pow(pD, 2)));

                    Line2d l1 = new Line2d(a.Lines[0].StartPoint.To2d(), a.Lines[0].vRoate90);
                    Line2d l2 = new Line2d(a.Lines[1].StartPoint.To2d(), a.Lines[1].vNormal);
                    Point3d otherPoint = GeometryHelpers.ToPoint3d(l1.IntersectPoint(l2), zD);
                    topNormal = (otherPoint - l1.Point.To3d()).Normal();
                }
                else
                {
                    // On a flat plate the across-bar direction is the first bar's vRoate90 and the
                    // spacing is the plan distance.
                    topNormal = a.Lines[0].vRoate90.To3d();
                    topJinJuli = GeometryHelpers.RoundToTenth(pD);
                }
            }

            #region 集中标注用
            List<LineGroup> alls = new List<LineGroup>();
            foreach (var item in lins)
            {
                // Each piece joins the first existing group whose TryAddSegment accepts it, given
                // the across-bar direction and spacing. Otherwise it starts a new group numbered
                // from a.GroupNumber, so the order of lins decides the grouping.
                bool compare = false;
                TempRooPlateGangJin temp = new TempRooPlateGangJin { line = item };
                foreach (LineGroup all in alls)
                {
                    compare = all.TryAddSegment(temp, topNormal, topJinJuli);
                    if (compare) break;
                }
                if (!compare)
                {
                    LineGroup one = new LineGroup { Segments = new List<TempRooPlateGangJin>() { temp }, BaseNumber = a.GroupNumber };
                    alls.Add(one);
                }
            }
            #endregion

            #region 同编号
            List<RooPlateGangJin> rs = new List<RooPlateGangJin>();
            
            foreach (var all in alls)
            {
                if (all.Segments.Count == 0) continue;
                // Each group becomes its own copy of the source plate.
                RooPlateGangJin gj = (RooPlateGangJin)a.Copy();
                int compare = 0;
                Point2d xp = all.Segments[0].line.StartPoint.To2d();
                Point2d yp = all.Segments[0].line.EndPoint.To2d();
                // Asks the source lines in turn how the group's first piece relates to them, and
                // stops at the first answer that is not -2. An answer of -1 extends the group's
                // starts and 1 extends its ends. If every answer is -2, nothing is extended.
                foreach (var line in a.Lines)
                {
                    //平板伸长
                    compare = line.ClassifyRelation(xp, yp);
                    if (compare != -2) break;
                }
                if (compare == -1)
                {
                    //修改集中标注,板顶面标高
                    gj.startHook = TelosModel.Empty.Clone();
                    double bianKuan = 0;
                    if (a.GetLayoutIndex() < 2)
                    {
                        gj.startHook.mNormal = new Vector3d(0, 0, -1);
                        gj.startHook.WgLen = (UInt16)RooBuJinData.EvaluateFormula(RooBuJinData.FabricationNote, a.rebarSpec, width);
                        bianKuan = width - RooBuJinData.DuanBuBHC;
                    }
                    else
                        bianKuan = RooBuJinData.EvaluateFormula(RooBuJinData.BottomReinforcement, a.rebarSpec, width);


                    //锚固区自己的长度
                    double lineLength = gj.Lines[0].Length;

                    Vector3d gMove = gj.Lines[0].StartPoint - gj.Lines[0].EndPoint;

                    //锚固区在平面的长度
                    double pLength = gMove.To2d().Length();
                    //锚固区在平面的比例
                    double bi = pLength / lineLength;

                    gMove = gMove.Normal() * (bianKuan / bi);

                    // gMove points from end to start, so every start point in the group is pushed
                    // past its current start. These are the same line objects as in lins.
                    all.Segments.ForEach(_ => _.line.StartPoint += gMove);
                }
                else if (compare == 1)
                {
                    //修改集中标注,板顶面标高
                    gj.endHook = TelosModel.Empty.Clone();
                    double bianKuan = 0;
                    if (a.GetLayoutIndex() < 2)
                    {
                        gj.endHook.mNormal = new Vector3d(0, 0, -1);
                        gj.endHook.WgLen = (UInt16)RooBuJinData.EvaluateFormula(RooBuJinData.FabricationNote, a.rebarSpec, width);
                        bianKuan = width - RooBuJinData.DuanBuBHC;
                    }
                    else
                        bianKuan = RooBuJinData.EvaluateFormula(RooBuJinData.BottomReinforcement, a.rebarSpec, width);

                    //锚固区自己的长度
                    double lineLength = gj.Lines[0].Length;

                    // The mirror case: the end hook is reset and gMove points from start to end,
                    // pushing every end point outward.
                    Vector3d gMove = gj.Lines[0].EndPoint - gj.Lines[0].StartPoint;

                    //锚固区在平面的长度
                    double pLength = gMove.To2d().Length();
                    //锚固区在平面的比例
                    double bi = pLength / lineLength;

                    gMove = gMove.Normal() * (bianKuan / bi);

                    all.Segments.ForEach(_ => _.line.EndPoint += gMove);
                }

                //修改自身线长
                gj.Lines = all.Segments.Select(_ => _.line).ToArray();

                // The middle line of the group, index floor(n/2) (2 for five lines), sets the new
                // axis before RefreshAxis.
                GangJinLineModel ablLine = gj.Lines[(int)Math.Floor(gj.Lines.Length * 0.5)];

                gj.axisPoints = new List<Point2d>() { ablLine.StartPoint.To2d(), ablLine.EndPoint.To2d() };
                gj.RefreshAxis(false);
                rs.Add(gj);
            }

            // Cleared only after the loop, because the loop still reads a.Lines for
            // ClassifyRelation.
            a.Lines = null;
            #endregion

            return rs;
        }


        /// <summary>
        /// 平板的基本处理逻辑
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        internal RooPlateGangJin TrimPlate(RooPlateGangJin a)
        {
            // Reads sides without building them, so BuildSides must have run first. With two-point
            // edges, sides[0] and sides[1] are the two beam edges.
            if (Math.Abs(this.sides[0].Direction * (a.axisPoints[1] - a.axisPoints[0]).Normal()) > 0.9997)
            {
                //布筋方向(平行于梁线条)，从梁边单独布筋
                return null;
            }

            Vector2d vr = (a.axisPoints[1] - a.axisPoints[0]).Normal();

            // Both edges are used as unbounded lines, so bars are cut wherever they meet the edge
            // lines, even beyond the beam's ends.
            Line2d upl = new Line2d(this.sides[0].GetSegmentLine());
            Line2d bol = new Line2d(this.sides[1].GetSegmentLine());

            //筛选在梁线之间的 且为 布筋方向(垂直于梁线，不等于0或180度的)
            Func<IList<GangJinLineModel>, Line2d, List<GangJinLineModel>> func = ((IList<GangJinLineModel> data, Line2d line) =>
            {
                List<GangJinLineModel> result = new List<GangJinLineModel>();
                foreach (GangJinLineModel x in data)
                {
                    SegmentLine2d line2d = new SegmentLine2d(x.StartPoint.To2d(), x.EndPoint.To2d());
                    Point2d[] pts = line2d.IntersectPoint(line);
                    if (pts == null) { continue; }

                    //长度比例
                    double r1 = (x.StartPoint.To2d() - x.EndPoint.To2d()).Length();
                    double r2 = x.EndPoint.Z - x.StartPoint.Z;
                    double r3 = r2 / r1;
                    //X/LEN = Z/DZ
                    double r5 = (pts[0] - x.StartPoint.To2d()).Length();
                    double r4 = r3 * r5;
                    Point3d p3 = GeometryHelpers.ToPoint3d(pts[0], x.StartPoint.Z + r4);
                    result.Add(new GangJinLineModel(x.StartPoint, p3));
                    x.StartPoint = p3;
                }

                return result;
            });

            // d holds the pieces cut off at the first edge. d2 holds those pieces cut again at the
            // second edge, or, when nothing crossed the first edge, the pieces of the source lines
            // cut at the second edge.
            List<GangJinLineModel> d = func(a.Lines, upl);
            List<GangJinLineModel> d2 = null;
            if (d.Count != 0) d2 = func(d, bol);
            if (d2 == null) d2 = func(a.Lines, bol);
            func(a.Lines, bol);


            // Tests whether a line's midpoint lies between the two edges. With the edges at
            // offsets 0 and 300 along vr, a midpoint at 150 gives +1 and -1, which sum to 0 and
            // return true.
            Func<GangJinLineModel, bool> last = (gjLine =>
            {
                Point2d mid = gjLine.StartPoint.To2d().Mid(gjLine.EndPoint.To2d());
                int v1 = GeometryHelpers.SignWithTolerance((mid - upl.Point) * vr, 1);
                int v2 = GeometryHelpers.SignWithTolerance((mid - bol.Point) * vr, 1);
                return (v1 + v2) == 0;
            });

            // mi is the anchorage length from the BottomReinforcement formula. bi is the first
            // line's true length over its plan length, and pinju = mi / bi, so mi = 250 with bi =
            // 1.0417 gives about 240.
            int mi = RooBuJinData.EvaluateFormula(RooBuJinData.BottomReinforcement, a.rebarSpec, width);
            //比例
            double bi = a.Lines[0].Length / (a.Lines[0].StartPoint.To2d() - a.Lines[0].EndPoint.To2d()).Length();
            int pinju = GeometryHelpers.RoundToTenth(mi / bi);

            RooPlateGangJin newRoo = null;
            // The first cut-off set that does not lie between the edges becomes a new plate. It is
            // checked on its first line only, with d taking priority over d2.
            if (d.Count > 0 && !last(d[0]))
            {
                newRoo = (RooPlateGangJin)a.Copy();
                newRoo.Lines = d.ToArray();
            }
            else if (d2.Count > 0 && !last(d2[0]))
            {
                newRoo = (RooPlateGangJin)a.Copy();
                newRoo.Lines = d2.ToArray();
            }

            if (newRoo != null)
            {
                //修改集中标注
                newRoo.endHook = new TelosModel();
                foreach (var item in newRoo.Lines)
                {
                    // The new plate's ends are pushed by pinju along each line's mNormal. Its axis
                    // end is then reset to the first line's end projected onto the axis.
                    item.EndPoint = item.EndPoint + item.mNormal * pinju;
                }

                Vector2d nDir = (newRoo.axisPoints[1] - newRoo.axisPoints[0]).Normal();
                double nLen = (newRoo.Lines[0].EndPoint.To2d() - newRoo.axisPoints[0]) * nDir;
                newRoo.axisPoints[1] = a.axisPoints[0] + (nDir * nLen);
                newRoo.RefreshAxis(false);
            }

            //第一根线被梁分断，需处理  
            if (!last(a.Lines[0]))
            {
                //修改集中标注
                a.startHook = new TelosModel();

                foreach (var item in a.Lines)
                {
                    item.StartPoint = item.StartPoint - item.mNormal * pinju;
                }

                Vector2d nDir = (a.axisPoints[1] - a.axisPoints[0]).Normal();
                double nLen = (a.Lines[0].StartPoint.To2d() - a.axisPoints[0]) * nDir;
                a.axisPoints[0] = a.axisPoints[0] + (nDir * nLen);
                a.RefreshAxis(false);
            }
            else a.Lines = null;

            return newRoo;
        }

        

        /// <summary>
        /// 获取梁两侧线
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        internal void BuildSides()
        {
            //梁边线多段面
            BuildOutline();

            //梁两侧线
            this.sides = new List<Segment>();

            // Each consecutive pair of points becomes one side. firstPair's sides come first and
            // secondPair's after them, which IsWithinBeam relies on when it pairs side i with side
            // half + i.
            Action<Point2d[]> xianToT = (_ =>
            {
                for (int i = 0; i < _.Length - 1; i++)
                {
                    this.sides.Add(new Segment(_[i], _[i + 1], false));
                }
            });
            xianToT(firstPair);
            xianToT(secondPair);
        }

        /// <summary>
        /// 获取梁内的钢筋交叉点坐标
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        internal void ClipLine(TempRooPlateGangJin a, RooArea3D b)
        {
            // Any nonzero PointInPolygon result counts as inside here, so an end lying on the
            // outline is treated as inside.
            bool f = this.liangbianpolygon.PointInPolygon(a.line.StartPoint.To2d()) != 0;
            bool d = this.liangbianpolygon.PointInPolygon(a.line.EndPoint.To2d()) != 0;

            // With both ends inside, the whole bar lies in the beam and is flagged IsNull instead
            // of being removed.
            if (f && d)
            {
                //钢筋线在梁内部
                a.IsNull = true;
            }
            else if (d || f)
            {
                SegmentLine2d l = new SegmentLine2d(a.line.StartPoint.To2d(), a.line.EndPoint.To2d());

                List<Point2d> inters = new List<Point2d>();

                foreach (var item in this.sides)
                {
                    // Skips sides that the bar does not reach and sides within a tolerance of 5 of
                    // parallel to it.
                    if (item.GetSegmentLine().isIntersect(l) == -1) continue;
                    if (item.GetSegmentLine().isParallel(l, 5)) continue;
                    Point2d[] jds = item.GetSegmentLine().IntersectPoint(l);
                    if (jds == null) continue; //解析失败

                    inters.Add(jds[0]);
                }

                //筋在梁边上，只有1个交点的会处理，与梁边平行不处理，结果严重偏移,故需去掉交点
                if (inters.Count != 1) return;
                // The plan crossing is lifted onto the surface of b to get its 3D position.
                Point3d g = b.LiftToPlane(inters[0]); //获取梁表面原始交点3位置


                // The end that was inside is moved onto the beam edge and marked Zhu, and the beam
                // width is recorded on that side.
                if (f)
                {
                    a.startState = BanGanJinDuan.Zhu;
                    a.line.StartPoint = g;
                    a.startWidth = width;
                }
                else
                {
                    a.endState = BanGanJinDuan.Zhu;
                    a.line.EndPoint = g;
                    a.endWidth = width;
                }
            }
        }

        /// <summary>
        /// 获取梁上的钢筋交叉点坐标
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        internal void ClipSegment(ProfileLine a)
        {
            bool f = this.liangbianpolygon.PointInPolygon(a.FirstPoint2d()) != 0;
            bool d = this.liangbianpolygon.PointInPolygon(a.LastPoint2d()) != 0;
          
            // With both ends inside, the segment's points are cleared.
            if (f && d)
            {
                //板筋在梁内部
                a.ClearPoints(true);
            }
            else
            {
                SegmentLine2d l = new SegmentLine2d(a.FirstPoint2d(), a.LastPoint2d());
                List<Point2d> inters = new List<Point2d>();

                foreach (var item in this.sides)
                {
                    if (item.GetSegmentLine().isIntersect(l) == -1) continue;
                    if (item.GetSegmentLine().isParallel(l, 5)) continue;
                    Point2d[] jds = item.GetSegmentLine().IntersectPoint(l);
                    if (jds == null) continue; //解析失败

                    inters.Add(jds[0]);
                }
                // Proceeds only with one or two crossings. A single crossing with both ends
                // outside is ignored.
                if (!(inters.Count <= 2 && inters.Count != 0)) return;
                if (inters.Count == 1 && !d && !f) return;

                Point2d g = inters[0];
                // With two crossings, a crossing within 2 of one end marks that end as lying on
                // the beam, and the other crossing becomes the cut point. If neither crossing is
                // at an end, the bar passes through the beam and is left alone.
                if (inters.Count == 2)
                {
                    double f2 = (inters[0] - a.FirstPoint2d()).Length();
                    double f3 = (inters[1] - a.FirstPoint2d()).Length();
                    if (f2 < 2) { f = true; g = inters[1]; }
                    else if (f3 < 2) { f = true; g = inters[0]; }
                    else if (f2 > l.Length() - 2) { f = false; g = inters[1]; }
                    else if (f3 > l.Length() - 2) { f = false; g = inters[0]; }
                    else return;
                }

                // f says whether the start (true) or the end (false) is trimmed back to g, using
                // the beam width.
                a.TrimAtPoint(g, width, f);
            }
        }

        /// <summary>
        /// 梁线条和梁范围最外边线条是否有相交或重合，对于支座过大时屏蔽线条
        /// 只检验一边线条相交情况
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        internal bool IsWithinBeam(Segment other)
        {
            // Only lines parallel to the first side are tested. The test uses the line's start
            // point only.
            if (!other.IsParallelTo(this.sides[0])) return false;
            int half = this.sides.Count / 2;
            for (int i = 0; i < half; i++)
            {
                Segment xian1 = this.sides[i];
                Segment xian2 = this.sides[half + i];

                //点是否在梁的2条线之外
                double dis1 = (other.GetStart() - xian1.GetStart()) * other.Perpendicular;
                // These are signed distances from the line's start to each paired side along its
                // perpendicular. With width 300 and edges at 0 and 300, a line at 100 gives 100
                // and -200 and passes. A line at 350 fails on width, and a line at -50 fails
                // because both distances are negative.
                double dis2 = (other.GetStart() - xian2.GetStart()) * other.Perpendicular;

                //是否在梁边内
                if (dis1 > width || dis2 > width) return false;

                if (dis1 < 0 && dis2 < 0) return false;
                if (dis1 > width && dis2 > width) return false;
            }

            return true;
        }

        /// <summary>
        /// 线是否在梁范围内
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private bool IsInsideOutline(GangJinLineModel a)
        {
            // A point counts only if PointInPolygon is positive, while ClipLine and ClipSegment
            // accept any nonzero result. liangbianpolygon must already be built.
            return liangbianpolygon.PointInPolygon(a.MinPt) > 0;
        }
    }
}
