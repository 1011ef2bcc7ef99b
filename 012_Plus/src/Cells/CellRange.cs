/*
 * Holds a column letter, a start row, an optional end row and a span, and converts between those
 * fields and text. Text goes in through ParseRange, which reads named regex groups into the fields
 * and can replace the first match in the caller's string with a table string. ToString writes the
 * fields back out. An EndRow of zero means no end row: GetEffectiveRow and the indexer then fall
 * back to StartRow, and HasDistinctEndRow returns false. The static constructor compiles the
 * shared pattern once.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using System.Text.RegularExpressions;
namespace Cells
{
	internal struct CellRange
	{
		public Plus.ColumnLetter Column;

		internal Plus.Level StartRow;

		internal Plus.Level EndRow;

		/// <summary>
		/// Stored as ushort; write it through SetSpan so that the sign and the cap of 1000 are
		/// applied.
		/// </summary>
		internal ushort span;

		private static Regex rangePattern;

		public int GetSpan()
		{
			return span;
		}

		/// <summary>
		/// Negative values are mirrored and large ones capped, so -5 stores 5 and 2000 stores 1000.
		/// </summary>
		public void SetSpan(int value)
		{
			if (value < 0)
			{
				value = -value;
			}
			if (value > 1000)
			{
				value = 1000;
			}
			span = (ushort)value;
		}

		public CellRange(Plus.ColumnLetter column, Plus.Level startRow, int spanLength)
		{
			Column = column;
			StartRow = startRow;
			EndRow = 0;
			span = 0;
			SetSpan(spanLength);
		}

		public CellRange(string text)
		{
			// A struct constructor must assign every field, so all four are zeroed first; if the
			// text does not match, the range stays all zero and ToString prints the fallback
			// string.
			Column = 0;
			StartRow = 0;
			EndRow = 0;
			span = 0;
			CellRange? parsed = ParseRange(ref text);
			if (parsed.HasValue)
			{
				Column = parsed.Value.Column;
				StartRow = parsed.Value.StartRow;
				EndRow = parsed.Value.EndRow;
				span = parsed.Value.span;
			}
		}

		public Plus.Level GetStartRow()
		{
			return StartRow;
		}

		public Plus.Level GetEffectiveRow()
		{
			if (EndRow == 0)
			{
				return StartRow;
			}
			return EndRow;
		}

		public bool HasDistinctEndRow()
		{
			if (EndRow == 0)
			{
				return false;
			}
			return StartRow != EndRow;
		}

		public Plus.TaggedWeight this[int index]
		{
			get
			{
				// Negative indexes are mirrored, then even indexes give the start row and odd ones
				// the effective row; for example, -3 becomes 3 and returns GetEffectiveRow.
				if (index < 0)
				{
					index = -index;
				}
				if (index == 0)
				{
					return new Plus.TaggedWeight(Column, GetStartRow());
				}
				if (index == 1)
				{
					return new Plus.TaggedWeight(Column, GetEffectiveRow());
				}
				if ((index % 2) == 0)
				{
					return new Plus.TaggedWeight(Column, GetStartRow());
				}
				return new Plus.TaggedWeight(Column, GetEffectiveRow());
			}
		}

		public static CellRange? ParseRange(ref string text, bool consume = false)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			if (rangePattern.IsMatch(text))
			{
				System.Text.RegularExpressions.Match match = rangePattern.Match(text);
				Plus.ColumnLetter column = match.Groups[Resources.StringTable.Get(10202)].Value;
				Plus.Level startRow = float.Parse(match.Groups[Resources.StringTable.Get(10208)].Value);
				int spanLength = int.Parse(match.Groups[Resources.StringTable.Get(10214)].Value);
				// With consume set, only the first match is replaced and the caller keeps the
				// rewritten string through ref.
				if (consume)
				{
					text = rangePattern.Replace(text, Resources.StringTable.Get(10220), 1);
				}
				CellRange range = new CellRange(column, startRow, spanLength);
				// The end row is parsed from its own group only when the checked group differs
				// from the table string; otherwise EndRow keeps the zero set by the constructor.
				if (match.Groups[Resources.StringTable.Get(10226)].Value != Resources.StringTable.Get(1636))
				{
					range.EndRow = float.Parse(match.Groups[Resources.StringTable.Get(10232)].Value);
				}
				return range;
			}
			return null;
		}

		public override string ToString()
		{
			// A zero start row or zero span counts as empty, which covers text that failed to
			// parse.
			if ((StartRow == 0) || (span == 0))
			{
				return Resources.StringTable.Get(10084);
			}
			return Column.ToString() + StartRow + ((EndRow != 0) ? (Resources.StringTable.Get(10238) + EndRow) : Resources.StringTable.Get(1819)) + Resources.StringTable.Get(10244) + span;
		}

		/// <summary>
		/// Text that does not match the pattern yields the all-zero range.
		/// </summary>
		public static implicit operator CellRange(string text)
		{
			return new CellRange(text);
		}

		/// <summary>
		/// Drops the end row and span, giving the same value as the indexer at index 0.
		/// </summary>
		public static explicit operator Plus.TaggedWeight(CellRange range)
		{
			return new Plus.TaggedWeight(range.Column, range.StartRow);
		}

		/// <summary>
		/// Equal only when all four fields match; Equals unboxes and applies this same test.
		/// </summary>
		public static bool operator ==(CellRange a, CellRange b)
		{
			if (a.Column == b.Column && ((a.StartRow == b.StartRow && (a.EndRow == b.EndRow)) && (a.span == b.span)))
			{
				return true;
			}
			return false;
		}

		public static bool operator !=(CellRange a, CellRange b)
		{
			if (a.Column == b.Column && ((a.StartRow == b.StartRow && (a.EndRow == b.EndRow)) && (a.span == b.span)))
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object obj)
		{
			if (obj is CellRange)
			{
				return ((CellRange)obj) == this;
			}
			return false;
		}

		static CellRange()
		{
			CellRange.rangePattern = new Regex(Resources.StringTable.Get(10250));
		}
	}
}
