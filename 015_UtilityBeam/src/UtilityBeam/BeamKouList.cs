/*
 * Holds BeamKou items that are placed along a chain of Ridge objects, each at a distance
 * (dibaTheta) measured from the first ridge. DrawBeams and AddGrips walk the chain in the same way
 * to find each item's start point. Drawing tags each text with an array {objectIndex, -2, field,
 * text, itemIndex}, and ApplyEdit later reads fields 2 and 4 of that array to pick the value to
 * change and the item to change. Items are edited in a local and then stored back through the
 * indexer. The list is written as a UInt16 count followed by its items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using Snow;

using Grand;

using BeamSettings;


namespace UtilityBeam
{
	public class BeamKouList : List<BeamKou>, IFileObject
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BeamKouList() { }


		/**
		 * 绘制
		 */
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void DrawBeams(Geometry geometry, Ridge firstRidge, int objectIndex)
		{
			if (Count == 0) return;
			geometry.SetColor(Color.Magenta);
			for (int index = 0; index < Count; index++)
			{
				BeamKou kou = this[index];
				Ridge ridge = firstRidge;
				// Walks the ridges, subtracting lengths until the distance falls inside one. For
				// example, with ridges of 1000 and 800 and dibaTheta 1300, 300 is left over, so
				// the start is 300 along the second ridge. If the distance runs past the last
				// linked ridge, the start is clamped to that ridge's End.
				double remaining = kou.dibaTheta;
				Point2d start = default(Point2d);
				while (remaining >= 0 && ridge != null)
				{
					if (remaining - ridge.Length <= 0)
					{
						Vector2d direction = ridge.GetNormal();
						start = ridge.Start + direction * remaining;
						remaining = 0;
						break;
					}
					remaining -= ridge.Length;
					if (!(ridge.RightObject is Ridge))
					{
						start = ridge.End;
						break;
					}
					ridge = (Ridge)ridge.RightObject;
				}
				// Only a null firstRidge reaches this check, and such items are skipped.
				if (ridge == null) continue;
				Vector2d axis = ridge.GetNormal();
				Vector2d side = axis.Rotate90() * ridge.Width * 0.5;
				// Id is used here as the length along the axis from start to end.
				Point2d end = start + axis * kou.Id;
				//绘制
				for (int step = 0; step < 3; step++)
				{
					Point2d startMark = start - axis * ((double)step * 50d);
					Point2d endMark = end + axis * ((double)step * 50d);
					geometry.DrawPolyline(new Point2d[] { startMark + side, startMark - side }, 4);
					geometry.DrawPolyline(new Point2d[] { endMark + side, endMark - side }, 4);
				}
				if (kou.IsRestraint())
				{
					// The polyline is drawn 10 inside one edge and holds six points: Slide tail,
					// kink of 100 outward, start, end, kink, Slide tail. Points 4 and 5 are used
					// for the leader that follows.
					side = axis.Rotate90() * (ridge.Width * 0.5 - 10);
					Point2d innerStart = start - side;
					Point2d innerEnd = end - side;
					List<Point2d> points = new List<Point2d> { innerStart, innerEnd };
					points.Insert(0, innerStart - axis * 100 + side * 2);
					points.Insert(0, points[0] - axis * kou.Slide);
					points.Add(innerEnd + axis * 100 + side * 2);
					points.Add(points.Last() + axis * kou.Slide);
					geometry.DrawPolyline(points, 4);
					points = new List<Point2d>() { points[4].Mid(points[5]) };
					points.Add(points[0] + axis.Rotate(Math.PI * 0.3) * 200);
					points.Add(points[1] + axis * 300);
					geometry.DrawPolyline(points, 2);
					// Field 0 is the length text, which ApplyEdit case 0 parses back.
					geometry.EditText(new object[] { objectIndex, -2, 0, kou.Length.ToString(), index });
					Geometry.DrawLineString(geometry, kou.Length.RepString, points[1], points[2], 150, 10, VerClass.EffectiveScale());
				}
				// Field 1 is this label, which ApplyEdit case 1 handles.
				geometry.EditText(new object[] { objectIndex, -2, 1, kou.Tesuri, index });
				Point3d textPoint = start.Mid(end).To3d();
				geometry.DrawString(kou.Tesuri1 ?? "", textPoint, 150, axis.Angle(), VerClass.EffectiveScale(), kou.IsRestraint() ? 5 : 1);
				if (!kou.IsRestraint())
				{
					geometry.EditText(new object[] { objectIndex, -2, 2, "箭头向内", index });
					geometry.DrawString("箭头向内", textPoint, 150, axis.Angle(), VerClass.EffectiveScale(), 9);
				}
			}
		}


		/**
		 * 编辑
		 */
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ApplyEdit(string text, object tag, int objectIndex)
		{
			object[] values = (object[])tag;
			int itemIndex = (int)values[4];
			// A stale tag whose item index is out of range is ignored.
			if (Count <= itemIndex) return;
			BeamKou kou = this[itemIndex];
			bool removed = false;
			text = JB.Replace(text, true);
			switch ((int)values[2])
			{
				case 0:
					if (text == "最近24M")
					{
						kou.Length = default(SL_JB_ZJ);
					}
					else
					{
						kou.Length = (SL_JB_ZJ)text;
					}
					// A length of zero also clears the restraint flag.
					if (kou.Length.SL == 0) kou.SetRestraint(false);
					kou.CalUp();
					break;
				case 1:
					// Text of the form "1-N" sets the span to N directly. Any other text goes to
					// Tesuri1, which reads the count and grade.
					Regex pattern = new Regex(@"^1-(\d+)");
					// The pattern allows only digits, so int.Parse gets a non-negative number. The
					// ushort cast then wraps any value above 65535.
					if (pattern.IsMatch(text))
					{
						Match match = pattern.Match(text);
						int value = int.Parse(match.Groups[1].Value);
						if (value < 0)
						{
							kou.dibaTheta += kou.Id + value;
							value = Math.Abs(value);
						}
						kou.Id = (ushort)value;
					}
					else
					{
						kou.Tesuri1 = text;
					}
					break;
				case 2:
					// After RemoveAt, itemIndex points to a different item or past the end, so the
					// write-back below is skipped.
					if (text == "删除")
					{
						RemoveAt(itemIndex);
						removed = true;
					}
					else
					{
						SL_JB_ZJ spec = (SL_JB_ZJ)text;
						// The spec is applied and the restraint set only when both parts are
						// non-zero. Otherwise the item is left as it was.
						if (spec.SL > 0 && spec.ZJ.ToInt32() != 0)
						{
							kou.Length = spec;
							kou.SetRestraint(true);
							kou.CalUp();
						}
					}
					break;
			}
			if (!removed) this[itemIndex] = kou;
		}


		/**
		 * 获取点
		 */
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void AddGrips(List<Grip> list, Ridge firstRidge, int objectIndex)
		{
			if (Count == 0) return;
			for (int index = 0; index < Count; index++)
			{
				BeamKou kou = this[index];
				Ridge ridge = firstRidge;
				double remaining = kou.dibaTheta;
				Point2d start = default(Point2d);
				while (remaining >= 0 && ridge != null)
				{
					if (remaining - ridge.Length <= 0)
					{
						Vector2d direction = ridge.GetNormal();
						start = ridge.Start + direction * remaining;
						remaining = 0;
						break;
					}
					remaining -= ridge.Length;
					if (!(ridge.RightObject is Ridge))
					{
						start = ridge.End;
						break;
					}
					ridge = (Ridge)ridge.RightObject;
				}
				if (ridge == null) continue;
				Vector2d axis = ridge.GetNormal();
				Vector2d side = axis.Rotate90() * ridge.Width * 0.5;
				Point2d end = start + axis * kou.Id;
				// Only restraint items get a grip. It sits near the leader drawn in DrawBeams and
				// carries the item index so a move can find the item again.
				if (kou.IsRestraint())
				{
					Point2d gripPoint = end + side + axis * (double)kou.Slide * 0.5 + axis.Rotate(Math.PI * 0.3) * 200 + axis * 200;
					list.Add(new BeamKouMoveGrip(gripPoint.To3d(), objectIndex, index));
				}
			}
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetSectionValue(int value)
		{
			if (Count == 0) return;
			for (int index = 0; index < Count; index++)
			{
				BeamKou kou = this[index];
				// Only restraint items are updated. The others keep their current setting.
				if (!kou.IsRestraint()) continue;
				kou.SetYei(GeometryHelpers.UserSettings.IsBend45(value));
				this[index] = kou;
			}
		}


		/**
		 * 添加
		 */
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddOrMerge(BeamKou item)
		{
			// The item goes into the first existing entry that accepts it through TryMerge, or is
			// appended if none does.
			for (int index = 0; index < Count; index++)
			{
				BeamKou existing = this[index];
				if (existing.TryMerge(item))
				{
					this[index] = existing;
					return;
				}
			}
			Add(item);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void MergeFrom(BeamKouList other)
		{
			if (other == null) return;
			other.ForEach(AddFromOther);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool MatchAndRemove(BeamKouList other)
		{
			// Lists of different sizes never match. Otherwise each item removes the first item of
			// other it merges with, and is itself removed. Both lists are changed even if the
			// result is false.
			if (Count != other.Count) return false;
			for (int index = 0; index < Count; index++)
			{
				bool matched = false;
				for (int otherIndex = 0; otherIndex < other.Count; otherIndex++)
				{
					matched = this[index].TryMerge(other[otherIndex]);
					if (matched)
					{
						other.RemoveAt(otherIndex);
						break;
					}
				}
				// Stepping back one index revisits the slot that now holds the next item.
				if (matched) RemoveAt(index--);
			}
			return Count == 0;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(IWriteObject writer)
		{
			writer.WriteUInt16((ushort)Count);
			for (int index = 0; index < Count; index++) this[index].Write(writer);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Read(IReadObject reader)
		{
			// Items are appended to whatever the list already holds, because nothing is cleared
			// first.
			ushort count = reader.ReadUInt16();
			while (count > 0)
			{
				Add(reader.ReadObject<BeamKou>());
				count--;
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddFromOther(BeamKou item) => AddOrMerge(item);
	}
}
