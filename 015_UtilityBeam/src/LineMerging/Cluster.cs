/*
 * Pairs parallel line segments into beams, groups overlapping beams into clusters, and then clips,
 * labels and joins the beams in each cluster. InsertLine fills Segments from raw Lines.
 * GroupIntoClusters partitions a beam list into Cluster objects. AssignNames is the later pass
 * over one cluster. It clips beams against columns and circles, attaches text labels, and calls
 * JoinSegments before re-sorting. Lines, Segments and the spacing fields are shared mutable state,
 * and many steps edit segments and beams in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
namespace LineMerging
{
    internal class Cluster
    {
        internal SegmentModel.Segment this[int index] => Lines[index];
        /// <summary>
        /// Raw segments still waiting for a parallel partner; the indexer reads from this list.
        /// </summary>
        internal List<SegmentModel.Segment> Lines;
        /// <summary>
        /// Beams built from paired lines or passed in directly; sorted in place by SortSegments.
        /// </summary>
        internal List<BeamTracing.Beam> Segments;
        internal Cluster()
        {
            Lines = new List<SegmentModel.Segment>();
            Segments = new List<BeamTracing.Beam>();
        }
        /// <summary>
        /// With the parameterless constructor both spacings stay 0. Then InsertLine pairs nothing
        /// at a nonzero offset and AssignNames skips leader matching.
        /// </summary>
        int maxSpacing;
        int minSpacing;
        int extraLimit;
        internal Cluster(int maxSpacing, int minSpacing, int extraLimit)
        {
            this.Lines = new List<SegmentModel.Segment>();
            this.Segments = new List<BeamTracing.Beam>();
            this.maxSpacing = maxSpacing;
            this.minSpacing = minSpacing;
            this.extraLimit = extraLimit;
        }
        internal void ResetLists()
        {
            Lines = new List<SegmentModel.Segment>();
            Segments = new List<BeamTracing.Beam>();
        }
        internal void SortSegments()
        {
            // Orders by label rank, code and digits, with wider beams first among equal labels;
            // ToList builds a new list rather than reordering the old one.
            Segments = Segments.OrderBy(F => F.GetLabelRank()).ThenBy(F => F.ParseLabelCode()).ThenBy(F => F.ParseLabelDigits()).ThenByDescending(F => F.Width).ToList();
        }
        /// <summary>
        /// Pairs line with the first parallel line from startIndex on whose perpendicular offset
        /// lies in [minSpacing, maxSpacing] and whose projected overlap exceeds 10. If none
        /// qualifies, line is appended unchanged.
        /// </summary>
        internal void InsertLine(SegmentModel.Segment line, int startIndex = 0)
        {
            List<SegmentModel.Segment> kept = new List<SegmentModel.Segment>();
            bool keepLine = true;
            for (int index = startIndex; index < Lines.Count; index++)
            {
                if (!Lines[index].IsParallelTo(line))
                    continue;
                var other = Lines[index];
                // Signed distance of line's start from other's axis; its sign is kept for the beam
                // argument below.
                double offset = other.Perpendicular * (line.GetStart() - other.GetStart());
                if (Math.Abs(offset) < minSpacing || Math.Abs(offset) > maxSpacing)
                    continue;
                // Flips line to run the same way as other, so that from is below to in the
                // projections that follow.
                if (line.Direction * other.Direction < 0)
                    line.Reverse();
                double length = other.Length2;
                // from and to are line's endpoints measured along other's direction; clamping them
                // to [0, Length2] gives the shared interval.
                double from = other.Direction * (line.GetStart() - other.GetStart());
                double to = other.Direction * (line.GetEnd() - other.GetStart());
                double lower = Math.Max(0, from);
                double upper = Math.Min(length, to);
                if (lower < upper - 10)
                {
                    var m1 = other.GetStart() + other.Direction * lower;
                    var m2 = other.GetStart() + other.Direction * upper;

                    // Re-projects the shared interval onto line so the two beam edges match point
                    // for point.
                    lower = line.Direction * (m1 - line.GetStart());
                    upper = line.Direction * (m2 - line.GetStart());

                    var l1 = line.GetStart() + line.Direction * lower;
                    var l2 = line.GetStart() + line.Direction * upper;

                    // Example: other from (0,0) to (1000,0) with Length2 1000, line from (200,300)
                    // to (800,300) and offset 300 give a beam from (200,150) to (800,150) with
                    // third argument 150.
                    Segments.Add(new BeamTracing.Beam(m1.Mid(l1), m2.Mid(l2), offset * 0.5));
                    // In that example other keeps (0,0)-(200,0) and (800,0)-(1000,0). These go to
                    // kept, so this call does not re-pair them.
                    var otherRest = TrimRemainder(other, m1, m2);
                    // After the decrement, index+1 below points at the line that followed other,
                    // so the recursion resumes there.
                    Lines.RemoveAt(index--);
                    if (otherRest != null)
                        kept.AddRange(otherRest);
                    // Leftover parts of line are inserted recursively, so each part can still find
                    // its own partner.
                    var lineRest = TrimRemainder(line, l1, l2);
                    if (lineRest != null)
                    {
                        foreach (var piece in lineRest)
                            InsertLine(piece, index + 1);
                    }
                    keepLine = false;
                    break;
                }
            }
            if (keepLine) kept.Add(line);
            Lines.AddRange(kept);

        }
        /// <summary>
        /// Splits off the parts of segment outside [start, end], keeping only parts longer than 50.
        /// Null means nothing remains.
        /// </summary>
        SegmentModel.Segment[] TrimRemainder(SegmentModel.Segment segment, Point2d start, Point2d end)
        {
            List<SegmentModel.Segment> pieces = new List<SegmentModel.Segment>();
            double head = segment.Direction * (start - segment.GetStart());
            double tail = segment.Direction * (end - segment.GetStart());
            double length = segment.Length2;
            var segmentEnd = segment.GetEnd();
            if (head > 50)
            {
                // Shortens segment itself to the head part; segmentEnd was saved above so the tail
                // part can still reach the original end.
                segment.SetEnd(segment.GetStart() + segment.Direction * head);
                pieces.Add(new SegmentModel.Segment(segment.GetStart(), segment.GetEnd(), true));
            }
            if (tail < length - 50)
            {
                pieces.Add(new SegmentModel.Segment(segment.GetStart() + segment.Direction * tail, segmentEnd, true));
                // Leaves segment set to the tail part's start, so callers see segment mutated.
                segment.SetStart(pieces.Last().GetStart());
            }
            return pieces.Count == 0 ? null : pieces.ToArray();
        }
        /// <summary>
        /// Assigns each nonzero beam in sorted order to the first cluster with an overlapping
        /// member, or else to a new cluster. Clusters are never merged afterwards.
        /// </summary>
        internal static List<Cluster> GroupIntoClusters(List<BeamTracing.Beam> Data)
        {
            // A scratch cluster used only to sort; Data itself keeps its order because
            // SortSegments replaces the list.
            Cluster cirzhu = new Cluster() { Segments = Data };
            cirzhu.SortSegments();
            List<Cluster> clusters = new List<Cluster>();
            foreach (var beam in cirzhu.Segments)
            {
                if (beam.Length2 == 0)
                    continue;
                bool added = false;
                foreach (var cluster in clusters)
                {
                    added = cluster.TryAddSegment(beam);
                    if (added)
                        break;
                }
                if (!added)
                    clusters.Add(new Cluster() { Segments = new List<BeamTracing.Beam>() { beam } });
            }
            return clusters;
        }
        /// <summary>
        /// LNames is consumed: each label matched through its leader is removed from the caller's
        /// list, even if no beam takes it.
        /// </summary>
        internal void AssignNames(List<SegmentModel.Segment> ZhuLine, List<ArcGeometry.ArcSegment> CirZhu, List<TextSnapping.TextSegment> LNames, List<SegmentModel.Segment> GarvoriaLine)
        {
            foreach (var beam in Segments)
            {
                var box = BeamSettings.GeometryHelpers.Inflate(beam.GetBounds(), 500);
                // Only ZhuLine segments within 500 of the beam and crossing at an angle (absolute
                // direction dot below 0.8) are tried; clipping stops at the first success.
                var columnLines = ZhuLine.Where(F => BeamSettings.GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5) && Math.Abs(F.Direction * beam.Direction) < 0.8).ToList();
                foreach (var columnLine in columnLines)
                    if (beam.ClipAgainstWall(columnLine))
                        break;
                var circles = CirZhu.Where(F => F.IsFullCircle() && BeamSettings.GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5)).ToList();
                foreach (var circle in circles)
                    if (beam.ClipAgainstCircle(circle))
                        break;
            }
            // Beams whose Length2 has fallen below 100 after clipping are discarded before
            // labelling.
            Segments.RemoveAll(F => F.Length2 < 100);
            Segments.ForEach(F => F.AttachLabel(LNames));
            if (LNames.Count > 0 && maxSpacing > 0)//标注
            {
                for (int n = 0; n < LNames.Count; n++)
                {
                    var pNames = LNames[n];
                    // Uses the leader's end nearest the beam, chosen by LeaderAtStart, and
                    // searches within maxSpacing of that point.
                    SegmentModel.Segment line = pNames.LeaderAtStart ? pNames.LeaderSegments[0] : pNames.LeaderSegments.Last();
                    var box = BeamSettings.GeometryHelpers.Inflate(new Bound2d(pNames.LeaderAtStart ? line.GetStart() : line.GetEnd()), maxSpacing);
                    List<BeamTracing.Beam> candidates = Segments.Where(F => F.Anchor == null && BeamSettings.GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5)).ToList();
                    if (candidates.Count == 0)
                        continue;
                    // Keeps beams nearly perpendicular to the leader (absolute dot below 0.04);
                    // with several left, the nearest end along the beam wins.
                    candidates = candidates.Where(F => Math.Abs(F.Direction * line.Direction) < 0.04).ToList();
                    if (candidates.Count != 1)
                        candidates = candidates.OrderBy(F =>
                        {
                            double u1 = Math.Abs((line.GetStart() - F.GetStart()) * F.Direction);
                            double u2 = Math.Abs((line.GetStart() - F.GetEnd()) * F.Direction);
                            return u1 > u2 ? u2 : u1;
                        }).ToList();
                    if (candidates.Count > 0)
                        candidates[0].Anchor = LNames[n];
                    // Runs for an empty filtered list too, so the label is dropped with no anchor.
                    LNames.RemoveAt(n--);
                }
            }
            JoinSegments(GarvoriaLine);
            SortSegments();
        }
        /// <summary>
        /// Merges a beam with the next collinear beam of similar width (difference below 1.5)
        /// across a gap, unless a Garvoria line crosses the beam axis there.
        /// </summary>
        void JoinSegments(List<SegmentModel.Segment> GarvoriaLine)
        {
            SortSegments();
            foreach (var beam in Segments)
            {
                // Fully blocked beams, label ranks above 4 and beams already emptied by a merge
                // are not chain seeds.
                if (beam.IsFullyBlocked() || beam.GetLabelRank() > 4 || beam.Length2 == 0)
                    continue;
                List<BeamTracing.Beam> chain = Segments.Where(F => F.Length2 > 0 && F.Anchor == null && F.IsCollinearWith(beam) && Math.Abs(F.Width - beam.Width) < 1.5).ToList();
                chain.Add(beam);
                // Orders the chain along the seed's direction by each beam's midpoint.
                chain = chain.OrderBy(F => (F.GetMiddle() - beam.GetStart()) * beam.Direction).ToList();
                // Merges only when this piece has a touched end and no blocked one, and the next
                // piece has a blocked end but no touched one.
                for (int n = 0; n < chain.Count - 1; n++)
                    if (chain[n].HasAnyEndTouched() && !chain[n].HasAnyEndBlocked() && !chain[n + 1].HasAnyEndTouched() && chain[n + 1].HasAnyEndBlocked())
                    {
                        // Searches the gap between the two pieces, widened by width plus 50.
                        var box = BeamSettings.GeometryHelpers.Inflate(new Bound2d(chain[n].GetEnd(), chain[n + 1].GetStart()), chain[n].Width + 50);
                        var crossLines = GarvoriaLine.Where(F => BeamSettings.GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5) && Math.Abs(F.Direction * beam.Direction) < 0.77).ToList();
                        bool blocked = false;
                        foreach (var crossLine in crossLines)
                        {
                            int startSide = BeamSettings.GeometryHelpers.SignWithTolerance((crossLine.GetStart() - beam.GetStart()) * beam.Perpendicular, 1), endSide = BeamSettings.GeometryHelpers.SignWithTolerance((crossLine.GetEnd() - beam.GetStart()) * beam.Perpendicular, 1);
                            // Signs +1 and −1 mean the line's ends lie on opposite sides of the
                            // axis beyond tolerance 1, so it cuts the gap.
                            if (startSide + endSide == 0 && endSide != 0)
                            {
                                blocked = true;
                                break;
                            }
                        }
                        if (blocked)
                            continue;
                        chain[n].MergeWith(chain[n + 1]);
                    }
            }
            // Removes beams left with zero Length2 once all merges are done.
            Segments.RemoveAll(F => F.Length2 == 0);
        }
        /// <summary>
        /// Adds beam when it overlaps any current member; membership is tested only against
        /// existing members.
        /// </summary>
        internal bool TryAddSegment(BeamTracing.Beam beam)
        {
            for (int index = 0; index < Segments.Count; index++)
            {
                var member = Segments[index];
                if (member.OverlapsBeam(beam))
                {
                    Segments.Add(beam);
                    return true;
                }
            }
            return false;
        }
        internal void SortByStart()//排序区域
        {
            if (Segments.Count < 2) return;
            var first = Segments[0];
            var bpoint = first.GetMiddle();
            // Orders beams by their start projected onto the first beam's direction, relative to
            // its midpoint, which was captured before sorting.
            Segments.Sort((x, y) => ((x.GetStart() - bpoint) * first.Direction).CompareTo((y.GetStart() - bpoint) * first.Direction));
        }
        internal Bound2d GetBounds(double margin = 0)
        {
            Bound2d bounds = Bound2d.Infinity;
            Segments.ForEach(F => bounds.Merge(F.GetBounds()));
            // Inflates only a non-empty result by a nonzero margin; otherwise the merged bounds
            // are returned as they are.
            if (margin != 0 && !bounds.IsEmpty)
                bounds = BeamSettings.GeometryHelpers.Inflate(bounds, margin);
            return bounds;
        }
    }
}
