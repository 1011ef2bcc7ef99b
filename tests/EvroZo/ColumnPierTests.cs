using System.Linq;
using EvroZo;
using Xunit;

namespace EvroZoTests
{
    public class ColumnPierTests
    {
        [Fact]
        public void Placed_ListsItsBarsWithTheirEnds()
        {
            var panel = new GouJianControl();
            using (var d = new Desk(panel))
            {
                Desk.Press(panel, "btn_LkLm_Click");
                d.Click(3000, 2000);
                d.WaitDone();
                var pier = d.Canvas.OfType<ColumnPier_1>().Single();
                // The flange and web bars, typed on the pier's own texts.
                Assert.True(pier.ReceiveInput("C12@150", 9) && pier.ReceiveInput("C10@200", 10));
                string[][] rows = pier.WriteSheet().Cast<string[]>().ToArray();
                // Both ends of the flange bar: the 315 leg turned up the 45° haunch (end code 04).
                Assert.Equal(new[] { "开,0404", "315,,1;,315", "C12", "14" }, rows[0].Skip(1).Take(4));
                Assert.Equal("C10", rows[1][3]);
            }
        }
    }
}
