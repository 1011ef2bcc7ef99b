/*
 * Models a reinforced polygonal outline stored in Corners, with two bar definitions, a hook
 * expression, cover, merge tolerance, minimum bar length and a count. Draw outlines the polygon,
 * rebuilds the cached bar segments _XGJ and _YGJ through both DrawedTools overloads when either
 * cache is null, then writes labels tagged with the ids that ReceiveInput switches on. Property
 * setters and Transform set _XGJ to null so the next draw recomputes both lists. OutBook passes
 * each entity to DoOutBook, which groups the cached segments with GroupSegments and writes
 * schedule rows. WriteFiele and ReadFiele must keep the same field order, and CreateFromPoints
 * builds a rectangle from two or three picked points.
 */
using LineGrouping;
using LineSegments;
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using ZhuangGouJian;
namespace ZhuangGouJian
{
    public class HeteroEntity:Entity
    {
        /// <summary>
        /// Bounds of Corners: Infinity until corners are set, and rebuilt by the point constructor,
        /// Transform and ReadFiele; DrawText places its labels from it.
        /// </summary>
        Bound2d _Bound;
        /// <summary>
        /// Outline vertices in drawing order. The default array holds four zero points; the point
        /// constructor and ReadFiele replace it with an array of whatever length they are given.
        /// </summary>
        internal Point2d[] Corners = new Point2d[4];
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string _Name = "异性承台";

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int _SL = 1;
        /// <summary>
        /// Bar definitions for the two directions; their Level is passed to DrawedTools as the step
        /// between neighbouring bars.
        /// </summary>
        internal ZGJClass xRebar;
        internal ZGJClass yRebar;
        /// <summary>
        /// Hook expression text; an empty value reads back through Hook as "10D".
        /// </summary>
        string _Wangou;
        /// <summary>
        /// Cover, merge tolerance and minimum bar length; their setters clamp each to at most 500
        /// but set no lower bound.
        /// </summary>
        int _BHC;
        int _WC;
        int _Zhi;
        /// <summary>
        /// Cached bar segments for each direction, built together by DrawedTools(). A null in
        /// either one makes DrawLine rebuild both, so setters only need to clear _XGJ.
        /// </summary>
        List<SegmentLine2d> _XGJ;
        List<SegmentLine2d> _YGJ;
        /// <summary>
        /// 名称
        /// </summary>
        [Category("异形承台")]
        [EntityAttribute(Matching = true)]
        [DisplayName("构件名")]
        public string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _Name;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _Name = value;
            }
        }
        /// <summary>
        /// 数量
        /// </summary>
        [Category("异形承台")]
        [DisplayName("构件数量")]
        [EntityAttribute(Matching = true)]
        public int BarCount
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _SL;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _SL = value;
            }
        }
        /// <summary>
        /// 纵向钢筋
        /// </summary>
        [Category("异形承台")]
        [System.ComponentModel.DisplayName("X向钢筋")]
        [EntityAttribute(Matching = true)]
        public string XGangJin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return xRebar.ToString();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Clearing _XGJ forces DrawLine to rebuild both bar lists with the new definition
                // on the next draw.
                xRebar.AssignFrom(value);
                _XGJ = null;
            }
        }
        /// <summary>
        /// 横向钢筋
        /// </summary>
        [Category("异形承台")]
        [EntityAttribute(Matching = true)]
        [DisplayName("Y向钢筋")]
        public string YGangJin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return yRebar.ToString();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                yRebar.AssignFrom(value);
                // Only _XGJ is cleared here, but that is enough: DrawLine regenerates both lists
                // when either is null.
                _XGJ = null;
            }
        }
        /// <summary>
        /// 弯钩
        /// </summary>
        [Category("异形承台")]
        [System.ComponentModel.DisplayName("弯钩")]
        [EntityAttribute(Matching = true)]
        public string Hook
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_Wangou))
                {
                    return "10D";
                }
                return _Wangou;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // value must not be null, because Trim is called on it directly.
                value = value.Trim();
                if (string.IsNullOrEmpty(value))
                {
                    _Wangou = "";
                    return;
                }
                // Accepts an optional count followed by d or D and an optional slash, then an
                // optional signed integer, then an optional r that may only follow d, D or the
                // slash. Text that does not match leaves the stored hook unchanged.
                Regex r = new Regex(@"^(?<D>\d*[dD]/?)?(?<Le>[-+]?\d{0,})(?<R>(?<=[dD/])r)?$");
                if (r.IsMatch(value))
                {
                    Match m = r.Match(value);
                    // The three groups joined together give back the whole matched text.
                    _Wangou = m.Groups["D"].Value + m.Groups["Le"].Value + m.Groups["R"].Value;
                    if (string.IsNullOrEmpty(m.Groups["R"].Value))
                    {
                        int hookValue;
                        // A plain zero such as "0" is stored as empty, so the getter then reports
                        // "10D"; "-50" or "5d" are stored as given.
                        if (int.TryParse(_Wangou, out hookValue) && hookValue == 0)
                        {
                            _Wangou = "";
                        }
                    }
                }
            }
        }
  
        /// <summary>
        /// 保护层
        /// </summary>
        [Category("异形承台")]
        [DisplayName("保护层")]
        [EntityAttribute(Matching = true)]
        public int Cover
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _BHC;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Values above 500 are clamped to 500; negative values pass through unchanged.
                if (value > 500)
                {
                    value = 500;
                }
                _BHC = value;
                _XGJ = null;
            }
        }
        /// <summary>
        /// 误差
        /// </summary>
        [Category("异形承台")]
        [System.ComponentModel.DisplayName("长度合并误差")]
        [EntityAttribute(Matching = true)]
        public int MergeTolerance
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _WC;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value > 500)
                {
                    value = 500;
                }
                _WC = value;
                _XGJ = null;
            }
        }
        /// <summary>
        /// 值
        /// </summary>
        [Category("异形承台")]
        [EntityAttribute(Matching = true)]
        [DisplayName("钢筋最小长度")]
        public int MinBarLength
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _Zhi;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value > 500)
                {
                    value = 500;
                }
                _Zhi = value;
                _XGJ = null;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HeteroEntity():base()
        {
            // Starts with four zero corners and an infinite bound. Both directions use
            // ZGJClass(200, "12", 0), with hook 10D and cover, tolerance and minimum length of 50.
            _Bound = Bound2d.Infinity;
            xRebar = new ZGJClass(200, "12", 0);
            yRebar = new ZGJClass(200, "12", 0);
            _Wangou = "10D";
            _BHC = 50;
            _WC = 50;
            _Zhi = 50;
            _XGJ = null;
            _YGJ = null;
            this.Layer = "默认";
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HeteroEntity(IList<Point2d> pts):base()
        {
            _Bound = Bound2d.Infinity;
            xRebar = new ZGJClass(200, "12", 0);
            yRebar = new ZGJClass(200, "12", 0);
            _Wangou = "10D";
            _BHC = 50;
            _WC = 50;
            _Zhi = 50;
            _XGJ = null;
            _YGJ = null;
            this.Layer = "默认";
            // ToArray gives the entity its own array, so later edits to the caller's list do not
            // move the outline.
            this.Corners = pts.ToArray();
            _Bound = new Bound2d(Corners);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public override void Draw(Geometry g)
        {
            // The outline and bars are drawn before the labels.
            DrawLine(g);
            DrawText(g);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void DrawText(Geometry g)
        {
            // The label block starts at the bound's middle X, 200 below Y1; each later row steps
            // down another 200.
            Point3d pt = new Point3d(this._Bound.MPoint.X, this._Bound.Y1 - 200, 0);
            // The ids passed to EditText here (2, 3, 4, 5, 7) are the same values ReceiveInput
            // switches on when text is edited.
            g.EditText(new int[] { 2 });
            g.DrawString(this.Name, pt, 200, 0, 0.7, 5);
            pt -= Vector3d.YAxis * 200;
            // The caption is shifted left by the width of the x-bar text plus 10 so that it ends
            // before the value drawn at pt.
            g.DrawString("横向钢筋:", pt - Vector3d.XAxis * (Geometry.GetStringWidth(this.xRebar.ToString(), 150, 0.7) + 10), 150, 0, 0.7, 6);
            g.EditText(new int[] { 3 });
            g.DrawString(this.xRebar.FormatCode(), pt, 150, 0, 0.7, 6);
            g.DrawString("Φ", pt, 150, 0, 0.7, 4);
            g.EditText(new int[] { 4 });
            // The y-bar code is shifted right by the width of "纵筋:" plus 10 from the same point.
            g.DrawString(this.yRebar.FormatCode(), pt + Vector3d.XAxis * (Geometry.GetStringWidth("纵筋:", 150, 0.7) + 10), 150, 0, 0.7, 4);
            pt -= Vector3d.YAxis * 200;
            // The cover caption is shifted left by the width of the cover value plus 10, matching
            // the bar rows above.
            g.DrawString("钢筋保护层:", pt - Vector3d.XAxis * (Geometry.GetStringWidth(this.Cover.ToString() ?? "", 150, 0.7) + 10), 150, 0, 0.7, 6);
            g.EditText(new int[] { 5 });
            g.DrawString(this.Cover.ToString() ?? "", pt, 150, 0, 0.7, 6);
            g.DrawString(@"CM", pt, 150, 0, 0.7, 4);
            g.EditText(new int[] { 7 });
            // The count is drawn 310 to the right of the cover row.
            g.DrawString(this.BarCount.ToString() ?? "", pt + Vector3d.XAxis * 310, 150, 0, 0.7, 4);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void DrawLine(Geometry Canvas)
        {
            Canvas.DrawPolyline(this.Corners, 1, true);
            // Lazy rebuild: both lists are regenerated together when either cache has been
            // cleared.
            if (_XGJ == null || _YGJ == null)
            {
                DrawedTools();
            }
            Canvas.SetColor(System.Drawing.Color.Magenta);
            _XGJ.ForEach(F => Canvas.DrawLine(F.StartPoint, F.EndPoint, 10, 10));
            _YGJ.ForEach(F => Canvas.DrawLine(F.StartPoint, F.EndPoint, 10, 10));
            // Restores the entity colour so the magenta used for bars does not carry over to later
            // drawing.
            Canvas.SetColor(base.Color);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        void DrawedTools()
        {
            // Builds an inset copy of the outline and two perpendicular axes from the first edge,
            // then fills a bar list for each axis.
            var TEMP = Corners.ToList();
            Polygon PG1 = new Polygon(TEMP);
            // A negative signed area means the vertices run the other way; the copy is reversed so
            // the offset below works on a consistently oriented loop.
            bool flag = PG1.Area() < 0;
            Vector2d Ve = (Corners[1] - Corners[0]).Normal();
            if (flag)
            {
                Ve = Ve.R();
                TEMP.Reverse();
            }
            // If the first edge is within about 4.4 degrees of the Y axis (|cos| > 0.997), the X
            // axis is used instead. Bars then run along X and Y rather than along that edge.
            if (Math.Abs(Ve * Vector2d.YAxis) > 0.997)
            {
                Ve = Vector2d.XAxis;
            }
            // Every edge of the copy is moved inward by Cover.
            TEMP = Utility.OffsetPolyline(TEMP, Cover, 1).ToList();
            Line2d lines = new Line2d(TEMP[0], TEMP.Last());
            // The closing edge, from the first to the last offset point, is shifted by Cover
            // perpendicular to itself. Its two end points are then placed again where it meets the
            // neighbouring edges; IntersectPoint falls back to the shifted line's own point when
            // the lines do not meet.
            lines.Point -= lines.Vector.Rotate90() * Cover;
            TEMP[0] = IntersectPoint(lines, new Line2d(TEMP[1], TEMP[0])).Value;
            TEMP[TEMP.Count - 1] = IntersectPoint(lines, new Line2d(TEMP[TEMP.Count - 2], TEMP[TEMP.Count - 1])).Value;
            Line2d line001 = new Line2d(Corners[0], Ve);
            Line2d line002 = new Line2d(Corners[0], Ve.Rotate90());
            // Projections of the original corners onto each axis, sorted by position. The first
            // and last entries give the outline's extent along that axis.
            List<Tuple<Point2d, double>> ps001 = GetQulieZhi(Corners, line001);
            List<Tuple<Point2d, double>> ps002 = GetQulieZhi(Corners, line002);
            List<SegmentLine2d> seglines = new List<SegmentLine2d>();
            // Closed loop of boundary edges, with the last point joined back to the first; the
            // bars are clipped against these edges.
            for (int i = 0; i < TEMP.Count; i++)
            {
                Point2d SP = TEMP[i];
                Point2d EP = TEMP[i == TEMP.Count - 1 ? 0 : i + 1];
                seglines.Add(new SegmentLine2d(SP, EP));
            }
            Vector2d Ve001 = (ps001.Last().Item1 - ps001[0].Item1).Normal();
            Vector2d Ve002 = (ps002.Last().Item1 - ps002[0].Item1).Normal();
            this._XGJ = new List<SegmentLine2d>();

            // X bars are spread across line002's extent and each runs along the first-edge
            // direction. Y bars are spread along that direction and run across it.
            _XGJ = DrawedTools(ps002[0].Item1, ps002.Last().Item1, Ve001, xRebar.Level, seglines);

            this._YGJ = new List<SegmentLine2d>();
            _YGJ = DrawedTools(ps001[0].Item1, ps001.Last().Item1, Ve002, yRebar.Level, seglines);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private List<SegmentLine2d> DrawedTools(Point2d a, Point2d b, Vector2d e, int f, List<SegmentLine2d> Lines)
        {
            // End margin is half the step capped at 75, but never less than Cover. Example: step
            // 200, cover 50 gives min(75, 100) = 75, then max(75, 50) = 75.
            int CL = Math.Min(75, f / 2);
            CL = Math.Max(CL, Cover);
            Vector2d V = b - a;
            // L is the distance left for spacing bars once a margin is removed at each end.
            int L = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(V.Length()) - CL * 2;
            V = V.Normal();
            int Z = CountBars(L, f);
            // The scan line starts one margin in from a and points along e; each pass clips it
            // against the boundary to get one bar's pieces.
            Line2d line = new Line2d(a, e);
            line.Point += V * CL;
            List<SegmentLine2d> Segments = new List<SegmentLine2d>();
            for (int i = 0; i < Z; i++)
            {
                List<Point2d> Pts = new List<Point2d>();
                List<double> dobs = new List<double>();
                foreach (var x in Lines)
                {
                    // Position is compared with 0 to tell which side of the scan line each end
                    // point lies on, or whether it lies on the line.
                    int d0 = line.Position(x.StartPoint);
                    int d1 = line.Position(x.EndPoint);
                    // An edge lying on the scan line adds its own stretch as a ready-made
                    // interval, with its end positions put in ascending order.
                    if (d0 == 0 && d1 == 0)
                    {
                        var TT = new Point2d(line.Vector * (x.StartPoint - line.Point), line.Vector * (x.EndPoint - line.Point));
                        if (TT.X > TT.Y)
                        {
                            TT = new Point2d(TT.Y, TT.X);
                        }
                        Pts.Add(TT);
                        continue;
                    }
                    // A vertex on the line is recorded only by an edge that ends there coming from
                    // the negative side. Other edges that touch the line at one end add nothing.
                    if (d0 < 0 && d1 == 0)
                    {
                        dobs.Add(line.Vector * (x.EndPoint - line.Point));
                    }
                    else if ((d0 < 0 && d1 > 0) || (d0 > 0 && d1 < 0))
                    {
                        // x1 and x2 are the signed perpendicular distances of the end points, and
                        // x3 is the fraction along the edge where the sign changes. Example: x1 =
                        // 3 and x2 = -1 give 3 / 4 = 0.75.
                        var x1 = line.Vector.Rotate90() * (x.StartPoint - line.Point);
                        var x2 = line.Vector.Rotate90() * (x.EndPoint - line.Point);
                        var x3 = x1 / (x1 - x2);
                        var PN = x.StartPoint + (x.EndPoint - x.StartPoint) * x3;
                        dobs.Add(line.Vector * (PN - line.Point));
                    }
                }
                if (dobs.Count > 1)
                    dobs.Sort((p, q) => p.CompareTo(q));
                // Sorted crossings are paired (0,1), (2,3) and so on. Each pair is a stretch
                // inside the outline; an odd leftover crossing is dropped.
                for (int j = 1; j < dobs.Count; j += 2)
                {
                    Pts.Add(new Point2d(dobs[j - 1], dobs[j]));
                }
                if (Pts.Count > 1)
                    Pts.Sort((p, q) => p.X.CompareTo(q.X));
                if (Pts.Count > 0)
                {
                    // Overlapping or touching intervals are merged so that no piece of zero length
                    // is produced. Decrementing Mz rechecks the merged interval against the next
                    // one.
                    for (int Mz = 1; Mz < Pts.Count; Mz++)
                    {
                        if (Pts[Mz].X - Pts[Mz - 1].Y <= 0)//这样写是为了防止出现0的长度。
                        {
                            Pts[Mz - 1] = new Point2d(Pts[Mz - 1].X, Pts[Mz].Y);
                            Pts.RemoveAt(Mz--);
                        }
                    }
                    Pts.ForEach(F => Segments.Add(new SegmentLine2d(line.Point + line.Vector * F.X, line.Point + line.Vector * F.Y)));
                }
                // The last bar is placed exactly one margin before b (a + V·(L + CL)), so uneven
                // spacing is absorbed by the final gap instead of overshooting.
                if (i == Z - 2)
                {
                    line.Point = a + V * (L + CL);
                }
                else
                {
                    line.Point += V * f;
                }
            }
            return Segments;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private int CountBars(int a, int b)
        {
            // Spaces are rounded half up, plus one bar. Example: 1850 / 200 gives 9 rem 50, so 10
            // bars; 1950 / 200 gives 9 rem 150 ≥ 100, so 11 bars.
            int c = a / b + 1;
            if (a % b >= b / 2)
            {
                c++;
            }
            return c;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Point2d? IntersectPoint(Line2d a, Line2d b)
        {
            // When the lines do not meet, a's own point is returned instead of an intersection, so
            // callers always receive a value.
            if (!a.isIntersect(b))
            {
                return a.Point;
            }
            return a.IntersectPoint(b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsInline(Line2d a, Line2d b)
        {
            // Lines are treated as the same line when their directions are within about 4.4
            // degrees and b's perpendicular offset from a's point is under 5.
            if (Math.Abs(a.Vector * b.Vector) < 0.997)
            {
                return false;
            }
            var CR = b.Vector.Rotate90() * (a.Point - b.Point);
            return Math.Abs(CR) < 5;
        }
        /// <summary>
        /// 求交值
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        List<Tuple<Point2d, double>> GetQulieZhi(IList<Point2d> pts, Line2d a)
        {
            var data = new List<Tuple<Point2d, double>>();
            foreach (var vb in pts)
            {
                // Zhi is the signed position of each point along a, measured from a.Point; PT is
                // the foot of that point on the line.
                var Zhi = a.Vector * (vb - a.Point);
                var PT = (a.Point + a.Vector * Zhi);
                data.Add(new Tuple<Point2d, double>(PT, Zhi));
            }
            data.Sort((p, q) => p.Item2.CompareTo(q.Item2));
            // After sorting, positions closer than 5 to the next one are dropped and the later
            // entry is kept. Example: 0, 3, 100 becomes 3, 100.
            for (int i = 0; i < data.Count - 1; i++)
            {
                if (Math.Abs(data[i].Item2 - data[i + 1].Item2) < 5)
                {
                    data.RemoveAt(i--);
                }
            }
            return data;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool Qulie1(List<Tuple<Point2d, double>> data)
        {
            int Z = data.Count;
            // Returns true only for an even count whose gaps mirror each other within 10 from both
            // ends. Example: 0, 100, 300, 400 gives gaps 100 and 200 on both sides, so true.
            if (Z % 2 == 1)
            {
                return false;
            }
            int T1 = Z / 2;
            for (int n = 0; n < T1; n++)
            {
                int zp1 = n;
                int zp2 = n + 1;
                double L1 = Math.Abs(data[zp1].Item2 - data[zp2].Item2);
                double L2 = Math.Abs(data[Z - zp1 - 1].Item2 - data[Z - zp2 - 1].Item2);
                if (Math.Abs(L1 - L2) > 10)
                {
                    return false;
                }
            }
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public override bool ReceiveInput(string txt, object data)
        {
            // data must be an int[] whose first element is the label id set by EditText in
            // DrawText.
            int[] VS = ((int[])data);
            var Nums = Text.ToIntS(txt);
            // Numeric fields change only when at least one integer was parsed from the text;
            // otherwise the edit is ignored. The method returns true in every case.
            bool Kgs = Nums != null && Nums.Count > 0;

            switch (VS[0])
            {
                case 2:
                    Name = txt;//名称
                    break;

                case 3:
                    XGangJin = txt;//钢筋
                    break;

                case 4:
                    YGangJin = txt;
                    break;
                case 5:
                    if (Kgs) Cover = Nums[0];
                    break;
               
                case 6:
                    Hook = txt;
                    break;

                case 7:
                    if (Kgs) BarCount = Nums[0];
                    break;
            }
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Transform(Matrax3d m)
        {
            // Every corner is transformed in place, then the bound is rebuilt and the bar cache
            // cleared so bars follow the new geometry.
            for (int i = 0; i < this.Corners.Length; i++)
            {
                this.Corners[i] = this.Corners[i].Transform(m);
            }
            _Bound = new Bound2d(this.Corners);
            _XGJ = null;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // The byte written after the base data is read back and skipped by ReadFiele; the
            // fields after it must stay in this same order in both methods.
            f.WriteByte(0);
            f.WriteObject(this.xRebar);
            f.WriteObject(this.yRebar);
            f.WriteText(this.Name, DrawingDefaults.DrawingSettings.TextEncoding);
            f.WriteInt32(this.BarCount);
            f.WritePoint2dArray(this.Corners);
            f.WriteInt32(this._BHC);
            f.WriteInt32(this._WC);
            f.WriteInt32(this._Zhi);
            // Hook is written through its getter, so an empty stored hook is saved as "10D".
            f.WriteText(this.Hook, DrawingDefaults.DrawingSettings.TextEncoding);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadByte();
            this.xRebar = f.ReadObject<ZGJClass>();
            this.yRebar = f.ReadObject<ZGJClass>();
            this.Name = f.ReadText(DrawingDefaults.DrawingSettings.TextEncoding);
            this.BarCount = f.ReadInt32();
            this.Corners = f.ReadPoint2dArray();
            // Cover and Hook go through their setters, so they are clamped or re-checked on load;
            // _WC and _Zhi are assigned directly and are not clamped. The Cover setter also clears
            // the bar cache.
            Cover = f.ReadInt32();
            _WC = f.ReadInt32();
            _Zhi = f.ReadInt32();
            Hook = f.ReadText(DrawingDefaults.DrawingSettings.TextEncoding);
            this._Bound = new Bound2d(Corners);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        string GetTJC(int a)
        {
            // Maps the sign of the hook length to one of three fixed placement labels; zero gives
            // the first.
            string TJC = "位于直线钢筋定位范围内";
            if (a > 0)
            {
                TJC = "低于直线钢筋定位范围";
            }
            else if (a < 0)
            {
                TJC = "高于直线钢筋定位范围";
            }
            return TJC;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void DoOutBook(BookOutput book)
        {
            book.Name = Name;
            // Evaluates the Hook text with D bound to the x-direction bar's jbzj.ZJ value and
            // rounds the result. The placement label Code is taken from this x-direction value and
            // reused for both directions.
            int wangou = GeometryExtensions.GeometryHelpers.RoundToTenDecimals(Exp.Eval(Hook, false, new object[] { "D", xRebar.jbzj.ZJ }));
            var Code = GetTJC(wangou);
            // Writes one schedule row per group. Groups that are not ordered and whose first
            // candidate is shorter than MinBarLength are removed first.
            Action<List<CandidateGroup>, ZGJClass, string> Xxc= (data, gj, bz) => {
                data.RemoveAll(F => !F.IsOrdered && F.Candidates[0].Length < MinBarLength);
                for (int i = 0; i < data.Count; i++)
                {
                    string gjb = "";
                    if (data.Count > 1)
                        gjb =(i + 1).ToString() ?? "";
                    var IT = data[i];
                    book.Start();
                    // The row's bar count is the number of candidates in the group; the entity
                    // count BarCount is set separately as JSL.
                    book.SLJBZJ = new SL_JB_ZJ(IT.Candidates.Count, gj.jbzj.JB, gj.jbzj.ZJ);
                    book.JSL = BarCount;
                    book.BeiZhu = string.Format(bz, gjb);
                    book.AddBH(Code);
                    // A non-zero hook adds its absolute length at each end of the bar, around the
                    // group's extent.
                    if (wangou != 0)
                        book.AddLength((SLength)Math.Abs(wangou));
                    book.AddLength( IT.ComputeExtent());
                    if (wangou != 0)
                        book.AddLength((SLength)Math.Abs(wangou));
                    book.End();
                }
            };
            // Uses _XGJ and _YGJ as they stand. They are filled when the entity is drawn and set
            // to null by setters and Transform.
            Xxc( GroupSegments(_XGJ,xRebar.Level),xRebar, "横向钢筋" + xRebar.Level.ToString());
            wangou = GeometryExtensions.GeometryHelpers.RoundToTenDecimals(Exp.Eval(Hook, false, new object[] { "D", yRebar.jbzj.ZJ }));
            Xxc( GroupSegments(_YGJ,yRebar.Level), yRebar,"纵向钢筋" + yRebar.Level.ToString());
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private List<CandidateGroup> GroupSegments(List<SegmentLine2d> points, int Order)
        {
            List<CandidateGroup> LS = new List<CandidateGroup>();
            // An empty list returns no groups.
            if (points.Count == 0)
            {
                return LS;
            }
            var datas = points.Select(F => new LineCandidate(F, Order)).ToList();
            // 容差
            int NM = MergeTolerance;
            // A length of 0 marks a candidate as already used. The first candidate seeds the first
            // group and is marked at once.
            LS.Add(new CandidateGroup(datas[0].Clone(), NM));
            datas[0].Length = 0;
            for (int i = 0; i < LS.Count; i++)
            {
                datas.RemoveAll(x => x.Length == 0);
                CandidateGroup group = LS[i];
                if (group.Candidates == null || group.Candidates.Count == 0)
                {
                    continue;
                }
                else
                {
                    for (int j = 0; j < datas.Count; j++)
                    {
                        if (datas[j].Length == 0)
                        {
                            continue;
                        }
                        // After a successful add the scan starts again near the front, because the
                        // grown group may now accept candidates it refused earlier.
                        if (group.TryAddCandidate(datas[j]))
                        {
                            datas[j].Length = 0;
                            j = 0;
                            continue;
                        }
                    }

                    var GMZB = -1;
                    // The first unused candidate seeds the next group. The outer loop reaches that
                    // group after the current one is done.
                    for (int j = 0; j < datas.Count; j++)
                    {
                        if (datas[j].Length == 0)
                        {
                            continue;
                        }
                            GMZB = j;
                        break;
                    }
                    if (GMZB >= 0)
                    {
                        LS.Add(new CandidateGroup(datas[GMZB].Clone(), NM));
                        datas[GMZB].Length = 0;
                    }
                    // An ordered group holding exactly two candidates is broken up while more than
                    // one candidate remains: its members go back into the pool, it is removed, and
                    // grouping restarts from the first group.
                    if (group.IsOrdered && group.Candidates.Count == 2)
                    {
                        if (datas.Count > 1)
                        {
                            datas.AddRange(group.Candidates);
                            LS.RemoveAt(i);
                            i = -1;
                        }
                    }
                }
            }
            return LS;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OutBook(Editor t, BookOutput book, List<object> es)
        {
            // Every item in es must be a HeteroEntity; the cast throws otherwise.
            for (int i = 0; i < es.Count; i++)
            {
                ((HeteroEntity)es[i]).DoOutBook(book);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static HeteroEntity CreateFromPoints(Editor a, List<Point3d> pts)
        {
            // Only two or three points are accepted. Zero points leave P as zero points, which the
            // size check below also rejects.
            if (pts.Count == 1 || pts.Count > 3)
                return null;
            Point2d[] P = new Point2d[4];
            if (pts.Count == 2)
            {
                // Two points are treated as opposite corners of a rectangle aligned with the axes.
                P[0] = pts[0].To2d();
                P[1] = new Point2d(pts[1].X, pts[0].Y);
                P[2] = pts[1].To2d();
                P[3] = new Point2d(pts[0].X, pts[1].Y);
            }
            else if (pts.Count == 3)
            {
                // With three points, the first two fix one side's direction, the third fixes the
                // opposite side, and the perpendicular ends are pushed outward to cover the third
                // point.
                Line2d line1 = new Line2d(pts[0].To2d(), pts[1].To2d());
                Line2d line2 = new Line2d(pts[2].To2d(), line1.Vector);
                Line2d line3 = new Line2d(pts[0].To2d(), line1.Vector.Rotate90());
                Line2d line4 = new Line2d(pts[1].To2d(), line1.Vector.Rotate90());
                Vector2d ve = (pts[2] - pts[0]).To2d();
                // If the third point lies behind the first along that direction, the near end
                // moves to it; if it lies beyond the second, the far end moves to it. Example:
                // (0,0), (1000,0), (1200,500) gives corners (0,0), (1200,0), (1200,500), (0,500).
                if (line1.Vector * ve < 0)
                {
                    line3 = new Line2d(pts[2].To2d(), line1.Vector.Rotate90());
                }
                if (line1.Vector * (pts[1] - pts[0]).To2d() < line1.Vector * ve)
                {
                    line4 = new Line2d(pts[2].To2d(), line1.Vector.Rotate90());
                }
                P[0] = line1.IntersectPoint(line3);
                P[1] = line1.IntersectPoint(line4);
                P[2] = line2.IntersectPoint(line4);
                P[3] = line2.IntersectPoint(line3);
            }
            // Rectangles with either side shorter than 50 are rejected and null is returned.
            if ((P[0] - P[1]).Length() < 50)
            {
                return null;

            }
            if ((P[0] - P[3]).Length() < 50)
            {
                return null;
            }
            HeteroEntity hei = new HeteroEntity(P);
            return hei;
        }
    }
}
