using System.Linq;
using EvroZo;
using Xunit;

namespace EvroZoTests
{
    public class ColumnPierTests
    {
        static ColumnPier_1 Place(GouJianControl panel, Desk d)
        {
            Desk.Press(panel, "btn_LkLm_Click");
            d.Click(3000, 2000);
            d.WaitDone();
            return d.Canvas.OfType<ColumnPier_1>().Single();
        }

        [Fact]
        public void Placed_ListsItsBarsWithTheirEnds()
        {
            var panel = new GouJianControl();
            using (var d = new Desk(panel))
            {
                var pier = Place(panel, d);
                // The flange and web bars, typed on the pier's own texts.
                Assert.True(pier.ReceiveInput("C12@150", 9) && pier.ReceiveInput("C10@200", 10));
                string[][] rows = pier.WriteSheet().Cast<string[]>().ToArray();
                // Both ends of the flange bar: the 315 leg turned up the 45° haunch (end code 04).
                Assert.Equal(new[] { "开,0404", "315,,1;,315", "C12", "14" }, rows[0].Skip(1).Take(4));
                Assert.Equal("C10", rows[1][3]);
            }
        }

        [Fact]
        public void TiesOnASmallWing_AreNotListed()
        {
            var panel = new GouJianControl();
            using (var d = new Desk(panel))
            {
                var pier = Place(panel, d);
                // Ties are neither drawn nor listed on a wing of 50 or less.
                pier.MoveGripPoints(new Snow.CheckBoxGrip(new Grand.Point2d(0, 0), "", 100, false, 1, false), new Grand.Vector3d());
                Assert.True(pier.ReceiveInput("40", 1));
                int plain = pier.WriteSheet().Count;
                Assert.True(pier.ReceiveInput("300", 1));
                pier.MoveGripPoints(new Snow.CheckBoxGrip(new Grand.Point2d(0, 0), "", 100, true, 1, false), new Grand.Vector3d());
                Assert.True(pier.ReceiveInput("40", 1));
                Assert.Equal(plain, pier.WriteSheet().Count);
            }
        }
    }
}
