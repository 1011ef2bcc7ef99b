using System.Collections.Generic;
using System.Linq;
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

        static SolidKen Pit(int x, int w, int depth = 1000)
        {
            var k = new SolidKen(new Point3d(x, 0, 0), w, 3000, 0, depth, 0);
            k.mXJin = k.mYJin = new JB_2ZJ_JJ("C12@200");
            return k;
        }

        /// <summary>The X and Y bars laid out with cover 50 at 200, each as its points.</summary>
        static List<string>[] Bars(params SolidData[] datas)
        {
            var x = new List<List<GangJinLine>>();
            var y = new List<List<GangJinLine>>();
            new TestEntityNew(datas).BuZhiGangJinB(50, new Vector2d(1, 0), x, y, 200, 200, 200, false);
            return new[] { x, y }.Select(l => l.SelectMany(g => g).SelectMany(g => g.mGjs)
                .Select(b => string.Join(" ", b.mPts.Select(p => $"{p.X:F0},{p.Y:F0},{p.Z:F0}"))).OrderBy(b => b).ToList()).ToArray();
        }

        [Fact]
        public void JoinedPitsAreLaidOutAsOnePit()
        {
            // Overlapping by more than twice the cover, so that the cover models join too: one box 4000 × 3000.
            List<string>[] one = Bars(Pit(0, 4000)), two = Bars(Pit(0, 2100), Pit(1900, 2100));
            Assert.Equal(one[0], two[0]);
            Assert.Equal(one[1], two[1]);
            Assert.Equal(6 + 6 + 16, one[0].Count);   // two walls of 6 and the bottom's 16
        }

        [Fact]
        public void WallsUnderOneAndAThirdSpacingsHighKeepABarAtTheFootAndAtTheTop()
        {
            // Walls 250 and 200 high (cover 50), spacing 200: a bar 5 above the foot and one 5 below the top of each of the four.
            foreach (int depth in new[] { 300, 250 })
            {
                List<string> z = Bars(Pit(0, 4000, depth)).SelectMany(b => b).Select(b => b.Split(' ').Select(p => p.Split(',')[2]).Distinct().ToList())
                    .Where(zs => zs.Count == 1).Select(zs => zs[0]).ToList();
                Assert.Equal(new[] { "-5", "-5", "-5", "-5", (55 - depth).ToString(), (55 - depth).ToString(), (55 - depth).ToString(), (55 - depth).ToString() }, z.OrderBy(v => v.Length).ThenBy(v => v));
            }
        }

        [Fact]
        public void ClippedCornerHoldsNoBarAndBarsEndAtItsWalls()
        {
            var clip = new SolidClip(new[] { new Point2d(3000, 2000), new Point2d(5000, 2000), new Point2d(5000, 4000), new Point2d(3000, 4000) }, -1100, 100);
            List<string>[] bars = Bars(Pit(0, 4000), clip);
            // Nothing inside the clip's cover model (2950, 1950) and up.
            Assert.DoesNotContain(bars.SelectMany(b => b).SelectMany(b => b.Split(' ')), p => double.Parse(p.Split(',')[0]) > 2950 && double.Parse(p.Split(',')[1]) > 1950);
            Assert.Contains("50,2055,0 50,2055,-950 2950,2055,-950 2950,2055,0", bars[0]);      // bottom bar up the clip's wall
            Assert.Contains("3145,50,0 3145,50,-950 3145,1950,-950 3145,1950,0", bars[1]);
            Assert.Contains("2950,1950,-20 3930,1950,-20 3930,1950,-20", bars[0]);              // on the clip's wall
        }

        [Fact]
        public void FaceCutStartsTheBarAtTheFaceItRunsInto()
        {
            // A bar 0..1000 along X with 100 hooks up, and a wall at x = 500 facing +X: the bar starts at the wall, without its hook.
            var bar = new TestEntityNew.Gline(new Point3d(0, 0, 0), new Point3d(1000, 0, 0), Vector3d.ZAxis, Vector3d.ZAxis, 100, 100, -1, -1);
            var wall = new Face(new[] { new Loop(new[] { new Point3d(500, -100, -100), new Point3d(500, 100, -100),
                new Point3d(500, 100, 100), new Point3d(500, -100, 100) }, new Vector3d(1, 0, 0)) });
            bar.FaceCut(new List<Face> { wall });
            Assert.Equal(new[] { 500.0, 0, 0, 0, 100 }, new[] { bar.Sp.X, bar.Sp.Y, bar.Sp.Z, bar.sL, bar.eL });
        }
    }
}
