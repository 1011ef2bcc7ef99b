/*
 * Describes a plate outlined by a hexagon, which is an equilateral triangle with its three corners
 * cut off, and lays out straight bar segments inside it for drawing and for a bar schedule.
 * GetOutline gives the hexagon, optionally shrunk by the cover. GetBarPositions picks the heights
 * of the main bars above the bottom side, and BuildBars turns those heights into segments and adds
 * distribution-bar groups as mFen selects. Draw and WriteSheet each call BuildBars afresh, so
 * nothing is cached: Draw copies the main bars onto all three long sides by rotation, and
 * WriteSheet counts them with matching multipliers. ReceiveInput edits fields by numeric ids that
 * match the EditText ids used in Draw, and WriteFiele and ReadFiele keep a versioned binary layout
 * in the same field order.
 */
using Snow;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections.Generic;
using Grand;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace EvroZo
{
    /// <summary>
    /// The shape lives in local coordinates with the bottom side on y = 0, centred on x = 0;
    /// position places that frame in the drawing.
    /// </summary>
    public class Equilateral_A : Entity
    {
        /// <summary>
        /// Selected through mCore; 从桩心往两边 sets fromCenter, which makes GetBarPositions spread bars
        /// both ways from the corner height dims[0] instead of stepping up from the cover.
        /// </summary>
        public enum 布置方式
        {
            从边往内,
            从桩心往两边,
        }
        /// <summary>
        /// Insertion point of the local frame, and the only state that Transform changes.
        /// </summary>
        private Point2d position;
        private string name;
        /// <summary>
        /// GetBarPositions takes its SL as the number of bar heights and its JJ as the step between
        /// them.
        /// </summary>
        private SL_JB_ZJ_JJ mainBar;
        /// <summary>
        /// When null, BuildBars returns before building any group, so fjs stays empty and
        /// WriteSheet never reads distBar.Value.
        /// </summary>
        private JB_ZJ_JJ? distBar;
        /// <summary>
        /// Packs two settings: bits 0–11 hold SL and bits 13–15 hold mFen.
        /// </summary>
        private ushort flags;
        private bool fromCenter;
        private SteelEnd steelEnd;
        /// <summary>
        /// dims[0] is the height of the corner cuts, dims[1] the height from there to the top cut,
        /// and dims[2] the cover; the constructor sets 500, 1800 and 50.
        /// </summary>
        private ushort[] dims;

        /// <summary>
        /// Set once in the static constructor: invSin60 is 1/sin 60°, cot60 is cot 60°, and
        /// angle120 is 120° in radians.
        /// </summary>
        static double invSin60;
        static double cot60;
        static double angle120;

        [DisplayName("构件数量")]
        [Category("设置")]
        public int SL
        {
            // Low 12 bits, so the range is 0–4095.
            get { return flags & 0xfff; }
            // Keeps the top four bits and truncates the value to 12 bits; for example, 5000 is
            // stored as 904.
            set { flags = (ushort)((flags & 0xF000) | (value & 0xfff)); }
        }
        [Category("设置")]
        [DisplayName("布筋方式")]
        public 布置方式 mCore
        {
            get { return fromCenter == false ? 布置方式.从边往内 : 布置方式.从桩心往两边; }
            set { fromCenter = value == 布置方式.从桩心往两边; }
        }
        [DisplayName("分布筋")]
        [Category("设置")]
        public Equilateral_C.分布筋方式 mFen
        {
            // Only bits 13–15 are read, giving values 0–7.
            get { return (Equilateral_C.分布筋方式)(flags >> 13); }
            // Rebuilds flags from the SL bits alone, so bit 12 is cleared by every write.
            set { flags = (ushort)((flags & 0xfff) | ((int)value << 13)); }
        }
        [Editor(typeof(WanGouEditorUI), typeof(UITypeEditor))]
        [DisplayName("弯钩")]
        [Category("设置")]
        [Entity(Matching = true)]
        public SteelEnd Lend
        {
            get { return steelEnd; }
            set { steelEnd = SteelEnd.Copy(value); }
        }
        /// <summary>
        /// Used both as the inward offset of the outline in BuildBars and as the lowest main-bar
        /// height.
        /// </summary>
        [Browsable(false)]
        private ushort Cover
        {
            get => dims[2];
            set => dims[2] = value;
        }


        /// <summary>
        /// Returns six vertices counter-clockwise from bottom-left: 0–1 is the bottom long side on
        /// y = 0, 1–2 and 5–0 are corner cuts rising at 60°, 2–3 and 4–5 are the slanted long
        /// sides, and 3–4 is the top cut at dims[0]+dims[1]. With dims 500 and 1800, edge ≈ 577.4,
        /// height = 2800 and half ≈ 1039.2, so each long side is about 2078.5 and each cut 577.4.
        /// </summary>
        Point2d[] GetOutline(int offset)
        {
            double edge = invSin60 * dims[0];
            double height = dims[0] * 2 + dims[1];
            double half = height * invSin60 * 0.5 - edge;

            Point2d[] points = new Point2d[6];
            points[0] = new Point2d(-half, 0);
            points[1] = new Point2d(half, 0);

            points[2] = new Point2d(points[1].X + cot60 * dims[0], dims[0]);
            points[3] = new Point2d(edge * 0.5, dims[0] + dims[1]);
            points[4] = new Point2d(edge * -0.5, dims[0] + dims[1]);
            points[5] = new Point2d(points[0].X - cot60 * dims[0], dims[0]);

            // A positive offset moves each of the six sides inward by offset along its normal,
            // keeping them parallel. points[2] and points[5] keep y = dims[0], so the height
            // BuildBars switches at equals the fromCenter start height.
            if (offset > 0)
            {
                double dx = cot60 * offset;
                double dSide = invSin60 * offset;
                points[0].X += dx;
                points[0].Y += offset;
                points[1].X -= dx;
                points[1].Y += offset;

                points[2].X -= dSide;
                points[3].X -= dx;
                points[3].Y -= offset;
                points[4].X += dx;
                points[4].Y -= offset;

                points[5].X += dSide;
            }

            return points;
        }
        /// <summary>
        /// Returns heights above the bottom side in ascending order; BuildBars treats the first
        /// entry as the lowest bar and the last as the highest.
        /// </summary>
        List<double> GetBarPositions()
        {
            var posis = new List<double>();
            int count = (int)mainBar.SL;


            // Example with six bars, step 200, dims[0] 500 and cover 50: the even count starts
            // half a step down at 400, and the walk down gives 400, 200, then 0, which is snapped
            // to 50. The walk up gives 600, 800 and 1000, so the result is 50, 200, 400, 600, 800,
            // 1000.
            if (fromCenter)
            {
                int odd = count % 2;
                int half = count / 2;
                double pos = dims[0];
                if (odd > 0)
                {
                    posis.Add(pos);
                    pos -= mainBar.JJ;
                }
                else
                    pos -= mainBar.JJ * 0.5;
                for (int i = 0; i < half; i++)
                {
                    // A height below the cover ends the downward walk. It becomes a bar at the
                    // cover only if it falls short by less than half a step, otherwise it is
                    // dropped, so the list can hold fewer entries than count.
                    if (pos < Cover)
                    {
                        double gap = Cover - pos;
                        if (gap / mainBar.JJ < 0.5)
                            posis.Add(Cover);
                        break;
                    }
                    posis.Add(pos);
                    pos -= mainBar.JJ;
                }

                posis.Reverse();
                pos = dims[0] + (odd > 0 ? mainBar.JJ : mainBar.JJ * 0.5);
                for (int i = 0; i < half; i++)
                {
                    // The upper limit is the top of the outline without cover, dims[0]+dims[1].
                    if (pos > dims[0] + dims[1])
                        break;
                    posis.Add(pos);
                    pos += mainBar.JJ;
                }
            }
            else
            {
                // Steps up from the cover and stops after the last height not above
                // dims[0]+dims[1]; with cover 50, step 200 and count 20 this yields 12 heights, 50
                // to 2250.
                double pos = Cover;
                for (int i = 0; i < count; i++)
                {
                    posis.Add(pos);
                    pos += mainBar.JJ;
                    if (pos > dims[0] + dims[1])
                        break;
                }
            }

            return posis;
        }
        /// <summary>
        /// Fills lines with one horizontal segment per height, clipped to the cover-offset outline,
        /// and appends distribution groups to fjs, which callers pass in empty.
        /// </summary>
        void BuildBars(out SegmentLine2d[] lines, List<BarGroup> fjs)
        {
            var points = GetOutline(Cover);
            var posis = GetBarPositions();
            lines = new SegmentLine2d[posis.Count];
            for (int i = 0; i < posis.Count; i++)
            {
                double length = 0;
                // Above the corner height, the segment runs between the slanted long sides, which
                // close in by cot60 per unit of height. At or below it, the segment runs between
                // the corner cuts, which open out by the same rate.
                if (posis[i] > points[2].Y)
                {
                    length = cot60 * (posis[i] - points[2].Y);
                    lines[i] = new SegmentLine2d
                    (
                        new Point2d(points[5].X + length, posis[i]),
                        new Point2d(points[2].X - length, posis[i])
                    );
                }
                else
                {
                    length = cot60 * (posis[i] - points[0].Y);
                    lines[i] = new SegmentLine2d
                   (
                       new Point2d(points[0].X - length, posis[i]),
                       new Point2d(points[1].X + length, posis[i])
                   );
                }
            }
            // With no distBar or fewer than two main bars, fjs stays empty and Draw and WriteSheet
            // print no distribution bars.
            if (distBar == null || lines.Length < 2)
                return;

            // The first lower distribution bar sits this far above the offset bottom side.
            const double margin = 30;
            double spacing = distBar.Value.JJ;
            // 轴向 builds one set of vertical bars spanning the main bars' height range plus 25
            // above and below.
            if (mFen == Equilateral_C.分布筋方式.轴向)
            {
                double bottom = lines[0].StartPoint.Y - 25;
                double top = lines[lines.Length - 1].StartPoint.Y + 25;
                // cross lies at the top main bar's height on a 60° line through a point stepped
                // from points[5] along (cos 30°, −sin 30°) by that bar's height above the cover;
                // its x gives the half-width.
                var corner = points[5] + new Vector2d(0.8660254, -0.5) * (lines.Last().EndPoint.Y - Cover);
                var cross = new Line2d(new Vector2d(1, 0), lines.Last().EndPoint).IntersectPoint(new Line2d(new Vector2d(0.5, 0.8660254), corner));
                double x = cross.X;
                double width = Math.Abs(x) * 2.0;
                // Rounds the span to whole steps, taking the extra step when the remainder exceeds
                // 0.3, then shifts x by half the difference. When cross.X is negative, this
                // centres the set on x = 0: width 1000 with step 300 gives 4 gaps and bars at
                // −600, −300, 0, 300 and 600.
                double ratio = width / spacing;
                double whole = Math.Truncate(ratio);
                ratio -= whole;
                if (ratio > 0.3)
                {
                    whole++;
                    ratio = 1 - ratio;
                }
                else
                    ratio = -ratio;

                int count = (int)whole;
                if (count < 0)
                    return;
                x -= ratio * spacing * 0.5;
                // count gaps need count+1 bars.
                var group = new BarGroup(count + 1, 0, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14270));
                group[0] = new SegmentLine2d
                (
                    new Point2d(x, bottom),
                    new Point2d(x, top)
                );

                for (int i = 0; i < count; i++)
                {
                    x += spacing;
                    group[i + 1] = new SegmentLine2d
                     (
                        new Point2d(x, bottom),
                        new Point2d(x, top)
                     );
                }
                fjs.Add(group);
            }
            else
            {
                // The lower group runs between the two corner cuts, from 30 above the offset
                // bottom up to the first main bar.
                double y = points[0].Y + margin;
                double limit = lines[0].Y1;
                int count = CountBars(limit - y, (int)spacing);
                if (count > 0)
                {
                    // Kind 0 under 三向满布 makes DrawBars repeat the group on all three sides;
                    // otherwise kind 1 draws it once.
                    var group = new BarGroup(count, mFen == Equilateral_C.分布筋方式.三向满布 ? 0 : 1, mFen == Equilateral_C.分布筋方式.三向满布 ? O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14298) : O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14280));
                    fjs.Add(group);
                    for (int i = 0; i < count; i++)
                    {
                        var origin = new Point2d(0, y);
                        var start = new Line2d(Vector2d.XAxis, origin).IntersectPoint(new Line2d(new Vector2d(-0.5, 0.8660254), points[0]));
                        var end = new Line2d(Vector2d.XAxis, origin).IntersectPoint(new Line2d(new Vector2d(0.5, 0.8660254), points[1]));
                        group[i] = new SegmentLine2d
                        (
                            start,
                            end
                        );
                        y += spacing;
                    }
                }

                // The upper group starts one step above the top main bar and runs between the
                // slanted long sides, up to the first bar's height plus the top bar's length times
                // sin 60°.
                var lastLine = lines.Last();
                y = lastLine.Y1 + spacing;
                limit = lines[0].Y1 + (lastLine.X2 - lastLine.X1) * 0.8660254;
                count = CountBars(limit - y, (int)spacing);
                if (count > 0)
                {
                    var group = new BarGroup(count, mFen == Equilateral_C.分布筋方式.三向满布 ? 0 : 1, mFen == Equilateral_C.分布筋方式.三向满布 ? O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14330) : O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14312));
                    fjs.Add(group);
                    for (int i = 0; i < count; i++)
                    {
                        var origin = new Point2d(0, y);
                        var start = new Line2d(Vector2d.XAxis, origin).IntersectPoint(new Line2d(new Vector2d(0.5, 0.8660254), points[5]));
                        var end = new Line2d(Vector2d.XAxis, origin).IntersectPoint(new Line2d(new Vector2d(-0.5, 0.8660254), points[2]));
                        group[i] = new SegmentLine2d
                        (
                            start,
                            end
                        );
                        y += spacing;
                    }
                }
            }
            // 双向满布 adds vertical bars on the right half only, as kind 2, which Draw mirrors across
            // x = 0. Starting at half a step puts the mirrored pair ±spacing/2 one full step
            // apart.
            if (mFen == Equilateral_C.分布筋方式.双向满布)
            {
                double x = spacing / 2;
                // Stops 50 short of points[2].X, the widest point of the offset outline.
                double xEnd = points[2].X - 50;

                int total = CountBars(xEnd - x, (int)spacing);
                if (total > 0)
                {
                    var group = new BarGroup(total, 2, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14344));
                    int index = 0;
                    // Zone 0 (x up to points[3].X) runs from bottom to top cut, zone 1 (up to
                    // points[1].X) from bottom to the slanted side, and zone 2 from the corner cut
                    // to the slanted side. Each zone change closes the current group and opens one
                    // sized for the bars left, so each group gets its own label.
                    int zone = 0;
                    int remaining = total;
                    for (int n = 0; n < total; n++)
                    {
                        var origin = new Point2d(x, 0);
                        if (zone == 0)
                        {
                            if (x > points[3].X)
                            {
                                if (index > 0)
                                {
                                    // Shrinking to the filled count keeps Count and LastLine in
                                    // WriteSheet to real bars only.
                                    Array.Resize(ref group.Lines, index);
                                    fjs.Add(group);
                                    remaining -= index;
                                    group = new BarGroup(remaining, 2, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14360));
                                    index = 0;
                                }
                                zone = 1;
                            }
                        }
                        else if (zone == 1)
                        {
                            if (x > points[1].X)
                            {
                                if (index > 0)
                                {
                                    Array.Resize(ref group.Lines, index);
                                    fjs.Add(group);
                                    remaining -= index;
                                    group = new BarGroup(remaining, 2, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14376));
                                    index = 0;
                                }
                                zone = 2;
                            }
                        }

                        if (zone == 0)
                        {
                            group[index] = new SegmentLine2d
                            (
                                new Point2d(origin.X, points[0].Y),
                                new Point2d(origin.X, points[3].Y)
                            );
                        }
                        else if (zone == 1)
                        {
                            var bottomPoint = new Point2d(origin.X, points[0].Y);
                            var start = new Line2d(Vector2d.YAxis, origin).IntersectPoint(new Line2d(new Vector2d(-0.5, 0.8660254), points[2]));

                            group[index] = new SegmentLine2d
                            (
                                bottomPoint,
                                start
                            );
                        }
                        else
                        {
                            var end = new Line2d(Vector2d.YAxis, origin).IntersectPoint(new Line2d(new Vector2d(0.5, 0.8660254), points[2]));
                            var other = new Line2d(Vector2d.YAxis, origin).IntersectPoint(new Line2d(new Vector2d(-0.5, 0.8660254), points[2]));

                            group[index] = new SegmentLine2d
                            (
                                end,
                                other
                            );
                        }
                        x += spacing;
                        index++;
                    }
                    // The last group was sized to the bars remaining and is filled exactly by the
                    // loop.
                    if (group.Count() > 0)
                        fjs.Add(group);
                }
            }
        }
        /// <summary>
        /// Number of steps of b in a, taking one more when the fraction exceeds 0.3: 1000/300 gives
        /// 4 and 950/300 gives 3. A negative a gives zero or less, and callers then add nothing.
        /// </summary>
        int CountBars(double a, int b)
        {
            double ratio = a / b;
            double whole = Math.Truncate(ratio);
            ratio -= whole;
            if (ratio > 0.3)
                whole += 1;
            return (int)whole;
        }
        /// <summary>
        /// Draws in a frame moved to origin and rotated about z by angle; Draw calls it once per
        /// long side. Kind-0 groups are drawn here, which is how they appear on all three sides.
        /// </summary>
        void DrawBars(Geometry g, SegmentLine2d[] lines, List<BarGroup> Flines, Point2d origin, double angle)
        {
            g.PushMatrix();
            g.Translated(origin.To3d());
            g.Rotated(new Vector3d(0, 0, 1), angle);

            if (Flines.Count>0)
            if (Flines[0].Kind == 0)
            {
                g.SetColor(Color.Fuchsia);
                foreach (var group in Flines)
                    for (int i = 0; i < group.Count(); i++)
                        g.DrawLine(group[i].StartPoint, group[i].EndPoint, 10, 10);
            }
            g.SetColor(Color.Red);
            for (int i = 0; i < lines.Length; i++)
                g.DrawLine(lines[i].StartPoint, lines[i].EndPoint, 10, 10);
            // Length labels are drawn on the unrotated copy only, as length divided by 10 and
            // rounded, for example 2078.5 as 208, at half mainBar.JJ text height.
            if (angle == 0d)
            {
                for (int i = 0; i < lines.Length; i++)
                    g.DrawString(Math.Round((lines[i].EndPoint.X - lines[i].StartPoint.X) / 10) + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14392), new Point3d(lines[i].StartPoint.X + (lines[i].EndPoint.X - lines[i].StartPoint.X) * 0.5, lines[i].StartPoint.Y + 10, 0), mainBar.JJ * 0.5, 0, 0.7, 1);
            }
            g.PopMatrix();
        }
        /// <summary>
        /// The cover-free outline is drawn first, then the bars from a fresh BuildBars, then the
        /// editable captions and values.
        /// </summary>
        public override void Draw(Geometry g)
        {
            g.PushMatrix();
            g.Translated(position.To3d());

            var points = GetOutline(0);
            g.DrawPolyline(points, true);

            //标注
            var dimOffset = new Vector2d((points[2].X - points[1].X) * 2, 0);
            // The number given to EditText before each item matches the ReceiveInput case that
            // edits the value shown: 1 dims[0], 2 dims[1], 3 Cover, 5 name, 6 SL, 7 mainBar, 8
            // distBar.
            g.EditText(1);
            // Vertical dimensions (π/2) of the corner height and of the height above it, set off
            // to the right by twice the cut's horizontal run.
            Geometry.DrawRotatedDim(g, null, new Point2d(points[2].X, points[1].Y), points[2], points[2] + dimOffset, "", 1.57079632679);
            g.EditText(2);
            Geometry.DrawRotatedDim(g, null, points[2], new Point2d(points[2].X, points[3].Y), points[2] + dimOffset, "", 1.57079632679);

            SegmentLine2d[] lines;
            var fjs = new List<BarGroup>();
            BuildBars(out lines, fjs);
            // Midpoints of the two slanted long sides. Moving the origin there and rotating by
            // ±120° maps the bottom side onto each of them, so the main bars repeat along all
            // three long sides.
            var line = new SegmentLine2d(points[2], points[3]).MidPoint;
            var line2 = new SegmentLine2d(points[4], points[5]).MidPoint;

            DrawBars(g, lines, fjs, default(Point2d), 0d);
            DrawBars(g, lines, fjs, line, angle120);
            DrawBars(g, lines, fjs, line2, -angle120);

            //分布筋
            if (fjs.Count >0)
            {
                // BuildBars never puts kind 0 and other kinds in one list, so fjs[0] decides for
                // all groups; kind 2 is also drawn mirrored across x = 0.
                if (fjs[0].Kind != 0)
                {
                    g.SetColor(Color.Fuchsia);
                    foreach (var group in fjs)
                        for (int i = 0; i < group.Count(); i++)
                        {
                            g.DrawLine(group[i].StartPoint, group[i].EndPoint, 10, 10);
                            if (group.Kind == 2)
                                g.DrawLine(new Point2d(-group[i].StartPoint.X, group[i].StartPoint.Y),
                                    new Point2d(-group[i].EndPoint.X, group[i].EndPoint.Y), 10, 10);
                        }
                }
            }
            // Captions and values share anchors at fixed local offsets below the bottom side.
            g.SetColor(base.Color);
            g.EditText(5);
            g.DrawString(name, new Point3d(0, -500, 0), 300, 0, 0.7, 1);
            g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14398), new Point3d(-800, -800, 0), 200, 0, 0.7, 2);
            g.EditText(7);
            g.DrawString(mainBar.ToString(), new Point3d(-800, -800, 0), 200, 0, 0.7, 0);
            g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14408), new Point3d(800, -800, 0), 200, 0, 0.7, 2);
            g.EditText(3);
            g.DrawString(Cover.ToString(), new Point3d(800, -800, 0), 200, 0, 0.7, 0);

            g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14420), new Point3d(-800, -1100, 0), 200, 0, 0.7, 2);
            g.EditText(8);
            g.DrawString(distBar != null ? distBar.Value.ToString() : O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14432), new Point3d(-800, -1100, 0), 200, 0, 0.7, 0);

            g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14438), new Point3d(800, -1100, 0), 200, 0, 0.7, 2);
            g.EditText(6);
            g.DrawString(SL.ToString(), new Point3d(800, -1100, 0), 200, 0, 0.7, 0);

            g.PopMatrix();

        }
        /// <summary>
        /// Field order here must match ReadFiele exactly.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // Format version 2 means a UTF-8 name and a steel-end presence byte; ReadFiele also
            // reads versions 0 and 1.
            f.WriteByte(2);
            f.WritePoint2d(position);
            f.WriteText(name, Encoding.UTF8);
            for (int i = 0; i < 3; i++)
                f.WriteUInt16(dims[i]);
            mainBar.Write(f);
            f.WriteUInt16(flags);
            f.WriteBool(fromCenter);
            if (distBar == null)
                f.WriteByte(0);
            else
            {
                f.WriteByte(1);
                distBar.Value.Write(f);
            }
            if (steelEnd == null)
                f.WriteByte(0);
            else
            {
                f.WriteByte(1);
                steelEnd.WriteFiele(f);
            }
        }
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            int version = f.ReadByte();
            position = f.ReadPoint2d();
            // Files before version 2 stored the name without an explicit encoding argument.
            if (version < 2)
                name = f.ReadText();
            else
                name = f.ReadText(Encoding.UTF8);

            for (int i = 0; i < 3; i++)
                dims[i] = f.ReadUInt16();
            mainBar = SL_JB_ZJ_JJ.Read(f);
            flags = f.ReadUInt16();
            fromCenter = f.ReadBool();
            if (f.ReadByte() != 0)
                distBar = JB_ZJ_JJ.Read(f);
            else
                distBar = null;

            // Version 0 files carry no steel end, so one is built from 10 times mainBar.ZJ.
            if (version > 0)
            {
                if (f.ReadByte() != 0)
                    steelEnd = SteelEnd.InFiele(f);
            }
            else
                steelEnd = new SteelEnd_1(10*(int)mainBar.ZJ, 90, true, 0);
        }
        /// <summary>
        /// Only the insertion point moves; the outline is always drawn axis-aligned at that point.
        /// </summary>
        public override void Transform(Matrax3d v)
        {
            position = position.Transform(v);
        }
        /// <summary>
        /// Returning false rejects the input. A data value outside 1–8 returns true without
        /// changing anything.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            int value = (int)data;
            if (value > 0 && value < 5)
            {
                int number = (int)Math.Abs(Grand.Text.Val(txt));
                // Values 1 and 2 must lie in 100–9000, or the input is rejected; value 3, the
                // cover, is capped at 100. The parsed number's sign is dropped.
                if (value < 3)
                {
                    if (number < 100 || number > 9000)
                        return false;
                }
                if (value == 3)
                {
                    if (number > 100)
                        number = 100;
                }
                dims[value - 1] = (ushort)number;
            }
            else if (value == 5)
            {
                txt = txt.Trim();
                if (txt == "")
                    return false;
                name = txt;
            }
            else if (value == 6)
            {
                // SL keeps 12 bits, so 4096 is stored as 0 and then raised to 1.
                SL = (ushort)Math.Abs(Grand.Text.Val(txt));
                if (SL < 1)
                    SL = 1;
            }
            else if (value == 7)
            {
                var parsed = SL_JB_ZJ_JJ.Create(ref txt, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14452));
                // Input that cannot be parsed, or that has zero SL or zero JJ, is rejected;
                // otherwise SL is capped at 20 and JJ at 250.
                if (parsed == null || parsed.Value.SL == 0 || parsed.Value.JJ == 0)
                    return false;
                var bar = parsed.Value;
                if (bar.SL > 20)
                    bar.SL = 20;
                if (bar.JJ > 250)
                    bar.JJ = 250;
                mainBar = bar;
            }
            else if (value == 8)
            {
                var parsed = JB_ZJ_JJ.Extract(ref txt, false);
                // A null result clears distBar, which turns off distribution bars.
                if (parsed == null)
                    distBar = null;
                else
                {
                    var bar = parsed.Value;
                    if (bar.JJ > 350)
                        bar.JJ = 350;
                    distBar = bar;
                }
            }
            return true;
        }
        /// <summary>
        /// Builds schedule rows: one per main bar, then one per distribution group.
        /// </summary>
        public List<object> WriteSheet()
        {
            SegmentLine2d[] lines;
            var fjs = new List<BarGroup>();
            BuildBars(out lines, fjs);
            var book = new BookOutputF();
            book.Name = name + (SL > 1 ? "*" + SL + "根" : "");

            if (lines != null)
            {
                int hookCount = steelEnd == null ? 0 : steelEnd.GetNumber();
                string leftLens = steelEnd == null ? "" : steelEnd.GetLens(false);
                string rightLens = steelEnd == null ? "" : steelEnd.GetLens(true);

                for (int i = 0; i < lines.Length; i++)
                {
                    book.Start();
                    book.SetLwg(hookCount, leftLens);
                    book.SetRwg(hookCount, rightLens);
                    // Length rounded to the nearest 10, for example 2078.5 to 2080.
                    book.AddLength((int)Math.Round((lines[i].EndPoint.X - lines[i].StartPoint.X) / 10) * 10, 0);
                    book.SetJBZJ((int)mainBar.JB.ToByte(), mainBar.ZJ);
                    // Each main bar is drawn on three sides, hence 3.
                    book.SL = 3;
                    book.JSL = SL;
                    book.BeiZhu = (i + 1) + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14470) + mainBar.JJ;
                    book.End();
                }
            }

            if (fjs.Count> 0)
            {
                foreach (var group in fjs)
                {
                    var first = group[0];
                    int len1 = (int)first.Length();
                    // When the first and last bars differ in length, the row gets a length range.
                    int len2 = group.Count() == 1 ? len1 : (int)group.LastLine().Length();

                    book.Start();
                    // distBar is set here, since BuildBars adds no group when it is null.
                    book.SetJBZJ(distBar.Value.JB, distBar.Value.ZJ);
                    book.BeiZhu = group.Label + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14478) + distBar.Value.JJ;

                    int memberCount = SL;
                    int barCount = group.Count();
                    // Counts follow drawing: kind 0 is drawn on three sides, so ×3; kind 2 is
                    // drawn mirrored, so the member count is ×2.
                    if (group.Kind == 0)
                        barCount *= 3;
                    else if (group.Kind == 2)
                        memberCount *= 2;
                    book.JSL = memberCount;
                    book.SL = barCount;
                    if (len1 == len2)
                        book.AddLength((int)Math.Round(len1 / 10d) * 10, 0);
                    else
                    {
                        len1 = (int)Math.Round(len1 / 10d) * 10;
                        len2 = (int)Math.Round(len2 / 10d) * 10;
                        book.AddLength(len1, len2);
                    }
                    book.End();
                }
            }
            return book.ToList();
        }

        /// <summary>
        /// Creates a default entity and asks for its insertion point with a placement jig. On
        /// cancel nothing is added; otherwise the add is wrapped in StartRecord and EndRecord.
        /// </summary>
        public static void __DrawEquilateral_A(Editor editor)
        {
            var entity = new Equilateral_A();
            var result = editor.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14486), new PlaceEntityJig(entity));
            if (result.Status != PromptStatus.OK)
                return;
            entity.position = result.Value.To2d();
            editor.StartRecord();
            editor.AddEntity(entity, true);
            editor.EndRecord();
        }
        /// <summary>
        /// flags = 1 gives SL 1 and mFen value 0.
        /// </summary>
        public Equilateral_A()
        {
            uUaNwuWZY1owP5yHHgl.AVqBJqWdwvkKdKly2qf.T4i3pNjzd37CC();
            name = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14498);
            dims = new ushort[] { 500, 1800, 50 };
            mainBar = (SL_JB_ZJ_JJ)O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14510);
            distBar = (JB_ZJ_JJ)O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(14530);
            flags = 1;
            steelEnd = new SteelEnd_1(180, 90, true, 0);
        }
        static Equilateral_A()
        {
            uUaNwuWZY1owP5yHHgl.AVqBJqWdwvkKdKly2qf.T4i3pNjzd37CC();
            invSin60 = 1.1547005383792515;
            cot60 = 0.5773502691896257;
            angle120 = 2.0943951023931957;
        }



        /// <summary>
        /// A fixed-size set of segments with a schedule label and a kind: 0 is repeated on three
        /// sides, 1 is drawn once, and 2 is drawn once plus mirrored.
        /// </summary>
        private class BarGroup
        {
            public SegmentLine2d[] Lines;
            public string Label;
            public int Kind;
            public BarGroup()
            {
                uUaNwuWZY1owP5yHHgl.AVqBJqWdwvkKdKly2qf.T4i3pNjzd37CC();
                Label = "";
            }
            /// <summary>
            /// Lines is sized up front; BuildBars fills every slot or trims it with Array.Resize.
            /// </summary>
            public BarGroup(int count, int kind, string label)
            {
                uUaNwuWZY1owP5yHHgl.AVqBJqWdwvkKdKly2qf.T4i3pNjzd37CC();
                Label = "";
                Lines = new SegmentLine2d[count];
                Kind = kind;
                Label = label;
            }
            public SegmentLine2d this[int index]
            {
                get { return Lines[index]; }
                set { Lines[index] = value; }
            }
            public SegmentLine2d LastLine()
            { return Lines.Last(); }
            /// <summary>
            /// Returns the array length, whether or not each slot has been filled.
            /// </summary>
            public int Count()
            { return Lines.Length; }
        }
    }
}
