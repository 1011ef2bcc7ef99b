/*
 * Checks Face.Intersect on two triangles, each built over its own point list. When the triangles
 * cross, it returns true and gives each face a Segment along the shared line, with end types,
 * distances and positions. When their cuts do not overlap, it returns false.
 */
using System;
using EvroZo;
using Grand;
using Xunit;

namespace EvroZoTests
{
    public class SegmentTests
    {
        static Face Tri(Point3d a, Point3d b, Point3d c)
        {
            var ps = new FacePointList();
            // Face is built from the list and the three values Add returns for its corners.
            return new Face(ps, ps.Add(a), ps.Add(b), ps.Add(c));
        }

        [Fact]
        public void FaceIntersect_CutsEachTriangleBetweenItsEdges()
        {
            // A lies in z = 0; B stands in y = 2 and crosses it from x = 1 to x = 4.5.
            Face a = Tri(new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(0, 10, 0));
            // Both cuts lie on y 2, z 0. A's runs from its edge x 0 to its hypotenuse x + y = 10
            // at x 8, so it is 8 long. B's runs from its edge x 1 to the midpoint of its slanted
            // edge at x 4.5, so it is 3.5 long.
            Face b = Tri(new Point3d(1, 2, -5), new Point3d(8, 2, -5), new Point3d(1, 2, 5));
            EvroZo.Segment sa, sb;
            Assert.True(a.Intersect(b, out sa, out sb));
            Assert.Equal(2, sa.GetStrong());
            Assert.Equal(SegmentStatus.EDGE, sa.StartType);
            Assert.Equal(SegmentStatus.FACE, sa.MiddleType);
            Assert.Equal(8, sa.EndDist - sa.StartDist, 6);
            Assert.Equal(3.5, sb.EndDist - sb.StartDist, 6);
            Assert.Equal(8, Math.Max(sa.StartPos.X, sa.EndPos.X), 6);
            Assert.Equal(1, Math.Min(sb.StartPos.X, sb.EndPos.X), 6);

            // Moved clear of A, B's cut no longer overlaps A's.
            Face c = Tri(new Point3d(11, 2, -5), new Point3d(18, 2, -5), new Point3d(11, 2, 5));
            // C's cut would run from x 11 to 14.5, past A's span of 0 to 8, so the two share no
            // interval.
            Assert.False(a.Intersect(c, out sa, out sb));
        }
    }
}
