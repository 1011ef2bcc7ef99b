/*
 * Previews a white axis-aligned rectangle from the fixed corner mPt to the cursor on each
 * WorldDraw call.
 */
using Grand;
using Snow;
using System.Runtime.CompilerServices;

namespace PillarProject
{
	internal class LineJig : DrawJig
	{
		/// <summary>The rectangle's fixed corner.</summary>
		internal LineJig(Point2d pt)
		{
			mPt = pt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WorldDraw(Point3d pt, Geometry g)
		{
			g.SetColor(System.Drawing.Color.White);
			// The four corners are taken from the box's X1/X2 and Y1/Y2 in order round the edge.
			var bound = new Bound2d(this.mPt, pt.To2d());
			Point2d[] pts = new Point2d[]
			{
				new Point2d(bound.X1, bound.Y1),
				new Point2d(bound.X2, bound.Y1),
				new Point2d(bound.X2, bound.Y2),
				new Point2d(bound.X1, bound.Y2)
			};
			g.DrawPolyline(pts, true);
		}

		private Point2d mPt;
	}
}
