/*
 * Runs KL beams through calculation end to end, each against a rules store written for that test,
 * and checks bars, stirrups, logs, grips and material books. Store writes id/value pairs into the
 * file RooFingSetup reads and resets its cached setup. Rules adds the fixed base pairs, Beam
 * builds a RooGarvoria from support and span points, and RunOnPlan puts entities on a throwaway
 * SnowDraw, selects the beams and runs a command. The constructor silences SnowAttribute.Command.
 * Dispose restores the hook and ShowSet, clears the current views and selection, deletes the store
 * file and drops the cached setup, so each test starts from the same state.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// <summary>The settings store, the current views and the host hook are shared: these tests run alone.</summary>
    [CollectionDefinition("Beam calculation", DisableParallelization = true)]
    public class BeamCalculationCollection { }

    /// <summary>
    /// A two-span KL (supports 400, spans 6000) calculated with rules given the way a store file holds them: under
    /// the keys the getters ask for (the lookup's results, used as opaque keys).
    /// </summary>
    [Collection("Beam calculation")]
    public partial class BeamCalcTests : IDisposable
    {
        /// <summary>
        /// Static is included because StoreFile reads a static field.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        const string Mark = "KL1(2) 300x600 C8@100/200(2) 2C25;4C22 G2C12";
        /// <summary>
        /// Read by the field initializer before the constructor replaces the hook, so this is the
        /// host's own hook, which Dispose puts back.
        /// </summary>
        readonly CommandHandler host = SnowAttribute.Command;
        /// <summary>
        /// Saved so that tests which flip ShowSet leave it as they found it.
        /// </summary>
        readonly bool show = UtilityBeam.Properties.Settings.Default.ShowSet;

        public BeamCalcTests()
        {
            // Every host request now gets null back.
            SnowAttribute.Command = (k, v) => null;
        }

        public void Dispose()
        {
            // ToList copies the open windows first, because disposing one changes
            // Application.OpenForms.
            foreach (Form f in OpenWindows.All().OfType<errorMsg>().ToList()) f.Dispose();
            UtilityBeam.Properties.Settings.Default.ShowSet = show;
            SnowAttribute.Command = host;
            VerClass.CurrentSelection = null;
            GarvoriaFrom.CurrentView = GarvoriaZheForm.CurrentView = GarvoriaRooForm.CurrentData = null;
            // Removing the file and the cached setup keeps one test's rules from reaching the next
            // test.
            if (File.Exists(StoreFile)) File.Delete(StoreFile);
            RooFingSetup.ResetCachedSetup();
        }

        /// <summary>
        /// The type and method are resolved by name at run time. If either is missing, the lookup
        /// yields null and the call throws.
        /// </summary>
        internal static string Key(int id) => (string)Type.GetType("StringResources.StringTable, HiddenStrings").GetMethod("GetString2").Invoke(null, new object[] { id });

        /// <summary>
        /// Read on every use, so it follows whatever path RefreshSetupPaths set last.
        /// </summary>
        static string StoreFile => (string)typeof(RooFingSetup).GetField("ScratchTextTwo", Any).GetValue(null);

        /// <summary>Writes the store file with the id/value pairs (a text key is used as it is) and reloads it.</summary>
        static void Store(params object[] keyValues)
        {
            // The paths are refreshed first so StoreFile names the current file. The old file is
            // removed so only these pairs end up in it.
            RooFingSetup.RefreshSetupPaths();
            File.Delete(StoreFile);
            var store = new PropertyValue(StoreFile);
            // Pairs are taken two at a time, and a trailing odd item is ignored. Key turns an int
            // id into a key, a string is used as it is, and any other key type fails the int cast.
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
                store.SetValue(keyValues[i] as string ?? Key((int)keyValues[i]), keyValues[i + 1]);
            store.Save(2);
            // The cached setup is dropped after saving, so the next getter loads these values.
            RooFingSetup.ResetCachedSetup();
        }

        /// <summary>
        /// Top-bar steps by 1/6 of the span (CY_MianJinTongDuan), stirrup outline 50 inside the section (GJ_Width,
        /// GJ_Height), dense zones max(1.5h, 500), one raw-bar rule (diameters 8 to 32, stock 9000, sleeve joints);
        /// then the test's own pairs.
        /// </summary>
        internal static void Rules(params object[] keyValues) => Store(new object[] { 56864, "1/6", 59266, "梁宽度-50", 59302, "梁高度-50",
            "GJ_JiaMiQu", "max(1.5*截面高度,500)", "YuanCaiChangDu", new[] { "8,32;9000;222;9000" } }.Concat(keyValues).ToArray());

        /// <summary>Supports and spans along X from points (support, span, support, ...).</summary>
        internal static RooGarvoria Beam(string mark, params Point2d[] pts)
        {
            var beam = new RooGarvoria { FouceTag = mark, LTypeString = "KL" };
            // The default is two spans of 6000 between supports of 400: supports at 0 to 400, 6400
            // to 6800 and 12800 to 13200, along Y 0.
            if (pts.Length == 0) pts = new[] { 0, 400, 6400, 6800, 12800, 13200 }.Select(x => new Point2d(x, 0)).ToArray();
            beam.BuildFromLines(SegmentModel.Segment.FromPoints(pts), SbEnum.Zhu, false);
            return beam;
        }

        internal static void RunOnPlan(SnowDraw.CommandVoid command, params Entity[] entities)
        {
            using (var plan = new SnowDraw())
            {
                // Every entity goes on the plan, but only the RooGarvoria entities are selected
                // for the command.
                foreach (Entity e in entities) plan.AddEntity(e);
                plan.GetEditor().AddSelection(entities.OfType<RooGarvoria>().Cast<Entity>().ToList());
                // The plan is disposed when the command returns, so results are read from the beam
                // objects afterwards.
                plan.Command(command, false);
            }
        }

        /// <summary>
        /// Runs run while the message boxes it shows (the book's path when no browser opens it, a failure) are read
        /// and closed; their texts. The timer ticks on this thread, in the boxes' own loops.
        /// </summary>
        internal static List<string> ClosingBoxes(Action run)
        {
            var texts = new List<string>();
            // A WinForms timer, so Tick runs on this thread inside each modal box's message loop
            // while run() is blocked on that box.
            using (var boxes = new Timer { Interval = 50 })
            {
                boxes.Tick += (s, e) =>
                {
                    // Boxes are matched by type name and copied to a list before closing, because
                    // Close changes the open forms.
                    foreach (Form box in OpenWindows.All().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        // The text is read from a private field before Close. A box type without
                        // that field would throw here.
                        texts.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                        box.Close();
                    }
                };
                boxes.Start();
                run();
            }
            // The timer is disposed once run returns, so boxes shown later are not answered.
            return texts;
        }

        /// <summary>
        /// Sums over these lists give bar counts per kind, since each view's SL holds its number of
        /// bars.
        /// </summary>
        static List<ChangGangJinView> Bars(UtilityViewBase beam, BeamGangJinType kind) =>
            beam.editor.GetEntities().OfType<ChangGangJinView>().Where(b => b.GetGangJinType() == kind).ToList();

        static string Rows(Action<BookOutput> write)
        {
            var book = new BookOutput("book");
            write(book);
            // Saves the book to a temp file and returns its text, so the tests can search for
            // table cells.
            string path = Path.GetTempFileName();
            book.Save(path);
            string text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }

        [Fact]
        public void CreateBeamsCalculatesThePickedBeamOfAPlan()
        {
            Rules();
            var beam = Beam(Mark);
            RunOnPlan(BeamCommands.CreateBeams, beam);
            // A calculated beam turns BrightGreenLine, while the failing beam in a later test
            // turns White.
            Assert.Equal(VerClass.BrightGreenLine, beam.Color);
            // 2C25;4C22 and G2C12 in the mark give 2 上部筋, 4 下部筋 and 2 左腰筋 bars, each total summed
            // over SL.
            Assert.Equal(new[] { 2, 4, 2 }, new[] { BeamGangJinType.上部筋, BeamGangJinType.下部筋, BeamGangJinType.左腰筋 }.Select(k => Bars(beam, k).Sum(b => b.SL)));
            Assert.Equal(2, beam.editor.GetEntities().OfType<RingJinView>().Count());
        }

        [Fact]
        public void ARingThatNoListedSpanOverlapsIsStillBooked()
        {
            Rules();
            var beam = Beam(Mark);
            RunOnPlan(BeamCommands.CreateBeams, beam);
            RingJinView ring = beam.editor.GetEntities().OfType<RingJinView>().First();
            // Ridges whose span range starts beyond the ring's total length, so none of them
            // overlaps the ring.
            List<RidgeView> beyond = beam.editor.GetEntities().OfType<RidgeView>().Where(r => r.GetSpanRange()[0] > ring.RingData.TotalLength).ToList();
            var writer = new BookLayout.BookLayoutWriter();
            ring.BuildReport(writer, beyond, 1, new[] { int.MinValue, int.MinValue });
            // The ring's rows must still reach the writer's private primaryItems.
            Assert.NotEmpty((System.Collections.IList)typeof(BookLayout.BookLayoutWriter).GetField("primaryItems", Any).GetValue(writer));
        }

        [Fact]
        public void EditorRecalculationLaysBarsPerKindAndStirrupsBySpacingAndDenseZones()
        {
            Rules();
            var beam = Beam(Mark);
            // CreateGarvoria(null) classifies the beam with no roofs, and GetEditEntitys builds
            // its editor. The recalculation then reads the beam as the current view and writes to
            // a fresh reporter.
            beam.GetEditEntitys(beam.CreateGarvoria(null));
            GarvoriaFrom.CurrentView = beam;
            VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            BeamCalc.RecalculateBeamGangJin(beam);

            // Through bars from 250 inside the first support (the store's minimum anchorage, straight) to 250
            // inside the last, 45 below the top (25 cover + 20 step) and 45 above the bottom.
            ChangGangJinView top = Bars(beam, BeamGangJinType.上部筋).Single(), bottom = Bars(beam, BeamGangJinType.下部筋).Single();
            Assert.Equal(new object[] { "C25", 2, -250, 12650, -45 }, new object[] { top.JBZJ, top.SL, top.StartPoint.X, top.EndPoint.X, top.bars[0][0].Z });
            // -555 is -600 plus 45: the bottom bars sit 45 above the bottom face.
            Assert.Equal(new object[] { "C22", 4, -555 }, new object[] { bottom.JBZJ, bottom.SL, bottom.bars[0][0].Z });
            // Each span: dense zones of 1.5 x 600 at 100 at both ends, 200 between, the first 50 from the face.
            RingJinData span = beam.editor.GetEntities().OfType<RingJinView>().First().RingData;
            // Per span of 6000: 900 at 100 at each end gives 10 positions, and the 4200 between at
            // 200 gives 20.
            Assert.Equal(new[] { "100:10", "200:20", "100:10" }, span.Select(r => r.Spacing + ":" + r.Positions.Count));
            // Positions are measured from the span's start, so the first one sits 50 from the
            // support face.
            Assert.Equal(50, span.First.Value.Positions[0]);
        }

        [Fact]
        public void AHorizontallyFoldedBeamIsCalculatedAndBookedThroughItsEditor()
        {
            Rules();
            var beam = Beam("KL2(2) 300x600 C8@100/200(2) 2C25;4C22", new Point2d(0, 0), new Point2d(400, 0), new Point2d(6400, 0),
                new Point2d(6800, 0), new Point2d(12709, 1042), new Point2d(13103, 1111));
            Assert.Equal(IGarvoriaType.水平折梁, beam.CreateGarvoria(null));
            beam.GetEditEntitys(IGarvoriaType.水平折梁);
            GarvoriaZheForm.CurrentView = beam;
            VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            // This type has its own recalculation, which reads GarvoriaZheForm.CurrentView.
            BeamCalc.RecalculateHorizontalFoldBeam(beam);
            string book = Rows(b => beam.editor.BuildZheBook(b));
            // Splitting on the cell and subtracting one counts its occurrences: 4 C25 cells and 8
            // C22 cells.
            Assert.Equal(4, book.Split(new[] { "<td>C25</td>" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(8, book.Split(new[] { "<td>C22</td>" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void ARoofFoldedBeamIsCalculatedByItsWindowsButtonAndBooked()
        {
            Rules();
            var beam = Beam("KL3(2) 300x600 C8@100/200(2) 2C25;4C22");
            // Two roof planes meeting in a ridge above the middle support.
            var roofs = new List<UtilityRooFing> {
                new UtilityRooFing(new List<Point3d> { new Point3d(-1000, -2000, 3000), new Point3d(6600, -2000, 5000), new Point3d(6600, 2000, 5000), new Point3d(-1000, 2000, 3000) }),
                new UtilityRooFing(new List<Point3d> { new Point3d(6600, -2000, 5000), new Point3d(14200, -2000, 3000), new Point3d(14200, 2000, 3000), new Point3d(6600, 2000, 5000) }) };
            Assert.Equal(IGarvoriaType.屋面折梁, beam.CreateGarvoria(roofs));
            // The ridge bounds are updated from the beam's rotation before the editor is built for
            // 屋面折梁.
            beam.UpdateRidgeBounds(beam.GetRotationMatrix());
            beam.GetEditEntitys(IGarvoriaType.屋面折梁);
            GarvoriaRooForm.CurrentData = beam;
            VerClass.CurrentSelection = null;
            using (var window = new GarvoriaRooForm())
                Assert.Empty(ClosingBoxes(() => typeof(GarvoriaRooForm).GetMethod("calc_Click", Any).Invoke(window, new object[] { null, EventArgs.Empty })));
            string book = Rows(b => beam.editor.BuildRooBook(b));
            Assert.Equal(2, book.Split(new[] { "<td>C25</td>" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("<td>C8</td>", book);
        }

        [Fact]
        public void CalculateBeamsWritesTheMaterialBook()
        {
            Rules();
            var beam = Beam(Mark);
            RunOnPlan(BeamCommands.CreateBeams, beam);
            // The file name comes from Key. A stale file is deleted first so the read can only
            // find a book written by this command.
            string file = Path.Combine(Path.GetTempPath(), Key(39992) + ".html");
            File.Delete(file);
            // The command's boxes are answered so the command can return.
            ClosingBoxes(() => RunOnPlan(BeamCommands.CalculateBeams, beam));
            string book = File.ReadAllText(file);
            File.Delete(file);
            Assert.Contains("<td>C25</td><td></td><td>", book);
            Assert.Contains("<td>2</td><td>1</td><td>2</td>", book);
            // 80 stirrups, 40 per span.
            Assert.Contains("<td>80</td><td>1</td><td>80</td>", book);
        }

        [Fact]
        public void APartitionedBeamsBookHoldsOnlyThePartAsked()
        {
            Rules();
            var beam = Beam(Mark);
            RunOnPlan(BeamCommands.CreateBeams, beam);
            // A vertical line at X 6200 inside the first span splits the beam. BuildNormalBook(-1)
            // books the whole beam and BuildNormalBook(0) books the first part.
            beam.editor.AddEntities(new List<Entity> { new PartitionLine(new List<Point2d> { new Point2d(6200, 100000), new Point2d(6200, -100000) }) });
            string whole = Rows(b => beam.editor.BuildNormalBook(b, -1)), left = Rows(b => beam.editor.BuildNormalBook(b, 0));
            // Whole: 12900 through bars joined at the 9000 stock length, 80 stirrups; the first part: cut at the line.
            Assert.Contains("<td>C25</td><td></td><td>9000 &lt;", whole);
            // The through bar runs from -250 to 12650, which is 12900. Cut at 6200, the first part
            // is -250 to 6200, which is 6450.
            Assert.Contains("<td>C25</td><td></td><td>6450</td>", left);
            Assert.Contains("<td>40</td><td>1</td><td>40</td>", left);
        }

        [Fact]
        public void ASideBarAnchorsByTheStoresFormulaAndByNothingWhenTheFormulaIsBad()
        {
            // ZJ is the bar diameter, 12 for C12, so 15 × 12 = 180 gives a start X of -180.
            // Rules() alone leaves the formula out, and the bar starts at 0.
            Rules(58920, "15*ZJ");
            var beam = Beam(Mark);
            RunOnPlan(BeamCommands.CreateBeams, beam);
            Assert.Equal(-180, Bars(beam, BeamGangJinType.左腰筋).Single().StartPoint.X);
            Rules();
            RunOnPlan(BeamCommands.CreateBeams, beam);
            Assert.Equal(0, Bars(beam, BeamGangJinType.左腰筋).Single().StartPoint.X);
        }

        [Fact]
        public void ABarLongerThanTheStockLengthGetsAJoint()
        {
            Rules();
            var beam = Beam(Mark);
            RunOnPlan(BeamCommands.CreateBeams, beam);
            // The 12900 through bar is longer than the 9000 stock length in the rules, so it gets
            // one joint.
            Assert.Equal(1, Bars(beam, BeamGangJinType.上部筋).Single().JointCount);
        }

        [Fact]
        public void AnExtensionListItemUsesTheBarDiameter()
        {
            // A "-" list takes its largest item: 10 diameters of a C25 bar beat 100.
            Rules(58172, "-(10*ZJ,100)");
            // 10 × 25 = 250 is larger than 100, so the getter returns 250.
            Assert.Equal(250, BeamSettings.GeometryHelpers.Setup.GetGarvoriaYanShenChangDu(1, 6000, 6000, 300, 600, "C25"));
        }

        [Fact]
        public void ABeamIsBookedWithAnotherOfItsNumberOnlyWhenTheirHangingBarsMatch()
        {
            Rules();
            RooGarvoria a = Beam(Mark), b = Beam(Mark, new[] { 0, 400, 6400, 6800, 12800, 13200 }.Select(x => new Point2d(x, 3000)).ToArray());
            RunOnPlan(BeamCommands.CreateBeams, a, b);
            // Gives the right ridge of the beam's first support a single hanging-bar item with the
            // given Id.
            Func<RooGarvoria, int, BeamKouList> hanging = (g, id) => ((Pillar)g.head).RightRidge.hangingBars = new BeamKouList { new BeamKou { Id = (ushort)id } };
            hanging(a, 1);
            hanging(b, 2);
            // The two beams share a mark, but their Ids differ, so no connected beam is found.
            Assert.Empty(a.FindConnectedBeams(new List<RooGarvoria> { a, b }));
            hanging(b, 1);
            Assert.Same(b, a.FindConnectedBeams(new List<RooGarvoria> { a, b }).Single());
        }

        [Fact]
        public void AnOpeningAtTheStartOfTheChainIsMarkedFromTheFirstSpansStart()
        {
            // The first span of a default beam. No calculation runs here, so no rules are stored.
            Ridge first = ((Pillar)Beam(Mark).head).RightRidge;
            Func<int, Point3d> grip = at =>
            {
                var kou = new BeamKou { dibaTheta = at, Id = 300, Slide = 200 };
                kou.SetRestraint(true);
                var grips = new List<Grip>();
                // The grips are laid out from offset 0 of the first span, so their X values differ
                // only by dibaTheta.
                new BeamKouList { kou }.AddGrips(grips, first, 0);
                return grips.Single().Point;
            };
            // An opening at 0 stands on the first span's start, 10 short of one at 10.
            Assert.Equal(grip(10).X - 10, grip(0).X, 6);
        }

        [Fact]
        public void AOneZoneRingsStartGripDraggedPastItsEndLeavesOneSpacingThere()
        {
            Rules();
            // One span at 200 throughout, so the ring holds a single zone.
            var beam = Beam("KL4(1) 300x600 C8@200(2) 2C25;4C22", new[] { 0, 400, 6400, 6800 }.Select(x => new Point2d(x, 0)).ToArray());
            RunOnPlan(BeamCommands.CreateBeams, beam);
            GarvoriaFrom.CurrentView = beam; // as in the beam's editor
            RingJinView ring = beam.editor.GetEntities().OfType<RingJinView>().Single();
            int end = ring.RingData.TotalLength;
            var grips = new List<Grip>();
            ring.GetGripPoints(grips);
            // Drags the first grip to 500 past the ring's end.
            ring.MoveGripPoints(grips[0], new Vector3d(end - grips[0].Point.X + 500, 0, 0));
            // The ring keeps its total length and its one zone shrinks to 200, a single spacing.
            Assert.Equal(new[] { 200, end }, new[] { (int)ring.RingData.Single().Length, ring.RingData.TotalLength });
        }

        [Fact]
        public void ALockedBeamIsSkipped()
        {
            Rules();
            var beam = Beam(Mark);
            beam.SetLocked(true);
            RunOnPlan(BeamCommands.CreateBeams, beam);
            // Locked, the beam is left alone: CreateBeams never builds its editor.
            Assert.Null(beam.editor);
        }

        [Fact]
        public void ABeamThatCannotBeCalculatedIsLoggedListedOrDiscarded()
        {
            // Without rules the top-bar step rule is a hidden default, which no number parses from.
            Store();
            var beam = Beam(Mark);
            // With ShowSet on, the failure opens an errorMsg list whose first item refers to the
            // beam.
            UtilityBeam.Properties.Settings.Default.ShowSet = true;
            RunOnPlan(BeamCommands.CreateBeams, beam);
            Assert.Equal(System.Drawing.Color.White, beam.Color);
            errorMsg window = OpenWindows.All().OfType<errorMsg>().Single();
            var list = (ListBox)typeof(errorMsg).GetField("logList", Any).GetValue(window);
            Assert.Same(beam, list.Items.Cast<object>().Select(i => ((LogListBoxItem)i).GarvoriaModel).First());
            // With ShowSet off the messages are discarded, and the reporter's Buffers stays null.
            UtilityBeam.Properties.Settings.Default.ShowSet = false;
            RunOnPlan(BeamCommands.CreateBeams, beam);
            Assert.Null(VerClass.CurrentSelection.Buffers);
        }

        [Fact]
        public void AReporterWhoseMessagesWereDiscardedTakesTheNextOnes()
        {
            var beam = Beam(Mark);
            var log = new App.Logging.Reporting.LogReporter();
            UtilityBeam.Properties.Settings.Default.ShowSet = false;
            // The reporter starts with ShowSet off, the same state that left Buffers null above.
            // Messages added and committed after that still form one buffer tied to the beam.
            log.ShowErrors();
            log.AddMessage("x", beam);
            log.CommitBuffer();
            Assert.Same(beam, log.Buffers.Single().View);
        }

        [Fact]
        public void SideBarsSplitTheWebEvenlyAndAWebShallowerThanTheirSpacingGetsNone()
        {
            // The web is the height less the slab allowance (120 + 20 by default): 460 of a 600 beam, in three gaps for
            // two bars a side. Plane and roof beams measure it from opposite faces.
            Rules();
            string text = "G4C12 GC12@200";
            // Each Extract consumes one token from text: first the count G4C12, then the spacing
            // GC12@200.
            BeamTwist count = BeamTwist.Extract(ref text).Value, spacing = BeamTwist.Extract(ref text).Value;
            // 460 / 3 gives gaps of 153.3. The two positions come out as 154 and 307, each listed
            // twice, once per side.
            Assert.Equal(new[] { -307, -307, -154, -154 }, BeamModels.BeamSegment.CreateSideBars(count, 0, 300, 600, null, null).Select(s => s.Points[0].Z));
            Assert.Equal(new[] { 307, 307, 154, 154 }, BeamRouting.BeamStrand.CreateFromTwist(count, 0, 300, 600, null, null).Select(s => s.Points[0].Z));
            // 110 of web under a 200 spacing.
            Assert.Empty(BeamModels.BeamSegment.CreateSideBars(spacing, 0, 300, 250, null, null));
            Assert.Empty(BeamRouting.BeamStrand.CreateFromTwist(spacing, 0, 300, 250, null, null));
        }
    }
}
