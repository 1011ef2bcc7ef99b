/*
 * Opens the 3D windows on a shared plan and inspects them through reflection, because the views,
 * lists, flags and buttons they hold are reached by field name. The constructor loads the rules
 * and adds three beams, a wall and two roof faces to a SnowDraw plan. It then runs CreateBeams on
 * the beams only, and after that points SnowAttribute.Command at a hook that gathers every
 * "CommandForm" window into handed. Helpers find a window's SnowDraw3D and its entity list and
 * press named tool strip items. BarCounter turns an entity's drawing into a count of bar
 * cylinders, which is how visibility of bar kinds is measured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BeamTools;
using Grand;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    /// <summary>
    /// The 3D windows on a plan of three beams calculated as BeamCalcTests does (a regular, a folded and a roof-folded
    /// one), a wall and two roof faces over the roof beam; the windows the list hands to the host under "CommandForm".
    /// </summary>
    [Collection("Beam calculation")]
    public class Beam3DTests : IDisposable
    {
        /// <summary>
        /// Includes non-public fields, so Get can read a window's private controls and flags by
        /// name.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Created before the constructor body runs. Its own constructor stores the host's hook and
        /// installs a no-op, and its Dispose restores the host's hook after this class has dropped
        /// its own.
        /// </summary>
        readonly BeamCalcTests calc = new BeamCalcTests();
        readonly SnowDraw plan = new SnowDraw();
        readonly RooGarvoria regular, folded, roof;
        readonly List<Form> handed = new List<Form>();

        public Beam3DTests()
        {
            // The store file has to hold the rules before CreateBeams calculates the beams.
            BeamCalcTests.Rules();
            const string bars = "(2) 300x600 C8@100/200(2) 2C25;4C22";
            // Uses the same supports and spans as BeamCalcTests' default beam, moved to the line Y
            // 5000, with G2C12 appended to the mark.
            regular = BeamCalcTests.Beam("2-KL1" + bars + " G2C12", new[] { 0, 400, 6400, 6800, 12800, 13200 }.Select(x => new Point2d(x, 5000)).ToArray());
            // The last span turns off the X axis (to 12709, 11042), which makes this a
            // horizontally folded beam.
            folded = BeamCalcTests.Beam("10-KL2" + bars, new Point2d(0, 10000), new Point2d(400, 10000), new Point2d(6400, 10000),
                new Point2d(6800, 10000), new Point2d(12709, 11042), new Point2d(13103, 11111));
            // With no points the beam takes the default spans along Y 0. That puts it under both
            // roof faces, which meet at X 6600.
            roof = BeamCalcTests.Beam("KL3" + bars + " G2C12");
            var entities = new List<Entity> { roof, folded, regular,
                new ZhuWall(new[] { new Point2d(3000, -150), new Point2d(3400, -150), new Point2d(3400, 150), new Point2d(3000, 150) }, false),
                new UtilityRooFing(new List<Point3d> { new Point3d(-1000, -2000, 3000), new Point3d(6600, -2000, 5000), new Point3d(6600, 2000, 5000), new Point3d(-1000, 2000, 3000) }),
                new UtilityRooFing(new List<Point3d> { new Point3d(6600, -2000, 5000), new Point3d(14200, -2000, 3000), new Point3d(14200, 2000, 3000), new Point3d(6600, 2000, 5000) }) };
            entities.ForEach(plan.AddEntity);
            // Only the three beams are selected, so the command calculates them. The wall and roof
            // faces only sit on the plan.
            plan.GetEditor().AddSelection(entities.Take(3).ToList());
            plan.Command(BeamCommands.CreateBeams, false);
            // Set after the calculation, so only windows handed over during the tests reach
            // handed, which feeds the asserts and Dispose.
            SnowAttribute.Command = (key, value) => { if (key == "CommandForm") handed.Add((Form)value); return null; };
        }

        public void Dispose()
        {
            // Frees the handed windows, then the plan, and last calc, whose Dispose puts the
            // host's hook back.
            handed.ForEach(f => f.Dispose());
            plan.Dispose();
            calc.Dispose();
        }

        /// <summary>
        /// Looks only at fields of the object's runtime type. An unknown name makes GetField return
        /// null, and the call then throws.
        /// </summary>
        static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, Any).GetValue(o);

        /// <summary>
        /// Some windows hold the 3D view as a direct child control, while others reach it only
        /// through the field snowDraw3D1.
        /// </summary>
        static SnowDraw3D View(Control window) => window.Controls.OfType<SnowDraw3D>().FirstOrDefault() ?? Get<SnowDraw3D>(window, "snowDraw3D1");

        static List<Entity> Shown(Control window) => Get<List<Entity>>(View(window), "entities");

        static void Click(object window, string button) => Get<ToolStripItem>(window, button).PerformClick();

        /// <summary>The bar pieces an entity draws: cylinders of radius 11 (top and bottom bars) and 7 (side bars).</summary>
        class BarCounter : Recording.GeometryRecorder
        {
            internal int Count;
            /// <summary>
            /// Only radii 11 and 7 count. Cylinders of any other radius are not counted as bar
            /// pieces.
            /// </summary>
            public override void DrawCylinder(Point3d s, Point3d e, double r1, double r2) { if (r1 == 11 || r1 == 7) Count++; }
        }

        static int Bars(Entity e)
        {
            // A fresh recorder per call, so each count reflects only what this one Draw produced
            // with the current flags.
            var g = new BarCounter();
            e.Draw(g);
            return g.Count;
        }

        [Fact]
        public void AllForm3DListsTheBeamsInCodeOrderAndADoubleClickHandsEachKindsWindowWithItsBeam()
        {
            using (var form = new AllForm3D())
            {
                form.Show();
                form.Rebuild(plan);
                var list = Get<ListBox>(form, "ListPanel2");
                // Each row reads mark, width and kind, in the beams' code order rather than the
                // order they were added.
                Assert.Equal(new[] { "2-KL1==300----常规梁", "10-KL2==300----水平折梁", "KL3==300----屋面折梁" }, list.Items.Cast<object>().Select(i => i.ToString()));
                Assert.Equal(new[] { typeof(ZhuWall3D), typeof(FocusEntity3D), typeof(PingFocusEntity3D), typeof(RooFocusEntity3D), typeof(UtilityRooFing3D) },
                    Shown(form).Select(e => e.GetType()));
                // Twice the largest of the X, Y and Z spans: X, the roof faces' -1000 to 14200.
                Assert.Equal(2 * 15200.0, Get<double>(View(form), "extent"));

                // Calls the private double-click handler for each row with a two-click event 5
                // pixels inside the row's rectangle, so the handler's hit test lands on row i.
                for (int i = 0; i < 3; i++)
                {
                    var at = list.GetItemRectangle(i).Location;
                    typeof(AllForm3D).GetMethod("ListPanel2_MouseDoubleClick", Any).Invoke(form, new object[] { list, new MouseEventArgs(MouseButtons.Left, 2, at.X + 5, at.Y + 5, 0) });
                }
                // One window per row, each of the kind that matches its beam.
                Assert.Equal(new[] { typeof(GarvoriaForm3D), typeof(PingGarvoriaForm3D), typeof(RooGarvoriaForm3D) }, handed.Select(f => f.GetType()));
                var shown = handed.Select(f => Shown(f).Single()).ToList();
                // The regular and roof windows each show one focus entity owned by its beam.
                Assert.Equal(new UtilityViewBase[] { regular, roof }, new[] { shown[0], shown[2] }.Select(e => ((BaseFocusEntity3D)e).Owner));
                // The folded window instead holds bar views, and every one of them must be an
                // entity of the folded beam's editor.
                Assert.Subset(new HashSet<Entity>(folded.editor.GetEntities()), new HashSet<Entity>(Get<List<PingGangJinView>>(shown[1], "gangJinViews")));
                Assert.All(shown, e => Assert.True(Bars(e) > 0));
            }
        }

        [Fact]
        public void AllForm3DsTogglesHideAndShowBarKindsAndItsPresetViewsTurnTheView()
        {
            using (var form = new AllForm3D())
            {
                form.Show();
                form.Rebuild(plan);
                // Layer 0 (bars of the beam entities) starts hidden; then top bars (flag 3), side bars (4), reset.
                Entity beam = Shown(form).OfType<FocusEntity3D>().Single();
                // Nothing is counted before toolStripButton2 shows layer 0's bars.
                Assert.Equal(0, Bars(beam));
                Click(form, "toolStripButton2");
                int all = Bars(beam);
                Click(form, "toolStripButton5");
                int noTop = Bars(beam);
                Click(form, "toolStripButton6");
                // Hiding the top bars and then the side bars each lowers the count, yet some bars
                // remain.
                Assert.True(0 < Bars(beam) && Bars(beam) < noTop && noTop < all);
                // Pressing the same two buttons again brings back the full count, so these buttons
                // toggle.
                Click(form, "toolStripButton5");
                Click(form, "toolStripButton6");
                Assert.Equal(all, Bars(beam));
                // The roof faces' fill (flag 2) sets its drawing mode back once drawn.
                Click(form, "toolStripButton4");
                var g = new Recording.GeometryRecorder();
                Shown(form).OfType<UtilityRooFing3D>().Single().Draw(g);
                Assert.Equal(GMode.None, g.Mode);
                // toolStripButton14 hides all bars again, back to the starting 0.
                Click(form, "toolStripButton14");
                Assert.Equal(0, Bars(beam));

                // 平面图 (top), 正视图 (front).
                var views = Get<ToolStripDropDownButton>(form, "toolStripDropDownButton1").DropDownItems;
                views[0].PerformClick();
                // The top view is the identity rotation. The front view turns it by -90° about X.
                Assert.Equal(Matrax3d.Normal, Get<Matrax3d>(View(form), "rotation"));
                views[1].PerformClick();
                Assert.Equal(Matrax3d.CreateRotateX(-Math.PI / 2), Get<Matrax3d>(View(form), "rotation"));
            }
        }

        [Fact]
        public void GarvoriaForm3DShowsTheBeamAndASecondViewReplacesIt()
        {
            // A one-span beam that is not on the plan. GetEditEntitys gives it an editor before
            // the window reads it.
            var other = BeamCalcTests.Beam("KL4(1) 300x600 C8@100/200(2) 2C25;4C22", new Point2d(0, 0), new Point2d(400, 0), new Point2d(4400, 0), new Point2d(4800, 0));
            other.GetEditEntitys(IGarvoriaType.常规梁);
            using (var window = new GarvoriaForm3D())
            {
                window.ShowUtilityView(regular, plan);
                Assert.True(Bars(Shown(window).Single()) > 0);
                // The second call, with a null plan, replaces the shown entity instead of adding
                // to it, and this entity draws no bar pieces.
                window.ShowUtilityView(other, null);
                var shown = (FocusEntity3D)Shown(window).Single();
                Assert.Same(other, shown.Owner);
                Assert.Equal(0, Bars(shown));
            }
        }

        [Fact]
        public void PingGarvoriaForm3DsFromButtonsAreExclusiveAndTheActiveOneClearsAll()
        {
            using (var window = new PingGarvoriaForm3D())
            {
                window.ShowEntity(folded);
                // isShow is the very array the shown entity reads as BarFlags, so button presses
                // change what it draws without a copy step.
                var flags = Get<bool[]>(window, "isShow");
                Assert.Same(flags, ((BaseFocusEntity3D)Shown(window).Single()).BarFlags);
                Click(window, "bMxFrom");
                Click(window, "bMzFrom");
                // Flags 7 to 10: after bMxFrom and then bMzFrom, only index 9 is set, so the later
                // press turned the earlier flag off.
                Assert.Equal(new[] { false, false, true, false }, flags.Skip(7));
                // Pressing the active button again clears all four flags.
                Click(window, "bMzFrom");
                Assert.Equal(new bool[4], flags.Skip(7));
            }
        }

        [Fact]
        public void RooGarvoriaForm3DLoadModelReplacesWhatItShowed()
        {
            using (var window = new RooGarvoriaForm3D())
            {
                window.LoadModel(roof);
                Entity first = Shown(window).Single();
                // Loading null leaves the shown entity in place. Loading the beam again builds a
                // new entity that draws bars.
                window.LoadModel(null);
                Assert.Same(first, Shown(window).Single());
                window.LoadModel(roof);
                Assert.NotSame(first, Shown(window).Single());
                Assert.True(Bars(Shown(window).Single()) > 0);
            }
        }
    }
}
