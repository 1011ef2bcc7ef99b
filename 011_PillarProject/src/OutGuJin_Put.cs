/*
 * Turns one item placed at a GuJinPos on an Arounds2 into output rows for OutTable. Each
 * constructor stores the JB_2ZJ and count, and builds the sBeiZhu note from the shape. It also
 * derives fLuoXuan from PillarForm.FloorGridView flags and tallies the item's own position. IsSame
 * and IsSameNocasePos compare instances so matching items can be recognised. GetGuJinOutBase emits
 * one row, or two rows with counts halved by GetIns when the JB_2ZJ carries two different ZJ
 * values.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Grand;
using PillarOper;
using Snowe;

namespace PillarProject
{
	internal class OutGuJin_Put
	{
		internal bool fLuoXuan;

		internal string sBeiZhu;

		/// <summary>
		/// Tally per position: index 0 is Bot, 1 Mid, 2 Top and 3 Core. Any other GuJinPos value is
		/// not counted.
		/// </summary>
		internal int[] PosNums;

		internal int mNum;

		internal bool fOut;

		internal JB_2ZJ mJb;

		/// <summary>
		/// No constructor sets this. GetGuJinOutBase copies it to a single row or halves it across
		/// two rows.
		/// </summary>
		internal int mZhiShuiNum;

		internal GuJinPos mPos;

		internal Arounds2 mAround;

		/// <summary>
		/// Reads the entity from mAround on every access; only its Floor protection values are used
		/// here.
		/// </summary>
		private StickEntity StickEnt
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				Arounds2 mAround = this.mAround;
				return mAround.GetEntity();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal OutGuJin_Put(Arounds2 around, GuJinPos pos, JB_2ZJ jb, bool f, int num)
		{
			mPos = GuJinPos.Mid;
			PosNums = new int[4];
			sBeiZhu = "";
			mAround = around;
			mPos = pos;
			mJb = jb;
			fOut = f;
			mNum = num;
			// Whether the shape has mJB2 decides if a Core item gets an extra suffix on its note.
			JB_ZJ_JJ? jB_2ZJ = mAround.GetShape().mJB2;
			sBeiZhu = OutPutGuJin.GetBeiZhuString(mAround.GetShape(), mAround, pos);
			if (jB_2ZJ.HasValue && pos == GuJinPos.Core)
			{
				string text = sBeiZhu;
				sBeiZhu = text + eTx3cVImML9DIa6P9h.etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(13516);
			}
			// fLuoXuan stays false unless the around has exactly two entries and the form's
			// mLuoXuan flag is on. With fHeXinNoLuoXuan set, Core items are excluded.
			if (mAround.Length == 2 && PillarForm.FloorGridView.mLuoXuan)
			{
				if (PillarForm.FloorGridView.fHeXinNoLuoXuan)
				{
					fLuoXuan = mPos != GuJinPos.Core;
				}
				else
				{
					fLuoXuan = true;
				}
			}
			// Counts this instance's own position, so a new instance has exactly one PosNums slot
			// at 1.
			AddGuJinNum(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal OutGuJin_Put(Arounds2 around, GuJinPos pos, JB_ZJ jb, bool f, int num)
		{
			mPos = GuJinPos.Mid;
			PosNums = new int[4];
			sBeiZhu = "";
			mAround = around;
			mPos = pos;
			// A single JB_ZJ is widened by repeating JB and setting the second ZJ to Z0.
			// GetGuJinOutBase reads that Z0 as a one-row case.
			mJb = new JB_2ZJ(jb.JB, jb.ZJ, jb.JB, ZJ.Z0);
			fOut = f;
			mNum = num;
			JB_ZJ_JJ? jB_2ZJ = mAround.GetShape().mJB2;
			sBeiZhu = OutPutGuJin.GetBeiZhuString(mAround.GetShape(), mAround, pos);
			if (jB_2ZJ.HasValue && pos == GuJinPos.Core)
			{
				string text = sBeiZhu;
				sBeiZhu = text + eTx3cVImML9DIa6P9h.etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(13528);
			}
			if (mAround.Length == 2 && PillarForm.FloorGridView.mLuoXuan)
			{
				if (PillarForm.FloorGridView.fHeXinNoLuoXuan)
				{
					fLuoXuan = mPos != GuJinPos.Core;
				}
				else
				{
					fLuoXuan = true;
				}
			}
			AddGuJinNum(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool IsSame(OutGuJin_Put gj)
		{
			bool num = mPos == GuJinPos.Core;
			bool flag = gj.mPos == GuJinPos.Core;
			// Only Core versus non-Core matters here, so Bot, Mid and Top items compare equal when
			// the other fields match.
			if (num != flag)
			{
				return false;
			}
			return mJb == gj.mJb && mAround == gj.mAround && fLuoXuan == gj.fLuoXuan && sBeiZhu == gj.sBeiZhu;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool IsSameNocasePos(OutGuJin_Put gj)
		{
			// Same field test as IsSame but with position ignored entirely.
			return mJb == gj.mJb && mAround == gj.mAround && fLuoXuan == gj.fLuoXuan && sBeiZhu == gj.sBeiZhu;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void AddGuJinNum(OutGuJin_Put gj)
		{
			if (gj.mPos == GuJinPos.Bot)
			{
				PosNums[0]++;
			}
			else if (gj.mPos == GuJinPos.Mid)
			{
				PosNums[1]++;
			}
			else if (gj.mPos == GuJinPos.Top)
			{
				PosNums[2]++;
			}
			else if (gj.mPos == GuJinPos.Core)
			{
				PosNums[3]++;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<OutTable.GuJinOutBase> GetGuJinOutBase(int widthChange)
		{
			List<OutTable.GuJinOutBase> list = new List<OutTable.GuJinOutBase>();
			// One row is emitted when there is no second ZJ, when both ZJ values match, or when
			// the shape's JB Seat is nonzero.
			if (mJb.ZJ2 == ZJ.Z0 || mJb.ZJ1 == mJb.ZJ2 || mAround.GetShape().mJB.Seat != 0)
			{
				int num = (int)mJb.ZJ1;
				if (mJb.ZJ2 != ZJ.Z0)
				{
					// Takes the larger ZJ by enum order. For example, ZJ1 below ZJ2 yields ZJ2 for
					// the single row.
					num = ((mJb.ZJ1 > mJb.ZJ2) ? ((int)mJb.ZJ1) : ((int)mJb.ZJ2));
				}
				JB_ZJ jbZj = new JB_ZJ(this.mJb.JB1, (ZJ)num);
				OutTable.GuJinOutBase guJinOutBase = OutTable.GuJinOutBase.Create(mPos, mAround, jbZj, sBeiZhu, mNum, StickEnt.Floor.GuJinBaoHu, StickEnt.Floor.LaGouBaoHu, fOut, widthChange, this);
				guJinOutBase.mSelfNum = mNum;
				guJinOutBase.mZhiShuiNum = mZhiShuiNum;
				guJinOutBase.mDingWeiCount = OutBook.__Fixed;
				list.Add(guJinOutBase);
			}
			else
			{
				// Two rows, one per ZJ, with mNum, mZhiShuiNum and __Fixed each split by GetIns.
				// The first row gets the smaller half.
				int[] ins = GetIns(mNum);
				JB_ZJ jbZj = new JB_ZJ(this.mJb.JB1, this.mJb.ZJ1);
				OutTable.GuJinOutBase guJinOutBase2 = OutTable.GuJinOutBase.Create(mPos, mAround, jbZj, sBeiZhu, ins[0], StickEnt.Floor.GuJinBaoHu, StickEnt.Floor.LaGouBaoHu, fOut, widthChange, this);
				int[] ins2 = GetIns(mZhiShuiNum);
				int[] ins3 = GetIns(OutBook.__Fixed);
				guJinOutBase2.mSelfNum = ins[0];
				guJinOutBase2.mZhiShuiNum = ins2[0];
				guJinOutBase2.mDingWeiCount = ins3[0];
				list.Add(guJinOutBase2);
				jbZj = new JB_ZJ(this.mJb.JB1, this.mJb.ZJ2);
				OutTable.GuJinOutBase guJinOutBase3 = OutTable.GuJinOutBase.Create(mPos, mAround, jbZj, sBeiZhu, ins[1], StickEnt.Floor.GuJinBaoHu, StickEnt.Floor.LaGouBaoHu, fOut, widthChange, this);
				guJinOutBase3.mSelfNum = ins[1];
				guJinOutBase3.mZhiShuiNum = ins2[1];
				guJinOutBase3.mDingWeiCount = ins3[1];
				list.Add(guJinOutBase3);
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int[] GetIns(int num)
		{
			int[] array = new int[2];
			// Splits a count into two parts that sum to it. For example, 6 gives 3 and 3, and 7
			// gives 3 and 4.
			if (num % 2 == 0)
			{
				array[0] = (array[1] = (int)((double)num / 2.0));
			}
			else
			{
				int num2 = (int)(((double)num - 1.0) / 2.0);
				array[0] = num2;
				array[1] = num2 + 1;
			}
			return array;
		}
	}
}
