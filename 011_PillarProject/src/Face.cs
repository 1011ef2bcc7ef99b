/*
 * Groups loops that lie in one plane into a face and tests whether two faces share a plane. A face
 * keeps its loops, a normal N, an offset D computed from N and its first loop's first point, and a
 * box that grows to enclose every added loop's box. AddLoop decides membership, and FaceCoincide
 * compares finished faces through the tolerant box tests.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PillarProject
{
	public class Face : SolidBase
	{
		public int mType;

		public Vector3d N;

		public Point3d mBasePoint;

		public Bound3d Bound;

		private List<Loop> mLoops;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Face(IList<Loop> loops)
		{
			this.mLoops = new List<Loop>();
			this.mBasePoint = loops[0].mPoints[0];
			this.mLoops = loops.ToList<Loop>();
			// Needs at least one loop with a point; the first loop's box and normal seed the face,
			// and each later box widens Bound.
			int num = -1;
			this.Bound = Bound3d.Infinity;
			for (int i = 0; i < loops.Count; i++)
			{
				if (num == -1)
				{
					num = i;
					this.Bound = loops[i].Bound;
				}
				else
				{
					this.Bound.X1 = Math.Min(loops[i].Bound.X1, this.Bound.X1);
					this.Bound.Y1 = Math.Min(loops[i].Bound.Y1, this.Bound.Y1);
					this.Bound.Z1 = Math.Min(loops[i].Bound.Z1, this.Bound.Z1);
					this.Bound.X2 = Math.Max(loops[i].Bound.X2, this.Bound.X2);
					this.Bound.Y2 = Math.Max(loops[i].Bound.Y2, this.Bound.Y2);
					this.Bound.Z2 = Math.Max(loops[i].Bound.Z2, this.Bound.Z2);
				}
			}
			this.N = loops[num].N;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool BoundContain(Bound3d b1, Bound3d b2)
		{
			return b1.X1 < b2.X1 && b1.Y1 < b2.Y1 && b1.Z1 < b2.Z1 && b1.X2 > b2.X2 && b1.Y2 > b2.Y2 && b1.Z2 > b2.Z2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool InterOrContain(Bound3d b1, Bound3d b2)
		{
			// InterSect only checks whether b1's ends fall inside b2 widened by 1, so containment
			// in b1 widened by 2 is also tried: X ranges 0..10 and 3..5 fail InterSect but pass
			// here.
			bool flag = this.InterSect(b1, b2);
			bool flag2 = b1.X1 - 2.0 <= b2.X1 && b1.X2 + 2.0 >= b2.X2 && b1.Y1 - 2.0 <= b2.Y1 && b1.Y2 + 2.0 >= b2.Y2 && b1.Z1 - 2.0 <= b2.Z1 && b1.Z2 + 2.0 >= b2.Z2;
			return flag || flag2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool InterSect(Bound3d b1, Bound3d b2)
		{
			bool flag = (b1.X1 >= b2.X1 - 1.0 && b1.X1 <= b2.X2 + 1.0) || (b1.X2 >= b2.X1 - 1.0 && b1.X2 <= b2.X2 + 1.0);
			bool flag2 = (b1.Y1 >= b2.Y1 - 1.0 && b1.Y1 <= b2.Y2 + 1.0) || (b1.Y2 >= b2.Y1 - 1.0 && b1.Y2 <= b2.Y2 + 1.0);
			bool flag3 = (b1.Z1 >= b2.Z1 - 1.0 && b1.Z1 <= b2.Z2 + 1.0) || (b1.Z2 >= b2.Z1 - 1.0 && b1.Z2 <= b2.Z2 + 1.0);
			return flag && flag2 && flag3;
		}

		/// <summary>
		/// Opposite normals fail, since the dot product must be at least 0.999, and the offsets may
		/// differ by at most 1.0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool FaceCoincide(Face face)
		{
			return this.N * face.N >= 0.999 && Math.Abs(this.D - face.D) <= 1.0 && this.InterOrContain(this.Bound, face.Bound);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AddLoop(Loop loop)
		{
			if (this.mLoops.Count == 0)
			{
				this.mLoops.Add(loop);
				return true;
			}
			if (Math.Abs(this.N * loop.N) < 0.99)
			{
				return false;
			}
			// An opposite normal negates the loop's D before comparing: face N (0,0,1) with D -5
			// against loop N (0,0,-1) with D 5 gives -1 * 5 = -5, a match.
			if (Math.Abs(this.D - Math.Sign(this.N * loop.N) * loop.D) > 0.1)
			{
				return false;
			}
			this.mLoops.Add(loop);
			// Checked against the box before the union below; a strictly enclosing loop sets N,
			// which also changes D.
			if (this.BoundContain(loop.Bound, this.Bound))
			{
				this.N = loop.N;
			}
			this.Bound.X1 = Math.Min(loop.Bound.X1, this.Bound.X1);
			this.Bound.Y1 = Math.Min(loop.Bound.Y1, this.Bound.Y1);
			this.Bound.Z1 = Math.Min(loop.Bound.Z1, this.Bound.Z1);
			this.Bound.X2 = Math.Max(loop.Bound.X2, this.Bound.X2);
			this.Bound.Y2 = Math.Max(loop.Bound.Y2, this.Bound.Y2);
			this.Bound.Z2 = Math.Max(loop.Bound.Z2, this.Bound.Z2);
			return true;
		}

		public double D
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (this.mLoops.Count == 0)
				{
					return 0.0;
				}
				// Negated dot of N with the first point, so N·p + D = 0 on the plane: N (0,0,1)
				// and z 5 give D -5.
				return -(this.N.X * this[0].mPoints[0].X + this.N.Y * this[0].mPoints[0].Y + this.N.Z * this[0].mPoints[0].Z);
			}
		}

		public override int Count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mLoops.Count;
			}
		}

		public Loop this[int index]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mLoops[index];
			}
		}

		/// <summary>
		/// Null when line and segment are near parallel, when either end lies more than 5 off the
		/// line along their cross product (not unit length), or when the hit is more than 1 outside
		/// the segment.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Point3d? GetInter3d(Line3d line, Point3d pt1, Point3d pt2)
		{
			Vector3d left = (pt2 - pt1).Normal();
			Vector3d right = line.Vector % left;
			if (right.LengthSqrd() < 1E-05)
			{
				return null;
			}
			double num0 = (pt1 - line.Point) * right;
			double num = (pt2 - line.Point) * right;
			if (Math.Abs(num0) > 5.0 || Math.Abs(num) > 5.0)
			{
				return null;
			}
			Point3d point3d = line.Intersection(new Line3d(left, pt1));
			double num2 = (point3d - pt1) * left;
			double num3 = (pt2 - pt1) * left;
			if (num2 < -1.0 || num2 > num3 + 1.0)
			{
				return null;
			}
			return new Point3d?(point3d);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool PointEqual(Point3d pt1, Point3d pt2)
		{
			return Math.Abs(pt1.X - pt2.X) < 1.0 && Math.Abs(pt1.Y - pt2.Y) < 1.0 && Math.Abs(pt1.Z - pt2.Z) < 1.0;
		}
	}
}
