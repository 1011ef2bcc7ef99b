/*
 * Checks the bar spec parser GangJinS, the joint-length rule on EMenu, the splitting of length
 * text and the arc helpers on Tools, each by direct calls compared with worked values.
 */
using System;
using CADDraw.Attributes;
using CADDraw.Shape;
using CADDraw.Tool;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace CADDrawTests
{
    /// <summary>The rules the rebar commands rest on: spec text, joint length, length labels, arc bars.</summary>
    [Collection("AutoCAD stand-in")]
    public class BarModelTests
    {
        [Fact]
        public void BarSpecReadsDiametersSpacingAndCountAndPrintsBack()
        {
            // Lower-case input still gives the grade "C", and ToString prints the upper-case form
            // rather than echoing the raw text.
            var s = new GangJinS("c8/10@200");
            Assert.Equal(("C", 8, 10, 200, 0), (s.jb, s.zj1, s.zj2, s.jj1, s.gs));
            Assert.Equal("C8/10@200", s.ToString());
            // The leading 5 is read as the count gs, and zj keeps the diameter as text.
            var n = new GangJinS("5C8");
            Assert.Equal((5, 8, "8"), (n.gs, n.zj1, n.zj));
            // Equal disregards the count, since "5C8" matches "C8"; s differs from "C8@200" by its
            // second diameter 10.
            Assert.True(n.Equal(new GangJinS("C8")));
            Assert.False(s.Equal(new GangJinS("C8@200")));
        }

        [Fact]
        public void JointLengthIsTheJtcdFormulaOnTheDiameterRoundedUp()
        {
            // EMenu.Current is shared; both settings are saved here and put back in finally so
            // other tests see them unchanged.
            var m = EMenu.Current;
            string jtcd = m.Jtcd, ggjj = m.Ggjj;
            try
            {
                m.Jtcd = "35*d";
                Assert.Equal(290, m.JtLength("8"));   // 280 + 1, up to 10
                m.Ggjj = "C12@150";
                // With an empty diameter the current spec's 12 is used: 35 × 12 = 420, plus 1 is
                // 421, rounded up to 430.
                Assert.Equal(430, m.JtLength(""));    // the diameter of the current spec
                // A plain number is taken as the length itself, and text that is not a formula
                // gives 0.
                m.Jtcd = "500";
                Assert.Equal(500, m.JtLength("8"));
                m.Jtcd = "lap";
                Assert.Equal(0, m.JtLength("8"));
            }
            finally
            {
                m.Jtcd = jtcd;
                m.Ggjj = ggjj;
            }
        }

        [Fact]
        public void LengthTextSplitsIntoNumbersAndSigns()
        {
            // Each sign comes back as its own item between the numbers.
            Assert.Equal(new[] { "4900", "+", "5100" }, LText.DealText("4900+5100"));
            Assert.Equal(new[] { "1200", "~", "800" }, LText.DealText("1200~800"));
        }

        [Fact]
        public void ArcBarLengthCentreAndBendDeduction()
        {
            // A bulge of 1 over a 200 chord is a half circle of radius 100: π × 100 ≈ 314.
            Assert.Equal(314, Tools.getArcLength(new Point3d(0, 0, 0), new Point3d(200, 0, 0), 1));
            // tan(π/8) is the bulge of a quarter circle; over a 200 chord the radius is 200 / √2 ≈
            // 141.4 and the centre sits at (100, 100).
            var c = Tools.GetArcCenter(0, 0, 200, 0, Math.Tan(Math.PI / 8)); // quarter circle, radius 141.4
            Assert.Equal(100, c.X, 6);
            Assert.Equal(100, c.Y, 6);
            Assert.Equal(2, Tools.GetKoujian(90), 6);
            Assert.Equal(1.425, Tools.GetKoujian(75), 6);
        }
    }
}
