/*
 * Shows a run of stirrup groups as a chained polyline with editable labels, applies text edits
 * back to the group data, and turns the groups into cutting-list rows. Draw walks Data.segments
 * end to end from Data's origin, shifted by MovePoint, and tags each label with an EditText key.
 * ReceiveInput gets that key back with the edited text, decodes which node, line or piece it
 * names, and parses the text into that node. ExportToBook pairs the run with the first
 * intersecting ridge, expands its per-span ring bars into grouped outer, inner, point, paired and
 * restraint items, and queues them on the book writer. WriteFiele and ReadFiele must keep the same
 * field order.
 */
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Grand;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using BeamSettings;

namespace UtilityBeam
{
    /// <summary>
    /// Draw and ReceiveInput share the node position encoded in each EditText key, so segment list
    /// i and list node i must describe the same group.
    /// </summary>
    public class RooRingJinView : Entity
    {

        /// <summary>
        /// Offset applied to everything Draw renders; it is saved and loaded right after the
        /// leading byte.
        /// </summary>
        public Point3d MovePoint;

        /// <summary>
        /// Fixed label for the property grid; it has no setter and does not depend on Data.
        /// </summary>
        [EntityAttribute(Matching = true)]
        [DisplayName("箍筋")]
        [Category("箍筋")]
        public string StirrupKind { get { return "并列汇总"; } }


        /// <summary>
        /// Read-only summary of the SL values of all nodes. A single node gives just its value;
        /// otherwise each value becomes a term and the sum follows an equals sign, e.g. nodes with
        /// 3 and 4 give terms 3 and 4 and the total 7. Zero nodes give a total of 0, and Data must
        /// not be null.
        /// </summary>
        [Category("箍筋")]
        [EntityAttribute(Matching = true)]
        [DisplayName("数量")]
        public string Quantity
        {
            get
            {
                if (this.Data.Count == 1) { var ff = this.Data[0].Value; return ff.sectionSpec.SL.ToString() ?? ""; }
                string s = "";
                int u = 0;
                var f = Data.First;
                while (f != null)
                {
                    u += f.Value.sectionSpec.SL;
                    s += f.Value.sectionSpec.SL.ToString() + " + ";
                    f = f.Next;
                }
                return s.TrimEnd('+') + " = " + u;
            }
        }


        internal BeamGangJinType RebarType;

        /// <summary>
        /// Linked list of stirrup groups plus settings shared by the whole run (segments, interval,
        /// specification, stirrupLength, rowCount). Indexing by position yields the LinkedListNode,
        /// which ReceiveInput writes edited values back into.
        /// </summary>
        internal RooRingJinData Data;


        public RooRingJinView()
        {
            MovePoint = new Point3d();
            RebarType = BeamGangJinType.未知;
            Data = null;
        }

        /// <summary>
        /// Lays the data out at once so segments exist before the first Draw; the parameterless
        /// form leaves Data null until ReadFiele fills it.
        /// </summary>
        public RooRingJinView(RooRingJinData data)
        {
            MovePoint = new Point3d();
            RebarType = BeamGangJinType.未知;
            Data = null;
            this.Data = data;
            this.Data.Layout(true);
        }

        /// <summary>
        /// Draws each segment list as a polyline starting where the previous one ended. It adds a
        /// tick across the start of every list and one more at the end of the last, then the two
        /// label lines and the piece texts of the node at the same position.
        /// </summary>
        public override void Draw(Geometry g)
        {
            // A view created without data, or with an empty list, draws nothing.
            if (Data == null || Data.Count == 0)
                return;
            Point2d basePoint;



            // basePoint is not reset per iteration, so each segment list continues from where the
            // previous one ended.
            basePoint = Data.GetOrigin().To2d();

            g.PushMatrix();
            // This translation applies to all lines and text until the PopMatrix after the loop.
            g.Translated(MovePoint);

            for (int uku = 0; uku < Data.segments.Count; uku++)
            {

                g.SetColor(VerClass.DeepPinkMark);

                // The tick is built from the first segment vector via Normal and Rotate90 and
                // scaled by 100 to each side of the point, so it is 200 long.
                var normal = Data.segments[uku][0];
                normal = normal.Normal();
                var n2d = normal.To2d();

                {

                    Vector2d V = (n2d.Rotate90()) * 100;
                    g.DrawPolyline(new Point2d[2] { basePoint + V, basePoint - V }, VerClass.LabelSpacing, false);



                }

                // Segment vectors are accumulated onto basePoint, so points holds absolute
                // vertices; e.g. start (0,0) with vectors (1000,0) and (0,500) gives (0,0),
                // (1000,0) and (1000,500).
                List<Point2d> points = new List<Point2d>
                {
                    basePoint
                };



                Data.segments[uku].ForEach((F) =>
                {
                    basePoint += F;
                    points.Add(basePoint);
                });


                g.DrawPolyline(points, VerClass.LabelSpacing, false);

                // Only the last list gets an end tick, built the same way from its last vector at
                // the final basePoint.
                if (uku == Data.segments.Count - 1)
                {

                    normal = Data.segments[uku].Last();
                    normal = normal.Normal();
                    n2d = normal.To2d();

                    {

                        Vector2d V = (n2d.Rotate90()) * 100;
                        g.DrawPolyline(new Point2d[2] { basePoint + V, basePoint - V }, VerClass.LabelSpacing, false);



                    }
                }


                // Labels follow the chord from the first to the last vertex of this list, not the
                // individual segments.
                Point2d p1 = points[0];
                Point2d p2 = points.Last();


                // Data[uku] is the node at the same position as segment list uku; ReceiveInput
                // finds the node to edit by that same position.
                var dd = Data[uku].Value;
                // At least two lines are expected: the first is drawn along the chord, and the
                // second 80 units lower at its midpoint.
                var str = dd.GetLabelLines(true);
                if (dd.style > 0)
                {
                    // The -G suffix shows only when style > 0, and "||" with the count only
                    // when it is above 1.
                    str[1] += " -G" + dd.endLength.ToString() + (dd.extraLength > 0 ? " -G" + dd.extraLength.ToString() : "");
                    if (dd.style > 1)
                        str[1] += " || " + dd.style.ToString();
                }


                // The tie-bar suffix comes from Data, not the node, so every label in the run
                // shows the same -N text when interval is positive.
                if (Data.interval > 0)
                    str[1] += " -N" + Data.specification.ToString() + "@" + Data.stirrupLength.ToString();


                // isSpecial is set by ReceiveInput when a typed SL differs from the stored one.
                g.SetColor(dd.isSpecial ? Color.Red : VerClass.CyanAlternate);




                // The key registered just before a text is drawn is what ReceiveInput later gets
                // as data: kind 0 is this first line, 1 the second line, 2 a piece cell, followed
                // by the node position.
                g.EditText(new object[] { 0, uku, str[0] });
                // Display text goes through JB.Replace with false, while ReceiveInput applies
                // JB.Replace with true to typed text.
                Geometry.DrawLineString(g, JB.Replace(str[0], false), p1, p2, 200, 80, VerClass.EffectiveScale());

                // This inner push shifts the second line and the piece texts down 80 units. It is
                // popped at the end of each iteration so the offset does not build up across
                // lists.
                g.PushMatrix();
                g.Translated(new Point3d(0, -80, 0));
                g.SetColor(VerClass.CyanAlternate);
                var center = p2.Mid(p1).To3d();





                g.EditText(new object[] { 1, uku, str[1] });
                // Using the chord angle keeps the second line parallel to the first.
                g.DrawMString(JB.Replace(str[1], false), center, 200, (p2 - p1).Normal().Angle(), VerClass.EffectiveScale(), 9);


                // Each piece sits at center plus its own Position, with rows 200, 400 and 600
                // units below for multiplicity, first beam and second beam. Each row gets the key
                // {2, node, piece, row}.
                var ss = Data[uku].Value.pieces;
                if (ss != null && ss.Count > 0)
                {
                    for (int i = 0; i < ss.Count; i++)
                    {
                        var jjj = ss[i];
                        Point3d p11 = center + jjj.Position.To3d();
                        g.EditText(new object[] { 2, uku, i, 0 });
                        g.DrawMString(jjj.Multiplicity.ToString() ?? "", p11 - Vector3d.YAxis * 200, 200, (p2 - p1).Normal().Angle(), VerClass.EffectiveScale(), 9);

                        g.EditText(new object[] { 2, uku, i, 1 });
                        g.DrawMString(jjj.FirstBeamText(), p11 - Vector3d.YAxis * 400, 200, (p2 - p1).Normal().Angle(), VerClass.EffectiveScale(), 9);


                        // When the second-beam text is empty, neither the text nor its edit key
                        // for row 2 is registered.
                        if (jjj.SecondBeamText() != "")
                        {
                            g.EditText(new object[] { 2, uku, i, 2 });
                            g.DrawMString(jjj.SecondBeamText(), p11 - Vector3d.YAxis * 600, 200, (p2 - p1).Normal().Angle(), VerClass.EffectiveScale(), 9);
                        }

                    }
                }



                g.PopMatrix();

            }


            g.PopMatrix();

        }

        /// <summary>
        /// Applies edited text to one label. data is the object[] registered in Draw: [0] selects
        /// the field, [1] the node position, and for pieces [2] the piece index and [3] the row. It
        /// returns false when no node is found, when the first line fails to parse, or when the
        /// kind is unknown.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            var q = (object[])data;
            // Typed text is run through JB.Replace with true, the opposite flag to the one Draw
            // uses for display.
            txt = JB.Replace(txt, true);

            var id = (int)q[1];


            LinkedListNode<RooRingJinStruct> QwN = this.Data[id];
            // If the indexer yields no node, the edit is refused.
            if (QwN == null)
                return false;

            var ff = QwN.Value;

            #region 钢筋量

            // First line: the whole group spec is replaced, and a null parse leaves the node
            // untouched.
            if ((int)q[0] == 0)
            {
                var h = SL_JB_ZJ.Extract(ref txt, false);

                if (h == null) return false;



                // Only a changed SL marks the node special, so Draw shows it in red. Changing
                // other parts of the spec keeps the flag as it was.
                if (ff.sectionSpec.SL != h.Value.SL) ff.isSpecial = true;

                ff.sectionSpec = h.Value;
                // The edited value is stored back into the list node; every accepting branch ends
                // this way.
                QwN.Value = ff;
                return true;

            }

            // Second line: several optional parts are looked for in turn, and finding none still
            // returns true.
            if ((int)q[0] == 1)
            {

                // Matches a signed spacing part such as "+G200@10-": d becomes Spacing (200) and
                // d1 becomes gauge (10). The first match is then cut from txt.
                Regex Ex1 = new Regex(@"(?<left>(\+|-))G(?<d>(\d)+)@(?<d1>(\d)+)(?<right>(\+|-))");
                bool IsSL = false;

                if (Ex1.IsMatch(txt))
                {

                    var mn = Ex1.Match(txt);
                    var d1 = ushort.Parse(mn.Groups["d"].Value);
                    {
                        // Only a changed spacing triggers the relayout at the end.
                        IsSL = d1 != ff.Spacing;
                        ff.Spacing = d1;
                    }
                    ff.gauge = ushort.Parse(mn.Groups["d1"].Value);

                    txt = Ex1.Replace(txt, "", 1);

                }


                // Extract gets txt by ref. When a main size is found, the secondary size is
                // cleared and re-read from the remaining text with BeamSize.Exp2.
                var x1 = BeamSize.Extract(ref txt, true);

                if (x1 != null)
                {

                    ff.mainSize = x1.Value;

                    Ex1 = new Regex(BeamSize.Exp2);
                    ff.secondarySize = new BeamSize();

                    if (Ex1.IsMatch(txt))
                    {
                        var mm = Ex1.Match(txt);

                        ff.secondarySize.Width = Int32.Parse(mm.Groups[1].Value);
                        ff.secondarySize.Height1 = Int32.Parse(mm.Groups[2].Value);
                        // Groups 4 and 6 are optional: an empty Height2 group keeps the value of
                        // the new BeamSize, and a missing count gives barCount 1.
                        if (mm.Groups[4].Value != "")
                            ff.secondarySize.Height2 = Int32.Parse(mm.Groups[4].Value);

                        if (mm.Groups[6].Value != "") 
                            ff.barCount = Byte.Parse(mm.Groups[6].Value);
                        else ff.barCount = 1;
                    }
                }

                // The tie-bar part is stored on Data rather than the node, so editing it on any
                // label changes the shared -N suffix shown on every label.
                Ex1 = new Regex(Natalie.TieBarPattern);

                if (Ex1.IsMatch(txt))
                {
                    var mm = Ex1.Match(txt);
                    Data.stirrupLength = ushort.Parse(mm.Groups[3].Value);
                    Data.specification = (JB_ZJ)mm.Groups[1].Value;

                }

                // End-length part: "-G300C150-|| 2" gives endLength 300, extraLength 150 and style
                // 2, while "-G300-" gives endLength 300, extraLength 0 and style 1. With no match,
                // style becomes 0, and Draw then shows no -G suffix.
                Ex1 = new Regex("(?<left>(\\+|-))G(?<d1>(\\d)+)(C(?<d2>(\\d)+))?(?<right>(\\+|-))(\\|\\|\\s?(?<n>(\\d)+))?");
                if (Ex1.IsMatch(txt))
                {
                    var mm = Ex1.Match(txt);
                    ff.endLength = ushort.Parse(mm.Groups["d1"].Value);
                    ff.extraLength = 0;

                    if (!string.IsNullOrEmpty(mm.Groups["d2"].Value))
                        ff.extraLength = ushort.Parse(mm.Groups["d2"].Value);
                    txt = Ex1.Replace(txt, "", 1);
                    if (!string.IsNullOrEmpty(mm.Groups["n"].Value) && mm.Groups["n"].Value != "1")
                    {
                        ff.style = byte.Parse(mm.Groups["n"].Value);
                    }
                    else { ff.style = 1; }

                }
                else ff.style = 0;






                QwN.Value = ff;


                // Relayout happens only when the spacing changed; other edits keep the current
                // segments.
                if (IsSL)
                    this.Data.Layout(true);
                return true;

            }


            // Piece cell: row 0 is the multiplicity and rows 1 and 2 are the first and second beam
            // sizes. The piece at index q[2] must exist.
            if ((int)q[0] == 2)
            {
                int idxAdd = (int)q[2];
                var ggg = ff.pieces[idxAdd];


                switch ((int)q[3])
                {
                    case 0:
                        {

                            // A new positive count also shifts the group SL by the difference,
                            // e.g. SL 10 with a piece going from 3 to 5 becomes 12. Unchanged
                            // values, and values not above zero, are ignored.
                            var d2 = GeometryHelpers.ParseFirstInt(txt);
                            if (ggg.Multiplicity != d2 && d2 > 0)
                            {
                                var fff = ff.sectionSpec;
                                fff.SL += d2 - ggg.Multiplicity;
                                ff.sectionSpec = fff;
                                ggg.Multiplicity = d2;
                            }
                            break;
                        }
                    case 1:
                        {
                            // An unparsable size returns null and leaves the beam as it was.
                            var d2 = BeamSerialization.BeamPlacement.ParseBeamSize(txt);
                            if (d2 != null) ggg.FirstBeam = d2.Value;
                            break;
                        }
                    case 2:
                        {
                            var d2 = BeamSerialization.BeamPlacement.ParseBeamSize(txt);
                            if (d2 != null) ggg.SecondBeam = d2.Value;
                            break;
                        }
                    default:
                        break;
                }
                // ggg was read out of the piece list, so it is written back at the same index
                // before the node is updated.
                ff.pieces[idxAdd] = ggg;
                QwN.Value = ff;
                return true;

            }

            #endregion
            // Any other field kind is not handled.
            return false;
        }

        /// <summary>
        /// Adds this run's cutting items to bookOut, grouping identical rings into one row per
        /// group. GarvoriaSL is the base Length of every item; it is multiplied by barCount for
        /// inner groups and by style for paired groups. ListRidge must not be empty, and RidgeG is
        /// dereferenced in the span loop, so a ridge must intersect the run's bound.
        /// </summary>
        internal void ExportToBook(BookLayout.BookLayoutWriter bookOut, List<RooRidgeView> ListRidge, int GarvoriaSL)
        {
            var B = this.Data.GetBound();
            // Only the first ridge whose outline bound intersects this run's bound supplies the
            // note, the ring bars and the hanging-bar height.
            var MyRidge = ListRidge.Where(F => RooBound2d.IntersectBound(F.GetOutlineBounds(), B)).ToList();
            var RidgeG = MyRidge.Count > 0 ? MyRidge[0] : null;

            // Without a ridge the note is empty; otherwise it is the ridge's GetBeiZhu text with a
            // fixed prefix removed.
            string BeiZhu = RidgeG == null ? "" : RidgeG.beamData.GetBeiZhu(true).Replace("115*74+", "");

            var JianJuZhiGuStr = this.Data.Describe();





            // The kind flag uses the beam type of the first ridge in the list, which need not be
            // RidgeG.
            var QQY = ListRidge[0].beamData.view.CurrentBeamType;

            // && binds tighter than ||. -JCL5D is chosen for a support beam type with
            // FiveDimensionCheckEnabled, or for WaiFu or ChangCheng with FiveDimensionFlagEnabled;
            // otherwise the kind is -L5D.
            var JingJiLin = VerClass.IsSupportBeamType(QQY) && GeometryHelpers.Setup.FiveDimensionCheckEnabled || (QQY == BeamType.WaiFu || QQY == BeamType.ChangCheng) && GeometryHelpers.Setup.FiveDimensionFlagEnabled ? " -JCL5D " : " -L5D ";


            // A run with tie bars adds one width item with quantity interval × rowCount, e.g.
            // interval 6 with 3 rows gives 18.
            if (this.Data.interval != 0)
                bookOut.QueueWidthItem(new CuttingModel.CutItem()
                {
                    Length = GarvoriaSL,
                    Kind = JingJiLin,
                    Quantity = Data.interval * Data.rowCount,
                    Grade = Data.specification,
                    Name = JianJuZhiGuStr,
                    Remark = Data.interval.ToString() ?? "",
                    Size = new BeamSize(Data.stirrupLength, 0),
                    Extra = " N"
                });

            // Outer (W) and inner (N) groups of whole rings; every ring in a group IsSameAs that
            // group's first entry.
            List<List<RooRingJinStruct>> ListRingW = new List<List<RooRingJinStruct>>();
            List<List<RooRingJinStruct>> ListRingN = new List<List<RooRingJinStruct>>();


            // Point pieces keyed by grade and beam text, with one tuple per key holding the summed
            // multiplicity.
            List<Tuple<JB_ZJ, BeamSerialization.BeamPlacement>> ListPoRingW = new List<Tuple<JB_ZJ, BeamSerialization.BeamPlacement>>();
            List<Tuple<JB_ZJ, BeamSerialization.BeamPlacement>> ListPoRingN = new List<Tuple<JB_ZJ, BeamSerialization.BeamPlacement>>();






            // Paired rings (style > 0) grouped by JB, ZJ, end length, extra length and style.
            var ListRingDanZhi = new List<List<RooRingJinStruct>>();


            // Restraint cut items grouped by size text, remark and grade.
            var ListRingHui = new List<List<CuttingModel.CutItem>>();

            // Routes one ring into the groups above. IsWaiGu selects the outer side (mainSize,
            // FirstBeam, ListRingW, ListPoRingW) or the inner side (secondarySize, barCount,
            // SecondBeam, ListRingN, ListPoRingN). A ring is compared only with the first entry of
            // each group, and a new group opens when none matches.
            Action<RooRingJinStruct, bool> AddToList = (R, IsWaiGu) =>
            {
                bool findFlag = false;


                // abc is the grade key for point pieces and leaves SL out.
                JB_ZJ abc = new JB_ZJ(R.sectionSpec.JB, R.sectionSpec.ZJ);

                if (IsWaiGu)
                {




                    // An outer ring with no main width is not listed as a ring but can still enter
                    // the paired groups below.
                    if (R.mainSize.Width > 0)
                    {
                        // A ring without pieces goes in whole; with pieces, each piece is handled
                        // on its own.
                        if (R.pieces.Count == 0)
                        {

                            foreach (var RingList in ListRingW)
                            {
                                var FF = RingList[0];
                                if (FF.IsSameAs(R, IsWaiGu))
                                {
                                    RingList.Add(R);
                                    findFlag = true;
                                    break;
                                }
                            }
                            if (!findFlag)
                                ListRingW.Add(new List<RooRingJinStruct>() { R });
                        }
                        else
                        {
                            for (int i = 0; i < R.pieces.Count; i++)
                            {
                                findFlag = false;


                                // A piece whose FirstBeam has a Height2 goes to the point list.
                                // Other pieces are added as a ring whose SL is set to that piece's
                                // multiplicity.
                                if (R.pieces[i].FirstBeam.Height2 != 0)
                                {
                                    var drr = R.pieces[i];
                                    for (int k = 0; k < ListPoRingW.Count; k++)
                                    {
                                        var itm = ListPoRingW[k];
                                        if (itm.Item1 != abc) continue;
                                        if (itm.Item2.FirstBeamText() != drr.FirstBeamText()) continue;
                                        // Merging adds the stored count to this piece's count and
                                        // replaces the tuple, so 4 and then 6 for the same grade
                                        // and text end as 10.
                                        drr.Multiplicity += itm.Item2.Multiplicity;
                                        ListPoRingW[k] = new Tuple<JB_ZJ, BeamSerialization.BeamPlacement>(abc, drr);
                                        findFlag = true;
                                        break;

                                    }

                                    if (!findFlag)
                                        ListPoRingW.Add(new Tuple<JB_ZJ, BeamSerialization.BeamPlacement>(abc, drr));


                                }
                                else
                                {
                                    var FFFFF = R.sectionSpec;
                                    FFFFF.SL = R.pieces[i].Multiplicity;
                                    R.sectionSpec = FFFFF;

                                    foreach (var RingList in ListRingW)
                                    {
                                        var FF = RingList[0];
                                        if (FF.IsSameAs(R, IsWaiGu))
                                        {
                                            RingList.Add(R);
                                            findFlag = true;
                                            break;
                                        }
                                    }

                                    if (!findFlag)
                                        ListRingW.Add(new List<RooRingJinStruct>() { R });

                                }
                            }
                        }
                    }

                    // Paired grouping happens only on the outer call, so each ring is counted
                    // there once.
                    if (R.style > 0)
                    {
                        bool found = false;
                        foreach (var l in ListRingDanZhi)
                        {
                            if (l[0].sectionSpec.JB != R.sectionSpec.JB) continue;
                            if (l[0].sectionSpec.ZJ != R.sectionSpec.ZJ) continue;
                            if (l[0].endLength != R.endLength) continue;
                            if (l[0].extraLength != R.extraLength) continue;
                            // SL must match only when there is an extra length; without one, rings
                            // of any SL share a group.
                            if (R.extraLength > 0 && l[0].sectionSpec.SL != R.sectionSpec.SL) continue;
                            if (l[0].style != R.style) continue;
                            found = true;
                            l.Add(R);
                            break;
                        }
                        if (found == false)
                            ListRingDanZhi.Add(new List<RooRingJinStruct>() { R });
                    }

                }

                else
                {

                    // Inner rings need both a secondary width and a bar count.
                    if (R.secondarySize.Width > 0 && R.barCount > 0)
                    {
                        if (R.pieces.Count == 0)
                        {

                            foreach (var RingList in ListRingN)
                            {
                                var FF = RingList[0];
                                if (FF.IsSameAs(R, IsWaiGu))
                                {
                                    RingList.Add(R);
                                    findFlag = true;
                                    break;
                                }
                            }
                            if (!findFlag)
                                ListRingN.Add(new List<RooRingJinStruct>() { R });
                        }
                        else
                        {
                            for (int i = 0; i < R.pieces.Count; i++)
                            {
                                findFlag = false;


                                // Same handling as the outer branch, using SecondBeam and
                                // ListPoRingN.
                                if (R.pieces[i].SecondBeam.Height2 != 0)
                                {
                                    var xx = R.pieces[i];
                                    for (int k = 0; k < ListPoRingN.Count; k++)
                                    {
                                        var itm = ListPoRingN[k];
                                        if (itm.Item1 != abc) continue;
                                        if (itm.Item2.SecondBeamText() != xx.SecondBeamText()) continue;
                                        xx.Multiplicity += itm.Item2.Multiplicity;
                                        ListPoRingN[k] = new Tuple<JB_ZJ, BeamSerialization.BeamPlacement>(abc, xx);
                                        findFlag = true;
                                        break;

                                    }

                                    if (!findFlag)
                                        ListPoRingN.Add(new Tuple<JB_ZJ, BeamSerialization.BeamPlacement>(abc, xx));


                                }
                                else
                                {
                                    var FFFFF = R.sectionSpec;
                                    FFFFF.SL = R.pieces[i].Multiplicity;
                                    R.sectionSpec = FFFFF;
                                    foreach (var RingList in ListRingN)
                                    {
                                        var FF = RingList[0];
                                        if (FF.IsSameAs(R, IsWaiGu))
                                        {
                                            RingList.Add(R);
                                            findFlag = true;
                                            break;
                                        }
                                    }

                                    if (!findFlag)
                                        ListRingN.Add(new List<RooRingJinStruct>() { R });

                                }
                            }
                        }
                    }


                }
            };













            // Walks the nodes in order, using u2 as the span index for GetRingBars. Data needs at
            // least one node, because ffff.Value is read before the null check.
            var ffff = this.Data.First;



            int u2 = 0;
            //跨
            while (true)
            {

                var B1 = ffff.Value;


                int LSum = 0, QSum = 0;
                // For each bar ab in this span, B2 is read from ffff.Value once for the outer pass
                // and again for the inner pass.
                var ListHS = RidgeG.GetRingBars(this.Data.segments, u2); u2++;
                //每一跨
                if (ListHS != null)
                    foreach (var ab in ListHS)
                    {
                        var B2 = ffff.Value;














                        // A zero barCount counts as 1, so each bar contributes Tesuri × Cnt2; e.g.
                        // Tesuri 4 with barCount 2 gives 8.
                        var Cnt2 = B2.barCount != 0 ? B2.barCount : (ushort)1;
                        // With pieces, each piece is copied with Multiplicity = Tesuri × Cnt2 into
                        // a new list assigned to B2.
                        bool use_ma = B2.pieces != null && B2.pieces.Count > 0;

                        if (use_ma)
                        {
                            var AddFlag2 = new List<BeamSerialization.BeamPlacement>();
                            for (int i = 0; i < B2.pieces.Count; i++)
                            {
                                var SB1 = B2.pieces[i];


                                SB1.Multiplicity = ab.Tesuri * Cnt2;

                                AddFlag2.Add(SB1);
                            }
                            B2.pieces = AddFlag2;
                        }




                        // Outer side: a main size without Height2, or any ring with pieces,
                        // becomes its own special entry with that count. Otherwise Tesuri is only
                        // summed into LSum and later added to the node's own outer entry. Both
                        // sides of | are evaluated, with the same result as ||.
                        if (B2.mainSize.Height2 == 0 | use_ma)
                        {
                            B2.sectionSpec.SL = ab.Tesuri * Cnt2;
                            B2.isSpecial = true;
                            AddToList(B2, true);
                        }
                        else LSum += ab.Tesuri;


                        // B2 is read again from the node before the inner pass, and the pieces are
                        // rebuilt the same way.
                        B2 = ffff.Value;
                        if (use_ma)
                        {
                            var AddFlag2 = new List<BeamSerialization.BeamPlacement>();
                            for (int i = 0; i < B2.pieces.Count; i++)
                            {
                                var SB1 = B2.pieces[i];

                                SB1.Multiplicity = ab.Tesuri * Cnt2;
                                AddFlag2.Add(SB1);
                            }
                            B2.pieces = AddFlag2;
                        }

                        // The inner side mirrors the outer one with secondarySize and sums into
                        // QSum instead.
                        if (B2.secondarySize.Height2 == 0 | use_ma)
                        {
                            B2.sectionSpec.SL = ab.Tesuri * Cnt2;
                            B2.isSpecial = true;
                            AddToList(B2, false);
                            B2 = ffff.Value;
                        }
                        else QSum += ab.Tesuri;

                        // A restraint bar also yields a hanging-bar item: CalUp runs first, and
                        // the height t5 comes from the ridge section's MaxHeight.
                        if (ab.IsRestraint())
                        {
                            ab.CalUp();

                            int t5 = GeometryHelpers.Setup.GetDiaoJinHeight(RidgeG.beamData.JieMian.MaxHeight);
                            // The remark is t5 divided by the sine of AngleCor (degrees converted
                            // to radians) and passed through RoundToTenth, then "x", Slide and a
                            // degree sign; e.g. t5 500 at AngleCor 30 gives 1000.
                            CuttingModel.CutItem ssE = new CuttingModel.CutItem()
                            {
                                Note = BeiZhu,
                                Kind = " -HG5D ",
                                Grade = new JB_ZJ(ab.Length.JB, ab.Length.ZJ),
                                Length = GarvoriaSL,
                                Quantity = ab.Length.SL,
                                Size = new BeamSize(ab.Id, t5, ab.AngleCor),
                                Remark = ""
                 + GeometryHelpers.RoundToTenth(t5 / Math.Sin((double)ab.AngleCor * Math.PI / 180)).ToString() + "x"
                 + ab.Slide.ToString() + "°"
                            };


                            // An item with the same size text, remark and grade as a group's first
                            // item joins that group; quantities are summed when the groups are
                            // queued.
                            bool bcnqefkvv = false;
                            foreach (var ffds in ListRingHui)
                            {
                                if (ffds[0].Size.ToString() != ssE.Size.ToString()) continue;
                                if (ffds[0].Remark != ssE.Remark) continue;
                                if (ffds[0].Grade != ssE.Grade) continue;
                                ffds.Add(ssE);
                                bcnqefkvv = true;
                                break;
                            }
                            if (!bcnqefkvv)
                                ListRingHui.Add(new List<CuttingModel.CutItem>() { ssE });

                        }

                    }





                // The node's own entries: outer gets SL plus LSum, and inner gets the original SL
                // minus QSum. For example, SL 20 with LSum 4 and QSum 2 gives 24 outer and 18
                // inner.
                if (LSum > 0) B1.sectionSpec.SL += LSum;


                B1.isSpecial = false;
                AddToList.Invoke(B1, true);



                if (LSum > 0) B1.sectionSpec.SL -= LSum;

                if (QSum > 0) B1.sectionSpec.SL -= QSum;

                B1.isSpecial = false;
                AddToList.Invoke(B1, false);



                // The loop ends after the last node.
                ffff = ffff.Next;
                if (ffff == null) break;
            }




            // The J-prefixed outer and inner kinds are used only when FiveDimensionFlagEnabled is
            // on, RidgeG's beam type is WaiFu, and its Twist is not IsN.
            var use_jiantu2 = GeometryHelpers.Setup.FiveDimensionFlagEnabled == true && RidgeG.beamData.view.CurrentBeamType == BeamType.WaiFu && !RidgeG.beamData.Twist.IsN;



            // One primary item per outer group, with size and grade taken from the group's first
            // ring.
            ListRingW.ForEach((F) =>
            {

                var data = F[0];

                var strWG = "";
                int strWGKou = 0;

                // Quantity is the sum of all SLs. The remark lists non-special SLs one by one and
                // puts the special ones, added together, after an opening parenthesis: normal 10
                // and 12 plus special 8 give quantity 30 and terms 10, 12 and (8.
                F.ForEach((FF) =>
                {
                    if (!FF.isSpecial) strWG += " + " + FF.sectionSpec.SL.ToString();
                    else strWGKou += FF.sectionSpec.SL;
                });

                bookOut.QueuePrimaryItem(new CuttingModel.CutItem()
                {
                    Note = BeiZhu,
                    Name = JianJuZhiGuStr,
                    Kind = use_jiantu2 ? " -J5AD " : " -5AD ",
                    Size = data.mainSize,
                    Grade = new JB_ZJ(data.sectionSpec.JB, data.sectionSpec.ZJ),
                    Length = GarvoriaSL,
                    Quantity = F.Sum((FF) => FF.sectionSpec.SL),
                    Extra = " B",
                    Remark = strWG.TrimStart('+') + (strWGKou > 0 ? @" + (" + strWGKou.ToString() : "")
                });



            });

            // Inner groups work the same way, with Length scaled by the first ring's barCount;
            // e.g. 2 bars double GarvoriaSL.
            ListRingN.ForEach((F) =>
            {

                var data = F[0];

                var strWG = "";
                int strWGKou = 0;

                F.ForEach((FF) =>
                {
                    if (!FF.isSpecial) strWG += " + " + FF.sectionSpec.SL.ToString();
                    else strWGKou += FF.sectionSpec.SL;
                });

                bookOut.QueueSecondaryItem(new CuttingModel.CutItem()
                {
                    Note = BeiZhu,
                    Name = JianJuZhiGuStr,
                    Kind = use_jiantu2 ? " -JCAD " : " -CAD ",
                    Size = data.secondarySize,
                    Grade = new JB_ZJ(data.sectionSpec.JB, data.sectionSpec.ZJ),
                    Length = GarvoriaSL * data.barCount,
                    Quantity = F.Sum((FF) => FF.sectionSpec.SL),
                    Extra = " B",
                    Remark = strWG.TrimStart('+') + (strWGKou > 0 ? @" + (" + strWGKou.ToString() : "")
                });



            });


            // Each outer point key becomes one row, using its summed multiplicity as both quantity
            // and remark.
            ListPoRingW.ForEach((F) =>
            {

                bookOut.QueuePrimaryItem(new CuttingModel.CutItem()
                {
                    Note = BeiZhu,
                    Name = JianJuZhiGuStr,
                    Kind = " -POINT5D ",
                    Size = F.Item2.FirstBeam,
                    Grade = F.Item1,
                    Length = GarvoriaSL,
                    Quantity = F.Item2.Multiplicity,
                    Extra = " B",
                    Remark = F.Item2.Multiplicity.ToString() ?? ""
                });



            });


            // Inner point keys work the same way, sized by SecondBeam.
            ListPoRingN.ForEach((F) =>
            {

                bookOut.QueueSecondaryItem(new CuttingModel.CutItem()
                {
                    Note = BeiZhu,
                    Name = JianJuZhiGuStr,
                    Kind = " -POINTCAD ",
                    Size = F.Item2.SecondBeam,
                    Grade = F.Item1,
                    Length = GarvoriaSL,
                    Quantity = F.Item2.Multiplicity,
                    Extra = " B",
                    Remark = F.Item2.Multiplicity.ToString() ?? ""
                });



            });



            // Paired groups are sized by endLength and extraLength with length GarvoriaSL × style,
            // and the remark lists every SL without separating special ones.
            ListRingDanZhi.ForEach((F) =>
            {

                var strWG = "";

                F.ForEach((FF) => strWG += " + " + FF.sectionSpec.SL.ToString());

                bookOut.QueuePairedItem(new CuttingModel.CutItem()
                {
                    Note = BeiZhu,
                    Name = JianJuZhiGuStr,
                    Kind = " -NBZJ5D ",
                    Size = new BeamSize(F[0].endLength, F[0].extraLength),
                    Grade = new JB_ZJ(F[0].sectionSpec.JB, F[0].sectionSpec.ZJ),
                    Length = GarvoriaSL * F[0].style,
                    Quantity = F.Sum((FF) => FF.sectionSpec.SL),
                    Extra = " B",
                    Remark = strWG.TrimStart('+')
                });



            });


            // For each restraint group, the first item takes the group's summed quantity and is
            // queued once for the whole group.
            ListRingHui.ForEach((F) =>
            {

                var xx = F[0];
                xx.Quantity = F.Sum((FF) => FF.Quantity);

                bookOut.QueueTextItem(xx);



            });




        }


        /// <summary>
        /// Writes a leading 0 byte, MovePoint, Data and then the base entity; ReadFiele reads them
        /// in exactly this order.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(0);

            f.WritePoint3d(MovePoint);


            RooRingJinData.WriteFile(f, Data);
            base.WriteFiele(f);

        }

        public override void ReadFiele(SnowFile f)
        {
            // The leading byte is read and discarded.
            f.ReadByte();

            MovePoint = f.ReadPoint3d();

            Data = RooRingJinData.ReadFile(f);
            base.ReadFiele(f);
        }
    }
}
