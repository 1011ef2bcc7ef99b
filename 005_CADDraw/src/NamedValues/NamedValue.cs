/*
 * Plain mutable pair that ties a name to a double value.
 */
using System.Runtime.CompilerServices;

namespace NamedValues
{
	internal struct NamedValue
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NamedValue(string name, double value)
		{
			this.Name = name;
			this.Value = value;
		}

		public string Name;

		public double Value;
	}
}
