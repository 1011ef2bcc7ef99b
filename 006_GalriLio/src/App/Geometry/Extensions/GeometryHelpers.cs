/*
 * Extension helpers for the geometry code: length-prefixed list serialization on Grand.FStream,
 * tolerance-based tests on points and bounds, point type conversions, array editing through ref
 * parameters, and two passes that thin out polygon vertices. Each list writer puts an Int32 count
 * before the items, and its matching reader consumes that count and then the same number of items,
 * so writes and reads must line up at the same stream position. The array helpers give the caller
 * a new array reference when they change the array. The polygon passes step the index back after
 * each removal, so the shifted neighbour is checked again.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using Snow;
using Etable;
using GalriLio;

namespace App.Geometry.Extensions
{
#pragma warning disable IDE1006 // 命名样式
#pragma warning disable CA1050 // 在命名空间中声明类型

    internal static class GeometryHelpers
    {
        /// <summary>
        /// Static and not readonly, so an assignment anywhere changes the default that every user
        /// of this class sees.
        /// </summary>
        internal static Snow.DimType DefaultDimension = new Snow.DimType(1, 50, 120d);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteFileObjects(this Grand.FStream a, System.Collections.Generic.IList<Grand.IFileObject> Data)
        {
            // A null list is written as a count of zero, so reading it back yields an empty list
            // rather than null.
            int count = Data == null ? 0 : Data.Count;
            a.WriteInt32(count);
            for (int i = 0; i < count; i++)
                Data[i].Write(a);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.IList<T> ReadFileObjects<T>(this Grand.FStream a) where T : Grand.IFileObject, new()
        {
            var L = new System.Collections.Generic.List<T>();
            // The count comes first; a zero or negative count skips the loop and yields an empty
            // list, never null.
            int n = a.ReadInt32();
            while (n > 0)
            {
                // One ReadObject<T> per counted entry; the stream must be positioned where
                // WriteFileObjects began.
                L.Add(a.ReadObject<T>());
                n--;
            }
            return L;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteStreamObjects(this Grand.FStream a, System.Collections.Generic.IList<Shapes.IStreamSerializer> Data)
        {
            // Uses the same null-as-zero count prefix as WriteFileObjects.
            int count = Data == null ? 0 : Data.Count;
            a.WriteInt32(count);
            for (int i = 0; i < count; i++)
                Data[i].ReadFrom(a);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.IList<T> ReadStreamObjects<T>(this Grand.FStream a) where T : Shapes.IStreamSerializer, new()
        {
            var L = new System.Collections.Generic.List<T>();
            int n = a.ReadInt32();
            while (n > 0)
            {
                // The new() constraint gives a fresh instance for each counted entry.
                T obj = new T();
                obj.WriteTo(a);
                L.Add(obj);
                n--;
            }
            return L;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteStrings(this Grand.FStream a, System.Collections.Generic.IList<string> Data)
        {
            int count = Data == null ? 0 : Data.Count;
            a.WriteInt32(count);
            for (int i = 0; i < count; i++)
                a.WriteText(Data[i], VerClass.TextEncoding);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.IList<string> ReadStrings(this Grand.FStream a)
        {
            var L = new System.Collections.Generic.List<string>();
            int n = a.ReadInt32();
            while (n > 0)
            {
                L.Add(a.ReadText(VerClass.TextEncoding));
                n--;
            }
            return L;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WritePointfs(this Grand.FStream a, System.Collections.Generic.IList<Pointf> Data)
        {
            int count = Data == null ? 0 : Data.Count;
            a.WriteInt32(count);
            for (int i = 0; i < count; i++)
                a.WritePointf(Data[i]);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.IList<Pointf> ReadPointfs(this Grand.FStream a)
        {
            var L = new System.Collections.Generic.List<Pointf>();
            int n = a.ReadInt32();
            while (n > 0)
            {
                L.Add(a.ReadPointf());
                n--;
            }
            return L;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetTextWidth(this string a, int HH = 0, int W = 100)
        {
            // HH is added unchanged to the measured width; W and 0.7 are passed straight to
            // Snow.Geometry.GetStringWidth.
            return Snow.Geometry.GetStringWidth(a, W, 0.7) + HH;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int RoundToTenth(this double value)
        {
            // Delegates to DataGridHelper.Round with 1 as the second argument; RoundToFiveDigits
            // differs only by passing 5.
            return DataGridHelper.Round(value, 1);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int RoundToFiveDigits(this double value)
        {
            return DataGridHelper.Round(value, 5);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool BoundsOverlap(this Boundf a, Boundf b, int offset = 2)
        {
            //看内部边界是否相交
            double x = System.Math.Max(a.X1, b.X1), x2 = System.Math.Min(a.X2, b.X2);
            // An axis passes when the larger start is not past the smaller end by more than
            // offset, so boxes with a gap of up to offset still count as overlapping. Example:
            // a.X2 = 10, b.X1 = 12, offset 2 gives 12 > 12, which is false, so X passes. Expects
            // X1 <= X2 and Y1 <= Y2 on both bounds.
            if (x > x2 + offset) return false;
            x = System.Math.Max(a.Y1, b.Y1);
            x2 = System.Math.Min(a.Y2, b.Y2);
            if (x > x2 + offset) return false;
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool BoundfContainsPoint(this Boundf a, Pointf pt, double offset = 5)
        {
            // The box is grown by offset on every side, and points on the grown edge count as
            // inside. Example: X1 = 0, offset 5: pt.X = -5 passes, -5.1 fails.
            if (pt.X < a.X1 - offset) return false;
            if (pt.Y < a.Y1 - offset) return false;
            if (pt.X > a.X2 + offset) return false;
            if (pt.Y > a.Y2 + offset) return false;
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool BoundfContainsPointInt(this Boundf a, Pointf pt, int offset = 2)
        {
            if (pt.X < a.X1 - offset) return false;
            if (pt.Y < a.Y1 - offset) return false;
            if (pt.X > a.X2 + offset) return false;
            // Unlike the other three edges, a Y exactly equal to Y2 + offset is outside because of
            // the strict comparison.
            return pt.Y < a.Y2 + offset;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool Bound2dContainsPoint(this Bound2d a, Point2d pt, double offset = 5)
        {
            if (pt.X < a.X1 - offset) return false;
            if (pt.Y < a.Y1 - offset) return false;
            if (pt.X > a.X2 + offset) return false;
            if (pt.Y > a.Y2 + offset) return false;
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsNearlyEqual2d(this Point2d a, Point2d b, double accur = 0)
        {
            // Tests each axis separately, so the tolerance region is a square of side 2*accur, not
            // a circle; with the default 0 only exact matches pass.
            if (System.Math.Abs(a.X - b.X) > accur) return false;
            if (System.Math.Abs(a.Y - b.Y) > accur) return false;
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsNearlyEqual3d(this Point3d a, Point3d b, double accur = 0)
        {
            // Each coordinate must lie within [b - accur, b + accur] inclusive, which equals an
            // absolute difference of at most accur.
            if (a.Z < b.Z - accur || a.Z > b.Z + accur) return false;
            if (a.X < b.X - accur || a.X > b.X + accur) return false;
            if (a.Y < b.Y - accur || a.Y > b.Y + accur) return false;
            return true;
        }

        /// <summary>
        /// 返回直线与p1、p2连线的交点，平行时返回null
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Pointf? SplitAtCrossing(this Pointf startPt, Vectorf vec, Pointf p1, Pointf p2)
        {
            float x1, x2;
            // x1 and x2 are vec * (p - startPt) at the two endpoints; the result is where this
            // value, varying linearly along p1-p2, reaches zero.
            x1 = vec * (p1 - startPt);
            x2 = vec * (p2 - startPt);
            // Equal values mean the value does not change along p1-p2, so there is no single
            // crossing.
            if (x1 == x2) return null;  //平行线或共线、共点
                                        //先求比值，再求点
            float d = x1 / (x1 - x2);
            return p1 + (p2 - p1) * d;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int SignWithTolerance(this double a, int Gap = 1)
        {
            // Magnitudes up to and including Gap count as zero: 0.8 and 1 give 0, and -1.5 gives
            // -1.
            if (System.Math.Abs(a) <= Gap) return 0;
            return a > 0 ? 1 : -1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SegmentNearPoint(this SegmentLine2d seg, Point2d pt, int Gap = 1)
        {
            // Tests only the segment's bounding box grown by Gap, not the distance to the segment
            // itself: for segment (0,0)-(10,10), the point (10,0) returns true.
            if (pt.X + Gap < System.Math.Min(seg.StartPoint.X, seg.EndPoint.X)) return false;
            if (pt.X - Gap > System.Math.Max(seg.StartPoint.X, seg.EndPoint.X)) return false;
            if (pt.Y + Gap < System.Math.Min(seg.StartPoint.Y, seg.EndPoint.Y)) return false;
            if (pt.Y - Gap > System.Math.Max(seg.StartPoint.Y, seg.EndPoint.Y)) return false;
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RemoveAtIndex<T>(ref T[] array, int index)
        {
            // An empty array is replaced by a new empty one; a null array throws when Length is
            // read.
            if (array.Length == 0)
            {
                array = new T[] { };
                return;
            }

            // An out-of-range index leaves the caller's reference unchanged.
            if (index < 0 || index >= array.Length) return;

            // Copies around the removed slot: [a, b, c] with index 1 becomes [a, c].
            var ret = new T[array.Length - 1];
            for (int i = 0; i < index; i++)
                ret[i] = array[i];
            for (int i = index + 1; i < array.Length; i++)
                ret[i - 1] = array[i];
            array = ret;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AppendItem<T>(ref T[] array, T value)
        {
            // A null array becomes a one-element array instead of throwing.
            if (array == null)
            {
                array = new T[] { value };
            }
            else
            {
                // Array.Resize allocates a new array and copies into it, so each append costs a
                // full copy and replaces the caller's reference.
                System.Array.Resize(ref array, array.Length + 1);
                array[array.Length - 1] = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InsertAtIndex<T>(ref T[] array, int index, T value)
        {
            if (array == null)
            {
                array = new T[] { value };
            }
            else if (index >= array.Length)
            {
                // An index at or past the end appends: [a, b] with index 5 gives [a, b, value].
                AppendItem(ref array, value);
            }
            else
            {
                int i = 0;
                var ret = new T[array.Length + 1];
                // Any index below 1, negatives included, inserts at the front.
                if (index < 1)
                {
                    ret[0] = value;
                    for (; i < array.Length; i++) ret[i + 1] = array[i];
                    array = ret;
                }
                else
                {
                    i = 0;
                    // Copies the prefix, places value, then shifts the rest one slot right, with
                    // index serving as the cursor: [a, b, c] with index 1 gives [a, value, b, c].
                    for (; i < index; i++) ret[i] = array[i];
                    ret[index] = value;
                    while (index < array.Length)
                    {
                        ret[index + 1] = array[index];
                        index++;
                    }
                    array = ret;
                }
            }
        }

        /// <summary>
        /// 找出所有数字
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static List<int> ParseIntMatches(this string text)
        {
            // Matches runs of digits only, so signs and decimal points split numbers: "x-12.5"
            // yields 12 and 5.
            var L = Regex.Matches(text, @"\d+");
            // No digits yields null rather than an empty list, so callers must check for null.
            if (L.Count == 0) return null;
            var num = new List<int>();
            // int.Parse throws OverflowException for a digit run larger than int.MaxValue.
            foreach (Match m in L) num.Add(int.Parse(m.Value));
            return num;
        }

        /// <summary>
        /// 将Pointf转为Point2d
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Point2d ToPoint2dFromPointf(this Pointf pt)
        {
            return new Point2d(pt.X, pt.Y);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static VertexF ToVertexF(this Pointf pt)
        {
            return new VertexF(pt, 0);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Pointf ToPointf(this Point2d pt)
        {
            // Narrowing double to float can lose precision on large coordinates or on coordinates
            // with many decimal places.
            return new Pointf((float)pt.X, (float)pt.Y);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Point2d ToPoint2dExact(this Pointf pt)
        {
            return new Point2d(pt.X, pt.Y);
        }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Point ToDrawingPoint(this Pointf pt)
        {
            // The casts truncate toward zero: (2.9, -1.7) becomes (2, -1).
            return new System.Drawing.Point((int)pt.X, (int)pt.Y);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Point3d ToPoint3dWithZ(this Point2d pt, double height)
        {
            return new Point3d(pt.X, pt.Y, height);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Point3d ToPoint3dRotated(this Point2d pt, double x)
        {
            // Places the 2D point in the plane at the given X: (3, 4) with x = 10 becomes (10, -3,
            // 4), so 2D X maps to negated 3D Y and 2D Y maps to 3D Z.
            return new Point3d(x, -pt.X, pt.Y);
        }

        /// <summary>
        /// 返回指定点关于直线的对称点
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Pointf ReflectAcrossLine(this Pointf pt, Pointf lnStartPt, Vectorf lnVec)
        {
            Vectorf vec = lnVec.R90;
            //投影求得起始点坐标，其实就是求出两个投影线段的后端向量差
            float v = (pt - lnStartPt) * lnVec, v2 = (pt - lnStartPt) * vec;
            Pointf r = lnStartPt + lnVec * v;
            // r is the foot of pt on the line, found by stepping v along lnVec; subtracting v2
            // along vec mirrors pt's offset. The projections are never divided by a length, so the
            // result is a true mirror only for unit vectors with vec perpendicular to lnVec.
            return r - v2 * vec;
        }

        /// <summary>
        /// 过滤点，进行拉直
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Point2d[] StraightenPoints(this Point2d[] array, bool isClosed = true)
        {
            // Fewer than three points are returned as given.
            if (array.Length < 3) return array;
            int i = 1;
            while (i < array.Length)
            {
                var pt = array[i - 1];
                var pt2 = array[i];
                // A point within 3 units of its predecessor on both axes is dropped; i-- together
                // with the i++ below re-examines the same index, which now holds the following
                // point.
                if (pt.IsNearlyEqual2d(pt2, 3))
                    Overt.ArrayRemoveAt(ref array, i--);
                else
                {
                    // At the last point, next wraps to index 0 so the closing edge is tested.
                    int next = i == array.Length - 1 ? 0 : i + 1;
                    var next2 = array[next];
                    // For an open polyline, the wrapped neighbour is left out of the duplicate
                    // test.
                    if ((isClosed || (!isClosed && next != 0)) && next2.IsNearlyEqual2d(pt2, 3))
                        Overt.ArrayRemoveAt(ref array, i--);
                    else
                    {
                        //过滤阶梯形状
                        var ln = (pt2 - pt).Normal();
                        var ln2 = (next2 - pt2).Normal();
                        // Drops pt2 when the incoming and outgoing directions are nearly parallel.
                        // The absolute value means a turn straight back along the same line is
                        // dropped too, so spikes go along with straight-through points.
                        if (System.Math.Abs(ln * ln2) >= 0.9997)
                            Overt.ArrayRemoveAt(ref array, i--);
                    }
                }
                i++;
            }
            // Removals work on the parameter variable, so callers must use the returned array
            // rather than their original reference.
            return array;
        }

        /// <summary>
        /// 贴近到基础向量方向
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Point2d SnapToPoint(this Point2d pt, Point2d basePt, int Gap = 20)
        {
            // Each axis snaps on its own when strictly within Gap: pt (105, 300), basePt (100, 0),
            // Gap 20 gives (100, 300).
            if (System.Math.Abs(pt.X - basePt.X) < Gap) pt.X = basePt.X;
            if (System.Math.Abs(pt.Y - basePt.Y) < Gap) pt.Y = basePt.Y;
            return pt;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SimplifyPolygon(ref Point2d[] ptList)
        {
            for (int i = 0; i < ptList.Length; i++)
            {
                var pt = ptList[i];
                for (int j = i + 1; j < ptList.Length; j++)
                {
                    // Removes every later point within 5 units of pt on both axes, not only
                    // adjacent ones; j-- keeps the scan on the slot that now holds the next point.
                    if (pt.IsNearlyEqual2d(ptList[j], 5))
                    {
                        Overt.ArrayRemoveAt(ref ptList, j);
                        j--;
                    }
                }
                int next = i + 1;
                if (i == ptList.Length - 1) next = 0;
                var next2 = ptList[next];
                // next3 is the point two ahead, with wrap-around: for length 5, i = 3 gives next =
                // 4 and next3 = 0, and i = 4 gives next = 0 and next3 = 1.
                int next3 = next == 0 ? 1 : (i < ptList.Length - 2 ? i + 2 : 0);
                var next4 = ptList[next3];
                if (next2.IsNearlyEqual2d(next4, 5))  //过滤掉相近的点
                {
                    // Dropping next and decrementing i repeats this pass for the same pt with its
                    // new neighbours.
                    Overt.ArrayRemoveAt(ref ptList, next);
                    i--;
                }
                else
                {
                    //过滤阶梯形状
                    var ln = (next2 - pt).Normal();
                    var ln2 = (next4 - next2).Normal();
                    // The length check keeps at least a triangle; the 0.9996 threshold is slightly
                    // looser than the 0.9997 in StraightenPoints, so this pass removes somewhat
                    // sharper corners as well.
                    if (ptList.Length > 3 && System.Math.Abs(ln * ln2) > 0.9996)
                    {
                        Overt.ArrayRemoveAt(ref ptList, next);
                        i--;
                    }
                    else ptList[next] = next2;
                }
            }
        }
    }
}
