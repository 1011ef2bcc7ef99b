using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Attributes;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>What the tool-centre commands (ToolCenter) read and change on a straight bar.</summary>
    public partial class SteelShape
    {
        /// <summary>The bar's line (AssLine).</summary>
        public Line mLine => AssLine;

        /// <summary>The start end as read from the line, as FristPoint; setting it moves B1.</summary>
        public Point3d StartPoint { get => FristPoint; set => B1 = value; }

        /// <summary>Middle of the bar, set by HeBing_FB before it orders the bars along their common axis.</summary>
        public Point3d MidPt;

        /// <summary>
        /// The end points of a block connection bar (type 6) that HeBing_FB compares before merging two of them.
        /// Nothing in the project writes them (they are no part of the bar's XData), so they keep 0.
        /// </summary>
        public int UsePtIndex, DownPtIndex, UpPtIndex, usePt;

        /// <summary>ReNumBer's sort keys: the length rounded up by QZ, the developed length and the first joint's distance.</summary>
        public int BJL, SortLength, FirstJointDistance;

        /// <summary>The length the joints add to the cut length (their laps).</summary>
        public int ChuCjJu => JieTous.Sum(j => j.Length);

        /// <summary>The length the end bends add (MTypeL).</summary>
        public int WChangDi => MTypeL;

        /// <summary>The kind of bar (its type code), ReNumBer's second sort key.</summary>
        public int GangType => ShapeType;

        /// <summary>The middle of the bar.</summary>
        public Point3d CenterPoint() => Tools.MidPoint(B1, Start);

        /// <summary>
        /// A copy of the bar with its own spec and joint list and no line (GetLine makes a new one); the original
        /// is left as it is.
        /// </summary>
        public SteelShape DeepClone()
        {
            var copy = (SteelShape)MemberwiseClone();
            copy.JbZj = new GangJinS();
            JbZj.CopyTo(copy.JbZj);
            copy.JieTous = new List<Jietou>(JieTous);
            copy.AssLine = null;
            return copy;
        }

        /// <summary>
        /// Where a cut at the point (CutSteel) leaves the two pieces: the end of the first and the start of the
        /// second, and the joint cut through (its index) or, when the cut falls between joints, 1000 plus the
        /// number of joints before it. A cut within a joint's length goes through the joint: the pieces end and
        /// start at the joint's ends, so they keep its lap; elsewhere both meet at the point.
        /// </summary>
        public Tuple<Point3d[], int> WindowLength(Point3d p)
        {
            double at = PositionOf(p);
            var positions = JointPositions();
            for (int i = 0; i < positions.Count; i++)
            {
                double half = JieTous[i].Length / 2.0;
                if (Math.Abs(at - positions[i]) <= half)
                    return Tuple.Create(new[] { PointAt(positions[i] + half), PointAt(positions[i] - half) }, i);
            }
            return Tuple.Create(new[] { p, p }, 1000 + positions.Count(x => x < at));
        }

        /// <summary>The point of the bar's line at a position measured as JointPositions measures.</summary>
        Point3d PointAt(double position) => B1 + Normal * (position - StartLength);

        /// <summary>
        /// ComJT's second option: the bar's end takes a joint, the current joint kind (EMenu.Jtlx) at its end
        /// point (RDbJT), its bend kept.
        /// </summary>
        public void AddEndPointSJ() => SetJieTou(Ywz, EMenu.Current.Jtlx, false);

        /// <summary>Derives the ends' parts again from their texts, for the current diameter ("15*d" ends).</summary>
        public void Update()
        {
            SetJieTou(Zwz, LDbJT, true);
            SetJieTou(Ywz, RDbJT, false);
        }

        /// <summary>
        /// The quantity spec of ModifySLZJ (ParseSpecText's values): a count above 0 becomes SL, j becomes SL1
        /// unless only a spec is given, the spec's grade and diameters and its spacing replace the bar's where
        /// set, as PolyLineShape.SetQuantity does for a polyline bar; the bar is saved on its line.
        /// </summary>
        public void UpdateSLZJ(int i, int j, GangJinS b)
        {
            if (i > 0)
                SL = i;
            if (j != 0 || b.zj1 == 0)
                SL1 = j;
            JbZj.Take(b);
            GetLine(true);
        }
    }
}
