using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace Grand
{
   public class JB_2ZJ_JJConverter : System.ComponentModel.TypeConverter
   {
      //===========================================================================
      // Method : public override bool CanConvertFrom(ITypeDescriptorContext, Type)
      // Description : Gets a value indicating whether this converter can
      // convert an object in the given source type to the native type of
      // the converter.
      //===========================================================================
      [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
      public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
      {
         // Strings are accepted so typed text reaches ConvertFrom; other source types follow the
         // base rules.
         if (sourceType == typeof(string))
         {
            return true;
         }
         return base.CanConvertFrom(context, sourceType);
      }
      //===========================================================================
      // Method : public override bool CanConvertTo(ITypeDescriptorContext, Type)
      // Description : Gets a value indicating whether this converter can
      // convert the object to the specified type.
      //===========================================================================
      [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
      public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
      {
         if (destinationType == typeof(InstanceDescriptor))
         {
            return true;
         }
         return base.CanConvertTo(context, destinationType);
      }
      //===========================================================================
      // Method : public override object ConvertTo(ITypeDescriptorContext,
      // CultureInfo, object, Type)
      // Description : Describes a value for the designer as the constructor
      // call on its text, which that constructor reads back.
      //===========================================================================
      [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
      public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
      {
         if (destinationType == typeof(InstanceDescriptor) && value is JB_2ZJ_JJ)
         {
            return new InstanceDescriptor(typeof(JB_2ZJ_JJ).GetConstructor(new[] { typeof(string) }), new object[] { value.ToString() });
         }
         return base.ConvertTo(context, culture, value, destinationType);
      }
      //===========================================================================
      // Method : public override object ConvertFrom(ITypeDescriptorContext,
      // CultureInfo, object)
      // Description : Converts the given object to the converter's native type.
      //===========================================================================
      [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
      public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
      {
         string text1 = value as string;
         if (text1 != null)
         {
            // Extract takes the text by ref and is called with false; a null result means the text
            // did not parse, and conversion falls through to the context.
            JB_2ZJ_JJ? o = JB_2ZJ_JJ.Extract(ref text1, false);
            if (o.HasValue)
            {
               return o.Value;
            }
         }
         if (context != null)
         {
            // The property is looked up by name through reflection on the context's runtime type,
            // so a context type without that property skips this step.
            PropertyInfo pi = context.GetType().GetProperty(eTx3cVImML9DIa6P9h.etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(11504));
            if (pi != null)
            {
               object activeX = pi.GetValue(context, null);
               // The context value is used only when it is already a JB_2ZJ_JJ.
               if ((activeX != null) && (activeX is JB_2ZJ_JJ))
               {
                  return (JB_2ZJ_JJ)activeX;
               }
            }
         }
         // Unparsable or non-string input never throws here; default(JB_2ZJ_JJ) is returned when
         // neither the text nor the context gives a value.
         return default(JB_2ZJ_JJ);
      }
   }
}
