/*
 * Stores a wall as an array of points copied from a list of 2D points, with a height kept as an
 * unsigned 16-bit value.
 */
using System.Collections.Generic;
using Grand;
using Snow;

namespace EvroZo {
	public class BigWall : Entity {
		private struct WallPoint {
			public WallPoint(Point2d a) {
				X = a.X;
				Y = a.Y;
				Elevation = 0f;
				SegmentId = 0;
				Marked = false;
				LinkIndex = (CrossIndex = 0);
			}

			/// <summary>
			/// X
			/// </summary>
			public double X;
			/// <summary>
			/// Y
			/// </summary>
			public double Y;

			public float Elevation;

			public bool Marked;

			public ushort SegmentId;

			public sbyte CrossIndex;

			public sbyte LinkIndex;
		}

		private WallPoint[] points;

		private ushort height;

		public BigWall() { }

		/// <summary>
		/// Fewer than two points, or a null list, leaves points null, and Draw then returns at
		/// once.
		/// </summary>
		public BigWall(IList<Point2d> pts, int height) {
			if (pts != null && pts.Count > 1) {
				points = new WallPoint[pts.Count];
				for (int i = 0; i < pts.Count; ++i) {
					points[i] = new WallPoint(pts[i]);
				}
			}
			// The cast wraps values outside 0 to 65535, so a height of 70000 is stored as 4464.
			this.height = (ushort)height;
		}

		public int Height {
			get { return height; }
			set { height = (ushort)value; }
		}

		public override void Draw(Geometry g) {
			if (points == null) return;
			for (int i = 0; i < points.Length - 1; ++i) {
				WallPoint la = points[i];
				for (int k = i + 1; k < points.Length; ++k) {
					// Scans forward from point i and stops at the first later point whose Marked
					// flag differs.
					if (points[k].Marked != la.Marked) break;
				}
			}
		}
	}
}
