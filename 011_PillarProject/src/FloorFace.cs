/*
 * Draws a floor's rectangular footprint at the floor's level, offset by a stored point, as a white
 * outline with a blended fill. When the floor has an upper floor, the same rectangle is drawn
 * again, raised by the floor's height.
 */
using Grand;
using Snow;
using System.Drawing;
using System.Linq;

namespace PillarProject
{
	internal class FloorFace : Entity
	{
		internal FloorFace(Bound2d b, PillarFloor floor, Point3d pt)
		{
			mBound = b;
			mFloor = floor;
			mMovePt = pt;
		}

		public override void Draw(Geometry g)
		{
			// The pushed translation applies only to this face and is undone by PopMatrix at the
			// end.
			g.PushMatrix();
			g.Translated(mMovePt);
			int level = mFloor.Level;
			g.SetColor(Color.White);
			Point3d[] array = new Point3d[]
			{
				new Point3d(mBound.X1, mBound.Y1, (double)level),
				new Point3d(mBound.X2, mBound.Y1, (double)level),
				new Point3d(mBound.X2, mBound.Y2, (double)level),
				new Point3d(mBound.X1, mBound.Y2, (double)level)
			};
			g.DrawPolyline(array, true);
			g.SetMode(GMode.Face);
			g.SetColor(0, 100, 100, 100);
			g.EnableBlend();
			g.FillPolyline(array);
			g.SetMode(GMode.PolygonLine);
			g.DisableBlend();
			if (mFloor.UpFloor != null)
			{
				g.SetColor(Color.White);
				// Lifts each corner by the floor height; for example, level 3 with height 2 gives
				// Z = 5.
				Point3d[] array2 = array.Select((Point3d p) => new Point3d(p.X, p.Y, p.Z + mFloor.Height)).ToArray<Point3d>();
				g.DrawPolyline(array2, true);
				g.EnableBlend();
				g.SetColor(0, 100, 100, 100);
				g.SetMode(GMode.Face);
				g.FillPolyline(array2);
				g.DisableBlend();
				g.SetMode(GMode.PolygonLine);
			}
			// Both paths leave the geometry in face mode.
			g.SetMode(GMode.Face);
			g.PopMatrix();
		}

		private Bound2d mBound;

		private PillarFloor mFloor;

		private Point3d mMovePt;
	}
}
