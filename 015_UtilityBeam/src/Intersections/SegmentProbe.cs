/*
 * Wraps a segment as a probe that carries a selection flag and a last-distance value alongside the
 * base segment geometry, and tests whether it crosses another probe.
 */
using Grand;
using SegmentModel;
using Segment = SegmentModel.Segment;
using System.Runtime.CompilerServices;

namespace Intersections
{
    internal class SegmentProbe : Segment
    {
        internal bool IsSelected;
        internal double LastDistance;
        internal Point2d StartPoint;
        internal Point2d EndPoint;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal SegmentProbe(Snow.ISegment2D a) : base(a, true)
        {
            IsSelected = false;
            LastDistance = 0.0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal SegmentProbe(Point2d a, Point2d b) : base(a, b, true)
        {
            IsSelected = false;
            LastDistance = 0.0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IntersectsWith(SegmentProbe a)
        {
            // The other probe is read only through its StartPoint and EndPoint fields, so those
            // must hold its endpoints before this call.
            return this.GetSegmentLine().isIntersect(new SegmentLine2d(a.StartPoint, a.EndPoint)) == 2;
        }
    }
}
