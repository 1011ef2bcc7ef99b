/*
 * Swaps two variables through references, and parses a string's leading number with Visual Basic's
 * Val, which returns zero when none parses.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

namespace Bounds
{
	internal static class MathUtils
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Swap<T>(ref T a, ref T b)
		{
			T val = a;
			a = b;
			b = val;
		}
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ToDoubleVal(this string a)
        {
            return Conversion.Val(a);
        }
    }
}
