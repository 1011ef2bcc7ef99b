/*
 * Collects the GuJinOutBase entries for one side of a stick entity, merges equal entries into
 * counted ones, and writes them as rows of a BookOutput under a leading remark. The constructor
 * asks an OutPutGuJin for the upper or lower side. It expands each of that object's puts through
 * GetGuJinOutBase and passes every result to Add, which folds it into an existing entry when
 * EqualsJin matches with counts ignored. IsSame compares two collected sets through the fConnect
 * flags on their entries. ToTable writes one row per entry between book.Start and book.End and
 * blanks a count text that repeats the previous row's.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Grand;
using PillarOper;
namespace PillarProject
{
    public static partial class OutTable
    {
        internal class OutGuJin
        {
            /// <summary>
            /// Merged entries in insertion order. No two are equal under EqualsJin with fNum false,
            /// because duplicates have their mNum summed into the first match. ToTable writes the
            /// rows in this order.
            /// </summary>
            internal List<OutTable.GuJinOutBase> mGuJins;
            /// <summary>
            /// Remark prefix built in the constructor. ToTable puts it only on the first row, and
            /// only when fJie is set.
            /// </summary>
            private string mText = "";
            /// <summary>
            /// Stays -1 until the constructor copies mIncreaseCount. The extra remark is appended
            /// only when this is zero or more and fUp is set.
            /// </summary>
            private int mDaJieJiaGu = -1;

            #region
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void Add(OutTable.GuJinOutBase j)
            {
                // Linear search, so adding n entries costs O(n²) comparisons. Example: adding j
                // with mNum 2 that matches an entry with mNum 4 leaves that entry at 6, and j
                // itself is dropped.
                for (int i = 0; i < this.mGuJins.Count; i++)
                {
                    if (j.EqualsJin(this.mGuJins[i], false))
                    {
                        this.mGuJins[i].mNum += j.mNum;
                        return;
                    }
                }
                this.mGuJins.Add(j);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void Add(OutGuJin_Put gj, int mod, bool fNoHeXin, StickEntity ent, int widthChange)
            {
                // Core entries that are not outer are skipped when fNoHeXin is set. Outer core
                // entries still pass.
                if (fNoHeXin && gj.mPos == GuJinPos.Core && !gj.fOut)
                {
                    return;
                }
                // One put can yield several entries, and widthChange is forwarded so they can be
                // sized from it.
                List<OutTable.GuJinOutBase> outs = gj.GetGuJinOutBase(widthChange);
                for (int i = 0; i < outs.Count; i++)
                {
                    GuJinOutBase j = outs[i];
                    // Mode 1 keeps entries only when the put itself is outer. Mode 2 drops
                    // GuJinOut_A entries. Any other value keeps all of them, and the constructor
                    // passes 0.
                    if (mod == 1)
                    {
                        if (gj.fOut)
                        {
                            this.Add(j);
                        }
                    }
                    else if (mod == 2)
                    {
                        if (!(j is OutTable.GuJinOut_A))
                        {
                            this.Add(j);
                        }
                    }
                    else
                    {
                        this.Add(j);
                    }
                }
            }
            #endregion
            
            /// <summary>
            /// Counts the values of an ascending ds that lie before or from the first value
            /// reaching height. fUp false gives the count before it and fUp true the count from it.
            /// Example: ds {100,200,300} with height 150 gives 1 for fUp false and 2 for fUp true.
            /// When no value reaches height it returns 0 for fUp false and ds.Length for fUp true.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private int GetCount(int height, double[] ds, bool fUp)
            {
                for (int i = 0; i < ds.Length; i++)
                {
                    if (ds[i] >= height)
                    {
                        if (!fUp)
                        {
                            return i;
                        }
                        return ds.Length - i;
                    }
                }
                if (!fUp)
                {
                    return 0;
                }
                return ds.Length;
            }
            /// <summary>
            /// Builds the entries for one side of ent. fUp selects the upper OutPutGuJin, otherwise
            /// the lower one. The lower side is skipped when ent has sticks below it and none of
            /// its shape vertices reports a positive GetChaJin on its floor. After that early
            /// return mGuJins is empty and mText holds only the height prefix.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal OutGuJin(StickEntity ent, bool fUp, bool fHeXinNoNeiGu, int widthChange, int outTp, int dingweiCount, List<GuJinNumChangeForm.RowData> gujinChange)
            {
                this.mGuJins = new List<OutTable.GuJinOutBase>();
                JB_2ZJ_2JJ jb = ent.Shape.mJB;
                // The prefix is built before any early return, so even an empty set carries the
                // height text.
                this.mText = this.GetPreBeiZhuString(ent);
                if (fUp)
                {
                    OutPutGuJin up = new OutPutGuJin(ent, true, outTp, dingweiCount, gujinChange, fHeXinNoNeiGu);
                    // Kept for the remark appended at the end of the constructor.
                    this.mDaJieJiaGu = up.mIncreaseCount;
                    for (int i = 0; i < up.mJins.Count; i++)
                    {
                        this.Add(up.mJins[i], 0, fHeXinNoNeiGu, ent, widthChange);
                    }
                }
                else
                {
                    List<StickEntity> downs = ent.DownStickEnts();
                    // With no stick below, the lower set is always built. The GetChaJin check
                    // applies only when a lower stick exists.
                    if (downs != null && downs.Count > 0)
                    {
                        bool fHasCha = false;
                        for (int i = 0; i < ent.Shape.mVerts.Length; i++)
                        {
                            int cha = ent.Shape.mVerts[i].GetChaJin(ent.Floor);
                            if (cha > 0)
                            {
                                fHasCha = true;
                                break;
                            }
                        }
                        // No vertex has a positive value, so the lower set stays empty.
                        if (!fHasCha)
                        {
                            return;
                        }
                    }
                    OutPutGuJin down = new OutPutGuJin(ent, false, outTp, dingweiCount, gujinChange, fHeXinNoNeiGu);
                    this.mDaJieJiaGu = down.mIncreaseCount;
                    for (int i = 0; i < down.mJins.Count; i++)
                    {
                        this.Add(down.mJins[i], 0, fHeXinNoNeiGu, ent,
                            widthChange);
                    }
                }
                // Only the upper set gets this remark. For the lower side mDaJieJiaGu is stored
                // but not written.
                if (PillarForm.FloorGridView.fDaJieJiaGu) //大截间加箍
                {
                    if (this.mDaJieJiaGu >= 0)
                    {
                        if (fUp)
                        {
                            this.mText += "\r\n大截间加箍:" + mDaJieJiaGu + "道";
                        }
                    }
                }
            }
            /// <summary>
            /// Example: Height 3000 and BeamHeight 500 give the height text, a dash, 500, the label
            /// and a CRLF. With BeamHeight 0 the dash and beam part are left out.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private string GetPreBeiZhuString(StickEntity ent)
            {
                string str = "高=H=" + ent.Height;
                if (ent.BeamHeight > 0)
                {
                    str = str + "-" + ent.BeamHeight + "筒身: \r\n";
                }
                else
                {
                    str = str + "筒身: \r\n";
                }
                return str;
            }
            /// <summary>
            /// Clears fConnect on both sets first; otherwise flags left over from an earlier
            /// comparison would count as matches. These flags live on the entries, so two
            /// comparisons must not run over the same entries at once.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsSame(OutGuJin gujin)
            {
                this.mGuJins.ForEach(p => p.fConnect = false);
                gujin.mGuJins.ForEach(p => p.fConnect = false);
                // Each entry of this set claims the first entry of gujin that EqualsJin matches
                // with counts, so mNum must agree too. An entry of gujin already claimed can be
                // claimed again. The second loop only checks that every entry of gujin was reached
                // at least once.
                for (int i = 0; i < this.mGuJins.Count; i++)
                {
                    for (int j = 0; j < gujin.mGuJins.Count; j++)
                    {
                        if (this.mGuJins[i].EqualsJin(gujin.mGuJins[j], true))
                        {
                            this.mGuJins[i].fConnect = gujin.mGuJins[j].fConnect = true;
                            break;
                        }
                    }
                    if (!this.mGuJins[i].fConnect)
                    {
                        return false;
                    }
                }
                // Any unreached entry of gujin makes the sets differ. Two empty sets compare
                // equal.
                for (int i = 0; i < gujin.mGuJins.Count; i++)
                {
                    if (!gujin.mGuJins[i].fConnect)
                    {
                        return false;
                    }
                }
                return true;
            }
            /// <summary>
            /// strCache holds the last count text or status written, so a value equal to it is
            /// blanked rather than shown again on the next row.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ToTable(BookOutput book, bool fJie, int jianshu, int widthChange)
            {
                string strCache = "";
                for (int i = 0; i < this.mGuJins.Count; i++)
                {
                    book.Start();

                    // fJie rows carry the entry's count text from GetNumString plus its own
                    // remark. mText is prepended only on row 0.
                    if (fJie)
                    {
                        string numsString = this.mGuJins[i].GetNumString();
                        if (numsString == strCache)
                        {
                            numsString = "";
                        }
                        else
                        {
                            strCache = numsString;
                        }
                        if (i == 0)
                        {
                            book.BeiZhu = this.mText + numsString + this.mGuJins[i].mBeiZhu;
                        }
                        else
                        {
                            book.BeiZhu = numsString + this.mGuJins[i].mBeiZhu;
                        }
                    }
                    else
                    {
                        // Without fJie only row 0 gets a status, and later rows get an empty
                        // remark. An outer entry shows a fixed label with OutBook.__Fixed.
                        // Otherwise mSelfNum is split against mZhiShuiNum when that is positive,
                        // else against mDingWeiCount. Example: mSelfNum 20 and mDingWeiCount 2
                        // show 18 and 2.
                        string status = "";
                        if (i == 0)
                        {
                            {
                                if (this.mGuJins[i].fOut)
                                {
                                    status = "外箍:" + PillarProject.OutBook.__Fixed;
                                }
                                else if (this.mGuJins[i].mZhiShuiNum > 0)
                                {
                                    status = "钢箍(含长圈) " + (this.mGuJins[i].mSelfNum - this.mGuJins[i].mZhiShuiNum) + "长圈" + this.mGuJins[i].mZhiShuiNum;
                                }
                                else
                                {
                                    status = "钢箍(含长圈) " + (this.mGuJins[i].mSelfNum - this.mGuJins[i].mDingWeiCount) + "定位" + this.mGuJins[i].mDingWeiCount;
                                }
                            }
                            if (status == strCache)
                            {
                                status = "";
                            }
                            else
                            {
                                strCache = status;
                            }
                        }
                        book.BeiZhu = status;
                    }
                    // Each entry fills the shape fields of the current row before End closes it.
                    this.mGuJins[i].ToTable(book, fJie, jianshu);
                    book.End();
                }
            }
        }
    }
}
