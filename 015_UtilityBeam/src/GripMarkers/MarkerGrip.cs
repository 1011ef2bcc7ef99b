/*
 * Places a marker grip that hides its entity and draws a dark red 12 by 12 square centred on the
 * grip point, scaled by the view scale.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

namespace GripMarkers
{
	class MarkerGrip : Snow.Grip
	{
		[MethodImpl(MethodImplOptions.NoInlining)] 
		public MarkerGrip(Grand.Point3d position, object slot) : base(position, slot)
		{
			slotIndex = 1;
			// `slot` must hold an int.
			slotIndex = (int)slot;
			HideEntity = true;
		}

		internal int slotIndex;

		[MethodImpl(MethodImplOptions.NoInlining)] 
		public override void Draw(Snow.Geometry geometry, double scale)
		{
			DrawMarker(geometry, scale, Color.DarkRed, Point);
		}

		[MethodImpl(MethodImplOptions.NoInlining)] 
		void DrawMarker(Snow.Geometry geometry, double scale, Color color, Grand.Point3d position)
		{
			geometry.PushMatrix();
			geometry.SetColor(color);
			geometry.Translated(position);
			// x and y are scaled while z is left at 1, so the square's size follows the scale.
			geometry.Scaled(scale, scale, 1);
			geometry.FillRectangle(new Grand.Point2d(-6, -6), 12, 12);
			geometry.PopMatrix();
		}
	}

}
