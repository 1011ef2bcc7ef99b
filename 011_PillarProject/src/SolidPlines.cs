/*
 * Produces a solid's outline loops from a list of SolidData. With one item it builds a prism
 * locally: one quad per side edge plus the top and the reversed bottom, each given a normal by
 * GetFaceNormal. With several, it makes a native solid per item, folds them left to right with
 * Boolean operations chosen by Opr and keeps the result handle in mPtr. Count and the indexer
 * branch on dataCount, and mFaces groups the loops into Face objects.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PillarProject
{
	public class SolidPlines : SolidBase
	{
		public int dataCount;

		private List<Point3d[]> faces;

		/// <summary>
		/// The first face whose AddLoop accepts the loop keeps it, so the grouping depends on loop
		/// order; a loop that no face accepts starts a new face.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetFaceList(Loop loop, List<Face> faces)
		{
			bool flag = false;
			for (int i = 0; i < faces.Count; i++)
			{
				flag = faces[i].AddLoop(loop);
				if (flag)
				{
					break;
				}
			}
			if (!flag)
			{
				faces.Add(new Face(new Loop[]
				{
					loop
				}));
			}
		}

		public List<Face> mFaces
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				List<Face> list = new List<Face>();
				for (int i = 0; i < this.Count; i++)
				{
					this.GetFaceList(this[i], list);
				}
				return list;
			}
		}

		/// <summary>
		/// dataCount stays 0, so Count and the indexer read loops from this handle, and Dispose
		/// releases it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SolidPlines(IntPtr pl)
		{
			this.faces = new List<Point3d[]>();
			this.mPtr = pl;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SolidPlines(List<SolidData> datas)
		{
			this.faces = new List<Point3d[]>();
			this.dataCount = datas.Count;
			if (datas.Count == 1)
			{
				Point3d[] tops = datas[0].GetTops();
				Point3d[] bots = datas[0].GetBots();
				for (int i = 0; i < tops.Length; i++)
				{
					Point3d[] array = new Point3d[4];
					// Wraps to 0 on the last edge: with four tops the side quads are 0-1, 1-2, 2-3
					// and 3-0, giving six faces with the top and bottom.
					int num = (i == tops.Length - 1) ? 0 : (i + 1);
					array[0] = bots[i];
					array[1] = bots[num];
					array[2] = tops[num];
					array[3] = tops[i];
					this.faces.Add(array);
				}
				this.faces.Add(tops);
				// Reversed in place, which flips the winding and so the normal GetFaceNormal
				// derives for the bottom.
				Array.Reverse(bots);
				this.faces.Add(bots);
				return;
			}
			Point3d[] array2 = datas[0].GetTops();
			Point3d[] array3 = datas[0].GetBots();
			IntPtr intPtr = JiChu.SolidKernel.CreateSolid(array2, array3, array2.Length);
			IntPtr intPtr2 = intPtr;
			for (int j = 1; j < datas.Count; j++)
			{
				IntPtr solid = IntPtr.Zero;
				Point3d[] tops2 = datas[j].GetTops();
				Point3d[] bots2 = datas[j].GetBots();
				IntPtr s = JiChu.SolidKernel.CreateSolid(tops2, bots2, tops2.Length);
				if (datas[j].Opr == 1)
				{
					solid = JiChu.SolidKernel.BooleanOp(intPtr2, s, 0);
				}
				else if (datas[j].Opr == 2)
				{
					solid = JiChu.SolidKernel.BooleanOp(intPtr2, s, 1);
				}
				// Releases the intermediate made by CreateFromResult on the previous pass; the
				// first solid is released only at the end.
				if (intPtr2 != intPtr)
				{
					JiChu.SolidKernel.ReleaseSolid(intPtr2);
				}
				// On the last item the result handle becomes mPtr and the first created solid and
				// the last item's solid are released.
				if (j == datas.Count - 1)
				{
					JiChu.SolidKernel.ReleaseSolid(intPtr);
					JiChu.SolidKernel.ReleaseSolid(s);
					this.mPtr = solid;
					return;
				}
				// Converted to a solid for the next pass: with three items, pass 1's result
				// becomes the solid used by pass 2, whose result becomes mPtr.
				intPtr2 = JiChu.SolidKernel.CreateFromResult(solid);
				JiChu.SolidKernel.ReleaseSolid(s);
				JiChu.SolidKernel.ReleasePlines(solid);
			}
		}

		public override int Count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (this.dataCount == 1)
				{
					return this.faces.Count;
				}
				if (this.mPtr == IntPtr.Zero)
				{
					return 0;
				}
				return JiChu.SolidKernel.GetPlineCount(this.mPtr);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Vector3d GetFaceNormal(Point3d[] pts)
		{
			// Cross product of the two edges at the vertex with the smallest X, which lies on the
			// outline's convex hull, so it follows the winding even for a concave outline; this
			// needs at least three points, with non-collinear neighbours there.
			int k = 0;
			for (int i = 1; i < pts.Length; i++)
			{
				if (pts[i].X < pts[k].X)
				{
					k = i;
				}
			}
			Vector3d left = pts[k] - pts[(k == 0) ? (pts.Length - 1) : (k - 1)];
			Vector3d right = pts[(k == pts.Length - 1) ? 0 : (k + 1)] - pts[k];
			return (left % right).Normal();
		}

		public Loop this[int index]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (this.dataCount == 1)
				{
					return new Loop(this.faces[index], GetFaceNormal(this.faces[index]));
				}
				// Each point number comes from GetPlinePoint and its coordinates from
				// GetPlinesPoint; the normal is read from the kernel instead of being computed.
				int plinePointCount = JiChu.SolidKernel.GetPlinePointCount(this.mPtr, index);
				Point3d[] array = new Point3d[plinePointCount];
				for (int i = 0; i < plinePointCount; i++)
				{
					int plinePoint = JiChu.SolidKernel.GetPlinePoint(this.mPtr, index, i);
					JiChu.SolidKernel.GetPlinesPoint(this.mPtr, plinePoint, ref array[i].X, ref array[i].Y, ref array[i].Z);
				}
				Vector3d normal = default(Vector3d);
				JiChu.SolidKernel.GetPlineNormal(this.mPtr, index, ref normal.X, ref normal.Y, ref normal.Z);
				return new Loop(array, normal);
			}
		}
	}
}
