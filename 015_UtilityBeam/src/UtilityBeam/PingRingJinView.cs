/*
 * Draws a ring data set on a drawing canvas: each profile is drawn as a chained polyline with end
 * ticks, and each node gets two editable text labels. When a label is edited, the new text is
 * parsed back into that node, with labels identified by a column and node index. BuildRingLabels
 * walks the same node list and sorts nodes, and the crossings found on the first intersecting
 * ridge, into groups. Each group becomes one cutting-list item on a BookLayoutWriter. WriteFiele
 * and ReadFiele persist MovePoint and Rings in the same order.
 */
using BeamSettings;
using BookLayout;
using CuttingModel;
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UtilityBeam
{
    public class PingRingJinView : Entity
    {
        /// <summary>
        /// Offset applied with g.Translated before anything is drawn, and written to file right
        /// after the leading zero byte.
        /// </summary>
        public Point3d MovePoint = new Point3d();
        /// <summary>
        /// Stays null until the data constructor or ReadFiele sets it. Draw returns early on null,
        /// while ReceiveInput and BuildRingLabels use it directly.
        /// </summary>
        internal ZheRingJinData Rings = null;
        public PingRingJinView()
        {
        }

        /// <summary>
        /// Lays out segments once at construction, so Draw and BuildRingLabels can read them.
        /// ReceiveInput repeats the same call when a node's spacing changes.
        /// </summary>
        public PingRingJinView(ZheRingJinData data)
        {
            this.Rings = data;
            this.Rings.LayoutSegments(true);
        }

        public override void Draw(Geometry g)
        {
            if (Rings == null || Rings.Count == 0) return;
            // basePoint is also the running pen position. The lambda below advances it, so each
            // profile starts where the previous one ended.
            Point2d basePoint = Rings.GetOrigin().To2d();

            g.PushMatrix();
            g.Translated(MovePoint);

            g.SetColor(VerClass.DeepPinkMark);
            for (int i = 0; i < Rings.Profiles.Count; i++)
            {
                // Draws a tick across the start of each profile, perpendicular to its first vector
                // and reaching 100 times the rotated normal on each side of the current pen
                // position.
                var l = Rings.Profiles[i].First().Normal();
                Vector2d v = l.To2d();
                Vector2d vv = v.Rotate90() * 100;
                g.DrawPolyline(new Point2d[] { basePoint + vv, basePoint - vv }, VerClass.LabelSpacing, false);
                List<Point2d> points = new List<Point2d>() { basePoint };
                // Accumulates the vectors into points. From (0,0) with vectors (10,0) and (0,5),
                // this gives (0,0),(10,0),(10,5) and leaves basePoint at (10,5).
                Rings.Profiles[i].ForEach(F =>
                {
                    points.Add(basePoint += F);
                });
                g.DrawPolyline(points, VerClass.LabelSpacing, false);
                // After the final profile only, a closing tick is drawn at the end point,
                // perpendicular to the last vector.
                if (i == Rings.Profiles.Count - 1)
                {
                    var ll = Rings.Profiles[i].Last().Normal();
                    Vector2d vi = ll.To2d();
                    Vector2d vvi = vi.Rotate90() * 100;
                    g.DrawPolyline(new Point2d[] { basePoint + vvi, basePoint - vvi }, VerClass.LabelSpacing, false);
                }
            }
            // The Count check above means First is not null here. idx counts nodes in list order
            // so that ReceiveInput can find the same node with NodeAt.
            var node = Rings.First;
            int idx = 0;
            while (true)
            {
                Point2d st = new Point2d(), et = new Point2d();
                // GetDescription fills st and et with the label line's endpoints and returns two
                // strings. kv[0] is drawn along the line and kv[1] is drawn 80 units below, at its
                // midpoint.
                var kv = node.Value.GetDescription(true, ref st, ref et);

                // Adds a suffix in the form the second regex in ReceiveInput reads back. Flags 4,
                // ExtraSpacing 2, Offset 3 give "-4/2(3)". With Offset 1 it is just "-4/2", which
                // parses back to Offset 1.
                if (node.Value.Offset > 0)
                {
                    kv[1] += $"-{node.Value.Flags}";
                    if (node.Value.ExtraSpacing > 0) kv[1] += $"/{node.Value.ExtraSpacing}";
                    if (node.Value.Offset > 1) kv[1] += $"({node.Value.Offset})";
                }
                // The suffix uses ring-level values and is added to every node's second label
                // whenever Pitch is positive.
                if (Rings.Pitch > 0)
                {
                    kv[1] += $",一侧修{Rings.Joint}/{Rings.PullLength}";
                }
                // Nodes marked IsFlipped by an SL change in ReceiveInput show their first label in
                // red.
                g.SetColor(node.Value.IsFlipped ? System.Drawing.Color.Red : VerClass.CyanAlternate);
                // Registers the label as editable with the array {column, node index, text}.
                // ReceiveInput casts its data argument to that shape: column 0 here, column 1 for
                // the second label.
                g.EditText(new object[] { 0, idx, kv[0] });
                Geometry.DrawLineString(g, JB.Replace(kv[0], false), st, et, 200, 80, VerClass.EffectiveScale());
                // The translation is pushed and popped around the second label only, so the next
                // node's first label is not shifted down.
                g.PushMatrix();
                g.Translated(new Point3d(0, -80, 0));
                g.SetColor(VerClass.CyanAlternate);
                g.EditText(new object[] { 1, idx, kv[1] });
                g.DrawMString(JB.Replace(kv[1], false), et.Mid(st).To3d(), 200, (et - st).Normal().Angle(), VerClass.EffectiveScale(), 9);
                g.PopMatrix();
                // Breaks before incrementing, so idx always equals the position of the node just
                // drawn.
                if (node.Next == null) break;
                node = node.Next;
                idx++;
            }
            g.PopMatrix();
        }

        /// <summary>
        /// Returns false when the index finds no node, when column 0 text yields no load, or when
        /// the column is neither 0 nor 1. Otherwise it writes the edited node back and returns
        /// true.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            var sc = (object[])data;
            // The edited text goes through JB.Replace with true, while Draw displays text passed
            // through JB.Replace with false.
            txt = JB.Replace(txt, true);
            int Group = (int)sc[1];
            var nd = Rings.NodeAt(Group);
            if (nd == null) return false;
            var v = nd.Value;
            switch ((int)sc[0])
            {
                case 0:
                    var sl1 = SL_JB_ZJ.Extract(ref txt, false);
                    if (!sl1.HasValue) return false;
                    // Only a change in SL sets IsFlipped; nothing in this method clears it.
                    if (v.Load.SL != sl1.Value.SL) v.IsFlipped = true;
                    v.Load = sl1.Value;
                    nd.Value = v;
                    return true;
                case 1:
                    bool changexiuliao = false;
                    // Text such as "一侧修8/12" sets Spacing 8 and Pitch 12. Only the first match is
                    // removed, so its digits cannot feed the size and suffix patterns below.
                    var reg5 = new Regex(@"一侧修(?<修>\d+)/(?<长>\d+)");
                    if (reg5.IsMatch(txt))
                    {
                        var m5 = reg5.Match(txt);
                        var xiuliao = ushort.Parse(m5.Groups["修"].Value);
                        // A relayout is triggered at the end only when the spacing value actually
                        // changes.
                        changexiuliao = xiuliao != v.Spacing;
                        v.Spacing = xiuliao;
                        v.Pitch = ushort.Parse(m5.Groups["长"].Value);
                        txt = reg5.Replace(txt, "", 1);

                    }
                    // The top size is extracted first; the bottom size is then sought in the
                    // remaining text with BeamSize.Exp2. BottomSize is reset whenever a top size
                    // is found, so text with only one size leaves a default bottom size.
                    var size = BeamSize.Extract(ref txt, true);
                    if (size.HasValue)
                    {
                        v.TopSize = size.Value;
                        var regSize = new Regex(BeamSize.Exp2);
                        v.BottomSize = new BeamSize();
                        if (regSize.IsMatch(txt))
                        {
                            var m = regSize.Match(txt);
                            v.BottomSize.Width = int.Parse(m.Groups[1].Value);
                            v.BottomSize.Height1 = int.Parse(m.Groups[2].Value);
                            if (m.Groups[4].Value != "") v.BottomSize.Height2 = int.Parse(m.Groups[4].Value);
                            // The optional sixth group gives the layer count; without it Layers
                            // becomes 1.
                            if (m.Groups[6].Value != "") v.Layers = byte.Parse(m.Groups[6].Value); else v.Layers = 1;
                        }
                    }

                    // Sets the ring-wide PullLength from the digits after φ and Joint from the
                    // one- or two-digit prefix. This match is left in the text.
                    var reg = new Regex(@"↭(\d{1,2})([^φ]+)φ(\d+)");
                    if (reg.IsMatch(txt))
                    {
                        var mnc = reg.Match(txt);
                        Rings.PullLength = ushort.Parse(mnc.Groups[3].Value);
                        Rings.Joint = (JB_ZJ)mnc.Groups[1].Value;
                    }
                    // "-4/2(3)" gives Flags 4, ExtraSpacing 2, Offset 3, and "-4" gives Flags 4,
                    // ExtraSpacing 0, Offset 1. With no match Offset is 0, which hides the suffix
                    // in Draw and keeps the node out of the single-group list in BuildRingLabels.
                    reg = new Regex(@"-(\d{1,2})(/(\d{1,2}))?(\((\d{1,2})\))?");

                    if (reg.IsMatch(txt))
                    {
                        var m = reg.Match(txt);
                        v.Flags = ushort.Parse(m.Groups[1].Value);
                        v.ExtraSpacing = 0;
                        if (!string.IsNullOrEmpty(m.Groups[3].Value)) v.ExtraSpacing = ushort.Parse(m.Groups[3].Value);
                        txt = reg.Replace(txt, "", 1);
                        if (!string.IsNullOrEmpty(m.Groups[5].Value) && m.Groups[5].Value != "H")
                        {
                            v.Offset = byte.Parse(m.Groups[5].Value);
                        }
                        else
                        {
                            v.Offset = 1;
                        }
                    }
                    else v.Offset = 0;
                    nd.Value = v;
                    if (changexiuliao) Rings.LayoutSegments(true);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Garvoria is used as the base Length of every queued item and is multiplied by Layers or
        /// Offset where those apply.
        /// </summary>
        internal void BuildRingLabels(BookLayoutWriter a, List<ZheRidgeView> ListRidge, int Garvoria)
        {
            var GarvoriaBound = Rings.BuildBound();
            // Only the first ridge whose outline bounds intersect the rings' bound is used, for
            // the note text and the crossing search. BeiZhu stays empty when none intersects.
            var GarvoriaRidge = ListRidge.Where(F => RooBound2d.IntersectBound(F.GetOutlineBounds(), GarvoriaBound)).ToList();
            var ShuangLu = GarvoriaRidge.Count > 0 ? GarvoriaRidge[0] : null;
            var BeiZhu = ShuangLu == null ? "" : ShuangLu.beam.GetBeiZhu(true).Replace("$$注写构件梁判定为", "");
            var JianJuZhiGuStr = Rings.DescribeLayout();
            // The beam type is read from ListRidge[0], which need not be the ridge chosen above.
            BeamType GangJinLeiXing = ListRidge[0].beam.view.CurrentBeamType;
            // Evaluated as (support type and check enabled) or (G梁 or 基础梁 with flag enabled).
            // Either case gives Kind "25"; otherwise it is "35".
            string YuZhi = VerClass.IsSupportBeamType(GangJinLeiXing) && GeometryHelpers.Setup.FiveDimensionCheckEnabled || ((GangJinLeiXing == BeamType.G梁 || GangJinLeiXing == BeamType.基础梁) && GeometryHelpers.Setup.FiveDimensionFlagEnabled) ? "25" : "35";

            // A nonzero Pitch queues one width item with quantity Pitch × PairCount. For example,
            // Pitch 4 and PairCount 3 give 12.
            if (Rings.Pitch != 0)
            {
                a.QueueWidthItem(new CutItem()
                {
                    Length = Garvoria,
                    Kind = YuZhi,
                    Quantity = Rings.Pitch * Rings.PairCount,
                    Grade = Rings.Joint,
                    Name = JianJuZhiGuStr,
                    Remark = Rings.Pitch.ToString(),
                    Size = new BeamSize((int)Rings.PullLength, 0),
                    Extra = "IM2A.25"
                });
            }

            List<List<ZheRingJinStruct>> ListRingW = new List<List<ZheRingJinStruct>>();
            List<List<ZheRingJinStruct>> ListRingN = new List<List<ZheRingJinStruct>>();
            List<List<ZheRingJinStruct>> ListRingDanZhi = new List<List<ZheRingJinStruct>>();
            List<List<CutItem>> listjzg = new List<List<CutItem>>();
            // Adds an entry to the first group whose leading entry matches it, or starts a new
            // group. The outer side needs TopSize.Width > 0, and the inner side needs
            // BottomSize.Width > 0 and Layers > 0. Outer entries with Offset > 0 also go into the
            // single list, where SL must match only when ExtraSpacing is positive.
            Action<ZheRingJinStruct, bool> Fun2 = (R, IsWaiGu) =>
            {
                bool success = false;
                if (IsWaiGu)
                {
                    if (R.TopSize.Width > 0)
                    {
                        foreach (var G in ListRingW)
                        {
                            var E = G[0];
                            if (E.IsEquivalentTo(R, IsWaiGu))
                            {
                                G.Add(R);
                                success = true;
                                break;
                            }
                        }
                        if (!success) ListRingW.Add(new List<ZheRingJinStruct>() { R });
                    }
                    if (R.Offset > 0)
                    {
                        bool success2 = false;
                        foreach (var LL in ListRingDanZhi)
                        {
                            if (LL[0].Load.JB != R.Load.JB) continue;
                            if (LL[0].Load.ZJ != R.Load.ZJ) continue;
                            if (LL[0].Flags != R.Flags) continue;
                            if (LL[0].ExtraSpacing != R.ExtraSpacing) continue;
                            if (R.ExtraSpacing > 0 && LL[0].Load.SL != R.Load.SL) continue;
                            if (LL[0].Offset != R.Offset) continue;
                            success2 = true;
                            LL.Add(R);
                            break;
                        }
                        if (!success2) ListRingDanZhi.Add(new List<ZheRingJinStruct>() { R });
                    }
                }
                else
                {
                    if (R.BottomSize.Width > 0 && R.Layers > 0)
                    {
                        foreach (var G in ListRingN)
                        {
                            var E = G[0];
                            if (E.IsEquivalentTo(R, IsWaiGu))
                            {
                                G.Add(R);
                                success = true;
                                break;
                            }
                        }
                        if (!success) ListRingN.Add(new List<ZheRingJinStruct>() { R });
                    }
                }
            };
            var nd = Rings.First;
            while (true)
            {
                var R = nd.Value;
                int n1 = 0;
                int n2 = 0;
                // Crossings come from the chosen ridge for this node's segments; a null result
                // skips straight to the node's own entries.
                var st = ShuangLu.GetKouCrossings(R.Segments);
                if (st != null)
                {
                    foreach (var R2 in st)
                    {
                        var RR = R2;
                        var RRX = nd.Value;
                        // A layer count of 0 is treated as 1. When a side's Height2 is 0, the
                        // crossing becomes its own entry with SL = Tesuri × layers (Tesuri 3 and
                        // Layers 2 give 6). A null Segments value marks it as a crossing entry for
                        // the Remark built later.
                        int iD = ((RRX.Layers != 0) ? RRX.Layers : 1);
                        if (RRX.TopSize.Height2 == 0)
                        {
                            RRX.Load.SL = RR.Tesuri * iD;
                            RRX.Segments = null;
                            Fun2(RRX, true);
                        }
                        else
                        {
                            n1 += RR.Tesuri;
                        }
                        // The inner side starts again from nd.Value, not from the copy just
                        // changed for the outer side.
                        RRX = nd.Value;
                        if (RRX.BottomSize.Height2 == 0)
                        {
                            RRX.Load.SL = RR.Tesuri * iD;
                            RRX.Segments = null;
                            Fun2(RRX, false);
                        }
                        else
                        {
                            n2 += RR.Tesuri;
                        }
                        // Each restraint crossing becomes a Kind "13" item. Bend height 500 at
                        // AngleCor 45 gives 500 / sin 45° ≈ 707.1, so the Remark starts "707.1×".
                        // Items are merged when their size text, Remark and grade all match.
                        if (RR.IsRestraint())
                        {
                            RR.CalUp();
                            int bendHeight = GeometryHelpers.Setup.GetDiaoJinHeight(ShuangLu.beam.JieMian.MaxHeight);
                            var R3 = new CutItem()
                            {
                                Note = BeiZhu,
                                Kind = "13",
                                Grade = new JB_ZJ(RR.Length.JB, RR.Length.ZJ),
                                Length = Garvoria,
                                Quantity = RR.Length.SL,
                                Size = new BeamSize((int)RR.Length, bendHeight, RR.AngleCor),
                                Remark = GeometryHelpers.RoundToTenth(bendHeight / Math.Sin(RR.AngleCor * Math.PI / 180)).ToString() + "×" + RR.Slide.ToString()
                            };
                            bool succ = false;
                            foreach (var group in listjzg)
                            {
                                var d = group[0];
                                if (d.Size.ToString() != R3.Size.ToString()) continue;
                                if (d.Remark != R3.Remark) continue;
                                if (d.Grade != R3.Grade) continue;
                                group.Add(R3);
                                succ = true;
                                break;
                            }
                            if (!succ) listjzg.Add(new List<CutItem>() { R3 });
                        }
                    }
                }
                // Crossings on a side whose Height2 is nonzero are folded into this ring's own
                // count. n1 is added for the outer pass, then removed, and n2 is added for the
                // inner pass. With SL 10, n1 2 and n2 3, the outer pass is called with 12 and the
                // inner pass with 13.
                if (n1 > 0) R.Load.SL += n1;
                Fun2(R, true);
                if (n1 > 0) R.Load.SL -= n1;
                if (n2 > 0) R.Load.SL += n2;
                Fun2(R, false);
                nd = nd.Next;
                if (nd == null) break;
            }
            // Chooses Kind "1" instead of "6" for the outer and inner items below.
            bool use_jiantu2 = GeometryHelpers.Setup.FiveDimensionFlagEnabled && ShuangLu.beam.view.CurrentBeamType == BeamType.G梁 && !ShuangLu.beam.Twist.IsN;
            if (!use_jiantu2 && ShuangLu.beam.GetFirstRidge().view.IsFoundationBeam && GeometryHelpers.Setup.FiveDimensionCheckEnabled)
                use_jiantu2 = true;
            // Node entries are listed one by one in Remark and crossing entries are summed into
            // one trailing term. Node SLs 10 and 12 with crossings 6 and 4 give Remark "10+12+10"
            // and Quantity 32.
            ListRingW.ForEach(F =>
            {
                string strWG = "";
                int strWGKou = 0;
                F.ForEach(FF =>
                {
                    if (FF.Segments != null)
                        strWG += "+" + FF.Load.SL;
                    else strWGKou += FF.Load.SL;
                });
                a.QueuePrimaryItem(new CutItem()
                {
                    Note = BeiZhu,
                    Name = JianJuZhiGuStr,
                    Kind = use_jiantu2 ? "1" : "6",
                    Size = F[0].TopSize,
                    Grade = new JB_ZJ(F[0].Load.JB, F[0].Load.ZJ),
                    Length = Garvoria,
                    Quantity = F.Sum(FF => FF.Load.SL),
                    Extra = "IM2A.36",
                    Remark = strWG.TrimStart('+') + (strWGKou > 0 ? "+" + strWGKou : "")
                });
            });
            ListRingN.ForEach(F =>
            {
                string strWG = "";
                int strWGKou = 0;
                F.ForEach(FF =>
                {
                    if (FF.Segments != null)
                        strWG += "+" + FF.Load.SL;
                    else strWGKou += FF.Load.SL;
                });

                // The inner item's Length is Garvoria multiplied by the first entry's layer count.
                a.QueueSecondaryItem(new CutItem()
                {
                    Note = BeiZhu,
                    Name = JianJuZhiGuStr,
                    Kind = use_jiantu2 ? "1" : "6",
                    Size = F[0].BottomSize,
                    Grade = new JB_ZJ(F[0].Load.JB, F[0].Load.ZJ),
                    Length = Garvoria * F[0].Layers,
                    Quantity = F.Sum(FF => FF.Load.SL),
                    Extra = "IM2A.30",
                    Remark = strWG.TrimStart('+') + (strWGKou > 0 ? "+" + strWGKou : "")
                });
            });
            ListRingDanZhi.ForEach(F =>
            {
                string strWG = "";
                F.ForEach(FF =>
                {
                    strWG += "+" + FF.Load.SL;
                });
                // Size packs Flags and ExtraSpacing, and Length is Garvoria multiplied by Offset.
                // The Remark lists every SL, since crossing entries never reach this list.
                a.QueuePairedItem(new CutItem()
                {
                    Note = BeiZhu,
                    Name = JianJuZhiGuStr,
                    Kind = "1",
                    Size = new BeamSize((int)F[0].Flags, (int)F[0].ExtraSpacing),
                    Grade = new JB_ZJ(F[0].Load.JB, F[0].Load.ZJ),
                    Length = Garvoria * F[0].Offset,
                    Quantity = F.Sum(FF => FF.Load.SL),
                    Extra = "1M3F.8",
                    Remark = strWG.TrimStart('+')
                });
            });
            // Only each group's first item is queued, carrying the summed quantity of the whole
            // group.
            listjzg.ForEach(F =>
            {
                var first = F[0];
                first.Quantity = F.Sum(FF => FF.Quantity);
                a.QueueTextItem(first);
            });
        }

        public override void WriteFiele(SnowFile f)
        {
            // A zero byte comes first, then MovePoint, the ring data and the base fields.
            // ReadFiele must read them in the same order.
            f.WriteByte(0);
            f.WritePoint3d(MovePoint);
            ZheRingJinData.WriteFile(f, Rings);
            base.WriteFiele(f);
        }

        public override void ReadFiele(SnowFile f)
        {
            // The leading byte is read and discarded to stay aligned with WriteFiele.
            f.ReadByte();
            MovePoint = f.ReadPoint3d();
            Rings = ZheRingJinData.ReadFile(f);
            base.ReadFiele(f);
        }

    }

}
