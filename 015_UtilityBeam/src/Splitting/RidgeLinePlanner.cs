/*
 * Plans hanging-bar openings along a ridge beam from segments that cross it. The factory methods
 * pick segments near the beam that are not close to parallel with it. The constructor sorts these
 * segments to either side of the beam axis. FindCrossPairs projects each segment onto the axis and
 * pairs neighbouring near-parallel ones into spans. PlaceItems adds all merged pairs to the ridge
 * at once, while TakePending hands them out one at a time from the list BuildPending fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;
using Etable;
using SegmentModel;
using Segment = SegmentModel.Segment;
using BeamSettings;
using BeamLayerExtraction;

namespace Splitting
{
    class RidgeLinePlanner
    {

        private UtilityBeam.Ridge LS;
        private List<Segment> topLines;
        private List<Segment> bottomLines;

        /// <summary>
        /// Holds the merged pairs from both sides. It stays null until BuildPending runs, so
        /// TakePending needs a planner made by one of the factory methods.
        /// </summary>
        private List<ProjectedLine> bottomCrosses;
        /// <summary>
        /// Axis direction used for projection: each Distance is a dot product with it, measured
        /// from LS.Start.
        /// </summary>
        private Vector2d normal;

        public RidgeLinePlanner(UtilityBeam.Ridge a, List<SegmentModel.Segment> lines)
        {
            this.topLines = new List<SegmentModel.Segment>();
            this.bottomLines = new List<SegmentModel.Segment>();
            this.bottomCrosses = null;

            this.LS = a;

            this.normal = LS.GetNormal();

            SplitBySide(lines);
        }

        /// <summary>
        /// 按所在中线的一侧对线段分组
        /// </summary>
        private void SplitBySide(List<SegmentModel.Segment> Lines)
        {
            Vector2d main90 = this.normal.Rotate90();
            foreach (var k in Lines)
            {
                // The side comes from the tolerance sign of each endpoint's offset along the
                // perpendicular of normal. Segments with both ends on the axis are skipped. A
                // positive sum goes to topLines, and any other sum goes to bottomLines, including
                // a straddling segment with signs -1 and +1.
                int temp1 = GeometryHelpers.SignWithTolerance((k.GetStart() - LS.Start) * main90, 1), temp2 = GeometryHelpers.SignWithTolerance((k.GetEnd() - LS.Start) * main90, 1);
                int tt1 = (temp1), tt2 = (temp2);
                if (Math.Abs(tt1)+Math.Abs(tt2) == 0 && Math.Abs(tt1) == 0)
                {
                    continue;
                }
                else if (tt1 + tt2 > 0)
                    this.topLines.Add(k);

                else
                    this.bottomLines.Add(k);
            }
        }

        internal void PlaceItems(int a)
        {
            var list1 = this.FindCrossPairs(this.topLines);
            var list2 = this.FindCrossPairs(this.bottomLines);

            foreach (var k in list1)
            {
                // A bottom pair closer than 50 to any top pair counts as the same opening, so the
                // top pair is kept.
                list2.RemoveAll(F => Math.Abs(k.Distance - F.Distance) < 50);
            }

            list1.AddRange(list2);

            list1.ForEach(j =>
            {
                // The opening reaches 50 past each side of the pair. With a = 0 and Distance 1200,
                // dibaTheta is 1150; Id is Length2 plus 100.
                UtilityBeam.BeamKou info = new UtilityBeam.BeamKou()
                {
                    dibaTheta = j.Distance + a -50,
                    Id = (ushort)GeometryHelpers.RoundToTenth(j.Line.Length2 + 100d)
                };

                info.SetRestraint(GeometryHelpers.Setup.GJ_AddDiaoJin);
                this.LS.AddHangingBar(info ,-1);
            }
                );
        }


        /// <summary>
        /// 求线段与中线的交点，并将相邻的平行线两两配对
        /// </summary>
        private List<ProjectedLine> FindCrossPairs(List<SegmentModel.Segment> lines)
        {
            if (lines == null || lines.Count == 0)
                return new List<ProjectedLine>();

            var list = new List<ProjectedLine>();

            foreach (var k in lines)
            {
                // Intersects the segment's full line with the axis through LS.Start, so the point
                // can lie beyond the segment's ends.
                Point2d p = k.GetLine().IntersectPoint(new Line2d(LS.Start, normal));

                list.Add(new ProjectedLine()
                {
                    Point = p,
                    Line = k,
                    Distance = GeometryHelpers.RoundToTenth(normal * (p - LS.Start))
                });
            }

            // Only crossings strictly inside the ridge span survive: Distance must be above 0 and
            // below LS.Length.
            list.RemoveAll(F => F.Distance <= 0);
            list.RemoveAll(new Predicate<ProjectedLine>(IsBeyondEnd));

            list.Sort((a, b) => a.Distance.CompareTo(b.Distance));

            if (list.Count == 0)
                return new List<ProjectedLine>();

            var list2 = new List<ProjectedLine>();

            var pre = list[0];

            // Pairs each sorted crossing with its successor when they are nearly parallel
            // (absolute dot at least 0.996) and 50 to 1.5 times Width apart, inclusive. Clearing
            // pre after a pair means no crossing joins two pairs. With Width 400 and crossings at
            // 100, 300 and 500, only 100 and 300 pair (gap 200, limit 600), and 500 becomes the
            // new pre as the loop ends.
            for (int i = 1; i < list.Count; i++)
            {
                if (pre==null)
                {
                    pre = list[i];
                    continue;
                }

                ProjectedLine next = list[i];

                if (Math.Abs(next.Line.Direction * pre.Line.Direction) < 0.996)
                {
                    pre = list[i];
                    continue;
                }

                int dis = next.Distance - pre.Distance;

                if (dis < 50 || dis > LS.Width*1.5)
                {
                    pre = list[i];
                    continue;
                }

                // The span joins the two crossing points and takes the nearer Distance.
                list2.Add(new ProjectedLine() {
                    Line = new Segment(pre.Point ,next.Point, true),
                    Distance = pre.Distance
                });

                pre = null;

            }

            return list2;
        }

        private class ProjectedLine
        {
            internal SegmentModel.Segment Line;
            internal Point2d Point;
            internal int Distance;
        }


        /// <summary>
        /// Scans for the first pending pair with Distance strictly between a minus 30 and b plus
        /// 30. It removes that pair so it is given out once, writes its Length2 plus 100 into b and
        /// returns Distance minus 50; it returns -1 if nothing matches. With a 1000, b 1200 and a
        /// pair at 1220, the pair matches because 1220 is below 1230, and 1170 is returned.
        /// </summary>
        internal int TakePending(int a, ref int b)
        {
            for (int i = 0; i < bottomCrosses.Count; i++)
            {
                var j = bottomCrosses[i];
                if (j.Distance > a - 30 && j.Distance < b + 30)
                {
                    b = (int)j.Line.Length2 + 100;
                    bottomCrosses.RemoveAt(i);
                    return j.Distance -50;
                }
            }
            return -1;
        }

        private void BuildPending()
        {
            // Same merge as PlaceItems, but the result is kept for TakePending instead of placed.
            bottomCrosses = this.FindCrossPairs(topLines);

            var list2 = FindCrossPairs(bottomLines);

            foreach (var k in bottomCrosses)
            {
                list2.RemoveAll(F => Math.Abs(k.Distance - F.Distance) < 50);
            }

            bottomCrosses.AddRange(list2);
        }

        internal static RidgeLinePlanner CreateFromLines(UtilityBeam.Ridge a, List<SegmentModel.Segment> lines)
        {
            if (lines == null || lines.Count == 0)
                return null;

            UtilityBeam.Ridge LS = a;
            Segment kuaLine = new Segment(LS.Start, LS.End, true);
            Bound2d bound = GeometryHelpers.Inflate(new Bound2d(kuaLine.GetStart(), kuaLine.GetEnd()), LS.Width);


            // Keep lines whose bounds meet the beam box inflated by its width and whose absolute
            // direction dot with the beam is below 0.77.
            var items2 = lines.Where(F =>
            F.GetBounds().Intersect(bound) &&
            Math.Abs(F.Direction * kuaLine.Direction) < 0.77).ToList();


            var tool2 = new RidgeLinePlanner(LS, items2);

            tool2.BuildPending();

            return tool2;

        }

        internal static RidgeLinePlanner CreateFromLayers(UtilityBeam.Ridge a, List<string> garvoriaLayers, Editor b)
        {
            var LS = a;
            if (garvoriaLayers == null || garvoriaLayers.Count == 0)
                return null;

            var kuaLine = new Segment(LS.Start, LS.End, true);
            var r = GeometryHelpers.Inflate(new Bound2d(kuaLine.GetStart(), kuaLine.GetEnd()), LS.Width);

            List<Entity> ents2 = b.FindEntityAll(r.Start.To3d(), r.End.To3d(), false, F => garvoriaLayers.Contains(F.Layer));

            if (ents2 != null && ents2.Count > 0)
            {
                // The entity search already used the inflated beam box, so only the direction test
                // is applied here.
                var items2 = BeamExtractor.BuildBeamSegments(garvoriaLayers, ents2, null).Where(F =>
                Math.Abs(F.Direction * kuaLine.Direction) < 0.77).ToList();

                var tool2 = new RidgeLinePlanner(LS, items2);

                tool2.BuildPending();

                return tool2;
            }

            // Null when no entity on the given layers lies in the window.
            return null;

        }

        private bool IsBeyondEnd(ProjectedLine a)
        {
            return a.Distance >= LS.Length;
        }
    }
}
