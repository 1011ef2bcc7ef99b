/*
 * Previews a shape as the cursor moves: WorldDraw builds a four-point outline on the base pt1–pt2
 * with depth L2 taken from the cursor along Vy, then draws it with two copies from GetPoints
 * stretched along the base by mOff and by mOff + mAngOff.
 */
using System;
using Snow;
using Grand;
using System.Runtime.CompilerServices;

namespace PillarProject
{
	internal class FruJig : DrawJig
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal FruJig(Point2d p1, Point2d p2, int off, int height, int ang)
		{
			pt1 = p1;
			pt2 = p2;
			mOff = off;
			mHeight = height;
			// For ang up to 91, mAngOff is height over the tangent of ang in degrees, e.g. height
			// 100 and ang 45 give 100; larger ang is stored as the offset itself.
			if (ang <= 91) {
				mAngOff = (int)(height/Math.Tan(0.0174532925199*ang));
				return;
			}
			mAngOff = ang;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WorldDraw(Point3d pt, Geometry g)
		{
			Vector2d vector = this.pt2 - this.pt1;
			this.Vx = vector.Normal();
			Vector2d vector2 = pt.To2d() - this.pt1;
			this.Vy = this.Vx.Rotate90();
			// The sign of Vx % vector2 decides which side of the base Vy, and so the outline,
			// points to.
			if (this.Vx % vector2 < 0.0)
			{
				this.Vy = -this.Vy;
			}
			this.L1 = this.Vx * (this.pt2 - this.pt1);
			this.L2 = this.Vy * vector2;
			Vector2d vector3 = this.Vx;
			bool gh = true;
			Point2d[] array = new Point2d[]
			{
				this.pt1,
				this.pt1 + this.Vy * this.L2,
				this.pt2 + this.Vy * this.L2,
				this.pt2
			};
			Point2d[] points = this.GetPoints(array, this.mOff, vector3, gh);
			Point2d[] points2 = this.GetPoints(array, this.mOff + this.mAngOff, vector3, gh);
			g.DrawPolyline(array, true);
			g.DrawPolyline(points, true);
			g.DrawPolyline(points2, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Point2d[] GetPoints(Point2d[] pts, int off, Vector2d vy, bool f)
		{
			// With f set, the first two points move back along vy and the last two forward, so the
			// outline grows by off at each end.
			Point2d[] pt = new Point2d[4];
			if (f) {
				pt[0] = pts[0] -  vy * (double)off;
				pt[1] = pts[1] - vy * (double)off;;
				pt[2] = pts[2] + vy * (double)off;;
				pt[3] = pts[3] + vy * (double)off;;
			}		
			else {
				pt[0] = pts[0] -  vy * (double)off;;
				pt[1] = pts[1] + vy * (double)off;;
				pt[2] = pts[2] + vy * (double)off;;
				pt[3] = pts[3] - vy * (double)off;;
			}
			return pt;		
		}

		private Point2d pt1;

		private Point2d pt2;

		private int mOff;

		private int mHeight;

		private int mAngOff;

		internal double L1;

		internal double L2;

		internal Vector2d Vx;

		internal Vector2d Vy;
	}
}
