/*
 * Wraps an Arc2d as an Edge whose endpoints come from the arc, and turns it into a Snow.PolyPoint
 * at its start.
 */
using System;
using System.Runtime.CompilerServices;
using Grand;
namespace UtilityBeam
{
	public class ArcEdge : Edge
	{
		public Arc2d Arc;
		public int clock;

		public override Grand.Point2d StartPoint   
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Arc.StartPoint;
			}
		}
		public override Grand.Point2d EndPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Arc.EndPoint;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ArcEdge (Arc2d arc)
		{  
			clock = 0;
			Arc = arc;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Snow.PolyPoint GetPolyPoint()
		{
			// The value is the tangent of a quarter of the arc's total angle, e.g. π/2 gives about
			// 0.414.
			double x = Math.Tan(Arc.TotalAngle / 4);
			// With clock 1, the complement 2π minus the total is used and negated, so π/2 gives
			// about -2.414.
			if (clock == 1)//顺圆弧
				x = -Math.Tan((Math.PI * 2 - Arc.TotalAngle) / 4);
			return new Snow.PolyPoint(StartPoint , x);
		}
	}
}
