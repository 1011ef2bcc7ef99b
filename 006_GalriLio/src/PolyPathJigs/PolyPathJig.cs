/*
 * Gathers up to four points for a structural member and previews them as segments. AddPoint fills
 * the second, third and fourth slots in that order. Until a second point exists, the first segment
 * stretches from the first point to the point passed to WorldDraw. Once a third exists, a second
 * segment runs from it to the passed point. ToStructModel hands all four points to
 * StructuralMember.TryCreate and wraps the result.
 */
using Forming;
using Grand;
using GalriLio;
using StructuralMembers;
using Settings;

namespace PolyPathJigs
{
	class PolyPathJig : DrawJig
	{
		internal Pointf? FirstPoint;

		internal Pointf? SecondPoint;

		internal Pointf? ThirdPoint;

		internal Pointf? FourthPoint;

		internal Pointf CursorPoint;
		/// <summary>
		/// Needs both FirstPoint and SecondPoint set, since Value on an empty nullable throws.
		/// </summary>
		private VertexF[] GetFirstSegment()
		{
			return new VertexF[]
			{
				new VertexF(this.FirstPoint.Value, 0f),
				new VertexF(this.SecondPoint.Value, 0f)
			};
		}

		public PolyPathJig(Pointf pointf)
		{
			this.FirstPoint = new Pointf?(pointf);
		}

		/// <summary>
		/// Needs all four points set. It returns null when TryCreate gives null; otherwise it sets
		/// the given model as the member's Section before wrapping it.
		/// </summary>
		internal StructuredLineFigure ToStructModel(StructModel model)
		{
			StructuralMember loyline = StructuralMember.TryCreate(this.FirstPoint.Value, this.SecondPoint.Value, this.ThirdPoint.Value, this.FourthPoint.Value, UserSettings.Current.Label);
			StructuredLineFigure result;
			if (loyline == null)
			{
				result = null;
			}
			else
			{
				loyline.Section = model;
				StructuredLineFigure laGouGDI = new StructuredLineFigure(loyline);
				result = laGouGDI;
			}
			return result;
		}

		internal void AddPoint(Pointf pointf)
		{
			if (!this.SecondPoint.HasValue)
			{
				this.SecondPoint = new Pointf?(pointf);
			}
			else if (!this.ThirdPoint.HasValue)
			{
				this.ThirdPoint = new Pointf?(pointf);
			}
			else
			{
				// After the fourth slot is filled, further points are ignored.
				if (!this.FourthPoint.HasValue)
				{
					this.FourthPoint = new Pointf?(pointf);
				}
			}
		}

		public override void WorldDraw(Pointf pointf, Monitor monitor)
		{
			// Stores the latest passed point in CursorPoint on every draw.
			this.CursorPoint = pointf;
			VertexF[] array = null;
			if (!this.SecondPoint.HasValue)
			{
				array = new VertexF[]
				{
					new VertexF(this.FirstPoint.Value, 0f),
					new VertexF(pointf, 0f)
				};
			}
			else
			{
				array = this.GetFirstSegment();
			}
			monitor.SetColor(VerClass.PrimaryRed);
			monitor.Around(array, 3, 3, 5f, 8f);
			// Only the first segment is shown until a third point exists.
			if (!this.ThirdPoint.HasValue)
			{
				return;
			}
			if (!this.FourthPoint.HasValue)
			{
				array = new VertexF[]
				{
					new VertexF(this.ThirdPoint.Value, 0f),
					new VertexF(pointf, 0f)
				};
			}
			monitor.DrawPolyline(array, 5f, false);
		}
	}
}
