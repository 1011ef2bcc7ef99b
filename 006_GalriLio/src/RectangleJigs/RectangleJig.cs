/*
 * Builds an axis-aligned rectangle between a stored start point and a given corner, then draws its
 * four corners as a closed red polyline of width 5.
 */
using System.Linq;
using Forming;
using Grand;
using GalriLio;
using App.Geometry.Extensions;
using System.Linq.Expressions;

namespace RectangleJigs
{
	class RectangleJig : DrawJig
	{
		Pointf startPoint;

		public RectangleJig(Pointf point)
		{
			startPoint = new Pointf();
			startPoint = point;
		}

		internal Pointf[] GetCorners(Pointf corner)
		{
			Pointf pointf = new Pointf(this.startPoint.X, this.startPoint.Y);
			Pointf pointf2 = new Pointf(corner.X, corner.Y);
			// For example, start (10,20) and corner (0,5) give the corners (0,20), (0,5), (10,5)
			// and (10,20): minimum X with maximum Y first, then around the rectangle.
			if (pointf.X > corner.X)
			{
				pointf2.X = pointf.X;
				pointf.X = corner.X;
			}
			if (pointf.Y > pointf2.Y)
			{
				pointf2.Y = pointf.Y;
				pointf.Y = corner.Y;
			}
			return new Pointf[]
			{
				new Pointf(pointf.X, pointf2.Y),
				new Pointf(pointf.X, pointf.Y),
				new Pointf(pointf2.X, pointf.Y),
				new Pointf(pointf2.X, pointf2.Y)
			};
		}

		public override void WorldDraw(Pointf pointf, Monitor monitor)
		{
			monitor.SetColor(VerClass.PrimaryRed);
			monitor.DrawPolyline((from F in this.GetCorners(pointf)
			select F.ToVertexF()).ToList(), 5f, true);
		}
	}
}
