/*
 * Checks that a Show window setting built from "mode|width|height" text prints back to text it
 * parses again, that text without that form falls back to landscape, and that ApplyToForm gives
 * the form that width and keeps it on top.
 */
using System.Windows.Forms;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class ShowTests
    {
        [Fact]
        public void WindowSettingRoundTripsAndSizesTheForm()
        {
            var s = new Show(new Show("手动|800|600").ToString());
            Assert.False(s.IsLandscape);
            Assert.Equal(800, s.Width);
            Assert.Equal(600, s.Height);
            Assert.NotNull(s.GetIconImage());
            // A string without the parts falls back to landscape.
            Assert.True(new Show("bad").IsLandscape);
            using (var f = new Form())
            {
                s.ApplyToForm(f);
                Assert.Equal(800, f.Width);
                Assert.True(f.TopMost);
            }
        }
    }
}
