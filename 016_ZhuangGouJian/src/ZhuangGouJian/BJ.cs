/*
 * Gives a property editor fixed lists of strings to offer as choices. Each converter reports that
 * it has standard values and returns its own static array. GetStandardValuesExclusive is not
 * overridden, so the inherited false lets an editor accept typed text that is not in the list.
 */
using Grand;
using System.ComponentModel;

namespace ZhuangGouJian
{
    using Snow;

    public class BuJinConverter : System.ComponentModel.StringConverter
    {
        /// <summary>
        /// The field is public and static, so one array serves every instance. Reassigning it
        /// changes what later GetStandardValues calls return.
        /// </summary>
        public static string[] StandardValues = new string[] { "基础", "支座" };
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(StandardValues);
        }
    }
    public class ShowConverter : System.ComponentModel.StringConverter
    {
        public static string[] StandardValues = new string[] { "显示", "隐藏" };
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(StandardValues);
        }
    }
    public class JianJuStartConverter : System.ComponentModel.StringConverter
    {
        /// <summary>
        /// There are nine choices, and GetStandardValues returns them in this order.
        /// </summary>
        public static string[] StandardValues = new string[] { @"基础(图纸)", @"基础(有垫层)", @"基础(无垫层)", @"基础(中心线)", @"基础(斜杆开始)",
                @"基础(斜杆结束)", @"基础(根部网纹)", @"基础(挡板开始)", @"基础(竖线延伸)" };
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(StandardValues);
        }
    }
}
