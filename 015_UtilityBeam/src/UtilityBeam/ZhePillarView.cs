/*
 * Draws one pillar of a folded beam run in plan and joins or anchors the rebars of the beams on
 * either side of it. Pillar geometry from PillarData is shifted by Move2d and then transformed by
 * Mj. CalcViewInfo builds a centreline and two offset outlines from it, and GetOutlines caches
 * them in SpC for drawing, grips, bounds and extents. ApplyRebars finds the neighbouring
 * ZheRidgeView entries in the entity list and joins bars through the pillar with
 * ConnectThroughBars or ConnectWaistBars. It then calls AnchorStart and AnchorEnd to trim the
 * remaining bar ends and attach hooks. The three text properties write through to PillarData and
 * are saved and loaded in one fixed order.
 */
using BeamModels;
using BeamSettings;
using Grand;
using ReferenceGrips;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace UtilityBeam
{
    /// <summary>
    /// Plan-view entity for a pillar chain that starts at PillarData and runs through RightObject
    /// links until a BasePoint or Ridge is reached.
    /// </summary>
    public class ZhePillarView : Entity
    {
        /// <summary>
        /// Null only after the parameterless constructor. Draw and the property setters return
        /// early when it is null, but the getters and every other member use it directly.
        /// </summary>
        internal Pillar PillarData;
        Matrax3d Mj;
        /// <summary>
        /// Cached result of GetOutlines. It is null until the first call and is refilled on every
        /// recompute.
        /// </summary>
        List<Point2d[]> SpC = null;

        /// <summary>
        /// Negates the ridge start, so adding it moves that start to the origin before Mj is
        /// applied. For example, a ridge start of (1200, 300) gives a shift of (-1200, -300).
        /// </summary>
        Vector2d Move2d
        {
            get
            {
                var ridge = PillarData.FindRidge();
                return new Vector2d(-ridge.Start.X, -ridge.Start.Y);
            }
        }

        /// <summary>
        /// Leaves the entity without data, so only the null-guarded members are usable until
        /// PillarData is set.
        /// </summary>
        public ZhePillarView()
        {
            PillarData = null;
            Mj = Matrax3d.Normal;
            SpC = null;
        }
        /// <summary>
        /// SpC keeps its null initializer here, so the first GetOutlines call always computes.
        /// </summary>
        public ZhePillarView(Pillar data, Matrax3d m)
        {
            PillarData = data;
            Mj = m;
        }

        /// <summary>
        /// The setter passes side 1 to PillarData.SetText. Draw uses the same number in its
        /// EditText payload for the left text, and RightTxt uses 2.
        /// </summary>
        [Category("原位标注")]
        [DisplayName("左支座原位")]
        [Entity(Matching = true)]
        public string LeftTxt {
            get { return PillarData.LeftTxt;}
            set { if (PillarData == null) return; PillarData.SetText(value,1, true); }
        }

        [Entity(Matching = true)]
        [DisplayName("右支座原位")]
        [Category("原位标注")]
        public string RightTxt {
            get { return PillarData.RightTxt;}
            set { if (PillarData == null) return; PillarData.SetText(value, 2, true); }
        }


        /// <summary>
        /// Shown as the axis label in Draw and edited through ReceiveInput when the edit payload is
        /// an int.
        /// </summary>
        [Entity(Matching = true)]
        [DisplayName("轴号")]
        [Category("柱")]
        public string AxisNumber {
            get { return PillarData.ZhouHao; }
            set { if (PillarData == null) return; PillarData.ZhouHao = value; }
        }

        /// <summary>
        /// Only the point is shifted by Move2d; the direction is just transformed, since a
        /// translation does not change a direction.
        /// </summary>
        internal Line2d GetStartLine()
        {
            var l = PillarData.SLine;
            l.Point = (l.Point + Move2d).Transform(Mj);
            l.Vector = l.Vector.Transform(Mj);
            return l;
        }
        internal Line2d GetEndLine()
        {
            var l = PillarData.ELine;
            l.Point = (l.Point + Move2d).Transform(Mj);
            l.Vector = l.Vector.Transform(Mj);
            return l;
        }

        /// <summary>
        /// Draws four things in order: the closed outline, the axis label at the centreline
        /// midpoint, a dimension with a remark for each centreline segment, and then the left and
        /// right in-place texts when the matching ridge exists.
        /// </summary>
        public override void Draw(Geometry g)
        {
            if (PillarData == null) return;
            g.SetColor(VerClass.YellowMark);
            var pts = GetOutlines();
            // Index 2 of GetOutlines is the closed outline: the inner offset followed by the
            // reversed outer offset.
            g.DrawPolyline(pts[2], 2, true);

            // A grey label marks an empty axis number; otherwise white text is used.
            g.SetColor(PillarData.HasEmptyZhouHao() ? VerClass.DarkGrayLine : VerClass.WhiteText);
            // The int payload 0 sends edits of this text to AxisNumber through ReceiveInput.
            g.EditText(0);
            g.DrawString(AxisNumber, pts[0][2].To3d(), 150, 0, VerClass.EffectiveScale(), 5);

            g.SetColor(VerClass.GreenAccent);
            var wstr = PillarData.GetBeiZhu(true);
            // One pass per segment of the centreline (index 1). A chain of n points gives n - 1
            // dimensions and n - 1 copies of the remark text.
            for (int i = 0; i < pts[1].Length - 1; i++)
            {
                var v = pts[1][i + 1] - pts[1][i];
                var n = v.Normal();
                var p = pts[1][i];
                Geometry.DrawAlignedDim(g, ref p, ref v, "柱宽格式", null, 1000);
                if (VerClass.IsBusy)
                {
                    g.SetColor(VerClass.GreenAccent);
                }
                // The remark is placed 10 units off the dimension start and turned to the angle of
                // the segment normal.
                g.DrawString(wstr, (p - v.R() * 10).To3d(), 150, n.Angle(), VerClass.EffectiveScale(), 9);
            }

            var ridge = PillarData.LeftRidge;
            var ridge2 = PillarData.RightRidge;
            if (ridge != null)
            {
                //左边梁 只有在左边有梁的时候才显示原位标注
                string lxt = PillarData.LeftYeTxt;
                // The two texts are joined with a comma only when both are non-empty. Otherwise
                // LeftTxt alone is kept: "A" with "B" gives "A,B", but "A" with an empty LeftTxt
                // gives an empty string.
                if (!string.IsNullOrEmpty(lxt) && !string.IsNullOrEmpty(PillarData.LeftTxt)) lxt += "," + PillarData.LeftTxt; else lxt = PillarData.LeftTxt;
                lxt = JB.Replace(lxt, false);
                // The payload pairs the pillar position with side 1, which matches the side used
                // by the LeftTxt setter.
                g.EditText(new object[] { PillarData.Position, 1 });
                //梁支座原位标注（左边支座） 没有识别到钢筋信息的时候显示占位文字
                if (string.IsNullOrEmpty(lxt)&& !VerClass.IsBusy) { GeometryHelpers.UseModeOne(g); lxt = "钢筋原位"; g.SetColor(VerClass.DarkGrayLine); }
                else g.SetColor(VerClass.WhiteText);
                // The text sits at the left anchor (index 0, 0) and follows the left ridge normal
                // after the Mj transform. ResetMode below ends the mode that was started only for
                // the placeholder.
                g.DrawMString(lxt,pts[0][0].To3d(), 150, ridge.GetNormal().Transform(Mj).Angle(),VerClass.EffectiveScale(),2);
                GeometryHelpers.ResetMode(g);
            }
            if (ridge2 != null)
            {
                // Mirrors the left text, using the right anchor, the right ridge normal and side
                // 2.
                string rxt = PillarData.RightYeTxt;
                if (!string.IsNullOrEmpty(rxt) && !string.IsNullOrEmpty(PillarData.RightTxt)) rxt += "," + PillarData.RightTxt; else rxt = PillarData.RightTxt;
                rxt = JB.Replace(rxt, false);
                g.EditText(new object[] { PillarData.Position, 2 });
                //梁支座原位标注（右边支座）没有识别到钢筋信息的时候显示占位文字
                if (string.IsNullOrEmpty(rxt) && !VerClass.IsBusy) { GeometryHelpers.UseModeOne(g); rxt = "钢筋原位"; g.SetColor(VerClass.DarkGrayLine); }
                else g.SetColor(VerClass.WhiteText);
                g.DrawMString(rxt, pts[0][1].To3d(), 150, ridge2.GetNormal().Transform(Mj).Angle(), VerClass.EffectiveScale(), 0);
                GeometryHelpers.ResetMode(g);
            }
        }
        /// <summary>
        /// Puts a pillar boundary line into view coordinates the same way GetStartLine does, so it
        /// can be intersected with the offset outlines.
        /// </summary>
        Line2d CalcJJLine(Line2d l)
        {
            l.Point = l.Point + Move2d;
            l.Point = l.Point.Transform(Mj);
            l.Vector = l.Vector.Transform(Mj);
            return l;
        }
        /// <summary>
        /// Returns four arrays: the inner offset, the outer offset, the centreline, and three label
        /// anchors. The offset distance is half the wider side beam plus height. Widths 300 and 250
        /// with height 50 give 300/2 + 50 = 200; a negative height, as in the anchor methods,
        /// narrows the band.
        /// </summary>
        List<Point2d[]> CalcViewInfo(int height=50)
        {
            var node = PillarData as RooBase;
            var v = Move2d;

            List<Point2d> pts = new List<Point2d>();
            while (true)
            {
                // Each pillar segment contributes its start point, and the segment whose right
                // neighbour ends the chain also contributes its end. Three segments therefore give
                // four points.
                pts.Add((node.Start + v).Transform(Mj));
                // The chain must end in a BasePoint or Ridge; any other right object is read as
                // the next RooBase.
                if (node.RightObject is BasePoint || node.RightObject is Ridge)
                {
                    pts.Add((node.End + v).Transform(Mj));
                    break;
                }
                node = node.RightObject as RooBase;
            }
            //=================================================
            //添加上 原位高度
            var ridge = PillarData.LeftRidge;
            var ridge2 = PillarData.RightRidge;

            // Integer division: a width of 255 gives 127 before height is added. A missing ridge
            // counts as width 0.
            int rh = Math.Max(ridge == null ? 0 : ridge.Width, ridge2 == null ? 0 : ridge2.Width)/2 + height;

            // The positive and negative distances produce the two sides of the band around the
            // centreline.
            List<Point2d> inpts = pts.OffsetPolyline(rh, 1).ToList();
            List<Point2d> outpts = pts.OffsetPolyline(-rh, 2).ToList();

            // Replaces the first point with the crossing of the first segment's line and L, so the
            // band end follows the slanted pillar face instead of a square offset. jj2 does the
            // same for the last point.
            Action<List<Point2d>, Line2d> jj = (p, L) =>
            {
                var line = new Line2d(p[1], p[0]);
                p[0] = line.IntersectPoint(L);
            };
            Action<List<Point2d>, Line2d> jj2 = (p, L) =>
            {
                var line = new Line2d(p[p.Count-2], p[ p.Count - 1]);
                p[p.Count-1] = line.IntersectPoint(L);
            };

            //计算交集
            var l = CalcJJLine(PillarData.SLine);
            // The start is clipped to this pillar's start line and the end to the last pillar's
            // end line, so the band covers the whole chain.
            jj(inpts, l);
            jj(outpts, l);

            var pillar2 = PillarData.LastPillar;
            l = CalcJJLine(pillar2.ELine);
            jj2(inpts, l);
            jj2(outpts, l);

            // Entries whose ridge is missing keep their default value. Draw reads the left and
            // right anchors only when the matching ridge exists.
            var pts2 = new Point2d[3];
            // The left anchor is pushed 50 units back along the left ridge normal from the band
            // start; the right anchor is pushed forward from the band end.
            if (ridge != null) pts2[0] = inpts[0] - ridge.GetNormal() * 50;
            if (ridge2 != null) pts2[1] = inpts.Last() + ridge2.GetNormal() * 50;

            // The midpoint of the first centreline segment, used for the axis label.
            pts2[2] = pts[0].Mid(pts[1]);

            // The order is inner, outer, centreline, anchors. GetOutlines reorders these entries.
            return new List<Point2d[]>()
            {
                inpts.ToArray(), outpts.ToArray(), pts.ToArray(), pts2
            };
        }

        /// <summary>
        /// Returns anchors (0), centreline (1) and closed outline (2). The cached list is reused
        /// only while SpC is set and PillarData.needsUpdate is true, and a fresh computation sets
        /// that flag to true.
        /// </summary>
        internal List<Point2d[]> GetOutlines()
        {
            // ToList gives the caller a new list, but the arrays inside it are the same ones held
            // in SpC.
            if (SpC != null && PillarData.needsUpdate) return SpC.ToList();
            var pts = CalcViewInfo(50);
            // With inner [a,b,c] and outer [d,e,f], the outline built below is [a,b,c,f,e,d], a
            // ring that closes back to a.
            var list= new List<Point2d[]>() { pts[3], pts[2] };
            //====================================
            var lines = pts[0].ToList();
            var lines2 = pts[1].ToList();
            lines2.Reverse();
            lines.AddRange(lines2);
            list.Add(lines.ToArray());
            //====================================
            PillarData.needsUpdate = true;
            SpC = list.ToList();
            return list;
        }
        /// <summary>
        /// Draw tags axis-label edits with the int 0 and side texts with an object array. So an int
        /// routes to AxisNumber, and everything else goes to the pillar data.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            if (data is int)
                AxisNumber = txt;
            else
                PillarData.ReceiveInput(txt, data);
            return true;
        }

        /// <summary>
        /// The write order (left, right, axis) must match ReadFiele exactly, because the texts are
        /// read back by position.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteText(LeftTxt, VerClass.TextEncoding);
            f.WriteText(RightTxt, VerClass.TextEncoding);
            f.WriteText(AxisNumber, VerClass.TextEncoding);
        }

        /// <summary>
        /// The values pass through the property setters, so they are dropped when PillarData is
        /// null.
        /// </summary>
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            LeftTxt = f.ReadText(VerClass.TextEncoding);
            RightTxt = f.ReadText(VerClass.TextEncoding);
            AxisNumber = f.ReadText(VerClass.TextEncoding);
        }
        /// <summary>
        /// For a single-segment chain the outline is [in0, in1, out1, out0], so indices 3 and 2 are
        /// the two ends of the outer side. The outline needs at least four points.
        /// </summary>
        public override void GetGripPoints(List<Grip> grips)
        {
            var k = GetOutlines();
            grips.Add(new ReferenceLineGrip(k[2][3].To3d(), this));
            grips.Add(new ReferenceLineGrip(k[2][2].To3d(), this));
        }

        /// <summary>
        /// Dragging a grip leaves this entity unchanged. It adds a new ReferenceLine at the dragged
        /// position inside a StartRecord/EndRecord pair.
        /// </summary>
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if (g is ReferenceLineGrip && g.entity.Equals(this))
            {
                var pt = g.Point + offset;
                // X is rounded to a tenth. Y is the rounded original grip Y plus 200 cast to
                // short, so it must fit in a short. The flag records whether the drag moved right.
                var ent = new ReferenceLine(GeometryHelpers.RoundToTenth(pt.X), (short)(GeometryHelpers.RoundToTenth(g.Point.Y)+200) , g.Point.X < pt.X);
                var doc = g.entity.Doc();
                doc.StartRecord();
                doc.AddEntity(ent);
                doc.EndRecord();
            }
        }
        /// <summary>
        /// Covers only the closed outline, not the label anchors or text.
        /// </summary>
        internal RooBound2d GetBoundary()
        {
            var b = new RooBound2d();
            var pts = GetOutlines();
            foreach (var p in pts[2])
            {
                b.Add(p);
            }
            return b;
        }
        internal void ExpandBoundary(ref RooBound2d a)
        {
            a.Merge(GetBoundary());
        }

        /// <summary>
        /// Uses entity order: when this pillar has the requested ridge, the left ridge view is
        /// taken as the entry just before this one and the right one as the entry just after. If
        /// that entry is not a ZheRidgeView, the result is null.
        /// </summary>
        ZheRidgeView GetRihgdeView(List<Entity> ents, bool isleft)
        {
            if (isleft && PillarData.LeftRidge == null) return null;
            if (!isleft && PillarData.RightRidge == null) return null;
            int i = ents.IndexOf(this);
            if (isleft) return ents[i - 1] as ZheRidgeView;
            return ents[i + 1] as ZheRidgeView;
        }
        //添加到梁的平法图
        internal void ApplyRebars(List<Entity> ents, BeamGangJinType pianJin)
        {
            //先初始化左右原位标注
            //首先查找左梁和右梁
            int lc = 25;
            // A default of 25 is used when there is no beam on that side; otherwise it is the
            // first main bar offset for the beam's width and height.
            int rc = 25;
            int lLen = 0;
            int rLen = 0;
            // Each array holds top elevation, bottom elevation, width and height. The
            // MaxValue/MinValue defaults make the anchor methods' elevation-range check pass for
            // any Z.
            int[] p = new int[] { int.MaxValue, int.MinValue, 0, 0 };
            int[] p2 = new int[] { int.MaxValue, int.MinValue, 0, 0 };

            // With false this returns the entry after this one, and with true the entry before it.
            // ridge supplies lc, lLen and p2, and ridge2 supplies rc, rLen and p.
            var ridge = GetRihgdeView(ents, false);
            var ridge2 = GetRihgdeView(ents, true);
            if (ridge != null)
            {
                lc = GeometryHelpers.Setup.GetMainBarOffsets(ridge.beam.Width, ridge.beam.Height)[0];
                lLen = ridge.beam.GetTotalLength();
                p2[0] = ridge.beam.BiaoGao;
                p2[1] = ridge.beam.BiaoGao - ridge.beam.Height;
                p2[2] = ridge.beam.Width;
                p2[3] = ridge.beam.Height;
            }
            if (ridge2 != null)
            {
                rc = GeometryHelpers.Setup.GetMainBarOffsets(ridge2.beam.Width, ridge2.beam.Height)[0];
                rLen = ridge2.beam.GetTotalLength();
                p[0] = ridge2.beam.BiaoGao;
                p[1] = ridge2.beam.BiaoGao - ridge2.beam.Height;
                p[2] = ridge2.beam.Width;
                p[3] = ridge2.beam.Height;
            }
            // With no view before this pillar, only the starts of the following beam's bars are
            // anchored here. With no view after it, only the ends of the preceding beam's bars are
            // anchored.
            if (ridge2 == null)
            {
                if ((pianJin == BeamGangJinType.上部筋|| pianJin==BeamGangJinType.未知)&&ridge.TopBars != null) ridge.TopBars.ForEach(F => { AnchorStart(F, BeamGangJinType.上部筋, lc, lLen, p2); });
                if ((pianJin == BeamGangJinType.左腰筋|| pianJin== BeamGangJinType.未知)&&ridge.WaistBars != null) ridge.WaistBars.ForEach(F => { AnchorStart(F, BeamGangJinType.左腰筋, lc, lLen, p2); });
                if ((pianJin == BeamGangJinType.下部筋|| pianJin== BeamGangJinType.未知)&&ridge.BottomBars != null) ridge.BottomBars.ForEach(F => { AnchorStart(F, BeamGangJinType.下部筋, lc, lLen, p2); });
            }
            else if (ridge == null)
            {
                if ((pianJin == BeamGangJinType.上部筋 || pianJin == BeamGangJinType.未知) && ridge2.TopBars != null) ridge2.RightBars.ForEach(F => { AnchorEnd(F, BeamGangJinType.上部筋, rc, rLen, p); });
                if ((pianJin == BeamGangJinType.左腰筋 || pianJin == BeamGangJinType.未知) && ridge2.WaistBars != null) ridge2.WaistBars.ForEach(F => { AnchorEnd(F, BeamGangJinType.左腰筋, rc, rLen, p); });
                if ((pianJin == BeamGangJinType.下部筋 || pianJin == BeamGangJinType.未知) && ridge2.BottomBars != null) ridge2.BottomBars.ForEach(F => { AnchorEnd(F, BeamGangJinType.下部筋, rc, rLen, p); });
            }
            else
            {
                //首先去重新获取一遍梁的信息
                int kc = 0; //转折数量
                // With beams on both sides, the pillar chain is walked again to count turns and to
                // find the segment pair at which the joining cut line is built.
                int zhe = 0; //折梁数量
                RooBase ln = null;
                RooBase ln2 = null;
                RooBase n = PillarData;
                int len = 0;
                while (true)
                {
                    zhe++;
                    len += n.ILength;

                    if (n.RightObject is BasePoint) break;
                    if (n.RightObject is Ridge)
                    {
                        if (ln == null)
                        {
                            ln = n;
                            ln2 = n.RightObject as RooBase;
                        }
                        break;
                    }
                    var nn = n.RightObject as RooBase;
                    // Adjacent segments count as a turn when the absolute dot product of their
                    // normals is below 0.996, which is more than about 5.1 degrees. ln and ln2
                    // keep the last such pair.
                    if (Math.Abs(n.GetNormal() * nn.GetNormal()) < 0.996)
                    {
                        kc++;
                        ln = n;
                        ln2 = nn;
                    }
                    n = nn;
                }
                Line2d ll = new Line2d();
                // With no turn, ln2 is the ridge and the cut is the last segment's end line. With
                // one turn, the cut passes through the end of ln, with a direction built from the
                // two normals. With two or more turns ll stays default, and ConnectThroughBars
                // returns without joining.
                if (kc < 2)
                {
                    if (ln2 is Ridge) ll = CalcJJLine(ln.ELine);//在同一条线上
                    else ll = CalcJJLine(new Line2d(ln.End, ln.GetNormal().R() + ln2.GetNormal()));
                }
                // In each bar group, joining comes first, so any merged bar no longer has a free
                // end at this pillar when the anchor pass runs.
                if (pianJin == BeamGangJinType.上部筋|| pianJin==BeamGangJinType.未知)
                {
                    ConnectThroughBars(ridge2.RightBars, ridge.TopBars, ridge, ll, kc);
                    if (ridge.TopBars != null) ridge.TopBars.ForEach(F => { AnchorStart(F, BeamGangJinType.上部筋, lc, lLen, p); });
                    if (ridge2.RightBars != null) ridge2.RightBars.ForEach(F => { AnchorEnd(F, BeamGangJinType.上部筋, rc, rLen, p2); });
                }
                if (pianJin == BeamGangJinType.下部筋 || pianJin == BeamGangJinType.未知)
                {
                    // Bottom bars are joined only when the Main_DiJinTongChang setting is on.
                    // Waist bars below are joined only on a straight chain with
                    // Main_YaoJinTongChang on.
                    if (GeometryHelpers.Setup.Main_DiJinTongChang) ConnectThroughBars(ridge2.BottomBars, ridge.BottomBars, ridge, ll, kc);
                    if (ridge.BottomBars != null) ridge.BottomBars.ForEach(F => { AnchorStart(F, BeamGangJinType.下部筋, lc, lLen, p); });
                    if (ridge2.BottomBars != null) ridge2.BottomBars.ForEach(F => { AnchorEnd(F, BeamGangJinType.下部筋, rc, rLen, p2); });
                }
                if (pianJin == BeamGangJinType.左腰筋 || pianJin == BeamGangJinType.未知)
                {
                    if(kc<1 && GeometryHelpers.Setup.Main_YaoJinTongChang) ConnectWaistBars(ridge2.WaistBars, ridge.WaistBars, ridge);
                    if (ridge.WaistBars != null) ridge.WaistBars.ForEach(F => { AnchorStart(F, BeamGangJinType.左腰筋, lc, lLen, p); });
                    if (ridge2.WaistBars != null) ridge2.WaistBars.ForEach(F => { AnchorEnd(F, BeamGangJinType.左腰筋, rc, rLen, p2); });
                }
            }
        }

        /// <summary>
        /// Returns the crossing of a with the polyline through points that is nearest to the start
        /// of the crossed polyline segment, or null if none is found.
        /// </summary>
        Point2d? FindClosestIntersection(IList<Point2d> points, SegmentLine2d a)
        {
            var ls = StaticDebugClass.PointsToSegmentLines(points, false, 0);
            var len = double.MaxValue;
            Point2d pp = new Point2d();

            foreach (var l in ls)
            {
                if (a.isIntersect(l) == 0) continue;
                // Segments within about 1.6 degrees of parallel to a are skipped, since their
                // crossing point would be unstable.
                if (Math.Abs(l.Vector().Normal() * a.Vector().Normal()) > 0.9996) continue;

                //相交
                var k = a.IntersectPoint(l)[0];
                // Distance is measured from the polyline segment's start, not from the start of a.
                // On a tie, the later segment wins.
                var c = (l.StartPoint - k).Length();
                if (c > len) continue;
                len = c;
                pp = k;
            }
            if (len != double.MaxValue) return pp;
            return null;
        }
        /// <summary>
        /// Trims the end of a bar that ends at this pillar chain and, where CalcWanGou returns a
        /// positive length, adds a 90-degree end hook. Bars that already have a hook, that do not
        /// end at 结束, or that end on a ridge or on another pillar chain are left alone.
        /// </summary>
        void AnchorEnd(BeamSegment f, BeamGangJinType pianJin, int lc, int lLen, int[] p)
        {
            if (f.EndHook != null) return;
            if (f.EndPosition != ToolWeiZhiEnum.结束) return;
            if (f.EndOwner == null) return;
            if (f.EndOwner is Ridge) return;
            if (!(f.EndOwner as Pillar).FristPillar.Equals(PillarData.FristPillar)) return;

            // 0 means no right ridge, 1 means a right ridge with no pillar beyond it, and 2 means
            // the beam continues past the far pillar.
            int lx = 2;
            if (PillarData.RightRidge == null) lx = 0; else if (PillarData.RightRidge.RightPillar == null) lx = 1;


            int juli = 25;
            // Two bands are built: one 25 units inside the beam half-width, and one lc inside it,
            // where the bar cover is taken into account.
            var left = CalcViewInfo(-juli);
            var right = CalcViewInfo(-lc);
            var center = f.GetPoint(-1).To2d();
            // The unit direction of the bar's last segment points away from the beam and into the
            // pillar.
            var vector2 = (center - f.GetPoint(-2).To2d()).Normal();

            // The rounded total length of the pillar chain's centreline, used as the support width
            // in the anchor and hook rules.
            var zlen = GeometryHelpers.RoundToTenth(StaticDebugClass.PointsToSegmentLines(left[2], false, 0).Sum(F => F.Length()));
            var curlae = GeometryHelpers.Setup.CalcLae(pianJin, f.Spec, lLen, zlen, PillarData.view.BeamType, lx, PillarData.LeftRidge.Twist.IsN, false);

            //添加只有上部，且不是附加上铁的时候 一律端支座直锚
            bool rjin = false;
            if (lx == 0 && VerClass.IsSlabBeamType(PillarData.view.BeamType) && pianJin == BeamGangJinType.上部筋)
            {
                rjin = true;
            }

            // A trial straight anchor running from the bar end into the pillar for the first
            // CalcLae length.
            var p2 = new SegmentLine2d(center, center + vector2 * curlae[0]);
            var ps = FindClosestIntersection(left[0], p2);
            var pe = FindClosestIntersection(left[1], p2);
            // A crossing found on the 25-unit band is replaced by the crossing on the cover band.
            if (ps!=null) ps = FindClosestIntersection(right[0], p2);
            if (pe!=null) pe = FindClosestIntersection(right[1], p2);

            var ep = f.GetPoint(-1);
            var es = p2.EndPoint;

            int laeBao = GeometryHelpers.Setup.GetAnchorCoverLength(PillarData.Length, pianJin);
            bool skipHook = false;

            // If neither side of the band is crossed and the trial anchor never reaches the band's
            // far end, the bar stays straight at full length unless rjin forces the end-support
            // case.
            if (ps == null && pe == null)
            {
                // The far end of the band, extended by 30 units so a bar aimed near its corners
                // still counts as crossing it.
                var ll = StaticDebugClass.ExtendSegment(new SegmentLine2d(left[0].Last(), left[1].Last()), 30);
                if (p2.isIntersect(ll) == 0)
                {
                    if (!rjin) skipHook = true;
                }
                //并且 中间线确认支座内
                else if (f.GetPoint(0).Z <= p[0] && f.GetPoint(0).Z >= p[1] && PillarData.RightRidge!=null) skipHook = true;
                else
                {
                    // The bar is stopped before the pillar's far face. Waist bars stop at the
                    // cover length; other bars stop at (Number - 1) times the step plus the cover.
                    // For example, with a step of 25 and a cover of 40, a third bar stops 2*25 +
                    // 40 = 90 back.
                    var ELine = CalcJJLine(PillarData.ELine);
                    if (pianJin == BeamGangJinType.左腰筋) vector2 *= laeBao;
                    else vector2 *= (f.Number- 1) * (pianJin== BeamGangJinType.上部筋? GeometryHelpers.Setup.ContractionAllowance: GeometryHelpers.Setup.ZoomStep) + laeBao;
                    ELine.Point -= vector2;
                    es = ELine.IntersectPoint(new Line2d(p2));
                }
            }
            else if (ps != null && pe != null)
            {
                // If both sides are crossed, the crossing nearer the bar end is kept.
                es = (p2.StartPoint - ps.Value).Length() > (p2.StartPoint - pe.Value).Length() ? 
                    pe.Value : ps.Value;
            }
            else es = ps == null ? pe.Value : ps.Value;

            if (!skipHook)
            {
                int hgd = 0;
                // For top bars between two ridges, the difference in their elevations is passed to
                // the hook calculation.
                if (pianJin == BeamGangJinType.上部筋 && PillarData.LeftRidge != null && PillarData.RightRidge!=null)
                {
                    hgd = Math.Abs(PillarData.LeftRidge.BiaoGao - PillarData.RightRidge.BiaoGao);
                }

                var KongShu = GeometryHelpers.Setup.CalcWanGou(pianJin, PillarData.view.BeamType, f.Spec,
                    f.Number - 1, curlae[0], p[2], p[3], zlen, lx, hgd, PillarData.LeftRidge.Twist.IsN);

                if (KongShu > 0)
                {
                    //上部收缩弯钩以90度弯折作为分界线
                    var m = new HookModel();
                    int f1 = 1;
                    // The direction from the end back along the bar. Tilting it down by one unit
                    // of Z gives a second vector that sets the hook plane.
                    var v = (f.GetPoint(-2) - f.GetPoint(-1)).Normal();
                    var v2 = new Vector3d(v.X, v.Y, -1);

                    // The operand order of % is the reverse of AnchorStart's, matching the
                    // reversed direction of v there. Top bars also bend with -90 instead of 90.
                    switch (pianJin)
                    {
                        case BeamGangJinType.上部筋:
                            m.PlaneNormal = v2 % v;
                            f1 = -1;
                            break;
                        case BeamGangJinType.下部筋:
                            m.PlaneNormal = v % v2;
                            break;
                        case BeamGangJinType.左腰筋:
                            // Odd-numbered waist bars hook with +Z as plane normal and even ones
                            // with -Z, so neighbouring bars bend to opposite sides.
                            if (f.Number % 2 == 1) m.PlaneNormal = Vector3d.ZAxis;
                                else m.PlaneNormal = new Vector3d(0, 0, -1);
                            f.SetEndAnchored(true);
                            break;
                    }
                    m.Add(f1 * 90, KongShu);
                    f.EndHook = m;
                }
            }
            // Only X and Y move to the trimmed point, rounded to a tenth; the bar keeps its Z.
            ep.X = GeometryHelpers.RoundToTenth(es.X);
            ep.Y = GeometryHelpers.RoundToTenth(es.Y);
            f.SetPoint(-1, ep);
        }

        /// <summary>
        /// Mirrors AnchorEnd for the bar's first point, with 开始 as the required position. It uses
        /// the left ridge to choose lx, the pillar start line, and the first end of the band.
        /// </summary>
        private void AnchorStart(BeamSegment f, BeamGangJinType pianJin, int lc, int lLen, int[] p)
        {
            if (f.StartHook != null) return;
            if (f.StartPosition != ToolWeiZhiEnum.开始) return;
            if (f.StartOwner == null) return;
            if (f.StartOwner is Ridge) return;
            if (!(f.StartOwner as Pillar).FristPillar.Equals(PillarData.FristPillar)) return;
            int lx = 2;
            if (PillarData.LeftRidge == null) lx = 0; else if (PillarData.LeftRidge.LeftPillar == null) lx = 1;
            int juli = 25;
            var left = CalcViewInfo(-juli);
            var right = CalcViewInfo(-lc);
            var center = f.GetPoint(0).To2d();
            // Direction from the bar's second point to its first, which points into the pillar
            // behind the bar start.
            var vector2 = (center - f.GetPoint(1).To2d()).Normal();
            var zlen = GeometryHelpers.RoundToTenth(StaticDebugClass.PointsToSegmentLines(left[2], false, 0).Sum(F => F.Length()));
            var curlae = GeometryHelpers.Setup.CalcLae(pianJin, f.Spec, lLen, zlen, PillarData.view.BeamType, lx, PillarData.RightRidge.Twist.IsN, false);

            //添加只有上部，且不是附加上铁的时候 一律端支座直锚
            bool rjin = false;
            if (lx == 0 && VerClass.IsSlabBeamType(PillarData.view.BeamType) && pianJin == BeamGangJinType.上部筋)
            {
                rjin = true;
            }

            // From here on the steps match AnchorEnd, except that the band start (index 0) and
            // SLine replace the band end and ELine.
            var p2 = new SegmentLine2d(center, center + vector2 * curlae[0]);
            var ps = FindClosestIntersection(left[0], p2);
            var pe = FindClosestIntersection(left[1], p2);
            if (ps != null) ps = FindClosestIntersection(right[0], p2);
            if (pe != null) pe = FindClosestIntersection(right[1], p2);

            var ep = f.GetPoint(0);
            var es = p2.EndPoint;
            int laeBao = GeometryHelpers.Setup.GetAnchorCoverLength(PillarData.Length, pianJin);
            bool skipHook = false;

            if (ps == null && pe == null)
            {
                var ln = StaticDebugClass.ExtendSegment(new SegmentLine2d(left[0][0], left[1][0]), 30);
                if (p2.isIntersect(ln) == 0)
                {
                    if (!rjin) skipHook = true;
                }
                //并且 中间线确认支座内
                else if (f.GetPoint(0).Z <= p[0] && f.GetPoint(0).Z >= p[1] && PillarData.LeftRidge != null) skipHook = true;
                else
                {
                    var ELine = CalcJJLine(PillarData.SLine);
                    if (pianJin == BeamGangJinType.左腰筋) vector2 *= laeBao;
                    else vector2 *= (f.Number - 1) * (pianJin== BeamGangJinType.上部筋? GeometryHelpers.Setup.ContractionAllowance: GeometryHelpers.Setup.ZoomStep) + laeBao;
                    ELine.Point -= vector2;
                    es = ELine.IntersectPoint(new Line2d(p2));
                }
            }
            else if (ps != null && pe != null)
            {
                es = (p2.StartPoint - ps.Value).Length() > (p2.StartPoint - pe.Value).Length() ? pe.Value : ps.Value;
            }
            else es = ps == null ? pe.Value : ps.Value;

            if (!skipHook)
            {
                //计算弯钩长度

                int hgd = 0;
                if (pianJin == BeamGangJinType.上部筋 && PillarData.LeftRidge != null && PillarData.RightRidge != null)
                {
                    hgd = Math.Abs(PillarData.LeftRidge.BiaoGao - PillarData.RightRidge.BiaoGao);
                }
                var KongShu = GeometryHelpers.Setup.CalcWanGou(pianJin, PillarData.view.BeamType, f.Spec,
                    f.Number - 1, curlae[0], p[2], p[3], zlen, lx, hgd, PillarData.RightRidge.Twist.IsN);

                if (KongShu > 0)
                {
                    //添加上部收缩弯钩以90度弯折作为分界线
                    var m = new HookModel();
                    int f1 = 1;
                    // v runs forward along the bar, which is the reverse of AnchorEnd's v. So the
                    // % operands are swapped to keep each hook turning the same way.
                    var v = (f.GetPoint(1) - f.GetPoint(0)).Normal();
                    var v2 = new Vector3d(v.X, v.Y, -1);

                    switch (pianJin)
                    {
                        case BeamGangJinType.上部筋:
                            m.PlaneNormal = v % v2;
                            f1 = -1;
                            break;
                        case BeamGangJinType.下部筋:
                            m.PlaneNormal = v2 % v;
                            break;
                        case BeamGangJinType.左腰筋:
                            if (f.Number % 2 == 1) m.PlaneNormal = Vector3d.ZAxis;
                            else m.PlaneNormal = new Vector3d(0, 0, -1);
                            f.SetStartAnchored(true);
                            break;
                    }
                    m.Add(f1 * 90, KongShu);
                    f.StartHook = m;
                }
            }
            // The first point takes the trimmed X and Y and keeps its Z.
            ep.X = GeometryHelpers.RoundToTenth(es.X);
            ep.Y = GeometryHelpers.RoundToTenth(es.Y);
            f.SetPoint(0, ep);
        }

        /// <summary>
        /// LeftLine is the preceding beam's bar list and RightLine the following beam's. Bars are
        /// paired across the cut line, merged into the left bar, and the ridge view is then
        /// repointed to the merged bar.
        /// </summary>
        void ConnectThroughBars(List<BeamSegment> LeftLine, List<BeamSegment> RightLine, ZheRidgeView ridge, Line2d Line, int zheCount)
        {
            // Nothing is joined when the chain turns more than once. Bars with fewer than two
            // points are removed from both lists before pairing.
            if (zheCount > 1 || LeftLine == null || RightLine == null) return;
            LeftLine.RemoveAll(F => F.Points.Count < 2);
            RightLine.RemoveAll(F => F.Points.Count < 2);

            //首先计算每个钢筋的交点
            var LeftPoints = LeftLine.Select(F => F.CutAt(Line, false)).ToList();
            // The two calls cut at Line with opposite flags. Indices into these lists match
            // LeftLine and RightLine after the removals above.
            var RightPoints = RightLine.Select(F => F.CutAt(Line, true)).ToList();

            // Each pair holds the two indices, the two cut bars, and whether the pair was matched
            // as collinear.
            var Lines = new List<Tuple<int[], BeamSegment, BeamSegment, bool>>();
            int i = 0;
            // The first pass pairs collinear bars. A matched entry is set to null so that no bar
            // is used twice.
            for (; i < LeftPoints.Count; i++)
            {
                var xxx = LeftPoints[i].FindCollinear(RightPoints);
                if (xxx == -1) continue;
                //存在
                Lines.Add(new Tuple<int[], BeamSegment, BeamSegment, bool>(new int[] { i, xxx },
                    LeftPoints[i], RightPoints[xxx], true));
                LeftPoints[i] = null;
                RightPoints[xxx] = null;
            }

            int iss = LeftPoints.Count;
            int cd1 = 0;
            int cd2 = LeftPoints.Count -1;
            // The remaining left bars are visited alternately from both ends. With 4 bars the
            // order is 0, 3, 1, 2, and with 5 bars it is 0, 4, 1, 3, 2. Each is paired with the
            // nearest unused right bar.
            for (int j = 0; j < LeftPoints.Count; j++)
            {
                bool fj=j%2==0;
                int index = j % 2 == 0 ? cd1 : cd2;
                if (LeftPoints[index] != null)
                {
                    var xxx = LeftPoints[index].FindNearest(RightPoints);
                    if (xxx != -1)
                    {
                        //存在
                        Lines.Add(new Tuple<int[], BeamSegment, BeamSegment, bool>(
                            new int[] { index, xxx }, LeftPoints[index],RightPoints[xxx],false));
                        LeftPoints[index] = null;
                        RightPoints[xxx] = null;
                    }
                }
                if (fj) cd1++;
                else cd2--;
            }
            Lines.ForEach(F =>
            {
                var left = LeftLine[F.Item1[0]];
                var right = RightLine[F.Item1[1]];
                var curReverse = F.Item4;
                // A chain with a turn or a collinear pair takes its end points from the cut bars.
                // A straight chain with a nearest-only pair instead sets Bulge to double.MaxValue
                // on the left bar's last point, and the pair is treated as collinear.
                if (zheCount != 0 || curReverse)
                {
                    left.SetPoint(-1, F.Item2.GetPoint(-1));
                    right.SetPoint(0, F.Item3.GetPoint(0));
                }
                else if( zheCount == 0 && !curReverse)
                {
                    //强制使用左支座
                    var p = left.GetPoint(-1);
                    p.Bulge = double.MaxValue;
                    curReverse = true;
                }

                // !curReverse is true only for a nearest-only pair on a chain with one turn.
                left.MergeWith(right, !curReverse);
                // Every reference the ridge view holds to the absorbed right bar now points to the
                // merged left bar.
                ridge.ReplaceBarEverywhere(right, left);
            });


        }
        /// <summary>
        /// Joins waist bars in pairs chosen by FindMatch, in left-list order. This only happens on
        /// a straight chain with the waist setting on.
        /// </summary>
        private void ConnectWaistBars(List<BeamSegment> LeftLine, List<BeamSegment> RightLine, ZheRidgeView ridge)
        {
            // Null or empty lists on either side leave both lists unchanged.
            if (LeftLine == null || RightLine == null || 
                LeftLine.Count == 0 || RightLine.Count == 0) return;


            // Bars with fewer than two points are removed before the copies below are made, so
            // indices into the copies match the lists.
            LeftLine.RemoveAll(F => F.Points.Count < 2);
            RightLine.RemoveAll(F => F.Points.Count < 2);

            var ls = LeftLine.ToList();
            var rs = RightLine.ToList();

            var ss = new List<Tuple<int[], BeamSegment, BeamSegment>>();
            //优先处理 三角梁中的腰筋  主要因为三角梁中腰筋 交点是不容易处理的 目前可以保证第一个是他们的起点 并且关系是固定的

            for (int i = 0; i < ls.Count; i++)
            {
                var s = ls[i].FindMatch(rs);
                if (s == -1) continue;
                ss.Add(new Tuple<int[], BeamSegment, BeamSegment>(new int[] { i, s }, ls[i], rs[s]));
                // A matched right bar is nulled in the copy so that no two left bars claim it.
                // Left bars are not marked, since each is visited once.
                rs[s] = null;
            }
            //连接三角梁腰筋
            ss.ForEach(F =>
            {
                var left = LeftLine[F.Item1[0]];
                var right = RightLine[F.Item1[1]];
                // Waist bars always merge with false, with no cut points and no bulge change.
                left.MergeWith(right, false);
                ridge.ReplaceBarEverywhere(right, left);
            });
        }

        /// <summary>
        /// Widens ext to cover the closed outline and the centreline: indices 0 and 1 take the
        /// minimum X and Y, and indices 3 and 4 the maximum. Indices 2 and 5 are not touched.
        /// </summary>
        internal void ExpandExtents(double[] ext)
        {
            var pts = GetOutlines();
            var b = new RooBound2d(pts[2]);
            b.AddRange(pts[1]);
            ext[0] = Math.Min(ext[0], b.MinX);
            ext[1] = Math.Min(ext[1], b.MinY);
            ext[3] = Math.Max(ext[3], b.MaxX);
            ext[4] = Math.Max(ext[4], b.MaxY);
        }

    }
}
