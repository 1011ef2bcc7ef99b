/*
 * Drives the schedule tool through the Desk harness. A red bar with a joint is placed on the
 * canvas. In the first test, members are made by pressing the 构件 panel's handlers and clicking
 * points. OutLiaoBiaoTool.Draw is then started as a canvas command and a window is picked around
 * everything. The first test checks the two HTML books that Desk collects and that the scheduled
 * bar ends White. The second test ends the pick with Escape and checks that no temp book is
 * written and the bar stays Red.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EvroZo;
using Grand;
using Xunit;

namespace EvroZoTests
{
    /// <summary>生成四线表 (OutLiaoBiaoTool.Draw, as the host starts it) on members made by the 构件 tab's buttons.</summary>
    public class ScheduleTests
    {
        static SteelLine Bar()
        {
            // Bar G1 runs along y 2800 from x 500 to 5500, so it is 5000 long, and is made of two
            // C20 bars; its Red colour is what the tests watch change.
            var bar = new SteelLine(new SL_2JB_2ZJ(2, (JB_2ZJ)"C20"), new Point2d(500, 2800), new Point2d(5500, 2800)) { NumString = "G1", Color = Color.Red };
            // AddJoint reports whether the joint was placed at the bar's midpoint, so a refused
            // joint fails here rather than silently changing the schedule rows.
            Assert.True(bar.AddJoint(JointType.Daje, 500, new Point2d(3000, 2800)));
            return bar;
        }

        [Fact]
        public void BarFlightAndRoad_GiveBarAndSheetRows_ThenTheRoadsGroupedReport()
        {
            var panel = new GouJianControl();
            using (var d = new Desk(panel))
            {
                // These settings are made before btn_AT_Click and btn_YM_Click are pressed; KL1
                // and C8 then reappear in the second book's header and rows.
                ConfigKeeper.SetValue("BeamName", "KL1");
                ConfigKeeper.SetValue("GujinRing", BeamRing.Parse("C8@150"));
                ConfigKeeper.SetValues("GujingDelete", new[] { "L1200" });
                var bar = Bar();
                d.Canvas.AddEntity(bar);
                Desk.Press(panel, "btn_AT_Click");
                d.Click(1000, 500);
                d.WaitDone();
                // 画骨径 asks for its settings first: the dialog is answered OK.
                using (var ok = new Timer { Interval = 50 })
                {
                    // The WinForms timer ticks on the message loop that the modal dialog pumps, so
                    // setting DialogResult closes the dialog as OK; without it the press would
                    // wait on the dialog.
                    ok.Tick += (s, e) => { if (HuaGuJingForm.GForm != null && HuaGuJingForm.GForm.Visible) HuaGuJingForm.GForm.DialogResult = DialogResult.OK; };
                    ok.Start();
                    Desk.Press(panel, "btn_YM_Click");
                }
                d.Click(500, 2400);
                d.Click(2500, 2400);
                d.Key(Keys.Escape);
                d.WaitDone();
                // The two clicks far out on either side frame every entity in a window, and the
                // right click ends the selection.
                d.Canvas.Command(OutLiaoBiaoTool.Draw, true);
                d.Click(-50000, -50000);
                d.Click(50000, 50000);
                d.Click(0, 0, MouseButtons.Right);
                d.WaitDone();
                // One book holds the bar and sheet rows, the other the rows grouped under the KL1
                // header, in that order.
                Assert.Equal(2, d.Books.Count);
                Assert.Contains("<td>G1</td>", d.Books[0]);
                Assert.Contains(">梯段板</th>", d.Books[0]);
                Assert.Contains("<td>梯段板</td><td>1460</td>", d.Books[0]);
                Assert.Contains(">KL1</th>", d.Books[1]);
                Assert.Contains("<td>箍筋2</td><td>C8</td>", d.Books[1]);
                // A finished schedule leaves the bar White; the cancelled run below leaves it Red.
                Assert.Equal(Color.White, bar.Color);
            }
        }

        [Fact]
        public void CancelledSelection_WritesNothing_KeepsColours()
        {
            // A bare Panel is enough here because no member buttons are pressed.
            using (var d = new Desk(new Panel()))
            {
                var bar = Bar();
                d.Canvas.AddEntity(bar);
                string book = Path.Combine(Path.GetTempPath(), "钢筋料表.html");
                // The book is deleted first, so the File.Exists check below can only see a file
                // written by this run.
                File.Delete(book);
                d.Canvas.Command(OutLiaoBiaoTool.Draw, true);
                d.Click(-500, -500);
                d.Click(6500, 3500);
                // Escape takes the place of the confirming right click, so the tool stops without
                // writing anything.
                d.Key(Keys.Escape);
                d.WaitDone();
                Assert.False(File.Exists(book));
                Assert.Equal(Color.Red, bar.Color);
            }
        }
    }
}
