/*
 * Keeps application-wide state and drawing defaults as static fields of VerClass, all set once in
 * the static constructor before the class is first used. Three factory methods each build and
 * return a new DimensionStyle that uses the shared green line color and red text color. The three
 * styles differ only in sizes, offsets and scale factor. Fields without readonly start as null or
 * -1 and stay open to reassignment by other code.
 */
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Security;
using System.Runtime.CompilerServices;
using Grand;
using Snowe;
using Etable;
using Forming;
using GalriLio.Properties;
using Microsoft.Win32;


namespace GalriLio
{
	public class VerClass
	{
		internal static readonly Encoding TextEncoding;

		internal static readonly string StartupFolder;

		internal static DefenceEntity SelectedDefence;

		internal static readonly Color PrimaryRed;

		internal static readonly Color MagentaHighlight;

		internal static readonly Color NeutralGray;

		internal static readonly Color TextRed;

		internal static readonly Color DimensionGreen;

		internal static readonly Color ExtensionGreen;

		internal static readonly Color ShadowColor;

		internal static readonly Color WarningRed;

		internal static readonly int DefaultTextSize;

		internal static readonly int MaxTextHeight;

		internal static TableData.Table2 ActiveState;

		internal static int NoSelectionIndex;

		internal static View3D MainView;

		internal static AirTableFrom AirTable;

		static VerClass()
		{
			TextEncoding = Encoding.UTF8;
			// The string-table entry is appended straight onto the startup path, with no separator
			// added here.
			StartupFolder = Application.StartupPath + global::Resources.StringTable.GetString(13074);
			SelectedDefence = null;
			PrimaryRed = Color.Red;
			MagentaHighlight = Color.Magenta;
			NeutralGray = Color.FromArgb(183, 181, 179);
			TextRed = Color.Red;
			DimensionGreen = Color.Green;
			ExtensionGreen = Color.Green;
			ShadowColor = Color.FromArgb(80, 55, 55);
			WarningRed = Color.FromArgb(254, 55, 55);
			// The large and zero-scale styles set a literal text height of 80, which equals
			// MaxTextHeight but does not read it.
			DefaultTextSize = 72;
			MaxTextHeight = 80;
			ActiveState = null;
			// Starts at -1 and, unlike the readonly fields, can be reassigned.
			NoSelectionIndex = -1;
			MainView = null;
			AirTable = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DimensionStyle CreateLargeDimensionStyle()
		{
			// A fresh instance on every call means a caller can change its style without affecting
			// styles returned by other calls.
			DimensionStyle dimensionStyle = new DimensionStyle();
			dimensionStyle.ScaleFactor = 200.0;
			dimensionStyle.DimensionLineColor = VerClass.DimensionGreen;
			// Extension lines read DimensionGreen, not ExtensionGreen; both hold Color.Green, so
			// the drawn color is the same.
			dimensionStyle.ExtensionLineColor = VerClass.DimensionGreen;
			dimensionStyle.TextColor = VerClass.TextRed;
			dimensionStyle.TextHeight = 80f;
			dimensionStyle.ArrowType = ArrowType.ArchTick;
			dimensionStyle.ArrowSize = 50f;
			dimensionStyle.StartOff = 100f;
			dimensionStyle.TextOff = 20f;
			dimensionStyle.BorderLen = 100f;
			dimensionStyle.LineLen = 0f;
			dimensionStyle.XScale = 0.7f;
			return dimensionStyle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DimensionStyle CreateSmallDimensionStyle()
		{
			// Matches the large style except for smaller text (40), arrows (30), text offset (10)
			// and border length (10), and a larger start offset of 130.
			DimensionStyle dimensionStyle = new DimensionStyle();
			dimensionStyle.ScaleFactor = 200.0;
			dimensionStyle.DimensionLineColor = VerClass.DimensionGreen;
			dimensionStyle.ExtensionLineColor = VerClass.DimensionGreen;
			dimensionStyle.TextColor = VerClass.TextRed;
			dimensionStyle.TextHeight = 40f;
			dimensionStyle.ArrowType = ArrowType.ArchTick;
			dimensionStyle.ArrowSize = 30f;
			dimensionStyle.StartOff = 130f;
			dimensionStyle.TextOff = 10f;
			dimensionStyle.BorderLen = 10f;
			dimensionStyle.LineLen = 0f;
			dimensionStyle.XScale = 0.7f;
			return dimensionStyle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DimensionStyle CreateZeroScaleDimensionStyle()
		{
			// Differs from the large style only in ScaleFactor 0, StartOff 0 and BorderLen 50.
			DimensionStyle dimensionStyle = new DimensionStyle();
			dimensionStyle.ScaleFactor = 0.0;
			dimensionStyle.DimensionLineColor = VerClass.DimensionGreen;
			dimensionStyle.ExtensionLineColor = VerClass.DimensionGreen;
			dimensionStyle.TextColor = VerClass.TextRed;
			dimensionStyle.TextHeight = 80f;
			dimensionStyle.ArrowType = ArrowType.ArchTick;
			dimensionStyle.ArrowSize = 50f;
			dimensionStyle.StartOff = 0f;
			dimensionStyle.TextOff = 20f;
			dimensionStyle.BorderLen = 50f;
			dimensionStyle.LineLen = 0f;
			dimensionStyle.XScale = 0.7f;
			return dimensionStyle;
		}
	}
}
