/*
 * Collects a list of points, dropping any that falls within tolerance 5.0 of a point already held,
 * and draws every held point plus the point passed to WorldDraw as gold filled circles of size 11.
 */
using System.Collections.Generic;
using Forming;
using Grand;
using System.Drawing;
using GalriLio;
using App.Geometry.Extensions;

namespace PointMarkerJigs
{
	class PointCollectJig : DrawJig
	{
		internal List<Pointf> Points;

		public PointCollectJig(Pointf pointf)
		{
			this.Points = new List<Pointf>();
			this.Points.Add(pointf);
		}

		public void AddPointIfFar(Pointf pointf)
		{
			Grand.Point2d point2D = pointf.ToPoint2dExact();
			for (int i = 0; i < this.Points.Count; i++)
			{
				// Compares against every held point, not just the last one, and the first match
				// ends the call without adding.
				if (this.Points[i].ToPoint2dExact().IsNearlyEqual2d(point2D, 5.0))
				{
					return;
				}
			}
			this.Points.Add(pointf);
		}

		public override void WorldDraw(Pointf pointf, Monitor monitor)
		{
			monitor.SetColor(System.Drawing.Color.Gold);
			foreach (Pointf pointf2 in this.Points)
			{
				monitor.FillCircle(pointf2, 11f);
			}
			// The passed point is drawn but never stored.
			monitor.FillCircle(pointf, 11f);
		}
	}
}
