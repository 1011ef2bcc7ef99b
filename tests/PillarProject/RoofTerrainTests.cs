/*
 * Tests roof and terrain entities and the commands that reach them. Each test builds floors
 * stacked from level 0 and puts columns, roofs or terrain pieces in a floor's entity list. It then
 * opens the floor on the SnowDraw canvas and drives commands by typing, by clicking model points
 * converted to screen points, and by ending selections with a right click. The message pump and
 * reflection helpers come from PlacementTests, and modal windows are answered through
 * OpenWindows.Answering. Checks cover picked geometry, starter ends on terrain slopes, undo,
 * saving and reopening, and what the 3D windows show.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// <summary>Roofs, terrain pieces, the bars extended to them and the 3D views, on floors with columns of one C20 bar.</summary>
    public class RoofTerrainTests : IClassFixture<MainWindow>
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        readonly SnowDraw sd;

        public RoofTerrainTests(MainWindow window)
        {
            this.window = window;
            sd = window.Get<SnowDraw>("sd");
            // Runs before every test: a fresh shape library with detail KZ1, an empty canvas, and
            // PillarForm's static point list cleared so points picked in an earlier test are not
            // carried over.
            ShapeWare.ShapeWareSet = new ShapeWare();
            PlacementTests.Detail("KZ1");
            sd.LoadEntityS(new List<Entity>());
            ((List<Point3d>)typeof(PillarForm).GetField("ptList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        /// <summary>Floors of the heights given, one on the other from level 0; the last one is opened.</summary>
        PillarFloor[] Building(params int[] heights)
        {
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView();
            // Floors are named 1, 2, … with mOriginLocation set on each, and are stacked by
            // AddFloor in that order.
            PillarFloor[] f = heights.Select((h, i) => new PillarFloor((i + 1).ToString(), h) { Building = b, mOriginLocation = true }).ToArray();
            foreach (PillarFloor x in f) b.AddFloor(x);
            Open(f.Last());
            return f;
        }

        /// <summary>
        /// Tests add entities first and open the floor afterwards, so the canvas holds them when a
        /// command runs.
        /// </summary>
        void Open(PillarFloor f) { PlacementTests.Call(window.Form, "_DoubleClickFloor", f); }

        /// <summary>
        /// Only adds the column to the floor's list; callers open the floor afterwards.
        /// </summary>
        static StickEntity Column(PillarFloor floor, double x, double y = 0)
        {
            StickEntity st = new StickEntity { Floor = floor, Point = new Point2d(x, y) };
            st.Shape = new StickShape(st, ShapeWare.ShapeWareSet[0]);
            floor.Ents.Add(st);
            return st;
        }

        static StickRoof Roof(double z, params double[] xy)
        {
            // xy holds x, y pairs, all at height z; a trailing odd value is dropped by the integer
            // division, e.g. six values give three corners.
            return new StickRoof(Enumerable.Range(0, xy.Length / 2).Select(i => new Point3d(xy[2 * i], xy[2 * i + 1], z)).ToList());
        }

        void Prompt() { PlacementTests.Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool"); }

        void Click(double x, double y, MouseButtons b = MouseButtons.Left)
        {
            Prompt();
            // The model point is converted to a client point; the move comes first so the tool has
            // the cursor there when the button goes down.
            System.Drawing.Point p = sd.FormPoint(new Point3d(x, y, 0));
            PlacementTests.Call(sd, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            PlacementTests.Call(sd, "OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
        }

        void Type(string s)
        {
            Prompt();
            // No Enter is added; callers end a value with \r.
            foreach (char c in s) PlacementTests.Call(sd, "OnKeyPress", new KeyPressEventArgs(c));
        }

        void Ended()
        {
            // The thread is read once; a null field and a finished thread both count as ended, and
            // one more pump runs what it posted back.
            Thread command = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(sd);
            PlacementTests.Until(() => command == null || !command.IsAlive);
            Application.DoEvents();
        }

        /// <summary>Runs the command of the menu item on the columns picked (selection ended by a right click).</summary>
        void Run(string item, params StickEntity[] picked)
        {
            window.Get<ToolStripMenuItem>(item).PerformClick();
            Prompt();
            sd.AddSelection(picked.Cast<Entity>().ToList(), false);
            // The right click, at model point (0, 0), ends the selection.
            Click(0, 0, MouseButtons.Right);
            Ended();
        }

        void Undo() { window.Get<ToolStripButton>("toolStripButton15").PerformClick(); Ended(); }

        /// <summary>Runs run while a timer hands each modal window to answer.</summary>
        static void Answering(Action<Form> answer, Action run)
        {
            // Windows not yet visible are left for a later tick.
            using (OpenWindows.Answering(f => { if (f.Visible) answer(f); })) run();
        }

        /// <summary>Terrain (toolStripButton22): the dialog answered with the kind and level 1000, slab 200, offset 100, height 500, slope 45.</summary>
        void Terrain(int kind)
        {
            Answering(f =>
            {
                // Radio buttons and spin boxes are taken in the order of the dialog's Controls:
                // kind picks a radio button, and the values fill the spin boxes in turn.
                f.Controls.OfType<RadioButton>().ElementAt(kind).Checked = true;
                int[] values = { 1000, 200, 100, 500, 45 };
                foreach (var n in f.Controls.OfType<NumericUpDown>().Select((n, i) => new { n, i })) n.n.Value = values[n.i];
                f.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
            }, () => window.Get<ToolStripButton>("toolStripButton22").PerformClick());
        }

        /// <summary>A picked length, to the 10 (a click lands within a unit or two of its point).</summary>
        static double R(double v) { return Math.Round(v / 10) * 10; }

        static T Field<T>(object o, string name)
        {
            // Walks up from the runtime type, so private fields declared on a base class are
            // found; a name found nowhere ends in an exception once the walk passes object.
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null) return (T)f.GetValue(o);
            }
        }

        /// <summary>
        /// The first bar's absolute top: floor level + column offset + height + DisTop, e.g. 0 + 0
        /// + 3300 + 0 = 3300 before extending.
        /// </summary>
        static int Top(StickEntity c) { return c.Floor.Level + c.mDisFloor + c.Height + c.Shape.mVerts[0].DisTop; }

        [Fact]
        public void RoofFourthCornerTakesThePlaneHeightACornerNearAnEarlierRoofTakesItsHeightAndEachRoofIsOneUndo()
        {
            PillarFloor f = Building(3300)[0];
            // A typed level is multiplied by 1000: 3.3 puts the next corners at 3300.
            window.Get<ToolStripButton>("toolStripButton46").PerformClick();
            Type("3.3\r");
            Click(0, 0);
            Click(1000, 0);
            Type("3.8\r");
            Click(0, 1000);
            Click(1000, 1000);
            // The right click ends the outline after four corners.
            Click(0, 0, MouseButtons.Right);
            Ended();
            StickRoof first = f.Ents.Roofs.Single();
            // The fourth corner lies on the plane of the first three, z = 3300 + 500 · y / 1000,
            // giving 3800 at y 1000.
            Assert.Equal(new[] { 3300.0, 3300, 3800, 3800 }, first.Pts.Select(p => Math.Round(p.Z, 3)));
            Assert.Equal("结构-雨蓬", first.Layer);
            // A typed level is not snapped; the next corner, 3 and 5 off (1000, 0), takes 3300 and keeps it.
            window.Get<ToolStripButton>("toolStripButton46").PerformClick();
            Type("5\r");
            Click(3000, 0);
            Click(1003, 5);
            Click(3000, 2000);
            Click(0, 0, MouseButtons.Right);
            Ended();
            StickRoof second = f.Ents.Roofs.Single(r => r != first);
            Assert.Equal(new[] { 5000.0, 3300, 3300 }, second.Pts.Select(p => Math.Round(p.Z, 3)));
            // Undo removes only the second roof, one roof per step.
            Undo();
            Assert.Same(first, f.Ents.Roofs.Single());
        }

        [Fact]
        public void RoofsAreFoundOnlyOnTheTopFloorAndOnlyOverTheColumn()
        {
            PillarFloor[] f = Building(3000, 3000);
            // over covers the column at the origin on floor 2; the same square at 3500 on floor 1
            // and a triangle far off on floor 2 must not be returned.
            StickRoof over = Roof(6500, -1000, -1000, 2000, -1000, 2000, 2000, -1000, 2000);
            f[0].Ents.Add(Roof(3500, -1000, -1000, 2000, -1000, 2000, 2000, -1000, 2000));
            f[1].Ents.Add(over);
            f[1].Ents.Add(Roof(6500, 5000, 5000, 6000, 5000, 6000, 6000));
            // Floor 1 is not the top floor, so even the roof over its column is left out.
            Assert.Empty(f[0].GetRoofs(Column(f[0], 0)));
            Assert.Same(over, f[1].GetRoofs(Column(f[1], 0)).Single());
            Assert.Empty(f[1].GetRoofs(Column(f[1], 10000)));
        }

        [Fact]
        public void ExtendingToTheRoofRaisesTheBarTo50UnderItLeavesLockedColumnsAndIsOneUndo()
        {
            PillarFloor f = Building(3300)[0];
            // The roof at 3500 spans x -1000 to 9000 and covers both columns.
            f.Ents.Add(Roof(3500, -1000, -1000, 9000, -1000, 9000, 2000, -1000, 2000));
            StickEntity c = Column(f, 0), locked = Column(f, 5000);
            locked.mLock = true;
            Open(f);
            Assert.Equal(3300, Top(c));
            Run("延伸到屋顶ToolStripMenuItem", c, locked);
            // The bar top goes to 3450, 50 under the 3500 roof, while the column itself reaches
            // the roof.
            Assert.Equal(3450, Top(c));
            Assert.Equal(3500, c.Floor.Level + c.mDisFloor + c.Height);
            Assert.Equal(3300, Top(locked));
            Undo();
            Assert.Equal(3300, Top(c));
            Assert.Equal(3300, c.Height);
        }

        [Fact]
        public void TerrainAddsAPitAPolygonStumpOrAPlatformWithTheDialogsValues()
        {
            PillarFloor f = Building(3000)[0];
            // Kind 0, a pit, takes two opposite corners.
            Terrain(0);
            Click(0, 0);
            Click(2000, 1000);
            Ended();
            ViewFrustrum pit = (ViewFrustrum)f.Ents.FruEnts.Single();
            // Level 800 comes out where the dialog had level 1000 and slab 200; picked values go
            // through R, as a click lands within a unit or two.
            Assert.Equal(new[] { 0.0, 0, 2000, 1000, 800, 200 }, new double[] { pit.mPoint.X, pit.mPoint.Y, pit.xWidth, pit.yWidth, pit.mLevel, pit.mBanHou }.Select(R));
            // At slope 45 the projection, the last entry, equals the height of 500.
            Assert.Equal(new[] { 100, 500, 500 }, pit.mLd);
            // The polygon: four corners and the first again (the last pick is dropped).
            Terrain(1);
            // The fifth click repeats the first corner before the right click ends the polygon.
            foreach (double[] p in new[] { new[] { 0.0, 0 }, new[] { 2000.0, 0 }, new[] { 2000.0, 1000 }, new[] { 0.0, 1000 }, new[] { 0.0, 0 } }) Click(p[0], p[1]);
            Click(0, 0, MouseButtons.Right);
            Ended();
            PolygonStum stump = f.Ents.FruEnts.OfType<PolygonStum>().Single();
            Assert.Equal(4, Field<Point2d[]>(stump, "mPts").Length);
            // mHeight is a ushort field, and mOff is rounded before comparing.
            Assert.Equal(new[] { 800.0, 500, 500, 200 }, new[] { Field<double>(stump, "mZxis"), Field<ushort>(stump, "mHeight"), Math.Round(Field<double>(stump, "mOff")), stump.mBanHou });
            // The platform on the base line (0, 0)-(0, 2000), widened to x = 1000 by the third pick.
            Terrain(2);
            Click(0, 0);
            Click(0, 2000);
            // The third pick sets the width across the base line, here x 1000.
            Click(1000, 1000);
            Ended();
            ViewFrustrum platform = f.Ents.FruEnts.OfType<ViewFrustrum>().Single(v => v != pit);
            // The platform is a ViewFrustrum subtype, told apart by its type name.
            Assert.Equal("ViewShuiGou", platform.GetType().Name);
            Assert.Equal(new[] { 1000.0, 2000, 800, 200, 0 }, new[] { platform.xWidth, platform.yWidth, platform.mLevel, platform.mBanHou, platform.mAngRotate }.Select(R));
            Assert.Equal(new[] { 0, 500, 0 }, platform.mLd);
            Assert.Equal(new[] { 100, 500, 500 }, platform.mBd);
        }

        [Fact]
        public void ExtendingToTerrainPutsTheStartersLowerEndOnTheSlopeOfAPit()
        {
            PillarFloor f = Building(3000)[0];
            // A pit from level 0 down 1000 at 45°: its floor spans -1000..1000, its top edge -2000..2000.
            ViewFrustrum pit = new ViewFrustrum(new Point2d(-1000, -1000), new Point2d(1000, 1000), 0, 1000, 45, 0, 200);
            f.Ents.Add(pit);
            StickEntity c = Column(f, 1250, -250);
            Open(f);
            VertSteel bar = c.Shape.mVerts[0];
            // The absolute level of the starter's lower end: floor level + column offset + bar
            // bottom - starter length.
            Func<int> end = () => f.Level + c.mDisFloor + bar.DisBot - bar.GetChaJin(f);
            int before = end();
            Run("延伸到地形ToolStripMenuItem", c);
            // 1350 is 350 past the pit floor's edge at 1000, so at 45° the slope there is 1000 -
            // 350 = 650 down, at -650.
            double surface = pit.GetPointAt(bar.MovePoint).Value.Z;
            // The starter reached 700 below the floor; now it ends on the pit's slope at the bar (x 1350: -650), less the 50 cover model's offset.
            Assert.Equal(-700, before);
            Assert.Equal(-650, surface, 6);
            // The end is within 1 of the surface GetDiXing builds for the column, and 50 to 100
            // above the pit's own slope.
            Assert.InRange(end() - f.GetDiXing(c, true).GetPointAt(bar.MovePoint).Value.Z, -1, 1);
            Assert.InRange(end() - surface, 50, 100);
            Undo();
            Assert.Equal(-700, end());
        }

        [Fact]
        public void AnLShapedStumpConcaveAtItsSecondCornerIsReadAtItsFloor()
        {
            PillarFloor f = Building(3000)[0];
            // Going round the corners, the turn at (1000, 1000) is the concave one; the column at
            // (500, 500) stands in the full-width part.
            f.Ents.Add(new PolygonStum(new[] { new Point2d(2000, 1000), new Point2d(1000, 1000), new Point2d(1000, 2000), new Point2d(0, 2000), new Point2d(0, 0), new Point2d(2000, 0) }, 800, 500, 0, 0, 200, 0));
            StickEntity c = Column(f, 500, 500);
            Open(f);
            // The floor is at 800 - 500; the top (800) faces up and is passed over.
            Assert.Equal(300, f.GetDiXing(c, false).GetPointAt(c.Shape.mVerts[0].MovePoint).Value.Z, 6);
        }

        [Fact]
        public void OverTwoPitsMergedByTheSolidKernelTheStarterEndsOnTheLowerSlope()
        {
            PillarFloor f = Building(3000)[0];
            // At the bar (x 1350) the first pit's slope is at -650, the second one's (floor 1500..3500) at -850.
            ViewFrustrum a = new ViewFrustrum(new Point2d(-1000, -1000), new Point2d(1000, 1000), 0, 1000, 45, 0, 200);
            // b's floor starts at x 1500, 150 past the bar, so its slope there is -1000 + 150 =
            // -850.
            ViewFrustrum b = new ViewFrustrum(new Point2d(1500, -1000), new Point2d(3500, 1000), 0, 1000, 45, 0, 200);
            f.Ents.AddRange(new Entity[] { a, b });
            StickEntity c = Column(f, 1250, -250);
            Open(f);
            VertSteel bar = c.Shape.mVerts[0];
            // The solids merged for the terrain are all released again: the kernel holds no more of them than before.
            var kernel = (System.Collections.IDictionary)typeof(JiChu.SolidKernel).Assembly.GetType("JiChu.KernelHandles").GetField("items", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            int live = kernel.Count;
            Run("延伸到地形ToolStripMenuItem", c);
            Assert.Equal(live, kernel.Count);
            Assert.Equal(-850, b.GetPointAt(bar.MovePoint).Value.Z, 6);
            // The end sits 50 to 100 above the lower of the two slopes, -850, not the first pit's
            // -650.
            Assert.InRange(f.Level + c.mDisFloor + bar.DisBot - bar.GetChaJin(f) - -850, 50, 100);
        }

        [Fact]
        public void ATerrainPiecesTypedDimensionSetsItsOwnSideASignedOneAllFourAndTheSizeItsLabel()
        {
            ViewFrustrum pit = new ViewFrustrum(new Point2d(0, 0), new Point2d(2000, 1000), 100, 500, 45, 0, 200);
            // sides(k) reads entry k of the left, right, bottom and top sides, in that order.
            Func<int, int[]> sides = k => new[] { pit.mLd[k], pit.mRd[k], pit.mBd[k], pit.mTd[k] };
            pit.ReceiveInput("300", 3);                                 // the right offset
            pit.ReceiveInput("700", 2);                                 // the left projection
            Assert.Equal(new[] { 100, 300, 100, 100 }, sides(0));
            Assert.Equal(new[] { 700, 500, 500, 500 }, sides(2));
            // With a sign and index 1, the value sets the offset of all four sides.
            pit.ReceiveInput("+250", 1);
            Assert.Equal(new[] { 250, 250, 250, 250 }, sides(0));
            // Index 5 with -100 also sets all four, and the negative offset is kept.
            pit.ReceiveInput("-100", 5);
            Assert.Equal(new[] { -100, -100, -100, -100 }, sides(0));
            pit.ReceiveInput("2500*1500", -2);                          // as the label shows it
            Assert.Equal(new[] { 2500, 1500 }, new[] { pit.xWidth, pit.yWidth });
        }

        [Fact]
        public void RoofAndTerrainAreSavedAndOpenedBackWithTheProject()
        {
            PillarFloor[] f = Building(3000, 3000);
            f[1].Ents.Add(Roof(6500, -1000, -1000, 1000, -1000, 1000, 1000));
            f[0].Ents.Add(new ViewFrustrum(new Point2d(-1000, -1000), new Point2d(1000, 1000), 100, 1000, 45, -200, 200));
            // A unique folder under the temp path, ending in "/" so the project name can be joined
            // to it.
            string root = Path.Combine(Path.GetTempPath(), "roofs-" + Guid.NewGuid().ToString("N")) + "/";
            // The array is cast to object so SaveFile receives it as one argument, not as the
            // params array itself.
            PlacementTests.Call(window.Form, "SaveFile", (object)new[] { "p", root });
            foreach (string wad in Directory.GetFiles(Path.Combine(root, "p"), "*.wad")) File.Delete(wad);   // no library: no dated copy beside the program
            // With the static grid cleared, the checks can only read what OpenFile loads.
            PillarForm.FloorGridView = null;
            PlacementTests.Call(window.Form, "OpenFile", Path.Combine(root, "p", "p.xml"));
            FloorGridView r = PillarForm.FloorGridView;
            // floor finds a reopened floor by its name.
            Func<string, PillarFloor> floor = n => Enumerable.Range(0, r.Count).Select(i => r[i]).Single(x => x.Name == n);
            Assert.Equal(new[] { "-1000,-1000,6500", "1000,-1000,6500", "1000,1000,6500" }, floor("2").Ents.Roofs.Single().Pts.Select(p => p.X + "," + p.Y + "," + p.Z));
            ViewFrustrum pit = (ViewFrustrum)floor("1").Ents.FruEnts.Single();
            // The values read back include the negative level -200 and the top side's offset,
            // height and projection.
            Assert.Equal(new[] { -1000, -1000, 2000, 2000, -200, 200, 100, 1000, 1000 }, new[] { (int)pit.mPoint.X, (int)pit.mPoint.Y, pit.xWidth, pit.yWidth, pit.mLevel, pit.mBanHou }.Concat(pit.mTd));
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Reads the private entities list of the window's single SnowDraw3D.
        /// </summary>
        static List<Entity> Shown(Form f) { return Field<List<Entity>>(f.Controls.OfType<SnowDraw3D>().Single(), "entities"); }

        [Fact]
        public void The3DViewsShowTheFloorWithItsRoofAColumnWithItsNeighboursAndATerrainPiece()
        {
            PillarFloor[] f = Building(3000, 3000);
            // below stands on floor 1 under c[0].
            StickEntity below = Column(f[0], 0);
            StickEntity[] c = { Column(f[1], 0), Column(f[1], 3000), Column(f[1], 6000) };
            f[1].Ents.Add(Roof(6500, -1000, -1000, 1000, -1000, 1000, 1000, -1000, 1000));
            Open(f[1]);
            // The whole floor (toolStripButton41): each column and the roof; the progress window is closed on return.
            window.Get<ToolStripButton>("toolStripButton41").PerformClick();
            Form floor3d = OpenWindows.All().Single(x => x.Text == "整层3D");
            try
            {
                // Floor 2's three columns and its roof; floor 1's column is not among them.
                Assert.Equal(new[] { "StickFloor3D", "StickFloor3D", "StickFloor3D", "StickRoof3D" }, Shown(floor3d).Select(e => e.GetType().Name));
                Assert.Empty(OpenWindows.All().OfType<JinDuForm>());
            }
            finally { floor3d.Close(); }
            // The elevation editor's 视图: the column (gold) and the one below (aqua).
            List<string> seen = new List<string>();
            ConfigKeeper.SetValue("StickEdit_float", false);
            c[0].DoubleClickEdit(null);
            // A pump lets the editor open before its 视图 handler is called.
            Application.DoEvents();
            try
            {
                // Each window's entities are recorded as form type:entity type before the window
                // is closed.
                Answering(m => { seen.AddRange(Shown(m).Select(e => m.GetType().Name + ":" + e.GetType().Name)); m.Close(); },
                    () => PlacementTests.Call(StickEditForm.stickEditForm, "toolStripButton2_Click", null, null));
            }
            finally { StickEditForm.ShowForm(null); }
            // A terrain piece double-clicked.
            ViewFrustrum pit = new ViewFrustrum(new Point2d(0, 0), new Point2d(1000, 1000), 0, 500, 45, 0, 200);
            // The pit is on no floor; double-clicking it opens its own 3D window.
            Answering(m => { seen.AddRange(Shown(m).Select(e => m.GetType().Name + ":" + e.GetType().Name)); m.Close(); }, () => pit.DoubleClickEdit(null));
            Assert.Equal(new[] { "StickEnt3DForm:StickEnt3d", "StickEnt3DForm:StickEnt3d", "DiXing3DForm:Frustrum3D" }, seen);
        }

        [Fact]
        public void AStumpsHeightTypedWithADecimalPartIsTakenRounded()
        {
            PolygonStum stump = new PolygonStum(new[] { new Point2d(0, 0), new Point2d(2000, 0), new Point2d(2000, 1000), new Point2d(0, 1000) }, 800, 500, 0, 0, 200, 0);
            stump.ReceiveInput("高度1200.6", 1);   // its label's text as edited on the canvas
            Assert.Equal(1201, Field<ushort>(stump, "mHeight"));
        }
    }
}
