using System.ComponentModel;

namespace PillarOper
{
    /// <summary>
    /// Elevation text converter of Shape.StartText/EndText: the property grid offers the floor
    /// elevations the host program supplies through GetBiaoGaos, and still accepts typed values.
    /// </summary>
    public class BiaoGaoConverter : StringConverter
    {
        public static System.Func<string[]> GetBiaoGaos;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return GetBiaoGaos != null;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            string[] vs = GetBiaoGaos == null ? null : GetBiaoGaos();
            return new StandardValuesCollection(vs ?? new string[0]);
        }
    }
}
