/*
 * Drives the main window's PatternForm through its column-detail recognition commands and checks
 * the details it adds to ShapeWare.ShapeWareSet. Open puts the given entities on a new floor,
 * shows that floor on the canvas, resets the detail set and opens PatternForm at scale 1. Pick
 * then presses a form button, and a timer answers the canvas's prompts with Clicks once the form
 * is disabled and the canvas waits for input. Any exception from those picks is rethrown after the
 * press returns. Details and Bytes read the results back, and ToCad copies a section into an
 * AutoCAD drawing for the direct-read path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grand;
using PillarOper;
using PillarProject;
using PillarProjectTests;
using Snow;
using Xunit;
using Ac = Autodesk.AutoCAD.DatabaseServices;
using CadGe = Autodesk.AutoCAD.Geometry;

namespace PillarOperTests
{
    /// <summary>
    /// PatternForm's recognition of column details from drawings: opened from the main window (behind its licence check)
    /// on a floor holding a plan made here; the picks on the main window's canvas answered by synthetic clicks.
    /// </summary>
    [Collection("AutoCAD stand-in")]
    public class RecognitionTests : IClassFixture<MainWindow>
    {
        /// <summary>
        /// Instance members of any visibility, so reflection can reach protected handlers such as
        /// OnMouseMove and private fields and methods.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        public RecognitionTests(MainWindow window) { this.window = window; }

        /// <summary>
        /// Pumps messages while polling, so the UI thread keeps handling commands and timers, for
        /// up to 3000 × 10 ms (about 30 s). The final assert fails the test if the condition never
        /// holds.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        /// <summary>Answers the canvas's next prompts with clicks at the drawing points (x, y, …); with right, a right click ends them.</summary>
        static void Clicks(SnowDraw d, bool right, params double[] xy)
        {
            // The loop steps through x, y pairs. With right, the bound grows by one, which adds
            // one last pass where i == xy.Length: for four values that gives i = 0 and 2 (two left
            // clicks) and then i = 4 (the right click).
            for (int i = 0; i < xy.Length + (right ? 1 : 0); i += 2)
            {
                // Prompts arrive one at a time from the command, so each click waits until the
                // canvas takes input again.
                Until(() => d.TakesInput);
                // The closing right click has no drawing point and is sent at the control's
                // origin.
                System.Drawing.Point p = i < xy.Length ? d.FormPoint(new Point3d(xy[i], xy[i + 1], 0)) : new System.Drawing.Point();
                // The handlers are protected, so they are invoked through Control by reflection. A
                // move at the same point comes before each press.
                typeof(Control).GetMethod("OnMouseMove", Any).Invoke(d, new object[] { new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0) });
                typeof(Control).GetMethod("OnMouseDown", Any).Invoke(d, new object[] { new MouseEventArgs(i < xy.Length ? MouseButtons.Left : MouseButtons.Right, 1, p.X, p.Y, 0) });
            }
        }

        /// <summary>A column section at (x, y): a 500 square outline, 8 bars, a hoop, its name, level and 构造 texts, a dimension.</summary>
        static List<Entity> Section(double x, double y, string name)
        {
            // Maps offsets within the section to drawing points relative to (x, y).
            Func<double, double, Point2d> at = (a, b) => new Point2d(x + a, y + b);
            var s = new List<Entity> { new AcPolyline2D(new[] { at(0, 0), at(500, 0), at(500, 500), at(0, 500) }, 0, true) };
            // A 3 × 3 grid at 50, 250 and 450 with the centre skipped leaves the 8 corner and edge
            // bars, each of radius 12.5.
            foreach (int a in new[] { 50, 250, 450 })
                foreach (int b in new[] { 50, 250, 450 })
                    if (a != 250 || b != 250) s.Add(new AcCircle2D(at(a, b), 12.5));
            // The hoop sits 30 inside the outline on layer 固锚. The CAD test creates that layer
            // before copying it over.
            s.Add(new AcPolyline2D(new[] { at(30, 30), at(470, 30), at(470, 470), at(30, 470) }, 0, true) { Layer = "固锚" });
            // The name, level and 构造 texts sit above the outline at heights 600, 750 and 900 (text
            // height 100). This is why the tests' pick boxes reach up to y 1100.
            s.Add(new AcText(name, at(0, 600).To3d(), 100));
            s.Add(new AcText("3.6+-7.2m", at(0, 750).To3d(), 100));
            s.Add(new AcText("构造C8@10/20主筋", at(0, 900).To3d(), 100));
            // The dimension sits 100 below the outline, so pick boxes start below y −100.
            s.Add(new AcDimAligned { Start = at(0, -100), End = at(500, -100), Position = at(0, -150) });
            return s;
        }

        /// <summary>A floor holding plan shown on the main window's canvas, and PatternForm opened on it at scale 1.</summary>
        PatternForm Open(IEnumerable<Entity> plan)
        {
            // Replaces the static floor view, so no floor from an earlier test stays in the
            // building.
            PillarForm.FloorGridView = new FloorGridView();
            PillarFloor floor = new PillarFloor("1") { Building = PillarForm.FloorGridView };
            PillarForm.FloorGridView.AddFloor(floor);
            foreach (Entity e in plan) floor.Ents.Add(e);
            // Calls the private floor double-click handler, which shows the floor's entities on
            // the main canvas.
            typeof(PillarForm).GetMethod("_DoubleClickFloor", Any).Invoke(window.Form, new object[] { floor });
            window.Get<SnowDraw>("sd").ShowAll();
            // A new empty detail set, so Details and the index lookups in the tests see only what
            // this test recognised.
            ShapeWare.ShapeWareSet = new ShapeWare();
            window.Get<ToolStripMenuItem>("柱大样ToolStripMenuItem1").PerformClick();
            PatternForm f = window.Get<PatternForm>("patternForm");
            // Scale box set to 1, so recognised lengths are taken as drawn.
            PatternFormTests.Get<ToolStripTextBox>(f, "BiliBox").Text = "1";
            // Reset to 1 because the scale test leaves Zoom at 2.
            PillarOper.Dist.ZOriginalSet.Zoom = 1;
            return f;
        }

        /// <summary>Presses the button, whose request the main window answers with a pick on its canvas; picks answers it.</summary>
        void Pick(PatternForm f, string button, Action<SnowDraw> picks)
        {
            SnowDraw sd = window.Get<SnowDraw>("sd");
            // The timer tick runs on the UI thread while the press is being handled, so a failure
            // in picks is stored here and rethrown after the press.
            Exception failed = null;
            using (var t = new System.Windows.Forms.Timer { Interval = 20 })
            {
                // The picks answer the canvas's prompts once the form waits (disabled) and the canvas prompts; a
                // dialog the button shows first (Form2) disables the form too, before the canvas prompts.
                t.Tick += (s, e) =>
                {
                    if (f.Enabled || !sd.TakesInput) return;
                    // Stopped before picks run, so the picks answer the prompts only once.
                    t.Stop();
                    try { picks(sd); }
                    catch (Exception x) { failed = x; sd.Command(ed => { }, false); }   // ends the pick, so the form's wait ends
                };
                // Started before the press, so its ticks can fire while the button's handler is
                // still waiting for the pick.
                t.Start();
                PatternFormTests.Press(f, button);
            }
            if (failed != null) throw failed;
        }

        /// <summary>
        /// Lists the name-and-level text of each detail in the set, in set order.
        /// </summary>
        static string[] Details() { return Enumerable.Range(0, ShapeWare.ShapeWareSet.Count).Select(i => ShapeWare.ShapeWareSet[i].NameAndGaoText).ToArray(); }

        /// <summary>
        /// Serialises a detail, so two details can be compared byte for byte.
        /// </summary>
        static byte[] Bytes(Shape s) { var fs = new FStream(); s.Write(fs); return fs.ToArray(); }

        /// <summary>The Snow entity drawn into the AutoCAD stand-in's drawing.</summary>
        static Ac.Entity ToCad(Entity e)
        {
            // Only the four entity kinds built by Section are handled.
            var p = e as AcPolyline2D;
            var c = e as AcCircle2D;
            var t = e as AcText;
            var d = e as AcDimAligned;
            if (c != null) return new Ac.Circle(new CadGe.Point3d(c.Center.X, c.Center.Y, 0), CadGe.Vector3d.ZAxis, c.Radius);
            if (t != null) return new Ac.DBText { TextString = t.Text, Position = new CadGe.Point3d(t.Point.X, t.Point.Y, 0), Height = t.Height };
            if (d != null) return new Ac.AlignedDimension(new CadGe.Point3d(d.Start.X, d.Start.Y, 0), new CadGe.Point3d(d.End.X, d.End.Y, 0), new CadGe.Point3d(d.Position.X, d.Position.Y, 0), "", Ac.ObjectId.Null);
            // Any entity that is not a circle, text or dimension is treated as a polyline. An
            // empty Snow layer becomes AutoCAD's layer "0".
            var l = new Ac.Polyline { Layer = p.Layer == "" ? "0" : p.Layer };
            for (int i = 0; i < p.Count; i++) l.AddVertexAt(i, new CadGe.Point2d(p[i].X, p[i].Y), 0, 0, 0);
            // Closed, like the outline and hoop drawn by Section.
            l.Closed = true;
            return l;
        }

        [Fact]
        public void RecognitionFromTheCanvasAndFromTheAutoCADDrawingGivesTheDetailWithItsBarsHoopNameLevelsAndStirrupText()
        {
            List<Entity> section = Section(0, 0, "KZ1");
            using (PatternForm f = Open(section))
            {
                // The box from (−100, −200) to (2000, 1100) encloses the dimension below and all
                // three texts above.
                Pick(f, "toolStripButton3", sd => Clicks(sd, true, -100, -200, 2000, 1100));   // 识别, a box round the section with room for its texts in any font
                Shape s = ShapeWare.ShapeWareSet[0];
                // Name and levels are read from the texts "KZ1" and "3.6+-7.2m".
                Assert.Equal(new[] { "KZ1(3.6 - 7.2" }, Details());
                Assert.Equal(8, s.VertCount);
                Assert.Equal(1, s.AroCount);
                Assert.Equal("C8@10/20", s.GuJinText);                          // from the 构造 text
                // 直接读取CAD图形: the same section in the AutoCAD stand-in's drawing, selected there.
                var host = new AcadHost.Host("PillarRecognition.dwg");
                // The hoop polyline is on 固锚, so that layer must exist in the drawing before the
                // entities are appended.
                Grand.CAD.AcadApption.Connect().ActiveDocument.Layers.Add("固锚");
                using (var tr = host.Database.TransactionManager.StartTransaction())
                {
                    var ms = (Ac.BlockTableRecord)tr.GetObject(Ac.SymbolUtilityServices.GetBlockModelSpaceId(host.Database), Ac.OpenMode.ForWrite);
                    // Each Snow entity is appended to model space and registered with the
                    // transaction; Commit makes them visible to the recognition.
                    foreach (Entity e in section) { var c = ToCad(e); ms.AppendEntity(c); tr.AddNewlyCreatedDBObject(c, true); }
                    tr.Commit();
                }
                // Queues the editor's reply: a window selection with the same corners as the
                // canvas pick.
                host.Document.Editor.Answers.Enqueue("w -100,-200 2000,1100");
                // The status strip's second item hosts the checkbox that switches 识别 to reading
                // the AutoCAD drawing. The finally block clears it, so later presses read the
                // canvas again.
                CheckBox cad = (CheckBox)((ToolStripControlHost)PatternFormTests.Get<StatusStrip>(f, "statusStrip1").Items[1]).Control;
                cad.Checked = true;
                try
                {
                    using (PatternFormTests.Answer(m => m.DialogResult = DialogResult.No))   // the equal detail is kept beside it
                        PatternFormTests.Press(f, "toolStripButton3");
                }
                finally { cad.Checked = false; }
                Assert.Equal(2, ShapeWare.ShapeWareSet.Count);
                // Both paths must produce a byte-identical detail.
                Assert.Equal(Bytes(s), Bytes(ShapeWare.ShapeWareSet[1]));
            }
        }

        [Fact]
        public void FenceLeavesOutWhatLiesOutsideAndNeedsFourPoints()
        {
            List<Entity> plan = Section(0, 0, "KZ1");
            // An extra bar at (800, 250) lies outside the fence that is drawn later.
            plan.Add(new AcCircle2D(new Point2d(800, 250), 12.5));
            using (PatternForm f = Open(plan))
            {
                // 栏选: the title first, then the fence's corners.
                Pick(f, "toolStripButton13", sd => { Clicks(sd, true, -50, 580, 400, 720); Clicks(sd, true, -20, -20, 520, -20, 520, 520, -20, 520); });
                // The title box (−50, 580)–(400, 720) takes in only the name at y 600. The level
                // text at 750 is left out, so both levels read as 定位.
                Assert.Equal(new[] { "KZ1(定位 - 定位" }, Details());
                // Still 8 bars: the circle at x 800 lies outside the fence's right edge at 520.
                Assert.Equal(8, ShapeWare.ShapeWareSet[0].VertCount);
                // The title prompt is ended at once and the fence gets only three corners, so no
                // detail is added and the count stays 1.
                Pick(f, "toolStripButton13", sd => { Clicks(sd, true); Clicks(sd, true, -20, -20, 520, -20, 520, 520); });
                Assert.Equal(1, ShapeWare.ShapeWareSet.Count);
            }
        }

        [Fact]
        public void BatchRecognisesOneDetailPerFrameInReadingOrder()
        {
            // Three sections: KZ1 at the origin, KZ2 to its right and KZ3 below it.
            var plan = Section(0, 0, "KZ1").Concat(Section(2000, 0, "KZ2")).Concat(Section(0, -2000, "KZ3"));
            using (PatternForm f = Open(plan))
            {
                SnowDraw sd = window.Get<SnowDraw>("sd");
                window.Get<ToolStripButton>("toolStripButton26").PerformClick();   // 画长方形, the lower row first
                // The corner pairs frame KZ3 first, then KZ2, then KZ1.
                Clicks(sd, true, -200, -2200, 1300, -800, 1800, -200, 3300, 1200, -200, -200, 1300, 1200);
                // Waits until the canvas holds all three frames before batch recognition starts.
                Until(() => sd.OfType<StickRectangle>().Count() == 3);
                using (PatternFormTests.Answer(m => ((Button)m.AcceptButton).PerformClick()))   // Form2: 批量识别柱大样吗？
                    Pick(f, "toolStripButton25", d => Clicks(d, true, -500, -2500, 3500, 1500));
                // Details come out KZ1, KZ2, KZ3 even though the frames were drawn in a different
                // order.
                Assert.Equal(new[] { "KZ1(3.6 - 7.2", "KZ2(3.6 - 7.2", "KZ3(3.6 - 7.2" }, Details());
                // The form is still shown after the batch.
                Assert.True(f.Visible);
            }
        }

        [Fact]
        public void ColumnTableRowsBecomeDetails()
        {
            Func<string, double, double, Entity> text = (s, x, y) => new AcText(s, new Point3d(x, y, 0), 100);
            // Two table rows of four texts each, placed 1500 apart along x, the second row 500
            // lower.
            var table = new[] { "<3_7>", "<600_500>", "C8@100/200", "GJ_20C8_25_32_1" }.Select((s, i) => text(s, i * 1500, 0))
                .Concat(new[] { "<7_10>", "<500_500>", "C10@100/200", "GJ_22C5_25_32_1" }.Select((s, i) => text(s, i * 1500, -500)));
            using (PatternForm f = Open(table))
            {
                // The box from (−100, −700) to (6000, 300) covers both rows.
                Pick(f, "toolStripButton14", sd => Clicks(sd, true, -100, -700, 6000, 300));   // 柱表
                // These rows carry no name text, so the detail text starts at the level bracket.
                Assert.Equal(new[] { "(3.0 - 7.0", "(7.0 - 10.0" }, Details());
                Assert.Equal(new[] { 20, 22 }, new[] { ShapeWare.ShapeWareSet[0].VertCount, ShapeWare.ShapeWareSet[1].VertCount });
            }
        }

        [Fact]
        public void ScaleIsTheTypedLengthOverThePickedOne()
        {
            using (PatternForm f = Open(Section(0, 0, "KZ1")))
            {
                Pick(f, "toolStripDropDownButton1", sd =>
                {
                    // Two picks 500 apart with no ending right click, because the command then
                    // asks for the length.
                    Clicks(sd, false, 0, 0, 500, 0);
                    Until(() => OpenWindows.All().OfType<InputBox>().Any());
                    InputBox box = OpenWindows.All().OfType<InputBox>().Single();
                    // Sets the text and accepts through the box's own Invoke. Typing 1000 over the
                    // picked 500 gives Zoom 1000 / 500 = 2.
                    box.Invoke((MethodInvoker)(() => { box.Controls.OfType<TextBox>().Single().Text = "1000"; ((Button)box.AcceptButton).PerformClick(); }));
                });
                Assert.Equal(2, PillarOper.Dist.ZOriginalSet.Zoom);
            }
        }
    }
}
