/*
 * Property attribute that carries an integer display position, which PropertySorter reads.
 */
using System;
using System.Runtime.CompilerServices;

namespace CADDraw.Tool
{
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyOrderAttribute : Attribute
	{
		private int currentOrder;

		public int Order
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.currentOrder;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PropertyOrderAttribute(int order)
		{
			this.currentOrder = order;
		}
	}
}
