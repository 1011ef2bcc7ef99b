/*
 * Builds a simple dimension record, either from explicit values or from a CAD entity: layer, text
 * height, rounded measured length, an optional numeric text override and three defining points.
 * When isR is set, the direction N comes from a rotation angle and PT2 is moved onto that
 * direction. Otherwise N is the unit vector from PT1 to PT2. A null point array sets LEN to zero
 * and leaves N unset.
 */
using System;
using Grand;

namespace PillarOper.Dist
{
	public class ZDimension : ZOriginal
	{
		public Grand.Vector2d N;
		public double Zoom;
		public Grand.Point2d PT1;
		public Grand.Point2d PT2;
		public Grand.Point2d PT3;
		public double TH;
		public double LEN;
		public double LEN2;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ZDimension(string layer, int color, bool isR, double zoom, double textHeight, double lenght, string textOverride, Grand.Point2d[] dimPoint, double angle) : base()
		{
			Layer = layer;
			Zoom = zoom;
			TH = textHeight;
			LEN = System.Math.Round(lenght);
			string to_Val2 = textOverride;
			if (to_Val2 != "")
			{
				LEN2 = Grand.Text.Val(to_Val2);
			}
			// A nonzero override replaces Zoom with override over measured length, rounded to
			// three places; for example, 1500 over 1000 gives 1.5.
			if (LEN2 != 0)
			{
				Zoom = (System.Math.Round((LEN2 / LEN), 3));
			}
			
			Grand.Point2d[] array2 = dimPoint;
			if (array2 != null)
			{
				PT1 = array2[0];
				PT2 = array2[1];
				PT3 = array2[2];
				
			}
			else
			{
				// A LEN of zero marks a dimension with no points.
				LEN = 0;
				return;
			}
			if (isR)
			{
			    this.New_1(angle);
			}
			else
			{
			    this.New_2(angle);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ZDimension(Grand.CAD.AcadEntity e, bool isR) : base()
		{
			Layer = e.Layer;
			// Zoom here comes from the entity's scale factor, and the override does not change it.
			Zoom = e.LinearScaleFactor;
			// The stored height is the entity's text height multiplied by its overall scale
			// factor.
			TH = (e.TextHeight * e.ScaleFactor);
			LEN = System.Math.Round(e.Measurement);
			string to_Val2 = e.TextOverride;
			if (to_Val2 != "")
			{
				LEN2 = Grand.Text.Val(to_Val2);
			}
			Grand.Point2d[] array2 = e.DimPoint();
			if (array2 != null)
			{
				PT1 = array2[0];
				PT2 = array2[1];
				PT3 = array2[2];
				
			}
			else
			{
				LEN = 0;
				return;
			}
			if (isR)
			{
			    this.New_1(e);
			}
			else
			{
			    this.New_2(e);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void New_1(Grand.CAD.AcadEntity e)
		{
			double angle = e.DimRotation();
			N = new Grand.Vector2d(System.Math.Cos(angle), System.Math.Sin(angle));
			// Components below Util.E13 are set to zero so that axis-aligned angles give exact
			// axis directions.
			if ((System.Math.Abs(N.X) < Util.E13))
			{
				N.X = 0;
			}
			if ((System.Math.Abs(N.Y) < Util.E13))
			{
				N.Y = 0;
			}
			// Moves PT2 to its projection on the line through PT1 along N, so the span from PT1 to
			// PT2 lies only along the rotation direction.
			PT2 = (PT1 + (N * (N * (PT2 - PT1))));
			
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void New_1(double angle)
		{
			N = new Grand.Vector2d(System.Math.Cos(angle), System.Math.Sin(angle));
			if ((System.Math.Abs(N.X) < Util.E13))
			{
				N.X = 0;
			}
			if ((System.Math.Abs(N.Y) < Util.E13))
			{
				N.Y = 0;
			}
			PT2 = (PT1 + (N * (N * (PT2 - PT1))));
			
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void New_2(Grand.CAD.AcadEntity e)
		{
			// The direction follows the two measured points, and the angle is not used.
			N = PT2 - PT1;
			N.Normal();

		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void New_2(double angle)
		{
			N = PT2 - PT1;
			N.Normal();
		
		}
	}
}
