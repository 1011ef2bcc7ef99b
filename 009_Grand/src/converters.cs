using System.Collections.Generic;

namespace Grand
{
    public class PointfConverter : System.ComponentModel.TypeConverter
    {
        public PointfConverter()
        {
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                List<double> pp = Text.ToDoubleS((string)value);
                // A string such as "5" yields one number, so it falls through to the origin.
                if (pp.Count > 1)
                {
                    return new Pointf(pp[0], pp[1]);
                }
            }
            return new Pointf(0, 0);
        }

    }

    public class VertexFConverter : System.ComponentModel.TypeConverter
    {
        public VertexFConverter()
        {
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {

            if (value is string)
            {
                List<double> pp = Text.ToDoubleS((string)value);
                if (pp.Count > 1)
                {
                    VertexF p = new VertexF(pp[0], pp[1]);
                    // For "1 2 0.5", Bulge becomes 0.5f, and any numbers after the third are
                    // ignored.
                    if (pp.Count > 2)
                    {
                        p.Bulge = (float)pp[2];
                    }
                    return p;
                }
            }
            // Non-string values and short strings get a default VertexF.
            return new VertexF();
        }
    }
}
