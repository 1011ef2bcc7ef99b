/*
 * Sortable pair of a property name and its order value. PropertySorter uses it to decide the
 * sequence in which properties are displayed.
 */
using System;
using System.Runtime.CompilerServices;

namespace CADDraw.Tool
{
	public class PropertyOrderPair : IComparable
	{
		private int currentOrder;

		private string name;

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.name;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PropertyOrderPair(string name, int order)
		{
			this.currentOrder = order;
			this.name = name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int CompareTo(object obj)
		{
			// Lower order values sort first, and equal orders fall back to string.Compare on the
			// names. For example, (1,"B") comes before (2,"A"), and (1,"A") comes before (1,"B").
			// obj must be a PropertyOrderPair, or the cast throws.
			int order = ((PropertyOrderPair)obj).currentOrder;
			if (order == this.currentOrder)
			{
				string strB = ((PropertyOrderPair)obj).name;
				return string.Compare(this.name, strB);
			}
			if (order > this.currentOrder)
			{
				return -1;
			}
			return 1;
		}
	}
}
