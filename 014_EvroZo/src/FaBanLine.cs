/*
 * Groups selected FaBanLine entities by JB, sorts each group by rounded direction angle and
 * position, measures each line against its sorted predecessor, and passes runs of matching lines
 * to FaBanLineSet to be built as steel lines. Normalize must run first, because Compare and
 * MeasureNext read e_ZhouXian and JiaoDu. The static fields are shared build settings that
 * FaBanLineSet reads.
 */
using System;
using System.Collections.Generic;
using Grand;
using Snow;

namespace EvroZo
{
	//楼梯外框板线
	public partial class FaBanLine : DbLine
	{
	    public JB_ZJ JB;
		public SteelEnd LEnd;//左端
		public SteelEnd REnd;//右端

		static internal JointType JoinType = JointType.Daje;
		static internal string JoinLibName = "";
		static internal int Material = 9000;
		/// <summary>
		/// When true, __Create removes the selected source lines and only the built steel lines
		/// remain.
		/// </summary>
		static internal bool UseFaBanLine = true;
		static internal object LEndSet = null;
		static internal object REndSet = null;

		public FaBanLine()
		{
		}
		public FaBanLine(Point2d sp, Point2d ep, string layer, JB_ZJ jb, SteelEnd lEnd, SteelEnd rEnd) : base(sp.To3d(), ep.To3d())
		{
			this.Layer = layer;
			this.JB = jb;
			this.LEnd = lEnd;
			this.REnd = rEnd;
		}
		/// <summary>
		/// Each end is preceded by a presence flag, so ReadFiele, which reads in the same order,
		/// can tell a null end from a stored one.
		/// </summary>
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			JB.Write(f);
			if (this.LEnd == null)
			{
				f.WriteBool(false);
			}
			else
			{
				f.WriteBool(true);
				LEnd.WriteFiele(f);
			}
			if (this.REnd == null)
			{
				f.WriteBool(false);
			}
			else
			{
				f.WriteBool(true);
				REnd.WriteFiele(f);
			}
		}

		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			this.JB = f.ReadObject<JB_ZJ>(); ;
			if (f.ReadBool())
				this.LEnd = SteelEnd.InFiele(f);
			if (f.ReadBool())
				this.REnd = SteelEnd.InFiele(f);
		}

		internal int Len
		{
			get
			{
				Point3d pt_s = this.StartPoint();
				return (int)(pt_s.To2d() - this.EndPoint().To2d()).Length();
			}
		}

		internal Vector2d e_ZhouXian;
		internal int JiaoDu;//角度
		/// <summary>
		/// Only MeasureNext sets these, on the later line of a matching pair; until dengbiao is
		/// true, FaBanLineSet.TryAdd will not append the line.
		/// </summary>
		internal int jufang;// 差
		internal int gaofang;// 差
		internal int changfang;// 差
		internal bool dengbiao;

		internal void Reverse()
		{
				Point3d pt_s = this.StartPoint();
				this.StartPoint(this.EndPoint());
				this.EndPoint(pt_s);
				SteelEnd p = this.LEnd;
				this.LEnd = this.REnd;
				this.REnd = p;
				this.e_ZhouXian = this.e_ZhouXian.R();
		}

		internal FaBanLine ReversedCopy()
		{
			{
				FaBanLine line = new FaBanLine((this.EndPoint()).To2d(), this.StartPoint().To2d(), this.Layer, this.JB, this.REnd, this.LEnd);
				line.e_ZhouXian = this.e_ZhouXian.R();
				line.JiaoDu = this.JiaoDu;
				// The start and end offsets trade places when the direction flips.
				line.jufang = this.gaofang;
				line.gaofang = this.jufang;
				line.changfang = this.changfang;
				return line;
			}
		}

		internal void Normalize()
		{
			this.e_ZhouXian = (this.EndPoint().To2d() - this.StartPoint().To2d()).Normal();
			if (Geometry.Reading(this.e_ZhouXian) == -1)
			{
				this.Reverse();
			}
			this.JiaoDu = (int)System.Math.Round(this.e_ZhouXian.Angle() * (180d / System.Math.PI));
			// An angle that rounds up to 360, e.g. 359.6, is folded to 0 so it matches lines at 0.
			if (this.JiaoDu == 360)
			{
				this.JiaoDu = 0;
			}
		}

		internal static int Compare(FaBanLine a, FaBanLine b)
		{
			if (a.JiaoDu != b.JiaoDu)
			{
				return a.JiaoDu.CompareTo(b.JiaoDu);
			}
			// _aa and _bb are b's start and end positions along a's axis, measured from a's start;
			// _cc is a's own length along that axis.
			double _aa = a.e_ZhouXian * (b.StartPoint() - a.StartPoint()).To2d();
			double _bb = a.e_ZhouXian * (b.EndPoint() - a.StartPoint()).To2d();
			double _cc = a.e_ZhouXian * (a.EndPoint() - a.StartPoint()).To2d();
			double _a = System.Math.Max(0, _aa);
			double _b = System.Math.Min(_bb, _cc);
			// If the lines do not overlap along the axis, a sorts first when b starts further
			// along; overlapping lines are ordered by which side of the axis b lies on.
			if (_b <= _a)
			{
				_aa = a.e_ZhouXian * (b.StartPoint() - a.StartPoint()).To2d();
				return -_aa.CompareTo(0);
			}
			_aa = a.e_ZhouXian.Rotate90() * (b.StartPoint() - a.StartPoint()).To2d();
			return -_aa.CompareTo(0);
		}

		void MeasureNext(FaBanLine a)
		{
		    var s = this.StartPoint();
		    var e = this.EndPoint();

            // Lines that differ in angle, JB or ends are left unmeasured.
            if (a.JiaoDu != JiaoDu || a.JB != JB || !SteelEnd.Identical(a.LEnd, LEnd) || !SteelEnd.Identical(a.REnd, REnd))
            {
                return;
            }

			double _aa = e_ZhouXian * (a.StartPoint() - s).To2d();
			double _bb = e_ZhouXian * (a.EndPoint() - s).To2d();
			double _cc = e_ZhouXian * (e - s).To2d();
			double _a = System.Math.Max(0, _aa);
			double _b = System.Math.Min(_bb, _cc);
			if (_b <= _a)
			{
				return;
			}

			_a = e_ZhouXian.Rotate90() * (a.StartPoint() - s).To2d();
			// Lines less than 10 units across the axis are skipped, and so is any line on the
			// negative side.
			if (_a < 10)
			{
				return;
			}

			// With this line from (0,0) to (1000,0) and a from (50,200) to (950,200), _aa is 50,
			// _bb 950 and _cc 1000, so jufang and gaofang are both 50, and changfang is 200 if
			// that side projects positive.
			a.jufang = (int)System.Math.Round(_aa);
			a.gaofang = (int)System.Math.Round(_cc - _bb);
			a.changfang = (int)System.Math.Round(_a);
			a.dengbiao = true;
			return;
		}

		static public void Create(Snow.Editor t, List<FaBanLine> ls)
		{
			ls.Sort(SortCompare);
			for (int i = 0; i < ls.Count - 1; i++)
			{
				ls[i].MeasureNext(ls[i + 1]);
			}
			List<FaBanLineSet> qq = new List<FaBanLineSet>();
			for (int i = 0; i < ls.Count; i++)
			{
				FaBanLineSet w = new FaBanLineSet();
				w.TryAdd(ls[i]);
				// i jumps to the last line taken, so that line does not start a set of its own.
				for (int k = i + 1; k < ls.Count; k++)
				{
					if (w.TryAdd(ls[k]) == false)
					{
						break;
					}
					i = k;
				}
				// A two-line set of differing lengths keeps only its first line; i-- makes the
				// removed line start the next set.
				if (w.LineCount() == 2 && w.LenMode == 2)
				{
					w.RemoveAt(1);
					w.LenMode = 0;
					i--;
				}
				qq.Add(w);
			}
			for (int i = 0; i < qq.Count; i++)
			{
				qq[i].Build(t);
			}
		}

		public static void __Create(Snow.Editor t)
		{
            var ss = t.SelectEntityS("请选择楼梯框架板线。", a => a is FaBanLine);
            if (ss.Status != PromptStatus.OK)
            {
                return;
            }

			// Each line joins the first group with an equal JB, or else starts a new group.
			List<JBGroup> Lists = new List<JBGroup>();
            var f = new Action<FaBanLine>(a =>
            {
                a.Normalize();
				bool dw = true;
				foreach(var i in Lists)
				{
					if(i.TryAdd(a))
					{
						dw = false;
						break;
					}
				}
				if(dw)
				{
					JBGroup wR = new JBGroup();
					wR.TryAdd(a);
					Lists.Add(wR);
				}
			});
            t.StartRecord();
            List<Entity> wlss = new List<Entity>();
            foreach (var i in ss.Value)
            {
                f((FaBanLine)i);
                if (FaBanLine.UseFaBanLine)
                {
                    wlss.Add(i);
                }
            }
            if (FaBanLine.UseFaBanLine)
            {
                t.Remove(wlss);
            }
            foreach (var k in Lists)
            {
                FaBanLine.Create(t, k);
            }
            t.EndRecord();
		}

		class JBGroup : List<FaBanLine>
		{
			JB_ZJ _jb;
			internal bool TryAdd(FaBanLine a)
			{
				if (this.Count == 0 || this._jb == a.JB)
				{
					this._jb = a.JB;
					this.Add(a);
					return true;
				}
				return false;
			}
		}

		private static int SortCompare(FaBanLine a, FaBanLine b)
		{
			return FaBanLine.Compare(a, b);
		}
	}
}
