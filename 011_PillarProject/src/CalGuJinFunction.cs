/*
 * Builds lists of OutGuJin_Put output entries for one StickEntity from an array of
 * GuJinPosWithType positions. GetCalcuType picks a CalculateGuJin subclass by an integer mode, and
 * SetCalSetting attaches the shared CalGuJinSetting. GetGuJinList then filters the positions,
 * turns each one into an entry through GetOutPutGuJin, and merges equal entries with
 * AddGuJinToList. The three position-based subclasses finish by passing the list to
 * AdjustGuJinList, which lets the setting's rows rewrite counts when the grid flag fGuJinTiaoZheng
 * is on. The high and low 16 bits of the stick's mGuJinDis decide which positions are skipped and
 * how many extra bars the Cha mode adds.
 */
using System.Collections.Generic;
using Grand;
using Snowe;
using Etable;
using PillarOper;

namespace PillarProject
{
    /// <summary>计算骨筋相关参数设置</summary>
    internal class CalGuJinSetting
    {
        /// <summary>
        /// Count written into the single Bot entry by NoChaDingWei and ChangeJieMianDingWei, and
        /// added to the Cha entry in CalculateChaGuJin when that entry's count comes out zero.
        /// </summary>
        internal int mDingWeiCount;
        /// <summary>
        /// Adjustment rows matched against the spacing pair; the last row is always applied with
        /// true after any matched rows.
        /// </summary>
        internal List<GuJinNumChangeForm.RowData> mGuJinChange;
        //是否核心外计算骨筋
        internal bool fHeXinNoNeiGu;

        internal CalGuJinSetting(int dingweiCount, List<GuJinNumChangeForm.RowData> gujinChange, bool fhexinnoneigu)
        {
            mDingWeiCount = dingweiCount;
            mGuJinChange = gujinChange;
            fHeXinNoNeiGu = fhexinnoneigu;
        }
        #region 计算骨筋数量
        /// <summary>
        /// ins holds the two spacings from GetGuJinJianJu. Every row whose mJJ1 and mJJ2 equal
        /// ins[0] and ins[1] is applied with false, so ins {150, 0} matches only rows {150, 0} and
        /// not {150, 200}. The list must not be empty because the last row is always read;
        /// AdjustGuJinList checks Count before calling this.
        /// </summary>
        internal void ChangeGuJinNum(int[] ins, List<OutGuJin_Put> gujins)
        {
            if (ins[1] == 0)
            {
                for (int i = 0; i < mGuJinChange.Count; i++)
                {
                    if (mGuJinChange[i].mJJ1 == ins[0] && mGuJinChange[i].mJJ2 == 0)
                    {
                        mGuJinChange[i].ChangeGuJinNum(gujins, false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < mGuJinChange.Count; i++)
                {
                    if (mGuJinChange[i].mJJ1 == ins[0] && mGuJinChange[i].mJJ2 == ins[1])
                    {
                        mGuJinChange[i].ChangeGuJinNum(gujins, false);
                    }
                }
            }
            // The last row is applied once more with true whether or not it matched, so a matching
            // last row is applied twice.
            mGuJinChange[mGuJinChange.Count - 1].ChangeGuJinNum(gujins, true);
        }

        #endregion
    }
    /// <summary>计算骨筋</summary>
    abstract class CalculateGuJin
    {
        /// <summary>
        /// Positions are read in array order; CalculateChaGuJin stops counting at the first one
        /// whose mY reaches its threshold.
        /// </summary>
        protected GuJinPosWithType[] mPos;
        protected Arounds2 mAround;
        /// <summary>
        /// Passed into each OutGuJin_Put; when false, core positions are dropped if the setting's
        /// fHeXinNoNeiGu is set.
        /// </summary>
        protected bool fOut = true;
        //骨筋调整
        protected CalGuJinSetting mSetting;

        #region 骨筋参数

        protected StickEntity StickEnt
        {
            get { return mAround.GetEntity(); }
        }
        protected int ZhiShuiDis
        {
            // The cast happens before the shift, so this is the high 16 bits of mGuJinDis:
            // 0x00030064 gives 3, and the low part, 100, is read in CalculateChaGuJin. A value up
            // to 10 is used as a count of positions to skip, and a larger one as an mY threshold.
            get { return (int)StickEnt.mGuJinDis >> 16; }
        }
        /// <summary>
        /// Always false when the shape's JB Seat is non-zero. Otherwise, when the around's ZJ1 is
        /// set, the result is whether its ZJ2 is set; if not, the shape's mJB.ZJ2 decides.
        /// </summary>
        protected bool IsGeYiBuYi(bool fHeXin)
        {
            if (StickEnt.Shape.mJB.Seat != 0)
            {
                return false;
            }
            if (mAround.JBZJ.ZJ1 != 0)
            {
                return mAround.JBZJ.ZJ2 != 0;
            }
            return StickEnt.Shape.mJB.ZJ2 != 0;
        }
        /// <summary>
        /// Source priority: the around's JBZJ when its ZJ1 is non-zero, with the same JB used for
        /// both halves. Next, for core positions, the shape's optional mJB2 with a zero second ZJ.
        /// Otherwise the shape's mJB pair.
        /// </summary>
        protected JB_2ZJ GetJbZj(bool fHeXin)
        {
            JB_2ZJ jbzj = new JB_2ZJ();
            if (mAround.JBZJ.ZJ1 != 0)
            {
                jbzj = new JB_2ZJ(mAround.JBZJ.JB, mAround.JBZJ.ZJ1, mAround.JBZJ.JB, mAround.JBZJ.ZJ2);
            }
            else if (fHeXin && StickEnt.Shape.mJB2.HasValue)
            {
                JB_ZJ_JJ jb = StickEnt.Shape.mJB2.Value;
                jbzj = new JB_2ZJ(jb.JB, StickEnt.Shape.mJB2.Value.ZJ, StickEnt.Shape.mJB2.Value.JB, 0);
            }
            else
            {
                jbzj = new JB_2ZJ(StickEnt.Shape.mJB.JB, StickEnt.Shape.mJB.ZJ1, StickEnt.Shape.mJB.JB, StickEnt.Shape.mJB.ZJ2);
            }
            return jbzj;
        }
        /// <summary>
        /// Takes the spacing pair from the same source GetJbZj prefers: the around when its ZJ1 is
        /// non-zero, and the shape's mJB otherwise. The mJB2 case is not used here.
        /// </summary>
        private int[] GetGuJinJianJu()
        {
            int[] results = new int[2];
            if (mAround.JBZJ.ZJ1 == 0)
            {
                results[0] = StickEnt.Shape.mJB.JJ1;
                results[1] = StickEnt.Shape.mJB.JJ2;
            }
            else
            {
                results[0] = mAround.JBZJ.JJ1;
                results[1] = mAround.JBZJ.JJ2;
            }
            return results;
        }


        #endregion

        protected CalculateGuJin(GuJinPosWithType[] pos, Arounds2 around, bool fout)
        {
            fOut = true;
            mPos = pos;
            mAround = around;
            fOut = fout;
        }
        /// <summary> 获取计算头骨筋的实例类</summary>
        /// <param name="tp"> 计算骨筋的形式 </param>
        /// <param name="pos"> 骨筋的定位 </param>
        /// <param name="around"> 计算骨筋的模型参数 </param>
        /// <param name="fout">是否计算外骨筋</param>
        /// <returns></returns>
        internal static CalculateGuJin GetCalcuType(int tp, GuJinPosWithType[] pos, Arounds2 around, bool fout)
        {
            // Mode 0 keeps all positions, 1 only non-core ones and 2 only core ones. Modes 3 and 4
            // give a single Bot entry, and -1 gives the Cha entry.
            if (tp == 0)
            {
                //计算全部
                return new AllOutPut(pos, around, fout);
            }
            else if (tp == 1)
            {
                //外计算指淋
                return new NoHeXinOutPut(pos, around, fout);
            }
            else if (tp == 2)
            {
                //核心外不计算指淋
                return new HeXinOutPut(pos, around, fout);
            }
            else if (tp == 3)
            {
                //无查要求的指淋做顶位 
                return new NoChaDingWei(pos, around, fout);
            }
            else if (tp == 4)
            {
                //改变接头 
                return new ChangeJieMianDingWei(pos, around, fout);
            }
            else if (tp == -1)
            {
                //计算查骨筋 
                return new CalculateChaGuJin(pos, around, fout);
            }
            // Any other mode yields null, so callers have to check the result before using it.
            return null;
        }

        /// <summary>
        /// Subclasses read mSetting inside GetGuJinList and AdjustGuJinList, so this must be called
        /// before them.
        /// </summary>
        internal void SetCalSetting(CalGuJinSetting setting)
        {
            mSetting = setting;
        }

        #region 计算骨筋数量
        /// <summary>
        /// Merges by IsSame. The first equal entry raises its mNum by one and gets AddGuJinNum with
        /// the new entry, which is then not stored. Only an entry with no match is appended, so the
        /// list keeps one entry per distinct kind.
        /// </summary>
        protected void AddGuJinToList(OutGuJin_Put gj, List<OutGuJin_Put> gujins)
        {
            bool f = false;
            for (int j = 0; j < gujins.Count; j++)
            {
                if (gj.IsSame(gujins[j]))
                {
                    gujins[j].mNum++;
                    gujins[j].AddGuJinNum(gj);
                    f = true;
                    break;
                }
            }
            if (!f)
            {
                gujins.Add(gj);
            }
        }
        //调整衡芯筋
        protected virtual void AdjustGuJinList(List<OutGuJin_Put> gujins)
        {
            // Adjusts only when rows exist and the grid's fGuJinTiaoZheng flag is on; the Count
            // check also keeps ChangeGuJinNum's last-row index from becoming -1.
            if (mSetting.mGuJinChange.Count > 0 && PillarForm.FloorGridView.fGuJinTiaoZheng)
            {
                int[] ints = GetGuJinJianJu();
                mSetting.ChangeGuJinNum(ints, gujins);
            }
        } 
        #endregion


        /// <summary>
        /// Seat 0 uses GetJbZj and passes whether the position is core, so mJB2 can apply. Other
        /// seats take the pair from OutPutGuJin.GetJbZj and use its JBZJ part. Position-based
        /// callers pass a count of 1, and the DingWei modes pass mDingWeiCount.
        /// </summary>
        protected OutGuJin_Put GetOutPutGuJin(GuJinPos posType, int count)
        {
            OutGuJin_Put gj = null;
            if (StickEnt.Shape.mJB.Seat == 0)
            {
                bool fHeXin = posType == GuJinPos.Core;
                JB_2ZJ jbzj = GetJbZj(fHeXin);
                gj = new OutGuJin_Put(mAround, posType, jbzj, fOut, count);
            }
            else
            {
                JB_ZJ_JJ jbzj = OutPutGuJin.GetJbZj(StickEnt.Shape, mAround, posType);

                gj = new OutGuJin_Put(mAround, posType, jbzj.JBZJ, fOut, count);
            }
            return gj;
        }

        internal abstract List<OutGuJin_Put> GetGuJinList();
    }

    /// <summary>计算全部骨筋</summary>
    class AllOutPut : CalculateGuJin
    {
        internal AllOutPut(GuJinPosWithType[] pos, Arounds2 around, bool fout)
            : base(pos, around, fout)
        {

        }
        /// <summary>外骨筋位置</summary>
        internal override List<OutGuJin_Put> GetGuJinList()
        {
            List<OutGuJin_Put> gujins = new List<OutGuJin_Put>();
            int z = ZhiShuiDis;
            // When z is at most 10, the first z positions are skipped, so z = 3 starts at mPos[3];
            // a z at most 10 but past the array's length reads no position at all. When z is above
            // 10, the loop starts at 0 and the check below skips positions whose mY is under z.
            for (int i = z <= 10 ? z : 0; i < mPos.Length; i++)
            {
                // Core positions are left out only when fHeXinNoNeiGu is set and fOut is false.
                if (mSetting.fHeXinNoNeiGu && mPos[i].mType == GuJinPos.Core && !fOut)
                {
                    continue;
                }
                if (z > 10 && mPos[i].mY < z)
                {
                    continue;
                }
                //外面正常计算
                OutGuJin_Put gj = GetOutPutGuJin(mPos[i].mType, 1);
                // Each kept position contributes a count of 1 and is merged into an equal entry
                // where one exists.
                AddGuJinToList(gj, gujins);
            }
            AdjustGuJinList(gujins);
            return gujins;
        }
    }
    /// <summary>不衡芯的骨筋计算</summary>
    class NoHeXinOutPut : CalculateGuJin
    {
        internal NoHeXinOutPut(GuJinPosWithType[] pos, Arounds2 around, bool fout)
            : base(pos, around, fout)
        {

        }
        /// <summary>外骨筋位置</summary>
        internal override List<OutGuJin_Put> GetGuJinList()
        {
            List<OutGuJin_Put> gujins = new List<OutGuJin_Put>();
            int z = ZhiShuiDis;
            for (int i = z <= 10 ? z : 0; i < mPos.Length; i++)
            {
                if (mSetting.fHeXinNoNeiGu && mPos[i].mType == GuJinPos.Core && !fOut)
                {
                    continue;
                }
                if (z > 10 && mPos[i].mY < z)
                {
                    continue;
                }
                // Uses the same filters as AllOutPut, but only non-core positions produce entries.
                if (mPos[i].mType != GuJinPos.Core)
                {
                    //因为没有衡芯不正常计算筋,需要特殊处理 
                    OutGuJin_Put gj = GetOutPutGuJin(mPos[i].mType, 1);
                    AddGuJinToList(gj, gujins);
                }
            }
            AdjustGuJinList(gujins);
            return gujins;
        }
    }
    /// <summary>计算骨筋里面衡芯的</summary>
    class HeXinOutPut : CalculateGuJin
    {
        internal HeXinOutPut(GuJinPosWithType[] pos, Arounds2 around, bool fout)
            : base(pos, around, fout)
        {

        }
        /// <summary>外骨筋位置</summary>
        internal override List<OutGuJin_Put> GetGuJinList()
        {
            List<OutGuJin_Put> gujins = new List<OutGuJin_Put>();
            int z = ZhiShuiDis;
            for (int i = z <= 10 ? z : 0; i < mPos.Length; i++)
            {
                if (mSetting.fHeXinNoNeiGu && mPos[i].mType == GuJinPos.Core && !fOut)
                {
                    continue;
                }
                if (z > 10 && mPos[i].mY < z)
                {
                    continue;
                }
                // The reverse of NoHeXinOutPut: only core positions produce entries.
                if (mPos[i].mType == GuJinPos.Core)
                {
                    //因为没有衡芯不正常计算筋,需要特殊处理 
                    OutGuJin_Put gj = GetOutPutGuJin(mPos[i].mType, 1);
                    AddGuJinToList(gj, gujins);
                }
            }
            AdjustGuJinList(gujins);
            return gujins;
        }
        /// <summary>
        /// Skips the base version's spacing match and applies just the last row with true.
        /// </summary>
        protected override void AdjustGuJinList(List<OutGuJin_Put> gujins)
        {
            //调整衡芯筋
            if (mSetting.mGuJinChange.Count > 0 && PillarForm.FloorGridView.fGuJinTiaoZheng)
            {
                mSetting.mGuJinChange[mSetting.mGuJinChange.Count - 1].ChangeGuJinNum(gujins, true);
            }
        }
    }
    /// <summary>世钢干层，没有网腰的底位计算筋</summary>
    class NoChaDingWei : CalculateGuJin
    {
        internal NoChaDingWei(GuJinPosWithType[] pos, Arounds2 around, bool fout)
            : base(pos, around, fout)
        {

        }
        /// <summary>外骨筋位置</summary>
        internal override List<OutGuJin_Put> GetGuJinList()
        {
            List<OutGuJin_Put> gujins = new List<OutGuJin_Put>();
            // Produces one Bot entry carrying mDingWeiCount only when the stick has no Cha bars;
            // mPos is not read and no adjustment runs.
            if (StickEnt.HasChaJin() == false)
            {
                //没有查筋
                OutGuJin_Put gj = GetOutPutGuJin(GuJinPos.Bot, mSetting.mDingWeiCount);
                gujins.Add(gj);
            }
            return gujins;
        }
    }
    /// <summary>世钢干层，改变接面后，计算筋</summary>
    class ChangeJieMianDingWei : CalculateGuJin
    {
        internal ChangeJieMianDingWei(GuJinPosWithType[] pos, Arounds2 around, bool fout)
            : base(pos, around, fout)
        {

        }
        /// <summary>外骨筋位置 </summary>
        internal override List<OutGuJin_Put> GetGuJinList()
        {
            List<OutGuJin_Put> gujins = new List<OutGuJin_Put>();
            if (StickEnt.HasChaJin() == false)
            {
                // Works like NoChaDingWei but also needs BotJieMianChange to be true; otherwise
                // the list stays empty.
                if (StickEnt.BotJieMianChange() == false)
                {
                    return gujins;
                }
                //没有查筋
                OutGuJin_Put gj = GetOutPutGuJin(GuJinPos.Bot, mSetting.mDingWeiCount);
                gujins.Add(gj);
            }
            return gujins;
        }
    }



    /// <summary>计算查骨筋</summary>
    class CalculateChaGuJin : CalculateGuJin
    {
        internal CalculateChaGuJin(GuJinPosWithType[] pos, Arounds2 around, bool fout)
            : base(pos, around, fout)
        {

        }

        /// <summary>查骨筋</summary>
        internal override List<OutGuJin_Put> GetGuJinList()
        {
            // The same high-16-bit value that ZhiShuiDis returns.
            int zs = (int)StickEnt.mGuJinDis >> 16;

            JB_2ZJ jbzj = GetJbZj(false);
            // A single Bot entry that starts at 0 and has its count built up in the steps below.
            OutGuJin_Put roweGj = new OutGuJin_Put(mAround, GuJinPos.Bot, jbzj, fOut, 0);
            if (zs <= 10)
            {
                roweGj.mNum = zs;
            }
            else
            {
                // Counts the leading positions whose mY is below zs and stops at the first one
                // that is not, so later positions are never counted even if they are lower.
                for (int i = 0; i < mPos.Length; i++)
                {
                    if (!(mPos[i].mY < zs))
                    {
                        break;
                    }
                    roweGj.mNum++;
                }
            }

            List<OutGuJin_Put> gujins = new List<OutGuJin_Put>();

            JB_ZJ jbzj1 = new JB_ZJ(jbzj.JB1, jbzj.ZJ1);
            // In this method the created object is used only for the GuJinOut_A type test further
            // down.
            OutTable.GuJinOutBase chagj = OutTable.GuJinOutBase.Create(roweGj.mPos, this.mAround,
                                                 jbzj1, roweGj.sBeiZhu,
                                                 roweGj.mNum, StickEnt.Floor.GuJinBaoHu, StickEnt.Floor.LaGouBaoHu,
                                                 fOut, 0, roweGj);
            // Saved before the DingWei and distance additions, so mZhiShuiNum keeps only the count
            // based on zs.
            roweGj.mZhiShuiNum = roweGj.mNum;
            // Adding the entry now still works, because the list holds the same object that the
            // later increments change.
            gujins.Add(roweGj);
            //增加底位调整
            if (roweGj.mZhiShuiNum == 0 && mSetting.mDingWeiCount > 0)
            {
                roweGj.mNum += mSetting.mDingWeiCount;
            }
            // The extra count applies only to outer calculation, when the stick has nothing below
            // it and the Cha object is not a GuJinOut_A.
            if (fOut && StickEnt.DownStickEnts() == null && !(chagj is OutTable.GuJinOut_A))
            {
                // Low 16 bits of mGuJinDis. Up to 50 the value itself is added, and 51 to 600 adds
                // 2. Above 600 the count is (d - 100) / 500 truncated plus 1, with one more if the
                // remainder past that is at least 300. Example: 1000 gives 2, and the remainder
                // 1000 - 100 - 500 = 400 is at least 300, so 3 is added; 700 gives 2 with
                // remainder 100, so 2 is added.
                int nGuJinDis = (int)StickEnt.mGuJinDis & 0xffff;
                int nAddCount = 0;
                if (nGuJinDis > 50)
                {
                    if (nGuJinDis <= 600)
                    {
                        nAddCount = 2;
                    }
                    else
                    {
                        int nAddNum = (int)((nGuJinDis - 100.0) / 500 + 1);
                        if (nGuJinDis - 100 - (nAddNum - 1) * 500 >= 300)
                        {
                            nAddNum++;
                        }
                        nAddCount = nAddNum;
                    }
                }
                else
                {
                    nAddCount = nGuJinDis;
                }
                roweGj.mNum += nAddCount;
            }

            return gujins;
        }
    } 
}
