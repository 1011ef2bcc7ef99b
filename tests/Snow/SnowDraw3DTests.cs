/*
 * Checks SnowDraw3D's view transform by projecting known 3D points through its private view
 * matrix. The preset views must map a point to fixed pixels, and AutoAdapt must centre and contain
 * a box entity in several presets. Project reaches ViewMatrix by reflection, so renaming that
 * method breaks these tests at run time, not at compile time.
 */
using System.Drawing;
using System.Reflection;
using Grand;
using Snow;
using Xunit;

namespace Tests.Snow
{
    public class SnowDraw3DTests
    {
        /// <summary>The 12 edges of the box from (100, 200, 300) to (400, 1000, 1500).</summary>
        class Box : Entity
        {
            public static readonly Point3d Lo = new Point3d(100, 200, 300), Hi = new Point3d(400, 1000, 1500);
            /// <summary>
            /// Bits 0, 1 and 2 of i take X, Y and Z from Hi instead of Lo. For example, i = 5 gives
            /// (400, 200, 1500).
            /// </summary>
            public static Point3d Corner(int i) { return new Point3d((i & 1) == 0 ? Lo.X : Hi.X, (i & 2) == 0 ? Lo.Y : Hi.Y, (i & 4) == 0 ? Lo.Z : Hi.Z); }
            public override void Draw(Geometry g)
            {
                // Each corner is joined to the corner that differs in one of its clear bits. So
                // each of the 12 edges is drawn exactly once, from its lower-numbered end.
                for (int i = 0; i < 8; i++)
                    for (int bit = 1; bit < 8; bit <<= 1)
                        if ((i & bit) == 0) g.DrawLine(Corner(i), Corner(i | bit));
            }
        }

        static Point2d Project(SnowDraw3D v, Point3d p)
        {
            var m = (Matrax3d)typeof(SnowDraw3D).GetMethod("ViewMatrix", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            return (m * p).To2d();
        }

        [Fact]
        public void PresetViewsProjectTopAndFront()
        {
            using (var v = new SnowDraw3D { Size = new Size(200, 200) })
            {
                // A 100 cube on 200 pixels: 2 pixels a unit, the origin mid-control, screen Y down.
                v.SetShow(100);
                var p = new Point3d(10, 20, 30);
                v.View(6);
                // View 6 maps (10, 20) to (100 + 2 x 10, 100 - 2 x 20) = (120, 60). View 7 uses Z
                // for the vertical instead: 100 - 2 x 30 = 40.
                Assert.Equal(new Point2d(120, 60), Project(v, p));
                v.View(7);
                Assert.Equal(new Point2d(120, 40), Project(v, p));
            }
        }

        [Fact]
        public void AutoAdaptFramesAllEntities()
        {
            using (var v = new SnowDraw3D { Size = new Size(300, 200) })
            {
                v.AddEntity(new Box());
                v.AutoAdapt();
                foreach (int view in new[] { 5, 6, 9 })
                {
                    v.View(view);
                    Point2d c = Project(v, new Point3d(250, 600, 900));
                    // In each of views 5, 6 and 9, the box centre (250, 600, 900) must land within
                    // 0.1 pixel of the middle of the 300 by 200 control, and every corner must
                    // stay on the control.
                    Assert.True(c.X > 149.9 && c.X < 150.1 && c.Y > 99.9 && c.Y < 100.1);
                    for (int i = 0; i < 8; i++)
                    {
                        Point2d p = Project(v, Box.Corner(i));
                        Assert.InRange(p.X, 0, 300);
                        Assert.InRange(p.Y, 0, 200);
                    }
                }
            }
        }
    }
}
