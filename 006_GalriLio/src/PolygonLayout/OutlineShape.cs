/*
 * Builds a closed outline from a polygon and one chosen side (MenKanType) and stores it in
 * BoundaryPoints as six fixed tab points along that side, followed by the remaining polygon
 * vertices. The constructor runs BuildFromPolygon to lay the points out, then SimplifyOutline to
 * drop near-collinear and coincident outline points while keeping indices 0 to 5. Other callers
 * then work on those points: BuildTicks and GetEdgeCoordinate derive grid values and labels,
 * ShiftBoundaryPoints, TranslatePoints and TransformPoints move or mirror the points, and
 * GetSegments passes them to a straight-skeleton builder. Read and Write persist the points, XTags
 * and YTags in one fixed order.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
using GalriLio;
using Etable;
using Settings;
using App.Geometry.Extensions;

namespace PolygonLayout
{
	internal class OutlineShape : IFileObject
	{
		
		/// <summary>
		/// Indices 0 and 5 are the ends of the chosen side, 1 to 4 are the tab corners, and 6
		/// onward are the rest of the outline; BuildTicks, ShiftBoundaryPoints, SimplifyOutline and
		/// TransformPoints all rely on this split.
		/// </summary>
		internal BPoint[] BoundaryPoints = new BPoint[6];

		/// <summary>
		/// Stored x labels; BuildTicks puts them ahead of generated ones, and any whose Code
		/// matches a gap index suppresses the generated label for that gap.
		/// </summary>
		internal FileRecord[] XTags = null;
		internal FileRecord[] YTags = null;
		internal List<Pointf[]> SubOutlines = null;

		
		internal int PointCount()
        {
			return BoundaryPoints == null ? 0 : BoundaryPoints.Length;
        }
		
		public OutlineShape() {}

		
		/// <summary>
		/// Reverses the input when its signed area is negative, so BuildFromPolygon always sees one
		/// winding; e is the tab's reach along the side and f its depth across it.
		/// </summary>
		internal OutlineShape(Pointf[] a, MenKanType b, int e = 300,int f=250)
		{
			Snow.Polygon pl = new Snow.Polygon(a.Select(F=> GeometryHelpers.ToPoint2dExact(F)).ToList());
            if (pl.Area() < 0) a = Enumerable.Reverse(a).ToArray();
			BuildFromPolygon(a,b,e,f);
			SimplifyOutline();
		}

		
		/// <summary>
		/// Collects X (a true) or Y coordinates of the points as sorted, de-duplicated ticks; when
		/// Strs is given, it also appends one label per gap between ticks.
		/// </summary>
		internal List<int> BuildTicks(List<FileRecord> Strs, bool a, MenKanType b)
		{
			List<int> ints = new List<int>();
			Action<BPoint> FF = new Action<BPoint>(delegate (BPoint bpt)
			{
				int data = DataGridHelper.Round(a ? bpt.Position.X : bpt.Position.Y, 1);
				// A value within 3 of an existing tick is dropped, so 100, 102 and 104 give one
				// tick of 100.
				if (ints.Count(F => Math.Abs(F - data) < 3) == 0) ints.Add(data);
			});

            Action<int, int> FF2 = new Action<int, int>(delegate (int S, int E)
            {
                for (int i = S; i < E; i++)
                {
                    FF(BoundaryPoints[i]);
                }
            });

            // For the axis that runs along the chosen side, tab points 1 to 5 are left out and
            // only point 0 of the tab counts.
            if (a && (b==MenKanType.Top || b==MenKanType.Bottom))
            {
				FF(BoundaryPoints[0]);
				FF2(6, PointCount());
			}
			else if(!a && (b == MenKanType.Left || b == MenKanType.Right))
			{
				FF(BoundaryPoints[0]);
				FF2(6, PointCount());
			}
			else FF2(0, PointCount());
			ints.Sort((x, y) => x.CompareTo(y));
            if (Strs == null) return ints.ToList();
            List<FileRecord> vs= new List<FileRecord>();
            // With three ticks le is 2, so codes 0 and 1 get "x1" and "x2" unless a stored tag
            // already uses that code.
            Action<string> V = new Action<string>(kstr=>
            {
                int le = ints.Count - 1;
                for (int t = 0; t < le; t++)
                {
                    if (vs.Count(F => F.Code == t) > 0) continue;
                    vs.Add(new FileRecord(t, kstr + (t + 1).ToString()));
                }
                vs.Sort((x, y) => x.Code.CompareTo(y.Code));
            });

            if (a)
            {
                if (XTags != null && XTags.Length > 0) vs.AddRange(XTags);
                V("x");
            }
            else
            {
                if (YTags != null && YTags.Length > 0) vs.AddRange(YTags);
                V("y");
            }
            Strs.AddRange(vs);

            return ints;
		}

		
		/// <summary>
		/// Left gives the largest X and any other side the smallest X; Top gives the smallest Y and
		/// any other side the largest Y.
		/// </summary>
		internal int GetEdgeCoordinate(bool a, MenKanType b)
		{
			int data = 0;
			double Max = double.MinValue;
			double Min = double.MaxValue;
			for (int i = 0; i < BoundaryPoints.Length; i++)
			{
				double tmp = a ? BoundaryPoints[i].Position.X : BoundaryPoints[i].Position.Y;
				if (Max < tmp) Max = tmp;
				if (Min > tmp) Min = tmp;
			}
			if (a)
			{
				if (b == MenKanType.Left)
					data += GeometryHelpers.RoundToTenth(Max);
				else
					data += GeometryHelpers.RoundToTenth(Min);
			}
			else
			{
				if (b == MenKanType.Top)
					data += GeometryHelpers.RoundToTenth(Min);
				else
					data += GeometryHelpers.RoundToTenth(Max);
			}
			return data;
		}

		
		/// <summary>
		/// Finds the polygon points on side b, lays a tab of width e and depth f against them, and
		/// appends the remaining vertices walked from one side end to the other.
		/// </summary>
		private void BuildFromPolygon(Pointf[] a, MenKanType b, int e, int f)
		{
			Boundf bound = new Boundf(a);
			Pointf Move = default(Pointf);
			float W = bound.Width;
			Vectorf VecW = Vectorf.XAxis;
			Vectorf WW = Vectorf.XAxis;
			// Move is the bounding-box corner where the side starts, VecW points across the shape,
			// WW runs along the side, and W is the extent across.
			switch (b)
			{
				case MenKanType.Top:
					Move = new Pointf(bound.X1, bound.Y2);
					W = bound.Height;
					VecW = new Vectorf(0, -1);
					WW = new Vectorf(1, 0);
					break;
				case MenKanType.Bottom:
					Move = new Pointf(bound.X1, bound.Y1);
					W = bound.Height;
					VecW = new Vectorf(0, 1);
					WW = new Vectorf(1, 0);
					break;
				case MenKanType.Left:
					Move = new Pointf(bound.X1, bound.Y2);
					VecW = new Vectorf(1, 0);
					WW = new Vectorf(0, -1);
					break;
				case MenKanType.Right:
					Move = new Pointf(bound.X2, bound.Y2);
					VecW = new Vectorf(-1, 0);
					WW = new Vectorf(0, -1);
					break;
			}

			int nWw = -1;
			List<Tuple<int, double>> xData = new List<Tuple<int, double>>();
			List<int> Pts2 = new List<int>();
			for (int i = 0; i < a.Length; i++)
			{
				// Only the first point within 3 of the corner is recorded; points within 1 of the
				// far side go to Pts2, and points within 1.5 of this side are kept with their
				// offset along it.
				if (nWw == -1 && a[i].Equals(Move, 3)) { nWw = i; continue; }
				double VData = Math.Abs((a[i] - Move) * VecW);

				if (VData > W - 1)
				{
					Pts2.Add(i); continue;
				}
				if (VData < 1.5)
				{
					VData = (a[i] - Move) * WW;
					xData.Add(new Tuple<int, double>(i, VData));
				}
			}
			// On these early returns BoundaryPoints keeps its six initial entries.
			if (xData.Count == 0) return;
			if (nWw == -1 && xData.Count == 1) return;
			bound = new Boundf(a[xData[0].Item1]);
			if (xData.Count == 2)
				bound.Add(a[xData[1].Item1]);
			if (nWw != -1)
				bound.Add(a[nWw]);

			// VecW now runs along the side and WW points opposite to the first pass's VecW, i.e.
			// across the side away from the shape.
			switch (b)
			{
				case MenKanType.Top:
					VecW = Vectorf.XAxis;
					WW = Vectorf.YAxis;
					Move = new Pointf(bound.X1, bound.Y2);
					break;
				case MenKanType.Bottom:
					VecW = new Vectorf(-1, 0);
					WW = new Vectorf(0, -1);
					Move = new Pointf(bound.X1, bound.Y1);
					break;
				case MenKanType.Left:
					VecW = new Vectorf(0, 1);
					WW = new Vectorf(-1, 0);
					Move = new Pointf(bound.X1, bound.Y2);
					break;
				case MenKanType.Right:
					VecW = new Vectorf(0, -1);
					WW = Vectorf.XAxis;
					Move = new Pointf(bound.X2, bound.Y2);
					break;
			}


			Vectorf Shift = new Vectorf(-Move.X, -Move.Y);
			a = a.Select(F => F + Shift).ToArray();

			// The side's ends are the corner point and the nearest other side point, or the two
			// nearest side points when no corner matched.
			int Index1 = nWw;
			int Index2 = xData[0].Item1;
			if (xData.Count > 1)
			{
				xData.Sort((x, y) => x.Item2.CompareTo(y.Item2));
				Index2 = xData[0].Item1;
				if (nWw == -1)
				{
					Index1 = xData[0].Item1;
					Index2 = xData[1].Item1;
				}
			}

			int nIndex1 = Index1;
			int nIndex2 = Index2;
			if (b == MenKanType.Top || b == MenKanType.Right)
			{
				nIndex1 = Index2;
				nIndex2 = Index1;
			}

			// Uses whichever pair is narrower along the side, the near-side pair or exactly two
			// far-side points.
			int Index3 = xData[0].Item1;
			int Index4 = nWw == -1 ? xData[1].Item1 : nWw;
			double DD = Math.Abs((a[Index3] - a[Index4]) * VecW);
			if (Pts2.Count == 2)
			{
				if (Math.Abs((a[Pts2[0]] - a[Pts2[1]]) * VecW) < DD)
				{
					Index3 = Pts2[0];
					Index4 = Pts2[1];
				}
			}

			// isYMove depends on where Right falls in the MenKanType declaration order.
			bool isYMove = b > MenKanType.Right;
			Shift = new Vectorf(isYMove ? (a[Index3].X + a[Index4].X) * 0.5f : 0, !isYMove ? (a[Index3].Y + a[Index4].Y) * 0.5f : 0);
			// Subtracting WW*f leaves the side at -f across it, so tab point 2 (after +WW*f) lies
			// on the zero line.
			a = a.Select(F => F - WW * f - Shift).ToArray();

			// The same setting value is given to every BPoint created here.
			int Cc = UserSettings.Current.RefreshInterval;
			Move = a[nIndex1];
			BoundaryPoints[0] = new BPoint(a[nIndex1], Cc);
			BoundaryPoints[5] = new BPoint(a[nIndex2], Cc);
			// Example with e=300, f=250 and a side 1000 long: point 1 is 300 along VecW from point
			// 0, point 2 is 250 further across, point 3 is 1600 back, and point 4 is 250 back
			// across, ending 300 beyond point 5 when point 5 is 1000 back from point 0.
			Move += VecW * e;
			BoundaryPoints[1] = new BPoint(Move, Cc);
			Move += WW * f;
			BoundaryPoints[2] = new BPoint(Move, Cc);
			Move += VecW.Rotate(Math.PI) * (e * 2 + (a[Index1] - a[Index2]).Length());
			BoundaryPoints[3] = new BPoint(Move, Cc);
			Move += WW.Rotate(Math.PI) * f;
			BoundaryPoints[4] = new BPoint(Move, Cc);

			if (b == MenKanType.Bottom || b == MenKanType.Left)
			{
				nIndex1 = Index2;
				nIndex2 = Index1;
			}
			else
			{
				nIndex1 = Index1;
				nIndex2 = Index2;
			}

			List<Pointf> Lps = new List<Pointf>();
			// Walks forward with wrap-around and stops at the first exactly equal point; the end
			// point is excluded.
			while (!a[nIndex1].Equals(a[nIndex2]))
			{
				Lps.Add(a[nIndex1]);
				if (nIndex1 == a.Length - 1)
					nIndex1 = 0;
				else
					nIndex1++;
			}
			// The start point is already stored as tab point 0 or 5.
			Lps.RemoveAt(0);


			for (int i = 0; i < Lps.Count; i++) { GeometryHelpers.AppendItem(ref BoundaryPoints, new BPoint(Lps[i], Cc)); }
		}

		
		/// <summary>
		/// True when a is more than 0.2 below the lower of point 0 and point 5 on the chosen axis;
		/// with 100 and 400, a=99 gives true and a=100 gives false.
		/// </summary>
		internal bool IsBeforeStart(int a, int b, bool e)
		{
			double d1 = e ? BoundaryPoints[0].Position.X : BoundaryPoints[0].Position.Y;
			double d2 = e ? BoundaryPoints[5].Position.X : BoundaryPoints[5].Position.Y;
			if (d1 > d2) { double d3 = d1; d1 = d2; d2 = d3; }

			if (a < (d1 - 0.2))
				return true;
			return false;
		}

		
		/// <summary>
		/// Moves by c every point whose rounded coordinate lies strictly beyond a on b's side;
		/// points exactly at a stay.
		/// </summary>
		internal void ShiftBoundaryPoints(int a, int b, bool e, Vectorf c)
		{
			bool isDaYu = b > a;

			Action<int, int> FF2 = new Action<int, int>(delegate (int S, int E)
			{
				for (int i = S; i < E; i++)
				{
					Pointf ptf = BoundaryPoints[i].Position;
					int data = GeometryHelpers.RoundToTenth(e ? ptf.X : ptf.Y);
					if (isDaYu)
					{
						if (data <= a) continue;
					}
					else
					{
						if (data >= a) continue;
					}
					ptf += c;
					BPoint bpt = BoundaryPoints[i];
					bpt.Position=ptf;
					BoundaryPoints[i] = bpt;

				}
			});

            // Outline points are always tested; the tab is skipped once the threshold lies at or
            // beyond its span, e.g. a tab spanning 100 to 400 with a=400 and b=500 returns here.
            FF2(6, PointCount());
            int xx = GeometryHelpers.RoundToTenth(e ? BoundaryPoints[0].Position.X : BoundaryPoints[0].Position.Y);
			int xx2 = GeometryHelpers.RoundToTenth(e ? BoundaryPoints[5].Position.X : BoundaryPoints[5].Position.Y);
			if (xx != xx2)
			{
                if (xx > xx2)
                {
					int ll = xx;
					xx = xx2;
					xx2 = ll;
				}
				if (isDaYu && Math.Min(a, b) >= xx2) return;
				if (!isDaYu && Math.Max(a, b) <= xx) return;
			}

			FF2(0, 6);
		}

		
		internal void TranslatePoints(Vectorf a)
		{
			// Each BPoint is read, changed and written back, which is needed for the change to
			// stick if BPoint is a value type.
			for (int i = 0; i < BoundaryPoints.Length; i++)
			{
				BPoint bpt = BoundaryPoints[i];
				bpt.Position += a;
				BoundaryPoints[i] = bpt;
			}

		}

		
		internal Segment[] GetSegments()
		{
			// The skeleton is built from all points, tab included.
			StraightSkeleton.SkeletonBuilder x = new StraightSkeleton.SkeletonBuilder(BoundaryPoints);
			var line = x.CollectSkeletonEdges();
			return line.Select(F => new Segment(F.GetStartPoint(), F.GetEndPoint())).ToArray();
		}

		
		internal void SimplifyOutline() {
			// The first pass repeats while more than 8 points remain and a removal happened; each
			// scan compares the reference edge with the edge two ahead.
			while (PointCount() > 8)
			{
				bool removed = false;
				int XIdx = 4;
				int iScan = 5;
				Pointf x1 = BoundaryPoints[XIdx].Position;
				Pointf x2 = BoundaryPoints[iScan].Position;
				// The last two iterations wrap around to the edges (last, 0) and (0, 1).
				for (int i = 6; i < PointCount() + 1; i++)
				{
					int sNum = i;
					int eNum = i + 1;
					if (sNum == PointCount() - 1)
						eNum = 0;
					else if (sNum == PointCount())
					{
						sNum = 0;
						eNum = 1;
					}

					Pointf x3 = BoundaryPoints[sNum].Position;
					Pointf x4 = BoundaryPoints[eNum].Position;
					Vectorf nx1 = (x2 - x1).Normal();
					Vectorf nx2 = (x4 - x3).Normal();
					// Parallel within about 4.4 degrees (acos 0.997) and an offset under 5 across
					// the reference edge.
					if (Math.Abs(nx1 * nx2) > 0.997 && Math.Abs((x3 - x1) * nx1.R90) < 5)
					{
						// The higher index is removed first, so the lower index still points at
						// the same point; the index guards keep the tab intact.
						if (eNum > 2)
							GeometryHelpers.RemoveAtIndex(ref BoundaryPoints, eNum);
						if (sNum > 2)
							GeometryHelpers.RemoveAtIndex(ref BoundaryPoints, sNum);
						if (XIdx > 6)
						{
							GeometryHelpers.RemoveAtIndex(ref BoundaryPoints, iScan);
							GeometryHelpers.RemoveAtIndex(ref BoundaryPoints, XIdx);
						}
						removed = true;
						break;
					}
					else
					{
						if (eNum != 1)
						{
							XIdx = iScan;
							iScan = sNum;
							x1 = BoundaryPoints[XIdx].Position;
							x2 = BoundaryPoints[iScan].Position;
						}
					}
				}
				if (!removed) break;
			}

			// Drops any outline point within 5 of another point and re-checks the same index.
			for (int i = 6; i < PointCount(); i++)
			{
				BPoint bpt = BoundaryPoints[i];
				for (int j = 0; j < PointCount(); j++)
				{
					if (i == j) continue;
					if (bpt.Position.Equals(BoundaryPoints[j].Position, 5))
					{
						GeometryHelpers.RemoveAtIndex(ref BoundaryPoints, i--);
						break;
					}
				}
			}
			for (int i = 0; i < PointCount(); i++)
            {
				BPoint bpt0 = BoundaryPoints[i];
				int eNum = i + 1;
				if (i == PointCount() - 1) eNum = 0;
				BPoint bpt = BoundaryPoints[eNum];
				BPoint bpt2 = BoundaryPoints[eNum == 0 ? 1 : (i < PointCount() - 2 ? i + 2 : 0)];
				Vectorf nx1 = (bpt.Position - bpt0.Position).Normal();
				Vectorf nx2 = (bpt2.Position - bpt.Position).Normal();
				// The absolute dot product also catches reversed directions; 0.9996 is about 1.6
				// degrees.
				if (eNum > 4 && Math.Abs(nx1 * nx2) > 0.9996)
                {
					// When the middle point is tab point 5, point 6 is removed instead, so the tab
					// is never shortened.
					if (eNum > 5) GeometryHelpers.RemoveAtIndex(ref BoundaryPoints, eNum);
					else if (eNum == 5 && i + 2 < BoundaryPoints.Length) GeometryHelpers.RemoveAtIndex(ref BoundaryPoints, i + 2);
					i--;
                }

				if (PointCount() == 6) return;
			}
        }

		
		internal int GetFirstEdgeLength()
		{
			// Right after construction this is the tab depth f, truncated to int.
			return (int)(BoundaryPoints[1].Position - BoundaryPoints[2].Position).Length();
		}

		
		internal Bound2d GetBounds()
		{
			Bound2d bd2 = Bound2d.Infinity;
			for (int i = 0; i < BoundaryPoints.Length; i++)
			{
				BPoint bpt = BoundaryPoints[i];
				bd2.Add(GeometryHelpers.ToPoint2dExact(bpt.Position));
			}
			return bd2;
		}

		
		/// <summary>
		/// Mirrors every point, then reverses the tab and outline groups separately, so the tab
		/// stays at indices 0 to 5 and each group's order is reversed after the mirroring.
		/// </summary>
		public void TransformPoints(Pointf a, Vectorf b)
		{
			List<BPoint> bpts1 = new List<BPoint>();
			List<BPoint> bpts2 = new List<BPoint>();
			for (int i = 0; i < BoundaryPoints.Length; i++)
			{
				BPoint bpt = BoundaryPoints[i];
				bpt.Position = GeometryHelpers.ReflectAcrossLine(bpt.Position, a, b);
				if (i < 6)
					bpts1.Add(bpt);
				else
					bpts2.Add(bpt);
			}
			bpts1.Reverse();
			bpts2.Reverse();
			bpts1.AddRange(bpts2);
			BoundaryPoints = bpts1.ToArray();

		}

		/// <summary>
		/// Reads back exactly what Write stores: the count, each point, then the x and y tags.
		/// </summary>
		public void Read(IReadObject a)
		{
			FStream f = (FStream)a;
			List<BPoint> bpts = new List<BPoint>();
			int Count = f.ReadInt32();
			while (Count > 0)
			{
				BPoint bpt = new BPoint();
				bpt.Read(f);
				bpts.Add(bpt);
				Count--;
			}
			BoundaryPoints = bpts.ToArray();

			XTags = GeometryHelpers.ReadFileObjects<FileRecord>(f).ToArray();
			YTags = GeometryHelpers.ReadFileObjects<FileRecord>(f).ToArray();

		}
		/// <summary>
		/// The cast throws if the writer is not an FStream.
		/// </summary>
		public void Write(IWriteObject a)
		{
			FStream f = (FStream)a;
			f.WriteInt32(PointCount());
			for (int i = 0; i < PointCount(); i++)
			{
				BoundaryPoints[i].Write(f);
			}

			GeometryHelpers.WriteFileObjects(f, XTags);
			GeometryHelpers.WriteFileObjects(f, YTags);
		}
	}
}
