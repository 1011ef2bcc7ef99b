/*
 * Holds one group of parallel roof-slab rebar runs as a drawable, editable and saveable entity.
 * The runs live in Lines as 3D geometry, while axisPoints is a 2D axis taken from the middle run.
 * drawPoints caches the axis polyline extended by the start and end hooks, and it is reset to null
 * whenever hooks, axis or geometry change, so Draw rebuilds it. Draw tags its label texts with
 * edit ids 0 to 5, and ReceiveInput sends edited text back through the matching property setters
 * under the same ids. Static and instance helpers merge, split and number groups, and the save and
 * load methods share one fixed field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Snow;
using Grand;
using System.ComponentModel;
using System.IO;
using BeamSettings;
using RebarSchedule;
using RoofSlabGripPanels;
using TextAlignment = Snowf.TextAlign;

namespace UtilityBeam
{
    /// <summary>
    /// 屋面板钢筋
    /// </summary>
    public class RooPlateGangJin : Snow.Entity, IFileObject
    {
        /// <summary>
        /// Runs of this group; most members read Lines[0] and so expect at least one run. TryMerge
        /// sets the absorbed group's Lines to null.
        /// </summary>
        public GangJinLineModel[] Lines;
        /// <summary>
        /// Zero means the bar count is Lines.Length; any other value replaces that count in
        /// SpecSummary.
        /// </summary>
        uint quantityOverride;

        /// <summary>
        /// Spec shown and edited through SpecSummary; TryMerge refuses to join groups whose
        /// rebarSpec differs.
        /// </summary>
        internal JB_ZJ rebarSpec;

        /// <summary>
        /// A hook whose WgLen is 0 counts as no hook in the getters, Draw and WriteData; mNormal
        /// carries the hook direction and is moved by Transform.
        /// </summary>
        internal TelosModel startHook;

        internal TelosModel endHook;

        /// <summary>
        /// Values 4 to 8 are accepted by SetLayoutIndex and fold back by 4 in GetLayoutIndex. Any
        /// value above 3 also makes Draw show "X" instead of Remark until ArrangeGroups folds it.
        /// </summary>
        internal byte layoutFlags;
        /// <summary>
        /// Example: 5 gives 1 and 6 gives 2, while 0 to 3 are returned unchanged.
        /// </summary>
        internal byte GetLayoutIndex()
        {
            if (layoutFlags > 3) return (byte)(layoutFlags - 4);
            else return layoutFlags;
        }
        /// <summary>
        /// Values above 8 are ignored, so the flag stays within 0 to 8.
        /// </summary>
        internal void SetLayoutIndex(byte value)
        {
            if (value > 8 || value < 0) return;
            layoutFlags = value;
        }
        bool drawLine = false;

        #region 属性

        /// <summary>
        /// 编号
        /// </summary>
        [Category("屋面板钢筋")]
        [DisplayName("板编号")]
        public string BianHao { set; get; }

        /// <summary>
        /// 组号
        /// </summary>
        [DisplayName("编号-组号")]
        [Category("屋面板钢筋")]
        public int GroupNumber { get; set; }

        /// <summary>
        /// The getter combines the count with rebarSpec. The setter takes the count as an override
        /// only when it differs from the run count.
        /// </summary>
        [Category("屋面板钢筋")]
        [DisplayName("数量规格")]
        public SL_JB_ZJ SpecSummary
        {
            set
            {
                // JB is copied only when it differs.
                if (value.JB != rebarSpec.JB)
                    rebarSpec.JB = value.JB;
                // A zero ZJ is ignored, so the previous ZJ is kept.
                if(value.ZJ != 0)
                    rebarSpec.ZJ = value.ZJ;
                // Example: with 5 runs, setting SL 8 stores an override of 8, which the getter
                // returns. Setting SL 5 clears the override back to 0.
                if (value.SL != Lines.Length)
                    quantityOverride = (uint)value.SL;
                else
                    quantityOverride = 0;
            }
            get
            {
                int sl = Lines.Length;
                if (quantityOverride != 0) sl = (int)quantityOverride;
                return new SL_JB_ZJ(sl, rebarSpec.JB, rebarSpec.ZJ);
            }
        }

        [DisplayName("长度")]
        [Category("屋面板钢筋")]
        public SLongLength Length
        {
            // Spreads the given range linearly over the runs. Example: 3 runs with Min 1000 and
            // Max 1400 give a step of 400/2 = 200, so the runs extend to 1000, 1200 and 1400.
            set
            {
                var olValue = Length;
                // An unchanged value leaves the runs untouched.
                if (olValue == value) return;
                int st = value.Min;
                int end = value.Max;
                // With fewer than two runs the step is 0, which also avoids dividing by zero.
                int sp = Lines.Length < 2 ? 0 : (end - st) / (Lines.Length - 1);
                // A single value gives every run the same length value[0].
                if (value.IsOne)
                {
                    st = value[0];
                    sp = 0;
                }
                for (int i = 0; i < Lines.Length; i++)
                {
                    Lines[i].Extend(st);
                    st += sp;
                }
            }
            // Reports the first and last run lengths. A difference under 5 is treated as one
            // uniform length with a 0 end.
            get
            {
                int st = Lines[0].Length;
                int end = Lines.Last().Length;
                // Example: 3000 and 3003 give SLongLength(3003, 0).
                if (Math.Abs(st - end) < 5)
                {
                    st = Math.Max(st, end);
                    end = 0;
                }
                return new SLongLength(st, end);
            }
        }

        [DisplayName("开始端部")]
        [Category("屋面板钢筋")]
        public string startModel
        {
            // Accepts the text that the getter or a hook editor produces. The two fixed texts
            // clear the hook.
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                if (value == "无端部" || value == "端部-正坡起始方向为“无角度模式”-长度:0")
                {
                    startHook = new TelosModel();
                    drawPoints = null;
                }
                else
                {
                    // An unparsable string returns null and leaves the hook unchanged.
                    TelosModel model = TelosModel.Create(value, Lines[0].mNormal.R());
                    if (model == null) return;
                    // A parsed model with a zero normal carries only a length. The existing
                    // direction is kept, or a downward (0,0,-1) hook is created when there was
                    // none, and then only WgLen is replaced.
                    if (model.mNormal == Vector3d.ZERO)
                    {
                        if (startHook.WgLen==0)
                        {
                            startHook = new TelosModel() { WgLen =0,mNormal = new Vector3d(0, 0, -1) };
                        }
                        startHook.WgLen = model.WgLen;
                       
                    }
                    else
                        startHook = model;
                    // Clearing the cache makes the next Draw rebuild the polyline with the new
                    // hook.
                    drawPoints = null;
                }
            }
            get
            {
                // Otherwise the hook angle against the first run direction is returned in degrees,
                // rounded by RoundToTenth, followed by the length.
                if (startHook.WgLen == 0)
                {
                    return "无端部";
                }
                else
                {
                    var vec = Lines[0].mNormal;
                    return GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(startHook.Angle(vec.R()))).ToString() + "-等左端部角度-长度:" + startHook.WgLen.ToString();
                }
            }
        }

        [DisplayName("结束端部")]
        [Category("屋面板钢筋")]
        public string endModel
        {
            // Mirrors startModel for the end hook, but it parses and measures against
            // Lines[0].mNormal as is rather than through R(). It also tolerates a null endHook.
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                if (value == "无端部" || value == "端部-正坡结束方向为“无角度模式”-长度:0")
                {
                    endHook = new TelosModel();
                    drawPoints = null;
                }
                else
                {
                    TelosModel model = TelosModel.Create(value, Lines[0].mNormal);
                    if (model == null) return;
                    if (model.mNormal == Vector3d.ZERO)
                    {
                        if (endHook == null || endHook.WgLen == 0)
                        {
                            endHook = new TelosModel() { WgLen = 0, mNormal = new Vector3d(0, 0, -1) };
                        }

                        endHook.WgLen = model.WgLen;
                    }
                    else
                        endHook = model;
                    drawPoints = null;
                }
            }
            get
            {
                if (endHook.WgLen == 0)
                {
                    return "无端部";
                }
                else
                {
                    var vec = Lines[0].mNormal;
                    return GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(endHook.Angle(vec))).ToString() + "-等右端部角度-长度:" + endHook.WgLen.ToString();
                }
            }
        }

        /// <summary>
        /// When true, Draw also draws every run with its hooks.
        /// </summary>
        [DisplayName("绘制钢筋线")]
        [Category("屋面板钢筋")]
        public bool DrawLine { 
            get => drawLine;
            set => drawLine = value;
        }

        [Category("屋面板钢筋")]
        [DisplayName("钢筋方向")]
        public string FangXiang
        {
            // An even layout index means the length direction and an odd one the width direction.
            get => GetLayoutIndex() % 2 == 0 ? "长度方向" : "宽度方向";
        }

        internal string Remark
        {
            get
            {
                // Indexes 0 and 1 read as the end region and higher indexes as the middle region,
                // and parity then adds long or short. Example: index 3 gives "中部短向".
                string re = GetLayoutIndex() < 2 ?"端部": "中部";
                re += GetLayoutIndex() % 2 == 0 ? "长向" : "短向";
                return re;
            }
        }
        #endregion

        /// <summary>
        /// Starts with no runs and no axis, so Draw, grips and panels need RefreshAxis or ReadData
        /// before use, because they index axisPoints.
        /// </summary>
        public RooPlateGangJin()
        {
            Lines = new GangJinLineModel[0];
            quantityOverride = 0;
            startHook = new TelosModel()
            {
                mNormal = Vector3d.ZERO,
                WgLen = 0
            };
            endHook = new TelosModel()
            {
                mNormal = Vector3d.ZERO,
                WgLen = 0
            };
            layoutFlags = 0;
            drawLine = false;
            axisPoints = null;
            drawPoints = null;
        }
        /// <summary>
        /// Two-point 2D axis holding the middle run's endpoints. Grips and Transform move it
        /// without touching Lines.
        /// </summary>
        internal List<Point2d> axisPoints = null;
        /// <summary>
        /// Cached output of BuildDrawPoints; null means stale.
        /// </summary>
        List<Point2d> drawPoints = null;


        #region 绘图

        public override void Draw(Snow.Geometry g)
        {
            // Rebuilds the cached polyline only when it is stale.
            if (drawPoints == null) drawPoints = BuildDrawPoints();
            g.SetColor(Color);
            g.StartName("Line");
            g.DrawPolyline(drawPoints,30 , false);
            g.EndName();
            if (DrawLine)
            {
                int i = 0;
                foreach (var item in Lines)
                {
                    List<Point3d> line = new List<Point3d>() { item.StartPoint,item.EndPoint };
                    // Hook ends are drawn only for hooks with a positive length, offset from each
                    // run end by MoveVec.
                    if (startHook.WgLen > 0) line.Insert(0, item.StartPoint + startHook.MoveVec);
                    if (endHook.WgLen > 0) line.Add(item.EndPoint + endHook.MoveVec);
                    g.StartName("Line" + i.ToString());
                    g.DrawPolyline(line.Select(F => F.To2d()).ToList(),1, false);
                    g.EndName();
                    i++;
                }
            }

            // Labels are anchored at the axis midpoint. sp is a 20-unit perpendicular offset:
            // length and spec sit on one side, and number and group sit on the other.
            Point2d mid1 = axisPoints[0];
            mid1 = mid1.Mid(axisPoints[1]);

            var pos = mid1.To3d();

            var v = (axisPoints[1] - axisPoints[0]).Normal();
            double angle = v.Angle();

            var sp = (v.Rotate90() * 20).To3d();
            // The EditText ids match the cases in ReceiveInput, so editing a label routes to the
            // right property.
            g.EditText(0);
            // The "总长:" prefix written here is stripped again by ReceiveInput.
            g.DrawString("总长:" + Length.ToString() + "   ", pos - sp, 150,angle, 0.7);
            g.EditText(3);
            g.DrawString(SpecSummary.RepString, pos - sp, 150, angle, 0.7, TextAlignment.MiddleRight);

            // The hook length is drawn along the first polyline segment. This relies on
            // BuildDrawPoints putting the start hook point at index 0.
            if (startHook.WgLen != 0)
            {
                g.EditText(4);
                g.DrawLineString(startHook.WgLen.ToString(), drawPoints[0], drawPoints[1], 100,30);

            }
            // Likewise, the end hook length uses the last segment.
            if (endHook.WgLen != 0)
            {
                g.EditText(5);
                g.DrawLineString(endHook.WgLen.ToString(), drawPoints[drawPoints.Count - 2], drawPoints.Last(), 100,30);
            }

            string text = BianHao;
            // An unnumbered group shows a placeholder in dark gray.
            if (string.IsNullOrEmpty(text))
            {
                text = "未编号";
                g.SetColor(VerClass.DarkGrayLine);
            }
            else
            {
                g.SetColor(Color);
            }
            string extext = "  编号-第" + (layoutFlags > 3 ? "X" : Remark);
            // hg is 0.55 of the suffix text width. The number ends hg before the anchor,
            // right-aligned, and the group number is centred hg after it.
            double hg = Geometry.GetStringWidth(extext, 150) * 0.55;
            g.DrawString(extext, pos + sp, 150, angle, 0.7, TextAlignment.BottomLeft);
            v *= hg;
            g.EditText(1);
            g.DrawString(text, pos + sp - v.To3d(), 150, angle, 0.7, TextAlignment.BottomRight);
            g.EditText(2);
            g.DrawString(GroupNumber.ToString(), pos + sp + v.To3d(), 150, angle, 0.7, TextAlignment.BottomCenter);
        }

        /// <summary>
        /// data is the edit id given to EditText in Draw. The method returns true when an id is
        /// handled and false for unknown ids.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            txt = txt.Replace("总长:", "");
            switch ((int)data)
            {
                case 0: // 长度
                    {
                        // Fails when no length can be parsed or the value is unchanged, so no edit
                        // is reported.
                        var nums = SLongLength.Extract(ref txt);
                        if (nums == null) return false;
                        if (Length == nums.Value) return false;
                        Length = nums.Value;
                    }
                    return true;
                case 3: // 数量
                    {
                        // The text passes through JB.Replace before the count and spec are parsed.
                        txt = JB.Replace(txt);
                        var value = SL_JB_ZJ.Extract(ref txt);
                        if (value == null) return false;
                        SpecSummary = value.Value;
                        return true;
                    }
                case 1: // 编号
                    {
                        BianHao = txt;
                    }
                    return true;
                case 2: // 组号
                    {
                        int value = 0;
                        // Non-numeric input leaves GroupNumber unchanged but still reports the
                        // edit as handled.
                        if (int.TryParse(txt,out value))
                            GroupNumber = value;
                    }
                    return true;
                case 4: // 开始端部
                    {
                        // The setter ignores empty or unparsable text.
                        startModel = txt;
                    }
                    return true;
                case 5: // 结束端部
                    {
                        endModel = txt;
                    }
                    return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Offers one move grip, 50 units along the axis from its midpoint.
        /// </summary>
        public override void GetGripPoints(List<Snow.Grip> grips)
        {
            Point2d mid1 = axisPoints[0];
            mid1 = mid1.Mid(axisPoints[1]);

            var pos = mid1.To3d();

            var v = (axisPoints[1] - axisPoints[0]).Normal();

            grips.Add(new RooMoveGrip(pos + v.To3d() * 50));
        }

        /// <summary>
        /// Moving the grip shifts only the label axis; the runs stay where they are.
        /// </summary>
        public override void MoveGripPoints(Snow.Grip g, Vector3d offset)
        {
            if (g is RooMoveGrip)
            {
                drawPoints = null;
                for (int i = 0; i < axisPoints.Count; i++)
                {
                    axisPoints[i] += offset.To2d();
                }
            }
        }

        public override void GetGripPanels(List<GripPanel> panels)
        {
            // The panel is placed 30 units back along the axis from its midpoint.
            panels.Add(new RoofSlabGripPanel(axisPoints[0].Mid(axisPoints[1]) - (axisPoints[1] - axisPoints[0]).Normal() * 30, this));
        }

        /// <summary>
        /// Transforms runs, hook directions and axis together, then marks the cache stale. Lines
        /// may be null on a group absorbed by TryMerge.
        /// </summary>
        public override void Transform(Matrax3d m)
        {
             if(Lines != null)
            {
                foreach (var item in Lines)
                    item.TransformBy(m);
            }
            startHook.mNormal = startHook.mNormal.Transform(m);
            endHook.mNormal = endHook.mNormal.Transform(m);
            if (axisPoints == null) return;
            for (int i = 0; i < axisPoints.Count; i++)
            {
                axisPoints[i] = axisPoints[i].Transform(m);
            }
            drawPoints = null;
        }

        #region 保存读取

        public override void ReadFiele(SnowFile f)
        {
            // The base data is read first; the order must match WriteFiele.
            base.ReadFiele(f);

            Read(f);
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f); 

            Write(f);
        }

        public static void OutBook(Editor t, BookOutput book, List<object> es)
        {
            // Only RooPlateGangJin entries are used. Each is copied before being added, so the
            // schedule builder works on copies.
            var datas = es.Where(F => F is RooPlateGangJin).Select(F => (RooPlateGangJin)F).ToList();

            ScheduleBuilder mg = new ScheduleBuilder();
            foreach (var item in datas)
                mg.Add((RooPlateGangJin)item.Copy());
            mg.WriteAll(book);
        }

        #endregion

        #region 工具函数  

        /// <summary>
        /// Builds the axis polyline with a hook point added at each end. Hooks are set by the
        /// constructor and ReadData, so both ends normally gain a point, and a zero-length hook
        /// adds a point equal to the axis end. That keeps the hook segments at the first and last
        /// index for Draw.
        /// </summary>
        internal List<Point2d> BuildDrawPoints()
        {
            Vector3d dirNormal = Lines[0].mNormal;
            // MaxValue marks an angle with no hook.
            double[] angles = new double[] { double.MaxValue, double.MaxValue };
            if (startHook != null) angles[0] = startHook.Angle(dirNormal.R());
            if (endHook != null) angles[1] = endHook.Angle(dirNormal);
            
         
            List<Point2d> pts = axisPoints.ToList();

            if (angles[0] != double.MaxValue)
            {
                // The start hook points at minus the angle. If its tip lands ahead of the axis
                // start along the run direction, the angle is switched to π minus the angle, which
                // reverses the 2D direction so the tip falls behind the start.
                var vNormal0 = new Vector2d(Math.Cos(-angles[0]), Math.Sin(-angles[0])).Normal();
                var st = pts[0] + vNormal0 * startHook.WgLen;
                if ((dirNormal.To2d() * (st - axisPoints[0])) > 0)
                {
                    vNormal0 = new Vector2d(Math.Cos(Math.PI - angles[0]), Math.Sin(Math.PI - angles[0])).Normal();
                    st = pts[0] + vNormal0 * startHook.WgLen;
                }    
                pts.Insert(0, st);
            }
            if (angles[1] != double.MaxValue)
            {
                // The end hook tip is projected onto the axis direction from the axis start. A
                // projection shorter than the axis means the tip does not reach past the end, so
                // the direction is flipped.
                var vNormal1 = new Vector2d(Math.Cos( angles[1]), Math.Sin( angles[1])).Normal();
                var st = pts.Last() + vNormal1 * endHook.WgLen;
                var vNormal2 = axisPoints[1] - axisPoints[0];
                double len = vNormal2.Length();
                double wgh = (st - axisPoints[0]) * vNormal2.Normal();
                if (wgh < len)
                {
                    // Above 90° the x part is mirrored through π minus the angle; otherwise adding
                    // π reverses the whole vector.
                    if (StaticDebugClass.ToDegrees(angles[1]) > 90)
                        vNormal1 = new Vector2d(Math.Cos(Math.PI - angles[1]), Math.Sin(Math.PI - angles[1])).Normal();
                    else
                        vNormal1 = new Vector2d(Math.Cos(angles[1] + Math.PI), Math.Sin(angles[1] + Math.PI)).Normal();
                }
                pts.Add(pts.Last() + vNormal1 * endHook.WgLen);
            }
            return pts;
        }
        
        /// <summary>
        /// Builds a flattened profile of the first run with its hooks and writes the two hook
        /// angles into the caller's array.
        /// </summary>
        internal List<Point2d> BuildProfilePoints(double[] angles)
        {
            Vector3d dirNormal = Lines[0].mNormal;
            angles[0] = startHook.Angle(dirNormal.R());
            angles[1] = endHook.Angle(dirNormal);
            List<Point3d> pts = Lines[0].GetOffsetPoints(startHook, endHook);
            // With only two points, a point 100 above the start is added so that three points
            // define a plane.
            bool sdls = pts.Count == 2;

            if (sdls)
            {
                pts.Add(pts[0] + Vector3d.ZAxis * 100);
            }
            // When a start hook exists, the main run starts at index 1 instead of 0.
            int offset = startHook.WgLen == 0 ? 0 : 1;

            if (GetLayoutIndex() % 2==0)
            {
                // Even layout index: the area contour gets the origin put first, and in the
                // two-point case the entry at index 2 is dropped. The points are then rotated so
                // the main run lies along +X.
                RooArea3D area3D = new RooArea3D(pts);
                var ptss = area3D._contour;
                ptss.Insert(0, new Point2d());
                if (sdls) ptss.RemoveAt(2);
                Vector2d vNo = (ptss[offset + 1] - ptss[offset]).Normal();
                var matr = Matrax3d.CreateRotateZ(-vNo.Angle());
                for (int i = 0; i < ptss.Count; i++)
                {
                    ptss[i] = ptss[i].Transform(matr);
                }
                // When both hooks exist and both hook ends lie above their neighbours, the profile
                // is turned about X to flip it vertically.
                if (offset == 1 
                    && ptss[0].Y > ptss[1].Y
                    && endHook != null
                    && endHook.WgLen !=0 
                    && ptss.Last().Y > ptss[ptss.Count - 2].Y)
                {
                    matr = Matrax3d.CreateRotateX(Math.PI);
                    for (int i = 0; i < ptss.Count; i++)
                    {
                        ptss[i] = ptss[i].Transform(matr);
                    }
                }
                return ptss;
            }
            else
            {
                var v1 = pts[0];
                var v0 = pts[1];
                var v2 = pts[2];
                var v0v1 = (v1 - v0).Normal();
                var v0v2 = (v2 - v0).Normal();
                // The helper point was needed only to define the plane and is removed here.
                if (sdls)
                    pts.RemoveAt(2);
                // The plane normal is rotated onto the X axis. The rotation is skipped only when
                // the angle is within about 1e-7 of π.
                var vNormal = (v0v1 % v0v2).Normal();
                var vRv = (vNormal % Vector3d.XAxis);
                var vNormalAngle = Math.Acos(vNormal * Vector3d.XAxis);
                if (vNormalAngle < 3.1415926 || vNormalAngle > 3.1415927)
                {
                    var rmax = Matrax3d.CreateRotate(vRv, vNormalAngle);
                    for (int i = 0; i < pts.Count; i++)
                    {
                        pts[i] = pts[i].Transform(rmax);
                    }
                }
                // These two half-turns about Z and Y make the main run increase in Y and Z before
                // projecting to the YZ plane.
                if (pts[offset].Y > pts[offset + 1].Y)
                {
                    var rmax = Matrax3d.CreateRotate(Vector3d.ZAxis, Math.PI);
                    for (int i = 0; i < pts.Count; i++)
                    {
                        pts[i] = pts[i].Transform(rmax);
                    }
                }

                if (pts[offset].Z > pts[offset + 1].Z)
                {
                    var rz = Vector3d.YAxis;
                    var rmax = Matrax3d.CreateRotate(rz, Math.PI);
                    for (int i = 0; i < pts.Count; i++)
                    {
                        pts[i] = pts[i].Transform(rmax);
                    }
                }

                return pts.Select(F=> GeometryHelpers.ProjectToYZ(F)).ToList();
            }
        }

        /// <summary>
        /// Spacing is the perpendicular distance between the first two runs' start points, rounded
        /// by RoundToTenth. It returns -1 for fewer than two runs.
        /// </summary>
        internal int GetSpacing()
        {
            if (Lines == null || Lines.Length < 2) return -1;

            var oldline = Lines[0];
            var newline = Lines[1];
            Vector2d vRoate = oldline.vRoate90;
            return GeometryHelpers.RoundToTenth(Math.Abs((newline.StartPoint - oldline.StartPoint).To2d() * vRoate));
        }

        internal bool IsParallelTo(RooPlateGangJin line)
        {
            var oldline = Lines[0];
            var newline = line.Lines[0];
            var v1 = oldline.vNormal;
            var v2 = newline.vNormal;
            // A dot-product threshold of 0.9997 allows about 1.4° of deviation; opposite
            // directions also count as parallel.
            return Math.Abs(v1 * v2) >= 0.9997;
        }

        /// <summary>
        /// Joins another group's runs onto this one when spec, direction, hooks, overlap and length
        /// pattern agree. On success the other group is left with null Lines.
        /// </summary>
        internal bool TryMerge(RooPlateGangJin line)
        {
            if(rebarSpec != line.rebarSpec)return false;
            var oldline = Lines.Last();
            var newline = line.Lines[0];
            var v1 = oldline.vNormal;
            var v2 = newline.vNormal;
            if (Math.Abs(v1 * v2) < 0.9997) return false;
            else
            {
                if (startHook != null && line.startHook == null) return false;
                else if (startHook == null && line.startHook != null) return false;
                else if (startHook != null && line.startHook != null && !startHook.Same(line.startHook)) return false;

                if (endHook != null && line.endHook == null) return false;
                else if (endHook == null && line.endHook != null) return false;
                else if (endHook != null && line.endHook != null && !endHook.Same(line.endHook)) return false;

                double basel = oldline.Length;
                // Both ends of the other group's first run are projected onto this group's
                // last-run direction. Example: base 3000 and ends at 200 and 3200 give an overlap
                // of 3000 - 200 = 2800, which passes both the 5-unit and the 10% (300) checks.
                var minG = (newline.StartPoint - oldline.StartPoint).To2d() * v1;
                var maxG = (newline.EndPoint - oldline.StartPoint).To2d() * v1;
                var leftminvalue = Math.Min(basel, maxG);
                var rightmaxvalue = Math.Max(0, minG);
                if (rightmaxvalue >= (leftminvalue - 5)) return false;
                if ((leftminvalue - rightmaxvalue) < (Math.Min(basel, newline.Length) * 0.1)) return false;
                {
                    SLongLength len0 = Length;
                    SLongLength len1 = line.Length;

                    // p1 and p2 flag groups whose lengths vary, meaning first and last differ by
                    // more than 5. Example: (3000, 0) gives false and (3000, 3400) gives true.
                    bool p1 = Math.Abs(len0[0] - len0[1]) > 5 && len0[1] > 0;
                    bool p2 = Math.Abs(len1[0] - len1[1]) > 5 && len1[1] > 0;

                    if (p1 == p2 && !p1)
                    {
                        // Two uniform groups must have lengths within 5 of each other.
                        if (Math.Abs(len0[0] - len1[0]) > 5) return false;
                    }
                    else
                    {
                        // GetSpacing's -1 for a single run lets the other group's spacing decide.
                        // The gap between the groups must match that spacing within 5.
                        int bz = Math.Max(GetSpacing(), line.GetSpacing());
                        int nz = GeometryHelpers.RoundToTenth(Math.Abs((newline.StartPoint - oldline.EndPoint).To2d() * oldline.vRoate90));

                        if (Math.Abs(bz - nz) > 5) return false;

                        if(p1 != p2)
                        {
                            if (Lines.Length > 1 && line.Lines.Length > 1)
                                return false;
                            if(line.Lines.Length > 1)
                            {
                                // When one group varies, its length step must continue across the
                                // joint. Example: other runs at 1200 and 1400 (step 200) after a
                                // single 1000 run (gap 200) pass.
                                int p1Chajv = line.Lines[1].Length - line.Lines[0].Length;
                                int p2Chajv = line.Lines[0].Length - Lines[0].Length;

                                if (Math.Abs(p1Chajv - p2Chajv) <= 5)
                                {

                                }
                                else return false;
                            }
                            else if(Lines.Length > 1)
                            {
                                int leng = Lines.Length;
                                int p1Chajv = Lines[leng-1].Length - Lines[leng - 2].Length;
                                int p2Chajv = line.Lines[0].Length - Lines[leng - 1].Length;

                                if (Math.Abs(p1Chajv - p2Chajv) <= 5)
                                {

                                }
                                else return false;
                            }
                            else return false;
                        }
                        else
                        {
                            // When both groups vary, their first-to-second steps must agree within
                            // 5.
                            int p1Chajv = Lines[0].Length - Lines[1].Length;
                            int p2Chajv = line.Lines[0].Length - line.Lines[1].Length;

                            if (Math.Abs(p1Chajv - p2Chajv) <= 5)
                            {

                            }
                            else return false;
                        }

                    }

                }

                var v3d = Lines.ToList();
                v3d.AddRange(line.Lines);

                // A group with an override keeps one after merging, equal to the sum of both
                // counts.
                if (quantityOverride + line.quantityOverride != 0)
                    quantityOverride = (uint)(SpecSummary.SL + line.SpecSummary.SL);

                line.Lines = null;
                Lines = v3d.ToArray();
                return true;
            }
        }

        /// <summary>
        /// Only the first and last runs' endpoints are added to the box.
        /// </summary>
        Bound2d GetLineBounds()
        {
            var bounds = Bound2d.Infinity;
            bounds.Add(Lines[0].StartPoint.To2d());
            bounds.Add(Lines[0].EndPoint.To2d());
            if (Lines.Length > 1)
            {
                var line = Lines.Last();
                bounds.Add(line.StartPoint.To2d());
                bounds.Add(line.EndPoint.To2d());
            }
            return bounds;
        }

        /// <summary>
        /// Numbers groups column by column. Each pass takes the groups whose box X1 lies within 5
        /// of the leftmost X1 and sorts them along the perpendicular of the first run. It numbers
        /// them from groupNumber onward and removes them. Example: three groups in the first column
        /// get 1 to 3, and the next column starts at 4.
        /// </summary>
        internal static void ArrangeGroups(List<RooPlateGangJin> data, int groupNumber = 1)
        {
            if (data.Count == 0) return;
            var line1 = data[0];

            Vector2d sortVec = line1.Lines[0].vRoate90;

            var vs = data.Select(F => new Tuple<RooPlateGangJin, Bound2d>(F, F.GetLineBounds())).ToList();

            while(vs.Count > 0)
            {
                // 遍历一次
                var 超级最大 = Bound2d.Infinity;
                // The box spans all groups still unnumbered.
                vs.ForEach(F => 超级最大.Merge(F.Item2));

                Point2d basept = 超级最大.Start;

                // 提取周围的
                var near = vs.Where(F => Math.Abs(F.Item2.X1 - 超级最大.X1) < 5).ToList();
                // 按距离远近排序
                near.Sort((a,b)=> 
                {
                    var zuo = a.Item2.Start;
                    double aqz = (zuo - basept) * sortVec;
                    return aqz.CompareTo((b.Item2.Start - basept) * sortVec);
                });

                foreach (var item in near)
                {
                    item.Item1.GroupNumber = groupNumber;
                    // Numbering also folds layout flags above 3 to their index, which drops the
                    // "X" marker in Draw.
                    if (item.Item1.layoutFlags > 3)
                        item.Item1.SetLayoutIndex(item.Item1.GetLayoutIndex());
                    groupNumber++;
                }
                vs.RemoveAll(F => near.Contains(F));
            }

        }

        /// <summary>
        /// Moves the first a+1 runs into a copy and keeps the rest here. Example: a = 1 with 5 runs
        /// leaves 3 here and 2 in the copy. A single run cannot be split, so null is returned.
        /// </summary>
        internal RooPlateGangJin SplitAt(int a)
        {
            if (Lines.Length == 1) return null;
            var lins = Lines.ToList();
            var ls = new List<GangJinLineModel>();
            while(a>-1)
            {
                ls.Add(lins[0]);
                lins.RemoveAt(0);
                a--;
            }
            Lines = lins.ToArray();

            RooPlateGangJin gj = (RooPlateGangJin)Copy();
            gj.Lines = ls.ToArray();

            // Both parts re-sort their runs and rebuild their axes.
            RefreshAxis(true);
            gj.RefreshAxis(true);
            return gj;
        }

        /// <summary>
        /// Always marks the cache stale; with a true, also re-sorts the runs and rebuilds the axis.
        /// </summary>
        internal void RefreshAxis(bool a=false)
        {
            drawPoints = null;
            if (a)
            {
                if(Lines.Length>2)
                {
                    var pt = Lines[0].StartPoint;
                    var v = Lines[0].vRoate90;

                    // The sort runs by offset perpendicular to the first run, measured from its
                    // start point.
                    Array.Sort(Lines,(x,y)=>
                    {
                        double f = (x.StartPoint - pt).To2d() * v;
                        return f.CompareTo((y.StartPoint - pt).To2d() * v);
                    });
                }
                // Integer division picks the middle run: 5 runs give index 2, and so do 4.
                double index = Lines.Length / 2;
                GangJinLineModel jid = Lines[(int)Math.Floor(index)];
                axisPoints = new List<Point2d>() { jid.StartPoint.To2d(), jid.EndPoint.To2d() };
            }
        }

        /// <summary>
        /// a holds min X, max X, min Y, max Y, min Z and max Z, and is widened in place by every
        /// run's bounds; the caller seeds it.
        /// </summary>
        internal void ExpandBounds(double[] a)
        {
  
            foreach (var item in Lines)
            {
                Bound3d data = item.GetBounds();
                if (data.X1 < a[0]) a[0] = data.X1;
                if (data.X2 > a[1]) a[1] = data.X2;
                if (data.Y1 < a[2]) a[2] = data.Y1;
                if (data.Y2 > a[3]) a[3] = data.Y2;
                if (data.Z1 < a[4]) a[4] = data.Z1;
                if (data.Z2 > a[5]) a[5] = data.Z2;
            }
        }
        #endregion

        #region 读写操作
        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="f"></param>
        public void Read(IReadObject f)
        {
           ReadData((Snow.SnowFile)f);
        }

        /// <summary>
        /// 储存
        /// </summary>
        /// <param name="f"></param>
        public void Write(IWriteObject f)
        {
           WriteData((Snow.SnowFile)f);
        }

        private void WriteData(SnowFile a)
        {
            // The field order here must match ReadData exactly. Each hook is written as an empty
            // flag, followed by the object only when it has a length.
            a.WriteByte((byte)0);
            a.WriteByte(layoutFlags);
            a.WriteUInt32(quantityOverride);
            a.WriteBool(DrawLine);
            a.WriteText(BianHao, VerClass.TextEncoding);
            a.WriteInt32(GroupNumber);
            a.WritePoint2dArray(axisPoints);

            GeometryHelpers.WriteObjectList(a, Lines);

            a.WriteObject(rebarSpec);

            // A zero-length hook is saved as empty and read back as a clone of TelosModel.Empty,
            // so its direction is not kept.
            bool isEmpty = (startHook == null || startHook.WgLen == 0);
            a.WriteBool(isEmpty);
            if (!isEmpty) a.WriteObject(startHook);
            isEmpty = (endHook == null || endHook.WgLen == 0);
            a.WriteBool(isEmpty);
            if (!isEmpty) a.WriteObject(endHook);
        }

        private void ReadData(SnowFile a)
        {
            // The leading byte is read and discarded.
            a.ReadByte();
            layoutFlags = a.ReadByte();
            quantityOverride = a.ReadUInt32();
            DrawLine = a.ReadBool();
            BianHao = a.ReadText(VerClass.TextEncoding);
            GroupNumber = a.ReadInt32();
            axisPoints = a.ReadPoint2dArray().ToList();

            Lines = GeometryHelpers.ReadObjectList<GangJinLineModel>(a).ToArray();

            rebarSpec = a.ReadObject<JB_ZJ>();

            bool isEmpty = a.ReadBool();
            if (!isEmpty) startHook = a.ReadObject<TelosModel>();
            else startHook = TelosModel.Empty.Clone();
            isEmpty = a.ReadBool();
            if (!isEmpty) endHook = a.ReadObject<TelosModel>();
            else endHook = TelosModel.Empty.Clone();
            // Loaded geometry invalidates the cached polyline.
            drawPoints = null;
        }

        #endregion
    }
}
