/*
 * Models one wall segment as a start and end point with a unit direction and a length along it,
 * plus a wider limit span and a tolerance. Points are attached by storing their position as a
 * fraction of the length in Distance, so that after ShiftEnds or UpdateAttachments each attached
 * point is placed again from that fraction. Split cuts the segment in place and returns the
 * remainder as a new segment. The static helpers take a list of segments: one finds sorted
 * crossings along a point span, the other gives a unit direction from a point toward the nearest
 * segments.
 */
using System;
using System.Collections.Generic;
using Grand;
using System.Linq;

namespace WallSnapping 
{
    class WallSegment
    {       
        internal Pointf Start;
        internal Pointf End;
        internal Pointf StartLimit;
        internal Pointf EndLimit;
        internal int Tolerance = 0;
        internal Vectorf Direction;
        internal double Length;
        internal List<Markers.AnnotatedPoint> Attachments;

        private Boundf Bounds => new Boundf(Start, End);

        private WallSegment()
        {
        }
      
        /// <summary>
        /// Length is the dot product of the end-minus-start vector with its own normal, which is
        /// that vector's magnitude.
        /// </summary>
        internal WallSegment(Pointf start, Pointf end, Pointf startLimit, Pointf endLimit, int tolerance) 
        {
            Tolerance = tolerance;
            Start = start;
            End = end;
            StartLimit = startLimit;
            EndLimit = endLimit;
            Attachments = new List<Markers.AnnotatedPoint>();
            Vectorf v = end - start;
            Direction = v.Normal();
            Length = v * Direction;
        }

        /// <summary>
        /// Attachments is not copied and stays null on the clone; ShiftEnds and UpdateAttachments
        /// return early on null.
        /// </summary>
        internal WallSegment Clone()
        {
            WallSegment copy = new WallSegment();
            copy.Start = Start;
            copy.End = End;
            copy.StartLimit = StartLimit;
            copy.EndLimit = EndLimit;
            copy.Tolerance = Tolerance;
            copy.Direction = Direction;
            copy.Length = Length;
            return copy;
        }

        /// <summary>
        /// This segment keeps its start and ends at point; the returned segment runs from point to
        /// the old end. For example, splitting (0,0)-(10,0) at (4,0) leaves this with length 4 and
        /// returns a segment of length 6. Existing attachments stay on this segment, and the new
        /// one starts with an empty list.
        /// </summary>
        internal WallSegment Split(Pointf point, Pointf limit)
        {
            Pointf oldEnd = this.End;
            this.End = point;
            this.Length = this.Direction * (this.End - this.Start);
            var oldEndLimit = this.EndLimit;
            this.EndLimit = limit;
            return new WallSegment(point, oldEnd, limit, oldEndLimit, this.Tolerance);
        }

        /// <summary>
        /// Both points must lie within Tolerance+4 of the limit box and within Tolerance+5
        /// perpendicular to the line through StartLimit.
        /// </summary>
        internal bool CanConnect(Markers.AnnotatedPoint first, Markers.AnnotatedPoint second)
        {
            var limits = new Boundf(this.StartLimit, this.EndLimit);
            if (!GeometryUtils.GeometryHelpers.IsPointNearBounds(limits, first.ToPointf(), this.Tolerance + 4) || !GeometryUtils.GeometryHelpers.IsPointNearBounds(limits, second.ToPointf(), this.Tolerance + 4)) return false;
            if (Math.Abs(this.Direction.R90 * (first.ToPointf() - this.StartLimit)) > this.Tolerance + 5) return false;
            if (Math.Abs(this.Direction.R90 * (second.ToPointf() - this.StartLimit)) > this.Tolerance + 5) return false;
            return true;
        }

        /// <summary>
        /// A Distance of -1 marks an unattached point, so a point already attached elsewhere is
        /// refused.
        /// </summary>
        internal bool TryAttach(Markers.AnnotatedPoint point, int tolerance)
        {
            if (point.Distance != -1) return false;
            if (!GeometryUtils.GeometryHelpers.IsPointNearBounds(this.Bounds, point.ToPointf(), tolerance + 2)) return false;
            Vectorf offset = point.ToPointf() - this.Start;
            // The dot product with the perpendicular gives the sideways offset from the segment
            // line.
            if (Math.Abs(this.Direction.R90 * offset) > 3 + tolerance) return false;
            var along = offset * this.Direction;
            // Ends are tested before the general case. With Length 10 and tolerance 0, along 2
            // gives 0, along 8 gives 1 (|8-10| < 3), and along 5 gives 0.5.
            if (Math.Abs(along) < 3 - tolerance) point.Distance = 0;
            else if (Math.Abs(along - this.Length) < 3 + tolerance) point.Distance = 1;
            else if (along > -tolerance && along < this.Length + tolerance) point.Distance = along / this.Length;
            if (point.Distance != -1)
            {
                this.Attachments.Add(point);
                return true;
            }
            return false;
        }
       
        /// <summary>
        /// Decides separately for each end, by comparing its limit point's X (IsX) or Y coordinate
        /// with SX, or with EX when IsF, whether to move that end by MoveVec.
        /// </summary>
        internal void ShiftEnds(int SX, int EX, int E, Vectorf MoveVec, bool IsF, bool IsX)
        {
            if (Attachments == null || Attachments.Count == 0) return;
            var isChange = false;
            Func<Pointf, Pointf, Pointf> adjust = (pt, pt1) =>
            {
                if (!IsF)
                {
                    // For example, with SX 100 and IsX, an end whose limit X is 102 moves, but one
                    // at 101 does not, because the difference must exceed 1.
                    if ((pt1.X - SX) > 1 && IsX || (pt1.Y - SX) > 1 && !IsX)
                    {
                        isChange = true;
                        pt = pt + MoveVec;
                    }
                }
                else
                {
                    if ((EX - pt1.X) > 1 && IsX || (EX - pt1.Y) > 1 && !IsX)
                    {
                        isChange = true;
                        pt = pt + MoveVec;
                    }
                }
                return pt;
            };
            Start = adjust(Start, StartLimit);
            End = adjust(End, EndLimit);
            // Attached points are repositioned only when at least one end moved.
            if (!isChange) return;
            Length = (End - Start) * Direction;
            foreach (Markers.AnnotatedPoint pt in Attachments)
            {
                // Each attached point is placed at Start plus Direction times its stored fraction
                // of the new length.
                pt.SetFromPointf(Start + (Direction * (float)(Length * pt.Distance)));
            }
        }

        internal void UpdateAttachments()
        {
            if (Attachments == null || Attachments.Count == 0) return;
            // Length is recomputed from the current ends before attachments are placed from their
            // fractions.
            Length = (End - Start) * Direction;
            foreach (Markers.AnnotatedPoint pt in Attachments)
            {
                pt.SetFromPointf(Start + (Direction * (float)(Length * pt.Distance)));
            }
        }

        internal static List<Tuple<Pointf, double>> FindIntersections(IList<WallSegment> lines, Point2d A,Point2d B) 
        {
            List<Tuple<Pointf, double>> result = new List<Tuple<Pointf, double>>();
            Pointf from = GeometryUtils.GeometryHelpers.ToPointf(A);
            Pointf to = GeometryUtils.GeometryHelpers.ToPointf(B);
            // maxOffset is the X extent of A to B minus 1. With A.X 0 and B.X 100 it is 99, so a
            // crossing at X 50 is kept with distance 50.
            var maxOffset = (B - A) * Vector2d.XAxis - 1;
            foreach (WallSegment line in lines)
            {
                var crossing = GeometryUtils.GeometryHelpers.FindCrossingPoint(line.Start, line.Direction.R90, from, to);
                if (crossing.HasValue) 
                {
                    // Crossings within 2 units in X of either endpoint are skipped.
                    if (Math.Abs(crossing.Value.X - A.X) < 2) 
                    {
                        continue;
                    }
                    if (Math.Abs(crossing.Value.X - B.X) < 2) 
                    {
                        continue;
                    }
                    // Keeps only crossings that project within the segment's own 0..Length range.
                    var distance = line.Direction * (crossing.Value - line.Start);
                    if (distance < 0 || distance > line.Length) 
                    {
                        continue;
                    }
                    distance = Vectorf.XAxis * (crossing.Value - from);
                    if (distance < 1 || distance > maxOffset) 
                    {
                        continue;
                    }
                    result.Add(new Tuple<Pointf, double>(crossing.Value,distance));
                }
            }
            // Results are ordered by their X offset from A.
            if (result.Count > 1) result.Sort((pe0, pe1) => { return pe0.Item2.CompareTo(pe1.Item2); });
            return result;
        }

        internal static Vector2d GetSnapDirection(IList<WallSegment> lines, Point2d A) 
        {
            List<Tuple<WallSegment, Pointf, double>> candidates = new List<Tuple<WallSegment, Pointf, double>>();
            Pointf point = GeometryUtils.GeometryHelpers.ToPointf(A);
            foreach (WallSegment line in lines)
            {
                var offset = point - line.StartLimit ;
                var along = offset * line.Direction;
                // Keeps only segments whose limit span contains the projection of the point,
                // allowing 1 unit before StartLimit.
                if (along < -1 || along > line.Direction * (line.EndLimit - line.StartLimit))
                {
                    continue;
                }
                var projected = line.StartLimit + (line.Direction * (float)along);
                candidates.Add(new Tuple<WallSegment, Pointf, double>(line, projected, Math.Abs(line.Direction.R90 * (projected - point))));
            }
            // Without candidates, the default zero vector is returned.
            if (candidates.Count == 0) return default(Vector2d);
            if (candidates.Count > 1)
            {
                candidates.Sort((pe0, pe1) => { return pe0.Item3.CompareTo(pe1.Item3); });
                // When the two closest perpendicular distances differ by under 3, the direction is
                // the normalized sum of the vectors toward both projections.
                if (Math.Abs(candidates[0].Item3 - candidates[1].Item3) < 3) 
                {
                    return ((GeometryUtils.GeometryHelpers.ToPoint2dPrecise(candidates[0].Item2) - A) + (GeometryUtils.GeometryHelpers.ToPoint2dPrecise(candidates[1].Item2) - A)).Normal();
                }
            }
            return (GeometryUtils.GeometryHelpers.ToPoint2dPrecise(candidates[0].Item2) - A).Normal();
        }


    }
}
