/*
 * Holds one distinct text with the number of times it was found, measures both for layout, and
 * writes or reads arrays of these to a SnowFile.
 */
using Snow;
using EntityTextSearch;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TextCounts
{
	internal struct TextCount
	{
		internal string Text;
		internal int Count;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal double[] MeasureWidths(int textHeight)
		{
			// Returns two widths: the text itself, and the count followed by resource string 2620,
			// both at the given height and factor 0.7.
			return new double[] { Geometry.GetStringWidth(Text, textHeight, 0.7), Geometry.GetStringWidth(Count.ToString() + StringTable.ResourceStrings.GetString(2620), textHeight, 0.7) };
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void Write(SnowFile file)
		{
			// Each record is a zero byte, UTF-8 text, then an Int32, and Read must consume them in
			// exactly this order.
			file.WriteByte(0);
			file.WriteText(Text, System.Text.Encoding.UTF8);
			file.WriteInt32(Count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void Read(SnowFile file)
		{
			file.ReadByte();
			Text = file.ReadText(System.Text.Encoding.UTF8);
			Count = file.ReadInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteArray(TextCount[] items, SnowFile file)
		{
			// A null array is written with length 0, so ReadArray returns an empty array rather
			// than null.
			int length = (items == null) ? 0 : items.Length;
			file.WriteInt32(length);
			for (int i = 0; i < length; i++)
			{
				items[i].Write(file);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static TextCount[] ReadArray(SnowFile file)
		{
			int length = file.ReadInt32();
			// A negative length is treated as corrupt data and throws InvalidDataException instead
			// of reading any records.
			if (length < 0) throw new System.IO.InvalidDataException();
			var items = new List<TextCount>();
			for (int i = 0; i < length; i++)
			{
				TextCount item = new TextCount();
				item.Read(file);
				items.Add(item);
			}
			return items.ToArray();
		}
	}
}
