/*
 * Checks how a beam mark is split into number prefix, name, size, stirrup spacings, top and bottom
 * main bars and height offset. It also checks how a beam type comes from a name, and that a mark
 * survives a file round trip.
 */
using Grand;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class BeamFocusTests
    {
        const string Mark = "1-KL1(2) 300x600 C8@100/200(2) 2C25;4C22 G4C12 HEIGHT(-50)";

        [Fact]
        public void MarkIsPeeledIntoItsParts()
        {
            var f = new RooBeamFocus(Mark);
            Assert.Equal("1-", f.BianHao);
            Assert.Equal("KL1", f.Name);
            Assert.Equal("300x600", f.Size.ToString());
            Assert.Equal(100, f.RingInfo.JJ1);
            Assert.Equal(200, f.RingInfo.JJ2);
            Assert.Equal("2C25", f.TopMain);
            Assert.Equal("4C22", f.ButMain);
            // The HEIGHT(-50) part ends up in Weight.
            Assert.Equal(-50, f.Weight);
        }

        [Fact]
        public void TypeFromNameAndNoBarGroup()
        {
            Assert.Equal(BeamType.KL, BeamFocus.ExtType("KL12"));
            Assert.Equal(BeamType.未知, BeamFocus.ExtType("ABC"));
            string text = "300x600 C8@100/200(2)";
            // Text with a size and stirrups but no bar group yields null in both forms, and the
            // text is left as it was.
            Assert.Null(BeamFocus.Extract(ref text, true));
            Assert.Null(BeamFocus.Extract(ref text));
            Assert.Equal("300x600 C8@100/200(2)", text);
        }

        [Fact]
        public void FocusWrittenAndReadBackIsEqual()
        {
            var f = new RooBeamFocus(Mark);
            var back = f.CloneViaFile();
            Assert.Equal(f.ToString(), back.ToString());
            Assert.Equal(f.Weight, back.Weight);
        }
    }
}
