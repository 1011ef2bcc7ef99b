/*
 * A Grip that draws itself as a green plus sign, with one horizontal and one vertical line
 * crossing at (0, 0).
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using Forming;
using Grand;

namespace CrosshairOverlays
{
	internal class CrosshairOverlay : Grip
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CrosshairOverlay(Pointf a, object b) : base(a, b, false)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WorldDraw(Grap a)
		{
			// Coordinates run from -5 to 6 on each axis.
			a.DrawLine(Color.Green, 3f, new Point(-5, 0), new Point(6, 0));
			a.DrawLine(Color.Green, 3f, new Point(0, -5), new Point(0, 6));
		}
	}
}
