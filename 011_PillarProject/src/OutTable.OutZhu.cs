/*
 * Builds one column entry of the output schedule and writes it out. The constructor takes the bar
 * list from the column's GetOutJins and builds the tie description. MergeZhu folds a matching
 * column into an existing entry by raising its count. ToTable writes the entry into a BookOutput
 * as a heading, optional images and rows. All merging must finish before ToTable, which reads
 * mJianShu into the heading and passes it to every bar and tie row. ToTable also sorts mJins and
 * mGuJin.mGuJins in place and calls RoundGuJinLength on GuJinOut_B ties, so it changes the entry
 * it writes.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using PillarOper;
namespace PillarProject
{
    public static partial class OutTable
    {
        /// <summary>
        /// One schedule entry: a column with its bars and ties, and mJianShu, the number of
        /// identical columns it stands for.
        /// </summary>
        internal class OutZhu
        {
            internal StickEntity mEnt;
            /// <summary>
            /// Starts at 1 for the column itself; each successful MergeZhu adds one.
            /// </summary>
            internal int mJianShu = 1;
            internal List<OutTable.OutJin> mJins;//需要交给上层出的一种柱子脚筋描述
            internal OutTable.OutGuJin mGuJin;//需要交给上层出的一种柱子箍筋描述

            internal string OutName
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // A non-empty BianHao is put in front: BianHao "3" and Name "KZ1" give "3#
                    // KZ1".
                    if (this.mEnt.BianHao != "")
                    {
                        return this.mEnt.BianHao +"# "+mEnt.Name;
                    }
                    return this.mEnt.Name;
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal OutZhu(StickEntity ent, bool fJieJin, bool fHeXinNoNeiGu, int widthChange, int outTp, int dingweiCount, List<GuJinNumChangeForm.RowData> gujinChange)
            {
                this.mJins = new List<OutTable.OutJin>();
                this.mEnt = ent;
                this.mJins = ent.GetOutJins(fJieJin);
                this.mGuJin = new OutTable.OutGuJin(ent, fJieJin, fHeXinNoNeiGu, widthChange, outTp, dingweiCount, gujinChange);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MergeZhu(OutTable.OutZhu zhu, bool fTu)
            {
                // Columns merge only with the same trimmed name, equal bar sets in both directions
                // and equal ties. A merge just increments mJianShu.
                if (zhu.OutName.Trim() != OutName.Trim())
                {
                    return false;
                }

                // fConnect marks bars paired during this call; both lists are reset first so that
                // marks left by earlier merge attempts with other entries do not count.
                this.mJins.ForEach(p => p.fConnect = false);
                zhu.mJins.ForEach(p => p.fConnect = false);
                for (int i = 0; i < mJins.Count; i++)
                {
                    for (int j = 0; j < zhu.mJins.Count; j++)
                    {
                        // Each bar here pairs with the first equal bar of zhu; if none is equal,
                        // the merge fails at once.
                        if (mJins[i].Equals(zhu.mJins[j]))
                        {
                            mJins[i].fConnect = zhu.mJins[j].fConnect = true;
                            break;
                        }
                    }
                    if (!mJins[i].fConnect)
                    {
                        return false;
                    }
                }
                // This pass catches bars that appear only in zhu, which the first loop never looks
                // for.
                for (int i = 0; i < zhu.mJins.Count; i++)
                {
                    if (!zhu.mJins[i].fConnect)
                    {
                        return false;
                    }
                }
                if (!mGuJin.IsSame(zhu.mGuJin))
                {
                    return false;
                }
                // Only one is added, whatever zhu's own mJianShu is: merging an entry that already
                // stands for 3 columns still adds 1.
                mJianShu++;
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ToTable(BookOutput book, bool fData, bool fJie, bool fTu, bool fHeXinNoNeiGu, bool fFanSi, int fanSiLen, bool fXuXian, int widthChange, int outTp)
            {

                // A bar counts only if its length is positive, so an entry whose bars are all
                // zero-length is treated as having no bars.
                bool fZongJin = false;
                for (int i = 0; i < mJins.Count; i++)
                {
                    if (mJins[i].Length > 0)
                    {
                        fZongJin = true;
                        break;
                    }
                }
                // Output types 2, 3 and 4 list ties only.
                if (outTp == 2 || outTp == 3 || outTp == 4)
                {
                    fZongJin = false;
                }
                // An entry with neither bars nor ties produces nothing, not even its name.
                if (!fZongJin)   
                {
                    if (this.mGuJin.mGuJins.Count == 0)  
                    {
                        return;
                    }
                }
                
                // Inner rectangle sizes are settled before sorting and before images and rows are
                // written, so all of them use the same figures.
                for (int i = 0; i < this.mGuJin.mGuJins.Count; i++)//内箍轮廓数据微调
                {
                    if (this.mGuJin.mGuJins[i] is GuJinOut_B)
                    {
                        (this.mGuJin.mGuJins[i] as GuJinOut_B).RoundGuJinLength(widthChange);
                    }
                }

                // Bars are ordered by larger diameter first, then longer length, then more bars.
                this.mJins.Sort((a, b) =>
                {
                    if (a.mJb.ZJ == b.mJb.ZJ)
                    {
                        if (a.Length == b.Length)
                        {
                            // The last key is the vertex count, so with equal diameter and length
                            // a bar with 4 vertices goes before one with 2.
                            return -a.Verts.Count.CompareTo(b.Verts.Count);
                        }
                        return -a.Length.CompareTo(b.Length);
                    }
                    return -((int)a.mJb.ZJ).CompareTo((int)b.mJb.ZJ);
                });
                // Straight ties go last. Among the rest, outer ties come first, then by note.
                this.mGuJin.mGuJins.Sort((a, b) =>
                {
                    bool fAPro = a.mBeiZhu.Contains("胡子筋");
                    bool fBPro = b.mBeiZhu.Contains("胡子筋");
                    if (fAPro == fBPro)
                    {
                        // Within a group, GuJinOut_A entries go after all other types because
                        // false orders before true; two GuJinOut_A entries compare as equal.
                        if (a is GuJinOut_A || b is GuJinOut_A)
                        {
                            return (a is GuJinOut_A).CompareTo(b is GuJinOut_A);
                        }
                        if (a.fOut == b.fOut)
                        {
                            return a.CompareBeiZhu(b);
                        }
                        if (a.fOut.CompareTo(b.fOut) == 0)
                        {
                            return -a.Count.CompareTo(b.Count);
                        }
                        return -a.fOut.CompareTo(b.fOut);
                    }
                    else
                    {
                        if (fAPro && !fBPro)
                        {
                            return 1;
                        }
                        return -1;
                    }
                });
                if (this.mJianShu > 1)
                {
                    // With mJianShu 3 and OutName "3# KZ1", the heading reads "3# KZ1 (第1到3个)".
                    book.Name = this.OutName + " (第1到" + this.mJianShu + "个)";
                }
                else
                {
                    book.Name = this.OutName;
                }
                if (fTu)
                {
                    // The image gets this entry after sorting and rounding, so it uses the same
                    // order and sizes as the rows below.
                    TableImage ti = new TableImage(this, fFanSi, fanSiLen, PillarProject.OutBook.__ImageRotate);
                    List<EImage> mGraphs = ti.GetOutPutImage(fZongJin);
                    foreach (EImage img in mGraphs)
                    {
                        book.AddImage(img);
                    }
                }

                if (this.mJianShu > 1)
                {
                    book.Name = this.OutName + " (第1到" + this.mJianShu + "个)";
                }
                else
                {
                    book.Name = this.OutName;
                }
                // Without fData the entry ends with its heading and images, and neither bar nor
                // tie rows are written.
                if (!fData)
                {
                    return;
                }

                if (outTp == 2 || outTp == 3 || outTp == 4)
                {

                }
                else
                {
                    int indexNumbered = 0;  //总序号计数
                    for (int i = 0; i < this.mJins.Count; i++)
                    {
                        // Zero-length bars are skipped, and only listed bars advance the number in
                        // the "筋号" note.
                        if (this.mJins[i].Length != 0)
                        {
                            book.Start();
                            string numsString = "";
                            if (fTu)
                            {
                                // With fTu the notes read "筋号1"、, "筋号2"、 and so on in the sorted
                                // order; without images numsString stays empty.
                                numsString = "\"筋号" + (++indexNumbered) + "\"、";
                            }
                            this.mJins[i].ToTable(book, this.mJianShu, fFanSi, fanSiLen, fXuXian, numsString);
                            book.End();
                        }
                    }
                }
                // Ties are written even when bar rows are skipped.
                mGuJin.ToTable(book, fJie, this.mJianShu, widthChange);
            }
        }
    }
}
