/*
 * Supplies a fixed two-entry list of string choices to any property that uses this converter, so a
 * property editor can offer them as a drop-down.
 */
namespace ZhuangGouJian
{
    public class TypeConverter : System.ComponentModel.StringConverter
    {
        public static string[] StandardValues = { "工42古", "徐乱劼" };
        public override bool GetStandardValuesSupported(
                    System.ComponentModel.ITypeDescriptorContext context
                                                        )
        {
            // Returning true makes the editor ask GetStandardValues for the list.
            return true;
        }

        public override System.ComponentModel
            .TypeConverter.StandardValuesCollection
                            GetStandardValues(
             System.ComponentModel.ITypeDescriptorContext context
                                        )
        {
            return new System.ComponentModel.TypeConverter
                    .StandardValuesCollection(StandardValues);
        }
    }
}
