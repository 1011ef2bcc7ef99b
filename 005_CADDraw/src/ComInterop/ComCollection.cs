/*
 * Wraps a COM collection object and calls its members by late binding, so no interop type is
 * needed at compile time. Each method looks up a member name from StringTable at run time and
 * invokes it on the wrapped object through NewLateBinding.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using LateBinding;
using Strings;

namespace ComInterop
{
	internal class ComCollection : LateBoundObject
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ComCollection(object obj) : base(obj)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SelectItem(int index)
		{
			// The final true tells LateCall to ignore any return value, so the member is invoked
			// purely for its effect.
			NewLateBinding.LateCall(this.WrappedObject, null, StringTable.KJ9Rf0Nm2D(7192), new object[]
			{
				index
			}, null, null, null, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ComCollection GetItem(int index, string firstText, string secondText)
		{
			// The returned COM object is wrapped in a new ComCollection, so calls can be chained
			// on the child.
			return new ComCollection(NewLateBinding.LateGet(this.WrappedObject, null, StringTable.KJ9Rf0Nm2D(7226), new object[]
			{
				index,
				firstText,
				secondText
			}, null, null, null));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemoveItem(int index)
		{
			NewLateBinding.LateCall(this.WrappedObject, null, StringTable.KJ9Rf0Nm2D(7252), new object[]
			{
				index
			}, null, null, null, true);
		}
	}
}
