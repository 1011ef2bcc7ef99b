/*
 * Models the GuJinOut entries written to the output table. A base class holds the shared count,
 * hook, remark and bar-spec fields, and subclasses compute their sizes from an Arounds2 outline
 * and write one BookOutput row in their own form. Create picks the subclass: two points whose
 * first C is zero give GuJinOut_A, and five points closing on four passing corners give
 * GuJinOut_B. Everything else goes to GuJinOut_C, whose GetYiXingGuJin may turn it into
 * GuJinOut_D, E, F or G when its lengths and directions fit one of those patterns. EqualsJin is
 * overridden per type, so merging in OutGuJin only joins entries of the same subclass with
 * matching sizes.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using PillarOper;
using System.Runtime.CompilerServices;

namespace PillarProject
{
    public static partial class OutTable
    {
        /// <summary>
        /// Base entry. mNum is the count that OutGuJin.Add sums when merging, and fConnect is
        /// scratch state for OutGuJin.IsSame. mSHook and mEHook become end angles of 45 per step in
        /// the subclass rows.
        /// </summary>
        internal class GuJinOutBase
        {
            internal JB_ZJ mJb;
            /// <summary>
            /// mSelfNum, mZhiShuiNum and mDingWeiCount feed the status text in OutGuJin.ToTable.
            /// mBaoHu is subtracted twice from the lengths computed in the subclasses.
            /// </summary>
            internal int mNum, mSelfNum, mZhiShuiNum, mDingWeiCount, mBaoHu;

            /// <summary>
            /// The base returns 2, GuJinOut_B returns 5, and GuJinOut_C and its subclasses return
            /// their point count.
            /// </summary>
            internal virtual int Count
            {
                [MethodImpl(MethodImplOptions.NoInlining)] get
                {
                    return 2;
                }
            }
            /// <summary>
            /// Copied from the outline. When Utilty.DealUserString parses it into the count of
            /// positive values a subclass expects, those values replace the computed sizes.
            /// </summary>
            internal string UserString;

            internal bool fConnect;
            internal bool fOut;
            internal string mBeiZhu;
            internal GuJinPos mPos;
            internal Arounds2 mAround;
            /// <summary>
            /// mLineDis is set to 80 by the base constructor and added to every computed length,
            /// with twice mBaoHu taken off.
            /// </summary>
            internal int mSHook, mEHook, mLineDis;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual string GetOutString()
            {
                return "";
            }
            /// <summary>
            /// Defaults are count 1, outer, empty remark and empty user string. Subclass
            /// constructors then overwrite fOut and the other fields.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GuJinOutBase()
            {
                mNum = 1;
                UserString = "";
                fOut = true;
                mBeiZhu = "";
                mLineDis = 80;
            }

            /// <summary>
            /// Chooses the entry type from the outline points. fLuoXuan is read from the global
            /// mLuoXuan setting and passed to GuJinOut_C.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static GuJinOutBase Create(GuJinPos pos, Arounds2 around, JB_ZJ jb2, string beizhu, int num, int guhu, int lahu, bool fout, int widthChange, OutGuJin_Put outPutGuJin)
            {
                JB_ZJ jb = jb2;
                List<PolyPoint> pts = new List<PolyPoint>();
                bool fLuoXuan = PillarForm.FloorGridView.mLuoXuan;
                for (int i = 0; i < around.Length; i++)
                {
                    pts.Add(around.GetPointAt(i));
                }
                // With two points, a first point with zero C gives a straight GuJinOut_A with lahu
                // as its cover. Otherwise the pair goes through GuJinOut_C.
                if (pts.Count == 2)
                {
                    if (pts[0].C == 0)
                    {
                        return new GuJinOut_A(around, jb, beizhu, num, lahu);
                    }
                    return new GuJinOut_C(around, jb, beizhu, num, guhu, fout, fLuoXuan, pos).GetYiXingGuJin();
                }
                // Five points count as a closed loop only if the fifth lies within 1 of the first
                // in both X and Y.
                if (pts.Count == 5)
                {
                    if (Math.Abs(pts[0].X - pts[4].X) > 1 || Math.Abs(pts[0].Y - pts[4].Y) > 1)
                    {
                        return new GuJinOut_C(around, jb, beizhu, num, guhu, fout, fLuoXuan, pos).GetYiXingGuJin();
                    }
                    // Checks each of the four corners against its previous neighbour (iJin,
                    // wrapping 0 to 3) and next neighbour (jin, wrapping 3 to 0). The * product of
                    // the Normal() results of its two edges must not exceed 0.01 in absolute
                    // value, and the corner's C must be zero.
                    for (int i = 0; i < 4; i++)
                    {
                        int jin = (i == 3) ? 0 : (i + 1);
                        int iJin = (i == 0) ? 3 : (i - 1);
                        Vector2d v1n, v42n;
                        Vector2d v21 = pts[i] - pts[iJin];
                        v1n = v21.Normal();
                        Vector2d v23 = pts[jin] - pts[i];
                        v42n = v23.Normal();
                        if (Math.Abs(v1n * v42n) > 0.01 || pts[i].C != 0)
                        {
                            return new GuJinOut_C(around, jb, beizhu, num, guhu, fout, fLuoXuan, pos).GetYiXingGuJin();
                        }
                    }
                    // Only a closed loop whose four corners all pass becomes GuJinOut_B, and only
                    // this type receives outPutGuJin.
                    return new GuJinOut_B(around, jb, beizhu, num, guhu, fout, outPutGuJin);
                }
                // Any other point count, such as 3, 4 or more than 5, goes to GuJinOut_C.
                return new GuJinOut_C(around, jb, beizhu, num, guhu, fout, fLuoXuan, pos).GetYiXingGuJin();
            }
            /// <summary>
            /// Hooks match in either order, so hooks (1,3) equal hooks (3,1). The remark, bar spec
            /// and fOut must also match, and mNum only when fNum is true. Subclasses add their own
            /// size checks on top.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public virtual bool EqualsJin(object obj, bool fNum)
            {
                if (!(obj is GuJinOutBase))
                {
                    return false;
                }
                bool fsh = (this.mSHook == (obj as GuJinOutBase).mSHook && this.mEHook == (obj as GuJinOutBase).mEHook) ||
                    (this.mSHook == (obj as GuJinOutBase).mEHook && this.mEHook == (obj as GuJinOutBase).mSHook);
                if (!fsh)
                {
                    return false;
                }
                if (this.mBeiZhu != (obj as GuJinOutBase).mBeiZhu)
                {
                    return false;
                }
                if (fNum)
                {
                    return (this.mJb == (obj as GuJinOutBase).mJb && this.fOut == (obj as GuJinOutBase).fOut && this.mNum == (obj as GuJinOutBase).mNum);
                }
                return (this.mJb == (obj as GuJinOutBase).mJb && this.fOut == (obj as GuJinOutBase).fOut);
            }
            /// <summary>
            /// Passes an empty length array, so every count comes from the entity's GetCount with
            /// no positions supplied.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string GetNumString()
            {
                double[] lens = new double[] { };
                return this.GetBeiZhuString(lens);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string GetBeiZhuString(double[] ds)
            {
                // Builds a plus-joined count text per height zone. The outline's own JBZJ is used
                // when its ZJ1 is nonzero, otherwise the entity shape's mJB.
                StickEntity ent = this.mAround.GetEntity();
                JB_2ZJ_2JJ jb;
                if (this.mAround.JBZJ.ZJ1 != 0)
                {
                    jb = this.mAround.JBZJ;
                }
                else
                {
                    jb = (JB_2ZJ_2JJ)ent.Shape.mJB;
                }
                string str = "";
                // With JJ2 zero there are two parts: the count outside the top beam band and the
                // count inside it. Example: ds.Length 10 and num3 2 give 8+2.
                if (jb.JJ2 == 0)
                {
                    int num3 = ent.GetCount(ent.Height - ent.BeamHeight, ent.Height, ds);
                    str = (ds.Length - num3) + "";
                    if (num3 > 0)
                    {
                        str = str + "+" + num3;
                    }
                }
                else
                {
                    // Otherwise there are four zones from the bottom: floorDis up to the bottom
                    // GetBotJiaMi band plus JJ1, the middle, the band below the top GetTopJiaMi
                    // offset, and the beam band. Zones with a zero count are left out, so counts
                    // 5, 0, 6 and 2 give 5+6+2. If the first zone is zero, the text starts with a
                    // plus.
                    int jj1 = jb.JJ1;
                    int botJiaMi = ent.GetBotJiaMi(true); //加密
                    int topJiaMi = ent.GetTopJiaMi(true);
                    // Shifting mGuJinDis right by 16 takes its upper bits as the starting height.
                    // The low 16 bits are not used here.
                    int floorDis = (int)(ent.mGuJinDis >> 0x10);
                    int num8 = ent.GetCount(floorDis, botJiaMi + jj1, ds);
                    // The middle zone starts JJ1 above whichever of floorDis and botJiaMi is
                    // higher.
                    int num9 = Math.Max(floorDis, botJiaMi);
                    int num10 = ent.GetCount(num9 + jj1, (ent.Height - topJiaMi) - ent.BeamHeight - jj1, ds);
                    int num11 = ent.GetCount((ent.Height - topJiaMi) - ent.BeamHeight - jj1, ent.Height - ent.BeamHeight, ds);
                    int num12 = ent.GetCount(ent.Height - ent.BeamHeight, ent.Height, ds);
                    if (num8 != 0)
                    {
                        str = str + num8;
                    }
                    if (num10 != 0)
                    {
                        str = str + "+" + num10;
                    }
                    if (num11 != 0)
                    {
                        str = str + "+" + num11;
                    }
                    if (num12 != 0)
                    {
                        str = str + "+" + num12;
                    }
                }
                return str;
            }
            /// <summary>
            /// Writes the spec, count and member count. Subclasses call this first and then add
            /// shape and lengths, while D, E, F and G set these three fields themselves.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal virtual void ToTable(BookOutput book, bool fJie, int jianshu)
            {
                book.JBZJ = (JB_2ZJ)this.mJb.ToString();
                book.SL = this.mNum;
                book.JSL = jianshu;
            }
            /// <summary>
            /// Orders by length first and then by string.CompareTo. Example: any 2-character remark
            /// sorts before any 3-character one.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int CompareBeiZhu(GuJinOutBase jin)
            {
                if (mBeiZhu.Length == jin.mBeiZhu.Length)
                {
                    return mBeiZhu.CompareTo(jin.mBeiZhu);
                }
                return mBeiZhu.Length.CompareTo(jin.mBeiZhu.Length);
            }
        }
        /// <summary>
        /// Straight single-segment entry that is never outer. Its length comes from the first two
        /// outline points.
        /// </summary>
        internal class GuJinOut_A : GuJinOutBase
        {
            internal int mLength;
            internal int mDirection;
            private List<Point2d> mPts;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GuJinOut_A(Arounds2 around, JB_ZJ jb, string beizhu, int num, int baohu)
            {
                this.mAround = around;
                this.mSHook = around.SHook;
                this.mEHook = around.EHook;
                this.fOut = false;
                this.mJb = jb;
                this.mNum = num;
                this.mBaoHu = baohu;
                this.mBeiZhu = beizhu;
                this.UserString = around.UserString;
                this.mDirection = ((Arounds)around).ShapType();
                this.mPts = new List<Point2d>();
                for (int i = 0; i < around.Length; i++)
                {
                    this.mPts.Add(new Point2d(around[i].X, around[i].Y));
                }
                // The length is the segment length plus 80 minus twice the cover. Example: points
                // 400 apart with cover 20 give 400 + 80 - 40 = 440. mLineDis is already 80 here
                // because the base constructor ran first.
                this.mLength = (int)((this.mPts[1] - this.mPts[0]).Length() + this.mLineDis - this.mBaoHu * 2);
                int[] datas = Utilty.DealUserString(this.UserString);
                // A single positive user value replaces the computed length. Either way the result
                // is then rounded with step 10.
                if (datas != null && datas.Length == 1 && datas[0] > 0)
                {
                    this.mLength = datas[0];
                }
                this.mLength = Rounding.Round(this.mLength, 10);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool EqualsJin(object obj, bool fNum)
            {
                if (!(obj is GuJinOut_A))
                {
                    return false;
                }
                // Adds exact length equality to the base checks, so two GuJinOut_A differing by
                // any amount stay separate.
                return base.EqualsJin(obj, fNum) && this.mLength == (obj as GuJinOut_A).mLength;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void ToTable(BookOutput book, bool fJie, int jianshu)
            {
                base.ToTable(book, fJie, jianshu);
                // With both hooks nonzero the row gets a shape label and the length as its only
                // size. The label comes from the fLaGouSXing setting, or when that is off from
                // comparing ZJ with mLaGouBigDiameter.
                if (this.mSHook != 0 && this.mEHook != 0)
                {
                    if (PillarForm.FloorGridView.fLaGouSXing)
                    {
                        book.AddBH("S型");
                    }
                    else
                    {
                        if ((float)this.mJb.ZJ > PillarForm.FloorGridView.mLaGouBigDiameter)
                        {
                            book.AddBH("L型");
                        }
                        else
                        {
                            book.AddBH("S型");
                        }
                    }
                    book.AddLength(this.mLength, 0);
                }
                else
                {
                    // Otherwise the row is a bent shape with end angles of -45 per hook step. Its
                    // geometry is a straight line of mLength along X. Example: mSHook 2 gives -90.
                    int jiaoSlider = -this.mSHook * 45;
                    int jiaoEnd = -this.mEHook * 45;
                    book.AddJentou(jiaoSlider + "", 0);
                    book.AddJentou(jiaoEnd + "", 0);
                    book.TypeString = "弯形";
                    Point2d[] pt = new Point2d[2];
                    pt[0] = new Point2d(0.0, 0.0);
                    pt[1] = pt[0] + Vector2d.XAxis * this.mLength;
                    for (int i = 0; i < pt.Length; i++)
                    {
                        book.AddPoint(pt[i].X, pt[i].Y, 0);
                        if (i == 0)
                        {
                            book.AddLength(this.mLength, 0);
                        }
                    }
                }
            }
            /// <summary>
            /// Example: count 4 and length 440 give 4, the RepString, then x440.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override string GetOutString()
            {
                return this.mNum + mJb.RepString + "x" + this.mLength;
            }
        }
        /// <summary>
        /// Four-sided loop entry stored as Width and Height. EqualsJin and both outputs treat the
        /// two sides as unordered.
        /// </summary>
        internal class GuJinOut_B : GuJinOutBase
        {
            private int Width, Height;
            internal OutGuJin_Put mOutPutGuJin;
            internal override int Count
            {
                [MethodImpl(MethodImplOptions.NoInlining)] get { return 5; }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GuJinOut_B(Arounds2 around, JB_ZJ jb, string beizhu, int num, int baohu, bool fout, OutGuJin_Put outPutGuJin)
            {
                mOutPutGuJin = outPutGuJin;
                this.mAround = around;
                this.mSHook = around.SHook;
                this.mEHook = around.EHook;
                this.fOut = fout;
                this.mJb = jb;
                this.mNum = num;
                this.mBaoHu = baohu;
                this.mBeiZhu = beizhu;
                this.UserString = around.UserString;
                List<Point2d> pts = new List<Point2d>();
                for (int i = 0; i < around.Length; i++)
                {
                    pts.Add(new Point2d(around[i].X, around[i].Y));
                }
                int[] datas = Utilty.DealUserString(this.UserString);
                // Two positive user values replace both computed sides.
                if (datas != null && datas.Length == 2)
                {
                    if (datas[0] > 0 && datas[1] > 0)
                    {
                        this.Width = datas[0];
                        this.Height = datas[1];
                    }
                }
                else
                {
                    // Sides come from the first two edges, and outer loops add 80 and take off
                    // twice the cover. Example: edges 500 and 300 with cover 25 on an outer loop
                    // give 530 and 330, which are unchanged by rounding to 10.
                    this.Width = (int)(pts[1] - pts[0]).Length();
                    this.Height = (int)(pts[2] - pts[1]).Length();
                    if (fout)
                    {
                        this.Width = this.Width + this.mLineDis - this.mBaoHu * 2;
                        this.Height = this.Height + this.mLineDis - this.mBaoHu * 2;
                    }
                }
                this.Width = Rounding.Round(this.Width, 10);
                this.Height = Rounding.Round(this.Height, 10);
            }
            /// <summary>
            /// Recomputes the sides of inner loops that have no user string. Outer loops and
            /// user-sized loops keep their constructor values.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void RoundGuJinLength(int widthChange)
            {
                if (this.UserString != "")
                {
                    return;
                }
                if (this.fOut)
                {
                    return;
                }
                StickShape shape = this.mAround.GetShape();
                List<GuJinRound.RoundEdge> roundEdges = new List<GuJinRound.RoundEdge>();
                // Builds one RoundEdge per outline edge, wrapping from the last point back to the
                // first. Edges 0 to 3 are read below, so the outline needs at least four points.
                for (int i = 0; i < this.mAround.Length; i++)
                {
                    int j = (i == this.mAround.Length - 1) ? 0 : (i + 1);
                    GuJinRound.RoundEdge edge = new GuJinRound.RoundEdge((Point2d)this.mAround[i], (Point2d)this.mAround[j], shape);
                    roundEdges.Add(edge);
                }
                // tieJin is 80 minus twice the cover, the same allowance the constructor adds.
                int tieJin = this.mLineDis - this.mBaoHu * 2;
                int bigZj = this.mAround.GetEntity().Shape.GetBigZj();
                int outGuJinZj = this.mAround.GetEntity().Shape.GetOutGuJinZj();

                // bigZj is widened by twice the outer bar diameter from GetOutGuJinZj.
                bigZj += outGuJinZj * 2;
                // If edges 0 and 2 moved, Width is rounded through NeiGuQuZheng from edge 0 plus
                // bigZj plus widthChange. Height is then edge 1 plus tieJin, rounded to 10. If
                // edges 1 and 3 also moved, the second block overwrites both sides and wins.
                if (roundEdges[0].fMove && roundEdges[2].fMove)
                {
                    Width = PillarForm.FloorGridView.NeiGuQuZheng.Round(roundEdges[0].Length + bigZj + widthChange);
                    Height = Rounding.Round(roundEdges[1].Length + tieJin, 10);
                }
                if (roundEdges[1].fMove && roundEdges[3].fMove)
                {
                    Height = PillarForm.FloorGridView.NeiGuQuZheng.Round(roundEdges[1].Length + bigZj + widthChange);
                    Width = Rounding.Round(roundEdges[0].Length + tieJin, 10);
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool EqualsJin(object obj, bool fNum)
            {
                if (!(obj is GuJinOut_B))
                {
                    return false;
                }
                GuJinOut_B second = obj as GuJinOut_B;
                // Matches when the sides agree in either orientation, so 300x500 equals 500x300.
                return base.EqualsJin(obj, fNum) &&
                    ((this.Width == second.Width && this.Height == second.Height) ||
                    (this.Width == second.Height && this.Height == second.Width));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void ToTable(BookOutput book, bool fJie, int jianshu)
            {
                base.ToTable(book, fJie, jianshu);
                book.AddBH("方型");
                // The longer side is written first.
                if (Width >= Height)
                {
                    book.AddLength(this.Width, 0);
                    book.AddLength(this.Height, 0);
                    return;
                }
                book.AddLength(this.Height, 0);
                book.AddLength(this.Width, 0);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override string GetOutString()
            {
                // The shorter side comes first here, the reverse of the order ToTable uses.
                if (this.Width <= this.Height)
                {
                    return this.mNum + mJb.RepString + "x" + this.Width + "x" + this.Height;
                }
                return this.mNum + mJb.RepString + "x" + this.Height + "x" + this.Width;
            }
        }
        /// <summary>
        /// General path or circle entry. mData holds one length per segment, or a single length for
        /// a circle.
        /// </summary>
        internal class GuJinOut_C : GuJinOutBase
        {
            internal int[] mData;
            /// <summary>
            /// Set from the sign of the polygon area. ToTable uses it to flip the sign of the hook
            /// angles.
            /// </summary>
            internal bool fCCW = true;
            private bool fLuoXuan;
            internal bool fCircle;
            /// <summary>
            /// Filled by IsCircle from the first arc. It can stay set even when IsCircle returns
            /// false, so read it only when fCircle is true.
            /// </summary>
            internal Arc2d? mArc;
            internal List<PolyPoint> mPts;
            internal override int Count
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.mPts.Count;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public GuJinOut_C()
            {
                mArc = null;
                mPts = new List<PolyPoint>();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GuJinOut_C(Arounds2 around, JB_ZJ jb, string beizhu, int num, int baohu, bool fout, bool fl, GuJinPos pos)
            {
                mArc = null;
                mPts = new List<PolyPoint>();
                this.mAround = around;
                this.mSHook = around.SHook;
                this.mEHook = around.EHook;
                this.fOut = fout;
                this.mJb = jb;
                this.mNum = num;
                this.mBaoHu = baohu;
                this.mBeiZhu = beizhu;
                this.UserString = around.UserString;
                fLuoXuan = fl;
                this.mPos = pos;
                for (int i = 0; i < around.Length; i++)
                {
                    this.mPts.Add(around.GetPointAt(i));
                }
                this.fCircle = this.IsCircle();
                // The caller's fLuoXuan is replaced only for circles while mLuoXuan is on. Core
                // circles lose it when fHeXinNoLuoXuan is set, and every other circle gains it.
                if (fCircle && PillarProject.PillarForm.FloorGridView.mLuoXuan)
                {
                    if (PillarForm.FloorGridView.fHeXinNoLuoXuan)  //芯箍非螺旋
                    {
                        fLuoXuan = (this.mPos == GuJinPos.Core) ? false : true;
                    }
                    else
                    {
                        fLuoXuan = true;
                    }
                }
                Polygon polygon = new Polygon(this.mPts.Select(p => p.Point()).ToArray());
                fCCW = polygon.Area() > 0;
                // User values apply only when their count equals the segment count, which is
                // points minus one. Non-positive values are dropped, so mData can end up shorter
                // than the segment count.
                int[] userData = (this.UserString == null || this.UserString == "") ? null : Utilty.DealUserString(this.UserString);
                if (userData != null && userData.Length == this.mPts.Count - 1)
                {
                    List<int> oData = new List<int>();
                    for (int i = 0; i < userData.Length; i++)
                    {
                        if (userData[i] > 0)
                        {
                            oData.Add(Rounding.Round(userData[i], 10));  //取整
                        }
                    }
                    this.mData = oData.ToArray();
                }
                else if (this.fCircle)
                {
                    // The circle length is the diameter plus 80 minus twice the cover, with the
                    // radius cut to int before doubling. Example: radius 250.7 with cover 25 gives
                    // 500 + 80 - 50 = 530.
                    int cir = (int)this.mArc.Value.Radius * 2 + this.mLineDis - this.mBaoHu * 2;
                    this.mData = new int[] { cir };
                }
                else
                {
                    // Other shapes take their segment lengths from Utilty.GetOffSetLens at offset
                    // 40 minus the cover, on the side given by fCCW. The lengths are cut to int.
                    var offLens = Utilty.GetOffSetLens(this.mPts, (40 - this.mBaoHu), fCCW);
                    this.mData = offLens.Select(p => (int)p).ToArray();
                }
            }
            /// <summary>
            /// True only when every segment from point i to i+1 has a nonzero C and yields an arc.
            /// Each arc must also lie within 10 in radius and within 5 in each centre coordinate of
            /// the first. Fewer than two points give false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool IsCircle()
            {
                if (this.mPts.Count < 2)
                {
                    return false;
                }
                for (int i = 0; i < this.mPts.Count - 1; i++)
                {
                    int j = i + 1;
                    if (this.mPts[i].C == 0)
                    {
                        return false;
                    }
                    Arc2d? arc2d = Arc2d.CreatorArc(this.mPts[i].Point(), this.mPts[j].Point(), this.mPts[i].C);
                    if (!arc2d.HasValue)
                    {
                        return false;
                    }
                    if (!this.mArc.HasValue)
                    {
                        this.mArc = arc2d;
                    }
                    else
                    {
                        if (Math.Abs(this.mArc.Value.Radius - arc2d.Value.Radius) > 10 || Math.Abs(this.mArc.Value.Circle.X - arc2d.Value.Circle.X) > 5 || Math.Abs(this.mArc.Value.Circle.Y - arc2d.Value.Circle.Y) > 5)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool EqualsJin(object obj, bool fNum)
            {
                if (!(obj is GuJinOut_C))
                {
                    return false;
                }
                return base.EqualsJin(obj, fNum) && this.IsSame(obj as GuJinOut_C);
            }
            /// <summary>
            /// Different segment counts or spiral flags never match. Otherwise lengths are compared
            /// within 5, first in the same order and then reversed, so a path traced from the other
            /// end still matches. Example: {200,400,300} matches {302,398,200} through the reversed
            /// pass.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool IsSame(GuJinOut_C jin)
            {
                if (this.mData.Length != jin.mData.Length ||
                    this.fLuoXuan != jin.fLuoXuan)
                {
                    return false;
                }
                bool fEqu = true;
                bool fRightEqu = true;
                for (int i = 0; i < this.mData.Length; i++)
                {
                    if (Math.Abs(this.mData[i] - jin.mData[i]) > 5)
                    {
                        fEqu = false;
                        break;
                    }
                }
                if (!fEqu)
                {
                    for (int i = 0; i < this.mData.Length; i++)
                    {
                        if (Math.Abs(this.mData[i] - jin.mData[this.mData.Length - 1 - i]) > 5)
                        {
                            fRightEqu = false;
                            break;
                        }
                    }
                }
                if (!fEqu)
                {
                    return fRightEqu;
                }
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void ToTable(BookOutput book, bool fJie, int jianshu)
            {
                base.ToTable(book, fJie, jianshu);
                // Hook angles are 45 per step and are negated for clockwise outlines.
                int jiaoSlider = this.mSHook * 45;
                int jiaoEnd = this.mEHook * 45;
                if (this.fCCW)
                {
                    book.AddJentou(jiaoSlider + "", 0);
                    book.AddJentou(jiaoEnd + "", 0);
                }
                else
                {
                    book.AddJentou(-jiaoSlider + "", 0);
                    book.AddJentou(-jiaoEnd + "", 0);
                }
                book.TypeString = "弯形";
                // For a circle with fLuoXuan and fJie, the row gets count 1 and the lengths
                // mData[0], 150 and mNum. Any other circle gets the circle length and 1.2 times
                // GetMaoGuLength for the spec, cut to int. Example: 400 gives 480.
                if (this.fCircle)
                {
                    if (fLuoXuan)
                    {
                        if (fJie)
                        {
                            book.AddBH("外圆1");
                            book.SL = 1;
                            book.AddLength(mData[0], 0);
                            book.AddLength(150, 0);
                            book.AddLength(mNum, 0);
                            return;
                        }
                    }
                    book.AddBH("螺旋");
                    book.AddLength(mData[0], 0);
                    int length = (int)(this.mAround.GetEntity().Floor.GetMaoGuLength(mJb) * 1.2);
                    book.AddLength(length, 0);
                    return;
                }

                // Every point is written with its C negated. The first mData.Length points are
                // each followed by their segment length.
                for (int i = 0; i < this.mPts.Count; i++)
                {
                    book.AddPoint(this.mPts[i].X, this.mPts[i].Y, -this.mPts[i].C);
                    if (i < this.mData.Length)
                    {
                        book.AddLength(this.mData[i], 0);
                    }
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override string GetOutString()
            {
                return this.mNum + this.mJb.RepString + "x弯形";
            }

            /// <summary>
            /// Returns a specialised copy when the path fits a known pattern, else this entry
            /// itself. Only paths whose two hooks are equal and both 0 or both 3 qualify.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal GuJinOutBase GetYiXingGuJin()
            {
                if (this.mSHook != this.mEHook)
                {
                    return this;
                }
                if (this.mSHook != 0 && this.mSHook != 3)
                {
                    return this;
                }
                // With three segments, both turns need a % magnitude above 0.999 and the same
                // sign. Equal first and last lengths, within less than 1, then give GuJinOut_D,
                // and unequal ones give GuJinOut_G.
                if (this.mData.Length == 3)   //三段箍轮廓
                {
                    if (Math.Abs(this.mData[0] - this.mData[2]) < 1)
                    {
                        Vector2d v1n, v2n, v3n;
                        Vector2d v1 = this.mPts[1].Point() - this.mPts[0].Point();
                        v1n = v1.Normal();
                        Vector2d v2 = this.mPts[2].Point() - this.mPts[1].Point();
                        v2n = v2.Normal();
                        Vector2d v3 = this.mPts[3].Point() - this.mPts[2].Point();
                        v3n = v3.Normal();
                        double vOne12 = v1n % v2n;
                        double vTwo23 = v2n % v3n;
                        if (Math.Abs(vOne12) > 0.999 && Math.Abs(vTwo23) > 0.999 && vOne12 * vTwo23 > 0)
                        {
                            return new GuJinOut_D(this);
                        }
                    }
                    else
                    {
                        Vector2d v2n, v3n, v4n;
                        Vector2d v2 = this.mPts[1].Point() - this.mPts[0].Point();
                        v2n = v2.Normal();
                        Vector2d v3 = this.mPts[2].Point() - this.mPts[1].Point();
                        v3n = v3.Normal();
                        Vector2d v4 = this.mPts[3].Point() - this.mPts[2].Point();
                        v4n = v4.Normal();
                        double vTwo23 = v2n % v3n;
                        double vThe34 = v3n % v4n;
                        if (Math.Abs(vTwo23) > 0.999 && Math.Abs(vThe34) > 0.999 && vTwo23 * vThe34 > 0)
                        {
                            return new GuJinOut_G(this);
                        }
                    }
                }
                else
                {
                    if (this.mData.Length == 5) //五段箍轮廓
                    {
                        // Five segments must be symmetric, with the first length equal to the
                        // fifth and the second to the fourth. The path is also rejected unless
                        // edges 1 and 5 share a direction, edges 2 and 4 are opposite, and every
                        // turn's % magnitude is at least 0.999. The sign of the * product of edges
                        // 1 and 3 then picks GuJinOut_E when negative, else GuJinOut_F.
                        if (Math.Abs(this.mData[0] - this.mData[4]) < 1 && Math.Abs(this.mData[1] - this.mData[3]) < 1)
                        {

                            Vector2d v1 = this.mPts[1].Point() - this.mPts[0].Point();
                            Vector2d v2 = this.mPts[2].Point() - this.mPts[1].Point();
                            Vector2d v3 = this.mPts[3].Point() - this.mPts[2].Point();
                            Vector2d v4 = this.mPts[4].Point() - this.mPts[3].Point();
                            Vector2d v5 = this.mPts[5].Point() - this.mPts[4].Point();
                            Vector2d v1n = v1.Normal();
                            Vector2d v2n = v2.Normal();
                            Vector2d v3n = v3.Normal();
                            Vector2d v4n = v4.Normal();
                            Vector2d v5n = v5.Normal();
                            Vector2d bias1 = v1n - v5n;
                            if (Math.Abs(bias1.X) > 0.01 || Math.Abs(bias1.Y) > 0.01)
                            {
                                return this;
                            }
                            Vector2d bias2 = v2n + v4n;
                            if (Math.Abs(bias2.X) > 0.01 || Math.Abs(bias2.Y) > 0.01)
                            {
                                return this;
                            }
                            if (Math.Abs(v1n % v2n) < 0.999 || Math.Abs(v2n % v3n) < 0.999 || Math.Abs(v3n % v4n) < 0.999 || Math.Abs(v4n % v5n) < 0.999)
                            {
                                return this;
                            }
                            if (v1n * v3n < 0)
                            {
                                return new GuJinOut_E(this);
                            }
                            return new GuJinOut_F(this);
                        }
                    }
                }
                return this;
            }
        }

        /// <summary>
        /// The parameterless GuJinOut_C constructor runs first, and then fields are copied from the
        /// recognised entry with a new point list and length array. fLuoXuan, fCircle and mArc keep
        /// their defaults in the copy.
        /// </summary>
        internal class GuJinOut_D : GuJinOut_C
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal GuJinOut_D(OutTable.GuJinOut_C gujin)
            {
                this.mAround = gujin.mAround;
                this.mSHook = gujin.mSHook;
                this.mEHook = gujin.mEHook;
                this.fOut = gujin.fOut;
                this.mJb = gujin.mJb;
                this.mNum = gujin.mNum;
                this.mBaoHu = gujin.mBaoHu;
                this.mBeiZhu = gujin.mBeiZhu;
                this.UserString = gujin.UserString;
                this.mPos = gujin.mPos;
                this.fCCW = gujin.fCCW;
                this.mPts = gujin.mPts.ToList();
                this.mData = gujin.mData.ToArray();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void ToTable(BookOutput book, bool fJie, int jianshu)
            {
                book.JBZJ = (JB_2ZJ)this.mJb.ToString();
                book.SL = this.mNum;
                book.JSL = jianshu;
                // GetYiXingGuJin builds this type only for hooks both 0 or both 3, so exactly one
                // of the two labels is always set.
                if (this.mSHook == 0 && this.mEHook == 0)
                {
                    book.AddBH("皮弯1");
                }
                else
                {
                    if (this.mSHook == 3 && this.mEHook == 3)
                    {
                        book.AddBH("皮弯2");
                    }
                }
                // Only the first two of the three lengths are written, since the third equals the
                // first within 1.
                for (int i = 0; i < 2; i++)
                {
                    book.AddLength(this.mData[i], 0);
                }
            }
        }
        /// <summary>
        /// Five-segment pattern whose * test on edges 1 and 3 was negative. It is labelled by hook
        /// pair like GuJinOut_D.
        /// </summary>
        internal class GuJinOut_E : GuJinOut_C
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal GuJinOut_E(OutTable.GuJinOut_C gujin)
            {
                this.mAround = gujin.mAround;
                this.mSHook = gujin.mSHook;
                this.mEHook = gujin.mEHook;
                this.fOut = gujin.fOut;
                this.mJb = gujin.mJb;
                this.mNum = gujin.mNum;
                this.mBaoHu = gujin.mBaoHu;
                this.mBeiZhu = gujin.mBeiZhu;
                this.UserString = gujin.UserString;
                this.mPos = gujin.mPos;
                this.fCCW = gujin.fCCW;
                this.mPts = gujin.mPts.ToList();
                this.mData = gujin.mData.ToArray();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void ToTable(BookOutput book, bool fJie, int jianshu)
            {
                book.JBZJ = (JB_2ZJ)this.mJb.ToString();
                book.SL = this.mNum;
                book.JSL = jianshu;
                if (this.mSHook == 0 && this.mEHook == 0)
                {
                    book.AddBH("L型2");
                }
                else
                {
                    if (this.mSHook == 3 && this.mEHook == 3)
                    {
                        book.AddBH("L型1");
                    }
                }
                // The first three lengths are enough, because the fourth and fifth mirror the
                // second and first.
                for (int i = 0; i < 3; i++)
                {
                    book.AddLength(this.mData[i], 0);
                }
            }
        }
        /// <summary>
        /// Five-segment pattern whose * test on edges 1 and 3 was not negative. It writes the first
        /// three lengths, since the rest mirror them.
        /// </summary>
        internal class GuJinOut_F : GuJinOut_C
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal GuJinOut_F(OutTable.GuJinOut_C gujin)
            {
                this.mAround = gujin.mAround;
                this.mSHook = gujin.mSHook;
                this.mEHook = gujin.mEHook;
                this.fOut = gujin.fOut;
                this.mJb = gujin.mJb;
                this.mNum = gujin.mNum;
                this.mBaoHu = gujin.mBaoHu;
                this.mBeiZhu = gujin.mBeiZhu;
                this.UserString = gujin.UserString;
                this.mPos = gujin.mPos;
                this.fCCW = gujin.fCCW;
                this.mPts = gujin.mPts.ToList();
                this.mData = gujin.mData.ToArray();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void ToTable(BookOutput book, bool fJie, int jianshu)
            {
                book.JBZJ = (JB_2ZJ)this.mJb.ToString();
                book.SL = this.mNum;
                book.JSL = jianshu;
                if (this.mSHook == 0 && this.mEHook == 0)
                {
                    book.AddBH("F型2");
                }
                else
                {
                    if (this.mSHook == 3 && this.mEHook == 3)
                    {
                        book.AddBH("F型1");
                    }
                }
                for (int i = 0; i < 3; i++)
                {
                    book.AddLength(this.mData[i], 0);
                }
            }
        }
        /// <summary>
        /// Three-segment pattern whose end lengths differ.
        /// </summary>
        internal class GuJinOut_G : GuJinOut_C
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal GuJinOut_G(OutTable.GuJinOut_C gujin)
            {
                this.mAround = gujin.mAround;
                this.mSHook = gujin.mSHook;
                this.mEHook = gujin.mEHook;
                this.fOut = gujin.fOut;
                this.mJb = gujin.mJb;
                this.mNum = gujin.mNum;
                this.mBaoHu = gujin.mBaoHu;
                this.mBeiZhu = gujin.mBeiZhu;
                this.UserString = gujin.UserString;
                this.mPos = gujin.mPos;
                this.fCCW = gujin.fCCW;
                this.mPts = gujin.mPts.ToList();
                this.mData = gujin.mData.ToArray();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal override void ToTable(BookOutput book, bool fJie, int jianshu)
            {
                book.JBZJ = (JB_2ZJ)this.mJb.ToString();
                book.SL = this.mNum;
                book.JSL = jianshu;
                // With both hooks 0 the row gets a label and the three lengths. With both hooks 3
                // it is written point by point as a bent shape like GuJinOut_C, with angles of 135
                // signed by fCCW.
                if (this.mSHook == 0 && this.mEHook == 0)
                {
                    book.AddBH("J型2");
                    for (int i = 0; i < 3; i++)
                    {
                        book.AddLength(this.mData[i], 0);
                    }
                }
                else
                {
                    int jiaoSlider = this.mSHook * 45;
                    int jiaoEnd = this.mEHook * 45;
                    if (this.fCCW)
                    {
                        book.AddJentou(jiaoSlider + "", 0);
                        book.AddJentou(jiaoEnd + "", 0);
                        book.TypeString = "弯形";
                    }
                    else
                    {
                        book.AddJentou(-jiaoSlider + "", 0);
                        book.AddJentou(-jiaoEnd + "", 0);
                        book.TypeString = "弯形";
                    }
                    for (int i = 0; i < this.mPts.Count; i++)
                    {
                        book.AddPoint(this.mPts[i].X, this.mPts[i].Y, -this.mPts[i].C);
                        if (i < this.mData.Length)
                        {
                            book.AddLength(this.mData[i], 0);
                        }
                    }
                }
            }
        }
    }
}
