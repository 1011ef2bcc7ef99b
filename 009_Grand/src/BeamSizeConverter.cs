/*
 * Parses BeamSize values from text typed in or read from settings by delegating to
 * BeamSize.Extract and boxing the result.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Globalization;

namespace Grand
{
    public class BeamSizeConverter : TypeConverter
    {
        public BeamSizeConverter()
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
            BeamSize? beamSize;

            if (value != null && value is string)
            {
                text = (string)value;
                // Extract takes the text by reference, but only this local copy is affected, so
                // the input value stays untouched.
                beamSize = BeamSize.Extract(ref text, replaceIt: false);

                if (beamSize.HasValue == true)
                {
                    return (BeamSize)beamSize;
                }
            }
            // Any input without a recognizable BeamSize yields the default struct instead of an
            // exception.
            return default(BeamSize);
        }
    }
}
