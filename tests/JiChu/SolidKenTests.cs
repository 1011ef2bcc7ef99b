using Grand;
using JiChu;
using Snow;
using Xunit;

namespace Tests.JiChu
{
    public class SolidKenTests
    {
        [Fact]
        public void FileKeepsWidthsSidesAndTheSlopedOutline()
        {
            // Pit 4000 × 3000, sides pushed out 500, 1000 deep, slope run 600.
            var k = new SolidKen(new Point3d(0, 0, 0), 4000, 3000, 500, 1000, 600);
            k.mXJin = new JB_2ZJ_JJ("C12@200");
            k.mYJin = new JB_2ZJ_JJ("C12@200");
            var w = new SnowFile();
            k.WriteFile(w);
            var g = new SolidKen();
            g.ReadFile(new SnowFile(w.ToArray()));

            Assert.Equal(new[] { 4000, 3000, 1000 }, new[] { g.xWidth, g.yWidth, g.Height });
            Assert.Equal(new Point3d(-1100, -1100, 0), g.GetTops()[0]);  // widened by offset and run
            Assert.Equal(new Point3d(4500, 3500, -1000), g.GetBots()[2]); // offset only, dropped by the depth
        }
    }
}
