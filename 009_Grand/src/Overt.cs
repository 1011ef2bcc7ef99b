using System;
using System.Collections.Generic;
using System.Reflection;

namespace Grand
{
    /// <summary>Small general helpers: array growing and shrinking by reference, swapping, sorting and merging lists, angles.</summary>
    public static class Overt
    {
        public static void Swap<T>(ref T a, ref T b)
        {
            T x = a; a = b; b = x;
        }

        /// <summary>Radians to degrees.</summary>
        public static float TODU(float angle) { return angle * 57.29578f; }

        /// <summary>Degrees to radians.</summary>
        public static float TOHU(float angle) { return angle * 0.017453292f; }

        /// <summary>True within Point3d.TOL of zero (a bulge of 0: a straight segment).</summary>
        public static bool IsEqualZero(this double value) { return Math.Abs(value) <= Point3d.TOL; }

        /// <summary>1 above tol, -1 below -tol, 0 within tol of zero (which side of a line a point lies on).</summary>
        public static int ThreeState(double value, double tol)
        {
            return value > tol ? 1 : value < -tol ? -1 : 0;
        }

        public static void ArrayLastAdd<T>(ref T[] array, T item)
        {
            ArrayInsertAdd(ref array, array == null ? 0 : array.Length, item);
        }

        public static void ArrayFistAdd<T>(ref T[] array, T item)
        {
            ArrayInsertAdd(ref array, 0, item);
        }

        /// <summary>Inserts item before index (index = Length appends); a null array counts as empty.</summary>
        public static void ArrayInsertAdd<T>(ref T[] array, int index, T item)
        {
            List<T> l = new List<T>(array ?? new T[0]);
            l.Insert(index, item);
            array = l.ToArray();
        }

        public static void ArrayRemoveAt<T>(ref T[] array, int index)
        {
            List<T> l = new List<T>(array);
            l.RemoveAt(index);
            array = l.ToArray();
        }

        /// <summary>Stable sort in place; after(a, b) tells that a belongs behind b, so (a, b) =&gt; a.Len &gt; b.Len sorts by Len ascending.</summary>
        public static void Sort<T>(IList<T> list, Func<T, T, bool> after)
        {
            for (int i = 1; i < list.Count; i++)
            {
                T x = list[i];
                int j = i - 1;
                for (; j >= 0 && after(list[j], x); j--) list[j + 1] = list[j];
                list[j + 1] = x;
            }
        }

        /// <summary>The items in order, leaving out any item that same() pairs with an item already kept.</summary>
        public static List<T> Distinct<T>(IEnumerable<T> items, Func<T, T, bool> same)
        {
            List<T> r = new List<T>();
            foreach (T x in items)
                if (!r.Exists(k => same(k, x))) r.Add(x);
            return r;
        }

        /// <summary>Joins pairs that canMerge() accepts into merge(a, b) until no pair is left to join.</summary>
        public static List<T> Merge<T>(List<T> items, Func<T, T, bool> canMerge, Func<T, T, T> merge)
        {
            List<T> r = new List<T>(items);
            for (int i = 0; i < r.Count; i++)
                for (int j = i + 1; j < r.Count; j++)
                    if (canMerge(r[i], r[j]))
                    {
                        r[i] = merge(r[i], r[j]);
                        r.RemoveAt(j);
                        j = i;
                    }
            return r;
        }

        /// <summary>Sets the public property name of obj (nothing when obj is null or has no such writable property).</summary>
        public static void SetProperty(object obj, string name, object value)
        {
            PropertyInfo p = obj == null ? null : obj.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.CanWrite) p.SetValue(obj, value, null);
        }
    }

    /// <summary>Two values kept together; a class, so changing First/Second of a listed pair changes the listed one.</summary>
    public class Pair<TFirst, TSecond>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }
    }
}
