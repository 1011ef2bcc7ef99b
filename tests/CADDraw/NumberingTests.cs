/*
 * Checks BianHaoKey's number sorting and code stepping, PartSpec parsing and printing, and
 * Tools.GetQuantity's bar count, each a direct call on small inputs.
 */
using System.Collections.Generic;
using System.Linq;
using CADDraw.Bases;
using CADDraw.Control;
using CADDraw.Tool;
using Numbering;
using Xunit;

namespace CADDrawTests
{
    /// <summary>Numbering order and running numbers, bar specs of the plate shapes, bar counts over a range.</summary>
    public class NumberingTests
    {
        /// <summary>
        /// Implements IBianHao with only the BaiHao property.
        /// </summary>
        class Item : IBianHao
        {
            public string BaiHao { get; set; }
        }

        [Fact]
        public void NumbersSortByValueAndRunOnFromThePlus()
        {
            var items = new List<Item> { new Item { BaiHao = "A10" }, new Item { BaiHao = "B1" }, new Item { BaiHao = "A9a" }, new Item { BaiHao = "A9" } };
            // Sorts in place by the number's value, so A9 precedes A10; A9a follows A9, and B1
            // follows every A.
            BianHaoKey.SortByNumber(items);
            Assert.Equal(new[] { "A9", "A9a", "A10", "B1" }, items.Select(i => i.BaiHao));

            string next = "B09+";
            // The leading zero is dropped, "B09" becoming "B9", and the trailing plus advances
            // next to "B10+".
            Assert.Equal("B9", BianHaoKey.NormalizeCode(ref next));
            Assert.Equal("B10+", next);
            Assert.Equal("B10", BianHaoKey.NormalizeCode(ref next));
        }

        [Fact]
        public void PartSpecReadsGradeDiametersAndSpacing()
        {
            var s = new PartSpec("JBC_12±14#200#MM");
            // ToString drops the "JBC_" prefix and the trailing "#MM".
            Assert.Equal("C12±14#200", s.ToString());
            Assert.Equal("%%13212±14#200", s.ToSymbolString());
            Assert.True(s.IsTwo);
            Assert.Equal("C14", s[3].ToString());
            // Text outside this format prints as empty.
            Assert.Equal("", new PartSpec("C12@200").ToString());
            s.Repeats = -2000;
            Assert.Equal(1000, s.Repeats);
        }

        [Fact]
        public void BarCountOverARangeWithTheStartDistanceAtBothEnds()
        {
            // 3000 less 50 at each end is 2900; 2900 / 200 = 14.5 rounds up to 15 gaps, 16 bars;
            // 80 less 100 is negative and gives 0.
            Assert.Equal(16, Tools.GetQuantity(3000, 200, 50));   // 2900 / 200 = 14.5, up to 15 gaps
            Assert.Equal(15, Tools.GetQuantity(2900, 200, 50));   // exactly 14 gaps
            Assert.Equal(0, Tools.GetQuantity(80, 200, 50));
        }
    }
}
