using Grand;
using JiChu;
using Xunit;

namespace Tests.JiChu
{
    public class TestEntityNewTests
    {
        [Fact]
        public void FacesComeFromTheUnionAndTheCutOfItsPieces()
        {
            // Pit 4000 × 3000, 1000 deep, joined by a trench 4000 × 1000, 2000 deep, running 2000 past its right side.
            var pit = new SolidKen(new Point3d(0, 0, 0), 4000, 3000, 0, 1000, 0);
            var trench = new SolidKen(new Point3d(2000, 1000, 0), 4000, 1000, 0, 2000, 0);
            var joined = new TestEntityNew(new SolidData[] { pit, trench });
            Bound2d b = joined.GetBound();
            Assert.Equal(new[] { 0.0, 0, 6000, 3000 }, new[] { b.X1, b.Y1, b.X2, b.Y2 });
            Assert.Equal(new[] { -2100, 100 }, joined.GetMinMax());

            // A clip (subtracted) over everything right of x = 3000 leaves the trench's deep part left of it.
            var clip = new SolidClip(new[] { new Point2d(3000, -500), new Point2d(7000, -500),
                new Point2d(7000, 3500), new Point2d(3000, 3500) }, -3000, 500);
            var cut = new TestEntityNew(new SolidData[] { pit, trench, clip });
            b = cut.GetBound();
            Assert.Equal(new[] { 0.0, 0, 3000, 3000 }, new[] { b.X1, b.Y1, b.X2, b.Y2 });
            Assert.Equal(new[] { -2100, 100 }, cut.GetMinMax());
        }
    }
}
