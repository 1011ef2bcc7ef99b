using System.Collections.Generic;
using Forming;
using Grand;
using Xunit;

namespace Suite.Tests.Forming
{
    public class OutlineTests
    {
        [Fact]
        public void Around2_OutlinesAnLShapedBar_ForBoundsAndPicking()
        {
            // A left turn: the outline runs outside the corner, 5 + 10 from the centre line.
            var pts = new List<VertexF> { new VertexF(0, 0), new VertexF(100, 0), new VertexF(100, 100) };
            var mb = new MonitorBound();
            mb.Around(pts, 0, 0, 5, 8);
            Assert.Equal(new[] { 0f, -15f, 115f, 100f }, new[] { mb.Box.X1, mb.Box.Y1, mb.Box.X2, mb.Box.Y2 });

            var a = new Around2(pts, 0, 0, 5);
            Assert.Equal(2, a.Intersect(new Boundf(new Pointf(40, -20), new Pointf(60, 5))));   // across the outline
            Assert.Equal(1, a.Intersect(new Boundf(new Pointf(-50, -50), new Pointf(200, 200)))); // all inside the box
            Assert.Equal(0, a.Intersect(new Boundf(new Pointf(40, 20), new Pointf(60, 50))));   // inside the bend, off the outline
        }

        [Fact]
        public void Around_KeepsTheCornerAfterAnArc_WhenTheNextPieceRunsAlongItsChord()
        {
            // A half-round region: the arc from (0,0) to (1000,0), then straight back along its chord.
            var d = new Around(new List<VertexF> { new VertexF(0, 0, 1), new VertexF(1000, 0), new VertexF(0, 0) }, 0, 0);
            Assert.Equal(new[] { new VertexF(0, 0, 1), new VertexF(1000, 0), new VertexF(0, 0) }, d.GetPoints());
        }
    }
}
