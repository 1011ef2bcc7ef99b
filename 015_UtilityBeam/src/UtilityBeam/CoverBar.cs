/*
 * Models a cover bar as a drawable, editable and saved entity, and builds one from picked
 * geometry. Create takes two picked points and nearby entities. The nested builder keeps the lines
 * that cross the pick, merges them and requires exactly one. It reads parallel and perpendicular
 * texts for the width, hooks and spec, then lifts the bar's distribution line onto the planes of
 * overlapping roofing entities to count bars from sloped length. The entity caches a polyline
 * outline that Draw rebuilds lazily, and every method here that changes points or values clears
 * that cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using BeamSettings;
using Annotation;
using SegmentModel;
using Segment = SegmentModel.Segment;
using Grand;
using Snow;
using RebarSchedule;

namespace UtilityBeam
{
    /// <summary>
    /// 盖筋
    /// </summary>
    public class CoverBar : Entity
    {
        /// <summary>
        /// Stored as the structured spec; the Specification property converts it to and from text,
        /// and its JJ value is the spacing that ComputeBarCount divides by.
        /// </summary>
        internal JB_ZJ_JJ spec;

        /// <summary>
        /// Length of the main leg in BuildOutline, centred on the midpoint of StartPoint and
        /// EndPoint; it is also drawn as the text edited through index 3.
        /// </summary>
        internal uint Pitch;

        /// <summary>
        /// Length of the perpendicular leg at the start of the outline; 0 means BuildOutline adds
        /// no leg and Draw writes no hook text.
        /// </summary>
        internal ushort StartHook;

        internal ushort EndHook;

        /// <summary>
        /// Number of bars, set by ComputeBarCount or by input at index 4, and drawn in front of the
        /// spec text.
        /// </summary>
        internal uint Count;

        internal Point2d StartPoint;

        internal Point2d EndPoint;

        /// <summary>
        /// Derived in BuildOutline and not saved, so it is only valid after the outline has been
        /// rebuilt.
        /// </summary>
        internal Point2d LabelPoint;

        /// <summary>
        /// Cached drawing polyline; null means stale, and Draw rebuilds it before reading any
        /// index.
        /// </summary>
        private List<Point2d> outline;

        /// <summary>
        /// 规格
        /// </summary>
        [EntityAttribute(Matching = true), DisplayName("规格"), Category("屋面盖筋")]
        public string Specification
        {
            get { return spec.ToString(); }
            set { spec = (JB_ZJ_JJ)value; }
        }

        /// <summary>
        /// 编号
        /// </summary>
        [EntityAttribute(Matching = true), DisplayName("编号"), Category("屋面盖筋")]
        public string BianHao { get; set; }

        /// <summary>
        /// Zero hooks give a two-point outline, and zero Count and Pitch stay until the builder or
        /// input sets them.
        /// </summary>
        public CoverBar()
        {
            spec = (JB_ZJ_JJ)StringResources.StringTable.GetString2(20608);
            Pitch = 0;
            StartHook = 0;
            EndHook = 0;
            Count = 0;
            outline = null;
            Layer = StringResources.StringTable.GetString2(20620);
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Snow.Geometry g)
        {
            // The outline is rebuilt first because LabelPoint, used below, is only computed there.
            g.SetColor(Color);
            if (outline == null)
            {
                BuildOutline();
            }
            // m shifts the end-hook indices by one when BuildOutline has inserted a start-hook
            // point at index 0. With both hooks the outline is [startHook, a, b, endHook], so the
            // end leg is outline[2] to outline[3].
            int m = 0;
            if (StartHook != 0)
            {
                m = 1;
                g.EditText(0);
                Snow.Geometry.DrawLineString(g, StartHook.ToString() ?? "", outline[0], outline[1], 70, 40, 0.7);
            }
            if (EndHook != 0)
            {
                g.EditText(1);
                Snow.Geometry.DrawLineString(g, EndHook.ToString() ?? "", outline[m + 1], outline[m + 2], 70, 30, 0.7);
            }
            Vector2d a = (EndPoint - StartPoint).Normal();
            // The EditText numbers 0 to 4 match the cases in ReceiveInput, so editing a drawn text
            // updates the matching value. The three labels sit at 400, 160 and -15 units across
            // the bar direction from LabelPoint.
            g.EditText(2);
            g.DrawString(BianHao, (LabelPoint + a.Rotate90() * 400).To3d(), 200, a.Angle(), 0.7, 5);
            g.EditText(3);
            g.DrawString(Pitch.ToString() ?? "", (LabelPoint + a.Rotate90() * 160).To3d(), 200, a.Angle(), 0.7, 5);
            g.EditText(4);
            g.DrawString(Count.ToString() +
                spec.RepString, (LabelPoint - a.Rotate90() * 15).To3d(), 200, a.Angle(), 0.7, 9);
            g.DrawPolyline(outline, 35, false);
        }

        /// <summary>
        /// 生成绘制用的折线
        /// </summary>
        private void BuildOutline()
        {
            // Worked case: Start (0,0), End (1000,0) and Pitch 800 give a main leg from (100,0) to
            // (900,0), and LabelPoint lies at a quarter Pitch from StartPoint, (200,0).
            Vector2d dir = (EndPoint - StartPoint).Normal();
            LabelPoint = StartPoint.Mid(StartPoint + dir * Pitch * 0.5);
            List<Point2d> pts = new List<Point2d>();
            pts.Add(StartPoint.Mid(EndPoint) - dir * Pitch * 0.5);
            pts.Add(pts[0] + dir * Pitch);
            if (EndHook != 0)
            {
                // The end leg is added before the start leg is inserted, so pts[1] here is still
                // the end of the main leg.
                pts.Add(pts[1] - dir.Rotate90() * EndHook);
            }
            if (StartHook != 0)
            {
                pts.Insert(0, pts[0] - dir.Rotate90() * StartHook);
            }
            outline = pts;
        }

        /// <summary>
        /// 夹点移动
        /// </summary>
        /// <param name="g"></param>
        /// <param name="offset"></param>
        public override void MoveGripPoints(Snow.Grip g, Vector3d offset)
        {
            // Moving the single grip translates the whole bar, and clearing outline forces Draw to
            // rebuild LabelPoint and the legs.
            StartPoint += offset.To2d();
            EndPoint += offset.To2d();
            outline = null;
        }

        /// <summary>
        /// 根据矩阵变换
        /// </summary>
        /// <param name="m"></param>
        public override void Transform(Matrax3d m)
        {
            StartPoint = StartPoint.Transform(m);
            EndPoint = EndPoint.Transform(m);
            outline = null;
        }

        /// <summary>
        /// 是否可以接受输入
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ReceiveInput(string txt, object data)
        {
            // data is the EditText index set in Draw. An index outside 0 to 4 changes nothing but
            // still clears the outline and returns true.
            int index = (int)data;
            txt = txt.Trim();
            txt = JB.Replace(txt, true);
            // Only the first run of digits is used, so "L=350mm" yields 350. Runs past the target
            // type's range make Parse throw instead of returning false.
            Regex reg = new Regex(@"\d+");
            switch (index)
            {
                case 0:
                    if (!reg.IsMatch(txt)) return false;
                    StartHook = ushort.Parse(reg.Match(txt).Value);
                    break;
                case 1:
                    if (!reg.IsMatch(txt)) return false;
                    EndHook = ushort.Parse(reg.Match(txt).Value);
                    break;
                case 2:
                    BianHao = txt;
                    break;
                case 3:
                    if (!reg.IsMatch(txt)) return false;
                    Pitch = uint.Parse(reg.Match(txt).Value);
                    break;
                case 4:
                    bool matched = false;
                    // txt is passed by ref, so the digit search for Count runs on whatever text
                    // Extract leaves. The case succeeds if either the spec or a count was found.
                    JB_ZJ_JJ? parsedSpec = JB_ZJ_JJ.Extract(ref txt, true);
                    if (parsedSpec != null)
                    {
                        matched = true;
                        spec = parsedSpec.Value;
                    }
                    if (reg.IsMatch(txt))
                    {
                        Count = uint.Parse(reg.Match(txt).Value);
                        matched = true;
                    }
                    if (!matched) return false;
                    break;
            }
            outline = null;
            return true;
        }

        /// <summary>
        /// 获得夹点
        /// </summary>
        /// <param name="grips"></param>
        public override void GetGripPoints(List<Grip> grips)
        {
            // One grip at the midpoint of StartPoint and EndPoint, which MoveGripPoints applies as
            // a translation of both points.
            grips.Add(new RooMoveGrip(StartPoint.Mid(EndPoint).To3d()));
        }

        /// <summary>
        /// 添加到文件
        /// </summary>
        /// <param name="f"></param>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // The leading byte and the order of the following fields must match ReadFiele exactly.
            // LabelPoint and the outline are not stored and are rebuilt on the next Draw.
            f.WriteByte(0);
            f.WriteUInt16(StartHook);
            f.WriteUInt16(EndHook);
            f.WriteUInt32(Pitch);
            f.WriteUInt32(Count);
            f.WritePoint2d(StartPoint);
            f.WritePoint2d(EndPoint);
            f.WriteObject(spec);
            f.WriteText(BianHao, VerClass.TextEncoding);
        }

        /// <summary>
        /// 从文件读取
        /// </summary>
        /// <param name="f"></param>
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // Consumes the leading byte written as 0 by WriteFiele without using it.
            f.ReadByte();
            StartHook = f.ReadUInt16();
            EndHook = f.ReadUInt16();
            Pitch = f.ReadUInt32();
            Count = f.ReadUInt32();
            StartPoint = f.ReadPoint2d();
            EndPoint = f.ReadPoint2d();
            spec = f.ReadObject<JB_ZJ_JJ>();
            BianHao = f.ReadText(VerClass.TextEncoding);
        }

        public static void OutBook(Editor t, BookOutput book, List<object> es)
        {
            // Entities that are not CoverBar are skipped. Each bar is copied before it goes to the
            // schedule builder, so the builder works on copies rather than the drawing's entities.
            List<CoverBar> ents = es.Where(m => m is CoverBar).Select(m => m as CoverBar).ToList();
            ScheduleBuilder builder = new ScheduleBuilder();
            foreach (CoverBar ent in ents)
                builder.AddCoverBar(ent.Copy() as CoverBar);
            builder.WriteGroups(book);
        }

        public static CoverBar Create(List<Point2d> pts, List<Entity> ents, List<UtilityRooFing> rooFings)
        {
            Segment segment = new Segment(pts[0], pts[1], true);
            // Picks with Length2 under 100 produce no bar, and neither does a failed
            // TryBuildGeometry. Callers must handle a null result.
            if (segment.Length2 < 100) return null;
            CoverBarBuilder builder = new CoverBarBuilder(ents, segment);
            if (!builder.TryBuildGeometry()) return null;
            builder.ComputeBarCount(rooFings);
            return builder.result;
        }

        private class CoverBarBuilder
        {
            /// <summary>
            /// 得到有效线
            /// </summary>
            /// <param name="red"></param>
            private void AddValidLine(Segment red)
            {
                // Keeps only lines crossing the picked segment: the dot product of the two
                // directions must be under 0.2 in magnitude. For unit directions that is roughly
                // 78 to 102 degrees.
                if (Math.Abs(red.Direction * baseSegment.Direction) < 0.2)
                    lines.Add(red);
            }

            internal void ComputeBarCount(List<UtilityRooFing> rooFings)
            {
                // A JJ of 0 leaves Count unchanged and avoids dividing by zero below.
                if (result == null || result.spec.JJ == 0) return;
                Bound2d box = GeometryHelpers.Inflate(barLine.Bound(), 10);
                List<UtilityRooFing> fgs = rooFings.Where(F => GeometryHelpers.BoundsOverlap(box, GeometryHelpers.ToBound2d(F.BoundingBox()), 5)).ToList();
                // Z = double.MinValue marks an end not yet lifted onto a roofing plane. The checks
                // below test for it so only the first containing roofing sets each end.
                List<Point3d> linePts = new List<Point3d>() { GeometryHelpers.ToPoint3d(barLine.StartPoint, double.MinValue), GeometryHelpers.ToPoint3d(barLine.EndPoint, double.MinValue) };
                Vector2d norV = barLine.Vector().Normal();
                List<Tuple<Point3d, double>> uvs = new List<Tuple<Point3d, double>>();
                foreach (UtilityRooFing fg in fgs)
                {
                    Polygon pls = fg.KongJianMian.GetBoundary();
                    if (linePts[0].Z == double.MinValue && pls.PointInPolygon(barLine.StartPoint) != 0)
                    {
                        linePts[0] = fg.KongJianMian.LiftToPlane(barLine.StartPoint);
                    }
                    if (linePts[1].Z == double.MinValue && pls.PointInPolygon(barLine.EndPoint) != 0)
                    {
                        linePts[1] = fg.KongJianMian.LiftToPlane(barLine.EndPoint);
                    }
                    // Every boundary edge that meets barLine contributes one point, lifted onto
                    // that roofing's plane and keyed by its distance from barLine's start.
                    List<SegmentLine2d> sgs = StaticDebugClass.PointsToSegmentLines(pls, true, 0);
                    foreach (SegmentLine2d sg in sgs)
                    {
                        if (barLine.isIntersect(sg) == -1) continue;
                        Point2d[] pts = barLine.IntersectPoint(sg);
                        if (pts == null)
                        {
                            continue;
                        }
                        Point3d pt = fg.KongJianMian.LiftToPlane(pts[0]);
                        double len = (pt.To2d() - barLine.StartPoint) * norV; //从起点处绘制
                        uvs.Add(new Tuple<Point3d, double>(pt, len));
                    }
                }
                // Sorting by that distance puts the intersection points in order along the bar,
                // between the two ends.
                if (uvs.Count > 1) uvs.Sort((a, b) => a.Item2.CompareTo(b.Item2));
                if (uvs.Count > 0)
                {
                    Point3d tempPT = linePts[1];
                    linePts.RemoveAt(1);
                    linePts.AddRange(uvs.Select(F => F.Item1).ToList());
                    linePts.Add(tempPT);
                }
                // An end inside no roofing takes the Z of its neighbour, so that end section
                // counts as flat. If nothing was lifted, every Z stays at MinValue and the length
                // is the plan length.
                if (linePts[0].Z == double.MinValue)
                {
                    Point3d pt = linePts[0];
                    pt.Z = linePts[1].Z;
                    linePts[0] = pt;
                }
                if (linePts.Last().Z == double.MinValue)
                {
                    Point3d pt = linePts.Last();
                    pt.Z = linePts[linePts.Count - 2].Z;
                    linePts[linePts.Count - 1] = pt;
                }
                double totLen = 0;
                // Points within 3 units of the next one are dropped, and i-- re-checks the new
                // neighbour. The summed 3D lengths give the sloped length across roof planes.
                for (int i = 0; i < linePts.Count - 1; i++)
                {
                    if (linePts.Count == 1) break;
                    if (BeamSettings.GeometryHelpers.IsNear3d(linePts[i], linePts[i + 1], 3))
                    {
                        linePts.RemoveAt(i--);
                    }
                    else totLen += (linePts[i] - linePts[i + 1]).Length();
                }
                int itval = result.spec.JJ;
                // Bar count is (rounded totLen minus SlabStartOffset at both ends) / JJ + 1 in
                // integer division, plus one more when that length leaves a remainder of at least
                // half a spacing. Example: totLen 3000, offset 50, JJ 150 gives 2900/150 = 19, plus
                // 1 is 20; the remainder 50 adds nothing.
                int laidLen = BeamSettings.GeometryHelpers.RoundToTenth(totLen)-int.Parse(RooBuJinData.SlabStartOffset)*2;
                int num = laidLen / itval + 1;
                if (laidLen % itval >= itval / 2) num += 1;
                result.Count = (uint)num;
            }

            internal CoverBarBuilder(List<Entity> ents, Segment a)
            {
                // The later assignment to a replaces the null set here.
                lines = new List<Segment>();
                texts = new List<Label2>();
                baseSegment = null;
                result = null;
                baseSegment = a;
                foreach (Entity ent in ents)
                {
                    if (ent is IText)
                        texts.Add(new Label2(ent as IText));
                    else if (ent is ISegment2D)
                    {
                        ISegment2D sg = ent as ISegment2D;
                        AddValidLine(new Segment(sg.Start, sg.End, true));
                    }
                    else if (ent is IPolyline2D)
                    {
                        IPolyline2D pl = ent as IPolyline2D;
                        for (int i = 0; i < pl.Count - 1; i++)
                        {
                            AddValidLine(new Segment(pl[i], pl[i + 1], true));
                        }
                        if (pl.Colsed)
                            AddValidLine(new Segment(pl[0], pl[pl.Count - 1], true));
                    }
                }
                // Each successful merge removes the absorbed line and restarts the outer loop from
                // index 0. Merging stops only when no pair merges, so a chain of collinear pieces
                // ends as one line.
                for (int i = 0; i < lines.Count; i++)
                {
                    for (int j = 0; j < lines.Count; j++)
                    {
                        if (lines[j].Equals(lines[i])) continue;
                        if (lines[i].MergeWith(lines[j], false))
                        {
                            lines.RemoveAt(j--);
                            i = -1;
                            break;
                        }
                    }
                }
            }

            internal bool TryBuildGeometry()
            {
                // Zero lines or several separate lines both reject the pick.
                if (lines.Count != 1) return false;

                result = new CoverBar();

                Segment sr = lines[0];
                // Lines through the base ends parallel to sr meet the perpendicular through sr's
                // start. Shifting both hits by half sr's length along sr gives barLine, across
                // sr's middle and spanning the picked extent.
                Line2d line1 = new Line2d(baseSegment.GetStart(), sr.Direction);
                Line2d line2 = new Line2d(baseSegment.GetEnd(), sr.Direction);
                Line2d line3 = new Line2d(sr.GetStart(), sr.Perpendicular);
                barLine = new SegmentLine2d(line1.IntersectPoint(line3) + sr.Direction * sr.Length2 / 2,
                    line2.IntersectPoint(line3) + sr.Direction * sr.Length2 / 2);
                result.BianHao = RooBuJinData.TakePanelNumber();
                result.StartPoint = sr.GetStart();
                result.EndPoint = sr.GetEnd();
                Regex reg = new Regex(StringResources.StringTable.GetString2(86114));
                int[] ary = new int[3];
                // Texts parallel to sr (|dot| > 0.996) fill ary by position along sr: up to 0.4 of
                // its length goes to index 0, from 0.6 on to index 2, and the rest to index 1. A
                // later text in the same slot overwrites an earlier one.
                foreach (Label2 tx in texts)
                {
                    double sava1 = Math.Abs(tx.Direction * sr.Direction);
                    if (sava1 > 0.996)
                    {
                        if (reg.IsMatch(tx.Content))
                        {
                            int num = int.Parse(reg.Match(tx.Content).Value);
                            double offset = (tx.Center - sr.GetStart()) * sr.Direction;
                            if (offset <= sr.Length2 * 0.4) ary[0] = num;
                            else if (offset >= sr.Length2 * 0.6) ary[2] = num;
                            else ary[1] = num;
                        }
                        else if (result.spec == (JB_ZJ_JJ)StringResources.StringTable.GetString2(86128))
                        {
                            JB_ZJ_JJ? parsedSpec = JB_ZJ_JJ.Extract(ref tx.Content, false);
                            if (parsedSpec != null) result.spec = parsedSpec.Value;
                        }
                    }
                    // Texts perpendicular to sr set hooks from their anchor. Below 0.3 of the
                    // length sets the start hook, above 0.7 sets the end hook, and the middle is
                    // ignored.
                    if (sava1 < 0.0001)
                    {
                        if (reg.IsMatch(tx.Content))
                        {
                            double offset = (tx.Anchor - sr.GetStart()) * sr.Direction;
                            if (offset < sr.Length2 * 0.3)
                                result.StartHook = ushort.Parse(reg.Match(tx.Content).Value);
                            else if (offset > sr.Length2 * 0.7)
                                result.EndHook = ushort.Parse(reg.Match(tx.Content).Value);
                        }
                    }
                }
                int wdth = 0;
                // Width from the parallel numbers: with a middle value all three are summed; a
                // single side value is doubled; two side values are added. Example: {700, 0, 800}
                // gives 1500 and {0, 0, 900} gives 1800. Pitch then adds GarvoriaWidth.
                if (ary.Count(fff => fff == 0) != 3)
                {
                    if (ary[1] != 0) wdth = ary.Sum();
                    else if (ary[0] != 0 && ary[2] == 0) wdth = ary[0] * 2;
                    else if (ary[2] != 0 && ary[0] == 0) wdth = ary[2] * 2;
                    else wdth = ary[0] + ary[2];
                }
                // With no usable numbers, the rounded length of sr becomes the width.
                if (wdth == 0) wdth = BeamSettings.GeometryHelpers.RoundToTenth(sr.Length2);
                result.Pitch = (uint)(wdth + RooBuJinData.GarvoriaWidth);

                // Assigning through Specification runs the string conversion on CoverThickness.
                if (result.spec == (JB_ZJ_JJ)StringResources.StringTable.GetString2(86140)) result.Specification = RooBuJinData.CoverThickness;
                // Hooks that no text supplied are computed from BanZhongWG with the spec's JBZJ
                // and GarvoriaWidth.
                if (result.StartHook == 0)
                {
                    result.StartHook =
                        (ushort)RooBuJinData.EvaluateFormula(RooBuJinData.BanZhongWG, result.spec.JBZJ, RooBuJinData.GarvoriaWidth);
                }
                if (result.EndHook == 0)
                {
                    result.EndHook =
                        (ushort)RooBuJinData.EvaluateFormula(RooBuJinData.BanZhongWG, result.spec.JBZJ, RooBuJinData.GarvoriaWidth);
                }
                return true;
            }

            /// <summary>
            /// The merged lines that crossed the pick; TryBuildGeometry needs exactly one.
            /// </summary>
            List<Segment> lines;

            List<Label2> texts;

            /// <summary>
            /// The picked segment; its ends bound barLine and its direction filters lines.
            /// </summary>
            Segment baseSegment;

            /// <summary>
            /// Null until TryBuildGeometry succeeds; Create returns it.
            /// </summary>
            internal CoverBar result;

            /// <summary>
            /// The distribution line across sr's middle; ComputeBarCount intersects it with roofing
            /// boundaries.
            /// </summary>
            SegmentLine2d barLine;
        }
    }
}
