/*
 * Drives the wall page's button handlers against a drawing window and checks the walls, bars and
 * wall points they leave, reaching the page's private controls and fields by reflection. Strip
 * adds a bearing strip through the tree's menu handler, types its width and vertical bar spec,
 * checks it and selects the second tab. Wall builds a wall holding one C12 bar of count 2, 600 off
 * its axis and 50 in from each end. Each test presses a button, feeds clicks, keys or a box, waits
 * with WaitDone, then asserts; several call PushRecord and check that the edit is taken back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvroZo;
using Grand;
using Snow;
using Xunit;

namespace EvroZoTests
{
    /// <summary>
    /// The page 墙计算 beside a drawing window, run with a bearing strip made in its second tab,
    /// given its specs and checked (the first tab's settings are read under other hidden keys
    /// than they are written: their numeric defaults hold).
    /// </summary>
    public class WallTests
    {
        /// <summary>
        /// Takes private and public instance members alike, since the page's controls, the wall's
        /// bar list and the modify form's text box are not public.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Reads a named instance field by reflection and casts it; a misspelt name makes GetField
        /// return null, so the GetValue call throws and the test fails at the lookup.
        /// </summary>
        static T F<T>(WallGrapControl page, string name) { return (T)typeof(WallGrapControl).GetField(name, Any).GetValue(page); }

        /// <summary>A new strip (the tree's menu item), its width and vertical bars typed into it, checked.</summary>
        static void Strip(WallGrapControl page, uint width, string lijin)
        {
            // The strip made here is read back on the next line as the tree's last root node, so
            // no other node may be added between the two.
            Desk.Press(page, "TSNewChengZaiTiao_Click");
            TreeNode node = F<TreeView>(page, "treeView1").Nodes.Cast<TreeNode>().Last();
            // The strip object sits in the node's Tag and is set through its Width property; a
            // null lijin leaves the vertical bar spec unset, which the Calc test uses to see the
            // refusal.
            node.Tag.GetType().GetProperty("Width").SetValue(node.Tag, width, null);
            if (lijin != null) node.Tag.GetType().GetProperty("LijinJB").SetValue(node.Tag, lijin, null);
            // The checked node and the second tab are what the Draw and Calc tests rely on to have
            // this strip's width and bars applied.
            node.Checked = true;
            F<TabControl>(page, "tabControl1").SelectedIndex = 1;
            // Closing the page would save the strips under a hidden file name (a token): not in a test.
            typeof(WallGrapControl).GetField("_Temp_IsChanged", Any).SetValue(page, false);
        }

        /// <summary>
        /// Returns the wall's own private list rather than a copy, so asserts see later edits made
        /// to the same wall.
        /// </summary>
        static List<SteelLine> Bars(WallGrap w)
        {
            return (List<SteelLine>)typeof(WallGrap).GetField("steellines", Any).GetValue(w);
        }

        static WallGrap Wall(double x1, double y1, double x2, double y2, uint w = 200)
        {
            Point2d p = new Point2d(x1, y1), q = new Point2d(x2, y2);
            // n is the unit direction from p to q, and off turns it a quarter turn and scales it
            // by -600: for a wall along +x at y 1500 the bar lies at y 900.
            Vector2d n = (q - p).Normal(), off = n.Rotate90() * -600;
            var wall = new WallGrap(p, q, w, 3000);
            // The bar is shortened by 50 at each end: for a wall from x 1000 to 4000 it runs from
            // 1050 to 3950, the same numbers the Draw test expects of a drawn wall.
            wall.AddSteelLine(new SteelLine(new SL_2JB_2ZJ(2, (JB_2ZJ)"C12"), p + n * 50 + off, q - n * 50 + off));
            return wall;
        }

        /// <summary>
        /// Two left clicks give the box corners and the right click ends the selection; which
        /// corner comes first decides the kind of box, as the Extend test notes.
        /// </summary>
        static void Box(Desk d, double x1, double y1, double x2, double y2)
        {
            d.Click(x1, y1);
            d.Click(x2, y2);
            d.Click(x2, y2, MouseButtons.Right);
        }

        [Fact]
        public void Draw_TwoWallsFromPickedPoints_WidthAndBarsFromTheCheckedStrip()
        {
            var page = new WallGrapControl();
            using (var d = new Desk(page))
            {
                FreeDrawTests.Exact(d);
                Strip(page, 300, "C12@200");
                // The three clicks give two walls, (1000,1500) to (4000,1500) and (4000,1500) to
                // (4000,2800); Escape ends the chain.
                page.button1_Click(null, EventArgs.Empty);
                d.Click(1000, 1500);
                d.Click(4000, 1500);
                d.Click(4000, 2800);
                d.Key(Keys.Escape);
                d.WaitDone();
                var walls = d.Canvas.OfType<WallGrap>().ToArray();
                Assert.Equal(new uint[] { 300, 300 }, walls.Select(w => w.Width));
                Assert.Equal(new uint[] { 3000, 3000 }, walls.Select(w => w.Height));
                Assert.All(walls, w => Assert.Single(Bars(w)));
                // Less the end cover 50 at both ends, 位置偏移 600 off the axis.
                SteelLine a = Bars(walls[0])[0], b = Bars(walls[1])[0];
                Assert.Equal(new[] { 1050.0, 900, 3950, 900 }, new[] { a.StartPoint.X, a.StartPoint.Y, a.EndPoint.X, a.EndPoint.Y }.Select(x => Math.Round(x)));
                // The second wall is 1300 long from y 1500 to 2800, so its bar is 1300 less 50 at
                // each end, 1200.
                Assert.Equal(1200, Math.Round(b.Vector.Length()));
            }
        }

        [Fact]
        public void Calc_RefusesAStripWithoutVerticalBars_ThenLaysBarsAndWallPointIntoTheMetWall()
        {
            var page = new WallGrapControl();
            using (var d = new Desk(page))
            {
                FreeDrawTests.Exact(d);
                WallGrap a = Wall(1000, 1500, 4000, 1500, 300), b = Wall(4000, 200, 4000, 2800, 300);
                d.Canvas.AddEntityS(new Entity[] { a, b });
                Strip(page, 300, null);
                // With no vertical bar spec, the command leaves a single entry in d.Books and
                // draws nothing: the canvas still holds only the two walls.
                page.button2_Click(null, EventArgs.Empty);
                Assert.Single(d.Books);
                Assert.Equal(2, d.Canvas.Count());

                Strip(page, 300, "C12@200");
                page.button2_Click(null, EventArgs.Empty);
                // The box spans x 900 to 3700 and y 1300 to 1700, so it crosses wall A's axis at y
                // 1500 but does not reach wall B at x 4000.
                Box(d, 3700, 1700, 900, 1300);
                d.WaitDone();
                // A runs into B: its bar to B's far face (4150) less the cover, its wall point to B's near face.
                SteelLine bar = Bars(a)[0];
                Assert.Single(Bars(a));
                // B is 300 wide at x 4000, so its faces stand at 3850 and 4150: A's bar ends at
                // 4150 less the cover 50, 4100, and its wall point at 3850.
                Assert.Equal(new[] { 1050.0, 4100 }, new[] { bar.StartPoint.X, bar.EndPoint.X }.Select(x => Math.Round(x)));
                var pt = d.Canvas.OfType<WallGrapPoint>().Single();
                Assert.Equal(new[] { 1000.0, 3850 }, new[] { pt.StartPoint.X, pt.EndPoint.X }.Select(x => Math.Round(x)));
                Assert.Equal("C12@200", pt.JBZJ);
                Assert.Equal(50u, pt.QB);
                // B's own bar, from 200 to 2800 less 50 at each end, keeps its length of 2500.
                Assert.Equal(2500, Math.Round(Bars(b)[0].Vector.Length()));
            }
        }

        [Fact]
        public void Extend_WallEndAndItsBarToAPickedBoundary()
        {
            var page = new WallGrapControl();
            using (var d = new Desk(page))
            {
                FreeDrawTests.Exact(d);
                // A slanting wall: sliding its end along its axis once turned its bars by NaN.
                WallGrap a = Wall(500, 600, 3000, 1400);
                d.Canvas.AddEntityS(new Entity[] { a, new DbLine(new Point3d(5000, 100, 0), new Point3d(5000, 2900, 0)) });
                // The first box picks the boundary line at x 5000; the two clicks after it box the
                // wall's end and its bar.
                page.button4_Click(null, EventArgs.Empty);
                Box(d, 5100, 2000, 4900, 1000);
                // A box right to left takes what it crosses: the wall's end and its bar.
                d.Click(3400, 1600);
                d.Click(2800, 600);
                d.Key(Keys.Escape);
                d.WaitDone();
                // The end slides along the axis, whose slope is 800/2500 = 0.32: from (3000,1400)
                // out to x 5000 it rises 2000 x 0.32 = 640, to y 2040, while the start stays at x
                // 500.
                Assert.Equal(new[] { 5000.0, 2040 }, new[] { a.EPoint.X, a.EPoint.Y }.Select(x => Math.Round(x)));
                Assert.Equal(500, Math.Round(a.SPoint.X));
                SteelLine bar = Bars(a)[0];
                // The bar keeps its 50 end cover and its 600 offset: n is about (0.952, 0.305), so
                // its start is 500 + 47.6 + 182.9, which rounds to 730, and its new end is 5000 -
                // 47.6 + 182.9, which rounds to 5135.
                Assert.Equal(new[] { 730.0, 5135 }, new[] { bar.StartPoint.X, bar.EndPoint.X }.Select(x => Math.Round(x)));
                d.Canvas.PushRecord();
                // One PushRecord takes the whole extension back, putting the end at x 3000 again.
                Assert.Equal(3000, Math.Round(a.EPoint.X));
            }
        }

        [Fact]
        public void RemoveBar_ByClick_UndoneByTheCanvas()
        {
            var page = new WallGrapControl();
            using (var d = new Desk(page))
            {
                FreeDrawTests.Exact(d);
                WallGrap a = Wall(1000, 1500, 4000, 1500);
                d.Canvas.AddEntity(a);
                page.button3_Click(null, EventArgs.Empty);
                // The click lands on the bar, which lies 600 below the wall's axis at y 1500.
                d.Click(2500, 900);
                d.WaitDone();
                Assert.Empty(Bars(a));
                d.Canvas.PushRecord();
                // The wall is looked up on the canvas again, so the restored bar is read from
                // whatever wall object the canvas holds after the undo.
                Assert.Single(Bars(d.Canvas.OfType<WallGrap>().Single()));
            }
        }

        [Fact]
        public void ModifyForm_CountGoesToTheSelectedWallsOnly()
        {
            var page = new WallGrapControl();
            using (var d = new Desk(page))
            using (var answer = new Timer { Interval = 50 })
            {
                FreeDrawTests.Exact(d);
                WallGrap a = Wall(1000, 1500, 4000, 1500), b = Wall(1000, 2800, 4000, 2800);
                d.Canvas.AddEntityS(new Entity[] { a, b });
                // button5_Click waits on a modal form, so a timer answers it: each tick looks for
                // the WallModifyForm, types count 5, runs its validation handler and closes it
                // with OK, and ticks before the form appears return early.
                answer.Tick += (s, e) =>
                {
                    var f = OpenWindows.All().OfType<WallModifyForm>().FirstOrDefault();
                    if (f == null) return;
                    var te = (TextBox)typeof(WallModifyForm).GetField("Te", Any).GetValue(f);
                    te.Text = "5";
                    typeof(WallModifyForm).GetMethod("Te_Validating", Any).Invoke(f, new object[] { te, new System.ComponentModel.CancelEventArgs() });
                    f.DialogResult = DialogResult.OK;
                };
                answer.Start();
                page.button5_Click(null, EventArgs.Empty);
                answer.Stop();
                // The box covers x 800 to 4200 and y 300 to 2100: it reaches wall A and its bar at
                // y 900, but not wall B, whose axis is at 2800 and bar at 2200, so B keeps count
                // 2.
                Box(d, 800, 300, 4200, 2100);
                d.WaitDone();
                Assert.Equal(5, Bars(a)[0].SL);
                Assert.Equal(2, Bars(b)[0].SL);
            }
        }

        [Fact]
        public void SpecText_WithSL2AndASecondDiameter_IsReadByTheWallModifyAndTheBarLabel()
        {
            WallGrap w = Wall(1000, 1500, 4000, 1500);
            SteelLine bar = Bars(w)[0];
            bar.JBZJ = new SL_2JB_2ZJ(2, (JB_2ZJ)"C12") { SL2 = 3 };
            // The fifth argument is null here and the C12 bar is still changed: the two-diameter
            // spec C14/16 replaces C12, and the count 2 and SL2 3 are kept.
            Assert.True(w.Modify(null, null, (JB_2ZJ)"C14/16", null, null));
            Assert.Equal("2~3⊙C14|16", bar.JBZJString);
            // Picked by that two-diameter spec and set back to one diameter.
            Assert.True(w.Modify(null, null, (JB_2ZJ)"C14", null, (JB_2ZJ)"C14/16"));
            Assert.Equal("2~3⊙C14", bar.JBZJString);
            // The bar's spec label typed over, a remark after the spec.
            Assert.True(bar.ReceiveInput("3C10@200", new Tuple<int, int, object>(1, 1, bar)));
            Assert.Equal(new[] { "3C10", "@200" }, new[] { bar.JBZJString, bar.BZstring });
        }

        [Fact]
        public void TieSpec_KeepsItsSpacingsAndIsListedOverTheCrossedStretch()
        {
            WallGrap w = Wall(0, 0, 4000, 0);
            // Setting LaGou drops the 拉钩 prefix and keeps the diameter and both spacings.
            w.LaGou = "拉钩φ6@600*600";
            Assert.Equal("φ6@600*600", w.LaGou);
            var rows = new List<object>();
            w.GetLiaoBiao_2(rows, new List<SegmentLine2d> { new SegmentLine2d(1000, 0, 3400, 0) }, true);
            // 5 along the stretch by 5 up the storey (2600 at 600), staggered: 25 + 4 x 4.
            Assert.Equal(new[] { "", "钢筋拉钩", "200", "A6", "41", "Φ14@600-600", "" }, (string[])rows.Single());
        }

        [Fact]
        public void GridMenu_OnThePresetGridWithNoPresetPicked_StaysShut()
        {
            var page = new WallGrapControl();
            using (var d = new Desk(page))
            {
                var menu = F<ContextMenuStrip>(page, "contextMenuStrip1");
                var grid = F<PropertyGrid>(page, "propertyGrid1");
                // As a right click on the grid opens it (Mono's ContextMenuStrip learns its source control from the click).
                typeof(ContextMenuStrip).GetMethod("SetSourceControl", Any).Invoke(menu, new object[] { grid });
                // The menu is shown as a right click would show it; Visible staying false shows
                // that its opening was cancelled, and Close is called in either case.
                menu.Show(grid, new System.Drawing.Point(5, 5));
                Assert.False(menu.Visible);
                menu.Close();
            }
        }
    }
}
