/*
 * Turns designer or property-grid text into a JB_ZJ by passing it to JB_ZJ.Extract, with the
 * default JB_ZJ as the fallback.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace Grand
{
   public class JB_ZJConverter : System.ComponentModel.TypeConverter
   {
      [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
      public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
      {
         if (value is string)
         {
            string obj = (string)value;
            JB_ZJ? o = JB_ZJ.Extract(ref obj, false);
            if (o.HasValue)
            {
               return o.Value;
            }
         }
         // Null, non-string values and text that Extract rejects all yield the default JB_ZJ
         // instead of an exception or the base conversion.
         return default(JB_ZJ);
      }
   }
}
