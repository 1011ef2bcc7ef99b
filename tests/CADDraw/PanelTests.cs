/*
 * Checks that Tools.StartTool and Palettes.Show share one palette set: the first start shows it at
 * EMenu's size with a panel named DwgTool, and after it is hidden a second start shows the same
 * instance again without adding panels, so the set is hidden at the end.
 */
using System.Linq;
using System.Windows.Forms;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using CADDraw.Attributes;
using CADDraw.Control;
using CADDraw.Forms;
using CADDraw.Tool;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace CADDrawTests
{
    /// <summary>The palette set that shows 005's panels, and the geometry the tool centre's bar commands use.</summary>
    [Collection("AutoCAD stand-in")]
    public class PanelTests
    {
        [Fact]
        public void StartToolShowsOnePaletteSetWithThePanelsAgainAfterItWasHidden()
        {
            Tools.StartTool();
            var set = Palettes.Show();
            Assert.True(set.Visible);
            Assert.Equal(EMenu.Current.PaletteSet_Size, set.Size);
            Assert.Contains("DwgTool", Enumerable.Range(0, set.Count).Select(i => set[i].Name));
            // The count proves the second start adds no duplicate panels.
            int count = set.Count;
            set.Visible = false;
            Tools.StartTool();
            Assert.Same(set, Palettes.Show());
            Assert.True(set.Visible);
            Assert.Equal(count, set.Count);
            set.Visible = false;
        }

    }
}
