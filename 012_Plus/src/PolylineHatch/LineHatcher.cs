/*
 * Draws labelled runs of parallel lines across room outlines the user picks in the drawing.
 * HatchSelectedRegions prompts for points, and GetBoundaryAt turns the polyline around each point
 * into a BoundaryPolygon. That polygon also takes pattern ranges from text inside it and wall
 * offsets from nearby parallel lines. Each polygon clips a grid of vertical and horizontal
 * HatchLines to its inside spans. The merge methods join overlapping pieces on the same row and
 * set their end offsets. AddLinesToDrawing groups neighbouring rows into LineChains and appends
 * one curve per line or chain to model space, all inside one transaction that is committed at the
 * end.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

namespace PolylineHatch
{
	static class LineHatcher
	{
		/// <summary>
		/// Closed outline with wrap-around vertex indexing, per-edge wall offsets and optional
		/// pattern ranges that override the caller's defaults.
		/// </summary>
		class BoundaryPolygon
		{
			List<Point2d> points;
			/// <summary>
			/// Slot i belongs to the edge from vertex i to i+1; null means no parallel line was
			/// recorded, otherwise Item1 holds the smallest accepted perpendicular distance.
			/// </summary>
			List<Tuple<double>> edgeOffsets;
			Cells.CellRange? horizontalRange;
			Cells.CellRange? verticalRange;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public BoundaryPolygon(Polyline a, double b)
			{
				points = new List<Point2d>();
				edgeOffsets = new List<Tuple<double>>();

				horizontalRange = null;
				verticalRange = null;

				for (int i = 0; i < a.NumberOfVertices; i++)
				{
					points.Add(a.GetPoint2dAt(i));
				}

				// remove straight pionts
				for (int i = Count - 1; i >= 0; i--)
				{
					if (Count < 3) break;

					var line1 = new Line2d(this[i], this[i+1]);
					var line2 = new Line2d(this[i-1], this[i]);

					if (line1.IsColinearTo(line2, new Tolerance(1, 1)))
					{
						points.RemoveAt(i);
					}
				}

				// remove middle points
				for (int i = Count - 1; i >= 0; i--)
				{
					// Needs at least five vertices because GetCornerIntersection reads up to two
					// places on each side.
					if (Count < 5) break;

					var l1 = this[i] - this[i - 1];
					if (l1.Length < b)
					{
						var l2 = this[i] - this[i + 1];
						if (l2.Length < b)
						{
							var p = GetCornerIntersection(i);
							if (p.HasValue)
							{
								this[i + 1] = p.Value;
								this[i - 1] = p.Value;
								points.RemoveAt(i);
							}
						}
					}
				}

				// remove ones that are too short
				for (int i = Count - 1; i >= 0; i--)
				{
					if (Count < 2) break;

					var l1 = this[i] - this[i - 1];
					if (l1.Length < 1)
					{
						points.RemoveAt(i);
					}
				}

				// Filled only after all removals so that the slot count matches the final vertex
				// count.
				for (int i = 0; i < Count; i++)
				{
					edgeOffsets.Add(null);
				}
			}

			public int Count
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return points.Count; }
			}

			/// <summary>
			/// Wraps any index into range by repeated adding or subtracting Count; with 4 vertices,
			/// this[5] is points[1] and this[-1] is points[3].
			/// </summary>
			public Point2d this[int i]
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					while (i >= Count) i -= Count;
					while (i < 0) i += Count;
					return points[i];
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					while (i >= Count) i -= Count;
					while (i < 0) i += Count;
					points[i] = value;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Bounds2.BoundingBox2d GetExtents()
			{
				var pls = Bounds2.BoundingBox2d.Empty;

				for (int i = 0; i < Count; i++)
				{
					pls.Include(this[i]);
				}

				return pls;
			}

			/// <summary>
			/// Digits are replaced with letters before parsing. Text whose rotation has an absolute
			/// cosine above 0.98 (within about 11.5 degrees of horizontal, in either reading
			/// direction) sets the horizontal range; other rotations set the vertical range. A
			/// later text replaces an earlier one of the same kind.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void ReadPatternText(DBText a)
			{
				string ts = Plus.ColumnLetter.ReplaceDigitsWithLetters(a.TextString);
				var d = Cells.CellRange.ParseRange(ref ts, false);
				if (d.HasValue)
				{
					if (Math.Abs(Math.Cos(a.Rotation)) > 0.98)
					{
						horizontalRange = d;
					}
					else
					{
						verticalRange = d;
					}
				}
			}

			/// <summary>
			/// Gives visual feedback by drawing each edge as a temporary highlighted vector in
			/// colour 5.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void DrawOutline()
			{
				for (int i = 0; i <= Count; i++)
				{
					Plus.Desk.Editor.DrawVector(Plus.Extend.ToPoint3d(this[i]), Plus.Extend.ToPoint3d(this[i+1]), 5, true);
				}
			}

			/// <summary>
			/// For each edge, takes the perpendicular distance of the line's start from vertex i.
			/// The line is kept only if it lies 50 to 1000 units away on the perpendicular's
			/// positive side, is parallel to the edge and overlaps it when projected onto it. The
			/// smallest such distance wins.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void RecordEdgeDistance(Autodesk.AutoCAD.DatabaseServices.Line a)
			{
				var lineXY = new Line2d(Plus.Extend.ToPoint2d(a.StartPoint), Plus.Extend.ToPoint2d(a.EndPoint));

				for (int i = 0; i < Count; i++)
				{
					var line = new Line2d(this[i + 1], this[i]);

					var perpDir = Plus.Extend.Perpendicular(line.Direction);
					var dot1 = perpDir.DotProduct(Plus.Extend.ToPoint2d(a.StartPoint) - this[i]);

					if (dot1 > 50 && dot1 < 1000)
					{
						if (lineXY.IsParallelTo(line, new Tolerance(1, 1)))
						{
							var dot2 = line.Direction.DotProduct(Plus.Extend.ToPoint2d(a.StartPoint) - this[i + 1]);
							var dot3 = line.Direction.DotProduct(Plus.Extend.ToPoint2d(a.EndPoint) - this[i + 1]);

							// Orders the line's projected ends so that dot2 is the lower one and
							// dot3 the higher one.
							var tmp = dot2;
							if (dot2 > dot3)
							{
								dot2 = dot3;
								dot3 = tmp;
							}

							// The edge spans 0 (vertex i+1) to dot5 (vertex i) on the projection
							// axis. For an edge of 3000 and a line projecting to -200..500, 3000 >
							// -200 and 0 < 500, so the two overlap.
							var dot4 = 0.0;

							var dot5 = line.Direction.DotProduct(this[i] - this[i + 1]);

							if (dot5 > dot2 && dot4 < dot3)
							{
								if (edgeOffsets[i] == null || edgeOffsets[i].Item1 > dot1)
								{
									edgeOffsets[i] = new Tuple<double>(dot1);
								}
							}

						}
					}

				}
			}

			/// <summary>
			/// Extends the edges two places ahead and two places behind to infinite lines; returns
			/// null when they do not meet in exactly one point.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			Point2d? GetCornerIntersection(int a)
			{
				var line1 = new Line2d(this[a + 1], this[a + 2]);
				var line2 = new Line2d(this[a - 1], this[a - 2]);

				var p = line1.IntersectWith(line2);
				if (p == null || p.Length != 1) return null;

				return p[0];
			}

			/// <summary>
			/// a and b are the default horizontal and vertical ranges, c is the polygon index
			/// stored on each line, e is a margin expression and f is a fraction used when rounding
			/// the line count.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void GenerateHatchLines(List<HatchLine> linesX, List<HatchLine> linesY, Cells.CellRange a, Cells.CellRange b, int c, string e, float f)
			{
				if (horizontalRange.HasValue)
				{
					a = horizontalRange.Value;
				}
				if (verticalRange.HasValue)
				{
					b = verticalRange.Value;
				}

				var XScale = a.GetSpan();
				var YScale = b.GetSpan();

				// The evaluated result is truncated to int and made positive; dla is the margin
				// from the left and right extents for vertical lines, which are spaced by b, and
				// dlb is the same for horizontal lines.
				int dla = Math.Abs((int)ExpressionEvaluator.Evaluate(e, new NamedValue[] { new NamedValue(Resources.StringTable.GetString(5626), YScale) }));
				int dlb = Math.Abs((int)ExpressionEvaluator.Evaluate(e, new NamedValue[] { new NamedValue(Resources.StringTable.GetString(5632), XScale) }));

				var ExtRoom = this.GetExtents();
				var xx2 = ExtRoom.MinX + dla;

				// Width 10000, dla 500, span 1000, f 0.5 gives (9000/1000 + 0.5) truncated to 9,
				// plus 1, so 10 lines at MinX+500 through MinX+9500. With f 0 the count is 11, and
				// the clamp below puts the eleventh line at MaxX-500.
				int count1 = (int)((ExtRoom.Width - dla * 2)/ b.GetSpan() + (1d-f)) + 1;
				for (int i = 0; i < count1; i++)
				{
					var x = xx2;
					if (x > ExtRoom.MaxX - dla) x = ExtRoom.MaxX - dla;
					// Reaching 2 units past the extents guarantees that the line crosses every
					// edge it should clip against.
					var line = new HatchLine(new Point2d(x, ExtRoom.MinY - 2), new Point2d(x, ExtRoom.MaxY + 2), Vector2d.YAxis, Vector2d.XAxis, b, c);

					AddLine(linesY, line);

					xx2 += b.GetSpan();
				}
				var yy2 = ExtRoom.MinY + dlb;
				int count2 = (int)((ExtRoom.Height - dlb * 2) / a.GetSpan() + (1d - f)) + 1;
				for (int i = 0; i < count2; i++)
				{
					var y = yy2;
					if (y > ExtRoom.MaxY - dlb) y = ExtRoom.MaxY - dlb;
					var line = new HatchLine(new Point2d(ExtRoom.MinX - 2, y), new Point2d(ExtRoom.MaxX + 2, y), Vector2d.XAxis, Vector2d.YAxis, a, c);

					AddLine(linesX, line);

					yy2 += a.GetSpan();
				}
			}

			/// <summary>
			/// Collects every edge crossing with its distance along the line and its edge index,
			/// then sorts the crossings by that distance. Crossings within 10 units of the previous
			/// one are dropped, such as a hit on a shared vertex. Consecutive pairs then mark the
			/// inside spans by the even-odd rule.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void AddLine(List<HatchLine> lines, HatchLine a)
			{
				var LineList = new List<Tuple<Point2d, double, int>>();

				for (int i = 0; i < Count; i++)
				{
					var q = a.IntersectSegment(new LineSegment2d(this[i], this[i+1]), i);
					if (q != null)
					{
						LineList.Add(q);
					}
				}

				if (LineList.Count < 2) return;

				LineList.Sort((a1, b1) => a1.Item2.CompareTo(b1.Item2));

				for (int i = LineList.Count - 1; i > 0; i--)
				{
					var d1 = LineList[i].Item1 - LineList[i - 1].Item1;
					if (d1.LengthSqrd < 100)
					{
						LineList.RemoveAt(i);
					}
				}

				if (LineList.Count < 2) return;

				// Pairs (0,1), (2,3) and so on; an odd crossing left over is not used.
				for (int i = 1; i < LineList.Count; i += 2)
				{
					var p1 = LineList[i - 1].Item1;
					var p2 = LineList[i].Item1;

					var nm1 = p1;
					var nm2 = p2;



					// An edge with a recorded offset moves the end onto a line parallel to that
					// edge at the wall distance. Otherwise the end is pulled 20 units inward, and
					// that inward point also becomes the reference end.
					if (edgeOffsets[LineList[i-1].Item3] != null)
					{
						var d = edgeOffsets[LineList[i - 1].Item3].Item1;
						p1 = GetOffsetIntersection(a, LineList[i - 1].Item3, d);
					}
					else
					{
						var p3 = p1 + a.Direction * 20;
						nm1 = p3;
						p1 = p3;
					}

					if (edgeOffsets[LineList[i].Item3] != null)
					{
						var d = edgeOffsets[LineList[i].Item3].Item1;
						p2 = GetOffsetIntersection(a, LineList[i].Item3, d);
					}
					else
					{
						var p3 = p2 - a.Direction * 20;
						nm2 = p3;
						p2 = p3;
					}

					// nm1 and nm2 become OriginalStart and OriginalEnd, so ApplyEndOffsets
					// measures how far each end was moved from the edge crossing.
					lines.Add(new HatchLine(p1, p2, nm1, nm2, a));
				}

			}

			/// <summary>
			/// Shifts the edge line through vertex b by c along the same perpendicular that
			/// RecordEdgeDistance used, so the distance keeps its sign. The hatch line already
			/// crossed this edge at one point, so it also meets the parallel shifted line.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			Point2d GetOffsetIntersection(HatchLine a, int b, double c)
			{
				var line = new Line2d(this[b + 1], this[b]);
				var line2 = new Line2d(a.StartPoint, a.Direction);

				line = new Line2d(this[b] + Plus.Extend.Perpendicular(line.Direction) * c, line.Direction);

				var ee = line.IntersectWith(line2);

				return ee[0];
			}

		}

		/// <summary>
		/// StartPoint and EndPoint are the ends that get drawn, the Original points are the
		/// reference ends for end offsets, and Index is the source polygon index.
		/// </summary>
		class HatchLine
		{
			public Point2d StartPoint, EndPoint;
			public Point2d OriginalStart, OriginalEnd;
			public Vector2d Direction, Normal;
			public Cells.CellRange Pattern;
			public int Index;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public HatchLine(Point2d a, Point2d b, Vector2d c, Vector2d d, Cells.CellRange e, int f)
			{
				StartPoint = a;
				EndPoint = b;
				Direction = c;
				Normal = d;

				OriginalStart = a;
				OriginalEnd = b;

				Pattern = e;
				Index = f;
			}

			/// <summary>
			/// Copies Direction, Normal, Pattern and Index from the template line e.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public HatchLine(Point2d a, Point2d b, Point2d c, Point2d d, HatchLine e)
			{
				StartPoint = a;
				EndPoint = b;
				Direction = e.Direction;
				Normal = e.Normal;

				OriginalStart = c;
				OriginalEnd = d;

				Pattern = e.Pattern;
				Index = e.Index;
			}

			/// <summary>
			/// Returns the hit point, its distance along Direction from StartPoint (used as the
			/// sort key) and the edge index b; returns null for no hit or a collinear overlap.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Tuple<Point2d, double, int> IntersectSegment(LineSegment2d a, int b)
			{
				var line1 = new LineSegment2d(StartPoint, EndPoint);
				var p = line1.IntersectWith(a);
				if (p == null || p.Length != 1) return null;

				return new Tuple<Point2d, double, int>(p[0], Direction.DotProduct(p[0] - StartPoint), b);
			}

			/// <summary>
			/// If an end moved more than 10 units, the expression is evaluated with "dec" set to
			/// that rounded distance, and the end is placed that far outside its reference point.
			/// Otherwise the end goes 20 units inward; for a plain wall crossing that lands 40
			/// units from the wall.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void ApplyEndOffsets(string a)
			{
				int dl;
				var d = StartPoint - OriginalStart;
				dl = (int)(d.Length + 0.5);

				int dl2;
				var d2 = EndPoint - OriginalEnd;
				dl2 = (int)(d2.Length + 0.5);

				if (dl > 10)
				{
					double dl1 = ExpressionEvaluator.Evaluate(a, new NamedValue[] { new NamedValue("dec", dl) });
					StartPoint = OriginalStart - Direction * dl1;
				}
				else
				{
					StartPoint = OriginalStart + Direction * 20;
				}

				if (dl2 > 10)
				{
					double dl11 = ExpressionEvaluator.Evaluate(a, new NamedValue[] { new NamedValue("dec", dl2) });
					EndPoint = OriginalEnd + Direction * dl11;
				}
				else
				{
					EndPoint = OriginalEnd - Direction * 20;
				}
			}

			/// <summary>
			/// a must lie on the positive Normal side, at least 2 units away once truncated to int
			/// and no more than one span plus 1. The two lines must also overlap along Direction.
			/// For this line spanning 0..5000 and a spanning 100..4900, b is 100 and c is -100.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool TryGetOverlap(HatchLine a, out int b, out int c)
			{
#pragma warning disable CS0219
				// Both out values are 0 whenever the method returns false.
				int dl = 0, dl1 = dl;
#pragma warning restore CS0219
				c = dl;
				b = dl1;

				var dist = (int)Normal.DotProduct(a.StartPoint - StartPoint);
				if (dist <= 1 || Math.Abs(dist) > Pattern.GetSpan() + 1) return false;

				var dot1 = Direction.DotProduct(a.StartPoint - StartPoint);
				var dot2 = Direction.DotProduct(a.EndPoint - StartPoint);
				var dot3 = Direction.DotProduct(EndPoint - StartPoint);

				if (dot2 > 0 && dot1 < dot3)
				{
					{
						b = (int)dot1;
						c = (int)(dot2 - dot3);
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// When b is above 2, the end is moved so the length rounds to a multiple of b. A
			/// length of 2730 with b 100 gives 27 steps, so the end moves back 30; a length of 2760
			/// gives 28 steps, so it moves forward 40.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Curve CreateCurve(string a, int b)
			{
				var p1 = StartPoint;


				var p2 = EndPoint;

				if (b > 2)
				{
					var l = p2 - p1;
					var l1 = l.Length;
					var ii = (int)((l1 / b) + 0.51);
					l1 = ii * b - l1;

					p2 = p2 + Direction * l1;
				}

				var led = new AutoCadLabeling.TextLeader(p1, p2, 1, Pattern, a);
				return led.ToLine();
			}

		}

		/// <summary>
		/// Ordered run of rows in which each row sits one spacing beyond the last on the Normal
		/// side and has start and end shifts close to those of the first pair.
		/// </summary>
		class LineChain
		{
			List<HatchLine> lines;

			/// <summary>
			/// Set from the first two lines only and stay 0 while the chain holds a single line.
			/// </summary>
			int startOffset, endOffset;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal LineChain(HatchLine a)
			{
				lines = new List<HatchLine>();
				lines.Add(a);
			}

			/// <summary>
			/// Compares the candidate only with the chain's last line; after the second line,
			/// shifts more than 10 away from the stored offsets are rejected.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool TryAppend(HatchLine a)
			{
				if (Count == 0)
				{
					lines.Add(a);
					return true;
				}

				var l = lines[Count - 1];
				var ok = l.TryGetOverlap(a, out var t0, out var t1);
				if (ok)
				{
					if (Count == 1)
					{
						startOffset = t0;
						endOffset = t1;
						lines.Add(a);
						return true;
					}
					else if (Math.Abs(startOffset - t0) > 10 || Math.Abs(endOffset - t1) > 10)
					{
						return false;
					}
					else
					{
						lines.Add(a);
						return true;
					}
				}

				return false;
			}

			public int Count
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return lines.Count; }
			}

			public HatchLine this[int i]
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return lines[i]; }
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void BalanceWith(LineChain a)
			{
				var ok = lines[Count - 1].TryGetOverlap(a.lines[0], out var t0, out var t1);

				if (ok)
				{
					// aa and bb say whether the shift across the boundary between the chains fits
					// this chain or chain a. If both fit or neither fits, the shorter chain takes
					// the boundary line; otherwise the chain that fits takes it.
					var aa = (Math.Abs(startOffset - t0) < 10 && Math.Abs(endOffset - t1) < 10);
					var bb = (Math.Abs(a.startOffset - t0) < 10 && Math.Abs(a.endOffset - t1) < 10);

					if (aa == bb)
					{
						if (Count < a.Count)
						{
							a.lines.Insert(0, lines[Count - 1]);
							lines.RemoveAt(Count - 1);
						}
						else
						{
							lines.Add(a.lines[0]);
							a.lines.RemoveAt(0);
						}
					}
					else if (aa)
					{
						lines.Add(a.lines[0]);
						a.lines.RemoveAt(0);
					}
					else if (bb)
					{
						a.lines.Insert(0, lines[Count - 1]);
						lines.RemoveAt(Count - 1);
					}
				}
			}

			/// <summary>
			/// A single line, or a chain whose rows are nearly aligned, gives one leader placed 30
			/// percent of the way across the chain, with the same length rounding as CreateCurve.
			/// Any other chain becomes a zigzag polyline with label XData built from its side
			/// segments and its middle row.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Curve BuildCurve(string a, int b)
			{
				if (Count == 0) return null;

				if (Count == 1 || (Math.Abs(startOffset) < 10 && Math.Abs(endOffset) < 10))
				{

					var p1 = lines[0].StartPoint;
					var p2 = lines[0].EndPoint;

					if (Count > 1)
					{
						var dot = lines[0].Normal.DotProduct(lines[Count - 1].StartPoint - lines[0].StartPoint) * 0.3;
						var v = lines[0].Normal * dot;
						p1 = p1 + v;
						p2 = p2 + v;
					}

					if (b > 2)
					{
						var l = p2 - p1;
						var l1 = l.Length;
						var ii = (int)((l1 / b) + 0.51);
						l1 = ii * b - l1;

						p2 = p2 + lines[0].Direction * l1;
					}

					var led = new AutoCadLabeling.TextLeader(p1, p2, Count, lines[0].Pattern, a);
					return led.ToLine();

				}
				else
				{
					// dt is the full width of the chain measured along Normal from its first row
					// to its last.
					var dt = lines[0].Normal.DotProduct(lines[Count - 1].StartPoint - lines[0].StartPoint);

					var pplu = new Polyline();
					pplu.SetDatabaseDefaults();

					var nv = 0;
					// Vertices run start, end, start, end, so the polyline zigzags through the
					// rows in chain order.
					for (var i = 0; i < Count; i++)
					{
						pplu.AddVertexAt(nv++, lines[i].StartPoint, 0, 0, 0);
						pplu.AddVertexAt(nv++, lines[i].EndPoint, 0, 0, 0);
					}

					var ss = new LabelXData.LabelXDataBuilder(lines[0].Pattern, Count, a);

					pplu.XData = ss.BuildLabelXData(new LineSegment2d(lines[0].StartPoint, lines[Count - 1].StartPoint), new LineSegment2d(lines[0].StartPoint, lines[Count - 1].StartPoint), new LineSegment2d(lines[0].EndPoint, lines[Count - 1].EndPoint), new LineSegment2d(lines[0].EndPoint, lines[Count - 1].EndPoint), lines[0].StartPoint, lines[0].StartPoint + lines[0].Normal * dt, Count / 2);

					return pplu;
				}
			}
		}

		/// <summary>
		/// Returns -1 if the user cancels before picking any point; otherwise returns the number of
		/// curves added. The transaction is committed only if at least one outline was found.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int HatchSelectedRegions(string a, string b, string c, string e, int f, float i)
		{
			var rdis = Cells.CellRange.ParseRange(ref b, true);
			var rdiss = Cells.CellRange.ParseRange(ref b, true);
			// A missing first range falls back to a default converted from the string table, and a
			// missing second range copies the first.
			if (rdis == null)
			{
				rdis = (Cells.CellRange)Resources.StringTable.GetString(5524);
			}
			if (rdiss == null)
			{
				rdiss = rdis.Value;
			}

			var p = new List<BoundaryPolygon>();

			bool doneRoom = false;

			int ltimes = 0;

			using (var acTrans = Plus.Desk.Transaction())
			{
				while (true)
				{
					var a1 = Plus.UserPrompts.GetPoint("Pick point inside room to fetch outline(s). Hit Escape to finish.", null);

					if (a1 != null)
					{
						doneRoom = true;

						// 450 is the short-edge threshold that the BoundaryPolygon corner pass
						// uses.
						BoundaryPolygon c1 = GetBoundaryAt(acTrans, a1.Value, 450);

						if (c1 != null)
						{
							p.Add(c1);
							c1.DrawOutline();
						}



					}
					else
					{
						if (doneRoom) break;
						else return -1;
					}
				}

				if (p.Count > 0)
				{
					var acBlkTblRec = Plus.Desk.GetModelSpace(acTrans, true);

					var linesX = new List<HatchLine>();
					var linesY = new List<HatchLine>();

					for (int k = 0; k < p.Count; k++)
					{
						p[k].GenerateHatchLines(linesX, linesY, rdis.Value, rdiss.Value, k, e, i);
					}

					// Merging happens before chaining so that chains compare whole rows rather
					// than the clipped pieces of each polygon.
					linesX = MergeHorizontalLines(linesX, c);
					linesY = MergeVerticalLines(linesY, c);

					ltimes += AddLinesToDrawing(acTrans, acBlkTblRec, linesX, a, f);
					ltimes += AddLinesToDrawing(acTrans, acBlkTblRec, linesY, a, f);


					acTrans.Commit();
				}
			}

			return ltimes;
		}

		/// <summary>
		/// Sorts by Y and groups consecutive lines with the same pattern within 10 units of the
		/// group's first Y; i jumps past the grouped lines. Inside a group, sorted by X, a piece
		/// overlapping the next hands its start to the next and is dropped. For example, 0..3000
		/// and 2500..6000 become 0..6000.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<HatchLine> MergeHorizontalLines(List<HatchLine> linesX, string a)
		{
			// horizontal

			linesX.Sort((a1, b1) => a1.StartPoint.Y.CompareTo(b1.StartPoint.Y));
			var nl1 = new List<HatchLine>();

			for (var i = 0; i < linesX.Count; i++)
			{
				var l = linesX[i];

				var ll = new List<HatchLine>();

				ll.Add(l);

				var j = i + 1;
				for (; j < linesX.Count; j++)
				{
					// filter
					var lj = linesX[j];
					// The list is sorted only by Y, so a line with another pattern ends the group
					// even if more matching lines follow it.
					if (l.Pattern != lj.Pattern) break;
					if (Math.Abs(l.StartPoint.Y - lj.StartPoint.Y) >= 10) break;

					ll.Add(lj);
					i = j;
				}

				if (ll.Count == 1)
				{
					l.ApplyEndOffsets(a);
					nl1.Add(l);
				}
				else
				{
					ll.Sort((a1, b1) => a1.StartPoint.X.CompareTo(b1.StartPoint.X));

					for (var k = 0; k < ll.Count; k++)
					{
						if (k < ll.Count - 1 && ll[k].EndPoint.X > ll[k + 1].StartPoint.X)
						{
							ll[k+1].StartPoint = ll[k].StartPoint;
							ll[k+1].OriginalStart = ll[k].OriginalStart;
							ll[k] = null;
						}
						else
						{
							ll[k].ApplyEndOffsets(a);
							nl1.Add(ll[k]);
						}
					}
				}
			}

			return nl1;
		}

		/// <summary>
		/// Does the same as MergeHorizontalLines with X and Y swapped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<HatchLine> MergeVerticalLines(List<HatchLine> linesY, string a)
		{
			// vertical

			linesY.Sort((a1, b1) => a1.StartPoint.X.CompareTo(b1.StartPoint.X));
			var nl2 = new List<HatchLine>();

			for (var i = 0; i < linesY.Count; i++)
			{
				var l = linesY[i];

				var ll = new List<HatchLine>();

				ll.Add(l);

				var j = i + 1;
				for (; j < linesY.Count; j++)
				{
					// filter
					var lj = linesY[j];
					if (l.Pattern != lj.Pattern) break;
					if (Math.Abs(l.StartPoint.X - lj.StartPoint.X) >= 10) break;

					ll.Add(lj);
					i = j;
				}

				if (ll.Count == 1)
				{
					l.ApplyEndOffsets(a);
					nl2.Add(l);
				}
				else
				{
					ll.Sort((a1, b1) => a1.StartPoint.Y.CompareTo(b1.StartPoint.Y));

					for (var k = 0; k < ll.Count; k++)
					{
						if (k < ll.Count - 1 && ll[k].EndPoint.Y > ll[k + 1].StartPoint.Y)
						{
							ll[k + 1].StartPoint = ll[k].StartPoint;
							ll[k + 1].OriginalStart = ll[k].OriginalStart;
							ll[k] = null;
						}
						else
						{
							ll[k].ApplyEndOffsets(a);
							nl2.Add(ll[k]);
						}
					}
				}
			}

			return nl2;
		}

		/// <summary>
		/// Looks up an Editor method by name through reflection and returns null if the method is
		/// absent. The first Polyline in the result decides the outcome. The polygon reads pattern
		/// text that crosses its outline and records wall distances from LINE entities within 2000
		/// units of its extents.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static BoundaryPolygon GetBoundaryAt(Transaction a, Point2d b, double c)
		{
			var miList = typeof(Editor).GetMethod("GetFilteredSelection");
			if (miList == null) return null;

			var pp = (DBObjectCollection)miList.Invoke(Plus.Desk.Editor, new object[] { Plus.Extend.ToPoint3d(b), true });

			if (pp == null || pp.Count == 0) return null;

			var deltaX = 2000;
			var colLines = new Point3dCollection();

			var filter = new SelectionFilter(new Autodesk.AutoCAD.DatabaseServices.TypedValue[] { new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)DxfCode.Start, "TEXT") });
			foreach (var oo in pp)
			{
				if (oo is Polyline pl)
				{
					colLines.Clear();
					var mo = new BoundaryPolygon(pl, c);
					// Returns from the whole method, so no later polyline in the collection is
					// tried.
					if (mo.Count < 3) return null;

					for (var j = 0; j < pl.NumberOfVertices; j++)
					{
						colLines.Add(pl.GetPoint3dAt(j));
					}

					var ss1 = Plus.Desk.Editor.SelectCrossingPolygon(colLines, filter);
					if (ss1.Status == PromptStatus.OK)
					{
						foreach (SelectedObject sso in ss1.Value)
						{
							var dbText = a.GetObject(sso.ObjectId, OpenMode.ForRead) as DBText;
							mo.ReadPatternText(dbText);
						}

					}

					var size = mo.GetExtents();
					var o = Plus.Desk.RegionSelection(new Autodesk.AutoCAD.DatabaseServices.TypedValue[] { new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)DxfCode.Start, "LINE") }, new Point2d(size.MinX - deltaX, size.MinY - deltaX), new Point2d(size.MaxX + deltaX, size.MaxY + deltaX));
					if (o != null)
					{
						foreach (SelectedObject so in o)
						{
							if (a.GetObject(so.ObjectId, OpenMode.ForRead) is Autodesk.AutoCAD.DatabaseServices.Line line)
							{
								// Lines that carry XData for this registered application are not
								// used as walls.
								if (line.GetXDataForApplication("DialuxCast") == null)
								{
									mo.RecordEdgeDistance(line);
								}
							}
						}
					}

					return mo;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds chains greedily: each round seeds a chain with the first remaining line and tries
		/// every other line against it in order. Lines left out go to the next round, and since
		/// each round consumes at least its seed, the loop ends. Chains of exactly two lines are
		/// drawn as two separate curves, and all other chains go through BuildCurve.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int AddLinesToDrawing(Transaction a, BlockTableRecord b, List<HatchLine> Lines, string c, int e)
		{
			var acTrans = a;
			var acBlkTblRec = b;

			var s = 0;

			var LL = new List<LineChain>();

			while (Lines.Count > 0)
			{
				var nl = new List<HatchLine>();

				var l = new LineChain(Lines[0]);

				// add all single lines
				for (var i = 1; i < Lines.Count; i++)
				{
					if (!l.TryAppend(Lines[i])) nl.Add(Lines[i]);
				}

				LL.Add(l);
				Lines = nl;
			}

			// Puts each curve on the Lighting layer, adds it to the drawing and the transaction,
			// and counts it in s for the return value.
			Action<Curve> h1 = (ce) =>
			{
				ce.Layer = "Lighting";
				acBlkTblRec.AppendEntity(ce);
				acTrans.AddNewlyCreatedDBObject(ce, true);
				s++;
			};

			for (var i = 0; i < LL.Count; i++)
			{
				if (LL[i].Count == 2)
				{
					h1(LL[i][0].CreateCurve(c, e));
					h1(LL[i][1].CreateCurve(c, e));
				}
				else
				{
					var ls = LL[i].BuildCurve(c, e);
					if (ls != null)
					{
						h1(ls);
					}
				}
			}

			return s;
		}
	}
}
