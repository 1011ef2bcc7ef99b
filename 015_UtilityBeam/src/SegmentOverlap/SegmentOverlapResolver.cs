/*
 * Fuses collinear, overlapping 2D segments into one stored set, then walks neighbouring sample
 * points and checks the stored segments that run alongside the chord between each pair. AddSegment
 * feeds MergeSegment, which maintains Segments. ComputeOffsets reads Segments and Points together,
 * so segments should be added and Points assigned first; the constructor creates only Segments.
 * For each pair, AlignPair groups nearly parallel overlaps and picks a dominant direction. When a
 * long enough segment lies on each side of the chord midpoint, it records their gap in Offsets and
 * moves both points halfway between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using BeamSettings;

namespace SegmentOverlap
{
    class SegmentOverlapResolver
    {
        /// <summary>
        /// Ordered sample points; each neighbouring pair forms a chord, and AlignPair may overwrite
        /// both entries of a pair.
        /// </summary>
        protected List<SegmentOverlapResolver.SamplePoint> Points;
        /// <summary>
        /// Merged segments; a new segment that overlaps a stored one on the same line is fused with
        /// it instead of appended.
        /// </summary>
        protected List<SegmentOverlapResolver.Segment> Segments;
        /// <summary>
        /// One entry per neighbouring pair, indexed by the pair's first point; stays 0 unless
        /// AlignPair finds a gap.
        /// </summary>
        protected List<int> Offsets;

        virtual internal void AddSegment(Point2d start, Point2d end)
        { 
            MergeSegment(new Segment(start, end)); 
        }


        /// <summary>
        /// Example: stored (0,0)-(10,0) and new (5,0)-(20,0) give projections 5 and 20; 5 &lt; 10,
        /// so they fuse into 0..20. A new segment starting exactly at 10 gives 10 &lt; 10, false,
        /// and is appended separately.
        /// </summary>
        private void MergeSegment(Segment segment)
        {
            for (int i = 0; i < this.Segments.Count; i++)
            {
                Vector2d direction = this.Segments[i].Direction;
                int startSide = GeometryHelpers.AngleSign(direction, segment.Start - this.Segments[i].Start);
                direction = this.Segments[i].Direction;
                int endSide = GeometryHelpers.AngleSign(direction, segment.End - this.Segments[i].Start);
                // Both endpoints must lie on the stored segment's line (side value 0) before their
                // ranges are compared.
                if (startSide == 0 && startSide == endSide)
                {
                    double startProjection = this.Segments[i].Direction * (segment.Start - this.Segments[i].Start);
                    double endProjection = this.Segments[i].Direction * (segment.End - this.Segments[i].Start);
                    if (startProjection > endProjection)
                    {
                        Overt.Swap(ref startProjection, ref endProjection);
                    }
                    double length = this.Segments[i].Length();
                    // The comparison is strict, so ranges that only touch are not fused.
                    if (Math.Max(0, startProjection) < Math.Min(length, endProjection))
                    {
                        startProjection = Math.Min(0, startProjection);
                        endProjection = Math.Max(length, endProjection);
                        segment.Start = this.Segments[i].Start + this.Segments[i].Direction * startProjection;
                        segment.End = this.Segments[i].Start + this.Segments[i].Direction * endProjection;
                        // The fused segment takes the stored direction, so it keeps that
                        // orientation even if the new segment ran the opposite way.
                        segment.Direction = this.Segments[i].Direction;

                        // Removing shifts the list, so the loop cannot continue; recursing lets
                        // the grown segment absorb further stored segments it now reaches.
                        Segments.RemoveAt(i);
                        MergeSegment(segment);
                        return;
                    }
                }
            }
            this.Segments.Add(segment);
        }

        virtual internal void ComputeOffsets()
        {

            // Offsets gets Count-1 zeros; with zero or one point it is empty and no pair is
            // processed.
            this.Offsets = new List<int>();
            for (int i = 0; i < this.Points.Count - 1; i++)
            {
                this.Offsets.Add(0);
            }
            // Pairs run left to right, and AlignPair rewrites Points, so pair (i, i+1) starts from
            // point i as moved by the previous pair.
            for (int i = 1; i < this.Points.Count; i++)
            {
                this.AlignPair(i - 1, i);
            }
        }

        private void AlignPair(int firstIndex, int secondIndex)
        {
            SegmentOverlapResolver.SamplePoint first = this.Points[firstIndex];
            SegmentOverlapResolver.SamplePoint second = this.Points[secondIndex];
            
            var chord = new SegmentOverlapResolver.Segment(first.Position, second.Position);

            List<SegmentOverlapResolver.OverlapSegment> overlaps = new List<SegmentOverlapResolver.OverlapSegment>();
            List<SegmentOverlapResolver.OverlapSegment> groups = new List<SegmentOverlapResolver.OverlapSegment>();
            for (int i = 0; i < this.Segments.Count; i++)
            {
                // Yields the part of the stored segment lying within the chord's span along the
                // stored direction, or null if not near-parallel or not overlapping.
                SegmentOverlapResolver.OverlapSegment overlap = this.Segments[i].ClipOverlap(chord);
                if (overlap != null)
                {
                    bool isNewGroup = true;
                    for (int j = 0; j < groups.Count; j++)
                    {
                        // An overlap joins the first group whose direction product exceeds 0.98 in
                        // magnitude, in either sense.
                        if (Math.Abs(overlap.Segment.Direction * groups[j].Segment.Direction) > 0.98)
                        {
                            // A vote is added only when the overlap starts more than 10 units off
                            // the group founder's line, so votes count parallel segments at a
                            // distinct offset; the founder itself starts at 0.
                            if (Math.Abs(groups[j].Segment.Direction.Rotate90() * (overlap.Segment.Start - groups[j].Segment.Start)) > 10.0)
                            {
                                groups[j].Votes++;
                            }
                            isNewGroup = false;
                            break;
                        }
                    }
                    if (isNewGroup)
                    {
                        groups.Add(overlap);
                    }
                    overlaps.Add(overlap);
                }
      
            }
          
            // A pair needs at least two overlaps to bracket the chord.
            if (overlaps.Count < 2)
            {
                return;
            }
            
            SegmentOverlapResolver.OverlapSegment pivot = groups[0];
            for (int i = 1; i < groups.Count; i++)
            {
                if (groups[i].Votes > pivot.Votes)
                {
                    pivot = groups[i];
                }
            }
            // No group has an offset partner, so this pair's offset stays 0.
            if (pivot.Votes == 0)
            {
                return;
            }
            // Keeps only overlaps parallel to the pivot, the pivot included.
            overlaps.RemoveAll(item => Math.Abs(item.Segment.Direction * pivot.Segment.Direction) <= 0.98);
            Point2d midpoint = first.Position + (second.Position - first.Position) * 0.5;
            Vector2d normal = pivot.Segment.Direction.Rotate90();
            for (int i = 0; i < overlaps.Count; i++)
            {
                // Position is each overlap's signed distance from the chord midpoint, measured
                // along the pivot normal.
                overlaps[i].Position = normal * (overlaps[i].Segment.Start - midpoint);
            }
            overlaps.Sort((x, y) => x.Position.CompareTo(y.Position));
            // After sorting, overlaps whose positions differ by less than 10 are treated as the
            // same line.
            List<SegmentOverlapResolver.OverlapSegment> distinct = Overt.Distinct(overlaps, (x, y) => Math.Abs(x.Position - y.Position) < 10.0);
            if (distinct.Count < 2)
            {
                return;
            }
            // upper is the nearest line on the positive side and lower the nearest on the negative
            // side; a line exactly at 0 counts as neither.
            SegmentOverlapResolver.OverlapSegment upper = distinct.FirstOrDefault(item => item.Position > 0.0);
            if (upper == null)
            {
                return;
            }
            SegmentOverlapResolver.OverlapSegment lower = distinct.LastOrDefault(item => item.Position < 0.0);
            if (lower == null)
            {
                return;
            }
            // Both bracketing segments must be at least 51 long.
            if (upper.Segment.Length() < 51.0 || lower.Segment.Length() < 51.0)
            {
                return;
            }


            // Example: upper at 30 and lower at -20 give an offset of 50 and halfOffset 25. The
            // points land on lower's line shifted 25 along the normal, which is position 5, midway
            // between the lines. The int cast truncates, so 50.7 becomes 50.
            this.Offsets[firstIndex] = (int)(upper.Position - lower.Position);
            double halfOffset = (upper.Position - lower.Position) / 2.0;
            // The point is placed at the foot of first.Position along lower's direction, measured
            // from lower.Segment.Start.
            Point2d startPoint = lower.Segment.Start + lower.Segment.Direction * (lower.Segment.Direction * (first.Position - lower.Segment.Start));
            startPoint += normal * halfOffset;
            Point2d endPoint = lower.Segment.Start + lower.Segment.Direction * (lower.Segment.Direction * (second.Position - lower.Segment.Start));
            endPoint += normal * halfOffset;

            // SamplePoint is a struct, so the moved point is written back as a new value, keeping
            // the group and setting the weight to 1.
            Points[firstIndex] = new SamplePoint(startPoint, first.Group, 1);
            Points[secondIndex] = new SamplePoint(endPoint, second.Group, 1);

        }




        /// <summary>
        /// Result of ClipOverlap; AlignPair fills Position and Votes.
        /// </summary>
        internal class OverlapSegment
        {
            internal SegmentOverlapResolver.Segment Segment;
            internal double Position;
            internal int Votes;
            internal OverlapSegment(SegmentOverlapResolver.Segment segment)
            {
                Segment = segment;
            }
        }

        internal struct SamplePoint
        {
            internal Grand.Point2d Position;
            internal int Group;
            internal int Weight;

            internal SamplePoint(Point2d position, int group, int weight)
            {
                this.Position = position;
                this.Group = group;
                this.Weight = weight;
            }

            /// <summary>
            /// Compares each axis separately with a strict bound, a square box rather than a
            /// circle.
            /// </summary>
            internal bool IsNearPoint(Point2d point, double tolerance)
            {
                return Math.Abs(this.Position.X - point.X) < tolerance && Math.Abs(this.Position.Y - point.Y) < tolerance;
            }

            internal bool IsNearSamplePoint(SegmentOverlapResolver.SamplePoint other, double tolerance)
            {
                return Math.Abs(this.Position.X - other.Position.X) < tolerance && Math.Abs(this.Position.Y - other.Position.Y) < tolerance;
            }

            /// <summary>
            /// Insertion sort on each item's projection from origin onto direction; it stops on
            /// &gt;=, so items with equal projections keep their input order.
            /// </summary>
            internal static void SortByProjection<T>(IList<T> ps, Func<T, SegmentOverlapResolver.SamplePoint> getpt, Point2d origin, Vector2d direction)
            {
                for (int i = 0; i < ps.Count; i++)
                {
                    T current = ps[i];
                    int index = i - 1;
                    while (index >= 0)
                    {
                        double previousProjection = direction * (getpt(ps[index]).Position - origin);
                        double currentProjection = direction * (getpt(current).Position - origin);
                        if (currentProjection >= previousProjection)
                        {
                            break;
                        }
                        ps[index + 1] = ps[index];
                        index--;
                    }
                    ps[index + 1] = current;
                }
            }

            /// <summary>
            /// Works on a copy and keeps first occurrences. An item is dropped when it is near any
            /// earlier kept item, and i-- re-examines the item that slides into its slot.
            /// </summary>
            internal static T[] RemoveNearDuplicates<T>(IList<T> pts, Func<T, SegmentOverlapResolver.SamplePoint> getpt, double epsilon)
            {
                List<T> result = new List<T>(pts);
                for (int i = 1; i < result.Count; i++)
                {
                    for (int j = i - 1; j >= 0; j--)
                    {
                        if (getpt(result[i]).IsNearSamplePoint(getpt(result[j]), epsilon))
                        {
                            result.RemoveAt(i--);
                            break;
                        }
                    }
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// A value type: changes to a Segment parameter, as in ClipOverlap and MergeSegment, affect
        /// only the local copy.
        /// </summary>
        internal struct Segment
        {
            internal Grand.Point2d Start;
            internal Grand.Point2d End;
            internal Vector2d Direction;

            internal Vector2d PerpendicularDirection()
            {
                return this.Direction.Rotate90();
            }

            internal Segment(Grand.Point2d start, Grand.Point2d end)
            {
                this.Start = start;
                End = end;
                this.Direction = (end - start).Normal();
            }

            /// <summary>
            /// Both endpoints are shifted sideways by offset along the rotated direction.
            /// </summary>
            internal Segment(Grand.Point2d start, Grand.Point2d end, double offset)
            {
                this.Direction = (end - start).Normal();
                Vector2d shift = this.Direction.Rotate90() * offset;
                this.Start = start + shift;
                End = end + shift;
            }

            /// <summary>
            /// Returns null when this segment's endpoints share a side of the other's line, both
            /// within 1E-08 included, and then checks the reverse. Example: distances 2 and -6 give
            /// ratio 2/8 = 0.25 along the other segment.
            /// </summary>
            internal Grand.Point2d? IntersectWith(SegmentOverlapResolver.Segment other)
            {
                double startDistance = other.Direction.Rotate90() * (this.Start - other.Start);
                double endDistance = other.Direction.Rotate90() * (End - other.Start);
                int startSide = Overt.ThreeState(startDistance, 1E-08);
                int endSide = Overt.ThreeState(endDistance, 1E-08);
                if (startSide == endSide)
                {
                    return null;
                }
                double otherStartDistance = Direction.Rotate90() * (other.Start - this.Start);
                double otherEndDistance = Direction.Rotate90() * (other.End - this.Start);
                startSide = Overt.ThreeState(otherStartDistance, 1E-08);
                endSide = Overt.ThreeState(otherEndDistance, 1E-08);
                if (startSide == endSide)
                {
                    return null;
                }
                double ratio = otherStartDistance / (otherStartDistance - otherEndDistance);
                return new Grand.Point2d?(other.Start + (other.End - other.Start) * ratio);
            }

            /// <summary>
            /// Signed length measured along Direction; ClipOverlap and MergeSegment use it as the
            /// upper bound of the projected range.
            /// </summary>
            internal double Length()
            {
                return Direction * (End - this.Start);
            }

            internal SegmentOverlapResolver.OverlapSegment ClipOverlap(SegmentOverlapResolver.Segment other)
            {
                // This 0.96 bound is looser than the 0.98 that AlignPair uses for grouping.
                if (Math.Abs(Direction * other.Direction) <= 0.96)
                {
                    return null;
                }
                
                double startProjection = Direction * (other.Start - this.Start);
                double endProjection = Direction * (other.End - this.Start);
                if (startProjection > endProjection)
                {
                    Overt.Swap(ref startProjection, ref endProjection);
                }
                double length = this.Length();
                double clippedStart = Math.Max(0.0, startProjection);
                double clippedEnd = Math.Min(length, endProjection);
                // Example: this spans 0..100 and other projects to 120..80, sorted to 80..120 and
                // clipped to 80..100.
                if (clippedStart >= clippedEnd)
                {
                    return null;
                }
                other.Start = this.Start + Direction * clippedStart;
                other.End = this.Start + Direction * clippedEnd;
                other.Direction = Direction;
                return new SegmentOverlapResolver.OverlapSegment(other);
            }
        }

        /// <summary>
        /// Points and Offsets are left unset here.
        /// </summary>
        public SegmentOverlapResolver()
        {
            Segments = new List<SegmentOverlapResolver.Segment>();
        }
    }
}
