/*
 * Checks how a Frustum pad derives its slope run, the solid it builds, and what survives writing
 * it to a SnowFile and reading it back.
 */
using Grand;
using JiChu;
using Snow;
using Xunit;

namespace Tests.JiChu
{
    public class FrustumTests
    {
        [Fact]
        public void SlopeRunComesFromTheAngleOrIsGivenAsIs()
        {
            var p1 = new Point2d(0, 0); var p2 = new Point2d(2000, 1000);
            var byAngle = new Frustum(p1, p2, 100, 500, 60, -300);
            Assert.Equal(new[] { 100, 500, 288 }, byAngle.mLd); // (int)(500 / tan 60°), truncated
            Assert.Equal(-300, byAngle.mLevel);
            // A large enough value is taken as the run itself rather than as an angle.
            Assert.Equal(800, new Frustum(p1, p2, 100, 500, 800, 0).mTd[2]);
        }

        [Fact]
        public void SolidAndFileKeepRimStepAndPlacement()
        {
            var f = new Frustum(new Point2d(0, 0), new Point2d(2000, 1000), 100, 500, 300, 0);
            f.Transform(Matrax3d.CreateTranslated(new Vector3d(10, 20, 0)));
            Point3d[] pss = null; AddSolid.Face[] faces = null;
            f.ToSolid(ref pss, ref faces);
            // Eight points (top rim and bottom step) and twelve faces.
            Assert.Equal(8, pss.Length);
            Assert.Equal(12, faces.Length);
            Assert.Equal(new Point3d(-400, -400, 0), pss[0]);   // rim: step offset 100 + run 300
            Assert.Equal(new Point3d(-100, -100, -500), pss[4]); // step, dropped by the height

            var w = new SnowFile();
            f.WriteFiele(w);
            var g = new Frustum();
            g.ReadFiele(new SnowFile(w.ToArray()));
            Assert.Equal(f.mRd, g.mRd);
            // The translation comes back as mPointRotate, while the solid's points above stay
            // relative to the first corner.
            Assert.Equal(new Point2d(10, 20), g.mPointRotate);
        }
    }
}
