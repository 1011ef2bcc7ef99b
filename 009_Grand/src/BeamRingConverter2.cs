/*
 * Turns text typed in or read from settings into a BeamRing2 by handing it to BeamRing2.Extract
 * and boxing what it finds.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Globalization;

namespace Grand
{
    public class BeamRingConverter2 : TypeConverter
    {
        public BeamRingConverter2()
        {
        }

        /// <summary>Text can be typed in (PropertyGrid) and read back from settings (ConfigKeeper).</summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text;
            BeamRing2? beamRing;

            if (value != null && value is string)
            {
                text = (string)value;
                // Only the local copy is passed by reference, so whatever Extract does to it never
                // reaches the caller's string.
                beamRing = BeamRing2.Extract(ref text, replaceIt: false);

                if (beamRing.HasValue == true)
                {
                    return (BeamRing2)beamRing;
                }
            }
            // Null, non-string input and unparsable text all end here, returning the
            // zero-initialized struct rather than throwing.
            return default(BeamRing2);
        }
    }
}
