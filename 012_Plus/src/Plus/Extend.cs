/*
 * Converts 2D and 3D points and vectors by dropping Z or setting it to zero, and gives 2D
 * perpendicular and cross products. It also defines an axis-aligned 2D box. The box starts out
 * empty with inverted bounds, so the first Include sets both bounds. Include then grows the box
 * point by point, and the | operator merges two boxes, treating an empty box as no contribution.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

namespace Plus
{
    public static class Extend
    {
        internal static Vector2d ToVector2d(this Vector3d V3)
        {
            return new Vector2d(V3.X, V3.Y);
        }
        internal static Vector3d ToVector3d(this Vector2d V2)
        {
            return new Vector3d(V2.X, V2.Y, .0);
        }

        internal static Point2d ToPoint2d(this Point3d P3)
        {
            return new Point2d(P3.X, P3.Y);
        }
        internal static Point3d ToPoint3d(this Point2d P2)
        {
            return new Point3d(P2.X, P2.Y, .0);
        }

        internal static Vector2d Perpendicular(this Vector2d a)
		{
			// Rotates the vector 90 degrees counterclockwise, so (3, 1) becomes (-1, 3).
			return new Vector2d(- a.Y, a.X);
		}
        internal static double Cross(this Vector2d a, Vector2d b)
        {
            // Returns the Z component of the 3D cross product, which is positive when b lies
            // counterclockwise from a; for example, (1,0) cross (0,1) gives 1.
            return a.X * b.Y - a.Y * b.X;
        }


    }
}

namespace Bounds2
{
	internal struct BoundingBox2d
	{
		internal double MinX;

		internal double MinY;

		internal double MaxX;

		internal double MaxY;

		/// <summary>
		/// The min fields hold double.MaxValue and the max fields hold double.MinValue, so IsEmpty
		/// is true and the first included point replaces both bounds.
		/// </summary>
		internal static BoundingBox2d Empty = new BoundingBox2d
		{
			MinX = 1.7976931348623157E+308,
			MinY = 1.7976931348623157E+308,
			MaxX = double.MinValue,
			MaxY = double.MinValue
		};

		internal BoundingBox2d(Extents2d a)
		{
			MinX = a.MinPoint.X;
			MinY = a.MinPoint.Y;
			MaxX = a.MaxPoint.X;
			MaxY = a.MaxPoint.Y;
		}

		internal BoundingBox2d(Extents3d a)
		{
			MinX = a.MinPoint.X;
			MinY = a.MinPoint.Y;
			MaxX = a.MaxPoint.X;
			MaxY = a.MaxPoint.Y;
		}

		internal BoundingBox2d(Point2d a)
		{
			MaxX = (MinX = a.X);
			MaxY = (MinY = a.Y);
		}

		internal BoundingBox2d(Point2d a, Point2d b)
		{
			MaxX = (MinX = a.X);
			MaxY = (MinY = a.Y);
			Include(b);
		}

		internal BoundingBox2d(Point2d a, Point2d b, Point2d c)
		{
			MaxX = (MinX = a.X);
			MaxY = (MinY = a.Y);
			Include(b);
			Include(c);
		}

		/// <summary>
		/// An empty array throws, because the first point seeds the bounds.
		/// </summary>
		internal BoundingBox2d(Point2d[] points)
		{
			MaxX = (MinX = points[0].X);
			MaxY = (MinY = points[0].Y);
			for (int i = 1; i < points.Length; i++)
			{
				Include(points[i]);
			}
		}

		internal void Include(Point2d point)
		{
			if (MinX > point.X)
			{
				MinX = point.X;
			}
			if (MinY > point.Y)
			{
				MinY = point.Y;
			}
			if (MaxX < point.X)
			{
				MaxX = point.X;
			}
			if (MaxY < point.Y)
			{
				MaxY = point.Y;
			}
		}

		internal double Width
		{
			get
			{
				if (IsEmpty())
				{
					return 0.0;
				}
				return MaxX - MinX;
			}
		}

		internal double Height
		{
			get
			{
				if (IsEmpty())
				{
					return 0.0;
				}
				return MaxY - MinY;
			}
		}

		internal bool IsEmpty()
		{
			return MinX > MaxX || MinY > MaxY;
		}

		internal bool IsFlat()
		{
			// A zero extent on either axis, such as a box built from two points that share an X,
			// counts as flat.
			return IsEmpty() || Width == 0.0 || Height == 0.0;
		}

		internal Point2d Center()
		{
			if (IsEmpty())
			{
				return Point2d.Origin;
			}
			// For example, MinX 2 and MaxX 6 give a center X of 2 + 4 / 2 = 4.
			return new Point2d(MinX + Width / 2.0, MinY + Height / 2.0);
		}

		internal bool Intersects(BoundingBox2d other)
		{
			if (IsEmpty() || other.IsEmpty())
			{
				return true;
			}
			// Tests closed-interval overlap on both axes, so boxes that only touch at an edge
			// count as intersecting.
			if (other.MinX <= MaxX && other.MaxX >= MinX && other.MinY <= MaxY)
			{
				return other.MaxY >= MinY;
			}
			return false;
		}

		internal Point2d GetMinPoint()
		{
			return new Point2d(MinX, MinY);
		}

		internal Point2d GetTopLeft()
		{
			return new Point2d(MinX, MaxY);
		}

		internal Point2d GetBottomRight()
		{
			return new Point2d(MaxX, MinY);
		}

		internal Point2d GetMaxPoint()
		{
			return new Point2d(MaxX, MaxY);
		}

		public static BoundingBox2d operator |(BoundingBox2d a, BoundingBox2d b)
		{
			if (a.IsEmpty() && b.IsEmpty())
			{
				return Empty;
			}
			if (a.IsEmpty())
			{
				return b;
			}
			if (b.IsEmpty())
			{
				return a;
			}
			// Including b's two opposite corners covers all of b, and because a is a struct copy,
			// the caller's left operand is unchanged.
			a.Include(b.GetMinPoint());
			a.Include(b.GetMaxPoint());
			return a;
		}
	}


}
