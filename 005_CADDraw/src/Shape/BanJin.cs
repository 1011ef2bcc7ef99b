using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Attributes;
using CADDraw.Control;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>
    /// A run of slab bars between supports (base of DiJin): the bars cross the support lines,
    /// whose crossings with a cut are Rebar_Points; ZoneLine is the span a bar covers and
    /// RebarLocationLine the line the bars are spread along (square to the bars).
    /// </summary>
    public class BanJin
    {
        /// <summary>Id of the plate the bars belong to.</summary>
        public long BanSign;
        /// <summary>Cover at an end without a support.</summary>
        public int BHC;
        /// <summary>Step the bar length is rounded up to (底筋取整).</summary>
        public int TwoGJFBJ;
        /// <summary>The bar kind written to the bars: a straight bar, as SteelShape's own.</summary>
        public short ShapeType = new SteelShape().ShapeType;
        public string StartHook = "";
        public string EndHook = "";
        /// <summary>Crossings of the support lines with the cut, sorted along it.</summary>
        public List<Point2d> Rebar_Points = new List<Point2d>();
        /// <summary>Width of the support at the start / end of the run (0: the end has none).</summary>
        public double CBJL;
        public double EndCBJL;
        public LineSegment2d RebarLocationLine = new LineSegment2d(Point2d.Origin, new Point2d(1, 0));
        public LineSegment2d ZoneLine = new LineSegment2d(Point2d.Origin, new Point2d(1, 0));
        /// <summary>The bar spec from the slab's label; null when no label was found.</summary>
        public GangJinS JbZj = new GangJinS();
        /// <summary>The bar drawn for the run.</summary>
        public Line RebarLine;
        /// <summary>"a~b" when the bars of the run differ in length, else "".</summary>
        public string LengthRange = "";
        /// <summary>Bars of the run taken off the count where crossing runs share the place.</summary>
        public int DeductCount;

        /// <summary>起步距 of the slab setting, with S the spacing (50, S/2 ...); 0 when not set.</summary>
        public int EdgeDistance => Tools.QiBuJu(EBan.Current.QBJ_PB, JbZj?.ToString());

        /// <summary>
        /// The crossings of the cut with the support lines. Without keepApart they become
        /// Rebar_Points. The index of the cut (callers pass the cut's place in their list) is not
        /// read.
        /// </summary>
        internal List<Point2d> CollectCrossPoints(List<LineSegment2d> lines, LineSegment2d cut, int index, bool keepApart)
        {
            var pts = new List<Point2d>();
            foreach (var l in lines)
            {
                var jd = cut.IntersectWith(l);
                if (jd != null && !pts.Any(p => (p - jd[0]).Length < 10))
                    pts.Add(jd[0]);
            }
            if (!keepApart)
                Rebar_Points = pts;
            return pts;
        }

        /// <summary>
        /// Collects Rebar_Points from the support lines crossed by cross (sorted along it) and the
        /// support widths at both ends: with four or more crossings the outer gaps, with three the
        /// shorter outer gap. The other run is spread along cross, between the inner crossings.
        /// False when fewer than two lines are crossed.
        /// </summary>
        internal bool CollectPair(BanJin other, List<LineSegment2d> lines, LineSegment2d cross)
        {
            var dir = cross.Direction;
            var pts = CollectCrossPoints(lines, new LineSegment2d(cross.MidPoint - dir * 20000, cross.MidPoint + dir * 20000), 0, false);
            if (pts.Count < 2)
                return false;
            pts.Sort((a, b) => (a - cross.StartPoint).DotProduct(dir).CompareTo((b - cross.StartPoint).DotProduct(dir)));
            CBJL = EndCBJL = 0;
            int n = pts.Count;
            if (n > 3)
            {
                CBJL = (pts[0] - pts[1]).Length;
                EndCBJL = (pts[n - 2] - pts[n - 1]).Length;
            }
            else if (n == 3)
            {
                if ((pts[0] - pts[1]).Length < (pts[1] - pts[2]).Length)
                    CBJL = (pts[0] - pts[1]).Length;
                else
                    EndCBJL = (pts[1] - pts[2]).Length;
            }
            other.RebarLocationLine = new LineSegment2d(pts[CBJL > 0 ? 1 : 0], pts[EndCBJL > 0 ? n - 2 : n - 1]);
            return true;
        }

        /// <summary>
        /// Takes the bar spec from the slab label nearest the middle of the span: the label's
        /// which-th spec (a label such as "C8@200 C10@200" gives one per direction; a label with
        /// fewer gives its last). JbZj is null when no text is a spec.
        /// </summary>
        internal void SetFB(List<EText> texts, int which)
        {
            JbZj = null;
            double best = double.MaxValue;
            Point2d mid = ZoneLine.MidPoint;
            foreach (var t in texts ?? new List<EText>())
            {
                var specs = t.Text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(s => Regex.IsMatch(s, @"^\d*[A-Za-z]\d+")).ToList();
                double d = (new Point2d(t.Midpoint.X, t.Midpoint.Y) - mid).Length;
                if (specs.Count > 0 && d < best)
                {
                    best = d;
                    JbZj = new GangJinS(specs[Math.Min(which, specs.Count - 1)]);
                }
            }
        }
    }
}
