/*
 * Simplifies a closed polyline's vertex ring so that lines and text labels can be measured against
 * its edges. The constructor copies the vertices, then removes colinear and near-duplicate points
 * and cuts short corners. All later access goes through a wrap-around indexer, so vertex i's edge
 * runs to i+1 and the last edge closes back to vertex 0. ParseTextLabel stores part specs by text
 * direction, and RecordProjections keeps, for each edge, the nearest parallel line in range.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Bases;
using Bounds;

namespace CADDraw.Tool
{
	public static class IsletArrange
	{
		/// <summary>
		/// Holds the cleaned vertex ring plus per-edge data. The projections list gets one entry
		/// per vertex only after all removals, so its indexes match the final points.
		/// </summary>
		private class PolylineSimplifier
		{
			private List<Point2d> points;

			private List<Tuple<double>> projections;

			private PartSpec? horizontalSpec;

			private PartSpec? verticalSpec;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public PolylineSimplifier(Polyline polyline, double outWidth)
			{
				this.points = new List<Point2d>();
				this.projections = new List<Tuple<double>>();
				for (int i = 0; i < polyline.NumberOfVertices; i++)
				{
					this.points.Add(polyline.GetPoint2dAt(i));
				}
				// Removes a vertex when its incoming and outgoing edges are colinear within the
				// loose tolerance of 1.0. The loop walks backwards, so removing i never shifts
				// vertices that have not been checked yet, and it stops once fewer than 3 points
				// remain.
				for (int i = this.Count - 1; i >= 0; i--)
				{
					if (this.Count < 3)
					{
						break;
					}
					Line2d line2d = new Line2d(this[i], this[i + 1]);
					Line2d line2d2 = new Line2d(this[i - 1], this[i]);
					if (line2d.IsColinearTo(line2d2, new Tolerance(1.0, 1.0)))
					{
						this.points.RemoveAt(i);
					}
				}
				// Cuts small corners: if both edges at vertex i are shorter than outWidth, the
				// neighbouring lines are extended to where they meet, and both neighbours move
				// there. The two neighbours then coincide, so the 1.0 distance pass below merges
				// them. This pass stops below 5 points.
				for (int i = this.Count - 1; i >= 0; i--)
				{
					if (this.Count < 5)
					{
						break;
					}
					Vector2d vector2d = this[i] - this[i - 1];
					if (vector2d.Length < outWidth)
					{
						vector2d = this[i] - this[i + 1];
						if (vector2d.Length < outWidth)
						{
							Point2d? value = this.FindCornerIntersection(i);
							if (value != null)
							{
								this[i + 1] = value.Value;
								this[i - 1] = value.Value;
								this.points.RemoveAt(i);
							}
						}
					}
				}
				// Drops any vertex within 1.0 of its predecessor, including the pair left by a
				// corner cut.
				for (int i = this.Count - 1; i >= 0; i--)
				{
					if (this.Count < 2)
					{
						break;
					}
					Vector2d vector2d = this[i] - this[i - 1];
					if (vector2d.Length < 1.0)
					{
						this.points.RemoveAt(i);
					}
				}
				for (int i = 0; i < this.Count; i++)
				{
					this.projections.Add(null);
				}
			}

			public int Count
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.points.Count;
				}
			}

			public Point2d this[int index]
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Wraps any index into range, for example with Count 4, index 5 gives 1 and
					// index -1 gives 3. The ring must not be empty, since index 0 with Count 0
					// never leaves the first loop.
					while (index >= this.Count)
					{
						index -= this.Count;
					}
					while (index < 0)
					{
						index += this.Count;
					}
					return this.points[index];
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					while (index >= this.Count)
					{
						index -= this.Count;
					}
					while (index < 0)
					{
						index += this.Count;
					}
					this.points[index] = value;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public PointBounds ToPointCollection()
			{
				PointBounds result = PointBounds.Empty;
				for (int i = 0; i < this.Count; i++)
				{
					// Every vertex is passed to PointBounds.DO33yV5sC4, starting from
					// PointBounds.Empty.
					result.DO33yV5sC4(this[i]);
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void ParseTextLabel(DBText dbText)
			{
				string cleanText = JointKind.xJS3E6Jnrr(dbText.TextString);
				PartSpec? partSpec = PartSpec.Extract(ref cleanText, false);
				if (partSpec == null)
				{
					return;
				}
				double rotation;
				// Subtracts π until the angle is at most π, so a rotation of 3π/2 becomes π/2.
				// Angles between π/4 and 3π/4 count as vertical, and everything else, including 0
				// and negative angles, as horizontal.
				for (rotation = dbText.Rotation; rotation > 3.141592653589793; rotation -= 3.141592653589793)
				{
				}
				if (rotation < 0.7853981633974483 || rotation > 2.356194490192345)
				{
					this.horizontalSpec = partSpec;
					return;
				}
				this.verticalSpec = partSpec;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void DrawOutline()
			{
				for (int i = 0; i <= this.Count; i++)
				{
					// Draws temporary vectors with color 5 from each vertex to the next, wrapping
					// at the end.
					Tools.WorkingEditor.DrawVector(Extend.ToPoint3d(this[i]), Extend.ToPoint3d(this[i + 1]), 5, true);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void RecordProjections(Line line)
			{
				Line2d line2d = new Line2d(Extend.ToPoint2d(line.StartPoint), Extend.ToPoint2d(line.EndPoint));
				for (int i = 0; i < this.Count; i++)
				{
					Line2d line2d2 = new Line2d(this[i + 1], this[i]);
					// value is the offset from vertex i to the line start, measured along the
					// vector that Extend.qQR3gPinba derives from the edge direction. Only lines
					// with a value between 50 and 1000 that are parallel to the edge are
					// considered.
					double value = Extend.qQR3gPinba(line2d2.Direction).DotProduct(Extend.ToPoint2d(line.StartPoint) - this[i]);
					if (value > 50.0 && value < 1000.0 && line2d.IsParallelTo(line2d2, new Tolerance(1.0, 1.0)))
					{
						// start and end place the line's endpoints along the edge, measured from
						// vertex i+1, and are swapped so that start is not greater than end.
						double start = line2d2.Direction.DotProduct(Extend.ToPoint2d(line.StartPoint) - this[i + 1]);
						double end = line2d2.Direction.DotProduct(Extend.ToPoint2d(line.EndPoint) - this[i + 1]);
						double num = start;
						if (start > end)
						{
							start = end;
							end = num;
						}
						num = 0.0;
						// The edge spans 0 to its own projected length, so this checks that the
						// line's span overlaps the edge. For each edge it keeps the smallest value
						// found.
						if (line2d2.Direction.DotProduct(this[i] - this[i + 1]) > start && num < end && (this.projections[i] == null || this.projections[i].Item1 > value))
						{
							this.projections[i] = new Tuple<double>(value);
						}
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private Point2d? FindCornerIntersection(int currentI)
			{
				// Both lines are unbounded, so the edges before and after the short corner are
				// extended. Parallel or coincident lines give no single point, and the method
				// returns null.
				Line2d line2d = new Line2d(this[currentI + 1], this[currentI + 2]);
				Line2d line2d2 = new Line2d(this[currentI - 1], this[currentI - 2]);
				Point2d[] array = line2d.IntersectWith(line2d2);
				if (array == null || array.Length != 1)
				{
					return null;
				}
				return new Point2d?(array[0]);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void DistributeLines(List<IsletArrange.LineEntry> linesX, List<IsletArrange.LineEntry> linesY, PartSpec daXian, PartSpec zhongXian, int hatchNum, string LayerName, float hatchDistance)
			{
			}
		}

		private class LineEntry
		{
		}
	}
}
