/*
 * Drives the main window's drawing canvas (SnowDraw) the way a user would. A floor is built and
 * opened, toolbar buttons are pressed, and clicks are turned from world coordinates into form
 * points and fed to the canvas's mouse handlers by reflection. Commands run on the canvas's
 * command thread, so every click first waits for the canvas tool to leave IdleTool. Answering
 * keeps a timer closing modal windows until that thread ends, collecting message box texts into
 * boxes for the statistics test. The constructor gives each test a fresh shape library, since the
 * MainWindow fixture is shared by all tests of the class.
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
using Snow;
using Xunit;

namespace PillarProjectTests
{
    /// <summary>The canvas tools around an open floor: undo/redo, paste, mirror, statistics, layers, move.</summary>
    public partial class CanvasToolTests : IClassFixture<MainWindow>
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        readonly SnowDraw sd;
        /// <summary>
        /// Text of every message box closed by Answering, in the order seen; it grows for the whole
        /// test and is never cleared.
        /// </summary>
        readonly List<string> boxes = new List<string>();
        public CanvasToolTests(MainWindow window)
        {
            this.window = window;
            sd = window.Get<SnowDraw>("sd");
            ShapeWare.ShapeWareSet = new ShapeWare();
        }

        /// <summary>
        /// Pumps the message loop every 10 ms, up to 3000 times (about 30 seconds), until done
        /// holds, then fails the test if it still does not.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        static object Call(object o, string method, params object[] args) { return o.GetType().GetMethod(method, Any).Invoke(o, args); }

        /// <summary>One floor (0-3000) with the plan given, opened, its origin set, and a 500 × 500 detail KZ1 in the library.</summary>
        PillarFloor Floor(params Entity[] plan)
        {
            PlacementTests.Detail("KZ1");
            // Loading an empty list first clears the canvas of whatever an earlier test left on
            // it.
            sd.LoadEntityS(new List<Entity>());
            // A new FloorGridView becomes PillarForm's static grid, so this floor is the only one
            // in the building.
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView();
            PillarFloor f = new PillarFloor("1") { Building = b };
            b.AddFloor(f);
            f.Ents.AddRange(plan);
            f.Ents.Add(new AcLine2D(new Point2d(0, 0), new Point2d(10000, 8000)) { Layer = "AXIS" });  // sets the view's extent
            // _DoubleClickFloor is private and is called by reflection, which opens the floor on
            // the canvas as a double click in the floor list would.
            Call(window.Form, "_DoubleClickFloor", f);
            f.mOriginLocation = true;
            return f;
        }

        static AcLine2D Line(double x1, double y1, double x2, double y2, string layer = "COLU") { return new AcLine2D(new Point2d(x1, y1), new Point2d(x2, y2)) { Layer = layer }; }

        /// <summary>
        /// Waits until the canvas's private tool is no longer an IdleTool, which is when a command
        /// is waiting for input, so the click that follows goes to that command.
        /// </summary>
        void Prompt() { Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool"); }

        /// <summary>
        /// The mouse move before the mouse down gives the canvas the cursor position first, as a
        /// real click would; FormPoint maps the world point to form pixels. The tests send a right
        /// click at (0, 0) to finish a pick.
        /// </summary>
        void Click(double x, double y, MouseButtons b = MouseButtons.Left)
        {
            Prompt();
            System.Drawing.Point p = sd.FormPoint(new Point3d(x, y, 0));
            Call(sd, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Call(sd, "OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
        }

        /// <summary>Runs run while a timer closes every modal window (recording a message box's text), then waits for the command to end.</summary>
        void Answering(Action run, Action<Form> answer = null)
        {
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 20 })
            {
                t.Tick += (s, e) =>
                {
                    // ToList copies the modal forms first, so closing one inside the loop does not
                    // change the sequence being walked.
                    foreach (Form f in OpenWindows.All().Where(f => f.Modal).ToList())
                    {
                        // A modal form with a msgbox_text field is treated as a message box: its
                        // text is recorded and it is closed. Any other modal form goes to answer
                        // when one is given, otherwise it is closed too.
                        FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                        if (text != null) boxes.Add((string)text.GetValue(f));
                        if (text == null && answer != null) answer(f); else f.Close();
                    }
                };
                t.Start();
                run();
                // The command thread is read after run returns, so it is the thread the pressed
                // button or clicks started; null counts as already finished.
                Thread command = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(sd);
                Until(() => command == null || !command.IsAlive);
                // One more DoEvents lets the window handle what the finished command posted before
                // the test asserts.
                Application.DoEvents();
            }
        }

        void Press(string button) { window.Get<ToolStripButton>(button).PerformClick(); }

        /// <summary>
        /// Clicks the first item of listView1 to start placing it, clicks the insertion point, and
        /// right-clicks to end the command, all under Answering.
        /// </summary>
        void Place(double x, double y)
        {
            ListView list = window.Get<ListView>("listView1");
            System.Drawing.Rectangle r = list.Items[0].Bounds;
            Answering(() =>
            {
                Call(window.Form, "listView1_MouseClick", list, new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + r.Height / 2, 0));
                Click(x, y);
                Click(0, 0, MouseButtons.Right);
            });
        }

        [Fact]
        public void UndoRemovesAPlacedColumnAndABarChangeRedoRestoresThem()
        {
            PillarFloor f = Floor(Line(3000, 3000, 6000, 3000));
            Place(2000, 2000);
            Assert.Single(f.Ents.GetStickEnts());
            // A change recorded as 011's own steps record one (the value before the change).
            StickEntity c = f.Ents.GetStickEnts().Single();
            // RecordStep is not public, so it is created through Activator with its non-public
            // constructor, given the column and the property name, and added to mRecord before
            // BeamHeight is changed.
            object step = Activator.CreateInstance(typeof(PillarForm).Assembly.GetType("PillarProject.RecordStep"), Any, null, new object[] { c, "BeamHeight" }, null);
            Call(window.Get<object>("mRecord"), "Add", step);
            int before = c.BeamHeight;
            c.BeamHeight = before + 300;
            // toolStripButton15 undoes: one press takes back both the placement and the BeamHeight
            // step, as the next two asserts show.
            Answering(() => Press("toolStripButton15"));
            Assert.Empty(f.Ents.GetStickEnts());
            Assert.Equal(before, c.BeamHeight);
            // toolStripButton16 redoes both: the column is back and BeamHeight is again 300
            // higher.
            Answering(() => Press("toolStripButton16"));
            Assert.Single(f.Ents.GetStickEnts());
            Assert.Equal(before + 300, c.BeamHeight);
        }

        [Fact]
        public void HideHidesThePickedLayerAndAllShowShowsItAgain()
        {
            // a and b share layer COLU and other is on WALL. Picking a at (2000, 1000) with
            // toolStripButton37 hides its whole layer, so b goes too while other stays visible.
            AcLine2D a = Line(1000, 1000, 3000, 1000), b = Line(1000, 5000, 3000, 5000), other = Line(1000, 3000, 3000, 3000, "WALL");
            Floor(a, b, other);
            Answering(() => { Press("toolStripButton37"); Click(2000, 1000); Click(0, 0, MouseButtons.Right); });
            Assert.Equal(new[] { false, false, true }, new[] { a.Visible, b.Visible, other.Visible });
            // toolStripButton39 shows the hidden layer again.
            Answering(() => Press("toolStripButton39"));
            Assert.True(a.Visible && b.Visible);
        }

        /// <summary>Runs a mirror command on the entities selected before it, about the vertical axis x = 5000; the canvas is
        /// drawn while the jig shows the mirrored copies.</summary>
        void Mirror(SnowDraw.CommandVoid command, Entity picked)
        {
            sd.AddSelection(new List<Entity> { picked }, false);
            Answering(() =>
            {
                sd.Command(command, true);
                // The first click gives an axis point at (5000, 0); the jig only appears after it.
                Click(5000, 0);
                // Waits for the tool's CursorJig to become a CopyEntityJig before moving the
                // cursor, so the render below draws the mirrored copies.
                Until(() => ((ToolBase)typeof(SnowDraw).GetField("tool", Any).GetValue(sd)).CursorJig is CopyEntityJig);
                System.Drawing.Point p = sd.FormPoint(new Point3d(5000, 5000, 0));
                Call(sd, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                // The bitmap is thrown away; rendering only has to run with the jig active.
                using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(sd.Width, sd.Height))
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image)) sd.Render(g);
                // The second axis point, (5000, 5000), makes the axis the vertical line x = 5000.
                Click(5000, 5000);
            });
        }

        [Fact]
        public void PlanMirrorAddsRedMirroredCopiesAndColumnMirrorMovesTheColumnsUndoPutsThemBack()
        {
            AcLine2D plan = Line(1000, 1000, 3000, 1000);
            PillarFloor f = Floor(plan);
            Mirror(PillarForm.MirrorEntity2, plan);
            // The copy is the only other COLU line. Mirroring about x = 5000 maps x to 10000 − x,
            // so the start at 1000 goes to 9000; the range allows 20 units for rounding to pixels.
            AcLine2D copy = f.Ents.OfType<AcLine2D>().Single(l => l != plan && l.Layer == "COLU");
            Assert.Equal(1000, plan.Start.X, 3);
            Assert.InRange(copy.Start.X, 8980, 9020);
            // Mirrored copies are expected in pure red, compared by ARGB value.
            int red = System.Drawing.Color.FromArgb(255, 0, 0).ToArgb();
            Assert.Equal(red, copy.Color.ToArgb());
            // 柱镜像: the column goes over the axis, a red copy stays where it was.
            Place(2000, 2000);
            StickEntity c = f.Ents.GetStickEnts().Single();
            // x1 is kept to check that undo puts the column back exactly.
            double x1 = c.Bound.X1;
            Mirror(PillarForm.MirrorEntity, c);
            // Sorted by left edge, the red copy comes first and the moved column second. A right
            // edge near 8000 after mapping x to 10000 − x means the column's left edge was near
            // 2000 before.
            StickEntity[] cs = f.Ents.GetStickEnts().OrderBy(x => x.Bound.X1).ToArray();
            Assert.Equal(2, cs.Length);
            Assert.Same(c, cs[1]);
            Assert.InRange(c.Bound.X2, 7990, 8010);
            Assert.Equal(red, cs[0].Color.ToArgb());
            // Undo puts the column back and takes the copy away; redo mirrors it again.
            Answering(() => Press("toolStripButton15"));
            Assert.Same(c, f.Ents.GetStickEnts().Single());
            Assert.Equal(x1, c.Bound.X1, 3);
            Answering(() => Press("toolStripButton16"));
            // Redo restores both columns, equal in order to those before the undo, with c again
            // near 8000.
            Assert.Equal(cs, f.Ents.GetStickEnts().OrderBy(x => x.Bound.X1));
            Assert.InRange(c.Bound.X2, 7990, 8010);
            // The copy is on the column's floor, which reopens and schedules the two.
            Assert.Same(f, cs[0].Floor);
            Call(window.Form, "_DoubleClickFloor", f);
            // Reopening the floor and running the schedule with toolStripButton17, answered Yes,
            // should give a first line counting KZ1 twice, so the red copy counts as a column of
            // the floor.
            Assert.Equal("KZ1*2共", OutputTests.Schedule(DialogResult.Yes, () => Press("toolStripButton17")).Item1[0]);
        }

        [Fact]
        public void StatisticsReportALabelWithNoColumn()
        {
            // A KZ9 label with no placed column; the window from (500, 500) to (3500, 1500)
            // encloses it at (1000, 1000).
            Floor(new AcText("KZ9", new Point3d(1000, 1000, 0), 200));
            Answering(() =>
            {
                Press("toolStripButton54");
                Click(500, 500); Click(3500, 1500); Click(0, 0, MouseButtons.Right);
            });
            // The statistics report is a message box, so its text is found in boxes.
            Assert.Contains(boxes, b => b.Contains("KZ9"));
        }

        [Fact]
        public void FindTextSelectsTheLabelsHoldingTheText()
        {
            // The search text z1 matches only KZ1, which holds Z1 in upper case, so the search
            // ignores case; KZ2 holds no z1 in either case.
            AcText kz1 = new AcText("KZ1", new Point3d(1000, 1000, 0), 200), kz2 = new AcText("KZ2", new Point3d(3000, 1000, 0), 200);
            Floor(kz1, kz2);
            Answering(() => Press("toolStripButton50"), f =>
            {
                ((TextBox)f.Controls[0]).Text = "z1";
                // OK on the find dialog closes it and lets the command select the matches.
                f.DialogResult = DialogResult.OK;
            });
            Assert.Equal(new Entity[] { kz1 }, sd.SeleEntityS);
        }

        [Fact]
        public void ThePropertyWindowFollowsASingleSelection()
        {
            AcLine2D a = Line(1000, 1000, 3000, 1000), b = Line(1000, 5000, 3000, 5000);
            Floor(a, b);
            // toolStripButton47 opens a non-modal window titled 属性 holding one PropertyGrid; it is
            // disposed in finally so later tests do not find it.
            Press("toolStripButton47");
            Form props = OpenWindows.All().Single(f => f.Text == "属性");
            try
            {
                PropertyGrid grid = props.Controls.OfType<PropertyGrid>().Single();
                sd.AddSelection(new List<Entity> { a }, false);
                Assert.Same(a, grid.SelectedObject);
                // AddSelection with true adds b to the selection instead of replacing a.
                sd.AddSelection(new List<Entity> { b }, true);
                Assert.Same(a, grid.SelectedObject);                    // two selected: it keeps what it shows
            }
            finally { props.Dispose(); }
        }

        [Fact]
        public void MoveMovesThePickedEntities()
        {
            AcLine2D a = Line(1000, 1000, 3000, 1000);
            Floor(a);
            Answering(() =>
            {
                Press("toolStripButton20");
                Click(2000, 1000); Click(0, 0, MouseButtons.Right);
                // After a is picked and the pick ended, (1000, 1000) is the base point and (1500,
                // 2000) the destination. a's start, at the base point, must end within 20 units of
                // the destination, allowing for pixel rounding.
                Click(1000, 1000); Click(1500, 2000);
            });
            Assert.InRange((a.Start - new Point2d(1500, 2000)).Length(), 0, 20);
        }
    }
}
