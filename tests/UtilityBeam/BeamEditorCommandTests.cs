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
        object answered;

        /// <summary>The two-span beam calculated on a plan, open in the editor; its canvas in canvas.</summary>
        GarvoriaFrom Editor(params Point2d[] pts)
        {
            Rules();
            var beam = Beam(Mark, pts);
            RunOnPlan(BeamCommands.CreateBeams, beam);
            GarvoriaFrom editor = OpenEditor(beam);
            canvas = (SnowDraw)typeof(GarvoriaFrom).GetField("drawCanvas", Any).GetValue(editor);
            answered = null;
            return editor;
        }

        void Press(GarvoriaFrom editor, string handler) =>
            typeof(GarvoriaFrom).GetMethod(handler, Any).Invoke(editor, new object[] { null, EventArgs.Empty });

        object Tool => typeof(SnowDraw).GetField("tool", Any).GetValue(canvas);

        void Prompt()
        {
            for (int i = 0; i < 500 && (Tool.GetType().Name == "IdleTool" || Tool == answered); i++) Pump();
            Assert.NotEqual("IdleTool", Tool.GetType().Name);
            answered = Tool;
        }

        /// <summary>The canvas has a window: the command thread's edits wait for this thread's messages.</summary>
        static void Pump()
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }

        void Send(string on, EventArgs e) => typeof(Control).GetMethod(on, Any).Invoke(canvas, new object[] { e });

        BeamCalcTests Click(Point3d at, MouseButtons b = MouseButtons.Left)
        {
            Prompt();
            Point p = canvas.FormPoint(at);
            Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Send("OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
            return this;
        }

        /// <summary>A point on the entity as drawn: the middle of its box, or along its box at fraction f.</summary>
        static Point3d On(Entity e, double f = 0.5)
        {
            Bound3d b = e.BoundingBox();
            return new Point3d(b.X1 + (b.X2 - b.X1) * f, (b.Y1 + b.Y2) / 2, 0);
        }

        BeamCalcTests Typed(string text)
        {
            Prompt();
            foreach (char c in text + "\r") Send("OnKeyPress", new KeyPressEventArgs(c));
            return this;
        }

        /// <summary>Ends the command with Esc and waits for it; a message box it shows fails the test.</summary>
        void Done()
        {
            Prompt();
            Send("OnKeyDown", new KeyEventArgs(Keys.Escape));
            var t = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(canvas);
            var boxes = new List<string>();
            for (int i = 0; i < 500 && !t.Join(1); i++, Pump())
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    boxes.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                    box.BeginInvoke(new Action(box.Close));
                }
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
                var top = canvas.OfType<ChangGangJinView>().Single(b => b.GetGangJinType() == BeamGangJinType.上部筋);
                Press(editor, "OnDrawTool1Click");
                Click(On(top)).Done();
                Assert.Equal(new[] { "0-6000", "6400-12400" }, Tops());
                Assert.DoesNotContain(top, canvas);
                Press(editor, "OnDrawTool4Click");
                var pieces = canvas.OfType<ChangGangJinView>().Where(b => b.GetGangJinType() == BeamGangJinType.上部筋).ToList();
                Click(On(pieces[0])).Click(On(pieces[1])).Done();
                Assert.Equal(new[] { "0-12400" }, Tops());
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
                Press(editor, "OnRebarSizeClicked");
                var sizes = (Form)typeof(GarvoriaFrom).GetField("rebarSizeForm", Any).GetValue(editor);
                var grid = (DataGridView)sizes.GetType().GetField("dgvRebars", Any).GetValue(sizes);
                Assert.Equal(new[] { "C12" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value?.ToString()).Distinct());
                Press(editor, "OnLockClicked");
                Assert.True(sizes.IsDisposed);
                Assert.True(GarvoriaFrom.CurrentView.IsLocked());
            }
        }
    }
}
