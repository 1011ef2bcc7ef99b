/*
 * Describes one solid for SolidPlines, which reads GetTops, GetBots and Opr from each item. The
 * base members return empty defaults and the two point getters throw, so a subclass must override
 * them.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PillarProject
{
	public class SolidData
	{
		/// <summary>
		/// Ignored on the first item; SolidPlines maps 1 to Boolean code 0 and 2 to code 1.
		/// </summary>
		public byte Opr;

		public Point2d mPointRotate;

		public double mAngRotate;

		public Point2d mPointRo;

		public double mAngRo;

		public virtual Bound2d mBound
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(Bound2d);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SolidData()
		{
		}

		public virtual List<Face> mFaces
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return new List<Face>();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Point3d[] GetTops()
		{
			throw new Exception();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Point3d[] GetBots()
		{
			throw new Exception();
		}
	}
}
