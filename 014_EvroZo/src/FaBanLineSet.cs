/*
 * Merges a run of parallel source lines into one SteelLine built from their count and placed
 * either on the midline between the first and last lines or on fixed _SetPoints. LenMode chooses
 * between an equal build and a tapered one with custom end lengths. When joints are found and the
 * two ends differ, the run is split into two interleaved halves instead, with the second half
 * reversed, and each half is built once without further splitting.
 */
using System.Collections.Generic;
using Grand;

namespace EvroZo
{
	//板线套
	public class FaBanLineSet
	{
		List<FaBanLine> FaBanLines;
		/// <summary>
		/// This is 0 until a second line arrives, then 1 if that line's Len equals the first
		/// line's, and 2 otherwise.
		/// </summary>
		internal int LenMode;
		Point2d[] _SetPoints;

		public FaBanLineSet()
		{
			FaBanLines = new List<FaBanLine>();
		}
		internal int LineCount()
		{
			return FaBanLines.Count;
		}

		internal FaBanLine FirstLine()
		{
			return FaBanLines[0];
		}

		internal FaBanLine LastLine()
		{
			return FaBanLines[FaBanLines.Count - 1];
		}

		internal bool TryAdd(FaBanLine a)
		{
			if (this.LineCount() == 0)
			{
				FaBanLines.Add(a);
				return true;
			}
			// Every line after the first must have been measured by MeasureNext.
			if (a.dengbiao == false)
			{
				return false;
			}
			if (LenMode == 0)
			{
				LenMode = LastLine().Len == a.Len ? 1 : 2;
				this.FaBanLines.Add(a);
				return true;
			}
			else
			{
				// From the third line on, jufang and gaofang must match the last line's values,
				// plus Len for equal runs or changfang for differing ones.
				if (this.LastLine().jufang == a.jufang && this.LastLine().gaofang == a.gaofang)
				{
					if (this.LenMode == 2)
					{
						if (this.LastLine().changfang == a.changfang)
						{
							this.FaBanLines.Add(a);
							return true;
						}
					}
					else if (this.LastLine().Len == a.Len)
					{
						this.FaBanLines.Add(a);
						return true;
					}
				}
			}
			return false;
		}

		internal void RemoveAt(int a)
		{
			FaBanLines.RemoveAt(a);
		}

		Point2d StartMid()
		{
			int FaBanLinesCount = this.LineCount();
			if (FaBanLinesCount == 1)
			{
				return this.FirstLine().StartPoint().To2d();
			}
			return new SegmentLine2d(this.FirstLine().StartPoint().To2d(), this.LastLine().StartPoint().To2d()).MidPoint;
		}

		Point2d EndMid()
		{
			int FaBanLinesCount = this.LineCount();
			if (FaBanLinesCount == 1)
			{
				return this.FirstLine().EndPoint().To2d();
			}
			return new SegmentLine2d(this.FirstLine().EndPoint().To2d(), this.LastLine().EndPoint().To2d()).MidPoint;
		}

		internal void Build(Snow.Editor t)
		{
			this.Build(t, true);
		}

		private void Build(Snow.Editor t, bool canSplit)
		{
			int FaBanLinesCount = this.LineCount();
			if (FaBanLinesCount == 0)
			{
				return;
			}
			if (this.LenMode == 1 || FaBanLinesCount == 1)
			{
				this.AddEqual(t, canSplit);
				return;
			}
			if (this.LenMode == 2)
			{
				int _aa = System.Math.Abs(this.FirstLine().Len - this.LastLine().Len);
				// First and last lengths that differ by less than 50, e.g. 1200 and 1240, still
				// build as equal; 1200 and 1300 build tapered.
				if (_aa < 50)
				{
					this.AddEqual(t, canSplit);
					return;
				}
				this.AddTapered(t, canSplit);
			}
		}

		SteelLine CreateSteelLine(int Numm, Point2d pt_bs, Point2d pt_be)
		{
			SL_2JB_2ZJ sl2jb2zj = new SL_2JB_2ZJ(Numm, this.FirstLine().JB.JB, this.FirstLine().JB.ZJ, 0, 0);
			SteelLine sl = new SteelLine(sl2jb2zj, pt_bs, pt_be, 0.5d);
			// A string setting takes the end from the first line; any other value is cast, so null
			// gives no end.
			sl.LEnd = FaBanLine.LEndSet is string ? this.FirstLine().LEnd : (SteelEnd)FaBanLine.LEndSet;
			sl.REnd = FaBanLine.REndSet is string ? this.FirstLine().REnd : (SteelEnd)FaBanLine.REndSet;
			sl.BZstring = "";
			sl.NumString = this.FirstLine().Layer;
			sl.Layer = "SL-" + this.FirstLine().Layer;
			sl.YuanCai = FaBanLine.Material;
			return sl;
		}

		void AddEqual(Snow.Editor t, bool b)
		{
			SteelLine s = this.CreateSteelLine(this.LineCount(), this._SetPoints == null ? this.StartMid() : this._SetPoints[0], this._SetPoints == null ? this.EndMid() : this._SetPoints[1]);
			if (FaBanLine.JoinType != JointType.Nothing)
				s.JeTouJiShuan(FaBanLine.JoinType, FaBanLine.JoinLibName);
			// The line is not split when there are no joints, when there is only one line, when
			// the ends are identical, or inside Split, which builds its halves with b false.
			if (s.JeTouCount == 0 || this.LineCount() == 1 || SteelEnd.Identical(s.LEnd, s.REnd) || !b)
			{
				t.AddEntity(s, false);
			}
			else
			{
				this.Split(t, false);
			}
		}

		void AddTapered(Snow.Editor t, bool b)
		{
			SteelLine s = this.CreateSteelLine(this.LineCount(), this._SetPoints == null ? this.StartMid() : this._SetPoints[0], this._SetPoints == null ? this.EndMid() : this._SetPoints[1]);
			s.CustomLen_1 = (uint)this.FirstLine().Len;
			s.CustomLen_2 = (uint)this.LastLine().Len;
			if (FaBanLine.JoinType != JointType.Nothing)
				s.JeTouJiShuan(FaBanLine.JoinType, FaBanLine.JoinLibName);
			if (s.JeTouCount == 0 || SteelEnd.Identical(s.LEnd, s.REnd) || !b)
			{
				t.AddEntity(s, false);
			}
			else
			{
				this.Split(t, true);
			}
		}

		void Split(Snow.Editor t, bool e)
		{
			bool b = true;
			FaBanLineSet c1 = new FaBanLineSet();
			FaBanLineSet c2 = new FaBanLineSet();
			for (int i = 0; i < this.LineCount(); i++)
			{
				// Lines in each half sit two spacings apart, so changfang is doubled before
				// ReversedCopy copies it; the source lines keep the doubled value.
				this.FaBanLines[i].changfang *= 2;
				if (b)
				{
					c1.FaBanLines.Add(this.FaBanLines[i]);
				}
				else
				{
					c2.FaBanLines.Add(this.FaBanLines[i].ReversedCopy());
				}
				b = !b;
			}
			int _ll = (this.LineCount() - 1) * this.LastLine().changfang;
			int _jf = _ll / 3 / 2;
			Vector2d _fx = this.FirstLine().e_ZhouXian.Rotate90() * (double)System.Math.Min(_jf, 300);
			Point2d sts = this.StartMid();
			Point2d ste = this.EndMid();
			if (e)
			{
				// With three tapered lines, c1 takes the longer outer line's own ends, and c2,
				// which holds only the reversed middle line, uses that line's own ends.
				if (this.LineCount() == 3)
				{
					if (this.FaBanLines[0].Len > this.FaBanLines[2].Len)
					{
						c1._SetPoints = new Point2d[] { this.FaBanLines[0].StartPoint().To2d(), this.FaBanLines[0].EndPoint().To2d() };
					}
					else
					{
						c1._SetPoints = new Point2d[] { this.FaBanLines[2].StartPoint().To2d(), this.FaBanLines[2].EndPoint().To2d() };
					}
				}
				else
				{
					Line2d _s_s = new Line2d(this.FirstLine().StartPoint().To2d(), this.LastLine().StartPoint().To2d());
					Line2d _e_e = new Line2d(this.FirstLine().EndPoint().To2d(), this.LastLine().EndPoint().To2d());
					Line2d _c1 = new Line2d(this.FirstLine().e_ZhouXian, sts - _fx);
					Line2d _c2 = new Line2d(this.FirstLine().e_ZhouXian, sts + _fx);
					// Each half runs along the axis, offset from the start midpoint, and is
					// clipped to the lines through the first and last starts and through the first
					// and last ends, which keeps the taper; c2's points run end to start to match
					// its reversed lines.
					c1._SetPoints = new Point2d[] { _s_s.IntersectPoint(_c1), _e_e.IntersectPoint(_c1) };
					c2._SetPoints = new Point2d[] { _e_e.IntersectPoint(_c2), _s_s.IntersectPoint(_c2) };
				}
			}
			else
			{
				// Equal runs shift the midline by _fx each way.
				c1._SetPoints = new Point2d[] { sts - _fx, ste - _fx };
				c2._SetPoints = new Point2d[] { ste + _fx, sts + _fx };
			}
			c1.LenMode = c2.LenMode = this.LenMode;
			c1.Build(t, false);
			// c2 runs reversed, so the fixed end settings are swapped for its build and then
			// restored.
			Grand.Overt.Swap<object>(ref FaBanLine.LEndSet, ref FaBanLine.REndSet);
			c2.Build(t, false);
			Grand.Overt.Swap<object>(ref FaBanLine.LEndSet, ref FaBanLine.REndSet);
		}
	}
}
