/*
 * Each WorldDraw call snaps the cursor, stores it as the end point and draws a preview segment
 * from the fixed start. BuildFigure then makes a LiJinJJFigure from the last stored end, so it
 * needs a prior WorldDraw call.
 */
using System;
using System.Runtime.CompilerServices;

namespace DragJigs
{
	internal class PointDragJig : Forming.DrawJig
	{
		private Grand.Pointf startPoint;

		private Grand.Pointf endPoint;

		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		public PointDragJig(Grand.Pointf start)
		{
			startPoint = start;
		}

		[System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal ZhuangGouJian.LiJinJJFigure BuildFigure()
		{
			return new ZhuangGouJian.LiJinJJFigure(startPoint, endPoint, null);
		}

		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		public override void WorldDraw(Grand.Pointf point, Forming.Monitor monitor)
		{
			// Within 10 units of the start on an axis, the cursor is snapped onto it,
			// straightening near-horizontal or near-vertical drags.
			if (Math.Abs(startPoint.X - point.X) < 10f)
			{
				point.X = startPoint.X;
			}
			if (Math.Abs(startPoint.Y - point.Y) < 10f)
			{
				point.Y = startPoint.Y;
			}
			endPoint = point;
			monitor.SetColor(DrawingDefaults.DrawingSettings.HighlightColor);
			monitor.FillCircle(startPoint, 10f);
			monitor.FillCircle(endPoint, 10f);
			int num = 100;
			if (num > 0)
			{
				monitor.SetColor(DrawingDefaults.DrawingSettings.DarkColor);
				Grand.Pointf pointf = startPoint;
				Grand.Vectorf step = (endPoint - pointf).Normal();
				// This dot product is the segment length. Dots fall every 100 units, so a length
				// of 350 gets dots at 100, 200 and 300, and a length of 100 or less gets none.
				double num2 = step * (endPoint - pointf);
				step *= (float)num;
				while (num2 > num)
				{
					pointf += step;
					monitor.FillCircle(pointf, 5f);
					num2 -= num;
				}
			}
		}
	}
}
