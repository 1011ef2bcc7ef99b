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

        [Fact]
        public void StlFacesOfAnOutlineStartingAtAReflexOrStraightCornerKeepTheConvexCornersNormal()
        {
            // An L starting at its reflex corner (1, 1), and a square starting halfway along an edge;
            // both run counter-clockwise, as a square from (0, 0) does, whose normal is -Z.
            var exporter = new Export.Mesh.MeshExporter();
            exporter.FillPolyline(new[] { new Point3d(1, 1, 0), new Point3d(1, 2, 0), new Point3d(0, 2, 0), new Point3d(0, 0, 0), new Point3d(2, 0, 0), new Point3d(2, 1, 0) });
            exporter.FillPolyline(new[] { new Point3d(1, 0, 0), new Point3d(2, 0, 0), new Point3d(2, 2, 0), new Point3d(0, 2, 0), new Point3d(0, 0, 0) });
            string file = System.IO.Path.GetTempFileName();
            try
            {
                Assert.True(exporter.SaveToFile(file));
                byte[] stl = System.IO.File.ReadAllBytes(file);
                int count = BitConverter.ToInt32(stl, 80);
                Assert.Equal(7, count);
                for (int i = 0; i < count; i++)
                    Assert.Equal(new[] { 0f, 0f, -1f }, Enumerable.Range(0, 3).Select(k => BitConverter.ToSingle(stl, 84 + 50 * i + 4 * k)));
            }
            finally { System.IO.File.Delete(file); }
        }
    }
}
