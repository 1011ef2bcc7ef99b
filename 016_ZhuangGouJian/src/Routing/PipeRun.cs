/*
 * Groups pipe segments that share one basis into a run that can be compared, merged and written
 * out. ComputeSegments derives the instance total, the first remark and the edge lengths of the
 * first segment's path. TryMerge calls it lazily on both runs, then checks basis, leg lengths,
 * joint kinds and turns before folding the other run's remark in. WriteOutput reads those lengths
 * and remarks, and the GetEndpointCodes call inside it may shorten SegmentLengths for a six-leg
 * symmetric run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

using Grand;
using Snow;
namespace Routing {
	/// <summary>
	///  重叠段多实体、中段多实体公用类
	/// </summary>
	internal class PipeRun:List<PointBuffers.PipeSegment> {
		/// <summary>
		/// 结构：1结构 2支架 3管廊 4中段
		/// </summary>
		internal Grand.JB_ZJ_JJ Basis;
		/// <summary>
		/// 起始点连接处1-圆 2-切线 3-正交 4-尖
		/// </summary>
		internal int StartKind ;
		/// <summary>
		/// 终止点连接处1-圆 2-切线 3-正交 4-尖
		/// </summary>
		internal int EndKind;
		/// <summary>
		/// 1-线长 2-QXB 3-QXE 4-QXM 5-HB1 6-HB2
		/// </summary>
		internal List<int> SegmentLengths;
		/// <summary>
		/// 各段实例数合计,-1 表示尚未计算
		/// </summary>
		internal int TotalLength=-1;
		/// <summary>
		/// 1-ID 2-BZ
		/// </summary>
		private List<Tuple<int,string>> Remarks = null;
		/// <summary>
		/// Plan-view corner points, which must be set before writing or merging. TryMarkSymmetric
		/// reads indices 0 to 4, and TryMerge compares their count and the turn at each interior
		/// point.
		/// </summary>
		internal List<Point2d> Vertices = null;

		/// <summary>
		/// 得到需要添加的备注字符
		/// </summary>
		internal string BuildLabel()
		{
			// Needs Remarks, which is set by ComputeSegments. A single remark gives a prefix plus
			// its ID, and several remarks are concatenated, each as prefix, ID, separator and
			// text.
			if ( this.Remarks.Count == 1) return (StringTable.ResourceStrings.phdteOv8Jp(4330) + this.Remarks[0].Item1.ToString());
			string str = "";
			this.Remarks.ForEach(delegate(Tuple<int,string> F)
			{
				str = str + (StringTable.ResourceStrings.phdteOv8Jp(11402) + F.Item1.ToString()
					+ StringTable.ResourceStrings.phdteOv8Jp(11408) + F.Item2);
			});
			return str;
		}
		internal void WriteOutput(BookOutput a)
		{
			int JJ = 1;
			a.Start();
			a.JSL = JJ;
			a.SLJBZJ = new SL_JB_ZJ(TotalLength,Basis.JB, Basis.ZJ);
			a.BeiZhu = BuildLabel();
			// When a shape code is found, the output is the start joint code, the shape code, the
			// leg lengths and the end joint code. Otherwise each vertex is written with the
			// rounded distance from the previous one, so vertices (0,0) and (3,4) add one length
			// of 5.
			string[] lwgrwgbh = this.GetEndpointCodes();
			if ( !string.IsNullOrEmpty(lwgrwgbh[2]))
			{
				a.SetLwg(lwgrwgbh[0], new int[0]);
				a.AddBH(lwgrwgbh[2]);
				for ( var i = 0 ; i < SegmentLengths.Count ; i++ ) a.AddLength((SLength)GeometryExtensions.GeometryHelpers.RoundIntFiveDecimals(SegmentLengths[i]));
				a.SetRwg(lwgrwgbh[1], new int[0]);
			}else
			{
				a.AddPoint(Vertices[0].X, Vertices[0].Y,0);
				for ( int j = 1 ; j < Vertices.Count ; j++ )
				{
					a.AddPoint(Vertices[j].X, Vertices[j].Y,0);
					a.AddLength((SLength)GeometryUtils.GeometryHelpers.ToRoundedInt((Vertices[j]-Vertices[j-1]).Length()));
				}
			}
			a.End();
		}

		/// <summary>
		/// 取得分类
		/// </summary>
		internal string[] GetEndpointCodes()
		{
			string[] a = new string[]{ this.GetJointCode(this.StartKind), GetJointCode(this.EndKind), null };
			switch ( this.SegmentLengths.Count )
			{
				case 3:
				// Holds when (start, end) matches either of two joint-code pairs. The double
				// negation reduces to a plain AND for the first pair.
				if (!(!(a[0] == StringTable.ResourceStrings.phdteOv8Jp(4348)) || !(a[1] == StringTable.ResourceStrings.phdteOv8Jp(4356))) || a[1] == StringTable.ResourceStrings.phdteOv8Jp(4366) && a[0] == StringTable.ResourceStrings.phdteOv8Jp(4374))a[2] =  (StringTable.ResourceStrings.phdteOv8Jp(4384));
				break;
				case 6:
				// For six legs this may set the code and drop two entries from SegmentLengths, so
				// the call changes state that WriteOutput then reads.
				if ( a[0] == StringTable.ResourceStrings.phdteOv8Jp(4398) && a[1] == StringTable.ResourceStrings.phdteOv8Jp(4408) ) this.TryMarkSymmetric(a);
				break;
			}
			return a;
		}

		private string GetJointCode(int a)
		{
			if ( a == 1 ) return ( StringTable.ResourceStrings.phdteOv8Jp(4418));
			if ( a == 2 ) return ( StringTable.ResourceStrings.phdteOv8Jp(4426));
			if ( a == 3 ) return ( StringTable.ResourceStrings.phdteOv8Jp(4434));
			if ( a == 4 ) return ( StringTable.ResourceStrings.phdteOv8Jp(4444));
			// Kinds outside 1–4, such as the constructor's 0, yield null.
			return null;
		}
		/// <summary>
		/// 只读取平面，认为横断面只有一个，所以只管XY。
		/// </summary>
		private void TryMarkSymmetric(string[] a)
		{
			// The first and last legs must differ by at most 3.
			if ( Math.Abs(this.SegmentLengths[0] - this.SegmentLengths[5]) > 3 ) return;
			// The next three tests take unit directions of consecutive legs from vertex 0 through
			// vertex 4. The run is rejected if any * product exceeds 0.01 in magnitude.
			Vector2d vector2d = (this.Vertices[0] - this.Vertices[1]).Normal();
			Vector2d vector2d1 = (this.Vertices[2] - this.Vertices[1]).Normal();
			if ( Math.Abs(vector2d * vector2d1.Normal()) > 0.01 ) return;
			vector2d = (this.Vertices[2] - this.Vertices[3]).Normal();
			if ( Math.Abs(vector2d * vector2d1.Normal()) > 0.01 ) return;
			vector2d1 = (this.Vertices[3] - this.Vertices[4]).Normal();
			if ( Math.Abs(vector2d * vector2d1.Normal()) > 0.01 ) return;
			// Legs 1 and 3, and legs 2 and 4, must match within 10, a looser tolerance than the 3
			// used for the end legs.
			if ( Math.Abs(this.SegmentLengths[1] - this.SegmentLengths[3]) > 10 ) return;
			if ( Math.Abs(this.SegmentLengths[2] - this.SegmentLengths[4]) > 10 ) return;
			a[2] = ( StringTable.ResourceStrings.phdteOv8Jp(4454));
			// Removing index 0 twice drops the first two legs, leaving four lengths.
			this.SegmentLengths.RemoveAt(0);
			this.SegmentLengths.RemoveAt(0);
		}

		internal void ComputeSegments()
		{
			// TotalLength counts offsets across all segments rather than measuring geometry, so
			// segments with 2 and 3 offsets give 5.
			this.TotalLength = this.Sum<PointBuffers.PipeSegment>((PointBuffers.PipeSegment F)=>{return F.Offsets.Length;});
			this.Remarks = new List<Tuple<int, string>> { new Tuple<int, string>(this.Basis.JJ, this.TotalLength.ToString()) };
			this.SegmentLengths = new List<int>();
			// Only the first segment's path is measured. A path of n points yields n-1 lengths.
			for ( int i = 0 ; i < base[0].Path.Length - 1 ; i++ )
			{
				this.SegmentLengths.Add(GeometryExtensions.GeometryHelpers.RoundToOneDecimal((base[0].Path[i] - base[0].Path[i + 1]).Length()));
			}
		}


		/// <summary>
		/// 能否并入,加入备注
		/// </summary>
		internal bool TryMerge(PipeRun a)
		{
			if ( this.TotalLength == -1 ) this.ComputeSegments();
			if ( a.TotalLength == -1 ) a.ComputeSegments();
			if ( this.Basis != a.Basis ) return false;
			if ( this.SegmentLengths.Count != a.SegmentLengths.Count ) return false;
			// If the first legs differ by more than 3, the run is tried reversed. Its first leg
			// must match the other run's last leg, and its start kind the other's end kind. The
			// lengths are then reversed and the two kinds swapped through their sum.
			if ( Math.Abs(this.SegmentLengths[0] - a.SegmentLengths[0]) > 3 )
			{
				if ( Math.Abs(this.SegmentLengths[0] - a.SegmentLengths.Last()) > 3 ) return false;
				if ( this.StartKind != a.EndKind ) return false;
				this.SegmentLengths.Reverse();
				int sum = this.StartKind + this.EndKind;
				// With StartKind 1 and EndKind 3, sum is 4, so EndKind becomes 1 and then
				// StartKind becomes 4-1=3.
				this.EndKind = sum - this.EndKind;
				this.StartKind = sum - this.EndKind;
			}
			if ( this.StartKind != a.StartKind ) return false;
			if ( this.Vertices.Count != a.Vertices.Count ) return false;
			// Index 0 was already checked above, so the loop starts at 1.
			for ( int i = 1 ; i < this.SegmentLengths.Count ; i++ )
			{
				if ( Math.Abs(this.SegmentLengths[i] - a.SegmentLengths[i]) > 3 ) return false;
			}
			if ( this.Vertices.Count > 3 )
			{
				for ( int j = 1 ; j < this.Vertices.Count - 1 ; j++ )
				{
					Point2d prevPoint = this.Vertices[j - 1];
					Point2d point2d = this.Vertices[j];
					Point2d nextPoint = this.Vertices[j + 1];
					Vector2d prevDir = (prevPoint - point2d).Normal();
					Vector2d vector2d = (nextPoint - point2d).Normal();
					prevPoint = a.Vertices[j - 1];
					point2d = a.Vertices[j];
					nextPoint = a.Vertices[j + 1];
					Vector2d vector2d1 = (prevPoint - point2d).Normal();
					Vector2d vector2d2 = (nextPoint - point2d).Normal();
					// At each interior vertex, the % product of the backward and forward unit
					// directions must be exactly equal in both runs.
					if ( prevDir % vector2d != vector2d1 % vector2d2 ) return false;
				}
			}
			// Only the other run's first remark is taken. If its ID already exists here, its text
			// is appended to that entry with a separator; otherwise it is added as a new entry.
			for ( int k = 0 ; k < this.Remarks.Count ; k++ )
			{
				Tuple<int, string> tuple = this.Remarks[k];
				if ( a.Remarks[0].Item1 == tuple.Item1 )
				{
					this.Remarks[k] = new Tuple<int, string>(tuple.Item1, tuple.Item2 + StringTable.ResourceStrings.phdteOv8Jp(4468) + a.Remarks[0].Item2);
					return true;
				}
			}
			this.Remarks.Add(a.Remarks[0]);
			return true;
		}

		/// <summary>
		/// 作图
		/// </summary>
		internal void DrawSegments(Geometry a)
		{
			for ( int i = 0 ; i < this.Count ; i++ )
			{
				// Each segment gets its own push/pop, so its translations do not carry into the
				// next segment. Within one segment, each offset's translation is applied in turn
				// before a draw.
				a.PushMatrix();
                PointBuffers.PipeSegment segment = this[i];
				foreach ( Point3d point3d in segment.Offsets )
				{
					a.Translated(point3d);
					Geometry.DrawCylinderPolyline(a, segment.Path, 5, 10);
				}
				a.PopMatrix();
			}
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public PipeRun()
		{
			this.Basis = (JB_ZJ_JJ)(StringTable.ResourceStrings.phdteOv8Jp(4474));
			this.StartKind = 0;
			this.EndKind = 0;
			this.SegmentLengths = null;
			// -1 marks a run that has not been computed, which TryMerge checks before comparing.
			this.TotalLength = -1;
			this.Remarks = null;
			this.Vertices = null;
		}
	}
}
