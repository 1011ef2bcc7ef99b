/*
 * Gathers stick entities into OutZhu rows, merging each new row into the first existing one that
 * accepts it. It then sorts the rows by OutName and writes them all into one Grand.BookOutput
 * before SendOut. The constructor fixes the output options, Add wraps each entity with them, and
 * BookOutput must come after all Add calls because it sorts and sends everything gathered.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PillarOper;
using Grand;
namespace PillarProject
{
    public static partial class OutTable
    {
        public class OutBook
        {
            #region 属性
            private bool isJie;
            private bool isTu;
            private bool isData;
            private bool fHeXinNoNeiGu;
            private bool fFengDingXuXian;
            private bool fFengDingFanSi;
            private int mFanSiLen;
            private int mWidthChange;
            #endregion
            private List<OutTable.OutZhu> Zus;

            private int mOutTp;
            private List<GuJinNumChangeForm.RowData> mGuJinChange;
            private int mDingWeiCount;
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal OutBook(bool isdt, bool ist, bool istu, bool fHeXinNoNeiGu, PillarFloor floor, int outTp, int dingweiCount, List<GuJinNumChangeForm.RowData> gujinChange)
            {
                // The parameters map as ist to isJie, istu to isTu and isdt to isData.
                this.isJie = ist;
                this.isTu = istu;
                this.isData = isdt;
                this.Zus = new List<OutTable.OutZhu>();
                this.fHeXinNoNeiGu = fHeXinNoNeiGu;
                // These three start off and are not changed in this class, so ToTable receives
                // false, false and 0 for them.
                this.fFengDingXuXian = false;
                this.fFengDingFanSi = false;
                this.mFanSiLen = 0;
                // The width change is read from the floor's building once, and every OutZhu built
                // by Add uses it.
                this.mWidthChange = floor.Building.mWidthChange;
                this.mOutTp = outTp;
                this.mGuJinChange = gujinChange;
                this.mDingWeiCount = dingweiCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Add(StickEntity z)
            {
                this.Add(new OutTable.OutZhu(z, this.isJie, this.fHeXinNoNeiGu, this.mWidthChange, this.mOutTp, this.mDingWeiCount, this.mGuJinChange));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void Add(OutTable.OutZhu z)
            {
                bool fSame = false;
                for (int i = 0; i < this.Zus.Count; i++)
                {
                    // MergeZhu both decides and performs the merge. The first row that accepts z
                    // absorbs it, and z becomes a new row only when none does.
                    if (this.Zus[i].MergeZhu(z, this.isTu))
                    {
                        fSame = true;
                        break;
                    }
                }
                if (!fSame)
                {
                    this.Zus.Add(z);
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void BookOutput()
            {
                Grand.BookOutput book = new Grand.BookOutput();
                // Rows are sorted with Grand.Text.SortText on OutName, so the output order does
                // not depend on the order of Add calls.
                this.Zus.Sort((a, b) =>
                {
                   return Grand.Text.SortText(a.OutName, b.OutName);
                });
                for (int i = 0; i < this.Zus.Count; i++)
                {
                    this.Zus[i].ToTable(book, this.isData, this.isJie, this.isTu, this.fHeXinNoNeiGu, this.fFengDingFanSi, this.mFanSiLen, this.fFengDingXuXian, this.mWidthChange, this.mOutTp);
                }
                book.SendOut();
            }
        }
    }
}
