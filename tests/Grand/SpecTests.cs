/*
 * Tests the rebar-spec value types. They are extracted from surrounding text, printed back, cast
 * from strings, converted to and from bytes and streams, and turned into and out of CAD glyph
 * text. The tests also cover bar counts for a length and spacing, bend deductions, and the type
 * converters' handling of bad text. Each test is independent apart from the static Nothing string.
 */
using System;
using Grand;
using Xunit;

namespace GrandTests
{
    public class SpecTests
    {
        [Fact]
        public void Extract_FirstMatch_CutOnlyWithReplace()
        {
            string t = "KL1 C12@150 A8@200";
            // Without replace, the first match is returned and the text is left as it was.
            Assert.Equal("C12@150", JB_ZJ_JJ.Extract(ref t, false).ToString());
            Assert.Equal("KL1 C12@150 A8@200", t);
            // With replace, the match is cut out of the text, so the next call finds the second
            // spec.
            Assert.Equal("C12@150", JB_ZJ_JJ.Extract(ref t, true).ToString());
            Assert.Equal("A8@200", JB_ZJ_JJ.Extract(ref t, true).ToString());
            // Each cut leaves the surrounding spaces behind: "KL1 " plus the space before "A8@200"
            // gives two trailing spaces.
            Assert.Equal("KL1  ", t);
            // When no spec is left, the result is null and the text is not touched.
            Assert.Null(JB_ZJ_JJ.Extract(ref t, true));
            Assert.Equal("KL1  ", t);
        }

        /// <summary>
        /// The spec is wrapped in other words, so it must be found mid-text. Its ToString must then
        /// print exactly the original text. The lambda's ref acts on its own parameter only.
        /// </summary>
        static void RoundTrip<T>(string text, Func<string, T?> extract) where T : struct
        {
            string t = "x " + text + " y";
            T? v = extract(t);
            Assert.True(v.HasValue, text);
            Assert.Equal(text, v.Value.ToString());
        }

        [Fact]
        public void EachSpec_ParsesAndPrintsBack()
        {
            RoundTrip("B20", s => JB_ZJ.Extract(ref s, true));
            RoundTrip("C8/10@200", s => JB_2ZJ_JJ.Extract(ref s, true));
            RoundTrip("C25/B22", s => JB_2ZJ.Extract(ref s, true));
            RoundTrip("A8@100/200", s => JB_2ZJ_2JJ.Extract(ref s, true));
            RoundTrip("C8/10@100/200(2)", s => JB_2ZJ_2JJ_BTE.Extract(ref s, true));
            RoundTrip("12C16", s => SL_JB_ZJ.Extract(ref s, true));
            RoundTrip("4C25/22", s => SL_JB_2ZJ.Extract(ref s, true));
            RoundTrip("C12", s => JoinOptions.Extract(ref s, true));
            RoundTrip("4C12", s => SlotJoinOptions.Extract(ref s, true));
            RoundTrip("A8", s => PileSettings.Extract(ref s, true));
            RoundTrip("2180~2620", s => SLength.Extract(ref s, 1, true));
            // Comma forms of the old EvroZo printing are still read; no grade reads as grade A.
            Assert.Equal("C12/10@150", ((JB_2ZJ_JJ)"C12,10,150").ToString());
            Assert.Equal("A8@150", ((JB_2ZJ_2JJ)"8@150").ToString());
            // Nothing is a field so it can be passed by ref. Its text holds no count-and-diameter
            // spec, so the result is null.
            Assert.Null(SL_JB_ZJ.Extract(ref Nothing, true));
        }

        /// <summary>
        /// Static, because the ref argument needs a variable that the lambda-free call can reach.
        /// </summary>
        static string Nothing = "no bars here";

        [Fact]
        public void Replace_GlyphsAndLettersBothWays()
        {
            // True maps the "%%132" code and Φ to the letters C and A.
            Assert.Equal("C12@150 A8", JB.Replace("%%13212@150 Φ8", true));
            // False maps letters back to glyph codes only where a diameter follows: "CAD" is left
            // as it is.
            Assert.Equal("%%13212@150 CAD", JB.Replace("C12@150 CAD", false));
        }

        [Fact]
        public void Bytes_And_Stream_RoundTrip()
        {
            // Sizes the 010 files read back: 5 bytes per stirrup spec (Shape, Arounds, LeadWire), 2 per JB_ZJ (PillarVert).
            JB_2ZJ_2JJ_BTE a = "C8/10@100/200(2)";
            Assert.Equal(5, a.GetBytes().Length);
            // Building from the bytes must give back an equal spec.
            Assert.True(a == new JB_2ZJ_2JJ_BTE(a.GetBytes()));
            // The two-spacing stirrup converts to the plain two-spacing spec, whose bytes are also
            // five.
            JB_2ZJ_2JJ s = a;
            Assert.True(s == new JB_2ZJ_2JJ(s.GetBytes()) && s.GetBytes().Length == 5);
            JB_ZJ z = "B20";
            Assert.True(z == JB_ZJ.To(z.GetBytes()) && z.GetBytes().Length == 2);
            FStream f = new FStream();
            JB_ZJ_JJ b = "C12@150";
            b.Write(f);
            // The stream is rewound after writing so that Read starts at the spec.
            f.Position = 0;
            Assert.True(b == JB_ZJ_JJ.Read(f));
        }

        [Fact]
        public void Counts_And_BendDeduction()
        {
            // 900 net at 200: 4 gaps and 100 left, more than 0.3 × 200, so one more gap: 6 bars.
            Assert.Equal(6, JB.GetSL(1000, 200, 100, 0.3f));
            // With 150 taken off, 850 holds 4 gaps and leaves 50, which is under 60, so no gap is
            // added: 5 bars.
            Assert.Equal(5, JB.GetSL(1000, 200, 150, 0.3f));
            Assert.Equal(2.0, ZJ.Koujian(90), 6);
            Assert.Equal(2.5, ZJ.Koujian(-225), 6);
        }

        [Fact]
        public void Converters_BadTextGivesDefault()
        {
            // Text with no spec gives the type's default rather than an exception.
            Assert.Equal(default(JB_ZJ), new JB_ZJConverter().ConvertFrom(null, null, "no spec"));
            Assert.Equal(new JB_ZJ(3, 12), new JB_ZJConverter().ConvertFrom(null, null, "C12"));
            // "C12" has no spacing, so the spacing spec's converter falls back to its default.
            Assert.Equal(default(JB_2ZJ_JJ), new JB_2ZJ_JJConverter().ConvertFrom(null, null, "C12"));
        }

        [Fact]
        public void Converters_DescribeASpecForTheDesigner()
        {
            var spec = new JB_2ZJ_JJ("C8/10@200");
            // The instance descriptor is what the designer uses to rebuild the value, and invoking
            // it must give an equal spec.
            var d = (System.ComponentModel.Design.Serialization.InstanceDescriptor)new JB_2ZJ_JJConverter().ConvertTo(spec, typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor));
            Assert.Equal(spec, d.Invoke());
        }
    }
}
