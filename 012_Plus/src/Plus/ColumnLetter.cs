/*
 * Stores a column as an index from 1 to 9, printed as the letters A to I. It is built from an int
 * or from the first character of a string, and both are clamped into that range. The default value
 * has index 0, which ToString reports with the fallback string. Static helpers rewrite text with
 * regex patterns from the string table and count how many steps fit into a length.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using System.Text.RegularExpressions;
namespace Plus
{
	public struct ColumnLetter
	{
		private byte index;

		private static Regex digitPattern;

		private ColumnLetter(int v)
		{
			if (v < 0)
			{
				v = -v;
			}
			if (v < 1)
			{
				v = 1;
			}
			if (v > 9)
			{
				v = 9;
			}
			index = (byte)v;
		}

		/// <summary>
		/// Letters count from 'A' as 1 and clamp at 9, so 'z' gives 9; characters below 'A' keep 1.
		/// </summary>
		private ColumnLetter(char t)
		{
			index = 1;
			t = char.ToUpper(t);
			int offset = t - 65;
			if (offset >= 0)
			{
				offset++;
				if (offset > 9)
				{
					offset = 9;
				}
				index = (byte)offset;
			}
		}

		public override string ToString()
		{
			if ((index <= 0) || (index > 9))
			{
				return Resources.StringTable.Get(10084);
			}
			return ((char)(65 + index - 1)).ToString();
		}

		public static implicit operator ColumnLetter(string v)
		{
			// Only the first character counts, so the string must be non-empty.
			return new ColumnLetter(v[0]);
		}

		public static implicit operator ColumnLetter(int v)
		{
			// Casting to byte first makes 260 wrap to 4, and -1 to 255, which the int constructor
			// clamps to 9.
			return new ColumnLetter((byte)v);
		}

		public static bool operator ==(ColumnLetter z1, ColumnLetter z2)
		{
			return z1.index == z2.index;
		}

		public static bool operator !=(ColumnLetter z1, ColumnLetter z2)
		{
			return z1.index != z2.index;
		}

		public override bool Equals(object obj)
		{
			if (obj is ColumnLetter)
			{
				return ((ColumnLetter)obj) == this;
			}
			return false;
		}

		internal static string ReplaceDigitsWithLetters(string text)
		{
			if (digitPattern.IsMatch(text))
			{
				// Digit value n becomes the character 65+n, so 0 gives 'A', one below the index
				// mapping.
				return digitPattern.Replace(text, (Match match) => ((char)(65 + int.Parse(match.Groups[Resources.StringTable.Get(10144)].Value))).ToString());
			}
			return text;
		}

		/// <summary>
		/// Counts full steps plus one, and adds one more when the leftover fraction reaches num;
		/// for example, len 10, start 0, jj 3 gives 9/3+1=4, and the leftover 1/3 adds one only if
		/// num is at most 0.333.
		/// </summary>
		public static int GetSL(int len, int jj, int start, float num)
		{
			if ((jj < 1) || (len < 1))
			{
				return 0;
			}
			int result = 0;
			len -= start;
			if (len <= 0)
			{
				return 0;
			}
			int remainder = len % jj;
			len -= remainder;
			if (len > 0)
			{
				result = (len / jj) + 1;
			}
			if (remainder > 0)
			{
				float fraction = ((float)remainder) / ((float)jj);
				if (fraction >= num)
				{
					result++;
				}
			}
			return result;
		}

		public static string RaiseNO(ref string txt)
		{
			Regex regex = new Regex(Resources.StringTable.Get(10090));
			string result = regex.Replace(txt, (Match match) => match.Groups[Resources.StringTable.Get(10168)].Value);
			// Both replacements run on the original text: txt gets each match's number plus one,
			// while the returned string keeps only another group.
			txt = regex.Replace(txt, (Match match) => int.Parse(match.Groups[Resources.StringTable.Get(10150)].Value) + 1 + Resources.StringTable.Get(10156) + match.Groups[Resources.StringTable.Get(10162)].Value);
			return result;
		}
		static ColumnLetter()
		{
			digitPattern = new Regex(Resources.StringTable.Get(10174));
		}
	}
}
