using System.Linq;
using EvroZo;
using Snow;
using Xunit;

namespace EvroZoTests
{
    public class EquilateralBTests
    {
        static string[] Dims(Equilateral_B e)
        {
            // The first four texts drawn are the dimensions: LA, LB, the top pile to the outline, LD.
            return e.Explode().OfType<IText>().Select(t => t.Text).Take(4).ToArray();
        }

        [Fact]
        public void Dimensions_FollowAcceptedSizeEdits()
        {
            var e = new Equilateral_B();
            Assert.Equal(new[] { "500", "1800", "500", "1500" }, Dims(e));
            // LB between the bottom piles and the top pile; sizes below 100 are refused.
            Assert.True(e.ReceiveInput("2400", 1));
            Assert.False(e.ReceiveInput("50", 1));
            Assert.Equal(new[] { "500", "2400", "500", "1500" }, Dims(e));
        }
    }
}
