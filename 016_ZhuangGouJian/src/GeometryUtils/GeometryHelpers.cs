/*
 * Extension helpers for geometry code, grouped around an FStream. Lists are written as an Int32
 * count followed by their items, and the Read methods consume the same layout, so a write and its
 * read must match in type and encoding. CloneSegments uses that round trip to copy segments. The
 * other helpers do tolerance-based bounds and point tests, line crossing and sign tests, and point
 * type conversions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Etable;
using Grand;
using Snow;
using ZhuangGouJian;
using Point2d = Grand.Point2d;

namespace GeometryUtils
{
    internal static class GeometryHelpers
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteObjectList(this FStream stm, IList<IFileObject> Data)
        {
            // A null list is written as count 0, so reading it back yields an empty list, not
            // null.
            int count = Data == null ? 0 : Data.Count;
            stm.WriteInt32(count);
            for (int i = 0; i < count; i++)
            {
                Data[i].Write(stm);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IList<T> ReadObjectList<T>(this FStream stm) where T : IFileObject, new()
        {
            List<T> temp = new List<T>();
            // A zero or negative count gives an empty list; items come back in written order.
            int count = stm.ReadInt32();
            while (count > 0)
            {
                temp.Add(stm.ReadObject<T>());
                count--;
            }
            return temp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteStringList(this FStream stm, IList<string> Data)
        {
            int count = Data == null ? 0 : Data.Count;
            stm.WriteInt32(count);
            for (int i = 0; i < count; i++)
            {
                // Reads use the encoding current at read time, so changing TextEncoding between
                // write and read garbles the strings.
                stm.WriteText(Data[i], DrawingDefaults.DrawingSettings.TextEncoding);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IList<string> ReadStringList(this FStream stm)
        {
            List<string> temp = new List<string>();
            int count = stm.ReadInt32();
            while (count > 0)
            {
                temp.Add(stm.ReadText(DrawingDefaults.DrawingSettings.TextEncoding));
                count--;
            }
            return temp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetTextWidth(this string str, int x = 0, int fontSize = 100)
        {
            // x is an offset added to the measured width.
            return Geometry.GetStringWidth(str, fontSize, 0.7) + x;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ToRoundedInt(this double f)
        {
            return Dgv.Round(f, 5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool BoundsIntersect(this Boundf b1, Boundf b2, int x = 2)
        {
            // Overlap test per axis, with a gap of up to x still counted. X 0..10 and 11..20 gives
            // left 11 ≤ right 10 + 2, so true; with 13..20, 13 > 12, so false. X1 ≤ X2 and Y1 ≤ Y2
            // are assumed.
            double left = Math.Max(b1.X1, b2.X1);
            double right = Math.Min(b1.X2, b2.X2);
            if (left > right + x)
            {
                return false;
            }

            left = Math.Max(b1.Y1, b2.Y1);
            right = Math.Min(b1.Y2, b2.Y2);
            return left <= right + x;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsPointInBounds(this Boundf b1, Pointf p, double x = 5)
        {
            // Inclusive on all four sides, with a double margin defaulting to 5.
            if (p.X < b1.X1 - x) return false;
            if (p.Y < b1.Y1 - x) return false;
            if (p.X > b1.X2 + x) return false;
            if (p.Y > b1.Y2 + x) return false;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsPointNearBounds(this Boundf b1, Pointf p, int x = 2)
        {
            if (p.X < b1.X1 - x)
                return false;
            if (p.Y < b1.Y1 - x)
                return false;
            if (p.X > b1.X2 + x)
                return false;
            // Unlike IsPointInBounds, the upper Y test is strict, so Y exactly at Y2 + x is
            // outside here.
            return p.Y < b1.Y2 + x;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlmostEquals3d(this Point3d a, Point3d b, double x = 0)
        {
            // With the default x of 0 this is exact equality on every coordinate.
            if (a.Z < b.Z - x || a.Z > b.Z + x) return false;
            if (a.X < b.X - x || a.X > b.X + x) return false;
            if (a.Y < b.Y - x || a.Y > b.Y + x) return false;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pointf? FindCrossingPoint(this Pointf a, Vectorf v, Pointf m, Pointf m1)
        {
            // v is taken as normal to a line through a; s and t are the signed offsets of m and
            // m1. With a = (0,0), v = (1,0), m = (-2,3), m1 = (2,5): s = -2, t = 2, time 0.5,
            // giving (0,4).
            float s = v * (m - a);
            float t = v * (m1 - a);
            // Null when the segment is parallel to the line, or m equals m1; otherwise time is not
            // clamped, so the point may lie beyond m..m1.
            if (s == t)
                return null;
            float time = s / (s - t);
            return m + (m1 - m) * time;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int SignWithTolerance(this double d, int v1 = 1)
        {
            // Values within ±v1 count as zero: 0.8 gives 0, -1.5 gives -1.
            if (Math.Abs(d) <= v1) return 0;
            return d > 0 ? 1 : -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPointInSegmentBox(this SegmentLine2d lin, Point2d p, int v = 1)
        {
            // Box of the segment grown by v on each side, inclusive; either endpoint order works.
            double xmin = Math.Min(lin.StartPoint.X, lin.EndPoint.X);
            if (p.X + v < xmin)
                return false;
            double xmax = Math.Max(lin.StartPoint.X, lin.EndPoint.X);
            if (p.X - v > xmax)
                return false;

            double ymin = Math.Min(lin.StartPoint.Y, lin.EndPoint.Y);
            if (p.Y + v < ymin)
                return false;
            double ymax = Math.Max(lin.StartPoint.Y, lin.EndPoint.Y);
            return p.Y - v <= ymax;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DuanStruct[] CloneSegments(this IList<DuanStruct> data)
        {
            FStream stream = new FStream();
            // Deep copy by serializing and reading back, so it relies on DuanStruct reading
            // exactly what it writes.
            stream.WriteObjectList(data.Select<DuanStruct, IFileObject>(F => F).ToList());
            // Rewinds so the read starts at the count just written.
            stream.Position = 0;
            IList<DuanStruct> result = stream.ReadObjectList<DuanStruct>();
            stream.Close();
            // Empty input returns null rather than an empty array.
            if (result == null || result.Count == 0)
            {
                return null;
            }
            return result.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point2d ToPoint2d(this Pointf a)
        {
            return new Point2d(a.X, a.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static VertexF ToVertex(this Pointf a)
        {
            return new VertexF(a, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Pointf ToPointf(this Point2d a)
        {
            return new Pointf(a.X, a.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point2d ToPoint2dPrecise(this Pointf a)
        {
            return new Point2d(a.X, a.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Point ToDrawingPoint(this Pointf a)
        {
            // Casts truncate toward zero: 2.7 gives 2, -2.7 gives -2.
            return new System.Drawing.Point((int) a.X, (int) a.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point3d AddZ(this Point2d a, double v)
        {
            return new Point3d(a.X, a.Y, v);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point3d ToPoint3dRotated(this Point2d a, double v)
        {
            // Axes are moved: v becomes X, -a.X becomes Y and a.Y becomes Z; (3,4) with v = 1
            // gives (1,-3,4).
            return new Point3d(v, -a.X, a.Y);
        }
    }
}
