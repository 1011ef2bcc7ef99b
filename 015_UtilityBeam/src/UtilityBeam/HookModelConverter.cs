using System.ComponentModel;

namespace UtilityBeam
{
    /// <summary>
    /// Drop-down of bar end names for a property grid. The names are those HookModel.ParseBarShape
    /// reads as fixed kinds, plus "无" (no end, what the hook getters show for null). The list is not
    /// exclusive: bend text such as "+90-10" is typed freely.
    /// </summary>
    public class HookModelConverter : StringConverter
    {
        static readonly string[] HookNames = { "无", "反丝", "正丝", "反丝套筒", "搭接", "135", "180", "E-1", "E-2", "E-3", "E-4" };

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(HookNames);
        }
    }
}
