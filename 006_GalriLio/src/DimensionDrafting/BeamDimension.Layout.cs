/*
 * Derives the dimension's drawing geometry from its model and endpoints: tick spacing, label text,
 * and the label and arrow positions. GetDimensionPoints places the label span at the bounds'
 * MPoint plus LabelOffset, and GetArrowPoints builds on that span. A change to the endpoints, the
 * offset or the label text therefore moves both the label and the arrow.
 */
using System.Runtime.CompilerServices;
using GalriLio;
using App.Geometry.Extensions;
namespace DimensionDrafting
{
	partial class BeamDimension
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int GetTickSpacing()
		{
			// A non-positive Rank falls back to a spacing of 100.
			return Model.Rank > 0 ?
				Model.Rank : 100;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string GetLabelText()
		{
			return Model.RepString;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void LoadModel(string repString)
		{
			// Reparses the model from repString and carries over the current model's Note.
			Model = (StructModel)
				StructModel.ParseLine(repString,
					Model.Note, true);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Grand.Bound2d GetBounds()
		{
			return new Grand.Bound2d(StartPoint.ToPoint2dExact(),
				EndPoint.ToPoint2dExact());
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Grand.Point2d[] GetDimensionPoints()
		{
			Grand.Point2d c0 = GetBounds().MPoint + LabelOffset;
			// Label width is its character count times DefaultTextSize, so a 3-character label
			// spans 3 × DefaultTextSize along X from c0.
			Grand.Point2d c1 = c0 + Grand.Vector2d.XAxis *
				GetLabelText().Length * VerClass.DefaultTextSize;
			return new Grand.Point2d[] {c0, c1};
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Grand.Point2d[] GetArrowPoints()
		{
			Grand.Point2d[] p = GetDimensionPoints();
			Grand.Vector2d vec = IsReversed ?
				Grand.Vector2d.XAxis : -Grand.Vector2d.XAxis;
            Grand.Point2d pc = p[IsReversed ? 0 : 1];
			// The arrow extends 40 units per label character away from the chosen label end, so 3
			// characters give 120. In both branches the returned pair has the smaller X first, and
			// an empty label gives two equal points.
			double d = 40 * GetLabelText().Length;
			Grand.Point2d op = pc + vec * d;
			return IsReversed ? new Grand.Point2d[] { pc, op } :
				new Grand.Point2d[] { op, pc };
		}
	}
}
