/*
 * Holds shared drawing defaults: a folder path and a label string built from fixed text, a UTF-8
 * text encoding, colour constants, font and text sizes, and two factories for dimension styles.
 * Three mutable static fields hold a figure list, a solid and a projector. They start null and act
 * as state shared across the program, so readers must handle null until something assigns them.
 * The two factories differ only in scale factor, start offset and border length.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Etable;
using Grand;
using PointProximity;
using GeometryExtensions;
using Snow;
using Snowe;
using ZhuangGouJian;
using ZhuangGouJian.Properties;
using Forming;
namespace DrawingDefaults
{
   internal static class DrawingSettings
   {
      /// <summary>
      /// The fixed text is appended to the application startup folder, so the resulting path
      /// depends on where the executable runs from.
      /// </summary>
      internal static readonly string AppFolder = Application.StartupPath + "ҧϳҳ币．责霜础倦斮宮彳庱崈掲将嶟帽崈嬺庰包机尩宸崤幩广公幰巼请昇崶将庮岊嶠巰斘幎赋确呹玆ɡ";

      internal static readonly string DefaultLabel = "ҧϳɣҶҳƟɛ层崩帼圔寤计寽帽从岿将赿封帡岉坩席崰幌嵆幤允嶡崰右崏仳座卌强坚屘庿强岿崦生仾庩庮暄ɡ";

      internal static readonly Encoding TextEncoding = Encoding.UTF8;

      internal static CiviFigureList Figures = null;

      internal static Entity3d Solid = null;

      internal static Projector3d Projector = null;

      internal static readonly Color ErrorColor = Color.Red;

      internal static readonly Color HighlightColor = Color.Magenta;

      /// <summary>
      /// This is an opaque light grey, since FromArgb with three arguments sets alpha to 255.
      /// DarkColor and WarningColor below are opaque in the same way.
      /// </summary>
      internal static readonly Color GridColor = Color.FromArgb(183, 181, 179);

      internal static readonly Color LightTextColor = Color.White;

      internal static readonly Color LineColor = Color.Green;

      /// <summary>
      /// This has the same value as LineColor, but the two fields are separate, so changing one
      /// does not change the other.
      /// </summary>
      internal static readonly Color AccentColor = Color.Green;

      internal static readonly Color DarkColor = Color.FromArgb(80, 55, 55);

      internal static readonly Color WarningColor = Color.FromArgb(254, 55, 55);

      internal static readonly Color DimGray = Color.DimGray;

      /// <summary>
      /// Colour of the 立筋 figures (LiJinFigure). Its original value is declared nowhere: they take the
      /// colour of the 立筋井字 figures (DimGray), which stands apart from the white cross drawn on each dot.
      /// </summary>
      internal static readonly Color TextColor = DimGray;

      internal static readonly int DefaultFontSize = 72;

      /// <summary>
      /// This matches the TextHeight of 80 set in both dimension-style factories, although those
      /// factories write 80 directly instead of reading this field.
      /// </summary>
      internal static readonly int DefaultTextHeight = 80;

      /// <summary>
      /// This starts at -1 and, unlike the other fields, is neither readonly nor null-initialised,
      /// so any code can overwrite it.
      /// </summary>
      internal static int UnsetIndex = -1;

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      internal static DimensionStyle CreateDefaultDimensionStyle()
      {
         // Uses ScaleFactor 200, StartOff 100 and BorderLen 100. The no-scale factory below sets
         // these to 0, 0 and 50 and keeps every other field the same.
         DimensionStyle result = new DimensionStyle
         {
            ScaleFactor = 200.0,
            DimensionLineColor = DrawingSettings.LineColor,
            ExtensionLineColor = DrawingSettings.LineColor,
            TextColor = DrawingSettings.LightTextColor,
            TextHeight = 80f,
            ArrowType = ArrowType.ArchTick,
            ArrowSize = 50f,
            StartOff = 100f,
            TextOff = 20f,
            BorderLen = 100f,
            LineLen = 0f,
            XScale = 0.7f
         };
         // A new instance is built on each call, so a caller can edit the returned style without
         // affecting styles handed out earlier.
         return result;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      internal static DimensionStyle CreateNoScaleDimensionStyle()
      {
         DimensionStyle result = new DimensionStyle
         {
            ScaleFactor = 0.0,
            DimensionLineColor = DrawingSettings.LineColor,
            ExtensionLineColor = DrawingSettings.LineColor,
            TextColor = DrawingSettings.LightTextColor,
            TextHeight = 80f,
            ArrowType = ArrowType.ArchTick,
            ArrowSize = 50f,
            StartOff = 0f,
            TextOff = 20f,
            BorderLen = 50f,
            LineLen = 0f,
            XScale = 0.7f
         };
         return result;
      }
   }
}
