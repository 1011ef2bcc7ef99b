/*
 * Converts a polyline and its xdata values into one binary record: a name followed by a chain of
 * line and text segments. The constructor walks the polyline spans. Each span with nonzero width
 * becomes a LineSegment, and TextSegments record the gaps: a leading distance, the spacing between
 * line segments, and a trailing distance. Xdata strings at indices 4 to 9 are then split into
 * per-line lists that fill labels, tags, angles and marks. ComputeHeader supplies a sort key from
 * xdata[2], and Write serializes the name and segments in order.
 */
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
namespace PolylineWidthData
{
	internal class PolylineWidthEncoder
	{
		private class EncodedSegment
		{
			public int Length;

			public EncodedSegment Previous;

			public EncodedSegment Next;

			/// <summary>
			/// The base writes nothing, so each subclass must write its own type byte (0 text, 1
			/// line) followed by its fields.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual void WriteBody(BinaryWriter writer)
			{
			}
		}

		private class TextSegment : EncodedSegment
		{
			public string NextLabel;

			public string PreviousLabel;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public TextSegment()
			{
				NextLabel = "";
				PreviousLabel = "";
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public TextSegment(int length)
			{
				NextLabel = "";
				PreviousLabel = "";
				Length = length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void WriteBody(BinaryWriter writer)
			{
				writer.Write((byte)0);
				writer.Write(Length);
				Plus.UserPrompts.WriteText(writer, NextLabel, Encoding.UTF8);
				Plus.UserPrompts.WriteText(writer, PreviousLabel, Encoding.UTF8);
			}
		}

		private class LineSegment : EncodedSegment
		{
			public Point2d StartPoint;

			public Point2d EndPoint;

			public int Offset;

			public int Width;

			public string Label;

			public string Tag;

			public string Angle;

			public string Marks;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public LineSegment()
			{
				Label = "";
				Tag = "";
				Angle = "";
				Marks = "";
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public LineSegment(Point2d start, Point2d end, int width)
			{
				Label = "";
				Tag = "";
				Angle = "";
				Marks = "";
				StartPoint = start;
				EndPoint = end;
				Width = width;
				Vector2d vector2d = start - end;
				// The distance is truncated toward zero, so a span of length 3.9 stores 3, and the
				// direction of the subtraction does not affect it.
				Length = (int)vector2d.Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool IsParallelTo2(LineSegment other)
			{
				// A tolerance of 1.0 for both points and vectors makes the parallel test loose.
				return new LineSegment2d(StartPoint, EndPoint).IsParallelTo(new LineSegment2d(other.StartPoint, other.EndPoint), new Tolerance(1.0, 1.0));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Vector2d GetUnitNormal()
			{
				// Despite the name, this is the unit direction from start to end, so dot products
				// with it measure distance along the segment.
				Vector2d result = EndPoint - StartPoint;
				return result.GetNormal();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void WriteBody(BinaryWriter writer)
			{
				writer.Write((byte)1);
				writer.Write(Length);
				writer.Write(Width);
				writer.Write(Offset);
				Plus.UserPrompts.WriteText(writer, Label, Encoding.UTF8);
				Plus.UserPrompts.WriteText(writer, Tag, Encoding.UTF8);
				// Val parses the leading numeric part as a double, so text that is not a number
				// writes 0.0.
				writer.Write(Microsoft.VisualBasic.Conversion.Val(Angle));
				if (Marks == "")
				{
					writer.Write(0);
					return;
				}
				string marks = Marks;
				string[] separator = new string[1]
				{
					Resources.StringTable.hsQUYfKccX(7206)
				};
				// Each entry must have at least two comma-separated parts, written as ints. An
				// optional third part becomes text, and otherwise a ushort zero is written.
				string[] array = marks.Split(separator, StringSplitOptions.None);
				writer.Write(array.Length);
				int i = 0;
				for (int num = array.Length; i < num; i++)
				{
					string text = array[i];
					char[] separator2 = new char[1]
					{
						','
					};
					string[] array2 = text.Split(separator2);
					writer.Write((int)Microsoft.VisualBasic.Conversion.Val(array2[0]));
					writer.Write((int)Microsoft.VisualBasic.Conversion.Val(array2[1]));
					if (array2.Length > 2)
					{
						Plus.UserPrompts.WriteText(writer, array2[2], Encoding.UTF8);
					}
					else
					{
						writer.Write((ushort)0);
					}
				}
			}
		}

		private Autodesk.AutoCAD.DatabaseServices.Polyline polyline;

		private Autodesk.AutoCAD.DatabaseServices.TypedValue[] xdata;

		/// <summary>
		/// Sort key from ComputeHeader, read by the caller when ordering records.
		/// </summary>
		internal int Header;

		private string name;

		private List<EncodedSegment> segments;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal PolylineWidthEncoder(Autodesk.AutoCAD.DatabaseServices.Polyline polyline, Autodesk.AutoCAD.DatabaseServices.TypedValue[] xdata)
		{
			name = "";
			segments = new List<EncodedSegment>();
			this.polyline = polyline;
			this.xdata = xdata;
			// Computed from the raw xdata[2] before the name is rewritten below.
			Header = ComputeHeader();
			name = ((string)this.xdata[2].Value).Replace(Resources.StringTable.hsQUYfKccX(7106), Resources.StringTable.hsQUYfKccX(7114));
			name = Plus.ColumnLetter.ReplaceDigitsWithLetters(name);
			int num = this.polyline.NumberOfVertices;
			// With fewer than three vertices no segments are built, so Write emits only the name
			// and a count of 0.
			if (num < 3)
			{
				return;
			}
			List<TextSegment> list = new List<TextSegment>();
			List<LineSegment> list2 = new List<LineSegment>();
			LineSegment previous = null;
			// Spans whose end width truncates to 0 are skipped, so they produce neither a line
			// segment nor a gap.
			for (int num2 = 0; num2 < num - 1; num2++)
			{
				int endWidthAt = (int)this.polyline.GetEndWidthAt(num2);
				if (endWidthAt == 0)
				{
					continue;
				}
				Point2d point2dAt = this.polyline.GetPoint2dAt(num2);
				Point2d point2dAt2 = this.polyline.GetPoint2dAt(num2 + 1);
				LineSegment segment = new LineSegment(point2dAt, point2dAt2, endWidthAt);
				// The leading gap is the distance of vertex 0 along span 1's direction. For a span
				// from (0,0) to (10,0) with vertex 0 at (-4,3), it is |-4| = 4.
				if (num2 == 1)
				{
					Point2d point2dAt3 = this.polyline.GetPoint2dAt(num2 - 1);
					Vector2d vector2d = segment.GetUnitNormal();
					endWidthAt = (int)Math.Abs(vector2d.DotProduct(point2dAt3 - segment.StartPoint));
					TextSegment textSegment = new TextSegment(endWidthAt);
					segments.Add(textSegment);
					list.Add(textSegment);
				}
				// Every line segment after the first is preceded by a gap text, so two line
				// segments are never adjacent.
				if (previous != null)
				{
					Vector2d vector2d2 = point2dAt - previous.EndPoint;
					endWidthAt = (int)vector2d2.Length;
					TextSegment textSegment2 = new TextSegment(endWidthAt);
					segments.Add(textSegment2);
					list.Add(textSegment2);
					// For parallel spans, the offset is the gap's component across the direction,
					// and magnitudes of 10 or less are left at 0.
					if (segment.IsParallelTo2(previous))
					{
						Vector2d vector2d3 = Plus.Extend.Perpendicular(segment.GetUnitNormal());
						int offset = (int)vector2d3.DotProduct(previous.EndPoint - segment.StartPoint);
						if (Math.Abs(offset) > 10)
						{
							segment.Offset = offset;
						}
					}
				}
				segments.Add(segment);
				list2.Add(segment);
				// At span n-3 the trailing gap is measured from vertex n-1, and the loop ends, so
				// the last span never becomes a line segment. With 5 vertices this happens at span
				// 2. If that span has zero width, the continue above skips this and span n-2 is
				// examined.
				if (num2 == num - 3)
				{
					Point2d point2dAt4 = this.polyline.GetPoint2dAt(num2 + 2);
					Vector2d vector2d4 = segment.GetUnitNormal();
					endWidthAt = (int)Math.Abs(vector2d4.DotProduct(point2dAt4 - segment.EndPoint));
					TextSegment textSegment3 = new TextSegment(endWidthAt);
					segments.Add(textSegment3);
					list.Add(textSegment3);
					break;
				}
				previous = segment;
			}
			// Linking lets each line segment reach the text segments on either side of it for
			// labeling.
			for (int i = 0; i < segments.Count - 1; i++)
			{
				segments[i].Next = segments[i + 1];
				segments[i + 1].Previous = segments[i];
			}
			// Indices 4 to 9 hold per-line lists. The angle list at 7 is not passed through
			// ReplaceDigitsWithLetters.
			string text = (string)this.xdata[4].Value;
			string text2 = (string)this.xdata[5].Value;
			string text3 = (string)this.xdata[6].Value;
			string text4 = (string)this.xdata[7].Value;
			string text5 = (string)this.xdata[8].Value;
			string text6 = (string)this.xdata[9].Value;
			text = Plus.ColumnLetter.ReplaceDigitsWithLetters(text);
			text2 = Plus.ColumnLetter.ReplaceDigitsWithLetters(text2);
			text3 = Plus.ColumnLetter.ReplaceDigitsWithLetters(text3);
			text5 = Plus.ColumnLetter.ReplaceDigitsWithLetters(text5);
			text6 = Plus.ColumnLetter.ReplaceDigitsWithLetters(text6);
			string previousLabelText = text;
			string[] separator = new string[1]
			{
				Resources.StringTable.hsQUYfKccX(7120)
			};
			string[] array = previousLabelText.Split(separator, StringSplitOptions.None);
			string nextLabelText = text2;
			string[] separator2 = new string[1]
			{
				Resources.StringTable.hsQUYfKccX(7128)
			};
			string[] array2 = nextLabelText.Split(separator2, StringSplitOptions.None);
			string labelText = text3;
			string[] separator3 = new string[1]
			{
				Resources.StringTable.hsQUYfKccX(7136)
			};
			string[] array3 = labelText.Split(separator3, StringSplitOptions.None);
			string angleText = text4;
			string[] separator4 = new string[1]
			{
				Resources.StringTable.hsQUYfKccX(7144)
			};
			string[] array4 = angleText.Split(separator4, StringSplitOptions.None);
			string tagText = text5;
			char[] separator5 = new char[1]
			{
				'\t'
			};
			string[] array5 = tagText.Split(separator5);
			string markText = text6;
			char[] separator6 = new char[1]
			{
				'\t'
			};
			string[] array6 = markText.Split(separator6);
			int j = 0;
			for (int num3 = list2.Count; j < num3; j++)
			{
				LineSegment lineSegment = list2[j];
				// The j-th entries go to the texts before and after the j-th line segment. A gap
				// shared by lines j and j+1 takes NextLabel from j and PreviousLabel from j+1.
				// Missing entries leave "" and extra entries are ignored.
				if (lineSegment.Previous != null && j < array.Length)
				{
					((TextSegment)lineSegment.Previous).PreviousLabel = array[j];
				}
				if (lineSegment.Next != null && j < array2.Length)
				{
					((TextSegment)lineSegment.Next).NextLabel = array2[j];
				}
				if (j < array3.Length)
				{
					lineSegment.Label = array3[j];
				}
				if (j < array4.Length)
				{
					lineSegment.Angle = array4[j];
				}
				if (j < array5.Length)
				{
					lineSegment.Tag = array5[j];
				}
				if (j < array6.Length)
				{
					lineSegment.Marks = array6[j];
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int ComputeHeader()
		{
			// The category defaults to 2 and is set by the first matching pattern, tested in the
			// order 0, 1, 5, 4, 3.
			int num = 2;
			string input = (string)xdata[2].Value;
			if (Regex.IsMatch(input, Resources.StringTable.hsQUYfKccX(7152)))
			{
				num = 0;
			}
			else if (Regex.IsMatch(input, Resources.StringTable.hsQUYfKccX(7160)))
			{
				num = 1;
			}
			else if (Regex.IsMatch(input, Resources.StringTable.hsQUYfKccX(7168)))
			{
				num = 5;
			}
			else if (Regex.IsMatch(input, Resources.StringTable.hsQUYfKccX(7178)))
			{
				num = 4;
			}
			else if (Regex.IsMatch(input, Resources.StringTable.hsQUYfKccX(7188)) || Regex.IsMatch(input, Resources.StringTable.hsQUYfKccX(7198)))
			{
				num = 3;
			}
			// The digits after the first 'L' are appended to a seed of 2, so "L15" gives 215 and a
			// name with no 'L' gives 2.
			int num2 = 2;
			bool flag = false;
			for (int i = 0; i < input.Length; i++)
			{
				char c = input[i];
				if (!flag && c == 'L')
				{
					flag = true;
				}
				else if (flag)
				{
					if (c < '0' || c > '9')
					{
						break;
					}
					num2 = num2 * 10 + Microsoft.VisualBasic.Conversion.Val(c);
				}
			}
			// The category occupies the high byte. For example, category 1 with "L15" gives
			// 16777216 + 215 = 16777431.
			int num3 = (num << 24) + num2;
			return num3;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Write(BinaryWriter writer)
		{
			// Record layout: the name text, an int32 segment count, then each segment's body in
			// chain order.
			Plus.UserPrompts.WriteText(writer, name, Encoding.UTF8);
			writer.Write(segments.Count);
			int i = 0;
			for (int count = segments.Count; i < count; i++)
			{
				segments[i].WriteBody(writer);
			}
		}
	}
}
