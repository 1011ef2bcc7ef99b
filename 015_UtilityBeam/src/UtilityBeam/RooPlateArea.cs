/*
 * Models a roof slab region as an entity. It holds a plan outline split into sloped 3D pieces,
 * plus four rebar layouts (top X/Y, bottom X/Y) that are laid out, solved, drawn, edited,
 * transformed and saved. The building constructor takes settings from RooBuJinData, parses the bar
 * specs, cuts the outline against the roofing surfaces in ClipAreas, and then runs LayoutAllBars.
 * LayoutAllBars must come after ClipAreas because every layout pass reads Areas3D through
 * GetLayerSegments. It sweeps a line across the outline bound: IntersectLine turns each line
 * position into per-piece 3D bar segments, and FindStepArea compares neighbouring lines to adapt
 * the spacing on slopes. CalcData, CollectGangJinAreas and ReceiveInput then work on the layouts
 * that exist.
 */
using BeamSettings;
using Grand;
using Profile.Polyline;
using SlabRebarLayout;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace UtilityBeam
{
    /// <summary>
    /// 屋面板区域
    /// </summary>
    public class RooPlateArea : Entity
    {
        /// <summary>
        /// Sloped pieces of the slab: one per part of the outline claimed by a roofing surface,
        /// plus the unclaimed leftovers. The array is null until ClipAreas or ReadFiele fills it,
        /// and the layout and bound methods read it.
        /// </summary>
        internal RooArea3D[] Areas3D;

        /// <summary>
        /// Plan outline of the whole slab; its bounding box sets the sweep start, the sweep end and
        /// the label positions of every bar group.
        /// </summary>
        internal Polygon Outline;

        [Category("屋面板")]
        [DisplayName("编号")]
        [DefaultValue("1#")]
        public string BianHao { get; set; }

        /// <summary>
        /// Offset from the bound edge to the first bar line; LayoutAllBars also subtracts it twice
        /// from the extent to get the length passed to InsertAt.
        /// </summary>
        [Category("屋面板")]
        [DisplayName("起步距")]
        [DefaultValue(50)]
        public ushort QiBuJu { get; set; }

        /// <summary>
        /// Offset of the top bar plane from each piece; the bottom plane uses BanHou minus this
        /// value (see GetLayerSegments).
        /// </summary>
        [Category("屋面板")]
        [DisplayName("保护层")]
        [DefaultValue(25)]
        public ushort CoverThickness { get; set; }

        [Category("屋面板")]
        [DisplayName("板厚")]
        public ushort BanHou { get; set; }

        /// <summary>
        /// The text form is converted through the explicit JointBond conversion on set and through
        /// ToString on get; the same pattern holds for the other three spec properties.
        /// </summary>
        [Category("屋面板面筋")]
        [DisplayName("X向规格直径间距")]
        [EntityAttribute(Matching = true)]
        public string MianJinX
        { set { MianJinXSpec = (JointBond)value; }
        get { return MianJinXSpec.ToString(); }
        }

        [Category("屋面板面筋")]
        [DisplayName("Y向规格直径间距")]
        [EntityAttribute(Matching = true)]
        public string MianJinY
        { set { MianJinYSpec = (JointBond)value; }
        get { return MianJinYSpec.ToString(); }
        }

        [Category("屋面板底筋")]
        [DisplayName("X向规格直径间距")]
        [EntityAttribute(Matching = true)]
        public string DiJinX
        { set { DiJinXSpec = (JointBond)value; }
        get { return DiJinXSpec.ToString(); }
        }
        [Category("屋面板底筋")]
        [DisplayName("Y向规格直径间距")]
        [EntityAttribute(Matching = true)]
        public string DiJinY
        { set { DiJinYSpec = (JointBond)value; }
        get { return DiJinYSpec.ToString(); }
        }


        /// <summary>
        /// Specs for the four groups. Amount is used as the bar spacing in LayoutAllBars, and First
        /// is passed to the solve and area-collection calls.
        /// </summary>
        internal JointBond MianJinXSpec, MianJinYSpec, DiJinXSpec, DiJinYSpec;
        /// <summary>
        /// 绘制标志 1 面筋 2 底筋
        /// </summary>
        internal byte barFlags;

        /// <summary>
        /// Layouts in the fixed group order used by index throughout: 0 top X, 1 top Y, 2 bottom X,
        /// 3 bottom Y (see Draw, CollectGangJinAreas and ReceiveInput). They stay null after the
        /// parameterless constructor until LayoutAllBars or ReadFiele creates them.
        /// </summary>
        internal PlateRebarLayout MianXBar, MianYBar, DiXBar, DiYBar;

        [Category("屋面板")]
        [DisplayName("板面积")]
        public double AreaMianJi
            {get
            {
                    // Sums the 3D areas of the sloped pieces when they exist; otherwise it falls
                    // back to the plan outline, with Math.Abs dropping any sign the outline's area
                    // carries.
                    if (Areas3D == null || Areas3D.Length == 0)
                        return Math.Abs(Outline.Area());
                    else
                    return Areas3D.Sum(F => F.GetArea());
            }
            }

        /// <summary>
        /// Sets the same defaults as the other constructor but leaves Outline, Areas3D and all
        /// layouts null, so an instance made this way must be filled by ReadFiele before Draw,
        /// AreaMianJi or CalcData is used. DefaultValue attributes do not assign values, so
        /// CoverThickness keeps its type default of 0 here.
        /// </summary>
        public RooPlateArea()
        {
            Areas3D = null;
            Outline = null;
            MianJinXSpec = (JointBond)"1";
            MianJinYSpec = (JointBond)"2";
            DiJinXSpec = (JointBond)"8";
            DiJinYSpec = (JointBond)"8";
            MianXBar = null;
            MianYBar = null;
            DiXBar = null;
            DiYBar = null;
            // Both bits set: bit 1 marks the top groups and bit 2 the bottom groups for Draw.
            barFlags = 3;
            QiBuJu = 50;
            BanHou = 150;
            Color = Color.White;
        }

        public RooPlateArea(Polygon pol,List<UtilityRooFing> roo)
        {
            Areas3D = null;
            this.Outline = null;
            MianJinXSpec = (JointBond)"1";
            MianJinYSpec = (JointBond)"2";
            DiJinXSpec = (JointBond)"8";
            DiJinYSpec = (JointBond)"8";
            MianXBar = null;
            MianYBar = null;
            DiXBar = null;
            DiYBar = null;
            barFlags = 3;
            QiBuJu = 50;
            BanHou = 150;
            this.Layer = "屋面板";
            // Builds the outline from a new array of pol's points rather than keeping pol itself.
            this.Outline = new Polygon(pol.ToArray());
            // Settings from RooBuJinData overwrite the defaults set above; ushort.Parse throws if
            // SlabStartOffset is not a whole number in 0..65535.
            BianHao = RooBuJinData.TakePanelNumber();
            BanHou = (ushort)RooBuJinData.SlabThickness;
            QiBuJu = ushort.Parse(RooBuJinData.SlabStartOffset);
            CoverThickness = (ushort)RooBuJinData.GetSectionGap();
            // Specs must be parsed before LayoutAllBars reads their Amount. ClipAreas must run
            // before LayoutAllBars because layout intersects the sweep lines with Areas3D.
            ParseDiJin();
            ParseMianJin();
            ClipAreas(roo);
            LayoutAllBars();
        }

        /// <summary>
        /// Draws the outline thick and each sloped piece thin in the entity colour. Each non-empty
        /// bar group is then drawn in red with a 100-unit tick at its Origin pointing across the
        /// bars. Groups 0 and 1 are tied to bit 1 of barFlags, and groups 2 and 3 to bit 2.
        /// </summary>
        public override void Draw(Geometry g)
        {
            g.SetColor(Color);
            g.DrawPolyline(Outline, 10, true);
            if (Areas3D != null)
            {
                foreach (var item in Areas3D)
                    g.DrawPolyline(item.GetBoundary(), 1, true);
            }
            g.SetColor(Color.Red);
            if (MianXBar != null && MianXBar.TotalLength() > 0)
            {
                MianXBar.DrawDiagram(g, Vector2d.YAxis, 0, (barFlags & 1) == 1);
                g.DrawLine(MianXBar.Origin, MianXBar.Origin + Vector2d.YAxis * 100, 50, 1);
            }
            if (MianYBar != null && MianYBar.TotalLength() > 0)
            {
                MianYBar.DrawDiagram(g, Vector2d.XAxis, 1, (barFlags & 1) == 1);
                g.DrawLine(MianYBar.Origin, MianYBar.Origin + Vector2d.XAxis * 100, 50, 1);
            }
            if (DiXBar != null && DiXBar.TotalLength() > 0)
            {
                DiXBar.DrawDiagram(g, Vector2d.YAxis, 2, (barFlags & 2) == 2);
                g.DrawLine(DiXBar.Origin, DiXBar.Origin + Vector2d.YAxis * 100, 50, 1);
            }
            if (DiYBar != null && DiYBar.TotalLength() > 0)
            {
                DiYBar.DrawDiagram(g, Vector2d.XAxis, 3, (barFlags & 2) == 2);
                g.DrawLine(DiYBar.Origin, DiYBar.Origin + Vector2d.XAxis * 100, 50, 1);
            }
        }

/// <summary>
/// 返回上面的 下面的点
/// </summary>
/// <returns></returns>
        private List<Tuple<RooArea3D, List<SegmentLine2d>>>[] GetLayerSegments()
        {
            // For each piece, builds two entries that share the plan boundary edges. Index 0 pairs
            // them with the piece offset by CoverThickness (top bars); index 1 pairs them with the
            // piece offset by BanHou minus CoverThickness (bottom bars). Example: BanHou 150 and
            // cover 25 give offsets 25 and 125. The edges stay in plan while points found on them
            // are lifted with the offset piece. Areas3D must be non-null.
            var polsTop= new List<Tuple<RooArea3D, List<SegmentLine2d>>>();
            var polsDown = new List<Tuple<RooArea3D, List<SegmentLine2d>>>();
            for (int i = 0; i < Areas3D.Length; i++)
            {
                var lines = StaticDebugClass.PointsToSegmentLines(Areas3D[i].GetBoundary(), true, 0);
            polsTop.Add(new Tuple<RooArea3D, List<SegmentLine2d>>(Areas3D[i].Offset(CoverThickness), lines.ToList()));
                polsDown.Add(new Tuple<RooArea3D, List<SegmentLine2d>>(Areas3D[i].Offset(BanHou - CoverThickness), lines.ToList()));
            }
            return new List<Tuple<RooArea3D, List<SegmentLine2d>>>[] { polsTop, polsDown };
        }

        /// <summary>
        /// 按新间距重新布置指定钢筋组
        /// </summary>
        /// <param name="buJinData"></param>
        /// <param name="buJinPos"></param>
        /// <param name="movDis"></param>
        internal void LayoutBarGroup(PlateRebarLayout buJinData, int[] buJinPos, int movDis)
        {
            // pos[0] is the group index (0..3) and pos[1] the strip index; movDis is the strip's
            // previous BaseOffset.
            var datas = GetLayerSegments();
            Vector2d moveVec = Vector2d.XAxis, jiaoVec = Vector2d.YAxis;
            //设置移动法向
            var onDatas = buJinPos[0] < 2 ? datas[0] : datas[1];
            // Odd groups start at the bar origin's X on the lower bound edge and step along X with
            // lines parallel to Y. Even groups below switch to the left bound edge and step along
            // Y with lines parallel to X.
            var timeP = new Point2d(buJinData.Origin.X, Outline.Bound.Start.Y);
            //设置交底
            if (buJinPos[0] % 2 == 0)
            {
                timeP = new Point2d(Outline.Bound.Start.X, buJinData.Origin.Y);
                moveVec = Vector2d.YAxis;
                jiaoVec = Vector2d.XAxis;
            }

            // The sweep starts half of movDis past that edge; LayoutStrip then adds the offsets of
            // the preceding strips.
            var jiaoLine = new Line2d(timeP + moveVec * movDis * 0.5, jiaoVec);
            LayoutStrip(buJinData, buJinPos[1], jiaoLine, moveVec, onDatas);

            // Clipping to the outline runs only after the strip's beams are rebuilt.
            buJinData.ClipToPolygon(Outline);
        }

        /// <summary>
        /// Rebuilds the beams of one strip. The line is first advanced by the AccumulatedOffset of
        /// every earlier strip, then steps by this strip's BaseOffset until its own
        /// AccumulatedOffset is used up, intersecting at each stop.
        /// </summary>
        private void LayoutStrip(PlateRebarLayout buJinData, int Index, Line2d jiaoLine, Vector2d moveVec, List<Tuple<RooArea3D, List<SegmentLine2d>>> tempData)
        {
            // Example: AccumulatedOffset 1000 and BaseOffset 250 intersect at 0, 250, 500, 750 and
            // 1000 from the strip start, five lines in all; a BaseOffset of 0 stops after the
            // first intersection.
            var gang = (int)buJinData.Strips[Index].AccumulatedOffset;
            int gang3 = buJinData.Strips[Index].BaseOffset;

            for (int i = 0; i < Index; i++)
                jiaoLine.Point += moveVec * buJinData.Strips[i].AccumulatedOffset;
            var crossPoints = new List<List<Tuple<RooArea3D, List<Point3d[]>>>>();
            while (true)
            {
                var point = IntersectLine(jiaoLine, tempData);
                // Lines that miss every piece add nothing, so the beam count can be lower than the
                // number of stops.
                if (point.Count > 0)
                    crossPoints.Add(point);
                if (gang3 <= 0 || gang < gang3)
                    break;
                gang -= gang3;
                jiaoLine.Point += moveVec * gang3;              
            }
            // Each beam keeps its per-piece crossing segments and the line direction.
            buJinData.Strips[Index].Beams = crossPoints.Select(F=> new ProfileLine(F,jiaoLine.Vector)).ToArray();
        }

        /// <summary>
        /// 按类别计算面筋、底筋
        /// </summary>
        internal void LayoutAllBars()
        {
            // Replaces all four layouts with new empty ones, so earlier strips, offsets and solved
            // results are discarded.
            MianXBar = new PlateRebarLayout();
            DiXBar = new PlateRebarLayout();
            MianYBar = new PlateRebarLayout();
            DiYBar = new PlateRebarLayout();
            
            var onY = GetLayerSegments();
            // Clears both draw bits until CalcData sets them again.
            barFlags = 0;
            
            Vector2d moveVec = Vector2d.YAxis;
            Vector2d jiaoVec = Vector2d.XAxis;
            // Every group starts from the bound's start corner, shifted by QiBuJu along its step
            // direction.
            var timeP = Outline.Bound.Start;
            var jiaoLine = new Line2d(timeP + moveVec * QiBuJu, jiaoVec);
            
            // len is the span left after removing QiBuJu at both ends, and it is passed to
            // InsertAt; for example, a height of 3000 and QiBuJu of 50 give 2900.
            var len = (int)Outline.Bound.Height - QiBuJu*2;
            // Top bar origins sit at 40% across the bound and bottom ones at 60%, so Draw places
            // top and bottom diagrams at different positions.
            MianXBar.Origin = Outline.Bound.Start + moveVec * QiBuJu + jiaoVec * Outline.Bound.Width * 0.4;
            // X bars are lines parallel to X stepped along Y, so IsX is false and the sweep stops
            // on the Y bounds; the spec's Amount is the spacing.
            LayoutBars(MianJinXSpec.Amount, jiaoLine, len, moveVec, MianXBar, onY[0], false);
            MianXBar.ClipToPolygon(Outline);
            
             len = (int)Outline.Bound.Width - QiBuJu * 2;
            moveVec = Vector2d.XAxis;
            jiaoVec = Vector2d.YAxis;
            jiaoLine = new Line2d(timeP + moveVec * QiBuJu, jiaoVec);
            MianYBar.Origin = Outline.Bound.Start + moveVec * QiBuJu + jiaoVec * Outline.Bound.Height * 0.4;
            // Y bars step along X, so IsX is true and the sweep stops on the X bounds.
            LayoutBars(MianJinYSpec.Amount, jiaoLine, len, moveVec, MianYBar, onY[0], true);
            MianYBar.ClipToPolygon(Outline);
            
            len = (int)Outline.Bound.Height - QiBuJu * 2;
            moveVec = Vector2d.YAxis;
            jiaoVec = Vector2d.XAxis;
            jiaoLine = new Line2d(timeP + moveVec * QiBuJu, jiaoVec);
            DiXBar.Origin = Outline.Bound.Start + moveVec * QiBuJu + jiaoVec * Outline.Bound.Width * 0.6;
            // Bottom groups use onY[1], the layer offset by BanHou minus CoverThickness.
            LayoutBars(DiJinXSpec.Amount, jiaoLine, len, moveVec, DiXBar, onY[1], false);
            DiXBar.ClipToPolygon(Outline);

            len = (int)Outline.Bound.Width - QiBuJu * 2;
            moveVec = Vector2d.XAxis;
            jiaoVec = Vector2d.YAxis;
            jiaoLine = new Line2d(timeP + moveVec * QiBuJu, jiaoVec);
            DiYBar.Origin = Outline.Bound.Start + moveVec * QiBuJu + jiaoVec * Outline.Bound.Height * 0.6;
            LayoutBars(DiJinYSpec.Amount, jiaoLine, len, moveVec, DiYBar, onY[1], true);
            DiYBar.ClipToPolygon(Outline);
        }

        /// <summary>
        /// Solves the bar groups chosen by CalcEnum against the given beams. It needs Areas3D and
        /// all four layouts to exist, as they do after the building constructor or a ReadFiele that
        /// loaded all four. IsSolved is cleared for the top and bottom groups whatever CalcEnum
        /// says, so unselected groups end up unsolved.
        /// </summary>
        public void CalcData(BanCalcEnum CalcEnum, RooBeam[] roos,int BHC)
        {
            if (Areas3D == null || Areas3D.Length == 0) return;
            var onY = GetLayerSegments();

            //顶筋
            MianXBar.IsSolved = false;
            MianYBar.IsSolved = false;
            // barFlags becomes 0 or 3 from the shared SideMode, turning both draw bits on or off
            // together.
            barFlags = (byte)(RoofPlanning.Commands.PlateCommands.SideMode == 0 ? 0 : 3);
            if (CalcEnum == BanCalcEnum.All || CalcEnum == BanCalcEnum.Mian)
            {
                // For each group, BuildSegments must precede ApplyLoads; the true flag marks top
                // bars, and onY[0] is the top layer.
                MianXBar.BuildSegments(onY[0], MianJinXSpec.First, true);
                MianXBar.ApplyLoads(roos, MianJinXSpec.First, true, BHC);

                MianYBar.BuildSegments(onY[0], MianJinYSpec.First, true);
                MianYBar.ApplyLoads(roos, MianJinYSpec.First, true, BHC);
            }
            //下部钢筋
            DiXBar.IsSolved = false;
            DiYBar.IsSolved = false;
            if (CalcEnum == BanCalcEnum.All || CalcEnum == BanCalcEnum.Bottom)
            {
                // Bottom groups repeat the same order on onY[1], with the flag false.
                DiXBar.BuildSegments(onY[1], DiJinXSpec.First,false);
                DiXBar.ApplyLoads(roos, DiJinXSpec.First,false, BHC);

                DiYBar.BuildSegments(onY[1],  DiJinYSpec.First,false);
                DiYBar.ApplyLoads(roos, DiJinYSpec.First, false, BHC);
            }
        }

        /// <summary>
        /// Collects areas from the four groups in order 0..3. index restarts at 1 for each group,
        /// so numbering counts within a group while CreateAreas advances it by ref. Every collected
        /// area then gets this slab's BianHao. The four layouts must be non-null.
        /// </summary>
        internal List<RooPlateGangJinArea> CollectGangJinAreas()
        {
            var data = new List<RooPlateGangJinArea>();
            
            int index = 1;
            data.AddRange(MianXBar.CreateAreas(MianJinXSpec.First,0, ref index));
            index = 1;
            data.AddRange(MianYBar.CreateAreas(MianJinYSpec.First,1, ref index));
            index = 1;
            data.AddRange(DiXBar.CreateAreas(DiJinXSpec.First, 2, ref index));
            index = 1;
            data.AddRange(DiYBar.CreateAreas(DiJinYSpec.First, 3, ref index));

            data.ForEach(F=> F.BianHao = BianHao);
            return data;
        }

        /// <summary>
        /// 沿移动方向逐条布置钢筋
        /// </summary>
        /// <param name="spacing"></param>
        /// <param name="jiaoLine"></param>
        /// <param name="len"></param>
        /// <param name="moveVec"></param>
        /// <param name="buJinData"></param>
        /// <param name="tempData"></param>
        /// <param name="IsX"></param>
        private void LayoutBars(int spacing, Line2d jiaoLine, int len, Vector2d moveVec, PlateRebarLayout buJinData,  List<Tuple<RooArea3D, List<SegmentLine2d>>> tempData,bool IsX)
        {
            // gang is the nominal spacing and gang3 the step currently in use; the step is changed
            // on sloped pieces and returns to gang when a step is no longer seen.
            var datas = new List<List<Tuple<RooArea3D, List<Point3d[]>>>>();
            var gang = spacing;
            
            var gang3 = spacing;

            // oldPos is the previous line position, used to redo the current step with a corrected
            // spacing.
            var oldPos = jiaoLine.Point;
            // rooAreaTuple1 holds the piece and Z step that set the current spacing; rooAreaTuple2
            // remembers an earlier one after the sweep moves to another piece.
            Tuple<RooArea3D, double> rooAreaTuple1 = null;
            Tuple<RooArea3D, double> rooAreaTuple2= null;
            while (true)
            {
                var onData = IntersectLine(jiaoLine, tempData);
                if (onData.Count > 0 && datas.Count > 0)
                {
                    // A step between this line and the last recorded one is only looked for when
                    // both of them hit something.
                    var tuples = FindStepArea(datas.Last(), onData,tempData, rooAreaTuple1);
                    if (tuples == null)
                    {
                        bool keepStep = false;
                        // With no step here but an active step above 5, the next two lines are
                        // tested. If they show a step within 5 of the active one, the spacing is
                        // kept; otherwise it resets to nominal.
                        if (rooAreaTuple1!=null && rooAreaTuple1.Item2 > 5)
                        {
                            var line = new Line2d(jiaoLine.Point + moveVec * gang3, jiaoLine.Vector);
                            var line2 = new Line2d(jiaoLine.Point + moveVec * gang3*2, jiaoLine.Vector);
                            var tuple = FindStepArea(IntersectLine(line, tempData), IntersectLine(line2, tempData), tempData, null);
                            keepStep = tuple != null && Math.Abs(rooAreaTuple1.Item2 - tuple.Item2) <= 5;
                        }
                        if (!keepStep)
                        {
                            gang3 = gang;
                            rooAreaTuple1 = null;
                        }
                    }
                    else
                    {
                        bool adjusted = false;
                        // A step matching the remembered earlier piece's step within 5 re-takes
                        // the current step without changing the spacing.
                        if (rooAreaTuple2 != null && Math.Abs(rooAreaTuple2.Item2 - tuples.Item2) <= 5)
                        {
                            rooAreaTuple1 = FindStepArea(datas.Last(), onData,tempData, null);
                            rooAreaTuple2 = null;
                        }else if (rooAreaTuple1 == null)
                        {
                            // Spacing correction: the piece maps moveVec to a world direction, and
                            // that direction is scaled by the nominal spacing and projected to
                            // plan. Its plan length, rounded with RoundToTenth, becomes the new
                            // step; movPoint cancels out of the expression. The current line is
                            // then moved back to oldPos plus the new step and intersected again.
                            var tempV = tuples.Item1.ToWorldDirection(moveVec);
                            var movPoint= datas.Last().Last().Item2[0][0];
                            gang3 = GeometryHelpers.RoundToTenth((movPoint + tempV * gang - movPoint).To2d().Length());
                            jiaoLine.Point = oldPos + moveVec * gang3;
                            onData = IntersectLine(jiaoLine, tempData);
                            rooAreaTuple1 = FindStepArea(datas.Last(), onData, tempData, null);
                            rooAreaTuple2 = null;
                            adjusted = true;
                        }
                        // A step on a different piece than the active one moves the active record
                        // to rooAreaTuple2 and clears it, so the next line showing a step goes
                        // through the correction branch again.
                        if (!adjusted && !tuples.Item1.Equals(rooAreaTuple1.Item1))
                        {
                            rooAreaTuple2 = rooAreaTuple1;
                            rooAreaTuple1 = null;
                        }
                    }
                }
                // Lines that miss every piece are not recorded but still advance the sweep.
                if (onData.Count > 0)
                    datas.Add(onData);
                oldPos = jiaoLine.Point;
                jiaoLine.Point += moveVec * gang3;
                // The sweep ends once the line leaves the outline bound on its step axis. Example:
                // bound height 3000, QiBuJu 50 and spacing 200 give lines at 50, 250 … 2850, 15 in
                // all, before 3050 passes the top.
                if (IsX && jiaoLine.Point.X > Outline.Bound.X2)
                {
                    break;
                }
                if (IsX && jiaoLine.Point.X < Outline.Bound.X1)
                {
                    break;
                }
                if (!IsX && jiaoLine.Point.Y >Outline.Bound.Y2)
                {
                    break;
                }
                if (!IsX && jiaoLine.Point.Y < Outline.Bound.Y1)
                {
                    break;
                }
            }

            // Each recorded line becomes a plate in the layout, and InsertAt then receives the
            // span length.
            datas.ForEach(F=>buJinData.AddPlate(F, moveVec, IsX ?Vector2d.YAxis: Vector2d.XAxis));
            buJinData.InsertAt(len, moveVec);
        }

        /// <summary>
        /// 判断相邻两条钢筋之间是否存在高差变化的区域
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="tempData"></param>
        /// <param name="defaultArea"></param>
        /// <returns></returns>
        private Tuple<RooArea3D, double> FindStepArea(List<Tuple<RooArea3D, List<Point3d[]>>> start, List<Tuple<RooArea3D, List<Point3d[]>>> end, List<Tuple<RooArea3D, List<SegmentLine2d>>>tempData, Tuple<RooArea3D, double> defaultArea)
        {
            // Looks at each piece that appears in start and exactly once in end. It takes every
            // pair of segments whose endpoints lie on the same two boundary edges, in either
            // orientation, and whose ends both change Z by at least 2. The larger of the two end
            // changes is that pair's step.
            var tuples = new List<Tuple<RooArea3D, double>>();

            bool aeq = false;
            foreach (var item in start)
            {
                var temp= end.Where(F => F.Item1.Equals(item.Item1)).ToList();
                if (temp.Count != 1) continue;
                var seg = item.Item2;
                var segs = tempData.Where(F => F.Item1.Equals(item.Item1)).ToList()[0];

                foreach (var seg2 in seg)
                {
                    if (seg2.Length != 2)
                        continue;
                   // Takes the first boundary edge that contains each endpoint of the start
                   // segment.
                   var s2 = segs.Item2.Where(F=> F.Contain(seg2[0].To2d())).ToArray()[0];
                    var s3 = segs.Item2.Where(F => F.Contain(seg2[1].To2d())).ToArray()[0];
                    foreach (var seg1 in temp[0].Item2)
                    {
                        if (seg1.Length != 2)
                            continue;
                        Point3d t1 = seg1[0];
                        Point3d tl2 = seg1[1];
                        // Aligns seg1 so that t1 lies on the same edge as seg2's start and tl2 on
                        // the same edge as its end; segments crossing other edges are ignored.
                        if (s2.Contain(t1.To2d()) && s3.Contain(tl2.To2d()))
                        { }
                        else if (s2.Contain(tl2.To2d()) && s3.Contain(t1.To2d()))
                        { t1 = seg1[1]; tl2 = seg1[0]; }
                        else continue;
                        var z1 = Math.Abs(t1.Z - seg2[0].Z);
                        if (z1 < 2)
                            continue;
                        var z2 = Math.Abs(tl2.Z - seg2[1].Z);
                        if (z2 < 2)
                            continue;
                        z1 = Math.Max(z1, z2);
                        tuples.Add(new Tuple<RooArea3D, double>(item.Item1,  z1));
                        // aeq records whether any step was found on defaultArea's piece.
                        if (!aeq && defaultArea != null)
                            aeq = item.Item1.Equals(defaultArea.Item1);
                    }
                }
                
            }
            if (tuples.Count == 0)
            {
                return null;
            }
            // When defaultArea's piece has a step, every candidate within 5 of its step is
            // dropped; if none remain, defaultArea itself is returned, so a steady slope keeps its
            // record. Example: candidates 120 and 40 with a default of 118 leave 40.
            if (aeq)
                tuples = tuples.Where(F => Math.Abs(F.Item2 - defaultArea.Item2) > 5).ToList();
            if (tuples.Count == 0) return defaultArea;
            // Otherwise the largest step wins; null means no step was found at all.
            if (tuples.Count > 1)
                tuples.Sort((a, b) => b.Item2.CompareTo(a.Item2));
            return tuples[0];
        }

        /// <summary>
        /// 求直线与各区域的交线段
        /// </summary>
        /// <param name="line"></param>
        /// <param name="tempData"></param>
        private List<Tuple<RooArea3D, List<Point3d[]>>> IntersectLine(Line2d line, List<Tuple<RooArea3D, List<SegmentLine2d>>> tempData)
        {
            // For each piece, the line is cut against the plan boundary edges. Crossings are
            // marked false and vertices lying on the line are marked true; edges lying along the
            // line are skipped.
            var dataPoint = new List<Tuple<RooArea3D, List<Point3d[]>>>();
            foreach (var item in tempData)
            {
                var polygs = new List<Tuple<Point2d, bool>>();
                
                foreach (var seg in item.Item2)
                {
                    var t1 = line.Position(seg.StartPoint);
                    var tl = line.Position(seg.EndPoint);
                    if (t1 == 0 && tl == 0)
                    {
                        continue;
                    }
                    else if (t1 == 0)
                        polygs.Add(new Tuple<Point2d, bool>(seg.StartPoint, true));
                    else if (tl == 0)
                        polygs.Add(new Tuple<Point2d, bool>(seg.EndPoint, true));
                    else if ((t1 < 0 && tl > 0) || (t1 > 0 && tl < 0))
                    {
                        // Interpolates using the signed distances of both ends to the line,
                        // measured along its normal: bl = fm / (fm - fz). For example, fm 3 and fz
                        // -1 give 0.75 of the way from start to end.
                        var fm = line.Vector.Rotate90() * (seg.StartPoint - line.Point);
                        var fz = line.Vector.Rotate90() * (seg.EndPoint - line.Point);
                        var bl = (fm / (fm - fz));
                        polygs.Add(new Tuple<Point2d, bool>(seg.StartPoint+ (seg.EndPoint - seg.StartPoint)*bl, false));
                    }
                }
               
                // Points are ordered by their projection onto the line direction.
                polygs.Sort((a1, b1) => (line.Vector* (a1.Item1 - line.Point)).CompareTo(line.Vector* (b1.Item1 - line.Point)));
                var pointAr = new List<Point3d[]>();

                // Inside/outside toggle: each counted pair flips it, and only the pairs reached
                // while it is false become segments, giving the first, third and later spans
                // between crossings.
                bool spFs = true;  //控制是否需要划线
                for (int i = 0; i < polygs.Count - 1; i++)
                {
                    var poin1 = polygs[i];
                    var poin2 = polygs[i + 1];
                    // Pairs of two vertex points, such as the doubled entry where two edges meet
                    // on the line, and points within 5 of each other do not flip the toggle.
                    if (poin1.Item2 && poin2.Item2)
                    { continue; }
                    if (GeometryHelpers.IsNear2d(poin1.Item1, poin2.Item1, 5))
                        continue;
                    spFs = !spFs;
                    if (spFs) continue;

                    // Ends are lifted onto the piece's plane, which in GetLayerSegments is the
                    // offset bar layer.
                    var pointS = new Point3d[] { item.Item1.LiftToPlane(poin1.Item1), item.Item1.LiftToPlane(poin2.Item1) };
                    pointAr.Add(pointS);
                }
                // Pieces the line misses are left out, so an empty result means the line hits
                // nothing.
                if (pointAr.Count == 0)
                { continue; }
                dataPoint.Add(new Tuple<RooArea3D, List<Point3d[]>>(item.Item1, pointAr));
            }
            return dataPoint;
        }

        /// <summary>
        /// Grows a running bound array in place, laid out as minX, maxX, minY, maxY, minZ, maxZ. X
        /// and Y come from the outline bound and Z from the world vertices of every piece, so
        /// Areas3D must be non-null.
        /// </summary>
        internal void ExtendBounds(double[] bounds)
        {
            var bound = Outline.Bound;
            if (bound.X1 < bounds[0])
                bounds[0] = bound.X1;
            if (bound.X2 > bounds[1])
                bounds[1] = bound.X2;
            if (bound.Y1 < bounds[2])
                bounds[2] = bound.Y1;
            if (bound.Y2 > bounds[3])
                bounds[3] = bound.Y2;

            foreach (var item in Areas3D)
            {
                var ps = item.GetWorldVertices();
                foreach (var p in ps)
                {
                    if (p.Z < bounds[4]) bounds[4] = p.Z;
                    if (p.Z > bounds[5]) bounds[5] = p.Z;
                }
            }
            
        }

        /// <summary>
        /// Reads up to two specs from RooBuJinData.BanMianJin, with Extract consuming text through
        /// ref. The first sets X and the second Y; a single spec is used for both, and if none
        /// parses, both keep their current values.
        /// </summary>
        internal void ParseMianJin()
        {
            var s = RooBuJinData.BanMianJin;
            var re = JointBond.Extract(ref s);
            if (re != null)
            {
                MianJinXSpec = (JointBond)re;
                re = JointBond.Extract(ref s);
                if (re != null)
                    MianJinYSpec = (JointBond)re;
                else MianJinYSpec = MianJinXSpec;
            }
        }

        /// <summary>
        /// Same rule for the bottom specs, read from RooBuJinData.SlabBottomCover.
        /// </summary>
        internal void ParseDiJin()
        {
            var s = RooBuJinData.SlabBottomCover;
            var re = JointBond.Extract(ref s);
            if (re != null)
            {
                DiJinXSpec = (JointBond)re;
                re = JointBond.Extract(ref s);
                if (re != null)
                    DiJinYSpec = (JointBond)re;
                else DiJinYSpec = DiJinXSpec;
            }
        }

/// <summary>
/// 按屋面区域切分板区域
/// </summary>
/// <param name="rooFings"></param>
        internal void ClipAreas(List<UtilityRooFing> rooFings)
        {
            Areas3D = null;
            // Without roofing surfaces, the whole outline becomes one piece lifted with To3d.
            var areasB = rooFings.Select(F => F.KongJianMian).ToList();
            if (areasB.Count == 0)
            {
                Areas3D = new RooArea3D[] { new RooArea3D(Outline.Select(F => F.To3d()).ToList()) };
                return;
            }
            // polys holds the part of the outline not yet claimed. Each surface takes its overlap
            // with that remainder and then removes it, so where surfaces overlap, the one earlier
            // in the list wins. The intersection must be taken before the subtraction.
            var areas = Outline.ToList();
            var polys = new PolygonList();
            polys.Add(new Polygon(areas));
            var tempData = new List<Tuple<PolygonList, RooArea3D>>();
            foreach (var item in areasB)
            {
                var onPoly = item.GetBoundary();
                var poly2 = polys & onPoly;
                if(poly2 != null)
                {
                    tempData.Add(new Tuple<PolygonList, RooArea3D>(poly2, item));
                }
                polys -= onPoly;
                // The loop stops once nothing of the outline is left.
                if (polys == null)
                    break;
            }
            //说明这里面没有对应的屋面板区域
            if(tempData.Count == 0)
            {
                Areas3D = new RooArea3D[] { new RooArea3D(areas.Select(F => F.To3d()).ToList()) };
                return;
            }
            // Each claimed piece's vertices are lifted onto its surface's plane.
            var okPoints = new List<Point3d[]>();
            tempData.ForEach(F =>
            {
                var area = F.Item2;
                foreach (var item in F.Item1)
                {
                    var points = new Point3d[item.Count];
                    for (int i = 0; i < item.Count; i++)
                        points[i] = area.LiftToPlane(item[i]);
                    okPoints.Add(points);
                }
            });
            // Unclaimed leftovers borrow heights. Each vertex takes the Z of the first lifted
            // point within 2 in plan, and unmatched vertices get the lowest matched Z. If no
            // vertex matches, the minimum is double.MaxValue itself and the piece keeps that Z.
            if(polys != null)
            {
                foreach (var item in polys)
                {
                    var points = new Point3d[item.Count];
                    for (int i = 0; i < item.Count; i++)
                    {
                        var fpoints = new List<Point3d>();
                        okPoints.ForEach(F => fpoints.AddRange(F.Where(K => GeometryHelpers.IsNear2d(K.To2d(), item[i], 2))));
                        points[i] = GeometryHelpers.ToPoint3d(item[i], fpoints.Count > 0 ? fpoints[0].Z : double.MaxValue);
                    }
                    if (points.Count(F => F.Z == double.MaxValue) > 0)
                    {
                        var value = points.Min(F => F.Z);
                        for (int i = 0; i < item.Count; i++)
                        {
                            if (points[i].Z != double.MaxValue)
                                continue;
                            var po = points[i];
                            po.Z = value;
                            points[i] = po;
                        }
                    }
                    okPoints.Add(points);
                }
            }
            var alldata = new List<RooArea3D>();
            // A piece whose normal has a negative Z has its vertex order reversed before it is
            // rebuilt, so the stored piece faces up.
            okPoints.ForEach(F => {
                var area = new RooArea3D(F);
                if(area.normal.Z < 0)
                {
                    var ff = F.ToList();
                    ff.Reverse();
                    area = new RooArea3D(ff);
                }
                alldata.Add(area);
                });
            Areas3D = alldata.ToArray();
        }

        /// <summary>
        /// Handles a typed new spacing for one strip; data is an int array holding the group index
        /// and the strip index. A group outside 0..3, or a null layout, returns false with no
        /// change. The first integer in txt, made positive, becomes the strip's BaseOffset, and the
        /// previous value is passed on as the start shift. The ushort cast keeps only the low 16
        /// bits of larger values.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            int[] pos = (int[])data;
            PlateRebarLayout buJinDataS=null;
            switch (pos[0])
            {
                case 0:
                    buJinDataS = MianXBar ;break;
                case 1:
                    buJinDataS = MianYBar; break;
                case 2:
                    buJinDataS = DiXBar ;break;
                case 3:
                    buJinDataS = DiYBar; break;
            }
            if (buJinDataS == null) return false;
            int mnv= buJinDataS.Strips[pos[1]].BaseOffset;
            buJinDataS.Strips[pos[1]].BaseOffset = (ushort)Math.Abs(GeometryHelpers.ParseFirstInt(txt));
            LayoutBarGroup(buJinDataS, pos,mnv);
            return true;
        }

        /// <summary>
        /// 变换函数
        /// </summary>
        /// <param name="m"></param>
        public override void Transform(Matrax3d m)
        {
            // Transforms the outline point by point into a new polygon, and each existing layout
            // and piece in place; null layouts and a null Areas3D are skipped.
            this.Outline = new Polygon(this.Outline.Select(F => F.Transform(m)).ToList());
            if(MianXBar!=null)
            MianXBar.Transform3(m);
            if (MianYBar != null)
            MianYBar.Transform3(m);
            if (DiXBar != null)
            DiXBar.Transform3(m);
            if (DiYBar != null)
            DiYBar.Transform3(m);
            if (Areas3D!=null)
            {
                foreach (var item in Areas3D)
                    item.Transform(m);
            }
        }

        /// <summary>
        /// 区域屋面板数据读取
        /// </summary>
        /// <param name="f"></param>
        public override void ReadFiele(SnowFile f)
        {
            // Reads fields in exactly the order WriteFiele writes them; the leading byte is read
            // and ignored.
            base.ReadFiele(f);
            f.ReadByte();
            BianHao = f.ReadText(VerClass.TextEncoding);
            MianJinXSpec = f.ReadObject<JointBond>();
            MianJinYSpec = f.ReadObject<JointBond>();
            DiJinXSpec = f.ReadObject<JointBond>();
            DiJinYSpec = f.ReadObject<JointBond>(); 
            barFlags = f.ReadByte();
            // Each layout is preceded by a flag that is true when it was null; only a false flag
            // is followed by layout data.
            if (!f.ReadBool())
            {
                MianXBar = new PlateRebarLayout();
                MianXBar.Load(f);
            }
            if (!f.ReadBool())
            {
                MianYBar = new PlateRebarLayout();
                MianYBar.Load(f);
            }
            if (!f.ReadBool())
            {
                DiXBar = new PlateRebarLayout();
                DiXBar.Load(f);
            }
            if (!f.ReadBool())
            {
                DiYBar = new PlateRebarLayout();
                DiYBar.Load(f);
            }
            // The outline and piece count follow; Areas3D is replaced on every read, with an empty
            // array for a count of 0.
            Outline = new Polygon(f.ReadPoint2dArray());
            var len = f.ReadUInt32();
            Areas3D = new RooArea3D[(int)len];
            for (int j = 0; j < len; j++)
            {
                Areas3D[j] = new RooArea3D();
                Areas3D[j].Load(f);
            }
        }
        /// <summary>
        /// 区域屋面板数据存储
        /// </summary>
        /// <param name="f"></param>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // A 0 byte is written before the panel number and skipped by ReadFiele.
            f.WriteByte(0);
            f.WriteText(BianHao,VerClass.TextEncoding);
            f.WriteObject<JointBond>(MianJinXSpec);
            f.WriteObject<JointBond>(MianJinYSpec);
            f.WriteObject<JointBond>(DiJinXSpec);
            f.WriteObject<JointBond>(DiJinYSpec); 
            f.WriteByte(barFlags);
            // Writes true for a missing layout, matching the reader's test, and writes the layout
            // data only otherwise.
            f.WriteBool(MianXBar == null);
            if (MianXBar != null)
                MianXBar.Save(f);
            f.WriteBool(MianYBar == null);
            if (MianYBar != null)
                MianYBar.Save(f);
            f.WriteBool(DiXBar == null);
            if (DiXBar != null)
                DiXBar.Save(f);
            f.WriteBool(DiYBar == null);
            if (DiYBar != null)
                DiYBar.Save(f);
            f.WritePoint2dArray(Outline);
            uint len = (byte)(Areas3D == null ? 0 : Areas3D.Length);
            f.WriteUInt32(len);
            // Nothing follows a zero count, so a null Areas3D is saved the same way as an empty
            // one.
            if (len == 0) return;
            foreach (var item in Areas3D)
                item.Save(f);
        }

        /// <summary>
        /// 双击编辑功能
        /// </summary>
        /// <param name="e"></param>
        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            // Reuses the shared plate form unless it is missing or disposed, shows it through the
            // command call, and loads Copy() of this entity rather than the entity itself; false
            // is returned to the caller.
            if (RoofPlanning.Commands.PlateCommands.PlateForm == null || RoofPlanning.Commands.PlateCommands.PlateForm.IsDisposed)
                RoofPlanning.Commands.PlateCommands.PlateForm = new RooPlateForm();
            SnowAttribute.Command.Invoke("cec",
                 RoofPlanning.Commands.PlateCommands.PlateForm);
            RoofPlanning.Commands.PlateCommands.PlateForm.LoadPlates(new Entity[] { Copy() },false);
            return false;
        }
    }
}
