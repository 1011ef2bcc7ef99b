/*
 * Wraps a Ridge beam span and a placement matrix as a drawable Entity whose property-grid members
 * read and write the span's annotation texts. Draw renders the outline, hanging bars, dimensions
 * and editable texts, and ReceiveInput routes each edit back by the tag its EditText call
 * registered. Points builds the outline, centre line and text anchors and caches them while
 * beam.needsUpdate is true. Rebar work runs AssignBarLayers first to build the segment lists and
 * stirrups. ApplyBarBreaks then cuts, joins and breaks them at bends, LayoutEndHooks handles a
 * free end, and AddBarViewsByType and AddStirrupView emit the entities. ApplyBarBreaks sets the
 * leg counts that BuildStirrups reads, so stirrups built before any ApplyBarBreaks call see zero
 * counts.
 */
using BeamModels;
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

namespace UtilityBeam
{
    /// <summary>
    /// 组成
    /// </summary>
    public class ZheRidgeView
        : Entity
    {
        /// <summary>
        /// The span this view shows. The parameterless constructor leaves it null, so it must be
        /// assigned before any property, Draw or rebar method runs, because all of them read it
        /// directly.
        /// </summary>
        internal Ridge beam = null;
        /// <summary>
        /// Applied after the shift from 图形偏移 to every point and line the view produces. Direction
        /// vectors get only the matrix and never the shift.
        /// </summary>
        internal Matrax3d transform = Matrax3d.Normal;
        /// <summary>
        /// Top bars anchored at the start end. AssignTopBars fills it, and ApplyBarBreaks and
        /// ApplyBreaks replace, remove and add pieces in it. The same BeamSegment object can end up
        /// in TopBars, MidBars and RightBars at once.
        /// </summary>
        internal List<BeamSegment> TopBars = new List<BeamSegment>();
        internal List<BeamSegment> MidBars = new List<BeamSegment>();
        internal List<BeamSegment> RightBars = new List<BeamSegment>();
        internal List<BeamSegment> BottomBars = new List<BeamSegment>();
        internal List<BeamSegment> WaistBars = new List<BeamSegment>();
        /// <summary>
        /// Stirrup zones made by BuildStirrups. AssignBarLayers sets it to null first, so a null
        /// value afterwards means no spacing or diameter was set.
        /// </summary>
        internal ZheRingJinData Stirrups = null;
        /// <summary>
        /// Cached result of Points: [0] and [1] are the two side outlines, [2] is the centre line
        /// and [3] holds the text anchors. The cache is reused only while beam.needsUpdate is true.
        /// </summary>
        List<Point2d[]> LinePtsList = null;
        public ZheRidgeView() { }
        public ZheRidgeView(Ridge data, Matrax3d m)
        {
            beam = data;
            transform = m;
        }

        [DisplayName("跨长度"), Category("跨"), EntityAttribute(Matching = true)]
        public int KuaMidLenght
        {
            get
            {
                // Total length of the span from GetTotalLength. Stirrup zones, extension limits
                // and the one-fifth shortcut lengths are all derived from it.
                return beam.GetTotalLength();
            }
        }

        [DisplayName("上中原位"), Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)), EntityAttribute(Matching = true), Category("上中原位")]
        public string UpText
        {
            // The getter shows the text after JB.Replace(…, true), while the setter stores the raw
            // value, so reading back a value that was just set can return a different string.
            get { return JB.Replace(beam.UpText, true); }
            set { beam.UpText = value; }
        }
        [DisplayName("上部筋"), EntityAttribute(Matching = true), Category("上中原位")]
        public string sMian
        {
            get => JB.Replace(beam.GetTopText(), true);
            set => beam.SetTopText(value);
        }
        [DisplayName("标高(m)"), EntityAttribute(Matching = true), Category("上中原位")]
        public string BiaoGao
        {
            // The getter prints the elevation as a number. The setter parses the entered text with
            // RooBeamTop.ParseHeight before storing it.
            get => beam.GetTopElevation().ToString();
            set { beam.SetTopElevation(RooBeamTop.ParseHeight(value)); }
        }



        [DisplayName("下中原位"), Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)), EntityAttribute(Matching = true), Category("下中原位")]
        public string BottomText
        {
            get { return JB.Replace(beam.BottomText, true); }
            set { beam.BottomText = value; }
        }
        [DisplayName("下部筋"), EntityAttribute(Matching = true), Category("下中原位")]
        public string BottomReinforcement
        {
            get { return JB.Replace(beam.GetBottomMainText(), true); }
            set => beam.SetBottomMainText(value);
        }
        [DisplayName("截面"), EntityAttribute(Matching = true), Category("下中原位")]
        public string sSize
        {
            // Unlike its neighbours, the section size is passed through without JB.Replace.
            get { return beam.GetBottomSizeText(); }
            set { beam.SetBottomSizeText(value); }
        }
        [DisplayName("拉钩"), EntityAttribute(Matching = true), Category("下中原位")]
        public string sRachel
        {
            get { return JB.Replace(beam.GetBottomRachelText(), true); }
            set => beam.SetBottomRachelText(value);
        }
        [DisplayName("箍筋"), EntityAttribute(Matching = true), Category("下中原位")]
        public string sRing
        {
            get { return JB.Replace(beam.GetBottomRingText(), true); }
            set => beam.SetBottomRingText(value);
        }
        [DisplayName("腰筋"), EntityAttribute(Matching = true), Category("下中原位")]
        public string sTwist
        {
            get { return JB.Replace(beam.GetBottomTwistText(), true); }
            set => beam.SetBottomTwistText(value);
        }

        /// <summary>
        /// Returns the negated start point of the ridge that FindRidge returns. Adding it before
        /// the transform puts that start point at the local origin.
        /// </summary>
        Vector2d 图形偏移()
        {
            var FOO = beam.FindRidge();
            return new Vector2d(-FOO.Start.X, -FOO.Start.Y);
        }

        /// <summary>
        /// 返回起始端线
        /// </summary>
        internal Line2d GetStartLine()
        {
            // Copies the start line, shifts its point by 图形偏移 and transforms it, and transforms
            // the direction without the shift, so it matches the geometry that Points produces.
            var L = beam.SLine;
            L.Point = (L.Point + 图形偏移()).Transform(transform);
            L.Vector = L.Vector.Transform(transform);
            return L;
        }
        /// <summary>
        /// 返回结束端线
        /// </summary>
        internal Line2d GetEndLine()
        {
            var L = beam.ELine;
            L.Point = (L.Point + 图形偏移()).Transform(transform);
            L.Vector = L.Vector.Transform(transform);
            return L;
        }


        /// <summary>
        /// 绘制
        /// </summary>
        public override void Draw(Geometry g)
        {
            // Indices follow Points: 0 and 1 are the side outlines, 2 is the centre line, and 3
            // holds the text direction and anchors.
            List<Point2d[]> points = Points();
            //绘制轮廓
            g.SetColor(VerClass.WhiteText);
            g.DrawPolyline(points[0], 1, false);
            g.DrawPolyline(points[1], 1, false);
            // An end is closed with a cross line only when no pillar sits there. With a pillar the
            // outline stays open.
            if (beam.LeftPillar == null) g.DrawLine(points[0][0], points[1][0]);
            if (beam.RightPillar == null) g.DrawLine(points[0].Last(), points[1].Last());
            //绘制拉钩
            if (beam.hangingBars != null && beam.hangingBars.Count > 0)
            {
                // Hanging bars are positioned along the centre line, not along either side
                // outline.
                DrawKous(g, points[2]);
            }

            g.SetColor(VerClass.GreenAccent);
            //绘制尺寸
            string ss = beam.GetBeiZhu(true);
            // One aligned dimension is drawn per centre-line segment, so a beam with three bends
            // gets four dimensions, each labelled with the GetBeiZhu text.
            for (int i = 0; i < points[2].Length - 1; i++)
            {
                Vector2d v = points[2][i + 1] - points[2][i];
                Vector2d v2 = v.Normal();
                Point2d pt = points[2][i];
                // pt and v are passed by reference, so the label below is placed from whatever
                // this call leaves in them. The last argument sets the dimension offset to half
                // the width plus 1200.
                Geometry.DrawAlignedDim(g, ref pt, ref v, StringResources.StringTable.GetString2(38072), null, beam.Width / 2 + 1200);
                if (VerClass.IsBusy)
                {
                    g.SetColor(VerClass.GreenAccent);
                }
                g.DrawString(ss, (pt - v.R() * 10).To3d(), 150, v2.Angle(), VerClass.EffectiveScale(), 9);
            }
            //绘制文本
            var _p = points[3];
            // Element 0 of the text anchors holds a direction stored as a point. Its angle rotates
            // both rebar texts.
            var V = new Vector2d(_p[0].X, _p[0].Y);
            string text = beam.UpText;
            // Registers the tag {Position, 3} for the upper text. ReceiveInput matches the 3 and
            // writes the edit into UpText.
            g.EditText(new object[] { beam.Position, 3 });//将上筋编辑文本注册
            // When the text is empty and the app is not busy, a grey prompt is drawn in its place.
            // When busy, the empty string is drawn.
            if (string.IsNullOrEmpty(text) && !VerClass.IsBusy)
            {
                BeamSettings.GeometryHelpers.UseModeOne(g);
                text = "编辑上部筋";
                g.SetColor(VerClass.DarkGrayLine);
            }
            else
                g.SetColor(VerClass.WhiteText);//与外轮廓颜色匹配
            g.DrawMString(text, _p[1].To3d(), 150, V.Angle(), VerClass.EffectiveScale(), 1);
            BeamSettings.GeometryHelpers.ResetMode(g);

            text = beam.BottomText;
            // Tag 4 routes edits of this text to BottomText in ReceiveInput.
            g.EditText(new object[] { beam.Position, 4 });//将下筋编辑文本注册
            if (string.IsNullOrEmpty(text) && !VerClass.IsBusy)
            {
                BeamSettings.GeometryHelpers.UseModeOne(g);
                text = "编辑下部筋";
                g.SetColor(VerClass.DarkGrayLine);
            }
            else
                g.SetColor(VerClass.WhiteText);//与外轮廓颜色匹配
            g.DrawMString(text, _p[2].To3d(), 150, V.Angle(), VerClass.EffectiveScale(), 9);
            BeamSettings.GeometryHelpers.ResetMode(g);
        }
        /// <summary>
        /// Builds the outline geometry once and reuses it. When LinePtsList exists and
        /// beam.needsUpdate is true, it returns a new outer list that holds the same arrays, so
        /// changing an array element changes the cache.
        /// </summary>
        internal List<Point2d[]> Points()
        {
            if (LinePtsList != null && beam.needsUpdate)
            {
                return LinePtsList.ToList();
            }
            else
            {
                // On recompute the centre line is the Start of each linked RooBase plus the End of
                // the last one. Each point is shifted by 图形偏移 and then transformed.
                Vector2d v2 = 图形偏移();
                RooBase n = beam;
                var LS = new List<Point2d>();
                RooBase maxLenRBase = beam;

                // The walk follows RightObject until it reaches a BasePoint or a Pillar, so the
                // chain of objects to the right must end in one of those.
                while (true)
                {
                    LS.Add((n.Start + v2).Transform(transform));
                    if (n.RightObject is BasePoint || n.RightObject is Pillar)
                    {
                        LS.Add((n.End + v2).Transform(transform));
                        break;
                    }
                    else
                    {
                        n = (RooBase)n.RightObject;
                        // Remembers the longest segment by ILength. The rebar texts are centred on
                        // it.
                        if (n.ILength > maxLenRBase.ILength) maxLenRBase = n;
                    }
                }

                //计算截面数据
                int Width = beam.Width / 2;
                // The two side outlines are the centre line offset by plus and minus half the
                // width.
                var L1 = Utility.OffsetPolyline(LS, Width, 1).ToList();
                var L2 = Utility.OffsetPolyline(LS, -Width, 2).ToList();
                // Lint1 moves the first point of an offset outline to where its first segment,
                // extended, meets the start line, so both outlines end exactly on that line.
                Action<List<Point2d>, Line2d> Lint1 = (p, L) =>
                {
                    var l = new Line2d(p[1], p[0]);
                    p[0] = l.IntersectPoint(L);
                };
                // Lint2 does the same at the far end, using the last segment and the end line.
                Action<List<Point2d>, Line2d> Lint2 = (p, L) =>
                {
                    var l = new Line2d(p[p.Count - 2], p[p.Count - 1]);
                    p[p.Count - 1] = l.IntersectPoint(L);
                };
                //处理起始线
                Line2d line = beam.SLine;
                // The start line gets the same shift and transform as the points so that the
                // intersections fall in the same space.
                line.Point += v2; line.Point = line.Point.Transform(transform); line.Vector = line.Vector.Transform(transform);
                Lint1(L1, line);
                Lint1(L2, line);
                //处理结束线
                Ridge r = beam.GetLastRidge();
                // The end line is taken from the last ridge, because the centre line may run
                // through several linked ridges.
                line = r.ELine;
                line.Point += v2; line.Point = line.Point.Transform(transform); line.Vector = line.Vector.Transform(transform);
                Lint2(L1, line);
                Lint2(L2, line);

                // The list order 0, 1, 2, 3 is relied on by Draw, ExpandToPolyline, BuildStirrups,
                // GetKouCrossings and the bounds methods.
                List<Point2d[]> List = new List<Point2d[]>();
                List.Add(L1.ToArray());
                List.Add(L2.ToArray());
                List.Add(LS.ToArray());
                #region 添加文本线
                // Text anchors: [0] is the transformed normal of the longest segment, used only
                // for its angle, and [1] and [2] are placed on opposite sides of that segment's
                // midpoint.
                Point2d[] textline = new Point2d[3];
                var D = maxLenRBase.GetNormal().Transform(transform);
                textline[0] = new Point2d(D.X, D.Y);
                var VV = D.Rotate90();
                var Pt = maxLenRBase.Start.Mid(maxLenRBase.End) + v2;
                var rPt = Pt.Transform(transform);
                // Width here is half the beam width. For a 300 wide beam the upper text sits 230 +
                // 150 = 380 from the centre on one side, and the lower text sits 30 + 150 = 180 on
                // the other.
                textline[1] = rPt + VV * (230 + Width);
                textline[2] = rPt - VV * (30 + Width);
                #endregion
                List.Add(textline);
                LinePtsList = List.ToList();
                // Setting needsUpdate to true marks the cache as valid. Later calls return the
                // cache until the flag is cleared.
                beam.needsUpdate = true;
                return List;
            }

        }
        #region 绘制平法
        /// <summary>
        /// 绘制拉钩及加密标注
        /// </summary>
        void DrawKous(Geometry a, Point2d[] b)
        {
            // Draws each hanging bar from beam.hangingBars in red at its own distance along the
            // centre line b.
            a.SetColor(VerClass.RedAccent);
            // TT is half the beam width, so the marks span the full width across the centre line.
            double TT = beam.Width * 0.5;
            for (int i = 0; i < beam.hangingBars.Count; i++)
            {
                //计算位置点
                Vector2d aDirection = (b[1] - b[0]).Normal();
                BeamKou Line = beam.hangingBars[i];
                var SP = b[0];
                // dibaTheta is the distance of the bar from the start of the centre line.
                double Jl = Line.dibaTheta;
                // For a bent centre line the distance is walked segment by segment. With segments
                // of 3000 and 2000 and a distance of 4000, the first segment leaves 1000 and the
                // second holds it, so SP becomes b[1] and Jl 1000.
                if (b.Length > 2)
                {
                    for (int ai = 0; ai < b.Length - 1; ai++)
                    {
                        Vector2d V1 = b[ai + 1] - b[ai];
                        // A distance within 1 of the segment end, or beyond it, counts as inside
                        // that segment. Past the last segment, SP and the direction stay at their
                        // start values.
                        if (Jl - V1.Length() < 1)
                        {
                            SP = b[ai]; aDirection = V1.Normal();
                            break;
                        }
                        Jl -= V1.Length();
                    }
                }
                Vector2d aDirection2 = aDirection.Rotate90() * TT;
                // p1 starts the marked range and p2 ends it Line.Id further along the same
                // direction.
                Point2d p1 = SP + aDirection * Jl;
                Point2d p2 = p1 + aDirection * Line.Id;

                //绘制边线
                for (int ai = 0; ai < 3; ai++)
                {
                    // Three parallel cross marks are drawn at each end, stepping 50 outward each
                    // time, so both ends get marks at 0, 50 and 100.
                    Point2d sp = p1 - aDirection * ai * 50, ep = p2 + aDirection * ai * 50;
                    a.DrawPolyline(new Point2d[] { sp + aDirection2, sp - aDirection2 }, 4, false);
                    a.DrawPolyline(new Point2d[] { ep + aDirection2, ep - aDirection2 }, 4, false);
                }
                //绘制拉钩
                if (Line.IsRestraint())
                {
                    // The restraint hook line runs 10 inside one face. It is built from ss1 to
                    // ss2, with 100 long kinks outward that are then extended by Line.Slide.
                    aDirection2 = aDirection.Rotate90() * (TT - 10);
                    var ss1 = p1 - aDirection2;
                    var ss2 = p2 - aDirection2;
                    List<Point2d> LGPts = new List<Point2d>() { ss1, ss2 };
                    // Inserting at index 0 twice puts the end of the Slide extension first, so the
                    // polyline reads from the far left tail to the far right tail.
                    LGPts.Insert(0, ss1 - aDirection * 100 + aDirection2 * 2);
                    LGPts.Insert(0, LGPts[0] - aDirection * Line.Slide);
                    LGPts.Add(ss2 + aDirection * 100 + aDirection2 * 2);
                    LGPts.Add(LGPts.Last() + aDirection * Line.Slide);
                    a.DrawPolyline(LGPts, 4, false);
                    // The leader starts at the midpoint of the right tail, rises 200 at an angle
                    // and runs 300 along the bar, and the length text is placed on that last leg.
                    LGPts = new List<Point2d>() { LGPts[4].Mid(LGPts[5]) };
                    LGPts.Add(LGPts[0] + aDirection.Rotate(0.94247778) * 200);
                    LGPts.Add(LGPts[1] + aDirection * 300);
                    a.DrawPolyline(LGPts, 2, false);
                    // The third entry of each tag picks the field to edit: 0 the length, 1 the
                    // Tesuri text and 2 the dense range. The last entry is the bar index.
                    // ReceiveInput hands the whole tag to ApplyEdit.
                    a.EditText(new object[] { 0, -2, 0, Line.Length.ToString(), i });
                    Geometry.DrawLineString(a, Line.Length.RepString, LGPts[1], LGPts[2], 150, 10, VerClass.EffectiveScale());
                }
                a.EditText(new object[] { 0, -2, 1, Line.Tesuri, i });
                var ptt = p1.Mid(p2).To3d();
                a.DrawString(Line.Tesuri1, ptt, 150, aDirection.Angle(), VerClass.EffectiveScale(), Line.IsRestraint() ? 5 : 1);
                // Bars that are not restraints also get a dense-range label and their own edit
                // tag.
                if (!Line.IsRestraint())
                {
                    a.EditText(new object[] { 0, -2, 2, "编辑加密范围", i });
                    a.DrawString("下部加密范围:", ptt, 150, aDirection.Angle(), VerClass.EffectiveScale(), 9);
                }
            }
        }
        #endregion

        public override bool ReceiveInput(string txt, object data)
        {
            object[] OO = (object[])data;
            // The second entry of the tag picks the target: -2 for hanging bars, 4 for the lower
            // text and 3 for the upper text. Other values are ignored, and true is returned in
            // every case.
            switch ((int)OO[1])
            {
                case -2:
                    // Edits for hanging bars are applied only when the beam has some. The beam
                    // height is passed along with the text.
                    if (beam.hangingBars != null && beam.hangingBars.Count > 0) beam.hangingBars.ApplyEdit(txt, data, beam.Height);
                    break;
                case 4:
                    BottomText = txt;
                    break;
                case 3:
                    UpText = txt;
                    break;
            }
            return true;
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // BottomText is written before UpText, and ReadFiele reads them back in that same
            // order. Changing one order without the other swaps the two texts in saved files.
            f.WriteText(BottomText, VerClass.TextEncoding);
            f.WriteText(UpText, VerClass.TextEncoding);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // The values go through the property setters, so they are stored raw, as read from the
            // file.
            BottomText = f.ReadText(VerClass.TextEncoding);
            UpText = f.ReadText(VerClass.TextEncoding);
        }

        #region 配筋图片绘制

        /// <summary>
        ///平法边界范围
        /// </summary>
        internal RooBound2d GetOutlineBounds()
        {
            // The box covers only the two side outlines. The centre line lies between them, and
            // the text anchors are left out.
            RooBound2d Rb = new RooBound2d();
            List<Point2d[]> Points = this.Points();
            foreach (var P in Points[0])
            {
                Rb.Add(P);
            }
            foreach (var P in Points[1])
            {
                Rb.Add(P);
            }
            return Rb;
        }

        /// <summary>
        /// 添加 位置信息
        /// </summary>
        internal void MergeBounds(ref RooBound2d Rb) { Rb.Merge(GetOutlineBounds()); }


        /// <summary>
        /// 生成配筋图片的内容,单独生成,不生成位置
        /// </summary>
        internal void AssignBarLayers(BeamGangJinType GjType)
        {
            // GjType selects which groups to build. 未知 builds all of them, in this order: top,
            // bottom, waist, stirrups.
            int W = beam.Width;
            int H = beam.Height;
            Pillar LeftPillar = beam.LeftPillar;
            Pillar RightPillar = beam.RightPillar;
            string BeiZhu = beam.GetBeiZhu(true);
            if (GjType == BeamGangJinType.上部筋 || GjType == BeamGangJinType.未知)
            {
                AssignTopBars(W, H, LeftPillar, RightPillar, BeiZhu);
            }
            //跨下筋
            if (GjType == BeamGangJinType.下部筋 || GjType == BeamGangJinType.未知)
            {
                // Bottom bars come from the 跨下中 text. The pillar at each end is the owner, or the
                // beam itself where there is no pillar.
                string FCT2 = beam.GetText(BeamText.跨下中);
                if (!string.IsNullOrEmpty(FCT2))
                {
                    var FF = new BeamLayerSet(FCT2, true);

                    BottomBars = BeamSegment.CreateBottomBars(FF, LeftPillar ?? (object)beam, RightPillar ?? (object)beam, beam.BiaoGao, W, H);
                }
                // A warning keyed by the beam note is added when no bottom bars resulted.
                if (BottomBars == null || BottomBars.Count == 0)
                {
                    var ll = string.Format(EnumHelper.GetDescription(CalcType.DJ), BeiZhu);
                    VerClass.CurrentSelection.AddWarning(ll, LogType.Warning);
                }
            }
            //跨左腰
            if (GjType == BeamGangJinType.左腰筋 || GjType == BeamGangJinType.未知)
            {
                // The waist bars are built before the stirrups, because BuildStirrups counts
                // WaistBars to size the pull bars.
                WaistBars = BeamSegment.CreateSideBars(beam.Twist, beam.BiaoGao, W, H, LeftPillar ?? (object)beam, RightPillar ?? (object)beam);
            }
            //检查配箍是否有数据
            if (GjType == BeamGangJinType.箍筋 || GjType == BeamGangJinType.未知)
            {
                // Clearing first lets the null check below tell whether BuildStirrups produced
                // anything this time.
                Stirrups = null;//清空数据
                BuildStirrups(LeftPillar, RightPillar);
                if (Stirrups == null)
                {
                    var ll = string.Format(EnumHelper.GetDescription(CalcType.GJ), BeiZhu);
                    VerClass.CurrentSelection.AddWarning(ll, LogType.Warning);
                }
            }
        }

        /// <summary>
        /// 生成上部筋(左端、中间、右端)
        /// </summary>
        private void AssignTopBars(int W, int H, Pillar LeftPillar, Pillar RightPillar, string BeiZhu)
        {
            // Splits the top bars into left, middle and right sets. A beam with a support text at
            // only one end, and no pillar at the other, gets a single run and returns early.
            string FCT;
            BeamLayerSet FF_L = new BeamLayerSet();
            BeamLayerSet FF_R = new BeamLayerSet();

            //支座上筋
            if (LeftPillar != null)
            {
                // The left pillar's 支座右侧 text describes the bars reaching into this span from the
                // left.
                FCT = LeftPillar.GetText(BeamText.支座右侧);
                if (!string.IsNullOrEmpty(FCT))
                {
                    FF_L = new BeamLayerSet(FCT, false);
                    // With no right pillar, the left bars run the whole span into TopBars. A
                    // warning is raised if that yields nothing.
                    if (RightPillar == null)
                    {
                        //右侧无柱
                        TopBars = BeamSegment.CreateTopBars(FF_L, LeftPillar, beam, ToolWeiZhiEnum.开始, ToolWeiZhiEnum.结束, beam.BiaoGao, W, H);
                        if (TopBars == null || TopBars.Count == 0)
                        {
                            var ll = string.Format(EnumHelper.GetDescription(CalcType.MJ), BeiZhu);
                            VerClass.CurrentSelection.AddWarning(ll, LogType.Warning);
                        }
                        return;
                    }
                }
            }
            // The right pillar's 支座左侧 text is read only when that pillar exists.
            FCT = RightPillar != null ? RightPillar.GetText(BeamText.支座左侧) : null;
            if (!string.IsNullOrEmpty(FCT))
            {
                FF_R = new BeamLayerSet(FCT, false);
                // With no left pillar, the right bars run the whole span and are stored in
                // RightBars rather than TopBars. LayoutEndHooks relies on that choice.
                if (LeftPillar == null)
                {
                    //左侧无柱
                    RightBars = BeamSegment.CreateTopBars(FF_R, beam, RightPillar, ToolWeiZhiEnum.开始, ToolWeiZhiEnum.结束, beam.BiaoGao, W, H);
                    if (RightBars == null || RightBars.Count == 0)
                    {
                        var ll = string.Format(EnumHelper.GetDescription(CalcType.MJ), BeiZhu);
                        VerClass.CurrentSelection.AddWarning(ll, LogType.Warning);
                    }
                    return;
                }
            }
            //中间上筋
            BeamLayerSet FF_M = new BeamLayerSet();
            // A middle text alone, with neither support text parsed, gives middle bars only and
            // leaves TopBars and RightBars as they were.
            FCT = beam.GetText(BeamText.跨上中);
            if (!string.IsNullOrEmpty(FCT))
            {
                FF_M = new BeamLayerSet(FCT, false);
                if (FF_L.Count == 0 && FF_R.Count == 0)
                {
                    MidBars = BeamSegment.CreateTopBars(FF_M, beam, beam, ToolWeiZhiEnum.中间, ToolWeiZhiEnum.中间, beam.BiaoGao, W, H);
                    return;
                }

            }

            // With pillars at both ends, each side gets an extension length. If the two reach at
            // least span − 5 together, the layers are merged row by row.
            if (LeftPillar != null && RightPillar != null)
            {
                bool KSuoJin = false, KSuoJin2 = false;
                if (beam.view.BeamType == BeamType.框架梁)
                {
                    // The shortcut applies to 框架梁 beams when MJ_ZhiZuoYanShen is set and no ridge
                    // lies beyond that pillar. The extension is then one fifth of the span, for
                    // example 1200 for 6000.
                    KSuoJin = BeamSettings.GeometryHelpers.Setup.MJ_ZhiZuoYanShen && LeftPillar != null && LeftPillar.LeftRidge == null;
                    KSuoJin2 = BeamSettings.GeometryHelpers.Setup.MJ_ZhiZuoYanShen && RightPillar != null && RightPillar.RightRidge == null;
                }
                // The number of rows to merge is the larger of the two support layer counts.
                int MaxL = Math.Max(FF_L.Count, FF_R.Count);
                int 切筋Panduan_L = beam.GetMaxSideLength(true);
                int 切筋Panduan_R = beam.GetMaxSideLength(false);

                // For a 6000 span _MaxLen is 5995. The settings call gets _MaxLen + 5, which is
                // the span.
                int _MaxLen = KuaMidLenght - 5;

                int L长度;
                if (KSuoJin) L长度 = KuaMidLenght / 5;
                else L长度 = BeamSettings.GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(1, 切筋Panduan_L, _MaxLen + 5, W, H, FF_L.Count <= 0 ? default(JB_ZJ) : FF_L[0][0].Key.Pair);

                int R长度;
                if (KSuoJin2) R长度 = KuaMidLenght / 5;
                else R长度 = BeamSettings.GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(1, 切筋Panduan_R, _MaxLen + 5, W, H, FF_R.Count <= 0 ? default(JB_ZJ) : FF_R[0][0].Key.Pair);

                //平法满足条件
                if (!(L长度 + R长度 < _MaxLen))
                {
                    // Example: a 6000 span with extensions of 3200 and 3000 gives 6200 ≥ 5995, so
                    // the rows are merged. s1, s2 and s3 collect the left, middle and right layer
                    // texts joined with "+".
                    string s1 = "", s2 = "", s3 = "";
                    for (int i = 0; i < MaxL; i++)
                    {
                        BeamLayer F_L, F_R; int CM_Len;

                        // A side with fewer layers gets an empty BeamLayer for the missing rows,
                        // and its extension is computed with the default spec.
                        F_L = FF_L.Count > i ? FF_L[i] : new BeamLayer();
                        F_R = FF_R.Count > i ? FF_R[i] : new BeamLayer();

                        // Each row recomputes both extensions with its own row number and bar
                        // spec, so deeper rows can fall short where row 1 reached.
                        if (KSuoJin) CM_Len = KuaMidLenght / 5;
                        else CM_Len = BeamSettings.GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(i + 1, 切筋Panduan_L, _MaxLen + 5, W, H, F_L.Count <= 0 ? default(JB_ZJ) : F_L[0].Key.Pair);
                        L长度 = CM_Len;

                        if (KSuoJin2) CM_Len = KuaMidLenght / 5;
                        else CM_Len = BeamSettings.GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(i + 1, 切筋Panduan_R, _MaxLen + 5, W, H, F_R.Count <= 0 ? default(JB_ZJ) : F_R[0].Key.Pair);
                        R长度 = CM_Len;
                        if (FF_M.Count > i) FF_M[i] = null;
                        //左端长度满足
                        if (L长度 >= _MaxLen && F_L.Count > 0)
                        {
                            // A row whose left extension alone covers the span runs through: its
                            // text goes into all three sets. An empty text skips the row.
                            string str = F_L.ToString();
                            if (string.IsNullOrWhiteSpace(str)) continue;

                            s1 = s1 + (s1 != "" ? "+" : "") + str;
                            s2 = s2 + (s2 != "" ? "+" : "") + str;
                            s3 = s3 + (s3 != "" ? "+" : "") + str;
                        }
                        //右边可以,左边不行
                        else if (R长度 >= _MaxLen && F_R.Count > 0)
                        {
                            // If only the right extension covers the span, the right row runs
                            // through instead.
                            string str = F_R.ToString();
                            if (string.IsNullOrWhiteSpace(str)) continue;

                            s1 = s1 + (s1 != "" ? "+" : "") + str;
                            s2 = s2 + (s2 != "" ? "+" : "") + str;
                            s3 = s3 + (s3 != "" ? "+" : "") + str;
                        }
                        else if ((L长度 >= _MaxLen && R长度 >= _MaxLen) || R长度 + L长度 >= _MaxLen)//两端相加满足,搞通长
                        {
                            // When the two extensions together cover the span, the side with more
                            // bars in that row runs through.
                            var ll = F_L.Count > F_R.Count ? F_L : F_R;
                            string _str = ll.ToString(); if (string.IsNullOrWhiteSpace(_str)) continue;

                            s1 = s1 + (s1 != "" ? "+" : "") + _str;
                            s2 = s2 + (s2 != "" ? "+" : "") + _str;
                            s3 = s3 + (s3 != "" ? "+" : "") + _str;
                        }
                        else
                        {
                            // Otherwise the row stays split: left bars only at the left support,
                            // right bars only at the right, and no middle entry. After the loop
                            // the three sets are rebuilt from the joined texts.
                            if (F_L.Count > 0)
                            {
                                string _str = F_L.ToString();
                                s1 = s1 + (s1 != "" ? "+" : "") + _str;
                            }

                            if (F_R.Count > 0)
                            {
                                string _str = F_R.ToString();
                                s3 = s3 + (s3 != "" ? "+" : "") + _str;
                            }
                        }
                    }
                    //刷新
                    FF_L = new BeamLayerSet(s1, false);
                    FF_M = new BeamLayerSet(s2, false);
                    FF_R = new BeamLayerSet(s3, false);
                }
            }
            //支座上筋
            TopBars = BeamSegment.CreateTopBars(FF_L, LeftPillar, beam, ToolWeiZhiEnum.开始, ToolWeiZhiEnum.柱, beam.BiaoGao, W, H);
            //跨中上筋
            MidBars = BeamSegment.CreateTopBars(FF_M, beam, beam, ToolWeiZhiEnum.中间, ToolWeiZhiEnum.中间, beam.BiaoGao, W, H);
            //支座上筋
            RightBars = BeamSegment.CreateTopBars(FF_R, beam, RightPillar, ToolWeiZhiEnum.柱, ToolWeiZhiEnum.结束, beam.BiaoGao, W, H);

            // A warning is raised only when all three top lists come out empty.
            if ((TopBars == null || TopBars.Count == 0) &&
                (MidBars == null || MidBars.Count == 0) &&
                (RightBars == null || RightBars.Count == 0))
            {
                var ll = string.Format(EnumHelper.GetDescription(CalcType.MJ), BeiZhu);
                VerClass.CurrentSelection.AddWarning(ll, LogType.Warning);
            }
        }

        /// <summary>
        /// 返回切筋平法线段
        /// </summary>
        private List<Tuple<BeamSegment[], int>> MatchTopBarGroups()
        {
            // Each result is a triple [left, middle, right], where any entry may be null, plus a
            // type code from 0 to 3. ApplyBarBreaks handles each type differently.
            var data = new List<Tuple<BeamSegment[], int>>();//结果
            // Works on copies, so removing matched bars here does not change the view's own lists.
            List<BeamSegment> _左端 = TopBars.ToList(), _中间 = MidBars.ToList(), _右端 = RightBars.ToList();
            for (int jj = 0; jj < _左端.Count; jj++)
            {
                BeamSegment F = _左端[jj];
                // Left bars are first paired with middle bars using FindCoincident. A pair whose right
                // end is also found that way is type 0, and otherwise type 1.
                int ind = F.FindCoincident(_中间);
                // Left bars without a coincident middle bar stay in the copy for the leftover pass
                // below.
                if (ind != -1)
                {
                    int type = 1;
                    // jj is decremented after removal so that the next bar, which moves into this
                    // index, is not skipped.
                    _左端.RemoveAt(jj--);
                    BeamSegment[] aBars = new BeamSegment[] { F, _中间[ind], null };
                    _中间.RemoveAt(ind);

                    int rind = F.FindCoincident(_右端);
                    if (rind != -1)
                    {
                        aBars[2] = _右端[rind];
                        _右端.RemoveAt(rind); type = 0;
                    }
                    data.Add(new Tuple<BeamSegment[], int>(aBars, type));
                }
            }

            // Type-1 groups without a right end try FindNearest against the right bars that are
            // left, and keep their type.
            for (int i = 0; i < data.Count; i++)
            {
                // Only groups still lacking a right bar are tried, and the loop stops once no
                // right bars remain.
                if (data[i].Item1[2] != null) continue;
                if (_右端.Count == 0) break;

                int Ind = data[i].Item1[0].FindNearest(_右端);
                if (Ind == -1) continue;
                data[i].Item1[2] = _右端[Ind];
                _右端.RemoveAt(Ind);
            }

            //处理左端剩余
            for (int _Ind = 0; _Ind < _左端.Count; _Ind++)
            {
                // Removing at the current index and stepping back always takes the head of the
                // list, so every leftover left bar is handled exactly once.
                BeamSegment V = _左端[_Ind];
                _左端.RemoveAt(_Ind--);
                int rMm = V.FindNearest(_中间);
                if (rMm == -1)
                {
                    // A left bar with no middle bar near it forms a type 0 group alone.
                    // ApplyBarBreaks then either runs it through or cuts it at the left extension.
                    data.Add(new Tuple<BeamSegment[], int>(new BeamSegment[] { V, null, null }, 0));
                }
                else
                {
                    var VT = _中间[rMm];
                    int type = 2;
                    //对比右端
                    int ind1 = VT.FindCoincident(_右端);
                    // If the middle bar has no FindCoincident match on the right, the left bar is
                    // tried, then FindNearest. The group is then type 3.
                    if (ind1 == -1)
                    {
                        ind1 = V.FindCoincident(_右端);
                        if (ind1 == -1) ind1 = VT.FindNearest(_右端);
                        type = 3;
                    }
                    data.Add(new Tuple<BeamSegment[], int>(new BeamSegment[] { V, VT, ind1 == -1 ? null : _右端[ind1] }, type));
                    _中间.RemoveAt(rMm);
                    if (ind1 != -1) _右端.RemoveAt(ind1);
                }
            }
            //处理中间剩余
            for (int ii = 0; ii < _中间.Count; ii++)
            {
                BeamSegment V = _中间[ii];
                _中间.RemoveAt(ii--);
                int rMm = V.FindCoincident(_右端);
                // Middle bars left over are type 2 when FindCoincident finds a right end, and type 3
                // otherwise.
                int type = 2;
                if (rMm == -1)
                {
                    rMm = V.FindNearest(_右端);
                    type = 3;
                }
                data.Add(new Tuple<BeamSegment[], int>(new BeamSegment[] { null, V, rMm == -1 ? null : _右端[rMm] }, type));
                if (rMm != -1) _右端.RemoveAt(rMm);
            }
            //处理右端剩余
            _右端.ForEach(r => data.Add(new Tuple<BeamSegment[], int>(new BeamSegment[] { null, null, r }, 3)));
            // Right bars that nothing claimed become type 3 groups alone, after all other groups.
            return data;
        }



        /// <summary>
        /// 替代对应 新旧数据
        /// </summary>
        private void ReplaceOrRemove(List<BeamSegment> List, BeamSegment a, BeamSegment b)
        {
            // Puts the joined bar a in place of piece b. If a and b are equal, the piece is
            // removed only when GetLength() is under 50. The joined bar can end up in several top
            // lists, and AddBarViews skips repeats through CollList.
            if (b == null) return;
            //首先判断是否相同
            if (a.Equals(b))
            {
                // A joined bar identical to the original piece is kept unless it is shorter than
                // 50, and then it is dropped from that list.
                if (a.GetLength() < 50)//这里给一个最小值,如果小于这个值认为不存在.
                    List.Remove(b);
            }
            else
            {
                int ind = List.IndexOf(b);
                if (ind != -1) List[ind] = a;
            }
        }
        /// <summary>
        /// 按照类型处理钢筋截断
        /// </summary>
        internal void ApplyBarBreaks(BeamGangJinType GjType)
        {
            // Outline geometry from Points drives every probe line and every bar expanded in this
            // method.
            List<Point2d[]> lines = Points();//获取外边线
            //判断是否有支座
            Pillar LeftPillar = beam.LeftPillar;
            Pillar RightPillar = beam.RightPillar;
            // Both supports present selects extension-based cutting. Otherwise the free end uses a
            // cover-based distance.
            bool ExistZhuZuo = LeftPillar != null && RightPillar != null;
            bool KSuoJin = false, KSuoJin2 = false;
            // This is the same one-fifth shortcut as in AssignTopBars, decided per side.
            if (beam.view.BeamType == BeamType.框架梁)
            {
                KSuoJin = BeamSettings.GeometryHelpers.Setup.MJ_ZhiZuoYanShen && LeftPillar != null && LeftPillar.LeftRidge == null;
                KSuoJin2 = BeamSettings.GeometryHelpers.Setup.MJ_ZhiZuoYanShen && RightPillar != null && RightPillar.RightRidge == null;
            }
            if (GjType == BeamGangJinType.上部筋 || GjType == BeamGangJinType.未知)
            {
                int 切筋Panduan_L = beam.GetMaxSideLength(true);
                int 切筋Panduan_R = beam.GetMaxSideLength(false);
                int MaxLen = KuaMidLenght;
                // Groups come from MatchTopBarGroups, which must see the current TopBars, MidBars
                // and RightBars.
                var d = MatchTopBarGroups();
                int Width = beam.Width; int Height = beam.Height;
                foreach (var line in d)
                {
                    // Index is the Number of the first bar present in the group.
                    int Index = line.Item1[0] != null ? line.Item1[0].Number : line.Item1[1] != null ? line.Item1[1].Number : line.Item1[2].Number;
                    //判断是否需要将支座配筋放置到外部(加宽)
                    int JiaL = 0, JiaR = 0;
                    // For a group that is not type 0, with a middle bar in row 1, each missing end
                    // piece shortens that side's extension by GetJiaLiJin for the middle bar's
                    // spec and tier.
                    if (line.Item2 != 0 && line.Item1[1] != null && Index == 1)
                    {
                        if (line.Item1[0] == null)
                        {
                            JiaL = BeamSettings.GeometryHelpers.Setup.GetJiaLiJin(beam.view.BeamType, new LayerKey(line.Item1[1].Spec, line.Item1[1].StartTier));
                        }
                        if (line.Item1[2] == null)
                        {
                            JiaR = BeamSettings.GeometryHelpers.Setup.GetJiaLiJin(beam.view.BeamType, new LayerKey(line.Item1[1].Spec, line.Item1[1].EndTier));
                        }
                    }
                    //获取钢筋规格
                    JB_ZJ BaoHuLen = default(JB_ZJ);
                    if (line.Item1 != null)
                    {
                        // The first present bar supplies the spec used for the extension lengths.
                        foreach (var f in line.Item1) if (f != null) { BaoHuLen = f.Spec; break; }
                    }
                    // MaxLen0 and MaxLen1 are the left and right extension lengths for this row,
                    // minus any JiaL or JiaR.
                    int MaxLen0 = (KSuoJin ? KuaMidLenght / 5 : BeamSettings.GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(Index, 切筋Panduan_L, MaxLen, Width, Height, BaoHuLen)) - JiaL;
                    int MaxLen1 = (KSuoJin2 ? KuaMidLenght / 5 : BeamSettings.GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(Index, 切筋Panduan_R, MaxLen, Width, Height, BaoHuLen)) - JiaR;
                    // A single point at (0,0) expands to the bare centre line clipped to the end
                    // lines. It serves as a probe for measuring distances along the beam.
                    BeamSegment line1 = new BeamSegment() { Points = new List<GangJinPoint> { new GangJinPoint(0, 0) } };
                    ExpandToPolyline(line1, lines);
                    // Without both supports, the free end gets the cover plus one allowance per
                    // extra row, and the other end the rest. With cover 25, allowance 50, row 2
                    // and span 6000, that gives 75 and 5925.
                    if (!ExistZhuZuo)
                    {
                        if (LeftPillar == null)
                        {
                            MaxLen0 = BeamSettings.GeometryHelpers.Setup.CY_XTLBaoHuCeng + (Index - 1) * BeamSettings.GeometryHelpers.Setup.ContractionAllowance;
                            MaxLen1 = MaxLen - MaxLen0;
                        }
                        else
                        {
                            MaxLen1 = BeamSettings.GeometryHelpers.Setup.CY_XTLBaoHuCeng + (Index - 1) * BeamSettings.GeometryHelpers.Setup.ContractionAllowance;
                            MaxLen0 = MaxLen - MaxLen1;
                        }
                    }
                    // line1 is trimmed from its start by MaxLen0 and the clone L1 from its end by
                    // MaxLen1. A probe left with under two points skips the group.
                    var L1 = line1.Clone();
                    line1.TrimStart(MaxLen0, false);
                    L1.TrimEnd(MaxLen1, false);
                    if (line1.Points.Count < 2) continue;
                    // line3 is perpendicular to the probe at its first remaining point and marks
                    // the left cut. line4, below, is perpendicular at L1's last point and marks
                    // the right cut.
                    Line2d line3 = new Line2d(line1.GetPoint(0).To2d(), (line1.GetPoint(0).To2d() - line1.GetPoint(1).To2d()).Rotate90());
                    if (L1.Points.Count < 2)
                    {
                        continue;
                    }
                    Line2d line4 = new Line2d(L1.GetPoint(-1).To2d(), (L1.GetPoint(-2).To2d() - L1.GetPoint(-1).To2d()).Rotate90());
                    BeamSegment nLine = null;
                    // In type 0 the left bar becomes the result. It runs to the end when paired
                    // with a middle bar, or when its extension alone covers the span. Otherwise it
                    // is cut at line3.
                    if (line.Item2 == 0)
                    {
                        nLine = line.Item1[0]; ExpandToPolyline(nLine, lines);
                        if (line.Item1[1] == null)
                        {
                            //全通长
                            if (MaxLen0 >= MaxLen) { nLine.EndPosition = ToolWeiZhiEnum.结束; nLine.EndOwner = RightPillar == null ? beam : RightPillar; }
                            else nLine.CutStartAt(line3, true);
                        }
                        else { nLine.EndPosition = ToolWeiZhiEnum.结束; nLine.EndOwner = RightPillar == null ? beam : RightPillar; }
                    }
                    else if (line.Item2 == 1)
                    {
                        // In type 1 the left bar is cut at line4 and joined to the right bar when
                        // there is one. Otherwise it takes the middle bar's end position and
                        // owner.
                        nLine = line.Item1[0]; ExpandToPolyline(nLine, lines);
                        nLine.CutEndAt(line4, false);
                        if (line.Item1[2] != null)
                        {
                            ExpandToPolyline(line.Item1[2], lines);
                            line.Item1[2].CutEndAt(line4, true);
                            nLine.ConnectWith(line.Item1[2]);
                        }
                        else
                        {
                            nLine.EndPosition = line.Item1[1].EndPosition;
                            nLine.EndOwner = line.Item1[1].EndOwner;
                        }
                    }
                    else if (line.Item2 == 2)
                    {
                        // In type 2 the middle bar is the base: cut at line4 when alone, or given
                        // the right bar's end. A left bar, if present, is cut at line3 and then
                        // joined in front.
                        nLine = line.Item1[1]; ExpandToPolyline(nLine, lines);
                        if (line.Item1[2] == null)
                        {
                            nLine.CutEndAt(line4, false);
                        }
                        else
                        { //体现右边
                            nLine.CutStartAt(line3, false);
                            nLine.EndPosition = line.Item1[2].EndPosition;
                            nLine.EndOwner = line.Item1[2].EndOwner;
                        }
                        if (line.Item1[0] != null)
                        {
                            ExpandToPolyline(line.Item1[0], lines);
                            line.Item1[0].CutStartAt(line3, true);
                            line.Item1[0].ConnectWith(nLine);
                            nLine = line.Item1[0];
                        }
                        else
                        {
                            nLine.CutStartAt(line3, false);
                        }
                    }
                    else
                    {
                        // In type 3 each present piece is cut at its own lines and joined left to
                        // right into one bar.
                        nLine = null;
                        //左
                        if (line.Item1[0] != null)
                        {
                            ExpandToPolyline(line.Item1[0], lines);
                            line.Item1[0].CutStartAt(line3, true);
                            nLine = line.Item1[0];
                        }

                        //中
                        if (line.Item1[1] != null)
                        {
                            ExpandToPolyline(line.Item1[1], lines);
                            line.Item1[1].CutStartAt(line3, false);
                            line.Item1[1].CutEndAt(line4, false);

                            if (nLine == null) nLine = line.Item1[1];
                            else nLine.ConnectWith(line.Item1[1]);
                        }
                        //右
                        if (line.Item1[2] != null)
                        {
                            ExpandToPolyline(line.Item1[2], lines);
                            line.Item1[2].CutEndAt(line4, true);

                            if (nLine == null) nLine = line.Item1[2];
                            else nLine.ConnectWith(line.Item1[2]);
                        }

                    }
                    // The joined bar then replaces each original piece in its list, or the piece
                    // is dropped by ReplaceOrRemove.
                    if (nLine == null) { continue; }
                    ReplaceOrRemove(TopBars, nLine, line.Item1[0]);
                    ReplaceOrRemove(MidBars, nLine, line.Item1[1]);
                    ReplaceOrRemove(RightBars, nLine, line.Item1[2]);
                }
                //计算内箍腿数默认值
                if (BeamSettings.GeometryHelpers.Setup.InnerBoneDivision > 1)
                {
                    // With InnerBoneDivision 4, mainLegCount counts row 1 bars running from
                    // StartPosition 0 to 结束, in RightBars when there is no left pillar and in
                    // TopBars otherwise.
                    if (BeamSettings.GeometryHelpers.Setup.InnerBoneDivision == 4) mainLegCount = (LeftPillar == null ? RightBars : TopBars).Count(s => s.StartPosition == 0 && s.EndPosition == ToolWeiZhiEnum.结束 && s.Number == 1);
                    else
                    {
                        // For other divisions above 1, topLegCount counts row 1 bars when both
                        // supports exist.
                        if (ExistZhuZuo)
                            topLegCount = (LeftPillar == null ? RightBars : TopBars).Count(s => s.Number == 1);
                        else
                        {
                            // Without both supports only long bars count: over one sixth of the
                            // span, for example over 1000 on a 6000 span. The larger count of
                            // RightBars and TopBars is used.
                            int _Len = MaxLen / 6;//跨长的六分之一
                            topLegCount = Math.Max(RightBars.Count(s => s.Number == 1 && s.GetLength() > _Len), TopBars.Count(s => s.Number == 1 && s.GetLength() > _Len));
                        }
                    }
                }
                // Top bars are broken at bends only when both supports exist. Bottom and waist
                // bars below are always passed to BreakAtBends.
                if (ExistZhuZuo)
                    BreakAtBends(TopBars, BeamGangJinType.上部筋);
            }
            if ((GjType == BeamGangJinType.下部筋 || GjType == BeamGangJinType.未知) && BottomBars != null && BottomBars.Count > 0)
            {
                foreach (var f in BottomBars)
                {
                    //先生成位置
                    ExpandToPolyline(f, lines);
                    // Without both supports, the bottom bar's free end is cut 50 per row in from
                    // the end, for example 100 for row 2.
                    if (!ExistZhuZuo)
                    {
                        var K_Line = new BeamSegment() { Points = new List<GangJinPoint> { new GangJinPoint(0, 0) } };
                        ExpandToPolyline(K_Line, lines);

                        if (LeftPillar == null)
                        {
                            // The left end is trimmed when the left pillar is missing, and the
                            // right end otherwise.
                            K_Line.TrimStart(f.Number * 50, false);
                            var _Line = new Line2d(K_Line.GetPoint(0).To2d(), (K_Line.GetPoint(0).To2d() - K_Line.GetPoint(1).To2d()).Rotate90());
                            f.CutStartAt(_Line, false);
                        }
                        else
                        {
                            K_Line.TrimEnd(f.Number * 50, false);
                            var _Line = new Line2d(K_Line.GetPoint(-1).To2d(), (K_Line.GetPoint(-2).To2d() - K_Line.GetPoint(-1).To2d()).Rotate90());
                            f.CutEndAt(_Line, false);
                        }
                    }
                }
                BreakAtBends(BottomBars, BeamGangJinType.下部筋);
                if (BeamSettings.GeometryHelpers.Setup.InnerBoneDivision == 2 || BeamSettings.GeometryHelpers.Setup.InnerBoneDivision == 3)
                    mainLegCount = BottomBars.Count(x => x.Number == 1);
            }
            // Waist bars use the same free-end cut, but at a fixed 50 for every row.
            if ((GjType == BeamGangJinType.左腰筋 || GjType == BeamGangJinType.未知) && WaistBars != null && WaistBars.Count > 0)
            {
                foreach (var f in WaistBars)
                {
                    ExpandToPolyline(f, lines);

                    if (!ExistZhuZuo)
                    {
                        var K_Line = new BeamSegment() { Points = new List<GangJinPoint> { new GangJinPoint(0, 0) } };
                        ExpandToPolyline(K_Line, lines);

                        if (LeftPillar == null)
                        {
                            K_Line.TrimStart(50, false);
                            var _Line = new Line2d(K_Line.GetPoint(0).To2d(), (K_Line.GetPoint(0).To2d() - K_Line.GetPoint(1).To2d()).Rotate90());
                            f.CutStartAt(_Line, false);
                        }
                        else
                        {
                            K_Line.TrimEnd(50, false);
                            var _Line = new Line2d(K_Line.GetPoint(-1).To2d(), (K_Line.GetPoint(-2).To2d() - K_Line.GetPoint(-1).To2d()).Rotate90());
                            f.CutEndAt(_Line, false);
                        }
                    }
                }
                // When InnerBoneDivision is 2 or 3, the bottom step above sets mainLegCount,
                // replacing any value left by the top step.
                BreakAtBends(WaistBars, BeamGangJinType.左腰筋);
            }
        }

        /// <summary>
        /// Only a segment that still holds its single seed point is expanded. Segments with two or
        /// more points are left unchanged.
        /// </summary>
        private static void ExpandToPolyline(BeamSegment a, List<Point2d[]> points)
        {
            //替代位置
            if (a.Points.Count == 1)
            {
                // The seed's Y is the offset from the centre line, and the expanded points keep
                // the seed's Z.
                var ss = Utility.OffsetPolyline(points[2], a.GetPoint(0).Y, 1).ToList();
                // Each end is clipped to the straight line joining the two outline end points,
                // which may differ from the support lines used in Points.
                var nLine1 = new Line2d(points[0][0], points[1][0]);
                var nLine2 = new Line2d(points[0].Last(), points[1].Last());
                ss[0] = nLine1.IntersectPoint(new Line2d(ss[1], ss[0]));
                ss[ss.Count - 1] = nLine2.IntersectPoint(new Line2d(ss[ss.Count - 2], ss[ss.Count - 1]));
                int Z = a.GetPoint(0).Z;
                a.Points = ss.Select(s => new GangJinPoint(s.X, s.Y, Z)).ToList();
            }
        }

        /// <summary>
        /// Linear search for d in List. A null list gives false.
        /// </summary>
        private bool ContainsValue(int[] List, int d)
        {
            if (List == null) return false;
            for (int i = 0; i < List.Length; i++) if (List[i] == d) return true;
            return false;
        }
        /// <summary>
        /// 处理无支座一端的端部钩
        /// </summary>
        internal void LayoutEndHooks()
        {
            // Adds end hooks only when at least one pillar is missing. With both missing, the left
            // end is treated as the free one.
            Pillar LeftPillar = beam.LeftPillar;
            Pillar RightPillar = beam.RightPillar;
            if (LeftPillar != null && RightPillar != null) return;

            bool is_Left = LeftPillar == null;

            // The run sits in RightBars when the left pillar is missing, matching how
            // AssignTopBars stores single-support runs.
            List<BeamSegment> list = is_Left ? RightBars : TopBars;
            if (list == null || list.Count == 0) return;

            // Expects at least one row 1 bar in the list, because its first bar sets the base
            // point and direction.
            List<BeamSegment> Zlist = list.Where(a => a.Number == 1).ToList();
            //取第一排第一根筋的起点作为基准
            Point2d basePt = Zlist[0].GetPoint(0).To2d();

            //钢筋方向的垂直向量
            var Wzv = (Zlist[0].GetPoint(1) - Zlist[0].GetPoint(0));

            var vtor = Wzv.To2d(); vtor = vtor.Normal();
            var vr = vtor.Rotate90();
            // Sorts row 1 bars by their offset across the beam, projecting onto the perpendicular
            // of the first bar's direction.
            Zlist = Zlist.OrderBy(f => (f.GetPoint(0).To2d() - basePt) * vr).ToList();

            //取断筋位置
            var DXD = Assist.SpreadIndices(Zlist.Count, beam.Ring.Zhi);

            //获取截面
            var xtlType = (BeamXTLType)BeamSettings.GeometryHelpers.Setup.MJ_XTL_Type;
            // Positions listed by Assist.SpreadIndices for the stirrup leg count get DX 0 below.
            var section = beam.JieMian;
            // Uses the smaller of the two section heights when a second height is set.
            int minHeight = section.Height2 > 0 ? Math.Min(section.Height1, section.Height2) : section.Height1;
            // A minimum height of 50 or less adds no hooks at all.
            if (minHeight <= 50) return;//认为这个筋已经丢失了

            // The hook angle is 45 and becomes 60 when the governing height exceeds 800.
            int angle = 45;//默认为45度

            //添加斜勾
            if (section.Height2 > 0 && Math.Min(section.Height1, section.Height2) > 800 || section.Height2 == 0 && section.Height1 > 800)
                angle = 60;

            int xLen = 0;
            int mMm = beam.GetTotalLength();//计算跨长度
            foreach (var f in list)
            {
                // Hook depth drops 50 per row: a 600 section gives 600 for row 1 and 550 for row
                // 2.
                int Z = minHeight - (f.Number - 1) * 50;
                // DX is 2 for rows below the first. In row 1 it is 0 for indices listed by
                // SpreadIndices and 1 otherwise.
                int DX = 2;
                if (f.Number == 1)
                {
                    var ris = Zlist.IndexOf(f);
                    DX = ContainsValue(DXD, ris) ? 0 : 1;
                }
                //构建钩
                HookModel hook = new HookModel(0)
                {
                    PlaneNormal = new Vector3d(0, 1, 0)
                };

                if (DX == 0)
                {
                    // DX 0 bars get a span from ComputeSpan. They take the straight hook when the
                    // depth is 100 or less, and the configured type otherwise.
                    xLen = BeamSettings.GeometryHelpers.Setup.ComputeSpan(Z, angle, true);
                    if (Z <= 100)
                        xtlType = BeamXTLType.直勾;
                    else
                        xtlType = (BeamXTLType)BeamSettings.GeometryHelpers.Setup.MJ_XTL_Type;
                }
                else
                {
                    // If XtlMatched is set, every non-DX 0 bar bends down. Otherwise the span and
                    // height decide.
                    if (BeamSettings.GeometryHelpers.Setup.XtlMatched)
                    {
                        xtlType = BeamXTLType.负筋下弯;
                    }
                    else
                    {
                        // Example: a 4000 span and 600 height in row 1 give 4000 > 3000 and 4000 ≥
                        // 4 × 600, so the hook is straight only for depths in (0, 100]. A 2000
                        // span always gives a straight hook.
                        int factor = f.Number == 1 ? 4 : 5;
                        bool useStraight = (mMm > 3000 || f.Number <= 0) && mMm >= factor * section.Height1
                            ? Z <= 100 && Z > 0
                            : true;
                        xtlType = useStraight ? BeamXTLType.直勾 : BeamXTLType.负筋下弯;
                    }
                }
                // Every branch above assigns xtlType, and only the DX 0 branch can choose the
                // multi-leg types, so xLen is always freshly computed when they use it.
                switch (xtlType)
                {
                    case BeamXTLType.直勾:
                        // The straight hook computes its own length from the beam type, the spec,
                        // the depth and the section width.
                        xLen = BeamSettings.GeometryHelpers.Setup.Xtl_WanGouLen(GarvoriaZheForm.CurrentView.BeamType, f.Spec, Z, section.Width);
                        hook.AddAdjusted(90, xLen, BeamGangJinType.上部筋);
                        break;
                    case BeamXTLType.双直勾:
                        hook.AddAdjusted(90, xLen, BeamGangJinType.上部筋);
                        hook.Add(-90, BeamSettings.GeometryHelpers.Setup.MJ_0_Height_Bottom);
                        break;
                    case BeamXTLType.三直勾:
                        hook.AddAdjusted(90, xLen, BeamGangJinType.上部筋);
                        hook.Add(-90, BeamSettings.GeometryHelpers.Setup.MJ_0_Height_Bottom);
                        hook.Add(-90, xLen - 70);
                        break;
                    case BeamXTLType.四直勾:
                        hook.AddAdjusted(90, xLen, BeamGangJinType.上部筋);
                        hook.Add(-90, BeamSettings.GeometryHelpers.Setup.MJ_0_Height_Bottom);
                        hook.Add(-90, xLen - 70);
                        hook.Add(90, 20 * (int)f.Spec.ZJ);
                        break;
                    case BeamXTLType.四斜勾:
                        int lH = BeamSettings.GeometryHelpers.Setup.ComputeSpan(Z, angle);
                        hook.AddAdjusted(90, xLen, BeamGangJinType.上部筋);
                        hook.Add(-90, BeamSettings.GeometryHelpers.Setup.MJ_0_Height_Bottom);
                        hook.Add(-angle, lH);
                        hook.Add(angle, BeamSettings.GeometryHelpers.RoundToTenth((ZJ)20 * f.Spec.ZJ));
                        break;
                    case BeamXTLType.负筋下弯:
                        int lH1 = BeamSettings.GeometryHelpers.Setup.ComputeSpan(Z, angle);
                        hook.AddAdjusted(angle, lH1, BeamGangJinType.上部筋);
                        hook.Add(angle, BeamSettings.GeometryHelpers.RoundToTenth((ZJ)10 * f.Spec.ZJ));
                        break;
                }
                // A bent-down bar is also shortened at its far end, measured on a centre-line
                // probe.
                if (xtlType == BeamXTLType.负筋下弯)
                {
                    var WW = Points();
                    Vector2d vv;
                    Line2d Line;
                    BeamSegment B1 = new BeamSegment() { Points = new List<GangJinPoint> { new GangJinPoint(0, 0) } };
                    ExpandToPolyline(B1, WW);

                    // V_Len2 adds up the bend span, a tail of ten bar diameters rounded by
                    // RoundToTenth, the cover and one allowance per extra row.
                    int V_Len = BeamSettings.GeometryHelpers.RoundToTenth((ZJ)10 * f.Spec.ZJ);

                    int V_Len2 = BeamSettings.GeometryHelpers.Setup.ComputeSpan(Z, angle, false) + V_Len + BeamSettings.GeometryHelpers.Setup.CY_XTLBaoHuCeng + (f.Number - 1) * BeamSettings.GeometryHelpers.Setup.ContractionAllowance;

                    // Example with a 6000 span, V_Len2 800 and cover 25: row 1 gives 6800 > 6000,
                    // so 6000 − 800 − 25 = 5175. Row 2 gives 4500 + 800 ≤ 6000, so 4500.
                    int V_MaxLen = (f.Number > 1 ? BeamSettings.GeometryHelpers.RoundToTenth(mMm * 0.75) : mMm) + V_Len2;
                    if (V_MaxLen > mMm)
                        V_MaxLen = mMm - V_Len2 - BeamSettings.GeometryHelpers.Setup.CY_XTLBaoHuCeng;
                    else if (f.Number > 1) V_MaxLen = BeamSettings.GeometryHelpers.RoundToTenth(mMm * 0.75);
                    // A missing left pillar cuts the bar's end. A missing right pillar cuts its
                    // start.
                    if (is_Left)
                    {
                        B1.TrimEnd(V_MaxLen, true);
                        var P1 = B1.GetPoint(0).To2d();
                        vv = B1.GetPoint(0).To2d() - B1.GetPoint(1).To2d();
                        Line = new Line2d(P1, vv.Rotate90());//新对象打断处理
                        f.CutEndAt(Line, true);
                    }
                    else
                    {
                        B1.TrimStart(V_MaxLen, false);
                        var P1 = B1.GetPoint(0).To2d();
                        vv = B1.GetPoint(0).To2d() - B1.GetPoint(1).To2d();
                        Line = new Line2d(P1, vv.Rotate90());//新对象打断处理
                        f.CutStartAt(Line, true);
                    }
                }
                // The hook goes on the free end, which is then marked as not anchored.
                if (is_Left)
                {
                    f.StartHook = hook;
                    f.SetStartAnchored(false);
                }
                else
                {
                    f.EndHook = hook;
                    f.SetEndAnchored(false);
                }
            }
        }

        /// <summary>
        /// 将一组钢筋生成显示实体
        /// </summary>
        private void AddBarViews(List<BeamSegment> List, Action<Entity> addAction, List<BeamSegment> CollList, BeamGangJinType a)
        {
            // CollList is shared across calls, so a bar that sits in several lists produces a
            // single entity.
            foreach (var f in List)
            {
                if (CollList.IndexOf(f) > -1) continue;//已处理
                //点数不足的钢筋不绘制
                if (f.Points.Count < 2)
                    continue;
                PingGangJinView GangL = null;
                // Bars with under two points are skipped, and repeated points are removed before
                // building the entity.
                var points = GangJinPoint.SimplifyPoints(f.Points, false);//去掉重复
                switch (a)
                {
                    // Top bars use layer Number − 1 with no shift.
                    case BeamGangJinType.上部筋:
                        GangL = new PingGangJinView(points.ToArray(), f.Number - 1, a, new LayerKey(f.Spec.JB, f.Spec.ZJ, 0), f.Flags);
                        GangL.startHookModel = f.StartHook;
                        GangL.endHookModel = f.EndHook;
                        break;
                    case BeamGangJinType.下部筋:
                        GangL = new PingGangJinView(points.ToArray(), f.Number - 1, a, new LayerKey(f.Spec.JB, f.Spec.ZJ, 0), f.Flags);
                        // Bottom bars are shifted by QT_FuShiJianJun per row in the negative Y
                        // direction.
                        GangL.MovePoint = new Point3d(0, -BeamSettings.GeometryHelpers.Setup.QT_FuShiJianJun * f.Number, 0);
                        GangL.startHookModel = f.StartHook;
                        GangL.endHookModel = f.EndHook;
                        break;
                    case BeamGangJinType.左腰筋:
                        var je = BeamGangJinType.右腰筋;
                        // Odd waist numbers go left and even ones right, paired by index: Number 3
                        // gives left 2 and Number 4 gives right 2.
                        int NNum = f.Number / 2;
                        if (f.Number % 2 == 1) { je = BeamGangJinType.左腰筋; NNum++; }
                        GangL = new PingGangJinView(points.ToArray(), NNum, je, new LayerKey(f.Spec.JB, f.Spec.ZJ, f.StartTier), f.Flags);
                        GangL.MovePoint = new Point3d(0, -BeamSettings.GeometryHelpers.Setup.QT_FuShiJianJun * f.Number, 0);
                        GangL.startHookModel = f.StartHook;
                        GangL.endHookModel = f.EndHook;
                        break;
                }

                if (GangL != null)
                {
                    GangL.自动布置接头();
                    addAction(GangL);
                }
                // A bar is recorded as handled even when no entity was made for it.
                CollList.Add(f);

            }
        }

        /// <summary>
        /// 筋实体实例化
        /// </summary>
        /// <param name="addAction">用于加入entity</param>
        internal void AddBarViewsByType(Action<Entity> addAction, List<BeamSegment> CollList, BeamGangJinType a)
        {
            // Order matters for CollList: a bar shared by TopBars and RightBars is emitted from
            // TopBars.
            if (a == BeamGangJinType.上部筋 || a == BeamGangJinType.未知)
            {
                if (TopBars != null)
                    AddBarViews(TopBars, addAction, CollList, BeamGangJinType.上部筋);
                if (MidBars != null)
                    AddBarViews(MidBars, addAction, CollList, BeamGangJinType.上部筋);
                if (RightBars != null)
                    AddBarViews(RightBars, addAction, CollList, BeamGangJinType.上部筋);
            }

            if ((a == BeamGangJinType.左腰筋 || a == BeamGangJinType.未知) && WaistBars != null && WaistBars.Count > 0)
            {
                AddBarViews(WaistBars, addAction, CollList, BeamGangJinType.左腰筋);
            }
            if ((a == BeamGangJinType.下部筋 || a == BeamGangJinType.未知) && BottomBars != null && BottomBars.Count > 0)
            {
                AddBarViews(BottomBars, addAction, CollList, BeamGangJinType.下部筋);
            }
        }

        /// <summary>
        /// 绘制箍筋的实体
        /// </summary>
        /// <param name="addAction">用于加入entity</param>
        internal void AddStirrupView(Action<Entity> addAction, BeamGangJinType a)
        {
            // All stirrup zones go into one entity.
            if ((a == BeamGangJinType.箍筋 || a == BeamGangJinType.未知) && Stirrups != null && Stirrups.Count > 0)
            {
                PingRingJinView GangL1 = new PingRingJinView(Stirrups);
                addAction(GangL1);
            }
        }
        #endregion
        #region 钢筋打断
        /// <summary>
        /// 在折角处打断钢筋
        /// </summary>
        /// <param name="ListData">钢筋列表</param>
        /// <param name="GjType">钢筋类型</param>
        private void BreakAtBends(List<BeamSegment> ListData, BeamGangJinType GjType)
        {
            // Needs at least two bars, and returns when beam.IsNotLastRidge() is false.
            if (ListData == null || ListData.Count < 2) return;
            if (!beam.IsNotLastRidge())
            {
                return;
            }
            int maxZhi = ListData.Max(s => s.Number);
            int pai = 1;
            // Waist bars are taken in pairs of rows (1 and 2, 3 and 4), so pai advances twice per
            // pass. Other types go one row at a time.
            while (pai < maxZhi + 1)
            {
                List<BeamSegment> list;
                if (GjType == BeamGangJinType.左腰筋)
                {
                    list = ListData.Where(s => s.Number == pai || s.Number == pai + 1).ToList();
                    pai++;
                }
                else list = ListData.Where(s => s.Number == pai).ToList();
                if (list.Count >= 2)
                {
                    // The first two bars in the list set the across-beam direction for sorting.
                    // Bars in a row are sorted by that offset so the first and last are the
                    // outermost.
                    GangJinPoint start = list[0].GetPoint(0);
                    Vector2d aDirection = (list[1].GetPoint(0) - start).To2d().Normal();
                    list = list.OrderBy(f => (f.GetPoint(0) - start).To2d() * aDirection).ToList();
                    var breakList = new List<Tuple<BeamSegment, List<int[]>>>();
                    for (int o = 0; o < list.Count; o++)
                    {
                        BeamSegment p = list[o];
                        // Breaking needs an interior vertex, so bars with fewer than three points
                        // are skipped.
                        if (p.Points.Count < 3) continue;
                        // Only bars with 3 or more points, a StartPosition of 开始 and an end set to 结束
                        // are broken.
                        if (p.StartPosition != 0 || p.EndPosition != ToolWeiZhiEnum.结束) continue;
                        List<int[]> breakData = new List<int[]>();
                        int startIdx = 0;
                        int side = -1;
                        for (int w = 1; w < p.Points.Count - 1; w++)
                        {
                            // Vertices next to a point whose bulge magnitude exceeds 2 are
                            // skipped.
                            if (Math.Abs(p.GetPoint(w).Bulge) > 2 || Math.Abs(p.GetPoint(w - 1).Bulge) > 2) continue;
                            Point2d prev = p.GetPoint(w - 1).To2d();
                            Point2d cur = p.GetPoint(w).To2d();
                            Point2d next = p.GetPoint(w + 1).To2d();
                            Vector2d v1 = (prev - cur).Normal();
                            Vector2d v2 = (next - cur).Normal();
                            // v1 and v2 point from the vertex to its neighbours. A straight run
                            // gives 180°, so only corners at or below QT_WG_Angle count as bends.
                            if (StaticDebugClass.ToDegrees(v1.Angle(v2)) > BeamSettings.GeometryHelpers.Setup.QT_WG_Angle) continue;
                            double cross = v1 % v2;
                            // The outermost bars skip turns toward the outside: the first bar
                            // skips positive cross products and the last skips negative ones.
                            if ((o == 0 && cross > 0) || (o == list.Count - 1 && cross < 0)) continue;
                            int turn = cross > 0 ? 0 : 1;
                            // Each entry is {start index, break index, side at start, side at
                            // end}. The first piece gets start side -1 and the closing entry gets
                            // end side -1.
                            breakData.Add(new int[] { startIdx, w, side, turn });
                            startIdx = w;
                            side = turn;
                        }
                        // The closing piece from the last break to the end is added only when at
                        // least one break was found.
                        if (startIdx != 0) breakData.Add(new int[] { startIdx, p.Points.Count, side, -1 });
                        if (breakData.Count > 0) breakList.Add(new Tuple<BeamSegment, List<int[]>>(p, breakData));
                    }
                    // Breaks are applied after the scan, so the row list is not changed during
                    // iteration.
                    breakList.ForEach(t => ApplyBreaks(t.Item1, t.Item2, GjType));
                }
                pai++;
            }
        }

        /// <summary>
        /// 按截断数据替换钢筋,并在截断处生成弯钩
        /// </summary>
        private void ApplyBreaks(BeamSegment f, List<int[]> breakData, BeamGangJinType GjType)
        {
            // The original bar is removed and its pieces are added back, so the removal must
            // happen before the loop.
            switch (GjType)
            {
                case BeamGangJinType.下部筋:
                    BottomBars.Remove(f); break;
                case BeamGangJinType.左腰筋: WaistBars.Remove(f); break;
                case BeamGangJinType.上部筋:
                    TopBars.Remove(f); MidBars.Remove(f); RightBars.Remove(f); break;
            }
            Point2d[] centerLine = Points()[2];
            int _W = beam.Width;
            // The first value from GetGuJinCover sets how far the hook lines sit inside each face.
            int[] cover = BeamSettings.GeometryHelpers.Setup.GetGuJinCover(_W, beam.Height);
            // These are the two lines inset by the first entry of the GetGuJinCover array from each
            // beam face. The hooks at the break points are cut against them.
            List<Point2d> side0 = Utility.OffsetPolyline(centerLine, _W / 2 - cover[0], 0).ToList();
            List<Point2d> side1 = Utility.OffsetPolyline(centerLine, cover[0] - _W / 2, 0).ToList();
            int presetLen = 0;
            int anchorLen = BeamSettings.GeometryHelpers.Setup.ComputeInnerLength(GarvoriaZheForm.CurrentView.BeamType, f.Spec);
            // With SideRebarStart, anchorLen becomes 30 times the beam width, for example 9000 for
            // a 300 beam, and the inner length is kept for the hook length.
            if (BeamSettings.GeometryHelpers.Setup.SideRebarStart)
            {
                presetLen = anchorLen;
                anchorLen = beam.Width * 30;
            }
            for (int j = 0; j < breakData.Count; j++)
            {
                int[] d = breakData[j];

                // TrimPoints keeps the point range given by this entry.
                BeamSegment Af = f.Clone(); Af.TrimPoints(d);

                switch (GjType)
                {
                    case BeamGangJinType.下部筋: BottomBars.Add(Af); break;
                    case BeamGangJinType.左腰筋: WaistBars.Add(Af); break;
                    case BeamGangJinType.上部筋:
                        // A top piece with no start break becomes the left bar, one with no end
                        // break the right bar, and the rest middle bars.
                        if (d[2] == -1) TopBars.Add(Af);//左端
                        else if (d[3] == -1) RightBars.Add(Af);//右端
                        else MidBars.Add(Af);//中间
                        break;
                }
                if (d[2] != -1)
                {
                    // Side 0 pieces hook against the inset line on one face, and others against
                    // the line on the opposite face, chosen by the turn recorded at that break.
                    var Ps = d[2] == 0 ? side0 : side1;
                    Line2d L1 = new Line2d(Af.GetPoint(0).To2d(), Af.GetPoint(1).To2d());
                    // The face segment is found from the original bar's segment at the break.
                    Line2d L2 = BeamSettings.GeometryHelpers.FindClosestIntersection(Ps, f.GetPoint(d[0] + 1).To2d(), f.GetPoint(d[0]).To2d());
                    Point2d PT = L1.IntersectPoint(L2); double LL = (PT - Af.GetPoint(0).To2d()).Length();
                    // If the face lies at least anchorLen away, the end is extended straight by
                    // anchorLen. Otherwise it is moved onto the face line and hooked.
                    if (LL >= anchorLen - 1) Af.SetPoint(0, Af.GetPoint(0) - L1.Vector.To3d() * anchorLen); //说明没有碰到外边
                    else
                    {
                        Af.SetPoint(0, new GangJinPoint(PT.X, PT.Y, Af.GetPoint(0).Z));
                        Af.StartHook = new HookModel();
                        Af.SetStartAnchored(true);
                        Af.StartHook.PlaneNormal = new Vector3d(0, 0, -1);
                        var mC1 = L1.Vector % L2.Vector.R();
                        // The hook angle is the negated, rounded angle between the bar and the
                        // face line in degrees. The checks below flip its sign using the cross
                        // product sign and the summed vector.
                        int urn = -BeamSettings.GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(Math.Acos(L1.Vector * L2.Vector)));
                        Vector2d yy1 = L1.Vector + (L2.Vector.R());
                        if (urn == -90 && mC1 > 0) urn = 90; else if ((yy1.X > 0 || yy1.Y > 0) && mC1 > 0) urn = -urn;

                        // The hook length comes from ComputeOuterLength, using the preset length
                        // when one was set and the anchor length otherwise, the straight part LL
                        // and the spec.
                        Af.StartHook.Add(urn, BeamSettings.GeometryHelpers.Setup.ComputeOuterLength(presetLen != 0 ? presetLen : anchorLen, LL, f.Spec));
                    }

                }
                if (d[3] != -1)
                {
                    var Ps = d[3] == 0 ? side0 : side1;
                    Line2d L1 = new Line2d(Af.GetPoint(-1).To2d(), Af.GetPoint(-2).To2d());
                    Line2d L2 = BeamSettings.GeometryHelpers.FindClosestIntersection(Ps, f.GetPoint(d[1] - 1).To2d(), f.GetPoint(d[1]).To2d());
                    Point2d PT = L1.IntersectPoint(L2); double LL = (PT - Af.GetPoint(-1).To2d()).Length();
                    // The end side mirrors the start, using the last segment. Its angle is
                    // measured as 180 minus the angle between the lines.
                    if (LL >= anchorLen - 1) Af.SetPoint(-1, Af.GetPoint(-1) - L1.Vector.To3d() * anchorLen); //说明没有碰到外边
                    else
                    {
                        Af.SetPoint(-1, new GangJinPoint(PT.X, PT.Y, Af.GetPoint(0).Z));
                        Af.EndHook = new HookModel();
                        Af.SetEndAnchored(true);
                        var mC1 = L1.Vector % L2.Vector.R();
                        int urn = 180 - BeamSettings.GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(Math.Acos(L1.Vector * L2.Vector)));
                        Vector2d yy1 = L1.Vector + (L2.Vector.R());
                        if (urn == 90 && mC1 > 0) urn = -90; else if ((yy1.X <= 0 || yy1.Y <= 0) && mC1 > 0 && urn != 90) urn = -urn;
                        Af.EndHook.Add(urn, BeamSettings.GeometryHelpers.Setup.ComputeOuterLength(presetLen != 0 ? presetLen : anchorLen, LL, f.Spec));
                    }
                }

            }
        }

        /// <summary>
        /// 在所有钢筋列表中以新对象替换旧对象
        /// </summary>
        internal void ReplaceBarEverywhere(BeamSegment oldLine, BeamSegment newLine)
        {
            // Replaces only the first occurrence in each list. Null lists are skipped.
            Action<List<BeamSegment>> replace = List =>
            {
                int ind = List.IndexOf(oldLine);
                if (ind != -1) List[ind] = newLine;
            };
            if (TopBars != null) replace(TopBars);
            if (MidBars != null) replace(MidBars);
            if (RightBars != null) replace(RightBars);
            if (BottomBars != null) replace(BottomBars);
            if (WaistBars != null) replace(WaistBars);
        }
        #endregion
        #region 箍筋内部计算
        /// <summary>
        /// Set by ApplyBarBreaks and read by ApplyInnerStirrupRule. Both stay 0 until
        /// ApplyBarBreaks runs with InnerBoneDivision above 1.
        /// </summary>
        private int topLegCount = 0;//上部第一排根数
        private int mainLegCount = 0;//主筋第一排根数

        /// <summary>
        /// 按两侧边线裁剪箍筋分布线段
        /// </summary>
        private List<Point2d[]> ClipStirrupLines(List<Vector3d> line, Point2d a, List<SegmentLine2d[]> RidgeLS)
        {
            // The probe half-length is half the beam width plus 5, so a probe reaches just past
            // each side outline.
            double W = beam.Width * 0.5 + 5;
            // FF clips a segment to the first outline segment that is parallel to it within |cos|
            // ≥ 0.9997 and that crosses a probe at its start, middle or end. It returns null if
            // none does.
            Func<SegmentLine2d, SegmentLine2d[], SegmentLine2d?> FF = (l, ls) =>
            {
                Vector2d dir = l.Vector().Normal();
                Vector2d offset = dir.Rotate90() * W;
                var midCross = new SegmentLine2d(l.MidPoint + offset, l.MidPoint - offset);
                var startCross = new SegmentLine2d(l.StartPoint + offset, l.StartPoint - offset);
                var endCross = new SegmentLine2d(l.EndPoint + offset, l.EndPoint - offset);
                foreach (SegmentLine2d s in ls)
                {
                    if (Math.Abs(l.Vector().Normal() * s.Vector().Normal()) < 0.9997) continue;
                    if (midCross.isIntersect(s) == 0 && startCross.isIntersect(s) == 0 && endCross.isIntersect(s) == 0) continue;
                    // The kept range is the middle two of four sorted positions. For a 1000 long
                    // segment and an outline projecting to 200..1500, the sorted values are 0,
                    // 200, 1000, 1500, giving 200..1000.
                    List<double> range = new List<double>() { 0, l.Length() };
                    range.Add(dir * (s.StartPoint - l.StartPoint));
                    range.Add(dir * (s.EndPoint - l.StartPoint));
                    range = range.OrderBy(k => k).ToList();
                    return new SegmentLine2d(l.StartPoint + dir * range[1], l.StartPoint + dir * range[2]);
                }
                return null;
            };
            var LS = new List<Point2d[]>();
            Point3d point = a.To3d();
            // The step vectors are chained from the start point into segments. Each is clipped
            // against one outline and then the other, and dropped if either clip fails.
            line.ForEach(F =>
            {
                Point3d prev = point;
                point += F;
                var seg = new SegmentLine2d(prev.To2d(), point.To2d());
                SegmentLine2d? first = FF(seg, RidgeLS[0]);
                if (first.HasValue)
                {
                    SegmentLine2d? second = FF(first.Value, RidgeLS[1]);
                    if (second.HasValue) LS.Add(new Point2d[] { second.Value.StartPoint, second.Value.EndPoint });
                }
            });
            return LS;
        }

        /// <summary>
        /// 生成箍筋数据
        /// </summary>
        /// <param name="LeftPillar"></param>
        /// <param name="RightPillar"></param>
        private void BuildStirrups(Pillar LeftPillar, Pillar RightPillar)
        {
            var D = beam.Ring;
            // Without a first spacing or diameter, no stirrups are made and the null check in
            // AssignBarLayers raises a warning.
            if (D.JJ1 == 0 || D.JbZj1[0].ZJ == 0) return;//未设置配筋

            //获取截面最小值,最大值
            int Width = beam.Width;
            int TongchangHeightGJ = beam.JieMian.MaxHeight;
            //得到箍筋宽高
            int GJWidth = BeamSettings.GeometryHelpers.Setup.GetGuJinWidth(Width);
            // GJBiaoGao, computed next, is the gap between the beam top and the stirrup top.
            int GJHeight = BeamSettings.GeometryHelpers.Setup.GetGuJinHeight(TongchangHeightGJ);
            //距离梁上边的距离
            int GJBiaoGao = TongchangHeightGJ - GJHeight;
            //得到单肢筋数值
            ushort SZJ = (ushort)BeamSettings.GeometryHelpers.Setup.GetGuJinDanZhiLen(TongchangHeightGJ);
            //计算净长度
            int JCD = KuaMidLenght - (!(LeftPillar != null && RightPillar != null) ? 25 : 0);
            //计算加密区长度
            int JMQ = JCD;
            // The net length is the span, less 25 unless both supports exist. The dense zone
            // equals the net length unless a second spacing is set and both supports exist.
            if (D.JJ2 > 0 && LeftPillar != null && RightPillar != null)
            {
                // For a 6000 span, a dense zone of 900 and a spacing of 100 give 1900 < 6000, so
                // 900 is kept. Otherwise the whole length becomes dense.
                JMQ = BeamSettings.GeometryHelpers.Setup.GetStirrupDenseZone(Width, TongchangHeightGJ, KuaMidLenght);
                //判断JMQ
                if (!(JMQ * 2 + D.JJ1 < JCD)) JMQ = JCD;
            }

            var lines = Points();
            var LinePoints = lines[2].ToList();
            // Both side outlines are cut into segment arrays for ClipStirrupLines.
            var line = new List<SegmentLine2d[]> { StaticDebugClass.PointsToSegmentLines(lines[0], false, 0).ToArray(), StaticDebugClass.PointsToSegmentLines(lines[1], false, 0).ToArray() };
            //添加偏移量点到第一个点
            var vec2 = (LinePoints[1] - LinePoints[0]).Normal();
            // The origin moves 25 along the beam when there is no left pillar, and is raised to
            // the stirrup top plus MainStepSize.
            var vv1 = BeamSettings.GeometryHelpers.ToPoint3d(LinePoints[0] + vec2 * (LeftPillar == null ? 25 : 0),
                beam.BiaoGao - GJBiaoGao + BeamSettings.GeometryHelpers.Setup.MainStepSize);
            Stirrups = new ZheRingJinData(); Stirrups.SetOrigin(vv1);
            LinePoints[0] = vv1.To2d();

            //拉筋
            if (WaistBars != null && WaistBars.Count > 1 && BeamSettings.GeometryHelpers.Setup.HookStraightRebarList != StringResources.StringTable.GetString2(38194))
            {
                // Pull bars are set only when there are at least two waist bars and the hook
                // setting differs from the table string 38194.
                BeamRachel rachel = beam.Rachel;
                Stirrups.PullLength = (ushort)BeamSettings.GeometryHelpers.Setup.GetGuJinLaGouLen(Width);
                Stirrups.Joint = rachel.JZ;
                if (rachel.ZJ == 0)
                {
                    // With no pull-bar diameter, a spec comes from the settings and the pull-bar
                    // spacing is set to twice the larger stirrup spacing.
                    Stirrups.Joint = (JB_ZJ)BeamSettings.GeometryHelpers.Setup.GetHookCoverSpec(TongchangHeightGJ, Width, D.JbZj1[0].ToString());
                    rachel.JJ1 = (ushort)(Math.Max(D.JJ1, D.JJ2) * 2);
                }
                // The division is done in integers before rounding. For 6000 / 400 the result is
                // 15 − 1 = 14 rows.
                int rows = (int)Math.Round((double)(JCD / rachel.JJ1), MidpointRounding.AwayFromZero) - 1;
                // Four waist bars give round(1.0) + 1 = 2 columns, and two give round(0.5) + 1 =
                // 2. Pitch here is rows × columns, for example 28.
                int cols = (int)Math.Round(WaistBars.Count * 0.5 * 0.5, MidpointRounding.AwayFromZero) + 1;
                Stirrups.Pitch = (ushort)(rows * cols);
            }

            // w0 is the length of the current zone and i counts zones.
            int w0 = JMQ, i = 0;
            ushort HH = (ushort)D.JJ1;
            JB_ZJ JZJ = D.JbZj1[0];
            // Stirrup heights are the section heights less the top gap. The second height is 0
            // when the section has none.
            var size = new BeamSize(GJWidth, beam.JieMian.Height1 - GJBiaoGao, beam.JieMian.Height2 > 0 ? beam.JieMian.Height2 - GJBiaoGao : 0);

            // The width is reduced by GJ_LL_KouJian for 大跨度 and 退隔 beams when that value is
            // nonzero, and for 过渡 and 暗梁 beams when CY_KLTOLLK is set.
            if (BeamSettings.GeometryHelpers.Setup.GJ_LL_KouJian != 0 && (beam.view.BeamType == BeamType.大跨度 || beam.view.BeamType == BeamType.退隔)
                || ((beam.view.BeamType == BeamType.过渡 || beam.view.BeamType == BeamType.暗梁) && BeamSettings.GeometryHelpers.Setup.CY_KLTOLLK))//扣除拉筋宽度
            {
                size.Width -= BeamSettings.GeometryHelpers.Setup.GJ_LL_KouJian;
            }

            List<List<Vector3d>> Lines1 = new List<List<Vector3d>>();

            int ZhiJin = D.Zhi;

            // Zones alternate: dense at JJ1, then the middle at JJ2 leaving JMQ, then the rest at
            // JJ1. With 6000 and 900 the zones are 900, 4200 and 900. A dense zone equal to JCD
            // gives one zone.
            while (true)
            {
                JCD -= w0;
                List<Vector3d> segs = new List<Vector3d>();
                Point2d segStart = LinePoints[0];
                // Walks the centre line, consuming whole segments while they are shorter than what
                // remains of the zone, then splitting the segment where the zone ends.
                while (w0 > 0 && LinePoints.Count > 1)
                {
                    var m = LinePoints[0]; var m1 = LinePoints[1];  //m为起始位置,m1为终止位置
                    var direction = m1 - m;
                    // Whole segments reduce w0 by their length rounded with RoundToTenth.
                    if (direction.Length() < w0)
                    {
                        LinePoints.RemoveAt(0);
                        segs.Add(direction.To3d());
                        w0 -= BeamSettings.GeometryHelpers.RoundToTenth(direction.Length());
                    }
                    else
                    {
                        direction = direction.Normal() * w0;
                        segs.Add(direction.To3d()); LinePoints[0] = m + direction; w0 = 0;
                    }
                }
                ZheRingJinStruct ring = new ZheRingJinStruct();
                ring.IsFlipped = false;
                ring.Spacing = HH;
                ring.Pitch = (ushort)ZhiJin;
                ring.Flags = SZJ;
                ring.Load = new SL_JB_ZJ(0, JZJ.JB, JZJ.ZJ);
                ring.TopSize = size;
                Lines1.Add(segs.ToList());
                // The raw steps are kept in Profiles, and the clipped segments become the stirrup
                // lines of this zone.
                ring.Segments = ClipStirrupLines(segs, segStart, line);
                // Offset is 1 for odd leg counts and for a single leg, and 0 for even counts: 4
                // legs give 0, and 3 or 5 give 1.
                ring.Offset = (ushort)((ZhiJin - 2) % 2 != 1 && ZhiJin != 1 ? 0 : 1);
                ring = ApplyInnerStirrupRule(ring);
                // GJ_UseZhi overrides the inner layout: Offset becomes legs − 2 and Layers 0.
                if (BeamSettings.GeometryHelpers.Setup.GJ_UseZhi && ring.Pitch > 2)
                {
                    ring.Offset = (byte)(ring.Pitch - 2);
                    ring.Layers = 0;
                }
                Stirrups.AddLast(ring);
                // The loop ends once the remaining net length reaches exactly 0.
                if (JCD == 0) break;
                //箍筋范围为间距(对应平法不同位置)
                if (i == 0)
                {
                    // After the first zone, the middle zone takes everything except a final JMQ
                    // and switches to the second spacing, spec and leg count when these are set.
                    w0 = JCD - JMQ;

                    HH = (ushort)D.JJ2;
                    if (D.JbZj1.IsTwoType)
                        JZJ = D.JbZj1[1];
                    else if (D.JbZj2 != JB_2ZJ.错误值)
                    {
                        JZJ = D.JbZj2[0];
                    }
                    if (D.Zhi2 > 0)
                        ZhiJin = D.Zhi2;//箍筋肢数
                }
                else
                {
                    // From the third zone onward the rest of the length is used with the first
                    // spacing, spec and leg count.
                    w0 = JCD;
                    JZJ = D.JbZj1[0];
                    HH = (ushort)D.JJ1;
                    ZhiJin = D.Zhi;
                }
                i++;
            }
            Stirrups.Profiles = Lines1;
        }


        /// <summary>
        /// 处理箍筋输入逻辑
        /// </summary>
        /// <param name="Struct"></param>
        private ZheRingJinStruct ApplyInnerStirrupRule(ZheRingJinStruct Struct)
        {
            // Two or fewer legs, or three legs with a nonzero Offset, need no inner stirrup.
            if (Struct.Pitch <= 2 || (Struct.Offset > 0 && Struct.Pitch < 4)) return Struct;

            // Divisions 2, 3 and 4 try the table first and fall back to even spacing when no row
            // matches.
            switch (BeamSettings.GeometryHelpers.Setup.InnerBoneDivision)
            {
                case 1:
                    Struct = ComputeEvenInnerStirrup(Struct);
                    return Struct;
                case 2:
                case 3:
                    // Division 2 uses the top leg count, and division 3 the larger of the top and
                    // main counts.
                    int rMm = BeamSettings.GeometryHelpers.Setup.InnerBoneDivision == 2 ? topLegCount : Math.Max(topLegCount, mainLegCount);
                    if (TryMatchInnerStirrup(ref Struct, rMm)) return Struct;
                    break;
                case 4:
                    if (TryMatchInnerStirrup(ref Struct, Math.Max(mainLegCount, Struct.Pitch))) return Struct;
                    break;
            }
            Struct = ComputeEvenInnerStirrup(Struct);
            return Struct;
        }
        /// <summary>
        /// 按肢数均分内箍
        /// </summary>
        /// <param name="Struct"></param>
        internal ZheRingJinStruct ComputeEvenInnerStirrup(ZheRingJinStruct Struct)
        {
            int step = BeamSettings.GeometryHelpers.Setup.MainStepSize;

            // Example with a top width of 250, a step of 25 and 4 legs: the inner width is 200,
            // spacing 66.7, width 66 + 50 = 116 before the add-on, and Layers 1.
            double innerWidth = Struct.TopSize.Width - 2 * step, spacing;
            Struct.Layers = (byte)((Struct.Pitch - 2) / 2);
            spacing = innerWidth / (Struct.Pitch - 1);
            int width = (int)spacing + step * 2;
            width += BeamSettings.GeometryHelpers.Setup.GJ_NG_WidthAdd;
            int[] roundList = BeamSettings.GeometryHelpers.Setup.GJ_NG_QuZhengMoShu;
            if (roundList == null) roundList = new int[] { 1 };
            Struct.BottomSize = new BeamSize();
            Struct.BottomSize.Width = RoundStirrupWidth(width, roundList);
            Struct.BottomSize.Height1 = Struct.TopSize.Height1;
            Struct.BottomSize.Height2 = Struct.TopSize.Height2;

            return Struct;
        }
        /// <summary>
        /// 按根数查表确定内箍(仅3、4、6肢)
        /// </summary>
        /// <param name="Struct"></param>
        /// <param name="LenP"></param>
        private bool TryMatchInnerStirrup(ref ZheRingJinStruct Struct, int LenP)
        {
            // Only 3, 4 and 6 leg stirrups have tables. Other counts return false.
            int oldZhi = Struct.Pitch;
            if (oldZhi != 3 && oldZhi != 4 && oldZhi != 6)
                return false;
            // Each table row holds the bar count to match, a second count, and then one entry per
            // inner leg, legs − 2 in all.
            int[,] DATA3 = new int[,] { { 5, 5, 2 } };
            int[,] DATA4 = new int[,] { { 5, 5, 1, 2 }, { 5, 4, 1, 2 }, { 4, 5, 1, 2 }, { 6, 6, 2, 1 }, { 6, 5, 1, 3 }, { 6, 4, 2, 1 }, { 5, 6, 1, 3 }, { 4, 6, 2, 1 }, { 7, 7, 2, 2 }, { 7, 6, 2, 2 }, { 7, 5, 2, 2 }, { 8, 8, 2, 3 }, { 8, 7, 2, 3 }, { 8, 6, 2, 3 }, { 9, 9, 3, 2 }, { 9, 8, 3, 2 }, { 9, 7, 3, 2 }, { 10, 10, 3, 3 }, { 10, 9, 3, 3 }, { 10, 8, 3, 3 } };
            int[,] DATA6 = new int[,] { { 7, 7, 1, 1, 2, 1 }, { 7, 6, 1, 1, 2, 1 }, { 8, 8, 1, 1, 3, 1 }, { 8, 7, 1, 1, 3, 1 }, { 8, 6, 1, 1, 3, 1 }, { 9, 9, 1, 2, 2, 2 }, { 9, 8, 1, 2, 2, 2 }, { 9, 7, 1, 2, 2, 2 }, { 10, 10, 1, 2, 3, 2 }, { 10, 9, 1, 2, 3, 2 }, { 10, 8, 1, 2, 3, 2 } };
            int[,] min;
            if (oldZhi == 3)
                min = DATA3;
            else if (oldZhi == 4) min = DATA4;
            else min = DATA6;

            int[] pMm = null;
            bool Ok = false;
            for (int i = 0; i < min.GetLength(0); i++)
            {
                // Takes the first row whose first column equals LenP. For 4 legs and LenP 6 that
                // is {6, 6, 2, 1}.
                if (min[i, 0] == LenP && min[i, 1] <= LenP)
                    Ok = true;
                if (Ok)
                {
                    pMm = new int[oldZhi - 2];
                    for (int j = 0; j < oldZhi - 2; j++)
                    {
                        pMm[j] = min[i, j + 2];
                    }
                    break;
                }
            }
            if (!Ok) return false;


            int step = BeamSettings.GeometryHelpers.Setup.MainStepSize;

            double innerWidth = Struct.TopSize.Width - 2 * step, spacing;

            // The spacing is between main bars: with an inner width of 200 and 6 bars it is 40.
            spacing = innerWidth / (LenP - 1);
            // The inner stirrup spans num bar spacings, the second table entry when there is one.
            // For {2, 1}, num is 1 and the width is 40 + 50 = 90 before the add-on.
            int num = pMm.Length > 1 ? pMm[1] : pMm[0];
            int width = (int)spacing * num + step * 2;
            width += BeamSettings.GeometryHelpers.Setup.GJ_NG_WidthAdd;
            int[] roundList = BeamSettings.GeometryHelpers.Setup.GJ_NG_QuZhengMoShu;
            if (roundList == null) roundList = new int[] { 1 };
            width = RoundStirrupWidth(width, roundList);
            Struct.BottomSize = new BeamSize();
            Struct.BottomSize.Width = RoundStirrupWidth(width, roundList);
            Struct.BottomSize.Height1 = Struct.TopSize.Height1;
            Struct.BottomSize.Height2 = Struct.TopSize.Height2;
            //计算内箍数
            int n = (oldZhi - 2) / 2;
            // Layers is half the inner leg count, 1 for 4 legs and 2 for 6.
            Struct.Layers = (byte)n;
            return Ok;
        }
        /// <summary>
        /// 按取整模数对内箍宽度取整
        /// </summary>
        /// <param name="Width"></param>
        /// <param name="List"></param>
        /// <returns></returns>
        private int RoundStirrupWidth(int Width, int[] List)
        {
            int WW = Width;
            // An empty list keeps the width, and a single modulus is passed to
            // DataGridHelper.Round.
            if (List.Length == 0) return WW;
            else if (List.Length == 1) return Etable.DataGridHelper.Round(Width, List[0]);
            else
            {
                // With several moduli, 100 is appended unless already last: 100 when the first
                // modulus exceeds 10, and the first plus 100 otherwise.
                if (WW > 10 && List.Length > 1)
                {
                    if (!(List[List.Length - 1] == 100))
                    {
                        int[] List1 = new int[1];

                        //内部数据处理,后面添加个100
                        if (List[0] > 10)
                            List1[0] = 100;
                        else List1[0] = List[0] + 100;
                        List = List.Concat(List1).ToArray();
                    }
                    // A width that is already a multiple of 100 is kept when the list ends in 100.
                    if ((WW % 100) == 0 && List[List.Length - 1] == 100)
                    {
                        return WW;
                    }
                    //减去前两个模数差的三分之一
                    WW -= ((List[1] - List[0]) / 3);

                    // The width is raised to the first modulus at or above its remainder mod 100.
                    // With {0, 50, 100}: 130 → 114 → 150, and 110 → 94 → 100.
                    int temp = WW % 100;
                    for (int i = 0; i < List.Length; i++)
                    {
                        if (temp <= List[i] || i == List.Length - 1)
                        {
                            WW = WW + List[i] - temp;
                            break;
                        }
                    }
                }
                return WW;
            }
        }
        #endregion
        #region 获取边界点
        /// <summary>
        /// 返回的数据有六个,第一组为x,y的最小值,第二组为x,y的最大值,第三组为z的最小值和最大值
        /// </summary>
        /// <param name="b1"></param>
        internal void UpdateExtents(double[] b1)
        {
            // b1 collects minima in 0 to 2 and maxima in 3 to 5, so it must have six entries and
            // start from suitable extremes before the first call.
            List<Point2d[]> LinePtsList = Points();
            var CheckLine = new RooBound2d(LinePtsList[0]);
            CheckLine.AddRange(LinePtsList[1]);
            b1[0] = Math.Min(b1[0], CheckLine.MinX);
            b1[1] = Math.Min(b1[1], CheckLine.MinY);
            // The z range runs from the top elevation less the section's maximum height up to the
            // top elevation.
            b1[2] = Math.Min(b1[2], beam.BiaoGao - beam.JieMian.MaxHeight);
            b1[3] = Math.Max(b1[3], CheckLine.MaxX);
            b1[4] = Math.Max(b1[4], CheckLine.MaxY);
            b1[5] = Math.Max(b1[5], beam.BiaoGao);
        }
        #endregion
        #region 获取拉钩
        /// <summary>
        /// 返回落在给定线段范围内的拉钩数据
        /// </summary>
        /// <param name="LenLS"></param>
        internal List<BeamKou> GetKouCrossings(List<Point2d[]> LenLS)
        {
            // Returns null when the beam has no hanging bars. The bars' section values are set
            // from the beam height first.
            if (beam.hangingBars == null || beam.hangingBars.Count == 0) return null;
            beam.hangingBars.SetSectionValue(beam.Height);
            double StartLen = 0, StartLen1;

            Point2d[] LenLS1 = Points()[2];
            StartLen = 0;
            // Finds the distance along the centre line of the first point of LenLS, adding whole
            // segments until one holds the point within 5.
            for (int i = 0; i < LenLS1.Length - 1; i++)
            {
                SegmentLine2d sl = new SegmentLine2d(LenLS1[i], LenLS1[i + 1]);
                if (StaticDebugClass.IsWithinSegmentBounds(sl, LenLS[0][0], 5))
                {
                    StartLen = StartLen + (LenLS[0][0] - sl.StartPoint).Length();
                    break;
                }
                else
                    StartLen = StartLen + sl.Length();
            }
            // The end of the range adds the length of every piece in LenLS. With a start of 3500
            // and 1000 of pieces, the range is 3500..4500.
            StartLen1 = StartLen;
            //得到起始Len

            LenLS.ForEach(a => StartLen1 = StartLen1 + (a[0] - a[1]).Length());
            // Both ends widen by 1, so 3500..4500 becomes 3499..4501.
            StartLen -= 1; StartLen1 += 1;//这样写比较安全
            List<BeamKou> rData = new List<BeamKou>();
            beam.hangingBars.ForEach(b =>
            {
                if (b.dibaTheta >= StartLen && b.dibaTheta <= StartLen1) rData.Add(b);
            });
            // Bars whose distance falls in that range are returned, or null when none do.
            return rData.Count == 0 ? null : rData;
        }
        #endregion
    }
}
