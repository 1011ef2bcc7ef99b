using System.Collections.Generic;
using System.Linq;
using BeamRouting;
using Grand;
using Profile.Polyline;
using psy8g2ZqMA1bl3navj;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class RoofSlabTests
    {
        static ProfileLine Bar(int y)
        {
            return new ProfileLine { Points = new[] { new GangJinPoint(0, y), new GangJinPoint(3000, y) } };
        }

        [Fact]
        public void AStripsBarsAreLaidIntoAreasNumberedFromTheCounter()
        {
            // Bars 150 apart (the strip's spacing) share an area; the bar 1850 further on starts the next.
            var layout = new PlateRebarLayout
            {
                IsSolved = true,
                Strips = new[] { new BeamRouter { BaseOffset = 150, Beams = new[] { Bar(0), Bar(150), Bar(2000) } } }
            };
            int counter = 4;
            List<RooPlateGangJinArea> areas = layout.CreateAreas("C10", 0, ref counter);
            Assert.Equal(new[] { 4, 5 }, areas.Select(a => a.GroupNumber));
            Assert.Equal(new[] { 2, 1 }, areas.Select(a => a.Lines.Count));
            Assert.Equal(6, counter);
            Assert.Equal(3, layout.GetLineCount());
        }

        [Fact]
        public void ASlopedBeamsBoundsTakeAllFourCorners()
        {
            // Axis (0,0)-(3000,4000), 300 wide: the edges lie 150 either side of it.
            RooBeam beam = RooBeam.Create(new List<Point2d> { new Point2d(0, 0), new Point2d(3000, 4000), new Point2d(-120, 90), new Point2d(120, -90) });
            Bound2d b = beam.GetBounds();
            Assert.Equal(-120, b.X1, 6);
            Assert.Equal(-90, b.Y1, 6);
            Assert.Equal(3120, b.X2, 6);
            Assert.Equal(4090, b.Y2, 6);
        }
    }
}
