/*
 * Checks the beam annotation parsers. Each Extract takes the text by ref, removes its own piece
 * and returns null once none is left, so several of them can peel one annotation in turn. The
 * converters read the same forms from plain strings.
 */
using Grand;
using Xunit;

namespace GrandTests
{
    public class BeamSpecTests
    {
        [Fact]
        public void BeamSize_ExtractAndConverter()
        {
            string t = "KL1(2) 300x600/500";
            // With false the text is left whole. The default call below removes the size and keeps
            // the rest.
            BeamSize s = BeamSize.Extract(ref t, false).Value;
            // With heights 600 and 500, MaxHeight is the larger one, 600.
            Assert.Equal(new[] { 300, 600, 500, 600 }, new[] { s.Width, s.Height1, s.Height2, s.MaxHeight });
            Assert.Equal("KL1(2) 300x600/500", t);
            Assert.Equal("300x600/500", BeamSize.Extract(ref t).ToString());
            Assert.Equal("KL1(2) ", t);
            Assert.Null(BeamSize.Extract(ref t));

            var c = new BeamSizeConverter();
            Assert.True(c.CanConvertFrom(typeof(string)));
            // The converter also accepts * as the separator and prints it back as x.
            Assert.Equal("250x500", c.ConvertFrom("250*500").ToString());
        }

        [Fact]
        public void Ring_BothFormsAndLegsPerZone()
        {
            string t = "C8@100/200(2)";
            BeamRing r = BeamRing.Extract(ref t).Value;
            Assert.Equal(new[] { 100, 200, 2 }, new[] { r.JJ1, r.JJ2, r.Zhi });
            Assert.Equal("C8", r.JbZj.ToString());
            Assert.Equal("@100/200(2)", r.BZString());
            Assert.Equal("", t);

            t = "C10-150-4G"; // the text 015 GuJinData builds
            r = BeamRing.Extract(ref t).Value;
            // The dash form has a single spacing, so the second is 0, and the 4 before G is the
            // count.
            Assert.Equal(new[] { 150, 0, 4 }, new[] { r.JJ1, r.JJ2, r.Zhi });

            BeamRing2 r2 = (BeamRing2)new BeamRingConverter2().ConvertFrom("C10@100/200(4/2)");
            // The bracket (4/2) gives a separate count for each zone: 4 and 2.
            Assert.Equal(new[] { 4, 2 }, new[] { r2.Zhi1, r2.Zhi2 });
            Assert.Equal("C10@100/200(4/2)", r2.ToString());
        }

        [Fact]
        public void Annotation_PeeledInCallersOrder()
        {
            // 015 RooBeamFocus: Rachel, (name), Twist, YeSize, Size, stirrups, then the main bars are left.
            string t = JB.Replace("KL1(2) 300x600 Y500x250 C8@100/200(2) 2C25;4C25 N4C12 LA6@400", true);
            BeamRachel rachel = BeamRachel.Extract(ref t).Value;
            BeamTwist twist = BeamTwist.Extract(ref t).Value;
            BeamYeSize ye = BeamYeSize.Extract(ref t).Value;
            BeamSize size = BeamSize.Extract(ref t).Value;
            BeamRing2 ring = BeamRing2.Extract(ref t).Value;

            Assert.Equal("LA6@400", rachel.ToString());
            Assert.True(twist.IsN && twist.IsSL && twist.SL == 4);
            Assert.Equal("N4C12", twist.ToString());
            Assert.Equal(BeamYeType.竖向加腋, ye.Type);
            Assert.Equal(new[] { 500, 250 }, new[] { ye.Width, ye.Height });
            Assert.Equal("300x600", size.ToString());
            Assert.Equal("C8@100/200(2)", ring.ToString());
            // Whitespace is collapsed because removing pieces leaves gaps of varying width.
            Assert.Equal("KL1(2) 2C25;4C25", System.Text.RegularExpressions.Regex.Replace(t.Trim(), @"\s+", " "));
        }
    }
}
