/*
 * Drives the floor workflow through reflection and synthetic input. A plan is written to a
 * temporary DXF and opened through the main window into the modal ReadDwg form, where the tests
 * click row headers and answer the canvas's point prompts. Until pumps the message loop between
 * steps, because canvas commands and modal windows move forward only while messages are processed.
 * Each test first replaces the static PillarForm.FloorGridView: the reader hands its floors back
 * to that list, and the main window's floor menus act on it. All tests share one MainWindow
 * through the class fixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grand;
using PillarProject;
using Snow;
using Xunit;

namespace PillarProjectTests
{
    /// <summary>The floors and their plan drawings: ReadDwg, the floor table, the floor list's menu.</summary>
    public class FloorTests : IClassFixture<MainWindow>
    {
        /// <summary>
        /// Public and non-public instance members alike, since the tests reach event handlers and
        /// designer fields the forms do not expose.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        public FloorTests(MainWindow window) { this.window = window; }

        static void Until(Func<bool> done)
        {
            // Up to 3000 rounds of DoEvents plus a 10 ms sleep, about 30 s, after which the assert
            // turns a hang into a failure instead of a test that never ends.
            for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        /// <summary>
        /// Looks the method up on the runtime type; a name that matches nothing makes GetMethod
        /// return null and the Invoke line throw.
        /// </summary>
        static object Call(object o, string method, params object[] args) { return o.GetType().GetMethod(method, Any).Invoke(o, args); }

        /// <summary>
        /// Reads the named field from the runtime type and casts it, so a wrong type argument fails
        /// with InvalidCastException.
        /// </summary>
        static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }

        /// <summary>Answers the canvas's next prompt with a click at the pixel of the drawing point (x, y); gives the point clicked.</summary>
        static Point3d Click(SnowDraw d, double x, double y, MouseButtons b = MouseButtons.Left)
        {
            // Without this wait the click could arrive before the command asks for a point and go
            // unanswered.
            Until(() => d.TakesInput);
            System.Drawing.Point p = d.FormPoint(new Point3d(x, y, 0));
            // The press follows a move to the same pixel, as real mouse input would.
            Call(d, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Call(d, "OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
            return d.GetPoint(p);
        }

        /// <summary>
        /// A canvas command runs on its own thread, held in commandThread; the command has ended
        /// once that thread is no longer alive.
        /// </summary>
        static void Ended(SnowDraw d) { Until(() => !Get<Thread>(d, "commandThread").IsAlive); }

        static void Header(ReadDwg read, int row, MouseButtons b)
        {
            // Column index -1 marks a click on the row header, and the sender passed is null.
            Call(read, "RowHeaderMouseClick", null, new DataGridViewCellMouseEventArgs(-1, row, 0, 0, new MouseEventArgs(b, 1, 0, 0, 0)));
        }

        /// <summary>
        /// A null row shows as "+", so the reader's list with floor "1" reads {"+", "1"}.
        /// </summary>
        static string[] Names(FloorGridView grid) { return Enumerable.Range(0, grid.Count).Select(i => grid[i] == null ? "+" : grid[i].Name).ToArray(); }

        /// <summary>
        /// Writes the plan as DXF, opens it through the main window (打开图纸's OpenDwg, modal ReadDwg) and runs work
        /// in it; the reader is closed after it, which hands its floors back.
        /// </summary>
        void InReadDwg(Entity[] plan, Action<ReadDwg, SnowDraw> work)
        {
            // A GUID name keeps runs from colliding in the shared temp folder.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxf");
            // A separate canvas exists only to write the entities out as a drawing file.
            SnowDraw d = new SnowDraw();
            d.AddEntityS(plan);
            d.SaveDWG(path);
            Exception failed = null;
            // Queued before OpenDwg blocks in the modal reader, so it runs inside that modal loop;
            // an exception is kept and rethrown once OpenDwg returns.
            window.Form.BeginInvoke((MethodInvoker)(() =>
            {
                ReadDwg read = ReadDwg.ReadDwgForm;
                try { Until(() => read.Visible); work(read, Get<SnowDraw>(read, "mDrawing")); }
                catch (Exception e) { failed = e; }
                // The reader closes whether work passed or threw, or OpenDwg would never return.
                read.Close();
            }));
            Call(window.Form, "OpenDwg", path);
            // The file is deleted only after OpenDwg has returned.
            File.Delete(path);
            if (failed != null) throw failed;
        }

        static AcLine2D Line(double x1, double y1, double x2, double y2) { return new AcLine2D(new Point2d(x1, y1), new Point2d(x2, y2)); }

        [Fact]
        public void PlanOpensInReadDwgWhereBoxedRegionsBecomeFloorsThatGoBackToTheMainList()
        {
            PillarForm.FloorGridView = new FloorGridView();
            PillarForm.FloorGridView.AddFloor(new PillarFloor("1") { Building = PillarForm.FloorGridView });
            AcLine2D b = Line(11000, 1000, 12500, 1800);
            InReadDwg(new Entity[] { Line(1000, 1000, 2000, 1500), b }, (read, plan) =>
            {
                FloorGridView grid = read.gridView;
                Assert.Equal(new[] { "+", "1" }, Names(grid));
                // Row 0's header cuts a new floor, a floor's header cuts that floor again.
                foreach (double x in new[] { 500.0, 10000 })
                {
                    // Each pass boxes (x, 500) to (x + 3500, 2800): with x = 500 the box holds the
                    // first line, with x = 10000 it holds b at 11000 to 12500.
                    Header(read, 0, MouseButtons.Left);
                    Click(plan, x, 500);
                    Click(plan, x + 3500, 2800);
                    Ended(plan);
                }
                // After the two cuts, row 2 is floor "2", the first floor cut; it is cut again
                // over b's box, and the order stays the same.
                Header(read, 2, MouseButtons.Left);
                Point3d corner = Click(plan, 10000, 500);
                Click(plan, 13500, 2800);
                Ended(plan);
                Assert.Equal(new[] { "+", "3", "2", "1" }, Names(grid));
                PillarFloor cut = grid[2];
                Assert.Equal(3000, cut.Height);
                AcLine2D copy = (AcLine2D)cut.Ents.Single();
                // The copy is moved so the box's first corner becomes its origin: with a corner of
                // exactly (10000, 500), it runs from (1000, 500) to (2500, 1300).
                Assert.Equal(new[] { new Point2d(11000 - corner.X, 1000 - corner.Y), new Point2d(12500 - corner.X, 1800 - corner.Y) }, new[] { copy.Start, copy.End });
                Assert.Contains(plan.OfType<AcLine2D>(), l => l.Start.Equals(b.Start)); // the plan's own lines stay
                // 插入行 above row 1, 删除行 on the bottom floor; row 0 stays the "+" row.
                Header(read, 1, MouseButtons.Right);
                Get<ToolStripMenuItem>(read, "插入行ToolStripMenuItem").PerformClick();
                // After the insert the list holds five rows, and row 4 is floor "1", the bottom
                // one.
                Header(read, 4, MouseButtons.Right);
                Get<ToolStripMenuItem>(read, "删除行ToolStripMenuItem").PerformClick();
                Assert.Equal(new[] { "+", "jrh", "3", "2" }, Names(grid));
            });
            // Closing the reader hands its floors to the main list without the "+" row, in the
            // same order.
            Assert.Equal(new[] { "jrh", "3", "2" }, Names(PillarForm.FloorGridView));
            Assert.Same(PillarForm.FloorGridView, PillarForm.FloorGridView[2].Building);
        }

        /// <summary>
        /// Text of height 300 at (x, y); angle defaults to 0.
        /// </summary>
        static AcText Text(string s, double x, double y, double angle = 0) { return new AcText(s, new Point3d(x, y, 0), 300) { Angle = angle }; }

        [Fact]
        public void FloorTablePickedInThePlanBecomesTheFloorList()
        {
            PillarForm.FloorGridView = new FloorGridView();
            // The timer writes shown and badLevelBlocks, and they are asserted after the reader
            // closes, because an assert thrown inside a tick would not fail the test.
            string[][] shown = null;
            bool? badLevelBlocks = null;
            // A WinForms timer ticks on the UI thread, so it also fires inside the modal loops of
            // ReadDwg and LouCengForm.
            using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // LouCengForm shows the picked rows; a level that does not parse blocks OK, a good one lets OK hand the table on.
                answer.Tick += (s, e) =>
                {
                    foreach (Form box in OpenWindows.All().Where(f => f.Modal && !(f is ReadDwg || f is LouCengForm)).ToList())
                        box.Close(); // a message box would wait for nobody
                    LouCengForm table = OpenWindows.All().OfType<LouCengForm>().FirstOrDefault(f => f.Visible);
                    if (table == null) return;
                    if (shown != null) { table.Close(); return; } // OK did not take: fail, don't wait
                    DataGridView g = Get<DataGridView>(table, "dataGridView1");
                    // Three cells per row, with + "" turning a null value into an empty string.
                    shown = g.Rows.Cast<DataGridViewRow>().Select(r => new[] { r.Cells[0].Value + "", r.Cells[1].Value + "", r.Cells[2].Value + "" }).ToArray();
                    // Row 1's level is set to "x" only while CheckBGAO runs, then put back to "0"
                    // so OK can go ahead.
                    g[1, 1].Value = "x";
                    badLevelBlocks = (bool)Call(table, "CheckBGAO");
                    g[1, 1].Value = "0";
                    // Queued so that OK, and anything it opens, runs after this tick handler
                    // returns.
                    table.BeginInvoke((MethodInvoker)(() => Get<Button>(table, "buttonYes").PerformClick()));
                };
                answer.Start();
                InReadDwg(new Entity[]
                {
                    Text("楼层", 20000, 9000), Text("标高", 22000, 9000), Text("层高", 24000, 9000),
                    Text("2F", 20000, 8000), Text("3.6", 22000, 8000), Text("3.3", 24000, 8000),
                    Text("1F", 20000, 7000), Text("0", 22000, 7000), Text("3.6", 24000, 7000), Text("9", 22100, 7000, 0.5),
                }, (read, plan) =>
                {
                    Get<ToolStripMenuItem>(read, "拾取楼层表ToolStripMenuItem").PerformClick();
                    Until(() => plan.TakesInput);
                    // All text in the plan is selected, and the right click then ends the
                    // selection.
                    plan.AddSelection(plan.Where(e => e is IText).ToList(), false);
                    Click(plan, 0, 0, MouseButtons.Right);
                    // Three rows: the "+" row plus 2F above 1F, the order the table lists them
                    // top-down.
                    Until(() => read.gridView.Count == 3);
                    Assert.Equal(new[] { "+", "2F", "1F" }, Names(read.gridView));
                });
            }
            // Only the two data rows reach the table; the header row is left out.
            Assert.Equal(new[] { new[] { "2F", "3.6", "3.3" }, new[] { "1F", "0", "3.6" } }, shown);
            Assert.True(badLevelBlocks);
            // The 层高 column in metres becomes heights in millimetres: 3.3 gives 3300 and 3.6 gives
            // 3600.
            Assert.Equal(new[] { 3300, 3600 }, new[] { PillarForm.FloorGridView[0].Height, PillarForm.FloorGridView[1].Height });
        }

        static StickEntity Column(PillarFloor floor, int disTop)
        {
            // A 500 × 500 outline named KZ1 with one C20 bar at (100, 100).
            PillarOper.Shape shape = new PillarOper.Shape
            {
                Name = "KZ1",
                mJB = JB_2ZJ_2JJ_BTE.J,
                Lines = new[] { new PillarOper.SideLines(new[] { new PillarOper.SideLines.VERTEX(0, 0), new PillarOper.SideLines.VERTEX(0, 500), new PillarOper.SideLines.VERTEX(500, 500), new PillarOper.SideLines.VERTEX(500, 0) }) },
                Verts = new[] { new PillarOper.PillarVert(new Pointf(100, 100), (JB_ZJ)"C20") },
            };
            StickEntity st = new StickEntity();
            st.Shape = new StickShape(st, shape);
            st.Floor = floor;
            // DisTop is set after StickShape is built, since the vert it changes belongs to the
            // stick's shape.
            st.Shape.mVerts[0].DisTop = disTop;
            floor.Ents.Add(st);
            return st;
        }

        [Fact]
        public void FloorMenuCopiesFromTheFloorBelowAndDeletesTheOpenFloor()
        {
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView();
            // Called here so the main window acts on the new list b.
            Call(window.Form, "InitFloorGridView");
            PillarFloor f1 = new PillarFloor("1") { Building = b }, f2 = new PillarFloor("2", 3300) { Building = b }, f3 = new PillarFloor("3") { Building = b };
            foreach (PillarFloor f in new[] { f1, f2, f3 }) b.AddFloor(f);
            AcLine2D plan1 = Line(0, 0, 100, 100), plan2 = Line(0, 0, 200, 200);
            f1.Ents.Add(plan1);
            f2.Ents.Add(plan2);
            Column(f1, 200);
            StickEntity own = Column(f2, 0);
            // Single throws if copying left no column on f2 or more than one.
            Func<int> copiedLength = () => { StickEntity c = f2.Ents.GetStickEnts().Single(); return c.Shape.mVerts[0].GetLength(c); };
            // Rows run top floor first (3, 2, 1), so row 1 is f2.
            b.Rows[1].Selected = true;
            // 复制图纸: the plan below replaces the floor's plan, its columns stay.
            window.Get<ToolStripMenuItem>("复制图纸ToolStripMenuItem").PerformClick();
            // f2's own line plan2 is gone, replaced by floor 1's line after the column it keeps.
            Assert.Equal(new Entity[] { own, plan1 }, f2.Ents);
            // 复制全部: the columns below come too, as new copies; 柱筋长度不变 keeps the bar's length (3200), 桩高不变 recomputes it (3300).
            window.Get<ToolStripMenuItem>("柱筋长度不变ToolStripMenuItem").PerformClick();
            Assert.Equal(3200, copiedLength());
            Assert.DoesNotContain(own, f2.Ents);
            window.Get<ToolStripMenuItem>("桩高不变ToolStripMenuItem").PerformClick();
            Assert.Equal(3300, copiedLength());
            // The copied column belongs to f2, not to f1 where it came from.
            Assert.Same(f2, f2.Ents.GetStickEnts().Single().Floor);
            // Double-click opens floor 2; deleting it (answered OK) empties the canvas and joins 3 to 1.
            Call(b, "OnRowHeaderMouseDoubleClick", new DataGridViewCellMouseEventArgs(-1, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
            SnowDraw sd = window.Get<SnowDraw>("sd");
            Assert.Equal(f2.Ents.Count, sd.Count());
            // Every message box the delete raises is answered OK.
            using (OpenWindows.Answering(box => box.DialogResult = DialogResult.OK, 50))
                window.Get<ToolStripMenuItem>("删除ToolStripMenuItem").PerformClick();
            Assert.Equal(new[] { "3", "1" }, Names(b));
            Assert.Empty(sd);
            Assert.Same(f1, f3.DownFloor);
            Assert.Same(f3, f1.UpFloor);
            // 添加 puts a new floor on top; with floor 1 clicked, the two items after it add one above it and one below it.
            window.Get<ToolStripMenuItem>("添加ToolStripMenuItem").PerformClick();
            // The click lands 5 pixels inside row 2, which after 添加 is floor "1", because the list
            // is now 4, 3, 1.
            Call(b, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 10, b.GetRowDisplayRectangle(2, false).Y + 5, 0));
            window.Get<ToolStripMenuItem>("toolStripMenuItem1").PerformClick();
            window.Get<ToolStripMenuItem>("toolStripMenuItem2").PerformClick();
            Assert.Equal(new[] { "4", "3", "新层1", "新层2", "1" }, Names(b));
        }

        [Fact]
        public void FloorTableMenuOpensAnEmptyTableWhenNoTableWasPicked()
        {
            // A cancelled pick leaves the picked rows empty.
            ((System.Collections.Generic.List<string[]>)typeof(LouCengForm).GetField("DataRows", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            // -1 makes the test fail if the table never opens.
            int rows = -1;
            // Counts only real rows, skipping the grid's new-row placeholder, then closes the
            // table so the menu's call returns.
            using (OpenWindows.Answering(m => { if (m is LouCengForm) rows = Get<DataGridView>(m, "dataGridView1").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow); m.Close(); }))
                window.Get<ToolStripMenuItem>("读取楼层表ToolStripMenuItem").PerformClick();
            Assert.Equal(0, rows);
        }
    }
}
