/*
 * Holds a planar point on an integer grid. Double inputs pass through GeometryHelpers.RoundToTenth
 * before storage, while the int constructor stores values as given. Points convert to Point2d or
 * Point3d for geometry work and compare with a tolerance check. They serialize as two Int32
 * values, and WriteArray and ReadArray add a count prefix for lists.
 */
using System;
using System.Collections.Generic;
using Grand;
using Snow;
using BeamSettings;

namespace UtilityBeam
{
    public struct GangJinPoint2D
    {
        public int X;

        public int Y;

        /// <summary>
        /// X and Y are ints, so any difference between them is a whole number and this tolerance
        /// makes == an exact match; the field is static and shared by every point.
        /// </summary>
        public static double Tolerance = 1e-10;

        public GangJinPoint2D(Point2d pt)
        {
            X = GeometryHelpers.RoundToTenth(pt.X);
            Y = GeometryHelpers.RoundToTenth(pt.Y);
        }
        public GangJinPoint2D(int x, int y)
        {
            X = x; Y = y;
        }

        public GangJinPoint2D(double x, double y)
        {
            X = GeometryHelpers.RoundToTenth(x);
            Y = GeometryHelpers.RoundToTenth(y);
        }

        /// <summary>
        /// Subtracting the two points gives a Vector2d whose length is rounded to an int; for
        /// example, (0,0) to (3,4) gives length 5 before rounding.
        /// </summary>
        public int Distance(GangJinPoint2D pt)
        {
            return GeometryHelpers.RoundToTenth((pt - this).Length());
        }
        public GangJinPoint Transform(Matrax3d m)
        {
            Point2d p = To2d();
            // The matrix works on the double Point2d form, and the result is built as a
            // GangJinPoint, not a GangJinPoint2D.
            p = m * p;
            return new GangJinPoint(p);
        }

        /// <summary> 将二维点写到文件 </summary>
        public void WriteFile(SnowFile f)
        {
            f.WriteInt32(X);
            f.WriteInt32(Y);
        }

        /// <summary> 从文件读返回点 </summary>
        public static GangJinPoint2D ReadFile(SnowFile f)
        {
            GangJinPoint2D pt = new GangJinPoint2D();
            // Fields are read in the same X-then-Y order that WriteFile uses.
            pt.X = f.ReadInt32();
            pt.Y = f.ReadInt32();

            return pt;
        }

        public static void WriteArray(SnowFile f, IList<GangJinPoint2D> List)
        {
            // A null list is written as count 0, so ReadArray later returns an empty list rather
            // than null.
            int Count = List == null ? 0 : List.Count;
            f.WriteInt32(Count);
            for (int i = 0; i < Count; i++)
                List[i].WriteFile(f);
        }
        public static IList<GangJinPoint2D> ReadArray(SnowFile f)
        {
            List<GangJinPoint2D> List = new List<GangJinPoint2D>();
            int Count = f.ReadInt32();
            // A zero or negative count yields an empty list without reading further.
            while (Count > 0)
            {
                List.Add(ReadFile(f));
                Count--;
            }
            return List;
        }

        public Point2d To2d()
        {
            return new Point2d(X, Y);
        }

        public Point3d To3d()
        {
            return new Point3d(X, Y, 0);
        }

        public static Vector2d operator -(GangJinPoint2D p1, GangJinPoint2D p2)
        {
            return new Vector2d(p1.X - p2.X, p1.Y - p2.Y);
        }
        public static GangJinPoint2D operator -(GangJinPoint2D p, Vector2d v)
        {
            return new GangJinPoint2D(p.X - v.X, p.Y - v.Y);
        }

        public static bool operator ==(GangJinPoint2D p, GangJinPoint2D v)
        {
            return (Math.Abs(p.X - v.X) < Tolerance && Math.Abs(p.Y - v.Y) < Tolerance);
        }

        public static bool operator !=(GangJinPoint2D p, GangJinPoint2D v)
        {
            return !(p == v);
        }

        public override bool Equals(object o)
        {
            return o is GangJinPoint2D && this == (GangJinPoint2D)o;
        }

        public override int GetHashCode()
        {
            // Every point returns 0, so equal points always share a hash code as Equals requires.
            return 0;
        }

        public override string ToString()
        {
            return string.Format("角钢金点({0},{1})", X, Y);
        }
    }
}
