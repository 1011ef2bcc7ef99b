/*
 * Holds a grip's index and per-axis fixed flags, and writes or reads them as a byte, two bools and
 * a 16-bit index.
 */
using System;
using Grand;
using System.Runtime.CompilerServices;
using Snowe;
using System.Windows.Forms;
namespace App.Editing.Persistence
{
	internal struct GripState
	{
		internal static readonly GripState Empty;
      
		internal int Index;
       
		internal bool IsFixedX;
      
		internal bool IsFixedY;
     
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal bool IsUnconstrained()
		{
			return !this.IsFixedX && !this.IsFixedY;
		}

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Save(FStream a)
		{
			((ArrayStream)a).WriteByte(0);
			a.WriteBool(this.IsFixedX);
			a.WriteBool(this.IsFixedY);
			// Index is cut to 16 bits, so Empty's -1 is written as 65535; Load maps 65535
			// back to -1.
			a.WriteUInt16((ushort)this.Index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Load(FStream a)
		{
			((ArrayStream)a).ReadByte();
			this.IsFixedX = a.ReadBool();
			this.IsFixedY = a.ReadBool();
			ushort index = a.ReadUInt16();
			// Fields are read in the order Save wrote them, and 65535 comes back as -1, the Index
			// that Empty carries.
			this.Index = index == ushort.MaxValue ? -1 : (int)index;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static GripState()
		{
			// Empty has Index -1, and both of its flags stay false by default.
			GripState.Empty = new GripState
			{
				Index = -1
			};
		}
	}
}
