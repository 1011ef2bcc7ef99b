/*
 * Builds one vertical bar row for a stick entity from a VertSteel and its neighbours in the sticks
 * above and below, and writes it to a BookOutput. The constructor works out the bar spec, a length
 * that may be a packed pair, and packed end values for bottom and top. SetDuanBu and SetJieTou
 * then replace ends with joint data from neighbouring steels. Equals decides whether two rows can
 * be merged, and ToTable with DuanBuToTable turns the packed fields into lengths and end labels.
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
        internal class OutJin
        {
            #region 属性
            /// <summary>
            /// mLengthOri is either a plain length with its top four bits zero, or 0x10000000 plus
            /// two 14-bit lengths. Length returns their sum, so each part must stay below 16384.
            /// Example: parts 300 and 1200 give 1500.
            /// </summary>
            internal int Length
            {
                [MethodImpl(MethodImplOptions.NoInlining)] get
                {
                    int type = this.mLengthOri >> 28;
                    if (type == 0)
                    {
                        return this.mLengthOri;
                    }
                    int len1 = (this.mLengthOri >> 14) & 0x3FFF;
                    int len2 = this.mLengthOri & 0x3FFF;
                    return len1 + len2;
                }
            }
            /// <summary>
            /// Returns the low 28 bits only for a plain value. A typed joint value gives 0.
            /// </summary>
            internal int BotGou
            {
                [MethodImpl(MethodImplOptions.NoInlining)] get
                {
                    int type = this.mBotGou >> 28;
                    if (type > 0)
                    {
                        return 0;
                    }
                    return this.mBotGou & 0xFFFFFFF;
                }
            }
            /// <summary>
            /// A negative mTopGou shifts to type -1 and so passes the type test. The sign is kept
            /// on the low 28 bits of its magnitude, so -500 returns -500.
            /// </summary>
            internal int TopGou
            {
                [MethodImpl(MethodImplOptions.NoInlining)] get
                {
                    int type = this.mTopGou >> 28;
                    if (type > 0)
                    {
                        return 0;
                    }
                    int topGou = this.mTopGou;
                    if (topGou < 0)
                    {
                        topGou = -topGou;
                        return -(topGou & 0xFFFFFFF);
                    }
                    return topGou & 0xFFFFFFF;
                }
            }
            /// <summary>
            /// Raw top bits; a negative field gives -1.
            /// </summary>
            internal int BotType
            {
                [MethodImpl(MethodImplOptions.NoInlining)] get
                {
                    return this.mBotGou >> 28;
                }
            }
            internal int TopType
            {
                [MethodImpl(MethodImplOptions.NoInlining)] get
                {
                    return this.mTopGou >> 28;
                }
            }
            /// <summary>
            /// Keeps each distinct mPoint of Verts in order, using Contains and therefore Pointf's
            /// equality.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal List<Pointf> GetVertPoints()
            {
                List<Pointf> po = new List<Pointf>();
                for (int i = 0; i < this.Verts.Count; i++)
                {
                    bool fHas = false;
                    for (int j = 0; j < po.Count; j++)
                    {
                        if (po.Contains(this.Verts[i].mPoint))
                        {
                            fHas = true;
                        }
                    }
                    if (!fHas)
                    {
                        po.Add(this.Verts[i].mPoint);
                    }
                }
                return po;
            }
            #endregion

            /// <summary>
            /// The steel as given. steelCopy in the constructor is a clone whose spec can be raised
            /// without changing this one.
            /// </summary>
            private VertSteel mOriSteel;
            private int mBotGou, mLengthOri;
            /// <summary>
            /// For joint rows this holds the GetChaJin value, otherwise the steel length. SetDuanBu
            /// branches on whether it is zero.
            /// </summary>
            internal int mOtherLength;
            private int mTopGou;
            internal JB_ZJ mJb;
            internal List<VertSteel> Verts;
            internal bool fAutoZj;
            /// <summary>
            /// Stays -1 unless a lower diameter differs. It is then put before the type-2 bottom
            /// label and compared in Equals when both bottoms are type 2.
            /// </summary>
            private int mDnZj;
            private bool fJieJin;
            internal bool fConnect;
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal OutJin(VertSteel steelOri, bool fJieJin, StickEntity ent)
            {
                this.Verts = new List<VertSteel>();
                this.fAutoZj = true;
                this.mDnZj = -1;
                this.mOriSteel = steelOri;
                // Joint type 6 on this floor changes the length, spec and end rules below.
                bool fJieShu = steelOri.GetJieType(ent.Floor) == 6;
                bool bitou = false;
                this.fJieJin = fJieJin;
                VertSteel steelCopy = steelOri.Clone();
                List<StickEntity> downEnts = ent.DownStickEnts();
                List<StickEntity> upEnts = ent.UpStickEnts();
                // Neighbour steels are searched in the adjacent sticks within distance 5.
                VertSteel uStelFound = steelCopy.GetUpSteel(upEnts, 5);
                VertSteel dnStel = steelCopy.GetDnSteel(downEnts, 5);
                VertSteel dnStelCopy = null;
                if (dnStel != null)
                {
                    dnStelCopy = dnStel.Clone();
                }
                // The lower copy never reports a smaller ZJ than this steel.
                if (dnStelCopy != null && dnStelCopy.JB.ZJ < (int)steelOri.JB.ZJ)
                {
                    dnStelCopy.JB.ZJ = steelOri.JB.ZJ;
                }
                // bitou is set when the upper steel also has joint type 6 on its own floor. Joint
                // rows then take that steel's length and top end.
                if (uStelFound != null && uStelFound.GetJieType(uStelFound.GetStickEntity().Floor) == 6)
                {
                    bitou = true;
                }
                // Joint rows, and type-6 rows, take the upper steel's ZJ when it is larger, since
                // fAutoZj was just set true.
                if (fJieJin || (!fJieJin && fJieShu))
                {
                    if (this.fAutoZj && uStelFound != null)
                    {
                        int gap = (int)uStelFound.JB.ZJ - (int)steelCopy.JB.ZJ;
                        if (gap > 0)
                        {
                            steelCopy.JB.ZJ = uStelFound.JB.ZJ;//打头入桩
                        }
                    }
                }
                this.Verts.Add(steelCopy);

                // For a joint row, a nonzero length gets the joint length added and type 6 zeroes
                // the length. bitou then adds the upper steel's length, and mOtherLength keeps
                // GetChaJin.
                if (fJieJin)
                {
                    int chaJin = this.mOriSteel.GetChaJin(ent.Floor);
                    int jieType = this.mOriSteel.GetJieType(ent.Floor);
                    this.mLengthOri = this.mOriSteel.GetLength(ent);
                    if (this.mLengthOri != 0)
                    {
                        this.mLengthOri += this.mOriSteel.GetJieLength(ent.Floor, this.mOriSteel.JB);
                    }
                    if (jieType == 6)
                    {
                        this.mLengthOri = 0;
                    }
                    if (bitou)    //对头碰头
                    {
                        this.mLengthOri += uStelFound.GetLength(uStelFound.GetStickEntity());
                    }
                    this.mOtherLength = chaJin;
                }
                else
                {
                    // Other rows start from GetChaJin, and set is that value minus DisBot.
                    this.mLengthOri = this.mOriSteel.GetChaJin(ent.Floor);
                    int set = this.mLengthOri - this.mOriSteel.DisBot;
                    int jieType = this.mOriSteel.GetJieType(ent.Floor);
                    if (jieType == 6)
                    {
                        this.mLengthOri += this.mOriSteel.GetLength(ent);
                        if (steelCopy.JB2.ZJ < (int)steelCopy.JB.ZJ)
                        {
                            steelCopy.JB2.ZJ = steelCopy.JB.ZJ;
                        }
                    }
                    // A lower steel whose GetWanGouLen with true is zero clears the length, and
                    // ToTable then writes nothing for this row.
                    if (dnStelCopy != null && dnStelCopy.GetWanGouLen(dnStelCopy.GetStickEntity().Floor, true) == 0)
                    {
                        this.mLengthOri = 0;
                    }

                    // Packs the length into set and root when set is positive and root is
                    // positive. Example: GetChaJin 800 and DisBot 300 give set 500 and root 300,
                    // packed with Length 800. A type-6 addition goes into root.
                    int root = this.mLengthOri - set;
                    if (root > 0 && this.mLengthOri > root)
                    {
                        this.mLengthOri = 0x10000000 + (set << 14) + root;
                    }
                    // The joint length is added to mOtherLength only when this row has no length.
                    if (this.Length > 0)
                    {
                        this.mOtherLength = this.mOriSteel.GetLength(ent);
                    }
                    else
                    {
                        this.mOtherLength = this.mOriSteel.GetLength(ent) + this.mOriSteel.GetJieLength(ent.Floor, this.mOriSteel.JB);
                    }
                }

                // Joint rows use the possibly raised JB. They record mDnZj when the lower steel,
                // or else JB2, has a different ZJ; other rows use JB2.
                if (fJieJin)
                {
                    this.mJb = steelCopy.JB;
                    if (dnStelCopy != null)
                    {
                        if (this.mJb.ZJ != dnStelCopy.JB.ZJ)
                        {
                            this.mDnZj = (int)dnStelCopy.JB.ZJ;
                        }
                    }
                    else
                    {
                        if (this.mJb.ZJ != steelCopy.JB2.ZJ)
                        {
                            this.mDnZj = (int)steelCopy.JB2.ZJ;
                        }
                    }
                }
                else
                {
                    this.mJb = steelCopy.JB2;
                }
                // Both ends start from GetWanGouLen. SetDuanBu may later replace them with packed
                // joint values.
                this.mTopGou = this.mOriSteel.GetWanGouLen(ent.Floor, true);

                if (bitou)   //对头碰头
                {
                    if (fJieJin)
                    {
                        this.mTopGou = uStelFound.GetWanGouLen(uStelFound.GetStickEntity().Floor, true);
                    }
                }
                this.mBotGou = this.mOriSteel.GetWanGouLen(ent.Floor, false);
                if (this.mTopGou != 0 || this.mBotGou != 0)
                {

                    // When both ends are nonzero, the top's sign records whether the two had the
                    // same sign (positive) or not (negative). The bottom is then stored positive,
                    // and joint rows without type 6 drop it.
                    if (this.mTopGou != 0 && this.mBotGou != 0)
                    {
                        if ((this.mTopGou > 0) == (this.mBotGou > 0))
                        {
                            this.mTopGou = Math.Abs(this.mTopGou);
                        }
                        else
                        {
                            this.mTopGou = -Math.Abs(this.mTopGou);
                        }
                    }
                    this.mBotGou = Math.Abs(this.mBotGou);
                    if (fJieJin && !fJieShu)
                    {
                        this.mBotGou = 0;
                    }
                }

                // The bottom is set first. The top is taken from the upper steel's stick when
                // bitou holds for a joint row, else from this stick's upper neighbours.
                this.SetDuanBu(steelCopy, ent, downEnts, fJieJin, false, this.fAutoZj);
                if (bitou)
                {
                    if (fJieJin)
                    {
                        this.SetDuanBu(uStelFound, uStelFound.GetStickEntity(), uStelFound.GetStickEntity().UpStickEnts(), fJieJin, true, this.fAutoZj);
                        return;
                    }
                }
                this.SetDuanBu(steelCopy, ent, upEnts, fJieJin, true, this.fAutoZj);
            }
            /// <summary>
            /// Packs the joint type of stl on the floor at yValue into the bits from 28 up, with
            /// the joint length below. Example: type 2 with length 600 gives 0x20000258.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void SetJieTou(VertSteel stl, int yValue, bool fTop)
            {
                PillarFloor floor = PillarProject.PillarForm.FloorGridView.GetFloorFromY(yValue);
                int jieType = stl.GetJieType(floor);
                int jieLength = stl.GetJieLength(floor, stl.JB);
                if (fTop)
                {
                    this.mTopGou = (jieType << 28) + jieLength;
                }
                else
                {
                    this.mBotGou = (jieType << 28) + jieLength;
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void SetDuanBu(VertSteel stl, StickEntity ent, List<StickEntity> ents, bool fJieJin, bool fTop, bool fAutoZj)
            {
                Pointf pt = stl.mPoint + stl.Move;
                bool fJieShu = this.mOriSteel.GetJieType(ent.Floor) == 6;
                // Joint rows, and type-6 tops, take joint data from neighbours. A top that already
                // has a nonzero value keeps it.
                if (fJieJin || (!fJieJin &&  fJieShu &&  fTop))
                {
                    if (fTop && Math.Abs(this.mTopGou) > 0)
                    {
                        return;
                    }
                    if (fTop && ents != null)
                    {
                        // The sum of DisBot, mDisFloor, floor Level and the bar length picks the
                        // floor that SetJieTou reads.
                        int yValue = stl.DisBot + ent.mDisFloor + ent.Floor.Level + stl.GetLength(ent);
                        int disMin = 5;
                        VertSteel uStelFound = stl.GetUpSteel(ents, disMin);
                        if (uStelFound != null)
                        {
                            this.SetJieTou(uStelFound, yValue, true);
                        }
                            
                        return;
                    }
                    // A bottom with no second length takes this steel's own joint whether or not a
                    // lower steel is found. A larger lower ZJ goes to mDnZj.
                    if (!fTop && ents != null && this.mOtherLength == 0)
                    {
                        int yValue = stl.DisBot + ent.mDisFloor + ent.Floor.Level;
                        int disMin = 5;
                        VertSteel dnSteel = stl.GetDnSteel(ents, disMin);
                        if (dnSteel != null)
                        {
                            this.SetJieTou(this.mOriSteel, yValue, false);
                            if (stl.JB.ZJ < (int)dnSteel.JB.ZJ)
                            {
                                this.mDnZj = (int)dnSteel.JB.ZJ;
                            }
                        }
                        else
                        {
                            this.SetJieTou(this.mOriSteel, yValue, false);
                        }
                        return;
                    }
                    if (!fTop && this.mOtherLength > 0)
                    {
                        int yValue = stl.DisBot + ent.mDisFloor + ent.Floor.Level;
                        this.SetJieTou(this.mOriSteel, yValue, false);
                        return;
                    }
                }
                else if (fTop)
                {
                    // Tops of other rows use the base height. A second length above 10 without
                    // type 6 takes this steel's own joint, otherwise the upper steel's joint is
                    // used when one is found.
                    int yValue = stl.DisBot + ent.mDisFloor + ent.Floor.Level;
                    if (this.mOtherLength > 10 && !fJieShu)
                    {
                        this.SetJieTou(this.mOriSteel, yValue, true);
                        return;
                    }
                    if (ents != null || fJieShu)
                    {
                        int disMin = 5;
                        VertSteel uStelFound = stl.GetUpSteel(ents, disMin);
                        if (uStelFound != null)
                        {
                            this.SetJieTou(uStelFound, yValue, true);
                        }
                        return;
                    }
                }
            }

            /// <summary>
            /// Rows are equal when length, raw bottom, signed TopGou, both types and spec match.
            /// mDnZj only counts when both bottoms are type 2.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool Equals(object obj)
            {
                if (obj is OutJin)
                {
                    OutJin jin = obj as OutJin;
                    if (jin.Length != this.Length ||
                        jin.mBotGou != this.mBotGou ||
                        jin.TopGou != this.TopGou ||
                        jin.TopType != this.TopType ||
                        jin.BotType != this.BotType ||
                        jin.mJb != this.mJb ||
                        (this.mDnZj != jin.mDnZj && this.BotType == 2 && jin.BotType == 2))
                    {
                        return false;
                    }
                    return true;
                }
                return base.Equals(obj);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ToTable(BookOutput book, int jianshu, bool fFanSi, int fanSiLen, bool fXuXian, string beizhu)
            {
                // A zero-length row writes nothing to the book.
                if (this.Length == 0)
                {
                    return;
                }
                book.JBZJ = (JB_2ZJ)this.mJb.ToString();
                // The count is the number of steels gathered into this row.
                book.SL = this.Verts.Count;
                book.JSL = jianshu;
                if (!this.fJieJin && this.BotGou > 0 && this.TopGou == 0 && PillarProject.PillarForm.FloorGridView.fChaJinNoYanShen)
                {
                    book.BeiZhu = "短部大于柱子长度，按柱子长度出";
                }
                book.BeiZhu = beizhu;
                // A negative top shifts to type -1, which is treated as plain. Its low bits are
                // nonzero, so it also gives the dashed type when fXuXian is on.
                int topType = this.mTopGou >> 28;
                if (topType == -1)
                {
                    topType = 0;
                }
                int topLength = this.mTopGou & 0xFFFFFFF;
                if (fXuXian && topType == 0 && topLength > 0)
                {
                    book.TypeString = "虚弯";
                }

                // A packed length is written as two parts rounded by mChangDuRound, followed by a
                // joint marker. A plain length is written as one rounded value.
                int con = this.mLengthOri >> 28;
                int round = PillarForm.FloorGridView.mChangDuRound;
                if (con == 0)
                {
                    book.AddLength(Rounding.Round(this.Length, round), 0);
                }
                else
                {
                    int len1 = (this.mLengthOri >> 14) & 0x3FFF;
                    int len2 = this.mLengthOri & 0x3FFF;
                    book.AddLength(Rounding.Round(len1, round), 0);
                    book.AddLength(Rounding.Round(len2, round), 0);
                    book.AddJentou("接头", 0);
                }

                // The top is passed as a positive value, and DuanBuToTable reads its sign from
                // mTopGou itself.
                int topLen = this.mTopGou;
                int botLen = this.mBotGou;
                if (this.mTopGou < 0)
                {
                    topLen = -this.mTopGou;
                }
                this.DuanBuToTable(botLen, true, book, fFanSi, fanSiLen);
                this.DuanBuToTable(topLen, false, book, fFanSi, fanSiLen);

            }
            /// <summary>
            /// Text-only form of an end label. It reads the type from the absolute raw value; plain
            /// values give empty text, and only type 2 gives a top label.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string GetDuanBuString(bool fLeft, bool fFanSi, int fanSiLen)
            {
                int len = Math.Abs(this.mBotGou);
                if (!fLeft)
                {
                    len = Math.Abs(this.mTopGou);
                }
                int type = len >> 28;
                int length = len & 0xFFFFFFF;
                if (type == 0)
                {
                    return "";
                }
                if (type == 1)
                {
                    if (fLeft)
                    {
                        return "丢";
                    }
                }
                else if (type == 2)
                {
                    if (fLeft)
                    {
                        if (fFanSi && Math.Abs(this.TopGou) > fanSiLen)
                        {
                            return "黑皮";
                        }
                        return "大";
                    }
                    else
                    {
                        if (fFanSi && Math.Abs(this.TopGou) > fanSiLen)
                        {
                            return "脊黑";
                        }
                        return "脊大";
                    }
                }
                else if (type == 3)
                {
                    if (fLeft)
                    {
                        return "短" + length;
                    }
                }
                else if (type == 4)
                {
                    if (fLeft)
                    {
                        return "外" + length;
                    }
                }
                else if (type == 5)
                {
                    if (fLeft)
                    {
                        return "耳" + length;
                    }
                }
                return "";
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void DuanBuToTable(int len, bool fLeft, BookOutput book, bool fFanSi, int fanSiLen)
            {

                // For plain or type-6 ends, a positive bottom gives a length label, and a top
                // above 10 gives one of two labels chosen by the sign of mTopGou. Example: mTopGou
                // -300 arrives as 300 and takes the second label.
                int type = len >> 28;
                int length = len & 0xFFFFFFF;
                if (type == 0 || type == 6)
                {
                    if (fLeft && length > 0)
                    {
                        book.SetLwg("短", new int[] { length });
                        return;
                    }

                    if (!fLeft)
                    {
                        if (this.mTopGou > 0)
                        {
                            if (length > 10)
                            {
                                book.SetRwg("短", new int[] { length });
                                return;
                            }
                        }
                        else if (this.mTopGou < 0)
                        {
                            if (length > 10)
                            {
                                book.SetRwg("耳", new int[] { length });  //不能用短
                                return;
                            }
                        }

                    }
                }
                else if (type == 1)//丢
                {
                    if (fLeft)
                    {
                        book.SetLwg("丢", new int[] { });
                        return;
                    }

                }
                else if (type == 2)
                {
                    // A type-2 bottom label is swapped when fFanSi is on and the top exceeds
                    // fanSiLen. mDnZj is put in front unless it is -1, so 25 gives 25 followed by
                    // the label.
                    if (fLeft)
                    {
                        string str = "大";
                        if (fFanSi && Math.Abs(this.TopGou) > fanSiLen)
                        {
                            str = "黑皮";
                        }
                        string discount = (this.mDnZj == -1) ? str : this.mDnZj + str;
                        book.SetLwg(discount, new int[] { });
                        return;
                    }
                    else
                    {
                        if (fFanSi && Math.Abs(this.TopGou) > fanSiLen)
                        {
                            book.SetRwg("脊黑", new int[] { });
                            return;
                        }
                        book.SetRwg("脊大", new int[] { });
                        return;
                    }
                }
                else
                    if (type == 3)
                    {
                        // Types 3 to 5 label only the bottom, with the length appended to the
                        // text. A top of these types writes nothing.
                        if (fLeft)
                        {
                            book.SetLwg("短" + length, new int[] { });
                            return;
                        }

                    }
                    else if (type == 4)
                    {
                        if (fLeft)
                        {
                            book.SetLwg("外" + length, new int[] { });
                            return;
                        }

                    }
                    else if (type == 5)
                    {
                        if (fLeft)
                        {
                            book.SetLwg("耳" + length, new int[] { });
                            return;
                        }

                    }
            }
        }
    }
}
