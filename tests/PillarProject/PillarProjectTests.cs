/*
 * Checks small standalone pieces of the program: starting its entry point with a file argument,
 * the registered window-message id, how the property window opens and follows a selection, roof
 * height lookup and elevation arithmetic. Each test builds its own objects; only the start test
 * depends on shared state, the count of open forms.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grand;
using PillarProject;
using Xunit;

namespace PillarProjectTests
{
    public class PillarProjectTests
    {
        [Fact]
        public void StartWithAnArgumentStopsAtTheLicenceCheck()
        {
            int open = Application.OpenForms.Count;
            typeof(PillarForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "a.zz" } });
            // Passing an argument must leave no new form open once the entry point returns.
            Assert.Equal(open, Application.OpenForms.Count);
        }

        [Fact]
        public void WindowMessageIdIsOnePerString()
        {
            // The message id is registered once per string, above the WM_USER messages the windows trade.
            Assert.Equal(Helper.Show_Dialog_Message, API.RegisterWindowMessage("Show_Dialog_Message"));
            Assert.NotEqual(Helper.Show_Dialog_Message, API.RegisterWindowMessage("Other_Message"));
            Assert.InRange(Helper.Show_Dialog_Message, 0xC000, 0xFFFF);
        }

        [Fact]
        public void PropertyWindowOpensOnRequestAndThenFollowsTheSelection()
        {
            using (Form owner = new Form())
            {
                owner.Show();
                object first = new object(), second = new System.Drawing.Point(1, 2);
                // With no property window yet, a plain selection change opens nothing.
                PropertyForm.ShowForm(owner, first, false);
                Assert.Empty(owner.OwnedForms);
                // A request (true) opens the owned window, and a null object leaves the grid
                // empty.
                PropertyForm.ShowForm(owner, null, true);
                PropertyGrid grid = owner.OwnedForms.Single().Controls.OfType<PropertyGrid>().Single();
                Assert.Null(grid.SelectedObject);
                PropertyForm.ShowForm(owner, second, false);
                Assert.Same(second, grid.SelectedObject);
                // A null request on the open window keeps the last selection.
                PropertyForm.ShowForm(owner, null, true);
                Assert.Same(second, grid.SelectedObject);
                owner.OwnedForms.Single().Close();
            }
        }

        [Fact]
        public void RoofHeightFollowsThePlaneOfItsFirstCornersInsideTheOutlineOnly()
        {
            // A triangle rising 0.5 per unit of Y: its bound holds (800, 800), the outline does not.
            StickRoof roof = new StickRoof(new List<Point3d>
            {
                new Point3d(0, 0, 3000), new Point3d(1000, 0, 3000), new Point3d(0, 1000, 3500)
            });
            // The plane is z = 3000 + 0.5·y, so y = 200 gives 3100.
            Assert.Equal(3100, roof.GetPointAt(new Point2d(200, 200)).Value.Z, 6);
            // (800, 800) lies in the bounding box, but x + y = 1600 puts it outside the triangle.
            Assert.Null(roof.GetPointAt(new Point2d(800, 800)));
        }

        [Fact]
        public void AddingWholeMetresToAnElevationKeepsItsSignAndHundredths()
        {
            BiaoGao low = -3.25f, high = 3.25f;
            // -3.25 + 1 = -2.25, 3.25 - 5 = -1.75, 3.25 + 1 = 4.25.
            Assert.Equal(new[] { "-2.25", "-1.75", "4.25" }, new[] { (low + 1).ToString(), (high + -5).ToString(), (high + 1).ToString() });
        }
    }
}
