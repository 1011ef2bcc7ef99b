/*
 * Keeps a chain of plan points together with a label structure, and places a text label and arrow
 * relative to the points' bounding box. Refresh removes near-duplicate points, sets the label's
 * facing from its side of the box, and picks the point nearest the label. The chain is written to
 * and read back from an FStream in one fixed field order, and Clone copies it through that round
 * trip. It can also mirror its points, build one wall segment per point between two levels, and
 * expose its points as editable references.
 */
using GalriLio;
using Points;
using Grand;
using App.Geometry.Extensions;
using Persistence;
using Shapes;
using App.Editing.Persistence;
using SnapGeometry;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WallSegments;

namespace PolylineModel
{
	/// <summary>
	/// Подпись к оси
	/// </summary>
	internal class PointChain : IPointCollector, IStreamSerializer
	{
		/// <summary>
		/// Способ вывода
		/// </summary>
		internal BaseStruct Struct;
		/// <summary>
		/// Осевая линия
		/// </summary>
		internal Pointf[] Points;
		/// <summary>
		/// Дополнительные поля по линиям профиля
		/// </summary>
		private GripState[] gripStates;
		/// <summary>
		/// Точка привязки
		/// </summary>
		internal byte SelectedIndex;
		/// <summary>
		/// Количество повторений
		/// </summary>
		internal short FixedLength;
		/// <summary>
		/// Построенные сечения
		/// </summary>
		internal WallSegment[] Segments;
		/// <summary>
		/// Метка в плане
		/// </summary>
		internal bool IsForward;
		/// <summary>
		/// Смещение метки
		/// </summary>
		private Grand.Vector2d labelOffset;





		/// <summary>
		/// Строка
		/// </summary>
		internal string BuildLabel()
		{
			// A zero structure gives the bare representation string with no count in front.
			if (Struct.IsZero())
				return Struct.RepString;
			// The count is the number of points unless FixedLength overrides it. For example, 4
			// points with FixedLength -1 give "4" plus RepString, and FixedLength 6 gives "6" plus
			// RepString.
			int L = Points.Length;
			if (FixedLength != -1) L = FixedLength;
			return L.ToString() + Struct.RepString;
		}

		/// <summary>
		/// Строка
		/// </summary>
		internal void ParseSpec(string text)
		{
			string spec = Grand.JB.Replace(text, true);
			Grand.SlotJoinOptions? ZJ = Grand.SlotJoinOptions.Extract(ref spec, true);
			// The extracted count is kept only when it differs from the number of points. A
			// missing count, or one equal to Points.Length, stores -1, which means "use the point
			// count".
			if (ZJ != null && ZJ.Value.SL != Points.Length) FixedLength = (short)ZJ.Value.SL; else FixedLength = -1;
			// The structure is parsed from the original text, not from the spec left after
			// extraction.
			Struct = GalriLio.StructModel.ParseStruct(text, Struct.DefaultValue, false);
		}





		/// <summary>
		/// Рамка текста
		/// </summary>
		private Grand.Bound2d GetPointsBounds()
		{
			return new Grand.Bound2d(Points.Select(F => App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(F)).ToList());
		}

		/// <summary>
		/// Поверхность метка
		/// </summary>
		internal Grand.Point2d[] GetLabelLine()
		{
			// The label starts at the centre of the points' box plus the stored offset. Its width
			// is the label's character count times DefaultTextSize, so a 3-character label is
			// three text sizes wide.
			Grand.Point2d L = GetPointsBounds().MPoint + labelOffset;
			Grand.Point2d R = L + Grand.Vector2d.XAxis * (double)BuildLabel().Length * (double)VerClass.DefaultTextSize;
			return new Grand.Point2d[] { L, R };
		}

		/// <summary>
		/// Линия метки
		/// </summary>
		internal Grand.Point2d[] GetArrowPoints()
		{
			Grand.Point2d[] points = GetLabelLine();
			Grand.Vector2d vB = IsForward ? Grand.Vector2d.XAxis : -Grand.Vector2d.XAxis;
			// The arrow starts at the left end of the label when IsForward is set and at the right
			// end otherwise. It runs 40 units per label character away from the label. Both
			// results are returned in left-to-right order.
			Grand.Point2d B = points[IsForward ? 0 : 1];
			double length = 40 * BuildLabel().Length;
			Grand.Point2d P = B + vB * length;
			if (IsForward) return new Grand.Point2d[] { B, P };
			else return new Grand.Point2d[] { P, B };
		}

		/// <summary>
		/// Размер текста
		/// </summary>
		internal Grand.JoinOptions GetStructOptions()
		{
			return Struct.ToKey();
		}





		/// <summary>
		/// Конструктор
		/// </summary>
		public PointChain()
		{
			Struct = new BaseStruct();
			Points = null;
			gripStates = null;
			SelectedIndex = 0;
			FixedLength = -1;
			Segments = null;
			IsForward = false;
			labelOffset = new Vector2d();
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		internal PointChain(Pointf[] points, BaseStruct BaseStruct)
		{
			Struct = new BaseStruct();
			Points = null;
			gripStates = null;
			SelectedIndex = 0;
			FixedLength = -1;
			Segments = null;
			IsForward = false;
			labelOffset = new Vector2d();
			// ToArray gives the chain its own array, so later edits do not touch the caller's
			// array.
			Points = points.ToArray();
			Struct = BaseStruct.Copy();
		}

		/// <summary>
		/// Записываем поля
		/// </summary>
		internal void Refresh(bool moveLabel = false)
		{
			Grand.Bound2d bounds = GetPointsBounds();
			// When asked, the label is moved to a fixed offset past the upper-right corner of the
			// points' box.
			if (moveLabel) SetOffsetFrom(bounds.X2 + 165.9588, bounds.Y2 + 255.27105712890625);
			Grand.Point2d[] labelLine = GetLabelLine();
			Grand.Point2d center = bounds.MPoint;
			Grand.Point2d Mid = labelLine[0].Mid(labelLine[1]);
			// The label faces forward when its midpoint lies right of the points' centre.
			IsForward = Mid.X > center.X;
			for (int i = 0; i < Points.Length; i++)
			{
				for (int j = i + 1; j < Points.Length; j++)
				{
					// Points within tolerance 11 of an earlier point are removed. j is stepped
					// back so the element that shifts into slot j is also checked. Grip states are
					// dropped because their indices no longer match the points.
					if (Points[i].Equals(Points[j], 11d))
					{
						App.Geometry.Extensions.GeometryHelpers.RemoveAtIndex(ref Points, j--);
						gripStates = null;
					}
				}
			}
			// SelectedIndex becomes the point nearest the label end that faces the points: the
			// left end when forward, the right end otherwise. With no points it keeps its old
			// value.
			double Min = Double.MaxValue;
			Grand.Point2d[] labelPoints = GetLabelLine();
			Grand.Pointf anchor = App.Geometry.Extensions.GeometryHelpers.ToPointf(labelPoints[IsForward ? 0 : 1]);
			for (int i = 0; i < Points.Length; i++)
			{
				double L = (Points[i] - anchor).Length();
				if (L < Min)
				{
					SelectedIndex = (byte)i;
					Min = L;
				}
			}
		}

		/// <summary>
		/// Поправка метки
		/// </summary>
		internal void SetOffsetFrom(double x, double y)
		{
			// The offset is the target minus the box centre, so GetLabelLine then starts exactly
			// at (x, y).
			labelOffset = new Grand.Point2d(x, y) - GetPointsBounds().MPoint;
		}

		/// <summary>
		/// Добавить или изменить номер линии текущего профиля
		/// </summary>
		/// <param name="state"></param>
		internal void AddOrReplaceLabel(GripState state)
		{
			// Entries are matched by Index: a match is replaced in place, otherwise the state is
			// appended.
			if (gripStates == null || 0 == gripStates.Length)
				gripStates = new GripState[] { state };
			else
			{
				for (int i = 0; i < gripStates.Length; i++)
				{
					if (gripStates[i].Index == state.Index)
					{
						gripStates[i] = state;
						return;
					}
				}
				App.Geometry.Extensions.GeometryHelpers.AppendItem(ref gripStates, state);
			}
		}

		/// <summary>
		/// Отдать номер
		/// </summary>
		internal GripState FindLabel(int n)
		{
			int count = gripStates == null ? 0 : gripStates.Length;
			for (int i = 0; i < count; i++)
			{
				if (gripStates[i].Index == n)
				{
					return gripStates[i];
				}
			}
			// GripState.Empty is returned when no entry has that index, including when the list is
			// null.
			return GripState.Empty;
		}

		/// <summary>
		/// Прочитать с диска
		/// </summary>
		public void WriteTo(FStream stream)
		{
			// This method reads, despite its name. The leading byte is a format flag, and when it
			// is above zero a 16-bit count of grip states follows. The field order must mirror
			// ReadFrom exactly.
			int _StructType = stream.ReadByte();
			SelectedIndex = stream.ReadByte();
			Struct = new BaseStruct();
			Struct.ReadFile(stream);
			Points = App.Geometry.Extensions.GeometryHelpers.ReadPointfs(stream).ToArray();
			FixedLength = stream.ReadInt16();
			IsForward = stream.ReadBool();
			labelOffset = stream.ReadVector2d();
			if (_StructType > 0)
			{
				int L = stream.ReadInt16();
				gripStates = new GripState[L];
				for (int i = 0; i < L; i++)
				{
					GripState y;
					y = new GripState();
					y.Load(stream);
					gripStates[i] = y;
				}
			}
		}

		/// <summary>
		/// Записать на диск
		/// </summary>
		public void ReadFrom(FStream stream)
		{
			// This method writes, despite its name. The flag is always 1, so a grip-state count,
			// possibly zero, always follows.
			stream.WriteByte((byte)1);
			stream.WriteByte(SelectedIndex);
			Struct.WriteFile(stream);
			App.Geometry.Extensions.GeometryHelpers.WritePointfs(stream, Points);
			stream.WriteInt16(FixedLength);
			stream.WriteBool(IsForward);
			stream.WriteVector2d(labelOffset);
			int Len = gripStates == null ? 0 : gripStates.Length;
			stream.WriteInt16((short)Len);
			for (int i = 0; i < Len; i++)
			{
				gripStates[i].Save(stream);
			}
		}

		/// <summary>
		/// Удаление данных
		/// </summary>
		public void Clear()
		{
			// After Clear, any method that uses Points or Struct would hit null references.
			Struct = null;
			Points = null;
			Segments = null;
		}

		/// <summary>
		/// Клонироваться
		/// </summary>
		internal PointChain Clone()
		{
			// Cloning serializes into an in-memory SnowFile, rewinds it and reads it into a new
			// chain. Segments are not serialized, so the copy has none.
			Snow.SnowFile file = new Snow.SnowFile();
			ReadFrom(file);
			file.Position = 0;
			PointChain Text = new PointChain();
			Text.WriteTo(file);
			file.Close();
			return Text;
		}





		/// <summary>
		/// Отражение точек
		/// </summary>
		internal void Transform(Pointf origin, Vectorf direction)
		{
			for (int i = 0; i < Points.Length; i++)
			{
				Points[i] = App.Geometry.Extensions.GeometryHelpers.ReflectAcrossLine(Points[i], origin, direction);
			}
			// Refresh(true) moves the label back beside the mirrored points and recomputes facing
			// and SelectedIndex.
			Refresh(true);
		}





		/// <summary>
		/// Построить сечения
		/// </summary>
		internal void BuildSegments(int[] levels, List<SnapLine> lines, int mode)
		{
			// Segments are rebuilt from scratch on every call.
			Segments = new WallSegment[0];
			int L = Points.Length;
			bool InstanceType = mode < 3;
			int T = FixedLength;
			// T segments are built. When FixedLength exceeds the point count, the last point
			// repeats: 3 points with FixedLength 5 use indices 0, 1, 2, 2, 2. A smaller
			// FixedLength uses only the first T points.
			if (T == -1) T = L;
			for (int i = 0; i < T; i++)
			{
				int pointIndex = i >= L ? L - 1 : i;
				Grand.Point2d point = App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(Points[pointIndex]);
				// levels needs at least two entries, which give the segment's two ends. Modes
				// below 3 use the Z-based conversion, and other modes use the rotated one.
				Grand.Point3d Ry = InstanceType ? App.Geometry.Extensions.GeometryHelpers.ToPoint3dWithZ(point, levels[0]) : App.Geometry.Extensions.GeometryHelpers.ToPoint3dRotated(point, levels[0]);
				Grand.Point3d Ry2 = InstanceType ? App.Geometry.Extensions.GeometryHelpers.ToPoint3dWithZ(point, levels[1]) : App.Geometry.Extensions.GeometryHelpers.ToPoint3dRotated(point, levels[1]);
				WallSegment segment = new WallSegment(Ry, Ry2, GetStructOptions());
				if (InstanceType)
				{
					// Only modes below 3 get an extension direction. Mode 1 passes +1 and the
					// other modes pass -1.
					Grand.Vector2d normal = SnapLine.SnapDirectionOrDefault(lines, point, mode == 1 ? 1 : -1);
					segment.ExtensionDirection = normal.To3d();
				}
				App.Geometry.Extensions.GeometryHelpers.AppendItem<WallSegment>(ref Segments, segment);
			}
		}





		/// <summary>
		/// Рамка текста
		/// </summary>
		internal Grand.Bound2d ComputeBounds()
		{
			// The box covers both the label line and every point.
			Grand.Bound2d bounds = new Grand.Bound2d(GetLabelLine());
			for (int i = 0; i < Points.Length; i++)
			{
				bounds.Add(App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(Points[i]));
			}
			return bounds;
		}





		/// <summary>
		/// Точки
		/// </summary>
		public void Collect(List<OffsetPointSolver> points)
		{
			for (int i = 0; i < Points.Length; i++)
			{
				// Each reference holds the array that Points refers to at collection time, and
				// writes go into that array.
				points.Add(new ArrayPointRef(Points, i));
			}
		}
		/// <summary>
		/// Reads and writes one slot of a point array, so a solver can move a point in place.
		/// </summary>
		private class ArrayPointRef : OffsetPointSolver
		{
			private Pointf[] points;
			private int index;
			internal ArrayPointRef(Pointf[] points, int index)
			{
				this.points = null;
				this.index = 0;
				this.points = points;
				this.index = index;
			}
			internal override Pointf ComputeTargetDistance()
			{
				return points[index];
			}
			internal override void OnPointPlaced(Pointf point)
			{
				points[index] = point;
			}
		}
	}
}
