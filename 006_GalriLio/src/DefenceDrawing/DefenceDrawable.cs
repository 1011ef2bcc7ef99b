/*
 * Draws a defence entity at a stored placement: Placement's X and Y move the origin, its Z gives
 * the turn about the Z axis, and only the sides flagged in the visibility array are drawn.
 */
using System.Windows;
using System.Windows.Forms;

using Grand;
using WallSegments;

namespace DefenceDrawing
{
	internal class DefenceDrawable : global::Snow.Entity
	{
		private GalriLio.DefenceEntity entity;

		internal Grand.Point3d Placement;

		private bool[] visibleParts;

		public DefenceDrawable()
		{
			this.entity = null;
			this.Placement = default(Grand.Point3d);
			this.visibleParts = null;
		}

		public DefenceDrawable(GalriLio.DefenceEntity a, bool[] b)
		{
			this.entity = null;
			this.Placement = default(Grand.Point3d);
			this.visibleParts = null;
			this.entity = a;
			this.visibleParts = b;
		}

		public override void Draw(global::Snow.Geometry a)
		{
			a.PushMatrix();
			// Z is left out of the translation because Placement.Z holds the rotation angle passed
			// to Rotated below.
			a.Translated(new Grand.Point3d(this.Placement.X, this.Placement.Y, 0.0));
			a.Rotated(Grand.Vector3d.ZAxis, this.Placement.Z);
			this.entity.DrawSides(a, this.visibleParts);
			a.PopMatrix();
		}
	}
}
