/*
 * Holds a wall's vertical steels as layers of lists, with layer 0 as the outer layer and layer 1
 * as the inner one. WriteFile and ReadFile persist the layer counts followed by each steel, and
 * ReadFile ties every loaded steel to the given wall. MergeArray combines several arrays layer by
 * layer. FindFitSteel returns the first steel near a point, which VertSteelWall uses to link bars
 * between walls above and below.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Grand;
using Snow;

namespace PillarProject
{
	internal class VertsWallArray
	{
        private List<List<VertSteelWall>> mVertsArray;

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal VertsWallArray()
		{
            mVertsArray = new List<List<VertSteelWall>>();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal VertsWallArray(List<List<VertSteelWall>> array)
		{
            mVertsArray = new List<List<VertSteelWall>>();
			// The caller's list is kept, not copied, so changes through either reference are
			// shared.
			mVertsArray = array;
		}
		internal int Count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mVertsArray.Count;
			}
		}

		internal List<VertSteelWall> OutSteelArray
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Returns null instead of throwing when the layer is absent.
				if (Count < 1)
				{
					return null;
				}
				return mVertsArray[0];
			}
		}

        internal List<VertSteelWall> InerSteelArryay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (Count < 2)
				{
					return null;
				}
				return mVertsArray[1];
			}
		}

        internal List<VertSteelWall> this[int index]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mVertsArray[index];
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void WriteFile(SnowFile f)
		{
			f.WriteByte(0);
			f.WriteInt32(Count);
			for (int i = 0; i < Count; i++)
			{
				f.WriteInt32(mVertsArray[i].Count);
				for (int j = 0; j < mVertsArray[i].Count; j++)
				{
                    mVertsArray[i][j].WriteToFile(f);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ReadFile(SnowFile f, ComplexWallType wall)
		{
			f.ReadByte();
			// Layers read here are appended after any layers already present.
			for (int num = f.ReadInt32(), i = 0; i < num; i++)
			{
                List<VertSteelWall> list = new List<VertSteelWall>();
				for (int num2 = f.ReadInt32(), j = 0; j < num2; j++)
				{
					VertSteelWall vertSteelWall = new VertSteelWall();
					vertSteelWall.ReadFromFile(f, wall);
					list.Add(vertSteelWall);
				}
                mVertsArray.Add(list);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Add(List<VertSteelWall> verts)
		{
            mVertsArray.Add(verts);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        private void Merge(List<VertSteelWall> steels, int index)
		{
			mVertsArray[index].AddRange(steels);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Merge(VertsWallArray array)
		{
			if (Count == 0)
			{
				// An empty target adopts the source's list object, so in MergeArray the first
				// input's inner lists receive the AddRange calls from later inputs.
				mVertsArray = array.mVertsArray;
				return;
			}
			// Layers are matched by index; source layers beyond this array's count are added as
			// new layers.
			for (int i = 0; i < array.Count; i++)
			{
				if (i < Count)
				{
					Merge(array[i], i);
				}
				else
				{
					// For example, a 2-layer target merging a 3-layer source appends to layers 0
					// and 1 and adds a copy of layer 2.
					Add(new List<VertSteelWall>(array[i]));
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static VertsWallArray MergeArray(List<VertsWallArray> arrays)
		{
			VertsWallArray vertsWallArray = new VertsWallArray();
			for (int i = 0; i < arrays.Count; i++)
			{
				vertsWallArray.Merge(arrays[i]);
			}
			return vertsWallArray;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal VertSteelWall FindFitSteel(Point2d pt, int dis)
		{
			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < mVertsArray[i].Count; j++)
				{
					Point2d point = mVertsArray[i][j].Point;
					// The test is inclusive on each axis: with pt (100,100) and dis 5, a steel at
					// (105,97) matches and one at (106,100) does not. Layers are scanned in order,
					// so outer steels are found before inner ones.
					if (!(Math.Abs(pt.X - point.X) > dis) && !(Math.Abs(pt.Y - point.Y) > dis))
					{
						return mVertsArray[i][j];
					}
				}
			}
			return null;
		}
	}
}
