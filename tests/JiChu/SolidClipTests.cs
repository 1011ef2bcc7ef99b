/*
 * Checks that GetBaoHuModel(10) grows a SolidClip's bound by 10 on every side, for either winding
 * of the same rectangle.
 */
using Grand;
using JiChu;
using Xunit;

namespace Tests.JiChu
{
    public class SolidClipTests
    {
        [Fact]
        public void CoverModelGrowsOutwardForEitherWinding()
        {
            var ccw = new[] { new Point2d(0, 0), new Point2d(100, 0), new Point2d(100, 50), new Point2d(0, 50) };
            // The same rectangle with its points in reverse order.
            var cw = new[] { ccw[3], ccw[2], ccw[1], ccw[0] };
            foreach (var pts in new[] { ccw, cw })
            {
                Bound2d b = new SolidClip(pts, 0, 300).GetBaoHuModel(10).mBound;
                Assert.Equal(-10, b.X1, 6); Assert.Equal(-10, b.Y1, 6);
                Assert.Equal(110, b.X2, 6); Assert.Equal(60, b.Y2, 6);
            }
        }
    }
}
