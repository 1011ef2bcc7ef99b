using System.ComponentModel;

namespace EvroZo
{
    /// <summary>原材长: the stock bar length (mm) offered as 9000 or 12000 in the property grid; other lengths may be typed.</summary>
    public class YuanCaiConverter : Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return false; }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { 9000, 12000 });
        }
    }
}
