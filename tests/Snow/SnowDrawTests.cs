/*
 * Drives a SnowDraw canvas as a user would, with synthetic mouse and key events on a 200 by 100
 * subclass that maps drawing units one-to-one with Y turned up. Small entity types (Seg, Label,
 * Dot) give selection, snapping, grips, in-place text and undo something to act on. Commands
 * started with Command run apart from the test thread and block in their prompts. So the tests
 * wait for TakesInput before each simulated click, and for a ManualResetEvent before checking
 * results. As the asserts show, PushRecord undoes the last recorded step and PopRecord redoes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Grand;
using Snow;
using Xunit;

namespace Tests.Snow
{
    public class SnowDrawTests
    {
        /// <summary>A line with a grip at each end.</summary>
        public class Seg : Entity
        {
            public Point3d Start, End;
            public Seg() { }
            public Seg(double x1, double y1, double x2, double y2) { Start = new Point3d(x1, y1, 0); End = new Point3d(x2, y2, 0); }
            public override void Draw(Geometry g) { g.DrawLine(Start, End); }
            /// <summary>
            /// Each grip's Data (0 or 1) is what MoveGripPoints reads back to tell which end was
            /// dragged.
            /// </summary>
            public override void GetGripPoints(List<Grip> grips) { grips.Add(new Grip(Start, 0)); grips.Add(new Grip(End, 1)); }
            public override void MoveGripPoints(Grip g, Vector3d v) { if ((int)g.Data == 0) Start += v; else End += v; }
            /// <summary>
            /// Base state is written before the two points and read back in the same order, which
            /// keeps the SnowFile position aligned.
            /// </summary>
            public override void WriteFiele(SnowFile f) { base.WriteFiele(f); f.WritePoint3d(Start); f.WritePoint3d(End); }
            public override void ReadFiele(SnowFile f) { base.ReadFiele(f); Start = f.ReadPoint3d(); End = f.ReadPoint3d(); }
        }

        /// <summary>A canvas taking synthetic mouse and key events; pixel (x, 100 - y) shows drawing point (x, y).</summary>
        class Canvas : SnowDraw
        {
            public Canvas()
            {
                Size = new Size(200, 100);
                double z;
                // FitView fits the 200 by 100 bound exactly to the 200 by 100 control, giving the
                // one-pixel-per-unit mapping the tests' pixel coordinates rely on. The zoom it
                // returns through the out argument is not used.
                SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(0, 0), new Point2d(200, 100)), 200, 100, out z));
            }
            public void Click(int x, int y, MouseButtons b = MouseButtons.Left)
            {
                // The move comes first so the canvas's cursor position is already the click point
                // when the button goes down.
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                OnMouseDown(new MouseEventArgs(b, 1, x, y, 0));
            }
            public void Move(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0)); }
            public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
            public void Type(string s) { foreach (char c in s) OnKeyPress(new KeyPressEventArgs(c)); }
            public void DoubleClick(int x, int y) { Move(x, y); OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, x, y, 0)); }
            /// <summary>Waits until the running command's point prompt is up.</summary>
            public void WaitPrompt() { Until(() => TakesInput); }
        }

        static void Until(Func<bool> f)
        {
            // Polls every 10 ms for up to 3000 rounds (about 30 s), then asserts once more so that
            // a timeout fails the test.
            for (int i = 0; i < 3000 && !f(); i++) Thread.Sleep(10);
            Assert.True(f());
        }

        /// <summary>A text that can be edited in place.</summary>
        public class Label : Entity
        {
            public string Text = "HH";
            /// <summary>
            /// EditText("text") is called before DrawString, so the string that follows can be
            /// edited under the key "text". ReceiveInput returns true only for that key.
            /// </summary>
            public override void Draw(Geometry g) { g.EditText("text"); g.DrawString(Text, new Point3d(50, 50, 0), 20, 0, 1, 0); }
            public override bool ReceiveInput(string key, object value) { Text = (string)value; return key == "text"; }
            public override void WriteFiele(SnowFile f) { base.WriteFiele(f); f.WriteText(Text, System.Text.Encoding.UTF8); }
            public override void ReadFiele(SnowFile f) { base.ReadFiele(f); Text = f.ReadText(System.Text.Encoding.UTF8); }
        }

        [Fact]
        public void DoubleClickedTextTakesTypedValueAsOneUndoStep()
        {
            var d = new Canvas();
            var t = new Label();
            d.AddEntity(t);
            // Pixel (52, 40) is drawing point (52, 60), which lies on the 20-high text placed at
            // (50, 50).
            d.DoubleClick(52, 40);
            // The carriage return commits the typed value.
            d.Type("abc\r");
            Assert.Equal("abc", t.Text);
            // A single undo restores "HH", so the whole edit was recorded as one step.
            d.PushRecord();
            Assert.Equal("HH", t.Text);
        }

        [Fact]
        public void ShowAllFramesEntitiesAndZoomPanMovePixels()
        {
            var d = new Canvas { Size = new Size(220, 110) };
            d.AddEntity(new Seg(0, 0, 100, 50));
            d.ShowAll();
            // ShowAll fits the 100 by 50 line at 2 pixels a unit. That makes it 200 by 100 pixels
            // centred in 220 by 110, with margins of 10 and 5, so (0, 0) lands at (10, 110 - 5).
            Assert.Equal(new Point(10, 105), d.FormPoint(new Point3d(0, 0, 0)));
            d.ZoomAt(2, new Point(110, 55));
            d.Pan(10, -5);
            // Zooming by 2 about (110, 55) doubles the origin's offset (-100, 50) to (-200, 100),
            // putting it at (-90, 155). The pan then adds (10, -5). GetPoint inverts the result
            // back to (0, 0).
            Assert.Equal(new Point(-80, 150), d.FormPoint(new Point3d(0, 0, 0)));
            Assert.Equal(new Point3d(0, 0, 0), d.GetPoint(new Point(-80, 150)));
        }

        [Fact]
        public void TwoPointCommandAddsLineThatUndoRemovesAndRedoRestores()
        {
            var d = new Canvas();
            var done = new ManualResetEvent(false);
            // The body runs apart from the test thread, and each GetPoint blocks until a click
            // answers it. StartRecord and EndRecord make the added line a single undo step.
            d.Command(ed =>
            {
                PromptPointResult p1 = ed.GetPoint("first");
                PromptPointResult p2 = ed.GetPoint("second", p1.Value);
                ed.StartRecord();
                ed.AddEntity(new Seg { Start = p1.Value, End = p2.Value });
                ed.EndRecord();
                done.Set();
            }, true);
            d.WaitPrompt();
            // Pixel (10, 90) is drawing point (10, 10), and pixel (60, 90) is (60, 10).
            d.Click(10, 90);
            d.WaitPrompt();
            d.Click(60, 90);
            Assert.True(done.WaitOne(5000));
            Seg s = (Seg)d.Single();
            Assert.Equal(new Point3d(10, 10, 0), s.Start);
            Assert.Equal(new Point3d(60, 10, 0), s.End);
            d.PushRecord();
            Assert.Empty(d);
            d.PopRecord();
            // Redo brings back the same Seg instance, not a copy.
            Assert.Same(s, d.Single());
        }

        [Fact]
        public void EscapeCancelsPrompt()
        {
            var d = new Canvas();
            PromptPointResult r = null;
            var done = new ManualResetEvent(false);
            d.Command(ed => { r = ed.GetPoint("point"); done.Set(); }, true);
            d.WaitPrompt();
            d.Key(Keys.Escape);
            Assert.True(done.WaitOne(5000));
            // Escape ends the prompt with a Cancel status instead of a point.
            Assert.Equal(PromptStatus.Cancel, r.Status);
        }

        [Fact]
        public void EscapeAtBoxPickLeavesNoEntities()
        {
            var d = new Canvas();
            PromptEntitySResult r = null;
            var done = new ManualResetEvent(false);
            d.Command(ed => { r = ed.PickEntityS("box"); done.Set(); }, true);
            d.WaitPrompt();
            d.Key(Keys.Escape);
            Assert.True(done.WaitOne(5000));
            // A box pick cancelled with Escape comes back with a null Value.
            Assert.Null(r.Value);
        }

        /// <summary>A filled dot, drawn as 016's caps and 011's bars fill their circles.</summary>
        public class Dot : Entity
        {
            public override void Draw(Geometry g) { g.FillCircle(new Point3d(150, 20, 0), 5); }
        }

        [Fact]
        public void ClickFarFromFilledCircleTakesTheLineUnderIt()
        {
            var d = new Canvas();
            var s = new Seg(20, 50, 100, 50);
            d.AddEntityS(new Entity[] { s, new Dot() });
            // (60, 50) lies on the line and far from the dot at (150, 20), so only the line is
            // selected.
            d.Click(60, 50);
            Assert.Equal(new Entity[] { s }, d.SeleEntityS);
        }

        [Fact]
        public void WindowTakesOnlyEnclosedCrossingTakesTouched()
        {
            var d = new Canvas();
            var inside = new Seg(20, 20, 40, 40);
            var across = new Seg(30, 30, 150, 30);
            d.AddEntityS(new[] { inside, across });
            var box1 = new Point3d(10, 10, 0);
            var box2 = new Point3d(50, 50, 0);
            // The box (10, 10) to (50, 50) holds all of inside but only part of across. A window
            // pick (true) takes inside alone; a crossing pick (false) takes both, compared as a
            // set because their order is not fixed.
            Assert.Equal(new Entity[] { inside }, d.SeleEntity2(box1, box2, true, null));
            Assert.Equal(new HashSet<Entity> { inside, across }, new HashSet<Entity>(d.SeleEntity2(box1, box2, false, null)));
        }

        [Fact]
        public void FindPointSnapsToEndThenIntersectionThenNearest()
        {
            var d = new Canvas();
            d.AddEntityS(new[] { new Seg(20, 20, 80, 80), new Seg(20, 80, 80, 20) });
            d.Move(22, 77);
            // Pixel (22, 77) is drawing point (22, 23), closest to the end (20, 20).
            Assert.Equal(new Point3d(20, 20, 0), d.FindPoint());
            d.Move(53, 48);
            // Pixel (53, 48) is (53, 52), next to the crossing at (50, 50), which wins over the
            // nearest point on either line.
            Assert.Equal(new Point3d(50, 50, 0), d.FindPoint());
            d.Move(40, 42);
            // Pixel (40, 42) is (40, 58). Its foot on the line x + y = 100 is (41, 59).
            Assert.Equal(new Point3d(41, 59, 0), d.FindPoint());
        }

        [Fact]
        public void GripDragMovesEndAndIsOneUndoStep()
        {
            var d = new Canvas();
            var s = new Seg(20, 50, 100, 50);
            d.AddEntity(s);
            // The first click selects the line. The second lands on its End grip at (100, 50) and
            // starts the drag.
            d.Click(60, 50);
            Assert.Equal(new Entity[] { s }, d.SeleEntityS);
            d.Click(100, 50);
            d.Move(120, 20);
            d.Click(120, 20);
            // Pixel (120, 20) is drawing point (120, 80).
            Assert.Equal(new Point3d(120, 80, 0), s.End);
            d.PushRecord();
            Assert.Equal(new Point3d(100, 50, 0), s.End);
        }
    }
}
