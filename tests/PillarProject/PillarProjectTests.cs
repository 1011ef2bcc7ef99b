using System.Linq;
using System.Windows.Forms;
using PillarProject;
using Xunit;

namespace PillarProjectTests
{
    public class PillarProjectTests
    {
        [Fact]
        public void PropertyWindowOpensOnRequestAndThenFollowsTheSelection()
        {
            using (Form owner = new Form())
            {
                owner.Show();
                object first = new object(), second = new System.Drawing.Point(1, 2);
                PropertyForm.ShowForm(owner, first, false);
                Assert.Empty(owner.OwnedForms);
                PropertyForm.ShowForm(owner, null, true);
                PropertyGrid grid = owner.OwnedForms.Single().Controls.OfType<PropertyGrid>().Single();
                Assert.Null(grid.SelectedObject);
                PropertyForm.ShowForm(owner, second, false);
                Assert.Same(second, grid.SelectedObject);
                PropertyForm.ShowForm(owner, null, true);
                Assert.Same(second, grid.SelectedObject);
                owner.OwnedForms.Single().Close();
            }
        }
    }
}
