/*
 * Stores one wall segment, straight or circular, with a next reference for chaining edges and an
 * integer mark.
 */
using Grand;
using System.Runtime.CompilerServices;
namespace UtilityBeam
{
	public class WallEdge
	{

		public Point2d StartPoint, EndPoint;
		public bool IsArc = false;
		public Point2d pCenter;
		public double StartAngle = 0; 
		public double EndAngle = 0;
		public double Radius = 0;

		public WallEdge next;
		public int mark = 0;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public WallEdge(Point2d p1, Point2d p2)
		{ 
			StartPoint = p1;
			EndPoint = p2;
		}
		/// <summary>
		/// Only this constructor sets IsArc; the two-point one leaves center, angles and radius at
		/// their defaults.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public WallEdge(Point2d p1, Point2d p2, Point2d pCen, double s, double e, double rad)
		{   
			StartPoint = p1;
			EndPoint = p2;
			pCenter = pCen;
			StartAngle = s;//弧度
			EndAngle = e;
			Radius = rad;
			IsArc=true;
		}

	}
}
