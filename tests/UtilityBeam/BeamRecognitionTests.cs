/*
 * Drives the beam pick and numbering panels through real canvas commands. The constructor fits the
 * plan view to a fixed world box, applies the shared rules, and makes the host answer with this
 * plan. Prompt waits until the canvas shows a tool that has not been answered yet. Click, Right
 * and Type feed synthetic events through Control's protected handlers; Click and Type wait on
 * Prompt first, so each input reaches a fresh prompt. Done waits for the command thread to end,
 * and Opened waits until the editor holds a beam, which the tests then check. Dispose restores the
 * axis-mode combo, the host hook and the editor globals, and deletes the setup's scratch file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CadDimensionTools;
using Grand;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    /// <summary>
    /// 梁拾取 and 梁编号: picks on a canvas the test draws, answered by synthetic clicks (world (-1000,-3000)-(14000,3000)
    /// on the 1500x600 canvas, 10 mm a pixel), the host answering "UtilityBeam" and "_obj_" with it.
    /// </summary>
    [Collection("Beam calculation")]
    public class BeamRecognitionTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// A one-span mark; PickOnCanvas draws it with two spans, and the checks below expect its
        /// name, size, stirrup spacing and main bars.
        /// </summary>
        const string Mark = "KL1(1) 300x600 C8@100/200(2) 2C25;4C22";
        readonly CommandHandler host = SnowAttribute.Command;
        /// <summary>
        /// 1500x600 pixels over the 15000x6000 world box gives the 10 mm a pixel that the click
        /// coordinates assume.
        /// </summary>
        readonly SnowDraw plan = new SnowDraw { Size = new Size(1500, 600) };
        /// <summary>
        /// A static field holding the panel's axis-mode combo; its old value is kept so Dispose can
        /// put it back.
        /// </summary>
        readonly FieldInfo mode = typeof(BeamShiBieControl).GetField("com轴号显示方式", Any);
        readonly object oldMode;
        /// <summary>
        /// The tool last answered, so Prompt waits for a new one instead of feeding the same prompt
        /// twice.
        /// </summary>
        object answered;

        public BeamRecognitionTests()
        {
            double z;
            plan.SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(-1000, -3000), new Point2d(14000, 3000)), 1500, 600, out z));
            oldMode = mode.GetValue(null);
            BeamCalcTests.Rules();
            // "UtilityBeam" is answered true, "_obj_" with the plan, and every other key with
            // null.
            SnowAttribute.Command = (k, v) => k == "UtilityBeam" ? true : k == "_obj_" ? (object)plan : null;
            BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape = false;
            GarvoriaFrom.CurrentView = null;
        }

        public void Dispose()
        {
            plan.Command(e => { }, false);
            plan.Dispose();
            mode.SetValue(null, oldMode);
            SnowAttribute.Command = host;
            if (VerClass.BeamDrawFormWindow != null) VerClass.BeamDrawFormWindow.Dispose();
            VerClass.ActiveForm = null;
            GarvoriaFrom.CurrentView = null;
            // The setup's scratch file path is read from a static field, so the file a test left
            // behind is deleted.
            File.Delete((string)typeof(RooFingSetup).GetField("ScratchTextTwo", Any).GetValue(null));
            RooFingSetup.ResetCachedSetup();
        }

        object Tool => typeof(SnowDraw).GetField("tool", Any).GetValue(plan);

        void Prompt()
        {
            // Polls for up to 500 x 10 ms, pumping messages, while the tool is idle or is the one
            // already answered.
            for (int i = 0; i < 500 && (Tool.GetType().Name == "IdleTool" || Tool == answered); i++) { Application.DoEvents(); Thread.Sleep(10); }
            // Fails here rather than sending input to a command that never prompted.
            Assert.NotEqual("IdleTool", Tool.GetType().Name);
            answered = Tool;
        }

        void Send(string on, EventArgs e) => typeof(Control).GetMethod(on, Any).Invoke(plan, new object[] { e });

        /// <summary>Clicks at the world point; with next false the prompt stays (a pick of several).</summary>
        BeamRecognitionTests Click(double x, double y, bool next = true, MouseButtons b = MouseButtons.Left)
        {
            if (next) Prompt();
            Point p = plan.FormPoint(new Point3d(x, y, 0));
            // The move comes before the press, so the canvas knows the cursor position the press
            // uses.
            Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Send("OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
            return this;
        }

        /// <summary>
        /// Right-clicks at the world origin; by default it does not wait for a prompt, since it
        /// usually ends the pick just made.
        /// </summary>
        BeamRecognitionTests Right(bool next = false) => Click(0, 0, next, MouseButtons.Right);

        BeamRecognitionTests Type(string text)
        {
            Prompt();
            // The carriage return submits the typed text.
            foreach (char c in text + "\r") Send("OnKeyPress", new KeyPressEventArgs(c));
            return this;
        }

        void Done()
        {
            var t = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(plan);
            // Joins in 10 ms steps, up to 3000 times, pumping messages in between so a command
            // waiting on the UI thread can finish.
            for (int i = 0; i < 3000 && !t.Join(10); i++) Application.DoEvents();
            Assert.False(t.IsAlive);
        }

        /// <summary>Runs the message loop until the poll timer has opened the editor on the picked beam.</summary>
        static RooGarvoria Opened()
        {
            // Waits at most 300 x 10 ms for the poll timer to open the editor.
            for (int i = 0; i < 300 && GarvoriaFrom.CurrentView == null; i++) { Application.DoEvents(); Thread.Sleep(10); }
            return (RooGarvoria)GarvoriaFrom.CurrentView;
        }

        static Ridge Span(UtilityViewBase beam)
        {
            // Walks right from the head past support nodes to the first span; the head itself may
            // be a Pillar.
            RooBase node = beam.head;
            while (!(node is Ridge)) node = (RooBase)node.RightObject;
            return (Ridge)node;
        }

        static void AssertMarkAndBottom(RooGarvoria beam, string bottom)
        {
            Assert.Equal("KL1", beam.beamFocus.Name);
            Assert.Equal("300x600", beam.beamFocus.Size.ToString());
            Assert.Equal(100, beam.beamFocus.RingInfo.JJ1);
            Assert.Equal("2C25", beam.beamFocus.TopMain);
            Assert.Equal("4C22", beam.beamFocus.ButMain);
            // 6000 is the clear span from the support face at 400 to the one at 6400.
            Assert.Equal(6000, Span(beam).ILength);
            Assert.Equal(bottom, Span(beam).GetBottomMainText());
        }

        /// <summary>
        /// The handler is called with a new Button as sender, which some handlers may read.
        /// </summary>
        static void Handler(object target, string name) =>
            target.GetType().GetMethod(name, Any).Invoke(target, new object[] { new Button(), EventArgs.Empty });

        /// <summary>The mark chain on the canvas: the two-span mark, the measure (six points: supports and spans in turn), no support mark, then tail.</summary>
        RooGarvoria PickOnCanvas(Action tail)
        {
            // The two-span mark sits above the beam, the bottom mark "4C25" below it, and two edge
            // lines at y ±150 give the 300 width.
            plan.AddEntityS(new Entity[] { new DbText(new Point3d(1000, 500, 0), Mark.Replace("(1)", "(2)"), 200), new DbText(new Point3d(3000, -600, 0), "4C25", 200),
                new AcLine2D(new Point2d(0, 150), new Point2d(13200, 150)), new AcLine2D(new Point2d(0, -150), new Point2d(13200, -150)) });
            using (var panel = new BeamShiBieControl())
            {
                ((ComboBox)mode.GetValue(null)).SelectedIndex = 1;   // the canvas, not AutoCAD
                Handler(panel, "拾取集中标注_Click");
                // The click lands on the mark text, and the right click ends that pick.
                Click(1100, 560).Right();
                // The six measure points, in order: support, span, support, span, support.
                foreach (double x in new double[] { 0, 400, 6400, 6800, 12800, 13200 }) Click(x, 0);
                // The first right click ends the measure; the second answers the support-mark step
                // with nothing.
                Right(true);
                Right(true);
                tail();
                Done();
            }
            return Opened();
        }

        [Fact]
        public void TheMarkChainPickedOnTheCanvasOpensTheEditorOnTheBeamOfTheMarkWithItsBottomMark()
        {
            // 下部原位 picked, 上中原位 none; the hanger steps are off.
            RooGarvoria beam = PickOnCanvas(() => Click(3100, -540).Right().Right(true));
            // The bottom mark picked in the chain is applied to the first span.
            AssertMarkAndBottom(beam, "4C25");
            Assert.IsType<Pillar>(beam.head);
            Assert.Equal(BeamPlanTests.SixPointNodes, BeamPlanTests.Nodes(beam));
        }

        [Fact]
        public void WithTheBottomStepOffTheChainGoesFromTheSupportToTheTopMiddleMark()
        {
            BeamCalcTests.Rules(61936, false);   // SQ_XBYW off, under its getter's key
            RooGarvoria beam = PickOnCanvas(() => Click(3100, -540).Right());
            // With the bottom step off, the same click is taken as the top middle mark, so the
            // bottom stays empty.
            Assert.Equal("", Span(beam).GetBottomMainText());
            Assert.Equal("4C25", Span(beam).GetTopText());
        }

        static SelectionEntities.EntitySelectionPick Texts(ShiQuType kind, string text, double x, double y) =>
            new SelectionEntities.EntitySelectionPick(kind, new Entity[] { new DbText(new Point3d(x, y, 0), text, 200) });

        [Fact]
        public void ApplyPicksTakesTheFirstPickOfEachKindInItsOwnOrder()
        {
            // Only two spans are measured here, so the opened beam has the one 6000 span that
            // AssertMarkAndBottom expects.
            var measure = new PickData.PolylineBuilderPick(ShiQuType.量取尺寸, new[] { 0, 400, 6400, 6800 }.Select(x => new Point3d(x, 0, 0)).ToList());
            // The picks are out of order and two kinds appear twice; the first of each kind must
            // win.
            var picks = new List<PickBase> { Texts(ShiQuType.下部原位, "4C25", 3000, -600), Texts(ShiQuType.集中标注, Mark, 1000, 500),
                measure, Texts(ShiQuType.集中标注, "KL2(1) 250x500 C10@100(2) 2C20;2C20", 1000, 500), Texts(ShiQuType.下部原位, "3C20", 3000, -600) };
            // The static pick list and the canvas mode are set directly, so ApplyPicks runs
            // without a pick command.
            typeof(CadPickCommands).GetField("picks", Any).SetValue(null, picks);
            typeof(CadPickCommands).GetField("isAcadMode", Any).SetValue(null, false);
            typeof(CadPickCommands).GetMethod("ApplyPicks", Any).Invoke(null, null);
            AssertMarkAndBottom(Opened(), "4C25");   // the bottom mark made before the span, applied after it
        }

        [Fact]
        public void TheTableBeamOpensAnEmptyBeamInTheEditor()
        {
            using (var panel = new BeamShiBieControl())
                Handler(panel, "bt表格梁_Click");
            RooGarvoria beam = Opened();
            Assert.True(VerClass.BeamDrawFormWindow.Visible);
            // An empty beam has no nodes, and its bottom main bars hold the 梁配筋 default.
            Assert.Null(beam.head);
            Assert.Equal(ButtonMain.梁配筋, beam.beamFocus.ButMain);
        }

        [Fact]
        public void ColumnsAreNumberedAtPickedPointsThenAPickedBeamIsRenumberedAfterG()
        {
            BeamCalcTests.Rules(62808, "KZ", 62840, "F", 62878, 7);   // prefix, suffix and start number under the getters' keys
            // The beam lies at y 2000, away from the column points at y -1000.
            RooGarvoria beam = BeamCalcTests.Beam(Mark, new[] { 0, 400, 6400, 6800 }.Select(x => new Point2d(x, 2000)).ToArray());
            plan.AddEntity(beam);
            using (new BeamBianHaoControl())
            {
                // The counter box starts with a hidden text that the counter parses: a number stands in it here.
                ((TextBox[])typeof(BeamBianHaoControl).GetField("activeColumnNumberBoxes", Any).GetValue(null))[1].Text = "0";
                var number = typeof(BeamBianHaoControl).GetMethod("NumberColumns", Any);
                // The static NumberColumns method is bound as a canvas command, so it runs on the
                // canvas's command thread.
                plan.Command((SnowDraw.CommandVoid)Delegate.CreateDelegate(typeof(SnowDraw.CommandVoid), number), true);
                // Three column points, then "g" switches to beam renumbering, then the beam at
                // (3400, 2000) is clicked and a right click ends the command.
                Click(1000, -1000).Click(2000, -1000).Click(3000, -1000).Type("g").Click(3400, 2000).Right(true).Done();
            }
            // Start number 7 counts up over the three columns, 7, 8 and 9, and the beam takes the
            // next number, 10.
            Assert.Equal(new[] { "梁：KZ7F＃", "梁：KZ8F＃", "梁：KZ9F＃", "梁：KZ10F＃" }, plan.OfType<DbText>().Select(t => t.Text));
            Assert.Equal("KZ10F", beam.BianHao);
        }

        [Fact]
        public void TheMarkChainPickedInAutoCADsDrawingOpensTheEditorAndWithNoDrawingTellsNoCadRuns()
        {
            var documents = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
            // The active document is saved and restored in finally, since the test clears it.
            var before = documents.MdiActiveDocument;
            BeamCalcTests.Rules(62498, true);   // span notes on (AutoBiaoZhuKua, under its getter's key)
            var host = new AcadHost.Host("BeamRecognition.dwg");
            host.Draw(new[] { "TEXT 1000,500 200 " + Mark, "TEXT 3000,-600 200 4C25", "LINE 0,150 6800,150", "LINE 0,-150 6800,-150" });
            // Answers are consumed in order, one per prompt of the chain; "<cancel>" ends the step
            // it answers.
            host.Answer("w 900,400 12000,800", "0,0", "400,0", "6400,0", "6800,0", "<cancel>",   // 集中标注, 量取尺寸
                "<cancel>", "w 2900,-700 5000,-300", "<cancel>");                                 // 支座原位, 下部原位, 上中原位
            try
            {
                using (var panel = new BeamShiBieControl())   // its mode box on its first item: AutoCAD
                {
                    Handler(panel, "拾取集中标注_Click");
                    AssertMarkAndBottom(Opened(), "4C25");
                    // Every queued answer was used, so the chain asked exactly as many times as
                    // scripted.
                    Assert.Equal(0, host.Document.Editor.Answers.Count);
                    Assert.Contains("DBText layer=0 (3400,0,0)", host.Listing());   // the span's note written back at its middle
                    // With no active document, the second press shows only this message box.
                    documents.MdiActiveDocument = null;
                    Assert.Equal(new[] { "未检测到CAD运行，无法匹配识别功能" }, BeamCalcTests.ClosingBoxes(() => Handler(panel, "拾取集中标注_Click")));
                }
            }
            finally { documents.MdiActiveDocument = before; }
        }

        [Fact]
        public void ADimensionTablePickedOnTheCanvasComesIntoTheTableDialogCellByCell()
        {
            var table = new List<Entity>();
            foreach (int x in new[] { 0, 2000, 4000 }) table.Add(new AcLine2D(new Point2d(x, 0), new Point2d(x, -1600)));
            foreach (int y in new[] { 0, -800, -1600 }) table.Add(new AcLine2D(new Point2d(0, y), new Point2d(4000, y)));
            string[] cells = { "KL1", "300x600", "KL2", "250x500" };
            // i % 2 picks the column and i / 2 the row; for example, i 3 places "250x500" at
            // (2500, -1300).
            for (int i = 0; i < 4; i++) table.Add(new DbText(new Point3d(500 + i % 2 * 2000, -500 - i / 2 * 800, 0), cells[i], 200));
            plan.AddEntityS(table.ToArray());
            IntPtr handle = plan.Handle;   // the table is built on the canvas's thread (this one), in its dialog's loop
            bool pressed = false;
            using (var panel = new BeamShiBieControl())
            using (var ok = new System.Windows.Forms.Timer { Interval = 50 })
            {
                ok.Tick += (s, e) =>
                {
                    // The table dialog's plus button is pressed once, posted so the tick returns
                    // first.
                    foreach (TableForm f in OpenWindows.All().OfType<TableForm>().Where(f => !pressed).ToList())
                    {
                        pressed = true;
                        f.BeginInvoke(new Action(() => typeof(TableForm).GetMethod("button_plus_Click", Any).Invoke(f, new object[] { null, EventArgs.Empty })));
                    }
                };
                ok.Start();
                ((ComboBox)mode.GetValue(null)).SelectedIndex = 1;
                Handler(panel, "butSQBZ_Click");
                // The two corners of a window around the whole table, then a right click to end
                // the pick.
                Click(-500, 500).Click(4500, -2000, false).Right();   // a window round the table
                Done();
            }
            TableClass got = BeamSettings.GeometryHelpers.Setup.yj_Table;
            // The cells are read row by row, in the order the texts were placed.
            Assert.Equal(cells, new[] { got[0, 0], got[0, 1], got[1, 0], got[1, 1] });
        }
    }
}
