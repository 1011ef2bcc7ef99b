/*
 * Defines two geometry records that can be saved to and loaded from a file: a point with a width,
 * and a segment with two endpoints and a byte weight. Both implement IFileObject, and each type's
 * Read must take fields in exactly the order its Write puts them: the byte first, then the floats.
 * KPoint can also copy itself, grow a bound, test whether a point is near it, and mirror its start
 * point across a line.
 */
using System;

using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using Etable;
using Grand;

namespace GalriLio
{
	public struct BPoint : IFileObject
	{
		internal Pointf Position;
		internal int Width;
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal BPoint(
			float x,
			float y,
			int w = 45)
		{
			Position = new Pointf(x, y);
			Width = w;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal BPoint(Pointf pt, int w = 45)
		{
			Position = pt;
			Width = w;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Read(IReadObject f)
		{
			Width = f.ReadByte();
			Position = new Pointf(f.ReadFloat(), f.ReadFloat());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Write(IWriteObject f)
		{
			// Width is written as one byte, so only values 0 to 255 come back unchanged. Read
			// takes this byte before the two coordinates.
			f.WriteByte((byte)Width);
			f.WriteFloat(Position.X);
			f.WriteFloat(Position.Y);
		}
	}
	
	public class KPoint : IFileObject
	{
		internal Pointf Start;
		internal Pointf End;
		internal byte Weight;
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public KPoint()
		{
			Start = default(Pointf);
			End = default(Pointf);
			Weight = 0;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal KPoint(Pointf p1, int w = 45)
		{
			Start = p1;
			End = p1;
			Weight = (byte)w;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal KPoint(Pointf p1, Pointf p2, int w)
		{
			Start = p1;
			End = p2;
			Weight = (byte)w;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal KPoint Clone()
		{
			return new KPoint(Start, End, Weight);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal Boundf ExpandBounds(Boundf a)
		{
			// Both endpoints are added and the bound is returned, so a caller can grow one bound
			// over many segments.
			a.Add(Start);
			a.Add(End);
			return a;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal bool IsNear(Pointf a, int b = 5)
		{
			// True if either endpoint is within tolerance b of a, by Pointf.Equals' own measure.
			if(Start.Equals(a, (double)b)) return true;
			return End.Equals(a, (double)b);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Image(Pointf bpt, Vectorf v)
		{
			// Splits Start-bpt along v and its 90-degree turn, then rebuilds it with the
			// perpendicular part negated. For example, bpt (0,0), v (1,0) and Start (3,2) give
			// (3,-2). End is left as it is.
			Vectorf v90 = v.R90;
			float cs = (Start - bpt) * v;
			float sn = (Start - bpt) * v90;
			Pointf p = bpt + v * cs;
			p -= sn * v90;
			Start = p;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Read(IReadObject f)
		{
			// Reads weight, start x and y, then end x and y, matching the order Write uses.
			Weight = f.ReadByte();
			Start = new Pointf(f.ReadFloat(), f.ReadFloat());
			End = new Pointf(f.ReadFloat(), f.ReadFloat());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Write(IWriteObject f)
		{
			f.WriteByte(Weight);
			f.WriteFloat(Start.X);
			f.WriteFloat(Start.Y);
			f.WriteFloat(End.X);
			f.WriteFloat(End.Y);
		}
	}
}
