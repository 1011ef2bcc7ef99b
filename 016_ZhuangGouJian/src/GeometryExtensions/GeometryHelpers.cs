/*
 * Provides extension and helper methods for arrays, strings, bounds, segments and points used by
 * the drawing code. The array helpers take the array by ref and replace it with a newly allocated
 * copy instead of resizing in place. The proximity tests compare each axis against a tolerance,
 * which gives square or box regions rather than circular distances. The two vertex-cleaning
 * methods walk a point list, dropping near-duplicates and points on a nearly straight run. After
 * each removal they step the index back, so the element that shifted into that slot is examined
 * next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Etable;
using Grand;
using Snow;
using Point2d = Grand.Point2d;
using Vector2d = Grand.Vector2d;
namespace GeometryExtensions
{
   internal static class GeometryHelpers
   {
      /// <summary>
      /// An empty array is replaced by a new empty array, and an index outside 0 to Length-1 leaves
      /// the array unchanged. Otherwise, elements before b are copied as they are and those after b
      /// shift down one; for example, removing index 1 from [p, q, r] gives [p, r].
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void RemoveAt<T>(ref T[] a, int b)
      {
         if (a.Length == 0)
         {
            a = new T[0];
            return;
         }
         if (b < 0 || b >= a.Length)
         {
            return;
         }
         T[] array = new T[a.Length - 1];
         for (int i = 0; i < b; i++)
         {
            array[i] = a[i];
         }
         for (int j = b + 1; j < a.Length; j++)
         {
            array[j - 1] = a[j];
         }
         a = array;
      }

      /// <summary>
      /// A null array becomes a one-element array. Otherwise Array.Resize allocates a copy one
      /// element longer, and the value goes into the new last slot.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void Append<T>(ref T[] a, T value)
      {
         if (a == null)
         {
            a = new T[1];
            a[0] = value;
         }
         else
         {
            Array.Resize<T>(ref a, a.Length + 1);
            a[a.Length - 1] = value;
         }
      }

      /// <summary>
      /// A null array becomes a one-element array, any b at or past the end appends, and any b of
      /// zero or less puts the value first and shifts every element up one.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void InsertAt<T>(ref T[] a, int b, T value)
      {
         if (a == null)
         {
            a = new T[1];
            a[0] = value;
            return;
         }
         if (b >= a.Length)
         {
            GeometryHelpers.Append<T>(ref a, value);
            return;
         }
         int num = 0;
         T[] array = new T[a.Length + 1];
         if (b < 1)
         {
            array[0] = value;
            while (num < a.Length)
            {
               array[num + 1] = a[num];
               num++;
            }
            a = array;
            return;
         }
         // Copies the prefix, places the value at b, then reuses b as the counter to shift the
         // rest up one. For example, inserting x at 1 into [p, q, r] gives [p, x, q, r].
         for (num = 0; num < b; num++)
         {
            array[num] = a[num];
         }
         array[b] = value;
         while (b < a.Length)
         {
            array[b + 1] = a[b];
            b++;
         }
         a = array;
      }

      /// <summary>
      /// Each regex match is parsed with int.Parse, which throws if the matched text does not fit
      /// an Int32. The method returns null, not an empty list, when nothing matches.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static List<int> ParseIntegers(this string a)
      {
         MatchCollection matchCollection = Regex.Matches(a, "ҭ΍ƟʁȨː˘ǝɐƞʀ͕ʈǂ嶚静清涣壹漼挶崩弁将崞暀卄彬夰状堟寡演岮嶦将帀满烏崝屽尗屦椞帣剌凩忇弁尼崦巵幰常夀崘幘幏平尦忸钺潑");
         if (matchCollection.Count == 0)
         {
            return null;
         }
         List<int> list = new List<int>();
         foreach (Match match in matchCollection)
         {
            list.Add(int.Parse(match.Value));
         }
         return list;
      }

      /// <summary>
      /// The box is grown by i on all four sides. With the default of 5, a point at X = X2 + 5
      /// still counts as inside, while X2 + 5.1 does not. The test relies on X1 &lt;= X2 and Y1
      /// &lt;= Y2.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsWithinBounds(this Bound2d a, Point2d b, double i = 5.0)
      {
         if (b.X < a.X1 - i)
         {
            return false;
         }
         if (b.Y < a.Y1 - i)
         {
            return false;
         }
         if (b.X > a.X2 + i)
         {
            return false;
         }
         if (b.Y > a.Y2 + i)
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// The width comes from Geometry.GetStringWidth at height htsize and a 0.7 width factor, the
      /// same value as the dimension styles' XScale; i is then added to it.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static double MeasureTextWidth(this string a, int i = 0, int htsize = 100)
      {
         return Geometry.GetStringWidth(a, htsize, 0.7) + (double)i;
      }

      /// <summary>
      /// Only the segment's bounding box, widened by t on each side, is tested, not the distance to
      /// the line. For a diagonal segment, a point near an empty corner of that box therefore
      /// passes.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static bool IsNearSegment(this SegmentLine2d a, Point2d b, int t = 1)
      {
         double num = Math.Min(a.StartPoint.X, a.EndPoint.X);
         if (b.X + (double)t < num)
         {
            return false;
         }
         double num2 = Math.Max(a.StartPoint.X, a.EndPoint.X);
         if (b.X - (double)t > num2)
         {
            return false;
         }
         double num3 = Math.Min(a.StartPoint.Y, a.EndPoint.Y);
         if (b.Y + (double)t < num3)
         {
            return false;
         }
         double num4 = Math.Max(a.StartPoint.Y, a.EndPoint.Y);
         if (b.Y - (double)t > num4)
         {
            return false;
         }
         return true;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static Point3d ToPoint3d(this Vector3d a)
      {
         return new Point3d(a.X, a.Y, a.Z);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int RoundToOneDecimal(this double a)
      {
         return Dgv.Round(a, 1);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int RoundToTenDecimals(this double a)
      {
         return Dgv.Round(a, 10);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int RoundIntTenDecimals(this int a)
      {
         return Dgv.Round((double)a, 10);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int RoundIntFiveDecimals(this int a)
      {
         return Dgv.Round((double)a, 5);
      }

      /// <summary>
      /// Each axis must differ by at most c, inclusive, which makes a square tolerance. With the
      /// default of 0, the points must be exactly equal.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsCloseTo2d(this Point2d a, Point2d b, double c = 0.0)
      {
         if (Math.Abs(a.X - b.X) > c)
         {
            return false;
         }
         if (Math.Abs(a.Y - b.Y) > c)
         {
            return false;
         }
         return true;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsCloseTo3d(this Point3d a, Point3d b, double d = 0.0)
      {
         // Uses the same inclusive per-axis test as IsCloseTo2d, with Z checked before X and Y.
         if (a.Z < b.Z - d || a.Z > b.Z + d)
         {
            return false;
         }
         if (a.X < b.X - d || a.X > b.X + d)
         {
            return false;
         }
         if (a.Y < b.Y - d || a.Y > b.Y + d)
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Fewer than three points are returned unchanged. Each point from index 1 onward is removed
      /// if it lies within 3 units of its predecessor or its successor. It is also removed if the
      /// unit directions into and out of it have an absolute dot product of at least 0.9997, that
      /// is, a bend of about 1.4 degrees or less, or a near reversal. Index 0 is never removed.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Point2d[] SimplifyCollinear(this Point2d[] a, bool b = true)
      {
         if (a.Length < 3)
         {
            return a;
         }
         for (int i = 1; i < a.Length; i++)
         {
            Point2d point2d = a[i - 1];
            Point2d point2d2 = a[i];
            if (point2d.IsCloseTo2d(point2d2, 3.0))
            {
               Overt.ArrayRemoveAt(ref a, i--);
            }
            else
            {
               // The last point's successor wraps to index 0, treating the points as a closed
               // ring. When b is false, the near-successor test skips this wrapped pair, but the
               // direction test still uses it.
               int num = (i == a.Length - 1) ? 0 : (i + 1);
               Point2d point2d3 = a[num];
               if ((b || num != 0) && point2d3.IsCloseTo2d(point2d2, 3.0))
               {
                  Overt.ArrayRemoveAt(ref a, i--);
               }
               else
               {
                  Vector2d v = (point2d2 - point2d).Normal();
                  Vector2d v2 = (point2d3 - point2d2).Normal();
                  if (Math.Abs(v * v2) >= 0.999699980020533)
                  {
                     Overt.ArrayRemoveAt(ref a, i--);
                  }
               }
            }
         }
         // Removals go through a by-ref call that can replace the local array, so callers should
         // use the returned array.
         return a;
      }

      /// <summary>
      /// Each axis snaps independently: a coordinate strictly within thickness of b's coordinate
      /// takes b's value. For example, a = (105, 300), b = (100, 0) and thickness 20 give (100,
      /// 300).
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Point2d SnapTo(this Point2d a, Point2d b, int thickness = 20)
      {
         if (Math.Abs(a.X - b.X) < (double)thickness)
         {
            a.X = b.X;
         }
         if (Math.Abs(a.Y - b.Y) < (double)thickness)
         {
            a.Y = b.Y;
         }
         return a;
      }

      /// <summary>
      /// For each index i, every later point within 5 units of pts[i] is removed first. Then the
      /// next point (wrapping to 0 after the last) is compared with the point after it. The next
      /// point is dropped if the two are within 5 units. It is also dropped if there are more than
      /// three points and the directions into and out of it have an absolute dot product above
      /// 0.9996, a bend of about 1.6 degrees or less.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void RemoveRedundantVertices(ref Point2d[] pts)
      {
         for (int i = 0; i < pts.Length; i++)
         {
            Point2d point2d = pts[i];
            for (int j = i + 1; j < pts.Length; j++)
            {
               if (point2d.IsCloseTo2d(pts[j], 5.0))
               {
                  Overt.ArrayRemoveAt(ref pts, j);
                  j--;
               }
            }
            int num = i + 1;
            if (i == pts.Length - 1)
            {
               num = 0;
            }
            Point2d point2d2 = pts[num];
            // This is the point after next: index 1 when the next point wrapped to 0, i + 2 while
            // that is in range, otherwise 0. For example, with 5 points and i = 3, it is 0.
            Point2d point2d3 = pts[(num == 0) ? 1 : ((i < pts.Length - 2) ? (i + 2) : 0)];
            if (point2d2.IsCloseTo2d(point2d3, 5.0))
            {
               Overt.ArrayRemoveAt(ref pts, num);
               i--;
            }
            else
            {
               Vector2d v = (point2d2 - point2d).Normal();
               Vector2d v2 = (point2d3 - point2d2).Normal();
               if (pts.Length > 3 && Math.Abs(v * v2) > 0.999599960016072)
               {
                  Overt.ArrayRemoveAt(ref pts, num);
                  // After i-- the loop's i++ returns to the same i, so pts[i] is checked again
                  // against its new neighbour.
                  i--;
               }
               else
               {
                  pts[num] = point2d2;
               }
            }
         }
      }
   }
}
