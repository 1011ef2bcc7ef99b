using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvroZo;
using Grand;
using Snow;
using Xunit;

namespace EvroZoTests
{
    /// <summary>The page 加腋板底钢筋计算 on slabs drawn as six lines each way: support 300, haunch 600 (腋高 250).</summary>
    public class AxillaTests
    {
        static readonly object Config = typeof(AxillaForm).GetField("config", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>Draws the slabs side by side (the second shares the first's right support) and runs 生成 on each.</summary>
        static AxillaForm Generate(Desk d, int slabs)
        {
            var page = new AxillaForm();
            page.CreateControl();
            Config.GetType().GetProperty("MainBars").SetValue(Config, "");
            Desk.Press(page, "buttonAdd_Click");
            Assert.Equal("未设置主筋和加腋板筋", d.Books.Single());
            Config.GetType().GetProperty("MainBars").SetValue(Config, "C12@150");
            for (int i = 0; i < slabs; i++)
            {
                foreach (double x in new[] { 0.0, 300, 900, 2100, 2700, 3000 }.Skip(i == 0 ? 0 : 2))
                    d.Canvas.AddEntity(new DbLine(new Point3d(2700 * i + x, 100, 0), new Point3d(2700 * i + x, 2900, 0)));
                foreach (double y in new[] { 100.0, 400, 1000, 2000, 2600, 2900 })
                    d.Canvas.AddEntity(new DbLine(new Point3d(2700 * i, y, 0), new Point3d(2700 * i + 3000, y, 0)));
            }
            Desk.Press(page, "buttonAdd_Click");
            for (int i = 0; i < slabs; i++)
            {
                d.Click(2700 * i - 50, 20);
                d.Click(2700 * i + 3050, 2980);
                d.Click(0, 0, MouseButtons.Right);
            }
            d.Key(Keys.Escape);
            d.WaitDone();
            return page;
        }

        [Fact]
        public void Generate_HaunchBarsTakeTheSupportAnchorage()
        {
            using (var d = new Desk(new Panel()))
            {
                Generate(d, 1);
                // The left bar along x: its head stops 30 (along the slope) inside the support's outer line, the rest
                // of la-h+15d (la 35d, h the haunch height) is the bent leg.
                SteelMLine bar = d.Canvas.OfType<SteelMLine>().First(b => b.BZstring == "ZJ1150");
                Assert.Equal(3, bar.Count);
                double head = 300 - bar.GetPoint(1).X, leg = (bar.GetPoint(1) - bar.GetPoint(0)).Length();
                Assert.Equal(35 * 12 - 250 + 15 * 12, head + leg, 1);
            }
        }

        [Fact]
        public void SavedHaunchHeight_IsReadBackAsTheHeightNotTheThickness()
        {
            PropertyInfo height = Config.GetType().GetProperty("Height"), thickness = Config.GetType().GetProperty("Thickness");
            int t = (int)thickness.GetValue(Config);
            height.SetValue(Config, 400);
            try
            {
                new AxillaForm().Dispose();
                Assert.Equal(new[] { 400, t }, new[] { (int)height.GetValue(Config), (int)thickness.GetValue(Config) });
            }
            finally { height.SetValue(Config, 250); }
        }

        [Fact]
        public void MergeOrder_JoinsTheBarsMeetingOverASupport()
        {
            using (var d = new Desk(new Panel()))
            {
                AxillaForm page = Generate(d, 2);
                Desk.Press(page, "buttonClear_Click");
                d.Click(-50, 20);
                d.Click(5800, 2980);
                d.Click(0, 0, MouseButtons.Right);
                d.Key(Keys.Escape);
                d.WaitDone();
                // The three bars along x at the shared support each become one bar: up the haunch, across the
                // support, up the other haunch.
                var merged = d.Canvas.OfType<SteelMLine>().Where(b => b.Count == 4).ToArray();
                Assert.Equal(new[] { "ZJ1150", "ZJ2150", "ZJ3150" }, merged.Select(b => b.BZstring).OrderBy(s => s));
                Assert.All(merged, b => Assert.Equal(new[] { 2700.0, 3000 }, new[] { b.GetPoint(1).X, b.GetPoint(2).X }));
            }
        }
    }
}
