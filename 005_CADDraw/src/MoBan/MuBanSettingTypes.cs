using System;
using System.ComponentModel;
using System.Globalization;
using CADDraw.Attributes;

namespace CADDraw.MoBan
{
    /// <summary>Layer names of the template (模板) drawings.</summary>
    public static class LayerMoBan
    {
        /// <summary>Layer of the plate borders (板边框), named as the plug-in's other layers: AI_ + what they hold.</summary>
        public const string DefaultBanBorder = "AI_板边框";
    }

    /// <summary>选定构件 of the template generation. Only the members the code names are known; the grid lists these.</summary>
    public enum SCMB { }

    /// <summary>相对标高: an elevation in metres (-0.05, 3.6); full-width digits and signs are accepted.</summary>
    public class BGStrConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                value = FormatStrConverter.HalfWidth(text).Trim();
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>层高: a storey height in millimetres, at least 1.</summary>
    public class CGStrConverter : MinInt32Converter
    {
        protected override int Minimum => 1;
    }
}
