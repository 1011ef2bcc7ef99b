/*
 * Pins the conventions of Grand's vector types: which matrix of a product applies first,
 * counter-clockwise signs for cross products and angles, the Reading rule, corner offsets,
 * tolerant equality and the convex hull.
 */
using System;
using System.Collections.Generic;
using Grand;
using Xunit;

namespace GrandTests
{
    public class VectorTests
    {
        /// <summary>
        /// Length tolerance for comparing computed vectors.
        /// </summary>
        const double E = 1e-9;

        [Fact]
        public void TransformAppliesRightmostMatrixFirst()
        {
            // As the callers build it: m = T(10,20); m *= R(Z, 90°) turns first, then moves.
            Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(10, 20, 0));
            m *= Matrax3d.CreateRotate(Vector3d.ZAxis, Math.PI / 2);
            // (1,0) turned 90° is (0,1), then moved by (10,20), giving (10,21).
            Point2d p = new Point2d(1, 0).Transform(m);
            Assert.Equal(10, p.X, 9);
            Assert.Equal(21, p.Y, 9);
            Point3d q = m * new Point3d(1, 0, 5);
            // A turn about Z and a move in the plane leave Z at 5.
            Assert.Equal(5, q.Z, 9);
            Vector2d v = m * new Vector2d(1, 0); // directions are not moved
            Assert.Equal(0, v.X, 9);
            Assert.Equal(1, v.Y, 9);
            Assert.Equal(Math.PI / 2, m.TAngle(0), 9);
            // The X move sits at index 12 of the flat array.
            Assert.Equal(10, m.ToArray()[12]);
        }

        [Fact]
        public void CrossAndAngleSignsAreCounterClockwise()
        {
            // % is the cross product; in 2D it gives the scalar z part.
            Assert.Equal(1, Vector2d.XAxis % Vector2d.YAxis);
            Assert.Equal(Vector3d.ZAxis, Vector3d.XAxis % Vector3d.YAxis);
            Assert.Equal(Vector2d.YAxis, Vector2d.XAxis.Rotate90());
            // Position is +1 for a vector to the left and -1 for one to the right.
            Assert.Equal(1, Vector2d.XAxis.Position(new Vector2d(1, 1)));
            Assert.Equal(-1, Vector2d.XAxis.Position(new Vector2d(1, -1)));
            Assert.Equal(-Math.PI / 2, new Vector2d(0, -3).Angle(), 9);
            // Measured from the vector to the argument: from straight down to +X is a quarter turn
            // counter-clockwise.
            Assert.Equal(Math.PI / 2, new Vector2d(0, -3).Angle(Vector2d.XAxis), 9);
            Vector3d r = Vector3d.XAxis.Rotate(Vector3d.ZAxis, Math.PI / 2);
            Assert.True((r - Vector3d.YAxis).Length() < E);
        }

        [Fact]
        public void ReadingTurnsLeftwardVectorsAround()
        {
            // Vectors with negative x read as -1; on the y axis, up reads as 1 and down as -1.
            Assert.Equal(-1, Vector2d.Reading(new Vector2d(-1, 0.5)));
            Assert.Equal(1, Vector2d.Reading(Vector2d.YAxis));
            Assert.Equal(-1, Vector2d.Reading(-Vector2d.YAxis));
            // The instance form turns a leftward vector around to its opposite.
            Assert.Equal(new Vector2d(1, -0.5), new Vector2d(-1, 0.5).Reading());
        }

        [Fact]
        public void OffSetGivesCornerOneToTheLeftOfBothEdges()
        {
            // Running along +X, then turning left to +Y: the corner moves to (-1, 1).
            Assert.Equal(new Vector2d(-1, 1), Vector2d.OffSet(-Vector2d.XAxis, Vector2d.YAxis));
            // A straight run moves straight across.
            Assert.Equal(Vector2d.YAxis, Vector2d.OffSet(-Vector2d.XAxis, Vector2d.XAxis));
        }

        [Fact]
        public void EqualityUsesTolerance()
        {
            var p = new Point2d(0, 0);
            // (3,3) is 4.24 away, within 5; (4,4) is 5.66 away, outside it, although each
            // coordinate is under 5. So the tolerance applies to the distance.
            Assert.True(p.Equals(new Point2d(3, 3), 5));
            Assert.False(p.Equals(new Point2d(4, 4), 5));
            // TOL is static and shared by every test, so the old value is put back in finally.
            double tol = Point3d.TOL;
            try
            {
                Point3d.TOL = 2;
                // With TOL 2, points 1.73 apart count as equal and points 2.83 apart do not.
                Assert.True(new Point3d(0, 0, 0) == new Point3d(1, 1, 1));
                Assert.False(new Point3d(0, 0, 0) == new Point3d(2, 2, 0));
            }
            finally { Point3d.TOL = tol; }
        }

        [Fact]
        public void ConvexEncirclementDropsInnerAndCollinearPoints()
        {
            var pts = new List<Point2d> { new Point2d(0, 0), new Point2d(5, 0), new Point2d(10, 0), new Point2d(10, 10),
                new Point2d(3, 4), new Point2d(0, 10), new Point2d(0, 0) };
            // The collinear (5,0), the inner (3,4) and the repeated closing point are dropped; the
            // hull starts at (0,0) and runs counter-clockwise.
            Assert.Equal(new[] { new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 10), new Point2d(0, 10) },
                Point2d.ConvexEncirclement(pts));
            // Points on one line leave only the two ends.
            Assert.Equal(2, Point2d.ConvexEncirclement(new List<Point2d> { new Point2d(0, 0), new Point2d(1, 1), new Point2d(2, 2) }).Length);
        }
    }
}
