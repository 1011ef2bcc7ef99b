/*
 * Pins down UtilityB's number helpers. It checks bar counts from a length and a spacing, a length
 * rounded down or raised to a ten, and numbers read off the front of typed text. For the text
 * readers, the ref string is left holding whatever follows the number.
 */
using EvroZo;
using Xunit;

namespace EvroZoTests
{
    public class UtilityBTests
    {
        [Fact]
        public void GetSL_CountsBarsAndPartStep()
        {
            // 1000 at 300: 3 steps + 1 = 4; the 100 left is 1/3 of a step, counted at 0.3 but not at 0.5.
            Assert.Equal(5, UtilityB.GetSL(1000, 300, 0.3));
            Assert.Equal(4, UtilityB.GetSL(1000, 300, 0.5));
            // 900 at 300 divides exactly, so the count is 3 steps + 1 = 4 with no part step; a
            // zero length gives 0, not 1.
            Assert.Equal(4, UtilityB.GetSL(900, 300));
            Assert.Equal(0, UtilityB.GetSL(0, 300));
        }

        [Fact]
        public void GetLen_1_RaisesToTenOnlyWhenAsked()
        {
            // 1794.2 is raised to 1800, and a length already on a ten stays as it is; with false,
            // the fraction is dropped to 1794.
            Assert.Equal(1800, UtilityB.GetLen_1(1794.2, true));
            Assert.Equal(1800, UtilityB.GetLen_1(1800, true));
            Assert.Equal(1794, UtilityB.GetLen_1(1794.2, false));
        }

        [Fact]
        public void TypedInput_TakesNumbersOut()
        {
            string t = "120|7";
            // The values on both sides of the | come back together, in order.
            Assert.Equal(new uint[] { 120, 7 }, UtilityB.GetUInt(ref t));
            t = "135°300+50";
            // The number before ° is taken out, and the rest stays in t, ready for the next read.
            Assert.Equal(135, UtilityB.GetLen_4(ref t));
            Assert.Equal("300+50", t);
            t = "-1200半";
            // A leading minus sign is kept with the number.
            Assert.Equal(-1200, UtilityB.GetLen_2(ref t));
            Assert.Equal("半", t);
        }
    }
}
