/*
 * Drives the regular-beam editor end to end, with the same flow in every test. A calculated beam
 * is opened, a toolbar handler is pressed by reflection, and its prompts are answered on the
 * editor's canvas with synthetic clicks and keys. The test then checks the bars, rings, openings
 * or beam nodes produced, and that PushRecord undoes each command as a single step. Commands run
 * on the canvas's commandThread while this thread pumps window messages. So every answer first
 * waits in Prompt for a new tool on the canvas, and Done waits for the thread to end while closing
 * any message box it raises. Positions are given in drawing units and turned into pixels with
 * FormPoint, so they do not depend on the window's size.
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
    /// The regular-beam editor's toolbar commands, started by their buttons' handlers on the editor's canvas and
    /// answered by synthetic clicks and typed values (as BeamPlanTests does on the plan).
    /// </summary>
    public partial class BeamCalcTests
    {
        SnowDraw canvas;
        /// <summary>
        /// The tool that last received an answer. Prompt compares it by reference, so one prompt is
        /// never answered twice.
        /// </summary>
        object answered;

        /// <summary>The two-span beam calculated on a plan, open in the editor; its canvas in canvas.</summary>
        GarvoriaFrom Editor(params Point2d[] pts)
        {
            // Rules runs before the beam is built. The beam is then calculated on a plan and
            // opened, and its canvas is read from the editor's private drawCanvas field.
            Rules();
            var beam = Beam(Mark, pts);
            RunOnPlan(BeamCommands.CreateBeams, beam);
            GarvoriaFrom editor = OpenEditor(beam);
            canvas = (SnowDraw)typeof(GarvoriaFrom).GetField("drawCanvas", Any).GetValue(editor);
            // Cleared so the first Prompt on this canvas does not compare against a tool from an
            // earlier canvas.
            answered = null;
            return editor;
        }

        /// <summary>
        /// Invokes a private click handler by name, with a null sender and empty event args.
        /// </summary>
        void Press(GarvoriaFrom editor, string handler) =>
            typeof(GarvoriaFrom).GetMethod(handler, Any).Invoke(editor, new object[] { null, EventArgs.Empty });

        object Tool => typeof(SnowDraw).GetField("tool", Any).GetValue(canvas);

        void Prompt()
        {
            // Pumps messages for up to 500 rounds (at least 5 s) until the canvas holds a tool
            // that is neither idle nor the one already answered; a new prompt puts a new tool
            // object there.
            for (int i = 0; i < 500 && (Tool.GetType().Name == "IdleTool" || Tool == answered); i++) Pump();
            Assert.NotEqual("IdleTool", Tool.GetType().Name);
            // Remembered so the next helper waits for the following prompt instead of answering
            // this one again.
            answered = Tool;
        }

        /// <summary>The canvas has a window: the command thread's edits wait for this thread's messages.</summary>
        static void Pump()
        {
            // DoEvents runs the queued messages, including the command thread's edits. Without it
            // the command stalls and Prompt or Done time out.
            Application.DoEvents();
            Thread.Sleep(10);
        }

        /// <summary>
        /// Calls the canvas's protected On* method by reflection, the way a real event would reach
        /// it.
        /// </summary>
        void Send(string on, EventArgs e) => typeof(Control).GetMethod(on, Any).Invoke(canvas, new object[] { e });

        /// <summary>A click at a new prompt; again: one more click at the same prompt (a selection of several).</summary>
        BeamCalcTests Click(Point3d at, MouseButtons b = MouseButtons.Left, bool again = false)
        {
            // A repeat click at the same prompt skips the wait: that prompt's tool is already
            // answered, so Prompt would hang waiting for a new one.
            if (!again) Prompt();
            Point p = canvas.FormPoint(at);
            Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Send("OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
            return this;
        }

        /// <summary>A point on the entity as drawn: the middle of its box, or along its box at fraction f.</summary>
        static Point3d On(Entity e, double f = 0.5)
        {
            Bound3d b = e.BoundingBox();
            // Y is always the box's middle and Z is always 0. With f = 0.01 the point falls near
            // the start of the box.
            return new Point3d(b.X1 + (b.X2 - b.X1) * f, (b.Y1 + b.Y2) / 2, 0);
        }

        BeamCalcTests Typed(string text)
        {
            Prompt();
            // Each character goes through OnKeyPress, and a carriage return ends the value. An
            // empty text sends only the carriage return.
            foreach (char c in text + "\r") Send("OnKeyPress", new KeyPressEventArgs(c));
            return this;
        }

        /// <summary>Ends the command with Esc (esc false: a command that ends by itself) and waits for it; a message box it shows fails the test.</summary>
        void Done(bool esc = true)
        {
            if (esc) Prompt();
            if (esc) Send("OnKeyDown", new KeyEventArgs(Keys.Escape));
            var t = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(canvas);
            var boxes = new List<string>();
            // Joins for 1 ms and then pumps, for up to 3000 rounds. Any form whose type name
            // contains MessageBox has its text recorded and is closed with BeginInvoke on its own
            // thread, so the command can carry on.
            for (int i = 0; i < 3000 && !t.Join(1); i++, Pump())
                foreach (Form box in OpenWindows.All().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    boxes.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                    box.BeginInvoke(new Action(box.Close));
                }
            // Any recorded box text fails the test and shows the message.
            Assert.Empty(boxes);
            Assert.False(t.IsAlive);
        }

        /// <summary>The top bars on the canvas as start-end.</summary>
        string[] Tops() => canvas.OfType<BaseGangJinView>().Where(b => b.GetGangJinType() == BeamGangJinType.上部筋)
            .Select(b => b.StartPoint.X + "-" + b.EndPoint.X).ToArray();

        [Fact]
        public void ATopBarSplitOverTheSupportsAndMergedBackEachOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                // The one 上部筋 bar, kept so the final undo can be checked to bring back this same
                // instance.
                var top = canvas.OfType<ChangGangJinView>().Single(b => b.GetGangJinType() == BeamGangJinType.上部筋);
                Press(editor, "OnDrawTool1Click");
                // Picked at the bar's middle. The tool splits the bar over the supports, and the
                // original leaves the canvas.
                Click(On(top)).Done();
                Assert.Equal(new[] { "0-6000", "6400-12400" }, Tops());
                Assert.DoesNotContain(top, canvas);
                Press(editor, "OnDrawTool4Click");
                var pieces = canvas.OfType<ChangGangJinView>().Where(b => b.GetGangJinType() == BeamGangJinType.上部筋).ToList();
                Click(On(pieces[0])).Click(On(pieces[1])).Done();
                Assert.Equal(new[] { "0-12400" }, Tops());
                // The first undo reverses the merge and the second reverses the split, one step
                // each.
                canvas.PushRecord();
                Assert.Equal(new[] { "0-6000", "6400-12400" }, Tops());
                canvas.PushRecord();
                Assert.Same(top, canvas.OfType<BaseGangJinView>().Single(b => b.GetGangJinType() == BeamGangJinType.上部筋));
            }
        }

        [Fact]
        public void APartitionLineIsDrawnFromTwoPicksAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                Press(editor, "OnDrawTool8Click");
                // Two picks across the beam at x = 3000, from y = 2000 down to -4000.
                Click(new Point3d(3000, 2000, 0)).Click(new Point3d(3000, -4000, 0)).Done();
                Assert.Single(canvas.OfType<PartitionLine>());
                canvas.PushRecord();
                Assert.Empty(canvas.OfType<PartitionLine>());
            }
        }

        [Fact]
        public void AnOpeningPickedOnASpanIsAddedAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                RidgeView span = canvas.OfType<RidgeView>().First();
                Press(editor, "OnDrawTool9Click");
                // The pick at (3000, 0) falls on the first span. After undo, GarvoriaKou may be
                // null, hence the empty fallback.
                Click(new Point3d(3000, 0, 0)).Done();
                Assert.Single(span.GarvoriaKou);
                canvas.PushRecord();
                Assert.Empty(span.GarvoriaKou ?? new BeamKouList());
            }
        }

        [Fact]
        public void TheLockButtonLocksTheBeamAndTheSizeListRowsItsBars()
        {
            // Spans of 3000: no bar is longer than the stock length (a bar with a joint is never listed); the top and
            // bottom bars run over all three supports (more than FitsPillars allows), the side bars over one.
            using (GarvoriaFrom editor = Editor(new[] { 0, 400, 3400, 3800, 6800, 7200 }.Select(x => new Point2d(x, 0)).ToArray()))
            {
                // The size list is opened first so the lock can be checked to close it.
                Press(editor, "OnRebarSizeClicked");
                var sizes = (Form)typeof(GarvoriaFrom).GetField("rebarSizeForm", Any).GetValue(editor);
                var grid = (DataGridView)sizes.GetType().GetField("dgvRebars", Any).GetValue(sizes);
                // Column 1 of every row holds the same value, C12.
                Assert.Equal(new[] { "C12" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value?.ToString()).Distinct());
                Press(editor, "OnLockClicked");
                Assert.True(sizes.IsDisposed);
                Assert.True(GarvoriaFrom.CurrentView.IsLocked());
            }
        }

        [Fact]
        public void EachKindIsRecalculatedByItsButtonOnABeamStrippedOfAllBars()
        {
            using (GarvoriaFrom editor = Editor())
            {
                List<Entity> entities = GarvoriaFrom.CurrentView.editor.GetEntities();
                // Bars and rings are stripped before each button, so only the last button's
                // results remain. There are rings because the stirrup button ran last.
                foreach (string button in new[] { "OnTopBarCalcClick", "OnBottomBarCalcClick", "OnStirrupCalcClick" })
                {
                    entities.RemoveAll(e => e is ChangGangJinView || e is RingJinView);
                    Press(editor, button);
                }
                Assert.NotEmpty(entities.OfType<RingJinView>());
                entities.RemoveAll(e => e is ChangGangJinView || e is RingJinView);
                // Top and bottom calculation on a stripped beam give exactly those two kinds,
                // compared in enum order.
                Press(editor, "OnTopBarCalcClick");
                Press(editor, "OnBottomBarCalcClick");
                Assert.Equal(new[] { BeamGangJinType.上部筋, BeamGangJinType.下部筋 },
                    entities.OfType<ChangGangJinView>().Select(b => b.GetGangJinType()).Distinct().OrderBy(k => k).ToArray());
            }
        }

        [Fact]
        public void LockingWithNoBeamOpenInTheBeamViewDoesNothing()
        {
            // ActiveForm is static, so it is restored in finally for the tests that follow.
            Form active = VerClass.ActiveForm;
            VerClass.ActiveForm = null;
            SnowAttribute.Command = (k, v) => new SnowDraw { Name = Key(10898) };
            try
            {
                // The test passes if showing and then hiding the beam view throw nothing while no
                // form is active.
                BeamControl.SetVisibleState(true);
                BeamControl.SetVisibleState(false);
            }
            finally
            {
                VerClass.ActiveForm = active;
            }
        }

        ChangGangJinView Top() => canvas.OfType<ChangGangJinView>().Single(b => b.GetGangJinType() == BeamGangJinType.上部筋);

        [Fact]
        public void ABarEndTrimmedByATypedValueAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                Press(editor, "OnDrawTool7Click");
                // Trimming 100 from the start moves it from -250 to -150. One undo puts it back.
                Typed("-100").Click(On(Top(), 0.01)).Done();                   // typed first, then the end picked
                Assert.Equal(new[] { "-150-12650" }, Tops());
                canvas.PushRecord();
                Assert.Equal(new[] { "-250-12650" }, Tops());
            }
        }

        [Fact]
        public void ALengthValueAnchorsAPickedBarEndStraightIntoThePillar()
        {
            using (GarvoriaFrom editor = Editor())
            {
                Rules(62210, "300");                                            // the last value under the getter's key (a typed one goes under another)
                Press(editor, "OnSelectModeClick");
                Click(new Point3d(-200, On(Top()).Y, 0)).Done();                // pick in the end pillar (-400..0)
                Assert.Equal(new[] { "-300-12650" }, Tops());
                canvas.PushRecord();
                Assert.Equal(new[] { "-250-12650" }, Tops());
            }
        }

        /// <summary>The beam's nodes as lengths, P for a pillar and S for a span, in order.</summary>
        static string Nodes(UtilityViewBase beam)
        {
            var s = new List<string>();
            // Walks right from head and stops at the first RightObject that is not a RooBase (null
            // or another kind).
            for (RooBase n = beam.head; n != null; n = n.RightObject as RooBase) s.Add((n is Pillar ? "P" : "S") + n.ILength);
            return string.Join(" ", s);
        }

        [Fact]
        public void TheCommandBoxTurnsTheBeamWithItsAxesMakesOneFromASpanListAndClearsItsLog()
        {
            using (GarvoriaFrom editor = Editor())
            {
                var log = (RichTextBox)typeof(GarvoriaFrom).GetField("logTextBox", Any).GetValue(editor);
                var last = (Pillar)((RooBase)GarvoriaFrom.CurrentView.head).FindRightmost();
                // The last pillar is marked "3" so that turning the beam shows at head.
                last.ZhouHao = "3";
                // kk turns the beam, which brings the marked pillar to head.
                Command(editor, "kk");
                Assert.Equal("3", ((Pillar)GarvoriaFrom.CurrentView.head).ZhouHao);
                Command(editor, "forcecalc");                                   // spans and supports swapped
                Assert.Equal("S400 P6000 S400 P6000 S400", Nodes(GarvoriaFrom.CurrentView));
                Command(editor, "400 6000 400 KL2(1) 250x500");                 // the first shorter: a support first
                Assert.Equal("P400 S6000 P400", Nodes(GarvoriaFrom.CurrentView));
                Assert.StartsWith("KL2 250x500", GarvoriaFrom.CurrentView.FouceTag);
                // The first length is the longer one, so the list starts with a span.
                Command(editor, "5000 400 4000");
                Assert.Equal("S5000 P400 S4000", Nodes(GarvoriaFrom.CurrentView));
                Assert.NotEqual("", log.Text);
                // clc empties the log that the earlier commands filled.
                Command(editor, "clc");
                Assert.Equal("", log.Text);
            }
        }

        [Fact]
        public void ABarCopiedWithAJigAndMovedEachOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                ChangGangJinView top = Top();
                Point3d at = On(top);
                Press(editor, "OnDrawTool2Click");
                // Copying the bar 300 lower leaves two equal top bars. Undo removes the copy, and
                // the original instance stays.
                Click(at).Click(at + new Vector3d(0, -300, 0)).Done();
                Assert.Equal(new[] { "-250-12650", "-250-12650" }, Tops());
                canvas.PushRecord();
                Assert.Same(top, Top());
                double y = top.Offset.Y;
                Press(editor, "OnDrawTool6Click");                              // picks, a right click, then from and to
                // The right click at the same prompt (again) ends picking. From and to differ by
                // -500 in Y, and Done(false) waits for the command without sending Esc.
                Click(at).Click(at, MouseButtons.Right, true).Click(new Point3d(3000, 3000, 0)).Click(new Point3d(3000, 2500, 0)).Done(false);
                // A range rather than exactly -500, because the picks pass through whole pixels.
                Assert.InRange(top.Offset.Y, y - 600, y - 400);
                canvas.PushRecord();
                Assert.Equal(y, top.Offset.Y);
            }
        }

        [Fact]
        public void ATopBarAdjustedOverASpanAndItsEndsCopiedOntoABottomBarEachOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                ChangGangJinView bottom = canvas.OfType<ChangGangJinView>().First(b => b.GetGangJinType() == BeamGangJinType.下部筋);
                Press(editor, "OnDrawTool3Click");                              // picked in the first span (0..6000)
                Click(new Point3d(3000, On(Top()).Y, 0)).Done();
                Assert.Equal(new[] { "-250-1998", "4002-12650" }, Tops());     // cut at the span's third points
                Press(editor, "OnDrawTool12Click");
                // The start piece, the one ending at 1998, is picked first, and the bottom bar
                // then takes its ends.
                Click(On(canvas.OfType<ChangGangJinView>().First(b => b.GetGangJinType() == BeamGangJinType.上部筋 && b.EndPoint.X == 1998)))
                    .Click(On(bottom)).Done();
                Assert.Equal("-250-1998", bottom.StartPoint.X + "-" + bottom.EndPoint.X);
                // The first undo reverses the copy, and the second reverses the span adjustment.
                canvas.PushRecord();
                Assert.Equal("-250-12650", bottom.StartPoint.X + "-" + bottom.EndPoint.X);
                canvas.PushRecord();
                Assert.Equal(new[] { "-250-12650" }, Tops());
            }
        }

        [Fact]
        public void ASupportElevationOffsetRaisesTheSpanAndWhatFollowsIt()
        {
            using (GarvoriaFrom editor = Editor())
            {
                RooGarvoria beam = (RooGarvoria)GarvoriaFrom.CurrentView;
                Press(editor, "OnDrawTool16Click");                             // the first span picked: moved by the margin 50
                Click(new Point3d(3000, 0, 0)).Done();
                Ridge span = canvas.OfType<RidgeView>().First().ridge;
                // The span starts at the first pillar's end, 400, raised by 50. The last node's
                // end is raised as well, and the first pillar now reads 403.
                Assert.Equal(new[] { 400.0, 50 }, new[] { span.Start.X, span.Start.Y });
                Assert.Equal(50, ((RooBase)beam.head).FindRightmost().End.Y);
                Assert.Equal("P403 S6000 P400 S6000 P400", Nodes(beam));
            }
        }

        [Fact]
        public void AHookTextModePickedFromItsListWritesTheNoteOnAPickedBarEndAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                var shapes = (ToolStripDropDownItem)typeof(GarvoriaFrom).GetField("shapeDropDown", Any).GetValue(editor);
                var notes = new List<string>();
                foreach (int mode in new[] { 2, 11 })                           // a computed note, a fixed one
                {
                    typeof(GarvoriaFrom).GetMethod("HandleShapeItemClicked", Any).Invoke(editor, new object[] { null, new ToolStripItemClickedEventArgs(shapes.DropDownItems[mode]) });
                    Click(On(Top(), 0.01)).Done();
                    notes.Add(Top().StartHook);
                }
                // With 无 added, three distinct values mean that each mode wrote a note and that
                // the two notes differ.
                Assert.Equal(3, notes.Prepend("无").Distinct().Count());
                // Undo steps back one note at a time until the hook reads 无 again.
                canvas.PushRecord();
                Assert.Equal(notes[0], Top().StartHook);
                canvas.PushRecord();
                Assert.Equal("无", Top().StartHook);
            }
        }

        [Fact]
        public void ARowPickedInABarEndsHookPanelChangesItsHookAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                ChangGangJinView top = Top();
                canvas.AddSelection(new List<Entity> { top }, false);          // its grip panels show
                Point at = canvas.FormPoint(new Point3d(top.StartPoint.X, top.StartPoint.Y + 200, 0));
                Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y - 3, 0));        // over the closed grip: it opens
                Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y - 400 + 37, 0)); // over its second row
                Send("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y - 400 + 37, 0));
                Assert.NotEqual("无", top.StartHook);                          // the rows' texts are hidden: which hook is not checked
                canvas.PushRecord();
                Assert.Equal("无", top.StartHook);
            }
        }

        /// <summary>Over e's first grip panel of type T: it opens (or a click opens it); then its row (rows h pixels high, from the top) is clicked.</summary>
        void PanelRow<T>(Entity e, int row, int h) where T : GripPanel
        {
            // Selecting e is what brings up its grip panels.
            canvas.AddSelection(new List<Entity> { e }, false);
            T panel = ((List<GripPanel>)typeof(SnowDraw).GetField("panels", Any).GetValue(canvas)).OfType<T>().First();
            Func<Point> corner = () => (Point)typeof(SnowDraw).GetMethod("PanelCorner", Any).Invoke(canvas, new object[] { panel });
            Point c = corner();
            // The width before hovering tells whether the hover alone opened the panel.
            int closed = panel.Width;
            Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, c.X + 1, c.Y + 1, 0));
            if (panel.Width == closed) Send("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, c.X + 1, c.Y + 1, 0)); // opens on a click
            c = corner();                                                       // opened: its corner moved
            // Clicks 5 pixels in, at the middle of the row. For example, with h = 30, row 2 is 30
            // x 2 + 15 = 75 pixels below the corner.
            var at = new MouseEventArgs(MouseButtons.Left, 1, c.X + 5, c.Y + h * row + h / 2, 0);
            Send("OnMouseMove", at);
            Send("OnMouseDown", at);
        }

        [Fact]
        public void AJointTypePickedInItsConnectorPanelAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                ChangGangJinView top = Top();
                BeamJieTouEnum was = top.joints[0].GetJointType();
                int row = was == 0 ? 2 : 1;                                     // rows 1..6: types 0..5
                PanelRow<BeamPanels.BeamConnectorPanel>(top, row, 30);
                // Row r gives joint type r - 1, so the type must now differ from was.
                Assert.Equal(row - 1, (int)top.joints[0].GetJointType());
                canvas.PushRecord();
                Assert.Equal(was, top.joints[0].GetJointType());
            }
        }

        [Fact]
        public void APillarsModePanelCapsItAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                PillarView pillar = canvas.OfType<PillarView>().First();
                // Row 1 of the pillar's mode panel sets IsFengDing.
                PanelRow<PanelControls.ModeSelectPanel>(pillar, 1, 30);
                Assert.True(pillar.PillarData.IsFengDing);
                canvas.PushRecord();
                Assert.False(pillar.PillarData.IsFengDing);
            }
        }

        [Fact]
        public void AJointAddedByAPickedModeDensifiesTheRingsWhoseRingPanelRemovesItEachOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                var modes = (ToolStripDropDownItem)typeof(GarvoriaFrom).GetField("annotateDropDownButton", Any).GetValue(editor);
                ChangGangJinView bottom = canvas.OfType<ChangGangJinView>().First(b => b.GetGangJinType() == BeamGangJinType.下部筋);
                // Item 3 of the annotate drop-down picks the mode. The click at x = 3000 on the
                // bottom bar then adds a second joint.
                typeof(GarvoriaFrom).GetMethod("HandleSymbolItemClicked", Any).Invoke(editor, new object[] { null, new ToolStripItemClickedEventArgs(modes.DropDownItems[3]) });
                Click(new Point3d(3000, On(bottom).Y, 0)).Done();
                Assert.Equal(2, bottom.JointCount);
                Assert.Contains(BeamJieTouEnum.套筒, Enumerable.Range(0, 2).Select(j => bottom.joints[j].GetJointType()));   // mode 3: type 2, a sleeve
                // Some ring now has joints, because the new joint densified it.
                RingJinView ring = canvas.OfType<RingJinView>().First(r => r.RingData.Joints?.Count > 0);
                int dense = ring.RingData.Joints.Count;
                // Row 0 of the ring's remove panel, whose rows are 10 high.
                PanelRow<Widgets.RingRemovePanel>(ring, 0, 10);
                Assert.Equal(dense - 1, ring.RingData.Joints.Count);
                canvas.PushRecord();
                Assert.Equal(dense, ring.RingData.Joints.Count);
                // The second undo removes the bar joint, and the ring's joints go with it.
                canvas.PushRecord();
                Assert.Equal(1, bottom.JointCount);
                Assert.Empty(ring.RingData.Joints ?? new RingJinDaJieArray());
            }
        }

        [Fact]
        public void HalfABarsRowsCopiedToANewPositionAndMergedBackEachOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                ChangGangJinView bottom = canvas.OfType<ChangGangJinView>().First(b => b.GetGangJinType() == BeamGangJinType.下部筋);
                Press(editor, "OnDrawTool5Click");
                // The bar is picked, then placed 500 lower. The command ends by itself, hence
                // Done(false).
                Click(On(bottom)).Click(On(bottom) + new Vector3d(0, -500, 0)).Done(false);
                var halves = canvas.OfType<ChangGangJinView>().Where(b => b.GetGangJinType() == BeamGangJinType.下部筋).ToList();
                Assert.Equal(new[] { 2, 2 }, halves.Select(b => b.SL));
                Press(editor, "OnDrawTool14Click");                             // merged back: picks, then a right click
                // The second pick shares the first one's prompt (again), and the right click ends
                // picking.
                Click(On(halves[1])).Click(On(halves[0]), again: true).Click(On(halves[0]), MouseButtons.Right, true).Done(false);
                Assert.Equal(4, canvas.OfType<ChangGangJinView>().Single(b => b.GetGangJinType() == BeamGangJinType.下部筋).SL);
                canvas.PushRecord();
                // halves still refers to the two bars, so the first undo shows each back at SL 2.
                Assert.Equal(new[] { 2, 2 }, halves.Select(b => b.SL));
                canvas.PushRecord();
                // The second undo brings back the original bar instance.
                Assert.Same(bottom, canvas.OfType<ChangGangJinView>().Single(b => b.GetGangJinType() == BeamGangJinType.下部筋));
                Assert.Equal(4, bottom.SL);
            }
        }

        [Fact]
        public void TheFoldedAndRoofEditorsPanelsPickAJointTypeAsOneUndoStep()
        {
            // ZheEditor sets canvas through its out argument, so every helper acts on the folded
            // editor's canvas.
            using (GarvoriaZheForm editor = ZheEditor(out canvas))
            {
                PingGangJinView bar = Bar(canvas);
                // Item 3 of dropDownSide, chosen through its ItemClicked handler, then a pick at
                // At(bar, 0) before connections[0] is read.
                Pick(editor, "dropDownSide", "SideDropDown_ItemClicked", 3);
                Click(At(bar, 0)).Done();
                BeamJieTouEnum was = bar.connections[0].GetJointType();
                PanelRow<BeamGripPanels.SymbolPickerPanel>(bar, was == 0 ? 2 : 1, 30);    // rows 1..6: types 0..5
                Assert.Equal(was == 0 ? 1 : 0, (int)bar.connections[0].GetJointType());
                canvas.PushRecord();
                Assert.Equal(was, bar.connections[0].GetJointType());
            }
            // answered is cleared before the second canvas, as Editor does.
            answered = null;
            using (GarvoriaRooForm window = RooEditor(out canvas))
            {
                RooGangJinGroupView group = canvas.OfType<RooGangJinGroupView>().First();
                // The roof window goes the same way, through but_jyfs and then the group's
                // TypeSelectorPanel.
                Pick(window, "but_jyfs", "but_jyfs_Item_Clicked", 3);
                Click(On(canvas, group)).Done();
                BeamJieTouEnum was = group.connPoints[0].GetJointType();
                PanelRow<BeamGripPanels.TypeSelectorPanel>(group, was == 0 ? 2 : 1, 30);
                Assert.Equal(was == 0 ? 1 : 0, (int)group.connPoints[0].GetJointType());
                canvas.PushRecord();
                Assert.Equal(was, group.connPoints[0].GetJointType());
            }
        }

        [Fact]
        public void RingsDensifiedAtABarsLapAndAHangerAddedOnASpanEachOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                ChangGangJinView top = Top();
                Rules(57046, "40*jbzj");                                        // a lap's length, under the getter's key (its default is hidden)
                PanelRow<BeamPanels.BeamConnectorPanel>(top, 1, 30);            // the sleeve made a lap, which densifies
                // Any selection left by PanelRow is cleared, so it is not in place when the next
                // command starts.
                canvas.ClearSeleEntityS();
                // The lap's position: the bar's start X plus the first joint's Span.
                int lap = top.StartPoint.X + (int)top.joints[0].Span;
                // The single ring whose extent, from its base offset to its total length, contains
                // the lap.
                RingJinView ring = canvas.OfType<RingJinView>().Single(r => r.RingData.GetBaseOffset() < lap && r.RingData.TotalLength > lap);
                RidgeView span = canvas.OfType<RidgeView>().First();
                Press(editor, "OnDrawTool10Click");
                // The first pick, at the lap on the top bar, densifies the ring there. The second,
                // on the span at (3000, 0), adds the hanger.
                Click(new Point3d(lap, On(top).Y, 0)).Click(new Point3d(3000, 0, 0)).Done();
                Assert.Single(ring.RingData.Joints);
                Assert.Single(span.GarvoriaKou);
                // Undo removes the hanger first, then the ring joint.
                canvas.PushRecord();
                Assert.Empty(span.GarvoriaKou ?? new BeamKouList());
                canvas.PushRecord();
                Assert.Empty(ring.RingData.Joints ?? new RingJinDaJieArray());
            }
        }

        [Fact]
        public void ARingZoneSplitAtAPickAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                RingJinView ring = canvas.OfType<RingJinView>().First(r => r.RingData.GetBaseOffset() < 3000 && r.RingData.TotalLength > 3000);
                int zones = ring.RingData.Count;
                Press(editor, "OnDrawTool11Click");
                // A pick at x = 3000, inside the ring's extent, adds one zone.
                Click(new Point3d(3000, On(ring).Y, 0)).Done();
                Assert.Equal(zones + 1, ring.RingData.Count);
                canvas.PushRecord();
                Assert.Equal(zones, ring.RingData.Count);
            }
        }

        [Fact]
        public void ABarDrawnThroughPicksAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                int bars = canvas.OfType<ChangGangJinView>().Count();
                Press(editor, "OnDrawTool13Click");                             // two points, then Enter keeps the bar
                // Typed("") sends only the carriage return, which keeps the bar.
                Click(new Point3d(1000, 3000, 0)).Click(new Point3d(5000, 3000, 0)).Typed("").Done(false);
                Assert.Equal(bars + 1, canvas.OfType<ChangGangJinView>().Count());
                canvas.PushRecord();
                Assert.Equal(bars, canvas.OfType<ChangGangJinView>().Count());
            }
        }

        [Fact]
        public void ANoteIsPlacedAtAPickAsOneUndoStep()
        {
            using (GarvoriaFrom editor = Editor())
            {
                Press(editor, "OnSnowCommandClicked");
                Click(new Point3d(3000, 3000, 0)).Done(false);
                // The placed note goes on layer CJZJJ.
                Assert.Equal("CJZJJ", canvas.OfType<DbMText>().Single().Layer);
                canvas.PushRecord();
                Assert.Empty(canvas.OfType<DbMText>());
            }
        }
    }
}
