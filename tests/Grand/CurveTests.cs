/*
 * Checks the double-precision geometry: how segments cross, arcs built from two points and a
 * bulge, and Bound2d growing from its empty Infinity value. Near compares points within 1e-9 and
 * reports the actual point on failure.
 */
using System;
using Grand;
using Xunit;

namespace GrandTests
{
    public class CurveTests
    {
        static void Near(Point2d want, Point2d got) { Assert.True((want - got).Length() < 1e-9, got.X + "," + got.Y); }

        [Fact]
        public void SegmentsCrossTouchOrRunParallel()
        {
            var a = new SegmentLine2d(new Point2d(0, 0), new Point2d(10, 10));
            var crossing = new SegmentLine2d(new Point2d(0, 10), new Point2d(10, 0));
            // The cases below give the codes: 2 for a crossing, 1 for touching ends, −1 for
            // parallel, and 0 when the lines meet outside a segment.
            Assert.Equal(2, a.isIntersect(crossing));
            Near(new Point2d(5, 5), a.IntersectPoint(crossing)[0]);

            var touching = new SegmentLine2d(new Point2d(10, 10), new Point2d(20, 0));
            Assert.Equal(1, a.isIntersect(touching));
            Near(new Point2d(10, 10), a.IntersectPoint(touching)[0]);

            var parallel = new SegmentLine2d(new Point2d(0, 1), new Point2d(10, 11));
            Assert.Equal(-1, a.isIntersect(parallel));
            Assert.Null(a.IntersectPoint(parallel));
            Assert.Null(new Line2d(a).Intersect(new Line2d(parallel)));

            var short_ = new SegmentLine2d(new Point2d(0, 10), new Point2d(4, 6)); // its line crosses a at (5, 5)
            Assert.Equal(0, a.isIntersect(short_));
            Assert.Null(a.IntersectPoint(short_));
            // The infinite lines still meet at (5, 5), even though the short segment stops at x =
            // 4.
            Near(new Point2d(5, 5), new Line2d(a).IntersectPoint(new Line2d(short_)));
        }

        [Fact]
        public void CreatorArcTurnsByBulgeSign()
        {
            Point2d p1 = new Point2d(0, 0), p2 = new Point2d(10, 0);
            Arc2d ccw = Arc2d.CreatorArc(p1, p2, 1).Value;   // half circle, counter-clockwise: below the chord
            Near(new Point2d(5, 0), ccw.Circle);
            Assert.Equal(5, ccw.Radius, 9);
            Near(p1, ccw.StartPoint);
            Near(new Point2d(5, -5), ccw.MidPoint);
            Arc2d cw = Arc2d.CreatorArc(p1, p2, -1).Value;   // clockwise: above, stored from p2 back to p1
            Near(p2, cw.StartPoint);
            Near(new Point2d(5, 5), cw.MidPoint);
            Near(new Point2d(5, 5), Arc2d.AnalysisArc(p1, p2, -1, 3)[1]);
            // A bulge is the tangent of a quarter of the swept angle: tan(π/8) sweeps π/2 and
            // bulge 1 sweeps π. Bulge 0 is a straight chord, so there is no arc.
            Assert.Equal(Math.PI / 2, Arc2d.CreatorArc(p1, p2, Math.Tan(Math.PI / 8)).Value.TotalAngle, 9);
            Assert.Null(Arc2d.CreatorArc(p1, p2, 0));

            // Only the crossing on the arc itself counts.
            Point2d[] hits = ccw.IntersectPoint(new Line2d(new Point2d(5, 0), Vector2d.YAxis));
            // The line x = 5 meets the circle at y = ±5, and only (5, −5) lies on this lower arc.
            Assert.Single(hits);
            Near(new Point2d(5, -5), hits[0]);
        }

        [Fact]
        public void BoundGrowsFromInfinityAndContains()
        {
            Bound2d b = Bound2d.Infinity;
            Assert.True(b.IsEmpty);
            Assert.False(b.Contain(new Point2d(0, 0)));
            b.Add(new Point2d(2, 8));
            b.Add(new Point2d(0, 3));
            b.Merge(Bound2d.Infinity);
            Assert.Equal(new Point2d(0, 3), b.Start);
            Assert.Equal(new Point2d(2, 8), b.End);
            // The box arrives reversed, as (5, 5) to (4, 4). Merging widens the bound to x from 0
            // to 5.
            b.Merge(new Bound2d(new Point2d(5, 5), new Point2d(4, 4)));
            Assert.Equal(5, b.Width);
            Assert.True(b.Contain(new Point2d(5, 8)));    // edges belong to the box
            Assert.False(b.Contain(new Point2d(5.1, 8)));
            Assert.Equal(b[0], b[4]);
            // Sharing only the corner (5, 8) still counts as intersecting. A box starting at x = 6
            // does not.
            Assert.True(b.Intersect(new Bound2d(new Point2d(5, 8), new Point2d(9, 9))));
            Assert.False(b.Intersect(new Bound2d(new Point2d(6, 0), new Point2d(9, 9))));
        }
    }
}
