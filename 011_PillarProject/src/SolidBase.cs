/*
 * Base for geometry wrapping a native handle mPtr, with entry points into Arend.dll for building
 * solids from two point arrays, combining them and reading back polylines with their points and
 * normals. Derived classes set mPtr; Dispose hands it to JiChu.SolidKernel.ReleasePlines and
 * zeroes it, so a second call releases nothing. Count defaults to 0 and is overridden by Face and
 * SolidPlines.
 */
using Grand;
using System;

namespace PillarProject
{
	public abstract class SolidBase : IDisposable
	{
		/// <summary>
		/// Zero means no native object; SolidPlines built from one data item leaves it so and keeps
		/// its faces locally.
		/// </summary>
		protected IntPtr mPtr;

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern IntPtr CreateSolidA(Point3d[] ptsT, Point3d[] ptsB, int count);

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern void ReleaseSolid(IntPtr solid);

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern IntPtr BooleanOperation(IntPtr sa, IntPtr sb, int oper);

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern IntPtr GetSolidPlines(IntPtr s);

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern void ReleasePlines(IntPtr pline);

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern int GetPlineCount(IntPtr pline);

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern int GetPlinePointCount(IntPtr pline, int i);

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern int GetPointCount(IntPtr pline);

		/// <summary>
		/// The three ref doubles receive x, y and z of the requested point, and GetPlineNormal
		/// fills a normal the same way.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern void GetPlinesPoint(IntPtr pline, int i, ref double x, ref double y, ref double z);

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern void GetPlineNormal(IntPtr pline, int i, ref double x, ref double y, ref double z);

		[System.Runtime.InteropServices.DllImport("Arend.dll")]
		public static extern int GetPlinePoint(IntPtr pline, int i, int t);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			if (mPtr != IntPtr.Zero)
			{
				JiChu.SolidKernel.ReleasePlines(mPtr);
			}
			mPtr = IntPtr.Zero;
		}

		public virtual int Count
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected SolidBase()
		{
		}
	}
}
