/*
 * Checks the float geometry types: MatrixF composition order, Boundf built from points, Arcf built
 * from a bulge, and the Pointf and VertexF string converters, which fall back to zero values on
 * short input.
 */
using Grand;
using Xunit;

namespace Suite.Tests.Grand
{
    public class FloatGeometryTests
    {
        [Fact]
        public void MatrixF_AppliesInAppendOrder()
        {
            // Rotate 90° first, then scale x by 2, then move by (10, 0): (1, 0) -> (0, 1) -> (0, 1) -> (10, 1).
            MatrixF m = MatrixF.Rotation((float)(System.Math.PI / 2));
            m *= MatrixF.Scale(2f, 1f);
            m *= MatrixF.Translation(10f, 0f);
            Pointf p = m * new Pointf(1f, 0f);
            // The tolerance of 1e-4 absorbs the float error of the rotation.
            Assert.True(p.Equals(new Pointf(10f, 1f), 1e-4));
        }

        [Fact]
        public void Boundf_FromPoints_SpansAll()
        {
            Boundf b = new Boundf(new[] { new Pointf(3f, -1f), new Pointf(-2f, 4f), new Pointf(1f, 1f) });
            // Takes the min and max on each axis: x runs from −2 to 3 and y from −1 to 4.
            Assert.Equal(new[] { -2f, -1f, 3f, 4f }, new[] { b.X1, b.Y1, b.X2, b.Y2 });
            Assert.Equal(1, new Boundf(new Pointf(-5f, -5f), new Pointf(5f, 5f)).Intersect(b));
        }

        [Fact]
        public void Arcf_FromBulge_TurnsBySign()
        {
            // Bulge 1 is a half circle; positive runs counter-clockwise, so left to right dips below.
            Arcf a = new Arcf(new Pointf(0f, 0f), new Pointf(2f, 0f), 1f);
            Assert.True(a.MidPoint.Equals(new Pointf(1f, -1f), 1e-4));
            // The dip puts the bound's lowest y at −1, below both ends of the arc.
            Assert.Equal(-1f, a.GetBound().Y1, 4);
            Arcf b = new Arcf(new Pointf(0f, 0f), new Pointf(2f, 0f), -1f);
            Assert.True(b.MidPoint.Equals(new Pointf(1f, 1f), 1e-4) && b.StartPoint.Equals(new Pointf(2f, 0f), 1e-4));
        }

        [Fact]
        public void PointfConverter_ParsesTwoNumbers_ElseOrigin()
        {
            var c = new PointfConverter();
            Assert.Equal(new Pointf(12.5f, -3f), (Pointf)c.ConvertFrom(null, null, "12.5, -3"));
            // A single number does not form a point, so the origin comes back.
            Assert.Equal(new Pointf(0f, 0f), (Pointf)c.ConvertFrom(null, null, "7"));
        }

        [Fact]
        public void VertexFConverter_ReadsBulge_ElseEmpty()
        {
            var c = new VertexFConverter();
            VertexF v = (VertexF)c.ConvertFrom(null, null, "1,2,0.5");
            Assert.Equal(new Pointf(1f, 2f), v.Point);
            Assert.Equal(0.5f, v.Bulge);
            VertexF e = (VertexF)c.ConvertFrom(null, null, "4");
            Assert.Equal(new Pointf(0f, 0f), e.Point);
            Assert.Equal(0f, e.Bulge);
        }
    }
}
