using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PillarProject
{
    /// <summary>
    /// Property-grid editor of a list of spec texts (string[], WallShapeData.JbArray): the texts
    /// one a line in a drop-down text box; what the box holds when it closes is the new list,
    /// blank lines left out.
    /// </summary>
    public class PropertyGridRichText : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null)
                return value;
            string[] items = value as string[] ?? new string[0];
            string text = EditText(service, string.Join("\n", items));
            return text.Split('\n').Select(s => s.Trim()).Where(s => s != "").ToArray();
        }

        /// <summary>Shows text in a drop-down text box and returns what it holds when it closes.</summary>
        internal static string EditText(IWindowsFormsEditorService service, string text)
        {
            using (RichTextBox box = new RichTextBox { Text = text, Width = 200, Height = 120, BorderStyle = BorderStyle.None })
            {
                service.DropDownControl(box);
                return box.Text;
            }
        }
    }

    /// <summary>
    /// Property-grid editor of one spec text (a string, FirstWallTypeData.Name) in the same
    /// drop-down text box; the text is taken trimmed.
    /// </summary>
    public class PropertyGridRichText2 : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null)
                return value;
            return PropertyGridRichText.EditText(service, value as string ?? "").Trim();
        }
    }

    /// <summary>The horizontal bar rows of a wall type (WallShapeData.HorJbArray), edited one a line.</summary>
    public class HorRichText : PropertyGridRichText
    {
    }

    /// <summary>The vertical bar rows of a wall type (WallShapeData.VertJbArray), edited one a line.</summary>
    public class VertRichText : PropertyGridRichText
    {
    }

    /// <summary>
    /// Shows a string[] in one grid cell as its items joined by '+' (the way a wall's bar entries
    /// are written one after another, "4c10+c12") and reads such a text back, blank items left out.
    /// </summary>
    public class ConverterStringArray : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s == null)
                return base.ConvertFrom(context, culture, value);
            return s.Split('+').Select(p => p.Trim()).Where(p => p != "").ToArray();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string[] items = value as string[];
            if (destinationType == typeof(string) && items != null)
                return string.Join("+", items);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
