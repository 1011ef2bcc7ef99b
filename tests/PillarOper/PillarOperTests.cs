/*
 * Unit checks for PillarOper helpers: size rounding, turning a corner into an arc, the 255-vertex
 * cap when a region is saved, the elevation converter's list, OLine's band test, DivisionPath
 * regions and arc bounds.
 */
using Grand;
using PillarOper;
using Xunit;

namespace PillarOperTests
{
    public class PillarOperTests
    {
        [Fact]
        public void RoundingSnapsSizesToTheSetEndingsOrModulus()
        {
            // Endings 20, 50 and 80 within each hundred: 1240 becomes 1250, 1266 becomes 1280, an
            // ending of 00 becomes 20, and 1295 goes up to 1300.
            var r = new Rounding("20,50,80");
            Assert.Equal(1250, r.Round(1240));
            Assert.Equal(1280, r.Round(1266));
            Assert.Equal(1220, r.Round(1200));
            Assert.Equal(1300, r.Round(1295));
            // Negative sizes round as the mirror of positive ones.
            Assert.Equal(-1250, r.Round(-1240));
            Assert.Equal(1230, Rounding.Round(1234, 10));
            // The static form with 10 rounds halves up, so 1235 gives 1240.
            Assert.Equal(1240, Rounding.Round(1235, 10));
            // A single modulus below 10 survives saving and restoring.
            Assert.Equal(1235, new Rounding(new Rounding("5").ToData()).Round(1236));
        }

        [Fact]
        public void AnAcuteCornerTurnedToAnArcStillPassesThroughIt()
        {
            // Through (0,0), (50,200), (100,0) the centre lies 93.75 above the chord, on the
            // corner's side, so the arc is the major one: sagitta 200 over half chord 50.
            var a = new Arounds(new[] { new VertexF(0, 0), new VertexF(50, 200), new VertexF(100, 0) });
            // The box around (50,200) selects which corner turns into an arc.
            Assert.True(a.To_Arc(new Boundf(new Pointf(40, 190), new Pointf(60, 210))));
            // Three vertices become two, joined by one arc.
            Assert.Equal(2, a.Count);
            // The bulge is negative because the path turns clockwise over the corner.
            Assert.Equal(-4, a.GetBulge(0), 3);
            var s = new SideLines(new[] { new SideLines.VERTEX(0, 0), new SideLines.VERTEX(50, 200),
                new SideLines.VERTEX(100, 0), new SideLines.VERTEX(100, -100), new SideLines.VERTEX(0, -100) });
            Assert.True(s.To_Arc(new Boundf(new Pointf(40, 190), new Pointf(60, 210))));
            // In SideLines the bulge is likewise kept on the vertex before the corner.
            Assert.Equal(-4, s.mData.Points[0].Bulge, 3);
        }

        [Fact]
        public void ARegionOfMoreThan255VerticesSavesTheFirst255AndWhatFollowsReadsBack()
        {
            var pts = new VertexF[300];
            for (int i = 0; i < pts.Length; i++)
                pts[i] = new VertexF(i * 10, i % 2 * 10);
            var f = new FStream();
            new Arounds(pts).WriteFile(f);
            // Written after the region, to show that reading stops exactly where saving stopped.
            f.WriteInt32(12345);
            f.Position = 0;
            var b = new Arounds();
            b.ReadFile(f);
            // Only 255 of the 300 vertices come back.
            Assert.Equal(255, b.Count);
            Assert.Equal(new Pointf(2540, 0), b[254]);
            Assert.Equal(12345, f.ReadInt32());
        }

        [Fact]
        public void BiaoGaoConverterOffersTheHostsFloorElevations()
        {
            var c = new BiaoGaoConverter();
            // GetBiaoGaos is a static hook; with none set, the converter offers no list.
            BiaoGaoConverter.GetBiaoGaos = null;
            Assert.False(c.GetStandardValuesSupported(null));
            BiaoGaoConverter.GetBiaoGaos = () => new[] { "6.6", "3.0", "0.0" };
            try
            {
                Assert.True(c.GetStandardValuesSupported(null));
                // Not exclusive, so values outside the list are still allowed.
                Assert.False(c.GetStandardValuesExclusive(null));
                Assert.Equal(new[] { "6.6", "3.0", "0.0" }, System.Linq.Enumerable.Cast<string>(c.GetStandardValues(null)));
            }
            finally { BiaoGaoConverter.GetBiaoGaos = null; }
        }

        [Fact]
        public void OLineContainsGivesAlongAndLeftOffsetWithinItsBand()
        {
            var l = new OLine(new Pointf(0, 0), new Pointf(500, 0));
            // (40,40) is 40 along the edge and 40 to its left, inside the 50 band.
            Pointf? p = l.Contains(new Pointf(40, 40), 50, 50, 50, 0);
            Assert.Equal(40f, p.Value.X);
            Assert.Equal(40f, p.Value.Y);
            // A point before the start but within 50 of it gives a negative along value.
            Assert.Equal(-30f, l.Contains(new Pointf(-30, 10), 50, 50, 50, 0).Value.X);
            Assert.Null(l.Contains(new Pointf(40, -5), 50, 50, 50, 0));   // right of the edge
            Assert.Null(l.Contains(new Pointf(40, 60), 50, 50, 50, 0));   // too far in
            Assert.Null(l.Contains(new Pointf(560, 10), 50, 50, 50, 0));  // past the end
        }

        [Fact]
        public void DivisionPathFindsTheClosedRegionAroundEachBar()
        {
            // A 600×400 outline split at x=300 by a wall line ending on its edges (T joints).
            var dp = new Arith.DivisionPath();
            dp.AddLine(new Arith.Point2d(0, 0), new Arith.Point2d(600, 0));
            dp.AddLine(new Arith.Point2d(600, 0), new Arith.Point2d(600, 400));
            dp.AddLine(new Arith.Point2d(600, 400), new Arith.Point2d(0, 400));
            dp.AddLine(new Arith.Point2d(0, 400), new Arith.Point2d(0, 0));
            dp.AddLine(new Arith.Point2d(300, 0), new Arith.Point2d(300, 400));
            var loops = new System.Collections.Generic.List<System.Collections.Generic.List<Arith.Point2d>>();
            // Island fills loops with one loop for each region that holds a bar, and returns how
            // many bars lay in no region.
            int missed = dp.Island(new System.Collections.Generic.List<Arith.Point2d> {
                new Arith.Point2d(40, 40), new Arith.Point2d(260, 360), new Arith.Point2d(900, 40) }, loops);
            Assert.Equal(1, missed);                       // the bar at x=900 lies in no region
            Assert.Single(loops);                          // both bars share the left half
            // The four corners of the left half.
            Assert.Equal(4, loops[0].Count);
            Assert.All(loops[0], p => Assert.InRange(p.X, 0, 300));
        }

        [Fact]
        public void ArcBoundsFollowTheBulgeSide()
        {
            // Bulge +1 from (0,0) to (200,0) is the half circle turning counter-clockwise: below the chord.
            var b = new Arith.Arc2d(new Arith.Point2d(0, 0), new Arith.Point2d(200, 0), 1).GetBounds();
            // A half circle of radius 100 below the chord spans y from -100 to 0.
            Assert.Equal(-100, b.Y1, 6);
            Assert.Equal(0, b.Y2, 6);
            Assert.Equal(200, b.X2, 6);
        }
    }
}
