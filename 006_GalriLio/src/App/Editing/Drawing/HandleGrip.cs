/*
 * A grip that keeps its starting location in anchor, holds a point array, and draws itself as a
 * filled square.
 */
using Forming;
using Grand;
using System.Runtime.CompilerServices;
using Snowe;
using System.Windows.Forms;
using System.Drawing;
namespace App.Editing.Drawing
{
	internal class HandleGrip : Grip
	{
		internal Pointf anchor;
		
		private Pointf[] points;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HandleGrip(Pointf location, object sender, Pointf[] points) : base(location, sender, false)
		{
			anchor = default(Pointf);
			this.points = null;
			this.points = points;
			anchor = location;
		}

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WorldDraw(Grap grap)
		{
			int size = 5;
			Point[] array = new Point[]
			{
				new Point(-size, -size),
				new Point(size + 1, -size),
				new Point(size + 1, size + 1),
				new Point(-size, size + 1)
			};
			// The square runs from -5 to 6 on both axes, 11 units wide, filled blue and then
			// outlined grey at width 1.
			grap.FillPolygon(Color.FromArgb(0, 127, 255), array);
			grap.DrawPolygon(Color.FromArgb(91, 91, 91), 1, array);
		}
	}
}
