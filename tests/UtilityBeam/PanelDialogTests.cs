/*
 * Checks that the part dialog offers one more part than it has partition lines and returns the
 * picked one. Also checks that the pick panel's mode box decides whether picks come from AutoCAD.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class PanelDialogTests
    {
        [Fact]
        public void ThreePartitionLinesOfferFourPartsAndOkGivesThePickedPart()
        {
            using (var form = new PartForm(3))
            {
                form.Show();
                Assert.Equal(new object[] { "1", "2", "3", "4" }, form.partList.Items.Cast<object>());
                form.partList.SelectedIndex = 1;
                form.okButton.PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // Part is the zero-based index, so the item shown as "2" gives 1.
                Assert.Equal(1, form.Part);
            }
        }

        [Fact]
        public void PicksComeFromAutoCadWhileThePanelsModeBoxShowsItsFirstItem()
        {
            using (var panel = new BeamShiBieControl())
            {
                var mode = (ComboBox)typeof(BeamShiBieControl).GetField("cbo轴号显示方式", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                Assert.True(BeamShiBieControl.IsCadMode());
                mode.SelectedIndex = 1;
                // The static IsCadMode follows this panel's mode box.
                Assert.False(BeamShiBieControl.IsCadMode());
            }
        }
    }
}
