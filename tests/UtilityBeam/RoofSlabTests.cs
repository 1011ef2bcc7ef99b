/*
 * Checks the roof slab code at two levels. RoofSlabTests calls PlateRebarLayout, area merging,
 * length text, beam bounds and cover-bar input directly. RoofSlabCommandTests drives
 * RooPlateControl's handlers on a Canvas subclass of SnowDraw, with SnowAttribute.Command replaced
 * so ShowForm requests are recorded and every request gets the canvas back. The handlers' commands
 * run on the canvas's command thread. Prompt, Select and Point wait until the canvas takes input
 * before feeding synthetic picks, and Done waits for that thread to end, closing message boxes on
 * the way. The constructor stores settings before building the panel, and Dispose ends a waiting
 * command and restores the host hook.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BeamRouting;
using Grand;
using Profile.Polyline;
using SlabRebarLayout;
using RoofPlanning.Commands;
using Snow;
using UtilityBeam;
using Xunit;
using Store = UtilityBeam.Properties.Settings;

namespace UtilityBeamTests
{
    public class RoofSlabTests
    {
        /// <summary>
        /// A straight bar 3000 long along X at height y.
        /// </summary>
        static ProfileLine Bar(int y)
        {
            return new ProfileLine { Points = new[] { new GangJinPoint(0, y), new GangJinPoint(3000, y) } };
        }

        [Fact]
        public void AStripsBarsAreLaidIntoAreasNumberedFromTheCounter()
        {
            // Bars 150 apart (the strip's spacing) share an area; the bar 1850 further on starts the next.
            var layout = new PlateRebarLayout
            {
                IsSolved = true,
                Strips = new[] { new BeamRouter { BaseOffset = 150, Beams = new[] { Bar(0), Bar(150), Bar(2000) } } }
            };
            // Area numbers start from the counter's value.
            int counter = 4;
            List<RooPlateGangJinArea> areas = layout.CreateAreas("C10", 0, ref counter);
            Assert.Equal(new[] { 4, 5 }, areas.Select(a => a.GroupNumber));
            Assert.Equal(new[] { 2, 1 }, areas.Select(a => a.Lines.Count));
            // The counter is left past the last number used: 4 and 5 were taken, so 6 is next.
            Assert.Equal(6, counter);
            // GetLineCount reports all three bars laid.
            Assert.Equal(3, layout.GetLineCount());
        }

        [Fact]
        public void TwoAreasMergedKeepTheCountTypedOnOneAndAddTheOthersBars()
        {
            var layout = new PlateRebarLayout
            {
                IsSolved = true,
                Strips = new[] { new BeamRouter { BaseOffset = 150, Beams = new[] { Bar(0), Bar(150), Bar(2000), Bar(2150) } } }
            };
            int counter = 1;
            // Bars 0 and 150 form the first area; 2000 and 2150 form the second.
            List<RooPlateGangJinArea> areas = layout.CreateAreas("C10", 0, ref counter);
            SL_JB_ZJ typed = areas[1].QuantitySpec;
            // Only the count changes, keeping grade and diameter, so areas[1] carries a typed
            // count of 5 against its own two bars.
            areas[1].QuantitySpec = new SL_JB_ZJ(5, typed.JB, typed.ZJ);
            Assert.True(areas[0].TryMerge(areas[1]));
            // The 2 is areas[0]'s two bars, and the 5 is the count typed on areas[1], not its two
            // bars.
            Assert.Equal(2 + 5, areas[0].QuantitySpec.SL);
        }

        [Fact]
        public void ALengthTextKeepsEveryDigit()
        {
            // The text as SLongLength writes it: the main length, then the end length after its marker.
            string one = "1500", two = new SLongLength(1500, 2000).ToString();
            // Extract takes the text by ref; a bare number gives its value as the first length.
            Assert.Equal(1500, SLongLength.Extract(ref one).Value[0]);
            var both = SLongLength.Extract(ref two).Value;
            Assert.Equal(new[] { 1500, 2000 }, new[] { both[0], both[1] });
        }

        [Fact]
        public void ASlopedBeamsBoundsTakeAllFourCorners()
        {
            // Axis (0,0)-(3000,4000), 300 wide: the edges lie 150 either side of it.
            RooBeam beam = RooBeam.Create(new List<Point2d> { new Point2d(0, 0), new Point2d(3000, 4000), new Point2d(-120, 90), new Point2d(120, -90) });
            Bound2d b = beam.GetBounds();
            // The corners are the axis ends plus and minus that offset: (-120,90), (120,-90),
            // (2880,4090) and (3120,3910). Their extremes give X -120 to 3120 and Y -90 to 4090,
            // compared to six digits.
            Assert.Equal(-120, b.X1, 6);
            Assert.Equal(-90, b.Y1, 6);
            Assert.Equal(3120, b.X2, 6);
            Assert.Equal(4090, b.Y2, 6);
        }

        [Fact]
        public void ACoverBarsLabelTakesATypedSpecOrCountAndRefusesOtherText()
        {
            var bar = new CoverBar();
            // A spec with @ sets the spacing, 200 here.
            Assert.True(bar.ReceiveInput("C10@200", 4));
            Assert.Equal(200, bar.spec.JJ);
            Assert.True(bar.ReceiveInput("12", 4));
            Assert.Equal(12u, bar.Count);
            // Refused text returns false and leaves Count at the 12 set before.
            Assert.False(bar.ReceiveInput("abc", 4));
            Assert.Equal(12u, bar.Count);
        }
    }

    /// <summary>
    /// The 屋面板 panel's buttons on a canvas (no window: the commands' edits run on their own thread) showing
    /// (0,0)-(6000,3000), beside a flat 6000x3000 roof; picks are synthetic. The settings, the panel's statics
    /// and the host hook are shared, so these run in the collection that runs alone.
    /// </summary>
    [Collection("Beam calculation")]
    public class RoofSlabCommandTests : IDisposable
    {
        /// <summary>
        /// Instance members of either visibility, used for the panel's handlers, fields and the
        /// canvas's command thread.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The hook in place before the test; the constructor replaces it and Dispose puts it back.
        /// </summary>
        readonly CommandHandler host = SnowAttribute.Command;
        readonly Canvas draw = new Canvas();
        readonly RooPlateControl panel;
        readonly UtilityRooFing roof = new UtilityRooFing(Rect(0, 0, 6000, 3000).Select(p => p.To3d()).ToList());
        /// <summary>
        /// The last value passed with the ShowForm key through the replaced hook.
        /// </summary>
        object shown;

        class Canvas : SnowDraw
        {
            public Canvas()
            {
                Name = "snowDraw";
                Size = new System.Drawing.Size(600, 300);
                double z;
                // Fits the 6000x3000 model window into the 600x300 control; the zoom returned in z
                // is not needed.
                SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(0, 0), new Point2d(6000, 3000)), 600, 300, out z));
            }
            /// <summary>
            /// Converts a model point to client pixels and sends a move first, so the press arrives
            /// where the canvas already tracks the cursor. Two clicks send a double click instead
            /// of a press.
            /// </summary>
            public void Mouse(double x, double y, MouseButtons b = MouseButtons.Left, int clicks = 1)
            {
                var f = FormPoint(new Point3d(x, y, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, f.X, f.Y, 0));
                if (clicks == 2) OnMouseDoubleClick(new MouseEventArgs(b, 2, f.X, f.Y, 0));
                else OnMouseDown(new MouseEventArgs(b, 1, f.X, f.Y, 0));
            }
            public void Escape() { OnKeyDown(new KeyEventArgs(Keys.Escape)); }
        }

        public RoofSlabCommandTests()
        {
            // Store.Default is shared across tests, so each test starts from these same slab, spec
            // and rule values.
            var s = Store.Default;
            s.BanBianHao = "B1"; s.PanelThickness = 120; s.PanelArrangement = "50"; s.GapCount = 20;
            s.BanMianJin = "C10@150"; s.BottomPanelSpec = "C8@200";
            // the slab rules SetupPlateForm holds: grade, bolt, and the hook/anchor formulas
            s.PanelGrade = "梅花式"; s.PanelCutCode = "M20"; s.DelLen = 100;
            s.ManufactureSpec = "15*JB_ZJ"; s.BottomEdgeSpec = "10*JB_ZJ"; s.BanZhongWG = "5*JB_ZJ"; s.HiddenEdgeSpec = s.ExposedEdgeSpec = "0";
            // Every request, whatever its key, gets the canvas back; a ShowForm request is
            // recorded in shown instead of being displayed.
            SnowAttribute.Command = (k, v) => { if (k == "ShowForm") shown = v; return draw; };
            panel = new RooPlateControl();
            draw.AddEntity(roof);
        }

        public void Dispose()
        {
            draw.Command(e => { }, false); // ends a command still waiting on a prompt
            SnowAttribute.Command = host;
            panel.Dispose();
            draw.Dispose();
        }

        /// <summary>
        /// Corners in the order (x1,y1), (x2,y1), (x2,y2), (x1,y2).
        /// </summary>
        static Point2d[] Rect(double x1, double y1, double x2, double y2) =>
            new[] { new Point2d(x1, y1), new Point2d(x2, y1), new Point2d(x2, y2), new Point2d(x1, y2) };

        /// <summary>
        /// A slab area over the strip from y1 to y2 across the full 6000 width, on the test roof.
        /// </summary>
        RooPlateArea Area(double y1 = 0, double y2 = 3000) => new RooPlateArea(new Polygon(Rect(0, y1, 6000, y2)), new List<UtilityRooFing> { roof });

        /// <summary>The texts of the message boxes closed while waiting (a failing command's, the book's path).</summary>
        readonly List<string> boxes = new List<string>();

        /// <summary>
        /// Polls for up to 5 seconds and pumps messages so the form side of a command can proceed.
        /// Any message box found is closed and its text kept in boxes, and the final assert reports
        /// those texts if the condition never holds.
        /// </summary>
        void Until(Func<bool> done)
        {
            var w = Stopwatch.StartNew();
            while (!done() && w.ElapsedMilliseconds < 5000)
            {
                // The matches are copied to a list first so windows can be closed while looping.
                foreach (Form box in OpenWindows.All().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    boxes.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                    box.Close();
                }
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(done(), string.Join("; ", boxes));
        }

        /// <summary>
        /// Waits until the running command has reached a prompt.
        /// </summary>
        void Prompt() { Until(() => draw.TakesInput); }

        /// <summary>Runs the panel's handler as its button's click does.</summary>
        void Press(string handler) { panel.GetType().GetMethod(handler, Any).Invoke(panel, new object[] { panel, EventArgs.Empty }); }

        /// <summary>The entities picked at the running selection prompt, ended by a right click.</summary>
        void Select(params Entity[] es) { Prompt(); draw.AddSelection(es.ToList(), false); draw.Mouse(-500, -500, MouseButtons.Right); }

        void Point(double x, double y) { Prompt(); draw.Mouse(x, y); }

        void Done()
        {
            // The thread is read once, so this waits for the command that is running now.
            var t = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(draw);
            Until(() => !t.IsAlive);
        }

        [Fact]
        public void TopBarsGoToAPlateAndAnAreaBottomBarsToAnArea()
        {
            var plate = new RooPlate(roof.KongJianMian);
            var area = Area();
            draw.AddEntityS(new Entity[] { plate, area });
            Store.Default.BanMianJin = "C12@100";
            Store.Default.BottomPanelSpec = "C10@180";
            ((ComboBox)panel.GetType().GetField("topBarComboBox", Any).GetValue(panel)).SelectedIndex = 1;
            Select(plate, area);
            Done();
            // DiJinX reads C8,200, the constructor's spec, rather than the C10@180 stored above,
            // so the top-bar entry leaves bottom bars alone.
            Assert.Equal(new[] { "C12,100", "C12,100", "C8,200" }, new[] { plate.MianJinX, area.MianJinX, area.DiJinX });
            ((ComboBox)panel.GetType().GetField("bottomBarComboBox", Any).GetValue(panel)).SelectedIndex = 1;
            Select(area);
            Done();
            // The bottom-bar entry then applies C10@180 and keeps the top bars at C12,100.
            Assert.Equal(new[] { "C12,100", "C10,180" }, new[] { area.MianJinX, area.DiJinX });
        }

        [Fact]
        public void TheCustomEntryShowsTheTopBarTextSavedLast()
        {
            var combo = Field<ComboBox>(panel, "topBarComboBox");
            Store.Default.BanMianJin = "C12@100"; // as leaving the combo after typing saves it
            combo.SelectedIndex = 1;
            // The entry starts a command; Escape ends it before any pick.
            Prompt();
            draw.Escape();
            Done();
            Assert.Equal("C12@100", combo.Text);
        }

        [Fact]
        public void TheAreaReportMakesAPlateOfTheRoofAndItsAreaText()
        {
            Press("AreaReportButton_Click");
            Select(roof);
            Point(3000, 1500);
            Done();
            // 6000 x 3000 is 18e6 square units, and divided by 1e6 that gives 18, compared to
            // three decimals.
            Assert.Equal(18, draw.OfType<RooPlate>().Single().AreaMianJi / 1e6, 3);
            Assert.Contains("18", draw.OfType<AcText>().Single().Text);
        }

        [Fact]
        public void DrawingRoundTwoRoofsMakesTheirTwoAreasAndASecondDrawingReplacesThem()
        {
            foreach (string key in new[] { "PanelArrangement", "BanMianJin", "BottomPanelSpec" })
                Store.Default[key] = Store.Default.Properties[key].DefaultValue; // as for a new user
            // Only the two new roofs remain for the window to take in.
            draw.Remove(roof);
            draw.AddEntityS(new Entity[] { new UtilityRooFing(Rect(500, 500, 2500, 2500).Select(p => p.To3d()).ToList()),
                new UtilityRooFing(Rect(3500, 500, 5500, 2000).Select(p => p.To3d()).ToList()) });
            var first = new List<RooPlateArea>();
            for (int i = 0; i < 2; i++)
            {
                // The first pass collects nothing, and the second collects the two areas drawn by
                // the first, so first ends with two entries.
                first.AddRange(draw.OfType<RooPlateArea>());
                Press("PlateDrawingButton_Click");
                Point(100, 100);
                Point(5900, 2900); // the window round both roofs
                Point(3000, 2800); // the area texts
                Done();
            }
            var areas = draw.OfType<RooPlateArea>().OrderBy(a => a.Outline.Bound.X1).ToList();
            // The rounded bounds match each roof's rectangle, 2000x2000 and 2000x1500.
            Assert.Equal(new[] { "500,500,2500,2500", "3500,500,5500,2000" }, areas.Select(a => string.Join(",", new[] { a.Outline.Bound.X1, a.Outline.Bound.Y1, a.Outline.Bound.X2, a.Outline.Bound.Y2 }.Select(v => Math.Round(v)))));
            // These are those rectangles' areas.
            Assert.Equal(new[] { 4e6, 3e6 }, areas.Select(a => Math.Round(a.AreaMianJi)));
            Assert.Equal(2, first.Count);
            // None of the first drawing's areas remain, so the second drawing replaced them rather
            // than adding alongside.
            Assert.Empty(first.Intersect(areas));
        }

        [Fact]
        public void TheAreaTotalTextSumsThePickedSlabs()
        {
            var plate = new RooPlate(roof.KongJianMian);
            var area = Area(0, 1000);
            draw.AddEntityS(new Entity[] { plate, area });
            Press("AreaTotalButton_Click");
            Select(plate, area);
            Point(3000, 1500);
            Done();
            // The plate over the whole roof gives 18e6 and the 6000x1000 area 6e6, 24 in total
            // after dividing by 1e6.
            Assert.Contains("24", draw.OfType<AcText>().Single().Text);
        }

        [Fact]
        public void ACoverBarRunsAlongTheLinePickedAcrossTwoPoints()
        {
            var line = new AcPolyline2D(new[] { new Point2d(3000, 0), new Point2d(3000, 3000) }, 0, false);
            var spec = new DbText(new Point3d(3100, 1500, 0), "C10@150", 200, 0, Math.PI / 2, 1);
            draw.AddEntityS(new Entity[] { line, spec });
            Press("CoverBarButton_Click");
            Select(line, spec);
            Point(1000, 1500);
            Point(5000, 1500);
            // After the two points the command prompts again, and Escape ends it.
            Prompt();
            draw.Escape();
            Done();
            CoverBar bar = draw.OfType<CoverBar>().Single();
            // The bar takes the picked line's ends, not the two points clicked across the roof.
            Assert.Equal(new[] { new Point2d(3000, 0), new Point2d(3000, 3000) }, new[] { bar.StartPoint, bar.EndPoint });
            // Across the roof from x 1000 to 5000: 4000 less 50 at each end is 26 spacings of the label's 150, 27 bars.
            Assert.Equal(27u, bar.Count);
        }

        /// <summary>The trim button's command on the slab area with a roof beam (supports 400, span 5200, 300 wide) across it at y 1500.</summary>
        List<RooPlateGangJinArea> Trimmed()
        {
            var area = Area();
            var beam = new RooGarvoria { FouceTag = "WKL1(1) 300x600", LTypeString = "KL" };
            // Four points at y 1500 give segments 0-400, 400-5600 and 5600-6000.
            beam.BuildFromLines(SegmentModel.Segment.FromPoints(new[] { 0, 400, 5600, 6000 }.Select(x => new Point2d(x, 1500)).ToArray()), SbEnum.Zhu, false);
            return Trim(area, beam);
        }

        /// <summary>Adds the area and the other entities, then runs the trim button's command on the area.</summary>
        List<RooPlateGangJinArea> Trim(RooPlateArea area, params Entity[] with)
        {
            draw.AddEntityS(new Entity[] { area }.Concat(with));
            Press("TrimButton_Click");
            Select(area);
            Done();
            // Returns every RooPlateGangJinArea on the canvas after the command.
            return draw.OfType<RooPlateGangJinArea>().ToList();
        }

        [Fact]
        public void TopBarsAlongTheBeamStopAtItAndBarsAcrossRunOver()
        {
            var bars = Trimmed();
            Assert.Equal(6, bars.Count); // top and bottom: X below and above the beam, Y across
            var top = bars.Where(b => b.GetBaseCode() == 0).SelectMany(b => b.Lines).Select(l => l[0].Y).ToList();
            // The beam's faces are at 1350 and 1650 (1500 ± 150); no top X bar lies within 50
            // outside them.
            Assert.Empty(top.Where(y => y > 1350 - 50 && y < 1650 + 50));
            // 1250 is a top bar kept below the beam.
            Assert.Contains(1250, top);
            // The one base-code-1 group's first bar runs from Y 20 to 2980, 20 in from each slab
            // edge, across the beam.
            Assert.Equal(new[] { 20.0, 2980 }, bars.Single(b => b.GetBaseCode() == 1).Lines[0].Select(p => p.Y));
        }

        [Fact]
        public void BottomBarsStayInTheBottomLayerAcrossAStep()
        {
            // The slab's far half lies 300 lower; the bottom layer sits 100 under the surface (thickness 120, cover 20).
            var high = new UtilityRooFing(Rect(0, 0, 6000, 1500).Select(p => p.To3d()).ToList());
            var low = new UtilityRooFing(Rect(0, 1500, 6000, 3000).Select(p => new Point3d(p.X, p.Y, -300)).ToList());
            var area = new RooPlateArea(new Polygon(Rect(0, 0, 6000, 3000)), new List<UtilityRooFing> { high, low });
            var bottom = Trim(area).Where(b => b.GetBaseCode() >= 2).SelectMany(b => b.Lines[0]).ToList();
            // Every bottom point sits at or below -100, including those under the high half at Z
            // 0.
            Assert.All(bottom, p => Assert.True(p.Z <= -100, p.Y + "," + p.Z));
        }

        [Fact]
        public void GroupsOfOneNumberAreNumberedInOrderUpTheSlab()
        {
            var x = Trimmed().Where(a => a.GetBaseCode() == 0).OrderBy(a => a.Lines[0][0].Y).ToList();
            // The numbers are given against the order of Y, so the command has to reassign them.
            x[0].GroupNumber = 2;
            x[1].GroupNumber = 1;
            Press("GroupNumberButton_Click");
            // Picked as x[1] then x[0], so the result follows position up the slab, not pick
            // order.
            Select(x[1], x[0]);
            Prompt();
            draw.Escape();
            Done();
            Assert.Equal(new[] { 1, 2 }, x.Select(a => a.GroupNumber));
        }

        [Fact]
        public void TheBookHoldsTheSlabsBars()
        {
            var bars = Trimmed();
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "钢筋料表.html");
            // For a missing file GetLastWriteTimeUtc returns a fixed earliest time, so the later
            // check holds on a first run too.
            var before = System.IO.File.GetLastWriteTimeUtc(file);
            Press("ExportBooksButton_Click");
            Select(bars.ToArray());
            Done();
            // On failure the message lists any message box texts met while waiting.
            Assert.True(System.IO.File.GetLastWriteTimeUtc(file) > before, string.Join("; ", boxes));
            string book = System.IO.File.ReadAllText(file);
            Assert.Contains("B1_附加筋_", book); // the slab's top-bar groups, C10 ...
            Assert.Contains("C10", book);
            Assert.Contains("C8", book);
        }

        [Fact]
        public void TheGripPanelSwitchesABarsLinesAsOneUndoStep()
        {
            var bar = Trimmed()[0];
            bool was = bar.DrawLine;
            draw.AddSelection(new List<Entity> { bar }, false);
            var panels = new List<GripPanel>();
            bar.GetGripPanels(panels);
            // A click at the first grip panel's location on the selected bar switches DrawLine at
            // once.
            draw.Mouse(panels[0].Location.X, panels[0].Location.Y);
            Assert.Equal(!was, bar.DrawLine);
            draw.PushRecord();
            // PushRecord brings DrawLine back to its earlier value, so the click was recorded as a
            // single undo step.
            Assert.Equal(was, bar.DrawLine);
        }

        [Fact]
        public void SetupPlateFormKeepsItsValues()
        {
            using (var form = new SetupPlateForm())
            {
                form.Show();
                Field<TextBox>(form, "textBox96").Text = "60";
                Field<TextBox>(form, "textBox2").Text = "350";
                // Button3 applies both boxes to RooBuJinData.
                Field<Button>(form, "Button3").PerformClick();
            }
            Assert.Equal("60", RooBuJinData.SlabStartOffset);
            Assert.Equal(350, RooBuJinData.GetMinSegmentLength());
            using (var form = new SetupPlateForm())
            {
                form.Show();
                // A second form reads back the 60 that was saved.
                Assert.Equal("60", Field<TextBox>(form, "textBox96").Text);
            }
        }

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        [Fact]
        public void ADoubleClickedPlateOpensThePlateWindow()
        {
            draw.AddEntity(new RooPlate(roof.KongJianMian));
            // With the roof removed, the plate is the only entity under the double click at
            // (0,1500), on its outline's left edge.
            draw.Remove(roof);
            draw.Mouse(0, 1500, MouseButtons.Left, 2);
            var form = Assert.IsType<RooPlateForm>(shown);
            using (form)
                Assert.Equal(1, Field<SnowDraw3D>(form, "draw3D").RemoveAll(e => e is RooPlate3D));
        }
    }
}
