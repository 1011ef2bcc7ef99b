/*
 * Tests for the folded-beam (Zhe) and roof-folded (Roo) rebar editors that drive them the way a
 * user would, through reflection on their private handlers and canvas fields. Each test builds a
 * beam, opens its window, and calculates it. It then starts a command with the matching click
 * handler and answers the command's prompts through Pad, which waits for each new tool on the
 * canvas and feeds it synthetic mouse or key events. Finally it checks the entities on the canvas.
 * Most tests then call PushRecord and check that the last recorded step was reverted. The tests
 * share static state (VerClass.CurrentSelection, GarvoriaZheForm.CurrentView,
 * GarvoriaRooForm.CurrentData, SnowAttribute.Command), so each one sets what it reads before
 * opening a window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BeamTools;
using Grand;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    /// <summary>
    /// The folded-beam editors' rebar commands, queued as their buttons queue them on the window's canvas and answered by
    /// synthetic picks (world points turned into the canvas's mouse points).
    /// </summary>
    public partial class BeamCalcTests
    {
        /// <summary>Drives a command on a canvas: waits for each new prompt, clicks, ends.</summary>
        class Pad
        {
            /// <summary>
            /// The canvas whose private "tool" and "commandThread" fields are read on every prompt.
            /// </summary>
            readonly SnowDraw draw;
            /// <summary>
            /// The tool instance that was last given a pick; Prompt waits for a different instance,
            /// so two chained clicks never land on the same prompt.
            /// </summary>
            object answered;
            public Pad(SnowDraw draw) { this.draw = draw; }
            /// <summary>
            /// Read afresh on each access, because the running command replaces the canvas's tool
            /// each time it prompts.
            /// </summary>
            object Tool => typeof(SnowDraw).GetField("tool", Any).GetValue(draw);
            /// <summary>
            /// Calls protected Control handlers such as OnMouseDown directly, so the event reaches
            /// the canvas without a real window message or cursor.
            /// </summary>
            void Send(string on, EventArgs e) => typeof(Control).GetMethod(on, Any).Invoke(draw, new object[] { e });

            void Prompt()
            {
                // Polls up to 500 times at 10 ms (about 5 s), pumping messages between polls so
                // the command thread's calls onto the canvas can run. It stops once the tool is
                // neither idle nor the one already answered.
                for (int i = 0; i < 500 && (Tool.GetType().Name == "IdleTool" || Tool == answered); i++) { Application.DoEvents(); Thread.Sleep(10); }
                // A timeout fails here instead of clicking into an idle canvas, where the pick
                // would be lost.
                Assert.NotEqual("IdleTool", Tool.GetType().Name);
                // Remember this prompt so the next Click waits for the one after it.
                answered = Tool;
            }

            public Pad Click(Point3d w)
            {
                Prompt();
                // The pixel depends on the view matrix in force, so the zoom set by ZheEditor or
                // On decides how precisely a pick lands.
                System.Drawing.Point p = draw.FormPoint(w);
                // The move is sent before the press, so the canvas has the cursor at the point
                // when the press arrives.
                Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                Send("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                // Returning the pad lets picks chain, such as Click(a).Click(b).Done().
                return this;
            }

            /// <summary>Escapes the last prompt and waits for the command to end.</summary>
            public void Done()
            {
                // Waits for the last prompt first, so the Escape reaches the waiting command and
                // not a finished tool.
                Prompt();
                // Escape answers the open prompt; End then waits for the command thread to finish.
                Send("OnKeyDown", new KeyEventArgs(Keys.Escape));
                End();
            }

            /// <summary>Waits for the command to end, running its calls onto the canvas; a message box fails the test.</summary>
            public void End()
            {
                // The command runs on this separate thread; the test thread must outlive it.
                var t = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(draw);
                // Joins in 10 ms slices, up to 3000 times (about 30 s), pumping messages between
                // slices so calls the command sends to the canvas's thread are served.
                // ClosingBoxes gathers the texts of any message boxes shown meanwhile, and any
                // such text fails the test.
                Assert.Empty(ClosingBoxes(() => { for (int i = 0; i < 3000 && !t.Join(10); i++) Application.DoEvents(); }));
                // Still alive here means the 30 s ran out.
                Assert.False(t.IsAlive);
            }
        }

        /// <summary>
        /// Invokes a private Click handler with a null sender and empty arguments, as a button
        /// press would.
        /// </summary>
        static void Click(object window, string handler) =>
            window.GetType().GetMethod(handler, Any).Invoke(window, new object[] { null, EventArgs.Empty });

        /// <summary>The folded beam of the editor test, calculated in its open window.</summary>
        static GarvoriaZheForm ZheEditor(out SnowDraw canvas)
        {
            // Rules() runs before the beam is built, so the beam is made under the rules the test
            // set.
            Rules();
            // Consecutive points are about 400 apart at each support and about 6000 apart along
            // each span. The second span is turned by about 10 degrees: (12709 - 6800, 1042) is
            // 5909 by 1042, an angle of about 10 degrees and a length of about 6000.
            var beam = Beam("KL2(2) 300x600 C8@100/200(2) 2C25;4C22", new Point2d(0, 0), new Point2d(400, 0), new Point2d(6400, 0),
                new Point2d(6800, 0), new Point2d(12709, 1042), new Point2d(13103, 1111));
            // Set before the window is shown, so every run opens under the same layout setting.
            BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape = false;
            // A fresh reporter for each test, since CurrentSelection is static.
            VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            beam.ShowEditForm(beam.CreateGarvoria(null), 0, false);
            // ShowEditForm returns nothing usable here, so the opened window is read back from
            // VerClass.
            GarvoriaZheForm editor = VerClass.FoldedBeamFormWindow;
            canvas = (SnowDraw)typeof(GarvoriaZheForm).GetField("snowDraw1", Any).GetValue(editor);
            // Calculating first creates the bar views that Bar and At look up below.
            Click(editor, "计算ToolStripMenuItem_Click");
            double z;                                   // the second span fills the canvas: 70 apart is 15 pixels
            // The middle of the last bottom bar (6291..12553) is at x 9422; the zoom below centres
            // a 6800 by 2000 box on it.
            Point3d at = At(Bar(canvas), 0);
            // FitView returns the view matrix for the box at the canvas's size; z is its scale and
            // is not used.
            canvas.SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(at.X - 3400, at.Y - 1000), new Point2d(at.X + 3400, at.Y + 1000)), canvas.Width, canvas.Height, out z));
            return editor;
        }

        static Point3d At(PingGangJinView bar, int i, double t = 0.5)
        {
            // Data holds the bar's points relative to MovePoint, so MovePoint is added back to get
            // world coordinates.
            var d = (GangJinPoint[])typeof(PingGangJinView).GetField("Data", Any).GetValue(bar);
            // Linear interpolation along segment i, where t 0 is its start and t 1 its end. For
            // example, segment 0 of the bar 6291..12553 at t 0.5 gives x 9422.
            return new Point3d(bar.MovePoint.X + d[i].X + (d[i + 1].X - d[i].X) * t, bar.MovePoint.Y + d[i].Y + (d[i + 1].Y - d[i].Y) * t, 0);
        }

        /// <summary>The last bottom bar (6291..12553), on top of the others a pick box reaches.</summary>
        static PingGangJinView Bar(SnowDraw canvas) => canvas.OfType<PingGangJinView>().Last(b => b.GetBarKind() == BeamGangJinType.下部筋);

        static void Pick(object window, string dropDown, string handler, int tag)
        {
            // Finds the drop-down entry whose Tag equals tag. The (int) cast assumes every entry's
            // Tag is an int, and First throws if none matches.
            var item = ((ToolStripDropDownItem)window.GetType().GetField(dropDown, Any).GetValue(window)).DropDownItems.Cast<ToolStripItem>().First(x => (int)x.Tag == tag);
            // The handler receives the same event arguments the drop-down's ItemClicked event
            // passes.
            window.GetType().GetMethod(handler, Any).Invoke(window, new object[] { null, new ToolStripItemClickedEventArgs(item) });
        }

        [Fact]
        public void ZheCopiesABarToAPointAndUndoesIt()
        {
            SnowDraw canvas;
            using (GarvoriaZheForm editor = ZheEditor(out canvas))
            {
                int n = canvas.OfType<PingGangJinView>().Count();
                Point3d mid = At(Bar(canvas), 0);
                Click(editor, "MitigateToolStripMenuItem_Click");
                // First pick selects the bar at its middle, second places the copy 1000 higher;
                // Done ends the command.
                new Pad(canvas).Click(mid).Click(mid + new Vector3d(0, 1000, 0)).Done();
                Assert.Equal(n + 1, canvas.OfType<PingGangJinView>().Count());
                // Exactly one bar's midpoint lies within 10 of the target point, so the copy
                // landed where it was placed.
                Assert.Single(canvas.OfType<PingGangJinView>(), b => (At(b, 0) - mid - new Vector3d(0, 1000, 0)).Length() < 10);
                // Undoing the copy brings the count back to n.
                canvas.PushRecord();
                Assert.Equal(n, canvas.OfType<PingGangJinView>().Count());
            }
        }

        [Fact]
        public void ZheSplitsABarAndMergesItBack()
        {
            SnowDraw canvas;
            using (GarvoriaZheForm editor = ZheEditor(out canvas))
            {
                PingGangJinView bar = Bar(canvas);
                Click(editor, "scaleToolStripMenuItem_Click");
                // A single pick at the bar's middle (x 9422) cuts it in two.
                new Pad(canvas).Click(At(bar, 0)).Done();
                // The new piece is found by its start at the cut point, 9422.
                PingGangJinView off = canvas.OfType<PingGangJinView>().Single(b => Math.Abs(At(b, 0, 0).X - 9422) < 10);
                // Values within 10 of 9422 are mapped to 9420 and the rest are truncated, so the
                // check reads: the bar is now 6291..cut and the new piece is cut..12553.
                Assert.Equal(new[] { 6291, 9420, 9420, 12553 }, new[] { At(bar, 0, 0).X, At(bar, 0, 1).X, At(off, 0, 0).X, At(off, 0, 1).X }.Select(x => Math.Abs(x - 9422) < 10 ? 9420 : (int)x));
                Click(editor, "setBackgrondColorToolStripMenuItem_Click");
                // Picking the two pieces in turn joins them back into the first.
                new Pad(canvas).Click(At(bar, 0)).Click(At(off, 0)).Done();
                Assert.DoesNotContain(off, canvas);
                // The first piece again reaches the old end, 12553.
                Assert.Equal(12553, At(bar, 0, 1).X);
                // Undoing the merge puts the removed piece back on the canvas.
                canvas.PushRecord();
                Assert.Contains(off, canvas);
            }
        }

        [Fact]
        public void ZheSideItemAddsAJointAndTheRemoveItemTakesItOff()
        {
            SnowDraw canvas;
            using (GarvoriaZheForm editor = ZheEditor(out canvas))
            {
                PingGangJinView bar = Bar(canvas);
                // Entry tagged 3 adds a joint to the picked bar and entry tagged 7 removes it; the
                // same bar is picked both times.
                Pick(editor, "dropDownSide", "SideDropDown_ItemClicked", 3);
                new Pad(canvas).Click(At(bar, 0)).Done();
                Assert.Equal(1, bar.ConnectionCount);
                Pick(editor, "dropDownSide", "SideDropDown_ItemClicked", 7);
                new Pad(canvas).Click(At(bar, 0)).Done();
                Assert.Equal(0, bar.ConnectionCount);
            }
        }

        [Fact]
        public void ZheHookItemWritesTheTextOnThePickedEnd()
        {
            SnowDraw canvas;
            using (GarvoriaZheForm editor = ZheEditor(out canvas))
            {
                PingGangJinView bar = Bar(canvas);
                string end = bar.EndHook;
                Pick(editor, "dropDownHook", "HookDropDown_ItemClicked", 2);
                // t 0.9 picks near the bar's end, so only the end hook changes.
                new Pad(canvas).Click(At(bar, 0, 0.9)).Done();
                Assert.Equal("None", bar.StartHook);
                Assert.NotEqual(end, bar.EndHook);
                // Undo restores the end text read before the command.
                canvas.PushRecord();
                Assert.Equal(end, bar.EndHook);
            }
        }

        [Fact]
        public void ZheWritesItsBeamsBook()
        {
            SnowDraw canvas;
            using (ZheEditor(out canvas))
                Assert.Equal(8, Rows(b => GarvoriaZheForm.OutBook(b, null)).Split(new[] { "<td>C22</td>" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void ZheResultsButtonSendsItsBeamsBookOut()
        {
            SnowDraw canvas;
            using (GarvoriaZheForm editor = ZheEditor(out canvas))
            {
                // The file is deleted first, so reading it afterwards proves this button wrote it.
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Key(40166) + ".html");
                System.IO.File.Delete(file);
                // Any message box the button shows is closed; its text is not checked.
                ClosingBoxes(() => Click(editor, "toolStripButton清空计算结果_Click"));
                // Throws if the button wrote no file, failing the test.
                string book = System.IO.File.ReadAllText(file);
                System.IO.File.Delete(file);
                Assert.Equal(8, book.Split(new[] { "<td>C22</td>" }, StringSplitOptions.None).Length - 1);
            }
        }

        /// <summary>The roof-folded beam of BeamCalcTests' roof test in its shown window, calculated by its button.</summary>
        static GarvoriaRooForm RooEditor(out SnowDraw canvas)
        {
            var beam = RoofBeam();
            // Entities are built before CurrentData is set and the window is created, which reads
            // them.
            beam.GetEditEntitys(IGarvoriaType.屋面折梁);
            GarvoriaRooForm.CurrentData = beam;
            // A fixed size gives every run the same canvas size for the zoom in On.
            var window = new GarvoriaRooForm { Size = new Size(1500, 900) };
            window.Show();
            canvas = (SnowDraw)typeof(GarvoriaRooForm).GetField("snowDraw", Any).GetValue(window);
            // Calculating creates the rebar groups the tests pick.
            Click(window, "calc_Click");
            return window;
        }

        static RooGarvoria RoofBeam(RooGarvoria beam = null)
        {
            Rules();
            // The tag's "(2)" gives two spans; the bar text gives 2C25 and 4C22.
            beam = beam ?? Beam("KL3(2) 300x600 C8@100/200(2) 2C25;4C22");
            // Two roof planes over y -2000..2000: the first rises from z 3000 at x -1000 to z 5000
            // at x 6600, and the second falls back to z 3000 at x 14200, so they meet along x
            // 6600.
            beam.CreateGarvoria(new List<UtilityRooFing> {
                new UtilityRooFing(new List<Point3d> { new Point3d(-1000, -2000, 3000), new Point3d(6600, -2000, 5000), new Point3d(6600, 2000, 5000), new Point3d(-1000, 2000, 3000) }),
                new UtilityRooFing(new List<Point3d> { new Point3d(6600, -2000, 5000), new Point3d(14200, -2000, 3000), new Point3d(14200, 2000, 3000), new Point3d(6600, 2000, 5000) }) });
            // Ridge bounds are updated after the roof planes are set, with the beam's own rotation
            // matrix.
            beam.UpdateRidgeBounds(beam.GetRotationMatrix());
            return beam;
        }

        /// <summary>A point on a group's drawn line (t along it), the canvas zoomed onto it.</summary>
        static Point3d On(SnowDraw canvas, RooGangJinGroupView group, double t = 0.5)
        {
            // GetProjectedPoints is private and returns the group's drawn points relative to
            // Origin.
            var p = (List<Point2d>)typeof(RooGangJinGroupView).GetMethod("GetProjectedPoints", Any).Invoke(group, null);
            // Interpolates between the first and last points only; any middle corners are skipped.
            var at = new Point3d(group.Origin.X + p[0].X + (p.Last().X - p[0].X) * t, group.Origin.Y + p[0].Y + (p.Last().Y - p[0].Y) * t, 0);
            double z;
            // The same 6800 by 2000 zoom as ZheEditor, so every pick is made at one scale.
            canvas.SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(at.X - 3400, at.Y - 1000), new Point2d(at.X + 3400, at.Y + 1000)), canvas.Width, canvas.Height, out z));
            return at;
        }

        [Fact]
        public void ARoofFoldedSpanWithoutSupportsIsCalculated()
        {
            // No span count in the tag, and the two points below give a single span with no
            // supports.
            var beam = new RooGarvoria { FouceTag = "KL3 300x600 C8@100/200(2) 2C25;4C22", LTypeString = "KL" };
            beam.BuildFromLines(SegmentModel.Segment.FromPoints(new[] { new Point2d(400, 0), new Point2d(6400, 0) }), SbEnum.Kua, false);
            RoofBeam(beam).GetEditEntitys(IGarvoriaType.屋面折梁);
            GarvoriaRooForm.CurrentData = beam;
            VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            BeamCalc.RecalculateRoofFoldBeam(beam);
            // The single bottom group carries the 4 bars of 4C22.
            Assert.Equal(4, beam.editor.GetEntities().OfType<RooGangJinGroupView>().Single(g => g.rebarType == BeamGangJinType.下部筋).BarCount);
        }

        [Fact]
        public void ARoofBeamWithTopBarsOnlyAtItsMiddleSupportIsCalculated()
        {
            // Without through top bars, the first span has top text only at its right support and the second only at its
            // left; the bars reach a third of the span from the support (the store's first-row extension).
            var beam = RoofBeam(Beam("KL3(2) 300x600 C8@100/200(2)"));
            // Set after RoofBeam, whose own Rules() call has already run.
            Rules(58172, "-(KuaLen/3,100)");
            beam.GetEditEntitys(IGarvoriaType.屋面折梁);
            ((Pillar)((RooBase)beam.head.RightObject).RightObject).LeftTxt = "3C25";
            GarvoriaRooForm.CurrentData = beam;
            VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            BeamCalc.RecalculateRoofFoldBeam(beam);
            // One top group per span, each with the 3 bars of 3C25.
            Assert.Equal(new[] { 3, 3 }, beam.editor.GetEntities().OfType<RooGangJinGroupView>().Where(g => g.rebarType == BeamGangJinType.上部筋).Select(g => g.BarCount));
        }

        [Fact]
        public void AFoldedBeamWithTopBarsOnlyAtItsMiddleSupportIsCalculated()
        {
            // As the roof beam's case, on the horizontally folded beam.
            Rules(58172, "-(KuaLen/3,100)");
            var beam = Beam("KL2(2) 300x600 C8@100/200(2)", new Point2d(0, 0), new Point2d(400, 0), new Point2d(6400, 0),
                new Point2d(6800, 0), new Point2d(12709, 1042), new Point2d(13103, 1111));
            ((Pillar)((RooBase)beam.head.RightObject).RightObject).LeftTxt = "3C25";
            beam.GetEditEntitys(beam.CreateGarvoria(null));
            GarvoriaZheForm.CurrentView = beam;
            VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            BeamCalc.RecalculateHorizontalFoldBeam(beam);
            // Counts top-bar views, not bar totals; 6 is the number of views the horizontal editor
            // makes for this beam.
            Assert.Equal(6, beam.editor.GetEntities().OfType<PingGangJinView>().Count(b => b.GetBarKind() == BeamGangJinType.上部筋));
        }

        [Fact]
        public void ARoofBeamsInnerStirrupsOfModeFourAreLookedUpByTheFirstRowThroughBars()
        {
            // Four legs under six first-row through bars: the table's row {6, 6, 2, 1} gives an inner stirrup over one of
            // five gaps, (210 / 5) + 2 x 20 = 82, rounded to 75; the even split over the legs would give 110, rounded to 100.
            var beam = RoofBeam(Beam("KL3(2) 300x600 C8@100/200(4) 6C25;4C22"));
            Rules(59494, 4); // InnerBoneDivision, under its getter's key
            beam.GetEditEntitys(IGarvoriaType.屋面折梁);
            GarvoriaRooForm.CurrentData = beam;
            VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            BeamCalc.RecalculateRoofFoldBeam(beam);
            // The first ring of the first stirrup view carries the sizes under test.
            RooRingJinStruct ring = beam.editor.GetEntities().OfType<RooRingJinView>().First().Data.First.Value;
            // 75 is the inner width worked out above; 250 is the outer stirrup width.
            Assert.Equal(new[] { 250, 75 }, new[] { ring.mainSize.Width, ring.secondarySize.Width });
        }

        [Fact]
        public void RooSectionCutsSplitAGroupAndMergeItBack()
        {
            SnowDraw canvas;
            using (GarvoriaRooForm window = RooEditor(out canvas))
            {
                RooGangJinGroupView group = canvas.OfType<RooGangJinGroupView>().First();
                int n = canvas.OfType<RooGangJinGroupView>().Count();
                Click(window, "ShuangQie_Click");
                // A single pick on the group cuts it in two, adding one group.
                new Pad(canvas).Click(On(canvas, group)).Done();
                // The new group is taken to be the last one on the canvas.
                RooGangJinGroupView off = canvas.OfType<RooGangJinGroupView>().Last();
                Assert.Equal(n + 1, canvas.OfType<RooGangJinGroupView>().Count());
                Click(window, "DanQie_Click");
                // Picks the shortened first group at 0.3 of its new extent, then the new group, to
                // join them.
                new Pad(canvas).Click(On(canvas, group, 0.3)).Click(On(canvas, off)).Done();
                Assert.Equal(n, canvas.OfType<RooGangJinGroupView>().Count());
            }
        }

        [Fact]
        public void RooJointItemAddsAJointAndItsRemoveItemTakesItOff()
        {
            SnowDraw canvas;
            using (GarvoriaRooForm window = RooEditor(out canvas))
            {
                RooGangJinGroupView group = canvas.OfType<RooGangJinGroupView>().First();
                // Entry tagged 3 adds a joint and entry tagged 7 removes it, both on the same
                // group.
                Pick(window, "but_jyfs", "but_jyfs_Item_Clicked", 3);
                new Pad(canvas).Click(On(canvas, group)).Done();
                Assert.Equal(1, group.ConnCount);
                Pick(window, "but_jyfs", "but_jyfs_Item_Clicked", 7);
                new Pad(canvas).Click(On(canvas, group)).Done();
                Assert.Equal(0, group.ConnCount);
            }
        }

        [Fact]
        public void RooSizeItemLabelsThePickedEndAndIsUndone()
        {
            SnowDraw canvas;
            using (GarvoriaRooForm window = RooEditor(out canvas))
            {
                RooGangJinGroupView group = canvas.OfType<RooGangJinGroupView>().First();
                string start = group.StartHook, end = group.EndHook;
                // Entry tagged 12 is picked at t 0.9, near the group's end, so only the end text
                // changes.
                Pick(window, "but_shade", "shade_ItemClicked", 12);
                new Pad(canvas).Click(On(canvas, group, 0.9)).Done();
                Assert.Equal(start, group.StartHook);
                Assert.NotEqual(end, group.EndHook);
                canvas.PushRecord();
                Assert.Equal(end, group.EndHook);
            }
        }

        [Fact]
        public void RooCanvasRefusesToDeleteASupportAndDeletesAGroupWithItsBarsAsOneUndoStep()
        {
            SnowDraw canvas;
            using (RooEditor(out canvas))
            {
                Editor editor = canvas.GetEditor();
                int n = canvas.Count();
                // The canvas refuses to remove a support and reports it by returning false.
                Assert.False(canvas.Remove(canvas.OfType<RooPillarView>().First()));
                RooGangJinGroupView group = canvas.OfType<RooGangJinGroupView>().First();
                // The group owns two bar views, so deleting it removes 3 entities.
                Assert.Equal(2, GarvoriaRooForm.CurrentData.editor.FindGangJinsOf(group).Count);
                // StartRecord and EndRecord wrap the removal, so one PushRecord restores the group
                // and both bars together.
                editor.StartRecord();
                editor.Remove(group);
                editor.EndRecord();
                // n - 3 is the group plus its two bars.
                Assert.Equal(n - 3, canvas.Count());
                canvas.PushRecord();
                Assert.Equal(n, canvas.Count());
                Assert.Contains(group, canvas);
            }
        }

        /// <summary>Selects e on the canvas and presses Delete.</summary>
        static void Delete(SnowDraw canvas, Entity e)
        {
            // Selecting first makes the Delete key act on e.
            canvas.GetEditor().AddSelection(new List<Entity> { e });
            typeof(Control).GetMethod("OnKeyDown", Any).Invoke(canvas, new object[] { new KeyEventArgs(Keys.Delete) });
        }

        [Fact]
        public void RooDeleteKeyTakesABarsPathOffItsGroupButNeverItsLastBar()
        {
            SnowDraw canvas;
            using (RooEditor(out canvas))
            {
                RooGangJinGroupView group = canvas.OfType<RooGangJinGroupView>().First();
                // Ordered by PathIndex, so bars[0] is the first path.
                List<RooGangJinView> bars = GarvoriaRooForm.CurrentData.editor.FindGangJinsOf(group).OrderBy(b => b.PathIndex).ToList();
                Delete(canvas, bars[0]);
                // After the first bar is deleted, the group has one path and one bar left, and the
                // remaining bar's index is renumbered from 1 to 0.
                Assert.Equal(new[] { 1, 1, 0 }, new[] { group.paths.Length, canvas.Count(e => bars.Contains(e)), bars[1].PathIndex });
                // Deleting the last remaining bar is refused, and it stays on the canvas.
                Delete(canvas, bars[1]);
                Assert.Contains(bars[1], canvas);
                canvas.PushRecord();
                // Undo restores both paths, both bars and the original index 1.
                Assert.Equal(new[] { 2, 2, 1 }, new[] { group.paths.Length, canvas.Count(e => bars.Contains(e)), bars[1].PathIndex });
            }
        }

        [Fact]
        public void RooWritesItsBeamsBook()
        {
            SnowDraw canvas;
            using (RooEditor(out canvas))
                Assert.Equal(2, Rows(b => GarvoriaRooForm.OutBook(b, null)).Split(new[] { "<td>C25</td>" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void RooThirdCutMovesHalfAGroupsBarsIntoANewGroupAtThePickedPoint()
        {
            SnowDraw canvas;
            using (GarvoriaRooForm window = RooEditor(out canvas))
            {
                RooGangJinGroupView group = canvas.OfType<RooGangJinGroupView>().First();
                int n = canvas.OfType<RooGangJinGroupView>().Count(), bars = canvas.OfType<RooGangJinView>().Count();
                Point3d at = On(canvas, group);
                Click(window, "SanQie_Click");
                // The command ends by itself after its second pick, so End is used instead of
                // Done.
                new Pad(canvas).Click(at).Click(at + new Vector3d(0, -500, 0)).End();
                RooGangJinGroupView off = canvas.OfType<RooGangJinGroupView>().Last();
                // The total bar count is unchanged; the group's two bars are now split one and
                // one.
                Assert.Equal(new[] { n + 1, bars, 1, 1 }, new[] { canvas.OfType<RooGangJinGroupView>().Count(), canvas.OfType<RooGangJinView>().Count(), group.BarCount, off.BarCount });
                // The new group sits about 500 below the old one, matching the second pick's
                // offset, within 10.
                Assert.InRange(off.Origin.Y - group.Origin.Y, -510, -490);
                canvas.PushRecord();
                Assert.Equal(n, canvas.OfType<RooGangJinGroupView>().Count());
                // Undo returns the moved bar to the original group.
                Assert.Equal(2, group.BarCount);
            }
        }

        [Fact]
        public void RooPathItemDrawsAPolylineThroughThePickedCorners()
        {
            SnowDraw canvas;
            using (GarvoriaRooForm window = RooEditor(out canvas))
            {
                Point3d at = On(canvas, canvas.OfType<RooGangJinGroupView>().First());
                Click(window, "but_look_Click");
                // Three picks give the polyline's corners; Done ends it.
                new Pad(canvas).Click(at).Click(at + new Vector3d(1000, 0, 0)).Click(at + new Vector3d(1000, 500, 0)).Done();
                AcPolyline2D path = canvas.OfType<AcPolyline2D>().Single();
                // The path is drawn on this named layer.
                Assert.Equal("支座区域0.3", path.Layer);
                canvas.PushRecord();
                // Undo removes the polyline.
                Assert.Empty(canvas.OfType<AcPolyline2D>());
            }
        }

        [Fact]
        public void RooSummaryItemStacksTheGroupsBelowTheBeam()
        {
            SnowDraw canvas;
            using (GarvoriaRooForm window = RooEditor(out canvas))
            {
                List<RooGangJinGroupView> groups = canvas.OfType<RooGangJinGroupView>().ToList();
                Click(window, "but_copyGangJin_Click");
                // The groups are stacked at x 0, each at its own height.
                Assert.All(groups, g => Assert.Equal(0, g.Origin.X));
                Assert.Equal(groups.Count, groups.Select(g => g.Origin.Y).Distinct().Count());
            }
        }

        [Fact]
        public void RooHookLengthItemRunsOnAGroupsEndInAPillar()
        {
            SnowDraw canvas;
            using (GarvoriaRooForm window = RooEditor(out canvas))
            {
                RooGangJinGroupView group = canvas.OfType<RooGangJinGroupView>().First();
                string start = group.StartHook, end = group.EndHook;
                Click(window, "but_biaogao_Click");
                // t 0.99 lands at the group's very end, inside the pillar.
                new Pad(canvas).Click(On(canvas, group, 0.99)).Done();
                Assert.Equal(start, group.StartHook);
                Assert.NotEqual(end, group.EndHook);
                canvas.PushRecord();
                Assert.Equal(end, group.EndHook);
            }
        }

        [Fact]
        public void ZheShowModeButtonDocksTheWindowInTheHostAndFloatsItAgain()
        {
            SnowDraw canvas;
            var docked = new List<object>();
            // Captures each "#BeamPlugin" value the windows send to the host and answers null.
            SnowAttribute.Command = (k, v) => { if (k == "#BeamPlugin") docked.Add(v); return null; };
            GarvoriaZheForm first = ZheEditor(out canvas);
            UtilityViewBase beam = GarvoriaZheForm.CurrentView;
            // Docking closes the first window and opens a second one, which is handed to the host.
            Click(first, "toolButtonShowMode_Click");
            using (GarvoriaZheForm second = VerClass.FoldedBeamFormWindow)
            {
                Assert.True(first.IsDisposed);
                // The host received exactly one window, the second.
                Assert.Equal(new object[] { second }, docked);
                Assert.Same(beam, GarvoriaZheForm.CurrentView);
                // Pressing the button again floats the window as a third, shown and active,
                // without another host call.
                Click(second, "toolButtonShowMode_Click");
                using (GarvoriaZheForm third = VerClass.FoldedBeamFormWindow)
                {
                    Assert.True(third.Visible);
                    Assert.Same(third, VerClass.ActiveForm);
                    Assert.Single(docked);
                    Assert.Same(beam, GarvoriaZheForm.CurrentView);
                }
            }
        }

        [Fact]
        public void RooConvertButtonRefusesALockedBeamAndOpensAnUnlockedOneInTheRegularEditor()
        {
            RooGarvoria beam = RoofBeam();
            BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape = false;
            // Opens the roof window through the beam, as the application does.
            beam.ShowEditForm(IGarvoriaType.屋面折梁, 0, false);
            using (GarvoriaRooForm window = VerClass.RoofBeamFormWindow)
            {
                Click(window, "calc_Click");
                // Locking the beam makes the conversion refuse with a message box, and the window
                // stays open.
                Click(window, "lockToolButton_Click");
                Assert.True(beam.IsLocked());
                Assert.Equal(new[] { "屋面梁显示过程中不允许转化\n请将屋面梁隐藏后再试!" }, ClosingBoxes(() => Click(window, "ConvertFromRooGarvoria_Click")));
                Assert.True(window.Visible);
                // Once unlocked, the conversion hides this window and opens the regular editor on
                // a separate RooGarvoria instance.
                beam.SetLocked(false);
                Click(window, "ConvertFromRooGarvoria_Click");
                using (GarvoriaFrom editor = VerClass.BeamDrawFormWindow)
                {
                    Assert.False(window.Visible);
                    Assert.True(editor.Visible);
                    Assert.IsType<RooGarvoria>(GarvoriaFrom.CurrentView);
                    Assert.NotSame(beam, GarvoriaFrom.CurrentView);
                }
            }
        }

        [Fact]
        public void TheFoldedWindowsSendOnButtonsWithoutABeamSayThereIsNone()
        {
            // Cleared so that both windows open with no beam.
            GarvoriaZheForm.CurrentView = null;
            GarvoriaRooForm.CurrentData = null;
            using (var zhe = new GarvoriaZheForm())
            using (var roo = new GarvoriaRooForm())
            {
                // Each button reports the missing beam with a single message box, and no other
                // action follows.
                Assert.Equal(new[] { Key(47508) }, ClosingBoxes(() => Click(zhe, "结果输出ToolStripMenuItem_Click")));
                Assert.Equal(new[] { "当前没有数据请先选择数据!" }, ClosingBoxes(() => Click(roo, "ConvertFromRooGarvoria_Click")));
            }
        }

        [Fact]
        public void RooFixButtonReopensTheWindowDockedOnTheSameBeam()
        {
            var docked = new List<object>();
            SnowAttribute.Command = (k, v) => { if (k == "#BeamPlugin") docked.Add(v); return null; };
            RooGarvoria beam = RoofBeam();
            BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape = false;
            beam.ShowEditForm(IGarvoriaType.屋面折梁, 0, false);
            GarvoriaRooForm first = VerClass.RoofBeamFormWindow;
            // The fix button closes the first window and reopens it docked, keeping the same beam
            // in CurrentData.
            Click(first, "but_gudin_Click");
            using (GarvoriaRooForm second = VerClass.RoofBeamFormWindow)
            {
                Assert.True(first.IsDisposed);
                Assert.Equal(new object[] { second }, docked);
                Assert.Same(beam, GarvoriaRooForm.CurrentData);
            }
        }
    }
}
