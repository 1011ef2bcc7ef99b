/*
 * Gives a string property a fixed drop-down of two choices by reporting standard values as
 * supported.
 */
using System.ComponentModel;

namespace ZhuangGouJian
{
    public class DrawConverter : System.ComponentModel.StringConverter
    {
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context) { return true; }
        public override TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(StandardValues);
        }
        /// <summary>
        /// Public and mutable; GetStandardValues wraps this array on each call, so edits show up.
        /// </summary>
        public static string[] StandardValues = new string[] { "宽", "高" };
    }
}
