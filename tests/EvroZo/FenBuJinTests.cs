/*
 * Tests for the 分布筋 distribution bars: a ribbon field that sets a length rounding step, the
 * condition table of ScopeForm, a typed spec kept in ConfigKeeper across a save and reload, and
 * bars drawn by points and then listed in a schedule. Box loads the assembly's menus into a fresh
 * ribbon and finds a combo box by the Name of the control held in its Tag. Raise fires the box's
 * private event fields directly. Settings go from a ribbon box into ConfigKeeper, and from there
 * into a newly made FenBuJinControl.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BasePlate;
using EvroZo;
using Grand;
using OfficeToolStrip;
using Xunit;

namespace EvroZoTests
{
    public class FenBuJinTests
    {
        static void Raise(RibbonComboBox box, string evt, EventArgs e)
        {
            ((Delegate)typeof(RibbonComboBox).GetField(evt, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box)).DynamicInvoke(box, e);
        }

        /// <summary>A box of the 分布筋 tab, as the host's MenuHandle builds it.</summary>
        static RibbonComboBox Box(string name)
        {
            var ribbon = new Ribbon();
            ribbon.Tabs.Add(new RibbonTab("操作"));
            // The 操作 and 其他 tabs are added before Load; the 分布筋 tab is looked up only after it.
            ribbon.Tabs.Add(new RibbonTab("其他"));
            new MenuHandle(ribbon).Load(typeof(FenBuJinControl).Assembly);
            return ribbon.Tabs.First(t => t.Text == "分布筋").Panels.SelectMany(p => p.Items).OfType<RibbonComboBox>()
                .First(b => ((Control)b.Tag).Name == name);
        }

        [Fact]
        public void RibbonRoundingBox_ChosenStepStored_LengthsRounded()
        {
            if (typeof(Grand.ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) == null)
                Grand.ConfigKeeper.Create(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "baseplate_test_config.xml"));
            RibbonComboBox box = Box("comboRounding");

            // As the ribbon field does: the chosen entry is selected and clicked, then the field is left.
            Action<string> choose = step =>
            {
                // The step is matched by the text of its drop-down entry.
                RibbonItem item = box.DropDownItems.First(i => i.Text == step);
                box.SelectedItem = item;
                Raise(box, "DropDownItemClicked", new RibbonItemEventArgs(item));
                Raise(box, "TextBoxValidated", EventArgs.Empty);
            };
            choose("50");
            // The chosen step is stored under 分布筋尾数; −1 is returned only when nothing is stored.
            Assert.Equal(50, Grand.ConfigKeeper.GetValue("分布筋尾数", -1));
            // With step 50, 1224 rounds down to 1200 and 1225 rounds up to 1250, so halves go up.
            Assert.Equal(new[] { 1200, 1250 }, new[] { FenBuJinControl.ToLenght(1224), FenBuJinControl.ToLenght(1225) });
            choose("0");
            // Step 0 leaves lengths unrounded.
            Assert.Equal(1224, FenBuJinControl.ToLenght(1224));
        }

        [Fact]
        public void RuleTable_EditedConditionCell_KeepsNumberRangeOrText()
        {
            using (var f = new ScopeForm("分布筋长度变量表", "", "", new System.Drawing.Point(0, 0),
                new[] { "5\tA8@200", "8-3\tA8@200", ">=20\tA8@200" }, ScopeForm.FunA0, ScopeForm.FunB0))
            {
                // As the grid does when each condition cell's edit ends.
                MethodInfo end = typeof(ScopeForm).GetMethod("datagridview2_CellEndEdit", BindingFlags.NonPublic | BindingFlags.Instance);
                // Column 0 holds the condition, and each row's end-edit handler rewrites that
                // cell.
                for (int row = 0; row < 3; row++) end.Invoke(f, new object[] { null, new DataGridViewCellEventArgs(0, row) });
                // A single number and a >= condition are kept as typed, while the range 8-3 is
                // stored low end first, as 3』8.
                Assert.Equal(new[] { "5\tA8@200", "3』8\tA8@200", ">=20\tA8@200" }, f.DataString());
            }
        }

        [Fact]
        public void TypedLengthSpec_KeptThroughSavedConfig_InNewPanel()
        {
            FieldInfo keeper = typeof(ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static);
            object old = keeper.GetValue(null);
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fenbujin_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // The static keeper is cleared so Create makes a fresh one on a new file; finally
                // puts the old keeper back and deletes the file.
                keeper.SetValue(null, null);
                ConfigKeeper.Create(path);
                RibbonComboBox box = Box("comboLengthSpec");
                box.TextBoxText = "A8@150";
                Raise(box, "TextBoxValidated", EventArgs.Empty);
                // Saved as the host's closing saves it, then read at the next start.
                ConfigKeeper.Save();
                // Clearing it again and creating it on the same path reads the saved file, and a
                // new control takes its box text from that file.
                keeper.SetValue(null, null);
                ConfigKeeper.Create(path);
                var combo = (ComboBox)typeof(FenBuJinControl).GetField("comboLengthSpec", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new FenBuJinControl());
                Assert.Equal("A8@150", combo.Text);
            }
            finally
            {
                keeper.SetValue(null, old);
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void ByPoints_LabelKeepsItsBarLines_ScheduleListsThem()
        {
            using (var d = new Desk(new Panel()))
            {
                d.Canvas.AddEntityS(new[] {
                    new SteelLine(new SL_2JB_2ZJ(2, (JB_2ZJ)"C12"), new Point2d(600, 1500), new Point2d(900, 1500)),
                    new SteelLine(new SL_2JB_2ZJ(2, (JB_2ZJ)"C10"), new Point2d(2000, 600), new Point2d(2000, 800)) });
                Desk.Press(new FenBuJinControl(), "buttonDrawByPoints_Click");
                // Strips along x at 0-500 and 4000-4500 from the first point, across at 0-400 and 1600-2000.
                foreach (int[] p in new[] { new[] { 500, 500 }, new[] { 1000, 500 }, new[] { 4500, 500 }, new[] { 5000, 500 },
                    new[] { 2000, 500 }, new[] { 2000, 900 }, new[] { 2000, 2100 }, new[] { 2000, 2500 } })
                    d.Click(p[0], p[1]);
                // Escape ends the point input, and WaitDone waits for the command to finish.
                d.Key(Keys.Escape);
                d.WaitDone();
                // One label, a line "length#specXcount" per group.
                var groups = Regex.Matches(d.Canvas.OfType<SteelFenBu>().Single().Text2, @"(\d+)#A10X(\d+)").Cast<Match>().ToArray();
                Assert.Equal(2, groups.Length);
                // The schedule tool gets a window round everything, then a right click that ends
                // the selection.
                d.Canvas.Command(OutLiaoBiaoTool.Draw, true);
                d.Click(-50000, -50000);
                d.Click(50000, 50000);
                d.Click(0, 0, MouseButtons.Right);
                d.WaitDone();
                foreach (Match g in groups)
                    Assert.Contains("<td>A10</td><td></td><td>" + g.Groups[1] + "</td><td>" + g.Groups[2] + "</td>", d.Books.Single());
            }
        }
    }
}
