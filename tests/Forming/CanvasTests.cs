/*
 * Drives a Forming canvas inside a shown Form with synthetic mouse and key events. It checks point
 * input, grip dragging, typed grip lengths and keys reaching a held grip. It also checks the
 * bounds and text widths measured by MonitorBound. Open fixes the view so that world (x, y) sits
 * at pixel (10 + 2x, 290 − 2y), and the pixels below are chosen by that rule. Pump runs the
 * message loop where a result arrives through it, and ToolName reads the private mTool field to
 * tell which operation is active.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Forming;
using Forming.SHX;
using Grand;
using Xunit;

namespace Suite.Tests.Forming
{
    public class CanvasTests
    {
        /// <summary>A canvas that takes synthetic mouse events.</summary>
        class Canvas : global::Forming.Forming
        {
            /// <summary>
            /// The protected handlers are called directly, so no real input or focus is needed.
            /// </summary>
            public void Press(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            public void Hover(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0)); }
            public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
            /// <summary>
            /// The type name of the active tool; a null mTool would throw here.
            /// </summary>
            public string ToolName { get { return typeof(global::Forming.Forming).GetField("mTool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this).GetType().Name; } }
        }

        /// <summary>Pumps the message loop until done() or ms have passed.</summary>
        static void Pump(Func<bool> done, int ms = 5000)
        {
            Stopwatch w = Stopwatch.StartNew();
            // On timeout it returns silently, and the caller's asserts then fail on the missing
            // result.
            while (!done() && w.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(10); }
        }

        /// <summary>A shown 400 × 300 canvas, 2 pixels a unit, world (0,0) at pixel (10,290).</summary>
        static Canvas Open(Form f)
        {
            Canvas c = new Canvas { Dock = DockStyle.Fill };
            f.ClientSize = new Size(400, 300);
            f.Controls.Add(c);
            f.Show();
            c.Entitys = new FigureSet();
            // Scale is applied before translation: (50, 100) → (100, −200) → (110, 90).
            c.SetMatrix(MatrixF.Scale(2, -2) * MatrixF.Translation(10, 290));
            return c;
        }

        [Fact]
        public void GetPoint_AnsweredByAClick_ReturnsTheWorldPoint()
        {
            using (Form f = new Form())
            {
                Canvas c = Open(f);
                PointResult r = null;
                // The press is only sent once Pump sees the GetPoint operation active; pressed
                // earlier, no prompt would be waiting for it.
                c.Command(ed => r = ed.GetPoint("pick"));
                Pump(() => c.ToolName == "OperationGetPoint");
                c.Press(110, 90);
                Pump(() => r != null);
                Assert.Equal(ResultStatus.OK, r.Status);
                // (110, 90) maps back to ((110 − 10)/2, (290 − 90)/2) = (50, 100).
                Assert.Equal(new Pointf(50, 100), r.Value);
            }
        }

        [Fact]
        public void GripDrag_MovesThePolylineVertex()
        {
            using (Form f = new Form())
            {
                Canvas c = Open(f);
                fPolyline pl = new fPolyline(new[] { new VertexF(0, 0), new VertexF(100, 0), new VertexF(100, 100) });
                c.Entitys.Add(pl);
                c.Press(60, 290);            // on the first edge: selects, grips show
                c.Press(210, 290);           // on the grip of (100,0): takes it
                Assert.Equal("OperationMoveGrip", c.ToolName);
                c.Hover(250, 250);           // preview only (the snap search answers through the loop)
                Pump(() => false, 300);
                // Hovering has not moved the vertex itself.
                Assert.Equal(new Pointf(100, 0), pl.GetPoint(1));
                c.Press(250, 250);           // drops it at (120,20)
                Assert.Equal(new Pointf(120, 20), pl.GetPoint(1));
                // After the drop, the canvas returns to its Operate tool.
                Assert.Equal("Operate", c.ToolName);
            }
        }

        [Fact]
        public void TypedLength_OnALineEndGrip_IsTheLineLengthTowardsTheCursor()
        {
            using (Form f = new Form())
            {
                Canvas c = Open(f);
                fLine l = new fLine(new Pointf(0, 0), new Pointf(100, 0));
                c.Entitys.Add(l);
                c.Press(60, 290);            // selects the line
                c.Press(210, 290);           // takes the grip of its end (100,0)
                // The held grip is read from the private SeleGrip field, and its private
                // typed-input method is invoked with the text and a cursor point.
                object grip = typeof(global::Forming.Forming).GetField("SeleGrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
                MethodInfo input = typeof(Grip).GetMethod("I_InPutString", BindingFlags.NonPublic | BindingFlags.Instance);
                // The start stays, and length 50 is laid toward (300, 400), whose direction is
                // (0.6, 0.8), giving the end (30, 40).
                Assert.True((bool)input.Invoke(grip, new object[] { "50", new Pointf(300, 400) }));
                Assert.Equal(new Pointf(0, 0), l.Start);
                Assert.Equal(30f, l.End.X, 3);
                Assert.Equal(40f, l.End.Y, 3);
            }
        }

        /// <summary>A dot whose grip keeps the last key's Shift state; MoveGrip notes IsEnd (the preview moves a clone).</summary>
        class Dot : Figure
        {
            /// <summary>
            /// Static and shared by every Dot; the test below reads both after the drop.
            /// </summary>
            public static readonly System.Collections.Generic.List<bool> Ends = new System.Collections.Generic.List<bool>();
            public static bool Shift;
            class KeyGrip : Grip
            {
                public KeyGrip(Pointf p) : base(p, null) { }
                /// <summary>
                /// Keeps the Shift state of the last key the held grip received.
                /// </summary>
                protected override void KeyDown(KeyEventArgs e) { Shift = e.Shift; }
            }
            Pointf P = new Pointf(50, 50);
            protected override void Draw(global::Forming.Monitor g) { g.FillCircle(P, 5); }
            protected override void GetGrips(System.Collections.Generic.List<Grip> gs) { gs.Add(new KeyGrip(P)); }
            /// <summary>
            /// Notes IsEnd for each call, then moves the point by v.
            /// </summary>
            protected override void MoveGrip(Grip gp, Vectorf v) { Ends.Add(gp.IsEnd); P = P + v; }
        }

        [Fact]
        public void HeldGrip_TakesKeys_AndIsEndOnlyForTheDrop()
        {
            using (Form f = new Form())
            {
                Canvas c = Open(f);
                c.Entitys.Add(new Dot());
                // (110, 190) is world (50, 50), the dot's centre.
                c.Press(110, 190);           // selects the dot at (50,50)
                c.Press(110, 190);           // takes its grip
                c.Hover(150, 150);           // preview
                // ShiftKey is combined with the Shift modifier, so e.Shift is true when the key
                // reaches the grip.
                c.Key(Keys.ShiftKey | Keys.Shift);
                c.Press(150, 150);           // drop
                Assert.True(Dot.Shift);
                // Two MoveGrip calls are made: the preview's with IsEnd false, then the drop's
                // with true.
                Assert.Equal(new[] { false, true }, Dot.Ends);
            }
        }

        [Fact]
        public void MonitorBound_LeavesOutIdentityPV()
        {
            MonitorBound mb = new MonitorBound();
            mb.SetMode(SceneMode.IdentityPV);
            mb.DrawLine(new Pointf(-5000, 0), new Pointf(5000, 0));
            mb.SetMode(SceneMode.IdentityPV);
            mb.DrawLine(new Pointf(0, 0), new Pointf(10, 20));
            // Box ends as the bound of the second line alone, so the ±5000 line drawn after the
            // first SetMode is left out.
            Assert.Equal(new Boundf(new Pointf(0, 0), new Pointf(10, 20)), mb.Box);
        }

        [Fact]
        public void TextWidth_FollowsTheShxCells()
        {
            // A TextType is installed only when none is set, before any text is measured.
            if (TextType.InsideTextType == null) TextType.InsideTextType = new TextType();
            MonitorBound mb = new MonitorBound();
            // Narrow characters take 2/3 of the height, wide ones a full cell; the widest row counts.
            mb.DrawText("AB中", new Pointf(0, 0), 30);
            // At height 30, A and B take 20 each and 中 takes 30, giving 70.
            Assert.Equal(70f, global::Forming.Monitor.TextWidth, 3);
            mb.DrawText("AB\n中文字", new Pointf(0, 0), 30, 0, 0, 0.5f);
            // The rows measure 40 and 90; 45 is the widest row, 90, times the 0.5 passed last.
            Assert.Equal(45f, global::Forming.Monitor.TextWidth, 3);
        }
    }
}
