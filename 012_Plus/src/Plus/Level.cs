using System;
using System.Globalization;

namespace Plus
{
	/// <summary>
	/// The number part of a bar code such as the 12 in "B12": a float that converts from float
	/// (and so from int), compares by value and prints without trailing zeros. 0 means no value.
	/// </summary>
	public struct Level
	{
		private readonly float value;

		private Level(float v)
		{
			value = v;
		}

		public static implicit operator Level(float v)
		{
			return new Level(v);
		}

		public static implicit operator float(Level v)
		{
			return v.value;
		}

		/// <summary>Rounds to the nearest whole number (12.5 gives 13).</summary>
		public int ToInt32()
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}

		public static bool operator ==(Level a, Level b)
		{
			return a.value == b.value;
		}

		public static bool operator !=(Level a, Level b)
		{
			return a.value != b.value;
		}

		public override bool Equals(object obj)
		{
			return obj is Level && ((Level)obj).value == value;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override string ToString()
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
