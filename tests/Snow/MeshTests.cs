using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using Xunit;

namespace Tests.Snow
{
    public class MeshTests
    {
        class Corner : IMeshPoint
        {
            readonly Point3d p;
            public Corner(double x, double y) { p = new Point3d(x, y, 0); }
            public Point3d GetPoint() { return p; }
        }

        static double Area(MeshTriang t)
        {
            Vector3d a = t.P1.GetPoint() - t.P0.GetPoint(), b = t.P2.GetPoint() - t.P0.GetPoint();
            return Math.Abs(a.X * b.Y - a.Y * b.X) / 2;
        }

        [Fact]
        public void ConcaveOutlineIsCutIntoTrianglesCoveringItsArea()
        {
            // A triangle with a notch: the notch tip (2, 2) lies in the corner at the lowest vertex,
            // so the outline is split along (2, 0)-(2, 2) before ears are cut. Area 8 - 2.
            var pts = new List<IMeshPoint> { new Corner(2, 0), new Corner(4, 4), new Corner(3, 4),
                new Corner(2, 2), new Corner(1, 4), new Corner(0, 4) };
            pts.Add(pts[0]);   // the closing corner repeated is dropped
            List<MeshTriang> tris = MeshSub.Subdivision(pts);
            Assert.Equal(4, tris.Count);
            Assert.Equal(6, tris.Sum(Area), 9);
            Assert.Null(MeshSub.Subdivision(pts.Take(2).ToList()));
        }
    }
}
