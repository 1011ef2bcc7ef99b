/*
 * Three StringConverter subclasses each give a property grid a two-entry list of standard values,
 * taken from StringTable at fixed indices. Returning true from GetStandardValuesSupported turns
 * the list on. GetStandardValuesExclusive is not overridden, so typed values outside the list
 * remain allowed.
 */
using System.ComponentModel;
using Resources;

namespace GalriLio
{
    public class TypeConverter : StringConverter
    {
        /// <summary>
        /// The array is filled once, when the class is first used, so later StringTable changes do
        /// not reach it; the other two converters follow the same pattern.
        /// </summary>
        public static string[] StandardValueNames = new string[] { StringTable.Get(1436), StringTable.Get(1444) };

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) { return new StandardValuesCollection(StandardValueNames); }
    }

    public class GJTypeConverter : StringConverter
    {
        public static string[] StandardValueNames = new string[] { StringTable.Get(1454), StringTable.Get(1466) };

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) { return new StandardValuesCollection(StandardValueNames); }
    }

    public class BeamTypeConverter : StringConverter
    {
        public static string[] StandardValueNames = new string[] { StringTable.Get(1478), StringTable.Get(1492) };

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) { return new StandardValuesCollection(StandardValueNames); }
    }
}
