using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvroZo;
using Grand;
using Xunit;

namespace EvroZoTests
{
    /// <summary>The page 钢筋修改 beside a drawing window; its grid's context menu runs on bars drawn there.</summary>
    public class XuGaiTests
    {
        static IEnumerable<GridItem> Flat(GridItem g) { return new[] { g }.Concat(g.GridItems.Cast<GridItem>().SelectMany(Flat)); }

        /// <summary>Opens the grid's context menu on the row (a property's name) and clicks the item; then picks all bars.</summary>
        static void Menu(Desk d, XuGaiControl page, string row, string item, bool again = true)
        {
            var grid = (PropertyGrid)typeof(XuGaiControl).GetField("propertyGrid1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            grid.SelectedGridItem = Flat(root).First(g => g.PropertyDescriptor != null && g.PropertyDescriptor.Name == row);
            // As a right click on the grid opens it (Mono's ContextMenuStrip learns its source control from the click).
            typeof(ContextMenuStrip).GetMethod("SetSourceControl", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid.ContextMenuStrip, new object[] { grid });
            grid.ContextMenuStrip.Show(grid, new Point(5, 5));
            grid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == item).PerformClick();
            grid.ContextMenuStrip.Close();
            d.Click(-500, -500);
            d.Click(6500, 3500);
            if (again) d.Key(Keys.Escape);
            d.WaitDone();
        }

        static SteelLine Bar(double y, double len, string spec = "C20")
        {
            return new SteelLine(new SL_2JB_2ZJ(2, (JB_2ZJ)spec), new Point2d(500, y), new Point2d(500 + len, y));
        }

        [Fact]
        public void Renumbering_ByPick_Batch_AndLadder_EachUndoneInOneStep()
        {
            var page = new XuGaiControl();
            using (var d = new Desk(page))
            {
                var bars = new[] { Bar(500, 3000), Bar(1000, 3000), Bar(1500, 4000, "C25") };
                d.Canvas.AddEntityS(bars);
                page.Setup.BHao = "A09";
                Menu(d, page, "BHao", "修改编号");
                // The pick gives the bars last drawn first.
                Assert.Equal(new[] { "A11", "A10", "A09" }, bars.Select(b => b.NumString));
                Assert.Equal("A12", page.Setup.BHao);
                d.Canvas.PushRecord();
                Assert.All(bars, b => Assert.Equal("", b.NumString));

                Menu(d, page, "BHao", "修改编号(批量)", false);
                Assert.All(bars, b => Assert.Equal("A12", b.NumString));

                // Longest first: the C25 bar, then the two identical (same spec and length) C20 bars share one mark.
                Menu(d, page, "BHao", "修改编号(梯子筋)");
                Assert.Equal(new[] { "A14", "A14", "A13" }, bars.Select(b => b.NumString));
                d.Canvas.PushRecord();
                Assert.All(bars, b => Assert.Equal("A12", b.NumString));
            }
        }

        [Fact]
        public void StirrupMenu_OpensOnTheDiameterRow_SetsPickedBarsCount()
        {
            var page = new XuGaiControl();
            using (var d = new Desk(page))
            {
                var bars = new[] { Bar(500, 3000), Bar(1000, 2000) };
                d.Canvas.AddEntityS(bars);
                page.Setup.ZJ = "5";
                Menu(d, page, "ZJ", "修改箍筋直径数量");
                Assert.All(bars, b => Assert.Equal(5, b.SL));
                d.Canvas.PushRecord();
                Assert.All(bars, b => Assert.Equal(2, b.SL));
            }
        }

        [Fact]
        public void DiameterMenu_WithASpecOnly_KeepsEachBarsCountAndSL2()
        {
            var page = new XuGaiControl();
            using (var d = new Desk(page))
            {
                SteelLine bar = Bar(500, 3000);
                bar.JBZJ = new SL_2JB_2ZJ(2, (JB_2ZJ)"C20") { SL2 = 3 };
                d.Canvas.AddEntity(bar);
                page.Setup.ZJ = "C25";
                Menu(d, page, "ZJ", "修改箍筋直径数量");
                Assert.Equal("2~3⊙C25", bar.JBZJString);
            }
        }

        [Fact]
        public void StirrupTexts_TakeTwoWidthsOrOneLength()
        {
            SteelLine s = SteelLine.CreateStirrup(new SL_2JB_2ZJ_JJ(""), new Point2d(500, 500), new Point2d(2500, 500), 300);
            // The width text (4,0) and the length text (4,1), as the stirrup tags them when drawn.
            Assert.True(s.ReceiveInput("200/300", new System.Tuple<int, int, object>(4, 0, s)));
            Assert.Equal((300u << 16) | 200u, s.CustomLen_1);
            Assert.True(s.ReceiveInput("1500", new System.Tuple<int, int, object>(4, 1, s)));
            Assert.Equal(1500, System.Math.Round(s.Vector.Length()));
        }

        [Fact]
        public void HookTexts_ZeroSecondLegOfATwoLegHook_LeavesItsFirstLeg()
        {
            SteelLine s = Bar(500, 3000);
            s.LEnd = SteelEnd.NewEnd("2,0,90,500,0,200,0");
            // The second leg's text (2,1), as the hook tags it when drawn.
            Assert.True(s.ReceiveInput("0", new System.Tuple<int, int, object>(2, 1, s)));
            Assert.Equal("1,0,90,500,0,0", s.LEnd.GetString());
        }
    }
}
