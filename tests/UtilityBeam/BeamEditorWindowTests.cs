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
            BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape = false;
            VerClass.OpenBeamForm(beam, 0, null);
            Application.DoEvents();
            return VerClass.BeamDrawFormWindow;
        }

        static void Command(GarvoriaFrom editor, string text)
        {
            var box = (TextBox)typeof(GarvoriaFrom).GetField("commandTextBox", Any).GetValue(editor);
            box.Text = text;
            typeof(GarvoriaFrom).GetMethod("HandleCommandKeyDown", Any).Invoke(editor, new object[] { box, new KeyEventArgs(Keys.Enter) });
        }

        static int FirstSpan(UtilityViewBase beam)
        {
            RooBase node = beam.head;
            while (!(node is Ridge)) node = (RooBase)node.RightObject;
            return ((Ridge)node).ILength;
        }

        [Fact]
        public void TheEditorOpensACalculatedBeamAndItsCommandBoxTurnsItAround()
        {
            Rules();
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
                Assert.Equal(6000, FirstSpan(beam));
            }
        }
    }
}
