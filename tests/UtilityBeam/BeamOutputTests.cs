/*
 * Checks what becomes of calculated beams after they are picked into the beam list: they are saved
 * to a beam-set file and read back, recalculated, exported to a drawing, and printed. Calculated
 * builds and calculates a beam on a plan. ListOf then drives the list's get-beams command on a
 * canvas until its command thread ends. Private handlers are pressed by name through Press, and
 * private fields are read through Get, both with the Any flags. The constructor makes the host
 * hook answer null and applies the shared rules. Dispose undoes every global each test touches, so
 * tests in the shared collection start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BeamEditor;
using BeamTools;
using Grand;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    /// <summary>
    /// The outputs of calculated beams (rules as in BeamCalcTests, whose store and current views they share): the beam
    /// list and its beam-set file, the drawing export, the print pages.
    /// </summary>
    [Collection("Beam calculation")]
    public class BeamOutputTests : IDisposable
    {
        /// <summary>
        /// Covers private, public, static and instance members, so the reflection helpers can reach
        /// handlers and fields that are not public.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// The host hook and the ShowSet setting are captured at construction, because tests
        /// replace both and Dispose must put them back.
        /// </summary>
        readonly CommandHandler host = SnowAttribute.Command;
        readonly bool show = UtilityBeam.Properties.Settings.Default.ShowSet;
        /// <summary>
        /// Each test instance gets its own random folder under the temp path, where every beam-set
        /// file goes; Dispose deletes it recursively.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public BeamOutputTests()
        {
            // Until ListOf installs a canvas, every key sent to the host gets null back.
            SnowAttribute.Command = (k, v) => null;
            BeamCalcTests.Rules();
        }

        public void Dispose()
        {
            // ToList copies the error windows before any of them is disposed, so the loop never
            // walks a sequence it is changing.
            foreach (Form f in OpenWindows.All().OfType<errorMsg>().ToList()) f.Dispose();
            UtilityBeam.Properties.Settings.Default.ShowSet = show;
            SnowAttribute.Command = host;
            VerClass.CurrentSelection = null;
            Directory.Delete(dir, true);
            RooFingSetup.ResetCachedSetup();
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelled field fails here with a
        /// NullReferenceException rather than returning a default.
        /// </summary>
        static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, Any).GetValue(o);

        /// <summary>
        /// Calls a WinForms-style handler with a null sender and EventArgs.Empty, the way a plain
        /// click would.
        /// </summary>
        static void Press(object o, string handler) => o.GetType().GetMethod(handler, Any).Invoke(o, new object[] { null, EventArgs.Empty });

        /// <summary>A two-span KL along X at height y, calculated on a plan.</summary>
        static RooGarvoria Calculated(string bars, double y)
        {
            // The mark's number comes from y: y 0 gives 0/3000+1 = KL1 and y 3000 gives KL2. The
            // six x values are three 400-wide supports with two 6000 spans between them, which
            // matches the mark's "(2)".
            RooGarvoria beam = BeamCalcTests.Beam("KL" + (int)(y / 3000 + 1) + "(2) 300x600 C8@100/200(2) " + bars,
                new[] { 0, 400, 6400, 6800, 12800, 13200 }.Select(x => new Point2d(x, y)).ToArray());
            // Running CreateBeams on a plan fills in the beam's calculated state before the list
            // ever sees it.
            BeamCalcTests.RunOnPlan(BeamCommands.CreateBeams, beam);
            return beam;
        }

        /// <summary>The list after its get-beams button picked the beams on a canvas (ended by a right click).</summary>
        static EGarvoriaList ListOf(SnowDraw canvas, params RooGarvoria[] beams)
        {
            var list = new EGarvoriaList();
            foreach (RooGarvoria b in beams) canvas.AddEntity(b);
            // The canvas the list asks the host for must carry the name it compares (a hidden string, as an opaque key).
            canvas.Name = BeamCalcTests.Key(11178);
            // From here on the host answers every key with this canvas, so the list's command runs
            // on it.
            SnowAttribute.Command = (k, v) => canvas;
            Press(list, "getBeam_Click");
            // Polls for up to 500 x 10 ms, until the canvas's tool leaves IdleTool, which shows
            // the get-beams command has started prompting.
            for (int i = 0; i < 500 && Get<object>(canvas, "tool").GetType().Name == "IdleTool"; i++) Thread.Sleep(10);
            // Selects the beams as if the user had picked them, before the right click ends the
            // pick.
            canvas.GetEditor().AddSelection(beams.Cast<Entity>().ToList());
            // OnMouseDown is protected on Control, so it is reached through reflection.
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(canvas, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
            // Waits up to 10 s for the command thread, so the list is filled before the caller
            // uses it.
            Assert.True(Get<Thread>(canvas, "commandThread").Join(10000));
            return list;
        }

        [Fact]
        public void AnotherBeamClickedInTheListWhileOneIsEditedLeavesTheEditsToTheEditedOne()
        {
            using (var canvas = new SnowDraw())
            using (EGarvoriaList list = ListOf(canvas, Calculated("2C25;4C22", 0), Calculated("2C20;3C20", 3000)))
            {
                var box = Get<ListBox>(list, "listBox1");
                var set = Get<BeamCollection>(list, "beamCollection");
                // The set is given a file in the test folder so its saves land there.
                set.FilePath = Path.Combine(dir, "a.dliang");
                box.SelectedIndex = 0;
                // The double click on item 0 opens the editor on the first beam, which becomes
                // VerClass.BeamDrawFormWindow.
                Press(list, "listBox1_DoubleClick");
                using (GarvoriaFrom editor = VerClass.BeamDrawFormWindow)
                {
                    box.SelectedIndex = 1;
                    // A left click on the second item happens while the first beam is still open
                    // in the editor.
                    list.GetType().GetMethod("listBox1_MouseClick", Any).Invoke(list, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                    // Every summary is set to "old", so any summary the editor writes back stands
                    // out.
                    set.Beams.ForEach(m => m.Summary = "old");
                    // Pushing the editor's state must reach only the first beam: it is reset to ""
                    // while the second keeps "old".
                    editor.stateHolder(null);
                    Assert.Equal(new[] { "", "old" }, set.Beams.Select(m => m.Summary));
                }
            }
        }

        [Fact]
        public void BeamsPickedIntoTheListAreSavedToABeamSetAndLoadBackEqualAndAFileOfAnotherHeaderIsRefused()
        {
            using (var canvas = new SnowDraw())
            using (EGarvoriaList list = ListOf(canvas, Calculated("2C25;4C22", 0), Calculated("2C20;3C20", 3000)))
            {
                Assert.Equal(2, Get<ListBox>(list, "listBox1").Items.Count);
                var set = Get<BeamCollection>(list, "beamCollection");
                set.FilePath = Path.Combine(dir, "a.dliang");
                Press(list, "saveFile_Click");
                var back = new BeamCollection();
                // The first token of each loaded mark identifies the beam, so the order KL1, KL2
                // is checked as well.
                back.LoadFile(set.FilePath);
                Assert.Equal(new[] { "KL1", "KL2" }, back.Beams.Select(m => m.Details.FouceTag.Split(' ')[0]));
                back.FilePath = Path.Combine(dir, "b.dliang");
                back.SaveWithDialog();
                // Saving the loaded set again must give the same bytes, so the save-load round
                // trip loses nothing.
                Assert.Equal(File.ReadAllBytes(set.FilePath), File.ReadAllBytes(back.FilePath));

                // A file with another header text, then a byte and an int, shaped like a beam set
                // but not accepted as one.
                var other = new SnowFile();
                other.WriteText("VER31B", VerClass.TextEncoding);
                other.WriteByte(0);
                other.WriteInt32(0);
                other.SaveFile(back.FilePath);
                other.Close();
                var refused = new BeamCollection();
                refused.LoadFile(back.FilePath);
                // A null FilePath after LoadFile is how the refusal shows.
                Assert.Null(refused.FilePath);

                // The material book button writes the book of both beams.
                string book = Path.Combine(Path.GetTempPath(), BeamCalcTests.Key(39992) + ".html");
                // A stale book is deleted first, so the read below proves this press wrote it.
                File.Delete(book);
                // ClosingBoxes closes any message box the handler raises, so the test cannot block
                // on one.
                BeamCalcTests.ClosingBoxes(() => Press(list, "toDwg_Click"));
                string rows = File.ReadAllText(book);
                File.Delete(book);
                // One cell from each beam's bars: C25 from the first, C20 from the second.
                Assert.Contains("<td>C25</td>", rows);
                Assert.Contains("<td>C20</td>", rows);
            }
        }

        [Fact]
        public void RecalculatingAllRecomputesTheBeamsAndLogsTheOneThatFails()
        {
            // Both beams calculate with the same bars; the second one's mark is spoiled only after
            // it is in the list.
            RooGarvoria good = Calculated("2C25;4C22", 0), bad = Calculated("2C25;4C22", 3000);
            using (var canvas = new SnowDraw())
            using (EGarvoriaList list = ListOf(canvas, good, bad))
            {
                var set = Get<BeamCollection>(list, "beamCollection");
                set.FilePath = Path.Combine(dir, "a.dliang");
                // A bottom row in the fixed-row notation, which the row parser does not read.
                bad.FouceTag = "KL2(2) 300x600 C8@100/200(2) 2C25;6C25 4/2";
                // Clearing the first beam's editor lets the assert below show that recalculation
                // rebuilt it.
                good.editor = null;
                // With ShowSet on, failures are shown in an errorMsg window, which the last assert
                // reads.
                UtilityBeam.Properties.Settings.Default.ShowSet = true;
                // In this list, delete_Click is the handler that recalculates every beam.
                Press(list, "delete_Click");
                Assert.NotNull(good.editor);
                // Grade 0 marks the beam that recalculated and 1 the one that failed; the failed
                // one's summary carries the parse exception's message.
                Assert.Equal(new byte[] { 0, 1 }, set.Beams.Select(m => m.Grade));
                Assert.Contains("Input string was not in a correct format", set.Beams[1].Summary);
                // The set is written to its file even though one beam failed.
                Assert.True(File.Exists(set.FilePath));
                var window = OpenWindows.All().OfType<errorMsg>().Last();
                // The error window's log holds an entry tied to the failing beam itself.
                Assert.Contains(Get<ListBox>(window, "logList").Items.Cast<LogListBoxItem>(), i => i.GarvoriaModel == bad);
            }
        }

        [Fact]
        public void TheExportWritesADrawingThatSnowReadsBackWithBothBeamsTextsTheSecondBelowTheFirst()
        {
            RooGarvoria a = Calculated("2C25;4C22", 0), b = Calculated("2C20;3C20", 3000);
            string file = Path.Combine(dir, "beams.dxf");
            // started keeps the export button from being pressed twice; listed buys one more tick
            // after the dialog's worker has ended.
            bool started = false, listed = false;
            // The stopwatch bounds the whole exchange at 60 s.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            using (var answer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // Timer ticks run on this thread inside the modal loops of the export form and the
                // save dialog, so they can drive both.
                answer.Tick += (s, e) =>
                {
                    foreach (Form m in OpenWindows.All().Where(f => f.Modal).ToList())
                        if (clock.Elapsed.TotalSeconds > 60 || !(m is DwgExportForm) && !m.Controls.OfType<ListView>().Any())
                            m.Close();     // a message box, or a stuck export: the test fails instead of hanging
                        else if (m is DwgExportForm)
                        {
                            // Its button opens the save dialog: posted, so that this tick ends first.
                            if (!started) m.BeginInvoke(new Action(() => Press(m, "btnToDwg_Click")));
                            started = true;
                        }
                        else
                        {
                            // Mono's dialog lists its folder on a thread that ends posting to the list: typed once it has ended.
                            ListView view = m.Controls.OfType<ListView>().Single();
                            // The dialog's folder-listing object is found by its type name, since
                            // it is held in a private field.
                            object vfs = view.GetType().GetFields(Any).Single(f => f.FieldType.Name == "MWFVFS").GetValue(view);
                            var worker = Get<Thread>(vfs, "worker");
                            // Nothing is typed while the worker has not started or is still
                            // running.
                            if (worker == null || worker.IsAlive) return;
                            if (!listed) { listed = true; return; }
                            // The editable combo is the file-name box; the accept button then
                            // saves to the test folder.
                            m.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                            ((Button)m.AcceptButton).PerformClick();
                        }
                };
                answer.Start();
                // Blocks in modal loops until the timer has driven the export to its end.
                BeamCommands.ShowDwgExportForm(new List<RooGarvoria> { a, b }, null);
            }
            using (var drawing = new SnowDraw())
            {
                Assert.True(drawing.OpenDwg(file));
                List<AcText> texts = drawing.OfType<AcText>().ToList();
                // Gives the Y of the first text with exactly that content.
                Func<string, double> y = t => texts.First(x => x.Text == t).Point.Y;
                // There is one header text per beam, so its two Ys mark where each beam's block
                // starts.
                double[] heads = texts.Where(x => x.Text == "构件数量：").Select(x => x.Point.Y).ToArray();
                // Each beam's head above its bar rows (%%132 is the grade-C sign: 2C25 and 4C22, then 2C20 and 3C20); the second below the first.
                Assert.Equal(2, heads.Length);
                Assert.True(heads[0] > y("2%%13225") && y("2%%13225") > y("4%%13222") && y("4%%13222") > heads[1] && heads[1] > y("2%%13220") && y("2%%13220") > y("3%%13220"));
            }
        }

        [Fact]
        public void APrintedWideRegionInLandscapeIsStripedOverThreePages()
        {
            // With no printer installed the preview window cannot be built (its page size throws), so its page handler
            // runs on a bare instance holding only what it reads.
            var form = (PrintForm)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PrintForm));
            // The constructor never ran, so finalization is suppressed to keep the finalizer off a
            // half-built object.
            GC.SuppressFinalize(form);
            using (var canvas = new SnowDraw())
            {
                var orientation = new ToolStripComboBox();
                orientation.Items.AddRange(new object[] { "Landscape", "Portrait" });
                orientation.SelectedIndex = 0;
                var style = new ToolStripComboBox();
                // The region is 3000 wide and split into 3 columns, 1000 each; the one line at x
                // 1500 falls in the middle column.
                foreach (var field in new Dictionary<string, object> { { "printMin", new Point2d(0, 0) }, { "printMax", new Point2d(3000, 100) },
                    { "printEnts", new List<Entity> { new AcLine2D(new Point2d(1500, 0), new Point2d(1500, 100)) } }, { "Drawer", canvas },
                    { "colCnt", 3 }, { "cboOritation", orientation }, { "cboPrintStyle", style } })
                    typeof(PrintForm).GetField(field.Key, Any).SetValue(form, field.Value);
                var pages = new List<string>();
                for (int page = 0; page < 3; page++)
                    using (var bitmap = new Bitmap(300, 200))
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        // Margin bounds of 280x180 inside a 300x200 page, and no page settings,
                        // since no printer is installed.
                        var e = new PrintPageEventArgs(g, new Rectangle(10, 10, 280, 180), new Rectangle(0, 0, 300, 200), null);
                        typeof(PrintForm).GetMethod("printDocument_PrintPage", Any).Invoke(form, new object[] { null, e });
                        // A page has ink if any pixel is not white.
                        bool ink = Enumerable.Range(0, 300 * 200).Any(i => bitmap.GetPixel(i % 300, i / 300).ToArgb() != Color.White.ToArgb());
                        // Each page is recorded as its ink flag followed by whether the handler
                        // asked for another page.
                        pages.Add(ink + " " + e.HasMorePages);
                    }
                // The line in the middle third prints on the second page only; the third page is the last.
                Assert.Equal(new[] { "False True", "True True", "False False" }, pages);
            }
        }
    }
}
