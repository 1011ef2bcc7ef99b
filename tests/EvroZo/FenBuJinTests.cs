using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BasePlate;
using EvroZo;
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

        [Fact]
        public void RibbonRoundingBox_ChosenStepStored_LengthsRounded()
        {
            if (typeof(Grand.ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) == null)
                Grand.ConfigKeeper.Create(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "baseplate_test_config.xml"));
            var ribbon = new Ribbon();
            ribbon.Tabs.Add(new RibbonTab("操作"));
            ribbon.Tabs.Add(new RibbonTab("其他"));
            new MenuHandle(ribbon).Load(typeof(FenBuJinControl).Assembly);
            RibbonComboBox box = ribbon.Tabs.First(t => t.Text == "分布筋").Panels.SelectMany(p => p.Items).OfType<RibbonComboBox>()
                .First(b => ((Control)b.Tag).Name == "comboRounding");

            // As the ribbon field does: the chosen entry is selected and clicked, then the field is left.
            Action<string> choose = step =>
            {
                RibbonItem item = box.DropDownItems.First(i => i.Text == step);
                box.SelectedItem = item;
                Raise(box, "DropDownItemClicked", new RibbonItemEventArgs(item));
                Raise(box, "TextBoxValidated", EventArgs.Empty);
            };
            choose("50");
            Assert.Equal(50, Grand.ConfigKeeper.GetValue("分布筋尾数", -1));
            Assert.Equal(new[] { 1200, 1250 }, new[] { FenBuJinControl.ToLenght(1224), FenBuJinControl.ToLenght(1225) });
            choose("0");
            Assert.Equal(1224, FenBuJinControl.ToLenght(1224));
        }
    }
}
