/*
 * Holds an empty static Initialize method marked NoInlining, so each call to it stays a real call
 * and is not inlined away.
 */
using System.Runtime.CompilerServices;

namespace Runtime
{
	internal class Bootstrap
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}
	}
}
