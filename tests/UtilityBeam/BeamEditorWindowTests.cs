/*
 * Drives the regular and folded beam editor windows as a user would. A beam is built and
 * calculated on the plan, then the editor is opened in portrait layout. Its private command box,
 * canvas and menu handler are reached through reflection. The static editor window and current
 * view are inspected before and after a command. Each test disposes its editor when done, because
 * later tests read the same static windows and views.
 */
using System.Linq;
using System.Windows.Forms;
using BeamTools;
using Grand;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    /// <summary>The regular-beam editor, floating, on a beam calculated as the plan command does it.</summary>
    public partial class BeamCalcTests
    {
        static GarvoriaFrom OpenEditor(RooGarvoria beam)
        {
            // Portrait layout is forced before the editor opens.
            BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape = false;
            VerClass.OpenBeamForm(beam, 0, null);
            // Lets the newly shown form handle its pending window messages before the test
            // inspects it.
            Application.DoEvents();
            return VerClass.BeamDrawFormWindow;
        }

        static void Command(GarvoriaFrom editor, string text)
        {
            var box = (TextBox)typeof(GarvoriaFrom).GetField("commandTextBox", Any).GetValue(editor);
            box.Text = text;
            // Pressing Enter in the command box is how the editor runs the typed text, so the key
            // handler is invoked directly with an Enter key event.
            typeof(GarvoriaFrom).GetMethod("HandleCommandKeyDown", Any).Invoke(editor, new object[] { box, new KeyEventArgs(Keys.Enter) });
        }

        static int FirstSpan(UtilityViewBase beam)
        {
            // Walks right from the head past supports to the first span and returns its length.
            // For the beam below this skips the pillar from 0 to 400 and stops at the span from
            // 400 to 6400, giving 6000.
            RooBase node = beam.head;
            while (!(node is Ridge)) node = (RooBase)node.RightObject;
            return ((Ridge)node).ILength;
        }

        [Fact]
        public void TheEditorOpensACalculatedBeamAndItsCommandBoxTurnsItAround()
        {
            Rules();
            // Supports 400 wide at 0, 6400 and 10800 leave spans of 6000 and 4000.
            var beam = Beam(Mark, new[] { 0, 400, 6400, 6800, 10800, 11200 }.Select(x => new Point2d(x, 0)).ToArray());
            RunOnPlan(BeamCommands.CreateBeams, beam);
            using (GarvoriaFrom editor = OpenEditor(beam))
            {
                var canvas = (Snow.SnowDraw)typeof(GarvoriaFrom).GetField("drawCanvas", Any).GetValue(editor);
                Assert.True(editor.Visible);
                Assert.Same(beam, GarvoriaFrom.CurrentView);
                Assert.Contains(Bars(beam, BeamGangJinType.上部筋).Single(), canvas);
                Assert.Equal(6000, FirstSpan(beam));
                Command(editor, "ky");                                          // turned around: the 4000 span first
                Assert.Equal(4000, FirstSpan(GarvoriaFrom.CurrentView));
                // The turned beam is a new current view, and the original beam keeps its order.
                Assert.Equal(6000, FirstSpan(beam));
            }
        }
    
        [Fact]
        public void TheFoldedBeamEditorOpensAFoldedBeamAndItsCalculateItemLaysItsBars()
        {
            Rules();
            // The last two points leave the X axis, so the second span runs at a slope and the
            // beam is folded.
            var beam = Beam("KL2(2) 300x600 C8@100/200(2) 2C25;4C22", new Point2d(0, 0), new Point2d(400, 0), new Point2d(6400, 0),
                new Point2d(6800, 0), new Point2d(12709, 1042), new Point2d(13103, 1111));
            BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape = false;
            // The editor is then shown on a model made by CreateGarvoria for this beam.
            VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            beam.ShowEditForm(beam.CreateGarvoria(null), 0, false);
            using (GarvoriaZheForm editor = VerClass.FoldedBeamFormWindow)
            {
                var canvas = (Snow.SnowDraw)typeof(GarvoriaZheForm).GetField("snowDraw1", Any).GetValue(editor);
                Assert.True(editor.Visible);
                Assert.Same(beam, GarvoriaZheForm.CurrentView);
                // Showing the editor lays no bars; only the calculate menu handler, invoked
                // directly below, does.
                Assert.Empty(canvas.OfType<PingGangJinView>());
                typeof(GarvoriaZheForm).GetMethod("计算ToolStripMenuItem_Click", Any).Invoke(editor, new object[] { null, System.EventArgs.Empty });
                Assert.NotEmpty(canvas.OfType<PingGangJinView>());
            }
        }
    }
}
