/*
 * Models one vertical steel bar in a wall, with its end offsets and hooks. Each hook length is
 * packed into a ushort: SetGouLen writes a sign code in the upper bits and the magnitude below
 * them, and TopGou/BotGou decode it. SetSteel fills the fields from a wall setting, and
 * WriteToFile and ReadFromFile persist them in the same order. GetUpSteel and GetDnSteel find the
 * matching bar in the walls above or below by point proximity.
 */
using System;
using System.Runtime.CompilerServices;
using Grand;
using Snow;

namespace PillarProject
{
	internal class VertSteelWall : VertSteel
	{
		private ComplexWallType mWall;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public VertSteelWall()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal VertSteelWall(Point2d pt, ComplexWallType wall)
		{
			mPoint = new Pointf(pt.X, pt.Y);
			mWall = wall;
		}
		internal Pointf SteelPointF
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return new Pointf(mPoint.X, mPoint.Y);
			}
		}

		internal ComplexWallType Wall
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mWall;
			}
		}

		internal int TopGou
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Bits 14 and up hold the sign code (1 means non-negative, any other code
				// negative), and the low 14 bits hold the magnitude. For example, 16414 decodes to
				// 30 and 32793 decodes to -25.
				int num = mTopGou >> 14;
				if (num == 1)
				{
					return (int)mTopGou & 16383;
				}
				return -((int)mTopGou & 16383);
			}
		}

		internal int BotGou
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				int num = mBotGou >> 14;
				if (num == 1)
				{
					return (int)mBotGou & 16383;
				}
				return -((int)mBotGou & 16383);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void WriteToFile(SnowFile f)
		{
			f.WriteByte(0);
			f.WritePointf(mPoint);
			f.WriteInt32(mDisBot);
			f.WriteInt32(mDisTop);
			// The field order here must match ReadFromFile exactly; the leading byte is read back
			// there and discarded.
			f.WriteInt32((int)mTopGou);
			f.WriteInt32((int)mBotGou);
			f.WriteUInt32(mChaLen);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ReadFromFile(SnowFile f, ComplexWallType wall)
		{
			mWall = wall;
			f.ReadByte();
			mPoint = f.ReadPointf();
			mDisBot = f.ReadInt32();
			mDisTop = f.ReadInt32();
			mTopGou = (ushort)f.ReadInt32();
			mBotGou = (ushort)f.ReadInt32();
			mChaLen = f.ReadUInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int GetWallSteelLength()
		{
			// For example, Height 3000 with mDisTop 500 and mDisBot 500 gives 3000.
			return this.mWall.Height + mDisTop - mDisBot;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetSteel(WallSetting setting, int index)
		{
			int num = setting.mGaoZhuang;
			// Odd indexes take mDiZhuang and even ones take mGaoZhuang; the same offset goes to
			// both ends.
			if (index % 2 == 1)
			{
				num = setting.mDiZhuang;
			}
			mDisBot = num;
			mDisTop = num;
			this.SetGouLen(setting.mTopGou, true);
			this.SetGouLen(setting.mBotGou, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetGouLen(int len, bool fUp)
		{
			int num = 1;
			if (len < 0)
			{
				num = 2;
			}
			// Magnitudes above 16383 lose their upper bits. For example, len -25 gives (2<<14)+25
			// = 32793, and len 30 gives 16384+30 = 16414.
			ushort num2 = (ushort)((num << 14) + (Math.Abs(len) & 16383));
			if (fUp)
			{
				mTopGou = num2;
				return;
			}
			mBotGou = num2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal VertSteelWall GetUpSteel(int dis)
		{
			System.Collections.Generic.List<WallTypeBase> upWalls = this.mWall.GetUpWalls();
			if (upWalls == null || upWalls.Count == 0)
			{
				return null;
			}
			for (int i = 0; i < upWalls.Count; i++)
			{
				ComplexWallType complexWallType = (ComplexWallType)upWalls[i];
				VertsWallArray mVertSteelArray = complexWallType.mVertSteelArray;
				// A match must lie within 5 units on both axes; the first wall in list order that
				// has one wins.
				VertSteelWall result = mVertSteelArray.FindFitSteel(this.Point, 5);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal VertSteelWall GetDnSteel(int dis)
		{
			System.Collections.Generic.List<WallTypeBase> downWalls = this.mWall.GetDownWalls();
			if (downWalls == null || downWalls.Count == 0)
			{
				return null;
			}
			for (int i = 0; i < downWalls.Count; i++)
			{
				ComplexWallType complexWallType = (ComplexWallType)downWalls[i];
				VertSteelWall result = complexWallType.mVertSteelArray.FindFitSteel(this.Point, 5);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}
	}
}
