/*
 * Builds a planar network from line segments and tests points against it. Add snaps nearly
 * axis-aligned segments and reuses any POINT within one unit of a new endpoint. AddLine then
 * splits new and existing segments where they overlap or cross, and each LINE keeps its two POINTs
 * joined in their neighbour lists. Constructing a Query prunes dangling chains from the network
 * and cuts the plane at every distinct point X into alternating VERTICAL and STRIP cells, each
 * holding the edges that touch it. Query.Place walks those cells and records, in LINE.Sign, the
 * edges just below and above a placed point.
 */
using System;
using System.Collections.Generic;
using Grand;
using System.Linq;

namespace Forming
{
	public class Network
	{
		List<POINT> mPoints;
		List<LINE> mEdges;

		public Network()
		{
			mPoints = new List<POINT>();
			mEdges = new List<LINE>();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		POINT AddPoint(Pointf pt)
		{
			foreach (POINT val in mPoints)
			{
				if (val.Equality(pt))
					return val;
			}

			POINT npt = new POINT(pt);
			mPoints.Add(npt);
			return npt;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Add(Pointf sp, Pointf ep)
		{
			// A difference of at most one unit on an axis is snapped to the smaller coordinate.
			// For example, (10.0,3) to (10.8,50) becomes exactly vertical at X 10.0, which
			// VERTICAL.AddLine needs, since it matches vertical edges by exact X.
			Vectorf vec = ep - sp;
			if (Math.Abs(vec.X) <= 1)
			{
				float xx = Math.Min(sp.X, ep.X);
				sp.X = ep.X = xx;
			}
			if (Math.Abs(vec.Y) <= 1)
			{
				float yy = Math.Min(sp.Y, ep.Y);
				sp.Y = ep.Y = yy;
			}

			POINT npt = AddPoint(sp);
			POINT nep = AddPoint(ep);

			// Scanning starts at edge 0, so the new segment is tested against every stored edge.
			AddLine(npt, nep, 0);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static Int32 Three(float v)
		{
			if (v > -0.000000001 && v < 0.000000001)
				return 0;
			else if (v > 0.0f)
				return 1;
			else
				return -1;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void Swap<T>(ref T a, ref T b)
		{
			T t = a;
			a = b;
			b = t;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void AddLine(POINT spt, POINT ept, int start)
		{
			// Reference equality: two distinct but nearby POINTs still pass, so zero-length
			// segments are caught only when AddPoint merged both ends.
			if (spt.Equals(ept))
				return;

			Boundf targ = new Boundf((Pointf)spt, (Pointf)ept);
			float x1, x2;
			int xx1, xx2;
			int sx1, sx2;
			for (int fc = start; fc < mEdges.Count; fc++)
			{
				LINE ledp = mEdges[fc];
				if (ledp.Start.Equality(spt) && ledp.End.Equality(ept) ||
					ledp.Start.Equality(ept) && ledp.End.Equality(spt))
					return;

				Boundf sb = new Boundf((Pointf)ledp.Start, (Pointf)ledp.End);
				// Edges whose bounds do not meet the segment's bounds cannot touch it and are
				// skipped.
				if (targ.Intersect(sb) == 0)
					continue;

				// x1 and x2 tell, through N.R90, on which side of the existing edge's line each
				// new endpoint lies; both 0 means collinear.
				x1 = ledp.N.R90 * ((Pointf)spt - (Pointf)ledp.Start);
				x2 = ledp.N.R90 * ((Pointf)ept - (Pointf)ledp.Start);
				xx1 = Three(x1);
				xx2 = Three(x2);

				if (xx1 == 0 && xx2 == 0)
				{
					// Collinear case: project both endpoints onto N as positions along the edge,
					// ordered so x1 <= x2; the swap also flips spt and ept, which stays in effect
					// for later edges.
					x1 = (float)(ledp.N * ((Pointf)spt - (Pointf)ledp.Start));
					x2 = (float)(ledp.N * ((Pointf)ept - (Pointf)ledp.Start));
					if (x1 > x2)
					{
						Swap(ref x1, ref x2);
						Swap(ref spt, ref ept);
					}

					double Len = ledp.Length;
					// -1 is before Start, 0 within [0, Len], 1 beyond End. Example: edge
					// (0,0)-(10,0) and segment (5,0)-(15,0) give x1 5, x2 15, so sx1 0 and sx2 1;
					// spt moves to (10,0) and only (10,0)-(15,0) goes on to later edges.
					sx1 = x1 < 0 ? -1 : x1 > Len ? 1 : 0;
					sx2 = x2 < 0 ? -1 : x2 > Len ? 1 : 0;
					// Both ends inside the edge: the segment is already covered.
					if (sx1 == 0 && sx2 == 0)
						return;

					if (sx1 == 0)
					{
						if (ept.Equality(ledp.End))
							return;
						else if (sx2 == 1)
							spt = ledp.End;
					}
					else if (sx2 == 0)
					{
						if (spt.Equality(ledp.Start))
							return;
						else if (sx1 == -1)
							ept = ledp.Start;
					}
					else if (sx1 == -1 && sx2 == 1)
					{
						AddLine(spt, ledp.Start, fc + 1);
						AddLine(ledp.End, ept, fc + 1);
						return;
					}
				}
				else if (xx1 != xx2)
				{
					// One endpoint lies on the edge's line and the other does not. If that
					// endpoint falls strictly inside the edge, the edge is cut there; the segment
					// itself continues the scan.
					if (xx1 == 0)
					{
						if (!(spt.Equality(ledp.Start) || spt.Equality(ledp.End)))
						{
							x1 = (float)(ledp.N * ((Pointf)spt - (Pointf)ledp.Start));
							if (x1 > 0 && x1 < ledp.Length)
							{
								// The new LINE reads ledp.End before the setter replaces it. N
								// stays valid because the cut point lies strictly between Start
								// and End.
								mEdges.Add(new LINE(spt, ledp.End));
								ledp.End = spt;
							}
						}
					}
					else if (xx2 == 0)
					{
						if (!(ept.Equality(ledp.Start) || ept.Equality(ledp.End)))
						{
							x1 = (float)(ledp.N * ((Pointf)ept - (Pointf)ledp.Start));
							if (x1 > 0 && x1 < ledp.Length)
							{
								mEdges.Add(new LINE(ept, ledp.End));
								ledp.End = ept;
							}
						}
					}
					else
					{
						// Both ends lie strictly on opposite sides of the edge's line, so the
						// edge's endpoints are tested against the segment's own line in the same
						// way.
						Vectorf vec = ((Pointf)ept - (Pointf)spt).Normal();
						float x3 = vec.R90 * ((Pointf)ledp.Start - (Pointf)spt);
						float x4 = vec.R90 * ((Pointf)ledp.End - (Pointf)spt);
						xx1 = Three(x3);
						xx2 = Three(x4);

						// An edge endpoint lying on the segment splits the segment there into two
						// recursive inserts.
						if (xx1 == 0)
						{
							if (!(ledp.Start.Equality(spt) || ledp.Start.Equality(ept)))
							{
								AddLine(spt, ledp.Start, fc + 1);
								AddLine(ept, ledp.Start, fc + 1);
								return;
							}
						}
						else if (xx2 == 0)
						{
							if (!(ledp.End.Equality(spt) || ledp.End.Equality(ept)))
							{
								AddLine(spt, ledp.End, fc + 1);
								AddLine(ept, ledp.End, fc + 1);
								return;
							}
						}
						else if (xx1 != xx2)
						{
							// Fraction along spt-ept where the side value reaches zero. For
							// example, x1 2 and x2 -6 give d = 2/8 = 0.25, a quarter of the way
							// from spt.
							float d = (float)(x1 / (x1 - x2));
							POINT npt = AddPoint((Pointf)spt + ((Pointf)ept - (Pointf)spt) * d);
							AddLine(spt, npt, fc + 1);
							AddLine(npt, ept, fc + 1);
							// The two halves are inserted first, from fc + 1 so they skip this
							// edge; then the existing edge is cut at the same POINT.
							mEdges.Add(new LINE(npt, ledp.End));
							ledp.End = npt;
							return;
						}
					}
				}
			}
			// No edge covered or split the segment, so it is stored as it now stands, possibly
			// trimmed.
			mEdges.Add(new LINE(spt, ept));
		}

		class POINT
		{
			float mX;
			float mY;
			public Int32 Sign;
			/// <summary>
			/// Neighbour POINTs joined by LINEs; Count is this list's size, i.e. the point's
			/// degree.
			/// </summary>
			List<POINT> mPoints;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public POINT(float x, float y)
			{
				mPoints = new List<POINT>(4);
				X = x;
				Y = y;
				Sign = 0;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public POINT(Pointf pt)
			{
				mPoints = new List<POINT>(4);
				X = pt.X;
				Y = pt.Y;
			}

			/// <summary>
			/// NaN coordinates are stored as 0.
			/// </summary>
			public float X { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return mX; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { mX = float.IsNaN(value) ? 0 : value; } }
			public float Y { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return mY; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { mY = float.IsNaN(value) ? 0 : value; } }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public Boolean Equality(Pointf pt)
			{
				// Equal when within distance 1; the per-axis check is a quick reject. Example:
				// (0,0) and (0.6,0.8) give 0.36 + 0.64 = 1, so they are equal.
				float dx = Math.Abs(pt.X - X);
				float dy = Math.Abs(pt.Y - Y);
				if (dx >= 1 || dy >= 1)
					return false;
				if (dx * dx + dy * dy > 1)
					return false;
				return true;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public Boolean Equality(POINT pt)
			{
				float dx = Math.Abs(pt.X - X);
				float dy = Math.Abs(pt.Y - Y);
				if (dx >= 1 || dy >= 1)
					return false;
				if (dx * dx + dy * dy > 1)
					return false;
				return true;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public static explicit operator Pointf(POINT pt)
			{
				return new Pointf(pt.mX, pt.mY);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Join(POINT pt)
			{
				if (!mPoints.Contains(pt))
					mPoints.Add(pt);

				if (!pt.mPoints.Contains(this))
					pt.mPoints.Add(this);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void JoinDel(POINT pt)
			{
				mPoints.Remove(pt);
				pt.mPoints.Remove(this);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Relieve()
			{
				if (Sign > 0 || Count != 1)
					return;

				Sign = 1;
				POINT pt = mPoints[0];
				JoinDel(pt);
				pt.Relieve();
			}

			public int Count { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return mPoints.Count; } }
		}

		/// <summary>
		/// A segment whose Start has the smaller X, or the smaller Y when the X values are equal. N
		/// is its normalised direction.
		/// </summary>
		class LINE
		{
			/// <summary>
			/// 0   none
			/// 1   SP
			/// 2   EP
			/// 3   S&amp;P
			/// </summary>
			public Int32 Sign;
			POINT mSp;
			POINT mEp;
			Vectorf mN;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LINE(POINT sp, POINT ep)
			{
				mSp = sp;
				mEp = ep;

				Vectorf vec = new Vectorf(ep.X - sp.X, ep.Y - sp.Y);
				// Example: sp (5,2) and ep (1,2) are swapped so Start is (1,2). The cell code
				// relies on Start.X <= End.X.
				if (vec.X < 0 || (vec.X == 0 && vec.Y < 0))
				{
					mSp = ep;
					mEp = sp;
					vec = -vec;
				}
				vec = vec.Normal();
				mN = vec;
				mSp.Join(mEp);
			}

			/// <summary>
			/// Changing either end unlinks the old pair of POINTs and links the new pair.
			/// </summary>
			public POINT Start { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return mSp; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { mSp.JoinDel(mEp); mSp = value; mSp.Join(mEp); } }
			public POINT End { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return mEp; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { mSp.JoinDel(mEp); mEp = value; mSp.Join(mEp); } }
			public Vectorf N { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return mN; } }

			/// <summary>
			/// Projection of End - Start onto N, on the same scale as the along-line positions
			/// compared against it in AddLine.
			/// </summary>
			public float Length { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return mN.X * (mEp.X - mSp.X) + mN.Y * (mEp.Y - mSp.Y); } }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public float High(float x)
			{
				float dx = (x - mSp.X) / mN.X;

				return mSp.Y + mN.Y * dx;
			}

		}

		/// <summary>
		/// An edge as seen by one cell: X and Y are its Y values at a strip's left and right
		/// bounds, or a vertical edge's Start.Y and End.Y.
		/// </summary>
		class EDGE
		{
			public float X;
			public float Y;
			public LINE Line;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public EDGE(float x, float y, LINE l)
			{
				X = x;
				Y = y;
				Line = l;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public Int32 Position(Pointf pt)
			{
				// Returns -1 when the point is below the edge, 1 when above, and 0 when on it.
				// Points clearly below or above both stored Y values are settled without the side
				// test.
				if (pt.Y < X && pt.Y < Y)
					return -1;

				if (pt.Y > X && pt.Y > Y)
					return 1;

				if (X == Y && pt.Y == X)
					return 0;

				float d = Line.N.R90 * (pt - (Pointf)Line.Start);

				return Three(d);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Place(Pointf pt)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void Delsolitary()
		{
			// Relieve marks dangling chains; the edges touching a marked point are then dropped,
			// followed by the marked points.
			foreach (POINT pt in mPoints)
				pt.Relieve();
			mEdges.RemoveAll(e => (e.Start.Sign > 0 || e.End.Sign > 0));
			mPoints.RemoveAll(e => (e.Sign > 0));
		}

		interface CELL
		{
			CELL Add(float x);
			void AddLine(LINE l);
			void Sort();
			void Place(Pointf pt);
			void Query();
		}

		/// <summary>
		/// A cell at one X value. Fist is the strip to its left, Last the strip to its right.
		/// </summary>
		class VERTICAL : CELL
		{
			public STRIP Fist;
			public STRIP Last;
			public float mX;

			List<EDGE> Edges;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public VERTICAL(float x)
			{
				Edges = new List<EDGE>();
				mX = x;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public CELL Add(float x)
			{
				// Adding to a VERTICAL inserts a STRIP and the next VERTICAL, and returns that
				// VERTICAL, so chained calls alternate the two cell types.
				STRIP s = new STRIP();
				s.Fist = this;
				Last = s;
				return s.Add(x);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void AddLine(LINE l)
			{
				// A vertical edge at exactly this X is kept here and goes no further; any other
				// edge is passed to the strip on the right.
				if (l.Start.X == l.End.X && l.Start.X == mX)
					Edges.Add(new EDGE(l.Start.Y, l.End.Y, l));
				else if (Last != null)
					Last.AddLine(l);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Sort()
			{
				Edges.Sort((a, b) => { return a.X.CompareTo(b.X); });
				if (Last != null)
					Last.Sort();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Place(Pointf pt)
			{
				// Points left of this X are not handled; a point at this X that lies within a
				// vertical edge stops here, and any other point goes on to the right.
				if (pt.X < mX)
					return;

				if (pt.X == mX)
				{
					for (Int32 loop = 0; loop < Edges.Count; loop++)
						if (pt.Y >= Edges[loop].X && pt.Y <= Edges[loop].Y)
							return;
				}

				if (Last != null)
					Last.Place(pt);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Query()
			{
			}
		}

		class STRIP : CELL
		{
			public VERTICAL Fist;
			public VERTICAL Last;
			List<EDGE> Edges;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public STRIP()
			{
				Edges = new List<EDGE>();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public CELL Add(float x)
			{
				VERTICAL v = new VERTICAL(x);
				v.Fist = this;
				Last = v;
				return v;
			}

			/// <summary>
			/// The bounds come from the neighbouring VERTICALs, so a STRIP always has both.
			/// </summary>
			public float Left { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return Fist.mX; } }
			public float Right { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return Last.mX; } }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void AddLine(LINE l)
			{
				// Edges ending at or left of Left also miss every strip further right, so
				// propagation stops.
				if (l.End.X <= Left)
					return;

				// All endpoints sit on cell X values, so any edge meeting this strip spans it
				// fully and High is evaluated within the segment.
				if (l.Start.X < Right && l.End.X > Left)
					Edges.Add(new EDGE(l.High(Left), l.High(Right), l));

				Last.AddLine(l);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Sort()
			{
				Edges.Sort((a, b) => { return Comparer(a, b); });
				Last.Sort();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			Int32 Comparer(EDGE a, EDGE b)
			{
				if (a.X > b.X && a.Y > b.Y)
					return 1;
				else if (a.X < b.X && a.Y < b.Y)
					return -1;
				else if (a.X == b.X)
					return a.Y.CompareTo(b.Y);
				else if (a.Y == b.Y)
					return a.X.CompareTo(b.X);

				return 0;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Place(Pointf pt)
			{
				// Points exactly at Right go to the next VERTICAL.
				if (pt.X < Right)
				{
					if (Edges.Count > 1)
					{
						// Edges are sorted from lowest; a point on or below the lowest edge, or in
						// a strip with fewer than two edges, marks nothing.
						Int32 d = Edges[0].Position(pt);
						if (d < 1)
							return;

						for (Int32 loop = 1; loop < Edges.Count; loop++)
						{
							d = Edges[loop].Position(pt);
							if (d == 0)
								return;
							else if (d == -1)
							{
								if ((Edges[loop - 1].Line.Sign & 2) != 0 && (Edges[loop].Line.Sign & 1) != 0)
									break;

								Edges[loop - 1].Line.Sign |= 2;
								Edges[loop].Line.Sign |= 1;
								return;
							}
						}
					}
					else
						return;

				}
				else
					Last.Place(pt);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Query()
			{
			}
		}

		public class Query
		{
			CELL mCell;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public Query(Network n)
			{
				// Building a Query also prunes the Network itself.
				n.Delsolitary();
				List<float> x = new List<float>();
				for (Int32 loop = 0; loop < n.mPoints.Count; loop++)
					x.Add(n.mPoints[loop].X);
				// Exact float comparison decides distinct X values; fewer than two leaves mCell
				// null, and Place then does nothing.
				x = x.Distinct().ToList();
				if (x.Count < 2)
					return;

				x.Sort();
				mCell = new VERTICAL(x[0]);
				CELL s = mCell;
				for (Int32 loop = 1; loop < x.Count; loop++)
					s = s.Add(x[loop]);

				for (Int32 loop = 0; loop < n.mEdges.Count; loop++)
				{
					// Clears marks from earlier Place calls before the edges are distributed from
					// the leftmost cell; the cell sorts run last, once every edge is in place.
					n.mEdges[loop].Sign = 0;
					mCell.AddLine(n.mEdges[loop]);
				}
				mCell.Sort();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Place(Pointf pt)
			{
				if (mCell == null)
					return;

				// Marks accumulate across calls until the next Query is built.
				mCell.Place(pt);
			}
		}
	}
}
