/*
 * Exposes functions from the native Arend.dll through P/Invoke; solids and polyline sets cross the
 * boundary only as opaque IntPtr handles.
 */
using Grand;
using System;

using System.Runtime.InteropServices;

namespace PillarProject
{
    class AddSolid2
    {
        /// <summary>
        /// The DLL is loaded on the first call, so a missing library or entry point shows up then
        /// as an exception.
        /// </summary>
        [DllImport("Arend.dll")]
        public static extern IntPtr CreateSolid(IntPtr plines);

        /// <summary>
        /// Each array reaches native code as a bare pointer, so count is the only length it sees.
        /// </summary>
        [DllImport("Arend.dll")]
        public static extern IntPtr CreateSolidA(Point3d[] ptsT, Point3d[] ptsB, int count);

        [DllImport("Arend.dll")]
        public static extern void ReleaseSolid(IntPtr solid);

        [DllImport("Arend.dll")]
        public static extern IntPtr BooleanOperation(IntPtr sa, IntPtr sb, int oper);

        [DllImport("Arend.dll")]
        public static extern void ReleasePlines(IntPtr pline);

        [DllImport("Arend.dll")]
        public static extern int GetPlineCount(IntPtr pline);

        [DllImport("Arend.dll")]
        public static extern int GetPlinePointCount(IntPtr pline, int i);

        [DllImport("Arend.dll")]
        public static extern int GetPointCount(IntPtr pline);

        /// <summary>
        /// Each ref double is passed by address, so the native side can write a coordinate into the
        /// caller's variable.
        /// </summary>
        [DllImport("Arend.dll")]
        public static extern void GetPlinesPoint(IntPtr pline, int i, ref double x, ref double y, ref double z);

        [DllImport("Arend.dll")]
        public static extern void GetPlineNormal(IntPtr pline, int i, ref double x, ref double y, ref double z);

        [DllImport("Arend.dll")]
        public static extern int GetPlinePoint(IntPtr pline, int i, int t);
    }
}
