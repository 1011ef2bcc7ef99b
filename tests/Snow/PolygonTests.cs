/*
 * Tests the geometry of Polygon and PolygonList: signed area, point classification, building from
 * raw points, offsetting a polyline, boolean clipping and a SnowFile round trip. The asserts fix
 * conventions that callers depend on. Area is positive when the vertices run counter-clockwise.
 * PointInPolygon answers 0 outside, 1 inside and 2 on an edge. Create returns null for an outline
 * with no area. A clip with no overlap yields null rather than an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using Xunit;

namespace Tests.Snow
{
    public class PolygonTests
    {
        /// <summary>
        /// A counter-clockwise 10 by 10 square. Each call builds a new polygon, so a test that
        /// reverses one leaves the others untouched.
        /// </summary>
        static Polygon Square()
        {
            return new Polygon(new[] { new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 10), new Point2d(0, 10) });
        }

        [Fact]
        public void AreaSignGivesOrientation()
        {
            Polygon p = Square();
            // The shoelace sum over the counter-clockwise corners gives 10 x 10 = 100. Reversing
            // the vertex order flips only the sign.
            Assert.Equal(100, p.Area());
            p.Reverse();
            Assert.Equal(-100, p.Area());
        }

        [Fact]
        public void PointInPolygonTellsOutsideInsideAndEdge()
        {
            // An L shape, so the ray from (2, 8) crosses edges on both sides of the notch.
            Polygon l = new Polygon(new[] { new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 5),
                new Point2d(5, 5), new Point2d(5, 10), new Point2d(0, 10) });
            Assert.Equal(1, l.PointInPolygon(new Point2d(2, 8)));
            // (8, 8) lies in the notch cut away from x 5..10, y 5..10, so it is outside (0). (7,
            // 5) sits on the notch's lower edge and gives 2.
            Assert.Equal(0, l.PointInPolygon(new Point2d(8, 8)));
            Assert.Equal(2, l.PointInPolygon(new Point2d(7, 5)));
        }

        [Fact]
        public void CreateDropsRepeatsAndRefusesFlatOutlines()
        {
            // The second (0, 0) repeats its neighbour and the closing (0, 0) repeats the first
            // point, leaving the 3-4-5 triangle. Three collinear points enclose no area, so Create
            // returns null for them.
            Polygon p = Polygon.Create(new List<Point2d> { new Point2d(0, 0), new Point2d(0, 0), new Point2d(4, 0),
                new Point2d(4, 3), new Point2d(0, 0) });
            Assert.Equal(3, p.Count);
            Assert.Null(Polygon.Create(new List<Point2d> { new Point2d(0, 0), new Point2d(1, 1), new Point2d(2, 2) }));
        }

        [Fact]
        public void OffsetPolylineMitresCornersToTheLeft()
        {
            // The offset is 1 to the left of travel. The first leg heads +X and moves up to y = 1;
            // the second heads +Y and moves left to x = 9. The repeated (10, 0) adds no leg, and
            // the corner becomes the mitre where y = 1 meets x = 9, giving three points.
            Point2d[] r = new List<Point2d> { new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 0), new Point2d(10, 10) }
                .OffsetPolyline(1);
            Assert.Equal(new[] { new Point2d(0, 1), new Point2d(9, 1), new Point2d(9, 10) }, r);
        }

        [Fact]
        public void ClippedOutlinesComeBackCounterClockwiseAndHolesClockwise()
        {
            Polygon a = Square(), b = Square();
            a.Reverse();
            // b is the square moved by (5, 5), so it overlaps a in the 5 by 5 block from (5, 5) to
            // (10, 10). a now runs clockwise.
            b = new Polygon(b.Select(p => new Point2d(p.X + 5, p.Y + 5)).ToList());
            PolygonList and = a & b, diff = a - b;
            // The overlap is 5 x 5 = 25 and the difference is 100 - 25 = 75, both positive even
            // though a is clockwise. (7, 7) is inside the overlap and outside the L-shaped
            // remainder.
            Assert.Equal(25, and.Single().Area(), 6);
            Assert.Equal(1, and[0].PointInPolygon(new Point2d(7, 7)));
            Assert.Equal(75, diff.Single().Area(), 6);
            Assert.Equal(0, diff[0].PointInPolygon(new Point2d(7, 7)));
            // A hole comes back turned against the outline, whatever the subject's turn (clockwise here).
            PolygonList holed = new PolygonList { a } - new Polygon(new[] { new Point2d(3, 3), new Point2d(7, 3), new Point2d(7, 7), new Point2d(3, 7) });
            // The outline gives 100 and the 4 by 4 hole gives -16. They are sorted so the order
            // the list returns them in does not matter.
            Assert.Equal(new[] { -16.0, 100 }, holed.Select(p => p.Area()).OrderBy(x => x));
            // A triangle spanning x = 20 to 30 never meets the square, and the intersection is
            // null rather than an empty list.
            Assert.Null(a & new Polygon(new[] { new Point2d(20, 0), new Point2d(30, 0), new Point2d(30, 10) }));
        }

        [Fact]
        public void SnowFileRoundTripsAPolygonList()
        {
            PolygonList list = new PolygonList { Square(), new Polygon(new[] { new Point2d(1.5, -2), new Point2d(3, 4), new Point2d(-1, 0) }) };
            SnowFile w = new SnowFile();
            w.WritePolygonList(list);
            // An empty polygon is written after the list so the reader can check what comes back
            // for it.
            w.WritePolygon(new Polygon(new Point2d[0]));
            // The reader starts from the writer's bytes, so reads must follow the write order: the
            // list first, then the empty polygon, which reads back as null.
            SnowFile r = new SnowFile(w.ToArray());
            PolygonList back = r.ReadPolygonList();
            Assert.Equal(list.Select(p => p.ToArray()), back.Select(p => p.ToArray()));
            Assert.Null(r.ReadPolygon());
        }
    }
}
