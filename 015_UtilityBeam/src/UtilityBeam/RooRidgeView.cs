/*
 * Represents one beam span as a drawable, editable and saved entity, and works out its
 * reinforcement. BuildOutline walks the span chain from beamData, offsets the centreline by half
 * the width and caches the result, and drawing, bounds and bar fitting all read that outline.
 * CalcRebars fills five strand lists and ringData. Top pieces are built from support and span
 * text, paired by PairTopRebars and joined by JoinTopRebars, split at plan and slope bends, and
 * lifted onto the model's areas by FitToAreas. Bottom, side and stirrup data follow the same
 * order: outline first, then areas. CollectGroups and CollectRingGroup turn the results into
 * views, and ReceiveInput writes back text edited in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Grand;
using BeamSettings;
using BeamRouting;

namespace UtilityBeam
{
    public class RooRidgeView : Snow.Entity
    {
        /// <summary>
        /// The span data that every property, drawing step and calculation reads. Only the
        /// two-argument constructor sets it, so after the parameterless constructor it stays null
        /// until assigned.
        /// </summary>
        internal Ridge beamData;
        /// <summary>
        /// Applied after GetOriginOffset has been added, so outline points and start and end lines
        /// share one frame. Defaults to Matrax3d.Normal.
        /// </summary>
        internal Grand.Matrax3d transform = Grand.Matrax3d.Normal;
        /// <summary>
        /// Set by CalcRebars to half the side-waist strand count, using integer division: 5 strands
        /// give 2.
        /// </summary>
        internal int halfCount = 0;
        /// <summary>
        /// The last outline built by BuildOutline. While beamData.needsUpdate is true it is handed
        /// back as a new list over the same point arrays instead of being rebuilt.
        /// </summary>
        List<Point2d[]> cachedOutline = null;
        /// <summary>
        /// The five strand lists are rebuilt by CalcRebars and then changed in place by
        /// JoinTopRebars, BreakAtBends, SplitAtSlopes and the hook methods. After ReplaceOrRemove,
        /// a joined strand can sit in more than one top list at once.
        /// </summary>
        internal List<BeamStrand> topMidRebars;
        internal List<BeamStrand> topLeftRebars;
        internal List<BeamStrand> topRightRebars;
        internal List<BeamStrand> sideWaistRebars;
        internal List<BeamStrand> bottomRebars;
        /// <summary>
        /// Stirrup result of CalcStirrups. CalcRebars resets it to null first, so null afterwards
        /// means nothing was produced, and a warning is logged.
        /// </summary>
        internal RooRingJinData ringData = null;
        /// <summary>
        /// Count of level-1 top strands, set by JoinTopRebars when InnerBoneDivision is above 1 but
        /// not 4. ApplyInnerDivision passes it to TryApplyTable.
        /// </summary>
        int secondRowCount = 0;
        /// <summary>
        /// Set in two places: by JoinTopRebars when InnerBoneDivision is 4 (full-length level-1 top
        /// strands), and by CalcRebars when it is 2 or 3 (level-1 bottom strands).
        /// </summary>
        int thirdRowCount = 0;

        /// <summary>
        /// Creates every strand list empty rather than null, so the collect and replace methods can
        /// run before any calculation.
        /// </summary>
        public RooRidgeView()
        {
            topMidRebars = new List<BeamStrand>();
            topLeftRebars = new List<BeamStrand>();
            topRightRebars = new List<BeamStrand>();
            sideWaistRebars = new List<BeamStrand>();
            bottomRebars = new List<BeamStrand>();
        }

        /// <summary>
        /// Stores the span and its placement transform. The empty lists come from the parameterless
        /// constructor through this().
        /// </summary>
        public RooRidgeView(Ridge data, Grand.Matrax3d m)
            : this()
        {
            this.beamData = data;
            this.transform = m;
        }

        /// <summary>
        /// Left end cap: the first point of each offset side. Draw draws this segment when there is
        /// no left pillar.
        /// </summary>
        internal Grand.SegmentLine2d LeftSegment()
        {
            var pts = BuildOutline();
            return new Grand.SegmentLine2d(pts[0][0], pts[1][0]);
        }

        /// <summary>
        /// Right end cap, built from the last point of each offset side. Draw uses it when there is
        /// no right pillar.
        /// </summary>
        internal Grand.SegmentLine2d RightSegment()
        {
            var pts = BuildOutline();
            return new Grand.SegmentLine2d(pts[0].Last(), pts[1].Last());
        }

        /// <summary>
        /// Collects bounds of the two offset sides only. The centreline and label points in entries
        /// 2 and 3 are left out.
        /// </summary>
        internal RooBound2d GetOutlineBounds()
        {
            var op = new RooBound2d();
            var pts = BuildOutline();
            foreach (var item in pts[0]) op.Add(item);
            foreach (var item in pts[1]) op.Add(item);
            return op;
        }


        /// <summary>
        /// Total span length from beamData. CalcRebars, JoinTopRebars, ApplyFreeEndHooks and
        /// CalcStirrups take their length budgets from it, sometimes less 5 or less 25.
        /// </summary>
        [Snow.Entity(Matching = true)]
        [DisplayName("跨长度")]
        [Category("跨")]
        public int KuaMidLenght
        {
            get { return beamData.GetTotalLength(); }
        }

        [Snow.Entity(Matching = true)]
        [Category("上中原位")]
        [DisplayName("上中原位")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string UpText
        {
            // Getters pass the text through Grand.JB.Replace(..., true); setters store the
            // value as typed.
            get
            {
                return Grand.JB.Replace(beamData.UpText, true);
            }
            set { beamData.UpText = value; }
        }

        /// <summary>
        /// Goes through beamData.GetTopText and SetTopText, unlike UpText, which reads and writes a
        /// plain field. The getter applies the same Grand.JB.Replace pass.
        /// </summary>
        [Snow.Entity(Matching = true)]
        [DisplayName("上部筋")]
        [Category("上中原位")]
        public string sMian
        {
            get
            {
                return Grand.JB.Replace(beamData.GetTopText(), true);
            }
            set { beamData.SetTopText(value); }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("标高(m)")]
        [Category("上中原位")]
        public string BiaoGao
        {
            // The setter parses the typed text with RooBeamTop.ParseHeight before storing it. The
            // getter returns the stored elevation's ToString.
            get { return beamData.GetTopElevation().ToString() ?? ""; }
            set { beamData.SetTopElevation(RooBeamTop.ParseHeight(value)); }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("下中原位")]
        [Category("下中原位")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string BottomText
        {
            get
            {
                return Grand.JB.Replace(beamData.BottomText, true);
            }
            set { beamData.BottomText = value; }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("下部筋")]
        [Category("下中原位")]
        public string BottomBarSpec
        {
            get
            {
                return Grand.JB.Replace(beamData.GetBottomMainText(), true);
            }
            set { beamData.SetBottomMainText(value); }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("截面")]
        [Category("下中原位")]
        public string sSize
        {
            // Section text passes through unchanged, without the Grand.JB.Replace applied to the
            // other text properties.
            get { return beamData.GetBottomSizeText(); }
            set { beamData.SetBottomSizeText(value); }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("拉钩")]
        [Category("下中原位")]
        public string sRachel
        {
            get
            {
                return Grand.JB.Replace(beamData.GetBottomRachelText(), true);
            }
            set
            {
                beamData.SetBottomRachelText(value);
            }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("箍筋")]
        [Category("下中原位")]
        public string sRing
        {
            get
            {
                return Grand.JB.Replace(beamData.GetBottomRingText(), true);
            }
            set
            {
                beamData.SetBottomRingText(value);
            }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("腰筋")]
        [Category("下中原位")]
        public string sTwist
        {
            get
            {
                return Grand.JB.Replace(beamData.GetBottomTwistText(), true);
            }
            set
            {
                beamData.SetBottomTwistText(value);
            }
        }

        /// <summary>
        /// Returns and replaces beamData.hangingBars itself. Edits made through the property grid
        /// therefore reach the list that Draw, GetRingBars, ReceiveInput and the file methods use.
        /// </summary>
        [DisplayName("吊筋")]
        [Category("吊筋")]
        public BeamKouList GarvoriaKou
        {
            get { return beamData.hangingBars; }
            set { beamData.hangingBars = value; }
        }

        /// <summary>
        /// Negates the start point of the ridge returned by FindRidge. Adding it to a model point
        /// moves that start to the origin before transform is applied.
        /// </summary>
        Grand.Vector2d GetOriginOffset()
        {
            var rid = beamData.FindRidge();
            return new Grand.Vector2d(-rid.Start.X, -rid.Start.Y);
        }
        /// <summary>
        /// Maps beamData's start line into the outline frame. The point is shifted and transformed;
        /// the direction is only transformed, since it is a vector.
        /// </summary>
        internal Grand.Line2d GetStartLine()
        {
            var line = beamData.SLine;
            line.Point = (line.Point + GetOriginOffset()).Transform(transform);
            line.Vector = line.Vector.Transform(transform);
            return line;
        }
        /// <summary>
        /// Same mapping as GetStartLine, applied to beamData.ELine. BuildOutline instead trims with
        /// the ELine of GetLastRidge().
        /// </summary>
        internal Grand.Line2d GetEndLine()
        {
            var line = beamData.ELine;
            line.Point = (line.Point + GetOriginOffset()).Transform(transform);
            line.Vector = line.Vector.Transform(transform);
            return line;
        }

        public override void Draw(Snow.Geometry g)
        {
            // Read before BuildOutline, which sets needsUpdate to true. The captured value is what
            // RidgeEdge.Draw receives at the end.
            var hasSo = beamData.needsUpdate;
            // Entry 0 and entry 1 are the offset sides, entry 2 the centreline and entry 3 the
            // label triple.
            var pts = BuildOutline();
            g.SetColor(VerClass.WhiteText);

            g.DrawPolyline(pts[0], 1, false);
            g.DrawPolyline(pts[1], 1, false);
            // End caps are drawn only at ends without a pillar; a pillar end stays open.
            if (beamData.LeftPillar == null) g.DrawLine(pts[0][0], pts[1][0]);
            if (beamData.RightPillar == null) g.DrawLine(pts[0].Last(), pts[1].Last());
            if (beamData.hangingBars != null && beamData.hangingBars.Count > 0)
            {
                DrawHangingBars(g, pts[2]);
            }
            g.SetColor(VerClass.GreenAccent);
            // For each centreline segment, the GetBeiZhu note is drawn beside an aligned
            // dimension. The dimension's last argument is Width/2 + 1200, which is 1350 for a 300
            // wide beam.
            var ther = beamData.GetBeiZhu(true);
            for (int i = 0; i < pts[2].Length - 1; i++)
            {
                var n = pts[2][i + 1] - pts[2][i];
                var b = n.Normal();
                var pt = pts[2][i];
                Snow.Geometry.DrawAlignedDim(g, ref pt, ref n, StringResources.StringTable.GetString2(30202), null, beamData.Width / 2 + 1200);

                if (VerClass.IsBusy)
                {
                    g.SetColor(VerClass.GreenAccent);
                }
                // pt and n are ref arguments of DrawAlignedDim, so the text is placed from their
                // values after that call. The angle comes from b, the segment's normalised
                // direction.
                g.DrawString(ther, (pt - n.R() * 10).To3d(), 150, b.Angle(),
                    VerClass.EffectiveScale(), 9);
            }
            var ptps = pts[3];

            // ptps[0] holds the longest piece's normal, stored as a point; here it only supplies
            // the text angle.
            var tpln = new Grand.Vector2d(ptps[0].X, ptps[0].Y);
            var txt = beamData.UpText;

            // The array given to EditText carries 3 in its second slot, the code ReceiveInput maps
            // to UpText. The bottom text below uses 4.
            g.EditText(new object[] { beamData.Position, 3 });
            // Empty text is replaced by a string-table placeholder in DarkGrayLine, drawn in mode
            // one. While VerClass.IsBusy is set, the empty text is drawn as it is.
            if (string.IsNullOrEmpty(txt) && !VerClass.IsBusy)
            {
                GeometryHelpers.UseModeOne(g);
                txt = StringResources.StringTable.GetString2(30218);
                g.SetColor(VerClass.DarkGrayLine);
            }
            else
                g.SetColor(VerClass.WhiteText);

            g.DrawMString(txt,
                            ptps[1].To3d(), 150, tpln.Angle(), VerClass.EffectiveScale(), 1);
            GeometryHelpers.ResetMode(g);

            txt = beamData.BottomText;
            g.EditText(new object[] { beamData.Position, 4 });
            if (string.IsNullOrEmpty(txt) && !VerClass.IsBusy)
            {
                GeometryHelpers.UseModeOne(g);
                txt = StringResources.StringTable.GetString2(30230);
                g.SetColor(VerClass.DarkGrayLine);
            }
            else
                g.SetColor(VerClass.WhiteText);

            g.DrawMString(txt,
                            ptps[2].To3d(), 150, tpln.Angle(), VerClass.EffectiveScale(), 9);
            GeometryHelpers.ResetMode(g);
            // needsUpdate is set true after the model edge is drawn. BuildOutline keeps returning
            // its cache while this flag stays true.
            if (beamData.beamModel != null)
            {
                if (beamData.beamModel.RidgeEdge != null)
                    beamData.beamModel.RidgeEdge.Draw(g, hasSo, beamData.JieMian);

                beamData.needsUpdate = true;
            }
        }

        /// <summary>
        /// Draws each hanging bar as two groups of cross ticks at its place on the centreline.
        /// Restraint bars also get a bent profile and a length leader; other bars get a fixed
        /// label.
        /// </summary>
        void DrawHangingBars(Snow.Geometry a, Point2d[] b)
        {
            a.SetColor(VerClass.RedAccent);
            var wid = beamData.Width * 0.5;
            for (int i = 0; i < beamData.hangingBars.Count; i++)
            {

                var c = (b[1] - b[0]).Normal();
                var cd = beamData.hangingBars[i];
                var fr = b[0];
                // dibaTheta is a distance along the centreline b, and the loop finds the segment
                // that holds it. Example: segments 3000 and 2000 with dibaTheta 3500: 3500 - 3000
                // = 500 is not under 1, so len becomes 500, and p1 lies 500 past b[1]. With a
                // two-point centreline the loop is skipped and the first segment is used.
                double len = cd.dibaTheta;
                if (b.Length > 2)
                    for (int j = 0; j < b.Length - 1; j++)
                    {

                        var vr = b[j + 1] - b[j];

                        if (len - vr.Length() < 1)
                        {
                            fr = b[j];
                            c = vr.Normal();

                            break;
                        }

                        len -= vr.Length();
                    }
                // n reaches half the width across the segment, and p1 and p2 are cd.Id apart along
                // it.
                var n = c.Rotate90() * wid;
                var p1 = fr + c * len;
                var p2 = p1 + c * cd.Id;
                // Three cross ticks at each end, stepping 50 outward from p1 and from p2.
                for (int j = 0; j < 3; j++)
                {
                    var pp1 = p1 - c * j * 50;
                    var pp2 = p2 + c * j * 50;
                    a.DrawPolyline(new[] { pp1 + n, pp1 - n }, 4, false);
                    a.DrawPolyline(new[] { pp2 + n, pp2 - n }, 4, false);
                }

                // Restraint bars add a bent profile: the run p1..p2 sits 10 inside one face, with
                // 100-long cranks across to the other side and cd.Slide-long tails. A leader
                // starts at the middle of the right tail, goes 200 at 0.3π off the bar direction,
                // then 300 along it, and carries the cd.Length text.
                if (cd.IsRestraint())
                {
                    n = c.Rotate90() * (wid - 10);
                    var hg = p1 - n;
                    var f1f = p2 - n;
                    var arrs = new List<Point2d> { hg, f1f };
                    arrs.Insert(0, hg - c * 100 + n * 2);
                    arrs.Insert(0, arrs[0] - c * cd.Slide);
                    arrs.Add(f1f + c * 100 + n * 2);
                    arrs.Add(arrs.Last() + c * cd.Slide);
                    a.DrawPolyline(arrs, 4, false);
                    arrs = new List<Point2d> { arrs[4].Mid(arrs[5]) };
                    arrs.Add(arrs[0] + c.Rotate(Math.PI * 0.3) * 200);

                    arrs.Add(arrs[1] + c * 300);
                    a.DrawPolyline(arrs, 2, false);

                    // The edit array is {0, -2, item, value, index}. -2 in the second slot routes
                    // ReceiveInput to hangingBars.ApplyEdit; the third slot is 0, 1 or 2 for the
                    // length, Tesuri and fixed-label items, and the last slot is the bar index.
                    a.EditText(new object[] { 0, -2, 0, cd.Length.ToString(), i });
                    Snow.Geometry.DrawLineString(a, cd.Length.RepString, arrs[1], arrs[2], 150, 10, VerClass.EffectiveScale());
                }

                a.EditText(new object[] { 0, -2, 1, cd.Tesuri, i });
                var ps = p1.Mid(p2).To3d();
                a.DrawString(cd.Tesuri1, ps, 150, c.Angle(), VerClass.EffectiveScale(),
                    cd.IsRestraint() ? 5 : 1);
                if (!cd.IsRestraint())
                {

                    a.EditText(new object[] { 0, -2, 2, StringResources.StringTable.GetString2(30242), i });
                    a.DrawString(StringResources.StringTable.GetString2(30250), ps, 150, c.Angle(),
                        VerClass.EffectiveScale(), 9);
                }
            }

        }
        public override bool ReceiveInput(string txt, object data)
        {
            var arr = (object[])data;
            // arr[1] is the code placed in EditText during drawing: -2 from DrawHangingBars, and 3
            // and 4 from the top and bottom texts in Draw. Other codes change nothing, and true is
            // returned either way.
            switch ((int)arr[1])
            {
                case -2:
                    // Hanging-bar edits pass the whole data array and the beam height to
                    // ApplyEdit, and only when bars exist.
                    if (beamData.hangingBars != null && beamData.hangingBars.Count > 0)
                        beamData.hangingBars.ApplyEdit(txt, data, beamData.Height);
                    break;
                case 4:
                    this.BottomText = txt;
                    break;
                case 3:
                    this.UpText = txt;
                    break;

            }
            return true;
        }

        internal List<Point2d[]> BuildOutline()
        {
            if (cachedOutline != null && beamData.needsUpdate) return cachedOutline.ToList();
            var ofset = GetOriginOffset();
            // Follows RightObject from beamData, adding each piece's Start until a piece ends at a
            // BasePoint or Pillar, then adds that piece's End. Three chained pieces give four
            // centreline points. mrg ends as the piece with the largest ILength and anchors the
            // labels.
            RooBase fir = beamData;
            var arrls = new List<Point2d>();
            RooBase mrg = beamData;
            while (true)
            {
                arrls.Add((fir.Start + ofset).Transform(transform));
                if (fir.RightObject is BasePoint || fir.RightObject is Pillar)
                {
                    arrls.Add((fir.End + ofset).Transform(transform));
                    break;
                }
                else fir = (RooBase)fir.RightObject;
                if (fir.ILength > mrg.ILength) mrg = fir;
            }

            // Offsets the centreline to both sides by Width/2. The trailing 1d and 2d are passed
            // to OffsetPolyline as they stand.
            var RoomArry = new List<Point2d[]>();
            var dsd = beamData.Width / 2;
            var length1 = Snow.Utility.OffsetPolyline(arrls, dsd, 1d).ToList();
            var length2 = Snow.Utility.OffsetPolyline(arrls, -dsd, 2d).ToList();
            // setLa moves a polyline's first point to where its first segment's line meets L;
            // setLb does the same for the last point. Applied to both sides, they trim square
            // offset ends back to a skewed end line.
            Action<List<Point2d>, Grand.Line2d> setLa = (p, L) =>
                {
                    var line = new Grand.Line2d(p[1], p[0]);
                    p[0] = line.IntersectPoint(L);
                };
            Action<List<Point2d>, Grand.Line2d> setLb = (p, L) =>
            {
                var line = new Grand.Line2d(p[p.Count - 2], p[p.Count - 1]);
                p[p.Count - 1] = line.IntersectPoint(L);
            };
            var lineS = beamData.SLine;
            // Ends are trimmed only when startPoint.Angle, or the last ridge's mEnd.Angle, is
            // non-zero; square ends keep the plain offset points.
            if (beamData.startPoint.Angle != 0d)
            {
                lineS.Point = lineS.Point + ofset;
                lineS.Point = lineS.Point.Transform(transform);
                lineS.Vector = lineS.Vector.Transform(transform);
                setLa(length1, lineS);
                setLa(length2, lineS);
            }
            var lineE = beamData.GetLastRidge();
            if (lineE.mEnd.Angle != 0d)
            {
                lineS = lineE.ELine;
                lineS.Point = lineS.Point + ofset;
                lineS.Point = lineS.Point.Transform(transform);
                lineS.Vector = lineS.Vector.Transform(transform);
                setLb(length1, lineS);
                setLb(length2, lineS);
            }

            // The entry order is relied on elsewhere: Draw, FitToOutline, JoinTopRebars and the
            // bounds methods read 0 and 1 as sides, 2 as centreline and 3 as the label triple.
            RoomArry.Add(length1.ToArray());
            RoomArry.Add(length2.ToArray());
            RoomArry.Add(arrls.ToArray());
            // arr33[0] is the longest piece's normal as a point. [1] is its midpoint moved 230 +
            // Width/2 along the rotated normal, and [2] is moved 30 + Width/2 the other way; for
            // width 300 that is 380 and 180.
            var arr33 = new Point2d[3];
            var nb = mrg.GetNormal().Transform(transform);
            arr33[0] = new Point2d(nb.X, nb.Y);
            var pt2 = (mrg.Start.Mid(mrg.End) + ofset).Transform(transform);
            nb = nb.Rotate90();
            arr33[1] = pt2 + nb * (230 + dsd);
            arr33[2] = pt2 - nb * (30 + dsd);
            RoomArry.Add(arr33);
            // Caches a list copy and sets needsUpdate, so the next call returns the cache instead
            // of walking the chain again.
            cachedOutline = RoomArry.ToList();
            beamData.needsUpdate = true;
            return RoomArry;
        }

        /// <summary>
        /// The write order (base, bottom text, top text, flag, bar list) must match ReadFiele.
        /// Texts are written through the getters, so they are saved in their Grand.JB.Replace form.
        /// </summary>
        public override void WriteFiele(Snow.SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteText(this.BottomText, VerClass.TextEncoding);
            f.WriteText(this.UpText, VerClass.TextEncoding);
            bool kj = this.GarvoriaKou != null;
            f.WriteBool(kj);
            if (kj)
                this.GarvoriaKou.Write(f);
        }

        public override void ReadFiele(Snow.SnowFile f)
        {
            base.ReadFiele(f);
            // Reads in WriteFiele's order, and the texts go through the setters into beamData.
            BottomText = f.ReadText(VerClass.TextEncoding);
            UpText = f.ReadText(VerClass.TextEncoding);
            // A false flag clears GarvoriaKou.
            if (f.ReadBool())
            {
                GarvoriaKou = new BeamKouList();
                GarvoriaKou.Read(f);
            }
            else
                this.GarvoriaKou = null;
        }

        /// <summary>
        /// arr[0] collects the plan bounds of the outline, and arr[1] the elevation bounds of the
        /// areas projected to XZ. arr[1] is left untouched when the model or RidgeEdge is missing.
        /// </summary>
        internal void MergeBounds(RooBound2d[] arr)
        {

            // arr[0] receives both offset sides of the outline, as in GetOutlineBounds.
            var bd = new RooBound2d();
            var pts = BuildOutline();
            foreach (var pt in pts[0]) bd.Add(pt);
            foreach (var pt in pts[1]) bd.Add(pt);
            arr[0].Merge(bd);
            bd = new RooBound2d();
            if (beamData.beamModel == null || beamData.beamModel.RidgeEdge == null) return;
            // Elevation bounds come from RidgeEdge's outline points plus the outline offset by the
            // section's MaxHeight, each projected with ProjectToXZ.
            foreach (var pt in beamData.beamModel.RidgeEdge.OutlinePoints) bd.Add(GeometryHelpers.ProjectToXZ(pt));
            var arrs = beamData.beamModel.RidgeEdge.BuildOffsetOutline(beamData.JieMian.MaxHeight);
            foreach (var pt in arrs) bd.Add(GeometryHelpers.ProjectToXZ(pt));
            arr[1].Merge(bd);
        }

        internal void CalcRebars(BeamGangJinType Type)
        {
            // Runs only when beamData equals its own last ridge; on any other piece of a chain
            // nothing is computed.
            if (!beamData.GetLastRidge().Equals(beamData)) return;
            var Width = beamData.Width;
            var Height = beamData.Height;
            // Areas and their boundary edges for the top strands, built with a second argument of
            // true. When IsPoKouEnabled, both are rebuilt with false before the bottom, side and
            // stirrup steps.
            var RooAreaList = beamData.beamModel.RidgeEdge.GetBeamAreas(beamData.Width, true);
            var AreaLineData = Area3D.CollectBoundaryEdges(RooAreaList);


            // Built once and shared by the FitToOutline and JoinTopRebars calls in this method.
            var Points = BuildOutline();


            var roaPillar = beamData.LeftPillar;
            var columPillar = beamData.RightPillar;
            // Here huanarr is true when either pillar is missing, the opposite sense to the
            // huanarr in JoinTopRebars. It chooses free-end handling over bend splitting for
            // bottom and side bars.
            var huanarr = roaPillar == null || columPillar == null;
            var bzd = beamData.GetBeiZhu(true);
            // Top bars are built in three cases. Left-support text with no right pillar gives left
            // strands only; the mirror case gives right strands only; anything else combines the
            // span text with both support texts below.
            if ((Type == BeamGangJinType.上部筋) || (Type == BeamGangJinType.未知))
            {

                string text = null;
                BeamLayerSet set = new BeamLayerSet(), set2 = new BeamLayerSet(), set3;
                bool done = false;
                if (roaPillar != null)
                {
                    text = roaPillar.GetText(BeamText.支座右侧);
                    if (!string.IsNullOrEmpty(text))
                    {
                        set = new BeamLayerSet(text, false);
                        // Left support only: strands run from the left pillar to the far end, are
                        // joined, get free-end hooks and are lifted onto the areas. An empty
                        // result logs the CalcType.MJ warning.
                        if (columPillar == null)
                        {
                            //有左支座无右支座
                            topLeftRebars = BeamStrand.CreateFromLayers(
                                       set, roaPillar, beamData, ToolWeiZhiEnum.开始
                                       , ToolWeiZhiEnum.结束, 0, Width, Height);
                            JoinTopRebars(Points);
                            ApplyFreeEndHooks(BeamGangJinType.上部筋);
                            FitToAreas(topLeftRebars, RooAreaList, AreaLineData);
                            if (topLeftRebars == null || topLeftRebars.Count == 0)
                            {
                                var strr = string.Format(EnumHelper.GetDescription(CalcType.MJ), bzd);
                                VerClass.CurrentSelection.AddWarning(strr, LogType.Warning);
                            }
                            done = true;
                        }
                    }
                }
                // Skipped once the left-only case has run.
                if (!done && columPillar != null)
                {
                    text = columPillar.GetText(BeamText.支座左侧);
                    if (!string.IsNullOrEmpty(text))
                    {
                        set2 = new BeamLayerSet(text, false);
                        if (roaPillar == null)
                        {
                            //有右支座无左支座
                            topRightRebars =
                                      BeamStrand.CreateFromLayers(
                                      set2,
                                       beamData, columPillar, ToolWeiZhiEnum.开始
                                      , ToolWeiZhiEnum.结束, 0, Width, Height);
                            JoinTopRebars(Points);
                            ApplyFreeEndHooks(BeamGangJinType.上部筋);
                            FitToAreas(topRightRebars, RooAreaList, AreaLineData);
                            if (topRightRebars == null || topRightRebars.Count == 0)
                            {
                                var strr = string.Format(EnumHelper.GetDescription(CalcType.MJ), bzd);
                                VerClass.CurrentSelection.AddWarning(strr, LogType.Warning);
                            }
                            done = true;
                        }
                    }
                }

                // Reached with both pillars, or when a support text was empty. set and set2 stay
                // empty for a side whose pillar or text is missing.
                if (!done)
                {
                    set3 = new BeamLayerSet();
                    text = beamData.GetText(BeamText.跨上中);
                    if (!string.IsNullOrEmpty(text))
                    {
                        set3 = new BeamLayerSet(text, false);
                        // With no support text on either side, the span text becomes full-length
                        // strands, and none of the joining, splitting or area fitting below runs.
                        if (set.Count == 0 && set2.Count == 0)
                        {
                            //全跨通长
                            topMidRebars =
                                      BeamStrand.CreateFromLayers(
                                      set3, beamData, beamData,
                                      ToolWeiZhiEnum.中间
                                   , ToolWeiZhiEnum.中间, 0, Width, Height);
                            done = true;
                        }
                    }

                    if (!done)
                    {
                        // Extension merging is considered only with both pillars. In every other
                        // case that reaches here, the three lists are still rebuilt from set, set3
                        // and set2 below.
                        if (roaPillar != null && columPillar != null)
                        {

                            bool lf = false, rt = false;
                            // For KL beams with MJ_ZhiZuoYanShen set, an end whose pillar has no
                            // span beyond it uses a fifth of the span instead of the computed
                            // extension. A 6000 span gives 1200.
                            if (beamData.view.BeamType == Grand.BeamType.KL)
                            {
                                lf = GeometryHelpers.Setup.MJ_ZhiZuoYanShen &&
                                    roaPillar != null && roaPillar.LeftRidge == null;
                                rt = GeometryHelpers.Setup.MJ_ZhiZuoYanShen && columPillar != null
                                    && columPillar.RightRidge == null;
                            }
                            var layCount = Math.Max(set.Count, set2.Count);
                            var fr1 = beamData.GetMaxSideLength(true);
                            var fr2 = beamData.GetMaxSideLength(false);
                            // footlenght is the span less 5, and the extension functions get the
                            // span back as footlenght + 5.
                            var footlenght = KuaMidLenght - 5;
                            var aaa = lf ? KuaMidLenght / 5 : GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(
                                1, fr1, footlenght + 5, Width, Height, set.Count > 0 ? set[0][0].Key.Pair : new Grand.JB_ZJ());

                            var bbb = rt ? KuaMidLenght / 5 : GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(
                             1, fr2, footlenght + 5, Width, Height, set2.Count > 0 ? set2[0][0].Key.Pair : new Grand.JB_ZJ());

                            // When the first layers' left and right extensions together reach the
                            // span, the layers are regrouped. Example: span 6000 (footlenght 5995)
                            // with extensions 3200 and 3000 sums to 6200, so every layer is
                            // reassigned below.
                            if (aaa + bbb >= footlenght)
                            {

                                var strIndex = "";
                                var strIndex1 = "";
                                var strIndex2 = "";
                                // For each layer i the extensions are recomputed for level i + 1.
                                // If one side's extension reaches the span, its layer text goes
                                // into all three strings and becomes one run. If both reach it, or
                                // the sum does and the layer counts match, the larger layer is
                                // used. Otherwise the left layer stays left, the right stays
                                // right, and the middle string gets nothing for that layer.
                                // Separators come from the string table.
                                for (int i = 0; i < layCount; i++)
                                {
                                    //层数循环中

                                    var smL = set.Count > i ? set[i] : new BeamLayer();
                                    var bgL = set2.Count > i ? set2[i] : new BeamLayer();
                                    var aaa1 = !lf ? GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(
                                        i + 1, fr1, footlenght + 5, Width, Height, smL.Count > 0 ? smL[0].Key.Pair : new Grand.JB_ZJ()) :
                                        KuaMidLenght / 5;
                                    aaa = aaa1;
                                    var bbb1 = !rt ? GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(
                                    i + 1, fr2, footlenght + 5, Width, Height, bgL.Count > 0 ? bgL[0].Key.Pair : new Grand.JB_ZJ()) : KuaMidLenght / 5;
                                    bbb = bbb1;
                                    if (set3.Count > i)
                                        set3[i] = null;

                                    if (aaa >= footlenght && smL.Count > 0)
                                    {
                                        var strr = smL.ToString();
                                        // A blank layer text adds nothing to any string.
                                        if (string.IsNullOrWhiteSpace(strr)) continue;
                                        strIndex += (strIndex != "" ? StringResources.StringTable.GetString2(30258) : "") + strr;
                                        strIndex1 += (strIndex1 != "" ? StringResources.StringTable.GetString2(30264) : "") + strr;
                                        strIndex2 += (strIndex2 != "" ? StringResources.StringTable.GetString2(30270) : "") + strr;
                                    }
                                    else if (bbb >= footlenght && bgL.Count > 0)
                                    {
                                        var strr = bgL.ToString();
                                        if (string.IsNullOrWhiteSpace(strr)) continue;
                                        strIndex += (strIndex != "" ? StringResources.StringTable.GetString2(30276) : "") + strr;
                                        strIndex1 += (strIndex1 != "" ? StringResources.StringTable.GetString2(30282) : "") + strr;
                                        strIndex2 += (strIndex2 != "" ? StringResources.StringTable.GetString2(30288) : "") + strr;
                                    }
                                    else if ((aaa >= footlenght && bbb >= footlenght)
                                      || (aaa + (long)bbb >= footlenght && smL.Count == bgL.Count))
                                    {
                                        var arr = smL.Count > bgL.Count ? smL : bgL;
                                        var strr = arr.ToString();
                                        if (string.IsNullOrWhiteSpace(strr)) continue;
                                        strIndex += (strIndex != "" ? StringResources.StringTable.GetString2(30294) : "") + strr;
                                        strIndex1 += (strIndex1 != "" ? StringResources.StringTable.GetString2(30300) : "") + strr;
                                        strIndex2 += (strIndex2 != "" ? StringResources.StringTable.GetString2(30306) : "") + strr;
                                    }
                                    else
                                    {

                                        if (smL.Count > 0)
                                        {
                                            var strr = smL.ToString();
                                            strIndex += (strIndex != "" ? StringResources.StringTable.GetString2(30312) : "") + strr;
                                        }
                                        if (bgL.Count > 0)
                                        {
                                            var strr = bgL.ToString();
                                            strIndex2 += (strIndex2 != "" ? StringResources.StringTable.GetString2(30318) : "") + strr;
                                        }
                                    }


                                }
                                // The rebuilt strings replace the left, middle and right layer
                                // sets.
                                set = new BeamLayerSet(strIndex, false);
                                set3 = new BeamLayerSet(strIndex1, false);
                                set2 = new BeamLayerSet(strIndex2, false);
                            }
                        }

                        // Positions passed are 开始 to 柱 for left, 中间 to 中间 for middle, and 柱 to 结束
                        // for right. After joining, BreakAtBends splits only strands marked 开始 to
                        // 结束.
                        topLeftRebars = BeamStrand.CreateFromLayers(
                            set, roaPillar, beamData, ToolWeiZhiEnum.开始, ToolWeiZhiEnum.柱
                            , 0, Width, Height);
                        topMidRebars = BeamStrand.CreateFromLayers(
                            set3, beamData, beamData, ToolWeiZhiEnum.中间
                         , ToolWeiZhiEnum.中间, 0, Width, Height);
                        topRightRebars = BeamStrand.CreateFromLayers(
                            set2, beamData, columPillar, ToolWeiZhiEnum.柱
                         , ToolWeiZhiEnum.结束, 0, Width, Height);

                        // The warning fires only when all three lists are null or empty.
                        if ((topLeftRebars == null || topLeftRebars.Count == 0)
                            && (topMidRebars == null || topMidRebars.Count == 0)
                            && (topRightRebars == null || topRightRebars.Count == 0))
                        {
                            var strr = string.Format(EnumHelper.GetDescription(CalcType.MJ), bzd);
                            VerClass.CurrentSelection.AddWarning(strr, LogType.Warning);
                        }
                        // The order matters: pieces are joined first, the left list is split at
                        // plan bends, each list is lifted onto the areas, and only then are slope
                        // bends split. SplitAtSlopes reads the heights that FitToAreas has set.
                        JoinTopRebars(Points);
                        BreakAtBends(topLeftRebars, BeamGangJinType.上部筋);
                        FitToAreas(topLeftRebars, RooAreaList, AreaLineData);
                        FitToAreas(topMidRebars, RooAreaList, AreaLineData);
                        FitToAreas(topRightRebars, RooAreaList, AreaLineData);
                        SplitAtSlopes(topLeftRebars, BeamGangJinType.上部筋);
                        SplitAtSlopes(topMidRebars, BeamGangJinType.上部筋);
                        SplitAtSlopes(topRightRebars, BeamGangJinType.上部筋);
                    }
                }
            }

            if (GeometryHelpers.Setup.IsPoKouEnabled)
            {

                RooAreaList = beamData.beamModel.RidgeEdge.GetBeamAreas(beamData.Width, false);
                AreaLineData = Area3D.CollectBoundaryEdges(RooAreaList);


            }
            if (Type == BeamGangJinType.下部筋 || (Type == BeamGangJinType.未知))
            {

                // Bottom bars come from the 跨下中 text, with beamData standing in for a missing
                // pillar as the end object.
                var bt = beamData.GetText(BeamText.跨下中);
                if (!string.IsNullOrEmpty(bt))
                {
                    bottomRebars = BeamStrand.CreateFromLayerSet(new BeamLayerSet(bt, true),
                        (object)roaPillar ?? beamData,
                       (object)columPillar ?? beamData, 0, Width, Height);

                    // Strands with exactly one point are spread along the centreline by
                    // FitToOutline; others are left as they are.
                    foreach (var item in bottomRebars)
                        FitToOutline(item, Points);
                    // With both pillars, bars are split at plan bends and later at slopes. With a
                    // free end, ApplyFreeEndHooks cuts them back at that end instead, and neither
                    // split runs.
                    if (!huanarr) BreakAtBends(bottomRebars, BeamGangJinType.下部筋);
                    else ApplyFreeEndHooks(BeamGangJinType.下部筋);
                    // Counted before FitToAreas, for TryApplyTable when InnerBoneDivision is 2 or
                    // 3.
                    if (GeometryHelpers.Setup.InnerBoneDivision == 2 || GeometryHelpers.Setup.InnerBoneDivision == 3)
                        thirdRowCount = bottomRebars.Count(d => d.Level == 1);
                    FitToAreas(bottomRebars, RooAreaList, AreaLineData);
                    if (!huanarr) SplitAtSlopes(bottomRebars, BeamGangJinType.下部筋);

                }
                // Also reached when the text is empty; the warning depends only on the list being
                // null or empty.
                if (bottomRebars == null || bottomRebars.Count == 0)
                {
                    var strr = string.Format(EnumHelper.GetDescription(CalcType.DJ), bzd);
                    VerClass.CurrentSelection.AddWarning(strr, LogType.Warning);
                }
            }

            if (Type == BeamGangJinType.左腰筋 || (Type == BeamGangJinType.未知))
            {
                // Side-waist strands come from beamData.Twist. They are fitted to the outline and
                // areas but never split at bends here.
                sideWaistRebars = BeamStrand.CreateFromTwist(beamData.Twist, 0, Width, Height, (object)roaPillar ?? beamData,
                           (object)columPillar ?? beamData);
                halfCount = sideWaistRebars.Count / 2;
                foreach (var item in sideWaistRebars)
                {

                    FitToOutline(item, Points);
                }
                // With a free end, ApplyFreeEndHooks shortens them through BreakAtEnd.
                if (huanarr) ApplyFreeEndHooks(BeamGangJinType.左腰筋);
                FitToAreas(sideWaistRebars, RooAreaList, AreaLineData);
            }

            if (Type == BeamGangJinType.箍筋 || (Type == BeamGangJinType.未知))
            {
                // Cleared first, so a stirrup calculation that returns early leaves null and
                // triggers the warning.
                ringData = null;


                // A seed at depth (Height - stirrup height) / 2 is spread along the centreline and
                // lifted onto the areas, and its points become the stirrup path. Height 600 with a
                // stirrup height of 540 gives depth 30.
                var trib = new BeamStrand();
                trib.Depth = (Height - GeometryHelpers.Setup.GetGuJinHeight(Height)) / 2;
                trib.Points = new List<GangJinPoint> { new GangJinPoint(0d, 0d, 0d) };
                FitToOutline(trib, Points);
                FitToAreas(new List<BeamStrand> { trib }, RooAreaList, AreaLineData);
                CalcStirrups(roaPillar, columPillar, trib.Points.Select(d => d.To3d()).ToList());
                if (ringData == null)
                {
                    var strr = string.Format(EnumHelper.GetDescription(CalcType.GJ), bzd);
                    VerClass.CurrentSelection.AddWarning(strr, LogType.Warning);
                }
            }
        }

        void CalcStirrups(Pillar A, Pillar B, List<Point3d> MidPoints)
        {
            var GangJinType1 = beamData.Ring;
            // Nothing is produced when the first spacing or the first bar size is zero.
            if (GangJinType1.JJ1 == 0 || GangJinType1.JbZj1[0].ZJ == 0) return;

            var width = beamData.Width;
            var height = beamData.JieMian.MaxHeight;
            var T3 = GeometryHelpers.Setup.GetGuJinWidth(width);//截面宽根据截面设定进行判定
            var T4 = GeometryHelpers.Setup.GetGuJinHeight(height);//截面高根据截面尺寸进行判定
            var yG = height - T4;

            ushort Sg = (ushort)GeometryHelpers.Setup.GetGuJinDanZhiLen(height);//单支长度
            // U36 is the length to fill: the span, less 25 when either pillar is missing. JMLen
            // starts as that whole length, which means a single zone.
            var U36 = KuaMidLenght - (!(A != null && B != null) ? 25 : 0);//计算纵筋长
            var JMLen = U36;

            // With a second spacing and both pillars, JMLen becomes the dense-zone length. If two
            // dense zones plus one spacing reach U36, it falls back to one zone. Example: U36
            // 6000, JMLen 1500, JJ1 100: 3100 < 6000, so the zones are 1500, 3000 and 1500.
            if (GangJinType1.JJ2 > 0 && A != null && B != null)
            {
                JMLen = GeometryHelpers.Setup.GetStirrupDenseZone(width, height, KuaMidLenght);
                if (JMLen * 2 + GangJinType1.JJ1 >= U36) JMLen = U36;
            }
            ringData = new RooRingJinData();

            // With no left pillar, the path's first point is moved 25 along the first segment in
            // plan. It is kept on the sloping 3D segment by intersecting it with a vertical line.
            if (A == null)
            {
                var dir = (MidPoints[1].To2d() - MidPoints[0].To2d()).Normal();
                var lineZ = new Line3d(Vector3d.ZAxis, GeometryHelpers.ToPoint3d(MidPoints[0].To2d() + dir * 25, MidPoints[0].Z));
                var lineM = new Line3d(MidPoints[0], MidPoints[1]);
                MidPoints[0] = lineZ.Intersection(lineM);
            }
            ringData.SetOrigin(MidPoints[0]);
            // Tie data is set only with at least two side-waist strands, and only when
            // HookStraightRebarList differs from a string-table entry.
            if (sideWaistRebars != null && sideWaistRebars.Count > 1
                && GeometryHelpers.Setup.HookStraightRebarList != StringResources.StringTable.GetString2(30324))
            {
                var rachel = beamData.Rachel;
                ringData.stirrupLength = (ushort)GeometryHelpers.Setup.GetGuJinLaGouLen(width);
                ringData.specification = rachel.JZ;
                // With no tie size, the spec comes from GetHookCoverSpec and rachel.JJ1 becomes
                // twice the larger stirrup spacing: 100 and 200 give 400.
                if (rachel.ZJ == 0)
                {
                    ringData.specification = (Grand.JB_ZJ)GeometryHelpers.Setup.GetHookCoverSpec(height, width, GangJinType1.JbZj1[0].ToString());
                    rachel.JJ1 = (ushort)(Math.Max(GangJinType1.JJ1, GangJinType1.JJ2) * 2);
                }
                // interval = (round(U36 / JJ1) - 1) × (round(count / 4) + 1), rounding halves away
                // from zero. Example: U36 6000, JJ1 400, 6 side strands: (15 - 1) × (2 + 1) = 42.
                int spanCount = (int)Math.Round((double)U36 / rachel.JJ1, MidpointRounding.AwayFromZero) - 1;
                int rowCount = (int)Math.Round(sideWaistRebars.Count * 0.5 * 0.5, MidpointRounding.AwayFromZero) + 1;
                ringData.interval = (ushort)(spanCount * rowCount);
            }

            // Zone loop. zhui 0 is the first dense zone with JJ1. zhui 1 is the middle zone with
            // JJ2, plus the second size and gauge when set. zhui 2 is the closing zone, which
            // takes every remaining path point. remaining drops by each zone's length, and the
            // loop ends once it is 0, so a one-zone case stops after the first pass.
            var remaining = U36;
            var segLen = JMLen;
            var aao = (ushort)GangJinType1.JJ1;
            var bao = GangJinType1.JbZj1[0];

            // Stirrup size: width from GetGuJinWidth, and each height reduced by yG = height -
            // GetGuJinHeight(height). A zero Height2 stays zero.
            var Ran1 = new Grand.BeamSize(T3, beamData.JieMian.Height1 - yG,
                beamData.JieMian.Height2 > 0 ? beamData.JieMian.Height2 - yG : 0);

            var ban = GeometryHelpers.Setup.GJ_LL_KouJian;
            var beamType = beamData.view.BeamType;
            // Width is reduced by GJ_LL_KouJian for PRF and WRF beams when that setting is
            // non-zero, and for WRC and PRC beams when CY_KLTOLLK is set.
            if ((ban != 0 &&
               (beamType == Grand.BeamType.PRF || beamType == Grand.BeamType.WRF)) ||
               ((beamType == Grand.BeamType.WRC || beamType == Grand.BeamType.PRC) && GeometryHelpers.Setup.CY_KLTOLLK))
            {
                Ran1.Width = Ran1.Width - GeometryHelpers.Setup.GJ_LL_KouJian;
            }
            var arr = new List<List<Vector3d>>();
            var zhi = GangJinType1.Zhi;
            int zhui = 0;
            while (true)
            {
                var Gang = new List<Vector3d>();
                if (zhui == 2)
                {
                    for (int i = 1; i < MidPoints.Count; i++)
                    {
                        Gang.Add(MidPoints[i] - MidPoints[i - 1]);
                    }
                    remaining = 0;
                    segLen = 0;
                }
                else
                {
                    remaining = remaining - segLen;
                    // Walks the path: segments shorter than segLen are taken whole, and the first
                    // longer one is cut at the length left. Gang collects the zone's 3D step
                    // vectors, and the cut point becomes MidPoints[0] for the next zone. Example:
                    // segments 1000 and 2000 with segLen 1500 take the first whole and cut 500
                    // from the second.
                    while (segLen > 0 && MidPoints.Count > 1)
                    {
                        var gongPt = MidPoints[0];
                        var NextPt = MidPoints[1];
                        var dir1 = (NextPt - gongPt).To2d();


                        if (dir1.Length() < segLen)
                        {
                            MidPoints.RemoveAt(0);
                            Gang.Add(NextPt - gongPt);
                            // The plan length is rounded to a tenth before it is subtracted.
                            segLen -= GeometryHelpers.RoundToTenth(dir1.Length());
                        }
                        else
                        {
                            // The cut point is found in plan, then lifted onto the sloping segment
                            // by intersecting with a vertical line, so its Z follows the segment.
                            var newPt = GeometryHelpers.ToPoint3d(gongPt.To2d() + dir1.Normal() * segLen, gongPt.Z);
                            var laS1 = new Line3d(Vector3d.ZAxis, newPt);
                            var laS2 = new Line3d(gongPt, NextPt);
                            newPt = laS1.Intersection(laS2);
                            MidPoints[0] = newPt;
                            Gang.Add(newPt - gongPt);
                            segLen = 0;


                        }
                    }
                }

                var p = new RooRingJinStruct();
                p.isSpecial = false;
                p.Spacing = aao;
                p.gauge = (ushort)zhi;
                p.endLength = Sg;
                p.sectionSpec = new Grand.SL_JB_ZJ(0, bao.JB, bao.ZJ);
                p.mainSize = Ran1;
                // Step vectors go into ringData.segments in zone order, one list per struct.
                arr.Add(Gang.ToList());

                // style is 1 for gauge 1 and for odd gauges of 3 or more, otherwise 0: gauge 3
                // gives 1, gauge 4 gives 0.
                p.style = (ushort)((zhi - 2) % 2 == 1 || zhi == 1 ? 1 : 0);

                p = ApplyInnerDivision(p);

                // With GJ_UseZhi and more than two legs, style becomes gauge - 2 and barCount 0,
                // overriding what ApplyInnerDivision set.
                if (GeometryHelpers.Setup.GJ_UseZhi && p.gauge > 2)
                {
                    p.style = (byte)(p.gauge - 2);
                    p.barCount = 0;
                }

                ringData.AddLast(p);
                // remaining reaches 0 after the first pass for a single zone, otherwise after the
                // closing zone.
                if (remaining == 0) break;

                if (zhui == 0)
                {
                    // The middle zone is what remains after reserving the closing dense zone: 4500
                    // - 1500 = 3000 in the example above.
                    segLen = remaining - JMLen;
                    aao = (ushort)GangJinType1.JJ2;
                    // The middle zone takes JbZj1's second size when it has two. Otherwise it
                    // takes JbZj2's first size, but only when JbZj2 differs from a string-table
                    // value.
                    if (GangJinType1.JbZj1.IsTwoType)
                        bao = GangJinType1.JbZj1[1];
                    else if (GangJinType1.JbZj2 != (Grand.JB_2ZJ)StringResources.StringTable.GetString2(30330))
                        bao = GangJinType1.JbZj2[0];

                    if (GangJinType1.Zhi2 > 0)
                        zhi = GangJinType1.Zhi2;
                }
                else
                {
                    // The closing zone returns to the first spacing, size and gauge.
                    segLen = remaining;
                    bao = GangJinType1.JbZj1[0];
                    aao = (ushort)GangJinType1.JJ1;
                    zhi = GangJinType1.Zhi;
                }
                zhui++;
            }
            ringData.segments = arr;
        }

        RooRingJinStruct ApplyInnerDivision(RooRingJinStruct ap)
        {
            // Gauge 2 or less has no inner legs. Gauge 3 with style set is also returned
            // unchanged.
            if (ap.gauge <= 2 || (ap.style > 0 && ap.gauge < 4)) return ap;
            // Division 1 computes widths directly. Division 2 uses secondRowCount, 3 the larger of
            // the two row counts, and 4 the larger of thirdRowCount and the gauge, each tried in
            // TryApplyTable first. CalcRingWidths is the result when no table row matches, and for
            // any other setting.
            switch (GeometryHelpers.Setup.InnerBoneDivision)
            {
                case 1:
                    return CalcRingWidths(ap);
                case 2:
                case 3:
                    var count = GeometryHelpers.Setup.InnerBoneDivision == 2 ? secondRowCount : Math.Max(secondRowCount, thirdRowCount);
                    if (TryApplyTable(ref ap, count)) return ap;
                    break;
                case 4:
                    if (TryApplyTable(ref ap, Math.Max(thirdRowCount, ap.gauge))) return ap;
                    break;
            }
            return CalcRingWidths(ap);
        }

        internal RooRingJinStruct CalcRingWidths(RooRingJinStruct aa)
        {
            var YL = GeometryHelpers.Setup.MainStepSize;
            // The inner width is the outer width less two MainStepSize covers. The inner stirrup
            // spans one of the gauge - 1 gaps plus both covers and GJ_NG_WidthAdd, then is rounded
            // by RoundLengthToSteps with GJ_NG_QuZhengMoShu, or {1} when that is null. Example:
            // width 300, step 25, gauge 4: 250 / 3 = 83.3, and 83 + 50 = 133 before the add.
            double innerWidth = aa.mainSize.Width - (2 * YL);
            // barCount is half the inner legs, rounded down: gauge 5 gives 1.
            aa.barCount = (byte)((aa.gauge - 2) / 2);

            var gc = innerWidth / (aa.gauge - 1);
            int lg = (int)gc + (2 * YL);
            lg += GeometryHelpers.Setup.GJ_NG_WidthAdd;
            var QF = GeometryHelpers.Setup.GJ_NG_QuZhengMoShu ?? new[] { 1 };
            aa.secondarySize = new Grand.BeamSize
            {
                Width = GeometryHelpers.Setup.RoundLengthToSteps(lg, QF),
                Height1 = aa.mainSize.Height1,
                Height2 = aa.mainSize.Height2,
            };

            return aa;
        }

        bool TryApplyTable(ref RooRingJinStruct aa, int index)
        {
            // Only gauges 3, 4 and 6 have tables; any other gauge returns false and leaves aa
            // unchanged.
            if (aa.gauge == 3 || aa.gauge == 4 || aa.gauge == 6) { }
            else return false;
            // In each row, the first two columns are matched against index and the remaining gauge
            // - 2 columns are copied out.
            int[,] data3 =
            {
                {5,5,2},
            };

            int[,] data4 ={
                {5,5,1,2},
                {5,4,1,2},
                {4,5,1,2},
                {6,6,2,1},
                {6,5,1,3},
                {6,4,2,1},
                {5,6,1,3},
                {4,6,2,1},
                {7,7,2,2},
                {7,6,2,2},
                {7,5,2,2},
                {8,8,2,3},
                {8,7,2,3},
                {8,6,2,3},
                {9,9,3,2},
                {9,8,3,2},
                {9,7,3,2},
                {10,10,3,3},
                {10,9,3,3},
                {10,8,3,3},
            };

            int[,] data6 ={
                {7,7,1,1,2,1},
                {7,6,1,1,2,1},
                {8,8,1,1,3,1},
                {8,7,1,1,3,1},
                {8,6,1,1,3,1},
                {9,9,1,2,2,2},
                {9,8,1,2,2,2},
                {9,7,1,2,2,2},
                {10,10,1,2,3,2},
                {10,9,1,2,3,2},
                {10,8,1,2,3,2},
            };

            var data = aa.gauge == 3 ? data3 :
                aa.gauge == 4 ? data4 : data6;
            int[] arr = null;
            bool r = false;
            // The first row whose first column equals index and whose second column is not above
            // it is used. Example: gauge 4 with index 6 stops at {6,6,2,1} before {6,5,1,3},
            // giving arr {2,1}.
            for (int i = 0; i < data.GetLength(0); i++)
            {
                if (data[i, 0] == index && data[i, 1] <= index)
                    r = true;
                if (r)
                {
                    arr = new int[aa.gauge - 2];
                    for (int j = 0; j < aa.gauge - 2; j++)
                    {
                        arr[j] = data[i, j + 2];
                    }
                    break;
                }
            }
            if (!r) return false;
            var YL = GeometryHelpers.Setup.MainStepSize;
            double innerWidth = aa.mainSize.Width - (2 * YL);

            // The width uses index - 1 gaps times sh, which is arr[1] when present and arr[0]
            // otherwise. Example: width 300, step 25, index 6, sh 1: 250 / 5 = 50, and 50 + 50 =
            // 100 before GJ_NG_WidthAdd and rounding.
            double gc = innerWidth / (index - 1);
            int sh = arr.Length > 1 ? arr[1] : arr[0];
            int lg = (int)gc * sh + (2 * YL);
            lg += GeometryHelpers.Setup.GJ_NG_WidthAdd;

            var QF = GeometryHelpers.Setup.GJ_NG_QuZhengMoShu ?? new[] { 1 };
            aa.secondarySize = new Grand.BeamSize
            {
                Width = GeometryHelpers.Setup.RoundLengthToSteps(lg, QF),
                Height1 = aa.mainSize.Height1,
                Height2 = aa.mainSize.Height2,
            };
            // barCount as in CalcRingWidths. aa is changed only when a row matched.
            aa.barCount = (byte)((aa.gauge - 2) / 2);


            return r;
        }


        List<Tuple<BeamStrand[], int>> PairTopRebars()
        {

            // Each tuple holds {left, middle, right} with null gaps, plus a code JoinTopRebars
            // switches on. Code 0: all three joinable, or a lone left piece. Code 1: left joined
            // to middle, with the right absent or only parallel. Code 2: middle joined to a right
            // piece. Code 3: any looser pairing, or a lone right piece.
            var data = new List<Tuple<BeamStrand[], int>>();
            // Working copies: pieces are removed as they are paired, so each piece ends up in at
            // most one tuple.
            var leftList = topLeftRebars.ToList();
            var midList = topMidRebars.ToList();
            var rightList = topRightRebars.ToList();


            for (int i = 0; i < leftList.Count; i++)
            {
                var ip = leftList[i];
                var ip2 = ip.FindJoinableIndex(midList);
                if (ip2 == -1) continue;
                var leng = 1;
                // RemoveAt(i--) keeps the loop index on the next piece after a removal.
                leftList.RemoveAt(i--);
                var mp = new BeamStrand[3] { ip, midList[ip2], null };
                midList.RemoveAt(ip2);
                var ip3 = ip.FindJoinableIndex(rightList);
                if (ip3 != -1)
                {
                    mp[2] = rightList[ip3];
                    rightList.RemoveAt(ip3);
                    leng = 0;
                }
                data.Add(new Tuple<BeamStrand[], int>
                    (mp, leng));
            }
            // Left-middle pairs still without a right piece take the closest parallel right piece
            // and keep code 1.
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].Item1[2] != null) continue;
                if (rightList.Count == 0) break;
                var sima = data[i].Item1[0].FindClosestParallelIndex(rightList);
                if (sima == -1) continue;
                data[i].Item1[2] = rightList[sima];
                rightList.RemoveAt(sima);
            }
            // Leftover left pieces pair with the closest parallel middle piece; when there is
            // none, they stand alone under code 0.
            for (int i = 0; i < leftList.Count; i++)
            {
                var sim = leftList[i];
                leftList.RemoveAt(i--);
                var sima = sim.FindClosestParallelIndex(midList);
                if (sima == -1)
                {
                    data.Add(new Tuple<BeamStrand[], int>
                      (new BeamStrand[3] { sim, null, null }, 0));
                    continue;
                }
                var sim3 = midList[sima];
                int leng = 2;
                var sim2 = sim3.FindJoinableIndex(rightList);
                if (sim2 == -1)
                {
                    sim2 = sim.FindJoinableIndex(rightList);
                    if (sim2 == -1)
                        sim2 = sim3.FindClosestParallelIndex(rightList);
                    leng = 3;
                }

                data.Add(new Tuple<BeamStrand[], int>
                      (new BeamStrand[3] { sim, sim3,
                          sim2 == -1 ? null : rightList[sim2] }, leng));
                midList.RemoveAt(sima);
                if (sim2 != -1)
                    rightList.RemoveAt(sim2);

            }

            // Leftover middle pieces take a joinable right piece (code 2), or failing that the
            // closest parallel one (code 3).
            for (int i = 0; i < midList.Count; i++)
            {
                var sim3 = midList[i];
                midList.RemoveAt(i--);
                int sima = sim3.FindJoinableIndex(rightList);
                int leng = 2;
                if (sima == -1)
                {
                    sima = sim3.FindClosestParallelIndex(rightList);
                    leng = 3;
                }
                data.Add(new Tuple<BeamStrand[], int>
                      (new BeamStrand[3] { null, sim3,
                       sima == -1 ? null : rightList[sima] }, leng));
                if (sima != -1) rightList.RemoveAt(sima);
            }
            // Right pieces still unpaired stand alone under code 3.
            rightList.ForEach(d => data.Add(new Tuple<BeamStrand[], int>
                  (new BeamStrand[3] { null, null, d }, 3)));
            return data;
        }

        /// <summary>
        /// Puts the joined strand A into a list in place of source piece B. If B equals A, it stays
        /// unless shorter than 50; otherwise B's slot takes A. A null B changes nothing.
        /// </summary>
        void ReplaceOrRemove(List<BeamStrand> List, BeamStrand A, BeamStrand B)
        {
            if (B == null) return;

            if (A.Equals(B))
            {
                if (A.GetLength() < 50) List.Remove(B);
            }
            else
            {
                var indexs = List.IndexOf(B);
                if (indexs != -1) List[indexs] = A;
            }
        }


        void JoinTopRebars(List<Point2d[]> points)
        {
            var roaPillar = beamData.LeftPillar;
            var columPillar = beamData.RightPillar;

            // Here huanarr means both pillars exist.
            var huanarr = roaPillar != null && columPillar != null;

            var fr1 = beamData.GetMaxSideLength(true);
            var fr2 = beamData.GetMaxSideLength(false);
            // The full span length. The extensions aaa and bbb are compared with it to decide
            // whether each break line is moved in from the outline end.
            var footlength = KuaMidLenght;
            var ArrColl = PairTopRebars();
            var width = beamData.Width;
            var height = beamData.Height;
            bool lf = false, rt = false;
            if (beamData.view.BeamType == Grand.BeamType.KL)
            {
                lf = GeometryHelpers.Setup.MJ_ZhiZuoYanShen &&
                    roaPillar != null && roaPillar.LeftRidge == null;
                rt = GeometryHelpers.Setup.MJ_ZhiZuoYanShen && columPillar != null
                    && columPillar.RightRidge == null;
            }
            foreach (var item in ArrColl)
            {
                // cengshu is the level of the first non-null piece.
                var cengshu = item.Item1[0] != null ? item.Item1[0].Level :
                    (item.Item1[1] != null ? item.Item1[1].Level : item.Item1[2].Level);
                var bg1 = 0;
                var bg2 = 0;
                // Level-1 groups with a middle piece and no left or right piece shorten that
                // side's extension by GetJiaLiJin, keyed by the middle piece's profile and its
                // start or end kind.
                if (item.Item2 != 0 && item.Item1[1] != null
                    && cengshu == 1)
                {
                    if (item.Item1[0] == null)
                    {
                        bg1 = GeometryHelpers.Setup.GetJiaLiJin(beamData.view.BeamType,
                            new LayerKey(item.Item1[1].Profile, item.Item1[1].StartKind));
                    }
                    if (item.Item1[2] == null)
                    {
                        bg2 = GeometryHelpers.Setup.GetJiaLiJin(beamData.view.BeamType,
                            new LayerKey(item.Item1[1].Profile, item.Item1[1].EndKind));
                    }
                }

                // The profile of the first non-null piece feeds the extension lookups.
                Grand.JB_ZJ jbzj = new Grand.JB_ZJ();
                if (item.Item1 != null)
                {
                    foreach (var outs in item.Item1)
                    {
                        if (outs != null)
                        {
                            jbzj = outs.Profile;
                            break;
                        }
                    }
                }
                var aaa = (lf ? KuaMidLenght / 5 : GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(
                    cengshu, fr1, footlength, width, height, jbzj)) - bg1;
                var bbb = (rt ? KuaMidLenght / 5 : GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(
                 cengshu, fr2, footlength, width, height, jbzj)) - bg2;


                // Tao is a seed spread along the centreline, and it and its clone locate the two
                // break lines.
                var Tao = new BeamStrand
                { Points = new List<GangJinPoint> { new GangJinPoint(0, 0) } };
                FitToOutline(Tao, points);

                BeamStrand outLine = null;
                Grand.Line2d breakLeft = new Grand.Line2d(), breakright = new Grand.Line2d();
                // With a free end the extensions are fixed: the free side gets cover + (level - 1)
                // × allowance, and the other side the rest of the span. Example: cover 25,
                // allowance 25, level 2, no left pillar: aaa 50, bbb = span - 50.
                if (!huanarr)
                {
                    if (roaPillar == null)
                    {
                        aaa = GeometryHelpers.Setup.CY_XTLBaoHuCeng + (cengshu - 1) * GeometryHelpers.Setup.ContractionAllowance;
                        bbb = footlength - aaa;
                    }
                    else
                    {
                        bbb = GeometryHelpers.Setup.CY_XTLBaoHuCeng + (cengshu - 1) * GeometryHelpers.Setup.ContractionAllowance;
                        aaa = footlength - bbb;
                    }
                }
                // The break lines are perpendicular to the centreline. One sits at Tao's first
                // point after ExtendStart(aaa), the other at newLine's last point after
                // ExtendEnd(bbb). When an extension reaches the span length the call is skipped,
                // and the line stays at the outline end.
                var newLine = Tao.Clone();
                if (aaa < footlength)
                    Tao.ExtendStart(aaa, false);
                if (bbb < footlength)
                    newLine.ExtendEnd(bbb, false);
                breakLeft = new Grand.Line2d(Tao.PointAt(0).To2d(),
                    (Tao.PointAt(0).To2d() - Tao.PointAt(1).To2d()).Rotate90());
                breakright = new Grand.Line2d(newLine.PointAt(-1).To2d(),
                    (newLine.PointAt(-2).To2d() - newLine.PointAt(-1).To2d()).Rotate90());
                // Code 0: the left piece is the run. With a middle piece, or when its extension
                // covers the span, it runs to the right end, tagged with the right pillar or
                // beamData. Otherwise it is cut at the left break line.
                if (item.Item2 == 0)
                {

                    outLine = item.Item1[0];
                    FitToOutline(outLine, points);
                    if (item.Item1[1] == null)
                    {
                        if (aaa >= footlength)
                        {
                            outLine.EndPosition = ToolWeiZhiEnum.结束;
                            outLine.EndTag = (object)columPillar ?? beamData;
                        }
                        else
                            outLine.TrimStartToLine(breakLeft, true);
                    }
                    else
                    {
                        outLine.EndPosition = ToolWeiZhiEnum.结束;
                        outLine.EndTag = (object)columPillar ?? beamData;
                    }


                }
                else
                    if (item.Item2 == 1)
                    {
                        // Code 1: the left piece is cut at the right break line. If a right piece
                        // exists, the left piece is joined to it; otherwise it takes the middle
                        // piece's end position and tag.
                        outLine = item.Item1[0];
                        FitToOutline(outLine, points);
                        outLine.TrimEndToLine(breakright, false);
                        if (item.Item1[2] != null)
                        {
                            FitToOutline(item.Item1[2], points);
                            item.Item1[2].TrimEndToLine(breakright, true);
                            outLine.ExtendJoin(item.Item1[2]);
                        }
                        else
                        {
                            outLine.EndPosition = item.Item1[1].EndPosition;
                            outLine.EndTag = item.Item1[1].EndTag;
                        }
                    }
                    else
                        if (item.Item2 == 2)
                        {
                            // Code 2: the middle piece is the base, and it keeps the right piece's
                            // end data when there is one. A left piece is then either cut at the
                            // left break line and extended into the base, or, when its extension
                            // covers the span, given the right piece's end data.
                            outLine = item.Item1[1];
                            FitToOutline(outLine, points);
                            if (item.Item1[2] == null)
                            {
                                outLine.TrimEndToLine(breakright, false);
                            }
                            else
                            {
                                outLine.TrimStartToLine(breakLeft, false);
                                outLine.EndPosition = item.Item1[2].EndPosition;
                                outLine.EndTag = item.Item1[2].EndTag;
                            }
                            if (item.Item1[0] != null)
                            {
                                FitToOutline(item.Item1[0], points);
                                if (aaa < footlength)
                                {
                                    item.Item1[0].TrimStartToLine(breakLeft, true);
                                    item.Item1[0].ExtendJoin(outLine);
                                }
                                else
                                {
                                    item.Item1[0].EndPosition = item.Item1[2].EndPosition;
                                    item.Item1[0].EndTag = item.Item1[2].EndTag;
                                }
                                outLine = item.Item1[0];
                            }
                            else
                                outLine.TrimStartToLine(breakLeft, false);


                        }
                        else
                        {
                            // Code 3: each present piece is cut at its break line or lines and
                            // chained left to right with ExtendJoin.
                            if (item.Item1[0] != null)
                            {
                                FitToOutline(item.Item1[0], points);
                                item.Item1[0].TrimStartToLine(breakLeft, true);
                                outLine = item.Item1[0];
                            }
                            if (item.Item1[1] != null)
                            {
                                FitToOutline(item.Item1[1], points);
                                item.Item1[1].TrimStartToLine(breakLeft, false);
                                item.Item1[1].TrimEndToLine(breakright, false);
                                if (outLine == null) outLine = item.Item1[1];
                                else outLine.ExtendJoin(item.Item1[1]);
                            }
                            if (item.Item1[2] != null)
                            {

                                FitToOutline(item.Item1[2], points);
                                item.Item1[2].TrimEndToLine(breakright, true);
                                if (outLine == null) outLine = item.Item1[2];
                                else outLine.ExtendJoin(item.Item1[2]);
                            }
                        }
                // The joined run is written back into every list that held one of its pieces.
                if (outLine == null) { continue; }
                ReplaceOrRemove(topLeftRebars, outLine, item.Item1[0]);
                ReplaceOrRemove(topMidRebars, outLine, item.Item1[1]);
                ReplaceOrRemove(topRightRebars, outLine, item.Item1[2]);

            }


            // Row counts for TryApplyTable. Division 4 counts level-1 strands spanning 开始 to 结束.
            // Otherwise, with both pillars, it counts level-1 strands in the left list; with a
            // free end, the larger of each side's level-1 strands longer than a sixth of the span
            // (1000 for 6000).
            if (GeometryHelpers.Setup.InnerBoneDivision > 1)
            {
                if (GeometryHelpers.Setup.InnerBoneDivision == 4)
                {
                    thirdRowCount = (roaPillar == null ? topRightRebars : topLeftRebars).Count(d =>
                        d.StartPosition == ToolWeiZhiEnum.开始 && d.EndPosition == ToolWeiZhiEnum.结束 && d.Level == 1);
                }
                else
                {
                    if (huanarr)
                        secondRowCount = (roaPillar == null ? topRightRebars : topLeftRebars).Count(d => d.Level == 1);
                    else
                    {
                        var tt = footlength / 6;
                        secondRowCount = Math.Max(topRightRebars.Count(d => d.Level == 1 && d.GetLength() > tt),
                            topLeftRebars.Count(d => d.Level == 1 && d.GetLength() > tt));
                    }
                }
            }



        }

        /// <summary>
        /// Expands only one-point seeds: the seed's Y is the offset from the centreline and its Z
        /// the height. The offset polyline's ends are clipped to the lines joining the two outline
        /// sides, so the ends follow skewed cuts. Strands with any other point count are left
        /// alone.
        /// </summary>
        static void FitToOutline(BeamStrand a, List<Point2d[]> points)
        {
            if (a.Points.Count != 1) return;
            var Pts = Snow.Utility.OffsetPolyline(points[2], a.PointAt(0).Y, 1d).ToList();
            var line = new Grand.Line2d(points[0][0], points[1][0]);
            var line2 = new Grand.Line2d(points[0].Last(), points[1].Last());
            Pts[0] = line.IntersectPoint(new Grand.Line2d(Pts[1], Pts[0]));
            Pts[Pts.Count - 1] =
                line2.IntersectPoint(new Grand.Line2d(Pts[Pts.Count - 2], Pts[Pts.Count - 1]));
            var Z = a.PointAt(0).Z;
            a.Points = Pts.Select(b => new GangJinPoint(b.X, b.Y, Z)).ToList();
        }

        void BreakAtBends(List<BeamStrand> ListData, BeamGangJinType GjType)
        {

            // Returns when IsNotLastRidge() is false, or when there are fewer than two strands.
            if (!beamData.IsNotLastRidge()) return;

            if (ListData.Count < 2) return;

            var MxZhi = ListData.Max(d => d.Level);

            // For each level, strands are ordered across the width along the direction from the
            // first strand's start to the second's, so index 0 and the last index are the
            // outermost.
            for (int j = 1; j < MxZhi + 1; j++)
            {
                var gp = ListData.Where(d => d.Level == j).ToList();
                if (gp.Count < 2) continue;
                var Pt = gp[0].PointAt(0);
                var Vector = (gp[1].PointAt(0) - Pt).To2d().Normal();
                gp = gp.OrderBy(d => (d.PointAt(0) - Pt).To2d() * Vector).ToList();
                var Tribs = new List<Tuple<BeamStrand, List<int[]>>>();

                for (int i = 0; i < gp.Count; i++)
                {
                    var p = gp[i];
                    // Only strands with at least three points and positions 开始 to 结束 are split.
                    if (p.Points.Count < 3) continue;
                    if (p.StartPosition == ToolWeiZhiEnum.开始 && p.EndPosition == ToolWeiZhiEnum.结束)
                    {
                        var indexPt = new List<int[]>();


                        int lastIndex = 0,
                            lastLR = -1;
                        for (int j1 = 1; j1 < p.Points.Count - 1; j1++)
                        {
                            // A vertex is skipped when it, or the point before it, has a Bulge
                            // above 2 in size.
                            if (Math.Abs(p.PointAt(j1).Bulge) > 2 ||
                                Math.Abs(p.PointAt(j1 - 1).Bulge) > 2) continue;
                            var pt1 = p.PointAt(j1 - 1).To2d();
                            var pt2 = p.PointAt(j1).To2d();
                            var pt3 = p.PointAt(j1 + 1).To2d();
                            var vr1 = (pt1 - pt2).Normal();
                            var vr2 = (pt3 - pt2).Normal();
                            // vr1 and vr2 point from the vertex to its neighbours, so a straight
                            // run measures 180°. Only a fold at or below QT_WG_Angle counts.
                            if (StaticDebugClass.ToDegrees(vr1.Angle(vr2))
                                 >
                                 GeometryHelpers.Setup.QT_WG_Angle) continue;

                            // The cross product's sign gives the turn side. A bend turning outward
                            // on the first or last strand is ignored, and lr is 0 for a positive
                            // turn.
                            var yz = vr1 % vr2;
                            if (i == 0 && yz > 0

                                || (i == gp.Count - 1 && yz < 0)
                                ) continue;
                            var lr = yz > 0 ? 0 : 1;

                            // Each record is {start index, end index, side at start, side at end};
                            // the first has start side -1, and the closing record, ending at
                            // Points.Count, has end side -1. Example: bends at 1 and 3 of a
                            // 5-point strand give {0,1,-1,a}, {1,3,a,b}, {3,5,b,-1}.
                            indexPt.Add(new[] { lastIndex, j1, lastLR, lr });
                            lastIndex = j1;
                            lastLR = lr;
                        }

                        if (lastIndex != 0)
                            indexPt.Add(new[] { lastIndex, p.Points.Count, lastLR, -1 });

                        if (indexPt.Count > 0)
                            Tribs.Add(new Tuple<BeamStrand, List<int[]>>(p, indexPt));
                    }

                }
                // Splitting waits until every strand of the level has been scanned, since it
                // changes the lists.
                Tribs.ForEach(d => ApplyBreaks(d.Item1, d.Item2, GjType));

            }

        }

        /// <summary>
        /// Removes the original and adds one clone per record, cut by RemovePoints. Top pieces are
        /// placed by their ends: the first record (no start side) goes to the left list, the last
        /// (no end side) to the right list, and the rest to the middle list.
        /// </summary>
        void ApplyBreaks(BeamStrand A, List<int[]> breakData, BeamGangJinType Type)
        {
            switch (Type)
            {
                case BeamGangJinType.下部筋:
                    bottomRebars.Remove(A);
                    break;
                case BeamGangJinType.上部筋:
                    topLeftRebars.Remove(A);
                    topMidRebars.Remove(A);
                    topRightRebars.Remove(A);

                    break;
            }
            for (int i = 0; i < breakData.Count; i++)
            {
                var cc = breakData[i];
                var newLine = A.Clone();
                newLine.RemovePoints(cc);
                switch (Type)
                {
                    case BeamGangJinType.下部筋:
                        bottomRebars.Add(newLine);
                        break;
                    case BeamGangJinType.上部筋:
                        if (cc[2] == -1)
                            topLeftRebars.Add(newLine);
                        else if (cc[3] == -1)
                            topRightRebars.Add(newLine);
                        else topMidRebars.Add(newLine);
                        break;
                }
            }
        }
        #region 增加集机那些配筋让计算计算跳有交集的筋并更改相关的数据区
        void FitToAreas(List<BeamStrand> ListData, List<Area3D> RooAreaList, List<Tuple<Area3D, Grand.SegmentLine2d>> AreaLineData)
        {
            // Strands for which IsReversed is true are passed over. Each strand is flagged with
            // IsReversed(true) before any of its points change.
            if (ListData.Count(d => !d.IsReversed) == 0) return;
            foreach (var gangjin in ListData)
            {

                if (gangjin.IsReversed) continue;
                gangjin.IsReversed = true;
                // lulit gathers every point placed on an area; it is deduplicated and then used to
                // skip those points in the later lift pass.
                var lulit = new List<GangJinPoint>();
                for (int i = 0; i < gangjin.Points.Count - 1; i++)
                {
                    bool ss = false;
                    // Each segment, lengthened with ExtendSegment(line, 5), is tested against
                    // every area boundary edge. A single crossing is lifted onto that area's
                    // plane. It then either replaces the point it hits, whose index HitTestPoint
                    // returns in Bulge, or is inserted after i, after which the same segment is
                    // scanned again.
                    var line = new Grand.SegmentLine2d(gangjin.PointAt(i).To2d(), gangjin.PointAt(i + 1).To2d());
                    var line2 = StaticDebugClass.ExtendSegment(line, 5);
                    foreach (var area in AreaLineData)
                    {
                        //与区线段有交集
                        var interessSeg = area.Item2;
                        if (line2.isIntersect(interessSeg) == 0) continue;
                        //只允许单出点
                        var inters = line2.IntersectPoint(interessSeg);
                        if (inters == null || inters.Length == 2) continue;
                        //获得交点
                        var iPt = inters[0];
                        var gaob = gangjin.HitTestPoint(iPt);
                        // A hit whose Bulge is -1 is passed over.
                        if (gaob != null && gaob.Value.Bulge == -1) continue;
                        var neizhan = new GangJinPoint(area.Item1.LiftToPlane(iPt));
                        lulit.Add(neizhan);
                        if (gaob != null)
                            gangjin.Points[(int)gaob.Value.Bulge] = neizhan;
                        else
                        {
                            gangjin.Points.Insert(i + 1, neizhan);
                            ss = true;
                            break;
                        }

                    }

                    if (ss)
                        i--;
                }

                // insertidex tracks lifted ends: 1 for the start, 2 for the end, 3 for both, and
                // the scan stops at 3. Each end is tested 5 inward against each area's plan
                // polygon and, on a hit, lifted onto that area and rounded to a tenth.
                int insertidex = 0;
                var p1 = gangjin.PointAt(0).To2d();
                var p2 = gangjin.PointAt(-1).To2d();

                var v1 = (gangjin.PointAt(1).To2d() - p1).Normal();
                var v2 = (gangjin.PointAt(-2).To2d() - p2).Normal();
                foreach (var area in RooAreaList)
                {
                    if (insertidex > 2) break;
                    var rx = area.ProjectToXYPolygon();
                    // 首尾
                    if (insertidex != 1 && (IntersiveType)rx.PointInPolygon(p1 + v1 * 5) != IntersiveType.空)
                    {
                        var v3 = area.LiftToPlane(p1);
                        var gp = gangjin.PointAt(0);
                        gp.X = GeometryHelpers.RoundToTenth(v3.X);
                        gp.Y = GeometryHelpers.RoundToTenth(v3.Y);
                        gp.Z = GeometryHelpers.RoundToTenth(v3.Z);
                        gangjin.SetPointAt(0, gp);
                        insertidex++;
                        lulit.Add(gp);

                    }

                    if (insertidex < 2 && (IntersiveType)rx.PointInPolygon(p2 + v2 * 5) != IntersiveType.空)
                    {
                        var v3 = area.LiftToPlane(p2);
                        var gp = gangjin.PointAt(-1);
                        gp.X = GeometryHelpers.RoundToTenth(v3.X);
                        gp.Y = GeometryHelpers.RoundToTenth(v3.Y);
                        gp.Z = GeometryHelpers.RoundToTenth(v3.Z);
                        gangjin.SetPointAt(-1, gp);
                        insertidex += 2;
                        lulit.Add(gp);

                    }
                }
                // Later entries within 2 in plan of an earlier one are removed; the final entry is
                // not checked.
                for (int i = 0; i < lulit.Count; i++)
                {
                    var p = lulit[i].To2d();
                    for (int j = i + 1; j < lulit.Count - 1; j++)
                        if (GeometryHelpers.IsNear2d(p, lulit[j].To2d(), 2))
                            lulit.RemoveAt(j--);
                }



                // An end not lifted onto an area takes the Z of its neighbour.
                if (insertidex == 2 || insertidex == 0)
                {
                    var arc = gangjin.PointAt(0);
                    arc.Z = gangjin.PointAt(1).Z;
                    gangjin.SetPointAt(0, arc);
                }
                if (insertidex == 1 || insertidex == 0)
                {
                    var arc = gangjin.PointAt(-1);
                    arc.Z = gangjin.PointAt(-2).Z;
                    gangjin.SetPointAt(-1, arc);
                }


                // Points not already in lulit (within 3 in plan) are lifted onto each area whose
                // plan polygon holds them, rounded to a tenth.
                if (lulit.Count != gangjin.Points.Count)
                    for (int t = 0; t < gangjin.Points.Count; t++)
                    {
                        if (lulit.Count(d => GeometryHelpers.IsNear2d(d.To2d(), gangjin.Points[t].To2d(), 3)) != 0) continue;
                        foreach (var rooAreaItem in RooAreaList)
                        {
                            var pol = rooAreaItem.ProjectToXYPolygon();
                            if (pol.PointInPolygon(gangjin.Points[t].To2d()) != 0)
                            {
                                var v3 = rooAreaItem.LiftToPlane(gangjin.Points[t].To2d());
                                var gp = gangjin.Points[t];
                                gp.X = GeometryHelpers.RoundToTenth(v3.X);
                                gp.Y = GeometryHelpers.RoundToTenth(v3.Y);
                                gp.Z = GeometryHelpers.RoundToTenth(v3.Z);
                                gangjin.Points[t] = gp;
                            }

                        }
                    }
                // Elevation pass. From j, consecutive plan-collinear segments (|cos| of at least
                // 0.9996, about 1.6°) are gathered in XZ and offset by -Depth with
                // OffsetPolygonEnds, and j then jumps to the run's end.
                for (int j = 1; j < gangjin.Points.Count; j++)
                {
                    var ay = new List<Grand.Point2d>
                    {
                        gangjin.Points[j-1].To2dXZ(),
                        gangjin.Points[j].To2dXZ()
                    };
                    var jj = j;
                    for (; jj < gangjin.Points.Count - 1; jj++)
                    {
                        var j1 = jj + 1;
                        var dd1 = (gangjin.Points[j1].To2d() - gangjin.Points[j1 - 1].To2d()).Normal();
                        var dd2 = (gangjin.Points[j1 - 1].To2d() - gangjin.Points[j1 - 2].To2d()).Normal();
                        if (Math.Abs(dd1 * dd2) < 0.9996) break;
                        ay.Add(gangjin.Points[j1].To2dXZ());
                    }
                    var points = GeometryHelpers.OffsetPolygonEnds(ay, -gangjin.Depth).ToList();
                    // When the offset returns a different number of points, end points whose XZ
                    // direction disagrees with the offset's end direction are dropped from both
                    // the strand and the run.
                    if (points.Count != ay.Count)
                    {
                        //判定端头点
                        if (j == 1)
                        {

                            var Dir1 = (points[0] - points[1]).Normal();
                            while (true)
                            {

                                var Dir2 = (ay[0] - ay[1]).Normal();
                                if (Math.Abs(Dir1 * Dir2) > 0.9996) break;
                                gangjin.Points.RemoveAt(0);
                                ay.RemoveAt(0);
                            }

                        }
                        if (jj == gangjin.Points.Count - 1)
                        {
                            var Dir1 = (points[points.Count - 1] - points[points.Count - 2]).Normal();
                            while (true)
                            {
                                var index = ay.Count;
                                var Dir2 = (ay[index - 1] - ay[index - 2]).Normal();
                                if (Math.Abs(Dir1 * Dir2) > 0.9996) break;
                                gangjin.Points.RemoveAt(gangjin.Points.Count - 1);
                                ay.RemoveAt(index - 1);
                            }
                        }

                    }

                    // Offset points write back X and Z, rounded to a tenth, starting at index j -
                    // 1; Y is kept.
                    for (int i = 0; i < points.Count; i++)
                    {
                        var tk = j - 1 + i;
                        if ((i == points.Count - 1 && tk < gangjin.Points.Count - 1) || tk > gangjin.Points.Count - 1) break;
                        var pt = gangjin.Points[tk];
                        pt.X = GeometryHelpers.RoundToTenth(points[i].X);
                        pt.Z = GeometryHelpers.RoundToTenth(points[i].Y);
                        gangjin.Points[tk] = pt;
                    }

                    j = jj;
                }

            }
        }
        #endregion
        void SplitAtSlopes(List<BeamStrand> ListData, BeamGangJinType a)
        {
            // Uses the same record scheme as BreakAtBends, but finds vertices in the XZ projection
            // and gives every record side 0 for 上部筋 and 1 otherwise.
            bool up = a == BeamGangJinType.上部筋;

            var qxLeRAData = new List<Tuple<BeamStrand, List<int[]>>>();
            var jiaoDu = GeometryHelpers.Setup.QT_WG_Angle;
            for (int i = 0; i < ListData.Count; i++)
            {
                var ap = ListData[i];
                // Strands for which IsMerged is true are skipped. Both the pieces made by
                // ApplySlopeBreaks and strands without a qualifying bend get flagged, so later
                // calls pass them over.
                if (ap.IsMerged)
                {
                    continue;
                }
                if (ap.Points.Count < 3) continue;
                var pt = new List<int[]>();
                int lastIndex = 0,
                    lastLR = -1;
                for (int j = 1; j < ap.Points.Count - 1; j++)
                {
                    var pt1 = ap.PointAt(j - 1).To2dXZ();
                    var pt2 = ap.PointAt(j).To2dXZ();
                    var pt3 = ap.PointAt(j + 1).To2dXZ();
                    var vr1 = (pt1 - pt2).Normal();
                    var vr2 = (pt3 - pt2).Normal();
                    // The angle is the acos of the dot product of the unit vectors to the
                    // neighbours, so a straight run gives 180. A NaN result is skipped.
                    var Jiao = StaticDebugClass.ToDegrees(Math.Acos(vr1 * vr2));
                    if (GeometryHelpers.RoundToTenth(Jiao) > jiaoDu || double.IsNaN(Jiao)) continue;
                    // vc bisects the two neighbour directions. For 上部筋, vertices where its second
                    // coordinate is negative are skipped; for other types, vertices where it is
                    // positive are skipped.
                    var vc = vr1 + vr2;
                    if ((vc.Y > 0 && !up) || (vc.Y < 0 & up)) continue;

                    var lr = up ? 0 : 1;

                    pt.Add(new[] { lastIndex, j, lastLR, lr });
                    lastIndex = j;
                    lastLR = lr;
                }

                if (lastIndex != 0)
                    pt.Add(new[] { lastIndex, ap.Points.Count, lastLR, -1 });
                if (pt.Count > 0)
                    qxLeRAData.Add(new Tuple<BeamStrand, List<int[]>>(ap, pt));
                else ap.IsMerged = true;
            }
            // Side areas for the section's Width and MaxHeight are built once and shared by every
            // strand's breaks.
            var sz = beamData.JieMian;
            var roo = beamData.beamModel.RidgeEdge.GetSideAreas(sz.Width, sz.MaxHeight, up);
            qxLeRAData.ForEach(d => ApplySlopeBreaks(d.Item1, d.Item2, roo, a));
        }

        /// <summary>
        /// Each piece is flagged merged and cut with RemovePoints. At a cut end (side not -1), the
        /// end is pushed out by the inner anchor length. FindHitArea is then searched on this span,
        /// next on the span past the support, and last on LeftPillarEdge or RightPillarEdge. A hit adds a
        /// hook.
        /// </summary>
        void ApplySlopeBreaks(BeamStrand A, List<int[]> breakData, List<Area3D> RooAreaList, BeamGangJinType Type)
        {
            // huan is true when a right pillar is present; without one, the own-span search flag
            // gains 16.
            var huan = beamData.RightPillar != null;
            switch (Type)
            {
                case BeamGangJinType.下部筋:
                    bottomRebars.Remove(A);
                    break;
                case BeamGangJinType.左腰筋:
                    sideWaistRebars.Remove(A);
                    break;
                case BeamGangJinType.上部筋:
                    topLeftRebars.Remove(A);
                    topMidRebars.Remove(A);
                    topRightRebars.Remove(A);

                    break;
            }
            for (int i = 0; i < breakData.Count; i++)
            {
                var cc = breakData[i];
                var newLine = A.Clone();
                newLine.IsMerged = true;
                newLine.RemovePoints(cc);

                switch (Type)
                {
                    case BeamGangJinType.下部筋:
                        bottomRebars.Add(newLine);//相连筋
                        break;
                    case BeamGangJinType.左腰筋:
                        sideWaistRebars.Add(newLine);//相连筋
                        break;
                    case BeamGangJinType.上部筋:
                        if (cc[2] == -1)
                            topLeftRebars.Add(newLine);//相连筋
                        else if (cc[3] == -1)
                            topRightRebars.Add(newLine);//相连筋
                        else topMidRebars.Add(newLine);//相连筋
                        break;
                }

                if (cc[2] != -1)//start
                {
                    int kk = 0;
                    // Toong is the push-out length. With SideRebarStart it becomes Height × 10
                    // (6000 for height 600), and the inner length moves to kk, which then sets the
                    // hook length.
                    var Toong = GeometryHelpers.Setup.ComputeInnerLength(GarvoriaRooForm.CurrentData.BeamType, A.Profile);

                    if (GeometryHelpers.Setup.SideRebarStart)
                    {
                        kk = Toong;
                        Toong = beamData.Height * 10;
                    }

                    var vv = newLine.PointAt(0).To3d();
                    double length = 0;
                    var dir = (newLine.PointAt(0) - newLine.PointAt(1)).Normal();
                    newLine.SetPointAt(0,
                        newLine.PointAt(0) +
                        dir * Toong);
                    AreaEnum outValue = AreaEnum.None;
                    var vv2 = newLine.PointAt(0).To3d();
                    byte amg2 = 0xCC; Point3d? nullPoint = null;
                    if (!huan) amg2 |= 16;
                    // The own span's RidgeEdge is searched first. A hit moves the start there, and
                    // length is its distance from the cut point.
                    Area3D bPt = beamData.beamModel.RidgeEdge.FindHitArea(newLine.PointAt(1).To3d(), ref vv2,
                        beamData.JieMian, amg2, new[] { 45, 45 }, false, null, ref nullPoint, ref outValue);




                    if (bPt != null)
                    {
                        length = (vv - vv2).Length();
                        newLine.SetPointAt(0, new GangJinPoint(vv2));

                    }
                    else
                    {
                        // Next the span beyond the left pillar is probed, and on a hit it is
                        // searched again with different flags. found is set even when the second
                        // search misses.
                        bool found = false;
                        var zzf = beamData.LeftPillar.LeftRidge;
                        if (zzf != null)
                        {
                            amg2 = 16;
                            var vv22 = newLine.PointAt(0).To3d();

                            bPt = zzf.beamModel.RidgeEdge.FindHitArea(newLine.PointAt(1).To3d(), ref vv22,
                                zzf.JieMian, amg2, new int[2], false, null, ref nullPoint, ref outValue);



                            if (bPt != null)
                            {
                                amg2 = 236;
                                vv22 = newLine.PointAt(0).To3d();
                                bPt = zzf.beamModel.RidgeEdge.FindHitArea(newLine.PointAt(1).To3d(), ref vv22,
                                    zzf.JieMian, amg2, new[] { 45, 45 }, false, null, ref nullPoint, ref outValue);
                                if (bPt != null)
                                {
                                    newLine.SetPointAt(0, new GangJinPoint(vv22));
                                }

                                length = (vv - vv2).Length();
                                found = true;
                            }


                        }
                        // Last, LeftPillarEdge is searched; a hit or a returned nullPoint moves
                        // the start there.
                        if (!found)
                        {
                            //看看是不是桥架
                            amg2 = 172;
                            vv2 = newLine.PointAt(0).To3d();

                            bPt = null;
                            if (beamData.beamModel.LeftPillarEdge != null)
                                bPt = beamData.beamModel.LeftPillarEdge.FindHitArea(newLine.PointAt(1).To3d(), ref vv2,
                            beamData.JieMian, amg2, new[] { 45, 45 }, true, null, ref nullPoint, ref outValue);
                            if (bPt != null || nullPoint != null)
                            {
                                length = (vv - vv2).Length();
                                newLine.SetPointAt(0, new GangJinPoint(vv2));
                            }
                        }
                    }

                    // The hook length is ComputeOuterLength of kk (or Toong) and length. The angle
                    // is between the strand's outward direction and the direction to the next
                    // point projected onto the hit face. NaN becomes 180°, and an angle within 5°
                    // of 0 or 180 becomes -90.
                    if (bPt != null)
                    {
                        int hookLen = GeometryHelpers.Setup.ComputeOuterLength(kk != 0 ? kk : Toong, length, A.Profile);
                        var hook = new HookModel();

                        var ap1 = (newLine.PointAt(0) - newLine.PointAt(1)).Normal();
                        var nsc = newLine.PointAt(0).To3d();
                        var xsc = bPt.ProjectPointToPlane(newLine.PointAt(1).To3d());
                        var xdpothh = (xsc - nsc).Normal();
                        double jiaodu = ap1.Angle(xdpothh);

                        if (double.IsNaN(jiaodu)) jiaodu = Math.PI;
                        var zhd = GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(jiaodu));
                        if (Math.Abs(zhd) < 5 || Math.Abs(zhd) > 175) zhd = -90;
                        // For 上部筋, positive angles become 180 - angle and are negated when the end
                        // lies below the projection. Other types turn positive angles into angle -
                        // 180, and the -90 case uses the reversed Y axis as the plane normal.
                        if (Type == BeamGangJinType.上部筋)
                        {

                            hook.PlaneNormal = (xdpothh % ap1).Normal();
                            if (zhd > 0) zhd = 180 - zhd;
                            if (nsc.Z < xsc.Z) zhd = -zhd;

                        }
                        else
                        {
                            if (zhd == -90) hook.PlaneNormal = Vector3d.YAxis.R();
                            else hook.PlaneNormal = (ap1 % xdpothh).Normal();
                            if (zhd > 0) zhd -= 180;
                        }

                        hook.Add(zhd, hookLen);
                        newLine.StartHook = hook;
                    }

                }
                // The end mirrors the start: own span first, then the span beyond the right
                // pillar, then RightPillarEdge.
                if (cc[3] != -1)//end
                {
                    int kk = 0;
                    var Toong = GeometryHelpers.Setup.ComputeInnerLength(GarvoriaRooForm.CurrentData.BeamType, A.Profile);

                    if (GeometryHelpers.Setup.SideRebarStart)
                    {
                        kk = Toong;
                        Toong = beamData.Height * 10;
                    }

                    var vv = newLine.PointAt(-1).To3d();


                    var dir = (newLine.PointAt(-1) - newLine.PointAt(-2)).Normal();
                    newLine.SetPointAt(-1, newLine.PointAt(-1) +
                        dir * Toong);
                    Point3d? nullPoint = null;

                    AreaEnum outValue = AreaEnum.None;
                    var vv2 = newLine.PointAt(-1).To3d();
                    byte amg2 = 0xCC;
                    if (!huan) amg2 |= 16;
                    var outTPPPT = beamData.beamModel.RidgeEdge.FindHitArea(newLine.PointAt(-2).To3d(), ref vv2,
                        beamData.JieMian, amg2, new[] { 45, 45 }, false, null, ref nullPoint, ref outValue);


                    double length = 0;
                    if (outTPPPT != null)
                    {
                        length = (vv2 - vv).Length();
                        newLine.SetPointAt(-1, new GangJinPoint(vv2));

                    }
                    else
                    {
                        bool found = false;
                        var zzf = beamData.RightPillar.RightRidge;
                        if (zzf != null)
                        {
                            amg2 = 32;
                            var vv22 = newLine.PointAt(-1).To3d();

                            outTPPPT = zzf.beamModel.RidgeEdge.FindHitArea(newLine.PointAt(-2).To3d(), ref vv22,
                                zzf.JieMian, amg2, new int[2], false, null, ref nullPoint, ref outValue);



                            if (outTPPPT != null)
                            {
                                amg2 = 220;
                                vv22 = newLine.PointAt(-1).To3d();
                                outTPPPT = zzf.beamModel.RidgeEdge.FindHitArea(newLine.PointAt(-2).To3d(), ref vv22,
                                    zzf.JieMian, amg2, new[] { 45, 45 }, false, null, ref nullPoint, ref outValue);
                                if (outTPPPT != null)
                                {

                                    newLine.SetPointAt(-1, new GangJinPoint(vv22));
                                }

                                length = (vv2 - vv).Length();
                                found = true;
                            }


                        }
                        if (!found)
                        {
                            //看看是不是桥架
                            amg2 = 156;
                            vv2 = newLine.PointAt(-1).To3d();

                            outTPPPT = null;
                            if (beamData.beamModel.RightPillarEdge != null)
                                outTPPPT = beamData.beamModel.RightPillarEdge.FindHitArea(newLine.PointAt(-2).To3d(), ref vv2,
                            beamData.JieMian, amg2, new[] { 45, 45 }, true, null, ref nullPoint, ref outValue);
                            if (outTPPPT != null || nullPoint != null)
                            {
                                length = (vv2 - vv).Length();
                                newLine.SetPointAt(-1, new GangJinPoint(vv2));
                            }
                        }
                    }

                    if (outTPPPT != null)
                    {
                        var hook = new HookModel();
                        int hookLen = GeometryHelpers.Setup.ComputeOuterLength(kk != 0 ? kk : Toong, length, A.Profile);
                        var ap1 = (newLine.PointAt(-1) - newLine.PointAt(-2)).Normal();
                        var nsc = outTPPPT.ProjectPointToPlane(newLine.PointAt(-2).To3d());
                        var xsc = newLine.PointAt(-1).To3d();
                        var xdpothh = (xsc - nsc).Normal();
                        double jiaodu = ap1.Angle(xdpothh);
                        if (double.IsNaN(jiaodu)) jiaodu = Math.PI;
                        var zhd = GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(jiaodu));
                        if (Math.Abs(zhd) < 5 || Math.Abs(zhd) > 175) zhd = -90;

                        // At the end, hooks of other types than 上部筋 have their angle negated, or
                        // take the Y axis as the plane normal in the -90 case.
                        hook.PlaneNormal = (ap1 % xdpothh).Normal();
                        if (Type != BeamGangJinType.上部筋)
                        {
                            if (zhd == -90) hook.PlaneNormal = Vector3d.YAxis;
                            else zhd = -zhd;
                        }

                        hook.Add(zhd, hookLen);
                        newLine.EndHook = hook;

                    }
                }

            }
        }




        void AddGroupViews(List<BeamStrand> List, Action<RooGangJinGroupView> addAction,
            List<BeamStrand> CollList, BeamGangJinType a)
        {

            foreach (var tt in List)
            {
                // Strands already in CollList are skipped, so a strand sitting in several lists
                // becomes a single view. Each strand with two or more points is added to CollList
                // after its view.
                if (CollList.IndexOf(tt) > -1) continue;
                if (tt.Points.Count < 2) continue;
                RooGangJinGroupView groupView = null;
                var data = tt.Points;



                switch (a)
                {
                    // Top views use level - 1 and hooks recomputed by UpdateStartHook and
                    // UpdateEndHook. Bottom and side views use the stored hooks and an origin
                    // lowered by QT_FuShiJianJun per level.
                    case BeamGangJinType.上部筋:
                        groupView = new RooGangJinGroupView(
                          data.ToArray(), tt.Level - 1,
                          a,
                          new LayerKey(tt.Profile.JB, tt.Profile.ZJ, 0)
                          , tt.flags);
                        groupView.startHookModel = tt.UpdateStartHook();
                        groupView.endHookModel = tt.UpdateEndHook();
                        break;
                    case BeamGangJinType.下部筋:
                        groupView = new RooGangJinGroupView(
                            data.ToArray(), tt.Level - 1,
                            a,
                            new LayerKey(tt.Profile.JB, tt.Profile.ZJ, 0)
                           , tt.flags);

                        groupView.Origin = new Grand.Point3d(0, -GeometryHelpers.Setup.QT_FuShiJianJun *
                            tt.Level, 0);
                        groupView.startHookModel = tt.StartHook;
                        groupView.endHookModel = tt.EndHook;
                        break;
                    case BeamGangJinType.左腰筋:
                        // Odd levels become 左腰筋 and even levels 右腰筋, numbered level / 2 + 1 and
                        // level / 2. Level 3 gives 左腰筋 2 and level 4 gives 右腰筋 2, so each pair
                        // shares a number.
                        BeamGangJinType type10 = BeamGangJinType.右腰筋;
                        var dsd10 = tt.Level / 2;
                        if (tt.Level % 2 == 1)
                        {
                            type10 = BeamGangJinType.左腰筋;
                            dsd10++;
                        }
                        groupView = new RooGangJinGroupView(
                            data.ToArray(), dsd10,
                            type10,
                            new LayerKey(tt.Profile.JB, tt.Profile.ZJ, tt.StartKind)
                           , tt.flags);
                        groupView.Origin = new Grand.Point3d(0, -GeometryHelpers.Setup.QT_FuShiJianJun *
                            tt.Level, 0);
                        groupView.startHookModel = tt.StartHook;
                        groupView.endHookModel = tt.EndHook;
                        break;
                }
                if (groupView != null)
                {
                    // Connection points are laid out before the view goes to addAction.
                    groupView.LayoutConnPoints();
                    addAction(groupView);
                }


                CollList.Add(tt);

            }
        }


        /// <summary>
        /// Top lists are collected first, then side, then bottom. The shared CollList keeps only
        /// the first view made for a strand.
        /// </summary>
        internal void CollectGroups(Action<RooGangJinGroupView> addAction, List<BeamStrand> CollList, BeamGangJinType Type)
        {
            if (Type == BeamGangJinType.上部筋 || (Type == BeamGangJinType.未知))
            {
                if (topLeftRebars != null)
                    AddGroupViews(topLeftRebars, addAction, CollList, BeamGangJinType.上部筋);
                if (topMidRebars != null)
                    AddGroupViews(topMidRebars, addAction, CollList, BeamGangJinType.上部筋);
                if (topRightRebars != null)
                    AddGroupViews(topRightRebars, addAction, CollList, BeamGangJinType.上部筋);
            }
            if ((Type == BeamGangJinType.左腰筋 || (Type == BeamGangJinType.未知)) && sideWaistRebars != null && sideWaistRebars.Count > 0)
            {
                AddGroupViews(sideWaistRebars, addAction, CollList, BeamGangJinType.左腰筋);

            }

            if ((Type == BeamGangJinType.下部筋 || (Type == BeamGangJinType.未知)) && bottomRebars != null && bottomRebars.Count > 0)
            {
                AddGroupViews(bottomRebars, addAction, CollList, BeamGangJinType.下部筋);
            }
        }

        /// <summary>
        /// A view is made only when CalcStirrups produced at least one zone.
        /// </summary>
        internal void CollectRingGroup(Action<RooRingJinView> addAction, BeamGangJinType Type)
        {
            if ((Type == BeamGangJinType.箍筋 || (Type == BeamGangJinType.未知))
                && ringData != null && ringData.Count > 0)
            {
                var view = new RooRingJinView(ringData);
                addAction(view);
            }
        }

        /// <summary>
        /// Cuts strands back from the free end. A copy of seed A is extended at its start (B true)
        /// or end, and a perpendicular line is placed there; each strand is trimmed to it. Side
        /// strands share one line at 50; bottom strands get level × 50, so level 2 is cut at 100.
        /// </summary>
        void BreakAtEnd(List<BeamStrand> List, BeamStrand A, bool B, BeamGangJinType Type)
        {
            var line = A;
            bool Isleft = B;
            Grand.Line2d breakLine = new Grand.Line2d();
            Action<int> BreakP = BreakLen =>
            {
                var newLine = line.Clone();
                if (Isleft)
                {
                    newLine.ExtendStart(BreakLen, false);
                    breakLine = new Grand.Line2d(newLine.PointAt(0).To2d(), (newLine.PointAt(0).To2d() - newLine.PointAt(1).To2d()).Rotate90());
                }
                else
                {
                    newLine.ExtendEnd(BreakLen, false);
                    breakLine = new Grand.Line2d(newLine.PointAt(-1).To2d(), (newLine.PointAt(-2).To2d() - newLine.PointAt(-1).To2d()).Rotate90());
                }

            };

            if (Type == BeamGangJinType.左腰筋) BreakP(50);
            foreach (var gj in List)
            {
                if (Type == BeamGangJinType.下部筋)
                    BreakP(gj.Level * 50);

                if (Isleft)
                {

                    gj.TrimStartToLine(breakLine, false);
                }
                else gj.TrimEndToLine(breakLine, false);
            }
        }

        /// <summary>
        /// Linear search; a null array contains nothing.
        /// </summary>
        bool Contains(int[] a, int i)
        {
            if (a == null) return false;
            for (int i1 = 0; i1 < a.Length; i1++)
            {

                if (a[i1] == i) return true;

            }
            return false;
        }





        void ApplyFreeEndHooks(BeamGangJinType Type)
        {
            bool noLeftPillar = beamData.LeftPillar == null;
            var points = BuildOutline();
            var arr = new BeamStrand
            { Points = new List<GangJinPoint> { new GangJinPoint(0, 0) } };
            // arr is a one-point seed spread along the centreline, and its clones locate the cut
            // lines.
            FitToOutline(arr, points);

            if (Type == BeamGangJinType.上部筋 || (Type == BeamGangJinType.未知))
            {
                // Applies to top bars only when one pillar is missing. The list used is the
                // supported side's: the right list when the left pillar is missing.
                if (beamData.LeftPillar != null && beamData.RightPillar != null) return;
                var Ents = noLeftPillar ?
                        topRightRebars : topLeftRebars;
                if (Ents == null || Ents.Count == 0) return;
                // Level-1 bars are ordered across the width, measured from the first one.
                // Assist.SpreadIndices picks positions from their count and beamData.Ring.Zhi.
                var sc = Ents.Where(d => d.Level == 1).ToList();
                var vr = sc[0].PointAt(0).To2d();
                var dir1 = (sc[0].PointAt(1) - sc[0].PointAt(0)).To2d().Normal().Rotate90();
                sc = sc.OrderBy(d => (d.PointAt(0).To2d() - vr) * dir1).ToList();
                var arr1 = Assist.SpreadIndices(sc.Count,
                    beamData.Ring.Zhi);
                var typ = (BeamXTLType)(byte)
                    GeometryHelpers.Setup.MJ_XTL_Type;

                var zzj = beamData.JieMian;

                // down is the smaller height when Height2 is set, and a value of 50 or less gives
                // no hooks. The bend angle xdjj is 45, or 60 when that height is above 800.
                var down = zzj.Height2 > 0 ? Math.Min(zzj.Height1, zzj.Height2) : zzj.Height1;
                if (down <= 50) return;
                var xdjj = 45;
                if (zzj.Height2 > 0 && Math.Min(zzj.Height1, zzj.Height2) > 800 ||
                    (zzj.Height2 == 0 && zzj.Height1 > 800)
                    ) xdjj = 60;
                int swl = 0;
                var ln1 = beamData.GetTotalLength();
                foreach (var item in Ents)
                {

                    // Footlen = down - level × 50: down 600 at level 2 gives 500.
                    var Footlen = down - item.Level * 50;
                    // IsQ is 0 for picked level-1 bars, 1 for other level-1 bars and 2 for deeper
                    // levels.
                    int IsQ = 2;
                    if (item.Level == 1)
                    {
                        var ind = sc.IndexOf(item);
                        IsQ = Contains(arr1, ind) ? 0 : 1;
                    }

                    HookModel catheter = new HookModel(0);

                    if (IsQ == 0)
                    {
                        // Picked bars get swl = Footlen - level × 50, and a 直勾 when Footlen is 100
                        // or less, else the MJ_XTL_Type setting.
                        swl = Footlen - item.Level * 50;
                        if (Footlen <= 100)
                            typ = BeamXTLType.直勾;
                        else
                            typ = (BeamXTLType)(byte)
                    GeometryHelpers.Setup.MJ_XTL_Type;
                    }
                    else
                    {
                        // For the rest, XtlMatched forces 负筋下弯. Otherwise a 直勾 is used when the
                        // span is under 4 (level 1) or 5 times Height1, or when 0 < Footlen ≤ 100.
                        // Example: span 2000, Height1 600, level 1: 2000 < 2400, so 直勾.
                        if (GeometryHelpers.Setup.XtlMatched) typ = BeamXTLType.负筋下弯;
                        else
                        {
                            var hhhh = item.Level == 1 ? 4 : 5;
                            if (ln1 < hhhh * zzj.Height1 || (Footlen <= 100 && Footlen > 0))
                                typ = BeamXTLType.直勾;
                            else typ = BeamXTLType.负筋下弯;
                        }
                    }
                    // Each type adds its hook legs in order, and 直勾 recomputes swl with
                    // Xtl_WanGouLen first.
                    switch (typ)
                    {
                        case BeamXTLType.直勾:
                            swl = GeometryHelpers.Setup.Xtl_WanGouLen(
                                    GarvoriaRooForm.CurrentData.BeamType, item.Profile,
                                    Footlen, zzj.Width
                                    );
                            catheter.AddAdjusted(90, swl, BeamGangJinType.上部筋);
                            break;
                        case BeamXTLType.双直勾:
                            catheter.AddAdjusted(90, swl, BeamGangJinType.上部筋);
                            catheter.Add(-90, GeometryHelpers.Setup.MJ_0_Height_Bottom);
                            break;
                        case BeamXTLType.三直勾:
                            catheter.AddAdjusted(90, swl, BeamGangJinType.上部筋);
                            catheter.Add(-90, GeometryHelpers.Setup.MJ_0_Height_Bottom);
                            catheter.Add(-90, swl - 70);

                            break;
                        case BeamXTLType.四直勾:
                            catheter.AddAdjusted(90, swl, BeamGangJinType.上部筋);
                            catheter.Add(-90, GeometryHelpers.Setup.MJ_0_Height_Bottom);
                            catheter.Add(-90, swl - 70);
                            catheter.Add(90, 20 * (int)item.Profile.ZJ);
                            break;
                        case BeamXTLType.四斜勾:

                            var length = GeometryHelpers.Setup.ComputeSpan(Footlen,
                                xdjj);
                            catheter.AddAdjusted(90, Footlen, BeamGangJinType.上部筋);
                            catheter.Add(-90, GeometryHelpers.Setup.MJ_0_Height_Bottom);
                            catheter.Add(-xdjj, length);
                            catheter.Add(xdjj, GeometryHelpers.RoundToTenth(20 * item.Profile.ZJ));
                            break;
                        case BeamXTLType.负筋下弯:
                            var jX = GeometryHelpers.Setup.ComputeSpan(Footlen,
                                 xdjj);
                            catheter.AddAdjusted(xdjj, jX, BeamGangJinType.上部筋);
                            catheter.Add(xdjj, GeometryHelpers.RoundToTenth(10 * item.Profile.ZJ));
                            break;
                    }

                    // 负筋下弯 also shortens the bar. yum = ComputeSpan(Footlen, xdjj, false) + 10 ×
                    // ZJ + cover + (level - 1) × allowance, and lr = 0.75 × span for deeper
                    // levels. If lr + yum exceeds the span, jump is span - yum; else level 1 takes
                    // span - yum and deeper levels lr. Example: span 4000, yum 700: level 1 gives
                    // 3300; level 2 gives lr 3000, since 3700 ≤ 4000.
                    if (typ == BeamXTLType.负筋下弯)
                    {
                        var objN = arr.Clone();
                        var jij = GeometryHelpers.RoundToTenth(10 * item.Profile.ZJ);
                        var yum = GeometryHelpers.Setup.ComputeSpan(Footlen,
                         xdjj, false) + jij + GeometryHelpers.Setup.CY_XTLBaoHuCeng +
                                (item.Level - 1) * GeometryHelpers.Setup.ContractionAllowance;
                        var lr = item.Level > 1 ? GeometryHelpers.RoundToTenth(ln1 * 0.75) : 0;
                        var jump = lr + yum;
                        if (jump > ln1) jump = ln1 - yum;
                        else if (item.Level == 1)
                            jump = ln1 - jump;
                        else jump = lr;
                        // The cut line is perpendicular through the seed copy's first point after
                        // ExtendEnd(jump, true), or its last point after ExtendStart(jump, true),
                        // and the bar's supported-side end is trimmed to it.
                        if (noLeftPillar)
                        {
                            objN.ExtendEnd(jump, true);
                            var point = objN.PointAt(0).To2d();
                            var dir = objN.PointAt(0).To2d() - objN.PointAt(1).To2d();
                            var line = new Grand.Line2d(point, dir.Rotate90());
                            item.TrimEndToLine(line, true);
                        }
                        else
                        {
                            objN.ExtendStart(jump, true);
                            var point = objN.PointAt(-1).To2d();
                            var dir = objN.PointAt(-2).To2d() - objN.PointAt(-1).To2d();
                            var line = new Grand.Line2d(point, dir.Rotate90());
                            item.TrimStartToLine(line, true);
                        }
                    }

                    // The hook sits at the free end, which is then marked as not cut.
                    if (noLeftPillar)
                    {
                        item.StartHook = catheter;
                        item.IsStartCut = false;
                    }

                    else
                    {
                        item.EndHook = catheter;
                        item.IsEndCut = false;
                    }

                }
            }
            // Side and bottom bars are shortened at the free end by BreakAtEnd.
            if ((Type == BeamGangJinType.左腰筋 || (Type == BeamGangJinType.未知)) && sideWaistRebars != null && sideWaistRebars.Count > 0)
            {
                BreakAtEnd(sideWaistRebars, arr, noLeftPillar, BeamGangJinType.左腰筋);

            }
            if ((Type == BeamGangJinType.下部筋 || (Type == BeamGangJinType.未知)) && bottomRebars != null && bottomRebars.Count > 0)
            {
                BreakAtEnd(bottomRebars, arr, noLeftPillar, BeamGangJinType.下部筋);
            }
        }

        /// <summary>
        /// In each of the five lists that holds outLine, its first occurrence is swapped for
        /// newLine.
        /// </summary>
        internal void ReplaceLine(BeamStrand outLine, BeamStrand newLine)
        {
            Action<List<BeamStrand>> action = List =>
               {
                   var indx = List.IndexOf(outLine);
                   if (indx != -1) List[indx] = newLine;
               };
            if (topLeftRebars != null) action(topLeftRebars);
            if (topMidRebars != null) action(topMidRebars);
            if (topRightRebars != null) action(topRightRebars);
            if (bottomRebars != null) action(bottomRebars);
            if (sideWaistRebars != null) action(sideWaistRebars);
        }

        /// <summary>
        /// Pushes the end out by WhileL and searches RightPillarEdge. A hit that is not an RPMian face
        /// of a neighbouring span moves the end to the hit and calls WG. An RPMian hit is handed to
        /// the neighbour's RidgeEdge, which yields a hook of WhileL minus the reach. For example,
        /// WhileL 500 with a reach of 320 gives a 180 hook.
        /// </summary>
        internal void ApplyRightHook(BeamStrand outLine, int WhileL, int[] Raias, RooRidgeView ridge,
            BeamGangJinType Type, int deepWay, Action<BeamStrand, Area3D, AreaEnum> WG)
        {
            // point keeps the original end; both the search and the reach for the hook length are
            // measured from it.
            Point3d point = outLine.PointAt(-1).To3d();
            var dir1 = (outLine.PointAt(-1) - outLine.PointAt(-2)).Normal();
            outLine.SetPointAt(-1,
                outLine.PointAt(-1) +
                dir1
                    * WhileL);
            Point3d? nullPoint = null;

            AreaEnum outRR2 = AreaEnum.None;
            var vv2 = outLine.PointAt(-1).To3d(); byte amg2 = 188;
            Area3D bPt = null;


            if (beamData.beamModel.RightPillarEdge == null) return;
            var groupRoo3d = beamData.beamModel.RightPillarEdge.BuildEndAreas(this.beamData.JieMian);
            if (beamData.beamModel.RightPillarEdge != null)
                bPt = beamData.beamModel.RightPillarEdge.FindHitArea(point, ref vv2,
              beamData.JieMian, amg2, Raias, true, groupRoo3d, ref nullPoint, ref outRR2);

            // With no hit, the end stays pushed out by WhileL and WG is not called.
            if (bPt == null) return;
            else if (nullPoint != null || ridge == null
                || outRR2 != AreaEnum.RPMian)
            {
                outLine.SetPointAt(-1, new GangJinPoint(vv2));
                WG(outLine, bPt, outRR2);
            }
            else
            {
                amg2 = 252;
                var st = outLine.PointAt(-1).To3d();
                var d3 = ridge.beamData.beamModel.RidgeEdge.BuildEndAreas(ridge.beamData.JieMian);
                var data111 = ridge.beamData.beamModel.RidgeEdge.FindHitArea(point, ref st,
                    ridge.beamData.JieMian, amg2, new[] { 45, 45 }, true, d3, ref nullPoint, ref outRR2);
                if (data111 == null) return;

                if (nullPoint != null)
                {
                    outLine.SetPointAt(-1, new GangJinPoint(vv2));
                    WG(outLine, bPt, outRR2);
                }
                else
                {
                    // An LPMian hit on the neighbour leaves the end pushed out and adds no hook.
                    if (outRR2 == AreaEnum.LPMian) return;

                    int je = GeometryHelpers.RoundToTenth(WhileL - (st - point).Length());
                    outLine.SetPointAt(-1,
                    new GangJinPoint(st));
                    var hook = new HookModel();
                    var ap1 = (outLine.PointAt(-1) - outLine.PointAt(-2)).Normal();
                    var nsc = data111.ProjectPointToPlane(outLine.PointAt(-2).To3d());
                    var xsc = data111.ProjectPointToPlane(outLine.PointAt(-1).To3d());
                    var xdpothh = (xsc - nsc).Normal();
                    double jiaodu = ap1.Angle(xdpothh);
                    var zhd = GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(jiaodu));
                    hook.PlaneNormal = (ap1 % xdpothh).Normal();
                    // For 上部筋 an end below the projected next point is handled in two ways: within
                    // 5 of the previous point's height the angle is negated; otherwise 180 is
                    // subtracted and the plane normal reversed. Other types always negate the
                    // angle.
                    if (Type == BeamGangJinType.上部筋)
                    {
                        if (st.Z < xsc.Z)
                        {
                            if (st.Z - outLine.PointAt(-2).Z > -5)
                            {
                                zhd = -1 * zhd;
                            }
                            else
                            {
                                zhd -= 180;
                                hook.PlaneNormal = hook.PlaneNormal.R();
                            }
                        }
                    }
                    else zhd = -1 * zhd;
                    hook.Add(zhd, je);
                    outLine.EndHook = hook;
                }


            }
        }


        /// <summary>
        /// Mirror of ApplyRightHook at the start: it pushes the start out by WhileL and searches
        /// LeftPillarEdge. An LPMian hit on a neighbouring span is handed to that span's RidgeEdge,
        /// giving a hook of WhileL less the reach, and an RPMian result there gives no hook. Any
        /// other hit moves the start and calls WG.
        /// </summary>
        internal void ApplyLeftHook(BeamStrand outLine, int WhileL, RooRidgeView ridge,
            BeamGangJinType Type, int[] Raias, int deepWay, Action<BeamStrand,
            Area3D, AreaEnum> WG)
        {
            var point = outLine.PointAt(0).To3d();
            var dir1 = (outLine.PointAt(0) - outLine.PointAt(1)).Normal();
            outLine.SetPointAt(0,
                outLine.PointAt(0) +
                dir1
                    * WhileL);
            Point3d? nullPoint = null;

            AreaEnum outRR2 = AreaEnum.None;
            var vv2 = outLine.PointAt(0).To3d(); byte amg2 = 188;
            Area3D bPt = null;

            if (beamData.beamModel.LeftPillarEdge == null) return;
            var groupRoo = beamData.beamModel.LeftPillarEdge.BuildEndAreas(this.beamData.JieMian);


            if (beamData.beamModel.LeftPillarEdge != null)
                bPt = beamData.beamModel.LeftPillarEdge.FindHitArea(point, ref vv2,
              beamData.JieMian, amg2, Raias, true, groupRoo, ref nullPoint,
              ref outRR2);

            if (bPt == null) return;

            if (nullPoint != null || ridge == null || outRR2 != AreaEnum.LPMian)
            {
                outLine.SetPointAt(0, new GangJinPoint(vv2));
                WG(outLine, bPt, outRR2);
            }
            else
            {
                var st = outLine.PointAt(0).To3d();
                amg2 = 220;
                var pw = ridge.beamData.beamModel.RidgeEdge.BuildEndAreas(ridge.beamData.JieMian);
                var data111 = ridge.beamData.beamModel.RidgeEdge.FindHitArea(outLine.PointAt(1).To3d(), ref st,
                   ridge.beamData.JieMian, amg2, new[] { 45, 45 }, true, pw, ref nullPoint, ref outRR2);
                if (data111 == null) return;

                if (nullPoint != null)
                {
                    outLine.SetPointAt(0, new GangJinPoint(vv2));
                    WG(outLine, bPt, outRR2);
                }
                else
                {
                    if (outRR2 == AreaEnum.RPMian) return;

                    int je = GeometryHelpers.RoundToTenth(WhileL - (st - point).Length());
                    outLine.SetPointAt(0,
                       new GangJinPoint(st));
                    var hook = new HookModel();
                    var ap1 = (outLine.PointAt(0) - outLine.PointAt(1)).Normal();
                    var nsc = data111.ProjectPointToPlane(outLine.PointAt(0).To3d());
                    var xsc = data111.ProjectPointToPlane(outLine.PointAt(1).To3d());
                    var xdpothh = (xsc - nsc).Normal();
                    double jiaodu = ap1.Angle(xdpothh);

                    var zhd = GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(jiaodu));
                    // 上部筋 hooks use 180 - angle when the face drops or the start lies below the
                    // next point, otherwise angle - 180. Other types always use angle - 180, with
                    // the opposite normal.
                    if (Type == BeamGangJinType.上部筋)
                    {
                        hook.PlaneNormal = (xdpothh % ap1).Normal();
                        if (nsc.Z > xsc.Z || outLine.PointAt(0).Z < outLine.PointAt(1).Z)
                            zhd = 180 - zhd;
                        else zhd -= 180;
                    }
                    else
                    {
                        hook.PlaneNormal = (ap1 % xdpothh).Normal();
                        zhd -= 180;
                    }

                    hook.Add(zhd, je);
                    outLine.StartHook = hook;
                }

            }
        }

        /// <summary>
        /// The same array is passed to GetBoundingBox of each present model edge; without a model
        /// the method returns at once.
        /// </summary>
        internal void ApplyAreaOffsets(double[] a)
        {
            if (beamData.beamModel == null) return;
            if (beamData.beamModel.LeftPillarEdge != null) beamData.beamModel.LeftPillarEdge.GetBoundingBox(a);
            if (beamData.beamModel.RidgeEdge != null) beamData.beamModel.RidgeEdge.GetBoundingBox(a);
            if (beamData.beamModel.RightPillarEdge != null) beamData.beamModel.RightPillarEdge.GetBoundingBox(a);
        }

        /// <summary>
        /// Picks the hanging bars inside stirrup zone a. Zones are lists of step vectors, the shape
        /// CalcStirrups stores in ringData.segments. Plan lengths of earlier zones give the start,
        /// zone a's lengths give the end, and both are widened by 1. Example: zones 1500 and 3000
        /// with a = 1 give 1499 to 4501. Returns null when no bar falls inside.
        /// </summary>
        internal List<BeamKou> GetRingBars(List<List<Vector3d>> RingArea, int a)
        {
            if (beamData.hangingBars == null || beamData.hangingBars.Count == 0) return null;
            // SetSectionValue runs with the beam height before the bars are filtered.
            beamData.hangingBars.SetSectionValue(beamData.Height);
            double start = 0d;
            for (int i = 0; i < a; i++)
                RingArea[i].ForEach(v => start += v.To2d().Length());
            double end = start;
            RingArea[a].ForEach(v => end += v.To2d().Length());
            start = start - 1d;
            end = end + 1d;
            var rData = new List<BeamKou>();
            beamData.hangingBars.ForEach(k =>
            {
                if (k.dibaTheta >= start && k.dibaTheta <= end) rData.Add(k);
            });
            return rData.Count == 0 ? null : rData;
        }
    }

}
