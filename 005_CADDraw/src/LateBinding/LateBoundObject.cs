/*
 * Base holder for a COM object that subclasses call through late binding.
 */
using System.Runtime.CompilerServices;

namespace LateBinding
{
	internal class LateBoundObject
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal LateBoundObject(object obj)
		{
			this.WrappedObject = obj;
		}

		protected object WrappedObject;
	}
}
