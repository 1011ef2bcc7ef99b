using Grand;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class SetupRuleTests
    {
        [Fact]
        public void AnchorageIsRaisedToTheStoreMinimum()
        {
            var setup = new RooFingSetup();
            // No anchorage found: the store's minimum (250); a side bar of a secondary beam at least 15d.
            Assert.Equal(250, setup.CalcLae(BeamGangJinType.上部筋, "C25", 0, 500, BeamType.KL, 2, false, true)[0]);
            Assert.Equal(375, setup.CalcLae(BeamGangJinType.左腰筋, "C25", 0, 500, BeamType.次梁, 0, false, true)[0]);
        }
    }
}
