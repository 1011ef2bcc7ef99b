/*
 * Turns column StickEntity objects into schedule rows and images: each becomes a Pillar that
 * builds its bars (Steel) from the shape's vertices and its GuJin entries from the shape's
 * Arounds2 outlines, with a Trunk splitting the stick's height into pieces whose counts become
 * GuJin counts. The OutBook constructor files Pillars into groups whose first member accepts them
 * through Merge. ToTable sorts the groups, writes each group's first Pillar through BookOutput
 * with the group size as multiplier, then inserts that Pillar's images. The static fields of
 * OutBook act as settings read everywhere, with __OutMod choosing between branches for 1, 2 and 3.
 * Pillar.ToTable or one of the Pillar Draw methods has to run before GetImage and the row-drawing
 * helpers, because those read OutSteels and OutGuJins, which only the ToTable and Draw methods
 * fill.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Grand;
using Snow;
using Rain;
using Forming;
using PillarOper;

namespace PillarProject
{
    /// <summary>
    /// Holds merge groups of Pillars for one output run. Every setting it reads is a static field,
    /// so all instances and all Pillars share them, and a change made between construction and
    /// ToTable alters what ToTable writes.
    /// </summary>
    internal class OutBook
    {
        /// <summary>
        /// Picks the counting scheme. The code branches on 1, 2 and 3, and in places treats every
        /// value other than 1 (or other than 2) as one case, so values outside 1 to 3 follow those
        /// fallbacks.
        /// </summary>
        internal static Int32 __OutMod = 1;
        /// <summary>
        /// In mode 3 each GuJin gets this as its count, and a value of 0 makes the list-building
        /// constructor return at once with no Pillars.
        /// </summary>
        internal static Int32 __DingSL = 1;
        /// <summary>
        /// Chooses how a bar length packed as two parts (type 1 in its top bits) is written: true
        /// gives two length entries, false gives one rounded sum with the first part appended to
        /// the BeiZhu text.
        /// </summary>
        internal static Boolean __TwoStage = true;
        /// <summary>
        /// Count added in mode 2 when the first height piece counts nothing inside its range. It
        /// also decides whether a mode 2 Pillar with no bars keeps its GuJin entries when __CaDing
        /// is set.
        /// </summary>
        internal static Int32 __Fixed = 2;
        /// <summary>
        /// Count added in mode 2 to the merged first-piece count when that count is above zero; it
        /// is also appended to the Bz text after the 芯 count.
        /// </summary>
        internal static Int32 __Fixed2 = 0;
        /// <summary>
        /// If __OutImage is false as well, ToTable returns before sorting. If only this is false,
        /// Pillar.ToTable still runs with a null book so that the Out lists get filled for the
        /// images.
        /// </summary>
        internal static Boolean __OutRows = true;
        internal static Boolean __OutImage = true;
        /// <summary>
        /// In mode 1 this drops every GuJin piece whose Type is not 4, and, unless __NotHeXin is
        /// set, it also skips the bar rows.
        /// </summary>
        internal static Boolean __NotOt = false;
        /// <summary>
        /// When set, AddHexin drops every Type 4 piece.
        /// </summary>
        internal static Boolean __NotHeXin = false;
        /// <summary>
        /// When false, AddHexin drops Type 4 pieces whose EType is 2.
        /// </summary>
        internal static Boolean __NotHeXin_Nei = true;
        /// <summary>
        /// When false, AddHexin drops Type 4 pieces whose EType is 4.
        /// </summary>
        internal static Boolean __NotHeXin_Lag = true;
        /// <summary>
        /// Read through its Int32 conversion; a non-zero value makes AddHexin pass Type 4 counts
        /// through its Modify and drop pieces left below 1.
        /// </summary>
        internal static ThreeInt __NotHeXin_Count;
        internal static Boolean __ImageRotate = true;
        /// <summary>
        /// In mode 2, a Pillar with no bars whose ding comes out 0 gets ding = -__CaDing_sl, which
        /// later selects the 墩 branch of CreateGuJin.
        /// </summary>
        internal static Boolean __CaDing = false;
        internal static Int32 __CaDing_sl = 1;
        /// <summary>
        /// Enables the __GuJinList lookup in CreateGuJin, only for mode 1, Seat 0 and __NotOt off.
        /// </summary>
        internal static Boolean __Taosl = false;
        /// <summary>
        /// When set, a bar row whose TopGou is non-zero gets the 虚线 type string.
        /// </summary>
        internal static Boolean __XuXian = true;
        /// <summary>
        /// Feeds Pillar.FanSi together with __FanShi_len: off gives 0, on gives the threshold that
        /// |TopGou| must exceed for the 反 mark.
        /// </summary>
        internal static Boolean __FanShi = false;
        internal static Int32 __FanShi_len = 500;

        /// <summary>
        /// Maps a (JJ1, JJ2) pair to the ThreeInt that rescales a summed GuJin count. The first
        /// pair that matches under Equals wins, so later duplicates are never used.
        /// </summary>
        internal static List<Pair<Pair<Int32, Int32>, ThreeInt>> __GuJinList
            = new List<Pair<Pair<Int32, Int32>, ThreeInt>>();

        internal Int32 LineDis = 80;

        /// <summary>
        /// Each inner list is one merge group. Its first Pillar is the one Merge compares against,
        /// the one the sort orders by and the one written out, while the list's Count is passed on
        /// as the multiplier js.
        /// </summary>
        private List<List<Pillar>> Pillars = new List<List<Pillar>>();

        /// <summary>
        /// Leaves Pillars empty, so ToTable loops over nothing before SendOut.
        /// </summary>
        public OutBook()
        {
        }

        /// <summary>
        /// Builds a Pillar for each selected stick and files it into a group. With merge false
        /// every Pillar gets its own group, so ToTable passes a multiplier of 1 for each.
        /// </summary>
        public OutBook(IList<StickEntity> es, Boolean merge = true)
        {
            if (__OutMod == 3 && __DingSL == 0) { return; }

            // Linear scan: p joins the first group whose first member p.Merge accepts. With n
            // groups a new Pillar costs up to n Merge calls, and a Pillar matching no group starts
            // a new one.
            Action<Pillar> add = p =>
            {
                if (merge)
                {
                    for (Int32 i = 0; i < Pillars.Count; i++)
                    {
                        if (p.Merge(Pillars[i][0]))
                        {
                            Pillars[i].Add(p);
                            return;
                        }
                    }
                }

                Pillars.Add(new List<Pillar>() { p });
            };

            for (Int32 i = 0; i < es.Count; i++)
            {
                // Mode 3 takes only sticks whose BotJieMianChange is true; the other modes take
                // every stick.
                if (__OutMod != 3 || es[i].BotJieMianChange())
                {
                    Pillar p = new Pillar(es[i], this);
                    // Mode 3 further keeps only Pillars with no kept bars, since Count is the
                    // Steels count.
                    if (__OutMod != 3 || p.Count <= 0)
                    {
                        add(p);
                    }
                }
            }
        }

        /// <summary>
        /// Draws one stick without grouping or tables; the Pillar built here is not kept after
        /// drawing.
        /// </summary>
        public void DrawDwg(Geometry g, StickEntity z, Grand.Point2d pg)
        {
            Pillar p = new Pillar(z, this);
            p.Draw(g, pg);
        }

        /// <summary>
        /// Writes every group into one BookOutput and sends it. Sorting is done in place, so the
        /// order of Pillars is changed afterwards.
        /// </summary>
        internal void ToTable()
        {
            if (!__OutRows && !__OutImage) { return; }

            // Groups are ordered by their first Pillar's CompareTo: those with a BianHao first,
            // then by BianHao or Name.
            Pillars.Sort((a, b) => { return a[0].CompareTo(b[0]); });

            BookOutput book = new BookOutput();

            for (Int32 i = 0; i < Pillars.Count; i++)
            {
                // Position taken before this group's rows are written, so that the group's images
                // can be placed there, ahead of its rows.
                Int32 pos = book.Position;

                // Called even when __OutRows is false (book null), because it fills OutSteels and
                // OutGuJins, without which GetImage returns null.
                Pillars[i][0].ToTable(__OutRows ? book : null, Pillars[i].Count);

                if (__OutImage)
                {
                    List<EImage> images = Pillars[i][0].GetImage();
                    if (images != null)
                    {
                        // Images go in from last to first at the same position; when each insert
                        // lands before what is already there, they end up in list order.
                        for (Int32 j = images.Count - 1; j >= 0; j--)
                        {
                            book.InsertImage(images[j], pos);
                        }
                    }
                }
            }

            book.SendOut();
        }

        /// <summary>
        /// One column stick prepared for output. Its bars and GuJin entries are computed once in
        /// the constructor; ToTable or Draw then numbers them and fills the Out lists that the
        /// image and row helpers read.
        /// </summary>
        internal class Pillar : Snow.Entity
        {
            private OutBook Book;
            private StickEntity Stick;

            private List<StickEntity> ButSticks;
            private List<StickEntity> TopSticks;

            /// <summary>
            /// Built bars and GuJin entries; the constructor sorts both, and the run-grouping loops
            /// and Merge's pairwise check depend on that order.
            /// </summary>
            private List<Steel> Steels;
            private List<GuJin> GuJins;
            /// <summary>
            /// The parts actually written by the last ToTable or Draw; each of those methods clears
            /// them first.
            /// </summary>
            private List<Steel> OutSteels;
            private List<GuJin> OutGuJins;

            /// <summary>
            /// Read from the stick's floor; the circle branch of the constructor moves the circle's
            /// end points inward by this amount.
            /// </summary>
            private Int32 _GuHu { get { return Floor.GuJinBaoHu; } }
            private Int32 _LaHu { get { return Floor.LaGouBaoHu; } }

            /// <summary>
            /// Builds bars first and GuJin entries second, because the GuJin step uses bar data:
            /// the smallest ZJ, the intervals in djes and, in mode 2, whether any bar exists.
            /// </summary>
            public Pillar(StickEntity e, OutBook book) : base()                   //钢筋和箍筋两个分离
            {
                Steels = new List<Steel>();
                GuJins = new List<GuJin>();

                OutSteels = new List<Steel>();
                OutGuJins = new List<GuJin>();

                Book = book;
                Stick = e;

                // Set before the bar loop because the Steel constructor reads TopSticks and
                // ButSticks to find connecting bars.
                ButSticks = e.DownStickEnts();
                TopSticks = e.UpStickEnts();

                // Smallest ZJ over all vertices, including bars that are later dropped for zero
                // length; it ends as 0 when the shape has no vertices.
                Int32 minZJ = Int32.MaxValue;                     //针对合墙没每根钢筋的直径
                for (Int32 i = 0; i < (e.Shape.mVerts == null ? 0 : e.Shape.mVerts.Length); i++)         //针对合墙,钢筋只属于一个构件
                {
                    Steel steel = new Steel(e.Shape.mVerts[i], this, i);

                    // A zero-length bar is not kept, but its ZJ still counts toward minZJ.
                    if (steel.Lenght > 0)
                    {
                        Steels.Add(steel);
                    }

                    JB_ZJ jb = steel.GetJb();

                    if (jb.ZJ < minZJ)
                    {
                        minZJ = (Int32)jb.ZJ;
                    }
                }

                // A mode 2 Pillar with no bars returns here with no GuJin entries, unless __CaDing
                // is set and __Fixed is non-zero.
                if (OutBook.__OutMod == 2)
                {
                    if (Steels.Count == 0)                  //而且不是顶墩图截取
                    {
                        if (!OutBook.__CaDing || (OutBook.__CaDing && OutBook.__Fixed == 0))
                        {
                            return;             //按墩者，钢筋为空，则空
                        }
                    }
                }

                // Sorting puts bars that compare equal next to each other, which the run grouping
                // in ToTable and Draw and the pairwise check in Merge rely on.
                Steels.Sort((a, b) => { return a.CompareTo(b); });

                if (minZJ == Int32.MaxValue) minZJ = 0;

                #region 箍筋

                if (Stick.Shape != null)
                {
                    // A zero ZJ1 in the stick's mJB means no GuJin entries are built at all.
                    if (!Stick.Shape.mJB.ZJ1.IsZero)                                                //箍筋为空，则没有箍筋
                    {
                        #region 计算箍筋，创建箍筋

                        Int32 ding = 0;
                        Int32 jj = 0;
                        JB_ZJ? bz1 = null;

                        if (OutBook.__OutMod == 2)
                        {
                            // Only the low 16 bits of mGuJinDis serve as len here. ding starts as
                            // len, and GetDing leaves it at that value when len is 100 or less.
                            Int32 len = (Int32)Stick.mGuJinDis & 0xffff;
                            ding = len;
                            // bz1 gets a value only when GetDing finds JB and ZJ in the mFBGJ
                            // setting; only then are the separate 加密 GuJin entries built below, so
                            // they exist only in mode 2.
                            bz1 = GetDing(len, ref ding, ref jj);
                            // A Pillar without bars whose ding came out 0 gets a negative ding,
                            // which the mode 2 branch of CreateGuJin reads as the flag for the 墩
                            // label.
                            if (ding == 0 && OutBook.__CaDing && Steels.Count == 0)
                            {
                                ding = -OutBook.__CaDing_sl;
                            }
                        }

                        #region 截钢性的扎丝                //保证扎丝的分离性

                        // Intervals [G_Y, G_Y + G_L] of bars that the Steel constructor marked
                        // (mode 1, bottom Jie type 3, Jie length over 50). They are combined by
                        // Trunk.Merge and later passed to Impress on each new Trunk.
                        List<Pair<Int32, Int32>> djes = new List<Pair<Int32, Int32>>();
                        if (OutBook.__OutMod == 1 && PillarForm.FloorGridView.fDaJieJiaGu)
                        {
                            for (Int32 i = 0; i < Steels.Count; i++)
                            {
                                if (Steels[i].G_L > 0)
                                {
                                    Int32 v1 = Steels[i].G_Y;
                                    Int32 v2 = Steels[i].G_Y + Steels[i].G_L;
                                    djes.Add(new Pair<Int32, Int32>(v1, v2));
                                }
                            }
                            djes = Trunk.Merge(djes);
                        }

                        #endregion

                        // Trunk.Jiami is static, so the value evaluated here with this Pillar's
                        // minZJ holds for every Trunk until the next Pillar sets it. It has to be
                        // set before CreateGuJin builds and computes the Trunks.
                        Trunk.Jiami = (Int32)Grand.Exp.Eval(PillarForm.FloorGridView.mJiaGuJianJu, false, new Object[] { "modij", minZJ, false, "SL", minZJ });

                        // A result of 0 falls back to 50.
                        if (Trunk.Jiami == 0) { Trunk.Jiami = 50; }

                        List<Pair<JB_2ZJ_2JJ_BTE, Trunk>> trunks = new List<Pair<JB_2ZJ_2JJ_BTE, Trunk>>();

                        if (Stick.Shape.mAros != null)
                        {
                            Int32 dd4 = ding;
                            // When bz1 has a value and ding is positive, each Arounds2 gets its
                            // own 加密 GuJin with count ding and Type 1, and the height pieces are
                            // then built with 0 instead of ding, so ding enters the counts only
                            // through these entries.
                            if (bz1.HasValue && ding > 0)
                            {
                                dd4 = 0;

                                for (Int32 i = 0; i < Stick.Shape.mAros.Length; i++)
                                {
                                    GuJin gj1 = new GuJin(this, Stick.Shape.mAros[i],
                                        new JB_2ZJ_JJ(bz1.Value.JB, bz1.Value.ZJ, jj), Stick.Shape.mJB, "加密" + (jj > 0 ? "加" + jj.ToString() : ""), ding, 1);
                                    // Arounds2 outlines that come out as EType 2 or 4 get no
                                    // separate 加密 entry.
                                    if (gj1.EType != 2 && gj1.EType != 4)
                                    {
                                        GuJins.Add(gj1);
                                    }
                                }
                            }

                            // Runs for every Arounds2; those sharing one JB set share one Trunk
                            // through the trunks list.
                            for (Int32 i = 0; i < Stick.Shape.mAros.Length; i++)
                            {
                                CreateGuJin(trunks, Stick.Shape.mAros[i], dd4, djes);     //箍筋片段集是按箍筋属性来存放的
                            }
                        }

                        // A circular section: the first side line's two points span the circle and
                        // are moved inward by _GuHu before the GuJin outline is built from them.
                        if (Stick.Shape.mLines != null && Stick.Shape.mLines.Length > 0 && Stick.Shape.mLines[0].IsCircle)
                        {
                            VertexF v1 = Stick.Shape.mLines[0].Points[0];
                            VertexF v2 = Stick.Shape.mLines[0].Points[1];
                            Pointf p1 = new Pointf(v1.X, v1.Y);
                            Pointf p2 = new Pointf(v2.X, v2.Y);

                            Vectorf nor = (p2 - p1);
                            Vectorf nor1 = nor.Normal() * _GuHu;
                            // Each end moves _GuHu toward the other along the line; if Normal()
                            // gives the unit direction, points 0 and 600 apart with _GuHu 25
                            // become 25 and 575.
                            p1 += nor1; p2 -= nor1;

                            PillarOper.Arounds ars = new PillarOper.Arounds(new VertexF[] { new VertexF(p1, 1), new VertexF(p2, 1) });

                            // Unlike the polygon loop above, the circle's 加密 entry is added
                            // without checking its EType.
                            if (bz1.HasValue && ding > 0)
                            {
                                CreateGuJin(trunks, new Arounds2(Stick, ars), 0, djes);
                                GuJin gj1 = new GuJin(this, new Arounds2(Stick, ars), new JB_2ZJ_JJ(bz1.Value.JB, bz1.Value.ZJ, jj), Stick.Shape.mJB, "加密" + (jj > 0 ? "加" + jj.ToString() : ""), ding, 1);
                                GuJins.Add(gj1);
                            }
                            else
                            {
                                CreateGuJin(trunks, new Arounds2(Stick, ars), ding, djes);
                            }
                        }

                        #endregion
                    }
                }

                // Sorting by GuJin.CompareTo puts entries that EqualsMerge may join next to each
                // other, which the run loops in ToTable and Draw need.
                GuJins.Sort((a, b) => { return a.CompareTo(b); });

                #endregion
            }

            /// <summary>
            /// Works out ding (how many extra GuJin) and jj from the mFBGJ setting and the length
            /// len. It returns the JB and ZJ to use for them, or null when the setting gives none.
            /// </summary>
            private Nullable<JB_ZJ> GetDing(Int32 len, ref Int32 ding, ref Int32 jj)
            {
                // An empty setting goes straight to the default count rule at the end.
                if (PillarForm.FloorGridView.mFBGJ != "")
                {
                    // The '@' form: jj is the number after it and ding is (len - 100) / jj
                    // truncated, so len 1000 with '@150' gives 900 / 150 = 6. Int32.Parse throws
                    // FormatException when the rest is not an integer.
                    if (PillarForm.FloorGridView.mFBGJ[0] == '@')
                    {
                        String bz1 = PillarForm.FloorGridView.mFBGJ.Substring(1);
                        jj = Int32.Parse(bz1);
                        if (len > 100)
                        {
                            ding = (Int32)((len - 100d) / jj);
                        }   //只是间距
                        return null;
                    }

                    // mFBGJ is passed by ref, so each Extract call is able to assign the setting
                    // text itself.
                    Nullable<JB_ZJ_JJ> test = JB_ZJ_JJ.Extract(ref PillarForm.FloorGridView.mFBGJ, false);

                    // Same count rule as the '@' form, plus the extracted JB and ZJ.
                    if (test.HasValue)
                    {
                        jj = test.Value.JJ;
                        if (len > 100)
                        {
                            ding = (Int32)((len - 100d) / jj);        //单独来设置间距
                        }
                        return test.Value.JBZJ;
                    }

                    Nullable<SL_JB_ZJ> test2 = SL_JB_ZJ.Extract(ref PillarForm.FloorGridView.mFBGJ, false);   //设含片段的直径的增加数量

                    // ding takes the extracted SL when len exceeds 100.
                    if (test2.HasValue)
                    {
                        if (len > 100) { ding = test2.Value.SL; }
                        return new JB_ZJ(test2.Value.JB, test2.Value.ZJ);
                    }

                    // Otherwise ding follows the default rule, and the JB and ZJ are returned if
                    // this last Extract found any.
                    Nullable<JB_ZJ> bz3 = JB_ZJ.Extract(ref PillarForm.FloorGridView.mFBGJ, false);           //只设置片段的直径的增加数量
                    if (len > 100)
                    {
                        // Default rule: over 600 gives (len - 100) / 500 + 1 truncated, plus one
                        // when the rest is at least 300. For len 1400: 1300 / 500 + 1 = 3.6, so 3;
                        // the rest 1300 - 1000 = 300, so ding becomes 4. For len 1200 the rest is
                        // 100 and ding stays 3. A len from 101 to 600 gives 2.
                        if (len > 600)
                        {
                            ding = (Int32)((len - 100d) / 500d + 1d);
                            if (len - 100 - (ding - 1) * 500 >= 300)
                            {
                                ding += 1;
                            }
                        }
                        else
                        {
                            ding = 2;
                        }
                    }            //长度

                    if (bz3.HasValue)
                    {
                        return bz3.Value;
                    }
                }

                // Reached with an empty setting; the same default rule as above, with null
                // returned.
                if (len > 100)
                {
                    if (len > 600)
                    {
                        ding = (Int32)((len - 100d) / 500d + 1d);
                        if (len - 100 - (ding - 1) * 500 >= 300)
                        {
                            ding += 1;
                        }
                    }
                    else
                    {
                        ding = 2;
                    }
                }                                          //这个是根据层表的长度得到的箍筋私数量，是种默认做法

                return null;
            }

            /// <summary>
            /// Filters and rescales Type 4 pieces; other Types pass through unchanged, and a null
            /// result tells the caller to drop the piece.
            /// </summary>
            private GuJin AddHexin(GuJin g)
            {
                if (g.Type == 4)                                    //10-8作了更改，对柱而言，头尾的核芯没什么意义
                {
                    if (OutBook.__NotHeXin || (!OutBook.__NotHeXin_Nei && g.EType == 2) || (!OutBook.__NotHeXin_Lag && g.EType == 4))
                    {

                        return null;
                    }
                }
                // Runs after the filters, so only kept Type 4 pieces are rescaled; a count that
                // Modify leaves below 1 drops the piece.
                if (g != null && g.Type == 4 && (Int32)OutBook.__NotHeXin_Count != 0)
                {
                    g.Count = OutBook.__NotHeXin_Count.Modify(g.Count);
                    if (g.Count < 1) return null;                               //盖核芯箍筋
                }
                return g;
            }

            /// <summary>
            /// Finds or builds the Trunk for this outline's JB set, then turns its height pieces
            /// into GuJin entries according to __OutMod. Outlines whose JB sets compare equal share
            /// one piece split and one Compute.
            /// </summary>
            private void CreateGuJin(List<Pair<JB_2ZJ_2JJ_BTE, Trunk>> trunks, Arounds2 around, Int32 ding, List<Pair<Int32, Int32>> djes)      //得到箍筋片段集合，然后再生成箍筋集合
            {
                Trunk trunk = null;

                // An outline with its own non-zero ZJ1 overrides the stick's shared mJB and so
                // gets its own Trunk.
                JB_2ZJ_2JJ_BTE jb = Stick.Shape.mJB;                           //通过构件共享的配筋值
                if (!around.JBZJ.ZJ1.IsZero)                                            //箍筋有每个上不配筋直径的
                {
                    jb = (JB_2ZJ_2JJ_BTE)around.JBZJ;
                }

                // Matching uses ==, so every outline whose JB set equals an earlier one reuses
                // that Trunk.
                for (Int32 i = 0; i < trunks.Count; i++)            //箍筋有几个，箍筋片段集集合就有几个成员
                {
                    if (jb == trunks[i].First) { trunk = trunks[i].Second; break; }
                }

                if (trunk == null)
                {
                    trunk = new Trunk();

                    Int32 h2 = Stick.GetTopJiaMi(true);
                    Int32 h3 = Stick.GetBotJiaMi(true);
                    Int32 jl = Stick.BeamHeight;
                    Int32 h1 = Stick.Height;

                    // With Seat 0, either no JJ2 or h2 + h3 + jl reaching h1 - 100 gives a single
                    // piece, plus a beam piece when BeamHeight is set. Because that test is the
                    // same as h5 <= 100, a Seat 0 stick that reaches the else branch has a middle
                    // above 100.
                    if (Stick.Shape.mJB.Seat == 0 && (jb.JJ2 == 0 || h2 + h3 + jl >= h1 - 100))          //墩宽；只设置f1,f2 ,f3 之一，箍筋片段集合只有一个箍筋片段
                    {
                        if (jl == 0)        //没有上墩点或没有墩
                        {
                            // No beam height: one BJM piece over the full Height.
                            trunk.Add(h1, jb.Bottom, Trunk.PieceType.BJM);
                        }
                        else     //构件的高由上墩点分为头尾两段分别按f1,f2来配筋
                        {
                            // The HX piece at beam height uses mJB2 when present, else the Bottom
                            // value.
                            trunk.Add(h1 - jl, jb.Bottom, Trunk.PieceType.BJM);
                            trunk.Add(jl, !Stick.Shape.mJB2.HasValue ? jb.Bottom : (JB_2ZJ_JJ)Stick.Shape.mJB2.Value, Trunk.PieceType.HX);
                        }
                    }
                    else
                    {
                        // Four pieces (BJM, M, TJM, HX); their heights always add up to h1, since
                        // h3 + (h1 - jl - h3 - h2) + h2 + jl = h1, and the fold below keeps that
                        // sum.
                        Int32 h4 = h3;          //顶构件时，h4为分析时的底加密
                        Int32 h5 = h1 - jl - h3 - h2;
                        Int32 h6 = h2;
                        Int32 h7 = jl;

                        // A middle of 100 or less is folded into the top piece: with h1 1580, jl
                        // 500, h2 and h3 500, h5 would be 80, so h6 becomes 580 and h5 0.
                        if (h5 <= 100)
                        {
                            h6 = h1 - jl - h3;          //顶加密自动加长以使底剩下三个等份与中，顶连着
                            h5 = 0;
                        }

                        trunk.Add(h4, jb.Bottom, Trunk.PieceType.BJM);
                        trunk.Add(h5, jb.Middle, Trunk.PieceType.M);          //在墩加密区的h5为0，则此片段在墩的上墩点处理处为在移除
                        trunk.Add(h6, jb.Top, Trunk.PieceType.TJM);
                        trunk.Add(h7, !Stick.Shape.mJB2.HasValue ? jb.Top : (JB_2ZJ_JJ)Stick.Shape.mJB2.Value, Trunk.PieceType.HX);
                    }

                    // In mode 1 with fDaJieJiaGu, each merged interval from djes goes into the
                    // Trunk as start and length before Compute.
                    if (OutBook.__OutMod == 1)
                    {
                        if (trunk.Count > 0 && PillarForm.FloorGridView.fDaJieJiaGu)                    //截取钢筋和加固扎丝与箍筋尽量在要给位置
                        {
                            for (Int32 i = 0; i < djes.Count; i++)
                            {
                                trunk.Impress(djes[i].First, djes[i].Second - djes[i].First);
                            }
                        }
                    }

                    // Compute runs once per Trunk, after all pieces and intervals are in.
                    trunk.Compute();    //这里集体计算箍筋扎丝，尽量所有箍筋都在一个长度位置都有扎丝

                    trunks.Add(new Pair<JB_2ZJ_2JJ_BTE, Trunk>(jb, trunk));   //trunks主要在这里增量
                }

                // A Trunk with no pieces yields nothing for this outline; it stays cached, so
                // later outlines with the same JB set return here too.
                if (trunk.Count == 0) { return; }

                #region 生成箍筋对象

                // Mode 3 builds one GuJin per outline with count __DingSL and the first piece's
                // type, without using the piece counts.
                if (OutBook.__OutMod == 3)
                {
                    // The & 7 keeps the low three bits of the piece type as the GuJin Type.
                    GuJin g5 = new GuJin(this, around, trunk.GetJB(0), jb, "", OutBook.__DingSL, (Int32)trunk.GetType(0) & 7);
                    GuJins.Add(g5);
                    return;
                }

                // mGuJinDis is unsigned, so the shift is logical and a and b always fall in 0 to
                // 65535. Mode 1 uses that value as the lower bound with Height as the upper one.
                // Mode 2 uses it as the upper bound from 0. Any other mode counts over 0 to
                // Height.
                Int32 a = OutBook.__OutMod == 1 ? (Int32)(Stick.mGuJinDis >> 16) : 0;
                Int32 b = OutBook.__OutMod == 2 ? (Int32)(Stick.mGuJinDis >> 16) : Stick.Height;

                ThreeInt taoslBook = new ThreeInt();
                // The ThreeInt is looked up only in mode 1 with __Taosl on, __NotOt off and Seat
                // 0; otherwise the default taoslBook is kept and its Size decides the branch
                // below.
                if (OutBook.__OutMod == 1 && !OutBook.__NotOt && OutBook.__Taosl && jb.Seat == 0)
                {
                    Pair<Int32, Int32> tezhi = new Pair<Int32, Int32>(jb.JJ1, jb.JJ2);

                    for (Int32 i = 0; i < OutBook.__GuJinList.Count; i++)
                    {
                        if (OutBook.__GuJinList[i].First.Equals(tezhi))
                        {
                            taoslBook = OutBook.__GuJinList[i].Second;
                            break;
                        }
                    }
                }

                // Rescaled path: a trailing HX piece becomes its own GuJin through AddHexin, and
                // the other pieces are summed within a..b into one GuJin whose count goes through
                // taoslBook.Modify.
                if (taoslBook.Size > 0)                                     //此时都是单片段
                {
                    Int32 count = trunk.Count;
                    if (trunk.GetType(trunk.Count - 1) == Trunk.PieceType.HX)
                    {
                        // The HX count is taken with GetSL(index) alone, without the a..b range.
                        Int32 h = trunk.GetSL(trunk.Count - 1);
                        count--;
                        if (h > 0)
                        {
                            // trunk.GetSL() with no arguments fills the String bzText parameter,
                            // so it supplies the Bz text.
                            GuJin g1 = new GuJin(this, around, trunk.GetJB(trunk.Count - 1), jb, trunk.GetSL(), h, (Int32)trunk.GetType(trunk.Count - 1) & 7);
                            g1 = AddHexin(g1);

                            if (g1 != null)
                            {
                                GuJins.Add(g1);
                            }
                        }
                    }

                    Int32 sum1 = 0;
                    for (Int32 i = 0; i < count; i++)
                    {
                        sum1 += trunk.GetSL(i, a, b);
                    }

                    // Modify is skipped for a zero sum, and a sum that it turns to 0 or less adds
                    // nothing.
                    if (sum1 > 0)
                    {
                        sum1 = taoslBook.Modify(sum1);
                    }

                    if (sum1 > 0)
                    {
                        // The combined GuJin takes the first piece's JB and Type.
                        GuJin g2 = new GuJin(this, around, trunk.GetJB(0), jb, trunk.GetSL(), sum1, (Int32)trunk.GetType(0) & 7);
                        GuJins.Add(g2);
                    }
                }
                else
                {
                    // Mode 1 without rescaling: one GuJin per piece with a positive count inside
                    // a..b, each passed through AddHexin and then, with __NotOt, kept only when
                    // Type is 4.
                    if (OutBook.__OutMod == 1)
                    {
                        for (Int32 i = 0; i < trunk.Count; i++)
                        {
                            Int32 sum1 = trunk.GetSL(i, a, b);

                            if (sum1 > 0)
                            {
                                GuJin g6 = new GuJin(this, around, trunk.GetJB(i), jb, trunk.GetSL(), sum1, (Int32)trunk.GetType(i) & 7);
                                g6 = AddHexin(g6);
                                if (g6 != null && g6.Type != 4 && OutBook.__NotOt/*保证扎丝存在的时候无论柱在主图出图过程中图形如何改变，扎丝也存在*/)
                                {
                                    g6 = null;
                                }
                                if (g6 != null)
                                {
                                    GuJins.Add(g6);
                                }
                            }
                        }
                    }
                    else if (OutBook.__OutMod == 2)
                    {
                        // A negative ding only comes from the __CaDing case in the constructor; it
                        // is made positive here and then used only as the count of a 墩 entry.
                        Boolean c = ding >= 0;                       //5-5 如果设置“定”必须加

                        if (!c)
                        {
                            ding = -ding;
                        }

                        // Count of the first piece inside 0..b; zero means the count comes only
                        // from ding and __Fixed.
                        Int32 extra = trunk.GetSL(0, a, b);

                        if (extra == 0)            //核芯或核芯之一
                        {
                            if (c)
                            {
                                // With ding 3 and __Fixed 2 the Bz text is 定3+核2 and the count is
                                // 5, or just 2 when EType is 2 or 4; with both at 0 nothing is
                                // added.
                                if (ding + OutBook.__Fixed > 0)
                                {
                                    String e = ding > 0 ? "定" + ding : "";
                                    if (OutBook.__Fixed > 0)
                                    {
                                        e += (e.Length > 0 ? "+" : "") + "核" + OutBook.__Fixed;
                                    }
                                    GuJin g6 = new GuJin(this, around, trunk.GetJB(0), jb, e, extra, (Int32)trunk.GetType(0) & 7);
                                    g6.Count = (g6.EType == 2 || g6.EType == 4) ? OutBook.__Fixed : ding + OutBook.__Fixed;          //5-5核芯数量的设置问题
                                    if (g6.Count > 0)
                                    {
                                        GuJins.Add(g6);
                                    }
                                }
                            }
                            else
                            {
                                String e = "墩" + ding;
                                GuJin g6 = new GuJin(this, around, trunk.GetJB(0), jb, e, extra, (Int32)trunk.GetType(0) & 7);
                                g6.Count = ding;
                                if (g6.Count > 0)
                                {
                                    GuJins.Add(g6);
                                }
                            }
                        }
                        else
                        {
                            // bz6 stays true while each following piece has the same JB and ZJ as
                            // the one before, and those counts are merged into extra. From the
                            // first piece that differs, it and every later piece get their own
                            // GuJin, and the loop stops at the first piece with no count.
                            Boolean bz6 = true;
                            for (Int32 i = 1; i < trunk.Count; i++)          //i=0,为第一个箍筋片段已经在上面一块处理了，来源于第一片段
                            {
                                Int32 bz4 = trunk.GetSL(i, a, b);
                                if (bz4 <= 0) break;

                                JB_2ZJ_JJ jb2 = trunk.GetJB(i);
                                if (bz6 && (JB_2ZJ)jb2 == (JB_2ZJ)trunk.GetJB(i - 1))
                                {
                                    extra += bz4;
                                }
                                else
                                {
                                    bz6 = false;
                                    GuJin g7 = new GuJin(this, around, jb2, jb, trunk.GetSL(), bz4, (Int32)trunk.GetType(i) & 7);
                                    g7.Bz = "箍" + bz4 + "间" + jb2.JJ;
                                    GuJins.Add(g7);
                                }
                            }

                            // Example: first piece 10, the next piece 4 with equal JB and ZJ, ding
                            // 3, __Fixed2 0: extra is 14, the Bz text is 定3+芯14 followed by 间 and
                            // the first piece's JJ, and the count is 17, or 14 for EType 2 or 4.
                            GuJin g6 = new GuJin(this, around, trunk.GetJB(0), jb, trunk.GetSL(), extra, (Int32)trunk.GetType(0) & 7);

                            String bzc = ding > 0 ? "定" + ding : "";
                            bzc += (bzc.Length > 0 ? "+" : "") + "芯" + extra;
                            if (OutBook.__Fixed2 > 0)
                            {
                                bzc += (bzc.Length > 0 ? "+" : "") + "核" + OutBook.__Fixed2;
                            }
                            g6.Bz = bzc + "间" + trunk.GetJB(0).JJ;

                            g6.Count = (g6.EType == 2 || g6.EType == 4) ? extra + OutBook.__Fixed2 : extra + OutBook.__Fixed2 + ding;
                            if (g6.Count > 0)
                            {
                                GuJins.Add(g6);
                            }
                        }
                    }
                }

                #endregion
            }

            /// <summary>
            /// The stick's floor; the _GuHu, _LaHu and Jie lookups read from it.
            /// </summary>
            private PillarFloor Floor { get { return Stick.Floor; } }

            /// <summary>
            /// 0 turns the 反 mark off; otherwise a TopGou whose absolute value exceeds this gets
            /// the 反 mark in the rows and a different rank in the bar sort.
            /// </summary>
            private Int32 FanSi { get { return OutBook.__FanShi ? OutBook.__FanShi_len : 0; } }

            private Boolean WanMaoXuXian { get { return OutBook.__XuXian; } }

            /// <summary>
            /// Numbers bars and GuJin entries and writes them as rows. book may be null, in which
            /// case only the numbering and the Out lists are updated; js is the group multiplier,
            /// shown in the name and passed to each row.
            /// </summary>
            internal void ToTable(BookOutput book, Int32 js)
            {
                OutSteels.Clear();
                OutGuJins.Clear();

                Int32 order = 1;                       //钢筋序号从1开始

                if (book != null)
                {
                    String bz = BianHao;

                    bz = bz + (bz != "" ? "-" : "") + Name;

                    // For BianHao A, Name B and js 3 the name is A-B*3共; an empty BianHao drops
                    // the dash.
                    if (js > 1) { bz += "*" + js + "共"; }
                    book.Name = bz;
                }

                // Bar rows are skipped only in mode 1 with __NotOt set and __NotHeXin clear.
                if (OutBook.__OutMod != 1 || !OutBook.__NotOt || OutBook.__NotHeXin)  //针对合墙钢筋不该重复
                {
                    // Bars that compare equal form one row: for A, A, A, B the first row counts 3
                    // with order 1 and B gets order 2, and i jumps past each run.
                    for (Int32 i = 0; i < Steels.Count; i++)                        //7-29 长度相同且连续两段的长度可以合并   实际钢筋位置很近且上下后的箍筋的直径和个数都相同的生生成两根钢筋
                    {
                        Int32 sl = 0;

                        for (Int32 j = i + 1; j < Steels.Count; j++)
                        {
                            if (Steels[i].CompareTo(Steels[j]) != 0) { break; }
                            sl++;
                        }

                        // Steels holds only bars kept with a positive Lenght, so this returns true
                        // and order advances for each run.
                        if (Steels[i].ToTable(book, sl + 1, order, js))     //单个钢筋输出表格
                        {
                            OutSteels.Add(Steels[i]);
                            // Run members take the leader's Order2, which DrawImage prints on
                            // every bar in the section image.
                            for (Int32 j = 0; j < sl; j++) { Steels[i + j + 1].Order2 = order; }
                            order++;
                        }

                        i += sl;
                    }
                }

                // Row prefix such as 层高3000梁高500箍筋; it goes only on the first GuJin row written,
                // and mode 2 uses none.
                String lq = "层高" + Stick.Height;

                if (Stick.BeamHeight > 0)
                {
                    lq += "梁高" + Stick.BeamHeight;
                }

                lq += "箍筋";

                if (OutBook.__OutMod == 2) { lq = ""; }

                String pre = "";

                for (Int32 i = 0; i < GuJins.Count; i++)
                {
                    // Outlines that ComputeGuJin could not size have no Data and are skipped.
                    if (GuJins[i].DataLenght == 0) { continue; }

                    Int32 sl = GuJins[i].Count;
                    Int32 n = 1;

                    // Joins the run of neighbours that EqualsMerge accepts. Each check compares
                    // the current last member with the next one; sl adds their counts, and n grows
                    // at every Type change between neighbours. i ends on the run's last member,
                    // which is the one written.
                    for (Int32 j = i + 1; j < GuJins.Count; j++)
                    {
                        if (!GuJins[i].EqualsMerge(GuJins[j])) { break; }

                        sl += GuJins[j].Count;

                        if (GuJins[i].Type != GuJins[j].Type)
                        {
                            n++;                           //有几个加密或是核芯
                        }
                        i++;
                    }

                    String bz3lq = GuJins[i].Bz;

                    // In mode 1 a run of Type 4 only (no Type change) shows 核芯 with its JJ;
                    // anything else shows its Bz plus 间 and the fJb JJ text.
                    if (OutBook.__OutMod == 1)
                    {
                        if (GuJins[i].Type == 4 && n == 1)
                        {
                            bz3lq = "核芯" + GuJins[i].Jb.JJ;
                        }
                        else
                        {
                            bz3lq = bz3lq + "间" + GuJins[i].fJb.JJString();
                        }
                    }

                    // A Bz text equal to the previous written row's is left out, and lq is cleared
                    // after the first row written.
                    if (GuJins[i].ToTable(book, sl, lq + (pre == bz3lq ? "" : bz3lq), js))
                    {
                        OutGuJins.Add(GuJins[i]);
                        lq = "";
                        pre = bz3lq;
                    }
                }
            }

            /// <summary>
            /// Writes one text line per GuJin run into a drawing, moving 100 down before each line
            /// and adding 洞边加加 to a run of Type 4 only.
            /// </summary>
            internal void Draw(Geometry g, Grand.Point2d pg)                 //12-9
            {
                OutSteels.Clear(); OutGuJins.Clear();

                for (Int32 i = 0; i < GuJins.Count; i++)
                {
                    if (GuJins[i].DataLenght == 0) { continue; }

                    Int32 sl = GuJins[i].Count;
                    Int32 n = 1;

                    for (Int32 j = i + 1; j < GuJins.Count; j++)
                    {
                        if (!GuJins[i].EqualsMerge(GuJins[j])) { break; }

                        sl += GuJins[j].Count;

                        if (GuJins[i].Type != GuJins[j].Type) { n++; }
                        i++;
                    }

                    // ToString returns an empty string for a total count of 0, and such runs are
                    // not drawn.
                    String bz = GuJins[i].ToString(sl);

                    if (bz != "")
                    {
                        OutGuJins.Add(GuJins[i]);

                        pg.Y = pg.Y - 100;

                        if (GuJins[i].Type == 4 && n == 1)
                        {
                            bz += "洞边加加";
                        }

                        g.DrawString(bz, pg.To3d(), 80, 0, 0.7, 0);
                        OutGuJins.Add(GuJins[i]);
                    }
                }
            }

            internal Double Rotate { get { return Stick.AngRotate; } }

            internal StickShape Shape { get { return Stick.Shape; } }

            internal String Name { get { return Stick.Name; } }

            internal String BianHao { get { return Stick.BianHao; } }

            internal Int32 SteelCount { get { return OutSteels.Count; } }

            internal Int32 GuJinCount { get { return OutGuJins.Count; } }

            internal Int32 Count { get { return Steels.Count; } }

            /// <summary>
            /// Returns null unless ToTable or a Draw method has put something into OutSteels or
            /// OutGuJins.
            /// </summary>
            internal List<EImage> GetImage()
            {
                if (OutSteels.Count == 0 && OutGuJins.Count == 0)            //钢筋图元为空  箍筋也为空  不能进行柱钢筋图片的生成
                {
                    return null;
                }

                // FanSi > 0 switches the 反 handling on, and FanSi is also its threshold.
                BookImage bi = new BookImage(this, FanSi > 0, FanSi);

                return bi.GetOutPutImage(true);
            }

            /// <summary>
            /// Drawing counterpart of ToTable: numbers bars the same way without a BookOutput, then
            /// writes bar and GuJin text beside the stick's text point.
            /// </summary>
            public override void Draw(Geometry g)
            {
                Stick.Draw2(g);

                OutSteels.Clear(); OutGuJins.Clear();                                  //添加到Pillar的各个方法

                Int32 order = 1;                       //钢筋序号从1开始

                if (OutBook.__OutMod != 1 || !OutBook.__NotOt || OutBook.__NotHeXin)  //针对合墙钢筋不该重复
                {
                    for (Int32 i = 0; i < Steels.Count; i++)                        //7-29 长度相同且连续两段的长度可以合并   实际钢筋位置很近且上下后的箍筋的直径和个数都相同的生生成两根钢筋
                    {
                        Int32 sl = 0;

                        for (Int32 j = i + 1; j < Steels.Count; j++)
                        {
                            if (Steels[i].CompareTo(Steels[j]) != 0) { break; }
                            sl++;
                        }

                        // Sets SL directly; DrawDWG writes a description only for bars with SL
                        // set, so run members other than the leader get only their number.
                        if (Steels[i].Lenght > 0)
                        {
                            Steels[i].Order2 = order;

                            Steels[i].SL = sl + 1;                                  //SL是4个钢筋数量的前一钢筋的变量
                            OutSteels.Add(Steels[i]);
                            for (Int32 j = 0; j < sl; j++) { Steels[i + j + 1].Order2 = order; }           //这样做
                            order++;
                        }

                        i += sl;
                    }
                }

                #region 钢筋绘制

                // PtText is relative to the stick, so the stick's Point is added, and the text
                // block starts 100 right and 100 below that.
                Point2d ptSource = Stick.PtText;                    //PtText的得到
                ptSource.X = ptSource.X + Stick.Point.X;
                ptSource.Y = ptSource.Y + Stick.Point.Y;
                ptSource.Y -= 100;                          //文本向下100
                ptSource.X += 100;                          //文本 向右100

                for (Int32 i = 0; i < Steels.Count; i++)        //截面定位点每个钢筋绘制为　截面定位点　加上　钢筋的点
                {
                    // DrawDWG moves ptSource down by 70 for each bar that has a description,
                    // stacking the lines.
                    Steels[i].DrawDWG(g, ref ptSource);
                }

                #endregion

                #region 箍筋绘制

                // The mJB text sits 30 below the last bar line, and each GuJin run follows 60
                // lower.
                ptSource.Y = ptSource.Y - 30;
                g.DrawString(Shape.mJB.RepString, ptSource.To3d(), 50, 0, 0.7, 0);       //这个箍筋规格字符串所在的位置
                ptSource.Y = ptSource.Y - 60;

                for (Int32 i = 0; i < GuJins.Count; i++)
                {
                    if (GuJins[i].DataLenght == 0) { continue; }

                    Int32 sl = GuJins[i].Count;
                    Int32 n = 1;

                    for (Int32 j = i + 1; j < GuJins.Count; j++)
                    {
                        if (!GuJins[i].EqualsMerge(GuJins[j])) { break; }

                        sl += GuJins[j].Count;

                        if (GuJins[i].Type != GuJins[j].Type) { n++; }
                        i++;
                    }

                    // Unlike the table, a run with total count 0 still advances the line with an
                    // empty string.
                    String bz = GuJins[i].ToString(sl);
                    g.DrawString(bz, ptSource.To3d(), 50, 0, 0.7, 0);
                    ptSource.Y = ptSource.Y - 60;
                }

                #endregion
            }

            /// <summary>
            /// Draws each side line of the shape as a closed path with its bulges.
            /// </summary>
            internal void DrawLines(EImage e)                              //点或线条  用线条把其在绘图区显示出来
            {
                for (Int32 i = 0; i < Stick.Shape.mLines.Length; i++)           //这里有三条封闭线
                {
                    SideLine2 sl = Stick.Shape.mLines[i];

                    Pointf[] pts = new Pointf[sl.Length];

                    Single[] dus = new Single[sl.Length];

                    for (Int32 j = 0; j < sl.Length; j++)
                    {
                        Point2d p1 = sl[j];
                        pts[j] = new Pointf((Single)p1.X, (Single)p1.Y);
                        dus[j] = sl.GetBulge(j);
                    }

                    e.DrawLines(pts, dus, true);
                }
            }

            /// <summary>
            /// Only fLine and fPolyline figures are drawn; other figure kinds are passed over, and
            /// a null Figures array draws nothing.
            /// </summary>
            internal void DrawFigures(EImage e)                        //三个封闭不规则控件                         //钢筋真正的点表现在这里，跳转到EDraw
            {
                if (Stick.Shape.Figures == null) { return; }

                for (Int32 i = 0; i < Stick.Shape.Figures.Length; i++)        //直接，封闭的，封闭的
                {
                    if (Stick.Shape.Figures[i] is fLine)
                    {
                        fLine line = Stick.Shape.Figures[i] as fLine;

                        e.DrawLine(line.Start.X, line.Start.Y, line.End.X, line.End.Y);
                    }
                    else if (Stick.Shape.Figures[i] is fPolyline)                          //第二个以后是这个类型
                    {
                        fPolyline p = Stick.Shape.Figures[i] as fPolyline;

                        Pointf[] pts = new Pointf[p.Count];

                        Single[] dus = new Single[p.Count];

                        for (Int32 j = 0; j < p.Count; j++)
                        {
                            pts[j] = p[j].Point;        //插入钢筋点,只需要插入第一个，第二个和第三个封闭折线的点,这道语句功能强大
                            dus[j] = p[j].Bulge;
                        }

                        e.DrawLines(pts, dus, p.Close);             //插入钢筋点
                    }
                }
            }

            /// <summary>
            /// Draws each kept bar through Steel.DrawImage, and a plain circle of r / 2 at vertices
            /// that have no kept bar; r is raised to at least 28.
            /// </summary>
            internal void DrawSteels(EImage e, Single r, Single angle)
            {
                if (Stick.Shape.mVerts == null) { return; }

                if (r < 28) { r = 28; }

                Boolean[] bz = new Boolean[Stick.Shape.mVerts.Length];
                for (Int32 i = 0; i < bz.Length; i++) { bz[i] = true; }

                for (Int32 i = 0; i < Steels.Count; i++)
                {
                    Steels[i].DrawImage(e, r, angle);
                    // Order1 is the index of the vertex the bar was built from, so it marks that
                    // vertex as drawn.
                    bz[Steels[i].Order1] = false;
                }

                for (Int32 i = 0; i < bz.Length; i++)
                {
                    if (bz[i])
                    {
                        e.DrawCircle(Stick.Shape.mVerts[i].mPoint, r / 2, 0);
                    }
                }
            }

            /// <summary>
            /// num indexes OutSteels, so it has to be below SteelCount from the last ToTable or
            /// Draw.
            /// </summary>
            internal void DrawSteelBook(EImage image, Int32 num, Pointf ptText)
            {
                OutSteels[num].DrawBookRow(image, ptText);         //DrawBookRow
            }

            /// <summary>
            /// One row per listed bar: stacked 17 apart when isV, else side by side by each row's
            /// returned width; rows with SL 0 return 0 and take no room.
            /// </summary>
            private EImage DrawSteelBook(Single z, Boolean isV)
            {
                EImage image = new EImage();            //里面的第一个的宽和 第二个高默认为0    相当于m_org

                image.SetColor(System.Drawing.Color.Black);

                image.Scale(z, -z);                    //改变图元坐标系的缩放比例

                Pointf ptText = new Pointf();
                for (Int32 i = 0; i < OutSteels.Count; i++)
                {
                    Single len = OutSteels[i].DrawBookRow(image, ptText);         //DrawBookRow
                    if (len > 0)
                    {
                        if (isV)
                        {
                            ptText.Y = ptText.Y - 17;
                        }
                        else
                        {
                            ptText.X = ptText.X + len;
                        }
                    }
                }

                return image;
            }

            /// <summary>
            /// Builds the GuJin image: shape lines, every GuJin at line width 2, lead wires with
            /// their text and points, then every vertex as a filled dot.
            /// </summary>
            private EImage DrawGuJinLine(Single z, Single ang)
            {
                EImage image = new EImage();
                image.SetColor(System.Drawing.Color.Black);

                image.Scale(z, -z);
                image.Rotate(ang);

                DrawLines(image);

                image.LineWidth(2f);

                for (Int32 i = 0; i < GuJins.Count; i++)
                {
                    GuJins[i].DrawGuJinLine(image);         //箍筋
                }

                image.LineWidth(1f);

                PillarOper.LeadWire[] wires = Stick.Shape.mWires;           //引线

                if (wires != null)
                {
                    for (Int32 i = 0; i < wires.Length; i++)
                    {
                        Pointf ptTextLeft = wires[i].Point;
                        Double textLeft = TextStyle.DrawString(image, wires[i].TextRep, ptTextLeft, 80, 0, 0.7f, 4);
                        wires[i].Draw(textLeft, (p1, p2) => image.DrawLine(p1.X, p1.Y, p2.X, p2.Y));

                        for (Int32 j = 0; j < wires[i].Count; j++)
                        {
                            image.FillCircle(wires[i][j], 3f);
                        }
                    }
                }

                VertSteel[] steels = Stick.Shape.mVerts;

                Single size = 4f;
                // Keeps the dot at least 3 units after scaling: with z 0.25, 6 × 0.25 is 1.5, so
                // size becomes 12, which scales to 3.
                if (6f * z < 3f) size = 3f / z;
                for (Int32 i = 0; i < (steels == null ? 0 : steels.Length); i++)
                {
                    Pointf pt = new Pointf(steels[i].mPoint.X, steels[i].mPoint.Y);        //三个点
                    image.FillCircle(pt, size);
                }

                return image;
            }

            internal Boolean DrawGuJinBook(EImage e, Int32 i, Pointf pf)
            {
                return OutGuJins[i].DrawBookRow(e, pf);
            }

            /// <summary>
            /// Places the shape with its bars, the bar list and the GuJin image side by side, 10
            /// apart. Scale z makes the shape 120 wide, measured by drawing it once unscaled.
            /// </summary>
            internal EImage Get_Image()         //看到打印是如何去得到图元的  这个类的子类中的类的方法
            {
                EImage i0 = new EImage();
                EImage i1 = null;

                DrawLines(i0);
                // For a shape 600 wide, z is 0.2.
                Single z = 120f / i0.Width;

                // Without listed bars, i0 stays the unscaled shape lines and no bar list is added.
                if (OutSteels.Count > 0)
                {
                    //根据钢筋高度，绘制同样一张钢筋表

                    i0 = new EImage();
                    i0.SetColor(System.Drawing.Color.Black);

                    i0.Scale(z, -z);

                    DrawLines(i0);

                    DrawSteels(i0, 2f, 0);

                    i1 = DrawSteelBook(1f, true);

                    // The bar list is drawn at scale 1 only to measure it, then drawn again so
                    // that its height becomes 120.
                    Single z1 = 120f / i1.Height;

                    i1 = DrawSteelBook(z1, true);
                }

                EImage image = DrawGuJinLine(z, 0);

                // i2 collects the parts, with Translate called between them by the previous part's
                // width plus 10.
                EImage i2 = new EImage();
                i0.Draw(i2);
                i2.Translate(i0.Width + 10, 0);
                if (i1 != null)
                {
                    i1.Draw(i2);
                    i2.Translate(i1.Width + 10, 0);
                }
                image.Draw(i2);

                return i2;
            }

            /// <summary>
            /// Pillars with a BianHao come before those without; otherwise Grand.Text.SortText
            /// orders by BianHao, or by Name when neither has one, and two Pillars where one lacks
            /// a BianHao are never compared by Name.
            /// </summary>
            internal Int32 CompareTo(Pillar b)          //前为主
            {
                if (BianHao == "" && b.BianHao == "") { return Grand.Text.SortText(Name, b.Name); }
                if (BianHao != "" && b.BianHao != "") { return Grand.Text.SortText(BianHao, b.BianHao); }
                if (BianHao != "") { return -1; }
                if (b.BianHao != "") { return 1; }
                return 0;
            }

            /// <summary>
            /// True when both Pillars would print the same: equal Name, BianHao, mJB and mJB2,
            /// equal bar and GuJin counts, bars pairwise equal under CompareTo and GuJin entries
            /// under EqualsData. The pairwise check works because both lists were sorted in the
            /// constructors.
            /// </summary>
            internal Boolean Merge(Pillar b)
            {
                if (Name != b.Name || BianHao != b.BianHao) { return false; }
                if (Stick.Shape.mJB != b.Stick.Shape.mJB) { return false; }
                if (Stick.Shape.mJB2.HasValue != b.Stick.Shape.mJB2.HasValue) { return false; }
                if (Stick.Shape.mJB2.HasValue && Stick.Shape.mJB2.Value != b.Stick.Shape.mJB2.Value) { return false; }

                if (Steels.Count != b.Steels.Count || GuJins.Count != b.GuJins.Count) { return false; }

                for (Int32 i = 0; i < Steels.Count; i++)            //钢筋相同
                {
                    if (Steels[i].CompareTo(b.Steels[i]) != 0) { return false; }
                }

                for (Int32 i = 0; i < GuJins.Count; i++)
                {
                    if (!GuJins[i].EqualsData(b.GuJins[i])) { return false; }
                }

                return true;
            }

            /// <summary>
            /// One longitudinal bar at a shape vertex. Jie types and lengths are packed into
            /// mTopGou and mBotGou as type &lt;&lt; 28 plus length, and Lenght can hold two lengths
            /// as 0x10000000 + (first &lt;&lt; 14) + second.
            /// </summary>
            private class Steel
            {
                public VertSteel Vert;
                private VertSteel upSteel;
                private VertSteel dnSteel;
                private OutBook.Pillar mPillar;

                private Int32 Jie_Type_Top;
                private Int32 Jie_Type_But;

                private Int32 mTopGou;           //有的正数又的负数（最要是处理墩图）
                private Int32 mBotGou;

                public Int32 Lenght;            //整个该式子的长度和
                public Int32 Order1;            //钢筋图元上的序号
                public Int32 Order2;            //钢筋在明细表上的序号
                /// <summary>
                /// Set on a run leader by ToTable or Draw; DrawBookRow and DrawDWG treat 0 as not
                /// listed.
                /// </summary>
                public Int32 SL;
                /// <summary>
                /// G_Y and G_L are an interval start and length, set only in mode 1 for a bottom
                /// Jie type 3 longer than 50; G_L 0 means none.
                /// </summary>
                public Int32 G_Y;
                public Int32 G_L;

                /// <summary>
                /// 进行搭接、焊接、机械连接或直通入基础时返回0
                /// </summary>
                /// <returns></returns>
                private Int32 GetJieLength(PillarFloor floor)
                {
                    // Jie length on the given floor for the JB from GetLJb, with its ZJ capped at
                    // GetJbb: a ZJ of 25 against 20 becomes 20.
                    JB_ZJ ltjb = GetLJb();

                    Int32 sjb = GetJbb();
                    if (ltjb.ZJ > sjb) ltjb.ZJ = (ZJ)sjb;

                    return Vert.GetJieLength(floor, ltjb);
                }

                /// <summary>
                /// Finds the connecting bars above and below, the Jie types and Lenght. A zero
                /// Lenght stops here with both packed words left at 0, and the Pillar then drops
                /// the bar.
                /// </summary>
                public Steel(VertSteel vert, OutBook.Pillar pillar, Int32 order)
                {
                    Vert = vert;
                    mPillar = pillar;
                    Order1 = order;                                             //钢筋图元上的序号

                    upSteel = vert.GetUpSteel(pillar.TopSticks, 5);      //搭接焊接或机械
                    dnSteel = vert.GetDnSteel(pillar.ButSticks, 5);

                    Jie_Type_But = vert.GetJieType(pillar.Floor);                                  //BUT代表下，TOP代表上

                    // Without a bar above, Jie_Type_Top stays 0.
                    if (upSteel != null)
                    {
                        Jie_Type_Top = upSteel.GetJieType(upSteel.GetStickEntity().Floor);
                    }

                    Lenght = GetLenght();

                    if (Lenght == 0) { return; }

                    // Mode 1, or a bottom Jie type of 6, takes the top word from GetWanGouLen;
                    // other cases pack the bottom Jie type with the Jie length.
                    if (OutBook.__OutMod == 1 || Jie_Type_But == 6)
                    {
                        mTopGou = vert.GetWanGouLen(pillar.Floor, true);
                        // With a top Jie type of 6 the top word follows the bar above.
                        if (Jie_Type_Top == 6)                                              //搭接焊接且在图中有上搭点 且是上搭连接
                        {
                            mTopGou = upSteel.GetWanGouLen(upSteel.GetStickEntity().Floor, true);    //在上 buttom,为0可以是墙梁柱板的末尾

                            if (mTopGou == 0 && upSteel != null)
                            {                                                                           //层桥之间差五票有的受支架影响改为较小的数

                                // Absolute height of this bar's top: its DisBot plus the stick's
                                // mDisFloor, the floor Level and Lenght; the floor found there
                                // decides where the next bar is searched.
                                Int32 y = vert.DisBot + pillar.Stick.mDisFloor + pillar.Floor.Level + Lenght;
                                PillarFloor tl = PillarForm.FloorGridView.GetFloorFromY(y);

                                VertSteel upst = upSteel;
                                // When that height lies in a higher floor, the bar above upSteel
                                // is looked up among that floor's sticks.
                                if (tl.Level > pillar.Floor.Level)      //在这里加固经过楼层间的梁柱
                                {
                                    upst = upSteel.GetUpSteel(tl.Ents.GetStickEnts(), 5);
                                }

                                if (upst != null)
                                {
                                    Int32 jt = upst.GetJieType(tl);
                                    Int32 len = GetJieLength(tl);
                                    // Packs that bar's Jie type into the top four bits and the Jie
                                    // length below: type 3 with length 400 gives 0x30000190.
                                    mTopGou = (jt << 28) + len;
                                }
                            }
                        }

                        if (Jie_Type_Top == 2)
                        {
                            // Type 2 with length 0: TopGou reads 0 and TopType 2, so DrawBookRow
                            // draws the type 2 ticks at the right end.
                            mTopGou = 0x20000000;
                        }
                    }
                    else
                    {
                        Int32 len = GetJieLength(pillar.Floor);
                        mTopGou = (Jie_Type_But << 28) + len;
                    }

                    if (OutBook.__OutMod == 1)
                    {
                        Int32 len = GetJieLength(pillar.Floor);
                        mBotGou = (Jie_Type_But << 28) + len;
                        // A bottom Jie type 3 longer than 50 records the interval just below the
                        // bar: DisBot 300 and length 500 give G_Y -200 and G_L 500.
                        if (Jie_Type_But == 3 && len > 50)
                        {
                            G_Y = Vert.DisBot - len;
                            G_L = len;
                        }
                    }
                    else
                    {
                        // Other modes take the bottom word from GetWanGouLen, then align signs:
                        // both non-zero with equal signs leave a positive top, unequal signs a
                        // negative top, and the bottom becomes positive. Top 200 with bottom -150
                        // gives top -200 and bottom 150.
                        mBotGou = vert.GetWanGouLen(pillar.Floor, false);       //攻坚这个属性可以同时用在上下加歪

                        if (mTopGou != 0 || mBotGou != 0)
                        {
                            if (mTopGou != 0 && mBotGou != 0)           //墩图算出来的弯勾，下为负没错，而上为0不合规则，改为负
                            {
                                if ((mTopGou > 0) == (mBotGou > 0))
                                {
                                    mTopGou = Math.Abs(mTopGou);
                                }
                                else
                                {
                                    mTopGou = -Math.Abs(mTopGou);
                                }
                            }

                            mBotGou = Math.Abs(mBotGou);                        //防止弯勾为负值
                        }
                    }
                }

                /// <summary>
                /// Length in mBotGou when its type bits are 0; any positive type reads as 0, so (3
                /// &lt;&lt; 28) + 400 returns 0.
                /// </summary>
                private Int32 BotGou                            //为弯勾
                {
                    get
                    {
                        Int32 type = mBotGou >> 28;

                        if (type > 0) return 0;

                        return mBotGou & 0X0FFFFFFF;
                    }
                }

                /// <summary>
                /// Like BotGou but keeps a negative sign: a negative word shifts to a negative
                /// type, so -350 passes the check and comes back as -350.
                /// </summary>
                private Int32 TopGou
                {
                    get
                    {
                        Int32 type = mTopGou >> 28;

                        if (type > 0) return 0;

                        Int32 x = mTopGou;

                        if (x < 0)
                        {
                            x = -x;
                            return -(x & 0X0FFFFFFF);
                        }

                        return x & 0X0FFFFFFF;
                    }
                }

                /// <summary>
                /// Type bits of mBotGou; DrawBookRow checks them for 2.
                /// </summary>
                private Int32 BotType
                {
                    get
                    {
                        return mBotGou >> 28;
                    }
                }

                private Int32 TopType
                {
                    get
                    {
                        return mTopGou >> 28;
                    }
                }

                /// <summary>
                /// In mode 1, or mode 2 with a bottom Jie type of 6, a bar above with a larger ZJ
                /// is used when this bar is not SmallToLarge; otherwise the bar's own JB.
                /// </summary>
                internal JB_ZJ GetJb()
                {
                    if (upSteel != null)
                    {
                        if (OutBook.__OutMod == 1 ||
                            (OutBook.__OutMod == 2 && Jie_Type_But == 6))
                        {
                            if (upSteel.JB.ZJ > Vert.JB.ZJ && !Vert.SmallToLarge)
                            {
                                return upSteel.JB;
                            }
                        }
                    }

                    return Vert.JB;
                }

                /// <summary>
                /// JB basis for the Jie length: a SmallToLarge bar below with a smaller ZJ than
                /// GetJb's replaces it; with no bar below but one above, the bar's own JB replaces
                /// a larger GetJb result.
                /// </summary>
                internal JB_ZJ GetLJb()
                {
                    JB_ZJ jb = GetJb();

                    if (dnSteel != null)
                    {
                        if (dnSteel.SmallToLarge)
                        {
                            if (jb.ZJ > dnSteel.JB.ZJ)
                            {
                                return dnSteel.JB;
                            }
                            return jb;
                        }

                        return jb;
                    }
                    else if (upSteel != null && Vert.JB.ZJ < jb.ZJ)
                    {
                        return Vert.JB;
                    }

                    return jb;
                }

                /// <summary>
                /// ZJ of the bar below when this bar is SmallToLarge or has the smaller ZJ;
                /// otherwise the bar's own.
                /// </summary>
                private Int32 GetJbb()
                {
                    if (dnSteel != null)
                    {
                        if (Vert.SmallToLarge || Vert.JB.ZJ < dnSteel.JB.ZJ)
                        {
                            return (Int32)dnSteel.JB.ZJ;
                        }
                    }

                    return (Int32)Vert.JB.ZJ;
                }

                private Int32 GetLenght()
                {
                    if (OutBook.__OutMod == 1)
                    {
                        // In mode 1, a bottom joint of type 6 gives 0, so the bar is neither listed nor
                        // drawn, where a bar below takes it over: finds it through GetUpSteel, as its type 6
                        // top adds the length of the bar above into it (any other bar is listed).
                        if (Jie_Type_But == 6 && mPillar.ButSticks != null && mPillar.ButSticks.Exists(st => st.Shape.mVerts != null
                            && Array.Exists(st.Shape.mVerts, v => v.GetUpSteel(st.UpStickEnts(), 5) == Vert)))
                        {
                            return 0;
                        }

                        // Own length plus the Jie length when the own length is non-zero, plus the
                        // bar above's length when the top Jie type is 6.
                        Int32 len = Vert.GetLength(mPillar.Stick);

                        if (len != 0)
                        {
                            Int32 lenght = GetJieLength(mPillar.Floor);

                            len += lenght;
                        }

                        if (Jie_Type_Top == 6)
                        {
                            len += upSteel.GetLength(upSteel.GetStickEntity());
                        }

                        return len;
                    }
                    else
                    {
                        // Other modes drop a bar whose bar below has a GetWanGouLen of 0 on that
                        // bar's floor.
                        if (dnSteel != null &&dnSteel.GetWanGouLen(dnSteel.GetStickEntity().Floor, true) == 0)        //让连续墙高梁高之间搭接满足按墩做图末尾不钢筋不下弯       易梁柱板之间搭接满足按墩做图末尾不钢筋不下弯
                        {
                            return 0;
                        }

                        // len is the part above DisBot and len2 the rest (DisBot, plus the own
                        // length for a bottom Jie type 6). Both positive packs them: GetChaJin
                        // 1500 with DisBot 300 gives len 1200 and len2 300, stored as 0x10000000 +
                        // (1200 << 14) + 300. Each part has to stay below 16384 to fit its 14-bit
                        // field.
                        Int32 til = Vert.GetChaJin(mPillar.Floor);         //保证变截面处继续配筋，不生成下部钢筋
                        Int32 len = til - Vert.DisBot;

                        if (Jie_Type_But == 6)                                      //墩只有下部搭接
                        {
                            til += Vert.GetLength(mPillar.Stick);
                        }

                        Int32 len2 = til - len;

                        // til > len2 is the same test as len > 0.
                        if (len2 > 0 && til > len2)     //当有下搭时
                        {
                            til = 0x10000000 + (len << 14) + len2;
                        }

                        return til;
                    }
                }

                /// <summary>
                /// Length for sorting: type 0 is rounded by mChangDuRound, while a packed length
                /// gives the unrounded sum of its parts, 1200 + 300 = 1500 for the example above.
                /// </summary>
                private Int32 GetLenght2()
                {
                    Int32 type = Lenght >> 28;

                    Int32 r = PillarForm.FloorGridView.mChangDuRound;

                    if (type == 0)
                    {
                        return PillarOper.Rounding.Round(Lenght, r);
                    }
                    else
                    {
                        Int32 len1 = (Lenght >> 14) & 0X00003FFF;
                        Int32 len2 = Lenght & 0X00003FFF;

                        return len1 + len2;
                    }
                }

                /// <summary>
                /// Orders by JB byte, ZJ, length, then bottom rank and length, then top rank and
                /// length; 0 means the bars share one row and ToTable merges them.
                /// </summary>
                public Int32 CompareTo(Steel e)
                {
                    Int32 v = 0;

                    v = GetJb().JB.ToByte().CompareTo(e.GetJb().JB.ToByte());      //1 是有关系的
                    if (v != 0) { return v; }

                    v = ((Int32)GetJb().ZJ).CompareTo((Int32)e.GetJb().ZJ);
                    if (v != 0) { return v; }

                    v = GetLenght2().CompareTo(e.GetLenght2());                         //是按钢筋长度分类
                    if (v != 0) { return v; }

                    // x and y start at 0 because DuanBuToTable2 leaves lenght unset for some end
                    // kinds.
                    Int32 x = 0, a = DuanBuToTable2(mBotGou, true, ref x);
                    Int32 y = 0, b = e.DuanBuToTable2(e.mBotGou, true, ref y);

                    v = a.CompareTo(b);
                    if (v != 0) { return v; }

                    v = x.CompareTo(y);
                    if (v != 0) { return v; }

                    // Top ends are compared on the absolute word; DuanBuToTable2 reads the sign
                    // from mTopGou itself.
                    Int32 m = 0, c = DuanBuToTable2(Math.Abs(mTopGou), false, ref m);
                    Int32 n = 0, d = e.DuanBuToTable2(Math.Abs(e.mTopGou), false, ref n);

                    v = c.CompareTo(d);
                    if (v != 0) { return v; }

                    v = m.CompareTo(n);
                    if (v != 0) { return v; }

                    return 0;
                }

                /// <summary>
                /// Writes one bar row with count sl; returns false only for Lenght 0, and with a
                /// null book only records Order2 and SL.
                /// </summary>
                internal Boolean ToTable(BookOutput book, Int32 sl, Int32 order, Int32 js)
                {
                    if (Lenght == 0) { return false; }
                    Order2 = order;
                    SL = sl;
                    if (book == null) { return true; }

                    book.Start();                                                                              //赋值的时候是三个值一起赋值的

                    book.JBZJ = GetJb().ToString();

                    book.SL = sl;         //不从book中取值     这两行的唯一区别
                    book.JSL = js;

                    if (OutBook.__OutMod == 2 && BotGou > 0 && TopGou == 0 && PillarForm.FloorGridView.fChaJinNoYanShen)
                    {
                        book.BeiZhu = "不延伸";
                    }

                    // The BeiZhu text starts with the order number; the single-sum form appends
                    // the first part's length.
                    String bz = String.Format("կ{0}", order);

                    if (mPillar.WanMaoXuXian && TopGou != 0)
                    {
                        book.TypeString = "虚线";
                    }

                    // Type 0 writes one rounded length; a packed length writes its parts as
                    // __TwoStage chooses and adds the 搭 end text.
                    Int32 type = Lenght >> 28;

                    Int32 round = PillarForm.FloorGridView.mChangDuRound;

                    if (type == 0)
                    {
                        book.AddLength(PillarOper.Rounding.Round(Lenght, round), 0);
                    }
                    else
                    {
                        Int32 len1 = (Lenght >> 14) & 0X00003FFF;
                        Int32 len2 = Lenght & 0X00003FFF;

                        if (OutBook.__TwoStage)
                        {
                            book.AddLength(PillarOper.Rounding.Round(len1, round), 0);
                            book.AddLength(PillarOper.Rounding.Round(len2, round), 0);
                        }
                        else
                        {
                            book.AddLength(PillarOper.Rounding.Round(len1 + len2, round), 0);
                            bz += "[" + len1;
                            book.AddText("搭");
                        }

                        book.AddJentou("搭", 0);
                    }

                    book.BeiZhu = bz;

                    // The top word goes in by absolute value; DuanBuToTable reads the sign from
                    // mTopGou.
                    Int32 top = Math.Abs(mTopGou);
                    Int32 but = mBotGou;

                    DuanBuToTable(but, true, book);
                    DuanBuToTable(top, false, book);

                    book.End();

                    return true;
                }

                /// <summary>
                /// Writes one end of a bar row from a packed word: fLeft true for the bottom
                /// through SetLwg, false for the top through SetRwg.
                /// </summary>
                private void DuanBuToTable(Int32 len, Boolean fLeft, BookOutput book)
                {
                    Int32 type = len >> 28;
                    Int32 length = len & 0X0FFFFFFF;                //量入为出

                    // Types 0 and 6 write a plain length: the bottom when positive, the top only
                    // above 10, marked 定 or 小 by the sign of mTopGou.
                    if (type == 0 || type == 6)
                    {
                        if (fLeft && length > 0)
                        {
                            book.SetLwg("锚", length);
                        }
                        else if (!fLeft)
                        {
                            if (mTopGou > 0)
                            {
                                if (length > 10)
                                {
                                    book.SetRwg("定", length);
                                }
                            }
                            else if (mTopGou < 0)
                            {
                                if (length > 10)
                                {
                                    book.SetRwg("小", length);
                                }
                            }
                        }
                    }
                    else if (type == 1)//左上
                    {
                        if (fLeft)
                        {
                            book.SetLwg("斜直");
                        }
                    }
                    else if (type == 2)//右下
                    {
                        if (fLeft)
                        {
                            // Type 2: 反 replaces 钢 when FanSi is on and |TopGou| exceeds it, and
                            // the bottom mark gets GetJbb's ZJ in front when it differs from
                            // GetJb's.
                            String fg = "钢";
                            if (mPillar.FanSi > 0 && System.Math.Abs(TopGou) > mPillar.FanSi)
                            {
                                fg = "反";
                            }
                            if (GetJb().ZJ != GetJbb())
                            {
                                fg = GetJbb() + fg;
                            }
                            book.SetLwg(fg);
                        }
                        else
                        {
                            if (mPillar.FanSi > 0 && System.Math.Abs(TopGou) > mPillar.FanSi)
                            {
                                book.SetRwg("反");
                            }
                            else
                            {
                                book.SetRwg("钢");
                            }
                        }
                    }
                    else if (type == 3)//定长弯钩
                    {
                        // Types 3 to 5 only mark the bottom end, with the length appended.
                        if (fLeft) { book.SetLwg("定" + length); }
                    }
                    else if (type == 4)//35d弯钩
                    {
                        if (fLeft) { book.SetLwg("35d" + length); }
                    }
                    else if (type == 5)
                    {
                        if (fLeft) { book.SetLwg("25d" + length); }
                    }
                }

                /// <summary>
                /// Sort key for one end: returns a rank and sets lenght to the value compared
                /// within that rank. Ranks: 0 none, 1 negative top, 2 plain length, 3 type 1
                /// bottom, 4 to 7 type 2 bottom (6 and 7 with the FanSi mark, the odd value when
                /// the ZJ differ, with lenght set to GetJbb), 6 or 8 type 2 top, 9 to 11 types 3 to
                /// 5 bottom.
                /// </summary>
                private Int32 DuanBuToTable2(Int32 len, Boolean fLeft, ref Int32 lenght)
                {
                    Int32 type = len >> 28;

                    if (type == 0 || type == 6)
                    {
                        lenght = len & 0X0FFFFFFF;
                        if (fLeft && lenght > 0)
                        {
                            return 2;
                        }
                        else if (!fLeft)
                        {
                            if (mTopGou > 0)
                            {
                                if (lenght > 10)
                                {
                                    return 2;
                                }
                            }
                            else if (mTopGou < 0)
                            {
                                if (lenght > 10)
                                {
                                    return 1;
                                }
                            }
                        }
                        lenght = 0;
                        return 0;
                    }
                    else if (type == 1)
                    {
                        if (!fLeft)
                        {
                            return 0;
                        }
                        return 3;
                    }
                    else if (type == 2)
                    {
                        if (fLeft)
                        {
                            Int32 ret = 4;
                            if (mPillar.FanSi > 0 && System.Math.Abs(TopGou) > mPillar.FanSi)
                            {
                                ret = 6;
                            }
                            if (GetJb().ZJ != GetJbb())
                            {
                                ret++;
                                lenght = GetJbb();
                            }
                            return ret;
                        }
                        if (mPillar.FanSi > 0 && System.Math.Abs(TopGou) > mPillar.FanSi)
                        {
                            return 6;
                        }
                        return 8;
                    }
                    else if (type == 3)
                    {
                        if (fLeft)
                        {
                            lenght = len & 0X0FFFFFFF;
                        }
                        if (!fLeft)
                        {
                            return 0;
                        }

                        return 9;
                    }
                    else if (type == 4)
                    {
                        if (fLeft)
                        {
                            lenght = len & 0X0FFFFFFF;
                        }                                                                   //和上一个一样
                        if (!fLeft)
                        {
                            return 0;
                        }
                        return 10;
                    }                                                                        //和上一个一样
                    else if (type == 5)
                    {
                        if (fLeft)
                        {
                            lenght = len & 0X0FFFFFFF;
                        }

                        if (!fLeft)
                        {
                            return 0;
                        }
                        return 11;
                    }

                    return 0;
                }

                /// <summary>
                /// A bar with a non-zero TopGou gets a circle 1.3 times larger with style 6; the
                /// run number is printed once Order2 is set.
                /// </summary>
                internal void DrawImage(EImage e, Single r, Single angle)
                {
                    if (Math.Abs(TopGou) != 0)
                    {
                        e.DrawCircle(Vert.mPoint, r * 1.3f, 6);
                    }
                    else
                    {
                        e.DrawCircle(Vert.mPoint, r, 0);
                    }

                    if (Order2 > 0)
                    {
                        TextStyle.DrawString(e, Order2.ToString(), Vert.mPoint, 1.5f * r, -angle, 0.7f, 5);
                    }
                }

                /// <summary>
                /// Draws one bar row and returns its width (text plus 30) for side-by-side layout;
                /// a bar with SL 0 draws nothing and returns 0.
                /// </summary>
                internal Single DrawBookRow(EImage image, Pointf ptText)
                {
                    if (SL == 0) { return 0; }

                    String bz = String.Format("{0}⑴{1}{2}", Order2, SL, GetJb().RepString);

                    Double textLen = TextStyle.DrawString(image, bz + "，", ptText, 15f, 0, 0.7f, 4);

                    Pointf ptT = ptText;
                    ptT.X = ptT.X + (Single)textLen;

                    Int32 round = PillarForm.FloorGridView.mChangDuRound;

                    // The bottom tick and its rounded length appear only above 10 and shift the
                    // line start 10 right.
                    if (Math.Abs(BotGou) > 10)
                    {
                        ptT.X = ptT.X + 10;

                        image.DrawLine(ptT.X, ptT.Y + 5, ptT.X, ptT.Y - 5);

                        Pointf p = new Pointf(ptT.X - 2, ptT.Y);

                        String len0 = PillarOper.Rounding.Round(BotGou, round).ToString();
                        if (len0 == "0") { len0 = ""; }

                        TextStyle.DrawString(image, len0, p, 8, 0, 0.7f, 6);
                    }

                    image.DrawLine(ptT.X, ptT.Y + 5, ptT.X + 30, ptT.Y + 5);

                    // Type 2 ends get three short ticks at their end of the 30-unit line.
                    if (BotType == 2)
                    {
                        image.DrawLine(ptT.X, ptT.Y + 7, ptT.X, ptT.Y + 3);
                        image.DrawLine(ptT.X + 2, ptT.Y + 7, ptT.X + 2, ptT.Y + 3);
                        image.DrawLine(ptT.X + 4, ptT.Y + 7, ptT.X + 4, ptT.Y + 3);
                    }

                    if (TopType == 2)
                    {
                        image.DrawLine(ptT.X + 30, ptT.Y + 7, ptT.X + 30, ptT.Y + 3);
                        image.DrawLine(ptT.X + 28, ptT.Y + 7, ptT.X + 28, ptT.Y + 3);
                        image.DrawLine(ptT.X + 26, ptT.Y + 7, ptT.X + 26, ptT.Y + 3);
                    }

                    if (Math.Abs(TopGou) > 10)
                    {
                        String len0 = PillarOper.Rounding.Round(Math.Abs(TopGou), round).ToString();
                        if (len0 == "0") { len0 = ""; }

                        // A positive TopGou is drawn to one side of the line and a negative one to
                        // the other, with the rounded absolute length beside it.
                        if (TopGou > 0)
                        {
                            image.DrawLine(ptT.X + 30, ptT.Y + 5, ptT.X + 30, ptT.Y - 5);

                            Pointf p = new Pointf(ptT.X + 32, ptT.Y);

                            TextStyle.DrawString(image, len0, p, 8, 0, 0.7f, 4);
                        }
                        else
                        {
                            image.DrawLine(ptT.X + 30, ptT.Y + 5, ptT.X + 30, ptT.Y + 15);

                            Pointf p = new Pointf(ptT.X + 32, ptT.Y + 10);

                            TextStyle.DrawString(image, len0, p, 8, 0, 0.7f, 4);
                        }
                    }

                    // The parts of a packed length are rounded separately before adding, unlike
                    // GetLenght2.
                    Int32 len = 0;

                    Int32 type = Lenght >> 28;

                    if (type == 0)
                    {
                        len = PillarOper.Rounding.Round(Lenght, round);
                    }
                    else
                    {
                        Int32 len1 = (Lenght >> 14) & 0X00003FFF;
                        Int32 len2 = Lenght & 0X00003FFF;

                        len1 = PillarOper.Rounding.Round(len1, round);
                        len2 = PillarOper.Rounding.Round(len2, round);

                        len = len1 + len2;
                    }

                    ptT = ptT + Vectorf.XAxis * 4f - Vectorf.YAxis * 1f;

                    TextStyle.DrawString(image, len.ToString(), ptT, 10, 0, 0.7f, 4);

                    return (Single)(textLen + 30);
                }

                /// <summary>
                /// Writes the bar's number at its point and, for a run leader with SL set, a text
                /// line at pt plus a small sketch. pt is passed by ref and moved 70 down for the
                /// next bar.
                /// </summary>
                internal void DrawDWG(Geometry g, ref Point2d pt)
                {
                    // Bars that were never numbered are skipped entirely.
                    if (Order2 == 0) { return; }

                    Int32 round = PillarForm.FloorGridView.mChangDuRound;

                    Int32 len = 0;

                    Int32 type = Lenght >> 28;

                    if (type == 0)
                    {
                        len = PillarOper.Rounding.Round(Lenght, round);
                    }
                    else
                    {
                        Int32 len1 = (Lenght >> 14) & 0X00003FFF;
                        Int32 len2 = Lenght & 0X00003FFF;

                        len1 = PillarOper.Rounding.Round(len1, round);
                        len2 = PillarOper.Rounding.Round(len2, round);

                        len = len1 + len2;
                    }

                    //输出钢筋序号

                    Point3d pd = new Point3d(Vert.Point.X, Vert.Point.Y, 0);

                    g.DrawString(Order2.ToString(), pd, 30, 0, 0.7, 5);

                    if (SL == 0) { return; }

                    //输出钢筋直径及弯勾图元

                    String bz = String.Format("{0}⑴{1}{2}", Order2, SL, GetJb().RepString);

                    pd = new Point3d(pt.X, pt.Y, 0);

                    g.DrawString(bz, pd, 50, 0, 0.7, 0);      //每个钢筋描述串左下角的那个定位离引线右边点较近

                    //绘制弯钩图

                    pt.Y = pt.Y - 70;
                    pd.X = pd.X + 220;                          //第一个弯钩描述串上下左定位点，离弯钩起始线差220

                    // Sketch shapes: both ends above 10, bottom only, top only, or a straight
                    // line, with the length in the middle and each end length beside its leg.
                    if (Math.Abs(BotGou) > 10 && Math.Abs(TopGou) > 10)
                    {
                        Point2d[] pts = new Point2d[4];

                        // Opposite signs give a line with a 25 step at each end in the same
                        // direction; equal signs give two legs 42 tall that both return to the
                        // base line.
                        if ((TopGou > 0) != (BotGou > 0))
                        {
                            pts[0] = new Point2d((pd.X) + 50, pd.Y);
                            pts[1] = new Point2d(pts[0].X, pts[0].Y + 25);
                            pts[2] = new Point2d(pts[0].X + 150, pts[1].Y);
                            pts[3] = new Point2d(pts[2].X, pts[2].Y + 25);
                        }
                        else
                        {
                            pts[0] = new Point2d((pd.X) + 50, pd.Y);
                            pts[1] = new Point2d(pts[0].X, (pd.Y) + 42);
                            pts[2] = new Point2d(pts[0].X + 150, pts[1].Y);
                            pts[3] = new Point2d(pts[2].X, pts[0].Y);
                        }

                        g.DrawPolyline(pts, false);

                        g.DrawString(Math.Abs(BotGou).ToString(),
                            new Point3d(pts[0].X, (pd.Y) + 25, 0), 30, 0, 0.7f, 6);                   //定长弯5

                        g.DrawString(len.ToString(),
                            new Point3d(pts[0].X + 75, (pd.Y) + 25, 0), 40, 0, 0.7f, 5);       //这个是钢筋示意图图元中中间数字的设置c

                        g.DrawString(Math.Abs(TopGou).ToString(),
                            new Point3d(pts[2].X + 2, (pd.Y) + 25, 0), 30, 0, 0.7f, 4);                   //定长弯钩4
                    }
                    else if (Math.Abs(BotGou) > 10)
                    {
                        Point2d[] pts = new Point2d[3];

                        pts[0] = new Point2d((pd.X) + 50, pd.Y);
                        pts[1] = new Point2d(pts[0].X, (pd.Y) + 42);
                        pts[2] = new Point2d(pts[0].X + 150, (pd.Y) + 42);

                        g.DrawPolyline(pts, false);

                        g.DrawString(Math.Abs(BotGou).ToString(),
                            new Point3d(pts[0].X, (pd.Y) + 25, 0), 30, 0, 0.7f, 6);

                        g.DrawString(len.ToString(),
                            new Point3d(pts[0].X + 75, (pd.Y) + 25, 0), 40, 0, 0.7f, 5);
                    }
                    else if (Math.Abs(TopGou) > 10)
                    {
                        Point2d[] pts = new Point2d[3];

                        pts[0] = new Point2d((pd.X) + 50, (pd.Y) + 42);
                        pts[1] = new Point2d(pts[0].X + 150, pts[0].Y);
                        pts[2] = new Point2d(pts[1].X, (pd.Y));

                        g.DrawPolyline(pts, false);

                        g.DrawString(len.ToString(),
                            new Point3d(pts[0].X + 75, (pd.Y) + 25, 0), 40, 0, 0.7f, 5);

                        g.DrawString(Math.Abs(TopGou).ToString(),
                            new Point3d(pts[2].X + 2, (pd.Y) + 25, 0), 30, 0, 0.7f, 4);
                    }
                    else
                    {
                        Point2d[] pts = new Point2d[2];

                        pts[0] = new Point2d((pd.X) + 50, (pd.Y) + 42);
                        pts[1] = new Point2d(pts[0].X + 150, (pd.Y) + 42);

                        g.DrawPolyline(pts, false);

                        g.DrawString(len.ToString(),
                            new Point3d(pts[0].X + 75, (pd.Y) + 25, 0), 40, 0, 0.7f, 5);
                    }
                }
            }

            /// <summary>
            /// One GuJin kind for a Pillar: outline, JB sets, count and Type, with sizes from
            /// SetExterior. ToTable must run before DrawBookRow because it sets OutSL.
            /// </summary>
            private class GuJin
            {
                private OutBook.Pillar mPillar;
                private Arounds2 mAround;
                /// <summary>
                /// Jb is the piece's own JB set; fJb is the full set of the outline, used in labels
                /// and in the merge and sort checks.
                /// </summary>
                internal JB_2ZJ_JJ Jb;
                internal JB_2ZJ_2JJ_BTE fJb;
                internal String Bz = "";         //字符串
                internal Int32 Count;
                private Int32 OutSL;                        //7-29 SL为复制，在书的生成时赋值，不从book中得到,目的是第一类箍筋中的量式与明细表中的相同

                /// <summary>
                /// Taken from the Trunk piece type with &amp; 7 or given directly; 4 is the value
                /// AddHexin filters and the labels test, 1 the value given to the 加密 entries.
                /// </summary>
                internal Int32 Type;

                internal Int32 EType;                       //区分圆
                private Int32[] Data;

                private Int32 _GuHu { get { return mPillar.Floor.GuJinBaoHu; } }
                private Int32 _LaHu { get { return mPillar.Floor.LaGouBaoHu; } }

                public GuJin(OutBook.Pillar pillar, Arounds2 arounds, JB_2ZJ_JJ jb, JB_2ZJ_2JJ_BTE jb2, String bzText, Int32 count, Int32 type)
                {
                    Bz = "";

                    mPillar = pillar;
                    mAround = arounds;
                    Jb = jb;
                    fJb = jb2;
                    Count = count;
                    Type = type;

                    Bz = bzText;

                    // Sizes are computed at construction, so EType and Data are fixed from then
                    // on.
                    SetExterior();
                }

                /// <summary>
                /// Orders by EType and ZJ1, ZJ2; equal outlines stop there with 0. Otherwise hook
                /// ends for EType 4, fJb JJ1, JJ2 and Seat, then Data length and values, and Type
                /// last.
                /// </summary>
                public Int32 CompareTo(GuJin e)                           //主要针对合墙不发生重复
                {
                    Int32 v = EType.CompareTo(e.EType);
                    if (v != 0) { return v; }

                    v = ((Int32)Jb.ZJ1).CompareTo((Int32)e.Jb.ZJ1);
                    if (v != 0) { return v; }
                    v = ((Int32)Jb.ZJ2).CompareTo((Int32)e.Jb.ZJ2);
                    if (v != 0) { return v; }

                    if (mAround.Equals(e.mAround)) { return 0; }

                    if (EType == 4 && e.EType == 4)
                    {
                        v = mAround.SHook.CompareTo(e.mAround.SHook);
                        if (v != 0) { return v; }
                        v = mAround.EHook.CompareTo(e.mAround.EHook);
                        if (v != 0) { return v; }
                    }

                    v = fJb.JJ1.CompareTo(e.fJb.JJ1);
                    if (v != 0) { return v; }
                    v = fJb.JJ2.CompareTo(e.fJb.JJ2);
                    if (v != 0) { return v; }
                    v = fJb.Seat.CompareTo(e.fJb.Seat);
                    if (v != 0) { return v; }

                    v = DataLenght.CompareTo(e.DataLenght);
                    if (v != 0) { return v; }

                    for (Int32 i = 0; i < DataLenght; i++)
                    {
                        v = Data[i].CompareTo(e.Data[i]);
                        if (v != 0) { return v; }
                    }

                    return Type.CompareTo(e.Type);          //非加密在队前
                }

                /// <summary>
                /// Looser than EqualsData: it ignores Count and full Jb, and skips the fJb check
                /// when either side is Type 4, so a Type 4 entry can join a run with another fJb.
                /// </summary>
                public Boolean EqualsMerge(GuJin e)                           //主要针对合墙不发生重复
                {
                    if (EType != e.EType) { return false; }
                    if ((JB_2ZJ)Jb != (JB_2ZJ)e.Jb) { return false; }
                    if (DataLenght != e.DataLenght) { return false; }
                    if (Bz != e.Bz) { return false; }

                    if (Type != 4 && e.Type != 4 && fJb != e.fJb)
                    {
                        return false;
                    }

                    // EType 0 is decided by the outline's Equals alone, so the checks below never
                    // run for it.
                    if (EType == 0)
                    {
                        return mAround.Equals(e.mAround);
                    }
                    else if (EType == 4 && e.EType == 4)
                    {
                        // Hooks match in the same order (both 1) or swapped (both 2): SHook 1 and
                        // EHook 2 against SHook 2 and EHook 1 gives 2 and 2, a match.
                        Int32 v0 = (mAround.SHook == e.mAround.SHook) ? 1 : (mAround.SHook == e.mAround.EHook) ? 2 : 0;
                        Int32 v1 = (mAround.EHook == e.mAround.EHook) ? 1 : (mAround.EHook == e.mAround.SHook) ? 2 : 0;
                        if (v0 != v1 || v0 == 0) { return false; }
                    }
                    else if (EType == 0)
                    {
                        if (mAround.EHook != e.mAround.EHook || mAround.EHook != e.mAround.EHook) { return false; }
                    }


                    // For EType 3 in mode 1 with mLuoXuan and fHeXinNoLuoXuan, a Type 4 entry
                    // never joins one of another Type.
                    if (PillarForm.FloorGridView.mLuoXuan && OutBook.__OutMod == 1)
                    {
                        if (EType == 3)
                        {
                            if (PillarForm.FloorGridView.fHeXinNoLuoXuan && (Type == 4) != (e.Type == 4))
                            {
                                return false;
                            }
                        }
                    }

                    for (Int32 i = 0; i < DataLenght; i++)
                    {
                        if (Data[i] != e.Data[i]) { return false; }
                    }

                    if (EType == 0)
                    {
                        if (mAround.Length != e.mAround.Length) { return false; }

                        for (Int32 i = 0; i < mAround.Length; i++)
                        {
                            if (mAround[i].X != e.mAround[i].X || mAround[i].Y != e.mAround[i].Y || mAround[i].Bulge != e.mAround[i].Bulge)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }

                /// <summary>
                /// Strict equality used by Pillar.Merge: also requires equal Type, Count, Jb and
                /// fJb.
                /// </summary>
                public Boolean EqualsData(GuJin e)
                {
                    if (EType != e.EType) { return false; }
                    if (Jb != e.Jb) { return false; }
                    if (DataLenght != e.DataLenght) { return false; }
                    if (fJb != e.fJb) { return false; }

                    if (Type != e.Type) { return false; }
                    if (Count != e.Count) { return false; }

                    if (EType == 0)
                    {
                        return mAround.Equals(e.mAround);
                    }
                    else if (EType == 4 && e.EType == 4)
                    {
                        Int32 v0 = (mAround.SHook == e.mAround.SHook) ? 1 : (mAround.SHook == e.mAround.EHook) ? 2 : 0;
                        Int32 v1 = (mAround.EHook == e.mAround.EHook) ? 1 : (mAround.EHook == e.mAround.SHook) ? 2 : 0;
                        if (v0 != v1 || v0 == 0) { return false; }
                    }
                    else if (EType == 0)
                    {
                        if (mAround.EHook != e.mAround.EHook || mAround.EHook != e.mAround.EHook) { return false; }
                    }

                    for (Int32 i = 0; i < DataLenght; i++)
                    {
                        if (Data[i] != e.Data[i]) { return false; }
                    }

                    if (EType == 0)
                    {
                        if (mAround.Length != e.mAround.Length) { return false; }

                        for (Int32 i = 0; i < mAround.Length; i++)
                        {
                            if (mAround[i].X != e.mAround[i].X || mAround[i].Y != e.mAround[i].Y || mAround[i].Bulge != e.mAround[i].Bulge)
                            {
                                return false;
                            }
                        }
                    }

                    return true;
                }

                public Int32 DataLenght
                {
                    get
                    {
                        if (Data != null) { return Data.Length; }

                        return 0;
                    }
                }

                /// <summary>
                /// Data gets the sizes from ComputeGuJin, whose first value is EType; a user string
                /// with at least as many values replaces them.
                /// </summary>
                private void SetExterior()      //箍筋用户串和零箍筋数零箍筋管腹长度数连起来得到箍筋尺寸标注串
                {
                    StickShape ss = mAround.GetShape();

                    Int32 zj = Math.Max((Int32)ss.mJB.ZJ1, (Int32)ss.mJB.ZJ2);
                    Int32 zj2 = ss.GetBigZj();

                    Int32[] bz = PillarOper.Arounds.ComputeGuJin(mAround, ss.mLines, zj, zj2, mPillar.Floor.GuJinBaoHu, mPillar.Floor.LaGouBaoHu);

                    // A null result leaves Data null and EType 0, so DataLenght is 0 and output
                    // skips this entry.
                    if (bz == null) { Data = null; return; }

                    EType = bz[0];

                    Data = new Int32[bz.Length - 1];

                    Int32[] userData = Utilty.DealUserString(mAround.UserString);

                    if (userData != null && userData.Length >= (bz.Length - 1))
                    {
                        Array.Copy(userData, 0, Data, 0, Data.Length);
                    }
                    else
                    {
                        Array.Copy(bz, 1, Data, 0, Data.Length);
                    }
                }

                /// <summary>
                /// Writes one GuJin row with count sl and the given BeiZhu text; with a null book
                /// only OutSL is recorded.
                /// </summary>
                internal Boolean ToTable(BookOutput book, Int32 sl, String bz, Int32 js)
                {
                    OutSL = sl;
                    if (book == null) { return true; }

                    book.Start();

                    book.JBZJ = ((JB_2ZJ)Jb).ToString();

                    book.SL = sl;         //不从book中取值     这两行的唯一区别
                    book.JSL = js;
                    book.BeiZhu = bz;

                    // EType 1 and 2 write Data[1] then Data[0].
                    if (EType == 1 || EType == 2)
                    {
                        book.AddBH("转按箍");
                        book.AddLength(Data[1], 0);
                        book.AddLength(Data[0], 0);
                    }
                    else if (EType == 4)
                    {
                        // Both hooks set: one length, with the shape mark chosen by fLaGouSXing
                        // and by Jb.ZJ1 against mLaGouBigDiameter.
                        if (mAround.SHook != 0 && mAround.EHook != 0)
                        {
                            if (PillarForm.FloorGridView.fLaGouSXing)
                            {
                                book.AddBH("L拉勾⑷");
                            }
                            else
                            {
                                if (Jb.ZJ1 > PillarForm.FloorGridView.mLaGouBigDiameter)
                                {
                                    book.AddBH("L拉勾⑹");
                                }
                                else
                                {
                                    book.AddBH("L拉勾⑸");
                                }
                            }

                            book.AddLength(Data[0], 0);
                        }
                        else
                        {
                            // One hook missing: end angles are minus the hook value times 45, so
                            // SHook 3 gives -135, and 0 is left out.
                            Int32 jt1 = -mAround.SHook * 45;
                            Int32 jt2 = -mAround.EHook * 45;

                            if (jt1 != 0) book.AddJentou(jt1.ToString(), 0);
                            if (jt2 != 0) book.AddJentou(jt2.ToString(), 0);

                            book.TypeString = "L开线";

                            Point2d[] pts = new Point2d[2];
                            pts[0] = new Point2d();
                            pts[1] = pts[0] + Vector2d.XAxis * Data[0];

                            for (Int32 i = 0; i < pts.Length; i++)
                            {
                                book.AddPoint(pts[i].X, pts[i].Y, 0);
                                if (i == 0)
                                {
                                    book.AddLength(Data[0], 0);
                                }
                            }
                        }
                    }
                    else if (EType == 3)
                    {
                        book.TypeString = "圆";

                        // With mLuoXuan in mode 1, except for a Type 4 entry when fHeXinNoLuoXuan
                        // is set, the row count becomes 1 and sl is written as the third length
                        // after Data[0] and 150.
                        if (PillarForm.FloorGridView.mLuoXuan && OutBook.__OutMod == 1)
                        {
                            if (!PillarForm.FloorGridView.fHeXinNoLuoXuan || Type != 4)
                            {
                                book.SL = 1;
                                book.AddBH("锚固⑻");
                                book.AddLength(Data[0], 0);
                                book.AddLength(150, 0);
                                book.AddLength(sl, 0);

                            }
                            else
                            {
                                book.AddBH("锚固⑼");
                                book.AddLength(Data[0], 0);
                                Int32 len = mAround.GetEntity().Floor.GetMaoGuLength(Jb.JBZJ1);
                                // The GetMaoGuLength result is raised to at least 300.
                                if (len < 300) { len = 300; }
                                book.AddLength(len, 0);
                            }
                        }
                        else
                        {
                            book.AddBH("锚固⑼");
                            book.AddLength(Data[0], 0);
                            Int32 len = mAround.GetEntity().Floor.GetMaoGuLength(Jb.JBZJ1);
                            if (len < 300) { len = 300; }
                            book.AddLength(len, 0);
                        }
                    }
                    else                                                            //通常的复合箍筋
                    {
                        book.TypeString = "箍筋";

                        // Every outline point is written with its bulge negated, and the lengths
                        // only for the first Data.Length points.
                        for (Int32 i = 0; i < mAround.Length; i++)
                        {
                            book.AddPoint(mAround[i].X, mAround[i].Y, -mAround[i].Bulge);
                            if (i < Data.Length)
                            {
                                book.AddLength(Data[i], 0);
                            }
                        }

                        Int32 jt1 = mAround.SHook * 45;
                        Int32 jt2 = mAround.EHook * 45;

                        // With more than two points each end angle is negated by side: the R90 of
                        // the first edge's Normal() against the vector to the third point, and the
                        // same from the last point.
                        if (mAround.Length > 2)
                        {
                            Vectorf nor1 = (new Vectorf(mAround[1].X - mAround[0].X, mAround[1].Y - mAround[0].Y).Normal()).R90;
                            if ((nor1 * new Vectorf(mAround[2].X - mAround[0].X, mAround[2].Y - mAround[0].Y)) < 0)
                            {
                                jt1 = -jt1;             //关于顺禅钩
                            }

                            Vectorf nor2 = (new Vectorf(mAround[mAround.Length - 2].X - mAround[mAround.Length - 1].X, mAround[mAround.Length - 2].Y - mAround[mAround.Length - 1].Y).Normal()).R90;
                            if ((nor2 * new Vectorf(mAround[mAround.Length - 3].X - mAround[mAround.Length - 1].X, mAround[mAround.Length - 3].Y - mAround[mAround.Length - 1].Y)) > 0)
                            {
                                jt2 = -jt2;
                            }
                        }

                        book.AddJentou(jt1.ToString(), 0);
                        book.AddJentou(jt2.ToString(), 0);
                    }

                    book.End();
                    return true;
                }

                /// <summary>
                /// Short text of total count, Jb and sizes; a count of 0 gives an empty string.
                /// </summary>
                internal String ToString(Int32 sl)          //返回字符串：箍筋数量与直径与　箍筋尺寸标注串
                {
                    if (sl == 0) { return ""; }

                    StringBuilder sb = new StringBuilder();

                    sb.Append(sl.ToString());
                    sb.Append(((JB_2ZJ)Jb).RepString);              //箍筋直径
                    sb.Append(':');                                 //记号间箍筋数量的冒号

                    if (EType == 1 || EType == 2)
                    {
                        sb.Append(Data[0].ToString());
                        sb.Append('x');
                        sb.Append(Data[1].ToString());
                    }
                    else if (EType == 4)
                    {
                        sb.Append('L');
                        sb.Append(Data[0].ToString());
                    }
                    else if (EType == 3)
                    {
                        sb.Append('圆');
                        sb.Append(Data[0].ToString());
                    }
                    else
                    {
                        sb.Append("多段箍筋");
                    }

                    return sb.ToString();
                }

                /// <summary>
                /// Uses OutSL from ToTable; 0 draws nothing and returns false.
                /// </summary>
                internal Boolean DrawBookRow(EImage e, Pointf pf)
                {
                    if (OutSL == 0) { return false; }

                    if (EType == 4)
                    {
                        String bz = OutSL + ((JB_2ZJ)Jb).RepString + "⑷" + Data[0];

                        TextStyle.DrawString(e, bz, pf, 15f, 0, 0.7f, 4);
                    }
                    else if (EType == 1 || EType == 2)
                    {
                        String bz = OutSL + ((JB_2ZJ)Jb).RepString + "⑵" + Data[0] + '×' + Data[1];

                        TextStyle.DrawString(e, bz, pf, 15f, 0, 0.7f, 4);
                    }
                    else if (EType == 3)
                    {
                        String bz = OutSL + ((JB_2ZJ)Jb).RepString + "⑺" + Data[0];
                        TextStyle.DrawString(e, bz, pf, 15f, 0, 0.7f, 4);
                    }
                    else
                    {
                        String bz = OutSL + ((JB_2ZJ)Jb).RepString + "⑹";
                        TextStyle.DrawString(e, bz, pf, 15f, 0, 0.7f, 4);
                    }

                    return true;
                }

                /// <summary>
                /// Copies the outline and, for EType 4, pushes both end points out 12 along the
                /// line and 4 to one side before building the path.
                /// </summary>
                internal void DrawGuJinLine(EImage image)
                {

                    VertexF[] vfs = new VertexF[mAround.Length];

                    for (Int32 i = 0; i < mAround.Length; i++)
                    {
                        VertexF vf = mAround[i];
                        Pointf p = new Pointf(vf.X, mAround[i].Y);

                        vfs[i] = new VertexF(p, mAround[i].Bulge);
                    }

                    Around2 a = null;

                    if (EType == 4)
                    {
                        //1-6只针对只有这个属性的拉勾处理
                        Vectorf v = (vfs[1].Point - vfs[0].Point).Normal();

                        Pointf tmp11 = vfs[0].Point + (-v * 12 + v.R90 * 4);
                        Pointf tmp12 = vfs[1].Point + (v * 12 + v.R90 * 4);

                        vfs[0] = new VertexF(tmp11, 0f);
                        vfs[1] = new VertexF(tmp12, 0f);

                        a = new Around2(vfs, mAround.SHook, mAround.EHook, 4);
                    }
                    else
                    {
                        a = new Around2(vfs, mAround.SHook, mAround.EHook, 4);
                    }

                    // The path is disposed after drawing; a null path draws nothing.
                    System.Drawing.Drawing2D.GraphicsPath p2 = a.GetPath();         //拉勾

                    if (p2 != null)
                    {
                        image.DrawPath(p2);
                        p2.Dispose();
                    }
                }

            }
        }
    }
}
