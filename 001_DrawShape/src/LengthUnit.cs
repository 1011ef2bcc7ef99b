/*
 * Lists length units by numeric value.
 */
using System.Drawing.Drawing2D;

namespace DrawShape
{
	public enum LengthUnit
	{
		Millimeter,
		/// <summary>
		/// Setting this to 2 leaves 1 unused, so Meter becomes 3 and Micrometer 4.
		/// </summary>
		Centimeter = 2,
		Meter,
		Micrometer
	}
}
