/*
 * Wraps any object and reaches its properties and methods by name at run time through Visual Basic
 * late binding; derived classes call the protected helpers against the stored instance.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace LateBinding
{
	internal abstract class LateBoundWrapper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected LateBoundWrapper(object target)
		{
			this.wrappedObject = target;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected object GetValue(string name, object[] args = null)
		{
			object result;
			try
			{
				// Any exception becomes null, so a null result cannot tell a failed lookup from a
				// member whose value is null.
				object value = NewLateBinding.LateGet(this.wrappedObject, null, name, args, null, null, null);
				result = value;
			}
			catch (Exception)
			{
				result = null;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetProperty(string name, object value)
		{
			try
			{
				NewLateBinding.LateSet(this.wrappedObject, null, name, new object[]
				{
					value
				}, null, null);
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void InvokeMethod(string name, object[] args = null)
		{
			// Unlike the getter and setter, failures reach the caller here; the final true
			// discards any return value.
			NewLateBinding.LateCall(this.wrappedObject, null, name, args, null, null, null, true);
		}

		internal object wrappedObject;
	}
}
