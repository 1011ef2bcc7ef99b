using System;
using System.Text.RegularExpressions;

namespace Plus
{
	/// <summary>
	/// A bar code without its count: the tag letter and the level, e.g. "B12" (see ParsedMeasure,
	/// which adds ".n"). Two values are equal when tag and level are.
	/// </summary>
	public struct TaggedWeight
	{
		public ColumnLetter Tag;

		public Level Weight;

		/// <summary>Same leading letters-then-digits form that ParsedMeasure reads.</summary>
		private static readonly Regex re = new Regex(@"^(?<letters>[a-zA-Z]+)(?<numbers>\d+)");

		public TaggedWeight(ColumnLetter tag, Level weight)
		{
			Tag = tag;
			Weight = weight;
		}

		/// <summary>
		/// Reads the code at the start of str; null when there is none. With remove set, the code is
		/// cut from str so the rest can be read next.
		/// </summary>
		public static TaggedWeight? Extract(ref string str, bool remove)
		{
			if (string.IsNullOrEmpty(str)) return null;
			Match m = re.Match(str);
			if (!m.Success) return null;
			TaggedWeight result = new TaggedWeight(m.Groups["letters"].Value, float.Parse(m.Groups["numbers"].Value));
			if (remove) str = str.Substring(m.Length);
			return result;
		}

		public static bool operator ==(TaggedWeight a, TaggedWeight b)
		{
			return a.Tag == b.Tag && a.Weight == b.Weight;
		}

		public static bool operator !=(TaggedWeight a, TaggedWeight b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is TaggedWeight && (TaggedWeight)obj == this;
		}

		public override int GetHashCode()
		{
			return Tag.GetHashCode() ^ Weight.GetHashCode();
		}

		public override string ToString()
		{
			return Tag.ToString() + Weight.ToString();
		}
	}
}
