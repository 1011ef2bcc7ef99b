/*
 * Previews a spacing run from a fixed start to the passed point and keeps that snapped end for
 * Result. Result builds a GangJinJJGDI from the start, the end and the model.
 */
using System;
using Forming;
using Grand;
using GalriLio;

namespace SpacingJigs
{
	class SpacingJig : DrawJig
	{
		private Pointf startPoint;

		private Pointf endPoint;

		private StructModel model;

		public SpacingJig(Pointf pointf, StructModel model)
		{
			this.startPoint = pointf;
			this.model = model;
		}

		/// <summary>
		/// endPoint is set only in WorldDraw, so calling this before any draw uses a default
		/// Pointf.
		/// </summary>
		internal GangJinJJGDI Result()
		{
			return new GangJinJJGDI(this.startPoint, this.endPoint, this.model);
		}

		public override void WorldDraw(Pointf pointf, Monitor monitor)
		{
			// Snaps the end onto the start's X or Y when it is within 10 units, so short offsets
			// give straight runs.
			if (Math.Abs(this.startPoint.X - pointf.X) < 10f)
			{
				pointf.X = this.startPoint.X;
			}
			if (Math.Abs(this.startPoint.Y - pointf.Y) < 10f)
			{
				pointf.Y = this.startPoint.Y;
			}
			this.endPoint = pointf;
			monitor.SetColor(VerClass.MagentaHighlight);
			monitor.FillCircle(this.startPoint, 10f);
			monitor.FillCircle(this.endPoint, 10f);
			int num = 100;
			if (num > 0)
			{
				monitor.SetColor(VerClass.MagentaHighlight);
				Pointf pointf2 = this.startPoint;
				Vectorf vectorf = (this.endPoint - pointf2).Normal();
				double num2 = vectorf * (this.endPoint - pointf2);
				vectorf *= (float)num;
				// Places a dot every 100 units along the direction while more than 100 remains.
				// For example, a projected length of 350 gives dots at 100, 200 and 300.
				while (num2 > (double)num)
				{
					pointf2 += vectorf;
					monitor.FillCircle(pointf2, 5f);
					num2 -= (double)num;
				}
			}
		}
	}
}
