/*
 * Drives SetupForm and SetupTextBox through their controls. Raise calls the protected Control
 * methods OnEnter, OnValidating and OnLeave by reflection, in place of focus changes. StoreFile
 * reads RooFingSetup's private static path fields so tests can check and remove the files a save
 * writes. Dispose deletes those files after each test, and a test that changes ShowSet or saves
 * zeros restores the setting or resets the cached setup.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class SetupFormTests : IDisposable
    {
        static string StoreFile(string field)
        {
            // The field holds a file path; a null value means no path is set.
            return (string)typeof(RooFingSetup).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        static void Raise(Control c, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>
        /// Skips a null path and a missing file, so it can run both before and after a save.
        /// </summary>
        static void DeleteStore()
        {
            foreach (string field in new[] { "ScratchTextTwo", "ScratchTextThree" })
                if (StoreFile(field) != null && File.Exists(StoreFile(field))) File.Delete(StoreFile(field));
        }

        public void Dispose()
        {
            DeleteStore();
        }

        [Fact]
        public void DialogShowsDefaultsAndSaveWritesStoreAndLogChoice()
        {
            // Kept so finally can restore it, since the test saves the opposite value.
            bool show = UtilityBeam.Properties.Settings.Default.ShowSet;
            try
            {
                using (var form = new SetupForm())
                {
                    form.Show();
                    Assert.Equal("300", form.textBox_zhujin_zhizuo.Text);
                    // The files are deleted just before OK, so finding one afterwards shows the
                    // save wrote it.
                    DeleteStore();
                    form.ShowSetting.Checked = !show;
                    form.button_ok.PerformClick();
                    Assert.True(File.Exists(StoreFile("ScratchTextTwo")));
                }
                using (var again = new SetupForm())
                {
                    again.Show();
                    // A new form shows the flipped box, read back from the save.
                    Assert.Equal(!show, again.ShowSetting.Checked);
                }
            }
            finally
            {
                UtilityBeam.Properties.Settings.Default.ShowSet = show;
            }
        }

        [Fact]
        public void SaveWithEmptyNumberBoxesStillWritesTheStore()
        {
            using (var form = new SetupForm())
            {
                form.Show();
                form.textBox_zhujin_zhizuo.Text = "";
                foreach (string box in new[] { "MjHeightBottomBox", "MjSuoJinBox", "GuJinDingCengLlJjBox", "QtFuShiFangDaBox" })
                    ((Control)typeof(SetupForm).GetField(box, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = "";
                DeleteStore();
                form.button_ok.PerformClick();
                Assert.True(File.Exists(StoreFile("ScratchTextTwo")));
            }
            DeleteStore();
            RooFingSetup.ResetCachedSetup(); // the zeros saved reach no other test
        }

        [Fact]
        public void BoxesPutBackTextTheirValidatorRefuses()
        {
            using (var form = new SetupForm())
            {
                form.Show();
                var digits = form.textBox_zhujin_zhizuo;
                // Entering first lets the box keep 300 as the text to restore when 12a is refused.
                Raise(digits, "OnEnter", EventArgs.Empty);
                digits.Text = "12a";
                Raise(digits, "OnValidating", new CancelEventArgs());
                Assert.Equal("300", digits.Text);

                var range = form.MergeWidthBox;
                range.Text = "AB12C";
                Raise(range, "OnEnter", EventArgs.Empty);
                range.Text = "AB12C+DE34A";
                Raise(range, "OnValidating", new CancelEventArgs());
                // A valid range such as AB12C+DE34A is kept.
                Assert.Equal("AB12C+DE34A", range.Text);
                range.Text = "AB12";
                Raise(range, "OnValidating", new CancelEventArgs());
                // AB12 is refused and the box goes back to AB12C, the text it held on entry, not
                // the last accepted text.
                Assert.Equal("AB12C", range.Text);
            }
        }

        [Fact]
        public void AJointKindPickedFromTheGridMenuFillsTheSelectedGradeCell()
        {
            const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;
            using (var form = new SetupForm())
            {
                form.Show();
                var grid = (DataGridView)typeof(SetupForm).GetField("ResultGrid", Any).GetValue(form);
                grid.Rows.Clear();
                grid.Rows.Add("8,32", "9000", "搭接", "搭接", "搭接", "222");
                grid.ClearSelection();
                // Only this cell is selected, so the handler has one target.
                grid.Rows[0].Cells[2].Selected = true; // under 级别
                // The private counter is cleared before the menu handler runs.
                typeof(SetupForm).GetField("pendingCount", Any).SetValue(form, 0);
                typeof(SetupForm).GetMethod("ColumnMenu_ItemClicked", Any).Invoke(form, new object[] { form, new ToolStripItemClickedEventArgs(new ToolStripMenuItem("套筒")) });
                Assert.Equal("套筒", grid.Rows[0].Cells[2].Value);
            }
        }

        [Fact]
        public void ANumberBoxLeftEmptyOrWithLettersGetsItsTextBack()
        {
            using (var box = new SetupTextBox { Text = "300" })
            {
                // Entering at 300 sets the text to be put back.
                Raise(box, "OnEnter", EventArgs.Empty);
                foreach (string typed in new[] { "", "abc" })
                {
                    box.Text = typed;
                    Raise(box, "OnLeave", EventArgs.Empty);
                    // Each refused text is checked after the previous restore, so both empty and
                    // letter input go back to 300.
                    Assert.Equal("300", box.Text);
                }
            }
        }
    }
}
