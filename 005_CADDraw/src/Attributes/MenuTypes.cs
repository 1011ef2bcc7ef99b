using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CADDraw.Shape;

namespace CADDraw.Attributes
{
    // Choices and editors of the EMenu (钢筋) settings page.

    /// <summary>Yes/no switch of a setting.</summary>
    public enum isDel { 是, 否 }

    /// <summary>Colour given to bars changed by an edit or a renumbering.</summary>
    public enum IsChangeColor { 循环色, 无, 否 }

    /// <summary>Whether the end lengths are shown after a bar is exploded.</summary>
    public enum isShowDB { 显示, 不显示 }

    /// <summary>
    /// 字高: one text height (200) or the three heights of number, spec and length (300,200,100),
    /// with the .shx fonts of the labels. Read as its height text where a string is wanted.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ETextStyle_Height
    {
        [DisplayName("字高")]
        public string ZG { get; set; } = "300,200,100";

        [DisplayName("字体")]
        public string FileName { get; set; } = "simplex";

        [DisplayName("大字体")]
        public string BigFontFileName { get; set; } = "hztxt";

        public static implicit operator string(ETextStyle_Height h) => h.ZG;

        public override string ToString() => ZG;
    }

    /// <summary>A drop-down of fixed choices in the grid; other text may still be typed.</summary>
    public abstract class ChoiceConverter : StringConverter
    {
        protected abstract IEnumerable<string> Values { get; }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(Values.ToList());
    }

    /// <summary>端部弯折: the bends used so far (EMenu.WzList).</summary>
    public class wgItem : ChoiceConverter
    {
        protected override IEnumerable<string> Values => EMenu.Current.WzList;
    }

    /// <summary>端部接头或弯钩: Z (straight end) or a joint kind.</summary>
    public class dbJtList : ChoiceConverter
    {
        protected override IEnumerable<string> Values => new[] { "Z" }.Concat(Enum.GetNames(typeof(JietouType)));
    }

    /// <summary>保护层: the covers used so far (EMenu.BhcList).</summary>
    public class bhcItem : ChoiceConverter
    {
        protected override IEnumerable<string> Values => EMenu.Current.BhcList;
    }

    /// <summary>中间接头类型: the joint kinds.</summary>
    public class MidjtlxItem : ChoiceConverter
    {
        protected override IEnumerable<string> Values => Enum.GetNames(typeof(JietouType));
    }

    /// <summary>原材长度: the stock lengths of the bars.</summary>
    public class yccdItem : Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(new[] { 9000, 12000 });
    }

    /// <summary>A drop-down list editor: picking an entry sets the value.</summary>
    public abstract class ListItemEditor : UITypeEditor
    {
        protected abstract IEnumerable<string> Items { get; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null)
                return value;
            var list = new ListBox();
            list.Items.AddRange(Items.Cast<object>().ToArray());
            list.Click += (s, e) => service.CloseDropDown();
            service.DropDownControl(list);
            return list.SelectedItem ?? value;
        }
    }

    /// <summary>端部弯折 editor.</summary>
    public class WangouItemEditor : ListItemEditor
    {
        protected override IEnumerable<string> Items => EMenu.Current.WzList;
    }

    /// <summary>端部接头或弯钩 editor.</summary>
    public class DuanBuEditor : ListItemEditor
    {
        protected override IEnumerable<string> Items => new[] { "Z" }.Concat(Enum.GetNames(typeof(JietouType)));
    }
}
