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

        /// <summary>
        /// Non-string input and unreadable text both return default(BeamSize), never throwing.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text;
            BeamSize? beamSize;

            if (value != null && value is string)
            {
                text = (string)value;
                // Parses without replacing the matched part of the text.
                beamSize = BeamSize.Extract(ref text, replaceIt: false);

                if (beamSize.HasValue == true)
                {
                    return (BeamSize)beamSize;
                }
            }
            return default(BeamSize);
        }
    }
}
