using CADTool;
using Xunit;

namespace CADToolTests
{
    public class RebarTests
    {
        [Fact]
        public void LabelsSplitIntoTheirParts()
        {
            var g = new GangJinS("8C12(2)a150");
            Assert.Equal(new object[] { 8, "C", 12, 2, 150, 0, "C12" }, new object[] { g.gs, g.jb, g.zj, g.zhishu, g.jj1, g.jj2, g.gg });
            var h = new HoopRebar(" A8@100/200+2");
            Assert.Equal(new object[] { 0, "A", 8, 100f, 200f, 2 }, new object[] { h.gs, h.jb, h.zj, h.jj1, h.jj2, h.fjgs });
            // A second bar group after "/" is no spacing.
            Assert.Equal(0f, new HoopRebar("20C10@150/10C20").jj2);
            // No grade letter: diameter ^ spacing.
            g = new GangJinS("32^200");
            Assert.Equal(new object[] { "", 32, 200 }, new object[] { g.jb, g.zj, g.jj1 });
            // Column bars count every group; a spiral without a count is one bar.
            var c = new ColumnRebar("4B25+2B22");
            Assert.Equal(new object[] { 6, "B", 25, "B25" }, new object[] { c.gs, c.jb, c.zj, c.gg });
            Assert.Equal(1, new ColumnRebar("A8@100").gs);
        }

        [Theory]
        [InlineData("HRB400")]
        [InlineData("")]
        [InlineData("@150")]
        public void TextThatIsNoLabelLeavesEverythingEmpty(string text)
        {
            var g = new GangJinS(text);
            var h = new HoopRebar(text);
            var c = new ColumnRebar(text);
            Assert.Equal(new object[] { 0, 0, 0, "", "" }, new object[] { g.zj, g.gs, g.jj1, g.jb, g.gg });
            Assert.Equal(new object[] { 0, 0f, "" }, new object[] { h.zj, h.jj1, h.gg });
            Assert.Equal(new object[] { 0, 0, "" }, new object[] { c.zj, c.gs, c.gg });
        }
    }
}
