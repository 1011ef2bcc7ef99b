/*
 * Two string type converters give property grids and other editors built on TypeDescriptor fixed
 * drop-down lists of text labels. Each converter fills a public static array once in its static
 * constructor, and its GetStandardValues wraps that array for the editor.
 */
using Grand;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
namespace UtilityBeam
{
    public class LTypeConverter : StringConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the editor show a drop-down. GetStandardValuesExclusive keeps
            // the base default of false, so typed free text is still accepted.
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            
            // Built from the shared static array, so any change to GarvoriaType shows in every grid
            // using this converter.
            return new StandardValuesCollection(GarvoriaType);
            
        }
		[MethodImpl(MethodImplOptions.NoInlining)]
		static LTypeConverter()
		{
            // Divider lines sit in the same array as the numbered entries, so the list holds
            // eleven strings in display order.
            GarvoriaType = new string[]{ 
            " ================ "
            , "(UT·H.特殊荷载)"
            , "0.节点集中力"
            , "1.中线间距力"
            , "2.中线单向风"
            , "3.支座中线桩"
            , "4.中线直线段"
            , "5.等间距分布"
            , "=== 座标偏移 ==="
            , "6.偏移集中力"
            , "7.偏移均布力"
           };
        }
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LTypeConverter()
		{
		}
		/// <summary>
		/// This field is public and writable, so other code may replace it after the static
		/// constructor runs.
		/// </summary>
		public static string[] GarvoriaType;
	}
    public class VGJConverter:StringConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(ShortValueNames);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static VGJConverter()
        {
            // The editor offers these two entries in this order.
            ShortValueNames = new string[] {
               "内：X加，Y减"
              ,"外：X减，Y加"
            };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VGJConverter()
		{
		}
		public static string[] ShortValueNames;
    }

}
