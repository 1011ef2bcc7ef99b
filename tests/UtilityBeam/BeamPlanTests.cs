using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BeamRebarDrafting;
using BeamTools;
using Grand;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    /// <summary>
    /// The 梁 tab's plan commands, queued as their handlers queue them (Command(handler, true)) on a canvas the test
    /// draws; their prompts answered by synthetic clicks and typed keywords. World (-1000,-3000)-(14000,3000) fills
    /// the 1500x600 canvas (10 mm a pixel).
    /// </summary>
    [Collection("Beam calculation")]
    public class BeamPlanTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        readonly CommandHandler host = SnowAttribute.Command;
        readonly SnowDraw plan = new SnowDraw { Size = new Size(1500, 600) };
        object answered;

        public BeamPlanTests()
        {
            double z;
            plan.SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(-1000, -3000), new Point2d(14000, 3000)), 1500, 600, out z));
        }

        public void Dispose()
        {
            plan.Command(e => { }, false);
            plan.Dispose();
            SnowAttribute.Command = host;
        }

        /// <summary>A beam of supports and spans along X at y from the points (support, span, support, ...).</summary>
        static RooGarvoria Beam(double y, params double[] xs)
        {
            var beam = new RooGarvoria { FouceTag = "KL1(2) 300x600 C8@100/200(2) 2C25;4C22", LTypeString = "KL" };
            if (xs.Length == 0) xs = new double[] { 0, 400, 6400, 6800, 12800, 13200 };
            beam.BuildFromLines(SegmentModel.Segment.FromPoints(xs.Select(x => new Point2d(x, y)).ToArray()), SbEnum.Zhu, false);
            return beam;
        }

        object Tool => typeof(SnowDraw).GetField("tool", Any).GetValue(plan);

        /// <summary>Waits until a new prompt is up (a tool other than the idle one and the one answered last).</summary>
        void Prompt()
        {
            for (int i = 0; i < 500 && (Tool.GetType().Name == "IdleTool" || Tool == answered); i++) Thread.Sleep(10);
            Assert.NotEqual("IdleTool", Tool.GetType().Name);
            answered = Tool;
        }

        void Send(string on, EventArgs e) => typeof(Control).GetMethod(on, Any).Invoke(plan, new object[] { e });

        /// <summary>Clicks at the world point; with next false the prompt stays (a pick of several).</summary>
        BeamPlanTests Click(double x, double y, bool next = true, MouseButtons b = MouseButtons.Left)
        {
            if (next) Prompt();
            Point p = plan.FormPoint(new Point3d(x, y, 0));
            Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Send("OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
            return this;
        }

        BeamPlanTests Right(bool next = false) => Click(0, 0, next, MouseButtons.Right);

        BeamPlanTests Type(string text)
        {
            Prompt();
            foreach (char c in text + "\r") Send("OnKeyPress", new KeyPressEventArgs(c));
            return this;
        }

        BeamPlanTests Esc()
        {
            Prompt();
            Send("OnKeyDown", new KeyEventArgs(Keys.Escape));
            return this;
        }

        /// <summary>Queues the command as its handler does, with the given preselection.</summary>
        BeamPlanTests Run(SnowDraw.CommandVoid command, params Entity[] selected)
        {
            plan.AddSelection(selected.ToList(), false);
            plan.Command(command, true);
            return this;
        }

        /// <summary>Waits until the command has ended; a message box it shows is closed and fails the test.</summary>
        void Done()
        {
            var t = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(plan);
            var boxes = new List<string>();
            for (int i = 0; i < 3000 && !t.Join(10); i++)
                foreach (Form box in OpenWindows.All().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    boxes.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                    box.BeginInvoke(new Action(box.Close));
                }
            Assert.Empty(boxes);
            Assert.False(t.IsAlive);
        }

        [Fact]
        public void PreselectedBeamsAreLockedUnlockedAndTheirMarksCleared()
        {
            RooGarvoria beam = Beam(0), other = Beam(2000);
            plan.AddEntityS(new Entity[] { beam, other });
            beam.GetEditEntitys(beam.CreateGarvoria(null));
            beam.Color = other.Color = VerClass.BrightGreenLine;
            Run(BeamCommands.LockBeams, beam).Done();
            Assert.Equal(new[] { true, false }, new[] { beam.IsLocked(), other.IsLocked() });
            Run(BeamCommands.ClearBeamMarks, beam).Done();
            Assert.NotNull(beam.editor); // a locked beam keeps its bars
            Run(BeamCommands.UnlockBeams, beam).Done();
            Run(BeamCommands.ClearBeamMarks, beam).Done();
            Assert.False(beam.IsLocked());
            Assert.Null(beam.editor);
            Assert.Equal(new[] { VerClass.WhiteBackground, VerClass.BrightGreenLine }, new[] { beam.Color, other.Color });
        }

        [Fact]
        public void ASpanTurnedIntoAnArcAndBackIsUndoneStepByStep()
        {
            RooGarvoria beam = Beam(0);
            plan.AddEntity(beam);
            Func<double> bulge = () => ((Pillar)beam.head).RightRidge.startPoint.Bulge;
            Run(BeamCommands.ClearBeamSlope).Click(3400, 0).Esc().Done();
            Assert.Equal(0.1, bulge());
            Run(BeamCommands.ClearBeamHeight).Click(3400, -300).Esc().Done();
            Assert.Equal(0, bulge());
            plan.PushRecord();
            Assert.Equal(0.1, bulge());
            plan.PushRecord();
            Assert.Equal(0, bulge());
        }

        [Fact]
        public void TwoSpansPickedOnTwoBeamsAreJoinedIntoOneBeam()
        {
            RooGarvoria left = Beam(0, 0, 400, 6400, 6800), right = Beam(0, 6400, 6800, 12800, 13200);
            plan.AddEntityS(new Entity[] { left, right });
            Run(BeamCommands.JoinRidges).Click(3400, 0).Click(9800, 0).Done();
            Assert.Same(left, plan.OfType<RooGarvoria>().Single());
            var spans = new List<Ridge>();
            for (RooBase n = left.head; n != null && !(n is BasePoint); n = n.RightObject as RooBase)
                if (n is Ridge r) spans.Add(r);
            Assert.Equal(new[] { 6000, 6000 }, spans.Select(r => r.ILength));
        }

        [Fact]
        public void AWallIsDrawnAndTakesTheRoofsHeightAtItsCornerInTheBox()
        {
            // A roof rising from 3000 at x -1000 to 5000 at x 6600.
            plan.AddEntity(new UtilityRooFing(new List<Point3d> { new Point3d(-1000, -3000, 3000), new Point3d(6600, -3000, 5000), new Point3d(6600, 3000, 5000), new Point3d(-1000, 3000, 3000) }));
            Run(ZhuWall.DrawWall).Click(1000, -2500).Click(3000, -1500).Esc().Done();
            ZhuWall wall = plan.OfType<ZhuWall>().Single();
            Run(BeamCommands.ApplyWallAreas).Click(1500, -2000).Click(500, -2800).Done(); // a crossing box over one corner
            object label = typeof(ZhuWall).GetField("hoek", Any).GetValue(wall);
            var at = (Point2d)label.GetType().GetField("Anchor", Any).GetValue(label);
            Assert.Equal(new[] { 1000.0, -2500.0 }, new[] { Math.Round(at.X, 3), Math.Round(at.Y, 3) });
            Assert.Equal("3526".ToUnitString(3), label.GetType().GetField("Text", Any).GetValue(label));
        }

        [Fact]
        public void AClosedOutlineMakesAWallAndAnOpenOneIsNotClosed()
        {
            var corners = new[] { new Point2d(3000, -150), new Point2d(3400, -150), new Point2d(3400, 150), new Point2d(3000, 150) };
            Assert.Single(ZhuWall.BuildWallsFromEntities(new List<Entity> { new AcPolyline2D(corners, 0, true) }));
            // Three edges enclose nothing: no closing edge is made up for them.
            Assert.Empty(ZhuWall.BuildWallsFromEntities(new List<Entity> { new AcPolyline2D(corners, 0, false) }));
        }

        [Fact]
        public void ANoteIsInsertedAtThePickedPointAsOneUndoStep()
        {
            Run(BeamRebarCommands.InsertNoteText).Click(5000, 1000).Done();
            DbMText note = plan.OfType<DbMText>().Single();
            Assert.Equal("CJZJJ", note.Layer);
            plan.PushRecord();
            Assert.Empty(plan);
        }

        [Fact]
        public void RebuildingRoofBeamsOnABeamWithoutSpansEndsAndLeavesTheBars()
        {
            RooGarvoria support = Beam(0, 0, 400); // a single support: no span to cut the bars with
            var bars = new RooPlateGangJin { axisPoints = new List<Point2d> { new Point2d(1000, -2000), new Point2d(5000, -2000) } };
            plan.AddEntityS(new Entity[] { support, bars });
            Run(RoofPlanning.Commands.PlateCommands.RebuildRoofBeams).Click(200, 0);
            Prompt();
            plan.AddSelection(new List<Entity> { bars }, false);
            Right().Done();
            Assert.Contains(bars, plan);
        }

        /// <summary>The nodes of the six-point KL1: supports 0-400, 6400-6800, 12800-13200 and the spans between.</summary>
        internal static readonly double[][] SixPointNodes = { new[] { 0.0, 400 }, new[] { 400.0, 6400 }, new[] { 6400.0, 6800 }, new[] { 6800.0, 12800 }, new[] { 12800.0, 13200 } };

        /// <summary>The nodes of a beam along X: (start, end) of each support and span.</summary>
        internal static double[][] Nodes(UtilityViewBase beam)
        {
            var nodes = new List<double[]>();
            for (RooBase n = beam.head; n != null; n = n.RightObject as RooBase)
                nodes.Add(new[] { Math.Round(n.Start.X), Math.Round(n.End.X) });
            return nodes.ToArray();
        }

        [Fact]
        public void ABeamIsPickedFromALineBetweenTwoPointsAndThroughSix()
        {
            SnowAttribute.Command = (k, v) => null; // no layer list stored
            RooFingSetup.RefreshSetupPaths(); // the store, as the panels build it
            plan.AddEntity(new DbText(new Point3d(1000, 500, 0), "KL1(1) 300x600", 200));
            RooGarvoria.LayerSettings = BeamControl.BuildLayerSettings();
            Run(RooGarvoria.PickBeamFromLine).Click(1100, 560).Right().Click(0, 0).Click(6000, 0).Esc().Done();
            RooGarvoria beam = plan.OfType<RooGarvoria>().Single();
            Assert.Equal(new[] { new[] { -50.0, 0 }, new[] { 0, 6000.0 }, new[] { 6000.0, 6050 } }, Nodes(beam));
            // Six points, a short first segment: support, span, support, span, support in the picked order.
            Run(RooGarvoria.PickBeamFromLine).Click(1100, 560).Right();
            foreach (double x in new double[] { 0, 400, 6400, 6800, 12800, 13200 }) Click(x, -2000);
            Esc().Done();
            beam = plan.OfType<RooGarvoria>().Last();
            Assert.IsType<Pillar>(beam.head);
            Assert.Equal(SixPointNodes, Nodes(beam));
        }

        /// <summary>BeamControl's private command, its mode set as the button's handler sets it.</summary>
        static SnowDraw.CommandVoid Pick(string command, int mode)
        {
            FieldInfo attr = typeof(BeamControl).GetField("AttrType", Any);
            attr.SetValue(null, Enum.ToObject(attr.FieldType, mode));
            return (SnowDraw.CommandVoid)Delegate.CreateDelegate(typeof(SnowDraw.CommandVoid), typeof(BeamControl).GetMethod(command, Any));
        }

        [Fact]
        public void EachKindPicksItsEntitiesAndHidesTheirLayers_PillarLoopEndsOnACancel()
        {
            var stored = new List<object[]>();
            SnowAttribute.Command = (k, v) => { if (v is object[] a) stored.Add(a); return null; };
            var kinds = new Entity[] { new AcLine2D(new Point2d(0, -2000), new Point2d(2000, -2000)) { Layer = "L" },
                new DbText(new Point3d(4000, -2000, 0), "T1", 200) { Layer = "T" },
                new AcArc2D(new Point2d(8000, -2000), 500, 0, Math.PI) { Layer = "A" }, new AcCircle2D(new Point2d(11000, -2000), 500) { Layer = "C" } };
            plan.AddEntityS(kinds);
            Func<bool[]> visible = () => kinds.Select(e => e.Visible).ToArray();
            // b4 (pillars: lines, circles and arcs); after a keyword the loop goes on until Esc, then the type-1 pick
            // (lines and arcs) follows: each pick a crossing box over all four.
            Run(Pick("Draw_Pillar", 4)).Type("x").Click(13000, 0).Click(-500, -2600, false).Right();
            for (int i = 0; i < 500 && (Tool.GetType().Name == "IdleTool" || Tool == answered); i++) Thread.Sleep(10); // the loop's next prompt
            Assert.Equal(new[] { false, true, false, false }, visible()); // an arc is a circle's kind
            foreach (Entity e in kinds) e.Visible = true;
            Esc().Click(13000, 0).Click(-500, -2600, false).Right().Done();
            Assert.Equal(new[] { false, true, false, true }, visible());
            Assert.Equal(2, stored.Count);
            // b3 (type 4: texts and lines).
            foreach (Entity e in kinds) e.Visible = true;
            Run(Pick("Draw_Beam", 3)).Click(13000, 0).Click(-500, -2600, false).Right().Done();
            Assert.Equal(new[] { false, false, true, true }, visible());
        }

        [Fact]
        public void ARoofAreaIsAddedFromThreePicksAndAnEdgePointAsOneUndoStep()
        {
            RooFingSetup.RefreshSetupPaths(); // the store, as the panels build it (the default level)
            Run(UtilityRooFing.Draw_Tool_RooFingArea).Click(0, -2000).Click(6000, -2000).Click(6000, 2000).Click(0, 2000).Esc().Done();
            List<Point3d> corners = plan.OfType<UtilityRooFing>().Single().KongJianMian.GetWorldVertices();
            Assert.Equal(new[] { "0,-2000", "6000,-2000", "6000,2000", "0,2000" }, corners.Select(p => Math.Round(p.X) + "," + Math.Round(p.Y)));
            plan.PushRecord();
            Assert.Empty(plan);
        }

        [Fact]
        public void PickingTheMiddleSupportSplitsTheBeamInTwoAndUndoJoinsIt()
        {
            RooGarvoria beam = Beam(0);
            plan.AddEntity(beam);
            double[][] before = Nodes(beam);
            Run(BeamCommands.EditRidgeNodes).Click(6600, 0).Right(true).Done();
            RooGarvoria[] parts = plan.OfType<RooGarvoria>().ToArray();
            Assert.Equal(new[] { 6800.0, 13200 }, parts.Select(b => Nodes(b).Last()[1])); // both keep the support
            plan.PushRecord();
            Assert.Equal(before, Nodes(plan.OfType<RooGarvoria>().Single()));
        }
    }
}
