/*
 * Places columns on a two-floor building by driving the shared main window's canvas through
 * reflection. The constructor replaces the detail library, and Building clears the canvas before
 * making and opening new floors, so each test starts from its own data. Commands run on the
 * canvas's commandThread. Click and Type wait for a prompt and then feed mouse or key events
 * straight to the canvas's protected handlers. Answering keeps a timer closing every modal window,
 * records message-box text in boxes and waits for the command thread to finish. Assertions then
 * read the floor's entities, the library ListView and the column TreeView.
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
    /// <summary>Placing columns on a floor: origin, library list, placement, label pick, auto-generation, column list.</summary>
    public class PlacementTests : IClassFixture<MainWindow>
    {
        /// <summary>
        /// Lets reflection reach the private handlers and fields of the canvas and the form.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        readonly SnowDraw sd;
        /// <summary>The texts of the message boxes closed while a command ran.</summary>
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// xUnit makes a new instance for every test but shares one MainWindow across the class. So
        /// sd is the same canvas in every test, and the library is replaced here.
        /// </summary>
        public PlacementTests(MainWindow window)
        {
            this.window = window;
            sd = window.Get<SnowDraw>("sd");
            ShapeWare.ShapeWareSet = new ShapeWare();
        }

        /// <summary>
        /// Polls up to 3000 times, 10 ms apart (about 30 s), pumping messages so timers and queued
        /// UI work can run. It then fails if done is still false.
        /// </summary>
        internal static void Until(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        /// <summary>
        /// Finds the method by name alone and invokes it on o, so private event handlers can be
        /// called with hand-made event arguments.
        /// </summary>
        internal static object Call(object o, string method, params object[] args) { return o.GetType().GetMethod(method, Any).Invoke(o, args); }

        /// <summary>Adds to the library a 500 × 500 detail with one C20 bar, for the levels start to end.</summary>
        internal static Shape Detail(string name, int start = 0, int end = 6000)
        {
            // The shape comes from Add on the current ShapeWareSet, so it belongs to the library
            // the form lists.
            Shape s = ShapeWare.ShapeWareSet.Add();
            s.Name = name;
            s.mJB = JB_2ZJ_2JJ_BTE.J;
            // mStart and mEnd are the levels the library list filters on when a floor is opened.
            s.mStart = start;
            s.mEnd = end;
            s.Lines = new[] { new SideLines(new[] { new SideLines.VERTEX(0, 0), new SideLines.VERTEX(0, 500), new SideLines.VERTEX(500, 500), new SideLines.VERTEX(500, 0) }) };
            // The one bar sits at (100, 100) inside the square. The string cast gives its JB_ZJ
            // value, C20.
            s.Verts = new[] { new PillarVert(new Pointf(100, 100), (JB_ZJ)"C20") };
            return s;
        }

        /// <summary>Floors 1 (0-3000) and 2 (3000-6000), each with the plan given; floor 1 is opened.</summary>
        PillarFloor[] Building(Entity[] plan1, Entity[] plan2)
        {
            sd.LoadEntityS(new List<Entity>());                           // the last test's floor leaves its view to its own building
            // The form reads the building from the static PillarForm.FloorGridView, so this one
            // replaces the last test's building.
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView();
            PillarFloor f1 = new PillarFloor("1") { Building = b }, f2 = new PillarFloor("2") { Building = b };
            b.AddFloor(f1);
            b.AddFloor(f2);
            f1.Ents.AddRange(plan1);
            f2.Ents.AddRange(plan2);
            // Opening runs the form's double-click handler for floor 1, which loads that floor
            // into the canvas.
            Open(f1);
            return new[] { f1, f2 };
        }

        void Open(PillarFloor f) { Call(window.Form, "_DoubleClickFloor", f); }

        static AcLine2D Line(double x1, double y1, double x2, double y2) { return new AcLine2D(new Point2d(x1, y1), new Point2d(x2, y2)) { Layer = "COLU" }; }

        static AcText Label(string s, double x, double y) { return new AcText(s, new Point3d(x, y, 0), 200); }

        /// <summary>Waits until a prompt of the running command is up.</summary>
        void Prompt() { Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool"); }

        /// <summary>Answers the canvas's next prompt with a click at the drawing point (x, y).</summary>
        void Click(double x, double y, MouseButtons b = MouseButtons.Left)
        {
            // Any canvas tool other than IdleTool counts as a prompt that is waiting for input.
            Prompt();
            // FormPoint maps the drawing point to client pixels. The move comes first so the
            // canvas knows where the cursor is before the press.
            System.Drawing.Point p = sd.FormPoint(new Point3d(x, y, 0));
            Call(sd, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Call(sd, "OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
        }

        void Type(string s)
        {
            Prompt();
            // Each character goes to the key handler on its own, and a trailing \r ends the typed
            // input.
            foreach (char c in s) Call(sd, "OnKeyPress", new KeyPressEventArgs(c));
        }

        /// <summary>Runs run with a timer that closes every modal window (recording a message box's text), then waits for the command to end.</summary>
        void Answering(Action run)
        {
            // A WinForms timer ticks on the UI thread only while messages are pumped, which Until
            // and DoEvents do.
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 20 })
            {
                t.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, because closing a form changes the list of open
                    // windows.
                    foreach (Form f in OpenWindows.All().Where(f => f.Modal).ToList())
                    {
                        // Only message-box forms have msgbox_text. Other modal dialogs are closed
                        // without a record.
                        FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                        if (text != null) boxes.Add((string)text.GetValue(f));
                        f.Close();
                    }
                };
                t.Start();
                run();
                // The field is read after run, because run is what starts the command. A null
                // value means no command was started.
                Thread command = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(sd);
                Until(() => command == null || !command.IsAlive);
                Application.DoEvents();
            }
        }

        /// <summary>Clicks the library list's item name, as the user picks a detail to place.</summary>
        void PickFromList(string name)
        {
            ListView list = window.Get<ListView>("listView1");
            System.Drawing.Rectangle r = list.Items.Cast<ListViewItem>().Single(i => i.Text == name).Bounds;
            // The click lands 2 pixels inside the item's left edge at its vertical middle, so the
            // list's hit test finds that item.
            Call(window.Form, "listView1_MouseClick", list, new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + r.Height / 2, 0));
        }

        string[] Listed() { return window.Get<ListView>("listView1").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(); }

        [Fact]
        public void PlacementIsRefusedBeforeTheOriginAndAfterItOneClickAddsAColumnWithBars()
        {
            AcLine2D plan = Line(1000, 1000, 9000, 7000);
            Detail("KZ1");
            PillarFloor f1 = Building(new Entity[] { plan, Line(3000, 3000, 6000, 3000) }, new Entity[0])[0];
            // No origin is set yet, so picking the detail only brings up the message box and
            // places nothing.
            Answering(() => PickFromList("KZ1"));
            Assert.Equal(new[] { "请先设定基准点." }, boxes);
            Assert.Empty(f1.Ents.GetStickEnts());
            // toolStripButton21: the clicked point becomes the floor's origin.
            Answering(() =>
            {
                window.Get<ToolStripButton>("toolStripButton21").PerformClick();
                Click(1000, 1000);
            });
            // The origin click at (1000, 1000) becomes the new (0, 0), so the plan line's start is
            // shifted there.
            Assert.True(f1.mOriginLocation);
            Assert.Equal(0, plan.Start.X, 6);
            Assert.Equal(0, plan.Start.Y, 6);
            Answering(() =>
            {
                PickFromList("KZ1");
                // A left click places a column, and the right click ends the command.
                Click(2000, 2000);
                Click(0, 0, MouseButtons.Right);
            });
            StickEntity c = f1.Ents.GetStickEnts().Single();
            // Allows up to 10 drawing units between the column's point and the click.
            Assert.InRange((c.Point - new Point2d(2000, 2000)).Length(), 0, 10);
            Assert.Equal("C20", c.Shape.mVerts.Single().JB.ToString());
            // 3000 is the full height of floor 1, from 0 to 3000.
            Assert.Equal(3000, c.Height);
        }

        [Fact]
        public void OverALowerColumnTheNewOneStartsAtItsTopAndTypedLevelsSetItsBottom()
        {
            Detail("KZ1");
            // Floor 2 has an extra line reaching out to 30000, so its extent differs from that of
            // floor 1.
            PillarFloor[] f = Building(new Entity[] { Line(2000, 2000, 8000, 2000) }, new Entity[] { Line(2000, 2000, 8000, 2000), Line(0, 9000, 30000, 9000) });
            // The origins are set directly, so no origin prompt comes first.
            f[0].mOriginLocation = f[1].mOriginLocation = true;
            // A typed height (3030) puts the column's top 30 above floor 1's top.
            Answering(() => { PickFromList("KZ1"); Type("3030\r"); Click(2000, 2000); Click(0, 0, MouseButtons.Right); });
            Matrax3d left = sd.GetShowMatrax();
            Open(f[1]);
            Assert.Equal(left.ToArray(), sd.GetShowMatrax().ToArray());      // floor 2 opens at the view floor 1 was left with
            // Over it on floor 2 the column starts at its top; B3.5-ZZ-7.2 sets the next one's levels, Space its insertion point.
            Answering(() =>
            {
                PickFromList("KZ1");
                Click(2000, 2000);
                Type("B3.5-ZZ-7.2\r");
                Type(" ");
                Click(8000, 2000);
                Click(0, 0, MouseButtons.Right);
            });
            StickEntity[] up = f[1].Ents.GetStickEnts().OrderBy(c => c.Point.X).ToArray();
            // Floor 2 spans 3000 to 6000. B3.5 gives 3500 - 3000 = 500 above its floor, and 7.2
            // gives a top of 7200 - 6000 = 1200. The first column starts 30 up, on top of the
            // lower column, which was typed to 3030.
            Assert.Equal(new[] { 30, 500 }, up.Select(c => c.mDisFloor));
            Assert.Equal(1200, up[1].DisFloorTop);
            Assert.Equal(new[] { 2000.0, 1500 }, up.Select(c => Math.Round(c.Bound.Y1)));
            // The bar over the lower one goes on from it (no starter bar of its own); the other one has its own.
            Assert.Equal(0, up[0].Shape.mVerts[0].GetChaJin(f[1]));
            Assert.NotEqual(0, up[1].Shape.mVerts[0].GetChaJin(f[1]));
        }

        [Fact]
        public void LibraryListLeavesOutADetailEndingLessThan10AboveTheFloor()
        {
            // Floor 2 starts at 3000. KZ2 ends only 9 above it and is left out there, while KZ3
            // ends 10 above and stays.
            Detail("KZ2", 0, 3009);
            Detail("KZ1");
            Detail("KZ3", 0, 3010);
            PillarFloor[] f = Building(new Entity[0], new Entity[0]);
            // On floor 1 all three are listed, sorted by name, whatever order they were added in.
            Assert.Equal(new[] { "KZ1", "KZ2", "KZ3" }, Listed());
            Open(f[1]);
            Assert.Equal(new[] { "KZ1", "KZ3" }, Listed());
        }

        [Fact]
        public void LabelPickPlacesTheOneMatchingDetailAndReportsTwoOrNone()
        {
            Detail("KZ1");
            Detail("KZ3");
            // There are two details named KZ3, so picking that label is ambiguous.
            Detail("KZ3");
            // KZ9 has no detail in the library, and the line gives a point to place KZ1 at.
            PillarFloor f1 = Building(new Entity[] { Label("KZ3", 1000, 1000), Label("KZ9", 3000, 1000), Label("KZ1", 5000, 1000), Line(2000, 4000, 8000, 4000) }, new Entity[0])[0];
            f1.mOriginLocation = true;
            Answering(() =>
            {
                window.Get<ToolStripButton>("toolStripButton11").PerformClick();
                Click(1100, 1100);
                // Waiting for each box in turn keeps the recorded texts in the order of the
                // clicks.
                Until(() => boxes.Count == 1);
                Click(3100, 1100);
                Until(() => boxes.Count == 2);
                Assert.Empty(f1.Ents.GetStickEnts());
                Click(5100, 1100);
                // After the KZ1 label is picked, a click on the line's end places KZ1 there.
                Click(2000, 4000);
                Click(0, 0, MouseButtons.Right);
                Click(0, 0, MouseButtons.Right);
            });
            Assert.StartsWith("KZ3有多个", boxes[0]);
            Assert.StartsWith("该层不存在KZ9", boxes[1]);
            StickEntity c = f1.Ents.GetStickEnts().Single();
            Assert.Equal("KZ1", c.Name);
            Assert.InRange((c.Point - new Point2d(2000, 4000)).Length(), 0, 10);
        }

        [Fact]
        public void AutoGenerationPlacesOneColumnPerLabelledOutline()
        {
            Detail("KZ1");
            Func<double, AcPolyline2D> square = x => new AcPolyline2D(new[] { new Point2d(x, 1000), new Point2d(x, 1500), new Point2d(x + 500, 1500), new Point2d(x + 500, 1000) }, 0, true) { Layer = "COLU" };
            // Labelled: a closed polyline and four lines; unlabelled: a polyline far off.
            Entity[] plan =
            {
                square(1000), Label("KZ1", 1100, 1700),
                Line(5000, 1000, 5000, 1500), Line(5000, 1500, 5500, 1500), Line(5500, 1500, 5500, 1000), Line(5500, 1000, 5000, 1000), Label("KZ1", 5100, 1700),
                square(15000),
            };
            PillarFloor f1 = Building(plan, new Entity[0])[0];
            f1.mOriginLocation = true;
            Answering(() =>
            {
                window.Get<ToolStripButton>("toolStripButton36").PerformClick();
                Prompt();
                // Every plan entity is selected, including the far square that has no label.
                sd.AddSelection(plan.ToList(), false);
                Click(0, 0, MouseButtons.Right);
                Click(1000, 1250);                                          // the marks' layer
                Click(0, 0, MouseButtons.Right);
            });
            // Only the outlines at x 1000 and 5000 have KZ1 labels, so the square at 15000 gets no
            // column.
            Assert.Equal(new[] { 1000.0, 5000 }, f1.Ents.GetStickEnts().Select(c => c.Bound.X1).OrderBy(x => x));
        }

        [Fact]
        public void ColumnListIsInMarkOrderAndLeftWrapsToTheLastColumn()
        {
            Detail("KZ1");
            PillarFloor f1 = Building(new Entity[0], new Entity[0])[0];
            foreach (string mark in new[] { "Z10", "Z2", "KZ1" })
            {
                // Ents.Count is read before each Add, so Z10, Z2 and KZ1 stand at x 0, 5000 and
                // 10000.
                StickEntity st = new StickEntity { Floor = f1, Point = new Point2d(f1.Ents.Count * 5000, 0), BianHao = mark };
                st.Shape = new StickShape(st, ShapeWare.ShapeWareSet[0]);
                f1.Ents.Add(st);
            }
            Open(f1);
            window.Get<TabControl>("tabControl1").SelectedIndex = 1;
            TreeView tree = window.Get<TreeView>("treeView1");
            // KZ1 comes first, and the numbers after the letters are compared as numbers, so Z2
            // comes before Z10.
            Assert.Equal(new[] { "KZ1", "Z2", "Z10" }, tree.Nodes.Cast<TreeNode>().Select(n => ((StickEntity)n.Tag).BianHao));
            tree.SelectedNode = tree.Nodes[0];
            // Pressing Left on the first node wraps to the last one, Z10, which is the column at x
            // 0.
            Call(window.Form, "treeView1_KeyDown", tree, new KeyEventArgs(Keys.Left));
            Assert.Same(tree.Nodes[2], tree.SelectedNode);
            // The view is on Z10 (0, 0)-(500, 500): its centre is in the canvas, the next column's is not.
            System.Drawing.Point p = sd.FormPoint(new Point3d(250, 250, 0)), next = sd.FormPoint(new Point3d(5250, 250, 0));
            Assert.True(sd.ClientRectangle.Contains(p));
            Assert.False(sd.ClientRectangle.Contains(next));
            // The fixture window is shared, so the first tab is restored for the tests that
            // follow.
            window.Get<TabControl>("tabControl1").SelectedIndex = 0;
        }
    }
}
