using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BasePlate;
using EvroZo;
using Grand;
using NPOI.HSSF.UserModel;
using OfficeToolStrip;
using Snow;
using Xunit;

namespace EvroZoTests
{
    /// <summary>The tab 平板筋 as the host's MenuHandle builds it, beside a drawing window; its buttons run on a drawn plan.</summary>
    public class PinBanJinTests
    {
        sealed class Tab : IDisposable
        {
            readonly Ribbon ribbon = new Ribbon { Width = 300 };
            public readonly Desk D;

            public Tab()
            {
                D = new Desk(ribbon);
                ribbon.Tabs.Add(new RibbonTab("操作"));
                new MenuHandle(ribbon).Load(new PinBanJinControl());
            }

            /// <summary>Clicks the ribbon item made from the panel's button.</summary>
            public void Press(string button)
            {
                ribbon.Tabs.First(t => t.Text == "平板筋").Panels.SelectMany(p => p.Items)
                    .First(i => i.Tag is Button && ((Button)i.Tag).Name == button).OnClick(EventArgs.Empty);
            }

            public void Add(params Entity[] es) { D.Canvas.AddEntityS(es); }

            /// <summary>Picks everything, clicks the points, then Escape ends the command's next prompts.</summary>
            public void PickAll(int escapes = 1, params double[] points)
            {
                D.Click(-500, -500);
                D.Click(6500, 3500);
                D.Click(0, 0, MouseButtons.Right);
                for (int i = 0; i + 1 < points.Length; i += 2) D.Click(points[i], points[i + 1]);
                for (int i = 0; i < escapes; i++) D.Key(Keys.Escape);
                D.WaitDone();
            }

            public SteelLine[] Bars { get { return D.Canvas.OfType<SteelLine>().ToArray(); } }

            public void Dispose() { D.Dispose(); }
        }

        static DbLine Line(double x1, double y1, double x2, double y2) { return new DbLine(new Point3d(x1, y1, 0), new Point3d(x2, y2, 0)); }

        static DbText Text(double x, double y, string t) { return new DbText(new Point3d(x, y, 0), t, 100); }

        /// <summary>Number, spec, remark, ends.</summary>
        static string Bar(SteelLine b)
        {
            return string.Format("{0} {1} {2} {3:0},{4:0}-{5:0},{6:0}", b.NumString, b.JBZJString, b.BZstring, b.StartPoint.X, b.StartPoint.Y, b.EndPoint.X, b.EndPoint.Y);
        }

        [Fact]
        public void ChooseBars_XLinesTakeFirstSpec_YLinesSecondOrFirst_NumberedFromTheirNames()
        {
            using (var t = new Tab())
            {
                t.Add(Line(500, 500, 5000, 500), Line(500, 800, 500, 2500));
                PinBanJinControl.NAMED = "D1";
                PinBanJinControl.NAMEG = "G7";
                PinBanJinControl.DSpec = "C10@150 C8@200";
                t.Press("button36");
                t.PickAll();
                // The pick gives the lines last drawn first.
                Assert.Equal(new[] { "D1 1C8 JJ200 500,800-500,2500", "D2 1C10 JJ150 500,500-5000,500" }, t.Bars.Select(Bar));
                Assert.Equal("D3", PinBanJinControl.NAMED);

                // 选择G纵筋 lays the G box's spec, numbered from the G name, on the G bars' layer.
                PinBanJinControl.DSpec = "C12@100";
                PinBanJinControl.GSpec = "C8@200";
                t.Press("button36");
                t.PickAll();
                t.Press("btn_selectjj");
                t.PickAll();
                Assert.Equal(new[] { "1C12", "1C12", "1C8", "1C8" }, t.Bars.Skip(2).Select(b => b.JBZJString));
                Assert.Equal(new[] { "G7", "G8" }, t.Bars.Where(b => b.Layer == "8Yg").Select(b => b.NumString));

                // A spec that does not parse starts nothing.
                PinBanJinControl.DSpec = "C10";
                t.Press("button36");
                t.D.Pump(() => false, 300);
                Assert.Equal(6, t.Bars.Length);
                Assert.False(t.D.Canvas.TakesInput);
            }
        }

        /// <summary>The ends across the lines (y), and where the bar stands along them (x).</summary>
        static void Across(SteelLine b, double y1, double y2, double x)
        {
            Assert.Equal(new[] { y1, y2 }, new[] { Math.Round(b.StartPoint.Y), Math.Round(b.EndPoint.Y) });
            Assert.InRange(b.StartPoint.X, x - 20, x + 20);
            Assert.Equal(b.StartPoint.X, b.EndPoint.X);
        }

        [Fact]
        public void SingleCompute_BeamLinesSpecAndWidths_BarOverTheBeamToBothWidths_TextsTaken()
        {
            using (var t = new Tab())
            {
                t.Add(Line(0, 1000, 6000, 1000), Line(0, 1300, 6000, 1300), Text(1000, 2000, "C10@150"), Text(3000, 2500, "1200"), Text(3000, 300, "1000"));
                PinBanJinControl.NAMEG = "G1";
                t.Press("button77");
                t.PickAll(1, 1000, 1150, 4000, 1150);
                // The widths run from the beam's middle (1150), at the middle of the picked span.
                SteelLine bar = t.Bars.Single();
                Across(bar, 2350, 150, 2500);
                // The count and spec text ("21C10@150") is read into the bar's spec.
                Assert.Equal(new[] { "G1", "JJ150", "G2", "21C10" }, new[] { bar.NumString, bar.BZstring, PinBanJinControl.NAMEG, bar.JBZJString });
                Assert.Empty(t.D.Canvas.OfType<DbText>());
            }
        }

        [Fact]
        public void ContinuousCompute_ThreeLines_BarFromTheNarrowPairToHalfCoverShortOfTheFarLine()
        {
            using (var t = new Tab())
            {
                t.Add(Line(0, 500, 6000, 500), Line(0, 800, 6000, 800), Line(0, 2800, 6000, 2800), Text(1000, 2000, "C10@150"));
                PinBanJinControl.NAMEG = "G1";
                t.Press("button8");
                // Two spans, then Escape ends the spans and Escape the next selection.
                t.PickAll(2, 1000, 650, 2000, 650, 3000, 650, 5000, 650);
                // Cover 50 in from the line at 500, half the cover short of the line at 2800, at the first span's middle.
                Across(t.Bars.Single(), 2775, 550, 1500);
            }
        }

        [Fact]
        public void Export_WritesThePickedBarsScheduleRows()
        {
            using (var t = new Tab())
            {
                t.Add(new SteelLine(new SL_2JB_2ZJ(2, (JB_2ZJ)"C20"), new Point2d(500, 2800), new Point2d(5500, 2800)) { NumString = "G1" },
                    new SteelLine(new SL_2JB_2ZJ(3, (JB_2ZJ)"C12"), new Point2d(500, 2000), new Point2d(3500, 2000)) { NumString = "G2" });
                string file = Path.Combine(Path.GetTempPath(), "钢筋料表.xls");
                File.Delete(file);
                t.Press("button3");
                t.PickAll(0);
                using (var f = File.OpenRead(file))
                {
                    var sheet = new HSSFWorkbook(f).GetSheetAt(0);
                    Assert.Equal(new[] { "BH JB SL LEN", "G2 C12 3 3000", "G1 C20 2 5000" }, Enumerable.Range(0, sheet.LastRowNum + 1)
                        .Select(r => string.Join(" ", new[] { 1, 2, 3, 5 }.Select(c => sheet.GetRow(r).GetCell(c).ToString()))));
                }
            }
        }
    }
}
