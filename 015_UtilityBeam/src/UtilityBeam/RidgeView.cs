/*
 * Presents a beam span (Ridge) as a drawable, editable entity. Its property-grid properties
 * forward to the wrapped ridge, Draw renders the outline, hanging bars, length dimension and note
 * texts, and ReceiveInput applies in-place edits keyed by the codes Draw registers with EditText.
 * GetOutlinePoints supplies the shared geometry: it lays the span out in a local frame whose x
 * axis comes from the ridge returned by FindRidge, and the drawing, bounds and span-range methods
 * build on it or on GetSpanRange. Draw and DrawSectionWithRebars can write the bottom-edge y into
 * the static VerClass.SecondaryLoadValue, which DrawPillarLines then reads, so those should run
 * first. GetCurvedOutlines and GetLoftOutlines walk the chain of ridges to the right to build
 * closed outlines, the first in world coordinates and the second in the local frame. WriteFiele
 * and ReadFiele persist the two note texts and the hanger list in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace UtilityBeam
{
    #region RidgeView
    /// <summary>
    /// 框架梁图形对象类
    /// </summary>
    public class RidgeView : Entity
    {
        /// <summary>
        /// 源对象
        /// </summary>
        internal Ridge ridge;


        /// <summary>
        /// Local x axis used to project ridge endpoints. It starts as XAxis, and the data
        /// constructor replaces it with GetNormal() of the ridge returned by FindRidge.
        /// </summary>
        Vector2d axisDirection;
        /// <summary>
        /// Holds the seven points last computed by GetOutlinePoints: four corners, two note anchors
        /// and one dimension anchor. It is null until the first computation.
        /// </summary>
        Point2d[] cachedPoints;

        /// <summary>
        /// Leaves ridge null and the axis at XAxis, so members that dereference ridge fail until
        /// ridge is assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RidgeView()
        {
            axisDirection = Vector2d.XAxis;
            cachedPoints = null;
        }
        /// <summary>
        /// The order matters: ridge is assigned before its FindRidge result supplies the axis
        /// direction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RidgeView(Ridge data)
        {
            axisDirection = Vector2d.XAxis;
            cachedPoints = null;
            this.ridge = data;
            this.axisDirection = this.ridge.FindRidge().GetNormal();
        }
        /// <summary>
        /// 上部标注
        /// </summary>
        [DisplayNameAttribute("上中原位"), Category("上中原位"), EntityAttribute(Matching = true)]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string UpText
        {
            // Getters in this group return the stored ridge text passed through JB.Replace with
            // true, while setters store the value as given, so reading a property back is not
            // necessarily the text that was set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JB.Replace(ridge.UpText, true); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.UpText = value; }
        }
        [DisplayNameAttribute("上部筋"), Category("上中原位"), EntityAttribute(Matching = true)]
        public string sMian
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JB.Replace(ridge.GetTopText(), true); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.SetTopText(value); }
        }
        /// <summary>
        /// 标高
        /// </summary>
        [DisplayNameAttribute("标高(m)"), Category("上中原位"), EntityAttribute(Matching = true)]
        public string BiaoGao
        {
            // The elevation is shown through ToString and parsed back through
            // RooBeamTop.ParseHeight.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ridge.GetTopElevation().ToString() ?? ""; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.SetTopElevation(RooBeamTop.ParseHeight(value)); }
        }
        /// <summary>
        /// 下部标注
        /// </summary>
        [DisplayNameAttribute("下中原位"), Category("下中原位"), EntityAttribute(Matching = true)]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string BottomText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JB.Replace(ridge.BottomText, true); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.BottomText = value; }
        }
        [DisplayNameAttribute("下部筋"), Category("下中原位"), EntityAttribute(Matching = true)]
        public string BottomRebar
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JB.Replace(ridge.GetBottomMainText(), true); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.SetBottomMainText(value); }
        }
        /// <summary>
        /// 截面信息
        /// </summary>
        [DisplayNameAttribute("截面"), Category("下中原位"), EntityAttribute(Matching = true)]
        public string sSize
        {
            // Unlike its neighbours, the section text is returned without JB.Replace.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ridge.GetBottomSizeText(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.SetBottomSizeText(value); }
        }
        [DisplayNameAttribute("拉钩"), Category("下中原位"), EntityAttribute(Matching = true)]
        public string sRachel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JB.Replace(ridge.GetBottomRachelText(), true); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.SetBottomRachelText(value); }
        }
        [DisplayNameAttribute("箍筋"), Category("下中原位"), EntityAttribute(Matching = true)]
        public string sRing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JB.Replace(ridge.GetBottomRingText(), true); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.SetBottomRingText(value); }
        }
        /// <summary>
        /// 腰筋
        /// </summary>
        [DisplayNameAttribute("腰筋"), Category("下中原位"), EntityAttribute(Matching = true)]
        public string sTwist
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JB.Replace(ridge.GetBottomTwistText(), true); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.SetBottomTwistText(value); }
        }
        [DisplayNameAttribute("吊筋"), Category("吊筋"), EntityAttribute(Matching = true)]
        public BeamKouList GarvoriaKou
        {
            // Exposes the ridge's own hangingBars reference, so changes made through this property
            // reach the ridge directly. AddHanger and ReadFiele assign through the setter.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ridge.hangingBars; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ridge.hangingBars = value; }
        }


        /// <summary>
        /// 绘制图形
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Snow.Geometry g)
        {
            // Hangers are drawn first, before the colour switches to white for the outline. The
            // outline uses points 0-3, and each end line is drawn only where no pillar is attached
            // on that side.
            Point2d[] data = this.GetOutlinePoints();
            if (this.ridge.hangingBars != null && this.ridge.hangingBars.Count > 0)
                DrawHangers(g, data);
            g.SetColor(VerClass.WhiteText);
            g.DrawLine(data[0], data[1]);
            g.DrawLine(data[2], data[3]);
            // Records this bottom-edge y in the static SecondaryLoadValue when it lies below
            // PrimaryLoadValue. DrawPillarLines reads it as the lower end of its vertical lines.
            if (data[2].Y < VerClass.PrimaryLoadValue)
                VerClass.SecondaryLoadValue = data[2].Y;
            if (ridge.LeftPillar == null) g.DrawLine(data[0], data[3]);
            if (ridge.RightPillar == null) g.DrawLine(data[2], data[1]);
            Point2d endPoint = data[6];
            Vector2d direction = data[1] - data[0];
            g.SetColor(VerClass.GreenAccent);
            // Registers the span length, rounded by RoundToTenth from the top-edge length, as
            // editable text with code -100. ReceiveInput sends edits with that code to
            // SplitAtPositions and passes this length as os[0].
            g.EditText(new object[] { BeamSettings.GeometryHelpers.RoundToTenth(direction.Length()), -100 });
            // endPoint and direction are passed by ref, so the note below is placed from whatever
            // values DrawAlignedDim leaves in them.
            Snow.Geometry.DrawAlignedDim(g, ref endPoint, ref direction, "800(1000)", null, 700);
            if (VerClass.IsBusy)
            {
                g.SetColor(VerClass.GreenAccent);
            }
            //绘制备注
            g.DrawString(this.ridge.GetBeiZhu(true),
                (endPoint - direction.R() * 10).To3d(),
                150, 0,
                VerClass.EffectiveScale(), 9);
            bool b = this.ridge.view.IsFoundationBeam;
            string txt = ridge.UpText;
            // Code 3 marks the top note and code 4 the bottom note for ReceiveInput. Position goes
            // in os[0], but those two cases do not use it.
            g.EditText(new object[] { this.ridge.Position, 3 });
            // An empty note shows a gray placeholder, chosen by IsFoundationBeam, unless VerClass.IsBusy
            // is set. Only the local txt changes; nothing is written back to the ridge.
            if (string.IsNullOrEmpty(txt) && !VerClass.IsBusy)
            {
                BeamSettings.GeometryHelpers.UseModeOne(g);
                txt = b ? "Ф8@50/100(*)" : "Ф8@100/200(*)";
                g.SetColor(VerClass.DarkGrayLine);
            }
            else
            {
                g.SetColor(VerClass.WhiteText);
            }
            // The top note uses alignment code 9 normally and 1 when IsFoundationBeam is set,
            // which matches the swapped anchors from GetOutlinePoints. The bottom note uses the
            // opposite pair.
            g.DrawMString(txt, data[4].To3d(), 150, 0,
              VerClass.EffectiveScale(), b ? 9 : 1);
            // ResetMode runs after both branches and undoes UseModeOne when a placeholder was
            // drawn.
            BeamSettings.GeometryHelpers.ResetMode(g);
            txt = ridge.BottomText;
            g.EditText(new object[] { this.ridge.Position, 4 });
            if (string.IsNullOrEmpty(txt) && !VerClass.IsBusy)
            {
                BeamSettings.GeometryHelpers.UseModeOne(g);
                txt = b ? "Ф8@100(*)" : "Ф8@200(*)";
                g.SetColor(VerClass.DarkGrayLine);
            }
            else
            {
                g.SetColor(VerClass.WhiteText);
            }
            g.DrawMString(txt, data[5].To3d(), 150, 0,
              VerClass.EffectiveScale(), b ? 1 : 9);
            BeamSettings.GeometryHelpers.ResetMode(g);
        }
        /// <summary>
        /// 绘制梁口
        /// </summary>
        /// <param name="g"></param>
        /// <param name="outline"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawHangers(Snow.Geometry g, Point2d[] outline)
        {
            // Each hanger spans from the span start plus dibaTheta to that point plus Id along the
            // beam centre line, which sits at the bottom edge plus half the width. Example: span
            // start 0, dibaTheta 1500 and Id 300 put the ends at 1500 and 1800.
            g.SetColor(VerClass.RedAccent);
            double r = ridge.Width * 0.5;
            // j is the rounded local x of the span start, the same value GetSpanRange returns
            // first, so the dibaTheta set by AddHanger lines up here.
            int j = BeamSettings.GeometryHelpers.RoundToTenth(outline[0].X);
            for (int i = 0; i < ridge.hangingBars.Count; i++)
            {
                var hanger = ridge.hangingBars[i];
                Point2d startPoint = new Point2d(j + hanger.dibaTheta, outline[3].Y + r);
                var axis = Vector2d.XAxis;
                var offset = axis.Rotate90() * r;
                Point2d endPoint = startPoint + axis * hanger.Id;
                // Draws three cross ticks at each end, spaced 50 outward, each spanning the full
                // width. With ends at 1500 and 1800, the ticks fall at 1500, 1450 and 1400, and at
                // 1800, 1850 and 1900.
                for (int o = 0; o < 3; o++)
                {
                    Point2d p = startPoint - axis * o * 50;
                    Point2d p2 = endPoint + axis * o * 50;
                    g.DrawPolyline(new Point2d[] { p + offset, p - offset }, 4, false);
                    g.DrawPolyline(new Point2d[] { p2 + offset, p2 - offset }, 4, false);
                }
                // The bent bar runs 10 inside one edge between the ends. At each end it crosses
                // over 100 to 10 inside the other edge, then continues hanger.Slide further.
                if (hanger.IsRestraint())
                {
                    offset = axis.Rotate90() * (r - 10.0);
                    var left = startPoint - offset;
                    var right = endPoint - offset;
                    var tst = new List<Point2d>() { left, right };
                    tst.Insert(0, left - axis * 100 + offset * 2);
                    tst.Insert(0, tst[0] - axis * hanger.Slide);
                    tst.Add(right + axis * 100 + offset * 2);
                    tst.Add(tst.Last() + axis * hanger.Slide);
                    g.DrawPolyline(tst, 4, false);
                    // The leader starts midway along the last straight run, between points 4 and
                    // 5. It rises 200 along the axis rotated by 0.94247778 and then runs 300 along
                    // the axis, and the length text is written on that final segment.
                    tst = new List<Point2d>() { tst[4].Mid(tst[5]) };
                    tst.Add(tst[0] + axis.Rotate(0.94247778) * 200);
                    tst.Add(tst[1] + axis * 300);
                    g.DrawPolyline(tst, 2, false);
                    // Hanger EditText arrays carry code -2 at os[1] and a sub-field index at
                    // os[2]: 0 for length, 1 for Tesuri, 2 for the Ⅰ mark. The hanger index comes
                    // last, and ReceiveInput hands the whole array to ApplyEdit.
                    g.EditText(new object[] { 0, -2, 0, hanger.Length.ToString(), i });
                    Snow.Geometry.DrawLineString(g, hanger.Length.RepString, tst[1], tst[2],
                        150, 10, VerClass.EffectiveScale());
                }
                g.EditText(new object[] { 0, -2, 1, hanger.Tesuri, i });
                var center = startPoint.Mid(endPoint).To3d();
                // Tesuri1 is centred between the ends, with alignment 5 for a bent bar and 1
                // otherwise. Only the non-bent case also gets the Ⅰ mark, at alignment 9.
                g.DrawString(hanger.Tesuri1, center, 150,
                  axis.Angle(),
                  VerClass.EffectiveScale(), hanger.IsRestraint() ? 5 : 1);
                if (!hanger.IsRestraint())
                {
                    g.EditText(new object[] { 0, -2, 2, "Ⅰ", i });
                    g.DrawString("Ⅰ", center, 150, 0,
                      VerClass.EffectiveScale(), 9);
                }
            }
        }
        /// <summary>
        /// data must be an object[] whose second element is a boxed int, as built by the EditText
        /// calls in Draw and DrawHangers. Unknown codes are ignored, and true is returned in every
        /// case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ReceiveInput(string txt, object data)
        {
            object[] os = (object[])data;
            switch ((int)os[1])
            {
                case -2: //吊筋
                    {
                        ridge.hangingBars.ApplyEdit(txt, data,ridge.Height);
                    }
                    break;
                case -100: //length
                    // os[0] is the rounded span length that Draw registered with this code.
                    ridge.SplitAtPositions(txt, (int)os[0]);
                    break;
                case 3://上

                    // Cases 3 and 4 write through the property setters, so the text is stored on
                    // the ridge as received.
                    UpText = txt;

                    break;
                case 4:

                    //下
                    BottomText = txt;

                    break;

            }
            return true;
        }

        /// <summary>
        /// Reads VerClass.SecondaryLoadValue, which Draw or DrawSectionWithRebars update, so this
        /// should run after them. Each open end gets a vertical olive line from that value to
        /// PrimaryLoadValue. With pillars on both sides, brown lines instead mark one third of
        /// Length in from each end, starting 1000 lower.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DrawPillarLines(Snow.Geometry g)
        {
            var data = this.GetOutlinePoints();
            g.SetColor(VerClass.OliveLine);
            if (ridge.LeftPillar == null) g.DrawLine(data[0].X, VerClass.SecondaryLoadValue, data[0].X, VerClass.PrimaryLoadValue);
            if (ridge.RightPillar == null) g.DrawLine(data[2].X, VerClass.SecondaryLoadValue, data[2].X, VerClass.PrimaryLoadValue);
            if(ridge.LeftPillar != null && ridge.RightPillar != null)
            {
                double y = VerClass.SecondaryLoadValue - 1000;
                g.SetColor(VerClass.BrownFoldLine);
                // Example: Length 6000 gives an offset of 1999.8, so the brown lines sit at x3 +
                // 1999.8 and x2 - 1999.8. With the Setup flag on, teal lines are added 1500 in
                // from each end.
                double mojo = ridge.Length * 0.3333;
                g.DrawLine(data[3].X + mojo, y, data[3].X + mojo, VerClass.PrimaryLoadValue);
                g.DrawLine(data[2].X - mojo, y, data[2].X - mojo, VerClass.PrimaryLoadValue);
                if (BeamSettings.GeometryHelpers.Setup.Main_Lien_Part4_1)
                {
                    mojo = ridge.Length * 0.25;
                    g.SetColor(VerClass.TealDiagonalLine);
                    g.DrawLine(data[3].X + mojo, y, data[3].X + mojo, VerClass.PrimaryLoadValue);
                    g.DrawLine(data[2].X - mojo, y, data[2].X - mojo, VerClass.PrimaryLoadValue);
                }
                
            }
        }

        /// <summary>
        /// 按排绘制梁轮廓及钢筋编号
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pai"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DrawSectionWithRebars(Snow.Geometry g,int pai, List<GangJinFuShi> gangjinList)
        {
            // Draws the outline for rebar row pai inside a pushed matrix translated by
            // ComputeLayerOffset(pai). The PopMatrix at the end must stay paired with this
            // PushMatrix.
            g.SetColor(Color.White);
            g.PushMatrix();
            g.Translated(BeamRebarLayout.BeamRebarArranger.ComputeLayerOffset(pai));
            Point2d[] V = this.GetOutlinePoints();
            // Only the four corners are scaled, and only their Y, by QT_FuShiFangDa.
            // GetOutlinePoints returns an array separate from its cache, so editing V leaves the
            // cached points unchanged.
            for (int i = 0; i < 4; i++)
            {
                var ppt = V[i];
                ppt.Y = ppt.Y * (double)BeamSettings.GeometryHelpers.Setup.QT_FuShiFangDa;
                V[i] = ppt;
            }
            // Only bars whose YOffset equals pai count. The label takes its layer and row number
            // from the first of them, showing View.Pai + 1.
            var gj_list = gangjinList.Where(F => F.YOffset == pai).ToList();
            if (gj_list.Count > 0)
            {
                g.SetColor(Color.Red);
                /*--编号--*/
                g.DrawString(
                    gj_list[0].Layer + (gj_list[0].View.Pai+1).ToString() + "#*(*20)",
                    new Point3d(V[0].X+50, V[0].Y+50, 0),
                    150,
                    0,
                    VerClass.EffectiveScale(),
                    0);
            }
            
            g.SetColor(VerClass.WhiteText);
            g.DrawLine(V[0], V[1]);
            g.DrawLine(V[2], V[3]);
            // As in Draw, the scaled bottom y can replace SecondaryLoadValue.
            if (V[2].Y < VerClass.PrimaryLoadValue)
                VerClass.SecondaryLoadValue = V[2].Y;
            if (ridge.LeftPillar == null) g.DrawLine(V[0], V[3]);
            if (ridge.RightPillar == null) g.DrawLine(V[2], V[1]);


            g.PopMatrix();
        }

        /// <summary>
        /// 获得梁两边的四个点，依次是上、下边的起点与终点
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Point2d[] GetOutlinePoints()
        {
            // Returns a copy of the cache only when the cache exists and ridge.needsUpdate is
            // true. Computing sets needsUpdate to true, so later calls reuse the cache until
            // something else clears that flag. A freshly computed array is returned separately
            // from the stored copy.
            if (this.cachedPoints != null && ridge.needsUpdate)
                return this.cachedPoints.ToArray();
            else
            {
                //获取开始点
                Ridge rd = this.ridge.FindRidge();
                // Ends are projected into a frame with its origin at the start of the ridge
                // returned by FindRidge, x along axisDirection and y perpendicular to it.
                Point2d start = rd.Start;
                Vector2d ps = this.ridge.Start - start;
                Vector2d pe = this.ridge.End - start;
                double w = this.ridge.Width * 0.5;
                Vector2d y = this.axisDirection.Rotate90();
                double x1 = ps * this.axisDirection;
                double y1 = ps * y;
                double x2 = pe * this.axisDirection;
                double y2 = pe * y;
                // Both ends take whichever y is closer to the axis, which keeps the outline
                // parallel to x. Example: ends at local (0, 5) and (6000, -3) with width 300 give
                // y = -3 and corners (0, 147), (6000, 147), (6000, -153) and (0, -153).
                y1 = Math.Abs(y1) > Math.Abs(y2) ? y2 : y1;
                y2 = y1;
                //获取轮廓
                Point2d[] points = new Point2d[7];
                // Point order: 0 is top start, 1 top end, 2 bottom end, 3 bottom start. Points 4
                // and 5 are the top and bottom note anchors, and 6 is the dimension anchor 70
                // above the top start.
                points[0] = new Point2d(x1, y1 + w);
                points[1] = new Point2d(x2, y1 + w);
                points[2] = new Point2d(x2, y2 - w);
                points[3] = new Point2d(x1, y2 - w);
                // With IsFoundationBeam set, the two note anchors swap sides: the top note sits 230
                // below the bottom edge and the bottom note 50 above the top edge. Draw swaps its
                // alignment codes 9 and 1 to match.
                if (this.ridge.view.IsFoundationBeam)
                {
                    points[4] = points[2].Mid(points[3]) - Vector2d.YAxis * 230;
                    points[5] = points[0].Mid(points[1]) + Vector2d.YAxis * 50;
                }
                else
                {
                    points[4] = points[0].Mid(points[1]) + Vector2d.YAxis * 230;
                    points[5] = points[2].Mid(points[3]) - Vector2d.YAxis * 50;
                }
                points[6] = new Point2d(x1, y1 + w + 70);
                this.cachedPoints = points.ToArray();
                this.ridge.needsUpdate = true;
                return points;
            }
        }
        /// <summary>
        /// 取得中轴线
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Point2d>[] GetCurvedOutlines()
        {
            // Walks the ridges from GetFirstRidge to the right through RightObject until it is
            // null, a BasePoint or a Pillar. Any other RightObject must be a Ridge, or the cast
            // throws. data_0 collects the side on the positive offset and data_1 the other side,
            // in world coordinates.
            List<Point2d> data_0 = new List<Point2d>();
            List<Point2d> data_1 = new List<Point2d>();

            //获取开始点
            Ridge rd = this.ridge.GetFirstRidge().FindRidge();
            Point2d start = rd.Start;
            Vector2d N = rd.GetNormal();
            double w = this.ridge.Width * 0.5;


            bool arc = false;
            Ridge item = this.ridge.GetFirstRidge();
            //从后往前取点
            while (true)
            {
                if (item.startPoint.Bulge != 0)
                {
                    // Arc segments are sampled with AnalysisArc, and each sample is pushed
                    // radially out and in by w. The centre-to-sample vector is scaled by w /
                    // Radius, which gives it length w because the sample lies on the arc.
                    Arc2d arc2d = Arc2d.CreatorArc(item.startPoint.Point, item.mEnd.Point, item.startPoint.Bulge).Value;
                    Point2d[] tempPoints = Arc2d.AnalysisArc(item.startPoint.Point, item.mEnd.Point, item.startPoint.Bulge, 33);
                    double temp1 = w / arc2d.Radius;
                    for (int L = 0; L < tempPoints.Length; L++)
                    {
                        Vector2d tempvec = (tempPoints[L] - arc2d.Circle) * temp1;
                        data_0.Add(tempPoints[L] + tempvec);
                        data_1.Add(tempPoints[L] - tempvec);
                    }
                    // Setting arc makes the next straight segment skip adding its start point.
                    arc = true;
                }
                else
                {
                    Vector2d xy = item.GetNormal().Rotate90() * w;
                    if (!arc)
                    {
                        bool l = item.RightObject is Ridge && item.mEnd.Bulge != 0;
                        if (Math.Abs(N * item.GetNormal()) < 0.996)
                        {
                            data_0.Add(item.startPoint.Point + xy);
                            data_1.Add(item.startPoint.Point - xy);
                        }
                        else
                        {
                            data_0.Add(item.startPoint.Point + xy);
                            data_1.Add(item.startPoint.Point - xy);
                        }
                        if (l)
                        {
                            data_0.Add(item.mEnd.Point + xy);
                            data_1.Add(item.mEnd.Point - xy);
                        }

                    }
                    arc = false;
                }
                // At the last segment in the chain, a straight segment adds its end points here
                // before the loop stops.
                if (item.RightObject == null || item.RightObject is BasePoint || item.RightObject is Pillar)
                {
                    if (item.startPoint.Bulge == 0)
                    {
                        Vector2d xy2 = item.GetNormal().Rotate90() * w;
                        data_0.Add(item.mEnd.Point + xy2);
                        data_1.Add(item.mEnd.Point - xy2);
                    }
                    break;
                }
                item = (Ridge)item.RightObject;
            }
            // data_1 is reversed and appended to data_0, so data_0 runs along one side and back
            // along the other. The returned data_1 is that reversed side.
            data_1.Reverse();
            data_0.AddRange(data_1);
            return new List<Point2d>[] { data_0, data_1 };
        }
        /// <summary>
        /// 获取放样线
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Point2d>[] GetLoftOutlines()
        {
            // Same walk as GetCurvedOutlines, but each ridge is projected into the local frame
            // used by GetOutlinePoints, with the same y flattening. The origin is the start of the
            // first ridge's FindRidge result and x runs along axisDirection.
            List<Point2d> data_0 = new List<Point2d>();
            List<Point2d> data_1 = new List<Point2d>();
            Ridge rd = this.ridge.GetFirstRidge().FindRidge();
            Point2d start = rd.Start;
            Vector2d RotateVec = rd.GetNormal();
            double w = this.ridge.Width * 0.5;

            bool tempLgc = false;
            Ridge itemObj = this.ridge.GetFirstRidge();
            while (true)
            {
                Vector2d ps = itemObj.Start - start;
                Vector2d pe = itemObj.End - start;
                Vector2d y = this.axisDirection.Rotate90();
                double x1 = ps * this.axisDirection;
                double y1 = ps * y;
                double x2 = pe * this.axisDirection;
                double y2 = pe * y;
                y1 = Math.Abs(y1) > Math.Abs(y2) ? y2 : y1;
                y2 = y1;
                if (itemObj.startPoint.Bulge != 0)
                {
                    Arc2d arc2d = Arc2d.CreatorArc(new Point2d(x1, y1), new Point2d(x2, y2), itemObj.startPoint.Bulge).Value;
                    //同时放样上下两条线
                    Arc2d arc2dtms = arc2d;
                    // The upper line uses radius + w, and subtracting the full Width then gives
                    // radius - w for the lower line. For example, radius 2000 and width 300 give
                    // 2150 and 1850. ArcToPolyline is told whether the bulge is negative.
                    arc2dtms.Radius += w;
                    data_0.AddRange(BeamSettings.GeometryHelpers.ArcToPolyline(arc2dtms, (itemObj.startPoint.Bulge < 0)));
                    arc2dtms.Radius -= this.ridge.Width; ;
                    data_1.AddRange(BeamSettings.GeometryHelpers.ArcToPolyline(arc2dtms, (itemObj.startPoint.Bulge < 0)));

                    tempLgc = true;
                }
                else
                {
                    if (!tempLgc)
                    {
                        // When the absolute product of the first ridge's normal and this ridge's
                        // normal is below 0.996, the offset direction is turned by the angle
                        // between them. Otherwise the plain ±w offset is used.
                        if (Math.Abs(RotateVec * itemObj.GetNormal()) < 0.996)
                        {
                            double tempRotateData = RotateVec.Angle(itemObj.GetNormal());
                            data_0.Add(new Point2d(x1, y1) + y.Rotate(tempRotateData) * w);
                            data_1.Add(new Point2d(x1, y1) - y.Rotate(tempRotateData) * w);
                        }
                        else
                        {
                            data_0.Add(new Point2d(x1, y1 + w));
                            data_1.Add(new Point2d(x1, y1 - w));
                        }
                    }
                    tempLgc = false;
                }
                if (itemObj.RightObject == null || itemObj.RightObject is BasePoint || itemObj.RightObject is Pillar)
                {
                    if (itemObj.startPoint.Bulge == 0)
                    {
                        if (Math.Abs(RotateVec * itemObj.GetNormal()) < 0.996)
                        {
                            double tempRotateData = RotateVec.Angle(itemObj.GetNormal());
                            data_0.Add(new Point2d(x2, y2) + y.Rotate(tempRotateData) * w);
                            data_1.Add(new Point2d(x2, y2) - y.Rotate(tempRotateData) * w);
                        }
                        else
                        {
                            data_0.Add(new Point2d(x2, y2 + w));
                            data_1.Add(new Point2d(x2, y2 - w));
                        }
                    }
                    break;
                }
                itemObj = (Ridge)itemObj.RightObject;
            }
            data_1.Reverse();
            data_0.AddRange(data_1);
            return new List<Point2d>[] { data_0, data_1 };
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="f"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            // Base entity data is written first, and ReadFiele reads it first in the same way.
            base.WriteFiele(f);
            // The field order here must match ReadFiele: bottom text, top text, a flag, then the
            // hanger list. The texts written are the JB.Replace forms returned by the
            // getters.
            f.WriteText(BottomText, VerClass.TextEncoding);
            f.WriteText(UpText, VerClass.TextEncoding);
            var GarvoriaKouData = (GarvoriaKou != null);
            f.WriteBool(GarvoriaKouData);
            if (GarvoriaKouData)
            {
                GarvoriaKou.Write(f);
            }
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="f"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            BottomText = f.ReadText(VerClass.TextEncoding);
            UpText = f.ReadText(VerClass.TextEncoding);
            // The bool written by WriteFiele decides whether a hanger list follows. When it is
            // false, any existing list is cleared.
            if (f.ReadBool())
            {
                GarvoriaKou = new BeamKouList();
                GarvoriaKou.Read(f);
            }
            else GarvoriaKou = null;
        }

        /// <summary>
        /// 获取对应文字
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object[] GetSpanTextAt(Point3d point)
        {
            // Uses the JB.Replace-processed getters. The edge test uses the raw Y offset of this
            // ridge's start from the FindRidge start, not the axis projection. Example: offset Y 0
            // and width 300: Y above 160 returns the top text, Y below -160 the bottom text,
            // anything between returns null, and the top test runs first.
            if (string.IsNullOrEmpty(UpText + BottomText)) return null;
            double temp = ridge.Width * 0.5;
            if (!string.IsNullOrEmpty(UpText) &&
                point.Y > (ridge.Start - ridge.FindRidge().Start).Y + temp + 10)
                return new object[] { UpText, BeamText.跨上中 };
            if (!string.IsNullOrEmpty(BottomText) &&
                point.Y < (ridge.Start - ridge.FindRidge().Start).Y - temp - 10)
                return new object[] { BottomText, BeamText.跨下中 };
            return null;
        }
        /// <summary>
        /// 附加文字
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="point"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetSpanText(object[] datas, Point3d point)
        {
            // A point with Z equal to 1 is ignored. datas has the shape GetSpanTextAt returns:
            // text at [0] and the BeamText kind at [1], and any other kind does nothing.
            if (point.Z == 1) return;
            BeamText textType = (BeamText)datas[1];
            switch (textType)
            {
                case BeamText.跨上中:
                    UpText = (string)datas[0];
                    break;
                case BeamText.跨下中:
                    BottomText = (string)datas[0];
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Returns the start and end of the span along axisDirection, measured from the FindRidge
        /// start. Each is rounded to int by RoundToTenth and matches, before rounding, the x of
        /// corners 0 and 1 in GetOutlinePoints.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int[] GetSpanRange()
        {
            Point2d start = ridge.FindRidge().Start;
            Vector2d ps = ridge.Start - start;
            Vector2d pe = ridge.End - start;
            int x1 = BeamSettings.GeometryHelpers.RoundToTenth(ps * this.axisDirection);
            int x2 = BeamSettings.GeometryHelpers.RoundToTenth(pe * this.axisDirection);
            return new int[] { x1, x2 };
        }
        /// <summary>
        /// Adds the span when it overlaps the range. The comparisons are strict, so touching at an
        /// end does not count. The two flags record whether the range begins before the span and
        /// ends after it. Example: span 0–6000 and range 3000–9000 add (0, 6000, Length, false,
        /// true).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddSpanRange(List<Tuple<int, int, int, bool, bool>> rData, int rangeStart, int rangeEnd)
        {
            int[] temp = this.GetSpanRange();
            int x1 = temp[0];
            int x2 = temp[1];
            if (x1 < rangeEnd && x2 > rangeStart)
            {
                bool r = rangeStart < x1;
                bool l = rangeEnd > x2;
                rData.Add(new Tuple<int, int, int, bool, bool>(x1, x2, ridge.Length, r, l));
            }
        }
        /// <summary>
        /// The test is half-open: a point at x1 is inside, and a point at x2 is outside.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ContainsPoint(Point3d point)
        {
            int[] temp = this.GetSpanRange();
            int x1 = temp[0];
            int x2 = temp[1];
            if (point.X >= x1 && point.X < x2) return true;
            return false;
        }

        /// <summary>
        /// Splits the span into start, middle and end zones using mo = Length / 3 + 1 in integer
        /// maths. Example: range 0–6000 with Length 6000 gives mo 2001, so start covers 0 &lt; p
        /// &lt; 2001, middle 2001 &lt; p &lt; 3999, and end 3999 &lt; p &lt;= 6000. Exactly 0, 2001
        /// or 3999 gives 未找到.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ToolWeiZhiEnum GetPositionZone(int position)
        {
            int[] temp = this.GetSpanRange();
            int mo = ridge.Length / 3 + 1;
            if (position > temp[0] && position < (temp[0] + mo)) return ToolWeiZhiEnum.开始;
            if (position > (temp[0] + mo) && position < (temp[1]) - (mo)) return ToolWeiZhiEnum.中间;
            if (position > (temp[1]) - (mo) && position <= temp[1]) return ToolWeiZhiEnum.结束;
            return ToolWeiZhiEnum.未找到;
        }

        /// <summary>
        /// dibaTheta becomes the hanger's offset from the span start, matching how DrawHangers
        /// places it. For example, point.X 2500 with span start 1000 gives 1500. A new list is made
        /// when none exists, and the setter stores it on the ridge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddHanger(BeamKou hanger, Point3d point)
        {
            // Bars with IsRestraint true take their settings from Setup, based on the section's
            // maximum height.
            if (hanger.IsRestraint())
            {
                int maxh = ridge.JieMian.MaxHeight;
                hanger.SetYei(BeamSettings.GeometryHelpers.Setup.IsBend45(maxh));
                hanger.pangId = BeamSettings.GeometryHelpers.Setup.GetDiaoJinHeight(maxh);
                hanger.CalUp();
            }
            BeamKouList bkl = GarvoriaKou;
            if (bkl == null)
                bkl = new BeamKouList();
            hanger.dibaTheta = BeamSettings.GeometryHelpers.RoundToTenth(point.X - this.GetSpanRange()[0]);
            bkl.Add(hanger);
            GarvoriaKou = bkl;
        }
        /// <summary>
        /// 获取开始与结束点的梁口
        /// </summary>
        /// <param name="rangeStart"></param>
        /// <param name="rangeEnd"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<BeamKou> GetHangersInRange(int rangeStart, int rangeEnd)
        {
            // SetSectionValue(Height) is applied to the list before positions are read. When no
            // bar qualifies, the result is null rather than an empty list.
            if (ridge.hangingBars == null || ridge.hangingBars.Count == 0) return null;
            ridge.hangingBars.SetSectionValue(ridge.Height);
            int low = this.GetSpanRange()[0];
            List<BeamKou> result = new List<BeamKou>();
            foreach (var item in ridge.hangingBars)
            {
                // A bar counts at its start offset plus a third of Id, using integer
                // division, and the range is half-open.
                int x1 = low + item.dibaTheta + item.Id / 3;
                // Example: span start 0, dibaTheta 1500 and Id 300 give x1 = 1600. That counts for
                // range 1000–2000 but not for a range ending at 1600.
                if (rangeStart <= x1 && x1 < rangeEnd)
                {
                    result.Add(item);
                }
            }
            return result.Count == 0 ? null : result;
        }

        /// <summary>
        /// 扩展包围范围
        /// </summary>
        /// <param name="r"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ExpandBounds(double[] r)
        {
            // r is read as min X, min Y, min Z, max X, max Y, max Z and must hold six values. X
            // and Y come from the four corners in local coordinates, while Z spans from BiaoGao
            // minus the section's MaxHeight up to BiaoGao.
            Point2d[] point = GetOutlinePoints();
            RooBound2d ToolBox = new RooBound2d();
            ToolBox.Add(point[0]);
            ToolBox.Add(point[1]);
            ToolBox.Add(point[2]);
            ToolBox.Add(point[3]);
            r[0] = Math.Min(r[0], ToolBox.MinX);
            r[1] = Math.Min(r[1], ToolBox.MinY);
            r[2] = Math.Min(r[2], ridge.BiaoGao - ridge.JieMian.MaxHeight);
            r[3] = Math.Max(r[3], ToolBox.MaxX);
            r[4] = Math.Max(r[4], ToolBox.MaxY);
            r[5] = Math.Max(r[5], ridge.BiaoGao);
        }
    }
    #endregion
}
